using System;
using System.CodeDom;
using System.Collections.Generic;
using CSToCPlusPlus;
using System.Linq;
using System.Text;
using Microsoft.CSharp;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using CS_ToCPPConverter;
using ConvertCSharpToCPlusPlus;
using APIDeclarationType = CSharpToVBConverter.Entity.Enums.APIDeclarationType;
using CodeCommentWarning = CSharpToVBConverter.Entity.Enums.CodeCommentWarning;

internal static class StatementRewrites
{
	// Reports "await" usage, which has no equivalent in the target language.
	internal static void CheckForAwait(ref string code, APIDeclarationType language)
	{
	   // Only plain statement lines (Other) are scanned, as in the rewrites General.CheckForAwait
	   // and StatementAdjustments.CheckAwaitOperator; declarations are not.
	   if (language != APIDeclarationType.Other)
		   return;

		// Starting at -1 makes the first search begin at 0; each later search starts one past the
		// previous match.
		int position = - 1;
		while ((position = StringFunctions.IndexOfUnqualified(code, "await", position + 1, false, true)) > - 1)
		{
			// A textual match is not enough, so IsAwaitKeyword checks whether the match is the
			// keyword at this position; the method returns after the first hit, giving at most one
			// warning per call.
			if (CSharpConverter.IsAwaitKeyword(code, position))
			{
				ConverterWarningsNotes.AddComment(CodeCommentWarning.NoEquivalentToAwait);
				return;
			}
		}
	}

	internal static void ConvertBlockComments(List<string> lines)
	{
		BlockLineHelper.SplitCodeAfterBlockComments(lines);

		bool isDocumentationComment = false;
		bool isSalvageComment = false;

		// i starts at -1 and is incremented at the top of the loop, so the body can move i forward
		// to nextIndex without skipping a line; the loop ends once i reaches the last index.
		int i = - 1;
		while (i < lines.Count - 1)
		{
			// State is reset for each line, so the notes collected below belong to that line
			// alone.
			ConverterWarningsNotes.ResetState();
			i++;
			// j is a copy of i that the callee may advance when it inserts lines after the current
			// one; its final value is not read here.
			int j = i;
			string line = lines[i].TrimEnd(new char[] {'\r'});
			if (!isDocumentationComment)
			{
				// "//" lines are skipped only outside a block comment; inside one they still pass
				// through the rewrite so they get the continuation marker.
				if (OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(new char[] { }), "//"))
					continue;
				else if (line.Trim() == "/**/")
				{
					lines[i] = "ignore";
					continue;
				}
			}

			// The pastSlashAsterisk result is discarded here.
			fixOtherOccurrencesOfCommentNotation(ref line, lines, ref j, ref isDocumentationComment, ref isSalvageComment, out _);

			// The index returned by this call moves i past the inserted lines before the
			// rewritten text is stored, so the text goes to the line it now belongs to.
			ConverterWarningsNotes.AddCurrentLinesToExistingList(lines, i, out int nextIndex);
			i = nextIndex;

			lines[i] = line;
		}
	}

	private static void fixOtherOccurrencesOfCommentNotation(ref string line, List<string> lines, ref int lineIndex, ref bool inMultilineComment, ref bool isDocComment, out bool pastSlashAsterisk)
	{
		pastSlashAsterisk = false;

		if (inMultilineComment)
		{
			int closingPosition = OrdinalStringExtensions.IndexOfOrdinal(line, "*/");
			if (closingPosition > - 1)
			{
				// startsWith holds the indentation saved when a line-opening comment began;
				// continuation lines that share it keep it and get the marker right after it, for
				// example "    text" becomes "    " + marker + "text".
				if (OrdinalStringExtensions.StartsWithOrdinal(line, startsWith))
				{
					line = startsWith + END_OF_MULTILINE_DOCUMENTATION_COMMENT_INDICATOR + line.Substring(startsWith.Length);
				}
				else
				{
					// Otherwise the line's own indentation is kept and the marker goes before its
					// trimmed text.
					line = StringFunctions.GetLeadingWhitespace(line) + END_OF_MULTILINE_DOCUMENTATION_COMMENT_INDICATOR + line.TrimStart(new char[] { });
				}
				pastSlashAsterisk = true;
				inMultilineComment = false;
				isDocComment = false;
				return;
			}
			else
			{
				// Same rewrite as above, but the comment is still open, so the flags are left set.
				if (OrdinalStringExtensions.StartsWithOrdinal(line, startsWith))
				{
					line = startsWith + END_OF_MULTILINE_DOCUMENTATION_COMMENT_INDICATOR + line.Substring(startsWith.Length);
				}
				else
				{
					line = StringFunctions.GetLeadingWhitespace(line) + END_OF_MULTILINE_DOCUMENTATION_COMMENT_INDICATOR + line.TrimStart(new char[] { });
				}
				pastSlashAsterisk = true;
				return;
			}
		}

		if (StringFunctions.IndexOfOutsideLiterals(line, "/*", 0, false, true) > - 1)
		{
			// Cleared so that indentation saved for an earlier comment is not reused for a new
			// one.
			startsWith = "";

			int commentStart = - 1;
			while ((commentStart = StringFunctions.IndexOfOutsideLiterals(line, "/*", commentStart + 1, false, true)) > - 1)
			{
				bool startsWithOpenMultiline;
				if (OrdinalStringExtensions.StartsWithOrdinal(line.Trim(), "/*"))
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

				if (OrdinalStringExtensions.StartsWithOrdinal(line.Substring(commentStart), "/**"))
				{
					isDocComment = true;
				}

				int commentEnd = OrdinalStringExtensions.IndexOfOrdinal(line, "*/", commentStart + 2);
				if (commentEnd > - 1 && commentEnd + 2 < line.Length)
				{
					if (OrdinalStringExtensions.StartsWithOrdinal(line.Substring(commentEnd + 2), "/*"))
					{
						commentEnd = OrdinalStringExtensions.IndexOfOrdinal(line, "*/", commentEnd + 2);
					}
					else if (OrdinalStringExtensions.StartsWithOrdinal(line.Substring(commentEnd + 1), CODE_FOLLOWED_A_COMMENT_INDICATOR))
					{
						commentEnd = OrdinalStringExtensions.IndexOfOrdinal(line, "*/", commentEnd + CODE_FOLLOWED_A_COMMENT_INDICATOR.Length);
					}
				}

				// No close on this line, so the comment runs into the following lines.
				if (commentEnd == - 1)
				{
					inMultilineComment = true;
					if (startsWithOpenMultiline)
					{
						// The indentation is saved for the continuation lines, which the
						// in-comment branch aligns against.
						startsWith = StringFunctions.GetLeadingWhitespace(line);
						line = StringFunctions.GetLeadingWhitespace(line) + END_OF_MULTILINE_DOCUMENTATION_COMMENT_INDICATOR + line.TrimStart(new char[] { });
						commentStart += END_OF_MULTILINE_DOCUMENTATION_COMMENT_INDICATOR.Length;
						pastSlashAsterisk = true;
						continue;
					}
					else
					{
						if (StringFunctions.PreviousNonWhitespaceChar(line, commentStart - 1) == '{')
						{
							int bracePosition = OrdinalStringExtensions.LastIndexOfChar(line, '{', commentStart);
							string temp = line.Substring(commentStart);
							lineIndex++;
							lines.Insert(lineIndex, StringFunctions.GetLeadingWhitespace(line) + "{");
							lineIndex++;
							lines.Insert(lineIndex, StringFunctions.GetLeadingWhitespace(line) + temp);

							// bracePosition is the last '{' at or before the comment, so
							// everything from the brace onward is cut from this line.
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
					// A closed comment followed by more code: the comment is removed and the code
					// is kept.
					if (line.Length > commentEnd + 2 && !String.IsNullOrEmpty(line.Substring(commentEnd + 2).Trim()))
					{
						if (startsWithOpenMultiline)
						{
							line = StringFunctions.GetLeadingWhitespace(line) + line.Substring(commentEnd + 2).Trim();
						}
						else
						{
							line = line.Substring(0, commentStart) + line.Substring(commentEnd + 2);
							StringFunctions.CollapseSpaces(ref line);
						}
						isDocComment = false;
						continue;
					}
					else
					{
						if (startsWithOpenMultiline)
						{
							// A line that holds only a closed comment is marked the same way as
							// continuation lines.
							line = StringFunctions.GetLeadingWhitespace(line) + END_OF_MULTILINE_DOCUMENTATION_COMMENT_INDICATOR + line.TrimStart(new char[] { });
							commentStart += END_OF_MULTILINE_DOCUMENTATION_COMMENT_INDICATOR.Length;
							pastSlashAsterisk = true;
							isDocComment = false;
							continue;
						}
						else
						{
							StringFunctions.ReplaceRange(ref line, commentEnd, 2, "");

							if (isDocComment && CSharpSource.TargetCodeType == CodeLanguage.VBCode)
							{
								StringFunctions.ReplaceRange(ref line, commentStart, 3, "//''");
							}
							else
							{
								StringFunctions.ReplaceRange(ref line, commentStart, 2, "//");
								// A trailing code-after-comment marker left on the line is
								// stripped.
								if (OrdinalStringExtensions.EndsWithOrdinal(line, CODE_FOLLOWED_A_COMMENT_INDICATOR))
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
	/// Static state shared between calls: set when a comment opens at the start of a line and read
	/// for each continuation line until the comment closes.
	/// </summary>
	private static string startsWith = "";
	private const string DOCUMENTATION_START_AT_BEGINNING_OF_LINE = "//Dorbevo multiline preserve";
	private const string END_OF_MULTILINE_DOCUMENTATION_COMMENT_INDICATOR = "//Dorbevo multiline preserve";
	private const string CODE_FOLLOWED_A_COMMENT_INDICATOR = "//Dorbevo continue code after comment";

	/// <summary>
	/// For each goto in the block after startLine, "goto case X;" or "goto default;" is pointed at
	/// a plain label placed right after the matching case label. caseLabelCount is passed by ref so
	/// that generated names stay unique across calls. For example, with a count of 0, "goto case
	/// 2;" inserts "CaseLabel1:" after "case 2:" and becomes "goto CaseLabel1;".
	/// </summary>
	internal static void ConvertGotoCase(List<string> lines, int startLine, ref int caseLabelCount)
	{
		List<string> gotoLines = new List<string>();
		BlockLineHelper.FindLinesInBlock(lines, CSharpKeywords.Goto, startLine + 1, false, true, gotoLines);
		for (int index = 0; index < gotoLines.Count; index++)
		{
			string gotoLineOfCode = gotoLines[index];

			string assignment;
			// Any trailing comment is split into assignment, so that the keyword test and the
			// label search see code only.
			CodeLineHelper.SplitComment(ref gotoLineOfCode, out assignment);
			if (OrdinalStringExtensions.StartsWithOrdinal(gotoLineOfCode.Trim(), CSharpKeywords.Goto + " " + CSharpKeywords.Case + " "))
			{
				// "goto case 2;" yields "case 2", which is then searched for as the label "case
				// 2:".
				string newTargetName = gotoLineOfCode.Trim().Substring(CSharpKeywords.Goto.Length).Trim().TrimEnd(';');
				int labelLineIndex;
				if (BlockLineHelper.FindLineInBlock(lines, newTargetName + ":", startLine + 1, true, false, out labelLineIndex, "", false))
				{
					string newLabel;
					// A CaseLabel line already placed after the case label is reused, so several
					// gotos to the same case share one label.
					if (OrdinalStringExtensions.StartsWithOrdinal(lines[labelLineIndex + 1].Trim(), "CaseLabel"))
					{
						newLabel = StringFunctions.FirstIdentifier(lines[labelLineIndex + 1]);
					}
					else
					{
						caseLabelCount++;
						newLabel = "CaseLabel" + caseLabelCount;
						lines.Insert(labelLineIndex + 1, StringFunctions.GetLeadingWhitespace(lines[labelLineIndex]) + newLabel + ":");
					}

					int gotoLineIndex;
					if (BlockLineHelper.FindLineInBlock(lines, gotoLineOfCode.Trim(), startLine + 1, true, false, out gotoLineIndex, "", false))
					{
						// The goto line keeps its own indentation, and the split-off comment is
						// appended again below.
						lines[gotoLineIndex] = StringFunctions.GetLeadingWhitespace(gotoLineOfCode) + CSharpKeywords.Goto + " " + newLabel + ";";
						if (assignment.Length > 0)
						{
							lines[gotoLineIndex] += " " + CSharpSource.DefaultCommentPrefix + assignment;
						}
					}
				}
			}
			else if (gotoLineOfCode.Trim() == CSharpKeywords.Goto + " " + CSharpKeywords.Default + ";")
			{
				int labelLineIndex;
				if (BlockLineHelper.FindLineInBlock(lines, CSharpKeywords.Default + ":", startLine + 1, true, false, out labelLineIndex, "", false))
				{
					string newLabel;
					if (OrdinalStringExtensions.StartsWithOrdinal(lines[labelLineIndex + 1].Trim(), "CaseLabel"))
					{
						newLabel = StringFunctions.FirstIdentifier(lines[labelLineIndex + 1]);
					}
					else
					{
						caseLabelCount++;
						newLabel = "CaseLabel" + caseLabelCount;
						lines.Insert(labelLineIndex + 1, StringFunctions.GetLeadingWhitespace(lines[labelLineIndex]) + newLabel + ":");
					}

					int gotoLineIndex;
					if (BlockLineHelper.FindLineInBlock(lines, gotoLineOfCode.Trim(), startLine + 1, true, false, out gotoLineIndex, "", false))
					{
						lines[gotoLineIndex] = StringFunctions.GetLeadingWhitespace(gotoLineOfCode) + CSharpKeywords.Goto + " " + newLabel + ";";
						if (assignment.Length > 0)
						{
							lines[gotoLineIndex] += " " + CSharpSource.DefaultCommentPrefix + assignment;
						}
					}
				}
			}
		}
	}

	// Converts "=>" lambda syntax into the target language's lambda form.
	internal static void ConvertLambdaArrow(ref string code)
	{
		// Only a line that ends in "=>" is rewritten; the lambda body is on the lines that follow.
		if (OrdinalStringExtensions.EndsWithOrdinal(code, "=>"))
		{
			int arrowPosition = OrdinalStringExtensions.LastIndexOfOrdinal(code, "=>");

			if (StringFunctions.PreviousNonWhitespaceChar(code, arrowPosition - 1) == ')')
			{
				// The last ')' in the string, the one before the arrow, is used as the end of the
				// parameter list. Everything after that list, including the arrow, is replaced.
				int closingParen = OrdinalStringExtensions.LastIndexOfChar(code, ')');
				int openingParen = StringFunctions.FindOpeningBracket(code, closingParen, BracketType.Round);
				if (openingParen > - 1)
				{
					string line = code.Substring(openingParen, 1 + closingParen - openingParen);
					// For "async(x) =>", a space is inserted so the output reads "async " followed
					// by the delegate keyword.
					if (OrdinalStringExtensions.EndsWithOrdinal(code.Substring(0, openingParen), "async"))
					{
						code = code.Insert(openingParen, " ");
						openingParen++;
					}
					code = code.Substring(0, openingParen) + CSharpKeywords.Delegate + line;
				}
				// If no matching '(' is found, the code is left unchanged.
				return;
			}
			else
			{
				// For a single bare parameter "x =>", the output is Delegate + "(x)" for a VB
				// target with UseTargetOption, and otherwise Delegate + "(" + Object + " x)".
				string lambdaVariableName = StringFunctions.LastQualifiedIdentifier(code.Substring(0, arrowPosition));

				int variablePosition = OrdinalStringExtensions.LastIndexOfOrdinal(code, lambdaVariableName, arrowPosition);
				if (variablePosition > 0 && OrdinalStringExtensions.EndsWithOrdinal(code.Substring(0, variablePosition), "async"))
				{
					code = code.Insert(variablePosition, " ");
					variablePosition++;
				}
				code = code.Substring(0, variablePosition) + CSharpKeywords.Delegate + (CSharpSource.TargetCodeType == CodeLanguage.VBCode && CSharpSource.UseTargetOption ? "(" + lambdaVariableName + ")" : "(" + CSharpKeywords.Object + " " + lambdaVariableName + ")");
			}
		}
	}

	// Converts the coalesce operator "x ?? y" into a conditional expression.
	internal static void ConvertCoalesceOperator(ref string code, StringBuilder declarations, TypeIsValueTypeDelegate typeIsValueType, List<string> lines, int lineIndex)
	{
		// Starting at -2 makes the first search begin at 0; each later search starts just past the
		// "??" handled before.
		int position = - 2;
		while ((position = StringFunctions.IndexOfOutsideLiterals(code, "??", position + 2, true, true)) > - 1)
		{
			string variableIsNull = CodeLineHelper.GetLeftOperand(code, position, false).Trim();
			// An empty right operand cannot be converted, so a warning is added and the method
			// stops.
			string ifNotNull = CodeLineHelper.GetRightOperand(code, position + 1).Trim();
			if (ifNotNull.Length > 0)
			{
				// The space after "??" is inserted first so that position still points at "??"
				// when the space before it is inserted. The "a ?? b" patterns replaced below
				// depend on these single spaces.
				if (code[position + 2] != ' ')
				{
					code = code.Insert(position + 2, " ");
				}
				if (code[position - 1] != ' ')
				{
					code = code.Insert(position, " ");
				}

				string variableIsNullLastAssigned;
				// A non-literal left operand is parenthesized before ".HasValue" or "!=" is
				// applied to it.
				if (StringFunctions.IsNonLiteral(variableIsNull))
				{
					variableIsNullLastAssigned = "(" + variableIsNull + ")";
				}
				else
				{
					variableIsNullLastAssigned = variableIsNull;
				}

				if (CSharpSource.TargetCodeType == CodeLanguage.VBCode && CSharpSource.IsCaseSensitive && (!OrdinalStringExtensions.StartsWithChar(ifNotNull, '(') || !CodeLineHelper.IsAssignmentToVariable(ifNotNull)))
				{
					// For a case-sensitive VB target, "a ?? b" becomes "If(a, b)".
					StringFunctions.ReplaceOutsideLiterals(ref code, variableIsNull + " ?? " + ifNotNull, "If(" + variableIsNull + ", " + ifNotNull + ")", true, false, true);
				}
				else
				{
					string uniqueVariableHolder = "";
					// A left operand that ends in ')' may be a call; it is stored once in a new
					// temporary variable instead of appearing twice in the output.
					if (OrdinalStringExtensions.EndsWithChar(variableIsNull, ')') && declarations != null)
					{
						bool isFirstForm = BlockLineHelper.IsIfStatement(code);
						bool isIfElseSequenceForm = !isFirstForm && BlockLineHelper.IsElseIfStatement(code);
						bool isInsertBeforeForm = !isFirstForm && !isIfElseSequenceForm && BlockLineHelper.IsWhileStatement(code);
						if (isFirstForm || isIfElseSequenceForm || isInsertBeforeForm || !CSharpConverter.IsControlStatement(code))
						{
							// An empty return type means no temporary is made, and the operand is
							// repeated in the output.
							string variableIsNullReturnType = SourceDeclarationRegistry.GetFullMethodReturnType(variableIsNull);
							if (variableIsNullReturnType.Length > 0)
							{
								string indentation = StringFunctions.GetLeadingWhitespace(code);
								uniqueVariableHolder = CommonUtilities.NewTempVarName;
								string variableDeclaration = indentation + (isIfElseSequenceForm ? CommonUtilities.Indentation : "") + variableIsNullReturnType + " " + uniqueVariableHolder + " = " + variableIsNull + ";";
								if (lines != null)
								{
									// For a while statement, the temporary is also assigned at the
									// point FindStatementEnd returns; with a brace, that line and
									// the assignment are wrapped in a new pair of braces.
									if (isInsertBeforeForm)
									{
										int insertionIndex = BlockLineHelper.FindStatementEnd(lines, lineIndex, out bool hasBrace);
										if (insertionIndex > - 1)
										{
											string storage = StringFunctions.SavedText + CommonUtilities.Indentation + uniqueVariableHolder + " = " + variableIsNull + ";";
											if (hasBrace)
											{
												lines.Insert(insertionIndex, StringFunctions.SavedText + "{");
												lines.Insert(insertionIndex + 2, storage);
												lines.Insert(insertionIndex + 3, StringFunctions.SavedText + "}");
											}
											else
											{
												lines.Insert(insertionIndex, storage);
											}
										}
									}
									else if (isIfElseSequenceForm)
									{
										// For an else-if, an else block is appended and "else if"
										// becomes an indented "if", so the temporary's
										// declaration, given one extra indent, can sit in that
										// block before it.
										BlockLineHelper.AppendElseBlock(declarations, lines, lineIndex, indentation, BlockLineHelper.FindIfElseChainEnd);
										StringFunctions.ReplaceUnqualified(ref code, CSharpKeywords.ElseIf, CSharpKeywords.If, false, false, true);
										code = CommonUtilities.Indentation + code;
									}
								}

								declarations.Append(StringFunctions.NewLine + variableDeclaration);
							}
						}
					}

					string referenceTypeLastAssigned = DataTypeExtension.GetExprTypeName(variableIsNull, true);
					// A value type other than string takes the nullable form "a.HasValue ? a : b";
					// every other type is compared against the null literal.
					if (referenceTypeLastAssigned.Length > 0 && typeIsValueType(referenceTypeLastAssigned) && DataTypeExtension.GetVarType(referenceTypeLastAssigned) != BasicType.String)
					{
						if (uniqueVariableHolder.Length > 0)
						{
                            StringFunctions.ReplaceOutsideLiterals(ref code, variableIsNull + " ?? " + ifNotNull, uniqueVariableHolder + ".HasValue ? " + uniqueVariableHolder + " : " + ifNotNull, false, false, true);
						}
						else
						{
                            StringFunctions.ReplaceOutsideLiterals(ref code, variableIsNull + " ?? " + ifNotNull, variableIsNullLastAssigned + ".HasValue ? " + variableIsNull + " : " + ifNotNull, false, false, true);
						}
					}
					else
					{
						if (uniqueVariableHolder.Length > 0)
						{
                            StringFunctions.ReplaceOutsideLiterals(ref code, variableIsNull + " ?? " + ifNotNull, "(" + uniqueVariableHolder + " != " + CSharpKeywords.NullLiteral + ") ? " + uniqueVariableHolder + " : " + ifNotNull, false, false, true);
						}
						else
						{
                            StringFunctions.ReplaceOutsideLiterals(ref code, variableIsNull + " ?? " + ifNotNull, "(" + variableIsNullLastAssigned + " != " + CSharpKeywords.NullLiteral + ") ? " + variableIsNull + " : " + ifNotNull, false, false, true);
						}
					}
				}

				// The stored original text is refreshed after each rewrite, so later notes see the
				// current line.
				ConverterWarningsNotes.OriginalCodeText = code;
			}
			else
			{
				ConverterWarningsNotes.AddComment(CodeCommentWarning.CoalesceOperator);
				return;
			}
		}
	}

	/// <summary>
	/// Turns a declaration that ends in a braced body into one that ends in ";" and marks it as a
	/// field declaration; for example, "int Count { get; set; }" becomes "int Count;". A dotted name
	/// (an explicit interface member) is left unchanged, and so is a name that one of the given
	/// using lines makes a known type. CodeDetails calls it with no using lines.
	/// </summary>
	internal static void ConvertEmptyBodyToDeclaration(ref string line, ref LineType lineType, List<string> usingLines)
	{
		if (OrdinalStringExtensions.EndsWithChar(line, '}'))
		{
			// The '{' matching the final '}' marks where the body starts.
			int openIndex = StringFunctions.FindOpeningBracket(line, line.Length - 1, BracketType.Curly);
			if (openIndex > -1)
			{
				// For "int Count { get; set; }" the word before the brace is "Count".
				string typeName = StringFunctions.LastWord(line.Substring(0, openIndex).TrimEnd());
				if (OrdinalStringExtensions.IndexOfChar(typeName, '.') > -1)
				{
					return;
				}
				if (usingLines != null && usingLines.Count > 0)
				{
					// If a namespace named by a using line ("using N;") already holds a type of this
					// name, the body is kept, so the line does not become a declaration of a type
					// that already exists.
					foreach (string usingLine in usingLines)
					{
						// Each using line is reduced to its namespace; aliases containing '=' and
						// "using static" lines are skipped.
						string namespaceName = usingLine.Trim().TrimEnd(';').Trim();
						if (!OrdinalStringExtensions.StartsWithOrdinal(namespaceName, CSharpKeywords.Using + " "))
						{
							continue;
						}
						namespaceName = namespaceName.Substring(CSharpKeywords.Using.Length).Trim();
						if (namespaceName.Length == 0 || namespaceName.IndexOf('=') > -1 || OrdinalStringExtensions.StartsWithOrdinal(namespaceName, CSharpKeywords.Static + " "))
						{
							continue;
						}
						string qualifiedName = namespaceName + "." + typeName;
						string libraryTypeName;
						// The namespace-qualified name is looked up in the converter's class table
						// and in the C# and Visual Basic library type tables.
						if (cs2cpp_ClassesStructsInterfaces.ClassEntryExists(qualifiedName) || LibraryTypeTables.CSharpTypes.IsLibraryType(qualifiedName, out libraryTypeName) || LibraryTypeTables.VisualBasicTypes.IsLibraryType(qualifiedName, out libraryTypeName))
						{
							return;
						}
					}
				}
				line = line.Substring(0, openIndex).TrimEnd() + ";";
				lineType = LineType.FieldDeclaration;
			}
		}
	}
}
