/*
 * Inspects and rewrites single source lines, and lists of lines, as plain strings, using
 * StringFunctions for bracket matching and literal-aware searching. The core is operand
 * extraction: GetLeftOperand and GetRightOperand map the operator at an index to a precedence
 * level, then walk outward across names, bracket groups, literals and qualifiers. Along the way
 * SkipOperatorBefore and SkipOperatorAfter absorb operators drawn from the cumulative lists built
 * by the static constructor. The declaration tests strip type arguments first and then look for a
 * type name, one space and a variable name. The line-list helpers scan forward or backward, treat
 * the exact text "ignore" as a removed line, and track #if nesting. Results depend on the global
 * CSharpSource.SourceCodeType and TargetCodeType, so both must be set before any call.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The only state is the operator lists, which the static constructor fills once; every method
/// reads them, its arguments and the CSharpSource settings, and changes only what it is given
/// through ref parameters or the list argument.
/// </summary>
internal static class CodeLineHelper {
    /// <summary>
    /// Each list holds the operators of its own level plus those of every tighter level, in
    /// tightest-first order, so a looser list is a superset of the tighter ones. For example,
    /// AdditiveOperators is "!", "~", "++", "--", "*", "/", "%", "+", "-".
    /// </summary>
    private static readonly List<string> UnaryOperators = new List<string>();
    private static readonly List<string> MultiplicativeOperators = new List<string>();
    private static readonly List<string> AdditiveOperators = new List<string>();
    private static readonly List<string> BitShiftOperators = new List<string>();
    private static readonly List<string> RelationalOperators = new List<string>();
    private static readonly List<string> EqualityOperators = new List<string>();
    private static readonly List<string> BitwiseOperators = new List<string>();
    /// <summary>
    /// LogicalOperators ends up with all 23 entries: 4 unary, 3 multiplicative, 2 additive, 3
    /// shift, 4 relational, 2 equality, 3 bitwise and 2 logical.
    /// </summary>
    private static readonly List<string> LogicalOperators = new List<string>();
    /// <summary>
    /// Values run from tightest binding to loosest; GetOperators maps each one to the list of
    /// operators an operand may still extend across at that level, and None maps to no list, so no
    /// operator is crossed.
    /// </summary>
    private enum OperatorPrecedence { UnaryOps, MultiplicativeOrHigher, AdditiveOrHigher, BitShiftsOrHigher, RelationalOrHigher,
        EqualityOrHigher, BitwiseOrHigher, LogicalOrHigher, None };
    /// <summary>
    /// IsVariableName rejects a token holding any of these chars. '.' is missing, so dotted names
    /// pass; '@' is also missing because it is checked on its own. ':', '-' and '&gt;' appear here,
    /// which is why "::" and "-&gt;" are folded to '.' before the test.
    /// </summary>
    private static readonly char[] NonIdentifierChars = new[] { ' ', '{', '}', '[', ']', '(', ')', '=', ',', '/', '<', '>', '+', '*', '-', ';', ':',
        '"', '^', '~', '#', '%', '&', '|', '\'', '\\', '?' };
    /// <summary>
    /// The statements must run in this order: each list copies the finished list of the previous
    /// level and then adds its own operators, so filling a list before the one it copies would
    /// leave out the tighter operators.
    /// </summary>
    static CodeLineHelper() {
        UnaryOperators.AddRange(new List<string> { "!", "~", "++", "--" });
        // Copying the unary list first means "!" and "++" come before "*" when a scan walks this
        // list in order.
        MultiplicativeOperators.AddRange(UnaryOperators);
        MultiplicativeOperators.AddRange(new List<string> { "*", "/", "%" });
        AdditiveOperators.AddRange(MultiplicativeOperators);
        AdditiveOperators.AddRange(new List<string> { "+", "-" });
        BitShiftOperators.AddRange(AdditiveOperators);
        BitShiftOperators.AddRange(new List<string> { "<<", ">>", ">>>" });
        RelationalOperators.AddRange(BitShiftOperators);
        RelationalOperators.AddRange(new List<string> { "<", "<=", ">", ">=" });
        EqualityOperators.AddRange(RelationalOperators);
        EqualityOperators.AddRange(new List<string> { "==", "!=" });
        BitwiseOperators.AddRange(EqualityOperators);
        BitwiseOperators.AddRange(new List<string> { "&", "|", "^" });
        LogicalOperators.AddRange(BitwiseOperators);
        LogicalOperators.AddRange(new List<string> { "&&", "||" });
    }

    // Gets whether the text between the specified offsets is enclosed in parentheses that aren't preceded by a name, ')' or '>'.
    // This assumes that the offset isn't inside of any strings within the expression.
    internal static bool IsInGroupingParentheses(string line, int start, int end) {
        // start - 1 > 0 puts the '(' at index 1 or later, so a '(' at index 0 never counts as
        // grouping. The ')' must sit exactly at end, with no spaces between it and the text being
        // tested.
        if (start - 1 > 0 && line[start - 1] == '(' && end < line.Length && line[end] == ')') {
            bool isGrouping;
            // When the '(' is at index 1, the single char before it at index 0 is not examined and
            // the parentheses count as grouping.
            if (start - 2 == 0) isGrouping = true;
            else {
                // An identifier char before the '(' means a call such as f(a); a ')' means a call
                // on a result or a cast followed by (a); a '>' means a generic call such as
                // f<T>(a). None of these is a grouping pair.
                char before = StringFunctions.PreviousNonWhitespaceChar(line, start - 2);
                isGrouping = !StringFunctions.IsIdentifierChar(before) && before != ')' && before != '>';
            }
            if (isGrouping) {
                return true;
            }
        }
        return false;
    }

    // Gets whether the token between the specified offsets is a whole argument or subscript, or the whole value on the right of an assignment.
    internal static bool IsWholeArgument(string line, int start, int end) {
        // At index 0 nothing precedes the token, so it can't follow a '(', '[', ',' or '='.
        if (start == 0) {
            return false;
        }
        // The nearest non-space char to the left shows which slot the token fills.
        char before = StringFunctions.PreviousNonWhitespaceChar(line, start - 1);
        // When text follows the token, the token must be framed by an opener and a closer. For
        // example, in "f(a, b)" the token "a" has '(' before it and ',' after it, so the result is
        // true.
        if (end < line.Length) {
            if (before == '(' || before == '[' || before == ',') {
                char after = StringFunctions.NextNonWhitespaceChar(line, end);
                if (after == ',' || after == ')' || after == ']') {
                    return true;
                }
            }
        } else if (before == '=') {
            // A token that runs to the end of the line counts only as the whole right side of an
            // '='. The char before that '=' must not be '=' or '!', which rules out "a == b" and
            // "a != b". equalsIndex - 1 > 0 also needs the '=' to be at index 2 or later.
            int equalsIndex = OrdinalStringExtensions.LastIndexOfChar(line, '=', start - 1);
            if (equalsIndex - 1 > 0 && line[equalsIndex - 1] != '=' && line[equalsIndex - 1] != '!') {
                return true;
            }
        }
        return false;
    }

    // Replaces subscripts like x[0, 1] with x[0][1].
    internal static void ConvertMultiDimensionalSubscripts(ref string line) {
        // openIndex starts at -1 so the first search begins at 0. Each pass resumes one char past
        // the last '[' found, so a '[' produced by a rewrite is visited later and left alone,
        // because its contents hold no comma.
        int openIndex = -1;
        while ((openIndex = StringFunctions.IndexOfOutsideLiterals(line, '[', openIndex + 1)) > -1) {
            int closeIndex = StringFunctions.FindClosingBracket(line, openIndex, BracketType.Square);
            // This comma search isn't limited to the bracket pair, so the check below compares it
            // with closeIndex to be sure the comma lies inside this pair.
            int commaIndex = OrdinalStringExtensions.IndexOfChar(line, ',', openIndex);
            if (commaIndex > openIndex && commaIndex < closeIndex) {
                string contents = StringFunctions.GetBracketContents(line, openIndex, closeIndex);
                // SplitOutsideNesting keeps commas inside nested brackets together, so "x[f(a,
                // b)]" gives one subscript and the Length test leaves it unchanged.
                string[] subscripts = StringFunctions.SplitOutsideNesting(contents, ',');
                if (subscripts.Length > 1) {
                    string replacement = "";
                    // Example: the contents "0, 1" split into "0" and " 1". The loop builds
                    // "0][1", and that text replaces everything between the brackets, giving
                    // "x[0][1]".
                    for (int index = 0; index < subscripts.Length; index++) {
                        if (index > 0) replacement += "][";
                        replacement += subscripts[index].Trim();
                    }
                    StringFunctions.ReplaceRange(ref line, openIndex + 1, closeIndex - openIndex - 1, replacement);
                }
            }
        }
    }

    // Gets whether the operand to the right of the operator at the specified index reaches the end of the statement.
    internal static bool IsLastOperand(string line, int operatorIndex) {
        // -1 is the not-found value callers pass when no operator exists.
        if (operatorIndex == -1) {
            return false;
        }
        // The operator counts as last when its index equals the length of the line once trailing
        // ';' and spaces are cut, that is, when it points at those trailing chars or just past
        // them.
        if (operatorIndex == line.TrimEnd(new[] { ';', ' ' }).Length) {
            return true;
        }
        // The right operand, trimmed, is compared by length with all remaining text. Example: in
        // "y = a + b;" with '=' at 2, GetRightOperand returns " a + b" (5 chars once trimmed), and
        // the rest after the '=' with its spacing and ';' removed is "a + b" (also 5), so the
        // result is true.
        int operandLength = GetRightOperand(line, operatorIndex).Trim().Length;
        int remainingLength = line.Substring(operatorIndex + 1).TrimStart().TrimEnd(new[] { ';', ' ' }).Length;
        if (operandLength == remainingLength) {
            return true;
        }
        return false;
    }

    // Extracts the type parameter from something like <String> or (Of String); this won't occur if the closing bracket doesn't exist.
    // If there are two type parameters, then the second type parameter is returned.
    internal static string GetLastTypeParameter(string typeParameters) {
        // Example: "<String, Integer^>" splits into two parts and returns "Integer", with its
        // trailing '^' and spaces trimmed. "<String>" gives "String". Three or more parts match
        // neither branch, so "" is returned.
        if (typeParameters.Length > 0 && typeParameters[0] == '<') {
            if (typeParameters[typeParameters.Length - 1] != '>') { // A conversion operator was used, so don't extract what was in the angle brackets.
                return "";
            }
            string contents = StringFunctions.GetBracketContents(typeParameters, 0, BracketType.Angle).Trim(); // Go from <String> to String.
            if (contents.Length > 0) {
                string[] parts = StringFunctions.SplitOutsideNesting(contents, ',');
                if (parts.Length == 1) {
                    return parts[0].Trim().TrimEnd(new char[] { '^', ' ' });
                } else if (parts.Length == 2) {
                    return parts[1].Trim().TrimEnd(new char[] { '^', ' ' });
                }
            }
        } else if (OrdinalStringExtensions.StartsWithOrdinal(typeParameters, "(Of ")) { // Remove (Of String) or (Of String, int).
            // The same end-bracket test as in the angle form applies, so text with anything after
            // the closing ')' yields "".
            if (typeParameters[typeParameters.Length - 1] != ')') { // A conversion operator was used, so don't extract what was in the brackets.
                return "";
            }
            string contents = StringFunctions.GetBracketContents(typeParameters, 0, BracketType.Round).Trim(); // Go from (Of String) to String.
            if (contents.Length > 0) {
                string[] parts = StringFunctions.SplitOutsideNesting(contents, ',');
                if (parts.Length == 1) {
                    // A lone part may still begin with "Of ", which is then cut off. With two
                    // parts the second one is returned trimmed, so "(Of String, Integer)" gives
                    // "Integer".
                    if (OrdinalStringExtensions.StartsWithOrdinal(parts[0].TrimStart(), "Of ")) {
                        return parts[0].Trim().Substring("Of ".Length);
                    } else {
                        return parts[0].Trim();
                    }
                } else if (parts.Length == 2) {
                    return parts[1].Trim();
                }
            }
        }
        return "";
    }

    // Returns the first type parameter from parameterized text.
    internal static string GetFirstTypeParameter(string typeParameters) {
        // Uses the same bracket tests as GetLastTypeParameter but returns the first
        // comma-separated part. Nested commas stay in one part, so "<int, Vector<int>>" gives
        // "int".
        if (typeParameters.Length > 0 && typeParameters[0] == '<') {
            if (typeParameters[typeParameters.Length - 1] != '>') { // A conversion operator was used, so don't extract what was in the angle brackets.
                return "";
            }
            string contents = StringFunctions.GetBracketContents(typeParameters, 0, BracketType.Angle).Trim(); // Go from <String> to String.
            if (contents.Length > 0) {
                string[] parts = StringFunctions.SplitOutsideNesting(contents, ',');
                return parts[0].Trim();
            }
        } else if (OrdinalStringExtensions.StartsWithOrdinal(typeParameters, "(Of ")) { // Remove (Of String) or (Of String, int).
            if (typeParameters[typeParameters.Length - 1] != ')') { // A conversion operator was used, so don't extract what was in the brackets.
                return "";
            }
            string contents = StringFunctions.GetBracketContents(typeParameters, 0, BracketType.Round).Trim(); // Go from (Of String) to String.
            if (contents.Length > 0) {
                string[] parts = StringFunctions.SplitOutsideNesting(contents, ',');
                // In the "(Of" form a result comes only from a first part that begins with "Of ";
                // any other first part gives "".
                if (OrdinalStringExtensions.StartsWithOrdinal(parts[0].TrimStart(), "Of ")) {
                    return parts[0].Trim().Substring("Of ".Length);
                }
            }
        }
        return "";
    }

    // Returns the index of the first opening round bracket after the method name and optional type parameters.
    internal static int GetArgumentListIndex(string line, int nameIndex, string methodName, out string typeParameters) {
        // typeParameters is cleared first so it stays empty unless an explicit type argument list
        // is read below.
        typeParameters = "";
        int nameEnd = nameIndex + methodName.Length; // The end of the method name.
        if (nameEnd < line.Length) {
            // The first non-space char after the name decides the form: '<' opens explicit type
            // arguments, and '(' is a plain call.
            char next = StringFunctions.NextNonWhitespaceChar(line, nameEnd);
            if (next == '<') {
                int openIndex = OrdinalStringExtensions.IndexOfChar(line, '<', nameEnd);
                // FindGenericClose pairs the '<' with its '>'; -1 means no pairing '>' was found,
                // so the name can't be followed by an argument list.
                int closeIndex = StringFunctions.FindGenericClose(line, openIndex);
                if (closeIndex == -1) {
                    return -1;
                }
                // A '>' at the very end of the line leaves no room for a '(', so this is not a
                // call.
                if (closeIndex == line.Length - 1) {
                    return -1;
                }
                typeParameters = line.Substring(openIndex, 1 + closeIndex - openIndex);
                // After the type arguments, the char that decides is the one after their '>'.
                next = StringFunctions.NextNonWhitespaceChar(line, closeIndex + 1);
            }
            if (next == '(') {
                // The result is the first '(' at or after the end of the name. Example: line
                // "Foo<T>(x)", nameIndex 0, methodName "Foo": nameEnd is 3, the '<' at 3 closes at
                // 5, typeParameters becomes "<T>", and 6 is returned.
                return OrdinalStringExtensions.IndexOfChar(line, '(', nameEnd);
            }
        }
        return -1;
    }

    // Normalizes the trailing comments of the lines in a section of a switch statement to the " //" form.
    private static void FormatSwitchSectionLines(List<string> lines, int firstLine, int lastLine, string switchExpression, bool optionA, bool optionB,
        bool optionC, bool optionD, VariableDeclarationRecord label) {
        // firstLine and lastLine are both included. A line whose trimmed text starts with "//" is
        // a whole-line comment and stays as it is.
        for (int index = firstLine; index <= lastLine; index++) {
            if (!OrdinalStringExtensions.StartsWithOrdinal(lines[index].TrimStart(), "//")) {
                string line = lines[index];
                string comment;
                // SplitComment removes the comment and the trailing spaces from the code. The
                // comment text is then put back after exactly one space and "//". A line that has
                // become "ignore" loses its comment and stays "ignore".
                SplitComment(ref line, out comment);
                if (comment.Length > 0 && line != "ignore") line += " //" + comment;
                lines[index] = line;
            }
        }
    }

    // Splits a type such as "List<int>[]" into its name, its type parameters in angle brackets and a trailing array suffix.
    // The type parameters and suffix may be missing; in that case the entire string is returned as the name and the other parts are empty strings.
    internal static void SplitAngleTypeParameters(string typeName, out string name, out string typeParameters,
        out string suffix) {
        // Both extra outputs start empty, so a plain name such as "int" comes back unchanged as
        // the name.
        typeParameters = "";
        suffix = "";
        string withoutSuffix;
        if (typeName.Length > 0 && typeName[typeName.Length - 1] == ']') {
            // Example: for "List<int>[]", FindStartOfBracketChain goes back from the ']' at 10 to
            // the '[' at 9, giving suffix "[]" and leaving "List<int>".
            int openIndex = StringFunctions.FindStartOfBracketChain(typeName, typeName.Length - 1, BracketType.Square);
            if (openIndex > -1) {
                suffix = typeName.Substring(openIndex);
                withoutSuffix = typeName.Substring(0, openIndex).TrimEnd();
            } else {
                withoutSuffix = typeName;
            }
        } else {
            withoutSuffix = typeName;
        }
        int closeIndex = OrdinalStringExtensions.LastIndexOfChar(withoutSuffix, '>');
        // closeIndex > 0 together with the '-' test skips a '>' that belongs to "->", so "a->b" is
        // returned whole as the name.
        if (closeIndex > 0 && withoutSuffix[closeIndex - 1] != '-') {
            // In "List<int>" the '>' at 8 pairs with the '<' at 4, giving typeParameters "<int>"
            // and name "List". If no '<' pairs with it, the whole text is the name.
            int openIndex = StringFunctions.FindOpeningBracket(withoutSuffix, closeIndex, BracketType.Angle);
            if (openIndex > -1) {
                typeParameters = withoutSuffix.Substring(openIndex);
                name = withoutSuffix.Substring(0, openIndex).TrimEnd();
            } else {
                name = withoutSuffix;
            }
        } else {
            name = withoutSuffix;
        }
    }

    // Removes the (Of  and ) from the left and right side if possible.
    // That is either (a) Of T or (b) Of T, X (e.g. Dictionary(Of String, int)).
    // The type parameters may be missing; in that case the entire string is returned as the name and the other parts are empty strings.
    internal static void SplitOfTypeParameters(string typeName, out string name, out string typeParameters,
        out string suffix) {
        typeParameters = "";
        suffix = "";
        // The input is trimmed first so the trailing ')' test and all later indices work on the
        // trimmed text.
        typeName = typeName.Trim();
        if (typeName.Length > 0 && typeName[typeName.Length - 1] == ')') {
            // FindStartOfBracketChain goes back over all adjacent round groups, so openIndex is
            // the first group in the chain. Example: "Dictionary(Of String, Integer)" gives name
            // "Dictionary" and typeParameters "(Of String, Integer)".
            int openIndex = StringFunctions.FindStartOfBracketChain(typeName, typeName.Length - 1, BracketType.Round);
            if (openIndex > -1) {
                name = typeName.Substring(0, openIndex).TrimEnd();
                if (OrdinalStringExtensions.StartsWithOrdinal(typeName.Substring(openIndex), "(Of ")) {
                    int closeIndex = StringFunctions.FindClosingBracket(typeName, openIndex, BracketType.Round);
                    typeParameters = typeName.Substring(openIndex, 1 + closeIndex - openIndex);
                    // Whatever follows the "(Of ...)" group, such as the "(3)" in "List(Of T)(3)",
                    // becomes the suffix with its leading spaces trimmed.
                    if (closeIndex < typeName.Length - 1) {
                        suffix = typeName.Substring(closeIndex + 1).TrimStart();
                    }
                } else {
                    // A round group that doesn't start with "(Of " is kept whole as the suffix, so
                    // "Integer(5)" gives name "Integer" and suffix "(5)".
                    name = typeName.Substring(0, openIndex).TrimEnd();
                    suffix = typeName.Substring(openIndex);
                }
            } else {
                name = typeName;
            }
        } else {
            name = typeName;
        }
    }

    // Finds the closing bracket of up to the specified number of adjacent bracket groups (e.g. "[1][2]").
    internal static int FindClosingBrackets(string text, int openIndex, BracketType bracketType, int count, out int groupsFound) {
        // groupsFound stays -1 when openIndex is -1 or when count is below 1, because then the
        // loop never runs. Otherwise it is set to the number of groups taken, which is at most
        // count.
        groupsFound = -1;
        if (openIndex == -1) {
            return -1;
        }
        char openBracket = '\0';
        // Only the Round and Square kinds set an opening char here, and that char is what the loop
        // looks for to chain into the next group.
        switch (bracketType) {
            case BracketType.Round: openBracket = '('; break;
            case BracketType.Square: openBracket = '['; break;
        }
        int groupStart = openIndex;
        // Example: "a[1][2] = x" with openIndex 1 and count 3. The first group closes at 3 and a
        // '[' follows at 4; the second group closes at 6 and the next char is '='. The method
        // returns 6 with groupsFound 2.
        for (int group = 1; group <= count; group++) {
            int closeIndex;
            closeIndex = StringFunctions.FindClosingBracket(text, groupStart, bracketType);
            if (group == count) {
                // Reaching the requested count ends the walk without looking further right.
                groupsFound = group;
                return closeIndex;
            }
            if (text.Length > closeIndex + 1) {
                if (StringFunctions.NextNonWhitespaceChar(text, closeIndex + 1) == openBracket) {
                    groupStart = OrdinalStringExtensions.IndexOfChar(text, openBracket, closeIndex + 1);
                } else {
                    groupsFound = group;
                    return closeIndex;
                }
            } else {
                groupsFound = group;
                return closeIndex;
            }
        }
        return -1;
    }

    // Removes the space between a name and a following '(' (e.g. "Foo (x)" becomes "Foo(x)"),
    // except after keywords such as "if", "catch" or "while" that keep it.
    internal static void RemoveSpaceBeforeParenthesis(ref string line) {
        int index = -1;
        // The '> 1' condition ends the whole scan once a '(' is found at index 0 or 1, which also
        // keeps index - 2 a valid position below.
        while ((index = StringFunctions.IndexOfOutsideLiterals(line, '(', index + 1)) > 1) {
            if (line[index - 1] == ' ') {
                // Only a space between a name char (letter, digit or '_') and '(' is removed; a
                // space after an operator or another bracket is kept.
                if (StringFunctions.IsLetter(line[index - 2]) || Char.IsDigit(line[index - 2]) || line[index - 2] == '_') {
                    // before is all the text left of the '(', trimmed, so these keyword cases
                    // match only when the keyword is the whole prefix, as in "if (x)" or "else if
                    // (x)".
                    string before = line.Substring(0, index).Trim();
                    switch (before) {
                        case "if": case "else if": case "while": case "for": case "switch": case "case": case "catch":
                        case "return": case "throw":
                            // continue keeps the space and resumes the search at the next '('.
                            continue;
                    }
                    // Any prefix that ends in "while" keeps its space, which covers a do loop's
                    // closing "} while (".
                    if (!OrdinalStringExtensions.EndsWithOrdinal(before, "while")) {
                        if (CSharpSource.SourceCodeType == CodeLanguage.CSharpCode) {
                            switch (before) {
                                // These C# statement keywords, and query or type-test words at the
                                // end of the prefix such as " in", " is" or " where", also keep
                                // their space.
                                case "using": case "foreach": case "lock": case "fixed": case "yield": case "yield return":
                                    continue;
                            }
                            if (OrdinalStringExtensions.EndsWithOrdinal(before, " in") || StringFunctions.EndsWithText(before, " as", false, true) ||
                                StringFunctions.EndsWithText(before, " is", false, true) || StringFunctions.EndsWithText(before, " where", false, true) ||
                                StringFunctions.EndsWithText(before, " select", false, true) || StringFunctions.EndsWithText(before, " group", false, true) ||
                                StringFunctions.EndsWithText(before, " by", false, true)) {
                                continue;
                            }
                        } else if (CSharpSource.SourceCodeType == CodeLanguage.CPlusCode) {
                            // In C++ source, "for each (" and a prefix ending in " in" keep the
                            // space.
                            if (before == "for each" || OrdinalStringExtensions.EndsWithOrdinal(before, " in")) {
                                continue;
                            }
                        } else if (CSharpSource.SourceCodeType == CodeLanguage.JavaCode && (before == "try" || StringFunctions.EndsWithText(before, " instanceof", false, true))) {
                            // In Java source, "try (" and a prefix ending in " instanceof" keep
                            // the space.
                            continue;
                        }
                        // After the removal the '(' moves to index - 1, and the next search starts
                        // at index + 1.
                        line = line.Remove(index - 1, 1);
                    }
                }
            }
        }
    }

    // Removes a leading parenthesized prefix such as a cast.
    // For example, "(int)x" becomes "x".
    internal static string RemoveLeadingCast(string token) {
        // Example: "(int)x" closes at 3, which is not the last index, so "x" is returned. "(a +
        // b)" closes at its last char and is returned unchanged, as is a token whose '(' has no
        // match.
        if (token.Length > 0 && token[0] == '(') {
            int closeIndex = StringFunctions.FindClosingBracket(token, 0, BracketType.Round);
            if (closeIndex > -1 && closeIndex != token.Length - 1 && closeIndex + 1 < token.Length) {
                return token.Substring(closeIndex + 1).Trim();
            }
        }
        return token;
    }

    // If the text at the specified index begins with a compound assignment (e.g. "+="), it is changed to a plain assignment
    // that repeats the prefix (e.g. "x += 1" with prefix "x" becomes "x = x + 1").
    // operatorText is the operator in trimmed form (e.g. "+", "-", "*").
    // Returns true if the change was made.
    internal static bool ExpandCompoundAssignment(ref string line, string prefix, string operatorText, int startIndex) {
        // Remove the modifier and operator.
        if (OrdinalStringExtensions.StartsWithOrdinal(line.Substring(startIndex).TrimStart(), operatorText + "=")) {
            // The check above makes sure the first occurrence of operatorText at or after
            // startIndex is the operator itself, followed by '='.
            int operatorIndex = OrdinalStringExtensions.IndexOfOrdinal(line, operatorText, startIndex);
            // The operator and its '=' (operatorText.Length + 1 chars) are replaced. Example: for
            // "x += 1" with startIndex 1, prefix "x" and operatorText "+", the "+=" at 2 becomes
            // "= x + ", giving "x = x +  1".
            StringFunctions.ReplaceRange(ref line, operatorIndex, operatorText.Length + 1, "= " + prefix + " " + operatorText + " ");
            // This step turns the double space left by the replacement into one, so the example
            // ends as "x = x + 1".
            StringFunctions.ReplaceOutsideLiterals(ref line, " " + operatorText + "  ", " " + operatorText + " ", false, false, true);
            return true;
        } else {
            return false;
        }
    }

    // Splits the type parameter at the specified index of the expression into its name, type parameters and suffix.
    internal static bool GetTypeParameterParts(string expression, int index, out string name, out string typeParameters,
        out string suffix) {
        name = "";
        typeParameters = "";
        suffix = "";
        if (index == -1) {
            return false;
        }
        if (expression.Length == 0) {
            return false;
        }
        // GetMemberTypeArgument supplies the type text; an empty result means there is nothing to
        // split, and the method returns false.
        string typeParameter = SourceDeclarationRegistry.GetMemberTypeArgument(expression, index);
        if (typeParameter.Length == 0) {
            return false;
        }
        try {
            // For a VB target the type text uses the "(Of ...)" form; every other target uses
            // angle brackets.
            if (CSharpSource.TargetCodeType == CodeLanguage.VBCode) {
                SplitOfTypeParameters(typeParameter, out name, out typeParameters, out suffix);
            } else {
                SplitAngleTypeParameters(typeParameter, out name, out typeParameters, out suffix);
            }
        } catch {
            name = typeParameter;
            typeParameters = "";
            suffix = "";
        }
        return true;
    }

    // Returns the type parameter at the specified 0-based index of text such as "<T, TKey, TValue>", or "" if there is none.
    internal static string GetTypeParameterAt(string typeParameters, int index) {
        if (typeParameters.Length == 0) {
            return "";
        }
        if (index < 0) {
            return "";
        }
        string contents;
        // Only text wrapped in '<' and '>' is read; an "(Of ...)" list or an unbalanced one gives
        // "".
        if (typeParameters[0] == '<' && typeParameters[typeParameters.Length - 1] == '>') {
            contents = typeParameters.Substring(1, typeParameters.Length - 2).Trim();
        } else {
            return "";
        }
        // Example: "<T, TKey, TValue>" with index 1 splits outside nesting into three parts and
        // returns "TKey". '^', '*' and spaces are trimmed from the end, so "<int*>" at index 0
        // gives "int". An index past the last part gives "".
        string[] parts = StringFunctions.SplitOutsideNesting(contents, ',');
        if (index < parts.Length) {
            return parts[index].Trim().TrimEnd(new[] { '^', '*', ' ' });
        }
        return "";
    }

    // Turns the specified line into a comment.
    internal static string CommentOut(string line) {
        // The prefix is always "//", whatever CSharpSource.CommentPrefix holds, and it goes before
        // the indent, which ConvertIndentToTabs rewrites.
        return "//" + StringFunctions.ConvertIndentToTabs(line);
    }

    // Splits a braced list whose first item begins with certain keywords onto separate lines, one item per line.
    // lineIndex is moved to the last inserted line.
    internal static void SplitBracedList(ref string line, List<string> lines, ref int lineIndex) {
        // Only the first '{' outside literals is used. The line is left alone unless that brace
        // has a match, the list holds at least two items, and the first item begins with the new
        // or gcnew keyword followed by a space.
        int openIndex = StringFunctions.IndexOfOutsideLiterals(line, '{', 0);
        if (openIndex > -1) {
            int closeIndex = StringFunctions.FindClosingBracket(line, openIndex, BracketType.Curly);
            if (closeIndex > -1) {
                string contents = StringFunctions.GetBracketContents(line, openIndex, BracketType.Curly).Trim();
                string[] items = StringFunctions.SplitOutsideNesting(contents, ',');
                if (items.Length > 1) {
                    if (OrdinalStringExtensions.StartsWithOrdinal(items[0].TrimStart(), CSharpKeywords.NewOperator + " ") || OrdinalStringExtensions.StartsWithOrdinal(items[0].TrimStart(), CSharpKeywords.Gcnew + " ")) {
                        // rest keeps the '}' and everything after it, such as ");", and becomes
                        // the final inserted line.
                        string rest = line.Substring(closeIndex).TrimStart();
                        // The current line is cut just after the '{'; the caller gets the
                        // shortened text back through ref.
                        line = line.Substring(0, openIndex + 1);
                        // The indent is taken from the line that holds the '{'. Items get one
                        // extra CommonUtilities.Indentation, and the closing line gets none.
                        string indent = StringFunctions.GetLeadingWhitespace(line);
                        for (int index = 0; index < items.Length; index++) {
                            // lineIndex is advanced before each insert, so the items land right
                            // after the current line in order, and each item but the last gets its
                            // comma back. Example: three items with lineIndex 10 land at 11 to 13,
                            // the closing line at 14, and lineIndex ends at 14.
                            lineIndex++;
                            if (index < items.Length - 1) {
                                lines.Insert(lineIndex, indent + CommonUtilities.Indentation + items[index].Trim() + ",");
                            } else {
                                lines.Insert(lineIndex, indent + CommonUtilities.Indentation + items[index].Trim());
                            }
                        }
                        lineIndex++;
                        lines.Insert(lineIndex, indent + rest);
                    }
                }
            }
        }
    }

    // Finds the closing bracket for the bracket at openIndex in the specified line when it is on one of the following lines.
    // Returns the index of that line and the offset of the bracket within it.
    internal static bool FindClosingBracketOnLaterLines(string line, List<string> lines, int lineIndex, int openIndex, BracketType bracketType,
        out int closingLine, out int closingOffset) {
        // The lines are joined with no separator, so openIndex, an offset in line, stays valid
        // inside combined.
        string combined = line;
        for (int index = lineIndex + 1; index < lines.Count; index++) {
            string previous = combined;
            combined += lines[index];
            // The whole combined text is searched again after each line is added, so the first
            // line that completes the bracket wins.
            int closeIndex = StringFunctions.FindClosingBracket(combined, openIndex, bracketType);
            if (closeIndex > -1) {
                closingLine = index;
                // previous is the text before the newest line, so subtracting its length turns an
                // index in combined into an offset in that line. Example: line "f(a," (length 4)
                // with openIndex 1 and a next line "b)": combined "f(a,b)" closes at 5, so
                // closingOffset is 1.
                closingOffset = closeIndex - previous.Length;
                return true;
            }
        }
        closingLine = -1;
        // If no later line closes the bracket, both outputs are -1 and false is returned.
        closingOffset = -1;
        return false;
    }

    // Looks for the specified text within the given number of lines, starting at startIndex.
    // If matchWhole is true, the line (without its comment) must equal the text; if matchStart is true, the line must begin with it.
    internal static bool FindLine(List<string> lines, string text, int startIndex, int maxLines, bool matchWhole, bool matchStart,
        out int foundIndex) {
        int count = 0;
        // count grows for every line visited, including blank and comment lines, so maxLines
        // limits how many lines are scanned, not how many match.
        for (int index = startIndex; index < lines.Count; index++) {
            string line = lines[index].Trim();
            count++;
            if (count > maxLines) {
                break;
            }
            // Blank lines and lines that start with the configured comment prefix are never
            // matched.
            if (line.Length != 0 && !OrdinalStringExtensions.StartsWithOrdinal(line, CSharpSource.CommentPrefix)) {
                if (CSharpSource.SourceCodeType == CodeLanguage.CSharpCode || CSharpSource.SourceCodeType == CodeLanguage.CPlusCode) {
                    // The attribute step runs only for C# or C++ source and only for whole-line or
                    // start-of-line matching.
                    if (matchWhole || matchStart) {
                        // Skip a leading attribute.
                        if (OrdinalStringExtensions.StartsWithChar(line, '[') && !OrdinalStringExtensions.StartsWithChar(text, '[')) {
                            // The bracketed attribute is cut off so a declaration after it on the
                            // same line can be matched. A line that holds only the attribute is
                            // skipped, unless the text being searched for starts with '[' itself.
                            int openIndex = OrdinalStringExtensions.IndexOfChar(line, '[');
                            int closeIndex = StringFunctions.FindClosingBracket(line, openIndex, BracketType.Square);
                            if (closeIndex > -1) {
                                if (closeIndex == line.Length - 1) {
                                    continue;
                                }
                                line = line.Substring(closeIndex + 1);
                            }
                        }
                    }
                }
                // matchWhole takes priority over matchStart; with neither flag set, the text may
                // appear anywhere in the line outside literals.
                if (matchWhole) {
                    string comment;
                    // The trailing comment is removed before comparing, so "x = 1; // note"
                    // matches the text "x = 1;".
                    SplitComment(ref line, out comment);
                    if (line == text) {
                        foundIndex = index;
                        return true;
                    }
                } else if (matchStart) {
                    if (StringFunctions.StartsWithText(line, text, false, CSharpSource.SourceCodeType != CodeLanguage.VBCode)) {
                        foundIndex = index;
                        return true;
                    }
                } else if (StringFunctions.IndexOfOutsideLiterals(line, text, 0, false, CSharpSource.SourceCodeType != CodeLanguage.VBCode) > -1) {
                    foundIndex = index;
                    return true;
                }
            }
        }
        foundIndex = -1;
        return false;
    }

    // Ensures single spaces around the '=', '==' or '=>' that follows the specified name.
    internal static void AddAssignmentSpacing(ref string line, string name) {
        // This pre-check skips lines that have no '=' at all, or where the name doesn't occur
        // outside literals.
        if (OrdinalStringExtensions.IndexOfChar(line, '=') > -1 && StringFunctions.IndexOfOutsideLiterals(line, name, 0, false, true) > -1) {
            // The replacements run in this order, each one fixing what the one before may leave.
            // "x=5" becomes "x = 5". "x = 5" first becomes "x =  5", and the third step brings it
            // back to "x = 5".
            StringFunctions.ReplaceOutsideLiterals(ref line, name + " =", name + " = ", true, false, true);
            StringFunctions.ReplaceOutsideLiterals(ref line, name + "=", name + " = ", true, false, true);
            StringFunctions.ReplaceOutsideLiterals(ref line, name + " =  ", name + " = ", true, false, true);
            // After the earlier steps, "x==5" reads "x = =5" and is rejoined as "x ==5", which
            // then gets its trailing space to become "x == 5". "x=>y" reads "x = >y" and becomes
            // "x =>y".
            StringFunctions.ReplaceOutsideLiterals(ref line, name + " = =", name + " ==", true, false, true);
            StringFunctions.ReplaceOutsideLiterals(ref line, name + " = >", name + " =>", true, false, true);
            StringFunctions.ReplaceOutsideLiterals(ref line, name + " ==", name + " == ", true, false, true);
            StringFunctions.ReplaceOutsideLiterals(ref line, name + " ==  ", name + " == ", true, false, true);
        }
    }

    // Removes the spaces around the '=' that follows the specified name.
    internal static void RemoveAssignmentSpacing(ref string line, string name) {
        if (OrdinalStringExtensions.IndexOfChar(line, '=') > -1 && StringFunctions.IndexOfOutsideLiterals(line, name, 0, false, true) > -1) {
            // Example: "x = 5" becomes "x=5". The next two patterns handle spacing on one side
            // only, as in "x =5" and "x= 5".
            StringFunctions.ReplaceOutsideLiterals(ref line, name + " = ", name + "=", true, false, true);
            StringFunctions.ReplaceOutsideLiterals(ref line, name + " =", name + "=", true, false, true);
            StringFunctions.ReplaceOutsideLiterals(ref line, name + "= ", name + "=", true, false, true);
        }
    }

    // If a do, if, else, for, while or foreach is followed by a braced block holding a single statement, the lines of the braces are
    // changed to "ignore". For a do loop, the closing brace is removed from the line that holds the loop condition.
    internal static void RemoveSingleStatementBraces(string line, List<string> lines, int lineIndex) {
        // When the control line is the last line, no block can follow.
        if (lineIndex + 1 == lines.Count) {
            return;
        }
        string trimmed = line.Trim();
        // "else" also matches "else if", and foreach is checked only when the target is C#.
        bool isDo = StringFunctions.StartsWithText(trimmed, "do", false, true);
        bool isControlStatement;
        if (isDo) isControlStatement = true;
        else if (StringFunctions.StartsWithText(trimmed, "if", false, true)) isControlStatement = true;
        else if (StringFunctions.StartsWithText(trimmed, "else", false, true)) isControlStatement = true;
        else if (StringFunctions.StartsWithText(trimmed, "for", false, true)) isControlStatement = true;
        else if (StringFunctions.StartsWithText(trimmed, "while", false, true)) isControlStatement = true;
        else if (CSharpSource.TargetCodeType == CodeLanguage.CSharpCode && StringFunctions.StartsWithText(trimmed, "foreach", false, true)) isControlStatement = true;
        else isControlStatement = false;
        if (isControlStatement) {
            // FindNextCodeLine skips blank, comment and "ignore" lines, so these may sit between
            // the braces and the statement.
            int index = FindNextCodeLine(lines, lineIndex + 1);
            // The index + 1 < lines.Count tests need at least one line after the '{' and after the
            // statement, where the closing brace must be.
            if (index > -1 && index + 1 < lines.Count && OrdinalStringExtensions.StartsWithChar(lines[index].TrimStart(), '{')) {
                int openLine = index;
                index = FindNextCodeLine(lines, index + 1);
                if (index > -1 && index + 1 < lines.Count) { // Check for '}'.
                    if (OrdinalStringExtensions.StartsWithChar(lines[index].TrimStart(), '}')) {
                        return; // This was an "empty block scope."
                    }
                    // The block qualifies only if exactly one code line lies between the '{' line
                    // and a line that starts with '}'.
                    int statementLine = index;
                    index = FindNextCodeLine(lines, index + 1);
                    if (index > -1 && OrdinalStringExtensions.StartsWithChar(lines[index].TrimStart(), '}')) {
                        bool isMemberPointer;
                        // A declaration keeps its braces, because without them the variable's
                        // scope would become the enclosing block.
                        if (IsDeclarationStatement(lines[statementLine], out isMemberPointer)) {
                            return; // A declaration keeps its block.
                        } else if (isDo) {
                            // For a do loop, the '}' line also holds the while condition. The text
                            // from the while keyword onward is kept with the line's indent, so "}
                            // while (x);" becomes "while (x);".
                            int conditionIndex = StringFunctions.IndexOfUnqualified(lines[index], CSharpKeywords.While, 0, false, true);
                            // A do block whose '}' line has no while is left unchanged.
                            if (conditionIndex == -1) {
                                return;
                            }
                            lines[index] = StringFunctions.GetLeadingWhitespace(lines[index]) + lines[index].Substring(conditionIndex);
                        } else {
                            // The brace lines are marked "ignore" rather than removed, so the
                            // indices of all other lines stay the same for callers.
                            lines[index] = "ignore";
                        }
                        lines[openLine] = "ignore";
                    }
                }
            }
        }
    }

    // Converts a qualified name to a simple name. For example, "math::max(x, y)" becomes "max" and "u32::min" becomes "min".
    // Also, <a, b> and (Of a, b) are removed; an example ArrayList<String, Integer> is converted to ArrayList.
    internal static string GetUnqualifiedName(string name) {
        // C++ "::" is turned into '.', so one split at the last dot handles both kinds of
        // qualifier.
        name = name.Replace("::", ".");
        // Only one trailing bracket group is cut, either round or angle. Example: "math::max(x,
        // y)" becomes "math.max" and then "max".
        if (OrdinalStringExtensions.EndsWithChar(name, ')')) {
            int openIndex = StringFunctions.FindOpeningBracket(name, name.Length - 1, BracketType.Round);
            if (openIndex > -1) {
                name = name.Substring(0, openIndex).TrimEnd();
            }
        } else if (OrdinalStringExtensions.EndsWithChar(name, '>')) {
            int openIndex = StringFunctions.FindOpeningBracket(name, name.Length - 1, BracketType.Angle);
            if (openIndex > -1) {
                name = name.Substring(0, openIndex).TrimEnd();
            }
        }
        // Without a dot, the name left after the bracket cut is returned as it is.
        int dotIndex = OrdinalStringExtensions.LastIndexOfChar(name, '.');
        if (dotIndex > -1) {
            return name.Substring(dotIndex + 1);
        } else {
            return name;
        }
    }

    // Gets whether the expression begins with a variable that is assigned (e.g. "x = 5" but not "x == 5").
    internal static bool IsAssignmentToVariable(string expression) {
        // One leading '(' is dropped, so "(x = 5)" is tested as "x = 5)".
        if (expression.Length > 0 && expression[0] == '(') {
            expression = expression.Substring(1).TrimStart();
        }
        string firstWord = StringFunctions.FirstQualifiedIdentifier(expression);
        if (IsVariableName(firstWord)) {
            // IndexOfOrdinal finds the first occurrence of the word, which is the one at the start
            // of the expression.
            int wordIndex = OrdinalStringExtensions.IndexOfOrdinal(expression, firstWord);
            int wordEnd = wordIndex + firstWord.Length;
            if (OrdinalStringExtensions.StartsWithChar(expression.Substring(wordEnd).TrimStart(), '=')) {
                int equalsIndex = OrdinalStringExtensions.IndexOfChar(expression, '=', wordEnd);
                // Example: in "x = 5" the '=' is at 2 and is followed by ' ', so the result is
                // true. In "x == 5" the char after the first '=' is '=', so the result is false.
                if (expression[equalsIndex + 1] != '=') { // Ignore "==".
                    return true;
                }
            }
        }
        return false;
    }

    // Removes any args passed to a generic function.
    internal static void RemoveGenericArguments(ref string name) {
        // The name is cut at its first '<' and everything after it is dropped, so "Foo<T>.Bar"
        // becomes "Foo".
        int openIndex = OrdinalStringExtensions.IndexOfChar(name, '<');
        if (openIndex > -1) {
            name = name.Substring(0, openIndex).TrimEnd();
        }
    }

    // Returns a replacement string that is free of "(Of ".
    internal static string ConvertOfToAngleBrackets(string text) {
        string result = text;
        int index = -1;
        // Each search resumes one char past the last match, so nested lists are converted from the
        // outside in. Example: "List(Of String)" becomes "List<String>".
        while ((index = StringFunctions.IndexOfOutsideLiterals(result, "(Of ", index + 1, false, true)) > -1) {
            int closeIndex = StringFunctions.FindClosingBracket(result, index, BracketType.Round);
            if (closeIndex > -1) {
                // The ')' is replaced first, because turning the 4-char "(Of " into the 1-char "<"
                // moves every later char 3 places left and would make closeIndex wrong.
                StringFunctions.ReplaceRange(ref result, closeIndex, 1, ">");
                StringFunctions.ReplaceRange(ref result, index, "(Of ".Length, "<");
            }
        }
        return result;
    }

    // Gets whether the specified string (which does not include any trailing text) is a variable.
    // A variable may only begin with '@', doesn't begin with a digit and only contains names joined by ".", "::" or "->".
    internal static bool IsVariableName(string token) {
        if (token.Length == 0) {
            return false;
        }
        // LastIndexOfChar > 0 finds an '@' after the first char; a single '@' at index 0 passes
        // this test.
        if (OrdinalStringExtensions.LastIndexOfChar(token, '@') > 0) { // '@' is only allowed as the first character.
            return false;
        }
        if (Char.IsDigit(token[0])) {
            return false;
        }
        // Qualifier separators are folded to '.', which NonIdentifierChars doesn't contain, so
        // "a::b" and "p->x" pass even though ':', '-' and '>' are rejected on their own.
        token = token.Replace("::", ".").Replace("->", ".");
        // Example: "obj.field" passes, "a + b" fails on its inner space, and "f(x)" fails on '('.
        if (token.Trim().IndexOfAny(NonIdentifierChars) > -1) {
            return false;
        }
        return true;
    }

    // Gets any comments on the specified line and returns the trimmed line plus the comment (or "").
    internal static void SplitComment(ref string line, out string comment) {
        comment = "";
        // For VB source whose prefix is the apostrophe, a " REM " outside a string also starts a
        // comment, and it is looked for before the prefix.
        if (CSharpSource.SourceCodeType == CodeLanguage.VBCode && CSharpSource.CommentPrefix == "'") {
            // Find the start of the comment, but only if it's not in a string.
            int remIndex = -1;
            while ((remIndex = StringFunctions.IndexOfUnqualified(line, " REM ", remIndex + 1, false, false)) > -1) {
                if (!StringFunctions.IsInsideStringLiteral(line, remIndex)) {
                    // The comment is the text after " REM "; the code part keeps its text up to
                    // the REM with trailing spaces cut.
                    comment = line.Substring(remIndex + " REM ".Length);
                    line = line.Substring(0, remIndex).TrimEnd(' ');
                    return;
                }
            }
        }
        if (OrdinalStringExtensions.IndexOfOrdinal(line, CSharpSource.CommentPrefix) == -1) { // No comments exist, so avoid doing additional processing.
            return;
        }
        // In C++ a line that is all comment is left whole: the line keeps its text and comment
        // stays "".
        if (CSharpSource.SourceCodeType == CodeLanguage.CPlusCode && OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(), CSharpSource.CommentPrefix)) { // The whole line is a comment.
            return;
        }
        int commentIndex = -1;
        // A prefix inside a string literal is skipped, and the first one outside a literal splits
        // the line. Example: 'x = "a//b"; // note' passes over the "//" in the string, giving
        // comment " note" and line 'x = "a//b";'.
        while ((commentIndex = OrdinalStringExtensions.IndexOfOrdinal(line, CSharpSource.CommentPrefix, commentIndex + 1)) > -1) {
            if (!StringFunctions.IsInsideStringLiteral(line, commentIndex)) {
                // Only the end of the comment is trimmed, so any space after the prefix stays in
                // the comment.
                comment = line.Substring(commentIndex + CSharpSource.CommentPrefix.Length).TrimEnd();
                line = line.Substring(0, commentIndex).TrimEnd(' ');
                return;
            }
        }
    }

    // Marks the comment lines directly above the specified line as "ignore".
    internal static void IgnorePrecedingComments(List<string> lines, int lineIndex) {
        // The walk starts at the line above lineIndex and stops at the first line that doesn't
        // start with "//", so a blank line ends the run.
        for (int index = lineIndex - 1; index > -1; index--) {
            if (!OrdinalStringExtensions.StartsWithOrdinal(lines[index].TrimStart(), "//")) {
                break;
            }
            lines[index] = "ignore";
        }
    }

    // Returns true if an "#else" or "#elif" directive at the current nesting level follows, starting at the specified line,
    // before the closing "#endif".
    internal static bool HasElseDirective(List<string> lines, int startIndex) {
        // depth counts #if blocks opened after startIndex. An #else or #elif counts only at depth
        // 0, and an #endif at depth 0 ends the search with false, because it closes the block
        // being looked at.
        int depth = 0;
        // VB directives are matched on trimmed text in both casings, such as "#If" and "#End If".
        if (CSharpSource.TargetCodeType == CodeLanguage.VBCode) {
            for (int index = startIndex; index <= lines.Count - 1; index++) { // Look for #else/#endif/#elif lines.
                string trimmed = lines[index].Trim();
                if (OrdinalStringExtensions.StartsWithChar(trimmed, '#')) {
                    if (OrdinalStringExtensions.StartsWithOrdinal(trimmed, "#If") || OrdinalStringExtensions.StartsWithOrdinal(trimmed, "#if")) {
                        depth++;
                    } else if (OrdinalStringExtensions.StartsWithOrdinal(trimmed, "#End If") || OrdinalStringExtensions.StartsWithOrdinal(trimmed, "#endif")) {
                        if (depth == 0) {
                            return false; // There's no corresponding "if".
                        }
                        depth--;
                    } else if (depth == 0) {
                        if (OrdinalStringExtensions.StartsWithOrdinal(trimmed, "#Else") || OrdinalStringExtensions.StartsWithOrdinal(trimmed, "#else") || OrdinalStringExtensions.StartsWithOrdinal(trimmed, "#elif")) {
                            return true;
                        }
                    }
                }
            }
        } else {
            for (int index = startIndex; index <= lines.Count - 1; index++) { // Look for #else/#endif/#elif lines.
                // For other targets all spaces are removed, so "# if" and "#  endif" are found
                // too, and "#ifdef" and "#ifndef" count as openers because they start with "#if".
                string compact = lines[index].TrimStart().Replace(" ", "");
                if (OrdinalStringExtensions.StartsWithChar(compact, '#')) {
                    if (OrdinalStringExtensions.StartsWithOrdinal(compact, "#if")) {
                        depth++;
                    } else if (OrdinalStringExtensions.StartsWithOrdinal(compact, "#endif")) {
                        if (depth == 0) {
                            return false; // There's no corresponding "if".
                        }
                        depth--;
                    } else if (depth == 0) {
                        if (OrdinalStringExtensions.StartsWithOrdinal(compact, "#else") || OrdinalStringExtensions.StartsWithOrdinal(compact, "#elif")) {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    // Returns true if an "#else" or "#elif" directive at the current nesting level follows, starting at the specified line,
    // before the closing "#endif". The index of the found directive is returned in elseIndex or elifIndex.
    internal static bool HasElseDirective(List<string> lines, int startIndex, out int elseIndex, out int elifIndex) {
        // Runs the same scan as the overload above and also reports the line it found. Whichever
        // of elseIndex and elifIndex wasn't found stays -1, and both stay -1 when the result is
        // false.
        elseIndex = -1;
        elifIndex = -1;
        int depth = 0;
        if (CSharpSource.TargetCodeType == CodeLanguage.VBCode) {
            for (int index = startIndex; index <= lines.Count - 1; index++) { // Look for #else/#endif/#elif lines.
                string trimmed = lines[index].Trim();
                if (OrdinalStringExtensions.StartsWithChar(trimmed, '#')) {
                    if (OrdinalStringExtensions.StartsWithOrdinal(trimmed, "#If") || OrdinalStringExtensions.StartsWithOrdinal(trimmed, "#if")) {
                        depth++;
                    } else if (OrdinalStringExtensions.StartsWithOrdinal(trimmed, "#End If") || OrdinalStringExtensions.StartsWithOrdinal(trimmed, "#endif")) {
                        if (depth == 0) {
                            return false; // There's no corresponding "if".
                        }
                        depth--;
                    } else if (depth == 0) {
                        // In VB text an "#else" or "#Else" line goes to elseIndex; "#elif" goes to
                        // elifIndex.
                        if (OrdinalStringExtensions.StartsWithOrdinal(trimmed, "#Else") || OrdinalStringExtensions.StartsWithOrdinal(trimmed, "#else")) {
                            elseIndex = index;
                            return true;
                        } else if (OrdinalStringExtensions.StartsWithOrdinal(trimmed, "#elif")) {
                            elifIndex = index;
                            return true;
                        }
                    }
                }
            }
        } else {
            for (int index = startIndex; index <= lines.Count - 1; index++) { // Look for #else/#endif/#elif lines.
                string compact = lines[index].TrimStart().Replace(" ", "");
                if (OrdinalStringExtensions.StartsWithChar(compact, '#')) {
                    if (OrdinalStringExtensions.StartsWithOrdinal(compact, "#if")) {
                        depth++;
                    } else if (OrdinalStringExtensions.StartsWithOrdinal(compact, "#endif")) {
                        if (depth == 0) {
                            return false; // There's no corresponding "if".
                        }
                        depth--;
                    } else if (depth == 0) {
                        if (OrdinalStringExtensions.StartsWithOrdinal(compact, "#else")) {
                            elseIndex = index;
                            return true;
                        } else if (OrdinalStringExtensions.StartsWithOrdinal(compact, "#elif")) {
                            elifIndex = index;
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    // Returns the first non-empty line index, starting at the specified index. Returns -1 if there is no such line.
    // Comment lines and lines containing "ignore" are not returned.
    internal static int FindNextCodeLine(List<string> lines, int startIndex) {
        // The found flag keeps index at the matching line. When nothing matches, including when
        // startIndex is at or past the end, -1 is returned. "ignore" is compared with the
        // untrimmed line, so only an exact "ignore" line is skipped.
        int index = startIndex;
        bool found = false;
        for (; index <= lines.Count - 1; index++) {
            if (lines[index].Trim().Length > 0 && !OrdinalStringExtensions.StartsWithOrdinal(lines[index].TrimStart(), CSharpSource.CommentPrefix) &&
                    lines[index] != "ignore") {
                found = true;
                break;
            }
        }
        if (found) return index;
        else return -1;
    }

    // Skips blank lines, comments, "<%"/"%>" lines and preprocessor directives, and returns the index of the first other line (or -1).
    // If skipElseBlocks is true, the block after an "#else" or "#elif" is skipped up to its "#endif".
    internal static int FindNextNonDirectiveLine(List<string> lines, int startIndex, bool skipElseBlocks) {
        int index = startIndex;
        bool found = false;
        for (; index <= lines.Count - 1; index++) {
            string trimmed = lines[index].Trim();
            // Besides blank, comment and "ignore" lines, lines that start with "%>" or "<%" are
            // passed over too.
            if (trimmed.Length > 0 && !OrdinalStringExtensions.StartsWithOrdinal(trimmed, CSharpSource.CommentPrefix) && lines[index] != "ignore" &&
                    !OrdinalStringExtensions.StartsWithOrdinal(trimmed, "%>") && !OrdinalStringExtensions.StartsWithOrdinal(trimmed, "<%")) {
                // A '#' line is a directive and is never returned. With skipElseBlocks set, an
                // #else or #elif also jumps to its matching #endif.
                if (trimmed[0] != '#') { // Found a non-comment line.
                    found = true;
                    break;
                } else if (skipElseBlocks) {
                    if (CSharpSource.TargetCodeType == CodeLanguage.VBCode) {
                        if (OrdinalStringExtensions.StartsWithOrdinal(trimmed, "#Else") || OrdinalStringExtensions.StartsWithOrdinal(trimmed, "#else") || OrdinalStringExtensions.StartsWithOrdinal(trimmed, "#elif")) {
                            // The inner loop moves index onto the matching #endif line, and the
                            // outer loop's increment then steps past it. A nested #if raises depth
                            // so that its own #endif doesn't end the jump.
                            int depth = 0;
                            while (index + 1 <= lines.Count - 1) {
                                index++;
                                if (OrdinalStringExtensions.StartsWithOrdinal(lines[index].TrimStart(), "#If") || OrdinalStringExtensions.StartsWithOrdinal(lines[index].TrimStart(), "#if")) {
                                    depth++;
                                }
                                if (OrdinalStringExtensions.StartsWithOrdinal(lines[index].TrimStart(), "#End If") || OrdinalStringExtensions.StartsWithOrdinal(lines[index].TrimStart(), "#endif")) {
                                    if (depth == 0) {
                                        break;
                                    }
                                    depth--;
                                }
                            }
                        }
                    } else if (OrdinalStringExtensions.StartsWithOrdinal(trimmed.Replace(" ", ""), "#else") || OrdinalStringExtensions.StartsWithOrdinal(trimmed.Replace(" ", ""), "#elif")) {
                        // Non-VB directives are compared with all spaces removed, so "# else" and
                        // "#  endif" are recognised.
                        int depth = 0;
                        while (index + 1 <= lines.Count - 1) {
                            index++;
                            if (OrdinalStringExtensions.StartsWithOrdinal(lines[index].TrimStart().Replace(" ", ""), "#if")) {
                                depth++;
                            } else if (OrdinalStringExtensions.StartsWithOrdinal(lines[index].TrimStart().Replace(" ", ""), "#endif")) {
                                if (depth == 0) {
                                    break;
                                }
                                depth--;
                            }
                        }
                    }
                }
            }
        }
        if (found) return index;
        else return -1;
    }

    // Skips blank lines, comments and preprocessor directives, and returns the index of the first other line (or -1).
    // If skipElseBlocks is true, the block after an "#else" or "#elif" is skipped up to its "#endif".
    internal static int FindNextStatementLine(List<string> lines, int startIndex, bool skipElseBlocks) {
        // The scan matches FindNextNonDirectiveLine, except that "<%" and "%>" lines are not
        // skipped and can be returned.
        int index = startIndex;
        bool found = false;
        for (; index <= lines.Count - 1; index++) {
            string trimmed = lines[index].Trim();
            if (trimmed.Length > 0 && !OrdinalStringExtensions.StartsWithOrdinal(trimmed, CSharpSource.CommentPrefix) && lines[index] != "ignore") {
                if (trimmed[0] != '#') { // Found a non-comment line.
                    found = true;
                    break;
                } else if (skipElseBlocks) {
                    if (CSharpSource.TargetCodeType == CodeLanguage.VBCode) {
                        if (OrdinalStringExtensions.StartsWithOrdinal(trimmed, "#Else") || OrdinalStringExtensions.StartsWithOrdinal(trimmed, "#else") || OrdinalStringExtensions.StartsWithOrdinal(trimmed, "#elif")) {
                            int depth = 0;
                            while (index + 1 <= lines.Count - 1) {
                                index++;
                                if (OrdinalStringExtensions.StartsWithOrdinal(lines[index].TrimStart(), "#If") || OrdinalStringExtensions.StartsWithOrdinal(lines[index].TrimStart(), "#if")) {
                                    depth++;
                                }
                                if (OrdinalStringExtensions.StartsWithOrdinal(lines[index].TrimStart(), "#End If") || OrdinalStringExtensions.StartsWithOrdinal(lines[index].TrimStart(), "#endif")) {
                                    if (depth == 0) {
                                        break;
                                    }
                                    depth--;
                                }
                            }
                        }
                    } else if (OrdinalStringExtensions.StartsWithOrdinal(trimmed.Replace(" ", ""), "#else") || OrdinalStringExtensions.StartsWithOrdinal(trimmed.Replace(" ", ""), "#elif")) {
                        // The jump over an #else or #elif block uses the same depth count as in
                        // FindNextNonDirectiveLine.
                        int depth = 0;
                        while (index + 1 <= lines.Count - 1) {
                            index++;
                            if (OrdinalStringExtensions.StartsWithOrdinal(lines[index].TrimStart().Replace(" ", ""), "#if")) {
                                depth++;
                            } else if (OrdinalStringExtensions.StartsWithOrdinal(lines[index].TrimStart().Replace(" ", ""), "#endif")) {
                                if (depth == 0) {
                                    break;
                                }
                                depth--;
                            }
                        }
                    }
                }
            }
        }
        if (found) return index;
        else return -1;
    }

    // Returns the first preceding non-empty line index, starting at the specified index.
    // Returns -1 if there is no such line or a line can't be identified (e.g. if the preceding text is a block comment).
    // Also, lines containing "ignore" are not returned.
    internal static int FindPreviousCodeLine(List<string> lines, int startIndex) {
        int index = startIndex;
        bool found = false;
        for (; index > -1; index--) {
            string trimmed = lines[index].Trim();
            if (trimmed.Length > 0 && !OrdinalStringExtensions.StartsWithOrdinal(trimmed, CSharpSource.CommentPrefix) && lines[index] != "ignore") {
                if (CSharpSource.SourceCodeType != CodeLanguage.VBCode && OrdinalStringExtensions.EndsWithOrdinal(trimmed, "*/")) { // We can't know what a prior line is.
                    return -1;
                }
                found = true;
                break;
            }
        }
        if (found) return index;
        else return -1;
    }

    // Returns the first preceding non-empty, non-preprocessing directive line index, starting at the specified index.
    // Returns -1 if there is no such line or a line can't be identified (e.g. if the preceding text is a block comment).
    // Also, lines containing "ignore" are not returned.
    internal static int FindPreviousNonDirectiveLine(List<string> lines, int startIndex) {
        int index = startIndex;
        bool found = false;
        for (; index > -1; index--) {
            string trimmed = lines[index].Trim();
            if (trimmed.Length > 0 && !OrdinalStringExtensions.StartsWithOrdinal(trimmed, CSharpSource.CommentPrefix) && lines[index] != "ignore") {
                if (CSharpSource.SourceCodeType != CodeLanguage.VBCode && OrdinalStringExtensions.EndsWithOrdinal(trimmed, "*/")) { // We can't know what a prior line is.
                    return -1;
                }
                if (trimmed[0] != '#') { // Found a non-comment line.
                    found = true;
                    break;
                }
            }
        }
        if (found) return index;
        else return -1;
    }

    // Returns the first preceding non-empty line index, starting at the specified index. Returns -1 if there is no such line.
    // Comment lines and lines containing "ignore" are not returned.
    internal static int FindPreviousCodeLine(string[] lines, int startIndex) {
        int index = startIndex;
        bool found = false;
        for (; index > -1; index--) {
            if (lines[index].Trim().Length > 0 && !OrdinalStringExtensions.StartsWithOrdinal(lines[index].TrimStart(), CSharpSource.CommentPrefix) &&
                    lines[index] != "ignore") {
                found = true;
                break;
            }
        }
        if (found) return index;
        else return -1;
    }

    // If the parenthesized group opening at openIndex is followed by a member access, ensures that the expression starting at start is
    // enclosed in parentheses and returns the indices of those parentheses in groupStart and groupEnd.
    // start and openIndex are moved when parentheses are inserted.
    internal static bool ParenthesizeBeforeMemberAccess(ref string line, ref int start, ref int openIndex, out int groupStart, out int groupEnd) {
        groupStart = -1;
        groupEnd = -1;
        // closeIndex closes the group at openIndex. If it is missing or is the last char, no '.'
        // can follow it, and nothing changes.
        int closeIndex = StringFunctions.FindClosingBracket(line, openIndex, BracketType.Round);
        if (closeIndex == -1 || closeIndex == line.Length - 1) {
            return false;
        }
        // When the expression already follows a '(', that outer pair is reused. Example: in
        // "(f(x)).y" with start 1 and openIndex 2, the group closes at 4, a ')' follows at 5 with
        // '.' after it, so groupStart is 0 and groupEnd is 5.
        if (start > 0 && StringFunctions.PreviousNonWhitespaceChar(line, start - 1) == '(') {
            if (StringFunctions.NextNonWhitespaceChar(line, closeIndex + 1) == ')') {
                int outerCloseIndex = OrdinalStringExtensions.IndexOfChar(line, ')', closeIndex + 1);
                if (outerCloseIndex < line.Length - 1 && line[outerCloseIndex + 1] == '.') {
                    // Searching left from start - 1 finds the nearest '(' before the expression,
                    // which is the existing outer parenthesis.
                    groupStart = OrdinalStringExtensions.LastIndexOfChar(line, '(', start - 1);
                    groupEnd = outerCloseIndex;
                    return true;
                }
                return false;
            } else if (line[closeIndex + 1] == '.') {
                // The ')' is inserted first, at closeIndex, so start, which lies before it, is
                // still right for inserting the '('. Example: "f(x).y" with start 0 and openIndex
                // 1 becomes "(f(x)).y", with groupStart 0, groupEnd 5, start 1 and openIndex 2.
                line = line.Insert(closeIndex, ")");
                line = line.Insert(start, "(");
                groupStart = start;
                groupEnd = closeIndex + 2;
                start += 1;
                openIndex += 1;
                return true;
            }
            return false;
        } else if (line[closeIndex + 1] == '.') {
            line = line.Insert(closeIndex, ")");
            line = line.Insert(start, "(");
            groupStart = start;
            groupEnd = closeIndex + 2;
            start += 1;
            openIndex += 1;
            return true;
        } else {
            return false;
        }
    }

    // Extracts the type parameter, at the parameter's index, of the type arguments passed to an invoked method in the expression
    // (e.g. <T, TKey, TValue> in "Create<T, TKey, TValue>(x)") and splits it into its name, type parameters and suffix.
    internal static bool GetInvokedTypeParameterParts(string expression, VariableTypeInfo parameter, out string name, out string typeParameters,
        out string suffix) {
        name = "";
        typeParameters = "";
        suffix = "";
        // -1 means there is no method type parameter index to look up, so there is nothing to
        // extract.
        if (parameter.MethodTypeParameterIndex == -1) {
            return false;
        }
        string typeArguments = "";
        int parenthesisIndex = OrdinalStringExtensions.IndexOfChar(expression, '(');
        // Type arguments are read only when the first '(' has a '>' right before it (spaces
        // aside), as in "Create<T, TKey>(x)". The list runs from the first '<' to the '>' that
        // FindGenericClose pairs with it.
        if (typeArguments.Length == 0 && parenthesisIndex > 0 && StringFunctions.PreviousNonWhitespaceChar(expression, parenthesisIndex - 1) == '>') {
            int openIndex = OrdinalStringExtensions.IndexOfChar(expression, '<');
            if (openIndex > -1) {
                int closeIndex = StringFunctions.FindGenericClose(expression, openIndex);
                if (closeIndex > -1) {
                    typeArguments = expression.Substring(openIndex, 1 + closeIndex - openIndex);
                }
            }
        }
        if (typeArguments.Length > 0) {
            // Example: "Create<int, string>(x)" with index 1 gives "string", which is split into
            // the name "string" with empty type parameters and suffix.
            string typeParameter = GetTypeParameterAt(typeArguments, parameter.MethodTypeParameterIndex);
            if (typeParameter.Length > 0) {
                SplitAngleTypeParameters(typeParameter, out name, out typeParameters, out suffix);
                return true;
            }
        }
        return false;
    }

    // Changes "{}" and "{};" to "{ }" and "{ };" so the delimiter is removed later.
    internal static void SpaceEmptyBraces(ref string line, int width) {
        // A width below 2 leaves the line unchanged.
        if (width > 1) {
            bool hasSemicolon = OrdinalStringExtensions.EndsWithChar(line.TrimEnd(), ';');
            // Spaces are removed before the test, so "{ }" qualifies as well as "{}". The ';'
            // counts only when the trimmed line ends with one.
            if (OrdinalStringExtensions.EndsWithOrdinal(line.Trim().Replace(" ", ""), "{}" + (hasSemicolon ? ";" : ""))) {
                int braceIndex = OrdinalStringExtensions.LastIndexOfChar(line, '{');
                // The text before the last '{' is kept, followed by width '{', then width '}',
                // then the ';' if there was one. Example: "int[] a = {};" with width 2 becomes
                // "int[] a = {{}};".
                line = line.Substring(0, braceIndex) + StringFunctions.Repeat(width, "{") + StringFunctions.Repeat(width, "}") + (hasSemicolon ? ";" : "");
            }
        }
    }

    // Returns True if the specified code will use an operator symbol.
    internal static bool ContainsOperator(string token) {
        // One char from this set is enough, so "a->b", "x<T>" and "// c" all give true; '%', ':'
        // and '.' are not in the set.
        if (token.Trim().IndexOfAny(new[] { '=', '/', '<', '>', '+', '*', '-', '^', '~', '&', '|', '\\', '?', '!' }) > -1) {
            return true;
        } else {
            return false;
        }
    }

    // Removes spaces after a leading '#' (e.g. "# if" is changed to "#if").
    // This is used to help process preprocessor directives that are C/C++.
    internal static string RemoveSpaceAfterHash(string line) {
        // The loop runs until the trimmed line no longer starts with "# ", so "#  if" needs two
        // passes to become "#if".
        while (OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(), "# ")) {
            StringFunctions.ReplaceOutsideLiterals(ref line, "# ", "#", false, false, true);
        }
        return line;
    }

    // Returns the token containing the operand to the left of the operator.
    // If ignoreTypeNames is true, a preceding type name is not treated as the start of a declaration.
    internal static string GetLeftOperand(string text, int operatorIndex, bool ignoreTypeNames) {
        // An operator at index 0 or below has nothing to its left.
        if (operatorIndex <= 0) {
            return "";
        }
        // precedence is the loosest level the left operand may still reach across. Example: for
        // the '+' in "a * b + c" the operand may cross '*', so the result is "a * b ".
        var precedence = OperatorPrecedence.None;
        // An index equal to text.Length (just past the end), and a '(', both use the tightest
        // level: only unary operators are crossed.
        if (operatorIndex == text.Length) precedence = OperatorPrecedence.UnaryOps;
        else if (text[operatorIndex] == '(') precedence = OperatorPrecedence.UnaryOps;
        else if (text[operatorIndex] == '*' || text[operatorIndex] == '/' || text[operatorIndex] == '%') precedence = OperatorPrecedence.MultiplicativeOrHigher;
        else if (text[operatorIndex] == '+' && (operatorIndex + 1 >= text.Length || text[operatorIndex + 1] != '+') ||
                text[operatorIndex] == '-' && (operatorIndex + 1 >= text.Length || text[operatorIndex + 1] != '-')) { // Not ++ or --.
            precedence = OperatorPrecedence.AdditiveOrHigher;
        } else if (text[operatorIndex] == '&' && operatorIndex + 1 < text.Length) {
            // "&&" and "||" use the logical level, while a single '&' or '|' uses the bitwise
            // level.
            if (text[operatorIndex + 1] == '&') precedence = OperatorPrecedence.LogicalOrHigher;
            else precedence = OperatorPrecedence.BitwiseOrHigher;
        } else if (text[operatorIndex] == '|' && operatorIndex + 1 < text.Length) {
            if (text[operatorIndex + 1] == '|') precedence = OperatorPrecedence.LogicalOrHigher;
            else precedence = OperatorPrecedence.BitwiseOrHigher;
        } else if (text[operatorIndex] == '^' && (operatorIndex + 1 >= text.Length || text[operatorIndex + 1] != '^')) { // Not ^^.
            precedence = OperatorPrecedence.BitwiseOrHigher;
        } else if (text[operatorIndex] == '=' && operatorIndex + 1 < text.Length) {
            // An '=' followed by '=' or '!' is read as equality; any other '=' gets the loosest
            // level, LogicalOrHigher.
            if (text[operatorIndex + 1] == '=' || text[operatorIndex + 1] == '!') precedence = OperatorPrecedence.EqualityOrHigher;
            else precedence = OperatorPrecedence.LogicalOrHigher;
        } else if (text[operatorIndex] == '<' && operatorIndex + 1 < text.Length) {
            if (text[operatorIndex + 1] == '<') precedence = OperatorPrecedence.BitShiftsOrHigher;
            else precedence = OperatorPrecedence.RelationalOrHigher;
        } else if (text[operatorIndex] == '>' && operatorIndex + 1 < text.Length) {
            if (text[operatorIndex + 1] == '>') precedence = OperatorPrecedence.BitShiftsOrHigher;
            else precedence = OperatorPrecedence.RelationalOrHigher;
        }
        // The char just left of the operator decides whether there is an operand at all. Only a
        // ')', ']', digit, '"', letter, '_' or '>' can end one; anything else gives "".
        char ch = StringFunctions.PreviousNonWhitespaceChar(text, operatorIndex - 1);
        if (ch == ')' || ch == ']' || Char.IsDigit(ch) || ch == '"' || StringFunctions.IsLetter(ch) || ch == '_' || ch == '>') {
            // Examples:
            // If delimiter is "++", then we want the "++i" in "j = j >> 1;++i;"
            // If delimiter is "=", then we want the "int y *" in "int x = 9,y * 7;"
            bool afterWord = false;
            // The walk moves left one piece at a time. Each branch moves position to the first
            // char of the piece that ch ends, and ch then becomes the next non-space char to the
            // left.
            int position = operatorIndex;
            int start = -1;
            char previous = '\0';
            while (true) {
                position = OrdinalStringExtensions.LastIndexOfChar(text, ch, position - 1);
                if (ch == ')') {
                    // A ')' jumps to its matching '(', so a parenthesised group or a call's
                    // arguments stay inside the operand; an unmatched ')' gives "".
                    position = StringFunctions.FindOpeningBracket(text, position, BracketType.Round);
                    if (position == -1) {
                        return "";
                    }
                    previous = '(';
                } else if (ch == ']') {
                    // A ']' jumps to the start of its whole chain of adjacent [] groups, so
                    // "a[1][2]" is crossed in one step.
                    position = StringFunctions.FindStartOfBracketChain(text, position, BracketType.Square);
                    if (position == -1) {
                        return "";
                    }
                    previous = '[';
                } else if (ch == '.') {
                    previous = ch;
                } else if (ch == ':') {
                    // A "::" is a qualifier and is crossed; a lone ':' ends the operand just after
                    // it, as after a label or a ternary ':'.
                    if (position - 1 > -1 && text[position - 1] == ':') { // qualifier
                        previous = ':';
                        position--;
                    } else {
                        start = position + 1;
                        break;
                    }
                } else if (ch == '>') {
                    // "->" is crossed only when an identifier char stands before it, as in "p->x";
                    // otherwise the operand starts after the '>'.
                    if (position - 1 > 0 && text[position - 1] == '-') {
                        char beforeArrow = StringFunctions.PreviousNonWhitespaceChar(text, position - 2);
                        if (StringFunctions.IsIdentifierChar(beforeArrow)) { // qualifier
                            previous = '-';
                            position--;
                        } else {
                            start = position + 1;
                            break;
                        }
                    } else {
                        // A plain '>' is crossed only when FindGenericOpen finds its '<', which
                        // treats it as a closed type argument list; otherwise the operand starts
                        // after it.
                        int openIndex = StringFunctions.FindGenericOpen(text, position);
                        if (openIndex > -1) {
                            position = openIndex;
                            previous = '<';
                        } else {
                            start = position + 1;
                            break;
                        }
                    }
                } else if (StringFunctions.IsLetter(ch) || ch == '_' || Char.IsDigit(ch)) {
                    // LastQualifiedIdentifier takes the whole qualified name that ends at
                    // position.
                    string word = StringFunctions.LastQualifiedIdentifier(text.Substring(0, position + 1));
                    if (Char.IsDigit(ch) && word.Length > 0 && Char.IsDigit(word[0])) {
                        // For a digit, a word that starts with a digit is measured again with
                        // GetTrailingNumber, so a numeral is treated as a number and not as a
                        // name.
                        word = StringFunctions.GetTrailingNumber(text.Substring(0, position + 1));
                    } else if (!ignoreTypeNames && CSharpSource.IsKeywordFunction(word) && word != CSharpKeywords.ThisAccess && word != CSharpKeywords.BaseAccess &&
                            !CppReservedWords.IsNonTypeWord(word) && previous != '.' && previous != '\0' && previous != '[' &&
                            previous != ':' && previous != '-') { // Variable definition (e.g. byte b, Vector2<float> v).
                        // When type names are not ignored and a keyword function (other than this
                        // or base, and not a C++ non-type word) is reached after other text that
                        // isn't a '.', '[', ':' or '-' qualifier, the operand is treated as a
                        // declaration and starts two chars after the keyword's last char.
                        start = position + 2;
                        break;
                    }
                    // position moves back to the first char of the word.
                    position -= word.Length - 1;
                    // If an operator of the allowed levels comes before the word, position moves
                    // to the char before it and the walk goes on into the operand on its left.
                    // Moving past index 0 makes the operand start at 0.
                    if (SkipOperatorBefore(text, precedence, false, ref position)) {
                        if (position < 0) {
                            start = 0;
                            break;
                        }
                    } else {
                        // If no operator comes before the word, the word ends a run. afterWord is
                        // set so that a second word directly before it, such as the type in "int
                        // x", stops the walk.
                        afterWord = true;
                        previous = text[position];
                    }
                    if (word.Length > 0 && word[0] == '.') {
                        afterWord = false;
                    }
                } else if (ch == '"') {
                    // A string literal is taken whole, the operand begins at its opening quote,
                    // and nothing to its left is added.
                    string literal = StringFunctions.GetTrailingStringLiteral(text.Substring(0, position + 1));
                    position -= literal.Length - 1;
                    start = position;
                    break;
                } else {
                    // Any other char ends the operand just after it, skipping one space.
                    start = position + 1;
                    if (text[start] == ' ') start++;
                    break;
                }
                if (position == 0) {
                    start = position;
                    break;
                }
                ch = StringFunctions.PreviousNonWhitespaceChar(text, position - 1);
                // '\0' from PreviousNonWhitespaceChar means only spaces remain to the left, so the
                // operand starts at the current piece.
                if (ch == '\0') {
                    start = position;
                    break;
                }
                if (afterWord) {
                    if (StringFunctions.IsLetter(ch) || ch == '_') {
                        // Two words in a row end the operand at the later word. The exception is
                        // when the earlier word is the new keyword: ch must be 'w' and the text
                        // before must end with "new ", and then start moves back onto the keyword
                        // so "new Foo(1)" stays whole.
                        if (ch == 'w' && OrdinalStringExtensions.EndsWithOrdinal(text.Substring(0, position), CSharpKeywords.NewOperator + " ")) {
                            start = position - 1 - CSharpKeywords.NewOperator.Length;
                            break;
                        } else {
                            start = position;
                            break;
                        }
                    } else if (ch == ']' || ch == '}') {
                        // A ']' or '}' directly before a word also ends the operand at the word.
                        start = position;
                        break;
                    } else {
                        // Any other char after a word, such as an operator the skip step rejected,
                        // clears afterWord and lets that char be handled as the next piece.
                        afterWord = false;
                    }
                }
            }
            if (start > -1) {
                // The operand runs from start up to the operator, not including it, so any spaces
                // before the operator are kept.
                return text.Substring(start, operatorIndex - start);
            }
        }
        // Alternatively, the operator's operand is a numeral or string literal or is in parentheses or brackets.
        return "";
    }

    // Returns the token containing the operand immediately to the right of the operator.
    internal static string GetRightOperand(string text, int operatorIndex) {
        // An operator at the last index has nothing to its right.
        if (operatorIndex == text.Length - 1) {
            return "";
        }
        var precedence = OperatorPrecedence.None;
        // operatorIndex -1 means the scan starts at the beginning of the text at the tightest
        // level. IsDeclarationStatement uses this to measure the leading token of a line.
        if (operatorIndex == -1) precedence = OperatorPrecedence.UnaryOps;
        else if (operatorIndex > -1) {
            // The operator is identified by the char at operatorIndex, looking back at the char
            // before it. ')', '!' and '~' use the unary level.
            if (text[operatorIndex] == ')' || text[operatorIndex] == '!' || text[operatorIndex] == '~') precedence = OperatorPrecedence.UnaryOps;
            else if (text[operatorIndex] == '*' || text[operatorIndex] == '/' || text[operatorIndex] == '%') precedence = OperatorPrecedence.MultiplicativeOrHigher;
            else if (text[operatorIndex] == '+' && (operatorIndex <= 0 || text[operatorIndex - 1] != '+') ||
                    text[operatorIndex] == '-' && (operatorIndex <= 0 || text[operatorIndex - 1] != '-')) { // Not ++ or --.
                precedence = OperatorPrecedence.AdditiveOrHigher;
            } else if (text[operatorIndex] == '&' && operatorIndex > 0) {
                if (text[operatorIndex - 1] == '&') precedence = OperatorPrecedence.LogicalOrHigher;
                else precedence = OperatorPrecedence.BitwiseOrHigher;
            } else if (text[operatorIndex] == '|' && operatorIndex > 0) {
                if (text[operatorIndex - 1] == '|') precedence = OperatorPrecedence.LogicalOrHigher;
                else precedence = OperatorPrecedence.BitwiseOrHigher;
            } else if (text[operatorIndex] == '^' && (operatorIndex <= 0 || text[operatorIndex - 1] != '^')) { // Not ^^.
                precedence = OperatorPrecedence.BitwiseOrHigher;
            } else if (text[operatorIndex] == '=' && operatorIndex > 0) {
                // An '=' after '<' or '>' is relational, after '=' or '!' it is equality, and any
                // other '=' is treated as assignment with the loosest level.
                if (text[operatorIndex - 1] == '<' || text[operatorIndex - 1] == '>') precedence = OperatorPrecedence.RelationalOrHigher;
                else if (text[operatorIndex - 1] == '=' || text[operatorIndex - 1] == '!') precedence = OperatorPrecedence.EqualityOrHigher;
                else precedence = OperatorPrecedence.LogicalOrHigher;
            } else if (text[operatorIndex] == '<' && operatorIndex > 0) {
                if (text[operatorIndex - 1] == '<') precedence = OperatorPrecedence.BitShiftsOrHigher;
                else precedence = OperatorPrecedence.RelationalOrHigher;
            } else if (text[operatorIndex] == '>') {
                if (operatorIndex > 0 && text[operatorIndex - 1] == '>') precedence = OperatorPrecedence.BitShiftsOrHigher;
                else precedence = OperatorPrecedence.RelationalOrHigher;
            }
        }
        // The first char after the operator must be able to start an operand: '(', a digit, '-',
        // '!', '~', a quote, a letter, '@' or '_'. Anything else gives "".
        char ch = StringFunctions.NextNonWhitespaceChar(text, operatorIndex + 1);
        if (ch == '(' || Char.IsDigit(ch) || ch == '-' || ch == '!' || ch == '~' || ch == '"' || ch == '\'' ||
                StringFunctions.IsLetter(ch) || ch == '@' || ch == '_') {
            // Examples:
            // If delimiter is "++", then we want the "i" in "j = ++i >> 1;".
            // If delimiter is "=", then we want the "y * 7" in "int x = 9,y * 7;"
            bool afterWord = false;
            // The walk moves right one piece at a time. Each branch puts position on the last char
            // of its piece, and SkipOperatorAfter lets the walk cross an operator of the allowed
            // levels.
            int position = operatorIndex;
            int end = -1;
            char previous = '\0';
            while (true) {
                position = OrdinalStringExtensions.IndexOfChar(text, ch, position + 1);
                int closeIndex;
                if (ch == '(') {
                    // A '(' jumps to its matching ')'; an unmatched one gives "".
                    position = StringFunctions.FindClosingBracket(text, position, BracketType.Round);
                    if (position == -1) {
                        return "";
                    }
                    previous = ')';
                    if (SkipOperatorAfter(text, precedence, false, ref position)) {
                        // If the skip runs past the end, the operand reaches the last char of the
                        // text.
                        if (position > text.Length - 1) {
                            end = text.Length - 1;
                            break;
                        } else {
                            previous = text[position];
                        }
                    }
                } else if (ch == '[') {
                    // A '[' jumps to the end of its whole chain of adjacent [] groups.
                    position = StringFunctions.FindEndOfBracketChain(text, position, BracketType.Square);
                    if (position == -1) {
                        return "";
                    }
                    previous = ']';
                    if (SkipOperatorAfter(text, precedence, false, ref position)) {
                        if (position > text.Length - 1) {
                            end = text.Length - 1;
                            break;
                        } else {
                            previous = text[position];
                        }
                    }
                } else if (ch == '<' && (closeIndex = StringFunctions.FindGenericClose(text, position)) > -1) {
                    position = closeIndex; // Skip this as it is a template (e.g. vector < int32 >).
                    previous = '>';
                } else if (ch == '.') {
                    previous = ch;
                } else if (previous == '\0' && (ch == '-' || ch == '+')) { // Sign, as in y = pseudo + (rand() >> 8) % max.
                    previous = ch;
                } else if (previous == '\0' && (ch == '!' || ch == '~')) {
                    previous = ch;
                } else if (StringFunctions.IsLetter(ch) || ch == '_' || ch == '@' && previous == '\0') {
                    // A leading "new " is stepped over, so the type name after it is read as the
                    // word.
                    if (OrdinalStringExtensions.StartsWithOrdinal(text.Substring(position), CSharpKeywords.NewOperator + " ")) {
                        position += 1 + CSharpKeywords.NewOperator.Length;
                    } else if (previous == ']' || previous == '>') {
                        end = position - 1;
                        if (text[end] == ' ') end--;
                        break;
                    }
                    string word = StringFunctions.FirstQualifiedIdentifier(text.Substring(position));
                    // After a ')', a keyword function other than null, this or base ends the
                    // operand before the keyword.
                    if (previous == ')' && CSharpSource.IsKeywordFunction(word) && word != CSharpKeywords.NullLiteral && word != CSharpKeywords.ThisAccess &&
                            word != CSharpKeywords.BaseAccess) {
                        end = position - 1;
                        if (text[end] == ' ') end--;
                        break;
                    }
                    position += word.Length - 1;
                    // Type arguments right after the word are taken in, so a following call group
                    // is reached next; "Foo<T>(x)" is read whole.
                    if (position + 1 < text.Length && StringFunctions.NextNonWhitespaceChar(text, position + 1) == '<') {
                        int openIndex = OrdinalStringExtensions.IndexOfChar(text, '<', position + 1);
                        int typeCloseIndex = StringFunctions.FindGenericClose(text, openIndex);
                        if (typeCloseIndex > -1) {
                            position = typeCloseIndex;
                            previous = '>';
                        }
                    }
                    if (SkipOperatorAfter(text, precedence, false, ref position)) {
                        if (position > text.Length - 1) {
                            end = text.Length - 1;
                            break;
                        }
                    } else {
                        afterWord = true;
                        previous = text[position];
                    }
                } else if (ch == '0' && position < text.Length - 1 && Char.ToUpper(text[position + 1]) == 'X') {
                    if (previous == ')' || previous == ']') { // Example: (float*)(&j) + 1
                        end = position - 1;
                        if (text[end] == ' ') end--;
                        break;
                    }
                    position += Dorbevo.NumericConverter.IndexOfLastDigitHexadecimalNumeralOrZeroX(text.Substring(position)) - 1;
                    if (SkipOperatorAfter(text, precedence, false, ref position)) {
                        if (position > text.Length - 1) {
                            end = text.Length - 1;
                            break;
                        }
                    } else {
                        end = position;
                        break;
                    }
                } else if (Char.IsDigit(ch) || previous == '\0' && ch == '-' &&
                        Char.IsDigit(StringFunctions.NextNonWhitespaceChar(text, position + 1))) {
                    // Decimal numerals, and a '-' followed by a digit as the first piece, are
                    // measured with GetLeadingNumber.
                    position += StringFunctions.GetLeadingNumber(text.Substring(position)).Length - 1;
                    // When a '.' follows the number, the walk continues so the '.' is handled as
                    // the next piece.
                    if (!(position + 1 < text.Length && text[position + 1] == '.')) {
                        if (SkipOperatorAfter(text, precedence, false, ref position)) {
                            if (position > text.Length - 1) {
                                end = text.Length - 1;
                                break;
                            }
                        } else {
                            end = position;
                            break;
                        }
                    }
                } else if (ch == '"') {
                    // GetFirstToken measures the string literal. A '.' or '[' right after it
                    // continues the operand, as in "abc".Length.
                    position += StringFunctions.GetFirstToken(text.Substring(position)).Length - 1;
                    bool continues;
                    if (position + 1 < text.Length && position + 1 < text.Length) {
                        if (text[position + 1] == '.') {
                            continues = true;
                        } else if (text[position + 1] == '[') {
                            continues = true;
                        } else {
                            continues = SkipOperatorAfter(text, precedence, false, ref position);
                        }
                    } else {
                        continues = false;
                    }
                    if (continues) {
                        if (position > text.Length - 1) {
                            end = text.Length - 1;
                            break;
                        }
                    } else {
                        end = position;
                        break;
                    }
                } else if (ch == '\'') {
                    bool isClosed;
                    // A char literal ends the operand at its closing quote unless a '.' follows.
                    // An unclosed literal leaves position on the opening quote.
                    int closingQuote = StringFunctions.FindCharLiteralEnd(text, position);
                    if (closingQuote > -1) {
                        isClosed = true;
                        position = closingQuote;
                    } else {
                        isClosed = false;
                    }
                    if (isClosed && !(position + 1 < text.Length && text[position + 1] == '.')) {
                        end = position;
                        break;
                    }
                } else if (ch == ':') { // Possibly a namespace or base class qualifier.
                    // A "::" is crossed as a qualifier; a lone ':' ends the operand before it, as
                    // before the second branch of a ternary.
                    if (position + 1 < text.Length && text[position + 1] == ':') {
                        previous = ':';
                        position++;
                    } else {
                        end = position - 1;
                        break;
                    }
                } else if (ch == '-') {
                    // "->" is crossed, with previous set to '>'; any other '-' reached here ends
                    // the operand before it.
                    if (position + 1 < text.Length && text[position + 1] == '>') {
                        previous = '>';
                        position++;
                    } else {
                        end = position - 1;
                        break;
                    }
                } else {
                    // Any other char ends the operand just before it, with one space trimmed.
                    end = position - 1;
                    if (text[end] == ' ') end--;
                    break;
                }
                if (position == text.Length - 1) {
                    end = position;
                    break;
                }
                ch = StringFunctions.NextNonWhitespaceChar(text, position + 1);
                // '\0' from NextNonWhitespaceChar means only spaces remain, so the operand ends at
                // the current piece.
                if (ch == '\0') {
                    end = position;
                    break;
                }
                if (afterWord) {
                    // Right after a word, a char that can start an identifier means a second word
                    // follows, so the operand ends at the first word.
                    if (StringFunctions.IsIdentifierStartChar(ch)) {
                        end = position;
                        break;
                    } else {
                        afterWord = false;
                    }
                }
            }
            if (end > -1) {
                // The result runs from just after the operator through end, so spaces after the
                // operator are included; IsLastOperand trims them.
                return text.Substring(operatorIndex + 1, end - operatorIndex);
            }
        }
        // Alternatively, the operator's operand is a numeral or string literal or is in parentheses or brackets.
        return "";
    }

    // If an operator of the specified precedence or higher follows the position, moves the position past it and returns true.
    // Compound operators such as "+=" or "++" end the search.
    private static bool SkipOperatorAfter(string text, OperatorPrecedence precedence, bool allowBackslash, ref int position) {
        // None has no operator list, so nothing is crossed.
        if (precedence == OperatorPrecedence.None) {
            return false;
        }
        if (position + 1 < text.Length) {
            var operators = GetOperators(precedence);
            if (operators != null) {
                // Operators are tried in list order, tightest first, and the first one the trimmed
                // rest starts with is the one used.
                foreach (string op in operators) {
                    if (OrdinalStringExtensions.StartsWithOrdinal(text.Substring(position + 1).TrimStart(), op)) {
                        string rest = text.Substring(position + 1).TrimStart();
                        // If that first match is really the start of a compound or doubled
                        // operator, such as "+=" or "&&" read as "+" or "&", the loop breaks and
                        // false is returned; later entries in the list are not tried.
                        if (op == "!" && OrdinalStringExtensions.StartsWithOrdinal(rest, "!=") || op == "*" && OrdinalStringExtensions.StartsWithOrdinal(rest, "*=") ||
                                op == "/" && OrdinalStringExtensions.StartsWithOrdinal(rest, "/=") ||
                                allowBackslash && op == "\\" && OrdinalStringExtensions.StartsWithOrdinal(rest, "\\=") ||
                                op == "%" && OrdinalStringExtensions.StartsWithOrdinal(rest, "%=") ||
                                op == "+" && (OrdinalStringExtensions.StartsWithOrdinal(rest, "++") || OrdinalStringExtensions.StartsWithOrdinal(rest, "+=")) ||
                                op == "-" && (OrdinalStringExtensions.StartsWithOrdinal(rest, "--") || OrdinalStringExtensions.StartsWithOrdinal(rest, "-=")) ||
                                op == "<" && (OrdinalStringExtensions.StartsWithOrdinal(rest, "<<") || OrdinalStringExtensions.StartsWithOrdinal(rest, "<=")) ||
                                op == ">" && (OrdinalStringExtensions.StartsWithOrdinal(rest, ">>") || OrdinalStringExtensions.StartsWithOrdinal(rest, ">=")) ||
                                op == "&" && (OrdinalStringExtensions.StartsWithOrdinal(rest, "&=") || OrdinalStringExtensions.StartsWithOrdinal(rest, "&&")) ||
                                op == "|" && (OrdinalStringExtensions.StartsWithOrdinal(rest, "|=") || OrdinalStringExtensions.StartsWithOrdinal(rest, "||")) ||
                                op == "^" && (OrdinalStringExtensions.StartsWithOrdinal(rest, "^="))) {
                            break;
                        }
                        // The operator is found at or after position + 1, and position moves to
                        // the char just past it. Example: in "a * b" with position 0, the '*' at 2
                        // is matched and position becomes 3.
                        int operatorIndex = OrdinalStringExtensions.IndexOfOrdinal(text, op, position + 1);
                        position = operatorIndex + op.Length;
                        return true;
                    }
                }
            }
        }
        return false;
    }

    // If an operator of the specified precedence or higher precedes the position, moves the position before it and returns true.
    // Compound operators such as "+=" or "++" end the search.
    private static bool SkipOperatorBefore(string text, OperatorPrecedence precedence, bool allowBackslash, ref int position) {
        if (precedence == OperatorPrecedence.None) {
            return false;
        }
        if (position > 0) {
            var operators = GetOperators(precedence);
            if (operators != null) {
                foreach (string op in operators) {
                    // This mirrors SkipOperatorAfter: the text left of position, with trailing
                    // spaces trimmed, is tested for ending with each operator in list order.
                    if (OrdinalStringExtensions.EndsWithOrdinal(text.Substring(0, position).TrimEnd(), op)) {
                        string before = text.Substring(0, position).TrimEnd();
                        if (op == "=") {
                            if (OrdinalStringExtensions.EndsWithOrdinal(before, "!=") || OrdinalStringExtensions.EndsWithOrdinal(before, "+=") || OrdinalStringExtensions.EndsWithOrdinal(before, "-=") ||
                                    OrdinalStringExtensions.EndsWithOrdinal(before, "*=") || OrdinalStringExtensions.EndsWithOrdinal(before, "/=") ||
                                    allowBackslash && OrdinalStringExtensions.EndsWithOrdinal(before, "\\=") ||
                                    OrdinalStringExtensions.EndsWithOrdinal(before, "&=") || OrdinalStringExtensions.EndsWithOrdinal(before, "|=") || OrdinalStringExtensions.EndsWithOrdinal(before, "^=") ||
                                    OrdinalStringExtensions.EndsWithOrdinal(before, "<=") || OrdinalStringExtensions.EndsWithOrdinal(before, ">=") || OrdinalStringExtensions.EndsWithOrdinal(before, "%=")) {
                                break;
                            }
                        } else if (op == "+" && OrdinalStringExtensions.EndsWithOrdinal(before, "++") || op == "-" && OrdinalStringExtensions.EndsWithOrdinal(before, "--") ||
                                op == "<" && OrdinalStringExtensions.EndsWithOrdinal(before, "<<") || op == ">" && OrdinalStringExtensions.EndsWithOrdinal(before, ">>") ||
                                op == "&" && OrdinalStringExtensions.EndsWithOrdinal(before, "&&") || op == "|" && OrdinalStringExtensions.EndsWithOrdinal(before, "||")) {
                            // A '+', '-', '<', '>', '&' or '|' that is the second half of a
                            // doubled operator ends the search with false, so "a && b" is not
                            // split at the second '&'.
                            break;
                        }
                        // Searching back from position finds the matched operator, and position
                        // moves to the char before it. Example: in "a * b" with position 4, the
                        // '*' at 2 is found and position becomes 1.
                        int operatorIndex = OrdinalStringExtensions.LastIndexOfOrdinal(text, op, position);
                        position = operatorIndex - 1;
                        return true;
                    }
                }
            }
        }
        return false;
    }

    // Returns the operators that have the specified precedence or a higher one.
    private static List<string> GetOperators(OperatorPrecedence precedence) {
        // The shared static lists themselves are returned, not copies, so callers must only read
        // them.
        switch (precedence) {
            case OperatorPrecedence.UnaryOps:
                return UnaryOperators;
            case OperatorPrecedence.MultiplicativeOrHigher:
                return MultiplicativeOperators;
            case OperatorPrecedence.AdditiveOrHigher:
                return AdditiveOperators;
            case OperatorPrecedence.BitShiftsOrHigher:
                return BitShiftOperators;
            case OperatorPrecedence.RelationalOrHigher:
                return RelationalOperators;
            case OperatorPrecedence.EqualityOrHigher:
                return EqualityOperators;
            case OperatorPrecedence.BitwiseOrHigher:
                return BitwiseOperators;
            case OperatorPrecedence.LogicalOrHigher:
                return LogicalOperators;
            default:
                return null;
        }
    }

    // Returns True if the line begins with a type name followed by a space, then a variable name, and then maybe more than one variable name.
    // That is, "TMaybe x," or "TMaybe x;" or "TMaybe x = y" but not "delete x;" or "case CONSTANT:".
    // Trailing semicolons are ignored.
    // This does not process preceding comments.
    internal static bool IsSimpleDeclaration(string line) {
        // Trailing ';' and spaces are cut, so "int x;" is tested as "int x".
        line = line.Trim().TrimEnd(new char[] { ';', ' ' });
        // Lines that start with return, throw, break or continue, and C++ lines that start with
        // delete, are rejected before any parsing.
        if (StringFunctions.StartsWithText(line, CSharpKeywords.Return, false, false) || StringFunctions.StartsWithText(line, CSharpKeywords.Throw, false, false) ||
                OrdinalStringExtensions.StartsWithOrdinal(line, CSharpKeywords.Break + " ") || OrdinalStringExtensions.StartsWithOrdinal(line, CSharpKeywords.Continue + " ") ||
                CSharpSource.TargetCodeType == CodeLanguage.CPlusCode && StringFunctions.StartsWithText(line.Trim(), "delete ", false, true)) {
            return false;
        }
        // Type arguments are removed first, so "List<int> x" is tested as "List x".
        RemoveTypeArguments(ref line);
        // A leading volatile, then transient, then final, each with its following space, is cut in
        // that order.
        if (StringFunctions.IndexOfUnqualified(line, "volatile", 0, false, true) == 0) {
            line = line.Substring("volatile".Length + 1);
        }
        if (StringFunctions.IndexOfUnqualified(line, "transient", 0, false, true) == 0) {
            line = line.Substring("transient".Length + 1);
        }
        if (StringFunctions.IndexOfUnqualified(line, "final", 0, false, true) == 0) {
            line = line.Substring("final".Length + 1);
        }
        // Remove the "= 9;" if it's there.
        int equalsIndex = StringFunctions.IndexOfOutsideLiterals(line, '=', 0);
        if (equalsIndex > -1 && !StringFunctions.IsInsideBrackets(line, equalsIndex, BracketType.Round)) {
            line = line.Substring(0, equalsIndex).TrimEnd();
        }
        // Now determine the first token in the expression.
        bool hasArraySuffix;
        // A trailing [] chain belongs to the name, as in C-style "int a[3]". It is moved onto the
        // type, so "int a[3]" is tested as "int[3] a", whose first space (at 6) matches the type
        // length.
        string arraySuffix;
        if (OrdinalStringExtensions.EndsWithChar(line, ']')) {
            int suffixIndex = StringFunctions.FindStartOfBracketChain(line, line.Length - 1, BracketType.Square);
            hasArraySuffix = true;
            arraySuffix = line.Substring(suffixIndex).Trim();
            line = line.Substring(0, suffixIndex).TrimEnd();
        } else {
            hasArraySuffix = false;
            arraySuffix = "";
        }
        string firstWord = StringFunctions.FirstQualifiedIdentifier(line);
        if (firstWord.Length == 0) {
            return false;
        }
        string typeName;
        int spaceIndex;
        if (hasArraySuffix) {
            typeName = firstWord + arraySuffix;
            StringFunctions.ReplaceOutsideLiterals(ref line, firstWord, typeName, false, false, true);
            spaceIndex = StringFunctions.IndexOfOutsideLiterals(line, ' ', 0);
        } else if (StringFunctions.NextNonWhitespaceChar(line, firstWord.Length) == '[') {
            // Brackets right after the first word, as in "int[] a", are kept as part of the type
            // name.
            int openIndex = OrdinalStringExtensions.IndexOfChar(line, '[');
            int closeIndex = StringFunctions.FindEndOfBracketChain(line, openIndex, BracketType.Square);
            if (closeIndex > -1) {
                typeName = line.Substring(0, 1 + closeIndex);
                spaceIndex = StringFunctions.IndexOfOutsideLiterals(line, ' ', closeIndex);
            } else {
                return false; // A badly formatted bracket set (likely due to "<a, b>").
            }
        } else {
            typeName = firstWord;
            spaceIndex = StringFunctions.IndexOfOutsideLiterals(line, ' ', 0);
        }
        // The first space outside literals must come right after the type name; otherwise the
        // first word isn't a lone type.
        if (spaceIndex != typeName.Length) {
            return false;
        } else {
            // With a single space, the line must be exactly "type name" or begin "type name,".
            // With more spaces, it must begin with the name followed by " =", "," or " ,", so "int
            // x, y" passes.
            int nextSpaceIndex = StringFunctions.IndexOfOutsideLiterals(line, ' ', spaceIndex + 1);
            if (nextSpaceIndex == -1) {
                string name = StringFunctions.FirstIdentifier(line.Substring(spaceIndex + 1));
                if (line == typeName + " " + name || OrdinalStringExtensions.StartsWithOrdinal(line, typeName + " " + name + ",")) {
                    return true;
                } else {
                    return false;
                }
            } else {
                string name = StringFunctions.FirstIdentifier(line.Substring(spaceIndex + 1));
                if (OrdinalStringExtensions.StartsWithOrdinal(line, typeName + " " + name + " =") || OrdinalStringExtensions.StartsWithOrdinal(line, typeName + " " + name + ",") ||
                        OrdinalStringExtensions.StartsWithOrdinal(line, typeName + " " + name + " ,")) {
                    return true;
                } else {
                    return false;
                }
            }
        }
    }

    // isMemberPointer is set to true for a pointer to a class member.
    // Returns True if the specified line begins with a type name followed by a space, then a variable name, and then a possible initializer such
    // as " = 67;" or more than one variable name.
    // That is, "TMaybe x,", "TMaybe x =", or "TMaybe x;" but not
    // "goto label:", "case CONSTANT:", or "using System;".
    // This does not process preceding comments.
    internal static bool IsDeclarationStatement(string line, out bool isMemberPointer) {
        isMemberPointer = false;
        line = line.Trim();
        // A line without a ';' is only accepted if it's a lambda expression with a capture.
        if (!OrdinalStringExtensions.EndsWithChar(line, ';')) {
            // A line without a ';' passes only as a capture lambda: with spaces removed it must
            // contain "=[", and the line must end with ')', ']' or ")mutable".
            var compact = line.Replace(" ", "");
            if (StringFunctions.IndexOfOutsideLiterals(compact, "=[", 0, false, true) > -1) { // Lambda expression with capture.
                if (OrdinalStringExtensions.EndsWithChar(line, ')') || OrdinalStringExtensions.EndsWithChar(line, ']') || OrdinalStringExtensions.EndsWithOrdinal(compact, ")mutable")) {
                    return true;
                }
            }
            return false;
        } else {
            // Statement keywords such as return, goto, throw, else, for and delete are rejected
            // first.
            if (OrdinalStringExtensions.StartsWithOrdinal(line, CSharpKeywords.Return + " ")) {
                return false;
            }
            if (line == CSharpKeywords.Return) {
                return false;
            }
            if (OrdinalStringExtensions.StartsWithOrdinal(line, "goto ") || OrdinalStringExtensions.StartsWithOrdinal(line, CSharpKeywords.Throw + " ") ||
                    OrdinalStringExtensions.StartsWithOrdinal(line, CSharpKeywords.Else + " ")) {
                return false;
            }
            if (StringFunctions.StartsWithText(line, CSharpKeywords.For, false, true)) {
                return false;
            }
            if (StringFunctions.StartsWithText(line, "delete", false, true)) {
                return false;
            }
            RemoveTypeArguments(ref line);
            // GetRightOperand from -1 measures the leading operand. If it covers the whole
            // statement before the ';', the line is a single expression such as "380;" or "f(x);"
            // and is not a declaration.
            if (line.TrimEnd(';') == GetRightOperand(line, -1)) {
                return false; // It's just a number followed by a semi-colon, like "380;".
            }
            // A leading static is cut here for non-VB targets; for VB it is removed wherever it
            // appears, in the step below.
            if (CSharpSource.TargetCodeType != CodeLanguage.VBCode && OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(), CSharpKeywords.Static + " ")) {
                line = line.Substring(CSharpKeywords.Static.Length).TrimStart();
            }
            // const followed by a name and '=' counts as a declaration at once, as in "const X =
            // 5;".
            if (StringFunctions.StartsWithText(line, CSharpKeywords.Const, false, true)) {
                string constantName = StringFunctions.FirstQualifiedIdentifier(line.Substring(CSharpKeywords.Const.Length));
                if (OrdinalStringExtensions.StartsWithOrdinal(line.Replace(" ", ""), CSharpKeywords.Const + constantName + "=")) {
                    return true;
                }
            }
            // A line that starts with '*' or '&' begins with a pointer or reference operator, not
            // a type name.
            if (OrdinalStringExtensions.StartsWithChar(line, '*') || OrdinalStringExtensions.StartsWithChar(line, '&')) {
                return false;
            }
            if (StringFunctions.StartsWithText(line, CSharpKeywords.Void, false, true)) {
                return false;
            }
            // These storage modifiers are removed wherever they occur, so "extern int x;" is
            // tested as "int x;".
            StringFunctions.ReplaceUnqualified(ref line, "volatile ", "", false, false, true);
            StringFunctions.ReplaceUnqualified(ref line, "extern ", "", false, false, true);
            StringFunctions.ReplaceUnqualified(ref line, "constexpr ", "", false, false, true);
            if (CSharpSource.TargetCodeType == CodeLanguage.VBCode) {
                StringFunctions.ReplaceUnqualified(ref line, CSharpKeywords.Static + " ", "", false, false, true);
            }
            string firstWord = StringFunctions.FirstQualifiedIdentifier(line);
            // A leading decltype(...) counts as a declaration at once.
            if (firstWord == "decltype" && StringFunctions.NextNonWhitespaceChar(line, firstWord.Length) == '(') {
                return true;
            }
            string typeName;
            int spaceIndex;
            // For the array forms "T[", "T^[" and "T*[", the text after the bracket chain must
            // start an identifier. So "int[] a;" passes, and "x[0] = 1;" fails because '='
            // follows.
            if (StringFunctions.NextNonWhitespaceChar(line, firstWord.Length) == '[' || OrdinalStringExtensions.StartsWithOrdinal(line.Substring(firstWord.Length).Replace(" ", ""), "^[") || OrdinalStringExtensions.StartsWithOrdinal(line.Substring(firstWord.Length).Replace(" ", ""), "*[")) {
                int openIndex = OrdinalStringExtensions.IndexOfChar(line, '[');
                int closeIndex = StringFunctions.FindEndOfBracketChain(line, openIndex, BracketType.Square);
                if (closeIndex > -1) {
                    char next = StringFunctions.NextNonWhitespaceChar(line, closeIndex + 1);
                    if (!StringFunctions.IsIdentifierStartChar(next)) { // It's an array type, but not a variable.
                        return false;
                    }
                    spaceIndex = StringFunctions.IndexOfOutsideLiterals(line, ' ', closeIndex);
                    typeName = firstWord;
                } else {
                    return false;
                }
            } else {
                if (firstWord.Length + 1 < line.Length) {
                    // A '^', '&' or '*' attached to the type gets a space inserted before it, so
                    // "int* p;" becomes "int * p;" and the space test below passes.
                    if (line[firstWord.Length] == '^' || line[firstWord.Length] == '&' || line[firstWord.Length] == '*') { // "int *z" or "Line &my_Line".
                        line = line.Insert(firstWord.Length, " ");
                    }
                }
                spaceIndex = StringFunctions.IndexOfOutsideLiterals(line, ' ', 0);
                typeName = firstWord;
                if (spaceIndex != typeName.Length) { // Not a type name followed by a space.
                    return false;
                }
            }
            string rest = line.Substring(spaceIndex + 1).Trim();
            // This is the only path that sets isMemberPointer.
            if (OrdinalStringExtensions.IndexOfOrdinal(rest, "::*") > -1) { // It's a pointer to class member.
                isMemberPointer = true;
                return true;
            }
            // Pointer, reference, handle and '%' markers before the name are stripped so the name
            // itself can be read.
            string variablePart = rest.TrimStart(new[] { '*', '&', '^', '%', ' ' });
            string name = StringFunctions.FirstIdentifier(variablePart);
            if (name.Length == 0) {
                return false;
            }
            char afterName = StringFunctions.NextNonWhitespaceChar(variablePart, name.Length);
            // The char after the name decides. '=', ',', '(' and '[' always pass; ';' passes for
            // non-VB targets, and the end of the text for VB. Example: "int x = 5;" has '=' after
            // "x", so true; "a b c;" has 'c' after "b", so false.
            if (afterName == '=' || CSharpSource.TargetCodeType != CodeLanguage.VBCode && afterName == ';' || CSharpSource.TargetCodeType == CodeLanguage.VBCode && afterName == '\0' || afterName == ',' ||
                    afterName == '(' || afterName == '[') {
                return true;
            } else {
                return false;
            }
        }
    }

    // Returns True if the string begins with a type name followed by a space and a variable name, optionally followed by
    // an initializer or more variable names; goto, case, yield and similar statements return False.
    internal static bool IsDeclaration(string line) {
        // Works like IsSimpleDeclaration, but also rejects goto and yield, strips one leading
        // volatile or const, and leaves any initializer in place.
        line = line.Trim();
        if (StringFunctions.StartsWithText(line, "goto", false, true) || StringFunctions.StartsWithText(line, CSharpKeywords.Throw, false, true) ||
                StringFunctions.StartsWithText(line, CSharpKeywords.Return, false, false) || StringFunctions.StartsWithText(line, "yield", false, true) ||
                CSharpSource.TargetCodeType == CodeLanguage.CPlusCode && StringFunctions.StartsWithText(line, "delete ", false, true)) {
            return false;
        }
        RemoveTypeArguments(ref line);
        if (StringFunctions.IndexOfUnqualified(line, "volatile", 0, false, true) == 0) {
            line = line.Substring("volatile".Length + 1);
        } else if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Const, 0, false, true) == 0) {
            line = line.Substring(CSharpKeywords.Const.Length + 1);
        }
        // Now determine the first token in the expression and assume that it's a type.
        string typeName;
        int spaceIndex;
        string firstWord = StringFunctions.FirstQualifiedIdentifier(line);
        if (StringFunctions.NextNonWhitespaceChar(line, firstWord.Length) == '[') {
            int openIndex = OrdinalStringExtensions.IndexOfChar(line, '[');
            int closeIndex = StringFunctions.FindEndOfBracketChain(line, openIndex, BracketType.Square);
            if (closeIndex > -1) {
                typeName = line.Substring(0, 1 + closeIndex);
                spaceIndex = StringFunctions.IndexOfOutsideLiterals(line, ' ', closeIndex);
            } else {
                return false;
            }
        } else {
            typeName = firstWord;
            spaceIndex = StringFunctions.IndexOfOutsideLiterals(line, ' ', 0);
        }
        if (spaceIndex != typeName.Length) {
            return false;
        } else {
            // A missing space before '=' is added, so "int x= 5" becomes "int x = 5" and then
            // matches "int x =".
            int equalsIndex = StringFunctions.IndexOfOutsideLiterals(line, '=', spaceIndex);
            if (equalsIndex > -1 && line[equalsIndex - 1] != ' ') {
                line = line.Insert(equalsIndex, " ");
            }
            int nextSpaceIndex = StringFunctions.IndexOfOutsideLiterals(line, ' ', spaceIndex + 1);
            if (nextSpaceIndex == -1) {
                string name = StringFunctions.FirstIdentifier(line.Substring(spaceIndex + 1));
                // With no second space, a trailing ';' is ignored, so "int x;" matches "int x".
                if (line.TrimEnd(';') == typeName + " " + name || OrdinalStringExtensions.StartsWithOrdinal(line, typeName + " " + name + ",")) {
                    return true;
                } else {
                    return false;
                }
            } else {
                string name = StringFunctions.FirstIdentifier(line.Substring(spaceIndex + 1));
                if (OrdinalStringExtensions.StartsWithOrdinal(line, typeName + " " + name + " =") || OrdinalStringExtensions.StartsWithOrdinal(line, typeName + " " + name + ",") ||
                        OrdinalStringExtensions.StartsWithOrdinal(line, typeName + " " + name + " ,")) {
                    return true;
                } else {
                    return false;
                }
            }
        }
    }

    // Removes all type arguments in angle brackets, so that "const String<T> & rigid" is recognized as a variable declaration.
    internal static void RemoveTypeArguments(ref string line) {
        int openIndex = -1;
        // Each search resumes one char past the last '<'. Because a removed list shortens the
        // line, the next search starts where that list began. The first condition stops the loop
        // once the search start would pass the end.
        while (openIndex < line.Length - 1 && (openIndex = StringFunctions.IndexOfOutsideLiterals(line, '<', openIndex + 1)) > -1) {
            int closeIndex = StringFunctions.FindGenericClose(line, openIndex);
            if (closeIndex > -1) {
                // A space is inserted after the '>' when a word follows it directly, so "Foo<T>x"
                // becomes "Foo x" and not "Foox". A following '.' is left attached, and in C++
                // source so are '-' and ':', so "Vector2<float>::X" becomes "Vector2::X".
                if (closeIndex + 1 < line.Length && line[closeIndex + 1] != ' ' && line[closeIndex + 1] != '.') { // Ensures "Vector2<float>::X" works.
                    if (CSharpSource.SourceCodeType != CodeLanguage.CPlusCode || line[closeIndex + 1] != '-' && line[closeIndex + 1] != ':') {
                        line = line.Insert(closeIndex + 1, " ");
                    }
                }
                line = line.Remove(openIndex, 1 + closeIndex - openIndex);
                StringFunctions.CollapseSpaces(ref line);
            }
        }
    }

    // Removes the first type arguments in angle brackets and returns them in typeArguments.
    internal static void RemoveTypeArguments(ref string line, out string typeArguments) {
        // Only the first list is removed and returned. Example: "Dictionary<K, V> d" gives
        // typeArguments "<K, V>" and line "Dictionary d".
        typeArguments = "";
        int openIndex = StringFunctions.IndexOfOutsideLiterals(line, '<', 0);
        if (openIndex > -1) {
            int closeIndex = StringFunctions.FindGenericClose(line, openIndex);
            if (closeIndex > -1) {
                if (closeIndex + 1 < line.Length && line[closeIndex + 1] != ' ' && line[closeIndex + 1] != '.') { // Ensures "Vector2<float>::X" works.
                    if (CSharpSource.SourceCodeType != CodeLanguage.CPlusCode || line[closeIndex + 1] != '-' && line[closeIndex + 1] != ':') {
                        line = line.Insert(closeIndex + 1, " ");
                    }
                }
                int length = 1 + closeIndex - openIndex;
                typeArguments = line.Substring(openIndex, length);
                line = line.Remove(openIndex, length);
                StringFunctions.CollapseSpaces(ref line);
            }
        }
    }

    // Removes all "(Of ...)" type arguments.
    internal static void RemoveOfTypeArguments(ref string line) {
        // This is the "(Of ...)" counterpart of RemoveTypeArguments: each group is removed, using
        // the same spacing rule after its ')'.
        int openIndex = -1;
        while (openIndex < line.Length - 1 && (openIndex = StringFunctions.IndexOfOutsideLiterals(line, "(Of ", openIndex + 1, false, true)) > -1) {
            int closeIndex = StringFunctions.FindClosingBracket(line, openIndex, BracketType.Round);
            if (closeIndex > -1) {
                if (closeIndex + 1 < line.Length && line[closeIndex + 1] != ' ' && line[closeIndex + 1] != '.') {
                    if (CSharpSource.SourceCodeType != CodeLanguage.CPlusCode || line[closeIndex + 1] != '-' && line[closeIndex + 1] != ':') {
                        line = line.Insert(closeIndex + 1, " ");
                    }
                }
                line = line.Remove(openIndex, 1 + closeIndex - openIndex);
                StringFunctions.CollapseSpaces(ref line);
            }
        }
    }

    // Removes the first "(Of ...)" type arguments and returns them in typeArguments.
    internal static void RemoveOfTypeArguments(ref string line, out string typeArguments) {
        // Only the first group is removed and returned. Example: "List(Of T) x" gives
        // typeArguments "(Of T)" and line "List x".
        typeArguments = "";
        int openIndex = StringFunctions.IndexOfOutsideLiterals(line, "(Of ", 0, false, true);
        if (openIndex > -1) {
            int closeIndex = StringFunctions.FindClosingBracket(line, openIndex, BracketType.Round);
            if (closeIndex > -1) {
                if (closeIndex + 1 < line.Length && line[closeIndex + 1] != ' ' && line[closeIndex + 1] != '.') {
                    if (CSharpSource.SourceCodeType != CodeLanguage.CPlusCode || line[closeIndex + 1] != '-' && line[closeIndex + 1] != ':') {
                        line = line.Insert(closeIndex + 1, " ");
                    }
                }
                int length = 1 + closeIndex - openIndex;
                typeArguments = line.Substring(openIndex, length);
                line = line.Remove(openIndex, length);
                StringFunctions.CollapseSpaces(ref line);
            }
        }
    }

    // For "<int, Vector<int>>" this returns 2.
    // Returns 0 if there are no type parameters.
    internal static int CountTypeParameters(string typeParameters) {
        if (!(typeParameters == null || typeParameters.Length == 0)) {
            if (OrdinalStringExtensions.StartsWithChar(typeParameters, '<') || OrdinalStringExtensions.StartsWithOrdinal(typeParameters, "(Of ")) {
                // Only the first char and the last trimmed char are cut, and the text is split at
                // every comma, so the count is always one more than the number of commas. For "(Of
                // T, U)" the text "Of T, U" gives 2.
                string[] parts = typeParameters.Substring(1, typeParameters.Trim().Length - 2).Split(',');
                // Examples of parts:
                // {"int"}
                // {"int", " Vector<int>"}
                return parts.Length; // Count type params like <TKey, TValue> as 2.
            }
        }
        return 0; // Not a type.
    }

    // Returns True if the expression ends with a call to a setter or to a method that modifies a collection (e.g. Add or Clear).
    internal static bool IsModifyingMethodCall(string expression) {
        // Only an expression ending in ')' can qualify. The method name is the last identifier
        // before the matching '(', so "list.Add(x)" gives "Add".
        if (OrdinalStringExtensions.EndsWithChar(expression, ')')) {
            int openIndex = StringFunctions.FindOpeningBracket(expression, expression.Length - 1, BracketType.Round);
            if (openIndex > -1) {
                string methodName = StringFunctions.LastIdentifier(expression.Substring(0, openIndex).TrimEnd());
                if (methodName.Length == 0) {
                    return false;
                }
                // This is a prefix test, so any method whose name begins with "Set" or "set"
                // counts.
                if (OrdinalStringExtensions.StartsWithOrdinal(methodName, "Set") || OrdinalStringExtensions.StartsWithOrdinal(methodName, "set")) {
                    return true;
                }
                // The names are matched exactly and with case; only the lower and upper camel
                // forms listed here count.
                switch (methodName) {
                    case "add": case "Add": case "addRange": case "AddRange": case "clear": case "Clear": case "copyTo": case "CopyTo":
                    case "insert": case "Insert": case "insertRange": case "InsertRange": case "sort": case "Sort": case "removeAt":
                    case "RemoveAt":
                        return true;
                }
            }
        }
        return false;
    }
}
