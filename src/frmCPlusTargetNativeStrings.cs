/*
 * Edits the native C++ string options in ConverterSettings. The constructor maps the stored
 * literal-macro value and the string-type flags onto two radio groups and two check boxes, and
 * cmdOK_Click maps the selections back. The three string types are stored as two flags, with wide
 * characters meaning both flags are false. Cancel closes without writing anything.
 */
using CSToCPlusPlus;
using StringMacroType = StringLiteralMacro;

internal class frmCPlusTargetNativeStrings : System.Windows.Forms.Form
{
    private System.Windows.Forms.Button cmdCancel;
    private System.Windows.Forms.Button cmdOK;
    private System.Windows.Forms.LinkLabel linkHelp;
    private System.Windows.Forms.CheckBox chkUseBoostForStringMethods;
    private System.Windows.Forms.GroupBox groupBox5;
    private System.Windows.Forms.RadioButton optNarrowCharacters;
    private System.Windows.Forms.RadioButton optWideCharacters;
    private System.Windows.Forms.RadioButton optCString;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.RadioButton optUnderscoreTextMacro;
    private System.Windows.Forms.RadioButton optNone;
    private System.Windows.Forms.RadioButton optTextMacro;
    private System.Windows.Forms.RadioButton optUnderscoreTMacro;
    private System.Windows.Forms.CheckBox chkStringParamsToConstReference;
    private System.ComponentModel.IContainer components;

    public frmCPlusTargetNativeStrings()
    {
        this.InitializeComponent();
        // Must follow InitializeComponent, which assigns a placeholder caption that this line
        // replaces.
        this.Text = "String Conversion Options for Native C++ Output";
        AppUI.SetupHelpLink(this.linkHelp, this);
        // A stored value outside these four cases leaves every macro radio unchecked; OK then
        // keeps the stored value, since cmdOK_Click assigns only when a radio is checked.
        switch (ConverterSettings.StringLiteralMacro)
        {
            case StringMacroType.None:
                this.optNone.Checked = true;
                break;
            case StringMacroType.UnderscoreTMacro:
                this.optUnderscoreTMacro.Checked = true;
                break;
            case StringMacroType.UnderscoreTEXTMacro:
                this.optUnderscoreTextMacro.Checked = true;
                break;
            case StringMacroType.TEXTMacro:
                this.optTextMacro.Checked = true;
                break;
        }

        // CString takes precedence over std::string when both flags are set, and with neither set
        // the wide-character option is chosen; for example, both flags true selects optCString,
        // and OK then writes back true and false.
        if (ConverterSettings.UseCStringForNative)
        {
            this.optCString.Checked = true;
        }
        else if (ConverterSettings.UseStdStringForNative)
        {
            this.optNarrowCharacters.Checked = true;
        }
        else
        {
            this.optWideCharacters.Checked = true;
        }

        this.chkUseBoostForStringMethods.Checked = ConverterSettings.UseBoostForString;
        this.chkStringParamsToConstReference.Checked = ConverterSettings.ConvertStringParamsToConstReferences;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager c = new System.ComponentModel.ComponentResourceManager(typeof(frmCPlusTargetNativeStrings));
        this.cmdCancel = new System.Windows.Forms.Button();
        this.cmdOK = new System.Windows.Forms.Button();
        this.linkHelp = new System.Windows.Forms.LinkLabel();
        this.chkUseBoostForStringMethods = new System.Windows.Forms.CheckBox();
        this.groupBox5 = new System.Windows.Forms.GroupBox();
        this.optNarrowCharacters = new System.Windows.Forms.RadioButton();
        this.optWideCharacters = new System.Windows.Forms.RadioButton();
        this.optCString = new System.Windows.Forms.RadioButton();
        this.groupBox1 = new System.Windows.Forms.GroupBox();
        this.optUnderscoreTextMacro = new System.Windows.Forms.RadioButton();
        this.optNone = new System.Windows.Forms.RadioButton();
        this.optTextMacro = new System.Windows.Forms.RadioButton();
        this.optUnderscoreTMacro = new System.Windows.Forms.RadioButton();
        this.chkStringParamsToConstReference = new System.Windows.Forms.CheckBox();
        this.groupBox5.SuspendLayout();
        this.groupBox1.SuspendLayout();
        this.SuspendLayout();
        // 
        // cmdCancel
        // 
        this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.cmdCancel.Location = new System.Drawing.Point(283, 286);
        this.cmdCancel.Name = "cmdCancel";
        this.cmdCancel.Size = new System.Drawing.Size(75, 23);
        this.cmdCancel.TabIndex = 6;
        this.cmdCancel.Text = "Cancel";
        this.cmdCancel.UseVisualStyleBackColor = true;
        this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
        // 
        // cmdOK
        // 
        this.cmdOK.Location = new System.Drawing.Point(203, 286);
        this.cmdOK.Name = "cmdOK";
        this.cmdOK.Size = new System.Drawing.Size(75, 23);
        this.cmdOK.TabIndex = 5;
        this.cmdOK.Text = "OK";
        this.cmdOK.UseVisualStyleBackColor = true;
        this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
        // 
        // linkHelp
        // 
        this.linkHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.linkHelp.Image = ((System.Drawing.Image)(c.GetObject("linkHelp.Image")));
        this.linkHelp.Location = new System.Drawing.Point(338, 10);
        this.linkHelp.Name = "linkHelp";
        this.linkHelp.Size = new System.Drawing.Size(16, 16);
        this.linkHelp.TabIndex = 0;
        this.linkHelp.Click += new System.EventHandler(this.linkHelp_Click);
        // 
        // chkUseBoostForStringMethods
        // 
        this.chkUseBoostForStringMethods.Location = new System.Drawing.Point(12, 231);
        this.chkUseBoostForStringMethods.Name = "chkUseBoostForStringMethods";
        this.chkUseBoostForStringMethods.Size = new System.Drawing.Size(346, 20);
        this.chkUseBoostForStringMethods.TabIndex = 3;
        this.chkUseBoostForStringMethods.Text = "Use the boost string library for some String methods";
        this.chkUseBoostForStringMethods.UseVisualStyleBackColor = true;
        // 
        // groupBox5
        // 
        this.groupBox5.BackColor = System.Drawing.Color.Transparent;
        this.groupBox5.Controls.Add(this.optNarrowCharacters);
        this.groupBox5.Controls.Add(this.optWideCharacters);
        this.groupBox5.Controls.Add(this.optCString);
        this.groupBox5.Location = new System.Drawing.Point(12, 121);
        this.groupBox5.Name = "groupBox5";
        this.groupBox5.Size = new System.Drawing.Size(342, 94);
        this.groupBox5.TabIndex = 2;
        this.groupBox5.TabStop = false;
        this.groupBox5.Text = "Native C++ String Conversion";
        // 
        // optNarrowCharacters
        // 
        this.optNarrowCharacters.Location = new System.Drawing.Point(17, 43);
        this.optNarrowCharacters.Name = "optNarrowCharacters";
        this.optNarrowCharacters.Size = new System.Drawing.Size(307, 21);
        this.optNarrowCharacters.TabIndex = 1;
        this.optNarrowCharacters.Text = "Narrow characters:  std::string && char";
        this.optNarrowCharacters.UseVisualStyleBackColor = true;
        // 
        // optWideCharacters
        // 
        this.optWideCharacters.Location = new System.Drawing.Point(17, 21);
        this.optWideCharacters.Name = "optWideCharacters";
        this.optWideCharacters.Size = new System.Drawing.Size(307, 21);
        this.optWideCharacters.TabIndex = 0;
        this.optWideCharacters.Text = "Wide characters:  std::wstring && wchar_t";
        this.optWideCharacters.UseVisualStyleBackColor = true;
        // 
        // optCString
        // 
        this.optCString.Location = new System.Drawing.Point(17, 65);
        this.optCString.Name = "optCString";
        this.optCString.Size = new System.Drawing.Size(307, 21);
        this.optCString.TabIndex = 2;
        this.optCString.Text = "CString (Microsoft specific) && wchar_t";
        this.optCString.UseVisualStyleBackColor = true;
        // 
        // groupBox1
        // 
        this.groupBox1.BackColor = System.Drawing.Color.Transparent;
        this.groupBox1.Controls.Add(this.optUnderscoreTextMacro);
        this.groupBox1.Controls.Add(this.optNone);
        this.groupBox1.Controls.Add(this.optTextMacro);
        this.groupBox1.Controls.Add(this.optUnderscoreTMacro);
        this.groupBox1.Location = new System.Drawing.Point(12, 32);
        this.groupBox1.Name = "groupBox1";
        this.groupBox1.Size = new System.Drawing.Size(342, 71);
        this.groupBox1.TabIndex = 1;
        this.groupBox1.TabStop = false;
        this.groupBox1.Text = "Native C++ String Literal Macros";
        // 
        // optUnderscoreTextMacro
        // 
        this.optUnderscoreTextMacro.Location = new System.Drawing.Point(37, 43);
        this.optUnderscoreTextMacro.Name = "optUnderscoreTextMacro";
        this.optUnderscoreTextMacro.Size = new System.Drawing.Size(109, 21);
        this.optUnderscoreTextMacro.TabIndex = 2;
        this.optUnderscoreTextMacro.Text = "_TEXT()";
        this.optUnderscoreTextMacro.UseVisualStyleBackColor = true;
        // 
        // optNone
        // 
        this.optNone.Location = new System.Drawing.Point(37, 21);
        this.optNone.Name = "optNone";
        this.optNone.Size = new System.Drawing.Size(98, 21);
        this.optNone.TabIndex = 0;
        this.optNone.Text = "None";
        this.optNone.UseVisualStyleBackColor = true;
        // 
        // optTextMacro
        // 
        this.optTextMacro.Location = new System.Drawing.Point(174, 43);
        this.optTextMacro.Name = "optTextMacro";
        this.optTextMacro.Size = new System.Drawing.Size(104, 21);
        this.optTextMacro.TabIndex = 3;
        this.optTextMacro.Text = "TEXT()";
        this.optTextMacro.UseVisualStyleBackColor = true;
        // 
        // optUnderscoreTMacro
        // 
        this.optUnderscoreTMacro.Location = new System.Drawing.Point(174, 21);
        this.optUnderscoreTMacro.Name = "optUnderscoreTMacro";
        this.optUnderscoreTMacro.Size = new System.Drawing.Size(93, 21);
        this.optUnderscoreTMacro.TabIndex = 1;
        this.optUnderscoreTMacro.Text = "_T()";
        this.optUnderscoreTMacro.UseVisualStyleBackColor = true;
        // 
        // chkStringParamsToConstReference
        // 
        this.chkStringParamsToConstReference.Location = new System.Drawing.Point(12, 251);
        this.chkStringParamsToConstReference.Name = "chkStringParamsToConstReference";
        this.chkStringParamsToConstReference.Size = new System.Drawing.Size(346, 20);
        this.chkStringParamsToConstReference.TabIndex = 4;
        this.chkStringParamsToConstReference.Text = "Convert string value parameters to const references";
        this.chkStringParamsToConstReference.UseVisualStyleBackColor = true;
        // 
        // frmCPlusTargetNativeStrings
        // 
        this.AcceptButton = this.cmdOK;
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        this.BackColor = System.Drawing.SystemColors.Control;
        this.CancelButton = this.cmdCancel;
        this.ClientSize = new System.Drawing.Size(366, 317);
        this.Controls.Add(this.chkStringParamsToConstReference);
        this.Controls.Add(this.groupBox1);
        this.Controls.Add(this.groupBox5);
        this.Controls.Add(this.chkUseBoostForStringMethods);
        this.Controls.Add(this.linkHelp);
        this.Controls.Add(this.cmdCancel);
        this.Controls.Add(this.cmdOK);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "frmCPlusTargetNativeStrings";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "frmCPlusTargetNativeStrings";
        this.groupBox5.ResumeLayout(false);
        this.groupBox1.ResumeLayout(false);
        this.ResumeLayout(false);
    }

    private void linkHelp_Click(object sender, System.EventArgs e)
    {
        AppUI.ShowHelp(@"html\hs25.htm");
    }

    private void cmdOK_Click(object sender, System.EventArgs e)
    {
        // Radios inside groupBox1 are mutually exclusive, so at most one branch applies.
        if (this.optNone.Checked)
        {
            ConverterSettings.StringLiteralMacro = StringMacroType.None;
        }
        else if (this.optUnderscoreTMacro.Checked)
        {
            ConverterSettings.StringLiteralMacro = StringMacroType.UnderscoreTMacro;
        }
        else if (this.optUnderscoreTextMacro.Checked)
        {
            ConverterSettings.StringLiteralMacro = StringMacroType.UnderscoreTEXTMacro;
        }
        else if (this.optTextMacro.Checked)
        {
            ConverterSettings.StringLiteralMacro = StringMacroType.TEXTMacro;
        }

        // Wide characters are saved as both flags false, since optWideCharacters has no flag of
        // its own.
        ConverterSettings.UseCStringForNative = this.optCString.Checked;
        ConverterSettings.UseStdStringForNative = this.optNarrowCharacters.Checked;
        ConverterSettings.UseBoostForString = this.chkUseBoostForStringMethods.Checked;
        ConverterSettings.ConvertStringParamsToConstReferences = this.chkStringParamsToConstReference.Checked;

        // DialogResult.OK tells a ShowDialog caller that the settings changed, while Cancel gets
        // DialogResult.Cancel from its button property.
        this.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.Close();
    }

    /// <summary>
    /// Closes without touching ConverterSettings, so any edits made in the dialog are discarded.
    /// </summary>
    private void cmdCancel_Click(object sender, System.EventArgs e)
    {
        this.Close();
    }
}
