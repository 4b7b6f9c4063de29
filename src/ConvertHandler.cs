/*
 * Converts C# sources, taken from a project file or from every .cs file below a folder, into C++
 * header files and optional .cpp files under an output folder. Both Convert overloads gather the
 * source paths, snapshot the warning counts and hand off to TranslationInitializationHelper.
 * Afterwards they save a history item that holds only this run's count differences. The helper
 * maps each source to a header path and writes a prepared copy there. It may merge partial types
 * into new files, then runs passes that read every header, some rewriting it in place. The static
 * flags and App.CancelRequested link this work to the UI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Windows.Forms;
using System.IO;
using CS_ToCPPConverter;
using CSToCPlusPlus;
using DorbevoFileIO = FileHelper;
using ConversionSession = WaitCursor;
using HeaderFilePreCompiledInfo = UnresolvedAssemblyReference;
using TypeSearchPass = LookupCategory;

/// <summary>
/// All members are static, so the flags declared here describe one conversion at a time for the
/// whole process.
/// </summary>
static class ConvertHandler
{
    /// <summary>
    /// This is true from the start of TranslationInitializationHelper until its finally block,
    /// including early returns on cancel. CheckIfConversionInProgress reads it to refuse a second
    /// run.
    /// </summary>
    private static bool translationInProgress;

    /// <summary>
    /// Clears the project flag and calls ConverterWarningsNotes.ResetState. It does not touch
    /// translationInProgress, which only the helper's finally block clears.
    /// </summary>
    internal static void ClearConversionInProgress()
    {
        ConversionInProgress = false;
        ConverterWarningsNotes.ResetState();
    }

    /// <summary>
    /// Project route: reads the project text, resolves references (asking through a dialog when
    /// some stay unresolved), collects the listed source files and runs the passes.
    /// numDotNetLinesConverted is 0 on every early return. Extra files are copied and history is
    /// saved only when the count ends above 0.
    /// </summary>
    internal static void Convert(string solutionDirectory, string csprojFilePath, string outputDirectory, System.Windows.Forms.ProgressBar progressBar, Label labelToUpdateText, out int numDotNetLinesConverted, bool skipPreCompiledHeaderPrompt, List<string> sourceFilePathsList, List<string> codeFilePathsList, bool createCppFiles)
    {
        numDotNetLinesConverted = 0;

        string fileContents;
        // fileContents serves as the project text for every later check, and CollectIncludedFiles
        // or CollectRelPathFiles may change it through ref.
        DorbevoFileIO.ReadFile(csprojFilePath, out fileContents);
        fileContents = fileContents.Replace("\"</Package>", "</Package>");
        // Replaces each backslash-quote pair with a plain quote, so text such as Name=\"x\"
        // becomes Name="x" before any parsing.
        fileContents = fileContents.Replace("\\\"", "\"");

        // Picks the route for the rest of the method. True uses ResolveReferences,
        // CollectIncludedFiles and the SDK scan; false uses ResolveOldProjectReferences and
        // CollectRelPathFiles.
        bool usesNativeCodeProcessor = AssemblyTypeHelper.UsesAssumedFrameworkEnvironment(fileContents);

        ConversionSupport.ResetAll();
        ConversionInProgress = true;
        // The user file sits beside the project, so App.csproj gives App.csproj.user. Its
        // reference paths are read only on the first route and only when the file exists.
        string userFilePath = csprojFilePath + ".user";
        bool userFileExists = File.Exists(userFilePath);
        List<HeaderFilePreCompiledInfo> preCompiledHeaderList = new List<HeaderFilePreCompiledInfo>();
        if (usesNativeCodeProcessor)
        {
            List<string> preCompiledHeaderFilePathsList = new List<string>();
            if (userFileExists)
            {
                ProjectFileReferences.ReadReferencePaths(userFilePath, preCompiledHeaderFilePathsList);
            }
            // Unresolved references are appended to preCompiledHeaderList, and that list decides
            // below whether the user is asked.
            ProjectFileReferences.ResolveReferences(solutionDirectory, fileContents, preCompiledHeaderList, preCompiledHeaderFilePathsList);
        }
        else
        {
            ProjectFileReferences.ResolveOldProjectReferences(solutionDirectory, fileContents, preCompiledHeaderList);
        }

        // There are three outcomes when references stay unresolved. With
        // skipPreCompiledHeaderPrompt they are written out with no dialog. Otherwise the dialog
        // decides, unless BypassAssemblyResolutionDialogs is set. With the bypass set, nothing is
        // shown and the conversion goes on.
        if (preCompiledHeaderList.Count > 0)
        {
            if (skipPreCompiledHeaderPrompt)
            {
                AssemblyTypeHelper.WriteUnresolvedAssemblies(preCompiledHeaderList);
            }
            else if (!AssemblyTypeHelper.BypassAssemblyResolutionDialogs)
            {
                bool continueWithConversion = true;
                // The dialog object is built and disposed in one statement. Only the
                // continueWithConversion flag it sets through ref is used afterwards.
                new frmAssemblyResolution(_g20._g36, solutionDirectory, "", ToUnresolvedAssemblies(preCompiledHeaderList), ref continueWithConversion).Dispose();
                if (!continueWithConversion)
                {
                    // This exit comes before ConversionSession.Add and the try block, so there is
                    // no session to remove.
                    ConversionInProgress = false;
                    // So the caller reports a cancelled conversion, not a completed one.
                    App.CancelRequested = true;
                    return;
                }
            }
        }

        // Paired with ConversionSession.Remove in the finally block below. ConversionSession is an
        // alias for WaitCursor.
        ConversionSession.Add();
        // Any exception from disabling the log view or resetting the counts is swallowed, so the
        // conversion goes on either way.
        try
        {
            AppUI.MainForm.ViewLogEnabled = false;
            ConverterWarningsNotes.ResetCounts();
        }
        catch
        {
        }

        try
        {
            // These are set before any pass runs, so they hold this run's folders whatever happens
            // later.
            HistoryManager.LastDorbevoProjectFolder = solutionDirectory;
            HistoryManager.LastTargetFolder = outputDirectory;

            if (!recursiveCallForEvents)
            {
                ProjectFileReferences.CopyBinFolder(solutionDirectory, outputDirectory);
            }

            ProjectFileReferences.DetectTargetFramework(fileContents, usesNativeCodeProcessor);

            List<string> sourceFilePathWithNamePortionList = new List<string>();
            List<string> subDirectoryList = new List<string>();
            List<string> precompiledHeadersInf2 = new List<string>();
            List<string> precompiledHeadersCpp2 = new List<string>();
            if (usesNativeCodeProcessor)
            {
                ProjectFileReferences.CollectIncludedFiles(ref fileContents, solutionDirectory, sourceFilePathWithNamePortionList, subDirectoryList, precompiledHeadersCpp2, precompiledHeadersInf2);
                // An SDK-style project compiles the .cs files below its folder besides those it
                // lists (such as linked files).
                ProjectFileReferences.CollectSdkProjectFiles(fileContents, solutionDirectory, sourceFilePathWithNamePortionList, subDirectoryList);
                // A false result stops here with no files converted. The finally block still
                // removes the session and clears the flag.
                if (!ProjectFileReferences.ValidateTargetPathDepth(outputDirectory, sourceFilePathWithNamePortionList, subDirectoryList))
                {
                    return;
                }
            }
            else
            {
                ProjectFileReferences.CollectRelPathFiles(ref fileContents, solutionDirectory, sourceFilePathWithNamePortionList, subDirectoryList, precompiledHeadersCpp2, precompiledHeadersInf2);
            }

            // Source paths go to the caller's list before conversion, so the caller sees them even
            // when the run is cancelled or stops early.
            for (int index = 0; index < sourceFilePathWithNamePortionList.Count; index++)
            {
                sourceFilePathsList.Add(sourceFilePathWithNamePortionList[index]);
            }

            // Snapshots the note, warning and to-do counts. The history item below stores the
            // difference: 12 notes before and 15 after records 3.
            int originalNumLinesConverted = ConverterWarningsNotes.NotesCount;
            int originalNumTabLinesConverted = ConverterWarningsNotes.WarningsCount;
            int originalNumTabsRemoved = ConverterWarningsNotes.ToDoTasksCount;

            // With no files found, the helper is not called, the count stays 0 and the block below
            // is skipped.
            if (sourceFilePathWithNamePortionList.Count > 0)
            {
                TranslationInitializationHelper(sourceFilePathWithNamePortionList, solutionDirectory, outputDirectory, out numDotNetLinesConverted, subDirectoryList, progressBar, labelToUpdateText, createCppFiles, codeFilePathsList, false);
            }
            else
            {
                _g20._g28("The .cs code files could not be parsed from the project file (" + Path.GetFileName(csprojFilePath) + "). Contact Northwind Tools (support@northwind.example)");
            }

            // The count is built in the helper's first pass. A run cancelled in a later pass
            // therefore still reaches this block with a positive count.
            if (numDotNetLinesConverted > 0)
            {
                if (precompiledHeadersCpp2.Count > 0)
                {
                    // Copies the extra files gathered by the collectors into the output folder,
                    // passing the two lists they filled together.
                    ProjectFileReferences.CopyFiles(precompiledHeadersCpp2, outputDirectory, precompiledHeadersInf2, null);
                }

                DorbevoSettings.SaveHistoryItem(csprojFilePath, outputDirectory, ConverterWarningsNotes.NotesCount - originalNumLinesConverted,
                                ConverterWarningsNotes.WarningsCount - originalNumTabLinesConverted,
                                ConverterWarningsNotes.ToDoTasksCount - originalNumTabsRemoved);
            }
        }
        finally
        {
            // Runs on every exit from the try block, including the ValidateTargetPathDepth return.
            ConversionSession.Remove();
            ConversionInProgress = false;
        }
    }

    /// <summary>
    /// Folder route: every .cs file below sourceDir is converted, with output paths that mirror the
    /// source folders. No project file, references or dialog are involved, and ConversionInProgress
    /// is not set.
    /// </summary>
    internal static void Convert(string sourceDir, string outputDirectory, ProgressBar progressBar, Label labelToUpdateText, out int numDotNetLinesConverted, List<string> sourceFilePathsList, List<string> codeFilePathsList, bool createCppFiles)
    {
        numDotNetLinesConverted = 0;

        ConversionSupport.ResetAll();

        ConversionSession.Add();
        HistoryManager.LastTargetFolder = outputDirectory;
        HistoryManager.LastSourceFolder = sourceDir;

        // This comes first because the keepDirectoryStructure branch of the helper builds paths
        // under outputDirectory that mirror sourceDir, and it does not create their folders.
        FileHelper.CreateDirectoryTree(sourceDir, outputDirectory, sourceDir, outputDirectory);
        List<string> sourceFilePathWithNamePortionList = new List<string>();
        List<string> codeFileDirectoriesForSourceFiles = new List<string>();
        FileHelper.FindFiles(sourceDir, "*.cs", sourceFilePathWithNamePortionList);
        // Adds one null entry per source, because the helper reads codeFileDirectories at the same
        // index as the sources. Null sends every file through the helper's keepDirectoryStructure
        // branch.
        codeFileDirectoriesForSourceFiles.AddRange(new string[sourceFilePathWithNamePortionList.Count]);
        for (int i = 0; i < sourceFilePathWithNamePortionList.Count; i++)
        {
            sourceFilePathsList.Add(sourceFilePathWithNamePortionList[i]);
        }

        // As in the project overload, the history item records only this run's difference.
        int originalNumLinesConverted = ConverterWarningsNotes.NotesCount, originalNumTabLinesConverted = ConverterWarningsNotes.WarningsCount, originalNumTabsRemoved = ConverterWarningsNotes.ToDoTasksCount;
        if (sourceFilePathWithNamePortionList.Count > 0)
        {
            TranslationInitializationHelper(sourceFilePathWithNamePortionList, sourceDir, outputDirectory, out numDotNetLinesConverted, codeFileDirectoriesForSourceFiles, progressBar, labelToUpdateText, createCppFiles, codeFilePathsList, true);
        }
        else
        {
            // Reported through _g20._g28. The count stays 0, so no history item is saved.
            _g20._g28("No .cs code files could not be found in the directory specified.");
        }

        // As in the project overload, history is saved only when at least one source line was
        // read. It has no try/finally, so an exception skips ConversionSession.Remove.
        if (numDotNetLinesConverted > 0)
            DorbevoSettings.SaveHistoryItem(sourceDir, outputDirectory, ConverterWarningsNotes.NotesCount - originalNumLinesConverted,
                            ConverterWarningsNotes.WarningsCount - originalNumTabLinesConverted,
                            ConverterWarningsNotes.ToDoTasksCount - originalNumTabsRemoved);

        ConversionSession.Remove();
    }

  #region Converting Files

    /// <summary>
    /// Reading this property has a side effect: while a translation runs it shows a message box
    /// before returning true. Callers should read it once, as a guard.
    /// </summary>
    internal static bool CheckIfConversionInProgress
  {
    get
    {
      if (translationInProgress)
      {
        MessageBox.Show(_g20._g36, "Files are being converted - please wait", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        return true;
      }
      return false;
    }
  }

    /// <summary>
    /// outputs numDotNetLinesConverted
    /// </summary>
    internal static void TranslationInitializationHelper(List<string> sourceFilePathsList, string sourceDirectory, string outputDirectory, out int numDotNetLinesConverted, List<string> codeFileDirectories, ProgressBar progressBar, Label labelToUpdateText, bool createCppFiles, List<string> codeFilePathsList, bool keepDirectoryStructure)
    {
      // Set before the try block so that its finally clears the flag on every exit, including the
      // cancel returns inside each pass.
      translationInProgress = true;
      try
      {
        numDotNetLinesConverted = 0;

        // Returns with numDotNetLinesConverted at 0 when _g20._g42 returns false for these files.
        if (!_g20._g42(sourceFilePathsList, _g20._g41.ProjectsOrFolders)) { return; }

        // Each pass sets Value to index + 1, so Maximum must equal the list length. It is reset
        // after merging, because merging can change the count.
        progressBar.Maximum = sourceFilePathsList.Count;
        progressBar.Minimum = 0;
        progressBar.Value = 0;
        progressBar.Refresh();
        // DoEvents lets the form repaint and handle clicks such as Cancel while these loops run.
        // Every pass calls it once per file.
        Application.DoEvents();

        List<string> codeFilePathsList2 = new List<string>();
        // Builds one header path per source, in the same order, so codeFilePathsList2[i] is the
        // working copy of sourceFilePathsList[i] until merging removes or appends entries.
        for (int index = 0; index < sourceFilePathsList.Count; index++)
        {
            string fileName = Path.GetFileName(sourceFilePathsList[index]);
            string codeFileDirectory = codeFileDirectories[index];
            string codeFileNameExtension = ConverterSettings.FileSuffix;
            string codeFilePath;
            // Null or empty means no subfolder. The folder route mirrors the source path, while
            // the project route puts every header straight into outputDirectory.
            if (codeFileDirectory == null || codeFileDirectory.Length == 0)
            {
                if (keepDirectoryStructure)
                {
                    codeFilePath = StringFunctions.GetReplaced(sourceFilePathsList[index], sourceDirectory, outputDirectory, false, true, true);
                    // Cuts the 3 characters of ".cs" and appends the suffix and ".h". With
                    // FileSuffix "X", a mirrored path ending in A.cs ends in AX.h.
                    codeFilePath = codeFilePath.Substring(0, codeFilePath.Length - ".cs".Length) + codeFileNameExtension + ".h";
                }
                else
                {
                    string headerFileName = fileName.Substring(0, fileName.Length - 3) + codeFileNameExtension + ".h";
                    codeFilePath = outputDirectory + "\\" + headerFileName;
                }
            }
            else //if codeFileDirectory is not blank
            {
                string codeFileName = fileName.Substring(0, fileName.Length - 3) + codeFileNameExtension + ".h";
                // The subfolder under outputDirectory is created when missing, because the first
                // pass writes into it straight away.
                string specificSubdirectory = outputDirectory + "\\" + codeFileDirectory;
                if (!Directory.Exists(specificSubdirectory))
                {
                    Directory.CreateDirectory(specificSubdirectory);
                }
                codeFilePath = specificSubdirectory + "\\" + codeFileName;
            }

            codeFilePathsList2.Add(codeFilePath);
        }

        CSharpSource.DefaultCommentPrefix = "//";

        if (_g20._g26)
        {
            Console.WriteLine("First pass...");
        }

        // First pass: each source is read with its encoding, run through _g353._g355, and the
        // result is written to its header path in that encoding. From here on every pass works
        // only on the header files, never on the sources.
        for (int index = 0; index < sourceFilePathsList.Count; index++)
        {
            progressBar.Value = index + 1;
            progressBar.Refresh();
            labelToUpdateText.Text = "First pass: " + sourceFilePathsList[index];
            labelToUpdateText.Refresh();
            Application.DoEvents();
            // The Cancel button (App.CancelRequested) stops the run between files.
            if (App.CancelRequested) { return; }

            string fileContents;
            Encoding encoding;
            DorbevoFileIO.ReadFile(sourceFilePathsList[index], out fileContents, out encoding);

            string fileName = Path.GetFileName(sourceFilePathsList[index]);

            int numLinesInFile;
            string preparedFileContents = _g353._g355(fileContents, out numLinesInFile, false, false, false, fileName);
            // The line count grows only here. Files of 120 and 80 lines give 200.
            numDotNetLinesConverted = numDotNetLinesConverted + numLinesInFile;
            DorbevoFileIO.WriteFile(codeFilePathsList2[index], preparedFileContents, encoding);
        }

        CSharpSource.DefaultCommentPrefix = "//";

        // Partial type gathering runs only while MultiFileAnalysis is false, which is its default.
        if (!MultiFileAnalysis)
     {
      Dictionary<string, MergedPartialType> typeNameParameters = new Dictionary<string, MergedPartialType>();
      bool conversionOccurred = false;
      for (int index = 0; index < codeFilePathsList2.Count; index++)
      {
        string currentCodeFileContents;
        Encoding currentEncoding;
        DorbevoFileIO.ReadFile(codeFilePathsList2[index], out currentCodeFileContents, out currentEncoding);

        bool conversionOccurredForCurrentFile;
        bool fileReadyForConversion;
        // typeNameParameters collects data across all files. Each call reports two flags: one sets
        // conversionOccurred, and the other drops the file from the list.
        _g353.ExtractPartialTypes(currentCodeFileContents, codeFilePathsList2[index], typeNameParameters, currentEncoding, out conversionOccurredForCurrentFile, out fileReadyForConversion);

        if (conversionOccurredForCurrentFile)
        {
          conversionOccurred = true;
        }

        if (fileReadyForConversion)
        {
          codeFilePathsList2.RemoveAt(index);
          // index-- offsets the loop's ++, so the entry that slid into this slot is not skipped.
          // After removing entry 2, the old entry 3 is read next.
          index--;
        }
      }

      if (conversionOccurred)
      {
        // Runs only when some file set the flag. WriteMergedTypeFiles appends the new files to
        // codeFilePathsList2, so every later pass handles them.
        WriteMergedTypeFiles(typeNameParameters, codeFilePathsList2);
      }
      }

        progressBar.Maximum = codeFilePathsList2.Count;

        if (_g20._g26)
        {
      Console.WriteLine("Second pass...");
        }

        // The second to fifth passes share one shape: read each header, split it into lines and
        // pass them to CodeDetails.AcquireCodeDetailsPass with one TypeSearchPass category. None
        // of these passes writes a file. Each category is gathered from every file before the next
        // one starts.
        for (int index = 0; index < codeFilePathsList2.Count; index++)
        {
            progressBar.Value = index + 1;
            progressBar.Refresh();
            labelToUpdateText.Text = "Second pass: " + codeFilePathsList2[index];
            labelToUpdateText.Refresh();
            Application.DoEvents();
            if (App.CancelRequested) { return; }

            string currentCodeFileContents;
            DorbevoFileIO.ReadFile(codeFilePathsList2[index], out currentCodeFileContents);

            List<string> typeValueList = new List<string>();
            typeValueList.AddRange(StringFunctions.SplitLines(currentCodeFileContents));

            string fileName = Path.GetFileName(codeFilePathsList2[index]);
            CppConversionHelper.CurrentFileName = fileName;
            // Gives the header's folder relative to outputDirectory, such as Sub/ for a header in
            // outputDirectory\Sub.
            string relativePath = GetRelativePath(codeFilePathsList2[index], outputDirectory);
            CodeDetails.AcquireCodeDetailsPass(typeValueList, TypeSearchPass.TypesIndexersAndAssemblyBaseClassMembers, false, fileName, relativePath);
        }

        if (_g20._g26)
        {
      Console.WriteLine("Third pass...");
        }

        for (int index = 0; index < codeFilePathsList2.Count; index++)
        {
            progressBar.Value = index + 1;
            progressBar.Refresh();
            labelToUpdateText.Text = "Third pass: " + codeFilePathsList2[index];
            labelToUpdateText.Refresh();
            Application.DoEvents();
            if (App.CancelRequested) { return; }

            string currentCodeFileContents;
            DorbevoFileIO.ReadFile(codeFilePathsList2[index], out currentCodeFileContents);

            List<string> typeValueList = new List<string>();
            typeValueList.AddRange(StringFunctions.SplitLines(currentCodeFileContents));

            string fileName = Path.GetFileName(codeFilePathsList2[index]);
            CppConversionHelper.CurrentFileName = fileName;
            string relativePath = GetRelativePath(codeFilePathsList2[index], outputDirectory);
            CodeDetails.AcquireCodeDetailsPass(typeValueList, TypeSearchPass.BaseClasses, false, fileName, relativePath);
        }

        if (_g20._g26)
        {
      Console.WriteLine("Fourth pass...");
        }

        for (int index = 0; index < codeFilePathsList2.Count; index++)
        {
            progressBar.Value = index + 1;
            progressBar.Refresh();
            labelToUpdateText.Text = "Fourth pass: " + codeFilePathsList2[index];
            labelToUpdateText.Refresh();
            Application.DoEvents();
            if (App.CancelRequested) { return; }

            string currentCodeFileContents;
            DorbevoFileIO.ReadFile(codeFilePathsList2[index], out currentCodeFileContents);

            List<string> typeValueList = new List<string>();
            typeValueList.AddRange(StringFunctions.SplitLines(currentCodeFileContents));

            string fileName = Path.GetFileName(codeFilePathsList2[index]);
            CppConversionHelper.CurrentFileName = fileName;
            string relativePath = GetRelativePath(codeFilePathsList2[index], outputDirectory);
            CodeDetails.AcquireCodeDetailsPass(typeValueList, TypeSearchPass.Members, false, fileName, relativePath);
        }

        if (_g20._g26)
        {
      Console.WriteLine("Fifth pass...");
        }

        for (int index = 0; index < codeFilePathsList2.Count; index++)
        {
            progressBar.Value = index + 1;
            progressBar.Refresh();
            labelToUpdateText.Text = "Fifth pass: " + codeFilePathsList2[index];
            labelToUpdateText.Refresh();
            Application.DoEvents();
            if (App.CancelRequested) { return; }

            string currentCodeFileContents;
            DorbevoFileIO.ReadFile(codeFilePathsList2[index], out currentCodeFileContents);

            List<string> typeValueList = new List<string>();
            typeValueList.AddRange(StringFunctions.SplitLines(currentCodeFileContents));

            string fileName = Path.GetFileName(codeFilePathsList2[index]);
            CppConversionHelper.CurrentFileName = fileName;
            string relativePath = GetRelativePath(codeFilePathsList2[index], outputDirectory);
            CodeDetails.AcquireCodeDetailsPass(typeValueList, TypeSearchPass.UserBaseClassMembers, false, fileName, relativePath);
        }

        // Cleared right before the sixth pass. The helper class files are written from it once
        // that pass ends.
        HelperClassRegistry.ResetAll();

        if (_g20._g26)
        {
      Console.WriteLine("Sixth pass...");
        }

        for (int index = 0; index < codeFilePathsList2.Count; index++)
        {
            progressBar.Value = index + 1;
            progressBar.Refresh();
            labelToUpdateText.Text = "Sixth pass " + codeFilePathsList2[index];
            labelToUpdateText.Refresh();
            Application.DoEvents();
            if (App.CancelRequested) { return; }

            string currentCodeFileContents;
            Encoding encoding;
            DorbevoFileIO.ReadFile(codeFilePathsList2[index], out currentCodeFileContents, out encoding);

            string fileName = Path.GetFileName(codeFilePathsList2[index]);
            CppConversionHelper.CurrentFileName = fileName;
            LibraryTypeTables.VisualBasicTypes.ReadSourceImports(true, currentCodeFileContents, false);
            string relativePath = GetRelativePath(codeFilePathsList2[index], outputDirectory);
            // RunMainPass returns the new header text and gives the .cpp text through
            // cppFileContents. The header is rewritten in place with the encoding it was read in.
            string fileContents = ConversionPasses.RunMainPass(currentCodeFileContents, false, false, false, createCppFiles, out string cppFileContents, fileName, relativePath);
            DorbevoFileIO.WriteFile(codeFilePathsList2[index], fileContents, encoding);

            if (createCppFiles)
            {
                // Drops the 2 characters of ".h" and appends ".cpp", so C:\Out\A.h gives
                // C:\Out\A.cpp. The seventh and eighth passes derive the same path.
                string filePath = codeFilePathsList2[index].Substring(0, codeFilePathsList2[index].Length - 2) + ".cpp";
                DorbevoFileIO.WriteFile(filePath, cppFileContents, encoding);
            }
        }

        // Written once, into outputDirectory, after every file's main pass.
        HelperClassRegistry.WriteHelperClassFiles(outputDirectory);

        if (_g20._g26)
        {
      Console.WriteLine("Seventh pass...");
        }

        for (int index = 0; index < codeFilePathsList2.Count; index++)
        {
            progressBar.Value = index + 1;
            progressBar.Refresh();
            labelToUpdateText.Text = "Seventh pass: " + codeFilePathsList2[index];
            labelToUpdateText.Refresh();
            Application.DoEvents();
            if (App.CancelRequested) { return; }

            string currentCodeFileContents;
            Encoding encoding;
            DorbevoFileIO.ReadFile(codeFilePathsList2[index], out currentCodeFileContents, out encoding);

            string fileName = Path.GetFileName(codeFilePathsList2[index]);
      currentCodeFileContents = ConversionPasses.RunFinalPass(currentCodeFileContents, false, false, out bool isInterface, fileName);

            CppConversionHelper.AddUsingNamespaceSystem(ref currentCodeFileContents);
            if (ConverterSettings.IncludeGuardUsePragmaOnce)
            {
                currentCodeFileContents = "#pragma once" + StringFunctions.NewLine + StringFunctions.NewLine + currentCodeFileContents;
            }
            else
            {
                string convertedFileName = Path.GetFileName(codeFilePathsList2[index]);
                currentCodeFileContents = CppConversionHelper.AddHeaderGuard(currentCodeFileContents, convertedFileName);
            }

            // Trims leading line breaks, so the file starts with its first real line.
            DorbevoFileIO.WriteFile(codeFilePathsList2[index], currentCodeFileContents.TrimStart('\n', '\r'), encoding);
            codeFilePathsList.Add(codeFilePathsList2[index]);

            if (createCppFiles)
            {
                string filePath = codeFilePathsList2[index].Substring(0, codeFilePathsList2[index].Length - 2) + ".cpp";
                DorbevoFileIO.ReadFile(filePath, out string currentCppFileContents, out Encoding cppEncoding);
                // An empty .cpp text is written back unchanged, but its path is still added to the
                // caller's list.
                if (currentCppFileContents.Length > 0)
                {
                    currentCppFileContents = ConversionPasses.RunFinalPass(currentCppFileContents, false, true, out bool isInterface2, fileName);
                    CppConversionHelper.AddUsingNamespaceSystem(ref currentCppFileContents);
                }
                DorbevoFileIO.WriteFile(filePath, currentCppFileContents, cppEncoding);
                codeFilePathsList.Add(filePath);
            }
        }

        // The eighth pass runs only when a comment tag is set: code in comment blocks marked with the
        // tag is converted too.
        if (OptionsManager.CommentTag.Length > 0)
        {
      if (_g20._g26)
      {
          Console.WriteLine("Eighth pass...");
      }

      for (int index = 0; index < codeFilePathsList2.Count; index++)
            {
                progressBar.Value = index + 1;
                progressBar.Refresh();
                labelToUpdateText.Text = "Eighth pass: " + codeFilePathsList2[index];
                labelToUpdateText.Refresh();
                Application.DoEvents();
                if (App.CancelRequested) { return; }

                string currentCodeFileContents;
                Encoding encoding;
                DorbevoFileIO.ReadFile(codeFilePathsList2[index], out currentCodeFileContents, out encoding);

                // The header text and the .cpp text both go through
                // ConversionPasses.ConvertToHeader for their tagged blocks.
                currentCodeFileContents = CommonUtilities.ConvertTaggedCommentBlocks(currentCodeFileContents, OptionsManager.CommentTag, new SourceConverter(ConversionPasses.ConvertToHeader));

                DorbevoFileIO.WriteFile(codeFilePathsList2[index], currentCodeFileContents.TrimStart('\n', '\r'), encoding);

                if (createCppFiles)
                {
                    string filePath = codeFilePathsList2[index].Substring(0, codeFilePathsList2[index].Length - 2) + ".cpp";
                    DorbevoFileIO.ReadFile(filePath, out string currentCppFileContents, out Encoding cppEncoding);

                    if (currentCppFileContents.Length > 0)
                    {
                        currentCppFileContents = CommonUtilities.ConvertTaggedCommentBlocks(currentCppFileContents, OptionsManager.CommentTag, new SourceConverter(ConversionPasses.ConvertToHeader));
                    }

                    DorbevoFileIO.WriteFile(filePath, currentCppFileContents, cppEncoding);
                }
            }
        }

        // The status label is cleared only on a full run. Cancel returns leave the last pass text
        // showing.
        labelToUpdateText.Text = "";
        labelToUpdateText.Refresh();

    }
        finally
        {
            translationInProgress = false;
        }
  }

  #endregion Converting Files

    /// <summary>
    /// Set by the project Convert overload and cleared by its finally block, its cancel path or
    /// ClearConversionInProgress. The folder overload never sets it.
    /// </summary>
    internal static bool ConversionInProgress = false;

    /// <summary>
    /// When set, the parts of a partial type in several files are not gathered into one file
    /// before the type passes, and each file is converted as it is. No run sets it today.
    /// </summary>
    internal static bool MultiFileAnalysis = false;

    /// <summary>
    /// When set, a project conversion does not replace the output's bin folder with a copy of the
    /// project's. No run sets it today.
    /// </summary>
    internal static bool recursiveCallForEvents = false;

    /// <summary>
    /// The folder of a file below folder, with '/' separators and a trailing '/', as the include
    /// paths of the converted files take it (the path written before a header's file name, and
    /// the root that a file's own includes are made relative to; see CppConversionHelper.IncludePath):
    /// "C:\Out\Sub\Foo.h" below "C:\Out" gives "Sub/". A file directly in folder, or outside
    /// it, gives "".
    /// </summary>
    private static string GetRelativePath(string filePath, string folder)
    {
        // Trailing separators are cut, so C:\Out and C:\Out\ behave alike.
        string root = folder.TrimEnd('\\', '/');
        // The separator check keeps a sibling such as C:\Output\A.h from counting as below C:\Out.
        // The prefix match ignores case.
        if (root.Length > 0 && filePath.Length > root.Length && filePath.StartsWith(root, StringComparison.OrdinalIgnoreCase) && (filePath[root.Length] == '\\' || filePath[root.Length] == '/'))
        {
            string relativePath = filePath.Substring(root.Length + 1).Replace('\\', '/');
            // Keeps the text up to the last '/', so Sub/Deep/A.h gives Sub/Deep/. A.h alone gives
            // "" because LastIndexOf returns -1.
            return relativePath.Substring(0, relativePath.LastIndexOf('/') + 1);
        }
        return "";
    }

    /// <summary>
    /// The unresolved references as the assembly resolution dialog lists them.
    /// </summary>
    private static List<clsUnresolvedAssembly> ToUnresolvedAssemblies(List<HeaderFilePreCompiledInfo> references)
    {
        List<clsUnresolvedAssembly> unresolved = new List<clsUnresolvedAssembly>();
        foreach (HeaderFilePreCompiledInfo reference in references)
        {
            clsUnresolvedAssembly assembly = new clsUnresolvedAssembly();
            assembly.strAssemblyName = reference.AssemblyName;
            assembly.strPackageName = reference.ProjectName;
            assembly.blnReference = reference.IsInterop;
            unresolved.Add(assembly);
        }
        return unresolved;
    }

    /// <summary>
    /// Writes each partial type that _g353.ExtractPartialTypes gathered from the files (all its parts in one
    /// declaration) to a file of its own beside the file its first part came from, and adds the
    /// new files to codeFilePaths so the later passes convert them. The file is named after the
    /// type, e.g. "Ns.Form1" gives "Form1.h" (with the file suffix setting); a name already taken
    /// gets " - 2", " - 3" and so on.
    /// </summary>
    private static void WriteMergedTypeFiles(Dictionary<string, MergedPartialType> types, List<string> codeFilePaths)
    {
        foreach (KeyValuePair<string, MergedPartialType> pair in types)
        {
            MergedPartialType type = pair.Value;
            string typeName = pair.Key;
            // Keys may carry a " - generic" tail, which is cut first. Then only the part after the
            // last dot is kept, so Ns.Box - generic gives Box, and a name without dots is kept
            // whole.
            int genericIndex = typeName.IndexOf(" - generic", StringComparison.Ordinal);
            if (genericIndex > -1)
                typeName = typeName.Substring(0, genericIndex);
            typeName = typeName.Substring(typeName.LastIndexOf('.') + 1);

            StringBuilder text = new StringBuilder();
            foreach (string headerLine in type.HeaderLines)
                text.Append(headerLine + StringFunctions.NewLine);
            // The namespace block is opened here, and closed after the type, only when Namespace
            // is not empty.
            if (type.Namespace.Length > 0)
                text.Append(CSharpKeywords.Namespace + " " + type.Namespace + StringFunctions.NewLine + "{" + StringFunctions.NewLine);
            if (type.LeadingComments.Length > 0)
                text.Append(type.LeadingComments + StringFunctions.NewLine);

            // The declaration is written without 'partial', now that it holds every part.
            string header = type.Header;
            // header is passed by ref and comes back without its partial modifier.
            AssemblyTypeHelper.RemovePartialModifier(ref header, "");
            string declaration = header + type.GenericParameters;
            if (type.BaseTypes.Count > 0)
                declaration += " : " + string.Join(", ", type.BaseTypes.ToArray());
            if (type.Constraints.Length > 0)
                declaration += " " + type.Constraints;
            // The braces take the header's own leading whitespace, so they line up with the
            // declaration.
            string indent = StringFunctions.GetLeadingWhitespace(header);
            text.Append(declaration + StringFunctions.NewLine + indent + "{" + StringFunctions.NewLine);
            foreach (string bodyLine in type.BodyLines)
                text.Append(bodyLine + StringFunctions.NewLine);
            text.Append(indent + "}" + StringFunctions.NewLine);
            if (type.Namespace.Length > 0)
                text.Append("}" + StringFunctions.NewLine);

            string filePath = Path.Combine(type.Directory, typeName + ConverterSettings.FileSuffix + ".h");
            // Checks both the disk and this run's list. Two types with the same short name from
            // different namespaces therefore get Box.h and Box - 2.h, with the suffix before .h.
            for (int number = 2; codeFilePaths.Contains(filePath) || File.Exists(filePath); number++)
                filePath = Path.Combine(type.Directory, typeName + " - " + number.ToString() + ConverterSettings.FileSuffix + ".h");

            // Written in the encoding recorded with the type.
            DorbevoFileIO.WriteFile(filePath, text.ToString(), type.FileEncoding);
            codeFilePaths.Add(filePath);
        }
    }
}
