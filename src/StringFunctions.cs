/*
 * Text helpers for scanning and rewriting lines of source code. They find words, brackets,
 * literals and member operators while stepping over string and char literals, and they edit text
 * through ref parameters. Most searches share one chain: a raw ordinal or case-insensitive
 * IndexOf, then IsWholeWord against Delimiters, then IsInsideStringLiteral and IsInsideCharLiteral
 * to reject hits inside literals, and for the Unqualified forms a test that the hit does not
 * follow '.', '::' or '->'. Bracket matching is built on the literal skippers FindStringLiteralEnd
 * and FindCharLiteralEnd, and splitting, counting, chaining and depth helpers are built on bracket
 * matching. The only static field written after start-up is savedText; settings are read from
 * CSharpSource, OptionsManager and CommonUtilities.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal static partial class StringFunctions
{
    internal const char LineFeed = '\n';
    internal const char CarriageReturn = '\r';
    internal const string Tab = "\t";
    internal const string Quote = "\"";
    /// <summary>
    /// Word boundaries for IsWholeWord, and token ends for FirstQualifiedToken and
    /// LastQualifiedToken. '.' is in the set, so IsWholeWord accepts "int" inside "a.int". The two
    /// token scans pass over '.' explicitly so that dotted names stay whole.
    /// </summary>
    private const string Delimiters = "\n\r\t {}[]().=,/<>+*-;:\"~^|?'!&%";
    /// <summary>
    /// Set in the static constructor to CR followed by LF. IsInsideComment and CollapseSpaces
    /// search for this two-char sequence, so a bare LF is not a line break to them.
    /// </summary>
    internal static readonly string NewLine;
    /// <summary>
    /// Starts as an empty string, so SavedText never returns null unless a caller stores null.
    /// </summary>
    private static string savedText = "";

    static StringFunctions()
    {
        NewLine = '\r'.ToString() + '\n'.ToString();
    }

    /// <summary>
    /// True for every char IsLetter accepts (which includes '$' and anything above 127), for chars
    /// char.IsDigit accepts, and for '_'.
    /// </summary>
    internal static bool IsIdentifierChar(char c)
    {
        return IsLetter(c) || char.IsDigit(c) || c == '_';
    }

    [DebuggerStepThrough]
    internal static bool IsLetter(char c)
    {
        // '\0' is what NextNonWhitespaceChar and CharAt return when there is no char, so it must
        // never count as a letter.
        if (c == '\0')
        {
            return false;
        }
        else if (c == '$')
        {
            return true;
        }
        else if (c > 127)
        {
            return true;
        }

        return char.IsLetter(c);
    }

    [DebuggerStepThrough]
    internal static bool IsIdentifierStartChar(char c)
    {
        if (IsLetter(c))
        {
            return true;
        }
        else if (c == '_')
        {
            return true;
        }
        else if (c == '@')
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The width of the leading run is taken from TrimStart, so any char.IsWhiteSpace char counts:
    /// for "\t  x" the result is "\t  ". An all-whitespace line comes back whole.
    /// </summary>
    [DebuggerStepThrough]
    internal static string GetLeadingWhitespace(string line)
    {
        int length = line.Length - line.TrimStart().Length;

        if (length == 0)
        {
            return "";
        }

        return line.Substring(0, length);
    }

    /// <summary>
    /// The class is static, so one value is shared by every caller and stays until it is set again.
    /// </summary>
    internal static string SavedText
    {
        get { return savedText; }
        set { savedText = value; }
    }

    /// <summary>
    /// If the text holds any LF, it is split on LF only. With CRLF text every part except the last
    /// therefore keeps its trailing '\r'. Text with no LF is split on CR.
    /// </summary>
    [DebuggerStepThrough]
    internal static string[] SplitLines(string text)
    {
        if (text.IndexOf('\n') > -1)
        {
            return text.Split('\n');
        }

        return text.Split('\r');
    }

    /// <summary>
    /// Needs equal length, ordinal inequality and equality under OrdinalIgnoreCase: ("Foo", "foo")
    /// gives true, ("foo", "foo") gives false. The length test is a cheap early exit.
    /// </summary>
    internal static bool DiffersOnlyInCase(string first, string second)
    {
        return first.Length == second.Length && first != second && StringComparer.OrdinalIgnoreCase.Equals(first, second);
    }

    /// <summary>
    /// Unless allowPartial is set, the prefix must also end at a word boundary. With prefix "for",
    /// "forEach" fails because 'E' follows, while "for (" passes. A text shorter than the prefix
    /// gives false.
    /// </summary>
    [DebuggerStepThrough]
    internal static bool StartsWithText(string text, string prefix, bool allowPartial, bool caseSensitive = true)
    {
        if (text.Length >= prefix.Length)
        {
            return text.StartsWith(
                prefix,
                caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase) &&
                (allowPartial || IsWholeWord(text, prefix, 0));
        }

        return false;
    }

    /// <summary>
    /// position is where the suffix would start. A negative value means the text is too short. The
    /// whole-word test looks at the char before it: "myint" fails for "int" because 'y' precedes
    /// it, and "my int" passes.
    /// </summary>
    [DebuggerStepThrough]
    internal static bool EndsWithText(string text, string suffix, bool allowPartial, bool caseSensitive = true)
    {
        int position = text.Length - suffix.Length;

        if (position < 0)
        {
            return false;
        }

        return text.EndsWith(
            suffix,
            caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase) &&
            (allowPartial || IsWholeWord(text, suffix, position));
    }

    /// <summary>
    /// Scans right to left for the numeric literal that ends the expression and returns it, or
    /// returns "" when the scan stops on the last char. Given "x + 42", the scan passes '2' and '4'
    /// and stops at the space, so the result is "42". Given "a=1e5", the exponent pair is skipped
    /// and "1e5" is returned.
    /// </summary>
    [DebuggerStepThrough]
    internal static string GetTrailingNumber(string expression)
    {
        bool hasSuffix = false;
        int suffixIndex = 0;

        for (int i = expression.Length - 1; i > -1; i--)
        {
            if (i > 0)
            {
                // When the char before i is 'e' or 'E' and i holds a digit or sign, both chars are
                // stepped over as an exponent (i-- here plus the loop's i--), so "1e-5" keeps
                // scanning past the 'e'.
                if (expression[i - 1] == 'E' || expression[i - 1] == 'e')
                {
                    if (char.IsDigit(expression[i]) || expression[i] == '+' || expression[i] == '-')
                    {
                        i--;
                        continue;
                    }
                }
            }

            // Digits, '.' and '-' never stop the scan. They are taken as part of the number.
            if (!char.IsDigit(expression[i]) && expression[i] != '.' && expression[i] != '-')
            {
                // A space right after a '-' is kept so that a sign written apart from its digits
                // stays attached: "a - 5" yields "- 5".
                if (i == 0 || expression.Substring(i - 1, 2) != "- ")
                {
                    // Once a Dorbevo.NumericConverter.IsHexLetter char has been seen, an 'x' or
                    // 'X' after a '0' returns the whole "0x..." literal from the '0'. Otherwise
                    // the first char that IsHexDigit rejects ends the scan, and only the text
                    // after suffixIndex is returned.
                    if (hasSuffix)
                    {
                        if (expression[i] == 'X' || expression[i] == 'x')
                        {
                            if (i > 0 && expression[i - 1] == '0')
                            {
                                return expression.Substring(i - 1);
                            }
                        }
                        else if (!Dorbevo.NumericConverter.IsHexDigit(expression[i]))
                        {
                            return expression.Substring(suffixIndex + 1);
                        }
                    }
                    else if (Dorbevo.NumericConverter.IsHexLetter(expression[i]))
                    {
                        // The scan does not stop on this char. It goes on leftwards to look for a
                        // "0x" prefix, and suffixIndex keeps the rightmost such char as a fallback
                        // cut point.
                        hasSuffix = true;
                        suffixIndex = i;
                    }
                    else if (expression[i] == 'X' || expression[i] == 'x')
                    {
                        if (i > 0 && expression[i - 1] == '0')
                        {
                            return expression.Substring(i - 1);
                        }
                    }

                    if (!hasSuffix)
                    {
                        // The scan stopped on the very last char, so no number ends the
                        // expression.
                        if (i == expression.Length - 1)
                        {
                            return "";
                        }
                        return expression.Substring(i + 1);
                    }
                }
            }
        }

        // Reached when every char was accepted, so the whole expression is the number. An empty
        // expression comes back as "".
        return expression;
    }

    /// <summary>
    /// Accepts 'a', '\n' and longer escapes. The 'u', '0', 'x' and 'U' tests look at index 2,
    /// right after the backslash. Which of '0' and 'x' is accepted depends on the source language
    /// being translated.
    /// </summary>
    [DebuggerStepThrough]
    internal static bool IsCharLiteral(string expression)
    {
        // Fewer than two chars cannot hold both quotes.
        if (expression.Length < 2)
        {
            return false;
        }
        else if (expression[0] == '\'' && expression[expression.Length - 1] == '\'')
        {
            // Length 3 is a plain char such as 'a'. Length 4 with a backslash at index 1 is a
            // two-char escape such as '\n'.
            if (expression.Length == 3 || (expression.Length == 4 && expression[1] == '\\'))
            {
                return true;
            }
            else if (expression.Length > 4)
            {
                if (expression[2] == 'u' || (CSharpSource.SourceCodeType != CodeLanguage.CSharpCode && expression[2] == '0') || (CSharpSource.SourceCodeType != CodeLanguage.JavaCode && expression[2] == 'x') || expression[2] == 'U')
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// After trimming, the expression must be exactly four chars: a one-char string literal of
    /// three chars followed by 'c' or 'C'. Empty or whitespace-only input gives false.
    /// </summary>
    [DebuggerStepThrough]
    internal static bool IsQuotedCharLiteral(string expression)
    {
        expression = expression.Trim();

        if (expression.Length == 0)
        {
            return false;
        }

        if (expression.Length == 4)
        {
            if (expression[expression.Length - 1] == 'c' || expression[expression.Length - 1] == 'C')
            {
                if (IsStringLiteral(expression.Substring(0, 3)))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// An exact ordinal match against CSharpKeywords.True or CSharpKeywords.False. Nothing is
    /// trimmed, so " true" gives false.
    /// </summary>
    [DebuggerStepThrough]
    internal static bool IsReservedLiteral(string expression)
    {
        if (expression == CSharpKeywords.True)
        {
            return true;
        }
        else if (expression == CSharpKeywords.False)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Both the first and the last char must be '"'. For longer text there are two accepted shapes:
    /// a '+' concatenation whose every part is a literal, or a single literal with no further quote
    /// inside.
    /// </summary>
    [DebuggerStepThrough]
    internal static bool IsStringLiteral(string expression)
    {
        if (expression.Length == 0)
        {
            return false;
        }

        if (expression[0] == '"' && expression[expression.Length - 1] == '"')
        {
            if (expression.Length > 2)
            {
                // The split ignores '+' inside literals and brackets. Each trimmed part is checked
                // recursively, so "\"a\" + \"b\"" passes and "\"a\" + b" fails.
                string[] parts = SplitOutsideNesting(expression, '+');

                if (parts.Length > 1)
                {
                    foreach (string part in parts)
                    {
                        if (!IsStringLiteral(part.Trim()))
                        {
                            return false;
                        }
                    }

                    return true;
                }

                // Any '"' between the outer quotes, escaped or not, makes the result false.
                if (expression.Substring(1, expression.Length - 2).IndexOf('"') == -1)
                {
                    return true;
                }
            }
            else
            {
                // Length 2 here is the empty literal "".
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Each test that recognises a simple operand returns false: a name or number from
    /// CodeLineHelper and Dorbevo.NumericConverter, a char literal, a fully parenthesized
    /// expression, or a bracket group after a name. Whatever passes none of these tests gives true.
    /// </summary>
    [DebuggerStepThrough]
    internal static bool IsNonLiteral(string expression)
    {
        if (CodeLineHelper.IsVariableName(expression) || Dorbevo.NumericConverter.IsFloatNumber(expression))
        {
            return false;
        }

        if (IsCharLiteral(expression) || IsQuotedCharLiteral(expression))
        {
            return false;
        }

        if (IsFullyParenthesized(expression))
        {
            return false;
        }

        // For "f(x)" or "a[i]", the opener that matches the final closer is found outside
        // literals. The text before it is trimmed and tested with CodeLineHelper.IsVariableName,
        // so a call or indexer on a plain name counts as a simple operand.
        if (OrdinalStringExtensions.EndsWithChar(expression, ')'))
        {
            int openIndex = FindOpeningBracket(expression, expression.Length - 1, BracketType.Round);

            if (openIndex > -1)
            {
                string prefix = expression.Substring(0, openIndex).TrimEnd();

                if (CodeLineHelper.IsVariableName(prefix))
                {
                    return false;
                }
            }
        }
        else if (OrdinalStringExtensions.EndsWithChar(expression, ']'))
        {
            int openIndex = FindOpeningBracket(expression, expression.Length - 1, BracketType.Square);

            if (openIndex > -1)
            {
                string prefix = expression.Substring(0, openIndex).TrimEnd();

                if (CodeLineHelper.IsVariableName(prefix))
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// The trimmed text must start with '(' whose matching ')' (literals skipped) is its last char.
    /// "(a + b)" gives true. "(a) + (b)" gives false because the first '(' closes at index 2.
    /// </summary>
    [DebuggerStepThrough]
    internal static bool IsFullyParenthesized(string expression)
    {
        if (expression.Trim().Length > 1 && expression.TrimStart()[0] == '(' && FindClosingBracket(expression.Trim(), 0, BracketType.Round) == expression.Trim().Length - 1)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// At most one char is removed: with ';', "a;;" becomes "a;". Empty text is left alone.
    /// </summary>
    [DebuggerStepThrough]
    internal static void RemoveTrailingChar(ref string text, char c)
    {
        if (text.Length > 0 && text[text.Length - 1] == c)
        {
            text = text.Remove(text.Length - 1, 1);
        }
    }

    /// <summary>
    /// The three operators are tried in a fixed order, '.' then '::' then '-&gt;', each from
    /// startIndex and outside literals. The first kind found wins even if another kind occurs
    /// earlier: in "a::b.c" the '.' at 4 is reported, not the '::' at 1.
    /// </summary>
    [DebuggerStepThrough]
    internal static void FindMemberOperator(string line, int startIndex, out string memberOperator, out int index)
    { 
        index = IndexOfOutsideLiterals(line, '.', startIndex);

        if (index > -1)
        {
            memberOperator = ".";

            return;
        }

        // allowPartial is true here, so no word-boundary test is made and "a::b" matches without
        // spaces.
        index = IndexOfOutsideLiterals(line, "::", startIndex, true, true);

        if (index > -1)
        {
            memberOperator = "::";

            return;
        }

        index = IndexOfOutsideLiterals(line, "->", startIndex, true, true);

        if (index > -1)
        {
            memberOperator = "->";

            return;
        }

        // None found: index already holds -1 from the last search.
        memberOperator = "";
    }

    /// <summary>
    /// Null or empty input is returned as is. Upper-casing uses the current culture.
    /// </summary>
    [DebuggerStepThrough]
    internal static string CapitalizeFirst(string word)
    {
        if (string.IsNullOrEmpty(word))
        {
            return word;
        }

        if (word.Length == 1)
        {
            return word.ToUpper();
        }

        return char.ToUpper(word[0]) + word.Substring(1);
    }

    /// <summary>
    /// Upper-cases char 0 and every char that directly follows a space, leaving all others
    /// untouched, so "hello wORLD" becomes "Hello WORLD". Only ' ' counts as a separator, not tabs.
    /// </summary>
    [DebuggerStepThrough]
    internal static string CapitalizeWords(string text)
    {
        bool afterSpace = false;

        for (int i = 0; i < text.Length; i++)
        {
            if (i == 0 || afterSpace)
            {
                // The char is swapped in place through Remove and Insert, so later indexes stay
                // aligned for the rest of the loop.
                text = text.Remove(i, 1).Insert(i, text[i].ToString().ToUpper());
            }

            if (text[i] == ' ')
            {
                afterSpace = true;
            }
            else
            {
                afterSpace = false;
            }
        }

        return text;
    }

    /// <summary>
    /// Only the one or two chars right before position are examined, and no spaces are skipped, so
    /// in "a . b" the 'b' gives false.
    /// </summary>
    [DebuggerStepThrough]
    internal static bool IsPrecededByMemberOperator(string line, int position)
    {
        if (position > 0)
        {
            if (line[position - 1] == '.')
            {
                return true;
            }
        }

        if (position > 1)
        {
            if (line[position - 2] == ':' && line[position - 1] == ':')
            {
                return true;
            }

            if (line[position - 2] == '-' && line[position - 1] == '>')
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// operatorIndex points at the operator's first char: position-1 for '.', and position-2 for
    /// the two-char forms. For "a-&gt;b" with position 3, the result is true and operatorIndex is
    /// 1.
    /// </summary>
    [DebuggerStepThrough]
    internal static bool IsPrecededByMemberOperator(string line, int position, out int operatorIndex)
    {
        if (position > 0)
        {
            if (line[position - 1] == '.')
            {
                operatorIndex = position - 1;

                return true;
            }
            else if (line[position - 1] == ':')
            {
                operatorIndex = position - 2;

                return true;
            }
            else if (line[position - 1] == '>')
            {
                operatorIndex = position - 2;

                return true;
            }
        }

        operatorIndex = -1;

        return false;
    }

    /// <summary>
    /// True as soon as one char of text is missing from allowedChars. Empty text gives false.
    /// </summary>
    [DebuggerStepThrough]
    internal static bool ContainsCharNotIn(string text, string allowedChars)
    {
        for (int i = 0; i < text.Length; i++)
        {
            if (allowedChars.IndexOf(text[i]) == -1)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The loop runs backwards, so removing a char never shifts an index still to be checked. With
    /// keptChars "ab", "a1-b2" becomes "ab".
    /// </summary>
    [DebuggerStepThrough]
    internal static string KeepOnlyChars(string text, string keptChars)
    {
        string result = text;

        for (int i = result.Length - 1; i > -1; i--)
        {
            if (keptChars.IndexOf(result[i]) == -1)
            {
                result = result.Remove(i, 1);
            }
        }

        return result;
    }

    /// <summary>
    /// Keeps the chars IsIdentifierChar would accept: "my-var 2" becomes "myvar2".
    /// </summary>
    [DebuggerStepThrough]
    internal static string KeepIdentifierChars(string text)
    {
        string result = "";

        for (int i = 0; i < text.Length; i++)
        {
            if (IsLetter(text[i]) || char.IsDigit(text[i]) || text[i] == '_')
            {
                result += text[i];
            }
        }

        return result;
    }

    /// <summary>
    /// Scans forward and returns the numeric prefix, or "" when the first char cannot start one.
    /// Digits and '.' extend the number. A single letter ends it and is included as a suffix, so
    /// "12f + 1" gives "12f", and "-5abc" gives "-5a".
    /// </summary>
    [DebuggerStepThrough]
    internal static string GetLeadingNumber(string expression)
    {
        bool negative;

        if (expression.Length > 0 && expression[0] == '-')
        {
            negative = true;
        }
        else
        {
            negative = false;
        }

        for (int i = 0; i < expression.Length; i++)
        {
            if (!char.IsDigit(expression[i]) && expression[i] != '.')
            {
                // A leading '-' is stepped over, and so is one space right after it: "- 7" gives
                // "- 7".
                if (i == 0 && negative)
                {
                    continue;
                }
                else if (i == 1 && negative)
                {
                    if (expression[1] == ' ')
                    {
                        continue;
                    }
                }

                if (i == 0)
                {
                    // A first char that is neither a digit, '.' nor a leading '-' means there is
                    // no number: "x1" gives "".
                    return "";
                }
                else if (IsLetter(expression[i]))
                {
                    if (i + 1 < expression.Length)
                    {
                        // 'e' or 'E' followed by a digit or sign is an exponent. The extra i++
                        // also skips that digit or sign, so "2e-3" is read whole.
                        if (char.IsDigit(expression[i + 1]) || expression[i + 1] == '+' || expression[i + 1] == '-')
                        {
                            if (expression[i] == 'E' || expression[i] == 'e')
                            {
                                i++;
                                continue;
                            }
                        }
                    }

                    // A letter right after a '.' is a member access, not a suffix, so the number
                    // ends before the dot: "3.ToString" gives "3".
                    if (expression[i - 1] == '.')
                    {
                        return expression.Substring(0, i - 1);
                    }

                    return expression.Substring(0, i + 1);
                }

                // Any other char, such as an operator or a space, ends the number before it: "12 +
                // x" gives "12".
                return expression.Substring(0, i);
            }
        }

        return expression;
    }

    /// <summary>
    /// The expression must not be empty. A first char other than '"' is returned alone. Otherwise
    /// the string literal up to its first unescaped closing quote is returned, or the whole
    /// expression when that literal never closes.
    /// </summary>
    [DebuggerStepThrough]
    internal static string GetFirstToken(string expression)
    {
        if (expression[0] != '"')
        {
            return expression[0].ToString();
        }

        int i = 0;

        while ((i = expression.IndexOf('\"', i + 1)) > -1)
        {
            if (!(IsEscaped(expression, i)))
            {
                return expression.Substring(0, i + 1);
            }
        }

        return expression;
    }

    /// <summary>
    /// Counts the run of backslashes directly before index. An odd count means the char is escaped:
    /// one backslash escapes it, two escape each other and leave it unescaped.
    /// </summary>
    [DebuggerStepThrough]
    internal static bool IsEscaped(string text, int index)
    {
        bool escaped = false;

        for (int i = index - 1; i > -1; i--)
        {
            if (text[i] != '\\')
            {
                break;
            }
            else
            {
                escaped = !escaped;
            }
        }

        return escaped;
    }

    /// <summary>
    /// The expression must not be empty. When it ends with '"', earlier quotes are visited right to
    /// left until an unescaped one is found, and the text from there is returned: "x + \"ab\""
    /// gives "\"ab\"".
    /// </summary>
    [DebuggerStepThrough]
    internal static string GetTrailingStringLiteral(string expression)
    {
        if (expression[expression.Length - 1] != '\"')
        {
            return "";
        }

        int i = expression.Length - 1;

        while ((i = expression.LastIndexOf('\"', i - 1)) > -1)
        {
            if (!(IsEscaped(expression, i)))
            {
                return expression.Substring(i);
            }
        }

        // No opening quote was found before the final one, so the whole expression is returned.
        return expression;
    }

    /// <summary>
    /// The same backward search as GetTrailingStringLiteral, returning the start index instead of
    /// the text. The result is -1 when the expression does not end with '"'.
    /// </summary>
    [DebuggerStepThrough]
    internal static int GetTrailingStringLiteralStart(string expression)
    {
        if (expression[expression.Length - 1] != '\"')
        {
            return -1;
        }

        int i = expression.Length - 1;

        while ((i = expression.LastIndexOf('\"', i - 1)) > -1)
        {
            // The extra step moves the next search start before this escaped quote's own position.
            if (IsEscaped(expression, i))
            {
                i--;
            }
            else
            {
                return i;
            }
        }

        return 0;
    }

    /// <summary>
    /// A range that runs past the end leaves the text unchanged, with no error. Otherwise Remove
    /// and Insert at the same start: ("abcdef", 1, 2, "X") gives "aXdef".
    /// </summary>
    [DebuggerStepThrough]
    internal static void ReplaceRange(ref string text, int startIndex, int length, string replacement)
    {
        if ((startIndex + length) > text.Length)
        {
            return;
        }

        text = text.Remove(startIndex, length).Insert(startIndex, replacement);
    }

    /// <summary>
    /// Matches are found with IndexOfOutsideLiterals, so hits inside string or char literals are
    /// never replaced, and neither are non-whole-word hits unless allowPartial is set.
    /// </summary>
    internal static void ReplaceOutsideLiterals(ref string text, string oldValue, string newValue, bool replaceAll, bool allowPartial, bool caseSensitive)
    {
        int index = IndexOfOutsideLiterals(text, oldValue, 0, allowPartial, caseSensitive);

        if (index > -1)
        {
            if (replaceAll)
            {
                // Each later search starts at index + newValue.Length, just past the inserted
                // text. A replacement that contains oldValue, such as "a" to "aa", is therefore
                // not rescanned, and the loop ends.
                do
                {
                    text = text.Remove(index, oldValue.Length).Insert(index, newValue);
                }
                while ((index = IndexOfOutsideLiterals(text, oldValue, index + newValue.Length, allowPartial, caseSensitive)) > -1);
            }
            else
            {
                text = text.Remove(index, oldValue.Length).Insert(index, newValue);
            } 
        }
    }

    /// <summary>
    /// Same replace loop as ReplaceOutsideLiterals, but IndexOfUnqualified also skips hits right
    /// after '.', '::' or '-&gt;'. Replacing "x" in "x + o.x" changes only the first one.
    /// </summary>
    [DebuggerStepThrough]
    internal static void ReplaceUnqualified(ref string text, string oldValue, string newValue, bool replaceAll, bool allowPartial, bool caseSensitive)
    {
        int index = IndexOfUnqualified(text, oldValue, 0, allowPartial, caseSensitive);

        if (index > -1)
        {
            if (replaceAll)
            {
                do
                {
                    text = text.Remove(index, oldValue.Length).Insert(index, newValue);
                }
                while ((index = IndexOfUnqualified(text, oldValue, index + newValue.Length, allowPartial, caseSensitive)) > -1);
            }
            else
            {
                text = text.Remove(index, oldValue.Length).Insert(index, newValue);
            }
        }
    }

    /// <summary>
    /// Searches backward from the last char for a whole-word, case-sensitive, unqualified match
    /// outside literals, and replaces only that one: in "x + x" the x at index 4 changes.
    /// </summary>
    [DebuggerStepThrough]
    internal static void ReplaceLastUnqualified(ref string text, string oldValue, string newValue)
    {
        int i = LastIndexOfUnqualified(text, oldValue, text.Length - 1, false, true);

        if (i > -1)
        {
            text = text.Remove(i, oldValue.Length).Insert(i, newValue);
        }
    }

    /// <summary>
    /// IndexOfWord makes no literal test, so unlike ReplaceOutsideLiterals this also rewrites
    /// matches inside string and char literals.
    /// </summary>
    [DebuggerStepThrough]
    internal static void ReplaceWord(ref string text, string oldValue, string newValue, bool replaceAll, bool allowPartial, bool caseSensitive)
    {
        int index = IndexOfWord(text, oldValue, 0, allowPartial, caseSensitive);

        if (index > -1)
        {
            if (replaceAll)
            {
                do
                {
                    text = text.Remove(index, oldValue.Length).Insert(index, newValue);
                }
                while ((index = IndexOfWord(text, oldValue, index + newValue.Length, allowPartial, caseSensitive)) > -1);
            }
            else
            {
                text = text.Remove(index, oldValue.Length).Insert(index, newValue);
            }
        } 
    }

    /// <summary>
    /// Value-returning form of ReplaceOutsideLiterals. The ref acts on this method's own parameter,
    /// so the caller's variable is not changed.
    /// </summary>
    [DebuggerStepThrough]
    internal static string GetReplaced(string text, string oldValue, string newValue, bool replaceAll, bool allowPartial, bool caseSensitive)
    {
        ReplaceOutsideLiterals(ref text, oldValue, newValue, replaceAll, allowPartial, caseSensitive);

        return text;
    }

    /// <summary>
    /// Splits on separator only at top level. String and char literals, (), [] and {} groups, and
    /// '&lt;...&gt;' spans that FindGenericClose accepts are jumped over whole. On ',', "f(a, b),
    /// c" gives "f(a, b)" and " c". Parts are not trimmed.
    /// </summary>
    [DebuggerStepThrough]
    internal static string[] SplitOutsideNesting(string text, char separator)
    {
        // The list is created on the first separator found. With none, a one-element array holding
        // the original text is returned.
        List<string> parts = null;
        bool found = false;
        char[] searchChars = new char[] {separator, '<', '[', '{', '(', '\"', '\''};
        int start = 0;
        int position = -1;

        while (position + 1 < text.Length && (position = text.IndexOfAny(searchChars, position + 1)) > -1)
        {
            if (text[position] == '\'')
            {
                position = FindCharLiteralEnd(text, position);

                // An unterminated literal or bracket ends the scan. The parts already cut, plus
                // the rest from start, are still returned.
                if (position == -1)
                {
                    break;
                }
                else
                {
                    continue;
                }
            }
            else if (text[position] == '\"')
            {
                position = FindStringLiteralEnd(text, position);

                if (position == -1)
                {
                    break;
                }
                else
                {
                    continue;
                }
            }
            else if (text[position] == '<')
            {
                // A '<' that does not open a generic argument list, such as the less-than in "a <
                // b, c", is passed over as a plain char, so later separators still split.
                int closeIndex = FindGenericClose(text, position);

                if (closeIndex != -1)
                {
                    position = closeIndex;
                }

                continue;
            }
            else if (text[position] == '(')
            {
                position = FindClosingBracket(text, position, BracketType.Round);

                if (position == -1)
                {
                    break;
                }
                else
                {
                    continue;
                }
            }
            else if (text[position] == '[')
            {
                position = FindClosingBracket(text, position, BracketType.Square);

                if (position == -1)
                {
                    break;
                }
                else
                {
                    continue;
                }
            }
            else if (text[position] == '{')
            {
                position = FindClosingBracket(text, position, BracketType.Curly);

                if (position == -1)
                {
                    break;
                }
                else
                {
                    continue;
                }
            }

            // Reached only on the separator itself, which is dropped. A trailing separator yields
            // a final empty part: "a," gives "a" and "".
            string part = text.Substring(start, position - start);

            if (!found)
            {
                parts = new List<string>();
                found = true;
            }

            parts.Add(part);
            start = position + 1;
        }

        if (found)
        {
            parts.Add(text.Substring(start));

            return parts.ToArray();
        }

        return new [] {text};
    }

    /// <summary>
    /// Backward search that skips matches inside string or char literals. A startIndex at or past
    /// text.Length finds nothing.
    /// </summary>
    [DebuggerStepThrough]
    internal static int LastIndexOfOutsideLiterals(string text, char value, int startIndex)
    {
        // A negative startIndex or a '\0' value finds nothing.
        if (startIndex < 0 || value == '\0')
        {
            return -1;
        }

        if (text.Length <= startIndex)
        {
            return -1;
        }

        int i = text.LastIndexOf(value, startIndex);

        if (i == -1)
        {
            return -1;
        }

        do
        {
            // Each literal test rescans the text from its start, so every rejected hit costs a
            // pass over the prefix.
            if (!(IsInsideStringLiteral(text, i) || IsInsideCharLiteral(text, i)))
            {
                return i;
            }

            // Nothing is left before index 0, so the search stops here.
            if (i <= 0)
            {
                break;
            }

            i = text.LastIndexOf(value, i - 1);
        }
        while (i != -1);

        return -1;
    }

    /// <summary>
    /// Forward twin of LastIndexOfOutsideLiterals. In "s = \"a.b\" . c", searching '.' skips the
    /// dot inside the string and returns the one after it.
    /// </summary>
    [DebuggerStepThrough]
    internal static int IndexOfOutsideLiterals(string text, char value, int startIndex = 0)
    {
        if (startIndex < 0 || value == '\0')
        {
            return -1;
        }

        if (text.Length < startIndex + 1)
        {
            return -1;
        }

        int i = text.IndexOf(value, startIndex);

        if (i == -1)
        {
            return -1;
        }

        do
        {
            if (!(IsInsideStringLiteral(text, i) || IsInsideCharLiteral(text, i)))
            {
                return i;
            }

            // Stops when i is the last char, so the next IndexOf start never passes the end.
            if (text.Length < i + 2)
            {
                return -1;
            }

            i = text.IndexOf(value, i + 1);
        }
        while (i != -1);

        return -1;
    }

    /// <summary>
    /// With dontCheckLiterals set, a match inside a string or char literal counts too, so this is
    /// a plain search from startIndex.
    /// </summary>
    [DebuggerStepThrough]
    internal static int IndexOfOutsideLiterals(string text, char value, int startIndex, bool dontCheckLiterals)
    {
        if (!dontCheckLiterals)
        {
            return IndexOfOutsideLiterals(text, value, startIndex);
        }

        // A negative or past-end start gives -1 instead of an exception.
        if (startIndex < 0 || text.Length < startIndex + 1)
        {
            return -1;
        }

        return text.IndexOf(value, startIndex);
    }

    /// <summary>
    /// With dontCheckLiterals set, matches inside literals count too: the search is then
    /// IndexOfWord.
    /// </summary>
    [DebuggerStepThrough]
    internal static int IndexOfOutsideLiterals(string text, string value, int startIndex, bool allowPartial, bool caseSensitive, bool dontCheckLiterals)
    {
        if (dontCheckLiterals)
        {
            return IndexOfWord(text, value, startIndex, allowPartial, caseSensitive);
        }

        return IndexOfOutsideLiterals(text, value, startIndex, allowPartial, caseSensitive);
    }

    /// <summary>
    /// Returns -1 when value cannot fit between startIndex and the end. This also keeps a
    /// startIndex beyond the text from reaching IndexOf.
    /// </summary>
    [DebuggerStepThrough]
    private static int IndexOfOrdinal(string text, string value, int startIndex)
    {
        int length = value.Length;

        if (text.Length < startIndex + length)
        {
            return -1;
        }

        // A one-char value goes through the char overload, which is ordinal.
        if (length == 1)
        {
            return text.IndexOf(value[0], startIndex);
        }

        return text.IndexOf(value, startIndex, StringComparison.Ordinal);
    }

    /// <summary>
    /// Same fit test as IndexOfOrdinal, with an OrdinalIgnoreCase search.
    /// </summary>
    [DebuggerStepThrough]
    private static int IndexOfIgnoreCase(string text, string value, int startIndex)
    {
        if (text.Length < startIndex + value.Length)
        {
            return -1;
        }

        return text.IndexOf(value, startIndex, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// startIndex is where the backward search begins, so a match must lie entirely within [0,
    /// startIndex]. A startIndex smaller than length-1 cannot hold the value.
    /// </summary>
    [DebuggerStepThrough]
    private static int LastIndexOfOrdinal(string text, string value, int startIndex)
    {
        int length = value.Length;

        if (startIndex < length - 1)
        {
            return -1;
        }

        if (text.Length < startIndex)
        {
            return -1;
        }

        if (length == 1 && startIndex < text.Length)
        {
            return text.LastIndexOf(value[0], startIndex);
        }

        return text.LastIndexOf(value, startIndex, StringComparison.Ordinal);
    }

    /// <summary>
    /// Case-insensitive twin of LastIndexOfOrdinal, with the same range tests.
    /// </summary>
    [DebuggerStepThrough]
    private static int LastIndexOfIgnoreCase(string text, string value, int startIndex)
    {
        if (startIndex < value.Length - 1)
        {
            return -1;
        }

        if (text.Length < startIndex)
        {
            return -1;
        }

        return text.LastIndexOf(value, startIndex, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Core forward search. Each candidate comes from the ordinal or case-insensitive search and is
    /// accepted when it is a whole word (unless allowPartial) and outside both literal kinds.
    /// Searching "a" in "ab a" rejects index 0, where 'b' follows, and returns 3.
    /// </summary>
    [DebuggerStepThrough]
    internal static int IndexOfOutsideLiterals(string text, string value, int startIndex = 0, bool allowPartial = false, bool caseSensitive = true)
    {
        if (startIndex < 0 || value.Length == 0)
        {
            return -1;
        }

        int i;

        if (caseSensitive)
        {
            i = IndexOfOrdinal(text, value, startIndex);
        }
        else
        {
            i = IndexOfIgnoreCase(text, value, startIndex);
        }

        if (i == -1)
        {
            return -1;
        }

        do
        {
            if (allowPartial || IsWholeWord(text, value, i))
            {
                if (!(IsInsideStringLiteral(text, i) || IsInsideCharLiteral(text, i)))
                {
                    return i;
                }
            }

            // The search resumes at i+1, not after the rejected match, so overlapping candidates
            // are also tried.
            if (caseSensitive)
            {
                i = IndexOfOrdinal(text, value, i + 1);
            }
            else
            {
                i = IndexOfIgnoreCase(text, value, i + 1);
            }
        }
        while (i != -1);

        return -1;
    }

    /// <summary>
    /// Like IndexOfOutsideLiterals, but a hit right after '.', '::' or '-&gt;' is also rejected.
    /// Searching "x" in "o.x + x" returns 6, not 2.
    /// </summary>
    [DebuggerStepThrough]
    internal static int IndexOfUnqualified(string text, string value, int startIndex = 0, bool allowPartial = false, bool caseSensitive = true)
    {
        if (startIndex < 0 || value.Length == 0)
        {
            return -1;
        }

        int i;

        if (caseSensitive)
        {
            i = IndexOfOrdinal(text, value, startIndex);
        }
        else
        {
            i = IndexOfIgnoreCase(text, value, startIndex);
        }

        if (i == -1)
        {
            return -1;
        }

        do
        {
            // The cheap '.' test runs before the literal tests, which rescan the text.
            if (!(i > 0 && text[i - 1] == '.'))
            {
                if (allowPartial || IsWholeWord(text, value, i))
                {
                    if (!(IsInsideStringLiteral(text, i) || IsInsideCharLiteral(text, i)))
                    {
                        // Only the two chars right before the hit are checked, so "o:: x" with a
                        // space is not treated as qualified.
                        if (!(i > 1 && ((text[i - 2] == ':' && text[i - 1] == ':') || (text[i - 2] == '-' && text[i - 1] == '>'))))
                        {
                            return i;
                        }
                    }
                }
            }

            if (caseSensitive)
            {
                i = IndexOfOrdinal(text, value, i + 1);
            }
            else
            {
                i = IndexOfIgnoreCase(text, value, i + 1);
            }
        }
        while (i != -1);

        return -1;
    }

    /// <summary>
    /// With dontCheckLiterals set, matches inside literals count too; a match right after '.',
    /// '::' or '-&gt;' is still skipped.
    /// </summary>
    [DebuggerStepThrough]
    internal static int IndexOfUnqualified(string text, string value, int startIndex, bool allowPartial, bool caseSensitive, bool dontCheckLiterals)
    {
        if (!dontCheckLiterals)
        {
            return IndexOfUnqualified(text, value, startIndex, allowPartial, caseSensitive);
        }

        int i = startIndex;

        while ((i = IndexOfWord(text, value, i, allowPartial, caseSensitive)) > -1)
        {
            if (!IsPrecededByMemberOperator(text, i))
            {
                return i;
            }

            // Resume one past the rejected hit so the same match is not found again.
            i++;
        }

        return -1;
    }

    /// <summary>
    /// The same candidate loop as IndexOfOutsideLiterals without the literal tests: the first
    /// whole-word (or any, with allowPartial) match at or after startIndex.
    /// </summary>
    [DebuggerStepThrough]
    internal static int IndexOfWord(string text, string value, int startIndex, bool allowPartial, bool caseSensitive)
    {
        if (startIndex < 0 || value.Length == 0)
        {
            return -1;
        }

        int i;

        if (caseSensitive)
        {
            i = IndexOfOrdinal(text, value, startIndex);
        }
        else
        {
            i = IndexOfIgnoreCase(text, value, startIndex);
        }

        if (i == -1)
        {
            return -1;
        }

        do
        {
            if (allowPartial || IsWholeWord(text, value, i))
            {
                return i;
            }

            if (caseSensitive)
            {
                i = IndexOfOrdinal(text, value, i + 1);
            }
            else
            {
                i = IndexOfIgnoreCase(text, value, i + 1);
            }
        }
        while (i != -1);

        return -1;
    }

    /// <summary>
    /// Backward scan from closeIndex-1 that counts nested closers, returning the first opener met
    /// while the opener and closer counts are equal. Literals are not skipped, unlike
    /// FindOpeningBracket. In "x(a(b)c)" with closeIndex 7, the ')' at 5 raises closeCount, the '('
    /// at 3 balances it, and the '(' at 1 is returned.
    /// </summary>
    [DebuggerStepThrough]
    internal static int FindOpeningBracketSimple(string text, int closeIndex, BracketType bracketType)
    {
        if (closeIndex < 1)
        {
            return -1;
        }

        int openCount = 0;
        int closeCount = 0;

        if (bracketType == BracketType.Round)
        {
            for (int i = closeIndex - 1; i > 0; i--)
            {
                if (text[i] == '(')
                {
                    if (openCount == closeCount)
                    {
                        return i;
                    }
                    else
                    {
                        openCount++;
                    }
                }
                else if (text[i] == ')')
                {
                    closeCount++;
                }
            }
        }
        else if (bracketType == BracketType.Curly)
        {
            for (int i = closeIndex - 1; i > 0; i--)
            {
                if (text[i] == '{')
                {
                    if (openCount == closeCount)
                    {
                        return i;
                    }
                    else
                    {
                        openCount++;
                    }
                }
                else if (text[i] == '}')
                {
                    closeCount++;
                }
            }
        }
        else if (bracketType == BracketType.Square)
        {
            for (int i = closeIndex - 1; i > 0; i--)
            {
                if (text[i] == '[')
                {
                    if (openCount == closeCount)
                    {
                        return i;
                    }
                    else
                    {
                        openCount++;
                    }
                }
                else if (text[i] == ']')
                {
                    closeCount++;
                }
            }
        }
        else if (bracketType == BracketType.Angle)
        {
            for (int i = closeIndex - 1; i > 0; i--)
            {
                if (text[i] == '<')
                {
                    if (openCount == closeCount)
                    {
                        return i;
                    }
                    else
                    {
                        openCount++;
                    }
                }
                else if (text[i] == '>')
                {
                    closeCount++;
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// '&lt;' and '&gt;' are counted as plain brackets, with none of FindGenericClose's content
    /// tests: in "a&lt;b&gt;" from 1 the result is 3.
    /// </summary>
    [DebuggerStepThrough]
    internal static int FindClosingAngle(string text, int openIndex)
    {
        return FindClosingBracket(text, openIndex, '<', '>');
    }

    /// <summary>
    /// Forward scan from openIndex with depth 1. Only openChar, closeChar and the two quote chars
    /// are looked at, and each literal is jumped over whole, so brackets inside strings do not
    /// count: in "(\")\")" the result is 4. The char at openIndex itself is not read, so the caller
    /// must pass an opener's index.
    /// </summary>
    [DebuggerStepThrough]
    private static int FindClosingBracket(string text, int openIndex, char openChar, char closeChar)
    {
        char[] searchChars = new char[] { openChar, closeChar, '\"', '\''};
        int depth = 1;
        int position = openIndex;

        while (position + 1 < text.Length && (position = text.IndexOfAny(searchChars, position + 1)) > -1)
        {
            if (text[position] == '\'')
            {
                int charEnd = FindCharLiteralEnd(text, position);

                if (charEnd > -1)
                {
                    position = charEnd;
                }
                else
                {
                    return -1;
                }
            }
            else if (text[position] == '\"')
            {
                int stringEnd = FindStringLiteralEnd(text, position);

                if (stringEnd > -1)
                {
                    position = stringEnd;
                }
                else
                {
                    return -1;
                }
            }
            else if (text[position] == openChar)
            {
                depth++;
            }
            else if (text[position] == closeChar)
            {
                depth--;

                if (depth == 0)
                {
                    return position;
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// Only Curly, Round and Square are mapped. Any other type, Angle included, gives -1, so angle
    /// matching goes through FindClosingAngle or FindGenericClose.
    /// </summary>
    [DebuggerStepThrough]
    internal static int FindClosingBracket(string text, int openIndex, BracketType bracketType)
    {
        switch (bracketType)
        {
            case BracketType.Curly:
                return FindClosingBracket(text, openIndex, '{', '}');
            case BracketType.Round:
                return FindClosingBracket(text, openIndex, '(', ')');
            case BracketType.Square:
                return FindClosingBracket(text, openIndex, '[', ']');
            default:
                return -1;
        }
    }

    /// <summary>
    /// Backward match using LastIndexOfOutsideLiterals. Each round takes the nearest opener and the
    /// nearest closer before searchIndex: a nearer closer adds a level and moves the search before
    /// it, otherwise the opener uses up a level. For "f(a(b))" from 6: the ')' at 5 gives depth 2,
    /// the '(' at 3 gives 1, and the '(' at 1 gives 0 and is returned.
    /// </summary>
    [DebuggerStepThrough]
    internal static int FindOpeningBracket(string text, int closeIndex, BracketType bracketType)
    {
        bool found = false;
        int depth = 1;
        int previousClose = -1;
        int previousOpen = -1;
        int searchIndex = closeIndex;

        do
        {
            switch (bracketType)
            {
                case BracketType.Round:
                    previousOpen = LastIndexOfOutsideLiterals(text, '(', searchIndex - 1);

                    // No opener remains before the search point, so there is no match.
                    if (previousOpen == -1)
                    {
                        return -1;
                    }

                    previousClose = LastIndexOfOutsideLiterals(text, ')', searchIndex - 1);

                    break;
                case BracketType.Square:
                    previousOpen = LastIndexOfOutsideLiterals(text, '[', searchIndex - 1);

                    if (previousOpen == -1)
                    {
                        return -1;
                    }

                    previousClose = LastIndexOfOutsideLiterals(text, ']', searchIndex - 1);

                    break;
                case BracketType.Curly:
                    previousOpen = LastIndexOfOutsideLiterals(text, '{', searchIndex - 1);

                    if (previousOpen == -1)
                    {
                        return -1;
                    }

                    previousClose = LastIndexOfOutsideLiterals(text, '}', searchIndex - 1);

                    break;
                case BracketType.Angle:
                    previousOpen = LastIndexOfOutsideLiterals(text, '<', searchIndex - 1);

                    if (previousOpen == -1)
                    {
                        return -1;
                    }

                    previousClose = LastIndexOfOutsideLiterals(text, '>', searchIndex - 1);

                    break;
                default:
                    return -1;
            }

            if (previousClose > -1 && previousClose > previousOpen)
            {
                depth++;
                searchIndex = previousClose;
            }
            else
            {
                depth--;

                if (depth == 0)
                {
                    found = true;
                }
                else
                {
                    // The opener at index 0 was used up but levels remain, so nothing further left
                    // can close them.
                    if (previousOpen == 0)
                    {
                        return -1;
                    }

                    searchIndex = previousOpen;
                }
            }
        }
        while (!found);

        return previousOpen;
    }

    /// <summary>
    /// Trims trailing spaces, keeps the leading indentation, and shrinks each run of two or more
    /// spaces to one, except inside string literals: "x  =   1" becomes "x = 1".
    /// </summary>
    [DebuggerStepThrough]
    internal static void CollapseSpaces(ref string line)
    {
        line = line.TrimEnd(' ');

        if (line.Length == 0)
        {
            return;
        }

        int index = line.Length - line.TrimStart(' ').Length;
        int newLineIndex = line.IndexOf(NewLine, StringComparison.Ordinal);

        while ((index = line.IndexOf("  ", index, StringComparison.Ordinal)) > -1)
        {
            // newLineIndex is recorded once, before any removal. When a run lies past that
            // position, the method stops and leaves the rest as it is.
            if (newLineIndex > -1 && index > newLineIndex)
            {
                return;
            }

            if (IsInsideStringLiteral(line, index))
            {
                // Inside a literal, step one char and leave the spaces alone.
                index++;
            }
            else
            {
                // One space is removed and the search restarts at the same index, so a run of four
                // spaces takes three passes.
                line = line.Remove(index, 1);
            }
        }
    }

    /// <summary>
    /// Backward twin of the forward IndexOfOutsideLiterals: candidates are tried right to left with
    /// the same whole-word and literal tests.
    /// </summary>
    [DebuggerStepThrough]
    internal static int LastIndexOfOutsideLiterals(string text, string value, int startIndex, bool allowPartial, bool caseSensitive)
    {
        if (startIndex < 0 || value.Length == 0)
        {
            return -1;
        }

        int i;

        if (caseSensitive)
        {
            i = LastIndexOfOrdinal(text, value, startIndex);
        }
        else
        {
            i = LastIndexOfIgnoreCase(text, value, startIndex);
        }

        if (i == -1)
        {
            return -1;
        }

        do
        {
            if (allowPartial || IsWholeWord(text, value, i))
            {
                if (!(IsInsideStringLiteral(text, i) || IsInsideCharLiteral(text, i)))
                {
                    return i;
                }
            }

            if (i <= 0)
            {
                break;
            }

            if (caseSensitive)
            {
                i = LastIndexOfOrdinal(text, value, i - 1);
            }
            else
            {
                i = LastIndexOfIgnoreCase(text, value, i - 1);
            }
        }
        while (i != -1);

        return -1;
    }

    /// <summary>
    /// Backward twin of IndexOfUnqualified, with the same qualifier, whole-word and literal tests
    /// applied right to left.
    /// </summary>
    [DebuggerStepThrough]
    internal static int LastIndexOfUnqualified(string text, string value, int startIndex, bool allowPartial, bool caseSensitive)
    {
        if (startIndex < 0 || value.Length == 0)
        {
            return -1;
        }

        int i;

        if (caseSensitive)
        {
            i = LastIndexOfOrdinal(text, value, startIndex);
        }
        else
        {
            i = LastIndexOfIgnoreCase(text, value, startIndex);
        }

        if (i == -1)
        {
            return -1;
        }

        do
        {
            if (!(i > 0 && text[i - 1] == '.'))
            {
                if (allowPartial || IsWholeWord(text, value, i))
                {
                    if (!(IsInsideStringLiteral(text, i) || IsInsideCharLiteral(text, i)))
                    {
                        if (!(i > 1 && ((text[i - 2] == ':' && text[i - 1] == ':') || (text[i - 2] == '-' && text[i - 1] == '>'))))
                        {
                            return i;
                        }
                    }
                }
            }

            if (i <= 0)
            {
                break;
            }

            if (caseSensitive)
            {
                i = LastIndexOfOrdinal(text, value, i - 1);
            }
            else
            {
                i = LastIndexOfIgnoreCase(text, value, i - 1);
            }
        }
        while (i != -1);

        return -1;
    }

    /// <summary>
    /// True when the last whole-word CSharpSource.CommentPrefix outside literals at or before
    /// position lies after the last NewLine at or before position, that is, the comment starts on
    /// the same line. When neither is found, both are -1 and the result is false.
    /// </summary>
    [DebuggerStepThrough]
    internal static bool IsInsideComment(string text, int position)
    {
        if (LastIndexOfOutsideLiterals(text, CSharpSource.CommentPrefix, position, false, true) > text.LastIndexOf(NewLine, position, StringComparison.Ordinal))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Decides from the chars around position, without scanning the line. It is true for the middle
    /// of 'x', for the backslash or the following char of an escape closed two chars later such as
    /// '\n', and near the start of longer escapes beginning with x, 0, u or U. In "c = 'a'",
    /// position 5 gives true. The quote chars themselves give false.
    /// </summary>
    [DebuggerStepThrough]
    internal static bool IsInsideCharLiteral(string text, int position)
    {
        // A neighbour is needed on both sides, so the first and last chars of the text never
        // count.
        if ((position - 1) > -1 && (position + 1) < text.Length)
        {
            if (text[position] == '\\')
            {
                if (text[position - 1] == '\'')
                {
                    if (position + 3 < text.Length)
                    {
                        if (text[position + 1] == 'x' || text[position + 1] == '0' || text[position + 1] == 'u' || text[position + 1] == 'U')
                        {
                            return true;
                        }
                    }

                    if (position + 2 < text.Length)
                    {
                        if (text[position + 2] == '\'')
                        {
                            return true;
                        }
                    }
                }
            }
            else if (text[position - 1] == '\\')
            {
                if ((position - 2) > -1 && text[position - 2] == '\'')
                {
                    if (position + 2 < text.Length)
                    {
                        if (text[position] == 'x' || text[position] == '0' || text[position] == 'u' || text[position] == 'U')
                        {
                            return true;
                        }
                    }

                    if (text[position + 1] == '\'')
                    {
                        return true;
                    }
                }
            }
            else if (text[position - 1] == '\'' && text[position + 1] == '\'')
            {
                // The plain form: a single char with a quote on each side.
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Counts unescaped '"' before position, flipping the state at each one. The quote at position
    /// itself is not counted, so an opening quote reads as outside and a closing quote as inside.
    /// </summary>
    [DebuggerStepThrough]
    internal static bool IsInsideStringLiteral(string text, int position)
    {
        if (text.IndexOf('"') > -1)
        {
            int quoteIndex = -1;
            bool inside = false;

            while ((quoteIndex = text.IndexOf('\"', quoteIndex + 1)) < position && quoteIndex > -1)
            {
                if (!(IsEscaped(text, quoteIndex)))
                {
                    // A '"' with '\'' on both sides is the char literal '"' and leaves the state
                    // as it is. A quote at the first or last char of the text always flips it.
                    if (((quoteIndex > 0 && quoteIndex < text.Length - 1) && (text[quoteIndex - 1] != '\'' || text[quoteIndex + 1] != '\'')) || (quoteIndex <= 0 || quoteIndex >= text.Length - 1))
                    {
                        inside = !inside;
                    }
                }
            }

            return inside;
        }

        return false;
    }

    /// <summary>
    /// True when either literal test holds. The char literal test runs first.
    /// </summary>
    [DebuggerStepThrough]
    internal static bool IsInsideLiteral(string text, int position)
    {
        if (IsInsideCharLiteral(text, position))
        {
            return true;
        }

        if (IsInsideStringLiteral(text, position))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Like IsInsideLiteral, except that every unescaped '"' flips the state, including one written
    /// as the char literal '"'.
    /// </summary>
    [DebuggerStepThrough]
    internal static bool IsInsideLiteralStrict(string text, int position)
    {
        if (IsInsideCharLiteral(text, position))
        {
            return true;
        }

        if (text.IndexOf('\"') > -1)
        {
            bool inside = false;
            int quoteIndex = -1;

            while ((quoteIndex = text.IndexOf('\"', quoteIndex + 1)) < position && quoteIndex > -1)
            {
                bool escaped = false;

                for (int j = quoteIndex - 1; j > -1; j--)
                {
                    if (text[j] != '\\')
                    {
                        break;
                    }
                    else
                    {
                        escaped = !escaped;
                    }
                }

                // The backslash count above is the same rule as IsEscaped.
                if (!escaped)
                {
                    inside = !inside;
                }
            }

            return inside;
        }

        return false;
    }

    /// <summary>
    /// openIndex is the opening quote. 'a' ends at openIndex+2, a two-char escape such as '\n' ends
    /// at openIndex+3, and escapes starting with x, 0, u or U end at the next quote found.
    /// </summary>
    [DebuggerStepThrough]
    internal static int FindCharLiteralEnd(string line, int openIndex)
    {
        if ((openIndex + 1) < line.Length && line[openIndex + 1] == '\\')
        {
            if ((openIndex + 2) < line.Length)
            {
                if (line[openIndex + 2] == 'x' || line[openIndex + 2] == '0' || line[openIndex + 2] == 'u' || line[openIndex + 2] == 'U')
                {
                    // The length of these escapes varies, so their end is the first quote at or
                    // after the escape letter, or -1 if there is none.
                    return line.IndexOf('\'', openIndex + 2);
                }
                else if ((openIndex + 3 < line.Length) && line[openIndex + 3] == '\'')
                {
                    return openIndex + 3;
                }
            }
        }
        else if ((openIndex + 2) < line.Length && line[openIndex + 2] == '\'')
        {
            return openIndex + 2;
        }

        // The chars do not form a char literal, for example a lone apostrophe, so -1 is returned.
        return -1;
    }

    /// <summary>
    /// The first unescaped '"' after openIndex, so a '"' preceded by an odd run of backslashes is
    /// passed over. An unterminated literal gives -1.
    /// </summary>
    [DebuggerStepThrough]
    internal static int FindStringLiteralEnd(string line, int openIndex)
    {
        int i = openIndex;

        while ((i = line.IndexOf('\"', i + 1)) > -1)
        {
            if (!(IsEscaped(line, i)))
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Each opener before position is visited, nearest first and outside literals. If its closer
    /// lies after position, or it never closes, position is inside. In "f(a, g(b), c)" at 'c' (11),
    /// the '(' at 6 closes at 8 and is passed, and the '(' at 1 closes at 12, so the result is
    /// true.
    /// </summary>
    [DebuggerStepThrough]
    internal static bool IsInsideBrackets(string text, int position, BracketType bracketType)
    {
        // Position 0 has nothing before it that could open a bracket.
        if (position < 1)
        {
            return false;
        }

        int i;

        switch (bracketType)
        {
            case BracketType.Round:
                i = position;

                while (i > 0 && (i = LastIndexOfOutsideLiterals(text, '(', i - 1)) > -1)
                {
                    int closeIndex = FindClosingBracket(text, i, BracketType.Round);

                    if (closeIndex > position || closeIndex == -1)
                    {
                        return true;
                    }
                }

                break;
            case BracketType.Square:
                i = position;

                while (i > 0 && (i = LastIndexOfOutsideLiterals(text, '[', i - 1)) > -1)
                {
                    int closeIndex = FindClosingBracket(text, i, BracketType.Square);

                    if (closeIndex > position || closeIndex == -1)
                    {
                        return true;
                    }
                }

                break;
            case BracketType.Curly:
                i = position;

                while (i > 0 && (i = LastIndexOfOutsideLiterals(text, '{', i - 1)) > -1)
                {
                    int closeIndex = FindClosingBracket(text, i, BracketType.Curly);

                    if (closeIndex > position || closeIndex == -1)
                    {
                        return true;
                    }
                }

                break;
            case BracketType.Angle:
                i = position;

                while (i > 0 && (i = LastIndexOfOutsideLiterals(text, '<', i - 1)) > -1)
                {
                    // For angles, only a '<' that FindGenericClose accepts counts, and an unclosed
                    // one does not.
                    int closeIndex = FindGenericClose(text, i);

                    if (closeIndex > position)
                    {
                        return true;
                    }
                }

                break;
        }

        return false;
    }

    /// <summary>
    /// Counts top-level groups only: after each group the search jumps past its closer, so nested
    /// groups are not counted. "a[1][b[2]]" gives 2. Counting stops at the first unclosed group,
    /// and types other than Round and Square give 0.
    /// </summary>
    [DebuggerStepThrough]
    internal static int CountBracketGroups(string expression, BracketType bracketType)
    {
        int count = 0;
        int i = -1;
        char openChar;

        switch (bracketType)
        {
            case BracketType.Round:
                openChar = '(';
                break;
            case BracketType.Square:
                openChar = '[';
                break;
            default:
                return 0;
        }

        while ((i = expression.IndexOf(openChar, i + 1)) > -1)
        {
            int closeIndex = FindClosingBracket(expression, i, bracketType);

            // An unclosed group ends the count, and nothing after it is looked at.
            if (closeIndex == -1)
            {
                break;
            }

            count++;
            i = closeIndex;
        }

        return count;
    }

    /// <summary>
    /// Same walk as CountBracketGroups, returning each top-level group with its brackets:
    /// "a[1][b[2]]" gives "[1]" and "[b[2]]".
    /// </summary>
    [DebuggerStepThrough]
    internal static List<string> GetBracketGroups(string expression, BracketType bracketType)
    {
        char openChar;

        switch (bracketType)
        {
            case BracketType.Round:
                openChar = '(';
                break;
            case BracketType.Square:
                openChar = '[';
                break;
            default:
                // Other bracket types give null, not an empty list, so callers must check for
                // null.
                return null;
        }

        List<string> groups = new List<string>();
        int i = -1;
        int closeIndex;

        for (; (i = expression.IndexOf(openChar, i + 1)) > -1; i = closeIndex)
        {
            closeIndex = FindClosingBracket(expression, i, bracketType);

            if (closeIndex == -1)
            {
                break;
            }

            groups.Add(expression.Substring(i, 1 + closeIndex - i));
        }

        return groups;
    }

    /// <summary>
    /// Counts ordinal matches with no word-boundary test. Each search restarts one past the last
    /// hit, so overlaps count: "aa" occurs twice in "aaa". With includeLiterals false, hits inside
    /// char literals are dropped.
    /// </summary>
    [DebuggerStepThrough]
    internal static int CountOccurrences(string text, string value, bool includeLiterals)
    {
        if (text.Length == 0)
        {
            return 0;
        }

        int count = 0;
        int i = -1;

        while (true)
        {
            i = IndexOfOrdinal(text, value, i + 1);

            if (i <= -1)
            {
                break;
            }

            if (includeLiterals)
            {
                count++;
            }
            else
            {
                // A hit inside a string literal makes the search skip to that literal's closing
                // quote, so the rest of the literal is never rescanned. An unclosed literal ends
                // the count.
                if (IsInsideStringLiteral(text, i))
                {
                    i = FindStringLiteralEnd(text, i);

                    if (i == -1)
                    {
                        break;
                    }

                    continue;
                }

                if (!IsInsideCharLiteral(text, i))
                {
                    count++;
                }
            }
        }

        return count;
    }

    /// <summary>
    /// Same as the three-argument overload, plus a whole-word filter applied before the literal
    /// tests.
    /// </summary>
    [DebuggerStepThrough]
    internal static int CountOccurrences(string text, string value, bool allowPartial, bool includeLiterals)
    {
        if (text.Length == 0)
        {
            return 0;
        }

        int count = 0;
        int i = -1;

        while (true)
        {
            i = IndexOfOrdinal(text, value, i + 1);

            if (i <= -1)
            {
                break;
            }

            // A hit that fails the word test is skipped, and the loop resumes one char later.
            if (!allowPartial)
            {
                if (!IsWholeWord(text, value, i))
                {
                    continue;
                }
            }

            if (includeLiterals)
            {
                count++;
            }
            else
            {
                if (IsInsideStringLiteral(text, i))
                {
                    i = FindStringLiteralEnd(text, i);

                    if (i == -1)
                    {
                        break;
                    }

                    continue;
                }

                if (!IsInsideCharLiteral(text, i))
                {
                    count++;
                }
            }
        }

        return count;
    }

    /// <summary>
    /// Char version of the same count. Hits inside string literals skip to the literal's end, and
    /// hits inside char literals are dropped unless includeLiterals is set.
    /// </summary>
    [DebuggerStepThrough]
    internal static int CountOccurrences(string text, char value, bool includeLiterals)
    {
        if (text.Length == 0)
        {
            return 0;
        }

        int count = 0;
        int i = -1;

        while (true)
        {
            i = text.IndexOf(value, i + 1);

            if (i <= -1)
            {
                break;
            }

            if (includeLiterals)
            {
                count++;
            }
            else
            {
                if (IsInsideStringLiteral(text, i))
                {
                    i = FindStringLiteralEnd(text, i);

                    if (i == -1)
                    {
                        break;
                    }

                    continue;
                }

                if (!IsInsideCharLiteral(text, i))
                {
                    count++;
                }
            }
        }

        return count;
    }

    /// <summary>
    /// Returns '\0' when only whitespace remains or startIndex is at or past the end.
    /// </summary>
    [DebuggerStepThrough]
    internal static char NextNonWhitespaceChar(string text, int startIndex)
    {
        for (int i = startIndex; i < text.Length; i++)
        {
            if (!char.IsWhiteSpace(text[i]))
            {
                return text[i];
            }
        }

        return '\0';
    }

    /// <summary>
    /// Index form of NextNonWhitespaceChar, giving -1 when none is found.
    /// </summary>
    [DebuggerStepThrough]
    internal static int NextNonWhitespaceIndex(string text, int startIndex)
    {
        for (int i = startIndex; i < text.Length; i++)
        {
            if (!char.IsWhiteSpace(text[i]))
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Includes startIndex itself, which must be below text.Length. Returns '\0' when only
    /// whitespace precedes it.
    /// </summary>
    [DebuggerStepThrough]
    internal static char PreviousNonWhitespaceChar(string text, int startIndex)
    {
        for (int i = startIndex; i > -1; i--)
        {
            if (!char.IsWhiteSpace(text[i]))
            {
                return text[i];
            }
        }

        return '\0';
    }

    /// <summary>
    /// After the leading whitespace is trimmed, the text up to the first whitespace char: "  int x"
    /// gives "int".
    /// </summary>
    [DebuggerStepThrough]
    internal static string FirstWord(string text)
    {
        text = text.TrimStart();

        for (int i = 0; i < text.Length; i++)
        {
            if (char.IsWhiteSpace(text[i]))
            {
                return text.Substring(0, i);
            }
        }

        return text;
    }

    /// <summary>
    /// Mirror of FirstWord: "int  x " gives "x".
    /// </summary>
    [DebuggerStepThrough]
    internal static string LastWord(string text)
    {
        text = text.TrimEnd();

        for (int i = text.Length - 1; i > -1; i--)
        {
            if (char.IsWhiteSpace(text[i]))
            {
                return text.Substring(i + 1);
            }
        }

        return text;
    }

    [DebuggerStepThrough]
    internal static string FirstIdentifier(string text)
    {
        text = text.TrimStart();

        if (text.Length == 0)
        {
            return "";
        }

        if (!IsIdentifierStartChar(text[0]))
        {
            return "";
        }

        for (int i = 1; i < text.Length; i++)
        {
            if (!IsLetter(text[i]) && !char.IsDigit(text, i) && text[i] != '_')
            {
                return text.Substring(0, i);
            }
        }

        return text;
    }

    /// <summary>
    /// Like FirstIdentifier, but it reads on through '.', '::' and '-&gt;', so "a.b-&gt;c(x)" gives
    /// "a.b-&gt;c".
    /// </summary>
    [DebuggerStepThrough]
    internal static string FirstQualifiedIdentifier(string text)
    {
        text = text.TrimStart();

        if (text.Length == 0)
        {
            return "";
        }

        if (!IsIdentifierStartChar(text[0]))
        {
            return "";
        }

        bool afterOperator = false;

        for (int i = 1; i < text.Length; i++)
        {
            if (!IsLetter(text[i]) && !char.IsDigit(text, i) && text[i] != '_')
            {
                // '@' is accepted only right after an operator, as in "a.@class".
                if (afterOperator && text[i] == '@')
                {
                    afterOperator = false;
                    continue;
                }
                else if (text[i] == '.')
                {
                    afterOperator = true;
                    continue;
                }
                else if (i < text.Length - 1)
                {
                    // Each two-char operator is passed over whole with the extra i++.
                    if (text[i] == ':' && text[i + 1] == ':')
                    {
                        afterOperator = true;
                        i++;
                        continue;
                    }
                    else if (text[i] == '-' && text[i + 1] == '>')
                    {
                        afterOperator = true;
                        i++;
                        continue;
                    }
                    else
                    {
                        return text.Substring(0, i);
                    }
                }
                else
                {
                    return text.Substring(0, i);
                }
            }
            else
            {
                afterOperator = false;
            }
        }

        return text;
    }

    /// <summary>
    /// Cuts the trimmed text at the first delimiter other than '.': "System.Console.WriteLine(x)"
    /// gives "System.Console.WriteLine". ':' and '-' are delimiters, so "a::b" gives "a".
    /// </summary>
    [DebuggerStepThrough]
    internal static string FirstQualifiedToken(string text)
    {
        text = text.TrimStart();

        if (text.Length == 0)
        {
            return "";
        }

        int length = text.Length;

        for (int c = 0; c <= text.Length - 1; c++)
        {
            if (Delimiters.IndexOf(text[c]) > -1 && text[c] != '.')
            {
                length = c;

                break;
            }
        }

        if (length == 0)
        {
            return "";
        }

        return text.Substring(0, length).Trim();
    }

    [DebuggerStepThrough]
    internal static string LastIdentifier(string text)
    {
        text = text.TrimEnd();

        if (text.Length == 0)
        {
            return "";
        }

        // Trailing '-' or ':' chars glued to the previous char are trimmed first, so "ns::" gives
        // "ns". With a space before them, as in "x -", they stay, and the result is "".
        if (OrdinalStringExtensions.EndsWithChar(text, '-') || OrdinalStringExtensions.EndsWithChar(text, ':'))
        {
            if (text.Length - 2 > 0 && text[text.Length - 2] != ' ')
            {
                text = text.TrimEnd('-', ':');
            }
        }

        int i;

        for (i = text.Length - 1; i > -1; i--)
        {
            if (text[i] == '@')
            {
                return text.Substring(i);
            }
            else if (!IsLetter(text[i]) && !char.IsDigit(text, i) && text[i] != '_')
            {
                return text.Substring(i + 1);
            }
        }

        return text;
    }

    /// <summary>
    /// Backward twin of FirstQualifiedIdentifier: it passes over '.', '::' and '-&gt;', so
    /// "(a.b-&gt;c" gives "a.b-&gt;c".
    /// </summary>
    [DebuggerStepThrough]
    internal static string LastQualifiedIdentifier(string text)
    {
        text = text.TrimEnd();

        if (text.Length == 0)
        {
            return "";
        }

        if (OrdinalStringExtensions.EndsWithChar(text, '-') || OrdinalStringExtensions.EndsWithChar(text, ':'))
        {
            if (text.Length - 2 > 0 && text[text.Length - 2] != ' ')
            {
                text = text.TrimEnd('-', ':');
            }
        }

        int i;

        for (i = text.Length - 1; i > -1; i--)
        {
            if (!IsLetter(text[i]) && !char.IsDigit(text, i) && text[i] != '_')
            {
                // The i-- here and the loop's i-- together step over both chars of the operator.
                if (i > 0 && text[i - 1] == ':' && text[i] == ':')
                {
                    i--;
                }
                else if (i > 0 && text[i - 1] == '-' && text[i] == '>')
                {
                    i--;
                }
                else if (text[i] == '@')
                {
                    // An '@' that does not follow an operator starts the name and ends the scan.
                    // After an operator it is passed over, so "x + o.@y" gives "o.@y".
                    if (i > 1 && (text[i - 1] != '.' && (text[i - 2] != ':' || text[i - 1] != ':') && (text[i - 2] != '-' || text[i - 1] != '>')))
                    {
                        return text.Substring(i);
                    }
                }
                else if (i <= 0 || text[i] != '.')
                {
                    return text.Substring(i + 1);
                }
            }
        }

        return text;
    }

    /// <summary>
    /// Backward twin of FirstQualifiedToken: "x = a.b.c" gives "a.b.c".
    /// </summary>
    [DebuggerStepThrough]
    internal static string LastQualifiedToken(string text)
    {
        text = text.TrimEnd();

        if (text.Length == 0)
        {
            return "";
        }

        int length = text.Length;

        for (int c = text.Length - 1; c > -1; c--)
        {
            if (Delimiters.IndexOf(text[c]) > -1 && text[c] != '.')
            {
                // length becomes the number of chars after the delimiter.
                length = text.Length - 1 - c;

                break;
            }
        }

        if (length == 0)
        {
            return "";
        }

        return text.Substring(text.Length - length, length).Trim();
    }

    /// <summary>
    /// The text strictly between the opener and its closer: for "f(a, (b))" with openIndex 1 it
    /// gives "a, (b)". An unmatched opener also gives "", the same as an empty pair. Angle brackets
    /// are matched by plain counting, without the generic test.
    /// </summary>
    [DebuggerStepThrough]
    internal static string GetBracketContents(string text, int openIndex, BracketType bracketType)
    {
        int closeIndex;

        if (bracketType == BracketType.Angle)
        {
            closeIndex = FindClosingBracket(text, openIndex, '<', '>');
        }
        else
        {
            closeIndex = FindClosingBracket(text, openIndex, bracketType);
        }

        if (closeIndex > -1)
        {
            return text.Substring(openIndex + 1, closeIndex - openIndex - 1);
        }

        return "";
    }

    /// <summary>
    /// The caller supplies the closer, and -1 means none was found.
    /// </summary>
    [DebuggerStepThrough]
    internal static string GetBracketContents(string text, int openIndex, int closeIndex)
    {
        if (closeIndex > -1)
        {
            return text.Substring(openIndex + 1, closeIndex - openIndex - 1);
        }

        return "";
    }

    /// <summary>
    /// value must not be empty. The test at each end is made only when that end of value is not
    /// itself a delimiter. An operator such as "+=" therefore matches anywhere, while "int" needs a
    /// delimiter or the text edge on both sides: it fails inside "print" and passes in "(int)".
    /// </summary>
    [DebuggerStepThrough]
    internal static bool IsWholeWord(string text, string value, int position)
    { 
        if (position > 0 && Delimiters.IndexOf(value[0]) == -1 && Delimiters.IndexOf(text[position - 1]) == -1)
        {
            return false;
        }

        if ((position + value.Length) < text.Length && Delimiters.IndexOf(value[value.Length - 1]) == -1 && Delimiters.IndexOf(text[position + value.Length]) == -1)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Builds the result by repeated concatenation. A count of zero or less gives "".
    /// </summary>
    [DebuggerStepThrough]
    internal static string Repeat(int count, string value)
    {
        string result = "";

        for (int i = 1; i <= count; i++)
        {
            result += value;
        }

        return result;
    }

    /// <summary>
    /// Counts unclosed (, { and [ before position, stepping over string and char literals. A
    /// negative total from stray closers is returned as 0. An unclosed literal runs to the end of
    /// the line, so nothing after it is counted.
    /// </summary>
    [DebuggerStepThrough]
    internal static int GetNestingDepth(string line, int position)
    {
        int depth = 0;

        for (int i = 0; i < position; i++)
        {
            if (!char.IsWhiteSpace(line[i]))
            {
                if (line[i].ToString() == Quote)
                {
                    // Jump to the closing quote. If there is none, i becomes -1 and the scan stops
                    // below.
                    i = FindStringLiteralEnd(line, i);
                }
                else if (line[i] == '\'')
                {
                    // For an escape, the start moves past the backslash so that the quote search
                    // begins after the escaped char: in '\'' the search from index 3 finds the
                    // closing quote, not the escaped one at 2.
                    if (i + 1 < line.Length && line[i + 1] == '\\')
                    {
                        i++;
                    }

                    i = i + 2 > line.Length ? -1 : line.IndexOf('\'', i + 2);
                }
                else if (line[i] == '(' || line[i] == '{' || line[i] == '[')
                {
                    depth++;
                }
                else if (line[i] == ')' || line[i] == '}' || line[i] == ']')
                {
                    depth--;
                }

                if (i == -1)
                {
                    break;
                }
            }
        }

        if (depth < 0)
        {
            return 0;
        }

        return depth;
    }

    /// <summary>
    /// Finds the closer of openIndex, then, while the next non-whitespace char is another opener of
    /// the same kind, moves on to that group's closer. For "a[1] [2] + b" from 1, the result is the
    /// ']' after 2. Curly returns the first closer without chaining.
    /// </summary>
    [DebuggerStepThrough]
    internal static int FindEndOfBracketChain(string text, int openIndex, BracketType bracketType)
    {
        if (openIndex == -1)
        {
            return -1;
        }

        int closeIndex = FindClosingBracket(text, openIndex, bracketType);
        char openChar = '\0';

        switch (bracketType)
        {
            case BracketType.Round:
                openChar = '(';
                break;
            case BracketType.Square:
                openChar = '[';
                break;
            case BracketType.Angle:
                openChar = '<';
                break;
            default:
                return closeIndex;
        }

        bool searching = true;

        while (searching)
        {
            if (closeIndex == -1)
            {
                return -1;
            }
            else if (text.Length > closeIndex + 1)
            {
                if (NextNonWhitespaceChar(text, closeIndex + 1) == openChar)
                {
                    // Only whitespace lies between, so IndexOf finds the same opener that
                    // NextNonWhitespaceChar saw.
                    int nextOpen = text.IndexOf(openChar, closeIndex + 1);
                    closeIndex = FindClosingBracket(text, nextOpen, bracketType);
                }
                else
                {
                    searching = false;
                }
            }
            else
            {
                searching = false;
            }
        }

        return closeIndex;
    }

    /// <summary>
    /// Mirror of FindEndOfBracketChain, but it chains only when a closer sits directly before the
    /// opener, with no whitespace allowed. For "a[1][2]" from 6, it goes to 4, then through the ']'
    /// at 3 to 1.
    /// </summary>
    [DebuggerStepThrough]
    internal static int FindStartOfBracketChain(string text, int closeIndex, BracketType bracketType)
    {
        if (closeIndex == -1)
        {
            return -1;
        }

        int openIndex = FindOpeningBracket(text, closeIndex, bracketType);
        char closeChar = '\0';

        switch (bracketType)
        {
            case BracketType.Round:
                closeChar = ')';
                break;
            case BracketType.Square:
                closeChar = ']';
                break;
            case BracketType.Angle:
                closeChar = '>';
                break;
            default:
                return closeIndex;
        }

        bool searching = true;

        while (searching)
        {
            if (openIndex > 0)
            {
                if (text[openIndex - 1] == closeChar)
                {
                    openIndex = FindOpeningBracket(text, openIndex - 1, bracketType);
                }
                else
                {
                    searching = false;
                }
            }
            else
            {
                searching = false;
            }
        }

        return openIndex;
    }

    /// <summary>
    /// Walks up from startLine inclusive and returns the leading whitespace of the first line that
    /// is not blank, not the literal "ignore", and does not start with CSharpSource.CommentPrefix
    /// or '#' after its indentation. Returns "" when there is no such line. startLine must be a
    /// valid index.
    /// </summary>
    [DebuggerStepThrough]
    internal static string GetPreviousIndentation(List<string> lines, int startLine)
    {
        for (int i = startLine; i >= 0; i--)
        {
            if (lines[i].Trim().Length > 0 && lines[i] != "ignore" && !lines[i].TrimStart().StartsWith(CSharpSource.CommentPrefix, StringComparison.Ordinal) && !OrdinalStringExtensions.StartsWithChar(lines[i].TrimStart(), '#'))
            {
                return GetLeadingWhitespace(lines[i]);
            }
        }

        return "";
    }

    /// <summary>
    /// Walks down from startLine inclusive, skipping only blank lines, and returns the first other
    /// line's leading whitespace, or "".
    /// </summary>
    [DebuggerStepThrough]
    internal static string GetNextIndentation(List<string> lines, int startLine)
    {
        for (int i = startLine; i < lines.Count; i++)
        {
            if (lines[i].Trim().Length > 0)
            {
                return GetLeadingWhitespace(lines[i]);
            }
        }

        return "";
    }

    /// <summary>
    /// levels copies of CommonUtilities.Indentation. Zero or negative levels give "".
    /// </summary>
    [DebuggerStepThrough]
    internal static string GetIndent(int levels)
    {
        string result = "";

        for (int i = 1; i <= levels; i++)
        {
            result += CommonUtilities.Indentation;
        }

        return result;
    }

    /// <summary>
    /// Acts only when OptionsManager.LeadingWhiteSpace is set and the indent unit occurs somewhere
    /// in the line. Then each whole unit within the leading whitespace becomes one tab. A leftover
    /// shorter than a unit, and everything after the indentation, stay unchanged.
    /// </summary>
    [DebuggerStepThrough]
    internal static string ConvertIndentToTabs(string line)
    {
        if (OptionsManager.LeadingWhiteSpace)
        {
            int indentUnitIndex = line.IndexOf(CommonUtilities.Indentation, StringComparison.Ordinal);

            if (indentUnitIndex > -1)
            {
                int indentLength = line.Length - line.TrimStart().Length;

                if (indentLength > 0)
                {
                    // Replace is applied only to the indentation prefix, so indent-unit text later
                    // in the line is not touched.
                    return line.Substring(0, indentLength).Replace(CommonUtilities.Indentation, Tab) + line.Substring(indentLength);
                }
            }
        }

        return line;
    }

    /// <summary>
    /// Blank lines, and lines whose first char is '#', are left alone. Shrinking replaces the
    /// indentation with newIndent while keeping any depth beyond oldIndent. Growing prepends spaces
    /// for the difference. Equal lengths change nothing.
    /// </summary>
    [DebuggerStepThrough]
    internal static void AdjustIndentation(ref string line, string oldIndent, string newIndent)
    {
        if (line.Trim().Length == 0)
        {
            return;
        }

        if (OrdinalStringExtensions.StartsWithChar(line, '#'))
        {
            return;
        }

        int indentLength = GetLeadingWhitespace(line).Length;

        if (oldIndent.Length > newIndent.Length)
        {
            if (indentLength > oldIndent.Length)
            {
                // indentLength exceeds oldIndent.Length, so the chars cut here are all whitespace.
                // With an old indent of 8, a new indent of 4 and a line indented 12, the line ends
                // up indented 8.
                line = newIndent + line.Substring(oldIndent.Length);
            }
            else
            {
                line = newIndent + line.TrimStart();
            }
        }
        else if (oldIndent.Length < newIndent.Length)
        {
            int extra = newIndent.Length - oldIndent.Length;

            // Spaces are added even when newIndent holds tabs.
            line = line.PadLeft(line.Length + extra, ' ');
        }
    }

    /// <summary>
    /// The whitespace beyond baseIndent, given only when the line starts with baseIndent exactly:
    /// base "    " and line "      x" give "  ".
    /// </summary>
    [DebuggerStepThrough]
    internal static string GetExtraIndentation(string baseIndent, string line)
    {
        if (line.StartsWith(baseIndent, StringComparison.Ordinal))
        {
            string indent = GetLeadingWhitespace(line);

            if (indent.Length > baseIndent.Length)
            {
                return indent.Substring(baseIndent.Length);
            }
        }

        return "";
    }

    /// <summary>
    /// The first count chars are removed only when all of them are whitespace and the line is
    /// longer than count, so a line of exactly count spaces stays as it is.
    /// </summary>
    [DebuggerStepThrough]
    internal static void RemoveLeadingSpaces(ref string line, int count)
    {
        if (line.Length > count && line.Substring(0, count).Trim().Length == 0)
        {
            line = line.Remove(0, count);
        }
    }

    /// <summary>
    /// One space is inserted at position unless the char at position or the one before it is
    /// already a space. Position 0 does nothing, and position must be below text.Length: "a=b" at 1
    /// becomes "a =b".
    /// </summary>
    [DebuggerStepThrough]
    internal static void InsertSpaceIfNeeded(ref string text, int position)
    {
        if (position > 0)
        {
            if (text[position] != ' ' && text[position - 1] != ' ')
            {
                text = text.Insert(position, " ");
            }
        }
    }

    /// <summary>
    /// Three gates decide whether a '&lt;' opens a generic argument list. A next non-whitespace
    /// char of '(' or '=' rejects it at once. A closer must be found by plain counting. The span
    /// must pass IsGenericArgumentList. "List&lt;int&gt; x" from 4 gives 8, and in "if (i &lt; n) j
    /// &gt; 0" the span holds ')', so the result is -1.
    /// </summary>
    [DebuggerStepThrough]
    internal static int FindGenericClose(string line, int openIndex)
    {
        if (openIndex < 0 || openIndex >= line.Length || line[openIndex] != '<')
        {
            return -1;
        }

        if (openIndex + 1 < line.Length)
        {
            char next = NextNonWhitespaceChar(line, openIndex + 1);

            if (next == '(' || next == '=')
            {
                return -1;
            }
        }

        int closeIndex = FindClosingBracket(line, openIndex, '<', '>');

        if (closeIndex == -1)
        {
            return -1;
        }

        string generic = line.Substring(openIndex, 1 + closeIndex - openIndex);

        if (IsGenericArgumentList(generic))
        {
            return closeIndex;
        }

        return -1;
    }

    /// <summary>
    /// Backward twin of FindGenericClose: the opener is found with FindOpeningBracket (literals
    /// skipped), and the span must pass the same content test.
    /// </summary>
    [DebuggerStepThrough]
    internal static int FindGenericOpen(string line, int closeIndex)
    {
        if (closeIndex < 1 || closeIndex >= line.Length || line[closeIndex] != '>')
        {
            return -1;
        }

        int openIndex = FindOpeningBracket(line, closeIndex, BracketType.Angle);

        if (openIndex == -1)
        {
            return -1;
        }

        string generic = line.Substring(openIndex, 1 + closeIndex - openIndex);

        if (IsGenericArgumentList(generic))
        {
            return openIndex;
        }

        return -1;
    }

    /// <summary>
    /// Receives the span including both angle brackets and judges only the inner text.
    /// </summary>
    [DebuggerStepThrough]
    private static bool IsGenericArgumentList(string generic)
    {
        generic = generic.Substring(1, generic.Length - 2).Trim();

        // A lone "?" is accepted as an argument list by itself.
        if (generic == "?")
        {
            return true;
        }

        generic = generic.TrimEnd('&', ' ');

        // After trailing '&' and spaces are trimmed, a leading "typename " or "class " is accepted
        // outright, with no char test.
        if (generic.StartsWith("typename ", StringComparison.Ordinal) || generic.StartsWith("class ", StringComparison.Ordinal))
        {
            return true;
        }

        for (int i = 0; i < generic.Length; i++)
        {
            if (generic[i] == '=')
            {
                // A single '=' is allowed, as in "<T = int>", but "==" means a comparison and
                // rejects the span. Any char outside the allowed set, such as '+' in "<a + b>",
                // also rejects it.
                if (i + 1 < generic.Length && generic[i + 1] == '=')
                {
                    return false;
                }
            }
            else if (!char.IsWhiteSpace(generic[i]) && !IsLetter(generic[i]) && !char.IsDigit(generic[i]) && generic[i] != '_' && generic[i] != '<' && generic[i] != '>' && generic[i] != '.' && generic[i] != ',' && generic[i] != '[' && generic[i] != ']' && generic[i] != '@' && generic[i] != '^' && generic[i] != '*' && generic[i] != '%' && generic[i] != '&' && generic[i] != ':')
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Replaces the first whole-word, case-sensitive, unqualified match.
    /// </summary>
    [DebuggerStepThrough]
    internal static void ReplaceUnqualified(ref string text, string oldValue, string newValue)
    {
        ReplaceUnqualified(ref text, oldValue, newValue, false, false, true);
    }

    /// <summary>
    /// Replaces whole-word, case-sensitive, unqualified matches: all of them or only the first.
    /// </summary>
    [DebuggerStepThrough]
    internal static void ReplaceUnqualified(ref string text, string oldValue, string newValue, bool replaceAll)
    {
        ReplaceUnqualified(ref text, oldValue, newValue, replaceAll, false, true);
    }

    /// <summary>
    /// Case-sensitive form of ReplaceOutsideLiterals.
    /// </summary>
    [DebuggerStepThrough]
    internal static void ReplaceOutsideLiterals(ref string text, string oldValue, string newValue, bool replaceAll, bool allowPartial)
    {
        ReplaceOutsideLiterals(ref text, oldValue, newValue, replaceAll, allowPartial, true);
    }

    /// <summary>
    /// Replaces every whole-word, case-sensitive match outside string and char literals.
    /// </summary>
    [DebuggerStepThrough]
    internal static void ReplaceOutsideLiterals(ref string text, string oldValue, string newValue)
    {
        ReplaceOutsideLiterals(ref text, oldValue, newValue, true, false, true);
    }

    /// <summary>
    /// True when the expression holds a '+' or '-' after its first character, outside brackets and
    /// outside string and char literals: "a - b" gives true, "-5" and "f(a - b)" give false.
    /// </summary>
    [DebuggerStepThrough]
    internal static bool IsSignedExpression(string expression)
    {
        expression = expression.Trim();
        int depth = 0;

        // The loop starts at index 1, so a sign on the first char is never counted. depth tracks
        // brackets without skipping literals, so only signs at depth 0 are tested against the
        // literal checks.
        for (int i = 1; i < expression.Length; i++)
        {
            char c = expression[i];

            if (c == '(' || c == '[' || c == '{')
            {
                depth++;
            }
            else if (c == ')' || c == ']' || c == '}')
            {
                depth--;
            }
            else if ((c == '+' || c == '-') && depth == 0 && !IsInsideStringLiteral(expression, i) && !IsInsideCharLiteral(expression, i))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The character at index, or '\0' when index lies outside the text.
    /// </summary>
    [DebuggerStepThrough]
    internal static char CharAt(string text, int index)
    {
        if (index < 0 || index >= text.Length)
        {
            return '\0';
        }

        return text[index];
    }
}
