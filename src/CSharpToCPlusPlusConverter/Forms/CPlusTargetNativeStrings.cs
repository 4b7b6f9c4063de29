/*
 * Dialog that edits the native C++ string settings in CPlusTargetOptions: the string literal
 * macro, narrow or wide characters, and whether string value parameters become const references.
 * The constructor sets label texts and loads each stored setting into its control, and OK maps the
 * controls back and closes with DialogResult.OK, while Cancel writes nothing. The four macro
 * buttons sit in panel2 and the two width buttons in panel1, so each panel is its own radio group
 * and a choice in one never clears the other.
 */
using System.Windows.Forms;

namespace CSharpToCPlusPlusConverter.Forms
{
	class CPlusTargetNativeStrings : Form
	{
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.CheckBox chkStringParamsToConstReference;
		private System.Windows.Forms.Label lblStringLiteralMacros;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.RadioButton optUnderscoreTextMacro;
		private System.Windows.Forms.RadioButton optNone;
		private System.Windows.Forms.RadioButton optTextMacro;
		private System.Windows.Forms.RadioButton optUnderscoreTMacro;
		private System.Windows.Forms.Label lblStringConversion;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label lblWideCharNote;
		private System.Windows.Forms.RadioButton optNarrowCharacters;
		private System.Windows.Forms.RadioButton optWideCharacters;
		private System.ComponentModel.IContainer components = null;

		public CPlusTargetNativeStrings()
		{
			InitializeComponent();
			// These texts replace the designer values; the wide character note is built from
			// App.SourceLanguageName in place of the designer's placeholder.
			this.Text = "String Conversion Options for Native C++ Output";
			lblWideCharNote.Text = "Note: The wide character option more closely matches " + App.SourceLanguageName + ".";
			lblStringLiteralMacros.Text = "Native C++ string literal macros:";
			lblStringConversion.Text = "Native C++ string conversion:";
			// Maps the stored enum to one of the four macro buttons; a value that matches no case
			// leaves all four unchecked.
			switch (CPlusTargetOptions.StringLiteralMacro)
			{
				case CPlusStringLiteralMacro.None:
					optNone.Checked = true;
					break;
				case CPlusStringLiteralMacro.UnderscoreTMacro:
					optUnderscoreTMacro.Checked = true;
					break;
				case CPlusStringLiteralMacro.UnderscoreTEXTMacro:
					optUnderscoreTextMacro.Checked = true;
					break;
				case CPlusStringLiteralMacro.TEXTMacro:
					optTextMacro.Checked = true;
					break;
			}
			// Exactly one width button ends up checked, since the stored flag is a bool and the
			// else branch covers false.
			if (CPlusTargetOptions.UseNarrowCharacters)
			{
				optNarrowCharacters.Checked = true;
			}
			else
			{
				optWideCharacters.Checked = true;
			}
			chkStringParamsToConstReference.Checked = CPlusTargetOptions.StringParamsToConstReference;
			chkStringParamsToConstReference.Text = "Convert string value parameters to const references";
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
                this.cmdCancel = new System.Windows.Forms.Button();
                this.cmdOK = new System.Windows.Forms.Button();
                this.chkStringParamsToConstReference = new System.Windows.Forms.CheckBox();
                this.lblStringLiteralMacros = new System.Windows.Forms.Label();
                this.panel2 = new System.Windows.Forms.Panel();
                this.optUnderscoreTextMacro = new System.Windows.Forms.RadioButton();
                this.optNone = new System.Windows.Forms.RadioButton();
                this.optTextMacro = new System.Windows.Forms.RadioButton();
                this.optUnderscoreTMacro = new System.Windows.Forms.RadioButton();
                this.lblStringConversion = new System.Windows.Forms.Label();
                this.panel1 = new System.Windows.Forms.Panel();
                this.lblWideCharNote = new System.Windows.Forms.Label();
                this.optNarrowCharacters = new System.Windows.Forms.RadioButton();
                this.optWideCharacters = new System.Windows.Forms.RadioButton();
                this.panel2.SuspendLayout();
                this.panel1.SuspendLayout();
                this.SuspendLayout();
                // 
                // cmdCancel
                // 
                this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.cmdCancel.Location = new System.Drawing.Point(409, 243);
                this.cmdCancel.Name = "cmdCancel";
                this.cmdCancel.Size = new System.Drawing.Size(75, 23);
                this.cmdCancel.TabIndex = 8;
                this.cmdCancel.Text = "Cancel";
                this.cmdCancel.UseVisualStyleBackColor = true;
                this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
                // 
                // cmdOK
                // 
                this.cmdOK.Location = new System.Drawing.Point(329, 243);
                this.cmdOK.Name = "cmdOK";
                this.cmdOK.Size = new System.Drawing.Size(75, 23);
                this.cmdOK.TabIndex = 7;
                this.cmdOK.Text = "OK";
                this.cmdOK.UseVisualStyleBackColor = true;
                this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
                // 
                // chkStringParamsToConstReference
                // 
                this.chkStringParamsToConstReference.Location = new System.Drawing.Point(12, 205);
                this.chkStringParamsToConstReference.Name = "chkStringParamsToConstReference";
                this.chkStringParamsToConstReference.Size = new System.Drawing.Size(472, 21);
                this.chkStringParamsToConstReference.TabIndex = 6;
                this.chkStringParamsToConstReference.Text = "Convert string value parameters to const references";
                this.chkStringParamsToConstReference.UseVisualStyleBackColor = true;
                // 
                // lblStringLiteralMacros
                // 
                this.lblStringLiteralMacros.Location = new System.Drawing.Point(12, 10);
                this.lblStringLiteralMacros.Name = "lblStringLiteralMacros";
                this.lblStringLiteralMacros.Size = new System.Drawing.Size(309, 17);
                this.lblStringLiteralMacros.TabIndex = 1;
                this.lblStringLiteralMacros.Text = "Native C++ string literal macros:";
                // 
                // panel2
                // 
                this.panel2.BackColor = System.Drawing.Color.Transparent;
                this.panel2.Controls.Add(this.optUnderscoreTextMacro);
                this.panel2.Controls.Add(this.optNone);
                this.panel2.Controls.Add(this.optTextMacro);
                this.panel2.Controls.Add(this.optUnderscoreTMacro);
                this.panel2.Location = new System.Drawing.Point(12, 29);
                this.panel2.Name = "panel2";
                this.panel2.Size = new System.Drawing.Size(285, 58);
                this.panel2.TabIndex = 2;
                // 
                // optUnderscoreTextMacro
                // 
                this.optUnderscoreTextMacro.Location = new System.Drawing.Point(31, 25);
                this.optUnderscoreTextMacro.Name = "optUnderscoreTextMacro";
                this.optUnderscoreTextMacro.Size = new System.Drawing.Size(109, 21);
                this.optUnderscoreTextMacro.TabIndex = 1;
                this.optUnderscoreTextMacro.Text = "_TEXT()";
                this.optUnderscoreTextMacro.UseVisualStyleBackColor = true;
                // 
                // optNone
                // 
                this.optNone.Location = new System.Drawing.Point(31, 3);
                this.optNone.Name = "optNone";
                this.optNone.Size = new System.Drawing.Size(98, 21);
                this.optNone.TabIndex = 0;
                this.optNone.Text = "None";
                this.optNone.UseVisualStyleBackColor = true;
                // 
                // optTextMacro
                // 
                this.optTextMacro.Location = new System.Drawing.Point(168, 25);
                this.optTextMacro.Name = "optTextMacro";
                this.optTextMacro.Size = new System.Drawing.Size(104, 21);
                this.optTextMacro.TabIndex = 3;
                this.optTextMacro.Text = "TEXT()";
                this.optTextMacro.UseVisualStyleBackColor = true;
                // 
                // optUnderscoreTMacro
                // 
                this.optUnderscoreTMacro.Location = new System.Drawing.Point(168, 3);
                this.optUnderscoreTMacro.Name = "optUnderscoreTMacro";
                this.optUnderscoreTMacro.Size = new System.Drawing.Size(93, 21);
                this.optUnderscoreTMacro.TabIndex = 2;
                this.optUnderscoreTMacro.Text = "_T()";
                this.optUnderscoreTMacro.UseVisualStyleBackColor = true;
                // 
                // lblStringConversion
                // 
                this.lblStringConversion.Location = new System.Drawing.Point(12, 96);
                this.lblStringConversion.Name = "lblStringConversion";
                this.lblStringConversion.Size = new System.Drawing.Size(285, 17);
                this.lblStringConversion.TabIndex = 3;
                this.lblStringConversion.Text = "Native C++ string conversion:";
                // 
                // panel1
                // 
                this.panel1.BackColor = System.Drawing.Color.Transparent;
                this.panel1.Controls.Add(this.lblWideCharNote);
                this.panel1.Controls.Add(this.optNarrowCharacters);
                this.panel1.Controls.Add(this.optWideCharacters);
                this.panel1.Location = new System.Drawing.Point(12, 115);
                this.panel1.Name = "panel1";
                this.panel1.Size = new System.Drawing.Size(472, 80);
                this.panel1.TabIndex = 4;
                // 
                // lblWideCharNote
                // 
                this.lblWideCharNote.Location = new System.Drawing.Point(28, 53);
                this.lblWideCharNote.Name = "lblWideCharNote";
                this.lblWideCharNote.Size = new System.Drawing.Size(441, 17);
                this.lblWideCharNote.TabIndex = 2;
                this.lblWideCharNote.Text = "<set at runtime>";
                // 
                // optNarrowCharacters
                // 
                this.optNarrowCharacters.Location = new System.Drawing.Point(31, 25);
                this.optNarrowCharacters.Name = "optNarrowCharacters";
                this.optNarrowCharacters.Size = new System.Drawing.Size(351, 21);
                this.optNarrowCharacters.TabIndex = 1;
                this.optNarrowCharacters.Text = "Narrow characters:  std::string && char";
                this.optNarrowCharacters.UseVisualStyleBackColor = true;
                // 
                // optWideCharacters
                // 
                this.optWideCharacters.Location = new System.Drawing.Point(31, 3);
                this.optWideCharacters.Name = "optWideCharacters";
                this.optWideCharacters.Size = new System.Drawing.Size(366, 21);
                this.optWideCharacters.TabIndex = 0;
                this.optWideCharacters.Text = "Wide characters:  std::wstring && wchar_t";
                this.optWideCharacters.UseVisualStyleBackColor = true;
                // 
                // frmCPlusTargetNativeStrings
                // 
                this.AcceptButton = this.cmdOK;
                this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
                this.BackColor = System.Drawing.SystemColors.Control;
                this.CancelButton = this.cmdCancel;
                this.ClientSize = new System.Drawing.Size(496, 277);
                this.Controls.Add(this.lblStringConversion);
                this.Controls.Add(this.panel1);
                this.Controls.Add(this.lblStringLiteralMacros);
                this.Controls.Add(this.panel2);
                this.Controls.Add(this.chkStringParamsToConstReference);
                this.Controls.Add(this.cmdCancel);
                this.Controls.Add(this.cmdOK);
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
                this.HelpButton = true;
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.Name = "frmCPlusTargetNativeStrings";
                this.ShowIcon = false;
                this.ShowInTaskbar = false;
                this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                this.Text = "String Conversion Options";
                this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmCPlusTargetNativeStrings_HelpButtonClicked);
                this.panel2.ResumeLayout(false);
                this.panel1.ResumeLayout(false);
                this.ResumeLayout(false);
		}
		#endregion

		private void frmCPlusTargetNativeStrings_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
		{
			HelpSupport.ShowHelp(HelpSupport.HelpPageUrl + "#string-conversion-options");
			// Cancelling stops the default context-help mode after the help page opens.
			e.Cancel = true;
		}

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			// If no macro button is checked, no branch runs and StringLiteralMacro keeps its
			// stored value.
			if (optNone.Checked)
			{
				CPlusTargetOptions.StringLiteralMacro = CPlusStringLiteralMacro.None;
			}
			else if (optUnderscoreTMacro.Checked)
			{
				CPlusTargetOptions.StringLiteralMacro = CPlusStringLiteralMacro.UnderscoreTMacro;
			}
			else if (optUnderscoreTextMacro.Checked)
			{
				CPlusTargetOptions.StringLiteralMacro = CPlusStringLiteralMacro.UnderscoreTEXTMacro;
			}
			else if (optTextMacro.Checked)
			{
				CPlusTargetOptions.StringLiteralMacro = CPlusStringLiteralMacro.TEXTMacro;
			}
			// This is true only when the narrow button is checked and false when the wide button
			// is checked.
			CPlusTargetOptions.UseNarrowCharacters = optNarrowCharacters.Checked;
			CPlusTargetOptions.StringParamsToConstReference = chkStringParamsToConstReference.Checked;
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}

		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			// Closes without writing; the designer sets cmdCancel's DialogResult to Cancel.
			Close();
		}
	}
}
