/*
 * Rewrites fragments of C# or VB source text into C++ spellings. A static table maps .NET and
 * language type names to C++ names, and ConvertToCPPDataType looks names up in it. That table is
 * built in the static constructor, shaped by the active source language and the conversion
 * options. Separate passes edit a code string in place: they prefix non-generic collection names,
 * rewrite Tuple construction and type names, turn nullable-variable idioms into boost::optional
 * operations, and redirect file-system and path calls to a helper class. Each file-system rewrite
 * also registers the helper class as referenced.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

static partial class Program
{

	/// <summary>
	/// Maps a source type name, either short or dotted and fully qualified, to its C++ replacement.
	/// It stays mutable so that SetNullableTypesToUseOptional and SetMapTypesToUseUnorderedMap can
	/// add, remove or overwrite entries whenever the options change.
	/// </summary>
	private static Dictionary<string, string> DataTypeConversions = new Dictionary<string, string>();

	/// <summary>
	/// AddCPPNameSpaceToCollectionClassNames prefixes these names with "System.Collections." when
	/// they are used without generic arguments.
	/// </summary>
	private static readonly List<string> CollectionClassNamesThatRequireStdNamespace = new List<string>() {"Comparer", "IEnumerable", "IList", "ICollection", "IComparer", "IDictionary", "IEnumerable", "IEnumerator", "IEqualityComparer", "IList", "Queue", "Stack", "SortedList"};

	/// <summary>
	/// Holds the keys whose target SetMapTypesToUseUnorderedMap switches between std::unordered_map
	/// and std::map.
	/// </summary>
	private static readonly List<string> ClassNameConversions1 = new List<string>() {"System.Collections.Generic.Dictionary", "Dictionary", "System.Collections.Generic.IDictionary", "IDictionary"};

	private static int TypeConversionCounter = 0;

	private static readonly List<string> FloatingPointTypeNames = new List<string>() {"double", "float"};

	private static readonly List<string> IntegralTypeNames = new List<string>() {"byte", "sbyte", "char", "int", "long", "short", "uint", "ulong", "ushort"};

	/// <summary>
	/// Runs once, before the first use of Program, so every entry reflects the source language and
	/// options in force at that moment. Dictionary.Add throws on a duplicate key, so no key added
	/// here may also be added by the two Set methods.
	/// </summary>
	static Program()
	{
		// Called first, and guarded by ContainsKey, so its Nullable keys never collide with later
		// Add calls.
		SetNullableTypesToUseOptional();

		DataTypeConversions.Add("System.Text.StringBuilder", "StringBuilder");
		DataTypeConversions.Add("Complex", "std::complex");
		DataTypeConversions.Add("System.Numerics.Complex", "std::complex");
		DataTypeConversions.Add("Exception", "std::exception");
		DataTypeConversions.Add("System.Exception", "std::exception");
		DataTypeConversions.Add("ArgumentNullException", "std::invalid_argument");
		DataTypeConversions.Add("System.ArgumentNullException", "std::invalid_argument");
		DataTypeConversions.Add("ArgumentException", "std::invalid_argument");
		DataTypeConversions.Add("System.ArgumentException", "std::invalid_argument");
		DataTypeConversions.Add("OverflowException", "std::overflow_error");
		DataTypeConversions.Add("System.OverflowException", "std::overflow_error");
		DataTypeConversions.Add("IndexOutOfRangeException", "std::out_of_range");
		DataTypeConversions.Add("System.IndexOutOfRangeException", "std::out_of_range");
		DataTypeConversions.Add("CharEnumerator", "std::wstring::const_iterator");
		DataTypeConversions.Add("System.CharEnumerator", "std::wstring::const_iterator");

		// Adds the IDictionary and Dictionary keys. None of them is added again below, so these
		// entries survive the Add calls that follow.
		SetMapTypesToUseUnorderedMap();

		DataTypeConversions.Add("SortedDictionary", "std::map");
		DataTypeConversions.Add("System.Collections.Generic.SortedDictionary", "std::map");
		DataTypeConversions.Add("List", "std::vector");
		DataTypeConversions.Add("System.Collections.Generic.List", "std::vector");
		DataTypeConversions.Add("IList", "std::vector");
		DataTypeConversions.Add("System.Collections.Generic.IList", "std::vector");
		DataTypeConversions.Add("IEnumerable", "std::vector");
		DataTypeConversions.Add("System.Collections.Generic.IEnumerable", "std::vector");
		DataTypeConversions.Add("LinkedList", "std::list");
		DataTypeConversions.Add("System.Collections.Generic.LinkedList", "std::list");
		DataTypeConversions.Add("Queue", "std::deque");
		DataTypeConversions.Add("System.Collections.Generic.Queue", "std::deque");
		DataTypeConversions.Add("Stack", "std::stack");
		DataTypeConversions.Add("System.Collections.Generic.Stack", "std::stack");
		DataTypeConversions.Add("SortedSet", "std::set");
		DataTypeConversions.Add("System.Collections.Generic.SortedSet", "std::set");
		DataTypeConversions.Add("HashSet", "std::unordered_set");
		DataTypeConversions.Add("System.Collections.Generic.HashSet", "std::unordered_set");

		DataTypeConversions.Add("Boolean", "bool");
		DataTypeConversions.Add("System.Boolean", "bool");

		// Lowercase language keywords are registered only for C# and VB keywords only for VB,
		// while the System-type names are registered for both. For example, "byte" maps only when
		// converting C#, but "Byte" and "System.Byte" always map.
		if (ActiveConversion.SourceLanguage == LanguageId.CSharpCode)
		{
			DataTypeConversions.Add("byte", "DorbevoTempunsignedchar");
		}
		DataTypeConversions.Add("Byte", "DorbevoTempunsignedchar");
		DataTypeConversions.Add("System.Byte", "DorbevoTempunsignedchar");

		if (ActiveConversion.SourceLanguage == LanguageId.CSharpCode)
		{
			DataTypeConversions.Add("char", "wchar_t");
		}
		DataTypeConversions.Add("System.Char", "wchar_t");
		DataTypeConversions.Add("Char", "wchar_t");

		DataTypeConversions.Add("Double", "double");
		DataTypeConversions.Add("System.Double", "double");

		// VB-only keywords such as Short, Integer and Date map to the same targets as their System
		// types.
		if (ActiveConversion.SourceLanguage == LanguageId.VBasicCode)
		{
			DataTypeConversions.Add("Short", "short");
		}
		DataTypeConversions.Add("Int16", "short");
		DataTypeConversions.Add("System.Int16", "short");

		if (ActiveConversion.SourceLanguage == LanguageId.VBasicCode)
		{
			DataTypeConversions.Add("Integer", "int");
		}
		DataTypeConversions.Add("Int32", "int");
		DataTypeConversions.Add("System.Int32", "int");

		if (ActiveConversion.SourceLanguage == LanguageId.CSharpCode)
		{
			DataTypeConversions.Add("long", "DorbevoTemplonglong");
		}
		else if (ActiveConversion.SourceLanguage == LanguageId.VBasicCode)
		{
			DataTypeConversions.Add("Long", "DorbevoTemplonglong");
		}
		DataTypeConversions.Add("Int64", "DorbevoTemplonglong");
		DataTypeConversions.Add("System.Int64", "DorbevoTemplonglong");

		if (ActiveConversion.SourceLanguage == LanguageId.CSharpCode)
		{
			DataTypeConversions.Add("object", "Object");
		}
		DataTypeConversions.Add("Object", "Object");
		DataTypeConversions.Add("System.Object", "Object");

		if (ActiveConversion.SourceLanguage == LanguageId.VBasicCode)
		{
			DataTypeConversions.Add("Date", "DateTime");
		}
		DataTypeConversions.Add("System.DateTime", "DateTime");

		if (ActiveConversion.SourceLanguage == LanguageId.CSharpCode)
		{
			DataTypeConversions.Add("sbyte", "DorbevoTempchar");
		}
		DataTypeConversions.Add("SByte", "DorbevoTempchar");
		DataTypeConversions.Add("System.SByte", "DorbevoTempchar");

		DataTypeConversions.Add("Single", "float");
		DataTypeConversions.Add("System.Single", "float");

		if (ActiveConversion.SourceLanguage == LanguageId.CSharpCode)
		{
			DataTypeConversions.Add("string", "std::wstring");
		}
		DataTypeConversions.Add("String", "std::wstring");
		DataTypeConversions.Add("System.String", "std::wstring");

		if (ActiveConversion.SourceLanguage == LanguageId.CSharpCode)
		{
			DataTypeConversions.Add("uint", "DorbevoTempunsignedint");
		}
		else if (ActiveConversion.SourceLanguage == LanguageId.VBasicCode)
		{
			DataTypeConversions.Add("UInteger", "DorbevoTempunsignedint");
		}
		DataTypeConversions.Add("UInt32", "DorbevoTempunsignedint");
		DataTypeConversions.Add("System.UInt32", "DorbevoTempunsignedint");

		if (ActiveConversion.SourceLanguage == LanguageId.CSharpCode)
		{
			DataTypeConversions.Add("ulong", "DorbevoTempunsignedlonglong");
		}
		else if (ActiveConversion.SourceLanguage == LanguageId.VBasicCode)
		{
			DataTypeConversions.Add("ULong", "DorbevoTempunsignedlonglong");
		}
		DataTypeConversions.Add("UInt64", "DorbevoTempunsignedlonglong");
		DataTypeConversions.Add("System.UInt64", "DorbevoTempunsignedlonglong");

		if (ActiveConversion.SourceLanguage == LanguageId.CSharpCode)
		{
			DataTypeConversions.Add("ushort", "DorbevoTempunsignedshort");
		}
		else if (ActiveConversion.SourceLanguage == LanguageId.VBasicCode)
		{
			DataTypeConversions.Add("UShort", "DorbevoTempunsignedshort");
		}
		DataTypeConversions.Add("UInt16", "DorbevoTempunsignedshort");
		DataTypeConversions.Add("System.UInt16", "DorbevoTempunsignedshort");
	}

	/// <summary>
	/// Adds or removes the Nullable keys to match ConvertNullableToMaybeUninitialized. The
	/// ContainsKey checks make repeated calls harmless. When the option is off, Nullable lookups in
	/// ConvertToCPPDataType return "".
	/// </summary>
	internal static void SetNullableTypesToUseOptional()
	{
		if (ConversionOptions.ConvertNullableToMaybeUninitialized)
		{
			if (!DataTypeConversions.ContainsKey("System.Nullable"))
			{
				DataTypeConversions.Add("System.Nullable", "boost::optional");
			}
			if (!DataTypeConversions.ContainsKey("Nullable"))
			{
				DataTypeConversions.Add("Nullable", "boost::optional");
			}
		}
		else
		{
			if (DataTypeConversions.ContainsKey("System.Nullable"))
			{
				DataTypeConversions.Remove("System.Nullable");
			}
			if (DataTypeConversions.ContainsKey("Nullable"))
			{
				DataTypeConversions.Remove("Nullable");
			}
		}
	}

	/// <summary>
	/// Sets each key in ClassNameConversions1 to std::unordered_map when ConvertToUnorderedMap is
	/// on, otherwise to std::map. It overwrites existing entries, so calling it again after the
	/// option changes retargets all four keys.
	/// </summary>
	internal static void SetMapTypesToUseUnorderedMap()
	{
		foreach (string key in ClassNameConversions1)
		{
			if (ConversionOptions.ConvertToUnorderedMap)
			{
				if (DataTypeConversions.ContainsKey(key))
				{
					DataTypeConversions[key] = "std::unordered_map";
				}
				else
				{
					DataTypeConversions.Add(key, "std::unordered_map");
				}
			}
			else
			{
				if (DataTypeConversions.ContainsKey(key))
				{
					DataTypeConversions[key] = "std::map";
				}
				else
				{
					DataTypeConversions.Add(key, "std::map");
				}
			}
		}
	}

	/// <summary>
	/// Edits code in place. Collection prefixing happens only for type statements. The Tuple
	/// rewrites, and for VB the keyword capitalisation, run on every call.
	/// </summary>
	internal static void AddCPPNameSpaceToCollectionClassNames(ref string code, bool isTypeStatement)
	{

		if (isTypeStatement) // ignore variable and method declarations.
		{
			foreach (string collection in CollectionClassNamesThatRequireStdNamespace)
			{
				int collectionIndex = -1;
				// Each search resumes one character past the previous hit, so every occurrence of
				// the name is examined in turn.
				while ((collectionIndex = code.IndexOfWord(collection, collectionIndex + 1, false, true)) > -1)
				{
					int indexAfterCollection = collectionIndex + collection.Length;
					// A name at the very end of the string cannot be followed by type arguments,
					// so the generic check is skipped there and the name is treated as
					// non-generic.
					if (indexAfterCollection < code.Length) // if the type is a generic type, then continue.
					{
						// A generic use, such as C# "IList<int>" or VB "IList (Of Integer)", is
						// left alone. Only the non-generic collection gets the namespace prefix.
						if ((ActiveConversion.SourceLanguage == LanguageId.CSharpCode && code.NextNonBlankChar(indexAfterCollection) == '<') || (ActiveConversion.SourceLanguage == LanguageId.VBasicCode && code.Substring(indexAfterCollection).TrimStart().StartsWithKeyword("(Of ", false, false)))
						{
							continue;
						}
					}

					bool isQualified;
					// For example, a complete declaration "Queue q" becomes
					// "System.Collections.Queue q".
					if (DataTypes.IsCompleteVariableDeclaration(code, collectionIndex, collection, collection, out isQualified))
					{
						code = code.Insert(collectionIndex, "System.Collections.");
					}
				}
			}
		}

		// Shortening the qualified form first means the loop below only has to find one spelling.
		CodeStringHelper.Replace2(ref code, "System.Tuple.Create(", "Tuple.Create(", true, false, true);
		int itemIndex = -1;
		while ((itemIndex = code.IndexOfWord("Tuple.Create(", itemIndex + 1, false, true)) > -1)
		{
			int openParenthesisIndex = code.IndexOfFirstFrom('(', itemIndex);
			// The call is rewritten only when its closing parenthesis matches. For example,
			// "Tuple.Create(1, 2)" becomes "std::make_tuple(1, 2)", and the arguments are left as
			// they are.
			int closeParenthesisIndex = BracketMatching.GetIndexOfMatchingChar(code, openParenthesisIndex, BracketType.Round);
			if (closeParenthesisIndex > -1)
			{
				CodeStringHelper.ReplaceSubstring(ref code, itemIndex, "Tuple.Create".Length, "std::make_tuple");
			}
		}

		// Runs after the Create rewrite, so this pass and the loop below only see Tuple used as a
		// type name.
		CodeStringHelper.Replace2(ref code, "System.Tuple", "Tuple", true, false, true);
		itemIndex = -1;
		while ((itemIndex = code.IndexOfWord("Tuple<", itemIndex + 1, false, true)) > -1)
		{
			int openBracketIndex = code.IndexOfFirstFrom('<', itemIndex);
			// The rename needs a matching '>'. For example, "Tuple<int, string>" becomes
			// "std::tuple<int, string>".
			int closeBracketIndex = BracketMatching.GetIndexOfMatchingChar_AngleBrackets(code, openBracketIndex);
			if (closeBracketIndex > -1)
			{
				CodeStringHelper.ReplaceSubstring(ref code, itemIndex, "Tuple".Length, "std::tuple");
			}
		}

		// VB keywords are case-insensitive, so lowercase spellings are rewritten into the
		// capitalised forms. Those forms match the VB-only table keys; for example, "integer"
		// becomes "Integer", which later maps to "int".
		if (ActiveConversion.SourceLanguage == LanguageId.VBasicCode)
		{
			CodeStringHelper.Replace2(ref code, "boolean", "Boolean", true, false, true);
			CodeStringHelper.Replace2(ref code, "byte", "Byte", true, false, true);
			CodeStringHelper.Replace2(ref code, "char", "Char", true, false, true);
			CodeStringHelper.Replace2(ref code, "double", "Double", true, false, true);
			CodeStringHelper.Replace2(ref code, "integer", "Integer", true, false, true);
			CodeStringHelper.Replace2(ref code, "long", "Long", true, false, true);
			CodeStringHelper.Replace2(ref code, "object", "Object", true, false, true);
			CodeStringHelper.Replace2(ref code, "sbyte", "SByte", true, false, true);
			CodeStringHelper.Replace2(ref code, "short", "Short", true, false, true);
			CodeStringHelper.Replace2(ref code, "single", "Single", true, false, true);
			CodeStringHelper.Replace2(ref code, "string", "String", true, false, true);
			CodeStringHelper.Replace2(ref code, "uinteger", "UInteger", true, false, true);
			CodeStringHelper.Replace2(ref code, "ulong", "ULong", true, false, true);
			CodeStringHelper.Replace2(ref code, "ushort", "UShort", true, false, true);
		}
	}

	/// <summary>
	/// Returns the C++ name for a source type, or "" when there is none, so callers must treat an
	/// empty result as "no conversion known".
	/// </summary>
	internal static string ConvertToCPPDataType(string dataType)
	{
		// These names are already valid targets and have no table entry, so they are returned
		// unchanged.
		if (dataType == "bool" || dataType == "double" || dataType == "float" || dataType == "int" || dataType == "short" || dataType == "DateTime")
		{ // return quickly for common cases not found in the dictionary.
			return dataType;
		}
		else if (DataTypeConversions.ContainsKey(dataType.Replace("::", ".")))
		{
			return DataTypeConversions[dataType.Replace("::", ".")];
		}
		else
		{
			return "";
		}
	}

	/// <summary>
	/// nextSearchIndex points at the text just after a use of the nullable variable, and
	/// endIndexNullDeclaration is the position where a negation is placed or found. Only the first
	/// pattern that matches at nextSearchIndex is rewritten. Both indexes are passed by ref so the
	/// caller can keep scanning after insertions.
	/// </summary>
	internal static void ApplyNullableValueConversions(ref string code, string value, string CPPNullConversion, ref int endIndexNullDeclaration, ref int nextSearchIndex)
	{

		// Without the optional-based mapping, nullable idioms stay as they are.
		if (!ConversionOptions.ConvertNullableToMaybeUninitialized)
		{
			return;
		}

		if (nextSearchIndex < code.Length)
		{

			// Matches without skipping whitespace. For example, "int? item = null;" becomes "int?
			// item = boost::none;".
			if (code.Substring(nextSearchIndex).StartsWith2(" = " + LanguageKeywords.NullConversionKeyword))
			{ // example: int? item = null;
				CodeStringHelper.ReplaceSubstring(ref code, nextSearchIndex, " = ".Length + LanguageKeywords.NullConversionKeyword.Length, " = boost::none");
				return;
			}
			else if (code.Substring(nextSearchIndex).TrimStart().StartsWith2("== " + LanguageKeywords.NullConversionKeyword))
			{ // example: int? item == null
				// Deletes everything from nextSearchIndex through the end of "== null", then
				// negates the variable, turning "item == null" into "!item".
				int nullIndex = code.IndexOf2("== " + LanguageKeywords.NullConversionKeyword, nextSearchIndex);
				int endNullIndex = nullIndex + "== ".Length + LanguageKeywords.NullConversionKeyword.Length;
				code = code.Remove(nextSearchIndex, endNullIndex - nextSearchIndex);
				// The '!' goes in first at endIndexNullDeclaration, so any text after it shifts
				// right by one.
				code = code.Insert(endIndexNullDeclaration, "!");

				// Both caller-held indexes advance by one to account for the inserted '!'.
				endIndexNullDeclaration = endIndexNullDeclaration + 1;
				nextSearchIndex = nextSearchIndex + 1;

				return;
			}
			else if (code.Substring(nextSearchIndex).TrimStart().StartsWith2("!= " + LanguageKeywords.NullConversionKeyword))
			{ // example: int? item != null
				int nullIndex = code.IndexOf2("!= " + LanguageKeywords.NullConversionKeyword, nextSearchIndex);
				int endNullIndex = nullIndex + "!= ".Length + LanguageKeywords.NullConversionKeyword.Length;
				// The comparison is simply dropped, leaving the bare optional, which
				// boost::optional lets a condition test directly. For example, "item != null"
				// becomes "item".
				code = code.Remove(nextSearchIndex, endNullIndex - nextSearchIndex);
				return;
			}
			else if (code.Substring(nextSearchIndex).StartsWith2(".HasValue"))
			{
				// Removing ".HasValue" also leaves the optional to be tested as a condition.
				code = code.Remove(nextSearchIndex, ".HasValue".Length);
				return;
			}
			else if (code.Substring(nextSearchIndex).StartsWith2(".Value"))
			{ // example: int? item;... item.Value
				// For example, "item.Value" becomes "item.value()".
				CodeStringHelper.ReplaceSubstring(ref code, nextSearchIndex, ".Value".Length, ".value()");
				return;
			}
			else if (code.Substring(nextSearchIndex).StartsWith2(".GetValueOrDefault()"))
			{
				// The no-argument overload is tested before the prefix below. Otherwise the prefix
				// would match it and leave "value_or()" with no default. CPPNullConversion
				// supplies that default.
				CodeStringHelper.ReplaceSubstring(ref code, nextSearchIndex, ".GetValueOrDefault()".Length, ".value_or(" + CPPNullConversion + ")");
				return;
			}
			else if (code.Substring(nextSearchIndex).StartsWith2(".GetValueOrDefault("))
			{
				// Only the method name is replaced. The caller's argument and closing parenthesis
				// stay in place, so "item.GetValueOrDefault(5)" becomes "item.value_or(5)".
				CodeStringHelper.ReplaceSubstring(ref code, nextSearchIndex, ".GetValueOrDefault(".Length, ".value_or(");

				return;
			}
			else if (code.Substring(nextSearchIndex).StartsWith2(".Equals("))
			{
				int openParenthesisIndex = code.IndexOfFirstFrom('(', nextSearchIndex);
				int closeParenthesisIndex = BracketMatching.GetIndexOfMatchingChar(code, openParenthesisIndex, BracketType.Round);

				if (closeParenthesisIndex > -1)
				{
					// The closing parenthesis is removed before editing at nextSearchIndex.
					// Because it lies to the right, that index stays valid.
					code = code.Remove(closeParenthesisIndex, 1);

					// A '!' just before the negation position means the original code was a
					// negated Equals. For example, "!item.Equals(5)" becomes "!item.Equals(5",
					// then "!item != 5", then "item != 5".
					if (code.CharAt(endIndexNullDeclaration - 1) == '!')
					{
						CodeStringHelper.ReplaceSubstring(ref code, nextSearchIndex, ".Equals(".Length, " != ");

						// The search starts one before the negation position, so it finds the '!'
						// that the check above just saw.
						int indexOfNegation = code.IndexOfFrom('!', endIndexNullDeclaration - 1);
						code = code.Remove(indexOfNegation, 1);

						CodeStringHelper.CommentOutTrailingVariableDeclaration(ref code);

						// The '!' removal shifts the variable left, so its position is found again
						// by searching for value from where the '!' was. nextSearchIndex then
						// points just past the name.
						endIndexNullDeclaration = code.IndexOfWord(value, indexOfNegation, false, true);

						nextSearchIndex = endIndexNullDeclaration + value.Length;
					}
					else
					{
						// Without a negation, "item.Equals(5)" becomes "item == 5".
						CodeStringHelper.ReplaceSubstring(ref code, nextSearchIndex, ".Equals(".Length, " == ");
					}
				}
			}
		}
	}

	/// <summary>
	/// Each supported System.IO call is first reduced to its short form and then renamed to a
	/// member of the file-system helper class. Every rename also records a reference to that
	/// helper, so the helper is emitted alongside the converted code.
	/// </summary>
	internal static void Convert_DateAndTime_And_FileSystem_Methods(ref string code)
	{

		// Skipped entirely unless file and folder conversion is enabled.
		if (!ConversionOptions.FileAndFolderOperationsConverted)
		{
			return;
		}

		CodeStringHelper.Replace2(ref code, "System.IO.Directory.CreateDirectory", "Directory.CreateDirectory", true, false, true);
		// CreateDirectory is rewritten only when the statement begins with it, and only at its
		// first occurrence.
		if (code.TrimStart().StartsWith2("Directory.CreateDirectory("))
		{
			int index = code.IndexOfWord("Directory.CreateDirectory(", 0, false, true);
			CodeStringHelper.ReplaceSubstring(ref code, index, "Directory.CreateDirectory".Length, CPlusTargetHelperClasses.FileSystemHelperClassName + ".createDirectory");
			HelperClassReferences.AddReferencesToHelperClass(HelperClassName.FileSystem);
		}

		CodeStringHelper.Replace2(ref code, "System.IO.File.Exists", "File.Exists", true, false, true);

		int index2 = -1;
		// Including the opening parenthesis restricts matches to calls of exactly this method. The
		// search then resumes one character past each rewritten call.
		while ((index2 = code.IndexOfWord("File.Exists(", index2 + 1, false, true)) > -1)
		{
			CodeStringHelper.ReplaceSubstring(ref code, index2, "File.Exists".Length, CPlusTargetHelperClasses.FileSystemHelperClassName + ".fileExists");
			HelperClassReferences.AddReferencesToHelperClass(HelperClassName.FileSystem);
		}


		CodeStringHelper.Replace2(ref code, "System.IO.Directory.Exists", "Directory.Exists", true, false, true);

		index2 = -1;
		while ((index2 = code.IndexOfWord("Directory.Exists(", index2 + 1, false, true)) > -1)
		{
			CodeStringHelper.ReplaceSubstring(ref code, index2, "Directory.Exists".Length, CPlusTargetHelperClasses.FileSystemHelperClassName + ".directoryExists");
			HelperClassReferences.AddReferencesToHelperClass(HelperClassName.FileSystem);
		}


		CodeStringHelper.Replace2(ref code, "System.IO.Directory.Move", "Directory.Move", true, false, true);

		index2 = -1;
		while ((index2 = code.IndexOfWord("Directory.Move(", index2 + 1, false, true)) > -1)
		{
			// Directory.Move and File.Move both map to the same renamePath helper.
			CodeStringHelper.ReplaceSubstring(ref code, index2, "Directory.Move".Length, CPlusTargetHelperClasses.FileSystemHelperClassName + ".renamePath");
			HelperClassReferences.AddReferencesToHelperClass(HelperClassName.FileSystem);
		}

		CodeStringHelper.Replace2(ref code, "System.IO.File.Move", "File.Move", true, false, true);

		index2 = -1;
		while ((index2 = code.IndexOfWord("File.Move(", index2 + 1, false, true)) > -1)
		{
			CodeStringHelper.ReplaceSubstring(ref code, index2, "File.Move".Length, CPlusTargetHelperClasses.FileSystemHelperClassName + ".renamePath");
			HelperClassReferences.AddReferencesToHelperClass(HelperClassName.FileSystem);
		}


		CodeStringHelper.Replace2(ref code, "System.IO.Directory.GetCurrentDirectory", "Directory.GetCurrentDirectory", true, false, true);

		index2 = -1;
		while ((index2 = code.IndexOfWord("Directory.GetCurrentDirectory(", index2 + 1, false, true)) > -1)
		{
			CodeStringHelper.ReplaceSubstring(ref code, index2, "Directory.GetCurrentDirectory".Length, CPlusTargetHelperClasses.FileSystemHelperClassName + ".getCurrentDirectory");
			HelperClassReferences.AddReferencesToHelperClass(HelperClassName.FileSystem);
		}

		CodeStringHelper.Replace2(ref code, "System.IO.File.Copy", "File.Copy", true, false, true);

		index2 = -1;
		while ((index2 = code.IndexOfWord("File.Copy(", index2 + 1, false, true)) > -1)
		{
			CodeStringHelper.ReplaceSubstring(ref code, index2, "File.Copy".Length, CPlusTargetHelperClasses.FileSystemHelperClassName + ".copyFile");
			HelperClassReferences.AddReferencesToHelperClass(HelperClassName.FileSystem);
		}


		CodeStringHelper.Replace2(ref code, "System.IO.Path.Combine", "Path.Combine", true, false, true);

		index2 = -1;
		while ((index2 = code.IndexOfWord("Path.Combine(", index2 + 1, false, true)) > -1)
		{
			CodeStringHelper.ReplaceSubstring(ref code, index2, "Path.Combine".Length, CPlusTargetHelperClasses.FileSystemHelperClassName + ".combine");
			HelperClassReferences.AddReferencesToHelperClass(HelperClassName.FileSystem);
		}

		CodeStringHelper.Replace2(ref code, "System.IO.Path.IsPathRooted", "Path.IsPathRooted", true, false, true);

		index2 = -1;
		while ((index2 = code.IndexOfWord("Path.IsPathRooted(", index2 + 1, false, true)) > -1)
		{
			CodeStringHelper.ReplaceSubstring(ref code, index2, "Path.IsPathRooted".Length, CPlusTargetHelperClasses.FileSystemHelperClassName + ".isPathRooted");
			HelperClassReferences.AddReferencesToHelperClass(HelperClassName.FileSystem);
		}

		CodeStringHelper.Replace2(ref code, "System.IO.Path.GetFullPath", "Path.GetFullPath", true, false, true);

		index2 = -1;
		while ((index2 = code.IndexOfWord("Path.GetFullPath(", index2 + 1, false, true)) > -1)
		{
			CodeStringHelper.ReplaceSubstring(ref code, index2, "Path.GetFullPath".Length, CPlusTargetHelperClasses.FileSystemHelperClassName + ".getFullPath");
			HelperClassReferences.AddReferencesToHelperClass(HelperClassName.FileSystem);
		}

		CodeStringHelper.Replace2(ref code, "System.IO.Path.GetFileName", "Path.GetFileName", true, false, true);

		index2 = -1;
		while ((index2 = code.IndexOfWord("Path.GetFileName(", index2 + 1, false, true)) > -1)
		{
			CodeStringHelper.ReplaceSubstring(ref code, index2, "Path.GetFileName".Length, CPlusTargetHelperClasses.FileSystemHelperClassName + ".getFileName");
			HelperClassReferences.AddReferencesToHelperClass(HelperClassName.FileSystem);
		}

		CodeStringHelper.Replace2(ref code, "System.IO.Path.GetDirectoryName", "Path.GetDirectoryName", true, false, true);

		index2 = -1;
		while ((index2 = code.IndexOfWord("Path.GetDirectoryName(", index2 + 1, false, true)) > -1)
		{
			CodeStringHelper.ReplaceSubstring(ref code, index2, "Path.GetDirectoryName".Length, CPlusTargetHelperClasses.FileSystemHelperClassName + ".getDirectoryName");
			HelperClassReferences.AddReferencesToHelperClass(HelperClassName.FileSystem);
		}

		CodeStringHelper.Replace2(ref code, "System.IO.Path.DirectorySeparatorChar", "Path.DirectorySeparatorChar", true, false, true);
		index2 = -1;
		while ((index2 = code.IndexOfWord("Path.DirectorySeparatorChar", index2 + 1, false, true)) > -1)
		{
			// These are fields rather than calls, so no parenthesis is matched. A call to
			// preferredSeparator() is substituted instead, and the alternate separator below maps
			// to the same call.
			CodeStringHelper.ReplaceSubstring(ref code, index2, "Path.DirectorySeparatorChar".Length, CPlusTargetHelperClasses.FileSystemHelperClassName + ".preferredSeparator()");
			HelperClassReferences.AddReferencesToHelperClass(HelperClassName.FileSystem);
		}

		CodeStringHelper.Replace2(ref code, "System.IO.Path.AltDirectorySeparatorChar", "Path.AltDirectorySeparatorChar", true, false, true);
		index2 = -1;
		while ((index2 = code.IndexOfWord("Path.AltDirectorySeparatorChar", index2 + 1, false, true)) > -1)
		{
			CodeStringHelper.ReplaceSubstring(ref code, index2, "Path.AltDirectorySeparatorChar".Length, CPlusTargetHelperClasses.FileSystemHelperClassName + ".preferredSeparator()");
			HelperClassReferences.AddReferencesToHelperClass(HelperClassName.FileSystem);
		}
	}
}
