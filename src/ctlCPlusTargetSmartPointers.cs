/*
 * Keeps a check box and two radio buttons in step with the converter's smart-pointer settings. The
 * constructor copies ConverterSettings into the controls, the check box's CheckedChanged handler
 * enables the library choice only while it is ticked, and OptimizeGrid copies the controls back.
 */
using System;
using System.Windows.Forms;
using CSToCPlusPlus;

/// <summary>
/// Options panel for native C++ smart pointers: whether they are used and which library supplies
/// them; the constructor shows the stored settings and OptimizeGrid writes them back.
/// </summary>
internal class ctlCPlusTargetSmartPointers : UserControl
{
	private GroupBox grpSmartPointers;
	private CheckBox chkUseSmartPointers;
	private RadioButton optStdSmartPointers;
	private RadioButton optBoostSmartPointers;
	private System.ComponentModel.IContainer components = null;

	public ctlCPlusTargetSmartPointers()
	{
		InitializeComponent();
		chkUseSmartPointers.Checked = ConverterSettings.UseNativeSmartPtr;
		optStdSmartPointers.Checked = ConverterSettings.NativeSmartPointerFlavor == SmartPointerOption.StdSmartPtr;
		optBoostSmartPointers.Checked = ConverterSettings.NativeSmartPointerFlavor == SmartPointerOption.BoostSmartPtr;
		// Called directly because a stored false leaves the check box unchanged, so CheckedChanged
		// never fires and the radios would otherwise stay enabled.
		UpdateFlavorControls();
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
		this.grpSmartPointers = new System.Windows.Forms.GroupBox();
		this.chkUseSmartPointers = new System.Windows.Forms.CheckBox();
		this.optStdSmartPointers = new System.Windows.Forms.RadioButton();
		this.optBoostSmartPointers = new System.Windows.Forms.RadioButton();
		this.grpSmartPointers.SuspendLayout();
		this.SuspendLayout();
		// 
		// grpSmartPointers
		// 
		this.grpSmartPointers.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.grpSmartPointers.Controls.Add(this.chkUseSmartPointers);
		this.grpSmartPointers.Controls.Add(this.optStdSmartPointers);
		this.grpSmartPointers.Controls.Add(this.optBoostSmartPointers);
		this.grpSmartPointers.Location = new System.Drawing.Point(3, 3);
		this.grpSmartPointers.Name = "grpSmartPointers";
		this.grpSmartPointers.Size = new System.Drawing.Size(352, 54);
		this.grpSmartPointers.TabIndex = 0;
		this.grpSmartPointers.TabStop = false;
		this.grpSmartPointers.Text = "Native C++ Smart Pointers";
		// 
		// chkUseSmartPointers
		// 
		this.chkUseSmartPointers.Location = new System.Drawing.Point(12, 22);
		this.chkUseSmartPointers.Name = "chkUseSmartPointers";
		this.chkUseSmartPointers.Size = new System.Drawing.Size(120, 21);
		this.chkUseSmartPointers.TabIndex = 0;
		this.chkUseSmartPointers.Text = "Use smart pointers:";
		this.chkUseSmartPointers.CheckedChanged += new System.EventHandler(this.chkUseSmartPointers_CheckedChanged);
		// 
		// optStdSmartPointers
		// 
		this.optStdSmartPointers.Location = new System.Drawing.Point(136, 22);
		this.optStdSmartPointers.Name = "optStdSmartPointers";
		this.optStdSmartPointers.Size = new System.Drawing.Size(100, 21);
		this.optStdSmartPointers.TabIndex = 1;
		this.optStdSmartPointers.Text = "std::shared_ptr";
		// 
		// optBoostSmartPointers
		// 
		this.optBoostSmartPointers.Location = new System.Drawing.Point(238, 22);
		this.optBoostSmartPointers.Name = "optBoostSmartPointers";
		this.optBoostSmartPointers.Size = new System.Drawing.Size(110, 21);
		this.optBoostSmartPointers.TabIndex = 2;
		this.optBoostSmartPointers.Text = "boost::shared_ptr";
		// 
		// ctlCPlusTargetSmartPointers
		// 
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
		this.Controls.Add(this.grpSmartPointers);
		this.Name = "ctlCPlusTargetSmartPointers";
		this.Size = new System.Drawing.Size(358, 60);
		this.grpSmartPointers.ResumeLayout(false);
		this.ResumeLayout(false);
	}

	/// <summary>
	/// The library choice counts only while smart pointers are on, so it is disabled otherwise.
	/// </summary>
	private void UpdateFlavorControls()
	{
		optStdSmartPointers.Enabled = chkUseSmartPointers.Checked;
		optBoostSmartPointers.Enabled = chkUseSmartPointers.Checked;
	}

	private void chkUseSmartPointers_CheckedChanged(object sender, EventArgs e)
	{
		UpdateFlavorControls();
	}

	public void OptimizeGrid()
	{
		ConverterSettings.UseNativeSmartPtr = chkUseSmartPointers.Checked;
		// Anything but a checked Boost button stores StdSmartPtr, including when the stored flavor
		// matched neither option and no radio was checked.
		if (optBoostSmartPointers.Checked)
		{
			ConverterSettings.NativeSmartPointerFlavor = SmartPointerOption.BoostSmartPtr;
		}
		else
		{
			ConverterSettings.NativeSmartPointerFlavor = SmartPointerOption.StdSmartPtr;
		}
	}
}
