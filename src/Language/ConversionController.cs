/*
 * Routes conversion requests from the main form, its toolbar options, the folder browser and
 * command-line arguments into the conversion passes, and reports the results. Initialize must run
 * first, because every other member reads the four static references it stores. ConvertCode
 * converts the code panel's input into header and source text. ConvertFolder converts a whole
 * directory through ConvertHandler and reports timing, and ProcessCommandLine chooses between
 * these paths by argument count and kind. The output-language properties read and write the
 * options control, and setting CLI also turns on three converter settings.
 */
using cs2cpp;
using CS_ToCPPConverter;
using Language;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CoreNativeLayer = CSharpToCPlusConverter.Entity.Enums.CoreNativeLayer;
using CSToCPlusPlus;

namespace Language
{
    static class ConversionController
    {
        /// <summary>
        /// These fields are set only by Initialize. main_form receives messages, output and the
        /// enabled state of the folder controls, while code_panel supplies the input code and edit
        /// state.
        /// </summary>
        private static cs2cpp.frmMain main_form;
        private static MenuAndToolbarControl options;
        private static ctlBrowseConvertProgress folder_options;

        private static cs2cpp.frmMain code_panel;
        #region Internal Methods
        internal static void Initialize(cs2cpp.frmMain form, MenuAndToolbarControl conversion_options, ctlBrowseConvertProgress folders, cs2cpp.frmMain code)
        {
            main_form = form;
            options = conversion_options;
            folder_options = folders;
            code_panel = code;
        }

        /// <summary>
        /// A last argument ending in .DAT (compared after ToUpper) is a settings backup to import.
        /// It is flagged so that the later argument-count checks allow one extra argument. Example:
        /// "src out cli settings.dat" has four arguments with the flag set, so args[2] selects CLI
        /// and the source-plus-destination branch runs. With three arguments and a .DAT file,
        /// args[2] is the file name, matches no language and leaves OutputLanguage unchanged.
        /// </summary>
        internal static void ProcessCommandLine(string[] args, List<string> converted_file_list, List<string> problem_file_list, ref string last_destination_directory)
        {
            bool cx_project_group_file_passed;
            // The args.Length > 1 test means a lone argument is never treated as a settings file.
            if ((args.Length > 1) && OrdinalStringExtensions.EndsWithOrdinal((args[args.Length - 1].ToUpper()), ".DAT"))
            {
                cx_project_group_file_passed = true;
                string backup_file_name = args[args.Length - 1].Trim();
                if (DorbevoSettings.CommandLineImportFromBackupFile(backup_file_name))
                    main_form.SettingsImported();
                else
                    _g20._g28("The settings file " + backup_file_name + " could not be found.");
            }
            else
                cx_project_group_file_passed = false;
            // An unknown keyword in args[2] leaves OutputLanguage as it was. SelectOutputLanguage
            // runs in every case.
            if (args.Length == 3 || (cx_project_group_file_passed && args.Length == 4))
            {
                if (args[2].Trim() == "cli")
                    options.OutputLanguage = CoreNativeLayer.CLI;
                else if (args[2].Trim() == "cx")
                    options.OutputLanguage = CoreNativeLayer.CX;
                else if (args[2].Trim() == "native")
                    options.OutputLanguage = CoreNativeLayer.Native;
            }
            options.SelectOutputLanguage();
            // Two paths, with an optional language keyword and settings file, mean source plus
            // destination. The source is tested as a project file first, then as a directory, then
            // as any existing file.
            if ((!cx_project_group_file_passed && (args.Length == 2 || args.Length == 3)) || (cx_project_group_file_passed && (args.Length == 3 || args.Length == 4)))
            {
                if (StringFunctions.EndsWithText(args[0].Trim(), CSharpSource.ProjectFileExtension, false, false))
                {
                    // They gave one .cs file as arg[0] and an output .cpp file as arg[1].
                    // We're just doing this one.
                    string converted_code_file = System.IO.Path.GetFullPath(args[0].Trim());
                    string cpp_destination_file = System.IO.Path.GetFullPath(args[1].Trim());
                    folder_options.SourceFolder = converted_code_file;
                    folder_options.TargetFolder = cpp_destination_file;
                    main_form.ConvertFile(converted_code_file, cpp_destination_file);
                }
                else if (System.IO.Directory.Exists(args[0].Trim()))
                {
                    // They gave a folder.  Convert all files therein.
                    string source_directory = args[0].Trim();
                    string destination_directory = args[1].Trim();
                    folder_options.SourceFolder = source_directory;
                    folder_options.TargetFolder = destination_directory;
                    // ConvertFolder reads the source and target back from folder_options, so they
                    // have to be assigned first.
                    ConvertFolder(converted_file_list, problem_file_list, ref last_destination_directory);
                }
                else if (System.IO.File.Exists(args[0].Trim()))
                {
                    // They gave one code file, but not the appropriate extension.  We'll just do this one.
                    string converted_code_file = args[0].Trim();
                    string cpp_destination_file = System.IO.Path.GetFullPath(args[1].Trim());
                    // This path reads the file into the code panel, converts it there without
                    // message boxes, and then saves both the input and the result text to the
                    // destination.
                    HistoryManager.LastInsertFilePath = System.IO.Path.GetDirectoryName(converted_code_file);
                    string source_code;
                    FileHelper.ReadFile(converted_code_file, out source_code);
                    code_panel.InputCode = source_code;
                    ConvertCode(false);
                    CppConversionHelper.SaveResults(cpp_destination_file, code_panel.InputCode, code_panel.ResultText, options.OutputHeaderFilesOnly);
                }
            }
            else if (args.Length == 1 || (cx_project_group_file_passed && args.Length == 2))
            {
                string file_name = args[0].Trim();
                if (OrdinalStringExtensions.EndsWithOrdinal(file_name, CSharpSource.ProjectFileExtension))
                {
                    folder_options.SourceFolder = file_name;
                    _g20._g26 = false;
                }
                else
                {
                    string project_group_file_name = file_name;
                    if (DorbevoSettings.ProjectGroupExists(project_group_file_name))
                        Conversions.ConvertProjectGroup(project_group_file_name, converted_file_list, problem_file_list, ref last_destination_directory);
                    else if (_g20._g26)
                        _g20._g28("The project group specified does not exist.");
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(main_form, "The project group specified does not exist.",
                            System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Warning);
                    }
                }
            }
        }

        /// <summary>
        /// The select-converted-code and save menu items are set to disabled whatever the argument.
        /// Find Again is enabled only when a search term exists. RefreshEditCommands runs only when
        /// enabling, before EditCommandsEnabled is set.
        /// </summary>
        internal static void EnableMenuItems(bool enabled)
        {
            options.InsertFileButtonVisible = enabled;
            options.SelectAllButtonVisible = enabled;
            options.SaveButtonVisible = enabled;
            options.FindButtonVisible = enabled;
            options.InsertFileMenuEnabled = enabled;
            options.SelectConvertedCodeMenuEnabled = false;
            options.SaveMenuEnabled = false;
            options.FindMenuEnabled = enabled;
            options.FindAgainMenuEnabled = enabled && CodeSearch.SearchTerm.Length > 0;
            if (enabled)
                code_panel.RefreshEditCommands();
            options.EditCommandsEnabled = enabled;
        }

        /// <summary>
        /// Elapsed time is the Environment.TickCount difference in whole seconds, truncated; for
        /// example, a start of 10000 and a current count of 12999 give 2 seconds. When zero or
        /// fewer lines were converted, only the no-lines message is produced.
        /// </summary>
        internal static void ShowConversionTime(int start_ticks, int lines_converted)
        {
            // Calculate the conversion time.
            string result;
            if (lines_converted > 0)
            {
                int seconds = (Environment.TickCount - start_ticks) / 1000;
                result = "The conversion to " + CSharpSource.TargetLanguageName + " is complete: " + Application.ProductName + " converted " + lines_converted.ToString() + " lines in " + seconds.ToString() + " seconds.";
 
            }
            else
                result = "No lines of code were converted.";
            _g20._g28(result);
        }

        /// <summary>
        /// Input that is empty or only whitespace converts nothing; the prompt and refocus happen
        /// only when show_message is true. Otherwise the conversion controls are disabled for the
        /// run and re-enabled in the finally block, even if conversion throws.
        /// </summary>
        internal static void ConvertCode(bool show_message)
        {
            if (code_panel.InputCode.Trim().Length == 0)
            {
                if (show_message)
                {
                    System.Windows.Forms.MessageBox.Show(main_form, "Enter some " + CSharpSource.SourceLanguageName + " code to convert.", System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                    code_panel.FocusInputCode();
                }
            }
            else
            {
                EnableConversion(false);
                try
                {
                    WaitCursor.Add();
                    ConversionSupport.ResetAll();
                    string converted_header_code, other_code;
                    // The fifth argument is true exactly when the header-only option is off. The
                    // header text and the remaining code come back through the out parameters.
                    ConversionPasses.ConvertSource(code_panel.InputCode, false, "", "", !options.OutputHeaderFilesOnly, out converted_header_code, out other_code);
                    // An empty header result clears the output, whatever other_code holds.
                    if (converted_header_code.Length > 0)
                    {
                        // Form the output.
                        if (OptionsManager.CommentTag.Length > 0)
                            converted_header_code = CommonUtilities.ConvertTaggedCommentBlocks(converted_header_code, OptionsManager.CommentTag, ConversionPasses.ConvertToHeader);

                        // When separate source code exists, both parts go into one output text,
                        // each under a "//.h file code:" or "//.cpp file code:" line.
                        if (options.OutputHeaderFilesOnly || other_code.Trim().Length == 0)
                            main_form.SetOutputCode(converted_header_code);
                        else
                            main_form.SetOutputCode("//.h file code:" + StringFunctions.NewLine + StringFunctions.NewLine + converted_header_code + StringFunctions.NewLine + StringFunctions.NewLine + "//.cpp file code:" + StringFunctions.NewLine + StringFunctions.NewLine + other_code);
                    }
                    else
                        code_panel.SetOutputCode("");
                    WaitCursor.Remove();
                }
                finally
                {
                    EnableConversion(true);
                }
            }
        }

        private static void EnableConversion(bool enabled)
        {
            options.ConvertButtonEnabled = enabled;
            options.ConvertSnippetEnabled = enabled;
            code_panel.SnippetControlsEnabled = enabled;

        }
        #endregion

        #region Public Constructors and Internal Methods
        /// <summary>
        /// Input of only whitespace passes this length test and reaches ConvertCode, which then
        /// shows its prompt because show_message is true.
        /// </summary>
        internal static void Reconvert()
        {
            if (code_panel.InputCode.Length > 0)
                ConvertCode(true);
        }

        internal static void ReconvertAfterOptionsChange()
        {
            if (code_panel.InputCode.Length > 0)
                ConvertCode(true);
        }

        /// <summary>
        /// SingleFile reads and writes the same option as OutputHeaderFilesOnly.
        /// </summary>
        internal static bool SingleFile {
            get { return options.OutputHeaderFilesOnly; }
            set { options.OutputHeaderFilesOnly = value; }
        }

        internal static CoreNativeLayer LanguageKind {
            get {return options.OutputLanguage;}
            // Choosing CLI also switches on lambdas, inferred typing and range-for loops in
            // ConverterSettings. Choosing another language later leaves these settings on.
            set
            {
                options.OutputLanguage = value;
                if (value == CoreNativeLayer.CLI)
                {
                    // We need these files in CLI.
                    ConverterSettings.ConvertToLambdas = true;
                    ConverterSettings.ConvertToCPlusInferredTyping = true;
                    ConverterSettings.ConvertToRangeForLoops = true;
                }
            }
        }

        internal static bool IsNative
        {
            get { return options.OutputLanguage == CoreNativeLayer.Native; }
        }

        internal static bool IsCX
        {
            get { return options.OutputLanguage == CoreNativeLayer.CX; }
        }

        internal static bool IsCLI
        {
            get { return options.OutputLanguage == CoreNativeLayer.CLI; }
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Returns at once while a folder conversion is in progress. Otherwise the open dialog
        /// loads a file into the input box; on success, the file's directory is remembered as the
        /// last insert path and the code is converted with messages.
        /// </summary>
        internal static void ConvertFile()
        {
            if (ConvertHandler.CheckIfConversionInProgress)
                return;
            // We're going file by file.
            string converted_file_name, directory_name_of_code_file;
            if (FileHelper.OpenSourceFile(CSharpSource.SourceFileExtension, "*" + CSharpSource.SourceFileExtension, code_panel.InputCodeBox, HistoryManager.LastInsertFilePath, out converted_file_name, out directory_name_of_code_file))
            {
                HistoryManager.LastInsertFilePath = directory_name_of_code_file;
                ConvertCode(true);
            }
        }

        /// <summary>
        /// Gathers the .h and then the .cpp files under the directory and passes them as the second
        /// list to the comparison form, with an empty first list. The form is disposed as soon as
        /// its constructor returns.
        /// </summary>
        internal static void ReviewConvertedFiles(string directory)
        {
            if (System.IO.Directory.Exists(directory))
            {
                WaitCursor.Add();
                List<string> existing_cs_file_list = new List<string>();
                FileHelper.FindFiles(directory, "*.h", existing_cs_file_list);
                FileHelper.FindFiles(directory, "*.cpp", existing_cs_file_list);
                new frmNonSyncCompare(main_form, new List<string>(), existing_cs_file_list, false, false).Dispose();
                WaitCursor.Remove();
            }
            else
                System.Windows.Forms.MessageBox.Show(main_form, "The path " + directory + " could not be found.", System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Checks that the source folder is non-empty and exists, and that the target is valid,
        /// before changing any state. On a failed check it focuses the offending field and returns.
        /// The caller's two lists are cleared here and refilled by ConvertHandler.Convert, and
        /// last_destination_directory is updated before the conversion starts.
        /// </summary>
        internal static void ConvertFolder(List<string> converted_file_list, List<string> problem_file_list, ref string last_destination_directory)
        {
            string source_directory = folder_options.SourceFolder;
            if (source_directory.Length == 0)
            {
                System.Windows.Forms.MessageBox.Show(main_form, "Select a folder for the " + CSharpSource.SourceLanguageName + " source files", System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK,
                    MessageBoxIcon.Information);

                folder_options.SetFocusSourceFolder();
                return;
            }
            if (!System.IO.Directory.Exists(source_directory))
            {
                System.Windows.Forms.MessageBox.Show(main_form, "The " + CSharpSource.SourceLanguageName + " source directory specified could not be found", System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                folder_options.SetFocusSourceFolder();
                return;
            }
            string destination_directory = folder_options.TargetFolder;
            if (!FileHelper.ValidateTargetFolder(destination_directory, source_directory))
            {
                folder_options.SetFocusTargetFolder();
                return;
            }
            main_form.FolderControlsEnabled = false;
            try
            {
                folder_options.ShowProgressBar();
                main_form.ViewLogEnabled = false;
                last_destination_directory = destination_directory;
                int lines_converted, conversion_time_ticks;
                conversion_time_ticks = Environment.TickCount;
                ConverterWarningsNotes.ResetCounts();
                converted_file_list.Clear();
                problem_file_list.Clear();
                ConvertHandler.Convert(source_directory, destination_directory, folder_options.Progress, folder_options.StatusLabel, out lines_converted, converted_file_list, problem_file_list, !options.OutputHeaderFilesOnly);
                folder_options.InitializeProgress();
                main_form.ViewLogEnabled = true;
                // Calculate the conversion time.
                ShowConversionTime(conversion_time_ticks, lines_converted);
                // When lines were converted and _g20._g26 is set, ConverterWarningsNotes.Done is
                // written to the console and the application exits. Otherwise the log is shown and
                // results viewing is enabled.
                if (lines_converted > 0)
                {
                    if (_g20._g26)
                    {
                        Console.WriteLine(ConverterWarningsNotes.Done);
                        Application.Exit();
                    }
                    else
                    {
                        main_form.ShowLog();
                        main_form.ViewResultsEnabled = true;
                    }
                }
                else
                    main_form.ViewResultsEnabled = false;
            }
            finally
            {
                // Folder controls are re-enabled only when _g20._g26 is false, which matches the
                // branch that exits the application.
                if (!_g20._g26)
                    main_form.FolderControlsEnabled = true;
            }
        }
        #endregion
    }
}
