/*
 * Supports a C#-to-C++ conversion pass with a set of static helpers. The helpers reset shared
 * registries and caches at run, file, type and member scope, rewrite '==' and '!=' comparisons as
 * Equals calls, register for-loop variables, translate generic parameter lists and where clauses,
 * parse field and variable declarations into their parts, close finished blocks, and translate
 * attributes. ConvertEqualityOperators runs ReplaceEqualityOperator once for '==' and then once
 * for '!=', passing the updated positions along by reference. CloseBlocks pops blocks from the
 * caller's stack and has AddDeletionEvent classify each one. The reset methods hold no state of
 * their own and clear static state kept in other classes.
 */
using System;
using System.Collections.Generic;
using CSToCPlusPlus;
using CS_ToCPPConverter;
using CSharpToCPlusPlus;
using Language;
using Dorbevo;
using CodeCommentWarning = CSharpToVBConverter.Entity.Enums.CodeCommentWarning;

/// <summary>
/// Holds no fields. All state it touches lives in the registries and caches of the classes it
/// calls.
/// </summary>
internal static class ConversionSupport
{
    /// <summary>
    /// Widest reset: clears the declaration registry, the code details, the class-entry cache, the
    /// indexers, the conversion flags, the referenced types and all helper-class state. It also
    /// reinitialises the namespace names.
    /// </summary>
    internal static void ResetAll()
    {
        SourceDeclarationRegistry.Clear();
        CodeDetails.Clear();
        cs2cpp_ClassesStructsInterfaces.ClearClassEntryCache();
        UserTypeIndexers.Clear();
        ListRemover.SetupNamespaceNames();
        ConvertHandler.ClearConversionInProgress();
        CppConversionHelper.Reset();
        IncludeFileManager.ClearReferencedTypes();
        HelperClassRegistry.ResetAll();
    }

    /// <summary>
    /// Per-file reset. It clears local names, the file's include list and the current file's helper
    /// classes, but keeps the referenced types that ResetAll clears.
    /// </summary>
    internal static void ResetFileState()
    {
        ListRemover.ClearLocalNames();
        IncludeFileManager.ClearFileIncludes();
        HelperClassRegistry.ResetCurrentFile();
    }

    /// <summary>
    /// Per-type reset. It also clears the lookups and the member search caches, the same two steps
    /// that ResetMemberState does, so those caches are emptied at both scopes.
    /// </summary>
    internal static void ResetTypeState()
    {
        LibraryTypeTables.VisualBasicTypes._g56();
        LibraryTypeTables.CSharpTypes._g56();
        cs2cpp_ClassesStructsInterfaces.ClearMemberEntryCaches();
        LibraryTypeTables.ClearLookups();
        cs2cpp_ClassesStructsInterfaces.ClearMemberSearchCaches();
    }

    /// <summary>
    /// Per-member reset. Dropping local variables and restarting the temporary-variable counter
    /// means temporary names start again in each member.
    /// </summary>
    internal static void ResetMemberState()
    {
        SourceDeclarationRegistry.ClearLocalVariables();
        CommonUtilities.ResetTempVarCounter();
        LibraryTypeTables.ClearLookups();
        cs2cpp_ClassesStructsInterfaces.ClearMemberSearchCaches();
    }

    /// <summary>
    /// Rewrites equality and inequality operators as '.Equals()' calls to allow a straightforward translation to C++.
    /// </summary>
    internal static void ConvertEqualityOperators(ref string codeString, string codeStringWithoutAllRemovables, ref int pos, ref int endPos)
    {
        // Quick filter only: this ordinal search also matches operators inside string literals, so
        // passing it does not mean a rewrite will happen.
        if (OrdinalStringExtensions.IndexOfOrdinal(codeString, "==") == -1 && OrdinalStringExtensions.IndexOfOrdinal(codeString, "!=") == -1)
            return;

        // The '==' pass runs first, and the '!=' pass then reads the pos and endPos that the first
        // pass may have shifted. Both use Equals, and ReplaceEqualityOperator negates the '!='
        // case with a "! " prefix.
        ReplaceEqualityOperator(ref codeString, codeStringWithoutAllRemovables, "==", "Equals", ref pos, ref endPos);
        ReplaceEqualityOperator(ref codeString, codeStringWithoutAllRemovables, "!=", "Equals", ref pos, ref endPos);
    }

    /// <summary>
    /// The span pos..endPos marks the text 'instance' inside codeString. The method handles two
    /// cases: the operator right after that span, or the operator right before it. It changes
    /// codeString and both positions only when a replacement is actually made.
    /// </summary>
    private static void ReplaceEqualityOperator(ref string codeString, string instance, string equalityOperator, string method, ref int pos, ref int endPos)
    {
        // Both operators are two characters long. The later ReplaceRange calls replace four
        // characters: the space, the operator and the trailing space.
        int Length = equalityOperator.Length;
        // These snapshots let the finally block undo any padding spaces and position shifts when
        // the method bails out before committing a replacement.
        string oldCodeString = codeString;
        bool replacementsDone = false;
        int oldPos = pos, oldEndPos = endPos;
        try
        {
#region Deal with a non-equality operator before the equality operator - i.e. beginning of expression.
            // First case: the instance is the left operand, because the text after endPos starts,
            // past any whitespace, with the operator.
            if (endPos < codeString.Length && OrdinalStringExtensions.StartsWithOrdinal(codeString.Substring(endPos).TrimStart(), equalityOperator))
            {
                int OperatorPos = OrdinalStringExtensions.IndexOfOrdinal(codeString, equalityOperator, endPos);
                // Padding a space on each side makes the fixed four-character span starting at
                // OperatorPos - 1 always equal to " op ".
                if (codeString[OperatorPos - 1] != ' ')
                {
                    codeString = codeString.Insert(OperatorPos, " ");
                    OperatorPos++;
                }

                if (OperatorPos < codeString.Length - Length && codeString[OperatorPos + Length] != ' ')
                    codeString = codeString.Insert(OperatorPos + Length, " ");

                // Reads the operand to the right of the operator, starting from the operator's
                // last character.
                string expressionBeforeEqualityOp = CodeLineHelper.GetRightOperand(codeString, OperatorPos + Length - 1).Trim();
                // Numeric and reserved literals are left as plain comparisons. The return leaves
                // replacementsDone false, so finally removes the padding.
                if (NumericConverter.IsFloatNumber(expressionBeforeEqualityOp) || StringFunctions.IsReservedLiteral(expressionBeforeEqualityOp))
                    return;

                replacementsDone = true;

                // Worked example with "a == b", instance "a", pos 0 and endPos 1: OperatorPos is 2
                // and the operand is "b" at 5, giving "a == b)" and then "a.Equals(b)". The ")"
                // goes in first because it lies after the operator, so OperatorPos stays valid.
                int InstancePos = OrdinalStringExtensions.IndexOfOrdinal(codeString, expressionBeforeEqualityOp, OperatorPos);
                StringFunctions.ReplaceRange(ref codeString, InstancePos, expressionBeforeEqualityOp.Length, expressionBeforeEqualityOp + ")");
                StringFunctions.ReplaceRange(ref codeString, OperatorPos - 1, 4, "." + method + "(");

                // This is to accommodate for the '!= null' to '.get() > 0' translation done before this method is called.
                if (equalityOperator == "!=")
                {
                    // Negates the whole call by prefixing the instance at pos: "a != b" becomes "!
                    // a.Equals(b)". Everything from pos onward moves right by two, hence the three
                    // increments.
                    string instanceString = "! " + instance;
                    int instanceStringLength = "! ".Length;
                    StringFunctions.ReplaceRange(ref codeString, pos, instance.Length, instanceString);
                    OperatorPos += instanceStringLength;
                    pos += instanceStringLength;
                    endPos += instanceStringLength;
                }
            }
#endregion
#region Deal with an equality sign before another operator
            // Second case: the instance is the right operand, because the text before pos ends
            // with the operator.
            if (OrdinalStringExtensions.EndsWithOrdinal(codeString.Substring(0, pos).TrimEnd(), equalityOperator))
            {
                // Happens, for example, for "ListID == -1 && (SelectedID == " + item.ID + " || (d1.ParentID != -1 && _DropDowns[item.Index] == d1.ParentID))".
                int Equalses = OrdinalStringExtensions.LastIndexOfOrdinal(codeString, equalityOperator, pos);

                // Skip when the expression continues with a member access or an indexer.
                if (endPos < codeString.Length)
                {
                    char nextChar = StringFunctions.NextNonWhitespaceChar(codeString, endPos);
                    if (nextChar == '.' || nextChar == '[')
                        return;
                }

                // Both pos and endPos lie after this insertion point, so they shift by one along
                // with it.
                if (Equalses > 0 && codeString[Equalses - 1] != ' ')
                {
                    codeString = codeString.Insert(Equalses, " ");
                    Equalses++;
                    pos++;
                    endPos++;
                }
                // The left operand is read from the character before the padding space and becomes
                // the receiver of Equals.
                string expressionBeforeEqualityOp = CodeLineHelper.GetLeftOperand(codeString, Equalses - 1, false).Trim();

                // Global.Int32.TryParse(p2, out n) == true)
                if (NumericConverter.IsFloatNumber(expressionBeforeEqualityOp))
                    return;

                if (codeString[Equalses + Length] != ' ')
                {
                    codeString = codeString.Insert(Equalses + Length, " ");
                    endPos++;
                    pos++;
                }

                replacementsDone = true;

                // Searching from Equalses finds the instance after the operator, not an earlier
                // copy of the same text.
                int InstanceInParenthesesPos = OrdinalStringExtensions.IndexOfOrdinal(codeString, instance, Equalses);
                // The ")" appended after the instance follows it and does not move it.
                StringFunctions.ReplaceRange(ref codeString, InstanceInParenthesesPos, instance.Length, instance + ")");

                StringFunctions.ReplaceRange(ref codeString, Equalses - 1, 4, "." + method + "(");

                // The four characters " == " become ".Equals(", eight characters, so text after
                // the operator moves by method.Length - 2 = 4. Example: "b == a" with pos 5
                // becomes "b.Equals(a)", and pos 9 still points at "a".
                int ReplacementDiff = method.Length - 2;
                pos += ReplacementDiff;
                endPos += ReplacementDiff;

                // This is to accommodate for the '!= null' to '.get() > 0' translation done before this method is called.
                if (equalityOperator == "!=")
                {
                    // Negates the receiver instead: "b != a" becomes "! b.Equals(a)". The search
                    // looks backwards from the operator, outside literals, to find the left
                    // operand placed there.
                    int expressionBeforeEqualityOpPos = StringFunctions.LastIndexOfOutsideLiterals(codeString, expressionBeforeEqualityOp, Equalses, false, true);
                    StringFunctions.ReplaceRange(ref codeString, expressionBeforeEqualityOpPos, expressionBeforeEqualityOp.Length, "! " + expressionBeforeEqualityOp);
                    ReplacementDiff = "! ".Length;
                    pos += ReplacementDiff;
                    endPos += ReplacementDiff;
                }
            }
#endregion
        }
        finally
        {
            // This also runs when an exception escapes before the commit point, restoring the
            // inputs before the exception propagates.
            if (!replacementsDone)
            {
                codeString = oldCodeString;
                pos = oldPos;
                endPos = oldEndPos;
            }
        }
    }

    /// <summary>
    /// Reads the text inside the first parentheses of a for header and registers each newly
    /// declared loop variable one nesting level deeper than blockNestLevel.
    /// </summary>
    internal static void RegisterForLoopVariables(string codeString, int blockNestLevel)
    {
        int startOfForParentheses = StringFunctions.IndexOfOutsideLiterals(codeString, '(', 0);
        if (startOfForParentheses == -1)
            return;
        string codeString2 = StringFunctions.GetBracketContents(codeString, startOfForParentheses, BracketType.Round);
        string[] forParts = StringFunctions.SplitOutsideNesting(codeString2, ';');
        // Only a three-part header with an initialiser section qualifies. A foreach header such as
        // "(var x in y)" yields one part and is skipped.
        if (forParts.Length != 3)
            return;
        string forVariableParts = forParts[0].Trim();
        if (forVariableParts.Length == 0)
            return;
        foreach (string s1 in StringFunctions.SplitOutsideNesting(forVariableParts, ','))
        {
            string SS, II;
            // SS receives the variable name and II its type, which is empty for a plain assignment
            // such as "i = 0".
            BlockLineHelper.SplitDeclaration(s1, out SS, out II); // E.g. int i = 0
            // Assignments to existing variables and names already registered as locals are not
            // added again.
            if (II.Length > 0 && !SourceDeclarationRegistry.IsLocalVariable(SS))
            {
                string typeName, typeParameters, arrayPart;
                CodeLineHelper.SplitAngleTypeParameters(II, out typeName, out typeParameters, out arrayPart);
                VariableDeclarationRecord DecVarC = SourceDeclarationRegistry.AddVariable(SS, false, false, "", CSharpSource.GetFrameworkTypeName(typeName), false, 
                    blockNestLevel + 1, false, false, false, typeParameters, arrayPart, false, false, false, false, false, false, typeName);
                // When the registry has renamed the variable, a rename note is recorded under the
                // original name.
                if (DecVarC != null && DecVarC.hasConvertedName)
                    CppConversionHelper.AddRenameNote(SS, false, DecVarC.nameConversion);
            }
        }
    }

    /// <summary>
    /// Returns true if the input string is "checked" or "unchecked".
    /// </summary>
    private static bool IsCheckedOrUnchecked(string kword)
    {
        switch (kword)
        {
            case "checked":
            case "unchecked":
                return true;
        }
        return false;
    }

    /// <summary>
    /// Returns a string with generic parameters translated to C++.
    /// The generic parameter names are added to @GenericParameterNames.
    /// </summary>
    internal static string ConvertGenericParameterList(string chunk, List<string> GenericParameterNames)
    {
        // The chunk is expected to start with '<', since the parameter text is cut from index 1 up
        // to the matching '>'. Without a match, the chunk is returned unchanged.
        int GenericsEnd = StringFunctions.FindGenericClose(chunk, 0);
        if (GenericsEnd == -1)
            return chunk;
        string NewGenerics = "";
        string OldGenerics = chunk.Substring(1, GenericsEnd - 1);
        string[] ParameterParts = StringFunctions.SplitOutsideNesting(OldGenerics, ',');
        for (int i = 0; i < ParameterParts.Length; i++)
        {
            ParameterParts[i] = ParameterParts[i].Trim();
            if (OrdinalStringExtensions.StartsWithOrdinal(ParameterParts[i], "out ") || OrdinalStringExtensions.StartsWithOrdinal(ParameterParts[i], "in "))
            {
                // C++/CLI doesn't support covariance/contravariance yet.
                ConverterWarningsNotes.AddComment(CodeCommentWarning.GenericCovarianceContravariance);
                // Removes the variance keyword by keeping everything after the first space, so
                // "out T" becomes "T".
                int foundSpace = OrdinalStringExtensions.IndexOfChar(ParameterParts[i], ' ');
                ParameterParts[i] = ParameterParts[i].Substring(foundSpace + 1);
            }
            if (i > 0)
                NewGenerics += ", ";
            // Example: "<in T, U>" becomes Generic + "<" + Typename " T, " + Typename " U>". Here
            // any text after '>' is dropped, unlike in ConvertGenericParameters.
            NewGenerics += CSharpKeywords.Typename + " " + ParameterParts[i].Trim();
            // Names are appended to the caller's list and never cleared here, so repeated calls
            // accumulate entries.
            GenericParameterNames.Add(ParameterParts[i].Trim());
        }
        return CSharpKeywords.Generic + "<" + NewGenerics + ">";
    }

    /// <summary>
    /// Returns a string with generic parameters translated to C++. No names are grabbed.
    /// </summary>
    internal static string ConvertGenericParameters(string chunk)
    {
        int GenericsEnd = StringFunctions.FindGenericClose(chunk, 0);
        if (GenericsEnd == -1)
            return chunk;
        string WhereConstraints;
        // Anything after the closing '>' is treated as where constraints and appended after the
        // converted list, with the class and struct keywords mapped outside literals.
        if (chunk.Length > GenericsEnd + 1)
        {
            WhereConstraints = chunk.Substring(GenericsEnd + 1);
            StringFunctions.ReplaceOutsideLiterals(ref WhereConstraints, CSharpKeywords.Class, "ref class", false, false, true);
            StringFunctions.ReplaceOutsideLiterals(ref WhereConstraints, CSharpKeywords.Struct, "value class", false, false, true);
        }
        else
        {
            WhereConstraints = "";
        }
        string NewGenerics = "";
        string OldGenerics = chunk.Substring(1, GenericsEnd - 1);
        string[] ParameterParts = StringFunctions.SplitOutsideNesting(OldGenerics, ',');
        for (int i = 0; i < ParameterParts.Length; i++)
        {
            ParameterParts[i] = ParameterParts[i].Trim();
            if (OrdinalStringExtensions.StartsWithOrdinal(ParameterParts[i], "out ") || OrdinalStringExtensions.StartsWithOrdinal(ParameterParts[i], "in "))
            {
                // C++/CLI doesn't support covariance/contravariance yet.
                ConverterWarningsNotes.AddComment(CodeCommentWarning.GenericCovarianceContravariance);
                int foundSpace = OrdinalStringExtensions.IndexOfChar(ParameterParts[i], ' ');
                ParameterParts[i] = ParameterParts[i].Substring(foundSpace + 1);
            }
            if (i > 0)
                NewGenerics += ", ";
            NewGenerics += CSharpKeywords.Typename + " " + ParameterParts[i].Trim();
        }
        return CSharpKeywords.Generic + "<" + NewGenerics + ">" + WhereConstraints;
    }

    /// <summary>
    /// Examines the beginning of the input line to determine the type and name of a class level variable.
    /// Fills output variables with the information.
    /// Example: "int i = 0" will fill "type" with "int", "name" with "i" and "initializer" with "0".
    /// It will also return true.
    /// </summary>
    internal static bool ParseDeclaration(string strLine, bool disregardExplicitAccessModifier, out string accessString, out string variableType, out string originalVariableType,
        out string arraySpecifier, out List<string> variableNames, out bool hasInitializers, out List<string> initializers,
        out bool isGenericType, out string variableTypeParameters, out string originalVariableTypeParameters, out bool hasKeywordModifier, out bool impliedTyping)
    {
        // Every output is set before any check, so callers get empty values when parsing returns
        // false partway through.
        accessString = "";
        originalVariableType = "";
        variableType = "";
        arraySpecifier = "";
        variableNames = new List<string>();
        initializers = new List<string>();
        hasInitializers = false;
        variableTypeParameters = "";
        originalVariableTypeParameters = "";
        isGenericType = false;
        hasKeywordModifier = false;
        impliedTyping = false;
        strLine = strLine.Trim();
        // Turns Const into Literal up front, so the modifier loop below has only that one keyword
        // to detect.
        if (disregardExplicitAccessModifier)
            StringFunctions.ReplaceUnqualified(ref strLine, CSharpKeywords.Const, CSharpKeywords.Literal, false, false, true);
        if (disregardExplicitAccessModifier)
        {
#region NO ACCESS SPECIFIER PARSING

            int spaceInDeclaration = -1;
            // Peels one leading word per pass. The loop stops at the first word it doesn't
            // recognise or when no space remains outside literals. Recognised access words are
            // joined in source order, so Public then Static gives both, separated by a space.
            while ((spaceInDeclaration = StringFunctions.IndexOfOutsideLiterals(strLine, ' ', 0)) > -1)
            {
                string ss = strLine.Substring(0, spaceInDeclaration);
                if (ss == CSharpKeywords.Literal)
                {
                    hasKeywordModifier = true;
                    strLine = strLine.Substring(ss.Length + 1);
                }
                else if (ss == CSharpKeywords.Public)
                {
                    accessString += (accessString.Length == 0 ? "" : " ") + CSharpKeywords.Public;
                    strLine = strLine.Substring(ss.Length + 1);
                }
                else if (ss == CSharpKeywords.Private)
                {
                    accessString += (accessString.Length == 0 ? "" : " ") + CSharpKeywords.Private;
                    strLine = strLine.Substring(ss.Length + 1);
                }
                else if (ss == CSharpKeywords.Internal)
                {
                    accessString += (accessString.Length == 0 ? "" : " ") + CSharpKeywords.Internal;
                    strLine = strLine.Substring(ss.Length + 1);
                }
                else if (ss == CSharpKeywords.Protected)
                {
                    accessString += (accessString.Length == 0 ? "" : " ") + CSharpKeywords.Protected;
                    strLine = strLine.Substring(ss.Length + 1);
                }
                else if (ss == CSharpKeywords.Static)
                {
                    accessString += (accessString.Length == 0 ? "" : " ") + CSharpKeywords.Static;
                    strLine = strLine.Substring(ss.Length + 1);
                }
                else if (ss == CSharpKeywords.Initonly)
                {
                    accessString += (accessString.Length == 0 ? "" : " ") + CSharpKeywords.Initonly;
                    strLine = strLine.Substring(ss.Length + 1);
                }
                else if (ss == "volatile")
                {
                    accessString += (accessString.Length == 0 ? "" : " ") + "volatile";
                    strLine = strLine.Substring(ss.Length + 1);
                }
                else if (IsCheckedOrUnchecked(ss))
                {
                    ConverterWarningsNotes.AddComment(CommentKind.ToDo, "There is no C++ equivalent to '" + ss + "':");
                    ConverterWarningsNotes.AddOriginalLine();
                    strLine = strLine.Substring(ss.Length + 1);
                }
                else
                {
                    break;
                }
            }
#endregion
        }
        else
        {
#region ACCESS SPECIFIER PARSING

            int spaceInDeclaration = -1;
            // In this mode only Const and checked/unchecked are consumed, so any other leading
            // word is taken as the type below.
            while ((spaceInDeclaration = StringFunctions.IndexOfOutsideLiterals(strLine, ' ', 0)) > -1)
            {
                string ss = strLine.Substring(0, spaceInDeclaration);
                if (ss == CSharpKeywords.Const)
                {
                    hasKeywordModifier = true;
                    strLine = strLine.Substring(ss.Length + 1);
                }
                else if (IsCheckedOrUnchecked(ss))
                {
                    ConverterWarningsNotes.AddComment(CommentKind.ToDo, "There is no C++ equivalent to '" + ss + "':");
                    ConverterWarningsNotes.AddOriginalLine();
                    strLine = strLine.Substring(ss.Length + 1);
                }
                else
                {
                    break;
                }
            }
#endregion
        }
#region Type
        // An empty result means the line doesn't start with a type name, so it isn't a
        // declaration.
        variableType = StringFunctions.FirstQualifiedIdentifier(strLine);
        if (variableType.Length == 0)
            return false;

        string remainingDeclarationCode = strLine.Substring(variableType.Length);

        // Moves a generic argument list from the remaining text into variableTypeParameters and
        // stores its converted form separately.
        if (OrdinalStringExtensions.StartsWithChar(remainingDeclarationCode.TrimStart(), '<'))
        {
            int GenericPartPos = StringFunctions.IndexOfOutsideLiterals(remainingDeclarationCode, '<', 0);
            if (GenericPartPos > -1)
            {
                int EndOfGenericPart = StringFunctions.FindGenericClose(remainingDeclarationCode, GenericPartPos);
                if (EndOfGenericPart == -1)
                    return false;
                int LengthOfGenericPart = 1 + EndOfGenericPart - GenericPartPos;
                variableTypeParameters = remainingDeclarationCode.Substring(GenericPartPos, LengthOfGenericPart);
                originalVariableTypeParameters = CSharpSource.ConvertTypeArguments(variableTypeParameters);
                isGenericType = true;
                // The nested-type suffix after '>' is removed before the generic part. It lies
                // after that part, so GenericPartPos stays valid for the second Remove.
                if (remainingDeclarationCode.Length > EndOfGenericPart + 1 && remainingDeclarationCode[EndOfGenericPart + 1] == '.')
                {
                    // E.g. for "Sorter<Object^>.ObjectNormalDelegate^".
                    string Str2 = StringFunctions.FirstQualifiedIdentifier(remainingDeclarationCode.Substring(EndOfGenericPart + 2));
                    originalVariableTypeParameters += "." + Str2;
                    variableTypeParameters += "." + Str2;
                    // Removes the '.' and the nested identifier together, which is why one is
                    // added to its length.
                    remainingDeclarationCode = remainingDeclarationCode.Remove(EndOfGenericPart + 1, Str2.Length + 1);
                }
                remainingDeclarationCode = remainingDeclarationCode.Remove(GenericPartPos, LengthOfGenericPart);
            }
            else
            {
                originalVariableTypeParameters = "";
            }
        }
        // Captures a whole chain of square brackets: "int[][] a" gives arraySpecifier "[][]" and
        // leaves " a".
        if (OrdinalStringExtensions.StartsWithChar(remainingDeclarationCode.TrimStart(), '['))
        {
            int foundStart = OrdinalStringExtensions.IndexOfChar(remainingDeclarationCode, '[');
            int foundEnd = StringFunctions.FindEndOfBracketChain(remainingDeclarationCode, foundStart, BracketType.Square);
            if (foundEnd > -1)
            {
                arraySpecifier = remainingDeclarationCode.Substring(foundStart, 1 + foundEnd - foundStart);
                remainingDeclarationCode = remainingDeclarationCode.Substring(foundEnd + 1);
            }
        }
        else
        {
            // Without brackets, a space must separate the type from the name. "int i = 0" leaves "
            // i = 0", but "x=5" fails here.
            if (!OrdinalStringExtensions.StartsWithChar(remainingDeclarationCode, ' '))
                return false; // Something like an English sentence.
        }
        // 'var' is treated as implied typing only in the mode with access-specifier parsing.
        if (!disregardExplicitAccessModifier && variableType == "var")
        {
            impliedTyping = true;
            originalVariableType = "var";
        }
        else
        {
            originalVariableType = CSharpSource.GetFrameworkTypeName(variableType);
        }
        if (ConversionController.IsNative && OrdinalStringExtensions.EndsWithOrdinal(originalVariableTypeParameters, ">.Enumerator"))
            originalVariableTypeParameters = originalVariableTypeParameters.Replace(">.Enumerator", ">::const_iterator");
#endregion
#region Variables
        string[] variableDeclarations;
        // With implied typing, the remainder is kept as one declarator rather than split on
        // commas.
        if (!disregardExplicitAccessModifier && impliedTyping != false)
            variableDeclarations = new string[] { remainingDeclarationCode };
        else
            variableDeclarations = StringFunctions.SplitOutsideNesting(remainingDeclarationCode, ',');
        for (int i = 0; i < variableDeclarations.Length; i++)
        {
            string variableDeclarationString = variableDeclarations[i].Trim();
            string variableName = StringFunctions.FirstIdentifier(variableDeclarationString);
            if (variableName.Length == 0)
                return false;
            variableNames.Add(variableName);
            // The initializer keeps its '=' sign: "i = 0" stores " = 0".
            string initializerString = variableDeclarationString.Trim().Substring(variableName.Length);
            if (OrdinalStringExtensions.StartsWithChar(initializerString.TrimStart(), '='))
            {
                initializers.Add(initializerString);
                hasInitializers = true;
                // Tries to infer the real type from the initializer when inferred typing is not
                // kept. If inference fails, a warning is added and the declared types are left as
                // they are.
                if (impliedTyping && !disregardExplicitAccessModifier && !ConverterSettings.ConvertToCPlusInferredTyping)
                {
                    // E.g. for "Object d = new T.Dropper()", we want to grab "T.Dropper()" and translate it to the correct type.
                    int equalsPos = OrdinalStringExtensions.IndexOfChar(initializerString, '=');
                    // Drops everything up to the first '=' and any trailing semicolons, so only
                    // the initializing expression is analysed.
                    string initializerExpression = initializerString.Substring(equalsPos + 1).Trim().TrimEnd(new char[] { ';' });
                    string tempType, tempTypeParameters, tempArraySize;
                    SyntaxIdentification.TryGetExpressionType(initializerExpression, true, out tempType, out tempTypeParameters, out tempArraySize);
                    if (tempType.Length == 0)
                    {
                        ConverterWarningsNotes.AddComment(CodeCommentWarning.ImplicitTyping);
                    }
                    else
                    {
                        originalVariableType = tempType;
                        originalVariableTypeParameters = tempTypeParameters;
                        arraySpecifier = tempArraySize;
                    }
                }
            }
            else
            {
                // The empty entry keeps initializers aligned index for index with variableNames.
                initializers.Add("");
            }
        }
#endregion
        return true;
    }

    /// <summary>
    /// Pops the innermost block unconditionally, then keeps popping outer blocks that are waiting
    /// for a statement, except do-while blocks. Each popped block adds one OutputLine to blockEnds.
    /// The out flags are rewritten on each pop, so they describe the last block closed.
    /// </summary>
    internal static void CloseBlocks(Stack<ConversionContext> blocks, List<string> declarationLines, int declarationLineIndex, bool recurse, Queue<OutputLine> blockEnds, out bool isClassOrStruct,
        out bool isStruct, out bool isMethodOrProperty, out bool isEnum, out bool isInterface, out bool isNamespace, out bool isExplicitEvent, ref bool enumIsDone, ref bool interfaceIsDone, ref bool propertyIsDone,
        out bool hasAccessSpecifier)
    {
        isClassOrStruct = false;
        isStruct = false;
        isMethodOrProperty = false;
        isEnum = false;
        isInterface = false;
        isNamespace = false;
        isExplicitEvent = false;
        hasAccessSpecifier = false;
        // recurse is forwarded to AddDeletionEvent only for the first pop.
        bool First = true; // recurse should only used for the first level.
        blockEnds.Clear();

        while (true)
        {
            if (blocks.Count == 0)
                return;

            else if (First || blocks.Peek().State == HeaderParseState.WaitingForStatement && blocks.Peek().Owner != BlockType.DoWhileBlock)
            {
                OutputLine DeleteBlockEvent = new OutputLine();
                blockEnds.Enqueue(DeleteBlockEvent);
                ConversionContext Block = blocks.Pop();
                bool blockKeepsLineBreaksAtEnd, needsToBeRecursed;
                AddDeletionEvent(Block, declarationLines, declarationLineIndex, First && recurse, 
                    out blockKeepsLineBreaksAtEnd, out needsToBeRecursed,
                    out isClassOrStruct, out isStruct, out isMethodOrProperty,
                    out isEnum, out isInterface, out isNamespace, out isExplicitEvent,
                    ref enumIsDone, ref interfaceIsDone, ref propertyIsDone, out hasAccessSpecifier);
                DeleteBlockEvent.IsBlank = blockKeepsLineBreaksAtEnd;
                DeleteBlockEvent.Text = Block.Prefix;
                DeleteBlockEvent.Identifier = Block.Identifier;
                DeleteBlockEvent.IsHandled = Block.IsHandled;
                // AddDeletionEvent stops the chain when a following else, catch or finally
                // continues the construct.
                if (!needsToBeRecursed)
                    return;
                First = false;
            }
            else
            {
                return;
            }
        }
    }

    /// <summary>
    /// Starts from defaults of keeping line breaks and continuing to recurse. It then sets one kind
    /// flag according to the block's owner and can clear the caller's done flags for enums,
    /// interfaces and properties.
    /// </summary>
    private static void AddDeletionEvent(ConversionContext currentBlock, List<string> declarationLines, int declarationLineIndex, bool recurse,
        out bool blockKeepsLineBreaksAtEnd,
        out bool needsToBeRecursed,
        out bool isClassOrStruct,
        out bool isStruct,
        out bool isMethodOrProperty,
        out bool isEnum,
        out bool isInterface,
        out bool isNamespace,
        out bool isExplicitEvent,
        ref bool enumIsDone,
        ref bool interfaceIsDone,
        ref bool propertyIsDone,
        out bool hasAccessSpecifier)
    {
        isClassOrStruct = false;
        isStruct = false;
        isMethodOrProperty = false;
        isEnum = false;
        isInterface = false;
        isNamespace = false;
        isExplicitEvent = false;
        hasAccessSpecifier = false;
        blockKeepsLineBreaksAtEnd = true;
        needsToBeRecursed = true;
        // In recurse mode, a block that isn't waiting for its closing brace keeps all defaults, so
        // closing continues outward.
        if (recurse && currentBlock.State != HeaderParseState.WaitingForClosingBrace)
            return;

        int PosOfKeyword;
        switch (currentBlock.Owner)
        {
            case BlockType.IfBlock: // For exceptions only.
            case BlockType.ElseIfBlock:
                // The next statement line decides whether the if chain is over. A following else
                // keeps the enclosing blocks open.
                PosOfKeyword = CodeLineHelper.FindNextStatementLine(declarationLines, declarationLineIndex + 1, false);
                if (PosOfKeyword > -1 && StringFunctions.StartsWithText(declarationLines[PosOfKeyword].Trim(), CSharpKeywords.Else, false, true))
                    needsToBeRecursed = false;
                break;
            case BlockType.TryBlock: // For exceptions only.
            case BlockType.CatchBlock:
                PosOfKeyword = CodeLineHelper.FindNextStatementLine(declarationLines, declarationLineIndex + 1, false);
                if (PosOfKeyword > -1)
                {
                    if (StringFunctions.StartsWithText(declarationLines[PosOfKeyword].Trim(), CSharpKeywords.Catch, false, true)
                        || StringFunctions.StartsWithText(declarationLines[PosOfKeyword].Trim(), CSharpKeywords.Finally, false, true))
                        needsToBeRecursed = false;
                }
                break;
            case BlockType.CheckedBlock:
                // These early returns end the block without a trailing line break and skip the
                // access-specifier switch, so hasAccessSpecifier stays false.
                ConverterWarningsNotes.AddComment(CodeCommentWarning.EndOfCheckedBlock);
                blockKeepsLineBreaksAtEnd = false;
                return;
            case BlockType.UncheckedBlock:
                ConverterWarningsNotes.AddComment(CodeCommentWarning.EndOfUnCheckedBlock);
                blockKeepsLineBreaksAtEnd = false;
                return;
            case BlockType.UnsafeBlock:
                ConverterWarningsNotes.AddComment(CodeCommentWarning.EndOfUnsafeBlock);
                blockKeepsLineBreaksAtEnd = false;
                return;
            case BlockType.FixedBlock:
                ConverterWarningsNotes.AddComment(CodeCommentWarning.EndOfFixedBlock);
                blockKeepsLineBreaksAtEnd = false;
                return;
            case BlockType.MethodBlock:
            case BlockType.OperatorBlock:
                isMethodOrProperty = true;
                break;
            case BlockType.ExplicitEventBlock:
                isMethodOrProperty = true;
                isExplicitEvent = true;
                break;
            case BlockType.PropertyBlock:
                isMethodOrProperty = true;
                propertyIsDone = false;
                break;
            case BlockType.EnumBlock:
                enumIsDone = false;
                isEnum = true;
                break;
            case BlockType.InterfaceBlock:
                interfaceIsDone = false;
                isInterface = true;
                break;
            case BlockType.ClassBlock:
                isClassOrStruct = true;
                break;
            case BlockType.StructBlock:
                isStruct = true;
                break;
            case BlockType.NamespaceBlock:
                isNamespace = true;
                break;
            case BlockType.UnknownBlock:
                break;
        }
        // Members and accessors are marked as having an access specifier. Properties and explicit
        // events are not, even though the first switch flags them as members.
        switch (currentBlock.Owner)
        {
            case BlockType.MethodBlock:
            case BlockType.OperatorBlock:
            case BlockType.EventAddHandlerBlock:
            case BlockType.EventRemoveHandlerBlock:
            case BlockType.GetBlock:
            case BlockType.SetBlock:
                hasAccessSpecifier = true;
                break;
            case BlockType.PropertyBlock: // Handled above.
                break;
            case BlockType.ExplicitEventBlock: // Handled above.
                break;
        }
    }

    /// <summary>
    /// Converts a C# attribute to a C++ attribute.
    /// </summary>
    internal static void ConvertAttribute(ref string attribute, out string originalAttribute)
    {
        // The converted form is built in originalAttribute, and the ref parameter may also be
        // altered by this call.
        BlockLineHelper.ClearArrayBrackets(ref attribute, out originalAttribute);
        // Ordinary replacements.
        DeclarationConverter.ConvertIsOperator(ref originalAttribute);
        DeclarationConverter.ConvertTypeOf(ref originalAttribute);
        DeclarationConverter.ConvertNewExpressions(ref originalAttribute, false);
        DeclarationConverter.ConvertToCliTypeNames(ref originalAttribute);

        // Converts every '.' outside literals into a scope operator, which also breaks decimal
        // numbers.
        StringFunctions.ReplaceOutsideLiterals(ref originalAttribute, ".", "::", true, false, true);
        // Reverses that for a dot that follows a digit, so "1.5" goes to "1::5" and back to "1.5".
        // Only the character before the dot is checked.
        for (int i = 0; i < 10; i++)
            StringFunctions.ReplaceOutsideLiterals(ref originalAttribute, i + "::", i + ".", true, true, true);

        originalAttribute = "[" + originalAttribute + "]";
    }
}
