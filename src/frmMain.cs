using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Dorbevo.SharedProject;

namespace cs2cpp
{
	/// <summary>
	/// The main window: the menus and toolbar on top, a Snippet tab with the C# input and the C++
	/// output, and a Project / Folder tab with the source and target fields, the progress and the
	/// conversion history. The members below are what the conversion code drives (AppUI.MainForm).
	/// </summary>
	internal partial class frmMain : Form
	{
		private MenuAndToolbarControl menuAndToolbar;
		private TabControl tabMain;
		private TabPage tabSnippet;
		private TabPage tabProjectFolder;
		private SplitContainer splitSnippet;
		private Label lblInput;
		private Label lblOutput;
		private RichTextBox txtInput;
		private RichTextBox txtOutput;
		private ctlBrowseConvertProgress browseConvertProgress;
		private Panel pnlResults;
		private Button cmdViewLog;
		private Button cmdViewResults;
		private ctlHistoryList historyList;

		/// <summary>
		/// The code box the edit commands act on when no other text box has the focus.
		/// </summary>
		private RichTextBox lastCodeBox;

		public frmMain()
		{
			InitializeComponent();
			AppUI.MainForm = this;
			_g20._g36 = this;
			lastCodeBox = txtInput;

			menuAndToolbar.InitializeMenusAndToolbar();
			menuAndToolbar.CutClicked += delegate { EditTarget().Cut(); };
			menuAndToolbar.CopyClicked += delegate { EditTarget().Copy(); };
			menuAndToolbar.PasteClicked += PastePlainText;
			menuAndToolbar.UndoClicked += delegate { EditTarget().Undo(); };
			menuAndToolbar.ClearClicked += ClearCode;
			menuAndToolbar.SelectAllClicked += SelectAndCopyOutput;
			menuAndToolbar.ExitClicked += Close;
			menuAndToolbar.AboutClicked += ShowAbout;
			menuAndToolbar.ImportSettingsClicked += ImportSettings;
			menuAndToolbar.SaveClicked += SaveConvertedCode;
			menuAndToolbar.InsertFileClicked += InsertAndConvertFile;
			menuAndToolbar.ConvertSnippetClicked += delegate { FocusInputCode(); };
			menuAndToolbar.ConvertProjectClicked += delegate { SetSourceMode(ConvertMode.ProjectSource); FocusProjectFile(); };
			menuAndToolbar.ConvertFolderClicked += delegate { SetSourceMode(ConvertMode.FolderSource); FocusSourceFolder(); };
			// Registration and the upgrade notice (frmMain.edition.cs).
			InitializeEdition();

			// Convert: the snippet in the input box (Language.ConversionController.ConvertCode).
			menuAndToolbar.ConvertClicked += delegate { Language.ConversionController.ConvertCode(true); };
			// Another output language or structure on the toolbar: the snippet is converted again.
			menuAndToolbar.OutputLanguageChanged += Language.ConversionController.Reconvert;
			menuAndToolbar.OutputStructureChanged += Language.ConversionController.Reconvert;
			menuAndToolbar.OptionsClicked += ShowOptions;
			// Insert File, Save, and the project and folder conversions (frmMain.drivers.cs).
			InitializeDrivers();
			// Find, project groups, help and samples (frmMain.screens.cs).
			InitializeScreens();

			txtInput.Enter += delegate { lastCodeBox = txtInput; };
			txtOutput.Enter += delegate { lastCodeBox = txtOutput; };
			cmdViewLog.Click += delegate { ShowNotesWarningsAndTasksForFolder(browseConvertProgress.TargetFolder); };
			cmdViewResults.Click += delegate { FileHelper.OpenFolder(browseConvertProgress.TargetFolder); };

			SetSourceMode(ConvertMode.ProjectSource);
			historyList.Init(this, new clsGetVendorLink(this));
			ViewLogEnabled = false;
			ViewResultsEnabled = false;
		}

		/// <summary>
		/// Options: the tabbed options dialog (it shows itself); the snippet is converted again
		/// when an option changed.
		/// </summary>
		private void ShowOptions()
		{
			bool optionsChanged;
			new frmOptions(out optionsChanged).Dispose();
			if (optionsChanged)
				Language.ConversionController.ReconvertAfterOptionsChange();
		}

		#region Snippet

		internal string InputCode
		{
			get
			{
				return txtInput.Text;
			}
			set
			{
				txtInput.Text = value;
			}
		}

		/// <summary>
		/// The input box itself, for the code that loads a file into it (FileHelper.OpenSourceFile).
		/// </summary>
		internal RichTextBox InputCodeBox
		{
			get
			{
				return txtInput;
			}
		}

		internal void SetOutputCode(string code)
		{
			txtOutput.Text = code;
		}

		internal string ResultText
		{
			get
			{
				return txtOutput.Text;
			}
		}

		internal void FocusInputCode()
		{
			tabMain.SelectedTab = tabSnippet;
			txtInput.Focus();
		}

		internal bool SnippetControlsEnabled
		{
			set
			{
				splitSnippet.Enabled = value;
			}
		}

		/// <summary>
		/// Header files only (true) or .h and .cpp files: the output structure choice of the toolbar.
		/// </summary>
		internal bool SingleFileOutput
		{
			get
			{
				return menuAndToolbar.OutputHeaderFilesOnly;
			}
			set
			{
				menuAndToolbar.OutputHeaderFilesOnly = value;
			}
		}

		#endregion

		#region Project and folder

		internal string ProjectPath
		{
			set
			{
				SetSourceMode(ConvertMode.ProjectSource);
				browseConvertProgress.SourceFolder = value;
			}
		}

		internal string InputFolderPath
		{
			set
			{
				SetSourceMode(ConvertMode.FolderSource);
				browseConvertProgress.SourceFolder = value;
			}
		}

		internal string TargetPath
		{
			set
			{
				browseConvertProgress.TargetFolder = value;
			}
		}

		internal void FocusProjectFile()
		{
			tabMain.SelectedTab = tabProjectFolder;
			browseConvertProgress.SetFocusSourceFolder();
		}

		internal void FocusSourceFolder()
		{
			tabMain.SelectedTab = tabProjectFolder;
			browseConvertProgress.SetFocusSourceFolder();
		}

		internal void FocusDestinationFolder()
		{
			tabMain.SelectedTab = tabProjectFolder;
			browseConvertProgress.SetFocusTargetFolder();
		}

		internal bool ProjectControlsEnabled
		{
			set
			{
				SetProjectFolderControlsEnabled(value);
			}
		}

		internal bool FolderControlsEnabled
		{
			set
			{
				SetProjectFolderControlsEnabled(value);
			}
		}

		internal bool ViewLogEnabled
		{
			set
			{
				cmdViewLog.Enabled = value;
			}
		}

		internal bool ViewResultsEnabled
		{
			set
			{
				cmdViewResults.Enabled = value;
			}
		}

		/// <summary>
		/// Shows the conversion history, refreshed from the settings, which holds the notes, warnings
		/// and tasks of each run.
		/// </summary>
		internal void ShowLog()
		{
			historyList.ShowMyConversionHistory();
			tabMain.SelectedTab = tabProjectFolder;
		}

		internal void ShowCompletion(int startTicks, int failedFiles)
		{
			int seconds = (Environment.TickCount - startTicks) / 1000;
			string message = "The conversion is complete (" + seconds.ToString() + " seconds).";
			if (failedFiles > 0)
				message += " " + failedFiles.ToString() + " files could not be converted.";
			// A command-line run writes it to the console.
			AppUI.DisplayToMessageBoxOrConsole(message);
		}

		internal void StartProgress(int maximum)
		{
			// A copy of the other files (SetProgressCaption("Copying:")) leaves its caption behind.
			browseConvertProgress.ProgressLabel.Text = "Progress:";
			browseConvertProgress.ShowProgressBar();
			browseConvertProgress.ShowProgressStatus(maximum);
		}

		internal void SetProgressCaption(string caption)
		{
			browseConvertProgress.ProgressLabel.Text = caption;
			browseConvertProgress.ProgressLabel.Refresh();
		}

		/// <summary>
		/// Shows the item being worked on and moves the bar to position (1-based, clamped to the
		/// maximum set by StartProgress).
		/// </summary>
		internal void ShowProgress(string item, int position)
		{
			ProgressBar progress = browseConvertProgress.Progress;
			progress.Value = Math.Max(progress.Minimum, Math.Min(position, progress.Maximum));
			browseConvertProgress.StatusLabel.Text = item;
			browseConvertProgress.StatusLabel.Refresh();
			progress.Refresh();
		}

		internal void EndProgress()
		{
			browseConvertProgress.InitializeProgress();
		}

		/// <summary>
		/// Lists the notes, warnings and to-do tasks that the conversion wrote as comments into the
		/// .h and .cpp files of a target folder, one line per comment with its file and line number.
		/// </summary>
		internal void ShowNotesWarningsAndTasksForFolder(string folder)
		{
			if (!Directory.Exists(folder))
			{
				AppUI.DisplayMessageBox(this, "The path " + folder + " could not be found.");
				return;
			}
			string product = Application.ProductName.ToUpper();
			string[] markers = { product + " NOTE: ", product + " WARNING: ", product + " TODO TASK: " };
			StringBuilder found = new StringBuilder();
			List<string> files = new List<string>(Directory.GetFiles(folder, "*.h", SearchOption.AllDirectories));
			files.AddRange(Directory.GetFiles(folder, "*.cpp", SearchOption.AllDirectories));
			foreach (string file in files)
			{
				string[] lines = File.ReadAllLines(file);
				for (int i = 0; i < lines.Length; i++)
				{
					foreach (string marker in markers)
					{
						if (lines[i].Contains(marker))
						{
							found.AppendLine(file.Substring(folder.Length).TrimStart('\\', '/') + " (" + (i + 1).ToString() + "): " + lines[i].Trim());
							break;
						}
					}
				}
			}
			if (found.Length == 0)
			{
				AppUI.DisplayMessageBox(this, "The converted files in " + folder + " have no notes, warnings or tasks.");
				return;
			}
			using (Form window = new Form())
			{
				TextBox text = new TextBox();
				text.Multiline = true;
				text.ReadOnly = true;
				text.ScrollBars = ScrollBars.Both;
				text.WordWrap = false;
				text.Dock = DockStyle.Fill;
				text.Font = txtOutput.Font;
				text.Text = found.ToString();
				window.Text = "Notes, Warnings and Tasks: " + folder;
				window.Size = new Size(760, 420);
				window.StartPosition = FormStartPosition.CenterParent;
				window.ShowInTaskbar = false;
				window.Controls.Add(text);
				window.Shown += delegate { text.Select(0, 0); };
				window.ShowDialog(this);
			}
		}

		private void SetSourceMode(ConvertMode mode)
		{
			string source = mode == ConvertMode.ProjectSource ? CSharpSource.SourceLanguageName + " project file:" : CSharpSource.SourceLanguageName + " source folder:";
			browseConvertProgress.Initialize(mode, source, CSharpSource.TargetLanguageName + " target folder:");
		}

		/// <summary>
		/// While a project or folder conversion runs, the Convert button cancels it and the history
		/// cannot be changed.
		/// </summary>
		private void SetProjectFolderControlsEnabled(bool enabled)
		{
			browseConvertProgress.ConvertPhase = enabled ? ConvertPhase.BeginConverting : ConvertPhase.Converting;
			historyList.Enabled = enabled;
			pnlResults.Enabled = enabled;
		}

		#endregion

		#region Menu and toolbar

		/// <summary>
		/// The text box that has the focus, or else the code box used last.
		/// </summary>
		private TextBoxBase EditTarget()
		{
			Control focused = ActiveControl;
			while (focused is ContainerControl && ((ContainerControl)focused).ActiveControl != null)
				focused = ((ContainerControl)focused).ActiveControl;
			TextBoxBase textBox = focused as TextBoxBase;
			return textBox ?? lastCodeBox;
		}

		/// <summary>
		/// Re-applies the state of the commands that act on the converted code once the menus are
		/// enabled again after a conversion (ConversionController.EnableMenuItems, which turns
		/// them off): selecting, copying and saving the converted code are offered when there is
		/// converted code.
		/// </summary>
		internal void RefreshEditCommands()
		{
			bool hasOutput = txtOutput.TextLength > 0;
			menuAndToolbar.SelectAllButtonEnabled = hasOutput;
			menuAndToolbar.SelectConvertedCodeMenuEnabled = hasOutput;
			menuAndToolbar.SaveButtonEnabled = hasOutput;
			menuAndToolbar.SaveMenuEnabled = hasOutput;
		}

		private void ClearCode()
		{
			// Mono's text box throws painting a cleared box whose selection is still set.
			txtInput.Select(0, 0);
			txtInput.Clear();
			txtOutput.Select(0, 0);
			txtOutput.Clear();
			FocusInputCode();
		}

		/// <summary>
		/// "Select and Copy All Converted Code".
		/// </summary>
		private void SelectAndCopyOutput()
		{
			tabMain.SelectedTab = tabSnippet;
			txtOutput.Focus();
			txtOutput.SelectAll();
			if (txtOutput.TextLength > 0)
				txtOutput.Copy();
		}

		private void ShowAbout()
		{
			string details = "Runtime version " + Environment.Version.ToString() + Environment.NewLine + "Settings file: " + DorbevoSettings.SettingsFilePath;
			using (frmSplash about = new frmSplash(this, true, details))
			{
			}
		}

		/// <summary>
		/// Pastes the text of the clipboard without its formatting: a rich-text paste would carry
		/// fonts and colours into the code box, and under Mono it adds a line break and cannot be
		/// undone.
		/// </summary>
		private void PastePlainText()
		{
			TextBoxBase target = EditTarget();
			RichTextBox codeBox = target as RichTextBox;
			if (codeBox != null)
				codeBox.Paste(DataFormats.GetFormat(DataFormats.Text));
			else
				target.Paste();
		}

		private void ImportSettings()
		{
			if (DorbevoSettings.ImportFromBackupFile())
				SettingsImported();
		}

		/// <summary>
		/// After File > Import Settings from Backup File: what was read from the old settings is
		/// read again (_g20._g27: the replacement lists, the type overrides and the history), and
		/// the toolbar shows the imported output language and structure.
		/// </summary>
		internal void SettingsImported()
		{
			_g20._g27(this);
			menuAndToolbar.ReloadOutputChoices();
		}

		#endregion

		private void frmMain_Load(object sender, EventArgs e)
		{
			Point unplaced = Location;
			FormFormatting.RestoreForm(this);
			// Mono places the window by its StartPosition after Load, which would undo a restored position.
			if (Location != unplaced)
				StartPosition = FormStartPosition.Manual;
		}

		private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
		{
			FormFormatting.SaveForm(this);
		}

		private void InitializeComponent()
		{
			this.menuAndToolbar = new MenuAndToolbarControl();
			this.tabMain = new TabControl();
			this.tabSnippet = new TabPage();
			this.tabProjectFolder = new TabPage();
			this.splitSnippet = new SplitContainer();
			this.lblInput = new Label();
			this.lblOutput = new Label();
			this.txtInput = new RichTextBox();
			this.txtOutput = new RichTextBox();
			this.browseConvertProgress = new ctlBrowseConvertProgress();
			this.pnlResults = new Panel();
			this.cmdViewLog = new Button();
			this.cmdViewResults = new Button();
			this.historyList = new ctlHistoryList();
			this.tabMain.SuspendLayout();
			this.tabSnippet.SuspendLayout();
			this.tabProjectFolder.SuspendLayout();
			this.splitSnippet.Panel1.SuspendLayout();
			this.splitSnippet.Panel2.SuspendLayout();
			this.splitSnippet.SuspendLayout();
			this.pnlResults.SuspendLayout();
			this.SuspendLayout();
			//
			// menuAndToolbar
			//
			this.menuAndToolbar.Dock = DockStyle.Top;
			this.menuAndToolbar.Name = "menuAndToolbar";
			this.menuAndToolbar.Size = new Size(760, 54);
			this.menuAndToolbar.TabIndex = 0;
			//
			// tabMain
			//
			this.tabMain.Controls.Add(this.tabSnippet);
			this.tabMain.Controls.Add(this.tabProjectFolder);
			this.tabMain.Dock = DockStyle.Fill;
			this.tabMain.Name = "tabMain";
			this.tabMain.TabIndex = 1;
			//
			// tabSnippet
			//
			this.tabSnippet.Controls.Add(this.splitSnippet);
			this.tabSnippet.Name = "tabSnippet";
			this.tabSnippet.Padding = new Padding(3);
			this.tabSnippet.Text = "Snippet";
			//
			// splitSnippet
			//
			this.splitSnippet.Dock = DockStyle.Fill;
			this.splitSnippet.Name = "splitSnippet";
			this.splitSnippet.Panel1.Controls.Add(this.txtInput);
			this.splitSnippet.Panel1.Controls.Add(this.lblInput);
			this.splitSnippet.Panel2.Controls.Add(this.txtOutput);
			this.splitSnippet.Panel2.Controls.Add(this.lblOutput);
			this.splitSnippet.Size = new Size(746, 440);
			this.splitSnippet.SplitterDistance = 373;
			//
			// lblInput
			//
			this.lblInput.Dock = DockStyle.Top;
			this.lblInput.Name = "lblInput";
			this.lblInput.Size = new Size(373, 18);
			this.lblInput.Text = CSharpSource.SourceLanguageName + " code:";
			//
			// txtInput
			//
			this.txtInput.AcceptsTab = true;
			this.txtInput.DetectUrls = false;
			this.txtInput.Dock = DockStyle.Fill;
			this.txtInput.Font = new Font("Courier New", 9F);
			this.txtInput.Name = "txtInput";
			this.txtInput.TabIndex = 0;
			this.txtInput.WordWrap = false;
			//
			// lblOutput
			//
			this.lblOutput.Dock = DockStyle.Top;
			this.lblOutput.Name = "lblOutput";
			this.lblOutput.Size = new Size(369, 18);
			this.lblOutput.Text = CSharpSource.TargetLanguageName + " code:";
			//
			// txtOutput
			//
			this.txtOutput.AcceptsTab = true;
			this.txtOutput.DetectUrls = false;
			this.txtOutput.Dock = DockStyle.Fill;
			this.txtOutput.Font = new Font("Courier New", 9F);
			this.txtOutput.Name = "txtOutput";
			this.txtOutput.TabIndex = 1;
			this.txtOutput.WordWrap = false;
			//
			// tabProjectFolder
			//
			this.tabProjectFolder.Controls.Add(this.historyList);
			this.tabProjectFolder.Controls.Add(this.pnlResults);
			this.tabProjectFolder.Controls.Add(this.browseConvertProgress);
			this.tabProjectFolder.Name = "tabProjectFolder";
			this.tabProjectFolder.Padding = new Padding(3);
			this.tabProjectFolder.Text = "Project / Folder";
			//
			// browseConvertProgress
			//
			this.browseConvertProgress.Dock = DockStyle.Top;
			this.browseConvertProgress.Name = "browseConvertProgress";
			this.browseConvertProgress.Size = new Size(746, 107);
			this.browseConvertProgress.TabIndex = 0;
			//
			// pnlResults
			//
			this.pnlResults.Controls.Add(this.cmdViewResults);
			this.pnlResults.Controls.Add(this.cmdViewLog);
			this.pnlResults.Dock = DockStyle.Top;
			this.pnlResults.Name = "pnlResults";
			this.pnlResults.Size = new Size(746, 30);
			this.pnlResults.TabIndex = 1;
			//
			// cmdViewLog
			//
			this.cmdViewLog.Location = new Point(3, 3);
			this.cmdViewLog.Name = "cmdViewLog";
			this.cmdViewLog.Size = new Size(200, 23);
			this.cmdViewLog.TabIndex = 0;
			this.cmdViewLog.Text = "&Notes, Warnings && Tasks...";
			//
			// cmdViewResults
			//
			this.cmdViewResults.Location = new Point(209, 3);
			this.cmdViewResults.Name = "cmdViewResults";
			this.cmdViewResults.Size = new Size(160, 23);
			this.cmdViewResults.TabIndex = 1;
			this.cmdViewResults.Text = "View &Target Folder...";
			//
			// historyList
			//
			this.historyList.Dock = DockStyle.Fill;
			this.historyList.Name = "historyList";
			this.historyList.TabIndex = 2;
			//
			// frmMain
			//
			this.AutoScaleMode = AutoScaleMode.None;
			this.ClientSize = new Size(760, 560);
			this.Controls.Add(this.tabMain);
			this.Controls.Add(this.menuAndToolbar);
			this.MinimumSize = new Size(640, 480);
			this.Name = "frmMain";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = Application.ProductName;
			this.Load += new EventHandler(frmMain_Load);
			this.FormClosing += new FormClosingEventHandler(frmMain_FormClosing);
			this.splitSnippet.Panel1.ResumeLayout(false);
			this.splitSnippet.Panel2.ResumeLayout(false);
			this.splitSnippet.ResumeLayout(false);
			this.pnlResults.ResumeLayout(false);
			this.tabSnippet.ResumeLayout(false);
			this.tabProjectFolder.ResumeLayout(false);
			this.tabMain.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
