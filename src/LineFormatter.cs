/*
 * Colors source code in a RichTextBox by selecting character ranges and setting SelectionColor,
 * using colors read from settings. FormatSourceLines loads the text and walks it line by line,
 * carrying block-comment state from one line to the next. For each line it calls Keywords,
 * IdentifyAndFormatLiteralStrings and TypeNames. Every selection is an offset into the box,
 * computed as thisLineStart + 1 + column. Later selections overwrite the colors of earlier ones,
 * so a keyword inside a trailing comment ends up with the comment color. Painting of the window is
 * suppressed for the whole pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices; //Needed by -- [DllImport("user32.dll", EntryPoint = "LockWindowUpdate")]

internal static class LineFormatter
{
	/// <summary>
	/// Passing a window handle suppresses its painting, and passing 0 releases it. The finally
	/// block in FormatSourceLines always makes the releasing call.
	/// </summary>
	[DllImport("user32.dll", EntryPoint = "LockWindowUpdate")]
	private static extern int LockWindowUpdate(int hWnd);

	internal static void FormatSourceLines(RichTextBox rtbCodeView, string Original, HashSet<string> Words,
		List<string> PreprocessorDirectives, string CommentCode, bool DoubleQuoteEscape, AppLanguage SourceLanguage)
	{
		// reduce flicker factor (----Begin)
		LockWindowUpdate(rtbCodeView.Handle.ToInt32());
		rtbCodeView.Clear();
		// Reading Text back after assigning it makes Original exactly the box's content. Offsets
		// found in Original are then valid Select positions.
		rtbCodeView.Text = Original + StringHelper.vbCrLf;
		Original = rtbCodeView.Text;
		try
		{
			// When the desired output is VB, block-comment detection is skipped for every line.
			bool VBOutputHasComment = App.DesiredLanguage == AppLanguage.VBCode;
			// True for C# or VB source. This enables treating a doubled quote ("") as an escaped
			// quote inside a literal.
			bool BothLangsAreComments = App.CodeLanguage == AppLanguage.CSharpCode || App.CodeLanguage == AppLanguage.VBCode;
			bool BothLangsAreQuotes = App.CodeLanguage == AppLanguage.JavaCode || App.DesiredLanguage == AppLanguage.JavaCode;
			// Passed on as NeitherIsCOrVB6. For C++ source, a literal then simply ends at the next
			// quote.
			bool fourSlashes = App.CodeLanguage == AppLanguage.CPlusCode;

			// Each backslash-quote pair found inside a string is overwritten in Original with two
			// asterisks. The length stays the same, so offsets still match the box. An escaped
			// quote then no longer ends a literal, so "a\"b" is scanned as "a**b". Only Original
			// changes, not the displayed text.
			if (DoubleQuoteEscape)
			{
				int index = -1;
				while (true)
				{
					index = TextSearch.AsInt32Position(Original, @"\""", index + 1);
					if (index <= -1)
					{
						break;
					}
					if (StringHelper.IsBetweenPosInString(Original, index + 1))
					{
						StringHelper.ReplaceAt(ref Original, index, 2, @"**");
					}
				}
			}

			bool LongCommentBetweenLines = false;

			// Holds the index of the newline that precedes the current line, or -1 for the first
			// line. The line's first character is therefore always at thisLineStart + 1.
			int thisLineStart = -1;
			do
			{
			   int NewlinePos = Original.IndexOf("\n", thisLineStart + 1);
			   string line;
			   if (NewlinePos == -1)
			   {
				   line = Original.Substring(thisLineStart + 1);
			   }
			   else
			   {
				   line = Original.Substring(thisLineStart + 1, NewlinePos - thisLineStart - 1);
			   }
			   // Empty lines get no coloring, but the loop still advances past them.
			   if (line.Length > 0)
			   {
					int LongCommentPos = -1;
					bool LongCommentBeginsInline = false;
					if (DoubleQuoteEscape && (!LongCommentBetweenLines) && (!VBOutputHasComment))
					{
						// The search runs only when no block comment is already open. On lines
						// inside an open comment, LongCommentPos stays -1.
						LongCommentPos = StringHelper.IndexOfCode(line, "/*", 0, false, true, false);
						LongCommentBetweenLines = LongCommentPos > -1 && (LongCommentPos - 1 <= -1 || line[LongCommentPos - 1] != '/');
						if (LongCommentBetweenLines)
						{
							LongCommentBeginsInline = line.TrimStart().IsAtFirstPositionInExpression("/*");
						}
					}
					bool CommentCodeStartsLine = (! LongCommentBeginsInline) && line.TrimStart().IsAtFirstPositionInExpression(CommentCode);


					if (LongCommentBetweenLines || CommentCodeStartsLine)
					{
						if (LongCommentBetweenLines)
						{
							//Get any words in the line so that they can be formatted
							if (! LongCommentBeginsInline)
							{
								Keywords(Words, rtbCodeView, line, CommentCode, DoubleQuoteEscape, thisLineStart, PreprocessorDirectives, SourceLanguage);
								IdentifyAndFormatLiteralStrings(rtbCodeView, Original, ref line, LongCommentPos, DoubleQuoteEscape, BothLangsAreComments, BothLangsAreQuotes, fourSlashes, ref thisLineStart, ref NewlinePos);
								TypeNames(Words, rtbCodeView, line, CommentCode, DoubleQuoteEscape, thisLineStart);
							}
						}

						//Make the whole line of comments a different color from the normal text
						int LongCommentEndPos = LongCommentBetweenLines ? TextSearch.AsInt32Position(line, @"*/") : -1;
						if (LongCommentEndPos > -1 && (LongCommentEndPos + 2) < line.Length && (line.Substring(LongCommentEndPos + 2).TrimStart().IsAtFirstPositionInExpression("/*")))
						{
							LongCommentEndPos = TextSearch.AsInt32Position(line, @"*/", LongCommentEndPos + 2);
						}
						if (CommentCodeStartsLine || LongCommentBeginsInline)
						{
							if (LongCommentEndPos == -1)
							{
								rtbCodeView.Select(thisLineStart + 1, line.Length);
							}
							else
							{
								rtbCodeView.Select(thisLineStart + 1, LongCommentEndPos + @"*/".Length);
							}
						}
						else if (LongCommentBetweenLines)
						{
							if (LongCommentEndPos == -1)
							{
								// On lines inside an open comment, LongCommentPos is -1, so the
								// span starts at the preceding newline. With thisLineStart 10 and
								// a 5-character line, this selects (10, 6).
								rtbCodeView.Select(thisLineStart + 1 + LongCommentPos, line.Length - LongCommentPos);
							}
							else
							{
								rtbCodeView.Select(thisLineStart + 1 + LongCommentPos, LongCommentEndPos + @"*/".Length - LongCommentPos);
							}
						}
						rtbCodeView.SelectionColor = DorbevoSettings.GetSnippetColor(SnippetColorItem.CommentItems);
						if ((LongCommentBetweenLines) && (LongCommentEndPos > -1))
						{
							LongCommentBetweenLines = false;
						}
					}
					else //Not (LongCommentBetweenLines || CommentCodeStartsLine)
					{
						//Get any words in the line so that they can be formatted
						Keywords(Words, rtbCodeView, line, CommentCode, DoubleQuoteEscape, thisLineStart, PreprocessorDirectives, SourceLanguage);

						//Color a trailing comment
						int CommentCodePos = StringHelper.IndexOfCode(line, CommentCode, 0, true, true, false);
						if (CommentCodePos > -1)
						{
							// The span runs from the comment marker to the end of the line.
							// CommentCodePos is then passed to the string scan so that quotes
							// after the marker are ignored.
							rtbCodeView.Select(CommentCodePos + thisLineStart + 1, line.Length - CommentCodePos);
							rtbCodeView.SelectionColor = DorbevoSettings.GetSnippetColor(SnippetColorItem.CommentItems);
						}

						//Handle quoted strings so that they can be formatted
						IdentifyAndFormatLiteralStrings(rtbCodeView, Original, ref line, CommentCodePos, DoubleQuoteEscape, BothLangsAreComments, BothLangsAreQuotes, fourSlashes, ref thisLineStart, ref NewlinePos);

						//Format any type names
						TypeNames(Words, rtbCodeView, line, CommentCode, DoubleQuoteEscape, thisLineStart);
					}
				}
				// The loop ends when no newline remains. It also stops once the preceding newline
				// lies beyond offset 100000, so text past that point is left uncolored.
				thisLineStart = NewlinePos;
			} while (thisLineStart <= 100000 && thisLineStart > -1);
			// Leaves no text highlighted and puts the caret at the start.
			rtbCodeView.Select(0, 0);
		}
		finally
		{
			// reduce flicker factor (----End)
			LockWindowUpdate(0);
		}
	}

	/// <summary>
	/// Colors double-quoted literals that begin before CommentCodePos, where -1 means there is no
	/// limit. IsCSLang receives DoubleQuoteEscape, and NeitherIsCOrVB6 receives the C++ flag.
	/// </summary>
	private static void IdentifyAndFormatLiteralStrings(RichTextBox rtbCodeView, string Original, ref string line, int CommentCodePos, bool IsCSLang, bool BothLangsAreComments, bool BothLangsAreQuotes, bool NeitherIsCOrVB6, ref int thisLineStart, ref int NewlinePos)
	{
		int startPos = - 1;
		while (startPos < line.Length - 1)
		{
			startPos = TextSearch.AsInt32Position(line, @"""", startPos + 1);
			if (startPos > -1 && (CommentCodePos == -1 || startPos < CommentCodePos))
			{
				// With IsCSLang, a quote with a single quote on each side ('"') is a character
				// literal and is skipped.
				if (!IsCSLang || startPos <= 0 || startPos + 1 >= line.Length || line[startPos - 1] != '\'' || line[startPos + 1] != '\'')
				{
					int endPos = -1;
					if (BothLangsAreQuotes || NeitherIsCOrVB6)
					{
						endPos = TextSearch.AsInt32Position(line, @"""", startPos + 1);
					}
					else
					{
						// With BothLangsAreComments, a doubled quote does not close the literal.
						// For "a""b" at columns 0 to 5: the search finds 2, sees line[3] is '"',
						// steps to 3, then finds 5 at the end of the line, so endPos is 5.
						bool WithinCurlyBracesAndBeyondLineRange = false;
						int OffsetInWhile = startPos;
						while (true)
						{
							OffsetInWhile = TextSearch.AsInt32Position(line, @"""", OffsetInWhile + 1);
							if (OffsetInWhile == -1)
							{
								// No closing quote on this line, so the literal continues onto
								// later lines. The rest of this line is colored. Following lines
								// of Original are then loaded through the ref parameters until one
								// contains a quote. That line is colored up to and including the
								// quote. If the text ends first, everything up to the end is
								// colored.
								WithinCurlyBracesAndBeyondLineRange = true;

								rtbCodeView.Select(startPos + thisLineStart + 1, line.Length - startPos);
								rtbCodeView.SelectionColor = DorbevoSettings.GetSnippetColor(SnippetColorItem.StringLiteralItems);
								while (NewlinePos > -1)
								{
									thisLineStart = NewlinePos;
									NewlinePos = Original.IndexOf("\n", thisLineStart + 1);
									if (NewlinePos == -1)
									{
										line = Original.Substring(thisLineStart + 1);
									}
									else
									{
										line = Original.Substring(thisLineStart + 1, NewlinePos - thisLineStart - 1);
									}
									// Doubled quotes are masked with the same length, so they
									// cannot close the literal.
									line = line.Replace(@"""""","**");
									OffsetInWhile = TextSearch.AsInt32Position(line, @"""", 0);
									if (OffsetInWhile > -1)
									{
										rtbCodeView.Select(thisLineStart + 1, OffsetInWhile + 1);
										rtbCodeView.SelectionColor = DorbevoSettings.GetSnippetColor(SnippetColorItem.StringLiteralItems);
										startPos = OffsetInWhile;
										endPos = startPos;
										break;
									}
									rtbCodeView.Select(thisLineStart + 1, line.Length);
									rtbCodeView.SelectionColor = DorbevoSettings.GetSnippetColor(SnippetColorItem.StringLiteralItems);
								}
								break;
							}

							if (WithinCurlyBracesAndBeyondLineRange == false)
							{
								if (BothLangsAreComments)
								{
									if (OffsetInWhile + 1 == line.Length)
									{
										endPos = OffsetInWhile;
										break;
									}
									if (line[OffsetInWhile + 1] != '"')
									{
										endPos = OffsetInWhile;
										break;
									}
									++OffsetInWhile;
								}
								else
								{
									endPos = OffsetInWhile;
									break;
								}
							}
							else
								break;
						}
						if (WithinCurlyBracesAndBeyondLineRange)
						{
							// Resumes scanning the newly loaded line after its closing quote. The
							// coloring below is skipped because that span is already colored.
							continue;
						}
					}
					if (endPos > -1)
					{
						// Includes both quotes: a start of 4 and an end of 9 select 6 characters.
						// Scanning then continues after the closing quote.
						rtbCodeView.Select(startPos + thisLineStart + 1, 1 + endPos - startPos);
						rtbCodeView.SelectionColor = DorbevoSettings.GetSnippetColor(SnippetColorItem.StringLiteralItems);
						startPos = endPos;
					}
				}
			}
			else
			{
				// Stops when no quote remains or when the next quote lies inside the trailing
				// comment.
				break;
			}
		}
	}

	/// <summary>
	/// Colors each name in TypeNameCatalog.NamesOfStandardTypes wherever it appears on the line.
	/// </summary>
	private static void TypeNames(HashSet<string> Words, RichTextBox rtbCodeView, string line, string CommentCode, bool DoubleQuoteEscape, int thisLineStart)
	{
		//Include lines are left alone
		if (line.TrimStart().IsAtFirstPositionInExpression("#include"))
		{
			return;
		}

		foreach (string word in TypeNameCatalog.NamesOfStandardTypes)
		{
			HighlightTypeName(rtbCodeView, line, word, CommentCode, DoubleQuoteEscape, thisLineStart);
		}
	}

	private static void HighlightTypeName(RichTextBox rtbCodeView, string line, string word, string CommentCode, bool DoubleQuoteEscape, int thisLineStart)
	{
		int searchPos = 0;
		// Unlike keywords, matches come from IndexOfCode rather than IndexOfWord. Every branch
		// advances searchPos by the word's length, so the loop always moves forward.
		while ((searchPos = StringHelper.IndexOfCode(line, word, searchPos, false, true, false)) > -1)
		{
			//Don't highlight when following a member access operator
			if (searchPos - 2 > 0 && line.Substring(searchPos - 2, 2) == "->")
			{
				searchPos += word.Length;
			}
			else if (!DoubleQuoteEscape && searchPos > 0 && line[searchPos - 1] == '[')
			{
				searchPos += word.Length;
			}
			else
			{
				if (DoubleQuoteEscape)
				{
					int afterWord = searchPos + word.Length;
					// Examples of skipped cases: "Foo(" at column 0 or after only whitespace,
					// "~Foo(", and ": Base(". A qualified call such as "A::B(" is still colored,
					// because of the "::" test.
					if (StringHelper.CharAfter(line, afterWord) == '(')
					{
						//Constructors, destructors and base initializers are not type usages
						if (searchPos == 0)
						{
							searchPos += word.Length;
							continue;
						}
						string before = line.Substring(0, searchPos).Trim();
						if (TextSearch.EndsWithChar(before, '~'))
						{
							searchPos += word.Length;
							continue;
						}
						if (before.Length == 0)
						{
							searchPos += word.Length;
							continue;
						}
						if (TextSearch.EndsWithChar(before, ':') && !before.Contains("::"))
						{
							searchPos += word.Length;
							continue;
						}
					}
				}
				rtbCodeView.Select(searchPos + thisLineStart + 1, word.Length);
				rtbCodeView.SelectionColor = DorbevoSettings.GetSnippetColor(SnippetColorItem.TypeItems);
				searchPos += word.Length;
			}
		}
	}

	/// <summary>
	/// Colors every entry in Words first. It then colors contextual keywords only when the line
	/// contains companion words, then "ref class" and "value class" when
	/// ConverterOptions.TargetsCppCli is set, and finally preprocessor terms.
	/// </summary>
	private static void Keywords(HashSet<string> Words, RichTextBox rtbCodeView, string line, string CommentCode, bool DoubleQuoteEscape, int thisLineStart, List<string> PreprocessorDirectives, AppLanguage SourceLanguage)
	{
		foreach (string word in Words)
		{
			HighlightKeyword(rtbCodeView, line, word, CommentCode, DoubleQuoteEscape, thisLineStart);
		}

		// For VB, "From" is colored only when "In " or "From {" appears, and "Key" only with "Key
		// .". The "Option Strict Off" and "Option Infer On" lines are colored only when the line
		// is exactly that text.
		if (SourceLanguage == AppLanguage.VBCode)
		{
			HighlightKeyword(rtbCodeView, line, "Async Function", CommentCode, DoubleQuoteEscape, thisLineStart);
			HighlightKeyword(rtbCodeView, line, "Async Sub", CommentCode, DoubleQuoteEscape, thisLineStart);
			HighlightKeyword(rtbCodeView, line, "Iterator Function", CommentCode, DoubleQuoteEscape, thisLineStart);
			HighlightKeyword(rtbCodeView, line, "Iterator Property", CommentCode, DoubleQuoteEscape, thisLineStart);
			if (line.Contains("Key ."))
			{
				HighlightKeyword(rtbCodeView, line, "Key", CommentCode, DoubleQuoteEscape, thisLineStart);
			}
			if (line == "Option Strict Off")
			{
				HighlightKeyword(rtbCodeView, line, line, CommentCode, DoubleQuoteEscape, thisLineStart);
			}
			if (line.Contains("In "))
			{
				HighlightKeyword(rtbCodeView, line, "From", CommentCode, DoubleQuoteEscape, thisLineStart);
			}
			HighlightKeyword(rtbCodeView, line, "Where", CommentCode, DoubleQuoteEscape, thisLineStart);
			if (line.Contains("Order By"))
			{
				HighlightKeyword(rtbCodeView, line, "Order By", CommentCode, DoubleQuoteEscape, thisLineStart);
				HighlightKeyword(rtbCodeView, line, "Ascending", CommentCode, DoubleQuoteEscape, thisLineStart);
				HighlightKeyword(rtbCodeView, line, "Descending", CommentCode, DoubleQuoteEscape, thisLineStart);
			}
			if (line.Contains("Group ") && line.Contains("By "))
			{
				HighlightKeyword(rtbCodeView, line, "Group", CommentCode, DoubleQuoteEscape, thisLineStart);
				HighlightKeyword(rtbCodeView, line, "By", CommentCode, DoubleQuoteEscape, thisLineStart);
				HighlightKeyword(rtbCodeView, line, "Into", CommentCode, DoubleQuoteEscape, thisLineStart);
			}
			if (line.Contains("Join ") && line.Contains("On "))
			{
				HighlightKeyword(rtbCodeView, line, "Join", CommentCode, DoubleQuoteEscape, thisLineStart);
				HighlightKeyword(rtbCodeView, line, "Group", CommentCode, DoubleQuoteEscape, thisLineStart);
				HighlightKeyword(rtbCodeView, line, "By", CommentCode, DoubleQuoteEscape, thisLineStart);
				HighlightKeyword(rtbCodeView, line, "Into", CommentCode, DoubleQuoteEscape, thisLineStart);
				HighlightKeyword(rtbCodeView, line, "Equals", CommentCode, DoubleQuoteEscape, thisLineStart);
			}
			if (line == "Option Infer On")
			{
				HighlightKeyword(rtbCodeView, line, line, CommentCode, DoubleQuoteEscape, thisLineStart);
			}
			if (line.Contains("From {"))
			{
				HighlightKeyword(rtbCodeView, line, "From", CommentCode, DoubleQuoteEscape, thisLineStart);
			}
		}

		if (SourceLanguage == AppLanguage.CSharpCode)
		{
			// "async" is colored only on lines that start with an access modifier. A bare "get" or
			// "set" is colored only when the trimmed line is exactly that word.
			if (line.TrimStart().IsAtFirstPositionInExpression("public")
				|| line.TrimStart().IsAtFirstPositionInExpression("private")
				|| line.TrimStart().IsAtFirstPositionInExpression("internal")
				|| line.TrimStart().IsAtFirstPositionInExpression("protected"))
			{
				HighlightKeyword(rtbCodeView, line, "async", CommentCode, DoubleQuoteEscape, thisLineStart);
			}
			HighlightKeyword(rtbCodeView, line, "yield break", CommentCode, DoubleQuoteEscape, thisLineStart);
			HighlightKeyword(rtbCodeView, line, "yield return", CommentCode, DoubleQuoteEscape, thisLineStart);
			if (line.Contains("in "))
			{
				HighlightKeyword(rtbCodeView, line, "from", CommentCode, DoubleQuoteEscape, thisLineStart);
			}
			HighlightKeyword(rtbCodeView, line, "where", CommentCode, DoubleQuoteEscape, thisLineStart);
			HighlightKeyword(rtbCodeView, line, "select", CommentCode, DoubleQuoteEscape, thisLineStart);
			HighlightKeyword(rtbCodeView, line, "let", CommentCode, DoubleQuoteEscape, thisLineStart);
			if (line.Contains("orderby"))
			{
				HighlightKeyword(rtbCodeView, line, "orderby", CommentCode, DoubleQuoteEscape, thisLineStart);
				HighlightKeyword(rtbCodeView, line, "ascending", CommentCode, DoubleQuoteEscape, thisLineStart);
				HighlightKeyword(rtbCodeView, line, "descending", CommentCode, DoubleQuoteEscape, thisLineStart);
			}
			if (line.Contains("group ") && line.Contains("by "))
			{
				HighlightKeyword(rtbCodeView, line, "group", CommentCode, DoubleQuoteEscape, thisLineStart);
				HighlightKeyword(rtbCodeView, line, "by", CommentCode, DoubleQuoteEscape, thisLineStart);
				HighlightKeyword(rtbCodeView, line, "into", CommentCode, DoubleQuoteEscape, thisLineStart);
			}
			if (line.Contains("join ") && line.Contains("on "))
			{
				HighlightKeyword(rtbCodeView, line, "join", CommentCode, DoubleQuoteEscape, thisLineStart);
				HighlightKeyword(rtbCodeView, line, "on", CommentCode, DoubleQuoteEscape, thisLineStart);
				HighlightKeyword(rtbCodeView, line, "group", CommentCode, DoubleQuoteEscape, thisLineStart);
				HighlightKeyword(rtbCodeView, line, "by", CommentCode, DoubleQuoteEscape, thisLineStart);
				HighlightKeyword(rtbCodeView, line, "into", CommentCode, DoubleQuoteEscape, thisLineStart);
				HighlightKeyword(rtbCodeView, line, "equals", CommentCode, DoubleQuoteEscape, thisLineStart);
			}
			if (line.TrimStart().IsAtFirstPositionInExpression("catch"))
			{
				HighlightKeyword(rtbCodeView, line, "when", CommentCode, DoubleQuoteEscape, thisLineStart);
			}
			HighlightKeyword(rtbCodeView, line, "private get", CommentCode, DoubleQuoteEscape, thisLineStart);
			HighlightKeyword(rtbCodeView, line, "public get", CommentCode, DoubleQuoteEscape, thisLineStart);
			HighlightKeyword(rtbCodeView, line, "internal get", CommentCode, DoubleQuoteEscape, thisLineStart);
			HighlightKeyword(rtbCodeView, line, "protected get", CommentCode, DoubleQuoteEscape, thisLineStart);
			HighlightKeyword(rtbCodeView, line, "private set", CommentCode, DoubleQuoteEscape, thisLineStart);
			HighlightKeyword(rtbCodeView, line, "public set", CommentCode, DoubleQuoteEscape, thisLineStart);
			HighlightKeyword(rtbCodeView, line, "internal set", CommentCode, DoubleQuoteEscape, thisLineStart);
			HighlightKeyword(rtbCodeView, line, "protected set", CommentCode, DoubleQuoteEscape, thisLineStart);
			if (line.Trim() == "get")
			{
				HighlightKeyword(rtbCodeView, line, "get", CommentCode, DoubleQuoteEscape, thisLineStart);
			}
			else if (line.Trim() == "set")
			{
				HighlightKeyword(rtbCodeView, line, "set", CommentCode, DoubleQuoteEscape, thisLineStart);
			}
			else if (line.Contains("partial "))
			{
				if (line.Contains("class ") || line.Contains("struct ") || line.Contains("interface "))
				{
					HighlightKeyword(rtbCodeView, line, "partial", CommentCode, DoubleQuoteEscape, thisLineStart);
				}
			}
		}
		if (ConverterOptions.TargetsCppCli)
		{
			HighlightKeyword(rtbCodeView, line, "ref class", CommentCode, DoubleQuoteEscape, thisLineStart);
			HighlightKeyword(rtbCodeView, line, "value class", CommentCode, DoubleQuoteEscape, thisLineStart);
		}
		// Only the first directive that starts the trimmed line as a word is colored, at its first
		// occurrence in the line. The loop then breaks.
		if (PreprocessorDirectives != null && line.TrimStart().Contains('#'))
		{
			foreach (string s in PreprocessorDirectives)
			{
				if (StringHelper.StartsWithWord(line.TrimStart(), s, false, true))
				{
					int index = line.AsInt32Position(s);
					rtbCodeView.Select(index + thisLineStart + 1, s.Length);
					rtbCodeView.SelectionColor = DorbevoSettings.GetSnippetColor(SnippetColorItem.PreprocessorTermItems);
					if (DoubleQuoteEscape)
					{
						if (s == "#if" || s == "#elif")
						{
							int offset = -1;
							while (true)
							{
								// Searching from offset + 1 guarantees progress. Only the
								// "defined" part of each "defined(" is colored.
								offset = StringHelper.IndexOfWord(line, "defined(", offset + 1, false, true, false);
								if (offset <= -1)
								{
									break;
								}
								rtbCodeView.Select(offset + thisLineStart + 1, "defined".Length);
								rtbCodeView.SelectionColor = DorbevoSettings.GetSnippetColor(SnippetColorItem.PreprocessorTermItems);
							}
						}
						else if (s == "#include")
						{
							// Everything after "#include" up to the end of the line gets the
							// include-file color.
							int start = index + "#include".Length;
							int length = line.Length - start;
							rtbCodeView.Select(start + thisLineStart + 1, length);
							rtbCodeView.SelectionColor = DorbevoSettings.GetSnippetColor(SnippetColorItem.IncludeFileItems);
						}
					}
					// Without DoubleQuoteEscape, a line containing " Then" also gets its last
					// "Then" colored, as in "#If X Then".
					if (DoubleQuoteEscape || !line.Contains(" Then"))
					{
						break;
					}
					int index2 = TextSearch.AsInt32LastPosition(line, "Then");
					rtbCodeView.Select(index2 + thisLineStart + 1, "Then".Length);
					rtbCodeView.SelectionColor = DorbevoSettings.GetSnippetColor(SnippetColorItem.PreprocessorTermItems);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Colors each whole-word match found by IndexOfWord. A match is skipped when it follows "::"
	/// or "-&gt;", but only when it sits past column 2. It is also skipped when it follows '[',
	/// unless DoubleQuoteEscape is set.
	/// </summary>
	private static void HighlightKeyword(RichTextBox rtbCodeView, string line, string word, string CommentCode, bool DoubleQuoteEscape, int thisLineStart)
	{
		int searchPos = 0;
		while ((searchPos = StringHelper.IndexOfWord(line, word, searchPos, false, true, false)) > -1)
		{
			//Don't highlight when following a scope or member access operator
			if (searchPos - 2 <= 0 || (line.Substring(searchPos - 2, 2) != "::" && line.Substring(searchPos - 2, 2) != "->"))
			{
				if (DoubleQuoteEscape || searchPos <= 0 || line[searchPos - 1] != '[')
				{
					rtbCodeView.Select(searchPos + thisLineStart + 1, word.Length);
					rtbCodeView.SelectionColor = DorbevoSettings.GetSnippetColor(SnippetColorItem.KeywordItems);
				}
			}
			// The position advances even for skipped matches, so the search always ends.
			searchPos += word.Length;
		}
	}
}
