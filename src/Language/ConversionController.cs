using cs2cpp;
using cs2cpp.Properties;
using Language;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Language
{
    /// <summary>
    /// Static controller shared by the whole form; Initialize must run before any other member,
    /// since every method dereferences the stored form, options, folder options and code panel.
    /// </summary>
    static class ConversionController
    {
        private static cs2cpp.frmMain main_form;
        private static cs2cpp._g624 options;
        private static cs2cpp._g582 folder_options;

        private static cs2cpp._g707 code_panel;
        #region Internal Methods
        internal static void Initialize(cs2cpp.frmMain form, cs2cpp._g624 conversion_options, cs2cpp._g582 folders, cs2cpp._g707 code)
        {
            main_form = form;
            options = conversion_options;
            folder_options = folders;
            code_panel = code;
        }

        internal static void ProcessCommandLine(string[] args, List<string> converted_file_list, List<string> problem_file_list, ref string last_destination_directory)
        {
            bool cx_project_group_file_passed;
            // A trailing .DAT argument is a settings backup file; it is imported first and then
            // counts as one extra argument in every length check below.
            if ((args.Length > 1) && _g1382._g1386((args[args.Length - 1].ToUpper()), ".DAT"))
            {
                cx_project_group_file_passed = true;
                string backup_file_name = args[args.Length - 1].Trim();
                if (cs2cpp.DorbevoSettings.CommandLineImportFromBackupFile(backup_file_name))
                    _g20._g27(main_form);
                else
                    _g20._g28("The settings file " + backup_file_name + " could not be found.");
            }
            else
                cx_project_group_file_passed = false;
            // Only the three-argument form, or four with a settings file, carries a target kind in
            // the third position; an unrecognised word leaves the current kind unchanged.
            if (args.Length == 3 || (cx_project_group_file_passed && args.Length == 4))
            {
                if (args[2].Trim() == "cli")
                    options._g316 = _g623.CLI;
                else if (args[2].Trim() == "cx")
                    options._g316 = _g623.CX;
                else if (args[2].Trim() == "native")
                    options._g316 = _g623.Native;
            }
            // Runs after the kind may have changed, so it sees the value chosen on the command
            // line.
            options._g650();
            // Two or three arguments mean source then destination; the branches test a .cs file,
            // then a folder, then any other existing file, in that order.
            if (args.Length == 2 || args.Length == 3 || (cx_project_group_file_passed && (args.Length == 3 || args.Length == 4)))
            {
                if (_g1397._g1414(args[0].Trim(), _g1993._g2003, false, false))
                {
                    // They gave one .cs file as arg[0] and an output .cpp file as arg[1].
                    // We're just doing this one.
                    string converted_code_file = args[0].Trim();
                    string cpp_destination_file = args[1].Trim();
                    // The paths are stored in the folder options before the form converts, so the
                    // form works from the same source and destination.
                    folder_options._g596 = converted_code_file;
                    folder_options._g597 = cpp_destination_file;
                    main_form._g2385(converted_code_file, cpp_destination_file, false, false, false);
                }
                else if (System.IO.Directory.Exists(args[0].Trim()))
                {
                    // They gave a folder.  Convert all files therein.
                    string source_directory = args[0].Trim();
                    string destination_directory = args[1].Trim();
                    folder_options._g596 = source_directory;
                    folder_options._g597 = destination_directory;
                    ConvertFolder(converted_file_list, problem_file_list, ref last_destination_directory);
                }
                else if (System.IO.File.Exists(args[0].Trim()))
                {
                    // They gave one code file, but not the appropriate extension.  We'll just do this one.
                    string converted_code_file = args[0].Trim();
                    string cpp_destination_file = args[1].Trim();
                    // The code file's directory is recorded before reading it, as ConvertFile does
                    // before converting.
                    _g137._g139 = System.IO.Path.GetDirectoryName(converted_code_file);
                    string source_code;
                    _g882._g884(converted_code_file, out source_code);
                    code_panel._g731 = source_code;
                    ConvertCode(false);
                    // Output is written from the panel after ConvertCode has filled it; with no
                    // message shown, empty input leaves nothing new to write.
                    _g178._g228(cpp_destination_file, code_panel._g731, code_panel._g733, options._g315);
                }
            }
            else if (args.Length == 1 || (cx_project_group_file_passed && args.Length == 2))
            {
                string file_name = args[0].Trim();
                if (_g1382._g1386(file_name, _g1993._g2003))
                {
                    folder_options._g596 = file_name;
                    // Cleared here, while the folder branch leaves it as it is; ConvertFolder only
                    // exits the application and skips re-enabling the form when it is set.
                    _g20._g26 = false;
                }
                else
                {
                    string project_group_file_name = file_name;
                    if (DorbevoSettings.ProjectGroupExists(project_group_file_name))
                        main_form._g2382(project_group_file_name);
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(main_form, "The project group specified does not exist.",
                            System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Warning);
                    }
                }
            }
        }

        internal static void EnableMenuItems(bool enabled)
        {
            options._g633 = enabled;
            options._g635 = enabled;
            options._g638 = enabled;
            options._g641 = enabled;
            options._g634 = enabled;
            // These two are always disabled here, whatever the requested state.
            options._g637 = false;
            options._g640 = false;
            options._g643 = enabled;
            // Enabled only when the list it depends on is non-empty.
            options._g644 = enabled && _g1352._g1353.Length > 0;
            if (enabled)
                code_panel._g737();
            options._g646 = enabled;
        }

        /// <summary>
        /// start_ticks comes from Environment.TickCount; integer division truncates, so 2999 ms
        /// reports 2 seconds.
        /// </summary>
        internal static void ShowConversionTime(int start_ticks, int lines_converted)
        {
            // Calculate the conversion time.
            string result;
            if (lines_converted > 0)
            {
                int seconds = (Environment.TickCount - start_ticks) / 1000;
                result = "The conversion to " + _g1993._g2001 + " is complete: " + Application.ProductName + " converted " + lines_converted.ToString() + " lines in " + seconds.ToString() + " seconds.";
 
            }
            else
                result = "No lines of code were converted.";
            _g20._g28(result);
        }

        internal static void ConvertCode(bool show_message)
        {
            // Whitespace-only input counts as empty, and the message is shown only when the caller
            // asks for it.
            if (code_panel._g731.Trim().Length == 0)
            {
                if (show_message)
                {
                    System.Windows.Forms.MessageBox.Show(main_form, "Enter some " + _g1993._g2005 + " code to convert.", System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                    code_panel._g726();
                }
            }
            else
            {
                // Conversion controls are disabled for the run; the finally block re-enables them
                // even if conversion throws.
                EnableConversion(false);
                try
                {
                    _g967.Add();
                    _g1926._g192();
                    string converted_header_code, other_code;
                    // The last flag is the inverse of single-file mode, so header and source code
                    // are split only in separate-file mode.
                    _g2069._g2075(code_panel._g731, false, "", "", !options._g315, out converted_header_code, out other_code);
                    if (converted_header_code.Length > 0)
                    {
                        // Form the output.
                        if (_g150._g155.Length > 0)
                            converted_header_code = _g1800._g1824(converted_header_code, _g150._g155, _g2069._g2074);

                        // In single-file mode, or when there is no source part, only the header
                        // text is shown; otherwise both parts are shown, each under a labelling
                        // comment.
                        if (options._g315 || other_code.Trim().Length == 0)
                            main_form._g2388(converted_header_code);
                        else
                            main_form._g2388("//.h file code:" + _g1397._g1402 + _g1397._g1402 + converted_header_code + _g1397._g1402 + _g1397._g1402 + "//.cpp file code:" + _g1397._g1402 + _g1397._g1402 + other_code);
                    }
                    else
                        code_panel._g733 = "";
                    // Not in the finally block, so an exception skips this call while the controls
                    // are still re-enabled.
                    _g967.Remove();
                }
                finally
                {
                    EnableConversion(true);
                }
            }
        }

        private static void EnableConversion(bool enabled)
        {
            options._g631 = enabled;
            options._g628 = enabled;
            code_panel._g711 = enabled;

        }
        #endregion

        #region Public Constructors and Internal Methods
        internal static void Reconvert()
        {
            if (code_panel._g731.Length > 0)
                ConvertCode(true);
        }

        /// <summary>
        /// Same behaviour as Reconvert; conversion is skipped when the panel is empty.
        /// </summary>
        internal static void ReconvertAfterOptionsChange()
        {
            if (code_panel._g731.Length > 0)
                ConvertCode(true);
        }

        internal static bool SingleFile {
            get { return options._g315; }
            set { options._g315 = value; }
        }

        internal static _g623 LanguageKind {
            get {return options._g316;}
            set
            {
                options._g316 = value;
                // Choosing CLI turns these three flags on; switching away later does not turn them
                // off.
                if (value == _g623.CLI)
                {
                    // We need these files in CLI.
                    _g256._g268 = true;
                    _g256._g269 = true;
                    _g256._g270 = true;
                }
            }
        }

        internal static bool IsNative
        {
            get { return options._g316 == _g623.Native; }
        }

        internal static bool IsCX
        {
            get { return options._g316 == _g623.CX; }
        }

        internal static bool IsCLI
        {
            get { return options._g316 == _g623.CLI; }
        }
        #endregion

        #region Internal Methods
        internal static void ConvertFile()
        {
            if (_g1860._g1865)
                return;
            // We're going file by file.
            string converted_file_name, directory_name_of_code_file;
            // Conversion runs only when the file selection succeeds, after the directory is
            // recorded for later lookups.
            if (_g882._g323(_g1993._g2002, "*" + _g1993._g2002, code_panel._g732, _g137._g139, out converted_file_name, out directory_name_of_code_file))
            {
                _g137._g139 = directory_name_of_code_file;
                ConvertCode(true);
            }
        }

        /// <summary>
        /// Collects existing .h and .cpp files from the directory into one list and opens a viewer
        /// over them.
        /// </summary>
        internal static void ReviewConvertedFiles(string directory)
        {
            if (System.IO.Directory.Exists(directory))
            {
                _g967.Add();
                List<string> existing_cs_file_list = new List<string>();
                _g882._g890(directory, "*.h", existing_cs_file_list);
                _g882._g890(directory, "*.cpp", existing_cs_file_list);
                new _g932(main_form, existing_cs_file_list);
                _g967.Remove();
            }
            else
                System.Windows.Forms.MessageBox.Show(main_form, "The path " + directory + " could not be found.", System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Validates source and destination first and returns early with a prompt; the form is
        /// disabled only once all checks pass.
        /// </summary>
        internal static void ConvertFolder(List<string> converted_file_list, List<string> problem_file_list, ref string last_destination_directory)
        {
            string source_directory = folder_options._g596;
            if (source_directory.Length == 0)
            {
                System.Windows.Forms.MessageBox.Show(main_form, "Select a folder for the " + _g1993._g2005 + " source files", System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK,
                    MessageBoxIcon.Information);

                folder_options._g593();
                return;
            }
            if (!System.IO.Directory.Exists(source_directory))
            {
                System.Windows.Forms.MessageBox.Show(main_form, "The " + _g1993._g2005 + " source directory specified could not be found", System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                folder_options._g593();
                return;
            }
            string destination_directory = folder_options._g597;
            if (!_g882._g904(destination_directory, source_directory))
            {
                folder_options._g594();
                return;
            }
            main_form._g2389(false);
            try
            {
                folder_options._g589();
                main_form._g2383 = false;
                last_destination_directory = destination_directory;
                int lines_converted, conversion_time_ticks;
                conversion_time_ticks = Environment.TickCount;
                _g1075._g1085();
                // The caller's lists are cleared here, so they only ever hold the results of this
                // run.
                converted_file_list.Clear();
                problem_file_list.Clear();
                // The last flag is the inverse of single-file mode, as in ConvertCode.
                _g1860._g325(source_directory, destination_directory, folder_options._g598, folder_options._g600, out lines_converted, converted_file_list, problem_file_list, !options._g315);
                folder_options._g588();
                main_form._g2383 = true;
                // Calculate the conversion time.
                ShowConversionTime(conversion_time_ticks, lines_converted);
                if (lines_converted > 0)
                {
                    // In command-line mode the log is written to the console and the application
                    // exits instead of showing results.
                    if (_g20._g26)
                    {
                        Console.WriteLine(_g1075._g1110);
                        Application.Exit();
                    }
                    else
                    {
                        main_form._g619();
                        main_form._g2384 = true;
                    }
                }
                else
                    main_form._g2384 = false;
            }
            finally
            {
                // Skipped in command-line mode because the application is already exiting.
                if (!_g20._g26)
                    main_form._g2389(true);
            }
        }
        #endregion
    }
}
