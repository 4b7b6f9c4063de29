/*
 * Windows Forms panel for choosing how generated C++ headers are guarded. The constructor copies
 * the stored include-guard settings from ConverterSettings into two radio buttons and two text
 * boxes, and SaveSettings copies the screen values back. The two CheckedChanged handlers, wired
 * inside InitializeComponent, turn the prefix and suffix fields on only while the #ifndef option
 * is selected.
 */
using Microsoft.VisualBasic;
using System;
using CSToCPlusPlus;

namespace CSToCPlusPlusConverter.GUIEngine
{
	internal class ctlHeaderFileGuards : System.Windows.Forms.UserControl
	{

	#region Constructors

		public ctlHeaderFileGuards()
		{

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// The handlers are already attached by this point, so checking a button here runs its
			// handler and sets the fields' enabled state to match the loaded setting; setting
			// Checked to a value it already has raises no event.
			optPragmaOnce.Checked = ConverterSettings.IncludeGuardUsePragmaOnce;
			optUseIfNDef.Checked = !ConverterSettings.IncludeGuardUsePragmaOnce;
			txtHeaderGuardPrefix.Text = ConverterSettings.IncludeGuardPrefix;
			txtHeaderGuardSuffix.Text = ConverterSettings.IncludeGuardSuffix;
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

		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label lblHeaderGuardSuffix;
		private System.Windows.Forms.Label lblHeaderGuardPrefix;
		private System.Windows.Forms.TextBox txtHeaderGuardSuffix;
		private System.Windows.Forms.TextBox txtHeaderGuardPrefix;
		private System.Windows.Forms.RadioButton optPragmaOnce;
		private System.Windows.Forms.RadioButton optUseIfNDef;
		//Required by the Windows.Forms Designer
		private System.ComponentModel.IContainer components;

		// NOTE: The following procedure is required by the Windows.Forms Designer
		// It can be modified using the Windows.Forms Designer.  
		// Do not modify it using the code editor.
		private void InitializeComponent()
		{
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.lblHeaderGuardSuffix = new System.Windows.Forms.Label();
			this.lblHeaderGuardPrefix = new System.Windows.Forms.Label();
			this.txtHeaderGuardSuffix = new System.Windows.Forms.TextBox();
			this.txtHeaderGuardPrefix = new System.Windows.Forms.TextBox();
			this.optPragmaOnce = new System.Windows.Forms.RadioButton();
			this.optUseIfNDef = new System.Windows.Forms.RadioButton();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			//
			//groupBox3
			//
			this.groupBox3.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.groupBox3.Controls.Add(this.lblHeaderGuardSuffix);
			this.groupBox3.Controls.Add(this.lblHeaderGuardPrefix);
			this.groupBox3.Controls.Add(this.txtHeaderGuardSuffix);
			this.groupBox3.Controls.Add(this.txtHeaderGuardPrefix);
			this.groupBox3.Controls.Add(this.optPragmaOnce);
			this.groupBox3.Controls.Add(this.optUseIfNDef);
			this.groupBox3.Location = new System.Drawing.Point(3, 3);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(325, 99);
			this.groupBox3.TabIndex = 4;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Header File Guards";
			//
			//lblHeaderGuardSuffix
			//
			this.lblHeaderGuardSuffix.AutoSize = true;
			this.lblHeaderGuardSuffix.Location = new System.Drawing.Point(153, 72);
			this.lblHeaderGuardSuffix.Name = "lblHeaderGuardSuffix";
			this.lblHeaderGuardSuffix.Size = new System.Drawing.Size(102, 13);
			this.lblHeaderGuardSuffix.TabIndex = 4;
			this.lblHeaderGuardSuffix.Text = "Header guard suffix:";
			//
			//lblHeaderGuardPrefix
			//
			this.lblHeaderGuardPrefix.AutoSize = true;
			this.lblHeaderGuardPrefix.Location = new System.Drawing.Point(153, 49);
			this.lblHeaderGuardPrefix.Name = "lblHeaderGuardPrefix";
			this.lblHeaderGuardPrefix.Size = new System.Drawing.Size(103, 13);
			this.lblHeaderGuardPrefix.TabIndex = 2;
			this.lblHeaderGuardPrefix.Text = "Header guard prefix:";
			//
			//txtHeaderGuardSuffix
			//
			this.txtHeaderGuardSuffix.Location = new System.Drawing.Point(282, 68);
			this.txtHeaderGuardSuffix.MaxLength = 10;
			this.txtHeaderGuardSuffix.Name = "txtHeaderGuardSuffix";
			this.txtHeaderGuardSuffix.Size = new System.Drawing.Size(33, 20);
			this.txtHeaderGuardSuffix.TabIndex = 5;
			//
			//txtHeaderGuardPrefix
			//
			this.txtHeaderGuardPrefix.Location = new System.Drawing.Point(282, 45);
			this.txtHeaderGuardPrefix.MaxLength = 10;
			this.txtHeaderGuardPrefix.Name = "txtHeaderGuardPrefix";
			this.txtHeaderGuardPrefix.Size = new System.Drawing.Size(33, 20);
			this.txtHeaderGuardPrefix.TabIndex = 3;
			//
			//optPragmaOnce
			//
			this.optPragmaOnce.Location = new System.Drawing.Point(10, 21);
			this.optPragmaOnce.Name = "optPragmaOnce";
			this.optPragmaOnce.Size = new System.Drawing.Size(141, 21);
			this.optPragmaOnce.TabIndex = 0;
			this.optPragmaOnce.Text = "Use #pragma once";
			this.optPragmaOnce.CheckedChanged += new System.EventHandler(this.optPragmaOnce_CheckedChanged);
			//
			//optUseIfNDef
			//
			this.optUseIfNDef.Location = new System.Drawing.Point(155, 21);
			this.optUseIfNDef.Name = "optUseIfNDef";
			this.optUseIfNDef.Size = new System.Drawing.Size(165, 21);
			this.optUseIfNDef.TabIndex = 1;
			this.optUseIfNDef.Text = "Use #ifndef && #define";
			this.optUseIfNDef.CheckedChanged += new System.EventHandler(this.optUseIfNDef_CheckedChanged);
			//
			//ctlHeaderFileGuards
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.groupBox3);
			this.Name = "ctlHeaderFileGuards";
			this.Size = new System.Drawing.Size(331, 105);
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.ResumeLayout(false);
		}

	#region Event Handlers

		public void SaveSettings()
		{
			ConverterSettings.IncludeGuardUsePragmaOnce = optPragmaOnce.Checked;
			if (!ConverterSettings.IncludeGuardUsePragmaOnce)
			{
				// Surrounding spaces are dropped before storing; MaxLength of 10 already limits
				// what can be typed.
				ConverterSettings.IncludeGuardPrefix = txtHeaderGuardPrefix.Text.Trim();
				ConverterSettings.IncludeGuardSuffix = txtHeaderGuardSuffix.Text.Trim();
			}
		}

		private void optPragmaOnce_CheckedChanged(System.Object sender, System.EventArgs e)
		{
			// Reacts only when this button becomes checked; its unchecked event changes nothing,
			// because the other button's handler re-enables the fields.
			if (optPragmaOnce.Checked)
			{
				lblHeaderGuardPrefix.Enabled = false;
				txtHeaderGuardPrefix.Enabled = false;
				lblHeaderGuardSuffix.Enabled = false;
				txtHeaderGuardSuffix.Enabled = false;
			}
		}

		private void optUseIfNDef_CheckedChanged(System.Object sender, System.EventArgs e)
		{
			// Radio buttons in the same group box uncheck each other, so this branch runs whenever
			// the user moves the choice back to #ifndef.
			if (optUseIfNDef.Checked)
			{
				lblHeaderGuardPrefix.Enabled = true;
				txtHeaderGuardPrefix.Enabled = true;
				lblHeaderGuardSuffix.Enabled = true;
				txtHeaderGuardSuffix.Enabled = true;
			}
		}

	#endregion

	}
}
