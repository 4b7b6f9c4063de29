using System;
using System.Collections.Generic;
using ScopeKind = BracketType;
using ConversionController = Language.ConversionController;
using ConverterSettings = CSToCPlusPlus.ConverterSettings;

internal static class Formatting {
	private const string WhileOnClosingBraceLineSetting = "Place while on same line as closing brace";
	private const string IndentBracesSetting = "Indent Braces";
	private const string OpeningBraceOnStatementLineSetting = "Opening Braces on Statement Line";
	private const string IncludeBracesOnSingleStatementBlocksSetting = "Include Braces on Single Statement Blocks";
	private const string CommentsAsStatementsSetting = "Regard comments as statements for braces on single statement block option";

	private const string ElseCatchOnClosingBraceLineSetting = "Place else and catch on same line as closing brace";

	private const string PadParenthesesSetting = "Pad parenthesis contents";
	private const string PadBraceInitializersSetting = "Pad brace initializers";
	private const string PadBracketsSetting = "Pad bracket contents";
	private const string UnaryOperatorSpacesSetting = "Use spaces around unary operators";
	private const string BinaryOperatorSpacesSetting = "Use spaces around binary operators";
	private const string ControlFlowKeywordSpacesSetting = "Use spaces after control flow keywords";

	internal static bool WhileOnClosingBraceLine {
		get {
			return Convert.ToBoolean(DorbevoSettings.GetOptionValue(WhileOnClosingBraceLineSetting, "true"));
		}
		set {
			DorbevoSettings.SetOptionValue(WhileOnClosingBraceLineSetting, value.ToString().ToLower());
		}
	}

	internal static bool IndentBraces {
		get {
			return Convert.ToBoolean(DorbevoSettings.GetOptionValue(IndentBracesSetting, "false"));
		}
		set {
			DorbevoSettings.SetOptionValue(IndentBracesSetting, value.ToString().ToLower());
		}
	}

	internal static bool OpeningBraceOnStatementLine {
		get {
			return Convert.ToBoolean(DorbevoSettings.GetOptionValue(OpeningBraceOnStatementLineSetting, "false"));
		}
		set {
			DorbevoSettings.SetOptionValue(OpeningBraceOnStatementLineSetting, value.ToString().ToLower());
		}
	}

	internal static bool IncludeBracesOnSingleStatementBlocks {
		get {
			return Convert.ToBoolean(DorbevoSettings.GetOptionValue(IncludeBracesOnSingleStatementBlocksSetting, "true"));
		}
		set {
			DorbevoSettings.SetOptionValue(IncludeBracesOnSingleStatementBlocksSetting, value.ToString().ToLower());
		}
	}

	internal static bool CommentsAsStatements {
		get {
			return Convert.ToBoolean(DorbevoSettings.GetOptionValue(CommentsAsStatementsSetting, "false"));
		}
		set {
			DorbevoSettings.SetOptionValue(CommentsAsStatementsSetting, value.ToString().ToLower());
		}
	}


	internal static bool ElseCatchOnClosingBraceLine {
		get {
			return Convert.ToBoolean(DorbevoSettings.GetOptionValue(ElseCatchOnClosingBraceLineSetting, "false"));
		}
		set {
			DorbevoSettings.SetOptionValue(ElseCatchOnClosingBraceLineSetting, value.ToString().ToLower());
		}
	}



	/// <summary>
	/// Builds the brace layout preview; with indented braces the closing brace also carries a tab,
	/// which matches how AdjustBlockIndent indents the closing line.
	/// </summary>
	internal static string GetBraceSample(bool indentBraces, bool openingBraceOnStatementLine, bool elseOnClosingBraceLine) {
		if (indentBraces) {
			if (openingBraceOnStatementLine) {
				return "if (test) {" + StringFunctions.NewLine + "\t..." + StringFunctions.NewLine + "\t}" + (elseOnClosingBraceLine ? " else {" : "");
			}
			return "if (test)" + StringFunctions.NewLine + "\t{" + StringFunctions.NewLine + "\t..." + StringFunctions.NewLine + "\t}" + (elseOnClosingBraceLine ? " else" : "");
		}
		if (openingBraceOnStatementLine) {
			return "if (test) {" + StringFunctions.NewLine + "\t..." + StringFunctions.NewLine + "}" + (elseOnClosingBraceLine ? " else {" : "");
		}
		return "if (test)" + StringFunctions.NewLine + "{" + StringFunctions.NewLine + "\t..." + StringFunctions.NewLine + "}" + (elseOnClosingBraceLine ? " else" : "");
	}







	internal static void AdjustBlockIndent(ref string line, List<string> lines, int lineIndex, bool braceMoved) {
		// The first line has no previous statement to align with, unless a brace was just moved
		// onto it.
		if ((lineIndex == 0) && !braceMoved) return;

		bool braceStatementLine = line.Trim() == "{";
		if (braceMoved || braceStatementLine) {
			//get the previous statement
			string padText;
			int startPos;
			if (braceStatementLine) {
				startPos = CodeLineHelper.FindPreviousCodeLine(lines, lineIndex - 1);
				//no previous statement
				if (startPos == -1) {
					return;
				}

				// A brace that follows "=>" opens a lambda body and keeps its current indent.
				if (OrdinalStringExtensions.EndsWithOrdinal(lines[startPos].TrimEnd(), "=>")) {
					return;
				}

				if (lines[startPos].Trim() == "{") {
					return;
				}

				if ((CSharpSource.SourceCodeType == CodeLanguage.CSharpCode) && OrdinalStringExtensions.EndsWithChar(lines[startPos].TrimEnd(), ')')) {
					// Walks back through earlier lines until the one holding the matching '(' is
					// found, so a brace after a condition wrapped over several lines lines up with
					// the start of that condition.
					while (StringFunctions.FindOpeningBracket(lines[startPos].TrimEnd(), (lines[startPos].TrimEnd().Length - 1), ScopeKind.Round) == -1) {
						startPos = CodeLineHelper.FindPreviousCodeLine(lines, startPos - 1);
						if (startPos == -1) {
							return;
						}
					}
				}

				padText = StringFunctions.GetLeadingWhitespace(lines[startPos]);
			}
			else {
				startPos = lineIndex;
				padText = StringFunctions.GetLeadingWhitespace(line);
			}
			string blockPadText = StringFunctions.GetLeadingWhitespace(line);

			// Both the opening brace line and the matching closing line are reindented together so
			// the block keeps its shape.
			int endOfScopePos = BlockLineHelper.FindBlockEnd(lines, startPos);
			if (endOfScopePos > -1) {
				string endOfScopePadText = StringFunctions.GetLeadingWhitespace(lines[endOfScopePos]);
				if (IndentBraces) {
					//adjust to the already determined pad

					//if the existing pad is the right size, leave it (don't change more code than we have to)
					if (blockPadText.Length == padText.Length) {
						line = CommonUtilities.Indentation + line;
					}
					else {
						line = padText + CommonUtilities.Indentation + line.TrimStart();
					}

					//if the existing pad is the right size, leave it
					if (endOfScopePadText.Length == padText.Length) {
						lines[endOfScopePos] = CommonUtilities.Indentation + lines[endOfScopePos];
						return;
					}
					lines[endOfScopePos] = padText + CommonUtilities.Indentation + lines[endOfScopePos].TrimStart();
				}
				else {
					//just adjust an existing pad
					//(if the existing pad is the right size, leave it)
					if (blockPadText.Length != padText.Length) {
						line = padText + line.TrimStart();
					}

					//if the existing pad is the right size, leave it
					if (endOfScopePadText.Length != padText.Length) {
						lines[endOfScopePos] = padText + lines[endOfScopePos].TrimStart();
					}
				}
			}
		}
	}





	internal static void ApplyBraceStyle(ref string line, List<string> lines, ref int lineIndex, out bool repeatLine) {
		repeatLine = false;


		if (WhileOnClosingBraceLine) {
			// A do-while tail of the form "while (...);" is joined only when it ends with ';', so
			// a separate while loop that follows a block is not pulled up.
			if (CSharpSource.TargetCodeType != CodeLanguage.VBCode && lineIndex + 1 < lines.Count && line.Trim() == "}" && StringFunctions.StartsWithText(lines[lineIndex + 1].TrimStart(), CSharpKeywords.While, false, true) && OrdinalStringExtensions.EndsWithChar(lines[lineIndex + 1].TrimEnd(), ';')) {
				line += " " + lines[lineIndex + 1].TrimStart().TrimEnd('\r');
				// The marker "ignore" flags a line that has been merged into another so later
				// passes skip it.
				lines[lineIndex + 1] = "ignore";
			}
		}
		else {
			//there is no reason to do this unless 'while (' is on the same line as the preceding closing brace
			StringFunctions.ReplaceOutsideLiterals(ref line, "} " + CSharpKeywords.While, "}" + StringFunctions.NewLine + StringFunctions.GetLeadingWhitespace(line) + CSharpKeywords.While, false, false, true);
		}




		// The remaining steps only matter when one of the two brace-placement options is on.
		if (!OpeningBraceOnStatementLine && !ElseCatchOnClosingBraceLine) return;



		//See if we have the first possible statement for the needed braces.


		if (line.Trim().Length == 0 || line.TrimStart()[0] == '#' || OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(), "//") || line.TrimStart()[0] == '[') return;


		//move opening brace next to first statement
		if (OpeningBraceOnStatementLine && lineIndex + 1 < lines.Count && lines[lineIndex + 1].Trim() == "{") {
			// Indent is adjusted before " {" is appended so the block's closing brace lines up
			// with this statement.
			AdjustBlockIndent(ref line, lines, lineIndex, true);
			line += " {";
			lines[lineIndex + 1] = "ignore";
		}
		if (ElseCatchOnClosingBraceLine && line.TrimStart() == "}" && lineIndex + 1 < lines.Count) {
			string next = lines[lineIndex + 1].Trim();
			if (next == "else" || OrdinalStringExtensions.StartsWithOrdinal(next, "else if") || next == "catch" || OrdinalStringExtensions.StartsWithOrdinal(next, "catch (") || OrdinalStringExtensions.StartsWithOrdinal(next, "catch(") || next == "finally") {
				string comment;
				// A trailing comment is split off first and put back at the very end, so it cannot
				// swallow the "else" or an appended "{".
				CodeLineHelper.SplitComment(ref next, out comment);

				//move the 'else' or 'catch' to the end of the closing brace line
				lines[lineIndex] = lines[lineIndex].TrimEnd() + " " + next;
				lines[lineIndex + 1] = "ignore";

				// When the keyword moves up and its opening brace also belongs on the statement
				// line, the brace is pulled up as well, giving "} else {".
				if (OpeningBraceOnStatementLine && lineIndex + 2 < lines.Count && lines[lineIndex + 2].Trim() == "{") {
					lines[lineIndex] += " {";
					lines[lineIndex + 2] = "ignore";
				}

				if (comment.Length > 0) {
					lines[lineIndex] += " //" + comment;
				}

				//do this line again
				lineIndex -= 1;

				repeatLine = true;
			}
		}



	}



	internal static bool PadParentheses {
		get {
			return Convert.ToBoolean(DorbevoSettings.GetOptionValue(PadParenthesesSetting, "false"));
		}
		set {
			DorbevoSettings.SetOptionValue(PadParenthesesSetting, value.ToString().ToLower());
		}
	}

	internal static bool PadBraceInitializers {
		get {
			return Convert.ToBoolean(DorbevoSettings.GetOptionValue(PadBraceInitializersSetting, "false"));
		}
		set {
			DorbevoSettings.SetOptionValue(PadBraceInitializersSetting, value.ToString().ToLower());
		}
	}

	internal static bool PadBrackets {
		get {
			return Convert.ToBoolean(DorbevoSettings.GetOptionValue(PadBracketsSetting, "false"));
		}
		set {
			DorbevoSettings.SetOptionValue(PadBracketsSetting, value.ToString().ToLower());
		}
	}

	internal static bool UnaryOperatorSpaces {
		get {
			return Convert.ToBoolean(DorbevoSettings.GetOptionValue(UnaryOperatorSpacesSetting, "false"));
		}
		set {
			DorbevoSettings.SetOptionValue(UnaryOperatorSpacesSetting, value.ToString().ToLower());
		}
	}



	internal static bool BinaryOperatorSpaces {
		get {
			return Convert.ToBoolean(DorbevoSettings.GetOptionValue(BinaryOperatorSpacesSetting, "true"));
		}
		set {
			DorbevoSettings.SetOptionValue(BinaryOperatorSpacesSetting, value.ToString().ToLower());
		}
	}


	internal static bool ControlFlowKeywordSpaces {
		get {
			return Convert.ToBoolean(DorbevoSettings.GetOptionValue(ControlFlowKeywordSpacesSetting, "true"));
		}
		set {
			DorbevoSettings.SetOptionValue(ControlFlowKeywordSpacesSetting, value.ToString().ToLower());
		}
	}






	internal static string GetSpacingSample(bool padParentheses, bool padBraces, bool padBrackets, bool unarySpaces, bool binarySpaces, bool keywordSpaces) {
		// Builds the preview text for the options screen; for example, with binary and unary
		// spacing both on, the assignment reads "i = ~ i + local[0];".
		return "void SomeMethod(" + (padParentheses ? " " : "") + "int param" + (padParentheses ? " " : "") + ")"
			+ StringFunctions.NewLine + "{"
			+ StringFunctions.NewLine + "\tint local[" + (padBrackets ? " " : "") + "3" + (padBrackets ? " " : "") + "]" + (binarySpaces ? " " : "") + "=" + (binarySpaces ? " " : "") + "{" + (padBraces ? " " : "") + "1, 2, 3" + (padBraces ? " " : "") + "};"
			+ StringFunctions.NewLine + "\tif" + (keywordSpaces ? " " : "") + "(" + (padParentheses ? " " : "") + "test" + (padParentheses ? " " : "") + ")"
			+ StringFunctions.NewLine + "\t\ti" + (binarySpaces ? " " : "") + "=" + (binarySpaces ? " " : "") + (unarySpaces && !binarySpaces ? " " : "") + "~" + (unarySpaces ? " " : "") + "i" + (binarySpaces ? " " : "") + "+" + (binarySpaces ? " " : "") + "local[" + (padBrackets ? " " : "") + "0" + (padBrackets ? " " : "") + "];"
			+ StringFunctions.NewLine + "}";
	}




	internal static void ApplySpacing(ref string line) {
		// Skips blank lines, preprocessor directives, comments and attributes, as the brace pass
		// does.
		if (line.Trim().Length == 0 || line.TrimStart()[0] == '#' || OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(), "//") || line.TrimStart()[0] == '[') return;

		//opening parenthesis
		if (line.IndexOf('(') > -1) {
			if (ControlFlowKeywordSpaces) {
				StringFunctions.ReplaceOutsideLiterals(ref line, "if(", "if (", true, false, true);
				StringFunctions.ReplaceOutsideLiterals(ref line, "for(", "for (", true, false, true);
				StringFunctions.ReplaceOutsideLiterals(ref line, "while(", "while (", true, false, true);
				StringFunctions.ReplaceOutsideLiterals(ref line, "catch(", "catch (", true, false, true);
				StringFunctions.ReplaceOutsideLiterals(ref line, "switch(", "switch (", true, false, true);
				if (CSharpSource.SourceCodeType == CodeLanguage.CSharpCode) {
					StringFunctions.ReplaceOutsideLiterals(ref line, "foreach(", "foreach (", true, false, true);
					StringFunctions.ReplaceOutsideLiterals(ref line, "using(", "using (", true, false, true);
					StringFunctions.ReplaceOutsideLiterals(ref line, "lock(", "lock (", true, false, true);
				}
				else if (CSharpSource.SourceCodeType == CodeLanguage.JavaCode) {
					StringFunctions.ReplaceOutsideLiterals(ref line, "try(", "try (", true, false, true);
					StringFunctions.ReplaceOutsideLiterals(ref line, "synchronized(", "synchronized (", true, false, true);
				}
				else if (CSharpSource.SourceCodeType == CodeLanguage.CPlusCode) {
					StringFunctions.ReplaceOutsideLiterals(ref line, "for each(", "for each (", true, false, true);
				}
			}
			else {
				StringFunctions.ReplaceOutsideLiterals(ref line, "if (", "if(", true, false, true);
				StringFunctions.ReplaceOutsideLiterals(ref line, "for (", "for(", true, false, true);
				StringFunctions.ReplaceOutsideLiterals(ref line, "while (", "while(", true, false, true);
				StringFunctions.ReplaceOutsideLiterals(ref line, "catch (", "catch(", true, false, true);
				StringFunctions.ReplaceOutsideLiterals(ref line, "switch (", "switch(", true, false, true);
				if (CSharpSource.SourceCodeType == CodeLanguage.CSharpCode) {
					StringFunctions.ReplaceOutsideLiterals(ref line, "foreach (", "foreach(", true, false, true);
					StringFunctions.ReplaceOutsideLiterals(ref line, "using (", "using(", true, false, true);
					StringFunctions.ReplaceOutsideLiterals(ref line, "lock (", "lock(", true, false, true);
				}
				else if (CSharpSource.SourceCodeType == CodeLanguage.JavaCode) {
					StringFunctions.ReplaceOutsideLiterals(ref line, "try (", "try(", true, false, true);
					StringFunctions.ReplaceOutsideLiterals(ref line, "synchronized (", "synchronized(", true, false, true);
				}
				else if (CSharpSource.SourceCodeType == CodeLanguage.CPlusCode) {
					StringFunctions.ReplaceOutsideLiterals(ref line, "for each (", "for each(", true, false, true);
				}
			}
		}

		bool unaryPadding = UnaryOperatorSpaces;
		PadOperator(ref line, "!", false, unaryPadding);
		PadOperator(ref line, "~", false, unaryPadding);
		PadOperator(ref line, "++", false, unaryPadding);
		PadOperator(ref line, "--", false, unaryPadding);

		// Brackets are padded after the unary operators and before the binary ones, so spaces
		// added inside brackets are in place when operator neighbours are checked.
		PadScopeContents(ref line, '(', ScopeKind.Round, PadParentheses);
		PadScopeContents(ref line, '[', ScopeKind.Square, PadBrackets);
		PadScopeContents(ref line, '{', ScopeKind.Curly, PadBraceInitializers);

		bool binaryPadding = BinaryOperatorSpaces;
		// With C++/CLI, '^' and '%' (handle and tracking-reference markers, or xor and modulo) are
		// padded as well, as '*' and '&' are.
		if (ConversionController.IsCLI) {
			PadOperator(ref line, "^", true, binaryPadding);
			PadOperator(ref line, "%", true, binaryPadding);
		}
		PadOperator(ref line, "*", true, binaryPadding);
		PadOperator(ref line, "&", true, binaryPadding);
		PadOperator(ref line, "+", true, binaryPadding);
		PadOperator(ref line, "+=", true, binaryPadding);
		PadOperator(ref line, "-", true, binaryPadding);
		PadOperator(ref line, "-=", true, binaryPadding);
		PadOperator(ref line, "*=", true, binaryPadding);
		PadOperator(ref line, "/", true, binaryPadding);
		PadOperator(ref line, "/=", true, binaryPadding);
		PadOperator(ref line, "&&", true, binaryPadding);
		PadOperator(ref line, "&=", true, binaryPadding);
		PadOperator(ref line, "|", true, binaryPadding);
		PadOperator(ref line, "||", true, binaryPadding);
		PadOperator(ref line, "|=", true, binaryPadding);
		PadOperator(ref line, ">", true, binaryPadding);
		PadOperator(ref line, ">=", true, binaryPadding);
		PadOperator(ref line, ">>", true, binaryPadding);
		PadOperator(ref line, ">>=", true, binaryPadding);
		PadOperator(ref line, "<", true, binaryPadding);
		PadOperator(ref line, "<=", true, binaryPadding);
		PadOperator(ref line, "<<", true, binaryPadding);
		PadOperator(ref line, "<<=", true, binaryPadding);
		PadOperator(ref line, "!=", true, binaryPadding);
		PadOperator(ref line, "%=", true, binaryPadding);
		PadOperator(ref line, "^=", true, binaryPadding);
		// Single "=" comes after the compound assignments, and a match preceded by another
		// operator character is skipped, so "+=" and similar are not split.
		PadOperator(ref line, "=", true, binaryPadding);
		PadOperator(ref line, "==", true, binaryPadding);

		// Puts a space into ">>" only when both '>' close nested angle brackets, giving "> >" for
		// nested templates.
		if ((ConversionController.IsCLI && ConverterSettings.UseSpacesInNestedGenericLists)) {
			int pos = -1;
			while ((pos = StringFunctions.IndexOfOutsideLiterals(line, ">>", pos + 1, false, true, false)) > -1) {
				int scopeStart = StringFunctions.FindGenericOpen(line, pos);
				if (scopeStart > -1) {
					int nested = StringFunctions.FindGenericOpen(line, (pos + 1));
					if ((nested > -1) && (nested < scopeStart)) {
						line = line.Insert((pos + 1), " ");
					}
				}
			}
		}
	}

	private static void PadScopeContents(ref string line, char opening, ScopeKind scopeKind, bool pad) {
		// Lines shorter than three characters cannot hold an opening, some content and a closing,
		// so they are skipped.
		if (line.Trim().Length < 3) return;

		int pos = -1;
		while ((pos = StringFunctions.IndexOfOutsideLiterals(line, opening, pos + 1, false)) > -1) {
			//Only a single character, no scoping operator at end of line.
			if (pos < line.Length - 1) {
				//Find the location of the scope closure relative to this scope opening.
				int closure = StringFunctions.FindClosingBracket(line, pos, scopeKind);
				// An unbalanced opening means the rest of the line cannot be paired reliably, so
				// processing stops altogether.
				if (closure == -1) return;

				//closing parenthesis immediately follows opening parenthesis
				if (StringFunctions.NextNonWhitespaceIndex(line, pos + 1) == closure) continue;

				//In the NoSpaces option, remove the whitespace, otherwise ensure there is whitespace.
				if (pad) {
					// A trailing comma already separates the contents, so no extra space is added
					// next to it.
					if (line[closure - 1] != ' ' && line[closure - 1] != ',') {
						// The closing side is edited first so the insertion does not shift the
						// index of the opening bracket.
						line = line.Insert(closure, " ");
					}
					if (line[pos + 1] != ' ' && line[pos + 1] != ',') {
						line = line.Insert((pos + 1), " ");
					}
				}
				else {
					if (line[closure - 1] == ' ') {
						line = line.Remove(closure - 1, 1);
					}
					if (line[pos + 1] == ' ') {
						line = line.Remove((pos + 1), 1);
					}
				}
			}
		}
	}

	private static void PadOperator(ref string line, string op, bool isBinary, bool pad) {
		int pos = -1;
		// The loop requires a match index above zero, so an operator at column 0 is never touched;
		// that keeps line[pos - 1] in range for every check below.
		while ((pos < (line.Length - 1)) && ((pos = StringFunctions.IndexOfOutsideLiterals(line, op, pos + 1, false, true, false)) > 0)) {
			int length = op.Length;

			//This operator is the last non-whitespace character on the line, don't insert a space after it.
			if ((pos + length) == line.Length) return;

			//Typically after an operator there will be whitespace, the exceptions are for grouping operators (or, and)
			//and for negative number literals.

			//The operator/expression ends with '+', '-', '&', '|', '<', '>',
			//and the '+', '-', '&', '|', '<', '>' in the operator/expression is not a unary operator.
			if (CodeHelper.IsOperatorChar(line[pos - 1])) {
				//the equals sign is the exception here
				if (op == "=") continue;

				switch (op) {
					case "+":
						if (line[pos - 1] != '+') break;
						continue;
					case "-":
						if (line[pos - 1] != '-') break;
						continue;
					case "&":
						if (line[pos - 1] != '&') break;
						continue;
					case "|":
						if (line[pos - 1] != '|') break;
						continue;
					case "<":
						if (line[pos - 1] != '<') break;
						continue;
					case ">":
						//avoid C# lambda expressions and nullable operator
						if (line[pos - 1] == '>' || line[pos - 1] == '=' || line[pos - 1] == '-') continue;
						break;
				}
			}

			//This operator is the last non-whitespace character in this operator/sign/word and the next character is '='
			//  e.g. '==', '<=', '>=',
			//This operator is '-' and the next character is '>' for VB anonymous and inline functions.
			//This operator is '-' or '&' and the next character is '>' for C++ derefrence operators.
			//a unary +/- or ~/! should have no whitespace between the operator and the number/letter
			if (CodeHelper.IsOperatorChar(line[pos + length])) {
				// A following '=' means this is the head of a compound operator like "<=" or "+=",
				// which gets padded when that longer operator is processed.
				if (line[pos + length] == '=' || (op == "=" && line[pos + length] == '>') || (op == "-" && line[pos + length] == '>') || ((op == "&" || op == "*") && line[pos + length] == '>')) continue;

				switch (op) {
					case "+":
						if (line[pos + length] != '+') break;
						continue;
					case "-":
						if (line[pos + length] != '-') break;
						continue;
					case "&":
						if (line[pos + length] != '&') break;
						continue;
					case "|":
						if (line[pos + length] != '|') break;
						continue;
					case "<":
						if (line[pos + length] != '<') break;
						continue;
					case ">":
						if (line[pos + length] == '>') continue;
						break;
				}
			}


			//at this point the '+' and '-' are unary operators
			if (isBinary) {
				//check for end of scope or end of statement
				char nextChar = StringFunctions.NextNonWhitespaceChar(line, pos + length);
				switch (nextChar) {
					case ')':
						continue;
					case ']':
						continue;
					case '}':
						continue;
					case ',':
						continue;
				}

				//get the character before this operator
				char oldChar = StringFunctions.PreviousNonWhitespaceChar(line, pos - 1);

				//check to see if it might be a negative number in some form
				switch (oldChar) {
					case '(':
						continue;
					case '[':
						continue;
					case '{':
						continue; //opening scope
					case ',':
						continue; //parameter delimiter
					case '.':
						continue; //member access
					case '?':
						continue; //C# Nullable value
				}
				//If the line flows on to the next line, such as for a nested parenthetic expression, the
				//whitespace will have been trimmed off the end of the previous line, resulting in no
				//existing whitespace on the existing line. Look for statement related characters that might
				//be previous.
				if (oldChar == ':' || CodeHelper.IsOperatorChar(oldChar) || ((op == "-" || op == "+") && ((oldChar == 'e' || oldChar == 'E') && char.IsDigit(line[pos + 1])))) {
					continue;
				}

				//if the character can't be used as a negative (or positive) number marker, then continue
				//(this accounts for subtracting a negative, or adding a negative)
				string strPrevious = line.Substring(0, pos).Trim();
				// A minus after a numeric cast like "(int)" is read as negating the cast value, so
				// it stays attached.
				if ((op == "-") && oldChar == ')' && (OrdinalStringExtensions.EndsWithOrdinal(strPrevious, "(byte)") || OrdinalStringExtensions.EndsWithOrdinal(strPrevious, "(sbyte)") || OrdinalStringExtensions.EndsWithOrdinal(strPrevious, "(int)") || OrdinalStringExtensions.EndsWithOrdinal(strPrevious, "(uint)") || OrdinalStringExtensions.EndsWithOrdinal(strPrevious, "(short)") || OrdinalStringExtensions.EndsWithOrdinal(strPrevious, "(ushort)") || OrdinalStringExtensions.EndsWithOrdinal(strPrevious, "(long)") || OrdinalStringExtensions.EndsWithOrdinal(strPrevious, "(ulong)"))) {
					continue;
				}

				//this is the first operator/variable on the line, we need to have a space before it
				if (strPrevious.Length == 0 || StringFunctions.LastWord(strPrevious) == "return") {
					continue;
				}
			}

			//Check to see if a less than or a bit shift left was adjacent to a scope opening.
			if ((op == "<" || op == ("<<"))) {
				//Bit shift left and less than operators will not exist in the location of a scope opening @'<'.
				if (StringFunctions.FindGenericClose(line, pos) > -1) continue;
				//Known exceptions.
				if (OrdinalStringExtensions.EndsWithOrdinal(line.Substring(0, pos).TrimEnd(), "std::function")) continue;
			}
			//Check to see if a greater than or a bit shift right was adjacent to a scope opening.
			else if (((op == ">") || (op == (">>"))) && StringFunctions.FindOpeningBracket(line, pos, ScopeKind.Angle) > -1) continue;

			if (pad) {
				//pad after
				if (line[pos + length] != ' ') {
					line = line.Insert(pos + length, " ");
				}

				//pad before
				if (line[pos - 1] != ' ') {
					line = line.Insert(pos, " ");
					//correct the new location of the character searched
					pos += 1;
				}
			}
			else {
				//do not pad after
				if (line[pos + length] == ' ') {
					// With "++" or "--" followed by another operator, the space is kept so the two
					// operators are not merged into one token.
					if (op == "++" || op == "--") {
						char nextChar = StringFunctions.NextNonWhitespaceChar(line, pos + length);
						if (CodeHelper.IsOperatorChar(nextChar)) continue;
					}
					line = line.Remove(pos + length, 1);
				}

				//do not pad before
				if (line[pos - 1] == ' ') {
					// A space after ',', ';' or another operator is kept, because removing it
					// would join separate tokens.
					if ((pos - 2 <= -1) || (line[pos - 2] != ',' && line[pos - 2] != ';' && !CodeHelper.IsOperatorChar(line[pos - 2]))) {
						string strPrevious = line.Substring(0, pos).Trim();
						//this is the first operator/variable on the line, we need to have a space before it
						if (strPrevious.Length > 0) {
							// The destructor prefix stays separated from its "~".
							if (op == "~" && strPrevious == CSharpKeywords.Virtual) {
								continue;
							}
							// Spaces after "return" and "operator" are required keyword separators
							// and are never removed.
							if ((StringFunctions.LastWord(strPrevious) != "return" && !OrdinalStringExtensions.EndsWithOrdinal(strPrevious, "operator"))) {
								//the space isn't required, remove it
								line = line.Remove(pos - 1, 1);
								//correct the new location of the character searched
								pos -= 1;
							}
						}
					}
				}
			}

			//this is so we don't redo the work we did
			pos += (length - 1);
		}
	}
}
