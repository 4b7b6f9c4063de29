using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using CS_ToCPPConverter;
using Language;

namespace cs2cpp
{
	/// <summary>
	/// The main window's conversions of files: Insert File (a C# file converted into the snippet
	/// boxes), Save (the converted code as a .h and .cpp pair), and the Convert button of the
	/// Project / Folder tab, which converts a C# project or a folder of C# files into the target
	/// folder. The converted files are then shown side by side with their sources.
	/// </summary>
	internal partial class frmMain
	{
		/// <summary>
		/// What the source field of the Project / Folder tab holds: set by Convert Project... and
		/// Convert Folder...; a source that names a project file is always converted as a project.
		/// </summary>
		private ConvertMode driverSourceMode = ConvertMode.ProjectSource;

		/// <summary>
		/// Called once by the constructor: subscribes the conversion commands of the menu, the
		/// toolbar and the Project / Folder tab.
		/// </summary>
		private void InitializeDrivers()
		{
			ConversionController.Initialize(this, menuAndToolbar, browseConvertProgress, this);

			menuAndToolbar.ConvertProjectClicked += delegate { driverSourceMode = ConvertMode.ProjectSource; };
			menuAndToolbar.ConvertFolderClicked += delegate { driverSourceMode = ConvertMode.FolderSource; };
			menuAndToolbar.QuickFolderConvertClicked += QuickFolderConvert;
			browseConvertProgress.ConvertClick += ConvertSourceClicked;
			browseConvertProgress.ConvertEnabled = true;
		}

		/// <summary>
		/// The bar and the line under it of the Project / Folder tab, which the conversion passes
		/// move file by file.
		/// </summary>
		internal ProgressBar Progress
		{
			get
			{
				return browseConvertProgress.Progress;
			}
		}

		internal Label StatusLabel
		{
			get
			{
				return browseConvertProgress.StatusLabel;
			}
		}

		/// <summary>
		/// Insert File: a C# file chosen by the user is loaded into the input box and converted.
		/// </summary>
		private void InsertAndConvertFile()
		{
			ConversionController.ConvertFile();
			FocusInputCode();
		}

		/// <summary>
		/// Save: asks for a .h file and writes the converted code there and, with separate .h and
		/// .cpp files chosen, its .cpp part beside it; files already there are kept as .bak files.
		/// </summary>
		private void SaveConvertedCode()
		{
			CppConversionHelper.SaveResults("", InputCode, ResultText, SingleFileOutput);
		}

		/// <summary>
		/// The Convert button of the Project / Folder tab: converts the project or folder in the
		/// source field into the target folder; while a conversion runs the button is Cancel.
		/// </summary>
		private void ConvertSourceClicked(ConvertPhase phase)
		{
			if (phase == ConvertPhase.Converting)
			{
				App.CancelRequested = true;
				return;
			}
			string source = browseConvertProgress.SourceFolder;
			string target = browseConvertProgress.TargetFolder;
			if (StringFunctions.EndsWithText(source, CSharpSource.ProjectFileExtension, true, false) || (driverSourceMode == ConvertMode.ProjectSource && !Directory.Exists(source)))
				ConvertFile(source, target);
			else
				ConvertFolder(source, target);
		}

		/// <summary>
		/// Quick Folder Convert: the folder conversion of the Project / Folder tab, started at once
		/// when a source folder is already filled in.
		/// </summary>
		private void QuickFolderConvert()
		{
			driverSourceMode = ConvertMode.FolderSource;
			InputFolderPath = browseConvertProgress.SourceFolder;
			tabMain.SelectedTab = tabProjectFolder;
			if (browseConvertProgress.SourceFolder.Length == 0)
			{
				FocusSourceFolder();
				return;
			}
			ConvertFolder(browseConvertProgress.SourceFolder, browseConvertProgress.TargetFolder);
		}

		/// <summary>
		/// Converts a C# project into targetFolder, with the project's other files copied there
		/// (also the command line's "project target" form).
		/// </summary>
		internal void ConvertFile(string projectFile, string targetFolder)
		{
			ProjectPath = projectFile;
			TargetPath = targetFolder;
			List<string> sourceFiles = new List<string>();
			List<string> convertedFiles = new List<string>();
			string lastTargetFolder = "";
			RunConversion(targetFolder, delegate { Conversions.ConvertProject(projectFile, targetFolder, false, sourceFiles, convertedFiles, ref lastTargetFolder); });
			ShowConvertedFiles(sourceFiles, convertedFiles);
		}

		/// <summary>
		/// Converts the C# files of a folder and its subfolders into targetFolder, keeping the
		/// folder layout.
		/// </summary>
		internal void ConvertFolder(string sourceFolder, string targetFolder)
		{
			InputFolderPath = sourceFolder;
			TargetPath = targetFolder;
			List<string> sourceFiles = new List<string>();
			List<string> convertedFiles = new List<string>();
			string lastTargetFolder = "";
			RunConversion(targetFolder, delegate { Conversions.ConvertSourceFolder(sourceFolder, targetFolder, sourceFiles, convertedFiles, ref lastTargetFolder); });
			ShowConvertedFiles(sourceFiles, convertedFiles);
		}

		/// <summary>
		/// Runs a conversion of the Project / Folder tab; a target folder that cannot be written
		/// is reported instead of ending the program, and fails a command-line run.
		/// </summary>
		private void RunConversion(string targetFolder, MethodInvoker conversion)
		{
			tabMain.SelectedTab = tabProjectFolder;
			try
			{
				conversion();
			}
			catch (Exception ex)
			{
				if (!(ex is IOException || ex is UnauthorizedAccessException))
					throw;
				AppUI.DisplayToMessageBoxOrConsole("The target folder " + targetFolder + " could not be written: " + ex.Message);
				if (AppUI.IsConsoleMode)
					AppUI.SetErrorExitCode();
			}
			finally
			{
				App.CancelRequested = false;
				EndProgress();
			}
			historyList.ShowMyConversionHistory();
		}

		/// <summary>
		/// The program's viewer of converted code: each source file beside the files converted from
		/// it. Nothing is shown when no file was converted, or in a command-line run.
		/// </summary>
		private void ShowConvertedFiles(List<string> sourceFiles, List<string> convertedFiles)
		{
			if (convertedFiles.Count == 0 || AppUI.IsConsoleMode || _g20._g26)
				return;
			ViewResultsEnabled = true;
			new frmNonSyncCompare(this, sourceFiles, convertedFiles, false, false).Dispose();
		}
	}
}
