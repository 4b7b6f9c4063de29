/// <summary>
/// An assembly that could not be resolved: _g1328 names a referenced assembly, _g1329 a project's
/// own assembly. The one not used stays empty.
/// </summary>
internal class _g1327
{
    internal string _g1328 = "";
    internal string _g1329 = "";
    /// <summary>
    /// True for a COM interop assembly (Interop.&lt;name&gt;.dll of a COMReference), which is loaded
    /// with the interop option.
    /// </summary>
    internal bool IsInterop;
}
