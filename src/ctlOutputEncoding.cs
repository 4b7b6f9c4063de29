/*
 * Binds one check box to OptionsManager.IncludeUTF8BOM: SetGrid copies the stored flag into the
 * box and OptimizeData copies it back. The constructor loads nothing, so the box stays unchecked
 * until SetGrid runs.
 */
using System;
using System.Windows.Forms;

/// <summary>
/// Options panel for the encoding of the files the converter writes (UTF-8, with or without a byte
/// order mark); SetGrid shows the stored choice and OptimizeData writes it back.
/// </summary>
internal class ctlOutputEncoding : UserControl
{
	private GroupBox grpOutputEncoding;
	private CheckBox chkIncludeUTF8BOM;
	private Label lblEncoding;
	private System.ComponentModel.IContainer components = null;

	public ctlOutputEncoding()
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
		this.grpOutputEncoding = new System.Windows.Forms.GroupBox();
		this.lblEncoding = new System.Windows.Forms.Label();
		this.chkIncludeUTF8BOM = new System.Windows.Forms.CheckBox();
		this.grpOutputEncoding.SuspendLayout();
		this.SuspendLayout();
		// 
		// grpOutputEncoding
		// 
		this.grpOutputEncoding.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.grpOutputEncoding.Controls.Add(this.lblEncoding);
		this.grpOutputEncoding.Controls.Add(this.chkIncludeUTF8BOM);
		this.grpOutputEncoding.Location = new System.Drawing.Point(3, 3);
		this.grpOutputEncoding.Name = "grpOutputEncoding";
		this.grpOutputEncoding.Size = new System.Drawing.Size(328, 78);
		this.grpOutputEncoding.TabIndex = 0;
		this.grpOutputEncoding.TabStop = false;
		this.grpOutputEncoding.Text = "Output File Encoding";
		// 
		// lblEncoding
		// 
		this.lblEncoding.Location = new System.Drawing.Point(9, 20);
		this.lblEncoding.Name = "lblEncoding";
		this.lblEncoding.Size = new System.Drawing.Size(310, 20);
		this.lblEncoding.TabIndex = 0;
		this.lblEncoding.Text = "Converted files are written as UTF-8.";
		// 
		// chkIncludeUTF8BOM
		// 
		this.chkIncludeUTF8BOM.Location = new System.Drawing.Point(12, 44);
		this.chkIncludeUTF8BOM.Name = "chkIncludeUTF8BOM";
		this.chkIncludeUTF8BOM.Size = new System.Drawing.Size(305, 20);
		this.chkIncludeUTF8BOM.TabIndex = 1;
		this.chkIncludeUTF8BOM.Text = "Include the UTF-8 byte order mark (BOM)";
		// 
		// ctlOutputEncoding
		// 
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
		this.Controls.Add(this.grpOutputEncoding);
		this.Name = "ctlOutputEncoding";
		this.Size = new System.Drawing.Size(334, 84);
		this.grpOutputEncoding.ResumeLayout(false);
		this.ResumeLayout(false);
	}

	public void SetGrid()
	{
		chkIncludeUTF8BOM.Checked = OptionsManager.IncludeUTF8BOM;
	}

	public void OptimizeData()
	{
		// Writes the box's current state whether or not the user changed it.
		OptionsManager.IncludeUTF8BOM = chkIncludeUTF8BOM.Checked;
	}
}
