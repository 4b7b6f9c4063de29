/// <summary>
/// Lets the code-details scans write the lines they read to the diagnostics record of _g754, like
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
        if (!_g754._g755)
        {
            return;
        }
        if (passName != currentPass)
        {
            currentPass = passName;
            _g754._g756(fileName, passName);
        }
        _g754._g757(line);
    }

    /// <summary>
    /// Ends the record of a scan with the time it took, in milliseconds, and writes it out.
    /// </summary>
    internal static void EndScan(string fileName, int milliseconds, string passTag)
    {
        if (!_g754._g755)
        {
            return;
        }
        _g754._g757("--- " + passTag + " " + fileName + ": " + milliseconds + " ms");
        _g754._g758();
        currentPass = "";
    }
}
