/*
 * Turns a C# project into C++ header files and, optionally, .cpp files. ConvertProjectFile reads
 * the project file, gathers its source files and project types, may ask the user about referenced
 * solutions or projects, and hands the file list to ConvertCsFilesToHeaderFiles. That method runs
 * the multi-pass conversion either inline in console mode or on a shared BackgroundWorker while it
 * pumps UI events. The first pass writes one header per source file. Later passes reread those
 * headers to fill shared type dictionaries in a fixed order, then rewrite them.
 * ConversionUtil.CurrentFileName and the static flags here are shared state across calls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.ComponentModel;

namespace Dorbevo
{
    internal static class FileIncludeBuilder
    {
        /// <summary>
        /// Set to true once the project properties have been read. It is cleared in the finally
        /// block of ConvertProjectFile and by Reset.
        /// </summary>
        internal static bool ConversionFinishedOrStopped = false;

        /// <summary>
        /// A single worker serves every run. It is created and wired once in the static
        /// constructor.
        /// </summary>
        private static BackgroundWorker TryCatchFileWorkerRunAsync = null;

        /// <summary>
        /// The exception, if any, that ended the last run of the worker.
        /// </summary>
        private static Exception TryCatchFileWorkerError = null;

        /// <summary>
        /// The handlers are attached only once. The completion handler copies any exception from
        /// the worker into TryCatchFileWorkerError so the waiting caller can rethrow it on its own
        /// thread.
        /// </summary>
        static FileIncludeBuilder()
        {
            TryCatchFileWorkerRunAsync = new BackgroundWorker();
            TryCatchFileWorkerRunAsync.WorkerReportsProgress = true;
            TryCatchFileWorkerRunAsync.WorkerSupportsCancellation = true;
            TryCatchFileWorkerRunAsync.DoWork += TryCatchFileWorkerRunAsync_DoWork;
            TryCatchFileWorkerRunAsync.ProgressChanged += TryCatchFileWorkerRunAsync_ProgressChanged;
            TryCatchFileWorkerRunAsync.RunWorkerCompleted += (s, e) => TryCatchFileWorkerError = e.Error;
        }

        /// <summary>
        /// Clears the flag and hands the prompt state and the loaded-project state to their owners
        /// to reset.
        /// </summary>
        internal static void Reset()
        {
            ConversionFinishedOrStopped = false;
            ProjectConversion.ResetPromptState();
            ProjectFiles.ClearLoadedProjects();
        }
        
        internal static void ConvertProjectFile(string CsSolutionOrProjectFilePath, string CsFile, string OutputFolder, out int ErrorCount, bool SilentMode, List<string> AllCsFiles, List<string> ProcessedFiles, bool CreateCppFiles)
        {
            // Assigned first so that every early return below leaves the out parameter set.
            ErrorCount = 0;

            string OrigCsFileContents;
			ConvertWithPersistedEncoding.FileRead(CsFile, out OrigCsFileContents);

			// Both textual replacements run before anything inspects the content. The first drops
			// a quote that directly precedes "</Package>", and the second turns each
			// backslash-quote pair into a bare quote, so the SDK-style check and every later read
			// see the altered text.
			OrigCsFileContents = OrigCsFileContents.Replace("\"</Package>", "</Package>");
			OrigCsFileContents = OrigCsFileContents.Replace("\\\"", "\"");

            // Chooses between the SDK-style and classic readers both here and in the try block
            // below.
            bool IsSdkStyle = ProjectConversion.ProjectFileIsSdkStyle(OrigCsFileContents);

            ProjectTypes.Reset();

            ProjectFiles.ReadProjectProperties(OrigCsFileContents, CsSolutionOrProjectFilePath);
            ProjectFiles.CsFileWriteCsFileContentsToHFile(CsSolutionOrProjectFilePath);

            ConversionFinishedOrStopped = true;

            // The user file is the project path with ".user" appended. Its imports are loaded only
            // for SDK-style projects.
            string UserFile = CsFile + ".user";
            bool UserFileExists = File.Exists(UserFile);

            List<CsFileAndProjectTypeAndFxVersion> CsFilesAndProjectTypes = new List<CsFileAndProjectTypeAndFxVersion>();

            if (IsSdkStyle)
            {
                List<string> UserFileImportItems = new List<string>();
                if (UserFileExists)
                    ProjectFiles.LoadUserImports(UserFile, UserFileImportItems);

                ProjectFiles.SdkFileGetCsFileAndProjectTypes(CsSolutionOrProjectFilePath, OrigCsFileContents, CsFilesAndProjectTypes, UserFileImportItems);
            }
            else
                ProjectFiles.GetCsFileAndProjectTypes(CsSolutionOrProjectFilePath, OrigCsFileContents, CsFilesAndProjectTypes);            

            // When related solution or project files were found, silent mode writes them out
            // without asking. Otherwise a dialog is shown unless its check box was already ticked.
            // Cancelling the dialog clears ContinueLoop, which raises the global stop flag and
            // ends the conversion.
            if (CsFilesAndProjectTypes.Count > 0)
            {
                if (SilentMode)
                    ProjectConversion.WriteNotAddedSolutionOrProjectFiles(CsFilesAndProjectTypes);
                else if (!ProjectConversion.CheckSolOrProjBoxIsChecked)
                {
                    bool ContinueLoop = true;

                    new SolutionOrProjectForm(AppUI.MainForm, CsSolutionOrProjectFilePath, "", CsFilesAndProjectTypes, ref ContinueLoop);

                    if (!ContinueLoop)
                    {
                        App.ControlCPressed = true;
                        return;
                    }
                }
            }

			// Paired with the Remove call in the finally block below, outside console mode.
			if (!AppUI.ConsoleMode)
				ConversionHistory.Add();

			// The type usage dictionary is rebuilt for this project. Any failure is swallowed, so
			// the conversion goes on with whatever state the dictionary was left in.
			try
            {
                ProjectConversion.TypeUsageDict.Reset();
                ProjectConversion.TypeUsageDict.Populate();
            }
            catch // ignore exceptions from this operation
            {}           

            try
            {                
				// The context is published before the project files are read, so the readers and
				// converters called below can see the current project and output folder.
				ConversionContext.CurrentCsSolutionOrProjectPath = CsSolutionOrProjectFilePath;
				ConversionContext.CurrentOutputFolder = OutputFolder;

				if (ConversionOptions.IgnoreCommentedBlocks)
                    ProjectFiles.ConvertCommentedList(CsSolutionOrProjectFilePath, OutputFolder);

                ProjectFiles.CsFileReadProjectTypeAndCheckIsTargetingNetFx(OrigCsFileContents, IsSdkStyle);

				List<string> ConvertedCsFiles = new List<string>();
                List<string> ConvertedCsFilesSubdirs = new List<string>();
                List<string> ConvertedCsFilesProjInformation = new List<string>();
                List<string> ConvertedCsFilesFxVersions = new List<string>();
                // The four lists are filled index by index by the project readers. Only the SDK
                // path can stop here, when preparing the output folders fails, and the finally
                // block still runs on that return.
                if (IsSdkStyle)
                {
                    ProjectFiles.SdkFileReadCsFileLinesAndProjectTypes(ref OrigCsFileContents, CsSolutionOrProjectFilePath, ConvertedCsFiles, ConvertedCsFilesSubdirs, ConvertedCsFilesProjInformation, ConvertedCsFilesFxVersions);
                    if (!ProjectFiles.PrepareSdkOutputFolders(OutputFolder, ConvertedCsFiles, ConvertedCsFilesSubdirs))
                        return;
                }
                else
                    ProjectFiles.CsFileReadCsFileLinesAndProjectTypes(ref OrigCsFileContents, CsSolutionOrProjectFilePath, ConvertedCsFiles, ConvertedCsFilesSubdirs, ConvertedCsFilesProjInformation, ConvertedCsFilesFxVersions);

                // AllCsFiles belongs to the caller and collects files across calls, so it is
                // appended to rather than replaced.
                for (int i = 0; i < ConvertedCsFiles.Count; i++)
                    AllCsFiles.Add(ConvertedCsFiles[i]);

				// Snapshots of the running totals, used to work out this project's share below.
				// For example, ConvertedLinesOfCode going from 1000 to 1250 records 250 lines for
				// this history item.
				int ConvertedCsFilesOriginalSize = Stats.ConvertedLinesOfCode;
                int ConvertedCsFilesConvertedSize = Stats.ConvertedOutputLinesOfCode;
                int ConvertedCsFilesCommentedSize = Stats.ConvertedOutputCommentLines;

				if (ConvertedCsFiles.Count > 0)
                {
					// When only projects are being converted, a failed project-type restriction
					// check ends the call before anything is converted.
					if(App.ProjectsOnly && !App.ProjectTypesRestricted(ConvertedCsFiles, ProjectType.Projects))
						return;

					// Subdirectory structure is not preserved on this path, so root-project files
					// go straight into OutputFolder.
					ConvertCsFilesToHeaderFiles(ConvertedCsFiles, CsSolutionOrProjectFilePath, OutputFolder, out ErrorCount, ConvertedCsFilesSubdirs, CreateCppFiles, ProcessedFiles, false);
                    if (App.ControlCPressed)
						return;
				}
                else
                    AppUI.DisplayToMessageBoxOrConsole("The .cs code files could not be parsed from the project file (" + Path.GetFileName(CsFile) + "). Contact Contoso Ltd. (support@contoso.example)");                

                // The not-converted project information and the history item are written only when
                // at least one conversion error was counted.
                if (ErrorCount > 0)
                {
                    if(ConvertedCsFilesProjInformation.Count > 0)
						ProjectFiles.WriteNotConvertedSolutionOrProjectFiles(ConvertedCsFilesProjInformation, OutputFolder, ConvertedCsFilesFxVersions, null);

					DorbevoSettings.SaveHistoryItem(CsFile, OutputFolder, Stats.ConvertedLinesOfCode - ConvertedCsFilesOriginalSize, 
                        Stats.ConvertedOutputLinesOfCode - ConvertedCsFilesConvertedSize, Stats.ConvertedOutputCommentLines - ConvertedCsFilesCommentedSize);				
				}
            }
			finally
			{
				// Runs on every exit from the try block, including the early returns, so the
				// history entry is removed and the flag cleared.
				if (!AppUI.ConsoleMode)
					ConversionHistory.Remove();

                ConversionFinishedOrStopped = false;
			}
        }
        
        /// <summary>
        /// Sorts progress reports by their shape. An int UserState carries the file count and is
        /// tested first, because that report also uses -1 as its percentage. Any other -1 carries a
        /// pass label. Everything else carries a file path with its one-based index, so
        /// ReportProgress(3, path) marks the third file.
        /// </summary>
        private static void TryCatchFileWorkerRunAsync_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState is int)
            {
                AppUI.MainForm.SetFileCount((int)e.UserState);                                
                return;
            }

            if (e.ProgressPercentage == -1) // pass #
            {
                AppUI.MainForm.ShowPassProgress((string)e.UserState);                
                return;
            }

            AppUI.MainForm.ShowFileProgress((string)e.UserState, e.ProgressPercentage);            
        }

        /// <summary>
        /// Does the whole multi-pass conversion. In console mode it runs on the calling thread,
        /// otherwise on the worker. It returns early whenever the global stop flag is raised after
        /// a file step, and it adds each file's error count to Parameters.ErrorCount.
        /// </summary>
        private static void TryCatchFileWorkerRunAsync_DoWork(object sender, DoWorkEventArgs e)
        {
			TryCatchFileWorkerRunAsync_Parameters Parameters = e.Argument as TryCatchFileWorkerRunAsync_Parameters;

            List<string> HeaderFiles = new List<string>();

            // Builds the header paths index-aligned with CsFiles, so Subdirs must have an entry
            // for each source file.
            for (int i = 0; i < Parameters.CsFiles.Count; i++)
            {
                string CsFilename = Path.GetFileName(Parameters.CsFiles[i]);
                string Subdir = Parameters.Subdirs[i];
                string HeaderSuffix = CodeConstants.HeaderNameSuffix;

                // An empty or null Subdir marks a file of the root project. Its header goes either
                // under its relative path or flat in the output folder.
                if (Subdir == null || Subdir.Length == 0) // CS file is in same project as root CS file (i.e. not in a subdir or different project)
                {
                    if (Parameters.PreserveSubdirectoryStructure)
                    {
                        string RelativePathAndCsFilename = CommonUtil.GetRelativePath(Parameters.CsFiles[i], Parameters.CsSolutionOrProjectFilePath, Parameters.OutputFolder, false, true, true);
                        // Cuts the three-character ".cs" by length, then appends the suffix and
                        // ".h". For example, the relative path "Sub\Foo.cs" becomes "Sub\Foo",
                        // then the suffix, then ".h".
                        RelativePathAndCsFilename = RelativePathAndCsFilename.Substring(0, RelativePathAndCsFilename.Length - ".cs".Length) + HeaderSuffix + ".h";
                        HeaderFiles.Add(RelativePathAndCsFilename);
                    }
                    else
                    {
                        string HFilename = CsFilename.Substring(0, CsFilename.Length - ".cs".Length) + HeaderSuffix + ".h";
                        string NewPath = Parameters.OutputFolder + Path.DirectorySeparatorChar + HFilename;
                        HeaderFiles.Add(NewPath);
                    }
                }
                else // CS file belongs to a different project (i.e. shown in a separate subdir)
                {
                    // Files from another project go into a folder named by their Subdir under the
                    // output folder, which is created if it is missing.
                    string HFilename = CsFilename.Substring(0, CsFilename.Length - ".cs".Length) + HeaderSuffix + ".h";
                    string SubOutputPath = Parameters.OutputFolder + Path.DirectorySeparatorChar + Subdir;
                    if (!Directory.Exists(SubOutputPath))
                        Directory.CreateDirectory(SubOutputPath);
                    string NewPath = SubOutputPath + Path.DirectorySeparatorChar + HFilename;
                    HeaderFiles.Add(NewPath);
                }
            }

            // Pass #1 - Convert all .cs files to .h C++ files
            if(AppUI.ConsoleMode)
                Console.WriteLine("First pass...");
            else
                TryCatchFileWorkerRunAsync.ReportProgress(-1, "First pass:");
            // Pass one converts each source file and writes the result to the header at the same
            // index, keeping the source's encoding. The stop flag is checked before the write, so
            // an interrupted file leaves no header.
            for (int i = 0; i < Parameters.CsFiles.Count; i++)
            {
                if(!AppUI.ConsoleMode)
                    TryCatchFileWorkerRunAsync.ReportProgress(i+1, Parameters.CsFiles[i]);
                string CFileContentsString;
                Encoding CFileEncoding;
                ConvertWithPersistedEncoding.FileRead(Parameters.CsFiles[i], out CFileContentsString, out CFileEncoding);
                var FileName = Path.GetFileName(Parameters.CsFiles[i]);
                int Errors;
                string CFileOutputString = ProgramStructureAnalysis.CsFilesDictWriteFilesToList(CFileContentsString, out Errors, false, false, false, FileName);
                Parameters.ErrorCount += Errors;
                if (App.ControlCPressed)
                    return;
                ConvertWithPersistedEncoding.FileWrite(HeaderFiles[i], CFileOutputString, CFileEncoding);
            }
            
            // Migrate class GUID declarations to new location (after class)
            Dictionary<string, CsFileDictionary> CsFilesDict = new Dictionary<string,CsFileDictionary>();
			// Set if any header contained class GUID declarations, so the replacement below runs
			// once across all files.
			bool MigratedClassGuidsExist = false;
            // Files marked for removal are dropped from the list, and i is stepped back so the
            // entry shifted into slot i is not skipped. Removing index 2 of 5 moves the old index
            // 3 to 2, and the loop then visits 2 again. After this, HeaderFiles no longer lines up
            // with CsFiles.
            for (int i = 0; i < HeaderFiles.Count; i++)
            {
                string CFileInputString;
                Encoding CFileEncoding;
                ConvertWithPersistedEncoding.FileRead(HeaderFiles[i], out CFileInputString, out CFileEncoding);
                bool ClassGuidsFound = false;
                bool RemoveFile = false;
                ProgramStructureAnalysis.CsFilesDictPopulateFiles(CFileInputString, HeaderFiles[i], CsFilesDict, CFileEncoding, out ClassGuidsFound, out RemoveFile);
                if (App.ControlCPressed)
                    return;
                if (ClassGuidsFound)
                    MigratedClassGuidsExist = true;
                if (RemoveFile)
                {
                    HeaderFiles.RemoveAt(i);
                    i--;
                }
            }
			         
			if(MigratedClassGuidsExist)
                ProjectConversion.ReplaceClassGuidDeclarationsAndInstancesWithUuidof(CsFilesDict, HeaderFiles);

            // Reports the count after removals, so the progress display matches the files the
            // remaining passes visit.
            if(!AppUI.ConsoleMode)
                TryCatchFileWorkerRunAsync.ReportProgress(-1, HeaderFiles.Count);

            // Pass #2 - Populate the types dictionary (for the current project)
            if(AppUI.ConsoleMode)
                Console.WriteLine("Second pass...");
            else
                TryCatchFileWorkerRunAsync.ReportProgress(-1, "Second pass:");
            // Passes two to five share one shape: reread the header, split it into lines, name the
            // original source file and call DetermineTypeUsage with a different category. Each
            // pass finishes every file before the next pass starts, so a later category is filled
            // only after the earlier one holds entries from all files. None of these passes write
            // files.
            for (int i = 0; i < HeaderFiles.Count; i++)
            {
                if(!AppUI.ConsoleMode)
                    TryCatchFileWorkerRunAsync.ReportProgress(i+1, HeaderFiles[i]);
                string InputText;
                ConvertWithPersistedEncoding.FileRead(HeaderFiles[i], out InputText);
                List<string> InputLines = new List<string>(CommonUtil.StringToMutableListLines(InputText));
                string OriginalParentFileName = ConvertWithPersistedEncoding.GetOriginalParentFileName(HeaderFiles[i]);
                ConversionUtil.CurrentFileName = OriginalParentFileName;
                string RelativePathAndFilename = ConversionUtil.GetRelativePathAndFilename(HeaderFiles[i], Parameters.OutputFolder);
                TypeUsageAnalyzer.DetermineTypeUsage(InputLines, TypeUsageCategory.TypesIndexersAndAssemblyBaseClassMembers, false, OriginalParentFileName, RelativePathAndFilename);
                if (App.ControlCPressed)
                    return;
            }

            // Pass #3 - Populate base classes types dictionary (for the current project)
            if(AppUI.ConsoleMode)
                Console.WriteLine("Third pass...");
            else
                TryCatchFileWorkerRunAsync.ReportProgress(-1, "Third pass:");
            // Pass three collects base class types.
            for (int i = 0; i < HeaderFiles.Count; i++)
            {
                if(!AppUI.ConsoleMode)
                    TryCatchFileWorkerRunAsync.ReportProgress(i+1, HeaderFiles[i]);
                string InputText;
                ConvertWithPersistedEncoding.FileRead(HeaderFiles[i], out InputText);
                List<string> InputLines = new List<string>(CommonUtil.StringToMutableListLines(InputText));
                string OriginalParentFileName = ConvertWithPersistedEncoding.GetOriginalParentFileName(HeaderFiles[i]);
                ConversionUtil.CurrentFileName = OriginalParentFileName;
                string RelativePathAndFilename = ConversionUtil.GetRelativePathAndFilename(HeaderFiles[i], Parameters.OutputFolder);
                TypeUsageAnalyzer.DetermineTypeUsage(InputLines, TypeUsageCategory.BaseClasses, false, OriginalParentFileName, RelativePathAndFilename);
                if (App.ControlCPressed)
                    return;
            }

            // Pass #4 - Populate member types dictionary (for the current project)
            if(AppUI.ConsoleMode)
                Console.WriteLine("Fourth pass...");
            else
                TryCatchFileWorkerRunAsync.ReportProgress(-1, "Fourth pass:");
            // Pass four collects member types from the project's own headers.
            for (int i = 0; i < HeaderFiles.Count; i++)
            {
                if(!AppUI.ConsoleMode)
                    TryCatchFileWorkerRunAsync.ReportProgress(i+1, HeaderFiles[i]);
                string InputText;
                ConvertWithPersistedEncoding.FileRead(HeaderFiles[i], out InputText);
                List<string> InputLines = new List<string>(CommonUtil.StringToMutableListLines(InputText));
                string OriginalParentFileName = ConvertWithPersistedEncoding.GetOriginalParentFileName(HeaderFiles[i]);
                ConversionUtil.CurrentFileName = OriginalParentFileName;
                string RelativePathAndFilename = ConversionUtil.GetRelativePathAndFilename(HeaderFiles[i], Parameters.OutputFolder);
                TypeUsageAnalyzer.DetermineTypeUsage(InputLines, TypeUsageCategory.Members, false, OriginalParentFileName, RelativePathAndFilename);
                if (App.ControlCPressed)
                    return;
            }
            
			// Populate the member types dictionary (for .net assemblies)
            List<string> Lines = new List<string>(CommonUtil.StringToMutableListLines(ProjectDictionaries.UsedDotNetAssembliesTypesDef));
            ConversionUtil.CurrentFileName = "";
            TypeUsageAnalyzer.DetermineTypeUsage(Lines, TypeUsageCategory.Members, false, "", "");

            // Pass #5 - Populate user base class members dictionary (for the current project)
            if(AppUI.ConsoleMode)
                Console.WriteLine("Fifth pass...");
            else
                TryCatchFileWorkerRunAsync.ReportProgress(-1, "Fifth pass:");
            // Pass five collects the members of user-defined base classes.
            for (int i = 0; i < HeaderFiles.Count; i++)
            {
                if(!AppUI.ConsoleMode)
                    TryCatchFileWorkerRunAsync.ReportProgress(i+1, HeaderFiles[i]);
                string InputText;
                ConvertWithPersistedEncoding.FileRead(HeaderFiles[i], out InputText);
                List<string> InputLines = new List<string>(CommonUtil.StringToMutableListLines(InputText));
                string OriginalParentFileName = ConvertWithPersistedEncoding.GetOriginalParentFileName(HeaderFiles[i]);
                ConversionUtil.CurrentFileName = OriginalParentFileName;
                string RelativePathAndFilename = ConversionUtil.GetRelativePathAndFilename(HeaderFiles[i], Parameters.OutputFolder);
                TypeUsageAnalyzer.DetermineTypeUsage(InputLines, TypeUsageCategory.UserBaseClassMembers, false, OriginalParentFileName, RelativePathAndFilename);
                if (App.ControlCPressed)
                    return;
            }

            // Cleared just before pass six and saved just after it, so the saved key info holds
            // only keys added from this point on.
            ClassAndMethodKeys.ClearKeys();						

			// Pass #6 - Resolve type inheritance
			if(AppUI.ConsoleMode)
                Console.WriteLine("Sixth pass...");
            else
                TryCatchFileWorkerRunAsync.ReportProgress(-1, "Sixth pass:");
            // Pass six rewrites each header with inheritance resolved. With CreateCppFiles it also
            // writes the returned .cpp code, whose name swaps the trailing ".h" for ".cpp", so
            // "Foo.h" becomes "Foo.cpp".
            for (int i = 0; i < HeaderFiles.Count; i++)
            {
                if(!AppUI.ConsoleMode)
                    TryCatchFileWorkerRunAsync.ReportProgress(i+1, HeaderFiles[i]);
                string InputText;
                Encoding OrigFileEncoding;
                ConvertWithPersistedEncoding.FileRead(HeaderFiles[i], out InputText, out OrigFileEncoding);
                string OriginalParentFileName = ConvertWithPersistedEncoding.GetOriginalParentFileName(HeaderFiles[i]);
                ConversionUtil.CurrentFileName = OriginalParentFileName;
                string RelativePathAndFilename = ConversionUtil.GetRelativePathAndFilename(HeaderFiles[i], Parameters.OutputFolder);
                // A single statement declares both CppCodeInFile and OutputText. CppCodeInFile is
                // filled through the out argument.
                string CppCodeInFile, OutputText = ProjectDictionaries.ReplaceLvalueTypeInheritance(InputText, false, false, null, false, Parameters.CreateCppFiles, out CppCodeInFile, OriginalParentFileName, RelativePathAndFilename);
                if (App.ControlCPressed)
                    return;
                ConvertWithPersistedEncoding.FileWrite(HeaderFiles[i], OutputText, OrigFileEncoding);
                if (Parameters.CreateCppFiles)
                {
                    string CppFileName = HeaderFiles[i].Substring(0, HeaderFiles[i].Length-2) + ".cpp";
                    ConvertWithPersistedEncoding.FileWrite(CppFileName, CppCodeInFile, OrigFileEncoding);
                }
			}            
            
            ClassAndMethodKeys.SaveKeyInfoInFiles(Parameters.OutputFolder);

			// Helper headers are written only when enabled and only when some definitions were
			// used. They are written as UTF-8, with a byte order mark depending on the setting.
			if(ConversionOptions.WriteHelperHeaders)
            {
                string StdInterfacesCode = StdInterfaces.UsedDefinitions;
				if(StdInterfacesCode.Length > 0)
                {
					string StdInterfacesFile = Parameters.OutputFolder + Path.DirectorySeparatorChar + StdInterfaces.HeaderName + ".h";
					ConvertWithPersistedEncoding.FileWrite(StdInterfacesFile, StdInterfacesCode, new UTF8Encoding(OutputSettings.WriteBom));
				}

                string BclFunctionsCode = BclFunctions.UsedFunctions;
				if(BclFunctionsCode.Length > 0)
                {
					string SupplementalBCLFunctionsFile = Parameters.OutputFolder + Path.DirectorySeparatorChar + BclFunctions.HeaderName + ".h";
					ConvertWithPersistedEncoding.FileWrite(SupplementalBCLFunctionsFile, BclFunctionsCode, new UTF8Encoding(OutputSettings.WriteBom));
				}
			}

			// Pass #7 - Final Converted Output to Output Files
			if(AppUI.ConsoleMode)
                Console.WriteLine("Seventh pass...");
            else
                TryCatchFileWorkerRunAsync.ReportProgress(-1, "Seventh pass:");
            // Pass seven produces the final text of each header and of its .cpp file. Only files
            // that get this far are added to ProcessedFiles.
            for (int i = 0; i < HeaderFiles.Count; i++)
            {                
				if(!AppUI.ConsoleMode)
                    TryCatchFileWorkerRunAsync.ReportProgress(i+1, HeaderFiles[i]);
				string InputText;
                Encoding OrigFileEncoding;
				ConvertWithPersistedEncoding.FileRead(HeaderFiles[i], out InputText, out OrigFileEncoding);
				string FileName = Path.GetFileName(HeaderFiles[i]);
                string OutputText = ProjectDictionaries.CompleteConversion(InputText, false, FileName);   
                if (App.ControlCPressed)
                    return;
                ConversionUtil.RunPostProgramStructureAnalysisTasks(ref OutputText);

				// use #pragma once instead of #ifndef...
				if(CodeConverter.ConvertPragmaOnceHeaders)
                    OutputText = "#pragma once" + CommonUtil.NewLine + CommonUtil.NewLine + OutputText;
				else
                {
					string NoExtension = Path.GetFileName(HeaderFiles[i]);
					OutputText = ConversionUtil.AddHeaderGuards(OutputText, NoExtension);	
				}
                // Leading newlines are trimmed so the file begins with its first real line.
                ConvertWithPersistedEncoding.FileWrite(HeaderFiles[i], OutputText.TrimStart(new char[]{'\n', '\r'}), OrigFileEncoding);
                Parameters.ProcessedFiles.Add(HeaderFiles[i]);

                if (Parameters.CreateCppFiles)
                {
                    string CppFileName = HeaderFiles[i].Substring(0, HeaderFiles[i].Length - 2) + ".cpp";
                    string CppText;
                    Encoding CppFileEncoding;
                    ConvertWithPersistedEncoding.FileRead(CppFileName, out CppText, out CppFileEncoding);
                    // An empty .cpp file skips conversion but is still written back and recorded
                    // as processed.
                    if(CppText.Length > 0)
                    {
                        CppText = ProjectDictionaries.CompleteConversion(CppText, true, FileName);
                        if (App.ControlCPressed)
                            return;
                        ConversionUtil.RunPostProgramStructureAnalysisTasks(ref CppText);
                    }                    
                    ConvertWithPersistedEncoding.FileWrite(CppFileName, CppText, CppFileEncoding);
                    Parameters.ProcessedFiles.Add(CppFileName);
                }                
            }

            // Pass #8 - Apply custom replacements
            if (OutputSettings.CustomReplacements.Length > 0)
            {
                if(AppUI.ConsoleMode)
                    Console.WriteLine("Eighth pass...");
                else
                    TryCatchFileWorkerRunAsync.ReportProgress(-1, "Eighth pass:");
                // Pass eight runs only when custom replacements are configured. It applies them to
                // each final header and to its non-empty .cpp file.
                for (int i = 0; i < HeaderFiles.Count; i++)
                {
                    if(!AppUI.ConsoleMode)
                        TryCatchFileWorkerRunAsync.ReportProgress(i+1, HeaderFiles[i]);
                    string InputText;
                    Encoding OrigFileEncoding;
                    ConvertWithPersistedEncoding.FileRead(HeaderFiles[i], out InputText, out OrigFileEncoding);
                    InputText = CustomReplacer.Apply(InputText);
                    if (App.ControlCPressed)
                        return;
                    ConvertWithPersistedEncoding.FileWrite(HeaderFiles[i], InputText.TrimStart(new char[]{'\n', '\r'}), OrigFileEncoding);

                    if (Parameters.CreateCppFiles)
                    {
                        string CppFileName = HeaderFiles[i].Substring(0, HeaderFiles[i].Length - 2) + ".cpp";
                        string CppText;
                        Encoding CppFileEncoding;
                        ConvertWithPersistedEncoding.FileRead(CppFileName, out CppText, out CppFileEncoding);
                        if(CppText.Length > 0)
                        {
                            CppText = CustomReplacer.Apply(CppText);
                            if (App.ControlCPressed)
                                return;
                        }
                        ConvertWithPersistedEncoding.FileWrite(CppFileName, CppText, CppFileEncoding);
                    }
                }
            }
        }

        /// <summary>
        /// Marks a multi-project conversion for its whole duration. Console mode calls DoWork
        /// directly. Otherwise the worker is started and the UI message loop is pumped until it
        /// finishes, so the call still blocks while the window stays responsive, and an exception
        /// from the worker is rethrown here.
        /// </summary>
        internal static void ConvertCsFilesToHeaderFiles(List<string> CsFiles, string CsSolutionOrProjectFilePath, string OutputFolder, out int ErrorCount, List<string> Subdirs, bool CreateCppFiles, List<string> ProcessedFiles, bool PreserveSubdirectoryStructure)
        {
            App.ConvertingMultipleProjects = true;
            try
            {
                ErrorCount = 0;
                if(!AppUI.ConsoleMode)
                    AppUI.MainForm.StartProgress(CsFiles.Count);
				TryCatchFileWorkerRunAsync_Parameters SemaphoreThreadParams = new TryCatchFileWorkerRunAsync_Parameters(CsFiles, CsSolutionOrProjectFilePath, OutputFolder, Subdirs, CreateCppFiles, ProcessedFiles, PreserveSubdirectoryStructure);
                if(AppUI.ConsoleMode)
					TryCatchFileWorkerRunAsync_DoWork(null, new DoWorkEventArgs(SemaphoreThreadParams));
				else
				{
					// Clears any error left by an earlier run so that only this run's failure is
					// rethrown.
					TryCatchFileWorkerError = null;
					TryCatchFileWorkerRunAsync.RunWorkerAsync(SemaphoreThreadParams);
					while (TryCatchFileWorkerRunAsync.IsBusy)
						AppUI.DoEvents();
					if (TryCatchFileWorkerError != null)
						throw TryCatchFileWorkerError;
				}
				// Read only after the work has ended, since the worker adds to this count as it
				// goes.
				ErrorCount = SemaphoreThreadParams.ErrorCount;
            }
            finally
            {
				// Runs even when the worker's exception is rethrown, so the flag is reset and the
				// progress display is closed.
				App.ConvertingMultipleProjects = false;
                if(!AppUI.ConsoleMode)
                    AppUI.MainForm.EndProgress();
            }
        }
        
        /// <summary>
        /// Carries one run's inputs into DoWork and brings back ErrorCount. ProcessedFiles is the
        /// caller's own list, so files added during the run appear there.
        /// </summary>
        private class TryCatchFileWorkerRunAsync_Parameters
        {
            public List<string> CsFiles;
            public string CsSolutionOrProjectFilePath;
            public string OutputFolder;
            public List<string> Subdirs;
            public bool CreateCppFiles;
            public List<string> ProcessedFiles;
            public bool PreserveSubdirectoryStructure;
			public int ErrorCount;
			
            public TryCatchFileWorkerRunAsync_Parameters(List<string> CsFiles_, string CsSolutionOrProjectFilePath_, string OutputFolder_, List<string> Subdirs_, 
                bool CreateCppFiles_, List<string> ProcessedFiles_, bool PreserveSubdirectoryStructure_)
            {
                CsFiles = CsFiles_;
                CsSolutionOrProjectFilePath = CsSolutionOrProjectFilePath_;
                OutputFolder = OutputFolder_;
                Subdirs = Subdirs_;
                CreateCppFiles = CreateCppFiles_;
                ProcessedFiles = ProcessedFiles_;
                PreserveSubdirectoryStructure = PreserveSubdirectoryStructure_;
			}
        }
    }
}
