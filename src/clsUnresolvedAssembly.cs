/// <summary>
/// An assembly that a project references and that could not be loaded, as frmAssemblyResolution
/// lists it: by its assembly name, else by its package name. blnReference is the load option the
/// referencing code used; the dialog loads the file the user picks with the same option
/// (AssemblyTypeHelper.LoadReferencedAssembly).
/// </summary>
internal class clsUnresolvedAssembly
{
	internal string strAssemblyName = "";
	internal string strPackageName = "";
	internal bool blnReference;
}
