/*
 * Dialog that edits the header-file settings kept in the static CPlusTargetOptions members. The
 * constructor copies each setting into its control. The two guard radio buttons enable or disable
 * the prefix and suffix fields. OK writes the values back and closes with DialogResult.OK, while
 * Cancel or Escape closes without writing anything.
 */
using System.Windows.Forms;

namespace CSharpToCPlusPlusConverter.Forms
{
	class CPlusTargetHeaderFileOptions : Form
	{
		private System.Windows.Forms.GroupBox grpHeaderFileGuards;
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
		private System.ComponentModel.IContainer components = null;

		public CPlusTargetHeaderFileOptions()
		{
			// This must run first because it creates the controls and wires the CheckedChanged
			// handlers, so the Checked assignments below also set whether the prefix and suffix
			// fields are enabled.
			InitializeComponent();
			optPragmaOnce.Checked = CPlusTargetOptions.UsePragmaOnce;
			optUseIfNDef.Checked = !CPlusTargetOptions.UsePragmaOnce;
			txtHeaderGuardPrefix.Text = CPlusTargetOptions.HeaderGuardPrefix;
			txtHeaderGuardSuffix.Text = CPlusTargetOptions.HeaderGuardSuffix;
			chkKeepTemplateClassImplementationsWithinHeaderFiles.Checked = CPlusTargetOptions.KeepTemplateClassImplementationsWithinHeaderFiles;
			chkAddIncludeStatementsForMissingTypes.Checked = CPlusTargetOptions.AddIncludeStatementsForMissingTypes;
			chkIncludeStdafx.Checked = CPlusTargetOptions.IncludeStdafx;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
                this.grpHeaderFileGuards = new System.Windows.Forms.GroupBox();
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
                this.grpHeaderFileGuards.SuspendLayout();
                this.SuspendLayout();
                // 
                // grpHeaderFileGuards
                // 
                this.grpHeaderFileGuards.BackColor = System.Drawing.Color.Transparent;
                this.grpHeaderFileGuards.Controls.Add(this.lblHeaderGuardSuffix);
                this.grpHeaderFileGuards.Controls.Add(this.lblHeaderGuardPrefix);
                this.grpHeaderFileGuards.Controls.Add(this.txtHeaderGuardSuffix);
                this.grpHeaderFileGuards.Controls.Add(this.txtHeaderGuardPrefix);
                this.grpHeaderFileGuards.Controls.Add(this.optPragmaOnce);
                this.grpHeaderFileGuards.Controls.Add(this.optUseIfNDef);
                this.grpHeaderFileGuards.Location = new System.Drawing.Point(12, 12);
                this.grpHeaderFileGuards.Name = "grpHeaderFileGuards";
                this.grpHeaderFileGuards.Size = new System.Drawing.Size(460, 108);
                this.grpHeaderFileGuards.TabIndex = 1;
                this.grpHeaderFileGuards.TabStop = false;
                this.grpHeaderFileGuards.Text = "Header file guards";
                // 
                // lblHeaderGuardSuffix
                // 
                this.lblHeaderGuardSuffix.Location = new System.Drawing.Point(232, 75);
                this.lblHeaderGuardSuffix.Name = "lblHeaderGuardSuffix";
                this.lblHeaderGuardSuffix.Size = new System.Drawing.Size(175, 17);
                this.lblHeaderGuardSuffix.TabIndex = 4;
                this.lblHeaderGuardSuffix.Text = "Header guard suffix:";
                // 
                // lblHeaderGuardPrefix
                // 
                this.lblHeaderGuardPrefix.Location = new System.Drawing.Point(232, 49);
                this.lblHeaderGuardPrefix.Name = "lblHeaderGuardPrefix";
                this.lblHeaderGuardPrefix.Size = new System.Drawing.Size(175, 17);
                this.lblHeaderGuardPrefix.TabIndex = 2;
                this.lblHeaderGuardPrefix.Text = "Header guard prefix:";
                // 
                // txtHeaderGuardSuffix
                // 
                this.txtHeaderGuardSuffix.Location = new System.Drawing.Point(413, 73);
                this.txtHeaderGuardSuffix.MaxLength = 10;
                this.txtHeaderGuardSuffix.Name = "txtHeaderGuardSuffix";
                this.txtHeaderGuardSuffix.Size = new System.Drawing.Size(33, 22);
                this.txtHeaderGuardSuffix.TabIndex = 5;
                // 
                // txtHeaderGuardPrefix
                // 
                this.txtHeaderGuardPrefix.Location = new System.Drawing.Point(413, 47);
                this.txtHeaderGuardPrefix.MaxLength = 10;
                this.txtHeaderGuardPrefix.Name = "txtHeaderGuardPrefix";
                this.txtHeaderGuardPrefix.Size = new System.Drawing.Size(33, 22);
                this.txtHeaderGuardPrefix.TabIndex = 3;
                // 
                // optPragmaOnce
                // 
                this.optPragmaOnce.Location = new System.Drawing.Point(14, 21);
                this.optPragmaOnce.Name = "optPragmaOnce";
                this.optPragmaOnce.Size = new System.Drawing.Size(192, 21);
                this.optPragmaOnce.TabIndex = 0;
                this.optPragmaOnce.Text = "Use #pragma once";
                this.optPragmaOnce.UseVisualStyleBackColor = true;
                this.optPragmaOnce.CheckedChanged += new System.EventHandler(this.optPragmaOnce_CheckedChanged);
                // 
                // optUseIfNDef
                // 
                this.optUseIfNDef.Location = new System.Drawing.Point(212, 21);
                this.optUseIfNDef.Name = "optUseIfNDef";
                this.optUseIfNDef.Size = new System.Drawing.Size(237, 21);
                this.optUseIfNDef.TabIndex = 1;
                this.optUseIfNDef.Text = "Use #ifndef && #define";
                this.optUseIfNDef.UseVisualStyleBackColor = true;
                this.optUseIfNDef.CheckedChanged += new System.EventHandler(this.optUseIfNDef_CheckedChanged);
                // 
                // chkIncludeStdafx
                // 
                this.chkIncludeStdafx.Location = new System.Drawing.Point(12, 186);
                this.chkIncludeStdafx.Name = "chkIncludeStdafx";
                this.chkIncludeStdafx.Size = new System.Drawing.Size(408, 21);
                this.chkIncludeStdafx.TabIndex = 4;
                this.chkIncludeStdafx.Text = "Add #include \"stdafx.h\" (Microsoft-specific)";
                this.chkIncludeStdafx.UseVisualStyleBackColor = true;
                // 
                // chkKeepTemplateClassImplementationsWithinHeaderFiles
                // 
                this.chkKeepTemplateClassImplementationsWithinHeaderFiles.Location = new System.Drawing.Point(12, 142);
                this.chkKeepTemplateClassImplementationsWithinHeaderFiles.Name = "chkKeepTemplateClassImplementationsWithinHeaderFiles";
                this.chkKeepTemplateClassImplementationsWithinHeaderFiles.Size = new System.Drawing.Size(460, 21);
                this.chkKeepTemplateClassImplementationsWithinHeaderFiles.TabIndex = 2;
                this.chkKeepTemplateClassImplementationsWithinHeaderFiles.Text = "Keep template type implementations within header files";
                this.chkKeepTemplateClassImplementationsWithinHeaderFiles.UseVisualStyleBackColor = true;
                // 
                // chkAddIncludeStatementsForMissingTypes
                // 
                this.chkAddIncludeStatementsForMissingTypes.Location = new System.Drawing.Point(12, 164);
                this.chkAddIncludeStatementsForMissingTypes.Name = "chkAddIncludeStatementsForMissingTypes";
                this.chkAddIncludeStatementsForMissingTypes.Size = new System.Drawing.Size(389, 21);
                this.chkAddIncludeStatementsForMissingTypes.TabIndex = 3;
                this.chkAddIncludeStatementsForMissingTypes.Text = "Add #include statements for missing types";
                this.chkAddIncludeStatementsForMissingTypes.UseVisualStyleBackColor = true;
                // 
                // cmdCancel
                // 
                this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.cmdCancel.Location = new System.Drawing.Point(397, 230);
                this.cmdCancel.Name = "cmdCancel";
                this.cmdCancel.Size = new System.Drawing.Size(75, 23);
                this.cmdCancel.TabIndex = 6;
                this.cmdCancel.Text = "Cancel";
                this.cmdCancel.UseVisualStyleBackColor = true;
                this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
                // 
                // cmdOK
                // 
                this.cmdOK.Location = new System.Drawing.Point(317, 230);
                this.cmdOK.Name = "cmdOK";
                this.cmdOK.Size = new System.Drawing.Size(75, 23);
                this.cmdOK.TabIndex = 5;
                this.cmdOK.Text = "OK";
                this.cmdOK.UseVisualStyleBackColor = true;
                this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
                // 
                // frmCPlusTargetHeaderFileOptions
                // 
                this.AcceptButton = this.cmdOK;
                this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
                this.BackColor = System.Drawing.SystemColors.ButtonFace;
                this.CancelButton = this.cmdCancel;
                this.ClientSize = new System.Drawing.Size(484, 265);
                this.Controls.Add(this.cmdCancel);
                this.Controls.Add(this.cmdOK);
                this.Controls.Add(this.chkIncludeStdafx);
                this.Controls.Add(this.chkKeepTemplateClassImplementationsWithinHeaderFiles);
                this.Controls.Add(this.chkAddIncludeStatementsForMissingTypes);
                this.Controls.Add(this.grpHeaderFileGuards);
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
                this.HelpButton = true;
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.Name = "frmCPlusTargetHeaderFileOptions";
                this.ShowIcon = false;
                this.ShowInTaskbar = false;
                this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                this.Text = "Header File Options";
                this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmCPlusTargetHeaderFileOptions_HelpButtonClicked);
                this.grpHeaderFileGuards.ResumeLayout(false);
                this.grpHeaderFileGuards.PerformLayout();
                this.ResumeLayout(false);
		}
		#endregion

		private void frmCPlusTargetHeaderFileOptions_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
		{
			HelpSupport.ShowHelp(HelpSupport.HelpPageUrl + "#header-file-options");
			// Cancelling the event stops Windows Forms from switching to its question-mark context
			// help mode after the help page opens.
			e.Cancel = true;
		}

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			CPlusTargetOptions.UsePragmaOnce = optPragmaOnce.Checked;
			if (!CPlusTargetOptions.UsePragmaOnce)
			{
				CPlusTargetOptions.HeaderGuardPrefix = txtHeaderGuardPrefix.Text.Trim();
				CPlusTargetOptions.HeaderGuardSuffix = txtHeaderGuardSuffix.Text.Trim();
			}
			CPlusTargetOptions.KeepTemplateClassImplementationsWithinHeaderFiles = chkKeepTemplateClassImplementationsWithinHeaderFiles.Checked;
			CPlusTargetOptions.AddIncludeStatementsForMissingTypes = chkAddIncludeStatementsForMissingTypes.Checked;
			CPlusTargetOptions.IncludeStdafx = chkIncludeStdafx.Checked;
			// Setting DialogResult before Close lets the caller of ShowDialog tell an accepted
			// dialog from a cancelled one.
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}

		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			// No options are written, and the designer gives cmdCancel a DialogResult of Cancel,
			// so the caller sees Cancel.
			Close();
		}

		/// <summary>
		/// Only the newly checked button acts here. Both radio buttons share the group box, so
		/// checking one unchecks the other, and the checked button's handler sets the prefix and
		/// suffix controls.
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
}
