/*
 * Cleans up C# source line by line before conversion. It splits the text into lines and rewrites
 * each one: tabs become indentation, modifiers are reordered, reserved words are escaped, nullable
 * shorthand is expanded and verbatim strings are rewritten. It also splits lines that hold several
 * statements and holds incomplete lines so they join the next code line, writing the results to a
 * StringBuilder with their comments put back. _g355 drives the loop and uses FindLineSplit, which
 * also tracks brace indentation in a stack the caller owns; the line list grows as split
 * remainders are inserted, and lines absorbed into multi-line verbatim literals are marked
 * "ignore". ExtractPartialTypes is a separate pass that moves partial type bodies into a shared
 * dictionary and then rewrites or deletes the source file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using CS_ToCPPConverter;
using ConvertCSharpToCPlusPlus;
using CSharpToCPlusPlus;
using CSToCPlusPlus;

internal static class _g353
{
	/// <summary>
	/// When a line contains the operator keyword, a space is put between the keyword and any of
	/// these tokens that directly follows it, so "operator+" becomes "operator +".
	/// </summary>
	private static readonly string[] Operators = new string[] {"&", "|", "!", "~", "%", "^", "+", "-", "*", "/", "=", "<", ">"};
	/// <summary>
	/// Used as a set by EscapeKeywords; it is filled once by the static constructor and its values
	/// are never read.
	/// </summary>
	private static Dictionary<string, string> EscapableKeywords = new Dictionary<string, string>();

	private const string CommentMarker = "//";
	/// <summary>
	/// Characters FindLineSplit scans for: quotes so it can jump over literals, ';' and braces to
	/// find where a statement ends, and opening brackets so nested parts can be skipped.
	/// </summary>
	private static char[] StatementDelimiters = new char[] {'"', '\'', ';', '}', '{', '[', '('};
	/// <summary>
	/// Every placeholder tag below begins with this text, so ContainsVerbatimMarker detects any of
	/// them with one search.
	/// </summary>
	private const string VerbatimMarker = "DorbevoTempVerbatim";
	private const string VerbatimOpenTag = "DorbevoTempVerbatimOpenTag";
	private const string VerbatimCloseTag = "DorbevoTempVerbatimCloseTag";
	private const string VerbatimNewLine = "DorbevoTempVerbatimSlashRSlashN";
	private const string VerbatimDoubleQuote = "DorbevoTempVerbatimDoubleQuote";
	private const string VerbatimBackslash = "DorbevoTempVerbatimBackslash";
	/// <summary>
	/// Replaces each line break inside a multi-line verbatim literal: the literal is closed, the
	/// newline placeholder is concatenated as its own literal, and a new literal is opened. For
	/// example, a two-line literal holding a and b becomes "a" + "&lt;newline placeholder&gt;" +
	/// "b".
	/// </summary>
	private const string VerbatimLineJoin = "\" + \"" + VerbatimNewLine + "\" + \"";

	/// <summary>
	/// Builds the escape set from keys of CppReservedWords.Words that are absent from CppReservedWords.CSharpKeywordWords. Only the
	/// keys are used; the values stay null.
	/// </summary>
	static _g353()
	{
		foreach (string value in CppReservedWords.Words.Keys)
			if (!CppReservedWords.CSharpKeywordWords.ContainsKey(value))
				EscapableKeywords.Add(value, null);
	}

	internal static string _g355(string source, out int lineCount, bool checkLines, bool ignoreDirectives, bool forceConversion, string fileName)
	{
		DeclarationScope._g1267 = checkLines;

		if (ConversionDiagnostics.Enabled)
			ConversionDiagnostics.BeginPass(fileName, "CleanupPass");
		
		lineCount = 0;

		List<string> lines = new List<string>();
		lines.AddRange(StringFunctions.SplitLines(source));

		if (checkLines && !forceConversion && !_g20._g38(lines))
			return "";

		// These whole-list rewrites run before the loop, so every line it reads already carries
		// them.
		BlockLineHelper.ApplyPreConversionReplacements(lines);

		StatementRewrites.ConvertBlockComments(lines);

		StringBuilder output = new StringBuilder();
		string line = "";
		string comment = "";
		// Holds the comment of a line that was not written because it was joined with later text
		// or absorbed into a block. The comment is attached to the next line that gets written.
		string pendingComment = "";
		int index = -1;
		int blankLines = 0;
		// Holds the leading whitespace of each open brace. FindLineSplit pushes and pops it, and a
		// split remainder that starts with '}' takes the top entry as its indent.
		Stack<string> indentStack = new Stack<string>();
		// Set when a line is incomplete. The line is then held in joinedText and prefixed to the
		// next code line instead of being written.
		bool joinWithNext = false;
		string joinedText = "";
		bool insideBlock = false;
		// Counts remainder lines that were inserted after a split and not yet reached. Those lines
		// skip the one-time rewrites because they already had them as part of the original line.
		int splitLines = 0;
		// Full-line comments met while a line is held for joining. AppendLine writes them after
		// that line once it is written.
		List<string> trailingComments = new List<string>();
		
		// lines.Count is read on every pass because splits and carriage-return tails insert lines
		// while the loop runs.
		while (index < lines.Count - 1)
		{
			ConverterWarningsNotes.ResetState();

			try
			{
				++index;

				// Position where this line's tail after a bare carriage return is inserted.
				// NormalizeSpacing receives it by ref.
				int insertIndex = index;

				// A multi-line verbatim literal merges the lines it absorbs into the current line
				// and marks them with this text, so they are skipped here.
				if (lines[index] == "ignore")
					continue;

				line = lines[index].TrimEnd('\r');

				// Drops one semicolon from a doubled one at the end: "x = 1;;" becomes "x = 1;". A
				// line whose last character sits inside a literal is left alone.
				if (OrdinalStringExtensions.EndsWithOrdinal(line, ";;") && !StringFunctions.IsInsideStringLiteral(line, line.Length - 1))
					line = line.Substring(0, line.Length - 1);

				int carriageReturn = OrdinalStringExtensions.IndexOfChar(line, '\r');

				// A carriage return still inside the line marks a second line. For "a;\rb;", "b;"
				// is inserted right after this entry and only "a;" is processed now.
				if (carriageReturn > -1)
				{
					++insertIndex;
					lines.Insert(insertIndex, line.Substring(carriageReturn + 1));
					line = line.Substring(0, carriageReturn);
				}

				if (ConversionDiagnostics.Enabled)
					ConversionDiagnostics.RecordLine(line);

				CommonUtilities.ReplaceCurlyQuotes(ref line);

				bool alreadySplit;

				// A remainder is always inserted directly after the line it came from, so the next
				// line processed is the one being counted down here.
				if (splitLines > 0)
				{
					--splitLines;
					alreadySplit = true;
				}
				else
					alreadySplit = false;

				if (OrdinalStringExtensions.StartsWithOrdinal(line.Trim(), CommentMarker))
				{
					// In a full-line comment, tabs are replaced only in the leading whitespace, so
					// tabs inside the comment text stay. TrimStart with an empty array trims all
					// white space.
					if (OrdinalStringExtensions.IndexOfOrdinal(line, "\t") > -1)
					{
						int count = line.Length - line.TrimStart(new char[] {}).Length;
						line = line.Substring(0, count).Replace("\t", CommonUtilities.Indentation) + line.Substring(count);
					}
				}
				else
				{
					StringFunctions.ReplaceOutsideLiterals(ref line, "\t", CommonUtilities.Indentation, true, false);
				}

				// A line that starts, ignoring spaces, with "<%@WebHandler" and contains both '<'
				// and '%' skips every rewrite and is written unchanged.
				if (OrdinalStringExtensions.IndexOfChar(line, '<') <= -1 || OrdinalStringExtensions.IndexOfChar(line, '%') <= -1 || !OrdinalStringExtensions.StartsWithOrdinal(line.Replace(" ", ""), "<%@WebHandler"))
				{
					comment = "";

					if (OrdinalStringExtensions.StartsWithOrdinal(line.Trim(), CommentMarker))
					{
						// While a line is held for joining, a full-line comment waits in
						// trailingComments, minus a fixed marker string, so that it is written
						// after the joined code.
						if (joinWithNext)
						{
							trailingComments.Add(line.Replace("//Dorbevo continue code after comment", ""));
							continue;
						}

						AppendLine(output, line, ref comment, trailingComments);
						continue;
					}
					else if (!OrdinalStringExtensions.StartsWithChar(line.Trim(), '#'))
					{
						ConverterWarningsNotes.OriginalCodeText = line;

						CodeLineHelper.SplitComment(ref line, out comment);

						// A carried comment merges with this line's own comment. An own comment b
						// and a carried comment a give "b - a".
						if (pendingComment.Length > 0)
						{
							if (comment.Length == 0)
								comment = pendingComment;
							else
								comment += " - " + pendingComment;

							pendingComment = "";
						}

						// These rewrites run once per source line. A remainder created by a split
						// already went through them.
						if (!alreadySplit)
						{
							// Verbatim literals are converted before joining, so a literal that
							// spans lines is first merged into this line and FindLineSplit sees it
							// whole.
							ConvertVerbatimStrings(ref line, lines, index);

							if (joinWithNext)
							{
								// Blank lines met while a line is held are dropped: they are
								// neither written nor counted as blank.
								if (line.Trim().Length == 0)
									continue;

								line = joinedText + " " + line.Trim();
								joinWithNext = false;
								joinedText = "";
							}

							if (line.Trim() == "{;")
								line = StringFunctions.GetLeadingWhitespace(line) + "{";

							StringFunctions.ReplaceOutsideLiterals(ref line, "} ;", "};", true, true);

							// "internal protected" is turned around first so that ReorderModifiers
							// can match the two-word form in its list.
							StringFunctions.ReplaceUnqualified(ref line, CSharpKeywords.Internal + " " + CSharpKeywords.Protected, CSharpKeywords.Protected + " " + CSharpKeywords.Internal, false);

							ReorderModifiers(ref line);

							StringFunctions.CollapseSpaces(ref line);

							StringFunctions.ReplaceUnqualified(ref line, CSharpKeywords.This + " [", CSharpKeywords.This + "[", false);

							StringFunctions.ReplaceOutsideLiterals(ref line, " .", ".", true, false);

							ConverterWarningsNotes.OriginalCodeText = line;
						}

						// Blank lines, and lines made only of NUL characters, are written as empty
						// lines and counted in blankLines.
						if (line.Trim().Length == 0)
						{
							++blankLines;
							AppendLine(output, line, ref comment, trailingComments);
							continue;
						}
						else
						{
							string trimmed = line.Trim();

							if (trimmed.Trim(new char[] {'\0'}).Length == 0)
							{
								line = "";
								++blankLines;
								AppendLine(output, line, ref comment, trailingComments);
								continue;
							}
						}

						// An event given an empty anonymous delegate loses the initializer:
						// "public event E X = delegate { };" becomes "public event E X;". The cut
						// is made at the last '='.
						if (CSharpConverter.IsEventDeclaration(line) && OrdinalStringExtensions.EndsWithOrdinal(line.Replace(" ", ""), "=delegate{};"))
						{
							int equalsIndex = OrdinalStringExtensions.LastIndexOfChar(line, '=');
							line = line.Substring(0, equalsIndex).TrimEnd(new char[] {}) + ";";
						}

						string nextLine = "";

						int nextIndex;

						// Looks ahead to the next line with code. Its comment is stripped and
						// thrown away, because the text is only used to decide about splitting and
						// joining.
						if (ignoreDirectives)
							nextIndex = CodeLineHelper.FindNextNonDirectiveLine(lines, index + 1, true);
						else
							nextIndex = CodeLineHelper.FindNextStatementLine(lines, index + 1, true);

						if (nextIndex > -1)
						{
							nextLine = lines[nextIndex].Trim();
							string nextComment;
							CodeLineHelper.SplitComment(ref nextLine, out nextComment);
						}

						bool incomplete;int splitPos;int openBracePos;
						FindLineSplit(ref line, nextLine, indentStack, insideBlock, out incomplete, out splitPos, out openBracePos);

						// When a brace block stays open and BlockLineHelper.CombineLinesUntilClosingBrace consumes it, the line is
						// not written here. Its comment is kept for the line that is written
						// later.
						if (incomplete && openBracePos > -1 && BlockLineHelper.CombineLinesUntilClosingBrace(line, lines, ref index, openBracePos))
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
							// splitPos is the index of the last character of the first statement.
							// The remainder starts at splitPos + 1, so a split at the final
							// character changes nothing.
							if (splitPos > -1)
							{
								if (splitPos < line.Length - 1)
								{
									string remainder = line.Substring(splitPos + 1).TrimStart(new char[] {});

									// A remainder that is just ";" after a line starting with
									// while stays attached. This keeps "while (x);", such as the
									// tail of a do loop, on one line.
									if (!(remainder.TrimEnd(new char[] {}) == ";" && StringFunctions.StartsWithText(line.TrimStart(new char[] {}), CSharpKeywords.While, false, true)))
									{
										++splitLines;

										line = line.Substring(0, splitPos + 1).TrimEnd(new char[] {});

										bool indentRemainder;
										bool closesBlock = false;
										bool outdentRemainder = false;

										// Chooses the remainder's indent. For "if (a) b();" split
										// after ')', no earlier test matches, so "b();" goes one
										// level deeper. For "case 1: x();" it is also indented.
										// For "lbl: x();", or after a ';', it keeps the same
										// indent. A case, default or else remainder moves one
										// level out.
										if (OrdinalStringExtensions.StartsWithChar(remainder, '}'))
										{
											closesBlock = true;
											indentRemainder = false;
										}
										else if (OrdinalStringExtensions.EndsWithChar(line, '{'))
										{
											indentRemainder = true;
										}
										else if (OrdinalStringExtensions.StartsWithChar(remainder, '{'))
										{
											indentRemainder = false;
										}
										else if (OrdinalStringExtensions.EndsWithChar(line, '}'))
										{
											indentRemainder = false;
										}
										else if (OrdinalStringExtensions.StartsWithOrdinal(remainder.TrimStart(new char[] {}), CSharpKeywords.Case + " ") || OrdinalStringExtensions.StartsWithOrdinal(remainder.TrimStart(new char[] {}), CSharpKeywords.Default + ":"))
										{
											outdentRemainder = true;
											indentRemainder = false;
										}
										else if (OrdinalStringExtensions.StartsWithOrdinal(remainder.TrimStart(new char[] {}), CSharpKeywords.Else + " ") || remainder.Trim() == CSharpKeywords.Else)
										{
											outdentRemainder = true;
											indentRemainder = false;
										}
										else if (OrdinalStringExtensions.EndsWithChar(line, ';'))
										{
											indentRemainder = false;
										}
										else if (OrdinalStringExtensions.EndsWithChar(line, ':'))
										{
											if (OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(new char[] {}), CSharpKeywords.Case + " ") || OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(new char[] {}), CSharpKeywords.Default))
												indentRemainder = true;
											else
												indentRemainder = false;
										}
										else
											indentRemainder = true;

										// If the line above is a control statement, this line is
										// its body at deeper indent, so a remainder at the same
										// level is moved back one level.
										if (!indentRemainder && !outdentRemainder && index > 0 && CSharpConverter.IsControlStatement(lines[index - 1]))
											outdentRemainder = true;

										if (closesBlock && indentStack.Count > 0)
										{
											// Peek, not Pop: the stack entry is removed when the
											// inserted "}" line itself passes through
											// FindLineSplit.
											lines.Insert(index + 1, indentStack.Peek() + remainder);
										}
										else if (outdentRemainder)
										{
											string indent = StringFunctions.GetLeadingWhitespace(line);

											// One indentation unit is removed. An indent no longer
											// than one unit becomes empty.
											if (indent.Length > CommonUtilities.Indentation.Length)
												StringFunctions.RemoveLeadingSpaces(ref indent, CommonUtilities.Indentation.Length);
											else
												indent = "";

											lines.Insert(index + 1, indent + remainder);
										}
										else
										{
											lines.Insert(index + 1, StringFunctions.GetLeadingWhitespace(line) + (indentRemainder ? CommonUtilities.Indentation : "") + remainder);
										}
									}
								}
							}
							else if (lines.Count > index + 1 && nextLine.Length > 0)
							{
								if (incomplete)
								{
									// If directive lines sit between this incomplete line and the
									// next code, an #if is handed to BlockLineHelper.InsertIntoConditionalBranches, and #elif, #else
									// or #endif force the line out as it is instead of joining.
									if (nextIndex > index + 1)
									{
										int directiveIndex = CodeLineHelper.FindNextCodeLine(lines, index + 1);

										// Spaces are removed so that "# if" also matches "#if".
										string directive = lines[directiveIndex].TrimStart(new char[] {}).Replace(" ", "");
										
										if (OrdinalStringExtensions.StartsWithChar(directive, '#'))
										{
											if (OrdinalStringExtensions.StartsWithOrdinal(directive, "#if"))
											{
												BlockLineHelper.InsertIntoConditionalBranches(lines, line, directiveIndex);
												continue;
											}
											else if (OrdinalStringExtensions.StartsWithOrdinal(directive, "#elif") || OrdinalStringExtensions.StartsWithOrdinal(directive, "#else") || OrdinalStringExtensions.StartsWithOrdinal(directive, "#endif"))
											{
												AppendLine(output, line, ref comment, trailingComments);
												continue;
											}
										}
									}

									// The incomplete line is held instead of written, and its
									// comment moves to pendingComment. ConvertCurrentLinesToString
									// is still called, as AppendLine would call it.
									joinWithNext = true;
									joinedText = line;

									if (comment.Length > 0)
									{
										pendingComment = comment;
										comment = "";
									}

									ConverterWarningsNotes.ConvertCurrentLinesToString(output);
									continue;
								}
								else
								{
									// A complete line ends any join that was pending.
									joinWithNext = false;
									joinedText = "";
								}
							}

							CodeLineHelper.RemoveSpaceBeforeParenthesis(ref line);

							// insideBlock stays set until a line that is only "}" or "};". FindLineSplit
							// uses it to avoid splitting lines inside that block.
							if (insideBlock)
							{
								if (line.Trim() == "}" || line.Trim() == "};")
									insideBlock = false;
							}
							else if (CSharpConverter.IsEnumDeclaration(line) && BlockLineHelper.HasOpenCurlyBracket(line, lines, index))
								insideBlock = true;

							ConverterWarningsNotes.OriginalCodeText = line;
						}
					}

					// A line that is only a brace skips both rewrite branches.
					if (line.Trim() != "{" && line.Trim() != "}")
					{
						if (OrdinalStringExtensions.StartsWithChar(line.Trim(), '#'))
						{
							CodeLineHelper.SplitComment(ref line, out comment);

							bool handled;

							// Each of these helpers can consume the directive. When one does,
							// nothing is written for this line.
							BlockLineHelper.ProcessOmittedSymbols(line, lines, index, out handled);

							if (handled)
								continue;

							BlockLineHelper.ProcessCopyWithoutConversionSymbols(line, lines, index, out handled);

							if (handled)
								continue;

							if (OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(new char[] { }), "#if"))
							{
								// FindLineSplit is passed in as a delegate so the helper can test
								// lines inside the conditional branches.
								BlockLineHelper.SpreadContinuationIntoBranches(lines, index, FindLineSplit);
							}

							DeclarationConverter.ConvertPreprocessorLine(ref line);

							// An empty result from the directive conversion means the directive
							// produces no output line.
							if (line.Length == 0)
								continue;
						}
						else
						{
							// Runs before the other rewrites, so they already see the "@"-prefixed
							// names.
							EscapeKeywords(ref line);

							BlockLineHelper.NormalizeSpacing(ref line, lines, ref insertIndex);

							DeclarationConverter.ConvertMiscellaneous(ref line);
							
							DeclarationConverter.ConvertAsOperator(ref line);

							if (OrdinalStringExtensions.IndexOfOrdinal(line, CSharpKeywords.Operator) > -1)
							{
								foreach(string value in Operators)
									StringFunctions.ReplaceOutsideLiterals(ref line, CSharpKeywords.Operator + value, CSharpKeywords.Operator + " " + value, false, false);
							}

							ConvertNullableShorthand(ref line);

							// "x = 1 ;" becomes "x = 1;". A line that is only ";" is kept as it
							// is.
							if (OrdinalStringExtensions.EndsWithOrdinal(line, " ;") && line.Trim() != ";")
								line = line.Substring(0, line.Length - 2) + ";";

							// A dot followed by a space outside literals is closed up: "a. b"
							// becomes "a.b".
							if (StringFunctions.IndexOfOutsideLiterals(line, ". ", 0, false, true) > -1)
								StringFunctions.ReplaceOutsideLiterals(ref line, ". ", ".", true, false);
						}
					}
				}

				AppendLine(output, line, ref comment, trailingComments);
			}
			catch
			{
				ConverterWarningsNotes.SuppressWarningNoteTodoTasks = false;
                ConverterWarningsNotes.AddCommentToExisting(output, CommentKind.ToDo, "The following line could not be converted:");
				output.Append(StringFunctions.NewLine + ConverterWarningsNotes.OriginalCodeText);
			}
		}

		lineCount = lines.Count - blankLines;

		if (ConversionDiagnostics.Enabled)
			ConversionDiagnostics.EndPass();

		return output.ToString();
	}

	/// <summary>
	/// Writes a newline and the line, except when output is still empty. A trailing comment is
	/// added as " //" followed by the comment, then cleared through the ref. Held full-line
	/// comments follow on their own lines, and the list is emptied.
	/// </summary>
	private static void AppendLine(StringBuilder output, string line, ref string comment, List<string> trailingComments)
	{
		ConverterWarningsNotes.ConvertCurrentLinesToString(output);

		if (output.Length == 0)
			output.Append(line);
		else
			output.Append(StringFunctions.NewLine + line);

		if (comment.Length > 0)
		{
			output.Append(" //" + comment);
			comment = "";
		}

		if (trailingComments.Count > 0)
		{
			for (int i = 0; i < trailingComments.Count; i++)
				output.Append(StringFunctions.NewLine + trailingComments[i]);

			trailingComments.Clear();
		}
	}

	private static void EscapeKeywords(ref string line)
	{
		foreach (string keyword in EscapableKeywords.Keys)
			if (keyword != "partial")
				StringFunctions.ReplaceOutsideLiterals(ref line, keyword, "@" + keyword, true, false);
	}

	/// <summary>
	/// Turns "T?" type shorthand into Nullable&lt;T&gt;. For "int? x = null;" there is no ':' after
	/// the '?', so "int" is taken as the type and the line becomes "Nullable&lt;int&gt; x = null;".
	/// A "??" is stepped over as a whole. All matching occurrences in the line are replaced at
	/// once.
	/// </summary>
	private static void ConvertNullableShorthand(ref string line)
	{
		int question = -1;

		while ((question = StringFunctions.IndexOfOutsideLiterals(line, "?", question + 1, true, true)) > -1)
		{
			if (question + 1 < line.Length && line[question + 1] == '?')
			{
				++question;
				continue;
			}

			// A ':' after the '?' may mean the conditional operator. That colon is only counted
			// when it has the same round-bracket nesting as the '?'.
			int colon = StringFunctions.IndexOfOutsideLiterals(line, ":", question, true, true);

			if (colon > -1)
			{
				while (StringFunctions.IsInsideBrackets(line, question, BracketType.Round) != StringFunctions.IsInsideBrackets(line, colon, BracketType.Round))
				{
					colon = StringFunctions.IndexOfOutsideLiterals(line, ":", colon + 1, true, true);

					if (colon == -1)
						break;
				}

				if (colon > -1)
				{
					// A space before '?' marks a conditional operator, as in "a ? b : c", so it is
					// left alone.
					if (question - 1 > -1 && char.IsWhiteSpace(line[question - 1]))
						continue;

					// After a return, or when the text before '?' is not a plain name, the '?' is
					// treated as a conditional. The only exception is when the expression
					// following it starts with "new ".
					if (StringFunctions.StartsWithText(line.TrimStart(new char[] {}), CSharpKeywords.Return + " ", false, !(CSharpSource.TargetCodeType == CodeLanguage.VBCode)) || !CodeLineHelper.IsVariableName(line.Substring(0, question).Trim().Replace(" ", "")))
					{
						int after;
                        BlockLineHelper.FindExpressionStart(line, question, out after);

						if (!StringFunctions.StartsWithText(line.Substring(after).TrimStart(new char[] {}), CSharpKeywords.New + " ", false, !(CSharpSource.TargetCodeType == CodeLanguage.VBCode)))
							continue;
					}
				}
			}

			string typeName = StringFunctions.LastQualifiedIdentifier(line.Substring(0, question));

			if (typeName.Length > 0)
			{
				StringFunctions.ReplaceOutsideLiterals(ref line, typeName + "?", "Nullable<" + typeName + ">", false, false);
				StringFunctions.ReplaceOutsideLiterals(ref line, typeName + " ?", "Nullable<" + typeName + ">", false, false);
			}
		}
	}
	/// <summary>
	/// Moves access modifiers in front of the other modifiers. One sweep only swaps adjacent pairs,
	/// so sweeps repeat until nothing changes. "static override public" becomes "static public
	/// override" on the first sweep and "public static override" on the second.
	/// </summary>
	private static void ReorderModifiers(ref string line)
	{
		string[] first = new string[] {CSharpKeywords.Private, CSharpKeywords.Public, CSharpKeywords.Protected + " " + CSharpKeywords.Internal, CSharpKeywords.Protected, CSharpKeywords.Internal};
		string[] second = new string[] {CSharpKeywords.Static, CSharpKeywords.Sealed, CSharpKeywords.Abstract, CSharpKeywords.Virtual, CSharpKeywords.Override, CSharpKeywords.New};
		bool changed = true;
		string previous = line;

		while (changed)
		{
			for (int i = 0; i < first.Length; ++i)
				for (int x = 0; x < second.Length; ++x)
					StringFunctions.ReplaceUnqualified(ref line, second[x] + " " + first[i], first[i] + " " + second[x], false);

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
	/// Decides whether a line ends its statement. splitPos is the last index of the first
	/// statement, incomplete means the statement goes on past this line, and openBracePos is a '{'
	/// left unclosed. Lines that are only a brace push or pop indentStack. The method returns at
	/// the first decision it reaches.
	/// </summary>
	internal static void FindLineSplit(ref string line, string nextLine, Stack<string> indentStack, bool insideBlock, out bool incomplete, out int splitPos, out int openBracePos)
	{
		incomplete = false;
		splitPos = -1;
		openBracePos = -1;

		string trimmed = line.TrimStart(new char[] {});

		// A line that starts with a string literal is never split or marked incomplete.
		if (OrdinalStringExtensions.StartsWithChar(trimmed, '"'))
			return;

		if (trimmed == "{")
		{
			indentStack.Push(StringFunctions.GetLeadingWhitespace(line));
			return;
		}
		else if (trimmed == "}" || trimmed == "};")
		{
			if (indentStack.Count > 0)
				indentStack.Pop();

			return;
		}
		else if (OrdinalStringExtensions.StartsWithChar(trimmed, '{'))
		{
			indentStack.Push(StringFunctions.GetLeadingWhitespace(line));

			splitPos = OrdinalStringExtensions.IndexOfChar(line, '{');
			return;
		}
		else if (OrdinalStringExtensions.StartsWithOrdinal(trimmed, "};"))
		{
			if (indentStack.Count > 0)
				indentStack.Pop();

			splitPos = OrdinalStringExtensions.IndexOfChar(line, '}') + 1;
			return;
		}
		else if (OrdinalStringExtensions.StartsWithChar(trimmed, '}'))
		{
			if (indentStack.Count > 0)
				indentStack.Pop();

			// "} while (...)" is not split here, so a do loop's closing line stays whole.
			if (!OrdinalStringExtensions.StartsWithOrdinal(line.Replace(" ", ""), "}while"))
			{
				splitPos = OrdinalStringExtensions.IndexOfChar(line, '}');
				return;
			}
		}

		// Inside an enum body, a '}' splits the line just before it: "A, B }" gives "A, B" and
		// "}". A line ending in ',' is left whole, unless it starts with '[' and that comma is
		// inside square brackets.
		if (insideBlock)
		{
			int closeBrace = StringFunctions.IndexOfOutsideLiterals(line, '}', 0);

			if (closeBrace > -1)
			{
				splitPos = closeBrace - 1;
				return;
			}

			if (OrdinalStringExtensions.EndsWithChar(trimmed, ','))
			{
				if (!OrdinalStringExtensions.StartsWithChar(trimmed, '[') || !StringFunctions.IsInsideBrackets(trimmed, trimmed.Length - 1, BracketType.Square))
				{
					return;
				}
			}
			else if (OrdinalStringExtensions.StartsWithChar(nextLine, '}'))
			{
				return;
			}
		}

		// keywordLength marks a leading word that ends a header, so the split falls right after
		// it. hasCondition marks a header whose parenthesised part ends it.
		int keywordLength = 0;
		bool hasCondition = false;
		string firstWord = StringFunctions.FirstQualifiedIdentifier(trimmed);

		if (firstWord == CSharpKeywords.Do)
			keywordLength = CSharpKeywords.Do.Length;
		else if (firstWord == CSharpKeywords.Try)
			keywordLength = CSharpKeywords.Try.Length;
		else if (firstWord == CSharpKeywords.Finally)
			keywordLength = CSharpKeywords.Finally.Length;
		else if (firstWord == CSharpKeywords.Else)
		{
			if (StringFunctions.StartsWithText(trimmed.Substring(CSharpKeywords.Else.Length).TrimStart(new char[] {}), CSharpKeywords.If, false, true))
				hasCondition = true;
			else
				keywordLength = CSharpKeywords.Else.Length;
		}
		else if (firstWord == CSharpKeywords.Catch)
		{
			int afterKeyword = OrdinalStringExtensions.IndexOfOrdinal(line, CSharpKeywords.Catch) + CSharpKeywords.Catch.Length;

			if (StringFunctions.NextNonWhitespaceChar(line, afterKeyword) == '(')
				hasCondition = true;
			else if (trimmed == CSharpKeywords.Catch && OrdinalStringExtensions.StartsWithChar(nextLine, '('))
				hasCondition = true;
		}
		else if (firstWord == CSharpKeywords.If || firstWord == CSharpKeywords.For || firstWord == CSharpKeywords.For + CSharpKeywords.Each || firstWord == CSharpKeywords.While || firstWord == CSharpKeywords.Switch || firstWord == CSharpKeywords.Using || firstWord == CSharpKeywords.Lock || firstWord == CSharpKeywords.Fixed)
		{
			hasCondition = true;
		}
		else if (StringFunctions.StartsWithText(trimmed, CSharpKeywords.Case, false, true))
		{
			int colon = StringFunctions.IndexOfOutsideLiterals(line, ':', 0);

			if (colon > -1)
				keywordLength = line.Substring(0, colon + 1).Trim().Length;
		}
		else if (OrdinalStringExtensions.IndexOfChar(line, ':') > -1)
		{
			int colon = StringFunctions.IndexOfOutsideLiterals(trimmed, ':', 0);

			if (colon > -1)
			{
				int question = OrdinalStringExtensions.IndexOfChar(trimmed, '?');

				// A colon counts as a label only if no '?' comes before it, it is not part of
				// "::", and the text before it is a plain name. So "retry: x();" splits after ':'.
				if (question == -1 || question > colon)
				{
					if (colon == trimmed.Length - 1 || trimmed[colon + 1] != ':')
					{
						string label = trimmed.Substring(0, colon).TrimEnd(new char[]{});

						if (CodeLineHelper.IsVariableName(label))
							keywordLength = colon + 1;
					}
				}
			}
		}

		if (hasCondition)
		{
			// The first '(' of the line is matched: "if (a) b();" splits at ')'. A condition whose
			// brackets do not close, or a header with no '(' that does not end in ';', continues
			// on the next line.
			int openParen = OrdinalStringExtensions.IndexOfChar(line, '(');

			if (openParen > -1)
			{
				int closeParen = StringFunctions.FindClosingBracket(line, openParen, BracketType.Round);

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
			else if (!OrdinalStringExtensions.EndsWithChar(line, ';'))
			{
				incomplete = true;
				return;
			}
		}
		else if (keywordLength > 0)
		{
			if (trimmed.Length > keywordLength)
			{
				string currIndent = StringFunctions.GetLeadingWhitespace(line);
				
				// The split index counts from the line start. For "    else x();" it is 4 + 4 - 1
				// = 7, the last letter of "else".
				splitPos = currIndent.Length + keywordLength - 1;
			}

			return;
		}

		int index = -1;

		// Scans for delimiters. Literals are jumped over in full, and a literal with no end makes
		// the line incomplete.
		while (index < line.Length - 1 && (index = line.IndexOfAny(StatementDelimiters, index + 1)) > -1)
		{
			if (!char.IsWhiteSpace(line[index]))
			{
				if (line[index] == '"')
				{
					index = StringFunctions.FindStringLiteralEnd(line, index);

					if (index == -1)
					{
						incomplete = true;
						return;
					}
				}
				else if (line[index] == '\'')
				{
					index = StringFunctions.FindCharLiteralEnd(line, index);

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
						// A '}' before the end of the line splits just before itself, unless while
						// follows it.
						if (index < line.Length - 1 && !StringFunctions.StartsWithText(line.Substring(index + 1).TrimStart(new char[] {}), CSharpKeywords.While, false, true))
						{
							splitPos = index - 1;
							return;
						}
					}
					else if (line[index] == '{')
					{
						char previous = StringFunctions.PreviousNonWhitespaceChar(line, index - 1);

						// An indexer "this[...] {" splits before the brace, so the body goes on
						// its own line.
						if (previous == ']')
						{
							int closeBracket = OrdinalStringExtensions.LastIndexOfChar(line, ']', index);
							int openBracket = StringFunctions.FindOpeningBracket(line, closeBracket, BracketType.Square);

							if (openBracket > -1 && StringFunctions.LastIdentifier(line.Substring(0, openBracket)) == CSharpKeywords.This)
							{
								splitPos = index - 1;
								return;
							}
						}
						else if (previous != '=')
						{
							// A '{' that is not an initializer of the form new, new T, new T(...)
							// or new T<...>, and does not follow '=', splits before itself. An
							// initializer brace is skipped to its match; with no match the line is
							// incomplete and openBracePos records the brace.
							bool isInitializer = false;

							if (StringFunctions.LastQualifiedIdentifier(line.Substring(0, index)) == CSharpKeywords.New)
								isInitializer = true;
							else
							{
								int newKeyword = StringFunctions.LastIndexOfUnqualified(line, CSharpKeywords.New, index, false, true);

								if (newKeyword > -1 && newKeyword < index)
								{
									int typeStart = newKeyword + CSharpKeywords.New.Length;
									string typeName = line.Substring(typeStart, index - typeStart).Trim();

									if (OrdinalStringExtensions.EndsWithChar(typeName, ')'))
									{
										int open = StringFunctions.FindOpeningBracket(typeName, typeName.Length - 1, BracketType.Round);

										if (open > -1)
											typeName = typeName.Substring(0, open).TrimEnd(new char[] {});
									}

									if (OrdinalStringExtensions.EndsWithChar(typeName, '>'))
									{
										int open = StringFunctions.FindOpeningBracket(typeName, typeName.Length - 1, BracketType.Angle);

										if (open > -1)
											typeName = typeName.Substring(0, open).TrimEnd(new char[] {});
									}

									if (typeName.Length > 0 && CodeLineHelper.IsVariableName(typeName))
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
						index = StringFunctions.FindClosingBracket(line, index, BracketType.Curly);

						if (index == -1)
						{
							openBracePos = openBrace;
							incomplete = true;
							return;
						}
					}
					else if (line[index] == '[')
					{
						index = StringFunctions.FindEndOfBracketChain(line, index, BracketType.Square);

						if (index == -1)
						{
							incomplete = true;
							return;
						}

						// An assembly attribute whose brackets end the line counts as complete.
						if (index == line.Length - 1 && OrdinalStringExtensions.StartsWithOrdinal(trimmed.Replace(" ", ""), "[assembly"))
						{
							return;
						}
					}
					else if (line[index] == '(')
					{
						int openParen = index;

						index = StringFunctions.FindClosingBracket(line, index, BracketType.Round);

						if (index == -1)
						{
							incomplete = true;
							return;
						}

						// An anonymous method or lambda with a block body inside the parentheses
						// splits before its '{': after its parameter list, or just before the
						// brace when none is given.
						int keyword = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Delegate, openParen, false, true);

						if (keyword > -1 && keyword < index)
						{
							char following = StringFunctions.NextNonWhitespaceChar(line, keyword + CSharpKeywords.Delegate.Length);

							if (following == '(')
							{
								int start = OrdinalStringExtensions.IndexOfChar(line, '(', keyword);
								int end = StringFunctions.FindClosingBracket(line, start, BracketType.Round);

								if (end > -1 && StringFunctions.NextNonWhitespaceChar(line, end + 1) == '{')
								{
									splitPos = end;
									return;
								}
							}
							else if (following == '{')
							{
								int brace = OrdinalStringExtensions.IndexOfChar(line, '{', keyword + CSharpKeywords.Delegate.Length);

								splitPos = brace - 1;
								return;
							}
						}

						keyword = StringFunctions.IndexOfUnqualified(line, "=>", openParen, false, true);

						if (keyword > -1 && keyword < index)
						{
							char following = StringFunctions.NextNonWhitespaceChar(line, keyword + "=>".Length);

							if (following == '(')
							{
								int start = OrdinalStringExtensions.IndexOfChar(line, '(', keyword);
								int end = StringFunctions.FindClosingBracket(line, start, BracketType.Round);

								if (end > -1 && StringFunctions.NextNonWhitespaceChar(line, end + 1) == '{')
								{
									splitPos = end;
									return;
								}
							}
							else if (following == '{')
							{
								int brace = OrdinalStringExtensions.IndexOfChar(line, '{', keyword + "=>".Length);

								splitPos = brace - 1;
								return;
							}
						}
					}
				}
			}
		}

		// Reached when no statement end was found. The next line decides: a following "{" makes
		// the line incomplete after '=', after a trailing new T, or after a ']' that is not an
		// indexer. A following "}" makes it incomplete only if the line has '{'. Any other next
		// line, empty included, makes it incomplete.
		if (OrdinalStringExtensions.StartsWithChar(nextLine, '{'))
		{
			if (OrdinalStringExtensions.EndsWithChar(trimmed, ']'))
			{
				if (!CSharpConverter.IsIndexerDeclaration(line))
				{
					incomplete = true;
					return;
				}
			}
			else if (OrdinalStringExtensions.EndsWithChar(trimmed, '='))
			{
				incomplete = true;
				return;
			}
			else
			{
				int newPos = StringFunctions.LastIndexOfUnqualified(line, CSharpKeywords.New, line.Length - 1, false, true);

				if (newPos > -1 && OrdinalStringExtensions.IndexOfChar(line, ';', newPos) == -1)
				{
					if (newPos + CSharpKeywords.New.Length == line.Length)
					{
						incomplete = true;
						return;
					}

					string typeName = line.Substring(newPos + CSharpKeywords.New.Length).Trim();

					if (OrdinalStringExtensions.EndsWithChar(typeName, ')'))
					{
						int open = StringFunctions.FindOpeningBracket(typeName, typeName.Length - 1, BracketType.Round);

						if (open > -1)
							typeName = typeName.Substring(0, open).TrimEnd(new char[] {});
					}

					if (OrdinalStringExtensions.EndsWithChar(typeName, '>'))
					{
						int open = StringFunctions.FindOpeningBracket(typeName, typeName.Length - 1, BracketType.Angle);

						if (open > -1)
							typeName = typeName.Substring(0, open).TrimEnd(new char[] {});
					}

					if (typeName.Length > 0 && CodeLineHelper.IsVariableName(typeName))
					{
						incomplete = true;
						return;
					}
				}
			}
		}
		else if (OrdinalStringExtensions.StartsWithChar(nextLine, '}'))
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

	/// <summary>
	/// True while any verbatim placeholder tag is still in the line.
	/// </summary>
	internal static bool ContainsVerbatimMarker(string line)
	{
		return OrdinalStringExtensions.IndexOfOrdinal(line, VerbatimMarker) > -1;
	}

	/// <summary>
	/// Rewrites every @" literal outside other literals. The '@' is dropped; when verbatim literals
	/// are preserved, an open tag follows the quote and a close tag goes before the end quote.
	/// Later lines are absorbed until the literal ends, and backslashes and doubled quotes inside
	/// it are escaped or replaced with placeholders. end is adjusted after each change so the loops
	/// stop at the literal's closing quote.
	/// </summary>
	private static void ConvertVerbatimStrings(ref string line, List<string> lines, int index)
	{
		int nextLine = index + 1;
		// -2 makes the first search start at index 0. Each later search starts two past the
		// previous start.
		int start = -2;

		while ((start = StringFunctions.IndexOfOutsideLiterals(line, "@\"", start + 2, false, true)) > -1)
		{
			line = line.Remove(start, 1);

			if (ConverterSettings.PreserveVerbatimStringLiterals)
				line = line.Insert(start + 1, VerbatimOpenTag);

			int end;

			if (start + 1 < line.Length)
				end = FindVerbatimStringEnd(line, start + 1);
			else
				end = -1;

			if (end == -1)
			{
				// Each absorbed line is appended after VerbatimLineJoin and marked "ignore". The
				// search restarts after the join, so the join's own quotes are not taken as the
				// literal's end.
				for (int i = nextLine; i < lines.Count; ++i)
				{
					int lastChar = line.Length - 1;
					line = line + VerbatimLineJoin + lines[i].TrimEnd('\r');
					lines[i] = "ignore";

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
				if (ConverterSettings.PreserveVerbatimStringLiterals)
				{
					line = line.Insert(end, VerbatimCloseTag);
					end += VerbatimCloseTag.Length;
				}

				int emptyJoin = -1;

				// A blank line inside the literal leaves an empty "" segment between two joins.
				// Collapsing these first keeps the doubled-quote loop below from reading them as
				// escaped quotes. Each collapse shortens the line by 5 characters.
				while ((emptyJoin = StringFunctions.IndexOfOutsideLiterals(line, "+ \"\" +", emptyJoin + 1, false, true)) > -1)
				{
					StringFunctions.ReplaceRange(ref line, emptyJoin, ("+ \"\" +").Length, "+");
					end -= ("+ \"\" +").Length - "+".Length;
				}

				// The search starts just after the opening quote. Stepping 2 past each replacement
				// skips the extra backslash of an inserted "\\", and backslashes after the
				// literal's end are left alone.
				for (int i = start - 1; i + 2 < line.Length && (i = OrdinalStringExtensions.IndexOfOrdinal(line, "\\", i + 2)) > -1;)
				{
					if (i > end)
						break;

					if (ConverterSettings.PreserveVerbatimStringLiterals)
					{
						StringFunctions.ReplaceRange(ref line, i, 1, VerbatimBackslash);
						end += VerbatimBackslash.Length - 1;
					}
					else
					{
						StringFunctions.ReplaceRange(ref line, i, 1, "\\\\");
						++end;
					}
				}

				// Doubled quotes inside the literal become the quote placeholder or an escaped
				// quote. The loop stops at the literal's end so that an "" after the closing quote
				// is left alone. As above, the step of 2 skips the quote of an inserted escape.
				for (int i = start - 1; i + 2 < line.Length && (i = OrdinalStringExtensions.IndexOfOrdinal(line, "\"\"", i + 2)) > -1;)
				{
					if (i + 1 >= end)
						break;

					if (ConverterSettings.PreserveVerbatimStringLiterals)
					{
						StringFunctions.ReplaceRange(ref line, i, 2, VerbatimDoubleQuote);
						end += VerbatimDoubleQuote.Length - 2;
					}
					else
						StringFunctions.ReplaceRange(ref line, i, 2, "\\\"");
				}
			}
		}

		// When literals are not preserved, the newline placeholder becomes the text \r\n, giving
		// "a" + "\r\n" + "b".
		if (!ConverterSettings.PreserveVerbatimStringLiterals)
			line = line.Replace(VerbatimNewLine, "\\r\\n");
	}

	/// <summary>
	/// Turns each tag-marked literal into a C++ raw string R"(...)". The placeholders become
	/// quotes, backslashes and real newlines, and the span from the opening quote through the quote
	/// after the close tag is replaced.
	/// </summary>
	internal static void ConvertMarkedVerbatimStrings(ref string line)
	{
		int start = -1;

		while ((start = OrdinalStringExtensions.IndexOfOrdinal(line, "\"" + VerbatimOpenTag, start + 1)) > -1)
		{
			int closeTag = OrdinalStringExtensions.IndexOfOrdinal(line, VerbatimCloseTag, start + VerbatimOpenTag.Length);

			if (closeTag == -1)
				break;

			string delimiter = "";

			int contentStart = start + "\"".Length + VerbatimOpenTag.Length;

			string content = line.Substring(contentStart, closeTag - contentStart);

			// '*' is added to the delimiter while the content ends with it plus ")" and a quote
			// placeholder. Content ending in )" therefore gives R"*(...)*" and cannot close early.
			while (OrdinalStringExtensions.EndsWithOrdinal(content, delimiter + ")" + VerbatimDoubleQuote))
				delimiter += "*";

			content = content.Replace(VerbatimDoubleQuote, "\"");
			content = content.Replace(VerbatimLineJoin, StringFunctions.NewLine);
			// The same join form, but with the L prefix already on its quotes.
			content = content.Replace("\" + L\"" + VerbatimNewLine + "\" + L\"", StringFunctions.NewLine);
			content = content.Replace(VerbatimBackslash, "\\");

			int closingQuote = OrdinalStringExtensions.IndexOfOrdinal(line, "\"", closeTag);

			if (closingQuote == -1)
				break;

			StringFunctions.ReplaceRange(ref line, start, 1 + closingQuote - start, "R\"" + delimiter + "(" + content + ")" + delimiter + "\"");
		}
	}

	/// <summary>
	/// Returns the index of the first quote at or after startIndex that is not part of a doubled
	/// pair, or -1 if there is none. For a""b" searched from 0, the pair at 1 and 2 is skipped and
	/// 4 is returned.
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
	/// Moves the body of each partial class, struct or interface into types, and writes every other
	/// line to output. Once any partial type is found, the file is rewritten if other code remains;
	/// otherwise it is deleted. A failed delete is ignored and leaves fileDeleted false.
	/// </summary>
	internal static void ExtractPartialTypes(string source, string filePath, Dictionary<string, MergedPartialType> types, Encoding encoding, out bool typesFound, out bool fileDeleted)
	{
		typesFound = false;
		fileDeleted = false;

		bool hasOtherCode = false;

		StringBuilder output = new StringBuilder();
		string comment = "";

		List<string> lines = new List<string>();
		lines.AddRange(StringFunctions.SplitLines(source));

		// Using lines, comments and blank lines before the first declaration. They stay in the
		// output and are also passed along with every partial part.
		List<string> headerLines = new List<string>();
		Stack<string> namespaces = new Stack<string>();
		// One counter per open namespace. A line that is only "{" adds one, a closing-brace line
		// takes one away, and at zero the namespace is popped.
		Stack<NamespaceBraceCounter> braceCounters = new Stack<NamespaceBraceCounter>();

		bool pastHeader = false;

		int index = -1;

		while (index < lines.Count - 1)
		{
			++index;

			string line = lines[index].TrimEnd('\r');

			if (!pastHeader && (OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(new char[] {}), CSharpKeywords.Using + " ") || OrdinalStringExtensions.StartsWithOrdinal(line.Trim(), CommentMarker) || line.Trim().Length == 0))
			{
				headerLines.Add(line);
			}
			else if (!OrdinalStringExtensions.StartsWithOrdinal(line.Trim(), CommentMarker) && line.Trim().Length != 0)
			{
				CodeLineHelper.SplitComment(ref line, out comment);

				if (line.Trim() == "{")
				{
					if (braceCounters.Count > 0)
						++braceCounters.Peek().OpenBraces;
				}
				else if (BlockLineHelper.IsClosingCurlyBracketLine(line.Trim()))
				{
					if (namespaces.Count > 0)
					{
						--braceCounters.Peek().OpenBraces;

						if (braceCounters.Peek().OpenBraces == 0)
						{
							namespaces.Pop();
							braceCounters.Pop();
						}
					}
				}
				else if (CSharpConverter.IsDelegateDeclaration(line) || CSharpConverter.IsEnumDeclaration(line))
				{
					// Delegates, enums and non-partial types count as other code, so the file is
					// kept.
					hasOtherCode = true;
					pastHeader = true;
				}
				else
				{
					bool isDeclaration = BlockLineHelper.HasOpenCurlyBracket(line, lines, index);

					if (isDeclaration)
					{
						if (OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(new char[] {}), CSharpKeywords.Namespace + " "))
						{
							namespaces.Push(CSharpConverter.GetNamespaceName(line));
							braceCounters.Push(new NamespaceBraceCounter());
							pastHeader = true;
						}
						else
						{
							bool isClass = false;
							bool isStruct = false;
							bool isInterface = false;

							if (CSharpConverter.IsClassDeclaration(line))
								isClass = true;
							else if (CSharpConverter.IsStructureDeclaration(line))
								isStruct = true;
							else if (CSharpConverter.IsInterfaceDeclaration(line))
								isInterface = true;

							if (isClass || isStruct || isInterface)
							{
								pastHeader = true;

								if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Partial, 0, false, true) == -1)
								{
									hasOtherCode = true;
								}
								else
								{
									string namespaceName = NameMatching.JoinStack(namespaces);

									string typeName;
									TypeKind typeKind;

									if (isClass)
									{
										typeName = CSharpConverter.GetClassSimpleClassName(line);
										typeKind = TypeKind.ClassType;
									}
									else if (isStruct)
									{
										typeName = CSharpConverter.GetStructSimpleClassName(line);
										typeKind = TypeKind.StructType;
									}
									else
									{
										typeName = CSharpConverter.GetInterfaceSimpleClassName(line);
										typeKind = TypeKind.InterfaceType;
									}

									string header;
									string genericParameters;
									string baseTypes;
									string constraints;
									CSharpConverter.SplitClassHeader(line, out header, out genericParameters, out baseTypes, out constraints);

									// The key is the dotted namespace plus the type name, with a
									// suffix for generics. Foo<K, V> in namespace A.B gives
									// "A.B.Foo - generic 2", and a single parameter gives " -
									// generic".
									string key;

									if (namespaceName.Length > 0)
										key = namespaceName + "." + typeName;
									else
										key = typeName;

									if (genericParameters.Length > 0)
									{
										string parameters = StringFunctions.GetBracketContents(genericParameters, 0, BracketType.Angle);
										int count = StringFunctions.SplitOutsideNesting(parameters, ',').Length;

										if (count == 1)
											key += " - generic";
										else
										{
											key += " - generic " + count.ToString();
										}
									}

									int typeEnd = BlockLineHelper.FindBlockEnd(lines, index + 1);
									List<string> typeLines = new List<string>();
									BlockLineHelper.MoveInnerBlockLines(lines, index, typeLines);

									// The first part found under a key creates the merged type
									// with the namespace stack, directory and encoding. Later
									// parts are added to it.
									if (types.ContainsKey(key))
										types[key].AddPart(header, genericParameters, constraints, headerLines, "", baseTypes, typeLines);
									else
									{
										string directory = Path.GetDirectoryName(filePath);

										types.Add(key, new MergedPartialType(typeKind, header, genericParameters, constraints, headerLines, "", baseTypes, typeLines, namespaces, directory, encoding));
									}

									typeLines.Clear();

									// The loop resumes at the block end found for the type.
									// Because of the continue, the declaration line itself is not
									// written to output.
									index = typeEnd;
									typesFound = true;
									continue;
								}
							}
						}
					}
				}
			}

			// The first line is written without a leading newline.
			if (index == 0)
				output.Append(line);
			else
				output.Append(StringFunctions.NewLine + line);

			if (comment.Length > 0)
			{
				output.Append(" //" + comment);
				comment = "";
			}
		}

		if (typesFound)
		{
			if (hasOtherCode)
				FileHelper.WriteFile(filePath, output.ToString(), encoding);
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
