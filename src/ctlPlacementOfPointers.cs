/*
 * Maps the single boolean ConverterSettings.PointerCharAfterType onto two radio buttons in one
 * group box: true checks the type option and false checks the name option.
 */
using System;
using System.Windows.Forms;
using CSToCPlusPlus;

/// <summary>
/// Options panel for where the pointer symbol goes in native C++ declarations; the constructor shows
/// the stored choice and OptimizeData writes it back.
/// </summary>
internal class ctlPlacementOfPointers : UserControl
{
	private GroupBox grpPointers;
	private RadioButton optAttachToType;
	private RadioButton optAttachToName;
	private System.ComponentModel.IContainer components = null;

	public ctlPlacementOfPointers()
	{
		InitializeComponent();
		optAttachToType.Checked = ConverterSettings.PointerCharAfterType;
		optAttachToName.Checked = !ConverterSettings.PointerCharAfterType;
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
		this.grpPointers = new System.Windows.Forms.GroupBox();
		this.optAttachToType = new System.Windows.Forms.RadioButton();
		this.optAttachToName = new System.Windows.Forms.RadioButton();
		this.grpPointers.SuspendLayout();
		this.SuspendLayout();
		// 
		// grpPointers
		// 
		this.grpPointers.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.grpPointers.Controls.Add(this.optAttachToType);
		this.grpPointers.Controls.Add(this.optAttachToName);
		this.grpPointers.Location = new System.Drawing.Point(3, 3);
		this.grpPointers.Name = "grpPointers";
		this.grpPointers.Size = new System.Drawing.Size(325, 73);
		this.grpPointers.TabIndex = 0;
		this.grpPointers.TabStop = false;
		this.grpPointers.Text = "Placement of Pointer Symbols";
		// 
		// optAttachToType
		// 
		this.optAttachToType.Location = new System.Drawing.Point(12, 20);
		this.optAttachToType.Name = "optAttachToType";
		this.optAttachToType.Size = new System.Drawing.Size(300, 21);
		this.optAttachToType.TabIndex = 0;
		this.optAttachToType.Text = "Next to the type (int* p)";
		// 
		// optAttachToName
		// 
		this.optAttachToName.Location = new System.Drawing.Point(12, 44);
		this.optAttachToName.Name = "optAttachToName";
		this.optAttachToName.Size = new System.Drawing.Size(300, 21);
		this.optAttachToName.TabIndex = 1;
		this.optAttachToName.Text = "Next to the name (int *p)";
		// 
		// ctlPlacementOfPointers
		// 
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
		this.Controls.Add(this.grpPointers);
		this.Name = "ctlPlacementOfPointers";
		this.Size = new System.Drawing.Size(331, 79);
		this.grpPointers.ResumeLayout(false);
		this.ResumeLayout(false);
	}

	public void OptimizeData()
	{
		// Only the type button is read, because the constructor checks exactly one of the two
		// grouped buttons, which keeps them mutually exclusive, so the name button is always its
		// complement.
		ConverterSettings.PointerCharAfterType = optAttachToType.Checked;
	}
}
