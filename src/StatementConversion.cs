/*
 * Rewrites one C# source line at a time during conversion to another language, reshaping
 * constructs the target lacks or spells differently. Methods receive the current line, usually by
 * ref, together with the whole list of lines and the current index. They may insert follow-up
 * lines after a caller-owned insertion index, which they advance through ref, or overwrite lines
 * they have consumed with the text "ignore". Settings come from CSharpSource (source code type and
 * UseTargetOption), declarations from SourceDeclarationRegistry, and notes about constructs with
 * no equivalent go to ConverterWarningsNotes. A stack of saved parse states is pushed and restored
 * around preprocessor conditionals so that each branch is parsed from the same starting state.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ConvertCSharpToCPlusPlus;
using CodeText = StringFunctions;
using TextSearch = OrdinalStringExtensions;
using Keywords = CSharpKeywords;
using LineParsing = CodeLineHelper;
using ControlStatements = BlockLineHelper;
using ConversionMessage = CSharpToVBConverter.Entity.Enums.CodeCommentWarning;
using ParseState = MainPassState;
using LocalVariable = VariableDeclarationRecord;

/// <summary>
/// All members are static and the class has no fields; what they read or change lives in
/// CSharpSource, SourceDeclarationRegistry, CodeDetails and the lines list passed in.
/// </summary>
internal static class StatementConversion
{
    /// <summary>
    /// Splits a chained assignment whose middle target is a property, such as "x = p = 5;". The
    /// current line becomes "p = 5;" with its indentation kept, and "x = p;" is inserted after
    /// insertIndex, so the property is set before it is read back. Returns true only when that
    /// split happens. With skip set, a '{' opening a block, or a middle operand that is not a known
    /// property, the line is left unchanged and false is returned.
    /// </summary>
    internal static bool SplitChainedPropertyAssignment(ref string line, List<string> lines, int lineIndex, ref int insertIndex, bool skip)
    {
        if (!skip && line.Contains("=") && !ControlStatements.HasOpenCurlyBracket(line, lines, lineIndex))
        {
            // Searching from the end finds the rightmost '=', the one that supplies the value; '='
            // inside literals or inside braces does not count.
            int lastEquals = CodeText.LastIndexOfOutsideLiterals(line, '=', line.Length - 1);
            if (lastEquals > -1 && !CodeText.IsInsideBrackets(line, lastEquals, BracketType.Curly))
            {
                // A preceding '=', '!', '<' or '>' means this '=' belongs to ==, !=, <= or >=,
                // which compares rather than assigns, so the line is left alone.
                char beforeLast = line[lastEquals - 1];
                if (beforeLast != '=' && beforeLast != '!' && beforeLast != '<' && beforeLast != '>')
                {
                    // The second search starts left of lastEquals and finds the '=' before it;
                    // both must be real assignments for the line to form a chain.
                    int firstEquals = CodeText.LastIndexOfOutsideLiterals(line, '=', lastEquals - 1);
                    if (firstEquals > -1 && !CodeText.IsInsideBrackets(line, firstEquals, BracketType.Curly))
                    {
                        char beforeFirst = line[firstEquals - 1];
                        if (beforeFirst != '=' && beforeFirst != '!' && beforeFirst != '<' && beforeFirst != '>')
                        {
                            // The operand left of the last '=' is the middle target, "p" in "x = p
                            // = 5;".
                            string middle = LineParsing.GetLeftOperand(line, lastEquals, false).Trim();
                            if (middle.Length > 0)
                            {
                                bool isProperty;
                                // An indexed target such as "Items[i]" is looked up by the name
                                // before its '['; if no opening bracket is found, the whole text
                                // is used.
                                if (TextSearch.EndsWithChar(middle, ']'))
                                {
                                    string target;
                                    int openBracket = CodeText.FindOpeningBracketSimple(middle, middle.Length - 1, BracketType.Square);
                                    if (openBracket > -1)
                                    {
                                        target = middle.Substring(0, openBracket).TrimEnd();
                                    }
                                    else
                                    {
                                        target = middle;
                                    }
                                    isProperty = SourceDeclarationRegistry.IsPropertyByName(target) || SourceDeclarationRegistry.IsPropertyWithMatchingArguments(target);
                                }
                                else
                                {
                                    bool found;
                                    // For a plain name, both the return value and the found flag
                                    // must be true.
                                    isProperty = SourceDeclarationRegistry.IsPropertyWithMatchingArguments(middle, out found) && found;
                                }
                                if (isProperty)
                                {
                                    // insertIndex is advanced before the insert so that several
                                    // lines added for one source line stay in the order they were
                                    // produced; the caller sees the new value through ref.
                                    insertIndex = insertIndex + 1;
                                    // Trace with "x = p = 5;": the text before the last '=' is "x
                                    // = p", which is inserted as "x = p;". The line then keeps
                                    // only what follows the first '=', "p = 5;".
                                    lines.Insert(insertIndex, CodeText.SavedText + line.Substring(0, lastEquals).Trim() + ";");
                                    line = CodeText.GetLeadingWhitespace(line) + line.Substring(firstEquals + 1).TrimStart();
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
    /// Gives an implicitly typed array creation "new[] { ... }" an explicit element type. For VB
    /// output with UseTargetOption it instead removes the "new[]" part and leaves only the
    /// initializer. The element type is taken from the first initializer item, else from the
    /// generic argument of an enclosing call, else "Object".
    /// </summary>
    internal static void AddImplicitArrayType(ref string line)
    {
        // "new [" is normalised to "new[" first so that the search below needs only one spelling.
        CodeText.ReplaceUnqualified(ref line, Keywords.New + " [", Keywords.New + "[", true, false, true);
        int newPos = -1;
        // The search restarts one character past the previous hit. An inserted type puts a space
        // after "new", so a creation that has been handled no longer matches "new[".
        while ((newPos = CodeText.IndexOfOutsideLiterals(line, Keywords.New + "[", newPos + 1, false, true)) > -1)
        {
            int closeBracket = CodeText.FindClosingBracket(line, newPos + Keywords.New.Length, BracketType.Square);
            // The creation is rewritten only when the closing ']' is followed by an initializer
            // '{'.
            if (closeBracket != -1 && CodeText.NextNonWhitespaceChar(line, closeBracket + 1) == '{')
            {
                if (CSharpSource.SourceCodeType == CodeLanguage.VBCode && CSharpSource.UseTargetOption)
                {
                    // Removes from "new" through the closing ']', which is 1 + closeBracket -
                    // newPos characters, then collapses the doubled spaces this leaves.
                    line = line.Remove(newPos, 1 + closeBracket - newPos);
                    CodeText.CollapseSpaces(ref line);
                }
                else
                {
                    int openBrace = CodeText.IndexOfOutsideLiterals(line, '{', closeBracket);
                    // Steps past directly nested opening braces, so for "new[] { { 1, 2 }, { 3, 4
                    // } }" the first item is read from the innermost group as "1" rather than "{
                    // 1, 2 }".
                    int innermostBrace = openBrace;
                    for (int pos = openBrace + 1; pos < line.Length; pos++)
                    {
                        if (!char.IsWhiteSpace(line[pos]))
                        {
                            if (line[pos] != '{')
                            {
                                break;
                            }
                            innermostBrace = pos;
                        }
                    }
                    string elements = CodeText.GetBracketContents(line, innermostBrace, BracketType.Curly).Trim();
                    if (elements.Length > 0)
                    {
                        // Only the first item is examined. The split ignores commas nested inside
                        // brackets, so an item like "f(a, b)" stays whole.
                        string[] items = CodeText.SplitOutsideNesting(elements, ',');
                        string firstItem = items[0].Trim();
                        string typeName, genericPart, arrayPart;
                        DataTypeExtension.GetNameAndArrayPart(firstItem, true, out typeName, out genericPart, out arrayPart);
                        // An empty typeName means the item's type could not be worked out from its
                        // text.
                        if (typeName.Length == 0)
                        {
                            // With spaces removed, text ending in ">(" just before "new" means the
                            // array is the first argument of a generic call such as "M<T>(new[]
                            // {...})". The angle-bracket contents become the element type when
                            // DataTypeExtension.IsKnownType accepts the name before '<'.
                            if (TextSearch.EndsWithOrdinal(line.Substring(0, newPos).Replace(" ", ""), ">("))
                            {
                                int closeAngle = TextSearch.LastIndexOfChar(line, '>', newPos);
                                int openAngle = CodeText.FindOpeningBracket(line, closeAngle, BracketType.Angle);
                                if (openAngle > -1)
                                {
                                    string methodName = CodeText.LastIdentifier(line.Substring(0, openAngle));
                                    if (DataTypeExtension.IsKnownType(methodName))
                                    {
                                        typeName = CodeText.GetBracketContents(line, openAngle, closeAngle).Trim();
                                    }
                                }
                            }
                            if (typeName.Length == 0)
                            {
                                typeName = "Object";
                            }
                        }
                        // The type, its generic part and any array part are placed right after
                        // "new", so "new[] {" becomes "new T[] {" for element type T.
                        line = line.Insert(newPos + Keywords.New.Length, " " + typeName + genericPart + arrayPart);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Folds an auto-property written over several lines ("public int X", "{", "get;", "set;", "}")
    /// into the single line "public int X {get;set;}" and overwrites the consumed lines with
    /// "ignore". The accessors may come in either order, and a lone get or set is accepted. Any
    /// other shape leaves both the line and the list untouched.
    /// </summary>
    internal static void JoinAutoProperty(ref string line, List<string> lines, int lineIndex)
    {
        // At least three more lines are needed, for '{', an accessor and '}'. The declaration line
        // must have neither '{' nor ';' outside literals, because either one means the member is
        // already complete or opens on this line.
        if (lineIndex + 3 < lines.Count && line.Trim().Length > 1 && CodeText.IndexOfOutsideLiterals(line, '{', 0) == -1 && CodeText.IndexOfOutsideLiterals(line, ';', 0) == -1)
        {
            // An attribute may hold '(' for its arguments, so only a '(' after the attribute's
            // closing ']' marks the line as a method; without an attribute, any '(' does.
            if (TextSearch.StartsWithChar(line.Trim(), '['))
            {
                int openBracket = TextSearch.IndexOfChar(line, '[');
                int closeBracket = CodeText.FindClosingBracket(line, openBracket, BracketType.Square);
                if (TextSearch.IndexOfChar(line, '(', closeBracket) > -1)
                {
                    return;
                }
            }
            else if (TextSearch.IndexOfChar(line, '(') > -1)
            {
                return;
            }

            // FindNextCodeLine skips blank and comment lines; -1 means the list ran out, and the
            // method gives up.
            int next = LineParsing.FindNextCodeLine(lines, lineIndex + 1);
            if (next == -1)
            {
                return;
            }
            string nextLine = lines[next].Trim();
            string comment;
            // Trailing comments are split off so that "{ // x" still matches "{". Only the comment
            // found on the closing-brace line is carried onto the joined line.
            LineParsing.SplitComment(ref nextLine, out comment);
            if (nextLine == "{" && next + 1 < lines.Count)
            {
                string joined = line + " {";
                next = LineParsing.FindNextCodeLine(lines, next + 1);
                if (next == -1)
                {
                    return;
                }
                nextLine = lines[next].Trim();
                LineParsing.SplitComment(ref nextLine, out comment);
                // "get ;" is normalised to "get;" before the test. Because EndsWithText checks
                // only the ending, modifiers may come first, so "private set;" also counts.
                CodeText.ReplaceOutsideLiterals(ref nextLine, Keywords.Get + " ;", Keywords.Get + ";", false, false, true);
                bool hasGet = CodeText.EndsWithText(nextLine, Keywords.Get + ";", false, true);
                bool hasSet;
                if (hasGet)
                {
                    hasSet = false;
                }
                else
                {
                    CodeText.ReplaceOutsideLiterals(ref nextLine, Keywords.Set + " ;", Keywords.Set + ";", false, false, true);
                    hasSet = CodeText.EndsWithText(nextLine, Keywords.Set + ";", false, true);
                }
                // Exactly one of hasGet and hasSet is true here; the next code line is then tested
                // for the other accessor.
                if ((hasGet || hasSet) && next + 1 < lines.Count)
                {
                    joined += nextLine;
                    next = LineParsing.FindNextCodeLine(lines, next + 1);
                    if (next == -1)
                    {
                        return;
                    }
                    nextLine = lines[next].Trim();
                    LineParsing.SplitComment(ref nextLine, out comment);
                    if (hasGet)
                    {
                        CodeText.ReplaceOutsideLiterals(ref nextLine, Keywords.Set + " ;", Keywords.Set + ";", false, false, true);
                        hasSet = CodeText.EndsWithText(nextLine, Keywords.Set + ";", false, true);
                    }
                    else if (hasSet)
                    {
                        CodeText.ReplaceOutsideLiterals(ref nextLine, Keywords.Get + " ;", Keywords.Get + ";", false, false, true);
                        hasGet = CodeText.EndsWithText(nextLine, Keywords.Get + ";", false, true);
                    }
                    // When both accessors are present, the second is appended and the scan moves
                    // to the line that should hold '}'. With one accessor, nextLine is already
                    // that line.
                    if (hasGet && hasSet)
                    {
                        joined += nextLine;
                        next = LineParsing.FindNextCodeLine(lines, next + 1);
                        if (next == -1)
                        {
                            return;
                        }
                        nextLine = lines[next].Trim();
                        LineParsing.SplitComment(ref nextLine, out comment);
                    }
                    // The line is changed only if the sequence ends in a lone '}'. Trace: "int X"
                    // + " {" + "get;" + "set;" + "}" gives "int X {get;set;}".
                    if (nextLine == "}")
                    {
                        line = joined + "}";
                        if (comment.Length > 0)
                        {
                            line = line + " //" + comment;
                        }
                        // Every line from the one after the declaration up to the closing brace is
                        // overwritten, including the blank and comment lines that were skipped.
                        for (int ignoreIndex = lineIndex + 1; ignoreIndex <= next; ignoreIndex++)
                        {
                            lines[ignoreIndex] = "ignore";
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Removes C# checked(...) and unchecked(...) wrappers, keeping the inner expression, and adds
    /// one warning per keyword present on the line. foundUnchecked tells the caller whether
    /// "unchecked(" appeared.
    /// </summary>
    internal static void RemoveCheckedKeywords(ref string line, out bool foundUnchecked)
    {
        foundUnchecked = false;
        if (CodeText.IndexOfOutsideLiterals(line, "checked(", 0, false, true) > -1)
        {
            ConverterWarningsNotes.AddComment(ConversionMessage.NoEquivalentToChecked);
            int checkedPos = -1;
            while ((checkedPos = CodeText.IndexOfOutsideLiterals(line, "checked(", checkedPos + 1, false, true)) > -1)
            {
                int openParen = TextSearch.IndexOfChar(line, '(', checkedPos);
                int closeParen = CodeText.FindClosingBracket(line, openParen, BracketType.Round);
                // Without a matching ')', the wrapper is left as it is and the search moves on.
                if (closeParen > -1)
                {
                    // The ')' is removed before the keyword. It lies to the right, so deleting it
                    // first leaves checkedPos valid; the reverse order would leave closeParen
                    // pointing one place too far. "y = checked(a + b);" becomes "y = a + b;".
                    line = line.Remove(closeParen, 1);
                    line = line.Remove(checkedPos, "checked(".Length);
                }
            }
        }
        if (CodeText.IndexOfOutsideLiterals(line, "unchecked(", 0, false, true) > -1)
        {
            // The same removal is done for "unchecked(". The flag is set as soon as one occurrence
            // exists, even if none of them has a matching ')'.
            ConverterWarningsNotes.AddComment(ConversionMessage.NoEquivalentToUnchecked);
            foundUnchecked = true;
            int uncheckedPos = -1;
            while ((uncheckedPos = CodeText.IndexOfOutsideLiterals(line, "unchecked(", uncheckedPos + 1, false, true)) > -1)
            {
                int openParen = TextSearch.IndexOfChar(line, '(', uncheckedPos);
                int closeParen = CodeText.FindClosingBracket(line, openParen, BracketType.Round);
                if (closeParen > -1)
                {
                    line = line.Remove(closeParen, 1);
                    line = line.Remove(uncheckedPos, "unchecked(".Length);
                }
            }
        }
    }

    /// <summary>
    /// Moves each anonymous method, written as "delegate(...)" with its body in a brace block on
    /// the following lines, into a new private method. The new method is added to extractedMethods,
    /// and the delegate expression in the line is replaced with the method's name. The block lines
    /// are overwritten with "ignore". A delegate whose body has a line flagged by
    /// SourceDeclarationRegistry.ContainsLocalVariable stays in place, unless locals are passed as
    /// parameters (VB output with UseTargetOption). Returns true if at least one delegate on the
    /// line was extracted.
    /// </summary>
    internal static bool ConvertAnonymousMethods(ref string line, List<string> lines, int lineIndex, List<List<string>> extractedMethods, bool isStatic, string className)
    {
        bool converted = false;
        int delegatePos = -1;
        // Each occurrence of the delegate keyword outside literals is tried; continue moves on to
        // the next occurrence when its block or parameter list cannot be found.
        while (delegatePos < line.Length + 1 && (delegatePos = CodeText.IndexOfOutsideLiterals(line, Keywords.Delegate, delegatePos + 1, false, true)) > -1)
        {
            int openBraceLine;
            if (!ControlStatements.HasOpenCurlyBracket(line, lines, lineIndex, out openBraceLine))
            {
                continue;
            }
            int closeBraceLine = ControlStatements.FindBlockEnd(lines, openBraceLine);
            if (closeBraceLine <= -1)
            {
                continue;
            }
            // A parameterless "delegate {" gets a parameter list: "()" with UseTargetOption,
            // otherwise the standard event-handler pair.
            if (CodeText.NextNonWhitespaceChar(line, delegatePos + Keywords.Delegate.Length) != '(')
            {
                if (CSharpSource.UseTargetOption)
                {
                    line = line.Insert(delegatePos + Keywords.Delegate.Length, "()");
                }
                else
                {
                    line = line.Insert(delegatePos + Keywords.Delegate.Length, "(Object sender, System.EventArgs e)");
                }
            }
            int openParen = CodeText.IndexOfOutsideLiterals(line, '(', delegatePos);
            int closeParen = CodeText.FindClosingBracket(line, openParen, BracketType.Round);
            if (closeParen <= -1)
            {
                continue;
            }

            string parameters = CodeText.GetBracketContents(line, openParen, closeParen).Trim();
            // With passLocals, locals used by the body are added as extra parameters instead of
            // stopping extraction.
            bool passLocals = CSharpSource.SourceCodeType == CodeLanguage.VBCode && CSharpSource.UseTargetOption;
            if (parameters.Length > 0)
            {
                string typedParameters = "";
                bool hasUntyped = false;
                string[] parts = CodeText.SplitOutsideNesting(parameters, ',');
                for (int partIndex = 0; partIndex < parts.Length; partIndex++)
                {
                    if (partIndex > 0)
                    {
                        typedParameters += ", ";
                    }
                    // A part containing a space already has a type, as in "int b"; a bare name is
                    // typed as object, so "a, int b" becomes "object a, int b". The rebuilt list
                    // replaces the original only if some part was bare.
                    if (parts[partIndex].Trim().Contains(" "))
                    {
                        typedParameters += parts[partIndex].Trim();
                    }
                    else
                    {
                        hasUntyped = true;
                        typedParameters = typedParameters + "object " + parts[partIndex].Trim();
                    }
                }
                if (hasUntyped)
                {
                    parameters = typedParameters;
                }
            }

            string returnType = "";
            // The delegate type is looked up only when the delegate is not inside round brackets,
            // that is, not a call argument. Its target name comes from
            // CSharpConverter.GetDefaultPropertyNewModifierName.
            if (!CodeText.IsInsideBrackets(line, delegatePos, BracketType.Round))
            {
                string target = CSharpConverter.GetDefaultPropertyNewModifierName(line);
                if (target.Length > 0)
                {
                    int targetPos = TextSearch.IndexOfOrdinal(line, target);
                    int afterTarget = targetPos + target.Length;
                    string genericArguments = "";
                    // Generic arguments written right after the target, as in "Handler<int>", are
                    // counted so that GetDelegateText can pick the matching arity.
                    if (CodeText.NextNonWhitespaceChar(line, afterTarget) == '<')
                    {
                        int openAngle = TextSearch.IndexOfChar(line, '<', afterTarget);
                        int closeAngle = CodeText.FindGenericClose(line, openAngle);
                        if (closeAngle > -1)
                        {
                            genericArguments = line.Substring(openAngle, 1 + closeAngle - openAngle);
                        }
                    }
                    returnType = CodeDetails.GetDelegateText(target, LineParsing.CountTypeParameters(genericArguments));
                }
                string typeName, typeArguments, arraySuffix;
                // Otherwise the target variable's declared type is used when it is a known
                // delegate type or its name ends in "EventHandler". Because && binds tighter than
                // ||, the EventHandler test stands on its own.
                if (returnType.Length == 0 && SourceDeclarationRegistry.GetVariableType(target, out typeName, out typeArguments, out arraySuffix))
                {
                    if (typeName.Length > 0 && CodeDetails.IsDelegate(typeName, LineParsing.CountTypeParameters(typeArguments)) || TextSearch.EndsWithOrdinal(typeName, "EventHandler"))
                    {
                        returnType = typeName;
                    }
                }
            }

            bool returnTypeGuessed = false;
            bool hasNoReturn = false;
            int returnLine;
            if (returnType.Length == 0)
            {
                // When no type is known, a return inside the block that carries a value makes the
                // return type object; it is marked as a guess so that a warning is added to the
                // new method. A line that is only the return keyword does not count.
                if (ControlStatements.FindLineInBlock(lines, Keywords.Return, openBraceLine, false, true, out returnLine, "", false) && lines[returnLine].Trim() != Keywords.Return)
                {
                    returnType = Keywords.Object;
                    returnTypeGuessed = true;
                }
                else
                {
                    hasNoReturn = true;
                }
            }
            if (returnType.Length == 0)
            {
                // When there is no known type and no returned value, the return type is void,
                // except for VB output with UseTargetOption, which uses Object.
                if (hasNoReturn && CSharpSource.SourceCodeType == CodeLanguage.VBCode && CSharpSource.UseTargetOption)
                {
                    returnType = "Object";
                }
                else
                {
                    returnType = Keywords.Void;
                }
            }

            bool usesLocals = false;
            List<string> body = new List<string>();
            List<LocalVariable> locals = new List<LocalVariable>();
            // Body lines between the braces are collected without blank or comment-only lines and
            // are re-indented relative to the delegate line.
            for (int bodyIndex = openBraceLine + 1; bodyIndex < closeBraceLine; bodyIndex++)
            {
                string bodyLine = lines[bodyIndex].TrimEnd();
                if (bodyLine.TrimStart().Length != 0 && !TextSearch.StartsWithOrdinal(bodyLine.TrimStart(), "//"))
                {
                    if (passLocals)
                    {
                        SourceDeclarationRegistry.AddContainedLocalVariables(bodyLine, locals);
                    }
                    else if (SourceDeclarationRegistry.ContainsLocalVariable(bodyLine))
                    {
                        usesLocals = true;
                        break;
                    }
                    CodeText.AdjustIndentation(ref bodyLine, CodeText.GetLeadingWhitespace(line), "");
                    body.Add(bodyLine);
                }
            }

            if (!usesLocals)
            {
                converted = true;
                string signature = "(" + parameters;
                if (passLocals)
                {
                    foreach (LocalVariable local in locals)
                    {
                        if (signature != "(")
                        {
                            signature += ", ";
                        }
                        // Each collected local becomes a parameter built from its record fields as
                        // they stand, with '(' and ')' in the suffix turned into '[' and ']'.
                        signature = signature + local.inheritedFrom + local.variableType._g2203 + local.variableType._g1784.Replace("(", "[").Replace(")", "]") + " " + local.name;
                    }
                }
                signature += ")";

                List<string> method = new List<string>();
                method.Add("");
                if (returnTypeGuessed)
                {
                    ConverterWarningsNotes.AddCommentToList(method, ConversionMessage.ReturnTypeOfAnonymousMethodNotDetermined);
                }
                string classKey;
                if (className.Length == 0)
                {
                    classKey = "implicit class";
                }
                else
                {
                    classKey = className;
                }
                // Counters are kept per class in the shared CodeDetails.ConversionCounters, so
                // names stay unique within a class: the first extraction is AnonymousMethod1, the
                // next AnonymousMethod2. An empty className uses the key "implicit class".
                Dictionary<string, int> counts = CodeDetails.ConversionCounters;
                if (!counts.ContainsKey(classKey))
                {
                    counts.Add(classKey, 0);
                }
                counts[classKey] = counts[classKey] + 1;
                string methodName = "AnonymousMethod" + counts[classKey];
                // The method is static when the enclosing member is, giving for example "private
                // static void AnonymousMethod1(int a)".
                method.Add("private " + (isStatic ? Keywords.Static + " " : "") + returnType + " " + methodName + signature);
                method.Add("{");
                if (body.Count > 0)
                {
                    method.AddRange(body);
                }
                method.Add("}");
                extractedMethods.Add(method);
                // Replaces everything from the delegate keyword through its ')' with the name, so
                // "x.Click += delegate(object s, EventArgs e)" becomes "x.Click +=
                // AnonymousMethod1".
                CodeText.ReplaceRange(ref line, delegatePos, 1 + closeParen - delegatePos, methodName);
                // The whole block, from the opening-brace line to the closing-brace line, is
                // overwritten.
                for (int ignoreIndex = openBraceLine; ignoreIndex <= closeBraceLine; ignoreIndex++)
                {
                    lines[ignoreIndex] = "ignore";
                }
            }

            // A ',' or ')' that continues the call on the line after an extracted block is pulled
            // back onto this line.
            if (!usesLocals && closeBraceLine + 1 < lines.Count)
            {
                string following = lines[closeBraceLine + 1].Trim();
                if (TextSearch.StartsWithChar(following, ',') || TextSearch.StartsWithChar(following, ')'))
                {
                    line = line.TrimEnd() + following;
                    lines[closeBraceLine + 1] = "ignore";
                }
            }

            // The block's closing line, which may have held the ';', has been replaced, so a ';'
            // is appended. It is not added when the line still ends with the delegate keyword or
            // with a delegate(...) list.
            if (!usesLocals)
            {
                bool endsWithDelegate = false;
                if (TextSearch.EndsWithOrdinal(line, Keywords.Delegate))
                {
                    endsWithDelegate = true;
                }
                else if (TextSearch.EndsWithChar(line, ')'))
                {
                    int lastOpenParen = CodeText.FindOpeningBracket(line, line.Length - 1, BracketType.Round);
                    if (lastOpenParen > -1 && TextSearch.EndsWithOrdinal(line.Substring(0, lastOpenParen).TrimEnd(), Keywords.Delegate))
                    {
                        endsWithDelegate = true;
                    }
                }
                if (!endsWithDelegate && !TextSearch.EndsWithChar(line, ';'))
                {
                    line = line.TrimEnd() + ";";
                }
            }
        }
        return converted;
    }

    /// <summary>
    /// In classes whose base type is Form or ends in ".Form", qualifies DialogResult members used
    /// in the line with the Windows Forms namespace. The C++ target gets the "::" form and other
    /// targets the dotted form. Nothing changes when the code declares its own DialogResult.
    /// </summary>
    internal static void QualifyDialogResult(ref string line, string baseType)
    {
        if (baseType == "Form" || TextSearch.EndsWithOrdinal(baseType, ".Form"))
        {
            if (line.Contains("DialogResult") && !cs2cpp_ClassesStructsInterfaces.ClassEntryExists("DialogResult") && !SourceDeclarationRegistry.ClassEntryExists("DialogResult"))
            {
                string qualifier;
                if (CSharpSource.SourceCodeType == CodeLanguage.CPlusCode)
                {
                    qualifier = "System::Windows::Forms::DialogResult::";
                }
                else
                {
                    qualifier = "System.Windows.Forms.DialogResult.";
                }
                string[] values = { "Abort", "Cancel", "Ignore", "No", "None", "OK", "Retry", "Yes" };
                foreach (string value in values)
                {
                    // Each of the eight values is rewritten in turn; for example,
                    // "DialogResult.OK" becomes "System.Windows.Forms.DialogResult.OK".
                    CodeText.ReplaceUnqualified(ref line, "DialogResult." + value, qualifier + value, true, false, true);
                }
            }
        }
    }

    /// <summary>
    /// Tells whether the text, after any leading '[' characters, starts with property:, method:,
    /// type:, field: or event:, as in "[field: NonSerialized]". Other targets, such as return:,
    /// give false.
    /// </summary>
    internal static bool IsAttributeTarget(string text)
    {
        text = text.TrimStart('[');
        return CodeText.StartsWithText(text, "property:", true, true) || CodeText.StartsWithText(text, "method:", true, true) || CodeText.StartsWithText(text, "type:", true, true) || CodeText.StartsWithText(text, "field:", true, true) || CodeText.StartsWithText(text, "event:", true, true);
    }

    /// <summary>
    /// Keeps the parse state consistent across conditional-compilation branches. Every #if pushes
    /// one entry: a copy of the current state when an #else follows, or null otherwise, which keeps
    /// pushes and pops paired. #else and #elif reset state to the saved snapshot, so each branch
    /// starts from the state that held before the #if, and #endif pops. The VB spellings #If, #Else
    /// and #End If are recognised only for VB source.
    /// </summary>
    internal static void TrackPreprocessorState(string line, List<string> lines, int lineIndex, Stack<ParseState> savedStates, ref ParseState state)
    {
        bool isVB = CSharpSource.SourceCodeType == CodeLanguage.VBCode;
        if (TextSearch.StartsWithOrdinal(line, "#if") || isVB && TextSearch.StartsWithOrdinal(line, "#If"))
        {
            if (LineParsing.HasElseDirective(lines, lineIndex + 1))
            {
                // A copy is stored so that changes made while parsing the first branch cannot
                // alter the snapshot.
                savedStates.Push(state.Copy);
                return;
            }
            savedStates.Push(null);
            return;
        }
        if (TextSearch.StartsWithOrdinal(line, "#else") || TextSearch.StartsWithOrdinal(line, "#elif") || isVB && TextSearch.StartsWithOrdinal(line, "#Else"))
        {
            if (savedStates.Count > 0 && savedStates.Peek() != null)
            {
                // Copying again on every restore keeps the snapshot intact for any later #elif or
                // #else.
                state = savedStates.Peek().Copy;
            }
        }
        else if (TextSearch.StartsWithOrdinal(line, "#endif") || isVB && TextSearch.StartsWithOrdinal(line, "#End If"))
        {
            // Count is checked so that an #endif with no matching #if does not throw.
            if (savedStates.Count > 0)
            {
                savedStates.Pop();
            }
        }
    }

    /// <summary>
    /// Removes the first "async " outside literals and adds a warning. The modifier is kept when it
    /// comes after the first '(' on the line, as inside an argument list, or when "async" is
    /// followed directly by '(' as in "async (a) =&gt; ...". A line with no '(' loses it without
    /// further checks.
    /// </summary>
    internal static void RemoveAsync(ref string line)
    {
        int asyncPos = CodeText.IndexOfOutsideLiterals(line, "async ", 0, false, true);
        if (asyncPos > -1)
        {
            int openParen = TextSearch.IndexOfChar(line, '(');
            if (openParen > -1)
            {
                if (asyncPos > openParen)
                {
                    return;
                }
                if (CodeText.NextNonWhitespaceChar(line, asyncPos + "async".Length) == '(')
                {
                    return;
                }
            }
            line = line.Remove(asyncPos, "async ".Length);
            ConverterWarningsNotes.AddComment(ConversionMessage.NoEquivalentToAsync);
        }
    }

    /// <summary>
    /// Rewrites ++ and -- applied to a property into getter and setter calls. propertyPos is the
    /// index of propertyName in the line, and qualifiedPos is the index where its qualified form
    /// starts. Both are updated whenever the text before them moves, so the caller can keep using
    /// them. Extra statements go into lines after insertIndex, into a while loop's body, or into
    /// pendingLines.
    /// </summary>
    internal static void ConvertPropertyIncrement(ref string line, string propertyName, ref int propertyPos, ref int qualifiedPos, string qualifier, List<string> lines, ref int insertIndex, StringBuilder pendingLines, bool inControlStatement)
    {
        string prefix;
        if (qualifier.Length > 0)
        {
            prefix = qualifier + ".";
        }
        else
        {
            prefix = "";
        }
        string indent = CodeText.GetLeadingWhitespace(line);

        // A statement that is only the increment, with spaces ignored, such as "obj.P ++;" or
        // "++obj.P;", becomes "obj.P = obj.P + 1;" with the original indentation.
        if (line.Trim().Replace(" ", "") == prefix + propertyName + "++;" || line.Trim().Replace(" ", "") == "++" + prefix + propertyName + ";")
        {
            bool isPrefixForm = TextSearch.StartsWithOrdinal(line.TrimStart(), "++");
            line = indent + prefix + propertyName + " = " + prefix + propertyName + " + 1;";
            // In the postfix form the name stays at the same index. In the prefix form the
            // operator is gone, so both positions are found again: "  ++P;" had P at 4, and "  P =
            // P + 1;" has it at 2.
            if (isPrefixForm)
            {
                if (prefix.Length > 0)
                {
                    qualifiedPos = CodeText.IndexOfOutsideLiterals(line, prefix, 0, false, true);
                    propertyPos = TextSearch.IndexOfOrdinal(line, propertyName, qualifiedPos + prefix.Length);
                    return;
                }
                qualifiedPos = CodeText.IndexOfOutsideLiterals(line, propertyName, 0, false, true);
                propertyPos = qualifiedPos;
            }
            return;
        }

        if (line.Trim().Replace(" ", "") == prefix + propertyName + "--;" || line.Trim().Replace(" ", "") == "--" + prefix + propertyName + ";")
        {
            bool isPrefixForm = TextSearch.StartsWithOrdinal(line.TrimStart(), "--");
            line = indent + prefix + propertyName + " = " + prefix + propertyName + " - 1;";
            if (isPrefixForm)
            {
                if (prefix.Length > 0)
                {
                    qualifiedPos = CodeText.IndexOfOutsideLiterals(line, prefix, 0, false, true);
                    propertyPos = TextSearch.IndexOfOrdinal(line, propertyName, qualifiedPos + prefix.Length);
                    return;
                }
                qualifiedPos = CodeText.IndexOfOutsideLiterals(line, propertyName, 0, false, true);
                propertyPos = qualifiedPos;
            }
            return;
        }

        bool postIncrement = false;
        bool preIncrement = false;
        bool postDecrement = false;
        bool preDecrement = false;
        bool isIncrement = false;
        int operatorPos = -1;
        // Otherwise the operator is looked for right after the name (postfix) or right before the
        // qualified position (prefix); operatorPos marks where its two characters start.
        if (TextSearch.StartsWithOrdinal(line.Substring(propertyPos + propertyName.Length), "++"))
        {
            operatorPos = propertyPos + propertyName.Length;
            postIncrement = true;
            isIncrement = true;
        }
        else if (TextSearch.StartsWithOrdinal(line.Substring(propertyPos + propertyName.Length), "--"))
        {
            operatorPos = propertyPos + propertyName.Length;
            postDecrement = true;
        }
        else if (TextSearch.EndsWithOrdinal(line.Substring(0, qualifiedPos), "++"))
        {
            operatorPos = qualifiedPos - "++".Length;
            preIncrement = true;
            isIncrement = true;
        }
        else if (TextSearch.EndsWithOrdinal(line.Substring(0, qualifiedPos), "--"))
        {
            operatorPos = qualifiedPos - "--".Length;
            preDecrement = true;
        }

        if (!(postIncrement || postDecrement || preIncrement || preDecrement))
        {
            return;
        }

        // When this property has more than one ++ or -- in the line, the line is not rewritten and
        // only a warning is added.
        if (CodeText.CountOccurrences(line, prefix + propertyName + "++", false) + CodeText.CountOccurrences(line, "++" + prefix + propertyName, false) + CodeText.CountOccurrences(line, prefix + propertyName + "--", false) + CodeText.CountOccurrences(line, "--" + prefix + propertyName, false) > 1)
        {
            ConverterWarningsNotes.AddComment(ConversionMessage.MultipleUsesOfIncrementOrDecrementOperatorsOnProperties);
            return;
        }

        bool isIf = ControlStatements.IsIfStatement(line);
        bool isElseIf = !isIf && ControlStatements.IsElseIfStatement(line);
        bool isWhile = !isIf && !isElseIf && ControlStatements.IsWhileStatement(line);
        // Inside a control statement other than if, else if or while, only a warning is added and
        // the line is left unchanged.
        if (inControlStatement && !isIf && !isElseIf && !isWhile)
        {
            ConverterWarningsNotes.AddComment(ConversionMessage.IncrementOrDecrementOperatorsOnPropertiesWithinControlStatements);
            return;
        }

        line = line.Remove(operatorPos, 2);
        // Removing a prefix operator shifts everything after it two places left, so both positions
        // move with it; a postfix operator lies after them and shifts nothing.
        if (preIncrement || preDecrement)
        {
            propertyPos = propertyPos - 2;
            qualifiedPos = qualifiedPos - 2;
        }

        // The setter call is built once and reused for every placement below.
        // FrameworkConversionMethods supplies the setter and getter prefixes placed in front of
        // the property name.
        string setterCall = CodeText.SavedText + prefix + FrameworkConversionMethods.SetterPrefix + propertyName + "(" + prefix + FrameworkConversionMethods.GetterPrefix + propertyName + "() " + (isIncrement ? "+" : "-") + " 1);";

        if (isElseIf)
        {
            ControlStatements.AppendElseBlock(pendingLines, lines, insertIndex, CodeText.SavedText, new LastLineOfIfElseSequenceDelegate(ControlStatements.FindIfElseChainEnd));
        }

        bool needsBraces = false;
        int loopEnd = -1;
        // For while, FindStatementEnd gives the line index used to place the per-iteration update,
        // and whether the body is a single statement that must be wrapped in braces.
        if (isWhile)
        {
            loopEnd = ControlStatements.FindStatementEnd(lines, insertIndex, out needsBraces);
        }

        if (postIncrement || postDecrement)
        {
            // For a postfix operator in a condition, the condition is stored in a new bool before
            // the setter runs, so it sees the old value. "if (P++ > 0)" becomes "bool t = P > 0;",
            // then the setter call, then "if (t)".
            if (isIf || isElseIf || isWhile)
            {
                int openParen = TextSearch.IndexOfChar(line, '(');
                string condition = CodeText.GetBracketContents(line, openParen, BracketType.Round).Trim();
                int conditionPos = TextSearch.IndexOfOrdinal(line, condition, openParen);
                string tempName = CommonUtilities.NewTempVarName;
                string tempAssignment = tempName + " = " + condition + ";";
                if (isWhile)
                {
                    // For while, the same assignment and setter call are also put into the loop
                    // body, so the condition is re-evaluated and the property updated on every
                    // iteration.
                    line = indent + "bool " + tempAssignment + CodeText.NewLine + setterCall + CodeText.NewLine + indent + Keywords.While + " (" + tempName + ")";
                    if (loopEnd > -1)
                    {
                        if (needsBraces)
                        {
                            // Insertion trace: '{' at loopEnd pushes the single body statement to
                            // loopEnd + 1; the assignment, the setter and '}' then follow it at
                            // loopEnd + 2 through loopEnd + 4.
                            lines.Insert(loopEnd, CodeText.SavedText + "{");
                            lines.Insert(loopEnd + 2, CodeText.SavedText + CommonUtilities.Indentation + tempAssignment);
                            lines.Insert(loopEnd + 3, CommonUtilities.Indentation + setterCall);
                            lines.Insert(loopEnd + 4, CodeText.SavedText + "}");
                        }
                        else
                        {
                            // When the body already has braces, the two lines go in front of the
                            // line at loopEnd.
                            lines.Insert(loopEnd, CodeText.SavedText + CommonUtilities.Indentation + tempAssignment);
                            lines.Insert(loopEnd + 1, CommonUtilities.Indentation + setterCall);
                        }
                    }
                }
                else
                {
                    string extraIndent = isElseIf ? CommonUtilities.Indentation : "";
                    line = indent + extraIndent + "bool " + tempAssignment + CodeText.NewLine + extraIndent + setterCall + CodeText.NewLine + indent + extraIndent + Keywords.If + " (" + tempName + ")";
                }
                int newConditionPos = TextSearch.IndexOfOrdinal(line, condition);
                // The condition text now sits inside the temporary assignment; both positions
                // shift by the same amount, so they still point into it.
                if (newConditionPos != conditionPos)
                {
                    propertyPos = propertyPos + (newConditionPos - conditionPos);
                    qualifiedPos = qualifiedPos + (newConditionPos - conditionPos);
                    return;
                }
            }
            else
            {
                // For a postfix operator outside a condition, the setter must run after the
                // statement. If the line already holds several statements and the last one is an
                // if, else if or while header, the setter goes before that header; otherwise it is
                // inserted as the next line after insertIndex.
                bool inserted = false;
                int breakPos = TextSearch.LastIndexOfOrdinal(line, CodeText.NewLine);
                if (breakPos > -1)
                {
                    string lastStatement = line.Substring(breakPos + CodeText.NewLine.Length).TrimStart();
                    if (ControlStatements.IsIfStatement(lastStatement) || ControlStatements.IsElseIfStatement(lastStatement) || ControlStatements.IsWhileStatement(lastStatement))
                    {
                        if (!TextSearch.EndsWithChar(setterCall, ';'))
                        {
                            setterCall += ";";
                        }
                        line = line.Insert(breakPos, CodeText.NewLine + setterCall);
                        inserted = true;
                    }
                }
                if (!inserted)
                {
                    insertIndex = insertIndex + 1;
                    lines.Insert(insertIndex, setterCall);
                    return;
                }
            }
        }
        else
        {
            // For a prefix operator, the setter call is appended to pendingLines on its own line,
            // indented one extra level for else if.
            pendingLines.Append(CodeText.NewLine + (isElseIf ? CommonUtilities.Indentation : "") + setterCall);
            if (isWhile)
            {
                if (loopEnd > -1)
                {
                    if (needsBraces)
                    {
                        // The inserts are ordered so that the indices stay fixed: '}' and then the
                        // setter go at loopEnd + 1, then '{' at loopEnd, giving '{', body
                        // statement, setter, '}'.
                        lines.Insert(loopEnd + 1, CodeText.SavedText + "}");
                        lines.Insert(loopEnd + 1, CommonUtilities.Indentation + setterCall);
                        lines.Insert(loopEnd, CodeText.SavedText + "{");
                        return;
                    }
                    lines.Insert(loopEnd, CommonUtilities.Indentation + setterCall);
                    return;
                }
            }
            else if (isElseIf)
            {
                // The else if becomes a plain if indented one level deeper. The shift of '('
                // between before and after the rewrite is applied to both positions.
                int parenBefore = TextSearch.IndexOfChar(line, '(');
                CodeText.ReplaceUnqualified(ref line, Keywords.ElseIf, Keywords.If, false, false, true);
                line = indent + CommonUtilities.Indentation + line.TrimStart();
                int parenAfter = TextSearch.IndexOfChar(line, '(');
                if (parenAfter != parenBefore)
                {
                    propertyPos = propertyPos + (parenAfter - parenBefore);
                    qualifiedPos = qualifiedPos + (parenAfter - parenBefore);
                }
            }
        }
    }
}
