/*
 * Turns C# source text into C++ text for the target flagged by ConversionController (IsNative,
 * IsCLI or IsCX). ConvertSource prepares the text and fills CodeDetails through four lookup
 * passes. It then runs RunMainPass, which classifies each line, keeps open blocks on a context
 * stack and writes into a header builder and, with split files, a source builder. RunFinalPass
 * then runs over each result. Both passes share one mutable line list: consumed lines are
 * overwritten with "ignore" and generated lines are inserted after the cursor. The static
 * currentClass and genericTypeParameters are reset only when a non-sub pass starts.
 */
using System;

using System.Collections.Generic;
using CSToCPlusPlus;

using CS_ToCPPConverter;
using CSharpToCPlusPlus;
using ConvertCSharpToCPlusPlus;
using Language;
using LorriVik;
using Dorbevo;
using APIDeclarationType = CSharpToVBConverter.Entity.Enums.APIDeclarationType;
using CodeCommentWarning = CSharpToVBConverter.Entity.Enums.CodeCommentWarning;

using System.Windows.Forms;

using System.Text;

/// <summary>
/// Both static fields are shared by every call. A sub-pass started during a main pass, such as
/// ConvertFragment, therefore works on the same class and generic-parameter state as the pass that
/// started it.
/// </summary>
static class ConversionPasses
{
    /// <summary>
    /// The innermost class or struct being converted. It is set when a class or struct header is
    /// pushed on state.MemberStack and becomes the new stack top when one closes. It is null
    /// outside any type and after a non-sub pass ends. Interfaces are never assigned here, so
    /// inside an interface it still names the enclosing class.
    /// </summary>
    private static ConvertedMember currentClass;
    /// <summary>
    /// Type-parameter names handed to DeclarationConverter.ConvertMethodHeader by
    /// ProcessMethodHeader, the only call here that receives this list. It is cleared in
    /// ResetMethodState when a method block closes and at the start of every non-sub pass. The
    /// default(T) rewrite reads it when the type's own parameters do not match.
    /// </summary>
    private static System.Collections.Generic.List<string> genericTypeParameters = new List<string>();

    /// <summary>
    /// Exact, case-sensitive match through List.Contains; a null list gives false instead of
    /// throwing.
    /// </summary>
    internal static bool IsGenericTypeParameter(string name)
    {
        return genericTypeParameters != null && genericTypeParameters.Contains(name);
    }

    /// <summary>
    /// A sub-pass: addRootScope, isSubPass and startInBody are true and splitFiles is false, so the
    /// text is parsed as statements. No global state is reset, no includes are collected and no
    /// include lines are prepended. The source text produced is discarded.
    /// </summary>
    internal static string ConvertFragment(string source)
    {
        string sourceText;
        return RunMainPass(source, true, true, true, false, out sourceText, "", "");
    }

    /// <summary>
    /// Walks the lines with a hand-managed index so that helpers can insert lines after the cursor
    /// (through insertIndex) or overwrite later lines with "ignore". Each line is classified,
    /// rewritten by a fixed chain of converters and then written in the finishLine section to
    /// state.CurrentOutput. With splitFiles, declarations stay in mainOutput while method bodies go
    /// to sourceOutput, which is returned through sourceText. A non-sub pass prefixes the header
    /// result with include lines chosen from the flags gathered here.
    /// </summary>
    internal static string RunMainPass(string source, bool addRootScope, bool isSubPass, bool startInBody, bool splitFiles, out string sourceText, string fileName, string headerName)
    {
        if (!isSubPass && ConversionDiagnostics.Enabled)
        {
            ConversionDiagnostics.BeginPass(fileName, "MainPass");
        }
        // Starts as splitFiles. It is turned off while a template class or struct is open if
        // KeepTemplateClassImplementationWithinHeaderFile is set, so that type's bodies stay in
        // the header. Closing the type, or reaching a non-template one, sets it back to
        // splitFiles.
        bool separateSource = splitFiles;
        // Filled only through CppConversionHelper.ConvertInlineLambdas. Each splitParts key is a
        // marker text left in a line, mapped to the pieces and the indent (splitIndents) that the
        // finishLine section writes in place of the marker.
        int splitCounter = 0;
        Dictionary<string, string> splitIndents = new Dictionary<string, string>();
        Dictionary<string, string[]> splitParts = new Dictionary<string, string[]>();
        // Alias maps filled by DeclarationConverter.ConvertUsingDirective and applied to every
        // later line, both before classification and after conversion. The OmitNamespaces branch
        // looks namespaceAliases up by alias name.
        Dictionary<string, string> namespaceAliases = new Dictionary<string, string>();
        Dictionary<string, string> typeAliases = new Dictionary<string, string>();
        // Per-header include flags. They are only ever set within a pass, never cleared, and are
        // passed in order to IncludeFileManager.GetHeaderIncludes at the end. The parameter names
        // of SetStandardIncludeFlags show which header flags 1–8 and 16 track. Flag 9 comes from
        // the algorithm check, 10–11 from console methods, 12–13 from math methods, 14 from
        // numeric properties and 15 from string and char methods.
        bool needsInclude1 = false;
        bool needsInclude2 = false;
        bool needsInclude3 = false;
        bool needsInclude4 = false;
        bool needsInclude5 = false;
        bool needsInclude6 = false;
        bool needsInclude7 = false;
        bool needsInclude8 = false;
        bool needsInclude9 = false;
        bool needsInclude10 = false;
        bool needsInclude11 = false;
        bool needsInclude12 = false;
        bool needsInclude13 = false;
        bool needsInclude14 = false;
        bool needsInclude15 = false;
        // Set by substring tests on each finished native line ("std::exception", "BOOST_FOREACH")
        // and passed to GetHeaderIncludes next to the numbered flags.
        bool usesStdException = false;
        bool usesBoostForeach = false;
        bool needsInclude16 = false;
        string line = "";
        // Starts at -1 because the loop adds one before reading, so every continue simply moves on
        // to the next line.
        int lineIndex = -1;
        StringBuilder mainOutput = new StringBuilder();
        StringBuilder sourceOutput = new StringBuilder();
        // state.CurrentOutput is the builder that receives output right now. Every append below goes
        // through it, so pointing it at sourceOutput moves method bodies into the source text.
        MainPassState state = new MainPassState();
        // Passed, together with state by reference, to StatementConversion.TrackPreprocessorState
        // for each directive line. That call may replace state, which is why state is only read
        // through its current reference afterwards.
        Stack<MainPassState> stateStack = new Stack<MainPassState>();
        state.CurrentOutput = mainOutput;
        // Condition text carried through CppConversionHelper.SwitchCondition and EndCondition as
        // output moves between the source and header builders.
        string savedScopeText = "";
        // The last access label written, kept up to date by WriteAccessLabel. It is cleared at
        // class and struct headers (and native interface headers) and when such a type closes, so
        // a label from one type is not carried into the next. Property accessors without their own
        // modifier may reuse it.
        string currentAccess = "";
        string trailingComment = "";
        bool hasAttribute = false;
        string attributeText = "";
        // Filled through the out parameter of ConvertMethodHeader. With C++/CLI output, finishLine
        // writes the System::Runtime::CompilerServices::Extension attribute line before the
        // converted header.
        bool isExtension = false;
        // Filled by the header converters. When true, WriteMethodDefinitionHeader cuts the
        // out-of-class header at its last '='.
        bool dropInitializer = false;
        // Set by ConversionSupport.CloseBlocks. In split mode, a true value after a line switches
        // output back to mainOutput and ends the saved condition.
        bool returnToMain = false;
        // Set for a method header or an accessor line. In split mode the header copy gets a ';' in
        // finishLine. After the line, WriteMethodDefinitionHeader moves output to sourceOutput and
        // writes the qualified definition header there.
        bool isMethodHeader = false;
        // Leading whitespace of the header that opened the current body. AdjustIndentation uses it
        // to re-indent body lines that go to sourceOutput.
        string methodIndent = "";
        // Qualified names of the types and delegates declared in this file, handed to
        // IncludeFileManager.CollectIncludes with every collected line.
        List<string> declaredTypes = new List<string>();
        // Reset for each line. It is true for a field or local declaration and is passed to the
        // usage and call converters, which treat declaring lines differently.
        bool isDeclaration = false;
        // Set when a case or default label of a string switch becomes an if or else line.
        // finishLine then writes '{' at the current block's indent and clears it.
        bool reopenBrace = false;
        // Groups of lines produced by StatementConversion.ConvertAnonymousMethods for C++/CLI.
        // They are inserted after the line that closes the enclosing method (ResetMethodState), or
        // after the last real line of the file, and are then converted as lines of their own.
        List<List<string>> deferredLines = new List<List<string>>();
        // Template line for a method being defined, from ConvertMethodHeader.
        // WriteMethodDefinitionHeader writes it above the out-of-class definition.
        string templatePrefix = "";
        List<string> lines = new List<string>();
        lines.AddRange(StringFunctions.SplitLines(source));
        // Constructor initializer text (" : …") built by ProcessMethodHeader. Without split files
        // it is appended to the header line itself; with them, WriteMethodDefinitionHeader appends
        // it to the definition. It is cleared for each line.
        string initializerList = "";
        // ConvertSource passes hasDefines here and ConvertFragment passes true. When true, lines
        // are read as statements until a block change resets InBody.
        state.InBody = startInBody;
        // A top-level pass clears all shared converter state. A sub-pass keeps it, so it converts
        // in the context of the enclosing pass.
        if (!isSubPass)
        {
            currentClass = null;
            genericTypeParameters.Clear();
            DeclarationScope.Reset();
            PreprocessorConditionTracker.Reset();
            ConversionSupport.ResetFileState();
            ConversionSupport.ResetTypeState();
            ConversionSupport.ResetMemberState();
            // The root scope is an unnamed ConvertedMember at the bottom of MemberStack. That is
            // why "Count == 1 with addRootScope" counts as top level in the header converters
            // below, and why GetClassQualifier skips unnamed entries.
            if (addRootScope)
            {
                currentClass = new ConvertedMember("", "", false, false, new List<string>(), false, "");
                state.MemberStack.Push(currentClass);
                DeclarationScope.EnterType("", null, null);
            }
        }

        // Only top-level passes over more than 1000 lines yield. Every 100 lines,
        // Application.DoEvents lets the Windows Forms UI process pending messages. With 2,500
        // lines, the check fires when lineIndex is 100, 200, … up to 2400.
        bool yieldPeriodically = !isSubPass && lines.Count > 1000;
        int lastYieldIndex = 0;
        // Used only with OmitNamespaces. If an indented line that lacks one full
        // CommonUtilities.Indentation is seen before any line was un-indented, unexpectedIndent
        // stops all further un-indenting for the pass.
        bool removedIndent = false;
        bool unexpectedIndent = false;
        while (lineIndex < lines.Count - 1)
        {
            if (yieldPeriodically && lineIndex == lastYieldIndex + 100)
            {
                lastYieldIndex = lineIndex;
                Application.DoEvents();
            }
            // A top-level pass starts each line with no pending warnings or notes. A sub-pass
            // leaves the enclosing line's notes in place.
            if (!isSubPass)
            {
                ConverterWarningsNotes.ResetState();
            }
            // Per-line flags are reset before the try block, so a line that leaves early with
            // continue cannot pass its values on to the next line.
            returnToMain = false;
            isMethodHeader = false;
            initializerList = "";
            isDeclaration = false;
            try
            {
                lineIndex += 1;
                // Helpers that add lines after this one advance insertIndex, so several insertions
                // from one line keep their order. The loop still goes to lineIndex + 1 next, which
                // is the first inserted line.
                int insertIndex = lineIndex;
                // Lines consumed earlier are skipped and write nothing. These include braces of a
                // string switch or case, folded case labels, the brace of a dotted namespace and
                // lines merged into a previous one.
                if (lines[lineIndex] == "ignore")
                {
                    continue;
                }
                // Drops a trailing carriage return, so the ends-with tests below see the last real
                // character.
                line = lines[lineIndex].TrimEnd('\r');
                if (ConversionDiagnostics.Enabled)
                {
                    ConversionDiagnostics.RecordLine(line);
                }

                if (!isSubPass)
                {
                    // Stores this line's indentation in StringFunctions.SavedText for helpers
                    // called later while converting the same line.
                    StringFunctions.SavedText = StringFunctions.GetLeadingWhitespace(line);
                }
                if (line.Length > 0)
                {
                    // A dotted namespace is written as nested blocks, so every line inside it
                    // gains that many extra indent levels; "namespace A.B.C" adds 2.
                    if (state.ExtraNamespaceDepth > 0)
                    {
                        line = StringFunctions.GetIndent(state.ExtraNamespaceDepth) + line;
                    }

                    // A body line headed for the source file is re-indented relative to its method
                    // header's indent and the namespace depths.
                    if (separateSource && state.CurrentOutput == sourceOutput)
                    {
                        CppConversionHelper.AdjustIndentation(ref line, methodIndent, DeclarationScope.NamespaceDepth, state.ExtraNamespaceDepth);
                    }

                }
                // With OmitNamespaces, namespace braces are not written, so code inside loses one
                // indent level. With a four-space indentation, "        int x;" becomes "    int
                // x;". Blank lines, directives and sub-passes are left alone.
                if (ConverterSettings.OmitNamespaces && !unexpectedIndent && !isSubPass && DeclarationScope.NamespaceDepth > 0 && line.Trim().Length > 0 && !OrdinalStringExtensions.StartsWithChar(line.Trim(), '#'))
                {
                    if (OrdinalStringExtensions.StartsWithOrdinal(line, CommonUtilities.Indentation))
                    {
                        line = line.Substring(CommonUtilities.Indentation.Length);
                        removedIndent = true;
                    }
                    else if (!removedIndent && line.Length > line.TrimStart().Length)
                    {
                        // Seen before anything was removed, this line is indented by something
                        // other than a full level, so un-indenting is turned off from here on.
                        unexpectedIndent = true;
                    }

                }
                // Per-line values that the finishLine section reads. They are reset here because
                // goto finishLine can arrive from many branches, each setting only some of them.
                bool closeBlocks = false;
                hasAttribute = false;
                attributeText = "";
                isExtension = false;
                trailingComment = "";
                bool isGetter = false;
                bool isSetter = false;
                templatePrefix = "";
                dropInitializer = false;
                // Stays Other for blank lines, comments, directives and lines inside a body. The
                // later stages use it to decide which rewrites apply.
                APIDeclarationType lineKind = APIDeclarationType.Other;
                // Lines that start with "//" skip every conversion and go straight to finishLine
                // unchanged.
                if (!OrdinalStringExtensions.StartsWithOrdinal(line.Trim(), "//"))
                {
                    if (OrdinalStringExtensions.StartsWithChar(line.Trim(), '#'))
                    {
                        // A directive updates the preprocessor tracker. It is then written
                        // unchanged through finishLine.
                        PreprocessorConditionTracker.ProcessDirective(line);
                        if (state.CloseBlocksAfterDirective)
                        {
                            closeBlocks = true;
                            state.CloseBlocksAfterDirective = false;
                        }

                        // May save or restore state through stateStack. The closure below
                        // therefore runs against the state as TrackPreprocessorState leaves it.
                        StatementConversion.TrackPreprocessorState(line.TrimStart(), lines, lineIndex, stateStack, ref state);
                        // Closes the blocks whose closing was postponed at a statement just before
                        // this directive (see CloseBlocksAfterDirective). Their braces are written
                        // before the directive line itself.
                        if (closeBlocks && state.ContextStack.Count > 0)
                        {
                            Queue<OutputLine> closedBlocks = new Queue<OutputLine>();
                            ConversionSupport.CloseBlocks(state.ContextStack, lines, lineIndex, false, closedBlocks, out bool _, out bool _, out bool _, out bool _, out bool _, out bool _, out bool _, ref state.InEnum, ref state.InInterface, ref state.InProperty, out returnToMain);
                            while (closedBlocks.Count > 0)
                            {
                                OutputLine closedBlock = closedBlocks.Dequeue();
                                closedBlock.AppendTo(state.CurrentOutput);
                                // IsHandled marks a block whose '{' the pass wrote itself for a
                                // braceless body, so its matching '}' is written here at the
                                // block's indent.
                                if (closedBlock.IsHandled)
                                {
                                    state.CurrentOutput.Append(StringFunctions.NewLine + closedBlock.Identifier + "}");
                                }

                            }

                            closeBlocks = false;
                        }

                    }
                    else if (line.Trim().Length != 0)
                    {
                        // A fixed statement has no C++ form. It becomes a comment with a note, and
                        // a FixedBlock is pushed so that ProcessBlockLine swallows its '{' and the
                        // body keeps its nesting. "fixed (" and "fixed(" both match because spaces
                        // are removed first.
                        if (OrdinalStringExtensions.StartsWithOrdinal(line.Trim().Replace(" ", ""), CSharpKeywords.Fixed + "("))
                        {
                            state.InBody = true;
                            state.ContextStack.Push(new ConversionContext(BlockType.FixedBlock, StringFunctions.GetLeadingWhitespace(line)));
                            line = CodeLineHelper.CommentOut(line);
                            ConverterWarningsNotes.AddComment(CodeCommentWarning.NoFixedBlockEquivalent);
                        }
                        else if (OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(), "extern alias"))
                        {
                            // The line gets only a note and reaches finishLine as written.
                            ConverterWarningsNotes.AddComment(CodeCommentWarning.NoExternAlias);
                        }
                        else
                        {
                            // The trailing // comment is cut off here and re-attached after the
                            // converted line in finishLine, so no rewrite below touches comment
                            // text.
                            CodeLineHelper.SplitComment(ref line, out trailingComment);
                            TypeReplacementDictionary.OverwriteMatchingKeysWithHatBeingUsedInTheKey(ref line);
                            cs2cpp_ClassesStructsInterfaces.QualifyWithQualfierOfNamespaceWherePartialClassIsDefined(ref line, typeAliases);
                            cs2cpp_ClassesStructsInterfaces.QualifyWithQualfierOfNamespaceWherePartialClassIsDefined(ref line, namespaceAliases);
                            StatementConversion.JoinAutoProperty(ref line, lines, lineIndex);
                            bool isLambdaField = false;
                            // Outside a body, a line that ends with "=>" followed by a brace, or
                            // that contains "=> {" or "=>{", starts a field initialised with a
                            // block lambda, such as "Func<int> f = () => {".
                            if (!state.InFieldLambda && !state.InBody)
                            {
                                if (OrdinalStringExtensions.EndsWithOrdinal(line, "=>"))
                                {
                                    isLambdaField = BlockLineHelper.HasOpenCurlyBracket(line, lines, lineIndex);
                                }
                                else if (line.Contains("=> {") || line.Contains("=>{"))
                                {
                                    isLambdaField = true;
                                }

                            }

                            bool handledByCli = false;
                            // Native and CX output with ConvertToLambdas tries, in order, an
                            // anonymous-method header, a trailing lambda, then inline lambdas. The
                            // third runs only when neither of the first two returns true.
                            if ((ConversionController.IsNative || ConversionController.IsCX) && ConverterSettings.ConvertToLambdas)
                            {
                                if (!DeclarationConverter.ConvertAnonymousMethodHeader(ref line, lines, lineIndex) && !CppConversionHelper.ConvertTrailingLambda(ref line))
                                {
                                    CppConversionHelper.ConvertInlineLambdas(ref line, lines, ref insertIndex, ref splitCounter, splitParts, splitIndents);
                                }

                            }
                            else if (ConversionController.IsCLI)
                            {
                                // C++/CLI rewrites arrows and lambdas. When
                                // ConvertAnonymousMethods returns true, it has taken over the line
                                // and its body, so no FieldLambdaBlock is pushed below.
                                StatementRewrites.ConvertLambdaArrow(ref line);
                                DeclarationConverter.ConvertLambdas(ref line, lines, ref insertIndex);
                                if (StatementConversion.ConvertAnonymousMethods(ref line, lines, lineIndex, deferredLines, state.MethodIsStatic, state.CurrentMemberSourceName))
                                {
                                    handledByCli = true;
                                }

                            }

                            // The FieldLambdaBlock keeps the lambda body's braces nested under the
                            // field. ProcessBlockLine clears InFieldLambda when the last such
                            // block closes.
                            if (isLambdaField && !handledByCli)
                            {
                                state.InFieldLambda = true;
                                state.ContextStack.Push(new ConversionContext(BlockType.FieldLambdaBlock, HeaderParseState.HeaderState, StringFunctions.GetLeadingWhitespace(line)));
                            }

                            // Between members, a ';' after a closing brace is removed before the
                            // line is classified.
                            if (!state.InBody)
                            {
                                BlockLineHelper.RemoveSemicolonAfterClosingBrace(ref line, out bool _);
                            }

                            // A line that starts with '[' holds an attribute. "[&]" is excluded
                            // because it is a C++ lambda capture-all, not an attribute.
                            if (OrdinalStringExtensions.StartsWithChar(line.TrimStart(), '[') && !OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(), "[&]"))
                            {
                                ConverterWarningsNotes.OriginalCodeText = line;
                                ConversionSupport.ConvertAttribute(ref line, out attributeText);
                                // The attribute stood alone on its line, so there is no
                                // declaration to attach it to.
                                if (line.Trim().Length == 0)
                                {
                                    // An assembly-level attribute gets a note for native output.
                                    // For other targets it is written as a statement ending in
                                    // ';'.
                                    if (StringFunctions.StartsWithText(attributeText.Trim().Replace(" ", ""), "[assembly:", false, false))
                                    {
                                        if (ConversionController.IsNative)
                                        {
                                            ConverterWarningsNotes.AddComment(CodeCommentWarning.AttributeForNativeOutput);
                                        }
                                        else
                                        {
                                            line = attributeText + ";";
                                        }

                                    }
                                    else
                                    {
                                        // If the next code line is a directive other than #region,
                                        // a non-native target writes the attribute as its own
                                        // line. Native output only gets a note.
                                        int nextIndex = CodeLineHelper.FindNextCodeLine(lines, lineIndex + 1);
                                        if (nextIndex > -1 && StringFunctions.StartsWithText(lines[nextIndex].Trim(), "#", true, true) && !StringFunctions.StartsWithText(lines[nextIndex].Trim(), "#region", false, true))
                                        {
                                            if (ConversionController.IsNative)
                                            {
                                                ConverterWarningsNotes.AddComment(CodeCommentWarning.AttributeForNativeOutput);
                                            }
                                            else
                                            {
                                                line = attributeText;
                                            }

                                        }

                                    }

                                    // In every case the held text is cleared, so finishLine writes
                                    // only what line holds now.
                                    attributeText = "";
                                    goto finishLine;
                                }
                                // The attribute is held and written next to the converted
                                // declaration in the finishLine section, in the form CppConversionHelper.AppendAttribute
                                // chooses.
                                hasAttribute = true;
                                string compactAttribute = attributeText.Replace(" ", "");
                                // When IsAttributeTarget accepts the compact text, everything up
                                // to the first ':' is dropped: "[return: Foo]" becomes "[Foo]".
                                if (StatementConversion.IsAttributeTarget(compactAttribute))
                                {
                                    attributeText = "[" + attributeText.Substring(OrdinalStringExtensions.IndexOfOrdinal(attributeText, ":") + 1).Trim();
                                }

                            }
                            else if (!isSubPass)
                            {
                                // Records the pre-conversion text of the line. The string-switch
                                // conversion, the local-variable rewrite and ProcessMethodHeader
                                // read it back later.
                                ConverterWarningsNotes.OriginalCodeText = line;
                            }

                            // Handles braces and keyword-only lines (else, try, get, set, do and
                            // similar). isBlockLine reports whether the line was recognised.
                            // skipLine means the line needs nothing more written, either because
                            // it was already written or because it is dropped.
                            ProcessBlockLine(ref line, state, out bool isBlockLine, out bool skipLine, isSubPass, ref state.CurrentOutput, mainOutput, sourceOutput, lines, lineIndex, ref insertIndex, deferredLines, ref trailingComment, ref closeBlocks, ref separateSource, splitFiles, ref isGetter, ref isSetter, ref isMethodHeader, ref methodIndent, ref returnToMain, ref currentAccess, ref savedScopeText);
                            // continue bypasses finishLine entirely, including trailing comments
                            // and pending notes for this line.
                            if (skipLine)
                            {
                                continue;
                            }

                            // Everything from here to StripNamespaces runs only for lines that are
                            // not block keywords. Block lines go straight to finishLine.
                            if (!isBlockLine)
                            {
                                // ConvertEnumMembers writes enum members straight to the output.
                                // When it reports enumHandled, this line has nothing left to
                                // write.
                                if (state.InEnum)
                                {
                                    DeclarationConverter.ConvertEnumMembers(line, state.EnumName, state.EnumMemberNames, ref trailingComment, ref hasAttribute, ref attributeText, state.CurrentOutput, out bool enumHandled);
                                    if (enumHandled)
                                    {
                                        continue;
                                    }

                                }
                                else if (state.InInterface)
                                {
                                    // Inside an interface, every non-block line is a member
                                    // declaration, converted and written here without the
                                    // statement conversions below.
                                    line = line.TrimEnd();
                                    if (CSharpConverter.IsEventDeclaration(line))
                                    {
                                        // Native output has no events, so the event becomes a
                                        // comment with a note.
                                        if (ConversionController.IsNative)
                                        {
                                            ConverterWarningsNotes.AddComment(CodeCommentWarning.NoEvents);
                                            line = CodeLineHelper.CommentOut(line);
                                            goto finishLine;
                                        }

                                        DeclarationConverter.ConvertEventDeclaration(ref line, state.CurrentMemberParameters, true, "", false);
                                    }
                                    else
                                    {
                                        DeclarationConverter.ConvertMethodHeader(ref line, lines, lineIndex, out BlockType memberKind, "", false, false, true, "", state.CurrentOutput, out state.CurrentHeader, false, new List<string>(), state.CurrentMemberParameters, out templatePrefix, out isExtension, false, out dropInitializer, out state.ImplicitOperandName, false, false, out bool _, out bool _, out string _);
                                        // A member named with a C++ reserved word (other than
                                        // "this") is renamed by
                                        // OptionsManager.RenameWithMyConvention wherever the name
                                        // appears unqualified on the line.
                                        string memberName = CSharpConverter.GetAccessedMemberName(line, CodeLineHelper.RemoveTypeArguments);
                                        if (CppReservedWords.IsReserved(memberName) && memberName != "this")
                                        {
                                            StringFunctions.ReplaceUnqualified(ref line, memberName, OptionsManager.RenameWithMyConvention(memberName), false, false, true);
                                        }

                                        // For native output the member is rebuilt from the Public
                                        // and Virtual keywords and the member text without its
                                        // ';'. A method then gets " = 0;", which makes it pure
                                        // virtual in C++.
                                        if (ConversionController.IsNative)
                                        {
                                            string[] memberParts = { StringFunctions.GetLeadingWhitespace(line), CSharpKeywords.Public, " ", CSharpKeywords.Virtual, " ", line.TrimStart().TrimEnd(';') };
                                            line = string.Concat(memberParts);
                                            // A property member stays virtual but gets no " = 0;",
                                            // since its accessors are handled as a property block.
                                            if (memberKind != BlockType.PropertyBlock)
                                            {
                                                line += " = 0;";
                                            }

                                            // An interface member leaves the line pass here, so
                                            // its standard headers are flagged here too.
                                            SetStandardIncludeFlags(line, ref needsInclude1, ref needsInclude2, ref needsInclude3, ref needsInclude4, ref needsInclude5, ref needsInclude6, ref needsInclude7, ref needsInclude8, ref needsInclude16);
                                        }

                                    }

                                    // The interface branch leaves through goto, so it collects
                                    // includes here rather than at the shared call further down.
                                    if (!isSubPass)
                                    {
                                        IncludeFileManager.CollectIncludes(line, fileName, separateSource, state.CurrentOutput == sourceOutput, addRootScope, declaredTypes);
                                    }

                                    goto finishLine;
                                }

                                // A block still in state Nothing has a braceless body. It gets its
                                // '{' now, is marked handled and waits for its one statement. For
                                // "if (x)" followed by "y();", the output is "if (x)", "{",
                                // "y();", "}".
                                if (state.ContextStack.Count > 0 && !isSubPass)
                                {
                                    ConversionContext topBlock = state.ContextStack.Peek();
                                    if (topBlock.State == HeaderParseState.Nothing && topBlock.Owner != BlockType.FieldLambdaBlock)
                                    {
                                        topBlock.State = HeaderParseState.WaitingForStatement;
                                        state.CurrentOutput.Append(StringFunctions.NewLine + topBlock.Identifier + "{");
                                        topBlock.IsHandled = true;
                                    }

                                    // The single statement ends with ';', so the block closes
                                    // after this line. A do-while waits instead for its while
                                    // tail.
                                    if (topBlock.State == HeaderParseState.WaitingForStatement && OrdinalStringExtensions.EndsWithChar(line.TrimEnd(), ';') && topBlock.Owner != BlockType.DoWhileBlock)
                                    {
                                        closeBlocks = true;
                                        // Postpones the close to the next directive when the
                                        // statement sits between an else and a directive, and the
                                        // line before the else is #if, #else or #elif. An example
                                        // is "#if A", "else", "Foo();", "#endif": the else block
                                        // then closes at "#endif".
                                        if (lineIndex + 1 < lines.Count && lineIndex - 2 >= 0 && OrdinalStringExtensions.StartsWithChar(lines[lineIndex + 1].Trim(), '#') && StringFunctions.StartsWithText(lines[lineIndex - 1].Trim(), CSharpKeywords.Else, true, false))
                                        {
                                            if (OrdinalStringExtensions.StartsWithOrdinal(lines[lineIndex - 2].Trim(), "#if") || OrdinalStringExtensions.StartsWithOrdinal(lines[lineIndex - 2].Trim(), "#else") || OrdinalStringExtensions.StartsWithOrdinal(lines[lineIndex - 2].Trim(), "#elif"))
                                            {
                                                state.CloseBlocksAfterDirective = true;
                                                closeBlocks = false;
                                            }

                                        }

                                    }

                                }

                                line = line.TrimEnd();
                                // Inside a body, or on a blank line, no declaration is looked for.
                                if (state.InBody || line.Trim().Length == 0)
                                {
                                    lineKind = APIDeclarationType.Other;
                                }
                                else
                                {
                                    // HasOpenCurlyBracket is given the whole line list, so it can
                                    // tell whether a body starts on a later line.
                                    // GetDeclarationType uses this to tell headers from
                                    // declarations.
                                    bool hasBody = BlockLineHelper.HasOpenCurlyBracket(line, lines, lineIndex);
                                    // In a field lambda this is the field line itself, pushed just
                                    // above. It is an event or a file-level declaration, and
                                    // InBody is switched on for the lambda body that follows.
                                    if (state.InFieldLambda)
                                    {
                                        if (CSharpConverter.IsEventDeclaration(line))
                                        {
                                            lineKind = APIDeclarationType.EventDeclaration;
                                        }
                                        else
                                        {
                                            lineKind = APIDeclarationType.FileLevelDeclaration;
                                        }

                                        state.InBody = true;
                                    }
                                    else
                                    {
                                        // The member's source name is passed so the classifier can
                                        // tell a constructor of the current type from other
                                        // declarations.
                                        lineKind = CSharpConverter.GetDeclarationType(line, hasBody, state.CurrentMemberSourceName);
                                    }

                                    switch (lineKind)
                                    {
                                        // Only a note is added. The line continues to the shared
                                        // rewrites after the switch.
                                        case APIDeclarationType.PartialMethodDefinition:
                                            ConverterWarningsNotes.AddComment(CodeCommentWarning.PartialMethods);
                                            break;
                                        // Converted as a declaration only. Unlike MethodHeader, it
                                        // pushes no block and writes no definition to the source
                                        // file.
                                        case APIDeclarationType.AbstractMethodHeader:
                                            DeclarationConverter.ConvertMethodHeader(ref line, lines, lineIndex, out BlockType _, state.CurrentMemberSourceName, true, false, false, state.CurrentMemberTargetName, state.CurrentOutput, out state.CurrentHeader, false, new List<string>(), state.CurrentMemberParameters, out templatePrefix, out isExtension, false, out dropInitializer, out state.ImplicitOperandName, false, false, out bool _, out bool _, out string _);
                                            break;
                                        // Native output expands the auto-property into new lines
                                        // and drops this one. Those lines are converted on the
                                        // following iterations.
                                        case APIDeclarationType.ShortHandProperty:
                                            ProcessAutoProperty(ref line, state, state.CurrentOutput, lines, lineIndex, ref insertIndex, ref templatePrefix, ref dropInitializer, out bool propertyExpanded);
                                            if (propertyExpanded)
                                            {
                                                continue;
                                            }

                                            break;
                                        // Both "static extern" and "extern static" are reduced to
                                        // static, and the header ends with ';'.
                                        case APIDeclarationType.APIDeclaration:
                                            DeclarationConverter.ConvertMethodHeader(ref line, lines, lineIndex, out BlockType _, "", false, false, false, "", state.CurrentOutput, out state.CurrentHeader, false, new List<string>(), state.CurrentMemberParameters, out templatePrefix, out isExtension, false, out dropInitializer, out state.ImplicitOperandName, (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Static, 0, false, true) > -1), state.CurrentMemberIsStatic, out bool _, out bool _, out string _);
                                            StringFunctions.ReplaceUnqualified(ref line, CSharpKeywords.Static + " " + CSharpKeywords.Extern, CSharpKeywords.Static, false, false, true);
                                            StringFunctions.ReplaceUnqualified(ref line, CSharpKeywords.Extern + " " + CSharpKeywords.Static, CSharpKeywords.Static, false, false, true);
                                            line += ";";
                                            // For native output the declaration gets
                                            // __declspec(dllimport) and its attribute is written
                                            // above as a comment. hasAttribute is cleared so
                                            // finishLine does not write the attribute a second
                                            // time.
                                            if (ConversionController.IsNative)
                                            {
                                                line = StringFunctions.GetLeadingWhitespace(line) + "__declspec(dllimport) " + line.TrimStart();
                                                ConverterWarningsNotes.AddCommentToExisting(state.CurrentOutput, CodeCommentWarning.DllImportConversion);
                                                state.CurrentOutput.Append(StringFunctions.NewLine + CodeLineHelper.CommentOut(attributeText.TrimStart()));
                                                hasAttribute = false;
                                                attributeText = "";
                                            }

                                            break;
                                        // The delegate is recorded in declaredTypes under the
                                        // current scope, for example "Outer.Handler" inside Outer.
                                        case APIDeclarationType.DelegateDeclaration:
                                            string delegateName = CSharpConverter.GetMethodName(line);
                                            declaredTypes.Add((DeclarationScope.QualifiedTypeName.Length > 0 ? DeclarationScope.QualifiedTypeName + "." : "") + delegateName);
                                            DeclarationConverter.ConvertMethodHeader(ref line, lines, lineIndex, out BlockType _, state.CurrentMemberSourceName, false, false, false, "", state.CurrentOutput, out state.CurrentHeader, false, new List<string>(), state.CurrentMemberParameters, out templatePrefix, out isExtension, true, out dropInitializer, out state.ImplicitOperandName, (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Static, 0, false, true) > -1), state.CurrentMemberIsStatic, out bool _, out bool _, out string _);
                                            line += ";";
                                            // Native output turns the delegate into a
                                            // function-pointer typedef. The last occurrence of the
                                            // name before '(' becomes "(*Name)", and the Delegate
                                            // keyword becomes typedef, so "delegate void
                                            // Handler(int x);" reads "typedef void (*Handler)(int
                                            // x);".
                                            if (ConversionController.IsNative)
                                            {
                                                int parenPosition = OrdinalStringExtensions.IndexOfChar(line, '(');
                                                if (parenPosition > -1)
                                                {
                                                    int namePosition = OrdinalStringExtensions.LastIndexOfOrdinal(line, delegateName, parenPosition);
                                                    StringFunctions.ReplaceRange(ref line, namePosition, delegateName.Length, "(*" + delegateName + ")");
                                                }

                                                StringFunctions.ReplaceUnqualified(ref line, CSharpKeywords.Delegate, "typedef", false, false, true);
                                            }

                                            break;
                                        // A method, constructor, operator or property header.
                                        // ProcessMethodHeader converts it and pushes its block.
                                        case APIDeclarationType.MethodHeader:
                                            ProcessMethodHeader(ref line, state, lines, lineIndex, state.CurrentOutput, out templatePrefix, out isExtension, out dropInitializer, separateSource, ref isMethodHeader, ref methodIndent, ref initializerList);
                                            break;
                                        // Type state is reset before the header is parsed, so
                                        // members of a previous type do not leak into this one.
                                        case APIDeclarationType.ClassHeader:
                                            ConversionSupport.ResetTypeState();
                                            CSharpConverter.GetGenericParametersAndConstraints(line, out List<string> classGenericNames, out Dictionary<string, List<string>> classConstraints);
                                            currentAccess = "";
                                            string className = CSharpConverter.GetClassSimpleClassName(line);
                                            List<string> classGenericParameters = new List<string>();
                                            CppConversionHelper.WarnIfCppKeyword(className);
                                            // Counts as top level when no type is open, or when
                                            // only the root scope is open with addRootScope.
                                            DeclarationConverter.ConvertClassHeader(ref line, className, state.MemberStack.Count == 0 || addRootScope && state.MemberStack.Count == 1, out string classBaseName, out bool classFlagA, out bool classFlagB, out string classTemplateParameters, classGenericParameters, out string classBaseList);
                                            string classTemplateLine = "";
                                            // A generic class writes its template line above the
                                            // header now. The same line is kept on the
                                            // ConvertedMember for out-of-class definitions.
                                            if (classTemplateParameters.Length > 0)
                                            {
                                                classTemplateLine = ConversionSupport.ConvertGenericParameters(classTemplateParameters);
                                                state.CurrentOutput.Append(StringFunctions.NewLine + StringFunctions.GetLeadingWhitespace(line) + classTemplateLine);
                                                // Keeps this template class's member bodies in the
                                                // header.
                                                if (ConverterSettings.KeepTemplateClassImplementationWithinHeaderFile)
                                                {
                                                    separateSource = false;
                                                }

                                            }
                                            else if (ConverterSettings.KeepTemplateClassImplementationWithinHeaderFile)
                                            {
                                                // A non-template class restores splitting, even if
                                                // the enclosing context had turned it off.
                                                separateSource = splitFiles;
                                            }

                                            // The class is pushed on three stacks together:
                                            // ContextStack (the block), MemberStack (currentClass)
                                            // and DeclarationScope (names and generic
                                            // constraints). Closing the class in ProcessBlockLine
                                            // pops all three.
                                            state.ContextStack.Push(new ConversionContext(BlockType.ClassBlock, StringFunctions.GetLeadingWhitespace(line)));
                                            currentClass = new ConvertedMember(className, classBaseName, classFlagA, classFlagB, classGenericParameters, false, classTemplateLine);
                                            state.MemberStack.Push(currentClass);
                                            DeclarationScope.EnterType(className, classGenericNames, classConstraints);
                                            DeclarationScope.CurrentTypeBaseName = classBaseName;
                                            DeclarationScope.SetBaseTypes(classBaseName, classGenericParameters);
                                            declaredTypes.Add(DeclarationScope.QualifiedTypeName);
                                            // A converted base list is appended as " : Base,
                                            // IFace".
                                            if (classBaseList.Length > 0)
                                            {
                                                classBaseList = DeclarationConverter.ConvertTypeList(classBaseList);
                                                line = line + " : " + classBaseList;
                                            }
                                            else if (ConversionController.IsNative && ConverterSettings.UseNativeSmartPtr)
                                            {
                                                // With no base types, native smart-pointer output
                                                // derives from enable_shared_from_this<Class> (boost
                                                // or std, per setting), which lets the class hand
                                                // out shared pointers to itself.
                                                if (ConverterSettings.UseBoostSmartPointers)
                                                {
                                                    line = line + " : boost::enable_shared_from_this<" + className + ">";
                                                }
                                                else
                                                {
                                                    line = line + " : std::enable_shared_from_this<" + className + ">";
                                                }

                                            }

                                            // Registers the base class name and the generic
                                            // parameters in currentClass.Items.
                                            // ProcessMethodHeader later passes Items to
                                            // TypeReplacementDictionary.ReplaceMatchingKeys.
                                            if (classBaseName.Length > 0)
                                            {
                                                TypeReplacementDictionary.AddFunctionPtrTypeNames(new List<string> { classBaseName }, currentClass.Items);
                                            }

                                            if (classGenericParameters != null)
                                            {
                                                TypeReplacementDictionary.AddFunctionPtrTypeNames(classGenericParameters, currentClass.Items);
                                            }

                                            break;
                                        // Mirrors the class case. Structs have no separate
                                        // base-class name, no smart-pointer base and no
                                        // function-pointer registration, and the ConvertedMember
                                        // is built with its struct flag set.
                                        case APIDeclarationType.StructureHeader:
                                            ConversionSupport.ResetTypeState();
                                            CSharpConverter.GetGenericParametersAndConstraints(line, out List<string> structGenericNames, out Dictionary<string, List<string>> structConstraints);
                                            currentAccess = "";
                                            string structName = CSharpConverter.GetStructSimpleClassName(line);
                                            List<string> structGenericParameters = new List<string>();
                                            CppConversionHelper.WarnIfCppKeyword(structName);
                                            DeclarationConverter.ConvertStructHeader(ref line, structName, state.MemberStack.Count == 0 || addRootScope && state.MemberStack.Count == 1, out string structTemplateParameters, structGenericParameters, out string structBaseList);
                                            string structTemplateLine = "";
                                            if (structTemplateParameters.Length > 0)
                                            {
                                                structTemplateLine = ConversionSupport.ConvertGenericParameters(structTemplateParameters);
                                                state.CurrentOutput.Append(StringFunctions.NewLine + StringFunctions.GetLeadingWhitespace(line) + structTemplateLine);
                                                if (ConverterSettings.KeepTemplateClassImplementationWithinHeaderFile)
                                                {
                                                    separateSource = false;
                                                }

                                            }
                                            else if (ConverterSettings.KeepTemplateClassImplementationWithinHeaderFile)
                                            {
                                                separateSource = splitFiles;
                                            }

                                            state.ContextStack.Push(new ConversionContext(BlockType.StructBlock, StringFunctions.GetLeadingWhitespace(line)));
                                            currentClass = new ConvertedMember(structName, "", false, false, structGenericParameters, true, structTemplateLine);
                                            state.MemberStack.Push(currentClass);
                                            DeclarationScope.EnterType(structName, structGenericNames, structConstraints);
                                            declaredTypes.Add(DeclarationScope.QualifiedTypeName);
                                            if (structBaseList.Length > 0)
                                            {
                                                structBaseList = DeclarationConverter.ConvertTypeList(structBaseList);
                                                line = line + " : " + structBaseList;
                                            }

                                            break;
                                        // The current access is cleared only for native output.
                                        case APIDeclarationType.InterfaceHeader:
                                            if (ConversionController.IsNative)
                                            {
                                                currentAccess = "";
                                            }

                                            // InInterface routes every following non-block line of
                                            // this interface to the member branch above. Unlike
                                            // classes, interfaces are not pushed on MemberStack,
                                            // so currentClass still names the enclosing class.
                                            state.InInterface = true;
                                            string interfaceName = CSharpConverter.GetInterfaceSimpleClassName(line);
                                            CSharpConverter.GetGenericParametersAndConstraints(line, out List<string> interfaceGenericNames, out Dictionary<string, List<string>> interfaceConstraints);
                                            CppConversionHelper.WarnIfCppKeyword(interfaceName);
                                            DeclarationConverter.ConvertInterfaceHeader(ref line, interfaceName, state.MemberStack.Count == 0 || addRootScope && state.MemberStack.Count == 1, out string interfaceTemplateParameters, out string interfaceBaseList);
                                            if (interfaceTemplateParameters.Length > 0)
                                            {
                                                string interfaceTemplateLine = ConversionSupport.ConvertGenericParameters(interfaceTemplateParameters);
                                                state.CurrentOutput.Append(StringFunctions.NewLine + StringFunctions.GetLeadingWhitespace(line) + interfaceTemplateLine);
                                            }

                                            state.ContextStack.Push(new ConversionContext(BlockType.InterfaceBlock, StringFunctions.GetLeadingWhitespace(line)));
                                            // Recorded before EnterType, so the name is qualified
                                            // by the enclosing scope: "Outer.IFoo" inside Outer.
                                            declaredTypes.Add((DeclarationScope.QualifiedTypeName.Length > 0 ? DeclarationScope.QualifiedTypeName + "." : "") + interfaceName);
                                            DeclarationScope.EnterType(interfaceName, interfaceGenericNames, interfaceConstraints);
                                            if (interfaceBaseList.Length > 0)
                                            {
                                                interfaceBaseList = DeclarationConverter.ConvertTypeList(interfaceBaseList);
                                                line = line + " : " + interfaceBaseList;
                                            }

                                            break;
                                        // InEnum makes ProcessBlockLine treat only '{' and '}' as
                                        // block lines until the enum closes. The name and member
                                        // list start empty for ConvertEnumMembers.
                                        case APIDeclarationType.EnumHeader:
                                            state.InEnum = true;
                                            string enumName = CSharpConverter.GetNameBeforeColon(line);
                                            state.EnumName = enumName;
                                            state.EnumMemberNames.Clear();
                                            CppConversionHelper.WarnIfCppKeyword(state.EnumName);
                                            DeclarationConverter.ConvertEnumHeader(ref line, state.MemberStack.Count == 0 || addRootScope && state.MemberStack.Count == 1);
                                            state.ContextStack.Push(new ConversionContext(BlockType.EnumBlock, StringFunctions.GetLeadingWhitespace(line)));
                                            declaredTypes.Add((DeclarationScope.QualifiedTypeName.Length > 0 ? DeclarationScope.QualifiedTypeName + "." : "") + enumName);
                                            break;
                                        // Native output comments the event out with a note. Other
                                        // targets convert it as a declaration.
                                        case APIDeclarationType.EventDeclaration:
                                            if (ConversionController.IsNative)
                                            {
                                                ConverterWarningsNotes.AddComment(CodeCommentWarning.NoEvents);
                                                line = CodeLineHelper.CommentOut(line);
                                                goto finishLine;
                                            }

                                            DeclarationConverter.ConvertEventDeclaration(ref line, state.CurrentMemberParameters, false, state.CurrentMemberSourceName, false);
                                            CSharpConverter.LineIncludesLambdaExpression(line);
                                            break;
                                        // Native output drops the explicit event with a note.
                                        // RemoveLeadingComments runs on the header before it is
                                        // written.
                                        case APIDeclarationType.ExplicitEventHeader:
                                            if (ConversionController.IsNative)
                                            {
                                                ConverterWarningsNotes.AddComment(CodeCommentWarning.NoEvents);
                                                BlockLineHelper.RemoveLeadingComments(ref line, lines, lineIndex);
                                                goto finishLine;
                                            }

                                            // For CLI and CX, the event's name, types and
                                            // explicit-interface data are stored on state for the
                                            // add and remove accessors in ProcessBlockLine.
                                            // Catch-variable and case-label numbering restarts as
                                            // for a method.
                                            state.CatchVariableCount = 0;
                                            state.CaseLabelCount = 0;
                                            DeclarationConverter.ConvertEventDeclaration(ref line, state.CurrentMemberParameters, false, state.CurrentMemberSourceName, true, out state.EventName, out state.EventConvertedType, out state.EventTypeName, out state.EventCppType, out state.EventTypeArguments, out state.EventArraySuffix, out state.EventExplicitInterface, out state.EventImplementsBaseMember);
                                            state.InBody = true;
                                            state.InExplicitEvent = true;
                                            state.ContextStack.Push(new ConversionContext(BlockType.ExplicitEventBlock, StringFunctions.GetLeadingWhitespace(line)));
                                            break;
                                        case APIDeclarationType.FileLevelDeclaration:
                                            // A lone ';' writes nothing.
                                            if (line.Trim() == ";")
                                            {
                                                continue;
                                            }

                                            isDeclaration = true;
                                            // A fixed-size buffer such as "fixed int buf[16];"
                                            // only loses its fixed keyword and skips every other
                                            // conversion.
                                            if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Fixed, 0, false, true) > -1)
                                            {
                                                if (OrdinalStringExtensions.EndsWithChar(line.TrimEnd(';', ' '), ']'))
                                                {
                                                    StringFunctions.ReplaceUnqualified(ref line, CSharpKeywords.Fixed + " ", "", false, false, true);
                                                    goto finishLine;
                                                }

                                            }

                                            StatementConversion.RemoveCheckedKeywords(ref line, out bool _);
                                            // A field initializer takes the numeric limits as a
                                            // statement does, before its type names are converted.
                                            if (ConversionController.IsNative)
                                            {
                                                NativeTypeConversion.ConvertNumericPropertyReferences(ref line, ref needsInclude14);
                                            }

                                            // With split files, ConvertFieldDeclaration may return
                                            // a separate definition for the source file.
                                            DeclarationConverter.ConvertFieldDeclaration(ref line, state.CurrentMemberSourceName, false, separateSource, state.InFieldLambda, out string sourceDefinition);
                                            if (separateSource && sourceDefinition.Length > 0)
                                            {
                                                // The definition goes on a new line. An extra line
                                                // break comes first unless the source text so far
                                                // ends with ';'. It is wrapped in the current
                                                // preprocessor condition.
                                                if (!OrdinalStringExtensions.EndsWithChar(sourceOutput.ToString(), ';'))
                                                {
                                                    sourceOutput.Append(StringFunctions.NewLine);
                                                }

                                                CppConversionHelper.AppendConditionStart(sourceOutput);
                                                sourceOutput.Append(StringFunctions.NewLine + sourceDefinition);
                                                CppConversionHelper.AppendConditionEnd(sourceOutput);
                                            }

                                            break;
                                        // Records aliases and converts the directive.
                                        case APIDeclarationType.UsingStatement:
                                            DeclarationConverter.ConvertUsingDirective(ref line, typeAliases, namespaceAliases, out string aliasName, out bool isAlias);
                                            if (ConverterSettings.OmitNamespaces)
                                            {
                                                // With OmitNamespaces, "using namespace" lines and
                                                // namespace alias lines ("namespace X = …") are
                                                // dropped.
                                                if (OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(), "using namespace "))
                                                {
                                                    continue;
                                                }

                                                if (OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(), "namespace "))
                                                {
                                                    continue;
                                                }

                                                // "using Foo = A.B.Foo;" is dropped because the
                                                // alias equals the target's last name. "using Col =
                                                // System.Collections;" instead has
                                                // "System::Collections" shortened to "Collections"
                                                // on the line.
                                                if (isAlias && aliasName.Length > 0)
                                                {
                                                    string aliasTarget = namespaceAliases[aliasName];
                                                    string aliasReplacement = CodeLineHelper.GetUnqualifiedName(aliasTarget);
                                                    if (aliasName == aliasReplacement)
                                                    {
                                                        continue;
                                                    }

                                                    StringFunctions.ReplaceUnqualified(ref line, aliasTarget.Replace(".", "::"), aliasReplacement, false, false, true);
                                                }

                                            }

                                            // With split files, a kept using line (not a comment)
                                            // is copied into the source file as well as written to
                                            // the header.
                                            if (!separateSource || OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(), "//"))
                                            {
                                                goto finishLine;
                                            }

                                            CppConversionHelper.AppendConditionStart(sourceOutput);
                                            sourceOutput.Append(StringFunctions.NewLine + line);
                                            CppConversionHelper.AppendConditionEnd(sourceOutput);
                                            goto finishLine;
                                        // The namespace is entered and pushed even with
                                        // OmitNamespaces, so its closing brace still pops it. In
                                        // that mode the line itself is not written.
                                        case APIDeclarationType.NamespaceStatement:
                                            state.CurrentNamespace = line.Trim().Substring("namespace".Length).Trim();
                                            DeclarationScope.EnterNamespace(state.CurrentNamespace);
                                            state.ContextStack.Push(new ConversionContext(BlockType.NamespaceBlock, StringFunctions.GetLeadingWhitespace(line)));
                                            if (ConverterSettings.OmitNamespaces)
                                            {
                                                continue;
                                            }

                                            // A dotted name is written as nested blocks, one per
                                            // part, each one level deeper, and to both files in
                                            // split mode. "namespace A.B" writes "namespace A" and
                                            // "{", then "namespace B" and "{" one level in, and
                                            // raises ExtraNamespaceDepth by 1.
                                            if (OrdinalStringExtensions.IndexOfOrdinal(state.CurrentNamespace, ".") > -1)
                                            {
                                                string[] namespaceParts = state.CurrentNamespace.Split('.');
                                                state.ExtraNamespaceDepth += namespaceParts.Length - 1;
                                                for (int partIndex = 0; partIndex < namespaceParts.Length; partIndex++)
                                                {
                                                    string partIndent = "";
                                                    if (partIndex > 0)
                                                    {
                                                        partIndent = StringFunctions.GetIndent(partIndex);
                                                    }

                                                    string[] namespaceLineParts = { partIndent, StringFunctions.GetLeadingWhitespace(line), "namespace ", namespaceParts[partIndex].Trim(), StringFunctions.NewLine, partIndent, StringFunctions.GetLeadingWhitespace(line), "{" };
                                                    string namespaceLine = string.Concat(namespaceLineParts);
                                                    state.CurrentOutput.Append(StringFunctions.NewLine + namespaceLine);
                                                    if (separateSource)
                                                    {
                                                        sourceOutput.Append(StringFunctions.NewLine + namespaceLine);
                                                    }

                                                }

                                                // The source '{' is marked ignore because the nested
                                                // blocks already wrote their braces.
                                                if (BlockLineHelper.FindLineInBlock(lines, "{", lineIndex, true, false, out int bracePosition, "", false))
                                                {
                                                    lines[bracePosition] = "ignore";
                                                }

                                                // The block already has its brace, so it now only
                                                // waits for the closing one.
                                                state.ContextStack.Peek().State = HeaderParseState.WaitingForClosingBrace;
                                                continue;
                                            }

                                            if (!separateSource)
                                            {
                                                goto finishLine;
                                            }

                                            string namespaceSeparator;
                                            // In the source copy, a nested namespace is separated
                                            // by one line break and an outermost one by a blank
                                            // line.
                                            if (DeclarationScope.NamespaceDepth > 1)
                                            {
                                                namespaceSeparator = StringFunctions.NewLine;
                                            }
                                            else
                                            {
                                                namespaceSeparator = StringFunctions.NewLine + StringFunctions.NewLine;
                                            }

                                            string[] sourceNamespaceParts = { namespaceSeparator, line, StringFunctions.NewLine, StringFunctions.GetLeadingWhitespace(line), "{" };
                                            sourceOutput.Append(string.Concat(sourceNamespaceParts));
                                            goto finishLine;
                                    }

                                }

                                // Statements and non-declaration lines go through the statement
                                // conversions below.
                                if (lineKind == APIDeclarationType.Other)
                                {
                                    // Extension-method calls are rewritten for every target except
                                    // C++/CLI.
                                    if (!ConversionController.IsCLI)
                                    {
                                        SourceDeclarationRegistry.ConvertExtensionMethodCalls(ref line, DeclarationScope.GetInnermostTypeName(), isDeclaration);
                                    }

                                    StatementConversion.RemoveCheckedKeywords(ref line, out bool _);
                                    // Only lines inside a body count as local declarations. Field
                                    // declarations were handled by the switch above.
                                    if (state.InBody && CodeLineHelper.IsDeclaration(line))
                                    {
                                        isDeclaration = true;
                                        DeclarationConverter.ConvertLocalDeclaration(ref line, state.CurrentMemberSourceName, state.ContextStack.Count, lines, lineIndex);
                                    }
                                    else if (BlockLineHelper.IsIfStatement(line))
                                    {
                                        // Control headers push a block so that a braceless single
                                        // statement can be wrapped in braces and closed after its
                                        // ';'.
                                        state.InBody = true;
                                        state.ContextStack.Push(new ConversionContext(BlockType.IfBlock, StringFunctions.GetLeadingWhitespace(line)));
                                    }
                                    else if (BlockLineHelper.IsElseIfStatement(line))
                                    {
                                        state.InBody = true;
                                        state.ContextStack.Push(new ConversionContext(BlockType.ElseIfBlock, StringFunctions.GetLeadingWhitespace(line)));
                                    }
                                    else if (BlockLineHelper.IsForStatement(line))
                                    {
                                        state.InBody = true;
                                        // Loop variables are registered with the current stack
                                        // depth, so RemoveLocalVariablesOutOfScope drops them when
                                        // this block closes.
                                        ConversionSupport.RegisterForLoopVariables(line, state.ContextStack.Count);
                                        ConversionContext forBlock = new ConversionContext(BlockType.ForBlock, StringFunctions.GetLeadingWhitespace(line));
                                        state.ContextStack.Push(forBlock);
                                    }
                                    else if (OrdinalStringExtensions.StartsWithOrdinal(line.Trim(), CSharpKeywords.For + CSharpKeywords.Each + " (") || OrdinalStringExtensions.StartsWithOrdinal(line.Trim(), CSharpKeywords.For + CSharpKeywords.Each + "("))
                                    {
                                        state.InBody = true;
                                        // Matches "foreach (" and "foreach(" at the start of a
                                        // line. ConvertForeach may insert lines after the cursor,
                                        // and for native output its returned header replaces the
                                        // line.
                                        DeclarationConverter.ConvertForeach(ref line, state.ContextStack.Count, lines, ref insertIndex, out string foreachLine);
                                        if (ConversionController.IsNative && foreachLine.Length > 0)
                                        {
                                            line = foreachLine;
                                        }

                                        ConversionContext foreachBlock = new ConversionContext(BlockType.ForEachBlock, StringFunctions.GetLeadingWhitespace(line));
                                        state.ContextStack.Push(foreachBlock);
                                    }
                                    else if (BlockLineHelper.IsWhileStatement(line))
                                    {
                                        state.InBody = true;
                                        // A while that ends with ';' is the tail of a do-while. If
                                        // the pass wrote the do block's '{', it puts '}' in front
                                        // of the while, giving "} while (x);", and closes the
                                        // block after the line.
                                        if (OrdinalStringExtensions.EndsWithChar(line, ';'))
                                        {
                                            if (state.ContextStack.Count > 0 && state.ContextStack.Peek().Owner == BlockType.DoWhileBlock)
                                            {
                                                // IsHandled is cleared so that the closure after
                                                // this line does not write a second '}'.
                                                if (state.ContextStack.Peek().IsHandled)
                                                {
                                                    line = StringFunctions.GetLeadingWhitespace(line) + "} " + line.TrimStart();
                                                    state.ContextStack.Peek().IsHandled = false;
                                                }

                                                closeBlocks = true;
                                            }

                                        }
                                        else
                                        {
                                            // An ordinary loop. For native output,
                                            // AddIteratorIncrement may fill the block's Prefix.
                                            ConversionContext whileBlock = new ConversionContext(BlockType.WhileBlock, StringFunctions.GetLeadingWhitespace(line));
                                            if (ConversionController.IsNative)
                                            {
                                                FrameworkConversionMethods.AddIteratorIncrement(line, ref whileBlock.Prefix);
                                            }

                                            state.ContextStack.Push(whileBlock);
                                        }

                                    }
                                    else if (BlockLineHelper.IsDoWhileEnd(line))
                                    {
                                        // A do-while tail in another form. It closes the do block
                                        // after the line.
                                        state.InBody = true;
                                        if (state.ContextStack.Count > 0 && state.ContextStack.Peek().Owner == BlockType.DoWhileBlock)
                                        {
                                            closeBlocks = true;
                                        }

                                    }
                                    else if (StringFunctions.StartsWithText(line.Trim(), CSharpKeywords.Catch, false, true))
                                    {
                                        // The catch-variable counter is passed by reference so
                                        // that each converted catch in a method can number its
                                        // variable.
                                        DeclarationConverter.ConvertCatchClause(ref line, ref state.CatchVariableCount, state.ContextStack.Count);
                                        state.ContextStack.Push(new ConversionContext(BlockType.CatchBlock, StringFunctions.GetLeadingWhitespace(line)));
                                    }
                                    else if (StringFunctions.StartsWithText(line.Trim(), CSharpKeywords.Case, false, true))
                                    {
                                        // Case labels push no block. A case inside a non-string
                                        // switch is written as it stands.
                                        state.InBody = true;
                                        // HasHeader is set only on a switch over strings, whose
                                        // cases become an if chain.
                                        if (state.ContextStack.Peek().HasHeader)
                                        {
                                            ConverterWarningsNotes.AddOriginalLine();
                                            ConversionContext caseSwitch = state.ContextStack.Peek();
                                            string caseKeyword;
                                            // The first case opens the chain with if. Later ones
                                            // first close the previous branch with '}' and use
                                            // else if.
                                            if (caseSwitch.IsNested)
                                            {
                                                caseKeyword = CSharpKeywords.If;
                                                caseSwitch.IsNested = false;
                                            }
                                            else
                                            {
                                                state.CurrentOutput.Append(StringFunctions.NewLine + caseSwitch.Identifier + "}");
                                                caseKeyword = CSharpKeywords.ElseIf;
                                            }

                                            int caseLabelPosition = OrdinalStringExtensions.IndexOfOrdinal(line, CSharpKeywords.Case);
                                            string caseValue = line.Substring(caseLabelPosition + CSharpKeywords.Case.Length).Trim().TrimEnd(':', ' ');
                                            // With switch expression s, "case "a":" becomes "if (s
                                            // == "a"". The closing parenthesis is added once
                                            // following labels are folded in.
                                            line = caseSwitch.Identifier + caseKeyword + " (" + caseSwitch.Suffix + " == " + caseValue;
                                            int nextCaseIndex = lineIndex;
                                            bool moreCases;
                                            // Each following statement line that is also a case
                                            // label is folded in with "||" and overwritten with
                                            // "ignore". "case "a":" then "case "b":" gives "if (s
                                            // == "a" || s == "b")".
                                            do
                                            {
                                                nextCaseIndex = CodeLineHelper.FindNextStatementLine(lines, nextCaseIndex + 1, true);
                                                if (nextCaseIndex > -1)
                                                {
                                                    if (StringFunctions.StartsWithText(lines[nextCaseIndex].Trim(), CSharpKeywords.Case, false, true))
                                                    {
                                                        int nextLabelPosition = OrdinalStringExtensions.IndexOfOrdinal(lines[nextCaseIndex], CSharpKeywords.Case);
                                                        string nextCaseValue = lines[nextCaseIndex].Substring(nextLabelPosition + CSharpKeywords.Case.Length).Trim();
                                                        CodeLineHelper.SplitComment(ref nextCaseValue, out string _);
                                                        nextCaseValue = nextCaseValue.TrimEnd(':', ' ');
                                                        line += " || " + caseSwitch.Suffix + " == " + nextCaseValue;
                                                        lines[nextCaseIndex] = "ignore";
                                                        moreCases = true;
                                                    }
                                                    else
                                                    {
                                                        moreCases = false;
                                                    }

                                                }
                                                else
                                                {
                                                    moreCases = false;
                                                }

                                            }
                                            while (moreCases);
                                            line += ")";
                                            // finishLine opens the branch's brace at the switch's
                                            // indent.
                                            reopenBrace = true;
                                            int caseBraceIndex = CodeLineHelper.FindNextStatementLine(lines, lineIndex + 1, true);
                                            // A case body in its own braces has them marked
                                            // ignore, since the reopened brace already supplies
                                            // one.
                                            if (caseBraceIndex > -1 && lines[caseBraceIndex].Trim() == "{")
                                            {
                                                int caseClosingIndex = BlockLineHelper.FindBlockEnd(lines, caseBraceIndex);
                                                if (caseClosingIndex > -1)
                                                {
                                                    lines[caseBraceIndex] = "ignore";
                                                    lines[caseClosingIndex] = "ignore";
                                                }

                                            }

                                        }

                                    }
                                    else
                                    {
                                        // A switch always pushes a SwitchBlock so that its cases
                                        // and breaks can find it.
                                        if (StringFunctions.StartsWithText(line.Trim(), CSharpKeywords.Switch, false, true))
                                        {
                                            state.InBody = true;
                                            ConversionContext switchBlock = new ConversionContext(BlockType.SwitchBlock, StringFunctions.GetLeadingWhitespace(line));
                                            state.ContextStack.Push(switchBlock);
                                            int switchParen = OrdinalStringExtensions.IndexOfChar(line, '(');
                                            string switchExpression = StringFunctions.GetBracketContents(line, switchParen, BracketType.Round);
                                            // A switch counts as a string switch if IsStringVar
                                            // accepts its expression or FindLine finds "case ""
                                            // from the next line on. C++ cannot switch on strings,
                                            // so the header becomes a comment of the
                                            // pre-conversion text and the cases become an if
                                            // chain.
                                            bool isStringSwitch = DataTypeExtension.IsStringVar(switchExpression);
                                            if (isStringSwitch || CodeLineHelper.FindLine(lines, CSharpKeywords.Case + " \"", lineIndex + 1, 2, false, true, out int _))
                                            {
                                                switchBlock.HasHeader = true;
                                                switchBlock.Suffix = switchExpression;
                                                switchBlock.IsNested = true;
                                                ConverterWarningsNotes.AddComment(CodeCommentWarning.SwitchOnString);
                                                // The switch's own '{' is marked ignore and the
                                                // block waits for its closing brace, which closes
                                                // the last branch.
                                                line = CodeLineHelper.CommentOut(ConverterWarningsNotes.OriginalCodeText);
                                                if (BlockLineHelper.FindLineInBlock(lines, "{", lineIndex + 1, true, false, out int switchBraceIndex, "", false))
                                                {
                                                    lines[switchBraceIndex] = "ignore";
                                                    switchBlock.State = HeaderParseState.WaitingForClosingBrace;
                                                }

                                            }

                                            // Runs for every switch, string-based or not, and
                                            // numbers goto case labels through CaseLabelCount.
                                            StatementRewrites.ConvertGotoCase(lines, lineIndex, ref state.CaseLabelCount);
                                            // The commented string switch skips the statement
                                            // rewrites below.
                                            if (switchBlock.HasHeader)
                                            {
                                                goto finishLine;
                                            }

                                        }
                                        else if (line.Trim().Replace(" ", "") == CSharpKeywords.Default + ":")
                                        {
                                            // Only a default inside a string switch is rewritten.
                                            // Any other default is written unchanged.
                                            state.InBody = true;
                                            if (state.ContextStack.Peek().HasHeader)
                                            {
                                                ConversionContext defaultSwitch = state.ContextStack.Peek();
                                                // A default that is the first label (no case yet)
                                                // becomes a plain brace block.
                                                if (defaultSwitch.IsNested)
                                                {
                                                    line = defaultSwitch.Identifier + "{";
                                                    goto finishLine;
                                                }

                                                // Otherwise the previous branch is closed and the
                                                // default becomes else, with a reopened brace.
                                                state.CurrentOutput.Append(StringFunctions.NewLine + defaultSwitch.Identifier + "}");
                                                line = defaultSwitch.Identifier + CSharpKeywords.Else;
                                                reopenBrace = true;
                                            }

                                        }
                                        else if (StringFunctions.StartsWithText(line.Trim(), CSharpKeywords.Lock, false, true))
                                        {
                                            // The lock's '{' is swallowed by ProcessBlockLine for
                                            // non-native targets.
                                            state.InBody = true;
                                            ConversionContext lockBlock = new ConversionContext(BlockType.LockBlock, StringFunctions.GetLeadingWhitespace(line));
                                            // For C++/CLI, ConvertLockBlock's start text is
                                            // written now and its end text is kept in the block's
                                            // Prefix. The lock line itself is not written, and
                                            // pending notes are flushed first so they come before
                                            // the start text.
                                            if (ConversionController.IsCLI)
                                            {
                                                bool lockHasBody = BlockLineHelper.HasOpenCurlyBracket(line, lines, lineIndex);
                                                string lockStart;
                                                string lockEnd;
                                                DeclarationConverter.ConvertLockBlock(line, lockHasBody, out lockStart, out lockEnd);
                                                lockBlock.Prefix = lockEnd;
                                                state.ContextStack.Push(lockBlock);
                                                ConverterWarningsNotes.ConvertCurrentLinesToString(state.CurrentOutput);
                                                if (lockStart.Length > 0)
                                                {
                                                    state.CurrentOutput.Append(lockStart);
                                                }

                                                continue;
                                            }

                                            // Other targets keep the lock line with a
                                            // no-multithreading note.
                                            state.ContextStack.Push(lockBlock);
                                            ConverterWarningsNotes.AddComment(CodeCommentWarning.NoMultithreading);
                                        }
                                        else if (StringFunctions.StartsWithText(line.Trim(), CSharpKeywords.Using, false, true))
                                        {
                                            // The using block's '{' is swallowed in
                                            // ProcessBlockLine, so only the start text and the
                                            // body remain.
                                            state.InBody = true;
                                            bool usingHasBody = BlockLineHelper.HasOpenCurlyBracket(line, lines, lineIndex);
                                            // A using whose resource reads "nullptr" is dropped
                                            // together with its braces; only the body lines stay.
                                            if (line.Trim().Replace(" ", "") == "using(nullptr)")
                                            {
                                                if (usingHasBody)
                                                {
                                                    int usingBraceIndex = CodeLineHelper.FindNextStatementLine(lines, lineIndex + 1, true);
                                                    int usingClosingIndex = BlockLineHelper.FindBlockEnd(lines, usingBraceIndex);
                                                    if (usingClosingIndex > -1)
                                                    {
                                                        lines[usingBraceIndex] = "ignore";
                                                        lines[usingClosingIndex] = "ignore";
                                                    }

                                                }

                                                continue;
                                            }

                                            string usingStart;
                                            string usingEnd;
                                            // ConvertUsingBlock returns start and end texts. The
                                            // start is written now and the end is kept in the
                                            // block's Prefix. The using line itself is not
                                            // written.
                                            DeclarationConverter.ConvertUsingBlock(line, usingHasBody, out usingStart, out usingEnd);
                                            ConversionContext usingBlock = new ConversionContext(BlockType.UsingBlock, StringFunctions.GetLeadingWhitespace(line));
                                            usingBlock.Prefix = usingEnd;
                                            state.ContextStack.Push(usingBlock);
                                            // Pending notes are flushed before the start text so
                                            // they come before it.
                                            ConverterWarningsNotes.ConvertCurrentLinesToString(state.CurrentOutput);
                                            if (usingStart.Length > 0)
                                            {
                                                state.CurrentOutput.Append(usingStart);
                                            }

                                            continue;
                                        }

                                    }

                                    // Indexer calls are rewritten with the innermost type's target
                                    // name, unless that name is empty (the root scope).
                                    if (state.MemberStack.Count > 0)
                                    {
                                        string classQualifier = state.MemberStack.Peek().TargetName;
                                        if (classQualifier.Length > 0)
                                        {
                                            NativeTypeConversion.ConvertIndexerCalls(ref line, classQualifier);
                                        }

                                    }

                                    // Native-only library rewrites. Each one sets the include flag
                                    // for the header its output needs.
                                    if (ConversionController.IsNative)
                                    {
                                        NativeTypeConversion.ConvertConsoleMethods(ref line, ref needsInclude10, ref needsInclude11, isDeclaration, state.CurrentOutput);
                                        NativeTypeConversion.ConvertMathMethods(ref line, ref needsInclude12, ref needsInclude13);
                                        NativeTypeConversion.ConvertNumericPropertyReferences(ref line, ref needsInclude14);
                                        NativeTypeConversion.ConvertThreadSleep(ref line);
                                        NativeTypeConversion.ConvertStringAndCharMethods(ref line, ref needsInclude15);
                                        // In a native operator converted to a member, the implicit
                                        // first operand is replaced by this.
                                        if (state.InOperator && state.ImplicitOperandName.Length > 0)
                                        {
                                            StringFunctions.ReplaceUnqualified(ref line, state.ImplicitOperandName, CSharpKeywords.This, true, false, true);
                                        }

                                        // A method returning a string returns an empty literal
                                        // instead of nullptr: "return nullptr;" becomes "return
                                        // "";".
                                        if (state.MethodReturnsString && line.Trim() == CSharpKeywords.Return + " " + CSharpKeywords.Nullptr + ";")
                                        {
                                            line = StringFunctions.GetLeadingWhitespace(line) + CSharpKeywords.Return + " \"\";";
                                        }

                                    }

                                    // Indexer bodies dereference this.
                                    if (state.CurrentMemberIsIndexer)
                                    {
                                        CppConversionHelper.DereferenceThis(ref line);
                                    }

                                    CppConversionHelper.RenameDisposeCalls(ref line);
                                    // A base Dispose call that CommentOutBaseDispose turns into a
                                    // comment skips all remaining rewrites.
                                    if (CppConversionHelper.CommentOutBaseDispose(ref line))
                                    {
                                        goto finishLine;
                                    }

                                    // "Changed = handler;", where Changed is a class event,
                                    // becomes "Changed += handler;". Only the first '=' is tested,
                                    // and only when the text before it is a plain variable name.
                                    int equalsIndex = OrdinalStringExtensions.IndexOfChar(line, '=');
                                    if (equalsIndex > -1)
                                    {
                                        string assignTarget = line.Substring(0, equalsIndex).Trim();
                                        if (CodeLineHelper.IsVariableName(assignTarget) && SourceDeclarationRegistry.IsClassEvent(assignTarget))
                                        {
                                            line = line.Insert(equalsIndex, "+");
                                        }

                                    }

                                    // Rewrites the argument list of the matched call form. A lone
                                    // argument becomes a pointer to a scope-qualified member
                                    // ("&Scope::M"). It is prefixed with this when static
                                    // (state.MethodIsStatic) is false. With two arguments, the second
                                    // becomes "&…".
                                    if (CSharpConverter.IsAddEventLine(line, state.InInitializeComponent) || CSharpConverter.IsRemoveEventLine(line))
                                    {
                                        // Works on the last ')' of the line and its matching '('.
                                        int closeParen = OrdinalStringExtensions.LastIndexOfOrdinal(line, ")");
                                        if (closeParen > -1)
                                        {
                                            int openParen = StringFunctions.FindOpeningBracket(line, closeParen, BracketType.Round);
                                            if (openParen > -1)
                                            {
                                                // If the argument list starts with new, the
                                                // parentheses of the constructed delegate are used
                                                // instead.
                                                if (OrdinalStringExtensions.StartsWithOrdinal(line.Substring(openParen + 1).TrimStart(), CSharpKeywords.New + " "))
                                                {
                                                    openParen = OrdinalStringExtensions.IndexOfChar(line, '(', openParen + 1);
                                                    closeParen = StringFunctions.FindClosingBracket(line, openParen, BracketType.Round);
                                                }

                                                string arguments = StringFunctions.GetBracketContents(line, openParen, BracketType.Round).Trim();
                                                if (arguments.Length > 0)
                                                {
                                                    string[] argumentParts = StringFunctions.SplitOutsideNesting(arguments, ',');
                                                    string newArguments = "";
                                                    // With CurrentMemberSourceName "Form1" in a
                                                    // non-static method, "OnClick" or "this.OnClick"
                                                    // becomes "this, &Form1::OnClick". An argument with
                                                    // another dot, such as "obj.OnClick", is not
                                                    // qualified.
                                                    if (argumentParts.Length == 1)
                                                    {
                                                        string scopeName = state.CurrentMemberSourceName;
                                                        if (scopeName.Length > 0)
                                                        {
                                                            // Qualification is skipped when the scope name is
                                                            // empty.
                                                            if (OrdinalStringExtensions.StartsWithOrdinal(argumentParts[0].Trim(), CSharpKeywords.This + "."))
                                                            {
                                                                StringFunctions.ReplaceOutsideLiterals(ref argumentParts[0], CSharpKeywords.This + ".", scopeName + "::", false, false, true);
                                                            }
                                                            else if (OrdinalStringExtensions.IndexOfOrdinal(argumentParts[0], ".") == -1)
                                                            {
                                                                argumentParts[0] = scopeName + "::" + argumentParts[0].Trim();
                                                            }

                                                        }

                                                        if (state.MethodIsStatic)
                                                        {
                                                            newArguments = "&" + argumentParts[0].Trim();
                                                        }
                                                        else
                                                        {
                                                            newArguments = CSharpKeywords.This + ", &" + argumentParts[0].Trim();
                                                        }

                                                        StringFunctions.ReplaceRange(ref line, openParen + 1, arguments.Length, newArguments);
                                                    }
                                                    else if (argumentParts.Length == 2)
                                                    {
                                                        string targetScopeName = state.CurrentMemberSourceName;
                                                        if (targetScopeName.Length > 0)
                                                        {
                                                            if (OrdinalStringExtensions.StartsWithOrdinal(argumentParts[1].Trim(), CSharpKeywords.This + "."))
                                                            {
                                                                StringFunctions.ReplaceOutsideLiterals(ref argumentParts[1], CSharpKeywords.This + ".", targetScopeName + "::", false, false, true);
                                                            }
                                                            else if (OrdinalStringExtensions.IndexOfOrdinal(argumentParts[1], ".") == -1)
                                                            {
                                                                argumentParts[1] = targetScopeName + "::" + argumentParts[1].Trim();
                                                            }

                                                        }

                                                        // "(sender, OnClick)" in Form1 becomes "(sender,
                                                        // &Form1::OnClick)". Other argument counts are left
                                                        // alone.
                                                        newArguments = argumentParts[0].Trim() + ", &" + argumentParts[1].Trim();
                                                        StringFunctions.ReplaceRange(ref line, openParen + 1, arguments.Length, newArguments);
                                                    }

                                                }

                                            }

                                        }

                                    }

                                    CSharpConverter.LineIncludesLambdaExpression(line);
                                    StatementConversion.QualifyDialogResult(ref line, state.CurrentMemberTargetName);
                                    CommonUtilities.ConvertInvokeCalls(ref line);
                                }

                                // Runs for every non-block line, declarations included.
                                CppConversionHelper.ParenthesizeNewExpressions(ref line);
                                // Includes are collected from the line after the statement and
                                // declaration rewrites above, so their library names decide which
                                // headers are added.
                                if (!isSubPass)
                                {
                                    IncludeFileManager.CollectIncludes(line, fileName, separateSource, state.CurrentOutput == sourceOutput, addRootScope, declaredTypes);
                                }

                                // Event handler assignments are rewritten with both library type
                                // tables, then by the source registry.
                                if (lineKind == APIDeclarationType.Other)
                                {
                                    LibraryTypeTables.CSharpTypes.ConvertEventHandlerAssignments(ref line, isDeclaration, lines, lineIndex, state.CurrentMemberSourceName);
                                    LibraryTypeTables.VisualBasicTypes.ConvertEventHandlerAssignments(ref line, isDeclaration, lines, lineIndex, state.CurrentMemberSourceName);
                                    SourceDeclarationRegistry.ConvertEventUsages(ref line, lineKind, lines, lineIndex, state.CurrentMemberSourceName);
                                    // A line consumed by the event rewrite writes nothing. If it
                                    // was the single statement of an if just opened, that IfBlock
                                    // is popped too.
                                    if (line == "ignore")
                                    {
                                        if (state.ContextStack.Count > 0 && state.ContextStack.Peek().Owner == BlockType.IfBlock)
                                        {
                                            state.ContextStack.Pop();
                                        }

                                        continue;
                                    }

                                    // Each unqualified "default(T)" whose T is a type parameter
                                    // becomes "T()": "T x = default(T);" becomes "T x = T();". Any
                                    // other type is left. The search restarts after each match
                                    // position, so every occurrence is tried.
                                    int defaultIndex = -1;
                                    while ((defaultIndex = StringFunctions.IndexOfUnqualified(line, "default(", defaultIndex + 1, false, true)) > -1)
                                    {
                                        int defaultOpen = OrdinalStringExtensions.IndexOfChar(line, '(', defaultIndex);
                                        int defaultClose = StringFunctions.FindClosingBracket(line, defaultOpen, BracketType.Round);
                                        if (defaultClose > -1)
                                        {
                                            string defaultType = StringFunctions.GetBracketContents(line, defaultOpen, BracketType.Round).Trim();
                                            if (defaultType.Length > 0)
                                            {
                                                bool replaced = false;
                                                foreach (string knownType in DeclarationScope.CurrentTypeParameters)
                                                {
                                                    if (defaultType == knownType)
                                                    {
                                                        StringFunctions.ReplaceRange(ref line, defaultIndex, 1 + defaultClose - defaultIndex, defaultType + "()");
                                                        replaced = true;
                                                        break;
                                                    }

                                                }

                                                // The current method's type parameters are checked
                                                // only when none of the type's own parameters
                                                // matched.
                                                if (!replaced)
                                                {
                                                    foreach (string genericParameter in genericTypeParameters)
                                                    {
                                                        if (defaultType == genericParameter)
                                                        {
                                                            StringFunctions.ReplaceRange(ref line, defaultIndex, 1 + defaultClose - defaultIndex, defaultType + "()");
                                                            break;
                                                        }

                                                    }

                                                }

                                            }

                                        }

                                    }

                                }

                                // Declarations and statements go through await, generic, is,
                                // typeof and cast conversions, then usage rewrites that need the
                                // casts already parenthesised.
                                if (lineKind == APIDeclarationType.Other || lineKind == APIDeclarationType.FileLevelDeclaration)
                                {
                                    StatementRewrites.CheckForAwait(ref line, lineKind);
                                    DeclarationConverter.ConvertGenericArguments(ref line);
                                    DeclarationConverter.ConvertIsOperator(ref line);
                                    DeclarationConverter.ConvertTypeOf(ref line);
                                    if (StringFunctions.IndexOfUnqualified(line, "stackalloc", 0, false, true) > -1)
                                    {
                                        ConverterWarningsNotes.AddComment(CodeCommentWarning.StackAllocKeyword);
                                    }

                                    DeclarationConverter.ConvertCasts(ref line);
                                    CastParenthesizer.ParenthesizeCasts(ref line);
                                    // Constructor rules have their own pass; the static pass skips them.
                                    MemberReplacements.ReplaceConstructorCalls(ref line);
                                    MemberReplacements.ReplaceStaticUsages(ref line, lines, lineIndex);
                                    // Field usages are rewritten in a fixed order: the class,
                                    // outer class statics, outer classes, then globals. Whenever
                                    // one of these leaves the line empty, nothing is written for
                                    // it.
                                    SourceDeclarationRegistry.ConvertClassFieldUsages(ref line, state.CurrentMemberSourceName, isDeclaration, state.CurrentMethodName, lines, ref insertIndex, state.CurrentOutput);
                                    if (line.Length == 0)
                                    {
                                        continue;
                                    }

                                    SourceDeclarationRegistry.ConvertOuterClassStaticFieldUsages(ref line, state.CurrentMemberSourceName, isDeclaration, state.CurrentMethodName, lines, ref insertIndex, state.CurrentOutput);
                                    if (line.Length == 0)
                                    {
                                        continue;
                                    }

                                    SourceDeclarationRegistry.ConvertOuterClassFieldUsages(ref line, state.CurrentMemberSourceName, isDeclaration, state.CurrentMethodName, lines, ref insertIndex, state.CurrentOutput);
                                    if (line.Length == 0)
                                    {
                                        continue;
                                    }

                                    SourceDeclarationRegistry.ConvertGlobalFieldUsages(ref line, state.CurrentMemberSourceName, isDeclaration, state.CurrentMethodName, lines, ref insertIndex, state.CurrentOutput);
                                    if (line.Length == 0)
                                    {
                                        continue;
                                    }

                                }

                                // Unlike the field rewrites, local-variable usages are also
                                // converted on method header lines.
                                switch (lineKind)
                                {
                                    case APIDeclarationType.Other:
                                    case APIDeclarationType.FileLevelDeclaration:
                                    case APIDeclarationType.MethodHeader:
                                        SourceDeclarationRegistry.ConvertLocalVariableUsages(ref line, ConverterWarningsNotes.OriginalCodeText, state.CurrentMemberSourceName, isDeclaration, state.CurrentMethodName, lines, ref insertIndex, state.CurrentOutput);
                                        if (line.Length == 0)
                                        {
                                            continue;
                                        }

                                        break;
                                }

                                // Native lines also get Marshal.SizeOf, enum member references and
                                // chained property assignments converted. The last of these may
                                // insert lines through insertIndex.
                                if (lineKind == APIDeclarationType.Other || lineKind == APIDeclarationType.FileLevelDeclaration)
                                {
                                    if (ConversionController.IsNative)
                                    {
                                        AssemblyTypeHelper.ConvertMarshalSizeOf(ref line);
                                        SourceDeclarationRegistry.ConvertEnumMemberReferences(ref line);
                                        StatementConversion.SplitChainedPropertyAssignment(ref line, lines, lineIndex, ref insertIndex, isDeclaration);
                                    }

                                    // Global method calls are qualified against the current
                                    // class's target name, which is empty outside any class.
                                    string currentClassQualifier;
                                    if (currentClass != null)
                                    {
                                        currentClassQualifier = currentClass.TargetName;
                                    }
                                    else
                                    {
                                        currentClassQualifier = "";
                                    }

                                    // Method calls are rewritten in the same order as fields:
                                    // class, outer class statics, outer classes, then globals.
                                    SourceDeclarationRegistry.ConvertClassMethodCalls(ref line, state.CurrentMemberSourceName, isDeclaration, state.CurrentMethodName, state.InGetter, lines, ref insertIndex, state.CurrentOutput);
                                    SourceDeclarationRegistry.ConvertOuterClassStaticMethodCalls(ref line, state.CurrentMemberSourceName, isDeclaration, state.CurrentMethodName, state.InGetter, lines, ref insertIndex, state.CurrentOutput);
                                    SourceDeclarationRegistry.ConvertOuterClassMethodCalls(ref line, state.CurrentMemberSourceName, isDeclaration, state.CurrentMethodName, state.InGetter, lines, ref insertIndex, state.CurrentOutput);
                                    SourceDeclarationRegistry.ConvertGlobalMethodCalls(ref line, currentClassQualifier, state.CurrentMemberSourceName, isDeclaration, state.CurrentMethodName, state.InGetter, lines, ref insertIndex, state.CurrentOutput);
                                    StatementRewrites.ConvertCoalesceOperator(ref line, state.CurrentOutput, CSharpSource.IsFrameworkType, lines, lineIndex);
                                    DeclarationConverter.ConvertCollectionInitializers(ref line);
                                    StatementConversion.AddImplicitArrayType(ref line);
                                    // Assembly property accesses are rewritten only for native
                                    // output, when the adjust option is on and declspec properties
                                    // are off.
                                    if (ConverterSettings.AdjustSyntaxOfAssemblyPropertyReferences && ConversionController.IsNative && !ConverterSettings.ConvertDeclspecProperties)
                                    {
                                        LibraryTypeTables.CSharpTypes.ConvertPropertyAccesses(ref line, isDeclaration, state.CurrentMemberSourceName, lines, ref insertIndex, state.CurrentOutput);
                                        LibraryTypeTables.VisualBasicTypes.ConvertPropertyAccesses(ref line, isDeclaration, state.CurrentMemberSourceName, lines, ref insertIndex, state.CurrentOutput);
                                    }

                                }

                                // These run for every line kind, headers included.
                                DeclarationConverter.CheckNamedArguments(line);
                                CppConversionHelper.ConvertStringLiterals(ref line, NativeTypeConversion.ConvertStringMember);
                                CppConversionHelper.ConvertMemberAccessOperators(ref line);
                                // Type-name and new-expression conversion is limited to statements
                                // and fields, because header converters already produced target
                                // type names.
                                if (lineKind == APIDeclarationType.Other || lineKind == APIDeclarationType.FileLevelDeclaration)
                                {
                                    DeclarationConverter.ConvertToCliTypeNames(ref line);
                                    DeclarationConverter.ConvertNewExpressions(ref line, state.InInitializeComponent);
                                }

                                // Include flags are taken from the converted line so that they
                                // reflect the C++ names actually written.
                                if (ConversionController.IsNative)
                                {
                                    SetStandardIncludeFlags(line, ref needsInclude1, ref needsInclude2, ref needsInclude3, ref needsInclude4, ref needsInclude5, ref needsInclude6, ref needsInclude7, ref needsInclude8, ref needsInclude16);
                                }

                                // Base references are rewritten against the current member's
                                // target name.
                                CppConversionHelper.ConvertBaseReferences(ref line, state.CurrentMemberTargetName);
                                if (ConversionController.IsNative)
                                {
                                    NativeTypeConversion.ConvertIndexerCalls(ref line, state.CurrentMemberTargetName);
                                }

                                // Namespace aliases are always expanded. Type aliases are expanded
                                // only when namespaces are kept.
                                cs2cpp_ClassesStructsInterfaces.QualifyWithNamespaceNameReplacement(ref line, namespaceAliases);
                                if (!ConverterSettings.OmitNamespaces)
                                {
                                    cs2cpp_ClassesStructsInterfaces.QualifyWithNamespaceNameReplacement(ref line, typeAliases);
                                }

                                // Inside InitializeComponent, System type names are qualified.
                                if (state.InInitializeComponent)
                                {
                                    CppConversionHelper.QualifySystemTypes(ref line);
                                }

                                // Native-only final rewrites. this becomes the shared this pointer
                                // (treated differently in constructors), and parse, Convert,
                                // ToString and multidimensional array uses are converted.
                                if (ConversionController.IsNative)
                                {
                                    if (lineKind == APIDeclarationType.Other || lineKind == APIDeclarationType.FileLevelDeclaration)
                                    {
                                        FrameworkConversionMethods.ReplaceThisWithSharedThisPointer(ref line, state.InConstructor);
                                        NativeTypeConversion.ConvertParseMethods(ref line);
                                        NativeTypeConversion.ConvertConvertClassMethods(ref line);
                                        NativeTypeConversion.ConvertToStringCalls(ref line);
                                        FrameworkConversionMethods.ConvertMultidimensionalArrays(ref line);
                                    }

                                    // Substring tests on the finished native line set the flags
                                    // for the exception, BOOST_FOREACH and algorithm includes.
                                    if (OrdinalStringExtensions.IndexOfOrdinal(line, "std::exception") > -1)
                                    {
                                        usesStdException = true;
                                    }

                                    if (OrdinalStringExtensions.IndexOfOrdinal(line, "BOOST_FOREACH") > -1)
                                    {
                                        usesBoostForeach = true;
                                    }

                                    if (NativeTypeConversion.UsesAlgorithmHeader(line))
                                    {
                                        needsInclude9 = true;
                                    }

                                }

                                // Namespace stripping comes last, after every rewrite that adds
                                // qualifiers.
                                CppConversionHelper.StripNamespaces(ref line);
                            }

                        }

                    }

                }

            // Every line that is not left through continue ends here, whether it arrives normally
            // or by goto. In order: access label, extension attribute, pending notes, attribute,
            // split-lambda expansion, the line, the ';' for split headers, trailing comment,
            // reopened brace, block closures and deferred lines.
            finishLine:
                if (line.Trim().Length > 1 && !OrdinalStringExtensions.StartsWithOrdinal(line.Trim(), "//"))
                {
                    bool isTypeHeader = lineKind == APIDeclarationType.ClassHeader || lineKind == APIDeclarationType.StructureHeader;
                    CppConversionHelper.WriteAccessLabel(ref line, addRootScope, CSharpConverter.IsDotNetClassDeclaration(lineKind), isTypeHeader, lineKind == APIDeclarationType.DelegateDeclaration && ConversionController.IsNative, state.MemberStack.Count, isSetter || isGetter, state.InExplicitEvent, state.CurrentOutput, ref currentAccess);
                }

                // For C++/CLI, an extension method gets the Extension attribute on the line above.
                if (isExtension && ConversionController.IsCLI)
                {
                    state.CurrentOutput.Append(StringFunctions.NewLine + StringFunctions.GetLeadingWhitespace(line) + "[System::Runtime::CompilerServices::Extension]");
                }

                // Notes raised while converting the line are written above it.
                if (!isSubPass)
                {
                    ConverterWarningsNotes.ConvertCurrentLinesToString(state.CurrentOutput);
                }

                if (hasAttribute)
                {
                    CppConversionHelper.AppendAttribute(state.CurrentOutput, line, attributeText, "");
                }

                // Each marker found in the line is replaced by its parts on separate lines at the
                // stored indent, with middle parts one level deeper. The text after the marker
                // goes on its own line. "x = M;" with parts a, b, c gives "x =", a, b (one level
                // in), c, then ";".
                if (splitParts.Count > 0)
                {
                    foreach (string splitKey in splitParts.Keys)
                    {
                        int keyIndex = OrdinalStringExtensions.IndexOfOrdinal(line, splitKey);
                        if (keyIndex > -1)
                        {
                            string remainder = line.Substring(keyIndex + splitKey.Length);
                            line = line.Substring(0, keyIndex).TrimEnd();
                            for (int partNumber = 0; partNumber < splitParts[splitKey].Length; partNumber++)
                            {
                                // A whitespace-only part is appended without a line break.
                                if (splitParts[splitKey][partNumber].Trim().Length > 0)
                                {
                                    line = line + StringFunctions.NewLine + splitIndents[splitKey];
                                    if (partNumber > 0 && partNumber < splitParts[splitKey].Length - 1)
                                    {
                                        line += CommonUtilities.Indentation;
                                    }

                                }

                                line += splitParts[splitKey][partNumber];
                            }

                            line = line + StringFunctions.NewLine + splitIndents[splitKey] + remainder;
                        }

                    }

                }

                // The first text in a builder gets no leading line break.
                if (state.CurrentOutput.Length == 0)
                {
                    state.CurrentOutput.Append(line);
                }
                else
                {
                    state.CurrentOutput.Append(StringFunctions.NewLine + line);
                }

                // In split mode a method header in the header file ends with ';' and becomes a
                // declaration. Its definition is written to the source after the try block.
                if (separateSource)
                {
                    if (isMethodHeader && !isSubPass)
                    {
                        state.CurrentOutput.Append(";");
                    }

                }

                // The comment cut off earlier is re-attached after the converted line, and after
                // the ';' of a split header.
                if (trailingComment.Length > 0)
                {
                    state.CurrentOutput.Append(" //" + trailingComment);
                    trailingComment = "";
                }

                // Opens the brace for a case or default branch rewritten as if or else.
                if (reopenBrace)
                {
                    if (state.ContextStack.Count > 0)
                    {
                        state.CurrentOutput.Append(StringFunctions.NewLine + state.ContextStack.Peek().Identifier + "{");
                    }

                    reopenBrace = false;
                }

                // Blocks due to close after this line, such as a braceless body's statement or a
                // do-while tail, are closed now.
                if (closeBlocks && state.ContextStack.Count > 0)
                {
                    Queue<OutputLine> pendingClosures = new Queue<OutputLine>();
                    ConversionSupport.CloseBlocks(state.ContextStack, lines, lineIndex, false, pendingClosures, out bool closedClass, out bool closedStruct, out bool _, out bool closedEnum, out bool _, out bool _, out bool _, ref state.InEnum, ref state.InInterface, ref state.InProperty, out returnToMain);
                    while (pendingClosures.Count > 0)
                    {
                        OutputLine pendingClosure = pendingClosures.Dequeue();
                        pendingClosure.AppendTo(state.CurrentOutput);
                        if (pendingClosure.IsHandled)
                        {
                            state.CurrentOutput.Append(StringFunctions.NewLine + pendingClosure.Identifier + "}");
                        }

                    }

                    // Closing a class or struct here resets type state and, with the template
                    // setting, restores splitting.
                    if (closedClass || closedStruct)
                    {
                        ConversionSupport.ResetTypeState();
                        if (ConverterSettings.KeepTemplateClassImplementationWithinHeaderFile)
                        {
                            separateSource = splitFiles;
                        }

                    }
                    else if (closedEnum)
                    {
                        state.EnumName = "";
                        state.EnumMemberNames.Clear();
                    }

                }

                // Deferred lines not yet placed are inserted once only ignored lines remain. The
                // loop then converts them as lines outside any body.
                if (!isSubPass && deferredLines.Count > 0)
                {
                    bool onlyIgnoredLeft;
                    if (lineIndex == lines.Count - 1)
                    {
                        onlyIgnoredLeft = true;
                    }
                    else
                    {
                        onlyIgnoredLeft = true;
                        for (int laterIndex = lineIndex + 1; laterIndex < lines.Count; laterIndex++)
                        {
                            if (lines[laterIndex] != "ignore")
                            {
                                onlyIgnoredLeft = false;
                                break;
                            }

                        }

                    }

                    if (onlyIgnoredLeft)
                    {
                        InsertDeferredLines(line, deferredLines, lines, ref insertIndex);
                        state.InBody = false;
                    }

                }

            }
            catch (Exception error)
            {
                // An exception in any step is logged against the current output and the loop goes
                // on to the next line, so one failing line does not stop the file.
                ConverterWarningsNotes.LogCurrentErrorAndSetTag(state.CurrentOutput, isSubPass, error);
            }

            // Runs even after a failing line. A method header moves output to the source builder;
            // returnToMain moves it back and ends the condition.
            if (separateSource && !isSubPass)
            {
                if (isMethodHeader)
                {
                    WriteMethodDefinitionHeader(ref line, state, ref state.CurrentOutput, sourceOutput, initializerList, dropInitializer, templatePrefix, ref savedScopeText);
                }
                else if (returnToMain)
                {
                    state.CurrentOutput = mainOutput;
                    CppConversionHelper.EndCondition(ref savedScopeText, mainOutput);
                }

            }

        }

        // Ends the diagnostics pass. The matching BeginPass at the top is made only for non-sub
        // passes.
        if (ConversionDiagnostics.Enabled)
        {
            ConversionDiagnostics.EndPass();
        }

        // A top-level pass leaves no class behind for later callers.
        if (!isSubPass)
        {
            currentClass = null;
        }

        string includeText = "";
        string sourcePreamble = "";
        string extraHeaderText = "";
        // Header includes are chosen from the flags gathered here, plus helper classes used in the
        // file. With split files, source includes and forward declarations are also produced.
        if (!isSubPass)
        {
            includeText = IncludeFileManager.GetHeaderIncludes(addRootScope, headerName, needsInclude1, needsInclude2, needsInclude3, needsInclude4, needsInclude5, needsInclude6, needsInclude7, needsInclude8, needsInclude9, needsInclude10, needsInclude11, needsInclude12, needsInclude13, needsInclude14, needsInclude15, usesStdException, usesBoostForeach, needsInclude16, HelperClassRegistry.IsUsedInCurrentFile(HelperClass.StringHelper), HelperClassRegistry.IsUsedInCurrentFile(HelperClass.VectorHelper), separateSource);
            if (separateSource)
            {
                sourcePreamble = IncludeFileManager.GetSourceIncludes(fileName, addRootScope, headerName);
                extraHeaderText = IncludeFileManager.ForwardDeclarations;
            }

        }

        // The source preamble replaces the leading line breaks of the source text.
        if (sourcePreamble.Length > 0)
        {
            sourceText = sourcePreamble + sourceOutput.ToString().TrimStart('\r', '\n');
        }
        else
        {
            sourceText = sourceOutput.ToString();
        }

        // The header text likewise loses its leading line breaks when includes or forward
        // declarations are prepended.
        if (includeText.Length > 0 || extraHeaderText.Length > 0)
        {
            return includeText + extraHeaderText + mainOutput.ToString().TrimStart('\r', '\n');
        }

        return mainOutput.ToString();
    }

    /// <summary>
    /// A second pass over RunMainPass output, header or source text. It rewrites numeric suffixes,
    /// ref and out, verbatim prefixes and target keywords, then applies indentation, spacing and
    /// brace style. needsHelperCode reports whether a complete non-native file references System
    /// types. Lines may be skipped or inserted as in the main pass.
    /// </summary>
    internal static string RunFinalPass(string source, bool isCompleteFile, bool isSourceFile, out bool needsHelperCode, string fileName)
    {
        needsHelperCode = false;
        if (ConversionDiagnostics.Enabled)
        {
            ConversionDiagnostics.BeginPass(fileName, "FinalPass");
        }

        StringBuilder result = new StringBuilder();
        string trailingComment = "";
        string trailingText = "";
        // Set by ProcessPreserveMarkers on one line. The next non-trivial line is then appended
        // without a line break and the flag is cleared.
        bool continuesLine = false;
        List<string> lines = new List<string>();
        lines.AddRange(StringFunctions.SplitLines(source));
        // The native temporary-vector counter restarts for each final pass.
        if (ConversionController.IsNative)
        {
            NativeTypeConversion.ResetTempVectorCount();
        }

        string line = "";
        int lineIndex = -1;
        while (lineIndex < lines.Count - 1)
        {
            lineIndex += 1;
            int insertIndex = lineIndex;
            // Lines marked "ignore", by this pass or left over from the main pass, write nothing.
            if (!(lines[lineIndex] == "ignore"))
            {
                line = lines[lineIndex].TrimEnd('\r');
                if (ConversionDiagnostics.Enabled)
                {
                    ConversionDiagnostics.RecordLine(line);
                }

                // Each line starts with no pending notes, including in a sub-call.
                ConverterWarningsNotes.ResetState();
                bool appendWithoutBreak = false;
                try
                {
                    bool skipConversion = false;
                    if (line.Trim().Length != 0)
                    {
                        // The "//temp_closing_brace" marker becomes a real '}' at the same indent
                        // before any other test.
                        if (line.TrimStart() == "//temp_closing_brace")
                        {
                            line = StringFunctions.GetLeadingWhitespace(line) + "}";
                        }

                        // Only lines longer than one character are checked for preserve markers.
                        // skipConversion passes a marked line through unconverted, and
                        // trailingText keeps text to put after it.
                        if (line.Trim().Length > 1)
                        {
                            if (continuesLine)
                            {
                                appendWithoutBreak = true;
                                continuesLine = false;
                            }

                            BlockLineHelper.ProcessPreserveMarkers(ref line, out trailingText, out skipConversion, out continuesLine);
                            // A comment line for which InsertAfterOpeningBracket returns true is
                            // not written here.
                            if (!skipConversion && OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(), "//") && BlockLineHelper.InsertAfterOpeningBracket(lines, line, lineIndex))
                            {
                                continue;
                            }

                        }

                        if (!skipConversion)
                        {
                            // Only code lines are converted. Comments and directives go straight
                            // to formatting.
                            if (line.Trim().Length > 1 && !OrdinalStringExtensions.StartsWithOrdinal(line.Trim(), "//") && !OrdinalStringExtensions.StartsWithChar(line.Trim(), '#'))
                            {
                                ConverterWarningsNotes.OriginalCodeText = line;
                                CodeLineHelper.SplitComment(ref line, out trailingComment);
                                // A generic line followed by an access label writes the label
                                // first and removes it from the list, so "generic <typename T>"
                                // then "public:" is written as "public:" then the generic line.
                                if (StringFunctions.StartsWithText(line.Trim(), CSharpKeywords.Generic, false, true) && lineIndex + 1 < lines.Count && CppConversionHelper.IsAccessLabel(lines[lineIndex + 1]))
                                {
                                    string nextLine = lines[lineIndex + 1].TrimEnd('\r');
                                    nextLine = StringFunctions.ConvertIndentToTabs(nextLine);
                                    result.Append(StringFunctions.NewLine + nextLine);
                                    lines[lineIndex + 1] = "ignore";
                                }

                                // Literal suffixes are rewritten per C# suffix: M and D to
                                // nothing, L to LL, UL and LU to ULL.
                                CppConversionHelper.FixFloatLiterals(ref line);
                                NumericConverter.ReplaceLetterFloat_D(ref line, "M", "");
                                NumericConverter.ReplaceLetterFloat_D(ref line, "D", "");
                                NumericConverter.ReplaceLetterFloat_D(ref line, "L", "LL");
                                NumericConverter.ReplaceLetterFloat_D(ref line, "UL", "ULL");
                                NumericConverter.ReplaceLetterFloat_D(ref line, "LU", "ULL");
                                // "ref " and "out " are removed outside literals, since C++ gives
                                // by-reference passing through the parameter type. Class
                                // declaration lines are spared because C++/CLI uses "ref class".
                                if (!CSharpConverter.IsClassDeclaration(line))
                                {
                                    StringFunctions.ReplaceOutsideLiterals(ref line, CSharpKeywords.Ref + " ", "", true, false, true);
                                    StringFunctions.ReplaceOutsideLiterals(ref line, CSharpKeywords.Out + " ", "", true, false, true);
                                }

                                CppReservedWords.RemoveVerbatimPrefixes(ref line);
                                // A yield statement only gets a note.
                                if (OrdinalStringExtensions.StartsWithOrdinal(line.Trim(), "yield "))
                                {
                                    ConverterWarningsNotes.AddComment(CodeCommentWarning.YieldKeyword);
                                }

                                // Native keyword, array, interface, modifier and null-comparison
                                // rewrites, then indexer and property declarations.
                                if (ConversionController.IsNative)
                                {
                                    NativeTypeConversion.ConvertMiscellaneousMembers(ref line);
                                    // The native keyword rewrites (generic to template, the finally note, initonly, the
                                    // enumerator placeholders that NativeTypeConversion leaves, Debug::Assert, Exit).
                                    FrameworkConversionMethods.ModifyKeywords(ref line, lines, lineIndex);
                                    FrameworkConversionMethods.ModifyArrayDeclaration(ref line, lines, lineIndex);
                                    FrameworkConversionMethods.ModifyInterfaceKeyword(ref line);
                                    FrameworkConversionMethods.ModifyModifiers(ref line);
                                    FrameworkConversionMethods.ModifyEqualsNullKeywords(ref line);
                                    NativeTypeConversion.ConvertIndexerDeclaration(ref line, lines, lineIndex);
                                    NativeTypeConversion.ConvertPropertyDeclaration(ref line, lines, lineIndex);
                                    // A property or indexer declaration consumed by the converters
                                    // above writes nothing.
                                    if (line == "ignore")
                                    {
                                        continue;
                                    }

                                    FrameworkConversionMethods.ReplacePointerOperatorsAndStaticCasts(ref line);
                                    FrameworkConversionMethods.ReplaceTypesContainingAndBeginningWithUnderscore(ref line);
                                    FrameworkConversionMethods.ModifyTypeCast(ref line);
                                    // When ConvertArrayInitializers opens a block for a braceless
                                    // control-statement body, a '}' at that body's indent is
                                    // inserted after this line.
                                    bool hasBlockIndent = CSharpConverter.IsControlStatementBody(lines, lineIndex, out string blockIndent);
                                    NativeTypeConversion.ConvertArrayInitializers(ref line, result, hasBlockIndent, blockIndent, out bool insertClosingBrace);
                                    if (insertClosingBrace)
                                    {
                                        insertIndex += 1;
                                        lines.Insert(insertIndex, blockIndent + "}");
                                    }

                                }
                                else
                                {
                                    // For other targets every unqualified new becomes gcnew.
                                    StringFunctions.ReplaceUnqualified(ref line, CSharpKeywords.New, CSharpKeywords.Gcnew, true, false, true);
                                    // "gcnew sealed" comes from a new modifier followed by sealed
                                    // on an accessor header, so it is turned back into "new
                                    // sealed".
                                    StringFunctions.ReplaceUnqualified(ref line, CSharpKeywords.Gcnew + " " + CSharpKeywords.Sealed, CSharpKeywords.New + " " + CSharpKeywords.Sealed, true, false, true);
                                    // A trailing new modifier, as on a C++/CLI accessor header
                                    // ending in " new", is restored from gcnew.
                                    if (OrdinalStringExtensions.EndsWithOrdinal(line, CSharpKeywords.Gcnew))
                                    {
                                        line = line.Substring(0, OrdinalStringExtensions.LastIndexOfOrdinal(line, CSharpKeywords.Gcnew)) + CSharpKeywords.New;
                                    }
                                    else if (OrdinalStringExtensions.EndsWithOrdinal(line, CSharpKeywords.Gcnew + ";"))
                                    {
                                        line = line.Substring(0, OrdinalStringExtensions.LastIndexOfOrdinal(line, CSharpKeywords.Gcnew)) + CSharpKeywords.New + ";";
                                    }

                                }

                                // Doubled '^' and '%' collapse to one, and "^ =" and "% =" lose
                                // their space, outside literals, for every target.
                                StringFunctions.ReplaceOutsideLiterals(ref line, "^^", "^", true, false, true);
                                StringFunctions.ReplaceOutsideLiterals(ref line, "^ =", "^=", true, false, true);
                                StringFunctions.ReplaceOutsideLiterals(ref line, "%%", "%", true, false, true);
                                StringFunctions.ReplaceOutsideLiterals(ref line, "% =", "%=", true, false, true);
                                // Set by the first line of a complete non-native file that
                                // references System types. Once set, the check is skipped.
                                if (isCompleteFile && !needsHelperCode && !ConversionController.IsNative && CppConversionHelper.ReferencesSystemTypes(line))
                                {
                                    needsHelperCode = true;
                                }

                                MemberReplacements.RemoveNameManglePostfix(ref line);
                                // SplitBracedList may insert lines after the cursor through
                                // insertIndex.
                                CodeLineHelper.SplitBracedList(ref line, lines, ref insertIndex);
                                // CX output maps .NET names to their Windows Runtime forms last,
                                // after gcnew has been produced.
                                if (ConversionController.IsCX)
                                {
                                    ConvertToWinRtTypes(ref line);
                                }

                                // Pending notes are written above the converted line.
                                ConverterWarningsNotes.ConvertCurrentLinesToString(result);
                            }

                            // Indentation, tabs and spacing apply to every line except preserved
                            // ones, comments and directives included.
                            Formatting.AdjustBlockIndent(ref line, lines, lineIndex, false);
                            BlockLineHelper.RemoveCopyWithoutConversionMarker(ref line);
                            line = StringFunctions.ConvertIndentToTabs(line);
                            Formatting.ApplySpacing(ref line);
                        }

                    }

                    // With braces on single-statement blocks turned off,
                    // RemoveSingleStatementBraces gets the line list and the current index.
                    if (!Formatting.IncludeBracesOnSingleStatementBlocks)
                    {
                        CodeLineHelper.RemoveSingleStatementBraces(line, lines, lineIndex);
                    }

                    // Runs for every line, including blank ones, and may change the trailing
                    // comment.
                    StringReplacements.ApplyPostConversion(ref line, ref trailingComment);
                    // Native output can drop using directives for System namespaces when
                    // RemoveUsingSystemStatements is set.
                    if (ConversionController.IsNative && ConverterSettings.RemoveUsingSystemStatements && NativeTypeConversion.IsSystemUsingDirective(line))
                    {
                        continue;
                    }

                    if (ConverterSettings.PreserveVerbatimStringLiterals)
                    {
                        _g353.ConvertMarkedVerbatimStrings(ref line);
                    }

                    // lineIndex is passed by reference, so the loop resumes from wherever
                    // ApplyBraceStyle leaves the index.
                    Formatting.ApplyBraceStyle(ref line, lines, ref lineIndex, out bool skipLine);
                    if (skipLine)
                    {
                        continue;
                    }

                    // A continuation line, or the first text, is appended without a line break.
                    if (result.Length == 0 || appendWithoutBreak)
                    {
                        result.Append(line);
                    }
                    else
                    {
                        result.Append(StringFunctions.NewLine + line);
                    }

                    // A trailing comment takes precedence. The preserved trailing text is written
                    // only when there is no comment.
                    if (trailingComment.Length > 0)
                    {
                        result.Append(" //" + trailingComment);
                        trailingComment = "";
                    }
                    else if (trailingText.Length > 0)
                    {
                        result.Append(" " + trailingText);
                        trailingText = "";
                    }

                }
                catch
                {
                    // A failing line is logged into the result and the pass continues with the
                    // next line.
                    ConverterWarningsNotes.LogCurrentErrorAndAddToComment(result);
                }

            }

        }

        if (ConversionDiagnostics.Enabled)
        {
            ConversionDiagnostics.EndPass();
        }

        // A partial result (not a complete file) always ends with a line break, so it can be
        // joined to what follows.
        if (!isCompleteFile && !OrdinalStringExtensions.EndsWithOrdinal(result.ToString(), StringFunctions.NewLine))
        {
            result.Append(StringFunctions.NewLine);
        }

        return result.ToString();
    }

    /// <summary>
    /// Maps .NET namespaces and type names to their Windows Runtime and Platform forms for CX
    /// output. The calls run in sequence on the same line, so each one sees the line as the earlier
    /// ones left it.
    /// </summary>
    private static void ConvertToWinRtTypes(ref string line)
    {
        // Only exact using-namespace lines are remapped, keeping their indent: "using namespace
        // System::Collections;" becomes "using namespace Windows::UI::Xaml::Interop;". Any other
        // using line is left to the type replacements below.
        if (OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(), "using namespace "))
        {
            if (line.TrimStart() == "using namespace System;" || line.TrimStart() == "using namespace System::Runtime::InteropServices::WindowsRuntime;")
            {
                line = StringFunctions.GetLeadingWhitespace(line) + "using namespace Windows::Foundation;";
            }
            else if (line.TrimStart() == "using namespace System::Collections::Generic;")
            {
                line = StringFunctions.GetLeadingWhitespace(line) + "using namespace Windows::Foundation::Collections;";
            }
            else if (line.TrimStart() == "using namespace System::Collections::Specialized;" || line.TrimStart() == "using namespace System::Collections;")
            {
                line = StringFunctions.GetLeadingWhitespace(line) + "using namespace Windows::UI::Xaml::Interop;";
            }
            else if (line.TrimStart() == "using namespace System::ComponentModel;")
            {
                line = StringFunctions.GetLeadingWhitespace(line) + "using namespace Windows::UI::Xaml::Data;";
            }

        }

        // gcnew becomes "ref new", the CX allocation form. Every new that the non-native branch of
        // RunFinalPass turned into gcnew is caught here.
        StringFunctions.ReplaceUnqualified(ref line, CSharpKeywords.Gcnew, "ref new", true, false, true);
        // Each entry pairs a System type name, qualified and bare, with its Windows Runtime or
        // Platform counterpart. For example, "System::IDisposable" becomes
        // "Windows::Foundation::IClosable".
        StringFunctions.ReplaceUnqualified(ref line, "System::TimeSpan", "Windows::Foundation::TimeSpan", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::EventHandler", "Windows::Foundation::EventHandler", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::Uri", "Windows::Foundation::Uri", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::Collections::Specialized::INotifyCollectionChanged", "Windows::UI::Xaml::Interop::INotifyCollectionChanged", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::Collections::Specialized::NotifyCollectionChangedEventHandler", "Windows::UI::Xaml::Interop::NotifyCollectionChangedEventHandler", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::Collections::Specialized::NotifyCollectionChangedEventArgs", "Windows::UI::Xaml::Interop::NotifyCollectionChangedEventArgs", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::Collections::Specialized::NotifyCollectionChangedAction", "Windows::UI::Xaml::Interop::NotifyCollectionChangedAction", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::ComponentModel::INotifyPropertyChanged", "Windows::UI::Xaml::Data::INotifyPropertyChanged", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::ComponentModel::PropertyChangedEventHandler", "Windows::UI::Xaml::Data::PropertyChangedEventHandler", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::ComponentModel::PropertyChangedEventArgs", "Windows::UI::Xaml::Data::PropertyChangedEventArgs", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::Runtime::InteropServices::WindowsRuntime::EventRegistrationToken", "Windows::Foundation::EventRegistrationToken", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::AttributeUsageAttribute", "Windows::Foundation::Metadata::AttributeUsageAttribute", true, false, true);
        // The bare attribute names are listed after their qualified forms.
        StringFunctions.ReplaceUnqualified(ref line, "AttributeUsageAttribute", "Windows::Foundation::Metadata::AttributeUsageAttribute", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::AttributeTargets", "Windows::Foundation::Metadata::AttributeTargets", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "AttributeTargets", "Windows::Foundation::Metadata::AttributeTargets", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::Collections::Generic::IList<", "Windows::Foundation::Collections::IVector<", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "IList<", "IVector<", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::Collections::IList", "Windows::UI::Xaml::Interop::IBindableVector", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "IList", "IBindableVector", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::Type", "Windows::UI::Xaml::Interop::TypeName", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "Type", "Windows::UI::Xaml::Interop::TypeName", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::Collections::Generic::IEnumerable<", "Windows::Foundation::Collections::IIterable<", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "IEnumerable<", "IIterable<", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::Collections::IEnumerable", "Windows::UI::Xaml::Interop::IBindableIterable", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "IEnumerable", "IBindableIterable", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::Collections::Generic::IDictionary<", "Windows::Foundation::Collections::IMap<", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "IDictionary<", "IMap<", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::Collections::Generic::IReadOnlyList<", "Windows::Foundation::Collections::IVectorView<", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "IReadOnlyList<", "IVectorView<", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::Collections::Generic::KeyValuePair<", "Windows::Foundation::Collections::IKeyValuePair<", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "KeyValuePair<", "IKeyValuePair<", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::IDisposable", "Windows::Foundation::IClosable", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "IDisposable", "IClosable", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::Exception", "Windows::Foundation::HResult", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "Exception", "HResult", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::DateTimeOffset", "Windows::Foundation::DateTime", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "DateTimeOffset", "DateTime", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::Object", "Platform::Object", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "Object", "Platform::Object", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::String", "Platform::String", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "String", "Platform::String", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "array<", "Platform::Array<", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::Nullable<", "Platform::IBox<", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "Nullable<", "Platform::IBox<", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::Guid", "Platform::Guid", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "Guid", "Platform::Guid", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::IntPtr", "Platform::IntPtr", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "IntPtr", "Platform::IntPtr", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::UIntPtr", "Platform::UIntPtr", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "UIntPtr", "Platform::UIntPtr", true, false, true);
        // Primitive and System numeric names become CX fixed-width names: int becomes int32,
        // double becomes float64, Byte becomes uint8.
        StringFunctions.ReplaceUnqualified(ref line, "Boolean", "bool", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::Boolean", "bool", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "int", "int32", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "Int32", "int32", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::Int32", "int32", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "Char", "char16", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::Char", "char16", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "Byte", "uint8", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::Byte", "uint8", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "SByte", "int8", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::SByte", "int8", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "float", "float32", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "Single", "float32", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::Single", "float32", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "double", "float64", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "Double", "float64", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::Double", "float64", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "short", "int16", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "Int16", "int16", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::Int16", "int16", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "Int64", "int64", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::Int64", "int64", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "UInt16", "uint16", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::UInt16", "uint16", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "UInt32", "uint32", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::UInt32", "uint32", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "UInt64", "uint64", true, false, true);
        StringFunctions.ReplaceUnqualified(ref line, "System::UInt64", "uint64", true, false, true);
    }

    /// <summary>
    /// Runs the full conversion with no file names and no split, and returns only the code string.
    /// </summary>
    internal static string ConvertToHeader(string source)
    {
        string code, sourceText;
        ConvertSource(source, false, "", "", false, out code, out sourceText);
        return code;
    }

    /// <summary>
    /// Converts one whole file. It prepares the text, fills CodeDetails, runs the main pass and
    /// then the final pass over the header code, and, when splitting, over the source text as well.
    /// </summary>
    internal static void ConvertSource(string source, bool unusedFlag, string fileName, string headerName, bool splitFiles, out string code, out string sourceText)
    {
        // Source imports are read before the text is prepared.
        LibraryTypeTables.VisualBasicTypes.ReadSourceImports(true, source, false);
        // DefaultCommentPrefix is assigned "//" both before and after the preparing call, so the
        // later passes see "//" whatever that call sets.
        CSharpSource.DefaultCommentPrefix = "//";
        int preprocessResult;
        string prepared = _g353._g355(source, out preprocessResult, true, false, false, fileName);
        CSharpSource.DefaultCommentPrefix = "//";
        // Empty prepared text gives empty code and source text.
        if (prepared.Length > 0)
        {
            // NonGenericVariableNotOverriden is asked about "#define". Its answer starts the main
            // pass in body mode and stops the "using namespace System" addition below.
            bool hasDefines = CSharpConverter.NonGenericVariableNotOverriden(prepared, "#define");
            // Four lookup passes run in a fixed order, each on a fresh list split from the same
            // prepared text, so a change one pass makes to its list cannot reach the next.
            List<string> preparedLines = new List<string>();
            preparedLines.AddRange(StringFunctions.SplitLines(prepared));
            CodeDetails.AcquireCodeDetailsPass(preparedLines, LookupCategory.TypesIndexersAndAssemblyBaseClassMembers, hasDefines, fileName, headerName);
            preparedLines = new List<string>();
            preparedLines.AddRange(StringFunctions.SplitLines(prepared));
            CodeDetails.AcquireCodeDetailsPass(preparedLines, LookupCategory.BaseClasses, hasDefines, fileName, headerName);
            preparedLines = new List<string>();
            preparedLines.AddRange(StringFunctions.SplitLines(prepared));
            CodeDetails.AcquireCodeDetailsPass(preparedLines, LookupCategory.Members, hasDefines, fileName, headerName);
            preparedLines = new List<string>();
            preparedLines.AddRange(StringFunctions.SplitLines(prepared));
            CodeDetails.AcquireCodeDetailsPass(preparedLines, LookupCategory.UserBaseClassMembers, hasDefines, fileName, headerName);
            // The main pass runs with a root scope as a top-level pass. With splitFiles it also
            // fills sourceText.
            prepared = RunMainPass(prepared, true, false, hasDefines, splitFiles, out sourceText, fileName, headerName);
            bool needsHelperCode;
            // The header code gets its final pass as a complete file.
            string finalCode = RunFinalPass(prepared, true, false, out needsHelperCode, fileName);
            // Leading line breaks and trailing whitespace are trimmed before helper classes are
            // appended.
            code = finalCode.TrimStart(new char[] { '\n', '\r' }).TrimEnd();
            HelperClassRegistry.AppendHelperClasses(ref code);
            // "using namespace System" is added only when no #define was reported and the final
            // pass found System references.
            if (!hasDefines)
            {
                if (needsHelperCode)
                {
                    CppConversionHelper.AddUsingNamespaceSystem(ref code);
                }

            }

            // The source text gets its own final pass, with isSourceFile set and its own
            // needsHelperCode result.
            if (splitFiles)
            {
                string finalSource = RunFinalPass(sourceText, true, true, out needsHelperCode, fileName);
                sourceText = finalSource.TrimStart(new char[] { '\n', '\r' }).TrimEnd();
                if (sourceText.Length > 0 && !hasDefines)
                {
                    if (needsHelperCode)
                    {
                        CppConversionHelper.AddUsingNamespaceSystem(ref sourceText);
                    }

                }

            }

        }
        else
        {
            // Both outputs are empty strings, never null.
            code = "";
            sourceText = "";
        }

    }

    /// <summary>
    /// Called when a method-like block closes. It clears every per-method flag on state, the member
    /// state and the generic parameters, then inserts deferred lines after the closing line, so
    /// they are converted next, outside the method.
    /// </summary>
    private static void ResetMethodState(MainPassState state, string line, List<List<string>> deferredLines, List<string> lines, ref int insertIndex)
    {
        state.InBody = false;
        state.CurrentMethodName = "";
        state.MethodIsStatic = false;
        state.MethodReturnsString = false;
        state.InProperty = false;
        state.InGetter = false;
        // Cleared so the next property's accessors do not inherit this one's explicit access.
        state.CurrentHeader.AccessorHasAccess = false;
        state.InOperator = false;
        state.ImplicitOperandName = "";
        state.InInitializeComponent = false;
        state.InConstructor = false;
        ConversionSupport.ResetMemberState();
        genericTypeParameters.Clear();
        // Inserting after the closing line, with InBody already false, makes the deferred lines
        // convert as member-level code.
        InsertDeferredLines(line, deferredLines, lines, ref insertIndex);
    }

    /// <summary>
    /// Inserts all groups in order after insertIndex, each line prefixed with the given line's
    /// indentation, and advances insertIndex past each one. With insertIndex 10 and groups [a, b]
    /// and [c], the lines land at 11, 12 and 13 and insertIndex ends at 13. The list is then
    /// cleared.
    /// </summary>
    private static void InsertDeferredLines(string line, List<List<string>> deferredLines, List<string> lines, ref int insertIndex)
    {
        if (deferredLines.Count > 0)
        {
            string indent = StringFunctions.GetLeadingWhitespace(line);
            foreach (List<string> group in deferredLines)
            {
                foreach (string deferredLine in group)
                {
                    insertIndex = insertIndex + 1;
                    lines.Insert(insertIndex, indent + deferredLine);
                }

            }

            deferredLines.Clear();
        }

    }

    /// <summary>
    /// Converts a method, constructor, operator or property header, builds the constructor
    /// initializer list and pushes the member's block. It may write a destructor and finalizer to
    /// output first, and may insert a field-initializer call into the constructor body.
    /// </summary>
    private static void ProcessMethodHeader(ref string line, MainPassState state, List<string> lines, int lineIndex, StringBuilder output, out string templatePrefix, out bool isExtension, out bool dropInitializer, bool separateSource, ref bool isMethodHeader, ref string methodIndent, ref string initializerList)
    {
        state.InBody = true;
        // An unqualified static keyword anywhere on the header marks the method static.
        state.MethodIsStatic = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Static, 0, false, true) > -1;
        if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Partial, 0, false, true) > -1)
        {
            ConverterWarningsNotes.AddComment(CodeCommentWarning.PartialMethods);
        }

        // Catch-variable and case-label numbering restarts for each method.
        state.CatchVariableCount = 0;
        state.CaseLabelCount = 0;
        // Guarded by CurrentMemberIsProcessed, so the destructor and finalizer are written before
        // the first method header until that flag is reset.
        if (!state.CurrentMemberIsProcessed)
        {
            state.MarkCurrentMemberProcessed();
            // Only in a named type with CppConversionHelper.HasDisposeBoolMethod set.
            if (CppConversionHelper.HasDisposeBoolMethod && DeclarationScope.GetInnermostTypeName().Length > 0)
            {
                string indent = StringFunctions.GetLeadingWhitespace(line);
                // Without a Dispose method, "~Type()" is written under public:, calling
                // this->Dispose(true) through DisposeMethodName.
                if (!CppConversionHelper.HasDisposeMethod)
                {
                    string[] destructorParts = { StringFunctions.NewLine, indent, CSharpKeywords.Public, ":", StringFunctions.NewLine, indent, "~", DeclarationScope.GetInnermostTypeName(), "()", StringFunctions.NewLine, indent, "{", StringFunctions.NewLine, indent, CommonUtilities.Indentation, CSharpKeywords.This, "->", CppConversionHelper.DisposeMethodName, "(true);", StringFunctions.NewLine, indent, "}", StringFunctions.NewLine };
                    output.Append(string.Concat(destructorParts));
                }

                if (!CppConversionHelper.HasDestructor)
                {
                    // Without a destructor, C++/CLI gets a "!Type()" finalizer under "private
                    // protected:" that calls dispose with false.
                    if (ConversionController.IsCLI)
                    {
                        string[] finalizerParts = { StringFunctions.NewLine, indent, CSharpKeywords.Private, " ", CSharpKeywords.Protected, ":", StringFunctions.NewLine, indent, "!", DeclarationScope.GetInnermostTypeName(), "()", StringFunctions.NewLine, indent, "{", StringFunctions.NewLine, indent, CommonUtilities.Indentation, CSharpKeywords.This, "->", CppConversionHelper.DisposeMethodName, "(false);", StringFunctions.NewLine, indent, "}", StringFunctions.NewLine };
                        output.Append(string.Concat(finalizerParts));
                    }
                    else
                    {
                        // Other targets get a note and a private "void Finalize()" that calls
                        // dispose with false.
                        ConverterWarningsNotes.AddCommentToExisting(output, CodeCommentWarning.Finalizer);
                        string[] finalizeParts = { StringFunctions.NewLine, indent, CSharpKeywords.Private, ":", StringFunctions.NewLine, indent, CSharpKeywords.Void, " Finalize()", StringFunctions.NewLine, indent, "{", StringFunctions.NewLine, indent, CommonUtilities.Indentation, CSharpKeywords.This, "->", CppConversionHelper.DisposeMethodName, "(false);", StringFunctions.NewLine, indent, "}", StringFunctions.NewLine };
                        output.Append(string.Concat(finalizeParts));
                    }

                }

            }

        }

        // "this(" or "this (" unqualified on the header means the constructor chains to another
        // one. With PreserveChainedConstructors on, field initializers are then left off.
        bool callsThisConstructor = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.This + "(", 0, false, true) > -1 || StringFunctions.IndexOfUnqualified(line, CSharpKeywords.This + " (", 0, false, true) > -1;
        // Fills CurrentHeader, the implicit operand name and the string-return flag on state, and
        // may collect method type parameters into genericTypeParameters.
        DeclarationConverter.ConvertMethodHeader(ref line, lines, lineIndex, out BlockType blockKind, state.CurrentMemberSourceName, false, false, false, state.CurrentMemberTargetName, output, out state.CurrentHeader, true, genericTypeParameters, state.CurrentMemberParameters, out templatePrefix, out isExtension, false, out dropInitializer, out state.ImplicitOperandName, state.MethodIsStatic, state.CurrentMemberIsStatic, out state.MethodReturnsString, out bool hasConstructorChain, out string baseInitializer);
        // A base initializer from the header opens the initializer list.
        if (baseInitializer.Length > 0)
        {
            initializerList = " : " + baseInitializer;
        }

        string memberInitializer = "";
        // The member name is read from the converted header.
        state.CurrentMethodName = CSharpConverter.GetAccessedMemberName(line, CodeLineHelper.RemoveTypeArguments);
        // A header whose name equals the type's source name is a constructor, such as "Widget(int
        // n)" in class Widget.
        state.InConstructor = state.CurrentMethodName == state.CurrentMemberSourceName;
        if (state.InConstructor)
        {
            if (!state.MethodIsStatic)
            {
                // A non-chained instance constructor in a type with field initializers gets a call
                // to the instance-field initializer method inserted before its first body line, at
                // that line's indent. The inserted line is converted like any other.
                if (!hasConstructorChain && CppConversionHelper.FieldInitializersExist)
                {
                    int openBraceIndex = CodeLineHelper.FindNextCodeLine(lines, lineIndex + 1);
                    if (lines[openBraceIndex].Trim() == "{")
                    {
                        int firstBodyIndex = CodeLineHelper.FindNextCodeLine(lines, openBraceIndex + 1);
                        string bodyIndent;
                        // With an empty body, the next code line is '}', so the call takes that
                        // brace's indent plus one level.
                        if (lines[firstBodyIndex].Trim() == "}")
                        {
                            bodyIndent = StringFunctions.GetLeadingWhitespace(lines[firstBodyIndex]) + CommonUtilities.Indentation;
                        }
                        else
                        {
                            bodyIndent = StringFunctions.GetLeadingWhitespace(lines[firstBodyIndex]);
                        }

                        lines.Insert(firstBodyIndex, bodyIndent + CommonUtilities.InitializeInstanceFieldsMethodName + "();");
                    }

                }

                // Field assignments become part of the initializer list, added after any base and
                // body initializers.
                if (CppConversionHelper.FieldAssignmentsExist)
                {
                    memberInitializer = CppConversionHelper.FieldInitializerList;
                }

            }

            // For native instance constructors, BuildMemberInitializerList turns assignments
            // between the header and the block end into initializers.
            if (currentClass != null && !state.MethodIsStatic && ConversionController.IsNative)
            {
                int closingIndex = BlockLineHelper.FindBlockEnd(lines, lineIndex);
                if (closingIndex > -1)
                {
                    CppConversionHelper.BuildMemberInitializerList(ref line, lines, lineIndex + 1, closingIndex, out string fieldInitializers);
                    // Order of the list: the base initializer, then body initializers, then field
                    // assignments. Base "Base(x)", body "a(1)" and fields "b(2)" give " : Base(x),
                    // a(1), b(2)".
                    if (fieldInitializers.Length > 0 && (!callsThisConstructor || !ConverterSettings.PreserveChainedConstructors))
                    {
                        if (initializerList.Length > 0)
                        {
                            initializerList = initializerList + ", " + fieldInitializers;
                        }
                        else
                        {
                            initializerList = " : " + fieldInitializers;
                        }

                    }

                }

            }

        }
        else if (state.CurrentMethodName == "InitializeComponent")
        {
            // Marks InitializeComponent so that its statements get System types qualified and
            // event lines matched in that context.
            state.InInitializeComponent = true;
        }

        // Native operators lose static. Through ImplicitOperandName, their first operand is
        // written as this.
        if (blockKind == BlockType.OperatorBlock)
        {
            state.InOperator = true;
            if (ConversionController.IsNative)
            {
                StringFunctions.ReplaceUnqualified(ref line, CSharpKeywords.Static + " ", "", false, false, true);
            }

        }

        // Properties are not method headers. Their get and set lines set isMethodHeader in
        // ProcessBlockLine instead.
        if (blockKind != BlockType.PropertyBlock)
        {
            isMethodHeader = true;
            methodIndent = StringFunctions.GetLeadingWhitespace(line);
        }

        if (blockKind == BlockType.PropertyBlock)
        {
            state.InProperty = true;
        }

        // Field assignments are appended after whatever the list already holds.
        if (memberInitializer.Length > 0)
        {
            if (!callsThisConstructor || !ConverterSettings.PreserveChainedConstructors)
            {
                if (initializerList.Length > 0)
                {
                    initializerList = initializerList + ", " + memberInitializer;
                }
                else
                {
                    initializerList = " : " + memberInitializer;
                }

            }

        }

        // Without split files the initializer list goes on the header line. With them,
        // WriteMethodDefinitionHeader appends it to the definition.
        if (initializerList.Length > 0 && !separateSource)
        {
            line = line + initializerList;
        }

        // The block is pushed with the header's indent, which its closing and braceless-brace
        // output use.
        state.ContextStack.Push(new ConversionContext(blockKind, StringFunctions.GetLeadingWhitespace(line)));
        // For non-constructors, the name's position is found in the pre-conversion text and passed
        // with currentClass.Items to ReplaceMatchingKeys.
        if (!state.InConstructor)
        {
            CSharpConverter.GetMethodCallFormatInfo(ConverterWarningsNotes.OriginalCodeText, CSharpConverter.IsIndexerDeclaration(ConverterWarningsNotes.OriginalCodeText), out int nameStart, out int nameEnd);
            TypeReplacementDictionary.ReplaceMatchingKeys(ref line, ref state.CurrentMethodName, nameStart, currentClass.Items);
        }

    }

    /// <summary>
    /// Native output replaces an auto-property with a backing field and explicit accessors inserted
    /// after the cursor, and sets expanded so the caller drops this line. Other targets keep a
    /// declaration ending in ';'.
    /// </summary>
    private static void ProcessAutoProperty(ref string line, MainPassState state, StringBuilder output, List<string> lines, int lineIndex, ref int insertIndex, ref string templatePrefix, ref bool dropInitializer, out bool expanded)
    {
        expanded = false;
        if (ConversionController.IsNative)
        {
            int braceIndex = OrdinalStringExtensions.IndexOfOrdinal(line, "{");
            string accessors = line.Substring(braceIndex);
            string declaration = line.Substring(0, braceIndex).TrimEnd();
            bool hasGet = accessors.Contains("get;");
            bool hasSet = accessors.Contains("set;");
            string propertyName = StringFunctions.LastQualifiedIdentifier(declaration);
            // The backing field is named "private" plus the property name: Count becomes
            // privateCount. It keeps static when the property is static.
            string fieldName = "private" + propertyName;
            string propertyType = CSharpConverter.GetDeclaredTypeName(declaration);
            bool isStatic = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Static, 0, false, true) > -1;
            string indent = StringFunctions.GetLeadingWhitespace(line);
            // With insertIndex 10, "int Count { get; set; }" inserts at 11 to 22: the field, the
            // declaration, '{', the get lines (get, '{', "return privateCount;", '}'), the set
            // lines ending in "privateCount = value;", and '}'.
            insertIndex = insertIndex + 1;
            string[] fieldParts = { indent, "private ", isStatic ? CSharpKeywords.Static + " " : "", propertyType, " ", fieldName, ";" };
            lines.Insert(insertIndex, string.Concat(fieldParts));
            insertIndex = insertIndex + 1;
            lines.Insert(insertIndex, declaration);
            insertIndex = insertIndex + 1;
            lines.Insert(insertIndex, indent + "{");
            if (hasGet)
            {
                insertIndex = insertIndex + 1;
                lines.Insert(insertIndex, indent + CommonUtilities.Indentation + "get");
                insertIndex = insertIndex + 1;
                lines.Insert(insertIndex, indent + CommonUtilities.Indentation + "{");
                insertIndex = insertIndex + 1;
                string[] getterParts = { indent, CommonUtilities.Indentation, CommonUtilities.Indentation, "return ", fieldName, ";" };
                lines.Insert(insertIndex, string.Concat(getterParts));
                insertIndex = insertIndex + 1;
                lines.Insert(insertIndex, indent + CommonUtilities.Indentation + "}");
            }

            if (hasSet)
            {
                insertIndex = insertIndex + 1;
                lines.Insert(insertIndex, indent + CommonUtilities.Indentation + "set");
                insertIndex = insertIndex + 1;
                lines.Insert(insertIndex, indent + CommonUtilities.Indentation + "{");
                insertIndex = insertIndex + 1;
                string[] setterParts = { indent, CommonUtilities.Indentation, CommonUtilities.Indentation, fieldName, " = value;" };
                lines.Insert(insertIndex, string.Concat(setterParts));
                insertIndex = insertIndex + 1;
                lines.Insert(insertIndex, indent + CommonUtilities.Indentation + "}");
            }

            insertIndex = insertIndex + 1;
            lines.Insert(insertIndex, indent + "}");
            expanded = true;
            return;
        }

        // Other targets convert the text as a property header.
        DeclarationConverter.ConvertMethodHeader(ref line, lines, lineIndex, out BlockType _, state.CurrentMemberSourceName, false, true, false, state.CurrentMemberTargetName, output, out state.CurrentHeader, false, new List<string>(), state.CurrentMemberParameters, out templatePrefix, out bool _, false, out dropInitializer, out state.ImplicitOperandName, StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Static, 0, false, true) > -1, state.CurrentMemberIsStatic, out bool _, out bool _, out string _);
        int openBrace = OrdinalStringExtensions.IndexOfOrdinal(line, "{");
        // Everything from the first '{' on is replaced by ';', so "int Count { get; set; }" ends
        // as a plain declaration.
        line = line.Substring(0, openBrace).TrimEnd() + ";";

    }

    /// <summary>
    /// Builds the "A&lt;T&gt;::B::" qualifier for an out-of-class definition from the class stack.
    /// Unnamed entries (the root scope) are skipped. With no named class, the default scope name
    /// from CppConversionHelper.MissingClassName is used.
    /// </summary>
    private static string GetClassQualifier(MainPassState state)
    {
        // The stack is copied with its top at index 0 and walked from the bottom, giving outermost
        // first. Stack Inner, Outer, root gives "Outer::Inner::".
        string qualifier = "";
        if (state.MemberStack != null && state.MemberStack.Count > 0)
        {
            ConvertedMember[] classes = new ConvertedMember[state.MemberStack.Count];
            state.MemberStack.CopyTo(classes, 0);
            // Unnamed entries, such as the root scope, add nothing.
            for (int index = classes.Length - 1; index > -1; index--)
            {
                if (classes[index].SourceName.Length > 0)
                {
                    qualifier += classes[index].SourceName;
                    if (classes[index].ReturnType.Length > 0)
                    {
                        int openAngle = OrdinalStringExtensions.IndexOfOrdinal(classes[index].ReturnType, "<");
                        if (openAngle > -1)
                        {
                            int closeAngle = StringFunctions.FindGenericClose(classes[index].ReturnType, openAngle);
                            if (closeAngle > -1)
                            {
                                // The angle-bracket part of ReturnType, without "typename ", is
                                // added. "template <typename K, typename V>" gives "<K, V>", so
                                // the qualifier reads "Map<K, V>::".
                                string templateArguments = classes[index].ReturnType.Substring(openAngle, 1 + closeAngle - openAngle);
                                StringFunctions.ReplaceUnqualified(ref templateArguments, CSharpKeywords.Typename + " ", "", true, false, true);
                                qualifier += templateArguments;
                            }

                        }

                    }

                    qualifier += "::";
                }

            }

        }

        if (qualifier.Length == 0)
        {
            // With no named class, the default scope name is used, so a definition is always
            // qualified.
            return CppConversionHelper.MissingClassName + "::";
        }

        return qualifier;
    }

    /// <summary>
    /// Switches output to sourceOutput and writes the out-of-class definition header there.
    /// Destructors and finalizers get the qualifier prefixed, operators get "operator" qualified,
    /// and other members get their name qualified. Accessors fall under the property name, or
    /// default for an indexer, and event accessors under the event name.
    /// </summary>
    private static void WriteMethodDefinitionHeader(ref string line, MainPassState state, ref StringBuilder output, StringBuilder sourceOutput, string initializerList, bool dropInitializer, string templatePrefix, ref string savedScopeText)
    {
        // Output is redirected through the ref parameter, so the body lines that follow go to the
        // source file.
        output = sourceOutput;
        line = line.TrimStart();
        // static is read before the modifiers are removed. Only a non-native static constructor
        // gets it back.
        bool isStatic = OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(), "static ");
        CppConversionHelper.RemoveDefinitionModifiers(ref line);
        string qualifier = GetClassQualifier(state);
        // Destructor (~) and finalizer (!) names start the line, so the qualifier is simply
        // prefixed: "~Widget()" becomes "Widget::~Widget()".
        if (OrdinalStringExtensions.StartsWithChar(line, '!') || OrdinalStringExtensions.StartsWithChar(line, '~'))
        {
            line = qualifier + line;
        }
        else if (state.ContextStack.Count > 0 && state.ContextStack.Peek().Owner == BlockType.OperatorBlock)
        {
            // An operator definition qualifies the operator keyword: "Widget::operator +".
            StringFunctions.ReplaceUnqualified(ref line, CSharpKeywords.Operator, qualifier + CSharpKeywords.Operator, false, false, true);
        }
        else
        {
            // A constructor keeps its name. Other members have user types in their return type
            // qualified.
            bool isConstructor = OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(), DeclarationScope.GetInnermostTypeName() + "(");
            if (isConstructor)
            {
                if (isStatic && !ConversionController.IsNative)
                {
                    line = "static " + line;
                }

            }
            else
            {
                CppConversionHelper.QualifyUserTypeDeclaration(ref line);
            }

            // In class Shape with property Area, "double get()" becomes "double
            // Shape::Area::get()". An indexer uses "Shape::default::".
            if (state.InProperty)
            {
                if (state.CurrentHeader.IndexerParameters.Length > 0)
                {
                    qualifier = qualifier + CSharpKeywords.Default + "::";
                }
                else
                {
                    qualifier = qualifier + state.CurrentHeader.Name + "::";
                }

            }
            else if (state.InExplicitEvent)
            {
                // Event accessors are qualified by the event name: "Widget::Changed::add(…)".
                qualifier = qualifier + state.EventName + "::";
            }

            int parenIndex = OrdinalStringExtensions.IndexOfChar(line, '(');
            if (parenIndex > -1)
            {
                // The last identifier before '(' is the member name, and its first unqualified
                // "Name(" occurrence is qualified.
                string methodName = StringFunctions.LastQualifiedIdentifier(line.Substring(0, parenIndex));
                StringFunctions.ReplaceUnqualified(ref line, methodName + "(", qualifier + methodName + "(", false, false, true);
                if (initializerList.Length > 0)
                {
                    CppConversionHelper.ConvertMemberAccessOperators(ref initializerList);
                    line = line + initializerList;
                }

                // For an explicit interface implementation, or when dropInitializer is set,
                // everything from the last '=' is cut, so "… sealed = IFoo::get" loses " =
                // IFoo::get".
                if (dropInitializer || state.CurrentHeader.ExplicitInterface.Length > 0 || state.EventExplicitInterface.Length > 0)
                {
                    int equalsIndex = OrdinalStringExtensions.LastIndexOfOrdinal(line, "=");
                    if (equalsIndex > -1)
                    {
                        line = line.Substring(0, equalsIndex).TrimEnd();
                    }

                }

            }

        }

        // Before the header come a line break, the condition switch, the class template line, the
        // method's template prefix and pending notes, in that order.
        sourceOutput.Append(StringFunctions.NewLine);
        CppConversionHelper.SwitchCondition(ref savedScopeText, sourceOutput);
        if (currentClass != null && currentClass.ReturnType.Length > 0)
        {
            sourceOutput.Append(StringFunctions.NewLine + currentClass.ReturnType);
        }

        if (templatePrefix.Length > 0)
        {
            sourceOutput.Append(StringFunctions.NewLine + templatePrefix);
        }

        ConverterWarningsNotes.ConvertCurrentLinesToString(sourceOutput);
        // Inside a namespace the header is indented to the namespace depth (see
        // GetNamespaceIndent).
        if (DeclarationScope.NamespaceDepth > 0)
        {
            sourceOutput.Append(StringFunctions.NewLine + GetNamespaceIndent(state) + line);
        }
        else
        {
            sourceOutput.Append(StringFunctions.NewLine + line);
        }

    }

    /// <summary>
    /// No indent with OmitNamespaces. Otherwise there is one level per namespace depth plus the
    /// extra levels from dotted names, so depth 1 inside "namespace A.B" gives two levels.
    /// </summary>
    private static string GetNamespaceIndent(MainPassState state)
    {
        if (ConverterSettings.OmitNamespaces)
        {
            return "";
        }

        return StringFunctions.GetIndent(DeclarationScope.NamespaceDepth + state.ExtraNamespaceDepth);
    }

    /// <summary>
    /// Handles braces and single-keyword lines, updating the block stack, the method and property
    /// state, and, on close, the type and namespace stacks. isBlockLine false sends the line back
    /// for declaration or statement conversion. skipLine true means the line was written here or
    /// needs no output.
    /// </summary>
    private static void ProcessBlockLine(ref string line, MainPassState state, out bool isBlockLine, out bool skipLine, bool isSubPass, ref StringBuilder output, StringBuilder mainOutput, StringBuilder sourceOutput, List<string> lines, int lineIndex, ref int insertIndex, List<List<string>> deferredLines, ref string trailingComment, ref bool closeBlocks, ref bool separateSource, bool splitFiles, ref bool isGetter, ref bool isSetter, ref bool isMethodHeader, ref string methodIndent, ref bool returnToMain, ref string currentAccess, ref string savedScopeText)
    {
        skipLine = false;
        bool endsStatement;
        bool isAddAccessor = false;
        bool isRemoveAccessor = false;
        bool isTry = false;
        bool isCatchAll = false;
        bool isFinally = false;
        bool isElse = false;
        bool isDo = false;
        bool isChecked = false;
        bool isUnchecked = false;
        bool isUnsafe = false;
        bool isOpenBrace = false;
        bool isCloseBrace = false;
        bool isBreak = false;
        string enumLine;
        // Inside an enum only '{' and '}' count as block lines; a trailing ';' or space is ignored
        // for the test.
        if (state.InEnum)
        {
            enumLine = line.TrimEnd(';', ' ').Trim();
            endsStatement = false;
            if (enumLine == "{")
            {
                isOpenBrace = true;
                isBlockLine = true;
            }
            else if (enumLine == "}")
            {
                isCloseBrace = true;
                isBlockLine = true;
            }
            else
            {
                isBlockLine = false;
            }

        }
        else
        {
            // Sets one flag for the recognised keyword, and endsStatement when the line finishes a
            // statement.
            DeclarationConverter.ClassifyKeywordLine(line, out isBlockLine, out endsStatement, ref isTry, ref isCatchAll, ref isFinally, ref isGetter, ref isSetter, ref isElse, ref isDo, ref isChecked, ref isUnchecked, ref isUnsafe, ref isOpenBrace, ref isCloseBrace, ref isBreak, ref isAddAccessor, ref isRemoveAccessor);
        }

        if (isBlockLine)
        {
            line = line.TrimEnd();
            // Accessor lines have their access modifiers converted in place.
            if (isGetter || isSetter)
            {
                DeclarationConverter.ConvertAccessModifiers(ref line, false, false, false);
            }

            // Accessors count as method headers, so in split mode their bodies go to the source
            // file.
            if (isGetter || isSetter || isAddAccessor || isRemoveAccessor)
            {
                isMethodHeader = true;
                methodIndent = StringFunctions.GetLeadingWhitespace(line);
            }

            // The '{' is matched to the block on top of the stack; with an empty stack, an
            // UnknownBlock is assumed.
            if (isOpenBrace)
            {
                ConversionContext topBlock;
                if (state.ContextStack.Count > 0)
                {
                    topBlock = state.ContextStack.Peek();
                }
                else
                {
                    topBlock = new ConversionContext(BlockType.UnknownBlock, "");
                }

                // With OmitNamespaces, a namespace's '{' is dropped.
                if (ConverterSettings.OmitNamespaces && state.ContextStack.Count > 0 && topBlock.Owner == BlockType.NamespaceBlock)
                {
                    topBlock.State = HeaderParseState.WaitingForClosingBrace;
                    skipLine = true;
                    return;
                }

                if (state.ContextStack.Count > 0)
                {
                    // Unsafe, fixed, checked and unchecked headers were commented out, so their
                    // '{' is dropped too and the body stays nested.
                    if (topBlock.Owner == BlockType.UnsafeBlock || topBlock.Owner == BlockType.FixedBlock || topBlock.Owner == BlockType.CheckedBlock || topBlock.Owner == BlockType.UncheckedBlock)
                    {
                        topBlock.State = HeaderParseState.WaitingForClosingBrace;
                        skipLine = true;
                        return;
                    }

                }

                if (state.ContextStack.Count > 0)
                {
                    // A using block, or a non-native lock, has its '{' dropped because its start
                    // text was already written.
                    if (topBlock.Owner == BlockType.UsingBlock || topBlock.Owner == BlockType.LockBlock && !ConversionController.IsNative)
                    {
                        topBlock.State = HeaderParseState.WaitingForClosingBrace;
                        skipLine = true;
                        return;
                    }

                }

                // A '{' for a block that already has one, or with nothing open, pushes an
                // UnknownBlock, so nested scopes still match their '}'.
                if (state.ContextStack.Count == 0 || topBlock.State != HeaderParseState.Nothing)
                {
                    state.ContextStack.Push(new ConversionContext(BlockType.UnknownBlock, HeaderParseState.WaitingForClosingBrace, StringFunctions.GetLeadingWhitespace(line)));
                    return;
                }

                if (topBlock.State == HeaderParseState.Nothing)
                {
                    // The header's own brace. The block now waits for '}'.
                    topBlock.State = HeaderParseState.WaitingForClosingBrace;
                    // For a class or struct, MoveNestedTypesToClassStart gets the line list at the
                    // brace.
                    if (topBlock.Owner == BlockType.ClassBlock || topBlock.Owner == BlockType.StructBlock)
                    {
                        CppConversionHelper.MoveNestedTypesToClassStart(lines, lineIndex);
                        return;
                    }

                }

            }
            else if (isCloseBrace)
            {
                if (state.ContextStack.Count > 0)
                {
                    if (lineIndex + 1 < lines.Count)
                    {
                        // A '}' followed by a line starting with ')' or '(' is joined with it, and
                        // that line is ignored: '}' then ");" becomes "});".
                        if (OrdinalStringExtensions.StartsWithChar(lines[lineIndex + 1].TrimStart(), ')') || OrdinalStringExtensions.StartsWithChar(lines[lineIndex + 1].TrimStart(), '('))
                        {
                            line = line + lines[lineIndex + 1].TrimStart();
                            lines[lineIndex + 1] = "ignore";
                        }

                    }

                    // Leaving the outermost FieldLambdaBlock, counted over the whole stack, ends
                    // field-lambda mode and the body.
                    if (state.InFieldLambda && state.ContextStack.Peek().Owner == BlockType.FieldLambdaBlock)
                    {
                        int lambdaBlockCount = 0;
                        foreach (ConversionContext block in state.ContextStack)
                        {
                            if (block.Owner == BlockType.FieldLambdaBlock)
                            {
                                lambdaBlockCount = lambdaBlockCount + 1;
                            }

                        }

                        if (lambdaBlockCount == 1)
                        {
                            state.InFieldLambda = false;
                            state.InBody = false;
                        }

                    }

                    // A do block's '}' is written as is; the block closes at its while tail.
                    if (state.ContextStack.Peek().Owner == BlockType.DoWhileBlock)
                    {
                        return;
                    }

                    Queue<OutputLine> closedBlocks = new Queue<OutputLine>();
                    // Pops the closed block, and any braceless parents that end with it, into
                    // closedBlocks, and reports which kinds closed.
                    ConversionSupport.CloseBlocks(state.ContextStack, lines, lineIndex, true, closedBlocks, out bool classClosed, out bool structClosed, out bool methodClosed, out bool enumClosed, out bool interfaceClosed, out bool namespaceClosed, out bool isExplicitEvent, ref state.InEnum, ref state.InInterface, ref state.InProperty, out returnToMain);
                    // Per-method state is cleared, and deferred lines are inserted after this '}'.
                    if (methodClosed)
                    {
                        ResetMethodState(state, line, deferredLines, lines, ref insertIndex);
                        if (isExplicitEvent)
                        {
                            state.ClearExplicitEventState();
                        }

                    }
                    else if (classClosed || structClosed || enumClosed || interfaceClosed)
                    {
                        // C++ type definitions end with ';', so "}" becomes "};".
                        line = line + ";";
                        if (enumClosed)
                        {
                            state.EnumName = "";
                            state.EnumMemberNames.Clear();
                        }

                    }

                    if (classClosed)
                    {
                        // Written once per class before its '}', with the class qualifier in split
                        // mode.
                        if (!CppConversionHelper.InitializerMethodWritten)
                        {
                            CppConversionHelper.WriteInitializerMethod(line, mainOutput, sourceOutput, separateSource, separateSource ? GetClassQualifier(state) : "", GetNamespaceIndent(state));
                        }

                        // Native smart-pointer output gets the shared-from-this helper method,
                        // with the class's namespace-free name.
                        if (ConversionController.IsNative && ConverterSettings.UseNativeSmartPtr && currentClass != null && currentClass.TargetName.Length > 0)
                        {
                            string classQualifier = currentClass.TargetName;
                            CppConversionHelper.StripNamespaces(ref classQualifier);
                            FrameworkConversionMethods.AddProtectedSharedFromThisMethod(StringFunctions.GetLeadingWhitespace(line), output, currentClass.SourceName, classQualifier);
                        }

                        // A default constructor is generated once if a required call or
                        // initializer was never placed by an explicit constructor. SourceDeclarationRegistry.HasInstanceConstructor
                        // prevents a second one.
                        if (currentClass != null && !SourceDeclarationRegistry.HasInstanceConstructor)
                        {
                            // Written before the '}', which closedBlocks emits below. The shape is
                            // "public:", "Foo()" with " : " and the field list when assignments
                            // exist, '{', the initializer-method call when initializers exist, and
                            // '}'.
                            if (CppConversionHelper.FieldInitializersExist || CppConversionHelper.FieldAssignmentsExist)
                            {
                                string indent = StringFunctions.GetLeadingWhitespace(line);
                                output.Append(StringFunctions.NewLine + StringFunctions.NewLine + "public:");
                                output.Append(StringFunctions.NewLine + indent + CommonUtilities.Indentation + DeclarationScope.GetInnermostTypeName() + "()");
                                if (CppConversionHelper.FieldAssignmentsExist)
                                {
                                    output.Append(" : " + CppConversionHelper.FieldInitializerList);
                                }

                                output.Append(StringFunctions.NewLine + indent + CommonUtilities.Indentation + "{");
                                if (CppConversionHelper.FieldInitializersExist)
                                {
                                    string[] initializeCallParts = { StringFunctions.NewLine, indent, CommonUtilities.Indentation, CommonUtilities.Indentation, CommonUtilities.InitializeInstanceFieldsMethodName, "();" };
                                    output.Append(string.Concat(initializeCallParts));
                                }

                                output.Append(StringFunctions.NewLine + indent + CommonUtilities.Indentation + "}");
                                SourceDeclarationRegistry.HasInstanceConstructor = true;
                            }

                        }

                    }

                    // Access resets for classes and structs, and for interfaces only with native
                    // output.
                    if (classClosed || structClosed || interfaceClosed && ConversionController.IsNative)
                    {
                        currentAccess = "";
                    }

                    // Interfaces were only entered in DeclarationScope, not on MemberStack.
                    if (interfaceClosed)
                    {
                        DeclarationScope.ExitType();
                    }

                    // currentClass becomes the enclosing class, or null if none is left.
                    if (classClosed || structClosed)
                    {
                        ConversionSupport.ResetTypeState();
                        currentClass = null;
                        if (state.MemberStack.Count > 0)
                        {
                            state.MemberStack.Pop();
                            if (state.MemberStack.Count > 0)
                            {
                                currentClass = state.MemberStack.Peek();
                            }

                        }

                        // Splitting follows the enclosing class: it stays off inside an enclosing
                        // template class and otherwise returns to splitFiles.
                        if (ConverterSettings.KeepTemplateClassImplementationWithinHeaderFile)
                        {
                            if (state.MemberStack.Count > 0 && state.MemberStack.Peek().ReturnType.Length > 0)
                            {
                                separateSource = false;
                            }
                            else
                            {
                                separateSource = splitFiles;
                            }

                        }

                        DeclarationScope.ExitType();
                    }
                    else if (namespaceClosed && DeclarationScope.NamespaceDepth > 0)
                    {
                        // Dotted namespaces close their extra nested blocks here.
                        if (!ConverterSettings.OmitNamespaces)
                        {
                            if (state.ExtraNamespaceDepth > 0)
                            {
                                // For "A.B.C", nestedCount is 2. The '}' line loses two indent
                                // levels, and two extra '}' lines are written first, at two and
                                // then one extra level, so the inner blocks close before the line
                                // itself.
                                int nestedCount = StringFunctions.CountOccurrences(DeclarationScope.GetInnermostNamespace(), ".", false);
                                string nestedIndent = StringFunctions.GetIndent(nestedCount);
                                if (OrdinalStringExtensions.StartsWithOrdinal(line, nestedIndent))
                                {
                                    line = line.Substring(nestedIndent.Length);
                                }

                                for (int level = 1; level <= nestedCount; level++)
                                {
                                    string closingLine = StringFunctions.GetIndent(1 + nestedCount - level) + StringFunctions.GetLeadingWhitespace(line) + "}";
                                    output.Append(StringFunctions.NewLine + closingLine);
                                    if (separateSource)
                                    {
                                        sourceOutput.Append(StringFunctions.NewLine + closingLine);
                                    }

                                }

                                // The extra depth is reduced by the same count and never drops
                                // below 0.
                                state.ExtraNamespaceDepth = state.ExtraNamespaceDepth - nestedCount;
                                if (state.ExtraNamespaceDepth < 0)
                                {
                                    state.ExtraNamespaceDepth = 0;
                                }

                            }

                            // In split mode the namespace's '}' is also written to the source
                            // file.
                            if (separateSource)
                            {
                                sourceOutput.Append(StringFunctions.NewLine + line);
                            }

                        }

                        // The current namespace becomes the enclosing one, or empty at file level.
                        DeclarationScope.ExitNamespace();
                        if (DeclarationScope.NamespaceDepth > 0)
                        {
                            state.CurrentNamespace = DeclarationScope.GetInnermostNamespace();
                        }
                        else
                        {
                            state.CurrentNamespace = "";
                        }

                        // With OmitNamespaces, the namespace '}' is not written.
                        if (ConverterSettings.OmitNamespaces)
                        {
                            skipLine = true;
                            return;
                        }

                    }

                    if (!isSubPass)
                    {
                        ConverterWarningsNotes.ConvertCurrentLinesToString(output);
                    }

                    // The first closed block carries this '}' line, written when its OutputLine is
                    // blank and followed by the trailing comment. Later blocks closed in the same
                    // cascade get a '}' only if the pass opened their brace.
                    bool isFirst = true;
                    while (closedBlocks.Count > 0)
                    {
                        OutputLine closedBlock = closedBlocks.Dequeue();
                        closedBlock.AppendTo(output);
                        if (isFirst)
                        {
                            isFirst = false;
                            if (closedBlock.IsBlank)
                            {
                                output.Append(StringFunctions.NewLine + line);
                            }

                            if (trailingComment.Length > 0)
                            {
                                output.Append(" //" + trailingComment);
                                trailingComment = "";
                            }

                        }
                        else if (closedBlock.IsHandled)
                        {
                            output.Append(StringFunctions.NewLine + closedBlock.Identifier + "}");
                        }

                    }

                    // Local variables registered deeper than the remaining stack are dropped.
                    SourceDeclarationRegistry.RemoveLocalVariablesOutOfScope(state.ContextStack.Count + 1);
                    // When the closed block sends output back to the header, the condition is
                    // ended in both builders.
                    if (separateSource && !isSubPass)
                    {
                        if (returnToMain)
                        {
                            output = mainOutput;
                            CppConversionHelper.EndCondition(ref savedScopeText, mainOutput);
                            CppConversionHelper.AppendConditionEnd(sourceOutput);
                        }

                    }

                    // The '}' was written above, so the caller writes nothing more.
                    skipLine = true;
                    return;
                }

                // A '}' with no open block is written by the caller as it stands.
                SourceDeclarationRegistry.RemoveLocalVariablesOutOfScope(state.ContextStack.Count + 1);
                return;
            }
            else
            {
                // A keyword line ending a braceless body behaves like its one statement: the block
                // is braced now and, with endsStatement, closes after the line.
                if (state.ContextStack.Count > 0)
                {
                    ConversionContext pendingBlock = state.ContextStack.Peek();
                    if (pendingBlock.State == HeaderParseState.Nothing)
                    {
                        pendingBlock.State = HeaderParseState.WaitingForStatement;
                        state.CurrentOutput.Append(StringFunctions.NewLine + pendingBlock.Identifier + "{");
                        pendingBlock.IsHandled = true;
                    }

                    if (endsStatement && pendingBlock.State == HeaderParseState.WaitingForStatement)
                    {
                        closeBlocks = true;
                    }

                    // A break whose nearest real block is a string switch is dropped. In the if
                    // chain, a break would leave an enclosing loop instead.
                    if (isBreak)
                    {
                        ConversionContext enclosingBlock = null;
                        ConversionContext[] openBlocks = state.ContextStack.ToArray();
                        for (int blockIndex = 0; blockIndex < openBlocks.Length; blockIndex++)
                        {
                            if (openBlocks[blockIndex].Owner != BlockType.Nothing)
                            {
                                enclosingBlock = openBlocks[blockIndex];
                                break;
                            }

                        }

                        if (enclosingBlock.HasHeader)
                        {
                            skipLine = true;
                            return;
                        }

                    }

                }

                // else, try, catch-all and finally push their block and are written as they stand.
                if (isElse)
                {
                    state.ContextStack.Push(new ConversionContext(BlockType.ElseBlock, StringFunctions.GetLeadingWhitespace(line)));
                    return;
                }
                else if (isTry)
                {
                    state.InBody = true;
                    state.ContextStack.Push(new ConversionContext(BlockType.TryBlock, StringFunctions.GetLeadingWhitespace(line)));
                    return;
                }
                else if (isCatchAll)
                {
                    // A bare catch becomes C++'s catch-all "catch(...)".
                    line = line + "(...)";
                    state.ContextStack.Push(new ConversionContext(BlockType.CatchBlock, StringFunctions.GetLeadingWhitespace(line)));
                    return;
                }
                else if (isFinally)
                {
                    state.ContextStack.Push(new ConversionContext(BlockType.FinallyBlock, StringFunctions.GetLeadingWhitespace(line)));
                    return;
                }

                // A get line is rebuilt from CurrentHeader as "[access] [virtual] Type get(indexer
                // parameters)", followed by sealed, override, new (C++/CLI) and, for an explicit
                // interface, " = IFoo::get".
                if (isGetter)
                {
                    state.InBody = true;
                    state.InGetter = true;
                    state.ContextStack.Push(new ConversionContext(BlockType.GetBlock, StringFunctions.GetLeadingWhitespace(line)));
                    if (state.CurrentHeader.TypeName.Length > 0)
                    {
                        CodeLineHelper.SplitAngleTypeParameters(state.CurrentHeader.TypeName, out string getterType, out string getterTypeExtra, out string getterTemplateType);
                        // Without its own modifier, the accessor reuses the current access only if
                        // an earlier accessor of this property had one.
                        string getterAccess = CppConversionHelper.GetAccessSpecifier(line);
                        if (getterAccess.Length == 0)
                        {
                            if (state.CurrentHeader.AccessorHasAccess)
                            {
                                getterAccess = currentAccess;
                            }

                        }
                        else
                        {
                            state.CurrentHeader.AccessorHasAccess = true;
                        }

                        // Static members are never virtual. Native output makes the accessor
                        // virtual for virtual or override members, unless UseOverrideAndFinal is
                        // off and the member is sealed or static. Other targets also count sealed.
                        bool getterIsVirtual;
                        if (state.MethodIsStatic)
                        {
                            getterIsVirtual = false;
                        }
                        else if (ConversionController.IsNative)
                        {
                            if (!ConverterSettings.UseOverrideAndFinal && (state.CurrentHeader.IsSealed || state.CurrentMemberIsStatic))
                            {
                                getterIsVirtual = false;
                            }
                            else
                            {
                                getterIsVirtual = state.CurrentHeader.IsVirtual || state.CurrentHeader.IsOverride;
                            }

                        }
                        else
                        {
                            getterIsVirtual = state.CurrentHeader.IsSealed || state.CurrentHeader.IsVirtual || state.CurrentHeader.IsOverride;
                        }

                        // A templated type is built by BuildArrayTypeName and passed as a handle
                        // (^).
                        if (getterTemplateType.Length > 0)
                        {
                            string getterTypeText = CppConversionHelper.BuildArrayTypeName(getterType, getterTemplateType, getterTypeExtra, state.CurrentHeader.PointerSymbol);
                            line = StringFunctions.GetLeadingWhitespace(line) + (getterAccess.Length == 0 ? "" : getterAccess + " ") + (getterIsVirtual ? CSharpKeywords.Virtual + " " : "") + getterTypeText + CppConversionHelper.AttachPointerSymbol("^") + CSharpKeywords.Get + "(" + state.CurrentHeader.IndexerParameters + ")";
                        }
                        else
                        {
                            line = StringFunctions.GetLeadingWhitespace(line) + (getterAccess.Length == 0 ? "" : getterAccess + " ") + (getterIsVirtual ? CSharpKeywords.Virtual + " " : "") + state.CurrentHeader.TypeName.Replace(".", "::") + CppConversionHelper.AttachPointerSymbol(state.CurrentHeader.PointerSymbol) + CSharpKeywords.Get + "(" + state.CurrentHeader.IndexerParameters + ")";
                        }

                        if (state.CurrentHeader.IsSealed)
                        {
                            line = line + " " + CSharpKeywords.Sealed;
                        }

                        if (state.CurrentHeader.IsOverride)
                        {
                            line = line + " " + CSharpKeywords.Override;
                        }

                        if (ConversionController.IsCLI && state.CurrentHeader.IsNew)
                        {
                            line = line + " " + CSharpKeywords.New;
                        }

                        // An explicit interface implementation is always sealed and names the
                        // interface accessor it implements.
                        if (state.CurrentHeader.ExplicitInterface.Length > 0)
                        {
                            if (!state.CurrentHeader.IsSealed)
                            {
                                line = line + " " + CSharpKeywords.Sealed;
                            }

                            line = line + " = " + state.CurrentHeader.ExplicitInterface + "::" + CSharpKeywords.Get;
                            return;
                        }

                    }

                }
                else if (isSetter)
                {
                    // A set line is rebuilt as "[access] [virtual] void set(indexer parameters,
                    // Type value)", with the same suffixes and virtual rules as get.
                    state.InBody = true;
                    state.InGetter = false;
                    state.ContextStack.Push(new ConversionContext(BlockType.SetBlock, StringFunctions.GetLeadingWhitespace(line)));
                    if (state.CurrentHeader.TypeName.Length > 0)
                    {
                        CodeLineHelper.SplitAngleTypeParameters(state.CurrentHeader.TypeName, out string setterType, out string setterTypeExtra, out string setterTemplateType);
                        string setterParameters;
                        // Indexer parameters come first: "int index" gives "int index, Type
                        // value".
                        if (setterTemplateType.Length > 0)
                        {
                            string setterTypeText = CppConversionHelper.BuildArrayTypeName(setterType, setterTemplateType, setterTypeExtra, state.CurrentHeader.PointerSymbol);
                            setterParameters = (state.CurrentHeader.IndexerParameters.Length == 0 ? "" : state.CurrentHeader.IndexerParameters + ", ") + setterTypeText + CppConversionHelper.AttachPointerSymbol("^") + CSharpKeywords.Value;
                        }
                        else
                        {
                            // CheckTypeUsage decides const and '%' reference passing, knowing
                            // whether the type is std::wstring or another std type.
                            bool isWideString = state.CurrentHeader.TypeName == "std::wstring";
                            bool isStdType = !isWideString && OrdinalStringExtensions.StartsWithOrdinal(state.CurrentHeader.TypeName, "std::");
                            CppConversionHelper.CheckTypeUsage(setterType, isWideString, isStdType, false, true, out bool passAsConst, out bool passAsReference);
                            setterParameters = (state.CurrentHeader.IndexerParameters.Length == 0 ? "" : state.CurrentHeader.IndexerParameters + ", ") + (passAsConst ? "const " : "") + state.CurrentHeader.TypeName.Replace(".", "::") + CppConversionHelper.AttachPointerSymbol(passAsReference ? "%" : state.CurrentHeader.PointerSymbol) + CSharpKeywords.Value;
                        }

                        string setterAccess = CppConversionHelper.GetAccessSpecifier(line);
                        if (setterAccess.Length == 0)
                        {
                            if (state.CurrentHeader.AccessorHasAccess)
                            {
                                setterAccess = currentAccess;
                            }

                        }
                        else
                        {
                            state.CurrentHeader.AccessorHasAccess = true;
                        }

                        bool setterIsVirtual;
                        if (state.MethodIsStatic)
                        {
                            setterIsVirtual = false;
                        }
                        else if (ConversionController.IsNative)
                        {
                            if (!ConverterSettings.UseOverrideAndFinal && (state.CurrentHeader.IsSealed || state.CurrentMemberIsStatic))
                            {
                                setterIsVirtual = false;
                            }
                            else
                            {
                                setterIsVirtual = state.CurrentHeader.IsVirtual || state.CurrentHeader.IsOverride;
                            }

                        }
                        else
                        {
                            setterIsVirtual = state.CurrentHeader.IsSealed || state.CurrentHeader.IsVirtual || state.CurrentHeader.IsOverride;
                        }

                        line = StringFunctions.GetLeadingWhitespace(line) + (setterAccess.Length == 0 ? "" : setterAccess + " ") + (setterIsVirtual ? CSharpKeywords.Virtual + " " : "") + CSharpKeywords.Void + " " + CSharpKeywords.Set + "(" + setterParameters + ")";
                        if (state.CurrentHeader.IsSealed)
                        {
                            line = line + " " + CSharpKeywords.Sealed;
                        }

                        if (state.CurrentHeader.IsOverride)
                        {
                            line = line + " " + CSharpKeywords.Override;
                        }

                        if (ConversionController.IsCLI && state.CurrentHeader.IsNew)
                        {
                            line = line + " " + CSharpKeywords.New;
                        }

                        if (state.CurrentHeader.ExplicitInterface.Length > 0)
                        {
                            if (!state.CurrentHeader.IsSealed)
                            {
                                line = line + " " + CSharpKeywords.Sealed;
                            }

                            line = line + " = " + state.CurrentHeader.ExplicitInterface + "::" + CSharpKeywords.Set;
                        }

                        // value is registered as a variable of the property's type at the current
                        // depth, so its uses in the body are converted.
                        SourceDeclarationRegistry.AddVariable(CSharpKeywords.Value, false, false, currentClass.SourceName, setterType, false, state.ContextStack.Count, false, false, false, setterTypeExtra, setterTemplateType, false, false, false, false, false, false, setterType);
                        return;
                    }

                }
                else
                {
                    // The do block closes when its while tail is reached.
                    if (isDo)
                    {
                        state.InBody = true;
                        state.ContextStack.Push(new ConversionContext(BlockType.DoWhileBlock, StringFunctions.GetLeadingWhitespace(line)));
                        return;
                    }
                    else if (isChecked)
                    {
                        // Checked, unchecked and unsafe headers become comments with a block
                        // pushed, and ProcessBlockLine drops their '{'.
                        state.InBody = true;
                        state.ContextStack.Push(new ConversionContext(BlockType.CheckedBlock, StringFunctions.GetLeadingWhitespace(line)));
                        line = CodeLineHelper.CommentOut(line);
                        return;
                    }
                    else if (isUnchecked)
                    {
                        state.InBody = true;
                        state.ContextStack.Push(new ConversionContext(BlockType.UncheckedBlock, StringFunctions.GetLeadingWhitespace(line)));
                        line = CodeLineHelper.CommentOut(line);
                        return;
                    }
                    else if (isUnsafe)
                    {
                        state.InBody = true;
                        state.ContextStack.Push(new ConversionContext(BlockType.UnsafeBlock, StringFunctions.GetLeadingWhitespace(line)));
                        line = CodeLineHelper.CommentOut(line);
                        return;
                    }
                    else if (isAddAccessor || isRemoveAccessor)
                    {
                        // Only an explicit event with a stored C++ type gets its accessor rebuilt.
                        state.InBody = true;
                        if (state.EventCppType.Length > 0)
                        {
                            // value is registered with the event's type at depth 0 for the
                            // accessor body.
                            SourceDeclarationRegistry.AddVariable(CSharpKeywords.Value, false, false, "", state.EventCppType, true, 0, false, false, false, state.EventTypeArguments, state.EventArraySuffix, false, false, false, false, false, false, state.EventTypeName);
                            string accessorName = "";
                            if (isAddAccessor)
                            {
                                accessorName = CSharpKeywords.Add;
                                state.ContextStack.Push(new ConversionContext(BlockType.EventAddHandlerBlock, StringFunctions.GetLeadingWhitespace(line)));
                            }
                            else if (isRemoveAccessor)
                            {
                                accessorName = CSharpKeywords.Remove;
                                state.ContextStack.Push(new ConversionContext(BlockType.EventRemoveHandlerBlock, StringFunctions.GetLeadingWhitespace(line)));
                            }

                            // Gives "[virtual] void add(Type value)". virtual is added when the
                            // event implements a base member. An explicit interface adds " sealed
                            // = IFoo::add".
                            line = StringFunctions.GetLeadingWhitespace(line) + (state.EventImplementsBaseMember ? CSharpKeywords.Virtual + " " : "") + CSharpKeywords.Void + " " + accessorName + "(" + state.EventConvertedType + CSharpKeywords.Value + ")" + (state.EventExplicitInterface.Length > 0 ? " " + CSharpKeywords.Sealed + " = " + state.EventExplicitInterface + "::" + accessorName : "");
                        }

                    }

                }

            }

        }

    }

    /// <summary>
    /// Sets the include flag of each standard library header that a converted native line uses.
    /// A flag is only ever set, never cleared, so the flags gather over the whole file.
    /// </summary>
    private static void SetStandardIncludeFlags(string line, ref bool usesString, ref bool usesMap, ref bool usesUnorderedMap, ref bool usesVector, ref bool usesList, ref bool usesQueue, ref bool usesStack, ref bool usesSet, ref bool usesTchar)
    {
        // Lines without "std::" skip all the container checks.
        if (OrdinalStringExtensions.IndexOfOrdinal(line, "std::") > -1)
        {
            if (OrdinalStringExtensions.IndexOfOrdinal(line, "std::string") > -1 || OrdinalStringExtensions.IndexOfOrdinal(line, "std::wstring") > -1 || OrdinalStringExtensions.IndexOfOrdinal(line, "std::to_string") > -1 || OrdinalStringExtensions.IndexOfOrdinal(line, "std::to_wstring") > -1)
            {
                usesString = true;
            }
            // "std::unordered_map<" sets only usesUnorderedMap, since "std::map<" is not a
            // substring of it.
            if (OrdinalStringExtensions.IndexOfOrdinal(line, "std::map<") > -1 || OrdinalStringExtensions.IndexOfOrdinal(line, "std::multimap<") > -1)
            {
                usesMap = true;
            }
            if (OrdinalStringExtensions.IndexOfOrdinal(line, "std::unordered_map<") > -1)
            {
                usesUnorderedMap = true;
            }
            if (OrdinalStringExtensions.IndexOfOrdinal(line, "std::vector<") > -1)
            {
                usesVector = true;
            }
            if (OrdinalStringExtensions.IndexOfOrdinal(line, "std::list<") > -1)
            {
                usesList = true;
            }
            if (OrdinalStringExtensions.IndexOfOrdinal(line, "std::queue<") > -1 || OrdinalStringExtensions.IndexOfOrdinal(line, "std::priority_queue<") > -1)
            {
                usesQueue = true;
            }
            if (OrdinalStringExtensions.IndexOfOrdinal(line, "std::stack<") > -1)
            {
                usesStack = true;
            }
            if (OrdinalStringExtensions.IndexOfOrdinal(line, "std::set<") > -1 || OrdinalStringExtensions.IndexOfOrdinal(line, "std::unordered_set<") > -1)
            {
                usesSet = true;
            }
        }
        // A managed array type ("array<int> ^values") is still on the line at this point; it
        // becomes a std::vector later in the line's conversion.
        if (ConverterSettings.ConvertArraysToVectors && OrdinalStringExtensions.IndexOfOrdinal(line, "array<") > -1)
        {
            usesVector = true;
        }
        // The _T macro is put around string literals by the final pass, after the includes are
        // chosen, so with that option a line with a literal counts as using it.
        if (OrdinalStringExtensions.IndexOfOrdinal(line, "_T(\"") > -1 || (OrdinalStringExtensions.IndexOfChar(line, '"') > -1 && ConverterSettings.StringLiteralMacro == StringLiteralMacro.UnderscoreTMacro) || StringFunctions.IndexOfWord(line, "TCHAR", 0, false, true) > -1)
        {
            usesTchar = true;
        }
    }

}
