/// <summary>
/// An assembly that could not be resolved: AssemblyName names a referenced assembly, ProjectName a project's
/// own assembly. The one not used stays empty.
/// </summary>
internal class UnresolvedAssemblyReference
{
    internal string AssemblyName = "";
    internal string ProjectName = "";
    /// <summary>
    /// True for a COM interop assembly (Interop.&lt;name&gt;.dll of a COMReference), which is loaded
    /// with the interop option.
    /// </summary>
    internal bool IsInterop;
}
