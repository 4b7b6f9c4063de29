/*
 * Edits one string replacement rule in a modal dialog shown by the constructor. The constructor
 * fills the controls from the incoming SingleStringReplacement, keeps it in _ssrItem, shows the
 * dialog, and on OK hands _ssrItem back through the ref parameter. The OK handler checks the find
 * text, test-runs a regex pattern, and builds a new SingleStringReplacement from the controls into
 * _ssrItem. Checking Regex disables the whole-word and string-literal options.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Text.RegularExpressions;

	internal class frmCustomStringReplacementItem : System.Windows.Forms.Form
	{
		SingleStringReplacement _ssrItem;

		public frmCustomStringReplacementItem(Form frmOwner, ref SingleStringReplacement _item)
		{
			InitializeComponent();

			// A non-empty FindThis marks an edit, and an empty one marks a new rule.
			if (_item.FindThis.Length > 0)
			{
				this.Text = "Edit String Replacement Item";
			}
			else
			{
				this.Text = "Add String Replacement Item";
			}

			_ssrItem = _item;

			_textToFind.Text = _item.FindThis;
			_textReplacement.Text = _item.ReplaceWith;
			// Both radio buttons sit in the same panel and are set to opposite values, so exactly
			// one of them starts checked.
			_optPostConversion.Checked = _item.AfterConversion;
			_optPreConversion.Checked = !_item.AfterConversion;
			_chkActive.Checked = _item.ActiveItem;
			_chkRegex.Checked = _item.IsRegex;
			_chkMatchCase.Checked = _item.MatchCase;
			_chkMatchWholeWord.Checked = _item.MatchWholeWord;
			_chkMatchWithinComments.Checked = _item.MatchWithinComments;
			_chkMatchWithinStringLiterals.Checked = _item.MatchWithinStringLiterals;

			this.ShowDialog(frmOwner);
			if (this.DialogResult == DialogResult.OK)
			{
				// On Cancel, _item stays the caller's original object. On OK, it becomes the new
				// object built by the OK handler.
				_item = _ssrItem;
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
		internal System.Windows.Forms.TextBox _textToFind;
		internal System.Windows.Forms.Label _lblTextToFind;
		internal System.Windows.Forms.CheckBox _chkActive;
		internal System.Windows.Forms.TextBox _textReplacement;
		internal System.Windows.Forms.Label _lblReplacement;
		internal System.Windows.Forms.CheckBox _chkRegex;
		internal Panel _panBeforeOrAfterConversion;
		private RadioButton _optPostConversion;
		private RadioButton _optPreConversion;
		internal System.Windows.Forms.CheckBox _chkMatchCase;
		internal System.Windows.Forms.CheckBox _chkMatchWholeWord;
		private System.Windows.Forms.CheckBox _chkMatchWithinComments;
		private System.Windows.Forms.CheckBox _chkMatchWithinStringLiterals;
		private System.ComponentModel.IContainer components;
		private void InitializeComponent()
		{
			this._cmdCancel = new System.Windows.Forms.Button();
			this._cmdOK = new System.Windows.Forms.Button();
			this._textToFind = new System.Windows.Forms.TextBox();
			this._lblTextToFind = new System.Windows.Forms.Label();
			this._chkActive = new System.Windows.Forms.CheckBox();
			this._textReplacement = new System.Windows.Forms.TextBox();
			this._lblReplacement = new System.Windows.Forms.Label();
			this._chkRegex = new System.Windows.Forms.CheckBox();
			this._chkMatchCase = new System.Windows.Forms.CheckBox();
			this._chkMatchWholeWord = new System.Windows.Forms.CheckBox();
			this._chkMatchWithinComments = new System.Windows.Forms.CheckBox();
			this._chkMatchWithinStringLiterals = new System.Windows.Forms.CheckBox();
			this._panBeforeOrAfterConversion = new System.Windows.Forms.Panel();
			this._optPreConversion = new System.Windows.Forms.RadioButton();
			this._optPostConversion = new System.Windows.Forms.RadioButton();
			this._panBeforeOrAfterConversion.SuspendLayout();
			this.SuspendLayout();
			//_cmdCancel
			this._cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cmdCancel.Location = new System.Drawing.Point(302, 384);
			this._cmdCancel.Name = "cmdCancel";
			this._cmdCancel.Size = new System.Drawing.Size(75, 23);
			this._cmdCancel.TabIndex = 13;
			this._cmdCancel.Text = "Cancel";
			this._cmdCancel.UseVisualStyleBackColor = true;
			this._cmdCancel.Click += new System.EventHandler(this.frmCSharpStringReplacementItem_Cancel);
			//_cmdOK
			this._cmdOK.Location = new System.Drawing.Point(222, 384);
			this._cmdOK.Name = "cmdOK";
			this._cmdOK.Size = new System.Drawing.Size(75, 23);
			this._cmdOK.TabIndex = 12;
			this._cmdOK.Text = "OK";
			this._cmdOK.UseVisualStyleBackColor = true;
			this._cmdOK.Click += new System.EventHandler(this.frmCSharpStringReplacementItem_OK);
			//_textToFind
			this._textToFind.AcceptsReturn = true;
			this._textToFind.AcceptsTab = true;
			this._textToFind.Location = new System.Drawing.Point(12, 30);
			this._textToFind.Multiline = true;
			this._textToFind.Name = "txtFind";
			this._textToFind.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this._textToFind.Size = new System.Drawing.Size(365, 45);
			this._textToFind.TabIndex = 1;
			//_lblTextToFind
			this._lblTextToFind.Location = new System.Drawing.Point(12, 12);
			this._lblTextToFind.Name = "lblTextToFind";
			this._lblTextToFind.Size = new System.Drawing.Size(202, 17);
			this._lblTextToFind.TabIndex = 0;
			this._lblTextToFind.Text = "Text to find:";
			//_chkActive
			this._chkActive.Location = new System.Drawing.Point(12, 232);
			this._chkActive.Name = "chkActive";
			this._chkActive.Size = new System.Drawing.Size(188, 21);
			this._chkActive.TabIndex = 6;
			this._chkActive.Text = "Active";
			this._chkActive.UseVisualStyleBackColor = true;
			//_textReplacement
			this._textReplacement.AcceptsReturn = true;
			this._textReplacement.AcceptsTab = true;
			this._textReplacement.Location = new System.Drawing.Point(12, 107);
			this._textReplacement.Multiline = true;
			this._textReplacement.Name = "txtReplacement";
			this._textReplacement.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this._textReplacement.Size = new System.Drawing.Size(365, 45);
			this._textReplacement.TabIndex = 3;
			//_lblReplacement
			this._lblReplacement.Location = new System.Drawing.Point(12, 89);
			this._lblReplacement.Name = "lblReplacement";
			this._lblReplacement.Size = new System.Drawing.Size(262, 17);
			this._lblReplacement.TabIndex = 2;
			this._lblReplacement.Text = "Replacement text or regex:";
			//_chkRegex
			this._chkRegex.Location = new System.Drawing.Point(12, 254);
			this._chkRegex.Name = "chkRegex";
			this._chkRegex.Size = new System.Drawing.Size(188, 21);
			this._chkRegex.TabIndex = 7;
			this._chkRegex.Text = "Regex";
			this._chkRegex.UseVisualStyleBackColor = true;
			this._chkRegex.CheckedChanged += new System.EventHandler(this.frmCSharpStringReplacementItem_RegexChanged);
			//_chkMatchCase
			this._chkMatchCase.Location = new System.Drawing.Point(12, 276);
			this._chkMatchCase.Name = "chkMatchCase";
			this._chkMatchCase.Size = new System.Drawing.Size(202, 21);
			this._chkMatchCase.TabIndex = 8;
			this._chkMatchCase.Text = "Match case";
			this._chkMatchCase.UseVisualStyleBackColor = true;
			//_chkMatchWholeWord
			this._chkMatchWholeWord.Location = new System.Drawing.Point(12, 298);
			this._chkMatchWholeWord.Name = "chkMatchWholeWord";
			this._chkMatchWholeWord.Size = new System.Drawing.Size(242, 21);
			this._chkMatchWholeWord.TabIndex = 9;
			this._chkMatchWholeWord.Text = "Match whole word";
			this._chkMatchWholeWord.UseVisualStyleBackColor = true;
			//_chkMatchWithinComments
			this._chkMatchWithinComments.Location = new System.Drawing.Point(12, 320);
			this._chkMatchWithinComments.Name = "chkMatchWithinComments";
			this._chkMatchWithinComments.Size = new System.Drawing.Size(262, 21);
			this._chkMatchWithinComments.TabIndex = 10;
			this._chkMatchWithinComments.Text = "Match within comments";
			this._chkMatchWithinComments.UseVisualStyleBackColor = true;
			//_chkMatchWithinStringLiterals
			this._chkMatchWithinStringLiterals.Location = new System.Drawing.Point(12, 342);
			this._chkMatchWithinStringLiterals.Name = "chkMatchWithinStringLiterals";
			this._chkMatchWithinStringLiterals.Size = new System.Drawing.Size(305, 21);
			this._chkMatchWithinStringLiterals.TabIndex = 11;
			this._chkMatchWithinStringLiterals.Text = "Match within string literals";
			this._chkMatchWithinStringLiterals.UseVisualStyleBackColor = true;
			//panBeforeOrAfterConversion
			this._panBeforeOrAfterConversion.Controls.Add(this._optPreConversion);
			this._panBeforeOrAfterConversion.Controls.Add(this._optPostConversion);
			this._panBeforeOrAfterConversion.Location = new System.Drawing.Point(12, 169);
			this._panBeforeOrAfterConversion.Name = "panBeforeOrAfterConversion";
			this._panBeforeOrAfterConversion.Size = new System.Drawing.Size(284, 52);
			this._panBeforeOrAfterConversion.TabIndex = 4;
			//optPreConversion
			this._optPreConversion.Location = new System.Drawing.Point(3, 25);
			this._optPreConversion.Name = "optPreConversion";
			this._optPreConversion.Size = new System.Drawing.Size(268, 21);
			this._optPreConversion.TabIndex = 1;
			this._optPreConversion.Text = "Replace before conversion";
			this._optPreConversion.UseVisualStyleBackColor = true;
			//optPostConversion
			this._optPostConversion.Location = new System.Drawing.Point(3, 3);
			this._optPostConversion.Name = "optPostConversion";
			this._optPostConversion.Size = new System.Drawing.Size(259, 21);
			this._optPostConversion.TabIndex = 0;
			this._optPostConversion.Text = "Replace after conversion";
			this._optPostConversion.UseVisualStyleBackColor = true;
			//frmCustomStringReplacementItem
			this.AcceptButton = this._cmdOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(120.0F, 120.0F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this._cmdCancel;
			this.ClientSize = new System.Drawing.Size(389, 420);
			this.Controls.Add(this._panBeforeOrAfterConversion);
			this.Controls.Add(this._chkMatchWithinStringLiterals);
			this.Controls.Add(this._chkMatchWithinComments);
			this.Controls.Add(this._chkMatchWholeWord);
			this.Controls.Add(this._chkMatchCase);
			this.Controls.Add(this._chkRegex);
			this.Controls.Add(this._textReplacement);
			this.Controls.Add(this._lblReplacement);
			this.Controls.Add(this._chkActive);
			this.Controls.Add(this._textToFind);
			this.Controls.Add(this._lblTextToFind);
			this.Controls.Add(this._cmdCancel);
			this.Controls.Add(this._cmdOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmCustomStringReplacementItem";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "frmCustomStringReplacementItem";
			this._panBeforeOrAfterConversion.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#region Event Handlers

		private void frmCSharpStringReplacementItem_OK(object sender, EventArgs e)
		{
			// Only all-blank text is refused. The untrimmed text is what gets stored, so any
			// surrounding spaces stay part of the search.
			if (_textToFind.Text.Trim().Length == 0)
			{
				AppUI.DisplayMessageBox(this, "Enter the expression to find.");
				_textToFind.Focus();
				return;
			}

			if (_chkRegex.Checked)
			{
				string strPattern = _textToFind.Text;
				string strReplaceWith = _textReplacement.Text;
				bool bMatchCase = _chkMatchCase.Checked;

				try
				{
					// The pattern is run once against a short sample string, with the same case
					// option it will use later, so a malformed pattern throws here rather than
					// during conversion. The result itself is discarded.
					string strTest = "abc";
					strTest = Regex.Replace(strTest, strPattern, strReplaceWith, bMatchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
				}
				catch
				{
					// On failure the dialog stays open and nothing is stored.
					AppUI.DisplayMessageBox("The regex expression " + strPattern + " caused an exception when tested.");
					return;
				}
			}

			// The rule is always rebuilt from the controls, so options disabled by the Regex box
			// are still saved with whatever checked state they had.
			_ssrItem = new SingleStringReplacement(_textToFind.Text, _textReplacement.Text, _chkActive.Checked, _optPostConversion.Checked, _chkMatchCase.Checked, _chkMatchWholeWord.Checked, _chkMatchWithinComments.Checked, _chkMatchWithinStringLiterals.Checked, _chkRegex.Checked);
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void frmCSharpStringReplacementItem_Cancel(object sender, EventArgs e)
		{
			this.Close();
		}

		private void frmCSharpStringReplacementItem_RegexChanged(object sender, EventArgs e)
		{
			// Only Enabled changes, and the checked state of these boxes is kept. This runs only
			// when the Regex box changes, so loading an existing regex rule in the constructor
			// disables them, while loading a non-regex rule leaves them enabled.
			_chkMatchWholeWord.Enabled = !_chkRegex.Checked;
			_chkMatchWithinStringLiterals.Enabled = !_chkRegex.Checked;
		}

		#endregion
	}
