/*
 * Panel for the token that renamed identifiers receive and whether it goes before or after the
 * name. Unlike the other option panels, it reads and writes OptionsManager. ValidateToken is meant
 * to pass before SaveSettings stores the trimmed token.
 */
using Microsoft.VisualBasic;
using System;

namespace CSToCPlusPlusConverter.GUIEngine
{
	internal class ctlRenamingToken : System.Windows.Forms.UserControl
	{

	#region Constructors

		public ctlRenamingToken()
		{

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// The designer marks Suffix as checked, so only the prefix case needs an explicit
			// change. Checking Prefix unchecks Suffix automatically.
			txtRenamingToken.Text = OptionsManager.myRenamingToken;
			if (OptionsManager.RenameUsingSuffix)
			{
				optRenamingSuffix.Checked = true;
			}
			else
			{
				optRenamingPrefix.Checked = true;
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

		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.TextBox txtRenamingToken;
		private System.Windows.Forms.RadioButton optRenamingSuffix;
		private System.Windows.Forms.RadioButton optRenamingPrefix;
		//Required by the Windows.Forms Designer
		private System.ComponentModel.IContainer components;

		// NOTE: The following procedure is required by the Windows.Forms Designer
		// It can be modified using the Windows.Forms Designer.  
		// Do not modify it using the code editor.
		private void InitializeComponent()
		{
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.optRenamingPrefix = new System.Windows.Forms.RadioButton();
			this.optRenamingSuffix = new System.Windows.Forms.RadioButton();
			this.txtRenamingToken = new System.Windows.Forms.TextBox();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			//
			//groupBox3
			//
			this.groupBox3.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.groupBox3.Controls.Add(this.optRenamingPrefix);
			this.groupBox3.Controls.Add(this.optRenamingSuffix);
			this.groupBox3.Controls.Add(this.txtRenamingToken);
			this.groupBox3.Location = new System.Drawing.Point(3, 3);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(294, 54);
			this.groupBox3.TabIndex = 3;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Renaming Token";
			//
			//optRenamingPrefix
			//
			this.optRenamingPrefix.Location = new System.Drawing.Point(213, 21);
			this.optRenamingPrefix.Name = "optRenamingPrefix";
			this.optRenamingPrefix.Size = new System.Drawing.Size(74, 21);
			this.optRenamingPrefix.TabIndex = 2;
			this.optRenamingPrefix.Text = "Prefix";
			//
			//optRenamingSuffix
			//
			this.optRenamingSuffix.Checked = true;
			this.optRenamingSuffix.Location = new System.Drawing.Point(138, 21);
			this.optRenamingSuffix.Name = "optRenamingSuffix";
			this.optRenamingSuffix.Size = new System.Drawing.Size(69, 21);
			this.optRenamingSuffix.TabIndex = 1;
			this.optRenamingSuffix.TabStop = true;
			this.optRenamingSuffix.Text = "Suffix";
			//
			//txtRenamingToken
			//
			this.txtRenamingToken.Location = new System.Drawing.Point(22, 23);
			this.txtRenamingToken.Name = "txtRenamingToken";
			this.txtRenamingToken.Size = new System.Drawing.Size(86, 20);
			this.txtRenamingToken.TabIndex = 0;
			//
			//ctlRenamingToken
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.groupBox3);
			this.Name = "ctlRenamingToken";
			this.Size = new System.Drawing.Size(300, 60);
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.ResumeLayout(false);
		}

	#region Methods

		/// <summary>
		/// Call before SaveSettings: returns false, shows a message and focuses the box when the trimmed
		/// token is empty or fails _g1694.
		/// </summary>
		public bool ValidateToken()
		{
			// The empty check runs first, so an all-space entry such as "   " trims to length 0
			// and fails without calling IsVariableName. A non-empty token is accepted or refused
			// by CodeLineHelper.IsVariableName.
			if (txtRenamingToken.Text.Trim().Length == 0 || ! CodeLineHelper.IsVariableName(txtRenamingToken.Text.Trim()))
			{
				System.Windows.Forms.MessageBox.Show(this, "Enter a renaming token identifier", System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
				// Focus is put back in the box so the user can correct the token straight after
				// closing the message.
				txtRenamingToken.Focus();
				return false;
			}
			return true;
		}

	#endregion

	#region Public Methods

		public void SaveSettings()
		{
			// The token is stored trimmed, the same text ValidateToken checked. SaveSettings
			// itself does not validate.
			OptionsManager.myRenamingToken = txtRenamingToken.Text.Trim();
			OptionsManager.RenameUsingSuffix = optRenamingSuffix.Checked;
		}

	#endregion

	}
}
