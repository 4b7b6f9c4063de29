#region Using Directives

using System;
using System.Collections.Generic;
using NumericConverter = Dorbevo.NumericConverter;

#endregion

/// <summary>
/// The records and lookups that SyntaxIdentification reads: the cached parts of a resolved
/// expression type, the member names known to give a primitive type, the literal checks that report
/// a PrimitiveTypeCode, and the naming context (the current scope and the using directives of the
/// source) in which a written type name is matched against a full name.
/// </summary>
internal static partial class SyntaxIdentification
{
	/// <summary>
	/// The type found for one expression: name, type arguments and array suffix. The expression
	/// caches store a null entry for an expression whose type was not found.
	/// </summary>
	private class ExpressionTypeInfo
	{
		internal readonly string TypeName;
		internal readonly string TypeArguments;
		internal readonly string ArraySuffix;

		internal ExpressionTypeInfo(string typeName, string typeArguments, string arraySuffix)
		{
			TypeName = typeName;
			TypeArguments = typeArguments;
			ArraySuffix = arraySuffix;
		}
	}

	/// <summary>
	/// A member whose value has a known primitive type, such as Count or ToInt32. When
	/// PropertyNameRequiresPeriod is true the name counts only after a '.', as in "list.Count".
	/// </summary>
	internal class PropertyData
	{
		internal readonly string PropertyName;
		internal readonly PrimitiveTypeCode TypeCode;
		internal readonly bool PropertyNameRequiresPeriod;

		internal PropertyData(string propertyName, PrimitiveTypeCode typeCode, bool propertyNameRequiresPeriod)
		{
			PropertyName = propertyName;
			TypeCode = typeCode;
			PropertyNameRequiresPeriod = propertyNameRequiresPeriod;
		}
	}

	/// <summary>
	/// The numeric literal checks of NumericConverter, with the kind given as a PrimitiveTypeCode.
	/// </summary>
	private static class NumericLiterals
	{
		/// <summary>
		/// True for an int or long literal, with or without its suffix; typeCode is Int or Long.
		/// </summary>
		internal static bool IsIntegralLiteral(string literalString, out PrimitiveTypeCode typeCode)
		{
			if (NumericConverter.IsIntNumber(literalString))
			{
				typeCode = PrimitiveTypeCode.Int;
				return true;
			}
			if (NumericConverter.IsLongNumber(literalString))
			{
				typeCode = PrimitiveTypeCode.Long;
				return true;
			}
			typeCode = PrimitiveTypeCode.None;
			return false;
		}

		/// <summary>
		/// True for any numeric literal. typeCode is the kind its suffix names (for example Long
		/// for "5L"), or None when the literal has no suffix.
		/// </summary>
		internal static bool IsNumericLiteral(string literalString, out PrimitiveTypeCode typeCode)
		{
			BasicType suffixType;
			bool isNumeric = NumericConverter.IsNumeric(literalString, out suffixType);
			// BasicType and PrimitiveTypeCode list the same kinds in the same order.
			typeCode = (PrimitiveTypeCode)suffixType;
			return isNumeric;
		}
	}

	/// <summary>
	/// The naming context of the code being read.
	/// </summary>
	private static class Namespaces
	{
		/// <summary>
		/// The namespace and the enclosing types of the current line, as "N.Outer.Inner".
		/// </summary>
		internal static string CurrentNamespace
		{
			get
			{
				return DeclarationScope.QualifiedTypeName;
			}
		}

		/// <summary>
		/// The namespaces named by the using directives of the source being converted.
		/// </summary>
		internal static List<string> UsingNamespaces
		{
			get
			{
				return LibraryTypeTables.LibraryTypeTable.ImportedNamespaces;
			}
		}

		/// <summary>
		/// A C# source imports no namespaces at project level, so no implicit namespace applies.
		/// </summary>
		internal static bool IncludeImplicitNamespaces
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// True when typeName is the alias of a using directive ("using Alias = Target;") whose
		/// target is candidateName.
		/// </summary>
		internal static bool IsAliasFor(string typeName, string candidateName)
		{
			string target;
			if (typeName.Length > 0 && LibraryTypeTables.LibraryTypeTable.ImportedAliases.TryGetValue(typeName, out target))
			{
				return target.Replace("::", ".") == candidateName;
			}
			return false;
		}
	}

	/// <summary>
	/// Project-level imports, which a C# source does not have: its namespaces come from its using
	/// directives (Namespaces.UsingNamespaces).
	/// </summary>
	private static class NamespaceImports
	{
		internal static readonly List<string> ImportedNamespaces = new List<string>();

		/// <summary>
		/// Removes a leading "global::" (or "global." once "::" is written as '.').
		/// </summary>
		internal static void RemoveGlobalPrefix(ref string typeName, bool ignoreCase)
		{
			StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
			if (typeName.StartsWith("global::", comparison))
			{
				typeName = typeName.Substring("global::".Length);
			}
			else if (typeName.StartsWith("global.", comparison))
			{
				typeName = typeName.Substring("global.".Length);
			}
		}
	}

	/// <summary>
	/// Project settings for implicit namespaces; used only when Namespaces.IncludeImplicitNamespaces
	/// is set, which a C# source never sets.
	/// </summary>
	private static class ProjectSettings
	{
		internal static readonly string[] DefaultNamespaces = new string[0];

		internal static string AdditionalNamespaces
		{
			get
			{
				return "";
			}
		}

		internal static bool IsNamespaceImported(string namespaceName)
		{
			return Namespaces.UsingNamespaces.Contains(namespaceName);
		}
	}

	/// <summary>
	/// Names of the converted program's own types.
	/// </summary>
	private static class UserTypes
	{
		/// <summary>
		/// The native C++ name of a type when the converter maps it (for example a framework string
		/// type to its std:: string type); other names are returned unchanged.
		/// </summary>
		internal static string ToStdTypeName(string typeName)
		{
			string nativeTypeName = NativeTypeConversion.GetNativeTypeName(typeName);
			if (nativeTypeName.Length > 0)
			{
				return nativeTypeName;
			}
			return typeName;
		}
	}

	/// <summary>
	/// The namespace-qualified name of a framework library type, or "" when the table does not
	/// hold it.
	/// </summary>
	private static string GetLibraryTypeName(LibraryTypeTables.LibraryTypeTable table, string typeName)
	{
		string qualifiedName;
		if (table.IsLibraryType(typeName, out qualifiedName))
		{
			return qualifiedName;
		}
		return "";
	}
}
