using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace cs2cpp
{
	/// <summary>
	/// The main window's part in the edition (registration and the upgrade notice) and in a
	/// command-line run.
	/// </summary>
	internal partial class frmMain
	{
		/// <summary>
		/// Subscribes to Help > Enter Registration Code... (Updates... and Order... are handled by the
		/// menu control itself through _g20) and lets _g20 show the upgrade notice, when one is due,
		/// once the window is shown.
		/// </summary>
		private void InitializeEdition()
		{
			menuAndToolbar.RegisterClicked += EnterRegistrationCode;
			Shown += delegate { _g20._g47(); };
		}

		/// <summary>
		/// The Order or Enter Code dialog: its link opens the order page, its "..." button asks for
		/// a registration code, which _g20 checks.
		/// </summary>
		private void EnterRegistrationCode()
		{
			bool registered;
			new frmOrderOrEnterCode(out registered).Dispose();
		}

		/// <summary>
		/// Runs a command line on this window, which is created but not shown, through
		/// Language.ConversionController.ProcessCommandLine (the forms it takes: see there; a last
		/// *.DAT argument is a settings backup imported first). Console mode must be set. Returns
		/// true when the window is to be shown afterwards: one argument naming a project file only
		/// loads it into the window and leaves console mode. A failure sets a non-zero exit code.
		/// </summary>
		internal bool RunCommandLine(string[] args)
		{
			Language.ConversionController.Initialize(this, menuAndToolbar, browseConvertProgress, this);
			List<string> convertedFiles = new List<string>();
			// ProcessCommandLine calls its second list the problem files, but the drivers it hands
			// it to (ConvertHandler.Convert for a folder, Conversions.ConvertProjectGroup) fill it
			// with the .h and .cpp files they wrote.
			List<string> writtenFiles = new List<string>();
			string lastDestinationFolder = "";
			DateTime start = DateTime.UtcNow;
			Language.ConversionController.ProcessCommandLine(args, convertedFiles, writtenFiles, ref lastDestinationFolder);
			if (!_g20._g26)
				return true;
			if (!CommandLineSucceeded(args, start, writtenFiles))
				AppUI.SetErrorExitCode();
			return false;
		}

		/// <summary>
		/// What the command line was to produce, looked at after the run. A single source file
		/// succeeds when its output file was written in this run; a folder when files were written
		/// (a refused or empty folder writes none); a project group when it exists. The project
		/// conversion reports its own failures (AppUI.SetErrorExitCode); a missing project file, which
		/// it only reports, fails. A source that does not exist, or arguments of no known form, fail
		/// with a message.
		/// </summary>
		private static bool CommandLineSucceeded(string[] args, DateTime start, List<string> writtenFiles)
		{
			List<string> words = new List<string>(args);
			if (words.Count > 1 && words[words.Count - 1].Trim().ToUpper().EndsWith(".DAT"))
				words.RemoveAt(words.Count - 1);
			if (words.Count == 1)
			{
				return DorbevoSettings.ProjectGroupExists(words[0].Trim());
			}
			if (words.Count == 2 || words.Count == 3)
			{
				string source = words[0].Trim();
				string target = words[1].Trim();
				if (source.EndsWith(CSharpSource.ProjectFileExtension, StringComparison.OrdinalIgnoreCase))
					return File.Exists(source);
				if (Directory.Exists(source))
					return writtenFiles.Count > 0;
				if (File.Exists(source))
					return File.Exists(target) && File.GetLastWriteTimeUtc(target) >= start.AddSeconds(-2);
				_g20._g28("The source file or folder " + source + " could not be found.");
				return false;
			}
			_g20._g28("Usage: " + Path.GetFileName(Application.ExecutablePath) + " <source file> <output file> | <source folder> <output folder> | <project file> <output folder> [cli|cx|native] [settings backup .dat]" + Environment.NewLine + "   or: " + Path.GetFileName(Application.ExecutablePath) + " <project file> | <project group> [settings backup .dat]");
			return false;
		}
	}
}
