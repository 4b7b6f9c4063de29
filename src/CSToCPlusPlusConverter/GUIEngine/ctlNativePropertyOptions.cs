/*
 * Options panel for converting properties to native C++. It shows one accessor naming style as a
 * choice of three radio buttons, plus three independent check boxes. The constructor fills these
 * from ConverterSettings, and SaveSettings writes them back.
 */
using Microsoft.VisualBasic;
using CSToCPlusPlus;

namespace CSToCPlusPlusConverter.GUIEngine
{
	internal class ctlNativePropertyOptions : System.Windows.Forms.UserControl
	{

	#region Constructors

		public ctlNativePropertyOptions()
		{

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// The single setting LowerCaseGetSet holds all three naming styles. If it matches none
			// of the three cases, no radio button is checked and the naming choice starts blank.
			switch (ConverterSettings.LowerCaseGetSet)
			{
				case PropertyAccessorNaming.LowerCaseGetSet:
					optGetSetLowerCase.Checked = true;
					break;
				case PropertyAccessorNaming.UnderscoreLowerCaseGetSet:
					optGetSetLowerCaseUnderscore.Checked = true;
					break;
				case PropertyAccessorNaming.UpperCaseGetSet:
					optGetSetUpperCase.Checked = true;
					break;
			}
			// These three check boxes have no event handlers and do not affect each other.
			chkDeclspecProperties.Checked = ConverterSettings.ConvertDeclspecProperties;
			chkUseConstReferenceForValueTypeProperties.Checked = ConverterSettings.ConvertProperyToConstAndReference;
			chkAdjustSyntaxOfAssemblyPropertyReferences.Checked = ConverterSettings.AdjustSyntaxOfAssemblyPropertyReferences;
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

		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.CheckBox chkUseConstReferenceForValueTypeProperties;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox chkDeclspecProperties;
		private System.Windows.Forms.RadioButton optGetSetLowerCase;
		private System.Windows.Forms.RadioButton optGetSetLowerCaseUnderscore;
		private System.Windows.Forms.CheckBox chkAdjustSyntaxOfAssemblyPropertyReferences;
		private System.Windows.Forms.RadioButton optGetSetUpperCase;
		//Required by the Windows.Forms Designer
		private System.ComponentModel.IContainer components;

		// NOTE: The following procedure is required by the Windows.Forms Designer
		// It can be modified using the Windows.Forms Designer.  
		// Do not modify it using the code editor.
		private void InitializeComponent()
		{
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.optGetSetUpperCase = new System.Windows.Forms.RadioButton();
			this.chkAdjustSyntaxOfAssemblyPropertyReferences = new System.Windows.Forms.CheckBox();
			this.chkUseConstReferenceForValueTypeProperties = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.chkDeclspecProperties = new System.Windows.Forms.CheckBox();
			this.optGetSetLowerCase = new System.Windows.Forms.RadioButton();
			this.optGetSetLowerCaseUnderscore = new System.Windows.Forms.RadioButton();
			this.groupBox4.SuspendLayout();
			this.SuspendLayout();
			//
			//groupBox4
			//
			this.groupBox4.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.groupBox4.Controls.Add(this.optGetSetUpperCase);
			this.groupBox4.Controls.Add(this.chkAdjustSyntaxOfAssemblyPropertyReferences);
			this.groupBox4.Controls.Add(this.chkUseConstReferenceForValueTypeProperties);
			this.groupBox4.Controls.Add(this.label1);
			this.groupBox4.Controls.Add(this.chkDeclspecProperties);
			this.groupBox4.Controls.Add(this.optGetSetLowerCase);
			this.groupBox4.Controls.Add(this.optGetSetLowerCaseUnderscore);
			this.groupBox4.Location = new System.Drawing.Point(3, 3);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(362, 121);
			this.groupBox4.TabIndex = 1;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Native C++ Property Options";
			//
			//optGetSetUpperCase
			//
			this.optGetSetUpperCase.Location = new System.Drawing.Point(253, 21);
			this.optGetSetUpperCase.Name = "optGetSetUpperCase";
			this.optGetSetUpperCase.Size = new System.Drawing.Size(103, 21);
			this.optGetSetUpperCase.TabIndex = 3;
			this.optGetSetUpperCase.Text = "Get && Set";
			//
			//chkAdjustSyntaxOfAssemblyPropertyReferences
			//
			this.chkAdjustSyntaxOfAssemblyPropertyReferences.Location = new System.Drawing.Point(9, 94);
			this.chkAdjustSyntaxOfAssemblyPropertyReferences.Name = "chkAdjustSyntaxOfAssemblyPropertyReferences";
			this.chkAdjustSyntaxOfAssemblyPropertyReferences.Size = new System.Drawing.Size(335, 20);
			this.chkAdjustSyntaxOfAssemblyPropertyReferences.TabIndex = 6;
			this.chkAdjustSyntaxOfAssemblyPropertyReferences.Text = "Adjust syntax of referenced assembly property calls";
			//
			//chkUseConstReferenceForValueTypeProperties
			//
			this.chkUseConstReferenceForValueTypeProperties.Location = new System.Drawing.Point(9, 74);
			this.chkUseConstReferenceForValueTypeProperties.Name = "chkUseConstReferenceForValueTypeProperties";
			this.chkUseConstReferenceForValueTypeProperties.Size = new System.Drawing.Size(335, 20);
			this.chkUseConstReferenceForValueTypeProperties.TabIndex = 5;
			this.chkUseConstReferenceForValueTypeProperties.Text = "Use const reference for value types";
			//
			//label1
			//
			this.label1.Location = new System.Drawing.Point(6, 25);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(59, 20);
			this.label1.TabIndex = 0;
			this.label1.Text = "Naming:";
			//
			//chkDeclspecProperties
			//
			this.chkDeclspecProperties.Location = new System.Drawing.Point(9, 54);
			this.chkDeclspecProperties.Name = "chkDeclspecProperties";
			this.chkDeclspecProperties.Size = new System.Drawing.Size(347, 20);
			this.chkDeclspecProperties.TabIndex = 4;
			this.chkDeclspecProperties.Text = "Mark properties with __declspec (Microsoft specific)";
			//
			//optGetSetLowerCase
			//
			this.optGetSetLowerCase.Location = new System.Drawing.Point(71, 21);
			this.optGetSetLowerCase.Name = "optGetSetLowerCase";
			this.optGetSetLowerCase.Size = new System.Drawing.Size(79, 21);
			this.optGetSetLowerCase.TabIndex = 1;
			this.optGetSetLowerCase.Text = "get && set";
			//
			//optGetSetLowerCaseUnderscore
			//
			this.optGetSetLowerCaseUnderscore.Location = new System.Drawing.Point(153, 21);
			this.optGetSetLowerCaseUnderscore.Name = "optGetSetLowerCaseUnderscore";
			this.optGetSetLowerCaseUnderscore.Size = new System.Drawing.Size(96, 21);
			this.optGetSetLowerCaseUnderscore.TabIndex = 2;
			this.optGetSetLowerCaseUnderscore.Text = "get_ && set_";
			//
			//ctlNativePropertyOptions
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.groupBox4);
			this.Name = "ctlNativePropertyOptions";
			this.Size = new System.Drawing.Size(368, 124);
			this.groupBox4.ResumeLayout(false);
			this.ResumeLayout(false);
		}

	#region Event Handlers

		public void SaveSettings()
		{
			// The if-else chain stores the first checked button. If none is checked, which can
			// only follow an unmatched value in the constructor, LowerCaseGetSet keeps its old
			// value.
			if (optGetSetLowerCase.Checked)
			{
				ConverterSettings.LowerCaseGetSet = PropertyAccessorNaming.LowerCaseGetSet;
			}
			else if (optGetSetLowerCaseUnderscore.Checked)
			{
				ConverterSettings.LowerCaseGetSet = PropertyAccessorNaming.UnderscoreLowerCaseGetSet;
			}
			else if (optGetSetUpperCase.Checked)
			{
				ConverterSettings.LowerCaseGetSet = PropertyAccessorNaming.UpperCaseGetSet;
			}
			// The three check-box flags are always written, whichever naming button is selected.
			ConverterSettings.ConvertDeclspecProperties = chkDeclspecProperties.Checked;
			ConverterSettings.ConvertProperyToConstAndReference = chkUseConstReferenceForValueTypeProperties.Checked;
			ConverterSettings.AdjustSyntaxOfAssemblyPropertyReferences = chkAdjustSyntaxOfAssemblyPropertyReferences.Checked;
		}

	#endregion

	}
}
