/*
 * Panel choosing which macro, if any, wraps native C++ string literals. The constructor maps the
 * stored StringLiteralMacro value to one of four radio buttons, and SaveSettings maps the checked
 * button back.
 */
using Microsoft.VisualBasic;
using System;
using CSToCPlusPlus;

namespace CSToCPlusPlusConverter.GUIEngine
{
	internal class ctlNativeStringLiterals : System.Windows.Forms.UserControl
	{

	#region Constructors

		public ctlNativeStringLiterals()
		{

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// A value outside the four cases leaves every button unchecked.
			switch (ConverterSettings.StringLiteralMacro)
			{
				case StringLiteralMacro.None:
					optNone.Checked = true;
					break;
				case StringLiteralMacro.UnderscoreTMacro:
					optUnderscoreTMacro.Checked = true;
					break;
				case StringLiteralMacro.UnderscoreTEXTMacro:
					optUnderscoreTextMacro.Checked = true;
					break;
				case StringLiteralMacro.TEXTMacro:
					optTextMacro.Checked = true;
					break;
			}
		}

			//UserControl overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (! (components == null))
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.RadioButton optUnderscoreTextMacro;
		private System.Windows.Forms.RadioButton optNone;
		private System.Windows.Forms.RadioButton optTextMacro;
		private System.Windows.Forms.RadioButton optUnderscoreTMacro;
		//Required by the Windows.Forms Designer
		private System.ComponentModel.IContainer components;

		// NOTE: The following procedure is required by the Windows.Forms Designer
		// It can be modified using the Windows.Forms Designer.  
		// Do not modify it using the code editor.
		private void InitializeComponent()
		{
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.optUnderscoreTextMacro = new System.Windows.Forms.RadioButton();
			this.optNone = new System.Windows.Forms.RadioButton();
			this.optTextMacro = new System.Windows.Forms.RadioButton();
			this.optUnderscoreTMacro = new System.Windows.Forms.RadioButton();
			this.groupBox5.SuspendLayout();
			this.SuspendLayout();
			//
			//groupBox5
			//
			this.groupBox5.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.groupBox5.Controls.Add(this.optUnderscoreTextMacro);
			this.groupBox5.Controls.Add(this.optNone);
			this.groupBox5.Controls.Add(this.optTextMacro);
			this.groupBox5.Controls.Add(this.optUnderscoreTMacro);
			this.groupBox5.Location = new System.Drawing.Point(3, 3);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(314, 71);
			this.groupBox5.TabIndex = 3;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "Native C++ String Literal Macros";
			//
			//optUnderscoreTextMacro
			//
			this.optUnderscoreTextMacro.Location = new System.Drawing.Point(37, 43);
			this.optUnderscoreTextMacro.Name = "optUnderscoreTextMacro";
			this.optUnderscoreTextMacro.Size = new System.Drawing.Size(109, 21);
			this.optUnderscoreTextMacro.TabIndex = 2;
			this.optUnderscoreTextMacro.Text = "_TEXT()";
			//
			//optNone
			//
			this.optNone.Location = new System.Drawing.Point(37, 21);
			this.optNone.Name = "optNone";
			this.optNone.Size = new System.Drawing.Size(98, 21);
			this.optNone.TabIndex = 0;
			this.optNone.Text = "None";
			//
			//optTextMacro
			//
			this.optTextMacro.Location = new System.Drawing.Point(152, 43);
			this.optTextMacro.Name = "optTextMacro";
			this.optTextMacro.Size = new System.Drawing.Size(93, 21);
			this.optTextMacro.TabIndex = 3;
			this.optTextMacro.Text = "TEXT()";
			//
			//optUnderscoreTMacro
			//
			this.optUnderscoreTMacro.Location = new System.Drawing.Point(152, 21);
			this.optUnderscoreTMacro.Name = "optUnderscoreTMacro";
			this.optUnderscoreTMacro.Size = new System.Drawing.Size(85, 21);
			this.optUnderscoreTMacro.TabIndex = 1;
			this.optUnderscoreTMacro.Text = "_T()";
			//
			//ctlNativeStringLiterals
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.groupBox5);
			this.Name = "ctlNativeStringLiterals";
			this.Size = new System.Drawing.Size(320, 77);
			this.groupBox5.ResumeLayout(false);
			this.ResumeLayout(false);
		}

	#region Event Handlers

		public void SaveSettings()
		{
			// Tested in order None, _T, _TEXT, TEXT. Only one can be checked because the buttons
			// share a group box. If none is checked, the stored value is left unchanged.
			if (optNone.Checked)
			{
				ConverterSettings.StringLiteralMacro = StringLiteralMacro.None;
			}
			else if (optUnderscoreTMacro.Checked)
			{
				ConverterSettings.StringLiteralMacro = StringLiteralMacro.UnderscoreTMacro;
			}
			else if (optUnderscoreTextMacro.Checked)
			{
				ConverterSettings.StringLiteralMacro = StringLiteralMacro.UnderscoreTEXTMacro;
			}
			else if (optTextMacro.Checked)
			{
				ConverterSettings.StringLiteralMacro = StringLiteralMacro.TEXTMacro;
			}
		}

	#endregion

	}
}
