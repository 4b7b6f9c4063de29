/*
 * Runs conversions of C# code into C++ output for a pasted snippet, a folder of source files, a
 * single project or a named group of projects. Each entry point checks its input, disables the
 * matching main-form controls, and restores them in a finally block. ConvertProjectGroup calls
 * ConvertProject once per project with inGroup set, which holds back per-project results and
 * leaves the cancel flag for the group loop to reset. ReplaceASelectionList converts code held
 * inside tagged comment blocks of generated output. ProjectConversionInfo keeps static per-file
 * CodeFileItem lists in a main map and a per-project second-pass map, and lookups try the
 * second-pass map for the current project first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Resources;


 internal static class ConversionRunner
{

    /// <summary>
    /// Gathers the source file paths under folderPath that match the current code type and passes
    /// them, with the main form, to a new OptionsDialog. The wait cursor is added and removed in
    /// try/finally, so an exception while gathering files still restores it. A missing folder only
    /// shows a message box.
    /// </summary>
    internal static void ShowConvertedFiles(string folderPath)
    {
        if (Directory.Exists(folderPath))
        {
            WaitCursor.Add();

            try
            {
                var sourceFilePaths = new List<string>();

                // For C++ both headers and sources go into the same list, headers first because
                // they are gathered first; any other code type uses its single extension.
                if (App.CurrentCodeType == CodeType.CPlusCode)
                {
                    FileHelper.GetFilesByExtensions(folderPath, "*.h", sourceFilePaths);
                    FileHelper.GetFilesByExtensions(folderPath, "*.cpp", sourceFilePaths);
                }
                else
                    FileHelper.GetFilesByExtensions(folderPath, "*" + App.CurrentCodeExtension, sourceFilePaths);

                var options = new OptionsDialog(AppUI.MainForm, sourceFilePaths);
            }
            finally
            {
                WaitCursor.Remove();
            }
        }
        else
            AppUI.DisplayMessageBox("The path " + folderPath + " could not be found.");
    }

    /// <summary>
    /// Converts the text in the main form's source pane, not the sourceCode argument, and shows the
    /// result in the converted pane. It returns early when the app is busy or the pane is blank,
    /// and showMessages only controls whether the blank case prompts the user and moves focus.
    /// </summary>
    internal static void ConvertSnippet(string sourceCode, bool showMessages)
    {
        if (App.IsBusy)
            return;

        // Whitespace-only text counts as empty; with showMessages false the call just returns with
        // nothing changed.
        if (AppUI.MainForm.SourceCode.Trim().Length == 0)
        {
            if (showMessages)
            {
                AppUI.DisplayMessageBox("Enter some " + App.CSharpLanguage + " code to convert.");
                AppUI.MainForm.FocusSourceCode();
            }

            return;
        }

        // Controls are left alone in command-line mode; the finally block uses the same test, so
        // each disable is paired with an enable, including on the early return below.
        if (!AppUI.CommandLineMode)
            AppUI.MainForm.SnippetControlsEnabled = false;

        try
        {
            // Clearing the symbol table keeps symbols from an earlier conversion out of this one.
            SymbolTable.Clear();

            // The stored value defaults to "false" and is parsed by Convert.ToBoolean, which
            // accepts only true or false in any case and throws FormatException on other text.
            var specialOptionEnabled = Convert.ToBoolean(DorbevoSettings.GetOptionValue(ConversionLog.SpecialOptionKey(), "false"));

            // The tests run in order: a stored true value shows the option text for any input;
            // source text equal to the option key stores true and shows the text; text equal to
            // the alternate key shows the same text without storing anything; only other text is
            // converted.
            if (specialOptionEnabled)
                AppUI.MainForm.SetConvertedCode(ConversionLog.SpecialOptionText());
            else
            if (AppUI.MainForm.SourceCode == ConversionLog.SpecialOptionKey())
            {
                // Storing the value makes the option apply to every later snippet conversion as
                // well.
                DorbevoSettings.SetOptionValue(ConversionLog.SpecialOptionKey(), "true");

                AppUI.MainForm.RefreshOptions();
                AppUI.MainForm.SetConvertedCode(ConversionLog.SpecialOptionText());

                return;
            }
            else
            if (AppUI.MainForm.SourceCode == ConversionLog.AlternateOptionKey())
                AppUI.MainForm.SetConvertedCode(ConversionLog.SpecialOptionText());
            else
            {
                // Convert code snippet.

                var cPlusPlusHeaderCode = String.Empty;
                var cPlusPlusSourceCode = String.Empty;

                // The fifth argument is the negation of SingleFileOutput, so separate header and
                // source text is asked for only when single-file output is off.
                CSharpCodeConverter.GeneratedCPlusCode(AppUI.MainForm.SourceCode, false, "", "", !AppUI.MainForm.SingleFileOutput, out cPlusPlusHeaderCode, out cPlusPlusSourceCode);

                // An empty header result clears the converted pane even if source text came back.
                if (cPlusPlusHeaderCode.Length > 0)
                {
                    // Only the header text goes through tag replacement; the source text is shown
                    // as generated.
                    if (ConversionOptions.CommentTag.Length > 0)
                        cPlusPlusHeaderCode = ReplaceASelectionList(cPlusPlusHeaderCode);

                    // Both parts are shown only when split output is on and the source text is not
                    // blank; each then gets a label line followed by a blank line, and the two
                    // parts are separated by a blank line.
                    if (AppUI.MainForm.SingleFileOutput || cPlusPlusSourceCode.Trim().Length == 0)
                        AppUI.MainForm.SetConvertedCode(cPlusPlusHeaderCode);
                    else
                        AppUI.MainForm.SetConvertedCode("//.h file code:" + StringHelper.NewLine + StringHelper.NewLine + cPlusPlusHeaderCode + StringHelper.NewLine
                            + StringHelper.NewLine + "//.cpp file code:" + StringHelper.NewLine + StringHelper.NewLine + cPlusPlusSourceCode);
                }
                else
                    AppUI.MainForm.ConvertedCode = String.Empty;
            }
        }
        finally
        {
            if (!AppUI.CommandLineMode)
                AppUI.MainForm.SnippetControlsEnabled = true;
        }
    }

    /// <summary>
    /// Converts one project file into targetFolder and fills the caller's sourceFiles and
    /// conversionNotes lists. With inGroup true it skips the timing and results display and does
    /// not reset the cancel flag, leaving both to ConvertProjectGroup.
    /// </summary>
    internal static void ConvertProject(string projectFilePath, string targetFolder, bool inGroup, List<string> sourceFiles, List<string> conversionNotes, ref string lastTargetFolder)
    {
        if (App.IsBusy)
            return;

        // For an empty or missing project path, command-line mode is switched off before the
        // message box is shown and the project path field is focused. A failed target-folder check
        // below only focuses the target field and leaves command-line mode as it is.
        if (projectFilePath.Length == 0)
        {
            if (AppUI.CommandLineMode)
                AppUI.CommandLineMode = false;

            AppUI.DisplayMessageBox("Select a " + App.CSharpLanguage + " project to convert.");
            AppUI.MainForm.FocusProjectPath();

            return;
        }

        if (!File.Exists(projectFilePath))
        {
            if (AppUI.CommandLineMode)
                AppUI.CommandLineMode = false;

            AppUI.DisplayMessageBox("The " + App.CSharpLanguage + " project specified does not exist.");
            AppUI.MainForm.FocusProjectPath();

            return;
        }

        var projectFolder = Path.GetDirectoryName(projectFilePath);

        if (!FileHelper.ValidateTargetFolder(targetFolder, projectFolder))
        {
            AppUI.MainForm.FocusTargetPath();
            return;
        }

        if (!AppUI.CommandLineMode)
            AppUI.MainForm.ProjectControlsEnabled = false;

        try
        {
            // View Results stays off unless the run ends with converted files outside a group.
            AppUI.MainForm.ViewResultsEnabled = false;

            // The caller's last target folder is updated before converting, so it holds the new
            // folder even when the run is cancelled or throws.
            lastTargetFolder = targetFolder;

            int convertedFileCount;

            var startTime = Environment.TickCount;

            // The log and both lists are reset on every call; a group passes the same lists to
            // each project, so afterwards they hold only the last project's entries.
            ConversionLog.Reset();

            sourceFiles.Clear();
            conversionNotes.Clear();

            // inGroup and command-line mode are merged into one flag for ProjectConverter, and
            // split output is taken from ConverterSettings rather than from the main form.
            ProjectConverter.ConvertProject(projectFolder, projectFilePath, targetFolder, out convertedFileCount, inGroup || AppUI.CommandLineMode, sourceFiles, conversionNotes,
                !ConverterSettings.SingleFileOutput);

            // A cancelled run shows a message and returns; the finally block still re-enables the
            // controls.
            if (App.ConversionCancelled)
            {
                AppUI.DisplayMessageBox("The project conversion was cancelled.");
                return;
            }

            if (!inGroup)
                AppUI.MainForm.ShowConversionTime(startTime, convertedFileCount);

            // With no converted files nothing is shown beyond the timing. A standalone
            // command-line run prints the log summary and leaves command-line mode through
            // ExitCommandLine.
            if (convertedFileCount > 0)
                if (AppUI.CommandLineMode && !inGroup)
                {
                    Console.WriteLine(ConversionLog.Summary);
                    AppUI.ExitCommandLine();
                }
                else
                    if (!inGroup)
                    {
                        AppUI.MainForm.ShowResults();
                        AppUI.MainForm.ViewResultsEnabled = true;
                    }
        }
        finally
        {
            // The cancel flag is reset here for a single project; inside a group it is left set so
            // ConvertProjectGroup can see a cancelled project and reset it itself.
            if (!inGroup)
                App.ConversionCancelled = false;

            if (!AppUI.CommandLineMode)
                AppUI.MainForm.ProjectControlsEnabled = true;
        }
    }
    
    /// <summary>
    /// Converts each file with the C# code extension found under sourceFolder, mirrors the folder
    /// layout in targetFolder, records a history entry and, when the option is on, copies the
    /// remaining files across. Every exit inside the try, including no files found, a failed trial
    /// check or cancellation, resets the cancel flag, the wait cursor and the folder controls.
    /// </summary>
    internal static void ConvertFolder(string sourceFolder, string targetFolder, List<string> sourceFiles, List<string> conversionNotes, ref string lastTargetFolder)
    {
        if (App.IsBusy)
            return;

        if (sourceFolder.Length == 0)
        {
            if (AppUI.CommandLineMode)
                AppUI.CommandLineMode = false;

            AppUI.DisplayMessageBox("Select a folder for the " + App.CSharpLanguage + " source files.");
            AppUI.MainForm.FocusSourceFolder();

            return;
        }

        if (!Directory.Exists(sourceFolder))
        {
            if (AppUI.CommandLineMode)
                AppUI.CommandLineMode = false;

            AppUI.DisplayMessageBox("The " + App.CSharpLanguage + " source folder specified could not be found.");
            AppUI.MainForm.FocusSourceFolder();

            return;
        }

        if (!FileHelper.ValidateTargetFolder(targetFolder, sourceFolder))
        {
            AppUI.MainForm.FocusTargetPath();
            return;
        }

        if (!AppUI.CommandLineMode)
            AppUI.MainForm.FolderControlsEnabled = false;

        if (!AppUI.CommandLineMode)
            WaitCursor.Add();

        // The caller's lists are cleared before the try, so even an early return leaves them
        // empty.
        sourceFiles.Clear();
        conversionNotes.Clear();

        try
        {
            AppUI.MainForm.ViewResultsEnabled = false;

            lastTargetFolder = targetFolder;

            var startTime = Environment.TickCount;

            ConversionLog.Reset();

            SymbolTable.Clear();

            // Both folders are stored on ConversionPaths after the log and symbol table are reset,
            // before any file is gathered or converted.
            ConversionPaths.TargetFolder = targetFolder;

            ConversionPaths.SourceFolder = sourceFolder;
            
            var sourceFilePaths = new List<string>();
            
            FileHelper.GetFilesByExtensions(sourceFolder, "*" + App.CSharpCodeExtension, sourceFilePaths);
            
            if (sourceFilePaths.Count == 0)
            {
                if (AppUI.CommandLineMode)
                    AppUI.CommandLineMode = false;

                AppUI.DisplayMessageBox("No " + App.CSharpLanguage + " source files were found in the folder specified.");
                AppUI.MainForm.FocusSourceFolder();
                
                return;
            }

            // When the trial check fails the method just returns; any message comes from
            // CheckConversionLimit.
            if (App.IsTrialVersion && !App.CheckConversionLimit(sourceFilePaths, ConversionType.Folders))
                return;
            
            for (var i = 0; i < sourceFilePaths.Count; i++)
                sourceFiles.Add(sourceFilePaths[i]);

            var createdFolders = new List<string>();

            // Target folders are created up front and listed in createdFolders, which
            // FinalizeTargetFolders receives once the conversion and copying are done.
            FileHelper.CreateTargetFolders(sourceFolder, targetFolder, sourceFolder, targetFolder, createdFolders);

            var resxFilePaths = new List<string>();

            // One null per source file keeps this list the same length as sourceFilePaths; a
            // folder conversion has no resource file linked to any code file.
            for (var i = 0; i < sourceFilePaths.Count; i++)
                resxFilePaths.Add(null);

            FolderScanner.Scan(sourceFolder);

            int convertedFileCount;

            ProjectConverter.ConvertFiles(sourceFilePaths, sourceFolder, targetFolder, out convertedFileCount, resxFilePaths, !AppUI.MainForm.SingleFileOutput, conversionNotes, true);

            if (App.ConversionCancelled)
            {
                AppUI.DisplayMessageBox("The folder conversion was cancelled.");
                return;
            }

            // History is saved only for runs that were not cancelled, using the counts gathered in
            // ConversionLog.
            DorbevoSettings.SaveHistoryItem(sourceFolder, targetFolder, ConversionLog.ConvertedFileCount, ConversionLog.ConvertedLineCount, ConversionLog.NoteCount);

            if (ConversionOptions.CopyOtherFiles)
                try
                {
                    var otherFiles = new List<string>();

                    // Every file under the folder is gathered, then the converted code paths are
                    // removed by exact string match, so only files not already converted are left
                    // to copy.
                    FileHelper.GetFilesByExtensions(sourceFolder, "*.*", otherFiles);

                    foreach (var codeFilePath in sourceFilePaths)
                        if (otherFiles.Contains(codeFilePath))
                            otherFiles.Remove(codeFilePath);

                    if (otherFiles.Count > 0)
                    {
                        // EndProgress in the finally runs whenever the copy option is on, even
                        // when no files remained and progress was never started.
                        AppUI.MainForm.StartProgress(otherFiles.Count);

                        AppUI.MainForm.SetProgressCaption("Copying:");

                        for (var i = 0; i < otherFiles.Count; i++)
                        {
                            var filePath = otherFiles[i];

                            // Progress is one-based, so the first file reports 1 of Count.
                            AppUI.MainForm.UpdateProgress(filePath, i + 1);

                            var fileInfo = new FileInfo(filePath);

                            // These three extension comparisons are exact and case-sensitive,
                            // unlike the .resx test below, which ignores case.
                            if (fileInfo.Extension != App.CSharpFileExtension && fileInfo.Extension != ".sln" && fileInfo.Extension != ".user")
                            {
                                var targetFilePath = StringHelper.GetTargetPath(filePath, sourceFolder, targetFolder, false, true, true);

                                // A .resx file's target path is passed by reference to
                                // AdjustResourcePath, which may change where the copy goes.
                                if (string.Equals(fileInfo.Extension, ".resx", StringComparison.OrdinalIgnoreCase))
                                    ConverterSettings.AdjustResourcePath(fileInfo.DirectoryName, filePath, ref targetFilePath);

                                FileHelper.CopyFile(filePath, targetFilePath);
                            }
                        }
                    }
                }
                finally
                {
                    AppUI.MainForm.EndProgress();
                }

            FileHelper.FinalizeTargetFolders(targetFolder, createdFolders);

            // Unlike ConvertProject, timing is always shown here since a folder run is never part
            // of a group.
            AppUI.MainForm.ShowConversionTime(startTime, convertedFileCount);

            if (convertedFileCount > 0)
                if (AppUI.CommandLineMode)
                {
                    Console.WriteLine(ConversionLog.Summary);
                    AppUI.ExitCommandLine();
                }
                else
                {
                    AppUI.MainForm.ShowResults();
                    AppUI.MainForm.ViewResultsEnabled = true;
                }
        }
        finally
        {
            // The cancel flag is always reset here, as a folder run has no outer loop that needs
            // to see it.
            App.ConversionCancelled = false;

            if (!AppUI.CommandLineMode)
                WaitCursor.Remove();

            if (!AppUI.CommandLineMode)
                AppUI.MainForm.FolderControlsEnabled = true;
        }
    }
    
    /// <summary>
    /// Converts each project of a stored group in order, each project paired with its target
    /// folder. A null group returns silently and an empty one shows a message. Projects that fail
    /// validation inside ConvertProject do not stop the loop; only a cancel does, and the flag is
    /// reset here before the message.
    /// </summary>
    internal static void ConvertProjectGroup(string groupName, List<string> sourceFiles, List<string> conversionNotes, ref string lastTargetFolder)
    {
        var groupProjects = DorbevoSettings.GroupProjects(groupName);

        if (groupProjects == null)
            return;

        var projectCount = groupProjects.Count;

        if (projectCount == 0)
        {
            AppUI.DisplayToMessageBoxOrConsole("The project group " + groupName + " has no projects.");
            return;
        }

        for (var i = 0; i < projectCount; i++)
        {
            string projectPath, targetPath;

            var project = groupProjects[i];
            projectPath = project.Key;
            targetPath = groupProjects[i].Value;

            // The main form's path fields are set to the current project before each conversion,
            // so after the loop they show the last project.
            AppUI.MainForm.ProjectPath = projectPath;
            AppUI.MainForm.TargetPath = targetPath;

            ConvertProject(projectPath, targetPath, true, sourceFiles, conversionNotes, ref lastTargetFolder);

            if (App.ConversionCancelled)
            {
                App.ConversionCancelled = false;
                AppUI.DisplayMessageBox("The group conversion was cancelled.");
                return;
            }
        }

        // In command-line mode the summary is printed even if no project converted any files.
        if (AppUI.CommandLineMode)
        {
            Console.WriteLine(ConversionLog.Summary);
            AppUI.ExitCommandLine();
        }
        else
            AppUI.DisplayToMessageBoxOrConsole("The conversion of the project group " + groupName + " is complete.");
    }

    /// <summary>
    /// Finds comment blocks opened by the configured tag, converts the C# text held inside them and
    /// writes the converted text back as a comment block with the same tags. Lines consumed by a
    /// block are overwritten in place with the text "ignore", and any line whose exact text is
    /// "ignore" is left out of the result, including one that had that text on input.
    /// </summary>
    internal static string ReplaceASelectionList(string code)
    {
        var tag = ConversionOptions.CommentTag;

        if (tag.Length == 0)
            return code;

        var result = new StringBuilder();

        // For a tag value t the tags are "<t>" and "</t>".
        var openingTag = '<' + tag + '>';
        var closingTag = "</" + tag + '>';
        var lines = StringHelper.SplitLines(code);

        for (int i = 0, lineCount = lines.Length; i < lineCount; i++)
        {
            var line = lines[i].TrimEnd('\r');

            if (line != "ignore")
            {
                // Only non-blank lines whose trimmed start is "//" can open a block, and only when
                // the opening tag is found on them and HasClosingTag reports a closing tag from
                // this line on.
                if (line.Trim().Length > 0 && TextHelper.StartsWith(line.TrimStart(), "//"))
                {
                    var tagIndex = StringHelper.FindText(line, openingTag, 0, false, true, false);

                    if (tagIndex > -1 && CommonUtilities.HasClosingTag(lines, i, lineCount, closingTag))
                    {
                        var codeOnOpeningLine = false;
                        var closingTagOnCodeLine = false;
                        var commentedCode = String.Empty;

                        // Scanning stops at the first line holding the closing tag; an opening
                        // tag whose comment lines hold no closing tag (a non-comment line ends the
                        // block) is copied through unchanged. Each line is taken on its own line.
                        for (var j = i; j < lineCount; j++)
                        {
                            if (j == i || (lines[j].Trim().Length > 0 && TextHelper.StartsWith(lines[j].TrimStart(), "//")))
                            {
                                var commentIndex = TextHelper.IndexOf(lines[j], "//");

                                var closingTagIndex = StringHelper.FindText(lines[j], closingTag, 0, false, true, false);

                                // If the closing tag is found on this line,
                                if (closingTagIndex > -1)
                                {
                                    // If the closing tag is on the opening line.
                                    if (j == i)
                                    {
                                        closingTagOnCodeLine = true;

                                        // Example with tag t and the line "// <t>int x;</t>": the
                                        // closing tag is at 12 and the opening tag ends at 3 + 3 =
                                        // 6, so the text kept is "int x;" and it counts as code on
                                        // the opening line.
                                        commentedCode = lines[j].Substring(0, closingTagIndex).Substring(tagIndex + openingTag.Length);

                                        if (commentedCode.Trim().Length > 0)
                                            codeOnOpeningLine = true;
                                    }
                                    else
                                    {
                                        // On a later line the kept text runs from just after the
                                        // first "//" up to the closing tag; the closing tag is put
                                        // back on the last code line only when that text is not
                                        // blank.
                                        var lineCode = lines[j].Substring(0, closingTagIndex).Substring(commentIndex + "//".Length);

                                        if (lineCode.Trim().Length > 0)
                                        {
                                            closingTagOnCodeLine = true;

                                            commentedCode += "\n" + lineCode;
                                        }
                                        else
                                            commentedCode += "\n" + lineCode;
                                    }

                                    // The closing-tag line is marked before the break, because the
                                    // marking at the foot of the loop is skipped by the break.
                                    lines[j] ="ignore";

                                    break;
                                }
                                else
                                {
                                    if (j == i)
                                    {
                                        // Without a closing tag on the opening line, everything
                                        // after the opening tag is kept, and collected lines are
                                        // joined with "\n".
                                        commentedCode = lines[j].Substring(tagIndex + openingTag.Length);

                                        if (commentedCode.Trim().Length > 0)
                                            codeOnOpeningLine = true;
                                    }
                                    else
                                        commentedCode += "\n" + lines[j].Substring(commentIndex + "//".Length);
                                }
                            }

                            // A line that is not a comment adds nothing to the collected text but
                            // is still marked, so it is dropped from the result.
                            lines[j] ="ignore";
                        }

                        // The symbol table is cleared before each block, so every block is
                        // converted on its own, and symbols from a conversion made before this
                        // call are lost.
                        SymbolTable.Clear();

                        string headerCode, sourceCode;

                        CSharpCodeConverter.GeneratedCPlusCode(commentedCode, false, "", "", false, out headerCode, out sourceCode);

                        var convertedCode = headerCode;

                        // When a block converts to nothing, no output is written for it and its
                        // original lines stay marked, so the block disappears from the result.
                        if (convertedCode.Length <= 0)
                            continue;

                        if (result.Length != 0)
                            result.Append(StringHelper.NewLine);

                        // The rebuilt block starts with "//" and the opening tag and no leading
                        // whitespace, so the original comment's indentation is not kept.
                        result.Append("//" + openingTag);

                        var convertedLines = StringHelper.SplitLines(convertedCode);

                        for (var k = 0; k < convertedLines.Length; k++)
                        {
                            // When code sat on the opening line, the first converted line follows
                            // the opening tag directly; every other converted line starts a new
                            // "//" line.
                            if (k > 0 || !codeOnOpeningLine)
                                result.Append(StringHelper.NewLine + "//");

                            result.Append(convertedLines[k].TrimEnd('\r'));
                        }

                        // Example: "int x;" on the opening line with the closing tag there too,
                        // converted to one line L, becomes "//<t>L</t>".
                        if (closingTagOnCodeLine)
                            result.Append(closingTag);
                        else
                            result.Append(StringHelper.NewLine + "//" + closingTag);

                        continue;
                    }
                }

                // The separator depends on the line index, not on whether anything was written
                // yet, so a result whose first line was dropped begins with a newline.
                if (i == 0)
                    result.Append(line);
                else
                    result.Append(StringHelper.NewLine + line);
            }
        }

        return result.ToString();
    }
}

 /// <summary>
 /// Holds what a project conversion needs about one project: its file and folder, root namespace,
 /// code file items and referenced files. The constructor stores the caller's list references,
 /// replacing the empty lists from the field initializers.
 /// </summary>
 class ProjectConversionItem
{
    internal string ProjectFilePath;
    internal string ProjectFolder;
    internal string RootNamespace;
    internal List<CodeFileItem> CodeFileItems = new List<CodeFileItem>();
    internal List<string> ReferencedFiles = new List<string>();

    internal ProjectConversionItem(string projectFilePath, string projectFolder, List<CodeFileItem> codeFileItems, List<string> referencedFiles, string rootNamespace)
    {
        ProjectFilePath = projectFilePath;
        ProjectFolder = projectFolder;
        CodeFileItems = codeFileItems;
        RootNamespace = rootNamespace;
        ReferencedFiles = referencedFiles;
    }
}

 /// <summary>
 /// Describes one output file made from an original source file: its path, whether it is a header,
 /// class or struct, start line, the end line of its includes or using directives, and whether it
 /// is dependent or partial. AddItem derives HasStartLine from startLine being above zero, while
 /// this constructor takes it as passed.
 /// </summary>
 class CodeFileItem
{
    internal string FilePath;
    internal bool IsHeaderFile;
    internal bool IsClass;
    internal bool IsStruct;
    internal bool HasStartLine;
    internal int StartLine;
    internal int EndOfIncludesOrUsesLine;
    internal bool IsDependent;
    internal bool IsPartial;

    internal CodeFileItem(string filePath, bool isHeaderFile, bool isClass, bool isStruct, bool hasStartLine, int startLine, int endOfIncludesOrUsesLine, bool isDependent, bool isPartial)
    {
        FilePath = filePath;
        IsHeaderFile = isHeaderFile;
        IsClass = isClass;
        IsStruct = isStruct;
        HasStartLine = hasStartLine;
        StartLine = startLine;
        EndOfIncludesOrUsesLine = endOfIncludesOrUsesLine;
        IsDependent = isDependent;
        IsPartial = isPartial;
    }
}


//----------------------------------------------------------------------------------------
//	This class manages the Dictionary in which the project conversion information is kept.
//----------------------------------------------------------------------------------------
 internal static class ProjectConversionInfo
{
	/// <summary>
	/// Both maps are static and live for the whole process, so this is what separates one
	/// conversion's file data from the next.
	/// </summary>
	internal static void Clear()
	{
		conversionInfo.Clear();
		secondPassInfo.Clear();
	}

	/// <summary>
	/// When the first path is already registered, looks up the items of fileOriginalPath, by exact
	/// key and otherwise by the first key PathsMatch accepts in dictionary order, and appends
	/// copies of its non-dependent items to the first path's list. Copies keep IsDependent false,
	/// and calling again for the same pair appends them again.
	/// </summary>
	internal static void CopyDependentFileInfo(string fileDependentUponOriginalPath, string fileOriginalPath)
	{
        // If a dependent file,
		if (fileDependentUponOriginalPath.Length > 0 &&  conversionInfo.ContainsKey(fileDependentUponOriginalPath))
		{
			// Attempt to get the conversion information for the original file that
            // this file is dependent upon, and
			System.Collections.Generic.List<CodeFileItem> conversionInfoForOriginalFile = null;

			if (conversionInfo.ContainsKey(fileOriginalPath))
				conversionInfoForOriginalFile = conversionInfo[fileOriginalPath];
            else
            {
                foreach (var entry in conversionInfo.Keys)
                    if (PathHelper.PathsMatch(fileOriginalPath, entry))
                    {
                        conversionInfoForOriginalFile = conversionInfo[entry];
                        break;
                    }
            }
            
			// If the conversion attempt succeeded,
			if (conversionInfoForOriginalFile != null && conversionInfoForOriginalFile.Count > 0)
			{
				// Copy the original file's conversion information for this file that is
                // dependent upon the original file.
					
				foreach (var CSharpCodeFileItem in conversionInfoForOriginalFile)
					if (!CSharpCodeFileItem.IsDependent)
						conversionInfo[fileDependentUponOriginalPath].Add(new CodeFileItem(CSharpCodeFileItem.FilePath, CSharpCodeFileItem.IsHeaderFile, CSharpCodeFileItem.IsClass, CSharpCodeFileItem.IsStruct, CSharpCodeFileItem.HasStartLine, CSharpCodeFileItem.StartLine, CSharpCodeFileItem.EndOfIncludesOrUsesLine, CSharpCodeFileItem.IsDependent, CSharpCodeFileItem.IsPartial));
			}
		}	
	}

	/// <summary>
	/// Registers an empty item list for a file, either in the current project's second-pass map or
	/// in the main map. An existing list is kept, so calling this again never drops items, and
	/// AddItem ignores any file not registered here first.
	/// </summary>
	internal static void AddFile(string fileOriginalPath, bool secondPass)
	{
		if (secondPass)
		{
			var projectKey = ConversionContext.CurrentProjectKey;

			if (!secondPassInfo.ContainsKey(projectKey))
				secondPassInfo.Add(projectKey, new Dictionary<string, List<CodeFileItem>>());

			if (!secondPassInfo[projectKey].ContainsKey(fileOriginalPath))
				secondPassInfo[projectKey].Add(fileOriginalPath, new List<CodeFileItem>());
		}
		else
        if (!conversionInfo.ContainsKey(fileOriginalPath))
			conversionInfo.Add(fileOriginalPath, new List<CodeFileItem>());
	}

	/// <summary>
	/// The target map is chosen by whether the current project has a second-pass entry, not by a
	/// flag: once that entry exists, every item for the project goes there, and items for files
	/// registered only in the main map are dropped without notice.
	/// </summary>
	internal static void AddItem(string filePath, string fileOriginalPath, bool isHeaderFile, bool isClass, bool isStruct, int startLine, int endOfIncludesOrUsesLine, bool isDependent, bool isPartial)
	{
		var projectKey = ConversionContext.CurrentProjectKey;

		if (secondPassInfo.ContainsKey(projectKey))
		{
			if (secondPassInfo[projectKey].ContainsKey(fileOriginalPath))
			    secondPassInfo[projectKey][fileOriginalPath].Add(new CodeFileItem(filePath, isHeaderFile, isClass, isStruct, startLine > 0, startLine, endOfIncludesOrUsesLine, isDependent, isPartial));
		}
		else
		if (conversionInfo.ContainsKey(fileOriginalPath))
 			conversionInfo[fileOriginalPath].Add(new CodeFileItem(filePath, isHeaderFile, isClass, isStruct, startLine > 0, startLine, endOfIncludesOrUsesLine, isDependent, isPartial));
	}	

	/// <summary>
	/// Builds the lookup key by prefixing the root namespace and a dot when one is given, so "Root"
	/// and "Form1.cs" give "Root.Form1.cs" and an empty namespace gives "Form1.cs". It then tries
	/// this class's maps, then the primary and secondary project caches with index, and returns
	/// null when none matches or any step throws, including a null namespace.
	/// </summary>
	internal static System.Collections.Generic.List<CodeFileItem> GetItems(string rootNamespace, int index, string fileNameOrExtension)
	{
		try
		{		
			System.Collections.Generic.List<CodeFileItem> CodeFileItems;
			
			var key = (rootNamespace.Length > 0 ? rootNamespace + '.' : "") + fileNameOrExtension;
		
			if (TryGetItems(key, out CodeFileItems))
		    	return CodeFileItems;
					
			if (ProjectCache.Primary.TryGetItems(key, index, out CodeFileItems))
				return CodeFileItems;
				
			if (ProjectCache.Secondary.TryGetItems(key, index, out CodeFileItems))
				return CodeFileItems;
					
			return null;
		}
		catch
		{}
		
		return null;
	}

	/// <summary>
	/// Looks in the current project's second-pass map and then in the main map, each by exact key
	/// first and then by a linear PathsMatch scan where the first key in dictionary order wins. A
	/// second-pass map that has no match still falls through to the main map, and codeFileItems is
	/// null only when false is returned.
	/// </summary>
	internal static bool TryGetItems(string key, out System.Collections.Generic.List<CodeFileItem> codeFileItems)
	{
		if (secondPassInfo.Count > 0)
		{
			var projectKey = ConversionContext.CurrentProjectKey;

			if (secondPassInfo.ContainsKey(projectKey))
			{
				if (secondPassInfo[projectKey].ContainsKey(key))
				{
					codeFileItems = secondPassInfo[projectKey][key];
					return true;
				}
	
				foreach (var entry in secondPassInfo[projectKey].Keys)
					if (PathHelper.PathsMatch(key, entry))
					{
						codeFileItems = secondPassInfo[projectKey][entry];
						return true;
					}
			}
		}
			
		if (conversionInfo.ContainsKey(key))
		{
			codeFileItems = conversionInfo[key];
			return true;
		}
	
		foreach (var entry in conversionInfo.Keys)
			if (PathHelper.PathsMatch(key, entry))
			{
				codeFileItems = conversionInfo[entry];
				return true;
			}

		codeFileItems = null;
		return false;		
	}

	// Define and initialize the Dictionary in which the project conversion information is kept.
	private static System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<CodeFileItem>> conversionInfo = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<CodeFileItem>>();

	// Define and initialize the Dictionary in which preemptive information is kept for the second
	// pass of a project conversion.
	private static System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<CodeFileItem>>> secondPassInfo = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<CodeFileItem>>>();
}

 /// <summary>
 /// Describes one file listed in a project: its source and target paths and its compiled, content,
 /// embedded-resource, dependent, linked, designer and excluded flags. The constructor only stores
 /// each argument in the matching field.
 /// </summary>
 class ProjectFileItem
{
	internal string FilePath;
	internal string TargetFilePath;
    internal bool IsCompiled;
    internal bool IsContent;
    internal bool IsEmbeddedResource;
    internal bool IsDependent;
    internal bool IsLinked;
    internal bool IsDesigner;
	internal bool IsExcluded;

	internal ProjectFileItem(string filePath,	string targetFilePath, bool isCompiled, bool isContent, bool isEmbeddedResource, bool isDependent,
        bool isLinked, bool isDesigner, bool isExcluded)
	{
		FilePath = filePath;
		TargetFilePath = targetFilePath;	
		IsCompiled = isCompiled;
		IsContent = isContent;
		IsEmbeddedResource = isEmbeddedResource;
		IsDependent = isDependent;
		IsLinked = isLinked;
		IsDesigner = isDesigner;
		IsExcluded = isExcluded;
	}
}
