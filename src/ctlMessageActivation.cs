using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CSharpToVBConverter.Entity.Enums;

/// <summary>
/// Options page listing every note, warning and to-do message the converter can add, each with a
/// check box that turns it on or off; SetGrid fills the list and OptimizeGrid stores the choices
/// under the option names ConverterWarningsNotes reads.
/// </summary>
internal class ctlMessageActivation : UserControl
{
	private DataGridView grdMessages;
	private System.ComponentModel.IContainer components = null;

	public ctlMessageActivation()
	{
		InitializeComponent();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		this.grdMessages = new System.Windows.Forms.DataGridView();
		((System.ComponentModel.ISupportInitialize)this.grdMessages).BeginInit();
		this.SuspendLayout();
		// 
		// grdMessages
		// 
		this.grdMessages.AllowUserToAddRows = false;
		this.grdMessages.AllowUserToDeleteRows = false;
		this.grdMessages.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.grdMessages.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
		this.grdMessages.Location = new System.Drawing.Point(3, 3);
		this.grdMessages.MultiSelect = false;
		this.grdMessages.Name = "grdMessages";
		this.grdMessages.RowHeadersVisible = false;
		this.grdMessages.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
		this.grdMessages.Size = new System.Drawing.Size(754, 388);
		this.grdMessages.TabIndex = 0;
		// 
		// ctlMessageActivation
		// 
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
		this.Controls.Add(this.grdMessages);
		this.Name = "ctlMessageActivation";
		this.Size = new System.Drawing.Size(760, 394);
		((System.ComponentModel.ISupportInitialize)this.grdMessages).EndInit();
		this.ResumeLayout(false);
	}

	/// <summary>
	/// One row per message: whether it is shown (the stored option, or the message's default), its
	/// kind and its text. Each row's Tag holds the message.
	/// </summary>
	public void SetGrid()
	{
		CommonUtilities.AddCheckBoxColumn(grdMessages, "Active", 60);
		CommonUtilities.AddTextBoxColumn(grdMessages, "Type", 80, 20, false, true);
		CommonUtilities.AddTextBoxColumn(grdMessages, "Message", 590, 1000, true, true);
		foreach (KeyValuePair<CodeCommentWarning, ConversionNoteOption> message in ConverterWarningsNotes.Messages)
		{
			int rowIndex = grdMessages.Rows.Add();
			grdMessages[0, rowIndex].Value = Convert.ToBoolean(DorbevoSettings.GetOptionValue(ConversionNoteOption.GetDisplayMessageKey(message.Key), message.Value.Enabled.ToString()));
			grdMessages[1, rowIndex].Value = message.Value.Category.ToString();
			grdMessages[2, rowIndex].Value = message.Value.Name;
			grdMessages.Rows[rowIndex].Tag = message.Key;
		}
	}

	public void OptimizeGrid()
	{
		grdMessages.EndEdit();
		foreach (DataGridViewRow row in grdMessages.Rows)
		{
			CodeCommentWarning message = (CodeCommentWarning)row.Tag;
			DorbevoSettings.SetOptionValue(ConversionNoteOption.GetDisplayMessageKey(message), Convert.ToBoolean(row.Cells[0].Value).ToString().ToLower());
		}
	}
}
