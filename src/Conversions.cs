/*
 * Runs the converter's entry points for a pasted snippet, a folder of source files, a single
 * project file or a project group. Each entry point checks its input, disables the matching
 * controls, hands the work to ConversionPasses or ConvertHandler, and reports the result in a
 * message box, the log or the console. Runs share two pieces of static state: App.CancelRequested,
 * and the interrupted-statement record that SetInterruptedStatement fills and
 * ReportInterruptedStatement shows and clears. ConvertCommentedCode re-converts code kept inside
 * tagged comment blocks of the output. ReferencedProjectsMarker keeps marker lists per type name;
 * RegisterType must come before AddMarker, because markers for unregistered names are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using CSToCPlusPlus;
using LanguageSettings = CSharpSource;
using CodeType = CodeLanguage;
using StringHelper = StringFunctions;
using FoldersWithExcludedProjects = _g20._g41;

/// <summary>
/// Holds one interrupted statement at a time in static fields; a second SetInterruptedStatement
/// before a report overwrites the first.
/// </summary>
internal static class Conversions
{
	/// <summary>
	/// Sentinel that ConvertCommentedCode writes over each line it has consumed and then skips, so
	/// an output line whose whole text equals it is dropped as well.
	/// </summary>
	private const string IgnoredLine = "ignore";

	/// <summary>
	/// A missing directory only gets a message. For C++ source the .h files are collected before
	/// the .cpp files; otherwise only files with the header extension are collected. The compare
	/// form gets an empty first list and the found files, and it is disposed as soon as it is
	/// constructed, without being shown.
	/// </summary>
	internal static void ConvertFolder(string path)
	{
		if (Directory.Exists(path))
		{
			// Paired with the Remove in the finally block, so the cursor comes back even if the
			// file search or the form throws.
			WaitCursor.Add();

			try
			{
				List<string> fileUrls = new List<string>();

				if (LanguageSettings.SourceCodeType == CodeType.CPlusCode)
				{
					FileHelper.FindFiles(path, "*.h", fileUrls);
					FileHelper.FindFiles(path, "*.cpp", fileUrls);
				}
				else
				{
					FileHelper.FindFiles(path, "*" + LanguageSettings.HeaderFileExtension, fileUrls);
				}

				new frmNonSyncCompare(AppUI.MainForm, new List<string>(), fileUrls, false, false).Dispose();
			}
			finally
			{
				WaitCursor.Remove();
			}
		}
		else
		{
			AppUI.DisplayMessageBox("The path " + path + " could not be found.");
		}
	}

	/// <summary>
	/// updateOutputContents only decides whether empty input prompts the user; with false, empty
	/// input returns silently and the output box is left as it was.
	/// </summary>
	internal static void ConvertSnippet(bool updateOutputContents)
	{
		if (ConvertHandler.CheckIfConversionInProgress)
			return;

		// Input made only of whitespace counts as empty.
		if (AppUI.MainForm.InputCode.Trim().Length == 0)
		{
			if (updateOutputContents)
			{
				AppUI.DisplayMessageBox("Enter some " + LanguageSettings.SourceLanguageName + " code to convert.");
				AppUI.MainForm.FocusInputCode();
			}
			return;
		}

		if (!AppUI.IsConsoleMode)
			AppUI.MainForm.SnippetControlsEnabled = false;

		try
		{
			// Conversion state is reset before every snippet run.
			ConversionSupport.ResetAll();

			string outputCode, outputCodeCpp;
			// The fifth argument asks for separate .cpp output unless single-file output is
			// selected.
			ConversionPasses.ConvertSource(AppUI.MainForm.InputCode, false, "", "", !AppUI.MainForm.SingleFileOutput, out outputCode, out outputCodeCpp);

			if (outputCode.Length > 0)
			{
				// Only the main (.h) output goes through the comment-tag pass; outputCodeCpp is
				// shown as the passes produced it.
				if (OptionsManager.CommentTag.Length > 0)
					outputCode = ConvertCommentedCode(outputCode);

				// If the .cpp part is blank, the output is shown without the two section headers,
				// even when split output is selected.
				if (AppUI.MainForm.SingleFileOutput || outputCodeCpp.Trim().Length == 0)
				{
					AppUI.MainForm.SetOutputCode(outputCode);
				}
				else
				{
					AppUI.MainForm.SetOutputCode("//.h file code:" + StringHelper.NewLine + StringHelper.NewLine + outputCode + StringHelper.NewLine + StringHelper.NewLine + "//.cpp file code:" + StringHelper.NewLine + StringHelper.NewLine + outputCodeCpp);
				}
			}
			else
			{
				AppUI.MainForm.SetOutputCode("");
			}
		}
		finally
		{
			if (!AppUI.IsConsoleMode)
				AppUI.MainForm.SnippetControlsEnabled = true;
		}
	}

	/// <summary>
	/// sourceFolder is a project file path here: it is checked with File.Exists, and its directory
	/// becomes the default source folder. ConvertHandler.Convert fills the two lists after they are
	/// cleared. lastConvertedDestinationFolder is set before converting, so it changes even when
	/// the run is cancelled or interrupted.
	/// </summary>
	internal static void ConvertProject(string sourceFolder, string destinationFolder, bool convertSilently, List<string> allCsFileUrls, List<string> finalConvertedFileUrls, ref string lastConvertedDestinationFolder)
	{
		if (ConvertHandler.CheckIfConversionInProgress)
			return;

		if (sourceFolder.Length == 0)
		{
			if (AppUI.IsConsoleMode)
				Console.WriteLine("A " + LanguageSettings.SourceLanguageName + " project was not specified.");
			else
			{
				AppUI.DisplayMessageBox("Select a " + LanguageSettings.SourceLanguageName + " project to convert.");
				AppUI.MainForm.FocusProjectFile();
			}
			return;
		}

		if (!File.Exists(sourceFolder))
		{
			if (AppUI.IsConsoleMode)
				Console.WriteLine("The " + LanguageSettings.SourceLanguageName + " project specified could not be found.  The project specified was " + sourceFolder + ".");
			else
			{
				AppUI.DisplayMessageBox("The " + LanguageSettings.SourceLanguageName + " project specified does not exist.");
				AppUI.MainForm.FocusProjectFile();
			}
			return;
		}

		string defaultCsSourceFolder = Path.GetDirectoryName(sourceFolder);

		// The destination is validated against the project's directory, not against the project
		// file path.
		if (!FileHelper.ValidateTargetFolder(destinationFolder, defaultCsSourceFolder))
		{
			AppUI.MainForm.FocusDestinationFolder();
			return;
		}

		if (!AppUI.IsConsoleMode)
			AppUI.MainForm.ProjectControlsEnabled = false;

		try
		{
			AppUI.MainForm.ViewLogEnabled = false;

			lastConvertedDestinationFolder = destinationFolder;

			int sourceFileConversionsWithCompleteFailure;

			// Start tick for ShowCompletion's elapsed-time report.
			int startTime = System.Environment.TickCount;

			ConverterWarningsNotes.ResetCounts();
			allCsFileUrls.Clear();
			finalConvertedFileUrls.Clear();
			int linesConverted;
			AppUI.MainForm.StartProgress(0);
			// The converter also runs silently in console mode, even when the caller did not ask
			// for silence.
			ConvertHandler.Convert(defaultCsSourceFolder, sourceFolder, destinationFolder, AppUI.MainForm.Progress, AppUI.MainForm.StatusLabel, out linesConverted, convertSilently || AppUI.IsConsoleMode, allCsFileUrls, finalConvertedFileUrls, !AppUI.MainForm.SingleFileOutput);
			AppUI.MainForm.EndProgress();
			// The passes count the lines they convert, not failed files: a run that converted no
			// line (refused by the Free Edition limit, or cancelled) has failed for all its files.
			sourceFileConversionsWithCompleteFailure = linesConverted > 0 ? 0 : allCsFileUrls.Count;

			// Cancellation is checked before the interrupted statement, and the completion report
			// comes only when neither happened.
			if (App.CancelRequested)
			{
				AppUI.DisplayMessageBox("The project conversion was cancelled.");
				return;
			}

			if (HasInterruptedStatement)
			{
				ReportInterruptedStatement();
				return;
			}

			if (!convertSilently)
				AppUI.MainForm.ShowCompletion(startTime, sourceFileConversionsWithCompleteFailure);

			// With no failed files the method ends here, so the log stays disabled.
			if (sourceFileConversionsWithCompleteFailure <= 0)
				return;

			if (AppUI.IsConsoleMode && !convertSilently)
			{
				Console.WriteLine(ConverterWarningsNotes.Done);
				AppUI.SetErrorExitCode();
			}
			else if (!convertSilently)
			{
				AppUI.MainForm.ShowLog();
				AppUI.MainForm.ViewLogEnabled = true;
			}
		}
		finally
		{
			// The cancel flag is cleared on every exit path, including early returns, so the next
			// conversion does not start already cancelled; inside a group (converted silently) it
			// is left set so ConvertProjectGroup can see a cancelled project and clear it itself.
			if (!convertSilently)
				App.CancelRequested = false;
			if (!AppUI.IsConsoleMode)
				AppUI.MainForm.ProjectControlsEnabled = true;
		}
	}

	/// <summary>
	/// Unlike ConvertProject, this finds the source files itself. It then checks the edition
	/// limits, mirrors the folder tree, converts, records history and can copy the other files
	/// across.
	/// </summary>
	internal static void ConvertSourceFolder(string sourceFolder, string destinationFolder, List<string> allCsFileUrls, List<string> finalConvertedFileUrls, ref string lastConvertedDestinationFolder)
	{
		if (ConvertHandler.CheckIfConversionInProgress)
			return;

		if (sourceFolder.Length == 0)
		{
			if (AppUI.IsConsoleMode)
				Console.WriteLine("A folder was not specified for the " + LanguageSettings.SourceLanguageName + " source files.");
			else
			{
				AppUI.DisplayMessageBox("Select a folder for the " + LanguageSettings.SourceLanguageName + " source files.");
				AppUI.MainForm.FocusSourceFolder();
			}
			return;
		}

		if (!Directory.Exists(sourceFolder))
		{
			if (AppUI.IsConsoleMode)
				Console.WriteLine("The " + LanguageSettings.SourceLanguageName + " source folder specified could not be found.  The source specified was " + sourceFolder + ".");
			else
			{
				AppUI.DisplayMessageBox("The " + LanguageSettings.SourceLanguageName + " source folder specified could not be found.");
				AppUI.MainForm.FocusSourceFolder();
			}
			return;
		}

		if (!FileHelper.ValidateTargetFolder(destinationFolder, sourceFolder))
		{
			AppUI.MainForm.FocusDestinationFolder();
			return;
		}

		if (!AppUI.IsConsoleMode)
			AppUI.MainForm.FolderControlsEnabled = false;
		if (!AppUI.IsConsoleMode)
			WaitCursor.Add();

		// The lists are cleared before the try block, so they are already empty when the no-files
		// check returns early.
		allCsFileUrls.Clear();
		finalConvertedFileUrls.Clear();

		try
		{
			AppUI.MainForm.ViewLogEnabled = false;

			lastConvertedDestinationFolder = destinationFolder;

			int startTime = System.Environment.TickCount;

			ConverterWarningsNotes.ResetCounts();
			ConversionSupport.ResetAll();

			HistoryManager.LastTargetFolder = destinationFolder;
			HistoryManager.LastSourceFolder = sourceFolder;

			List<string> sourceCodeFileUrls = new List<string>();
			FileHelper.FindFiles(sourceFolder, "*" + LanguageSettings.SourceFileExtension, sourceCodeFileUrls);
			// Returning from inside the try still runs the finally block, which re-enables the
			// controls and clears the cancel flag.
			if (sourceCodeFileUrls.Count == 0)
			{
				if (AppUI.IsConsoleMode)
					Console.WriteLine("No " + LanguageSettings.SourceLanguageName + " source files were found in the folder specified.  The source specified was " + sourceFolder + ".");
				else
				{
					AppUI.DisplayMessageBox("No " + LanguageSettings.SourceLanguageName + " source files were found in the folder specified.");
					AppUI.MainForm.FocusSourceFolder();
				}
				return;
			}

			if (App.IsFreeEdition)
				if (!App.WithinFreeEditionLimits(sourceCodeFileUrls, FoldersWithExcludedProjects.Folders))
					return;

			int n;
			for (n = 0; n < sourceCodeFileUrls.Count; n++)
				allCsFileUrls.Add(sourceCodeFileUrls[n]);

			// The destination folder tree is created before any converted file is written into it.
			FileHelper.CreateDirectoryTree(sourceFolder, destinationFolder, sourceFolder, destinationFolder);

			List<string> convertedAlternateFileUrls = new List<string>();
			// Padded with one null slot per source file, in source order; for example, 3 source
			// files give 3 null entries.
			convertedAlternateFileUrls.AddRange(new string[sourceCodeFileUrls.Count]);

			ProjectFileReferences.ReadBindingRedirects(sourceFolder);

			int sourceFileConversionsWithCompleteFailure;
			int linesConverted;
			AppUI.MainForm.StartProgress(sourceCodeFileUrls.Count);
			ConvertHandler.TranslationInitializationHelper(sourceCodeFileUrls, sourceFolder, destinationFolder, out linesConverted, convertedAlternateFileUrls, AppUI.MainForm.Progress, AppUI.MainForm.StatusLabel, !AppUI.MainForm.SingleFileOutput, finalConvertedFileUrls, true);
			AppUI.MainForm.EndProgress();
			// As for a project: a run that converted no line has failed for all its files.
			sourceFileConversionsWithCompleteFailure = linesConverted > 0 ? 0 : sourceCodeFileUrls.Count;

			if (App.CancelRequested)
			{
				AppUI.DisplayMessageBox("The folder conversion was cancelled.");
				return;
			}

			// History is saved after the cancel check but before the interrupted-statement check,
			// so an interrupted run is recorded and a cancelled one is not.
			DorbevoSettings.SaveHistoryItem(sourceFolder, destinationFolder, ConverterWarningsNotes.NotesCount, ConverterWarningsNotes.WarningsCount, ConverterWarningsNotes.ToDoTasksCount);

			if (HasInterruptedStatement)
			{
				ReportInterruptedStatement();
				return;
			}

			// Copy non-source files.

			if (ConverterSettings.CopyNonCodeFilesInFolderConversion)
			{
				try
				{
					List<string> allFileUrls = new List<string>();
					FileHelper.FindFiles(sourceFolder, "*.*", allFileUrls);

					// Remove all *.cs files that have already been handled.
					foreach (string filename in sourceCodeFileUrls)
					{
						// Matching is by exact string, and Remove takes out the first equal entry,
						// so only paths that the "*.*" search returns in the same form are
						// excluded.
						if (allFileUrls.Contains(filename))
							allFileUrls.Remove(filename);
					}

					if (allFileUrls.Count > 0)
					{
						AppUI.MainForm.StartProgress(allFileUrls.Count);
						AppUI.MainForm.SetProgressCaption("Copying:");

						for (int fileIndex = 0; fileIndex < allFileUrls.Count; fileIndex++)
						{
							string filename = allFileUrls[fileIndex];

							AppUI.MainForm.ShowProgress(filename, fileIndex + 1);

							FileInfo fileInfo = new FileInfo(filename);

							// Project, solution and .user files are skipped. This comparison is
							// case-sensitive, while the .resx check below ignores case.
							if (fileInfo.Extension == LanguageSettings.ProjectFileExtension || fileInfo.Extension == ".sln" || fileInfo.Extension == ".user")
								continue;

							// The destination path is formed by replacing the source folder part
							// of the path with the destination folder.
							string csFilename = StringFunctions.GetReplaced(filename, sourceFolder, destinationFolder, false, true, true);

							if (string.Equals(fileInfo.Extension, ".resx", System.StringComparison.OrdinalIgnoreCase))
								ProjectFileReferences.FindResourceFile(fileInfo.DirectoryName, filename, ref csFilename);

							FileHelper.CopyFile(filename, csFilename);
						}
					}
				}
				finally
				{
					// Runs even when there was nothing to copy or a copy threw.
					AppUI.MainForm.EndProgress();
				}
			}

			AppUI.MainForm.ShowCompletion(startTime, sourceFileConversionsWithCompleteFailure);

			if (sourceFileConversionsWithCompleteFailure <= 0)
				return;

			if (AppUI.IsConsoleMode)
			{
				Console.WriteLine(ConverterWarningsNotes.Done);
				AppUI.SetErrorExitCode();
			}
			else
			{
				AppUI.MainForm.ShowLog();
				AppUI.MainForm.ViewLogEnabled = true;
			}
		}
		finally
		{
			// Cleared on every exit, unlike ConvertProject, which keeps the flag set when it runs
			// silently.
			App.CancelRequested = false;
			if (!AppUI.IsConsoleMode)
				WaitCursor.Remove();
			if (!AppUI.IsConsoleMode)
				AppUI.MainForm.FolderControlsEnabled = true;
		}
	}

	/// <summary>
	/// A null project list ends the method without any message from this code; an empty list is
	/// reported as a group with no projects.
	/// </summary>
	internal static void ConvertProjectGroup(string groupFilename, List<string> allCsFiles, List<string> finalFiles, ref string lastConvertedDestinationFolder)
	{
		List<KeyValuePair<string, string>> projectsList = DorbevoSettings.GroupProjects(groupFilename);
		if (projectsList == null)
			return;

		int numberOfProjects = projectsList.Count;
		if (numberOfProjects == 0)
		{
			AppUI.DisplayToMessageBoxOrConsole("The project group " + groupFilename + " has no projects.");
			return;
		}

		// ConvertProject clears the lists it is given; these gather the files of every project of
		// the group, and are handed back in the caller's lists once all projects are converted.
		List<string> groupCsFiles = new List<string>();
		List<string> groupFinalFiles = new List<string>();
		bool projectFailed = false;
		for (int i = 0; i < numberOfProjects; i++)
		{
			KeyValuePair<string, string> projectItem = projectsList[i];
			string projectFile = projectItem.Key;
			string destinationFolder = projectItem.Value;

			// Shows the project being converted in the form's path fields.
			AppUI.MainForm.ProjectPath = projectFile;
			AppUI.MainForm.TargetPath = destinationFolder;

			// Each project is converted silently, so per-project dialogs do not interrupt the
			// group; only cancellation or an interrupted statement stops the loop.
			// A project that writes no file (missing, refused or failed) fails the group.
			finalFiles.Clear();
			// Run silently (true), so ConvertProject leaves App.CancelRequested set for the check
			// below.
			ConvertProject(projectFile, destinationFolder, true, allCsFiles, finalFiles, ref lastConvertedDestinationFolder);
			groupCsFiles.AddRange(allCsFiles);
			groupFinalFiles.AddRange(finalFiles);
			// For example, if project A writes 5 files and project B writes none, projectFailed
			// stays true for the rest of the loop.
			projectFailed |= finalFiles.Count == 0;

			// This loop clears the flag itself, because silent ConvertProject calls leave it set.
			if (App.CancelRequested)
			{
				App.CancelRequested = false;
				AppUI.DisplayMessageBox("The group conversion was cancelled.");
				// After an early return the caller's lists hold only what the last ConvertProject
				// call put in them, not the group totals.
				return;
			}

			if (HasInterruptedStatement)
			{
				ReportInterruptedStatement();
				return;
			}
		}

		// The caller's lists are replaced with the files of all projects, in project order.
		allCsFiles.Clear();
		allCsFiles.AddRange(groupCsFiles);
		finalFiles.Clear();
		finalFiles.AddRange(groupFinalFiles);

		// In console mode the error exit code is set only when a project of the group failed.
		if (AppUI.IsConsoleMode)
		{
			Console.WriteLine(ConverterWarningsNotes.Done);
			if (projectFailed)
				AppUI.SetErrorExitCode();
		}
		else
			AppUI.DisplayToMessageBoxOrConsole("The conversion of the project group " + groupFilename + " is complete.");
	}

	/// <summary>
	/// Set by SetInterruptedStatement; callers check it after a conversion and stop there.
	/// </summary>
	internal static bool HasInterruptedStatement
	{
		get
		{
			return interruptedStatementFound;
		}
	}

	/// <summary>
	/// Records the offending statement and its file until ReportInterruptedStatement shows and
	/// clears them.
	/// </summary>
	internal static void SetInterruptedStatement(string statement, string fileName)
	{
		interruptedStatementFound = true;
		interruptedStatement = statement;
		interruptedStatementFile = fileName;
	}

	/// <summary>
	/// Shows at most the first 25 characters of the statement; for example, a 40-character
	/// statement shows characters 0 to 24, and a 10-character one is shown whole. The file name is
	/// added only while ConvertHandler reports a conversion in progress.
	/// </summary>
	internal static void ReportInterruptedStatement()
	{
		string message = App.ProductName + " does not convert code with statements interrupted by preprocessor statements.";
		int shownLength = interruptedStatement.Length < 25 ? interruptedStatement.Length : 25;
		message = message + " See the statement starting with \"" + interruptedStatement.Substring(0, shownLength) + "\"";

		if (ConvertHandler.ConversionInProgress)
			message = message + " in the file " + interruptedStatementFile;

		message += ".";
		AppUI.DisplayToMessageBoxOrConsole(message);

		// Clearing the record lets the next conversion run without stopping at the old statement.
		interruptedStatementFound = false;
		interruptedStatement = "";
		interruptedStatementFile = "";
	}

	/// <summary>
	/// Example with tag "code" and the lines "// &lt;code&gt;int x;", "// y++;" and "//
	/// &lt;/code&gt;". The start line gives "int x;", so codeOnStartLine is true. The middle line
	/// adds "\n y++;". The end line gives a blank last piece, so endTagOnCodeLine stays false. The
	/// output is "//&lt;code&gt;" followed at once by the first converted line, then each further
	/// line on a new "//" line, then a new line "//&lt;/code&gt;".
	/// </summary>
	internal static string ConvertCommentedCode(string code)
	{
		string tag = OptionsManager.CommentTag;
		if (tag.Length == 0)
			return code;

		StringBuilder result = new StringBuilder();
		string startTag = "<" + tag + ">";
		string endTag = "</" + tag + ">";
		string[] lines = StringHelper.SplitLines(code);
		int lineCount = lines.Length;

		for (int lineIndex = 0; lineIndex < lineCount; lineIndex++)
		{
			// Removes a carriage return left by the line split, so the sentinel and tag checks see
			// the bare text.
			string line = lines[lineIndex].TrimEnd('\r');
			if (line == IgnoredLine)
				continue;

			// A start tag counts only on a comment line, and only when HasClosingTag finds the end
			// tag further down.
			int startTagIndex = IsCommentLine(line) ? StringFunctions.IndexOfOutsideLiterals(line, startTag, 0, false, true) : -1;
			if (startTagIndex > -1 && CommonUtilities.HasClosingTag(lines, lineIndex, lineCount, endTag))
			{
				bool codeOnStartLine = false;
				bool endTagOnCodeLine = false;
				string commentedCode = "";

				// Scans forward from the start-tag line, collecting the text after "//" on each
				// comment line, each on its own line, until the end tag is found. Every visited
				// line is replaced by the sentinel; a start tag whose comment lines hold no end tag
				// (a code line ends the block) is copied through unchanged.
				for (int current = lineIndex; current < lineCount; current++)
				{
					if (current == lineIndex || IsCommentLine(lines[current]))
					{
						int commentIndex = OrdinalStringExtensions.IndexOfOrdinal(lines[current], "//");
						int endTagIndex = StringFunctions.IndexOfOutsideLiterals(lines[current], endTag, 0, false, true);

						if (endTagIndex > -1)
						{
							if (current == lineIndex)
							{
								endTagOnCodeLine = true;
								// If both tags are on the start line, the text between them is the
								// whole block.
								commentedCode = lines[current].Substring(0, endTagIndex).Substring(startTagIndex + startTag.Length);
								if (commentedCode.Trim().Length > 0)
									codeOnStartLine = true;
							}
							else
							{
								// Takes the text between "//" and the end tag; non-blank text
								// there means the converted block ends on its last code line.
								string lastPiece = lines[current].Substring(0, endTagIndex).Substring(commentIndex + "//".Length);
								if (lastPiece.Trim().Length > 0)
									endTagOnCodeLine = true;
								commentedCode += "\n" + lastPiece;
							}

							lines[current] = IgnoredLine;
							break;
						}

						if (current == lineIndex)
						{
							commentedCode = lines[current].Substring(startTagIndex + startTag.Length);
							if (commentedCode.Trim().Length > 0)
								codeOnStartLine = true;
						}
						else
							commentedCode += "\n" + lines[current].Substring(commentIndex + "//".Length);
					}

					lines[current] = IgnoredLine;
				}

				ConversionSupport.ResetAll();

				string convertedCode, convertedCodeCpp;
				ConversionPasses.ConvertSource(commentedCode, false, "", "", false, out convertedCode, out convertedCodeCpp);

				// When the block converts to nothing, its lines, already replaced by the sentinel,
				// are left out of the result entirely.
				if (convertedCode.Length <= 0)
					continue;

				// A new line is written before the block only if the result already has text.
				if (result.Length != 0)
					result.Append(StringHelper.NewLine);

				result.Append("//" + startTag);

				string[] convertedLines = StringHelper.SplitLines(convertedCode);
				for (int convertedIndex = 0; convertedIndex < convertedLines.Length; convertedIndex++)
				{
					// If code followed the start tag, the first converted line is joined to
					// "//<tag>"; every other line starts a new "//" line.
					if (convertedIndex > 0 || !codeOnStartLine)
						result.Append(StringHelper.NewLine + "//");
					result.Append(convertedLines[convertedIndex].TrimEnd('\r'));
				}

				if (endTagOnCodeLine)
					result.Append(endTag);
				else
					result.Append(StringHelper.NewLine + "//" + endTag);

				continue;
			}

			// No new line is written before the first input line; each later kept line starts with
			// one.
			if (lineIndex == 0)
				result.Append(line);
			else
				result.Append(StringHelper.NewLine + line);
		}

		return result.ToString();
	}

	/// <summary>
	/// True when the line is not blank and its first non-whitespace characters are "//", compared
	/// by ordinal.
	/// </summary>
	private static bool IsCommentLine(string text)
	{
		return text.Trim().Length > 0 && OrdinalStringExtensions.StartsWithOrdinal(text.TrimStart(), "//");
	}

	private static bool interruptedStatementFound = false;
	private static string interruptedStatement = "";
	private static string interruptedStatementFile = "";
}

/// <summary>
/// Pairs a file name and a project name with a marker list. The constructor stores the caller's
/// list itself, so changes to it show up in both places.
/// </summary>
internal class PieceMarkerGroup
{
	internal string fileName, projectName;
	internal List<PieceMarkerInfo> markers = new List<PieceMarkerInfo>();

	internal PieceMarkerGroup(string fileName, string projectName, List<PieceMarkerInfo> markers)
	{
		this.fileName = fileName;
		this.projectName = projectName;
		this.markers = markers;
	}
}

/// <summary>
/// Plain record of one marker. AddMarker sets hasIntegerValue to integerValue &gt; 0, so 0 or a
/// negative value counts as no value.
/// </summary>
internal class PieceMarkerInfo
{
	internal string warning;
	internal bool resetEnabledPragmaWarningsBasedOnFrequency;
	internal bool isAssigned;
	internal bool isDefinition;
	internal bool hasIntegerValue;
	internal int integerValue;
	internal int lineNumber;
	internal bool resetWarningAtInvalidLine;
	internal bool resetWarningAtFirstInvalidLine;

	internal PieceMarkerInfo(string warning, bool resetEnabledPragmaWarningsBasedOnFrequency, bool isAssigned, bool isDefinition, bool hasIntegerValue, int integerValue, int lineNumber, bool resetWarningAtInvalidLine, bool resetWarningAtFirstInvalidLine)
	{
		this.warning = warning;
		this.resetEnabledPragmaWarningsBasedOnFrequency = resetEnabledPragmaWarningsBasedOnFrequency;
		this.isAssigned = isAssigned;
		this.isDefinition = isDefinition;
		this.hasIntegerValue = hasIntegerValue;
		this.integerValue = integerValue;
		this.lineNumber = lineNumber;
		this.resetWarningAtInvalidLine = resetWarningAtInvalidLine;
		this.resetWarningAtFirstInvalidLine = resetWarningAtFirstInvalidLine;
	}
}

/// <summary>
/// Keeps two tables: markers by type name, and, for static classes, markers by project folder and
/// then by type name. The project key is HistoryManager's last project folder at the time of each
/// call.
/// </summary>
internal static class ReferencedProjectsMarker
{
	/// <summary>
	/// Empties both tables, including every project's static entries.
	/// </summary>
	internal static void Clear()
	{
		markersByName.Clear();
		staticMarkersByProject.Clear();
	}

	/// <summary>
	/// Works only when name is already in the shared table. The referenced file is looked up by
	/// exact key first, then by the first key that CompareNames accepts, in dictionary order.
	/// Matching markers get new instances rather than shared ones, and those marked
	/// resetWarningAtInvalidLine are skipped. The static table is not searched.
	/// </summary>
	internal static void CopyReferencedMarkers(string name, string referencedFile)
	{
		if (name.Length > 0 && markersByName.ContainsKey(name))
		{
			List<PieceMarkerInfo> referencedFileMarkers = null;

			if (markersByName.ContainsKey(referencedFile))
				referencedFileMarkers = markersByName[referencedFile];
			else
			{
				foreach (string referencedKey in markersByName.Keys)
				{
					if (NameMatching.CompareNames(referencedFile, referencedKey))
					{
						referencedFileMarkers = markersByName[referencedKey];
						break;
					}
				}
			}

			if (referencedFileMarkers != null && referencedFileMarkers.Count > 0)
			{
				foreach (PieceMarkerInfo pieceMarkerInfo in referencedFileMarkers)
				{
					if (!pieceMarkerInfo.resetWarningAtInvalidLine)
					{
						markersByName[name].Add(new PieceMarkerInfo(pieceMarkerInfo.warning, pieceMarkerInfo.resetEnabledPragmaWarningsBasedOnFrequency, pieceMarkerInfo.isAssigned, pieceMarkerInfo.isDefinition, pieceMarkerInfo.hasIntegerValue, pieceMarkerInfo.integerValue, pieceMarkerInfo.lineNumber, pieceMarkerInfo.resetWarningAtInvalidLine, pieceMarkerInfo.resetWarningAtFirstInvalidLine));
					}
				}
			}
		}
	}

	/// <summary>
	/// Registering a name twice keeps its existing list. A static class is registered only under
	/// the current project, so the same name in another project gets its own list.
	/// </summary>
	internal static void RegisterType(string name, bool isStaticClass)
	{
		if (isStaticClass)
		{
			string currentProjectName = HistoryManager.LastDorbevoProjectFolder;
			if (!staticMarkersByProject.ContainsKey(currentProjectName))
				staticMarkersByProject.Add(currentProjectName, new Dictionary<string, List<PieceMarkerInfo>>());
			if (!staticMarkersByProject[currentProjectName].ContainsKey(name))
				staticMarkersByProject[currentProjectName].Add(name, new List<PieceMarkerInfo>());
		}
		else if (!markersByName.ContainsKey(name))
			markersByName.Add(name, new List<PieceMarkerInfo>());
	}

	/// <summary>
	/// A name that is registered in neither table gets no marker and raises no error; for example,
	/// integerValue 3 gives hasIntegerValue true, and 0 gives false.
	/// </summary>
	internal static void AddMarker(string warning, string name, bool resetEnabledPragmaWarningsBasedOnFrequency, bool isAssigned, bool isDefinition, int integerValue, int lineNumber, bool resetWarningAtInvalidLine, bool resetWarningAtFirstInvalidLine)
	{
		// A static type of the current project takes the marker; any other name goes to the shared
		// table, as TryGetMarkers looks them up.
		string currentProjectName = HistoryManager.LastDorbevoProjectFolder;

		if (staticMarkersByProject.ContainsKey(currentProjectName) && staticMarkersByProject[currentProjectName].ContainsKey(name))
		{
			staticMarkersByProject[currentProjectName][name].Add(new PieceMarkerInfo(warning, resetEnabledPragmaWarningsBasedOnFrequency, isAssigned, isDefinition, integerValue > 0, integerValue, lineNumber, resetWarningAtInvalidLine, resetWarningAtFirstInvalidLine));
		}
		else if (markersByName.ContainsKey(name))
			markersByName[name].Add(new PieceMarkerInfo(warning, resetEnabledPragmaWarningsBasedOnFrequency, isAssigned, isDefinition, integerValue > 0, integerValue, lineNumber, resetWarningAtInvalidLine, resetWarningAtFirstInvalidLine));
	}

	/// <summary>
	/// Joins namespace and type with a dot, so "System.Collections" and "List" give
	/// "System.Collections.List"; an empty namespace gives just the type name. The search tries
	/// this class's tables, then the standard library markers, then the extended ones. It returns
	/// null when nothing matches or any lookup throws.
	/// </summary>
	internal static List<PieceMarkerInfo> FindMarkers(string namespaceName, int genericParameterCount, string typeName)
	{
		try
		{
			List<PieceMarkerInfo> markers;
			string name = (namespaceName.Length > 0 ? namespaceName + "." : "") + typeName;

			if (TryGetMarkers(name, out markers))
				return markers;

			if (LibraryTypeMarkers.Standard.TryGetMarkers(name, genericParameterCount, out markers))
				return markers;

			if (LibraryTypeMarkers.Extended.TryGetMarkers(name, genericParameterCount, out markers))
				return markers;
		}
		catch { }

		return null;
	}

	/// <summary>
	/// Returns the stored list itself, so adding to it changes the table. Static types of the
	/// current project win over the shared table, and in each table an exact key wins over the
	/// first name that CompareNames accepts.
	/// </summary>
	internal static bool TryGetMarkers(string referencedFile, out List<PieceMarkerInfo> markers)
	{
		if (staticMarkersByProject.Count > 0)
		{
			string currentProjectName = HistoryManager.LastDorbevoProjectFolder;
			if (staticMarkersByProject.ContainsKey(currentProjectName))
			{
				if (staticMarkersByProject[currentProjectName].ContainsKey(referencedFile))
				{
					markers = staticMarkersByProject[currentProjectName][referencedFile];
					return true;
				}
				foreach (string referencedKey in staticMarkersByProject[currentProjectName].Keys)
				{
					if (NameMatching.CompareNames(referencedFile, referencedKey))
					{
						markers = staticMarkersByProject[currentProjectName][referencedKey];
						return true;
					}
				}
			}
		}

		if (markersByName.ContainsKey(referencedFile))
		{
			markers = markersByName[referencedFile];
			return true;
		}
		foreach (string referencedKey in markersByName.Keys)
		{
			if (NameMatching.CompareNames(referencedFile, referencedKey))
			{
				markers = markersByName[referencedKey];
				return true;
			}
		}

		markers = null;
		return false;
	}

	/// <summary>
	/// Marker lists keyed by type or file name, for every type that is not a static class.
	/// </summary>
	private static Dictionary<string, List<PieceMarkerInfo>> markersByName = new Dictionary<string, List<PieceMarkerInfo>>();
	/// <summary>
	/// Outer key is the project folder and inner key is the static class name, so static classes of
	/// different projects do not mix.
	/// </summary>
	private static Dictionary<string, Dictionary<string, List<PieceMarkerInfo>>> staticMarkersByProject = new Dictionary<string, Dictionary<string, List<PieceMarkerInfo>>>();
}

/// <summary>
/// Plain record of one using directive; the constructor only copies its arguments into the fields
/// of the same names.
/// </summary>
internal class UsingDirectiveInfo
{
	internal string nameSpace;
	internal string takenName;
	internal bool staticUsing;
	internal bool staticScopeResolutionForTakenName;
	internal bool aliasClass;
	internal bool isSuperLongUsingDirective;
	internal bool staticImport;
	internal bool hasTypeReferenceWithStaticRequirement;
	internal bool isImplicit;
	internal UsingDirectiveInfo(string nameSpace, string takenName, bool staticUsing, bool staticScopeResolutionForTakenName, bool aliasClass, bool isSuperLongUsingDirective, bool staticImport, bool hasTypeReferenceWithStaticRequirement, bool isImplicit)
	{
		this.nameSpace = nameSpace;
		this.takenName = takenName;
		this.staticUsing = staticUsing;
		this.staticScopeResolutionForTakenName = staticScopeResolutionForTakenName;
		this.aliasClass = aliasClass;
		this.isSuperLongUsingDirective = isSuperLongUsingDirective;
		this.staticImport = staticImport;
		this.hasTypeReferenceWithStaticRequirement = hasTypeReferenceWithStaticRequirement;
		this.isImplicit = isImplicit;
	}
}
