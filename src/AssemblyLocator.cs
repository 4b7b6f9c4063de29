using System;
using System.IO;
using System.Reflection;

/// <summary>
/// The checks ProjectFileReferences makes on an assembly a project references, before it looks for
/// the assembly's file: whether the assembly belongs to the .NET Framework the program runs on,
/// and whether the runtime can load it by name (a library in the global assembly cache).
/// </summary>
internal static class AssemblyLocator
{
	/// <summary>
	/// True when the assembly's file is in the framework directory (_g20._g31), e.g. "System.Xml"
	/// or "System.Xml, Version=4.0.0.0, Culture=neutral". A version or key after the first comma is
	/// ignored.
	/// </summary>
	internal static bool IsFrameworkAssembly(string assemblyName)
	{
		string name = SimpleName(assemblyName);
		if (name.Length == 0)
			return false;
		if (string.Equals(name, "mscorlib", StringComparison.OrdinalIgnoreCase))
			return true;
		string frameworkDirectory = _g20._g31;
		return frameworkDirectory.Length > 0 && File.Exists(Path.Combine(frameworkDirectory, name + ".dll"));
	}

	/// <summary>
	/// True when the runtime loads the assembly by its name alone, without a path.
	/// </summary>
	internal static bool IsKnownLibrary(string assemblyName)
	{
		string name = SimpleName(assemblyName);
		return name.Length > 0 && AssemblyTypeHelper.LoadAssembly(name) != null;
	}

	/// <summary>
	/// Loads the types of an assembly the runtime finds by its name, as the referenced assemblies
	/// found on disk are loaded; false when the runtime does not find it or its types do not load.
	/// </summary>
	internal static bool AddConvertedLibrary(string assemblyName, bool isInterop)
	{
		string name = SimpleName(assemblyName);
		if (name.Length == 0)
			return false;
		Assembly assembly = AssemblyTypeHelper.LoadAssembly(name);
		if (assembly == null || assembly.Location.Length == 0)
			return false;
		return AssemblyTypeHelper.LoadReferencedAssembly(assembly.Location, isInterop);
	}

	private static string SimpleName(string assemblyName)
	{
		int commaIndex = assemblyName.IndexOf(',');
		if (commaIndex > -1)
			return assemblyName.Substring(0, commaIndex).Trim();
		return assemblyName.Trim();
	}
}
