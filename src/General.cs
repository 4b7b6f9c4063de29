/*
 * Rewrites C# source text, one line or a list of lines at a time, while converting it to a target
 * language chosen through Target.Language. Trailing one-line bodies become declarations, and a
 * note is added when await is used as a keyword. Block comments are turned into line comments or
 * lines carrying a preserve marker. "goto case" jumps are retargeted to generated labels, and "??"
 * becomes a conditional expression or VB If(). ConvertBlockComments drives ConvertCommentLine line
 * by line, and the comment state passes between calls through ref flags and the static
 * multilineIndent field. Progress and notes go to Messages.
 */
using System.Collections.Generic;
using System.Text;

internal static class General
{
    /// <summary>
    /// When a line ends with '}' whose matching '{' is on the same line, everything from that '{'
    /// on is replaced by ';' and the line is retyped as a file-level declaration. Example: "partial
    /// class Foo { }" becomes "partial class Foo;". The line is left unchanged when the word before
    /// the brace is qualified with a dot, or when it names a type found in any namespace brought in
    /// by usingLines.
    /// </summary>
    internal static void ConvertEmptyBodyToDeclaration(ref string line, ref LineType lineType, List<string> usingLines)
    {
        if (StringFunctions.EndsWith(line, '}'))
        {
            int openIndex = BracketMatcher.FindMatchingOpen(line, line.Length - 1, BracketType.Curly);
            if (openIndex > -1)
            {
                // The last word before the brace is taken as the name to test, such as "Foo"
                // above.
                string typeName = TextParser.GetLastWord(line.Substring(0, openIndex).TrimEnd());
                if (StringFunctions.IndexOf(typeName, '.') > -1)
                {
                    return;
                }
                if (usingLines != null && usingLines.Count > 0)
                {
                    string namespaceName, usingKind;
                    List<TypeEntry> types;
                    foreach (string usingLine in usingLines)
                    {
                        UsingParser.ParseUsing(usingLine, out namespaceName, out usingKind);
                        // Each using line is parsed into a namespace and a kind, and the types in
                        // that namespace are then looked up. A null result just skips that using.
                        types = TypeResolver.GetTypesInNamespace(namespaceName, UsingParser.GetUsingKind(usingKind));
                        if (types != null)
                        {
                            foreach (TypeEntry type in types)
                            {
                                if (type.Name == typeName)
                                {
                                    return;
                                }
                            }
                        }
                    }
                }
                // Trailing spaces before the brace are trimmed first, so the ';' sits directly
                // after the name.
                line = line.Substring(0, openIndex).TrimEnd() + ";";
                lineType = LineType.FileLevelDeclaration;
            }
        }
    }

    /// <summary>
    /// Only Normal lines are scanned. Each whole-word "await" match is checked in turn, and the
    /// scan restarts one character after the last hit. At most one NoEquivalentToAwait note is
    /// added per line, because the method returns on the first keyword use.
    /// </summary>
    internal static void CheckForAwait(ref string line, LineType lineType)
    {
        if (lineType != LineType.Normal)
        {
            return;
        }
        int index = -1;
        while ((index = LineFunctions.IndexOfWord(line, "await", index + 1, false, true)) > -1)
        {
            if (KeywordHelper.IsKeywordUsage(line, index))
            {
                Messages.AddNote(NoteType.NoEquivalentToAwait);
                return;
            }
        }
    }

    /// <summary>
    /// Walks the whole list, carrying the comment state from one line to the next, and writes each
    /// rewritten line back in place. The trailing '\r' is trimmed before each line is processed.
    /// </summary>
    internal static void ConvertBlockComments(List<string> lines)
    {
        LineListFunctions.Prepare(lines);
        bool inComment = false;
        bool isDocComment = false;
        bool keepAsLineComments = false;
        int index = -1;
        // index starts at -1 and is incremented at the top of the loop, so the body sees 0 to
        // Count-1. Lines.Count is read on every pass because ConvertCommentLine may insert lines.
        while (index < lines.Count - 1)
        {
            Messages.ReportProgress();
            index++;
            int currentIndex = index;
            string line = lines[index].TrimEnd('\r');
            if (!inComment)
            {
                // A line that is already a line comment is left alone, but only outside a block
                // comment. Inside one, it still has to get the comment prefix.
                if (StringFunctions.StartsWith(line.TrimStart(), "//"))
                {
                    continue;
                }
                if (line.Trim() == "/**/")
                {
                    lines[index] = "ignore";
                    continue;
                }
            }
            bool converted;
            ConvertCommentLine(ref line, lines, ref currentIndex, ref inComment, ref isDocComment, ref keepAsLineComments, out converted);
            int insertedCount;
            // ConvertCommentLine can insert lines after the current one. index is moved forward by
            // the reported inserted count before the rewritten text is stored, and the loop then
            // continues past that position.
            Messages.GetInsertedLineCount(lines, index, out insertedCount);
            index += insertedCount;
            lines[index] = line;
        }
    }

    private static void ConvertCommentLine(ref string line, List<string> lines, ref int lineIndex, ref bool inComment, ref bool isDocComment, ref bool keepAsLineComments, out bool converted)
    {
        converted = false;
        if (inComment)
        {
            int endIndex = StringFunctions.IndexOf(line, "*/");
            if (endIndex > -1)
            {
                if (Target.Language == TargetLanguage.VisualBasic || keepAsLineComments)
                {
                    LineFunctions.ReplaceAt(ref line, endIndex, 2, "");
                    if (isDocComment)
                    {
                        line = "///" + line;
                    }
                    else
                    {
                        line = "//" + line;
                    }
                }
                else if (StringFunctions.StartsWith(line, multilineIndent))
                {
                    line = multilineIndent + "//Dorbevo multiline preserve" + line.Substring(multilineIndent.Length);
                }
                else
                {
                    line = LineFunctions.GetIndentation(line) + "//Dorbevo multiline preserve" + line.TrimStart();
                }
                converted = true;
                inComment = false;
                isDocComment = false;
                keepAsLineComments = false;
                return;
            }
            if (Target.Language == TargetLanguage.VisualBasic || keepAsLineComments)
            {
                if (isDocComment)
                {
                    line = "///" + line;
                }
                else
                {
                    line = "//" + line;
                }
            }
            else if (StringFunctions.StartsWith(line, multilineIndent))
            {
                line = multilineIndent + "//Dorbevo multiline preserve" + line.Substring(multilineIndent.Length);
            }
            else
            {
                line = LineFunctions.GetIndentation(line) + "//Dorbevo multiline preserve" + line.TrimStart();
            }
            converted = true;
            return;
        }
        if (LineFunctions.IndexOfOutsideStrings(line, "/*", 0, false, true) > -1)
        {
            multilineIndent = "";
            int lineCommentIndex = CodeParser.IndexOfLineComment(line);
            int startIndex = -1;
            while ((startIndex = LineFunctions.IndexOfOutsideStrings(line, "/*", startIndex + 1, false, true)) > -1)
            {
                if (lineCommentIndex <= -1 || lineCommentIndex >= startIndex)
                {
                    bool startsLine;
                    if (StringFunctions.StartsWith(line.TrimStart(), "/*"))
                    {
                        startsLine = true;
                    }
                    else
                    {
                        if (line[startIndex - 1] == '/')
                        {
                            return;
                        }
                        startsLine = false;
                    }
                    if (StringFunctions.StartsWith(line.Substring(startIndex), "/**"))
                    {
                        isDocComment = true;
                    }
                    int endIndex = StringFunctions.IndexOf(line, "*/", startIndex + 2);
                    if (endIndex > -1 && endIndex + 2 < line.Length)
                    {
                        if (StringFunctions.StartsWith(line.Substring(endIndex + 2), "/*"))
                        {
                            endIndex = StringFunctions.IndexOf(line, "*/", endIndex + 2);
                        }
                        else if (StringFunctions.StartsWith(line.Substring(endIndex + 1), "//Dorbevo continue code after comment"))
                        {
                            endIndex = StringFunctions.IndexOf(line, "*/", endIndex + "//Dorbevo continue code after comment".Length);
                        }
                    }
                    if (endIndex == -1)
                    {
                        inComment = true;
                        if (startsLine)
                        {
                            if (Target.Language == TargetLanguage.VisualBasic || keepAsLineComments)
                            {
                                if (isDocComment)
                                {
                                    line = "///" + line.Remove(startIndex, 3);
                                }
                                else
                                {
                                    line = "//" + line.Remove(startIndex, 2);
                                }
                            }
                            else
                            {
                                string commentText = line.Remove(startIndex, 2).TrimStart();
                                // In the non-VB case, a comment whose text starts with the summary
                                // doc tag becomes "//" lines. keepAsLineComments stays set until
                                // its closing line.
                                if (commentText.Length > 0 && commentText[0] == '<' && StringFunctions.StartsWith(commentText, "<" + DocTags.Summary + ">"))
                                {
                                    line = "//" + line.Remove(startIndex, 2);
                                    keepAsLineComments = true;
                                }
                                else
                                {
                                    multilineIndent = LineFunctions.GetIndentation(line);
                                    line = LineFunctions.GetIndentation(line) + "//Dorbevo multiline preserve" + line.TrimStart();
                                    startIndex += "//Dorbevo multiline preserve".Length;
                                }
                            }
                            converted = true;
                        }
                        else
                        {
                            // An unclosed comment that follows a '{' is split up. The text before
                            // the brace stays on this line, and a "{" line and then the comment
                            // text are inserted after it with the same indentation. lineIndex
                            // moves to each new line in turn.
                            if (LineFunctions.PreviousNonSpaceChar(line, startIndex - 1) == '{')
                            {
                                int braceIndex = StringFunctions.LastIndexOf(line, '{', startIndex);
                                string commentPart = line.Substring(startIndex);
                                lineIndex++;
                                lines.Insert(lineIndex, LineFunctions.GetIndentation(line) + "{");
                                lineIndex++;
                                lines.Insert(lineIndex, LineFunctions.GetIndentation(line) + commentPart);
                                line = line.Substring(0, braceIndex).TrimEnd();
                                // The flags are cleared because the comment now starts on its own
                                // inserted line rather than on this one.
                                inComment = false;
                                isDocComment = false;
                                return;
                            }
                            if (Target.Language == TargetLanguage.VisualBasic || keepAsLineComments)
                            {
                                if (isDocComment)
                                {
                                    LineFunctions.ReplaceAt(ref line, startIndex, 3, "//''");
                                }
                                else
                                {
                                    LineFunctions.ReplaceAt(ref line, startIndex, 2, "//");
                                }
                            }
                            else
                            {
                                line = line.Insert(startIndex, "//Dorbevo multiline preserve");
                                startIndex += "//Dorbevo multiline preserve".Length;
                            }
                        }
                    }
                    else if (line.Length > endIndex + 2 && line.Substring(endIndex + 2).Trim().Length > 0)
                    {
                        if (startsLine)
                        {
                            line = LineFunctions.GetIndentation(line) + line.Substring(endIndex + 2).Trim();
                        }
                        else
                        {
                            line = line.Substring(0, startIndex) + line.Substring(endIndex + 2);
                            LineFunctions.CollapseSpaces(ref line);
                        }
                        isDocComment = false;
                    }
                    else
                    {
                        if (startsLine)
                        {
                            if (Target.Language == TargetLanguage.VisualBasic || keepAsLineComments)
                            {
                                LineFunctions.ReplaceAt(ref line, endIndex, 2, "");
                                if (isDocComment)
                                {
                                    LineFunctions.ReplaceAt(ref line, startIndex, 3, "///");
                                }
                                else
                                {
                                    LineFunctions.ReplaceAt(ref line, startIndex, 2, "//");
                                }
                            }
                            else
                            {
                                line = LineFunctions.GetIndentation(line) + "//Dorbevo multiline preserve" + line.TrimStart();
                                startIndex += "//Dorbevo multiline preserve".Length;
                            }
                            converted = true;
                        }
                        else
                        {
                            // A comment that closes at the end of the line after code becomes a
                            // trailing "//" comment, or "//''" for a VB doc comment. A continue
                            // marker left at the very end of the line is then cut off.
                            LineFunctions.ReplaceAt(ref line, endIndex, 2, "");
                            if (isDocComment && Target.Language == TargetLanguage.VisualBasic)
                            {
                                LineFunctions.ReplaceAt(ref line, startIndex, 3, "//''");
                            }
                            else
                            {
                                LineFunctions.ReplaceAt(ref line, startIndex, 2, "//");
                                if (StringFunctions.EndsWith(line, "//Dorbevo continue code after comment"))
                                {
                                    line = line.Substring(0, line.Length - "//Dorbevo continue code after comment".Length);
                                }
                            }
                        }
                        isDocComment = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rewrites "goto case X;" and "goto default;" statements that appear after blockStart so they
    /// jump to generated labels. caseLabelCount is shared by reference, so label numbers keep
    /// counting up across calls.
    /// </summary>
    internal static void ConvertGotoCase(List<string> lines, int blockStart, ref int caseLabelCount)
    {
        List<string> gotoLines = new List<string>();
        LineListFunctions.CollectStatements(lines, Keywords.Goto, blockStart + 1, false, true, gotoLines);
        for (int i = 0; i < gotoLines.Count; i++)
        {
            string gotoLine = gotoLines[i];
            string comment;
            CodeParser.SplitTrailingComment(ref gotoLine, out comment);
            if (StringFunctions.StartsWith(gotoLine.TrimStart(), Keywords.Goto + " " + Keywords.Case + " "))
            {
                // The text after "goto" is taken with its ';' removed. Example: "goto case 3;"
                // gives "case 3", and the code then searches for the line "case 3:".
                string caseText = gotoLine.Trim().Substring(Keywords.Goto.Length).Trim().TrimEnd(';');
                int caseIndex;
                if (LineListFunctions.FindLine(lines, caseText + ":", blockStart + 1, true, false, out caseIndex, "", false))
                {
                    string label;
                    // If the line after the case label already starts with "CaseLabel", that label
                    // is reused so several gotos to the same case share it. Otherwise the counter
                    // is raised, so with a count of 0 the label "CaseLabel1:" is inserted at the
                    // case's indentation.
                    if (StringFunctions.StartsWith(lines[caseIndex + 1].TrimStart(), "CaseLabel"))
                    {
                        label = TextParser.GetLabelName(lines[caseIndex + 1]);
                    }
                    else
                    {
                        caseLabelCount++;
                        label = "CaseLabel" + caseLabelCount.ToString();
                        lines.Insert(caseIndex + 1, LineFunctions.GetIndentation(lines[caseIndex]) + label + ":");
                    }
                    int gotoIndex;
                    // The goto line is looked up by its text after any insertion, so its index is
                    // not shifted by the new label line. The statement becomes "goto CaseLabel1;"
                    // and any trailing comment is added back with the target's comment prefix.
                    if (LineListFunctions.FindLine(lines, gotoLine.Trim(), blockStart + 1, true, false, out gotoIndex, "", false))
                    {
                        lines[gotoIndex] = LineFunctions.GetIndentation(gotoLine) + Keywords.Goto + " " + label + ";";
                        if (comment.Length > 0)
                        {
                            lines[gotoIndex] += " " + Target.CommentPrefix + comment;
                        }
                    }
                }
            }
            else
            {
                int defaultIndex;
                // Handles only an exact "goto default;" that has a matching "default:" line, using
                // the same label reuse or creation as the case branch.
                if (gotoLine.Trim() == Keywords.Goto + " " + Keywords.Default + ";" && LineListFunctions.FindLine(lines, Keywords.Default + ":", blockStart + 1, true, false, out defaultIndex, "", false))
                {
                    string label;
                    if (StringFunctions.StartsWith(lines[defaultIndex + 1].TrimStart(), "CaseLabel"))
                    {
                        label = TextParser.GetLabelName(lines[defaultIndex + 1]);
                    }
                    else
                    {
                        caseLabelCount++;
                        label = "CaseLabel" + caseLabelCount.ToString();
                        lines.Insert(defaultIndex + 1, LineFunctions.GetIndentation(lines[defaultIndex]) + label + ":");
                    }
                    int gotoIndex;
                    if (LineListFunctions.FindLine(lines, gotoLine.Trim(), blockStart + 1, true, false, out gotoIndex, "", false))
                    {
                        lines[gotoIndex] = LineFunctions.GetIndentation(gotoLine) + Keywords.Goto + " " + label + ";";
                        if (comment.Length > 0)
                        {
                            lines[gotoIndex] += " " + Target.CommentPrefix + comment;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Replaces each "left ?? right" in the line with the target's null-coalescing form. If no
    /// right operand can be read, a CoalesceOperator note is added and the method stops.
    /// </summary>
    internal static void ConvertCoalesceOperator(ref string line, BlockInfo block, StringBuilder output, List<string> lines, int lineIndex)
    {
        // The search starts at -2 so the first search begins at 0, and each later search resumes
        // two characters past the last "??".
        int index = -2;
        while ((index = LineFunctions.IndexOfOutsideStrings(line, "??", index + 2, true, true)) > -1)
        {
            string left = CodeParser.GetExpressionBefore(line, index, ExpressionScanOptions.None).Trim();
            // The right operand is read from index+1, the second '?', so the scan begins just
            // after the operator.
            string right = CodeParser.GetExpressionAfter(line, index + 1, ExpressionScanOptions.None).Trim();
            if (right.Length > 0)
            {
                // Spaces are added around "??" so the line contains the exact text "left ?? right"
                // that the Replace calls search for. The right side is spaced first, so index
                // stays correct for the insert on the left.
                if (line[index + 2] != ' ')
                {
                    line = line.Insert(index + 2, " ");
                }
                if (line[index - 1] != ' ')
                {
                    line = line.Insert(index, " ");
                }
                string condition;
                if (CodeParser.NeedsParentheses(left))
                {
                    condition = "(" + left + ")";
                }
                else
                {
                    condition = left;
                }
                // A VB target gets If(left, right), unless right already starts with '(' and is
                // fully parenthesized. In that case the ternary path below is used.
                if (Target.Language == TargetLanguage.VisualBasic && (!StringFunctions.StartsWith(right, '(') || !CodeParser.IsFullyParenthesized(right)))
                {
                    LineFunctions.Replace(ref line, left + " ?? " + right, "If(" + left + ", " + right + ")", true, false, true);
                }
                else
                {
                    string tempVariable = "";
                    // When left ends in ')', as a call does, and the context is a statement, if,
                    // else-if, for, while or switch, left is stored once in a new temporary
                    // variable of its inferred type. The ternary names left twice, so it then uses
                    // the temporary in both places instead. No temporary is made if the type
                    // cannot be inferred or output is null.
                    if (StringFunctions.EndsWith(left, ')') && output != null)
                    {
                        BlockType blockType = CodeParser.GetBlockType(line, block);
                        if (blockType == BlockType.Statement || blockType == BlockType.IfBlock || blockType == BlockType.ElseIfBlock || blockType == BlockType.ForBlock || blockType == BlockType.WhileBlock || blockType == BlockType.SwitchBlock)
                        {
                            string leftType = TypeResolver.InferExpressionType(left);
                            if (leftType.Length > 0)
                            {
                                tempVariable = NameGenerator.NextTempVariable;
                                string assignment = tempVariable + " = " + left + ";";
                                bool inserted = false;
                                string declaration = leftType + " " + tempVariable + " = " + left + ";";
                                CodeParser.InsertTemporaryVariable(ref line, blockType, output, declaration, lines, lineIndex, ref inserted, assignment);
                            }
                        }
                    }
                    string typeName, nullableSuffix, remainder;
                    // A nullable value type other than string is tested with HasValue, or with the
                    // optional form when that option is on and an optional converts to bool; other
                    // types are compared against null.
                    if (TypeHelper.TryGetDeclaredType(left, true, out typeName, out nullableSuffix, out remainder) && nullableSuffix.Length > 0 && Target.IsValueType(typeName) && TypeHelper.GetTypeKind(typeName) != TypeKind.String)
                    {
                        if (Options.UseOptional && Options.OptionalConvertsToBool)
                        {
                            if (tempVariable.Length > 0)
                            {
                                LineFunctions.Replace(ref line, left + " ?? " + right, tempVariable + " ? " + tempVariable + " : " + right, false, false, true);
                            }
                            else
                            {
                                LineFunctions.Replace(ref line, left + " ?? " + right, condition + " ? " + left + " : " + right, false, false, true);
                            }
                        }
                        else if (tempVariable.Length > 0)
                        {
                            LineFunctions.Replace(ref line, left + " ?? " + right, tempVariable + ".HasValue ? " + tempVariable + " : " + right, false, false, true);
                        }
                        else
                        {
                            LineFunctions.Replace(ref line, left + " ?? " + right, condition + ".HasValue ? " + left + " : " + right, false, false, true);
                        }
                    }
                    else if (tempVariable.Length > 0)
                    {
                        // For other types, left is compared with null. Example: "a ?? b" becomes
                        // "(a != null) ? a : b".
                        LineFunctions.Replace(ref line, left + " ?? " + right, "(" + tempVariable + " != " + Keywords.Null + ") ? " + tempVariable + " : " + right, false, false, true);
                    }
                    else
                    {
                        LineFunctions.Replace(ref line, left + " ?? " + right, "(" + condition + " != " + Keywords.Null + ") ? " + left + " : " + right, false, false, true);
                    }
                }
                // Messages.CurrentLine is updated after each rewrite.
                Messages.CurrentLine = line;
            }
            else
            {
                Messages.AddNote(NoteType.CoalesceOperator);
                return;
            }
        }
    }

    /// <summary>
    /// Holds the indentation of the line that opened the current preserved block comment.
    /// ConvertCommentLine sets it on the opening line and reads it on later lines of the same
    /// comment.
    /// </summary>
    private static string multilineIndent = "";
}
