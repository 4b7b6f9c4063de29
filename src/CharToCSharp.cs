/*
 * Helpers for a line-based source converter that holds a file as a List<string> and rewrites it in
 * place. Most block helpers walk forward from an index with a fresh BlockEndCheck, and they share
 * one loop shape. Each line is trimmed, and empty lines and CommonCode.BlockEnd marker lines are
 * skipped. Trailing comments are removed with StripSuperfluousEnds, and the walk stops when Check
 * reports the end or when the first code line is a lone unbraced statement. Consumed lines become
 * the "ignore" placeholder, are commented out, or are copied to a caller's list. Other members
 * parse single lines (assignments, casts, for headers, type names) or normalize spacing. The two
 * marker constants are written by ContinueCodeAfterComment and removed again by
 * ExtractPreserveMarkers, so that pair must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

static class CharToCSharp
{
	internal const string ContCode = "//Vantor continue code after comment";
	/// <summary>
	/// Marker that ExtractPreserveMarkers looks for at the start of a line or part way through it;
	/// it is stripped out and any code after it is returned separately.
	/// </summary>
	internal const string MultilinePreserveCode = "//Vantor multiline preserve";

	internal static void ContinueCodeAfterComment(List<string> text)
	{
		for (int count = 0; count < text.Count; count++)
		{
			if (CharMethods.StringStartsWith(text[count].TrimStart(), "//"))
				continue;

			int slashSlash = -1;
			while (slashSlash + 1 < text[count].Length && text[count].TrimEnd().Length > 0 && (slashSlash = StringMethods.IndexOfOutsideStrings(text[count].TrimEnd(), "*/", slashSlash + 1, false, true, false)) > -1)
			{
				if (slashSlash >= text[count].TrimEnd().Length - 2)
					continue;
				if (text[count][slashSlash + 2] == '/')
					continue;

				int slash = CharMethods.LastIndexOfOrdinal(text[count], "/*", slashSlash);
				if (slash > 0 && text[count].Substring(0, slash).Trim().Length > 0)
				{
					text[count] = text[count].Substring(0, slash) + text[count].Substring(slashSlash + 2);
					continue;
				}

				text.Insert(count + 1, text[count].Substring(slashSlash + 2));
				// Preserve keeps the comment exactly as written. Other modes tag it with ContCode
				// so later stages know code continued after it.
				if (App.CommentHandling == CommentHandlingOption.Preserve)
					text[count] = text[count].Substring(0, slashSlash + 2);
				else
					text[count] = text[count].Substring(0, slashSlash) + ContCode + "*/";
			}
		}
	}

	/// <summary>
	/// Handles a statement starting at line i whose closing brace comes after preprocessor lines.
	/// Following non-directive lines are appended to a copy of text until a '}' closes the joined
	/// text at depth curlyCount. On success, lines i+1..j either collapse into line i or are
	/// commented out, if a non-#define directive interrupted the statement. Collected #define lines
	/// are reinserted before line i, and i is stepped back one. Returns false when no closing brace
	/// is found before the end of fileContents, and leaves the list untouched in that case.
	/// </summary>
	internal static bool MatchedPreprocessorCommand(string text, List<string> fileContents, ref int i, int curlyCount)
	{
		StringBuilder origText = new StringBuilder(text);
		string nextCandidate;
		bool next = false;
		List<string> defines = new List<string>();
		for (int j = i + 1; j < fileContents.Count; j++)
		{
			nextCandidate = fileContents[j].Trim();
			// Comment lines and lines already blanked to "ignore" contribute nothing to the joined
			// statement.
			if (CharMethods.StringStartsWith(nextCandidate, "//"))
				continue;
			if (nextCandidate == "ignore")
				continue;
			if (!CharMethods.StartsWithChar(nextCandidate, '#'))
			{
				string unusedOutVar;
				ConversionLoop.StripSuperfluousEnds(ref nextCandidate, out unusedOutVar);
				origText.Append(" " + nextCandidate); //rebuild the text in case the #else or #endif is seperated by comments
				// Only a line containing '}' can complete the statement, so other lines are just
				// accumulated.
				if (nextCandidate.IndexOf('}') <= -1)
					continue;
				int searchSpot = -1;
				// Each '}' on the line is tried in turn. One that pairs with a '{' earlier on the
				// same line closes an inner construct and is skipped. A '}' at position 0 has no
				// earlier text to pair with, so it skips that test.
				while ((searchSpot = nextCandidate.IndexOf('}', searchSpot + 1)) > -1)
				{
					if (searchSpot != 0)
					{
						if (BracketMethods.FindOpeningBracket(nextCandidate, searchSpot, BracketType.Curly) != -1)
							continue;
					}
					// The accumulated text must close at the caller's curlyCount depth. If not,
					// this '}' belongs to something nested and the next '}' is tried.
					if (BracketMethods.FindClosingBracket(origText.ToString(), curlyCount, BracketType.Curly) == -1)
						continue;
					// When a directive interrupted the statement (next is true), the consumed
					// lines are commented out, except those already "ignore". Otherwise they all
					// become "ignore" because their text now lives in origText on line i.
					for (int k = i + 1; k <= j; k++)
					{
						if (next)
						{
							if (fileContents[k] != "ignore")
								fileContents[k] = "//" + fileContents[k];
						}
						else
							fileContents[k] = "ignore";
					}
					// An interrupted statement is commented out whole on line i. Otherwise line i
					// receives the statement rebuilt across the consumed lines.
					if (next)
						fileContents[i] = "//" + text;
					else
						fileContents[i] = origText.ToString();
					// The #define lines are inserted starting at index i, in the order found,
					// which pushes the rebuilt statement down below them.
					if (defines.Count > 0)
					{
						int insertHere = i;
						foreach (string s in defines)
						{
							fileContents.Insert(insertHere, s);
							insertHere++;
						}
					}
					// Stepping i back lets the caller's loop increment land on index i again. That
					// index now holds the first reinserted #define or the rebuilt statement, so it
					// is reprocessed.
					i -= 1;
					return true;
				}

			}
			else
			{
				// #define lines are lifted out and kept. Any other directive (such as #if or
				// #else) raises a warning and switches the consumed lines to being commented out.
				if (CharMethods.StringStartsWith(nextCandidate, "#define"))
					defines.Add(nextCandidate);
				else
				{
					Warnings.Add(ErrorMessage.StatementInterruptedByPreprocessor);
					next = true;
				}
			}

		}
		return false;
	}

	/// <summary>
	/// Comments out the header text and then the block or single statement after it via
	/// CommentOutBlockLines; text itself is not part of fileContents here.
	/// </summary>
	internal static void CommentOutBlock(ref string text, List<string> fileContents, int i)
	{
		text = ConversionLoop.CommentOut(text);
		CommentOutBlockLines(fileContents, i);
	}

	/// <summary>
	/// Comments out lines from i + 1 through the end of the block. Empty lines and block-end marker
	/// lines in between are commented too, since they fall through to the final assignment. When
	/// the first code line is not brace-related and the checker's BlockOffset is still 0, that line
	/// is handled as a single-statement body: it alone is commented and the walk stops.
	/// </summary>
	internal static void CommentOutBlockLines(List<string> text, int i)
	{
		BlockEndCheck blockEnd = new BlockEndCheck();
		for (int count = i + 1; count < text.Count; count++)
		{
			string candidate = text[count].Trim();
			if (candidate.Length > 0 && !CharMethods.StringStartsWith(candidate, CommonCode.BlockEnd))
			{
				string unusedOutVar;
				ConversionLoop.StripSuperfluousEnds(ref candidate, out unusedOutVar);
				bool endFound;
				if (blockEnd.Check(candidate, out endFound))
				{
					if (endFound)
					{
						text[count] = ConversionLoop.CommentOut(text[count]);
						return;
					}
				}
				else if (blockEnd.BlockOffset == 0)
				{
					text[count] = ConversionLoop.CommentOut(text[count]);
					return;
				}
			}
			text[count] = ConversionLoop.CommentOut(text[count]);
		}
	}

	/// <summary>
	/// Drops the first [...] group and the spaces after it. For example, "[Test] void F()" becomes
	/// "void F()". Callers check that the text starts with '[' before calling.
	/// </summary>
	internal static void RemoveAttributes(ref string text)
	{
		int openBracket = text.IndexOf('[');
		int closeBracket = BracketMethods.FindClosingBracketSimple(text, openBracket, BracketType.Square);
		text = text.Substring(0, openBracket) + text.Substring(closeBracket + 1).TrimStart();
	}

	/// <summary>
	/// Removes a run of adjacent attribute groups and returns their contents merged into one comma
	/// list. Trace: "[A] [B(1)] int x" finds the first close at 2, sees '[' next and moves to the
	/// close at 9. attributes is then "A] [B(1)", which becomes "A, B(1)", and text becomes "int
	/// x". A trailing comma, as in "[A,]", is trimmed from attributes.
	/// </summary>
	internal static void RemoveAttributes(ref string text, out string attributes)
	{
		int openBracket = text.IndexOf('[');
		int closeBracket = BracketMethods.FindClosingBracketSimple(text, openBracket, BracketType.Square);
		while (closeBracket > -1 && StringMethods.NextNonSpaceChar(text, closeBracket + 1) == '[')
			closeBracket = BracketMethods.FindClosingBracketSimple(text, text.IndexOf('[', closeBracket + 1), BracketType.Square);
		attributes = text.Substring(openBracket + 1, closeBracket - openBracket - 1).TrimEnd();
		StringMethods.ReplaceOutsideStrings(ref attributes, "][", ", ", true, false, true);
		StringMethods.ReplaceOutsideStrings(ref attributes, "] [", ", ", true, false, true);
		if (CharMethods.EndsWithChar(attributes, ','))
			attributes = attributes.Substring(0, attributes.Length - 1).TrimEnd();
		text = text.Substring(0, openBracket) + text.Substring(closeBracket + 1).TrimStart();
	}

	/// <summary>
	/// Given the index of a '[' (or -1), returns the index of the ']' of the last of up to
	/// `dimensions` further groups written with no space between them. For "a[1][2][3]", start 1:
	/// dimensions 0 gives 3, dimensions 1 gives 6 and dimensions 5 gives 9, since the scan stops
	/// when no '[' follows. Any unmatched bracket gives -1.
	/// </summary>
	internal static int FindLastSquareBracket(string text, int start, int dimensions)
	{
		if (start == -1)
			return -1;
		int closeBracket = BracketMethods.FindClosingBracket(text, start, BracketType.Square);
		int found = 0;
		bool searching = true;
		while (searching)
		{
			if (closeBracket == -1)
				return -1;
			if (text.Length > closeBracket + 1 && text[closeBracket + 1] == '[')
			{
				if (dimensions == 0)
					searching = false;
				else
				{
					closeBracket = BracketMethods.FindClosingBracket(text, closeBracket + 1, BracketType.Square);
					found++;
					if (found == dimensions)
						searching = false;
				}
			}
			else
				searching = false;
		}
		return closeBracket;
	}

	/// <summary>
	/// Reports whether the statement at line i is followed by a brace block on the next code line.
	/// braceLine is that line's index, or -1. A statement ending in ';' has no block.
	/// </summary>
	internal static bool HasBlock(string text, List<string> fileContents, int i, out int braceLine)
	{
		if (CharMethods.EndsWithChar(text, ';'))
		{
			braceLine = -1;
			return false;
		}
		int next = ConversionLoop.NextNonCommentCodeLine(fileContents, i + 1);
		if (next > -1 && fileContents[next].IndexOf('{') > -1 && CharMethods.StartsWithChar(fileContents[next].TrimStart(), '{'))
		{
			braceLine = next;
			return true;
		}
		braceLine = -1;
		return false;
	}

	/// <summary>
	/// Same test without the out value. It also returns true when the line itself ends with '{', so
	/// both brace styles count. The next-line check runs first.
	/// </summary>
	internal static bool HasBlock(string text, List<string> fileContents, int i)
	{
		if (CharMethods.EndsWithChar(text, ';'))
			return false;
		int next = ConversionLoop.NextNonCommentCodeLine(fileContents, i + 1);
		if (next > -1 && fileContents[next].IndexOf('{') > -1 && CharMethods.StartsWithChar(fileContents[next].TrimStart(), '{'))
			return true;
		if (CharMethods.EndsWithChar(text, '{'))
			return true;
		return false;
	}

	internal static bool StartsWithClosingBrace(string text)
	{
		return CharMethods.StartsWithChar(text, '}');
	}

	/// <summary>
	/// Returns the index of the line where BlockEndCheck first reports the end, starting with line
	/// i itself, or -1 if the list runs out. Block-end marker lines are skipped, except the exact
	/// "temp_closing_brace" marker, which is counted as a plain "}".
	/// </summary>
	internal static int FindBlockEnd(List<string> text, int i)
	{
		BlockEndCheck blockEnd = new BlockEndCheck();
		for (int count = i; count < text.Count; count++)
		{
			string candidate = text[count].Trim();
			if (candidate.Length == 0)
				continue;
			if (CharMethods.StringStartsWith(candidate, CommonCode.BlockEnd))
			{
				if (candidate != CommonCode.BlockEnd + "temp_closing_brace")
					continue;
				candidate = "}";
			}
			string unusedOutVar;
			ConversionLoop.StripSuperfluousEnds(ref candidate, out unusedOutVar);
			bool endFound;
			if (blockEnd.Check(candidate, out endFound) && endFound)
				return count;
		}
		return -1;
	}

	/// <summary>
	/// Collects, as original untrimmed lines, every line from i up to the block end that matches
	/// search. exactMatch compares the whole trimmed line; keywordMatch needs the line to start
	/// with search as a keyword; otherwise search may appear anywhere outside string literals. The
	/// closing line is not tested, because the end check runs first.
	/// </summary>
	internal static void FindLinesInBlock(List<string> text, string search, int i, bool exactMatch, bool keywordMatch, List<string> foundLines)
	{
		BlockEndCheck blockEnd = new BlockEndCheck();
		for (int count = i; count < text.Count; count++)
		{
			string candidate = text[count].Trim();
			if (candidate.Length == 0 || CharMethods.StringStartsWith(candidate, CommonCode.BlockEnd))
				continue;
			// Trailing comments are left on for keyword matching, since only the start of the line
			// matters there.
			if (!keywordMatch)
			{
				string unusedOutVar;
				ConversionLoop.StripSuperfluousEnds(ref candidate, out unusedOutVar);
			}
			// Leading attributes are removed before exact or keyword matching unless the search
			// itself begins with '['. For example, "[Obsolete] void F();" can then match "void
			// F();" exactly.
			if ((exactMatch || keywordMatch) && CharMethods.StartsWithChar(candidate, '[') && !CharMethods.StartsWithChar(search, '['))
				RemoveAttributes(ref candidate);
			bool endFound;
			if (blockEnd.Check(candidate, out endFound) && endFound)
				return;
			if (exactMatch)
			{
				if (candidate == search)
					foundLines.Add(text[count]);
			}
			else if (keywordMatch)
			{
				if (StringMethods.StartsWithKeyword(candidate, search, false, true))
					foundLines.Add(text[count]);
			}
			else if (StringMethods.IndexOfOutsideStrings(candidate, search, 0, false, true, false) > -1)
				foundLines.Add(text[count]);
		}
	}

	/// <summary>
	/// Index-returning twin of FindLinesInBlock with the same matching rules. Its BlockEndCheck is
	/// constructed with 1 instead of the default.
	/// </summary>
	internal static void FindLineIndexesInBlock(List<string> text, string search, int i, bool exactMatch, bool keywordMatch, List<int> foundLines)
	{
		BlockEndCheck blockEnd = new BlockEndCheck(1);
		for (int count = i; count < text.Count; count++)
		{
			string candidate = text[count].Trim();
			if (candidate.Length == 0 || CharMethods.StringStartsWith(candidate, CommonCode.BlockEnd))
				continue;
			if (!keywordMatch)
			{
				string unusedOutVar;
				ConversionLoop.StripSuperfluousEnds(ref candidate, out unusedOutVar);
			}
			if ((exactMatch || keywordMatch) && CharMethods.StartsWithChar(candidate, '[') && !CharMethods.StartsWithChar(search, '['))
				RemoveAttributes(ref candidate);
			bool endFound;
			if (blockEnd.Check(candidate, out endFound) && endFound)
				return;
			if (exactMatch)
			{
				if (candidate == search)
					foundLines.Add(count);
			}
			else if (keywordMatch)
			{
				if (StringMethods.StartsWithKeyword(candidate, search, false, true))
					foundLines.Add(count);
			}
			else if (StringMethods.IndexOfOutsideStrings(candidate, search, 0, false, true, false) > -1)
				foundLines.Add(count);
		}
	}

	/// <summary>
	/// Returns the first line from i whose trimmed text matches search under the same three modes
	/// as FindLinesInBlock. Matching is tested before the end check here, so the block's closing
	/// line can itself match. exclude applies only to keyword matching and rejects lines that also
	/// start with that keyword; for example, search "else" with exclude "else if". With
	/// searchPastBlockEnd set, the scan continues to the end of the list.
	/// </summary>
	internal static bool FindLineInBlock(List<string> text, string search, int i, bool exactMatch, bool keywordMatch, out int foundLine, string exclude, bool searchPastBlockEnd)
	{
		BlockEndCheck blockEnd = new BlockEndCheck();
		for (int count = i; count < text.Count; count++)
		{
			string candidate = text[count].Trim();
			if (candidate.Length == 0 || CharMethods.StringStartsWith(candidate, CommonCode.BlockEnd))
				continue;
			if (!keywordMatch)
			{
				string unusedOutVar;
				ConversionLoop.StripSuperfluousEnds(ref candidate, out unusedOutVar);
			}
			if ((exactMatch || keywordMatch) && CharMethods.StartsWithChar(candidate, '[') && !CharMethods.StartsWithChar(search, '['))
				RemoveAttributes(ref candidate);
			if (exactMatch)
			{
				if (candidate.Length == search.Length && candidate == search)
				{
					foundLine = count;
					return true;
				}
			}
			else if (keywordMatch)
			{
				if (StringMethods.StartsWithKeyword(candidate, search, false, true))
				{
					if (exclude.Length == 0 || !StringMethods.StartsWithKeyword(candidate, exclude, false, true))
					{
						foundLine = count;
						return true;
					}
				}
			}
			else if (StringMethods.IndexOfOutsideStrings(candidate, search, 0, false, true, false) > -1)
			{
				foundLine = count;
				return true;
			}
			bool endFound;
			if (!searchPastBlockEnd && blockEnd.Check(candidate, out endFound) && endFound)
			{
				foundLine = -1;
				return false;
			}
		}
		foundLine = -1;
		return false;
	}

	/// <summary>
	/// Multi-search form: the first line matching any entry in searches wins. It has no exclude,
	/// and unlike the single-search form it removes leading attributes even when a search begins
	/// with '['.
	/// </summary>
	internal static bool FindLineInBlock(List<string> text, string[] searches, int i, bool exactMatch, bool keywordMatch, out int foundLine, bool searchPastBlockEnd)
	{
		BlockEndCheck blockEnd = new BlockEndCheck();
		for (int count = i; count < text.Count; count++)
		{
			string candidate = text[count].Trim();
			if (candidate.Length == 0 || CharMethods.StringStartsWith(candidate, CommonCode.BlockEnd))
				continue;
			if (!keywordMatch)
			{
				string unusedOutVar;
				ConversionLoop.StripSuperfluousEnds(ref candidate, out unusedOutVar);
			}
			if ((exactMatch || keywordMatch) && CharMethods.StartsWithChar(candidate, '['))
				RemoveAttributes(ref candidate);
			if (exactMatch)
			{
				foreach (string search in searches)
				{
					if (candidate.Length == search.Length && candidate == search)
					{
						foundLine = count;
						return true;
					}
				}
			}
			else if (keywordMatch)
			{
				foreach (string search in searches)
				{
					if (StringMethods.StartsWithKeyword(candidate, search, false, true))
					{
						foundLine = count;
						return true;
					}
				}
			}
			else
			{
				foreach (string search in searches)
				{
					if (StringMethods.IndexOfOutsideStrings(candidate, search, 0, false, true, false) > -1)
					{
						foundLine = count;
						return true;
					}
				}
			}
			bool endFound;
			if (!searchPastBlockEnd && blockEnd.Check(candidate, out endFound) && endFound)
			{
				foundLine = -1;
				return false;
			}
		}
		foundLine = -1;
		return false;
	}

	/// <summary>
	/// Like FindLineInBlock, but spaces are removed from the candidate before comparing, so search
	/// must be written without spaces. For example, "intx=1;" matches "int x = 1;". A candidate
	/// shorter than search cannot match, since removing spaces only shortens it. The
	/// first-character test is a cheap rejection that works because the candidate is already
	/// trimmed.
	/// </summary>
	internal static bool FindLineInBlockIgnoringSpaces(List<string> text, string search, int i, bool exactMatch, bool keywordMatch, out int foundLine, string exclude, bool searchPastBlockEnd)
	{
		BlockEndCheck blockEnd = new BlockEndCheck();
		for (int count = i; count < text.Count; count++)
		{
			string candidate = text[count].Trim();
			if (candidate.Length == 0 || CharMethods.StringStartsWith(candidate, CommonCode.BlockEnd))
				continue;
			if (!keywordMatch)
			{
				string unusedOutVar;
				ConversionLoop.StripSuperfluousEnds(ref candidate, out unusedOutVar);
			}
			if ((exactMatch || keywordMatch) && CharMethods.StartsWithChar(candidate, '[') && !CharMethods.StartsWithChar(search, '['))
				RemoveAttributes(ref candidate);
			if (candidate.Length >= search.Length)
			{
				if (exactMatch)
				{
					if (candidate[0] == search[0] && CharMethods.RemoveSpaces(candidate) == search)
					{
						foundLine = count;
						return true;
					}
				}
				else if (keywordMatch)
				{
					if (candidate[0] == search[0] && StringMethods.StartsWithKeyword(CharMethods.RemoveSpaces(candidate), search, true, true))
					{
						if (exclude.Length == 0 || !StringMethods.StartsWithKeyword(CharMethods.RemoveSpaces(candidate), exclude, true, true))
						{
							foundLine = count;
							return true;
						}
					}
				}
				else if (StringMethods.IndexOfOutsideStrings(CharMethods.RemoveSpaces(candidate), search, 0, true, true, false) > -1)
				{
					foundLine = count;
					return true;
				}
			}
			bool endFound;
			if (!searchPastBlockEnd && blockEnd.Check(candidate, out endFound) && endFound)
			{
				foundLine = -1;
				return false;
			}
		}
		foundLine = -1;
		return false;
	}

	/// <summary>
	/// Multi-search, space-ignoring form. Each search string is length-checked and tried in order,
	/// and the first hit returns the line.
	/// </summary>
	internal static bool FindLineInBlockIgnoringSpaces(List<string> text, string[] searches, int i, bool exactMatch, bool keywordMatch, out int foundLine, bool searchPastBlockEnd)
	{
		BlockEndCheck blockEnd = new BlockEndCheck();
		for (int count = i; count < text.Count; count++)
		{
			string candidate = text[count].Trim();
			if (candidate.Length == 0 || CharMethods.StringStartsWith(candidate, CommonCode.BlockEnd))
				continue;
			if (!keywordMatch)
			{
				string unusedOutVar;
				ConversionLoop.StripSuperfluousEnds(ref candidate, out unusedOutVar);
			}
			if ((exactMatch || keywordMatch) && CharMethods.StartsWithChar(candidate, '['))
				RemoveAttributes(ref candidate);
			foreach (string search in searches)
			{
				if (candidate.Length < search.Length)
					continue;
				if (exactMatch)
				{
					if (candidate[0] == search[0] && CharMethods.RemoveSpaces(candidate) == search)
					{
						foundLine = count;
						return true;
					}
				}
				else if (keywordMatch)
				{
					if (candidate[0] == search[0] && StringMethods.StartsWithKeyword(CharMethods.RemoveSpaces(candidate), search, true, true))
					{
						foundLine = count;
						return true;
					}
				}
				else if (StringMethods.IndexOfOutsideStrings(CharMethods.RemoveSpaces(candidate), search, 0, true, true, false) > -1)
				{
					foundLine = count;
					return true;
				}
			}
			bool endFound;
			if (!searchPastBlockEnd && blockEnd.Check(candidate, out endFound) && endFound)
			{
				foundLine = -1;
				return false;
			}
		}
		foundLine = -1;
		return false;
	}

	/// <summary>
	/// Searches the comments stripped from lines, not their code, for search. The search starts at
	/// line i and stops at the block end. After the first line, it also stops at an unbraced
	/// statement at offset 0, so a one-statement body is covered by its header and that statement
	/// only. A hit also has to fall outside string literals when checked from its first occurrence.
	/// </summary>
	internal static bool FindCommentInBlock(List<string> text, string search, int i, out int foundLine)
	{
		BlockEndCheck blockEnd = new BlockEndCheck(2);
		for (int count = i; count < text.Count; count++)
		{
			string candidate = text[count].Trim();
			if (candidate.Length == 0 || CharMethods.StringStartsWith(candidate, CommonCode.BlockEnd))
				continue;
			string comment;
			ConversionLoop.StripSuperfluousEnds(ref candidate, out comment);
			bool endFound;
			// The end test runs before the comment test, so a comment on the closing line is not
			// searched.
			if (blockEnd.Check(candidate, out endFound))
			{
				if (endFound)
					break;
			}
			else if (count > i && blockEnd.BlockOffset == 0)
				break;
			int position = CharMethods.IndexOfOrdinal(comment, search);
			if (position > -1 && StringMethods.IndexOfOutsideStrings(comment.Substring(position), search, 0, false, true, false) > -1)
			{
				foundLine = count;
				return true;
			}
		}
		foundLine = -1;
		return false;
	}

	/// <summary>
	/// Returns the last line of the if / else if / else chain whose header is at line i. The state
	/// machine expects a body (a brace block or one statement). Once the body is done, it accepts a
	/// following "else if(" (spaces ignored) or a bare else; any other line ends the chain at
	/// lastLine. Trace: "if (a)", "x();", "else", "y();" gives bodyDone at 1, isElse at 2 and
	/// returns 3 on the else's single statement.
	/// </summary>
	internal static int FindIfElseChainEnd(List<string> text, int i)
	{
		bool expectBody = true;
		bool inBlock = false;
		bool bodyDone = false;
		bool isElse = false;
		int lastLine = i;
		BlockEndCheck blockEnd = new BlockEndCheck();
		for (int count = i + 1; count < text.Count; count++)
		{
			string candidate = text[count].Trim();
			if (candidate.Length == 0 || CharMethods.StringStartsWith(candidate, CommonCode.BlockEnd))
				continue;
			string unusedOutVar;
			ConversionLoop.StripSuperfluousEnds(ref candidate, out unusedOutVar);
			bool endFound;
			// Check is called on every line, including single statements, so the checker's brace
			// state follows all lines of the chain.
			blockEnd.Check(candidate, out endFound);
			if (inBlock)
			{
				if (endFound)
				{
					inBlock = false;
					if (isElse)
						return count;
					bodyDone = true;
				}
			}
			else if (expectBody || isElse)
			{
				expectBody = false;
				if (candidate == "{" || CharMethods.EndsWithChar(candidate, '{'))
					inBlock = true;
				else
				{
					if (isElse)
						return count;
					bodyDone = true;
				}
			}
			else if (bodyDone)
			{
				// Only an else-if written as a header line with '(' is recognized; "else" must be
				// the whole line to start the final branch.
				if (CharMethods.StringStartsWith(CharMethods.RemoveSpaces(candidate), "elseif("))
					expectBody = true;
				else if (candidate == Keywords.Else)
					isElse = true;
				else
					return lastLine;
			}
			lastLine = count;
		}
		return lastLine;
	}

	internal static int FindEndOfBody(List<string> text, int i)
	{
		bool singleStatement;
		return FindEndOfBody(text, i, out singleStatement);
	}

	/// <summary>
	/// Returns the line that ends the body after header line i: the closing line of a braced body,
	/// or the first code line if it is not brace-related. In that second case singleStatement is
	/// set to true. If the list ends first, the last code line seen is returned.
	/// </summary>
	internal static int FindEndOfBody(List<string> text, int i, out bool singleStatement)
	{
		singleStatement = false;
		BlockEndCheck blockEnd = new BlockEndCheck();
		int lastLine = i;
		bool started = false;
		for (int count = i + 1; count < text.Count; count++)
		{
			string candidate = text[count].Trim();
			if (candidate.Length == 0 || CharMethods.StringStartsWith(candidate, CommonCode.BlockEnd))
				continue;
			string unusedOutVar;
			ConversionLoop.StripSuperfluousEnds(ref candidate, out unusedOutVar);
			bool endFound;
			if (blockEnd.Check(candidate, out endFound))
			{
				if (endFound)
					return count;
			}
			else if (!started)
			{
				singleStatement = true;
				return count;
			}
			started = true;
			lastLine = count;
		}
		return lastLine;
	}

	/// <summary>
	/// Same logic as FindEndOfBody without reporting whether the body was a single statement.
	/// </summary>
	internal static int FindEndOfStatementOrBlock(List<string> text, int i)
	{
		BlockEndCheck blockEnd = new BlockEndCheck();
		int lastLine = i;
		bool started = false;
		for (int count = i + 1; count < text.Count; count++)
		{
			string candidate = text[count].Trim();
			if (candidate.Length == 0 || CharMethods.StringStartsWith(candidate, CommonCode.BlockEnd))
				continue;
			string unusedOutVar;
			ConversionLoop.StripSuperfluousEnds(ref candidate, out unusedOutVar);
			bool endFound;
			if (blockEnd.Check(candidate, out endFound))
			{
				if (endFound)
					return count;
			}
			else if (!started)
				return count;
			started = true;
			lastLine = count;
		}
		return lastLine;
	}

	/// <summary>
	/// Blanks the header text and, through LeaveEmptyBlockEnds, every line after it up to and
	/// including the block's end or the single-statement body.
	/// </summary>
	internal static void ChopBlockEnds(ref string text, List<string> fileContents, int i)
	{
		text = "ignore";
		LeaveEmptyBlockEnds(fileContents, i);
	}

	/// <summary>
	/// Every line from i + 1 becomes "ignore", not just the braces, until the checker reports the
	/// end. A first line that is not brace-related at offset 0 ends the walk as a one-statement
	/// body. Empty and marker lines in between are blanked as well.
	/// </summary>
	internal static void LeaveEmptyBlockEnds(List<string> text, int i)
	{
		BlockEndCheck blockEnd = new BlockEndCheck();
		for (int count = i + 1; count < text.Count; count++)
		{
			string candidate = text[count].Trim();
			if (candidate.Length > 0 && !CharMethods.StringStartsWith(candidate, CommonCode.BlockEnd))
			{
				string unusedOutVar;
				ConversionLoop.StripSuperfluousEnds(ref candidate, out unusedOutVar);
				bool endFound;
				if (blockEnd.Check(candidate, out endFound))
				{
					if (endFound)
					{
						text[count] = "ignore";
						break;
					}
				}
				else if (blockEnd.BlockOffset == 0)
				{
					text[count] = "ignore";
					break;
				}
			}
			text[count] = "ignore";
		}
	}

	/// <summary>
	/// Moves lines from i onward into storeTheseLines, leaving "ignore" in their place, through the
	/// line where the block ends. Lines that are already "ignore" are not copied, but empty lines
	/// are. The count &gt; i guard keeps the start line from being taken as a one-statement body
	/// and ending the walk immediately.
	/// </summary>
	internal static void StoreCodeToBlockEnd(List<string> text, int i, List<string> storeTheseLines)
	{
		BlockEndCheck blockEnd = new BlockEndCheck();
		for (int count = i; count < text.Count; count++)
		{
			string candidate = text[count].Trim();
			if (candidate.Length > 0 && !CharMethods.StringStartsWith(candidate, CommonCode.BlockEnd))
			{
				string unusedOutVar;
				ConversionLoop.StripSuperfluousEnds(ref candidate, out unusedOutVar);
				bool endFound;
				if (blockEnd.Check(candidate, out endFound))
				{
					if (endFound)
					{
						storeTheseLines.Add(text[count]);
						text[count] = "ignore";
						return;
					}
				}
				else if (count > i && blockEnd.BlockOffset == 0)
				{
					storeTheseLines.Add(text[count]);
					text[count] = "ignore";
					return;
				}
			}

			if (candidate != "ignore")
			{
				storeTheseLines.Add(text[count]);
				text[count] = "ignore";
			}
		}
	}

	/// <summary>
	/// Header form: output, the header text held outside the list, is stored first and blanked. The
	/// walk then starts at i + 1, so the first non-brace line at offset 0 counts as the
	/// single-statement body.
	/// </summary>
	internal static void StoreCodeToBlockEnd(ref string output, List<string> text, int i, List<string> storeTheseLines)
	{
		storeTheseLines.Add(output);
		output = "ignore";

		BlockEndCheck blockEnd = new BlockEndCheck();
		for (int count = i + 1; count < text.Count; count++)
		{
			string candidate = text[count].Trim();
			if (candidate.Length > 0 && !CharMethods.StringStartsWith(candidate, CommonCode.BlockEnd))
			{
				string unusedOutVar;
				ConversionLoop.StripSuperfluousEnds(ref candidate, out unusedOutVar);
				bool endFound;
				if (blockEnd.Check(candidate, out endFound))
				{
					if (endFound)
					{
						storeTheseLines.Add(text[count]);
						text[count] = "ignore";
						return;
					}
				}
				else if (blockEnd.BlockOffset == 0)
				{
					storeTheseLines.Add(text[count]);
					text[count] = "ignore";
					return;
				}
			}

			if (candidate != "ignore")
			{
				storeTheseLines.Add(text[count]);
				text[count] = "ignore";
			}
		}
	}

	internal static void ConvertCodeToBlockEnd(List<string> text, int i, List<string> storeTheseLines)
	{
		int closingBlock;
		ConvertCodeToBlockEnd(text, i, storeTheseLines, out closingBlock);
	}

	/// <summary>
	/// Moves the body after header line i into storeTheseLines without its outer braces. A '{' line
	/// reached at BlockOffset 1 is blanked but not stored. The closing line is blanked, and its
	/// index is returned in closingBlock, which stays -1 when no end is found. Unlike
	/// StoreCodeToBlockEnd, there is no single-statement stop, so an unbraced body is collected
	/// until a reported end or the end of the list.
	/// </summary>
	internal static void ConvertCodeToBlockEnd(List<string> text, int i, List<string> storeTheseLines, out int closingBlock)
	{
		closingBlock = -1;
		BlockEndCheck blockEnd = new BlockEndCheck();
		for (int count = i + 1; count < text.Count; count++)
		{
			string candidate = text[count].Trim();
			if (candidate.Length > 0 && !CharMethods.StringStartsWith(candidate, CommonCode.BlockEnd))
			{
				string unusedOutVar;
				ConversionLoop.StripSuperfluousEnds(ref candidate, out unusedOutVar);
				bool endFound;
				if (blockEnd.Check(candidate, out endFound))
				{
					if (endFound)
					{
						closingBlock = count;
						text[count] = "ignore";
						return;
					}
					if (candidate == "{" || CharMethods.EndsWithChar(candidate, '{'))
					{
						if (blockEnd.BlockOffset == 1)
						{
							text[count] = "ignore";
							continue;
						}
					}
				}
			}

			if (candidate != "ignore")
			{
				storeTheseLines.Add(text[count]);
				text[count] = "ignore";
			}
		}
	}

	internal static int FindEnclosingBlockStart(List<string> text, int i)
	{
		int depth = 1;
		for (int count = i - 1; count > -1; count--)
		{
			if (text[count].IndexOf('{') > -1 && CharMethods.StartsWithChar(text[count].TrimStart(), '{'))
				depth--;
			else if (text[count].IndexOf('}') > -1 && CharMethods.StartsWithChar(text[count].TrimStart(), '}'))
				depth++;
			if (depth == 0)
				return count;
		}
		return -1;
	}

	/// <summary>
	/// Maps a four-digit hex code, in either letter case, to the letter that follows a backslash in
	/// the matching short escape sequence. Any other code gives '\0', which callers can read as
	/// having no short form.
	/// </summary>
	internal static char GetEscapeCharacter(string hex)
	{
		switch (hex.ToUpper())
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
	/// Splits a for header into its three clauses, trimmed. For example, "for (int k = 0; k &lt; n;
	/// k++)" gives "int k = 0", "k &lt; n" and "k++". All outputs stay empty when there is no '('
	/// outside strings or the parentheses do not hold exactly three ';'-separated parts (a foreach
	/// header, for instance). Semicolons inside nested brackets do not split.
	/// </summary>
	internal static void SplitForHeader(string text, out string initializer, out string condition, out string iterator)
	{
		initializer = "";
		condition = "";
		iterator = "";
		int openParen = StringMethods.IndexOfOutsideStrings(text, '(', 0, false);
		if (openParen == -1)
			return;
		string header = BracketMethods.GetTextInBrackets(text, openParen, BracketType.Round);
		string[] parts = StringMethods.SplitOutsideBrackets(header, ';');
		if (parts.Length != 3)
			return;
		initializer = parts[0].Trim();
		condition = parts[1].Trim();
		iterator = parts[2].Trim();
	}

	/// <summary>
	/// Convenience form that drops the pointer and reference results.
	/// </summary>
	internal static void ParseAssignment(string text, bool hasType, out string variable, out string type, out string value)
	{
		bool isPointer;
		bool isReference;
		ParseAssignment(text, hasType, false, out variable, out type, out value, out isPointer, out isReference);
	}

	/// <summary>
	/// Splits an assignment or declaration into variable, type and value. Increment forms become
	/// additions. For example, "i++" and "i += 1" give variable "i" and value "i + 1", while "i--"
	/// and "i -= 1" give "i - 1". With no '=', variable is empty and value is the whole trimmed
	/// text. Otherwise value is everything after the first '='.
	/// </summary>
	internal static void ParseAssignment(string text, bool hasType, bool reserved, out string variable, out string type, out string value, out bool isPointer, out bool isReference)
	{
		isPointer = false;
		type = "";
		isReference = false;
		if (CharMethods.StringEndsWith(text.TrimEnd(), "++"))
		{
			int position = CharMethods.IndexOfOrdinal(text, "++");
			variable = text.Substring(0, position).Trim();
			value = variable + " + 1";
			return;
		}
		if (CharMethods.StringEndsWith(CharMethods.RemoveSpaces(text), "+=1"))
		{
			int position = CharMethods.IndexOfOrdinal(text, "+=");
			variable = text.Substring(0, position).Trim();
			value = variable + " + 1";
			return;
		}
		if (CharMethods.StringEndsWith(text.TrimEnd(), "--"))
		{
			int position = CharMethods.IndexOfOrdinal(text, "--");
			variable = text.Substring(0, position).Trim();
			value = variable + " - 1";
			return;
		}
		if (CharMethods.StringEndsWith(CharMethods.RemoveSpaces(text), "-=1"))
		{
			int position = CharMethods.IndexOfOrdinal(text, "-=");
			variable = text.Substring(0, position).Trim();
			value = variable + " - 1";
			return;
		}
		// The first '=' is used, so the type-splitting below assumes a plain assignment or
		// declaration rather than a comparison.
		int equalsSign = text.IndexOf('=');
		if (equalsSign == -1)
		{
			variable = "";
			value = text.Trim();
			return;
		}
		value = text.Substring(equalsSign + 1).Trim();
		string leftSide = text.Substring(0, equalsSign).Trim();
		if (hasType)
		{
			// With hasType, the last space on the left splits type from name. For example, "int* p
			// = q" gives type "int" and variable "p" with isPointer set. Pointer and handle
			// markers are trimmed off the type.
			int space = leftSide.LastIndexOf(' ');
			if (space > -1)
			{
				type = leftSide.Substring(0, space).Trim();
				if (CharMethods.EndsWithChar(type, '*'))
					isPointer = true;
				type = type.TrimEnd('*', '^', ' ');
				variable = leftSide.Substring(space + 1).Trim();
				// For C++ and C# sources a star written against the name, as in "int *p", also
				// marks a pointer and is removed from the variable.
				if (App.SourceCodeType == CodeType.CPlusCode || App.SourceCodeType == CodeType.CSharpCode)
				{
					if (CharMethods.StartsWithChar(variable, '*'))
						isPointer = true;
					variable = variable.TrimStart('*', '^', ' ');
				}
			}
			else
				variable = leftSide;
		}
		else
			variable = leftSide;
	}

	/// <summary>
	/// Returns the declared type and name from a "type name = value" line. For example,
	/// "List&lt;int&gt; items = x" gives "List&lt;int&gt;" and "items". If the last space on the
	/// left lies inside angle brackets, there is no separate name: type is empty and variable is
	/// the whole left side. With no '=', both outputs are empty.
	/// </summary>
	internal static void GetDeclaredVariable(string text, out string variable, out string type)
	{
		int equalsSign = text.IndexOf('=');
		if (equalsSign == -1)
		{
			variable = "";
			type = "";
			return;
		}
		string leftSide = text.Substring(0, equalsSign).Trim();
		int space = leftSide.LastIndexOf(' ');
		if (space > -1 && !BracketMethods.IsInsideBrackets(leftSide, space, BracketType.Angle))
		{
			type = leftSide.Substring(0, space).Trim().TrimEnd('*', '^', ' ');
			variable = leftSide.Substring(space + 1).Trim();
			return;
		}
		type = "";
		variable = leftSide;
	}

	/// <summary>
	/// Extracts the type at the end of a declaration prefix and keeps its generic or array suffix
	/// and spacing. For example, "public List&lt;string&gt;" gives "List&lt;string&gt;", "static
	/// int[]" gives "int[]", and "List&lt;int&gt;[]" keeps both parts. The word is taken as the
	/// last word before the '&lt;' or '['. A space before that bracket is reproduced, so "Foo
	/// &lt;T&gt;" stays spaced.
	/// </summary>
	internal static string GetTypeName(string text)
	{
		text = text.TrimEnd(' ');
		if (text[text.Length - 1] == ']')
		{
			int openBracket = BracketMethods.FindOpeningBracketSimple(text, text.Length - 1, BracketType.Square);
			string beforeBrackets = text.Substring(0, openBracket);
			if (CharMethods.EndsWithChar(beforeBrackets.TrimEnd(), '>'))
			{
				int closeAngle = beforeBrackets.LastIndexOf('>');
				int openAngle = BracketMethods.FindOpeningBracket(beforeBrackets, closeAngle, BracketType.Angle);
				bool spaceBeforeAngle = text[openAngle - 1] == ' ';
				return WordMethods.GetLastWord(beforeBrackets.Substring(0, openAngle)) + (spaceBeforeAngle ? " " : "") + text.Substring(openAngle);
			}
			bool spaceBeforeBracket = text[openBracket - 1] == ' ';
			return WordMethods.GetLastWord(beforeBrackets) + (spaceBeforeBracket ? " " : "") + text.Substring(openBracket);
		}
		if (text[text.Length - 1] == '>')
		{
			int openAngle = BracketMethods.FindOpeningBracket(text, text.Length - 1, BracketType.Angle);
			bool spaceBeforeAngle = text[openAngle - 1] == ' ';
			return WordMethods.GetLastWord(text.Substring(0, openAngle)) + (spaceBeforeAngle ? " " : "") + text.Substring(openAngle);
		}
		return WordMethods.GetLastWord(text);
	}

	/// <summary>
	/// Blanks the header text and removes the block's outer braces while keeping the inner lines.
	/// The '{' line reached at BlockOffset 1 and the closing line become "ignore". If the first
	/// line after the header is a plain statement at offset 0, the walk stops and nothing in the
	/// list changes.
	/// </summary>
	internal static void RemoveBlockBraces(ref string text, List<string> fileContents, int i)
	{
		text = "ignore";
		BlockEndCheck blockEnd = new BlockEndCheck();
		for (int count = i + 1; count < fileContents.Count; count++)
		{
			string candidate = fileContents[count].Trim();
			if (candidate.Length > 0 && !CharMethods.StringStartsWith(candidate, CommonCode.BlockEnd))
			{
				string unusedOutVar;
				ConversionLoop.StripSuperfluousEnds(ref candidate, out unusedOutVar);
				bool endFound;
				if (blockEnd.Check(candidate, out endFound))
				{
					if (endFound)
					{
						fileContents[count] = "ignore";
						return;
					}
					if (candidate == "{" || CharMethods.EndsWithChar(candidate, '{'))
					{
						if (blockEnd.BlockOffset == 1)
							fileContents[count] = "ignore";
					}
				}
				else if (blockEnd.BlockOffset == 0)
					return;
			}
		}
	}

	/// <summary>
	/// Checks that name at start is followed, optionally after "(...)" and/or "[...]", by keyword.
	/// It returns the keyword's index, or -1 if any expected part is missing. expression becomes
	/// name plus its arguments and index. Trace "foo(1) is Bar", start 0, name "foo", keyword "is",
	/// hasArguments: the '(' is at 3 and the ')' at 5, the rest starts with "is", so expression is
	/// "foo(1)" and the result is 7.
	/// </summary>
	internal static int FindFollowingKeyword(string text, int start, string name, string keyword, bool hasArguments, bool hasIndex, out string expression)
	{
		expression = name;
		if (hasArguments)
		{
			if (StringMethods.NextNonSpaceChar(text, start + name.Length) != '(')
				return -1;
			int openParen = text.IndexOf('(', start);
			int closeParen = BracketMethods.FindClosingBracket(text, openParen, BracketType.Round);
			if (hasIndex)
			{
				if (StringMethods.NextNonSpaceChar(text, closeParen + 1) != '[')
					return -1;
				int openBracket = text.IndexOf('[', closeParen + 1);
				int closeBracket = BracketMethods.FindClosingBracketSimple(text, openBracket, BracketType.Square);
				if (!StringMethods.StartsWithKeyword(StringMethods.TrimStartCode(text.Substring(closeBracket + 1)), keyword, false, true))
					return -1;
				expression = text.Substring(start, 1 + closeBracket - start);
				return CharMethods.IndexOfOrdinal(text, keyword, closeBracket);
			}
			if (!StringMethods.StartsWithKeyword(StringMethods.TrimStartCode(text.Substring(closeParen + 1)), keyword, false, true))
				return -1;
			expression = text.Substring(start, 1 + closeParen - start);
			return CharMethods.IndexOfOrdinal(text, keyword, closeParen);
		}
		if (hasIndex)
		{
			if (StringMethods.NextNonSpaceChar(text, start + name.Length) != '[')
				return -1;
			int openBracket = text.IndexOf('[', start);
			int closeBracket = BracketMethods.FindClosingBracketSimple(text, openBracket, BracketType.Square);
			if (!StringMethods.StartsWithKeyword(StringMethods.TrimStartCode(text.Substring(closeBracket + 1)), keyword, false, true))
				return -1;
			expression = text.Substring(start, 1 + closeBracket - start);
			return CharMethods.IndexOfOrdinal(text, keyword, closeBracket);
		}
		if (StringMethods.StartsWithKeyword(StringMethods.TrimStartCode(text.Substring(start + name.Length)), keyword, false, true))
			return CharMethods.IndexOfOrdinal(text, keyword, start + name.Length);
		return -1;
	}

	/// <summary>
	/// Decides whether the type written at index is used as a cast. The bracketed form, "(type)",
	/// must be followed by a letter, digit or '(', and must not be preceded by an identifier
	/// character. For example, "y = (int) x" qualifies but "f(int) x" does not. C# "as Type?" and
	/// C++ "..._cast&lt;Type" forms also count. A type that reaches the end of text is never a
	/// cast.
	/// </summary>
	internal static bool IsCast(string text, string type, int index)
	{
		if (index + type.Length < text.Length)
		{
			if (StringMethods.PreviousNonSpaceChar(text, index - 1) == '(' && StringMethods.NextNonSpaceChar(text, index + type.Length) == ')')
			{
				int openParen = text.LastIndexOf('(', index - 1);
				int closeParen = text.IndexOf(')', index + type.Length);
				if (closeParen + 1 < text.Length)
				{
					char after = StringMethods.NextNonSpaceChar(text, closeParen + 1);
					if (WordMethods.IsLetter(after) || char.IsDigit(after) || after == '(')
					{
						if (openParen == 0)
							return true;
						char before = StringMethods.PreviousNonSpaceChar(text, openParen - 1);
						if (!WordMethods.IsIdentifierChar(before) && !char.IsDigit(before) && before != '_')
							return true;
					}
				}
			}
			else if (App.SourceCodeType == CodeType.CSharpCode && text[index + type.Length] == '?' && CharMethods.StringEndsWith(text.Substring(0, index), " as "))
				return true;
			if (index > 0)
			{
				string beforeType = text.Substring(0, index).TrimEnd();
				if (beforeType.Length > 0 && beforeType[beforeType.Length - 1] == '<' && CharMethods.StringEndsWith(beforeType, "_cast<"))
					return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Spaces are ignored, so "if(", "if (" and "if  (" all match.
	/// </summary>
	internal static bool IsIfStatement(string text)
	{
		return text.IndexOf('(') > -1 && CharMethods.StringStartsWith(CharMethods.RemoveSpaces(text.TrimStart()), "if(");
	}

	/// <summary>
	/// Unlike IsIfStatement, exactly zero or one space between "if" and "(" and a single space
	/// after "else" are accepted.
	/// </summary>
	internal static bool IsElseIfStatement(string text)
	{
		return text.IndexOf('(') > -1 && (CharMethods.StringStartsWith(text.TrimStart(), "else if (") || CharMethods.StringStartsWith(text.TrimStart(), "else if("));
	}

	/// <summary>
	/// Recognizes while lines. When blocks is null or the innermost block is a do block, "}
	/// while(...)" or a "while(...)" line ending in ';' is the tail of a do loop (isDoWhileEnd).
	/// Any other line starting with "while(", spaces ignored, is a loop header (isWhileLoop). A
	/// line without '(' is rejected first.
	/// </summary>
	internal static bool IsWhileStatement(string text, Stack<BlockInfo> blocks, out bool isWhileLoop, out bool isDoWhileEnd)
	{
		isWhileLoop = false;
		isDoWhileEnd = false;
		if (text.IndexOf('(') == -1)
			return false;
		if (blocks == null || blocks.Count > 0 && blocks.Peek().Type == BlockType.DoWhileBlock)
		{
			if (text.IndexOf('}') > -1 && CharMethods.StringStartsWith(CharMethods.RemoveSpaces(text.TrimStart()), "}while"))
			{
				isDoWhileEnd = true;
				return true;
			}
			if (CharMethods.EndsWithChar(text, ';') && CharMethods.StringStartsWith(CharMethods.RemoveSpaces(text.TrimStart()), "while("))
			{
				isDoWhileEnd = true;
				return true;
			}
		}
		if (CharMethods.StringStartsWith(CharMethods.RemoveSpaces(text.TrimStart()), "while("))
		{
			isWhileLoop = true;
			return true;
		}
		return false;
	}

	/// <summary>
	/// The line must end with ')', so a for header with its statement on the same line, like "for
	/// (...) x++;", is not matched.
	/// </summary>
	internal static bool IsForStatement(string text)
	{
		return text.IndexOf('(') > -1 && text[text.Length - 1] == ')' && CharMethods.StringStartsWith(CharMethods.RemoveSpaces(text.TrimStart()), "for(");
	}

	/// <summary>
	/// Inserts line as the first line inside a brace block. This requires line i + 1 to start with
	/// '{' and line i - 1 to be neither a ';'-terminated statement nor a comment. The new line goes
	/// at i + 2, directly after the brace. Returns false and inserts nothing otherwise, including
	/// when i is 0.
	/// </summary>
	internal static bool InsertAfterBlockStart(List<string> text, string line, int i)
	{
		if (i > 0 && i + 1 < text.Count && !CharMethods.EndsWithChar(text[i - 1].TrimEnd(), ';') && !CharMethods.StringStartsWith(text[i - 1].TrimStart(), "//") && CharMethods.StartsWithChar(text[i + 1].TrimStart(), '{'))
		{
			text.Insert(i + 2, line);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Turns a trailing "};" into "}" when the brace closes an earlier block. For example, "};"
	/// alone qualifies, but "int[] a = {1};" is left alone because its '}' pairs with a '{' on the
	/// same line. removed reports whether the text changed.
	/// </summary>
	internal static void RemoveSemicolonAfterBrace(ref string text, out bool removed)
	{
		removed = false;
		if (CharMethods.StringEndsWith(text.TrimEnd(), "};"))
		{
			if (text.Trim().Length == 2 || BracketMethods.FindOpeningBracket(text.Trim(), text.Trim().Length - 2, BracketType.Curly) == -1)
			{
				removed = true;
				text = text.TrimEnd(';');
			}
		}
	}

	/// <summary>
	/// Drops every variable recorded at or after line. The loop runs backwards so RemoveAt does not
	/// shift unvisited entries.
	/// </summary>
	internal static void RemoveVariablesFrom(int line, List<VariableInfo> variables)
	{
		for (int count = variables.Count - 1; count >= 0; count--)
		{
			if (variables[count].LineIndex >= line)
				variables.RemoveAt(count);
		}
	}

	/// <summary>
	/// Removes the marker comments added earlier and reports what they meant. A line starting with
	/// the multiline marker keeps its normalized indentation minus the marker, and preserved is
	/// set. A marker found later in the line cuts the text there and returns what follows in
	/// trailingCode. Any ContCode occurrence is deleted and sets continued. Lines of one character
	/// or less after trimming are left unchanged.
	/// </summary>
	internal static void ExtractPreserveMarkers(ref string text, out string trailingCode, out bool preserved, out bool continued)
	{
		trailingCode = "";
		preserved = false;
		continued = false;
		if (text.Trim().Length > 1)
		{
			if (CharMethods.StringStartsWith(text.TrimStart(), MultilinePreserveCode))
			{
				text = StringMethods.NormalizeIndentation(text);
				text = StringMethods.GetIndentation(text) + text.TrimStart().Substring(MultilinePreserveCode.Length);
				preserved = true;
			}
			else
			{
				int position = CharMethods.IndexOfOrdinal(text, MultilinePreserveCode);
				if (position > -1)
				{
					trailingCode = text.Substring(position).Substring(MultilinePreserveCode.Length);
					text = text.Substring(0, position).TrimEnd();
				}
			}
			// Also removes any leftover marker text written without its leading slashes, outside
			// strings.
			StringMethods.ReplaceOutsideStrings(ref text, MultilinePreserveCode.TrimStart('/'), "", true, false, true);
			if (text.Contains(ContCode))
			{
				continued = true;
				text = text.Replace(ContCode, "");
			}
		}
	}

	/// <summary>
	/// Normalizes spacing and small literal forms in one code line so later text matching sees one
	/// canonical shape. For example, "( a )" becomes "(a)", "x =new T" becomes "x = new T", "a , b"
	/// becomes "a, b", and "return(x)" gains a space before the parenthesis.
	/// </summary>
	internal static void NormalizeSpacing(ref string text, List<string> fileContents, ref int i)
	{
		if (text.IndexOf('=') > -1)
		{
			StringMethods.ReplaceOutsideStrings(ref text, " =new ", " = new ", true, false, true);
			StringMethods.ReplaceOutsideStrings(ref text, "=new ", " = new ", true, false, true);
		}
		if (text.IndexOf('(') > -1)
		{
			if (CharMethods.StringStartsWith(text.TrimStart(), "return(") || CharMethods.StringStartsWith(text.TrimStart(), "throw("))
			{
				int openParen = text.IndexOf('(');
				text = text.Insert(openParen, " ");
			}
		}
		StringMethods.ReplaceOutsideStrings(ref text, "< =", "<=", true, false, true);
		StringMethods.ReplaceOutsideStrings(ref text, "> =", ">=", true, false, true);
		StringMethods.ReplaceOutsideStrings(ref text, ") (", ")(", true, false, true);
		StringMethods.ReplaceOutsideStrings(ref text, "( ", "(", true, false, true);
		StringMethods.ReplaceOutsideStrings(ref text, " )", ")", true, false, true);
		StringMethods.ReplaceOutsideStrings(ref text, "] [", "][", true, false, true);
		StringMethods.ReplaceOutsideStrings(ref text, "[ ", "[", true, false, true);
		StringMethods.ReplaceOutsideStrings(ref text, " ]", "]", true, false, true);
		StringMethods.ReplaceOutsideStrings(ref text, ", ]", ",]", true, false, true);
		StringMethods.ReplaceOutsideStrings(ref text, "[ ]", "[]", true, false, true);
		StringMethods.ReplaceOutsideStrings(ref text, ") [", ")[", true, false, true);
		StringMethods.ReplaceOutsideStrings(ref text, " ,", ",", true, false, true);
		StringMethods.ReplaceOutsideStrings(ref text, ",}", "}", true, false, true);
		StringMethods.ReplaceOutsideStrings(ref text, ", }", "}", true, false, true);
		// The "+ =" and "- =" joins run before the "++=" and "--=" splits. That order keeps "x++ =
		// y" style text from being read as a compound assignment.
		StringMethods.ReplaceOutsideStrings(ref text, "+ =", "+=", true, false, true);
		StringMethods.ReplaceOutsideStrings(ref text, "- =", "-=", true, false, true);
		StringMethods.ReplaceOutsideStrings(ref text, "++=", "++ =", true, false, true);
		StringMethods.ReplaceOutsideStrings(ref text, "--=", "-- =", true, false, true);

		// Collapses a redundant self-assignment wrapped around a compound operator. Trace "x = x
		// += 1": "+=" is at 6 and the text before it is "x = x ". Both sides of the '=' are "x",
		// so the line becomes indentation + "x += 1". Only the first operator found, in the order
		// +=, -=, *=, /=, is examined.
		int compoundAssignment = CharMethods.IndexOfOrdinal(text, "+=");
		if (compoundAssignment == -1)
			compoundAssignment = CharMethods.IndexOfOrdinal(text, "-=");
		if (compoundAssignment == -1)
			compoundAssignment = CharMethods.IndexOfOrdinal(text, "*=");
		if (compoundAssignment == -1)
			compoundAssignment = CharMethods.IndexOfOrdinal(text, "/=");
		if (compoundAssignment > -1)
		{
			string beforeAssignment = text.Substring(0, compoundAssignment);
			int equalsSign = beforeAssignment.IndexOf('=');
			if (equalsSign > -1 && equalsSign + 1 < text.Length)
			{
				string leftSide = beforeAssignment.Substring(0, equalsSign).Trim();
				string rightSide = beforeAssignment.Substring(equalsSign + 1).Trim();
				if (leftSide == rightSide)
					text = StringMethods.GetIndentation(text) + leftSide + " " + text.Substring(compoundAssignment);
			}
		}

		// For C++ and Java, a number ending in a bare dot gets a zero. "1." becomes "1.0", and
		// "2.f" becomes "2.0f" when nothing word-like follows the f. "1.field" is left alone. The
		// search starts at index 1, so text[dot - 1] is always in range.
		if (App.SourceCodeType == CodeType.CPlusCode || App.SourceCodeType == CodeType.JavaCode)
		{
			bool noStrings = text.IndexOf('"') == -1;
			int dot = 0;
			while ((dot = StringMethods.IndexOfOutsideStrings(text, '.', dot + 1, noStrings)) > 0)
			{
				if (dot + 1 == text.Length)
					break;
				if (char.IsDigit(text[dot - 1]))
				{
					char afterDot = text[dot + 1];
					if (afterDot == 'f' || afterDot == 'F')
					{
						char afterSuffix = dot + 2 < text.Length ? text[dot + 2] : ' ';
						if (!char.IsDigit(afterSuffix) && !WordMethods.IsLetter(afterSuffix))
							text = text.Insert(dot + 1, "0");
					}
					else if (!char.IsDigit(afterDot) && !WordMethods.IsLetter(afterDot))
						text = text.Insert(dot + 1, "0");
				}
			}
		}

		// A space before the final ';' is removed, except for a line that is only ";".
		if (CharMethods.StringEndsWith(text, " ;") && text.Trim() != ";")
			text = text.TrimEnd(';').TrimEnd() + ";";

		// A letter directly after '>' or ']' outside strings gets a space, so "List<int>x" becomes
		// "List<int> x" and "int[]a" becomes "int[] a".
		int closeAngle = -1;
		while ((closeAngle = StringMethods.IndexOfOutsideStrings(text, '>', closeAngle + 1, false)) > -1)
		{
			if (closeAngle + 1 < text.Length && WordMethods.IsLetter(text[closeAngle + 1]))
				text = text.Insert(closeAngle + 1, " ");
		}
		int closeBracket = -1;
		while ((closeBracket = StringMethods.IndexOfOutsideStrings(text, ']', closeBracket + 1, false)) > -1)
		{
			if (closeBracket + 1 < text.Length && WordMethods.IsLetter(text[closeBracket + 1]))
				text = text.Insert(closeBracket + 1, " ");
		}
	}

	/// <summary>
	/// Rewrites the "== 0" comparison that follows the span start..end; such a comparison must
	/// exist at or after end. With a '!' before the span, "!x == 0" becomes "x &gt; 0", the '!' is
	/// removed, and start and end move left so they still mark the span, plus one more if a double
	/// space is left. Otherwise "x == 0 == false" becomes "x &gt; 0" and "x == 0 == true" becomes
	/// "x == 0".
	/// </summary>
	internal static void InvertZeroComparison(ref string text, ref int start, ref int end)
	{
		int comparison = CharMethods.IndexOfOrdinal(text, "== 0", end);
		if (start > 0 && StringMethods.PreviousNonSpaceChar(text, start - 1) == '!')
		{
			StringMethods.ReplaceAt(ref text, comparison, 2, ">");
			int notSign = text.LastIndexOf('!', start - 1);
			text = text.Remove(notSign, 1);
			start--;
			end--;
			if (CharMethods.StringEndsWith(text.Substring(0, start), "  "))
			{
				text = text.Remove(start - 1, 1);
				start--;
				end--;
			}
			return;
		}
		int afterComparison = comparison + "== 0".Length;
		if (CharMethods.StringStartsWith(text.Substring(afterComparison).TrimStart(), "== false"))
		{
			int falseEnd = CharMethods.IndexOfOrdinal(text, "false", afterComparison) + "false".Length;
			StringMethods.ReplaceAt(ref text, comparison, falseEnd - comparison, "> 0");
			return;
		}
		if (CharMethods.StringStartsWith(text.Substring(afterComparison).TrimStart(), "== true"))
		{
			int trueEnd = CharMethods.IndexOfOrdinal(text, "true", afterComparison) + "true".Length;
			StringMethods.ReplaceAt(ref text, comparison, trueEnd - comparison, "== 0");
		}
	}

	/// <summary>
	/// True when the span start..end is the left side of a parenthesized assignment. For example,
	/// in "while ((line = Read()) != null)" the span "line" gives openParen at the inner '(' and
	/// closeParen after "Read()". An '=' that begins "==" does not count, and lines starting with
	/// the for keyword are refused. When the first test fails, both outputs are -1. If the first
	/// test passes but the result is still false, they keep the values found.
	/// </summary>
	internal static bool IsParenthesizedAssignment(string text, int start, int end, out int openParen, out int closeParen)
	{
		if (start > 0 && StringMethods.PreviousNonSpaceChar(text, start - 1) == '(' && end < text.Length && StringMethods.NextNonSpaceChar(text, end) == '=' && !CharMethods.StringStartsWith(text.Substring(end).TrimStart(), "=="))
		{
			openParen = text.LastIndexOf('(', start - 1);
			closeParen = BracketMethods.FindClosingBracket(text, openParen, BracketType.Round);
			if (closeParen > -1 && !StringMethods.StartsWithKeyword(text.TrimStart(), Keywords.For, false, true))
				return true;
		}
		else
		{
			openParen = -1;
			closeParen = -1;
		}
		return false;
	}

	/// <summary>
	/// Removes only the first variable with this name; any later duplicates stay.
	/// </summary>
	internal static void RemoveVariable(string name, List<VariableInfo> variables)
	{
		for (int count = 0; count < variables.Count; count++)
		{
			if (variables[count].Name == name)
			{
				variables.RemoveAt(count);
				return;
			}
		}
	}

	/// <summary>
	/// Decides whether the '(' at start begins a cast like "(int)x". On success it returns
	/// closeParen, the bare castType and the castedExpression. The paren must close with at least
	/// one character after it and hold a non-empty type. The character before the '(' then rules
	/// out calls and indexing, the contents must look like a single type, and the operand after it
	/// must be usable.
	/// </summary>
	internal static bool IsCastExpression(ref string text, int start, out int closeParen, out string castType, out string castedExpression)
	{
		closeParen = -1;
		castType = "";
		castedExpression = "";
		if (start == -1)
			return false;
		int close = BracketMethods.FindClosingBracket(text, start, BracketType.Round);
		if (close == -1)
			return false;
		if (close + 2 > text.Length)
			return false;
		castType = BracketMethods.GetTextInBrackets(text, start, close).Trim();
		if (castType.Length == 0)
			return false;

		// After '(', ',', '=' or '?', the parenthesis is in an operand position, which relaxes the
		// keyword test on the operand further down.
		bool afterOperator = false;
		if (start != 0)
		{
			char previous = StringMethods.PreviousNonSpaceChar(text, start - 1);
			switch (previous)
			{
				case '(':
				case ',':
				case '=':
				case '?':
					afterOperator = true;
					break;
				case ']':
					return false;
				// A '>' that closes a generic argument list means a generic method call, such as
				// "Get<T>(x)", rather than a cast.
				case '>':
				{
					int closeAngle = text.LastIndexOf('>', start - 1);
					if (BracketMethods.FindOpeningAngleBracket(text, closeAngle) > -1)
						return false;
					break;
				}
				// After ')' only C# and Java sources continue, and only when that earlier
				// parenthesis group directly follows the word "Function" or "Sub".
				case ')':
				{
					if (App.SourceCodeType == CodeType.CSharpCode || App.SourceCodeType == CodeType.JavaCode)
					{
						int closeRound = text.LastIndexOf(')', start);
						int openRound = BracketMethods.FindOpeningBracket(text, closeRound, BracketType.Round);
						if (openRound == -1)
							return false;
						string word = WordMethods.GetLastWord(text.Substring(0, openRound));
						if (word != "Function" && word != "Sub")
							return false;
					}
					else
						return false;
					break;
				}
				default:
				{
					// After an identifier, keywords (as in "return (int)x") are allowed, but other
					// words mean a method call such as "foo (x)". The exceptions are the C# query
					// words where, by, equals and group. A digit before the paren also rules out a
					// cast.
					if (WordMethods.IsIdentifierChar(previous))
					{
						string word = WordMethods.GetLastWord(text.Substring(0, start));
						if (!KeywordMethods.IsKeyword(word))
						{
							if (App.SourceCodeType != CodeType.CSharpCode)
								return false;
							if (word != "where" && word != "by" && word != "equals" && word != "group")
								return false;
						}
					}
					else if (char.IsDigit(previous))
						return false;
					break;
				}
			}
		}

		// The contents count as a type if they are one word, or one word once spaces are removed
		// (not in Java, where castType is then collapsed). A word followed by a '[...]' group that
		// ends the text also counts, as does a word with a closed '<...>' list, such as
		// "List<int>".
		string firstWord = WordMethods.GetFirstWord(castType);
		string typeWithoutSpaces = CharMethods.RemoveSpaces(castType);
		bool isType = false;
		if (castType == firstWord)
			isType = true;
		else if (App.SourceCodeType != CodeType.JavaCode && typeWithoutSpaces == firstWord)
		{
			isType = true;
			castType = firstWord;
		}
		else if (CharMethods.StringStartsWith(typeWithoutSpaces, firstWord + "["))
		{
			int openBracket = castType.IndexOf('[');
			int closeBracket = BracketMethods.FindClosingBracketSimple(castType, openBracket, BracketType.Square);
			if (closeBracket > -1 && closeBracket == castType.Length - 1)
				isType = true;
		}
		else if (CharMethods.StringStartsWith(typeWithoutSpaces, firstWord + "<") && BracketMethods.FindClosingAngleBracket(typeWithoutSpaces, typeWithoutSpaces.IndexOf('<')) > -1)
			isType = true;
		if (!isType)
			return false;

		// From here text is rewritten even though later checks can still return false. The ") &H"
		// form is joined to ")&H", and "(double).5" becomes "(double)0.5".
		StringMethods.ReplaceOutsideStrings(ref text, ") &H", ")&H", true, true, false);
		char next = StringMethods.NextNonSpaceChar(text, close + 1);
		if (next == '.')
		{
			int dot = text.IndexOf('.', close);
			if (char.IsDigit(text[dot + 1]))
				text = text.Insert(dot, "0");
		}
		else if (next == '-')
		{
			// "(p)->x" and "(T)::x" are member or scope access on a parenthesized operand, not
			// casts.
			int minus = text.IndexOf('-', close + 1);
			if (CharMethods.StringStartsWith(text.Substring(minus), "->"))
				return false;
		}
		else if (next == ':')
		{
			int colon = text.IndexOf(':', close + 1);
			if (CharMethods.StringStartsWith(text.Substring(colon), "::"))
				return false;
		}

		castedExpression = ConversionLoop.GetExpressionAfter(text, close, ExpressionOptions.None);
		if (castedExpression.Length == 0)
			return false;
		// An operand starting with " -" is treated as subtraction, as in "(a) - b".
		if (CharMethods.StringStartsWith(castedExpression, " -"))
			return false;
		// Outside an operand position, an operand starting with "Where" or with a keyword other
		// than new, null, base or this rules out a cast.
		if (!afterOperator)
		{
			string expressionStart = WordMethods.GetFirstWord(castedExpression);
			if (expressionStart == "Where")
				return false;
			if (KeywordMethods.IsKeyword(expressionStart) && expressionStart != "new" && expressionStart != "null" && expressionStart != "base" && expressionStart != "this")
				return false;
		}
		closeParen = close;
		return true;
	}

	/// <summary>
	/// Finds the variable that receives the expression starting at start. This may be a plain "x =
	/// expr", the true branch of "x = c ? expr : ...", or the false branch of "x = c ? a : expr".
	/// The '=' must not be part of ==, !=, &lt;= or &gt;=. Trace "y = flag ? 1 : (int)z" with start
	/// at the '(': ':' leads to "1", then to the condition "flag", then to the '=', giving "y".
	/// </summary>
	internal static bool GetAssignedVariable(string text, int start, out string variable)
	{
		variable = "";
		if (start == 0)
			return false;
		char previous = StringMethods.PreviousNonSpaceChar(text, start - 1);
		if (previous == '=')
		{
			int equalsSign = text.LastIndexOf('=', start - 1);
			if (equalsSign > 0 && text[equalsSign - 1] != '=' && text[equalsSign - 1] != '!' && text[equalsSign - 1] != '<' && text[equalsSign - 1] != '>')
			{
				string assigned = ConversionLoop.GetExpressionBefore(text, equalsSign, ExpressionOptions.None).Trim();
				if (assigned.Length > 0)
				{
					variable = assigned;
					return true;
				}
			}
		}
		else if (previous == '?')
		{
			int question = text.LastIndexOf('?', start - 1);
			string condition = ConversionLoop.GetExpressionBefore(text, question, ExpressionOptions.None);
			if (condition.Length > 0)
			{
				int conditionStart = CharMethods.LastIndexOfOrdinal(text, condition, question - 1);
				if (StringMethods.PreviousNonSpaceChar(text, conditionStart - 1) == '=')
				{
					int equalsSign = text.LastIndexOf('=', conditionStart - 1);
					if (equalsSign > 0 && text[equalsSign - 1] != '=' && text[equalsSign - 1] != '!' && text[equalsSign - 1] != '<' && text[equalsSign - 1] != '>')
					{
						string assigned = ConversionLoop.GetExpressionBefore(text, equalsSign, ExpressionOptions.None).Trim();
						if (assigned.Length > 0)
						{
							variable = assigned;
							return true;
						}
					}
				}
			}
		}
		else if (previous == ':')
		{
			int colon = text.LastIndexOf(':', start - 1);
			string trueValue = ConversionLoop.GetExpressionBefore(text, colon, ExpressionOptions.None);
			if (trueValue.Length > 0)
			{
				int trueValueStart = CharMethods.LastIndexOfOrdinal(text, trueValue, colon - 1);
				if (StringMethods.PreviousNonSpaceChar(text, trueValueStart - 1) == '?')
				{
					int question = text.LastIndexOf('?', trueValueStart - 1);
					string condition = ConversionLoop.GetExpressionBefore(text, question, ExpressionOptions.None);
					if (condition.Length > 0)
					{
						int conditionStart = CharMethods.LastIndexOfOrdinal(text, condition, question - 1);
						if (StringMethods.PreviousNonSpaceChar(text, conditionStart - 1) == '=')
						{
							int equalsSign = text.LastIndexOf('=', conditionStart - 1);
							if (equalsSign > 0 && text[equalsSign - 1] != '=' && text[equalsSign - 1] != '!' && text[equalsSign - 1] != '<' && text[equalsSign - 1] != '>')
							{
								string assigned = ConversionLoop.GetExpressionBefore(text, equalsSign, ExpressionOptions.None).Trim();
								if (assigned.Length > 0)
								{
									variable = assigned;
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
	/// Makes sure the unbraced statement body after header line i gets braces when it needs them.
	/// It walks the following code lines and pushes a kind ("if", "do", "try", "other") for each
	/// nested header. The walk stops at the first brace block or ';'-terminated statement. When the
	/// header's body turns out to be a statement or unbraced nested construct, "{" is inserted
	/// after line i and "}" after the body's last line j. Nested if and else headers are handled by
	/// recursive calls.
	/// </summary>
	internal static void FixBreaksInSwitch(List<string> text, int i)
	{
		// A header on the last line has no body to examine.
		if (i == text.Count - 1)
			return;

		System.Collections.Generic.Stack<string> ifCodes = new System.Collections.Generic.Stack<string>();
		bool badSwitch = false;
		bool goodEnding = false;
		int j = i;
		// A do header is handled differently because its body must close right before the trailing
		// while line.
		bool startedWithDoWhile = StringMethods.StartsWithKeyword(text[i].TrimStart(), "do", false, true);
		while ((j = ConversionLoop.NextNonCommentCodeLine(text, j + 1)) > -1)
		{
			string nextCandidate = text[j].Trim();
			if (CharMethods.StartsWithChar(nextCandidate, '{'))
			{
				// A brace block found here ends the scan. With an empty stack the header already
				// had braces. With something stacked, the block belongs to the innermost nested
				// header.
				j = FindBlockEnd(text, j);
				if (j == -1)
				{
					// An unmatched brace stops the method without adding braces, although
					// recursive calls may already have changed lines.
					return;
				}
				if (ifCodes.Count == 0)
				{
					goodEnding = true;
					// For a do header whose closing line does not already carry "}while(", a
					// separate following while line is joined onto it. Its comment is kept after
					// "//", and the while line itself becomes "ignore".
					if (startedWithDoWhile)
						if (!CharMethods.StringStartsWith(CharMethods.RemoveSpaces(text[j]), "}while("))
						{
							int nextLayer = ConversionLoop.NextNonCommentCodeLine(text, j + 1);
							if (nextLayer > -1)
							{
								if (StringMethods.StartsWithKeyword(text[nextLayer].TrimStart(), "while", false, true))
								{
									string leftOver;
									string blockEndLine = text[j].TrimEnd();
									ConversionLoop.StripSuperfluousEnds(ref blockEndLine, out leftOver);
									text[j] = blockEndLine + " " + text[nextLayer].Trim() + (leftOver.Length > 0 ? " //" + leftOver : "");
									text[nextLayer] = "ignore";
								}
							}
						}
					break;
				}

				string peek = ifCodes.Count > 0 ? ifCodes.Peek() : "";
				// A try block is followed by its catch or finally. The scan resumes from that
				// line, so the catch or finally block ends the construct. Running out of lines
				// marks the body for bracing.
				if (peek == "try")
				{
					int nextLayer = ConversionLoop.NextNonCommentCodeLine(text, j + 1);
					if (nextLayer == -1)
					{
						badSwitch = true;
						break;
					}
					if (!StringMethods.StartsWithKeyword(text[nextLayer].TrimStart(), "catch", false, true) && !StringMethods.StartsWithKeyword(text[nextLayer].TrimStart(), "finally", false, true))
						break;
					j = nextLayer;
					continue;
				}
				// When the block belongs to a nested non-do header but its closing line carries a
				// "}while(", the while part is split onto its own following line.
				if (peek != "do" && CharMethods.StringStartsWith(CharMethods.RemoveSpaces(text[j]), "}while("))
				{
					string beginning = StringMethods.GetIndentation(text[j]);
					text.Insert(j + 1, beginning + text[j].TrimStart().TrimStart('}', ' '));
					text[j] = beginning + "}";
				}
				break;
			}
			string leftover;
			ConversionLoop.StripSuperfluousEnds(ref nextCandidate, out leftover);
			// A ';' statement ends the innermost nested header's body. If nothing is stacked, it
			// is the header's own single-statement body and needs braces.
			if (CharMethods.EndsWithChar(nextCandidate, ';'))
			{
				if (ifCodes.Count > 0)
					break;
				else
				{
					badSwitch = true;
					break;
				}
			}
			else if (StringMethods.StartsWithKeyword(nextCandidate, "if", false, true))
			{
				// A nested if gets the same treatment by recursion before the walk continues.
				ifCodes.Push("if");
				FixBreaksInSwitch(text, j);
			}
			else if (nextCandidate == "do")
				ifCodes.Push("do");
			else if (App.SourceCodeType == CodeType.JavaCode)
			{
				if (StringMethods.StartsWithKeyword(nextCandidate, "try", false, true))
					ifCodes.Push("try");
				else
					ifCodes.Push("other");
			}
			else if (nextCandidate == "try")
				ifCodes.Push("try");
			else
				ifCodes.Push("other");
		}

		#region Test for bad switch

		// With neither outcome decided, the stacked headers are unwound to find where the nested
		// construct really ends. A do takes its trailing "while ...;" line, and an if takes any
		// else branch and its block. Emptying the stack means the whole nested construct has been
		// spanned, so it gets braces.
		if (badSwitch == false && goodEnding == false)
		{
			while (ifCodes.Count > 0)
			{
				string peek = ifCodes.Pop();
				if (peek == "do")
				{
					int next = ConversionLoop.NextNonCommentCodeLine(text, j + 1);
					if (next == -1)
					{
						badSwitch = true;
						break;
					}
					string peek2 = text[next].Trim();
					string leftOver;
					ConversionLoop.StripSuperfluousEnds(ref peek2, out leftOver);
					if (StringMethods.StartsWithKeyword(peek2, "while", false, true) && CharMethods.EndsWithChar(peek2, ';'))
						j = next; //while loop is technically part of do while loop
				}
				else if (peek == "if")
				{
					int next = ConversionLoop.NextNonCommentCodeLine(text, j + 1);
					if (next == -1)
					{
						badSwitch = true;
						break;
					}
					if (StringMethods.StartsWithKeyword(text[next].TrimStart(), "else", false, true))
					{
						// The else branch is processed recursively first, so its own unbraced body
						// is braced before its block end is searched.
						FixBreaksInSwitch(text, next);
						int next2 = ConversionLoop.NextNonCommentCodeLine(text, next + 1);
						if (next2 > -1 && CharMethods.StartsWithChar(text[next2].TrimStart(), '{')) //handle else block
						{
							j = FindBlockEnd(text, next2);
							if (j == -1)
							{
								return;
							}
							// An "else if" may have further branches, so an "if" is pushed back to
							// look for another else after this block.
							if (StringMethods.StartsWithKeyword(text[next].TrimStart(), "else if", false, true))
							{
								ifCodes.Push("if");
							}
						}
						else
						{
							// An else whose body is not a brace block stops the method here and
							// leaves the outer header unbraced.
							return;
						}
					}
				}
			}
			if (ifCodes.Count == 0)
				badSwitch = true;
		}

		#endregion
		#region Bad switch fixes

		if (badSwitch == true)
		{
			// The new braces take the header's indentation.
			string leftMargin = StringMethods.GetIndentation(text[i]);
			if (startedWithDoWhile)
			{
				// For a do header, the closing brace is prefixed onto the trailing "while ...;"
				// line instead of being inserted, keeping any comment on that line.
				int next = ConversionLoop.NextNonCommentCodeLine(text, j + 1);
				if (next > -1)
				{
					string peek = text[next];
					string comment;
					ConversionLoop.StripSuperfluousEnds(ref peek, out comment);
					if (StringMethods.StartsWithKeyword(peek.TrimStart(), "while", false, true) && CharMethods.EndsWithChar(peek.TrimEnd(), ';'))
					{
						peek = StringMethods.GetIndentation(peek) + "} " + peek.TrimStart();
						text[next] = peek + (comment.Length > 0 ? " //" + comment : "");
					}
				}
			}
			else
				text.Insert(j + 1, leftMargin + "}");
			text.Insert(i + 1, leftMargin + "{");
		}

		#endregion

		// For an if header, any else if or else that follows its braced body is processed too. An
		// else-if moves the local i forward so the loop continues down the chain, while a plain
		// else is processed once and ends the loop.
		if (StringMethods.StartsWithKeyword(text[i].TrimStart(), "if", false, true))
		{
			bool foundOne;
			do
			{
				foundOne = false;
				int next = ConversionLoop.NextNonCommentCodeLine(text, i + 1);
				if (next > -1) //if after the if is a block code
				{
					if (CharMethods.StartsWithChar(text[next].TrimStart(), '{'))
					{
						int next2 = FindBlockEnd(text, next);
						if (next2 > -1)
						{
							int next3 = ConversionLoop.NextNonCommentCodeLine(text, next2 + 1);
							if (next3 > -1)
							{
								string nextExpression = text[next3].TrimStart();
								if (StringMethods.StartsWithKeyword(nextExpression, "else if", false, true)) //if after the block code is "else if"
								{
									FixBreaksInSwitch(text, next3);
									i = next3;
									foundOne = true;
								}
								else if (StringMethods.StartsWithKeyword(nextExpression, "else", false, true)) //if after the block code is "else"
									FixBreaksInSwitch(text, next3);
							}
						}
					}
				}
			} while (foundOne);
		}
	}
}
