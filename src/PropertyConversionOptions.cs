/*
 * Lets the user view and change how C# properties become native C++ accessors. Settings are read
 * from ConverterSettings when the dialog is built and written back only when OK passes validation.
 * The constructor copies each setting into a control, then wires the automatic-property check box
 * so the field-naming controls follow it. cmdOK_Click checks the field token, copies every control
 * back into ConverterSettings and closes with DialogResult.OK. Cancel closes without writing
 * anything, so the settings keep their earlier values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CSToCPlusPlus;
using PropertyNamingMethod = PropertyAccessorNaming;

internal class PropertyConversionOptions : System.Windows.Forms.Form
	{

	private System.Windows.Forms.Button cmdCancel;
	private System.Windows.Forms.Button cmdOK;
	private System.Windows.Forms.LinkLabel linkHelp;
	private System.Windows.Forms.GroupBox groupBox4;
	private System.Windows.Forms.RadioButton optUnchangedPropertyName;
	private System.Windows.Forms.RadioButton optGetSetUpperCase;
	private System.Windows.Forms.RadioButton optGetSetLowerCase;
	private System.Windows.Forms.RadioButton optGetSetLowerCaseUnderscore;
	private System.Windows.Forms.Panel panel1;
	private System.Windows.Forms.RadioButton optPrivateFieldPrefix;
	private System.Windows.Forms.RadioButton optPrivateFieldSuffix;
	private System.Windows.Forms.Label lblFieldNaming;
	/// <summary>
	/// Holds the token text for generated field names. It is stored trimmed in
	/// CustomPrivateFieldPrefix whichever radio button is chosen; optPrivateFieldSuffix alone
	/// decides whether it counts as prefix or suffix.
	/// </summary>
	private System.Windows.Forms.TextBox txtPrivateFieldToken;
	/// <summary>
	/// Its CheckedChanged handler is attached in the constructor, not in InitializeComponents,
	/// after its initial value has been loaded.
	/// </summary>
	private System.Windows.Forms.CheckBox chkAutomaticPropertiesToFields;
	private System.Windows.Forms.CheckBox chkAdjustSyntaxOfAssemblyPropertyReferences;
	private System.Windows.Forms.CheckBox chkUseConstReferenceForValueTypeSetterParams;
	private System.Windows.Forms.CheckBox chkDeclspecProperties;
	private System.Windows.Forms.CheckBox chkConstGetters;
    /// <summary>
    /// InitializeComponents never assigns this, so it stays null and Dispose skips it.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
	public PropertyConversionOptions() : base()
	{
		
		//This call is required by the Windows Form Designer/Converter.
		InitializeComponents();
		
		// Must follow InitializeComponents, because linkHelp is null until that call creates it.
		AppUI.SetupHelpLink(linkHelp, this);

		// PropertyNamingMethod is the alias for PropertyAccessorNaming declared at the top of the
		// file. Each stored naming method checks its matching radio button. A value matching none
		// of the four cases leaves all four unchecked, and cmdOK_Click then leaves the stored
		// method unchanged.
		switch (ConverterSettings.LowerCaseGetSet)
		{
			case PropertyNamingMethod.LowerCaseGetSet:
				optGetSetLowerCase.Checked = true;
				break;
			case PropertyNamingMethod.UnderscoreLowerCaseGetSet:
				optGetSetLowerCaseUnderscore.Checked = true;
				break;
			case PropertyNamingMethod.UpperCaseGetSet:
				optGetSetUpperCase.Checked = true;
				break;
			case PropertyNamingMethod.Unchanged:
				optUnchangedPropertyName.Checked = true;
				break;
		}
		// Each boolean setting maps to one check box and is written back in the same pairs by
		// cmdOK_Click. ConvertProperyToConstAndReference drives the const-reference setter box.
		chkDeclspecProperties.Checked = ConverterSettings.ConvertDeclspecProperties;
		chkUseConstReferenceForValueTypeSetterParams.Checked = ConverterSettings.ConvertProperyToConstAndReference;
		chkConstGetters.Checked = ConverterSettings.MakeGetterMethodsConst;
		chkAdjustSyntaxOfAssemblyPropertyReferences.Checked = ConverterSettings.AdjustSyntaxOfAssemblyPropertyReferences;
		chkAutomaticPropertiesToFields.Checked = ConverterSettings.ConvertAutomaticPropertiesToFields;
		// The handler is attached only after Checked has been loaded from the setting, so loading
		// does not fire it; the next call therefore applies the initial enablement by hand.
		// Example: with ConvertAutomaticPropertiesToFields true, false is passed, and the label,
		// text box and both radio buttons start disabled.
		chkAutomaticPropertiesToFields.CheckedChanged += new System.EventHandler(this.chkAutomaticPropertiesToFields_CheckedChanged);
		AutomaticPropertyControlEnablement(! ConverterSettings.ConvertAutomaticPropertiesToFields);
		txtPrivateFieldToken.Text = ConverterSettings.CustomPrivateFieldPrefix;
		// The suffix button starts checked from the designer, so the prefix branch is what clears
		// it. Both buttons share panel1, so checking one unchecks the other.
		if (ConverterSettings.CustomPrivateFieldSuffix)
		{
			optPrivateFieldSuffix.Checked = true;
		}
		else
		{
			optPrivateFieldPrefix.Checked = true;
		}

	}

	//Form overrides dispose to clean up the component list.
    protected override void Dispose(bool disposing)
    {
        // Child components are released only on an explicit Dispose, when disposing is true.
        if (disposing)
        {
            if ((components != null))
            {
                components.Dispose();
            }
        }
        base.Dispose(disposing);
    }
    //NOTE: The following procedure is required by the Windows Form Designer
    //It can be modified using the Windows Form Designer.
    //Do not modify it using the code editor.
    private void InitializeComponents()
    {
        // Supplies the help link's image from the form's resources.
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyConversionOptions));
        this.cmdCancel = new System.Windows.Forms.Button();
        this.cmdOK = new System.Windows.Forms.Button();
        this.linkHelp = new System.Windows.Forms.LinkLabel();
        this.groupBox4 = new System.Windows.Forms.GroupBox();
        this.optUnchangedPropertyName = new System.Windows.Forms.RadioButton();
        this.optGetSetUpperCase = new System.Windows.Forms.RadioButton();
        this.optGetSetLowerCase = new System.Windows.Forms.RadioButton();
        this.optGetSetLowerCaseUnderscore = new System.Windows.Forms.RadioButton();
        this.panel1 = new System.Windows.Forms.Panel();
        this.optPrivateFieldPrefix = new System.Windows.Forms.RadioButton();
        this.optPrivateFieldSuffix = new System.Windows.Forms.RadioButton();
        this.lblFieldNaming = new System.Windows.Forms.Label();
        this.txtPrivateFieldToken = new System.Windows.Forms.TextBox();
        this.chkAutomaticPropertiesToFields = new System.Windows.Forms.CheckBox();
        this.chkAdjustSyntaxOfAssemblyPropertyReferences = new System.Windows.Forms.CheckBox();
        this.chkUseConstReferenceForValueTypeSetterParams = new System.Windows.Forms.CheckBox();
        this.chkDeclspecProperties = new System.Windows.Forms.CheckBox();
        this.chkConstGetters = new System.Windows.Forms.CheckBox();
        // Layout stays suspended on both containers and the form while controls are built, and is
        // resumed at the end so positions are computed once.
        this.groupBox4.SuspendLayout();
        this.panel1.SuspendLayout();
        this.SuspendLayout();
        // 
        //cmdCancel
        // 
        this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.cmdCancel.Location = new System.Drawing.Point(429, 279);
        this.cmdCancel.Name = "cmdCancel";
        this.cmdCancel.Size = new System.Drawing.Size(75, 23);
        this.cmdCancel.TabIndex = 11;
        this.cmdCancel.Text = "Cancel";
        this.cmdCancel.UseVisualStyleBackColor = true;
        this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
        // 
        //cmdOK
        // 
        this.cmdOK.Location = new System.Drawing.Point(348, 279);
        this.cmdOK.Name = "cmdOK";
        this.cmdOK.Size = new System.Drawing.Size(75, 23);
        this.cmdOK.TabIndex = 10;
        this.cmdOK.Text = "OK";
        this.cmdOK.UseVisualStyleBackColor = true;
        this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
        // 
        //linkHelp
        // 
        this.linkHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.linkHelp.Image = (System.Drawing.Image)resources.GetObject("linkHelp.Image");
        this.linkHelp.Location = new System.Drawing.Point(488, 10);
        this.linkHelp.Name = "linkHelp";
        this.linkHelp.Size = new System.Drawing.Size(16, 16);
        this.linkHelp.TabIndex = 0;
        this.linkHelp.Click += new System.EventHandler(this.linkHelp_Click);
        // 
        //groupBox4
        // 
        this.groupBox4.BackColor = System.Drawing.Color.Transparent;
        this.groupBox4.Controls.Add(this.optUnchangedPropertyName);
        this.groupBox4.Controls.Add(this.optGetSetUpperCase);
        this.groupBox4.Controls.Add(this.optGetSetLowerCase);
        this.groupBox4.Controls.Add(this.optGetSetLowerCaseUnderscore);
        this.groupBox4.Location = new System.Drawing.Point(12, 32);
        this.groupBox4.Name = "groupBox4";
        this.groupBox4.Size = new System.Drawing.Size(489, 58);
        this.groupBox4.TabIndex = 1;
        this.groupBox4.TabStop = false;
        this.groupBox4.Text = "Property Naming";
        // 
        //optUnchangedPropertyName
        // 
        this.optUnchangedPropertyName.Location = new System.Drawing.Point(358, 22);
        this.optUnchangedPropertyName.Name = "optUnchangedPropertyName";
        this.optUnchangedPropertyName.Size = new System.Drawing.Size(123, 21);
        this.optUnchangedPropertyName.TabIndex = 3;
        this.optUnchangedPropertyName.Text = "Unchanged";
        this.optUnchangedPropertyName.UseVisualStyleBackColor = true;
        // 
        //optGetSetUpperCase
        // 
        this.optGetSetUpperCase.Location = new System.Drawing.Point(252, 22);
        this.optGetSetUpperCase.Name = "optGetSetUpperCase";
        this.optGetSetUpperCase.Size = new System.Drawing.Size(103, 21);
        this.optGetSetUpperCase.TabIndex = 2;
        // "&&" shows a single ampersand; a lone "&" would mark the next letter as a keyboard
        // shortcut.
        this.optGetSetUpperCase.Text = "Get && Set";
        this.optGetSetUpperCase.UseVisualStyleBackColor = true;
        // 
        //optGetSetLowerCase
        // 
        this.optGetSetLowerCase.Location = new System.Drawing.Point(20, 22);
        this.optGetSetLowerCase.Name = "optGetSetLowerCase";
        this.optGetSetLowerCase.Size = new System.Drawing.Size(103, 21);
        this.optGetSetLowerCase.TabIndex = 0;
        this.optGetSetLowerCase.Text = "get && set";
        this.optGetSetLowerCase.UseVisualStyleBackColor = true;
        // 
        //optGetSetLowerCaseUnderscore
        // 
        this.optGetSetLowerCaseUnderscore.Location = new System.Drawing.Point(126, 22);
        this.optGetSetLowerCaseUnderscore.Name = "optGetSetLowerCaseUnderscore";
        this.optGetSetLowerCaseUnderscore.Size = new System.Drawing.Size(123, 21);
        this.optGetSetLowerCaseUnderscore.TabIndex = 1;
        this.optGetSetLowerCaseUnderscore.Text = "get_ && set_";
        this.optGetSetLowerCaseUnderscore.UseVisualStyleBackColor = true;
        // 
        //panel1
        // 
        this.panel1.BackColor = System.Drawing.Color.Transparent;
        this.panel1.Controls.Add(this.optPrivateFieldPrefix);
        this.panel1.Controls.Add(this.optPrivateFieldSuffix);
        this.panel1.Location = new System.Drawing.Point(107, 238);
        this.panel1.Name = "panel1";
        this.panel1.Size = new System.Drawing.Size(210, 32);
        this.panel1.TabIndex = 9;
        // 
        //optPrivateFieldPrefix
        // 
        this.optPrivateFieldPrefix.Location = new System.Drawing.Point(18, 6);
        this.optPrivateFieldPrefix.Name = "optPrivateFieldPrefix";
        this.optPrivateFieldPrefix.Size = new System.Drawing.Size(90, 21);
        this.optPrivateFieldPrefix.TabIndex = 0;
        this.optPrivateFieldPrefix.Text = "Prefix";
        this.optPrivateFieldPrefix.UseVisualStyleBackColor = true;
        // 
        //optPrivateFieldSuffix
        // 
        this.optPrivateFieldSuffix.Checked = true;
        this.optPrivateFieldSuffix.Location = new System.Drawing.Point(118, 6);
        this.optPrivateFieldSuffix.Name = "optPrivateFieldSuffix";
        this.optPrivateFieldSuffix.Size = new System.Drawing.Size(86, 21);
        this.optPrivateFieldSuffix.TabIndex = 1;
        this.optPrivateFieldSuffix.TabStop = true;
        this.optPrivateFieldSuffix.Text = "Suffix";
        this.optPrivateFieldSuffix.UseVisualStyleBackColor = true;
        // 
        //lblFieldNaming
        // 
        this.lblFieldNaming.Location = new System.Drawing.Point(12, 221);
        this.lblFieldNaming.Name = "lblFieldNaming";
        this.lblFieldNaming.Size = new System.Drawing.Size(428, 20);
        this.lblFieldNaming.TabIndex = 7;
        this.lblFieldNaming.Text = "Naming of fields generated from automatic properties:";
        // 
        //txtPrivateFieldToken
        // 
        this.txtPrivateFieldToken.Location = new System.Drawing.Point(15, 244);
        this.txtPrivateFieldToken.Name = "txtPrivateFieldToken";
        this.txtPrivateFieldToken.Size = new System.Drawing.Size(86, 20);
        this.txtPrivateFieldToken.TabIndex = 8;
        // 
        //chkAutomaticPropertiesToFields
        // 
        this.chkAutomaticPropertiesToFields.Location = new System.Drawing.Point(12, 187);
        this.chkAutomaticPropertiesToFields.Name = "chkAutomaticPropertiesToFields";
        this.chkAutomaticPropertiesToFields.Size = new System.Drawing.Size(347, 20);
        this.chkAutomaticPropertiesToFields.TabIndex = 6;
        this.chkAutomaticPropertiesToFields.Text = "Convert automatic properties to fields";
        this.chkAutomaticPropertiesToFields.UseVisualStyleBackColor = true;
        // 
        //chkAdjustSyntaxOfAssemblyPropertyReferences
        // 
        this.chkAdjustSyntaxOfAssemblyPropertyReferences.Location = new System.Drawing.Point(12, 167);
        this.chkAdjustSyntaxOfAssemblyPropertyReferences.Name = "chkAdjustSyntaxOfAssemblyPropertyReferences";
        this.chkAdjustSyntaxOfAssemblyPropertyReferences.Size = new System.Drawing.Size(428, 20);
        this.chkAdjustSyntaxOfAssemblyPropertyReferences.TabIndex = 5;
        this.chkAdjustSyntaxOfAssemblyPropertyReferences.Text = "Adjust syntax of referenced assembly property calls";
        this.chkAdjustSyntaxOfAssemblyPropertyReferences.UseVisualStyleBackColor = true;
        // 
        //chkUseConstReferenceForValueTypeSetterParams
        // 
        this.chkUseConstReferenceForValueTypeSetterParams.Location = new System.Drawing.Point(12, 127);
        this.chkUseConstReferenceForValueTypeSetterParams.Name = "chkUseConstReferenceForValueTypeSetterParams";
        this.chkUseConstReferenceForValueTypeSetterParams.Size = new System.Drawing.Size(454, 20);
        this.chkUseConstReferenceForValueTypeSetterParams.TabIndex = 3;
        this.chkUseConstReferenceForValueTypeSetterParams.Text = "Use const reference for value type setter parameters";
        this.chkUseConstReferenceForValueTypeSetterParams.UseVisualStyleBackColor = true;
        // 
        //chkDeclspecProperties
        // 
        this.chkDeclspecProperties.Location = new System.Drawing.Point(12, 107);
        this.chkDeclspecProperties.Name = "chkDeclspecProperties";
        this.chkDeclspecProperties.Size = new System.Drawing.Size(454, 20);
        this.chkDeclspecProperties.TabIndex = 2;
        this.chkDeclspecProperties.Text = "Mark properties with __declspec (Microsoft specific)";
        this.chkDeclspecProperties.UseVisualStyleBackColor = true;
        // 
        //chkConstGetters
        // 
        this.chkConstGetters.Location = new System.Drawing.Point(12, 147);
        this.chkConstGetters.Name = "chkConstGetters";
        this.chkConstGetters.Size = new System.Drawing.Size(320, 20);
        this.chkConstGetters.TabIndex = 4;
        this.chkConstGetters.Text = "Make getter methods const";
        this.chkConstGetters.UseVisualStyleBackColor = true;
        // 
        //PropertyConversionOptions
        // 
        this.AcceptButton = this.cmdOK;
        // Scaling is off, so the pixel positions above are used exactly as written; FixedDialog
        // below also stops the user resizing the form.
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        this.BackColor = System.Drawing.SystemColors.Control;
        this.CancelButton = this.cmdCancel;
        this.ClientSize = new System.Drawing.Size(513, 312);
        this.Controls.Add(this.chkConstGetters);
        this.Controls.Add(this.panel1);
        this.Controls.Add(this.lblFieldNaming);
        this.Controls.Add(this.txtPrivateFieldToken);
        this.Controls.Add(this.chkAutomaticPropertiesToFields);
        this.Controls.Add(this.chkAdjustSyntaxOfAssemblyPropertyReferences);
        this.Controls.Add(this.chkUseConstReferenceForValueTypeSetterParams);
        this.Controls.Add(this.chkDeclspecProperties);
        this.Controls.Add(this.groupBox4);
        this.Controls.Add(this.linkHelp);
        this.Controls.Add(this.cmdCancel);
        this.Controls.Add(this.cmdOK);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "frmCPlusTargetPropertyConversionForNativeTarget";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "Property Conversion Options for Native C++ Output";
        this.groupBox4.ResumeLayout(false);
        this.panel1.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();

    }
	private void linkHelp_Click (object sender, System.EventArgs e)
	{
		// Opens a help topic by a path relative to the application's help files.
		AppUI.ShowHelp(@"html\hs45.htm");
	}
	/// <summary>
	/// Passes only when the trimmed token is non-empty and IdentifierHelper.IsIdentifier accepts
	/// it. The empty check comes first, so IsIdentifier never sees an empty string. On failure it
	/// shows a message, moves focus to the text box and returns false, which keeps the dialog open.
	/// It runs whether or not the token controls are enabled.
	/// </summary>
	private bool ValidateUserInput ()
	{
		if (txtPrivateFieldToken.Text.Trim().Length == 0 || !IdentifierHelper.IsIdentifier(txtPrivateFieldToken.Text.Trim()))
		{
			AppUI.DisplayMessageBox(this, "Enter a private field token identifier");
			txtPrivateFieldToken.Focus();
			return false;
		}
		return true;
	}
	/// <summary>
	/// Every setting is written only after validation passes, so a rejected token leaves all
	/// ConverterSettings values as they were rather than half-updated.
	/// </summary>
	private void cmdOK_Click (object sender, System.EventArgs e)
	{
		if (! ValidateUserInput())
		{
			return;
		}
		
		// The radio buttons in groupBox4 exclude one another, so at most one branch runs. With
		// none checked, the stored naming method keeps its previous value.
		if (optGetSetLowerCase.Checked)
		{
			ConverterSettings.LowerCaseGetSet = PropertyNamingMethod.LowerCaseGetSet;
		}
		else if (optGetSetLowerCaseUnderscore.Checked)
		{
			ConverterSettings.LowerCaseGetSet = PropertyNamingMethod.UnderscoreLowerCaseGetSet;
		}
		else if (optGetSetUpperCase.Checked)
		{
			ConverterSettings.LowerCaseGetSet = PropertyNamingMethod.UpperCaseGetSet;
		}
		else if (optUnchangedPropertyName.Checked)
		{
			ConverterSettings.LowerCaseGetSet = PropertyNamingMethod.Unchanged;
		}

		ConverterSettings.ConvertDeclspecProperties = chkDeclspecProperties.Checked;
		ConverterSettings.ConvertProperyToConstAndReference = chkUseConstReferenceForValueTypeSetterParams.Checked;
		ConverterSettings.MakeGetterMethodsConst = chkConstGetters.Checked;
		ConverterSettings.AdjustSyntaxOfAssemblyPropertyReferences = chkAdjustSyntaxOfAssemblyPropertyReferences.Checked;
		ConverterSettings.ConvertAutomaticPropertiesToFields = chkAutomaticPropertiesToFields.Checked;
		// Saved trimmed, the same text validation tested; for example "  m_ " is stored as "m_".
		ConverterSettings.CustomPrivateFieldPrefix = txtPrivateFieldToken.Text.Trim();
		// Saved as a boolean that is false when Prefix is selected; the constructor reads it back
		// the same way to choose the radio button.
		ConverterSettings.CustomPrivateFieldSuffix = optPrivateFieldSuffix.Checked;

		// Set before Close so the caller can tell a confirmed change from a cancelled one.
		this.DialogResult = DialogResult.OK;
		this.Close();
	}
	private void cmdCancel_Click (object sender, System.EventArgs e)
	{
		// Closing here writes no settings; the button's DialogResult leaves the result at Cancel.
		this.Close();
	}
	/// <summary>
	/// Keeps the field-naming controls in step with the check box: checking it disables them and
	/// clearing it enables them.
	/// </summary>
	private void chkAutomaticPropertiesToFields_CheckedChanged (object sender, System.EventArgs e)
	{
		AutomaticPropertyControlEnablement(! chkAutomaticPropertiesToFields.Checked);
	}
	/// <summary>
	/// Switches the label, the token box and both prefix/suffix buttons together; panel1 itself
	/// stays enabled.
	/// </summary>
	private void AutomaticPropertyControlEnablement (bool blnEnabled)
	{
		lblFieldNaming.Enabled = blnEnabled;
		txtPrivateFieldToken.Enabled = blnEnabled;
		optPrivateFieldPrefix.Enabled = blnEnabled;
		optPrivateFieldSuffix.Enabled = blnEnabled;
	}
}
