/*
 * Rewrites source statements during conversion, one construct at a time. It turns a braced
 * declaration into a field, reports await operators, turns block comments into line comments or
 * marked lines, replaces goto case and goto default with jumps to inserted labels, expands the
 * coalescing operator into a conditional, and fills in the element type of an implicitly typed
 * jagged array. Most methods rewrite a single statement passed by ref. The comment conversion runs
 * line by line over a list, carrying comment state from one line to the next, and shares the
 * static preserveIndent with its helper.
 */
using System.Collections.Generic;
using System.Text;

internal static class StatementAdjustments
{
    //for c# - checks if it is a field declaration and if it does not contain line terminator added ; and converted

    internal static void ConvertBracedDeclarationToField(ref string statement, ref StatementCategory category, List<string> methodGroups)
    {
        // Only a statement that ends with a closing brace can be rewritten. For example, "int[]
        // values {1, 2}" becomes "int[] values;" and its category becomes FieldDeclaration.
        if (TextMatch.EndsWith(statement, '}'))
        {
            int braceIndex = Brackets.MatchingOpenBracket(statement, statement.Length - 1, BracketType.Curly);
            if (braceIndex > -1)
            {
                // The name is the last identifier before the opening brace. A dotted name stops
                // the conversion and leaves the statement unchanged.
                string name = Identifiers.LastIdentifier(statement.Substring(0, braceIndex).TrimEnd());
                if (name.IndexOf('.') > -1)
                    return;
                //check if method group
                if (methodGroups != null && methodGroups.Count > 0)
                {
                    string methodName, arguments;
                    // Each method group entry is split into a name and an argument list and looked
                    // up. If any method found has the same name as the declaration, the braces
                    // belong to that method, so the statement is left as it is.
                    foreach (string methodGroup in methodGroups)
                    {
                        MethodSignatures.SplitSignature(methodGroup, out methodName, out arguments);
                        List<MethodDeclarationDetails> methods = TypeLookup.FindMethods(methodName, MethodSignatures.ParseParameters(arguments));
                        if (methods != null)
                        {
                            foreach (MethodDeclarationDetails method in methods)
                            {
                                if (method.Name == name)
                                    return;
                            }
                        }
                    }
                }
                // The braced part and any space before it are dropped, and a terminator is added.
                statement = statement.Substring(0, braceIndex).TrimEnd() + ";";
                category = StatementCategory.FieldDeclaration;
            }
        }
    }

    internal static void CheckAwaitOperator(ref string statement, StatementCategory category)
    {
        // Only Regular statements are scanned. Other categories return without logging anything.
        if (category != StatementCategory.Regular)
            return;

        int index = -1;
        // Each whole-word "await" is tested in turn. The first one the classifier accepts as an
        // operator logs a single error and ends the scan, so a statement logs the error at most
        // once.
        while ((index = TextEdit.IndexOfWord(statement, "await", index + 1, false, true, false)) > -1)
        {
            if (StatementClassifier.IsAwaitOperator(statement, index))
            {
                ErrorLogger.LogError(ErrorType.NoEquivalentToAwait);
                return;
            }
        }
    }

    internal static void ConvertMultiLineComments(List<string> lines)
    {
        StatementList.Prepare(lines);

        bool inComment = false;
        bool isDocComment = false;
        bool keepAsLineComments = false;

        int lineIndex = -1;
        // Count is re-read on every pass, so lines the helper inserts are still inside the loop's
        // range.
        while (lineIndex < lines.Count - 1)
        {
            ErrorLogger.ReportProgress();
            lineIndex++;
            int currentIndex = lineIndex;
            string line = lines[lineIndex].TrimEnd('\r');
            if (!inComment)
            {
                if (TextMatch.StartsWith(line.TrimStart(), @"//"))
                    continue;
                if (line.Trim() == @"/**/")
                {
                    lines[lineIndex] = @"ignore";
                    continue;
                }
            }
            bool converted;
            // currentIndex is a separate copy, so lineIndex is not moved by the helper directly.
            // The write-back position below is shifted only by the offset GetLineOffset reports.
            ConvertMultiLineComment(ref line, lines, ref currentIndex, ref inComment, ref isDocComment, ref keepAsLineComments, out converted);
            int offset;
            ErrorLogger.GetLineOffset(lines, lineIndex, out offset);
            lineIndex += offset;
            lines[lineIndex] = line;
        }
    }
    private static string preserveIndent = "";
    /// <summary>
    /// Rewrites one line according to the comment state passed in by ref and updates that state for
    /// the next line. For Visual Basic, or when keepAsLineComments is set, comment text becomes
    /// "//" or "///" lines. Otherwise the multiline preserve marker is prefixed.
    /// </summary>
    private static void ConvertMultiLineComment(ref string line, List<string> lines, ref int lineIndex, ref bool inComment, ref bool isDocComment, ref bool keepAsLineComments, out bool converted)
    {
        converted = false;
        if (inComment)
        {
            int endIndex = TextMatch.IndexOf(line, "*/");
            if (endIndex > -1)
            {
                if (App.TargetLanguage == Language.VisualBasic || keepAsLineComments)
                {
                    TextEdit.ReplaceAt(ref line, endIndex, 2, "");
                    if (isDocComment)
                        line = "///" + line;
                    else
                        line = "//" + line;
                }
                else
                    if (TextMatch.StartsWith(line, preserveIndent))
                        line = preserveIndent + @"//Dorbevo multiline preserve" + line.Substring(preserveIndent.Length);
                    else
                        line = TextEdit.Indentation(line) + @"//Dorbevo multiline preserve" + line.TrimStart();
                converted = true;
                inComment = false;
                isDocComment = false;
                keepAsLineComments = false;
                return;
            }
            else
            {
                // A middle line of the comment gets the same prefix as the closing line, and the
                // comment stays open.
                if (App.TargetLanguage == Language.VisualBasic || keepAsLineComments)
                {
                    if (isDocComment)
                        line = "///" + line;
                    else
                        line = "//" + line;
                }
                else
                    if (TextMatch.StartsWith(line, preserveIndent))
                        line = preserveIndent + @"//Dorbevo multiline preserve" + line.Substring(preserveIndent.Length);
                    else
                        line = TextEdit.Indentation(line) + @"//Dorbevo multiline preserve" + line.TrimStart();
                converted = true;
                return;
            }
        }

        if (TextEdit.IndexOfCode(line, "/*", 0, false, true, false) > -1)
        {
            preserveIndent = "";
            int lineCommentIndex = Expressions.IndexOfLineComment(line);
            int startIndex = -1;
            while ((startIndex = TextEdit.IndexOfCode(line, "/*", startIndex + 1, false, true, false)) > -1)
            {
                if (lineCommentIndex <= -1 || lineCommentIndex >= startIndex)
                {
                    bool atLineStart;
                    if (TextMatch.StartsWith(line.TrimStart(), @"/*"))
                        atLineStart = true;
                    else
                        if (line[startIndex - 1] == '/')
                            //added code already handled multiple line comments  
                            return;
                        else
                            atLineStart = false;
                    if (TextMatch.StartsWith(line.Substring(startIndex), "/**"))
                        isDocComment = true;
                    int closeIndex = TextMatch.IndexOf(line, "*/", startIndex + 2);
                    if (closeIndex > -1 && closeIndex + 2 < line.Length)
                    {
                        if (TextMatch.StartsWith(line.Substring(closeIndex + 2), "/*"))
                            closeIndex = TextMatch.IndexOf(line, "*/", closeIndex + 2);
                        else
                            if (TextMatch.StartsWith(line.Substring(closeIndex + 1), @"//Dorbevo continue code after comment"))
                                closeIndex = TextMatch.IndexOf(line, "*/", closeIndex + @"//Dorbevo continue code after comment".Length);
                    }
                    if (closeIndex == -1)
                    {
                        // No closing on this line, so the comment stays open for the following
                        // lines.
                        inComment = true;
                        if (atLineStart)
                        {
                            if (App.TargetLanguage == Language.VisualBasic || keepAsLineComments)
                            {
                                if (isDocComment)
                                    line = "///" + line.Remove(startIndex, 3);
                                else
                                    line = "//" + line.Remove(startIndex, 2);
                            }
                            else
                            {
                                string rest = line.Remove(startIndex, 2).TrimStart();
                                // A comment whose text begins with the XML documentation root tag
                                // is kept as "//" lines for its whole length through
                                // keepAsLineComments.
                                if (rest.Length > 0 && rest[0] == '<' && TextMatch.StartsWith(rest, "<" + XmlDoc.RootTag + ">"))
                                {
                                    line = "//" + line.Remove(startIndex, 2);
                                    keepAsLineComments = true;
                                }
                                else
                                {
                                    preserveIndent = TextEdit.Indentation(line);
                                    line = TextEdit.Indentation(line) + @"//Dorbevo multiline preserve" + line.TrimStart();
                                    startIndex += @"//Dorbevo multiline preserve".Length;
                                }
                            }
                            converted = true;
                        }
                        else
                        {
                            if (TextEdit.PreviousNonSpaceChar(line, startIndex - 1) == '{')
                            {//no regular statement allowed to be at left of single line comment there must be a scope '{' at left.
                                //pull back until last '{'.
                                //Add to collection the pulled back part with // at left.
                                //Add to collection the following statement that was in commented line with // at left.
                                int braceIndex = line.LastIndexOf('{', startIndex);
                                string commentPart = line.Substring(startIndex);
                                ++lineIndex;
                                lines.Insert(lineIndex, TextEdit.Indentation(line) + "{");
                                ++lineIndex;
                                lines.Insert(lineIndex, TextEdit.Indentation(line) + commentPart);
                                line = line.Substring(0, braceIndex).TrimEnd();
                                // The opener now sits on its own inserted line, so the comment
                                // state is cleared and this line ends here.
                                inComment = false;
                                isDocComment = false;
                                return; ////stop checking multiple line comments in statement
                            }
                            else
                            {
                                // With code to the left, the opener is turned into a line comment
                                // in place, so the rest of the line becomes comment text.
                                if (App.TargetLanguage == Language.VisualBasic || keepAsLineComments)
                                {
                                    if (isDocComment)
                                        TextEdit.ReplaceAt(ref line, startIndex, 3, @"//''");
                                    else
                                        TextEdit.ReplaceAt(ref line, startIndex, 2, @"//");
                                }
                                else
                                {
                                    line = line.Insert(startIndex, @"//Dorbevo multiline preserve");
                                    startIndex += @"//Dorbevo multiline preserve".Length;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (line.Length > closeIndex + 2 && line.Substring(closeIndex + 2).Trim().Length > 0)
                        {
                            if (atLineStart)
                                line = TextEdit.Indentation(line) + line.Substring(closeIndex + 2).Trim();
                            else
                            {
                                line = line.Substring(0, startIndex) + line.Substring(closeIndex + 2);
                                TextEdit.CollapseSpaces(ref line);
                            }
                            isDocComment = false;
                        }
                        else
                        {
                            if (atLineStart)
                            {
                                if (App.TargetLanguage == Language.VisualBasic || keepAsLineComments)
                                {
                                    // The closing pair is removed before the opener is replaced.
                                    // Because the closing is to the right of startIndex, the
                                    // opener's position stays valid.
                                    TextEdit.ReplaceAt(ref line, closeIndex, 2, "");
                                    if (isDocComment)
                                        TextEdit.ReplaceAt(ref line, startIndex, 3, "///");
                                    else
                                        TextEdit.ReplaceAt(ref line, startIndex, 2, "//");
                                }
                                else
                                {
                                    line = TextEdit.Indentation(line) + @"//Dorbevo multiline preserve" + line.TrimStart();
                                    startIndex += @"//Dorbevo multiline preserve".Length;
                                }
                                converted = true;
                            }
                            else
                            {
                                // Same order here. The closing is removed first, then the opener
                                // becomes "//" (or "//''" for a Visual Basic doc comment), and a
                                // trailing continuation marker is cut off.
                                TextEdit.ReplaceAt(ref line, closeIndex, 2, "");
                                if (isDocComment && App.TargetLanguage == Language.VisualBasic)
                                    TextEdit.ReplaceAt(ref line, startIndex, 3, @"//''");
                                else
                                {
                                    TextEdit.ReplaceAt(ref line, startIndex, 2, "//");
                                    //convert "/* *///Dorbevo continue code after comment" or "/*new Object()*///Dorbevo continue code after comment" to "//new Object()"
                                    if (TextMatch.EndsWith(line, @"//Dorbevo continue code after comment"))
                                        line = line.Substring(0, line.Length - @"//Dorbevo continue code after comment".Length);
                                }
                            }
                            isDocComment = false;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// For each goto statement after startLine, finds the matching "case X:" or "default:" line and
    /// puts a label on the next line. The goto is then rewritten as a plain jump to that label.
    /// caseLabelCounter is passed by ref, so label numbers keep rising across calls.
    /// </summary>
    internal static void ConvertGotoCaseStatements(List<string> statements, int startLine, ref int caseLabelCounter)
    {
        List<string> gotoStatements = new List<string>();
        StatementList.CollectStatements(statements, Keywords.GotoKeyword, startLine + 1, false, true, gotoStatements);
        for (int i = 0; i < gotoStatements.Count;i++ )
        {
            string statement = gotoStatements[i];
            string trailingComment;
            Expressions.RemoveTrailingComment(ref statement, out trailingComment);
            // Taking "goto case 2;" as an example, the keyword is stripped and the terminator
            // trimmed, leaving "case 2". The search is then for the statement "case 2:".
            if (TextMatch.StartsWith(statement.TrimStart(), Keywords.GotoKeyword + " " + Keywords.CaseKeyword + " "))
            {
                string caseLabel = statement.Trim().Substring(Keywords.GotoKeyword.Length).Trim().TrimEnd(new char[] { ';' });

                int caseLine;
                if (StatementList.FindStatement(statements, caseLabel + @":", startLine + 1, true, false, out caseLine, "", false))
                {
                    string labelName;
                    // If a label starting with "CaseLabel" already follows the case line, it is
                    // reused, so several gotos to one case share a single label. Otherwise, with
                    // the counter at 0, it becomes 1 and "CaseLabel1:" is inserted with the case
                    // line's indentation.
                    if (TextMatch.StartsWith(statements[caseLine + 1].TrimStart(), "CaseLabel"))
                    {
                        labelName = Identifiers.FirstIdentifier(statements[caseLine + 1]);
                    }
                    else
                    {
                        ++caseLabelCounter;
                        labelName = "CaseLabel" + caseLabelCounter;
                        statements.Insert(caseLine + 1, TextEdit.Indentation(statements[caseLine]) + labelName + ":");
                    }
                    int gotoLine;
                    // The goto is found again by its text after the insertion because the insert
                    // shifts the lines below it. A rewritten goto no longer reads "goto case", so
                    // an identical later goto is the next one matched. A trailing comment is
                    // appended back after the comment marker.
                    if (StatementList.FindStatement(statements, statement.Trim(), startLine + 1, true, false, out gotoLine, "", false))
                    {
                        statements[gotoLine] = TextEdit.Indentation(statement) + Keywords.GotoKeyword + " " + labelName + ";";
                        if (trailingComment.Length > 0)
                            statements[gotoLine] += " " + CodeText.CommentMarker + trailingComment;
                    }
                }
            }
            else if (statement.Trim() == Keywords.GotoKeyword + " " + Keywords.DefaultKeyword + ";")
            {
                // "goto default;" follows the same steps, using the "default:" line as its anchor.
                int defaultLine;
                if (StatementList.FindStatement(statements, Keywords.DefaultKeyword + ":", startLine + 1, true, false, out defaultLine, "", false))
                {
                    string labelName;
                    if (TextMatch.StartsWith(statements[defaultLine + 1].TrimStart(), "CaseLabel"))
                    {
                        labelName = Identifiers.FirstIdentifier(statements[defaultLine + 1]);
                    }
                    else
                    {
                        ++caseLabelCounter;
                        labelName = "CaseLabel" + caseLabelCounter;
                        statements.Insert(defaultLine + 1, TextEdit.Indentation(statements[defaultLine]) + labelName + ":");
                    }
                    int gotoLine;
                    if (StatementList.FindStatement(statements, statement.Trim(), startLine + 1, true, false, out gotoLine, "", false))
                    {
                        statements[gotoLine] = TextEdit.Indentation(statement) + Keywords.GotoKeyword + " " + labelName + ";";
                        if (trailingComment.Length > 0)
                            statements[gotoLine] += " " + CodeText.CommentMarker + trailingComment;
                    }
                }
            }
        }
    }

    internal static void ConvertCoalesceOperator(ref string statement, ScopeInfo scope, StringBuilder output, List<string> statements, int lineNumber)
    {
        // Starting at -2 makes the first search begin at index 0. Each later search begins two
        // characters past the last operator found.
        int index = -2;
        while ((index = TextEdit.IndexOfCode(statement, "??", index + 2, true, true, false)) > -1)
        {
            string left = Expressions.LeftOperand(statement, index, OperandOptions.None).Trim();
            string right = Expressions.RightOperand(statement, index + 1, OperandOptions.None).Trim();
            // An empty right operand logs CoalesceOperator and stops processing the statement.
            if (right.Length > 0)
            {
                // Spaces are added around "??" so the replacement pattern left + " ?? " + right
                // can match. The space after is inserted first, so index still marks the operator
                // when the space before is inserted.
                if (statement[index + 2] != ' ')
                {
                    statement = statement.Insert(index + 2, " ");
                }
                if (statement[index - 1] != ' ')
                {
                    statement = statement.Insert(index, " ");
                }

                string testedLeft;
                // testedLeft, wrapped in parentheses when needed, is only used in the test part of
                // the conditional. The value branch uses left as written.
                if (Expressions.NeedsParentheses(left))
                    testedLeft = "(" + left + ")";
                else
                    testedLeft = left;

                // For Visual Basic, "a ?? b" becomes "If(a, b)". The conditional forms below are
                // used only when the right operand is wrapped in parentheses.
                if (App.TargetLanguage == Language.VisualBasic && (!TextMatch.StartsWith(right, '(') || !Expressions.IsWrappedInParentheses(right)))
                {
                    TextEdit.ReplaceCode(ref statement, left + " ?? " + right, "If(" + left + ", " + right + ")", true, false, true);
                    ErrorLogger.CurrentStatement = statement;
                    continue;
                }

                string leftName = "";
                // A left operand ending in ")" is stored in a temporary when its type is known and
                // the enclosing block is one of the listed kinds. The conditional then tests and
                // returns the temporary instead of writing the expression twice.
                if (TextMatch.EndsWith(left, ')') && output != null)
                {
                    BlockKind block = Expressions.GetEnclosingBlock(statement, scope);
                    if (block == BlockKind.None || block == BlockKind.IfBlock || block == BlockKind.ElseIfBlock || block == BlockKind.ForBlock || block == BlockKind.WhileBlock || block == BlockKind.SwitchBlock)
                    {
                        string tempType;
                        tempType = TypeLookup.TypeOfExpression(left);
                        if (tempType.Length > 0)
                        {
                            leftName = Names.TemporaryVariable;
                            string assignment = leftName + " = " + left + ";";
                            bool inserted = false;
                            string declaration = tempType + " " + leftName + " = " + left + ";";
                            Expressions.InsertTemporary(ref statement, block, output, declaration, statements, lineNumber, ref inserted, assignment);
                        }
                    }
                }

                string typeName; string typeSuffix; string typeQualifier;
                // A value type with a non-empty type suffix, other than string, is tested with
                // ".HasValue". When nullables map to pointers and a boolean test style is enabled,
                // the bare operand is used as the condition instead.
                if (TypeInference.TryGetType(left, true, out typeName, out typeSuffix, out typeQualifier, false) && typeSuffix.Length > 0 && CodeText.IsValueType(typeName) && TypeInference.GetTypeKind(typeName) != TypeKind.String)
                {
                    // In pointer mode the conditional is written when a boolean-style test is
                    // enabled; otherwise the test uses ".HasValue" as below.
                    if (ConversionOptions.NullableToPointer && (CodeStyle.BooleanPointerTests || CodeStyle.BooleanOptionalTests))
                    {
                        if (leftName.Length > 0)
                            TextEdit.ReplaceCode(ref statement, left + " ?? " + right, leftName + " ? " + leftName + " : " + right, false, false, true);
                        else
                            TextEdit.ReplaceCode(ref statement, left + " ?? " + right, testedLeft + " ? " + left + " : " + right, false, false, true);
                    }
                    else
                    {
                        if (leftName.Length > 0)
                            TextEdit.ReplaceCode(ref statement, left + " ?? " + right, leftName + ".HasValue ? " + leftName + " : " + right, false, false, true);
                        else
                            TextEdit.ReplaceCode(ref statement, left + " ?? " + right, testedLeft + ".HasValue ? " + left + " : " + right, false, false, true);
                    }
                }
                else 
                {
                    // Every other operand gets a null comparison. For example, "a ?? b" becomes
                    // "(a != null) ? a : b", with the null keyword taken from Keywords.
                    if (leftName.Length > 0)
                        TextEdit.ReplaceCode(ref statement, left + " ?? " + right, "(" + leftName + " != " + Keywords.NullKeyword + ") ? " + leftName + " : " + right, false, false, true);
                    else
                        TextEdit.ReplaceCode(ref statement, left + " ?? " + right, "(" + testedLeft + " != " + Keywords.NullKeyword + ") ? " + left + " : " + right, false, false, true);
                }
                // The rewritten text is published after each replacement, and the loop scans the
                // updated statement.
                ErrorLogger.CurrentStatement = statement;
            }
            else
            {
                ErrorLogger.LogError(ErrorType.CoalesceOperator);
                return;
            }
        }
    }
    //when could not change jagged array initialization to object array.
    //change to object so the following statement will be able to overload
    internal static void InferJaggedArrayType(ref string statement)
    {
        // "new [" is normalised to "new[" first, so the word search below finds both spellings.
        TextEdit.ReplaceAllCode(ref statement, Keywords.NewKeyword + @" [", Keywords.NewKeyword + @"[", true, false, true);
        int newIndex = -1;
        while ((newIndex = TextEdit.IndexOfWord(statement, Keywords.NewKeyword + @"[", newIndex + 1, false, true, false)) > -1)
        {
            int closeBracket = Brackets.MatchingCloseBracket(statement, newIndex + Keywords.NewOperator.Length, BracketType.Square);
            // Only an implicitly typed array followed by an initializer brace is handled.
            if (closeBracket != -1 && TextEdit.NextNonSpaceChar(statement, closeBracket + 1) == '{')
            {
                int braceIndex = TextEdit.IndexOfCode(statement, '{', closeBracket, false);
                int innermostBrace = braceIndex;
                // Opening braces separated only by whitespace are skipped to reach the innermost
                // one. In "new[] {{1, 2}, {3}}" this is the second brace, which gives the
                // initializer "1, 2" and the first element "1".
                for (int j = braceIndex + 1; j < statement.Length; j++)
                {
                    if (!System.Char.IsWhiteSpace(statement, j))
                        if (statement[j] != '{')
                            break;
                        else
                            innermostBrace = j;
                }
                string initializer = Brackets.InnerText(statement, innermostBrace, BracketType.Curly).Trim();
                if (initializer.Length > 0)
                {
                    string[] elements = TextEdit.SplitOutsideBrackets(initializer, ',');
                    string firstElement = elements[0].Trim();
                    string elementType; string arraySuffix; string typeQualifier;
                    // If the first element's type can't be inferred, a generic cast or conversion
                    // call wrapped around the array, written as "Name<T>(new[]...", supplies T as
                    // the element type. If there is none, "Object" is used.
                    if (!TypeInference.TryGetType(firstElement, true, out elementType, out arraySuffix, out typeQualifier, false))
                    {
                        //see intersection casting. maybe a .net ineherited type.
                        if (TextMatch.EndsWith(TextMatch.StripSpaces(statement.Substring(0, newIndex)), ">("))
                        {
                            int angleClose = statement.LastIndexOf('>', newIndex);
                            int angleOpen = Brackets.MatchingOpenBracket(statement, angleClose, BracketType.Angle);
                            if (angleOpen > -1)
                            {
                                string functionName = Identifiers.LastIdentifier(statement.Substring(0, angleOpen));
                                if (Names.IsKnownCastFunction(functionName) || Names.IsKnownConversionFunction(functionName))
                                {
                                    elementType = Brackets.InnerText(statement, angleOpen, angleClose).Trim();
                                }
                            }
                        }
                        if (elementType.Length == 0)
                            elementType = "Object";
                    }
                    if (elementType.Length > 0)
                    {
                        // The element type with its suffix and qualifier is inserted after the new
                        // operator text. An inferred int turns "new[] {{1, 2}}" into "new int[]
                        // {{1, 2}}". The search then moves on to any further "new[]" in the
                        // statement.
                        statement = statement.Insert(newIndex + Keywords.NewOperator.Length, " " + elementType + arraySuffix + typeQualifier);
                    }
                }
            }
        }
    }
}
