/*
 * Static helpers that work in place on a source file held as a List<string> of lines while it is
 * converted between languages. They find block bounds by brace depth, search inside blocks, and
 * blank out lines by overwriting them with the sentinel text "ignore". They also split
 * assignments, declarations and for headers, find operand bounds inside one line, and rewrite
 * preprocessor #if chains against symbol lists from OptionsManager. Several results depend on the
 * shared CSharpSource.SourceCodeType and TargetCodeType settings. Marker comments carry facts
 * between passes: SplitCodeAfterBlockComments writes ContinueCodeAfterComment, which
 * ProcessPreserveMarkers strips and reports.
 */
using System;
using System.Collections.Generic;
using CS_ToCPPConverter;

/// <summary>
/// Block scans here share one convention: blank and comment-only lines are skipped, any trailing
/// comment is split off first, a line opens a block when it is exactly "{" or ends with '{', and
/// closes one when it starts with '}' (IsClosingCurlyBracketLine). Lines are never removed; they
/// are overwritten with "ignore" so stored indexes stay valid.
/// </summary>
internal static class BlockLineHelper
{
	/// <summary>
	/// Literal "//" tested directly, as opposed to CSharpSource.DefaultCommentPrefix, which the
	/// block scans use.
	/// </summary>
	private const string CommentPrefix = "//";
	/// <summary>
	/// AppendElseBlock writes this, behind the default comment prefix, on the line after an
	/// indented else body.
	/// </summary>
	internal const string TempClosingBrace = "temp_closing_brace";
	/// <summary>
	/// MarkConditionalBlockForCopy puts "//" plus this at the front of each preserved line, and
	/// RemoveCopyWithoutConversionMarker takes it off again.
	/// </summary>
	private const string CopyWithoutConversionMarker = "DorbevoCopyWithoutConversion";
	internal const string ContinueCodeAfterComment = "//Dorbevo continue code after comment";
	/// <summary>
	/// A line that starts with this is copied verbatim by ProcessPreserveMarkers; later in a line
	/// it cuts off the rest as a preserved comment.
	/// </summary>
	internal const string MultilinePreserve = "//Dorbevo multiline preserve";

	internal static void SplitCodeAfterBlockComments(List<string> lines)
	{
		// Starts at -1 and increments at the top, and Count is read again each pass, so a line
		// just inserted at i + 1 is the next one examined. A line holding two comment ends is
		// therefore split twice.
		int i = -1;
		while (i < lines.Count - 1)
		{
			i++;
			// The index comes from the TrimEnd copy but is used on the untrimmed line; that is
			// fine because TrimEnd only drops characters after it.
			int commentEnd = StringFunctions.IndexOfOutsideLiterals(lines[i].TrimEnd(), "*/", 0, false, true);
			if (commentEnd > -1 && !OrdinalStringExtensions.StartsWithOrdinal(lines[i].TrimStart(), CommentPrefix) && commentEnd < lines[i].TrimEnd().Length - 2 && lines[i][commentEnd + 2] != '/')
			{
				lines.Insert(i + 1, lines[i].Substring(commentEnd + 2));
				if (CSharpSource.TargetCodeType == CodeLanguage.VBCode)
				{
					lines[i] = lines[i].Substring(0, commentEnd + 2);
				}
				else
				{
					lines[i] = lines[i].Substring(0, commentEnd) + ContinueCodeAfterComment + "*/";
				}
			}
		}
	}
	/// <summary>
	/// Runs StringReplacements.ApplyPreConversion over every non-empty line.
	/// </summary>
	internal static void ApplyPreConversionReplacements(List<string> lines)
	{
		int lineIndex = -1;
		while (lineIndex < lines.Count - 1)
		{
			lineIndex++;
			string line = lines[lineIndex];
			// A line is written back only when the call returns true; empty lines are never passed
			// in.
			if (line.Length > 0 && StringReplacements.ApplyPreConversion(ref line))
			{
				lines[lineIndex] = line;
			}
		}
	}
	/// <summary>
	/// Joins the lines after lineIndex onto line until the '{' at openBraceIndex in line finds its
	/// match. On success lines[lineIndex] becomes the joined text, the used lines become "ignore",
	/// and true is returned. Otherwise the list is untouched. Example: "int[] a = {" then "1, 2"
	/// then "};" become "int[] a = { 1, 2 };".
	/// </summary>
	internal static bool CombineLinesUntilClosingBrace(string line, List<string> lines, ref int lineIndex, int openBraceIndex)
	{
		// Starts from the line the caller passed, which may already differ from lines[lineIndex].
		System.Text.StringBuilder joined = new System.Text.StringBuilder(line);
		for (int i = lineIndex + 1; i < lines.Count; i++)
		{
			string nextLine = lines[i].Trim();
			// Comment lines and lines already set to "ignore" are skipped and not joined.
			if (!OrdinalStringExtensions.StartsWithOrdinal(nextLine, CommentPrefix) && !(nextLine == "ignore"))
			{
				// A preprocessor line between the parts stops the join, and the list is left as it
				// was.
				if (OrdinalStringExtensions.StartsWithChar(nextLine, '#'))
				{
					return false;
				}

				string comment;
				// Any trailing comment is dropped from the joined text.
				CodeLineHelper.SplitComment(ref nextLine, out comment);
				joined.Append(" " + nextLine);

				// A '}' matters only when nothing on this same line opens it (it is at index 0 or
				// FindOpeningBracket finds no opener), so it may close a brace from an earlier
				// line.
				if (OrdinalStringExtensions.IndexOfChar(nextLine, '}') > -1)
				{
					int braceIndex = -1;
					while ((braceIndex = OrdinalStringExtensions.IndexOfChar(nextLine, '}', braceIndex + 1)) > -1)
					{
						if (braceIndex == 0 || StringFunctions.FindOpeningBracket(nextLine, braceIndex, BracketType.Curly) == -1)
						{
							// The final test is made on the whole joined text: the original
							// opening brace must now have its match.
							if (StringFunctions.FindClosingBracket(joined.ToString(), openBraceIndex, BracketType.Curly) > -1)
							{
								//remove all lines in list until this one, and fix contents
								for (int j = lineIndex + 1; j <= i; j++)
								{
									lines[j] = "ignore";
								}
								lines[lineIndex] = joined.ToString();
								// Steps back one line, so a caller loop that increments before
								// reading lands on the rewritten line again.
								lineIndex--;
								return true;
							}
						}
					}
				}
			}
		}
		// Reached when the list ends before the brace closes.
		return false;
	}
	/// <summary>
	/// Comments out the header (through the ref line) and the statement or braced block that
	/// follows it. Example: "if (x)", "{", "a();", "}" makes "{" depth 1; "a();" is commented out
	/// at depth 1; "}" brings depth back to 0, is commented out, and the method stops.
	/// </summary>
	internal static void RemoveLeadingComments(ref string line, List<string> lines, int lineIndex)
	{
		// Depth counting starts on the following line, so braces in the header itself are not
		// counted.
		int depth = 0;
		line = CodeLineHelper.CommentOut(line);
		for (int i = lineIndex + 1; i < lines.Count; i++)
		{
			string trimmed = lines[i].Trim();
			// Only code lines move the depth. Blank and comment lines fall through to the
			// unconditional comment-out below.
			if (!OrdinalStringExtensions.StartsWithOrdinal(trimmed, CSharpSource.DefaultCommentPrefix) && trimmed.Length > 0)
			{
				string comment;
				CodeLineHelper.SplitComment(ref trimmed, out comment);

				if (trimmed == "{" || OrdinalStringExtensions.EndsWithChar(trimmed, '{'))
				{
					depth++;
				}
				else if (IsClosingCurlyBracketLine(trimmed))
				{
					depth--;
					if (depth == 0)
					{
						lines[i] = CodeLineHelper.CommentOut(lines[i]);
						return;
					}
				}
				else if (depth == 0)
				{
					lines[i] = CodeLineHelper.CommentOut(lines[i]);
					return;
				}
			}
			// Every line passed over while inside the body is commented out, blank and comment
			// lines included.
			lines[i] = CodeLineHelper.CommentOut(lines[i]);
		}
	}
	/// <summary>
	/// Same walk as the overload above, but there is no separate header: the scan starts at
	/// startIndex itself.
	/// </summary>
	internal static void RemoveLeadingComments(List<string> lines, int startIndex)
	{
		int depth = 0;
		for (int i = startIndex; i < lines.Count; i++)
		{
			string trimmed = lines[i].Trim();
			if (!OrdinalStringExtensions.StartsWithOrdinal(trimmed, CSharpSource.DefaultCommentPrefix) && trimmed.Length > 0)
			{
				string comment;
				CodeLineHelper.SplitComment(ref trimmed, out comment);

				if (trimmed == "{" || OrdinalStringExtensions.EndsWithChar(trimmed, '{'))
				{
					depth++;
				}
				else if (IsClosingCurlyBracketLine(trimmed))
				{
					depth--;
					if (depth == 0)
					{
						lines[i] = CodeLineHelper.CommentOut(lines[i]);
						return;
					}
				}
				else if (depth == 0)
				{
					lines[i] = CodeLineHelper.CommentOut(lines[i]);
					return;
				}
			}
			lines[i] = CodeLineHelper.CommentOut(lines[i]);
		}
	}
	/// <summary>
	/// Removes the first '[' and the whole run of bracket groups starting there, then trims the
	/// spaces after it. Example: "[Flag] int x;" becomes "int x;". The line must contain '['; the
	/// callers in this file test for a leading '[' first.
	/// </summary>
	internal static void ClearArrayBrackets(ref string line)
	{
		int openIndex = OrdinalStringExtensions.IndexOfChar(line, '[');
		int closeIndex = StringFunctions.FindEndOfBracketChain(line, openIndex, BracketType.Square);
		line = line.Substring(0, openIndex) + line.Substring(closeIndex + 1).TrimStart();
	}
	/// <summary>
	/// Like the overload above, but also returns the text inside the brackets. Example: "a[3][4] =
	/// b" gives dimensions "3, 4" and line "a= b"; "[3,]" gives "3".
	/// </summary>
	internal static void ClearArrayBrackets(ref string line, out string dimensions)
	{
		int openIndex = OrdinalStringExtensions.IndexOfChar(line, '[');
		int closeIndex = StringFunctions.FindEndOfBracketChain(line, openIndex, BracketType.Square);
		// TrimEnd is applied before the two replacements below.
		dimensions = line.Substring(openIndex + 1, closeIndex - openIndex - 1).TrimEnd();

		// convert [][] to [,]
		StringFunctions.ReplaceOutsideLiterals(ref dimensions, "][", ", ", true, false, true);
		// convert [] [] to [, ]
		StringFunctions.ReplaceOutsideLiterals(ref dimensions, "] [", ", ", true, false, true);
		// drop a trailing comma
		if (OrdinalStringExtensions.EndsWithChar(dimensions, ','))
		{
			// Drops one trailing comma and any spaces before it.
			dimensions = dimensions.Substring(0, dimensions.Length - 1).TrimEnd();
		}
		// Same removal as the one-argument overload.
		line = line.Substring(0, openIndex) + line.Substring(closeIndex + 1).TrimStart();
	}
	/// <summary>
	/// Finds the ']' that closes the '[' at openIndex, then moves on through up to
	/// additionalBrackets groups that follow with no gap. Example: "a[1][2][3]" with openIndex 1
	/// gives 3 for additionalBrackets 0, and 6 for additionalBrackets 1.
	/// </summary>
	internal static int FindArrayBracketEnd(string text, int openIndex, int additionalBrackets)
	{
		//returns index of last "]" including "]]"
		if (openIndex == -1)
		{
			return -1;
		}
		int closeIndex;
		closeIndex = StringFunctions.FindClosingBracket(text, openIndex, BracketType.Square);
		int count = 0;
		bool searching = true;
		while (searching)
		{
			// An unmatched group at any step gives -1, even after earlier groups matched.
			if (closeIndex == -1)
			{
				return -1;
			}
			if (text.Length > closeIndex + 1)
			{
				// Only a '[' right after the ']' extends the chain; a space in between ends it.
				if (text[closeIndex + 1] == '[')
				{
					if (additionalBrackets == 0)
					{
						searching = false;
					}
					else
					{
						closeIndex = StringFunctions.FindClosingBracket(text, closeIndex + 1, BracketType.Square);
						count++;
						if (count == additionalBrackets)
						{
							searching = false;
						}
					}
				}
				else
				{
					searching = false;
				}
			}
			else
			{
				searching = false;
			}
		}
		return closeIndex;
	}
	/// <summary>
	/// Tells whether a braced block follows the statement at lineIndex. Sets braceLineIndex to the
	/// line whose trimmed text starts with '{'.
	/// </summary>
	internal static bool HasOpenCurlyBracket(string line, List<string> lines, int lineIndex, out int braceLineIndex)
	{
		// A statement ending in ';' has no block, so no lines are read.
		if (OrdinalStringExtensions.EndsWithChar(line, ';'))
		{
			braceLineIndex = -1;
			return false;
		}

		// The brace must be the first text on the next statement line. Unlike the three-argument
		// overload, a '{' at the end of line itself does not count here.
		int nextIndex = CodeLineHelper.FindNextStatementLine(lines, lineIndex + 1, true);
		if (nextIndex > -1 && OrdinalStringExtensions.IndexOfChar(lines[nextIndex], '{') > -1 && OrdinalStringExtensions.StartsWithChar(lines[nextIndex].Trim(), '{'))
		{
			braceLineIndex = nextIndex;
			return true;
		}
		braceLineIndex = -1;
		return false;
	}
	/// <summary>
	/// Same test as above without the index, but it also accepts line itself ending with '{', as in
	/// "if (x) {".
	/// </summary>
	internal static bool HasOpenCurlyBracket(string line, List<string> lines, int lineIndex)
	{
		if (OrdinalStringExtensions.EndsWithChar(line, ';'))
		{
			return false;
		}

		int nextIndex = CodeLineHelper.FindNextStatementLine(lines, lineIndex + 1, true);
		if (nextIndex > -1 && OrdinalStringExtensions.IndexOfChar(lines[nextIndex], '{') > -1 && OrdinalStringExtensions.StartsWithChar(lines[nextIndex].TrimStart(), '{'))
		{
			return true;
		}
		if (OrdinalStringExtensions.EndsWithChar(line, '{'))
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Takes already trimmed text. Any line starting with '}' counts, for example "});" or "} while
	/// (x);".
	/// </summary>
	internal static bool IsClosingCurlyBracketLine(string trimmedLine)
	{
		return OrdinalStringExtensions.StartsWithChar(trimmedLine, '}');
	}
	/// <summary>
	/// Returns the index of the '}' that closes the first block opened at or after startIndex, or
	/// -1. Example: "{" (depth 1), "if (a) {" (2), "}" (back to 1), "}" closes at depth 1, so its
	/// index is returned. A '}' met before any opener returns at once, because depth is then 0.
	/// </summary>
	internal static int FindBlockEnd(List<string> lines, int startIndex)
	{
		int depth = 0;
		for (int i = startIndex; i < lines.Count; i++)
		{
			string trimmed = lines[i].Trim();
			if (trimmed.Length != 0 && !OrdinalStringExtensions.StartsWithOrdinal(trimmed, CSharpSource.DefaultCommentPrefix))
			{
				string comment;
				CodeLineHelper.SplitComment(ref trimmed, out comment);

				if (trimmed == "{" || OrdinalStringExtensions.EndsWithChar(trimmed, '{'))
				{
					depth++;
				}
				else if (IsClosingCurlyBracketLine(trimmed))
				{
					if (depth <= 1)
					{
						return i;
					}
					depth--;
				}
			}
		}
		return -1;
	}
	/// <summary>
	/// Adds to results the original, untrimmed lines in the block from startIndex that match
	/// searchText. The three modes are whole-line equality, prefix (StartsWithText) and containment
	/// outside literals. The scan stops at the '}' that closes the first block.
	/// </summary>
	internal static void FindLinesInBlock(List<string> lines, string searchText, int startIndex, bool matchWhole, bool matchStart, List<string> results)
	{
		int depth = 0;
		for (int i = startIndex; i < lines.Count; i++)
		{
			string trimmed = lines[i].Trim();
			if (trimmed.Length != 0 && !OrdinalStringExtensions.StartsWithOrdinal(trimmed, CSharpSource.DefaultCommentPrefix))
			{
				string comment;
				CodeLineHelper.SplitComment(ref trimmed, out comment);
				// In whole and prefix modes a leading bracket group is dropped first, unless the
				// search text also starts with '[', so "[Attr] int x;" is compared as "int x;".
				if (matchWhole || matchStart)
				{
					if (OrdinalStringExtensions.StartsWithChar(trimmed, '[') && !OrdinalStringExtensions.StartsWithChar(searchText, '['))
					{
						//remove dimensions
						ClearArrayBrackets(ref trimmed);
					}
				}

				// Depth is updated before the match test, so the closing '}' that ends the scan is
				// never tested, while an opening line is.
				if (trimmed == "{" || OrdinalStringExtensions.EndsWithChar(trimmed, '{'))
				{
					depth++;
				}
				else if (IsClosingCurlyBracketLine(trimmed))
				{
					if (depth <= 1)
					{
						return;
					}
					depth--;
				}

				if (matchWhole)
				{
					if (trimmed == searchText)
					{
						results.Add(lines[i]);
					}
				}
				else if (matchStart)
				{
					if (StringFunctions.StartsWithText(trimmed, searchText, false, true))
					{
						results.Add(lines[i]);
					}
				}
				else if (StringFunctions.IndexOfOutsideLiterals(trimmed, searchText, 0, false, true) > -1)
				{
					results.Add(lines[i]);
				}
			}
		}
	}
	/// <summary>
	/// Index-returning twin of FindLinesInBlock. Depth starts at 1 because startIndex is expected to be inside
	/// the block already, so a '}' at that level ends the search.
	/// </summary>
	internal static void FindLineIndexesInBlock(List<string> lines, string searchText, int startIndex, bool matchWhole, bool matchStart, List<int> results)
	{
		// Match modes are as in FindLinesInBlock, but line numbers are collected instead of text.
		int depth = 1;
		for (int i = startIndex; i < lines.Count; i++)
		{
			string trimmed = lines[i].Trim();
			if (trimmed.Length != 0 && !OrdinalStringExtensions.StartsWithOrdinal(trimmed, CSharpSource.DefaultCommentPrefix))
			{
				string comment;
				CodeLineHelper.SplitComment(ref trimmed, out comment);
				if (matchWhole || matchStart)
				{
					if (OrdinalStringExtensions.StartsWithChar(trimmed, '[') && !OrdinalStringExtensions.StartsWithChar(searchText, '['))
					{
						//remove dimensions
						ClearArrayBrackets(ref trimmed);
					}
				}
				if (trimmed == "{" || OrdinalStringExtensions.EndsWithChar(trimmed, '{'))
				{
					depth++;
				}
				else if (IsClosingCurlyBracketLine(trimmed))
				{
					// The block ends at the first '}' that would drop depth below its starting
					// level of 1.
					if (depth == 1)
					{
						return;
					}
					depth--;
				}
				if (matchWhole)
				{
					if (trimmed == searchText)
					{
						results.Add(i);
					}
				}
				else if (matchStart)
				{
					if (StringFunctions.StartsWithText(trimmed, searchText, false, true))
					{
						results.Add(i);
					}
				}
				else if (StringFunctions.IndexOfOutsideLiterals(trimmed, searchText, 0, false, true) > -1)
				{
					results.Add(i);
				}
			}
		}
	}
	/// <summary>
	/// Finds the first line in the block that matches, optionally rejecting lines that start with
	/// excludedStart. Unlike FindLinesInBlock, the match is tested before the brace is counted, so a matching
	/// closing-brace line is still found. ignoreScope turns off the block limit and scans to the
	/// end of the list.
	/// </summary>
	internal static bool FindLineInBlock(List<string> lines, string searchText, int startIndex, bool matchWhole, bool matchStart, out int foundIndex, string excludedStart, bool ignoreScope)
	{
		// Depth stays 0 until an opener is seen, so a '}' before any '{' ends the search as not
		// found.
		int depth = 0;
		for (int i = startIndex; i < lines.Count; i++)
		{
			string trimmed = lines[i].Trim();
			if (trimmed.Length != 0 && !OrdinalStringExtensions.StartsWithOrdinal(trimmed, CSharpSource.DefaultCommentPrefix))
			{
				string comment;
				CodeLineHelper.SplitComment(ref trimmed, out comment);
				if (matchWhole || matchStart)
				{
					if (OrdinalStringExtensions.StartsWithChar(trimmed, '[') && !OrdinalStringExtensions.StartsWithChar(searchText, '['))
					{
						//remove dimensions
						ClearArrayBrackets(ref trimmed);
					}
				}
				if (matchWhole)
				{
					// The length test is only a shortcut before the string comparison.
					if (trimmed.Length == searchText.Length && trimmed == searchText)
					{
						foundIndex = i;
						return true;
					}
				}
				else if (matchStart)
				{
					if (StringFunctions.StartsWithText(trimmed, searchText, false, true))
					{
						// An empty excludedStart turns the exclusion off. A line that matches both
						// prefixes is passed over and the scan goes on.
						if (excludedStart.Length > 0)
						{
							if (!StringFunctions.StartsWithText(trimmed, excludedStart, false, true))
							{
								foundIndex = i;
								return true;
							}
						}
						else
						{
							foundIndex = i;
							return true;
						}
					}
				}
				else if (StringFunctions.IndexOfOutsideLiterals(trimmed, searchText, 0, false, true) > -1)
				{
					foundIndex = i;
					return true;
				}
				// With ignoreScope set, depth never changes, so the only exits are a match or the
				// end of the list.
				if (!ignoreScope)
				{
					if (trimmed == "{" || OrdinalStringExtensions.EndsWithChar(trimmed, '{'))
					{
						depth++;
					}
					else if (IsClosingCurlyBracketLine(trimmed))
					{
						if (depth <= 1)
						{
							foundIndex = -1;
							return false;
						}
						depth--;
					}
				}
			}
		}
		foundIndex = -1;
		return false;
	}

	/// <summary>
	/// Multi-text form: for each line the search texts are tried in array order and the first hit
	/// wins. There is no excludedStart or ignoreScope.
	/// </summary>
	internal static bool FindLineInBlock(List<string> lines, string[] searchTexts, int startIndex, bool matchWhole, bool matchStart, out int foundIndex)
	{
		int depth = 0;
		for (int i = startIndex; i < lines.Count; i++)
		{
			string trimmed = lines[i].Trim();
			if (trimmed.Length != 0 && !OrdinalStringExtensions.StartsWithOrdinal(trimmed, CSharpSource.DefaultCommentPrefix))
			{
				String comment;
				CodeLineHelper.SplitComment(ref trimmed, out comment);
				if (matchWhole || matchStart)
				{
					// Unlike the single-text overloads, the leading bracket group is removed even
					// when a search text starts with '['.
					if (OrdinalStringExtensions.StartsWithChar(trimmed, '['))
					{
						//remove dimensions
						ClearArrayBrackets(ref trimmed);
					}
				}
				if (matchWhole)
				{
					for (int j = 0; j < searchTexts.Length; j++)
					{
						if (trimmed.Length == searchTexts[j].Length && trimmed == searchTexts[j])
						{
							foundIndex = i;
							return true;
						}
					}
				}
				else if (matchStart)
				{
					for (int j = 0; j < searchTexts.Length; j++)
					{
						if (StringFunctions.StartsWithText(trimmed, searchTexts[j], false, true))
						{
							foundIndex = i;
							return true;
						}
					}

				}
				else
				{
					for (int j = 0; j < searchTexts.Length; j++)
					{
						if (StringFunctions.IndexOfOutsideLiterals(trimmed, searchTexts[j], 0, false, true) > -1)
						{
							foundIndex = i;
							return true;
						}
					}
				}

				// Same depth rules and the same match-before-count order as the single-text
				// FindLineInBlock.
				if (trimmed == "{" || OrdinalStringExtensions.EndsWithChar(trimmed, '{'))
				{
					depth++;
				}
				else if (IsClosingCurlyBracketLine(trimmed))
				{
					if (depth <= 1)
					{
						foundIndex = -1;
						return false;
					}
					depth--;
				}
			}
		}
		foundIndex = -1;
		return false;
	}
	/// <summary>
	/// Like FindLineInBlock, but spaces are removed from the line before comparing, so the search texts
	/// should be written without spaces. Prefix and contains tests pass true for the third flag
	/// where FindLineInBlock passes false.
	/// </summary>
	internal static bool FindLineInBlockIgnoringSpaces(List<string> lines, string searchText, int startIndex, bool matchWhole, bool matchStart, out int foundIndex, string excludedStart)
	{
		// Depth is tracked on the trimmed text with its spaces, not on the space-free copy used
		// for matching.
		int depth = 0;
		for (int i = startIndex; i < lines.Count; i++)
		{
			string trimmed = lines[i].Trim();
			if (trimmed.Length != 0 && !OrdinalStringExtensions.StartsWithOrdinal(trimmed, CSharpSource.DefaultCommentPrefix))
			{
				string comment;
				CodeLineHelper.SplitComment(ref trimmed, out comment);
				if (matchWhole || matchStart)
				{
					if (OrdinalStringExtensions.StartsWithChar(trimmed, '[') && !OrdinalStringExtensions.StartsWithChar(searchText, '['))
					{
						//remove dimensions
						ClearArrayBrackets(ref trimmed);
					}
				}
				if (matchWhole)
				{
					// Only the line is stripped of spaces; searchText is compared as given, so
					// "int x" can never match while "intx" matches "int x".
					if (trimmed.Replace(" ", "") == searchText)
					{
						foundIndex = i;
						return true;
					}
				}
				else if (matchStart)
				{
					if (StringFunctions.StartsWithText(trimmed.Replace(" ", ""), searchText, true, true))
					{
						if (excludedStart.Length > 0)
						{
							// The exclusion prefix is also compared against the space-free text.
							if (!StringFunctions.StartsWithText(trimmed.Replace(" ", ""), excludedStart, true, true))
							{
								foundIndex = i;
								return true;
							}
						}
						else
						{
							foundIndex = i;
							return true;
						}
					}
				}
				else if (StringFunctions.IndexOfOutsideLiterals(trimmed.Replace(" ", ""), searchText, 0, true, true) > -1)
				{
					foundIndex = i;
					return true;
				}
				if (trimmed == "{" || OrdinalStringExtensions.EndsWithChar(trimmed, '{'))
				{
					depth++;
				}
				else if (IsClosingCurlyBracketLine(trimmed))
				{
					if (depth <= 1)
					{
						foundIndex = -1;
						return false;
					}
					depth--;
				}
			}
		}
		foundIndex = -1;
		return false;
	}
	/// <summary>
	/// Multi-text form of FindLineInBlockIgnoringSpaces, with the same ignoreScope switch as FindLineInBlock.
	/// </summary>
	internal static bool FindLineInBlockIgnoringSpaces(List<string> lines, string[] searchTexts, int startIndex, bool matchWhole, bool matchStart, out int foundIndex, bool ignoreScope)
	{
		// Each comparison builds the space-free copy again inside the loop over searchTexts.
		int depth = 0;
		for (int i = startIndex; i < lines.Count; i++)
		{
			string trimmed = lines[i].Trim();
			if (trimmed.Length != 0 && !OrdinalStringExtensions.StartsWithOrdinal(trimmed, CSharpSource.DefaultCommentPrefix))
			{
				String comment;
				CodeLineHelper.SplitComment(ref trimmed, out comment);
				if (matchWhole || matchStart)
				{
					if (OrdinalStringExtensions.StartsWithChar(trimmed, '['))
					{
						//remove dimensions
						ClearArrayBrackets(ref trimmed);
					}
				}
				if (matchWhole)
				{
					// Whole-line matching compares the space-free line with each search text in
					// order.
					for (int j = 0; j < searchTexts.Length; j++)
					{
						if (trimmed.Replace(" ", "") == searchTexts[j])
						{
							foundIndex = i;
							return true;
						}
					}
				}
				else if (matchStart)
				{
					for (int j = 0; j < searchTexts.Length; j++)
					{
						if (StringFunctions.StartsWithText(trimmed.Replace(" ", ""), searchTexts[j], true, true))
						{
							foundIndex = i;
							return true;
						}
					}
				}
				else
				{
					for (int j = 0; j < searchTexts.Length; j++)
					{
						if (StringFunctions.IndexOfOutsideLiterals(trimmed.Replace(" ", ""), searchTexts[j], 0, true, true) > -1)
						{
							foundIndex = i;
							return true;
						}
					}
				}

				// As in FindLineInBlock, ignoreScope stops all depth tracking, so only a match or
				// the end of the list ends the scan.
				if (!ignoreScope)
				{
					if (trimmed == "{" || OrdinalStringExtensions.EndsWithChar(trimmed, '{'))
					{
						depth++;
					}
					else if (IsClosingCurlyBracketLine(trimmed))
					{
						if (depth <= 1)
						{
							foundIndex = -1;
							return false;
						}
						depth--;
					}
				}
			}
		}
		foundIndex = -1;
		return false;
	}
	/// <summary>
	/// Walks an if / else if / else chain whose if header is at ifLineIndex and returns the last
	/// line that belongs to it. Example: "if (a)", "x();", "else", "{", "y();", "}". "x();" is a
	/// single-statement body; "else" sets inElse; "{" opens the else body at depth 1; the final "}"
	/// brings depth to 0 and its index (5) is returned.
	/// </summary>
	internal static int FindIfElseChainEnd(List<string> lines, int ifLineIndex)
	{
		int depth = 0;
		// State machine: expectBody means the next code line is a body; inBody means braces are
		// being counted; afterBody means a body has ended and an else may follow; inElse means the
		// last part has been entered.
		bool expectBody = true;
		bool inBody = false;
		bool afterBody = false;
		bool inElse = false;
		// Last code line seen, returned when the chain ends without an else or the list runs out.
		int lastIndex = ifLineIndex;
		for (int i = ifLineIndex + 1; i < lines.Count; i++)
		{
			string trimmed = lines[i].Trim();
			if (trimmed.Length != 0 && !OrdinalStringExtensions.StartsWithOrdinal(trimmed, CSharpSource.DefaultCommentPrefix))
			{
				string comment;
				CodeLineHelper.SplitComment(ref trimmed, out comment);
				// The line after the header or after an "else if", or the first line after a bare
				// else, is taken as the body.
				if (expectBody || (inElse && !inBody))
				{
					expectBody = false;
					if (trimmed == "{" || OrdinalStringExtensions.EndsWithChar(trimmed, '{'))
					{
						expectBody = false;
						inBody = true;
						depth = 1;
					}
					else
					{
						// A single-statement body after else is the last line of the chain.
						if (inElse)
						{
							return i;
						}
						// A single-statement body, so the next code line decides whether the chain
						// continues.
						afterBody = true;
					}
				}
				else if (inBody)
				{
					if (trimmed == "{" || OrdinalStringExtensions.EndsWithChar(trimmed, '{'))
					{
						depth++;
					}
					else if (IsClosingCurlyBracketLine(trimmed))
					{
						depth--;
						if (depth == 0)
						{
							inBody = false;
							// A closing brace of the else body ends the chain at that line.
							if (inElse)
							{
								return i;
							}
							afterBody = true;
						}
					}
				}
				else if (afterBody)
				{
					// Spaces are removed first, so both "else if (" and "else if(" match.
					if (OrdinalStringExtensions.StartsWithOrdinal(trimmed.Replace(" ", ""), "elseif("))
					{
						expectBody = true;
					}
					else if (trimmed == CSharpKeywords.Else)
					{
						inElse = true;
					}
					else
					{
						// Any other code ends the chain at the body's last line, not at this line.
						return lastIndex;
					}
				}
				lastIndex = i;
			}
		}
		return lastIndex;
	}
	/// <summary>
	/// Returns the index of the line that ends the body after the header at startIndex: the
	/// matching '}' for a braced body, or the first code line when that line is not a brace. In the
	/// second case singleStatement is true. Example: "while (x)", "a();" gives 1 with
	/// singleStatement true; "for (...)", "{", "a();", "}" gives 3.
	/// </summary>
	internal static int FindStatementEnd(List<string> lines, int startIndex, out bool singleStatement)
	{
		singleStatement = false;
		int depth = 0;
		int lastIndex = startIndex;
		bool started = false;
		for (int i = startIndex + 1; i < lines.Count; i++)
		{
			string trimmed = lines[i].Trim();
			if (trimmed.Length != 0 && !OrdinalStringExtensions.StartsWithOrdinal(trimmed, CSharpSource.DefaultCommentPrefix))
			{
				string comment;
				CodeLineHelper.SplitComment(ref trimmed, out comment);
				if (trimmed == "{" || OrdinalStringExtensions.EndsWithChar(trimmed, '{'))
				{
					depth++;
				}
				else if (IsClosingCurlyBracketLine(trimmed))
				{
					depth--;
					if (depth == 0)
					{
						return i;
					}
				}
				else if (!started)
				{
					singleStatement = true;
					return i;
				}
				if (!started)
				{
					started = true;
				}
				lastIndex = i;
			}
		}
		// If no end is found, the last code line seen is returned.
		return lastIndex;
	}
	/// <summary>
	/// Blanks the header and the statement or braced block after it. Only the caller's copy of the
	/// header is changed through the ref line; lines[startIndex] is left as it is. Blank and
	/// comment lines inside the body are also set to "ignore".
	/// </summary>
	internal static void IgnoreBlock(ref string line, List<string> lines, int startIndex)
	{
		int depth = 0;
		line = "ignore";
		for (int i = startIndex + 1; i < lines.Count; i++)
		{
			string trimmed = lines[i].Trim();
			if (trimmed.Length > 0 && !OrdinalStringExtensions.StartsWithOrdinal(trimmed, CSharpSource.DefaultCommentPrefix))
			{
				string comment;
				CodeLineHelper.SplitComment(ref trimmed, out comment);

				if (trimmed == "{" || OrdinalStringExtensions.EndsWithChar(trimmed, '{'))
				{
					depth++;
				}
				else if (IsClosingCurlyBracketLine(trimmed))
				{
					depth--;
					if (depth == 0)
					{
						lines[i] = "ignore";
						return;
					}
				}
				else if (depth == 0)
				{
					lines[i] = "ignore";
					return;
				}
			}
			// For code lines trimmed no longer holds its comment, so a line "ignore" with a
			// comment is still overwritten.
			if (trimmed != "ignore")
			{
				lines[i] = "ignore";
			}
		}
	}
	/// <summary>
	/// Same as IgnoreBlock, but records each line it blanks in removedLines, in order and starting with
	/// the header.
	/// </summary>
	internal static void MoveBlockLines(ref string line, List<string> lines, int startIndex, List<string> removedLines)
	{
		int depth = 0;
		// The header is recorded first, so removedLines keeps the source order: header, body,
		// closing brace.
		removedLines.Add(line);
		line = "ignore";
		for (int i = startIndex + 1; i < lines.Count; i++)
		{
			string trimmed = lines[i].Trim();
			if (trimmed.Length > 0 && !OrdinalStringExtensions.StartsWithOrdinal(trimmed, CSharpSource.DefaultCommentPrefix))
			{
				string comment;
				CodeLineHelper.SplitComment(ref trimmed, out comment);

				if (trimmed == "{" || OrdinalStringExtensions.EndsWithChar(trimmed, '{'))
				{
					depth++;
				}
				else if (IsClosingCurlyBracketLine(trimmed))
				{
					depth--;
					if (depth == 0)
					{
						removedLines.Add(lines[i]);
						lines[i] = "ignore";
						return;
					}
				}
				else if (depth == 0)
				{
					removedLines.Add(lines[i]);
					lines[i] = "ignore";
					return;
				}
			}
			if (trimmed != "ignore")
			{
				removedLines.Add(lines[i]);
				lines[i] = "ignore";
			}
		}
	}
	/// <summary>
	/// Same as the overload below, without returning where the block closed.
	/// </summary>
	internal static void MoveInnerBlockLines(List<string> lines, int startIndex, List<string> removedLines)
	{
		int closingLineIndex;
		MoveInnerBlockLines(lines, startIndex, removedLines, out closingLineIndex);
	}
	/// <summary>
	/// Blanks the braced block after startIndex and copies its inner lines, in order, into
	/// removedLines. The outer "{" and "}" lines are blanked but not recorded, and the header is
	/// not touched. Inner braces and any lines before the opening brace are recorded like body
	/// lines.
	/// </summary>
	internal static void MoveInnerBlockLines(List<string> lines, int startIndex, List<string> removedLines, out int closingLineIndex)
	{
		//
		// This also keeps a list of the code removed, in order to re-use it later { code }
		//
		closingLineIndex = -1;
		int depth = 0;
		for (int i = startIndex + 1; i < lines.Count; i++)
		{
			string trimmed = lines[i].Trim();
			if (trimmed.Length > 0 && !OrdinalStringExtensions.StartsWithOrdinal(trimmed, CSharpSource.DefaultCommentPrefix))
			{
				string comment;
				CodeLineHelper.SplitComment(ref trimmed, out comment);

				if (trimmed == "{" || OrdinalStringExtensions.EndsWithChar(trimmed, '{'))
				{
					depth++;
					// Only the outermost opener is dropped without being recorded; the continue
					// skips the recording step below.
					if (depth == 1)
					{
						lines[i] = "ignore";
						continue;
					}
				}
				else if (IsClosingCurlyBracketLine(trimmed))
				{
					depth--;
					if (depth == 0)
					{
						// Set whether the closing line is then blanked or kept, so callers get its
						// index either way. Example: "}, b);" in C# source is kept.
						closingLineIndex = i;

						// keep a closing brace that is followed by ')' or ',' in C# code,
						// as in an initializer passed as an argument
						bool keepLine = false;
						if (CSharpSource.SourceCodeType == CodeLanguage.CSharpCode && trimmed.Length > 1)
						{
							if (trimmed[1] == ')' || trimmed[1] == ',')
							{
								keepLine = true;
							}
						}

						if (!keepLine)
						{
							lines[i] = "ignore";
						}
						return;
					}
				}
			}
			if (trimmed != "ignore")
			{
				removedLines.Add(lines[i]);
				lines[i] = "ignore";
			}
		}
	}
	internal static int FindBlockStart(List<string> lines, int closingLineIndex)
	{
		int i = closingLineIndex - 1;
		bool found = false;
		int depth = 1;
		for (; i > -1; i--)
		{
			if (OrdinalStringExtensions.IndexOfChar(lines[i], '{') > -1 && OrdinalStringExtensions.StartsWithChar(lines[i].TrimStart(), '{'))
			{
				depth--;
			}
			else if (OrdinalStringExtensions.IndexOfChar(lines[i], '}') > -1 && OrdinalStringExtensions.StartsWithChar(lines[i].Trim(), '}'))
			{
				depth++;
			}
			if (depth == 0)
			{
				found = true;
				break;
			}
		}
		if (found)
		{
			return i;
		}
		return -1;
	}

	/// <summary>
	/// Finds where the operand that ends at position begins, by scanning left for a delimiter.
	/// Bracketed groups are skipped whole; '+', '-' and spaces are not delimiters. Example: "x =
	/// foo(1) + y" with position 14 finds ')' at 9, jumps to its '(' at 7, then finds '=' at 2;
	/// line[3] is a space, so start is 4, the 'f' of foo.
	/// </summary>
	internal static void FindExpressionStart(string line, int position, out int start)
	{
		start = -1;
		int index = position;
		char[] delimiters = new char[] { ']', ')', '[', '(', ',', '?', ':', '{', '}', '=' };
		int searchEnd = index;
		// LastIndexOfAny searches from searchEnd - 1 down to 0, so each round looks only to the
		// left of what was already handled.
		while ((searchEnd > 0) && ((index = line.LastIndexOfAny(delimiters, searchEnd - 1)) > -1))
		{
			if (index >= searchEnd)
			{
				break;
			}

			// A LINQ "select" between the delimiter and the search end wins, and the operand
			// starts after the keyword and one space.
			int selectIndex = StringFunctions.IndexOfUnqualified(line, "select", index, false, true);
			int afterSelect;
			if (selectIndex > -1 && selectIndex < searchEnd)
			{
				afterSelect = selectIndex + "select".Length;
				if (line[afterSelect] == ' ')
				{
					start = afterSelect + 1;
					return;
				}
				else
				{
					start = afterSelect;
					return;
				}
			}
			char c = line[index];

			if (c == '=')
			{
				if (index > 0)
				{
					// "==", "!=", "<=" and ">=" are comparisons, not assignment. Moving searchEnd
					// to the first of the two characters skips both. For "a == b" the '=' at 3
					// moves searchEnd to 2, and the next search starts at index 1.
					if (line[index - 1] == '!' || line[index - 1] == '=' || line[index - 1] == '<' || line[index - 1] == '>')
					{
						index--;
						searchEnd = index;
						continue;
					}
				}
				// Assignment: the operand starts after '=' and at most one space.
				if (line[index + 1] == ' ')
				{
					start = index + 2;
					return;
				}
				else
				{
					start = index + 1;
					return;
				}
			}
			else if (c == ')' || c == ']')
			{
				if (c == ')')
				{
					int openIndex = StringFunctions.FindOpeningBracket(line, index, BracketType.Round);
					// stop after a Function or Sub declaration
					if (CSharpSource.TargetCodeType == CodeLanguage.VBCode)
					{
						// In VB target mode, a parameter list after Function or Sub is not part of
						// an operand, so the operand starts right after its ')'.
						string word = StringFunctions.LastIdentifier(line.Substring(0, openIndex));
						if (word == "Function" || word == "Sub")
						{
							start = index + 1;
							return;
						}
					}

					index = openIndex;
				}
				else if (c == ']')
				{
					index = StringFunctions.FindOpeningBracket(line, index, BracketType.Square);
				}
				// A bracket group at the very start of the line leaves no more to scan, so the
				// keyword checks below decide.
				if (index == 0)
				{
					break;
				}
				searchEnd = index;
			}
			else
			{
				// Any other delimiter (',', '?', ':', '(', '[', '{', '}') ends the scan, and the
				// operand starts right after it with no space skipped.
				start = index + 1;
				return;
			}
		}

		//nothing found yet, check for yield
		if (StringFunctions.StartsWithText(line.TrimStart(), "yield return", false, true))
		{
			start = line.Length - line.TrimStart().Length + "yield return".Length + 1;
			return;
		}

		if (StringFunctions.StartsWithText(line.TrimStart(), CSharpKeywords.Return, false, true))
		{
			start = line.Length - line.TrimStart().Length + CSharpKeywords.Return.Length + 1;
			return;
		}

		if (StringFunctions.StartsWithText(line.TrimStart(), CSharpKeywords.Throw, false, true))
		{
			start = line.Length - line.TrimStart().Length + CSharpKeywords.Throw.Length + 1;
			return;
		}

		if (StringFunctions.StartsWithText(line.TrimStart(), CSharpKeywords.If, false, true))
		{
			start = line.Length - line.TrimStart().Length + CSharpKeywords.If.Length + 1;
			return;
		}

		//nothing found yet, check for else if
		if (StringFunctions.StartsWithText(line.TrimStart(), "else if", false, true))
		{
			start = line.Length - line.TrimStart().Length + "else if".Length + 1;
			return;
		}

		// Otherwise the operand starts at the first non-blank character.
		start = line.Length - line.TrimStart().Length;
	}
	/// <summary>
	/// Mirror of FindExpressionStart: finds the last index of the operand that starts after position. Paired
	/// brackets, string literals and (in C#) brace initializers are skipped whole. The scan stops
	/// before the next ',', ':', ')' , ']' or '}'. Without a delimiter the operand runs to the end
	/// of the line, minus a trailing VB " Then".
	/// </summary>
	internal static void FindExpressionEnd(string line, int position, out int end)
	{
		end = -1;
		int index = position;
		char[] delimiters = new char[] { '[', '(', ']', ')', ',', '"', '{', '}', ':' };
		int searchStart = index;
		// Each round looks only past searchStart, and IndexOfAny must return a larger index, so
		// the loop always moves forward and ends when no delimiter is left.
		while ((line.Length > (searchStart + 1)) && ((index = line.IndexOfAny(delimiters, searchStart + 1)) > searchStart))
		{
			char c = line[index];

			if (c == '(')
			{
				index = StringFunctions.FindClosingBracket(line, index, BracketType.Round);
			}
			else if (c == '[')
			{
				index = StringFunctions.FindClosingBracket(line, index, BracketType.Square);
			}
			else if (c == '"')
			{
				// A string literal is skipped using the length of the first token that starts at
				// the quote.
				index = (index + StringFunctions.GetFirstToken(line.Substring(index)).Length) - 1;
			}
			else if ((c == '{' && CSharpSource.SourceCodeType == CodeLanguage.CSharpCode))
			{
				index = StringFunctions.FindClosingBracket(line, index, BracketType.Curly);
			}
			else
			{
				// Example: "x = a(1, 2), b" from position 3 skips "(1, 2)" from 5 to 10 and then
				// stops at the ',' at 11, so end is 10.
				end = index - 1;
				return;
			}
			// An unmatched bracket gives -1 and ends the loop, so the operand runs to the end of
			// the line.
			if (index < 0 || index >= line.Length)
			{
				break;
			}
			searchStart = index;
		}

		// Exclude the ending Then
		if (CSharpSource.TargetCodeType == CodeLanguage.VBCode && OrdinalStringExtensions.EndsWithOrdinal(line.TrimEnd(), " Then"))
		{
			// Example: "If x > 1 Then" has length 13, so end is 13 - 5 - 1 = 7, the '1'.
			end = line.Length - " Then".Length - 1;
			return;
		}

		end = line.Length - 1;
	}
	/// <summary>
	/// Maps the four hex digits of a control character to the letter used after a backslash escape.
	/// ToUpper makes "000d" match too. Carriage return 000D gives 'r', line feed 000A gives 'n',
	/// and any code not listed gives '\0'.
	/// </summary>
	internal static char ConvertEscapeChar(string hexCode)
	{
		switch (hexCode.ToUpper())
		{
			case "000D":
				return 'r';
			case "000A":
				return 'n';
			case "000C":
				return 'f';
			case "000B":
				return 'v';
			case "0009":
				return 't';
			case "0008":
				return 'b';
			default:
				return '\0';
		}
	}
	/// <summary>
	/// Splits the first parenthesized group into its three ';'-separated parts. Example: "for (int
	/// i = 0; i &lt; n; i++)" gives "int i = 0", "i &lt; n" and "i++". When there is no '(' or the
	/// part count is not three (as in a foreach header), all three stay empty.
	/// </summary>
	internal static void SplitForHeader(string line, out string initializer, out string condition, out string iterator)
	{
		initializer = "";
		condition = "";
		iterator = "";

		int openIndex = StringFunctions.IndexOfOutsideLiterals(line, '(', 0);
		if (openIndex == -1)
		{
			return;
		}

		string header = StringFunctions.GetBracketContents(line, openIndex, BracketType.Round);
		// Splitting outside nesting keeps a ';' inside nested brackets from counting.
		string[] parts = StringFunctions.SplitOutsideNesting(header, ';');
		if (parts.Length != 3)
		{
			return;
		}

		initializer = parts[0].Trim();
		condition = parts[1].Trim();
		iterator = parts[2].Trim();
	}
	/// <summary>
	/// Short form with allowCall false that discards the pointer and call flags.
	/// </summary>
	internal static void SplitAssignment(string statement, bool findDataType, out string variable, out string dataType, out string value)
	{
		bool isPointer;
		bool isCall;
		SplitAssignment(statement, findDataType, false, out variable, out dataType, out value, out isPointer, out isCall);
	}
	/// <summary>
	/// Splits one statement into target variable, optional data type and value. Increment forms are
	/// tried first, then a C++ single-argument call with no '=', then a split at the first '='.
	/// Example: "int *p = q" with findDataType gives dataType "int", variable "p", value "q" and
	/// isPointer true.
	/// </summary>
	internal static void SplitAssignment(string statement, bool findDataType, bool allowCall, out string variable, out string dataType, out string value, out bool isPointer, out bool isCall)
	{
		isPointer = false;
		dataType = "";
		isCall = false;

		int incrementIndex;
		// The increment and decrement forms give an empty dataType and rewrite the value as
		// arithmetic. Example: "count++" gives variable "count" and value "count + 1"; "i += 1"
		// gives "i + 1", because spaces are ignored for the "+=1" test.
		if (OrdinalStringExtensions.EndsWithOrdinal(statement.TrimEnd(), "++"))
		{
			incrementIndex = OrdinalStringExtensions.IndexOfOrdinal(statement, "++");
			variable = statement.Substring(0, incrementIndex).Trim();
			value = variable + " + 1";
			return;
		}
		int addIndex;
		if (OrdinalStringExtensions.EndsWithOrdinal(statement.TrimEnd().Replace(" ", ""), "+=1"))
		{
			addIndex = OrdinalStringExtensions.IndexOfOrdinal(statement, "+=");
			variable = statement.Substring(0, addIndex).Trim();
			value = variable + " + 1";
			return;
		}
		int decrementIndex;
		if (OrdinalStringExtensions.EndsWithOrdinal(statement.TrimEnd(), "--"))
		{
			decrementIndex = OrdinalStringExtensions.IndexOfOrdinal(statement, "--");
			variable = statement.Substring(0, decrementIndex).Trim();
			value = variable + " - 1";
			return;
		}
		int subtractIndex;
		if (OrdinalStringExtensions.EndsWithOrdinal(statement.TrimEnd().Replace(" ", ""), "-=1"))
		{
			subtractIndex = OrdinalStringExtensions.IndexOfOrdinal(statement, "-=");
			variable = statement.Substring(0, subtractIndex).Trim();
			value = variable + " - 1";
			return;
		}

		int equalsIndex = OrdinalStringExtensions.IndexOfChar(statement, '=');
		if (equalsIndex == -1)
		{
			// Without '=', C++ source can still use constructor-call syntax such as "int x(5)":
			// the single argument becomes the value, and the text before '(' supplies the variable
			// and type.
			if (CSharpSource.SourceCodeType == CodeLanguage.CPlusCode)
			{
				if (OrdinalStringExtensions.EndsWithChar(statement, ')'))
				{
					int openIndex = StringFunctions.FindOpeningBracket(statement, statement.Length - 1, BracketType.Round);

					string arguments;
					if (openIndex > -1)
					{
						arguments = StringFunctions.GetBracketContents(statement, openIndex, BracketType.Round).Trim();
						if (arguments.Length > 0)
						{
							//exclude more than one parameter
							if (StringFunctions.SplitOutsideNesting(arguments, ',').Length == 1)
							{
								value = arguments;

								string callee = statement.Substring(0, openIndex).TrimEnd();
								variable = StringFunctions.LastQualifiedIdentifier(callee);

								if (findDataType)
								{
									// A type exists only if a space remains inside the callee once
									// trailing '*', '^' and spaces are trimmed, as in "int x" but
									// not "x".
									if (OrdinalStringExtensions.IndexOfChar(callee.TrimEnd(new char[] { '*', '^', ' ' }), ' ') > -1)
									{
										dataType = StringFunctions.FirstQualifiedIdentifier(callee);
									}
								}
								// The call form is accepted only for a declaration whose type was
								// found, or when allowCall is set; otherwise the whole statement
								// becomes the value.
								if ((findDataType && dataType.Length > 0) || allowCall)
								{
									isPointer = OrdinalStringExtensions.IndexOfChar(callee, '*') > -1 || OrdinalStringExtensions.IndexOfChar(callee, '^') > -1;
									isCall = true;
									return;
								}
							}
						}
					}
				}
			}
			// A statement with no '=' that is not accepted as a call has an empty variable and its
			// whole trimmed text as the value.
			variable = "";
			value = statement.Trim();
			return;
		}

		// The split is at the first '=', and everything after it is the value.
		value = statement.Substring(equalsIndex + 1).Trim();

		string left = statement.Substring(0, equalsIndex).Trim();
		if (findDataType)
		{
			// The last space splits type from name. "int* p" gives type "int*", which sets
			// isPointer before the '*' is trimmed off.
			int spaceIndex = OrdinalStringExtensions.LastIndexOfChar(left, ' ');
			if (spaceIndex > -1)
			{
				dataType = left.Substring(0, spaceIndex).Trim();
				if (OrdinalStringExtensions.EndsWithChar(dataType, '*'))
				{
					isPointer = true;
				}
				dataType = dataType.TrimEnd(new char[] { '*', '^', ' ' });
				variable = left.Substring(spaceIndex + 1).Trim();
				//is *var = 10;
				if (CSharpSource.SourceCodeType == CodeLanguage.CPlusCode || CSharpSource.SourceCodeType == CodeLanguage.CSharpCode)
				{
					// "int *p" puts the '*' on the name instead, so it is checked there for C++
					// and C# source.
					if (OrdinalStringExtensions.StartsWithChar(variable, '*'))
					{
						isPointer = true;
					}
					variable = variable.TrimStart(new char[] { '*', '^', ' ' });
				}
			}
			else
			{
				variable = left;
			}
		}
		else
		{
			variable = left;
		}
	}
	/// <summary>
	/// Splits the text left of the first '=' into type and name at the last space. Example:
	/// "Dictionary&lt;int, string&gt; map = ..." gives dataType "Dictionary&lt;int, string&gt;" and
	/// variable "map". With no '=' both are empty.
	/// </summary>
	internal static void SplitDeclaration(string statement, out string variable, out string dataType)
	{
		int equalsIndex = OrdinalStringExtensions.IndexOfChar(statement, '=');

		if (equalsIndex == -1)
		{
			variable = "";
			dataType = "";
			return;
		}

		string left = statement.Substring(0, equalsIndex).Trim();
		int spaceIndex = OrdinalStringExtensions.LastIndexOfChar(left, ' ');
		//exclude a space inside angle brackets
		if (spaceIndex > -1 && !StringFunctions.IsInsideBrackets(left, spaceIndex, BracketType.Angle))
		{
			string type = left.Substring(0, spaceIndex).Trim();
			// Pointer and handle marks are trimmed from the type.
			dataType = type.TrimEnd(new char[] { '*', '^', ' ' }); //datatype
			variable = left.Substring(spaceIndex + 1).Trim(); //var name
		}
		else
		{
			dataType = ""; //datatype
			variable = left; //var name
		}
	}
	/// <summary>
	/// Applies LastQualifiedIdentifier to the name part of a type and joins the generic arguments
	/// and array brackets back on unchanged. Example: "new List&lt;int&gt;[]" gives
	/// LastQualifiedIdentifier("new List") + "&lt;int&gt;[]".
	/// </summary>
	internal static string SimplifyTypeName(string expression)
	{
		expression = expression.TrimEnd(new char[] { ' ' });
		if (expression[expression.Length - 1] == ']')
		{
			int openIndex = StringFunctions.FindStartOfBracketChain(expression, expression.Length - 1, BracketType.Square);
			string separator = "";
			// The brackets must not start the text, because the character before them is read.
			if (expression[openIndex - 1] == ' ')
			{
				separator = " ";
			}
			string beforeBrackets = expression.Substring(0, openIndex);
			// For a generic array, the suffix kept starts at '<', so one space between '>' and the
			// brackets is kept as written.
			if (OrdinalStringExtensions.EndsWithChar(beforeBrackets.TrimEnd(), '>'))
			{
				int closeAngle = OrdinalStringExtensions.LastIndexOfChar(beforeBrackets, '>');
				int openAngle = StringFunctions.FindOpeningBracket(beforeBrackets, closeAngle, BracketType.Angle);
				return StringFunctions.LastQualifiedIdentifier(beforeBrackets.Substring(0, openAngle)) + expression.Substring(openAngle);
			}
			// For a plain array, one space before the brackets is kept: "Foo []" keeps the space
			// and "Foo[]" stays without one.
			return StringFunctions.LastQualifiedIdentifier(beforeBrackets) + separator + expression.Substring(openIndex);
		}
		if (expression[expression.Length - 1] == '>')
		{
			int openAngle = StringFunctions.FindOpeningBracket(expression, expression.Length - 1, BracketType.Angle);
			return StringFunctions.LastQualifiedIdentifier(expression.Substring(0, openAngle)) + expression.Substring(openAngle);
		}
		return StringFunctions.LastQualifiedIdentifier(expression);
	}
	/// <summary>
	/// Blanks the header and the outer braces of the block after it but keeps the body lines, so
	/// the body runs unconditionally. As with IgnoreBlock, only the caller's copy of the header is
	/// changed through the ref line.
	/// </summary>
	internal static void RemoveBlockBraces(ref string line, List<string> lines, int startIndex)
	{
		int depth = 0;
		line = "ignore";
		for (int i = startIndex + 1; i < lines.Count; i++)
		{
			string trimmed = lines[i].Trim();
			if (!OrdinalStringExtensions.StartsWithOrdinal(trimmed, CSharpSource.DefaultCommentPrefix) && trimmed.Length > 0)
			{
				string comment;
				CodeLineHelper.SplitComment(ref trimmed, out comment);

				if (trimmed == "{" || OrdinalStringExtensions.EndsWithChar(trimmed, '{'))
				{
					depth++;
					// Only the outermost opener and closer are blanked; nested braces stay.
					if (depth == 1)
					{
						lines[i] = "ignore";
					}
				}
				else if (IsClosingCurlyBracketLine(trimmed))
				{
					depth--;
					if (depth == 0)
					{
						lines[i] = "ignore";
						return;
					}
				}
				else if (depth == 0)
				{
					return;
				}
			}
		}
	}
	/// <summary>
	/// Checks that nextToken comes right after token at index, optionally after a call's
	/// parentheses and/or array brackets. Returns the index of nextToken or -1. fullToken is set to
	/// the token with the skipped part. Example: "Foo(1) where" with isCall gives fullToken
	/// "Foo(1)" and the index of "where".
	/// </summary>
	internal static int FindTokenAfter(string line, int index, string token, string nextToken, bool isCall, bool isArray, out string fullToken)
	{
		fullToken = token;

		int closeIndex;

		// exclude functioncalls eg Foo(), new char[] {}, new FooClass(), etc.
		if (isCall)
		{
			//exclude new function[]{}
			if (StringFunctions.NextNonWhitespaceChar(line, index + token.Length) == '(')
			{
				int openIndex = OrdinalStringExtensions.IndexOfChar(line, '(', index);
				closeIndex = StringFunctions.FindClosingBracket(line, openIndex, BracketType.Round);

				// With both flags set, the call must be followed by a bracket chain, as in
				// "Foo()[2]", before nextToken is looked for.
				if (isArray)
				{
					if (StringFunctions.NextNonWhitespaceChar(line, closeIndex + 1) == '[')
					{
						int openBracket = OrdinalStringExtensions.IndexOfChar(line, '[', closeIndex + 1);
						int closeBracket = StringFunctions.FindEndOfBracketChain(line, openBracket, BracketType.Square);
						if (StringFunctions.StartsWithText(StringFunctions.FirstWord(line.Substring(closeBracket + 1)), nextToken, false, true))
						{
							fullToken = line.Substring(index, 1 + closeBracket - index);
							return OrdinalStringExtensions.IndexOfOrdinal(line, nextToken, closeBracket);
						}
						return -1;
					}
					return -1;
				}

				//exclude new function()
				if (StringFunctions.StartsWithText(StringFunctions.FirstWord(line.Substring(closeIndex + 1)), nextToken, false, true))
				{
					fullToken = line.Substring(index, 1 + closeIndex - index);
					return OrdinalStringExtensions.IndexOfOrdinal(line, nextToken, closeIndex);
				}
				return -1;
			}
			return -1;
		}

		//exclude new int[] { 
		if (isArray)
		{
			if (StringFunctions.NextNonWhitespaceChar(line, index + token.Length) == '[')
			{
				int openBracket = OrdinalStringExtensions.IndexOfChar(line, '[', index);
				int closeBracket = StringFunctions.FindEndOfBracketChain(line, openBracket, BracketType.Square);
				if (StringFunctions.StartsWithText(StringFunctions.FirstWord(line.Substring(closeBracket + 1)), nextToken, false, true))
				{
					fullToken = line.Substring(index, 1 + closeBracket - index);
					return OrdinalStringExtensions.IndexOfOrdinal(line, nextToken, closeBracket);
				}
				return -1;
			}
			return -1;
		}

		//basic tokens
		if (StringFunctions.StartsWithText(StringFunctions.FirstWord(line.Substring(index + token.Length)), nextToken, false, true))
		{
			return OrdinalStringExtensions.IndexOfOrdinal(line, nextToken, index + token.Length);
		}
		return -1;
	}
	/// <summary>
	/// Spreads a statement that continues across an #if chain into every branch. At each
	/// #elif/#else/#endif of the outer #if, stabilizeLine decides whether the code line before the
	/// directive continues into the lines after it. The first lines found to continue are collected
	/// as joinedCode and blanked, then appended to every continued branch line and inserted into
	/// the other branches. An #else holding them is added when the chain has none. Returns whether
	/// anything was spread.
	/// </summary>
	internal static bool SpreadContinuationIntoBranches(List<string> lines, int startIndex, StabilizeLineMethod stabilizeLine)
	{
		List<DirectiveLine> directives = new List<DirectiveLine>();
		List<int> joinedLineIndexes = new List<int>();
		string joinedCode = "";
		bool hasElse = false;
		bool found = false;
		int depth = 0;
		// The directive test below runs before depth is updated, so the #if at startIndex raises
		// depth to 1 without being treated as a branch line. Directives of nested #if blocks are
		// seen at depth 2 and ignored.
		for (int i = startIndex; i < lines.Count; i++)
		{
			if (depth == 1)
			{
				if (OrdinalStringExtensions.StartsWithOrdinal(lines[i].TrimStart(), "#else"))
				{
					hasElse = true;
				}
				if (OrdinalStringExtensions.StartsWithOrdinal(lines[i].TrimStart(), "#elif") || OrdinalStringExtensions.StartsWithOrdinal(lines[i].TrimStart(), "#else") || OrdinalStringExtensions.StartsWithOrdinal(lines[i].TrimStart(), "#endif"))
				{
					// Each branch-ending directive is recorded, the closing #endif included, so
					// the branch before it can be patched at the end.
					directives.Add(new DirectiveLine(i, false));
					int previousIndex = CodeLineHelper.FindPreviousCodeLine(lines, i - 1);
					if (previousIndex > -1)
					{
						if (!OrdinalStringExtensions.StartsWithChar(lines[previousIndex].TrimStart(), '#'))
						{
							// Outside VB target mode, a line starting with '[' is not joined.
							if (CSharpSource.TargetCodeType == CodeLanguage.VBCode || !OrdinalStringExtensions.StartsWithChar(lines[previousIndex].TrimStart(), '['))
							{
								string previousLine = lines[previousIndex].TrimEnd(new char[] { '\r' });
								string previousComment;
                                CodeLineHelper.SplitComment(ref previousLine, out previousComment);
								bool done = false;
								int currentIndex = i - 1;
								bool joined = false;
								string appended = "";
								while (!done)
								{
									int nextIndex = CodeLineHelper.FindNextStatementLine(lines, currentIndex + 1, true);
									if (nextIndex <= -1)
									{
										break;
									}
									currentIndex = nextIndex;
									string nextLine = lines[nextIndex].Trim();
									//trim off comments
									string nextComment;
                                    CodeLineHelper.SplitComment(ref nextLine, out nextComment);
									if (nextLine.Length > 0)
									{
										string combined = previousLine + appended;
										bool continues;
										int unused1;
										int unused2;
										// The delegate gets the code so far plus the next line and
										// reports through its out flag whether the statement
										// continues. A fresh empty stack is passed each time, and
										// its other outputs are discarded.
										stabilizeLine(ref combined, nextLine, new System.Collections.Generic.Stack<string>(), false, out continues, out unused1, out unused2);
										if (continues)
										{
											directives[directives.Count - 1].Continued = true;
											// Only the first branch that continues provides
											// joinedCode; later branches just set Continued, and
											// their following lines are not collected.
											if (!found)
											{
												joined = true;
												if (!joinedLineIndexes.Contains(nextIndex))
												{
													joinedLineIndexes.Add(nextIndex);
												}
												if (lines[nextIndex].Trim().Length > 0)
												{
													if (joinedCode.Length == 0)
													{
														joinedCode = lines[nextIndex];
													}
													else
													{
														joinedCode = joinedCode + " " + lines[nextIndex].TrimStart();
													}
													// appended holds everything collected so far, so the
													// next call tests the previous line plus all joined
													// lines.
													appended = joinedCode;
												}
											}
										}
										else
										{
											done = true;
										}
									}
								}
								if (joined)
								{
									found = true;
								}
							}
						}
					}
				}
			}
			if (OrdinalStringExtensions.StartsWithOrdinal(lines[i].TrimStart(), "#if"))
			{
				depth++;
			}
			else if (OrdinalStringExtensions.StartsWithOrdinal(lines[i].TrimStart(), "#endif"))
			{
				if (depth == 1)
				{
					// Nothing continued, so the list is left as it was.
					if (!found)
					{
						break;
					}

					foreach (int joinedIndex in joinedLineIndexes)
					{
						lines[joinedIndex] = "ignore";
					}

					if (!hasElse)
					{
						// Inserting "#else" and then joinedCode at the same index leaves them in
						// the order "#else", joinedCode, "#endif".
						int insertIndex = i;
						lines.Insert(insertIndex, joinedCode);
						lines.Insert(insertIndex, StringFunctions.GetLeadingWhitespace(lines[startIndex]) + "#else");
					}

					//are there inactive statements to add code into? - add code into all of them
					for (int j = directives.Count - 1; j >= 0; j--)
					{
						if (directives[j].Continued)
						{
							string codeLine = lines[directives[j].LineIndex - 1].TrimEnd(new char[] { '\r' });
							string lineComment;
							CodeLineHelper.SplitComment(ref codeLine, out lineComment);

							// A continued branch line gets the joined code appended, and its
							// comment is moved to the end.
							string newLine = codeLine + " " + joinedCode.TrimStart();
							if (lineComment.Length > 0)
							{
								newLine = newLine + " " + CSharpSource.DefaultCommentPrefix + lineComment;
							}
							lines[directives[j].LineIndex - 1] = newLine;
						}
						else
						{
							lines.Insert(directives[j].LineIndex, joinedCode);
						}
					}
					break;
				}
				depth--;
			}
		}
		return found;
	}
	/// <summary>
	/// Tells whether typeName at index is the type of a cast. Three forms are accepted: "(T)x", a
	/// C# "as T?", and a name right after "_cast&lt;". Example: "y = (int)x;" is true; "Foo(Bar) +
	/// 1" is false, since '+' follows the ')'.
	/// </summary>
	internal static bool IsCastOperand(string line, string typeName, int index)
	{
		//are we an intentional cast?
		if (index + typeName.Length < line.Length)
		{
			if (StringFunctions.PreviousNonWhitespaceChar(line, index - 1) == '(' && StringFunctions.NextNonWhitespaceChar(line, index + typeName.Length) == ')')
			{
				int openIndex = OrdinalStringExtensions.LastIndexOfChar(line, '(', index - 1);
				int closeIndex = OrdinalStringExtensions.IndexOfChar(line, ')', index + typeName.Length);
				if (closeIndex + 1 < line.Length)
				{
					char next = StringFunctions.NextNonWhitespaceChar(line, closeIndex + 1);
					// After the ')' an operand must follow: an identifier, a digit or '('.
					if (StringFunctions.IsIdentifierStartChar(next) || (char.IsDigit(next)) || next == '(')
					{
						if (openIndex == 0)
						{
							return true;
						}
						char previous = StringFunctions.PreviousNonWhitespaceChar(line, openIndex - 1);
						// A letter, digit or '_' before the '(' means a call such as "f(T)", not a
						// cast.
						if (!StringFunctions.IsLetter(previous) && (!char.IsDigit(previous)) && previous != '_')
						{
							return true;
						}
					}
				}
			}
			else if (CSharpSource.SourceCodeType == CodeLanguage.CSharpCode && line[index + typeName.Length] == '?' && OrdinalStringExtensions.EndsWithOrdinal(line.Substring(0, index), " as "))
			{
				return true;
			}

			if (index > 0)
			{
				string before = line.Substring(0, index).TrimEnd();
				if (before.Length > 0 && before[before.Length - 1] == '<' && OrdinalStringExtensions.EndsWithOrdinal(before, "_cast<"))
				{
					return true;
				}
			}
		}
		return false;
	}
	internal static bool IsIfStatement(string line)
	{
		// The '(' test comes first and so guarantees a non-empty line before its last character is
		// read. The line must end exactly with ')', so a trailing space or "{" fails.
		return OrdinalStringExtensions.IndexOfChar(line, '(') > -1 && line[line.Length - 1] == ')' && (OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(), "if (") || OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(), "if("));
	}
	internal static bool IsElseIfStatement(string line)
	{
		return OrdinalStringExtensions.IndexOfChar(line, '(') > -1 && line[line.Length - 1] == ')' && (OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(), "else if (") || OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(), "else if("));
	}
	internal static bool IsWhileStatement(string line)
	{
		// Unlike the if and for tests there is no check on the last character, so "while (x) {"
		// and "while (x);" both match.
		return OrdinalStringExtensions.IndexOfChar(line, '(') > -1 && (OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(), "while (") || OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(), "while("));
	}
	internal static bool IsDoWhileEnd(string line)
	{
		// Matches the tail of a do-while, as in "} while (x);", written with or without a space.
		return OrdinalStringExtensions.IndexOfChar(line, '}') > -1 && OrdinalStringExtensions.IndexOfChar(line, '(') > -1 && (OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(), "}while") || OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(), "} while"));
	}
	internal static bool IsForStatement(string line)
	{
		// Same shape as IsIfStatement, so the line must end with ')'.
		return OrdinalStringExtensions.IndexOfChar(line, '(') > -1 && line[line.Length - 1] == ')' && (OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(), "for (") || OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(), "for("));
	}
	/// <summary>
	/// Inserts newLine as the first line inside a block whose '{' is on the line right after
	/// lineIndex. Example: "void F()" at 4 and "{" at 5 put newLine at 6. Nothing is inserted, and
	/// false is returned, at index 0, at the last line, or when the line before lineIndex ends with
	/// ';' or is a "//" comment.
	/// </summary>
	internal static bool InsertAfterOpeningBracket(List<string> lines, string newLine, int lineIndex)
	{
		//exclude when the previous line ends with ';' or is a comment
		if (lineIndex > 0)
		{
			if (lineIndex + 1 < lines.Count)
			{
				if (!OrdinalStringExtensions.EndsWithChar(lines[lineIndex - 1].TrimEnd(), ';'))
				{
					if (!OrdinalStringExtensions.StartsWithOrdinal(lines[lineIndex - 1].TrimStart(), CommentPrefix))
					{
						if (OrdinalStringExtensions.StartsWithChar(lines[lineIndex + 1].TrimStart(), '{'))
						{
							lines.Insert(lineIndex + 2, newLine);
							return true;
						}
					}
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Removes the ';' from a line ending in "};" when the line is only "};" or its '}' has no
	/// opener on the same line. "};" becomes "}", while "int[] a = {1};" is left as it is.
	/// </summary>
	internal static void RemoveSemicolonAfterClosingBrace(ref string line, out bool removedSemicolon)
	{
		removedSemicolon = false;
		if (OrdinalStringExtensions.EndsWithOrdinal(line.TrimEnd(), "};"))
		{
			if (line.Trim().Length == 2 || StringFunctions.FindOpeningBracket(line.Trim(), line.Trim().Length - 2, BracketType.Curly) == -1)
			{
				removedSemicolon = true;
				line = line.TrimEnd(new char[] { ';' });
			}
		}
	}
	/// <summary>
	/// Writes "else" and "{" to output. It then indents the lines from lineIndex to the end of the
	/// sequence, found through the delegate, by one level, and puts the TempClosingBrace comment
	/// line after them. If the delegate returns -1, only the two output lines are written.
	/// </summary>
	internal static void AppendElseBlock(System.Text.StringBuilder output, List<string> lines, int lineIndex, string indent, LastLineOfIfElseSequenceDelegate lastLineOfSequence)
	{
		output.Append(StringFunctions.NewLine + indent + CSharpKeywords.Else);
		output.Append(StringFunctions.NewLine + indent + "{");

		int lastIndex = lastLineOfSequence(lines, lineIndex);
		if (lastIndex == -1)
		{
			return;
		}

		for (int i = lineIndex; i <= lastIndex; i++)
		{
			lines[i] = CommonUtilities.Indentation + lines[i];
		}
		lines.Insert(lastIndex + 1, indent + CSharpSource.DefaultCommentPrefix + TempClosingBrace);
	}
	internal static void ClassifyCharAfterOperator(string line, int index, out bool nextIsIdentifier, out bool nextIsOther)
	{
		// Fewer than three characters from index means nothing follows a two-character operator.
		if (index + 2 >= line.Length)
		{
			nextIsOther = true;
			nextIsIdentifier = false;
			return;
		}

		// Looks at the first non-space character after the two characters at index. Example:
		// "a+=b" with index 1 reads 'b', so nextIsIdentifier is true.
		char next = line.Substring(index + 2).Trim()[0];
		if (StringFunctions.IsIdentifierStartChar(next))
		{
			nextIsIdentifier = true;
			nextIsOther = false;
			return;
		}
		nextIsOther = true;
		nextIsIdentifier = false;
	}
	/// <summary>
	/// Discards entries declared at nestingLevel or deeper. The loop runs backwards so removal does
	/// not skip elements.
	/// </summary>
	internal static void RemoveVariablesFromLocation(int nestingLevel, List<VariableDeclarationRecord> items)
	{
		for (int i = items.Count - 1; i >= 0; i--)
		{
			if (items[i].NestingLevel >= nestingLevel)
			{
				items.RemoveAt(i);
			}
		}
	}
	/// <summary>
	/// Puts newLine at the start of each branch of the #if chain at startIndex. It is prefixed to
	/// the first code line of a branch, or inserted as its own line when the branch has none. When
	/// the chain has no #else, "#else" and newLine are added before #endif. Nested #if blocks are
	/// passed over by depth.
	/// </summary>
	internal static void InsertIntoConditionalBranches(List<string> lines, string newLine, int startIndex)
	{
		int depth = 0;
		bool pending = false;
		bool hadElse = false;
		for (int i = startIndex; i < lines.Count; i++)
		{
			// Spaces are removed, so "# if" and "#if" are treated the same.
			string compact = lines[i].TrimStart().Replace(" ", "");
			if (OrdinalStringExtensions.StartsWithOrdinal(compact, "#if"))
			{
				depth++;
			}
			else if (OrdinalStringExtensions.StartsWithOrdinal(compact, "#endif"))
			{
				if (depth == 1)
				{
					if (hadElse)
					{
						break;
					}
					lines.Insert(i, newLine);
					lines.Insert(i, "#else");
					return;
				}
				depth--;
			}

			if (depth == 1)
			{
				if (pending)
				{
					if (lines[i].Trim().Length > 0 && !OrdinalStringExtensions.StartsWithOrdinal(compact, CSharpSource.DefaultCommentPrefix) && !OrdinalStringExtensions.StartsWithChar(compact, '#'))
					{
						// Joined with no separator: newLine.TrimEnd() is placed directly before
						// the line's trimmed text.
						lines[i] = newLine.TrimEnd() + lines[i].TrimStart();
						pending = false;
					}
					else if (OrdinalStringExtensions.StartsWithOrdinal(compact, "#elif") || OrdinalStringExtensions.StartsWithOrdinal(compact, "#else"))
					{
						// The empty branch gets newLine as a line of its own. The directive moves
						// to i + 1 and is read again next round, which restarts pending for its
						// own branch.
						lines.Insert(i, newLine);
						pending = false;
					}
				}
				else
				{
					if (OrdinalStringExtensions.StartsWithOrdinal(compact, "#if") || OrdinalStringExtensions.StartsWithOrdinal(compact, "#elif"))
					{
						pending = true;
					}
					else if (OrdinalStringExtensions.StartsWithOrdinal(compact, "#else"))
					{
						pending = true;
						hadElse = true;
					}
				}
			}
		}
	}
	/// <summary>
	/// Returns the index of the #endif that matches the #if at ifLineIndex, counting nested #if
	/// lines, or -1.
	/// </summary>
	internal static int FindEndIf(List<string> lines, int ifLineIndex)
	{
		int depth = 1;
		for (int i = ifLineIndex + 1; i < lines.Count; i++)
		{
			string compact = lines[i].TrimStart().Replace(" ", "");
			if (OrdinalStringExtensions.StartsWithOrdinal(compact, "#if"))
			{
				depth++;
			}
			else if (OrdinalStringExtensions.StartsWithOrdinal(compact, "#endif"))
			{
				depth--;
				if (depth == 0)
				{
					return i;
				}
			}
		}
		return -1;
	}
	/// <summary>
	/// Blanks the header at lineIndex, and when a braced block follows that is not followed by
	/// else, also blanks its braces and moves the body to the header's indentation. When the block
	/// is followed by else, or nothing follows it, the braces stay and only the header goes.
	/// </summary>
	internal static void RemoveBlockHeader(List<string> lines, int lineIndex)
	{
		int openIndex = CodeLineHelper.FindNextStatementLine(lines, lineIndex + 1, true);
		if (openIndex > -1 && OrdinalStringExtensions.IndexOfChar(lines[openIndex], '{') > -1 && OrdinalStringExtensions.StartsWithChar(lines[openIndex].TrimStart(), '{'))
		{
			int closeIndex = FindBlockEnd(lines, openIndex);
			if (closeIndex > -1)
			{
				int nextIndex = CodeLineHelper.FindNextStatementLine(lines, closeIndex + 1, true);
				if (nextIndex > -1 && !OrdinalStringExtensions.StartsWithOrdinal(lines[nextIndex].TrimStart(), "else"))
				{
					lines[openIndex] = "ignore";
					lines[closeIndex] = "ignore";
					for (int i = openIndex + 1; i < closeIndex; i++)
					{
						// Each body line gets the header's leading whitespace, so one level of
						// indentation is removed.
						lines[i] = StringFunctions.GetLeadingWhitespace(lines[lineIndex]) + lines[i].TrimStart();
					}
				}
			}
		}
		lines[lineIndex] = "ignore";
	}
	/// <summary>
	/// Handles the preserve marker. A line starting with it is kept verbatim, minus the marker. A
	/// marker later in a line splits off the rest as preservedComment. The continue-code marker set
	/// by DeclarationLineParser is stripped and reported through continuesCode.
	/// </summary>
	internal static void ProcessPreserveMarkers(ref string line, out string preservedComment, out bool isPreservedLine, out bool continuesCode)
	{
		preservedComment = "";
		isPreservedLine = false;
		continuesCode = false;
		// Lines of at most one non-blank character are returned unchanged.
		if (line.Trim().Length > 1)
		{
			if (OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(), MultilinePreserve))
			{
				line = StringFunctions.ConvertIndentToTabs(line);
				// The indentation is turned into tabs and then kept, and only the marker is cut
				// from the text.
				line = StringFunctions.GetLeadingWhitespace(line) + line.TrimStart().Substring(MultilinePreserve.Length);
				isPreservedLine = true;
			}
			else
			{
				int markerIndex = OrdinalStringExtensions.IndexOfOrdinal(line, MultilinePreserve);
				if (markerIndex > -1)
				{
					//cut off multi-line preserve comments
					preservedComment = line.Substring(markerIndex).Substring(MultilinePreserve.Length);
					line = line.Substring(0, markerIndex).TrimEnd();
				}
			}
			// Removes any other occurrence of the marker text left outside literals, without its
			// leading slashes.
			StringFunctions.ReplaceOutsideLiterals(ref line, MultilinePreserve.TrimStart(new char[] { '/' }), "", true, false, true);

			if (line.Contains(ContinueCodeAfterComment))
			{
				continuesCode = true;
				line = line.Replace(ContinueCodeAfterComment, "");
			}
		}
	}
	/// <summary>
	/// For an #if or #elif line whose condition names a symbol from the ';'-separated
	/// OmitFromUpgradeString, the first branch is blanked by IgnoreConditionalBlock. isDefined is
	/// true only when every part of the condition is listed. Example: with "DEBUG;TRACE", "#if
	/// DEBUG || TRACE" sets both flags, and "#if DEBUG || X" only anyDefined.
	/// </summary>
	internal static void ProcessOmittedSymbols(string line, List<string> lines, int lineIndex, out bool isDefined)
	{
		isDefined = false;
		// An empty option turns the whole step off.
		if (OptionsManager.OmitFromUpgradeString.Length == 0)
		{
			return;
		}

		string directive = line.Trim();
		bool isElif = false;
		if (!OrdinalStringExtensions.StartsWithOrdinal(directive, "#if"))
		{
			//also check for elseifs
			if (OrdinalStringExtensions.StartsWithOrdinal(directive, "#elif"))
			{
				isElif = true;
			}
			else
			{
				return;
			}
		}

		string[] symbols = OptionsManager.OmitFromUpgradeString.Split(new char[] { ';' });
		bool anyDefined;
		bool allDefined;
		CheckDefinedSymbols(directive, symbols, out anyDefined, out allDefined);
		isDefined = anyDefined && allDefined;
		if (anyDefined)
		{
			IgnoreConditionalBlock(isElif, lines, lineIndex, isDefined);
		}
	}
	/// <summary>
	/// Same test as ProcessOmittedSymbols, but the branches not taken are preserved as copy-without-conversion
	/// comments instead of removed. An #elif never counts as defined here.
	/// </summary>
	internal static void ProcessCopyWithoutConversionSymbols(string line, List<string> lines, int lineIndex, out bool isDefined)
	{
		isDefined = false;
		if (OptionsManager.CopyUnconvertedPathsString.Length == 0)
		{
			return;
		}

		string directive = line.Trim();
		bool isElif = false;
		if (!OrdinalStringExtensions.StartsWithOrdinal(directive, "#if"))
		{
			//also check for elseifs
			if (OrdinalStringExtensions.StartsWithOrdinal(directive, "#elif"))
			{
				isElif = true;
			}
			else
			{
				return;
			}
		}

		// Uses the same matching as ProcessOmittedSymbols, against CopyUnconvertedPathsString.
		string[] symbols = OptionsManager.CopyUnconvertedPathsString.Split(new char[] { ';' });
		bool anyDefined;
		bool allDefined;
		CheckDefinedSymbols(directive, symbols, out anyDefined, out allDefined);
		isDefined = !isElif && anyDefined && allDefined;
		if (anyDefined)
		{
			MarkConditionalBlockForCopy(isElif, lines, lineIndex, isDefined);
		}
	}
	/// <summary>
	/// Digits tried by the decimal completion in NormalizeSpacing.
	/// </summary>
	private static readonly System.Collections.Generic.List<char> Digits = new System.Collections.Generic.List<char> { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
	/// <summary>
	/// Compares each '|'-separated part of the directive's condition, exactly and case-sensitively,
	/// with the symbol list. anyDefined is true if a part is listed, and allDefined is true if
	/// every part is. A condition holding '&amp;' returns at once with anyDefined false, so it
	/// never triggers a rewrite. A '=' anywhere makes allDefined false.
	/// </summary>
	private static void CheckDefinedSymbols(string directive, string[] symbols, out bool anyDefined, out bool allDefined)
	{
		anyDefined = false;
		allDefined = OrdinalStringExtensions.IndexOfChar(directive, '=') == -1;
		if (OrdinalStringExtensions.IndexOfChar(directive, '&') > -1)
		{
			return;
		}
		string condition;
		if (OrdinalStringExtensions.StartsWithOrdinal(directive, "#if"))
		{
			condition = directive.Substring("#if".Length).Trim();
		}
		else if (OrdinalStringExtensions.StartsWithOrdinal(directive, "#elif"))
		{
			condition = directive.Substring("#elif".Length).Trim();
		}
		else
		{
			return;
		}
		foreach (string part in StringFunctions.SplitOutsideNesting(condition, '|')) // check for or conditions
		{
			// Spaces and leftover '|' characters are trimmed, so only a bare symbol name can
			// match; "!DEBUG" does not.
			string trimmedPart = part.Trim();
			string symbol = trimmedPart.Trim('|').Trim();
			bool defined = false;
			for (int i = 0; i < symbols.Length; i++)
			{
				if (symbol == symbols[i])
				{
					anyDefined = true;
					defined = true;
					break;
				}
			}
			if (!defined)
			{
				allDefined = false;
				// Once one part is listed and another is not, both flags are settled, so the scan
				// stops.
				if (anyDefined)
				{
					return;
				}
			}
		}
		return;
	}
	internal static void RemoveCopyWithoutConversionMarker(ref string line)
	{
		// Removes every copy-without-conversion marker in the line, but only when the line starts
		// with one.
		if (OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(), CommentPrefix + CopyWithoutConversionMarker))
		{
			line = line.Replace(CommentPrefix + CopyWithoutConversionMarker, "");
		}
	}
	/// <summary>
	/// Blanks the first branch of the #if or #elif at ifLineIndex, up to the first #elif, #else or
	/// matching #endif. When the directive is an #if and isDefined is set, the chain is also
	/// rewired: a following #elif becomes #if, or the #else and #endif lines are blanked so the
	/// else body stays without a condition. The directive line itself is not changed here.
	/// </summary>
	internal static void IgnoreConditionalBlock(bool isElif, List<string> lines, int ifLineIndex, bool isDefined)
	{
		// Without a matching #endif nothing is changed.
		int endIfIndex = FindEndIf(lines, ifLineIndex);
		if (endIfIndex == -1)
		{
			return;
		}

		int elseIndex;
		int elifIndex;
		// HasElseDirective gives the branch ends; an #elif, when found, is where the first branch
		// stops.
		if (CodeLineHelper.HasElseDirective(lines, ifLineIndex + 1, out elseIndex, out elifIndex))
		{
			if (elifIndex > -1)
			{
				if (!isElif)
				{
					if (isDefined)
					{
						lines[elifIndex] = lines[elifIndex].Replace("#elif", "#if");
					}
				}

				//ignore
				for (int i = ifLineIndex + 1; i < elifIndex; i++)
				{
					lines[i] = "ignore";
				}
				return;
			}
			else
			{
				if (!isElif)
				{
					if (isDefined)
					{
						// Example: "#if OMIT", "a();", "#else", "b();", "#endif" with isDefined:
						// "a();", "#else" and "#endif" become "ignore", leaving "b();".
						lines[endIfIndex] = "ignore";
						lines[elseIndex] = "ignore";
					}
				}
				for (int i = ifLineIndex + 1; i < elseIndex; i++)
				{
					lines[i] = "ignore";
				}
				return;
			}
		}
		//no else block
		if (!isElif)
		{
			if (isDefined)
			{
				// With no else branch only the #endif is blanked, together with the first branch
				// below.
				lines[endIfIndex] = "ignore";
			}
		}
		//ignore
		for (int i = ifLineIndex + 1; i < endIfIndex; i++)
		{
			lines[i] = "ignore";
		}
	}
	/// <summary>
	/// Like IgnoreConditionalBlock, but the first branch is kept as copy-without-conversion comment lines instead of
	/// "ignore".
	/// </summary>
	internal static void MarkConditionalBlockForCopy(bool isElif, List<string> lines, int ifLineIndex, bool isDefined)
	{
		int endIfIndex = FindEndIf(lines, ifLineIndex);
		if (endIfIndex == -1)
		{
			return;
		}

		int elseIndex;
		int elifIndex;
		if (CodeLineHelper.HasElseDirective(lines, ifLineIndex + 1, out elseIndex, out elifIndex))
		{
			if (elifIndex > -1)
			{
				if (!isElif)
				{
					if (isDefined)
					{
						lines[elifIndex] = lines[elifIndex].Replace("#elif", "#if");
					}
				}

				//preserve if not true configuration
				for (int i = ifLineIndex + 1; i < elifIndex; i++)
				{
					// Each line of the branch is kept as a comment: "//", the marker, then the
					// line with its indentation turned into tabs.
					lines[i] = CommentPrefix + CopyWithoutConversionMarker + StringFunctions.ConvertIndentToTabs(lines[i]);
				}
				return;
			}
			else
			{
				if (!isElif)
				{
					if (isDefined)
					{
						lines[endIfIndex] = "ignore";
						lines[elseIndex] = "ignore";
					}
				}
				//preserve if not true configuration
				for (int i = ifLineIndex + 1; i < elseIndex; i++)
				{
					lines[i] = CommentPrefix + CopyWithoutConversionMarker + StringFunctions.ConvertIndentToTabs(lines[i]);
				}
				return;
			}
		}
		//no else block
		if (!isElif)
		{
			if (isDefined)
			{
				lines[endIfIndex] = "ignore";
			}
		}
		//preserve if not true configuration
		for (int i = ifLineIndex + 1; i < endIfIndex; i++)
		{
			lines[i] = CommentPrefix + CopyWithoutConversionMarker + StringFunctions.ConvertIndentToTabs(lines[i]);
		}
	}
	/// <summary>
	/// Tidies spacing in one line with a fixed run of replacements outside literals, in the order
	/// shown. It also collapses "a = a += 2" to "a += 2", completes decimals such as "2." in C++
	/// and Java source, and adds a space after the first empty array brackets.
	/// </summary>
	internal static void NormalizeSpacing(ref string line, List<string> lines, ref int lineIndex)
	{
		if (OrdinalStringExtensions.IndexOfChar(line, '=') > -1)
		{
			// " =new " is handled first: "x =new" becomes "x = new" before the second rule runs,
			// so the second rule can never make a double space.
			StringFunctions.ReplaceOutsideLiterals(ref line, " =new ", " = new ", true, false, true);
			StringFunctions.ReplaceOutsideLiterals(ref line, "=new ", " = new ", true, false, true);
		}
		if (OrdinalStringExtensions.IndexOfChar(line, '(') > -1)
		{
			// "return(x)" becomes "return (x)"; the space goes before the first '(' in the line.
			if (OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(), "return(") || OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(), "throw("))
			{
				int openIndex = OrdinalStringExtensions.IndexOfChar(line, '(');
				line = line.Insert(openIndex, " ");
			}
		}

		StringFunctions.ReplaceOutsideLiterals(ref line, "< =", "<=", true, false, true);
		StringFunctions.ReplaceOutsideLiterals(ref line, "> =", ">=", true, false, true);

		StringFunctions.ReplaceOutsideLiterals(ref line, ") (", ")(", true, false, true);

		//remove extra whitespace after '('
		StringFunctions.ReplaceOutsideLiterals(ref line, "( ", "(", true, false, true);
		//remove extra whitespace before ')'
		StringFunctions.ReplaceOutsideLiterals(ref line, " )", ")", true, false, true);
		StringFunctions.ReplaceOutsideLiterals(ref line, "] [", "][", true, false, true);
		//remove extra whitespace after '['
		StringFunctions.ReplaceOutsideLiterals(ref line, "[ ", "[", true, false, true);
		//remove extra whitespace before ']'
		StringFunctions.ReplaceOutsideLiterals(ref line, " ]", "]", true, false, true);
		StringFunctions.ReplaceOutsideLiterals(ref line, ", ]", ",]", true, false, true);
		StringFunctions.ReplaceOutsideLiterals(ref line, "[ ]", "[]", true, false, true);

		StringFunctions.ReplaceOutsideLiterals(ref line, ") [", ")[", true, false, true);

		//remove extra whitespace before ','
		StringFunctions.ReplaceOutsideLiterals(ref line, " ,", ",", true, false, true);

		//remove a trailing comma before '}'
		StringFunctions.ReplaceOutsideLiterals(ref line, ",}", "}", true, false, true);
		StringFunctions.ReplaceOutsideLiterals(ref line, ", }", "}", true, false, true);

		StringFunctions.ReplaceOutsideLiterals(ref line, "+ =", "+=", true, false, true);
		StringFunctions.ReplaceOutsideLiterals(ref line, "- =", "-=", true, false, true);
		// Separates "++" from a following '=', so the "+=" search below cannot find one inside
		// "++=".
		StringFunctions.ReplaceOutsideLiterals(ref line, "++=", "++ =", true, false, true); //special case
		StringFunctions.ReplaceOutsideLiterals(ref line, "--=", "-- =", true, false, true); //special case

		// Only the first compound operator found is used, tried in the order +=, -=, *=, /=.
		int operatorIndex = OrdinalStringExtensions.IndexOfOrdinal(line, "+=");
		if (operatorIndex == -1)
		{
			operatorIndex = OrdinalStringExtensions.IndexOfOrdinal(line, "-=");
		}
		if (operatorIndex == -1)
		{
			operatorIndex = OrdinalStringExtensions.IndexOfOrdinal(line, "*=");
		}
		if (operatorIndex == -1)
		{
			operatorIndex = OrdinalStringExtensions.IndexOfOrdinal(line, "/=");
		}
		if (operatorIndex > -1)
		{
			string before = line.Substring(0, operatorIndex);
			int equalsIndex = OrdinalStringExtensions.IndexOfChar(before, '=');
			if (equalsIndex > -1 && equalsIndex + 1 < line.Length)
			{
				string target = before.Substring(0, equalsIndex).Trim();
				string source = before.Substring(equalsIndex + 1).Trim();
				// Example: "a = a += 2" has before "a = a " with '=' at 2, so target and source
				// are both "a", and the line becomes "a += 2" with its indentation kept.
				if (target == source)
				{
					line = StringFunctions.GetLeadingWhitespace(line) + target + " " + line.Substring(operatorIndex);
				}
			}
		}

		//complete decimals as in: 2. & 2.f -> 2.0 & 2.0f
		if (CSharpSource.SourceCodeType == CodeLanguage.CPlusCode || CSharpSource.SourceCodeType == CodeLanguage.JavaCode)
		{
			foreach (char digit in Digits)
			{
				int index = -1;
				// Every "d." outside literals is examined, for each digit d in turn.
				while ((index = StringFunctions.IndexOfOutsideLiterals(line, digit + ".", index + 1, true, true)) > -1)
				{
					// A '.' that ends the line is left as it is, and the search for that digit
					// stops.
					if (index + 2 == line.Length)
					{
						break;
					}

					char next = line[index + 2];
					if (next == 'f' || next == 'F')
					{
						// Example: in "x = 2.f;" "2." is at 4, 'f' is at 6 and ';' follows, so "0"
						// goes in at 6, giving "2.0f".
						char afterSuffix = line[index + 3];
						if (!char.IsDigit(afterSuffix) && !StringFunctions.IsIdentifierStartChar(afterSuffix))
						{
							line = line.Insert(index + 2, "0");
						}
					}
					else if (!char.IsDigit(next) && !StringFunctions.IsIdentifierStartChar(next))
					{
						// A '.' followed by neither a digit nor an identifier character, as in
						// "2.)" or "2. ", gets "0" after it.
						line = line.Insert(index + 2, "0");
					}
				}
			}
		}

		//remove the whitespace before a trailing ';'
		if (OrdinalStringExtensions.EndsWithOrdinal(line, " ;") && line.Trim() != ";")
		{
			line = line.TrimEnd(new char[] { ';' }).TrimEnd() + ";";
		}

		int bracketsEnd = -1; //where the last "]" should be

		// Only the first "[]" is checked, or the first "[,]" if there is no "[]".
		int bracketsIndex = StringFunctions.IndexOfOutsideLiterals(line, "[]", 0, false, true);
		if (bracketsIndex > -1)
		{
			bracketsEnd = bracketsIndex + 2;
		}
		else
		{
			bracketsIndex = StringFunctions.IndexOfOutsideLiterals(line, "[,]", 0, false, true);
			if (bracketsIndex > -1)
			{
				bracketsEnd = bracketsIndex + 3;
			}
		}
		// A space goes in when the brackets are directly followed by other text: "int[]a" becomes
		// "int[] a", while "int[]{", "int[];" and "List<int[]>" are left as they are.
		if (bracketsEnd > -1 && bracketsEnd < line.Length && line[bracketsEnd] != ' ' && line[bracketsEnd] != '{' && line[bracketsEnd] != '[' && line[bracketsEnd] != '>' && line[bracketsEnd] != ';' && line[bracketsEnd] != ')')
		{
			line = line.Insert(bracketsEnd, " ");
		}
	}
	/// <summary> Search for multiple template instances - i.e. "&lt;int,float&gt;" should give list "int", "float" </summary>
	/// <param name="expression"></param>
	/// <returns>null if expression does not begin with "&lt;"</returns>
	internal static System.Collections.Generic.List<string> SplitTemplateArguments(string expression)
	{
		if (expression.Length == 0 || expression[0] != '<')
		{
			return null;
		}

		System.Collections.Generic.List<string> arguments = new System.Collections.Generic.List<string>();
		// The outer angle brackets are dropped and the contents split at top-level commas, so
		// "<Dictionary<int, string>, float>" gives "Dictionary<int, string>" and "float".
		string inner = StringFunctions.GetBracketContents(expression, 0, BracketType.Angle).Trim();
		string[] parts = StringFunctions.SplitOutsideNesting(inner, ',');
		int i;
		for (i = 0; (i <= (parts.Length - 1)); i++)
		{
			arguments.Add(parts[i].Trim());
		}
		return arguments;
	}
	/// <summary> 
	/// Normalizes a negated test: '!test == 0' becomes 'test > 0'.
	/// </summary>
	internal static void OptimizeZeroComparison(ref string line, ref int start, ref int end)
	{
		// Only applies when the character before start is '!'. A "== 0" must follow end. Example:
		// "if (!n == 0)" with start 5 and end 6 turns "==" at 7 into ">", then removes the '!' at
		// 4, giving "if (n > 0)" with start 4 and end 5.
		if (start > 0 && StringFunctions.PreviousNonWhitespaceChar(line, start - 1) == '!')
		{
			int compareIndex = OrdinalStringExtensions.IndexOfOrdinal(line, "== 0", end);
			StringFunctions.ReplaceRange(ref line, compareIndex, 2, ">");
			int notIndex = OrdinalStringExtensions.LastIndexOfChar(line, '!', start - 1);
			line = line.Remove(notIndex, 1);
			start--;
			end--;

			// If removing '!' leaves two spaces before start, one more character goes and the
			// indexes move again.
			if (OrdinalStringExtensions.EndsWithOrdinal(line.Substring(0, start), "  "))
			{
				line = line.Remove(start - 1, 1);
				start--;
				end--;
			}
		}
	}
	/// <summary>
	/// is this line a parenthesized assignment outside a for loop
	/// </summary>
	/// <param name="line"></param>
	/// <param name="start"></param>
	/// <param name="end"></param>
	/// <param name="openIndex"></param>
	/// <param name="closeIndex"></param>
	/// <returns></returns>
	internal static bool IsParenthesizedAssignment(string line, int start, int end, out int openIndex, out int closeIndex)
	{
		// True when the text from start to end is directly inside '(' and followed by a single '='
		// (not "=="), as in "while ((x = Read()) > 0)". The outs are -1 only when this first test
		// fails; when a later test fails they keep the indexes found and false is returned.
		if (start > 0 && StringFunctions.PreviousNonWhitespaceChar(line, start - 1) == '(' && end < line.Length && StringFunctions.NextNonWhitespaceChar(line, end) == '=' && !OrdinalStringExtensions.StartsWithOrdinal(line.Substring(end).TrimStart(), "=="))
		{
			openIndex = OrdinalStringExtensions.LastIndexOfChar(line, '(', start - 1);
			closeIndex = StringFunctions.FindClosingBracket(line, openIndex, BracketType.Round);
			// Lines that start with "for" are excluded, so for headers are not reported.
			if (closeIndex > -1 && !StringFunctions.StartsWithText(line.TrimStart(), CSharpKeywords.For, false, true))
			{
				return true;
			}
		}
		else
		{
			openIndex = -1;
			closeIndex = -1;
		}
		return false;
	}
	/// <summary>
	/// A directive line inside the chain walked by SpreadContinuationIntoBranches, and whether the code before it continues
	/// past it.
	/// </summary>
	private class DirectiveLine
	{
		/// <summary>
		/// LineIndex is the position of the #elif, #else or #endif when it was recorded and is not
		/// updated when lines are inserted later. Continued is set when the code before it
		/// continues past it.
		/// </summary>
		internal int LineIndex;
		internal bool Continued;
		internal DirectiveLine(int lineIndex, bool continued)
		{
			LineIndex = lineIndex;
			Continued = continued;
		}
	}
}
