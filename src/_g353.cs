using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

/// <summary>
/// Line-level cleanup pass: normalises whitespace and statement layout before conversion, and pulls
/// type declarations out of files into a shared type map.
/// </summary>
internal static class _g353
{
	private static readonly string[] Operators = new string[] {"&", "|", "!", "~", "%", "^", "+", "-", "*", "/", "=", "<", ">"};
	private static Dictionary<string, string> EscapableKeywords = new Dictionary<string, string>();

	private const string CommentMarker = "//";
	private static char[] StatementDelimiters = new char[] {'"', '\'', ';', '}', '{', '[', '('};
	private const string VerbatimMarker = "DorbevoTempVerbatim";
	private const string VerbatimOpenTag = "DorbevoTempVerbatimOpenTag";
	private const string VerbatimCloseTag = "DorbevoTempVerbatimCloseTag";
	private const string VerbatimNewLine = "DorbevoTempVerbatimSlashRSlashN";
	private const string VerbatimDoubleQuote = "DorbevoTempVerbatimDoubleQuote";
	private const string VerbatimBackslash = "DorbevoTempVerbatimBackslash";
	private const string VerbatimLineJoin = "\" + \"" + VerbatimNewLine + "\" + \"";

	/// <summary>
	/// Builds the escape set from keys of _g969._g986 that are absent from _g969._g987. Only the
	/// keys are used; the values stay null.
	/// </summary>
	static _g353()
	{
		foreach (string value in _g969._g986.Keys)
			if (!_g969._g987.ContainsKey(value))
				EscapableKeywords.Add(value, null);
	}

	/// <summary>
	/// Returns the cleaned text, or "" when line checking is on, conversion is not forced and the
	/// check fails. lineCount is the final line count minus the blank lines seen.
	/// </summary>
	internal static string _g355(string source, out int lineCount, bool checkLines, bool ignoreDirectives, bool forceConversion, string fileName)
	{
		_g1259._g1267 = checkLines;

		if (_g754._g755)
			_g754._g756(fileName, "CleanupPass");
		
		lineCount = 0;

		List<string> lines = new List<string>();
		lines.AddRange(_g1397._g1409(source));

		// This early return leaves lineCount at 0.
		if (checkLines && !forceConversion && !_g20._g38(lines))
			return "";

		_g468._g472(lines);

		_g360._g362(lines);

		StringBuilder output = new StringBuilder();
		string line = "";
		string comment = "";
		string pendingComment = "";
		int index = -1;
		int blankLines = 0;
		Stack<string> indentStack = new Stack<string>();
		bool joinWithNext = false;
		string joinedText = "";
		bool insideBlock = false;
		int splitLines = 0;
		List<string> trailingComments = new List<string>();
		
		// The lines list grows while the loop runs, because split remainders and carriage-return
		// tails are inserted after index, so the bound is read again on every pass.
		while (index < lines.Count - 1)
		{
			_g1075._g1086();

			try
			{
				++index;

				int insertIndex = index;

				if (lines[index] == "ignore")
					continue;

				// A line equal to "ignore" was consumed by an earlier step, such as a multi-line
				// verbatim string, and produces no output.
				line = lines[index].TrimEnd('\r');

				// A trailing ";;" loses one semicolon unless the last character is inside a string
				// or comment, as judged by _g1397._g1466.
				if (_g1382._g1386(line, ";;") && !_g1397._g1466(line, line.Length - 1))
					line = line.Substring(0, line.Length - 1);

				int carriageReturn = _g1382._g1392(line, '\r');

				// An embedded carriage return splits the line: the tail is inserted as the next
				// line and handled on a later pass.
				if (carriageReturn > -1)
				{
					++insertIndex;
					lines.Insert(insertIndex, line.Substring(carriageReturn + 1));
					line = line.Substring(0, carriageReturn);
				}

				if (_g754._g755)
					_g754._g757(line);

				_g1800._g1835(ref line);

				bool alreadySplit;

				// splitLines counts remainders inserted by an earlier split. Such lines skip the
				// rewrites below so they are not applied twice.
				if (splitLines > 0)
				{
					--splitLines;
					alreadySplit = true;
				}
				else
					alreadySplit = false;

				// For comment lines only leading tabs are expanded, so tabs inside the comment
				// text stay as they are.
				if (_g1382._g1385(line.Trim(), CommentMarker))
				{
					if (_g1382._g1387(line, "\t") > -1)
					{
						int count = line.Length - line.TrimStart(new char[] {}).Length;
						line = line.Substring(0, count).Replace("\t", _g1800._g1822) + line.Substring(count);
					}
				}
				else
				{
					_g1397._g1438(ref line, "\t", _g1800._g1822, true, false);
				}

				// Every line is handled except a "<%@WebHandler" directive line, which goes
				// straight to output unchanged.
				if (_g1382._g1392(line, '<') <= -1 || _g1382._g1392(line, '%') <= -1 || !_g1382._g1385(line.Replace(" ", ""), "<%@WebHandler"))
				{
					comment = "";

					if (_g1382._g1385(line.Trim(), CommentMarker))
					{
						// While a statement is being joined with the next line, comment lines are
						// held back and written after the joined statement.
						if (joinWithNext)
						{
							trailingComments.Add(line.Replace("//Dorbevo continue code after comment", ""));
							continue;
						}

						AppendLine(output, line, ref comment, trailingComments);
						continue;
					}
					else if (!_g1382._g1383(line.Trim(), '#'))
					{
						_g1075._g1106 = line;

						_g1664._g1695(ref line, out comment);

						// A comment from a line that was merged into this one is carried over and
						// attached here.
						if (pendingComment.Length > 0)
						{
							if (comment.Length == 0)
								comment = pendingComment;
							else
								comment += " - " + pendingComment;

							pendingComment = "";
						}

						if (!alreadySplit)
						{
							ConvertVerbatimStrings(ref line, lines, index);

							if (joinWithNext)
							{
								if (line.Trim().Length == 0)
									continue;

								line = joinedText + " " + line.Trim();
								joinWithNext = false;
								joinedText = "";
							}

							if (line.Trim() == "{;")
								line = _g1397._g1407(line) + "{";

							_g1397._g1438(ref line, "} ;", "};", true, true);

							_g1397._g1440(ref line, _g2121._g2157 + " " + _g2121._g2173, _g2121._g2173 + " " + _g2121._g2157, false);

							ReorderModifiers(ref line);

							_g1397._g1459(ref line);

							_g1397._g1440(ref line, _g2121._g2184 + " [", _g2121._g2184 + "[", false);

							_g1397._g1438(ref line, " .", ".", true, false);

							_g1075._g1106 = line;
						}

						if (line.Trim().Length == 0)
						{
							++blankLines;
							AppendLine(output, line, ref comment, trailingComments);
							continue;
						}
						else
						{
							string trimmed = line.Trim();

							// A line made only of null characters counts as blank and is written
							// as empty.
							if (trimmed.Trim(new char[] {'\0'}).Length == 0)
							{
								line = "";
								++blankLines;
								AppendLine(output, line, ref comment, trailingComments);
								continue;
							}
						}

						// "= delegate{};" initialisers are cut to a plain declaration ending in
						// ";".
						if (_g367._g376(line) && _g1382._g1386(line.Replace(" ", ""), "=delegate{};"))
						{
							int equalsIndex = _g1382._g1395(line, '=');
							line = line.Substring(0, equalsIndex).TrimEnd(new char[] {}) + ";";
						}

						string nextLine = "";

						int nextIndex;

						// Finds the next meaningful line used to decide where statements split.
						// ignoreDirectives selects which look-ahead helper does the search.
						if (ignoreDirectives)
							nextIndex = _g1664._g1700(lines, index + 1, true);
						else
							nextIndex = _g1664._g1701(lines, index + 1, true);

						if (nextIndex > -1)
						{
							nextLine = lines[nextIndex].Trim();
							string nextComment;
							_g1664._g1695(ref nextLine, out nextComment);
						}

						bool incomplete;int splitPos;int openBracePos;
						_g356(ref line, nextLine, indentStack, insideBlock, out incomplete, out splitPos, out openBracePos);

						// When a brace block stays open and _g468._g473 consumes it, the line is
						// not written here. Its comment is kept for the line that is written
						// later.
						if (incomplete && openBracePos > -1 && _g468._g473(line, lines, ref index, openBracePos))
						{
							if (comment.Length > 0)
							{
								pendingComment = comment;
								comment = "";
							}

							continue;
						}
						else
						{
							if (splitPos > -1)
							{
								// A split position on the last character means nothing follows, so
								// there is nothing to split off.
								if (splitPos < line.Length - 1)
								{
									++splitLines;

									string remainder = line.Substring(splitPos + 1).TrimStart(new char[] {});

									// A lone ";" left after a statement that starts with the
									// _g2121._g2196 keyword stays on the same line.
									if (!(remainder.TrimEnd(new char[] {}) == ";" && _g1397._g1412(line.TrimStart(new char[] {}), _g2121._g2196, false, true)))
									{
										line = line.Substring(0, splitPos + 1).TrimEnd(new char[] {});

										bool indentRemainder;
										bool closesBlock = false;
										bool outdentRemainder = false;

										// The chain below picks the indentation of the split-off
										// remainder: the saved block indentation, one level less,
										// the same level, or one level more.
										if (_g1382._g1383(remainder, '}'))
										{
											closesBlock = true;
											indentRemainder = false;
										}
										else if (_g1382._g1384(line, '{'))
										{
											indentRemainder = true;
										}
										else if (_g1382._g1383(remainder, '{'))
										{
											indentRemainder = false;
										}
										else if (_g1382._g1384(line, '}'))
										{
											indentRemainder = false;
										}
										else if (_g1382._g1385(remainder.TrimStart(new char[] {}), _g2121._g2128 + " ") || _g1382._g1385(remainder.TrimStart(new char[] {}), _g2121._g2133 + ":"))
										{
											outdentRemainder = true;
											indentRemainder = false;
										}
										else if (_g1382._g1385(remainder.TrimStart(new char[] {}), _g2121._g2137 + " ") || remainder.Trim() == _g2121._g2137)
										{
											outdentRemainder = true;
											indentRemainder = false;
										}
										else if (_g1382._g1384(line, ';'))
										{
											indentRemainder = false;
										}
										else if (_g1382._g1384(line, ':'))
										{
											if (_g1382._g1385(line.TrimStart(new char[] {}), _g2121._g2128 + " ") || _g1382._g1385(line.TrimStart(new char[] {}), _g2121._g2133))
												indentRemainder = true;
											else
												indentRemainder = false;
										}
										else
											indentRemainder = true;

										// If the previous line matches _g367._g395, the remainder
										// is outdented even when no branch above asked for it.
										if (!indentRemainder && !outdentRemainder && index > 0 && _g367._g395(lines[index - 1]))
											outdentRemainder = true;

										if (closesBlock && indentStack.Count > 0)
										{
											lines.Insert(index + 1, indentStack.Peek() + remainder);
										}
										else if (outdentRemainder)
										{
											string indent = _g1397._g1407(line);

											// Removing one indent unit can never make the
											// indentation negative: shorter indents become empty.
											if (indent.Length > _g1800._g1822.Length)
												_g1397._g1501(ref indent, _g1800._g1822.Length);
											else
												indent = "";

											lines.Insert(index + 1, indent + remainder);
										}
										else
										{
											lines.Insert(index + 1, _g1397._g1407(line) + (indentRemainder ? _g1800._g1822 : "") + remainder);
										}
									}
								}
							}
							else if (lines.Count > index + 1 && nextLine.Length > 0)
							{
								if (incomplete)
								{
									// If directive lines sit between this incomplete line and the
									// next code, an #if is handed to _g468._g522, and #elif, #else
									// or #endif force the line out as it is instead of joining.
									if (nextIndex > index + 1)
									{
										int directiveIndex = _g1664._g1699(lines, index + 1);

										string directive = lines[directiveIndex].TrimStart(new char[] {}).Replace(" ", "");
										
										if (_g1382._g1383(directive, '#'))
										{
											if (_g1382._g1385(directive, "#if"))
											{
												_g468._g522(lines, line, directiveIndex);
												continue;
											}
											else if (_g1382._g1385(directive, "#elif") || _g1382._g1385(directive, "#else") || _g1382._g1385(directive, "#endif"))
											{
												AppendLine(output, line, ref comment, trailingComments);
												continue;
											}
										}
									}

									// The incomplete line is held back and joined with the next
									// non-empty line; its comment waits in pendingComment.
									joinWithNext = true;
									joinedText = line;

									if (comment.Length > 0)
									{
										pendingComment = comment;
										comment = "";
									}

									_g1075._g1087(output);
									continue;
								}
								else
								{
									joinWithNext = false;
									joinedText = "";
								}
							}

							_g1664._g1675(ref line);

							// insideBlock stays set until a line that is only "}" or "};". _g356
							// uses it to avoid splitting lines inside that block.
							if (insideBlock)
							{
								if (line.Trim() == "}" || line.Trim() == "};")
									insideBlock = false;
							}
							else if (_g367._g375(line) && _g468._g479(line, lines, index))
								insideBlock = true;

							_g1075._g1106 = line;
						}
					}

					if (line.Trim() != "{" && line.Trim() != "}")
					{
						if (_g1382._g1383(line.Trim(), '#'))
						{
							_g1664._g1695(ref line, out comment);

							bool handled;

							_g468._g527(line, lines, index, out handled);

							if (handled)
								continue;

							_g468._g528(line, lines, index, out handled);

							if (handled)
								continue;

							if (_g1382._g1385(line.TrimStart(new char[] { }), "#if"))
							{
								_g468._g510(lines, index, _g356);
							}

							_g1938._g1955(ref line);

							if (line.Length == 0)
								continue;
						}
						else
						{
							EscapeKeywords(ref line);

							_g468._g532(ref line, lines, ref insertIndex);

							_g1938._g1959(ref line);
							
							_g1938._g1967(ref line);

							if (_g1382._g1387(line, _g2121._g2166) > -1)
							{
								foreach(string value in Operators)
									_g1397._g1438(ref line, _g2121._g2166 + value, _g2121._g2166 + " " + value, false, false);
							}

							ConvertNullableShorthand(ref line);

							// Drops the space before a trailing ';', except on a line that is only
							// ';'.
							if (_g1382._g1386(line, " ;") && line.Trim() != ";")
								line = line.Substring(0, line.Length - 2) + ";";

							if (_g1397._g1448(line, ". ", 0, false, true) > -1)
								_g1397._g1438(ref line, ". ", ".", true, false);
						}
					}
				}

				AppendLine(output, line, ref comment, trailingComments);
			}
			catch
			{
				_g1075._g1084 = false;
				_g1075._g1097(output, _g1066.ToDo, "The following line could not be converted:");
				output.Append(_g1397._g1402 + _g1075._g1106);
			}
		}

		lineCount = lines.Count - blankLines;

		if (_g754._g755)
			_g754._g758();

		return output.ToString();
	}

	/// <summary>
	/// Comments go after the line, and then any held trailing comment lines, each on its own line.
	/// </summary>
	private static void AppendLine(StringBuilder output, string line, ref string comment, List<string> trailingComments)
	{
		_g1075._g1087(output);

		if (output.Length == 0)
			output.Append(line);
		else
			output.Append(_g1397._g1402 + line);

		if (comment.Length > 0)
		{
			output.Append(" //" + comment);
			comment = "";
		}

		if (trailingComments.Count > 0)
		{
			for (int i = 0; i < trailingComments.Count; i++)
				output.Append(_g1397._g1402 + trailingComments[i]);

			trailingComments.Clear();
		}
	}

	private static void EscapeKeywords(ref string line)
	{
		// "partial" is never escaped with '@'.
		foreach (string keyword in EscapableKeywords.Keys)
			if (keyword != "partial")
				_g1397._g1438(ref line, keyword, "@" + keyword, true, false);
	}

	private static void ConvertNullableShorthand(ref string line)
	{
		int question = -1;

		// A "??" pair is skipped as one token and is not read as a nullable mark.
		while ((question = _g1397._g1448(line, "?", question + 1, true, true)) > -1)
		{
			if (question + 1 < line.Length && line[question + 1] == '?')
			{
				++question;
				continue;
			}

			int colon = _g1397._g1448(line, ":", question, true, true);

			if (colon > -1)
			{
				// The colon must sit at the same parenthesis depth as the '?', otherwise it is not
				// the matching conditional ':'. If no colon matches, the '?' is treated as
				// nullable.
				while (_g1397._g1471(line, question, _g1381.Round) != _g1397._g1471(line, colon, _g1381.Round))
				{
					colon = _g1397._g1448(line, ":", colon + 1, true, true);

					if (colon == -1)
						break;
				}

				if (colon > -1)
				{
					// "x ?" with whitespace before it, followed by a matching ':', is taken to be
					// a conditional and is skipped.
					if (question - 1 > -1 && char.IsWhiteSpace(line[question - 1]))
						continue;

					if (_g1397._g1412(line.TrimStart(new char[] {}), _g2121._g2178 + " ", false, !(_g1993._g1998 == _g1.VBCode)) || !_g1664._g1694(line.Substring(0, question).Trim().Replace(" ", "")))
					{
						int after;
						_g468._g497(line, question, out after);

						if (!_g1397._g1412(line.Substring(after).TrimStart(new char[] {}), _g2121._g2162 + " ", false, !(_g1993._g1998 == _g1.VBCode)))
							continue;
					}
				}
			}

			string typeName = _g1397._g1486(line.Substring(0, question));

			if (typeName.Length > 0)
			{
				_g1397._g1438(ref line, typeName + "?", "Nullable<" + typeName + ">", false, false);
				_g1397._g1438(ref line, typeName + " ?", "Nullable<" + typeName + ">", false, false);
			}
		}
	}
	/// <summary>
	/// Swaps adjacent modifiers, moving any of the first group in front of the second group, and
	/// repeats until the line no longer changes. Word orders that need several swaps need several
	/// rounds.
	/// </summary>
	private static void ReorderModifiers(ref string line)
	{
		string[] first = new string[] {_g2121._g2171, _g2121._g2174, _g2121._g2173 + " " + _g2121._g2157, _g2121._g2173, _g2121._g2157};
		string[] second = new string[] {_g2121._g2181, _g2121._g2179, _g2121._g2122, _g2121._g2193, _g2121._g2168, _g2121._g2162};
		bool changed = true;
		string previous = line;

		while (changed)
		{
			for (int i = 0; i < first.Length; ++i)
				for (int x = 0; x < second.Length; ++x)
					_g1397._g1440(ref line, second[x] + " " + first[i], first[i] + " " + second[x], false);

			if (line != previous)
			{
				changed = true;
				previous = line;
			}
			else
				changed = false;
		}
	}

	/// <summary>
	/// Finds where line should be split. splitPos is the last index kept on this line; incomplete
	/// means the statement continues on a later line; openBracePos marks an unclosed brace that
	/// opened an initializer.
	/// </summary>
	internal static void _g356(ref string line, string nextLine, Stack<string> indentStack, bool insideBlock, out bool incomplete, out int splitPos, out int openBracePos)
	{
		incomplete = false;
		splitPos = -1;
		openBracePos = -1;

		string trimmed = line.TrimStart(new char[] {});

		// A line starting with a string literal is never split.
		if (_g1382._g1383(trimmed, '"'))
			return;

		if (trimmed == "{")
		{
			indentStack.Push(_g1397._g1407(line));
			return;
		}
		else if (trimmed == "}" || trimmed == "};")
		{
			if (indentStack.Count > 0)
				indentStack.Pop();

			return;
		}
		else if (_g1382._g1383(trimmed, '{'))
		{
			indentStack.Push(_g1397._g1407(line));

			splitPos = _g1382._g1392(line, '{');
			return;
		}
		else if (_g1382._g1385(trimmed, "};"))
		{
			if (indentStack.Count > 0)
				indentStack.Pop();

			splitPos = _g1382._g1392(line, '}') + 1;
			return;
		}
		else if (_g1382._g1383(trimmed, '}'))
		{
			if (indentStack.Count > 0)
				indentStack.Pop();

			if (!_g1382._g1385(line.Replace(" ", ""), "}while"))
			{
				splitPos = _g1382._g1392(line, '}');
				return;
			}
		}

		if (insideBlock)
		{
			int closeBrace = _g1397._g1448(line, '}', 0);

			if (closeBrace > -1)
			{
				// Inside a tracked block, the split falls just before the first '}' so the brace
				// starts a new line.
				splitPos = closeBrace - 1;
				return;
			}

			if (_g1382._g1384(trimmed, ','))
			{
				if (!_g1382._g1383(trimmed, '[') || !_g1397._g1471(trimmed, trimmed.Length - 1, _g1381.Square))
				{
					return;
				}
			}
			else if (_g1382._g1383(nextLine, '}'))
			{
				return;
			}
		}

		int keywordLength = 0;
		bool hasCondition = false;
		string firstWord = _g1397._g1483(trimmed);

		if (firstWord == _g2121._g2135)
			keywordLength = _g2121._g2135.Length;
		else if (firstWord == _g2121._g2187)
			keywordLength = _g2121._g2187.Length;
		else if (firstWord == _g2121._g2144)
			keywordLength = _g2121._g2144.Length;
		else if (firstWord == _g2121._g2137)
		{
			if (_g1397._g1412(trimmed.Substring(_g2121._g2137.Length).TrimStart(new char[] {}), _g2121._g2152, false, true))
				hasCondition = true;
			else
				keywordLength = _g2121._g2137.Length;
		}
		else if (firstWord == _g2121._g2129)
		{
			int afterKeyword = _g1382._g1387(line, _g2121._g2129) + _g2121._g2129.Length;

			if (_g1397._g1477(line, afterKeyword) == '(')
				hasCondition = true;
			else if (trimmed == _g2121._g2129 && _g1382._g1383(nextLine, '('))
				hasCondition = true;
		}
		else if (firstWord == _g2121._g2152 || firstWord == _g2121._g2146 || firstWord == _g2121._g2146 + _g2121._g2136 || firstWord == _g2121._g2196 || firstWord == _g2121._g2183 || firstWord == _g2121._g2191 || firstWord == _g2121._g2160 || firstWord == _g2121._g2145)
		{
			hasCondition = true;
		}
		else if (_g1397._g1412(trimmed, _g2121._g2128, false, true))
		{
			int colon = _g1397._g1448(line, ':', 0);

			if (colon > -1)
				keywordLength = line.Substring(0, colon + 1).Trim().Length;
		}
		else if (_g1382._g1392(line, ':') > -1)
		{
			int colon = _g1397._g1448(trimmed, ':', 0);

			if (colon > -1)
			{
				int question = _g1382._g1392(trimmed, '?');

				if (question == -1 || question > colon)
				{
					// A "::" is not a label colon.
					if (colon == trimmed.Length - 1 || trimmed[colon + 1] != ':')
					{
						string label = trimmed.Substring(0, colon).TrimEnd(new char[]{});

						if (_g1664._g1694(label))
							keywordLength = colon + 1;
					}
				}
			}
		}

		if (hasCondition)
		{
			int openParen = _g1382._g1392(line, '(');

			if (openParen > -1)
			{
				int closeParen = _g1397._g1457(line, openParen, _g1381.Round);

				if (closeParen > -1 && closeParen < line.Length)
				{
					splitPos = closeParen;
					return;
				}
				else
				{
					incomplete = true;
					return;
				}
			}
			else if (!_g1382._g1384(line, ';'))
			{
				incomplete = true;
				return;
			}
		}
		else if (keywordLength > 0)
		{
			if (trimmed.Length > keywordLength)
			{
				string currIndent = _g1397._g1407(line);
				
				// splitPos is the last character of the keyword or label. For example, indent 4
				// with the 5-character keyword "else:" gives 4 + 5 - 1 = 8.
				splitPos = currIndent.Length + keywordLength - 1;
			}

			return;
		}

		int index = -1;

		// Scans delimiters left to right, skipping over string and char literals. An unterminated
		// literal marks the line as incomplete.
		while (index < line.Length - 1 && (index = line.IndexOfAny(StatementDelimiters, index + 1)) > -1)
		{
			if (!char.IsWhiteSpace(line[index]))
			{
				if (line[index] == '"')
				{
					index = _g1397._g1470(line, index);

					if (index == -1)
					{
						incomplete = true;
						return;
					}
				}
				else if (line[index] == '\'')
				{
					index = _g1397._g1469(line, index);

					if (index == -1)
					{
						incomplete = true;
						return;
					}
				}
				else
				{
					if (line[index] == ';')
					{
						splitPos = index;
						return;
					}
					else if (line[index] == '}')
					{
						// A '}' followed by more text splits before the brace, unless the text
						// starts with the _g2121._g2196 keyword.
						if (index < line.Length - 1 && !_g1397._g1412(line.Substring(index + 1).TrimStart(new char[] {}), _g2121._g2196, false, true))
						{
							splitPos = index - 1;
							return;
						}
					}
					else if (line[index] == '{')
					{
						char previous = _g1397._g1479(line, index - 1);

						if (previous == ']')
						{
							int closeBracket = _g1382._g1395(line, ']', index);
							int openBracket = _g1397._g1458(line, closeBracket, _g1381.Square);

							if (openBracket > -1 && _g1397._g1485(line.Substring(0, openBracket)) == _g2121._g2184)
							{
								splitPos = index - 1;
								return;
							}
						}
						else if (previous != '=')
						{
							// A '{' after `new Type` or `new Type(args)` opens an object
							// initializer and stays on the line. Any other '{' not after '='
							// starts a split.
							bool isInitializer = false;

							if (_g1397._g1486(line.Substring(0, index)) == _g2121._g2162)
								isInitializer = true;
							else
							{
								int newKeyword = _g1397._g1462(line, _g2121._g2162, index, false, true);

								if (newKeyword > -1 && newKeyword < index)
								{
									int typeStart = newKeyword + _g2121._g2162.Length;
									string typeName = line.Substring(typeStart, index - typeStart).Trim();

									if (_g1382._g1384(typeName, ')'))
									{
										int open = _g1397._g1458(typeName, typeName.Length - 1, _g1381.Round);

										if (open > -1)
											typeName = typeName.Substring(0, open).TrimEnd(new char[] {});
									}

									if (_g1382._g1384(typeName, '>'))
									{
										int open = _g1397._g1458(typeName, typeName.Length - 1, _g1381.Angle);

										if (open > -1)
											typeName = typeName.Substring(0, open).TrimEnd(new char[] {});
									}

									if (typeName.Length > 0 && _g1664._g1694(typeName))
										isInitializer = true;
								}
							}

							if (!isInitializer)
							{
								splitPos = index - 1;
								return;
							}
						}

						int openBrace = index;
						index = _g1397._g1457(line, index, _g1381.Curly);

						if (index == -1)
						{
							openBracePos = openBrace;
							incomplete = true;
							return;
						}
					}
					else if (line[index] == '[')
					{
						index = _g1397._g1493(line, index, _g1381.Square);

						if (index == -1)
						{
							incomplete = true;
							return;
						}

						if (index == line.Length - 1 && _g1382._g1385(trimmed.Replace(" ", ""), "[assembly"))
						{
							return;
						}
					}
					else if (line[index] == '(')
					{
						int openParen = index;

						index = _g1397._g1457(line, index, _g1381.Round);

						if (index == -1)
						{
							incomplete = true;
							return;
						}

						int keyword = _g1397._g1451(line, _g2121._g2134, openParen, false, true);

						if (keyword > -1 && keyword < index)
						{
							char following = _g1397._g1477(line, keyword + _g2121._g2134.Length);

							if (following == '(')
							{
								int start = _g1382._g1392(line, '(', keyword);
								int end = _g1397._g1457(line, start, _g1381.Round);

								if (end > -1 && _g1397._g1477(line, end + 1) == '{')
								{
									splitPos = end;
									return;
								}
							}
							else if (following == '{')
							{
								int brace = _g1382._g1392(line, '{', keyword + _g2121._g2134.Length);

								splitPos = brace - 1;
								return;
							}
						}

						keyword = _g1397._g1451(line, "=>", openParen, false, true);

						if (keyword > -1 && keyword < index)
						{
							char following = _g1397._g1477(line, keyword + "=>".Length);

							if (following == '(')
							{
								int start = _g1382._g1392(line, '(', keyword);
								int end = _g1397._g1457(line, start, _g1381.Round);

								if (end > -1 && _g1397._g1477(line, end + 1) == '{')
								{
									splitPos = end;
									return;
								}
							}
							else if (following == '{')
							{
								int brace = _g1382._g1392(line, '{', keyword + "=>".Length);

								splitPos = brace - 1;
								return;
							}
						}
					}
				}
			}
		}

		// No delimiter decided the split, so the next line decides. A next line starting with '{'
		// makes this line incomplete when it ends in '=', in an attribute, or in `new Type`.
		if (_g1382._g1383(nextLine, '{'))
		{
			if (_g1382._g1384(trimmed, ']'))
			{
				if (!_g367._g378(line))
				{
					incomplete = true;
					return;
				}
			}
			else if (_g1382._g1384(trimmed, '='))
			{
				incomplete = true;
				return;
			}
			else
			{
				int newPos = _g1397._g1462(line, _g2121._g2162, line.Length - 1, false, true);

				if (newPos > -1 && _g1382._g1392(line, ';', newPos) == -1)
				{
					if (newPos + _g2121._g2162.Length == line.Length)
					{
						incomplete = true;
						return;
					}

					string typeName = line.Substring(newPos + _g2121._g2162.Length).Trim();

					if (_g1382._g1384(typeName, ')'))
					{
						int open = _g1397._g1458(typeName, typeName.Length - 1, _g1381.Round);

						if (open > -1)
							typeName = typeName.Substring(0, open).TrimEnd(new char[] {});
					}

					if (_g1382._g1384(typeName, '>'))
					{
						int open = _g1397._g1458(typeName, typeName.Length - 1, _g1381.Angle);

						if (open > -1)
							typeName = typeName.Substring(0, open).TrimEnd(new char[] {});
					}

					if (typeName.Length > 0 && _g1664._g1694(typeName))
					{
						incomplete = true;
						return;
					}
				}
			}
		}
		else if (_g1382._g1383(nextLine, '}'))
		{
			if (line.Contains("{"))
			{
				incomplete = true;
				return;
			}
		}
		else
			incomplete = true;
	}

	internal static bool _g357(string line)
	{
		return _g1382._g1387(line, VerbatimMarker) > -1;
	}

	private static void ConvertVerbatimStrings(ref string line, List<string> lines, int index)
	{
		int nextLine = index + 1;
		int start = -2;

		while ((start = _g1397._g1448(line, "@\"", start + 2, false, true)) > -1)
		{
			// Dropping the '@' turns the verbatim literal into an ordinary one. start then points
			// at its opening quote, so start + 2 in the loop condition resumes past it.
			line = line.Remove(start, 1);

			if (_g256._g277)
				line = line.Insert(start + 1, VerbatimOpenTag);

			int end;

			if (start + 1 < line.Length)
				end = FindVerbatimStringEnd(line, start + 1);
			else
				end = -1;

			// If the literal does not close on this line, the following lines are appended one by
			// one until a closing quote is found. If none is found, end stays -1 and no escaping
			// is done.
			if (end == -1)
			{
				for (int i = nextLine; i < lines.Count; ++i)
				{
					int lastChar = line.Length - 1;
					line = line + VerbatimLineJoin + lines[i].TrimEnd('\r');
					// Lines merged into this literal are marked "ignore" so that the main loop in
					// _g355 skips them.
					lines[i] = "ignore";

					// The search resumes just after the join text, so quotes in the join (which
					// look like a doubled-quote escape) are not taken for the literal's end.
					end = FindVerbatimStringEnd(line, 1 + lastChar + VerbatimLineJoin.Length);

					if (end > -1)
					{
						nextLine = i + 1;
						break;
					}
				}
			}

			if (end > -1)
			{
				if (_g256._g277)
				{
					line = line.Insert(end, VerbatimCloseTag);
					end += VerbatimCloseTag.Length;
				}

				int emptyJoin = -1;

				// Removing an empty-string join shortens the text before end, so end is reduced by
				// the removed length (6 - 1 = 5 characters).
				while ((emptyJoin = _g1397._g1448(line, "+ \"\" +", emptyJoin + 1, false, true)) > -1)
				{
					_g1397._g1437(ref line, emptyJoin, ("+ \"\" +").Length, "+");
					end -= ("+ \"\" +").Length - "+".Length;
				}

				// Each backslash inside the literal is doubled or replaced by a placeholder, and
				// end moves by the growth. Starting from start - 1 and stepping by 2 skips over
				// the backslash pair just inserted.
				for (int i = start - 1; i + 2 < line.Length && (i = _g1382._g1387(line, "\\", i + 2)) > -1;)
				{
					if (i > end)
						break;

					if (_g256._g277)
					{
						_g1397._g1437(ref line, i, 1, VerbatimBackslash);
						end += VerbatimBackslash.Length - 1;
					}
					else
					{
						_g1397._g1437(ref line, i, 1, "\\\\");
						++end;
					}
				}

				// Doubled quotes inside the literal become the quote placeholder or an escaped
				// quote. The loop stops at the literal's end so that an "" after the closing quote
				// is left alone.
				for (int i = start; i + 1 < line.Length && (i = _g1382._g1387(line, "\"\"", i + 1)) > -1;)
				{
					if (i + 1 >= end)
						break;

					if (_g256._g277)
					{
						_g1397._g1437(ref line, i, 2, VerbatimDoubleQuote);
						end += VerbatimDoubleQuote.Length - 2;
					}
					else
						_g1397._g1437(ref line, i, 2, "\\\"");
				}
			}
		}

		// Without raw-string tagging, line-join markers become a literal \r\n escape inside the
		// ordinary string.
		if (!_g256._g277)
			line = line.Replace(VerbatimNewLine, "\\r\\n");
	}

	internal static void _g358(ref string line)
	{
		int start = -1;

		// Only literals tagged by ConvertVerbatimStrings are handled; a start tag with no close
		// tag ends the scan and leaves the rest of the line as it is.
		while ((start = _g1382._g1387(line, "\"" + VerbatimOpenTag, start + 1)) > -1)
		{
			int closeTag = _g1382._g1387(line, VerbatimCloseTag, start + VerbatimOpenTag.Length);

			if (closeTag == -1)
				break;

			string delimiter = "";

			int contentStart = start + "\"".Length + VerbatimOpenTag.Length;

			string content = line.Substring(contentStart, closeTag - contentStart);

			// Lengthens the raw-string delimiter with '*' while the content ends in ")" followed
			// by an escaped quote, so the closing sequence cannot end the raw string early.
			// Example: content ending in `)"` gets delimiter "*", giving R"*(...)"*".
			while (_g1382._g1386(content, delimiter + ")" + VerbatimDoubleQuote))
				delimiter += "*";

			content = content.Replace(VerbatimDoubleQuote, "\"");
			// Undoes the line joins that ConvertVerbatimStrings added for multi-line literals,
			// putting real line breaks back inside the raw string.
			content = content.Replace(VerbatimLineJoin, _g1397._g1402);
			content = content.Replace("\" + L\"" + VerbatimNewLine + "\" + L\"", _g1397._g1402);
			content = content.Replace(VerbatimBackslash, "\\");

			int closingQuote = _g1382._g1387(line, "\"", closeTag);

			if (closingQuote == -1)
				break;

			// Replaces everything from the opening quote through the first quote after the close
			// tag with R"delim(content)delim", so a line can hold several converted strings,
			// handled left to right.
			_g1397._g1437(ref line, start, 1 + closingQuote - start, "R\"" + delimiter + "(" + content + ")" + delimiter + "\"");
		}
	}

	/// <summary>
	/// Returns the index of the first lone quote at or after startIndex, treating "" as an escaped
	/// quote. Returns -1 if the text ends first.
	/// </summary>
	private static int FindVerbatimStringEnd(string text, int startIndex)
	{
		for (int i = startIndex; i < text.Length; ++i)
		{
			if (text[i] == '"')
			{
				if (i < text.Length - 1 && text[i + 1] == '"')
				{
					++i;
					continue;
				}
				else
					return i;
			}
		}

		return -1;
	}

	/// <summary>
	/// Moves class, struct and interface declarations whose line matches the _g2121._g2170 keyword
	/// into types. The key is namespace.name, plus " - generic" and a count when there are several
	/// type parameters.
	/// </summary>
	internal static void _g359(string source, string filePath, Dictionary<string, _g768> types, Encoding encoding, out bool typesFound, out bool fileDeleted)
	{
		typesFound = false;
		fileDeleted = false;

		bool hasOtherCode = false;

		StringBuilder output = new StringBuilder();
		string comment = "";

		List<string> lines = new List<string>();
		lines.AddRange(_g1397._g1409(source));

		List<string> headerLines = new List<string>();
		Stack<string> namespaces = new Stack<string>();
		Stack<_g465> braceCounters = new Stack<_g465>();

		bool pastHeader = false;

		int index = -1;

		while (index < lines.Count - 1)
		{
			++index;

			string line = lines[index].TrimEnd('\r');

			// Leading using-lines, comments and blanks are collected as a header and passed with
			// every type taken from this file.
			if (!pastHeader && (_g1382._g1385(line.TrimStart(new char[] {}), _g2121._g2191 + " ") || _g1382._g1385(line.Trim(), CommentMarker) || line.Trim().Length == 0))
			{
				headerLines.Add(line);
			}
			else if (!_g1382._g1385(line.Trim(), CommentMarker) && line.Trim().Length != 0)
			{
				_g1664._g1695(ref line, out comment);

				if (line.Trim() == "{")
				{
					if (braceCounters.Count > 0)
						++braceCounters.Peek()._g466;
				}
				else if (_g468._g481(line.Trim()))
				{
					if (namespaces.Count > 0)
					{
						// Each namespace has its own brace counter. The namespace is left when its
						// counter comes back to 0.
						--braceCounters.Peek()._g466;

						if (braceCounters.Peek()._g466 == 0)
						{
							namespaces.Pop();
							braceCounters.Pop();
						}
					}
				}
				else if (_g367._g377(line) || _g367._g375(line))
				{
					hasOtherCode = true;
					pastHeader = true;
				}
				else
				{
					bool isDeclaration = _g468._g479(line, lines, index);

					if (isDeclaration)
					{
						if (_g1382._g1385(line.TrimStart(new char[] {}), _g2121._g2161 + " "))
						{
							namespaces.Push(_g367._g408(line));
							braceCounters.Push(new _g465());
							pastHeader = true;
						}
						else
						{
							bool isClass = false;
							bool isStruct = false;
							bool isInterface = false;

							if (_g367._g372(line))
								isClass = true;
							else if (_g367._g373(line))
								isStruct = true;
							else if (_g367._g374(line))
								isInterface = true;

							if (isClass || isStruct || isInterface)
							{
								pastHeader = true;

								if (_g1397._g1451(line, _g2121._g2170, 0, false, true) == -1)
								{
									hasOtherCode = true;
								}
								else
								{
									string namespaceName = _g1341._g1342(namespaces);

									string typeName;
									_g1572 typeKind;

									if (isClass)
									{
										typeName = _g367._g385(line);
										typeKind = _g1572.ClassType;
									}
									else if (isStruct)
									{
										typeName = _g367._g386(line);
										typeKind = _g1572.StructType;
									}
									else
									{
										typeName = _g367._g387(line);
										typeKind = _g1572.InterfaceType;
									}

									string header;
									string genericParameters;
									string baseTypes;
									string constraints;
									_g367._g413(line, out header, out genericParameters, out baseTypes, out constraints);

									string key;

									if (namespaceName.Length > 0)
										key = namespaceName + "." + typeName;
									else
										key = typeName;

									if (genericParameters.Length > 0)
									{
										string parameters = _g1397._g1488(genericParameters, 0, _g1381.Angle);
										int count = _g1397._g1446(parameters, ',').Length;

										if (count == 1)
											key += " - generic";
										else
										{
											key += " - generic " + count.ToString();
										}
									}

									int typeEnd = _g468._g482(lines, index + 1);
									List<string> typeLines = new List<string>();
									_g468._g493(lines, index, typeLines);

									if (types.ContainsKey(key))
										types[key]._g781(header, genericParameters, constraints, headerLines, "", baseTypes, typeLines);
									else
									{
										string directory = Path.GetDirectoryName(filePath);

										types.Add(key, new _g768(typeKind, header, genericParameters, constraints, headerLines, "", baseTypes, typeLines, namespaces, directory, encoding));
									}

									typeLines.Clear();

									// Skips past the extracted type, so its lines are not written
									// back to the file.
									index = typeEnd;
									typesFound = true;
									continue;
								}
							}
						}
					}
				}
			}

			if (index == 0)
				output.Append(line);
			else
				output.Append(_g1397._g1402 + line);

			if (comment.Length > 0)
			{
				output.Append(" //" + comment);
				comment = "";
			}
		}

		// If only extracted types were in the file, it is deleted. A failed delete is ignored and
		// fileDeleted stays false.
		if (typesFound)
		{
			if (hasOtherCode)
				_g882._g886(filePath, output.ToString(), encoding);
			else
			{
				try
				{
					File.Delete(filePath);
					fileDeleted = true;
				}
				catch
				{
				}
			}
		}
	}
}
