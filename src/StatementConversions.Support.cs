using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Finds namespaces and assemblies by the public types of the assemblies loaded in the current
/// application domain. Assemblies that cannot list their types are skipped.
/// </summary>
internal static class NamespaceIndex
{
	/// <summary>
	/// Returns each namespace that holds a public type with the given simple name, once, in the
	/// order found. A generic type is matched by its name without the arity suffix.
	/// </summary>
	internal static List<string> GetNamespaces(string typeName)
	{
		List<string> namespaces = new List<string>();
		foreach (Type type in LoadedTypes())
		{
			string name = type.Name;
			int aritySuffix = name.IndexOf('`');
			if (aritySuffix > -1)
			{
				name = name.Substring(0, aritySuffix);
			}
			if (name == typeName && type.Namespace != null && !namespaces.Contains(type.Namespace))
			{
				namespaces.Add(type.Namespace);
			}
		}
		return namespaces;
	}

	/// <summary>
	/// Returns the full names of the loaded assemblies that hold a public type in the namespace.
	/// </summary>
	internal static List<string> GetAssemblyNames(string namespaceName)
	{
		List<string> assemblyNames = new List<string>();
		foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
		{
			foreach (Type type in ExportedTypes(assembly))
			{
				if (type.Namespace == namespaceName)
				{
					assemblyNames.Add(assembly.FullName);
					break;
				}
			}
		}
		return assemblyNames;
	}

	private static IEnumerable<Type> LoadedTypes()
	{
		foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
		{
			foreach (Type type in ExportedTypes(assembly))
			{
				yield return type;
			}
		}
	}

	private static Type[] ExportedTypes(Assembly assembly)
	{
		try
		{
			return assembly.GetExportedTypes();
		}
		catch (Exception)
		{
			// Dynamic assemblies and assemblies with missing dependencies cannot list their types.
			return new Type[0];
		}
	}
}

/// <summary>
/// Compares a type name as written in code with a namespace-qualified type name.
/// </summary>
internal static class TypeMatching
{
	/// <summary>
	/// True when both names are equal, or when typeName is fullTypeName without some or all of
	/// its leading namespace parts ("List" and "Generic.List" match "System.Collections.Generic.List").
	/// Type arguments written after the name are ignored.
	/// </summary>
	internal static bool IsSameType(string typeName, string fullTypeName)
	{
		int typeArguments = typeName.IndexOf('<');
		if (typeArguments > -1)
		{
			typeName = typeName.Substring(0, typeArguments);
		}
		typeName = typeName.Replace("::", ".").Trim();
		return typeName == fullTypeName || fullTypeName.EndsWith("." + typeName, StringComparison.Ordinal);
	}
}

/// <summary>
/// Type information attached to a parameter entry.
/// </summary>
internal partial class TypeDetails
{
}

/// <summary>
/// A method parameter: its name, type parts and default value text.
/// </summary>
internal partial class ParameterEntry
{
	internal string Name;
	internal string TypeName;
	internal string Suffix;
	internal string TypeArguments;
	internal TypeDetails TypeInfo;
	internal string DefaultValue;
	internal bool IsParamsArray;

	internal ParameterEntry(string name, string typeName, string suffix, string typeArguments, TypeDetails typeInfo, string defaultValue, bool isParamsArray)
	{
		Name = name;
		TypeName = typeName;
		Suffix = suffix;
		TypeArguments = typeArguments;
		TypeInfo = typeInfo;
		DefaultValue = defaultValue;
		IsParamsArray = isParamsArray;
	}
}

/// <summary>
/// Lists the public member names of types found in the assemblies loaded in the current
/// application domain.
/// </summary>
internal static class LoadedTypeMembers
{
	/// <summary>
	/// Finds a loaded type by its full name, of any arity, and lists its member names.
	/// </summary>
	internal static bool TryGetMembers(string fullName, out List<string> members)
	{
		return TryGetMembers(fullName, -1, out members);
	}

	/// <summary>
	/// Finds a loaded type by its full name and number of generic parameters (-1 for any) and
	/// lists the names of its public members, each name once. Returns false when no type matches.
	/// </summary>
	internal static bool TryGetMembers(string fullName, int genericParameterCount, out List<string> members)
	{
		members = null;
		foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
		{
			Type[] types;
			try
			{
				types = assembly.GetExportedTypes();
			}
			catch (Exception)
			{
				continue;
			}
			foreach (Type type in types)
			{
				string name = type.FullName;
				if (name == null)
				{
					continue;
				}
				int aritySuffix = name.IndexOf('`');
				int arity = 0;
				if (aritySuffix > -1)
				{
					int.TryParse(name.Substring(aritySuffix + 1), out arity);
					name = name.Substring(0, aritySuffix);
				}
				if (name == fullName && (genericParameterCount < 0 || arity == genericParameterCount))
				{
					members = new List<string>();
					foreach (MemberInfo member in type.GetMembers(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy))
					{
						if (!members.Contains(member.Name))
						{
							members.Add(member.Name);
						}
					}
					return true;
				}
			}
		}
		return false;
	}
}
