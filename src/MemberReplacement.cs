/// <summary>
/// Describes one rule for rewriting a member of a source type into a target member, matched by
/// name, kind and parameter count, and applies it to code text by finding and splicing substrings.
/// Constructor calls, static uses and instance uses each have their own entry point. All three
/// rebuild argument lists through BuildArgumentList from ArgumentPattern. Rewritten names get the
/// DorbevoNameManglePostfix marker, which MemberReplacements.RemoveNameManglePostfix removes.
/// Static and setter forms use "::" or "-&gt;", while constructor calls use ".". Every edit works
/// on a ref string, so offsets such as start, end and position must be recomputed or kept valid
/// after each splice.
/// </summary>
internal class MemberReplacement
{
    internal string SourceMemberName;
    internal bool IsInstanceMember;
    internal bool IsMethod;
    internal bool IsConstructor;
    internal int ParameterCount;
    /// <summary>
    /// Call-shape filter used when searching for method or constructor references; it stays null
    /// for properties, whose lookups go through the search overload that takes no such filter.
    /// </summary>
    internal MethodCallShape SignatureOptions;
    internal string TargetMemberName;
    internal bool TargetIsInstanceMember;
    internal bool HasArgumentPattern;
    internal bool TargetIsConstructor;
    internal string TargetTypeName;
    /// <summary>
    /// 1-based position of the static call's argument that becomes the receiver when the target is
    /// an instance member; values below 1 leave such calls unchanged.
    /// </summary>
    internal int InstanceArgumentIndex;
    /// <summary>
    /// When set, each rewrite calls ConverterWarningsNotes.AddOriginalLine before editing.
    /// </summary>
    internal bool FlagsUsage;
    /// <summary>
    /// Comma-separated template for a rewritten argument list, read by BuildArgumentList. An item
    /// of A followed by a number picks that original argument, counting from 1. The literal
    /// instance picks the receiver expression. Any other item is copied verbatim.
    /// </summary>
    internal string ArgumentPattern;
    internal MemberReplacement(string sourceMemberName, bool isInstanceMember, bool isMethod, bool isConstructor, int parameterCount, string targetMemberName, bool targetIsInstanceMember, bool hasArgumentPattern, bool targetIsConstructor, string targetTypeName, int instanceArgumentIndex, bool flagsUsage, string argumentPattern)
    {
        SourceMemberName = sourceMemberName;
        IsInstanceMember = isInstanceMember;
        IsMethod = isMethod;
        IsConstructor = isConstructor;
        ParameterCount = parameterCount;
        TargetMemberName = targetMemberName;
        TargetIsInstanceMember = targetIsInstanceMember;
        HasArgumentPattern = hasArgumentPattern;
        TargetIsConstructor = targetIsConstructor;
        TargetTypeName = targetTypeName;
        InstanceArgumentIndex = instanceArgumentIndex;
        FlagsUsage = flagsUsage;
        ArgumentPattern = argumentPattern;
        // Only methods and constructors get a call-shape filter; ParameterCount is passed as both
        // of the last two arguments, and the fourth flag is true only when parameters are
        // expected.
        if (IsMethod || IsConstructor)
        {
            SignatureOptions = new MethodCallShape(true, IsConstructor, false, ParameterCount > 0, ParameterCount, ParameterCount);
        }
        else
        {
            SignatureOptions = null;
        }
    }
    /// <summary>
    /// Returns a new object built from the same field values, so edits to the copy leave this rule
    /// unchanged.
    /// </summary>
    internal MemberReplacement Copy
    {
        get
        {
            return new MemberReplacement(SourceMemberName, IsInstanceMember, IsMethod, IsConstructor, ParameterCount, TargetMemberName, TargetIsInstanceMember, HasArgumentPattern, TargetIsConstructor, TargetTypeName, InstanceArgumentIndex, FlagsUsage, ArgumentPattern);
        }
    }
    /// <summary>
    /// Rewrites each "new typeName(...)" whose argument count equals ParameterCount into
    /// TargetTypeName.TargetMemberName followed by a list rebuilt from ArgumentPattern. For
    /// example, with pattern "A2, A1", new Point(x, y) becomes Factory.Make(y, x). With an empty
    /// pattern the result is Factory.Make(), dropping all arguments.
    /// </summary>
    internal void ReplaceConstructorCalls(ref string code, string typeName)
    {
        int position = -1;
        // The searched text is the new keyword, one space, the type name and '('. Each search
        // restarts one character past the previous match position.
        while ((position = StringFunctions.IndexOfUnqualified(code, CSharpKeywords.NewOperator + " " + typeName + "(", position + 1, false, true, false)) > -1)
        {
            int openIndex = code.IndexOf('(', position);
            // An unbalanced '(' leaves this occurrence as it is, and the loop moves on to the next
            // match.
            int closeIndex = StringFunctions.FindClosingBracket(code, openIndex, BracketType.Round);
            if (closeIndex > -1)
            {
                string arguments = StringFunctions.GetBracketContents(code, openIndex, closeIndex).Trim();
                // Calls with a different argument count are skipped, so a rule only rewrites the
                // overload it describes.
                if (StringFunctions.SplitOutsideNesting(arguments, ',').Length == ParameterCount)
                {
                    string argumentList = BuildArgumentList(code, openIndex, "");
                    string replacement = TargetTypeName + "." + TargetMemberName + argumentList;
                    // The replaced span runs from the start of the new keyword through the closing
                    // ')', inclusive.
                    StringFunctions.ReplaceRange(ref code, position, 1 + closeIndex - position, replacement);
                    if (FlagsUsage)
                    {
                        ConverterWarningsNotes.AddOriginalLine();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Finds each static reference to SourceMemberName on typeName and hands the matched text and
    /// its bounds to ReplaceStaticOccurrence. Methods are searched with SignatureOptions, so only
    /// calls of the right shape match. Fields and properties use the search without a call-shape
    /// filter.
    /// </summary>
    internal void ReplaceStaticUsages(ref string code, string typeName, System.Collections.Generic.List<string> lines, int lineIndex, CodeOrigin scope)
    {
        int position = -1;
        int start, end;
        string matchedType, matchedQualifier;
        if (IsMethod)
        {
            while ((position = ConvSymbols.IndexOfReference(code, SourceMemberName, VariableScope.Global, position, true, typeName, false, "", false, out matchedType, out matchedQualifier, DeclarationScope.TypeName, out start, out end, SignatureOptions, false, false, scope)) > -1)
            {
                string matchedText = code.Substring(start, end - start);
                int originalStart = start;
                ReplaceStaticOccurrence(ref code, matchedText, ref start, ref end);
                position += start - originalStart;
            }
            return;
        }
        while ((position = ConvSymbols.IndexOfReferenceNL(code, SourceMemberName, VariableScope.Global, position, true, typeName, false, "", out matchedType, DeclarationScope.TypeName, out start, out end, false, false, scope)) > -1)
        {
            string matchedText = code.Substring(start, end - start);
            int originalStart = start;
            ReplaceStaticOccurrence(ref code, matchedText, ref start, ref end);
            position += start - originalStart;
        }
    }
    /// <summary>
    /// Rewrites one static occurrence spanning start to end, choosing the form from the target's
    /// kind. An instance target takes its receiver from the argument at InstanceArgumentIndex. With
    /// index 1, a call whose first argument is s becomes s-&gt;TargetMemberName plus the marker,
    /// followed by the rebuilt list when there is a pattern. A static target becomes
    /// TargetTypeName::TargetMemberName plus the marker, or a new expression when the target is a
    /// constructor. Properties with a pattern become setter or getter calls.
    /// </summary>
    internal void ReplaceStaticOccurrence(ref string code, string matchedText, ref int start, ref int end)
    {
        // Instance source members are handled by ReplaceInstanceOccurrence; a static match of one
        // is left alone.
        if (IsInstanceMember)
        {
            return;
        }
        // A method rule only rewrites matches that include the call's closing ')', so the argument
        // list can be located from end.
        if (IsMethod && !OrdinalStringExtensions.EndsWithChar(matchedText, ')'))
        {
            return;
        }
        if (FlagsUsage)
        {
            ConverterWarningsNotes.AddOriginalLine();
        }
        string memberAccess = "->";
        string scopeOperator = "::";
        string getterPrefix = FrameworkConversionMethods.GetterPrefix;
        string setterPrefix = FrameworkConversionMethods.SetterPrefix;
        if (TargetIsInstanceMember)
        {
            if (IsMethod)
            {
                // Without a valid receiver position, no instance can be taken from the arguments.
                if (InstanceArgumentIndex < 1)
                {
                    return;
                }
                // Walks back from the ')' just before end to its matching '(' to find where the
                // argument list opens.
                int argumentsStart = StringFunctions.FindOpeningBracket(code, end - 1, BracketType.Round);
                if (argumentsStart == -1)
                {
                    return;
                }
                string arguments = StringFunctions.GetBracketContents(code, argumentsStart, BracketType.Round).Trim();
                // A call with no arguments has no receiver to take, so nothing is rewritten in
                // that case.
                if (arguments.Length > 0)
                {
                    string[] argumentItems = StringFunctions.SplitOutsideNesting(arguments, ',');
                    // Too few arguments to reach InstanceArgumentIndex leaves the call unchanged.
                    if (argumentItems.Length < InstanceArgumentIndex)
                    {
                        return;
                    }
                    string instance = argumentItems[InstanceArgumentIndex - 1].Trim();
                    string replacement;
                    if (HasArgumentPattern)
                    {
                        // The receiver argument reappears only where the pattern names its A
                        // index. An instance item yields nothing here, since an empty receiver
                        // expression is passed.
                        string argumentList = BuildArgumentList(code, argumentsStart, "");
                        replacement = instance + memberAccess + TargetMemberName + "DorbevoNameManglePostfix" + argumentList;
                    }
                    else
                    {
                        // Without a pattern, the whole matched call, arguments included, becomes
                        // receiver->name plus the marker.
                        replacement = instance + memberAccess + TargetMemberName + "DorbevoNameManglePostfix";
                    }
                    StringFunctions.ReplaceRange(ref code, start, end - start, replacement);
                    end = start + matchedText.Length;
                    return;
                }
            }
        }
        else
        {
            string replacement;
            if (IsMethod)
            {
                if (HasArgumentPattern)
                {
                    int argumentsStart = StringFunctions.FindOpeningBracket(code, end - 1, BracketType.Round);
                    if (argumentsStart == -1)
                    {
                        return;
                    }
                    string argumentList = BuildArgumentList(code, argumentsStart, "");
                    replacement = TargetTypeName + scopeOperator + TargetMemberName + "DorbevoNameManglePostfix" + argumentList;
                }
                else
                {
                    // A constructor target turns the call into new TargetTypeName with the list
                    // built from ArgumentPattern; an empty pattern gives ().
                    if (TargetIsConstructor)
                    {
                        int argumentsStart = StringFunctions.FindOpeningBracket(code, end - 1, BracketType.Round);
                        if (argumentsStart == -1)
                        {
                            return;
                        }
                        string argumentList = BuildArgumentList(code, argumentsStart, "");
                        replacement = CSharpKeywords.NewOperator + " " + TargetTypeName + argumentList;
                    }
                    else
                    {
                        // Otherwise the matched span is replaced by the qualified target name and
                        // marker alone.
                        replacement = TargetTypeName + scopeOperator + TargetMemberName + "DorbevoNameManglePostfix";
                    }
                }
            }
            else
            {
                if (HasArgumentPattern)
                {
                    // The pattern is used verbatim as the getter's arguments; A-index and instance
                    // items are not substituted on this path.
                    string patternArguments = "(" + ArgumentPattern + ")";
                    string assignmentOperator, assignedValue;
                    // An assignment to the property becomes a setter call receiving the assigned
                    // value and operator; any other use becomes a getter call.
                    bool isAssignment = Functions.GetPropertyAssignment(code, matchedText, start, out assignmentOperator, out assignedValue);
                    if (isAssignment)
                    {
                        string setterName = TargetTypeName + scopeOperator + setterPrefix + TargetMemberName + "DorbevoNameManglePostfix";
                        Functions.ReplaceAssignmentWithSetter(ref code, matchedText, start, assignedValue, assignmentOperator, setterName);
                        if (ArgumentPattern.Length > 0)
                        {
                            // The setter call just written opens right after its name, at start, so
                            // the pattern goes right after its '('.
                            code = code.Insert(start + setterName.Length + 1, ArgumentPattern + ", ");
                        }
                        return;
                    }
                    else
                    {
                        replacement = TargetTypeName + scopeOperator + getterPrefix + TargetMemberName + "DorbevoNameManglePostfix" + patternArguments;
                    }
                }
                else
                {
                    replacement = TargetTypeName + scopeOperator + TargetMemberName + "DorbevoNameManglePostfix";
                }
            }
            // end moves to the end of the inserted text so the caller's offsets follow the new
            // code.
            StringFunctions.ReplaceRange(ref code, start, end - start, replacement);
            end = start + replacement.Length;
        }
    }
    /// <summary>
    /// Tries to rewrite instanceExpression.SourceMemberName, where position is the '.' and start is
    /// where instanceExpression begins, and returns true only when code was changed. A method must
    /// be called with exactly ParameterCount arguments, generic calls such as .Get&lt;T&gt;(...)
    /// included. A property must not be followed by '(' or '&lt;'. Argument lists are edited before
    /// the name so that position stays valid. Then the name is renamed in place, or the whole
    /// instance.member span becomes a static call.
    /// </summary>
    internal bool ReplaceInstanceOccurrence(ref string code, string instanceExpression, ref int start, ref int position, System.Collections.Generic.List<string> lines, ref int lineIndex, System.Text.StringBuilder output)
    {
        if (!IsInstanceMember)
        {
            return false;
        }
        // A position at or past the end of code cannot hold a member access.
        if (position >= code.Length)
        {
            return false;
        }
        string memberAccess = "->";
        string scopeOperator = "::";
        string getterPrefix = FrameworkConversionMethods.GetterPrefix;
        string setterPrefix = FrameworkConversionMethods.SetterPrefix;
        int argumentsStart = -1;
        if (IsMethod)
        {
            int typeArgumentsStart, typeArgumentsEnd;
            if (OrdinalStringExtensions.StartsWithOrdinal(code.Substring(position), "." + SourceMemberName + "<"))
            {
                typeArgumentsStart = code.IndexOf('<', position);
                typeArgumentsEnd = StringFunctions.FindGenericClose(code, typeArgumentsStart);
                if (typeArgumentsEnd == -1)
                {
                    return false;
                }
                // The generic arguments must be followed, after any whitespace, by '(' for this to
                // count as a call.
                if (typeArgumentsEnd + 1 >= code.Length || StringFunctions.NextNonWhitespaceChar(code, typeArgumentsEnd + 1) != '(')
                {
                    return false;
                }
                argumentsStart = code.IndexOf('(', typeArgumentsEnd + 1);
            }
            else
            {
                if (!OrdinalStringExtensions.StartsWithOrdinal(code.Substring(position), "." + SourceMemberName + "("))
                {
                    return false;
                }
            }
            // position marks the '.', so the argument list begins after the dot and the name. For a
            // generic call it was already set to the '(' after the closing '>'.
            if (argumentsStart == -1)
            {
                argumentsStart = position + 1 + SourceMemberName.Length;
            }
            string arguments = StringFunctions.GetBracketContents(code, argumentsStart, BracketType.Round).Trim();
            // An empty list matches only a rule with zero parameters; otherwise the split argument
            // count must equal ParameterCount.
            if (arguments.Length == 0)
            {
                if (ParameterCount > 0)
                {
                    return false;
                }
            }
            else
            {
                string[] argumentItems = StringFunctions.SplitOutsideNesting(arguments, ',');
                if (argumentItems.Length != ParameterCount)
                {
                    return false;
                }
            }
        }
        else
        {
            // A property rule matches .Name only when it is not followed by '(' or '<', which
            // keeps it off methods and generic calls of the same name.
            if (!StringFunctions.StartsWithText(code.Substring(position), "." + SourceMemberName, false, true) || OrdinalStringExtensions.StartsWithOrdinal(code.Substring(position), "." + SourceMemberName + "(") || OrdinalStringExtensions.StartsWithOrdinal(code.Substring(position), "." + SourceMemberName + "<"))
            {
                return false;
            }
        }
        if (FlagsUsage)
        {
            ConverterWarningsNotes.AddOriginalLine();
        }
        // With an instance target the receiver stays and only the text after the dot changes, so
        // s.Length can become s.size plus the marker.
        if (TargetIsInstanceMember)
        {
            bool usesGetter = false;
            int memberEnd, memberStart;
            string assignmentOperator, assignedValue, memberText;
            bool isAssignment;
            if (IsMethod)
            {
                // With a pattern, the argument list is rebuilt with instance standing for
                // instanceExpression. Without one it is removed entirely, so s.Count() is reduced
                // to s.Count before the rename.
                if (HasArgumentPattern)
                {
                    ReplaceArgumentList(ref code, argumentsStart, instanceExpression);
                }
                else
                {
                    RemoveArgumentList(ref code, argumentsStart);
                }
            }
            else
            {
                if (HasArgumentPattern)
                {
                    memberEnd = position + ".".Length + SourceMemberName.Length;
                    // The property-increment conversion runs only when line context and an output
                    // buffer are supplied.
                    if (lines != null && output != null)
                    {
                        memberStart = OrdinalStringExtensions.IndexOfOrdinal(code, SourceMemberName, position);
                        StatementConversions.ConvertPropertyIncrement(ref code, null, SourceMemberName, ref start, ref memberStart, ref position, instanceExpression, lines, ref lineIndex, output, false, "");
                    }
                    memberText = instanceExpression + "." + SourceMemberName;
                    // The assignment check looks for instanceExpression.SourceMemberName at start,
                    // before anything has been renamed.
                    isAssignment = Functions.GetPropertyAssignment(code, memberText, start, out assignmentOperator, out assignedValue);
                    if (isAssignment)
                    {
                        // Setter calls put -> between the receiver and the setter name, unlike the
                        // getter path, which keeps the dot.
                        string setterName = instanceExpression + memberAccess + setterPrefix + TargetMemberName + "DorbevoNameManglePostfix";
                        Functions.ReplaceAssignmentWithSetter(ref code, memberText, start, assignedValue, assignmentOperator, setterName);
                        if (ArgumentPattern.Length > 0)
                        {
                            code = code.Insert(start + setterName.Length + 1, ArgumentPattern + ", ");
                        }
                        return true;
                    }
                    // Reads become getter calls. The pattern goes in parentheses right after the
                    // original name, and memberEnd stays valid because the rename below happens
                    // afterwards.
                    usesGetter = true;
                    if (memberEnd == code.Length)
                    {
                        code = code + "(" + ArgumentPattern + ")";
                    }
                    else
                    {
                        code = code.Insert(memberEnd, "(" + ArgumentPattern + ")");
                    }
                }
            }
            string targetName;
            if (usesGetter)
            {
                targetName = getterPrefix + TargetMemberName + "DorbevoNameManglePostfix";
            }
            else
            {
                targetName = TargetMemberName + "DorbevoNameManglePostfix";
            }
            // Renames the member after the dot; position + 1 is the first character of
            // SourceMemberName.
            StringFunctions.ReplaceRange(ref code, position + 1, SourceMemberName.Length, targetName);
        }
        else
        {
            if (IsMethod)
            {
                if (HasArgumentPattern)
                {
                    ReplaceArgumentList(ref code, argumentsStart, instanceExpression);
                }
                else
                {
                    RemoveArgumentList(ref code, argumentsStart);
                }
                // The arguments were already adjusted. Take s.Trim(x) with pattern "instance, A1"
                // and target Str::Trim: it first becomes s.Trim(s, x). Then the span from start
                // through the name is replaced, giving Str::Trim plus the marker, then (s, x).
                string replacement = TargetTypeName + scopeOperator + TargetMemberName + "DorbevoNameManglePostfix";
                StringFunctions.ReplaceRange(ref code, start, position + 1 + SourceMemberName.Length - start, replacement);
            }
            else
            {
                string replacement;
                if (HasArgumentPattern)
                {
                    replacement = TargetTypeName + scopeOperator + getterPrefix + TargetMemberName + "DorbevoNameManglePostfix";
                }
                else
                {
                    replacement = TargetTypeName + scopeOperator + TargetMemberName + "DorbevoNameManglePostfix";
                }
                // memberEnd is the index just past the original name, computed before any
                // insertion.
                int memberEnd = position + ".".Length + SourceMemberName.Length;
                if (HasArgumentPattern)
                {
                    string assignmentOperator, assignedValue;
                    string memberText = instanceExpression + "." + SourceMemberName;
                    bool isAssignment = Functions.GetPropertyAssignment(code, memberText, start, out assignmentOperator, out assignedValue);
                    if (isAssignment)
                    {
                        string setterName = TargetTypeName + scopeOperator + setterPrefix + TargetMemberName + "DorbevoNameManglePostfix";
                        Functions.ReplaceAssignmentWithSetter(ref code, memberText, start, assignedValue, assignmentOperator, setterName);
                        if (ArgumentPattern.Length > 0)
                        {
                            code = code.Insert(start + setterName.Length + 1, ArgumentPattern + ", ");
                        }
                        return true;
                    }
                    else
                    {
                        if (memberEnd == code.Length)
                        {
                            code = code + "(" + ArgumentPattern + ")";
                        }
                        else
                        {
                            code = code.Insert(memberEnd, "(" + ArgumentPattern + ")");
                        }
                    }
                }
                // The span from the start of the receiver to the end of the name becomes the
                // static getter or plain name; the inserted "(pattern)" sits after memberEnd and
                // is kept.
                StringFunctions.ReplaceRange(ref code, start, memberEnd - start, replacement);
            }
            // position moves to just past the target type name inside the new text, so the
            // caller's scan continues from there.
            position = start + TargetTypeName.Length;
        }
        return true;
    }
    /// <summary>
    /// Deletes the parenthesized list from argumentsStart through its matching ')'; an unclosed
    /// list leaves code unchanged.
    /// </summary>
    private void RemoveArgumentList(ref string code, int argumentsStart)
    {
        int closeIndex = StringFunctions.FindClosingBracket(code, argumentsStart, BracketType.Round);
        if (closeIndex > -1)
        {
            code = code.Remove(argumentsStart, 1 + closeIndex - argumentsStart);
        }
    }
    /// <summary>
    /// Swaps the whole (...) list for the one BuildArgumentList derives from ArgumentPattern, with
    /// instance meaning instanceExpression; an unclosed list leaves code unchanged.
    /// </summary>
    private void ReplaceArgumentList(ref string code, int argumentsStart, string instanceExpression)
    {
        int closeIndex = StringFunctions.FindClosingBracket(code, argumentsStart, BracketType.Round);
        if (closeIndex > -1)
        {
            string argumentList = BuildArgumentList(code, argumentsStart, instanceExpression);
            StringFunctions.ReplaceRange(ref code, argumentsStart, 1 + closeIndex - argumentsStart, argumentList);
        }
    }
    /// <summary>
    /// Builds a parenthesized argument list from ArgumentPattern and the original arguments at
    /// argumentsStart. For pattern "A2, instance, 0", original (a, b) and instance obj, the result
    /// is (b, obj, 0). An empty pattern gives (). An A index with no matching original argument
    /// leaves an empty slot between its commas.
    /// </summary>
    private string BuildArgumentList(string code, int argumentsStart, string instanceExpression)
    {
        // With no argument list to read, the raw pattern is returned without parentheses.
        if (argumentsStart == -1)
        {
            return ArgumentPattern;
        }
        string argumentList = "(";
        if (ArgumentPattern.Length > 0)
        {
            string arguments = StringFunctions.GetBracketContents(code, argumentsStart, BracketType.Round).Trim();
            string[] originalArguments;
            if (arguments.Length > 0)
            {
                originalArguments = StringFunctions.SplitOutsideNesting(arguments, ',');
            }
            else
            {
                originalArguments = null;
            }
            string[] patternItems = StringFunctions.SplitOutsideNesting(ArgumentPattern, ',');
            for (int index = 0; index < patternItems.Length; index++)
            {
                if (index > 0)
                {
                    argumentList += ", ";
                }
                patternItems[index] = patternItems[index].Trim();
                // An item counts as an argument reference when it starts with A or a and the rest
                // is numeric; A3 maps to index 2.
                if (OrdinalStringExtensions.StartsWithChar(patternItems[index].ToUpper(), 'A') && Dorbevo.NumericConverter.IsNumeric(patternItems[index].Substring(1)))
                {
                    int argumentIndex = Dorbevo.NumericConverter.ParseInt(patternItems[index].Substring(1)) - 1;
                    if (originalArguments != null && argumentIndex >= 0 && argumentIndex < originalArguments.Length)
                    {
                        argumentList += originalArguments[argumentIndex].Trim();
                    }
                }
                else
                {
                    // Only the exact lowercase text instance is replaced by the receiver
                    // expression.
                    if (patternItems[index] == "instance")
                    {
                        argumentList += instanceExpression;
                    }
                    else
                    {
                        argumentList += patternItems[index];
                    }
                }
            }
        }
        return argumentList + ")";
    }
}
