/*
 * Provides the source and target path row, the Convert/Cancel button and the progress area for a
 * conversion run. Initialize sets the captions and the mode, then hides the progress area. The
 * browse buttons open a file or folder dialog depending on the mode. Each dialog starts from the
 * typed path, then from the folder remembered by HistoryManager, then from nothing. The host
 * drives progress through ShowProgressBar, ShowProgressStatus and the exposed bar and labels. It
 * sets ConvertPhase, which the button reports back through ConvertClick, so one button both starts
 * and cancels.
 */
using System;
using System.IO;
using System.Windows.Forms;
using CodeType = CodeLanguage;
using ConversionSpecs = CSharpSource;

internal partial class ctlBrowseConvertProgress : System.Windows.Forms.UserControl
{
	bool noConvertYet = true;
	/// <summary>
	/// Reported by the Convert button through ConvertClick; its setter also switches the button
	/// caption.
	/// </summary>
	private ConvertPhase convertPhase;
	/// <summary>
	/// Write-only from outside; the two browse handlers are its only readers here.
	/// </summary>
	private ConvertMode _myConvertMode = ConvertMode.FolderSource;

	public event ConvertClickDelegate ConvertClick;
	public delegate void ConvertClickDelegate(ConvertPhase ConvertPhase);

	public ctlBrowseConvertProgress()
	{
		InitializeComponent();
	}

	public void Initialize(ConvertMode convertMode, string sourceName, string targetLanguageName)
	{
		this.noConvertYet = true;

		// For targets other than C++, trailing dots are dropped from the captions, so "&Browse..."
		// becomes "&Browse".
		if (ConversionSpecs.TargetCodeType != CodeType.CPlusCode)
		{
			this.cmdSourceBrowse.Text = this.cmdSourceBrowse.Text.TrimEnd('.');
			this.cmdTargetBrowse.Text = this.cmdTargetBrowse.Text.TrimEnd('.');
		}

		this.lblSource.Text = sourceName;
		this.lblTarget.Text = targetLanguageName;
		// Progress is hidden and the status is cleared on every Initialize, so a previous run's
		// status does not remain visible.
		ConvertMode = convertMode;
		this.InitializeProgress();
	}

	public ConvertMode ConvertMode
	{
		set
		{
			this._myConvertMode = value;
		}
	}

	public string LabelSource
	{
		set
		{
			this.lblSource.Text = value;
		}
	}

	private void cmdSourceBrowse_Click(object sender, EventArgs e)
	{
		string fileOrFolderName = this.txtSource.Text.Trim();
		if (this._myConvertMode == ConvertMode.ProjectSource)
		{
			OpenFileDialog fd = new OpenFileDialog();
			// The order of preference is: an existing typed file is preselected, then an existing
			// typed folder, then the remembered project folder, otherwise an empty start.
			if (fileOrFolderName.Length > 0 && File.Exists(fileOrFolderName))
			{
				fd.FileName = fileOrFolderName;
			}
			else if (fileOrFolderName.Length > 0 && Directory.Exists(fileOrFolderName))
			{
				fd.InitialDirectory = fileOrFolderName;
			}
			else if (HistoryManager.LastDorbevoProjectFolder.Length > 0 && Directory.Exists(HistoryManager.LastDorbevoProjectFolder))
			{
				fd.InitialDirectory = HistoryManager.LastDorbevoProjectFolder;
			}
			else
			{
				fd.InitialDirectory = "";
			}
			// The patterns "*.vb*proj" and "*.cs*proj" accept any extension that starts with vb or
			// cs and ends with proj. Other source types leave the filter and title unset.
			if (ConversionSpecs.SourceCodeType == CodeType.VBCode)
			{
				fd.DefaultExt = ".vbproj";
				fd.Filter = "VB Project Files (*.vbproj)|*.vb*proj";
				fd.Title = "Select the VB Project File";
			}
			else if (ConversionSpecs.SourceCodeType == CodeType.CSharpCode)
			{
				fd.DefaultExt = ".csproj";
				fd.Filter = "C# Project Files (*.csproj)|*.cs*proj";
				fd.Title = "Select the C# Project File";
			}

			fd.RestoreDirectory = true;
			fd.CheckFileExists = true;
			fd.CheckPathExists = true;
			fd.AddExtension = true;

			if (fd.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
			{
				this.txtSource.Text = fd.FileName;
			}
		}
		else
		{
			// In folder mode a file path in the box is ignored. Only an existing folder, the last
			// source folder or an empty path is used as the start.
			string initialPath;
			if (fileOrFolderName.Length > 0 && Directory.Exists(fileOrFolderName))
			{
				initialPath = fileOrFolderName;
			}
			else if (HistoryManager.LastSourceFolder.Length > 0 && Directory.Exists(HistoryManager.LastSourceFolder))
			{
				initialPath = HistoryManager.LastSourceFolder;
			}
			else
			{
				initialPath = "";
			}

			FolderBrowserDialog fbd = new FolderBrowserDialog();
			// No new-folder button here, since the source must already exist.
			fbd.ShowNewFolderButton = false;
			fbd.SelectedPath = initialPath;
			fbd.Description = "Select the " + ConversionSpecs.SourceLanguageName + " source folder";
			if (fbd.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
			{
				this.txtSource.Text = fbd.SelectedPath;
			}
		}
	}

	/// <summary>
	/// Both branches pick the start folder the same way and allow creating folders; only the
	/// description differs, saying project or files.
	/// </summary>
	private void cmdTargetBrowse_Click(object sender, EventArgs e)
	{
		FolderBrowserDialog fbd = new FolderBrowserDialog();
		string fileOrFolderName = this.txtTarget.Text.Trim();
		if (this._myConvertMode == ConvertMode.ProjectSource)
		{
			string initialPath;
			if (fileOrFolderName.Length > 0 && Directory.Exists(fileOrFolderName))
			{
				initialPath = fileOrFolderName;
			}
			else if (HistoryManager.LastTargetFolder.Length > 0 && Directory.Exists(HistoryManager.LastTargetFolder))
			{
				initialPath = HistoryManager.LastTargetFolder;
			}
			else
			{
				initialPath = "";
			}
			fbd.ShowNewFolderButton = true;
			fbd.SelectedPath = initialPath;
			fbd.Description = "Select the location for the converted " + ConversionSpecs.TargetLanguageName + " project";

			if (fbd.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
			{
				this.txtTarget.Text = fbd.SelectedPath;
			}
		}
		else
		{
			string initialPath;
			if (fileOrFolderName.Length > 0 && Directory.Exists(fileOrFolderName))
			{
				initialPath = fileOrFolderName;
			}
			else if (HistoryManager.LastTargetFolder.Length > 0 && Directory.Exists(HistoryManager.LastTargetFolder))
			{
				initialPath = HistoryManager.LastTargetFolder;
			}
			else
			{
				initialPath = "";
			}
			fbd.ShowNewFolderButton = true;
			fbd.SelectedPath = initialPath;
			fbd.Description = "Select the location for the converted " + ConversionSpecs.TargetLanguageName + " files";

			if (fbd.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
			{
				this.txtTarget.Text = fbd.SelectedPath;
			}
		}
	}

	/// <summary>
	/// The control does not decide between starting and cancelling; it hands the current phase to
	/// the host.
	/// </summary>
	private void cmdConvert_Click(object sender, EventArgs e)
	{
		this.ConvertClick(this.convertPhase);
	}

	public void InitializeProgress()
	{
		this.prgProgress.Visible = false;
		this.lblProgress.Visible = false;
		this.lblStatus.Visible = false;
		this.lblStatus.Text = "";
	}

	public void ShowProgressBar()
	{
		this.prgProgress.Visible = true;
		this.lblProgress.Visible = true;
		this.lblProgress.Refresh();
		this.lblStatus.Visible = true;
	}

	/// <summary>
	/// Resets the bar to the range 0..maximum with value 0. DoEvents then processes queued
	/// messages, so the repaint and any pending click happen before the host continues its work.
	/// </summary>
	public void ShowProgressStatus(int maximum)
	{
		this.prgProgress.Maximum = maximum;
		this.prgProgress.Minimum = 0;
		this.prgProgress.Value = 0;
		this.prgProgress.Refresh();
		System.Windows.Forms.Application.DoEvents();
	}

	public ConvertPhase ConvertPhase
	{
		get
		{
			return this.convertPhase;
		}

		// Only BeginConverting shows "Con&vert"; every other phase shows "Cancel".
		set
		{
			this.convertPhase = value;
			if (this.convertPhase == ConvertPhase.BeginConverting)
			{
				this.cmdConvert.Text = "Con&vert";
			}
			else
			{
				this.cmdConvert.Text = "Cancel";
			}
		}
	}

	public bool ConvertEnabled
	{
		set
		{
			this.cmdConvert.Enabled = value;
		}
	}

	public void SetFocusSourceFolder()
	{
		this.txtSource.Focus();
	}

	public void SetFocusTargetFolder()
	{
		this.txtTarget.Focus();
	}

	public void ClearSourceTarget()
	{
		this.txtSource.Text = "";
		this.txtTarget.Text = "";
	}

	/// <summary>
	/// The getter trims surrounding spaces, but the setter stores the value unchanged.
	/// </summary>
	public string SourceFolder
	{
		get
		{
			return this.txtSource.Text.Trim();
		}

		set
		{
			this.txtSource.Text = value;
		}
	}

	public string TargetFolder
	{
		get
		{
			return this.txtTarget.Text.Trim();
		}

		set
		{
			this.txtTarget.Text = value;
		}
	}

	public ProgressBar Progress
	{
		get
		{
			return this.prgProgress;
		}
	}

	public Label ProgressLabel
	{
		get
		{
			return this.lblProgress;
		}
	}

	public Label StatusLabel
	{
		get
		{
			return this.lblStatus;
		}
	}

	/// <summary>
	/// Selecting all text on entry lets typing replace the whole path.
	/// </summary>
	private void txtSource_GotFocus(object sender, EventArgs e)
	{
		this.txtSource.SelectAll();
	}

	private void txtTarget_GotFocus(object sender, EventArgs e)
	{
		this.txtTarget.SelectAll();
	}

	/// <summary>
	/// Fills an empty target from a non-empty source. For an existing .vbproj, .csproj or .sln file
	/// it uses the file's folder plus " - " and the target language name. For example,
	/// C:\Work\App\App.csproj with target C++ gives "C:\Work\App - C++". An existing folder gets
	/// the suffix directly; anything else leaves the box empty.
	/// </summary>
	private void txtTarget_DoubleClick(object sender, EventArgs e)
	{
		if (this.txtTarget.Text.Trim().Length == 0 && this.txtSource.Text.Trim().Length > 0)
		{
			string sourceFolder = this.txtSource.Text.Trim();
			if (StringFunctions.EndsWithText(sourceFolder, ".vbproj", true, false) || StringFunctions.EndsWithText(sourceFolder, ".csproj", true, false) || StringFunctions.EndsWithText(sourceFolder, ".sln", true, false))
			{
				string file = sourceFolder;
				if (File.Exists(file))
				{
					this.txtTarget.Text = Path.GetDirectoryName(file) + " - " + ConversionSpecs.TargetLanguageName;
				}
			}
			else if (Directory.Exists(sourceFolder))
			{
				this.txtTarget.Text = sourceFolder + " - " + ConversionSpecs.TargetLanguageName;
			}
		}
	}
}
