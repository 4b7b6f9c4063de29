/*
 * Shows two read-only code panes side by side, one for original files and one for converted files,
 * each picked from its own drop-down list. The constructor stores the file lists, keyword maps,
 * word lists, language names and flags, fills both drop-downs, disables the Find menus and then
 * shows the form modally. Choosing a file loads its text and passes it to
 * CommonUtilities.HighlightSyntax with that side's settings, which enables Find for that pane.
 * Find opens frmFind with a callback to searchOriginal or searchConverted, and each pane keeps its
 * last term and options so Find Again can repeat the search. Resizing the form or moving the
 * splitter realigns the header controls with the panes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using FileUtility = FileHelper;
using SearchMethodDelegate = System.Action<string, bool, bool>;

/// <summary>
/// Summary description for frmCompare.
/// </summary>
internal class frmCompare : System.Windows.Forms.Form
{
	/// <summary>
	/// Replaced by the constructor's lists; item i of each drop-down is added from index i of these
	/// lists, so the selected index reads the matching path.
	/// </summary>
	private System.Collections.Generic.List<string> originalFiles = new List<string>();
	private System.Collections.Generic.List<string> convertedFiles = new List<string>();
	private System.Collections.Generic.Dictionary<string, string> originalKeywords;
	private System.Collections.Generic.Dictionary<string, string> convertedKeywords;
	private System.Collections.Generic.List<string> originalWords = new List<string>();
	private System.Collections.Generic.List<string> convertedWords = new List<string>();
	private string originalLanguage, convertedLanguage;
	private bool originalOption;
	private bool convertedOption;
	/// <summary>
	/// Per-pane search state; an empty term means no search has run yet, which keeps Find Again
	/// disabled for that pane.
	/// </summary>
	private string convertedSearchTerm = "";
	private bool convertedMatchCase;
	private bool convertedWholeWord;
	private string originalSearchTerm = "";
	private bool originalMatchCase;
	private bool originalWholeWord;
	private System.Windows.Forms.Panel panel1;
	private System.Windows.Forms.Label lblOriginalFiles;
	private System.Windows.Forms.ComboBox cboOriginalFiles;
	private System.Windows.Forms.Splitter splitter1;
	private System.Windows.Forms.RichTextBox txtOriginal;
	private System.Windows.Forms.RichTextBox txtConverted;
	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.Label label2;
	private System.Windows.Forms.Label lblConverted;
	private System.Windows.Forms.ContextMenuStrip ctxSourceMenu;
	private System.Windows.Forms.ToolStripMenuItem mnuSourceFind;
	private System.Windows.Forms.ToolStripMenuItem mnuSourceFindAgain;
	private System.Windows.Forms.ContextMenuStrip ctxTargetMenu;
	private System.Windows.Forms.ToolStripMenuItem mnuTargetFind;
	private System.Windows.Forms.ToolStripMenuItem mnuTargetFindAgain;
	private System.Windows.Forms.Label lblConvertedFiles;
	private System.Windows.Forms.ComboBox cboConvertedFiles;
	private System.Windows.Forms.Splitter splVertical;

	/// <summary>
	/// Does not return until the dialog closes, because ShowDialog is its last step; the caller's
	/// lists and maps are kept by reference.
	/// </summary>
	internal frmCompare(Form owner, System.Collections.Generic.List<string> originalFileList, System.Collections.Generic.List<string> convertedFileList, System.Collections.Generic.Dictionary<string, string> originalKeywordMap, System.Collections.Generic.Dictionary<string, string> convertedKeywordMap, string originalLanguageName, string convertedLanguageName, System.Collections.Generic.List<string> originalWordList, System.Collections.Generic.List<string> convertedWordList, bool originalFlag, bool convertedFlag)
	{
		InitializeComponent();
		originalFiles = originalFileList;
		convertedFiles = convertedFileList;
		originalOption = originalFlag;
		convertedOption = convertedFlag;
		Text = Application.ProductName + " - " + Text;
		originalLanguage = originalLanguageName;
		convertedLanguage = convertedLanguageName;
		originalWords = originalWordList;
		convertedWords = convertedWordList;
		for (int i = 0; i < originalFileList.Count; i++)
		{
			cboOriginalFiles.Items.Add(originalFileList[i]);
		}
		for (int i = 0; i < convertedFileList.Count; i++)
		{
			cboConvertedFiles.Items.Add(convertedFileList[i]);
		}
		originalKeywords = originalKeywordMap;
		convertedKeywords = convertedKeywordMap;
		// Find stays off until a file is loaded into that pane by the SelectedIndexChanged
		// handler.
		mnuSourceFind.Enabled = false;
		mnuSourceFindAgain.Enabled = false;
		mnuTargetFind.Enabled = false;
		mnuTargetFindAgain.Enabled = false;
		ShowDialog(owner);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCompare));
		panel1 = new System.Windows.Forms.Panel();
		lblConvertedFiles = new System.Windows.Forms.Label();
		cboConvertedFiles = new System.Windows.Forms.ComboBox();
		lblConverted = new System.Windows.Forms.Label();
		label2 = new System.Windows.Forms.Label();
		lblOriginalFiles = new System.Windows.Forms.Label();
		cboOriginalFiles = new System.Windows.Forms.ComboBox();
		splitter1 = new System.Windows.Forms.Splitter();
		txtOriginal = new System.Windows.Forms.RichTextBox();
		ctxSourceMenu = new System.Windows.Forms.ContextMenuStrip(components);
		mnuSourceFind = new System.Windows.Forms.ToolStripMenuItem();
		mnuSourceFindAgain = new System.Windows.Forms.ToolStripMenuItem();
		splVertical = new System.Windows.Forms.Splitter();
		txtConverted = new System.Windows.Forms.RichTextBox();
		ctxTargetMenu = new System.Windows.Forms.ContextMenuStrip(components);
		mnuTargetFind = new System.Windows.Forms.ToolStripMenuItem();
		mnuTargetFindAgain = new System.Windows.Forms.ToolStripMenuItem();
		panel1.SuspendLayout();
		ctxSourceMenu.SuspendLayout();
		ctxTargetMenu.SuspendLayout();
		SuspendLayout();
		//
		// panel1
		//
		panel1.Controls.Add(lblConvertedFiles);
		panel1.Controls.Add(cboConvertedFiles);
		panel1.Controls.Add(lblConverted);
		panel1.Controls.Add(label2);
		panel1.Controls.Add(lblOriginalFiles);
		panel1.Controls.Add(cboOriginalFiles);
		panel1.Dock = System.Windows.Forms.DockStyle.Top;
		panel1.Location = new System.Drawing.Point(0, 0);
		panel1.Name = "panel1";
		panel1.Size = new System.Drawing.Size(716, 52);
		panel1.TabIndex = 42;
		//
		// lblConvertedFiles
		//
		lblConvertedFiles.Location = new System.Drawing.Point(364, 13);
		lblConvertedFiles.Name = "lblConvertedFiles";
		lblConvertedFiles.Size = new System.Drawing.Size(108, 16);
		lblConvertedFiles.TabIndex = 47;
		lblConvertedFiles.Text = "Converted files:";
		//
		// cboConvertedFiles
		//
		cboConvertedFiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		cboConvertedFiles.DropDownWidth = 600;
		cboConvertedFiles.Location = new System.Drawing.Point(472, 9);
		cboConvertedFiles.Name = "cboConvertedFiles";
		cboConvertedFiles.Size = new System.Drawing.Size(232, 21);
		cboConvertedFiles.TabIndex = 46;
		cboConvertedFiles.SelectedIndexChanged += new System.EventHandler(this.cboConvertedFiles_SelectedIndexChanged);
		//
		// lblConverted
		//
		lblConverted.Location = new System.Drawing.Point(364, 36);
		lblConverted.Name = "lblConverted";
		lblConverted.Size = new System.Drawing.Size(215, 16);
		lblConverted.TabIndex = 45;
		lblConverted.Text = "Converted code:";
		//
		// label2
		//
		label2.Location = new System.Drawing.Point(8, 36);
		label2.Name = "label2";
		label2.Size = new System.Drawing.Size(174, 16);
		label2.TabIndex = 44;
		label2.Text = "Original code:";
		//
		// lblOriginalFiles
		//
		lblOriginalFiles.Location = new System.Drawing.Point(8, 13);
		lblOriginalFiles.Name = "lblOriginalFiles";
		lblOriginalFiles.Size = new System.Drawing.Size(98, 16);
		lblOriginalFiles.TabIndex = 43;
		lblOriginalFiles.Text = "Original files:";
		//
		// cboOriginalFiles
		//
		cboOriginalFiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		cboOriginalFiles.DropDownWidth = 600;
		cboOriginalFiles.Location = new System.Drawing.Point(106, 9);
		cboOriginalFiles.Name = "cboOriginalFiles";
		cboOriginalFiles.Size = new System.Drawing.Size(232, 21);
		cboOriginalFiles.TabIndex = 42;
		cboOriginalFiles.SelectedIndexChanged += new System.EventHandler(this.cboOriginalFiles_SelectedIndexChanged);
		//
		// splitter1
		//
		splitter1.Dock = System.Windows.Forms.DockStyle.Top;
		splitter1.Enabled = false;
		splitter1.Location = new System.Drawing.Point(0, 52);
		splitter1.Name = "splitter1";
		splitter1.Size = new System.Drawing.Size(716, 3);
		splitter1.TabIndex = 44;
		splitter1.TabStop = false;
		//
		// txtOriginal
		//
		txtOriginal.BackColor = System.Drawing.Color.White;
		txtOriginal.ContextMenuStrip = ctxSourceMenu;
		txtOriginal.DetectUrls = false;
		txtOriginal.Dock = System.Windows.Forms.DockStyle.Left;
		txtOriginal.Font = new System.Drawing.Font("Courier New", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		txtOriginal.HideSelection = false;
		txtOriginal.Location = new System.Drawing.Point(0, 55);
		txtOriginal.MaxLength = 2000000;
		txtOriginal.Name = "txtOriginal";
		txtOriginal.ReadOnly = true;
		txtOriginal.Size = new System.Drawing.Size(356, 391);
		txtOriginal.TabIndex = 45;
		txtOriginal.Text = "";
		txtOriginal.WordWrap = false;
		//
		// ctxSourceMenu
		//
		ctxSourceMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {mnuSourceFind, mnuSourceFindAgain});
		ctxSourceMenu.Name = "ctxSourceMenu";
		ctxSourceMenu.Size = new System.Drawing.Size(151, 48);
		//
		// mnuSourceFind
		//
		mnuSourceFind.Name = "mnuSourceFind";
		mnuSourceFind.ShortcutKeys = (System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F);
		mnuSourceFind.Size = new System.Drawing.Size(150, 22);
		mnuSourceFind.Text = "&Find...";
		mnuSourceFind.Click += new System.EventHandler(this.mnuSourceFind_Click);
		//
		// mnuSourceFindAgain
		//
		mnuSourceFindAgain.Name = "mnuSourceFindAgain";
		mnuSourceFindAgain.ShortcutKeys = System.Windows.Forms.Keys.F3;
		mnuSourceFindAgain.Size = new System.Drawing.Size(150, 22);
		mnuSourceFindAgain.Text = "Find Again";
		mnuSourceFindAgain.Click += new System.EventHandler(this.mnuSourceFindAgain_Click);
		//
		// splVertical
		//
		splVertical.Location = new System.Drawing.Point(356, 55);
		splVertical.Name = "splVertical";
		splVertical.Size = new System.Drawing.Size(3, 391);
		splVertical.TabIndex = 46;
		splVertical.TabStop = false;
		splVertical.SplitterMoved += new SplitterEventHandler(this.splVertical_SplitterMoved);
		//
		// txtConverted
		//
		txtConverted.BackColor = System.Drawing.Color.White;
		txtConverted.ContextMenuStrip = ctxTargetMenu;
		txtConverted.DetectUrls = false;
		txtConverted.Dock = System.Windows.Forms.DockStyle.Fill;
		txtConverted.Font = new System.Drawing.Font("Courier New", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		txtConverted.HideSelection = false;
		txtConverted.Location = new System.Drawing.Point(359, 55);
		txtConverted.MaxLength = 2000000;
		txtConverted.Name = "txtConverted";
		txtConverted.ReadOnly = true;
		txtConverted.Size = new System.Drawing.Size(357, 391);
		txtConverted.TabIndex = 47;
		txtConverted.Text = "";
		txtConverted.WordWrap = false;
		//
		// ctxTargetMenu
		//
		ctxTargetMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {mnuTargetFind, mnuTargetFindAgain});
		ctxTargetMenu.Name = "ctxTargetMenu";
		ctxTargetMenu.Size = new System.Drawing.Size(151, 48);
		//
		// mnuTargetFind
		//
		mnuTargetFind.Name = "mnuTargetFind";
		mnuTargetFind.ShortcutKeys = (System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F);
		mnuTargetFind.Size = new System.Drawing.Size(150, 22);
		mnuTargetFind.Text = "&Find...";
		mnuTargetFind.Click += new System.EventHandler(this.mnuTargetFind_Click);
		//
		// mnuTargetFindAgain
		//
		mnuTargetFindAgain.Name = "mnuTargetFindAgain";
		mnuTargetFindAgain.ShortcutKeys = System.Windows.Forms.Keys.F3;
		mnuTargetFindAgain.Size = new System.Drawing.Size(150, 22);
		mnuTargetFindAgain.Text = "Find Again";
		mnuTargetFindAgain.Click += new System.EventHandler(this.mnuTargetFindAgain_Click);
		//
		// frmCompare
		//
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
		ClientSize = new System.Drawing.Size(716, 446);
		Controls.Add(txtConverted);
		Controls.Add(splVertical);
		Controls.Add(txtOriginal);
		Controls.Add(splitter1);
		Controls.Add(panel1);
		Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
		MinimizeBox = false;
		MinimumSize = new System.Drawing.Size(500, 300);
		Name = "frmCompare";
		ShowInTaskbar = false;
		StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		Text = "Compare Code Files";
		Resize += new System.EventHandler(this.frmCompare_Resize);
		panel1.ResumeLayout(false);
		ctxSourceMenu.ResumeLayout(false);
		ctxTargetMenu.ResumeLayout(false);
		ResumeLayout(false);

	}

	/// <summary>
	/// The drop-down is DropDownList style, so the selected index always points at an item that
	/// came from originalFiles.
	/// </summary>
	private void cboOriginalFiles_SelectedIndexChanged(object sender, System.EventArgs e)
	{
		// Add and Remove are paired through finally, so the cursor is restored even if loading or
		// highlighting throws.
		WaitCursor.Add();
		try
		{
			string code;

			FileUtility.ReadFile(originalFiles[cboOriginalFiles.SelectedIndex], out code);
			CommonUtilities.HighlightSyntax(txtOriginal, code, originalKeywords, originalWords, originalLanguage, originalOption);
			mnuSourceFind.Enabled = true;
			// Find Again is offered only when a term remains from an earlier search in this pane.
			mnuSourceFindAgain.Enabled = (originalSearchTerm.Length > 0);
		}
		finally
		{
			WaitCursor.Remove();
		}

	}

	private void cboConvertedFiles_SelectedIndexChanged(object sender, System.EventArgs e)
	{
		WaitCursor.Add();
		try
		{
			string code;

			FileUtility.ReadFile(convertedFiles[cboConvertedFiles.SelectedIndex], out code);
			CommonUtilities.HighlightSyntax(txtConverted, code, convertedKeywords, convertedWords, convertedLanguage, convertedOption);
			mnuTargetFind.Enabled = true;
			mnuTargetFindAgain.Enabled = (convertedSearchTerm.Length > 0);
		}
		finally
		{
			WaitCursor.Remove();
		}

	}

	/// <summary>
	/// Gives the left pane half the form's outer width, e.g. Width 732 sets txtOriginal to 366,
	/// then realigns the headers.
	/// </summary>
	private void frmCompare_Resize(object sender, System.EventArgs e)
	{
		txtOriginal.Width = Width / 2;
		resizePage();
	}

	private void splVertical_SplitterMoved(object sender, SplitterEventArgs e)
	{
		resizePage();
	}

	/// <summary>
	/// Example with the designer sizes: 356 - 98 - 40 gives the original drop-down 218; the
	/// converted label starts 8 px right of the splitter and its drop-down sits 5 px after the 108
	/// px label, with width txtConverted.Width - 108 - 20.
	/// </summary>
	private void resizePage()
	{
		cboOriginalFiles.Width = txtOriginal.Width - lblOriginalFiles.Width - 40;
		lblConverted.Left = splVertical.Left + 8;
		lblConvertedFiles.Left = lblConverted.Left;
		cboConvertedFiles.Left = lblConvertedFiles.Left + lblConvertedFiles.Width + 5;
		cboConvertedFiles.Width = txtConverted.Width - lblConvertedFiles.Width - 20;
	}

	/// <summary>
	/// Stores the term and flags first so Find Again can repeat them, then searches forward from
	/// one past the caret and wraps to the start if nothing is found.
	/// </summary>
	internal void searchConverted(string searchTerm, bool matchCase, bool wholeWord)
	{
		convertedSearchTerm = searchTerm;
		RichTextBoxFinds options;
		convertedMatchCase = matchCase;
		convertedWholeWord = wholeWord;
		// Each combination of the two flags maps to one RichTextBoxFinds value.
		if (matchCase && wholeWord != false)
		{
			options = RichTextBoxFinds.MatchCase | RichTextBoxFinds.WholeWord;
		}
		else if (matchCase)
		{
			options = RichTextBoxFinds.MatchCase;
		}
		else if (wholeWord)
		{
			options = RichTextBoxFinds.WholeWord;
		}
		else
		{
			options = RichTextBoxFinds.None;
		}
		int position = -1;
		// Starting one past the caret skips the match that is already selected; near the end, e.g.
		// length 10 with SelectionStart 9, 10 is not below 10, so the search goes straight to the
		// wrap-around.
		if (txtConverted.SelectionStart + 1 < txtConverted.Text.Length)
		{
			position = txtConverted.Find(searchTerm, txtConverted.SelectionStart + 1, options);
		}
		// Wraps to the start of the text; only a miss there reports the term as not found.
		if (position == -1)
		{
			position = txtConverted.Find(searchTerm, 0, options);
			if (position == -1)
			{
				MessageBox.Show(this, "The term \"" + searchTerm + "\" was not found.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}
		// Mono's Find returns the match without selecting it; selecting it here also moves the
		// caret past it, so the next search goes on from there.
		if (position > -1)
		{
			txtConverted.Select(position, searchTerm.Length);
		}
		// Enabled after any search with a non-empty term, even one that found nothing.
		mnuTargetFindAgain.Enabled = (convertedSearchTerm.Length > 0);
	}

	private void mnuTargetFind_Click(object sender, System.EventArgs e)
	{
		findInConverted();
	}

	/// <summary>
	/// The dialog opens with the pane's last term and options and calls searchConverted for each
	/// search; it is disposed here because ShowDialog leaves disposal to the caller.
	/// </summary>
	private void findInConverted()
	{
		frmFind findForm = new frmFind("Find in Converted Code", convertedSearchTerm, convertedMatchCase, convertedWholeWord, new SearchMethodDelegate(this.searchConverted));
		findForm.ShowDialog(this);
		findForm.Dispose();
	}

	/// <summary>
	/// Repeats the stored search only if one has run.
	/// </summary>
	private void mnuTargetFindAgain_Click(object sender, System.EventArgs e)
	{
		if (convertedSearchTerm.Length > 0)
		{
			searchConverted(convertedSearchTerm, convertedMatchCase, convertedWholeWord);
		}
	}

	/// <summary>
	/// Same steps as searchConverted, using the original pane and its own stored state.
	/// </summary>
	internal void searchOriginal(string searchTerm, bool matchCase, bool wholeWord)
	{
		originalSearchTerm = searchTerm;
		RichTextBoxFinds options;
		originalMatchCase = matchCase;
		originalWholeWord = wholeWord;
		if (matchCase && wholeWord != false)
		{
			options = RichTextBoxFinds.MatchCase | RichTextBoxFinds.WholeWord;
		}
		else if (matchCase)
		{
			options = RichTextBoxFinds.MatchCase;
		}
		else if (wholeWord)
		{
			options = RichTextBoxFinds.WholeWord;
		}
		else
		{
			options = RichTextBoxFinds.None;
		}
		int position = -1;
		if (txtOriginal.SelectionStart + 1 < txtOriginal.Text.Length)
		{
			position = txtOriginal.Find(searchTerm, txtOriginal.SelectionStart + 1, options);
		}
		if (position == -1)
		{
			position = txtOriginal.Find(searchTerm, 0, options);
			if (position == -1)
			{
				MessageBox.Show(this, "The term \"" + searchTerm + "\" was not found.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}
		if (position > -1)
		{
			txtOriginal.Select(position, searchTerm.Length);
		}
		mnuSourceFindAgain.Enabled = (originalSearchTerm.Length > 0);
	}

	private void mnuSourceFind_Click(object sender, System.EventArgs e)
	{
		findInOriginal();
	}

	/// <summary>
	/// Same as findInConverted, but for the original pane and searchOriginal.
	/// </summary>
	private void findInOriginal()
	{
		frmFind findForm = new frmFind("Find in Original Code", originalSearchTerm, originalMatchCase, originalWholeWord, new SearchMethodDelegate(this.searchOriginal));
		findForm.ShowDialog(this);
		findForm.Dispose();
	}

	private void mnuSourceFindAgain_Click(object sender, System.EventArgs e)
	{
		if (originalSearchTerm.Length > 0)
		{
			searchOriginal(originalSearchTerm, originalMatchCase, originalWholeWord);
		}
	}
}
