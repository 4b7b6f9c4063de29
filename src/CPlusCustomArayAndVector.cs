/*
 * Generates the source text of C++ helper classes whose static methods build multidimensional
 * containers, and holds per-type override flags read from settings. During conversion, Register
 * records each distinct element type, generic flag and rank in a shared static dictionary; reading
 * ClassCode afterwards turns every recorded entry into one method inside a single class body,
 * either as nested raw pointer arrays or as nested std::vector. Clear empties that dictionary so a
 * later conversion does not emit earlier shapes. TargetTypeOverrides parses '@'-separated setting
 * strings once at first use and answers per-type lookups.
 */
using System;
using System.Collections.Generic;
using TorbeLio = DorbevoSettings;

/// <summary>
/// Static registry of array shapes, emitted as the RectangularArrays class; its state lives across
/// calls until Clear is invoked.
/// </summary>
internal class RectangularArraysHelper
{
	internal static void Clear()
	{
		entries.Clear();
	}

	internal static void Register(string typeName, string genericParameter, List<string> sizes)
	{
		// The key is the type name, a "Generic" marker and the rank, e.g. "int" with no generic
		// parameter and two sizes gives "int2". The generic parameter's own text is not in the
		// key, so repeated registrations of the same shape keep the first entry. Only the count of
		// sizes matters, not the size expressions.
		string key = typeName + (genericParameter.Length > 0 ? "Generic" : "") + sizes.Count;
		if (!entries.ContainsKey(key))
		{
			entries.Add(key, new RectangularArrayInfo(typeName, genericParameter, sizes.Count));
		}
	}

	internal static string ClassName
	{
		get
		{
			return "RectangularArrays";
		}
	}

	internal static string GetMethodName(string typeName)
	{
		// Dots and "::" are removed so a qualified name can sit inside one identifier, e.g.
		// "std::string" becomes "stdstring" before its first letter is capitalized.
		return "AllocatedAndInitialized" + StringFunctions.CapitalizeFirst(typeName.Replace(".", "").Replace("::", "")) + "Array";
	}

	private static string HeaderComment
	{
		get
		{
			return "//----------------------------------------------------------------------------------------" + StringFunctions.NewLine + "//\tCopyright © " + EUAText.CopyrightYearRange + " LorriVik Inc." + StringFunctions.NewLine + "//\tThis class can be used by anyone provided that the copyright notice remains intact." + StringFunctions.NewLine + "//" + StringFunctions.NewLine + "//\tThis class provides the logic to replicate " + App.SourceLanguageName + " multidimensional arrays, which are" + StringFunctions.NewLine + "//\tautomatically allocated and initialized." + StringFunctions.NewLine + "//----------------------------------------------------------------------------------------";
		}
	}

	/// <summary>
	/// Builds one static factory method: allocate the outermost level, then open one loop per
	/// dimension except the last to allocate each inner level. Worked case for a value type int of
	/// rank 2: the return type is int**, the body is "int** newArray = new int*[size1];", a loop
	/// over array1 containing "newArray[array1] = new int[size2] {};", one closing brace and
	/// "return newArray;".
	/// </summary>
	private static string GetMethodCode(RectangularArrayInfo info)
	{
		string typeName = info.TypeName;
		string templateSuffix = info.GenericParameter.Length > 0 ? "<T>" : "";
		string elementType = typeName + templateSuffix;
		int rank = info.Rank;

		string arrayType = "";
		// Value types need one star per dimension; other element types are themselves held by
		// pointer, so they get one extra star.
		if (info.IsValueType)
		{
			arrayType = elementType + StringFunctions.Repeat(rank, "*");
		}
		else
		{
			arrayType = elementType + StringFunctions.Repeat(1 + rank, "*");
		}
		string code = "";
		if (templateSuffix.Length > 0)
		{
			code = CommonUtilities.Indentation + "template<typename T>" + StringFunctions.NewLine;
		}
		code = code + CommonUtilities.Indentation + "static " + arrayType;
		code += " " + GetMethodName(typeName) + "(";
		int i;
		// Parameters are named size1 to sizeN; the allocation lines below refer to the same names.
		for (i = 1; i <= rank; i++)
		{
			if (i > 1)
			{
				code += ", ";
			}
			code += "int size" + i;
		}
		code += ")";
		code += StringFunctions.NewLine + CommonUtilities.Indentation + "{";
		string variableName = "newArray";
		int dimension;
		string indentation, loopVariable, sizeName, indexers;
		int index;
		int level;
		string closingIndentation;
		for (dimension = 1; dimension <= rank; dimension++)
		{
			// Dimension d is indented d+1 units: one for the method body, plus one for each loop
			// opened so far.
			indentation = StringFunctions.Repeat(dimension + 1, CommonUtilities.Indentation);
			loopVariable = "array" + dimension;
			sizeName = "size" + dimension;
			if (dimension == 1)
			{
				code = code + StringFunctions.NewLine + indentation + arrayType + " " + variableName;
				if (info.IsValueType)
				{
					// Each level allocates elements carrying one star fewer than the level above,
					// so at the last dimension a value type has no star left.
					code = code + " = new " + elementType + StringFunctions.Repeat(rank - dimension, "*") + "[" + sizeName + "]";
				}
				else
				{
					code = code + " = new " + elementType + StringFunctions.Repeat(1 + rank - dimension, "*") + "[" + sizeName + "]";
				}
			}
			else
			{
				indexers = "";
				// The index path uses every outer loop variable, e.g. dimension 3 gives
				// "[array1][array2]".
				for (index = 1; index < dimension; index++)
				{
					indexers = indexers + "[array" + index + "]";
				}
				code = code + StringFunctions.NewLine + indentation + variableName + indexers;
				if (info.IsValueType)
				{
					code = code + " = new " + elementType + StringFunctions.Repeat(rank - dimension, "*") + "[" + sizeName + "]";
				}
				else
				{
					code = code + " = new " + elementType + StringFunctions.Repeat(1 + rank - dimension, "*") + "[" + sizeName + "]";
				}
			}
			// Only the innermost allocation gets "{}", value-initializing the leaf elements; outer
			// levels are filled by the loops anyway.
			if (dimension == rank)
			{
				code += " {}";
			}
			code += ";";
			// Loop braces are left open here and closed afterwards in reverse order, so the number
			// opened must match the closing loop below.
			if (dimension < rank)
			{
				code = code + StringFunctions.NewLine + indentation + "for (int " + loopVariable + " = 0; " + loopVariable + " < " + sizeName + "; " + loopVariable + "++)";
				code = code + StringFunctions.NewLine + indentation + "{";
			}
		}
		// Emits rank-1 closing braces from the deepest indentation outward; for rank 1 no loop was
		// opened and nothing is emitted.
		for (level = rank - 1; level > 0; level--)
		{
			closingIndentation = StringFunctions.Repeat(level + 1, CommonUtilities.Indentation);
			code = code + StringFunctions.NewLine + closingIndentation + "}";
		}
		code += StringFunctions.NewLine;
		code = code + StringFunctions.NewLine + CommonUtilities.Indentation + CommonUtilities.Indentation + "return " + variableName + ";";
		code = code + StringFunctions.NewLine + CommonUtilities.Indentation + "}";

		return code;
	}

	internal static string ClassCode
	{
		get
		{
			// With no registrations the class is omitted entirely and an empty string is returned.
			if (entries.Count > 0)
			{
				string classCode;
				classCode = HeaderComment;
				classCode = classCode + StringFunctions.NewLine + "class ";
				classCode = classCode + ClassName + StringFunctions.NewLine + "{";
				classCode = classCode + StringFunctions.NewLine + "public:";
				bool notFirst = false;
				// Methods appear in dictionary enumeration order, separated by a blank line; the
				// first one has no extra separator.
				foreach (string key in entries.Keys)
				{
					if (notFirst)
					{
						classCode += StringFunctions.NewLine;
					}
					else
					{
						notFirst = true;
					}
					classCode = classCode + StringFunctions.NewLine + GetMethodCode(entries[key]);
				}
				classCode = classCode + StringFunctions.NewLine + "};";
				return classCode;
			}
			return "";
		}
	}

	private static Dictionary<string, RectangularArrayInfo> entries = new Dictionary<string, RectangularArrayInfo>();
}
/// <summary>
/// Describes one registered array shape; IsValueType decides the pointer depth used by
/// GetMethodCode.
/// </summary>
internal class RectangularArrayInfo
{
	internal string TypeName;
	internal string GenericParameter;
	internal int Rank;
	internal bool IsValueType;

	internal RectangularArrayInfo(string typeName, string genericParameter, int rank)
	{
		TypeName = typeName;
		GenericParameter = genericParameter;
		Rank = rank;
		// A type with a generic parameter is never treated as a value type; otherwise
		// CSharpSource.IsFrameworkType decides.
		IsValueType = genericParameter.Length == 0 && CSharpSource.IsFrameworkType(TypeName);
	}
}
/// <summary>
/// Same registry pattern as the array helper, but it emits the RectangularVectors class built from
/// nested std::vector.
/// </summary>
internal class RectangularVectorsHelper
{
	internal static void Clear()
	{
		entries.Clear();
	}

	internal static void Register(string typeName, string genericParameter, List<string> sizes)
	{
		string key = typeName + (genericParameter.Length > 0 ? "Generic" : "") + sizes.Count;
		if (!entries.ContainsKey(key))
		{
			entries.Add(key, new RectangularVectorInfo(typeName, genericParameter, sizes.Count));
		}
	}

	internal static string ClassName
	{
		get
		{
			return "RectangularVectors";
		}
	}

	internal static string GetMethodName(string typeName)
	{
		return "ReturnRectangular" + StringFunctions.CapitalizeFirst(typeName.Replace(".", "").Replace("::", "")) + "Vector";
	}

	private static string HeaderComment
	{
		get
		{
			return "//----------------------------------------------------------------------------------------" + StringFunctions.NewLine + "//\tCopyright © " + EUAText.CopyrightYearRange + " LorriVik Inc." + StringFunctions.NewLine + "//\tThis class can be used by anyone provided that the copyright notice remains intact." + StringFunctions.NewLine + "//" + StringFunctions.NewLine + "//\tThis class includes methods to convert multidimensional arrays to C++ vectors." + StringFunctions.NewLine + "//----------------------------------------------------------------------------------------";
		}
	}

	/// <summary>
	/// Builds a factory returning nested vectors, e.g. rank 2 int gives
	/// std::vector&lt;std::vector&lt;int&gt;&gt; with "newVector(size1);" followed by a loop
	/// assigning each element a std::vector&lt;int&gt;(size2).
	/// </summary>
	private static string GetMethodCode(RectangularVectorInfo info)
	{
		string typeName = info.TypeName;
		string templateSuffix = info.GenericParameter.Length > 0 ? "<T>" : "";
		string elementType = typeName + templateSuffix;
		int rank = info.Rank;
		// Non-value element types are stored as pointers inside the innermost vector.
		if (!info.IsValueType)
		{
			elementType += "*";
		}
		string vectorType = StringFunctions.Repeat(rank, "std::vector<") + elementType + StringFunctions.Repeat(rank, ">");
		string code = "";
		if (templateSuffix.Length > 0)
		{
			code = CommonUtilities.Indentation + "template<typename T>" + StringFunctions.NewLine;
		}
		code = code + CommonUtilities.Indentation + "static " + vectorType;
		code += " " + GetMethodName(typeName) + "(";
		int i;
		for (i = 1; i <= rank; i++)
		{
			if (i > 1)
			{
				code += ", ";
			}
			code += "int size" + i;
		}
		code += ")";
		code += StringFunctions.NewLine + CommonUtilities.Indentation + "{";
		string variableName = "newVector";
		string indentation = "";
		int dimension;
		string loopVariable, sizeName, indexers;
		int index;
		string nextSizeName, loopIndentation;
		int level;
		string closingIndentation;
		for (dimension = 1; dimension <= rank; dimension++)
		{
			// For Java sources, dimensions from 3 on indent by two units because an extra if block
			// wraps their loops; other sources add one unit per dimension.
			if (CSharpSource.SourceCodeType == CodeLanguage.JavaCode)
			{
				if (dimension == 1 || dimension == 2)
				{
					indentation += CommonUtilities.Indentation;
				}
				else
				{
					indentation += StringFunctions.Repeat(2, CommonUtilities.Indentation);
				}
			}
			else
			{
				indentation += CommonUtilities.Indentation;
			}
			loopVariable = "vector" + dimension;
			sizeName = "size" + dimension;
			if (dimension == 1)
			{
				// Only the outermost vector is declared; inner levels are assigned into it by
				// index inside the loops.
				code = code + StringFunctions.NewLine + CommonUtilities.Indentation + CommonUtilities.Indentation + vectorType + " " + variableName;
			}
			else
			{
				indexers = "";
				for (index = 1; index < dimension; index++)
				{
					indexers = indexers + "[vector" + index + "]";
				}
				code = code + StringFunctions.NewLine + indentation + CommonUtilities.Indentation + variableName + indexers;
			}
			if (dimension == 1)
			{
				code = code + "(" + sizeName + ");";
			}
			else
			{
				// Each inner vector has one nesting level fewer than its parent, e.g. rank 3 at
				// dimension 2 gives std::vector<std::vector<int>>(size2).
				code = code + " = " + StringFunctions.Repeat(1 + rank - dimension, "std::vector<") + elementType + StringFunctions.Repeat(1 + rank - dimension, ">") + "(" + sizeName + ");";
			}
			if (dimension < rank)
			{
				nextSizeName = "size" + (dimension + 1);
				// For Java sources, once dimension is 2 or more, the loop that fills the next
				// level only runs when that next size is not negative.
				if (CSharpSource.SourceCodeType == CodeLanguage.JavaCode && dimension + 1 > 2)
				{
					code = code + StringFunctions.NewLine + indentation + CommonUtilities.Indentation + "if (" + nextSizeName + " > -1)";
					code = code + StringFunctions.NewLine + indentation + CommonUtilities.Indentation + "{";
				}
				if (CSharpSource.SourceCodeType == CodeLanguage.JavaCode && dimension + 1 > 2)
				{
					loopIndentation = indentation + CommonUtilities.Indentation + CommonUtilities.Indentation;
				}
				else
				{
					loopIndentation = indentation + CommonUtilities.Indentation;
				}
				code = code + StringFunctions.NewLine + loopIndentation + "for (int " + loopVariable + " = 0; " + loopVariable + " < " + sizeName + "; " + loopVariable + "++)";
				code = code + StringFunctions.NewLine + loopIndentation + "{";
			}
		}
		// Unwinds rank-1 levels: it first removes the indentation that level added (two units for
		// Java levels above 2), then closes the loop and, for those Java levels, the guarding if
		// block. The length checks stop Substring from running past the start of the string.
		for (level = rank; level > 1; level--)
		{
			if (CSharpSource.SourceCodeType == CodeLanguage.JavaCode)
			{
				if (level == 2)
				{
					if (indentation.Length >= CommonUtilities.Indentation.Length)
					{
						indentation = indentation.Substring(CommonUtilities.Indentation.Length);
					}
				}
				else
				{
					if (indentation.Length >= CommonUtilities.Indentation.Length * 2)
					{
						indentation = indentation.Substring(CommonUtilities.Indentation.Length * 2);
					}
				}
			}
			else
			{
				if (indentation.Length >= CommonUtilities.Indentation.Length)
				{
					indentation = indentation.Substring(CommonUtilities.Indentation.Length);
				}
			}
			if (CSharpSource.SourceCodeType == CodeLanguage.JavaCode && level > 2)
			{
				closingIndentation = indentation + CommonUtilities.Indentation + CommonUtilities.Indentation;
			}
			else
			{
				closingIndentation = indentation + CommonUtilities.Indentation;
			}
			code = code + StringFunctions.NewLine + closingIndentation + "}";
			if (CSharpSource.SourceCodeType == CodeLanguage.JavaCode && level > 2)
			{
				code = code + StringFunctions.NewLine + indentation + CommonUtilities.Indentation + "}";
			}
		}
		code += StringFunctions.NewLine;
		code = code + StringFunctions.NewLine + CommonUtilities.Indentation + CommonUtilities.Indentation + "return " + variableName + ";";
		code = code + StringFunctions.NewLine + CommonUtilities.Indentation + "}";

		return code;
	}

	internal static string ClassCode
	{
		get
		{
			// Returns an empty string when nothing was registered, otherwise one class holding a
			// method per entry in dictionary order.
			if (entries.Count > 0)
			{
				string classCode;
				classCode = HeaderComment;
				classCode = classCode + StringFunctions.NewLine + "class ";
				classCode = classCode + ClassName + StringFunctions.NewLine + "{";
				classCode = classCode + StringFunctions.NewLine + "public:";
				bool notFirst = false;
				foreach (string key in entries.Keys)
				{
					if (notFirst)
					{
						classCode += StringFunctions.NewLine;
					}
					else
					{
						notFirst = true;
					}
					classCode = classCode + StringFunctions.NewLine + GetMethodCode(entries[key]);
				}
				classCode = classCode + StringFunctions.NewLine + "};";
				return classCode;
			}
			return "";
		}
	}

	private static Dictionary<string, RectangularVectorInfo> entries = new Dictionary<string, RectangularVectorInfo>();
}
/// <summary>
/// Describes one registered vector shape; IsValueType decides whether elements are stored by
/// pointer.
/// </summary>
internal class RectangularVectorInfo
{
	internal string TypeName;
	internal string GenericParameter;
	internal int Rank;
	internal bool IsValueType;

	internal RectangularVectorInfo(string typeName, string genericParameter, int rank)
	{
		TypeName = typeName;
		GenericParameter = genericParameter;
		Rank = rank;
		// Same rule as for arrays: generic types are never value types, otherwise
		// CSharpSource.IsFrameworkType decides.
		IsValueType = genericParameter.Length == 0 && CSharpSource.IsFrameworkType(TypeName);
	}
}
/// <summary>
/// Parsed per-type overrides; the static constructor fills the list on first use, and Load can be
/// called again to rebuild it from current settings.
/// </summary>
internal static class TargetTypeOverrides
{
	internal static List<TargetTypeOverride> Overrides = new List<TargetTypeOverride>();

	static TargetTypeOverrides()
	{
		Load();
	}

	internal static void Load()
	{
		// The list is cleared first so reloading does not duplicate entries.
		Overrides.Clear();
		string[] parts;
		foreach (string setting in TorbeLio.CPlusTargetTypeOverridesList)
		{
			// A setting with four parts is the name plus three booleans, with the fourth option
			// defaulting to true; five parts give all four flags. Any other part count is skipped.
			// Convert.ToBoolean accepts "True" or "False" in any case and throws FormatException
			// for other text.
			parts = setting.Split('@');
			if (parts.Length == 4)
			{
				Overrides.Add(new TargetTypeOverride(parts[0], Convert.ToBoolean(parts[1]), Convert.ToBoolean(parts[2]), Convert.ToBoolean(parts[3]), true));
			}
			else if (parts.Length == 5)
			{
				Overrides.Add(new TargetTypeOverride(parts[0], Convert.ToBoolean(parts[1]), Convert.ToBoolean(parts[2]), Convert.ToBoolean(parts[3]), Convert.ToBoolean(parts[4])));
			}
		}
	}

	internal static string GetConstParametersCaption(bool capitalized)
	{
		if (capitalized)
		{
			return "Non-ref Parameters are 'const'";
		}
		return "Non-ref parameters are 'const'";
	}

	/// <summary>
	/// A match is an exact name, or, when the stored name contains a dot, whatever
	/// SyntaxIdentification.TypeNamesMatch decides. The first matching entry in list order wins,
	/// and a type with no entry yields false.
	/// </summary>
	internal static bool AreNonRefParametersConst(string typeName)
	{
		foreach (TargetTypeOverride entry in Overrides)
		{
			if (entry.TypeName == typeName
					|| (entry.TypeName.IndexOf('.') > -1
							&& SyntaxIdentification.TypeNamesMatch(typeName, entry.TypeName)))
			{
				return entry.NonRefParametersAreConst;
			}
		}
		return false;
	}

	/// <summary>
	/// Uses the same matching and first-match rule as AreNonRefParametersConst, returning the
	/// fourth flag instead, or false when nothing matches.
	/// </summary>
	internal static bool GetFourthOption(string typeName)
	{
		foreach (TargetTypeOverride entry in Overrides)
		{
			if (entry.TypeName == typeName
					|| (entry.TypeName.IndexOf('.') > -1
							&& SyntaxIdentification.TypeNamesMatch(typeName, entry.TypeName)))
			{
				return entry.FourthOption;
			}
		}
		return false;
	}
}
/// <summary>
/// One parsed override setting: a type name and four flags in setting order.
/// </summary>
internal class TargetTypeOverride
{
	internal string TypeName;
	internal bool NonRefParametersAreConst;
	internal bool SecondOption;
	internal bool ThirdOption;
	internal bool FourthOption;

	internal TargetTypeOverride(string typeName, bool nonRefParametersAreConst, bool secondOption, bool thirdOption, bool fourthOption)
	{
		TypeName = typeName;
		NonRefParametersAreConst = nonRefParametersAreConst;
		SecondOption = secondOption;
		ThirdOption = thirdOption;
		FourthOption = fourthOption;
	}
}
