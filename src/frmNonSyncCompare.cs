/*
 * Shows a modal dialog for browsing one original file and one converted file side by side, each
 * chosen on its own from a drop-down of paths and shown syntax-highlighted in a read-only rich
 * text box. The constructor fills both drop-downs and then blocks in ShowDialog, so it returns
 * only after the user closes the form. Each pane has its own context menu for Find, Find Again and
 * Font. Fonts are read from persisted settings on Load and written back whenever the user picks a
 * new one. The last search for each pane is kept in fields, so Find Again and the find dialog can
 * reuse it.
 */
using LoadingCounter = WaitCursor;

internal class frmNonSyncCompare : System.Windows.Forms.Form
{
	/// <summary>
	/// These six keys name the persisted settings for each pane's font family, style and size; Load
	/// reads them and the font menu handlers write them, so both sides must use the same keys.
	/// </summary>
	private const string ORIGINAL_FONT_FAMILY_NAME = "Original code font family name";
	private const string ORIGINAL_FONT_STYLE = "Original code font style";
	private const string ORIGINAL_FONT_SIZE = "Original code font size";
	private const string CONVERTED_FONT_FAMILY_NAME = "Converted code font family name";
	private const string CONVERTED_FONT_STYLE = "Converted code font style";
	private const string CONVERTED_FONT_SIZE = "Converted code font size";
	/// <summary>
	/// This flag is set only in Shown, so Resize events raised during construction and first layout
	/// leave the designer layout alone.
	/// </summary>
	private bool _booFormLoaded;
	private bool _boolUseNamespaceStatements;
	private bool _boolCppConvertFullyQualifiedEnumValues;
	private System.Windows.Forms.Panel panel1;
	private System.Windows.Forms.Label lblOriginalFiles;
	private System.Windows.Forms.ComboBox cboOriginalFiles;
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
	private System.Windows.Forms.ToolStripMenuItem mnuOriginalCodeFont;
	private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
	private System.Windows.Forms.ToolStripMenuItem mnuConvertedCodeFont;
	private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
	private System.Windows.Forms.Splitter splVertical;
	/// <summary>
	/// These fields hold the last search options for each pane; they prefill the find dialog and
	/// are reused by Find Again.
	/// </summary>
	private bool _booTargetFindCaseSensitive;
	private bool _booTargetFindWholeWords;
	private bool _booOriginalFindCaseSensitive;
	private bool _booOriginalFindWholeWords;
	/// <summary>
	/// Indexes of opCode match the items of cboOriginalFiles, because the combo is filled from the
	/// same list in the same order; the selection handler relies on this to get the path.
	/// ConvertedCode pairs with cboConvertedFiles the same way.
	/// </summary>
	private System.Collections.Generic.List<string> opCode = new System.Collections.Generic.List<string>();
	private System.Collections.Generic.List<string> ConvertedCode = new System.Collections.Generic.List<string>();
	private string _strTargetFindText = "";
	private string _strOriginalFindText = "";
	internal frmNonSyncCompare(System.Windows.Forms.Form OwnerForm, System.Collections.Generic.List<string> OriginalCode, System.Collections.Generic.List<string> ConvertedCode, bool _boolUseNamespaceStatements, bool _boolCppConvertFullyQualifiedEnumValues)
	{
		this.InitializeComponent();
		// The caller's lists replace the empty lists from the field initializers.
		this.opCode = OriginalCode;
		this.ConvertedCode = ConvertedCode;
		this._boolUseNamespaceStatements = _boolUseNamespaceStatements;
		this._boolCppConvertFullyQualifiedEnumValues = _boolCppConvertFullyQualifiedEnumValues;
		this.cboOriginalFiles.Items.AddRange(OriginalCode.ToArray());
		this.cboConvertedFiles.Items.AddRange(ConvertedCode.ToArray());
		// The find items start disabled and are enabled by the selection handlers once a file is
		// loaded into the matching pane.
		this.mnuSourceFind.Enabled = false;
		this.mnuSourceFindAgain.Enabled = false;
		this.mnuTargetFind.Enabled = false;
		this.mnuTargetFindAgain.Enabled = false;
		// ShowDialog blocks, so everything after construction runs only once the dialog has
		// closed.
		this.ShowDialog(OwnerForm);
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
		this.components = new System.ComponentModel.Container();
		this.panel1 = new System.Windows.Forms.Panel();
		this.lblConvertedFiles = new System.Windows.Forms.Label();
		this.cboConvertedFiles = new System.Windows.Forms.ComboBox();
		this.lblConverted = new System.Windows.Forms.Label();
		this.label2 = new System.Windows.Forms.Label();
		this.lblOriginalFiles = new System.Windows.Forms.Label();
		this.cboOriginalFiles = new System.Windows.Forms.ComboBox();
		this.txtOriginal = new System.Windows.Forms.RichTextBox();
		this.ctxSourceMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
		this.mnuSourceFind = new System.Windows.Forms.ToolStripMenuItem();
		this.mnuSourceFindAgain = new System.Windows.Forms.ToolStripMenuItem();
		this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
		this.mnuOriginalCodeFont = new System.Windows.Forms.ToolStripMenuItem();
		this.splVertical = new System.Windows.Forms.Splitter();
		this.txtConverted = new System.Windows.Forms.RichTextBox();
		this.ctxTargetMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
		this.mnuTargetFind = new System.Windows.Forms.ToolStripMenuItem();
		this.mnuTargetFindAgain = new System.Windows.Forms.ToolStripMenuItem();
		this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
		this.mnuConvertedCodeFont = new System.Windows.Forms.ToolStripMenuItem();
		this.panel1.SuspendLayout();
		this.ctxSourceMenu.SuspendLayout();
		this.ctxTargetMenu.SuspendLayout();
		this.SuspendLayout();
		this.panel1.Controls.Add(this.lblConvertedFiles);
		this.panel1.Controls.Add(this.cboConvertedFiles);
		this.panel1.Controls.Add(this.lblConverted);
		this.panel1.Controls.Add(this.label2);
		this.panel1.Controls.Add(this.lblOriginalFiles);
		this.panel1.Controls.Add(this.cboOriginalFiles);
		this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
		this.panel1.Location = new System.Drawing.Point(0, 0);
		this.panel1.Name = "panel1";
		this.panel1.Size = new System.Drawing.Size(748, 100);
		this.panel1.TabIndex = 42;
		this.lblConvertedFiles.Location = new System.Drawing.Point(8, 46);
		this.lblConvertedFiles.Name = "lblConvertedFiles";
		this.lblConvertedFiles.Size = new System.Drawing.Size(171, 17);
		this.lblConvertedFiles.TabIndex = 2;
		this.lblConvertedFiles.Text = "Converted fi&les:";
		this.cboConvertedFiles.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.cboConvertedFiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.cboConvertedFiles.DropDownWidth = 551;
		this.cboConvertedFiles.Location = new System.Drawing.Point(185, 44);
		this.cboConvertedFiles.Name = "cboConvertedFiles";
		this.cboConvertedFiles.Size = new System.Drawing.Size(551, 24);
		this.cboConvertedFiles.TabIndex = 3;
		this.cboConvertedFiles.SelectedIndexChanged += new System.EventHandler(this.cboConvertedFiles_SelectedIndexChanged);
		this.lblConverted.Location = new System.Drawing.Point(364, 79);
		this.lblConverted.Name = "lblConverted";
		this.lblConverted.Size = new System.Drawing.Size(215, 17);
		this.lblConverted.TabIndex = 6;
		this.lblConverted.Text = "&Converted code:";
		this.label2.Location = new System.Drawing.Point(8, 79);
		this.label2.Name = "label2";
		this.label2.Size = new System.Drawing.Size(174, 17);
		this.label2.TabIndex = 4;
		this.label2.Text = "&Original code:";
		this.lblOriginalFiles.Location = new System.Drawing.Point(8, 12);
		this.lblOriginalFiles.Name = "lblOriginalFiles";
		this.lblOriginalFiles.Size = new System.Drawing.Size(171, 17);
		this.lblOriginalFiles.TabIndex = 0;
		this.lblOriginalFiles.Text = "Original &files:";
		this.cboOriginalFiles.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.cboOriginalFiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.cboOriginalFiles.DropDownWidth = 551;
		this.cboOriginalFiles.Location = new System.Drawing.Point(185, 10);
		this.cboOriginalFiles.Name = "cboOriginalFiles";
		this.cboOriginalFiles.Size = new System.Drawing.Size(551, 24);
		this.cboOriginalFiles.TabIndex = 1;
		this.cboOriginalFiles.SelectedIndexChanged += new System.EventHandler(this.cboOriginalFiles_SelectedIndexChanged);
		this.txtOriginal.BackColor = System.Drawing.Color.White;
		this.txtOriginal.ContextMenuStrip = this.ctxSourceMenu;
		this.txtOriginal.DetectUrls = false;
		this.txtOriginal.Dock = System.Windows.Forms.DockStyle.Left;
		this.txtOriginal.Font = new System.Drawing.Font("Consolas", 10.2f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.txtOriginal.HideSelection = false;
		this.txtOriginal.Location = new System.Drawing.Point(0, 100);
		this.txtOriginal.MaxLength = 2000000;
		this.txtOriginal.Name = "txtOriginal";
		this.txtOriginal.ReadOnly = true;
		this.txtOriginal.Size = new System.Drawing.Size(356, 359);
		this.txtOriginal.TabIndex = 5;
		this.txtOriginal.Text = "";
		this.txtOriginal.WordWrap = false;
		this.ctxSourceMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
		this.ctxSourceMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.mnuSourceFind, this.mnuSourceFindAgain, this.toolStripSeparator2, this.mnuOriginalCodeFont });
		this.ctxSourceMenu.Name = "ctxSourceMenu";
		this.ctxSourceMenu.Size = new System.Drawing.Size(174, 82);
		this.mnuSourceFind.Name = "mnuSourceFind";
		this.mnuSourceFind.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F;
		this.mnuSourceFind.Size = new System.Drawing.Size(173, 24);
		this.mnuSourceFind.Text = "&Find...";
		this.mnuSourceFind.Click += new System.EventHandler(this.mnuSourceFind_Click);
		this.mnuSourceFindAgain.Name = "mnuSourceFindAgain";
		this.mnuSourceFindAgain.ShortcutKeys = System.Windows.Forms.Keys.F3;
		this.mnuSourceFindAgain.Size = new System.Drawing.Size(173, 24);
		this.mnuSourceFindAgain.Text = "Find Again";
		this.mnuSourceFindAgain.Click += new System.EventHandler(this.mnuSourceFindAgain_Click);
		this.toolStripSeparator2.Name = "toolStripSeparator2";
		this.toolStripSeparator2.Size = new System.Drawing.Size(170, 6);
		this.mnuOriginalCodeFont.Name = "mnuOriginalCodeFont";
		this.mnuOriginalCodeFont.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O;
		this.mnuOriginalCodeFont.Size = new System.Drawing.Size(173, 24);
		this.mnuOriginalCodeFont.Text = "F&ont...";
		this.mnuOriginalCodeFont.Click += new System.EventHandler(this.mnuOriginalCodeFont_Click);
		this.splVertical.Location = new System.Drawing.Point(356, 100);
		this.splVertical.Name = "splVertical";
		this.splVertical.Size = new System.Drawing.Size(3, 359);
		this.splVertical.TabIndex = 46;
		this.splVertical.TabStop = false;
		this.splVertical.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splVertical_SplitterMoved);
		this.txtConverted.BackColor = System.Drawing.Color.White;
		this.txtConverted.ContextMenuStrip = this.ctxTargetMenu;
		this.txtConverted.DetectUrls = false;
		this.txtConverted.Dock = System.Windows.Forms.DockStyle.Fill;
		this.txtConverted.Font = new System.Drawing.Font("Consolas", 10.2f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.txtConverted.HideSelection = false;
		this.txtConverted.Location = new System.Drawing.Point(359, 100);
		this.txtConverted.MaxLength = 2000000;
		this.txtConverted.Name = "txtConverted";
		this.txtConverted.ReadOnly = true;
		this.txtConverted.Size = new System.Drawing.Size(389, 359);
		this.txtConverted.TabIndex = 7;
		this.txtConverted.Text = "";
		this.txtConverted.WordWrap = false;
		this.ctxTargetMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
		this.ctxTargetMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.mnuTargetFind, this.mnuTargetFindAgain, this.toolStripSeparator1, this.mnuConvertedCodeFont });
		this.ctxTargetMenu.Name = "ctxTargetMenu";
		this.ctxTargetMenu.Size = new System.Drawing.Size(174, 82);
		this.mnuTargetFind.Name = "mnuTargetFind";
		this.mnuTargetFind.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F;
		this.mnuTargetFind.Size = new System.Drawing.Size(173, 24);
		this.mnuTargetFind.Text = "&Find...";
		this.mnuTargetFind.Click += new System.EventHandler(this.mnuTargetFind_Click);
		this.mnuTargetFindAgain.Name = "mnuTargetFindAgain";
		this.mnuTargetFindAgain.ShortcutKeys = System.Windows.Forms.Keys.F3;
		this.mnuTargetFindAgain.Size = new System.Drawing.Size(173, 24);
		this.mnuTargetFindAgain.Text = "Find Again";
		this.mnuTargetFindAgain.Click += new System.EventHandler(this.mnuTargetFindAgain_Click);
		this.toolStripSeparator1.Name = "toolStripSeparator1";
		this.toolStripSeparator1.Size = new System.Drawing.Size(170, 6);
		this.mnuConvertedCodeFont.Name = "mnuConvertedCodeFont";
		this.mnuConvertedCodeFont.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O;
		this.mnuConvertedCodeFont.Size = new System.Drawing.Size(173, 24);
		this.mnuConvertedCodeFont.Text = "F&ont...";
		this.mnuConvertedCodeFont.Click += new System.EventHandler(this.mnuConvertedCodeFont_Click);
		this.AutoScaleDimensions = new System.Drawing.SizeF(120f, 120f);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		this.BackColor = System.Drawing.SystemColors.Control;
		this.ClientSize = new System.Drawing.Size(748, 459);
		this.Controls.Add(this.txtConverted);
		this.Controls.Add(this.splVertical);
		this.Controls.Add(this.txtOriginal);
		this.Controls.Add(this.panel1);
		this.MinimizeBox = false;
		this.MinimumSize = new System.Drawing.Size(766, 506);
		this.Name = "frmNonSyncCompare";
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = "Compare Code Files";
		this.Load += new System.EventHandler(this.frmNonSyncCompare_Load);
		this.Shown += new System.EventHandler(this.frmNonSyncCompare_Shown);
		this.Resize += new System.EventHandler(this.frmNonSyncCompare_Resize);
		this.panel1.ResumeLayout(false);
		this.ctxSourceMenu.ResumeLayout(false);
		this.ctxTargetMenu.ResumeLayout(false);
		this.ResumeLayout(false);
	}
	private void frmNonSyncCompare_Load(object sender, System.EventArgs e)
	{
		// When a stored font comes back null, the designer font stays in place.
		System.Drawing.Font sourceFont = AppUI.GetFontFromSettings(ORIGINAL_FONT_FAMILY_NAME, ORIGINAL_FONT_STYLE, ORIGINAL_FONT_SIZE);
		if (sourceFont != null)
		{
			this.txtOriginal.Font = sourceFont;
		}
		System.Drawing.Font targetFont = AppUI.GetFontFromSettings(CONVERTED_FONT_FAMILY_NAME, CONVERTED_FONT_STYLE, CONVERTED_FONT_SIZE);
		if (targetFont != null)
		{
			this.txtConverted.Font = targetFont;
		}
	}
	private void frmNonSyncCompare_Shown(object sender, System.EventArgs e)
	{
		this._booFormLoaded = true;
	}
	private void mnuOriginalCodeFont_Click(object sender, System.EventArgs e)
	{
		// If the result is null or equal to the current font, the pane and the settings are left
		// untouched.
		System.Drawing.Font newFont = AppUI.GetFont(this.txtOriginal.Font, this);
		if (newFont != null && newFont != this.txtOriginal.Font)
		{
			this.txtOriginal.Font = newFont;
			// Style and size are stored as their ToString text, for example "Bold" and "10.2", for
			// GetFontFromSettings to read back later.
			DorbevoSettings.SetOptionValue(ORIGINAL_FONT_FAMILY_NAME, newFont.FontFamily.Name);
			DorbevoSettings.SetOptionValue(ORIGINAL_FONT_STYLE, newFont.Style.ToString());
			DorbevoSettings.SetOptionValue(ORIGINAL_FONT_SIZE, newFont.Size.ToString());
			// The current text is highlighted again after the font change. This is skipped while
			// no file has been loaded yet.
			if (this.txtOriginal.Text.Length > 0)
			{
				CommonUtilities.HighlightSyntax(this.txtOriginal, this.txtOriginal.Text, CSharpToCFinal.KeywordsNonSymbols, null, "//", true);
			}
		}
	}
	private void mnuConvertedCodeFont_Click(object sender, System.EventArgs e)
	{
		System.Drawing.Font newFont = AppUI.GetFont(this.txtConverted.Font, this);
		if (newFont != null && newFont != this.txtConverted.Font)
		{
			this.txtConverted.Font = newFont;
			DorbevoSettings.SetOptionValue(CONVERTED_FONT_FAMILY_NAME, newFont.FontFamily.Name);
			DorbevoSettings.SetOptionValue(CONVERTED_FONT_STYLE, newFont.Style.ToString());
			DorbevoSettings.SetOptionValue(CONVERTED_FONT_SIZE, newFont.Size.ToString());
			if (this.txtConverted.Text.Length > 0)
			{
				// The converted pane is highlighted with the reserved word list rather than the
				// original pane's keyword list; both use "//" as the line comment marker.
				CommonUtilities.HighlightSyntax(this.txtConverted, this.txtConverted.Text, CppReservedWords.Words, null, "//", true);
			}
		}
	}
	private void cboOriginalFiles_SelectedIndexChanged(object sender, System.EventArgs e)
	{
		// Add and Remove are paired through try/finally, so the counter is released even if
		// reading or highlighting throws.
		LoadingCounter.Add();
		try
		{
			string fileText;
			// The DropDownList style only allows choices from the list, so SelectedIndex is a
			// valid index into opCode here.
			FileHelper.ReadFile(this.opCode[this.cboOriginalFiles.SelectedIndex], out fileText);
			CommonUtilities.HighlightSyntax(this.txtOriginal, fileText, CSharpToCFinal.KeywordsNonSymbols, null, "//", true);
			this.mnuSourceFind.Enabled = true;
			// Find Again is enabled only if this pane already has a search term; the term is kept
			// when the user switches files.
			this.mnuSourceFindAgain.Enabled = !string.IsNullOrEmpty(this._strOriginalFindText);
		}
		finally
		{
			LoadingCounter.Remove();
		}
	}

	private void cboConvertedFiles_SelectedIndexChanged(object sender, System.EventArgs e)
	{
		LoadingCounter.Add();
		try
		{
			string fileText;
			FileHelper.ReadFile(this.ConvertedCode[this.cboConvertedFiles.SelectedIndex], out fileText);
			CommonUtilities.HighlightSyntax(this.txtConverted, fileText, CppReservedWords.Words, null, "//", true);
			this.mnuTargetFind.Enabled = true;
			this.mnuTargetFindAgain.Enabled = !string.IsNullOrEmpty(this._strTargetFindText);
		}
		finally
		{
			LoadingCounter.Remove();
		}
	}
	private void frmNonSyncCompare_Resize(object sender, System.EventArgs e)
	{
		if (this._booFormLoaded)
		{
			// A resize resets the left pane to half the form width, dropping any splitter position
			// the user chose. The label is then moved to follow the splitter.
			this.txtOriginal.Width = this.Width / 2;
			this.SetLineLabelPosition();
		}
	}
	private void splVertical_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
	{
		this.SetLineLabelPosition();
	}
	private void SetLineLabelPosition()
	{
		// This keeps the "Converted code:" label 8 pixels right of the splitter, above the right
		// pane. For example, a splitter at 356 puts the label at 364, the designer value.
		this.lblConverted.Left = this.splVertical.Left + 8;
	}
	/// <summary>
	/// Called by frmFind as its search callback and by Find Again. It records the search, maps the
	/// two flags to RichTextBoxFinds, then searches forward from the caret and wraps to the start.
	/// </summary>
	internal void TargetFind(string txt, bool booMatchCase, bool booWholeWords)
	{
		this._strTargetFindText = txt;
		this._booTargetFindCaseSensitive = booMatchCase;
		this._booTargetFindWholeWords = booWholeWords;
		System.Windows.Forms.RichTextBoxFinds options;
		// Both flags give WholeWord|MatchCase, and neither flag gives None.
		if (booMatchCase && booWholeWords)
		{
			options = System.Windows.Forms.RichTextBoxFinds.WholeWord | System.Windows.Forms.RichTextBoxFinds.MatchCase;
		}
		else if (booMatchCase)
		{
			options = System.Windows.Forms.RichTextBoxFinds.MatchCase;
		}
		else if (booWholeWords)
		{
			options = System.Windows.Forms.RichTextBoxFinds.WholeWord;
		}
		else
		{
			options = System.Windows.Forms.RichTextBoxFinds.None;
		}
		int found = -1;
		// The search starts one past the selection start, so repeating it skips the match that is
		// already selected. For example, with a match selected at 10 the search starts at 11. When
		// that start would reach the end of the text, only the wrapped search runs.
		if (this.txtConverted.SelectionStart + 1 < this.txtConverted.Text.Length)
		{
			found = this.txtConverted.Find(txt, this.txtConverted.SelectionStart + 1, options);
		}
		// If nothing is found ahead, the search wraps to position 0. The message appears only when
		// the term is absent from the whole text.
		if (found == -1)
		{
			found = this.txtConverted.Find(txt, 0, options);
			if (found == -1)
			{
				AppUI.DisplayMessageBox(this, "The term \"" + txt + "\" was not found.");
			}
		}
		// Mono's Find returns the match without selecting it; selecting it here also moves the
		// caret past it, so the next search goes on from there.
		if (found > -1)
		{
			this.txtConverted.Select(found, txt.Length);
		}
		this.mnuTargetFindAgain.Enabled = !string.IsNullOrEmpty(this._strTargetFindText);
	}
	private void mnuTargetFind_Click(object sender, System.EventArgs e)
	{
		this.DoTargetFind();
	}
	/// <summary>
	/// The find dialog is modal and is disposed once closed. It receives the previous term and
	/// flags as defaults and calls TargetFind for each search.
	/// </summary>
	private void DoTargetFind()
	{
		frmFind frm = new frmFind("Find in Converted Code", this._strTargetFindText, this._booTargetFindCaseSensitive, this._booTargetFindWholeWords, this.TargetFind);
		frm.ShowDialog(this);
		frm.Dispose();
	}
	private void mnuTargetFindAgain_Click(object sender, System.EventArgs e)
	{
		if (!string.IsNullOrEmpty(this._strTargetFindText))
		{
			this.TargetFind(this._strTargetFindText, this._booTargetFindCaseSensitive, this._booTargetFindWholeWords);
		}
	}
	/// <summary>
	/// Same logic as TargetFind, applied to the original pane with its own search fields and Find
	/// Again item.
	/// </summary>
	internal void OriginalFind(string txt, bool booMatchCase, bool booWholeWords)
	{
		this._strOriginalFindText = txt;
		this._booOriginalFindCaseSensitive = booMatchCase;
		this._booOriginalFindWholeWords = booWholeWords;
		System.Windows.Forms.RichTextBoxFinds options;
		if (booMatchCase && booWholeWords)
		{
			options = System.Windows.Forms.RichTextBoxFinds.WholeWord | System.Windows.Forms.RichTextBoxFinds.MatchCase;
		}
		else if (booMatchCase)
		{
			options = System.Windows.Forms.RichTextBoxFinds.MatchCase;
		}
		else if (booWholeWords)
		{
			options = System.Windows.Forms.RichTextBoxFinds.WholeWord;
		}
		else
		{
			options = System.Windows.Forms.RichTextBoxFinds.None;
		}
		int found = -1;
		if (this.txtOriginal.SelectionStart + 1 < this.txtOriginal.Text.Length)
		{
			found = this.txtOriginal.Find(txt, this.txtOriginal.SelectionStart + 1, options);
		}
		if (found == -1)
		{
			found = this.txtOriginal.Find(txt, 0, options);
			if (found == -1)
			{
				AppUI.DisplayMessageBox(this, "The term \"" + txt + "\" was not found.");
			}
		}
		if (found > -1)
		{
			// Selecting the match puts the caret there, which is where the next Find Again search
			// starts.
			this.txtOriginal.Select(found, txt.Length);
		}
		this.mnuSourceFindAgain.Enabled = !string.IsNullOrEmpty(this._strOriginalFindText);
	}
	private void mnuSourceFind_Click(object sender, System.EventArgs e)
	{
		this.DoOriginalFind();
	}
	private void DoOriginalFind()
	{
		frmFind frm = new frmFind("Find in Original Code", this._strOriginalFindText, this._booOriginalFindCaseSensitive, this._booOriginalFindWholeWords, this.OriginalFind);
		frm.ShowDialog(this);
		frm.Dispose();
	}
	private void mnuSourceFindAgain_Click(object sender, System.EventArgs e)
	{
		// This guard stops Find Again from searching for an empty term.
		if (!string.IsNullOrEmpty(this._strOriginalFindText))
		{
			this.OriginalFind(this._strOriginalFindText, this._booOriginalFindCaseSensitive, this._booOriginalFindWholeWords);
		}
	}
}
