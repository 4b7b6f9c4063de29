/*
 * Options panel holding three independent check boxes for how native C++ enum values are renamed.
 * The constructor loads them from ConverterSettings, and SaveSettings writes all three back.
 */
using Microsoft.VisualBasic;
using System;
using CSToCPlusPlus;

namespace CSToCPlusPlusConverter.GUIEngine
{
	/// <summary>
	/// Options panel for enum value renaming; the constructor shows the stored settings and BaseType
	/// writes the three check boxes back.
	/// </summary>
	internal class ctlNativeEnumValueRenaming : System.Windows.Forms.UserControl
	{

	#region Constructors

		public ctlNativeEnumValueRenaming()
		{

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Each box maps one to one to a stored flag, with no rule linking the three, so any
			// combination can be loaded and saved.
			chkAllCapitalLetters.Checked = ConverterSettings.NativeEnumValuesAllCapitals;
			chkUnderscores.Checked = ConverterSettings.NativeEnumValueUnderscroresKey;
			chkPrefixEnumValueWithEnumTypeName.Checked = ConverterSettings.NativeEnumValuesPrefixWithTypeName;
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
		private System.Windows.Forms.CheckBox chkAllCapitalLetters;
		private System.Windows.Forms.CheckBox chkUnderscores;
		private System.Windows.Forms.CheckBox chkPrefixEnumValueWithEnumTypeName;
		private System.Windows.Forms.Label label1;
		//Required by the Windows.Forms Designer
		private System.ComponentModel.IContainer components;

		// NOTE: The following procedure is required by the Windows.Forms Designer
		// It can be modified using the Windows.Forms Designer.  
		// Do not modify it using the code editor.
		private void InitializeComponent()
		{
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.chkUnderscores = new System.Windows.Forms.CheckBox();
			this.chkAllCapitalLetters = new System.Windows.Forms.CheckBox();
			this.chkPrefixEnumValueWithEnumTypeName = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox5.SuspendLayout();
			this.SuspendLayout();
			//
			//groupBox5
			//
			this.groupBox5.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.groupBox5.Controls.Add(this.label1);
			this.groupBox5.Controls.Add(this.chkUnderscores);
			this.groupBox5.Controls.Add(this.chkAllCapitalLetters);
			this.groupBox5.Controls.Add(this.chkPrefixEnumValueWithEnumTypeName);
			this.groupBox5.Location = new System.Drawing.Point(3, 3);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(314, 103);
			this.groupBox5.TabIndex = 3;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "Native C++ Enum Value Renaming";
			//
			//chkUnderscores
			//
			this.chkUnderscores.AutoSize = true;
			this.chkUnderscores.Location = new System.Drawing.Point(17, 42);
			this.chkUnderscores.Name = "chkUnderscores";
			this.chkUnderscores.Size = new System.Drawing.Size(176, 17);
			this.chkUnderscores.TabIndex = 1;
			this.chkUnderscores.Text = "Use underscore between words";
			this.chkUnderscores.UseVisualStyleBackColor = true;
			//
			//chkAllCapitalLetters
			//
			this.chkAllCapitalLetters.AutoSize = true;
			this.chkAllCapitalLetters.Location = new System.Drawing.Point(17, 22);
			this.chkAllCapitalLetters.Name = "chkAllCapitalLetters";
			this.chkAllCapitalLetters.Size = new System.Drawing.Size(102, 17);
			this.chkAllCapitalLetters.TabIndex = 0;
			this.chkAllCapitalLetters.Text = "All capital letters";
			this.chkAllCapitalLetters.UseVisualStyleBackColor = true;
			//
			//chkPrefixEnumValueWithEnumTypeName
			//
			this.chkPrefixEnumValueWithEnumTypeName.AutoSize = true;
			this.chkPrefixEnumValueWithEnumTypeName.Location = new System.Drawing.Point(17, 62);
			this.chkPrefixEnumValueWithEnumTypeName.Name = "chkPrefixEnumValueWithEnumTypeName";
			this.chkPrefixEnumValueWithEnumTypeName.Size = new System.Drawing.Size(218, 17);
			this.chkPrefixEnumValueWithEnumTypeName.TabIndex = 2;
			this.chkPrefixEnumValueWithEnumTypeName.Text = "Prefix enum values with enum type name";
			this.chkPrefixEnumValueWithEnumTypeName.UseVisualStyleBackColor = true;
			//
			//label1
			//
			this.label1.Location = new System.Drawing.Point(14, 82);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(294, 18);
			this.label1.TabIndex = 3;
			this.label1.Text = "*does not apply to C++11 \'strong\' enums";
			//
			//ctlNativeEnumValueRenaming
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.groupBox5);
			this.Name = "ctlNativeEnumValueRenaming";
			this.Size = new System.Drawing.Size(320, 109);
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			this.ResumeLayout(false);
		}

	#region Event Handlers

		/// <summary>
		/// All three flags are overwritten each time this runs, even when the user changed nothing,
		/// so a flag changed elsewhere after this panel was built is replaced by what the panel
		/// shows.
		/// </summary>
		public void SaveSettings()
		{
			ConverterSettings.NativeEnumValuesAllCapitals = chkAllCapitalLetters.Checked;
			ConverterSettings.NativeEnumValueUnderscroresKey = chkUnderscores.Checked;
			ConverterSettings.NativeEnumValuesPrefixWithTypeName = chkPrefixEnumValueWithEnumTypeName.Checked;
		}

	#endregion

	}
}
