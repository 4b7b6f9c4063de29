using System;
using System.Collections.Generic;
using System.Windows.Forms;

internal static class NameMatching
{

	// Join all items that are stored in a stack.

	internal static string JoinStack(Stack<string> items)
	{
		// Null and empty stacks both give an empty string; otherwise the items are joined with
		// dots from the bottom of the stack up to the top.
		if (items != null && items.Count > 0) {
			string[] parts = new string[items.Count];

			// CopyTo writes the stack in pop order, so parts[0] is the top item and the last
			// element is the bottom item.
			items.CopyTo(parts, 0);

			string joined = "";

			// The loop walks backwards so the bottom item comes first; pushing "A", then "B", then
			// "C" gives "A.B.C".
			for (int index = parts.Length - 1;index > -1;index--) {
				if (joined.Length == 0) {
					joined = parts[index];
				} else if (parts[index].Length > 0) {
					joined += "." + parts[index];
				}
			}

			return joined;
		}

		return "";
	}

	// The CompareNames method that uses the alternate list of imported namespaces.

	internal static bool CompareNamesExtended(string name, string comparedName)
	{
		return CompareNames(name, comparedName, DeclarationScope.QualifiedParentTypeName, ListRemover.AllReadOnlyNames);
	}

	// Check to see if the compared name matches the name within any of the additional namespaces.

	internal static bool MatchesAdditionalNamespace(string name, string comparedName)
	{
		// A compared name shorter than the name can never end with it, so the namespace scan is
		// skipped.
		if (comparedName.Length >= name.Length && DeclarationScope.EnclosingBaseTypes != null) {
			foreach (string namespaceName in DeclarationScope.EnclosingBaseTypes) {
				if (MatchesNamespace(name, comparedName, namespaceName)) {
					return true;
				}
			}
		}

		return false;
	}

	// The main CompareNames method with the default list of imported namespaces.

	internal static bool CompareNames(string name, string comparedName)
	{
		return CompareNames(name, comparedName, DeclarationScope.QualifiedParentTypeName, ListRemover.RemovableNames);
	}

	// The main CompareNames method that takes into account multiple settings.

	internal static bool CompareNames(string name, string comparedName, string currentNamespace, List<List<string>> importGroups)
	{
		// Treat :: and -> qualifiers as dots.

		name = name.Replace("::", ".").Replace("->", ".");
		comparedName = comparedName.Replace("::", ".").Replace("->", ".");

		// Qualified and namespace matches only apply when the compared name is at least as long as
		// the name. The macro check below still runs for shorter names.
		if (comparedName.Length >= name.Length) {
			if (MatchesQualifiedName(name, comparedName, currentNamespace, importGroups)) {
				return true;
			}

			if (DeclarationScope.HasConstraint(name, comparedName)) {
				return true;
			}
		}

		// Check to see if both have the same macro name.

		BasicType macro = DataTypeExtension.GetVarType(name);

		if (macro != BasicType.None && DataTypeExtension.GetVarType(comparedName) == macro) {
			return true;
		}

		// The macro check has already run, so only the class qualified and System checks remain,
		// and those need a compared name at least as long as the name.
		if (comparedName.Length < name.Length) {
			return false; // Impossible to be equal.
		}

		// Check the name qualified with the current class name.

		if (DeclarationScope.TypeScopeDepth > 0) {
			string className = DeclarationScope.TypeName;

			// An empty name stands for the class itself. A name that already contains "ClassName."
			// is not prefixed a second time.
			if (className.Length > 0 && (string.IsNullOrEmpty(name) || name.IndexOfOrdinal(className + ".") == -1)) {
				string qualifiedName;

				if (string.IsNullOrEmpty(name)) {
					qualifiedName = className;
				} else if (className.IndexOf('.') > -1 && className.EndsWithOrdinal("." + name)) {
					qualifiedName = className; // Just in case the current class name is a qualified name of the term.
				} else {
					qualifiedName = className + "." + name;
				}

				if (MatchesQualifiedName(qualifiedName, comparedName, currentNamespace, importGroups)) {
					return true;
				}
			}
		}

		// Only a fixed set of System namespaces is accepted here. For example, "Int32" matches
		// "System.Int32", but not "System.IO.Int32".
		if (DeclarationScope._g1267 && comparedName.IndexOf('.') > -1 && name.Length > 0 && comparedName.StartsWithOrdinal("System.")) {
			if (comparedName == ("System." + name) || comparedName == ("System.Data." + name) || comparedName == ("System.Text." + name) || comparedName == ("System.Collections." + name) || comparedName == ("System.Collections.Generic." + name)) {
				return true;
			}
		}

		return false;
	}

	// Internal CompareNames method that compares two string values.

	private static bool MatchesQualifiedName(string name, string comparedName, string currentNamespace, List<List<string>> importGroups)
	{
		// An empty name skips the direct and suffix checks, so only the namespace tests below
		// decide the match.
		if (name.Length > 0) {
			// Check to make sure the comparing string (compared term) is the right size.

			if (comparedName.Length < name.Length) {
				return false;
			}

			// Compare the names directly.

			if (name == comparedName) {
				return true;
			}

			// The compared name must end with the qualified term.

			if (comparedName.IndexOf('.') <= -1 || !comparedName.EndsWithOrdinal("." + name)) {
				return false;
			}
		}

		// Test a combination of the compared name and the current namespace.

		string qualifier;

		if (currentNamespace.Length > 0) {
			if (comparedName.IndexOf('.') > -1 && comparedName.EndsWithOrdinal("." + name)) {
				// The qualifier is the compared name with ".name" removed; "A.B.Foo" with the name
				// "Foo" gives "A.B".
				qualifier = comparedName.Substring(0, comparedName.Length - name.Length - 1);

				// Being inside the qualifying namespace or one of its children makes the
				// unqualified name visible. "A.B" and "A.B.C" both pass for the qualifier "A.B".
				if (currentNamespace == qualifier || currentNamespace.StartsWithOrdinal(qualifier + ".")) {
					return true;
				}
			}

			if (MatchesNamespace(name, comparedName, currentNamespace)) {
				return true;
			}
		}

		if (importGroups != null) {
			foreach (List<string> group in importGroups) {
				if (group != null) {
					foreach (string namespaceName in group) {
						if (MatchesNamespace(name, comparedName, namespaceName)) {
							return true;
						}
					}
				}
			}
		}

		return false;
	}

	private static bool MatchesNamespace(string name, string comparedName, string namespaceName)
	{
		// Test the current namespace to the compared name.

		string qualifier;

		// With an empty name, the compared name is treated as a namespace or type path. It matches
		// when the namespace lies at or below that path.
		if (name.Length == 0) {
			qualifier = GetQualifier(comparedName);

			if (qualifier.Length == 0) {
				if (namespaceName == comparedName || namespaceName.StartsWithOrdinal(comparedName + ".")) {
					return true;
				}
			} else if (namespaceName.StartsWithOrdinal(qualifier + ".")) {
				return true;
			}
		} else if (namespaceName.Length > 0 && comparedName.EndsWithOrdinal("." + name)) {
			qualifier = GetQualifier(comparedName);

			if (qualifier.Length == 0) {
				if (namespaceName == comparedName || namespaceName.StartsWithOrdinal(comparedName + ".")) {
					return true;
				}
			} else if (namespaceName == qualifier || namespaceName.StartsWithOrdinal(qualifier + ".")) {
				return true;
			}

			// This covers names written relative to the imported namespace. The dot-free lengths
			// must add up to at least the compared name's length, so no unexplained middle segment
			// remains.
			if (comparedName.StartsWithOrdinal(namespaceName + ".")) {
				// Compare the current namespace name length against the current test

				if (namespaceName.Replace(".", "").Length + name.Replace(".", "").Length >= comparedName.Replace(".", "").Length) {
					return true; // If with the current namespace and the type name, matches.
				}
			}
		}

		return false;
	}

	// Special Namespace-class name compare that uses refinements to reduce false matches.

	internal static bool IsDistinctName(VariableScope scope, string comparedName, bool hasArguments, string usingNamespaces, bool isQualified, string name, string typeName, CodeOrigin codeSource, string suffix)
	{
		// An empty name is always treated as distinct.
		if (name.Length == 0) {
			return true;
		}

		if (scope == VariableScope.ClassLevel) {
			// Compare the qualified name against the compared name and each namespace.

			if (isQualified) {
				if (CompareNames(name, comparedName)) {
					return false;
				}

				if (usingNamespaces.Length > 0) {
					string[] namespaces = StringFunctions.SplitOutsideNesting(usingNamespaces.Trim(';'), ';');

					for (int index = 0; index < namespaces.Length; index++) {
						if (CompareNames(name, namespaces[index])) {
							return false;
						}
					}
				}

				return true;
			}

			if (name == CSharpKeywords.ThisAccess || name == CSharpKeywords.BaseAccess) {
				return false;
			}

			string leadingName = DataTypeExtension.GetExprTypeName(name, false);

			if (leadingName.Length > 0) {
				string currentName = DeclarationScope.QualifiedTypeName;

				// Check for a normal namespace match against the single qualification.

				if (CompareNames(leadingName, currentName)) {
					return false;
				}

				// Check for a leading class name match for static calls action.

				if (SourceDeclarationRegistry.IsSameOrDerivedType(leadingName, typeName)) {
					return false;
				}

				return true;
			}

			return true;
		}

		// At other scopes a qualified name is distinct unless it matches directly or through the
		// type relation check.
		if (isQualified) {
			if (CompareNames(name, comparedName)) {
				return false;
			}

			if (SourceDeclarationRegistry.IsSameOrDerivedType(name, comparedName)) {
				return false;
			}

			return true;
		}

		// Unqualified names are split into base, arguments and trailer. Any difference in trailer
		// or arguments against the call site counts as distinct before the base names are
		// compared.
		if (!isQualified || CSharpSource.SourceCodeType == 0) {
			string baseName;
			string arguments;
			string trailer;

            DataTypeExtension.GetNameAndArrayPart(name, codeSource == CodeOrigin.SystemAssemblyCode || codeSource == CodeOrigin.CustomAssemblyCode, out baseName, out arguments, out trailer);

			if (baseName.Length > 0) {
				if (trailer.Length > 0 && suffix.Length == 0) {
					return true;
				} else if (trailer.Length == 0 && suffix.Length > 0) {
					return true;
				} else if (hasArguments != arguments.Length > 0) {
					return true;
				} else if (CompareNames(baseName, comparedName)) {
					return false;
				}
			}

			return true;
		}

		return false;
	}

	internal static string GetQualifier(string qualifiedName)
	{
		int position = qualifiedName.Length;

		do {
			// The search moves left from the last dot. Dots found inside round or square brackets
			// are skipped, so dots within arguments or indexers do not split the qualifier.
			position = qualifiedName.LastIndexOf('.', position - 1);

			if (position == -1) {
				return "";
			}

		} while (StringFunctions.IsInsideBrackets(qualifiedName, position, BracketType.Round) || StringFunctions.IsInsideBrackets(qualifiedName, position, BracketType.Square));

		// A dot at position 0 leaves nothing before it, so the result is empty.
		if (position > 0) {
			return qualifiedName.Substring(0, position).TrimStart();
		}

		return "";
	}

	// Get the qualified name of the specified position in a string.

	internal static string GetQualifiedNameAt(string text, int position)
	{
		string qualifiedName;

		// The character before position must exist, and position - 2 must be a valid index. A "::"
		// or "->" separator is stepped over, so the name ends before the whole qualifier.
		if (text[position - 1] == ':' && text[position - 2] == ':') {
			qualifiedName = CodeLineHelper.GetLeftOperand(text, position - 2, false).Trim();
		} else if (text[position - 1] == '>' && text[position - 2] == '-') {
			qualifiedName = CodeLineHelper.GetLeftOperand(text, position - 2, false).Trim();
		} else {
			qualifiedName = CodeLineHelper.GetLeftOperand(text, position - 1, false).Trim();
		}

		// For a parenthesised prefix, the result is whatever follows the closing bracket, unless
		// that is nothing or a member access.
		if (qualifiedName.StartsWithChar('(')) {
			int closingPosition = StringFunctions.FindClosingBracket(qualifiedName, 0, BracketType.Round);

			if (closingPosition == qualifiedName.Length - 1) {
				// Return the whole name if nothing follows the parentheses.

				return qualifiedName;
			} else if (qualifiedName[closingPosition + 1] == '.') {
				// Return the whole name if a member access follows the parentheses.

				return qualifiedName;
			}

			// Return what's left of the compound name.

			return qualifiedName.Substring(closingPosition + 1).TrimStart();
		}

		return qualifiedName;
	}

}
