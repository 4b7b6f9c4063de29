/*
 * Panel choosing the native C++ string type. Two stored flags are turned into one of three radio
 * buttons on construction and turned back into the two flags in SaveSettings, with wide characters
 * meaning both flags are false.
 */
using Microsoft.VisualBasic;
using System;
using CSToCPlusPlus;

namespace CSToCPlusPlusConverter.GUIEngine
{
	internal class ctlNativeStringConversion : System.Windows.Forms.UserControl
	{

	#region Constructors

		public ctlNativeStringConversion()
		{

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// CString is tested first, so if both flags are somehow true the panel shows CString.
			// The else branch ensures one button is always checked.
			if (ConverterSettings.UseCStringForNative)
			{
				optCString.Checked = true;
			}
			else if (ConverterSettings.UseStdStringForNative)
			{
				optNarrowCharacters.Checked = true;
			}
			else
			{
				optWideCharacters.Checked = true;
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
		private System.Windows.Forms.RadioButton optWideCharacters;
		private System.Windows.Forms.RadioButton optCString;
		private System.Windows.Forms.RadioButton optNarrowCharacters;
		//Required by the Windows.Forms Designer
		private System.ComponentModel.IContainer components;

		// NOTE: The following procedure is required by the Windows.Forms Designer
		// It can be modified using the Windows.Forms Designer.  
		// Do not modify it using the code editor.
		private void InitializeComponent()
		{
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.optNarrowCharacters = new System.Windows.Forms.RadioButton();
			this.optWideCharacters = new System.Windows.Forms.RadioButton();
			this.optCString = new System.Windows.Forms.RadioButton();
			this.groupBox5.SuspendLayout();
			this.SuspendLayout();
			//
			//groupBox5
			//
			this.groupBox5.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.groupBox5.Controls.Add(this.optNarrowCharacters);
			this.groupBox5.Controls.Add(this.optWideCharacters);
			this.groupBox5.Controls.Add(this.optCString);
			this.groupBox5.Location = new System.Drawing.Point(3, 3);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(330, 94);
			this.groupBox5.TabIndex = 3;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "Native C++ String Conversion";
			//
			//optNarrowCharacters
			//
			this.optNarrowCharacters.Location = new System.Drawing.Point(17, 43);
			this.optNarrowCharacters.Name = "optNarrowCharacters";
			this.optNarrowCharacters.Size = new System.Drawing.Size(307, 21);
			this.optNarrowCharacters.TabIndex = 1;
			this.optNarrowCharacters.Text = "Narrow characters:  std::string && char";
			//
			//optWideCharacters
			//
			this.optWideCharacters.Location = new System.Drawing.Point(17, 21);
			this.optWideCharacters.Name = "optWideCharacters";
			this.optWideCharacters.Size = new System.Drawing.Size(307, 21);
			this.optWideCharacters.TabIndex = 0;
			this.optWideCharacters.Text = "Wide characters:  std::wstring && wchar_t";
			//
			//optCString
			//
			this.optCString.Location = new System.Drawing.Point(17, 65);
			this.optCString.Name = "optCString";
			this.optCString.Size = new System.Drawing.Size(307, 21);
			this.optCString.TabIndex = 2;
			this.optCString.Text = "CString (Microsoft specific) && wchar_t";
			//
			//ctlNativeStringConversion
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.groupBox5);
			this.Name = "ctlNativeStringConversion";
			this.Size = new System.Drawing.Size(336, 100);
			this.groupBox5.ResumeLayout(false);
			this.ResumeLayout(false);
		}

	#region Event Handlers

		public void SaveSettings()
		{
			// Exactly one button is checked, so at most one flag ends up true. For example,
			// choosing wide characters stores false and false.
			ConverterSettings.UseCStringForNative = optCString.Checked;
			ConverterSettings.UseStdStringForNative = optNarrowCharacters.Checked;
		}

	#endregion

	}
}
