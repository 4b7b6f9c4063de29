using System;
using System.IO;
using System.Text;

/// <summary>
/// While diagnostics mode (Enabled) is on, each conversion pass records the lines it reads, and the
/// record is appended to a text file in the temporary folder when the pass ends, so the last line
/// read before a failure can be found.
/// </summary>
internal static partial class ConversionDiagnostics
{
    private static StringBuilder passLines = new StringBuilder();

    internal static string LogFilePath
    {
        get
        {
            return Path.Combine(Path.GetTempPath(), "Cs2CppDiagnostics.txt");
        }
    }

    /// <summary>
    /// Starts the record of one pass over one file.
    /// </summary>
    internal static void BeginPass(string fileName, string passName)
    {
        passLines = new StringBuilder();
        passLines.AppendLine("=== " + passName + (string.IsNullOrEmpty(fileName) ? "" : " (" + fileName + ")") + " " + DateTime.Now.ToString("s"));
    }

    /// <summary>
    /// Records one line as the pass reads it.
    /// </summary>
    internal static void RecordLine(string line)
    {
        passLines.AppendLine(line);
    }

    /// <summary>
    /// Ends the pass and appends its record to the log file. A failure to write is ignored, so
    /// diagnostics never stop a conversion.
    /// </summary>
    internal static void EndPass()
    {
        try
        {
            File.AppendAllText(LogFilePath, passLines.ToString());
        }
        catch (IOException)
        {
        }
        catch (UnauthorizedAccessException)
        {
        }
        passLines = new StringBuilder();
    }
}
