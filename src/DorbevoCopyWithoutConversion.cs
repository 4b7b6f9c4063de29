/*
 * Helpers for a line-based code converter that works on a List<string> of cleaned source lines.
 * Most methods scan forward from an index and strip each line's trailing comment. They feed the
 * line to a CurlyBracketMatcher to find where a brace block or single-statement body ends. They
 * then return an index or rewrite lines in place, often to the placeholder "ignore", which keeps
 * the list length and later indices unchanged. Other methods parse one line at a time:
 * declarations, for/foreach headers, expression bounds, casts and assignments, and spacing.
 * Preprocessor helpers blank or mark #if/#elif branches whose symbols match project settings, and
 * several methods insert lines, which shifts the indices that callers hold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

internal static class DorbevoCopyWithoutConversion
{
	private const string ClassName = "DorbevoCopyWithoutConversion";
	internal const string CONTINUE_CODE_AFTER_COMMENT = "//Dorbevo continue code after comment";
	/// <summary>
	/// ProcessPreserveMarkers recognizes this at a line start, where the whole line becomes a
	/// multiline preserve, and also mid-line, where the text after it is captured as preserved
	/// text.
	/// </summary>
	internal const string MULTILINE_PRESERVE = "//Dorbevo multiline preserve";

	internal static void SplitCodeAfterBlockComments(List<string> cleanedLines)
	{
		// i starts at -1 because it is incremented at the top of each pass, so the "continue"
		// below still advances. The bound reads Count on every pass, so lines inserted during the
		// loop are also visited.
		int i = -1;
		while (i < cleanedLines.Count - 1)
		{
			i++;
			if (StringHelper.StartsWith(cleanedLines[i].TrimStart(), "//"))
			{
				continue;
			}
			int startIndex = -1;
			// The search runs on the TrimEnd'd text, but its indices are applied to the untrimmed
			// line. This works because trimming removes only trailing characters. startIndex + 1
			// serves both as the loop guard and as the next search position.
			while (startIndex + 1 < cleanedLines[i].Length && (startIndex = CodeText.IndexOfOutsideQuotes(cleanedLines[i].TrimEnd(), "*/", startIndex + 1, false, true)) > -1)
			{
				if (startIndex < cleanedLines[i].TrimEnd().Length - 2 && cleanedLines[i][startIndex + 2] != '/')
				{
					int startCommentLocation = StringHelper.LastIndexOf(cleanedLines[i], "/*", startIndex);
					if (startCommentLocation > 0 && cleanedLines[i].Substring(0, startCommentLocation).Trim().Length > 0)
					{
						cleanedLines[i] = cleanedLines[i].Substring(0, startCommentLocation) + cleanedLines[i].Substring(startIndex + 2);
					}
					else
					{
						cleanedLines.Insert(i + 1, cleanedLines[i].Substring(startIndex + 2));
						if (ConverterOptions.Dialect == CodeDialect.VisualBasic)
						{
							cleanedLines[i] = cleanedLines[i].Substring(0, startIndex + 2);
						}
						else
						{
							cleanedLines[i] = cleanedLines[i].Substring(0, startIndex) + CONTINUE_CODE_AFTER_COMMENT + "*/";
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Appends the following code lines, with their comments stripped, to line until a '}' closes
	/// the brace at index varInLine of the combined text. varInLine can index the combined text
	/// because the builder starts with line unchanged. Comment lines and lines already set to
	/// "ignore" are skipped. A '#' directive line aborts with false and changes nothing. The result
	/// is also false if the end of the list comes first.
	/// </summary>
	internal static bool CombineLinesUntilClosingBrace(string line, List<string> cleanedLines, ref int pos, int varInLine)
	{
		System.Text.StringBuilder combineLines = new System.Text.StringBuilder(line);
		for (int j = pos + 1; j < cleanedLines.Count; j++)
		{
			string trimmedNextLine = cleanedLines[j].Trim();
			if (StringHelper.StartsWith(trimmedNextLine, "//") || trimmedNextLine == "ignore")
			{
				continue;
			}
			if (StringHelper.StartsWith(trimmedNextLine, '#'))
			{
				return false;
			}
			string nextLineComment;
			NodeConverter.RemoveComment(ref trimmedNextLine, out nextLineComment);
			combineLines.Append(" " + trimmedNextLine);
			if (StringHelper.IndexOf(trimmedNextLine, '}') > -1)
			{
				int curlyBracketLocation = -1;
				while ((curlyBracketLocation = StringHelper.IndexOf(trimmedNextLine, '}', curlyBracketLocation + 1)) > -1)
				{
					// A '}' counts as a candidate only when it is the first character, or when
					// FindOpenBracket finds no '{' earlier on the same trimmed line for it.
					if (curlyBracketLocation == 0 || NaryTreeNode.FindOpenBracket(trimmedNextLine, curlyBracketLocation, BracketType.Curly) == -1)
					{
						if (NaryTreeNode.FindClosingBracket(combineLines.ToString(), varInLine, BracketType.Curly) > -1)
						{
							// On success, every merged line from pos+1 through j becomes "ignore".
							// Line pos receives the combined text, and pos steps back one so the
							// caller's loop handles the merged line again.
							for (int k = pos + 1; k <= j; k++)
							{
								cleanedLines[k] = "ignore";
							}
							cleanedLines[pos] = combineLines.ToString();
							pos--;
							return true;
						}
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Removes a leading comment from line itself, then from the lines of the block that follows
	/// pos.
	/// </summary>
	internal static void RemoveLeadingComments(ref string line, List<string> cleanedLines, int pos)
	{
		line = NodeConverter.RemoveLeadingComment(line);
		RemoveLeadingCommentsInBlock(cleanedLines, pos);
	}

	/// <summary>
	/// Walks forward from pos+1 and removes any leading comment from each line. It stops after the
	/// line where the matcher reports the block closed. If no brace has been opened yet, it stops
	/// after the first code line, which covers a single-statement body. Blank and preserve-marker
	/// lines on the way are passed through RemoveLeadingComment as well.
	/// </summary>
	internal static void RemoveLeadingCommentsInBlock(List<string> cleanedLines, int pos)
	{
		CurlyBracketMatcher curlyBracketMatch = new CurlyBracketMatcher();
		for (int j = pos + 1; j < cleanedLines.Count; j++)
		{
			string trimmedNextLine = cleanedLines[j].Trim();
			if (trimmedNextLine.Length > 0 && !StringHelper.StartsWith(trimmedNextLine, ConverterOptions.PreserveCommentMarker))
			{
				string nextLineComment;
				NodeConverter.RemoveComment(ref trimmedNextLine, out nextLineComment);
				bool isCurlyBracketMatch;
				if (curlyBracketMatch.IsCurlyBracketMatch(trimmedNextLine, out isCurlyBracketMatch))
				{
					if (isCurlyBracketMatch)
					{
						cleanedLines[j] = NodeConverter.RemoveLeadingComment(cleanedLines[j]);
						return;
					}
				}
				else if (curlyBracketMatch.OpenCurlyBracketCount == 0)
				{
					cleanedLines[j] = NodeConverter.RemoveLeadingComment(cleanedLines[j]);
					return;
				}
			}
			cleanedLines[j] = NodeConverter.RemoveLeadingComment(cleanedLines[j]);
		}
	}

	/// <summary>
	/// Removes the first '[' ... ']' group and any whitespace after it. Example: "[Serializable]
	/// int x" becomes "int x". Expects the line to contain a '[' whose closing ']' is on the same
	/// line.
	/// </summary>
	internal static void ClearArrayBrackets(ref string line)
	{
		int arrayStartLocation = StringHelper.IndexOf(line, '[');
		int arrayEndValue = NaryTreeNode.FindClosingBracketOnLine(line, arrayStartLocation, BracketType.Square);
		line = line.Substring(0, arrayStartLocation) + line.Substring(arrayEndValue + 1).TrimStart();
	}

	/// <summary>
	/// Like the overload above, but also returns the text inside the removed brackets. Any "][" or
	/// "] [" inside that text is turned into ", ", and a trailing comma is trimmed. Example: "[3,]
	/// m" gives arrayBracketsAfterName "3" and line "m".
	/// </summary>
	internal static void ClearArrayBrackets(ref string line, out string arrayBracketsAfterName)
	{
		int arrayStartLocation = StringHelper.IndexOf(line, '[');
		int arrayEndValue = NaryTreeNode.FindClosingBracketOnLine(line, arrayStartLocation, BracketType.Square);
		arrayBracketsAfterName = line.Substring(arrayStartLocation + 1, arrayEndValue - arrayStartLocation - 1).TrimEnd();
		CodeText.ReplaceOutsideQuotes(ref arrayBracketsAfterName, "][", ", ", true, false, true);
		CodeText.ReplaceOutsideQuotes(ref arrayBracketsAfterName, "] [", ", ", true, false, true);
		if (StringHelper.EndsWith(arrayBracketsAfterName, ','))
		{
			arrayBracketsAfterName = arrayBracketsAfterName.Substring(0, arrayBracketsAfterName.Length - 1).TrimEnd();
		}
		line = line.Substring(0, arrayStartLocation) + line.Substring(arrayEndValue + 1).TrimStart();
	}

	/// <summary>
	/// Starts from the '[' at pos and returns the index of its ']'. While the next character is
	/// another '[', it moves on to that group's ']', up to fromEnd extra groups. Example:
	/// "a[1][2][3]" with pos 1 and fromEnd 2 returns 9. With fromEnd 0 it returns the first ']'
	/// (3). Returns -1 for pos -1 or an unmatched bracket.
	/// </summary>
	internal static int LastArrayBracket(string line, int pos, int fromEnd)
	{
		if (pos == -1)
		{
			return -1;
		}
		int indexOfLastBracket = NaryTreeNode.FindClosingBracket(line, pos, BracketType.Square);
		int bracketCount = 0;
		bool foundLastArrayBracket = true;
		while (foundLastArrayBracket)
		{
			if (indexOfLastBracket == -1)
			{
				return -1;
			}
			if (line.Length > indexOfLastBracket + 1)
			{
				if (line[indexOfLastBracket + 1] == '[')
				{
					if (fromEnd == 0)
					{
						foundLastArrayBracket = false;
					}
					else
					{
						indexOfLastBracket = NaryTreeNode.FindClosingBracket(line, indexOfLastBracket + 1, BracketType.Square);
						bracketCount++;
						if (bracketCount == fromEnd)
						{
							foundLastArrayBracket = false;
						}
					}
				}
				else
				{
					foundLastArrayBracket = false;
				}
			}
			else
			{
				foundLastArrayBracket = false;
			}
		}
		return indexOfLastBracket;
	}

	/// <summary>
	/// Returns false at once for a line ending in ';'. Otherwise it is true only when the next code
	/// line after pos starts with '{', and that line's index is returned. Unlike the overload
	/// below, a '{' at the end of line itself does not count.
	/// </summary>
	internal static bool HasOpenCurlyBracket(string line, List<string> cleanedLines, int pos, out int openCurlyBracketLocation)
	{
		if (StringHelper.EndsWith(line, ';'))
		{
			openCurlyBracketLocation = -1;
			return false;
		}
		int nextLineLocation = NodeConverter.FindNextCodeLine(cleanedLines, pos + 1);
		if (nextLineLocation > -1 && StringHelper.IndexOf(cleanedLines[nextLineLocation], '{') > -1 && StringHelper.StartsWith(cleanedLines[nextLineLocation].TrimStart(), '{'))
		{
			openCurlyBracketLocation = nextLineLocation;
			return true;
		}
		openCurlyBracketLocation = -1;
		return false;
	}

	/// <summary>
	/// Same test as the overload above without the location. It additionally returns true when line
	/// itself ends with '{'.
	/// </summary>
	internal static bool HasOpenCurlyBracket(string line, List<string> cleanedLines, int pos)
	{
		if (StringHelper.EndsWith(line, ';'))
		{
			return false;
		}
		int nextLineLocation = NodeConverter.FindNextCodeLine(cleanedLines, pos + 1);
		if (nextLineLocation > -1 && StringHelper.IndexOf(cleanedLines[nextLineLocation], '{') > -1 && StringHelper.StartsWith(cleanedLines[nextLineLocation].TrimStart(), '{'))
		{
			return true;
		}
		if (StringHelper.EndsWith(line, '{'))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Expects an already trimmed line; leading whitespace before the '}' makes this false.
	/// </summary>
	internal static bool IsClosingCurlyBracketLine(string line)
	{
		return StringHelper.StartsWith(line, '}');
	}

	/// <summary>
	/// Starts at pos itself, not pos+1, so the opening line is fed to the matcher first. Returns
	/// the index of the line where the matcher reports the block closed, or -1. Preserve-marker
	/// lines are skipped, except the "temp_closing_brace" marker, which is counted as a '}'.
	/// </summary>
	internal static int FindCurlyBracketStatementEnd(List<string> cleanedLines, int pos)
	{
		CurlyBracketMatcher curlyBracketMatch = new CurlyBracketMatcher();
		for (int i = pos; i < cleanedLines.Count; i++)
		{
			string trimmedLine = cleanedLines[i].Trim();
			if (trimmedLine.Length == 0)
			{
				continue;
			}
			if (StringHelper.StartsWith(trimmedLine, ConverterOptions.PreserveCommentMarker))
			{
				if (!(trimmedLine == ConverterOptions.PreserveCommentMarker + "temp_closing_brace"))
				{
					continue;
				}
				trimmedLine = "}";
			}
			string lineComment;
			NodeConverter.RemoveComment(ref trimmedLine, out lineComment);
			bool isCurlyBracketMatch;
			if (curlyBracketMatch.IsCurlyBracketMatch(trimmedLine, out isCurlyBracketMatch))
			{
				if (isCurlyBracketMatch)
				{
					return i;
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// Collects the original untrimmed lines, from pos until the matcher reports the block closed,
	/// that match fieldName in one of three modes. exactMatch compares the whole trimmed line.
	/// startsWithField compares the first word. Otherwise fieldName may appear anywhere outside
	/// quotes. The block-end check runs before matching, so the closing line is never collected.
	/// </summary>
	internal static void FindFieldLines(List<string> cleanedLines, string fieldName, int pos, bool exactMatch, bool startsWithField, List<string> fieldLines)
	{
		CurlyBracketMatcher curlyBracketMatch = new CurlyBracketMatcher();
		for (int i = pos; i < cleanedLines.Count; i++)
		{
			string trimmedLine = cleanedLines[i].Trim();
			if (trimmedLine.Length == 0)
			{
				continue;
			}
			if (StringHelper.StartsWith(trimmedLine, ConverterOptions.PreserveCommentMarker))
			{
				continue;
			}
			string lineComment;
			// In startsWithField mode the trailing comment is left on, since only the start of the
			// line is compared.
			if (!startsWithField)
			{
				NodeConverter.RemoveComment(ref trimmedLine, out lineComment);
			}
			if (exactMatch || startsWithField)
			{
				// For exact and starts-with matching, a leading '[' ... ']' group is cleared
				// first, unless fieldName itself starts with '['.
				if (StringHelper.StartsWith(trimmedLine, '[') && !StringHelper.StartsWith(fieldName, '['))
				{
					ClearArrayBrackets(ref trimmedLine);
				}
			}
			bool isCurlyBracketMatch;
			if (curlyBracketMatch.IsCurlyBracketMatch(trimmedLine, out isCurlyBracketMatch))
			{
				if (isCurlyBracketMatch)
				{
					return;
				}
			}
			if (exactMatch)
			{
				if (trimmedLine == fieldName)
				{
					fieldLines.Add(cleanedLines[i]);
				}
			}
			else if (startsWithField)
			{
				if (CodeText.StartsWithWord(trimmedLine, fieldName, false, true))
				{
					fieldLines.Add(cleanedLines[i]);
				}
			}
			else if (CodeText.IndexOfOutsideQuotes(trimmedLine, fieldName, 0, false, true) > -1)
			{
				fieldLines.Add(cleanedLines[i]);
			}
		}
	}

	/// <summary>
	/// Same scan and matching rules as FindFieldLines, but it records line indices instead of line
	/// text. Its matcher is built with the argument 1 rather than the default.
	/// </summary>
	internal static void FindFieldLineLocations(List<string> cleanedLines, string fieldName, int pos, bool exactMatch, bool startsWithField, List<int> fieldLinesLocations)
	{
		CurlyBracketMatcher curlyBracketMatch = new CurlyBracketMatcher(1);
		for (int i = pos; i < cleanedLines.Count; i++)
		{
			string trimmedLine = cleanedLines[i].Trim();
			if (trimmedLine.Length == 0)
			{
				continue;
			}
			if (StringHelper.StartsWith(trimmedLine, ConverterOptions.PreserveCommentMarker))
			{
				continue;
			}
			string lineComment;
			if (!startsWithField)
			{
				NodeConverter.RemoveComment(ref trimmedLine, out lineComment);
			}
			if (exactMatch || startsWithField)
			{
				if (StringHelper.StartsWith(trimmedLine, '[') && !StringHelper.StartsWith(fieldName, '['))
				{
					ClearArrayBrackets(ref trimmedLine);
				}
			}
			bool isCurlyBracketMatch;
			if (curlyBracketMatch.IsCurlyBracketMatch(trimmedLine, out isCurlyBracketMatch))
			{
				if (isCurlyBracketMatch)
				{
					return;
				}
			}
			if (exactMatch)
			{
				if (trimmedLine == fieldName)
				{
					fieldLinesLocations.Add(i);
				}
			}
			else if (startsWithField)
			{
				if (CodeText.StartsWithWord(trimmedLine, fieldName, false, true))
				{
					fieldLinesLocations.Add(i);
				}
			}
			else if (CodeText.IndexOfOutsideQuotes(trimmedLine, fieldName, 0, false, true) > -1)
			{
				fieldLinesLocations.Add(i);
			}
		}
	}

	/// <summary>
	/// Returns true with the index of the first line that matches, using the same three modes as
	/// FindFieldLines. Here matching runs before the block-end check, so a matching closing line is
	/// still found. With ignoreBlockEnd true the scan runs to the end of the list. excludedStart
	/// must not be null; when it is non-empty, a starts-with match is rejected if the line also
	/// starts with that word.
	/// </summary>
	internal static bool FindFieldLine(List<string> cleanedLines, string fieldName, int pos, bool exactMatch, bool startsWithField, out int fieldLocation, string excludedStart, bool ignoreBlockEnd)
	{
		CurlyBracketMatcher curlyBracketMatch = new CurlyBracketMatcher();
		for (int i = pos; i < cleanedLines.Count; i++)
		{
			string trimmedLine = cleanedLines[i].Trim();
			if (trimmedLine.Length == 0)
			{
				continue;
			}
			if (StringHelper.StartsWith(trimmedLine, ConverterOptions.PreserveCommentMarker))
			{
				continue;
			}
			string lineComment;
			if (!startsWithField)
			{
				NodeConverter.RemoveComment(ref trimmedLine, out lineComment);
			}
			if (exactMatch || startsWithField)
			{
				if (StringHelper.StartsWith(trimmedLine, '[') && !StringHelper.StartsWith(fieldName, '['))
				{
					ClearArrayBrackets(ref trimmedLine);
				}
			}
			if (exactMatch)
			{
				// The length comparison is a cheap pre-check before the full string comparison.
				if (trimmedLine.Length == fieldName.Length && trimmedLine == fieldName)
				{
					fieldLocation = i;
					return true;
				}
			}
			else if (startsWithField)
			{
				if (CodeText.StartsWithWord(trimmedLine, fieldName, false, true))
				{
					if (excludedStart.Length > 0)
					{
						if (!CodeText.StartsWithWord(trimmedLine, excludedStart, false, true))
						{
							fieldLocation = i;
							return true;
						}
					}
					else
					{
						fieldLocation = i;
						return true;
					}
				}
			}
			else if (CodeText.IndexOfOutsideQuotes(trimmedLine, fieldName, 0, false, true) > -1)
			{
				fieldLocation = i;
				return true;
			}
			bool isCurlyBracketMatch;
			if (!ignoreBlockEnd && curlyBracketMatch.IsCurlyBracketMatch(trimmedLine, out isCurlyBracketMatch))
			{
				if (isCurlyBracketMatch)
				{
					fieldLocation = -1;
					return false;
				}
			}
		}
		fieldLocation = -1;
		return false;
	}

	/// <summary>
	/// Tries each candidate name on each line in turn. The earliest matching line wins, whatever
	/// the name order. Unlike the single-name overload, a leading '[' group is always cleared in
	/// exact and starts-with modes.
	/// </summary>
	internal static bool FindFieldLine(List<string> cleanedLines, string[] possibleFieldNames, int pos, bool exactMatch, bool startsWithField, out int fieldLocation, bool ignoreBlockEnd)
	{
		CurlyBracketMatcher curlyBracketMatch = new CurlyBracketMatcher();
		for (int i = pos; i < cleanedLines.Count; i++)
		{
			string trimmedLine = cleanedLines[i].Trim();
			if (trimmedLine.Length == 0)
			{
				continue;
			}
			if (StringHelper.StartsWith(trimmedLine, ConverterOptions.PreserveCommentMarker))
			{
				continue;
			}
			string lineComment;
			if (!startsWithField)
			{
				NodeConverter.RemoveComment(ref trimmedLine, out lineComment);
			}
			if (exactMatch || startsWithField)
			{
				if (StringHelper.StartsWith(trimmedLine, '['))
				{
					ClearArrayBrackets(ref trimmedLine);
				}
			}
			if (exactMatch)
			{
				for (int j = 0; j < possibleFieldNames.Length; j++)
				{
					if (trimmedLine.Length == possibleFieldNames[j].Length && trimmedLine == possibleFieldNames[j])
					{
						fieldLocation = i;
						return true;
					}
				}
			}
			else if (startsWithField)
			{
				for (int j = 0; j < possibleFieldNames.Length; j++)
				{
					if (CodeText.StartsWithWord(trimmedLine, possibleFieldNames[j], false, true))
					{
						fieldLocation = i;
						return true;
					}
				}
			}
			else
			{
				for (int j = 0; j < possibleFieldNames.Length; j++)
				{
					if (CodeText.IndexOfOutsideQuotes(trimmedLine, possibleFieldNames[j], 0, false, true) > -1)
					{
						fieldLocation = i;
						return true;
					}
				}
			}
			bool isCurlyBracketMatch;
			if (!ignoreBlockEnd && curlyBracketMatch.IsCurlyBracketMatch(trimmedLine, out isCurlyBracketMatch))
			{
				if (isCurlyBracketMatch)
				{
					fieldLocation = -1;
					return false;
				}
			}
		}
		fieldLocation = -1;
		return false;
	}

	/// <summary>
	/// Like FindFieldLine, but compares fieldName with the line after all whitespace is removed.
	/// Example: in exact mode, "int  x = 5;" matches "intx=5;". fieldName must be non-empty and
	/// free of whitespace to match. Comparing the first character of the trimmed line first filters
	/// most lines before RemoveWhitespace runs.
	/// </summary>
	internal static bool FindFieldLineIgnoringSpaces(List<string> cleanedLines, string fieldName, int pos, bool exactMatch, bool startsWithField, out int fieldLocation, string excludedStart, bool ignoreBlockEnd)
	{
		CurlyBracketMatcher curlyBracketMatch = new CurlyBracketMatcher();
		for (int i = pos; i < cleanedLines.Count; i++)
		{
			string trimmedLine = cleanedLines[i].Trim();
			if (trimmedLine.Length == 0)
			{
				continue;
			}
			if (StringHelper.StartsWith(trimmedLine, ConverterOptions.PreserveCommentMarker))
			{
				continue;
			}
			string lineComment;
			if (!startsWithField)
			{
				NodeConverter.RemoveComment(ref trimmedLine, out lineComment);
			}
			if (exactMatch || startsWithField)
			{
				if (StringHelper.StartsWith(trimmedLine, '[') && !StringHelper.StartsWith(fieldName, '['))
				{
					ClearArrayBrackets(ref trimmedLine);
				}
			}
			// The length guard keeps trimmedLine[0] and fieldName[0] in range. It also skips lines
			// that are too short to match even before their spaces are removed.
			if (trimmedLine.Length >= fieldName.Length)
			{
				if (exactMatch)
				{
					if (trimmedLine[0] == fieldName[0] && StringHelper.RemoveWhitespace(trimmedLine) == fieldName)
					{
						fieldLocation = i;
						return true;
					}
				}
				else if (startsWithField)
				{
					if (trimmedLine[0] == fieldName[0] && CodeText.StartsWithWord(StringHelper.RemoveWhitespace(trimmedLine), fieldName, true, true))
					{
						if (excludedStart.Length > 0)
						{
							if (!CodeText.StartsWithWord(StringHelper.RemoveWhitespace(trimmedLine), excludedStart, true, true))
							{
								fieldLocation = i;
								return true;
							}
						}
						else
						{
							fieldLocation = i;
							return true;
						}
					}
				}
				else if (CodeText.IndexOfOutsideQuotes(StringHelper.RemoveWhitespace(trimmedLine), fieldName, 0, true, true) > -1)
				{
					fieldLocation = i;
					return true;
				}
			}
			bool isCurlyBracketMatch;
			if (!ignoreBlockEnd && curlyBracketMatch.IsCurlyBracketMatch(trimmedLine, out isCurlyBracketMatch))
			{
				if (isCurlyBracketMatch)
				{
					fieldLocation = -1;
					return false;
				}
			}
		}
		fieldLocation = -1;
		return false;
	}

	/// <summary>
	/// Multi-name form of FindFieldLineIgnoringSpaces. Each name is tried on each line, and the
	/// first match returns. There is no excludedStart check, and a leading '[' group is always
	/// cleared in exact and starts-with modes.
	/// </summary>
	internal static bool FindFieldLineIgnoringSpaces(List<string> cleanedLines, string[] possibleFieldNames, int pos, bool exactMatch, bool startsWithField, out int fieldLocation, bool ignoreBlockEnd)
	{
		CurlyBracketMatcher curlyBracketMatch = new CurlyBracketMatcher();
		for (int i = pos; i < cleanedLines.Count; i++)
		{
			string trimmedLine = cleanedLines[i].Trim();
			if (trimmedLine.Length == 0)
			{
				continue;
			}
			if (StringHelper.StartsWith(trimmedLine, ConverterOptions.PreserveCommentMarker))
			{
				continue;
			}
			string lineComment;
			if (!startsWithField)
			{
				NodeConverter.RemoveComment(ref trimmedLine, out lineComment);
			}
			if (exactMatch || startsWithField)
			{
				if (StringHelper.StartsWith(trimmedLine, '['))
				{
					ClearArrayBrackets(ref trimmedLine);
				}
			}
			for (int j = 0; j < possibleFieldNames.Length; j++)
			{
				if (trimmedLine.Length >= possibleFieldNames[j].Length)
				{
					if (exactMatch)
					{
						if (trimmedLine[0] == possibleFieldNames[j][0] && StringHelper.RemoveWhitespace(trimmedLine) == possibleFieldNames[j])
						{
							fieldLocation = i;
							return true;
						}
					}
					else if (startsWithField)
					{
						if (trimmedLine[0] == possibleFieldNames[j][0] && CodeText.StartsWithWord(StringHelper.RemoveWhitespace(trimmedLine), possibleFieldNames[j], true, true))
						{
							fieldLocation = i;
							return true;
						}
					}
					else if (CodeText.IndexOfOutsideQuotes(StringHelper.RemoveWhitespace(trimmedLine), possibleFieldNames[j], 0, true, true) > -1)
					{
						fieldLocation = i;
						return true;
					}
				}
			}
			bool isCurlyBracketMatch;
			if (!ignoreBlockEnd && curlyBracketMatch.IsCurlyBracketMatch(trimmedLine, out isCurlyBracketMatch))
			{
				if (isCurlyBracketMatch)
				{
					fieldLocation = -1;
					return false;
				}
			}
		}
		fieldLocation = -1;
		return false;
	}

	/// <summary>
	/// Searches the trailing comments, from pos onward, for text. It stops at the line where the
	/// matcher reports the block closed. After the first line it also stops at any line with no
	/// brace open, which covers a single-statement body. The matcher is built with the argument 2.
	/// </summary>
	internal static bool FindCommentContaining(List<string> cleanedLines, string text, int pos, out int commentLocation)
	{
		CurlyBracketMatcher curlyBracketMatch = new CurlyBracketMatcher(2);
		for (int i = pos; i < cleanedLines.Count; i++)
		{
			string trimmedLine = cleanedLines[i].Trim();
			if (trimmedLine.Length == 0 || StringHelper.StartsWith(trimmedLine, ConverterOptions.PreserveCommentMarker))
			{
				continue;
			}
			string lineComment;
			NodeConverter.RemoveComment(ref trimmedLine, out lineComment);
			bool isCurlyBracketMatch;
			if (curlyBracketMatch.IsCurlyBracketMatch(trimmedLine, out isCurlyBracketMatch))
			{
				if (isCurlyBracketMatch)
				{
					break;
				}
			}
			else if (i > pos && curlyBracketMatch.OpenCurlyBracketCount == 0)
			{
				break;
			}
			int textLocation = StringHelper.IndexOf(lineComment, text);
			// A hit counts only if text is also found outside quotes in the part of the comment
			// that starts at the first hit.
			if (textLocation > -1 && CodeText.IndexOfOutsideQuotes(lineComment.Substring(textLocation), text, 0, false, true) > -1)
			{
				commentLocation = i;
				return true;
			}
		}
		commentLocation = -1;
		return false;
	}

	/// <summary>
	/// State machine run from the line after an if header; it returns the index of the last line of
	/// the if/else-if/else chain. expectingBody takes either a '{' block (insideBlock) or a single
	/// statement. afterBody then accepts "else if(" (spaces ignored) to repeat, or "else" to set
	/// isElse, and anything else returns the previous code line. Example: "if (a)", "x();", "else",
	/// "y();" returns the index of "y();".
	/// </summary>
	internal static int FindIfElseChainEnd(List<string> cleanedLines, int pos)
	{
		bool expectingBody = true;
		bool insideBlock = false;
		bool afterBody = false;
		bool isElse = false;
		int prevLineWithCurly = pos;
		CurlyBracketMatcher curlyBracketMatch = new CurlyBracketMatcher();
		for (int j = pos + 1; j < cleanedLines.Count; j++)
		{
			string trimmedNextLine = cleanedLines[j].Trim();
			if (trimmedNextLine.Length == 0)
			{
				continue;
			}
			if (StringHelper.StartsWith(trimmedNextLine, ConverterOptions.PreserveCommentMarker))
			{
				continue;
			}
			string nextLineComment;
			NodeConverter.RemoveComment(ref trimmedNextLine, out nextLineComment);
			bool isCurlyBracketMatch;
			// Every line is fed to the matcher whatever the state, so its count spans the whole
			// chain; the result is read only while inside a block.
			curlyBracketMatch.IsCurlyBracketMatch(trimmedNextLine, out isCurlyBracketMatch);
			if (insideBlock)
			{
				if (isCurlyBracketMatch)
				{
					insideBlock = false;
					if (isElse)
					{
						return j;
					}
					afterBody = true;
				}
			}
			else if (expectingBody || isElse)
			{
				expectingBody = false;
				if (trimmedNextLine == "{" || StringHelper.EndsWith(trimmedNextLine, '{'))
				{
					insideBlock = true;
				}
				else
				{
					if (isElse)
					{
						return j;
					}
					afterBody = true;
				}
			}
			else if (afterBody)
			{
				if (StringHelper.StartsWith(StringHelper.RemoveWhitespace(trimmedNextLine), "elseif("))
				{
					expectingBody = true;
				}
				else if (trimmedNextLine == Keywords.Else)
				{
					isElse = true;
				}
				else
				{
					return prevLineWithCurly;
				}
			}
			// prevLineWithCurly follows the last non-blank, non-marker line processed, which is
			// the value returned when the chain ends or the list runs out.
			prevLineWithCurly = j;
		}
		return prevLineWithCurly;
	}

	/// <summary>
	/// Convenience form that discards the prevLineNotBracesOnly flag.
	/// </summary>
	internal static int FindProcedureLinesEndLocation(List<string> cleanedLines, int pos)
	{
		bool prevLineNotBracesOnly;
		return FindProcedureLinesEndLocation(cleanedLines, pos, out prevLineNotBracesOnly);
	}

	/// <summary>
	/// Scans from pos+1 and returns the line where the matcher reports the block closed. If the
	/// matcher call returns false on the first code line, that line is returned and
	/// prevLineNotBracesOnly is set. If the list ends first, the last code line seen is returned,
	/// or pos when there was none.
	/// </summary>
	internal static int FindProcedureLinesEndLocation(List<string> cleanedLines, int pos, out bool prevLineNotBracesOnly)
	{
		prevLineNotBracesOnly = false;
		CurlyBracketMatcher curlyBracketMatch = new CurlyBracketMatcher();
		int prevLineWithCurly = pos;
		bool foundFirstLine = false;
		for (int j = pos + 1; j < cleanedLines.Count; j++)
		{
			string trimmedNextLine = cleanedLines[j].Trim();
			if (trimmedNextLine.Length == 0)
			{
				continue;
			}
			if (StringHelper.StartsWith(trimmedNextLine, ConverterOptions.PreserveCommentMarker))
			{
				continue;
			}
			string nextLineComment;
			NodeConverter.RemoveComment(ref trimmedNextLine, out nextLineComment);
			bool isCurlyBracketMatch;
			if (curlyBracketMatch.IsCurlyBracketMatch(trimmedNextLine, out isCurlyBracketMatch))
			{
				if (isCurlyBracketMatch)
				{
					return j;
				}
			}
			else if (!foundFirstLine)
			{
				prevLineNotBracesOnly = true;
				return j;
			}
			if (!foundFirstLine)
			{
				foundFirstLine = true;
			}
			prevLineWithCurly = j;
		}
		return prevLineWithCurly;
	}

	/// <summary>
	/// Same scan as FindProcedureLinesEndLocation without the flag: the closing line, the first
	/// code line when the matcher returns false on it, or the last code line seen.
	/// </summary>
	internal static int FindBodyEndLocation(List<string> cleanedLines, int pos)
	{
		CurlyBracketMatcher curlyBracketMatch = new CurlyBracketMatcher();
		int prevLineWithCurly = pos;
		bool foundFirstLine = false;
		for (int j = pos + 1; j < cleanedLines.Count; j++)
		{
			string trimmedNextLine = cleanedLines[j].Trim();
			if (trimmedNextLine.Length == 0)
			{
				continue;
			}
			if (StringHelper.StartsWith(trimmedNextLine, ConverterOptions.PreserveCommentMarker))
			{
				continue;
			}
			string nextLineComment;
			NodeConverter.RemoveComment(ref trimmedNextLine, out nextLineComment);
			bool isCurlyBracketMatch;
			if (curlyBracketMatch.IsCurlyBracketMatch(trimmedNextLine, out isCurlyBracketMatch))
			{
				if (isCurlyBracketMatch)
				{
					return j;
				}
			}
			else if (!foundFirstLine)
			{
				return j;
			}
			if (!foundFirstLine)
			{
				foundFirstLine = true;
			}
			prevLineWithCurly = j;
		}
		return prevLineWithCurly;
	}

	/// <summary>
	/// Replaces line itself with "ignore", then blanks the block that follows pos.
	/// </summary>
	internal static void IgnoreBlock(ref string line, List<string> cleanedLines, int pos)
	{
		line = "ignore";
		IgnoreBlockLines(cleanedLines, pos);
	}

	/// <summary>
	/// Sets each line after pos to "ignore", through the line where the matcher reports the block
	/// closed. If no brace was opened, it stops after the first code line instead. Blank and
	/// preserve-marker lines inside the range are overwritten too.
	/// </summary>
	internal static void IgnoreBlockLines(List<string> cleanedLines, int pos)
	{
		CurlyBracketMatcher curlyBracketMatch = new CurlyBracketMatcher();
		for (int j = pos + 1; j < cleanedLines.Count; j++)
		{
			string trimmedNextLine = cleanedLines[j].Trim();
			if (trimmedNextLine.Length > 0 && !StringHelper.StartsWith(trimmedNextLine, ConverterOptions.PreserveCommentMarker))
			{
				string nextLineComment;
				NodeConverter.RemoveComment(ref trimmedNextLine, out nextLineComment);
				bool isCurlyBracketMatch;
				if (curlyBracketMatch.IsCurlyBracketMatch(trimmedNextLine, out isCurlyBracketMatch))
				{
					if (isCurlyBracketMatch)
					{
						cleanedLines[j] = "ignore";
						return;
					}
				}
				else if (curlyBracketMatch.OpenCurlyBracketCount == 0)
				{
					cleanedLines[j] = "ignore";
					return;
				}
			}
			cleanedLines[j] = "ignore";
		}
	}

	/// <summary>
	/// Moves lines, starting at pos itself, into codeAfterOnlyOneLine and leaves "ignore" in their
	/// place. It stops after the closing line of the block. After pos, it also stops after the
	/// first code line that leaves no brace open. Lines that are already "ignore" are not copied.
	/// </summary>
	internal static void MoveBlockLines(List<string> cleanedLines, int pos, List<string> codeAfterOnlyOneLine)
	{
		CurlyBracketMatcher curlyBracketMatch = new CurlyBracketMatcher();
		for (int j = pos; j < cleanedLines.Count; j++)
		{
			string trimmedNextLine = cleanedLines[j].Trim();
			if (trimmedNextLine.Length > 0 && !StringHelper.StartsWith(trimmedNextLine, ConverterOptions.PreserveCommentMarker))
			{
				string nextLineComment;
				NodeConverter.RemoveComment(ref trimmedNextLine, out nextLineComment);
				bool isCurlyBracketMatch;
				if (curlyBracketMatch.IsCurlyBracketMatch(trimmedNextLine, out isCurlyBracketMatch))
				{
					if (isCurlyBracketMatch)
					{
						codeAfterOnlyOneLine.Add(cleanedLines[j]);
						cleanedLines[j] = "ignore";
						return;
					}
				}
				else if (j > pos && curlyBracketMatch.OpenCurlyBracketCount == 0)
				{
					codeAfterOnlyOneLine.Add(cleanedLines[j]);
					cleanedLines[j] = "ignore";
					return;
				}
			}
			if (trimmedNextLine != "ignore")
			{
				codeAfterOnlyOneLine.Add(cleanedLines[j]);
				cleanedLines[j] = "ignore";
			}
		}
	}

	/// <summary>
	/// Same as the overload above, except that line is moved first. The scan then starts at pos+1,
	/// so even the first code line can end the move when no brace is open.
	/// </summary>
	internal static void MoveBlockLines(ref string line, List<string> cleanedLines, int pos, List<string> codeAfterOnlyOneLine)
	{
		codeAfterOnlyOneLine.Add(line);
		line = "ignore";
		CurlyBracketMatcher curlyBracketMatch = new CurlyBracketMatcher();
		for (int j = pos + 1; j < cleanedLines.Count; j++)
		{
			string trimmedNextLine = cleanedLines[j].Trim();
			if (trimmedNextLine.Length > 0 && !StringHelper.StartsWith(trimmedNextLine, ConverterOptions.PreserveCommentMarker))
			{
				string nextLineComment;
				NodeConverter.RemoveComment(ref trimmedNextLine, out nextLineComment);
				bool isCurlyBracketMatch;
				if (curlyBracketMatch.IsCurlyBracketMatch(trimmedNextLine, out isCurlyBracketMatch))
				{
					if (isCurlyBracketMatch)
					{
						codeAfterOnlyOneLine.Add(cleanedLines[j]);
						cleanedLines[j] = "ignore";
						return;
					}
				}
				else if (curlyBracketMatch.OpenCurlyBracketCount == 0)
				{
					codeAfterOnlyOneLine.Add(cleanedLines[j]);
					cleanedLines[j] = "ignore";
					return;
				}
			}
			if (trimmedNextLine != "ignore")
			{
				codeAfterOnlyOneLine.Add(cleanedLines[j]);
				cleanedLines[j] = "ignore";
			}
		}
	}

	/// <summary>
	/// Convenience form that discards the closing-line index.
	/// </summary>
	internal static void MoveInnerBlockLines(List<string> cleanedLines, int pos, List<string> codeAfterOnlyOneLine)
	{
		int lastCurlyBracketLocation;
		MoveInnerBlockLines(cleanedLines, pos, codeAfterOnlyOneLine, out lastCurlyBracketLocation);
	}

	/// <summary>
	/// Moves the body of the block after pos into codeAfterOnlyOneLine without its outer braces.
	/// The closing line becomes "ignore" without being copied, and its index is returned through
	/// lastCurlyBracketLocation (-1 if it never closes). Any line that is "{" or ends with '{' and
	/// leaves exactly one brace open is also dropped rather than moved.
	/// </summary>
	internal static void MoveInnerBlockLines(List<string> cleanedLines, int pos, List<string> codeAfterOnlyOneLine, out int lastCurlyBracketLocation)
	{
		lastCurlyBracketLocation = -1;
		CurlyBracketMatcher curlyBracketMatch = new CurlyBracketMatcher();
		for (int j = pos + 1; j < cleanedLines.Count; j++)
		{
			string trimmedNextLine = cleanedLines[j].Trim();
			if (trimmedNextLine.Length > 0 && !StringHelper.StartsWith(trimmedNextLine, ConverterOptions.PreserveCommentMarker))
			{
				string nextLineComment;
				NodeConverter.RemoveComment(ref trimmedNextLine, out nextLineComment);
				bool isCurlyBracketMatch;
				if (curlyBracketMatch.IsCurlyBracketMatch(trimmedNextLine, out isCurlyBracketMatch))
				{
					if (isCurlyBracketMatch)
					{
						lastCurlyBracketLocation = j;
						cleanedLines[j] = "ignore";
						return;
					}
					if (trimmedNextLine == "{" || StringHelper.EndsWith(trimmedNextLine, '{'))
					{
						if (curlyBracketMatch.OpenCurlyBracketCount == 1)
						{
							cleanedLines[j] = "ignore";
							continue;
						}
					}
				}
			}
			if (trimmedNextLine != "ignore")
			{
				codeAfterOnlyOneLine.Add(cleanedLines[j]);
				cleanedLines[j] = "ignore";
			}
		}
	}

	/// <summary>
	/// Walks backward from pos-1 and counts only lines whose first non-space character is a brace.
	/// A '{' subtracts one, a '}' adds one, and the count starts at 1. It returns the first line
	/// where the count reaches 0, which is the '{' line of the block enclosing pos. Example: lines
	/// "{", "{", "}", "x" with pos 3 returns 0, or -1 if the count never reaches 0.
	/// </summary>
	internal static int FindLineWithOpenCurlyBracketLastClosed(List<string> cleanedLines, int pos)
	{
		int i = pos - 1;
		bool foundCurlyBracket = false;
		int curlyBracketCount = 1;
		while (i > -1)
		{
			if (StringHelper.IndexOf(cleanedLines[i], '{') > -1 && StringHelper.StartsWith(cleanedLines[i].TrimStart(), '{'))
			{
				curlyBracketCount--;
			}
			else if (StringHelper.IndexOf(cleanedLines[i], '}') > -1 && StringHelper.StartsWith(cleanedLines[i].TrimStart(), '}'))
			{
				curlyBracketCount++;
			}
			if (curlyBracketCount == 0)
			{
				foundCurlyBracket = true;
				break;
			}
			i--;
		}
		if (foundCurlyBracket)
		{
			return i;
		}
		return -1;
	}

	/// <summary>
	/// Scans left from location for the start of the expression that contains it. A ')' or ']'
	/// jumps to its opening bracket and the scan continues, so calls and indexers stay inside the
	/// expression. An assignment '=' or any other delimiter ends the scan just after it, skipping
	/// one space after '='. Example: "x = foo(a) + b" with location 13 (the 'b') gives 4, the start
	/// of "foo(a) + b".
	/// </summary>
	internal static void FindExpressionStart(string line, int location, out int expressionStart)
	{
		expressionStart = -1;
		int charLocation = location;
		char[] delimiters = new char[] { ']', ')', '[', '(', ',', '?', ':', '{', '}', '=' };
		int searchLocation = charLocation;
		while (searchLocation > 0 && (charLocation = line.LastIndexOfAny(delimiters, searchLocation - 1)) > -1)
		{
			if (charLocation >= searchLocation)
			{
				break;
			}
			// A "select" word lying between the delimiter found and the current search point ends
			// the expression right after it. A single following space is skipped.
			int selectLocation = CodeText.LastIndexOfOutsideQuotes(line, "select", searchLocation - 1, false, true);
			if (selectLocation > charLocation && selectLocation < searchLocation)
			{
				int afterSelectLocation = selectLocation + "select".Length;
				if (line[afterSelectLocation] == ' ')
				{
					expressionStart = afterSelectLocation + 1;
					return;
				}
				expressionStart = afterSelectLocation;
				return;
			}
			char delimiter = line[charLocation];
			if (delimiter == '=')
			{
				if (charLocation > 0)
				{
					// An '=' that belongs to !=, ==, <= or >= is not an assignment. The scan moves
					// one place left and continues, so "a != b" stays whole.
					if (line[charLocation - 1] == '!' || line[charLocation - 1] == '=' || line[charLocation - 1] == '<' || line[charLocation - 1] == '>')
					{
						charLocation--;
						searchLocation = charLocation;
						continue;
					}
				}
				if (line[charLocation + 1] == ' ')
				{
					expressionStart = charLocation + 2;
					return;
				}
				expressionStart = charLocation + 1;
				return;
			}
			else if (delimiter == ')' || delimiter == ']')
			{
				if (delimiter == ')')
				{
					int openParenthesesLocation = NaryTreeNode.FindOpenBracket(line, charLocation, BracketType.Round);
					// In VB, a parenthesis group after Function or Sub is a lambda header, so the
					// expression starts right after its ')'.
					if (ConverterOptions.Dialect == CodeDialect.VisualBasic)
					{
						string previousWord = Identifiers.PreviousWord(line.Substring(0, openParenthesesLocation));
						if (previousWord == "Function" || previousWord == "Sub")
						{
							expressionStart = charLocation + 1;
							return;
						}
					}
					charLocation = openParenthesesLocation;
				}
				else if (delimiter == ']')
				{
					charLocation = NaryTreeNode.FindOpenBracket(line, charLocation, BracketType.Square);
				}
				// Reaching column 0 ends the scan, and the keyword checks below decide the start.
				if (charLocation == 0)
				{
					break;
				}
				searchLocation = charLocation;
			}
			else
			{
				expressionStart = charLocation + 1;
				return;
			}
		}
		// With no delimiter, the start follows a leading yield return, return, throw, new, else if
		// or while word plus one space. Otherwise it is the first non-space character. Example: "
		// return x + 1" gives 4 + 6 + 1 = 11, the index of 'x'.
		string trimmedLine = line.TrimStart();
		int indentLength = line.Length - trimmedLine.Length;
		if (CodeText.StartsWithWord(trimmedLine, "yield return", false, true))
		{
			expressionStart = indentLength + "yield return".Length + 1;
			return;
		}
		if (CodeText.StartsWithWord(trimmedLine, Keywords.Return, false, true))
		{
			expressionStart = indentLength + Keywords.Return.Length + 1;
			return;
		}
		if (CodeText.StartsWithWord(trimmedLine, Keywords.Throw, false, true))
		{
			expressionStart = indentLength + Keywords.Throw.Length + 1;
			return;
		}
		if (CodeText.StartsWithWord(trimmedLine, Keywords.New, false, true))
		{
			expressionStart = indentLength + Keywords.New.Length + 1;
			return;
		}
		if (CodeText.StartsWithWord(trimmedLine, "else if", false, true))
		{
			expressionStart = indentLength + "else if".Length + 1;
			return;
		}
		if (CodeText.StartsWithWord(trimmedLine, "while", false, true))
		{
			expressionStart = indentLength + "while".Length + 1;
			return;
		}
		expressionStart = indentLength;
	}

	/// <summary>
	/// Scans right from location for the last character of the expression. '(' and '[' jump to
	/// their closers, and a '"' skips the string literal. A '{' skips its brace group only in C#.
	/// Any other delimiter ends the expression just before it. Example: "foo(a, b), c" from 0 gives
	/// 8, the ')' before the comma.
	/// </summary>
	internal static void FindExpressionEnd(string line, int location, out int expressionEnd)
	{
		expressionEnd = -1;
		int charLocation = location;
		char[] delimiters = new char[] { '[', '(', ']', ')', ',', '"', '{', '}', ':' };
		int searchLocation = charLocation;
		// Requiring a hit greater than searchLocation also ends the loop when IndexOfAny returns
		// -1.
		while (line.Length > searchLocation + 1 && (charLocation = line.IndexOfAny(delimiters, searchLocation + 1)) > searchLocation)
		{
			char delimiter = line[charLocation];
			if (delimiter == '(')
			{
				charLocation = NaryTreeNode.FindClosingBracket(line, charLocation, BracketType.Round);
			}
			else if (delimiter == '[')
			{
				charLocation = NaryTreeNode.FindClosingBracket(line, charLocation, BracketType.Square);
			}
			else if (delimiter == '"')
			{
				// Moves to the last character of the literal returned by GetStringLiteral, so the
				// next search starts after it.
				charLocation += CodeText.GetStringLiteral(line.Substring(charLocation)).Length - 1;
			}
			else if (delimiter == '{' && ConverterOptions.CurrentLanguage == LanguageKind.CSharpCode)
			{
				charLocation = NaryTreeNode.FindClosingBracket(line, charLocation, BracketType.Curly);
			}
			else
			{
				expressionEnd = charLocation - 1;
				return;
			}
			// An unmatched bracket (-1) ends the scan, and the end then falls back to the line
			// end.
			if (charLocation == -1 || charLocation >= line.Length)
			{
				break;
			}
			searchLocation = charLocation;
		}
		if (ConverterOptions.Dialect == CodeDialect.VisualBasic && StringHelper.EndsWith(line.TrimEnd(), " Then"))
		{
			// In VB a trailing " Then" is excluded. Example: "If a > b Then" (length 13) gives 13
			// - 5 - 1 = 7, the index of 'b'.
			expressionEnd = line.Length - " Then".Length - 1;
			return;
		}
		expressionEnd = line.Length - 1;
	}

	/// <summary>
	/// Maps a four-hex-digit code, in any case, to the letter used after a backslash. 000D, 000A,
	/// 000C, 000B, 0009 and 0008 give r, n, f, v, t and b. Any other code gives '\0'.
	/// </summary>
	internal static char ConvertEscapeChar(string controlCharacter)
	{
		switch (controlCharacter.ToUpper())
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
	/// Finds the first '(' outside quotes and splits the text that FindBrackets returns for it on
	/// ';' outside quotes. It fills the three parts only when there are exactly three pieces.
	/// Otherwise all three stay empty, as they do when there is no '('.
	/// </summary>
	internal static void ProcessParentheses(string line, out string partOne, out string partTwo, out string partThree)
	{
		partOne = "";
		partTwo = "";
		partThree = "";
		int leftParenthesesIndex = CodeText.IndexOfOutsideQuotes(line, '(', 0);
		if (leftParenthesesIndex == -1)
		{
			return;
		}

		string parentheses = NaryTreeNode.FindBrackets(line, leftParenthesesIndex, BracketType.Round);
		string[] splitLine = CodeText.SplitOutsideQuotes(parentheses, ';');
		if (splitLine.Length != 3)
		{
			return;
		}
		partOne = splitLine[0].Trim();
		partTwo = splitLine[1].Trim();
		partThree = splitLine[2].Trim();
	}

	/// <summary>
	/// Shorter form that passes processValues as false and drops the pointer and "and" flags.
	/// </summary>
	internal static void ProcessParenthesesWithThreeParts(string line, bool isForeach, out string iteratingVariable, out string variableType, out string collection)
	{
		bool isPointer;
		bool secondPartStartsWithAnd;
		ProcessParenthesesWithThreeParts(line, isForeach, false, out iteratingVariable, out variableType, out collection, out isPointer, out secondPartStartsWithAnd);
	}

	/// <summary>
	/// Parses one piece of a loop header into a variable, an optional type and a value. The
	/// increment forms "i++", "i += 1", "i--" and "i -= 1" give the variable and "i + 1" or "i -
	/// 1". Otherwise the text is split at the first '='; without one, the whole trimmed text is the
	/// collection. Example with isForeach: "int* p = arr" gives type "int", variable "p",
	/// collection "arr" and isPointer true.
	/// </summary>
	internal static void ProcessParenthesesWithThreeParts(string line, bool isForeach, bool processValues, out string iteratingVariable, out string variableType, out string collection, out bool isPointer, out bool secondPartStartsWithAnd)
	{
		isPointer = false;
		variableType = "";
		secondPartStartsWithAnd = false;
		if (StringHelper.EndsWith(line.TrimEnd(), "++"))
		{
			int plusPlusIndex = StringHelper.IndexOf(line, "++");
			iteratingVariable = line.Substring(0, plusPlusIndex).Trim();
			collection = iteratingVariable + " + 1";
			return;
		}
		// Whitespace is removed only for the suffix test, so "i + = 1" also qualifies; the split
		// still uses the first "+=" in the original text.
		if (StringHelper.EndsWith(StringHelper.RemoveWhitespace(line), "+=1"))
		{
			int plusEqualsIndex = StringHelper.IndexOf(line, "+=");
			iteratingVariable = line.Substring(0, plusEqualsIndex).Trim();
			collection = iteratingVariable + " + 1";
			return;
		}
		if (StringHelper.EndsWith(line.TrimEnd(), "--"))
		{
			int minusMinusIndex = StringHelper.IndexOf(line, "--");
			iteratingVariable = line.Substring(0, minusMinusIndex).Trim();
			collection = iteratingVariable + " - 1";
			return;
		}
		if (StringHelper.EndsWith(StringHelper.RemoveWhitespace(line), "-=1"))
		{
			int minusEqualsIndex = StringHelper.IndexOf(line, "-=");
			iteratingVariable = line.Substring(0, minusEqualsIndex).Trim();
			collection = iteratingVariable + " - 1";
			return;
		}

		int equalsLocation = StringHelper.IndexOf(line, '=');
		if (equalsLocation == -1)
		{
			iteratingVariable = "";
			collection = line.Trim();
			return;
		}
		collection = line.Substring(equalsLocation + 1).Trim();
		string iteratingVariableLine = line.Substring(0, equalsLocation).Trim();
		// For foreach the last space splits type from name. A trailing '*' on the type, or in
		// C++/C# a leading '*' on the name, sets isPointer. '*', '^' and spaces are trimmed from
		// both.
		if (isForeach)
		{
			int spaceLocation = StringHelper.LastIndexOf(iteratingVariableLine, ' ');
			if (spaceLocation > -1)
			{
				variableType = iteratingVariableLine.Substring(0, spaceLocation).Trim();
				if (StringHelper.EndsWith(variableType, '*'))
				{
					isPointer = true;
				}
				variableType = variableType.TrimEnd('*', '^', ' ');
				iteratingVariable = iteratingVariableLine.Substring(spaceLocation + 1).Trim();
				if (ConverterOptions.CurrentLanguage == LanguageKind.CPlusCode || ConverterOptions.CurrentLanguage == LanguageKind.CSharpCode)
				{
					if (StringHelper.StartsWith(iteratingVariable, '*'))
					{
						isPointer = true;
					}
					iteratingVariable = iteratingVariable.TrimStart('*', '^', ' ');
				}
			}
			else
			{
				iteratingVariable = iteratingVariableLine;
			}
		}
		else
		{
			iteratingVariable = iteratingVariableLine;
		}
	}

	/// <summary>
	/// Splits the text before the first '=' at its last space into type and name. The type loses
	/// trailing '*', '^' and spaces. With no '=' both outputs are empty. If there is no space, or
	/// the last space lies inside angle brackets, the whole text is the name and the type is empty.
	/// </summary>
	internal static void SplitDeclaration(string line, out string variableName, out string variableType)
	{
		int equalsLocation = StringHelper.IndexOf(line, '=');
		if (equalsLocation == -1)
		{
			variableName = "";
			variableType = "";
			return;
		}
		string declaration = line.Substring(0, equalsLocation).Trim();
		int spaceLocation = StringHelper.LastIndexOf(declaration, ' ');
		if (spaceLocation > -1 && !NaryTreeNode.IsInsideBrackets(declaration, spaceLocation, BracketType.Angle))
		{
			variableType = declaration.Substring(0, spaceLocation).Trim().TrimEnd('*', '^', ' ');
			variableName = declaration.Substring(spaceLocation + 1).Trim();
			return;
		}
		variableType = "";
		variableName = declaration;
	}

	/// <summary>
	/// Keeps Identifiers.LastWord of the part before a generic '&lt;' or array '[' and re-attaches
	/// the suffix, with one space if there was one before it. Example: "List&lt;int&gt;[]" keeps
	/// LastWord("List") plus "&lt;int&gt;[]". The name must be non-empty after trailing spaces are
	/// trimmed.
	/// </summary>
	internal static string SimplifyTypeName(string typeName)
	{
		typeName = typeName.TrimEnd(' ');
		if (typeName[typeName.Length - 1] == ']')
		{
			int arrayStartLocation = NaryTreeNode.FindOpenBracketOnLine(typeName, typeName.Length - 1, BracketType.Square);
			string baseType = typeName.Substring(0, arrayStartLocation);
			// For an array of a generic type, the suffix starts at the '<', so the array brackets
			// stay attached after the type arguments.
			if (StringHelper.EndsWith(baseType.TrimEnd(), '>'))
			{
				int closeAngleLocation = StringHelper.LastIndexOf(baseType, '>');
				int openAngleLocation = NaryTreeNode.FindOpenBracket(baseType, closeAngleLocation, BracketType.Angle);
				bool spaceBeforeAngle = typeName[openAngleLocation - 1] == ' ';
				return Identifiers.LastWord(baseType.Substring(0, openAngleLocation)) + (spaceBeforeAngle ? " " : "") + typeName.Substring(openAngleLocation);
			}
			bool spaceBeforeArray = typeName[arrayStartLocation - 1] == ' ';
			return Identifiers.LastWord(baseType) + (spaceBeforeArray ? " " : "") + typeName.Substring(arrayStartLocation);
		}
		if (typeName[typeName.Length - 1] == '>')
		{
			int openAngleLocation = NaryTreeNode.FindOpenBracket(typeName, typeName.Length - 1, BracketType.Angle);
			bool spaceBeforeAngle = typeName[openAngleLocation - 1] == ' ';
			return Identifiers.LastWord(typeName.Substring(0, openAngleLocation)) + (spaceBeforeAngle ? " " : "") + typeName.Substring(openAngleLocation);
		}
		return Identifiers.LastWord(typeName);
	}

	/// <summary>
	/// Blanks line. Inside the following block it blanks only the opening line (one ending in '{'
	/// that leaves exactly one brace open) and the closing line, so the inner statements stay. If
	/// no brace has been opened, it returns at the first code line without changing it.
	/// </summary>
	internal static void IgnoreInnerBlockLines(ref string line, List<string> cleanedLines, int pos)
	{
		line = "ignore";
		CurlyBracketMatcher curlyBracketMatch = new CurlyBracketMatcher();
		for (int j = pos + 1; j < cleanedLines.Count; j++)
		{
			string trimmedNextLine = cleanedLines[j].Trim();
			if (trimmedNextLine.Length > 0 && !StringHelper.StartsWith(trimmedNextLine, ConverterOptions.PreserveCommentMarker))
			{
				string nextLineComment;
				NodeConverter.RemoveComment(ref trimmedNextLine, out nextLineComment);
				bool isCurlyBracketMatch;
				if (curlyBracketMatch.IsCurlyBracketMatch(trimmedNextLine, out isCurlyBracketMatch))
				{
					if (isCurlyBracketMatch)
					{
						cleanedLines[j] = "ignore";
						return;
					}
					if (trimmedNextLine == "{" || StringHelper.EndsWith(trimmedNextLine, '{'))
					{
						if (curlyBracketMatch.OpenCurlyBracketCount == 1)
						{
							cleanedLines[j] = "ignore";
						}
					}
				}
				else if (curlyBracketMatch.OpenCurlyBracketCount == 0)
				{
					return;
				}
			}
		}
	}

	/// <summary>
	/// Checks whether followingText comes right after the variable at varLocation, with optional
	/// (...) arguments and/or a [...] group between them. It returns the index of followingText,
	/// searched from the last bracket, and sets fullVariable to the span through that bracket. The
	/// result is -1 whenever an expected bracket or the following word is missing. fullVariable
	/// stays variableName when no brackets are used.
	/// </summary>
	internal static int FindTextAfterVariable(string line, int varLocation, string variableName, string followingText, bool hasParentheses, bool hasArrayBrackets, out string fullVariable)
	{
		fullVariable = variableName;
		if (hasParentheses)
		{
			if (CodeText.NextNonSpaceChar(line, varLocation + variableName.Length) == '(')
			{
				int openParenthesesLocation = StringHelper.IndexOf(line, '(', varLocation);
				int closeParenthesesLocation = NaryTreeNode.FindClosingBracket(line, openParenthesesLocation, BracketType.Round);
				if (hasArrayBrackets)
				{
					if (CodeText.NextNonSpaceChar(line, closeParenthesesLocation + 1) == '[')
					{
						int arrayStartLocation = StringHelper.IndexOf(line, '[', closeParenthesesLocation + 1);
						int arrayEndLocation = NaryTreeNode.FindClosingBracketOnLine(line, arrayStartLocation, BracketType.Square);
						if (CodeText.StartsWithWord(CodeText.SkipWhitespace(line.Substring(arrayEndLocation + 1)), followingText, false, true))
						{
							fullVariable = line.Substring(varLocation, 1 + arrayEndLocation - varLocation);
							return StringHelper.IndexOf(line, followingText, arrayEndLocation);
						}
						return -1;
					}
					return -1;
				}
				if (CodeText.StartsWithWord(CodeText.SkipWhitespace(line.Substring(closeParenthesesLocation + 1)), followingText, false, true))
				{
					fullVariable = line.Substring(varLocation, 1 + closeParenthesesLocation - varLocation);
					return StringHelper.IndexOf(line, followingText, closeParenthesesLocation);
				}
				return -1;
			}
			return -1;
		}
		if (hasArrayBrackets)
		{
			if (CodeText.NextNonSpaceChar(line, varLocation + variableName.Length) == '[')
			{
				int arrayStartLocation = StringHelper.IndexOf(line, '[', varLocation);
				int arrayEndLocation = NaryTreeNode.FindClosingBracketOnLine(line, arrayStartLocation, BracketType.Square);
				if (CodeText.StartsWithWord(CodeText.SkipWhitespace(line.Substring(arrayEndLocation + 1)), followingText, false, true))
				{
					fullVariable = line.Substring(varLocation, 1 + arrayEndLocation - varLocation);
					return StringHelper.IndexOf(line, followingText, arrayEndLocation);
				}
				return -1;
			}
			return -1;
		}
		if (CodeText.StartsWithWord(CodeText.SkipWhitespace(line.Substring(varLocation + variableName.Length)), followingText, false, true))
		{
			return StringHelper.IndexOf(line, followingText, varLocation + variableName.Length);
		}
		return -1;
	}

	/// <summary>
	/// True when the name at varLocation reads as the type of a cast. That means "(name)" followed
	/// by an identifier, digit or '(' with no identifier character just before the '('. Examples:
	/// "(int)x" is true, while "foo(int)x" is false because 'o' precedes the '('. C# "as name?" and
	/// text ending "_cast&lt;" (as in static_cast) also count.
	/// </summary>
	internal static bool IsCastOperand(string line, string variableName, int varLocation)
	{
		// The name must end before the last character of the line, so there is something after it
		// to inspect.
		if (varLocation + variableName.Length < line.Length)
		{
			if (CodeText.PreviousNonSpaceChar(line, varLocation - 1) == '(' && CodeText.NextNonSpaceChar(line, varLocation + variableName.Length) == ')')
			{
				int openParenthesesLocation = StringHelper.LastIndexOf(line, '(', varLocation - 1);
				int closeParenthesesLocation = StringHelper.IndexOf(line, ')', varLocation + variableName.Length);
				if (closeParenthesesLocation + 1 < line.Length)
				{
					char charAfter = CodeText.NextNonSpaceChar(line, closeParenthesesLocation + 1);
					if (Identifiers.IsIdentifierStart(charAfter) || char.IsDigit(charAfter) || charAfter == '(')
					{
						if (openParenthesesLocation == 0)
						{
							return true;
						}
						char charBefore = CodeText.PreviousNonSpaceChar(line, openParenthesesLocation - 1);
						if (!Identifiers.IsLetter(charBefore) && !char.IsDigit(charBefore) && charBefore != '_')
						{
							return true;
						}
					}
				}
			}
			else if (ConverterOptions.CurrentLanguage == LanguageKind.CSharpCode && line[varLocation + variableName.Length] == '?' && StringHelper.EndsWith(line.Substring(0, varLocation), " as "))
			{
				return true;
			}
			if (varLocation > 0)
			{
				string textBefore = line.Substring(0, varLocation).TrimEnd();
				if (textBefore.Length > 0 && textBefore[textBefore.Length - 1] == '<' && StringHelper.EndsWith(textBefore, "_cast<"))
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Whitespace is removed first, so "if (" and "if(" both match.
	/// </summary>
	internal static bool IsIfStatement(string line)
	{
		return StringHelper.IndexOf(line, '(') > -1 && StringHelper.StartsWith(StringHelper.RemoveWhitespace(line.TrimStart()), "if(");
	}

	/// <summary>
	/// Accepts only "else if (" with one space or "else if(" with none, after leading whitespace.
	/// </summary>
	internal static bool IsElseIfStatement(string line)
	{
		return StringHelper.IndexOf(line, '(') > -1 && (StringHelper.StartsWith(line.TrimStart(), "else if (") || StringHelper.StartsWith(line.TrimStart(), "else if("));
	}

	/// <summary>
	/// When blocks is null or the innermost block is a do-while, "} while(...)" or "while(...);" is
	/// reported as the end of the do-while. This is checked first, so a trailing while inside a do
	/// is not taken for a new loop. Otherwise a line starting "while(", ignoring spaces, is a while
	/// loop. Lines without '(' are never matched.
	/// </summary>
	internal static bool IsWhileStatement(string line, Stack<CodeBlock> blocks, out bool isWhile, out bool isDoWhileEnd)
	{
		isWhile = false;
		isDoWhileEnd = false;
		if (StringHelper.IndexOf(line, '(') == -1)
		{
			return false;
		}
		if (blocks == null || (blocks.Count > 0 && blocks.Peek().Kind == BlockKind.DoWhileBlock))
		{
			if (StringHelper.IndexOf(line, '}') > -1 && StringHelper.StartsWith(StringHelper.RemoveWhitespace(line.TrimStart()), "}while"))
			{
				isDoWhileEnd = true;
				return true;
			}
			if (StringHelper.EndsWith(line, ';') && StringHelper.StartsWith(StringHelper.RemoveWhitespace(line.TrimStart()), "while("))
			{
				isDoWhileEnd = true;
				return true;
			}
		}
		if (StringHelper.StartsWith(StringHelper.RemoveWhitespace(line.TrimStart()), "while("))
		{
			isWhile = true;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Requires the line's last character to be ')', so a header with "{" on the same line does not
	/// match. The line must be non-empty.
	/// </summary>
	internal static bool IsForStatement(string line)
	{
		return StringHelper.IndexOf(line, '(') > -1 && line[line.Length - 1] == ')' && StringHelper.StartsWith(StringHelper.RemoveWhitespace(line.TrimStart()), "for(");
	}

	/// <summary>
	/// Inserts lineToInsert just after the '{' on line pos+1, at index pos+2. This happens only
	/// when pos has a line before it that does not end with ';' or start with "//". Returns whether
	/// the insert happened. Every later index shifts by one.
	/// </summary>
	internal static bool InsertAfterOpeningBracket(List<string> cleanedLines, string lineToInsert, int pos)
	{
		if (pos > 0 && pos + 1 < cleanedLines.Count && !StringHelper.EndsWith(cleanedLines[pos - 1].TrimEnd(), ';') && !StringHelper.StartsWith(cleanedLines[pos - 1].TrimStart(), "//") && StringHelper.StartsWith(cleanedLines[pos + 1].TrimStart(), '{'))
		{
			cleanedLines.Insert(pos + 2, lineToInsert);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Drops the trailing ';' from "};" when the line is just "};" or when that '}' has no matching
	/// '{' on the same line. Example: "x = new T { };" is unchanged because its braces match on the
	/// line.
	/// </summary>
	internal static void RemoveSemicolonAfterClosingBrace(ref string line, out bool removedSemicolon)
	{
		removedSemicolon = false;
		if (StringHelper.EndsWith(line.TrimEnd(), "};"))
		{
			if (line.Trim().Length == 2 || NaryTreeNode.FindOpenBracket(line.Trim(), line.Trim().Length - 2, BracketType.Curly) == -1)
			{
				removedSemicolon = true;
				line = line.TrimEnd(';');
			}
		}
	}

	/// <summary>
	/// Removes every variable whose LineIndex is at or after location. It iterates backward so that
	/// RemoveAt does not skip the entry after a removed one.
	/// </summary>
	internal static void RemoveVariablesFromLocation(int location, List<DeclaredVariable> variables)
	{
		for (int i = variables.Count - 1; i >= 0; i--)
		{
			if (variables[i].LineIndex >= location)
			{
				variables.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Counts nested directives from pos+1, with whitespace removed, so "# if" also counts. Any
	/// line starting "#if" adds one and "#endif" subtracts one. Returns the line where the count
	/// reaches 0, or -1 if it never does.
	/// </summary>
	internal static int FindEndIf(List<string> cleanedLines, int pos)
	{
		int conditionalCount = 1;
		for (int i = pos + 1; i < cleanedLines.Count; i++)
		{
			string lineWithoutSpaces = StringHelper.RemoveWhitespace(cleanedLines[i]);
			if (StringHelper.StartsWith(lineWithoutSpaces, "#if"))
			{
				conditionalCount++;
			}
			else if (StringHelper.StartsWith(lineWithoutSpaces, "#endif"))
			{
				conditionalCount--;
				if (conditionalCount == 0)
				{
					return i;
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// Lines of one character or less after trimming are left untouched. A line starting with the
	/// multiline marker has its indentation normalized, loses the marker and sets
	/// isMultilinePreserve. When the marker appears later in the line, the text after it goes to
	/// preservedText and the line is cut before it. Remaining marker text and the continue-code
	/// marker are then removed, with the latter reported through continueCodeAfterComment.
	/// </summary>
	internal static void ProcessPreserveMarkers(ref string line, out string preservedText, out bool isMultilinePreserve, out bool continueCodeAfterComment)
	{
		preservedText = "";
		isMultilinePreserve = false;
		continueCodeAfterComment = false;
		if (line.Trim().Length > 1)
		{
			if (StringHelper.StartsWith(line.TrimStart(), MULTILINE_PRESERVE))
			{
				line = CodeText.NormalizeIndentation(line);
				line = CodeText.GetLeadingWhitespace(line) + line.TrimStart().Substring(MULTILINE_PRESERVE.Length);
				isMultilinePreserve = true;
			}
			else
			{
				int markerLocation = StringHelper.IndexOf(line, MULTILINE_PRESERVE);
				if (markerLocation > -1)
				{
					preservedText = line.Substring(markerLocation).Substring(MULTILINE_PRESERVE.Length);
					line = line.Substring(0, markerLocation).TrimEnd();
				}
			}
			// Removes the marker text without its leading slashes, which catches copies left in
			// the line after the steps above.
			CodeText.ReplaceOutsideQuotes(ref line, MULTILINE_PRESERVE.TrimStart('/'), "", true, false, true);
			if (line.Contains(CONTINUE_CODE_AFTER_COMMENT))
			{
				continueCodeAfterComment = true;
				line = line.Replace(CONTINUE_CODE_AFTER_COMMENT, "");
			}
		}
	}

	/// <summary>
	/// Runs only for #if/#elif lines when the undefined-symbol setting is non-empty; the setting is
	/// split on ';'. If any condition symbol matches, IgnoreConditionalBlock blanks the branch.
	/// allSymbolsMatched is true only when every symbol matched.
	/// </summary>
	internal static void ProcessUndefinedSymbols(string line, List<string> cleanedLines, int pos, out bool allSymbolsMatched)
	{
		allSymbolsMatched = false;
		if (ProjectSettings.UndefinedSymbols.Length == 0)
		{
			return;
		}
		string trimmedLine = line.Trim();
		bool isElif;
		if (StringHelper.StartsWith(trimmedLine, "#elif"))
		{
			isElif = true;
		}
		else
		{
			if (!StringHelper.StartsWith(trimmedLine, "#if"))
			{
				return;
			}
			isElif = false;
		}
		string[] symbols = ProjectSettings.UndefinedSymbols.Split(';');
		bool anyMatched;
		bool allMatched;
		MatchSymbols(trimmedLine, symbols, out anyMatched, out allMatched);
		allSymbolsMatched = anyMatched && allMatched;
		if (anyMatched)
		{
			IgnoreConditionalBlock(isElif, cleanedLines, pos, allSymbolsMatched);
		}
	}

	/// <summary>
	/// Same flow as ProcessUndefinedSymbols, but matching branches are marked for copying instead
	/// of blanked. allSymbolsMatched is never true for an #elif line.
	/// </summary>
	internal static void ProcessCopyWithoutConversionSymbols(string line, List<string> cleanedLines, int pos, out bool allSymbolsMatched)
	{
		allSymbolsMatched = false;
		if (ProjectSettings.CopyWithoutConversionSymbols.Length == 0)
		{
			return;
		}
		string trimmedLine = line.Trim();
		bool isElif;
		if (StringHelper.StartsWith(trimmedLine, "#elif"))
		{
			isElif = true;
		}
		else
		{
			if (!StringHelper.StartsWith(trimmedLine, "#if"))
			{
				return;
			}
			isElif = false;
		}
		string[] symbols = ProjectSettings.CopyWithoutConversionSymbols.Split(';');
		bool anyMatched;
		bool allMatched;
		MatchSymbols(trimmedLine, symbols, out anyMatched, out allMatched);
		allSymbolsMatched = !isElif && anyMatched && allMatched;
		if (anyMatched)
		{
			MarkConditionalBlockForCopy(isElif, cleanedLines, pos, allSymbolsMatched);
		}
	}

	/// <summary>
	/// allMatched starts true only when the condition contains no '='. Any '&amp;' returns at once
	/// with anyMatched false, so "&amp;&amp;" conditions never match. Each piece split on '|' is
	/// trimmed of spaces and '|' and compared exactly with the symbols. Example: "#if A || B" with
	/// symbols {A} gives anyMatched true and allMatched false.
	/// </summary>
	internal static void MatchSymbols(string line, string[] symbols, out bool anyMatched, out bool allMatched)
	{
		anyMatched = false;
		allMatched = StringHelper.IndexOf(line, '=') == -1;
		if (StringHelper.IndexOf(line, '&') > -1)
		{
			return;
		}
		string condition;
		if (StringHelper.StartsWith(line, "#if"))
		{
			condition = line.Substring("#if".Length).Trim();
		}
		else if (StringHelper.StartsWith(line, "#elif"))
		{
			condition = line.Substring("#elif".Length).Trim();
		}
		else
		{
			return;
		}
		foreach (string part in CodeText.SplitOutsideQuotes(condition, '|'))
		{
			string symbol = part.Trim().Trim('|').Trim();
			bool found = false;
			for (int i = 0; i < symbols.Length; i++)
			{
				if (symbol == symbols[i])
				{
					anyMatched = true;
					found = true;
					break;
				}
			}
			if (!found)
			{
				allMatched = false;
				// Once a miss follows a hit the outcome is fixed, so the loop returns early.
				if (anyMatched)
				{
					return;
				}
			}
		}
	}

	/// <summary>
	/// Only when the line starts, after indentation, with the copy marker: every occurrence of the
	/// marker is removed and the trailing comment is moved into comment. Otherwise line and comment
	/// are left as they were.
	/// </summary>
	internal static void RemoveCopyWithoutConversionMarker(ref string line, ref string comment)
	{
		if (StringHelper.StartsWith(line.TrimStart(), "//DorbevoCopyWithoutConversion"))
		{
			line = line.Replace("//DorbevoCopyWithoutConversion", "");
			NodeConverter.RemoveComment(ref line, out comment);
		}
	}

	/// <summary>
	/// Blanks the branch that follows the directive at pos; the directive line itself is not
	/// touched here. With an #elif after it, the lines before the #elif are blanked. If pos was an
	/// #if whose symbols all matched, that #elif becomes "#if" so the next branch stands as its own
	/// block. Nothing happens if FindEndIf finds no closing #endif.
	/// </summary>
	private static void IgnoreConditionalBlock(bool isElif, List<string> cleanedLines, int pos, bool allSymbolsMatched)
	{
		int endIfLocation = FindEndIf(cleanedLines, pos);
		if (endIfLocation == -1)
		{
			return;
		}
		int elseLocation;
		int elifLocation;
		if (NodeConverter.FindConditionalBranch(cleanedLines, pos + 1, out elseLocation, out elifLocation))
		{
			if (elifLocation > -1)
			{
				if (!isElif && allSymbolsMatched)
				{
					cleanedLines[elifLocation] = cleanedLines[elifLocation].Replace("#elif", "#if");
				}
				for (int i = pos + 1; i < elifLocation; i++)
				{
					cleanedLines[i] = "ignore";
				}
				return;
			}
			// For an #if whose symbols all matched, the #else and #endif lines are also blanked,
			// so the else body stays as plain code.
			if (!isElif && allSymbolsMatched)
			{
				cleanedLines[endIfLocation] = "ignore";
				cleanedLines[elseLocation] = "ignore";
			}
			for (int i = pos + 1; i < elseLocation; i++)
			{
				cleanedLines[i] = "ignore";
			}
			return;
		}
		if (!isElif && allSymbolsMatched)
		{
			cleanedLines[endIfLocation] = "ignore";
		}
		for (int i = pos + 1; i < endIfLocation; i++)
		{
			cleanedLines[i] = "ignore";
		}
	}

	/// <summary>
	/// Prefixes each line of the branch after pos with "//DorbevoCopyWithoutConversion", with its
	/// indentation normalized. Everything from the following #elif or #else through #endif becomes
	/// "ignore". For an #elif the #endif is kept, since it still closes the surrounding chain.
	/// Without another branch, #endif is blanked only for an #if whose symbols all matched.
	/// </summary>
	private static void MarkConditionalBlockForCopy(bool isElif, List<string> cleanedLines, int pos, bool allSymbolsMatched)
	{
		int endIfLocation = FindEndIf(cleanedLines, pos);
		if (endIfLocation == -1)
		{
			return;
		}
		int elseLocation;
		int elifLocation;
		if (NodeConverter.FindConditionalBranch(cleanedLines, pos + 1, out elseLocation, out elifLocation))
		{
			if (elifLocation > -1)
			{
				int lastIgnoredLocation = isElif ? endIfLocation - 1 : endIfLocation;
				for (int i = elifLocation; i <= lastIgnoredLocation; i++)
				{
					cleanedLines[i] = "ignore";
				}
				for (int i = pos + 1; i < elifLocation; i++)
				{
					cleanedLines[i] = "//DorbevoCopyWithoutConversion" + CodeText.NormalizeIndentation(cleanedLines[i]);
				}
				return;
			}
			int lastIgnoredElseLocation = isElif ? endIfLocation - 1 : endIfLocation;
			for (int i = elseLocation; i <= lastIgnoredElseLocation; i++)
			{
				cleanedLines[i] = "ignore";
			}
			for (int i = pos + 1; i < elseLocation; i++)
			{
				cleanedLines[i] = "//DorbevoCopyWithoutConversion" + CodeText.NormalizeIndentation(cleanedLines[i]);
			}
			return;
		}
		if (!isElif && allSymbolsMatched)
		{
			cleanedLines[endIfLocation] = "ignore";
		}
		for (int i = pos + 1; i < endIfLocation; i++)
		{
			cleanedLines[i] = "//DorbevoCopyWithoutConversion" + CodeText.NormalizeIndentation(cleanedLines[i]);
		}
	}

	internal static void NormalizeSpacing(ref string line, List<string> cleanedLines, ref int pos)
	{
		if (StringHelper.IndexOf(line, '=') > -1)
		{
			// " =new " is rewritten first, so the second rewrite does not add a second space.
			// Example: "x=new T()" becomes "x = new T()".
			CodeText.ReplaceOutsideQuotes(ref line, " =new ", " = new ", true, false, true);
			CodeText.ReplaceOutsideQuotes(ref line, "=new ", " = new ", true, false, true);
		}
		if (StringHelper.IndexOf(line, '(') > -1)
		{
			// "return(x)" becomes "return (x)" and "throw(e)" becomes "throw (e)" by inserting a
			// space at the first '('.
			if (StringHelper.StartsWith(line.TrimStart(), "return(") || StringHelper.StartsWith(line.TrimStart(), "throw("))
			{
				int parenthesesLocation = StringHelper.IndexOf(line, '(');
				line = line.Insert(parenthesesLocation, " ");
			}
		}
		CodeText.ReplaceOutsideQuotes(ref line, "< =", "<=", true, false, true);
		CodeText.ReplaceOutsideQuotes(ref line, "> =", ">=", true, false, true);
		CodeText.ReplaceOutsideQuotes(ref line, ") (", ")(", true, false, true);
		CodeText.ReplaceOutsideQuotes(ref line, "( ", "(", true, false, true);
		CodeText.ReplaceOutsideQuotes(ref line, " )", ")", true, false, true);
		CodeText.ReplaceOutsideQuotes(ref line, "] [", "][", true, false, true);
		CodeText.ReplaceOutsideQuotes(ref line, "[ ", "[", true, false, true);
		CodeText.ReplaceOutsideQuotes(ref line, " ]", "]", true, false, true);
		CodeText.ReplaceOutsideQuotes(ref line, ", ]", ",]", true, false, true);
		CodeText.ReplaceOutsideQuotes(ref line, "[ ]", "[]", true, false, true);
		CodeText.ReplaceOutsideQuotes(ref line, ") [", ")[", true, false, true);
		CodeText.ReplaceOutsideQuotes(ref line, " ,", ",", true, false, true);
		CodeText.ReplaceOutsideQuotes(ref line, ",}", "}", true, false, true);
		CodeText.ReplaceOutsideQuotes(ref line, ", }", "}", true, false, true);
		CodeText.ReplaceOutsideQuotes(ref line, "+ =", "+=", true, false, true);
		CodeText.ReplaceOutsideQuotes(ref line, "- =", "-=", true, false, true);
		// Splitting "++=" and "--=" keeps the "+=" and "-=" search below from finding the operator
		// inside an increment.
		CodeText.ReplaceOutsideQuotes(ref line, "++=", "++ =", true, false, true);
		CodeText.ReplaceOutsideQuotes(ref line, "--=", "-- =", true, false, true);
		// Takes the first operator found, in the order "+=", "-=", "*=", "/=". If the text before
		// it contains an '=' with the same operand on both sides, the duplicated "x =" is dropped.
		// Example: "x = x += 1" becomes "x += 1".
		int compoundOperatorLocation = StringHelper.IndexOf(line, "+=");
		if (compoundOperatorLocation == -1)
		{
			compoundOperatorLocation = StringHelper.IndexOf(line, "-=");
		}
		if (compoundOperatorLocation == -1)
		{
			compoundOperatorLocation = StringHelper.IndexOf(line, "*=");
		}
		if (compoundOperatorLocation == -1)
		{
			compoundOperatorLocation = StringHelper.IndexOf(line, "/=");
		}
		if (compoundOperatorLocation > -1)
		{
			string textBeforeOperator = line.Substring(0, compoundOperatorLocation);
			int equalsLocation = StringHelper.IndexOf(textBeforeOperator, '=');
			if (equalsLocation > -1 && equalsLocation + 1 < line.Length)
			{
				string leftSide = textBeforeOperator.Substring(0, equalsLocation).Trim();
				string rightSide = textBeforeOperator.Substring(equalsLocation + 1).Trim();
				if (leftSide == rightSide)
				{
					line = CodeText.GetLeadingWhitespace(line) + leftSide + " " + line.Substring(compoundOperatorLocation);
				}
			}
		}
		// In C++ and Java, a '0' is added after a digit's '.' when what follows is neither a digit
		// nor an identifier start. A lone 'f' suffix counts as "neither". Examples: "x = 1.;"
		// becomes "x = 1.0;" and "2.f" becomes "2.0f". dotLocation is the index of the digit, not
		// of the dot, and a "1." at the very end of the line is left as is.
		if (ConverterOptions.CurrentLanguage == LanguageKind.CPlusCode || ConverterOptions.CurrentLanguage == LanguageKind.JavaCode)
		{
			foreach (char digit in digitList)
			{
				int dotLocation = -1;
				while ((dotLocation = CodeText.IndexOfOutsideQuotes(line, digit + ".", dotLocation + 1, true, true)) > -1)
				{
					if (dotLocation + 2 == line.Length)
					{
						break;
					}
					char charAfterDot = line[dotLocation + 2];
					if (charAfterDot == 'f' || charAfterDot == 'F')
					{
						if (dotLocation + 3 == line.Length || (!char.IsDigit(line[dotLocation + 3]) && !Identifiers.IsIdentifierStart(line[dotLocation + 3])))
						{
							line = line.Insert(dotLocation + 2, "0");
						}
					}
					else if (!char.IsDigit(charAfterDot) && !Identifiers.IsIdentifierStart(charAfterDot))
					{
						line = line.Insert(dotLocation + 2, "0");
					}
				}
			}
		}
		// Removes the space before a final ';', as in "x = 1 ;" to "x = 1;", unless the line is
		// only ";".
		if (StringHelper.EndsWith(line, " ;") && line.Trim() != ";")
		{
			line = line.TrimEnd(';').TrimEnd() + ";";
		}
		// A '>' or ']' followed directly by an identifier start gets a space after it. Examples:
		// "List<int>x" becomes "List<int> x" and "int[]x" becomes "int[] x". The search resumes
		// one place further each time, so each character is checked once.
		int angleLocation = -1;
		while ((angleLocation = CodeText.IndexOfOutsideQuotes(line, '>', angleLocation + 1)) > -1)
		{
			if (angleLocation + 1 < line.Length && Identifiers.IsIdentifierStart(line[angleLocation + 1]))
			{
				line = line.Insert(angleLocation + 1, " ");
			}
		}
		int squareLocation = -1;
		while ((squareLocation = CodeText.IndexOfOutsideQuotes(line, ']', squareLocation + 1)) > -1)
		{
			if (squareLocation + 1 < line.Length && Identifiers.IsIdentifierStart(line[squareLocation + 1]))
			{
				line = line.Insert(squareLocation + 1, " ");
			}
		}
	}

	/// <summary>
	/// If the character before equalsLocation is '!', the "== 0" hit is rewritten to "&gt;" through
	/// ReplaceRange and that '!' is removed. equalsLocation and startSearchAtLocation drop by one
	/// for each removed character, and a doubled space left before equalsLocation is collapsed.
	/// Without the '!', a following "== false" turns the whole span into "&gt; 0", for example "x
	/// == 0 == false" to "x &gt; 0". A following "== true" turns it into "== 0".
	/// </summary>
	internal static void CompareToZeroOptimizations(ref string partOne, ref int equalsLocation, ref int startSearchAtLocation)
	{
		int indexOfCompareToZero = StringHelper.IndexOf(partOne, "== 0", startSearchAtLocation);
		if (equalsLocation > 0 && CodeText.PreviousNonSpaceChar(partOne, equalsLocation - 1) == '!')
		{
			CodeText.ReplaceRange(ref partOne, indexOfCompareToZero, 2, ">");
			int indexOfNotOperation = StringHelper.LastIndexOf(partOne, '!', equalsLocation - 1);
			partOne = partOne.Remove(indexOfNotOperation, 1);
			equalsLocation = equalsLocation - 1;
			startSearchAtLocation = startSearchAtLocation - 1;
			if (StringHelper.EndsWith(partOne.Substring(0, equalsLocation), "  "))
			{
				partOne = partOne.Remove(equalsLocation - 1, 1);
				equalsLocation = equalsLocation - 1;
				startSearchAtLocation = startSearchAtLocation - 1;
			}
			return;
		}
		int indexAfterZero = indexOfCompareToZero + "== 0".Length;
		if (StringHelper.StartsWith(partOne.Substring(indexAfterZero).TrimStart(), "== false"))
		{
			int indexOfFalse = StringHelper.IndexOf(partOne, "false", indexAfterZero) + "false".Length;
			CodeText.ReplaceRange(ref partOne, indexOfCompareToZero, indexOfFalse - indexOfCompareToZero, "> 0");
			return;
		}
		if (StringHelper.StartsWith(partOne.Substring(indexAfterZero).TrimStart(), "== true"))
		{
			int indexOfTrue = StringHelper.IndexOf(partOne, "true", indexAfterZero) + "true".Length;
			CodeText.ReplaceRange(ref partOne, indexOfCompareToZero, indexOfTrue - indexOfCompareToZero, "== 0");
		}
	}

	/// <summary>
	/// True when the variable is preceded by '(' and followed at fromEndOfVar by a single '=' (not
	/// "=="). The enclosing '(' must have a matching ')', and the line must not start with if. When
	/// the first test passes but a later one fails, the out locations keep the positions found even
	/// though false is returned.
	/// </summary>
	internal static bool IsCharCast(string line, int varLocation, int fromEndOfVar, out int leftParenthesesLocation, out int rightParenthesesLocation)
	{
		if (varLocation > 0 && CodeText.PreviousNonSpaceChar(line, varLocation - 1) == '(' && fromEndOfVar < line.Length && CodeText.NextNonSpaceChar(line, fromEndOfVar) == '=' && !StringHelper.StartsWith(line.Substring(fromEndOfVar).TrimStart(), "=="))
		{
			leftParenthesesLocation = StringHelper.LastIndexOf(line, '(', varLocation - 1);
			rightParenthesesLocation = NaryTreeNode.FindClosingBracket(line, leftParenthesesLocation, BracketType.Round);
			if (rightParenthesesLocation > -1 && !CodeText.StartsWithWord(line.TrimStart(), Keywords.If, false, true))
			{
				return true;
			}
		}
		else
		{
			leftParenthesesLocation = -1;
			rightParenthesesLocation = -1;
		}
		return false;
	}

	/// <summary>
	/// Removes only the first variable with that name.
	/// </summary>
	internal static void RemoveVariable(string variableName, List<DeclaredVariable> variables)
	{
		for (int i = 0; i < variables.Count; i++)
		{
			if (variables[i].Name == variableName)
			{
				variables.RemoveAt(i);
				return;
			}
		}
	}

	/// <summary>
	/// Decides whether the parenthesized text at openParenthesesLocation is a cast, and if so
	/// returns the type and the operand after it. The ')' must exist with at least one character
	/// after it, and the contents must be non-empty. The character before '(' and the shape of the
	/// contents then filter out calls, generic invocations and grouped expressions. On success
	/// closeParenthesesLocation is set; on every failure it stays -1.
	/// </summary>
	internal static bool TryParseCast(ref string line, int openParenthesesLocation, out int closeParenthesesLocation, out string cast, out string variableName)
	{
		closeParenthesesLocation = -1;
		cast = "";
		variableName = "";
		if (openParenthesesLocation == -1)
		{
			return false;
		}
		int closingLocation = NaryTreeNode.FindClosingBracket(line, openParenthesesLocation, BracketType.Round);
		if (closingLocation == -1)
		{
			return false;
		}
		if (closingLocation + 2 > line.Length)
		{
			return false;
		}
		cast = NaryTreeNode.FindBrackets(line, openParenthesesLocation, closingLocation).Trim();
		if (cast.Length == 0)
		{
			return false;
		}

		bool foundCast = false;
		if (openParenthesesLocation != 0)
		{
			char charInFront = CodeText.PreviousNonSpaceChar(line, openParenthesesLocation - 1);
			// '(', ',', '=' and '?' before the parenthesis set foundCast, which skips the keyword
			// check on the operand. ']' rejects. '>' rejects when it closes an angle group, which
			// marks a generic call. ')' rejects except in C#/Java after a Function or Sub header.
			// A letter rejects unless the word is a keyword or one of the C# query words where,
			// by, equals and group. A digit rejects.
			switch (charInFront)
			{
				case '(':
				case ',':
				case '=':
				case '?':
					foundCast = true;
					break;
				case ']':
					return false;
				case '>':
					{
						int angleLocation = StringHelper.LastIndexOf(line, '>', openParenthesesLocation - 1);
						if (NaryTreeNode.FindOpenAngleBracket(line, angleLocation) > -1)
						{
							return false;
						}
					}
					break;
				case ')':
					if (ConverterOptions.CurrentLanguage == LanguageKind.CSharpCode || ConverterOptions.CurrentLanguage == LanguageKind.JavaCode)
					{
						int previousCloseLocation = StringHelper.LastIndexOf(line, ')', openParenthesesLocation);
						int previousOpenLocation = NaryTreeNode.FindOpenBracket(line, previousCloseLocation, BracketType.Round);
						if (previousOpenLocation > -1)
						{
							string previousWord = Identifiers.LastWord(line.Substring(0, previousOpenLocation));
							if (previousWord != "Function" && previousWord != "Sub")
							{
								return false;
							}
						}
						else
						{
							return false;
						}
					}
					else
					{
						return false;
					}
					break;
				default:
					if (Identifiers.IsLetter(charInFront))
					{
						string previousWord = Identifiers.LastWord(line.Substring(0, openParenthesesLocation));
						if (!KeywordList.IsKeyword(previousWord))
						{
							if (ConverterOptions.CurrentLanguage == LanguageKind.CSharpCode)
							{
								if (previousWord != "where" && previousWord != "by" && previousWord != "equals" && previousWord != "group")
								{
									return false;
								}
							}
							else
							{
								return false;
							}
						}
					}
					else if (char.IsDigit(charInFront))
					{
						return false;
					}
					break;
			}
		}
		// Accepts a single word, or in non-Java code a word with trailing '*' or '&', which are
		// then dropped from cast. A word with a [...] group ending the text, or with generic
		// arguments, is also accepted. Examples: "(int*)p" gives cast "int", while "(a + b)" is
		// rejected because it is more than one word.
		string firstWord = Identifiers.FirstWord(cast);
		string castWithoutSpaces = StringHelper.RemoveWhitespace(cast);
		bool isCast = false;
		if (cast == firstWord)
		{
			isCast = true;
		}
		else
		{
			if (ConverterOptions.CurrentLanguage != LanguageKind.JavaCode && castWithoutSpaces.TrimEnd('*', '&', ' ') == firstWord)
			{
				isCast = true;
				cast = firstWord;
			}
			else if (StringHelper.StartsWith(castWithoutSpaces, firstWord + "["))
			{
				int arrayStart = StringHelper.IndexOf(cast, '[');
				int arrayEnd = NaryTreeNode.FindClosingBracketOnLine(cast, arrayStart, BracketType.Square);
				if (arrayEnd > -1 && arrayEnd == cast.Length - 1)
				{
					isCast = true;
				}
			}
			else if (StringHelper.StartsWith(castWithoutSpaces, firstWord + "<") && NaryTreeNode.FindClosingAngleBracket(castWithoutSpaces, StringHelper.IndexOf(castWithoutSpaces, '<')) > -1)
			{
				isCast = true;
			}
		}

		if (!isCast)
		{
			return false;
		}

		// Joins ") &H" in the whole line, so a VB hex literal directly follows the cast. The ')'
		// index is unchanged by this.
		CodeText.ReplaceOutsideQuotes(ref line, ") &H", ")&H", true, true, false);
		char charAfter = CodeText.NextNonSpaceChar(line, closingLocation + 1);

		// A cast followed by ".5" gets a leading zero, so "(double).5" becomes "(double)0.5".
		if (charAfter == '.')
		{
			int dotLocation = StringHelper.IndexOf(line, '.', closingLocation);
			if (char.IsDigit(line[dotLocation + 1]))
			{
				line = line.Insert(dotLocation, "0");
			}
		}
		else if (charAfter == '-')
		{
			// "->" or "::" after the ')' means member or scope access, so the parenthesis is not
			// taken as a cast.
			int dashLocation = StringHelper.IndexOf(line, '-', closingLocation + 1);
			if (StringHelper.StartsWith(line.Substring(dashLocation), "->"))
			{
				return false;
			}
		}
		else if (charAfter == ':')
		{
			int colonLocation = StringHelper.IndexOf(line, ':', closingLocation + 1);
			if (StringHelper.StartsWith(line.Substring(colonLocation), "::"))
			{
				return false;
			}
		}
		variableName = NodeConverter.GetOperandAfter(line, closingLocation, OperandOptions.None);
		if (variableName.Length == 0)
		{
			return false;
		}

		if (StringHelper.StartsWith(variableName, " -"))
		{
			return false;
		}
		// When the preceding character did not confirm the cast, an operand starting with "Where",
		// or with any keyword other than new, null, base or this, rejects it.
		if (!foundCast)
		{
			string variableFirstWord = Identifiers.FirstWord(variableName);
			if (variableFirstWord == "Where")
			{
				return false;
			}
			if (KeywordList.IsKeyword(variableFirstWord) && variableFirstWord != "new" && variableFirstWord != "null" && variableFirstWord != "base" && variableFirstWord != "this")
			{
				return false;
			}
		}
		closeParenthesesLocation = closingLocation;
		return true;
	}

	/// <summary>
	/// Checks whether the value starting at startLocation is assigned. Three shapes are recognized:
	/// "x = value", "x = c ? value" and "x = c ? a : value". It walks back through the operands
	/// with GetOperandBefore to a plain '=' and returns the operand before it in variableName.
	/// </summary>
	internal static bool IsAssignment(string line, int startLocation, out string variableName)
	{
		variableName = "";
		if (startLocation == 0)
		{
			return false;
		}
		char charInFrontOfVar = CodeText.PreviousNonSpaceChar(line, startLocation - 1);
		if (charInFrontOfVar == '=')
		{
			int equalsLocation = StringHelper.LastIndexOf(line, '=', startLocation - 1);
			//== or !=
			if (equalsLocation > 0 && line[equalsLocation - 1] != '=' && line[equalsLocation - 1] != '!' && line[equalsLocation - 1] != '<' && line[equalsLocation - 1] != '>')
			{
				string valFromEquals = NodeConverter.GetOperandBefore(line, equalsLocation, OperandOptions.None).Trim();
				if (valFromEquals.Length > 0)
				{
					variableName = valFromEquals;
					return true;
				}
			}
		}
		else if (charInFrontOfVar == '?')
		{
			int questionMarkLocation = StringHelper.LastIndexOf(line, '?', startLocation - 1);
			string valueFromQuestion = NodeConverter.GetOperandBefore(line, questionMarkLocation, OperandOptions.None);
			if (valueFromQuestion.Length > 0)
			{
				// LastIndexOf of the operand text finds where that operand starts, so the
				// character before it can be checked for the next operator in the chain.
				int endOfPreviousValueLocation = StringHelper.LastIndexOf(line, valueFromQuestion, questionMarkLocation - 1);
				if (CodeText.PreviousNonSpaceChar(line, endOfPreviousValueLocation - 1) == '=')
				{
					int equalsLocation = StringHelper.LastIndexOf(line, '=', endOfPreviousValueLocation - 1);
					//== or !=
					if (equalsLocation > 0 && line[equalsLocation - 1] != '=' && line[equalsLocation - 1] != '!' && line[equalsLocation - 1] != '<' && line[equalsLocation - 1] != '>')
					{
						string valFromEquals = NodeConverter.GetOperandBefore(line, equalsLocation, OperandOptions.None).Trim();
						if (valFromEquals.Length > 0)
						{
							variableName = valFromEquals;
							return true;
						}
					}
				}
			}
		}
		else if (charInFrontOfVar == ':')
		{
			int colonLocation = StringHelper.LastIndexOf(line, ':', startLocation - 1);
			string valueFromColon = NodeConverter.GetOperandBefore(line, colonLocation, OperandOptions.None);
			if (valueFromColon.Length > 0)
			{
				int endOfPreviousVariableLocation = StringHelper.LastIndexOf(line, valueFromColon, colonLocation - 1);
				if (CodeText.PreviousNonSpaceChar(line, endOfPreviousVariableLocation - 1) == '?')
				{
					int previousQuestionMarkLocation = StringHelper.LastIndexOf(line, '?', endOfPreviousVariableLocation - 1);
					string valueFromPreviousQuestion = NodeConverter.GetOperandBefore(line, previousQuestionMarkLocation, OperandOptions.None);
					if (valueFromPreviousQuestion.Length > 0)
					{
						int endOfPreviousValueOfQuestionMarkLocation = StringHelper.LastIndexOf(line, valueFromPreviousQuestion, previousQuestionMarkLocation - 1);
						if (CodeText.PreviousNonSpaceChar(line, endOfPreviousValueOfQuestionMarkLocation - 1) == '=')
						{
							int equalsLocation = StringHelper.LastIndexOf(line, '=', endOfPreviousValueOfQuestionMarkLocation - 1);
							//== or !=
							if (equalsLocation > 0 && line[equalsLocation - 1] != '=' && line[equalsLocation - 1] != '!' && line[equalsLocation - 1] != '<' && line[equalsLocation - 1] != '>')
							{
								string valFromEquals = NodeConverter.GetOperandBefore(line, equalsLocation, OperandOptions.None).Trim();
								if (valFromEquals.Length > 0)
								{
									variableName = valFromEquals;
									return true;
								}
							}
						}
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Adds braces around the unbraced body of the control statement at pos. It walks the header
	/// lines that follow and pushes each nested header (if, do, try, other) onto blockStack. The
	/// walk ends at the single statement ending ';' or at a braced block. Then "{" and "}" are
	/// inserted, or for a do, "} " is prefixed onto the "while (...);" line. Nested if and else
	/// branches are handled recursively, and every insertion shifts later indices.
	/// </summary>
	internal static void AddMissingBraces(List<string> cleanedLines, int pos)
	{
		System.Collections.Generic.Stack<string> blockStack = new System.Collections.Generic.Stack<string>();
		bool foundEnd = false;
		bool foundTryCatchEnd = false;
		int location = pos;
		bool isDoWhile = CodeText.StartsWithWord(cleanedLines[pos].TrimStart(), "do", false, true);
		while ((location = NodeConverter.FindNextCodeLine(cleanedLines, location + 1)) > -1)
		{
			string nextLine = cleanedLines[location].Trim();
			// A '{' line jumps to its matching close. If no header is pending, the statement at
			// pos already has braces, so foundTryCatchEnd stops any wrapping. A braced do whose
			// "}" is followed by a separate while line has that line merged into "} while(...)",
			// keeping the comment.
			if (StringHelper.StartsWith(nextLine, '{'))
			{
				location = FindCurlyBracketStatementEnd(cleanedLines, location);
				if (location == -1)
				{
					return;
				}
				if (blockStack.Count == 0)
				{
					foundTryCatchEnd = true;
					if (isDoWhile && !StringHelper.StartsWith(StringHelper.RemoveWhitespace(cleanedLines[location]), "}while("))
					{
						int nextLineLocation = NodeConverter.FindNextCodeLine(cleanedLines, location + 1);
						if (nextLineLocation > -1 && CodeText.StartsWithWord(cleanedLines[nextLineLocation].TrimStart(), "while", false, true))
						{
							string closingLine = cleanedLines[location].TrimEnd();
							string comment;
							NodeConverter.RemoveComment(ref closingLine, out comment);
							cleanedLines[location] = closingLine + " " + cleanedLines[nextLineLocation].Trim() + (comment.Length > 0 ? " //" + comment : "");
							cleanedLines[nextLineLocation] = "ignore";
						}
					}
					break;
				}
				string peekValue = blockStack.Count > 0 ? blockStack.Peek() : "";
				// After a try block, a following catch or finally line continues the scan from
				// that line. Running out of lines counts as the end of the body.
				if (peekValue == "try")
				{
					int locationCatchOrFinally = NodeConverter.FindNextCodeLine(cleanedLines, location + 1);
					if (locationCatchOrFinally == -1)
					{
						foundEnd = true;
						break;
					}
					if (!CodeText.StartsWithWord(cleanedLines[locationCatchOrFinally].TrimStart(), "catch", false, true) && !CodeText.StartsWithWord(cleanedLines[locationCatchOrFinally].TrimStart(), "finally", false, true))
					{
						break;
					}
					location = locationCatchOrFinally;
					continue;
				}
				else if (peekValue != "do" && StringHelper.StartsWith(StringHelper.RemoveWhitespace(cleanedLines[location]), "}while("))
				{
					string leadingWhiteSpace = CodeText.GetLeadingWhitespace(cleanedLines[location]);
					cleanedLines.Insert(location + 1, leadingWhiteSpace + cleanedLines[location].TrimStart().TrimStart('}', ' '));
					cleanedLines[location] = leadingWhiteSpace + "}";
					break;
				}
				break;
			}
			string comment2;
			NodeConverter.RemoveComment(ref nextLine, out comment2);
			// A ';' statement is the direct body only when no nested header is pending. Otherwise
			// the loop stops and the stack unwinding below extends location past the nested
			// statement's while or else parts.
			if (StringHelper.EndsWith(nextLine, ';'))
			{
				if (blockStack.Count != 0)
				{
					break;
				}
				foundEnd = true;
				break;
			}
			// A nested if is pushed and braced by a recursive call first. The next
			// FindNextCodeLine then lands on the inserted "{", which jumps to its end.
			if (CodeText.StartsWithWord(nextLine, "if", false, true))
			{
				blockStack.Push("if");
				AddMissingBraces(cleanedLines, location);
			}
			else if (nextLine == "do")
			{
				blockStack.Push("do");
			}
			else if (ConverterOptions.CurrentLanguage == LanguageKind.JavaCode)
			{
				if (CodeText.StartsWithWord(nextLine, "try", false, true))
				{
					blockStack.Push("try");
				}
				else
				{
					blockStack.Push("other");
				}
			}
			else if (nextLine == "try")
			{
				blockStack.Push("try");
			}
			else
			{
				blockStack.Push("other");
			}
		}
		if (!foundEnd && !foundTryCatchEnd)
		{
			// Unwinds the pending headers from the innermost outward. A do takes a following
			// "while ...;" line into its body. An if looks for an else, braces it recursively and
			// moves location to the else's closing brace. An "else if" pushes another "if" so its
			// own else is checked too. When every header is unwound, the body end is known.
			while (blockStack.Count > 0)
			{
				string topBlock = blockStack.Pop();
				if (topBlock == "do")
				{
					int nextLine = NodeConverter.FindNextCodeLine(cleanedLines, location + 1);
					if (nextLine == -1)
					{
						foundEnd = true;
						break;
					}
					string trimmedLine = cleanedLines[nextLine].Trim();
					string comment;
					NodeConverter.RemoveComment(ref trimmedLine, out comment);
					if (CodeText.StartsWithWord(trimmedLine, "while", false, true) && StringHelper.EndsWith(trimmedLine, ';'))
					{
						location = nextLine;
					}
				}
				else if (topBlock == "if")
				{
					int nextLine = NodeConverter.FindNextCodeLine(cleanedLines, location + 1);
					if (nextLine == -1)
					{
						foundEnd = true;
						break;
					}
					if (CodeText.StartsWithWord(cleanedLines[nextLine].TrimStart(), "else", false, true))
					{
						AddMissingBraces(cleanedLines, nextLine);
						int nextLineAfterElse = NodeConverter.FindNextCodeLine(cleanedLines, nextLine + 1);
						if (nextLineAfterElse > -1 && StringHelper.StartsWith(cleanedLines[nextLineAfterElse].TrimStart(), '{'))
						{
							location = FindCurlyBracketStatementEnd(cleanedLines, nextLineAfterElse);
							if (location == -1)
							{
								return;
							}
							if (CodeText.StartsWithWord(cleanedLines[nextLine].TrimStart(), "else if", false, true))
							{
								blockStack.Push("if");
							}
						}
						else
						{
							return;
						}
					}
				}
			}
			if (blockStack.Count == 0)
			{
				foundEnd = true;
			}
		}
		// The "}" is inserted after location before the "{" is inserted at pos+1, so the first
		// insertion does not shift the index used by the second.
		if (foundEnd)
		{
			string leadingWhiteSpace = CodeText.GetLeadingWhitespace(cleanedLines[pos]);
			if (isDoWhile)
			{
				int whileLocation = NodeConverter.FindNextCodeLine(cleanedLines, location + 1);
				if (whileLocation > -1)
				{
					string whileLine = cleanedLines[whileLocation];
					string comment;
					NodeConverter.RemoveComment(ref whileLine, out comment);
					if (CodeText.StartsWithWord(whileLine.TrimStart(), "while", false, true) && StringHelper.EndsWith(whileLine.TrimEnd(), ';'))
					{
						whileLine = CodeText.GetLeadingWhitespace(whileLine) + "} " + whileLine.TrimStart();
						cleanedLines[whileLocation] = whileLine + (comment.Length > 0 ? " //" + comment : "");
					}
				}
			}
			else
			{
				cleanedLines.Insert(location + 1, leadingWhiteSpace + "}");
			}
			cleanedLines.Insert(pos + 1, leadingWhiteSpace + "{");
		}
		// For an if at pos, follows the chain after its closing brace. Each "else if" is braced
		// and becomes the new pos for another pass. A plain "else" is braced and ends the loop.
		if (CodeText.StartsWithWord(cleanedLines[pos].TrimStart(), "if", false, true))
		{
			bool foundElseOrElseIf;
			do
			{
				foundElseOrElseIf = false;
				int curLnPos = NodeConverter.FindNextCodeLine(cleanedLines, pos + 1);
				if (curLnPos > -1 && StringHelper.StartsWith(cleanedLines[curLnPos].TrimStart(), '{'))
				{
					int endIfLocation = FindCurlyBracketStatementEnd(cleanedLines, curLnPos);
					if (endIfLocation > -1)
					{
						int nextValidLocation = NodeConverter.FindNextCodeLine(cleanedLines, endIfLocation + 1);
						if (nextValidLocation > -1)
						{
							string nextValidLine = cleanedLines[nextValidLocation].TrimStart();
							if (CodeText.StartsWithWord(nextValidLine, "else if", false, true))
							{
								AddMissingBraces(cleanedLines, nextValidLocation);
								pos = nextValidLocation;
								foundElseOrElseIf = true;
							}
							else if (CodeText.StartsWithWord(nextValidLine, "else", false, true))
							{
								AddMissingBraces(cleanedLines, nextValidLocation);
							}
						}
					}
				}
			}
			while (foundElseOrElseIf);
		}
	}

	/// <summary>
	/// Digits that NormalizeSpacing pairs with '.' to find number literals outside quotes.
	/// </summary>
	private static readonly System.Collections.Generic.List<char> digitList = new System.Collections.Generic.List<char>() { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
}
