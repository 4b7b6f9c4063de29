/*
 * Reads and writes the formatting options for braces and spacing, and applies them to lines of
 * source text. Each option property stores its value under a fixed key through DorbevoSettings as
 * lowercase "true" or "false" and parses it back with Convert.ToBoolean on every read, so a change
 * takes effect at the next call. AdjustBraceWhitespace and AdjustBraceHangingWhitespace work in
 * place on a list of statement lines, merging lines and marking absorbed ones with the text
 * "ignore". AdjustWhitespace handles one line at a time: keyword spacing, operator padding through
 * PadText, and bracket padding through PadOpeningChaarcters. SetBraceTextBoxText and
 * SetSpaceTextBoxText build sample code that shows a set of choices in a TextBox.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

internal static class SpaceConverter
{
	/// <summary>
	/// These strings are the storage keys, so renaming one leaves any value saved under the old
	/// text unread.
	/// </summary>
	private static readonly string IndentBracesOption = "Indent Braces";
	private static readonly string BraceHangingOption = "Opening Braces on Statement Line";
	private static readonly string BraceOnSingleLinesOption = "Include Braces on Single Statement Blocks";
	private static readonly string BraceElseWithBracesOption = "Place else and catch on same line as closing brace";
	private static readonly string WhileWithBraceOption = "Place while on same line as closing brace";

	private static readonly string PadParensOption = "Pad parenthesis contents";
	private static readonly string PadBracesOption = "Pad brace initializers";
	private static readonly string PadBracketsOption = "Pad bracket contents";
	private static readonly string UnaryOperatorSpacing = "Use spaces around unary operators";
	private static readonly string BinaryOperatorSpacing = "Use spaces around binary operators";
	private static readonly string ControlFlowKeywordSpacing = "Use spaces after control flow keywords";

	internal static bool PlaceWhileOnClosingBraceLine
	{
		get
		{
			// Defaults to true when nothing is stored. Convert.ToBoolean accepts "true" or "false"
			// in any case and throws FormatException on other text.
			return Convert.ToBoolean(DorbevoSettings.GetOptionValue(WhileWithBraceOption, "true"));
		}
		set
		{
			DorbevoSettings.SetOptionValue(WhileWithBraceOption, value.ToString().ToLower());
		}
	}

	internal static bool IndentBraces
	{
		get
		{
			// Defaults to false, like the other brace options except PlaceWhileOnClosingBraceLine
			// and IncludeBracesOnSingleStatementBlocks.
			return Convert.ToBoolean(DorbevoSettings.GetOptionValue(IndentBracesOption, "false"));
		}
		set
		{
			DorbevoSettings.SetOptionValue(IndentBracesOption, value.ToString().ToLower());
		}
	}

	internal static bool BracesHangWithStatements
	{
		get
		{
			return Convert.ToBoolean(DorbevoSettings.GetOptionValue(BraceHangingOption, "false"));
		}
		set
		{
			DorbevoSettings.SetOptionValue(BraceHangingOption, value.ToString().ToLower());
		}
	}

	internal static bool IncludeBracesOnSingleStatementBlocks
	{
		get
		{
			return Convert.ToBoolean(DorbevoSettings.GetOptionValue(BraceOnSingleLinesOption, "true"));
		}
		set
		{
			DorbevoSettings.SetOptionValue(BraceOnSingleLinesOption, value.ToString().ToLower());
		}
	}

	internal static bool PlaceElseAndCatchOnClosingBraceLine
	{
		get
		{
			return Convert.ToBoolean(DorbevoSettings.GetOptionValue(BraceElseWithBracesOption, "false"));
		}
		set
		{
			DorbevoSettings.SetOptionValue(BraceElseWithBracesOption, value.ToString().ToLower());
		}
	}

	/// <summary>
	/// Builds a four-line or three-line sample if statement. With indent false, hanging true and
	/// else shown, the result is "if (test) {", "    ...", "} else {". Without hanging, the else
	/// line gets no brace, because the brace would sit on a line of its own.
	/// </summary>
	internal static void SetBraceTextBoxText(bool indent, bool hangWithBraces, bool withElseCatch, TextBox brace)
	{
		if (indent)
		{
			if (hangWithBraces)
			{
				brace.Text = "if (test) {" + StringHelper.Newline + "    ..." + StringHelper.Newline + "    }" + (withElseCatch ? " else {" : "");
				return;
			}
			brace.Text = "if (test)" + StringHelper.Newline + "    {" + StringHelper.Newline + "    ..." + StringHelper.Newline + "    }" + (withElseCatch ? " else" : "");
		}
		else
		{
			if (hangWithBraces)
			{
				brace.Text = "if (test) {" + StringHelper.Newline + "    ..." + StringHelper.Newline + "}" + (withElseCatch ? " else {" : "");
				return;
			}
			brace.Text = "if (test)" + StringHelper.Newline + "{" + StringHelper.Newline + "    ..." + StringHelper.Newline + "}" + (withElseCatch ? " else" : "");
		}
	}

	internal static void AdjustBraceHangingWhitespace(ref string line, List<string> lStatements, int index, bool surroundingStructsAndInits)
	{
		// With no struct or initializer context, index 0 has no earlier statement to align a brace
		// with.
		if (index == 0 && !surroundingStructsAndInits)
		{
			return;
		}

		// A line holding only "{" takes its indent from the previous statement. Otherwise the line
		// itself is the reference.
		bool autoHang = line.Trim() == "{";
		if (surroundingStructsAndInits || autoHang)
		{
			string previousWhiteSpace, trimWS;
			int trimedLineIndex;
			if (autoHang)
			{
				// Finds the previous statement; -1 means there is none, and nothing is changed.
				trimedLineIndex = ListHelper.TrimmedLIndex(lStatements, index - 1);
				if (trimedLineIndex == -1)
				{
					return;
				}
				// A brace that follows a line ending in "=>" is left where it is.
				if (TextHelper.LineEndsWith(lStatements[trimedLineIndex].TrimEnd(), "=>"))
				{
					return;
				}
				trimWS = StringHelper.GetTrimmed(lStatements[trimedLineIndex]);
			}
			else
			{
				trimedLineIndex = index;
				trimWS = StringHelper.GetTrimmed(line);
			}

			string currentWhiteSpace = StringHelper.GetTrimmed(line);
			// The first statement after the reference line that isn't inside a multi-line comment
			// is realigned along with the brace line.
			int nextNonEmptyLIndex = Comments.FindStartOfNextNonMulilineCommentStatement(lStatements, trimedLineIndex);
			if (nextNonEmptyLIndex > -1)
			{
				previousWhiteSpace = StringHelper.GetTrimmed(lStatements[nextNonEmptyLIndex]);

				// With IndentBraces on, both lines go one Tab deeper than the reference. A line
				// already at the reference width just gets a Tab in front. Any other width is
				// replaced: with reference "    " and line "{", the result is "    " + Tab + "{".
				if (IndentBraces)
				{
					if (currentWhiteSpace.Length == trimWS.Length)
					{
						line = FormatSettings.Tab + line;
					}
					else
					{
						line = trimWS + FormatSettings.Tab + line.TrimStart();
					}

					if (previousWhiteSpace.Length == trimWS.Length)
					{
						lStatements[nextNonEmptyLIndex] = FormatSettings.Tab + lStatements[nextNonEmptyLIndex];
					}
					else
					{
						lStatements[nextNonEmptyLIndex] = trimWS + FormatSettings.Tab + lStatements[nextNonEmptyLIndex].TrimStart();
					}
				}
				else
				{
					// With IndentBraces off, a line whose indent width differs from the reference
					// is reset to exactly the reference indent.
					if (currentWhiteSpace.Length != trimWS.Length)
					{
						line = trimWS + line.TrimStart();
					}
					if (previousWhiteSpace.Length != trimWS.Length)
					{
						lStatements[nextNonEmptyLIndex] = trimWS + lStatements[nextNonEmptyLIndex].TrimStart();
					}
				}
			}
		}
	}

	/// <summary>
	/// Merged lines are overwritten with "ignore" rather than removed, so indexes into lStatements
	/// stay valid while the caller walks the list.
	/// </summary>
	internal static void AdjustBraceWhitespace(ref string line, List<string> lStatements, ref int i, out bool alteredLIndex)
	{
		alteredLIndex = false;

		string trimmed, trailingComment;
		if (PlaceWhileOnClosingBraceLine)
		{
			// Joins a lone "}" with a following while line that ends in ';'. For example, "}" then
			// "while (x);" becomes "} while (x);". A trailing '\r' is dropped so it does not end
			// up mid-line.
			if (Program.SourcePlatform != default(Program.Platform) && i + 1 < lStatements.Count && line.Trim() == "}" && StringHelper.FollowsPattern(lStatements[i + 1].TrimStart(), Keywords.While, false, true) && TextHelper.EndsWithChar(lStatements[i + 1].TrimEnd(), ';'))
			{
				line = line + " " + lStatements[i + 1].TrimStart().TrimEnd('\r');
				lStatements[i + 1] = "ignore";
			}
		}
		else
		{
			// With the option off, "} while" is split so that the while moves to a new line
			// carrying the same leading text as the brace line.
			StringHelper.ReplaceFirstOccurrence(ref line, "} " + Keywords.While, "}" + StringHelper.Newline + StringHelper.GetTrimmed(line) + Keywords.While, false, false, true);
		}

		// The rest applies only to brace hanging or else/catch placement.
		if (!BracesHangWithStatements && !PlaceElseAndCatchOnClosingBraceLine)
		{
			return;
		}

		// Blank, preprocessor, comment and attribute lines are left alone. The blank test comes
		// first, so indexing [0] never runs on an empty trimmed line.
		if (line.Trim().Length == 0 || line.TrimStart()[0] == '#' || TextHelper.LineStartsWith(line.TrimStart(), "//") || line.TrimStart()[0] == '[')
		{
			return;
		}

		// A lone "{" on the next line is pulled up. For example, "if (x)" and "{" become "if (x)
		// {", after the line's indent is realigned.
		if (BracesHangWithStatements && i + 1 < lStatements.Count && lStatements[i + 1].Trim() == "{")
		{
			AdjustBraceHangingWhitespace(ref line, lStatements, i, true);
			line = line + " {";
			lStatements[i + 1] = "ignore";
		}

		// A lone "}" followed by else, else if, catch or finally is merged onto one line, and so
		// is a following lone "{" when braces hang.
		if (PlaceElseAndCatchOnClosingBraceLine && line.TrimStart() == "}" && i + 1 < lStatements.Count)
		{
			trimmed = lStatements[i + 1].Trim();
			if (trimmed == "else" || TextHelper.LineStartsWith(trimmed, "else if") || trimmed == "catch" || TextHelper.LineStartsWith(trimmed, "catch (") || TextHelper.LineStartsWith(trimmed, "catch(") || trimmed == "finally")
			{
				// The following line's trailing comment is split off so it can be reattached after
				// " //" at the end of the merged line.
				ListHelper.ReadOffComments(ref trimmed, out trailingComment);

				// The merged text is written into lStatements[i], not into line.
				lStatements[i] = lStatements[i].TrimEnd() + " " + trimmed;
				lStatements[i + 1] = "ignore";
				if (BracesHangWithStatements && i + 2 < lStatements.Count && lStatements[i + 2].Trim() == "{")
				{
					lStatements[i] += " {";
					lStatements[i + 2] = "ignore";
				}

				if (trailingComment.Length > 0)
				{
					lStatements[i] += " //" + trailingComment;
				}

				// i moves back one and alteredLIndex is set, so the caller knows the index it
				// passed in was changed.
				i--;
				alteredLIndex = true;
			}
		}
	}

	internal static bool PadOpeningBraceChars
	{
		get
		{
			// The padding options default to false, except binary operators and control-flow
			// keywords, which default to true.
			return Convert.ToBoolean(DorbevoSettings.GetOptionValue(PadBracesOption, "false"));
		}
		set
		{
			DorbevoSettings.SetOptionValue(PadBracesOption, value.ToString().ToLower());
		}
	}

	internal static bool PadOpeningParenthesisChars
	{
		get
		{
			return Convert.ToBoolean(DorbevoSettings.GetOptionValue(PadParensOption, "false"));
		}
		set
		{
			DorbevoSettings.SetOptionValue(PadParensOption, value.ToString().ToLower());
		}
	}

	internal static bool PadOpeningBracketChars
	{
		get
		{
			return Convert.ToBoolean(DorbevoSettings.GetOptionValue(PadBracketsOption, "false"));
		}
		set
		{
			DorbevoSettings.SetOptionValue(PadBracketsOption, value.ToString().ToLower());
		}
	}

	internal static bool SeparateUnaryVariables
	{
		get
		{
			return Convert.ToBoolean(DorbevoSettings.GetOptionValue(UnaryOperatorSpacing, "false"));
		}
		set
		{
			DorbevoSettings.SetOptionValue(UnaryOperatorSpacing, value.ToString().ToLower());
		}
	}

	internal static bool SeparateBinaryVariables
	{
		get
		{
			return Convert.ToBoolean(DorbevoSettings.GetOptionValue(BinaryOperatorSpacing, "true"));
		}
		set
		{
			DorbevoSettings.SetOptionValue(BinaryOperatorSpacing, value.ToString().ToLower());
		}
	}

	internal static bool SeparateControlFlowKeywords
	{
		get
		{
			return Convert.ToBoolean(DorbevoSettings.GetOptionValue(ControlFlowKeywordSpacing, "true"));
		}
		set
		{
			DorbevoSettings.SetOptionValue(ControlFlowKeywordSpacing, value.ToString().ToLower());
		}
	}

	internal static void SetSpaceTextBoxText(bool padParens, bool padBraces, bool padBrackets, bool opUnary, bool opBinary, bool controlFlow, TextBox tb)
	{
		// Builds a sample method whose spacing follows the given flags. With only opUnary set, the
		// assignment line reads "i= ~ i+local[0];". The extra space before "~" appears only when
		// binary spacing is off, which keeps "=" and "~" from running together.
		tb.Text = "void SomeMethod(" + (padParens ? " " : "") + "int param" + (padParens ? " " : "") + ")" + StringHelper.Newline + "{" + StringHelper.Newline + "    int local[" + (padBrackets ? " " : "") + "3" + (padBrackets ? " " : "") + "]" + (opBinary ? " " : "") + "=" + (opBinary ? " " : "") + "{" + (padBraces ? " " : "") + "1, 2, 3" + (padBraces ? " " : "") + "};" + StringHelper.Newline + "    if" + (controlFlow ? " " : "") + "(" + (padParens ? " " : "") + "test" + (padParens ? " " : "") + ")" + StringHelper.Newline + "        i" + (opBinary ? " " : "") + "=" + (opBinary ? " " : "") + (opUnary && !opBinary ? " " : "") + "~" + (opUnary ? " " : "") + "i" + (opBinary ? " " : "") + "+" + (opBinary ? " " : "") + "local[" + (padBrackets ? " " : "") + "0" + (padBrackets ? " " : "") + "];" + StringHelper.Newline + "}";
	}

	internal static void AdjustWhitespace(ref string line)
	{
		// Blank, preprocessor, comment and attribute lines are returned unchanged.
		if (line.Trim().Length == 0 || line.TrimStart()[0] == '#' || TextHelper.LineStartsWith(line.TrimStart(), "//") || line.TrimStart()[0] == '[')
		{
			return;
		}

		// Keyword spacing is checked only when the line has a '('. The keyword list depends on
		// Program.CurrentPlatform.
		if (TextHelper.IndexOfChar(line, '(') > -1)
		{
			if (SeparateControlFlowKeywords)
			{
				StringHelper.ReplaceAll(ref line, "if(", "if (", true, false, true);
				StringHelper.ReplaceAll(ref line, "for(", "for (", true, false, true);
				StringHelper.ReplaceAll(ref line, "while(", "while (", true, false, true);
				StringHelper.ReplaceAll(ref line, "catch(", "catch (", true, false, true);
				StringHelper.ReplaceAll(ref line, "switch(", "switch (", true, false, true);
				if (Program.CurrentPlatform == Program.Platform.CSharpCode)
				{
					StringHelper.ReplaceAll(ref line, "foreach(", "foreach (", true, false, true);
					StringHelper.ReplaceAll(ref line, "using(", "using (", true, false, true);
					StringHelper.ReplaceAll(ref line, "lock(", "lock (", true, false, true);
				}
				else if (Program.CurrentPlatform == Program.Platform.JavaCode)
				{
					StringHelper.ReplaceAll(ref line, "try(", "try (", true, false, true);
					StringHelper.ReplaceAll(ref line, "synchronized(", "synchronized (", true, false, true);
				}
				else if (Program.CurrentPlatform == Program.Platform.CPlusCode)
				{
					StringHelper.ReplaceAll(ref line, "for each(", "for each (", true, false, true);
				}
			}
			else
			{
				StringHelper.ReplaceAll(ref line, "if (", "if(", true, false, true);
				StringHelper.ReplaceAll(ref line, "for (", "for(", true, false, true);
				StringHelper.ReplaceAll(ref line, "while (", "while(", true, false, true);
				StringHelper.ReplaceAll(ref line, "catch (", "catch(", true, false, true);
				StringHelper.ReplaceAll(ref line, "switch (", "switch(", true, false, true);
				if (Program.CurrentPlatform == Program.Platform.CSharpCode)
				{
					StringHelper.ReplaceAll(ref line, "foreach (", "foreach(", true, false, true);
					StringHelper.ReplaceAll(ref line, "using (", "using(", true, false, true);
					StringHelper.ReplaceAll(ref line, "lock (", "lock(", true, false, true);
				}
				else if (Program.CurrentPlatform == Program.Platform.JavaCode)
				{
					StringHelper.ReplaceAll(ref line, "try (", "try(", true, false, true);
					StringHelper.ReplaceAll(ref line, "synchronized (", "synchronized(", true, false, true);
				}
				else if (Program.CurrentPlatform == Program.Platform.CPlusCode)
				{
					StringHelper.ReplaceAll(ref line, "for each (", "for each(", true, false, true);
				}
			}
		}

		// Each option is read once per line, because every property access goes back to the
		// settings store.
		bool unarySeparateWithSpaces = SeparateUnaryVariables;

		PadText(ref line, "!", false, unarySeparateWithSpaces);
		PadText(ref line, "~", false, unarySeparateWithSpaces);
		PadText(ref line, "++", false, unarySeparateWithSpaces);
		PadText(ref line, "--", false, unarySeparateWithSpaces);

		// Opening characters are padded between the unary and binary passes.
		PadOpeningChaarcters(ref line, '(', Helper.ParenType.Round, PadOpeningParenthesisChars);
		PadOpeningChaarcters(ref line, '[', Helper.ParenType.Square, PadOpeningBracketChars);
		PadOpeningChaarcters(ref line, '{', Helper.ParenType.Curly, PadOpeningBraceChars);

		bool operatorSeparateWithSpaces = SeparateBinaryVariables;

		// In C++/CLI, "^" and "%" (handles and tracking references, or xor and modulo) are padded
		// as well, as "*" and "&" are.
		if (CppCliSettings.UseCppCli)
		{
			PadText(ref line, "^", true, operatorSeparateWithSpaces);
			PadText(ref line, "%", true, operatorSeparateWithSpaces);
		}
		// Single-character operators run before their compound forms. PadText skips a '+' next to
		// '=' or '+', so "+=" and "++" are left for their own calls.
		PadText(ref line, "*", true, operatorSeparateWithSpaces);
		PadText(ref line, "&", true, operatorSeparateWithSpaces);
		PadText(ref line, "+", true, operatorSeparateWithSpaces);
		PadText(ref line, "+=", true, operatorSeparateWithSpaces);
		PadText(ref line, "-", true, operatorSeparateWithSpaces);
		PadText(ref line, "-=", true, operatorSeparateWithSpaces);
		PadText(ref line, "*=", true, operatorSeparateWithSpaces);
		PadText(ref line, "/", true, operatorSeparateWithSpaces);
		PadText(ref line, "/=", true, operatorSeparateWithSpaces);
		PadText(ref line, "&&", true, operatorSeparateWithSpaces);
		PadText(ref line, "&=", true, operatorSeparateWithSpaces);
		PadText(ref line, "|", true, operatorSeparateWithSpaces);
		PadText(ref line, "||", true, operatorSeparateWithSpaces);
		PadText(ref line, "|=", true, operatorSeparateWithSpaces);
		PadText(ref line, ">", true, operatorSeparateWithSpaces);
		PadText(ref line, ">=", true, operatorSeparateWithSpaces);
		PadText(ref line, ">>", true, operatorSeparateWithSpaces);
		PadText(ref line, ">>=", true, operatorSeparateWithSpaces);
		PadText(ref line, "<", true, operatorSeparateWithSpaces);
		PadText(ref line, "<=", true, operatorSeparateWithSpaces);
		PadText(ref line, "<<", true, operatorSeparateWithSpaces);
		PadText(ref line, "<<=", true, operatorSeparateWithSpaces);
		PadText(ref line, "!=", true, operatorSeparateWithSpaces);
		PadText(ref line, "%=", true, operatorSeparateWithSpaces);
		PadText(ref line, "^=", true, operatorSeparateWithSpaces);
		PadText(ref line, "=", true, operatorSeparateWithSpaces);
		PadText(ref line, "==", true, operatorSeparateWithSpaces);

		// Inside a C++/CLI template declaration, a ">>" that the helper lookups place after a
		// matching earlier open bracket gets a space inserted between the two characters. The scan
		// then resumes from just past the first '>'.
		if (CppCliSettings.UseCppCli && CPlusPlusHandler.IsInsideTemplateDecl)
		{
			int index = -1;
			while ((index = StringHelper.IndexOf(line, ">>", index + 1, false, true)) > -1)
			{
				int prevCloseAngleIndex = StringHelper.LastIndexOfAny(line, index);
				if (prevCloseAngleIndex > -1)
				{
					int prevOpenAngleIndex = StringHelper.LastIndexOfAny(line, index + 1);
					if (prevOpenAngleIndex > -1 && prevOpenAngleIndex < prevCloseAngleIndex)
					{
						line = line.Insert(index + 1, " ");
					}
				}
			}
		}
	}

	/// <summary>
	/// Each opening character is paired with its match, and the inside is padded or trimmed by one
	/// space on each side. For example, "f(a)" becomes "f( a )" when separating, and "f(  a  )"
	/// becomes "f( a )" when not.
	/// </summary>
	private static void PadOpeningChaarcters(ref string line, char charToPad, Helper.ParenType type, bool separate)
	{
		// A line shorter than three non-space characters cannot hold a pair with content.
		if (line.Trim().Length < 3) // no room for open/close parenthesis
		{
			return;
		}

		int openIndex = -1;
		while ((openIndex = StringHelper.IndexOf(line, charToPad, openIndex + 1)) > -1)
		{
			// An opening character at the end of the line has nothing after it and is passed over.
			if (openIndex < line.Length - 1)
			{
				int closeIndex = StringHelper.MatchingIndexFor(line, openIndex, type);
				// An unmatched opening character stops processing of the whole line, not just that
				// pair.
				if (closeIndex == -1)
				{
					return;
				}

				// The position after the opening index is compared with the closing index to detect
				// empty brackets, which are skipped.
				if (openIndex + 1 == closeIndex) // empty parens
				{
					continue;
				}

				if (separate)
				{
					// The closing side is edited first. It lies after openIndex, so openIndex
					// stays correct for the edit that follows, and closeIndex is not used again.
					if (line[closeIndex - 1] != ' ' && line[closeIndex - 1] != ',')
					{
						line = line.Insert(closeIndex, " ");
					}

					if (line[openIndex + 1] != ' ' && line[openIndex + 1] != ',')
					{
						line = line.Insert(openIndex + 1, " ");
					}
				}
				else
				{
					if (line[closeIndex - 1] == ' ')
					{
						line = line.Remove(closeIndex - 1, 1);
					}

					if (line[openIndex + 1] == ' ')
					{
						line = line.Remove(openIndex + 1, 1);
					}
				}
			}
		}
	}

	private static void PadText(ref string line, string text, bool isBiOperatorText, bool separate)
	{
		int index = -1;
		// A match at position 0 ends the scan, so line[index - 1] always exists below.
		while (index < line.Length - 1 && (index = StringHelper.IndexOf(line, text, index + 1, false, true)) > 0)
		{
			int length = text.Length;
			// Text that ends the line stops the scan, so line[index + length] always exists below.
			if (index + length - 1 == line.Length - 1)
			{
				return;
			}

			{
				// Skips text that is the tail of a compound operator. For example, the '=' in "=="
				// or "<=", the '+' in "++", and the '>' in ">>", "=>" or "->".
				if (IsPrecededByOperator(line[index - 1]))
				{
					if (text == "=")
					{
						continue;
					}

					switch (text)
					{
						case "+":
							if (line[index - 1] == '+')
							{
								continue;
							}

							break;

						case "-":
							if (line[index - 1] == '-')
							{
								continue;
							}

							break;

						case "&":
							if (line[index - 1] == '&')
							{
								continue;
							}

							break;

						case "|":
							if (line[index - 1] == '|')
							{
								continue;
							}

							break;

						case "<":
							if (line[index - 1] == '<')
							{
								continue;
							}

							break;

						case ">":
							if (line[index - 1] == '>' || line[index - 1] == '=' || line[index - 1] == '-')
							{
								continue;
							}

							break;
					}
				}

				// Skips text that is the head of a compound operator. For example, the '+' in
				// "+=", the '=' in "=>", the '-' in "->", and '&' or '*' directly before '>'.
				if (IsPrecededByOperator(line[index + length]))
				{
					if (line[index + length] == '=' || (text == "=" && line[index + length] == '>') || (text == "-" && line[index + length] == '>') || ((text == "&" || text == "*") && line[index + length] == '>'))
					{
						continue;
					}

					switch (text)
					{
						case "+":
							if (line[index + length] == '+')
							{
								continue;
							}

							break;

						case "-":
							if (line[index + length] == '-')
							{
								continue;
							}

							break;

						case "&":
							if (line[index + length] == '&')
							{
								continue;
							}

							break;

						case "|":
							if (line[index + length] == '|')
							{
								continue;
							}

							break;

						case "<":
							if (line[index + length] == '<')
							{
								continue;
							}

							break;

						case ">":
							if (line[index + length] == '>')
							{
								continue;
							}

							break;
					}
				}

				// For binary operators, a position that reads as unary is left unpadded. This
				// covers text before a closer or ',', text after an opener, ',', ':', '.' or
				// another operator, the start of a statement, and text after return.
				if (isBiOperatorText)
				{
					char nextChar = StringHelper.CharAfter(line, index + length);
					switch (nextChar)
					{
						case ')':
						case ']':
						case '}':
						case ',':
							continue;
					}

					char prevChar = StringHelper.CharBefore(line, index - 1);
					switch (prevChar)
					{
						case '(':
						case '[':
						case '{':
						case ',':
						case ':':
							continue;
					}

					// The exponent check keeps "1e-5" intact: prevChar is 'e' and the character
					// after '-' is a digit.
					if (prevChar == '.' || IsPrecededByOperator(prevChar) || ((text == "-" || text == "+") && (prevChar == 'e' || prevChar == 'E') && char.IsDigit(line[index + 1])))
					{
						continue;
					}

					string preText = line.Substring(0, index).Trim();
					// A '-' right after an integer cast, as in "(int)-1", is treated as negation.
					if (text == "-" && prevChar == ')' && (TextHelper.LineEndsWith(preText, "(byte)") || TextHelper.LineEndsWith(preText, "(sbyte)") || TextHelper.LineEndsWith(preText, "(int)") || TextHelper.LineEndsWith(preText, "(uint)") || TextHelper.LineEndsWith(preText, "(short)") || TextHelper.LineEndsWith(preText, "(ushort)") || TextHelper.LineEndsWith(preText, "(long)") || TextHelper.LineEndsWith(preText, "(ulong)")))
					{
						continue;
					}

					if (preText.Length == 0 || StringHelper.GetLastToken(preText) == "return")
					{
						continue;
					}
				}

				// Angle brackets that the StringHelper lookups identify are not padded. For
				// example, a '>' with a matching '<' before it, as in "List<int>", is left alone.
				if (text == "<" || text == "<<")
				{
					if (StringHelper.IndexOfAny(line, index) > -1)
					{
						continue;
					}
				}
				else if ((text == ">" || text == ">>") && StringHelper.ReverseMatchingIndexFor(line, index, Helper.ParenType.Angle) > -1)
				{
					continue;
				}

				// Each step that changes the line bumps index as needed so that it keeps pointing
				// at the operator.
				if (separate)
				{
					// make sure there is a space after the text
					if (line[index + length] != ' ')
					{
						line = line.Insert(index + length, " ");
					}

					// make sure there is a space before the text
					if (line[index - 1] != ' ')
					{
						// For example, "a+b" first becomes "a+ b" and then "a + b", and index
						// moves from 1 to 2.
						line = line.Insert(index, " ");
						++index;
					}
				}
				else
				{
					// get rid of any space after the text
					if (line[index + length] == ' ')
					{
						if (text == "++" || text == "--")
						{
							char nextChar = StringHelper.CharAfter(line, index + length);
							if (IsPrecededByOperator(nextChar)) // could be ++--
							{
								continue;
							}
						}

						line = line.Remove(index + length, 1);
					}

					// get rid of any space before the text
					if (line[index - 1] == ' ')
					{
						// The space before is kept when it follows ',', ';' or an operator
						// character, or when it follows the start of the line, the keyword return,
						// or the word operator. So "return -x" and "operator +" keep their
						// spacing.
						if (index - 2 <= -1 || (line[index - 2] != ',' && line[index - 2] != ';' && !IsPrecededByOperator(line[index - 2])))
						{
							string storyStart = line.Substring(0, index).Trim();
							if ((storyStart.Length > 0) && (StringHelper.GetLastToken(storyStart) != "return") && !TextHelper.LineEndsWith(storyStart, "operator"))
							{
								line = line.Remove(index - 1, 1);
								--index;
							}
						}
					}
				}
			}

			// Moves past the match so that the next search starts just after it. For "==" at 3,
			// index becomes 4 and searching resumes at 5. A continue bypasses this step, and the
			// next search then starts at index + 1.
			index += length - 1;
		}
	}

	private static bool IsPrecededByOperator(char charBeforeOp)
	{
		// True for the thirteen operator characters listed. It is called for the character after a
		// match as well as the one before.
		switch (charBeforeOp)
		{
			case '!':
			case '~':
			case '%':
			case '+':
			case '-':
			case '*':
			case '/':
			case '&':
			case '|':
			case '<':
			case '>':
			case '=':
			case '^':
				return true;
		}

		return false;
	}
}
