/*
 * Edits the native C++ property-conversion settings held in CPlusPropertySettings. The constructor
 * loads each setting into a radio button, check box or text box. cmdOK_Click validates the private
 * field token and then writes every control back. Cancel writes nothing. The "automatic properties
 * to fields" check box toggles whether the field-token controls are enabled.
 */
using System.Windows.Forms;

internal class frmCPlusTargetPropertyConversionForNativeTarget : System.Windows.Forms.Form
{

#region Fields

private Button cmdCancel;
private Button cmdOK;
private CheckBox chkAutomaticPropertiesToFields;
private CheckBox chkAdjustSyntaxOfAssemblyPropertyReferences;
private CheckBox chkUseConstReferenceForValueTypeSetterParams;
private CheckBox chkDeclspecProperties;
private CheckBox chkConstGetters;
/// <summary>
/// Holds the four property-naming radio buttons, which makes them one mutually exclusive group.
/// </summary>
private Panel panel2;
private RadioButton optUnchangedPropertyName;
private RadioButton optGetSetUpperCase;
private RadioButton optGetSetLowerCase;
private RadioButton optGetSetLowerCaseUnderscore;
private Label lblFullyQualifiedType;
private Label lblNamingOfFields;
/// <summary>
/// Holds the prefix and suffix radio buttons as their own group, separate from the naming group.
/// </summary>
private Panel panFieldPrefixSuffix;
private RadioButton optPrivateFieldPrefix;
private RadioButton optPrivateFieldSuffix;
private TextBox txtPrivateFieldToken;
private System.ComponentModel.IContainer components;
#endregion

#region Constructor

public frmCPlusTargetPropertyConversionForNativeTarget()
{
    InitializeComponent();

    // If PropertyNaming matches none of the four cases, no naming radio button is checked.
    switch (CPlusPropertySettings.PropertyNaming)
    {
        case PropertyNamingStyle.LowerCaseGetSet:
            this.optGetSetLowerCase.Checked = true;
            break;
        case PropertyNamingStyle.UnderscoreLowerCaseGetSet:
            this.optGetSetLowerCaseUnderscore.Checked = true;
            break;
        case PropertyNamingStyle.UpperCaseGetSet:
            this.optGetSetUpperCase.Checked = true;
            break;
        case PropertyNamingStyle.Unchanged:
            this.optUnchangedPropertyName.Checked = true;
            break;
    }
    this.chkDeclspecProperties.Checked = CPlusPropertySettings.DeclspecProperties;
    this.chkUseConstReferenceForValueTypeSetterParams.Checked = CPlusPropertySettings.ConstReferenceForValueTypeSetterParams;
    this.chkConstGetters.Checked = CPlusPropertySettings.ConstGetters;
    this.chkAdjustSyntaxOfAssemblyPropertyReferences.Checked = CPlusPropertySettings.AdjustAssemblyPropertyReferences;
    this.chkAutomaticPropertiesToFields.Checked = CPlusPropertySettings.AutomaticPropertiesToFields;
    this.chkAutomaticPropertiesToFields.CheckedChanged += new System.EventHandler(this.chkAutomaticPropertiesToFields_CheckedChanged);
    // The field-naming controls are enabled when the stored AutomaticPropertiesToFields flag is
    // false.
    this.EnableFieldNamingControls(!CPlusPropertySettings.AutomaticPropertiesToFields);

    this.txtPrivateFieldToken.Text = CPlusPropertySettings.PrivateFieldToken;
    // This overrides the designer default, which has Suffix checked.
    if (CPlusPropertySettings.PrivateFieldTokenIsSuffix)
    {
        this.optPrivateFieldSuffix.Checked = true;
    }
    else
    {
        this.optPrivateFieldPrefix.Checked = true;
    }
}
#endregion

#region Dispose

protected override void Dispose(bool p_disposing)
{
    if (p_disposing && (components != null))
    {
        components.Dispose();
    }
    base.Dispose(p_disposing);
}
#endregion

#region Windows Form Designer generated code
private void InitializeComponent()
{
    this.cmdCancel = new System.Windows.Forms.Button();
    this.cmdOK = new System.Windows.Forms.Button();
    this.chkAutomaticPropertiesToFields = new System.Windows.Forms.CheckBox();
    this.chkAdjustSyntaxOfAssemblyPropertyReferences = new System.Windows.Forms.CheckBox();
    this.chkUseConstReferenceForValueTypeSetterParams = new System.Windows.Forms.CheckBox();
    this.chkDeclspecProperties = new System.Windows.Forms.CheckBox();
    this.chkConstGetters = new System.Windows.Forms.CheckBox();
    this.panel2 = new System.Windows.Forms.Panel();
    this.optUnchangedPropertyName = new System.Windows.Forms.RadioButton();
    this.optGetSetUpperCase = new System.Windows.Forms.RadioButton();
    this.optGetSetLowerCase = new System.Windows.Forms.RadioButton();
    this.optGetSetLowerCaseUnderscore = new System.Windows.Forms.RadioButton();
    this.lblFullyQualifiedType = new System.Windows.Forms.Label();
    this.lblNamingOfFields = new System.Windows.Forms.Label();
    this.panFieldPrefixSuffix = new System.Windows.Forms.Panel();
    this.optPrivateFieldPrefix = new System.Windows.Forms.RadioButton();
    this.optPrivateFieldSuffix = new System.Windows.Forms.RadioButton();
    this.txtPrivateFieldToken = new System.Windows.Forms.TextBox();
    this.panel2.SuspendLayout();
    this.panFieldPrefixSuffix.SuspendLayout();
    this.SuspendLayout();
    // 
    // cmdCancel
    // 
    this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    this.cmdCancel.Location = new System.Drawing.Point(389, 338);
    this.cmdCancel.Name = "cmdCancel";
    this.cmdCancel.Size = new System.Drawing.Size(75, 23);
    this.cmdCancel.TabIndex = 12;
    this.cmdCancel.Text = "Cancel";
    this.cmdCancel.UseVisualStyleBackColor = true;
    this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
    // 
    // cmdOK
    // 
    this.cmdOK.Location = new System.Drawing.Point(308, 338);
    this.cmdOK.Name = "cmdOK";
    this.cmdOK.Size = new System.Drawing.Size(75, 23);
    this.cmdOK.TabIndex = 11;
    this.cmdOK.Text = "OK";
    this.cmdOK.UseVisualStyleBackColor = true;
    this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
    // 
    // chkAutomaticPropertiesToFields
    // 
    this.chkAutomaticPropertiesToFields.Location = new System.Drawing.Point(12, 100);
    this.chkAutomaticPropertiesToFields.Name = "chkAutomaticPropertiesToFields";
    this.chkAutomaticPropertiesToFields.Size = new System.Drawing.Size(371, 21);
    this.chkAutomaticPropertiesToFields.TabIndex = 5;
    this.chkAutomaticPropertiesToFields.Text = "Convert automatic properties to fields";
    this.chkAutomaticPropertiesToFields.UseVisualStyleBackColor = true;
    // 
    // chkAdjustSyntaxOfAssemblyPropertyReferences
    // 
    this.chkAdjustSyntaxOfAssemblyPropertyReferences.Location = new System.Drawing.Point(12, 78);
    this.chkAdjustSyntaxOfAssemblyPropertyReferences.Name = "chkAdjustSyntaxOfAssemblyPropertyReferences";
    this.chkAdjustSyntaxOfAssemblyPropertyReferences.Size = new System.Drawing.Size(451, 21);
    this.chkAdjustSyntaxOfAssemblyPropertyReferences.TabIndex = 4;
    this.chkAdjustSyntaxOfAssemblyPropertyReferences.Text = "Adjust syntax of referenced assembly property calls";
    this.chkAdjustSyntaxOfAssemblyPropertyReferences.UseVisualStyleBackColor = true;
    // 
    // chkUseConstReferenceForValueTypeSetterParams
    // 
    this.chkUseConstReferenceForValueTypeSetterParams.Location = new System.Drawing.Point(12, 34);
    this.chkUseConstReferenceForValueTypeSetterParams.Name = "chkUseConstReferenceForValueTypeSetterParams";
    this.chkUseConstReferenceForValueTypeSetterParams.Size = new System.Drawing.Size(451, 21);
    this.chkUseConstReferenceForValueTypeSetterParams.TabIndex = 2;
    this.chkUseConstReferenceForValueTypeSetterParams.Text = "Use const reference for value type setter parameters";
    this.chkUseConstReferenceForValueTypeSetterParams.UseVisualStyleBackColor = true;
    // 
    // chkDeclspecProperties
    // 
    this.chkDeclspecProperties.Location = new System.Drawing.Point(12, 12);
    this.chkDeclspecProperties.Name = "chkDeclspecProperties";
    this.chkDeclspecProperties.Size = new System.Drawing.Size(451, 21);
    this.chkDeclspecProperties.TabIndex = 1;
    this.chkDeclspecProperties.Text = "Mark properties with __declspec (Microsoft specific)";
    this.chkDeclspecProperties.UseVisualStyleBackColor = true;
    // 
    // chkConstGetters
    // 
    this.chkConstGetters.Location = new System.Drawing.Point(12, 56);
    this.chkConstGetters.Name = "chkConstGetters";
    this.chkConstGetters.Size = new System.Drawing.Size(289, 21);
    this.chkConstGetters.TabIndex = 3;
    this.chkConstGetters.Text = "Make getter methods const";
    this.chkConstGetters.UseVisualStyleBackColor = true;
    // 
    // panel2
    // 
    this.panel2.BackColor = System.Drawing.Color.Transparent;
    this.panel2.Controls.Add(this.optUnchangedPropertyName);
    this.panel2.Controls.Add(this.optGetSetUpperCase);
    this.panel2.Controls.Add(this.optGetSetLowerCase);
    this.panel2.Controls.Add(this.optGetSetLowerCaseUnderscore);
    this.panel2.Location = new System.Drawing.Point(129, 149);
    this.panel2.Name = "panel2";
    this.panel2.Size = new System.Drawing.Size(202, 105);
    this.panel2.TabIndex = 7;
    // 
    // optUnchangedPropertyName
    // 
    this.optUnchangedPropertyName.Location = new System.Drawing.Point(18, 69);
    this.optUnchangedPropertyName.Name = "optUnchangedPropertyName";
    this.optUnchangedPropertyName.Size = new System.Drawing.Size(162, 21);
    this.optUnchangedPropertyName.TabIndex = 3;
    this.optUnchangedPropertyName.Text = "Unchanged";
    this.optUnchangedPropertyName.UseVisualStyleBackColor = true;
    // 
    // optGetSetUpperCase
    // 
    this.optGetSetUpperCase.Location = new System.Drawing.Point(18, 47);
    this.optGetSetUpperCase.Name = "optGetSetUpperCase";
    this.optGetSetUpperCase.Size = new System.Drawing.Size(135, 21);
    this.optGetSetUpperCase.TabIndex = 2;
    this.optGetSetUpperCase.Text = "Get && Set";
    this.optGetSetUpperCase.UseVisualStyleBackColor = true;
    // 
    // optGetSetLowerCase
    // 
    this.optGetSetLowerCase.Location = new System.Drawing.Point(18, 3);
    this.optGetSetLowerCase.Name = "optGetSetLowerCase";
    this.optGetSetLowerCase.Size = new System.Drawing.Size(135, 21);
    this.optGetSetLowerCase.TabIndex = 0;
    this.optGetSetLowerCase.Text = "get && set";
    this.optGetSetLowerCase.UseVisualStyleBackColor = true;
    // 
    // optGetSetLowerCaseUnderscore
    // 
    this.optGetSetLowerCaseUnderscore.Location = new System.Drawing.Point(18, 25);
    this.optGetSetLowerCaseUnderscore.Name = "optGetSetLowerCaseUnderscore";
    this.optGetSetLowerCaseUnderscore.Size = new System.Drawing.Size(154, 21);
    this.optGetSetLowerCaseUnderscore.TabIndex = 1;
    this.optGetSetLowerCaseUnderscore.Text = "get_ && set_";
    this.optGetSetLowerCaseUnderscore.UseVisualStyleBackColor = true;
    // 
    // lblFullyQualifiedType
    // 
    this.lblFullyQualifiedType.Location = new System.Drawing.Point(12, 131);
    this.lblFullyQualifiedType.Name = "lblFullyQualifiedType";
    this.lblFullyQualifiedType.Size = new System.Drawing.Size(202, 17);
    this.lblFullyQualifiedType.TabIndex = 6;
    this.lblFullyQualifiedType.Text = "Property naming:";
    // 
    // lblNamingOfFields
    // 
    this.lblNamingOfFields.Location = new System.Drawing.Point(12, 262);
    this.lblNamingOfFields.Name = "lblNamingOfFields";
    this.lblNamingOfFields.Size = new System.Drawing.Size(451, 17);
    this.lblNamingOfFields.TabIndex = 8;
    this.lblNamingOfFields.Text = "Naming of fields generated from automatic properties:";
    // 
    // panFieldPrefixSuffix
    // 
    this.panFieldPrefixSuffix.BackColor = System.Drawing.Color.Transparent;
    this.panFieldPrefixSuffix.Controls.Add(this.optPrivateFieldPrefix);
    this.panFieldPrefixSuffix.Controls.Add(this.optPrivateFieldSuffix);
    this.panFieldPrefixSuffix.Location = new System.Drawing.Point(129, 282);
    this.panFieldPrefixSuffix.Name = "panFieldPrefixSuffix";
    this.panFieldPrefixSuffix.Size = new System.Drawing.Size(210, 32);
    this.panFieldPrefixSuffix.TabIndex = 10;
    // 
    // optPrivateFieldPrefix
    // 
    this.optPrivateFieldPrefix.Location = new System.Drawing.Point(18, 6);
    this.optPrivateFieldPrefix.Name = "optPrivateFieldPrefix";
    this.optPrivateFieldPrefix.Size = new System.Drawing.Size(90, 21);
    this.optPrivateFieldPrefix.TabIndex = 0;
    this.optPrivateFieldPrefix.Text = "Prefix";
    this.optPrivateFieldPrefix.UseVisualStyleBackColor = true;
    // 
    // optPrivateFieldSuffix
    // 
    this.optPrivateFieldSuffix.Checked = true;
    this.optPrivateFieldSuffix.Location = new System.Drawing.Point(112, 6);
    this.optPrivateFieldSuffix.Name = "optPrivateFieldSuffix";
    this.optPrivateFieldSuffix.Size = new System.Drawing.Size(95, 21);
    this.optPrivateFieldSuffix.TabIndex = 1;
    this.optPrivateFieldSuffix.TabStop = true;
    this.optPrivateFieldSuffix.Text = "Suffix";
    this.optPrivateFieldSuffix.UseVisualStyleBackColor = true;
    // 
    // txtPrivateFieldToken
    // 
    this.txtPrivateFieldToken.Location = new System.Drawing.Point(37, 288);
    this.txtPrivateFieldToken.Name = "txtPrivateFieldToken";
    this.txtPrivateFieldToken.Size = new System.Drawing.Size(86, 22);
    this.txtPrivateFieldToken.TabIndex = 9;
    // 
    // frmCPlusTargetPropertyConversionForNativeTarget
    // 
    this.AcceptButton = this.cmdOK;
    this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
    this.BackColor = System.Drawing.SystemColors.Control;
    this.CancelButton = this.cmdCancel;
    this.ClientSize = new System.Drawing.Size(475, 372);
    this.Controls.Add(this.panFieldPrefixSuffix);
    this.Controls.Add(this.txtPrivateFieldToken);
    this.Controls.Add(this.lblNamingOfFields);
    this.Controls.Add(this.lblFullyQualifiedType);
    this.Controls.Add(this.panel2);
    this.Controls.Add(this.chkConstGetters);
    this.Controls.Add(this.chkAutomaticPropertiesToFields);
    this.Controls.Add(this.chkAdjustSyntaxOfAssemblyPropertyReferences);
    this.Controls.Add(this.chkUseConstReferenceForValueTypeSetterParams);
    this.Controls.Add(this.chkDeclspecProperties);
    this.Controls.Add(this.cmdCancel);
    this.Controls.Add(this.cmdOK);
    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
    this.HelpButton = true;
    this.MaximizeBox = false;
    this.MinimizeBox = false;
    this.Name = "frmCPlusTargetPropertyConversionForNativeTarget";
    this.ShowIcon = false;
    this.ShowInTaskbar = false;
    this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
    this.Text = "Property Conversion Options for Native C++ Output";
    this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmCPlusTargetPropertyConversionForNativeTarget_HelpButtonClicked);
    this.panel2.ResumeLayout(false);
    this.panFieldPrefixSuffix.ResumeLayout(false);
    this.ResumeLayout(false);
    this.PerformLayout();

}
#endregion

#region Events

private void frmCPlusTargetPropertyConversionForNativeTarget_HelpButtonClicked(object p_sender, System.ComponentModel.CancelEventArgs e)
{
    AppHelp.ShowTopic(AppHelp.HelpPageUrl + "#property-conversion-options");
    e.Cancel = true;
}

private bool ValidateInput()
{
    // The token is checked after trimming; an empty or invalid identifier is rejected. The check
    // runs whether or not the token controls are enabled.
    if (this.txtPrivateFieldToken.Text.Trim().Length == 0 || !IdentifierHelper.IsValidIdentifier(this.txtPrivateFieldToken.Text.Trim()))
    {
        AppUI.DisplayMessageBox(this, "Enter a private field token identifier");
        // Focus moves to the text box and false is returned, so the caller leaves the form open.
        this.txtPrivateFieldToken.Focus();
        return false;
    }
    return true;
}

private void cmdOK_Click(object p_sender, System.EventArgs e)
{
    // On invalid input nothing is saved and the dialog stays open.
    if (!this.ValidateInput())
    {
        return;
    }
    // If no naming radio button is checked, PropertyNaming keeps its previous value.
    if (this.optGetSetLowerCase.Checked)
    {
        CPlusPropertySettings.PropertyNaming = PropertyNamingStyle.LowerCaseGetSet;
    }
    else if (this.optGetSetLowerCaseUnderscore.Checked)
    {
        CPlusPropertySettings.PropertyNaming = PropertyNamingStyle.UnderscoreLowerCaseGetSet;
    }
    else if (this.optGetSetUpperCase.Checked)
    {
        CPlusPropertySettings.PropertyNaming = PropertyNamingStyle.UpperCaseGetSet;
    }
    else if (this.optUnchangedPropertyName.Checked)
    {
        CPlusPropertySettings.PropertyNaming = PropertyNamingStyle.Unchanged;
    }

    CPlusPropertySettings.DeclspecProperties = this.chkDeclspecProperties.Checked;
    CPlusPropertySettings.ConstReferenceForValueTypeSetterParams = this.chkUseConstReferenceForValueTypeSetterParams.Checked;
    CPlusPropertySettings.ConstGetters = this.chkConstGetters.Checked;
    CPlusPropertySettings.AdjustAssemblyPropertyReferences = this.chkAdjustSyntaxOfAssemblyPropertyReferences.Checked;
    CPlusPropertySettings.AutomaticPropertiesToFields = this.chkAutomaticPropertiesToFields.Checked;

    // The token is stored trimmed, so "  abc " is saved as "abc".
    CPlusPropertySettings.PrivateFieldToken = this.txtPrivateFieldToken.Text.Trim();
    // Prefix is the only other choice in the group, so an unchecked Suffix stores false, meaning
    // prefix.
    CPlusPropertySettings.PrivateFieldTokenIsSuffix = this.optPrivateFieldSuffix.Checked;

    this.DialogResult = System.Windows.Forms.DialogResult.OK;
    this.Close();

}

private void cmdCancel_Click(object p_sender, System.EventArgs e)
{
    // Closes without writing to CPlusPropertySettings; the button's DialogResult is Cancel.
    this.Close();
}

private void chkAutomaticPropertiesToFields_CheckedChanged(object p_sender, System.EventArgs e)
{
    // Checking the box disables the token text box and both prefix and suffix options; unchecking
    // enables them again.
    EnableFieldNamingControls(!this.chkAutomaticPropertiesToFields.Checked);
}

private void EnableFieldNamingControls(bool p_enabled)
{
    this.txtPrivateFieldToken.Enabled = p_enabled;
    this.optPrivateFieldPrefix.Enabled = p_enabled;
    this.optPrivateFieldSuffix.Enabled = p_enabled;
}
#endregion



}
