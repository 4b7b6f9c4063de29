/*
 * Edits the header-file options held in ConverterSettings through a fixed dialog. The constructor
 * copies the current settings into the controls, and cmdOK_Click copies them back, so nothing is
 * stored until OK is pressed. The two guard radio buttons enable or disable the prefix and suffix
 * fields through their CheckedChanged handlers. Cancel closes without writing anything.
 */
using CSToCPlusPlus;

internal class frmCPlusTargetHeaderFileOptions : System.Windows.Forms.Form
{
    private System.Windows.Forms.GroupBox groupBox3;
    private System.Windows.Forms.Label lblHeaderGuardSuffix;
    private System.Windows.Forms.Label lblHeaderGuardPrefix;
    private System.Windows.Forms.TextBox txtHeaderGuardSuffix;
    private System.Windows.Forms.TextBox txtHeaderGuardPrefix;
    private System.Windows.Forms.RadioButton optPragmaOnce;
    private System.Windows.Forms.RadioButton optUseIfNDef;
    private System.Windows.Forms.CheckBox chkIncludeStdafx;
    private System.Windows.Forms.CheckBox chkKeepTemplateClassImplementationsWithinHeaderFiles;
    private System.Windows.Forms.CheckBox chkAddIncludeStatementsForMissingTypes;
    private System.Windows.Forms.Button cmdCancel;
    private System.Windows.Forms.Button cmdOK;
    private System.Windows.Forms.LinkLabel linkHeaderFileOptionsHelp;
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// InitializeComponent must run first because it creates the controls and wires the
    /// CheckedChanged handlers, so the radio assignments below also set the guard fields' enabled
    /// state.
    /// </summary>
    public frmCPlusTargetHeaderFileOptions()
    {
        InitializeComponent();
        AppUI.SetupHelpLink(linkHeaderFileOptionsHelp, this);
        optPragmaOnce.Checked = ConverterSettings.IncludeGuardUsePragmaOnce;
        optUseIfNDef.Checked = !ConverterSettings.IncludeGuardUsePragmaOnce;
        txtHeaderGuardPrefix.Text = ConverterSettings.IncludeGuardPrefix;
        txtHeaderGuardSuffix.Text = ConverterSettings.IncludeGuardSuffix;

        chkKeepTemplateClassImplementationsWithinHeaderFiles.Checked = ConverterSettings.KeepTemplateClassImplementationWithinHeaderFile;
        chkAddIncludeStatementsForMissingTypes.Checked = ConverterSettings.AddIncludesForAddedTypes;
        chkIncludeStdafx.Checked = ConverterSettings.AddIncludeStdAfx;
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
        System.ComponentModel.ComponentResourceManager c = new System.ComponentModel.ComponentResourceManager(typeof(frmCPlusTargetHeaderFileOptions));
        this.groupBox3 = new System.Windows.Forms.GroupBox();
        this.lblHeaderGuardSuffix = new System.Windows.Forms.Label();
        this.lblHeaderGuardPrefix = new System.Windows.Forms.Label();
        this.txtHeaderGuardSuffix = new System.Windows.Forms.TextBox();
        this.txtHeaderGuardPrefix = new System.Windows.Forms.TextBox();
        this.optPragmaOnce = new System.Windows.Forms.RadioButton();
        this.optUseIfNDef = new System.Windows.Forms.RadioButton();
        this.chkIncludeStdafx = new System.Windows.Forms.CheckBox();
        this.chkKeepTemplateClassImplementationsWithinHeaderFiles = new System.Windows.Forms.CheckBox();
        this.chkAddIncludeStatementsForMissingTypes = new System.Windows.Forms.CheckBox();
        this.cmdCancel = new System.Windows.Forms.Button();
        this.cmdOK = new System.Windows.Forms.Button();
        this.linkHeaderFileOptionsHelp = new System.Windows.Forms.LinkLabel();
        this.groupBox3.SuspendLayout();
        this.SuspendLayout();
        // 
        // groupBox3
        // 
        this.groupBox3.BackColor = System.Drawing.Color.Transparent;
        this.groupBox3.Controls.Add(this.lblHeaderGuardSuffix);
        this.groupBox3.Controls.Add(this.lblHeaderGuardPrefix);
        this.groupBox3.Controls.Add(this.txtHeaderGuardSuffix);
        this.groupBox3.Controls.Add(this.txtHeaderGuardPrefix);
        this.groupBox3.Controls.Add(this.optPragmaOnce);
        this.groupBox3.Controls.Add(this.optUseIfNDef);
        this.groupBox3.Location = new System.Drawing.Point(12, 26);
        this.groupBox3.Name = "groupBox3";
        this.groupBox3.Size = new System.Drawing.Size(388, 99);
        this.groupBox3.TabIndex = 1;
        this.groupBox3.TabStop = false;
        this.groupBox3.Text = "Header File Guards";
        // 
        // lblHeaderGuardSuffix
        // 
        this.lblHeaderGuardSuffix.AutoSize = true;
        this.lblHeaderGuardSuffix.Location = new System.Drawing.Point(171, 72);
        this.lblHeaderGuardSuffix.Name = "lblHeaderGuardSuffix";
        this.lblHeaderGuardSuffix.Size = new System.Drawing.Size(102, 13);
        this.lblHeaderGuardSuffix.TabIndex = 4;
        this.lblHeaderGuardSuffix.Text = "Header guard suffix:";
        // 
        // lblHeaderGuardPrefix
        // 
        this.lblHeaderGuardPrefix.AutoSize = true;
        this.lblHeaderGuardPrefix.Location = new System.Drawing.Point(171, 49);
        this.lblHeaderGuardPrefix.Name = "lblHeaderGuardPrefix";
        this.lblHeaderGuardPrefix.Size = new System.Drawing.Size(103, 13);
        this.lblHeaderGuardPrefix.TabIndex = 2;
        this.lblHeaderGuardPrefix.Text = "Header guard prefix:";
        // 
        // txtHeaderGuardSuffix
        // 
        this.txtHeaderGuardSuffix.Location = new System.Drawing.Point(308, 68);
        this.txtHeaderGuardSuffix.MaxLength = 10;
        this.txtHeaderGuardSuffix.Name = "txtHeaderGuardSuffix";
        this.txtHeaderGuardSuffix.Size = new System.Drawing.Size(33, 20);
        this.txtHeaderGuardSuffix.TabIndex = 5;
        // 
        // txtHeaderGuardPrefix
        // 
        this.txtHeaderGuardPrefix.Location = new System.Drawing.Point(308, 45);
        this.txtHeaderGuardPrefix.MaxLength = 10;
        this.txtHeaderGuardPrefix.Name = "txtHeaderGuardPrefix";
        this.txtHeaderGuardPrefix.Size = new System.Drawing.Size(33, 20);
        this.txtHeaderGuardPrefix.TabIndex = 3;
        // 
        // optPragmaOnce
        // 
        this.optPragmaOnce.Location = new System.Drawing.Point(14, 21);
        this.optPragmaOnce.Name = "optPragmaOnce";
        this.optPragmaOnce.Size = new System.Drawing.Size(153, 21);
        this.optPragmaOnce.TabIndex = 0;
        this.optPragmaOnce.Text = "Use #pragma once";
        this.optPragmaOnce.UseVisualStyleBackColor = true;
        this.optPragmaOnce.CheckedChanged += new System.EventHandler(this.optPragmaOnce_CheckedChanged);
        // 
        // optUseIfNDef
        // 
        this.optUseIfNDef.Location = new System.Drawing.Point(173, 21);
        this.optUseIfNDef.Name = "optUseIfNDef";
        this.optUseIfNDef.Size = new System.Drawing.Size(189, 21);
        this.optUseIfNDef.TabIndex = 1;
        this.optUseIfNDef.Text = "Use #ifndef && #define";
        this.optUseIfNDef.UseVisualStyleBackColor = true;
        this.optUseIfNDef.CheckedChanged += new System.EventHandler(this.optUseIfNDef_CheckedChanged);
        // 
        // chkIncludeStdafx
        // 
        this.chkIncludeStdafx.Location = new System.Drawing.Point(12, 190);
        this.chkIncludeStdafx.Name = "chkIncludeStdafx";
        this.chkIncludeStdafx.Size = new System.Drawing.Size(333, 20);
        this.chkIncludeStdafx.TabIndex = 4;
        this.chkIncludeStdafx.Text = "Add #include \"stdafx.h\" (Microsoft-specific)";
        this.chkIncludeStdafx.UseVisualStyleBackColor = true;
        // 
        // chkKeepTemplateClassImplementationsWithinHeaderFiles
        // 
        this.chkKeepTemplateClassImplementationsWithinHeaderFiles.Location = new System.Drawing.Point(12, 150);
        this.chkKeepTemplateClassImplementationsWithinHeaderFiles.Name = "chkKeepTemplateClassImplementationsWithinHeaderFiles";
        this.chkKeepTemplateClassImplementationsWithinHeaderFiles.Size = new System.Drawing.Size(401, 20);
        this.chkKeepTemplateClassImplementationsWithinHeaderFiles.TabIndex = 2;
        this.chkKeepTemplateClassImplementationsWithinHeaderFiles.Text = "Keep template type implementations within header files";
        this.chkKeepTemplateClassImplementationsWithinHeaderFiles.UseVisualStyleBackColor = true;
        // 
        // chkAddIncludeStatementsForMissingTypes
        // 
        this.chkAddIncludeStatementsForMissingTypes.Location = new System.Drawing.Point(12, 170);
        this.chkAddIncludeStatementsForMissingTypes.Name = "chkAddIncludeStatementsForMissingTypes";
        this.chkAddIncludeStatementsForMissingTypes.Size = new System.Drawing.Size(333, 20);
        this.chkAddIncludeStatementsForMissingTypes.TabIndex = 3;
        this.chkAddIncludeStatementsForMissingTypes.Text = "Add #include statements for missing types";
        this.chkAddIncludeStatementsForMissingTypes.UseVisualStyleBackColor = true;
        // 
        // cmdCancel
        // 
        this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.cmdCancel.Location = new System.Drawing.Point(325, 227);
        this.cmdCancel.Name = "cmdCancel";
        this.cmdCancel.Size = new System.Drawing.Size(75, 23);
        this.cmdCancel.TabIndex = 6;
        this.cmdCancel.Text = "Cancel";
        this.cmdCancel.UseVisualStyleBackColor = true;
        this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
        // 
        // cmdOK
        // 
        this.cmdOK.Location = new System.Drawing.Point(245, 227);
        this.cmdOK.Name = "cmdOK";
        this.cmdOK.Size = new System.Drawing.Size(75, 23);
        this.cmdOK.TabIndex = 5;
        this.cmdOK.Text = "OK";
        this.cmdOK.UseVisualStyleBackColor = true;
        this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
        // 
        // linkHeaderFileOptionsHelp
        // 
        this.linkHeaderFileOptionsHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.linkHeaderFileOptionsHelp.Image = ((System.Drawing.Image)(c.GetObject("linkHeaderFileOptionsHelp.Image")));
        this.linkHeaderFileOptionsHelp.Location = new System.Drawing.Point(384, 10);
        this.linkHeaderFileOptionsHelp.Name = "linkHeaderFileOptionsHelp";
        this.linkHeaderFileOptionsHelp.Size = new System.Drawing.Size(16, 16);
        this.linkHeaderFileOptionsHelp.TabIndex = 0;
        this.linkHeaderFileOptionsHelp.Click += new System.EventHandler(this.linkHeaderFileOptionsHelp_Click);
        // 
        // frmCPlusTargetHeaderFileOptions
        // 
        this.AcceptButton = this.cmdOK;
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        this.BackColor = System.Drawing.SystemColors.ButtonFace;
        this.CancelButton = this.cmdCancel;
        this.ClientSize = new System.Drawing.Size(413, 259);
        this.Controls.Add(this.linkHeaderFileOptionsHelp);
        this.Controls.Add(this.cmdCancel);
        this.Controls.Add(this.cmdOK);
        this.Controls.Add(this.chkIncludeStdafx);
        this.Controls.Add(this.chkKeepTemplateClassImplementationsWithinHeaderFiles);
        this.Controls.Add(this.chkAddIncludeStatementsForMissingTypes);
        this.Controls.Add(this.groupBox3);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "frmCPlusTargetHeaderFileOptions";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "Header File Options";
        this.groupBox3.ResumeLayout(false);
        this.groupBox3.PerformLayout();
        this.ResumeLayout(false);
    }

    private void linkHeaderFileOptionsHelp_Click(object sender, System.EventArgs e)
    {
        AppUI.ShowHelp(@"html\hs55.htm");
    }

    private void cmdOK_Click(object sender, System.EventArgs e)
    {
        ConverterSettings.IncludeGuardUsePragmaOnce = optPragmaOnce.Checked;
        if (!ConverterSettings.IncludeGuardUsePragmaOnce)
        {
            // Trim drops surrounding spaces, so an entry of " _H " is stored as "_H"; the boxes
            // cap input at 10 characters.
            ConverterSettings.IncludeGuardPrefix = txtHeaderGuardPrefix.Text.Trim();
            ConverterSettings.IncludeGuardSuffix = txtHeaderGuardSuffix.Text.Trim();
        }

        ConverterSettings.KeepTemplateClassImplementationWithinHeaderFile = chkKeepTemplateClassImplementationsWithinHeaderFiles.Checked;
        ConverterSettings.AddIncludesForAddedTypes = chkAddIncludeStatementsForMissingTypes.Checked;
        ConverterSettings.AddIncludeStdAfx = chkIncludeStdafx.Checked;

        // Setting DialogResult tells a ShowDialog caller the settings were saved, while cmdCancel
        // gets DialogResult.Cancel from its button property.
        this.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.Close();
    }

    private void cmdCancel_Click(object sender, System.EventArgs e)
    {
        this.Close();
    }

    /// <summary>
    /// Acts only when this radio becomes checked; the other radio in the group unchecks at the same
    /// moment, and its own handler ignores that change.
    /// </summary>
    private void optUseIfNDef_CheckedChanged(object sender, System.EventArgs e)
    {
        if (optUseIfNDef.Checked)
        {
            lblHeaderGuardPrefix.Enabled = true;
            txtHeaderGuardPrefix.Enabled = true;
            lblHeaderGuardSuffix.Enabled = true;
            txtHeaderGuardSuffix.Enabled = true;
        }
    }

    /// <summary>
    /// Disables the prefix and suffix fields, which cmdOK_Click saves only for #ifndef guards.
    /// </summary>
    private void optPragmaOnce_CheckedChanged(object sender, System.EventArgs e)
    {
        if (optPragmaOnce.Checked)
        {
            lblHeaderGuardPrefix.Enabled = false;
            txtHeaderGuardPrefix.Enabled = false;
            lblHeaderGuardSuffix.Enabled = false;
            txtHeaderGuardSuffix.Enabled = false;
        }
    }
}
