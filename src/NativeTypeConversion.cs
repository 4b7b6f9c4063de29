using CSToCPlusPlus;
using CS_ToCPPConverter;
using CodeCommentWarning = CSharpToVBConverter.Entity.Enums.CodeCommentWarning;

/// <summary>
/// Every member is static, so the type table and the temp-vector counter are process-wide state
/// shared by every line and file converted in one run.
/// </summary>
internal static class NativeTypeConversion
{
	/// <summary>
	/// Runs once, before the first use of the class, so which keyword spellings get entries depends
	/// on CSharpSource.SourceCodeType at that moment; only the Dictionary target can be refreshed
	/// later, through SetDictionaryReplacement. Keys use the default ordinal, case-sensitive
	/// comparer, which is why "byte" and "Byte" can both be added without Add throwing on a
	/// duplicate key.
	/// </summary>
	static NativeTypeConversion()
	{
		nativeTypes = new System.Collections.Generic.Dictionary<string, string>();

		// Each framework type gets both a short key and a System-qualified key because lookups
		// match whole keys exactly; ReplaceTypeNames also derives the "::" spelling from each
		// dotted key, so "System::Numerics::Complex" is covered without an entry of its own.
		nativeTypes.Add("Complex", "std::complex");
		nativeTypes.Add("System.Numerics.Complex", "std::complex");
		nativeTypes.Add("Exception", "std::exception");
		nativeTypes.Add("System.Exception", "std::exception");
		nativeTypes.Add("CharEnumerator", "std::wstring::const_iterator");
		nativeTypes.Add("System.CharEnumerator", "std::wstring::const_iterator");

		// Called here, after the table exists, so the two Dictionary keys are seeded by the same
		// code that later switches them between std::map and std::unordered_map; SortedDictionary
		// is added right after with a fixed std::map target.
		SetDictionaryReplacement();
		nativeTypes.Add("SortedDictionary", "std::map");
		nativeTypes.Add("System.Collections.Generic.SortedDictionary", "std::map");

		// Interface and concrete list types share one target, so an IList-typed declaration and a
		// List-typed one both come out as std::vector.
		nativeTypes.Add("List", "std::vector");
		nativeTypes.Add("System.Collections.Generic.List", "std::vector");
		nativeTypes.Add("IList", "std::vector");
		nativeTypes.Add("System.Collections.Generic.IList", "std::vector");
		nativeTypes.Add("LinkedList", "std::list");
		nativeTypes.Add("System.Collections.Generic.LinkedList", "std::list");
		nativeTypes.Add("Queue", "std::queue");
		nativeTypes.Add("System.Collections.Generic.Queue", "std::queue");
		nativeTypes.Add("Stack", "std::stack");
		nativeTypes.Add("System.Collections.Generic.Stack", "std::stack");
		nativeTypes.Add("HashSet", "std::set");
		nativeTypes.Add("System.Collections.Generic.HashSet", "std::set");

		// There is no lower-case "bool" key: GetNativeTypeName returns "bool" as it is through its
		// fast path, and ReplaceTypeNames has nothing to replace for it.
		nativeTypes.Add("Boolean", "bool");
		nativeTypes.Add("System.Boolean", "bool");
		// Lower-case keyword keys such as "byte", "char", "string" or "long" are added only for C#
		// source, and capitalized keyword keys such as "Short", "Integer" or "Long" only for VB
		// source, the spellings CapitalizeVBTypeNames produces. When SourceCodeType is neither
		// value, only the framework names are present.
		if (CSharpSource.SourceCodeType == CodeLanguage.CSharpCode)
		{
            nativeTypes.Add("byte", "DorbevoTempunsignedchar");
		}
		// The DorbevoTemp targets are stored verbatim and must stay in step with the spellings
		// ConvertParseMethods searches for, such as "DorbevoTempunsignedchar::Parse(", and with
		// the targets ConvertConvertClassMethods emits for ToByte and similar methods.
		nativeTypes.Add("Byte", "DorbevoTempunsignedchar");
		nativeTypes.Add("System.Byte", "DorbevoTempunsignedchar");
		if (CSharpSource.SourceCodeType == CodeLanguage.CSharpCode)
		{
            nativeTypes.Add("char", "wchar_t");
		}
		nativeTypes.Add("System.Char", "wchar_t");
		nativeTypes.Add("Char", "wchar_t");
		nativeTypes.Add("Double", "double");
		nativeTypes.Add("System.Double", "double");
		if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
		{
            nativeTypes.Add("Short", "short");
		}
		nativeTypes.Add("Int16", "short");
		nativeTypes.Add("System.Int16", "short");
		if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
		{
            nativeTypes.Add("Integer", "int");
		}
		nativeTypes.Add("Int32", "int");
		nativeTypes.Add("System.Int32", "int");
		// The if/else-if pair adds "long" for C# or "Long" for VB, never both, so Int64,
		// System.Int64 and whichever keyword is present all share one target.
		if (CSharpSource.SourceCodeType == CodeLanguage.CSharpCode)
		{
            nativeTypes.Add("long", "DorbevoTemplonglong");
		}
		else if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
		{
            nativeTypes.Add("Long", "DorbevoTemplonglong");
		}
		nativeTypes.Add("Int64", "DorbevoTemplonglong");
		nativeTypes.Add("System.Int64", "DorbevoTemplonglong");
		// Object types keep the name "Object" rather than becoming a std type: the C# keyword
		// "object" is mapped to the capitalized name, and "Object" maps to itself so a bare and a
		// System-qualified use end up identical.
		if (CSharpSource.SourceCodeType == CodeLanguage.CSharpCode)
		{
            nativeTypes.Add("object", "Object");
		}
		nativeTypes.Add("Object", "Object");
		nativeTypes.Add("System.Object", "Object");
		// VB's Date keyword and System.DateTime map to "DateTime"; there is no plain "DateTime"
		// key, and GetNativeTypeName returns that name unchanged through its fast path.
		if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
		{
            nativeTypes.Add("Date", "DateTime");
		}
		nativeTypes.Add("System.DateTime", "DateTime");
		if (CSharpSource.SourceCodeType == CodeLanguage.CSharpCode)
		{
            nativeTypes.Add("sbyte", "DorbevoTempchar");
		}
		nativeTypes.Add("SByte", "DorbevoTempchar");
		nativeTypes.Add("System.SByte", "DorbevoTempchar");
		nativeTypes.Add("Single", "float");
		nativeTypes.Add("System.Single", "float");
		if (CSharpSource.SourceCodeType == CodeLanguage.CSharpCode)
		{
            nativeTypes.Add("string", "std::wstring");
		}
		nativeTypes.Add("String", "std::wstring");
		nativeTypes.Add("System.String", "std::wstring");
		// The unsigned types follow the same split as long: the C# keywords uint, ulong and
		// ushort, or the VB keywords UInteger, ULong and UShort, plus UInt32, UInt64 and UInt16
		// with and without System.
		if (CSharpSource.SourceCodeType == CodeLanguage.CSharpCode)
		{
            nativeTypes.Add("uint", "DorbevoTempunsignedint");
		}
		else if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
		{
            nativeTypes.Add("UInteger", "DorbevoTempunsignedint");
		}
		nativeTypes.Add("UInt32", "DorbevoTempunsignedint");
		nativeTypes.Add("System.UInt32", "DorbevoTempunsignedint");
		if (CSharpSource.SourceCodeType == CodeLanguage.CSharpCode)
		{
            nativeTypes.Add("ulong", "DorbevoTempunsignedlonglong");
		}
		else if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
		{
            nativeTypes.Add("ULong", "DorbevoTempunsignedlonglong");
		}
		nativeTypes.Add("UInt64", "DorbevoTempunsignedlonglong");
		nativeTypes.Add("System.UInt64", "DorbevoTempunsignedlonglong");
		if (CSharpSource.SourceCodeType == CodeLanguage.CSharpCode)
		{
            nativeTypes.Add("ushort", "DorbevoTempunsignedshort");
		}
		else if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
		{
            nativeTypes.Add("UShort", "DorbevoTempunsignedshort");
		}
		nativeTypes.Add("UInt16", "DorbevoTempunsignedshort");
		nativeTypes.Add("System.UInt16", "DorbevoTempunsignedshort");
	}
	/// <summary>
	/// Maps a source type name written with '.' separators to the C++ text that replaces it; read
	/// by GetNativeTypeName and ReplaceTypeNames and written only by the static constructor and
	/// SetDictionaryReplacement.
	/// </summary>
	private static System.Collections.Generic.Dictionary<string, string> nativeTypes;
	/// <summary>
	/// Writes both Dictionary keys through the indexer when they already exist and through Add
	/// otherwise, since Add throws for an existing key; that lets callers run it again after
	/// ConverterSettings.UseUnorderedMapForDictionary changes. With the setting on, both keys give
	/// std::unordered_map; with it off, std::map, the same target SortedDictionary has.
	/// </summary>
	internal static void SetDictionaryReplacement()
	{
		if (ConverterSettings.UseUnorderedMapForDictionary)
		{
			if (nativeTypes.ContainsKey("System.Collections.Generic.Dictionary"))
			{
				nativeTypes["System.Collections.Generic.Dictionary"] = "std::unordered_map";
			}
			else
			{
				nativeTypes.Add("System.Collections.Generic.Dictionary", "std::unordered_map");
			}
			if (nativeTypes.ContainsKey("Dictionary"))
			{
				nativeTypes["Dictionary"] = "std::unordered_map";
			}
			else
			{
				nativeTypes.Add("Dictionary", "std::unordered_map");
			}
		}
		else
		{
			if (nativeTypes.ContainsKey("System.Collections.Generic.Dictionary"))
			{
				nativeTypes["System.Collections.Generic.Dictionary"] = "std::map";
			}
			else
			{
				nativeTypes.Add("System.Collections.Generic.Dictionary", "std::map");
			}
			if (nativeTypes.ContainsKey("Dictionary"))
			{
				nativeTypes["Dictionary"] = "std::map";
			}
			else
			{
				nativeTypes.Add("Dictionary", "std::map");
			}
		}
	}

	/// <summary>
	/// Acts only on VB source, where keywords are case-insensitive: lower-case spellings such as
	/// "integer" or "ulong" become the capitalized forms used as the VB-only table keys, so a later
	/// lookup of "Integer" finds "int". For any other source language s is left untouched.
	/// </summary>
	internal static void CapitalizeVBTypeNames(ref string s)
	{
		if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
		{
            StringFunctions.ReplaceUnqualified(ref s, "boolean", "Boolean");
            StringFunctions.ReplaceUnqualified(ref s, "byte", "Byte");
            StringFunctions.ReplaceUnqualified(ref s, "char", "Char");
            StringFunctions.ReplaceUnqualified(ref s, "double", "Double");
            StringFunctions.ReplaceUnqualified(ref s, "integer", "Integer");
            StringFunctions.ReplaceUnqualified(ref s, "long", "Long");
            StringFunctions.ReplaceUnqualified(ref s, "object", "Object");
            StringFunctions.ReplaceUnqualified(ref s, "sbyte", "SByte");
            StringFunctions.ReplaceUnqualified(ref s, "short", "Short");
            StringFunctions.ReplaceUnqualified(ref s, "single", "Single");
            StringFunctions.ReplaceUnqualified(ref s, "string", "String");
            StringFunctions.ReplaceUnqualified(ref s, "uinteger", "UInteger");
            StringFunctions.ReplaceUnqualified(ref s, "ulong", "ULong");
            StringFunctions.ReplaceUnqualified(ref s, "ushort", "UShort");
		}
	}

	/// <summary>
	/// Returns the C++ name for a source type name, or "" when there is none, so callers test the
	/// length rather than null. "::" is turned into "." before the lookup, so "System::Int32" finds
	/// the "System.Int32" key and yields "int". Six common names are returned as they are without
	/// touching the table. inputText must not be null, since Replace is called on it.
	/// </summary>
	internal static string GetNativeTypeName(string inputText)
	{
		if (inputText == "bool" || inputText == "double" || inputText == "float" || inputText == "int" || inputText == "short" || inputText == "DateTime") //save some time for commonly-used types
		{
			return inputText;
		}

		if (nativeTypes.ContainsKey(inputText.Replace("::", ".")))
		{
			return nativeTypes[inputText.Replace("::", ".")];
		}

		// An unknown name such as "MyClass" falls through both checks and gives "", never the
		// input itself.
		return "";
	}
	/// <summary>
	/// Rewrites static string and char helpers on one line into C++ forms. usesCType is set to true
	/// when a char call is present and is never reset to false here, so a caller can accumulate it
	/// across lines.
	/// </summary>
	internal static void ConvertStringAndCharMethods(ref string s, ref bool usesCType)
	{
		// The capitalized and System-qualified spellings are folded into "string." and "char."
		// first, so every later pattern in this method needs only the lower-case spelling.
		StringFunctions.ReplaceUnqualified(ref s, "String.", "string.");
		StringFunctions.ReplaceUnqualified(ref s, "System.String.", "string.");
		StringFunctions.ReplaceUnqualified(ref s, "Char.", "char.");
		StringFunctions.ReplaceUnqualified(ref s, "System.Char.", "char.");

		// ReplaceFunctionWithMember receives the member name that matches the chosen native string
		// type: IsEmpty when output uses CString, empty otherwise.
		if (ConverterSettings.UseCStringForNative)
		{
			Functions.ReplaceFunctionWithMember(ref s, "string.IsNullOrEmpty", "IsEmpty", true);
		}
		else
		{
			Functions.ReplaceFunctionWithMember(ref s, "string.IsNullOrEmpty", "empty", true);
		}
		// string.Empty becomes the literal "" only outside existing literals, so the same words
		// inside a quoted message stay as written.
		StringFunctions.ReplaceOutsideLiterals(ref s, "string.Empty", "\"\"");

		// Each unqualified string.Equals with exactly two arguments becomes the two arguments
		// joined by ==, or by != when a '!' precedes the call. A call with an unmatched
		// parenthesis or a different argument count is left alone and the search moves past it; an
		// empty argument list stops the loop, leaving any later occurrences on the line
		// unconverted.
		int i = -1;
		while ((i = StringFunctions.IndexOfUnqualified(s, "string.Equals(", i + 1)) > 0)
		{
			int J = OrdinalStringExtensions.IndexOfChar(s, '(', i);
			int t = StringFunctions.FindClosingBracket(s, J, BracketType.Round);
			if (t > -1)
			{
				string x = StringFunctions.GetBracketContents(s, J, BracketType.Round).Trim();
				if (x.Length == 0)
				{
					break;
				}
				string[] y = StringFunctions.SplitOutsideNesting(x, ',');
				if (y.Length == 2)
				{
					// The '!' may be separated from the call by whitespace; LastIndexOfChar finds
					// its real position so the replaced range starts at the '!' and it is dropped
					// in favour of !=.
					if (StringFunctions.PreviousNonWhitespaceChar(s, i - 1) == '!')
					{
						int @as = OrdinalStringExtensions.LastIndexOfChar(s, '!', i - 1);
						StringFunctions.ReplaceRange(ref s, @as, 1 + t - @as, y[0] + " != " + y[1]);
					}
					else
					{
						StringFunctions.ReplaceRange(ref s, i, 1 + t - i, y[0] + " == " + y[1]);
					}
				}
			}
		}

		// One search for "char." guards the whole batch, and once it matches usesCType is raised
		// even if none of the listed methods is present, for example for char.MaxValue.
		if (StringFunctions.IndexOfUnqualified(s, "char.", 0) > -1)
		{
			usesCType = true;
			// Each char classification or case call is renamed to the C function beside it, e.g.
			// char.IsDigit(c) to isdigit(c); the arguments are kept. IsLetterOrDigit is listed
			// before IsLetter.
			Functions.ReplaceFunctionName(ref s, "char.IsLetterOrDigit", "isalnum", 1);
			Functions.ReplaceFunctionName(ref s, "char.IsLetter", "isalpha", 1);
			Functions.ReplaceFunctionName(ref s, "char.IsControl", "iscntrl", 1);
			Functions.ReplaceFunctionName(ref s, "char.IsDigit", "isdigit", 1);
			Functions.ReplaceFunctionName(ref s, "char.IsLower", "islower", 1);
			Functions.ReplaceFunctionName(ref s, "char.IsPunctuation", "ispunct", 1);
			Functions.ReplaceFunctionName(ref s, "char.IsWhiteSpace", "isspace", 1);
			Functions.ReplaceFunctionName(ref s, "char.IsUpper", "isupper", 1);
			Functions.ReplaceFunctionName(ref s, "char.ToLower", "tolower", 1);
			Functions.ReplaceFunctionName(ref s, "char.ToUpper", "toupper", 1);
		}

		// Each string.Compare outside literals is rewritten as a member call on the first
		// argument, named Compare for CString output and compare otherwise; calls with empty
		// arguments are skipped and the search continues.
		int by = -1; //Examples: string.Compare(value, 0, value2, 0, 14) == 0; or string.Compare("abc", "def", true) == 0;
		while ((by = StringFunctions.IndexOfOutsideLiterals(s, "string.Compare(", by + 1)) > -1)
		{
			int df = OrdinalStringExtensions.IndexOfChar(s, '(', by);
			string dg = StringFunctions.GetBracketContents(s, df, BracketType.Round).Trim();
			if (dg.Length > 0)
			{
				int dh = StringFunctions.FindClosingBracket(s, df, BracketType.Round);
				string[] di = StringFunctions.SplitOutsideNesting(dg, ',');
				string dj;

				if (ConverterSettings.UseCStringForNative)
				{
					dj = "Compare";
				}
				else
				{
					dj = "compare";
				}

				// Two arguments: string.Compare(a, b) becomes a.compare(b) with both arguments
				// trimmed.
				if (di.Length == 2)
				{
					StringFunctions.ReplaceRange(ref s, by, 1 + dh - by, di[0].Trim() + "." + dj + "(" + di[1].Trim() + ")");
				}
				else if (di.Length == 5)
				{
					// Five arguments follow the .NET order strA, indexA, strB, indexB, length and
					// are rearranged into the member order pos, len, str, subpos, sublen. Example:
					// string.Compare(value, 0, value2, 0, 14) becomes value.compare(0, 14,
					// value2); with indexB 3 it becomes value.compare(0, 14, value2, 3, 14). Any
					// other count, such as the three-argument ignore-case form, only records
					// StringCompareNotConverted and leaves the call as written.
					string dk = di[0].Trim();
					string dl = di[1].Trim();
					string dm = di[2].Trim();
					string dn = di[3].Trim();
					string @do = di[4].Trim();

					if (dn == "0")
					{
						StringFunctions.ReplaceRange(ref s, by, 1 + dh - by, dk + "." + dj + "(" + dl + ", " + @do + ", " + dm + ")");
					}
					else
					{
						StringFunctions.ReplaceRange(ref s, by, 1 + dh - by, dk + "." + dj + "(" + dl + ", " + @do + ", " + dm + ", " + dn + ", " + @do + ")");
					}
				}
				else
				{
					ConverterWarningsNotes.AddComment(CodeCommentWarning.StringCompareNotConverted);
				}
			}
		}
	}
	/// <summary>
	/// Converts one member access on a dictionary-like object. sOffset must point at the '.' after
	/// the object name, and sourceListStart at the object's first character. Null comparisons go to
	/// ConvertNullComparison first; after that the rewrites are tried in a fixed order and the
	/// method returns after the first one that applies.
	/// </summary>
	internal static void ConvertDictionaryMember(ref string s, string objName, ref int sourceListStart, ref int sOffset)
	{
		if (FrameworkConversionMethods.ConvertNullComparison(ref s, sOffset, false))
		{
			return;
		}

		// .Add(k, v) becomes .insert(std::make_pair(k, v)). The whole argument list, including its
		// comma, is passed to make_pair.
		if (sOffset < s.Length && OrdinalStringExtensions.StartsWithOrdinal(s.Substring(sOffset), ".Add("))
		{ //For SortedDictionary, Dictionary, SortedSet, HashSet
			// The replaced range runs from sOffset through the matching ')', so the object name
			// stays in front: "m.Add(k, v)" becomes "m.insert(std::make_pair(k, v))". An unmatched
			// '(' makes this step fall through to the later checks.
			int openParenIndex = OrdinalStringExtensions.IndexOfChar(s, '(', sOffset);
			int closeParenIndex = StringFunctions.FindClosingBracket(s, openParenIndex, BracketType.Round);
			if (closeParenIndex > -1)
			{
				string insertedText = StringFunctions.GetBracketContents(s, openParenIndex, BracketType.Round).Trim();
				StringFunctions.ReplaceRange(ref s, sOffset, 1 + closeParenIndex - sOffset, ".insert(std::make_pair(" + insertedText + "))");
				return;
			}
		}
		// ContainsKey becomes a find/end comparison whose form depends on a '!' before the object.
		// "if (!m.ContainsKey(k))" is replaced from the '!' onward to give "if (m.find(k) ==
		// m.end())", while "m.ContainsKey(k)" keeps the object name and gives "m.find(k) !=
		// m.end()".
		if (sOffset < s.Length && OrdinalStringExtensions.StartsWithOrdinal(s.Substring(sOffset), ".ContainsKey("))
		{ //For SortedDictionary, Dictionary
			int openParenIndex = OrdinalStringExtensions.IndexOfChar(s, '(', sOffset);
			int closeParenIndex = StringFunctions.FindClosingBracket(s, openParenIndex, BracketType.Round);
			if (closeParenIndex > -1)
			{
				string key = StringFunctions.GetBracketContents(s, openParenIndex, BracketType.Round).Trim();
				// The '!' test needs sourceListStart of at least 2, so an object at the very start
				// of the line always takes the != form.
				if (sourceListStart - 1 > 0 && StringFunctions.PreviousNonWhitespaceChar(s, sourceListStart - 1) == '!')
				{
					int J = OrdinalStringExtensions.LastIndexOfChar(s, '!', sourceListStart - 1);
					StringFunctions.ReplaceRange(ref s, J, 1 + closeParenIndex - J, objName + ".find(" + key + ") == " + objName + ".end()");
				}
				else
				{
					StringFunctions.ReplaceRange(ref s, sOffset, 1 + closeParenIndex - sOffset, ".find(" + key + ") != " + objName + ".end()");
				}
				return;
			}
		}

		// The "Count == 0" and "Count==0" forms are tried before plain "Count" and each success
		// returns, so "m.Count == 0" becomes "m.empty()" rather than "m.size() == 0".
		if (Functions.ReplaceMemberName(ref s, sOffset, "Remove", "erase"))
		{
			return;
		}
		if (Functions.ReplaceMemberName(ref s, sOffset, "Count == 0", "empty()"))
		{
			return;
		}
		if (Functions.ReplaceMemberName(ref s, sOffset, "Count==0", "empty()"))
		{
			return;
		}
		if (Functions.ReplaceMemberName(ref s, sOffset, "Count", "size()"))
		{
			return;
		}
		if (Functions.ReplaceMemberName(ref s, sOffset, "Clear()", "clear()"))
		{
			return;
		}
		// GetEnumerator() is the last rewrite tried, so its result is not needed.
		Functions.ReplaceMemberName(ref s, sOffset, "GetEnumerator()", "begin()");
	}

	/// <summary>
	/// Same shape as the dictionary converter, but the positions are passed by value, so a caller's
	/// sourceListStart and sOffset are not updated after a rewrite here. The null comparison
	/// receives true as its third argument, unlike the other converters.
	/// </summary>
	internal static void ConvertArrayMember(ref string s, string objName, int sourceListStart, int sOffset)
	{
		if (FrameworkConversionMethods.ConvertNullComparison(ref s, sOffset, true))
		{
			return;
		}

		// The "Length == 0" forms precede plain "Length" for the same reason as Count in the
		// dictionary converter: arr.Length == 0 becomes arr.empty().
		if (Functions.ReplaceMemberName(ref s, sOffset, "Length == 0", "empty()"))
		{
			return;
		}
		if (Functions.ReplaceMemberName(ref s, sOffset, "Length==0", "empty()"))
		{
			return;
		}
		if (Functions.ReplaceMemberName(ref s, sOffset, "Length", "size()"))
		{
			return;
		}
		if (Functions.ReplaceMemberName(ref s, sOffset, "GetEnumerator()", "begin()"))
		{
			return;
		}

		// Array.Sort is recognized from the text just before the object: sourceListStart must sit
		// right after "Array.Sort(" and the bracket contents must be exactly the object name, so a
		// call with a comparer or range arguments is left unchanged.
		if (sourceListStart > 0 && OrdinalStringExtensions.EndsWithOrdinal(s.Substring(0, sourceListStart), "Array.Sort("))
		{
			int openParenIndex = OrdinalStringExtensions.LastIndexOfChar(s, '(', sourceListStart);
			int closeParenIndex = StringFunctions.FindClosingBracket(s, openParenIndex, BracketType.Round);
			if (closeParenIndex > -1)
			{
				string arg = StringFunctions.GetBracketContents(s, openParenIndex, closeParenIndex).Trim();
				if (arg == objName)
				{
					int J;
					// For the qualified call the replaced range starts at "System", so the
					// namespace goes too: "System.Array.Sort(values)" and "Array.Sort(values)"
					// both become "std::sort(values.begin(), values.end())".
					if (OrdinalStringExtensions.EndsWithOrdinal(s.Substring(0, sourceListStart), "System.Array.Sort("))
					{
						J = OrdinalStringExtensions.LastIndexOfOrdinal(s, "System", sourceListStart);
					}
					else
					{
						J = OrdinalStringExtensions.LastIndexOfOrdinal(s, "Array", sourceListStart);
					}
					StringFunctions.ReplaceRange(ref s, J, 1 + closeParenIndex - J, "std::sort(" + objName + ".begin(), " + objName + ".end())");
				}
			}
		}
	}
	/// <summary>
	/// Reports whether a converted line calls one of the six std algorithms this class emits
	/// (reverse, sort, find, for_each, find_if, count_if), all declared in the &lt;algorithm&gt;
	/// header. The cheaper "std::" search first skips the six specific searches on lines without
	/// any std:: text.
	/// </summary>
	internal static bool UsesAlgorithmHeader(string s)
	{
		if (OrdinalStringExtensions.IndexOfOrdinal(s, "std::") > -1)
		{
			if (OrdinalStringExtensions.IndexOfOrdinal(s, "std::reverse(") > -1 || OrdinalStringExtensions.IndexOfOrdinal(s, "std::sort(") > -1 || OrdinalStringExtensions.IndexOfOrdinal(s, "std::find(") > -1 || OrdinalStringExtensions.IndexOfOrdinal(s, "std::for_each(") > -1 || OrdinalStringExtensions.IndexOfOrdinal(s, "std::find_if(") > -1 || OrdinalStringExtensions.IndexOfOrdinal(s, "std::count_if(") > -1)
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Shared tail for the set, list, linked list, queue and stack converters. It returns true when
	/// it recognized the member, including Contains, ForEach, Exists or TrueForAll calls whose
	/// argument was empty or had more than one part and were therefore left unchanged; false means
	/// nothing matched.
	/// </summary>
	private static bool ConvertCommonCollectionMember(ref string s, string objName, ref int sourceListStart, ref int sOffset)
	{
		if (Functions.ReplaceMemberName(ref s, sOffset, "GetEnumerator()", "begin()"))
		{
			return true;
		}
		if (Functions.ReplaceMemberName(ref s, sOffset, "Clear()", "clear()"))
		{
			return true;
		}
		if (Functions.ReplaceMemberName(ref s, sOffset, "Count == 0", "empty()"))
		{
			return true;
		}
		if (Functions.ReplaceMemberName(ref s, sOffset, "Count==0", "empty()"))
		{
			return true;
		}
		if (Functions.ReplaceMemberName(ref s, sOffset, "Count", "size()"))
		{
			return true;
		}

		// Whole-call rewrites replace from sourceListStart, the start of the object, so the object
		// name moves inside the algorithm call: "list.Reverse()" becomes
		// "std::reverse(list.begin(), list.end())". The argument list is empty, so the first ')'
		// after sOffset is its own closing parenthesis.
		if (sOffset < s.Length && OrdinalStringExtensions.StartsWithOrdinal(s.Substring(sOffset), ".Reverse()"))
		{ //For List and LinkedList
			int closeParenIndex = OrdinalStringExtensions.IndexOfChar(s, ')', sOffset);
			StringFunctions.ReplaceRange(ref s, sourceListStart, 1 + closeParenIndex - sourceListStart, "std::reverse(" + objName + ".begin(), " + objName + ".end())");
			// Both positions are pushed to the end of the line after a whole-expression rewrite,
			// so any later check that needs sOffset < s.Length fails and the generated text is not
			// read as a member access on the object.
			sourceListStart = s.Length - 1;
			sOffset = s.Length;
			return true;
		}
		// Contains(x) becomes a std::find test against end(): "list.Contains(x)" gives
		// "std::find(list.begin(), list.end(), x) != list.end()".
		if (sOffset < s.Length && OrdinalStringExtensions.StartsWithOrdinal(s.Substring(sOffset), ".Contains("))
		{ //For List
			int openParenIndex = OrdinalStringExtensions.IndexOfChar(s, '(', sOffset);
			int closeParenIndex = OrdinalStringExtensions.IndexOfChar(s, ')', sOffset);
			string arg = StringFunctions.GetBracketContents(s, openParenIndex, BracketType.Round).Trim();
			if (arg.Length > 0 && StringFunctions.SplitOutsideNesting(arg, ',').Length == 1)
			{
				StringFunctions.ReplaceRange(ref s, sourceListStart, 1 + closeParenIndex - sourceListStart, "std::find(" + objName + ".begin(), " + objName + ".end(), " + arg + ") != " + objName + ".end()");
				sourceListStart = s.Length - 1;
				sOffset = s.Length;
			}
			return true;
		}
		if (sOffset < s.Length && OrdinalStringExtensions.StartsWithOrdinal(s.Substring(sOffset), ".Sort()"))
		{ //For List
			int closeParenIndex = OrdinalStringExtensions.IndexOfChar(s, ')', sOffset);
			StringFunctions.ReplaceRange(ref s, sourceListStart, 1 + closeParenIndex - sourceListStart, "std::sort(" + objName + ".begin(), " + objName + ".end())");
			sourceListStart = s.Length - 1;
			sOffset = s.Length;
			return true;
		}
		// ForEach(action) passes the action as the function object of std::for_each over the whole
		// range of the object.
		if (sOffset < s.Length && OrdinalStringExtensions.StartsWithOrdinal(s.Substring(sOffset), ".ForEach("))
		{ //For List and LinkedList
			int openParenIndex = OrdinalStringExtensions.IndexOfChar(s, '(', sOffset);
			int closeParenIndex = OrdinalStringExtensions.IndexOfChar(s, ')', sOffset);
			string arg = StringFunctions.GetBracketContents(s, openParenIndex, BracketType.Round).Trim();

			if (arg.Length > 0 && StringFunctions.SplitOutsideNesting(arg, ',').Length == 1)
			{
				StringFunctions.ReplaceRange(ref s, sourceListStart, 1 + closeParenIndex - sourceListStart, "std::for_each(" + objName + ".begin(), " + objName + ".end(), " + arg + ")");
				sourceListStart = s.Length - 1;
				sOffset = s.Length;
			}
			return true;
		}
		// Exists(pred) becomes std::find_if over the whole range compared with end(), true when
		// some element satisfies pred.
		if (sOffset < s.Length && OrdinalStringExtensions.StartsWithOrdinal(s.Substring(sOffset), ".Exists("))
		{ //For List
			int openParenIndex = OrdinalStringExtensions.IndexOfChar(s, '(', sOffset);
			int closeParenIndex = OrdinalStringExtensions.IndexOfChar(s, ')', sOffset);
			string arg = StringFunctions.GetBracketContents(s, openParenIndex, BracketType.Round).Trim();
			if (arg.Length > 0 && StringFunctions.SplitOutsideNesting(arg, ',').Length == 1)
			{
				StringFunctions.ReplaceRange(ref s, sourceListStart, 1 + closeParenIndex - sourceListStart, "std::find_if(" + objName + ".begin(), " + objName + ".end(), " + arg + ") != " + objName + ".end()");
				sourceListStart = s.Length - 1;
				sOffset = s.Length;
			}
			return true;
		}
		// TrueForAll(pred) counts matches with std::count_if and compares the count with size(),
		// so the test holds exactly when every element is counted; an empty list gives 0 == 0,
		// which is true.
		if (sOffset < s.Length && OrdinalStringExtensions.StartsWithOrdinal(s.Substring(sOffset), ".TrueForAll("))
		{ //For List
			int openParenIndex = OrdinalStringExtensions.IndexOfChar(s, '(', sOffset);
			int closeParenIndex = OrdinalStringExtensions.IndexOfChar(s, ')', sOffset);
			string arg = StringFunctions.GetBracketContents(s, openParenIndex, BracketType.Round).Trim();
			if (arg.Length > 0 && StringFunctions.SplitOutsideNesting(arg, ',').Length == 1)
			{
				StringFunctions.ReplaceRange(ref s, sourceListStart, 1 + closeParenIndex - sourceListStart, "std::count_if(" + objName + ".begin(), " + objName + ".end(), " + arg + ") == " + objName + ".size()");
				sourceListStart = s.Length - 1;
				sOffset = s.Length;
			}
			return true;
		}

		return false;
	}
	/// <summary>
	/// A set's Add becomes insert; every other member goes through the shared collection rewrites,
	/// whose result is not used here.
	/// </summary>
	internal static void ConvertSetMember(ref string s, string objName, ref int sourceListStart, ref int sOffset)
	{
		if (Functions.ReplaceMemberName(ref s, sOffset, "Add", "insert"))
		{
			return;
		}
		ConvertCommonCollectionMember(ref s, objName, ref sourceListStart, ref sOffset);
	}
	/// <summary>
	/// Add is tried right after the null comparison, so "list.Add(x)" becomes "list.push_back(x)"
	/// before any other rewrite can see it.
	/// </summary>
	internal static void ConvertListMember(ref string s, string objName, ref int sourceListStart, ref int sOffset)
	{
		if (FrameworkConversionMethods.ConvertNullComparison(ref s, sOffset, false))
		{
			return;
		}

		if (Functions.ReplaceMemberName(ref s, sOffset, "Add", "push_back"))
		{
			return;
		}

		// Removing the last element is the one RemoveAt form converted: "obj.Count-1" is first
		// respaced to "obj.Count - 1" across the whole line so one pattern covers both spellings,
		// then "list.RemoveAt(list.Count - 1)" becomes "list.pop_back()". Other RemoveAt calls
		// fall through to the later checks.
		if (sOffset < s.Length && OrdinalStringExtensions.StartsWithOrdinal(s.Substring(sOffset), ".RemoveAt("))
		{ //For List and LinkedList
			StringFunctions.ReplaceOutsideLiterals(ref s, objName + ".Count-1", objName + ".Count - 1");

			if (Functions.ReplaceMemberName(ref s, sOffset, "RemoveAt(" + objName + ".Count - 1)", "pop_back()"))
			{
				return;
			}
			// For VB source a second pattern is tried in which each '[' and ']' of the object name
			// is turned into '(' and ')', so an object named "a[0]" also matches the text
			// "RemoveAt(a(0).Count - 1)".
			if (CSharpSource.SourceCodeType == CodeLanguage.VBCode && Functions.ReplaceMemberName(ref s, sOffset, "RemoveAt(" + objName.Replace("[", "(").Replace("]", ")") + ".Count - 1)", "pop_back()"))
			{
				return;
			}
		}

		StringFunctions.ReplaceOutsideLiterals(ref s, objName + " [", objName + "["); //In case someone puts a space between the List name and open square bracket.

		// Capacity is renamed at sOffset + 1, the character after the '.', with an empty string
		// passed as the third argument of ReplacePropertyAtPosition.
		if (sOffset < s.Length && OrdinalStringExtensions.StartsWithOrdinal(s.Substring(sOffset), ".Capacity"))
		{
			Functions.ReplacePropertyAtPosition(ref s, "Capacity", "", "capacity", sOffset + 1);
			return;
		}

		ConvertCommonCollectionMember(ref s, objName, ref sourceListStart, ref sOffset);
	}
	/// <summary>
	/// Linked-list members map onto std::list: AddLast and AddFirst to push_back and push_front,
	/// RemoveLast() and RemoveFirst() to pop_back() and pop_front(), Last.Value and First.Value to
	/// back() and front(). These are tried before the plain Remove-to-remove rename, and each
	/// success returns.
	/// </summary>
	internal static void ConvertLinkedListMember(ref string s, string objName, ref int sourceListStart, ref int sOffset)
	{
		if (FrameworkConversionMethods.ConvertNullComparison(ref s, sOffset, false))
		{
			return;
		}
		if (Functions.ReplaceMemberName(ref s, sOffset, "AddLast", "push_back"))
		{
			return;
		}
		if (Functions.ReplaceMemberName(ref s, sOffset, "AddFirst", "push_front"))
		{
			return;
		}
		if (Functions.ReplaceMemberName(ref s, sOffset, "RemoveLast()", "pop_back()"))
		{
			return;
		}
		if (Functions.ReplaceMemberName(ref s, sOffset, "RemoveFirst()", "pop_front()"))
		{
			return;
		}
		if (Functions.ReplaceMemberName(ref s, sOffset, "Last.Value", "back()"))
		{
			return;
		}
		if (Functions.ReplaceMemberName(ref s, sOffset, "First.Value", "front()"))
		{
			return;
		}
		if (Functions.ReplaceMemberName(ref s, sOffset, "Remove", "remove"))
		{
			return;
		}

		ConvertCommonCollectionMember(ref s, objName, ref sourceListStart, ref sOffset);
	}
	/// <summary>
	/// Queue members: Enqueue becomes push, Dequeue() becomes pop() and Peek() becomes front();
	/// anything else uses the shared collection rewrites.
	/// </summary>
	internal static void ConvertQueueMember(ref string s, string objName, ref int sourceListStart, ref int sOffset)
	{
		if (FrameworkConversionMethods.ConvertNullComparison(ref s, sOffset, false))
		{
			return;
		}

		if (Functions.ReplaceMemberName(ref s, sOffset, "Enqueue", "push"))
		{
			return;
		}
		if (Functions.ReplaceMemberName(ref s, sOffset, "Dequeue()", "pop()"))
		{
			return;
		}
		if (Functions.ReplaceMemberName(ref s, sOffset, "Peek()", "front()"))
		{
			return;
		}

		ConvertCommonCollectionMember(ref s, objName, ref sourceListStart, ref sOffset);
	}
	/// <summary>
	/// Stack members: Push and Pop() only change case, and Peek() becomes top(), the std::stack
	/// name for the most recently pushed element.
	/// </summary>
	internal static void ConvertStackMember(ref string s, string objName, ref int sourceListStart, ref int sOffset)
	{
		if (FrameworkConversionMethods.ConvertNullComparison(ref s, sOffset, false))
		{
			return;
		}

		if (Functions.ReplaceMemberName(ref s, sOffset, "Push", "push"))
		{
			return;
		}
		if (Functions.ReplaceMemberName(ref s, sOffset, "Pop()", "pop()"))
		{
			return;
		}
		if (Functions.ReplaceMemberName(ref s, sOffset, "Peek()", "top()"))
		{
			return;
		}

		ConvertCommonCollectionMember(ref s, objName, ref sourceListStart, ref sOffset);
	}
	/// <summary>
	/// Rewrites uses of an enumerator variable as an iterator. Three cases are handled in order: a
	/// ".Current" access, a ".MoveNext()" call, and any other use of the name. enumeratorTypeName
	/// carries the container name between calls: it is set when a line assigns "x.begin()" or
	/// "x.GetEnumerator()" to the enumerator, and read when a later MoveNext is turned into a
	/// comparison with x.end(). Inserting text before sOffset moves sourceListStart and sOffset
	/// along with it.
	/// </summary>
	internal static void ConvertEnumeratorMember(ref string s, string objName, CollectionKind objectType, ref string enumeratorTypeName, ref int sourceListStart, ref int sOffset, bool fullPointerSetting)
	{
		// avoidPointers holds when the caller's setting and ConvertToRangeForLoops are both on;
		// the enumerator is then used as an element value, so no '*' is inserted and ->first and
		// ->second become .first and .second.
		bool avoidPointers = fullPointerSetting && ConverterSettings.ConvertToRangeForLoops;

		if (sOffset < s.Length && OrdinalStringExtensions.StartsWithOrdinal(s.Substring(sOffset), ".Current"))
		{ //a foreach loop (as opposed to a ++ loop), or Dictionary enumerator
			// A member access through Current, e.g. "e.Current.Name", loses ".Current" and the
			// name is joined to a marker chosen by collection kind:
			// "eDorbevoEnumeratorListItem.Name" for a generic list, or for a dictionary ".Key" and
			// ".Value" replaced to give "eDorbevoEnumeratorKey" and "eDorbevoEnumeratorValue".
			// Other kinds are left as "e.Name".
			if (OrdinalStringExtensions.StartsWithOrdinal(s.Substring(sOffset), ".Current."))
			{
				s = s.Remove(sOffset, ".Current".Length);

				if (objectType == CollectionKind.GenericList)
				{
					s = s.Insert(sOffset, "DorbevoEnumeratorListItem");
				}
				else if (objectType == CollectionKind.DictionaryType)
				{
					if (StringFunctions.StartsWithText(s.Substring(sOffset), ".Key", false))
					{
                        StringFunctions.ReplaceRange(ref s, sOffset, ".Key".Length, "DorbevoEnumeratorKey");
					}
					else if (StringFunctions.StartsWithText(s.Substring(sOffset), ".Value", false))
					{
                        StringFunctions.ReplaceRange(ref s, sOffset, ".Value".Length, "DorbevoEnumeratorValue");
					}
				}
			}
			else if (!avoidPointers)
			{
				//The enumerator is a pointer, so remove ".Current" and add '*' before the enumerator name
				s = s.Remove(sOffset, ".Current".Length);
				// Example: "x = e.Current;" becomes "x = *e;". With avoidPointers this branch is
				// skipped and ".Current" stays in the line.
				s = s.Insert(sourceListStart, "*");
				sourceListStart += 1; //to adjust for the Insert() just performed
				sOffset += 1; //to move past the just-inserted '*'
			}
			return;
		}
		else if (sOffset < s.Length && OrdinalStringExtensions.StartsWithOrdinal(s.Substring(sOffset), ".MoveNext()"))
		{
			// MoveNext has four targets chosen by the shape of the line, all relying on
			// enumeratorTypeName holding the container name. The ReplaceRange calls cover the
			// object name plus ".MoveNext()" counted from sourceListStart, so the call must be
			// written with no space between the name and the dot.
			string line = s.Trim();
			//We can unquestionably replace the ".MoveNext()" call with a ++ code:
			if (line.TrimEnd(';') == objName + ".MoveNext()")
			{
				// A statement that is only the call, e.g. "e.MoveNext();", becomes "e++;" with its
				// indentation kept.
				s = StringFunctions.GetLeadingWhitespace(s) + objName + "++;";
			}
			else if (StringFunctions.StartsWithText(s.TrimStart(new char[0]), CSharpKeywords.For, false, CSharpSource.TargetCodeType != CodeLanguage.VBCode) && OrdinalStringExtensions.EndsWithOrdinal(s.Replace(" ", ""), objName.Replace(" ", "") + ".MoveNext();)"))
			{ //We can unquestionably replace the "while(enumerator.MoveNext())" code with a for loop that iterates through the whole thing:
                // In a for header ending "e.MoveNext();)" the call becomes the loop test with the
                // increment after it, and then the header's last ';' is removed: with
                // enumeratorTypeName "list", "for (; e.MoveNext();)" becomes "for (; e !=
                // list.end(); ++e)".
                StringFunctions.ReplaceRange(ref s, sourceListStart, objName.Length + ".MoveNext()".Length, objName + " != " + enumeratorTypeName + ".end(); ++" + objName);
				int lastSemicolonIndex = OrdinalStringExtensions.LastIndexOfChar(s, ';');
				s = s.Remove(lastSemicolonIndex, 1);
			}
			else if (StringFunctions.StartsWithText(s.TrimStart(new char[0]), CSharpKeywords.While, false, CSharpSource.TargetCodeType != CodeLanguage.VBCode))
			{ //We can unquestionably replace the "do" and "while(enumerator.MoveNext())" code with a for loop that iterates through the whole thing:
                // In a while header only the test is rewritten: "while (e.MoveNext())" becomes
                // "while (e != list.end())".
                StringFunctions.ReplaceRange(ref s, sourceListStart, objName.Length + ".MoveNext()".Length, objName + " != " + enumeratorTypeName + ".end()");
			}
			else
			{
                // Anywhere else, such as an if condition, the iterator is advanced and compared in
                // one expression: "e++ != list.end()".
                StringFunctions.ReplaceRange(ref s, sourceListStart, objName.Length + ".MoveNext()".Length, objName + "++ != " + enumeratorTypeName + ".end()");
			}
			return;
		}
		else
		{
			//We don't have to change the line if it is a declaration (like "while" statement)
			if (!StringFunctions.StartsWithText(s.TrimStart(new char[0]), CSharpKeywords.For, false, CSharpSource.TargetCodeType != CodeLanguage.VBCode) && !StringFunctions.StartsWithText(s.TrimStart(new char[0]), CSharpKeywords.While, false, CSharpSource.TargetCodeType != CodeLanguage.VBCode))
			{

				// Other uses are left alone on for and while header lines. For a dictionary
				// enumerator ".Key" becomes "->first" and ".Value" becomes "->second", so "k =
				// e.Key;" gives "k = e->first;"; enumerators over a dictionary's key or value
				// collection get "->first" or "->second" inserted right after the name.
				if (objectType == CollectionKind.DictionaryType && StringFunctions.StartsWithText(s.Substring(sOffset), ".Key", false))
				{
                    StringFunctions.ReplaceRange(ref s, sOffset, ".Key".Length, "->first");
				}
				else if (objectType == CollectionKind.DictionaryType && StringFunctions.StartsWithText(s.Substring(sOffset), ".Value", false))
				{
                    StringFunctions.ReplaceRange(ref s, sOffset, ".Value".Length, "->second");
				}
				else if (objectType == CollectionKind.DictionaryKeyCollectionType)
				{
					s = s.Insert(sOffset, "->first");
				}
				else if (objectType == CollectionKind.DictionaryValueCollectionType)
				{
					s = s.Insert(sOffset, "->second");
				}
				else if (!avoidPointers)
				{
					//We need a pointer (*) before the object unless one already exists
					bool needsPointer = false;
					bool replaceDotWithTwoParenAndDot = false;
					if (sOffset < s.Length)
					{
						char charAtSOffset = StringFunctions.NextNonWhitespaceChar(s, sOffset);
						if (charAtSOffset == '.')
						{
							replaceDotWithTwoParenAndDot = true;
							needsPointer = true;
						}
						else if (charAtSOffset == '-' || charAtSOffset == ':' || charAtSOffset == '(' || charAtSOffset == '[')
						{
							needsPointer = true;
						}
					}
					if (sourceListStart > 0 && !needsPointer)
					{
						char charPrecedingSourceListStart = StringFunctions.PreviousNonWhitespaceChar(s, sourceListStart - 1);
						if (charPrecedingSourceListStart == '=' || charPrecedingSourceListStart == '(' || charPrecedingSourceListStart == '[' || charPrecedingSourceListStart == ',' || charPrecedingSourceListStart == '+' || charPrecedingSourceListStart == '-' || charPrecedingSourceListStart == '*' || charPrecedingSourceListStart == '\\' || charPrecedingSourceListStart == '<' || charPrecedingSourceListStart == '>')
						{
							needsPointer = true;
						}
					}
					if (needsPointer)
					{
						// Trace: "n = e.Length;" with sourceListStart 4 and sOffset 5 becomes "n =
						// (*e).Length;", and both positions grow by 2 so sourceListStart still
						// points at 'e'. If whitespace separates the name from the '.', s[sOffset]
						// is not '.' and only a '*' is inserted.
						if (replaceDotWithTwoParenAndDot && s[sOffset] == '.')
						{  //add parentheses around the dereferenced object, e.g. (*item).Length instead of *item.Length
							s = s.Remove(sOffset, 1);
							s = s.Insert(sOffset, ").");
							s = s.Insert(sourceListStart, "(*");
							sourceListStart += 2;
							sOffset += 2;
						}
						else
						{
							s = s.Insert(sourceListStart, "*");
							sourceListStart += 1; //to adjust for the Insert() just performed
							sOffset += 1; //to account for the inserted '*'
						}
					}
				}

				if (avoidPointers)
				{
                    // With avoidPointers every "e->first" and "e->second" on the line, including
                    // those just produced for Key and Value, becomes a member access on a pair
                    // value.
                    StringFunctions.ReplaceUnqualified(ref s, objName + "->first", objName + ".first");
                    StringFunctions.ReplaceUnqualified(ref s, objName + "->second", objName + ".second");
				}
			}
		}
		//detect the case of: fooIterator++;
		CodeLineHelper.AddAssignmentSpacing(ref s, objName);

		// After AddAssignmentSpacing has run on the name, a " = " right after it marks an
		// assignment: "e = list.begin();" sets enumeratorTypeName to "list", and "e =
		// m.GetEnumerator();" sets it to "m", dropping the text after the last '.'. The line
		// itself is not changed here.
		if (sOffset < s.Length && OrdinalStringExtensions.StartsWithOrdinal(s.Substring(sOffset), " = "))
		{//detect the case of: iterator = foo.begin();
			int beginIndex = sOffset + " = ".Length;
			string newEnumeratorTypeName = StringFunctions.FirstQualifiedIdentifier(s.Substring(beginIndex));
			if (newEnumeratorTypeName.Length > 0)
			{
				if (OrdinalStringExtensions.EndsWithOrdinal(newEnumeratorTypeName, ".GetEnumerator") || OrdinalStringExtensions.EndsWithOrdinal(newEnumeratorTypeName, ".begin"))
				{ //GetEnumerator is for dictionaries, begin is for other containers
					int periodIndex = OrdinalStringExtensions.LastIndexOfChar(newEnumeratorTypeName, '.');
					enumeratorTypeName = newEnumeratorTypeName.Substring(0, periodIndex);
				}
			}
		}
	}
	/// <summary>
	/// Indexer calls on this become explicit operator calls: "this[i]" becomes
	/// "this-&gt;operator[](i)". When dclTypeName is given, "Foo::default[i]", with the type's '.'
	/// written as "::", becomes "Foo::operator[](i)". An unmatched '[' ends the whole method,
	/// leaving later occurrences as they are.
	/// </summary>
	internal static void ConvertIndexerCalls(ref string s, string dclTypeName)
	{
		int bracketIndex = -1;
		while ((bracketIndex = StringFunctions.IndexOfOutsideLiterals(s, "this[", bracketIndex + 1)) > -1)
		{
			int openIndex = OrdinalStringExtensions.IndexOfChar(s, '[', bracketIndex);
			int closeIndex = StringFunctions.FindClosingBracket(s, openIndex, BracketType.Square);
			if (closeIndex == -1)
			{
				return;
			}
			string tempVarName = StringFunctions.GetBracketContents(s, openIndex, closeIndex).Trim();
			StringFunctions.ReplaceRange(ref s, openIndex, 1 + closeIndex - openIndex, "->operator[](" + tempVarName + ")");
		}
		if (dclTypeName.Length > 0)
		{
			bracketIndex = -1;
			while ((bracketIndex = StringFunctions.IndexOfOutsideLiterals(s, dclTypeName.Replace(".", "::") + "::default[", bracketIndex + 1)) > -1)
			{
				int openIndex = OrdinalStringExtensions.IndexOfChar(s, '[', bracketIndex);
				int closeIndex = StringFunctions.FindClosingBracket(s, openIndex, BracketType.Square);
				if (closeIndex == -1)
				{
					return;
				}
				string tempVarName = StringFunctions.GetBracketContents(s, openIndex, closeIndex).Trim();
				int sColonIndex = OrdinalStringExtensions.LastIndexOfOrdinal(s, "::", openIndex);
				StringFunctions.ReplaceRange(ref s, sColonIndex, 1 + closeIndex - sColonIndex, "::operator[](" + tempVarName + ")");
			}
		}
	}

	/// <summary>
	/// Counter behind generated array names; it grows across calls and files until
	/// ResetTempVectorCount sets it back to 0.
	/// </summary>
	private static int tempVectorCount = 0;

	/// <summary>
	/// Reading this property consumes a name: the first read gives "tempVector", the next
	/// "tempVector2", then "tempVector3", so it must be read once per generated array.
	/// </summary>
	private static string NextTempVectorName
	{
		get
		{
			tempVectorCount++;
			return "tempVector" + (tempVectorCount > 1 ? tempVectorCount.ToString() : "");
		}
	}
	/// <summary>
	/// After this call the next read gives "tempVector" again, so names produced before the reset
	/// can be produced a second time.
	/// </summary>
	internal static void ResetTempVectorCount()
	{
		tempVectorCount = 0;
	}

	/// <summary>
	/// Rewrites collection initializers. With UseBraceInitializersForCollections it strips the "new
	/// Type&lt;...&gt;" text in front of a brace list so only the list remains. Otherwise each
	/// std::vector initialized from a brace list is rebuilt from a const temporary array whose
	/// declaration is appended to variables. variablesUsed becomes true only when makeTempVariable
	/// asked for an opening "{" line to be written into variables before the first temporary;
	/// temporaries appended without it leave the flag false.
	/// </summary>
	internal static void ConvertArrayInitializers(ref string s, System.Text.StringBuilder variables, bool makeTempVariable, string lead, out bool variablesUsed)
	{
		variablesUsed = false;

		if (ConverterSettings.UseBraceInitializersForCollections) //C++/CLI code
		{
			// The scan walks '}' characters from the end of the line towards the start, so cutting
			// text in front of one brace does not move the braces still to visit; after a cut the
			// scan resumes at the cut point.
			int closeCurlyBraceIndex = s.Length;
			while ((closeCurlyBraceIndex = StringFunctions.LastIndexOfOutsideLiterals(s, '}', closeCurlyBraceIndex - 1)) > 0)
			{
				int openCurlyBraceIndex = StringFunctions.FindOpeningBracket(s, closeCurlyBraceIndex, BracketType.Curly);
				if (openCurlyBraceIndex > 0)
				{
					char charPrecedingCurlyBrace = StringFunctions.PreviousNonWhitespaceChar(s, openCurlyBraceIndex - 1);
					bool braceInBrackets = false;
					int arrayNewIndex;

					// arrayNewIndex marks where to look backwards for the '>' that closes a
					// generic type. After ')' it is the position before the matching '('; after
					// "[]" with a ')' right behind the '}', it is before the '(' enclosing the
					// whole expression; otherwise it is just before the '{'. The ']' case needs
					// the brackets to be empty, so "new T[3]{...}" is skipped.
					if (charPrecedingCurlyBrace == ')') //code is (new string[]) {...}
					{
						int openParenIndex = OrdinalStringExtensions.LastIndexOfChar(s, ')', openCurlyBraceIndex - 1);
						int closeParenIndex = StringFunctions.FindOpeningBracket(s, openParenIndex, BracketType.Round);
						if (closeParenIndex == -1)
						{
							return;
						}
						arrayNewIndex = closeParenIndex - 1;
					}
					else if (charPrecedingCurlyBrace == ']' && closeCurlyBraceIndex + 1 < s.Length && s[closeCurlyBraceIndex + 1] == ')') //code is (new string[]{...})
					{
						int openSquareIndex = OrdinalStringExtensions.LastIndexOfChar(s, ']', openCurlyBraceIndex - 1);
						if (s[openSquareIndex - 1] != '[')
						{
							continue;
						}
						int closeParenIndex = StringFunctions.FindOpeningBracket(s, closeCurlyBraceIndex + 1, BracketType.Round);
						if (closeParenIndex == -1)
						{
							return;
						}
						arrayNewIndex = closeParenIndex - 1;
						braceInBrackets = true;
					}
					else
					{
						arrayNewIndex = openCurlyBraceIndex - 1;
					}
					// Text is cut only when a generic type precedes. Example: "v = new Foo<int>{1,
					// 2};" loses "new Foo<int>" and becomes "v = {1, 2};"; without a "new" the cut
					// starts at the type name. When the brace sat inside parentheses, the ')'
					// after the '}' is removed first, while its index is still valid, and only
					// then is the front cut.
					if (StringFunctions.PreviousNonWhitespaceChar(s, arrayNewIndex) == '>')
					{
						int closeAngleIndex = OrdinalStringExtensions.LastIndexOfChar(s, '>', arrayNewIndex);
						int openAngleIndex = StringFunctions.FindOpeningBracket(s, closeAngleIndex, BracketType.Angle);
						if (openAngleIndex == -1)
						{
							return;
						}
						string typeName = StringFunctions.LastQualifiedIdentifier(s.Substring(0, openAngleIndex));
						int typeNameIndex = OrdinalStringExtensions.LastIndexOfOrdinal(s, typeName, openAngleIndex);
						int newIndex;
						if (StringFunctions.EndsWithText(s.Substring(0, typeNameIndex).TrimEnd(new char[0]), "new", false))
						{
							newIndex = OrdinalStringExtensions.LastIndexOfOrdinal(s, "new", typeNameIndex);
						}
						else
						{
							newIndex = typeNameIndex;
						}
						if (braceInBrackets)
						{ //remove close parenthesis after the initialization
							s = s.Remove(closeCurlyBraceIndex + 1, 1);
						}
						s = s.Remove(newIndex, openCurlyBraceIndex - newIndex);
						closeCurlyBraceIndex = newIndex;
					}
				}
			}
		}
		else
		{ //C++ or C++/CX code
			// Forward scan over '{' characters from index 1; each candidate's matching '}' must
			// exist or the method returns. The character before the '{' selects one of three
			// recognized shapes.
			int openCurlyBraceIndex = 0;
			while ((openCurlyBraceIndex = StringFunctions.IndexOfOutsideLiterals(s, '{', openCurlyBraceIndex + 1)) > 0)
			{
				int closeCurlyBraceIndex = StringFunctions.FindClosingBracket(s, openCurlyBraceIndex, BracketType.Curly);
				if (closeCurlyBraceIndex == -1)
				{
					return;
				}
				bool isArrayCode = false;
				int firstArrayBracketIndex = -1;
				int secondArrayBracketIndex = -1;
				int arrayStartIndex = -1;
				int arrayEndIndex = -1;
				char charBeforeOpenCurly = StringFunctions.PreviousNonWhitespaceChar(s, openCurlyBraceIndex - 1);
				// '=' shape: "std::vector<T> name = {...}" where the line starts with
				// "std::vector<" and the '=' is not inside parentheses; only the brace list is
				// replaced. Example with makeTempVariable off: "std::vector<int> v = {1, 2};"
				// appends the declaration of a const int array tempVector holding {1, 2} to
				// variables and becomes "std::vector<int> v = std::vector<int>(tempVector,
				// tempVector + sizeof(tempVector) / sizeof(tempVector[0]));".
				if (charBeforeOpenCurly == '=')
				{
					int equalsSignIndex = OrdinalStringExtensions.LastIndexOfChar(s, '=', openCurlyBraceIndex - 1);
					if (!StringFunctions.IsInsideBrackets(s, equalsSignIndex, BracketType.Round) && OrdinalStringExtensions.StartsWithOrdinal(s.TrimStart(new char[0]), "std::vector<"))
					{ //then it is {...}; preceded by std::vector<...> name = (not within parentheses)
						firstArrayBracketIndex = OrdinalStringExtensions.IndexOfChar(s, '<');
						secondArrayBracketIndex = StringFunctions.FindGenericClose(s, firstArrayBracketIndex);
						arrayStartIndex = openCurlyBraceIndex;
						arrayEndIndex = closeCurlyBraceIndex;
						isArrayCode = true;
					}
				}
				else if (charBeforeOpenCurly == '>')
				{
					// '>' shape: "std::vector<T>{...}" is replaced from "std::vector" through the
					// '}'. If it is itself wrapped as "std::vector<T>(std::vector<T>{...})", the
					// older format, the range runs from the outer "std::vector" through the
					// closing ')'.
					secondArrayBracketIndex = OrdinalStringExtensions.LastIndexOfChar(s, '>', openCurlyBraceIndex - 1);
					firstArrayBracketIndex = StringFunctions.FindOpeningBracket(s, secondArrayBracketIndex, BracketType.Angle);
					if (firstArrayBracketIndex == -1)
					{
						return;
					}
					if (OrdinalStringExtensions.EndsWithOrdinal(s.Substring(0, firstArrayBracketIndex).TrimEnd(new char[0]), "std::vector"))
					{ //then it is {...}; preceded by std::vector<...> or (std::vector<...>)
						int parenVectorIndex = OrdinalStringExtensions.LastIndexOfOrdinal(s, "std::vector", firstArrayBracketIndex);
						bool usingOldFormat = false;
						if (parenVectorIndex > 0 && StringFunctions.PreviousNonWhitespaceChar(s, parenVectorIndex - 1) == '(')
						{
							int openRoundIndex = OrdinalStringExtensions.LastIndexOfChar(s, '(', parenVectorIndex - 1);
							if (StringFunctions.PreviousNonWhitespaceChar(s, openRoundIndex - 1) == '>')
							{
								int closeAngleIndex = OrdinalStringExtensions.LastIndexOfChar(s, '>', openRoundIndex - 1);
								int openAngleIndex = StringFunctions.FindOpeningBracket(s, closeAngleIndex, BracketType.Angle);
								if (openAngleIndex == -1)
								{
									return;
								}
								if (OrdinalStringExtensions.EndsWithOrdinal(s.Substring(0, openAngleIndex).TrimEnd(new char[0]), "std::vector"))
								{
									int closeRoundIndex = StringFunctions.FindClosingBracket(s, openRoundIndex, BracketType.Round);
									if (closeRoundIndex == -1)
									{
										return;
									}
									arrayStartIndex = OrdinalStringExtensions.LastIndexOfOrdinal(s, "std::vector", openAngleIndex);
									arrayEndIndex = closeRoundIndex;
									usingOldFormat = true;
								}
							}
						}
						if (!usingOldFormat)
						{
							arrayStartIndex = parenVectorIndex;
							arrayEndIndex = closeCurlyBraceIndex;
						}
						isArrayCode = true;
					}
				}
				else if (charBeforeOpenCurly == ']')
				{
					// ']' shape, considered only when the line contains "std::vector" somewhere:
					// it walks back over a chain of square brackets and an optional generic
					// argument list to the identifier in front, which must follow "new", which
					// must follow a '(' preceded by "std::vector<...>". That is
					// "std::vector<T>(new X[]{...})", replaced from the outer "std::vector"
					// through the ')' matching that '('.
					if (OrdinalStringExtensions.IndexOfOrdinal(s, "std::vector") == -1)
					{
						return;
					}
					int closeSquareIndex = OrdinalStringExtensions.LastIndexOfChar(s, ']', openCurlyBraceIndex - 1);
					int openSquareIndex = StringFunctions.FindStartOfBracketChain(s, closeSquareIndex, BracketType.Square);
					if (openSquareIndex == -1)
					{
						return;
					}
					int precedingListDllIndex;
					int closeAngleIndex;
					int openAngleIndex;
					if (StringFunctions.PreviousNonWhitespaceChar(s, openSquareIndex - 1) == '>')
					{
						closeAngleIndex = OrdinalStringExtensions.LastIndexOfChar(s, '>', openSquareIndex - 1);
						openAngleIndex = StringFunctions.FindStartOfBracketChain(s, closeAngleIndex, BracketType.Angle);
						if (openAngleIndex == -1)
						{
							return;
						}
						precedingListDllIndex = openAngleIndex;
					}
					else
					{
						precedingListDllIndex = openSquareIndex;
					}
					string dllName = StringFunctions.LastQualifiedIdentifier(s.Substring(0, precedingListDllIndex));
					if (dllName.Length > 0)
					{
						int newIndex = OrdinalStringExtensions.LastIndexOfOrdinal(s, dllName, precedingListDllIndex);
						if (OrdinalStringExtensions.EndsWithOrdinal(s.Substring(0, newIndex).TrimEnd(new char[0]), "new"))
						{
							int vectorIndex = OrdinalStringExtensions.LastIndexOfOrdinal(s, "new", newIndex);
							if (StringFunctions.PreviousNonWhitespaceChar(s, vectorIndex - 1) == '(') //then it is new (std::vector<...>{...}); preceded by new (std::vector<...>
							{
								int closeRoundIndex = OrdinalStringExtensions.LastIndexOfChar(s, '(', vectorIndex - 1);
								if (StringFunctions.PreviousNonWhitespaceChar(s, closeRoundIndex - 1) == '>')
								{
									secondArrayBracketIndex = OrdinalStringExtensions.LastIndexOfChar(s, '>', closeRoundIndex - 1);
									firstArrayBracketIndex = StringFunctions.FindOpeningBracket(s, secondArrayBracketIndex, BracketType.Angle);
									if (OrdinalStringExtensions.EndsWithOrdinal(s.Substring(0, firstArrayBracketIndex).TrimEnd(new char[0]), "std::vector"))
									{ //then it is {...}; preceded by (std::vector<...>)
										arrayStartIndex = OrdinalStringExtensions.LastIndexOfOrdinal(s, "std::vector", firstArrayBracketIndex);
										arrayEndIndex = StringFunctions.FindClosingBracket(s, closeRoundIndex, BracketType.Round);
										isArrayCode = true;
									}
								}
							}
						}
					}
				}

				if (isArrayCode)
				{
					if (makeTempVariable && !variablesUsed)
					{
						// The opening line is written once per call, before the first temporary,
						// indented with lead converted to tabs.
						variables.Append(StringFunctions.NewLine + StringFunctions.ConvertIndentToTabs(lead + "{"));
						variablesUsed = true;
					}
					// The brace list is copied verbatim into the temporary's declaration, and the
					// element type is the trimmed text between the recorded angle brackets.
					string arrayContents = s.Substring(openCurlyBraceIndex, 1 + closeCurlyBraceIndex - openCurlyBraceIndex);
					string type = StringFunctions.GetBracketContents(s, firstArrayBracketIndex, secondArrayBracketIndex).Trim();
					string tempVarName = NextTempVectorName;

					string tempCode = StringFunctions.GetLeadingWhitespace(s) + "const " + type + " " + tempVarName + "[] = " + arrayContents + ";";
					tempCode = StringFunctions.ConvertIndentToTabs(tempCode);
					Formatting.ApplySpacing(ref tempCode);
					variables.Append(StringFunctions.NewLine + tempCode);

					// The sizeof ratio is the array's element count, e.g. 3 for {1, 2, 3}, so the
					// pointer pair passed to the vector constructor spans the whole temporary
					// array.
					StringFunctions.ReplaceRange(ref s, arrayStartIndex, 1 + arrayEndIndex - arrayStartIndex, "std::vector<" + type + ">(" + tempVarName + ", " + tempVarName + " + sizeof(" + tempVarName + ") / sizeof(" + tempVarName + "[0]))");
				}
			}
		}
	}

	/// <summary>
	/// Removes any trailing '*', '&amp;', '^', '%' and spaces from a type, e.g. "Foo ^" to "Foo",
	/// so a reference symbol can be attached to the bare type.
	/// </summary>
	private static string StripIndirection(string t)
	{
		return t.TrimEnd(new char[] {'*', '&', '^', '%', ' '});
	}
	/// <summary>
	/// True when ConvertProperyToConstAndReference is on and the given line has no '*', '^' or '[';
	/// it inspects the whole line passed in, so a pointer or array anywhere on it rules out the
	/// const-reference form.
	/// </summary>
	private static bool UseConstReference(string s)
	{
		return ConverterSettings.ConvertProperyToConstAndReference && OrdinalStringExtensions.IndexOfChar(s, '*') == -1 && OrdinalStringExtensions.IndexOfChar(s, '^') == -1 && OrdinalStringExtensions.IndexOfChar(s, '[') == -1;
	}
	/// <summary>
	/// Rewrites one property-related line and, for declarations, the following lines in sourceCode.
	/// Three shapes are tried in order, each ending the method: an out-of-class getter definition
	/// containing "::get(", an out-of-class setter definition containing "::set(", and an in-class
	/// declaration holding the Property keyword, either on one line ending in '}' or spread over a
	/// block. Lines consumed by the conversion are overwritten with the text "ignore".
	/// </summary>
	internal static void ConvertPropertyDeclaration(ref string s, System.Collections.Generic.List<string> sourceCode, int sourceCodeIndex)
	{
		// Getter definition: "::get" is removed and GetterPrefix is inserted after the previous
		// "::", so "int Foo::Size::get()" becomes "int Foo::Size()" with GetterPrefix placed
		// before "Size".
		int getParenIndex = StringFunctions.IndexOfOutsideLiterals(s, "::get(", 0);
		if (getParenIndex > -1)
		{
			int scopeIndex = OrdinalStringExtensions.LastIndexOfOrdinal(s, "::", getParenIndex - 1);
			if (scopeIndex > -1)
			{
				s = s.Remove(getParenIndex, "::get".Length);
				s = s.Insert(scopeIndex + "::".Length, FrameworkConversionMethods.GetterPrefix); //keyword get becomes get_
				// For the const-reference form the space between return type and class name is
				// replaced by AttachPointerSymbol("&"), after an adjacent indirection symbol is
				// dropped, and "const " goes in front of the trimmed line with its indentation
				// kept.
				if (UseConstReference(s))
				{ //Then prepend 'const' and use '&' for the return type.
					int spaceIndex = OrdinalStringExtensions.LastIndexOfChar(s, ' ', scopeIndex);
					if (spaceIndex > -1)
					{
						char charAfterSpace = s[spaceIndex + 1];
						if (charAfterSpace == '*' || charAfterSpace == '&' || charAfterSpace == '%' || charAfterSpace == '^')
						{
							s = s.Remove(spaceIndex + 1, 1);
						}
						else
						{
							char charBeforeSpace = s[spaceIndex - 1];
							if (charBeforeSpace == '*' || charBeforeSpace == '&' || charBeforeSpace == '%' || charBeforeSpace == '^')
							{
								s = s.Remove(spaceIndex - 1, 1);
							}
						}
						StringFunctions.ReplaceRange(ref s, spaceIndex, 1, CppConversionHelper.AttachPointerSymbol("&"));
						s = StringFunctions.GetLeadingWhitespace(s) + "const " + s.Trim();
					}
				}
				// The " const" suffix here matches the pure virtual getter declaration, which gets
				// the same suffix under MakeGetterMethodsConst.
				if (ConverterSettings.MakeGetterMethodsConst)
				{
					s += " const";
				}
			}
			return;
		}

		// Setter definition: the same renaming with SetterPrefix. Under the const-reference
		// setting, and only when the parameter list has no "const " yet, the space after the first
		// parameter's type becomes the attached '&' and "const " is inserted right after '('.
		int setParenIndex = StringFunctions.IndexOfOutsideLiterals(s, "::set(", 0);
		if (setParenIndex > -1)
		{
			int scopeIndex = OrdinalStringExtensions.LastIndexOfOrdinal(s, "::", setParenIndex - 1);
			if (scopeIndex > -1)
			{
				s = s.Remove(setParenIndex, "::set".Length);
				s = s.Insert(scopeIndex + "::".Length, FrameworkConversionMethods.SetterPrefix); //keyword set becomes set_
				if (UseConstReference(s))
				{ //Then make the value parameter a const reference.
					int openParenIndex = OrdinalStringExtensions.IndexOfChar(s, '(');
					if (openParenIndex > -1)
					{
						char charAfterParen = StringFunctions.NextNonWhitespaceChar(s, openParenIndex + 1);
						// parameterIndex is the first non-whitespace character after '(', found
						// again by searching for that character; the first space after it is taken
						// as the end of the parameter type.
						int parameterIndex = OrdinalStringExtensions.IndexOfChar(s, charAfterParen, openParenIndex + 1);
						int spaceIndex = OrdinalStringExtensions.IndexOfChar(s, ' ', parameterIndex);
						if (spaceIndex > -1 && StringFunctions.IndexOfUnqualified(s, "const ", openParenIndex + 1, false) == -1)
						{
							char charAfterSpace = s[spaceIndex + 1], charBeforeSpace;
							if (charAfterSpace == '*' || charAfterSpace == '&' || charAfterSpace == '%' || charAfterSpace == '^')
							{
								s = s.Remove(spaceIndex + 1, 1);
							}
							else
							{
								charBeforeSpace = s[spaceIndex - 1];
								if (charBeforeSpace == '*' || charBeforeSpace == '&' || charBeforeSpace == '%' || charBeforeSpace == '^')
								{
									s = s.Remove(spaceIndex - 1, 1);
								}
							}
							StringFunctions.ReplaceRange(ref s, spaceIndex, 1, CppConversionHelper.AttachPointerSymbol("&"));
							s = s.Insert(openParenIndex + 1, "const ");
						}
					}
				}
			}
			return;
		}

		// classIndex is the position of the Property keyword; a line without it is not a property
		// declaration and is left alone. hasType is true when the Static keyword appears, and for
		// multi-line properties it makes the rewritten accessor lines carry that keyword too.
		int classIndex = StringFunctions.IndexOfUnqualified(s, CSharpKeywords.Property, 0);
		if (classIndex == -1)
		{
			return;
		}
		bool hasType = StringFunctions.IndexOfUnqualified(s, CSharpKeywords.Static, 0) > -1;
		if (OrdinalStringExtensions.EndsWithChar(s, '}'))
		{ //Then it is a single-line property definition, like: std::wstring status {std::wstring get(){...} void set(std::wstring value){...}}
			// FindOpeningBracket from the last '}' gives the brace that opens the accessor list;
			// the property name is the last identifier before it, and its type is the text between
			// the Property keyword and the name.
			int closeIndex = StringFunctions.FindOpeningBracket(s, s.Length - 1, BracketType.Curly);
			if (closeIndex > -1)
			{
				string tempProperty = s.Substring(0, closeIndex).TrimEnd(new char[0]);
				string tempName = StringFunctions.LastIdentifier(tempProperty);
				int propIndex = OrdinalStringExtensions.LastIndexOfOrdinal(tempProperty, tempName);
				int beginTypeDeclarationIndex = classIndex + CSharpKeywords.Property.Length;
				string tempTypeName = s.Substring(0, propIndex).Substring(beginTypeDeclarationIndex).Trim();
				string potentialPointerTypeName = StripIndirection(tempTypeName);
				int targetCppIndex = sourceCodeIndex;

				// Pure virtual accessor declarations are inserted into sourceCode right after the
				// current line, getter first and then setter; targetCppIndex grows by one per
				// insert so that order holds.
				bool isGetMethodDefined = StringFunctions.IndexOfUnqualified(s, "get(", 0) > -1;
				if (isGetMethodDefined)
				{
					targetCppIndex += 1;
					if (UseConstReference(s))
					{
						sourceCode.Insert(targetCppIndex, StringFunctions.GetLeadingWhitespace(s) + CSharpKeywords.Virtual + " const " + potentialPointerTypeName + CppConversionHelper.AttachPointerSymbol("&") + FrameworkConversionMethods.GetterPrefix + tempName + "()" + (ConverterSettings.MakeGetterMethodsConst ? " const" : "") + " = 0;");
					}
					else
					{
						sourceCode.Insert(targetCppIndex, StringFunctions.GetLeadingWhitespace(s) + CSharpKeywords.Virtual + " " + tempTypeName + " " + FrameworkConversionMethods.GetterPrefix + tempName + "()" + (ConverterSettings.MakeGetterMethodsConst ? " const" : "") + " = 0;");
					}
				}

				// The setter is detected by the exact text "void set(", so a spacing variant such
				// as "void set (" is not found.
				bool isSetMethodDefined = s.Contains("void set(");
				if (isSetMethodDefined)
				{
					targetCppIndex += 1;
					if (UseConstReference(s))
					{
						if (ConverterSettings.KeepPureVirtualParameterNames)
						{
							sourceCode.Insert(targetCppIndex, StringFunctions.GetLeadingWhitespace(s) + CSharpKeywords.Virtual + " " + CSharpKeywords.Void + " " + FrameworkConversionMethods.SetterPrefix + tempName + "(const " + potentialPointerTypeName + CppConversionHelper.AttachPointerSymbol("&") + CSharpKeywords.Value + ") = 0;");
						}
						else
						{
							sourceCode.Insert(targetCppIndex, StringFunctions.GetLeadingWhitespace(s) + CSharpKeywords.Virtual + " " + CSharpKeywords.Void + " " + FrameworkConversionMethods.SetterPrefix + tempName + "(const " + potentialPointerTypeName + "&) = 0;");
						}
					}
					else
					{
						// Outside the const-reference form, CheckTypeUsage decides the parameter
						// shape from the type; isWideString marks std::wstring and isString any
						// other std:: type. usePointer adds "const " and useReference swaps the
						// type for the stripped type plus '&'. KeepPureVirtualParameterNames
						// decides whether the Value keyword follows as the parameter name.
						bool isWideString = potentialPointerTypeName == "std::wstring";
						bool isString = !isWideString && OrdinalStringExtensions.StartsWithOrdinal(potentialPointerTypeName, "std::");
						bool usePointer, useReference;
						CppConversionHelper.CheckTypeUsage(tempTypeName, isWideString, isString, false, true, out usePointer, out useReference);
						if (ConverterSettings.KeepPureVirtualParameterNames)
						{
							sourceCode.Insert(targetCppIndex, StringFunctions.GetLeadingWhitespace(s) + CSharpKeywords.Virtual + " " + CSharpKeywords.Void + " " + FrameworkConversionMethods.SetterPrefix + tempName + "(" + (usePointer ? "const " : "") + (useReference ? potentialPointerTypeName + CppConversionHelper.AttachPointerSymbol("&") : tempTypeName) + CSharpKeywords.Value + ") = 0;");
						}
						else
						{
							sourceCode.Insert(targetCppIndex, StringFunctions.GetLeadingWhitespace(s) + CSharpKeywords.Virtual + " " + CSharpKeywords.Void + " " + FrameworkConversionMethods.SetterPrefix + tempName + "(" + (usePointer ? "const " : "") + (useReference ? potentialPointerTypeName + "&" : tempTypeName) + ") = 0;");
						}
					}
				}

				// The declaration line becomes a __declspec(property) member naming the accessors
				// that exist: with both it reads "T __declspec(property(get=G, put=S)) Name;", G
				// and S being the prefixed accessor names, and with only a getter the comma and
				// put part are left out. With the setting off the line becomes "ignore".
				if (ConverterSettings.ConvertDeclspecProperties)
				{ //If a property to member variable conversion is needed, create the __declspec(property) code in the class declaration
					s = StringFunctions.GetLeadingWhitespace(s) + tempTypeName + " __declspec(property(" + (isGetMethodDefined ? "get=" + FrameworkConversionMethods.GetterPrefix + tempName + (isSetMethodDefined ? ", " : "") : "") + (isSetMethodDefined ? "put=" + FrameworkConversionMethods.SetterPrefix + tempName : "") + ")) " + tempName + ";";
				}
				else
				{
					s = "ignore";
				}
			}
			return;
		}

		//Else it is a multi-line property definition
		string propertyName = StringFunctions.LastIdentifier(s);
		// Multi-line form: the name is the last identifier on the declaration line and the type
		// the text between the Property keyword and the name; indirectionType is that type without
		// trailing indirection, used to build reference forms.
		int propertyNameIndex = OrdinalStringExtensions.LastIndexOfOrdinal(s, propertyName);
		int typeStartIndex = classIndex + CSharpKeywords.Property.Length;
		string type = s.Substring(0, propertyNameIndex).Substring(typeStartIndex).Trim();
		string indirectionType = StripIndirection(type); //removes *, &, ^, % at the end of the property type
		bool hasGetter = false;
		int getLineIndex;

		// The getter line is found inside the following block by " get(" or, for handle return
		// types, "^get(". It is rebuilt in steps: the Static keyword in front when hasType, a
		// trailing ';' set aside, "const " in front and the type replaced by its reference form
		// under the const-reference setting, " const" appended under MakeGetterMethodsConst, then
		// ';' restored.
		if (BlockLineHelper.FindLineInBlock(sourceCode, " get(", sourceCodeIndex + 1, false, false, out getLineIndex, "", false) || BlockLineHelper.FindLineInBlock(sourceCode, "^get(", sourceCodeIndex + 1, false, false, out getLineIndex, "", false))
		{
			hasGetter = true;
			string tempString;
			if (hasType) // C++/CLI
			{
				tempString = StringFunctions.GetLeadingWhitespace(sourceCode[getLineIndex]) + CSharpKeywords.Static + " " + sourceCode[getLineIndex].Trim();
			}
			else // C++
			{
				tempString = sourceCode[getLineIndex].TrimEnd(new char[0]);
			}
			bool semiColonFound = OrdinalStringExtensions.EndsWithChar(tempString, ';');
			if (semiColonFound)
			{
				tempString = tempString.TrimEnd(new char[] { ';', ' ' });
			}
			if (UseConstReference(s))
			{
				tempString = StringFunctions.GetLeadingWhitespace(tempString) + "const " + tempString.TrimStart(new char[0]);
				StringFunctions.ReplaceUnqualified(ref tempString, type, indirectionType + CppConversionHelper.AttachPointerSymbol("&"), false, false, true);
				tempString = tempString.Replace(" & ", " &");
			}

			if (ConverterSettings.MakeGetterMethodsConst)
			{
				tempString = tempString + " const";
			}

			if (semiColonFound)
			{
				tempString = tempString + ";";
			}

			// These swaps run after " const" has been appended so qualifiers read in C++ order:
			// "int get() override" plus " const" gives "int get() const override", and "const
			// virtual" becomes "virtual const".
			StringFunctions.ReplaceUnqualified(ref tempString, "override const", "const override", false, false, true);
			StringFunctions.ReplaceUnqualified(ref tempString, "sealed const", "const sealed", false, false, true);
			StringFunctions.ReplaceUnqualified(ref tempString, "const virtual", "virtual const", false, false, true);

			// replace get keyword by get_ + property name
			int keywordIndex = OrdinalStringExtensions.IndexOfOrdinal(tempString, "get(");
			// "get" is replaced by GetterPrefix plus the property name, turning the accessor into
			// a named member function.
			StringFunctions.ReplaceRange(ref tempString, keywordIndex, "get".Length, FrameworkConversionMethods.GetterPrefix + propertyName);

			// The accessor sat one level deeper than the property, so its line and its body are
			// outdented by up to 4 characters: 8 leading spaces leave 4, and 2 leave 0.
			int tempStringLength = StringFunctions.GetLeadingWhitespace(tempString).Length;

			int indentingVar;

			if (tempStringLength >= 4)
			{
				indentingVar = 4;
			}
			else
			{
				indentingVar = tempStringLength;
			}

			StringFunctions.RemoveLeadingSpaces(ref tempString, indentingVar);
			sourceCode[getLineIndex] = tempString;

			// A line not ending in ';' has a body; every line from the body's '{' to its matching
			// '}' is outdented by the same amount as the accessor line.
			if (!OrdinalStringExtensions.EndsWithChar(tempString, ';'))
			{
				int bodyOpenIndex;
				BlockLineHelper.FindLineInBlock(sourceCode, "{", getLineIndex + 1, true, false, out bodyOpenIndex, "", false);
				for (int bodyCloseIndex = BlockLineHelper.FindBlockEnd(sourceCode, bodyOpenIndex), k = bodyOpenIndex; k <= bodyCloseIndex; k++)
				{
					string tempText = sourceCode[k];
					StringFunctions.RemoveLeadingSpaces(ref tempText, indentingVar);
					sourceCode[k] = tempText;
				}
			}
		}

		bool hasSetter = false;
		int setLineIndex;
		// The setter follows the same steps with SetterPrefix. Its const-reference form replaces
		// the type with "const " plus the reference form only when the line has no "const " yet,
		// and the keyword is located through " set(" plus one so the leading space stays.
		if (BlockLineHelper.FindLineInBlock(sourceCode, "void set(", sourceCodeIndex + 1, false, false, out setLineIndex, "", false))
		{
			hasSetter = true;
			string tempString;
			if (hasType)
			{
				tempString = StringFunctions.GetLeadingWhitespace(sourceCode[setLineIndex]) + CSharpKeywords.Static + " " + sourceCode[setLineIndex].Trim();
			}
			else
			{
				tempString = sourceCode[setLineIndex].TrimEnd(new char[0]);
			}

			if (UseConstReference(s) && StringFunctions.IndexOfUnqualified(tempString, "const ", 0) == -1)
			{
				StringFunctions.ReplaceUnqualified(ref tempString, type, "const " + indirectionType + CppConversionHelper.AttachPointerSymbol("&"), false, false, true);
				tempString = tempString.Replace(" & ", " &");
			}

			// replace set keyword by set_ + property name
			int keywordIndex = OrdinalStringExtensions.IndexOfOrdinal(tempString, " set(") + 1;
			StringFunctions.ReplaceRange(ref tempString, keywordIndex, "set".Length, FrameworkConversionMethods.SetterPrefix + propertyName);

			int tempStringLength = StringFunctions.GetLeadingWhitespace(tempString).Length;

			int indentingVar;

			if (tempStringLength >= 4)
			{
				indentingVar = 4;
			}
			else
			{
				indentingVar = tempStringLength;
			}

			StringFunctions.RemoveLeadingSpaces(ref tempString, indentingVar);
			sourceCode[setLineIndex] = tempString;

			if (!OrdinalStringExtensions.EndsWithChar(tempString, ';'))
			{
				int bodyOpenIndex;
				BlockLineHelper.FindLineInBlock(sourceCode, "{", setLineIndex + 1, true, false, out bodyOpenIndex, "", false);
				for (int bodyCloseIndex = BlockLineHelper.FindBlockEnd(sourceCode, bodyOpenIndex), k = bodyOpenIndex; k <= bodyCloseIndex; k++)
				{
					string tempText = sourceCode[k];
					StringFunctions.RemoveLeadingSpaces(ref tempText, indentingVar);
					sourceCode[k] = tempText;
				}
			}
		}

		// The declaration line becomes the __declspec(property) member or "ignore", and the braces
		// of the property block are then overwritten with "ignore" so only the accessor functions
		// remain in the class.
		if (ConverterSettings.ConvertDeclspecProperties)
		{ //If a property to member variable conversion is needed, create the __declspec(property) code in the class declaration
			s = StringFunctions.GetLeadingWhitespace(s) + type + " __declspec(property(" + (hasGetter ? "get=" + FrameworkConversionMethods.GetterPrefix + propertyName + (hasSetter ? ", " : "") : "") + (hasSetter ? "put=" + FrameworkConversionMethods.SetterPrefix + propertyName : "") + ")) " + propertyName + ";";
		}
		else
		{
			s = "ignore";
		}
		int openBraceIndex;
		if (BlockLineHelper.FindLineInBlock(sourceCode, "{", sourceCodeIndex + 1, false, false, out openBraceIndex, "", true))
		{
			int closeBraceIndex = BlockLineHelper.FindBlockEnd(sourceCode, openBraceIndex);
			if (closeBraceIndex > -1)
			{
				sourceCode[openBraceIndex] = "ignore";
				sourceCode[closeBraceIndex] = "ignore";
			}
		}
	}
	/// <summary>
	/// Converts indexer lines into operator[] forms. Out-of-class getter definitions become
	/// "Type::operator [](...)" and out-of-class setter definitions only get a warning. In-class
	/// declarations carrying the Property keyword are rebuilt from the getter found in the block,
	/// and a setter with a body is commented out with a CannotSpecifySeparateIndexerSetLogic
	/// warning.
	/// </summary>
	internal static void ConvertIndexerDeclaration(ref string s, System.Collections.Generic.List<string> sourceCode, int sourceCodeIndex)
	{
		//show the get operator[] code for indexers
		int getIndex = StringFunctions.IndexOfOutsideLiterals(s, "::default::get(", 0);
		if (getIndex > -1)
		{
			string typeName = StringFunctions.LastQualifiedIdentifier(s.Substring(0, getIndex));
			int setterLineIndex;
			// A setter definition for the same type later in the block means the indexer is
			// writable, so the getter returns a reference: a '^' after the return type is removed,
			// the space after it becomes AttachPointerSymbol("&"), and then "::default::get("
			// becomes "::operator [](".
			BlockLineHelper.FindLineInBlock(sourceCode, typeName + "::default::set(", sourceCodeIndex + 1, false, false, out setterLineIndex, "", true);
			if (setterLineIndex > -1)
			{ //Then it's not a read-only indexer
				string returnTypeName = StringFunctions.FirstQualifiedIdentifier(s);
				if (returnTypeName.Length > 0)
				{ //return a reference from the get function
					StringFunctions.ReplaceOutsideLiterals(ref s, returnTypeName + "^ ", returnTypeName + " ", false, false, true);
					StringFunctions.ReplaceOutsideLiterals(ref s, returnTypeName + " ^", returnTypeName + " ", false, false, true);
					StringFunctions.ReplaceOutsideLiterals(ref s, returnTypeName + " ", returnTypeName + CppConversionHelper.AttachPointerSymbol("&"), false, false, true);
				}
			}
			StringFunctions.ReplaceOutsideLiterals(ref s, "::default::get(", "::operator [](", false, false, true);
			return;
		}

		int setIndex = StringFunctions.IndexOfOutsideLiterals(s, "::default::set(", 0);
		if (setIndex > -1)
		{
			ConverterWarningsNotes.AddComment(CodeCommentWarning.CannotSpecifySeparateIndexerSetLogic);
			BlockLineHelper.RemoveLeadingComments(ref s, sourceCode, sourceCodeIndex);
			return;
		}

		int dclIndex = StringFunctions.IndexOfUnqualified(s, CSharpKeywords.Property, 0);
		if (dclIndex == -1)
		{
			return;
		}

		int openSquareIndex = OrdinalStringExtensions.IndexOfOrdinal(s, "[");

		// The '[' must exist and must not sit inside parentheses or angle brackets, so a
		// declaration whose only brackets belong to a parameter or a generic argument is skipped.
		if (openSquareIndex == -1 || StringFunctions.IsInsideBrackets(s, openSquareIndex, BracketType.Round) || StringFunctions.IsInsideBrackets(s, openSquareIndex, BracketType.Angle))
		{
			return;
		}

		// nameIndex marks where the declared type ends: at the Default keyword followed by '[',
		// or, without that keyword, at the identifier just before '[', the name a VB default
		// indexer carries.
		int nameIndex = StringFunctions.IndexOfUnqualified(s, CSharpKeywords.Default + "[", 0);
		if (nameIndex == -1)
		{
			//There is no operator[] specified, so it may be a VB default indexer
			string name = StringFunctions.LastIdentifier(s.Substring(0, openSquareIndex));
			if (name.Length == 0)
			{
				return;
			}
			nameIndex = OrdinalStringExtensions.LastIndexOfOrdinal(s, name, openSquareIndex);
		}

		// Single-line indexer: "declaredType operator [](params) = 0;" is produced, with '&'
		// joined to the type when "void set(" appears and a space otherwise; the Property keyword
		// and a trailing '^' are removed from the type.
		if (OrdinalStringExtensions.EndsWithChar(s, '}'))
		{ //single-line indexer definition
			bool isSetDefined = s.Contains("void set(");
			string declaredType = s.Substring(0, nameIndex).TrimEnd(new char[] { '^', ' ' });
			StringFunctions.ReplaceOutsideLiterals(ref declaredType, CSharpKeywords.Property + " ", "", false, false, true);
			string indexParameters = StringFunctions.GetBracketContents(s, openSquareIndex, BracketType.Square).Trim();
			s = declaredType + (isSetDefined ? CppConversionHelper.AttachPointerSymbol("&") : " ") + "operator [](" + indexParameters + ") = 0;";
			return;
		}

		bool hasSetter = false;
		string returnType = "";
		bool isHandle = false;
		string parameters = "";
		bool isDeclarationOnly = false;
		int getLineIndex;
		// The getter supplies the operator's parameter list and return type; a '^' on the return
		// type is dropped and remembered in isHandle. The getter line becomes "ignore"; if it has
		// a body, the body's braces become "ignore" and the lines between are outdented by 4, so
		// they become the operator's body. Without a getter nothing is changed.
		if (BlockLineHelper.FindLineInBlock(sourceCode, " get(", sourceCodeIndex + 1, false, false, out getLineIndex, "", false) || BlockLineHelper.FindLineInBlock(sourceCode, "^get(", sourceCodeIndex + 1, false, false, out getLineIndex, "", false))
		{
			string getLine = sourceCode[getLineIndex].Trim();
			int keywordIndex = OrdinalStringExtensions.IndexOfOrdinal(getLine, "get(");
			int parenIndex = keywordIndex + "get".Length;
			parameters = StringFunctions.GetBracketContents(getLine, parenIndex, BracketType.Round).Trim();
			returnType = getLine.Substring(0, keywordIndex).Trim();
			if (OrdinalStringExtensions.EndsWithChar(returnType, '^'))
			{
				returnType = returnType.TrimEnd(new char[] { '^', ' ' });
				isHandle = true;
			}
			sourceCode[getLineIndex] = "ignore";
			if (OrdinalStringExtensions.EndsWithChar(getLine, ';'))
			{
				isDeclarationOnly = true;
			}
			else
			{
				int bodyOpenIndex;
				BlockLineHelper.FindLineInBlock(sourceCode, "{", getLineIndex + 1, true, false, out bodyOpenIndex, "", false);
				int bodyCloseIndex = BlockLineHelper.FindBlockEnd(sourceCode, bodyOpenIndex);
				sourceCode[bodyOpenIndex] = "ignore";
				sourceCode[bodyCloseIndex] = "ignore";
				for (int k = bodyOpenIndex + 1; k < bodyCloseIndex; k++)
				{
					string line = sourceCode[k];
					StringFunctions.RemoveLeadingSpaces(ref line, 4);
					sourceCode[k] = line;
				}
			}
		}
		else
		{
			return;
		}

		int setLineIndex;
		// A setter declared with ';' is dropped; a setter with a body has its leading comments
		// removed, its line replaced by a commented-out Set keyword and a warning recorded, while
		// its body lines stay in sourceCode.
		if (BlockLineHelper.FindLineInBlock(sourceCode, "void set(", sourceCodeIndex + 1, false, false, out setLineIndex, "", false))
		{
			hasSetter = true;
			string setLine = sourceCode[setLineIndex].TrimEnd(new char[0]);
			if (OrdinalStringExtensions.EndsWithChar(setLine, ';'))
			{
				isDeclarationOnly = true;
				sourceCode[setLineIndex] = "ignore";
			}
			else
			{
				BlockLineHelper.RemoveLeadingComments(ref setLine, sourceCode, setLineIndex);
				sourceCode[setLineIndex] = CodeLineHelper.CommentOut(StringFunctions.GetLeadingWhitespace(sourceCode[setLineIndex]) + CSharpKeywords.Set);
				ConverterWarningsNotes.AddComment(CodeCommentWarning.CannotSpecifySeparateIndexerSetLogic);
			}
		}

		// The text between return type and "operator" is the attached '&' for a writable indexer,
		// the attached '*' for a handle return type, and a space otherwise.
		string separator;
		if (hasSetter)
		{
			separator = CppConversionHelper.AttachPointerSymbol("&");
		}
		else if (isHandle)
		{
			separator = CppConversionHelper.AttachPointerSymbol("*");
		}
		else
		{
			separator = " ";
		}
		s = StringFunctions.GetLeadingWhitespace(s) + returnType + separator + "operator [](" + parameters + ")";
		// When an accessor was only declared, the operator line ends in ';' and the braces of the
		// property block are overwritten with "ignore".
		if (isDeclarationOnly)
		{
			s = s + ";";
			int openBraceIndex;
			if (BlockLineHelper.FindLineInBlock(sourceCode, "{", sourceCodeIndex + 1, false, false, out openBraceIndex, "", true))
			{
				int closeBraceIndex = BlockLineHelper.FindBlockEnd(sourceCode, openBraceIndex);
				if (closeBraceIndex > -1)
				{
					sourceCode[openBraceIndex] = "ignore";
					sourceCode[closeBraceIndex] = "ignore";
				}
			}
		}
	}
	/// <summary>
	/// Handles members of a complex number. Real, Imaginary and Phase reads become std::real,
	/// std::imag and std::arg calls through ReplacePropertyAccessWithFunction, which may move both
	/// positions. Then, if the object is the only thing inside a call's parentheses, the call's
	/// qualified name is looked up in the switch below.
	/// </summary>
	internal static void ConvertComplexMember(ref string s, string objName, ref int sourceListStart, ref int sOffset)
	{
		if (sOffset >= s.Length)
		{
			return;
		}
		Functions.ReplacePropertyAccessWithFunction(ref s, objName, "Imaginary", "std::imag", ref sourceListStart, ref sOffset);
		Functions.ReplacePropertyAccessWithFunction(ref s, objName, "Real", "std::real", ref sourceListStart, ref sOffset);
		Functions.ReplacePropertyAccessWithFunction(ref s, objName, "Phase", "std::arg", ref sourceListStart, ref sOffset);

		if (sourceListStart > 0 && StringFunctions.PreviousNonWhitespaceChar(s, sourceListStart - 1) == '(' && sOffset < s.Length && StringFunctions.NextNonWhitespaceChar(s, sOffset) == ')')
		{
			// The method name is the qualified identifier before the '(' in front of the object;
			// the "System.Numerics.Complex.", "Complex." and "std::complex." spellings are all
			// accepted.
			int openParenIndex = OrdinalStringExtensions.LastIndexOfChar(s, '(', sourceListStart);
			string methodName = StringFunctions.LastQualifiedIdentifier(s.Substring(0, openParenIndex));
			if (methodName.Length > 0)
			{
				int methodIndex = OrdinalStringExtensions.LastIndexOfOrdinal(s, methodName, openParenIndex - 1);
				string nativeName;
				switch (methodName)
				{
					case "System.Numerics.Complex.Abs":
					case "Complex.Abs":
					case "std::complex.Abs":
						nativeName = "std::abs";
						break;
					case "System.Numerics.Complex.Conjugate":
					case "Complex.Conjugate":
					case "std::complex.Conjugate":
						nativeName = "std::conj";
						break;
					case "System.Numerics.Complex.Cos":
					case "Complex.Cos":
					case "std::complex.Cos":
						nativeName = "std::cos";
						break;
					case "System.Numerics.Complex.Cosh":
					case "Complex.Cosh":
					case "std::complex.Cosh":
						nativeName = "std::cosh";
						break;
					case "System.Numerics.Complex.Exp":
					case "Complex.Exp":
					case "std::complex.Exp":
						nativeName = "std::exp";
						break;
					case "System.Numerics.Complex.Log":
					case "Complex.Log":
					case "std::complex.Log":
						nativeName = "std::log";
						break;
					case "System.Numerics.Complex.Log10":
					case "Complex.Log10":
					case "std::complex.Log10":
						nativeName = "std::log10";
						break;
					case "System.Numerics.Complex.Pow":
					case "Complex.Pow":
					case "std::complex.Pow":
						nativeName = "std::pow";
						break;
					case "System.Numerics.Complex.Sin":
					case "Complex.Sin":
					case "std::complex.Sin":
						nativeName = "std::sin";
						break;
					case "System.Numerics.Complex.Sinh":
					case "Complex.Sinh":
					case "std::complex.Sinh":
						nativeName = "std::sinh";
						break;
					case "System.Numerics.Complex.Sqrt":
					case "Complex.Sqrt":
					case "std::complex.Sqrt":
						nativeName = "std::sqrt";
						break;
					case "System.Numerics.Complex.Tan":
					case "Complex.Tan":
					case "std::complex.Tan":
						nativeName = "std::tan";
						break;
					case "System.Numerics.Complex.Tanh":
					case "Complex.Tanh":
					case "std::complex.Tanh":
						nativeName = "std::tanh";
						break;
					default:
						nativeName = "";
						break;
				}
				// Only the name is replaced, so the argument stays in place and the positions
				// shift by the length difference: "Complex.Sqrt" (12 characters) becomes
				// "std::sqrt" (9), so sourceListStart and sOffset each drop by 3. Unknown names
				// give "" and leave the line as it is.
				if (nativeName.Length > 0)
				{
					StringFunctions.ReplaceRange(ref s, methodIndex, methodName.Length, nativeName);
					int shift = nativeName.Length - methodName.Length;
					sourceListStart += shift;
					sOffset += shift;
				}
			}
		}
	}
	/// <summary>
	/// An exception's Message and ToString() both become what(), the std::exception accessor.
	/// </summary>
	internal static void ConvertExceptionMember(ref string s, string objName, ref int sourceListStart, ref int sOffset)
	{
		if (sOffset >= s.Length)
		{
			return;
		}
		if (Functions.ReplaceMemberName(ref s, sOffset, "Message", "what()"))
		{
			return;
		}
		Functions.ReplaceMemberName(ref s, sOffset, "ToString()", "what()");
	}
	/// <summary>
	/// Converts one member access on a string. Steps run in a fixed order and most end the method
	/// when they apply: Equals, null comparison, ToLower/ToUpper, CString Replace/Trim assignments,
	/// Remove, Insert, Length, GetEnumerator, IndexOf and Contains. The std-string Remove and
	/// Insert steps do not return, so later steps still inspect the line after them. When a rewrite
	/// moves the object, sourceListStart and sOffset are recomputed so the caller can go on from
	/// the new positions.
	/// </summary>
	internal static void ConvertStringMember(ref string s, string objName, ref int sourceListStart, ref int sOffset)
	{
		if (!ConverterSettings.UseCStringForNative)
		{
			// For std string output the concatenation operands are handled first by
			// ConvertStringConcatenationOperands, which may move the positions, hence the sOffset
			// check right after it.
			FrameworkConversionMethods.ConvertStringConcatenationOperands(ref s, ref sourceListStart, ref sOffset);
		}
		if (sOffset >= s.Length)
		{
			return;
		}
		CodeLineHelper.AddAssignmentSpacing(ref s, objName);

		// A one-argument Equals becomes an operator: "a.Equals(b)" gives "a == b". With a '!'
		// before the object, "if (!a.Equals(b))" first becomes "if (!a != b)", then the '!' is
		// removed to give "if (a != b)" and the object is searched again from where the '!' was.
		if (OrdinalStringExtensions.StartsWithOrdinal(s.Substring(sOffset), ".Equals("))
		{
			int openParenIndex = OrdinalStringExtensions.IndexOfChar(s, '(', sOffset);
			int closeParenIndex = StringFunctions.FindClosingBracket(s, openParenIndex, BracketType.Round);
			string arg = StringFunctions.GetBracketContents(s, openParenIndex, closeParenIndex).Trim();
			if (arg.Length > 0 && StringFunctions.SplitOutsideNesting(arg, ',').Length == 1)
			{
				if (StringFunctions.PreviousNonWhitespaceChar(s, sourceListStart - 1) == '!')
				{
					StringFunctions.ReplaceRange(ref s, sOffset, 1 + closeParenIndex - sOffset, " != " + arg);
					int notIndex = OrdinalStringExtensions.LastIndexOfChar(s, '!', sourceListStart - 1);
					s = s.Remove(notIndex, 1);
					sourceListStart = StringFunctions.IndexOfUnqualified(s, objName, notIndex);
					sOffset = sourceListStart + objName.Length;
					return;
				}
				StringFunctions.ReplaceRange(ref s, sOffset, 1 + closeParenIndex - sOffset, " == " + arg);
			}
			return;
		}

		string rest = s.Substring(sOffset).TrimStart(new char[0]);
		// Assigning or comparing with the Nullptr keyword text becomes the same with an empty
		// literal, e.g. a comparison with Nullptr turns into a comparison with "", since a string
		// value object cannot be null.
		if (OrdinalStringExtensions.StartsWithOrdinal(rest, "= " + CSharpKeywords.Nullptr) || OrdinalStringExtensions.StartsWithOrdinal(rest, "== " + CSharpKeywords.Nullptr) || OrdinalStringExtensions.StartsWithOrdinal(rest, "==" + CSharpKeywords.Nullptr) || OrdinalStringExtensions.StartsWithOrdinal(rest, "!= " + CSharpKeywords.Nullptr) || OrdinalStringExtensions.StartsWithOrdinal(rest, "!=" + CSharpKeywords.Nullptr))
		{
			int nullIndex = OrdinalStringExtensions.IndexOfOrdinal(s, CSharpKeywords.Nullptr, sOffset);
			StringFunctions.ReplaceRange(ref s, nullIndex, CSharpKeywords.Nullptr.Length, "\"\"");
			return;
		}

		if (!ConverterSettings.UseCStringForNative)
		{
			// ToLower and ToUpper are converted only when the object starts the statement or the
			// statement is "obj = obj...", and the call is the last operand. "name =
			// name.ToLower();" becomes "std::transform(name.begin(), name.end(), name.begin(),
			// tolower);", converting in place; the positions are reset to the object inside the
			// call, and ProcessRemainingLine handles what follows the call.
			if (sourceListStart == 0 || s.Substring(0, sourceListStart).Trim().Length == 0 || s.Substring(0, sourceListStart).Trim() == objName + " =")
			{
				if (OrdinalStringExtensions.StartsWithOrdinal(s.Substring(sOffset), ".ToLower()") || OrdinalStringExtensions.StartsWithOrdinal(s.Substring(sOffset), ".ToUpper()"))
				{
					int openParenIndex = OrdinalStringExtensions.IndexOfChar(s, '(', sOffset);
					int closeParenIndex = StringFunctions.FindClosingBracket(s, openParenIndex, BracketType.Round);
					if (CodeLineHelper.IsLastOperand(s, closeParenIndex + 1))
					{
						string transformFunction = OrdinalStringExtensions.StartsWithOrdinal(s.Substring(sOffset), ".ToLower()") ? "tolower" : "toupper";
						s = StringFunctions.GetLeadingWhitespace(s) + "std::transform(" + objName + ".begin(), " + objName + ".end(), " + objName + ".begin(), " + transformFunction + ")" + s.Substring(closeParenIndex + 1);
						sourceListStart = OrdinalStringExtensions.IndexOfOrdinal(s, objName + ".begin()");
						sOffset = sourceListStart + objName.Length;
						int transformIndex = OrdinalStringExtensions.IndexOfOrdinal(s, "std::transform");
						ProcessRemainingLine(ref s, "System.String", ref transformIndex, transformIndex);
					}
					return;
				}
			}
		}

		// CString output, statement "obj = obj.Method(...)" ending the line: Replace keeps only
		// "obj.Replace(...)", as CString replaces in place; TrimEnd and TrimStart become TrimRight
		// and TrimLeft, and Trim becomes TrimLeft then TrimRight with the same arguments, so "s =
		// s.Trim();" gives "s.TrimLeft(); s.TrimRight();".
		if (ConverterSettings.UseCStringForNative && sourceListStart > 0 && s.Substring(0, sourceListStart).Trim() == objName + " =")
		{
			string methodName = "";
			if (OrdinalStringExtensions.StartsWithOrdinal(s.Substring(sOffset), ".Replace("))
			{
				methodName = "Replace";
			}
			else if (OrdinalStringExtensions.StartsWithOrdinal(s.Substring(sOffset), ".TrimEnd("))
			{
				methodName = "TrimEnd";
			}
			else if (OrdinalStringExtensions.StartsWithOrdinal(s.Substring(sOffset), ".TrimStart("))
			{
				methodName = "TrimStart";
			}
			else if (OrdinalStringExtensions.StartsWithOrdinal(s.Substring(sOffset), ".Trim("))
			{
				methodName = "Trim";
			}
			if (methodName.Length > 0)
			{
				int openParenIndex = OrdinalStringExtensions.IndexOfChar(s, '(', sOffset);
				int closeParenIndex = StringFunctions.FindClosingBracket(s, openParenIndex, BracketType.Round);
				if (closeParenIndex > -1 && (closeParenIndex == s.Length - 1 || s.Substring(closeParenIndex + 1).Trim(new char[] { ' ', ';' }).Length == 0))
				{
					string lead = StringFunctions.GetLeadingWhitespace(s);
					string args = StringFunctions.GetBracketContents(s, openParenIndex, BracketType.Round).Trim();
					if (methodName == "Replace")
					{
						s = lead + s.Substring(sourceListStart);
					}
					else if (methodName == "TrimEnd")
					{
						s = lead + objName + ".TrimRight(" + args + ");";
					}
					else if (methodName == "TrimStart")
					{
						s = lead + objName + ".TrimLeft(" + args + ");";
					}
					else if (methodName == "Trim")
					{
						s = lead + objName + ".TrimLeft(" + args + "); " + objName + ".TrimRight(" + args + ");";
					}
					sourceListStart = StringFunctions.IndexOfUnqualified(s, objName, 0);
					sOffset = sourceListStart + objName.Length;
					return;
				}
			}
		}

		// VB string indexing through Chars is turned into indexer syntax by
		// ReplaceGetItemWithIndexer.
		if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
		{
            Functions.ReplaceGetItemWithIndexer(ref s, objName, sourceListStart, "Chars");
		}

		// CString output: Remove is renamed Delete and the method returns on success.
		if (ConverterSettings.UseCStringForNative)
		{
			if (Functions.ReplaceMemberName(ref s, sOffset, "Remove", "Delete"))
			{
				return;
			}
		}
		else if (OrdinalStringExtensions.StartsWithOrdinal(s.Substring(sOffset), ".Remove("))
		{
			// A std-string Remove is converted only as a whole statement: "obj = obj.Remove(i,
			// n);" is reduced to "obj.erase(i, n);", and a bare "obj.Remove(i, n);" is renamed in
			// place. Any other use, such as assigning the result to a different variable, records
			// NoNativeEquivalentForStringRemoveUnlessAssigningToString and leaves the call.
			if (sourceListStart == 0 || s.Substring(0, sourceListStart).Trim().Length == 0 || s.Substring(0, sourceListStart).Trim() == objName + " =")
			{
				int openParenIndex = OrdinalStringExtensions.IndexOfChar(s, '(', sOffset);
				int closeParenIndex = StringFunctions.FindClosingBracket(s, openParenIndex, BracketType.Round);
				if (CodeLineHelper.IsLastOperand(s, closeParenIndex + 1))
				{
					if (s.Substring(0, sourceListStart).Trim() == objName + " =")
					{
						s = StringFunctions.GetLeadingWhitespace(s) + objName + ".erase" + s.Substring(openParenIndex);
						sourceListStart = OrdinalStringExtensions.IndexOfOrdinal(s, objName);
						sOffset = sourceListStart + objName.Length;
					}
					else
					{
						StringFunctions.ReplaceRange(ref s, sOffset, ".Remove".Length, ".erase");
					}
					ProcessRemainingLine(ref s, "System.String", ref sourceListStart, sOffset);
				}
				else
				{
					ConverterWarningsNotes.AddComment(CodeCommentWarning.NoNativeEquivalentForStringRemoveUnlessAssigningToString);
				}
			}
			else
			{
				ConverterWarningsNotes.AddComment(CodeCommentWarning.NoNativeEquivalentForStringRemoveUnlessAssigningToString);
			}
		}

		// Insert follows the same rules as Remove, giving insert and its own warning.
		if (!ConverterSettings.UseCStringForNative && OrdinalStringExtensions.StartsWithOrdinal(s.Substring(sOffset), ".Insert("))
		{
			if (sourceListStart == 0 || s.Substring(0, sourceListStart).Trim().Length == 0 || s.Substring(0, sourceListStart).Trim() == objName + " =")
			{
				int openParenIndex = OrdinalStringExtensions.IndexOfChar(s, '(', sOffset);
				int closeParenIndex = StringFunctions.FindClosingBracket(s, openParenIndex, BracketType.Round);
				if (CodeLineHelper.IsLastOperand(s, closeParenIndex + 1))
				{
					if (s.Substring(0, sourceListStart).Trim() == objName + " =")
					{
						s = StringFunctions.GetLeadingWhitespace(s) + objName + ".insert" + s.Substring(openParenIndex);
						sourceListStart = OrdinalStringExtensions.IndexOfOrdinal(s, objName);
						sOffset = sourceListStart + objName.Length;
					}
					else
					{
						StringFunctions.ReplaceRange(ref s, sOffset, ".Insert".Length, ".insert");
					}
					ProcessRemainingLine(ref s, "System.String", ref sourceListStart, sOffset);
				}
				else
				{
					ConverterWarningsNotes.AddComment(CodeCommentWarning.NoNativeEquivalentForStringInsertUnlessAssigningToString);
				}
			}
			else
			{
				ConverterWarningsNotes.AddComment(CodeCommentWarning.NoNativeEquivalentForStringInsertUnlessAssigningToString);
			}
		}

		// Length becomes GetLength() for CString and length() otherwise; for VB source the
		// "Length()" spelling is tried first so the parentheses are not doubled.
		if (ConverterSettings.UseCStringForNative)
		{
			if (CSharpSource.SourceCodeType == CodeLanguage.VBCode && Functions.ReplaceMemberName(ref s, sOffset, "Length()", "GetLength()"))
			{
				return;
			}
			if (Functions.ReplaceMemberName(ref s, sOffset, "Length", "GetLength()"))
			{
				return;
			}
		}
		else
		{
			if (CSharpSource.SourceCodeType == CodeLanguage.VBCode && Functions.ReplaceMemberName(ref s, sOffset, "Length()", "length()"))
			{
				return;
			}
			if (Functions.ReplaceMemberName(ref s, sOffset, "Length", "length()"))
			{
				return;
			}
		}
		if (!ConverterSettings.UseCStringForNative && Functions.ReplaceMemberName(ref s, sOffset, "GetEnumerator()", "begin()"))
		{
			return;
		}

		// IndexOf and LastIndexOf on std strings go to ConvertIndexOfComparison, which may move
		// the positions; CString output leaves them for ConvertMiscellaneousMembers to rename.
		if (!ConverterSettings.UseCStringForNative && sOffset < s.Length && (OrdinalStringExtensions.StartsWithOrdinal(s.Substring(sOffset), ".IndexOf(") || OrdinalStringExtensions.StartsWithOrdinal(s.Substring(sOffset), ".LastIndexOf(")))
		{
			FrameworkConversionMethods.ConvertIndexOfComparison(ref s, ref sourceListStart, ref sOffset);
			return;
		}

		// Contains becomes a find test, replaced from the object onward. CString gives
		// "(int)(s.Find(x)) > -1", and both positions move past the 6-character cast prefix so
		// they still point at the object; std output gives "s.find(x) != string::npos".
		if (sOffset < s.Length && OrdinalStringExtensions.StartsWithOrdinal(s.Substring(sOffset), ".Contains("))
		{
			int openParenIndex = OrdinalStringExtensions.IndexOfChar(s, '(', sOffset);
			int closeParenIndex = StringFunctions.FindClosingBracket(s, openParenIndex, BracketType.Round);
			if (closeParenIndex > -1)
			{
				string arg = StringFunctions.GetBracketContents(s, openParenIndex, BracketType.Round).Trim();
				string findName;
				if (ConverterSettings.UseCStringForNative)
				{
					findName = "Find";
				}
				else
				{
					findName = "find";
				}
				if (ConverterSettings.UseCStringForNative)
				{
					StringFunctions.ReplaceRange(ref s, sourceListStart, 1 + closeParenIndex - sourceListStart, "(int)(" + objName + "." + findName + "(" + arg + ")) > -1");
					int castLength = "(int)(".Length;
					sourceListStart += castLength;
					sOffset += castLength;
					return;
				}
				StringFunctions.ReplaceRange(ref s, sourceListStart, 1 + closeParenIndex - sourceListStart, objName + "." + findName + "(" + arg + ") != string::npos");
			}
		}
	}
	/// <summary>
	/// Replaces type names on a line with their C++ forms. It first maps "::Enumerator" to
	/// "::const_iterator" and IntPtr to "void*", then, for each table key that
	/// SourceDeclarationRegistry does not report as a variable, replaces every unqualified
	/// occurrence and, for dotted keys, the "::" spelling too. The final steps tidy std::wstring
	/// text: a '^' handle mark is dropped and spaces collapsed, so "System::String^ name" ends as
	/// "std::wstring name", and "std::wstring ," and "std::wstring &gt;" lose their space.
	/// </summary>
	internal static void ReplaceTypeNames(ref string s)
	{
		StringFunctions.ReplaceOutsideLiterals(ref s, "::Enumerator", "::const_iterator");
		StringFunctions.ReplaceUnqualified(ref s, "IntPtr", "void*");
		StringFunctions.ReplaceUnqualified(ref s, "System::IntPtr", "void*");

		foreach (string typeName in nativeTypes.Keys)
		{
			// A key also declared as a variable name is skipped entirely, so a variable spelled
			// like a type keeps its name.
			if (!SourceDeclarationRegistry.IsVariable(typeName))
			{
				int typeIndex = -1;
				while ((typeIndex = StringFunctions.IndexOfUnqualified(s, typeName, typeIndex + 1)) > -1)
				{
					Functions.ReplaceTypeName(ref s, typeIndex, typeName, nativeTypes[typeName]);
				}
				if (OrdinalStringExtensions.IndexOfChar(typeName, '.') > -1)
				{
					string scopedTypeName = typeName.Replace(".", "::");
					typeIndex = -1;
					while ((typeIndex = StringFunctions.IndexOfUnqualified(s, scopedTypeName, typeIndex + 1)) > -1)
					{
						Functions.ReplaceTypeName(ref s, typeIndex, scopedTypeName, nativeTypes[typeName]);
					}
				}
			}
		}

		StringFunctions.ReplaceUnqualified(ref s, "std::wstring::npos", "string::npos");
		StringFunctions.ReplaceUnqualified(ref s, "std::wstring^", "std::wstring ");
		StringFunctions.ReplaceUnqualified(ref s, "std::wstring ^", "std::wstring ");
		StringFunctions.CollapseSpaces(ref s);
		StringFunctions.ReplaceUnqualified(ref s, "std::wstring ,", "std::wstring,");
		StringFunctions.ReplaceUnqualified(ref s, "std::wstring >", "std::wstring>");
	}
	/// <summary>
	/// Floating types whose constants map onto numeric_limits; each name is also written out as the
	/// template argument, e.g. "std::numeric_limits&lt;double&gt;".
	/// </summary>
	private static readonly System.Collections.Generic.List<string> FloatingPointTypeNames = new System.Collections.Generic.List<string>() {"double", "float"};

	/// <summary>
	/// Integral keyword names, written into "std::numeric_limits&lt;...&gt;" as they are, so
	/// uint.MaxValue gives "std::numeric_limits&lt;uint&gt;::max()".
	/// </summary>
	private static readonly System.Collections.Generic.List<string> IntegralTypeNames = new System.Collections.Generic.List<string>() {"byte", "sbyte", "char", "int", "long", "short", "uint", "ulong", "ushort"};

	/// <summary>
	/// Rewrites MaxValue, MinValue and the infinities on numeric types into std::numeric_limits
	/// calls, trying each type as its keyword, as GetSystemTypeName's form and as GetClrTypeName's
	/// form. usesLimits only ever goes from false to true here, once numeric_limits text is present
	/// after a block.
	/// </summary>
	internal static void ConvertNumericPropertyReferences(ref string OutputString, ref bool usesLimits)
	{
		if (OrdinalStringExtensions.IndexOfChar(OutputString, '.') == -1)
		{
			return;
		}

		// For floating types MinValue maps to lowest(), the most negative finite value, because
		// numeric_limits<double>::min() is the smallest positive normalized value;
		// NegativeInfinity is written as the negated infinity(). Example: "double.MinValue"
		// becomes "std::numeric_limits<double>::lowest()".
		if (OrdinalStringExtensions.IndexOfOrdinal(OutputString, ".MaxValue") > -1 || OrdinalStringExtensions.IndexOfOrdinal(OutputString, ".MinValue") > -1 || OrdinalStringExtensions.IndexOfOrdinal(OutputString, ".PositiveInfinity") > -1 || OrdinalStringExtensions.IndexOfOrdinal(OutputString, ".NegativeInfinity") > -1)
		{
			foreach (string dotNetType in FloatingPointTypeNames)
			{
				StringFunctions.ReplaceUnqualified(ref OutputString, dotNetType + ".MaxValue", "std::numeric_limits<" + dotNetType + ">::max()", true, false, true);
				StringFunctions.ReplaceUnqualified(ref OutputString, dotNetType + ".MinValue", "std::numeric_limits<" + dotNetType + ">::lowest()", true, false, true);
				StringFunctions.ReplaceUnqualified(ref OutputString, dotNetType + ".PositiveInfinity", "std::numeric_limits<" + dotNetType + ">::infinity()", true, false, true);
				StringFunctions.ReplaceUnqualified(ref OutputString, dotNetType + ".NegativeInfinity", "-std::numeric_limits<" + dotNetType + ">::infinity()", true, false, true);

				string systemPrefixedDotNetType = SyntaxIdentification.GetSystemTypeName(dotNetType);

				StringFunctions.ReplaceUnqualified(ref OutputString, systemPrefixedDotNetType + ".MaxValue", "std::numeric_limits<" + dotNetType + ">::max()", true, false, true);
				StringFunctions.ReplaceUnqualified(ref OutputString, systemPrefixedDotNetType + ".MinValue", "std::numeric_limits<" + dotNetType + ">::lowest()", true, false, true);
				StringFunctions.ReplaceUnqualified(ref OutputString, systemPrefixedDotNetType + ".PositiveInfinity", "std::numeric_limits<" + dotNetType + ">::infinity()", true, false, true);
				StringFunctions.ReplaceUnqualified(ref OutputString, systemPrefixedDotNetType + ".NegativeInfinity", "-std::numeric_limits<" + dotNetType + ">::infinity()", true, false, true);

				string strictSystemPrefixedDotNetType = SyntaxIdentification.GetClrTypeName(systemPrefixedDotNetType);

				StringFunctions.ReplaceUnqualified(ref OutputString, strictSystemPrefixedDotNetType + ".MaxValue", "std::numeric_limits<" + dotNetType + ">::max()", true, false, true);
				StringFunctions.ReplaceUnqualified(ref OutputString, strictSystemPrefixedDotNetType + ".MinValue", "std::numeric_limits<" + dotNetType + ">::lowest()", true, false, true);
				StringFunctions.ReplaceUnqualified(ref OutputString, strictSystemPrefixedDotNetType + ".PositiveInfinity", "std::numeric_limits<" + dotNetType + ">::infinity()", true, false, true);
				StringFunctions.ReplaceUnqualified(ref OutputString, strictSystemPrefixedDotNetType + ".NegativeInfinity", "-std::numeric_limits<" + dotNetType + ">::infinity()", true, false, true);
			}

			if (!usesLimits && OrdinalStringExtensions.IndexOfOrdinal(OutputString, "std::numeric_limits") > -1)
			{
				usesLimits = true;
			}
		}

		// The integral block handles only MaxValue and MinValue, and for integers min() is the
		// most negative value: "int.MaxValue" gives "std::numeric_limits<int>::max()".
		if (OrdinalStringExtensions.IndexOfOrdinal(OutputString, ".MaxValue") > -1 || OrdinalStringExtensions.IndexOfOrdinal(OutputString, ".MinValue") > -1)
		{
			foreach (string dotNetType in IntegralTypeNames)
			{
				StringFunctions.ReplaceUnqualified(ref OutputString, dotNetType + ".MaxValue", "std::numeric_limits<" + dotNetType + ">::max()", true, false, true);
				StringFunctions.ReplaceUnqualified(ref OutputString, dotNetType + ".MinValue", "std::numeric_limits<" + dotNetType + ">::min()", true, false, true);

				string systemPrefixedDotNetType = SyntaxIdentification.GetSystemTypeName(dotNetType);

				StringFunctions.ReplaceUnqualified(ref OutputString, systemPrefixedDotNetType + ".MaxValue", "std::numeric_limits<" + dotNetType + ">::max()", true, false, true);
				StringFunctions.ReplaceUnqualified(ref OutputString, systemPrefixedDotNetType + ".MinValue", "std::numeric_limits<" + dotNetType + ">::min()", true, false, true);

				string strictSystemPrefixedDotNetType = SyntaxIdentification.GetClrTypeName(systemPrefixedDotNetType);

				StringFunctions.ReplaceUnqualified(ref OutputString, strictSystemPrefixedDotNetType + ".MaxValue", "std::numeric_limits<" + dotNetType + ">::max()", true, false, true);
				StringFunctions.ReplaceUnqualified(ref OutputString, strictSystemPrefixedDotNetType + ".MinValue", "std::numeric_limits<" + dotNetType + ">::min()", true, false, true);
			}

			if (!usesLimits && OrdinalStringExtensions.IndexOfOrdinal(OutputString, "std::numeric_limits") > -1)
			{
				usesLimits = true;
			}
		}
	}
	/// <summary>
	/// Converts Math calls to C functions and std::min/std::max. System.Math is shortened first,
	/// and Complex.FromPolarCoordinates becomes std::polar in both spellings. usesMath is raised
	/// when a Math member other than those beginning Min or Max appears; usesMathDefines is raised
	/// for E and PI. Lines without any "Math." return before the renames.
	/// </summary>
	internal static void ConvertMathMethods(ref string s, ref bool usesMath, ref bool usesMathDefines)
	{
		StringFunctions.ReplaceUnqualified(ref s, "System.Math.", "Math.");
		Functions.ReplaceFunctionName(ref s, "System.Numerics.Complex.FromPolarCoordinates", "std::polar", 2);
		Functions.ReplaceFunctionName(ref s, "Complex.FromPolarCoordinates", "std::polar", 2);

		bool hasMath = false;
		int mathIndex = -1;
		// The scan stops at the first member that needs usesMath; lines whose only matches are
		// Math.Min or Math.Max leave usesMath unchanged but still set hasMath, so the renames run.
		while ((mathIndex = StringFunctions.IndexOfUnqualified(s, "Math.", mathIndex + 1)) > -1)
		{
			hasMath = true;
			if (!OrdinalStringExtensions.StartsWithOrdinal(s.Substring(mathIndex), "Math.Min") && !OrdinalStringExtensions.StartsWithOrdinal(s.Substring(mathIndex), "Math.Max"))
			{
				usesMath = true;
				break;
			}
		}
		if (!hasMath)
		{
			return;
		}

		// Math.E and Math.PI become M_E and M_PI, macros that the C++ standard does not define,
		// which is why usesMathDefines is set.
		if (StringFunctions.IndexOfUnqualified(s, "Math.E", 0) > -1)
		{
			StringFunctions.ReplaceUnqualified(ref s, "Math.E", "M_E");
			usesMathDefines = true;
		}
		if (StringFunctions.IndexOfUnqualified(s, "Math.PI", 0) > -1)
		{
			StringFunctions.ReplaceUnqualified(ref s, "Math.PI", "M_PI");
			usesMathDefines = true;
		}
		// Each remaining Math member is renamed to the function beside it, with the arguments
		// kept; Max and Min become std::max and std::min.
		Functions.ReplaceFunctionName(ref s, "Math.Abs", "abs", 1);
		Functions.ReplaceFunctionName(ref s, "Math.Acos", "acos", 1);
		Functions.ReplaceFunctionName(ref s, "Math.Asin", "asin", 1);
		Functions.ReplaceFunctionName(ref s, "Math.Atan", "atan", 1);
		Functions.ReplaceFunctionName(ref s, "Math.Atan2", "atan2", 2);
		Functions.ReplaceFunctionName(ref s, "Math.Ceiling", "ceil", 1);
		Functions.ReplaceFunctionName(ref s, "Math.Cos", "cos", 1);
		Functions.ReplaceFunctionName(ref s, "Math.Cosh", "cosh", 1);
		Functions.ReplaceFunctionName(ref s, "Math.Exp", "exp", 1);
		Functions.ReplaceFunctionName(ref s, "Math.Floor", "floor", 1);
		Functions.ReplaceFunctionName(ref s, "Math.IEEERemainder", "fmod", 2);
		Functions.ReplaceFunctionName(ref s, "Math.Log", "log", 1);
		Functions.ReplaceFunctionName(ref s, "Math.Log10", "log10", 1);
		Functions.ReplaceFunctionName(ref s, "Math.Max", "std::max", 2);
		Functions.ReplaceFunctionName(ref s, "Math.Min", "std::min", 2);
		Functions.ReplaceFunctionName(ref s, "Math.Pow", "pow", 2);
		Functions.ReplaceFunctionName(ref s, "Math.Sin", "sin", 1);
		Functions.ReplaceFunctionName(ref s, "Math.Sinh", "sinh", 1);
		Functions.ReplaceFunctionName(ref s, "Math.Sqrt", "sqrt", 1);
		Functions.ReplaceFunctionName(ref s, "Math.Tan", "tan", 1);
		Functions.ReplaceFunctionName(ref s, "Math.Tanh", "tanh", 1);
	}
	/// <summary>
	/// Both spellings of Thread.Sleep are renamed to delay, keeping the argument.
	/// </summary>
	internal static void ConvertThreadSleep(ref string s)
	{
		Functions.ReplaceFunctionName(ref s, "System.Threading.Thread.Sleep", "delay", 1);
		Functions.ReplaceFunctionName(ref s, "Thread.Sleep", "delay", 1);
	}
	/// <summary>
	/// Converts Console reads and writes into stream code. Qualified and Out/In spellings are
	/// folded into plain Console members first, Read() becomes std::getchar() or std::getwchar() by
	/// the string setting, a ReadLine assignment becomes std::getline, and Write/WriteLine at the
	/// start of a statement become std::cout chains. usesIomanip is raised for setw or
	/// setprecision, and usesIostream when the result mentions std::cout or std::cin.
	/// </summary>
	internal static void ConvertConsoleMethods(ref string s, ref bool usesIostream, ref bool usesIomanip, bool declareVariables, System.Text.StringBuilder variables)
	{
		if (OrdinalStringExtensions.IndexOfChar(s, '.') == -1)
		{
			return;
		}

		StringFunctions.ReplaceUnqualified(ref s, "System.Console", "Console");
		StringFunctions.ReplaceUnqualified(ref s, "Console.Out.Write", "Console.Write");
		StringFunctions.ReplaceUnqualified(ref s, "Console.Out.WriteLine", "Console.WriteLine");
		StringFunctions.ReplaceUnqualified(ref s, "Console.In.Read", "Console.Read");
		StringFunctions.ReplaceUnqualified(ref s, "Console.In.ReadLine", "Console.ReadLine");
		if (ConverterSettings.UseStdStringForNative)
		{
			StringFunctions.ReplaceUnqualified(ref s, "Console.Read()", "std::getchar()");
		}
		else if (ConverterSettings.UseWStringForNative)
		{
			StringFunctions.ReplaceUnqualified(ref s, "Console.Read()", "std::getwchar()");
		}

		// Only "target = Console.ReadLine()" is converted. With declareVariables the text before
		// '=' becomes a separate declaration in variables and only its last identifier is kept:
		// "std::wstring name = Console.ReadLine();" adds "std::wstring name;" and leaves
		// "std::getline(std::cin, name);". Without it the whole target text is the variable.
		int readLineIndex = StringFunctions.IndexOfUnqualified(s, "Console.ReadLine()", 0);
		if (readLineIndex > -1 && StringFunctions.PreviousNonWhitespaceChar(s, readLineIndex - 1) == '=')
		{
			int equalsIndex = OrdinalStringExtensions.LastIndexOfChar(s, '=', readLineIndex);
			string target = s.Substring(0, equalsIndex).Trim();
			string variableName;
			if (declareVariables)
			{
				variableName = StringFunctions.LastIdentifier(target);
			}
			else
			{
				variableName = target;
			}
			if (variableName.Length > 0)
			{
				int targetIndex = OrdinalStringExtensions.LastIndexOfOrdinal(s, target, equalsIndex);
				int closeParenIndex = OrdinalStringExtensions.IndexOfChar(s, ')', readLineIndex);
				if (declareVariables)
				{
					string declaration = s.Substring(0, equalsIndex).TrimEnd(new char[0]) + ";";
					variables.Append(StringFunctions.NewLine + declaration);
				}
				StringFunctions.ReplaceRange(ref s, targetIndex, 1 + closeParenIndex - targetIndex, "std::getline(std::cin, " + variableName + ")");
			}
		}

		// Write and WriteLine are recognized only at the start of the statement; the first
		// "Console.Write" on the line locates the call.
		bool isWrite = StringFunctions.StartsWithText(s.TrimStart(new char[0]), "Console.Write(", false);
		bool isWriteLine = StringFunctions.StartsWithText(s.TrimStart(new char[0]), "Console.WriteLine(", false);
		if (isWrite || isWriteLine)
		{
			int writeIndex = OrdinalStringExtensions.IndexOfOrdinal(s, "Console.Write");
			int openParenIndex = OrdinalStringExtensions.IndexOfChar(s, '(', writeIndex);
			int closeParenIndex = StringFunctions.FindClosingBracket(s, openParenIndex, BracketType.Round);
			string argText = StringFunctions.GetBracketContents(s, openParenIndex, BracketType.Round).Trim();
			// With no arguments, WriteLine becomes "std::cout << std::endl;" and Write is left
			// unchanged.
			if (argText.Length == 0)
			{
				if (isWriteLine)
				{
					s = StringFunctions.GetLeadingWhitespace(s) + "std::cout << std::endl;";
				}
				return;
			}
			string[] args = StringFunctions.SplitOutsideNesting(argText, ',');
			// A single argument is streamed directly, with each '+' outside literals turned into
			// '<<': Console.WriteLine("x = " + x) gives std::cout << "x = " << x << std::endl.
			if (args.Length == 1)
			{
				string arg = args[0].Trim();
				StringFunctions.ReplaceOutsideLiterals(ref arg, "+", "<<");
				string output = "std::cout << " + arg;
				if (isWriteLine)
				{
					output += " << std::endl";
				}
				StringFunctions.ReplaceRange(ref s, writeIndex, 1 + closeParenIndex - writeIndex, output);
			}
			else if (args.Length >= 2)
			{
				// Several arguments mean a composite format string: the first argument, with its
				// quotes stripped, is cut at each placeholder; the literal text before it is
				// streamed, then the placeholder's argument with manipulators for its width and
				// format. A "{{" pair is stepped over as an escaped brace.
				string output = "std::cout";
				int argumentCount = 0;
				string format = args[0].Trim().TrimStart('"').TrimEnd('"');
				int braceIndex = -1;
				while ((braceIndex = StringFunctions.IndexOfOutsideLiterals(format, "{", braceIndex + 1)) > -1)
				{
					if (format[braceIndex + 1] == '{')
					{
						braceIndex++;
					}
					else
					{
						int closeBraceIndex = StringFunctions.FindClosingBracket(format, braceIndex, BracketType.Curly);
						if (closeBraceIndex == -1)
						{
							return;
						}
						string placeholder = StringFunctions.GetBracketContents(format, braceIndex, BracketType.Curly);
						if (placeholder.Length == 0)
						{
							return;
						}
						if (format.Substring(0, braceIndex).Length > 0)
						{
							output = output + " << \"" + format.Substring(0, braceIndex) + "\"";
						}
						format = format.Substring(closeBraceIndex + 1);
						braceIndex = -1;

						//argument index, e.g. {1,5} or {0:F2}
						int argIndex = argumentCount;
						// The leading digits of the placeholder give the argument index, ending at
						// ',' or ':' or the end; the rest is kept for width and format. For
						// "{0,5:F2}" the index is 0 and "5:F2" remains. Without digits argIndex
						// keeps argumentCount, the placeholder's position in sequence.
						bool indexFound = false;
						int indexEnd = -1;
						for (int i = 0; i < placeholder.Length; i++)
						{
							if (!char.IsWhiteSpace(placeholder[i]))
							{
								if (char.IsDigit(placeholder[i]))
								{
									if (i != placeholder.Length - 1)
									{
										continue;
									}
									indexFound = true;
									indexEnd = i;
								}
								else
								{
									if (placeholder[i] != ',' && placeholder[i] != ':')
									{
										break;
									}
									indexFound = true;
									indexEnd = i - 1;
								}
								if (indexFound)
								{
									argIndex = Dorbevo.NumericConverter.ParseInt(placeholder.Substring(0, indexEnd + 1));
									placeholder = placeholder.Remove(0, placeholder[i] == ':' ? i : i + 1);
									break;
								}
							}
						}

						//alignment and format specifier
						bool readingWidth = true;
						string width = "";
						bool afterColon = false;
						string manipulator = "";
						bool readingPrecision = false;
						string precision = "";
						bool leftAlign = false;
						bool uppercase = false;
						for (int j = 0; j < placeholder.Length; j++)
						{
							if (!char.IsWhiteSpace(placeholder[j]))
							{
								if (readingWidth)
								{
									if (placeholder[j] == '-')
									{
										leftAlign = true;
										continue;
									}
									if (char.IsDigit(placeholder[j]))
									{
										width = width + placeholder[j];
										continue;
									}
									readingWidth = false;
								}
								if (readingPrecision)
								{
									if (char.IsDigit(placeholder[j]))
									{
										precision = precision + placeholder[j];
										continue;
									}
									readingPrecision = false;
								}
								if (afterColon)
								{
									if (char.IsDigit(placeholder[j]))
									{
										afterColon = false;
										manipulator = "std::dec";
										readingPrecision = true;
										precision = placeholder[j].ToString();
										continue;
									}
									afterColon = false;
									readingPrecision = true;
									switch (placeholder[j])
									{
										case 'D':
										case 'd':
											manipulator = "std::dec";
											break;
										case 'X':
										case 'x':
											manipulator = "std::hex";
											if (placeholder[j] == 'X')
											{
												uppercase = true;
											}
											break;
										case 'E':
										case 'e':
											manipulator = "std::scientific";
											break;
										case 'F':
										case 'f':
											manipulator = "std::fixed";
											break;
										default:
                                            ConverterWarningsNotes.AddComment(CommentKind.ToDo, "The '" + placeholder[j].ToString() + "' format specifier is not converted to native C++:");
											ConverterWarningsNotes.AddOriginalLine();
											break;
									}
									continue;
								}
								if (placeholder[j] == ':')
								{
									afterColon = true;
								}
							}
						}

						// Manipulators go before the argument, and std::dec, std::right and
						// std::nouppercase are emitted after it where needed. Trace:
						// Console.WriteLine("{0,5:F2}", x) becomes std::cout << std::fixed <<
						// std::setw(5) << std::setprecision(2) << x << std::dec << std::endl.
						if (manipulator.Length > 0)
						{
							output = output + " << " + manipulator;
						}
						if (width.Length > 0)
						{
							output = output + " << std::setw(" + width + ")";
							usesIomanip = true;
						}
						if (precision.Length > 0)
						{
							output = output + " << std::setprecision(" + precision + ")";
							usesIomanip = true;
						}
						if (leftAlign)
						{
							output += " << std::left";
						}
						if (uppercase)
						{
							output += " << std::uppercase";
						}
						if (argIndex == -1 || argIndex >= args.Length - 1)
						{
                            ConverterWarningsNotes.AddComment(CommentKind.ToDo, "The following Console." + (isWriteLine ? "WriteLine" : "Write") + " method could not be converted to native C++:");
							return;
						}
						output = output + " << " + args[argIndex + 1].Trim();
						if (manipulator.Length > 0 && manipulator != "std::dec")
						{
							output += " << std::dec";
						}
						if (leftAlign)
						{
							output += " << std::right";
						}
						if (uppercase)
						{
							output += " << std::nouppercase";
						}
						argumentCount++;
					}
				}
				// Text after the last placeholder is streamed as a final literal, then std::endl
				// for WriteLine.
				if (format.Length > 0)
				{
					output = output + " << \"" + format + "\"";
				}
				if (isWriteLine)
				{
					output += " << std::endl";
				}
				StringFunctions.ReplaceRange(ref s, writeIndex, 1 + closeParenIndex - writeIndex, output);
			}
		}

		if (s.Contains("std::cout") || s.Contains("std::cin"))
		{
			usesIostream = true;
		}
	}
	/// <summary>
	/// Turns "T::Parse(" for int, short, double, float, byte and the DorbevoTemp names from the
	/// type table into "static_cast&lt;T&gt;(", so "int::Parse(text)" becomes
	/// "static_cast&lt;int&gt;(text)" with the argument kept. It expects type names already
	/// replaced and written with "::"; lines without "::Parse(" return at once.
	/// </summary>
	internal static void ConvertParseMethods(ref string s)
	{
		if (!s.Contains("::Parse("))
		{
			return;
		}
		StringFunctions.ReplaceUnqualified(ref s, "int::Parse(", "static_cast<int>(");
		StringFunctions.ReplaceUnqualified(ref s, "short::Parse(", "static_cast<short>(");
		StringFunctions.ReplaceUnqualified(ref s, "double::Parse(", "static_cast<double>(");
		StringFunctions.ReplaceUnqualified(ref s, "float::Parse(", "static_cast<float>(");
		StringFunctions.ReplaceUnqualified(ref s, "byte::Parse(", "static_cast<byte>(");
		StringFunctions.ReplaceUnqualified(ref s, "DorbevoTemplonglong::Parse(", "static_cast<DorbevoTemplonglong>(");
		StringFunctions.ReplaceUnqualified(ref s, "DorbevoTempchar::Parse(", "static_cast<DorbevoTempchar>(");
		StringFunctions.ReplaceUnqualified(ref s, "DorbevoTempunsignedchar::Parse(", "static_cast<DorbevoTempunsignedchar>(");
		StringFunctions.ReplaceUnqualified(ref s, "DorbevoTempunsignedint::Parse(", "static_cast<DorbevoTempunsignedint>(");
		StringFunctions.ReplaceUnqualified(ref s, "DorbevoTempunsignedlonglong::Parse(", "static_cast<DorbevoTempunsignedlonglong>(");
		StringFunctions.ReplaceUnqualified(ref s, "DorbevoTempunsignedshort::Parse(", "static_cast<DorbevoTempunsignedshort>(");
	}
	/// <summary>
	/// Converts Convert::ToX calls using the switch below for the target type; ToDecimal and
	/// unknown names add NoEquivalentToConvertClassMethod. For CString output the name becomes
	/// static_cast&lt;T&gt;. Otherwise only one-argument calls change: ToString on an argument
	/// NeedsToStringCall accepts goes to the string helper's toString, a string-variable argument
	/// goes to fromString&lt;T&gt;, and anything else becomes static_cast&lt;T&gt;; using the
	/// helper marks it used. Example: "Convert::ToInt32(text)" with a string variable text becomes
	/// the helper class name plus "::fromString&lt;int&gt;(text)".
	/// </summary>
	internal static void ConvertConvertClassMethods(ref string s)
	{
		if (!s.Contains("Convert::To"))
		{
			return;
		}
		StringFunctions.ReplaceUnqualified(ref s, "System::Convert", "Convert");

		int convertIndex = -1;
		// The search restarts one past each match; converted calls no longer contain "Convert::To"
		// and unconverted ones are passed over. Calls with several arguments stay as written
		// without a warning.
		while ((convertIndex = StringFunctions.IndexOfUnqualified(s, "Convert::To", convertIndex + 1, true, true)) > -1)
		{
			string methodName = StringFunctions.FirstQualifiedIdentifier(s.Substring(convertIndex + "Convert::".Length));
			if (methodName.Length > 0)
			{
				string nativeType;
				switch (methodName)
				{
					case "ToBoolean":
						nativeType = "bool";
						break;
					case "ToByte":
						nativeType = "DorbevoTempunsignedchar";
						break;
					case "ToChar":
						nativeType = "wchar_t";
						break;
					case "ToDecimal":
						nativeType = "";
						break;
					case "ToDouble":
						nativeType = "double";
						break;
					case "ToInt16":
						nativeType = "short";
						break;
					case "ToInt32":
						nativeType = "int";
						break;
					case "ToInt64":
						nativeType = "DorbevoTemplonglong";
						break;
					case "ToSByte":
						nativeType = "DorbevoTempchar";
						break;
					case "ToSingle":
						nativeType = "float";
						break;
					case "ToString":
						nativeType = "std::wstring";
						break;
					case "ToUInt16":
						nativeType = "DorbevoTempunsignedshort";
						break;
					case "ToUInt32":
						nativeType = "DorbevoTempunsignedint";
						break;
					case "ToUInt64":
						nativeType = "DorbevoTempunsignedlonglong";
						break;
					default:
						nativeType = "";
						break;
				}
				if (nativeType.Length > 0)
				{
					int openParenIndex = OrdinalStringExtensions.IndexOfChar(s, '(', convertIndex);
					if (openParenIndex > -1)
					{
						if (ConverterSettings.UseCStringForNative)
						{
							StringFunctions.ReplaceRange(ref s, convertIndex, openParenIndex - convertIndex, "static_cast<" + nativeType + ">");
						}
						else
						{
							string arg = StringFunctions.GetBracketContents(s, openParenIndex, BracketType.Round).Trim();
							if (arg.Length > 0)
							{
								string[] args = StringFunctions.SplitOutsideNesting(arg, ',');
								if (args.Length == 1)
								{
									bool usesHelper = false;
									if (methodName == "ToString")
									{
										if (FrameworkConversionMethods.NeedsToStringCall(arg))
										{
											usesHelper = true;
											StringFunctions.ReplaceRange(ref s, convertIndex, openParenIndex - convertIndex, CPlusTargetHelperClasses.StringHelperClassName + "::toString");
                                            HelperClassRegistry.MarkUsed(HelperClass.StringHelper);
										}
									}
									else if (DataTypeExtension.IsStringVar(arg))
									{
										usesHelper = true;
										StringFunctions.ReplaceRange(ref s, convertIndex, openParenIndex - convertIndex, CPlusTargetHelperClasses.StringHelperClassName + "::fromString<" + nativeType + ">");
                                        HelperClassRegistry.MarkUsed(HelperClass.StringHelper);
									}
									if (!usesHelper)
									{
										StringFunctions.ReplaceRange(ref s, convertIndex, openParenIndex - convertIndex, "static_cast<" + nativeType + ">");
									}
								}
							}
						}
					}
				}
				else
				{
					ConverterWarningsNotes.AddComment(CodeCommentWarning.NoEquivalentToConvertClassMethod);
				}
			}
		}
	}
	/// <summary>
	/// Replaces "x.ToString()" and "x-&gt;ToString()" with the string helper's toString(x) when
	/// NeedsToStringCall accepts x, then records NoEquivalentToToString if any ToString call other
	/// than the helper's own remains. Example: "return (a + b).ToString();" becomes "return " plus
	/// the helper name plus "::toString(a + b);", with a return keyword in the operand stripped and
	/// outer parentheses unwrapped.
	/// </summary>
	internal static void ConvertToStringCalls(ref string s)
	{
		int toStringIndex = -1;
		while ((toStringIndex = StringFunctions.IndexOfOutsideLiterals(s, "ToString()", toStringIndex + 1)) > -1)
		{
			int memberOperatorIndex;
			if (s[toStringIndex - 1] == '.')
			{
				memberOperatorIndex = toStringIndex - 1;
			}
			else if (OrdinalStringExtensions.EndsWithOrdinal(s.Substring(0, toStringIndex), "->"))
			{
				memberOperatorIndex = toStringIndex - 2;
			}
			else
			{
				memberOperatorIndex = -1;
			}
			if (memberOperatorIndex > -1)
			{
				string objectText = CodeLineHelper.GetLeftOperand(s, memberOperatorIndex, true);
				if (objectText.Length > 0)
				{
					if (StringFunctions.StartsWithText(objectText, CSharpKeywords.Return, false))
					{
						objectText = objectText.Substring(CSharpKeywords.Return.Length).TrimStart(new char[0]);
					}
					if (FrameworkConversionMethods.NeedsToStringCall(objectText))
					{
						// objectIndex is where the operand text last occurs before the member
						// operator, and the replaced range runs to the first ')' after that
						// operator, the one closing "ToString()".
						int objectIndex = OrdinalStringExtensions.LastIndexOfOrdinal(s, objectText, memberOperatorIndex);
						int closeParenIndex = OrdinalStringExtensions.IndexOfChar(s, ')', memberOperatorIndex);
						if (StringFunctions.IsFullyParenthesized(objectText))
						{
							objectText = objectText.Substring(1, objectText.Length - 2);
						}
						StringFunctions.ReplaceRange(ref s, objectIndex, 1 + closeParenIndex - objectIndex, CPlusTargetHelperClasses.StringHelperClassName + "::toString(" + objectText + ")");
                        HelperClassRegistry.MarkUsed(HelperClass.StringHelper);
					}
				}
			}
		}

		bool hasUnconvertedToString = false;
		// Any remaining ".ToString(" or "->ToString(" outside literals, including calls with
		// format arguments, or a "::ToString(" not qualified by the helper class, counts as
		// unconverted.
		if (StringFunctions.IndexOfOutsideLiterals(s, ".ToString(", 0) > -1 || StringFunctions.IndexOfOutsideLiterals(s, "->ToString(", 0) > -1)
		{
			hasUnconvertedToString = true;
		}
		else
		{
			int scopeIndex = -1;
			while ((scopeIndex = StringFunctions.IndexOfOutsideLiterals(s, "::ToString(", scopeIndex + 1)) > -1)
			{
				if (StringFunctions.LastQualifiedIdentifier(s.Substring(0, scopeIndex)) != CPlusTargetHelperClasses.StringHelperClassName)
				{
					hasUnconvertedToString = true;
					break;
				}
			}
		}
		if (hasUnconvertedToString)
		{
			ConverterWarningsNotes.AddComment(CodeCommentWarning.NoEquivalentToToString);
		}
	}
	/// <summary>
	/// True for lines beginning, after whitespace, with "using namespace System" or "using System";
	/// prefix matching also accepts nested namespaces such as "using System.Text;".
	/// </summary>
	internal static bool IsSystemUsingDirective(string s)
	{
		return OrdinalStringExtensions.StartsWithOrdinal(s.TrimStart(new char[0]), "using namespace System") || OrdinalStringExtensions.StartsWithOrdinal(s.TrimStart(new char[0]), "using System");
	}
	/// <summary>
	/// Applies simple renames across the line. Environment NewLine becomes the literal "\r\n", and
	/// string members reached through '.' or '-&gt;' outside literals are renamed per string
	/// setting, e.g. Substring to Mid for CString or substr otherwise, and IndexOf to Find or find.
	/// StartsWith, EndsWith, Split, Trim, TrimStart, TrimEnd and, for std output, Replace each add
	/// NoEquivalentToDotNetStringMethod. Boolean TrueString and FalseString become literals,
	/// IntPtr::Zero becomes 0, and a GC::SuppressFinalize statement is commented out.
	/// </summary>
	internal static void ConvertMiscellaneousMembers(ref string s)
	{
		StringFunctions.ReplaceUnqualified(ref s, "System::Environment::NewLine", "\"\\r\\n\"");
		StringFunctions.ReplaceUnqualified(ref s, "Environment::NewLine", "\"\\r\\n\"");
		if (ConverterSettings.UseCStringForNative)
		{
			StringFunctions.ReplaceOutsideLiterals(ref s, ".Substring", ".Mid");
			StringFunctions.ReplaceOutsideLiterals(ref s, "->Substring", "->Mid");
			StringFunctions.ReplaceOutsideLiterals(ref s, ".CompareTo", ".Compare");
			StringFunctions.ReplaceOutsideLiterals(ref s, "->CompareTo", "->Compare");
			StringFunctions.ReplaceOutsideLiterals(ref s, ".IndexOf", ".Find");
			StringFunctions.ReplaceOutsideLiterals(ref s, "->IndexOf", "->Find");
			StringFunctions.ReplaceOutsideLiterals(ref s, ".LastIndexOf", ".ReverseFind");
			StringFunctions.ReplaceOutsideLiterals(ref s, "->LastIndexOf", "->ReverseFind");
			StringFunctions.ReplaceOutsideLiterals(ref s, ".IndexOfAny", ".FindOneOf");
			StringFunctions.ReplaceOutsideLiterals(ref s, "->IndexOfAny", "->FindOneOf");
		}
		else
		{
			StringFunctions.ReplaceOutsideLiterals(ref s, ".Substring", ".substr");
			StringFunctions.ReplaceOutsideLiterals(ref s, "->Substring", "->substr");
			StringFunctions.ReplaceOutsideLiterals(ref s, ".CompareTo", ".compare");
			StringFunctions.ReplaceOutsideLiterals(ref s, "->CompareTo", "->compare");
			StringFunctions.ReplaceOutsideLiterals(ref s, ".IndexOf", ".find");
			StringFunctions.ReplaceOutsideLiterals(ref s, "->IndexOf", "->find");
			StringFunctions.ReplaceOutsideLiterals(ref s, ".LastIndexOf", ".rfind");
			StringFunctions.ReplaceOutsideLiterals(ref s, "->LastIndexOf", "->rfind");
			StringFunctions.ReplaceOutsideLiterals(ref s, ".IndexOfAny", ".find_first_of");
			StringFunctions.ReplaceOutsideLiterals(ref s, "->IndexOfAny", "->find_first_of");
			StringFunctions.ReplaceOutsideLiterals(ref s, ".LastIndexOfAny", ".find_last_of");
			StringFunctions.ReplaceOutsideLiterals(ref s, "->LastIndexOfAny", "->find_last_of");
		}
		if (StringFunctions.IndexOfOutsideLiterals(s, ".StartsWith(", 0) > -1 || StringFunctions.IndexOfOutsideLiterals(s, "->StartsWith(", 0) > -1)
		{
			ConverterWarningsNotes.AddComment(CodeCommentWarning.NoEquivalentToDotNetStringMethod);
		}
		if (StringFunctions.IndexOfOutsideLiterals(s, ".EndsWith(", 0) > -1 || StringFunctions.IndexOfOutsideLiterals(s, "->EndsWith(", 0) > -1)
		{
			ConverterWarningsNotes.AddComment(CodeCommentWarning.NoEquivalentToDotNetStringMethod);
		}
		if (StringFunctions.IndexOfOutsideLiterals(s, ".Split(", 0) > -1 || StringFunctions.IndexOfOutsideLiterals(s, "->Split(", 0) > -1)
		{
			ConverterWarningsNotes.AddComment(CodeCommentWarning.NoEquivalentToDotNetStringMethod);
		}
		if (StringFunctions.IndexOfOutsideLiterals(s, ".Trim(", 0) > -1 || StringFunctions.IndexOfOutsideLiterals(s, "->Trim(", 0) > -1)
		{
			ConverterWarningsNotes.AddComment(CodeCommentWarning.NoEquivalentToDotNetStringMethod);
		}
		if (StringFunctions.IndexOfOutsideLiterals(s, ".TrimStart(", 0) > -1 || StringFunctions.IndexOfOutsideLiterals(s, "->TrimStart(", 0) > -1)
		{
			ConverterWarningsNotes.AddComment(CodeCommentWarning.NoEquivalentToDotNetStringMethod);
		}
		if (StringFunctions.IndexOfOutsideLiterals(s, ".TrimEnd(", 0) > -1 || StringFunctions.IndexOfOutsideLiterals(s, "->TrimEnd(", 0) > -1)
		{
			ConverterWarningsNotes.AddComment(CodeCommentWarning.NoEquivalentToDotNetStringMethod);
		}
		if (StringFunctions.IndexOfOutsideLiterals(s, ".Replace(", 0) > -1 || StringFunctions.IndexOfOutsideLiterals(s, "->Replace(", 0) > -1)
		{
			// CString has a Replace member of its own, so only std output warns about Replace.
			if (!ConverterSettings.UseCStringForNative)
			{
				ConverterWarningsNotes.AddComment(CodeCommentWarning.NoEquivalentToDotNetStringMethod);
			}
		}
		StringFunctions.ReplaceUnqualified(ref s, "bool::FalseString", "\"False\"");
		StringFunctions.ReplaceUnqualified(ref s, "bool::TrueString", "\"True\"");
		StringFunctions.ReplaceUnqualified(ref s, "System::IntPtr::Zero", "0");
		StringFunctions.ReplaceUnqualified(ref s, "IntPtr::Zero", "0");
		// Only a statement that starts with GC::SuppressFinalize is commented out, with a
		// NoGarbageCollector warning; the same call inside an expression is kept.
		if (OrdinalStringExtensions.StartsWithOrdinal(s.TrimStart(new char[0]), "GC::SuppressFinalize"))
		{
			s = CodeLineHelper.CommentOut(s);
			ConverterWarningsNotes.AddComment(CodeCommentWarning.NoGarbageCollector);
		}
	}
	/// <summary>
	/// Converts the member access that follows a call the string converter just produced. It finds
	/// the first '(' at or after sOffset and its matching ')', builds a VariableTypeInfo for
	/// typeName with the framework name from CSharpSource, and lets ConvertAccess continue from the
	/// character after ')'. If either parenthesis is missing nothing happens; afterCallIndex and
	/// unusedIndex are locals, so only sourceListStart reaches the caller.
	/// </summary>
	private static void ProcessRemainingLine(ref string s, string typeName, ref int sourceListStart, int sOffset)
	{
		int openParenIndex = OrdinalStringExtensions.IndexOfChar(s, '(', sOffset);
		if (openParenIndex > -1)
		{
			int closeParenIndex = StringFunctions.FindClosingBracket(s, openParenIndex, BracketType.Round);
			if (closeParenIndex > -1)
			{
				VariableTypeInfo lineConverter = new VariableTypeInfo(CSharpSource.GetFrameworkTypeName(typeName), "", "", false, typeName, false, false, false, -1, -1, false);
				int unusedIndex = -1;
				int afterCallIndex = closeParenIndex + 1;
				lineConverter.ConvertAccess(ref s, "", ref sourceListStart, ref afterCallIndex, "", null, ref unusedIndex, null);
			}
		}
	}
}
