/*
 * Rewrites single lines of managed-style source text (handles written with ^, tracking references
 * with %, array<...>, generic<...>, safe_cast, Debug::Assert) into standard C++ text. It covers
 * pointers or shared pointers, raw arrays or std::vector, wide or macro-wrapped literals, class
 * headings, exception constructors and iterator placeholders. Most methods take the line by ref
 * and edit it with index arithmetic. When text is inserted before a position the caller still
 * tracks, the ref index arguments are shifted by the inserted length so they keep pointing at the
 * same text. Behaviour is steered by option fields read from _g314, _g1933 and App._g36, so
 * results for the same line depend on those settings. _g1196 fixes one required order: array
 * creations first, then array types, then comma-separated bracket dimensions.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal static class _g1164
{
	/// <summary>
	/// Placeholder tokens that earlier steps leave in the text. The methods below swap each one for
	/// real C++ syntax.
	/// </summary>
	internal const string Copyright_LorriVik_g1165 = "DorbevoTemp";
	/// <summary>
	/// _g1181 replaces each of these six type tokens with its spelled-out C++ type. For example,
	/// the unsigned-short token becomes "unsigned short".
	/// </summary>
	internal const string _g1166 = "DorbevoTempchar";
	internal const string _g1167 = "DorbevoTempunsignedchar";
	internal const string _g1168 = "DorbevoTemplonglong";
	internal const string _g1169 = "DorbevoTempunsignedint";
	internal const string Copyright_LorriVik_g1170 = "DorbevoTempunsignedlonglong";
	internal const string _g1171 = "DorbevoTempunsignedshort";
	/// <summary>
	/// _g802 turns "-&gt;" followed by this token into ".reset", but only when _g314._g364 is set.
	/// </summary>
	internal const string _g1172 = "smartpointerreset";
	/// <summary>
	/// _g802 deletes this token outright. The next two tokens become "-&gt;first" and
	/// "-&gt;second", which is access to pair members through an iterator.
	/// </summary>
	internal const string _g1173 = "DorbevoEnumeratorListItem";
	internal const string _g1174 = "DorbevoEnumeratorKey";
	internal const string Copyright_LorriVik_g1175 = "DorbevoEnumeratorValue";

	/// <summary>
	/// Counts the comma-separated items inside the brace pair that opens at openIndex and returns
	/// that count in brackets. For example, "{1, 2, 3}" gives "[3]". Unmatched braces (close index
	/// -1) and blank contents both give "[]".
	/// </summary>
	internal static string _g1176(string line, int openIndex)
	{
		int closeIndex = _g122._g127(line, openIndex, _g121.Curly);
		if (closeIndex > -1)
		{
			string contents = _g122._g123(line, openIndex, closeIndex).Trim();
			if (contents.Length > 0)
			{
				string[] items = Copyright_LorriVik_g1410._g1448(contents, ',');
				return "[" + items.Length + "]";
			}
		}
		return "[]";
	}

	/// <summary>
	/// Fixed name of the class that _g1178 generates. _g1179 also treats a type with this name,
	/// bare or as the last dotted segment, as already known.
	/// </summary>
	internal static string _g1177
	{
		get
		{
			return "StaticConstructor";
		}
	}

	/// <summary>
	/// Collects the body lines gathered by _g564._g586 from lineIndex and wraps them in a nested
	/// class whose constructor holds that body. It then declares a static field of that class, so
	/// the body runs when that field is constructed.
	/// </summary>
	internal static void _g1178(string line, List<string> lines, int lineIndex, string qualifier)
	{
		List<string> bodyLines = new List<string>();
		// Each body line is written again below with one extra indent unit in front. The outer
		// indent of the heading line is not added to them.
		_g564._g586(lines, lineIndex, bodyLines);
		List<string> newLines = new List<string>();
		string indent = Copyright_LorriVik_g1410._g1417(line);
		// Any language setting other than CSharpCode gets the brace form. The CSharpCode value
		// selects the "Private Class" / "Public Sub New()" / "End Sub" form.
		if (App._g36 != Copyright_LorriVik_g0.CSharpCode)
		{
			newLines.Add(indent + "private class " + _g1177);
			newLines.Add(indent + "{");
			newLines.Add(indent + _g1808._g1837 + "public " + _g1177 + "()");
			newLines.Add(indent + _g1808._g1837 + "{");
		}
		else
		{
			newLines.Add(indent + "Private Class " + _g1177);
			newLines.Add(indent + _g1808._g1837 + "Public Sub New()");
		}
		for (int i = 0; i < bodyLines.Count; i++)
		{
			newLines.Add(_g1808._g1837 + bodyLines[i]);
		}
		if (App._g36 != Copyright_LorriVik_g0.CSharpCode)
		{
			newLines.Add(indent + _g1808._g1837 + "}");
			newLines.Add(indent + "}");
			newLines.Add("");
			// A non-empty qualifier is written before the class name in the field's type, giving
			// qualifier.StaticConstructor.
			if (qualifier.Length > 0)
			{
				newLines.Add(indent + "private static " + qualifier + "." + _g1177 + " staticConstructor;");
			}
			else
			{
				newLines.Add(indent + "private static " + _g1177 + " staticConstructor;");
			}
		}
		else
		{
			newLines.Add(indent + _g1808._g1837 + "End Sub");
			newLines.Add(indent + "End Class");
			newLines.Add("");
			if (qualifier.Length > 0)
			{
				newLines.Add(indent + "Private Shared staticConstructor As " + qualifier + "." + _g1177);
			}
			else
			{
				newLines.Add(indent + "Private Shared staticConstructor As " + _g1177);
			}
		}
		newLines.Add("");
		// The new lines go after lineIndex, so the original line stays in place. Any index the
		// caller holds past lineIndex moves down by newLines.Count.
		lines.InsertRange(lineIndex + 1, newLines);
	}

	/// <summary>
	/// Returns true for type names that need no further mapping. These are names starting with the
	/// placeholder prefix or "std::", the boost and std optional types, boost::filesystem::path,
	/// wchar_t, and the generated static-constructor class.
	/// </summary>
	internal static bool _g1179(string typeName)
	{
		if (_g1401.Copyright_LorriVik_g1405(typeName, Copyright_LorriVik_g1165)
		   )
		{
		    return true;
		}
		if (_g1401.Copyright_LorriVik_g1405(typeName, "std::")
		   )
		{
		    return true;
		}
		if (typeName == "boost::optional" || typeName == "std::optional")
		{
			return true;
		}
		if (typeName == "boost::filesystem::path")
		{
			return true;
		}
		if (typeName == "wchar_t")
		{
			return true;
		}
		if (typeName == _g1177 || _g1401._g1406(typeName, "." + _g1177))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// True when _g1683._g1699 accepts the name, when it is bool or wchar_t, or when _g446
	/// recognises it. Any other name, including an empty one, falls through to false.
	/// </summary>
	internal static bool Copyright_LorriVik_g1180(string typeName)
	{
		if (_g1683._g1699(typeName))
		{
			return true;
		}
		if (typeName == "bool" || typeName == "wchar_t")
		{
			return true;
		}
		if (_g446.Copyright_LorriVik_g450(typeName))
		{
			return true;
		}
		return false;
	}

	internal static void _g1181(ref string line)
	{
		Copyright_LorriVik_g1410._g1444(ref line, _g1166, "char", true, false, true);
		Copyright_LorriVik_g1410._g1444(ref line, _g1167, "unsigned char", true, false, true);
		Copyright_LorriVik_g1410._g1444(ref line, _g1168, "long long", true, false, true);
		Copyright_LorriVik_g1410._g1444(ref line, _g1169, "unsigned int", true, false, true);
		Copyright_LorriVik_g1410._g1444(ref line, Copyright_LorriVik_g1170, "unsigned long long", true, false, true);
		Copyright_LorriVik_g1410._g1444(ref line, _g1171, "unsigned short", true, false, true);
	}

	/// <summary>
	/// Turns handle and tracking-reference marks into C++ pointer and reference marks. For example,
	/// "String^% s" becomes "String*&amp; s" and "Foo^ f" becomes "Foo* f".
	/// </summary>
	internal static void _g1182(ref string line)
	{
		// The doubled "^^" and "%%" are parked in temporary words first, so the single-character
		// replacements below cannot split them. They are restored once all star handling is done.
		Copyright_LorriVik_g1410._g1441(ref line, "^^", "dorbevotempxor", true, true, true);
		Copyright_LorriVik_g1410._g1441(ref line, "%%", "dorbevotempmod", true, true, true);
		// "^%" must be replaced before the single "^" and "%", or it would come out as two
		// separate marks.
		Copyright_LorriVik_g1410._g1441(ref line, "^%", "*&", true, true, true);
		Copyright_LorriVik_g1410._g1441(ref line, "^", "*", true, false, true);
		Copyright_LorriVik_g1410._g1441(ref line, "%", "&", true, false, true);

		// In shared-pointer mode, a '*' that ends a template argument (directly before '>' or ',')
		// is turned into a smart-pointer wrapper instead. The loop stops when '*' is the last
		// character, since nothing can follow it.
		if (_g314._g364)
		{
			int starIndex = -1;
			while ((starIndex = Copyright_LorriVik_g1410._g1452(line, '*', starIndex + 1, false)) > -1 && starIndex != line.Length - 1)
			{
				int openIndex;
				char nextChar = Copyright_LorriVik_g1410._g1466(line, starIndex + 1);
				// For "*>", the open angle is found from the '>' that follows. For "*," the
				// enclosing open angle is searched only when some '>' follows later in the line.
				if (nextChar == '>')
				{
					int closeAngle = line.IndexOf('>', starIndex + 1);
					openIndex = _g122.Copyright_LorriVik_g140(line, closeAngle);
				}
				else if (nextChar == ',' && line.IndexOf('>', starIndex + 1) > starIndex)
				{
					openIndex = _g122._g124(line, starIndex, _g121.Angle);
				}
				else
				{
					openIndex = -1;
				}
				if (openIndex > -1)
				{
					// Once the star is removed, casts become pointer casts. For example,
					// "static_cast<Foo*>(p)" becomes "std::static_pointer_cast<Foo>(p)".
					line = line.Remove(starIndex, 1);
					string beforeAngle = line.Substring(0, openIndex).TrimEnd();
					if (_g1401._g1406(beforeAngle, "static_cast"))
					{
						int castIndex = _g1401._g1409(line, "static_cast", openIndex);
						Copyright_LorriVik_g1410.Copyright_LorriVik_g1440(ref line, castIndex, "static_cast".Length, "std::static_pointer_cast");
					}
					else if (_g1401._g1406(beforeAngle, "dynamic_cast"))
					{
						int castIndex = _g1401._g1409(line, "dynamic_cast", openIndex);
						Copyright_LorriVik_g1410.Copyright_LorriVik_g1440(ref line, castIndex, "dynamic_cast".Length, "std::dynamic_pointer_cast");
					}
					else if (!_g1401._g1406(beforeAngle, "enable_shared_from_this"))
					{
						// Other arguments get wrapped in the template named by _g314._g368. If
						// that name were P, "List<Foo*>" would become "List<P<Foo>>": ">" goes
						// where the star was, then "P<" goes before the type.
						string pointedType = _g966._g972(line.Substring(0, starIndex));
						if (pointedType.Length > 0)
						{
							int typeIndex = _g1401._g1409(line, pointedType, starIndex - 1);
							line = line.Insert(starIndex, ">");
							line = line.Insert(typeIndex, _g314._g368 + "<");
						}
					}
				}
			}
		}

		Copyright_LorriVik_g1410._g1441(ref line, "dorbevotempxor", "^^", true, true, true);
		Copyright_LorriVik_g1410._g1441(ref line, "dorbevotempmod", "%%", true, true, true);

		// Object pointers, in either spacing and case, become void pointers. This also applies
		// inside the shared_ptr form.
		Copyright_LorriVik_g1410._g1444(ref line, "Object *", "void *", true, false, true);
		Copyright_LorriVik_g1410._g1444(ref line, "Object*", "void*", true, false, true);
		Copyright_LorriVik_g1410._g1444(ref line, "object *", "void *", true, false, true);
		Copyright_LorriVik_g1410._g1444(ref line, "object*", "void*", true, false, true);
		Copyright_LorriVik_g1410._g1444(ref line, "std::shared_ptr<Object>", "std::shared_ptr<void>", true, false, true);
	}

	/// <summary>
	/// Replaces the this-token with shared_from_this() when shared pointers are on, and does
	/// nothing when the flag on the g370 class is set.
	/// </summary>
	internal static void _g1183(ref string line, bool inConstructor)
	{
		if (Copyright_LorriVik_g370._g378)
		{
			return;
		}
		if (_g314._g364)
		{
			int thisIndex = -1;
			while ((thisIndex = Copyright_LorriVik_g1410._g1453(line, _g2083._g2147, thisIndex + 1, false, true, false)) > -1)
			{
				// A token at the very end of the line cannot be followed by member access, so it
				// is always replaced.
				if (thisIndex + _g2083._g2147.Length == line.Length)
				{
					Copyright_LorriVik_g1410.Copyright_LorriVik_g1440(ref line, thisIndex, _g2083._g2147.Length, "shared_from_this()");
				}
				else
				{
					char nextChar = Copyright_LorriVik_g1410._g1466(line, thisIndex + _g2083._g2147.Length);
					// A following '.' or '-' means member access through the token ("->" or "."),
					// and that form is left as it is.
					if (nextChar != '.' && nextChar != '-')
					{
						Copyright_LorriVik_g1410.Copyright_LorriVik_g1440(ref line, thisIndex, _g2083._g2147.Length, "shared_from_this()");
					}
				}
			}
			// In a constructor a shared_from_this() call cannot work yet, so _g1079 records the
			// CantUseSharedThisPointerInConstructor message. The line is still kept.
			if (inConstructor && _g1401._g1408(line, "shared_from_this()") > -1)
			{
				_g1079.Copyright_LorriVik_g1095(_g1077.CantUseSharedThisPointerInConstructor);
			}
		}
	}

	/// <summary>
	/// Appends a protected shared_from_this() to a derived class that casts the base's result back
	/// to the derived type. For className D and base B this emits "std::shared_ptr&lt;D&gt;
	/// shared_from_this() { return std::static_pointer_cast&lt;D&gt;(B::shared_from_this()); }".
	/// </summary>
	internal static void _g1184(string indent, System.Text.StringBuilder builder, string className, string baseClassName)
	{
		if (_g314._g364)
		{
			// Classes without a base get nothing, because they inherit no shared_from_this to
			// hide.
			if (baseClassName.Length == 0)
			{
				return;
			}
			string pointerNamespace;
			// BoostSharedPointers selects the boost namespace for both shared_ptr and
			// static_pointer_cast. Any other setting uses std.
			if (_g314.Copyright_LorriVik_g365 == _g313.BoostSharedPointers)
			{
				pointerNamespace = "boost";
			}
			else
			{
				pointerNamespace = "std";
			}
			builder.Append(Copyright_LorriVik_g1410.Copyright_LorriVik_g1415 + Copyright_LorriVik_g1410.Copyright_LorriVik_g1415 + "protected:");
			builder.Append(Copyright_LorriVik_g1410.Copyright_LorriVik_g1415 + indent + _g1808._g1837 + pointerNamespace + "::shared_ptr<" + className + "> shared_from_this()");
			builder.Append(Copyright_LorriVik_g1410.Copyright_LorriVik_g1415 + indent + _g1808._g1837 + "{");
			builder.Append(Copyright_LorriVik_g1410.Copyright_LorriVik_g1415 + indent + _g1808._g1837 + _g1808._g1837 + "return " + pointerNamespace + "::static_pointer_cast<" + className + ">(" + baseClassName + "::shared_from_this());");
			builder.Append(Copyright_LorriVik_g1410.Copyright_LorriVik_g1415 + indent + _g1808._g1837 + "}");
		}
	}

	/// <summary>
	/// True when the line calls one of six listed std algorithms. The "std::" check first is only a
	/// cheap filter before the six searches.
	/// </summary>
	internal static bool Copyright_LorriVik_g1185(string line)
	{
		if (_g1401._g1408(line, "std::") > -1)
		{
			if (_g1401._g1408(line, "std::reverse(") > -1 || _g1401._g1408(line, "std::sort(") > -1 || _g1401._g1408(line, "std::find(") > -1 || _g1401._g1408(line, "std::for_each(") > -1 || _g1401._g1408(line, "std::find_if(") > -1 || _g1401._g1408(line, "std::count_if(") > -1)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True when the line mentions one of the four std exception types that _g1189 and the type
	/// switch further down handle.
	/// </summary>
	internal static bool _g1186(string line)
	{
		if (_g1401._g1408(line, "std::") > -1)
		{
			if (_g1401._g1408(line, "std::exception") > -1 || _g1401._g1408(line, "std::invalid_argument") > -1 || _g1401._g1408(line, "std::overflow_error") > -1 || _g1401._g1408(line, "std::out_of_range") > -1)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Maps access words that have no direct C++ form onto C++ ones. "internal" becomes "public",
	/// "public protected" becomes "protected" and "private protected" becomes "private". Any other
	/// text comes back unchanged.
	/// </summary>
	internal static string _g1187(string access)
	{
		if (access == "internal")
		{
			return "public";
		}
		if (access == "public protected")
		{
			return "protected";
		}
		if (access == "private protected")
		{
			return "private";
		}
		return access;
	}

	/// <summary>
	/// Puts an L before each single-quoted literal, so "c = 'a';" becomes "c = L'a';". This is
	/// skipped when _g314._g336 is set.
	/// </summary>
	private static void AddWideCharPrefixes(ref string line)
	{
		if (!_g314._g336)
		{
			int quoteIndex = -1;
			while (quoteIndex < line.Length - 1)
			{
				if ((quoteIndex = Copyright_LorriVik_g1410._g1452(line, "'", quoteIndex + 1, false, true, false)) <= -1)
				{
					break;
				}
				// An unterminated literal, where the close is -1, ends the work and leaves the
				// rest of the line untouched.
				int closeQuote = Copyright_LorriVik_g1410._g1462(line, quoteIndex);
				if (closeQuote == -1)
				{
					return;
				}
				line = line.Insert(quoteIndex, "L");
				// After the L is inserted the closing quote sits at closeQuote + 1, so the next
				// search starts just past it. For 'a' at 0..2, L is inserted at 0, the close moves
				// to 3, and the search resumes at 4.
				quoteIndex = closeQuote + 1;
			}
		}
	}

	/// <summary>
	/// Handles operands joined by '+' to a string expression spanning startIndex..endIndex. Numeric
	/// operands go through std::to_wstring or std::to_string as the flags select. Char, bool and
	/// other accepted types get ".ToString()". It walks left over preceding operands, then right.
	/// </summary>
	internal static void _g1188(ref string line, ref int startIndex, ref int endIndex)
	{
		string toStringCall = ".ToString()";
		char nextChar;
		if (endIndex < line.Length)
		{
			nextChar = Copyright_LorriVik_g1410._g1466(line, endIndex);
			// A '.' right after the expression means a member call on it follows, and then nothing
			// is converted.
			if (nextChar == '.')
			{
				return;
			}
		}
		else
		{
			nextChar = '\0';
		}
		if (startIndex > 0 && Copyright_LorriVik_g1410._g1468(line, startIndex - 1) == '+')
		{
			char previousChar = '+';
			int searchIndex = startIndex - 1;
			while (previousChar == '+')
			{
				int plusIndex = line.LastIndexOf('+', searchIndex);
				// A '+' at position 0 has no operand before it, so the left walk stops there.
				if (plusIndex == 0)
				{
					break;
				}
				string operand = _g1613._g1651(line, plusIndex, Copyright_LorriVik_g1610.MultiplicativeOrHigher).Trim();
				// An empty operand, or one that the _g1403 check flags for '+', ends the left walk
				// without editing.
				if (operand.Length == 0 || _g1401._g1403(operand, '+'))
				{
					break;
				}
				int operandIndex = _g1401._g1409(line, operand, plusIndex);
				_g1679 operandType = _g1683._g1729(operand);
				// The inserted text lies before the tracked span, so both indices move by the
				// wrapper's length. "std::to_wstring()" adds 17 characters and "std::to_string()"
				// adds 16.
				if (_g314._g343 && _g314.Copyright_LorriVik_g335 && _g1683._g1714(operandType))
				{
					int operandLength = operand.Length;
					operand = _g1613._g1658(operand);
					Copyright_LorriVik_g1410.Copyright_LorriVik_g1440(ref line, operandIndex, operandLength, "std::to_wstring(" + operand + ")");
					int addedLength = "std::to_wstring()".Length;
					startIndex = startIndex + addedLength;
					endIndex = endIndex + addedLength;
				}
				else if (_g314._g343 && _g314._g336 && _g1683._g1714(operandType))
				{
					int operandLength = operand.Length;
					operand = _g1613._g1658(operand);
					Copyright_LorriVik_g1410.Copyright_LorriVik_g1440(ref line, operandIndex, operandLength, "std::to_string(" + operand + ")");
					int addedLength = "std::to_string()".Length;
					startIndex = startIndex + addedLength;
					endIndex = endIndex + addedLength;
				}
				else
				{
					// Types rejected by the char/bool/numeric check further down, such as strings
					// or Decimal, stop the walk. Those operands already concatenate as they are.
					if (!Copyright_LorriVik_g1205(operandType))
					{
						break;
					}
					// When _g1613._g1659 holds for the operand it is parenthesised first. The span
					// then moves by 11 + 2 = 13, and by 11 for a plain ".ToString()" suffix.
					if (_g1613._g1659(operand))
					{
						Copyright_LorriVik_g1410.Copyright_LorriVik_g1440(ref line, operandIndex, operand.Length, "(" + operand + ")" + toStringCall);
						startIndex = startIndex + toStringCall.Length + 2;
						endIndex = endIndex + toStringCall.Length + 2;
					}
					else
					{
						line = line.Insert(operandIndex + operand.Length, toStringCall);
						startIndex = startIndex + toStringCall.Length;
						endIndex = endIndex + toStringCall.Length;
					}
				}
				// An operand at index 0 means the line start is reached. Otherwise the walk goes
				// on only while the character before the operand is another '+'.
				if (operandIndex == 0)
				{
					break;
				}
				searchIndex = operandIndex - 1;
				previousChar = Copyright_LorriVik_g1410._g1468(line, searchIndex);
			}
		}
		// A "+=" after the expression is a compound assignment, not a concatenation, so the right
		// walk is skipped.
		if (endIndex < line.Length && !_g1401.Copyright_LorriVik_g1405(line.Substring(endIndex).TrimStart(), "+="))
		{
			int nextIndex = endIndex;
			while (nextChar == '+')
			{
				int plusIndex = line.IndexOf('+', nextIndex);
				// A '+' at the very end has no right operand.
				if (plusIndex == line.Length - 1)
				{
					return;
				}
				string operand = _g1613._g1652(line, plusIndex, Copyright_LorriVik_g1610.MultiplicativeOrHigher).Trim();
				if (operand.Length == 0)
				{
					return;
				}
				int operandIndex = _g1401._g1408(line, operand, nextIndex);
				int operandEnd = operandIndex + operand.Length;
				_g1679 operandType = _g1683._g1729(operand);
				if (_g314._g343 && _g314.Copyright_LorriVik_g335 && _g1683._g1714(operandType))
				{
					int operandLength = operand.Length;
					operand = _g1613._g1658(operand);
					Copyright_LorriVik_g1410.Copyright_LorriVik_g1440(ref line, operandIndex, operandLength, "std::to_wstring(" + operand + ")");
					// nextIndex lands just past the rewritten operand, where the next '+' would
					// be. The operand end is shifted by the length the wrapper added.
					nextIndex = operandEnd + "std::to_wstring()".Length;
				}
				else if (_g314._g343 && _g314._g336 && _g1683._g1714(operandType))
				{
					int operandLength = operand.Length;
					operand = _g1613._g1658(operand);
					Copyright_LorriVik_g1410.Copyright_LorriVik_g1440(ref line, operandIndex, operandLength, "std::to_string(" + operand + ")");
					nextIndex = operandEnd + "std::to_string()".Length;
				}
				else
				{
					if (!Copyright_LorriVik_g1205(operandType))
					{
						break;
					}
					if (_g1613._g1659(operand))
					{
						Copyright_LorriVik_g1410.Copyright_LorriVik_g1440(ref line, operandIndex, operand.Length, "(" + operand + ")" + toStringCall);
						nextIndex = operandEnd + 2 + toStringCall.Length;
					}
					else
					{
						line = line.Insert(operandEnd, toStringCall);
						nextIndex = operandEnd + toStringCall.Length;
					}
				}
				// Reaching the end of the line ends the walk. Otherwise the character at nextIndex
				// decides whether another '+' operand follows.
				if (nextIndex == line.Length)
				{
					return;
				}
				nextChar = Copyright_LorriVik_g1410._g1466(line, nextIndex);
			}
		}
	}

	/// <summary>
	/// Checks the arguments of the four std exception constructors. std::exception takes none, and
	/// the other three take exactly one. Returns true for any of the four types, even when no '('
	/// follows. Returns false for other types or when the g370 flag is set.
	/// </summary>
	internal static bool _g1189(ref string line, string exceptionType, int searchStart, int openIndex)
	{
		if (Copyright_LorriVik_g370._g378)
		{
			return false;
		}
		if (exceptionType == "std::exception" || exceptionType == "std::invalid_argument" || exceptionType == "std::overflow_error" || exceptionType == "std::out_of_range")
		{
			int typeIndex = _g1401._g1408(line, exceptionType, searchStart);
			int afterType = typeIndex + exceptionType.Length;
			// Only a constructor call directly after the type name is checked. The caller supplies
			// openIndex, which must be that '(' for the argument span to be right.
			if (Copyright_LorriVik_g1410._g1466(line, afterType) == '(')
			{
				int closeIndex = _g122._g127(line, openIndex, _g121.Round);
				string arguments = _g122._g123(line, openIndex, closeIndex).Trim();
				if (arguments.Length > 0)
				{
					string[] argumentList = Copyright_LorriVik_g1410._g1448(arguments, ',');
					if (exceptionType == "std::exception")
					{
						_g1079.Copyright_LorriVik_g1095(_g1077.StandardExceptionConstructorHasNoParameters);
						// All arguments are removed, so "std::exception(msg)" becomes
						// "std::exception()", and a message is recorded.
						line = line.Remove(openIndex + 1, closeIndex - openIndex - 1);
					}
					else if ((exceptionType == "std::invalid_argument" || exceptionType == "std::overflow_error" || exceptionType == "std::out_of_range") && argumentList.Length > 1)
					{
						_g1079.Copyright_LorriVik_g1095(_g1077.StandardExceptionConstructorRequiresOnlyOneArgument);
						// Only the first argument is kept. For example, "std::out_of_range(msg,
						// inner)" becomes "std::out_of_range(msg)".
						Copyright_LorriVik_g1410.Copyright_LorriVik_g1440(ref line, openIndex + 1, closeIndex - openIndex - 1, argumentList[0].Trim());
					}
				}
				else if (exceptionType == "std::invalid_argument" || exceptionType == "std::overflow_error" || exceptionType == "std::out_of_range")
				{
					// An empty argument list is left as it is, but _g1079 still records that an
					// argument is required.
					_g1079.Copyright_LorriVik_g1095(_g1077.StandardExceptionConstructorRequiresAnArgument);
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Marks double-quoted literals. The macro styles wrap them in _T(...), _TEXT(...) or
	/// TEXT(...), and the plain wide branch prefixes them with L. When the style is None and
	/// _g314._g336 is set, nothing is changed.
	/// </summary>
	private static void AddStringLiteralPrefixes(ref string line)
	{
		_g311 macroStyle = _g314._g334;
		if (macroStyle == _g311.None && _g314._g336)
		{
			return;
		}
		int quoteIndex = -1;
		while (quoteIndex < line.Length - 1)
		{
			if ((quoteIndex = Copyright_LorriVik_g1410._g1452(line, "\"", quoteIndex + 1, false, true, false)) <= -1)
			{
				break;
			}
			// An unterminated string stops processing for the rest of the line.
			int closeQuote = Copyright_LorriVik_g1410._g1463(line, quoteIndex);
			if (closeQuote == -1)
			{
				return;
			}
			if (macroStyle == _g311.UnderscoreTMacro)
			{
				// The ")" goes in after the closing quote first, so closeQuote is still valid.
				// Then the macro is inserted before the opening quote. For a literal at 0..2 with
				// "_T(", the close moves to 5 and the search resumes at 6, the new ")".
				line = line.Insert(closeQuote + 1, ")");
				line = line.Insert(quoteIndex, "_T(");
				quoteIndex = closeQuote + "_T(".Length + 1;
			}
			else if (macroStyle == _g311.UnderscoreTEXTMacro)
			{
				line = line.Insert(closeQuote + 1, ")");
				line = line.Insert(quoteIndex, "_TEXT(");
				quoteIndex = closeQuote + "_TEXT(".Length + 1;
			}
			else if (macroStyle == _g311.TEXTMacro)
			{
				line = line.Insert(closeQuote + 1, ")");
				line = line.Insert(quoteIndex, "TEXT(");
				quoteIndex = closeQuote + "TEXT(".Length + 1;
			}
			else if (_g314.Copyright_LorriVik_g335)
			{
				// A literal passed straight to an std exception constructor, or to something _g221
				// accepts, stays narrow. The same holds one call level out. The std exception
				// constructors take narrow char strings.
				if (quoteIndex > 0 && Copyright_LorriVik_g1410._g1468(line, quoteIndex - 1) == '(')
				{
					int parenIndex = line.LastIndexOf('(', quoteIndex - 1);
					if (parenIndex > 0)
					{
						string callee = _g966._g972(line.Substring(0, parenIndex));
						if (callee.Length > 0)
						{
							if (Copyright_LorriVik_g1190(callee) || _g221.Copyright_LorriVik_g235(callee))
							{
								// Setting quoteIndex to closeQuote makes the next search start
								// after this literal, which is left unprefixed.
								quoteIndex = closeQuote;
								continue;
							}
							int calleeIndex = _g1401._g1409(line, callee, parenIndex);
							if (calleeIndex > 0)
							{
								string outerCallee = _g966._g972(line.Substring(0, calleeIndex));
								if (outerCallee.Length > 0 && (Copyright_LorriVik_g1190(outerCallee) || _g221.Copyright_LorriVik_g235(outerCallee)))
								{
									quoteIndex = closeQuote;
									continue;
								}
							}
						}
					}
				}
				line = line.Insert(quoteIndex, "L");
				quoteIndex = closeQuote + 1;
			}
		}
	}

	/// <summary>
	/// True only for the four std exception types that _g1189 handles.
	/// </summary>
	internal static bool Copyright_LorriVik_g1190(string typeName)
	{
		switch (typeName)
		{
			case "std::exception":
			case "std::invalid_argument":
			case "std::overflow_error":
			case "std::out_of_range":
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// Literals must be handled before the character literals below. In narrow mode, wide string
	/// and char type names are then mapped back to their narrow forms.
	/// </summary>
	internal static void _g1191(ref string line)
	{
		AddStringLiteralPrefixes(ref line);

		AddWideCharPrefixes(ref line);

		if (_g314._g336)
		{
			Copyright_LorriVik_g1410._g1444(ref line, "std::wstring", "std::string", true, false, true);

			Copyright_LorriVik_g1410._g1444(ref line, "wchar_t", "char", true, false, true);
			Copyright_LorriVik_g1410._g1444(ref line, "std::wstring::npos", "std::string::npos", true, false, true);
		}
	}

	/// <summary>
	/// Runs a series of independent text rewrites on one line: iterator placeholders, a token swap,
	/// throw without new, reset calls, generic headings, the finally message, null tokens, the
	/// _g2117 token, casts, asserts and exit calls.
	/// </summary>
	internal static void _g802(ref string line, List<string> lines, int lineIndex)
	{
		line = line.Replace(_g1173, "");

		// The key and value placeholders become pair member access on an iterator, for example
		// "itDorbevoEnumeratorKey" becomes "it->first".
		line = line.Replace(_g1174, "->first");
		line = line.Replace(Copyright_LorriVik_g1175, "->second");

		Copyright_LorriVik_g1410._g1444(ref line, _g2083._g2111, _g2083.Copyright_LorriVik_g2125, true, false, true);

		// A thrown exception is written as a value, so "throw new " loses the new.
		Copyright_LorriVik_g1410._g1444(ref line, "throw new ", "throw ", true, false, true);

		if (_g314._g364)
		{
			line = line.Replace("->smartpointerreset", ".reset");
		}

		//Generics
		if (_g1401.Copyright_LorriVik_g1405(line.TrimStart(), "generic<"))
		{
			Copyright_LorriVik_g1410._g1444(ref line, "generic<", "template<", true, false, true);
			_g759._g803(ref line, lines, lineIndex);
		}

		// A line that is just the _g2107 token has no C++ counterpart. A
		// NoEquivalentToFinallyClause message is recorded and the line is left as it is.
		if (line.Trim() == _g2083._g2107)
		{
			_g1079.Copyright_LorriVik_g1095(_g1077.NoEquivalentToFinallyClause);
		}
		// Unless _g314._g339 is set, the _g2127 token becomes the literal 0.
		if (!_g314._g339)
		{
			Copyright_LorriVik_g1410._g1444(ref line, _g2083._g2127, "0", true, false, true);
		}

		// When the _g2117 token is present, the first '^' outside any angle brackets gets the
		// _g2093 token after it, and "_g2117 " is removed elsewhere. A caret inside the first
		// angle group makes the search move past that group's close.
		if (Copyright_LorriVik_g1410._g1453(line, _g2083._g2117, 0, false, true, false) > -1)
		{
			int caretIndex = Copyright_LorriVik_g1410._g1452(line, '^', 0, false);
			if (_g122.Copyright_LorriVik_g130(line, caretIndex, _g121.Angle))
			{
				int openAngle = line.IndexOf('<');
				if (openAngle > -1 && openAngle < caretIndex)
				{
					int closeAngle = _g122._g139(line, openAngle);
					if (closeAngle > -1 && closeAngle + 1 < line.Length)
					{
						caretIndex = Copyright_LorriVik_g1410._g1452(line, '^', closeAngle + 1, false);
						if (_g122.Copyright_LorriVik_g130(line, caretIndex, _g121.Angle))
						{
							// A second caret that is also inside angle brackets, a missing close,
							// or a close at the line end leaves caretIndex at -1.
							caretIndex = -1;
						}
					}
					else
					{
						caretIndex = -1;
					}
				}
				else
				{
					caretIndex = -1;
				}
			}
			if (caretIndex > -1)
			{
				// _g314._g358 decides whether a space is also placed before the inserted token.
				if (_g314._g358)
				{
					line = line.Insert(caretIndex + 1, " " + _g2083._g2093 + " ");
				}
				else
				{
					line = line.Insert(caretIndex + 1, _g2083._g2093 + " ");
				}
				Copyright_LorriVik_g1410._g1444(ref line, _g2083._g2117 + " ", "", true, false, true);
			}
			else
			{
				// With no usable caret, the _g2117 token is swapped for the _g2093 token in place.
				Copyright_LorriVik_g1410._g1444(ref line, _g2083._g2117, _g2083._g2093, true, false, true);
			}
		}

		Copyright_LorriVik_g1410._g1444(ref line, "safe_cast<", "static_cast<", true, false, true);
		Copyright_LorriVik_g1410._g1444(ref line, "System::Diagnostics::Debug::Assert(", "assert(", true, false, true);
		Copyright_LorriVik_g1410._g1444(ref line, "Debug::Assert(", "assert(", true, false, true);

		// Exit calls, qualified and bare, become exit. The extra argument 1 is passed as given to
		// _g1126.
		_g1126.Copyright_LorriVik_g1140(ref line, "System::Environment::Exit", "exit", 1);
		_g1126.Copyright_LorriVik_g1140(ref line, "Environment::Exit", "exit", 1);
	}

	/// <summary>
	/// Rewrites class headings (lines with the _g2092 token) and strips access words before class
	/// and enum.
	/// </summary>
	internal static void _g1192(ref string line)
	{
		if (Copyright_LorriVik_g1410._g1453(line, _g2083._g2092, 0, false, true, false) > -1)
		{
			// Base class

			if (!_g1401.Copyright_LorriVik_g1405(line.TrimStart(), "template<") && _g1401._g1408(line, "enum class") == -1)
			{
				int colonIndex = line.IndexOf(':');
				if (colonIndex > -1)
				{
					// A first colon that is part of "::" is skipped once, and the next single ':'
					// is taken as the base-list colon.
					if (colonIndex + 1 < line.Length && line[colonIndex + 1] == ':')
					{
						colonIndex = line.IndexOf(':', colonIndex + 2);
					}
					if (colonIndex > -1)
					{
						string baseList = line.Substring(colonIndex + 1).Trim();
						string[] baseTypes = Copyright_LorriVik_g1410._g1448(baseList, ',');
						string newBaseList = "";
						for (int i = 0; i < baseTypes.Length; i++)
						{
							if (i > 0)
							{
								newBaseList += ", ";
							}
							// Each base gets public inheritance, so "class A : B, C" becomes
							// "class A : public B, public C".
							newBaseList = newBaseList + "public " + baseTypes[i].Trim();
						}
						line = line.Substring(0, colonIndex).TrimEnd() + " : " + newBaseList;
					}
				}
			}

			Copyright_LorriVik_g1410._g1444(ref line, _g2083._g2139 + " " + _g2083._g2092, _g2083._g2092, false, false, true);
			// The word "value" before the class token is dropped for every language setting except
			// JavaCode.
			if (App._g36 != Copyright_LorriVik_g0.JavaCode)
			{
				Copyright_LorriVik_g1410._g1444(ref line, "value " + _g2083._g2092, _g2083._g2092, false, false, true);
			}
			bool hasModifier = Copyright_LorriVik_g1410._g1453(line, _g2083._g2119 + " " + _g2083._g2092, 0, false, true, false) > -1;
			if (hasModifier)
			{
				Copyright_LorriVik_g1410._g1444(ref line, _g2083._g2119 + " " + _g2083._g2092, _g2083._g2092, false, false, true);
			}
			// Unless _g314._g342 is set, the _g2102 token followed by the class token collapses to
			// _g2102 alone.
			if (!_g314._g342)
			{
				Copyright_LorriVik_g1410._g1444(ref line, _g2083._g2102 + " " + _g2083._g2092, _g2083._g2102, false, false, true);
			}

			//Access modifiers
			Copyright_LorriVik_g1410._g1444(ref line, "public protected class ", "class ", false, false, true);
			Copyright_LorriVik_g1410._g1444(ref line, "protected class ", "class ", false, false, true);
			Copyright_LorriVik_g1410._g1444(ref line, "public class ", "class ", false, false, true);
			Copyright_LorriVik_g1410._g1444(ref line, "private class ", "class ", false, false, true);
		}

		//Access modifiers
		Copyright_LorriVik_g1410._g1444(ref line, "public protected enum ", "enum ", false, false, true);
		Copyright_LorriVik_g1410._g1444(ref line, "protected enum ", "enum ", false, false, true);
		Copyright_LorriVik_g1410._g1444(ref line, "public enum ", "enum ", false, false, true);
		Copyright_LorriVik_g1410._g1444(ref line, "private enum ", "enum ", false, false, true);
	}

	/// <summary>
	/// Rewrites member modifiers. The _g2084 token becomes the C++ pure-specifier " = 0" on
	/// declarations, "sealed" becomes "final", and further tokens are dropped as the _g314._g341
	/// option decides.
	/// </summary>
	internal static void _g1193(ref string line)
	{
		if (!_g314._g341)
		{
			Copyright_LorriVik_g1410._g1444(ref line, " " + _g2083._g2131, "", false, false, true);
		}

		if (Copyright_LorriVik_g1410._g1453(line, _g2083._g2084, 0, false, true, false) > -1)
		{
			// On a class heading the _g2084 token is simply removed, because " = 0" only applies
			// to member declarations.
			if (Copyright_LorriVik_g1410._g1453(line, _g2083._g2092, 0, false, true, false) > -1)
			{
				Copyright_LorriVik_g1410._g1444(ref line, " " + _g2083._g2084, "", false, false, true);
			}
			else if (!_g1401._g1404(line, '}'))
			{
				Copyright_LorriVik_g1410._g1444(ref line, " " + _g2083._g2084, " = 0", false, false, true);
			}
		}

		if (!_g314._g341)
		{
			if (Copyright_LorriVik_g1410._g1453(line, _g2083._g2142, 0, false, true, false) > -1)
			{
				Copyright_LorriVik_g1410._g1444(ref line, " " + _g2083._g2142, "", false, false, true);

				Copyright_LorriVik_g1410._g1444(ref line, _g2083._g2156 + " ", "", false, false, true);
			}
		}
		Copyright_LorriVik_g1410._g1444(ref line, "sealed", "final", true, false, true);


		// When _g314._g341 is set, the _g2156 token is removed from lines that carry the _g2131
		// token or "final".
		if (_g314._g341)
		{
			if (Copyright_LorriVik_g1410._g1453(line, _g2083._g2131, 0, false, true, false) > -1 || Copyright_LorriVik_g1410._g1453(line, "final", 0, false, true, false) > -1)
			{
				Copyright_LorriVik_g1410._g1444(ref line, _g2083._g2156 + " ", "", false, false, true);
			}
		}
	}

	/// <summary>
	/// Element-count expression for a built-in array. For "a" it gives "(sizeof(a) /
	/// sizeof(a[0]))", which only counts elements of a true array, not of a pointer.
	/// </summary>
	internal static string _g1194(string arrayName)
	{
		return "(sizeof(" + arrayName + ") / sizeof(" + arrayName + "[0]))";
	}

	/// <summary>
	/// Drops a repeated container construction when the declared type already names it. For
	/// example, "std::vector&lt;int&gt; v = std::vector&lt;int&gt;();" becomes
	/// "std::vector&lt;int&gt; v;" and "... = std::vector&lt;int&gt;(10);" becomes
	/// "std::vector&lt;int&gt; v(10);".
	/// </summary>
	internal static void Copyright_LorriVik_g1195(ref string line)
	{
		bool isStatement = _g1401._g1406(line, ");");
		// A statement ends with ");". An initializer ends with "};" or with '>'.
		bool isInitializer = (!isStatement && _g1401._g1406(line, "};")) || _g1401._g1404(line.TrimEnd(), '>');
		if (isStatement || isInitializer)
		{
			foreach (string containerType in StandardContainerTypes)
			{
				int assignIndex = Copyright_LorriVik_g1410._g1453(line, "= " + containerType + "<", 0, false, true, false);
				if (assignIndex > -1)
				{
					string declaration = line.Substring(0, assignIndex).Trim();
					// The declaration must begin with the same container type, optionally after
					// the _g2144 token. The name after its angle close must pass _g966's check.
					if (_g1401.Copyright_LorriVik_g1405(declaration, containerType + "<") || _g1401.Copyright_LorriVik_g1405(declaration, _g2083._g2144 + " "+ containerType + "<"))
					{
						int declarationOpen = declaration.IndexOf('<', 0);
						int declarationClose = _g122._g139(declaration, declarationOpen);
						if (declarationClose > -1)
						{
							string variableName = declaration.Substring(declarationClose + 1).Trim();
							if (_g966.Copyright_LorriVik_g970(variableName))
							{
								int newOpen = line.IndexOf('<', assignIndex);
								int newClose = _g122._g139(line, newOpen);
								// The type arguments on both sides must match as text, after
								// trimming. Otherwise the explicit construction is kept.
								if (newClose > -1 && _g122._g123(declaration, declarationOpen, declarationClose).Trim() == _g122._g123(line, newOpen, newClose).Trim())
								{
									if (isStatement)
									{
										if (_g1401._g1406(_g1401._g1402(line), "();"))
										{
											// An empty call removes everything from '=' through
											// the last ')'. Otherwise only "= container<...>" is
											// removed, so the call's parentheses stay behind the
											// name.
											int closeParen = line.LastIndexOf(')');
											line = line.Remove(assignIndex, 1 + closeParen - assignIndex);
										}
										else
										{
											line = line.Remove(assignIndex, 1 + newClose - assignIndex);
										}
										// assignIndex is always past a non-empty declaration, so
										// the character before it exists. The space left before
										// the removed '=' is deleted.
										if (line[assignIndex-1] == ' ')
										{
											line = line.Remove(assignIndex - 1, 1);
										}
									}
									else if (isInitializer)
									{
										// For brace initializers only the container name and its
										// angle list go, leaving "= {1, 2};". The helper at the
										// end then tidies the line.
										int containerIndex = _g1401._g1408(line, containerType, assignIndex);

										line = line.Remove(containerIndex, 1 + newClose - containerIndex);
										Copyright_LorriVik_g1410.Copyright_LorriVik_g1455(ref line);
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Array creations must run first, because they consume "array&lt;" text that the type pass
	/// would otherwise treat as a declaration. Comma-separated brackets are split last.
	/// </summary>
	internal static void _g1196(ref string line, List<string> lines, int lineIndex)
	{
		ConvertArrayCreations(ref line, lines, lineIndex);
		_g1197(ref line);
		_g1198(ref line);
	}

	/// <summary>
	/// Converts array&lt;...&gt; type uses. With _g314._g357 and at most two type arguments they
	/// become std::vector. Otherwise they become raw C++ arrays such as "String *names[]".
	/// </summary>
	internal static void _g1197(ref string line)
	{
		int arrayIndex = -1;
		while ((arrayIndex = Copyright_LorriVik_g1410._g1453(line, "array<", arrayIndex + 1, false, true, false)) > -1)
		{
			int openAngle = arrayIndex + "array".Length;
			string typeArguments = _g122._g123(line, openAngle, _g121.Angle).Trim();
			string[] typeArgumentList = Copyright_LorriVik_g1410._g1448(typeArguments, ',');
			// In vector mode the handle mark after the type is dealt with first, and then the type
			// is renamed.
			if (_g314._g357 && typeArgumentList.Length <= 2)
			{
				int closeAngle = _g122._g139(line, openAngle);
				if (closeAngle == -1)
				{
					return;
				}
				if (closeAngle + 1 < line.Length)
				{
					char pointerChar = Copyright_LorriVik_g1410._g1466(line, closeAngle + 1);
					if (pointerChar == '*' || pointerChar == '^')
					{
						int pointerIndex = line.IndexOf(pointerChar, closeAngle + 1);

						// Inside a parameter list (round brackets, not angle brackets) the handle
						// becomes '&', so the vector is passed by reference. A following _g2093
						// token is removed.
						if (_g122.Copyright_LorriVik_g130(line, arrayIndex, _g121.Round) && !_g122.Copyright_LorriVik_g130(line, arrayIndex, _g121.Angle))
						{
							Copyright_LorriVik_g1410.Copyright_LorriVik_g1440(ref line, pointerIndex, 1, "&");
							if (Copyright_LorriVik_g1410._g1422(line.Substring(pointerIndex + 1).TrimStart(), _g2083._g2093 + " ", false, true))
							{
								int keywordIndex = _g1401._g1408(line, _g2083._g2093, pointerIndex + 1);
								line = line.Remove(keywordIndex, _g2083._g2093.Length + 1);
							}
						}
						else if (App._g36 == Copyright_LorriVik_g0.CSharpCode)
						{
							line = line.Remove(pointerIndex, 1);
						}
						else
						{
							// When _g966._g967 rejects the next character, the handle alone is
							// removed. Otherwise stars and carets are stripped from each
							// declarator after the type.
							char afterPointer = Copyright_LorriVik_g1410._g1466(line, pointerIndex + 1);
							if (!_g966._g967(afterPointer))
							{
								line = line.Remove(pointerIndex, 1);
							}
							else
							{
								string declarators = line.Substring(closeAngle + 1).Trim();
								string[] declaratorList = Copyright_LorriVik_g1410._g1448(declarators, ',');
								string newDeclarators = "";
								for (int i = 0; i < declaratorList.Length; i++)
								{
									string declarator = declaratorList[i].Trim();
									if (i > 0)
									{
										newDeclarators += ", ";
									}
									newDeclarators += declarator.TrimStart('*', '^', ' ');
								}
								if (newDeclarators != declarators)
								{
									line = line.Substring(0, closeAngle + 1) + " " + newDeclarators;
								}
							}
						}
					}
				}
				if (typeArgumentList.Length == 1)
				{
					Copyright_LorriVik_g1410.Copyright_LorriVik_g1440(ref line, arrayIndex, "array".Length, "std::vector");
				}
				else
				{
					int rank;
					// A numeric rank nests vectors. For example, "array<int, 2>" becomes
					// "std::vector<std::vector<int>>". A rank that does not parse as a number only
					// renames "array" and keeps the arguments as written.
					if (int.TryParse(typeArgumentList[1].Trim(), out rank))
					{
						string vectorType = Copyright_LorriVik_g1410._g1474(rank, "std::vector<") + typeArgumentList[0].Trim() + Copyright_LorriVik_g1410._g1474(rank, ">");
						Copyright_LorriVik_g1410.Copyright_LorriVik_g1440(ref line, arrayIndex, closeAngle - arrayIndex + 1, vectorType);
					}
					else
					{
						Copyright_LorriVik_g1410.Copyright_LorriVik_g1440(ref line, arrayIndex, "array".Length, "std::vector");
					}
				}

				// The renamed text no longer contains "array<" at this spot, so the search from
				// arrayIndex + 1 moves on.
				continue;
			}

			// Decides whether elements are pointers. A '<' not preceded by the _g2086 token
			// counts. Under that token, a '^' not directly after '>' counts. Otherwise the element
			// counts when the _g1404 check flags a trailing '^'.
			bool isPointerElement = false;

			int searchIndex = -1;
			while ((searchIndex = typeArgumentList[0].IndexOf('<', searchIndex + 1)) > -1)
			{
				if (!_g1401._g1406(typeArgumentList[0].Substring(0, searchIndex).TrimEnd(), _g2083._g2086))
				{
					isPointerElement = true;
					break;
				}
			}
			if (!isPointerElement && _g1401.Copyright_LorriVik_g1405(typeArgumentList[0], _g2083._g2086))
			{
				searchIndex = -1;
				while ((searchIndex = typeArgumentList[0].IndexOf('^', searchIndex + 1)) > -1)
				{
					if (Copyright_LorriVik_g1410._g1468(typeArgumentList[0], searchIndex - 1) != '>')
					{
						isPointerElement = true;
						break;
					}
				}
			}
			else
			{
				isPointerElement = _g1401._g1404(typeArgumentList[0], '^');
			}
			string elementType = typeArgumentList[0].Trim().TrimEnd('^', ' ');
			int nestedRank = 0;
			// A nested array element is converted first by a recursive call. Its trailing bracket
			// group is stripped and adds one to the rank.
			if (elementType.Contains("array<"))
			{
				_g1197(ref elementType);
				if (_g1401._g1404(elementType, ']'))
				{
					int bracketIndex = _g122._g129(elementType, elementType.Length - 1, _g121.Square);
					if (bracketIndex > -1)
					{
						nestedRank = 1;
						elementType = elementType.Substring(0, bracketIndex).TrimEnd('*', ' ');
					}
				}
			}

			int totalRank = nestedRank;
			if (typeArgumentList.Length == 2)
			{
				// An explicit second argument sets the rank through the rank parser. A single
				// argument means rank 1.
				totalRank += Copyright_LorriVik_g1210._g1219(typeArgumentList[1].Trim());
			}
			else
			{
				totalRank++;
			}

			bool isTrackingReference = false;

			int typeEnd = _g122._g139(line, openAngle);
			string rest = line.Substring(typeEnd + 1).TrimStart('^', ' ');
			if (rest.Trim().Length > 0)
			{
				// "::" or '>' after the type means the array type is used as a qualifier or
				// template argument. Only the handle marks are dropped there.
				if (_g1401.Copyright_LorriVik_g1405(rest.TrimStart(), "::") || _g1401._g1403(rest.TrimStart(), '>'))
				{
					line = line.Substring(0, typeEnd + 1) + rest;
				}
				else
				{
					// A leading '%' marks a tracking reference. It is removed here and written
					// back in front of the name later.
					if (_g1401._g1403(rest.TrimStart(), '%'))
					{
						rest = rest.TrimStart('%', ' ');
						isTrackingReference = true;
					}
					if (_g1401._g1403(rest, ')'))
					{
						line = line.Substring(0, typeEnd + 1) + rest;
					}
					else
					{
						line = line.Substring(0, typeEnd + 1) + " " + rest;
					}
				}
			}
			string brackets = "[]";

			int pointerCount;
			// Non-pointer elements use one star fewer than the rank, because the brackets supply
			// one level. "array<String^>^ names" becomes "String *names[]", while an int array of
			// rank 2 would become "int *grid[]".
			if (isPointerElement)
			{
				pointerCount = totalRank;
			}
			else
			{
				pointerCount = totalRank - 1;
			}

			string pointers = Copyright_LorriVik_g1410._g1474(pointerCount, "*");

			string variableName = _g966.Copyright_LorriVik_g975(line.Substring(typeEnd + 1).TrimStart('^', ' '));

			// When the declarator starts with the _g221._g287 name and "::", the qualified member
			// name is used as the variable name.
			if (variableName.Length == 0 && _g1401.Copyright_LorriVik_g1405(line.Substring(typeEnd + 1).TrimStart(), _g221._g287 + "::"))
			{
				int nameStart = _g1401._g1408(line, _g221._g287) + _g221._g287.Length + "::".Length;
				string memberName = _g966.Copyright_LorriVik_g975(line.Substring(nameStart).TrimStart('^', ' '));

				variableName = _g221._g287 + "::" + memberName;
			}

			// With no declarator, as in a cast or return type, the whole array type becomes
			// element + stars + "[]".
			if (variableName.Length == 0)
			{
				Copyright_LorriVik_g1410.Copyright_LorriVik_g1440(ref line, arrayIndex, typeEnd - arrayIndex + 1, elementType + pointers + brackets);
			}
			else
			{
				int nameIndex = _g1401._g1408(line, variableName, typeEnd + 1);

				int nameEnd = nameIndex + variableName.Length;
				char afterName = Copyright_LorriVik_g1410._g1466(line, nameEnd);

				//Was already 1 dimensional
				if (afterName == '(' || afterName == '[' || afterName == '{' || (afterName == 0 && Copyright_LorriVik_g1410._g1453(line, _g2083.Copyright_LorriVik_g2135, 0, false, true, false) > -1))
				{
					string pointerType = _g221._g263(Copyright_LorriVik_g1410._g1474(pointerCount + 1, "*"));

					Copyright_LorriVik_g1410.Copyright_LorriVik_g1440(ref line, arrayIndex, typeEnd - arrayIndex + 1, elementType + pointerType);
					Copyright_LorriVik_g1410._g1441(ref line, elementType + pointerType + " ", elementType + pointerType, true, false, true);
					continue;
				}

				// The brackets go in after the name first and the stars before it afterwards, so
				// nameIndex stays valid for both inserts.
				line = line.Insert(nameEnd, brackets);

				line = line.Insert(nameIndex, pointers);
				if (isTrackingReference)
				{
					line = line.Insert(nameIndex, "%");
				}

				Copyright_LorriVik_g1410.Copyright_LorriVik_g1440(ref line, arrayIndex, typeEnd - arrayIndex + 1, elementType);
			}
		}
	}

	/// <summary>
	/// Splits comma-separated brackets, so "[a, b]" becomes "[a][b]". It is skipped when the _g1423
	/// check matches "auto" on the text before the bracket, so an auto [x, y] binding keeps its
	/// comma.
	/// </summary>
	internal static void _g1198(ref string line)
	{
		int bracketIndex = -1;
		while ((bracketIndex = Copyright_LorriVik_g1410._g1452(line, "[", bracketIndex + 1, false, true, false)) > -1)
		{
			if (!Copyright_LorriVik_g1410._g1423(line.Substring(0, bracketIndex).TrimEnd(), "auto", false, true))
			{
				string contents = _g122._g123(line, bracketIndex, _g121.Square);
				if (contents.Contains(","))
				{
					string newBrackets = "";
					string[] dimensions = Copyright_LorriVik_g1410._g1448(contents, ',');
					for (int i = 0; i < dimensions.Length; i++)
					{
						newBrackets = newBrackets + "[" + dimensions[i].Trim() + "]";
					}

					int closeIndex = _g122._g127(line, bracketIndex, _g121.Square);

					Copyright_LorriVik_g1410.Copyright_LorriVik_g1440(ref line, bracketIndex, closeIndex - bracketIndex + 1, newBrackets);
					// Moves to the last new bracket, so the next search starts after the rewritten
					// group.
					bracketIndex = bracketIndex + newBrackets.Length - 1;
				}
			}
		}
	}

	/// <summary>
	/// Rewrites "new array&lt;...&gt;" expressions. Every branch that loops back must change the
	/// matched text or move the search start past it, or the same match would be found again
	/// forever. An unmatched or empty angle list stops the work for this line.
	/// </summary>
	private static void ConvertArrayCreations(ref string line, List<string> lines, int lineIndex)
	{
		// Handles on string types are simply dropped before array creations are examined.
		Copyright_LorriVik_g1410._g1444(ref line, "std::string^", "std::string", true, false, true);
		Copyright_LorriVik_g1410._g1444(ref line, "std::wstring^", "std::wstring", true, false, true);

		int newIndex;
		int searchStart = 0;
		while ((newIndex = Copyright_LorriVik_g1410._g1453(line, _g2083.Copyright_LorriVik_g2125 + " array", searchStart, false, true, false)) > -1)
		{
			int newArrayLength = _g2083.Copyright_LorriVik_g2125.Length + " array".Length;
			int afterArray = newIndex + newArrayLength;

			// Only the creation token followed by " array" and then '<' is rewritten. Any other
			// match is skipped.
			if (afterArray != line.Length && Copyright_LorriVik_g1410._g1466(line, afterArray) == '<')
			{
				int openAngle = line.IndexOf('<', newIndex);
				int closeAngle = _g122._g139(line, openAngle);
				if (closeAngle == -1)
				{
					return;
				}
				string typeArguments = _g122._g123(line, openAngle, _g121.Angle).Trim();
				if (typeArguments.Length == 0)
				{
					return;
				}
				string[] typeArgumentList = Copyright_LorriVik_g1410._g1448(typeArguments, ',');
				if (_g314._g357 && typeArgumentList.Length <= 2)
				{
					if (closeAngle + 1 < line.Length)
					{
						char nextChar = Copyright_LorriVik_g1410._g1466(line, closeAngle + 1);
						// In vector mode a brace initializer stays, unless the _g1432 test over
						// "{}," fails. In that case the braces are replaced with "()".
						if (nextChar == '{')
						{
							int openBrace = line.IndexOf('{', closeAngle + 1);

							int closeBrace = _g122._g127(line, openBrace, _g121.Curly);
							if (closeBrace > -1)
							{
								string initializer = _g122._g123(line, openBrace, closeBrace).Trim();
								if (!Copyright_LorriVik_g1410._g1432(initializer, "{},"))
								{
									Copyright_LorriVik_g1410.Copyright_LorriVik_g1440(ref line, openBrace, closeBrace + 1 - openBrace, "()");
								}
							}
						}
						else if (nextChar == '(')
						{
							int openParen = line.IndexOf('(', closeAngle + 1);

							int closeParen = _g122._g127(line, openParen, _g121.Round);
							// A call that ends the line, with the next line starting with '{', has
							// its initializer on the following lines. For auto or the _g2141 form
							// only the parentheses go. Otherwise the line is cut at the creation.
							if (closeParen + 1 == line.Length)
							{
								if (lineIndex + 1 < lines.Count && _g1401._g1403(lines[lineIndex + 1].TrimStart(), '{'))
								{
									if (_g1401.Copyright_LorriVik_g1405(line.TrimStart(), "auto ") || line.Substring(0, newIndex).Trim() == _g2083._g2141)
									{
										line = line.Remove(openParen, 1 + closeParen - openParen);
									}
									else
									{
										line = line.Remove(newIndex);
									}

									continue;
								}
							}
							else if (closeParen > -1 && Copyright_LorriVik_g1410._g1466(line, closeParen + 1) == '{')
							{
								int openBrace = line.IndexOf('{', closeParen + 1);

								int closeBrace = _g122._g127(line, openBrace, _g121.Curly);
								if (closeBrace > -1)
								{
									// When "(...)" is followed by an empty "{}", the braces and
									// one preceding space are removed. When the braces are filled,
									// everything from the creation up to the brace is removed,
									// leaving "= {1, 2}".
									if (_g122._g123(line, openBrace, closeBrace).Trim().Length == 0)
									{
										line = line.Remove(openBrace, 1 + closeBrace - openBrace);

										if (openBrace > 0 && line[openBrace - 1] == ' ')
										{
											line = line.Remove(openBrace - 1, 1);
										}
										continue;
									}
									else
									{
										line = line.Remove(newIndex, openBrace - newIndex);
										continue;
									}
								}
							}
						}
					}

					// The vector renaming matches the type pass above, including nesting for a
					// numeric rank.
					if (typeArgumentList.Length == 1)
					{
						Copyright_LorriVik_g1410.Copyright_LorriVik_g1440(ref line, newIndex, newArrayLength, "std::vector");
					}
					else
					{
						int rank;
						if (int.TryParse(typeArgumentList[1].Trim(), out rank))
						{
							string vectorType = Copyright_LorriVik_g1410._g1474(rank, "std::vector<") + typeArgumentList[0].Trim() + Copyright_LorriVik_g1410._g1474(rank, ">");

							Copyright_LorriVik_g1410.Copyright_LorriVik_g1440(ref line, newIndex, closeAngle - newIndex + 1, vectorType);
						}
						else
						{
							Copyright_LorriVik_g1410.Copyright_LorriVik_g1440(ref line, newIndex, newArrayLength, "std::vector");
						}
					}
				}
				else
				{
					string elementType = typeArgumentList[0].Trim();

					// Raw mode strips every trailing '^' from the element type, so "Foo^" and "Foo
					// ^" both become "Foo".
					while (true)
					{
						if (!_g1401._g1404(elementType, '^'))
						{
							break;
						}
						elementType = elementType.Substring(0, elementType.Length - 1).TrimEnd();
					}

					string dimensions;
					int typeEnd;
                    // Sizes in parentheses become brackets, so "(a, b)" gives "[a][b]" and the
                    // whole creation reads as the creation token, then " int[a][b]". Without
                    // sizes, brackets come from the rank, for example "[][]" for rank 2.
                    if (closeAngle + 1 < line.Length && Copyright_LorriVik_g1410._g1466(line, closeAngle + 1) == '(')
					{
						int openParen = Copyright_LorriVik_g1410._g1452(line, '(', closeAngle, false);
						string sizes = _g122._g123(line, openParen, _g121.Round);
						string[] sizeList = Copyright_LorriVik_g1410._g1448(sizes, ',');
						dimensions = "[";
						for (int i = 0; i < sizeList.Length; i++)
						{
							if (i > 0)
							{
								dimensions += "][";
							}
							dimensions += sizeList[i].Trim();
						}
						dimensions += "]";
						typeEnd = _g122._g127(line, openParen, _g121.Round);
					}
					else
					{
						string[] argumentList = Copyright_LorriVik_g1410._g1448(typeArguments, ',');
						if (argumentList.Length == 1)
						{
							dimensions = "[]";
						}
						else
						{
							string rankText = argumentList[1].Trim();
							int arrayRank = Copyright_LorriVik_g1210._g1219(rankText);
							if (arrayRank > 0)
							{
								dimensions = Copyright_LorriVik_g1410._g1474(arrayRank, "[]");
							}
							else
							{
								dimensions = "[]";
							}
						}

						typeEnd = closeAngle;
					}
					// A bracket group right after the type keeps its place, and the new dimensions
					// are added after it.
					if (Copyright_LorriVik_g1410._g1466(line, typeEnd + 1) == '[')
					{
						int openBracket = line.IndexOf('[', typeEnd + 1);

						int closeBracket = _g122._g138(line, openBracket, _g121.Square);
						line = line.Insert(closeBracket + 1, dimensions);

						Copyright_LorriVik_g1410.Copyright_LorriVik_g1440(ref line, newIndex, typeEnd - newIndex + 1, _g2083.Copyright_LorriVik_g2125 + " " + elementType);
					}
					else
					{
						Copyright_LorriVik_g1410.Copyright_LorriVik_g1440(ref line, newIndex, typeEnd - newIndex + 1, _g2083.Copyright_LorriVik_g2125 + " " + elementType + dimensions);
					}
				}
			}
			else
			{
				// A match not followed by '<' is passed over by moving the search start one
				// position on.
				searchStart = newIndex + 1;
			}
		}
	}

	/// <summary>
	/// Getter name prefix for the naming style in _g314. Any unlisted style falls back to "get",
	/// and Unchanged gives an empty prefix.
	/// </summary>
	internal static string _g1199
	{
		get
		{
			switch (_g314.Copyright_LorriVik_g360)
			{
				case _g313.LowerCaseGetSet:
					return "get";
				case _g313.UnderscoreLowerCaseGetSet:
					return "get_";
				case _g313.UpperCaseGetSet:
					return "Get";
				case _g313.Unchanged:
					return "";
				default:
					return "get";
			}
		}
	}

	/// <summary>
	/// Setter counterpart of the getter prefix, using the same style mapping and the same "set"
	/// fallback.
	/// </summary>
	internal static string Copyright_LorriVik_g1200
	{
		get
		{
			switch (_g314.Copyright_LorriVik_g360)
			{
				case _g313.LowerCaseGetSet:
					return "set";
				case _g313.UnderscoreLowerCaseGetSet:
					return "set_";
				case _g313.UpperCaseGetSet:
					return "Set";
				case _g313.Unchanged:
					return "";
				default:
					return "set";
			}
		}
	}

	/// <summary>
	/// Handles a search call whose result is compared with -1 or 0 right after its closing
	/// parenthesis. A found test becomes "!= std::wstring::npos" and a not-found test becomes "==
	/// std::wstring::npos". Without such a comparison the call is cast with "(int)".
	/// </summary>
	internal static void _g1201(ref string line, ref int startIndex, ref int endIndex)
	{
		int openParen = line.IndexOf('(', endIndex);
		int closeParen = _g122._g127(line, openParen, _g121.Round);
		if (closeParen > -1 && closeParen < line.Length - 1)
		{
			string afterCall = line.Substring(closeParen + 1).TrimStart();
			// The found list must be checked before the not-found list, and the first match
			// returns.
			foreach (string comparison in FoundComparisons)
			{
				if (_g1401.Copyright_LorriVik_g1405(afterCall, comparison))
				{
					int comparisonIndex = _g1401._g1408(line, comparison, endIndex);

					Copyright_LorriVik_g1410.Copyright_LorriVik_g1440(ref line, comparisonIndex, comparison.Length, "!= std::wstring::npos");
					return;
				}
			}

			foreach (string comparison in NotFoundComparisons)
			{
				if (_g1401.Copyright_LorriVik_g1405(afterCall, comparison))
				{
					int comparisonIndex = _g1401._g1408(line, comparison, endIndex);

					Copyright_LorriVik_g1410.Copyright_LorriVik_g1440(ref line, comparisonIndex, comparison.Length, "== std::wstring::npos");
					return;
				}
			}
		}

		// The cast is inserted at the start of the tracked span, so both indices move by five, the
		// length of "(int)".
		line = line.Insert(startIndex, "(int)");
		startIndex = startIndex + "(int)".Length;
		endIndex = endIndex + "(int)".Length;
	}

	/// <summary>
	/// For a loop condition ending in ".MoveNext())", or ".hasNext())" under JavaCode, sets
	/// incrementLine to advance the enumerator. For example, "while (it.MoveNext())" gives "it++;".
	/// On no match incrementLine is left as passed.
	/// </summary>
	internal static void _g1202(string line, ref string incrementLine)
	{
		string methodName;

		if (App._g36 == Copyright_LorriVik_g0.JavaCode)
		{
			methodName = "hasNext";
		}
		else
		{
			methodName = "MoveNext";
		}


		if (_g1401._g1406(line, "." + methodName + "())"))
		{
			int methodIndex = _g1401._g1409(line, "." + methodName);
			int openParen = line.IndexOf('(');

			// The enumerator name is the text between the first '(' and the method call, and it
			// must pass _g966's check.
			string enumeratorName = line.Substring(openParen + 1, methodIndex - openParen - 1).Trim();

			if (_g966.Copyright_LorriVik_g970(enumeratorName))
			{
				if (App._g36 == Copyright_LorriVik_g0.CSharpCode)
				{
					incrementLine = enumeratorName + "++;";
				}
				else
				{
					incrementLine = Copyright_LorriVik_g1410.Copyright_LorriVik_g1415 + Copyright_LorriVik_g1410._g1417(line) + _g1808._g1837 + enumeratorName + "++;";
				}
			}
		}
	}

	/// <summary>
	/// Runs the qualified-member rewrite for each listed type name, after mapping each name with
	/// _g1613. It does nothing when _g314._g342 is set.
	/// </summary>
	internal static void _g1203(ref string line, List<string> typeNames)
	{
		if (_g314._g342)
		{
			return;
		}
		for (int i = 0; i < typeNames.Count; i++)
		{
			ConvertQualifiedMembers(ref line, _g1613.Copyright_LorriVik_g1635(typeNames[i]));
		}
	}

	/// <summary>
	/// HashSet overload with the same rewrite, so callers need not copy a set into a list.
	/// </summary>
	internal static void _g1203(ref string line, HashSet<string> typeNames)
	{
		if (_g314._g342)
		{
			return;
		}
		foreach (string typeName in typeNames)
		{
			ConvertQualifiedMembers(ref line, _g1613.Copyright_LorriVik_g1635(typeName));
		}
	}

	/// <summary>
	/// For each "Type.member" occurrence, the qualifier and member become the name from
	/// GetMemberName when that name differs. Otherwise "Type." alone is removed. A member name that
	/// itself contains '.' is left as it is.
	/// </summary>
	private static void ConvertQualifiedMembers(ref string line, string typeName)
	{
		if (_g314._g342)
		{
			return;
		}

		int qualifierIndex = -1;
		while ((qualifierIndex = Copyright_LorriVik_g1410._g1452(line, typeName + ".", qualifierIndex + 1, false, true, false)) > -1)
		{
			int memberIndex = qualifierIndex + typeName.Length + 1;

			string memberName = _g966._g974(line.Substring(memberIndex));

			if (memberName.IndexOf('.') <= -1)
			{
				string newName = GetMemberName(memberName, typeName);
				if (newName != memberName)
				{
					Copyright_LorriVik_g1410.Copyright_LorriVik_g1440(ref line, qualifierIndex, typeName.Length + 1 + memberName.Length, newName);
				}
				else
				{
					line = line.Remove(qualifierIndex, typeName.Length + 1);
				}
			}
		}
	}

	/// <summary>
	/// Builds a member's new name from three _g1933 switches applied in order. For "MaxValue" in
	/// "Color", the separation switch gives "Max_Value", upper case gives "MAX_VALUE", and the type
	/// prefix gives "Color_MAX_VALUE".
	/// </summary>
	private static string GetMemberName(string memberName, string typeName)
	{
		string result = memberName;

		if (_g1933._g1939)
		{
			string separated = "";
			for (int i = 0; i < result.Length; i++)
			{
				// An underscore goes only where a lower-case letter is followed by an upper-case
				// one, so runs of capitals such as "ID" stay together.
				if (i > 0 && char.IsUpper(result[i]) && char.IsLower(result[i - 1]))
				{
					separated += "_";
				}
				separated += result[i];
			}

			result = separated;
		}

		if (_g1933.Copyright_LorriVik_g1940)
		{
			result = result.ToUpper();
		}

		if (_g1933._g1938)
		{
			result = typeName+ "_" + result;
		}

		return result;
	}

	/// <summary>
	/// Qualifies each bare name in memberNames with typeName first, so the qualified rewrite
	/// renames bare and qualified uses alike. A bare memberName is then renamed too. An empty
	/// typeName changes nothing.
	/// </summary>
	internal static void _g1204(string memberName, ref string line, string typeName, List<string> memberNames)
	{
		if (typeName.Length == 0)
		{
			return;
		}

		if (_g314._g342)
		{
			return;
		}

		foreach (string name in memberNames)
		{
			Copyright_LorriVik_g1410._g1444(ref line, name, typeName + "." + name, true, false, true);
		}
		ConvertQualifiedMembers(ref line, typeName);
		string newName = GetMemberName(memberName, typeName);
		if (newName != memberName)
		{
			Copyright_LorriVik_g1410._g1444(ref line, memberName, newName, false, false, true);
		}
	}

	/// <summary>
	/// Classifies the expression with _g1683._g1729 and passes the result to the type overload
	/// below.
	/// </summary>
	internal static bool Copyright_LorriVik_g1205(string expression)
	{
		_g1679 type = _g1683._g1729(expression);

		return Copyright_LorriVik_g1205(type);
	}

	/// <summary>
	/// True for Char, Boolean and every type that _g1683._g1714 accepts except Decimal. These are
	/// the operand types that get ".ToString()" in a concatenation.
	/// </summary>
	internal static bool Copyright_LorriVik_g1205(_g1679 type)
	{
		switch (type)
		{
			case _g1679.Char:
			case _g1679.Boolean:
				return true;
			default:
				if (_g1683._g1714(type))
				{
					if (type != _g1679.Decimal)
					{
						return true;
					}
				}
				break;
		}
		return false;
	}

	/// <summary>
	/// Rewrites a null comparison or null assignment at index on a value-type container or string.
	/// "== nullptr" becomes ".empty()" and "!=" with the null token becomes ".size() &gt; 0". "=
	/// nullptr" is removed for array declarations and std types, and becomes ".clear()" otherwise.
	/// Returns whether anything changed.
	/// </summary>
	internal static bool _g1206(ref string line, int index, bool isDeclaration)
	{
		if (index < line.Length)
		{
			char currentChar = Copyright_LorriVik_g1410._g1466(line, index);
			if (currentChar == '=')
			{
				if (_g1401.Copyright_LorriVik_g1405(line.Substring(index).TrimStart(), "== nullptr"))
				{
					int endIndex = _g1401._g1408(line, "nullptr", index) + _g2083._g2127.Length;

					Copyright_LorriVik_g1410.Copyright_LorriVik_g1440(ref line, index, endIndex - index, ".empty()");
					return true;
				}
				else if (_g1401.Copyright_LorriVik_g1405(line.Substring(index).TrimStart(), "= nullptr"))
				{
					int assignIndex = line.IndexOf('=', index);
					int endIndex = _g1401._g1408(line, "nullptr", index) + "nullptr".Length;
					// A declaration whose preceding text has "array<", or any line with "std::"
					// before the '=', loses the null initializer entirely. Its default
					// construction is already empty.
					if (isDeclaration && _g1401._g1409(line, "array<", assignIndex) > -1)
					{
						line = line.Remove(index, endIndex - index);
					}
					else if (_g1401._g1409(line, "std::", assignIndex) > -1)
					{
						line = line.Remove(index, endIndex - index);
					}
					else
					{
						Copyright_LorriVik_g1410.Copyright_LorriVik_g1440(ref line, index, endIndex - index, ".clear()");
					}
					return true;
				}
			}
			else if (currentChar == '!')
			{
				if (_g1401.Copyright_LorriVik_g1405(line.Substring(index).TrimStart(), "!= " + _g2083._g2127) || _g1401.Copyright_LorriVik_g1405(line.Substring(index).TrimStart(), "!=" + _g2083._g2127))
				{
					int endIndex = _g1401._g1408(line, _g2083._g2127, index) + _g2083._g2127.Length;

					Copyright_LorriVik_g1410.Copyright_LorriVik_g1440(ref line, index, endIndex - index, ".size() > 0");
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// True for std types with type arguments, except std::shared_ptr when shared pointers are on.
	/// Empty type arguments always give false.
	/// </summary>
	internal static bool _g1207(string typeName, string typeArguments)
	{
		if (typeArguments.Length > 0 && _g1401.Copyright_LorriVik_g1405(typeName, "std::"))
		{
			if (!_g314._g364 || !_g1401.Copyright_LorriVik_g1405(typeName, "std::shared_ptr"))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Builds a parameter type from _g221's const and reference decision. It yields "const T&amp;",
	/// "T&amp;", "T*" for a handle without reference, or plain "T". std::wstring is never treated
	/// as a std template here.
	/// </summary>
	internal static string _g1208(string typeName)
	{
		bool isHandle = _g1401._g1404(typeName, '^');
		typeName = typeName.TrimEnd('^', ' ');
		bool isConst;
		bool isReference;
		bool isWideString = typeName == "std::wstring";
		string baseName;
		string typeArguments;
		string suffix;
		_g1613._g1623(typeName, out baseName, out typeArguments, out suffix);
		bool isStandardTemplate = !isWideString && _g1207(baseName, typeArguments);

		_g221.Copyright_LorriVik_g285(typeName, isWideString, isStandardTemplate, false, false, true, false, out isConst, out isReference);

		return (isConst ? "const " : "") + typeName + (isReference ? "&" : (isHandle ? "*" : ""));
	}

	/// <summary>
	/// Turns a delegate declaration into a std::function alias. "&lt;kw&gt; void Handler(int x);"
	/// becomes "using Handler = std::function&lt;void (int x)&gt;;", or "typedef
	/// std::function&lt;void (int x)&gt; Handler;" when _g314._g326 is off.
	/// </summary>
	internal static void _g1209(ref string line, string delegateName)
	{
		int openParen = line.IndexOf('(');
		if (openParen > -1)
		{
			// The delegate name is removed before the first '(' so that only the signature remains
			// inside the angle brackets.
			int nameIndex = _g1401._g1409(line, delegateName, openParen);

			line = line.Remove(nameIndex, delegateName.Length);
		}

		if (_g314._g326)
		{
			Copyright_LorriVik_g1410._g1444(ref line, _g2083._g2097 + " ", "using " + delegateName + " = std::function<", false, false, true);
			line = line.TrimEnd().TrimEnd(';') + ">;";
		}
		else
		{
			Copyright_LorriVik_g1410._g1444(ref line, _g2083._g2097 + " ", "typedef std::function<", false, false, true);
			line = line.TrimEnd().TrimEnd(';') + "> " + delegateName + ";";
		}
	}

	/// <summary>
	/// Containers whose repeated construction is removed by the declaration cleanup method above.
	/// </summary>
	private static readonly List<string> StandardContainerTypes = new List<string>()
	{
		"std::vector",
		"std::unordered_map",
		"std::map",
		"std::stack",
		"std::deque",
		"std::queue",
		"std::list",
		"std::set",
		"std::unordered_set"
	};

	/// <summary>
	/// Comparisons after a search call that mean "found", checked in both spacings.
	/// </summary>
	private static readonly List<string> FoundComparisons = new List<string>()
	{
		"> -1",
		">-1",
		">= 0",
		">=0",
		"!= -1",
		"!=-1"
	};

	/// <summary>
	/// Comparisons meaning "not found". They are checked only after no "found" comparison matched.
	/// </summary>
	private static readonly List<string> NotFoundComparisons = new List<string>()
	{
		"== -1",
		"==-1",
		"< 0",
		"<0"
	};
}
