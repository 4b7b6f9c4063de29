using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Windows.Forms;
using System.IO;

/// <summary>
/// Drives a whole conversion, either from a project file or from a folder of .cs files, through the
/// shared multi-pass translator. All state here is static, so only one conversion runs at a time.
/// </summary>
static class ConvertHandler
{
    /// <summary>
    /// Set only while TranslationInitializationHelper runs and cleared in its finally block.
    /// CheckIfConversionInProgress reads it to refuse a second start.
    /// </summary>
    private static bool translationInProgress;

    /// <summary>
    /// Resets the in-progress flag and the collected warnings so that a new conversion starts from
    /// a clean state.
    /// </summary>
    internal static void ClearConversionInProgress()
    {
        ConversionInProgress = false;
        WarningsForm.ResetWarningsList();
    }

    /// <summary>
    /// Converts the .cs files listed in a project file. Source paths are appended to
    /// sourceFilePathsList and generated .h/.cpp paths to codeFilePathsList.
    /// numDotNetLinesConverted stays 0 whenever the method returns early.
    /// </summary>
    internal static void Convert(string solutionDirectory, string csprojFilePath, string outputDirectory, System.Windows.Forms.ProgressBar progressBar, Label labelToUpdateText, out int numDotNetLinesConverted, bool skipPreCompiledHeaderPrompt, List<string> sourceFilePathsList, List<string> codeFilePathsList, bool createCppFiles)
    {
        numDotNetLinesConverted = 0;

        string fileContents;
        DorbevoFileIO.ReadFile(csprojFilePath, out fileContents);
        // These two replacements are applied to the project text before any parsing, so every
        // later step sees the rewritten text.
        fileContents = fileContents.Replace("\"</Package>", "</Package>");
        fileContents = fileContents.Replace("\\\"", "\"");

        // This decides which project layout the precompiled-header search and the file-list
        // extraction below assume.
        bool usesNativeCodeProcessor = CsprojFileWorker.UsesNativeCodeProcessor(fileContents);

        PreprocessorParser.ReinitializeFile();
        ConversionInProgress = true;
        string userFilePath = csprojFilePath + ".user";
        bool userFileExists = File.Exists(userFilePath);
        List<HeaderFilePreCompiledInfo> preCompiledHeaderList = new List<HeaderFilePreCompiledInfo>();
        if (usesNativeCodeProcessor)
        {
            List<string> preCompiledHeaderFilePathsList = new List<string>();
            // Header paths already recorded in a ".user" file beside the project are collected
            // first, so the search below can take them into account.
            if (userFileExists)
            {
                PreCompiledHeaderWorker.GetPreCompiledHeaderFilePathsFromConvertedCsprojFile(userFilePath, preCompiledHeaderFilePathsList);
            }
            PreCompiledHeaderWorker.FindPreCompiledHeadersForCsprojFile(solutionDirectory, fileContents, preCompiledHeaderList, preCompiledHeaderFilePathsList);
        }
        else
        {
            PreCompiledHeaderWorker.FindHeaderFilesInCppFormat(solutionDirectory, fileContents, preCompiledHeaderList);
        }

        if (preCompiledHeaderList.Count > 0)
        {
            // With the prompt skipped, the headers are checked without asking the user. When the
            // user has chosen to ignore precompiled headers, no check or prompt happens at all.
            if (skipPreCompiledHeaderPrompt)
            {
                CsprojFileWorker.CheckForPreCompiledHeadersInCsprojFileCode(preCompiledHeaderList);
            }
            else if (!CsprojFileWorker.ignorePrecompiledHeaders)
            {
                bool continueWithConversion = true;
                new PreCompiledHeadersForm(NativeTranslatorForm.nativeTranslatorForm, solutionDirectory, "", preCompiledHeaderList, ref continueWithConversion, "html\\hs100.htm");
                // The user cancelled in the dialog. The flag has to be cleared by hand here
                // because this return comes before the try/finally below.
                if (!continueWithConversion)
                {
                    ConversionInProgress = false;
                    return;
                }
            }
        }

        ConversionSession.Add();
        // A failure to reset the warnings window must not stop the conversion, so any exception
        // here is deliberately ignored.
        try
        {
            WarningsForm.warningsForm.HideWarnings();
            WarningsForm.warningsForm.ClearWarnings();
        }
        catch
        {
        }

        try
        {
            CreateConversionCsFileInVCProject.solutionDirectory = solutionDirectory;
            CreateConversionCsFileInVCProject.projectName = outputDirectory;

            // Skipped during a recursive call, so the VC conversion files are added and shown only
            // once.
            if (!ConversionOptions.recursiveCallForEvents)
            {
                PreCompiledHeaderWorker.AddVCConversionCsFilesAndShowThemInSolutionExplorer(solutionDirectory, outputDirectory);
            }

            PreCompiledHeaderWorker.RegisterProjectName(fileContents, usesNativeCodeProcessor);

            List<string> sourceFilePathWithNamePortionList = new List<string>();
            List<string> subDirectoryList = new List<string>();
            List<string> precompiledHeadersInf2 = new List<string>();
            List<string> precompiledHeadersCpp2 = new List<string>();
            if (usesNativeCodeProcessor)
            {
                PreCompiledHeaderWorker.FindFilePathsListFromProjFile(ref fileContents, solutionDirectory, sourceFilePathWithNamePortionList, subDirectoryList, precompiledHeadersCpp2, precompiledHeadersInf2);
                if (!PreCompiledHeaderWorker.CheckForCsFileToConvert(outputDirectory, sourceFilePathWithNamePortionList, subDirectoryList))
                {
                    // Leaving here still runs the finally block, so the session count and the
                    // in-progress flag stay balanced.
                    return;
                }
            }
            else
            {
                PreCompiledHeaderWorker.FindCsFilesListInCsprojFormat(ref fileContents, solutionDirectory, sourceFilePathWithNamePortionList, subDirectoryList, precompiledHeadersCpp2, precompiledHeadersInf2);
            }

            for (int index = 0; index < sourceFilePathWithNamePortionList.Count; index++)
            {
                sourceFilePathsList.Add(sourceFilePathWithNamePortionList[index]);
            }

            // The statistics are cumulative across conversions. These snapshots let the history
            // item record only this run's difference, for example 1200 before and 1450 after gives
            // 250.
            int originalNumLinesConverted = TranslationStatistics.numLinesConverted;
            int originalNumTabLinesConverted = TranslationStatistics.numTabLinesConverted;
            int originalNumTabsRemoved = TranslationStatistics.numTabsRemoved;

            if (sourceFilePathWithNamePortionList.Count > 0)
            {
                TranslationInitializationHelper(sourceFilePathWithNamePortionList, solutionDirectory, outputDirectory, out numDotNetLinesConverted, subDirectoryList, progressBar, labelToUpdateText, createCppFiles, codeFilePathsList, false);
            }
            else
            {
                NativeTranslatorForm.CaptureTools("The .cs code files could not be parsed from the project file (" + Path.GetFileName(csprojFilePath) + "). Contact Northwind Tools (support@northwind.example)");
            }

            // History and precompiled-header output are produced only when at least one source
            // line was read.
            if (numDotNetLinesConverted > 0)
            {
                if (precompiledHeadersCpp2.Count > 0)
                {
                    PreCompiledHeaderWorker.CreateConvertedPrecompiledHeaderForExistingV2Converter(precompiledHeadersCpp2, outputDirectory, precompiledHeadersInf2, progressBar, labelToUpdateText, null);
                }

                DorbevoSettings.SaveHistoryItem(csprojFilePath, outputDirectory, TranslationStatistics.numLinesConverted - originalNumLinesConverted,
                                TranslationStatistics.numTabLinesConverted - originalNumTabLinesConverted,
                                TranslationStatistics.numTabsRemoved - originalNumTabsRemoved);
            }
        }
        finally
        {
            ConversionSession.Remove();
            ConversionInProgress = false;
        }
    }

    /// <summary>
    /// Converts every .cs file found under sourceDir, keeping the folder layout in the output.
    /// </summary>
    internal static void Convert(string sourceDir, string outputDirectory, ProgressBar progressBar, Label labelToUpdateText, out int numDotNetLinesConverted, List<string> sourceFilePathsList, List<string> codeFilePathsList, bool createCppFiles)
    {
        numDotNetLinesConverted = 0;

        PreprocessorParser.ReinitializeFile();

        ConversionSession.Add();
        CreateConversionCsFileInVCProject.projectName = outputDirectory;
        CreateConversionCsFileInVCProject.sourceDirectory = sourceDir;

        DorbevoFileIO.RegisterProjectName(sourceDir, outputDirectory, sourceDir, outputDirectory);
        List<string> sourceFilePathWithNamePortionList = new List<string>();
        List<string> codeFileDirectoriesForSourceFiles = new List<string>();
        DorbevoFileIO.AddToFileInfoListIfCsFile(sourceDir, "*.cs", sourceFilePathWithNamePortionList);
        // Adds one null directory per file so the list lines up by index with the sources. A null
        // entry makes the helper mirror each file's path under outputDirectory.
        codeFileDirectoriesForSourceFiles.AddRange(new string[sourceFilePathWithNamePortionList.Count]);
        for (int i = 0; i < sourceFilePathWithNamePortionList.Count; i++)
        {
            sourceFilePathsList.Add(sourceFilePathWithNamePortionList[i]);
        }

        if (sourceFilePathWithNamePortionList.Count > 0)
        {
            TranslationInitializationHelper(sourceFilePathWithNamePortionList, sourceDir, outputDirectory, out numDotNetLinesConverted, codeFileDirectoriesForSourceFiles, progressBar, labelToUpdateText, createCppFiles, codeFilePathsList, true);
        }
        else
        {
            NativeTranslatorForm.CaptureTools("No .cs code files could not be found in the directory specified.");
        }

        // Unlike the project overload, this saves the full cumulative totals rather than this
        // run's difference, and it saves them even when no files were found. It has no
        // try/finally, so an exception skips ConversionSession.Remove.
        DorbevoSettings.SaveHistoryItem(sourceDir, outputDirectory, TranslationStatistics.numLinesConverted,
                        TranslationStatistics.numTabLinesConverted,
                        TranslationStatistics.numTabsRemoved);

        ConversionSession.Remove();
    }

  #region Converting Files

    /// <summary>
    /// A true result means a conversion is already running and the user has been told so in a
    /// message box. Callers should then stop.
    /// </summary>
    internal static bool CheckIfConversionInProgress
  {
    get
    {
      if (translationInProgress)
      {
        MessageBox.Show(NativeTranslatorForm.nativeTranslatorForm, "Files are being converted - please wait", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        return true;
      }
      return false;
    }
  }

    /// <summary>
    /// outputs numDotNetLinesConverted
    /// </summary>
    private static void TranslationInitializationHelper(List<string> sourceFilePathsList, string sourceDirectory, string outputDirectory, out int numDotNetLinesConverted, List<string> codeFileDirectories, ProgressBar progressBar, Label labelToUpdateText, bool createCppFiles, List<string> codeFilePathsList, bool keepDirectoryStructure)
    {
      translationInProgress = true;
      try
      {
        numDotNetLinesConverted = 0;

        if (!NativeTranslatorForm.CheckDotNetFilesExist(sourceFilePathsList, NativeTranslatorForm.SourceFileOptions.ProjectsOrFolders)) { return; }

        progressBar.Maximum = sourceFilePathsList.Count;
        progressBar.Minimum = 0;
        progressBar.Value = 0;
        progressBar.Refresh();
        // Lets the UI repaint during long work. This also allows user input to re-enter, which
        // translationInProgress guards against.
        Application.DoEvents();

        List<string> codeFilePathsList2 = new List<string>();
        for (int index = 0; index < sourceFilePathsList.Count; index++)
        {
            string fileName = Path.GetFileName(sourceFilePathsList[index]);
            string codeFileDirectory = codeFileDirectories[index];
            string codeFileNameExtension = CurrentConversionSettings.TypeToDeclareExtension;
            string codeFilePath;
            // Chooses where each header goes. With no subdirectory, it mirrors the source tree or
            // goes flat into outputDirectory. Otherwise it goes into outputDirectory\subdirectory,
            // which is created if missing. For example "Foo.cs" with extension "X" becomes
            // "FooX.h".
            if (codeFileDirectory == null || codeFileDirectory.Length == 0)
            {
                if (keepDirectoryStructure)
                {
                    codeFilePath = GeneralUtility.ReplaceParentDirectory(sourceFilePathsList[index], sourceDirectory, outputDirectory, false, true, true);
                    codeFilePath = codeFilePath.Substring(0, codeFilePath.Length - ".cs".Length) + codeFileNameExtension + ".h";
                }
                else
                {
                    // The 3 removed here is the length of ".cs". The name is assumed to end in
                    // that suffix.
                    string headerFileName = fileName.Substring(0, fileName.Length - 3) + codeFileNameExtension + ".h";
                    codeFilePath = outputDirectory + "\\" + headerFileName;
                }
            }
            else //if codeFileDirectory is not blank
            {
                string codeFileName = fileName.Substring(0, fileName.Length - 3) + codeFileNameExtension + ".h";
                string specificSubdirectory = outputDirectory + "\\" + codeFileDirectory;
                if (!Directory.Exists(specificSubdirectory))
                {
                    Directory.CreateDirectory(specificSubdirectory);
                }
                codeFilePath = specificSubdirectory + "\\" + codeFileName;
            }

            codeFilePathsList2.Add(codeFilePath);
        }

        Converter.darkenUntranslatedType = "//";

        if (NativeTranslatorForm.ShowConsoleOutput)
        {
            Console.WriteLine("First pass...");
        }

        // First pass: each source is prepared and written straight to its header path. From here
        // on, every pass reads and rewrites those header files in place.
        for (int index = 0; index < sourceFilePathsList.Count; index++)
        {
            progressBar.Value = index + 1;
            progressBar.Refresh();
            labelToUpdateText.Text = "First pass: " + sourceFilePathsList[index];
            labelToUpdateText.Refresh();
            Application.DoEvents();

            string fileContents;
            Encoding encoding;
            DorbevoFileIO.ReadFile(sourceFilePathsList[index], out fileContents, out encoding);

            string fileName = Path.GetFileName(sourceFilePathsList[index]);

            int numLinesInFile;
            string preparedFileContents = TranslationWorker.PrepareSourceFile(fileContents, out numLinesInFile, false, false, false, fileName);
            numDotNetLinesConverted = numDotNetLinesConverted + numLinesInFile;
            DorbevoFileIO.WriteFile(codeFilePathsList2[index], preparedFileContents, encoding);
        }

        Converter.darkenUntranslatedType = "//";

        // Files for which ConvertTypesAndIndexers sets fileReadyForConversion are removed from the
        // list, and the index is stepped back so the next file is not skipped. Removed files get
        // none of the later passes and never reach codeFilePathsList.
        if (!ConversionOptions.MultiFileAnalysis)
     {
      Dictionary<string, Program.TypeNameParameter> typeNameParameters = new Dictionary<string, Program.TypeNameParameter>();
      bool conversionOccurred = false;
      for (int index = 0; index < codeFilePathsList2.Count; index++)
      {
        string currentCodeFileContents;
        Encoding currentEncoding;
        DorbevoFileIO.ReadFile(codeFilePathsList2[index], out currentCodeFileContents, out currentEncoding);

        bool conversionOccurredForCurrentFile;
        bool fileReadyForConversion;
        TranslationWorker.ConvertTypesAndIndexers(currentCodeFileContents, codeFilePathsList2[index], typeNameParameters, currentEncoding, out conversionOccurredForCurrentFile, out fileReadyForConversion);

        if (conversionOccurredForCurrentFile)
        {
          conversionOccurred = true;
        }

        if (fileReadyForConversion)
        {
          codeFilePathsList2.RemoveAt(index);
          index--;
        }
      }

      if (conversionOccurred)
      {
        CsprojFileWorker.ClearTypesAndCallUsingTypeConverter(typeNameParameters, codeFilePathsList2);
      }
      }

        // Sets the progress maximum again because the list may have shrunk above.
        progressBar.Maximum = codeFilePathsList2.Count;

        if (NativeTranslatorForm.ShowConsoleOutput)
        {
      Console.WriteLine("Second pass...");
        }

        // Passes two to five collect type information in a fixed order: types and indexers, then
        // base classes, then members, then user base-class members. Each search relies on what the
        // earlier ones found.
        for (int index = 0; index < codeFilePathsList2.Count; index++)
        {
            progressBar.Value = index + 1;
            progressBar.Refresh();
            labelToUpdateText.Text = "Second pass: " + codeFilePathsList2[index];
            labelToUpdateText.Refresh();
            Application.DoEvents();

            string currentCodeFileContents;
            DorbevoFileIO.ReadFile(codeFilePathsList2[index], out currentCodeFileContents);

            List<string> typeValueList = new List<string>();
            typeValueList.AddRange(GeneralUtility.GetAllTypeValues(currentCodeFileContents));

            string solutionParentDirectory = DorbevoFileIO.GetSolutionDirectory(codeFilePathsList2[index]);
            PreprocessorInFile.PreProcessorSymbols = solutionParentDirectory;
            string relativePath = PreprocessorInFile.GetRelativePath(codeFilePathsList2[index], outputDirectory);
            TypeMemberFinder.FindTypesAndMembers(typeValueList, TypeSearchPass.TypesIndexersAndAssemblyBaseClassMembers, false, solutionParentDirectory, relativePath);
        }

        if (NativeTranslatorForm.ShowConsoleOutput)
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

            string currentCodeFileContents;
            DorbevoFileIO.ReadFile(codeFilePathsList2[index], out currentCodeFileContents);

            List<string> typeValueList = new List<string>();
            typeValueList.AddRange(GeneralUtility.GetAllTypeValues(currentCodeFileContents));

            string solutionParentDirectory = DorbevoFileIO.GetSolutionDirectory(codeFilePathsList2[index]);
            PreprocessorInFile.PreProcessorSymbols = solutionParentDirectory;
            string relativePath = PreprocessorInFile.GetRelativePath(codeFilePathsList2[index], outputDirectory);
            TypeMemberFinder.FindTypesAndMembers(typeValueList, TypeSearchPass.BaseClasses, false, solutionParentDirectory, relativePath);
        }

        if (NativeTranslatorForm.ShowConsoleOutput)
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

            string currentCodeFileContents;
            DorbevoFileIO.ReadFile(codeFilePathsList2[index], out currentCodeFileContents);

            List<string> typeValueList = new List<string>();
            typeValueList.AddRange(GeneralUtility.GetAllTypeValues(currentCodeFileContents));

            string solutionParentDirectory = DorbevoFileIO.GetSolutionDirectory(codeFilePathsList2[index]);
            PreprocessorInFile.PreProcessorSymbols = solutionParentDirectory;
            string relativePath = PreprocessorInFile.GetRelativePath(codeFilePathsList2[index], outputDirectory);
            TypeMemberFinder.FindTypesAndMembers(typeValueList, TypeSearchPass.Members, false, solutionParentDirectory, relativePath);
        }

        if (NativeTranslatorForm.ShowConsoleOutput)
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

            string currentCodeFileContents;
            DorbevoFileIO.ReadFile(codeFilePathsList2[index], out currentCodeFileContents);

            List<string> typeValueList = new List<string>();
            typeValueList.AddRange(GeneralUtility.GetAllTypeValues(currentCodeFileContents));

            string solutionParentDirectory = DorbevoFileIO.GetSolutionDirectory(codeFilePathsList2[index]);
            PreprocessorInFile.PreProcessorSymbols = solutionParentDirectory;
            string relativePath = PreprocessorInFile.GetRelativePath(codeFilePathsList2[index], outputDirectory);
            TypeMemberFinder.FindTypesAndMembers(typeValueList, TypeSearchPass.UserBaseClassMembers, false, solutionParentDirectory, relativePath);
        }

        // The type cache is cleared once all lookups are finished, before the conversion pass that
        // rewrites the files.
        TypeInfoCache.Clear();

        if (NativeTranslatorForm.ShowConsoleOutput)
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

            string currentCodeFileContents;
            Encoding encoding;
            DorbevoFileIO.ReadFile(codeFilePathsList2[index], out currentCodeFileContents, out encoding);

            string solutionParentDirectory = DorbevoFileIO.GetSolutionDirectory(codeFilePathsList2[index]);
            PreprocessorInFile.PreProcessorSymbols = solutionParentDirectory;
            string relativePath = PreprocessorInFile.GetRelativePath(codeFilePathsList2[index], outputDirectory);
            string fileContents = FileLevelConverter.ConvertValuesInCodeFileContents(currentCodeFileContents, false, false, false, createCppFiles, out string cppFileContents, solutionParentDirectory, relativePath);
            DorbevoFileIO.WriteFile(codeFilePathsList2[index], fileContents, encoding);

            if (createCppFiles)
            {
                // Removing 2 characters drops "h" and the dot before it, so "FooX.h" becomes
                // "FooX.cpp".
                string filePath = codeFilePathsList2[index].Substring(0, codeFilePathsList2[index].Length - 2) + ".cpp";
                DorbevoFileIO.WriteFile(filePath, cppFileContents, encoding);
            }
        }

        TypeInfoCache.AddHelperClassFiles(outputDirectory);

        if (NativeTranslatorForm.ShowConsoleOutput)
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

            string currentCodeFileContents;
            Encoding encoding;
            DorbevoFileIO.ReadFile(codeFilePathsList2[index], out currentCodeFileContents, out encoding);

            string fileName = Path.GetFileName(codeFilePathsList2[index]);
      currentCodeFileContents = FileLevelConverter.ConvertToCppInFileContents(currentCodeFileContents, false, false, out bool isInterface, fileName);

            PreprocessorInFile.AddIncludeHeaderForNET_WIN32(ref currentCodeFileContents);
            if (CurrentConversionSettings.GeneratedFilesUseNonCLISyntax)
            {
                currentCodeFileContents = "#pragma once" + GeneralUtility.NEW_LINE + GeneralUtility.NEW_LINE + currentCodeFileContents;
            }
            else
            {
                string convertedFileName = Path.GetFileName(codeFilePathsList2[index]);
                currentCodeFileContents = PreprocessorInFile.AddHeaderDefinesToCodeFileContents(currentCodeFileContents, convertedFileName);
            }

            DorbevoFileIO.WriteFile(codeFilePathsList2[index], currentCodeFileContents.TrimStart('\n', '\r'), encoding);
            codeFilePathsList.Add(codeFilePathsList2[index]);

            if (createCppFiles)
            {
                string filePath = codeFilePathsList2[index].Substring(0, codeFilePathsList2[index].Length - 2) + ".cpp";
                DorbevoFileIO.ReadFile(filePath, out string currentCppFileContents, out Encoding cppEncoding);
                // An empty .cpp file is written back unchanged.
                if (currentCppFileContents.Length > 0)
                {
                    currentCppFileContents = FileLevelConverter.ConvertToCppInFileContents(currentCppFileContents, false, true, out bool isInterface2, fileName);
                    PreprocessorInFile.AddIncludeHeaderForNET_WIN32(ref currentCppFileContents);
                }
                DorbevoFileIO.WriteFile(filePath, currentCppFileContents, cppEncoding);
                codeFilePathsList.Add(filePath);
            }
        }

        // The eighth pass runs only when a generic function name was recorded during the earlier
        // passes.
        if (GenericFunctionInfo.GenericFunctionName.Length > 0)
        {
      if (NativeTranslatorForm.ShowConsoleOutput)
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

                string currentCodeFileContents;
                Encoding encoding;
                DorbevoFileIO.ReadFile(codeFilePathsList2[index], out currentCodeFileContents, out encoding);

                currentCodeFileContents = GenericFunction.FindMatchingGenericFunctionsInCodeFileContentsAndRegisterTheGenericsInFormInList(currentCodeFileContents, GenericFunctionInfo.GenericFunctionName, new GenericFunction.NewStatementCreator(FileLevelConverter.CreateNewStatement));

                DorbevoFileIO.WriteFile(codeFilePathsList2[index], currentCodeFileContents.TrimStart('\n', '\r'), encoding);

                if (createCppFiles)
                {
                    string filePath = codeFilePathsList2[index].Substring(0, codeFilePathsList2[index].Length - 2) + ".cpp";
                    DorbevoFileIO.ReadFile(filePath, out string currentCppFileContents, out Encoding cppEncoding);

                    if (currentCppFileContents.Length > 0)
                    {
                        currentCppFileContents = GenericFunction.FindMatchingGenericFunctionsInCodeFileContentsAndRegisterTheGenericsInFormInList(currentCppFileContents, GenericFunctionInfo.GenericFunctionName, new GenericFunction.NewStatementCreator(FileLevelConverter.CreateNewStatement));
                    }

                    DorbevoFileIO.WriteFile(filePath, currentCppFileContents, cppEncoding);
                }
            }
        }

        labelToUpdateText.Text = "";
        labelToUpdateText.Refresh();

    }
        finally
        {
            translationInProgress = false;
        }
  }

  #endregion Converting Files

    internal static bool ConversionInProgress = false;
}
