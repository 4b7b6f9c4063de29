internal static class NativeTypeConversion
{
	static NativeTypeConversion()
	{
		nativeTypes = new System.Collections.Generic.Dictionary<string, string>();

		// Maps .NET type names, short or fully qualified, to the native C++ spelling that
		// ReplaceTypeNames substitutes. Keywords for one source language are added only when that
		// language is selected, so VB "Short" or C# "byte" stay unmapped for the other language.
		nativeTypes.Add("Complex", "std::complex");
		nativeTypes.Add("System.Numerics.Complex", "std::complex");
		nativeTypes.Add("Exception", "std::exception");
		nativeTypes.Add("System.Exception", "std::exception");
		nativeTypes.Add("CharEnumerator", "std::wstring::const_iterator");
		nativeTypes.Add("System.CharEnumerator", "std::wstring::const_iterator");

		// Dictionary keys are added here instead of inline because SetDictionaryReplacement can be
		// called again later to switch between std::map and std::unordered_map. It must run before
		// any other code reads the Dictionary entries.
		SetDictionaryReplacement();
		nativeTypes.Add("SortedDictionary", "std::map");
		nativeTypes.Add("System.Collections.Generic.SortedDictionary", "std::map");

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

		nativeTypes.Add("Boolean", "bool");
		nativeTypes.Add("System.Boolean", "bool");
		// Dictionary.Add throws on a duplicate key. Each keyword is therefore added at most once,
		// and never under a spelling that another line already adds.
		if (_g1993._g1999 == _g1.CSharpCode)
		{
			nativeTypes.Add("byte", "DorbevoTempunsignedchar");
		}
		nativeTypes.Add("Byte", "DorbevoTempunsignedchar");
		nativeTypes.Add("System.Byte", "DorbevoTempunsignedchar");
		if (_g1993._g1999 == _g1.CSharpCode)
		{
			nativeTypes.Add("char", "wchar_t");
		}
		nativeTypes.Add("System.Char", "wchar_t");
		nativeTypes.Add("Char", "wchar_t");
		nativeTypes.Add("Double", "double");
		nativeTypes.Add("System.Double", "double");
		if (_g1993._g1999 == _g1.VBCode)
		{
			nativeTypes.Add("Short", "short");
		}
		nativeTypes.Add("Int16", "short");
		nativeTypes.Add("System.Int16", "short");
		if (_g1993._g1999 == _g1.VBCode)
		{
			nativeTypes.Add("Integer", "int");
		}
		nativeTypes.Add("Int32", "int");
		nativeTypes.Add("System.Int32", "int");
		// C# "long" and VB "Long" differ only in case, and both map to the same placeholder. Only
		// one of them is added, because the source language is either C# or VB.
		if (_g1993._g1999 == _g1.CSharpCode)
		{
			nativeTypes.Add("long", "DorbevoTemplonglong");
		}
		else if (_g1993._g1999 == _g1.VBCode)
		{
			nativeTypes.Add("Long", "DorbevoTemplonglong");
		}
		nativeTypes.Add("Int64", "DorbevoTemplonglong");
		nativeTypes.Add("System.Int64", "DorbevoTemplonglong");
		if (_g1993._g1999 == _g1.CSharpCode)
		{
			nativeTypes.Add("object", "Object");
		}
		nativeTypes.Add("Object", "Object");
		nativeTypes.Add("System.Object", "Object");
		if (_g1993._g1999 == _g1.VBCode)
		{
			nativeTypes.Add("Date", "DateTime");
		}
		nativeTypes.Add("System.DateTime", "DateTime");
		if (_g1993._g1999 == _g1.CSharpCode)
		{
			nativeTypes.Add("sbyte", "DorbevoTempchar");
		}
		nativeTypes.Add("SByte", "DorbevoTempchar");
		nativeTypes.Add("System.SByte", "DorbevoTempchar");
		nativeTypes.Add("Single", "float");
		nativeTypes.Add("System.Single", "float");
		if (_g1993._g1999 == _g1.CSharpCode)
		{
			nativeTypes.Add("string", "std::wstring");
		}
		nativeTypes.Add("String", "std::wstring");
		nativeTypes.Add("System.String", "std::wstring");
		if (_g1993._g1999 == _g1.CSharpCode)
		{
			nativeTypes.Add("uint", "DorbevoTempunsignedint");
		}
		else if (_g1993._g1999 == _g1.VBCode)
		{
			nativeTypes.Add("UInteger", "DorbevoTempunsignedint");
		}
		nativeTypes.Add("UInt32", "DorbevoTempunsignedint");
		nativeTypes.Add("System.UInt32", "DorbevoTempunsignedint");
		if (_g1993._g1999 == _g1.CSharpCode)
		{
			nativeTypes.Add("ulong", "DorbevoTempunsignedlonglong");
		}
		else if (_g1993._g1999 == _g1.VBCode)
		{
			nativeTypes.Add("ULong", "DorbevoTempunsignedlonglong");
		}
		nativeTypes.Add("UInt64", "DorbevoTempunsignedlonglong");
		nativeTypes.Add("System.UInt64", "DorbevoTempunsignedlonglong");
		if (_g1993._g1999 == _g1.CSharpCode)
		{
			nativeTypes.Add("ushort", "DorbevoTempunsignedshort");
		}
		else if (_g1993._g1999 == _g1.VBCode)
		{
			nativeTypes.Add("UShort", "DorbevoTempunsignedshort");
		}
		nativeTypes.Add("UInt16", "DorbevoTempunsignedshort");
		nativeTypes.Add("System.UInt16", "DorbevoTempunsignedshort");
	}
	private static System.Collections.Generic.Dictionary<string, string> nativeTypes;
	/// <summary>
	/// Overwrites the Dictionary entries in place when they already exist, so this can be called
	/// repeatedly without tripping Dictionary.Add's duplicate-key exception.
	/// </summary>
	internal static void SetDictionaryReplacement()
	{
		if (_g256._g274)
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
	/// Only VB input is touched. It normalizes lower-case VB keywords to the capitalized keys used
	/// in nativeTypes, so the lookup finds them. The matching helper is assumed to be whole-word,
	/// so "sbyte" is not caught by the "byte" rule.
	/// </summary>
	internal static void CapitalizeVBTypeNames(ref string s)
	{
		if (_g1993._g1999 == _g1.VBCode)
		{
			_g1397._g1440(ref s, "boolean", "Boolean");
			_g1397._g1440(ref s, "byte", "Byte");
			_g1397._g1440(ref s, "char", "Char");
			_g1397._g1440(ref s, "double", "Double");
			_g1397._g1440(ref s, "integer", "Integer");
			_g1397._g1440(ref s, "long", "Long");
			_g1397._g1440(ref s, "object", "Object");
			_g1397._g1440(ref s, "sbyte", "SByte");
			_g1397._g1440(ref s, "short", "Short");
			_g1397._g1440(ref s, "single", "Single");
			_g1397._g1440(ref s, "string", "String");
			_g1397._g1440(ref s, "uinteger", "UInteger");
			_g1397._g1440(ref s, "ulong", "ULong");
			_g1397._g1440(ref s, "ushort", "UShort");
		}
	}

	/// <summary>
	/// Returns "" when there is no mapping, never null. Callers must test for an empty result. "::"
	/// is turned into "." so that C++-scoped names match the dotted dictionary keys.
	/// </summary>
	internal static string GetNativeTypeName(string inputText)
	{
		// These names are already native C++ and are returned unchanged without a dictionary
		// lookup.
		if (inputText == "bool" || inputText == "double" || inputText == "float" || inputText == "int" || inputText == "short" || inputText == "DateTime") //save some time for commonly-used types
		{
			return inputText;
		}

		if (nativeTypes.ContainsKey(inputText.Replace("::", ".")))
		{
			return nativeTypes[inputText.Replace("::", ".")];
		}

		return "";
	}
	/// <summary>
	/// Rewrites static String and Char calls into native forms. Both qualified and unqualified
	/// spellings are first collapsed to lower-case "string." and "char.", so every later pattern
	/// only has to handle one spelling.
	/// </summary>
	internal static void ConvertStringAndCharMethods(ref string s, ref bool usesCType)
	{
		// "String." is replaced before "System.String.". After the first rewrite, the second
		// pattern becomes "System.string." and may never match. Keep this order in mind before
		// adding qualified patterns.
		_g1397._g1440(ref s, "String.", "string.");
		_g1397._g1440(ref s, "System.String.", "string.");
		_g1397._g1440(ref s, "Char.", "char.");
		_g1397._g1440(ref s, "System.Char.", "char.");

		if (_g256._g267)
		{
			_g1135._g1150(ref s, "string.IsNullOrEmpty", "IsEmpty", true);
		}
		else
		{
			_g1135._g1150(ref s, "string.IsNullOrEmpty", "empty", true);
		}
		_g1397._g1438(ref s, "string.Empty", "\"\"");

		int i = -1;
		// A match at index 0 ends the loop, because the test is "> 0" and not "> -1". Each
		// iteration starts searching at i + 1, which moves past the text just rewritten.
		while ((i = _g1397._g1451(s, "string.Equals(", i + 1)) > 0)
		{
			int J = _g1382._g1392(s, '(', i);
			int t = _g1397._g1457(s, J, _g1381.Round);
			if (t > -1)
			{
				string x = _g1397._g1488(s, J, _g1381.Round).Trim();
				// An empty argument list stops the whole scan instead of skipping ahead, since
				// there is nothing to compare.
				if (x.Length == 0)
				{
					break;
				}
				string[] y = _g1397._g1446(x, ',');
				// Only the two-argument form is rewritten. An Equals call with a comparison type
				// is left in place.
				if (y.Length == 2)
				{
					// A leading "!" is absorbed into the replacement, so !string.Equals(a, b)
					// becomes a != b and does not become !a == b.
					if (_g1397._g1479(s, i - 1) == '!')
					{
						int @as = _g1382._g1395(s, '!', i - 1);
						_g1397._g1437(ref s, @as, 1 + t - @as, y[0] + " != " + y[1]);
					}
					else
					{
						_g1397._g1437(ref s, i, 1 + t - i, y[0] + " == " + y[1]);
					}
				}
			}
		}

		// usesCType is set only when "char." appears, so callers add the ctype header just for
		// lines that need it.
		if (_g1397._g1451(s, "char.", 0) > -1)
		{
			usesCType = true;
			// IsLetterOrDigit is rewritten before IsLetter. If the order were reversed, the
			// shorter prefix could claim the longer name first.
			_g1135._g1151(ref s, "char.IsLetterOrDigit", "isalnum", 1);
			_g1135._g1151(ref s, "char.IsLetter", "isalpha", 1);
			_g1135._g1151(ref s, "char.IsControl", "iscntrl", 1);
			_g1135._g1151(ref s, "char.IsDigit", "isdigit", 1);
			_g1135._g1151(ref s, "char.IsLower", "islower", 1);
			_g1135._g1151(ref s, "char.IsPunctuation", "ispunct", 1);
			_g1135._g1151(ref s, "char.IsWhiteSpace", "isspace", 1);
			_g1135._g1151(ref s, "char.IsUpper", "isupper", 1);
			_g1135._g1151(ref s, "char.ToLower", "tolower", 1);
			_g1135._g1151(ref s, "char.ToUpper", "toupper", 1);
		}

		int by = -1; //Examples: string.Compare(value, 0, value2, 0, 14) == 0; or string.Compare("abc", "def", true) == 0;
		// This loop continues while the result is "> -1", so unlike the Equals loop above it also
		// matches at index 0.
		while ((by = _g1397._g1448(s, "string.Compare(", by + 1)) > -1)
		{
			int df = _g1382._g1392(s, '(', by);
			string dg = _g1397._g1488(s, df, _g1381.Round).Trim();
			if (dg.Length > 0)
			{
				int dh = _g1397._g1457(s, df, _g1381.Round);
				string[] di = _g1397._g1446(dg, ',');
				string dj;

				if (_g256._g267)
				{
					dj = "Compare";
				}
				else
				{
					dj = "compare";
				}

				// Two arguments: string.Compare(a, b) becomes a.compare(b). With a
				// case-insensitive third argument the call falls through to the warning.
				if (di.Length == 2)
				{
					_g1397._g1437(ref s, by, 1 + dh - by, di[0].Trim() + "." + dj + "(" + di[1].Trim() + ")");
				}
				else if (di.Length == 5)
				{
					string dk = di[0].Trim();
					string dl = di[1].Trim();
					string dm = di[2].Trim();
					string dn = di[3].Trim();
					string @do = di[4].Trim();

					// The five-argument form is (strA, indexA, strB, indexB, length). When indexB
					// is "0", strB is passed whole. For example, string.Compare(v, 0, v2, 0, 14)
					// becomes v.compare(0, 14, v2).
					if (dn == "0")
					{
						_g1397._g1437(ref s, by, 1 + dh - by, dk + "." + dj + "(" + dl + ", " + @do + ", " + dm + ")");
					}
					else
					{
						// With a nonzero indexB, a substring of strB is passed: (indexA, length,
						// strB, indexB, length). The length argument is used for both.
						_g1397._g1437(ref s, by, 1 + dh - by, dk + "." + dj + "(" + dl + ", " + @do + ", " + dm + ", " + dn + ", " + @do + ")");
					}
				}
				else
				{
					// Any other arity cannot be expressed in native form, so a warning is emitted
					// and the text is left as written.
					_g1075._g1093(_g1074.StringCompareNotConverted);
				}
			}
		}
	}
	/// <summary>
	/// sOffset points just past the object name, at the member access. The checks run in order, and
	/// the first match wins and returns.
	/// </summary>
	internal static void ConvertDictionaryMember(ref string s, string objName, ref int sourceListStart, ref int sOffset)
	{
		if (_g1176._g1210(ref s, sOffset, false))
		{
			return;
		}

		// .Add(k, v) becomes .insert(make_pair(k, v)). The whole argument list, including its
		// comma, is passed to make_pair.
		if (sOffset < s.Length && _g1382._g1385(s.Substring(sOffset), ".Add("))
		{ //For SortedDictionary, Dictionary, SortedSet, HashSet
			int openParenIndex = _g1382._g1392(s, '(', sOffset);
			int closeParenIndex = _g1397._g1457(s, openParenIndex, _g1381.Round);
			if (closeParenIndex > -1)
			{
				string insertedText = _g1397._g1488(s, openParenIndex, _g1381.Round).Trim();
				_g1397._g1437(ref s, sOffset, 1 + closeParenIndex - sOffset, ".insert(make_pair(" + insertedText + "))");
				return;
			}
		}
		if (sOffset < s.Length && _g1382._g1385(s.Substring(sOffset), ".ContainsKey("))
		{ //For SortedDictionary, Dictionary
			int openParenIndex = _g1382._g1392(s, '(', sOffset);
			int closeParenIndex = _g1397._g1457(s, openParenIndex, _g1381.Round);
			if (closeParenIndex > -1)
			{
				string key = _g1397._g1488(s, openParenIndex, _g1381.Round).Trim();
				// A "!" before the object flips the test. !d.ContainsKey(k) is replaced from the
				// "!" onward with d.find(k) == d.end(), so the object name is repeated.
				if (sourceListStart - 1 > 0 && _g1397._g1479(s, sourceListStart - 1) == '!')
				{
					int J = _g1382._g1395(s, '!', sourceListStart - 1);
					_g1397._g1437(ref s, J, 1 + closeParenIndex - J, objName + ".find(" + key + ") == " + objName + ".end()");
				}
				else
				{
					_g1397._g1437(ref s, sOffset, 1 + closeParenIndex - sOffset, ".find(" + key + ") != " + objName + ".end()");
				}
				return;
			}
		}

		if (_g1135._g1139(ref s, sOffset, "Remove", "erase"))
		{
			return;
		}
		// "Count == 0" is tried before plain "Count". Otherwise "Count" would match first and
		// leave "size() == 0" instead of "empty()".
		if (_g1135._g1139(ref s, sOffset, "Count == 0", "empty()"))
		{
			return;
		}
		// The same spaced and unspaced variants are checked, since the text is matched literally.
		if (_g1135._g1139(ref s, sOffset, "Count==0", "empty()"))
		{
			return;
		}
		if (_g1135._g1139(ref s, sOffset, "Count", "size()"))
		{
			return;
		}
		if (_g1135._g1139(ref s, sOffset, "Clear()", "clear()"))
		{
			return;
		}
		_g1135._g1139(ref s, sOffset, "GetEnumerator()", "begin()");
	}

	/// <summary>
	/// sourceListStart is the index of the array name and sOffset the position just after it. Both
	/// are by value, so the caller does not see them move.
	/// </summary>
	internal static void ConvertArrayMember(ref string s, string objName, int sourceListStart, int sOffset)
	{
		if (_g1176._g1210(ref s, sOffset, true))
		{
			return;
		}

		if (_g1135._g1139(ref s, sOffset, "Length == 0", "empty()"))
		{
			return;
		}
		if (_g1135._g1139(ref s, sOffset, "Length==0", "empty()"))
		{
			return;
		}
		if (_g1135._g1139(ref s, sOffset, "Length", "size()"))
		{
			return;
		}
		if (_g1135._g1139(ref s, sOffset, "GetEnumerator()", "begin()"))
		{
			return;
		}

		// Only handles Array.Sort(arr) when the argument is exactly this array. Any extra
		// argument, such as a comparer, leaves the call unchanged.
		if (sourceListStart > 0 && _g1382._g1386(s.Substring(0, sourceListStart), "Array.Sort("))
		{
			int openParenIndex = _g1382._g1395(s, '(', sourceListStart);
			int closeParenIndex = _g1397._g1457(s, openParenIndex, _g1381.Round);
			if (closeParenIndex > -1)
			{
				string arg = _g1397._g1488(s, openParenIndex, closeParenIndex).Trim();
				if (arg == objName)
				{
					int J;
					// The replacement has to start at "System" for the qualified form, or a stray
					// "System." would be left in front of std::sort.
					if (_g1382._g1386(s.Substring(0, sourceListStart), "System.Array.Sort("))
					{
						J = _g1382._g1390(s, "System", sourceListStart);
					}
					else
					{
						J = _g1382._g1390(s, "Array", sourceListStart);
					}
					_g1397._g1437(ref s, J, 1 + closeParenIndex - J, "std::sort(" + objName + ".begin(), " + objName + ".end())");
				}
			}
		}
	}
	/// <summary>
	/// Reports whether the converted line needs the algorithm header. The cheap "std::" test skips
	/// the six longer searches on most lines.
	/// </summary>
	internal static bool UsesAlgorithmHeader(string s)
	{
		if (_g1382._g1387(s, "std::") > -1)
		{
			if (_g1382._g1387(s, "std::reverse(") > -1 || _g1382._g1387(s, "std::sort(") > -1 || _g1382._g1387(s, "std::find(") > -1 || _g1382._g1387(s, "std::for_each(") > -1 || _g1382._g1387(s, "std::find_if(") > -1 || _g1382._g1387(s, "std::count_if(") > -1)
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Returns true once a member has been handled, even if the argument check then refused to
	/// rewrite it. This keeps callers from trying more patterns on the same member.
	/// </summary>
	private static bool ConvertCommonCollectionMember(ref string s, string objName, ref int sourceListStart, ref int sOffset)
	{
		if (_g1135._g1139(ref s, sOffset, "GetEnumerator()", "begin()"))
		{
			return true;
		}
		if (_g1135._g1139(ref s, sOffset, "Clear()", "clear()"))
		{
			return true;
		}
		if (_g1135._g1139(ref s, sOffset, "Count == 0", "empty()"))
		{
			return true;
		}
		if (_g1135._g1139(ref s, sOffset, "Count==0", "empty()"))
		{
			return true;
		}
		if (_g1135._g1139(ref s, sOffset, "Count", "size()"))
		{
			return true;
		}

		// After a whole-expression rewrite, both indices are set to the end of the string. This
		// tells the caller that nothing is left to scan on this line.
		if (sOffset < s.Length && _g1382._g1385(s.Substring(sOffset), ".Reverse()"))
		{ //For List and LinkedList
			int closeParenIndex = _g1382._g1392(s, ')', sOffset);
			_g1397._g1437(ref s, sourceListStart, 1 + closeParenIndex - sourceListStart, "std::reverse(" + objName + ".begin(), " + objName + ".end())");
			sourceListStart = s.Length - 1;
			sOffset = s.Length;
			return true;
		}
		if (sOffset < s.Length && _g1382._g1385(s.Substring(sOffset), ".Contains("))
		{ //For List
			int openParenIndex = _g1382._g1392(s, '(', sOffset);
			// The close paren is the first ')' after the member, not the matching one. An argument
			// that contains parentheses is cut short here.
			int closeParenIndex = _g1382._g1392(s, ')', sOffset);
			string arg = _g1397._g1488(s, openParenIndex, _g1381.Round).Trim();
			// Only a single argument is accepted. Overloads with a start index or a comparer are
			// left unconverted.
			if (arg.Length > 0 && _g1397._g1446(arg, ',').Length == 1)
			{
				_g1397._g1437(ref s, sourceListStart, 1 + closeParenIndex - sourceListStart, "std::find(" + objName + ".begin(), " + objName + ".end(), " + arg + ") != " + objName + ".end()");
				sourceListStart = s.Length - 1;
				sOffset = s.Length;
			}
			return true;
		}
		if (sOffset < s.Length && _g1382._g1385(s.Substring(sOffset), ".Sort()"))
		{ //For List
			int closeParenIndex = _g1382._g1392(s, ')', sOffset);
			_g1397._g1437(ref s, sourceListStart, 1 + closeParenIndex - sourceListStart, "std::sort(" + objName + ".begin(), " + objName + ".end())");
			sourceListStart = s.Length - 1;
			sOffset = s.Length;
			return true;
		}
		if (sOffset < s.Length && _g1382._g1385(s.Substring(sOffset), ".ForEach("))
		{ //For List and LinkedList
			int openParenIndex = _g1382._g1392(s, '(', sOffset);
			int closeParenIndex = _g1382._g1392(s, ')', sOffset);
			string arg = _g1397._g1488(s, openParenIndex, _g1381.Round).Trim();

			if (arg.Length > 0 && _g1397._g1446(arg, ',').Length == 1)
			{
				_g1397._g1437(ref s, sourceListStart, 1 + closeParenIndex - sourceListStart, "std::for_each(" + objName + ".begin(), " + objName + ".end(), " + arg + ")");
				sourceListStart = s.Length - 1;
				sOffset = s.Length;
			}
			return true;
		}
		if (sOffset < s.Length && _g1382._g1385(s.Substring(sOffset), ".Exists("))
		{ //For List
			int openParenIndex = _g1382._g1392(s, '(', sOffset);
			int closeParenIndex = _g1382._g1392(s, ')', sOffset);
			string arg = _g1397._g1488(s, openParenIndex, _g1381.Round).Trim();
			if (arg.Length > 0 && _g1397._g1446(arg, ',').Length == 1)
			{
				_g1397._g1437(ref s, sourceListStart, 1 + closeParenIndex - sourceListStart, "std::find_if(" + objName + ".begin(), " + objName + ".end(), " + arg + ") != " + objName + ".end()");
				sourceListStart = s.Length - 1;
				sOffset = s.Length;
			}
			return true;
		}
		if (sOffset < s.Length && _g1382._g1385(s.Substring(sOffset), ".TrueForAll("))
		{ //For List
			int openParenIndex = _g1382._g1392(s, '(', sOffset);
			int closeParenIndex = _g1382._g1392(s, ')', sOffset);
			string arg = _g1397._g1488(s, openParenIndex, _g1381.Round).Trim();
			if (arg.Length > 0 && _g1397._g1446(arg, ',').Length == 1)
			{
				// TrueForAll has no direct STL form. It is expressed as count_if(...) == size(),
				// which is also true for an empty list.
				_g1397._g1437(ref s, sourceListStart, 1 + closeParenIndex - sourceListStart, "std::count_if(" + objName + ".begin(), " + objName + ".end(), " + arg + ") == " + objName + ".size()");
				sourceListStart = s.Length - 1;
				sOffset = s.Length;
			}
			return true;
		}

		return false;
	}
	internal static void ConvertSetMember(ref string s, string objName, ref int sourceListStart, ref int sOffset)
	{
		// Sets use insert instead of push_back. This check runs before the shared collection
		// members.
		if (_g1135._g1139(ref s, sOffset, "Add", "insert"))
		{
			return;
		}
		ConvertCommonCollectionMember(ref s, objName, ref sourceListStart, ref sOffset);
	}
	internal static void ConvertListMember(ref string s, string objName, ref int sourceListStart, ref int sOffset)
	{
		if (_g1176._g1210(ref s, sOffset, false))
		{
			return;
		}

		// For lists, Add becomes push_back. This runs before the shared code, which does not
		// handle Add.
		if (_g1135._g1139(ref s, sOffset, "Add", "push_back"))
		{
			return;
		}

		if (sOffset < s.Length && _g1382._g1385(s.Substring(sOffset), ".RemoveAt("))
		{ //For List and LinkedList
			// The spacing is normalized first so that the exact "Count - 1" pattern below matches
			// both spellings.
			_g1397._g1438(ref s, objName + ".Count-1", objName + ".Count - 1");

			// Only RemoveAt(last index) becomes pop_back(). Any other index is left as written.
			if (_g1135._g1139(ref s, sOffset, "RemoveAt(" + objName + ".Count - 1)", "pop_back()"))
			{
				return;
			}
			// A VB object name may hold parentheses where the C# form has brackets. The pattern is
			// retried with that spelling.
			if (_g1993._g1999 == _g1.VBCode && _g1135._g1139(ref s, sOffset, "RemoveAt(" + objName.Replace("[", "(").Replace("]", ")") + ".Count - 1)", "pop_back()"))
			{
				return;
			}
		}

		_g1397._g1438(ref s, objName + " [", objName + "["); //In case someone puts a space between the List name and open square bracket.

		if (sOffset < s.Length && _g1382._g1385(s.Substring(sOffset), ".Capacity"))
		{
			_g1135._g1144(ref s, "Capacity", "", "capacity", sOffset + 1);
			return;
		}

		ConvertCommonCollectionMember(ref s, objName, ref sourceListStart, ref sOffset);
	}
	internal static void ConvertLinkedListMember(ref string s, string objName, ref int sourceListStart, ref int sOffset)
	{
		if (_g1176._g1210(ref s, sOffset, false))
		{
			return;
		}
		if (_g1135._g1139(ref s, sOffset, "AddLast", "push_back"))
		{
			return;
		}
		if (_g1135._g1139(ref s, sOffset, "AddFirst", "push_front"))
		{
			return;
		}
		if (_g1135._g1139(ref s, sOffset, "RemoveLast()", "pop_back()"))
		{
			return;
		}
		if (_g1135._g1139(ref s, sOffset, "RemoveFirst()", "pop_front()"))
		{
			return;
		}
		if (_g1135._g1139(ref s, sOffset, "Last.Value", "back()"))
		{
			return;
		}
		if (_g1135._g1139(ref s, sOffset, "First.Value", "front()"))
		{
			return;
		}
		if (_g1135._g1139(ref s, sOffset, "Remove", "remove"))
		{
			return;
		}

		ConvertCommonCollectionMember(ref s, objName, ref sourceListStart, ref sOffset);
	}
	internal static void ConvertQueueMember(ref string s, string objName, ref int sourceListStart, ref int sOffset)
	{
		if (_g1176._g1210(ref s, sOffset, false))
		{
			return;
		}

		if (_g1135._g1139(ref s, sOffset, "Enqueue", "push"))
		{
			return;
		}
		if (_g1135._g1139(ref s, sOffset, "Dequeue()", "pop()"))
		{
			return;
		}
		if (_g1135._g1139(ref s, sOffset, "Peek()", "front()"))
		{
			return;
		}

		ConvertCommonCollectionMember(ref s, objName, ref sourceListStart, ref sOffset);
	}
	internal static void ConvertStackMember(ref string s, string objName, ref int sourceListStart, ref int sOffset)
	{
		if (_g1176._g1210(ref s, sOffset, false))
		{
			return;
		}

		if (_g1135._g1139(ref s, sOffset, "Push", "push"))
		{
			return;
		}
		if (_g1135._g1139(ref s, sOffset, "Pop()", "pop()"))
		{
			return;
		}
		if (_g1135._g1139(ref s, sOffset, "Peek()", "top()"))
		{
			return;
		}

		ConvertCommonCollectionMember(ref s, objName, ref sourceListStart, ref sOffset);
	}
	/// <summary>
	/// The rewrite depends on whether the enumerator is dereferenced through Current, advanced with
	/// MoveNext, or used bare. avoidPointers holds only when both the caller flag and the global
	/// setting are on.
	/// </summary>
	internal static void ConvertEnumeratorMember(ref string s, string objName, _g1175 objectType, ref string enumeratorTypeName, ref int sourceListStart, ref int sOffset, bool fullPointerSetting)
	{
		bool avoidPointers = fullPointerSetting && _g256._g270;

		if (sOffset < s.Length && _g1382._g1385(s.Substring(sOffset), ".Current"))
		{ //a foreach loop (as opposed to a ++ loop), or Dictionary enumerator
			// For "e.Current.X", the Current access is replaced with a placeholder token that
			// depends on the container kind, to be resolved later. Kinds other than list and
			// dictionary simply lose ".Current".
			if (_g1382._g1385(s.Substring(sOffset), ".Current."))
			{
				s = s.Remove(sOffset, ".Current".Length);

				if (objectType == _g1175.ListType)
				{
					s = s.Insert(sOffset, "DorbevoEnumeratorListItem");
				}
				else if (objectType == _g1175.DictionaryType)
				{
					if (_g1397._g1412(s.Substring(sOffset), ".Key", false))
					{
						_g1397._g1437(ref s, sOffset, ".Key".Length, "DorbevoEnumeratorKey");
					}
					else if (_g1397._g1412(s.Substring(sOffset), ".Value", false))
					{
						_g1397._g1437(ref s, sOffset, ".Value".Length, "DorbevoEnumeratorValue");
					}
				}
			}
			else if (!avoidPointers)
			{
				//The enumerator is a pointer, so remove ".Current" and add '*' before the enumerator name
				s = s.Remove(sOffset, ".Current".Length);
				// The '*' goes in at sourceListStart, which lies before sOffset. Both indices move
				// by one so they still point at the same text.
				s = s.Insert(sourceListStart, "*");
				sourceListStart += 1; //to adjust for the Insert() just performed
				sOffset += 1; //to move past the just-inserted '*'
			}
			return;
		}
		else if (sOffset < s.Length && _g1382._g1385(s.Substring(sOffset), ".MoveNext()"))
		{
			string line = s.Trim();
			//We can unquestionably replace the ".MoveNext()" call with a ++ code:
			if (line.TrimEnd(';') == objName + ".MoveNext()")
			{
				s = _g1397._g1407(s) + objName + "++;";
			}
			else if (_g1397._g1412(s.TrimStart(new char[0]), _g2121._g2146, false, _g1993._g1998 != _g1.VBCode) && _g1382._g1386(s.Replace(" ", ""), objName.Replace(" ", "") + ".MoveNext();)"))
			{ //We can unquestionably replace the "while(enumerator.MoveNext())" code with a for loop that iterates through the whole thing:
				// In a for header, "e.MoveNext();)" becomes the loop test plus increment. The
				// header's last semicolon is then removed so the header keeps exactly two
				// separators.
				_g1397._g1437(ref s, sourceListStart, objName.Length + ".MoveNext()".Length, objName + " != " + enumeratorTypeName + ".end(); ++" + objName);
				int lastSemicolonIndex = _g1382._g1395(s, ';');
				s = s.Remove(lastSemicolonIndex, 1);
			}
			else if (_g1397._g1412(s.TrimStart(new char[0]), _g2121._g2196, false, _g1993._g1998 != _g1.VBCode))
			{ //We can unquestionably replace the "do" and "while(enumerator.MoveNext())" code with a for loop that iterates through the whole thing:
				_g1397._g1437(ref s, sourceListStart, objName.Length + ".MoveNext()".Length, objName + " != " + enumeratorTypeName + ".end()");
			}
			else
			{
				// Any other use is turned into a post-increment that is compared with end(). The
				// increment happens before the test.
				_g1397._g1437(ref s, sourceListStart, objName.Length + ".MoveNext()".Length, objName + "++ != " + enumeratorTypeName + ".end()");
			}
			return;
		}
		else
		{
			//We don't have to change the line if it is a declaration (like "while" statement)
			if (!_g1397._g1412(s.TrimStart(new char[0]), _g2121._g2146, false, _g1993._g1998 != _g1.VBCode) && !_g1397._g1412(s.TrimStart(new char[0]), _g2121._g2196, false, _g1993._g1998 != _g1.VBCode))
			{

				// Dictionary Key and Value become ->first and ->second, because the enumerator is
				// an iterator over pairs.
				if (objectType == _g1175.DictionaryType && _g1397._g1412(s.Substring(sOffset), ".Key", false))
				{
					_g1397._g1437(ref s, sOffset, ".Key".Length, "->first");
				}
				else if (objectType == _g1175.DictionaryType && _g1397._g1412(s.Substring(sOffset), ".Value", false))
				{
					_g1397._g1437(ref s, sOffset, ".Value".Length, "->second");
				}
				else if (objectType == _g1175.DictionaryKeyCollectionType)
				{
					s = s.Insert(sOffset, "->first");
				}
				else if (objectType == _g1175.DictionaryValueCollectionType)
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
						char charAtSOffset = _g1397._g1477(s, sOffset);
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
						char charPrecedingSourceListStart = _g1397._g1479(s, sourceListStart - 1);
						// These preceding characters mean the enumerator is used as a value in an
						// expression, so it must be dereferenced.
						if (charPrecedingSourceListStart == '=' || charPrecedingSourceListStart == '(' || charPrecedingSourceListStart == '[' || charPrecedingSourceListStart == ',' || charPrecedingSourceListStart == '+' || charPrecedingSourceListStart == '-' || charPrecedingSourceListStart == '*' || charPrecedingSourceListStart == '\\' || charPrecedingSourceListStart == '<' || charPrecedingSourceListStart == '>')
						{
							needsPointer = true;
						}
					}
					if (needsPointer)
					{
						// A member access needs parentheses. Without them, *item.Length would
						// apply the member before the dereference.
						if (replaceDotWithTwoParenAndDot && s[sOffset] == '.')
						{  //add parentheses around the dereferenced object, e.g. (*item).Length instead of *item.Length
							s = s.Remove(sOffset, 1);
							s = s.Insert(sOffset, ").");
							s = s.Insert(sourceListStart, "(*");
							// Two characters, "(*", are inserted before sOffset, so both indices
							// move by 2.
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
					// When pointers are avoided, the element is used directly, so -> is turned
					// back into "."
					_g1397._g1440(ref s, objName + "->first", objName + ".first");
					_g1397._g1440(ref s, objName + "->second", objName + ".second");
				}
			}
		}
		//detect the case of: fooIterator++;
		_g1664._g1687(ref s, objName);

		// For "e = x.begin()" or "x.GetEnumerator()", the container name is recorded. Later
		// ".end()" comparisons are built from enumeratorTypeName.
		if (sOffset < s.Length && _g1382._g1385(s.Substring(sOffset), " = "))
		{//detect the case of: iterator = foo.begin();
			int beginIndex = sOffset + " = ".Length;
			string newEnumeratorTypeName = _g1397._g1483(s.Substring(beginIndex));
			if (newEnumeratorTypeName.Length > 0)
			{
				if (_g1382._g1386(newEnumeratorTypeName, ".GetEnumerator") || _g1382._g1386(newEnumeratorTypeName, ".begin"))
				{ //GetEnumerator is for dictionaries, begin is for other containers
					int periodIndex = _g1382._g1395(newEnumeratorTypeName, '.');
					enumeratorTypeName = newEnumeratorTypeName.Substring(0, periodIndex);
				}
			}
		}
	}
	/// <summary>
	/// this[i] becomes this-&gt;operator[](i). The loop exits when a bracket is left unclosed.
	/// </summary>
	internal static void ConvertIndexerCalls(ref string s, string dclTypeName)
	{
		int bracketIndex = -1;
		while ((bracketIndex = _g1397._g1448(s, "this[", bracketIndex + 1)) > -1)
		{
			int openIndex = _g1382._g1392(s, '[', bracketIndex);
			int closeIndex = _g1397._g1457(s, openIndex, _g1381.Square);
			if (closeIndex == -1)
			{
				return;
			}
			string tempVarName = _g1397._g1488(s, openIndex, closeIndex).Trim();
			_g1397._g1437(ref s, openIndex, 1 + closeIndex - openIndex, "->operator[](" + tempVarName + ")");
		}
		if (dclTypeName.Length > 0)
		{
			bracketIndex = -1;
			// The declaring type is converted to "::" form to match already-scoped
			// "Type::default[...]" text.
			while ((bracketIndex = _g1397._g1448(s, dclTypeName.Replace(".", "::") + "::default[", bracketIndex + 1)) > -1)
			{
				int openIndex = _g1382._g1392(s, '[', bracketIndex);
				int closeIndex = _g1397._g1457(s, openIndex, _g1381.Square);
				if (closeIndex == -1)
				{
					return;
				}
				string tempVarName = _g1397._g1488(s, openIndex, closeIndex).Trim();
				int sColonIndex = _g1382._g1390(s, "::", openIndex);
				_g1397._g1437(ref s, sColonIndex, 1 + closeIndex - sColonIndex, "::operator[](" + tempVarName + ")");
			}
		}
	}

	private static int tempVectorCount = 0;

	/// <summary>
	/// Each read increments the counter. The first name is "tempVector", the second "tempVector2",
	/// and so on, so names stay unique until ResetTempVectorCount.
	/// </summary>
	private static string NextTempVectorName
	{
		get
		{
			tempVectorCount++;
			return "tempVector" + (tempVectorCount > 1 ? tempVectorCount.ToString() : "");
		}
	}
	internal static void ResetTempVectorCount()
	{
		tempVectorCount = 0;
	}

	/// <summary>
	/// Rewrites array initializer braces. For C++/CLI the "new T&lt;...&gt;" prefix is dropped. For
	/// native C++ the brace contents are moved into a named const array in "variables", and a
	/// vector is built from it. variablesUsed reports whether anything was appended.
	/// </summary>
	internal static void ConvertArrayInitializers(ref string s, System.Text.StringBuilder variables, bool makeTempVariable, string lead, out bool variablesUsed)
	{
		variablesUsed = false;

		if (_g256._g279) //C++/CLI code
		{
			int closeCurlyBraceIndex = s.Length;
			// The scan runs from right to left, so removing text at or after closeCurlyBraceIndex
			// does not shift the indices still to be visited.
			while ((closeCurlyBraceIndex = _g1397._g1447(s, '}', closeCurlyBraceIndex - 1)) > 0)
			{
				int openCurlyBraceIndex = _g1397._g1458(s, closeCurlyBraceIndex, _g1381.Curly);
				if (openCurlyBraceIndex > 0)
				{
					char charPrecedingCurlyBrace = _g1397._g1479(s, openCurlyBraceIndex - 1);
					bool braceInBrackets = false;
					int arrayNewIndex;

					if (charPrecedingCurlyBrace == ')') //code is (new string[]) {...}
					{
						int openParenIndex = _g1382._g1395(s, ')', openCurlyBraceIndex - 1);
						int closeParenIndex = _g1397._g1458(s, openParenIndex, _g1381.Round);
						if (closeParenIndex == -1)
						{
							return;
						}
						arrayNewIndex = closeParenIndex - 1;
					}
					else if (charPrecedingCurlyBrace == ']' && closeCurlyBraceIndex + 1 < s.Length && s[closeCurlyBraceIndex + 1] == ')') //code is (new string[]{...})
					{
						int openSquareIndex = _g1382._g1395(s, ']', openCurlyBraceIndex - 1);
						if (s[openSquareIndex - 1] != '[')
						{
							continue;
						}
						int closeParenIndex = _g1397._g1458(s, closeCurlyBraceIndex + 1, _g1381.Round);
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
					if (_g1397._g1479(s, arrayNewIndex) == '>')
					{
						int closeAngleIndex = _g1382._g1395(s, '>', arrayNewIndex);
						int openAngleIndex = _g1397._g1458(s, closeAngleIndex, _g1381.Angle);
						if (openAngleIndex == -1)
						{
							return;
						}
						string typeName = _g1397._g1486(s.Substring(0, openAngleIndex));
						int typeNameIndex = _g1382._g1390(s, typeName, openAngleIndex);
						int newIndex;
						if (_g1397._g1414(s.Substring(0, typeNameIndex).TrimEnd(new char[0]), "new", false))
						{
							newIndex = _g1382._g1390(s, "new", typeNameIndex);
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
						// The text before openCurlyBrace has been removed, so scanning restarts
						// from where the "new" used to be.
						closeCurlyBraceIndex = newIndex;
					}
				}
			}
		}
		else
		{ //C++ or C++/CX code
			int openCurlyBraceIndex = 0;
			// The scan starts at index 1, so a brace at index 0 is skipped. That brace would have
			// no preceding character to classify anyway.
			while ((openCurlyBraceIndex = _g1397._g1448(s, '{', openCurlyBraceIndex + 1)) > 0)
			{
				int closeCurlyBraceIndex = _g1397._g1457(s, openCurlyBraceIndex, _g1381.Curly);
				if (closeCurlyBraceIndex == -1)
				{
					return;
				}
				bool isArrayCode = false;
				int firstArrayBracketIndex = -1;
				int secondArrayBracketIndex = -1;
				int arrayStartIndex = -1;
				int arrayEndIndex = -1;
				char charBeforeOpenCurly = _g1397._g1479(s, openCurlyBraceIndex - 1);
				if (charBeforeOpenCurly == '=')
				{
					int equalsSignIndex = _g1382._g1395(s, '=', openCurlyBraceIndex - 1);
					if (!_g1397._g1471(s, equalsSignIndex, _g1381.Round) && _g1382._g1385(s.TrimStart(new char[0]), "std::vector<"))
					{ //then it is {...}; preceded by std::vector<...> name = (not within parentheses)
						firstArrayBracketIndex = _g1382._g1392(s, '<');
						secondArrayBracketIndex = _g1397._g1503(s, firstArrayBracketIndex);
						arrayStartIndex = openCurlyBraceIndex;
						arrayEndIndex = closeCurlyBraceIndex;
						isArrayCode = true;
					}
				}
				else if (charBeforeOpenCurly == '>')
				{
					secondArrayBracketIndex = _g1382._g1395(s, '>', openCurlyBraceIndex - 1);
					firstArrayBracketIndex = _g1397._g1458(s, secondArrayBracketIndex, _g1381.Angle);
					if (firstArrayBracketIndex == -1)
					{
						return;
					}
					if (_g1382._g1386(s.Substring(0, firstArrayBracketIndex).TrimEnd(new char[0]), "std::vector"))
					{ //then it is {...}; preceded by std::vector<...> or (std::vector<...>)
						int parenVectorIndex = _g1382._g1390(s, "std::vector", firstArrayBracketIndex);
						bool usingOldFormat = false;
						if (parenVectorIndex > 0 && _g1397._g1479(s, parenVectorIndex - 1) == '(')
						{
							int openRoundIndex = _g1382._g1395(s, '(', parenVectorIndex - 1);
							if (_g1397._g1479(s, openRoundIndex - 1) == '>')
							{
								int closeAngleIndex = _g1382._g1395(s, '>', openRoundIndex - 1);
								int openAngleIndex = _g1397._g1458(s, closeAngleIndex, _g1381.Angle);
								if (openAngleIndex == -1)
								{
									return;
								}
								if (_g1382._g1386(s.Substring(0, openAngleIndex).TrimEnd(new char[0]), "std::vector"))
								{
									int closeRoundIndex = _g1397._g1457(s, openRoundIndex, _g1381.Round);
									if (closeRoundIndex == -1)
									{
										return;
									}
									arrayStartIndex = _g1382._g1390(s, "std::vector", openAngleIndex);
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
					if (_g1382._g1387(s, "std::vector") == -1)
					{
						return;
					}
					int closeSquareIndex = _g1382._g1395(s, ']', openCurlyBraceIndex - 1);
					int openSquareIndex = _g1397._g1494(s, closeSquareIndex, _g1381.Square);
					if (openSquareIndex == -1)
					{
						return;
					}
					int precedingListDllIndex;
					int closeAngleIndex;
					int openAngleIndex;
					if (_g1397._g1479(s, openSquareIndex - 1) == '>')
					{
						closeAngleIndex = _g1382._g1395(s, '>', openSquareIndex - 1);
						openAngleIndex = _g1397._g1494(s, closeAngleIndex, _g1381.Angle);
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
					string dllName = _g1397._g1486(s.Substring(0, precedingListDllIndex));
					if (dllName.Length > 0)
					{
						int newIndex = _g1382._g1390(s, dllName, precedingListDllIndex);
						if (_g1382._g1386(s.Substring(0, newIndex).TrimEnd(new char[0]), "new"))
						{
							int vectorIndex = _g1382._g1390(s, "new", newIndex);
							if (_g1397._g1479(s, vectorIndex - 1) == '(') //then it is new (std::vector<...>{...}); preceded by new (std::vector<...>
							{
								int closeRoundIndex = _g1382._g1395(s, '(', vectorIndex - 1);
								if (_g1397._g1479(s, closeRoundIndex - 1) == '>')
								{
									secondArrayBracketIndex = _g1382._g1395(s, '>', closeRoundIndex - 1);
									firstArrayBracketIndex = _g1397._g1458(s, secondArrayBracketIndex, _g1381.Angle);
									if (_g1382._g1386(s.Substring(0, firstArrayBracketIndex).TrimEnd(new char[0]), "std::vector"))
									{ //then it is {...}; preceded by (std::vector<...>)
										arrayStartIndex = _g1382._g1390(s, "std::vector", firstArrayBracketIndex);
										arrayEndIndex = _g1397._g1457(s, closeRoundIndex, _g1381.Round);
										isArrayCode = true;
									}
								}
							}
						}
					}
				}

				if (isArrayCode)
				{
					// The opening "{" of a scope block is written only once per call, before the
					// first temporary array.
					if (makeTempVariable && !variablesUsed)
					{
						variables.Append(_g1397._g1402 + _g1397._g1498(lead + "{"));
						variablesUsed = true;
					}
					string arrayContents = s.Substring(openCurlyBraceIndex, 1 + closeCurlyBraceIndex - openCurlyBraceIndex);
					string type = _g1397._g1488(s, firstArrayBracketIndex, secondArrayBracketIndex).Trim();
					string tempVarName = NextTempVectorName;

					string tempCode = _g1397._g1407(s) + "const " + type + " " + tempVarName + "[] = " + arrayContents + ";";
					tempCode = _g1397._g1498(tempCode);
					_g559._g575(ref tempCode);
					variables.Append(_g1397._g1402 + tempCode);

					// For example, std::vector<int>{1,2} becomes std::vector<int>(tempVector,
					// tempVector + sizeof(tempVector) / sizeof(tempVector[0])), where the element
					// count comes from sizeof.
					_g1397._g1437(ref s, arrayStartIndex, 1 + arrayEndIndex - arrayStartIndex, "std::vector<" + type + ">(" + tempVarName + ", " + tempVarName + " + sizeof(" + tempVarName + ") / sizeof(" + tempVarName + "[0]))");
				}
			}
		}
	}

	private static string StripIndirection(string t)
	{
		return t.TrimEnd(new char[] {'*', '&', '^', '%', ' '});
	}
	/// <summary>
	/// Const references are used only when the setting is on and the line has no pointer, handle or
	/// array syntax.
	/// </summary>
	private static bool UseConstReference(string s)
	{
		return _g256._g280 && _g1382._g1392(s, '*') == -1 && _g1382._g1392(s, '^') == -1 && _g1382._g1392(s, '[') == -1;
	}
	/// <summary>
	/// Turns a property's get and set into get_ and set_ methods, as pure virtual declarations, a
	/// __declspec(property), or "ignore" placeholders. Lines set to "ignore" are dropped by the
	/// caller.
	/// </summary>
	internal static void ConvertPropertyDeclaration(ref string s, System.Collections.Generic.List<string> sourceCode, int sourceCodeIndex)
	{
		int getParenIndex = _g1397._g1448(s, "::get(", 0);
		if (getParenIndex > -1)
		{
			int scopeIndex = _g1382._g1390(s, "::", getParenIndex - 1);
			if (scopeIndex > -1)
			{
				// "::get" is removed first and then the prefix is inserted at scopeIndex. The
				// insertion point lies before the removed text, so its index is still valid.
				s = s.Remove(getParenIndex, "::get".Length);
				s = s.Insert(scopeIndex + "::".Length, _g1176._g1203); //keyword get becomes get_
				if (UseConstReference(s))
				{ //Then prepend 'const' and use '&' for the return type.
					int spaceIndex = _g1382._g1395(s, ' ', scopeIndex);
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
						_g1397._g1437(ref s, spaceIndex, 1, _g178._g219("&"));
						s = _g1397._g1407(s) + "const " + s.Trim();
					}
				}
				// Getters never change the object, so they are marked const.
				s += " const";
			}
			return;
		}

		int setParenIndex = _g1397._g1448(s, "::set(", 0);
		if (setParenIndex > -1)
		{
			int scopeIndex = _g1382._g1390(s, "::", setParenIndex - 1);
			if (scopeIndex > -1)
			{
				s = s.Remove(setParenIndex, "::set".Length);
				s = s.Insert(scopeIndex + "::".Length, _g1176._g1204); //keyword set becomes set_
				if (UseConstReference(s))
				{ //Then make the value parameter a const reference.
					int openParenIndex = _g1382._g1392(s, '(');
					if (openParenIndex > -1)
					{
						char charAfterParen = _g1397._g1477(s, openParenIndex + 1);
						int parameterIndex = _g1382._g1392(s, charAfterParen, openParenIndex + 1);
						int spaceIndex = _g1382._g1392(s, ' ', parameterIndex);
						// If the parameter already carries "const", no second const reference is
						// added.
						if (spaceIndex > -1 && _g1397._g1451(s, "const ", openParenIndex + 1, false) == -1)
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
							_g1397._g1437(ref s, spaceIndex, 1, _g178._g219("&"));
							s = s.Insert(openParenIndex + 1, "const ");
						}
					}
				}
			}
			return;
		}

		int classIndex = _g1397._g1451(s, _g2121._g2172, 0);
		if (classIndex == -1)
		{
			return;
		}
		bool hasType = _g1397._g1451(s, _g2121._g2181, 0) > -1;
		if (_g1382._g1384(s, '}'))
		{ //Then it is a single-line property definition, like: std::wstring status {std::wstring get(){...} void set(std::wstring value){...}}
			int closeIndex = _g1397._g1458(s, s.Length - 1, _g1381.Curly);
			if (closeIndex > -1)
			{
				string tempProperty = s.Substring(0, closeIndex).TrimEnd(new char[0]);
				string tempName = _g1397._g1485(tempProperty);
				int propIndex = _g1382._g1390(tempProperty, tempName);
				int beginTypeDeclarationIndex = classIndex + _g2121._g2172.Length;
				string tempTypeName = s.Substring(0, propIndex).Substring(beginTypeDeclarationIndex).Trim();
				string potentialPointerTypeName = StripIndirection(tempTypeName);
				// Each generated declaration is inserted on the line below the previous one. This
				// keeps the getter declaration above the setter.
				int targetCppIndex = sourceCodeIndex;

				bool isGetMethodDefined = _g1397._g1451(s, "get(", 0) > -1;
				if (isGetMethodDefined)
				{
					targetCppIndex += 1;
					if (UseConstReference(s))
					{
						sourceCode.Insert(targetCppIndex, _g1397._g1407(s) + _g2121._g2193 + " const " + potentialPointerTypeName + _g178._g219("&") + _g1176._g1203 + tempName + "() const = 0;");
					}
					else
					{
						sourceCode.Insert(targetCppIndex, _g1397._g1407(s) + _g2121._g2193 + " " + tempTypeName + " " + _g1176._g1203 + tempName + "() const = 0;");
					}
				}

				bool isSetMethodDefined = s.Contains("void set(");
				if (isSetMethodDefined)
				{
					targetCppIndex += 1;
					if (UseConstReference(s))
					{
						if (_g256._g299)
						{
							sourceCode.Insert(targetCppIndex, _g1397._g1407(s) + _g2121._g2193 + " " + _g2121._g2194 + " " + _g1176._g1204 + tempName + "(const " + potentialPointerTypeName + _g178._g219("&") + _g2121._g2192 + ") = 0;");
						}
						else
						{
							sourceCode.Insert(targetCppIndex, _g1397._g1407(s) + _g2121._g2193 + " " + _g2121._g2194 + " " + _g1176._g1204 + tempName + "(const " + potentialPointerTypeName + "&) = 0;");
						}
					}
					else
					{
						bool isWideString = potentialPointerTypeName == "std::wstring";
						bool isString = !isWideString && _g1382._g1385(potentialPointerTypeName, "std::");
						bool usePointer, useReference;
						_g178._g245(tempTypeName, isWideString, isString, false, true, out usePointer, out useReference);
						if (_g256._g299)
						{
							sourceCode.Insert(targetCppIndex, _g1397._g1407(s) + _g2121._g2193 + " " + _g2121._g2194 + " " + _g1176._g1204 + tempName + "(" + (usePointer ? "const " : "") + (useReference ? potentialPointerTypeName + _g178._g219("&") : tempTypeName) + _g2121._g2192 + ") = 0;");
						}
						else
						{
							sourceCode.Insert(targetCppIndex, _g1397._g1407(s) + _g2121._g2193 + " " + _g2121._g2194 + " " + _g1176._g1204 + tempName + "(" + (usePointer ? "const " : "") + (useReference ? potentialPointerTypeName + "&" : tempTypeName) + ") = 0;");
						}
					}
				}

				if (_g256._g294)
				{ //If a property to member variable conversion is needed, create the __declspec(property) code in the class declaration
					s = _g1397._g1407(s) + tempTypeName + " __declspec(property(" + (isGetMethodDefined ? "get=" + _g1176._g1203 + tempName + (isSetMethodDefined ? ", " : "") : "") + (isSetMethodDefined ? "put=" + _g1176._g1204 + tempName : "") + ")) " + tempName + ";";
				}
				else
				{
					// Without the property setting, the line is marked "ignore" so that only the
					// generated accessors remain.
					s = "ignore";
				}
			}
			return;
		}

		//Else it is a multi-line property definition
		string propertyName = _g1397._g1485(s);
		int propertyNameIndex = _g1382._g1390(s, propertyName);
		int typeStartIndex = classIndex + _g2121._g2172.Length;
		string type = s.Substring(0, propertyNameIndex).Substring(typeStartIndex).Trim();
		string indirectionType = StripIndirection(type); //removes *, &, ^, % at the end of the property type
		bool hasGetter = false;
		int getLineIndex;

		if (_g468._g485(sourceCode, " get(", sourceCodeIndex + 1, false, false, out getLineIndex, "", false) || _g468._g485(sourceCode, "^get(", sourceCodeIndex + 1, false, false, out getLineIndex, "", false))
		{
			hasGetter = true;
			string tempString;
			if (hasType) // C++/CLI
			{
				tempString = _g1397._g1407(sourceCode[getLineIndex]) + _g2121._g2181 + " " + sourceCode[getLineIndex].Trim();
			}
			else // C++
			{
				tempString = sourceCode[getLineIndex].TrimEnd(new char[0]);
			}
			bool semiColonFound = _g1382._g1384(tempString, ';');
			if (semiColonFound)
			{
				tempString = tempString.TrimEnd(new char[] { ';', ' ' });
			}
			if (UseConstReference(s))
			{
				tempString = _g1397._g1407(tempString) + "const " + tempString.TrimStart(new char[0]);
				_g1397._g1440(ref tempString, type, indirectionType + _g178._g219("&"), false, false, true);
				tempString = tempString.Replace(" & ", " &");
			}

			tempString = tempString + " const";

			if (semiColonFound)
			{
				tempString = tempString + ";";
			}

			// Appending " const" can leave it after override, sealed or virtual. These swaps put
			// the qualifiers back in valid C++ order.
			_g1397._g1440(ref tempString, "override const", "const override", false, false, true);
			_g1397._g1440(ref tempString, "sealed const", "const sealed", false, false, true);
			_g1397._g1440(ref tempString, "const virtual", "virtual const", false, false, true);

			// replace get keyword by get_ + property name
			int keywordIndex = _g1382._g1387(tempString, "get(");
			_g1397._g1437(ref tempString, keywordIndex, "get".Length, _g1176._g1203 + propertyName);

			int tempStringLength = _g1397._g1407(tempString).Length;

			int indentingVar;

			// The indent is reduced by at most 4, the level removed along with the property block,
			// and never by more than the line has.
			if (tempStringLength >= 4)
			{
				indentingVar = 4;
			}
			else
			{
				indentingVar = tempStringLength;
			}

			_g1397._g1501(ref tempString, indentingVar);
			sourceCode[getLineIndex] = tempString;

			if (!_g1382._g1384(tempString, ';'))
			{
				int bodyOpenIndex;
				_g468._g485(sourceCode, "{", getLineIndex + 1, true, false, out bodyOpenIndex, "", false);
				for (int bodyCloseIndex = _g468._g482(sourceCode, bodyOpenIndex), k = bodyOpenIndex; k <= bodyCloseIndex; k++)
				{
					string tempText = sourceCode[k];
					_g1397._g1501(ref tempText, indentingVar);
					sourceCode[k] = tempText;
				}
			}
		}

		bool hasSetter = false;
		int setLineIndex;
		if (_g468._g485(sourceCode, "void set(", sourceCodeIndex + 1, false, false, out setLineIndex, "", false))
		{
			hasSetter = true;
			string tempString;
			if (hasType)
			{
				tempString = _g1397._g1407(sourceCode[setLineIndex]) + _g2121._g2181 + " " + sourceCode[setLineIndex].Trim();
			}
			else
			{
				tempString = sourceCode[setLineIndex].TrimEnd(new char[0]);
			}

			if (UseConstReference(s) && _g1397._g1451(tempString, "const ", 0) == -1)
			{
				_g1397._g1440(ref tempString, type, "const " + indirectionType + _g178._g219("&"), false, false, true);
				tempString = tempString.Replace(" & ", " &");
			}

			// replace set keyword by set_ + property name
			int keywordIndex = _g1382._g1387(tempString, " set(") + 1;
			_g1397._g1437(ref tempString, keywordIndex, "set".Length, _g1176._g1204 + propertyName);

			int tempStringLength = _g1397._g1407(tempString).Length;

			int indentingVar;

			if (tempStringLength >= 4)
			{
				indentingVar = 4;
			}
			else
			{
				indentingVar = tempStringLength;
			}

			_g1397._g1501(ref tempString, indentingVar);
			sourceCode[setLineIndex] = tempString;

			if (!_g1382._g1384(tempString, ';'))
			{
				int bodyOpenIndex;
				_g468._g485(sourceCode, "{", setLineIndex + 1, true, false, out bodyOpenIndex, "", false);
				for (int bodyCloseIndex = _g468._g482(sourceCode, bodyOpenIndex), k = bodyOpenIndex; k <= bodyCloseIndex; k++)
				{
					string tempText = sourceCode[k];
					_g1397._g1501(ref tempText, indentingVar);
					sourceCode[k] = tempText;
				}
			}
		}

		if (_g256._g294)
		{ //If a property to member variable conversion is needed, create the __declspec(property) code in the class declaration
			s = _g1397._g1407(s) + type + " __declspec(property(" + (hasGetter ? "get=" + _g1176._g1203 + propertyName + (hasSetter ? ", " : "") : "") + (hasSetter ? "put=" + _g1176._g1204 + propertyName : "") + ")) " + propertyName + ";";
		}
		else
		{
			s = "ignore";
		}
		int openBraceIndex;
		// The property's own braces are marked "ignore", because its accessors now stand alone as
		// members.
		if (_g468._g485(sourceCode, "{", sourceCodeIndex + 1, false, false, out openBraceIndex, "", true))
		{
			int closeBraceIndex = _g468._g482(sourceCode, openBraceIndex);
			if (closeBraceIndex > -1)
			{
				sourceCode[openBraceIndex] = "ignore";
				sourceCode[closeBraceIndex] = "ignore";
			}
		}
	}
	internal static void ConvertIndexerDeclaration(ref string s, System.Collections.Generic.List<string> sourceCode, int sourceCodeIndex)
	{
		//show the get operator[] code for indexers
		int getIndex = _g1397._g1448(s, "::default::get(", 0);
		if (getIndex > -1)
		{
			string typeName = _g1397._g1486(s.Substring(0, getIndex));
			int setterLineIndex;
			_g468._g485(sourceCode, typeName + "::default::set(", sourceCodeIndex + 1, false, false, out setterLineIndex, "", true);
			// When a setter exists, the getter returns a reference, so that operator[] can also be
			// assigned through.
			if (setterLineIndex > -1)
			{ //Then it's not a read-only indexer
				string returnTypeName = _g1397._g1483(s);
				if (returnTypeName.Length > 0)
				{ //return a reference from the get function
					_g1397._g1438(ref s, returnTypeName + "^ ", returnTypeName + " ", false, false, true);
					_g1397._g1438(ref s, returnTypeName + " ^", returnTypeName + " ", false, false, true);
					_g1397._g1438(ref s, returnTypeName + " ", returnTypeName + _g178._g219("&"), false, false, true);
				}
			}
			_g1397._g1438(ref s, "::default::get(", "::operator [](", false, false, true);
			return;
		}

		int setIndex = _g1397._g1448(s, "::default::set(", 0);
		if (setIndex > -1)
		{
			// A separate indexer setter cannot be expressed, since a single operator[] serves both
			// uses. The setter is commented out and a warning is raised.
			_g1075._g1093(_g1074.CannotSpecifySeparateIndexerSetLogic);
			_g468._g474(ref s, sourceCode, sourceCodeIndex);
			return;
		}

		int dclIndex = _g1397._g1451(s, _g2121._g2172, 0);
		if (dclIndex == -1)
		{
			return;
		}

		int openSquareIndex = _g1382._g1387(s, "[");

		if (openSquareIndex == -1 || _g1397._g1471(s, openSquareIndex, _g1381.Round) || _g1397._g1471(s, openSquareIndex, _g1381.Angle))
		{
			return;
		}

		int nameIndex = _g1397._g1451(s, _g2121._g2133 + "[", 0);
		if (nameIndex == -1)
		{
			//There is no operator[] specified, so it may be a VB default indexer
			string name = _g1397._g1485(s.Substring(0, openSquareIndex));
			if (name.Length == 0)
			{
				return;
			}
			nameIndex = _g1382._g1390(s, name, openSquareIndex);
		}

		if (_g1382._g1384(s, '}'))
		{ //single-line indexer definition
			bool isSetDefined = s.Contains("void set(");
			string declaredType = s.Substring(0, nameIndex).TrimEnd(new char[] { '^', ' ' });
			_g1397._g1438(ref declaredType, _g2121._g2172 + " ", "", false, false, true);
			string indexParameters = _g1397._g1488(s, openSquareIndex, _g1381.Square).Trim();
			// A single-line indexer becomes a pure virtual operator[]. It returns a reference only
			// when a setter is present.
			s = declaredType + (isSetDefined ? _g178._g219("&") : " ") + "operator [](" + indexParameters + ") = 0;";
			return;
		}

		bool hasSetter = false;
		string returnType = "";
		bool isHandle = false;
		string parameters = "";
		bool isDeclarationOnly = false;
		int getLineIndex;
		if (_g468._g485(sourceCode, " get(", sourceCodeIndex + 1, false, false, out getLineIndex, "", false) || _g468._g485(sourceCode, "^get(", sourceCodeIndex + 1, false, false, out getLineIndex, "", false))
		{
			string getLine = sourceCode[getLineIndex].Trim();
			int keywordIndex = _g1382._g1387(getLine, "get(");
			int parenIndex = keywordIndex + "get".Length;
			parameters = _g1397._g1488(getLine, parenIndex, _g1381.Round).Trim();
			returnType = getLine.Substring(0, keywordIndex).Trim();
			if (_g1382._g1384(returnType, '^'))
			{
				returnType = returnType.TrimEnd(new char[] { '^', ' ' });
				isHandle = true;
			}
			sourceCode[getLineIndex] = "ignore";
			if (_g1382._g1384(getLine, ';'))
			{
				isDeclarationOnly = true;
			}
			else
			{
				int bodyOpenIndex;
				_g468._g485(sourceCode, "{", getLineIndex + 1, true, false, out bodyOpenIndex, "", false);
				int bodyCloseIndex = _g468._g482(sourceCode, bodyOpenIndex);
				sourceCode[bodyOpenIndex] = "ignore";
				sourceCode[bodyCloseIndex] = "ignore";
				for (int k = bodyOpenIndex + 1; k < bodyCloseIndex; k++)
				{
					string line = sourceCode[k];
					_g1397._g1501(ref line, 4);
					sourceCode[k] = line;
				}
			}
		}
		else
		{
			return;
		}

		int setLineIndex;
		if (_g468._g485(sourceCode, "void set(", sourceCodeIndex + 1, false, false, out setLineIndex, "", false))
		{
			hasSetter = true;
			string setLine = sourceCode[setLineIndex].TrimEnd(new char[0]);
			if (_g1382._g1384(setLine, ';'))
			{
				isDeclarationOnly = true;
				sourceCode[setLineIndex] = "ignore";
			}
			else
			{
				_g468._g474(ref setLine, sourceCode, setLineIndex);
				sourceCode[setLineIndex] = _g1664._g1683(_g1397._g1407(sourceCode[setLineIndex]) + _g2121._g2180);
				_g1075._g1093(_g1074.CannotSpecifySeparateIndexerSetLogic);
			}
		}

		// Precedence: a setter gives "&", otherwise a handle return gives "*", otherwise the value
		// is returned by copy.
		string separator;
		if (hasSetter)
		{
			separator = _g178._g219("&");
		}
		else if (isHandle)
		{
			separator = _g178._g219("*");
		}
		else
		{
			separator = " ";
		}
		s = _g1397._g1407(s) + returnType + separator + "operator [](" + parameters + ")";
		if (isDeclarationOnly)
		{
			s = s + ";";
			int openBraceIndex;
			if (_g468._g485(sourceCode, "{", sourceCodeIndex + 1, false, false, out openBraceIndex, "", true))
			{
				int closeBraceIndex = _g468._g482(sourceCode, openBraceIndex);
				if (closeBraceIndex > -1)
				{
					sourceCode[openBraceIndex] = "ignore";
					sourceCode[closeBraceIndex] = "ignore";
				}
			}
		}
	}
	internal static void ConvertComplexMember(ref string s, string objName, ref int sourceListStart, ref int sOffset)
	{
		if (sOffset >= s.Length)
		{
			return;
		}
		_g1135._g1142(ref s, objName, "Imaginary", "std::imag", ref sourceListStart, ref sOffset);
		_g1135._g1142(ref s, objName, "Real", "std::real", ref sourceListStart, ref sOffset);
		_g1135._g1142(ref s, objName, "Phase", "std::arg", ref sourceListStart, ref sOffset);

		// Static Complex calls are only recognized when the object is the whole argument, as in
		// Complex.Abs(z).
		if (sourceListStart > 0 && _g1397._g1479(s, sourceListStart - 1) == '(' && sOffset < s.Length && _g1397._g1477(s, sOffset) == ')')
		{
			int openParenIndex = _g1382._g1395(s, '(', sourceListStart);
			string methodName = _g1397._g1486(s.Substring(0, openParenIndex));
			if (methodName.Length > 0)
			{
				int methodIndex = _g1382._g1390(s, methodName, openParenIndex - 1);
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
				if (nativeName.Length > 0)
				{
					_g1397._g1437(ref s, methodIndex, methodName.Length, nativeName);
					// The method name sits before both indices, so both move by the change in
					// length.
					int shift = nativeName.Length - methodName.Length;
					sourceListStart += shift;
					sOffset += shift;
				}
			}
		}
	}
	internal static void ConvertExceptionMember(ref string s, string objName, ref int sourceListStart, ref int sOffset)
	{
		if (sOffset >= s.Length)
		{
			return;
		}
		if (_g1135._g1139(ref s, sOffset, "Message", "what()"))
		{
			return;
		}
		_g1135._g1139(ref s, sOffset, "ToString()", "what()");
	}
	internal static void ConvertStringMember(ref string s, string objName, ref int sourceListStart, ref int sOffset)
	{
		if (!_g256._g267)
		{
			_g1176._g1196(ref s, ref sourceListStart, ref sOffset);
		}
		if (sOffset >= s.Length)
		{
			return;
		}
		_g1664._g1687(ref s, objName);

		// a.Equals(b) becomes a == b. A leading "!" is deleted and the operator becomes !=, so the
		// indices are found again afterwards.
		if (_g1382._g1385(s.Substring(sOffset), ".Equals("))
		{
			int openParenIndex = _g1382._g1392(s, '(', sOffset);
			int closeParenIndex = _g1397._g1457(s, openParenIndex, _g1381.Round);
			string arg = _g1397._g1488(s, openParenIndex, closeParenIndex).Trim();
			if (arg.Length > 0 && _g1397._g1446(arg, ',').Length == 1)
			{
				if (_g1397._g1479(s, sourceListStart - 1) == '!')
				{
					_g1397._g1437(ref s, sOffset, 1 + closeParenIndex - sOffset, " != " + arg);
					int notIndex = _g1382._g1395(s, '!', sourceListStart - 1);
					s = s.Remove(notIndex, 1);
					sourceListStart = _g1397._g1451(s, objName, notIndex);
					sOffset = sourceListStart + objName.Length;
					return;
				}
				_g1397._g1437(ref s, sOffset, 1 + closeParenIndex - sOffset, " == " + arg);
			}
			return;
		}

		string rest = s.Substring(sOffset).TrimStart(new char[0]);
		// Comparing a string with null becomes comparing it with "", because std::wstring cannot
		// be null.
		if (_g1382._g1385(rest, "= " + _g2121._g2164) || _g1382._g1385(rest, "== " + _g2121._g2164) || _g1382._g1385(rest, "==" + _g2121._g2164) || _g1382._g1385(rest, "!= " + _g2121._g2164) || _g1382._g1385(rest, "!=" + _g2121._g2164))
		{
			int nullIndex = _g1382._g1387(s, _g2121._g2164, sOffset);
			_g1397._g1437(ref s, nullIndex, _g2121._g2164.Length, "\"\"");
			return;
		}

		if (!_g256._g267)
		{
			// ToLower and ToUpper can only become an in-place std::transform when the call stands
			// alone or is assigned back to the same variable.
			if (sourceListStart == 0 || s.Substring(0, sourceListStart).Trim().Length == 0 || s.Substring(0, sourceListStart).Trim() == objName + " =")
			{
				if (_g1382._g1385(s.Substring(sOffset), ".ToLower()") || _g1382._g1385(s.Substring(sOffset), ".ToUpper()"))
				{
					int openParenIndex = _g1382._g1392(s, '(', sOffset);
					int closeParenIndex = _g1397._g1457(s, openParenIndex, _g1381.Round);
					if (_g1664._g1668(s, closeParenIndex + 1))
					{
						string transformFunction = _g1382._g1385(s.Substring(sOffset), ".ToLower()") ? "tolower" : "toupper";
						s = _g1397._g1407(s) + "std::transform(" + objName + ".begin(), " + objName + ".end(), " + objName + ".begin(), " + transformFunction + ")" + s.Substring(closeParenIndex + 1);
						sourceListStart = _g1382._g1387(s, objName + ".begin()");
						sOffset = sourceListStart + objName.Length;
						int transformIndex = _g1382._g1387(s, "std::transform");
						ProcessRemainingLine(ref s, "System.String", ref transformIndex, transformIndex);
					}
					return;
				}
			}
		}

		if (_g256._g267 && sourceListStart > 0 && s.Substring(0, sourceListStart).Trim() == objName + " =")
		{
			string methodName = "";
			if (_g1382._g1385(s.Substring(sOffset), ".Replace("))
			{
				methodName = "Replace";
			}
			else if (_g1382._g1385(s.Substring(sOffset), ".TrimEnd("))
			{
				methodName = "TrimEnd";
			}
			else if (_g1382._g1385(s.Substring(sOffset), ".TrimStart("))
			{
				methodName = "TrimStart";
			}
			else if (_g1382._g1385(s.Substring(sOffset), ".Trim("))
			{
				methodName = "Trim";
			}
			if (methodName.Length > 0)
			{
				int openParenIndex = _g1382._g1392(s, '(', sOffset);
				int closeParenIndex = _g1397._g1457(s, openParenIndex, _g1381.Round);
				if (closeParenIndex > -1 && (closeParenIndex == s.Length - 1 || s.Substring(closeParenIndex + 1).Trim(new char[] { ' ', ';' }).Length == 0))
				{
					string lead = _g1397._g1407(s);
					string args = _g1397._g1488(s, openParenIndex, _g1381.Round).Trim();
					if (methodName == "Replace")
					{
						// The MFC-style string's Replace works in place, so "s = s.Replace(...)"
						// is reduced to the call alone.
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
						// Trim has no single in-place form here, so it becomes TrimLeft followed
						// by TrimRight.
						s = lead + objName + ".TrimLeft(" + args + "); " + objName + ".TrimRight(" + args + ");";
					}
					sourceListStart = _g1397._g1451(s, objName, 0);
					sOffset = sourceListStart + objName.Length;
					return;
				}
			}
		}

		if (_g1993._g1999 == _g1.VBCode)
		{
			_g1135._g1156(ref s, objName, sourceListStart, "Chars");
		}

		if (_g256._g267)
		{
			if (_g1135._g1139(ref s, sOffset, "Remove", "Delete"))
			{
				return;
			}
		}
		else if (_g1382._g1385(s.Substring(sOffset), ".Remove("))
		{
			// erase and insert change the string in place, so they are only valid when the result
			// is assigned to the same object or discarded.
			if (sourceListStart == 0 || s.Substring(0, sourceListStart).Trim().Length == 0 || s.Substring(0, sourceListStart).Trim() == objName + " =")
			{
				int openParenIndex = _g1382._g1392(s, '(', sOffset);
				int closeParenIndex = _g1397._g1457(s, openParenIndex, _g1381.Round);
				if (_g1664._g1668(s, closeParenIndex + 1))
				{
					if (s.Substring(0, sourceListStart).Trim() == objName + " =")
					{
						s = _g1397._g1407(s) + objName + ".erase" + s.Substring(openParenIndex);
						sourceListStart = _g1382._g1387(s, objName);
						sOffset = sourceListStart + objName.Length;
					}
					else
					{
						_g1397._g1437(ref s, sOffset, ".Remove".Length, ".erase");
					}
					ProcessRemainingLine(ref s, "System.String", ref sourceListStart, sOffset);
				}
				else
				{
					_g1075._g1093(_g1074.NoNativeEquivalentForStringRemoveUnlessAssigningToString);
				}
			}
			else
			{
				_g1075._g1093(_g1074.NoNativeEquivalentForStringRemoveUnlessAssigningToString);
			}
		}

		if (!_g256._g267 && _g1382._g1385(s.Substring(sOffset), ".Insert("))
		{
			if (sourceListStart == 0 || s.Substring(0, sourceListStart).Trim().Length == 0 || s.Substring(0, sourceListStart).Trim() == objName + " =")
			{
				int openParenIndex = _g1382._g1392(s, '(', sOffset);
				int closeParenIndex = _g1397._g1457(s, openParenIndex, _g1381.Round);
				if (_g1664._g1668(s, closeParenIndex + 1))
				{
					if (s.Substring(0, sourceListStart).Trim() == objName + " =")
					{
						s = _g1397._g1407(s) + objName + ".insert" + s.Substring(openParenIndex);
						sourceListStart = _g1382._g1387(s, objName);
						sOffset = sourceListStart + objName.Length;
					}
					else
					{
						_g1397._g1437(ref s, sOffset, ".Insert".Length, ".insert");
					}
					ProcessRemainingLine(ref s, "System.String", ref sourceListStart, sOffset);
				}
				else
				{
					_g1075._g1093(_g1074.NoNativeEquivalentForStringInsertUnlessAssigningToString);
				}
			}
			else
			{
				_g1075._g1093(_g1074.NoNativeEquivalentForStringInsertUnlessAssigningToString);
			}
		}

		if (_g256._g267)
		{
			if (_g1993._g1999 == _g1.VBCode && _g1135._g1139(ref s, sOffset, "Length()", "GetLength()"))
			{
				return;
			}
			if (_g1135._g1139(ref s, sOffset, "Length", "GetLength()"))
			{
				return;
			}
		}
		else
		{
			if (_g1993._g1999 == _g1.VBCode && _g1135._g1139(ref s, sOffset, "Length()", "length()"))
			{
				return;
			}
			if (_g1135._g1139(ref s, sOffset, "Length", "length()"))
			{
				return;
			}
		}
		if (!_g256._g267 && _g1135._g1139(ref s, sOffset, "GetEnumerator()", "begin()"))
		{
			return;
		}

		if (sOffset < s.Length && _g1382._g1385(s.Substring(sOffset), ".Contains("))
		{
			int openParenIndex = _g1382._g1392(s, '(', sOffset);
			int closeParenIndex = _g1397._g1457(s, openParenIndex, _g1381.Round);
			if (closeParenIndex > -1)
			{
				string arg = _g1397._g1488(s, openParenIndex, _g1381.Round).Trim();
				string findName;
				if (_g256._g267)
				{
					findName = "Find";
				}
				else
				{
					findName = "find";
				}
				if (_g256._g267)
				{
					// The result of Find is cast to int, because it is compared against -1 to test
					// for a match.
					_g1397._g1437(ref s, sourceListStart, 1 + closeParenIndex - sourceListStart, "(int)(" + objName + "." + findName + "(" + arg + ")) > -1");
					int castLength = "(int)(".Length;
					sourceListStart += castLength;
					sOffset += castLength;
					return;
				}
				// The std find returns npos when nothing is found, so containment is tested with
				// != npos.
				_g1397._g1437(ref s, sourceListStart, 1 + closeParenIndex - sourceListStart, objName + "." + findName + "(" + arg + ") != string::npos");
			}
		}
	}
	internal static void ReplaceTypeNames(ref string s)
	{
		_g1397._g1438(ref s, "::Enumerator", "::const_iterator");
		_g1397._g1440(ref s, "IntPtr", "void*");
		_g1397._g1440(ref s, "System::IntPtr", "void*");

		// Every key is also tried in "::" form, because earlier passes may already have scoped the
		// type.
		foreach (string typeName in nativeTypes.Keys)
		{
			if (!_g2318._g1620(typeName))
			{
				int typeIndex = -1;
				while ((typeIndex = _g1397._g1451(s, typeName, typeIndex + 1)) > -1)
				{
					_g1135._g1138(ref s, typeIndex, typeName, nativeTypes[typeName]);
				}
				if (_g1382._g1392(typeName, '.') > -1)
				{
					string scopedTypeName = typeName.Replace(".", "::");
					typeIndex = -1;
					while ((typeIndex = _g1397._g1451(s, scopedTypeName, typeIndex + 1)) > -1)
					{
						_g1135._g1138(ref s, typeIndex, scopedTypeName, nativeTypes[typeName]);
					}
				}
			}
		}

		// std::wstring-scoped npos and handle forms left by the type rewrite are normalized here.
		_g1397._g1440(ref s, "std::wstring::npos", "string::npos");
		_g1397._g1440(ref s, "std::wstring^", "std::wstring ");
		_g1397._g1440(ref s, "std::wstring ^", "std::wstring ");
		_g1397._g1459(ref s);
		_g1397._g1440(ref s, "std::wstring ,", "std::wstring,");
		_g1397._g1440(ref s, "std::wstring >", "std::wstring>");
	}
	internal static void ConvertDoubleLimits(ref string s, ref bool usesFloatLimits)
	{
		_g1397._g1440(ref s, "System.Double.MaxValue", "double.MaxValue");
		_g1397._g1440(ref s, "Double.MaxValue", "double.MaxValue");
		if (_g1397._g1451(s, "double.MaxValue", 0) > -1)
		{
			_g1397._g1440(ref s, "double.MaxValue", "DBL_MAX");
			usesFloatLimits = true;
		}
		_g1397._g1440(ref s, "System.Double.MinValue", "double.MinValue");
		_g1397._g1440(ref s, "Double.MinValue", "double.MinValue");
		if (_g1397._g1451(s, "double.MinValue", 0) > -1)
		{
			_g1397._g1440(ref s, "double.MinValue", "-DBL_MAX");
			usesFloatLimits = true;
		}
	}
	internal static void ConvertMathMethods(ref string s, ref bool usesMath, ref bool usesMathDefines)
	{
		_g1397._g1440(ref s, "System.Math.", "Math.");
		_g1135._g1151(ref s, "System.Numerics.Complex.FromPolarCoordinates", "std::polar", 2);
		_g1135._g1151(ref s, "Complex.FromPolarCoordinates", "std::polar", 2);

		bool hasMath = false;
		int mathIndex = -1;
		while ((mathIndex = _g1397._g1451(s, "Math.", mathIndex + 1)) > -1)
		{
			hasMath = true;
			// usesMath stays false for lines that use only Min and Max, since those map to
			// std::max and std::min, not to math-header functions.
			if (!_g1382._g1385(s.Substring(mathIndex), "Math.Min") && !_g1382._g1385(s.Substring(mathIndex), "Math.Max"))
			{
				usesMath = true;
				break;
			}
		}
		if (!hasMath)
		{
			return;
		}

		if (_g1397._g1451(s, "Math.E", 0) > -1)
		{
			_g1397._g1440(ref s, "Math.E", "M_E");
			usesMathDefines = true;
		}
		if (_g1397._g1451(s, "Math.PI", 0) > -1)
		{
			_g1397._g1440(ref s, "Math.PI", "M_PI");
			usesMathDefines = true;
		}
		_g1135._g1151(ref s, "Math.Abs", "abs", 1);
		_g1135._g1151(ref s, "Math.Acos", "acos", 1);
		_g1135._g1151(ref s, "Math.Asin", "asin", 1);
		_g1135._g1151(ref s, "Math.Atan", "atan", 1);
		// Atan2 comes after Atan. The rewrite is assumed to be whole-word, or the order here would
		// matter.
		_g1135._g1151(ref s, "Math.Atan2", "atan2", 2);
		_g1135._g1151(ref s, "Math.Ceiling", "ceil", 1);
		_g1135._g1151(ref s, "Math.Cos", "cos", 1);
		_g1135._g1151(ref s, "Math.Cosh", "cosh", 1);
		_g1135._g1151(ref s, "Math.Exp", "exp", 1);
		_g1135._g1151(ref s, "Math.Floor", "floor", 1);
		_g1135._g1151(ref s, "Math.IEEERemainder", "fmod", 2);
		_g1135._g1151(ref s, "Math.Log", "log", 1);
		_g1135._g1151(ref s, "Math.Log10", "log10", 1);
		_g1135._g1151(ref s, "Math.Max", "std::max", 2);
		_g1135._g1151(ref s, "Math.Min", "std::min", 2);
		_g1135._g1151(ref s, "Math.Pow", "pow", 2);
		_g1135._g1151(ref s, "Math.Sin", "sin", 1);
		_g1135._g1151(ref s, "Math.Sinh", "sinh", 1);
		_g1135._g1151(ref s, "Math.Sqrt", "sqrt", 1);
		_g1135._g1151(ref s, "Math.Tan", "tan", 1);
		_g1135._g1151(ref s, "Math.Tanh", "tanh", 1);
	}
	internal static void ConvertThreadSleep(ref string s)
	{
		_g1135._g1151(ref s, "System.Threading.Thread.Sleep", "delay", 1);
		_g1135._g1151(ref s, "Thread.Sleep", "delay", 1);
	}
	internal static void ConvertConsoleMethods(ref string s, ref bool usesIostream, ref bool usesIomanip, bool declareVariables, System.Text.StringBuilder variables)
	{
		// A line without "." cannot hold a Console member call, so no work is needed.
		if (_g1382._g1392(s, '.') == -1)
		{
			return;
		}

		_g1397._g1440(ref s, "System.Console", "Console");
		_g1397._g1440(ref s, "Console.Out.Write", "Console.Write");
		_g1397._g1440(ref s, "Console.Out.WriteLine", "Console.WriteLine");
		_g1397._g1440(ref s, "Console.In.Read", "Console.Read");
		_g1397._g1440(ref s, "Console.In.ReadLine", "Console.ReadLine");
		if (_g256._g266)
		{
			_g1397._g1440(ref s, "Console.Read()", "std::getchar()");
		}
		else if (_g256._g265)
		{
			_g1397._g1440(ref s, "Console.Read()", "std::getwchar()");
		}

		int readLineIndex = _g1397._g1451(s, "Console.ReadLine()", 0);
		// Only "x = Console.ReadLine()" is converted. With declareVariables, the declaration is
		// hoisted into "variables" and getline fills the plain name.
		if (readLineIndex > -1 && _g1397._g1479(s, readLineIndex - 1) == '=')
		{
			int equalsIndex = _g1382._g1395(s, '=', readLineIndex);
			string target = s.Substring(0, equalsIndex).Trim();
			string variableName;
			if (declareVariables)
			{
				variableName = _g1397._g1485(target);
			}
			else
			{
				variableName = target;
			}
			if (variableName.Length > 0)
			{
				int targetIndex = _g1382._g1390(s, target, equalsIndex);
				int closeParenIndex = _g1382._g1392(s, ')', readLineIndex);
				if (declareVariables)
				{
					string declaration = s.Substring(0, equalsIndex).TrimEnd(new char[0]) + ";";
					variables.Append(_g1397._g1402 + declaration);
				}
				_g1397._g1437(ref s, targetIndex, 1 + closeParenIndex - targetIndex, "std::getline(std::cin, " + variableName + ")");
			}
		}

		bool isWrite = _g1397._g1412(s.TrimStart(new char[0]), "Console.Write(", false);
		bool isWriteLine = _g1397._g1412(s.TrimStart(new char[0]), "Console.WriteLine(", false);
		if (isWrite || isWriteLine)
		{
			int writeIndex = _g1382._g1387(s, "Console.Write");
			int openParenIndex = _g1382._g1392(s, '(', writeIndex);
			int closeParenIndex = _g1397._g1457(s, openParenIndex, _g1381.Round);
			string argText = _g1397._g1488(s, openParenIndex, _g1381.Round).Trim();
			if (argText.Length == 0)
			{
				if (isWriteLine)
				{
					s = _g1397._g1407(s) + "std::cout << std::endl;";
				}
				return;
			}
			string[] args = _g1397._g1446(argText, ',');
			if (args.Length == 1)
			{
				string arg = args[0].Trim();
				// A single argument built with "+" concatenation becomes chained << output.
				_g1397._g1438(ref arg, "+", "<<");
				string output = "std::cout << " + arg;
				if (isWriteLine)
				{
					output += " << std::endl";
				}
				_g1397._g1437(ref s, writeIndex, 1 + closeParenIndex - writeIndex, output);
			}
			else if (args.Length >= 2)
			{
				string output = "std::cout";
				int argumentCount = 0;
				string format = args[0].Trim().TrimStart('"').TrimEnd('"');
				int braceIndex = -1;
				while ((braceIndex = _g1397._g1448(format, "{", braceIndex + 1)) > -1)
				{
					// "{{" is an escaped brace. The next character is skipped and no placeholder
					// is read.
					if (format[braceIndex + 1] == '{')
					{
						braceIndex++;
					}
					else
					{
						int closeBraceIndex = _g1397._g1457(format, braceIndex, _g1381.Curly);
						if (closeBraceIndex == -1)
						{
							return;
						}
						string placeholder = _g1397._g1488(format, braceIndex, _g1381.Curly);
						if (placeholder.Length == 0)
						{
							return;
						}
						if (format.Substring(0, braceIndex).Length > 0)
						{
							output = output + " << \"" + format.Substring(0, braceIndex) + "\"";
						}
						// The literal text before the placeholder has been emitted, so the format
						// is cut down and the scan restarts at 0.
						format = format.Substring(closeBraceIndex + 1);
						braceIndex = -1;

						//argument index, e.g. {1,5} or {0:F2}
						int argIndex = argumentCount;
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
									// For example, "{1,5}" gives argIndex 1, and ",5" stays for
									// the width scan.
									argIndex = _g1213._g1229(placeholder.Substring(0, indexEnd + 1));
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
										// A digit right after ':' is read as a precision with
										// decimal output, as in "{0:2}".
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
											_g1075._g1093(_g1066.ToDo, "The '" + placeholder[j].ToString() + "' format specifier is not converted to native C++:");
											_g1075._g1107();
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
						// The arguments after the format string start at args[1], so index n needs
						// args.Length > n + 1.
						if (argIndex == -1 || argIndex >= args.Length - 1)
						{
							_g1075._g1093(_g1066.ToDo, "The following Console." + (isWriteLine ? "WriteLine" : "Write") + " method could not be converted to native C++:");
							return;
						}
						output = output + " << " + args[argIndex + 1].Trim();
						// Stream state is sticky, so any manipulator set for this value is reset
						// after it.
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
				if (format.Length > 0)
				{
					output = output + " << \"" + format + "\"";
				}
				if (isWriteLine)
				{
					output += " << std::endl";
				}
				_g1397._g1437(ref s, writeIndex, 1 + closeParenIndex - writeIndex, output);
			}
		}

		if (s.Contains("std::cout") || s.Contains("std::cin"))
		{
			usesIostream = true;
		}
	}
	internal static void ConvertParseMethods(ref string s)
	{
		if (!s.Contains("::Parse("))
		{
			return;
		}
		// These casts turn each Parse call into static_cast on its argument.
		_g1397._g1440(ref s, "int::Parse(", "static_cast<int>(");
		_g1397._g1440(ref s, "short::Parse(", "static_cast<short>(");
		_g1397._g1440(ref s, "double::Parse(", "static_cast<double>(");
		_g1397._g1440(ref s, "float::Parse(", "static_cast<float>(");
		_g1397._g1440(ref s, "byte::Parse(", "static_cast<byte>(");
		_g1397._g1440(ref s, "DorbevoTemplonglong::Parse(", "static_cast<DorbevoTemplonglong>(");
		_g1397._g1440(ref s, "DorbevoTempchar::Parse(", "static_cast<DorbevoTempchar>(");
		_g1397._g1440(ref s, "DorbevoTempunsignedchar::Parse(", "static_cast<DorbevoTempunsignedchar>(");
		_g1397._g1440(ref s, "DorbevoTempunsignedint::Parse(", "static_cast<DorbevoTempunsignedint>(");
		_g1397._g1440(ref s, "DorbevoTempunsignedlonglong::Parse(", "static_cast<DorbevoTempunsignedlonglong>(");
		_g1397._g1440(ref s, "DorbevoTempunsignedshort::Parse(", "static_cast<DorbevoTempunsignedshort>(");
	}
	internal static void ConvertConvertClassMethods(ref string s)
	{
		if (!s.Contains("Convert::To"))
		{
			return;
		}
		_g1397._g1440(ref s, "System::Convert", "Convert");

		int convertIndex = -1;
		// The last two flags on this search are passed as true. Each matching method is replaced
		// by a cast or a helper call.
		while ((convertIndex = _g1397._g1451(s, "Convert::To", convertIndex + 1, true, true)) > -1)
		{
			string methodName = _g1397._g1483(s.Substring(convertIndex + "Convert::".Length));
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
					int openParenIndex = _g1382._g1392(s, '(', convertIndex);
					if (openParenIndex > -1)
					{
						if (_g256._g267)
						{
							_g1397._g1437(ref s, convertIndex, openParenIndex - convertIndex, "static_cast<" + nativeType + ">");
						}
						else
						{
							string arg = _g1397._g1488(s, openParenIndex, _g1381.Round).Trim();
							if (arg.Length > 0)
							{
								string[] args = _g1397._g1446(arg, ',');
								if (args.Length == 1)
								{
									bool usesHelper = false;
									if (methodName == "ToString")
									{
										// Converting a non-string value to a string needs the
										// helper class, and that helper is registered for output.
										if (_g1176._g1209(arg))
										{
											usesHelper = true;
											_g1397._g1437(ref s, convertIndex, openParenIndex - convertIndex, CPlusTargetHelperClasses.StringConverterHelperClassName + "::toString");
											_g949._g956(_g948.StringConverterHelper);
										}
									}
									else if (_g1726._g1735(arg))
									{
										usesHelper = true;
										_g1397._g1437(ref s, convertIndex, openParenIndex - convertIndex, CPlusTargetHelperClasses.StringConverterHelperClassName + "::fromString<" + nativeType + ">");
										_g949._g956(_g948.StringConverterHelper);
									}
									if (!usesHelper)
									{
										_g1397._g1437(ref s, convertIndex, openParenIndex - convertIndex, "static_cast<" + nativeType + ">");
									}
								}
							}
						}
					}
				}
				else
				{
					_g1075._g1093(_g1074.NoEquivalentToConvertClassMethod);
				}
			}
		}
	}
	internal static void ConvertToStringCalls(ref string s)
	{
		int toStringIndex = -1;
		while ((toStringIndex = _g1397._g1448(s, "ToString()", toStringIndex + 1)) > -1)
		{
			int memberOperatorIndex;
			// The character before "ToString()" is read without a bounds check, so a line that
			// starts with "ToString()" would index -1.
			if (s[toStringIndex - 1] == '.')
			{
				memberOperatorIndex = toStringIndex - 1;
			}
			else if (_g1382._g1386(s.Substring(0, toStringIndex), "->"))
			{
				memberOperatorIndex = toStringIndex - 2;
			}
			else
			{
				memberOperatorIndex = -1;
			}
			if (memberOperatorIndex > -1)
			{
				string objectText = _g1664._g1710(s, memberOperatorIndex, true);
				if (objectText.Length > 0)
				{
					if (_g1397._g1412(objectText, _g2121._g2178, false))
					{
						objectText = objectText.Substring(_g2121._g2178.Length).TrimStart(new char[0]);
					}
					if (_g1176._g1209(objectText))
					{
						int objectIndex = _g1382._g1390(s, objectText, memberOperatorIndex);
						int closeParenIndex = _g1382._g1392(s, ')', memberOperatorIndex);
						if (_g1397._g1422(objectText))
						{
							objectText = objectText.Substring(1, objectText.Length - 2);
						}
						_g1397._g1437(ref s, objectIndex, 1 + closeParenIndex - objectIndex, CPlusTargetHelperClasses.StringConverterHelperClassName + "::toString(" + objectText + ")");
						_g949._g956(_g948.StringConverterHelper);
					}
				}
			}
		}

		bool hasUnconvertedToString = false;
		if (_g1397._g1448(s, ".ToString(", 0) > -1 || _g1397._g1448(s, "->ToString(", 0) > -1)
		{
			hasUnconvertedToString = true;
		}
		else
		{
			int scopeIndex = -1;
			while ((scopeIndex = _g1397._g1448(s, "::ToString(", scopeIndex + 1)) > -1)
			{
				// ToString calls that already go through the helper class count as converted. Any
				// other scoped ToString triggers the warning.
				if (_g1397._g1486(s.Substring(0, scopeIndex)) != CPlusTargetHelperClasses.StringConverterHelperClassName)
				{
					hasUnconvertedToString = true;
					break;
				}
			}
		}
		if (hasUnconvertedToString)
		{
			_g1075._g1093(_g1074.NoEquivalentToToString);
		}
	}
	internal static bool IsSystemUsingDirective(string s)
	{
		return _g1382._g1385(s.TrimStart(new char[0]), "using namespace System") || _g1382._g1385(s.TrimStart(new char[0]), "using System");
	}
	internal static void ConvertMiscellaneousMembers(ref string s)
	{
		// NewLine is fixed to CRLF in the output.
		_g1397._g1440(ref s, "System::Environment::NewLine", "\"\\r\\n\"");
		_g1397._g1440(ref s, "Environment::NewLine", "\"\\r\\n\"");
		if (_g256._g267)
		{
			// IndexOf is rewritten before IndexOfAny. The rewrite is assumed to match only whole
			// names, so the longer form is not cut.
			_g1397._g1438(ref s, ".Substring", ".Mid");
			_g1397._g1438(ref s, "->Substring", "->Mid");
			_g1397._g1438(ref s, ".CompareTo", ".Compare");
			_g1397._g1438(ref s, "->CompareTo", "->Compare");
			_g1397._g1438(ref s, ".IndexOf", ".Find");
			_g1397._g1438(ref s, "->IndexOf", "->Find");
			_g1397._g1438(ref s, ".LastIndexOf", ".ReverseFind");
			_g1397._g1438(ref s, "->LastIndexOf", "->ReverseFind");
			_g1397._g1438(ref s, ".IndexOfAny", ".FindOneOf");
			_g1397._g1438(ref s, "->IndexOfAny", "->FindOneOf");
		}
		else
		{
			_g1397._g1438(ref s, ".Substring", ".substr");
			_g1397._g1438(ref s, "->Substring", "->substr");
			_g1397._g1438(ref s, ".CompareTo", ".compare");
			_g1397._g1438(ref s, "->CompareTo", "->compare");
			_g1397._g1438(ref s, ".IndexOf", ".find");
			_g1397._g1438(ref s, "->IndexOf", "->find");
			_g1397._g1438(ref s, ".LastIndexOf", ".rfind");
			_g1397._g1438(ref s, "->LastIndexOf", "->rfind");
			_g1397._g1438(ref s, ".IndexOfAny", ".find_first_of");
			_g1397._g1438(ref s, "->IndexOfAny", "->find_first_of");
			_g1397._g1438(ref s, ".LastIndexOfAny", ".find_last_of");
			_g1397._g1438(ref s, "->LastIndexOfAny", "->find_last_of");
		}
		if (_g1397._g1448(s, ".StartsWith(", 0) > -1 || _g1397._g1448(s, "->StartsWith(", 0) > -1)
		{
			_g1075._g1093(_g1074.NoEquivalentToDotNetStringMethod);
		}
		if (_g1397._g1448(s, ".EndsWith(", 0) > -1 || _g1397._g1448(s, "->EndsWith(", 0) > -1)
		{
			_g1075._g1093(_g1074.NoEquivalentToDotNetStringMethod);
		}
		if (_g1397._g1448(s, ".Split(", 0) > -1 || _g1397._g1448(s, "->Split(", 0) > -1)
		{
			_g1075._g1093(_g1074.NoEquivalentToDotNetStringMethod);
		}
		if (_g1397._g1448(s, ".Trim(", 0) > -1 || _g1397._g1448(s, "->Trim(", 0) > -1)
		{
			_g1075._g1093(_g1074.NoEquivalentToDotNetStringMethod);
		}
		if (_g1397._g1448(s, ".TrimStart(", 0) > -1 || _g1397._g1448(s, "->TrimStart(", 0) > -1)
		{
			_g1075._g1093(_g1074.NoEquivalentToDotNetStringMethod);
		}
		if (_g1397._g1448(s, ".TrimEnd(", 0) > -1 || _g1397._g1448(s, "->TrimEnd(", 0) > -1)
		{
			_g1075._g1093(_g1074.NoEquivalentToDotNetStringMethod);
		}
		if (_g1397._g1448(s, ".Replace(", 0) > -1 || _g1397._g1448(s, "->Replace(", 0) > -1)
		{
			if (!_g256._g267)
			{
				_g1075._g1093(_g1074.NoEquivalentToDotNetStringMethod);
			}
		}
		_g1397._g1440(ref s, "bool::FalseString", "\"False\"");
		_g1397._g1440(ref s, "bool::TrueString", "\"True\"");
		_g1397._g1440(ref s, "System::IntPtr::Zero", "0");
		_g1397._g1440(ref s, "IntPtr::Zero", "0");
		if (_g1382._g1385(s.TrimStart(new char[0]), "GC::SuppressFinalize"))
		{
			s = _g1664._g1683(s);
			_g1075._g1093(_g1074.NoGarbageCollector);
		}
	}
	/// <summary>
	/// Runs a fresh line converter over the rewritten call so that its arguments are converted too.
	/// The afterCall index is local, so the caller's sOffset is not changed.
	/// </summary>
	private static void ProcessRemainingLine(ref string s, string typeName, ref int sourceListStart, int sOffset)
	{
		int openParenIndex = _g1382._g1392(s, '(', sOffset);
		if (openParenIndex > -1)
		{
			int closeParenIndex = _g1397._g1457(s, openParenIndex, _g1381.Round);
			if (closeParenIndex > -1)
			{
				_g2201 lineConverter = new _g2201(_g1993._g2016(typeName), "", "", false, typeName, false, false, false, -1, -1, false);
				int unusedIndex = -1;
				int afterCallIndex = closeParenIndex + 1;
				lineConverter._g2241(ref s, "", ref sourceListStart, ref afterCallIndex, "", null, ref unusedIndex, null);
			}
		}
	}
}
