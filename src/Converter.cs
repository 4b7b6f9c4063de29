/*
 * Rewrites single statements of source text into C++-style code by editing the string in place:
 * enumerator idioms become iterator dereferences and comparisons, indexer accesses become
 * operator[] calls, and generic constructions in front of brace initializers are cut away. Each
 * rewriting method takes the statement by ref. RemoveExtraEnumeratorFromBase also moves the
 * caller's position counters and collection name, so later edits in the same statement still land
 * on the right characters. The valuelocalVar getter and ResetValueAt share one counter that
 * numbers temporary names.
 */
using System;
using System.Collections.Generic;

internal static partial class Converter
{
	/// <summary>
	/// methodCallCount is the position just after varName, and varPosInStatement is where varName
	/// starts. Only one of three cases runs: ".Current" follows, ".MoveNext()" follows, or some
	/// other use outside a for header. The first two return early. The third goes on to the
	/// new-expression rewrite and the collection-name check.
	/// </summary>
	internal static void RemoveExtraEnumeratorFromBase(ref string StatementText, string varName, CollectionType collectionType, ref string collectionName, ref int varPosInStatement, ref int methodCallCount, bool isForStatement)
	{
		bool isRangeBasedFor = isForStatement && ConvertPrefixSymbols.RangeBasedForLoops;
		if (methodCallCount < StatementText.Length && StatementText.Substring(methodCallCount).StartsWith(".Current", StringComparison.Ordinal)) // after calling ".MoveNext()" the statement has ".Current" potentially appended to it - we need to remove the ".Current" before outputting code
		{
			// For "e.Current.Name", ".Current" is removed, giving "e.Name". Other collections then
			// get "eGeneratedEnumeratorListItem.Name". Dictionaries turn a following ".Key" or
			// ".Value" into "eGeneratedEnumeratorKey" or "eGeneratedEnumeratorValue".
			if (StatementText.Substring(methodCallCount).StartsWith(".Current.", StringComparison.Ordinal))
			{
				StatementText = StatementText.Remove(methodCallCount, ".Current".Length);
				if (collectionType == CollectionType.OtherCollectionType)
				{
					StatementText = StatementText.Insert(methodCallCount, "GeneratedEnumeratorListItem");
				}
				else if (collectionType == CollectionType.DictionaryType)
				{
					if (StringHelper.StartsWith(StatementText.Substring(methodCallCount), ".Key", false, true))
					{
						StringHelper.ReplaceAtPositionTotalLength(ref StatementText, methodCallCount, ".Key".Length, "GeneratedEnumeratorKey");
					}
					else if (StringHelper.StartsWith(StatementText.Substring(methodCallCount), ".Value", false, true))
					{
						StringHelper.ReplaceAtPositionTotalLength(ref StatementText, methodCallCount, ".Value".Length, "GeneratedEnumeratorValue");
					}
				}
			}
			else if (!isRangeBasedFor)
			{
				// A bare ".Current" becomes a dereference: "x = e.Current;" becomes "x = *e;".
				// Both counters move up by one because the star is inserted at or before them.
				StatementText = StatementText.Remove(methodCallCount, ".Current".Length);
				StatementText = StatementText.Insert(varPosInStatement, "*");
				++varPosInStatement;
				++methodCallCount;
			}
			return;
		}
		else if (methodCallCount < StatementText.Length && StatementText.Substring(methodCallCount).StartsWith(".MoveNext()", StringComparison.Ordinal))
		{
			// A statement that is only "e.MoveNext()" becomes "e++;", keeping the original
			// indentation.
			if (StatementText.Trim().TrimEnd(';') == varName + ".MoveNext()")
			{
				StatementText = StringHelper.LeadingWhitespace(StatementText) + varName + "++;";
			}
			// By Ref:
			else if (StringHelper.StartsWith(StatementText.TrimStart(null), CppKeywords.ForKeyword, false, ConversionSettings.SourceLanguage != SourceLanguage.VBCode) && OrdinalString.Normalize(StatementText).Contains(OrdinalString.Normalize(varName) + ".MoveNext();)"))
			{
				// Trace for "for (...; e.MoveNext();)": the call becomes "e != list.end(); ++e",
				// giving "...; ++e;)". Removing the last semicolon then yields "...; ++e)".
				StringHelper.ReplaceAtPositionTotalLength(ref StatementText, varPosInStatement, varName.Length + ".MoveNext()".Length, varName + " != " + collectionName + ".end(); ++" + varName); // replace collectionName.MoveNext() with varName != CollectionName.end()
				int semicolon = StatementText.LastIndexOf(';');
				StatementText = StatementText.Remove(semicolon, 1);
			}
			// By Ptr:
			else if (StringHelper.StartsWith(StatementText.TrimStart(null), CppKeywords.ForAutoKeyword, false, ConversionSettings.SourceLanguage != SourceLanguage.VBCode))
			{
				StringHelper.ReplaceAtPositionTotalLength(ref StatementText, varPosInStatement, varName.Length + ".MoveNext()".Length, varName + " != " + collectionName + ".end()"); // replace collectionName.MoveNext() with varName != CollectionName.end()
			}
			// By Value:
			else
			{
				// In the by-value form the comparison itself advances the iterator through the
				// post-increment.
				StringHelper.ReplaceAtPositionTotalLength(ref StatementText, varPosInStatement, varName.Length + ".MoveNext()".Length, varName + "++ != " + collectionName + ".end()"); // replace collectionName.MoveNext() with varName != CollectionName.end()
			}
			return;
		}
		else if (!StringHelper.StartsWith(StatementText.TrimStart(null), CppKeywords.ForKeyword, false, ConversionSettings.SourceLanguage != SourceLanguage.VBCode) && !StringHelper.StartsWith(StatementText.TrimStart(null), CppKeywords.ForAutoKeyword, false, ConversionSettings.SourceLanguage != SourceLanguage.VBCode))
		{
			if (collectionType == CollectionType.DictionaryType && StringHelper.StartsWith(StatementText.Substring(methodCallCount), ".Key", false, true))
			{
				// Dictionary iterators point at key/value pairs, so ".Key" and ".Value" become
				// "->first" and "->second".
				StringHelper.ReplaceAtPositionTotalLength(ref StatementText, methodCallCount, ".Key".Length, "->first");
			}
			else if (collectionType == CollectionType.DictionaryType && StringHelper.StartsWith(StatementText.Substring(methodCallCount), ".Value", false, true))
			{
				StringHelper.ReplaceAtPositionTotalLength(ref StatementText, methodCallCount, ".Value".Length, "->second");
			}
			else if (collectionType == CollectionType.DictionaryKeyCollectionType)
			{
				// Key and value collections have no member after the variable, so the pair
				// accessor is inserted directly after it.
				StatementText = StatementText.Insert(methodCallCount, "->first");
			}
			else if (collectionType == CollectionType.DictionaryValueCollectionType)
			{
				StatementText = StatementText.Insert(methodCallCount, "->second");
			}
			else if (!isRangeBasedFor)
			{
				// A star is needed when the variable is followed by '.', '-', ':', '(' or '['. It
				// is also needed when the variable is preceded by an operator or opening
				// character.
				bool starNeeded = false;
				bool removeDot = false;
				if (methodCallCount < StatementText.Length)
				{
					char c = StringHelper.CharAtIndex(StatementText, methodCallCount);
					if (c == '.')
					{
						starNeeded = true;
						removeDot = true;
					}
					else if (c == '-' || c == ':' || c == '(' || c == '[')
					{
						starNeeded = true;
					}
				}
				if (varPosInStatement > 0 && !starNeeded)
				{
					char cPrevious = StringHelper.CharAt(StatementText, varPosInStatement - 1);
					if (cPrevious == '=' || cPrevious == '(' || cPrevious == '[' || cPrevious == ',' || cPrevious == '+' || cPrevious == '-' || cPrevious == '*' || cPrevious == '\\' || cPrevious == '<' || cPrevious == '>')
					{
						starNeeded = true;
					}
				}
				if (starNeeded)
				{
					// Trace for "e.Name": the dot becomes ").", giving "e).Name". Inserting "(*"
					// at the variable gives "(*e).Name", and both counters shift by two.
					if (removeDot && StatementText[methodCallCount] == '.')
					{
						StatementText = StatementText.Remove(methodCallCount, 1);
						StatementText = StatementText.Insert(methodCallCount, ").");
						StatementText = StatementText.Insert(varPosInStatement, "(*");
						varPosInStatement += 2;
						methodCallCount += 2;
					}
					else
					{
						StatementText = StatementText.Insert(varPosInStatement, "*");
						++varPosInStatement;
						++methodCallCount;
					}
				}
			}
			// In a range-based for, the loop variable is the element itself rather than an
			// iterator, so pair members use "." instead of "->".
			if (isRangeBasedFor)
			{
				StringHelper.ReplaceSubstrings(ref StatementText, varName + "->first", varName + ".first", true, false, true);
				StringHelper.ReplaceSubstrings(ref StatementText, varName + "->second", varName + ".second", true, false, true);
			}
		}
		ConvertNew.ReplaceNewWithJavaNew(ref StatementText, varName);

		// On an assignment such as "e = list.GetEnumerator()" or "list.begin()", collectionName
		// becomes the text before the last dot, here "list". Later MoveNext rewrites compare
		// against that name.
		if (methodCallCount < StatementText.Length && StatementText.Substring(methodCallCount).StartsWith(" = ", StringComparison.Ordinal))
		{
			int eqPos = methodCallCount + " = ".Length;
			string exp = ConvertTypes.AlreadyConvertedExpression(StatementText.Substring(eqPos));
			if (exp.Length > 0)
			{
				if (exp.Contains(".GetEnumerator") || exp.Contains(".begin"))
				{
					int dot = exp.LastIndexOf('.');
					collectionName = exp.Substring(0, dot);
				}
			}
		}
	}
	/// <summary>
	/// Trace: "this[i]" becomes "this-&gt;operator[](i)". The span from '[' through the matching
	/// ']' is replaced, so that occurrence is not found again. An unmatched bracket stops all
	/// further rewriting.
	/// </summary>
	internal static void ModifyArrayIndexers(ref string StatementText, string namespaceAndClassName)
	{
		int index = -1;
		while ((index = StringHelper.IndexOf(StatementText, "this[", index + 1, false, true)) > -1)
		{
			int bracketOpenPos = StatementText.IndexOf('[', index);
			int bracketClosePos = ConvertCommon.GetMatchingBracket(StatementText, bracketOpenPos, BracketType.Square);
			if (bracketClosePos == -1)
			{
				return;
			}
			string arrayIndex = ConvertCommon.GetText(StatementText, bracketOpenPos, bracketClosePos).Trim();
			StringHelper.ReplaceAtPositionTotalLength(ref StatementText, bracketOpenPos, 1 + bracketClosePos - bracketOpenPos, "->operator[](" + arrayIndex + ")");
		}
		if ((namespaceAndClassName).Length > 0)
		{
			index = -1;
			// Dots in the class name become "::". Trace: "NS::Cls::default[i]" becomes
			// "NS::Cls::operator[](i)". The replaced span runs from the "::" before "default" to
			// ']'.
			while ((index = StringHelper.IndexOf(StatementText, namespaceAndClassName.Replace(".", "::") + "::default[", index + 1, false, true)) > -1)
			{
				int bracketOpenPos = StatementText.IndexOf('[', index);
				int bracketClosePos = ConvertCommon.GetMatchingBracket(StatementText, bracketOpenPos, BracketType.Square);
				if (bracketClosePos == -1)
				{
					return;
				}
				string arrayIndex = ConvertCommon.GetText(StatementText, bracketOpenPos, bracketClosePos).Trim();
				int doubleColonPos = StatementText.LastIndexOf("::", bracketOpenPos);
				StringHelper.ReplaceAtPositionTotalLength(ref StatementText, doubleColonPos, 1 + bracketClosePos - doubleColonPos, "::operator[](" + arrayIndex + ")");
			}
		}
	}

	/// <summary>
	/// Each read increments the counter, yielding "tempVector", then "tempVector2", "tempVector3"
	/// and so on. Reading it twice therefore gives two different names.
	/// </summary>
	private static string valuelocalVar {
get {
		++_m4;
		return "tempVector" + (_m4 > 1 ? Convert.ToString(_m4) : "");
}
}

	internal static void ResetValueAt()
	{
		// After this, the next name read from valuelocalVar is "tempVector" again.
		_m4 = 0;
	}
	/// <summary>
	/// Scans closing braces from right to left. When a generic type ending in '&gt;' stands before
	/// a brace initializer, the construction text up to '{' is removed. For example, "x = new
	/// List&lt;int&gt;{1}" becomes "x = {1}".
	/// </summary>
	internal static void ModifyValueAtMethodCalls(ref string StatementText, List<string> lines, int methodCallLineNumber)
	{
		bool isAutoConfirmed = StatementText.TrimStart(null).StartsWith("auto ", StringComparison.Ordinal);
		// The last two characters are dropped when the statement contains ">()" and both following
		// lines start with '{'. The bounds check keeps lines indexing in range.
		if (StatementText.Contains(">()") && methodCallLineNumber + 2 < lines.Count && lines[methodCallLineNumber + 1].TrimStart(null).StartsWith("{", StringComparison.Ordinal) && lines[methodCallLineNumber + 2].TrimStart(null).StartsWith("{", StringComparison.Ordinal))
		{
			StatementText = StatementText.Substring(0, StatementText.Length - "()".Length);
		}
		int endPos = StatementText.Length;
		// Positions greater than zero only. After an edit, endPos is set to insertPos so the
		// search resumes to the left of the removed text.
		while ((endPos = StatementText.LastIndexOf('}', endPos - 1)) > 0)
		{
			int startPos = ConvertCommon.GetMatchingOpenBracket(StatementText, endPos, BracketType.Curly);
			if (startPos > 0)
			{
				int previousCharPos;
				char cTemp = StringHelper.CharAt(StatementText, startPos - 1);
				bool algorithmFixRequired = false;
				// For "Type<int>(args){...}", the parenthesized arguments are skipped, so the test
				// for '>' looks just before '('.
				if (cTemp == ')')
				{
					int parenthesisPos = StatementText.LastIndexOf(')', startPos - 1);
					int parenthesis1Pos = ConvertCommon.GetMatchingOpenBracket(StatementText, parenthesisPos, BracketType.Round);
					if (parenthesis1Pos == -1)
					{
						return;
					}
					previousCharPos = parenthesis1Pos - 1;
				}
				else if (ConvertPrefixSymbols.Changed && cTemp == '>' && endPos + 1 < StatementText.Length && StatementText[endPos + 1] == ')')
				{
					int anglePos = StatementText.LastIndexOf('>', startPos - 1);
					if (ConvertCommon.FindMatchingLessThan(StatementText, anglePos) <= -1)
					{
						continue;
					}
					int parenthesisPos = ConvertCommon.GetMatchingOpenBracket(StatementText, endPos + 1, BracketType.Round);
					if (parenthesisPos == -1)
					{
						return;
					}
					previousCharPos = parenthesisPos - 1;
					algorithmFixRequired = true;
				}
				else if (!ConvertPrefixSymbols.Changed && cTemp == ']' && endPos + 1 < StatementText.Length && StatementText[endPos + 1] == ')')
				{
					int arrayPos = StatementText.LastIndexOf(']', startPos - 1);
					if (StatementText[arrayPos - 1] != '[')
					{
						continue;
					}
					int parenthesisPos = ConvertCommon.GetMatchingOpenBracket(StatementText, endPos + 1, BracketType.Round);
					if (parenthesisPos == -1)
					{
						return;
					}
					previousCharPos = parenthesisPos - 1;
					algorithmFixRequired = true;
				}
				else
				{
					previousCharPos = startPos - 1;
				}

				if (StringHelper.CharAt(StatementText, previousCharPos) == '>')
				{
					int anglePos = StatementText.LastIndexOf('>', previousCharPos);
					int xPos = ConvertCommon.GetMatchingOpenBracket(StatementText, anglePos, BracketType.Angle);
					if (xPos == -1)
					{
						return;
					}
					int typePos;
					int insertPos;
					// With auto, only the text between '>' and '{' is removed. For example, "auto
					// v = std::vector<int>(){1}" keeps "std::vector<int>".
					if (isAutoConfirmed)
					{
						insertPos = anglePos + 1;
					}
					else
					{
						string value = ConvertTypes.GetDeclarationInParentheses(StatementText.Substring(0, xPos));
						typePos = StatementText.LastIndexOf(value, xPos);
						// When "new" precedes the type, removal starts at "new" so that keyword
						// goes too.
						if (StringHelper.EndsWith(StatementText.Substring(0, typePos).TrimEnd(null), "new", false, true))
						{
							insertPos = StatementText.LastIndexOf("new", typePos);
						}
						else
						{
							insertPos = typePos;
						}
					}
					if (algorithmFixRequired)
					{
						StatementText = StatementText.Remove(endPos + 1, 1);
					}
					StatementText = StatementText.Remove(insertPos, startPos - insertPos);
					// A space separates a remaining '>' from the brace, as in "std::vector<int>
					// {1}".
					if (insertPos > 0 && StatementText[insertPos - 1] == '>')
					{
						StatementText = StatementText.Insert(insertPos, " ");
					}
					endPos = insertPos;
				}
			}
		}
	}
	private static string RemovePointerSuffix(string StatementText)
	{
		// Strips trailing pointer and reference markers and spaces. For example, "int* &" becomes
		// "int".
		return StatementText.TrimEnd('*', '&', '^', '%', ' ');
	}
	private static bool IsUnmanaged(string StatementText)
	{
		// True only under the native-code setting and when the text has no '*', '^' or '['
		// anywhere.
		return ConvertPrefixSymbols.NativeCode && StatementText.LastIndexOf('*') == -1 && StatementText.LastIndexOf('^') == -1 && StatementText.LastIndexOf('[') == -1;
	}
}
