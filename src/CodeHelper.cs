/*
 * Helps a source-to-source converter rewrite code held as plain strings, one source line per
 * string, mostly by scanning characters rather than by building a syntax tree. GetLeftOperand and
 * GetRightOperand walk outward from an operator index across identifiers, numbers, literals,
 * bracket groups and member access. They cross a further operator only when it binds at least as
 * tightly as a given precedence level, using the cumulative operator tables built by the static
 * constructor; GetLeftOperand also memoizes its results in leftOperandCache, which ClearCache
 * empties. The declaration tests, ternary splitting, qualifier lookups and several rewrites build
 * on these two walks. Line-list helpers find the next or previous code line, treat a line equal to
 * "ignore" as removed, and insert lines while advancing the caller's index; the global
 * CSharpSource.SourceCodeType selects the VB, C++, Java or C# branches throughout.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BlockKind = ControlBlockType;
using BlockContext = MainPassState;
using TextUtil = OrdinalStringExtensions;
using LineUtil = StringFunctions;
using BracketMatcher = StringFunctions;
using IdentifierUtil = IdentifierHelper;
using KeywordText = CSharpKeywords;
using Options = CSToCPlusPlus.ConverterSettings;
using NumberLiterals = Dorbevo.NumericConverter;
using ForEachLoop = VariableDeclarationRecord;

internal static class CodeHelper
{
	/// <summary>
	/// Marker text that AppendElseBlock writes, behind the line comment prefix, on its own line
	/// after the block it has just indented; AppendElseBlock itself writes only the opening "else"
	/// and "{" into the builder.
	/// </summary>
	internal const string TempClosingBrace = "temp_closing_brace";

	/// <summary>
	/// Operator tables, one per precedence level from tightest binding to loosest; each later list
	/// holds every entry of the one before it plus its own level's operators, so testing a list
	/// asks "this level or tighter". GetOperators maps an OperatorPrecedence value to one of them,
	/// and SkipOperatorForward and SkipOperatorBackward test the entries in list order.
	/// </summary>
	private static readonly List<string> unaryOperators = new List<string>();
	private static readonly List<string> multiplicativeOrHigherOperators = new List<string>();
	private static readonly List<string> additiveOrHigherOperators = new List<string>();
	private static readonly List<string> bitShiftsOrHigherOperators = new List<string>();
	private static readonly List<string> relationalOrHigherOperators = new List<string>();
	private static readonly List<string> equalityOrHigherOperators = new List<string>();
	private static readonly List<string> bitwiseOrHigherOperators = new List<string>();
	private static readonly List<string> logicalOrHigherOperators = new List<string>();
	/// <summary>
	/// Characters that ContainsOperator looks for once literals have been stripped; any single one
	/// of them anywhere in the expression counts.
	/// </summary>
	private static readonly char[] operatorChars = new char[] {'=', '/', '<', '>', '+', '*', '-', '^', '~', '&', '|', '\\', '?', '!'};

	/// <summary>
	/// Fills the tables once, each from the previous one, so the first entries of every list are
	/// always the unary operators. Worked count: the logical list ends up with 4 + 3 + 2 + 3 + 4 +
	/// 2 + 3 + 2 = 23 entries, and in the additive list "++" and "--" come before "+" and "-", so a
	/// forward text test meets the doubled form first.
	/// </summary>
	static CodeHelper()
	{
		unaryOperators.AddRange(new List<string> {"!", "~", "++", "--"});

		multiplicativeOrHigherOperators.AddRange(unaryOperators);
		multiplicativeOrHigherOperators.AddRange(new List<string> {"*", "/", "%"});

		additiveOrHigherOperators.AddRange(multiplicativeOrHigherOperators);
		additiveOrHigherOperators.AddRange(new List<string> {"+", "-"});

		bitShiftsOrHigherOperators.AddRange(additiveOrHigherOperators);
		bitShiftsOrHigherOperators.AddRange(new List<string> {"<<", ">>", ">>>"});

		relationalOrHigherOperators.AddRange(bitShiftsOrHigherOperators);
		relationalOrHigherOperators.AddRange(new List<string> {"<", "<=", ">", ">="});

		equalityOrHigherOperators.AddRange(relationalOrHigherOperators);
		equalityOrHigherOperators.AddRange(new List<string> {"==", "!="});

		bitwiseOrHigherOperators.AddRange(equalityOrHigherOperators);
		bitwiseOrHigherOperators.AddRange(new List<string> {"&", "|", "^"});

		logicalOrHigherOperators.AddRange(bitwiseOrHigherOperators);
		logicalOrHigherOperators.AddRange(new List<string> {"&&", "||"});
	}

	/// <summary>
	/// Removes the inclusive range start..end. Each RemoveAt shifts the later lines down by one, so
	/// the code deletes at index start end - start + 1 times; start 3 and end 5 removes the three
	/// lines that were at 3, 4 and 5. When end is less than start nothing is removed.
	/// </summary>
	internal static void RemoveLines(List<string> lines, int start, int end)
	{
		for (int i = start; i <= end; i++)
			lines.RemoveAt(start);
	}

	/// <summary>
	/// True when the right operand of the operator at index, taken at logical precedence, is
	/// directly followed by ':'. For "x ? y : z" with index on '?', GetRightOperand stops before
	/// the colon and returns " y ", and the next non-space character after that text is ':'. An
	/// empty operand, or one that runs to the end of the line, gives false.
	/// </summary>
	internal static bool IsFollowedByColon(string line, int index)
	{
		string unaryOpExp = GetRightOperand(line, index, OperatorPrecedence.LogicalOrHigher);
		if (unaryOpExp.Length > 0)
		{
			// The operand text is found again by searching after index, so start is the first
			// occurrence of that text to the right of the operator.
			int start = TextUtil.IndexOfText(line, unaryOpExp, index + 1);
			int end = start + unaryOpExp.Length;
			if (end < line.Length)
				if (LineUtil.NextNonWhitespaceChar(line, end) == ':')
					return true;
		}
		return false;
	}

	/// <summary>
	/// Splits a line of the form "condition ? a : b". The first '?' outside literals is the pivot;
	/// its left operand at logical precedence must be where the trimmed line begins, so the
	/// condition has to start the line. The true part is the right operand of '?', which must be
	/// followed by ':', and the false part is the right operand of that colon. Starts are text
	/// positions found by searching after '?' and after ':'. On any failed step the outputs are -1
	/// and "" and the result is false.
	/// </summary>
	internal static bool GetTernaryParts(string line, out int trueStart, out string trueExpression, out int falseStart, out string falseExpression)
	{
		// With no '?' outside literals this is -1, and GetLeftOperand returns "" for an index at
		// or below zero, so the method falls through to false.
		int indexOfQuestion = LineUtil.IndexOfOutsideLiterals(line, '?', 0, false);
		string left = GetLeftOperand(line, indexOfQuestion, OperatorPrecedence.LogicalOrHigher).Trim();
		if (left.Length > 0 && TextUtil.StartsWithText(line.TrimStart(), left))
		{
			string right = GetRightOperand(line, indexOfQuestion, OperatorPrecedence.LogicalOrHigher).Trim();
			if (right.Length > 0)
			{
				int start = TextUtil.IndexOfText(line, right, indexOfQuestion + 1);
				int end = start + right.Length;
				if (end < line.Length)
				{
					if (LineUtil.NextNonWhitespaceChar(line, end) == ':')
					{
						// The colon is searched from end, where NextNonWhitespaceChar has already
						// confirmed that the next non-space character is ':', so this is that same
						// colon.
						int indexOfColon = line.IndexOf(':', end);
						string falseExp = GetRightOperand(line, indexOfColon, OperatorPrecedence.LogicalOrHigher).Trim();
						if (falseExp.Length > 0)
						{
							trueStart = start;
							trueExpression = right;
							falseStart = TextUtil.IndexOfText(line, falseExp, indexOfColon + 1);
							falseExpression = falseExp;

							return true;
						}
					}
				}
			}
		}
		trueStart = -1;
		trueExpression = "";
		falseStart = -1;
		falseExpression = "";

		return false;
	}

	/// <summary>Checks whether the empty block between start and end is the only argument in an argument list.</summary>
	internal static bool IsEmptyBlockSoleArgument(string line, int start, int end)
	{
		// Requires '(' immediately before start and ')' exactly at end, with no spaces inside. The
		// character before '(' then decides: true only when it is not an identifier character, ')'
		// or '>', so in "x = ({})" the '=' gives true while in "f({})" the 'f' gives false.
		if (start - 1 > 0 && line[start - 1] == '(' && end < line.Length && line[end] == ')')
		{
			if (start - 1 == 0)
				return true;

			char c = LineUtil.PreviousNonWhitespaceChar(line, start - 2);
			if (!IdentifierUtil.IsIdentifierChar(c) && c != ')' && c != '>') // Don't check for ']', that would be valid.
				return true;
		}
		return false;
	}

	/// <summary>Checks whether the empty block starting at start and ending before end is an argument
	/// or the right side of an assignment.</summary>
	internal static bool IsEmptyBlockArgument(string line, int start, int end)
	{
		// A block at position zero has nothing before it and is never an argument.
		if (start == 0)
			return false;

		char previous;
		// The nearest non-space character before the block decides which check applies; any other
		// character gives false.
		switch (previous = LineUtil.PreviousNonWhitespaceChar(line, start - 1))
		{
		case '(':
		case '[':
		case ',':
			// After '(', '[' or ',' the block counts as an argument only when the next non-space
			// character after it is ',', ')' or ']'; "f(a, {}, b)" gives true, while a block
			// ending the line gives false here.
			if (end < line.Length)
			{
				char next = LineUtil.NextNonWhitespaceChar(line, end);
				if (next == ',' || next == ')' || next == ']')
					return true;
			}
			break;

		case '=':
			// Return true for "C c = null;", but not "X==null", "X!=null",  X<=null", X>=null", "X === null" or
			// "int[] x = {null};"
			if (end >= line.Length)
			{
				// The last '=' before the block is the assignment sign; only the character before
				// it is examined, and an '=' at index 0 or 1 never qualifies because the test
				// needs indexOfEquals - 1 > 0.
				int indexOfEquals = line.LastIndexOf('=', start - 1);
				if (indexOfEquals - 1 > 0 && line[indexOfEquals - 1] != '=' && line[indexOfEquals - 1] != '!')
					return true;
			}
			break;
		}

		return false;
	}

	/// <summary>
	/// Rewrites comma-separated indexers into chained ones for every '[' found outside literals,
	/// such as "m[i, j]" into "m[i][j]". The contents are split with SplitOutsideNesting, so commas
	/// inside nested calls stay put: "m[x, f(y, z)]" becomes "m[x][f(y, z)]". The search resumes
	/// just after each '[' and therefore also visits the '[' characters the rewrite has inserted.
	/// </summary>
	internal static void SplitMultiDimensionalIndexers(ref string line)
	{
		int index = -1;

		while ((index = LineUtil.IndexOfOutsideLiterals(line, '[', index + 1, false)) > -1)
		{
			int close = BracketMatcher.FindClosingBracket(line, index, BracketType.Square);
			// The first comma anywhere after '[' is used; comparing it with close only confirms
			// that it lies inside this pair, even if it sits inside a nested bracket, and the
			// split result then decides whether anything changes.
			int indexOfComma = line.IndexOf(',', index);
			if (indexOfComma > index && indexOfComma < close)
			{
				string toReplace = BracketMatcher.GetBracketContents(line, index, close);
				string[] split = LineUtil.SplitOutsideNesting(toReplace, ',');
				if (split.Length > 1)
				{
					string piece = "";

					for (int j = 0; j < split.Length; j++)
					{
						if (j > 0)
							piece += "][";
						piece += split[j].Trim();
					}

					// Replaces only the text between the brackets, close - index - 1 characters
					// starting just after '[', so the outer brackets stay.
					LineUtil.ReplaceRange(ref line, index + 1, close - index - 1, piece);
				}
			}
		}
	}

	/// <summary>
	/// True when index is at the end of the statement (ignoring trailing ';' and spaces) or when
	/// the right operand from index, with automatic precedence, covers all of the remaining text.
	/// Worked case "x = a + b;" with index 2 on '=': plain '=' selects logical precedence, the
	/// operand is " a + b", its trimmed length 5 equals the length of "a + b" left after the '=',
	/// so the result is true. An index of -1 is rejected first.
	/// </summary>
	internal static bool IsRestOfStatement(string line, int index)
	{
		if (index == -1)
			return false;

		if (index == line.TrimEnd(';', ' ').Length)
			return true;

		if (GetRightOperand(line, index, OperatorPrecedence.None).Trim().Length == line.Substring(index + 1).TrimStart().TrimEnd(';', ' ').Length)
			return true;

		return false;
	}

	/// <summary>
	/// Returns the index of the '(' that opens a call to name at index, skipping an optional
	/// generic list whose text, brackets included, goes to typeArguments. For "Foo&lt;int&gt;(x)"
	/// with index 0, typeArguments is "&lt;int&gt;" and the result is 8. The result is -1 when name
	/// ends the line, the '&lt;' has no match, the match is the last character, or the next
	/// non-space character is not '('.
	/// </summary>
	internal static int GetMethodCallOpenParen(string line, int index, string name, out string typeArguments)
	{
		typeArguments = "";
		int position = index + name.Length;

		if (position < line.Length)
		{
			char c = LineUtil.NextNonWhitespaceChar(line, position);
			if (c == '<')
			{
				int open = line.IndexOf('<', position);
				int close = BracketMatcher.FindClosingAngle(line, open);
				if (close == -1)
					return -1;
				if (close == line.Length - 1)
					return -1;

				typeArguments = line.Substring(open, 1 + close - open);
				c = LineUtil.NextNonWhitespaceChar(line, close + 1);
			}

			if (c == '(')
			{
				// The '(' is searched from just after the name rather than from the closing angle.
				return line.IndexOf('(', position);
			}

			return -1;
		}

		return -1;
	}

	/// <summary>
	/// Rewrites each line in start..end, except lines whose code starts with "//", so that a
	/// trailing comment is rejoined as code, a space and "//" plus the comment text.
	/// SplitLineComment trims trailing spaces from the code and keeps the comment's leading space,
	/// so "x = 1;   // note" becomes "x = 1; // note". A line that splits to the code "ignore"
	/// loses its comment.
	/// </summary>
	private static void NormalizeTrailingComments(List<string> lines, int start, int end, string enumeratorName, bool option1, bool option2, bool option3, bool option4, ForEachLoop loop)
	{
		for (int j = start; j <= end; j++)
		{
			if (!TextUtil.StartsWithText(lines[j].TrimStart(), "//"))
			{
				string code = lines[j];
				string comment;
				SplitLineComment(ref code, out comment);
				if (comment.Length > 0 && code != "ignore")
					code = code + " //" + comment;
				lines[j] = code;
			}
		}
	}

	/// <summary>
	/// Splits a C-style type name into base name, type arguments and array suffix;
	/// "Dictionary&lt;string, int&gt;[]" gives "Dictionary", "&lt;string, int&gt;" and "[]". The
	/// array suffix runs from the '[' that matches the final ']' to the end of the text. When no
	/// bracket matches, the relevant part is left in the base name.
	/// </summary>
	internal static void SplitTypeName(string typeName, out string baseName, out string typeArguments, out string arraySuffix)
	{
		typeArguments = "";
		arraySuffix = "";

		string temp;
		if (typeName.Length > 0 && typeName[typeName.Length - 1] == ']')
		{
			int indexOfTemp = BracketMatcher.FindOpeningBracket(typeName, typeName.Length - 1, BracketType.Square);

			if (indexOfTemp > -1)
			{
				arraySuffix = typeName.Substring(indexOfTemp);
				temp = typeName.Substring(0, indexOfTemp).TrimEnd();
			}
			else
			{
				temp = typeName;
			}
		}
		else
		{
			temp = typeName;
		}
		int indexOfLastRightAngle = temp.LastIndexOf('>');
		// The last '>' opens the type-argument search only when it is not the '>' of a "->"
		// operator and not the first character.
		if (indexOfLastRightAngle > 0 && temp[indexOfLastRightAngle - 1] != '-')
		{
			int indexOfLeftMatch = BracketMatcher.FindOpeningBracket(temp, indexOfLastRightAngle, BracketType.Angle);
			if (indexOfLeftMatch > -1)
			{
				typeArguments = temp.Substring(indexOfLeftMatch);
				baseName = temp.Substring(0, indexOfLeftMatch).TrimEnd();
			}
			else
			{
				baseName = temp;
			}
		}
		else
		{
			baseName = temp;
		}
	}

	/// <summary>
	/// Splits a VB type name, where round brackets mark both type arguments and arrays. "List(Of
	/// Integer)" gives "List" and "(Of Integer)"; "Integer()" gives "Integer" and the array suffix
	/// "()". The bracket examined is the one that matches the final ')', and a name whose whole
	/// text is one bracket group is returned unchanged as the base name.
	/// </summary>
	internal static void SplitVbTypeName(string typeName, out string baseName, out string typeArguments, out string arraySuffix)
	{
		typeArguments = "";
		arraySuffix = "";
		typeName = typeName.Trim();

		if (typeName.Length > 0 && typeName[typeName.Length - 1] == ')')
		{
			int indexOfLeftRound = BracketMatcher.FindOpeningBracket(typeName, typeName.Length - 1, BracketType.Round);
			if (indexOfLeftRound > -1)
			{
				if (indexOfLeftRound == 0)
				{
					baseName = typeName;
					return;
				}

				baseName = typeName.Substring(0, indexOfLeftRound).TrimEnd();
				// Only a group starting with "(Of " counts as type arguments; any other group
				// falls to the array branch below.
				if (TextUtil.StartsWithText(typeName.Substring(indexOfLeftRound).TrimStart(), "(Of "))
				{
					int indexOfRightRound = BracketMatcher.FindClosingBracket(typeName, indexOfLeftRound, BracketType.Round);
					typeArguments = typeName.Substring(indexOfLeftRound, 1 + indexOfRightRound - indexOfLeftRound);
					if (indexOfRightRound < typeName.Length - 1)
					{
						if (LineUtil.NextNonWhitespaceChar(typeName, indexOfRightRound + 1) == '(')
						{
							arraySuffix = typeName.Substring(indexOfRightRound + 1).TrimStart();
						}
					}
				}
				else
				{
					baseName = typeName.Substring(0, indexOfLeftRound).TrimEnd();
					arraySuffix = typeName.Substring(indexOfLeftRound);
				}
			}
			else
			{
				baseName = typeName;
			}
		}
		else
		{
			baseName = typeName;
		}
	}

	/// <summary>
	/// Deletes the single space between an identifier character and a '(' found outside literals,
	/// turning "Foo (x)" into "Foo(x)", but keeps it after control keywords and, per language,
	/// after modifiers and query keywords. The loop condition "&gt; 1" means a '(' at index 0 or 1
	/// is never examined, because the test needs line[index - 2]. The keyword tests compare the
	/// whole trimmed text before the '(', so they match lines such as "if (x)" or "} while (x)".
	/// </summary>
	internal static void RemoveSpaceBeforeParenthesis(ref string line)
	{
		int index = -1;

		while ((index = LineUtil.IndexOfOutsideLiterals(line, '(', index + 1, false)) > 1)
		{
			if (line[index - 1] == ' ')
			{
				if (IdentifierUtil.IsLetter(line[index - 2]) || char.IsDigit(line[index - 2]) || line[index - 2] == '_')
				{
					// break in this outer switch skips the removal for the listed keywords, while
					// continue in the inner branches moves to the next '(' directly; a break from
					// the inner switch still reaches the removal below.
					string before = line.Substring(0, index).Trim();
					switch (before)
					{
					case "if":
					case "else if":
					case "while":
					case "for":
					case "switch":
					case "case":
					case "catch":
					case "return":
					case "throw":
						break;

					default:
						if (!TextUtil.EndsWithText(before, "while"))
						{
							if (CSharpSource.SourceCodeType == CodeLanguage.CSharpCode)
							{
								switch (before)
								{
								case "using":
								case "foreach":
								case "lock":
								case "fixed":
								case "yield":
								case "yield return":
								case "when":
								case "public":
								case "protected":
								case "private":
								case "internal":
								case "static":
								case "readonly":
								case "virtual":
								case "override":
								case "abstract":
								case "sealed":
									continue;

								default:
									if (TextUtil.EndsWithText(before, " in") || LineUtil.EndsWithText(before, " as", false, true) || LineUtil.EndsWithText(before, " is", false, true) || LineUtil.EndsWithText(before, " where", false, true) || LineUtil.EndsWithText(before, " select", false, true) || LineUtil.EndsWithText(before, " group", false, true) || LineUtil.EndsWithText(before, " by", false, true) || LineUtil.EndsWithText(before, " on", false, true) || LineUtil.EndsWithText(before, " equals", false, true))
									{
										continue;
									}

									break;
								}
							}
							else if (CSharpSource.SourceCodeType == CodeLanguage.CPlusCode)
							{
								if (before == "for each")
									continue;
								else if (TextUtil.EndsWithText(before, " in"))
									continue;

							}
							else if (CSharpSource.SourceCodeType == CodeLanguage.JavaCode && (before == "try" || LineUtil.EndsWithText(before, " instanceof", false, true)))
							{
								continue;
							}

							// Removing the space moves the '(' one place left, so index is stepped
							// back to keep the next search starting right after it.
							line = line.Remove(index - 1, 1);
							index--;
						}
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// When the text from start begins with name followed directly by '=', replaces those
	/// name.Length + 1 characters with "= ", op, a space, name and a space, then collapses a double
	/// space left after name where the original already had a space after '='. Returns false with
	/// the line unchanged when there is a space between name and '=' or the text does not begin
	/// with name.
	/// </summary>
	internal static bool ExpandCompoundAssignment(ref string line, string op, string name, int start)
	{
		if (TextUtil.StartsWithText(line.Substring(start).TrimStart(), name + "="))
		{
			int indexOfName = TextUtil.IndexOfText(line, name, start);
			LineUtil.ReplaceRange(ref line, indexOfName, name.Length + 1, "= " + op + " " + name + " ");

			LineUtil.ReplaceOutsideLiterals(ref line, " " + name + "  ", " " + name + " ", false, false, true);

			return true;
		}

		return false;
	}

	/// <summary>Returns the line as a comment.</summary>
	internal static string CommentOut(string line)
	{
		// Leading whitespace is dropped, so the commented line starts at the comment marker with
		// no indentation.
		return "//" + line.TrimStart();
	}

	/// <summary>
	/// Breaks a one-line nested brace initializer into one line per brace and element, inserting
	/// the pieces after index and leaving the line at index in place. Roughly, "a = { {1, 2}, {3,
	/// 4} };" becomes "a =", "{", "{1, 2},", "{3, 4}" and "};", with the inner rows indented
	/// through GetIndent. Lines containing "{}" or "{ }" anywhere are not touched, and the rest
	/// must hold "}}" or "} }". The trailing comment is appended to the last piece, and index ends
	/// on the last inserted line.
	/// </summary>
	private static bool SplitNestedBraces(string line, List<string> lines, ref int index, string comment)
	{
		bool isEmptyBlock = LineUtil.IndexOfOutsideLiterals(line, "{}", 0, false, true, false) > -1 || LineUtil.IndexOfOutsideLiterals(line, "{ }", 0, false, true, false) > -1;
		if (isEmptyBlock)
			return false;

		bool containsEmptyBlocks = LineUtil.IndexOfOutsideLiterals(line, '{', 0, false) > -1 && (LineUtil.IndexOfOutsideLiterals(line, "}}", 0, false, true, false) > -1 || LineUtil.IndexOfOutsideLiterals(line, "} }", 0, false, true, false) > -1);
		if (containsEmptyBlocks)
		{
			string orig = line;
			List<int> whereAdded = new List<int>();

			try
			{
				string baseIndent = LineUtil.GetLeadingWhitespace(line);
				int braceIndex = -1;
				int indent = 0;
				int previousLeftBrace = -1;
				// Every brace is visited in order, but one that is first on its (sub)line, or that
				// sits inside a literal or comment, is passed over.
				while ((braceIndex = line.IndexOfAny(new char[] {'{', '}'}, braceIndex + 1)) > -1)
				{
					if (line.Substring(0, braceIndex).TrimStart().Length != 0 && !(LineUtil.IsInsideLiteral(line, braceIndex) || LineUtil.IsInsideComment(line, braceIndex)))
					{
						if (line[braceIndex] == '{')
						{
							bool foundRightBrace = false;
							int j = braceIndex;
							while ((j = line.IndexOfAny(new char[] {'{', '}'}, j + 1)) > -1)
							{
								if (!(LineUtil.IsInsideLiteral(line, j) || LineUtil.IsInsideComment(line, j)))
								{
									foundRightBrace = line[j] == '}';
									break;
								}
							}

							string indent4X = LineUtil.GetIndent(indent);

							// A '{' whose next brace is '}' is an innermost group kept on one
							// line; the walk jumps to its '}' and, when a comma follows, starts a
							// new line after that comma.
							if (foundRightBrace)
							{
								braceIndex = j;
								previousLeftBrace = j;

								if (j + 1 < line.Length)
								{
									if (LineUtil.NextNonWhitespaceChar(line, j + 1) == ',')
									{
										int indexOfComma = line.IndexOf(',', j + 1);
										if (indexOfComma + 1 < line.Length)
											line = line.Substring(0, indexOfComma + 1) + LineUtil.NewLine + baseIndent + indent4X + line.Substring(indexOfComma + 1).TrimStart();
									}
								}
							}
							else
							{
								// A '{' followed by another '{' opens a nesting level: it goes on
								// its own line, and the text after it starts a new line one level
								// deeper.
								indent++;
								string indent4XPlus_1 = LineUtil.GetIndent(indent);
								line = line.Substring(0, braceIndex).TrimEnd() + LineUtil.NewLine + baseIndent + indent4X + "{" + LineUtil.NewLine + baseIndent + indent4XPlus_1 + line.Substring(braceIndex + 1).TrimStart();
								// Inserting newlines shifts every position, so braceIndex is found
								// again by searching for '{' after previousLeftBrace, which lands
								// on the brace just moved to its own line.
								braceIndex = LineUtil.IndexOfOutsideLiterals(line, '{', previousLeftBrace + 1, false);
							}
							previousLeftBrace = braceIndex;
						}
						else // '}'
						{
							// A '}' followed by ';', ')' or nothing closes the initializer: it
							// moves to a new line one level further out and the walk stops there.
							indent--;
							string indent4X;
							char nextChar = braceIndex + 1 < line.Length ? LineUtil.NextNonWhitespaceChar(line, braceIndex + 1) : '\0';
							if (nextChar == ';' || nextChar == ')' || nextChar == 0)
							{
								indent4X = LineUtil.GetIndent(indent - 1);
								line = line.Substring(0, braceIndex).TrimEnd() + LineUtil.NewLine + baseIndent + indent4X + line.Substring(braceIndex);
								break;
							}
							else
							{
								indent4X = LineUtil.GetIndent(indent);

								if (nextChar == ',')
								{
									int indexOfComma = line.IndexOf(',', braceIndex + 1);

									if (indexOfComma == line.Length - 1)
										line = line.Substring(0, braceIndex).TrimEnd() + LineUtil.NewLine + baseIndent + indent4X + "}" + ",";
									else
										line = line.Substring(0, braceIndex).TrimEnd() + LineUtil.NewLine + baseIndent + indent4X + "}," + LineUtil.NewLine + baseIndent + indent4X + line.Substring(indexOfComma + 1).TrimStart();
								} // end if the '}' is followed by a comma
								else if (braceIndex == line.Length - 1)
									line = line.Substring(0, braceIndex).TrimEnd() + LineUtil.NewLine + baseIndent + indent4X + "}";
								else
									line = line.Substring(0, braceIndex).TrimEnd() + LineUtil.NewLine + baseIndent + indent4X + "}" + LineUtil.NewLine + baseIndent + indent4X + line.Substring(braceIndex + 1).TrimStart();
							}
							// After rewriting, the walk resumes from the next '}' after
							// previousLeftBrace.
							braceIndex = LineUtil.IndexOfOutsideLiterals(line, '}', previousLeftBrace + 1, false);
						}
						previousLeftBrace = braceIndex;
					}
				}

				// A length change means at least one newline and indent went in; an unchanged line
				// is left alone and the method returns false.
				if (line.Length != orig.Length)
				{
					string[] split = LineUtil.SplitLines(line);

					for (int j = 0; j < split.Length; j++)
					{
						index++;
						if (j == split.Length - 1)
						{
							if (comment.Length > 0)
								lines.Insert(index, split[j] + " //" + comment);
							else
								lines.Insert(index, split[j]);
						}
						else
						{
							lines.Insert(index, split[j]);
						}
						whereAdded.Add(index);
					}
					return true;
				}
			}
			catch
			{
				// Any exception removes the lines recorded in whereAdded, in the order they were
				// added, and the method then returns false.
				if (whereAdded.Count > 0)
				{
					foreach (int j in whereAdded)
						lines.RemoveAt(j);
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Splits an initializer whose first element starts with "new " or "gcnew " into a header line,
	/// "{", one element per line and the closing text. For "var items = new List&lt;Foo&gt; { new
	/// Foo(1), new Foo(2) };" the inserted lines are "var items = new List&lt;Foo&gt;", "{", "new
	/// Foo(1),", "new Foo(2)" and "};", elements indented one level. Lines go in after index
	/// without removing the line at index, and index ends on the last one. Other lines go to
	/// SplitNestedBraces.
	/// </summary>
	internal static bool SplitInitializerLine(string line, List<string> lines, ref int index, string comment)
	{
		int indexOfFirstLeftCurly = LineUtil.IndexOfOutsideLiterals(line, '{', 0, false);
		if (indexOfFirstLeftCurly > -1)
		{
			int indexOfFirstRightCurly = BracketMatcher.FindClosingBracket(line, indexOfFirstLeftCurly, BracketType.Curly);
			if (indexOfFirstRightCurly > -1)
			{
				string inner = BracketMatcher.GetBracketContents(line, indexOfFirstLeftCurly, BracketType.Curly).Trim();
				string[] split = LineUtil.SplitOutsideNesting(inner, ',');
				if (split.Length > 1)
				{
					// Only the first element is tested, and a single-element list is never split
					// here.
					if (TextUtil.StartsWithText(split[0].TrimStart(), KeywordText.New + " ") || TextUtil.StartsWithText(split[0].TrimStart(), KeywordText.Gcnew + " "))
					{
						string comma = "";

						// The closing text keeps the '}' itself and everything after it.
						string rest = line.Substring(indexOfFirstRightCurly).TrimStart();

						index++;
						lines.Insert(index, line.Substring(0, indexOfFirstLeftCurly).TrimEnd());

						string indent = LineUtil.GetLeadingWhitespace(line);

						index++;
						lines.Insert(index, indent + "{");

						for (int j = 0; j < split.Length; j++)
						{
							index++;

							if (j < split.Length - 1)
								lines.Insert(index, indent + CommonUtilities.Indentation + split[j].Trim() + "," + comma);
							else
								lines.Insert(index, indent + CommonUtilities.Indentation + split[j].Trim() + comma);
						}

						index++;
						lines.Insert(index, indent + rest);
						return true;
					}
				}
			}
		}

		return SplitNestedBraces(line, lines, ref index, comment);
	}

	internal static bool FindLine(List<string> lines, string text, int start, int maxLines, bool exactMatch, bool startsWith, out int foundIndex)
	{
		int j = 0;
		for (int k = start; k < lines.Count; k++)
		{
			string temp = lines[k].Trim();

			j++;
			if (j > maxLines)
				break;

			if (temp.Length != 0 && !TextUtil.StartsWithText(temp, CSharpSource.LineCommentPrefix))
			{
				if (!startsWith)
				{
					// The trailing comment is removed only when startsWith is false, so a prefix
					// test sees the comment too.
					string comment;
					SplitLineComment(ref temp, out comment);
				}

				if (CSharpSource.SourceCodeType == CodeLanguage.CSharpCode || CSharpSource.SourceCodeType == CodeLanguage.CPlusCode)
				{
					if (exactMatch || startsWith)
					{
						// In C# and C++ a leading bracket group, such as an attribute, is cut off
						// before an exact or prefix match unless text itself starts with '['; a
						// line holding nothing but that group is skipped.
						if (TextUtil.StartsWithChar(temp, '[') && !TextUtil.StartsWithChar(text, '['))
						{
							int open = temp.IndexOf('[');
							int close = BracketMatcher.FindClosingBracket(temp, open, BracketType.Square);
							if (close > -1)
							{
								if (close == temp.Length - 1)
								{
									temp = "";
									continue;
								}
								temp = temp.Substring(close + 1);
							}
						}
					}
				}

				if (exactMatch)
				{
					if (temp.Length == text.Length && temp == text)
					{
						foundIndex = k;
						return true;
					}
				}
				else if (startsWith)
				{
					if (LineUtil.StartsWithText(temp, text, false, CSharpSource.SourceCodeType != CodeLanguage.VBCode))
					{
						foundIndex = k;
						return true;
					}
				}
				else if (LineUtil.IndexOfOutsideLiterals(temp, text, 0, false, CSharpSource.SourceCodeType != CodeLanguage.VBCode, false) != -1)
				{
					foundIndex = k;
					return true;
				}
			}
		}

		foundIndex = -1;
		return false;
	}

	/// <summary>
	/// Normalizes spacing around '=' after name. The first three replacements give "name = " for
	/// "name=" and "name =", but they also split "==" and "=&gt;", so the next two repair those;
	/// the last two space "==". Trace "x==1" with name "x": "x = =1", then "x ==1", then "x == 1".
	/// Nothing happens unless the line holds '=' and name occurs outside literals.
	/// </summary>
	internal static void SpaceAroundEquals(ref string line, string name)
	{
		if (line.IndexOf('=') > -1)
		{
			if (LineUtil.IndexOfOutsideLiterals(line, name, 0, false, true, false) > -1)
			{
				LineUtil.ReplaceOutsideLiterals(ref line, name + " =", name + " = ", true, false, true);
				LineUtil.ReplaceOutsideLiterals(ref line, name + "=", name + " = ", true, false, true);
				LineUtil.ReplaceOutsideLiterals(ref line, name + " =  ", name + " = ", true, false, true);
				LineUtil.ReplaceOutsideLiterals(ref line, name + " = =", name + " ==", true, false, true);
				LineUtil.ReplaceOutsideLiterals(ref line, name + " = >", name + " =>", true, false, true);
				LineUtil.ReplaceOutsideLiterals(ref line, name + " ==", name + " == ", true, false, true);
				LineUtil.ReplaceOutsideLiterals(ref line, name + " ==  ", name + " == ", true, false, true);
			}
		}
	}

	/// <summary>
	/// Reverse of SpaceAroundEquals for a single '=': "a = b" with name "a" becomes "a=b" after the
	/// three replacements.
	/// </summary>
	internal static void RemoveSpaceAroundEquals(ref string line, string name)
	{
		if (line.IndexOf('=') > -1)
		{
			if (LineUtil.IndexOfOutsideLiterals(line, name, 0, false, true, false) > -1)
			{
				LineUtil.ReplaceOutsideLiterals(ref line, name + " = ", name + "=", true, false, true);
				LineUtil.ReplaceOutsideLiterals(ref line, name + " =", name + "=", true, false, true);
				LineUtil.ReplaceOutsideLiterals(ref line, name + "= ", name + "=", true, false, true);
			}
		}
	}

	/// <summary>
	/// Drops the braces around a single-statement body of if, else, for, while or do (and C#
	/// foreach) by turning the "{" and "}" lines into "ignore". Nothing changes when the block is
	/// empty, when comments sit between "{" and the statement while PreserveComments is on, when
	/// that single line is a local declaration, or when fewer lines follow than the checks need.
	/// </summary>
	internal static void RemoveSingleStatementBraces(string line, List<string> lines, int index)
	{
		// The header must not be the last line; the brace and statement lines are looked up after
		// it.
		if (index + 1 == lines.Count)
			return;

		string trimmed = line.Trim();
		bool doWhile = LineUtil.StartsWithText(trimmed, "do", false, true);
		if (doWhile || LineUtil.StartsWithText(trimmed, "if", false, true) || LineUtil.StartsWithText(trimmed, "else", false, true) || LineUtil.StartsWithText(trimmed, "for", false, true) || LineUtil.StartsWithText(trimmed, "while", false, true) || (CSharpSource.SourceCodeType == CodeLanguage.CSharpCode && LineUtil.StartsWithText(trimmed, "foreach", false, true)))
		{
			int next = NextCodeLine(lines, index + 1);

			if (next > -1 && next + 1 < lines.Count)
			{
				if (TextUtil.StartsWithChar(lines[next].TrimStart(), '{'))
				{
					int openCount = next;

					next = NextCodeLine(lines, next + 1);
					if (next > -1 && next + 1 < lines.Count)
					{
						if (TextUtil.StartsWithChar(lines[next].TrimStart(), '}')) // If the block is empty.
							return;

						if (Options.PreserveComments)
						{
							if (next > openCount + 1)
							{
								for (int between = openCount + 1; between < next; between++)
								{
									if (TextUtil.StartsWithText(lines[between].TrimStart(), "//"))
										return;
								}
							}
						}

						int closeCount = next;

						next = NextCodeLine(lines, next + 1);
						if (next > -1 && TextUtil.StartsWithChar(lines[next].TrimStart(), '}'))
						{
							bool endsWithSemicolon;
							bool ignore;
							// A declaration cannot stand alone as an unbraced body, so such a
							// block keeps its braces.
							if (IsLocalDeclaration(lines[closeCount], out endsWithSemicolon, out ignore))
								return;

							if (doWhile)
							{
								// Holds the position of the while keyword in the closing line, not
								// of a semicolon.
								int indexOfSemicolon = LineUtil.IndexOfUnqualified(lines[next], KeywordText.While, 0, false, true, false);
								if (indexOfSemicolon == -1)
									return;

								// For do-while the line "} while (c);" keeps its indentation and
								// everything from "while" on, so only the brace goes.
								lines[next] = LineUtil.GetLeadingWhitespace(lines[next]) + lines[next].Substring(indexOfSemicolon);
							}
							else
							{
								// For the other headers the whole closing line is marked; the "{"
								// line is marked in both cases.
								lines[next] = "ignore";
							}
							lines[openCount] = "ignore"; // "{"
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns the last member name in an access chain: "::" is read as '.', a trailing argument
	/// list or type-argument list is dropped, and the text after the last '.' is returned.
	/// "ns::Foo.Bar(x)" gives "Bar" and "a.b&lt;int&gt;" gives "b"; with no '.' the trimmed
	/// expression comes back whole.
	/// </summary>
	internal static string GetLastMemberName(string expression)
	{
		expression = expression.Replace("::", ".");

		int close;

		if (TextUtil.EndsWithChar(expression, ')'))
		{
			close = BracketMatcher.FindOpeningBracket(expression, expression.Length - 1, BracketType.Round);
			if (close > -1)
				expression = expression.Substring(0, close).TrimEnd();
		}
		else if (TextUtil.EndsWithChar(expression, '>'))
		{
			int temp;
			if ((temp = BracketMatcher.FindOpeningBracket(expression, expression.Length - 1, BracketType.Angle)) > -1)
				expression = expression.Substring(0, temp).TrimEnd();
		}

		int last = expression.LastIndexOf('.');

		if (last > -1)
			return expression.Substring(last + 1);

		return expression;
	}

	/// <summary>
	/// True when, after at most one leading '(', the expression begins with an identifier followed
	/// by a single '='. "x = 1" and "(y=2" give true; "x == 1" gives false, and "x += 1" gives
	/// false because '+' follows the identifier.
	/// </summary>
	internal static bool IsAssignment(string expression)
	{
		if (expression.Length > 0 && expression[0] == '(')
			expression = expression.Substring(1).TrimStart();

		string identCheck = IdentifierUtil.GetLeadingIdentifier(expression);
		if (IdentifierUtil.IsIdentifier(identCheck))
		{
			int indexOfName = TextUtil.IndexOfText(expression, identCheck);
			int start = indexOfName + identCheck.Length;
			if (TextUtil.StartsWithChar(expression.Substring(start).TrimStart(), '='))
			{
				int assign = expression.IndexOf('=', start);
				// An '=' at the very end counts as assignment; otherwise the next character must
				// not be another '='.
				if (assign + 1 >= expression.Length || expression[assign + 1] != '=')
					return true;
			}
		}
		return false;
	}

	internal static int IndexOfLineComment(string line)
	{
		int indexOfChar = -1;
		while ((indexOfChar = TextUtil.IndexOfText(line, CSharpSource.LineCommentPrefix, indexOfChar + 1)) > -1)
		{
			if (!LineUtil.IsInsideLiteral(line, indexOfChar))
				break;
		}

		return indexOfChar;
	}

	/// <summary>
	/// Splits a line at its comment: comment gets the text after the prefix with trailing
	/// whitespace trimmed but its leading space kept, and line keeps the code with trailing spaces
	/// trimmed. With no prefix outside literals both stay as they were, except that comment is "".
	/// </summary>
	internal static void SplitLineComment(ref string line, out string comment)
	{
		comment = "";

		if (TextUtil.IndexOfText(line, CSharpSource.LineCommentPrefix) == -1)
			return;

		// A C++ line that is wholly a comment is left intact with an empty comment.
		if (CSharpSource.SourceCodeType == CodeLanguage.CPlusCode && TextUtil.StartsWithText(line.TrimStart(), CSharpSource.LineCommentPrefix))
			return;

		int indexOfChar = IndexOfLineComment(line);

		if (indexOfChar > -1)
		{
			comment = line.Substring(indexOfChar + CSharpSource.LineCommentPrefix.Length).TrimEnd();
			line = line.Substring(0, indexOfChar).TrimEnd(' ');
		}
	}

	/// <summary>
	/// Marks the run of comment lines directly above index as "ignore", walking upward and stopping
	/// at the first line that does not start with "//", blank lines included.
	/// </summary>
	internal static void IgnorePrecedingComments(List<string> lines, int index)
	{
		for (int j = index - 1; j > -1; j--)
		{
			if (!TextUtil.StartsWithText(lines[j].TrimStart(), "//"))
				break;

			lines[j] = "ignore";
		}
	}

	// Checks whether an #else or #elif directive follows at the same nesting level.
	internal static bool HasElseDirective(List<string> lines, int start)
	{
		// Scans from start, counting nested #if levels; true at the first #else or #elif at level
		// zero, false at the #endif closing the current level or at the end of the list.
		// lines[start] is included, so a #if there counts as nested. Trace: "x", "#if B", "#else",
		// "#endif", "#else" from 0 gives true at the last line, the inner #else being at level
		// one.
		int openCount = 0;
		int j = start;
		if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
		{
			string line;
			while (j < lines.Count)
			{
				line = lines[j].Trim();

				if (TextUtil.StartsWithChar(line, '#'))
				{
					if (TextUtil.StartsWithText(line, "#If") || TextUtil.StartsWithText(line, "#if"))
					{
						openCount++;
					}
					else if (TextUtil.StartsWithText(line, "#End If") || TextUtil.StartsWithText(line, "#endif"))
					{
						if (openCount == 0)
							return false;
						openCount--;
					}
					else if (openCount == 0)
					{
						if (TextUtil.StartsWithText(line, "#Else") || TextUtil.StartsWithText(line, "#else") || TextUtil.StartsWithText(line, "#elif"))
							return true;
					}
				}

				j++;
			}
		}
		else
		{
			string line;
			while (j < lines.Count)
			{
				// Outside VB all whitespace is removed first, so "# else" and "#else" match alike;
				// VB lines are only trimmed and both capitalizations are tested instead.
				line = TextUtil.RemoveWhitespace(lines[j]);

				if (TextUtil.StartsWithChar(line, '#'))
				{
					if (TextUtil.StartsWithText(line, "#if"))
					{
						openCount++;
					}
					else if (TextUtil.StartsWithText(line, "#endif"))
					{
						if (openCount == 0)
							return false;
						openCount--;
					}
					else if (openCount == 0)
					{
						if (TextUtil.StartsWithText(line, "#else") || TextUtil.StartsWithText(line, "#elif"))
							return true;
					}
				}

				j++;
			}
		}

		return false;
	}

	// Finds the next #else or #elif directive at the same nesting level.
	internal static bool HasElseDirective(List<string> lines, int start, out int elseLine, out int elifLine)
	{
		// Same scan as the overload above, but reports which directive was found: elseLine or
		// elifLine gets its index and the other stays -1; both stay -1 when the result is false.
		elseLine = -1;
		elifLine = -1;

		int openCount = 0;
		int j = start;
		if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
		{
			string line;
			while (j < lines.Count)
			{
				line = lines[j].Trim();

				if (TextUtil.StartsWithChar(line, '#'))
				{
					if (TextUtil.StartsWithText(line, "#If") || TextUtil.StartsWithText(line, "#if"))
					{
						openCount++;
					}
					else if (TextUtil.StartsWithText(line, "#End If") || TextUtil.StartsWithText(line, "#endif"))
					{
						if (openCount == 0)
							return false;
						openCount--;
					}
					else if (openCount == 0)
					{
						if (TextUtil.StartsWithText(line, "#Else") || TextUtil.StartsWithText(line, "#else"))
						{
							elseLine = j;
							return true;
						}

						if (TextUtil.StartsWithText(line, "#elif"))
						{
							elifLine = j;
							return true;
						}
					}
				}

				j++;
			}
		}
		else
		{
			string line;
			while (j < lines.Count)
			{
				line = TextUtil.RemoveWhitespace(lines[j]);

				if (TextUtil.StartsWithChar(line, '#'))
				{
					if (TextUtil.StartsWithText(line, "#if"))
					{
						openCount++;
					}
					else if (TextUtil.StartsWithText(line, "#endif"))
					{
						if (openCount == 0)
							return false;
						openCount--;
					}
					else if (openCount == 0)
					{
						if (TextUtil.StartsWithText(line, "#else"))
						{
							elseLine = j;
							return true;
						}

						if (TextUtil.StartsWithText(line, "#elif"))
						{
							elifLine = j;
							return true;
						}
					}
				}

				j++;
			}
		}

		return false;
	}

	/// <summary>Checks for the first line that isn't empty, isn't a comment, and isn't ignored.</summary>
	internal static int NextCodeLine(List<string> lines, int start)
	{
		// lines[j] is compared with "ignore" untrimmed, so only an exact marker line counts as
		// removed; start at or past the end returns -1.
		for (int j = start; j < lines.Count; j++)
		{
			if (lines[j].Trim().Length > 0 && !TextUtil.StartsWithText(lines[j].TrimStart(), CSharpSource.LineCommentPrefix) && lines[j] != "ignore")
				return j;
		}

		return -1;
	}

	/// <summary>Checks for the first line that isn't empty, or ignored.</summary>
	internal static int NextNonEmptyLine(List<string> lines, int start)
	{
		// Unlike NextCodeLine, comment lines are returned here.
		for (int j = start; j < lines.Count; j++)
		{
			if (lines[j].Trim().Length > 0 && lines[j] != "ignore")
				return j;
		}

		return -1;
	}

	/// <summary>
	/// Same walk as NextActiveCodeLine, but lines starting with "&lt;%" or "%&gt;" are also passed
	/// over.
	/// </summary>
	internal static int NextActiveCodeLineOutsideTags(List<string> lines, int start)
	{
		for (int j = start; j < lines.Count; j++)
		{
			string temp = lines[j].Trim();
			if (temp.Length > 0 && !TextUtil.StartsWithText(temp, CSharpSource.LineCommentPrefix) && lines[j] != "ignore" && !TextUtil.StartsWithText(temp, "%>") && !TextUtil.StartsWithText(temp, "<%"))
			{
				// A directive is never returned; #if, #endif and other directives are simply
				// passed, while #else or #elif triggers the skip below.
				if (temp[0] != '#')
				{
					return j;
				}
				else if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
				{
					if (TextUtil.StartsWithText(temp, "#Else") || TextUtil.StartsWithText(temp, "#else") || TextUtil.StartsWithText(temp, "#elif"))
					{
						// From #else or #elif the walk skips to the matching #endif, counting
						// nested #if levels, and the for-loop's increment then moves past it.
						int openCount = 0;

						while (j + 1 < lines.Count)
						{
							j++;
							if (TextUtil.StartsWithText(lines[j].TrimStart(), "#If") || TextUtil.StartsWithText(lines[j].TrimStart(), "#if"))
							{
								openCount++;
							}
							if (TextUtil.StartsWithText(lines[j].TrimStart(), "#End If") || TextUtil.StartsWithText(lines[j].TrimStart(), "#endif"))
							{
								if (openCount == 0)
									break;
								openCount--;
							}
						}
					}
				}
				else
				{
					if (TextUtil.StartsWithText(TextUtil.RemoveWhitespace(temp), "#else") || TextUtil.StartsWithText(TextUtil.RemoveWhitespace(temp), "#elif"))
					{
						int openCount = 0;

						while (j + 1 < lines.Count)
						{
							j++;
							if (TextUtil.StartsWithText(TextUtil.RemoveWhitespace(lines[j]), "#if"))
							{
								openCount++;
							}
							else if (TextUtil.StartsWithText(TextUtil.RemoveWhitespace(lines[j]), "#endif"))
							{
								if (openCount == 0)
									break;
								openCount--;
							}
						}
					}
				}
			}
		}

		return -1;
	}

	/// <summary>
	/// Returns the next code line that would run if the first branch of every conditional were
	/// taken: blank, comment and "ignore" lines are passed, and an #else or #elif branch is skipped
	/// through its matching #endif. For "#if A", "x", "#else", "y", "#endif", "z", start 0 returns
	/// the "x" line and start 2 returns the "z" line.
	/// </summary>
	internal static int NextActiveCodeLine(List<string> lines, int start)
	{
		for (int j = start; j < lines.Count; j++)
		{
			string temp = lines[j].Trim();

			if (temp.Length > 0 && !TextUtil.StartsWithText(temp, CSharpSource.LineCommentPrefix) && lines[j] != "ignore")
			{
				if (temp[0] != '#')
				{
					return j;
				}
				else if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
				{
					if (TextUtil.StartsWithText(temp, "#Else") || TextUtil.StartsWithText(temp, "#else") || TextUtil.StartsWithText(temp, "#elif"))
					{
						int openCount = 0;

						while (j + 1 < lines.Count)
						{
							j++;
							if (TextUtil.StartsWithText(lines[j].TrimStart(), "#If") || TextUtil.StartsWithText(lines[j].TrimStart(), "#if"))
							{
								openCount++;
							}
							if (TextUtil.StartsWithText(lines[j].TrimStart(), "#End If") || TextUtil.StartsWithText(lines[j].TrimStart(), "#endif"))
							{
								if (openCount == 0)
									break;
								openCount--;
							}
						}
					}
				}
				else
				{
					if (TextUtil.StartsWithText(TextUtil.RemoveWhitespace(temp), "#else") || TextUtil.StartsWithText(TextUtil.RemoveWhitespace(temp), "#elif"))
					{
						int openCount = 0;

						while (j + 1 < lines.Count)
						{
							j++;
							if (TextUtil.StartsWithText(TextUtil.RemoveWhitespace(lines[j]), "#if"))
							{
								openCount++;
							}
							else if (TextUtil.StartsWithText(TextUtil.RemoveWhitespace(lines[j]), "#endif"))
							{
								if (openCount == 0)
									break;
								openCount--;
							}
						}
					}
				}
			}
		}

		return -1;
	}

	internal static int PreviousCodeLine(List<string> lines, int start)
	{
		for (int j = start; j > -1; j--)
		{
			string temp = lines[j].Trim();
			if (temp.Length > 0 && !TextUtil.StartsWithText(temp, CSharpSource.LineCommentPrefix) && lines[j] != "ignore")
			{
				if (CSharpSource.SourceCodeType != CodeLanguage.VBCode && TextUtil.EndsWithText(temp, "*/")) // For now, we'll stop at the end of block comments.
					return -1;
				return j;
			}
		}

		return -1;
	}

	/// <summary>
	/// Like PreviousCodeLine, but lines starting with '#' are passed; it does not skip over whole
	/// conditional branches the way NextActiveCodeLine does.
	/// </summary>
	internal static int PreviousNonDirectiveCodeLine(List<string> lines, int start)
	{
		for (int j = start; j > -1; j--)
		{
			string temp = lines[j].Trim();
			if (temp.Length > 0 && !TextUtil.StartsWithText(temp, CSharpSource.LineCommentPrefix) && lines[j] != "ignore")
			{
				if (CSharpSource.SourceCodeType != CodeLanguage.VBCode && TextUtil.EndsWithText(temp, "*/")) // For now, we'll stop at the end of block comments.
					return -1;

				if (temp[0] != '#')
					return j;
			}
		}

		return -1;
	}

	/// <summary>
	/// Wraps the expression starting at start in parentheses when the group opened at openParen is
	/// directly followed by '.', so a member access applies to the whole expression. For "new
	/// Foo(1).Bar()" with start 0 and openParen 7, the line becomes "(new Foo(1)).Bar()", wrapStart
	/// 0, wrapEnd 11, and start and openParen move up by one for the inserted '('. Returns false
	/// when the group is unmatched, ends the line, or no '.' follows.
	/// </summary>
	internal static bool ParenthesizeMemberAccess(ref string line, ref int start, ref int openParen, out int wrapStart, out int wrapEnd)
	{
		wrapStart = -1;
		wrapEnd = -1;
		int closeRound = BracketMatcher.FindClosingBracket(line, openParen, BracketType.Round);
		if (closeRound == -1 || closeRound == line.Length - 1)
			return false;

		// When the expression already sits right after '(', existing parentheses followed by '.'
		// are reported as the wrap without changing the line; otherwise new parentheses are
		// inserted inside them.
		if (start > 0 && LineUtil.PreviousNonWhitespaceChar(line, start - 1) == '(')
		{
			if (LineUtil.NextNonWhitespaceChar(line, closeRound + 1) == ')')
			{
				int end = line.IndexOf(')', closeRound + 1);
				if (end < line.Length - 1 && line[end + 1] == '.')
				{
					wrapStart = line.LastIndexOf('(', start - 1);
					wrapEnd = end;
					return true;
				}
				else
					return false;
			}
			else if (line[closeRound + 1] == '.')
			{
				// The ')' is inserted at closeRound, before the existing ')', which gives the same
				// text as inserting after it; the '(' at start is inserted second so closeRound is
				// still valid for the first insertion.
				line = line.Insert(closeRound, ")");
				line = line.Insert(start, "(");
				wrapStart = line.LastIndexOf('(', start - 1);
				wrapEnd = closeRound + 2;
				start++;
				openParen++;
				return true;
			}
			return false;
		}
		else
		{
			if (line[closeRound + 1] == '.')
			{
				line = line.Insert(closeRound, ")");
				line = line.Insert(start, "(");
				wrapStart = start;
				wrapEnd = closeRound + 2;
				start++;
				openParen++;
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// When the line ends with "{}" or "{};" (whitespace ignored) and indentSize is above 1,
	/// replaces everything from the last '{' with indentSize opening and indentSize closing braces,
	/// keeping a ';'. With indentSize 2, "x = {};" becomes "x = {{}};".
	/// </summary>
	internal static void ExpandEmptyBraces(ref string line, int indentSize)
	{
		if (indentSize > 1)
		{
			bool end = TextUtil.EndsWithChar(line.TrimEnd(), ';');

			if (TextUtil.EndsWithText(TextUtil.RemoveWhitespace(line), "{}" + (end ? ";" : "")))
			{
				int lastOpen = line.LastIndexOf('{');
				line = line.Substring(0, lastOpen) + LineUtil.Repeat(indentSize, "{") + LineUtil.Repeat(indentSize, "}") + (end ? ";" : "");
			}
		}
	}

	internal static bool ContainsOperator(string expression)
	{
		// StripLiterals works on this method's own copy of the parameter, so the caller's string
		// is unchanged and operator characters inside literals are not counted.
		CodeCleaner.StripLiterals(ref expression);
		if (expression.Trim().IndexOfAny(operatorChars) > -1)
			return true;

		return false;
	}

	/// <summary>
	/// Removes spaces after a leading '#' one pass at a time until the trimmed line no longer
	/// starts with "# ", so "#   if" needs three passes to become "#if".
	/// </summary>
	internal static string RemoveSpaceAfterHash(string line)
	{
		while (TextUtil.StartsWithText(line.TrimStart(), "# "))
		{
			LineUtil.ReplaceOutsideLiterals(ref line, "# ", "#", false, false, true);
		}

		return line;
	}

	/// <summary>
	/// Maps a key built from the line text, the index and the numeric precedence value to the
	/// operand GetLeftOperand returned; entries stay until ClearCache is called.
	/// </summary>
	private static Dictionary<string, string> leftOperandCache = new Dictionary<string, string>();

	/// <summary>
	/// Empties the cache; results for the same line text, index and precedence are otherwise
	/// reused.
	/// </summary>
	internal static void ClearCache()
	{
		leftOperandCache.Clear();
	}

	/// <summary>
	/// Returns the text of the operand that ends just before index, from its first character up to
	/// index, trailing spaces included. The walk goes left over identifiers, numbers, literals,
	/// bracket groups, "::", "-&gt;", '.' and generic arguments, and crosses an operator only when
	/// SkipOperatorBackward finds one at the given precedence or tighter. Trace "a * b + c" with
	/// index 6: '+' selects additive precedence, the walk crosses '*' and returns "a * b ". The
	/// result is "" when index is at or below zero or the preceding character cannot end an
	/// operand.
	/// </summary>
	internal static string GetLeftOperand(string line, int index, OperatorPrecedence precedence = OperatorPrecedence.None)
	{
		if (index <= 0)
		{
			return "";
		}

		// The key uses the precedence as passed, before automatic detection, and the cache is
		// checked before any work; TryGetValue also keeps the later Add from meeting an existing
		// key.
		string identifier = line + index + (int)precedence;
		string temporaryStringVariable;
		if (leftOperandCache.TryGetValue(identifier, out temporaryStringVariable))
		{
			return temporaryStringVariable;
		}

		// With no precedence given, the operator at index picks one: "*", "/" and "%"
		// multiplicative, a lone '+' or '-' additive, "&&" and "||" logical, a single '&', '|' or
		// '^' bitwise, "==" and "!=" equality, a lone '=' logical, "<<" and ">>" shifts, and '<'
		// or '>' relational. An index past the end selects unary, while "->" and any unlisted
		// character leave None, so only one primary operand is taken.
		if (precedence == OperatorPrecedence.None)
		{
			if (index >= line.Length)
				precedence = OperatorPrecedence.UnaryOps;
			else if (line[index] == '*' || line[index] == '/' || line[index] == '%')
				precedence = OperatorPrecedence.MultiplicativeOrHigher;
			else if (line[index] == '+' && (index + 1 >= line.Length || line[index + 1] != '+'))
				precedence = OperatorPrecedence.AdditiveOrHigher;
			else if (line[index] == '-' && index + 1 < line.Length && line[index + 1] == '>')
				precedence = OperatorPrecedence.None;
			else if (line[index] == '-' && (index + 1 >= line.Length || line[index + 1] != '-'))
				precedence = OperatorPrecedence.AdditiveOrHigher;
			else if (line[index] == '&' && index + 1 < line.Length)
			{
				if (line[index + 1] == '&')
					precedence = OperatorPrecedence.LogicalOrHigher;
				else
					precedence = OperatorPrecedence.BitwiseOrHigher;
			}
			else if (line[index] == '|' && index + 1 < line.Length)
			{
				if (line[index + 1] == '|')
					precedence = OperatorPrecedence.LogicalOrHigher;
				else
					precedence = OperatorPrecedence.BitwiseOrHigher;
			}
			else if (line[index] == '^' && (index + 1 >= line.Length || line[index + 1] != '^'))
				precedence = OperatorPrecedence.BitwiseOrHigher;
			else if (line[index] == '=' && index + 1 < line.Length)
			{
				if (line[index + 1] == '=')
					precedence = OperatorPrecedence.EqualityOrHigher;
				else
					precedence = OperatorPrecedence.LogicalOrHigher;
			}
			else if (line[index] == '!' && index + 1 < line.Length && line[index + 1] == '=')
				precedence = OperatorPrecedence.EqualityOrHigher;
			else if (line[index] == '<' && index + 1 < line.Length)
			{
				if (line[index + 1] == '<')
					precedence = OperatorPrecedence.BitShiftsOrHigher;
				else
					precedence = OperatorPrecedence.RelationalOrHigher;
			}
			else if (line[index] == '>' && index + 1 < line.Length)
			{
				if (line[index + 1] == '>')
					precedence = OperatorPrecedence.BitShiftsOrHigher;
				else
					precedence = OperatorPrecedence.RelationalOrHigher;
			}
		}

		// The nearest non-space character before index must be able to end an operand: a closing
		// bracket, a quote, '>', a letter, a digit or '_'; anything else returns "" at once.
		char c = LineUtil.PreviousNonWhitespaceChar(line, index - 1);

		switch (c)
		{
		case ')':
		case ']':
		case '}':
		case '"':
		case '\'':
		case '>':
			break;

		default:
			if (char.IsDigit(c) || IdentifierUtil.IsLetter(c) || c == '_')
				break;

			return "";
		}

		bool alphaCharStarted = false;
		int i = index;
		int lastIndex = -1;
		char previousChar = '\0';
		do
		{
			// Finds the character just read by PreviousNonWhitespaceChar so i points at it.
			i = line.LastIndexOf(c, i - 1);

			if (c == ')')
			{
				i = BracketMatcher.FindOpeningBracket(line, i, BracketType.Round);
				if (i == -1)
					break;

				previousChar = '(';

				// A bracket group may be preceded by an allowed operator; when the operator is
				// found, the walk goes on past it, and i below zero means the operand reaches the
				// line start.
				if (SkipOperatorBackward(line, precedence, false, ref i))
				{
					if (i < 0)
					{
						lastIndex = 0;
						break;
					}
					else
						previousChar = line[i];
				}
			}
			else if (c == ']')
			{
				i = BracketMatcher.FindOpeningBracket(line, i, BracketType.Square);
				if (i == -1)
					break;

				previousChar = '[';
			}
			else if (c == '}')
			{
				i = BracketMatcher.FindOpeningBracket(line, i, BracketType.Curly);
				if (i == -1)
					break;

				previousChar = '{';
			}
			else if (c == '.')
			{
				previousChar = c;
			}
			else if (c == ':')
			{
				// "::" keeps the qualified name going, but a single ':', as in a label or
				// conditional, ends the operand right after it.
				if (i - 1 > -1 && line[i - 1] == ':')
				{
					previousChar = ':';
					i--;
				}
				else
				{
					lastIndex = i + 1;
					break;
				}
			}
			else if (c == '>')
			{
				// A '>' preceded by '-' is "->" and continues only when an identifier character
				// stands before it; otherwise '>' continues only as the end of a generic list
				// found by FindGenericOpen.
				if (i - 1 > 0 && line[i - 1] == '-')
				{
					char temp = LineUtil.PreviousNonWhitespaceChar(line, i - 2);
					if (IdentifierUtil.IsIdentifierChar(temp))
					{
						previousChar = '-';
						i--;
					}
					else
					{
						lastIndex = i + 1;
						break;
					}
				}
				else
				{
					int openAngle;
					if ((openAngle = BracketMatcher.FindGenericOpen(line, i)) > -1)
					{
						i = openAngle;
						previousChar = '<';
					}
					else
					{
						lastIndex = i + 1;
						break;
					}
				}
			}
			else
			{
				if (IdentifierUtil.IsLetter(c) || c == '_' || char.IsDigit(c))
				{
					// Digits and identifier characters are read as a whole word; a word starting
					// with a digit is re-read with GetTrailingNumber so a numeric literal is taken
					// as one token.
					string s = IdentifierUtil.GetTrailingIdentifier(line.Substring(0, i + 1));

					if (char.IsDigit(c) && s.Length > 0 && char.IsDigit(s[0]))
						s = LineUtil.GetTrailingNumber(line.Substring(0, i + 1));
					else if (previousChar != '.' && previousChar != 0 && previousChar != '[' && previousChar != ':' && previousChar != '-' && !(previousChar == '<' && (s == "safe_cast" || s == "static_cast" || s == "dynamic_cast")))
					{
						if (CSharpSource.IsKeywordFunction(s) && s != KeywordText.False && s != KeywordText.True && CppReservedWords.IsNonTypeWord(s))
						{
							lastIndex = i + 2;
							break;
						}
					}

					// i moves to the word's first character before the operator test.
					i = i - s.Length + 1;

					if (SkipOperatorBackward(line, precedence, false, ref i))
					{
						if (i < 0)
						{
							lastIndex = 0;
							break;
						}
					}
					else
					{
						alphaCharStarted = true;
						previousChar = line[i];
					}

					if (s.Length > 0 && s[0] == '.')
						alphaCharStarted = false;
				}
				else if (c == '"')
				{
					// A string literal is taken whole; without an allowed operator before it, the
					// operand starts at its opening quote.
					string s = LineUtil.GetTrailingStringLiteral(line.Substring(0, i + 1));

					i = i - s.Length + 1;

					if (SkipOperatorBackward(line, precedence, false, ref i))
					{
						if (i > line.Length - 1)
						{
							lastIndex = line.Length - 1;
							break;
						}
					}
					else
					{
						lastIndex = i;
						break;
					}
				}
				else if (c == '\'')
				{
					// A char literal is taken whole when FindCharLiteralStart finds its opening
					// quote; otherwise the walk carries on from the closing quote.
					int open = FindCharLiteralStart(line, i);
					if (open > -1)
					{
						i = open;
						if (SkipOperatorBackward(line, precedence, false, ref i))
						{
							if (i > line.Length - 1)
							{
								lastIndex = line.Length - 1;
								break;
							}
						}
						else
						{
							lastIndex = open;
							break;
						}
					}
				}
				else
				{
					// Any other character ends the operand right after it, skipping one space.
					lastIndex = i + 1;
					if (line[lastIndex] == ' ')
						lastIndex++;
					break;
				}
			}

			if (i == 0)
			{
				lastIndex = i;
				break;
			}

			c = LineUtil.PreviousNonWhitespaceChar(line, i - 1);

			if (c == 0)
			{
				lastIndex = i;
				break;
			}

			// After a complete word with no operator before it, a second word separated only by
			// whitespace ends the operand at the current word, except that a preceding "new" is
			// included: for "= new Foo" with "new" at 2 and "Foo" at 6, lastIndex is 6 - 1 - 3 =
			// 2.
			if (alphaCharStarted)
			{
				if (IdentifierUtil.IsLetter(c) || c == '_')
				{
					if (c == 'w' && TextUtil.EndsWithText(line.Substring(0, i).TrimEnd(), KeywordText.New))
					{
						lastIndex = i - 1 - KeywordText.New.Length;
						break;
					}
					lastIndex = i;
					break;
				}

				// A ']', '}' or '>' before a word, as in a declaration's type, also ends the
				// operand at that word.
				if (c == ']' || c == '}' || c == '>')
				{
					lastIndex = i;
					break;
				}

				alphaCharStarted = false;
			}
		} while (true);

		if (lastIndex > -1)
		{
			// With None precedence, a leading parenthesized group followed by something other than
			// '.', '[', '(', ':' or '-' is treated as a cast and dropped from the result; for
			// "(Foo)x.y" with index on '.', the result is "x".
			if (line[lastIndex] == '(' && precedence == OperatorPrecedence.None)
			{
				string temp = line.Substring(lastIndex, index - lastIndex);
				int indexOfMatchingRight = BracketMatcher.FindClosingBracket(temp, 0, BracketType.Round);
				if (indexOfMatchingRight > -1 && indexOfMatchingRight < temp.TrimEnd().Length - 1 && temp[indexOfMatchingRight + 1] != '.' && temp[indexOfMatchingRight + 1] != '[' && temp[indexOfMatchingRight + 1] != '(' && temp[indexOfMatchingRight + 1] != ':' && temp[indexOfMatchingRight + 1] != '-')
				{
					string ret = temp.Substring(indexOfMatchingRight + 1);
					leftOperandCache.Add(identifier, ret);
					return ret;
				}
			}

			var originalIndexOrIf = line.Substring(lastIndex, index - lastIndex);
			leftOperandCache.Add(identifier, originalIndexOrIf);
			return originalIndexOrIf;
		}

		return "";
	}

	/// <summary>
	/// Returns the text of the operand that starts just after index, from index + 1 through its
	/// last character, leading spaces included. It mirrors GetLeftOperand going rightward, also
	/// tracks "?" and ":" at logical precedence so a whole conditional stays together, and keeps no
	/// cache. Trace "x = a + b;" with index 2: plain '=' selects logical precedence, the walk
	/// crosses '+' and stops before ';', returning " a + b". An index on the last character gives
	/// "".
	/// </summary>
	internal static string GetRightOperand(string line, int index, OperatorPrecedence precedence = OperatorPrecedence.None)
	{
		if (index == line.Length - 1)
			return "";

		if (precedence == OperatorPrecedence.None)
		{
			// An index below zero reads the line from its start with unary precedence;
			// IsLocalDeclaration calls it that way.
			if (index < 0)
				precedence = OperatorPrecedence.UnaryOps;
			else if (line[index] == '!' || line[index] == '~')
				precedence = OperatorPrecedence.UnaryOps;
			else if (line[index] == '*' || line[index] == '/' || line[index] == '%')
				precedence = OperatorPrecedence.MultiplicativeOrHigher;
			else if (line[index] == '+' && (index <= 0 || line[index - 1] != '+'))
				precedence = OperatorPrecedence.AdditiveOrHigher;
			else if (line[index] == '-' && (index <= 0 || line[index - 1] != '-'))
				precedence = OperatorPrecedence.AdditiveOrHigher;
			else if (line[index] == '&' && index > 0)
			{
				if (line[index - 1] == '&')
					precedence = OperatorPrecedence.LogicalOrHigher;
				else
					precedence = OperatorPrecedence.BitwiseOrHigher;
			}
			else if (line[index] == '|' && index > 0)
			{
				if (line[index - 1] == '|')
					precedence = OperatorPrecedence.LogicalOrHigher;
				else
					precedence = OperatorPrecedence.BitwiseOrHigher;
			}
			else if (line[index] == '^' && (index <= 0 || line[index - 1] != '^'))
				precedence = OperatorPrecedence.BitwiseOrHigher;
			else if (line[index] == '=' && index > 0)
			{
				// The character before '=' decides: "<=" and ">=" are relational, "==" and "!="
				// equality, and a plain '=' takes everything up to logical precedence.
				if (line[index - 1] == '<' || line[index - 1] == '>')
					precedence = OperatorPrecedence.RelationalOrHigher;
				else if (line[index - 1] == '=' || line[index - 1] == '!')
					precedence = OperatorPrecedence.EqualityOrHigher;
				else
					precedence = OperatorPrecedence.LogicalOrHigher;
			}
			else if (line[index] == '<' && index > 0)
			{
				if (line[index - 1] == '<')
					precedence = OperatorPrecedence.BitShiftsOrHigher;
				else
					precedence = OperatorPrecedence.RelationalOrHigher;
			}
			else if (line[index] == '>')
			{
				if (index > 0 && line[index - 1] == '>')
					precedence = OperatorPrecedence.BitShiftsOrHigher;
				else if (index > 0 && line[index - 1] == '-')
					precedence = OperatorPrecedence.None;
				else
					precedence = OperatorPrecedence.RelationalOrHigher;
			}
		}

		// The first non-space character after index must be able to start an operand: an opening
		// bracket, quote, '@', '_', a letter, a digit or a unary '-', '!' or '~'; anything else
		// returns "".
		char c = LineUtil.NextNonWhitespaceChar(line, index + 1);

		int ternaryCount = 0;
		switch (c)
		{
		case '(':
		case '[':
		case '{':
		case '"':
		case '\'':
		case '@':
		case '_':
			break;

		default:
			if (char.IsDigit(c) || IdentifierUtil.IsLetter(c) || c == '_' || c == '-' || c == '!' || c == '~')
				break;

			return "";
		}

		bool alphaCharStarted = false;
		int i = index;
		int lastIndex = -1;
		char previousChar = '\0';
		do
		{
			// Finds the character just read by NextNonWhitespaceChar so i points at it.
			i = line.IndexOf(c, i + 1);
			if (c == '(')
			{
				i = BracketMatcher.FindClosingBracket(line, i, BracketType.Round);
				if (i == -1)
					break;

				previousChar = ')';

				if (SkipOperatorForward(line, precedence, false, ref i))
				{
					if (i > line.Length - 1)
					{
						lastIndex = line.Length - 1;
						break;
					}
					else
						previousChar = line[i];
				}
			}
			else if (c == '[')
			{
				i = BracketMatcher.FindClosingBracket(line, i, BracketType.Square);
				if (i == -1)
					break;

				previousChar = ']';

				if (SkipOperatorForward(line, precedence, false, ref i))
				{
					if (i > line.Length - 1)
					{
						lastIndex = line.Length - 1;
						break;
					}
					else
						previousChar = line[i];
				}
			}
			else if (c == '{')
			{
				i = BracketMatcher.FindClosingBracket(line, i, BracketType.Curly);
				if (i == -1)
					break;

				previousChar = '}';

				if (SkipOperatorForward(line, precedence, false, ref i))
				{
					if (i > line.Length - 1)
					{
						lastIndex = line.Length - 1;
						break;
					}
					else
						previousChar = line[i];
				}
			}
			else
			{
				int closeAngle;
				if (c == '<' && (closeAngle = BracketMatcher.FindClosingAngle(line, i)) > -1)
				{
					i = closeAngle;
					previousChar = '>';
				}
				else if (c == '.')
				{
					previousChar = c;
				}
				else if (previousChar == 0 && (c == '-' || c == '+'))
				{
					previousChar = c;
				}
				else if (previousChar == 0 && (c == '!' || c == '~'))
				{
					previousChar = c;
				}
				else if (IdentifierUtil.IsLetter(c) || c == '_' || c == '@' && previousChar == 0)
				{
					string s = line.Substring(i);
					// "new " and "throw new " are stepped over so the following type name is read
					// as the word.
					if (TextUtil.StartsWithText(s, KeywordText.New + " "))
						i += (KeywordText.New + " ").Length;
					else if (TextUtil.StartsWithText(s, KeywordText.Throw + " " + KeywordText.New + " "))
						i += (KeywordText.Throw + " " + KeywordText.New + " ").Length;
					else if (previousChar == ']' || previousChar == '>')
					{
						lastIndex = i - 1;
						if (line[lastIndex] == ' ')
							lastIndex--;
						break;
					}

					string ident = IdentifierUtil.GetLeadingIdentifier(line.Substring(i));
					// After a ')' a keyword function other than null, false or true ends the
					// operand before it.
					if (previousChar == ')' && CSharpSource.IsKeywordFunction(ident) && ident != KeywordText.Null && ident != KeywordText.False && ident != KeywordText.True)
					{
						lastIndex = i - 1;
						if (line[lastIndex] == ' ')
							lastIndex--;
						break;
					}

					i += ident.Length - 1;

					if (i + 1 < line.Length)
					{
						// A generic list right after the name is included whole, and so is a
						// following " as " with the next identifier.
						if (LineUtil.NextNonWhitespaceChar(line, i + 1) == '<')
						{
							int open = line.IndexOf('<', i + 1);
							int close;
							if ((close = BracketMatcher.FindClosingAngle(line, open)) > -1)
							{
								i = close;
								previousChar = '>';
							}
						}
						else if (TextUtil.StartsWithText(line.Substring(i + 1), " as "))
						{
							i += " as ".Length;
							string temp2 = IdentifierUtil.GetLeadingIdentifier(line.Substring(i));
							if (temp2.Length > 0)
								i += temp2.Length;
						}
					}

					if (SkipOperatorForward(line, precedence, false, ref i))
					{
						if (i > line.Length - 1)
						{
							lastIndex = line.Length - 1;
							break;
						}
					}
					else
					{
						alphaCharStarted = true;
						previousChar = line[i];
					}
				}
				else if (c == '0' && i < line.Length - 1 && Char.ToUpper(line[i + 1]) == 'X')
				{
					if (previousChar == ')' || previousChar == ']')
					{
						lastIndex = i - 1;
						if (line[lastIndex] == ' ')
							lastIndex--;
						break;
					}

					i += NumberLiterals.IndexOfLastDigitHexadecimalNumeralOrZeroX(line.Substring(i)) - 1;

					// Inside a conditional, or when '?' follows at logical precedence, no operator
					// is skipped and the loop reads on from the next character.
					if (i + 1 < line.Length && (ternaryCount > 0 || (precedence == OperatorPrecedence.LogicalOrHigher && LineUtil.NextNonWhitespaceChar(line, i + 1) == '?')))
					{

					}
					else if (SkipOperatorForward(line, precedence, false, ref i))
					{
						if (i > line.Length - 1)
						{
							lastIndex = line.Length - 1;
							break;
						}
					}
					else
					{
						lastIndex = i;
						break;
					}
				}
				else if (Char.IsDigit(c) || (previousChar == 0 && c == '-' && Char.IsDigit(LineUtil.NextNonWhitespaceChar(line, i + 1))))
				{
					// A '.' right after a number keeps the walk going instead of ending the
					// operand there.
					i += LineUtil.GetLeadingNumber(line.Substring(i)).Length - 1;

					if (i + 1 < line.Length && (line[i + 1] == '.' || ternaryCount > 0 || (precedence == OperatorPrecedence.LogicalOrHigher && LineUtil.NextNonWhitespaceChar(line, i + 1) == '?')))
					{

					}
					else if (SkipOperatorForward(line, precedence, false, ref i))
					{
						if (i > line.Length - 1)
						{
							lastIndex = line.Length - 1;
							break;
						}
					}
					else
					{
						lastIndex = i;
						break;
					}
				}
				else if (c == '"')
				{
					// The string literal is taken as one token; a '.' or '[' after it continues
					// the operand, as does an open conditional.
					i += LineUtil.GetFirstToken(line.Substring(i)).Length - 1;
					bool step = false;

					if (i + 1 < line.Length && i + 1 < line.Length)
					{
						if (line[i + 1] == '.')
							step = true;
						else if (line[i + 1] == '[')
							step = true;
						else if (ternaryCount > 0)
							step = true;
						else if (precedence == OperatorPrecedence.LogicalOrHigher && LineUtil.NextNonWhitespaceChar(line, i + 1) == '?')
							step = true;
						else
							step = SkipOperatorForward(line, precedence, false, ref i);
					}

					if (step)
					{
						if (i > line.Length - 1)
						{
							lastIndex = line.Length - 1;
							break;
						}
					}
					else
					{
						lastIndex = i;
						break;
					}
				}
				else if (c == '\'')
				{
					int close = LineUtil.FindCharLiteralEnd(line, i);
					if (close > -1)
					{
						i = close;
						if (i + 1 < line.Length && (line[i + 1] == '.' || ternaryCount > 0 || (precedence == OperatorPrecedence.LogicalOrHigher && LineUtil.NextNonWhitespaceChar(line, i + 1) == '?')))
						{
						}
						else
						{
							lastIndex = i;
							break;
						}
					}
				}
				else if (c == '?' && precedence == OperatorPrecedence.LogicalOrHigher)
				{
					// A '?' counts only at logical precedence; each one raises ternaryCount and
					// the matching ':' lowers it, so the colon does not end the operand.
					ternaryCount++;
					i = line.IndexOf('?', i);
				}
				else if (c == ':' && ternaryCount > 0)
				{
					i = line.IndexOf(':', i);
					ternaryCount--;
				}
				else if (c == ':')
				{
					if (i + 1 < line.Length && line[i + 1] == ':')
					{
						previousChar = ':';
						i++;
					}
					else
					{
						lastIndex = i - 1;
						break;
					}
				}
				else if (c == '-')
				{
					if (i + 1 < line.Length && line[i + 1] == '>')
					{
						previousChar = '>';
						i++;
					}
					else
					{
						lastIndex = i - 1;
						break;
					}
				}
				else
				{
					// Any other character ends the operand before it, with one space trimmed off.
					lastIndex = i - 1;
					if (line[lastIndex] == ' ')
						lastIndex--;
					break;
				}
			}

			// Reaching the last character, or finding nothing but whitespace after i, makes i the
			// operand's end.
			if (i == line.Length - 1)
			{
				lastIndex = i;
				break;
			}

			c = LineUtil.NextNonWhitespaceChar(line, i + 1);

			if (c == 0)
			{
				lastIndex = i;
				break;
			}

			// After a word, another word separated only by whitespace ends the operand at the
			// current one.
			if (alphaCharStarted)
			{
				if (IdentifierUtil.IsIdentifierChar(c))
				{
					lastIndex = i;
					break;
				}
				else
					alphaCharStarted = false;
			}
		} while (true);

		// Length lastIndex - index starting at index + 1 covers index + 1 through lastIndex
		// inclusive.
		if (lastIndex > -1)
			return line.Substring(index + 1, lastIndex - index);

		return "";
	}

	/// <summary>
	/// When the text after index, leading spaces ignored, starts with an operator in the list for
	/// precedence, moves index onto that operator's last character and returns true. None, an
	/// unmapped level or index on the last character gives false. The exclusions keep a shorter
	/// entry from claiming a compound assignment or a longer operator, so "+=" is never taken as
	/// '+', and "!=" never as '!'.
	/// </summary>
	private static bool SkipOperatorForward(string line, OperatorPrecedence precedence, bool isVb, ref int index)
	{
		if (precedence == OperatorPrecedence.None)
		{
			return false;
		}

		if (index + 1 < line.Length)
		{
			List<string> check = GetOperators(precedence);

			if (check != null)
			{
				string forCheck = line.Substring(index + 1).TrimStart();

				foreach (string s in check)
				{
					if (TextUtil.StartsWithText(forCheck, s))
					{
						if (s == "!" && TextUtil.StartsWithText(forCheck, "!="))
							continue;
						if (s == "*" && TextUtil.StartsWithText(forCheck, "*="))
							continue;
						if (s == "/" && TextUtil.StartsWithText(forCheck, "/="))
							continue;
						if (isVb && s == "\\" && TextUtil.StartsWithText(forCheck, "\\="))
							continue;
						if (s == "%" && TextUtil.StartsWithText(forCheck, "%="))
							continue;
						if (s == "+" && (TextUtil.StartsWithText(forCheck, "++") || TextUtil.StartsWithText(forCheck, "+=")))
							continue;
						if (s == "-" && (TextUtil.StartsWithText(forCheck, "--") || TextUtil.StartsWithText(forCheck, "-=")))
							continue;
						if (s == "<" && (TextUtil.StartsWithText(forCheck, "<<") || TextUtil.StartsWithText(forCheck, "<=")))
							continue;
						if (s == ">" && (TextUtil.StartsWithText(forCheck, ">>") || TextUtil.StartsWithText(forCheck, ">=")))
							continue;
						if (s == "&" && (TextUtil.StartsWithText(forCheck, "&=") || TextUtil.StartsWithText(forCheck, "&&")))
							continue;
						if (s == "|" && (TextUtil.StartsWithText(forCheck, "|=") || TextUtil.StartsWithText(forCheck, "||")))
							continue;
						if (s == "^" && TextUtil.StartsWithText(forCheck, "^="))
							continue;
						if (s == "=" && TextUtil.StartsWithText(forCheck, "=="))
							continue;

						// The first occurrence after index is the one just past the skipped
						// spaces, so index lands on its last character.
						int found = TextUtil.IndexOfText(line, s, index + 1);
						index = found + s.Length - 1;
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// When the text before index, trailing spaces ignored, ends with an operator in the list for
	/// precedence, moves index to that operator's first character and returns true. A rejected
	/// entry only moves on to the next one in the list.
	/// </summary>
	private static bool SkipOperatorBackward(string line, OperatorPrecedence precedence, bool isVb, ref int index)
	{
		if (precedence == OperatorPrecedence.None)
		{
			return false;
		}

		if (index > 0)
		{
			List<string> check = GetOperators(precedence);

			if (check != null)
			{
				string backCheck = line.Substring(0, index).TrimEnd();

				foreach (string s in check)
				{
					if (TextUtil.EndsWithText(backCheck, s))
					{
						if (s == "=")
						{
							if (TextUtil.EndsWithText(backCheck, "!=") || TextUtil.EndsWithText(backCheck, "+=") || TextUtil.EndsWithText(backCheck, "-=") || TextUtil.EndsWithText(backCheck, "*=") || TextUtil.EndsWithText(backCheck, "/=") || (isVb && TextUtil.EndsWithText(backCheck, "\\=")) || TextUtil.EndsWithText(backCheck, "&=") || TextUtil.EndsWithText(backCheck, "|=") || TextUtil.EndsWithText(backCheck, "^=") || TextUtil.EndsWithText(backCheck, "<=") || TextUtil.EndsWithText(backCheck, ">=") || TextUtil.EndsWithText(backCheck, "%="))
								continue;
						}
						// Doubled forms and compound assignments are rejected for their
						// single-character entries, and a '>' that closes a generic list found by
						// FindGenericOpen is not an operator.
						if (s == "+" && TextUtil.EndsWithText(backCheck, "++") || s == "-" && TextUtil.EndsWithText(backCheck, "--") || s == "<" && TextUtil.EndsWithText(backCheck, "<<") || s == ">" && (TextUtil.EndsWithText(backCheck, ">>") || BracketMatcher.FindGenericOpen(backCheck, backCheck.Length - 1) > -1) || s == "&" && TextUtil.EndsWithText(backCheck, "&&") || s == "|" && TextUtil.EndsWithText(backCheck, "||"))
							continue;

						int found = TextUtil.LastIndexOfOrdinal(line, s, index);
						// A '^' whose left text is a single identifier, or an identifier with a
						// generic list, is not taken as an operator.
						if (s == "^")
						{
							string left = line.Substring(0, found).TrimEnd();
							if (IdentifierUtil.IsIdentifier(left))
								continue;

							if (TextUtil.EndsWithChar(left, '>'))
							{
								int match = BracketMatcher.FindGenericOpen(left, left.Length - 1);
								if (match > -1 && match > 0)
								{
									string left2 = left.Substring(0, match).TrimEnd();
									if (IdentifierUtil.IsIdentifier(left2))
										continue;
								}
							}
						}
						index = found;
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Returns null for None and any unlisted value, which makes both skip methods return false.
	/// </summary>
	private static List<string> GetOperators(OperatorPrecedence precedence)
	{
		switch (precedence)
		{
		case OperatorPrecedence.UnaryOps:
			return unaryOperators;
		case OperatorPrecedence.MultiplicativeOrHigher:
			return multiplicativeOrHigherOperators;
		case OperatorPrecedence.AdditiveOrHigher:
			return additiveOrHigherOperators;
		case OperatorPrecedence.BitShiftsOrHigher:
			return bitShiftsOrHigherOperators;
		case OperatorPrecedence.RelationalOrHigher:
			return relationalOrHigherOperators;
		case OperatorPrecedence.EqualityOrHigher:
			return equalityOrHigherOperators;
		case OperatorPrecedence.BitwiseOrHigher:
			return bitwiseOrHigherOperators;
		case OperatorPrecedence.LogicalOrHigher:
			return logicalOrHigherOperators;
		default:
			return null;
		}
	}

	/// <summary>
	/// True when the line, after trimming a trailing ';', has the shape "Type name", optionally
	/// followed by ',' or " =". Statement keywords and C++ delete are rejected first, literals
	/// stripped, a leading "transient" or "final" dropped, and the text cut at the first '='
	/// outside parentheses. "int count = 0;" becomes "int count" and passes; "int a, b;" passes
	/// through the comma check; "String names[]" is rebuilt as "String[] names" and passes. A
	/// leading modifier such as "private" makes the type test fail.
	/// </summary>
	internal static bool IsFieldDeclaration(string line)
	{
		line = line.Trim().TrimEnd(';', ' ');

		if (LineUtil.StartsWithText(line, KeywordText.Return, false, false) || LineUtil.StartsWithText(line, KeywordText.Throw, false, false) || TextUtil.StartsWithText(line, KeywordText.Case + " ") || TextUtil.StartsWithText(line, KeywordText.Continue + " ") || CSharpSource.SourceCodeType == CodeLanguage.CPlusCode && LineUtil.StartsWithText(line.TrimStart(), "delete", false, true))
			return false;

		CodeCleaner.StripLiterals(ref line);

		if (LineUtil.IndexOfUnqualified(line, "transient", 0, false, true, false) == 0)
			line = line.Substring("transient".Length + 1);
		if (LineUtil.IndexOfUnqualified(line, "final", 0, false, true, false) == 0)
			line = line.Substring("final".Length + 1);

		int index = LineUtil.IndexOfOutsideLiterals(line, '=', 0, false);
		if (index > -1 && !BracketMatcher.IsInsideBrackets(line, index, BracketType.Round))
			line = line.Substring(0, index).TrimEnd();

		int arrayType;
		bool endsWithArray;
		string arrayPostfix;
		// A trailing array suffix, as in "names[]", is moved onto the type name so that the same
		// checks apply.
		if (TextUtil.EndsWithChar(line, ']'))
		{
			arrayType = BracketMatcher.FindOpeningBracket(line, line.Length - 1, BracketType.Square);
			endsWithArray = true;
			arrayPostfix = line.Substring(arrayType).Trim();
			line = line.Substring(0, arrayType).TrimEnd();
		}
		else
		{
			endsWithArray = false;
			arrayPostfix = "";
		}

		string ret = IdentifierUtil.GetLeadingIdentifier(line);
		if (ret.Length == 0)
			return false;

		int indexOfEquals;
		string ident;
		if (endsWithArray)
		{
			ident = ret + arrayPostfix;
			LineUtil.ReplaceOutsideLiterals(ref line, ret, ident, false, false, true);
			indexOfEquals = LineUtil.IndexOfOutsideLiterals(line, ' ', 0, false);
		}
		else if (LineUtil.NextNonWhitespaceChar(line, ret.Length) == '[')
		{
			int open = line.IndexOf('[');
			int match = BracketMatcher.FindClosingBracket(line, open, BracketType.Square);
			if (match > -1)
			{
				ident = line.Substring(0, 1 + match);
				indexOfEquals = LineUtil.IndexOfOutsideLiterals(line, ' ', match, false);
			}
			else
			{
				return false;
			}
		}
		else
		{
			ident = ret;
			indexOfEquals = LineUtil.IndexOfOutsideLiterals(line, ' ', 0, false);
		}

		// The first space must come right after the type text, so the line has to start with
		// exactly one word as its type.
		if (indexOfEquals != ident.Length)
			return false;

		int emptyIndex = LineUtil.IndexOfOutsideLiterals(line, ' ', indexOfEquals + 1, false);
		if (emptyIndex == -1)
		{
			string left0 = IdentifierUtil.GetLeadingIdentifier(line.Substring(indexOfEquals + 1));
			if (line == ident + " " + left0)
				return true;

			if (TextUtil.StartsWithText(line, ident + " " + left0 + ","))
				return true;

			return false;
		}

		string left = IdentifierUtil.GetLeadingIdentifier(line.Substring(indexOfEquals + 1));

		if (TextUtil.StartsWithText(line, ident + " " + left + " ="))
			return true;

		// Don't need "=>" because there would be 2 emptyIndexes.
		if (TextUtil.StartsWithText(line, ident + " " + left + ",") || TextUtil.StartsWithText(line, ident + " " + left + " ,"))
			return true;

		return false;
	}

	/// <summary>
	/// Tests whether a line declares a local, and flags a C++ rvalue reference ("int&amp;&amp; r")
	/// or member pointer ("int Foo::* p"). "int x = 5;" passes because the first space follows
	/// "int" and "x" is followed by '='. A line that is one whole expression, such as "Foo();",
	/// fails because its text without ';' equals GetRightOperand(line, -1). Pointer and reference
	/// markers glued to the type, as in "Foo* p", get a space inserted first.
	/// </summary>
	internal static bool IsLocalDeclaration(string line, out bool isMemberPointer, out bool isRvalueReference)
	{
		isMemberPointer = false;
		isRvalueReference = false;

		line = line.Trim();

		// A line without ';' is rejected unless it ends in '+' or '"'; an exception returns true
		// for lines containing "=[" that end in ')' or ']', end in ")mutable", or contain ")->",
		// which is the shape of a C++ lambda assigned in place.
		if (!TextUtil.EndsWithChar(line, ';'))
		{
			string temp = TextUtil.RemoveWhitespace(line);
			if (!TextUtil.EndsWithChar(temp, '+') && !TextUtil.EndsWithChar(temp, '"'))
			{
				if (LineUtil.IndexOfOutsideLiterals(temp, "=[", 0, false, true, false) > -1)
				{
					if (TextUtil.EndsWithChar(line, ')') || TextUtil.EndsWithChar(line, ']') || TextUtil.EndsWithText(temp, ")mutable") || TextUtil.IndexOfText(temp, ")->") > -1)
						return true;
				}

				return false;
			}
		}
		else
		{
			if (TextUtil.StartsWithText(line, KeywordText.Return + " "))
				return false;

			if (line == KeywordText.Return)
				return false;
		}

		if (TextUtil.StartsWithText(line, "goto ") || TextUtil.StartsWithText(line, KeywordText.Throw + " ") || TextUtil.StartsWithText(line, KeywordText.Else + " "))
			return false;

		if (LineUtil.StartsWithText(line, KeywordText.For, false, true))
			return false;

		if (LineUtil.StartsWithText(line, "delete", false, true))
			return false;

		CodeCleaner.StripLiterals(ref line);

		if (TextUtil.StartsWithText(line.TrimStart(), "decltype("))
			return true;

		// Unary precedence makes GetRightOperand take the first primary expression only; when that
		// covers the whole line, it is a statement, not a declaration.
		if (line.TrimEnd(';') == GetRightOperand(line, -1))
			return false;

		if (CSharpSource.SourceCodeType != CodeLanguage.VBCode && TextUtil.StartsWithText(line.TrimStart(), KeywordText.Const + " "))
			line = line.Substring(KeywordText.Const.Length).TrimStart();

		string unary;
		if (LineUtil.StartsWithText(line, KeywordText.Var, false, true))
		{
			unary = IdentifierUtil.GetLeadingIdentifier(line.Substring(KeywordText.Var.Length));
			if (TextUtil.StartsWithText(TextUtil.RemoveWhitespace(line), KeywordText.Var + unary + "="))
				return true;
		}

		if (TextUtil.StartsWithChar(line, '*') || TextUtil.StartsWithChar(line, '&'))
			return false;

		if (LineUtil.StartsWithText(line, KeywordText.Using, false, true))
			return false;

		LineUtil.ReplaceWord(ref line, "volatile ", "", false, false, true);
		LineUtil.ReplaceWord(ref line, "extern ", "", false, false, true);
		LineUtil.ReplaceWord(ref line, "constexpr ", "", false, false, true);

		if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
			LineUtil.ReplaceWord(ref line, KeywordText.Const + " ", "", false, false, true);

		string ret = IdentifierUtil.GetLeadingIdentifier(line);

		if (ret == "decltype" && LineUtil.NextNonWhitespaceChar(line, ret.Length) == '(')
			return true;

		int indexOfEquals;
		string ident;
		if (LineUtil.NextNonWhitespaceChar(line, ret.Length) == '[' || TextUtil.StartsWithText(TextUtil.RemoveWhitespace(line.Substring(ret.Length)), "^[") || TextUtil.StartsWithText(TextUtil.RemoveWhitespace(line.Substring(ret.Length)), "*["))
		{
			int open = line.IndexOf('[');
			int match = BracketMatcher.FindClosingBracket(line, open, BracketType.Square);
			if (match > -1)
			{
				char c = LineUtil.NextNonWhitespaceChar(line, match + 1);

				if (!IdentifierUtil.IsIdentifierChar(c))
					return false;

				indexOfEquals = LineUtil.IndexOfOutsideLiterals(line, ' ', match, false);
				ident = ret;
			}
			else
			{
				return false;
			}
		}
		else
		{
			if (ret.Length + 1 < line.Length)
			{
				// A '^', '&' or '*' glued to the type name is split off, so "Foo* p" is checked as
				// "Foo * p" and the space test below holds.
				if (line[ret.Length] == '^' || line[ret.Length] == '&' || line[ret.Length] == '*')
					line = line.Insert(ret.Length, " ");
			}

			indexOfEquals = LineUtil.IndexOfOutsideLiterals(line, ' ', 0, false);
			ident = ret;

			if (indexOfEquals != ident.Length)
				return false;
		}

		string left = line.Substring(indexOfEquals + 1).Trim();

		// The text after the first space is the declarator; a leading "&&" is reported as an
		// rvalue reference before the markers are trimmed away.
		if (TextUtil.StartsWithText(left, "&&"))
		{
			isRvalueReference = true;
			return true;
		}

		if (TextUtil.IndexOfText(left, "::*") > -1)
		{
			isMemberPointer = true;
			return true;
		}

		// Pointer, reference and handle markers are trimmed so the variable name can be read.
		left = left.TrimStart(new char[] {'*', '&', '^', '%', ' '});

		string idCheck = IdentifierUtil.GetLeadingIdentifier(left);

		if (idCheck.Length == 0)
			return false;

		char cha = LineUtil.NextNonWhitespaceChar(left, idCheck.Length);
		// After the name, '=', ',', '(' or '[' marks a declaration, as does ';' outside VB or the
		// end of the text in VB.
		if (cha == '=' || (CSharpSource.SourceCodeType != CodeLanguage.VBCode && cha == ';') || (CSharpSource.SourceCodeType == CodeLanguage.VBCode && cha == 0) || cha == ',' || cha == '(' || cha == '[')
			return true;

		return false;
	}

	/// <summary>
	/// Tests whether a line is a declaration of the form "Type name", optionally followed by '=' or
	/// ','. Goto, throw, return, yield and C++ delete lines are rejected, literals stripped and a
	/// leading "var" removed. "int x = 5;" passes because the text starts with "int x =", and "int
	/// x;" passes because it equals "int x" once ';' is trimmed.
	/// </summary>
	internal static bool IsDeclaration(string line, out bool hasParenthesizedType)
	{
		hasParenthesizedType = false;
		line = line.Trim();

		if (LineUtil.StartsWithText(line, "goto", false, true) || LineUtil.StartsWithText(line, KeywordText.Throw, false, true) || LineUtil.StartsWithText(line, KeywordText.Return, false, false) || LineUtil.StartsWithText(line, "yield", false, true) || CSharpSource.SourceCodeType == CodeLanguage.CPlusCode && LineUtil.StartsWithText(line, "delete", false, true))
			return false;

		CodeCleaner.StripLiterals(ref line);

		if (LineUtil.IndexOfUnqualified(line, KeywordText.Var, 0, false, true, false) == 0)
			line = line.Substring(KeywordText.Var.Length + 1);

		// A line starting with a bracket group, as in "(int, string) t = x;", is a declaration
		// with hasParenthesizedType when one identifier follows the group and then only one
		// character or an '='; an '=' straight after the group gives false.
		if (TextUtil.StartsWithChar(line, '('))
		{
			int open = line.IndexOf('(');
			int match = BracketMatcher.FindClosingBracket(line, open, BracketType.Round);
			if (match > -1 && match + 1 < line.Length)
			{
				char c = LineUtil.NextNonWhitespaceChar(line, match + 1);

				if (c == '=')
					return false;

				string ident = IdentifierUtil.GetLeadingIdentifier(line.Substring(match + 1));
				if (ident.Length > 0)
				{
					int index = TextUtil.IndexOfText(line, ident, match + 1);
					int start = index + ident.Length;

					if (start + 1 == line.Length || LineUtil.NextNonWhitespaceChar(line, start) == '=')
					{
						hasParenthesizedType = true;
						return true;
					}
				}

				return false;
			}
		}
		int emptyIndex;
		string ident2;
		// A '[' right after the leading word, as in a Java array type, makes the type text run
		// through the matching ']'.
		string javaArrayStuff = IdentifierUtil.GetLeadingIdentifier(line);
		if (LineUtil.NextNonWhitespaceChar(line, javaArrayStuff.Length) == '[')
		{
			int open = line.IndexOf('[');
			int match = BracketMatcher.FindClosingBracket(line, open, BracketType.Square);
			if (match > -1)
			{
				ident2 = line.Substring(0, 1 + match);
				emptyIndex = LineUtil.IndexOfOutsideLiterals(line, ' ', match, false);
			}
			else
			{
				return false;
			}
		}
		else
		{
			ident2 = javaArrayStuff;
			emptyIndex = LineUtil.IndexOfOutsideLiterals(line, ' ', 0, false);
		}
		if (emptyIndex != ident2.Length)
			return false;

		int indexOfEquals = LineUtil.IndexOfOutsideLiterals(line, '=', emptyIndex, false);
		// A missing space before '=' is inserted so that "int x= 5" is compared as "int x = 5".
		if (indexOfEquals > -1 && line[indexOfEquals - 1] != ' ')
			line = line.Insert(indexOfEquals, " ");

		int nextSpace = LineUtil.IndexOfOutsideLiterals(line, ' ', emptyIndex + 1, false);

		// With no second space, the line must be exactly the type, one space and the name, or that
		// followed by a comma.
		if (nextSpace == -1)
		{
			string left0 = IdentifierUtil.GetLeadingIdentifier(line.Substring(emptyIndex + 1));
			if (line.TrimEnd(';') == ident2 + " " + left0)
				return true;

			if (TextUtil.StartsWithText(line, ident2 + " " + left0 + ","))
				return true;

			return false;
		}

		string left = IdentifierUtil.GetLeadingIdentifier(line.Substring(emptyIndex + 1));

		if (TextUtil.StartsWithText(line, ident2 + " " + left + " ="))
			return true;

		if (TextUtil.StartsWithText(line, ident2 + " " + left + ",") || TextUtil.StartsWithText(line, ident2 + " " + left + " ,"))
			return true;

		return false;
	}

	internal static bool IsModifyingMethodCall(string expression)
	{
		if (TextUtil.EndsWithChar(expression, ')'))
		{
			int close = BracketMatcher.FindOpeningBracket(expression, expression.Length - 1, BracketType.Round);
			if (close > -1)
			{
				// The method name is the identifier before the final argument list; "list.Add(x)"
				// gives "Add" and returns true, while "list.Count()" returns false.
				string process = IdentifierUtil.GetTrailingIdentifier(expression.Substring(0, close).TrimEnd());
				if (process.Length == 0)
					return false;

				if (TextUtil.StartsWithText(process, "Set") || TextUtil.StartsWithText(process, "set"))
					return true;

				if (TextUtil.StartsWithText(process, FrameworkConversionMethods.SetterPrefix))
					return true;

				switch (process)
				{
				case "add":
				case "Add":
				case "addRange":
				case "AddRange":
				case "clear":
				case "Clear":
				case "copyTo":
				case "CopyTo":
				case "insert":
				case "Insert":
				case "insertRange":
				case "InsertRange":
				case "Process":
				case "sort":
				case "Sort":
				case "removeAt":
				case "RemoveAt":
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Attribute keeps the debugger from stepping into this small helper.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	internal static bool IsFullyParenthesized(string expression)
	{
		// True only when the '(' at position 0 matches the last character: "(a + b)" qualifies,
		// but "(a) + (b)" does not because its first ')' is at 2.
		if (expression.Length > 1 && expression[0] == '(' && BracketMatcher.FindClosingBracket(expression, 0, BracketType.Round) == expression.Length - 1)
			return true;
		return false;
	}

	/// <summary>
	/// Strips one layer only: "((x))" becomes "(x)", and text that is not fully parenthesized comes
	/// back unchanged.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	internal static string RemoveOuterParentheses(string expression)
	{
		if (IsFullyParenthesized(expression))
			return expression.Substring(1, expression.Length - 2);
		return expression;
	}

	/// <summary>This checks whether to wrap the argument in parentheses.</summary>
	internal static bool NeedsParentheses(string expression)
	{
		// Plain identifiers, numbers and string or char literals never need wrapping.
		if (IdentifierUtil.IsIdentifier(expression) || NumberLiterals.IsNumber(expression) || (LineUtil.IsStringLiteral(expression) || LineUtil.IsCharLiteral(expression)))
			return false;

		if (IsFullyParenthesized(expression.Trim()))
			return false;

		// A call or index whose text before the final bracket is one identifier, such as "Foo(a,
		// b)" or "arr[i]", needs no wrapping; anything else that reaches the end, such as "x + 1",
		// does.
		if (TextUtil.EndsWithChar(expression, ')'))
		{
			int close = BracketMatcher.FindOpeningBracket(expression, expression.Length - 1, BracketType.Round);
			if (close > -1)
			{
				string newStr = expression.Substring(0, close).TrimEnd();

				if (IdentifierUtil.IsIdentifier(newStr))
					return false;
			}
		}
		else if (TextUtil.EndsWithChar(expression, ']'))
		{
			int close = BracketMatcher.FindOpeningBracket(expression, expression.Length - 1, BracketType.Square);
			if (close > -1)
			{
				string newStr = expression.Substring(0, close).TrimEnd();

				if (IdentifierUtil.IsIdentifier(newStr))
					return false;
			}
		}

		return true;
	}

	internal static string SquareToRoundBrackets(string text)
	{
		// Every bracket of the given kind is replaced, nested ones included: "a[b[i]]" becomes
		// "a(b(i))".
		return text.Length > 0 ? text.Replace('[', '(').Replace(']', ')') : text;
	}

	internal static string RoundToSquareBrackets(string text)
	{
		return text.Length > 0 ? text.Replace('(', '[').Replace(')', ']') : text;
	}

	internal static void RemoveSpacesAroundDots(ref string line)
	{
		int index = -1;

		// First pass: the whitespace between an identifier character, ')' or ']' and a following
		// '.' is removed, so "a . b" becomes "a. b". A match at index 0 is not handled because the
		// loop needs an index above zero.
		while ((index = LineUtil.IndexOfOutsideLiterals(line, " .", index + 1, false, true, false)) > 0)
		{
			char c = LineUtil.PreviousNonWhitespaceChar(line, index - 1);
			if (IdentifierUtil.IsIdentifierChar(c) || c == ')' || c == ']')
			{
				int found = line.LastIndexOf(c, index - 1);
				line = line.Substring(0, found + 1) + line.Substring(index + 1);
			}
		}

		int index2 = -1;

		// Second pass: a space after '.' before an identifier character is removed, so "a. b"
		// becomes "a.b"; a '.' preceded by another '.' is left as it is.
		while ((index2 = LineUtil.IndexOfOutsideLiterals(line, ". ", index2 + 1, false, true, false)) > 0)
		{
			if (index2 + 2 < line.Length && LineUtil.PreviousNonWhitespaceChar(line, index2 - 1) != '.')
			{
				char d = LineUtil.NextNonWhitespaceChar(line, index2 + 2);
				if (IdentifierUtil.IsIdentifierChar(d))
				{
					int found = line.IndexOf(d, index2 + 2);
					line = line.Substring(0, index2 + 1) + line.Substring(found);
				}
			}
		}
	}

	/// <summary>Comments out the line when it starts with ".." or contains no ". ".</summary>
	internal static bool CommentOutRangeLoop(ref string line)
	{
		if (line.Length > 0)
		{
			// The line keeps its leading whitespace and gets the comment marker in front of its
			// first non-space character.
			if (TextUtil.StartsWithText(line.TrimStart(), "..") || LineUtil.IndexOfOutsideLiterals(line.Trim(), ". ") == -1)
			{
				line = LineUtil.GetLeadingWhitespace(line) + "//" + line.TrimStart();

				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Makes sure the block at index has braces, writes "else" and "{" into builder, indents every
	/// line from index through the block end by one level, and inserts the TempClosingBrace marker
	/// line after it. When no block end is found it returns after EnsureBraces without writing
	/// anything.
	/// </summary>
	internal static void AppendElseBlock(StringBuilder builder, List<string> lines, int index, string indent)
	{
		BlockUtil.EnsureBraces(lines, index);
		int close = BlockLineHelper.FindBlockEnd(lines, index);
		if (close == -1)
			return;

		builder.Append(LineUtil.NewLine + indent + KeywordText.Else);
		builder.Append(LineUtil.NewLine + indent + "{");

		for (int i = index; i <= close; i++)
		{
			lines[i] = CommonUtilities.Indentation + lines[i];
		}

		lines.Insert(close + 1, indent + CSharpSource.LineCommentPrefix + TempClosingBrace);
	}

	/// <summary>Turns an interior else-if into an else block that holds the if.</summary>
	private static void SplitInteriorElseIf(List<string> lines, int index, string indent)
	{
		// Rewrites "else if (c)" at index into "else", "{", the indented "if (c)" block and "}".
		// The two lines inserted before the if move the block end down by two, which is why close
		// is incremented twice before indenting. The new "{" line gets the extra indentation as
		// well, since the indent loop starts at index + 1.
		BlockUtil.EnsureBraces(lines, index);
		int close = BlockLineHelper.FindBlockEnd(lines, index);
		if (close == -1)
			return;

		// Drops the leading else keyword, so the line keeps only the if part at the original
		// indent.
		lines[index] = indent + lines[index].TrimStart().Substring(KeywordText.Else.Length).TrimStart();

		lines.Insert(index, indent + KeywordText.Else);
		close++;
		lines.Insert(index + 1, indent + "{");
		close++;

		for (int i = index + 1; i <= close; i++)
		{
			lines[i] = CommonUtilities.Indentation + lines[i];
		}

		lines.Insert(close + 1, indent + "}");
	}

	/// <summary>
	/// Classifies a line by its leading keyword; if is tested before else if, and the while test,
	/// which needs the context stack to tell a while header from the end of a do-while, runs only
	/// when context is not null. A line ending in ';' that matched none of these is NoBlock, and
	/// anything else is OtherBlock.
	/// </summary>
	internal static BlockKind GetBlockKind(string line, BlockContext context)
	{
		string trimmed = line.TrimStart();

		if (LineUtil.StartsWithText(trimmed, KeywordText.If, false, true))
			return BlockKind.IfBlock;

		if (LineUtil.StartsWithText(trimmed, KeywordText.ElseIf, false, true))
			return BlockKind.ElseIfBlock;

		if (LineUtil.StartsWithText(trimmed, KeywordText.For, false, true))
			return BlockKind.ForBlock;
		else if (context != null && BlockUtil.IsWhileStatement(line, context.ContextStack, out bool isWhile, out bool isDoWhileEnd))
			return isWhile ? BlockKind.WhileBlock : BlockKind.DoWhileBlock;
		else if (LineUtil.StartsWithText(trimmed, KeywordText.Switch, false, true))
			return BlockKind.SwitchBlock;
		else if (TextUtil.EndsWithChar(line, ';'))
			return BlockKind.NoBlock;

		return BlockKind.OtherBlock;
	}

	/// <summary>
	/// Prepares text for a line that opens a block and appends it to builder on a new line. For an
	/// else-if, AppendElseBlock wraps the following block and the line becomes the inner if, one
	/// level deeper, with elseIfHandled set. For while and for headers with a statement, the
	/// statement is inserted at the body end found by FindStatementEnd, one level deeper.
	/// </summary>
	internal static void PrepareBlockInsertion(ref string line, BlockKind kind, StringBuilder builder, string text, List<string> lines, int index, ref bool elseIfHandled, string statement = "")
	{
		string indent = LineUtil.GetLeadingWhitespace(line);

		if (kind == BlockKind.ElseIfBlock && lines != null)
		{
			AppendElseBlock(builder, lines, index, indent);
			line = indent + CommonUtilities.Indentation + line.TrimStart().Substring(KeywordText.Else.Length).TrimStart();
			elseIfHandled = true;
		}
		else if (kind == BlockKind.WhileBlock && statement.Length > 0 && lines != null)
		{
			BlockUtil.EnsureBraces(lines, index);
			int bodyEnd = BlockLineHelper.FindStatementEnd(lines, index, out bool _);
			if (bodyEnd > -1)
				lines.Insert(bodyEnd, indent + CommonUtilities.Indentation + statement);
		}
		else if (kind == BlockKind.ForBlock && statement.Length > 0 && lines != null)
		{
			BlockUtil.EnsureBraces(lines, index);
			int bodyEnd = BlockLineHelper.FindStatementEnd(lines, index, out bool _);
			if (bodyEnd > -1)
				lines.Insert(bodyEnd, indent + CommonUtilities.Indentation + statement);
		}

		// Else-if text and do-while text get one extra indentation level on top of the line's own
		// indentation.
		builder.Append(LineUtil.NewLine + indent + (kind == BlockKind.ElseIfBlock || kind == BlockKind.DoWhileBlock ? CommonUtilities.Indentation : "") + text);
	}

	/// <summary>
	/// Inserts statement at the start of the block headed by line, after its '{' when the next
	/// active line starts with one. Its indentation comes from LineUtil.SavedText, not from line.
	/// If and else-if blocks also receive the statement in their else branch, and while and for
	/// blocks receive a second copy after their body end.
	/// </summary>
	internal static void InsertIntoBlock(ref string line, BlockKind kind, List<string> lines, int index, string statement, string typeName, ref bool returnSplit, bool handleElse = true)
	{
		string trimmed = line.TrimStart();

		bool isReturn = kind == BlockKind.IfBlock && LineUtil.StartsWithText(trimmed, KeywordText.Return, false, true);

		string indent = LineUtil.SavedText;
		statement = indent + (kind == BlockKind.IfBlock || kind == BlockKind.ElseIfBlock || kind == BlockKind.WhileBlock || kind == BlockKind.ForBlock ? CommonUtilities.Indentation : "") + statement;
		int insertAt = index + 1;

		// Skips blank, comment, "ignore" and directive lines to see whether the header is followed
		// by '{'.
		int next = NextActiveCodeLine(lines, insertAt);

		if (next > -1 && TextUtil.StartsWithChar(lines[next].TrimStart(), '{'))
			insertAt = next + 1;
		lines.Insert(insertAt, statement);

		// A return line classified as IfBlock is split: the line becomes "typeName temp =
		// expression" with a fresh temporary name, and "return temp" is inserted after the
		// statement, adding ';' outside VB; returnSplit tells the caller the line changed.
		if (isReturn && typeName.Length > 0)
		{
			string letter = CommonUtilities.NewTempVarName;

			line = LineUtil.GetLeadingWhitespace(line) + typeName + " " + letter + " = " + trimmed.Substring(KeywordText.Return.Length).TrimStart();

			string newStr = indent + KeywordText.Return + " " + letter;
			if (CSharpSource.SourceCodeType != CodeLanguage.VBCode)
				newStr += ";";
			insertAt++;
			lines.Insert(insertAt, newStr);
			returnSplit = true;
		}
		else if (kind == BlockKind.WhileBlock)
		{
			// The copy after the loop body has one indentation level removed, so it lines up with
			// the loop header rather than with the body.
			BlockUtil.EnsureBraces(lines, index);
			int bodyEnd = BlockLineHelper.FindStatementEnd(lines, index, out bool _);
			if (bodyEnd > -1)
			{
				LineUtil.RemoveLeadingSpaces(ref statement, CommonUtilities.Indentation.Length);
				lines.Insert(bodyEnd + 1, statement);
			}
		}
		else if (kind == BlockKind.ForBlock)
		{
			BlockUtil.EnsureBraces(lines, index);
			int bodyEnd = BlockLineHelper.FindStatementEnd(lines, index, out bool _);
			if (bodyEnd > -1)
			{
				LineUtil.RemoveLeadingSpaces(ref statement, CommonUtilities.Indentation.Length);
				lines.Insert(bodyEnd + 1, statement);
			}
		}
		else if (kind == BlockKind.IfBlock || kind == BlockKind.ElseIfBlock)
		{
			// Scans the lines between index and the block end for an else branch to receive the
			// same statement.
			BlockUtil.EnsureBraces(lines, index);
			int blockEnd = BlockLineHelper.FindBlockEnd(lines, index);

			if (blockEnd > -1)
			{
				bool inserted = false;
				for (int j = index + 1; j < blockEnd; j++)
				{
					string code = lines[j].Trim();

					string comment;
					SplitLineComment(ref code, out comment);

					// A nested if block is skipped whole by jumping to its end, so its own else
					// branches are not used.
					if (BlockLineHelper.IsIfStatement(code))
					{
						int innerEnd = BlockLineHelper.FindBlockEnd(lines, j);
						if (innerEnd <= -1)
							break;
						j = innerEnd;
					}
					else
					{
						if (handleElse && BlockLineHelper.IsElseIfStatement(code)) // Else if
						{
							// SplitInteriorElseIf leaves "else" at j and "{" at j + 1, so j + 2
							// places the statement inside the new else block, before the nested
							// if.
							SplitInteriorElseIf(lines, j, LineUtil.GetLeadingWhitespace(lines[j]));
							lines.Insert(j + 2, statement);
							inserted = true;
							break;
						}
						else if (handleElse && code == KeywordText.Else)
						{
							BlockUtil.EnsureBraces(lines, j);
							int elseOpen = NextActiveCodeLine(lines, j + 1);
							if (elseOpen > -1)
							{
								if (TextUtil.StartsWithChar(lines[elseOpen].TrimStart(), '{'))
									lines.Insert(elseOpen + 1, statement);
								inserted = true;
								break;
							}
						}
					}
				}

				// When no else branch received the statement, a new else block holding it is added
				// right after the if block.
				if (handleElse && !inserted)
				{
					lines.Insert(blockEnd + 1, indent + KeywordText.Else);
					lines.Insert(blockEnd + 2, indent + "{");
					lines.Insert(blockEnd + 3, statement);
					lines.Insert(blockEnd + 4, indent + "}");
				}
			}
		}
	}

	internal static string JoinNamespaces(Stack<string> namespaces)
	{
		if (namespaces != null && namespaces.Count > 0)
		{
			string[] names = new string[namespaces.Count];
			// Stack CopyTo writes the elements in pop order, so names[0] is the innermost
			// namespace; the loop runs from the end to join outermost first. Pushing "A" then "B"
			// gives "A.B", and empty names are skipped.
			namespaces.CopyTo(names, 0);

			string ret = "";
			for (int j = names.Length - 1; j > -1; j--)
			{
				if (ret.Length == 0)
					ret = names[j];
				else if (names[j].Length > 0)
					ret = ret + "." + names[j];
			}

			return ret;
		}
		return "";
	}

	internal static string GetQualifier(string expression)
	{
		// Returns the text before the last '.' that is outside round and square brackets:
		// "a.b(x.y).c" gives "a.b(x.y)". The result is "" when no such '.' exists or it is at
		// index 0.
		int index = expression.Length;
		do
		{
			index = expression.LastIndexOf('.', index - 1);
			if (index == -1)
				return "";
		} while (BracketMatcher.IsInsideBrackets(expression, index, BracketType.Round) || BracketMatcher.IsInsideBrackets(expression, index, BracketType.Square)); // A.b().c -- We want to return 'b' in this case. We don't want to return 'c'.

		if (index > 0)
			return expression.Substring(0, index).TrimStart();

		return "";
	}

	internal static string GetQualifierBefore(string line, int index)
	{
		string identFound;
		// index is where a member name starts; the separator before it, "::", "->" or a single
		// character, is stepped over and the left operand ending there becomes the qualifier.
		if (line[index - 1] == ':' && line[index - 2] == ':')
			identFound = GetLeftOperand(line, index - 2).Trim();
		else if (line[index - 1] == '>' && line[index - 2] == '-')
			identFound = GetLeftOperand(line, index - 2).Trim();
		else
			identFound = GetLeftOperand(line, index - 1).Trim();

		// For a result starting with '(', the whole text is returned when the group covers it all
		// or is followed by '.'; otherwise the group is treated as a cast and only the text after
		// it is returned. A leading "new " is also removed, so "new Foo()" gives "Foo()".
		if (TextUtil.StartsWithChar(identFound, '('))
		{
			int i = BracketMatcher.FindClosingBracket(identFound, 0, BracketType.Round);
			if (i == identFound.Length - 1)
				return identFound;
			if (identFound[i + 1] == '.')
				return identFound;

			return identFound.Substring(i + 1).TrimStart();
		}
		else if (TextUtil.StartsWithText(identFound, KeywordText.New + " "))
		{
			identFound = identFound.Substring(KeywordText.New.Length + 1);
		}

		return identFound;
	}

	/// <summary>
	/// Removes, or replaces with replacement, each separator character outside literals that sits
	/// inside a numeric literal. With separator '_' and replacement '\0', "n = 1_000;" becomes "n =
	/// 1000;". The left side is read backward down to index 1, the right side forward, and a
	/// separator failing either test is kept while the scan skips the rest of that word or number.
	/// </summary>
	internal static void RemoveLeadingZeros(ref string text, char separator, char replacement)
	{
		int charIndex = -1;

		while ((charIndex = LineUtil.IndexOfOutsideLiterals(text, separator, charIndex + 1, false)) > -1)
		{
			if (charIndex > 1)
			{
				if (charIndex == text.Length - 1)
					return;

				bool zerosOrEmpty = true;
				bool digitFound = false;
				bool hexCharFound = false;
				// Scanning left: digits and replacement characters pass; the first character left
				// of the separator must be a digit or a letter in CurrentHexNumericValue; a "0x"
				// or "0b" prefix found at a word start marks the number as hex or binary; a hex
				// letter without that prefix marks the word as not a number.
				for (int j = charIndex - 1; j > 0; j--)
				{
					char c = text[j];
					if (c != replacement)
					{
						if (separator == '\'' && c == '\\') // An escape sequence inside a character literal.
						{
							zerosOrEmpty = false;
							break;
						}

						if (!char.IsDigit(c))
						{
							// The character directly left of the separator must be a digit or
							// appear in CurrentHexNumericValue, otherwise the separator is kept.
							if (j == charIndex - 1 && !char.IsDigit(c))
							{
								if (NumberLiterals.CurrentHexNumericValue.IndexOf(c) == -1)
								{
									zerosOrEmpty = false;
									break;
								}
							}

							if (!IdentifierUtil.IsLetter(c))
								break;

							if (NumberLiterals.CurrentHexNumericValue.IndexOf(c) == -1)
							{
								switch (c)
								{
								case 'X':
								case 'x':
									if(j>0 && text[j - 1] == '0')
									{
										if(j-1==0)
											hexCharFound = true;
										else
										{
											char previousTemp = text[j - 2];
											if (!IdentifierUtil.IsLetter(previousTemp) && previousTemp != '_' && !char.IsDigit(previousTemp))
												hexCharFound = true;
										}
									}
									break;
								}

								if (hexCharFound)
									break;

								zerosOrEmpty = false;
								break;
							}

							bool binCharFound = false;
							switch (c)
							{
							case 'B':
							case 'b':
								if (j > 0 && text[j - 1] == '0')
								{
									if (j - 1 == 0)
										binCharFound = true; // '0b0' binary char.
									else
									{
										char previousTemp = text[j - 2];
										if (!IdentifierUtil.IsLetter(previousTemp) && previousTemp != '_' && !char.IsDigit(previousTemp))
											binCharFound = true; // '0b0' binary char.
									}
								}
								break;
							}

							if (binCharFound)
								break;

							digitFound = true;
						}
					}
				}

				// Hex letters without a "0x" prefix mean the text is a word, not a number, so its
				// separator stays.
				if (digitFound && !hexCharFound)
					zerosOrEmpty = false;

				bool zerosOrEmpty2 = zerosOrEmpty;

				if (zerosOrEmpty)
				{
					// Scanning right: digits pass; for a hex number letters in
					// CurrentHexNumericValue pass; a suffix letter f, F (non-hex), l, L, u or U
					// ends the check successfully; any other letter, or a non-digit right after
					// the separator, keeps it.
					for (int j = charIndex + 1; j < text.Length; j++)
					{
						char f = text[j];
						if (f != separator)
						{
							if (IdentifierUtil.IsLetter(f))
							{
								if (!hexCharFound && (f == 'f' || f == 'F') || f == 'l' || f == 'L' || f == 'u' || f == 'U')
									break;

								if (hexCharFound && NumberLiterals.CurrentHexNumericValue.IndexOf(f) > -1)
									continue;

								zerosOrEmpty2 = false;
								break;
							}
							else if (!char.IsDigit(f))
							{
								if (j != charIndex + 1)
									break;
								else
								{
									zerosOrEmpty2 = false;
									break;
								}
							}
						}
					}
					// With replacement '\0' the separator is deleted and charIndex steps back so
					// the next search starts at the same place; otherwise it is swapped in place.
					if(zerosOrEmpty2)
					{
						if (replacement == '\0')
						{
							text = text.Remove(charIndex, 1);
							charIndex--;
						}
						else
						{
							LineUtil.ReplaceRange(ref text, charIndex, 1, replacement.ToString());
						}
					}
				}

				// When the separator was kept, the scan moves past the rest of the word or number
				// so later separators inside it are not examined.
				if (!zerosOrEmpty || !zerosOrEmpty2)
				{
					do
					{
						charIndex++;
					} while (charIndex != text.Length && (IdentifierUtil.IsLetter(text[charIndex]) || char.IsDigit(text[charIndex]) || text[charIndex] == '.' || text[charIndex] == '_'));
				}
			}
		}
	}

	/// <summary>
	/// The 13 listed characters count as operator characters; unlike operatorChars this set
	/// includes '%' and leaves out '?' and '\\'.
	/// </summary>
	internal static bool IsOperatorChar(char c)
	{
		switch (c)
		{
		case '!':
		case '%':
		case '&':
		case '*':
		case '+':
		case '-':
		case '/':
		case '<':
		case '=':
		case '>':
		case '^':
		case '|':
		case '~':
			return true;
		}

		return false;
	}

	/// <summary>This sets the output variables from the type mapping.</summary>
	/// <param name="mapping">The type mapping to read.</param>
	/// <param name="expression">The string to check for array indices.</param>
	/// <param name="checkArguments">Whether the arguments of the expression should be matched against the overloads.</param>
	/// <param name="baseName">The base name of the mapped type.</param>
	/// <param name="typeArguments">The type arguments of the mapped type.</param>
	/// <param name="arraySuffix">The array suffix of the mapped type.</param>
	/// <param name="useDelegate">Whether to return the delegate strings, when possible.</param>
	internal static bool GetMappedType(TypeMapping mapping, string expression, bool checkArguments, out string baseName, out string typeArguments, out string arraySuffix, bool useDelegate = false)
	{
		// A pair mapping answers directly from its key and value, or from the delegate forms when
		// useDelegate is set, with an empty array suffix.
		if (mapping.IsPair)
		{
			if (useDelegate)
			{
				baseName = mapping.DelegateKey;
				typeArguments = mapping.DelegateValue;
				arraySuffix = "";
			}
			else
			{
				baseName = mapping.Key;
				typeArguments = mapping.Value;
				arraySuffix = "";
			}

			return true;
		}

		// A non-empty Value is normalized and split into base name, type arguments and array
		// suffix, with the VB splitter for VB source.
		if (mapping.Value.Length > 0)
		{
			string output = CodeCleaner.Normalize(mapping.Value);
			if (output.Length > 0)
			{
				try
				{
					int arrayIndices = 1;

					// Each "][" adds one index, so "m[0][1]" counts two; for a multi-index access
					// the type is split once per index to reach the element type.
					if (TextUtil.EndsWithChar(expression, ']'))
					{
						int open = BracketMatcher.FindOpeningBracket(expression, expression.Length - 1, BracketType.Square);
						if (open > -1)
						{
							string args = expression.Substring(open);
							arrayIndices = 1 + LineUtil.CountOccurrences(args, "][", false);
						}
					}
					if (arrayIndices == 1)
					{
						if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
							SplitVbTypeName(output, out baseName, out typeArguments, out arraySuffix);
						else
							SplitTypeName(output, out baseName, out typeArguments, out arraySuffix);
					}
					else
					{
						baseName = "";
						typeArguments = "";
						arraySuffix = "";

						string temp2 = output;

						// Between splits an array suffix is dropped by keeping base name and type
						// arguments; with no suffix the walk descends into the normalized type
						// arguments, and with neither the loop stops on the current split.
						for (int j = 1; j <= arrayIndices; j++)
						{
							if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
								SplitVbTypeName(temp2, out baseName, out typeArguments, out arraySuffix);
							else
								SplitTypeName(temp2, out baseName, out typeArguments, out arraySuffix);

							if (j < arrayIndices)
							{
								if (arraySuffix.Length > 0)
									temp2 = baseName + typeArguments;
								else if (typeArguments.Length > 0)
									temp2 = CodeCleaner.Normalize(typeArguments);
								else
									break;
							}
						}
					}

					return true;
				}
				catch
				{
					// A failure while splitting keeps the whole normalized Value as the base name
					// and still reports success.
					baseName = output;
					typeArguments = "";
					arraySuffix = "";
					return true;
				}
			}
		}
		else if (checkArguments && mapping.HasOverloads)
		{
			string end;
			if (expression[expression.Length - 1] == ']')
			{
				int open = BracketMatcher.FindOpeningBracket(expression, expression.Length - 1, BracketType.Square);
				end = BracketMatcher.GetBracketContents(expression, open, BracketType.Square).Trim();
			}
			else if (expression[expression.Length - 1] == ')')
			{
				int open = BracketMatcher.FindOpeningBracket(expression, expression.Length - 1, BracketType.Round);
				end = BracketMatcher.GetBracketContents(expression, open, BracketType.Round).Trim();
			}
			else
				end = "";
			if (end.Length > 0)
			{
				if (mapping.DefaultOverload != null)
				{
					if (useDelegate)
					{
						baseName = mapping.DefaultOverload.DelegateKey;
						typeArguments = mapping.DefaultOverload.DelegateValue;
						arraySuffix = "";
					}
					else
					{
						baseName = mapping.DefaultOverload.Key;
						typeArguments = mapping.DefaultOverload.Value;
						arraySuffix = "";
					}

					return true;
				}
				else
				{
					// Without a DefaultOverload, the arguments inside the trailing brackets are
					// counted after splitting at top-level commas, and the first overload with
					// that ArgumentCount gives the name. An empty argument list skips this search,
					// and the method returns false with empty outputs.
					string[] arguments = LineUtil.SplitOutsideNesting(end, ',');

					if (mapping.Overloads != null)
					{
						foreach (ArityMapping overload in mapping.Overloads)
						{
							if (overload.ArgumentCount == arguments.Length)
							{
								baseName = overload.Name;
								typeArguments = "";
								arraySuffix = "";
								return true;
							}
						}
					}
				}

			}
		}

		baseName = "";
		typeArguments = "";
		arraySuffix = "";
		return false;
	}

	/// <summary>
	/// Returns the index of the single quote that opens the char literal whose closing quote is at
	/// closeIndex, or -1 when no char literal ends there. For "'a'" and "'\n'" the opening quote is
	/// found, and an escaped quote ('\'') is not taken for the opening one.
	/// </summary>
	private static int FindCharLiteralStart(string line, int closeIndex)
	{
		int searchFrom = closeIndex - 1;
		// When the character before closeIndex is a quote escaped by '\\', the search starts two
		// places earlier so that escaped quote is not taken as the opener; for "'\''" with
		// closeIndex 3 the search starts at 0 and finds the quote there.
		if (searchFrom > 0 && line[searchFrom] == '\'' && line[searchFrom - 1] == '\\')
			searchFrom -= 2;
		if (searchFrom < 0)
			return -1;

		int open = line.LastIndexOf('\'', searchFrom);
		// The candidate opener is accepted only if FindCharLiteralEnd says its literal ends
		// exactly at closeIndex.
		if (open > -1 && LineUtil.FindCharLiteralEnd(line, open) == closeIndex)
			return open;

		return -1;
	}
}
