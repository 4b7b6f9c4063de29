/*
 * Holds static name tables that other code files names into and queries: names filed under a
 * dotted namespace key, names filed under no namespace, and an ordered list of local names.
 * AddToNamespaceMap fills the first two tables, NameRemovable, NamespaceMapHasName,
 * GetNamespacesForName and IsNamespaceQualifiedReference read them, and SetupNamespaceNames resets
 * them between runs. When the source is C++, AddToNamespaceMap, AddLocalName(string) and
 * NamespaceMapHasName turn "::" into ".", so stored keys stay dotted. The list properties hand
 * callers the local names, along with LibraryTypeTables' imported namespaces, as lists of lists.
 */
using System.Collections.Generic;

internal static class ListRemover
{
	/// <summary>
	/// Keys are containing namespaces in dotted form. An entry is created only when the first name
	/// is filed under it.
	/// </summary>
	private static Dictionary<string, Identifiers> NamespaceQualifiedNames = new Dictionary<string, Identifiers>();
	/// <summary>
	/// Names added with a null or empty namespace. SetupNamespaceNames swaps in a fresh instance
	/// rather than clearing this one.
	/// </summary>
	private static Identifiers GlobalNames = new Identifiers();
	/// <summary>
	/// Duplicates are allowed and order matters, because RemoveLastLocalName takes out the most
	/// recent match.
	/// </summary>
	private static List<string> LocalNames = new List<string>();

	internal static void ClearLocalNames()
	{
		LocalNames.Clear();
	}

	internal static void SetupNamespaceNames()
	{
		// The no-namespace names are dropped on every call, whatever the source language.
		GlobalNames = new Identifiers();
		// For Java or C++ sources, nothing from the previous run is kept.
		if (CSharpSource.SourceCodeType == CodeLanguage.JavaCode || CSharpSource.SourceCodeType == CodeLanguage.CPlusCode)
		{
			NamespaceQualifiedNames.Clear();
			return;
		}

		// get rid of everything except the system namespaces
		List<string> removeKeys = new List<string>();
		foreach (string key in NamespaceQualifiedNames.Keys)
		{
			// Matching is an ordinal prefix test, so "System" and "System.IO" both survive, as
			// does any other key that begins with those letters.
			if (!OrdinalStringExtensions.StartsWithOrdinal(key, "System") && !OrdinalStringExtensions.StartsWithOrdinal(key, "Microsoft.Win32") && !OrdinalStringExtensions.StartsWithOrdinal(key, "Microsoft.VisualBasic") && !OrdinalStringExtensions.StartsWithOrdinal(key, "Microsoft.SqlServer"))
			{
				removeKeys.Add(key);
			}
		}
		// Keys are removed after the loop because changing a Dictionary while enumerating its Keys
		// throws.
		for (int index = 0; index < removeKeys.Count; index++)
		{
			NamespaceQualifiedNames.Remove(removeKeys[index]);
		}
	}

	internal static bool NamespaceMapHasName(string qualifiedName)
	{
		// For C++ source, "System::IO" is looked up as "System.IO".
		if (CSharpSource.SourceCodeType == CodeLanguage.CPlusCode)
		{
			return NamespaceQualifiedNames.ContainsKey(qualifiedName.Replace("::", "."));
		}

		if (CSharpSource.TargetCodeType == CodeLanguage.CPlusCode)
		{
			// For a C++ target, a miss is retried with "System." in front unless the source is
			// Java. So "IO::File" becomes "IO.File" and also hits a "System.IO.File" key.
			return NamespaceQualifiedNames.ContainsKey(qualifiedName.Replace("::", ".")) || (CSharpSource.SourceCodeType != CodeLanguage.JavaCode && NamespaceQualifiedNames.ContainsKey("System." + qualifiedName.Replace("::", ".")));
		}

		return NamespaceQualifiedNames.ContainsKey(qualifiedName);
	}

	internal static void AddToNamespaceMap(string containingNamespaceQualifiedName, string nameToRemove)
	{
		// An empty namespace goes to GlobalNames as given, with no "::" conversion.
		if (containingNamespaceQualifiedName == null || containingNamespaceQualifiedName.Length == 0)
		{
			GlobalNames.Add(nameToRemove);
			return;
		}
		if (CSharpSource.SourceCodeType == CodeLanguage.CPlusCode)
		{
			containingNamespaceQualifiedName = containingNamespaceQualifiedName.Replace("::", ".");
			nameToRemove = nameToRemove.Replace("::", ".");
		}
		// Identifiers.Add ignores a name that is already present, so filing the same name twice
		// leaves one entry.
		if (!NamespaceQualifiedNames.ContainsKey(containingNamespaceQualifiedName))
		{
			NamespaceQualifiedNames.Add(containingNamespaceQualifiedName, new Identifiers());
		}
		NamespaceQualifiedNames[containingNamespaceQualifiedName].Add(nameToRemove);
	}

	internal static bool NameRemovable(string unqualifiedName, string containingNamespaceQualifiedName, out string description)
	{
		// There is no "::" conversion here, so C++ callers must pass the dotted form that
		// AddToNamespaceMap stored. An empty namespace finds nothing, since such names went to
		// GlobalNames.
		if (NamespaceQualifiedNames.ContainsKey(containingNamespaceQualifiedName) && NamespaceQualifiedNames[containingNamespaceQualifiedName].HasName(unqualifiedName))
		{
			description = NamespaceQualifiedNames[containingNamespaceQualifiedName].GetDescription(unqualifiedName);
			return true;
		}

		description = "";
		return false;
	}

	internal static bool NameRemovable(string unqualifiedName, out string description)
	{
		if (GlobalNames.HasName(unqualifiedName))
		{
			description = GlobalNames.GetDescription(unqualifiedName);
			return true;
		}

		description = "";
		return false;
	}

	/// <summary>
	/// Searches only the per-namespace tables, not GlobalNames. Returns an empty list when no
	/// namespace holds the name, and key order follows Dictionary enumeration.
	/// </summary>
	internal static List<string> GetNamespacesForName(string unqualifiedName)
	{
		List<string> namespaces = new List<string>();
		foreach (string key in NamespaceQualifiedNames.Keys)
		{
			if (NamespaceQualifiedNames[key].HasName(unqualifiedName))
			{
				namespaces.Add(key);
			}
		}

		return namespaces;
	}

	/// <summary>
	/// True only when the full text is not itself a namespace key and its part before the last dot
	/// is one listing the rest; "System.String" matches only if "System" lists "String".
	/// </summary>
	internal static bool IsNamespaceQualifiedReference(string type)
	{
		// Trace for "System.IO.File": the text is not itself a key, the last dot splits it into
		// "System.IO" and "File", and the result is true only if that entry holds "File". A text
		// with no dot gives false.
		if (!NamespaceQualifiedNames.ContainsKey(type))
		{
			int index = OrdinalStringExtensions.LastIndexOfChar(type, '.');
			if (index > -1)
			{
				string nameQualifier = type.Substring(0, index);
				if (NamespaceQualifiedNames.ContainsKey(nameQualifier))
				{
					string unqualifiedName = type.Substring(index + 1);
					if (NamespaceQualifiedNames[nameQualifier].HasName(unqualifiedName))
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	internal static void AddLocalName(string localName, out bool hidesHigherScopeName)
	{
		// Unlike the other overload, the name is stored as given, without turning "::" into ".".
		LocalNames.Add(localName);
		hidesHigherScopeName = IsNamespaceQualifiedReference(localName);
	}

	internal static void AddLocalName(string localName)
	{
		if (CSharpSource.SourceCodeType == CodeLanguage.CPlusCode)
		{
			LocalNames.Add(localName.Replace("::", "."));
		}
		else
		{
			LocalNames.Add(localName);
		}
	}

	internal static void RemoveLastLocalName(string localName)
	{
		// Scans from the end so that only the latest matching entry is removed. An absent name
		// changes nothing.
		for (int index = LocalNames.Count - 1; index >= 0; index--)
		{
			if (LocalNames[index] == localName)
			{
				LocalNames.RemoveAt(index);
				break;
			}
		}
	}

	internal static bool IsLocalName(string localName)
	{
		return LocalNames.Contains(localName);
	}

	internal static bool LocalNamesExist
	{
		get
		{
			return LocalNames.Count > 0;
		}
	}

	internal static List<List<string>> RemovableNames
	{
		get
		{
			List<List<string>> listsOfList = new List<List<string>>();
			// LocalNames itself is added, not a copy, so changes made through the result reach the
			// stored list.
			listsOfList.Add(LocalNames);
			listsOfList.Add(GlobalHashIdentifiers.GlobalIdentifiers);
			return listsOfList;
		}
	}

	internal static List<List<string>> ReadOnlyRemovableNames
	{
		get
		{
			List<List<string>> listsOfList = new List<List<string>>();
			listsOfList.Add(LocalNames);
			return listsOfList;
		}
	}

	internal static List<List<string>> AllReadOnlyNames
	{
		get
		{
			List<string> localNames;
			if (LocalNames == null)
			{
				localNames = null;
			}
			else
			{
				// Both lists are copied, so callers can't alter the stored ones. A null source
				// gives a null entry in the result.
				localNames = new List<string>(LocalNames);
			}
			List<string> globalIdentifiers;
			if (GlobalHashIdentifiers.GlobalIdentifiers == null)
			{
				globalIdentifiers = null;
			}
			else
			{
				globalIdentifiers = new List<string>(GlobalHashIdentifiers.GlobalIdentifiers);
			}

			List<List<string>> listsOfList = new List<List<string>>();
			listsOfList.Add(localNames);
			listsOfList.Add(globalIdentifiers);
			return listsOfList;
		}
	}

	/// <summary>
	/// The names filed under one namespace, or under none. Add records a name with no description,
	/// so GetDescription gives "" for every name added that way.
	/// </summary>
	private class Identifiers
	{
		private Dictionary<string, string> descriptions = new Dictionary<string, string>();

		internal void Add(string name)
		{
			// Dictionary.Add throws on a duplicate key, so repeats are skipped here.
			if (!descriptions.ContainsKey(name))
			{
				descriptions.Add(name, "");
			}
		}

		internal bool HasName(string name)
		{
			return descriptions.ContainsKey(name);
		}

		internal string GetDescription(string name)
		{
			string description;
			if (descriptions.TryGetValue(name, out description))
			{
				return description;
			}
			return "";
		}
	}

	/// <summary>
	/// Names visible in every scope of the source: the namespaces of its using directives, which
	/// the name comparisons take as imported namespaces.
	/// </summary>
	private static class GlobalHashIdentifiers
	{
		internal static List<string> GlobalIdentifiers
		{
			get
			{
				// Read through on every access; nothing is cached here.
				return LibraryTypeTables.LibraryTypeTable.ImportedNamespaces;
			}
		}
	}
}
