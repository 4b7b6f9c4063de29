using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.CSharp;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

internal static class _g360
{
	// Reports "await" usage, which has no equivalent in the target language.
	internal static void _g361(ref string code, _g366 language)
	{
	   if (language != _g366.Cpp)
		   return;

		int position = - 1;
		// Starting at -1 makes the first search begin at index 0. Only the first qualifying
		// "await" is reported, then the scan stops.
		while ((position = _g1397._g1451(code, "await", position + 1, false, true)) > - 1)
		{
			if (_g367._g420(code, position))
			{
				_g1075._g1093(_g1074.NoEquivalentToAwait);
				return;
			}
		}
	}

	internal static void _g362(List<string> lines)
	{
		_g468._g471(lines);

		bool isDocumentationComment = false;
		bool isSalvageComment = false;

		int i = - 1;
		while (i < lines.Count - 1)
		{
			// Runs on every line before any early continue.
			_g1075._g1086();
			// i starts at -1 and is advanced at the top of the loop, so each continue still moves
			// to the next line.
			i++;
			int j = i;
			string line = lines[i].TrimEnd(new char[] {'\r'});
			if (!isDocumentationComment)
			{
				if (_g1382._g1385(line.TrimStart(new char[] { }), "//"))
					continue;
				else if (line.Trim() == "/**/")
				{
					lines[i] = "ignore";
					continue;
				}
			}

			// j is a separate copy of i. Lines the helper inserts after the current line do not
			// shift i here.
			fixOtherOccurrencesOfCommentNotation(ref line, lines, ref j, ref isDocumentationComment, ref isSalvageComment, out _);

			// The modifier from this call moves i before the rewritten text is stored, so the text
			// goes to the line it now belongs to.
			_g1075._g1090(lines, i, out int modifier);
			i += modifier;

			// The rewrite is written back even when no comment was found, which strips the
			// trailing '\r'.
			lines[i] = line;
		}
	}

	/// <summary>
	/// Rewrites block-comment notation on one line. State carried across lines lives in the ref
	/// flags and in the static startsWith field, so callers must pass the same flags for
	/// consecutive lines of one file.
	/// </summary>
	private static void fixOtherOccurrencesOfCommentNotation(ref string line, List<string> lines, ref int lineIndex, ref bool inMultilineComment, ref bool isDocComment, out bool pastSlashAsterisk)
	{
		pastSlashAsterisk = false;

		if (inMultilineComment)
		{
			int closingPosition = _g1382._g1387(line, "*/");
			if (closingPosition > - 1)
			{
				// Lines that begin with the same indentation as the opening line keep that
				// indentation ahead of the marker.
				if (_g1382._g1385(line, startsWith))
				{
					line = startsWith + END_OF_MULTILINE_DOCUMENTATION_COMMENT_INDICATOR + line.Substring(startsWith.Length);
				}
				else
				{
					line = _g1397._g1407(line) + END_OF_MULTILINE_DOCUMENTATION_COMMENT_INDICATOR + line.TrimStart(new char[] { });
				}
				pastSlashAsterisk = true;
				inMultilineComment = false;
				isDocComment = false;
				return;
			}
			else
			{
				if (_g1382._g1385(line, startsWith))
				{
					line = startsWith + END_OF_MULTILINE_DOCUMENTATION_COMMENT_INDICATOR + line.Substring(startsWith.Length);
				}
				else
				{
					line = _g1397._g1407(line) + END_OF_MULTILINE_DOCUMENTATION_COMMENT_INDICATOR + line.TrimStart(new char[] { });
				}
				pastSlashAsterisk = true;
				return;
			}
		}

		// startsWith is reset only when a new opener is seen, so it holds the indentation of the
		// most recent comment that opened a line.
		if (_g1397._g1448(line, "/*", 0, false, true) > - 1)
		{
			startsWith = "";

			int commentStart = - 1;
			while ((commentStart = _g1397._g1448(line, "/*", commentStart + 1, false, true)) > - 1)
			{
				bool startsWithOpenMultiline;
				if (_g1382._g1385(line.Trim(), "/*"))
				{
					startsWithOpenMultiline = true;
				}
				else
				{
					if (line[commentStart - 1] == '/')
						return;
					else
						startsWithOpenMultiline = false;
				}

				if (_g1382._g1385(line.Substring(commentStart), "/**"))
				{
					isDocComment = true;
				}

				int commentEnd = _g1382._g1387(line, "*/", commentStart + 2);
				if (commentEnd > - 1 && commentEnd + 2 < line.Length)
				{
					if (_g1382._g1385(line.Substring(commentEnd + 2), "/*"))
					{
						commentEnd = _g1382._g1387(line, "*/", commentEnd + 2);
					}
					else if (_g1382._g1385(line.Substring(commentEnd + 1), CODE_FOLLOWED_A_COMMENT_INDICATOR))
					{
						commentEnd = _g1382._g1387(line, "*/", commentEnd + CODE_FOLLOWED_A_COMMENT_INDICATOR.Length);
					}
				}

				if (commentEnd == - 1)
				{
					inMultilineComment = true;
					if (startsWithOpenMultiline)
					{
						startsWith = _g1397._g1407(line);
						line = _g1397._g1407(line) + END_OF_MULTILINE_DOCUMENTATION_COMMENT_INDICATOR + line.TrimStart(new char[] { });
						commentStart += END_OF_MULTILINE_DOCUMENTATION_COMMENT_INDICATOR.Length;
						pastSlashAsterisk = true;
						continue;
					}
					else
					{
						if (_g1397._g1479(line, commentStart - 1) == '{')
						{
							int bracePosition = _g1382._g1395(line, '{', commentStart);
							string temp = line.Substring(commentStart);
							// The inserted lines go after lineIndex, and the caller is expected to
							// step over them through its own index adjustment.
							lineIndex++;
							lines.Insert(lineIndex, _g1397._g1407(line) + "{");
							lineIndex++;
							lines.Insert(lineIndex, _g1397._g1407(line) + temp);

							line = line.Substring(0, bracePosition).TrimEnd(new char[] { });
							inMultilineComment = false;
							isDocComment = false;
							return;
						}
						else
						{
							line = line.Insert(commentStart, DOCUMENTATION_START_AT_BEGINNING_OF_LINE);
							commentStart += DOCUMENTATION_START_AT_BEGINNING_OF_LINE.Length;
						}
					}
				}
				else
				{
					if (line.Length > commentEnd + 2 && !String.IsNullOrEmpty(line.Substring(commentEnd + 2).Trim()))
					{
						if (startsWithOpenMultiline)
						{
							line = _g1397._g1407(line) + line.Substring(commentEnd + 2).Trim();
						}
						else
						{
							// For a closed inline comment with code after it, only the comment
							// span is removed and the code is kept.
							line = line.Substring(0, commentStart) + line.Substring(commentEnd + 2);
							_g1397._g1459(ref line);
						}
						isDocComment = false;
						continue;
					}
					else
					{
						if (startsWithOpenMultiline)
						{
							line = _g1397._g1407(line) + END_OF_MULTILINE_DOCUMENTATION_COMMENT_INDICATOR + line.TrimStart(new char[] { });
							commentStart += END_OF_MULTILINE_DOCUMENTATION_COMMENT_INDICATOR.Length;
							pastSlashAsterisk = true;
							isDocComment = false;
							continue;
						}
						else
						{
							// The closer is deleted before the opener is replaced. It lies after
							// the opener, so commentStart stays valid.
							_g1397._g1437(ref line, commentEnd, 2, "");

							if (isDocComment && _g1993._g1998 == _g1980.CPlusPlus)
							{
								_g1397._g1437(ref line, commentStart, 3, "//''");
							}
							else
							{
								_g1397._g1437(ref line, commentStart, 2, "//");
								if (_g1382._g1386(line, CODE_FOLLOWED_A_COMMENT_INDICATOR))
								{
									line = line.Substring(0, line.Length - CODE_FOLLOWED_A_COMMENT_INDICATOR.Length);
								}
							}

							isDocComment = false;
							continue;
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Static state is shared by every call and every file processed in the same run.
	/// </summary>
	private static string startsWith = "";
	private const string DOCUMENTATION_START_AT_BEGINNING_OF_LINE = "//Dorbevo multiline preserve";
	private const string END_OF_MULTILINE_DOCUMENTATION_COMMENT_INDICATOR = "//Dorbevo multiline preserve";
	private const string CODE_FOLLOWED_A_COMMENT_INDICATOR = "//Dorbevo continue code after comment";

	/// <summary>
	/// Retargets jumps found after startLine. Each target label is given a "CaseLabel" label on the
	/// line right after it. An existing one is reused, and caseLabelCount keeps new names unique
	/// across calls.
	/// </summary>
	internal static void _g363(List<string> lines, int startLine, ref int caseLabelCount)
	{
		List<string> gotoLines = new List<string>();
		_g468._g483(lines, _g2121._g2151, startLine + 1, false, true, gotoLines);
		for (int index = 0; index < gotoLines.Count; index++)
		{
			string gotoLineOfCode = gotoLines[index];

			string assignment;
			// Any assignment split off the jump line is re-appended after the rewritten jump.
			_g1664._g1695(ref gotoLineOfCode, out assignment);
			if (_g1382._g1385(gotoLineOfCode.Trim(), _g2121._g2151 + " " + _g2121._g2128 + " "))
			{
				// For example, "goto case 3;" yields the target "case 3", which is then searched
				// for as "case 3:".
				string newTargetName = gotoLineOfCode.Trim().Substring(_g2121._g2151.Length).Trim().TrimEnd(';');
				int labelLineIndex;
				if (_g468._g485(lines, newTargetName + ":", startLine + 1, true, false, out labelLineIndex, "", false))
				{
					string newLabel;
					if (_g1382._g1385(lines[labelLineIndex + 1].Trim(), "CaseLabel"))
					{
						newLabel = _g1397._g1482(lines[labelLineIndex + 1]);
					}
					else
					{
						caseLabelCount++;
						newLabel = "CaseLabel" + caseLabelCount;
						// Inserting shifts later lines down. The jump line is therefore found
						// again by its text rather than by a saved index.
						lines.Insert(labelLineIndex + 1, _g1397._g1407(lines[labelLineIndex]) + newLabel + ":");
					}

					int gotoLineIndex;
					if (_g468._g485(lines, gotoLineOfCode.Trim(), startLine + 1, true, false, out gotoLineIndex, "", false))
					{
						lines[gotoLineIndex] = _g1397._g1407(gotoLineOfCode) + _g2121._g2151 + " " + newLabel + ";";
						if (assignment.Length > 0)
						{
							lines[gotoLineIndex] += " " + _g1993._g1997 + assignment;
						}
					}
				}
			}
			else if (gotoLineOfCode.Trim() == _g2121._g2151 + " " + _g2121._g2133 + ";")
			{
				int labelLineIndex;
				if (_g468._g485(lines, _g2121._g2133 + ":", startLine + 1, true, false, out labelLineIndex, "", false))
				{
					string newLabel;
					if (_g1382._g1385(lines[labelLineIndex + 1].Trim(), "CaseLabel"))
					{
						newLabel = _g1397._g1482(lines[labelLineIndex + 1]);
					}
					else
					{
						caseLabelCount++;
						newLabel = "CaseLabel" + caseLabelCount;
						lines.Insert(labelLineIndex + 1, _g1397._g1407(lines[labelLineIndex]) + newLabel + ":");
					}

					int gotoLineIndex;
					if (_g468._g485(lines, gotoLineOfCode.Trim(), startLine + 1, true, false, out gotoLineIndex, "", false))
					{
						lines[gotoLineIndex] = _g1397._g1407(gotoLineOfCode) + _g2121._g2151 + " " + newLabel + ";";
						if (assignment.Length > 0)
						{
							lines[gotoLineIndex] += " " + _g1993._g1997 + assignment;
						}
					}
				}
			}
		}
	}

	// Converts "=>" lambda syntax into the target language's lambda form.
	internal static void _g364(ref string code)
	{
		// Only the first "=>" in the string is handled.
		if (_g1382._g1386(code, "=>"))
		{
			int arrowPosition = _g1382._g1390(code, "=>");

			if (_g1397._g1479(code, arrowPosition - 1) == ')')
			{
				// The first ')' in the string is used as the end of the parameter list. Everything
				// after that list, including the arrow and the body, is replaced.
				int closingParen = _g1382._g1395(code, ')');
				int openingParen = _g1397._g1458(code, closingParen, _g1381.Round);
				if (openingParen > - 1)
				{
					string line = code.Substring(openingParen, 1 + closingParen - openingParen);
					if (_g1382._g1386(code.Substring(0, openingParen), "async"))
					{
						// A space is inserted so the inserted lambda prefix does not fuse with the
						// preceding "async".
						code = code.Insert(openingParen, " ");
						openingParen++;
					}
					code = code.Substring(0, openingParen) + _g2121._g2134 + line;
				}
				return;
			}
			else
			{
				string lambdaVariableName = _g1397._g1486(code.Substring(0, arrowPosition));

				int variablePosition = _g1382._g1390(code, lambdaVariableName, arrowPosition);
				if (variablePosition > 0 && _g1382._g1386(code.Substring(0, variablePosition), "async"))
				{
					code = code.Insert(variablePosition, " ");
					variablePosition++;
				}
				// A single untyped parameter is wrapped in parentheses, with or without a leading
				// type, depending on the settings.
				code = code.Substring(0, variablePosition) + _g2121._g2134 + (_g1993._g1998 == _g1980.CPlusPlus && _g1993._g2007 ? "(" + lambdaVariableName + ")" : "(" + _g2121._g2165 + " " + lambdaVariableName + ")");
			}
		}
	}

	// Converts the coalesce operator "x ?? y" into a conditional expression.
	internal static void _g365(ref string code, StringBuilder declarations, TypeIsValueTypeDelegate typeIsValueType, List<string> lines, int lineIndex)
	{
		// Starting at -2 makes the first search begin at 0. Each later search begins just past the
		// previous "??".
		int position = - 2;
		while ((position = _g1397._g1448(code, "??", position + 2, true, true)) > - 1)
		{
			string variableIsNull = _g1664._g1710(code, position, false).Trim();
			string ifNotNull = _g1664._g1711(code, position + 1).Trim();
			if (ifNotNull.Length > 0)
			{
				// The space on the right is inserted first, so position is still correct when the
				// left space is inserted.
				if (code[position + 2] != ' ')
				{
					code = code.Insert(position + 2, " ");
				}
				if (code[position - 1] != ' ')
				{
					code = code.Insert(position, " ");
				}

				string variableIsNullLastAssigned;
				// A left operand that meets this check is parenthesised before ".HasValue" or "!="
				// is attached.
				if (_g1397._g1421(variableIsNull))
				{
					variableIsNullLastAssigned = "(" + variableIsNull + ")";
				}
				else
				{
					variableIsNullLastAssigned = variableIsNull;
				}

				if (_g1993._g1998 == _g1980.CPlusPlus && _g1993._g2006 && (!_g1382._g1383(ifNotNull, '(') || !_g1664._g1691(ifNotNull)))
				{
					_g1397._g1438(ref code, variableIsNull + " ?? " + ifNotNull, "If(" + variableIsNull + ", " + ifNotNull + ")", true, false, true);
				}
				else
				{
					string uniqueVariableHolder = "";
					// Only a left operand ending in ')', such as a call, gets a holder variable,
					// so the call is evaluated once in the rewritten conditional.
					if (_g1382._g1384(variableIsNull, ')') && declarations != null)
					{
						bool isFirstForm = _g468._g512(code);
						bool isIfElseSequenceForm = !isFirstForm && _g468._g513(code);
						bool isInsertBeforeForm = !isFirstForm && !isIfElseSequenceForm && _g468._g514(code);
						if (isFirstForm || isIfElseSequenceForm || isInsertBeforeForm || !_g367._g395(code))
						{
							string variableIsNullReturnType = _g2318._g1633(variableIsNull);
							if (variableIsNullReturnType.Length > 0)
							{
								string indentation = _g1397._g1407(code);
								uniqueVariableHolder = _g1800._g1833;
								string variableDeclaration = indentation + (isIfElseSequenceForm ? _g1800._g1822 : "") + variableIsNullReturnType + " " + uniqueVariableHolder + " = " + variableIsNull + ";";
								if (lines != null)
								{
									if (isInsertBeforeForm)
									{
										int insertionIndex = _g468._g490(lines, lineIndex, out bool hasBrace);
										if (insertionIndex > - 1)
										{
											string storage = _g1397._g1408 + _g1800._g1822 + uniqueVariableHolder + " = " + variableIsNull + ";";
											if (hasBrace)
											{
												// The resulting order is "{" at insertionIndex, the
												// original line at +1, the storage line at +2 and
												// "}" at +3.
												lines.Insert(insertionIndex, _g1397._g1408 + "{");
												lines.Insert(insertionIndex + 2, storage);
												lines.Insert(insertionIndex + 3, _g1397._g1408 + "}");
											}
											else
											{
												lines.Insert(insertionIndex, storage);
											}
										}
									}
									else if (isIfElseSequenceForm)
									{
										_g468._g519(declarations, lines, lineIndex, indentation, _g468._g489);
										_g1397._g1440(ref code, _g2121._g2138, _g2121._g2152, false, false, true);
										code = _g1800._g1822 + code;
									}
								}

								declarations.Append(_g1397._g1402 + variableDeclaration);
							}
						}
					}

					string referenceTypeLastAssigned = _g1726._g123(variableIsNull, true);
					// Value types other than string are tested with HasValue. All other types are
					// compared against the null keyword.
					if (referenceTypeLastAssigned.Length > 0 && typeIsValueType(referenceTypeLastAssigned) && _g1726._g1760(referenceTypeLastAssigned) != _g1721.String)
					{
						if (uniqueVariableHolder.Length > 0)
						{
							_g1397._g1438(ref code, variableIsNull + " ?? " + ifNotNull, uniqueVariableHolder + ".HasValue ? " + uniqueVariableHolder + " : " + ifNotNull, false, false, true);
						}
						else
						{
							_g1397._g1438(ref code, variableIsNull + " ?? " + ifNotNull, variableIsNullLastAssigned + ".HasValue ? " + variableIsNull + " : " + ifNotNull, false, false, true);
						}
					}
					else
					{
						if (uniqueVariableHolder.Length > 0)
						{
							_g1397._g1438(ref code, variableIsNull + " ?? " + ifNotNull, "(" + uniqueVariableHolder + " != " + _g2121._g2197 + ") ? " + uniqueVariableHolder + " : " + ifNotNull, false, false, true);
						}
						else
						{
							_g1397._g1438(ref code, variableIsNull + " ?? " + ifNotNull, "(" + variableIsNullLastAssigned + " != " + _g2121._g2197 + ") ? " + variableIsNull + " : " + ifNotNull, false, false, true);
						}
					}
				}

				_g1075._g1106 = code;
			}
			else
			{
				// An empty right-hand operand is reported and stops processing of the rest of the
				// line.
				_g1075._g1093(_g1074.CoalesceOperator);
				return;
			}
		}
	}
}
