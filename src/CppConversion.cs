/*
 * Saves converted C++ output, runs conversions chosen by command-line arguments, and exposes
 * target-mode state kept on the main form. SaveResults renames any existing output to a free .bak
 * name before writing. When output is not single-file, it reruns the conversion to get a header
 * and a separate member-definition .cpp. ProcessCommandLine drops an optional trailing switch and
 * a "cli" or "native" token, then picks a conversion by how many arguments remain. A single-file
 * conversion ends in SaveResults.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;

internal static class CppConversion
{
	internal static void SaveResults(string filePath, string sourceText, string resultText, bool singleFileOutput)
	{
		// Two-file output is set only by singleFileOutput being false, not by the target mode.
		var bNativeMode = !singleFileOutput;
		if (resultText.Trim().Length == 0)
		{
			AppUI.DisplayMessageBox("There are no conversion results to save at this time");
			return;
		}

		if (filePath.Length == 0)
		{
			// If the dialog is cancelled, the path stays empty and the method returns without
			// writing anything.
			if (bNativeMode)
				filePath = AppUI.SaveFileSelected("Save Results (to the selected .h file and a similarly named .cpp file)", "C++ Header Files (*.h)|*.h", ".h", FolderSettings.LastSaveFolder, "", AppUI.MainForm);
			else
			{
				filePath = AppUI.SaveFileSelected("Save " + App.ProductName + " Results", "C++ Header Files (*.h)|*.h|All Files (*.*)|*.*", ".h", FolderSettings.LastSaveFolder, "", AppUI.MainForm);
			}
			if (filePath.Length == 0)
				return;
		}
		// The existing file goes to "name.bak", or if that exists, to the first free "name.bakN"
		// counting from 1. For example, with x.h.bak and x.h.bak1 present, x.h moves to x.h.bak2.
		if (File.Exists(filePath))
		{
			if (!File.Exists(filePath + ".bak"))
				File.Move(filePath, filePath + ".bak");
			else
			{
				var iCounter = 1;
				while (File.Exists(filePath + ".bak" + iCounter.ToString()))
					iCounter++;
				File.Move(filePath, filePath + ".bak" + iCounter.ToString());
			}
		}
		FolderSettings.LastSaveFolder = Path.GetDirectoryName(filePath);
		var strHeaderResult = "";
		var strMemberDefSource = "";
		String strUpdatedHeaderResults;

		if (bNativeMode)
		{
			strUpdatedHeaderResults = FileHelper.LoadFileText(filePath);

			// The conversion runs again from sourceText rather than reusing resultText, and its
			// two outputs come back through the out parameters.
			CodeConverter.ConvertCSharpToCpp(sourceText, false, strUpdatedHeaderResults, "", true, out strHeaderResult, out strMemberDefSource);

			// The include line goes into the .cpp text only when a header was produced and a
			// HeaderInclude option is set.
			if (strHeaderResult.Length > 0 && ConversionOptions.HeaderInclude.Length > 0)
				strMemberDefSource = ConversionRunner.AddHeaderInclude(strMemberDefSource);
		}

		String strHeaderDataToWrite;

		// Single-file output writes the trimmed resultText with each "\n" replaced by
		// TextUtils.NewLine.
		if (bNativeMode)
			strHeaderDataToWrite = strHeaderResult;
		else
			strHeaderDataToWrite = resultText.Trim().Replace("\n", TextUtils.NewLine);


		FileHelper.WriteFile(filePath, strHeaderDataToWrite, new UTF8Encoding(ConversionOptions.EmitUtf8Bom));

		if (bNativeMode)
		{
			// The .cpp path drops the last two characters of the path, so "dir/Form.h" becomes
			// "dir/Form.cpp".
			var strCpp = filePath.Substring(0, filePath.Length - 2) + ".cpp";

			if (File.Exists(strCpp))
			{
				if (!File.Exists(strCpp + ".bak"))
					File.Move(strCpp, strCpp + ".bak");
				else
				{
					var iCounter = 1;
					while (File.Exists(strCpp + ".bak" + iCounter.ToString()))
						iCounter++;
					File.Move(strCpp, strCpp + ".bak" + iCounter.ToString());
				}
			}

			FileHelper.WriteFile(strCpp, strMemberDefSource, new UTF8Encoding(ConversionOptions.EmitUtf8Bom));
		}


		// In command-line mode, saving ends the run: it prints the completion message and exits.
		if (AppUI.CommandLineMode)
		{
			System.Console.WriteLine(Messages.ConversionComplete);
			AppUI.ExitApplication();
		}
	}
	internal static void ProcessCommandLine(String[] args, List<string> additionalFiles, List<string> excludedFiles, bool hasTrailingSwitch)
	{
		// i counts the arguments left after excluding a trailing switch.
		int i;
		if (hasTrailingSwitch)
			i = args.Length - 1;
		else
			i = args.Length;

		// The target token is taken from the end and removed from the count, so the checks below
		// see only path arguments.
		if (args[i - 1].Trim() == "cli")
		{
			AppUI.MainForm.TargetMode = CppTargetMode.CLI;
			AppUI.MainForm.UpdateTargetMode();
			i--;
		}
		else if (args[i - 1].Trim() == "native")
		{
			AppUI.MainForm.TargetMode = CppTargetMode.Native;
			AppUI.MainForm.UpdateTargetMode();
			i--;
		}

		// With two arguments, the first is tested in this order: project extension, existing
		// folder, existing file. The second argument is the output path.
		if (i == 2)
		{
			if (TextUtils.HasExtension(args[0].Trim(), App.ProjectFileExtensions, false, false))
			{
				var strFileInProject = Path.GetFullPath(args[0].Trim());
				var strCSharpfile = Path.GetFullPath(args[1].Trim());

				AppUI.MainForm.ProjectFilePath = strFileInProject;
				AppUI.MainForm.OutputPath = strCSharpfile;

				var strErrors = "";
				ConversionRunner.ConvertProject(strFileInProject, strCSharpfile, false, new List<string>(), new List<string>(), ref strErrors);
				return;
			}
			else if (Directory.Exists(args[0].Trim()))
			{
				var strInputDirectoryPath = Path.GetFullPath(args[0].Trim());
				var strOutputFilePath = Path.GetFullPath(args[1].Trim());


				AppUI.MainForm.InputFolderPath = strInputDirectoryPath;
				AppUI.MainForm.OutputPath = strOutputFilePath;

				var strErrors = "";
				ConversionRunner.ConvertFolder(strInputDirectoryPath, strOutputFilePath, new List<string>(), new List<string>(), ref strErrors);

				return;
			}
			else if (File.Exists(args[0].Trim()))
			{
				var strInputCFileName = Path.GetFullPath(args[0].Trim());
				var strCSharpOutputFilename = Path.GetFullPath(args[1].Trim());

				FolderSettings.LastInputFolder = Path.GetDirectoryName(strInputCFileName);

				String strUpdatedCSharpFile;
				FileHelper.ReadFile(strInputCFileName, out strUpdatedCSharpFile);
				AppUI.MainForm.SourceText = strUpdatedCSharpFile;

				ConversionRunner.ConvertFile(strInputCFileName, false);
				// Saves whatever the conversion left in the main form's source and result text.
				SaveResults(strCSharpOutputFilename, AppUI.MainForm.SourceText, AppUI.MainForm.ResultText, AppUI.MainForm.SingleFileOutput);

				return;
			}
		}
		else if (i == 1)
		{
			var strInputCFilename = args[0].Trim();
			// A lone project path is only loaded into the form, and command-line mode is turned
			// off. Any other single argument is treated as a project-group name.
			if (StringUtils.EndsWithIgnoreCase(strInputCFilename, App.ProjectFileExtensions))
			{
				AppUI.MainForm.ProjectFilePath = Path.GetFullPath(strInputCFilename);
				AppUI.CommandLineMode = false;
				return;
			}
			else
			{
				var strProjectGroup = strInputCFilename;
				if (DorbevoSettings.ProjectGroupExists(strProjectGroup))
				{
					var strErrors = "";
					ConversionRunner.ConvertProjectGroup(strProjectGroup, new List<string>(), new List<string>(), ref strErrors);
					return;
				}
				else
					AppUI.DisplayToMessageBoxOrConsole("The project group specified does not exist.");
			}
		}
	}
	/// <summary>
	/// If source text is present, it is converted again, so the shown results match the current
	/// source even when the run converted nothing.
	/// </summary>
	internal static void OnConversionFinished()
	{
		ProgressDisplay.Close();

		/* we do this because it may have finished without doing any conversion (in which case the
		* member definition source and errors should be cleared, etc.) */
		if (AppUI.MainForm.SourceText.Length > 0)
			ConversionRunner.ConvertFile("", true);
	}

	internal static void RefreshResults()
	{
		if (AppUI.MainForm.SourceText.Length > 0)
			ConversionRunner.ConvertFile("", true);
	}

	internal static bool SingleFileOutput { get => AppUI.MainForm.SingleFileOutput; set => AppUI.MainForm.SingleFileOutput = value; }

	internal static CppTargetMode TargetMode { get => AppUI.MainForm.TargetMode; set => AppUI.MainForm.TargetMode = value; }

	internal static bool IsNativeMode => AppUI.MainForm.TargetMode == CppTargetMode.Native;
	internal static bool IsCliMode => AppUI.MainForm.TargetMode == CppTargetMode.CLI;
	/// <summary>
	/// The scan looks for .h files ending in "." plus the culture's language code plus ".h".
	/// Exactly one match sets resXFilePath to that name with .resx, so with code "fr", "Form.fr.h"
	/// gives "Form.fr.resx". No match or more than one match leaves resXFilePath unchanged.
	/// </summary>
	internal static void FindResourceFile(string folderPath, string culture, ref string resXFilePath)
	{
		var files = Directory.GetFiles(folderPath, "*.h");
		if (files != null)
		{
			var strCandidateResXFilePath = "";
			var strLanguage = FileHelper.GetLanguageCode(culture);

			for (var i = 0; i < files.Length; i++)
			{
				if (StringUtils.EndsWithIgnoreCase(files[i], "." + strLanguage + ".h"))
				{
					if (strCandidateResXFilePath.Length > 0)
					{
						// A second match clears the candidate and stops the scan.
						strCandidateResXFilePath = "";
						break;
					}
					else
						strCandidateResXFilePath = files[i].Substring(0, files[i].Length - ".h".Length) + ".resx";
				}
			}

			if (strCandidateResXFilePath.Length > 0)
				resXFilePath = strCandidateResXFilePath;
		}
	}
}
