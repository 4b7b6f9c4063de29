using System;
using System.CodeDom.Compiler;

using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using System.Collections;
using System.Collections.Generic;
using CS_ToCPPConverter;
// The context handed in is the main pass's state (ConversionPasses.RunMainPass keeps it in MainPassState): InBody is its
// inside-a-body flag and ExtraNamespaceDepth its extra indent level.

    internal static class LambdaTokenizer
    {

        //This stores the tokenized anonymous functions.
        private static Dictionary<string, List<string>> tokenizedLambdas = new Dictionary<string, List<string>>();

        //This stores the index for the tokenized anonymous functions.
        private static int tokenIndex = 0;

        //A tokenization prefix that's unlikely to already exist in the code.
        internal const string TokenPrefix = "DorbevoLambdaToken";

        /// <summary>
        /// Clears the numbering and any unexpanded bodies, so tokens start again from
        /// DorbevoLambdaToken1.
        /// </summary>
        internal static void Reset()
        {
            tokenIndex = 0;
            tokenizedLambdas.Clear();
        }

        internal static void AddToken(List<string> lines, out string token)
        {

            // The counter advances even when the token already exists. In that case the given
            // lines are not stored, but the new token is still returned.
            tokenIndex++;

            token = TokenPrefix + tokenIndex.ToString();

            if (!tokenizedLambdas.ContainsKey(token))
            {
                tokenizedLambdas.Add(token, lines);
            }

        }

        internal static void TokenizeLambdas(ref string line, List<string> lines, int lineIndex, MainPassState context)
        {

            int conversionResult;
            string arrow = "=>";

            //Get all occurrences of anonymous method definitions.
            int arrowIndex = -1;
            while ((arrowIndex = StringFunctions.IndexOfOutsideLiterals(line, arrow, arrowIndex + 1, false, true, false)) > -1)
            {
                //found a lambda expression here

                int afterArrow = arrowIndex + arrow.Length;

                //flag if code ends after "=>"
                bool endsAfterArrow = afterArrow == line.TrimEnd().Length;

                //flag if there's a '{' multiline lambda expression.
                bool hasBrace = (!endsAfterArrow && afterArrow < line.Length ? StringFunctions.NextNonWhitespaceChar(line, afterArrow) == '{' : false);

                if (hasBrace)
                {
                    //multiple statements defined in anonymous method

                    int openIndex = line.IndexOf('{', afterArrow);

                    int closeIndex = StringFunctions.FindClosingBracket(line, openIndex, BracketType.Curly);

                    if (closeIndex > -1)
                    {
                        tokenIndex++;

                        string token;
                        token = TokenPrefix + tokenIndex.ToString();

                        string body;
                        // The body excludes both braces. For example, with openIndex 5 and
                        // closeIndex 12, this is Substring(6, 6), trimmed.
                        body = line.Substring(openIndex + 1, closeIndex - openIndex - 1).Trim();

                        //Replace code.
                        StringFunctions.ReplaceRange(ref line, openIndex, 1 + closeIndex - openIndex, token);

                        //Convert the code for next level.
                        CppReservedWords.RemoveVerbatimPrefixes(ref body);
                        body = _g353._g355(body, out conversionResult, true, false, false, "");

                        List<string> bodyLines = new List<string>();
                        bodyLines.AddRange(StringFunctions.SplitLines(body));

                        List<string> wrappedLines = new List<string>();
                        String indent;
                        indent = StringFunctions.GetLeadingWhitespace(line);

                        // The braces go back around the converted body, using the source line's
                        // indent. Each body line gets one extra indent step.
                        wrappedLines.Add(indent + "{");
                        foreach (string bodyLine in bodyLines)
                        {
                            wrappedLines.Add(indent + CommonUtilities.Indentation + bodyLine);
                        }
                        wrappedLines.Add(indent + "}");

                        tokenizedLambdas.Add(token, wrappedLines);
                    }

                }
                else if (endsAfterArrow)
                {
                    //multiline lambda without a {, so need to tokenize this code
                    List<string> storedLines = new List<string>();

                    string accumulated;
                    accumulated = "";
                    // Lines before the first '{' are stored as they are and take no part in brace
                    // matching.
                    bool foundBracket = false;

                    //store the lines of the anonymous method
                    for (int i = lineIndex + 1; i < lines.Count; i++)
                    {
                        string currentLine;
                        currentLine = lines[i].TrimEnd();

                        //check for bracket
                        if (!foundBracket && OrdinalStringExtensions.StartsWithChar(currentLine.TrimStart(), '{'))
                        {
                            foundBracket = true;
                        }

                        if (foundBracket)
                        {

                            // Blank lines, lines starting with '#', lines passing the check on
                            // CSharpSource.CommentPrefix (comment lines) and the literal "ignore" are
                            // stored without going into brace matching.
                            if (currentLine.Length > 0 && !OrdinalStringExtensions.StartsWithOrdinal(currentLine.TrimStart(), CSharpSource.CommentPrefix) && currentLine.TrimStart()[0] != '#' && currentLine != "ignore")
                            {

                                string comment;
                                CodeLineHelper.SplitComment(ref currentLine, out comment);

                                //check if there's an anonymous method
                                TokenizeLambdas(ref currentLine, lines, i, context);

                                int startLength;
                                startLength = accumulated.Length;
                                accumulated += currentLine;

                                int openPos;
                                int closePos;
                                // Matching always starts from the first '{' across all accumulated
                                // lines, so the body ends only when that brace closes.
                                openPos = accumulated.IndexOf('{');
                                closePos = StringFunctions.FindClosingBracket(accumulated, openPos, BracketType.Curly);

                                if (closePos > -1)
                                {
                                    //found the end bracket
                                    tokenIndex++;

                                    string token;
                                    token = TokenPrefix + tokenIndex.ToString();

                                    int closeInLine;
                                    // This turns the closing brace's index in the accumulated text
                                    // into an index within currentLine. For example, with 10
                                    // characters accumulated before this line and closePos 14, the
                                    // brace is at index 4 of currentLine.
                                    closeInLine = closePos - startLength;

                                    //check to see if there's something trailing the bracket
                                    if (closeInLine + 1 < currentLine.Length)
                                    {
                                        line = line + " " + token + currentLine.Substring(closeInLine + 1);
                                    }
                                    else
                                    {
                                        line = line + " " + token;
                                    }

                                    //store the rest of the statement
                                    if (!DeclarationLineParser.IsControlStatement(line) && !OrdinalStringExtensions.EndsWithChar(line, ';'))
                                    {
                                        // The j--, j++ pair leaves j at i + 1 on every pass.
                                        // RemoveAt(j) moves the following line into slot j, so
                                        // each pass reads the next continuation line until one
                                        // ends with ';'.
                                        for (int j = i + 1; j < lines.Count; j--, j++)
                                        {

                                            string nextLine;
                                            nextLine = lines[j].TrimEnd();

                                            string nextComment;
                                            CodeLineHelper.SplitComment(ref nextLine, out nextComment);

                                            //check if there's an anonymous method
                                            TokenizeLambdas(ref nextLine, lines, j, context);

                                            line = line + nextLine.TrimStart();
                                            lines.RemoveAt(j);

                                            if (OrdinalStringExtensions.EndsWithChar(nextLine, ';'))
                                            {
                                                if (nextComment.Length > 0)
                                                {
                                                    line = line + " //" + nextComment;
                                                    break;
                                                }

                                                break;
                                            }
                                        }
                                    }

                                    //delete all the lines that were tokenized
                                    for (int k = i; k >= lineIndex + 1; k--)
                                    {
                                        lines.RemoveAt(k);
                                    }

                                    //we've stored all the lines that were tokenized above
                                    if (comment.Length > 0)
                                    {
                                        // Only the part of the last line up to and including the
                                        // closing brace belongs to the body. The rest went onto
                                        // the statement line above.
                                        storedLines.Add(currentLine.Substring(0, closeInLine + 1) + " //" + comment);
                                    }
                                    else
                                    {
                                        storedLines.Add(currentLine.Substring(0, closeInLine + 1));
                                    }

                                    tokenizedLambdas.Add(token, storedLines);

                                    // Once the body is closed, scanning stops. Unclosed input just
                                    // collects lines until the list ends and stores nothing.
                                    break;
                                }
                                else
                                {

                                    //end bracket hasn't been found, so store the entire line
                                    if (comment.Length > 0)
                                    {
                                        storedLines.Add(currentLine + " //" + comment);
                                    }
                                    else
                                    {
                                        storedLines.Add(currentLine);
                                    }
                                }
                            }
                            else
                            {
                                //Empty Line

                                storedLines.Add(currentLine);
                            }
                        }
                        else
                        {
                            //no bracket found

                            storedLines.Add(currentLine);
                        }

                    }
                }

            }

        }

        internal static bool ExpandTokens(ref string line, StringBuilder output, MainPassState context, bool adjustLines, string scope)
        {

            Stack<List<string>> lambdaStack = null;

            //search for the token in the string, and when found, remove it and add end of line statements.

            int position = line.Length;
            // The search runs from the end of the line backwards, so tokens are handled right to
            // left. Pushing them on a stack and popping later writes the bodies in left-to-right
            // order.
            while ((position = OrdinalStringExtensions.LastIndexOfOrdinal(line, TokenPrefix, position - 1)) > -1)
            {

                string token;
                token = IdentifierHelper.GetLeadingIdentifier(line.Substring(position));

                if (token.Length != 0 && tokenizedLambdas.ContainsKey(token))
                {

                    //get rest of string after the token
                    int afterIndex;
                    afterIndex = position + token.Length;

                    String rest;
                    if (afterIndex < line.Length)
                    {
                        rest = line.Substring(afterIndex);
                    }
                    else
                    {
                        rest = "";
                    }

                    //Remove all the code after the token (and remove the token also).
                    line = line.Substring(0, position).TrimEnd();

                    List<string> lambdaLines;
                    lambdaLines = tokenizedLambdas[token];

                    //convert the lambda header ("x =>" or "(a, b) =>") that now ends the line into a "[&] (...)" capture.
                    CppConversionHelper.ConvertTrailingLambda(ref line);

                    // Only the outermost expansion sets the context flag, so only it clears the
                    // flag again. Nested expansions see the flag as already set and leave it
                    // alone.
                    bool ownsFlag;
                    if (context.InBody)
                    {
                        ownsFlag = false;
                    }
                    else
                    {
                        context.InBody = true;
                        ownsFlag = true;
                    }

                    ConvertLambdaBody(lambdaLines, context, adjustLines, scope);

                    if (rest.Length > 0)
                    {
                        // Text that followed the token, such as ");", is moved onto the last
                        // converted line of the body.
                        lambdaLines[lambdaLines.Count - 1] = lambdaLines[lambdaLines.Count - 1] + rest;

                    }

                    //reset back to original value.
                    if (ownsFlag)
                    {
                        context.InBody = false;
                    }

                    if (lambdaStack == null)
                    {
                        lambdaStack = new Stack<List<string>>();
                    }

                    lambdaStack.Push(lambdaLines);

                    // Each token is removed once expanded, so a later search finds no stale body
                    // for it. New tokens are numbered by tokenIndex, so the key is never reused
                    // before Reset.
                    tokenizedLambdas.Remove(token);

                }
            }

            if (lambdaStack != null)
            {

                // Text before the first token goes out first, then the lambda bodies in order.
                if (line.Length > 0)
                {
                    output.Append(StringFunctions.NewLine + line);
                }

                //there's lambdas being passed as parameters
                while (lambdaStack.Count > 0)
                {

                    List<string> poppedLines;
                    poppedLines = lambdaStack.Pop();
                    for (int j = 0; j < poppedLines.Count; j++)
                    {
                        output.Append(StringFunctions.NewLine + poppedLines[j]);
                    }
                }

                //all code has been written
                return true;
            }

            //Still need to write the code in the StringBuilder.
            return false;

        }

        internal static void ConvertLambdaBody(List<string> lines, MainPassState context, bool adjustLines, string scope)
        {

            string combined;
            combined = "";

            for (int i = 0; i < lines.Count; i++)
            {

                string currentLine;
                currentLine = lines[i];

                if (adjustLines)
                {
                    CppConversionHelper.AdjustIndentation(ref currentLine, scope, DeclarationScope.NamespaceDepth, context.ExtraNamespaceDepth);
                }

                if (i > 0)
                {
                    // Lines are joined with the separator so the body converts as one block, then
                    // split apart again afterwards.
                    combined += StringFunctions.NewLine;
                }

                combined += currentLine;

            }

            //Recursion for any lambdas within this lambda.
            ConverterWarningsNotes.ResetState();

            string unusedOutput;
            // The context flag goes to the nested conversion, so lambdas inside this body see that
            // they are nested.
            combined = ConversionPasses.RunMainPass(combined, true, true, context.InBody, false, out unusedOutput, "", "").TrimEnd();

            //break all the lines up.
            lines.Clear();
            lines.AddRange(StringFunctions.SplitLines(combined));

        }

    }

    internal class AnonymousMethodInfo
    {

        //Flags.
        internal bool Flag1;
        internal bool Flag2;
        internal bool Flag3;
        internal bool Flag4;

        internal string Text = "";

        internal int Value1;

        internal int Value2;

        internal bool Flag5;

        internal AnonymousMethodInfo(bool flag1, bool flag2, bool flag3, bool flag4, int value1, int value2, bool flag5)
        {
            Flag1 = flag1;
            Flag2 = flag2;
            Flag3 = flag3;
            Flag4 = flag4;
            Value1 = value1;
            Value2 = value2;
            Flag5 = flag5;
        }

        internal AnonymousMethodInfo Copy
        {
            get
            {
                // MemberwiseClone gives a shallow copy, but every field here is a bool, an int or
                // a string, so changing the copy's fields never affects the original.
                return (AnonymousMethodInfo)MemberwiseClone();
            }
        }
    }
