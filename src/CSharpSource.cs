/*
 * Answers the converter's questions about the source language (C#) and the target (C++). It covers
 * fixed language facts such as names, file extensions, comment prefixes and case sensitivity, then
 * type classification queries and two small line parsers. IsKnownClass, GetClassMembers,
 * IsDelegateType and IsInterface check the project's own declarations before the C# and Visual
 * Basic library type tables, and they stop at the first source that matches. GetFrameworkTypeName
 * and GetDefaultValue give different answers depending on ConversionController.IsNative: native
 * C++ names such as std::wstring and wchar_t, or managed framework names. Names in C++ form have
 * "::" turned into "." before the dotted-name lookups.
 */
using System;
using System.Collections.Generic;
using CS_ToCPPConverter;
using Language;
using ConvertCSharpToCPlusPlus;
using CSharpToCPlusPlus;
using CSToCPlusPlus;

static class CSharpSource
{
	public static CodeLanguage TargetCodeType
	{
		get
		{
			return CodeLanguage.CPlusCode;
		}
	}

	public static CodeLanguage SourceCodeType
	{
		get
		{
			return CodeLanguage.CSharpCode;
		}
	}

	/// <summary>
	/// Each access builds a new delegate over CppReservedWords.IsReserved, so identifiers are
	/// tested against C++ reserved words, not C# ones.
	/// </summary>
	public static IsLanguageKeywordFunction IsKeywordFunction
	{
		get
		{
			return new IsLanguageKeywordFunction(CppReservedWords.IsReserved);
		}
	}

	public const string CommentPrefix = "//";
	public const string LineCommentPrefix = "//";
	public const string TrailingCommentPrefix = "//";

	/// <summary>
	/// Unlike the three constants above, this is a mutable static field and can be reassigned at
	/// run time.
	/// </summary>
	public static string DefaultCommentPrefix = "//";

	public static string TargetLanguageName
	{
		get
		{
			return "C++";
		}
	}

	public static string SourceFileExtension
	{
		get
		{
			return ".cs";
		}
	}

	public static string ProjectFileExtension
	{
		get
		{
			return ".csproj";
		}
	}

	public static string HeaderFileExtension
	{
		get
		{
			return ".h";
		}
	}

	public static string SourceLanguageName
	{
		get
		{
			return "C#";
		}
	}

	public static bool IsCaseSensitive
	{
		get
		{
			return true;
		}
	}

	public static bool UseTargetOption
	{
		get
		{
			return _g20._g35;
		}
	}

	/// <summary>
	/// Splits a foreach line into the loop variable declaration and the collection expression. The
	/// line must contain "foreach", an opening '(' and the "in" keyword. Example: "foreach (var n
	/// in values)" has '(' at 8 and "in" at 15, so header = Substring(9, 6) trimmed = "var n". The
	/// matching ')' is at 24, so body = Substring(17, 7) trimmed = "values".
	/// </summary>
	public static void ParseHeader(ref string line, out string header, out string firstItem, out string firstText, out string secondText, out string thirdText, out string body, out bool firstFlag, out string fourthText, out string fifthText, out bool secondFlag)
	{
		var start = StringFunctions.IndexOfOutsideLiterals(line, CSharpKeywords.For + CSharpKeywords.Each, 0, false, true);
		var arrow = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.In, start, false, true);

		// This is the first '(' anywhere in the line, so the line is expected to begin with the
		// foreach statement.
		var open = OrdinalStringExtensions.IndexOfChar(line, '(');
		var afterOpen = open + 1;
		header = line.Substring(afterOpen, arrow - afterOpen).Trim();

		List<string> items;
		bool unusedFlag;
		string unusedText;
		List<string> unusedItems;
		bool unusedSecondFlag;

		// The declaration parser fills the remaining out parameters directly, and its other
		// outputs are discarded. When parsing fails, firstItem becomes "" while the other outputs
		// keep whatever the parser assigned.
		if (ConversionSupport.ParseDeclaration(header, false, out unusedText, out firstText, out secondText, out thirdText, out items, out unusedFlag, out unusedItems, out firstFlag, out fourthText, out fifthText, out unusedSecondFlag, out secondFlag))
		{
			firstItem = items[0];
		}
		else
		{
			firstItem = "";
		}

		var close = StringFunctions.FindClosingBracket(line, open, BracketType.Round);
		// Adding 2 skips the two characters of "in"; the text up to the closing bracket is the
		// collection.
		body = line.Substring(arrow + 2, close - (arrow + 2)).Trim();
	}

	public static bool IsValueType(string typeName)
	{
		// "System::Int32" becomes "System.Int32" so that dotted-name lookups match. A user enum or
		// a value type in either library table counts.
		typeName = typeName.Replace("::", ".");
		return CodeDetails.IsEnum(typeName) || LibraryTypeTables.VisualBasicTypes.IsValueType(typeName) || LibraryTypeTables.CSharpTypes.IsValueType(typeName);
	}

	/// <summary>
	/// True for types handled as values rather than heap objects. The stack-allocation override and
	/// the native conversion check see the name as given, before "::" is rewritten. The Label test
	/// runs after the numeric and nullable checks but before the tables, so "Label" and any name
	/// ending in "Forms.Label" give false even if a table lists them.
	/// </summary>
	public static bool IsFrameworkType(string typeName)
	{
		if (TypeOverrides.IsAllocatedOnStack(typeName))
		{
			return true;
		}

		if (ConversionController.IsNative && FrameworkConversionMethods.IsConvertedToCPlusPlusType(typeName))
		{
			return true;
		}

		typeName = typeName.Replace("::", ".");

		if (DataTypeExtension.IsNumericType(typeName))
		{
			return true;
		}

		if (DataTypeExtension.IsNullableNotation(typeName))
		{
			return true;
		}

		if (OrdinalStringExtensions.EndsWithOrdinal(typeName, "Forms.Label") || typeName == "Label")
		{
			return false;
		}

		if (LibraryTypeTables.CSharpTypes.IsValueType(typeName) || LibraryTypeTables.CSharpTypes._g80(typeName))
		{
			return true;
		}

		if (LibraryTypeTables.VisualBasicTypes.IsValueType(typeName) || LibraryTypeTables.VisualBasicTypes._g80(typeName))
		{
			return true;
		}

		if (CodeDetails.IsEnum(typeName) || CodeDetails.IsStruct(typeName))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Anything IsFrameworkType accepts is rejected first, so value-like types never count as
	/// classes. Generic arguments are stripped from the local copy, and the qualified and
	/// unqualified names are both passed to each lookup.
	/// </summary>
	public static bool IsKnownClass(string typeName)
	{
		if (IsFrameworkType(typeName))
		{
			return false;
		}

		CodeLineHelper.RemoveGenericArguments(ref typeName);
		string shortName = CodeLineHelper.GetUnqualifiedName(typeName);

		if (UserTypeIndexers.ContainsType(typeName, shortName))
		{
			return true;
		}
		if (LibraryTypeTables.VisualBasicTypes.ContainsType(typeName, shortName))
		{
			return true;
		}
		if (LibraryTypeTables.CSharpTypes.ContainsType(typeName, shortName))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the first non-null member list: user types, then Visual Basic, then C#. Returns null
	/// when none matches. Unlike IsKnownClass, the name is used as given, generic arguments
	/// included.
	/// </summary>
	public static List<IndexerInfo> GetClassMembers(string typeName)
	{
		string shortName = CodeLineHelper.GetUnqualifiedName(typeName);

		List<IndexerInfo> members = UserTypeIndexers.GetIndexers(typeName, shortName);

		if (members != null)
		{ return members; }

		members = LibraryTypeTables.VisualBasicTypes.FindIndexers(typeName, shortName);

		if (members != null)
		{ return members; }

		members = LibraryTypeTables.CSharpTypes.FindIndexers(typeName, shortName);

		if (members != null)
		{ return members; }

		return null;
	}

	public static bool IsDelegateType(string typeName, int typeArgumentCount)
	{
		if (CodeDetails.IsDelegate(typeName, typeArgumentCount))
		{
			return true;
		}
		else if (LibraryTypeTables.CSharpTypes.IsDelegateType(typeName))
		{
			return true;
		}
		else if (LibraryTypeTables.VisualBasicTypes.IsDelegateType(typeName))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same search order as the overload above, but also reports the full name from the source that
	/// matched. The initial "" is overwritten by each lookup's out argument.
	/// </summary>
	public static bool IsDelegateType(string typeName, int typeArgumentCount, out string fullName)
	{
		fullName = "";
		if (CodeDetails.IsDelegate(typeName, typeArgumentCount, out fullName))
		{
			return true;
		}
		else if (LibraryTypeTables.CSharpTypes.IsDelegateType(typeName, out fullName))
		{
			return true;
		}
		else if (LibraryTypeTables.VisualBasicTypes.IsDelegateType(typeName, out fullName))
		{
			return true;
		}
		return false;
	}

	public static bool IsInterface(string typeName)
	{
		if (SourceDeclarationRegistry.IsInterface(typeName))
		{
			return true;
		}

		if (LibraryTypeTables.CSharpTypes.IsInterface(typeName))
		{
			return true;
		}

		if (LibraryTypeTables.VisualBasicTypes.IsInterface(typeName))
		{
			return true;
		}

		// When no table knows the type, the C# naming convention decides. Trailing backquotes are
		// trimmed before the short name is taken.
		var shortName = CodeLineHelper.GetUnqualifiedName(typeName.TrimEnd('`'));

		// "IList" passes, because 'I' and 'L' are upper case and 'i' is not. "IDEHelper" fails on
		// the second 'E', "Item" fails on 't', and "IO" is too short.
		if (shortName.Length > 2 && OrdinalStringExtensions.StartsWithChar(shortName, 'I') && Char.IsUpper(shortName[1]) && !Char.IsUpper(shortName[2]))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// A non-empty entry in the type replacement dictionary wins outright. Otherwise native mode
	/// asks NativeTypeConversion, and managed mode maps a C# alias or its framework name to the
	/// framework name. For example, "long" and "Int64" both give "Int64", while names not listed,
	/// such as "int", fall through unchanged.
	/// </summary>
	public static string GetFrameworkTypeName(string typeName)
	{
		string mappedName = LorriVik.TypeReplacementDictionary.GetType(typeName);

		if (mappedName.Length > 0)
		{
			return mappedName;
		}

		string result = "";
		if (ConversionController.IsNative)
		{
			string cppName = NativeTypeConversion.GetNativeTypeName(typeName);
			if (cppName.Length > 0)
			{
				result = cppName;
			}
		}
		else
		{
			switch (typeName)
			{
			case "byte":
			case "Byte":
				result = "Byte";
				break;
			case "char":
			case "Char":
				result = "Char";
				break;
			case "decimal":
			case "Decimal":
				result = "Decimal";
				break;
			case "long":
			case "Int64":
				result = "Int64";
				break;
			case "object":
			case "Object":
				result = "Object";
				break;
			case "sbyte":
			case "SByte":
				result = "SByte";
				break;
			case "string":
			case "String":
				result = "String";
				break;
			case "uint":
			case "UInt32":
				result = "UInt32";
				break;
			case "ulong":
			case "UInt64":
				result = "UInt64";
				break;
			case "ushort":
			case "UInt16":
				result = "UInt16";
				break;
			}
		}
		// Nothing mapped, so the name stays as it is, unless the registry's IsClassMethod accepts
		// it. In that case a namespace found for it is prefixed: namespace "Geometry" and "Point"
		// give "Geometry::Point".
		if (result.Length == 0)
		{
			if (SourceDeclarationRegistry.IsClassMethod(typeName))
			{
				bool found;
				var moduleName = CppConversionHelper.FindTypeNamespace(typeName, true, out found);
				if (found && moduleName.Length > 0)
				{
					result = moduleName + "::" + typeName;
				}
				else
				{
					result = typeName;
				}
			}
			else
			{
				result = typeName;
			}
		}
		return result;
	}

	/// <summary>
	/// Anything not starting with '&lt;' is returned unchanged. Otherwise the angle-bracket
	/// contents are split only at top-level commas, so "&lt;string, List&lt;int&gt;&gt;" yields
	/// "string" and "List&lt;int&gt;". Each is converted separately and the results are rejoined
	/// with ", ".
	/// </summary>
	public static string ConvertTypeArguments(string typeArguments)
	{
		if (!OrdinalStringExtensions.StartsWithChar(typeArguments, '<'))
		{
			return typeArguments;
		}
		var arguments = StringFunctions.SplitOutsideNesting(StringFunctions.GetBracketContents(typeArguments, 0, BracketType.Angle).Trim(), ',');
		string converted = "";

		for (int i = 0; i < arguments.Length; i++)
		{
			if (i > 0)
			{
				converted += ", ";
			}
			converted += CppConversionHelper.ConvertTypeReference(arguments[i]);
		}

		return '<' + converted + '>';
	}

	/// <summary>
	/// A match in the source declaration registry skips the library tables and leaves isQualified
	/// as the registry reported. Otherwise C# is asked first and Visual Basic only if C# says no,
	/// so frameworkQualified comes from the last table queried. The result is true if either source
	/// recognises the name.
	/// </summary>
	public static bool IsSpecialType(string typeName, out bool isQualified)
	{
		bool knownQualified;
		Boolean isKnown = SourceDeclarationRegistry.IsPropertyWithMatchingArguments(typeName, out knownQualified);

		bool frameworkQualified, isFrameworkType;
		if (isKnown)
		{
			isFrameworkType = false;
			frameworkQualified = false;
		}

		else
		{
			isFrameworkType = LibraryTypeTables.CSharpTypes.IsLibraryType(typeName, out frameworkQualified) || LibraryTypeTables.VisualBasicTypes.IsLibraryType(typeName, out frameworkQualified);
		}

		isQualified = frameworkQualified ? true : knownQualified;

		if (isFrameworkType)
		{
			return true;
		}

		return isKnown;
	}

	/// <summary>
	/// This and the following queries consult only the two library tables, Visual Basic first, and
	/// are true if either says so; the project's own declarations are not checked.
	/// </summary>
	public static bool IsStaticClass(string typeName)
	{
		return LibraryTypeTables.VisualBasicTypes.IsStaticClass(typeName) || LibraryTypeTables.CSharpTypes.IsStaticClass(typeName);
	}

	public static bool IsStructure(string typeName)
	{
		return LibraryTypeTables.VisualBasicTypes._g97(typeName) || LibraryTypeTables.CSharpTypes._g97(typeName);
	}

	public static bool IsDelegate(string typeName)
	{
		return LibraryTypeTables.VisualBasicTypes.IsDelegate(typeName) || LibraryTypeTables.CSharpTypes.IsDelegate(typeName);
	}

	public static bool IsAbstractClass(string typeName)
	{
		return LibraryTypeTables.VisualBasicTypes.IsAbstractClass(typeName) || LibraryTypeTables.CSharpTypes.IsAbstractClass(typeName);
	}

	public static bool IsSealedClass(string typeName)
	{
		return LibraryTypeTables.VisualBasicTypes.IsSealedClass(typeName) || LibraryTypeTables.CSharpTypes.IsSealedClass(typeName);
	}

	/// <summary>
	/// True for the nullable wrapper (Nullable, or its C++ form std::optional / boost::optional)
	/// when nullable values are converted to pointers: the wrapper then holds its value behind a
	/// pointer, so a "new" of it stays an allocation although IsFrameworkType counts it a value
	/// type.
	/// </summary>
	public static bool IsValueContainer(string cppType)
	{
		if (!ConverterSettings.ConvertNullableToPointer)
		{
			return false;
		}

		cppType = cppType.Replace("::", ".");
		return DataTypeExtension.IsNullableNotation(cppType) || cppType == "std.optional" || cppType == "boost.optional";
	}

	/// <summary>
	/// Finds the declared name and what precedes it on a declaration line.
	/// </summary>
	public static void ParseVariable(string line, out string name, out int namePosition, out bool hasType, out string typeName, out string remainder)
	{
		remainder = "";
		name = CSharpConverter.GetDefaultPropertyNewModifierName(line);
		int equalsPosition = StringFunctions.IndexOfOutsideLiterals(line, '=', 0);
		// With an initializer, the name is searched for only before '=', so an occurrence inside
		// the initializer is not taken.
		if (equalsPosition > -1)
		{
			namePosition = StringFunctions.LastIndexOfOutsideLiterals(line, name, equalsPosition, false, true);
		}
		else
		{
			namePosition = StringFunctions.LastIndexOfOutsideLiterals(line, name, line.Length - 1, false, true);
		}

		hasType = StringFunctions.IsPrecededByMemberOperator(line, namePosition);
		// When the name follows a member operator, the qualified identifier ending at the name
		// becomes typeName. namePosition then moves to where that qualified identifier starts.
		if (hasType)
		{
			typeName = StringFunctions.LastQualifiedIdentifier(line.Substring(0, namePosition + name.Length));
			namePosition = StringFunctions.LastIndexOfOutsideLiterals(line, typeName, namePosition + name.Length - 1, false, true);
		}
		else
		{
			typeName = "";
		}

		var spacePosition = StringFunctions.LastIndexOfOutsideLiterals(line, " ", namePosition, false, true);

		// The text left of the last space before the name is returned as remainder; with no space,
		// remainder stays "".
		if (spacePosition > -1)
		{
			remainder = CodeLineHelper.GetLeftOperand(line, spacePosition, false);
		}
	}

	/// <summary>
	/// Integer types give "0" in both modes. In native mode std::wstring, bool, wchar_t, double and
	/// float have literal defaults, and every other type gets the null-pointer keyword or "0"
	/// depending on UseNullPtr.
	/// </summary>
	public static string GetDefaultValue(string typeName, string typeArguments)
	{
		if (DataTypeExtension.IsDLInteger(typeName))
		{
			return "0";
		}
		if (ConversionController.IsNative)
		{
			switch (typeName)
			{
			case "std::wstring":
				return "\"\"";
			case "bool":
				return "false";
			case "wchar_t":
				return "'\\0'";
			case "double":
			case "float":
				return "0";
			}
			if (ConverterSettings.UseNullPtr)
			{
				return CSharpKeywords.Nullptr;
			}
			return "0";
		}
		switch (typeName)
		{
		case "String":
		case "System.String":
			return "nullptr";
		case "bool":
		case "System.Boolean":
			return "false";
		case "double":
		case "System.Double":
			return "0";
		case "Object":
		case "System.Object":
			return "nullptr";
		case "Decimal":
		case "System.Decimal":
			return "0";
		case "float":
		case "System.Single":
			return "0";
		case "Char":
		case "System.Char":
			return "'\\0'";
		case "DateTime":
		case "System.DateTime":
			return "DateTime::MinValue";
		case "IntPtr":
		case "System.IntPtr":
		case "UIntPtr":
		case "System.UIntPtr":
			// Yields a constructor call with "::" qualification: "System.IntPtr" becomes "new
			// System::IntPtr()".
			return "new " + typeName.Replace(".", "::") + "()";
		default:
			// Library structures are constructed with their type arguments: "Drawing.Point"
			// becomes "new Drawing::Point()". Nullable is excluded here and from the value-type
			// test below, so it ends up as "nullptr".
			if (IsStructure(typeName) && typeName != "Nullable")
			{
				return "new " + typeName.Replace(".", "::") + typeArguments.Replace(".", "::") + "()";
			}
			break;
		}
		if (IsValueType(typeName) && typeName != "Nullable")
		{
			return "0";
		}

		return "nullptr";
	}
}
