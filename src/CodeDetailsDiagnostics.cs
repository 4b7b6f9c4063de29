/// <summary>
/// Lets the code-details scans write the lines they read to the diagnostics record of ConversionDiagnostics, like
/// the conversion passes do, when diagnostics mode is on.
/// </summary>
internal static class CodeDetailsDiagnostics
{
    private static string currentPass = "";

    /// <summary>
    /// Records one line; the first line of a new pass starts a new record under the pass name.
    /// </summary>
    internal static void RecordLine(string line, string passName, string fileName, bool flag)
    {
        if (!ConversionDiagnostics.Enabled)
        {
            return;
        }
        if (passName != currentPass)
        {
            currentPass = passName;
            ConversionDiagnostics.BeginPass(fileName, passName);
        }
        ConversionDiagnostics.RecordLine(line);
    }

    /// <summary>
    /// Ends the record of a scan with the time it took, in milliseconds, and writes it out.
    /// </summary>
    internal static void EndScan(string fileName, int milliseconds, string passTag)
    {
        if (!ConversionDiagnostics.Enabled)
        {
            return;
        }
        ConversionDiagnostics.RecordLine("--- " + passTag + " " + fileName + ": " + milliseconds + " ms");
        ConversionDiagnostics.EndPass();
        currentPass = "";
    }
}
