/*
 * Rewrites single C# statement lines, passed by ref, during conversion, mostly toward C++ forms
 * such as ->, :: and std::any. Constructs the target lacks are removed, split into several
 * statements, or replaced by fully qualified or accessor forms. Several helpers insert new lines
 * into the shared lines list, some prefixed with CodeText.SavedText, and advance the caller's
 * index or insertion point by ref, so callers must continue from the updated values. Text is
 * searched with helpers that skip literals and match brackets, and constructs with no direct
 * equivalent are reported through ConverterWarningsNotes.AddComment. Type and member facts come
 * from SourceDeclarationRegistry, LoadedTypeMembers and reflection over loaded assemblies.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using CodeText = StringFunctions;
using StringExtras = OrdinalStringExtensions;
using Brackets = StringFunctions;
using Keywords = CSharpKeywords;
using WarningKind = CSharpToVBConverter.Entity.Enums.CodeCommentWarning;
using ExpressionOptions = OperatorPrecedence;
using CodeTarget = CodeLanguage;
using BlockKind = ControlBlockType;
using CodeBlockStack = MainPassState;

internal static class StatementConversions
{
	/// <summary>
	/// Builds a dotted full name and asks LoadedTypeMembers for its members, first by name alone
	/// and then with the generic parameter count. An empty namespace gives just the type name,
	/// while "System.Windows.Forms" and "Form" give "System.Windows.Forms.Form". Returns null when
	/// no lookup succeeds, so callers must handle null.
	/// </summary>
	internal static List<string> FindTypeMembers(string namespaceName, int genericParameterCount, string typeName)
	{
		List<string> members;

		string fullName = (namespaceName.Length > 0 ? namespaceName + "." : "") + typeName;

		if (LoadedTypeMembers.TryGetMembers(fullName, out members))
		{
			return members;
		}

		if (LoadedTypeMembers.TryGetMembers(fullName, genericParameterCount, out members))
		{
			return members;
		}

		if (LoadedTypeMembers.TryGetMembers(fullName, genericParameterCount, out members))
		{
			return members;
		}

		return null;
	}
	/// <summary>
	/// Splits a chained assignment such as "a = b = c;" into "b = c;", kept on the current line,
	/// and "a = b;", inserted at insertIndex + 1. This happens only when the middle target is a
	/// known variable or property. Returns true only when it split the line. With skip set, with no
	/// '=', or when BlockLineHelper.HasOpenCurlyBracket reports a brace, the line is returned
	/// untouched with false.
	/// </summary>
	internal static bool MoveAssignmentOutOfCondition(ref string line, List<string> lines, int lineIndex, ref int insertIndex, bool skip)
	{
		if (!skip && line.Contains("=") && !BlockLineHelper.HasOpenCurlyBracket(line, lines, lineIndex))
		{
			// there may be an assignment within an if statement.
			int lastEquals = CodeText.LastIndexOfOutsideLiterals(line, '=', line.Length - 1);

			// Both '=' positions are searched outside literals and must not lie inside curly
			// brackets, so an '=' within an initializer or block body does not count.
			if (lastEquals > -1 && !Brackets.IsInsideBrackets(line, lastEquals, BracketType.Curly))
			{
				char beforeLast = line[lastEquals - 1];
				// A preceding '=', '!', '<' or '>' means this '=' ends "==", "!=", "<=" or ">=", a
				// comparison rather than an assignment.
				if (beforeLast != '=' && beforeLast != '!' && beforeLast != '<' && beforeLast != '>')
				{
					int previousEquals = CodeText.LastIndexOfOutsideLiterals(line, '=', lastEquals - 1);

					if (previousEquals > -1 && !Brackets.IsInsideBrackets(line, previousEquals, BracketType.Curly))
					{
						char beforePrevious = line[previousEquals - 1];
						if (beforePrevious != '=' && beforePrevious != '!' && beforePrevious != '<' && beforePrevious != '>')
						{
							// The target is the operand directly left of the last '=': in "a = b =
							// c;" that is "b".
							string target = CodeHelper.GetLeftOperand(line, lastEquals, ExpressionOptions.None).Trim();

							// there can't be an assignment within an if statement if the
							// left side expression contains a function call, method call, or array call.
							if (target.Length > 0)
							{
								// allow an array index as long as it ends with the field name.
								bool isMember;
								if (StringExtras.EndsWithChar(target, ']'))
								{
									string arrayName;
									// For "items[i]" the name before the matching '[' is looked up
									// ("items"); without a matching '[' the whole target is looked
									// up.
									int openBracket = Brackets.FindOpeningBracketSimple(target, target.Length - 1, BracketType.Square);
									if (openBracket > -1)
									{
										arrayName = target.Substring(0, openBracket).TrimEnd();
									}
									else
									{
										arrayName = target;
									}

									isMember = SourceDeclarationRegistry.IsVariable(arrayName) || SourceDeclarationRegistry.IsPropertyByName(arrayName);
								}
								else
								{
									StringFunctions.LastIdentifier(target);
									bool found;

									// Other targets count only when the registry finds a property
									// with matching arguments; a false result from the lookup
									// leaves isMember false.
									if (SourceDeclarationRegistry.IsPropertyWithMatchingArguments(target, out found))
									{
										isMember = found;
									}
									else
									{
										isMember = false;
									}
								}

								if (isMember)
								{
									// move the assignment to a separate line.
									insertIndex = insertIndex + 1;
									// insertIndex is advanced before inserting, so repeated calls
									// place lines one after another and the caller sees the last
									// slot used. Tracing "  a = b = c;": SavedText + "a = b;" is
									// inserted and the current line becomes "  b = c;".
									lines.Insert(insertIndex, CodeText.SavedText + line.Substring(0, lastEquals).Trim() + ";");
									line = CodeText.GetLeadingWhitespace(line) + line.Substring(previousEquals + 1).TrimStart();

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
	/// Removes a non-empty "when" guard from a case label and records CaseWhenClause. It then
	/// records CasePatternVariable when the label declares a variable. Expects the line to contain
	/// the case keyword. Only the guard is removed; a type pattern such as "case Shape s" stays in
	/// the line.
	/// </summary>
	internal static void CheckCaseLabel(ref string line)
	{
		int whenIndex = CodeText.IndexOfOutsideLiterals(line, "when", 0, false, true, false);
		string condition;

		if (whenIndex > -1)
		{
			// Example: "case Shape s when s.Area > 0:" gives the condition "s.Area > 0" and
			// shortens the line to "case Shape s", dropping the trailing colon with it.
			condition = line.Substring(whenIndex + "when".Length).TrimStart().TrimEnd(':', ' ');

			if (condition.Length > 0)
			{
				line = line.Substring(0, whenIndex).TrimEnd();
				ConverterWarningsNotes.AddComment(WarningKind.CaseWhenClause);
			}
		}

		int caseIndex = StringExtras.IndexOfOrdinal(line, Keywords.Case, 0);
		// The pattern is the text after the keyword with trailing colon and spaces trimmed, so
		// "case Shape s" gives "Shape s".
		string pattern = line.Substring(caseIndex + Keywords.Case.Length).TrimStart().TrimEnd(':', ' ');

		bool isDeclaration;
		// A space in the pattern plus a successful declaration parse of "Shape s;" marks a
		// declaration pattern; a constant label such as "case 5:" has no space and is skipped.
		if (pattern.IndexOf(' ') > -1 && CodeLineHelper.IsDeclarationStatement(pattern + ";", out isDeclaration))
		{
			string typeName = CodeHelper.GetRightOperand(pattern, -1, ExpressionOptions.None);
			if (typeName.Length > 0)
			{
				// Whatever follows the type text is the variable name; only a non-empty name adds
				// the warning.
				string variableName = pattern.Substring(typeName.Length).TrimStart();

				if (variableName.Length > 0)
				{
					ConverterWarningsNotes.AddComment(WarningKind.CasePatternVariable);
				}
			}
		}
	}
	/// <summary>
	/// Joins a keyword line that has no brace, semicolon or parenthesis, such as a bare "else",
	/// with a following braced block holding only break and/or continue. The current line then
	/// reads, for example, "else {break;}". Consumed lines are overwritten with "ignore". Blocks
	/// whose statements start with '[' are instead expanded in place. Any other shape returns
	/// without changes.
	/// </summary>
	internal static void JoinSingleStatementBlock(ref string line, List<string> lines, int lineIndex, ref string trailingComment)
	{
		// At least three lines must follow (the "{", a statement and the "}"), and a trimmed line
		// of one character or less is ignored.
		if (lineIndex + 3 < lines.Count && line.Trim().Length > 1)
		{
			if (CodeText.IndexOfOutsideLiterals(line, '{', 0, false) == -1 && CodeText.IndexOfOutsideLiterals(line, ';', 0, false) == -1)
			{
				// A line starting with '[' may hold a parenthesis inside the brackets, but a '('
				// after the closing ']' ends the method; any other line containing '(' also ends
				// it.
				if (StringExtras.StartsWithChar(line.TrimStart(), '['))
				{
					int openBracket = line.IndexOf('[');
					int closeBracket = Brackets.FindClosingBracket(line, openBracket, BracketType.Square);
					if (line.IndexOf('(', closeBracket) > -1)
					{
						return;
					}
				}
				else if (line.IndexOf('(') > -1)
				{
					return;
				}

				// FindNextCodeLine skips blank and comment-only lines between the parts; -1,
				// meaning no further code line, ends the method unchanged.
				int nextIndex = CodeLineHelper.FindNextCodeLine(lines, lineIndex + 1);
				if (nextIndex == -1)
				{
					return;
				}
				string text = lines[nextIndex].Trim();
				string comment;
				CodeLineHelper.SplitComment(ref text, out comment);

				if (text == "{" && nextIndex + 1 < lines.Count)
				{
					string joined = line + " {";

					nextIndex = CodeLineHelper.FindNextCodeLine(lines, nextIndex + 1);
					if (nextIndex == -1)
					{
						return;
					}

					text = lines[nextIndex].Trim();
					CodeLineHelper.SplitComment(ref text, out comment);

					// "break ;" is normalized to "break;" so the spaced form also passes the
					// EndsWithText check; continue gets the same treatment.
					CodeText.ReplaceOutsideLiterals(ref text, Keywords.Break + " ;", Keywords.Break + ";", false, false, true);
					bool isBreak = CodeText.EndsWithText(text, Keywords.Break + ";", false, true);

					bool isContinue;
					if (isBreak)
					{
						isContinue = false;
					}
					else
					{
						CodeText.ReplaceOutsideLiterals(ref text, Keywords.Continue + " ;", Keywords.Continue + ";", false, false, true);
						isContinue = CodeText.EndsWithText(text, Keywords.Continue + ";", false, true);
					}

					if (isBreak || isContinue)
					{
						if (nextIndex + 1 < lines.Count)
						{
							bool startsWithBracket = false;
							int firstStatementIndex = nextIndex;
							// A statement starting with '[' is flagged so the block is expanded
							// below rather than joined.
							if (StringExtras.StartsWithChar(text, '['))
							{
								startsWithBracket = true;
							}
							joined += text;

							nextIndex = CodeLineHelper.FindNextCodeLine(lines, nextIndex + 1);
							if (nextIndex == -1)
							{
								return;
							}
							text = lines[nextIndex].Trim();
							CodeLineHelper.SplitComment(ref text, out comment);

							// A second statement is taken only when it is the other keyword (break
							// then continue, or continue then break); otherwise text stays as read
							// and must be the closing brace.
							int secondStatementIndex = -1;
							if (isBreak)
							{
								CodeText.ReplaceOutsideLiterals(ref text, Keywords.Continue + " ;", Keywords.Continue + ";", false, false, true);
								isContinue = CodeText.EndsWithText(text, Keywords.Continue + ";", false, true);

								if (isContinue)
								{
									secondStatementIndex = nextIndex;
									if (StringExtras.StartsWithChar(text, '['))
									{
										startsWithBracket = true;
									}
								}
							}
							else if (isContinue)
							{
								CodeText.ReplaceOutsideLiterals(ref text, Keywords.Break + " ;", Keywords.Break + ";", false, false, true);
								isBreak = CodeText.EndsWithText(text, Keywords.Break + ";", false, true);
								if (isBreak)
								{
									secondStatementIndex = nextIndex;
									if (StringExtras.StartsWithChar(text, '['))
									{
										startsWithBracket = true;
									}
								}
							}

							// Both statements (the second only if one was found) lose their
							// trailing ';' and get "{" and "}" lines below them at the first
							// statement's indentation, and "else " is removed from the current
							// line. The second is handled first because inserting below it leaves
							// firstStatementIndex unshifted.
							if (startsWithBracket)
							{
								string indentation = CodeText.GetLeadingWhitespace(lines[firstStatementIndex]);
								if (secondStatementIndex > -1)
								{
									lines[secondStatementIndex] = lines[secondStatementIndex].TrimEnd(';');
									lines.Insert(secondStatementIndex + 1, indentation + "{");
									lines.Insert(secondStatementIndex + 2, indentation + "}");
								}
								lines[firstStatementIndex] = lines[firstStatementIndex].TrimEnd(';');
								lines.Insert(firstStatementIndex + 1, indentation + "{");
								lines.Insert(firstStatementIndex + 2, indentation + "}");

								CodeText.ReplaceUnqualified(ref line, Keywords.Else + " ", "", false, false, true);
								return;
							}
							else if (isBreak)
							{
								// With both keywords present, the second is appended too and the
								// following code line becomes the candidate closing brace.
								if (isContinue)
								{
									joined += text;

									nextIndex = CodeLineHelper.FindNextCodeLine(lines, nextIndex + 1);
									if (nextIndex == -1)
									{
										return;
									}
									text = lines[nextIndex].Trim();
									CodeLineHelper.SplitComment(ref text, out comment);
								}
							}

							// The block must end with "}" or "};", or with "}" directly followed
							// by '=' once spaces are removed. Example: "else" followed by "{",
							// "break;", "}" gives "else {break;}". In the "}=" case the whole
							// closing text is appended.
							bool isClosingBrace = text == "}" || text == "};";
							bool isClosingAssignment = !isClosingBrace && StringExtras.StartsWithOrdinal(StringExtras.RemoveWhitespace(text), "}=");
							if (isClosingBrace || isClosingAssignment)
							{
								if (isClosingBrace)
								{
									line = joined + "}";
								}
								else
								{
									line = joined + text;
								}

								// Only the comment split from the last line read survives; it is
								// joined to any existing trailing comment with " - ".
								if (comment.Length > 0)
								{
									if (trailingComment.Length > 0)
									{
										trailingComment += " - " + comment;
									}
									else
									{
										trailingComment = comment;
									}
								}

								// Every line from lineIndex + 1 through the closing line is
								// overwritten with "ignore" rather than removed, including skipped
								// blank and comment lines, so no later index shifts.
								for (int ignoredIndex = lineIndex + 1; ignoredIndex <= nextIndex; ignoredIndex++)
								{
									lines[ignoredIndex] = "ignore";
								}
							}
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Strips every checked(...) and unchecked(...) wrapper found outside literals and keeps the
	/// inner expression, so "x = checked(a + b);" becomes "x = a + b;". A warning is recorded once
	/// per kind present. hasUnchecked reports whether an unchecked( was found.
	/// </summary>
	internal static void RemoveCheckedUnchecked(ref string line, out bool hasUnchecked)
	{
		hasUnchecked = false;

		if (CodeText.IndexOfOutsideLiterals(line, "checked(", 0, false, true, false) > -1)
		{
			ConverterWarningsNotes.AddComment(WarningKind.NoEquivalentToChecked);

			int checkedIndex = -1;
			// Each search resumes one character past the previous match, in the text as it stands
			// after any removal.
			while ((checkedIndex = CodeText.IndexOfOutsideLiterals(line, "checked(", checkedIndex + 1, false, true, false)) > -1)
			{
				int openParenthesis = line.IndexOf('(', checkedIndex);
				int closeParenthesis = Brackets.FindClosingBracket(line, openParenthesis, BracketType.Round);

				// The closing parenthesis is removed first: it lies after checkedIndex, so
				// deleting it keeps checkedIndex valid for the prefix removal. Without a matching
				// parenthesis the occurrence is left in place and the search moves on.
				if (closeParenthesis > -1)
				{
					line = line.Remove(closeParenthesis, 1);
					line = line.Remove(checkedIndex, "checked(".Length);
				}
			}
		}

		if (CodeText.IndexOfOutsideLiterals(line, "unchecked(", 0, false, true, false) > -1)
		{
			ConverterWarningsNotes.AddComment(WarningKind.NoEquivalentToUnchecked);
			hasUnchecked = true;

			int uncheckedIndex = -1;
			while ((uncheckedIndex = CodeText.IndexOfOutsideLiterals(line, "unchecked(", uncheckedIndex + 1, false, true, false)) > -1)
			{
				int openParenthesis = line.IndexOf('(', uncheckedIndex);
				int closeParenthesis = Brackets.FindClosingBracket(line, openParenthesis, BracketType.Round);

				if (closeParenthesis > -1)
				{
					line = line.Remove(closeParenthesis, 1);
					line = line.Remove(uncheckedIndex, "unchecked(".Length);
				}
			}
		}
	}
	/// <summary>
	/// Fully qualifies the eight DialogResult enum values. This runs only in a class whose base
	/// type is Form or ends with ".Form". It also requires that neither
	/// cs2cpp_ClassesStructsInterfaces nor SourceDeclarationRegistry has a DialogResult entry, so a
	/// DialogResult declared in the converted source is left alone. Example: "DialogResult.OK"
	/// becomes "System::Windows::Forms::DialogResult::OK" for C++ code.
	/// </summary>
	internal static void QualifyDialogResult(ref string line, string baseTypeName)
	{
		if (baseTypeName == "Form" || StringExtras.EndsWithOrdinal(baseTypeName, ".Form"))
		{
			// Ex. this.DialogResult = DialogResult.OK;
			// Ex. DialogResult result = MessageBox.Show("test", "", MessageBoxButtons.OKCancel);
			// add System.Windows.Forms.DialogResult:: before any Enum value.
			if (line.Contains("DialogResult"))
			{
				if (!cs2cpp_ClassesStructsInterfaces.ClassEntryExists("DialogResult"))
				{
					if (!SourceDeclarationRegistry.ClassEntryExists("DialogResult"))
					{
						// DialogResult is a NET class:
						if (CSharpSource.SourceCodeType == CodeTarget.CPlusCode)
						{
							// C++ code separates scopes with "::"; every other target gets the
							// dotted form below.
							CodeText.ReplaceUnqualified(ref line, "DialogResult.Abort", "System::Windows::Forms::DialogResult::Abort", true, false, true);
							CodeText.ReplaceUnqualified(ref line, "DialogResult.Cancel", "System::Windows::Forms::DialogResult::Cancel", true, false, true);
							CodeText.ReplaceUnqualified(ref line, "DialogResult.Ignore", "System::Windows::Forms::DialogResult::Ignore", true, false, true);
							CodeText.ReplaceUnqualified(ref line, "DialogResult.No", "System::Windows::Forms::DialogResult::No", true, false, true);
							CodeText.ReplaceUnqualified(ref line, "DialogResult.None", "System::Windows::Forms::DialogResult::None", true, false, true);
							CodeText.ReplaceUnqualified(ref line, "DialogResult.OK", "System::Windows::Forms::DialogResult::OK", true, false, true);
							CodeText.ReplaceUnqualified(ref line, "DialogResult.Retry", "System::Windows::Forms::DialogResult::Retry", true, false, true);
							CodeText.ReplaceUnqualified(ref line, "DialogResult.Yes", "System::Windows::Forms::DialogResult::Yes", true, false, true);
						}
						else
						{
							CodeText.ReplaceUnqualified(ref line, "DialogResult.Abort", "System.Windows.Forms.DialogResult.Abort", true, false, true);
							CodeText.ReplaceUnqualified(ref line, "DialogResult.Cancel", "System.Windows.Forms.DialogResult.Cancel", true, false, true);
							CodeText.ReplaceUnqualified(ref line, "DialogResult.Ignore", "System.Windows.Forms.DialogResult.Ignore", true, false, true);
							CodeText.ReplaceUnqualified(ref line, "DialogResult.No", "System.Windows.Forms.DialogResult.No", true, false, true);
							CodeText.ReplaceUnqualified(ref line, "DialogResult.None", "System.Windows.Forms.DialogResult.None", true, false, true);
							CodeText.ReplaceUnqualified(ref line, "DialogResult.OK", "System.Windows.Forms.DialogResult.OK", true, false, true);
							CodeText.ReplaceUnqualified(ref line, "DialogResult.Retry", "System.Windows.Forms.DialogResult.Retry", true, false, true);
							CodeText.ReplaceUnqualified(ref line, "DialogResult.Yes", "System.Windows.Forms.DialogResult.Yes", true, false, true);
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Deletes the first "async " found outside literals and records NoEquivalentToAsync. The
	/// keyword is kept when it lies after the line's first '(', for example inside an argument
	/// list. It is also kept when directly followed by '(', as in "async () =&gt; ...". So "public
	/// async Task Run()" becomes "public Task Run()".
	/// </summary>
	internal static void RemoveAsync(ref string line)
	{
		int asyncIndex = CodeText.IndexOfOutsideLiterals(line, "async ", 0, false, true, false);

		if (asyncIndex > -1)
		{
			int openParenthesis = line.IndexOf('(');

			if (openParenthesis > -1)
			{
				if (asyncIndex > openParenthesis)
				{
					return;
				}
				if (CodeText.NextNonWhitespaceChar(line, asyncIndex + "async".Length) == '(')
				{
					return;
				}
			}

			line = line.Remove(asyncIndex, "async ".Length);
			ConverterWarningsNotes.AddComment(WarningKind.NoEquivalentToAsync);
		}
	}
	/// <summary>
	/// Rewrites ++ and -- on a property. A statement made only of the operation, such as "p.Age++;"
	/// or "++Age;", becomes the plain assignment "p.Age = p.Age + 1;" and the method returns.
	/// Inside a larger expression the operator is removed and a setter call, taking the getter call
	/// plus or minus 1, is inserted beside the line. qualifierStart, nameStart and nameEnd locate
	/// the property in line on entry and are kept pointing at it on exit.
	/// </summary>
	internal static void ConvertPropertyIncrement(ref string line, CodeBlockStack blocks, string propertyName, ref int qualifierStart, ref int nameStart, ref int nameEnd, string qualifier, List<string> lines, ref int lineIndex, StringBuilder output, bool isStaticAccess, string nextLine)
	{
		// Convert Person->age++ to Person->setAge(Person->getAge() + 1);
		bool handleIncrement = true;
		bool handleDecrement = true;
		if (handleIncrement || handleDecrement)
		{
			string qualifierPrefix;
			if (qualifier.Length > 0)
			{
				qualifierPrefix = qualifier + ".";
			}
			else
			{
				qualifierPrefix = "";
			}

			string indentation = CodeText.GetLeadingWhitespace(line);

			bool isPrefixIncrement;
			if (handleIncrement)
			{
				// Whitespace is removed before comparing, so "p.Age ++ ;" also matches the
				// statement form.
				if (StringExtras.RemoveWhitespace(line) == qualifierPrefix + propertyName + "++;" || StringExtras.RemoveWhitespace(line) == "++" + qualifierPrefix + propertyName + ";")
				{
					isPrefixIncrement = StringExtras.StartsWithOrdinal(line.TrimStart(), "++");

					line = indentation + qualifierPrefix + propertyName + " = " + qualifierPrefix + propertyName + " + 1;";

					// Only the prefix form moves the name: "  ++p.Age;" had the qualifier at 4,
					// and "  p.Age = p.Age + 1;" has it at 2, so the positions are found again.
					// The postfix rewrite keeps the name where it was.
					if (isPrefixIncrement)
					{
						if (qualifierPrefix.Length > 0)
						{
							qualifierStart = CodeText.IndexOfOutsideLiterals(line, qualifierPrefix, 0, false, true, false);
							nameStart = StringExtras.IndexOfOrdinal(line, propertyName, qualifierStart + qualifierPrefix.Length);
						}
						else
						{
							qualifierStart = CodeText.IndexOfOutsideLiterals(line, propertyName, 0, false, true, false);
							nameStart = qualifierStart;
						}

						nameEnd = nameStart + propertyName.Length;
					}
					return;
				}
			}

			bool isPrefixDecrement;
			if (handleDecrement)
			{
				if (StringExtras.RemoveWhitespace(line) == qualifierPrefix + propertyName + "--;" || StringExtras.RemoveWhitespace(line) == "--" + qualifierPrefix + propertyName + ";")
				{
					isPrefixDecrement = StringExtras.StartsWithOrdinal(line.TrimStart(), "--");

					line = indentation + qualifierPrefix + propertyName + " = " + qualifierPrefix + propertyName + " - 1;";

					if (isPrefixDecrement)
					{
						if (qualifierPrefix.Length > 0)
						{
							qualifierStart = CodeText.IndexOfOutsideLiterals(line, qualifierPrefix, 0, false, true, false);
							nameStart = StringExtras.IndexOfOrdinal(line, propertyName, qualifierStart + qualifierPrefix.Length);
						}
						else
						{
							qualifierStart = CodeText.IndexOfOutsideLiterals(line, propertyName, 0, false, true, false);
							nameStart = qualifierStart;
						}

						nameEnd = nameStart + propertyName.Length;
					}
					return;
				}
			}

			// both pre and post mode
			bool postIncrement = false;
			bool preIncrement = false;
			bool postDecrement = false;
			bool preDecrement = false;
			bool isIncrement = false;
			int operatorIndex = -1;

			// The operator is looked for directly after the name (postfix) or directly before the
			// qualifier start (prefix), in that order of checks.
			if (handleIncrement && StringExtras.StartsWithOrdinal(line.Substring(nameStart + propertyName.Length), "++"))
			{
				operatorIndex = nameStart + propertyName.Length;
				postIncrement = true;
				isIncrement = true;
			}
			else if (handleDecrement && StringExtras.StartsWithOrdinal(line.Substring(nameStart + propertyName.Length), "--"))
			{
				operatorIndex = nameStart + propertyName.Length;
				postDecrement = true;
			}
			else if (handleIncrement && StringExtras.EndsWithOrdinal(line.Substring(0, qualifierStart), "++"))
			{
				// Example: in "x = ++p.Age;" qualifierStart is 6 and the text before it, "x = ++",
				// ends in "++", so operatorIndex is 4.
				operatorIndex = qualifierStart - "++".Length;
				preIncrement = true;
				isIncrement = true;
			}
			else if (handleDecrement && StringExtras.EndsWithOrdinal(line.Substring(0, qualifierStart), "--"))
			{
				operatorIndex = qualifierStart - "--".Length;
				preDecrement = true;
			}

			if (postIncrement || postDecrement || preIncrement || preDecrement)
			{
				// More than one ++ or -- on this property anywhere in the line is not converted: a
				// warning is added and the line stays as it is.
				if (CodeText.CountOccurrences(line, qualifierPrefix + propertyName + "++", false) + CodeText.CountOccurrences(line, "++" + qualifierPrefix + propertyName, false) + CodeText.CountOccurrences(line, qualifierPrefix + propertyName + "--", false) + CodeText.CountOccurrences(line, "--" + qualifierPrefix + propertyName, false) > 1)
				{
					ConverterWarningsNotes.AddComment(WarningKind.MultipleUsesOfIncrementOrDecrementOperatorsOnProperties);
					return;
				}

				BlockKind blockKind = CodeHelper.GetBlockKind(line, blocks);
				// Postfix forms in a do-while or switch block, and any form in OtherBlock, are
				// also left unchanged with a warning.
				if (blockKind == BlockKind.DoWhileBlock && (postIncrement || postDecrement) || (blockKind == BlockKind.SwitchBlock && (postIncrement || postDecrement)) || blockKind == BlockKind.OtherBlock)
				{
					ConverterWarningsNotes.AddComment(WarningKind.IncrementOrDecrementOperatorsOnPropertiesWithinControlStatements);
					return;
				}

				// Removing the two operator characters shifts the name only for prefix forms: "x =
				// ++p.Age;" becomes "x = p.Age;", moving qualifierStart from 6 to 4.
				line = line.Remove(operatorIndex, 2);

				if (preIncrement || preDecrement)
				{
					nameStart = nameStart - 2;
					qualifierStart = qualifierStart - 2;
					nameEnd = nameStart + propertyName.Length;
				}

				string getPrefix = FrameworkConversionMethods.GetterPrefix, setPrefix = FrameworkConversionMethods.SetterPrefix, memberAccess;
				if (qualifier.Length > 0)
				{
					if (isStaticAccess)
					{
						memberAccess = qualifier + "::";
					}
					else
					{
						memberAccess = qualifier + "->";
					}
				}
				else
				{
					memberAccess = "";
				}

				// A qualifier gives "qualifier->" for instance access or "qualifier::" for static
				// access, no qualifier gives bare accessor names, and isIncrement picks "+" or
				// "-".
				string accessorCall = memberAccess + setPrefix + propertyName + "(" + memberAccess + getPrefix + propertyName + "() " + (isIncrement ? "+" : "-") + " 1);";

				if (preIncrement || preDecrement)
				{
					// Prefix forms go through PrepareBlockInsertion, which may rewrite line; when
					// it reports a move, the shift of the first '(' is added to the stored
					// positions.
					int oldParenthesis = line.IndexOf('(');
					bool moved = false;

					CodeHelper.PrepareBlockInsertion(ref line, blockKind, output, accessorCall, lines, lineIndex, ref moved, accessorCall);
					if (moved)
					{
						// the line has changed, so adjust the positions.
						int newParenthesis = line.IndexOf('(');

						if (newParenthesis != oldParenthesis)
						{
							nameStart = nameStart + (newParenthesis - oldParenthesis);
							qualifierStart = qualifierStart + (newParenthesis - oldParenthesis);
							nameEnd = nameStart + propertyName.Length;
						}
					}
				}
				else if (postIncrement || postDecrement)
				{
					bool movedAfter = false;

					// Postfix forms go through InsertIntoBlock with nextLine. On a reported move
					// the name is searched again and qualifierStart shifts by the same amount. A
					// missing name ends the method with the positions untouched.
					CodeHelper.InsertIntoBlock(ref line, blockKind, lines, lineIndex, accessorCall, nextLine, ref movedAfter, true);

					if (movedAfter)
					{
						int oldNameStart = nameStart;
						nameStart = CodeText.IndexOfOutsideLiterals(line, propertyName, 0, false, true, false);
						if (nameStart == -1)
						{
							// shouldn't happen
							return;
						}
						qualifierStart = qualifierStart + (nameStart - oldNameStart);
						nameEnd = nameStart + propertyName.Length;
					}
				}
			}
		}
	}
	/// <summary>
	/// Replaces object initializers "new T(args) { A = 1, B = 2 }" with a plain construction
	/// followed by one assignment line per member. When new directly initializes a simple variable,
	/// "Form f = new Form { Text = "x" };" becomes "Form f = new Form();" followed by "f.Text =
	/// "x";". Otherwise a temporary receives the object. The original line, with the new-expression
	/// replaced by the temporary, is then inserted after the assignments. lineIndex ends on the
	/// last inserted line.
	/// </summary>
	internal static void ConvertObjectInitializer(ref string line, List<string> lines, ref int lineIndex)
	{
		int newIndex = -1;
		while ((newIndex = CodeText.IndexOfOutsideLiterals(line, Keywords.New, newIndex + 1, false, true, false)) > -1)
		{
			string typeName = "";
			string typeArguments = "";
			string initializer = "";
			string constructorArguments = "";
			int closeBrace = -1;
			string beforeNew = line.Substring(0, newIndex).Trim();
			bool hasAssignment;
			string variableName;

			// if this has an assignment part, the members are set on the assigned variable.
			// Ex: Form f = new Form(){Text = "Test"};
			if (StringExtras.EndsWithChar(beforeNew, '=') && beforeNew.IndexOf('(') == -1)
			{
				// The variable is the last identifier before '=': "Form f =" gives "f", and an
				// empty result falls back to the temporary form.
				variableName = StringFunctions.LastIdentifier(beforeNew.TrimEnd('=', ' '));
				hasAssignment = variableName.Length > 0;
			}
			else
			{
				variableName = "";
				hasAssignment = false;
			}

			int openBrace = CodeText.IndexOfOutsideLiterals(line, '{', newIndex, false);
			int typeStart;
			string creation;
			if (openBrace > -1)
			{
				typeStart = newIndex + Keywords.New.Length;
				creation = line.Substring(typeStart, openBrace - typeStart).Trim();

				// "new Form { ... }" has no argument list, so "()" is appended to both creation
				// and constructorArguments; "new Form(owner) { ... }" keeps "(owner)".
				if (StringExtras.EndsWithChar(creation, ')'))
				{
					int argumentsStart = Brackets.FindOpeningBracket(creation, creation.Length - 1, BracketType.Round);
					constructorArguments = creation.Substring(argumentsStart);
				}
				else
				{
					creation += "()";
					constructorArguments = "()";
				}

				int openParenthesis = Brackets.FindOpeningBracket(creation, creation.Length - 1, BracketType.Round);
				// A '>' just before the argument list marks a generic type: "List<int>()" splits
				// into typeName "List" and typeArguments "<int>".
				if (StringExtras.EndsWithChar(creation.Substring(0, openParenthesis).TrimEnd(), '>'))
				{
					int closeAngle = creation.LastIndexOf('>', openParenthesis);
					int openAngle = Brackets.FindOpeningBracket(creation, closeAngle, BracketType.Angle);
					if (openAngle > -1)
					{
						typeName = creation.Substring(0, openAngle).Trim();
						typeArguments = creation.Substring(openAngle, 1 + closeAngle - openAngle);
					}
				}
				else
				{
					typeName = creation.Substring(0, openParenthesis).Trim();
				}

				// An empty type name, as in "new() { ... }", gets a warning and the search moves
				// to the next new.
				if (typeName.Length == 0)
				{
					ConverterWarningsNotes.AddComment(WarningKind.ObjectInitializerHasNoEquivalent);
					continue;
				}

				// An initializer whose closing brace is not on this line ends the method with the
				// line unchanged; an empty "{ }" is skipped.
				closeBrace = Brackets.FindClosingBracket(line, openBrace, BracketType.Curly);
				if (closeBrace > -1)
				{
					initializer = Brackets.GetBracketContents(line, openBrace, closeBrace).Trim();
					if (initializer.Length == 0)
					{
						continue;
					}
				}
				else
				{
					return;
				}
			}

			bool allAssignments = true;
			List<string> assignments = new List<string>();

			// Every comma-separated entry must hold an '=' outside curly brackets and no "=>". One
			// failing entry, as in a collection initializer "{ 1, 2 }", leaves this new-expression
			// unchanged.
			foreach (string part in CodeText.SplitOutsideNesting(initializer, ','))
			{
				string assignment = part.Trim();
				// allowed: Text = "test" or Items[0].Value = "test", etc.
				// don't allow: lambda expression
				int equalsIndex = assignment.IndexOf('=');
				if (equalsIndex > -1 && !Brackets.IsInsideBrackets(assignment, equalsIndex, BracketType.Curly) && !assignment.Contains("=>"))
				{
					assignments.Add(assignment);
				}
				else
				{
					allAssignments = false;
					break;
				}
			}

			if (allAssignments)
			{
				string tempName = "";
				string originalLine = line;
				int originalNewIndex = newIndex;

				if (hasAssignment)
				{
					// if there was an assignment variable declared before 'new', it is replaced now.
					line = CodeText.GetLeadingWhitespace(line) + beforeNew + " new " + typeName + typeArguments + constructorArguments + ";";
				}
				else
				{
					tempName = CommonUtilities.NewTempVarName;
					// a temporary variable holds the new object.
					line = CodeText.GetLeadingWhitespace(line) + typeName + typeArguments + " " + tempName + " = new " + typeName + typeArguments + constructorArguments + ";";
				}

				// find 'new' in the rewritten line.
				newIndex = CodeText.IndexOfOutsideLiterals(line, Keywords.New, 0, false, true, false);

				// Re-finding new in the rewritten line matters because the outer search resumes
				// just past newIndex. Each entry gets its own line at the next index; one starting
				// with '[' is joined without a dot, so "[0] = x" gives "tmp[0] = x;".
				foreach (string assignment in assignments)
				{
					lineIndex = lineIndex + 1;
					string memberSeparator = StringExtras.StartsWithChar(assignment, '[') ? "" : ".";
					if (hasAssignment)
					{
						lines.Insert(lineIndex, CodeText.SavedText + variableName + memberSeparator + assignment + ";");
					}
					else
					{
						lines.Insert(lineIndex, CodeText.SavedText + tempName + memberSeparator + assignment + ";");
					}
				}

				// Ex. A = new B {C = "test"};
				// the initializer expression in the original line is replaced by the temporary variable.
				if (!hasAssignment)
				{
					// The range from new through the closing brace is replaced: "Show(new Form {
					// Text = "x" });" becomes "Show(tmp);" with tmp the temporary name, inserted
					// after the assignment lines.
					CodeText.ReplaceRange(ref originalLine, originalNewIndex, 1 + closeBrace - originalNewIndex, tempName);

					// A line that held nothing but the expression reduces to the temporary alone
					// and is dropped instead of inserted.
					if (originalLine.Trim().TrimEnd(';', ' ') == tempName)
					{
						originalLine = "";
					}
					else
					{
						lineIndex = lineIndex + 1;
						lines.Insert(lineIndex, CodeText.SavedText + originalLine.TrimStart());
					}
				}
			}
		}
	}
	/// <summary>
	/// Reorders an argument list that uses "name: value" into positional form. Returns false when
	/// there is no colon, no named argument, or a name matching none of the first parameterCount
	/// parameters. In that case arguments is unchanged, apart from " :" becoming ":". Example: with
	/// parameters (x, y), "y: 2, x: 1" becomes "1, 2".
	/// </summary>
	internal static bool ReplaceNamedArguments(ref string arguments, int parameterCount, List<ParameterEntry> parameters)
	{
		// This method replaces named arguments (name: value) with the arguments in parameter order.
		if (arguments.IndexOf(':') >= 0)
		{
			arguments = arguments.Replace(" :", ":");
			string[] argumentList = CodeText.SplitOutsideNesting(arguments, ',');
			string result = "";
			int namedCount = 0;
			int argumentIndex;
			int colonIndex;
			string argumentName;
			bool isParameter;
			int parameterIndex;

			// first determine if the argument names match the parameters.
			for (argumentIndex = 0; argumentIndex < argumentList.Length; argumentIndex++)
			{
				argumentList[argumentIndex] = argumentList[argumentIndex].Trim();
				colonIndex = argumentList[argumentIndex].IndexOf(':');
				if (colonIndex > -1)
				{
					// The name is the text before the first colon; if it contains '?', the colon
					// belongs to a conditional operator and the argument is not counted.
					argumentName = argumentList[argumentIndex].Substring(0, colonIndex).Trim();
					// example: dataInformation ? ClientCountryCode:
					if (argumentName.IndexOf('?') <= -1)
					{
						isParameter = false;
						for (parameterIndex = 0; parameterIndex < parameterCount; parameterIndex++)
						{
							if (parameters[parameterIndex].Name == argumentName)
							{
								isParameter = true;
								break;
							}
						}

						if (!isParameter)
						{
							return false;
						}

						namedCount++;
					}
				}
			}

			if (namedCount == 0)
			{
				return false;
			}

			// Each parameter takes, in order, its named argument. Failing that, it takes the
			// positional argument at its own index if that has no colon. When the list is shorter,
			// it takes the parameter's default text. A parameter without a default ends the list
			// there. Example: parameters (a, b = 7) and "a: 1" give "1, 7".
			for (parameterIndex = 0; parameterIndex < parameterCount; parameterIndex++)
			{
				bool found = false;
				string parameterName = parameters[parameterIndex].Name;

				for (int index = 0; index < argumentList.Length; index++)
				{
					if (CodeText.StartsWithText(argumentList[index], parameterName + ":", true, true))
					{
						result += argumentList[index].Substring(parameterName.Length + ":".Length).Trim();
						found = true;
						break;
					}
				}

				if (!found)
				{
					if (argumentList.Length > parameterIndex)
					{
						if (CodeText.IndexOfOutsideLiterals(argumentList[parameterIndex], ":", 0, false, true, false) == -1)
						{
							result += argumentList[parameterIndex];
						}
					}
					else
					{
						if (parameters[parameterIndex].DefaultValue.Length > 0)
						{
							result += parameters[parameterIndex].DefaultValue;
						}
						else
						{
							break;
						}
					}
				}

				// The separator is added after each parameter handled, and the final ", " is
				// trimmed off.
				result += ", ";
			}

			arguments = result.TrimEnd(',', ' ');
			return true;
		}

		return false;
	}
	/// <summary>
	/// Rewrites calls of the form "instance.Method(name: value, ...)". Method is looked up by
	/// reflection on the instance's declared type, and the arguments are reordered with
	/// ReplaceNamedArguments. cannotConvert is set when a call's method name, the '.' before it,
	/// the instance or its type cannot be found. When the type resolves but no reflected method
	/// fits, the call stays as it is without setting the flag.
	/// </summary>
	internal static void ConvertNamedArguments(ref string line, out bool cannotConvert)
	{
		cannotConvert = false;
		// named arguments contain a colon.
		if (line.IndexOf(':') == -1)
		{
			return;
		}

		// Lines starting with the select keyword are left alone when queries are converted for
		// native output.
		if (CSToCPlusPlus.ConverterSettings.ConvertQueries && Language.ConversionController.IsNative && StringExtras.StartsWithOrdinal(line.TrimStart(), Keywords.Select))
		{
			return;
		}

		bool failed = false;
		int colonIndex = -1;
		while ((colonIndex = CodeText.IndexOfOutsideLiterals(line, ':', colonIndex + 1, false)) > -1)
		{
			if (colonIndex == line.Length - 1)
			{
				// shouldn't happen
				return;
			}

			// could be a double colon. Ex. global::ExtractFirstAndSecondIntegers
			if (line[colonIndex + 1] == ':')
			{
				// Stepping over the second colon keeps "global::Name" from being read as a named
				// argument.
				colonIndex++;
				continue;
			}

			// The colon must lie inside parentheses; a colon outside any, such as in a label, ends
			// the method.
			int openParenthesis = Brackets.FindOpeningBracket(line, colonIndex, BracketType.Round);
			if (openParenthesis == -1)
			{
				return;
			}
			if (line.Substring(0, openParenthesis).Trim() == Keywords.Select)
			{
				return;
			}

			// a colon partnered with a '?' belongs to a conditional operator.
			int questionIndex = CodeText.IndexOfOutsideLiterals(line, '?', openParenthesis, false);

			// The colon counts as a named-argument colon unless a '?' lies between the opening
			// parenthesis and it, so "f(a ? b : c)" skips this colon.
			if (questionIndex <= -1 || questionIndex >= colonIndex)
			{
				string methodName = StringFunctions.LastIdentifier(line.Substring(0, openParenthesis));

				if (methodName.Length == 0)
				{
					// can't convert
					failed = true;
					break;
				}

				// The name must follow a '.' with no space before '(': for "obj.Run(" with '(' at
				// 7 and name "Run", dotIndex is 3, which holds '.'. A call with no '.' before its
				// name fails here.
				int dotIndex = openParenthesis - methodName.Length - 1;
				if (dotIndex < 1 || line.Substring(dotIndex, 1) != ".")
				{
					// can't convert
					failed = true;
					break;
				}

				string instance = CodeHelper.GetLeftOperand(line, dotIndex, ExpressionOptions.None);
				if (instance.Length == 0)
				{
					// can't convert
					failed = true;
					break;
				}

				string typeName = SourceDeclarationRegistry.GetVariableTypeName(instance);

				if (typeName.Length == 0)
				{
					// can't convert
					failed = true;
					break;
				}

				string simpleTypeName = CodeLineHelper.GetUnqualifiedName(typeName);
				List<string> namespaces = NamespaceIndex.GetNamespaces(simpleTypeName);
				bool converted = false;

				// Every namespace known to hold this simple name is tried. The resulting full name
				// must match the declared type, and each assembly listed for that namespace is
				// loaded and searched.
				for (int namespaceIndex = 0; namespaceIndex < namespaces.Count; namespaceIndex++)
				{
					string fullTypeName = namespaces[namespaceIndex] + "." + simpleTypeName;

					if (TypeMatching.IsSameType(typeName, fullTypeName))
					{
						foreach (string assemblyName in NamespaceIndex.GetAssemblyNames(namespaces[namespaceIndex]))
						{
							if (assemblyName.Length == 0)
							{
								continue;
							}

							Assembly assembly = AssemblyTypeHelper.LoadAssembly(assemblyName);
							if (assembly == null)
							{
								continue;
							}

							Type type = assembly.GetType(fullTypeName);
							if (type == null)
							{
								continue;
							}

							MethodInfo method = type.GetMethod(methodName, AssemblyTypeHelper.AllMembersFlags);

							// Private, internal and special-name methods, such as property
							// accessors and operators, are skipped.
							if (method == null || method.IsPrivate || method.IsAssembly || method.IsSpecialName)
							{
								continue;
							}

							ParameterInfo[] methodParameters = method.GetParameters();
							if (methodParameters.Length > 0)
							{
								string arguments = Brackets.GetBracketContents(line, openParenthesis, BracketType.Round);
								string[] argumentList = CodeText.SplitOutsideNesting(arguments, ',');

								// Only calls passing exactly as many arguments as the method
								// declares are attempted.
								if (argumentList.Length == methodParameters.Length)
								{
									// attempt to convert
									List<ParameterEntry> parameterEntries = new List<ParameterEntry>();

									// set up the parameters with their default values
									for (int parameterIndex = 0; parameterIndex < methodParameters.Length; parameterIndex++)
									{
										string defaultValue;
										if (methodParameters[parameterIndex].IsOptional)
										{
											defaultValue = AssemblyTypeHelper.GetDefaultValueText(methodParameters[parameterIndex]);
										}
										else
										{
											defaultValue = "";
										}

										// Optional parameters carry their default text for
										// ReplaceNamedArguments; the others get an empty default.
										parameterEntries.Add(new ParameterEntry(methodParameters[parameterIndex].Name, "", "", "", new TypeDetails(), defaultValue, false));
									}

									// The old length is kept because ReplaceNamedArguments changes
									// arguments, while the range to replace is the original text
									// between the parentheses.
									int originalLength = arguments.Length;
									if (ReplaceNamedArguments(ref arguments, methodParameters.Length, parameterEntries))
									{
										// replace the named arguments
										CodeText.ReplaceRange(ref line, openParenthesis + 1, originalLength, arguments);
										converted = true;
										break;
									}
								}
							}
						}

						if (converted)
						{
							break;
						}
					}
				}

				// The closing parenthesis is found again because line may have changed, and the
				// scan resumes after it so colons inside this call are not revisited.
				int closeParenthesis = Brackets.FindClosingBracket(line, openParenthesis, BracketType.Round);

				if (closeParenthesis == -1)
				{
					// shouldn't happen
					return;
				}
				// continue after the closing parenthesis
				colonIndex = closeParenthesis;
			}
		}

		if (failed)
		{
			cannotConvert = true;
		}
	}
	/// <summary>
	/// Moves inline out declarations into separate statements. In "if (int.TryParse(s, out int n))"
	/// the call's arguments become "s, out n" and "int n;" is passed to PrepareBlockInsertion. Each
	/// '(' outside literals is visited in turn, so the if's parentheses come first. Their content
	/// does not start with out and is left unchanged.
	/// </summary>
	internal static void MoveOutVariableDeclarations(ref string line, StringBuilder output, List<string> lines, int lineIndex, CodeBlockStack blocks)
	{
		// this method moves the declarations of 'out' arguments to a separate statement.
		int openParenthesis = -1;
		while ((openParenthesis = CodeText.IndexOfOutsideLiterals(line, '(', openParenthesis + 1, false)) > -1)
		{
			int closeParenthesis = Brackets.FindClosingBracket(line, openParenthesis, BracketType.Round);
			if (closeParenthesis == -1)
			{
				break;
			}

			// stop at a lambda expression
			if (closeParenthesis + 1 < line.Length && StringExtras.StartsWithOrdinal(line.Substring(closeParenthesis + 1).TrimStart(), "=>"))
			{
				// The whole scan stops at the first parameter list followed by "=>", including any
				// parentheses after it.
				break;
			}

			string arguments = Brackets.GetBracketContents(line, openParenthesis, closeParenthesis).Trim();
			if (arguments.Length > 0)
			{
				bool hasDeclaration = false;
				string newArguments = "";
				string[] argumentList = CodeText.SplitOutsideNesting(arguments, ',');
				for (int argumentIndex = 0; argumentIndex < argumentList.Length; argumentIndex++)
				{
					if (argumentIndex > 0)
					{
						newArguments += ", ";
					}
					string argument = argumentList[argumentIndex].Trim();

					if (StringExtras.StartsWithOrdinal(argument, Keywords.Out + " "))
					{
						string[] words = CodeText.SplitOutsideNesting(argument, ' ');
						// Only exactly three words ("out", type, name) count; a plain "out x" has
						// two and passes through unchanged.
						if (words.Length == 3)
						{
							hasDeclaration = true;
							string declaredType = words[1].Trim();
							string variableName = words[2].Trim();
							newArguments += Keywords.Out + " " + variableName;

							string declaration;
							// "var" becomes std::any or void * for native output, depending on
							// ConvertObjectToStdAny, and Object ^ otherwise.
							if (declaredType == "var")
							{
								if (Language.ConversionController.IsNative)
								{
									if (CSToCPlusPlus.ConverterSettings.ConvertObjectToStdAny)
									{
										declaration = "std::any " + variableName + ";";
									}
									else
									{
										declaration = "void *" + variableName + ";";
									}
								}
								else
								{
									declaration = "Object ^" + variableName + ";";
								}
							}
							else
							{
								declaration = declaredType + " " + variableName + ";";
							}

							BlockKind blockKind = CodeHelper.GetBlockKind(line, blocks);
							bool moved = false;
							CodeHelper.PrepareBlockInsertion(ref line, blockKind, output, declaration, lines, lineIndex, ref moved, "");

							// PrepareBlockInsertion may rewrite line, so the parentheses are found
							// again, searching backward from the old position.
							openParenthesis = line.LastIndexOf('(', openParenthesis);
							closeParenthesis = Brackets.FindClosingBracket(line, openParenthesis, BracketType.Round);
						}
						else
						{
							newArguments += argument;
						}
					}
					else
					{
						newArguments += argument;
					}
				}

				// Only the text between the parentheses is replaced, using the positions found
				// after any rewrite.
				if (hasDeclaration)
				{
					// replace the arguments without the declared types.
					CodeText.ReplaceRange(ref line, openParenthesis + 1, closeParenthesis - openParenthesis - 1, newArguments);
				}
			}
		}
	}
}
