using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The Find dialog of the code boxes and the compare windows: the term, Match case and Whole
/// word. Find Next hands them to the caller's search method, which selects the next match or
/// reports that there is none; the dialog stays open for further searches until it is closed.
/// The caller shows it with ShowDialog; it opens with the caller's last search filled in.
/// </summary>
internal class frmFind : Form
{
	private Action<string, bool, bool> searchMethod;
	private Label lblFind;
	private TextBox txtFind;
	private CheckBox chkMatchCase;
	private CheckBox chkWholeWord;
	private Button cmdFindNext;
	private Button cmdClose;

	internal frmFind(string caption, string searchTerm, bool matchCase, bool wholeWord, Action<string, bool, bool> searchMethod)
	{
		InitializeComponent();
		this.searchMethod = searchMethod;
		Text = caption;
		txtFind.Text = searchTerm;
		chkMatchCase.Checked = matchCase;
		chkWholeWord.Checked = wholeWord;
		cmdFindNext.Enabled = searchTerm.Length > 0;
	}

	private void InitializeComponent()
	{
		lblFind = new Label();
		txtFind = new TextBox();
		chkMatchCase = new CheckBox();
		chkWholeWord = new CheckBox();
		cmdFindNext = new Button();
		cmdClose = new Button();
		SuspendLayout();
		// lblFind
		lblFind.Location = new Point(8, 12);
		lblFind.Name = "lblFind";
		lblFind.Size = new Size(64, 16);
		lblFind.TabIndex = 0;
		lblFind.Text = "Fi&nd what:";
		// txtFind
		txtFind.Location = new Point(76, 9);
		txtFind.Name = "txtFind";
		txtFind.Size = new Size(240, 20);
		txtFind.TabIndex = 1;
		txtFind.TextChanged += new EventHandler(txtFind_TextChanged);
		// chkMatchCase
		chkMatchCase.Location = new Point(76, 36);
		chkMatchCase.Name = "chkMatchCase";
		chkMatchCase.Size = new Size(120, 20);
		chkMatchCase.TabIndex = 2;
		chkMatchCase.Text = "Match &case";
		// chkWholeWord
		chkWholeWord.Location = new Point(76, 58);
		chkWholeWord.Name = "chkWholeWord";
		chkWholeWord.Size = new Size(150, 20);
		chkWholeWord.TabIndex = 3;
		chkWholeWord.Text = "Match &whole word";
		// cmdFindNext
		cmdFindNext.Location = new Point(324, 8);
		cmdFindNext.Name = "cmdFindNext";
		cmdFindNext.Size = new Size(80, 23);
		cmdFindNext.TabIndex = 4;
		cmdFindNext.Text = "&Find Next";
		cmdFindNext.Click += new EventHandler(cmdFindNext_Click);
		// cmdClose
		cmdClose.DialogResult = DialogResult.Cancel;
		cmdClose.Location = new Point(324, 37);
		cmdClose.Name = "cmdClose";
		cmdClose.Size = new Size(80, 23);
		cmdClose.TabIndex = 5;
		cmdClose.Text = "Close";
		// frmFind
		AcceptButton = cmdFindNext;
		AutoScaleMode = AutoScaleMode.None;
		CancelButton = cmdClose;
		ClientSize = new Size(412, 86);
		Controls.Add(cmdClose);
		Controls.Add(cmdFindNext);
		Controls.Add(chkWholeWord);
		Controls.Add(chkMatchCase);
		Controls.Add(txtFind);
		Controls.Add(lblFind);
		FormBorderStyle = FormBorderStyle.FixedDialog;
		MaximizeBox = false;
		MinimizeBox = false;
		Name = "frmFind";
		ShowIcon = false;
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterParent;
		Text = "Find";
		ResumeLayout(false);
		PerformLayout();
	}

	private void txtFind_TextChanged(object sender, EventArgs e)
	{
		cmdFindNext.Enabled = txtFind.Text.Length > 0;
	}

	private void cmdFindNext_Click(object sender, EventArgs e)
	{
		if (txtFind.Text.Length > 0)
			searchMethod(txtFind.Text, chkMatchCase.Checked, chkWholeWord.Checked);
	}
}
