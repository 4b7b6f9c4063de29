/*
 * Lets the user pick one of four ways to convert regions for native C++ output and stores the
 * choice in Settings. The constructor reads Settings.TargetRegionConversionOptionForNativeTarget
 * and checks the matching radio button. OK writes the checked button's choice back, sets
 * DialogResult to OK and closes. Cancel closes without touching Settings. The help button opens
 * online help instead of entering help mode.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

	internal class frmCPlusTargetRegionOptionsForNativeTarget : Form
	{
		public frmCPlusTargetRegionOptionsForNativeTarget() : base()
		{
			InitializeComponent();
			// If the stored value matches none of the four cases, no radio button starts checked.
			switch (Settings.TargetRegionConversionOptionForNativeTarget)
			{
				case Settings.TargetRegionConversions.CommentRegion:
					_optRegionComment.Checked = true;
					break;
				case Settings.TargetRegionConversions.RemoveRegion:
					_optRegionRemove.Checked = true;
					break;
				case Settings.TargetRegionConversions.ConvertToVisualCPlusFormat:
					_optRegionVisualCPlusFormat.Checked = true;
					break;
				case Settings.TargetRegionConversions.ConvertToIfNDefBlock:
					_optRegionIfNDef.Checked = true;
					break;
			}
		}
		// Form overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		// NOTE: The following procedure is required by the Windows Form Designer
		// It can be modified using the Windows Form Designer.
		// Do not modify it using the code editor.
		internal System.Windows.Forms.Button _cmdCancel;
		internal System.Windows.Forms.Button _cmdOK;
		internal System.Windows.Forms.RadioButton _optRegionIfNDef;
		internal System.Windows.Forms.Label _label3;
		internal System.Windows.Forms.RadioButton _optRegionVisualCPlusFormat;
		internal System.Windows.Forms.RadioButton _optRegionRemove;
		internal System.Windows.Forms.RadioButton _optRegionComment;
		private System.ComponentModel.IContainer components;
		private void InitializeComponent()
		{
			this._cmdCancel = new System.Windows.Forms.Button();
			this._cmdOK = new System.Windows.Forms.Button();
			this._optRegionIfNDef = new System.Windows.Forms.RadioButton();
			this._label3 = new System.Windows.Forms.Label();
			this._optRegionVisualCPlusFormat = new System.Windows.Forms.RadioButton();
			this._optRegionRemove = new System.Windows.Forms.RadioButton();
			this._optRegionComment = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			//cmdCancel
			this._cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cmdCancel.Location = new System.Drawing.Point(416, 144);
			this._cmdCancel.Name = "cmdCancel";
			this._cmdCancel.Size = new System.Drawing.Size(75, 23);
			this._cmdCancel.TabIndex = 7;
			this._cmdCancel.Text = "Cancel";
			this._cmdCancel.UseVisualStyleBackColor = true;
			this._cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			//cmdOK
			this._cmdOK.Location = new System.Drawing.Point(336, 144);
			this._cmdOK.Name = "cmdOK";
			this._cmdOK.Size = new System.Drawing.Size(75, 23);
			this._cmdOK.TabIndex = 6;
			this._cmdOK.Text = "OK";
			this._cmdOK.UseVisualStyleBackColor = true;
			this._cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			//optRegionIfNDef
			this._optRegionIfNDef.Location = new System.Drawing.Point(12, 78);
			this._optRegionIfNDef.Name = "optRegionIfNDef";
			this._optRegionIfNDef.Size = new System.Drawing.Size(263, 21);
			this._optRegionIfNDef.TabIndex = 4;
			this._optRegionIfNDef.Text = "Convert to #ifndef block";
			this._optRegionIfNDef.UseVisualStyleBackColor = true;
			//label3
			this._label3.Location = new System.Drawing.Point(9, 110);
			this._label3.Name = "label3";
			this._label3.Size = new System.Drawing.Size(482, 17);
			this._label3.TabIndex = 5;
			this._label3.Text = "(#pragma region is always used for C++/CLI output)";
			//optRegionVisualCPlusFormat
			this._optRegionVisualCPlusFormat.Location = new System.Drawing.Point(12, 56);
			this._optRegionVisualCPlusFormat.Name = "optRegionVisualCPlusFormat";
			this._optRegionVisualCPlusFormat.Size = new System.Drawing.Size(351, 21);
			this._optRegionVisualCPlusFormat.TabIndex = 3;
			this._optRegionVisualCPlusFormat.Text = "Convert to Visual C++ #pragma region";
			this._optRegionVisualCPlusFormat.UseVisualStyleBackColor = true;
			//optRegionRemove
			this._optRegionRemove.Location = new System.Drawing.Point(12, 34);
			this._optRegionRemove.Name = "optRegionRemove";
			this._optRegionRemove.Size = new System.Drawing.Size(378, 21);
			this._optRegionRemove.TabIndex = 2;
			this._optRegionRemove.Text = "Remove region && end region statements";
			this._optRegionRemove.UseVisualStyleBackColor = true;
			//optRegionComment
			this._optRegionComment.Location = new System.Drawing.Point(12, 12);
			this._optRegionComment.Name = "optRegionComment";
			this._optRegionComment.Size = new System.Drawing.Size(378, 21);
			this._optRegionComment.TabIndex = 1;
			this._optRegionComment.Text = "Comment region && end region statements";
			this._optRegionComment.UseVisualStyleBackColor = true;
			//frmCPlusTargetRegionOptionsForNativeTarget
			this.AcceptButton = this._cmdOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(120.0F, 120.0F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this._cmdCancel;
			this.ClientSize = new System.Drawing.Size(503, 179);
			this.Controls.Add(this._optRegionIfNDef);
			this.Controls.Add(this._label3);
			this.Controls.Add(this._optRegionVisualCPlusFormat);
			this.Controls.Add(this._optRegionRemove);
			this.Controls.Add(this._optRegionComment);
			this.Controls.Add(this._cmdCancel);
			this.Controls.Add(this._cmdOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmCPlusTargetRegionOptionsForNativeTarget";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Region Conversion Options for Native C++ Output";
			this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmCPlusTargetRegionOptions_HelpButtonClicked);
			this.ResumeLayout(false);

		}

		#region Event Handlers

		private void frmCPlusTargetRegionOptions_HelpButtonClicked(object sender, CancelEventArgs e)
		{
			Constants.OpenUrl(Constants.UrlForOnlineHelp + "#region-conversion-options");
			// Cancelling the event stops Windows Forms from switching to context-help mode after
			// the help page is opened.
			e.Cancel = true;
		}

		private void cmdOK_Click(object sender, EventArgs e)
		{
			// The four radio buttons share one container, so at most one is checked. If none is
			// checked, Settings keeps its old value, but the dialog still returns OK.
			if (_optRegionComment.Checked)
			{
				Settings.TargetRegionConversionOptionForNativeTarget = Settings.TargetRegionConversions.CommentRegion;
			}
			else if (_optRegionRemove.Checked)
			{
				Settings.TargetRegionConversionOptionForNativeTarget = Settings.TargetRegionConversions.RemoveRegion;
			}
			else if (_optRegionVisualCPlusFormat.Checked)
			{
				Settings.TargetRegionConversionOptionForNativeTarget = Settings.TargetRegionConversions.ConvertToVisualCPlusFormat;
			}
			else if (_optRegionIfNDef.Checked)
			{
				Settings.TargetRegionConversionOptionForNativeTarget = Settings.TargetRegionConversions.ConvertToIfNDefBlock;
			}

			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void cmdCancel_Click(object sender, EventArgs e)
		{
			// The button's DialogResult is Cancel, so callers see Cancel and Settings stays
			// unchanged.
			this.Close();
		}

		#endregion
	}
