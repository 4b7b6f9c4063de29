/*
 * Shows a modal dialog for C++11-related converter options, with one checkbox per
 * ConverterSettings flag. The constructor copies each flag into its checkbox and sets runtime
 * texts for the options whose use depends on C++/CLI versus native output. OK writes every
 * checkbox back to ConverterSettings and sets DialogResult.OK. Cancel, Escape or closing the
 * window leaves the settings as they were. The title-bar help button and the link both open the
 * same help page.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using CSToCPlusPlus;

class frmCPlus11Options : Form
{
    private Button cmdCancel;
    private Button cmdOK;
    private CheckBox chkCPlus11TypeAliases;
    private CheckBox chkCPlus11StringConversions;
    private CheckBox chkConvertDictionaryToUnorderedMap;
    private CheckBox chkUseOverrideAndFinalSpecifiers;
    private CheckBox chkAllowInClassNonStaticMemberInitialization;
    private CheckBox chkPreserveVerbatimStringLiterals;
    private CheckBox chkPreserveSameClassConstructorChaining;
    private CheckBox chkStrongEnums;
    private CheckBox chkConvertToConstexpr;
    private CheckBox chkConvertToRangeFor;
    private CheckBox chkUseNullptrForNativeOutput;
    private CheckBox chkConvertToCPlus11InferredTyping;
    private CheckBox chkMapEmplaceMethod;
    private LinkLabel linkCPlus11FeaturesHelp;
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Loads the current ConverterSettings values, so each time the dialog opens it reflects the
    /// saved state.
    /// </summary>
    public frmCPlus11Options()
    {
        //
        // Required for Windows Form Designer support
        //
        InitializeComponent();

        chkUseNullptrForNativeOutput.Text = "Use C++11 'nullptr' for native C++ output - always used for C++/CLI output";
        chkConvertToRangeFor.Text = "Convert to 'range for' loops (e.g., for (x y : z)) - not applicable for C++/CLI output";
        chkUseOverrideAndFinalSpecifiers.Text = "Use the C++11 'override' and 'final' specifiers - not applicable for C++/CLI output";
        chkStrongEnums.Text = "Convert to 'strong' enums (enum class) - always used for C++/CLI output";
        chkConvertDictionaryToUnorderedMap.Text = "Convert .NET Dictionary to std::unordered_map - not applicable for C++/CLI output";
        // The doubled '&&' shows as a single ampersand, because a checkbox treats one '&' as a
        // mnemonic marker.
        chkMapEmplaceMethod.Text = "Use std::map && std::unordered_map 'emplace' method - not applicable for C++/CLI output";

        chkUseNullptrForNativeOutput.Checked = ConverterSettings.UseNullPtr;
        chkConvertToRangeFor.Checked = ConverterSettings.ConvertToRangeForLoops;
        chkStrongEnums.Checked = ConverterSettings.UseStrongEnums;
        chkPreserveSameClassConstructorChaining.Checked = ConverterSettings.PreserveChainedConstructors;
        chkAllowInClassNonStaticMemberInitialization.Checked = ConverterSettings.AllowInClassInitialization;
        chkUseOverrideAndFinalSpecifiers.Checked = ConverterSettings.UseOverrideAndFinal;
        chkConvertDictionaryToUnorderedMap.Checked = ConverterSettings.UseUnorderedMapForDictionary;
        chkCPlus11StringConversions.Checked = ConverterSettings.UseNativeStringConversionProcs;
        chkCPlus11TypeAliases.Checked = ConverterSettings.ConvertToTypeAliases;
        chkConvertToConstexpr.Checked = ConverterSettings.UseConstexpr;
        chkMapEmplaceMethod.Checked = ConverterSettings.UseMapEmplace;

        int intDisabled = 0;

        chkConvertToCPlus11InferredTyping.Checked = ConverterSettings.ConvertToCPlusInferredTyping;
        chkPreserveVerbatimStringLiterals.Checked = ConverterSettings.PreserveVerbatimStringLiterals;

        // Shrinks the dialog by 25 pixels per counted option and moves OK and Cancel up by the
        // same amount, so they stay below the remaining checkboxes; a count of 2 gives 50 pixels.
        if (intDisabled > 0)
        {
            int intReduction = intDisabled * 25;
            this.Height -= intReduction;
            cmdOK.Top -= intReduction;
            cmdCancel.Top -= intReduction;
        }
    }

    #region " Windows Form Designer generated code "

    protected override void Dispose(bool blnIsDisposing)
    {
        if (blnIsDisposing)
        {
            if (components != null)
            {
                components.Dispose();
            }
        }
        base.Dispose(blnIsDisposing);
    }

    //NOTE: The following procedure is required by the Windows Form Designer
    //It can be modified using the Windows Form Designer.  
    //Do not modify it using the code editor.
    [System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCPlus11Options));
        this.linkCPlus11FeaturesHelp = new System.Windows.Forms.LinkLabel();
        this.cmdCancel = new System.Windows.Forms.Button();
        this.cmdOK = new System.Windows.Forms.Button();
        this.chkCPlus11TypeAliases = new System.Windows.Forms.CheckBox();
        this.chkCPlus11StringConversions = new System.Windows.Forms.CheckBox();
        this.chkConvertDictionaryToUnorderedMap = new System.Windows.Forms.CheckBox();
        this.chkUseOverrideAndFinalSpecifiers = new System.Windows.Forms.CheckBox();
        this.chkAllowInClassNonStaticMemberInitialization = new System.Windows.Forms.CheckBox();
        this.chkPreserveVerbatimStringLiterals = new System.Windows.Forms.CheckBox();
        this.chkPreserveSameClassConstructorChaining = new System.Windows.Forms.CheckBox();
        this.chkStrongEnums = new System.Windows.Forms.CheckBox();
        this.chkConvertToConstexpr = new System.Windows.Forms.CheckBox();
        this.chkConvertToRangeFor = new System.Windows.Forms.CheckBox();
        this.chkUseNullptrForNativeOutput = new System.Windows.Forms.CheckBox();
        this.chkConvertToCPlus11InferredTyping = new System.Windows.Forms.CheckBox();
        this.chkMapEmplaceMethod = new System.Windows.Forms.CheckBox();
        this.SuspendLayout();
        // 
        // linkCPlus11FeaturesHelp
        // 
        this.linkCPlus11FeaturesHelp.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.linkCPlus11FeaturesHelp.Image = (System.Drawing.Image)resources.GetObject("linkCPlus11FeaturesHelp.Image");
        this.linkCPlus11FeaturesHelp.Location = new System.Drawing.Point(696, 10);
        this.linkCPlus11FeaturesHelp.Name = "linkCPlus11FeaturesHelp";
        this.linkCPlus11FeaturesHelp.Size = new System.Drawing.Size(16, 16);
        this.linkCPlus11FeaturesHelp.TabIndex = 16;
        this.linkCPlus11FeaturesHelp.Click += new System.EventHandler(this.linkCPlus11FeaturesHelp_Click);
        // 
        // cmdCancel
        // 
        this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.cmdCancel.Location = new System.Drawing.Point(640, 307);
        this.cmdCancel.Name = "cmdCancel";
        this.cmdCancel.Size = new System.Drawing.Size(75, 23);
        this.cmdCancel.TabIndex = 15;
        this.cmdCancel.Text = "Cancel";
        this.cmdCancel.UseVisualStyleBackColor = true;
        this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
        // 
        // cmdOK
        // 
        this.cmdOK.Location = new System.Drawing.Point(560, 307);
        this.cmdOK.Name = "cmdOK";
        this.cmdOK.Size = new System.Drawing.Size(75, 23);
        this.cmdOK.TabIndex = 14;
        this.cmdOK.Text = "OK";
        this.cmdOK.UseVisualStyleBackColor = true;
        this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
        // 
        // chkCPlus11TypeAliases
        // 
        this.chkCPlus11TypeAliases.Location = new System.Drawing.Point(12, 188);
        this.chkCPlus11TypeAliases.Name = "chkCPlus11TypeAliases";
        this.chkCPlus11TypeAliases.Size = new System.Drawing.Size(380, 21);
        this.chkCPlus11TypeAliases.TabIndex = 9;
        this.chkCPlus11TypeAliases.Text = "Use C++11 \'using\' type aliases";
        this.chkCPlus11TypeAliases.UseVisualStyleBackColor = true;
        // 
        // chkCPlus11StringConversions
        // 
        this.chkCPlus11StringConversions.Location = new System.Drawing.Point(12, 166);
        this.chkCPlus11StringConversions.Name = "chkCPlus11StringConversions";
        this.chkCPlus11StringConversions.Size = new System.Drawing.Size(703, 21);
        this.chkCPlus11StringConversions.TabIndex = 8;
        this.chkCPlus11StringConversions.Text = "Use C++11 string conversion functions (e.g., std::to_string, std::to_wstring, std" +
            "::stoi, std::stof, etc.)";
        this.chkCPlus11StringConversions.UseVisualStyleBackColor = true;
        // 
        // chkConvertDictionaryToUnorderedMap
        // 
        this.chkConvertDictionaryToUnorderedMap.Location = new System.Drawing.Point(12, 144);
        this.chkConvertDictionaryToUnorderedMap.Name = "chkConvertDictionaryToUnorderedMap";
        this.chkConvertDictionaryToUnorderedMap.Size = new System.Drawing.Size(703, 21);
        this.chkConvertDictionaryToUnorderedMap.TabIndex = 7;
        this.chkConvertDictionaryToUnorderedMap.Text = "<convert to std::unordered_map - set at runtime>";
        this.chkConvertDictionaryToUnorderedMap.UseVisualStyleBackColor = true;
        // 
        // chkUseOverrideAndFinalSpecifiers
        // 
        this.chkUseOverrideAndFinalSpecifiers.Location = new System.Drawing.Point(12, 56);
        this.chkUseOverrideAndFinalSpecifiers.Name = "chkUseOverrideAndFinalSpecifiers";
        this.chkUseOverrideAndFinalSpecifiers.Size = new System.Drawing.Size(651, 21);
        this.chkUseOverrideAndFinalSpecifiers.TabIndex = 3;
        this.chkUseOverrideAndFinalSpecifiers.Text = "<\'override\' and \'final\' - set at runtime>";
        this.chkUseOverrideAndFinalSpecifiers.UseVisualStyleBackColor = true;
        // 
        // chkAllowInClassNonStaticMemberInitialization
        // 
        this.chkAllowInClassNonStaticMemberInitialization.Location = new System.Drawing.Point(12, 122);
        this.chkAllowInClassNonStaticMemberInitialization.Name = "chkAllowInClassNonStaticMemberInitialization";
        this.chkAllowInClassNonStaticMemberInitialization.Size = new System.Drawing.Size(531, 21);
        this.chkAllowInClassNonStaticMemberInitialization.TabIndex = 6;
        this.chkAllowInClassNonStaticMemberInitialization.Text = "Allow in-class initialization of non static data members";
        this.chkAllowInClassNonStaticMemberInitialization.UseVisualStyleBackColor = true;
        // 
        // chkPreserveVerbatimStringLiterals
        // 
        this.chkPreserveVerbatimStringLiterals.Location = new System.Drawing.Point(12, 276);
        this.chkPreserveVerbatimStringLiterals.Name = "chkPreserveVerbatimStringLiterals";
        this.chkPreserveVerbatimStringLiterals.Size = new System.Drawing.Size(599, 21);
        this.chkPreserveVerbatimStringLiterals.TabIndex = 13;
        this.chkPreserveVerbatimStringLiterals.Text = "Preserve verbatim string literals (convert to C++11 raw string literals)";
        this.chkPreserveVerbatimStringLiterals.UseVisualStyleBackColor = true;
        // 
        // chkPreserveSameClassConstructorChaining
        // 
        this.chkPreserveSameClassConstructorChaining.Location = new System.Drawing.Point(12, 100);
        this.chkPreserveSameClassConstructorChaining.Name = "chkPreserveSameClassConstructorChaining";
        this.chkPreserveSameClassConstructorChaining.Size = new System.Drawing.Size(651, 21);
        this.chkPreserveSameClassConstructorChaining.TabIndex = 5;
        this.chkPreserveSameClassConstructorChaining.Text = "Preserve same-class constructor chaining (\'delegating constructors\')";
        this.chkPreserveSameClassConstructorChaining.UseVisualStyleBackColor = true;
        // 
        // chkStrongEnums
        // 
        this.chkStrongEnums.Location = new System.Drawing.Point(12, 78);
        this.chkStrongEnums.Name = "chkStrongEnums";
        this.chkStrongEnums.Size = new System.Drawing.Size(651, 21);
        this.chkStrongEnums.TabIndex = 4;
        this.chkStrongEnums.Text = "<\'strong\' enums - set at runtime>";
        this.chkStrongEnums.UseVisualStyleBackColor = true;
        // 
        // chkConvertToConstexpr
        // 
        this.chkConvertToConstexpr.Location = new System.Drawing.Point(12, 210);
        this.chkConvertToConstexpr.Name = "chkConvertToConstexpr";
        this.chkConvertToConstexpr.Size = new System.Drawing.Size(345, 21);
        this.chkConvertToConstexpr.TabIndex = 10;
        this.chkConvertToConstexpr.Text = "Convert constants to \'constexpr\'";
        this.chkConvertToConstexpr.UseVisualStyleBackColor = true;
        // 
        // chkConvertToRangeFor
        // 
        this.chkConvertToRangeFor.Location = new System.Drawing.Point(12, 34);
        this.chkConvertToRangeFor.Name = "chkConvertToRangeFor";
        this.chkConvertToRangeFor.Size = new System.Drawing.Size(638, 21);
        this.chkConvertToRangeFor.TabIndex = 2;
        this.chkConvertToRangeFor.Text = "<range \'for\' loops - set at runtime>";
        this.chkConvertToRangeFor.UseVisualStyleBackColor = true;
        // 
        // chkUseNullptrForNativeOutput
        // 
        this.chkUseNullptrForNativeOutput.Location = new System.Drawing.Point(12, 12);
        this.chkUseNullptrForNativeOutput.Name = "chkUseNullptrForNativeOutput";
        this.chkUseNullptrForNativeOutput.Size = new System.Drawing.Size(638, 21);
        this.chkUseNullptrForNativeOutput.TabIndex = 1;
        this.chkUseNullptrForNativeOutput.Text = "<use nullptr - set at runtime>";
        this.chkUseNullptrForNativeOutput.UseVisualStyleBackColor = true;
        // 
        // chkConvertToCPlus11InferredTyping
        // 
        this.chkConvertToCPlus11InferredTyping.Location = new System.Drawing.Point(12, 254);
        this.chkConvertToCPlus11InferredTyping.Name = "chkConvertToCPlus11InferredTyping";
        this.chkConvertToCPlus11InferredTyping.Size = new System.Drawing.Size(417, 21);
        this.chkConvertToCPlus11InferredTyping.TabIndex = 12;
        this.chkConvertToCPlus11InferredTyping.Text = "Convert inferred typing to C++11 inferred typing";
        this.chkConvertToCPlus11InferredTyping.UseVisualStyleBackColor = true;
        // 
        // chkMapEmplaceMethod
        // 
        this.chkMapEmplaceMethod.Location = new System.Drawing.Point(12, 232);
        this.chkMapEmplaceMethod.Name = "chkMapEmplaceMethod";
        this.chkMapEmplaceMethod.Size = new System.Drawing.Size(573, 21);
        this.chkMapEmplaceMethod.TabIndex = 11;
        this.chkMapEmplaceMethod.Text = "<use std::map && std::unordered_map \'emplace\' method - set at runtime>";
        this.chkMapEmplaceMethod.UseVisualStyleBackColor = true;
        // 
        // frmCPlus11Options
        // 
        this.AcceptButton = this.cmdOK;
        this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        this.BackColor = System.Drawing.SystemColors.Control;
        this.CancelButton = this.cmdCancel;
        this.ClientSize = new System.Drawing.Size(727, 341);
        this.Controls.Add(this.linkCPlus11FeaturesHelp);
        this.Controls.Add(this.chkMapEmplaceMethod);
        this.Controls.Add(this.chkCPlus11TypeAliases);
        this.Controls.Add(this.chkCPlus11StringConversions);
        this.Controls.Add(this.chkConvertDictionaryToUnorderedMap);
        this.Controls.Add(this.chkUseOverrideAndFinalSpecifiers);
        this.Controls.Add(this.chkAllowInClassNonStaticMemberInitialization);
        this.Controls.Add(this.chkPreserveVerbatimStringLiterals);
        this.Controls.Add(this.chkPreserveSameClassConstructorChaining);
        this.Controls.Add(this.chkStrongEnums);
        this.Controls.Add(this.chkConvertToConstexpr);
        this.Controls.Add(this.chkConvertToRangeFor);
        this.Controls.Add(this.chkUseNullptrForNativeOutput);
        this.Controls.Add(this.chkConvertToCPlus11InferredTyping);
        this.Controls.Add(this.cmdCancel);
        this.Controls.Add(this.cmdOK);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.HelpButton = true;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "frmCPlus11Options";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "C++11 Options";
        this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmCPlus11Options_HelpButtonClicked);
        this.ResumeLayout(false);

    }

    #endregion

    /// <summary>
    /// Writes back all thirteen flags together, each one paired with the same checkbox the
    /// constructor read it into. DialogResult.OK lets the caller tell this path apart from a
    /// cancel.
    /// </summary>
    private void cmdOK_Click(object eventSender, System.EventArgs eventArgs)
    {
        ConverterSettings.UseNullPtr = chkUseNullptrForNativeOutput.Checked;
        ConverterSettings.ConvertToRangeForLoops = chkConvertToRangeFor.Checked;
        ConverterSettings.UseStrongEnums = chkStrongEnums.Checked;
        ConverterSettings.PreserveChainedConstructors = chkPreserveSameClassConstructorChaining.Checked;
        ConverterSettings.AllowInClassInitialization = chkAllowInClassNonStaticMemberInitialization.Checked;
        ConverterSettings.UseOverrideAndFinal = chkUseOverrideAndFinalSpecifiers.Checked;
        ConverterSettings.UseUnorderedMapForDictionary = chkConvertDictionaryToUnorderedMap.Checked;
        ConverterSettings.UseNativeStringConversionProcs = chkCPlus11StringConversions.Checked;
        ConverterSettings.ConvertToTypeAliases = chkCPlus11TypeAliases.Checked;
        ConverterSettings.UseConstexpr = chkConvertToConstexpr.Checked;
        ConverterSettings.UseMapEmplace = chkMapEmplaceMethod.Checked;

        ConverterSettings.ConvertToCPlusInferredTyping = chkConvertToCPlus11InferredTyping.Checked;
        ConverterSettings.PreserveVerbatimStringLiterals = chkPreserveVerbatimStringLiterals.Checked;

        this.DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>
    /// Settings are not touched here. cmdCancel's DialogResult of Cancel is what the caller
    /// receives.
    /// </summary>
    private void cmdCancel_Click(object eventSender, System.EventArgs eventArgs)
    {
        Close();
    }

    /// <summary>
    /// Same page as the help link; Cancel stops the default context-help handling from running.
    /// </summary>
    private void frmCPlus11Options_HelpButtonClicked(object eventSender, System.ComponentModel.CancelEventArgs eventArgs)
    {
        AppUI.ShowHelp(@"html\hs20.htm");
        eventArgs.Cancel = true;
    }

    private void linkCPlus11FeaturesHelp_Click(object sender, EventArgs e)
    {
        AppUI.ShowHelp(@"html\hs20.htm");
    }
}
