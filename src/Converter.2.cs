/*
 * Rewrites member accesses on a C# string or StringBuilder variable into C++ text by editing one
 * statement string in place. Both methods take the statement, the identifier's start index
 * (charIndex) and the index just past it (scopeEndIndex), and hand them back by reference still
 * pointing at the identifier after each rewrite, so the caller can keep scanning.
 * ConvertMethodExpression handles the StringBuilder members and ConvertMethodExpression2 handles
 * the string members, choosing Boost algorithms, MFC CString methods or std::wstring members
 * according to ConversionOptions. Most branches return at the first match, so the order of the
 * checks decides which rewrite wins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

internal static partial class Converter
{
    /// <summary>
    /// Tries the StringBuilder member rewrites one after another and stops at the first helper call
    /// that reports a change. Only the Append, AppendLine, Remove, Replace and Insert rewrites go
    /// on to call EndOfVariableRangeChanged with "StringBuilder", passing charIndex by reference so
    /// that call can move it.
    /// </summary>
    internal static void ConvertMethodExpression(ref string sourceCode, string identifier, ref int charIndex, ref int scopeEndIndex)
    {
        // The bound check keeps Substring from being asked for a start past the end of the text,
        // which would throw. ReplaceMemberExpression is given both setLength and length, and
        // starts at scopeEndIndex + 1, the character after the '.' that follows the identifier.
        if (scopeEndIndex < sourceCode.Length && SimpleLoopHelpers.EndsWith(sourceCode.Substring(scopeEndIndex), ".Length"))
        {
            StringHelpers.ReplaceMemberExpression(ref sourceCode, "Length", "setLength", "length", scopeEndIndex + 1);
            return;
        }
        // Unlike the neighbouring checks, this one has no bound check before it, so
        // SubstringReplace receives scopeEndIndex unchecked.
        if (StringHelpers.SubstringReplace(ref sourceCode, scopeEndIndex, "MaxCapacity", "maxCapacity()"))
        {
            return;
        }
        else if (scopeEndIndex < sourceCode.Length && SimpleLoopHelpers.EndsWith(sourceCode.Substring(scopeEndIndex), ".EnsureCapacity") && StringHelpers.MemberFunctionReplace(ref sourceCode, scopeEndIndex, "EnsureCapacity", "ensureCapacity", 1))
        {
            // EnsureCapacity is rewritten only if the text matches ".EnsureCapacity" and
            // MemberFunctionReplace also succeeds with a trailing argument of 1. If either test
            // fails, control falls through to the Capacity check.
            return;
        }
        else if (scopeEndIndex < sourceCode.Length && SimpleLoopHelpers.EndsWith(sourceCode.Substring(scopeEndIndex), ".Capacity"))
        {
            // Capacity follows the same pattern as Length, with ensureCapacity and capacity as the
            // two replacement names.
            StringHelpers.ReplaceMemberExpression(ref sourceCode, "Capacity", "ensureCapacity", "capacity", scopeEndIndex + 1);
            return;
        }
        if (StringHelpers.MemberFunctionReplace(ref sourceCode, scopeEndIndex, "Clear", "clear", 0))
        {
            return;
        }
        // ToString is tried first with a trailing argument of 0 and then with 2. Whichever call
        // succeeds first ends the method.
        if (StringHelpers.MemberFunctionReplace(ref sourceCode, scopeEndIndex, "ToString", "toString", 0))
        {
            return;
        }
        else if (StringHelpers.MemberFunctionReplace(ref sourceCode, scopeEndIndex, "ToString", "toString", 2))
        {
            return;
        }
        // In this group each call that succeeds then reports the changed StringBuilder range.
        // Append is tried before the two AppendLine forms, and AppendLine is tried with 0 before
        // 1.
        if (StringHelpers.MemberFunctionReplace(ref sourceCode, scopeEndIndex, "Append", "append", 1))
        {
            EndOfVariableRangeChanged(ref sourceCode, "StringBuilder", ref charIndex, scopeEndIndex);
        }
        else if (StringHelpers.MemberFunctionReplace(ref sourceCode, scopeEndIndex, "AppendLine", "appendLine", 0))
        {
            EndOfVariableRangeChanged(ref sourceCode, "StringBuilder", ref charIndex, scopeEndIndex);
        }
        else if (StringHelpers.MemberFunctionReplace(ref sourceCode, scopeEndIndex, "AppendLine", "appendLine", 1))
        {
            EndOfVariableRangeChanged(ref sourceCode, "StringBuilder", ref charIndex, scopeEndIndex);
        }
        else if (StringHelpers.MemberFunctionReplace(ref sourceCode, scopeEndIndex, "Remove", "remove", 2))
        {
            EndOfVariableRangeChanged(ref sourceCode, "StringBuilder", ref charIndex, scopeEndIndex);
        }
        else if (StringHelpers.MemberFunctionReplace(ref sourceCode, scopeEndIndex, "Replace", "replace", 2))
        {
            EndOfVariableRangeChanged(ref sourceCode, "StringBuilder", ref charIndex, scopeEndIndex);
        }
        else if (StringHelpers.MemberFunctionReplace(ref sourceCode, scopeEndIndex, "Insert", "insert", 2))
        {
            EndOfVariableRangeChanged(ref sourceCode, "StringBuilder", ref charIndex, scopeEndIndex);
        }
    }

    /// <summary>
    /// Converts one member access on a string variable. It runs the optional Boost rewrites first,
    /// then the Split and Equals rewrites, the comparisons with Placeholders.EmptyStringLiteral,
    /// the MFC or std::wstring renames, Remove/Insert, Length, GetEnumerator and finally Contains.
    /// Some steps do not return (the StringChar indexer, a failed Remove or Insert), so a later
    /// step can still act on the same text.
    /// </summary>
    internal static void ConvertMethodExpression2(ref string sourceCode, string identifier, ref int charIndex, ref int scopeEndIndex)
    {
        if (!ConversionOptions.UseMfcCString)
        {
            // IdentifierBegin may move charIndex and scopeEndIndex, so every index used below is
            // taken after this call.
            ExpressionConversion.IdentifierBegin(ref sourceCode, ref charIndex, ref scopeEndIndex);
        }
        // Stops when nothing follows the identifier. The Substring(scopeEndIndex) calls below rely
        // on the index lying inside the text.
        if (scopeEndIndex >= sourceCode.Length)
        {
            return;
        }
        CPlusConstants.IdentifierBeginReplacement(ref sourceCode, identifier);
        // The locals are declared up front, one set per branch. Each numbered argument group
        // belongs to exactly one branch.
        int probableParenthesisIndex, argumentEndIndex;
        string argument;
        string[] tokenizedArgument;
        int argument2BeginIndex, argument2EndIndex;
        string argument2;
        int argument3BeginIndex, argument3EndIndex;
        string argument3;
        int argument4BeginIndex, argument4EndIndex;
        string argument4;
        int argument5BeginIndex, argument5EndIndex;
        string argument5;
        int argument6BeginIndex, argument6EndIndex;
        string argument6;
        int argument7BeginIndex, argument7EndIndex;
        string argument7;
        int argument8BeginIndex, argument8EndIndex;
        string argument8;
        int argument9BeginIndex, argument9EndIndex;
        string argument9;
        int argument10BeginIndex, argument10EndIndex;
        string argument10;
        int argument11BeginIndex, argument11EndIndex;
        string argument11;
        string[] arguments;
        int argument12BeginIndex, argument12EndIndex;
        string argument12;
        int signIndex;
        string remainder;
        int emptyStringIndex;
        string replaceMethod;
        int parenthesisIndex, parenthesisEndIndex;
        string remainderStart, functionArguments;
        int removeParenthesisIndex, removeEndIndex, insertParenthesisIndex, insertEndIndex, containsParenthesisIndex, containsEndIndex;
        string containsArgument, findMethod;
        int offset;

        // Boost rewrites apply only when Boost is enabled and MFC CString is not. Every pattern
        // matched in this block returns, even when its argument check fails and the text is left
        // unchanged.
        if (ConversionOptions.UseBoostLibrary && !ConversionOptions.UseMfcCString)
        {
            // The replacement covers charIndex through the closing parenthesis. For "x =
            // s.Replace("a", "b");" with charIndex 4, the parenthesis closes at 22, so the length
            // is 1 + 22 - 4 = 19, exactly "s.Replace("a", "b")", and the result is "x =
            // boost::replace_all_copy(s, "a", "b");".
            if (SimpleLoopHelpers.EndsWith(sourceCode.Substring(scopeEndIndex), ".Replace("))
            {
                probableParenthesisIndex = SimpleLoopHelpers.IndexOf(sourceCode, '(', scopeEndIndex);
                argumentEndIndex = Find.MatchingParenthesisIndex(sourceCode, probableParenthesisIndex, BracketType.Round);
                argument = Find.BracketContents(sourceCode, probableParenthesisIndex, argumentEndIndex).Trim();
                if (argument.Length > 0)
                {
                    tokenizedArgument = Conversion.SplitStringExceptInQuotations(argument, ',');
                    // The call is converted only when it has exactly two arguments and the first
                    // is not a char literal. Commas inside quotes do not split the arguments.
                    if (tokenizedArgument.Length == 2 && !Literals.IsCharLiteral(tokenizedArgument[0]))
                    {
                        Conversion.SmartStringReplace(ref sourceCode, charIndex, 1 + argumentEndIndex - charIndex, "boost::replace_all_copy(" + identifier + ", " + argument + ")");
                        EndOfVariableRangeChanged(ref sourceCode, "System.String", charIndex);
                        // The identifier has moved inside the new call text, so charIndex is found
                        // again by searching from the old start. scopeEndIndex is then rebuilt
                        // from it.
                        charIndex = Conversion.NextIdentifierIndex(sourceCode, identifier, charIndex, false, true);
                        scopeEndIndex = charIndex + identifier.Length;
                    }
                }
                return;
            }
            // Trim, TrimStart and TrimEnd are converted only when called with no arguments, giving
            // trim_copy, trim_left_copy and trim_right_copy. A call with any argument is left as
            // written.
            if (SimpleLoopHelpers.EndsWith(sourceCode.Substring(scopeEndIndex), ".Trim("))
            {
                argument2BeginIndex = SimpleLoopHelpers.IndexOf(sourceCode, '(', scopeEndIndex);
                argument2EndIndex = Find.MatchingParenthesisIndex(sourceCode, argument2BeginIndex, BracketType.Round);
                argument2 = Find.BracketContents(sourceCode, argument2BeginIndex, argument2EndIndex).Trim();
                if (argument2.Length == 0)
                {
                    Conversion.SmartStringReplace(ref sourceCode, charIndex, 1 + argument2EndIndex - charIndex, "boost::trim_copy(" + identifier + ")");
                    EndOfVariableRangeChanged(ref sourceCode, "System.String", charIndex);
                    charIndex = Conversion.NextIdentifierIndex(sourceCode, identifier, charIndex, false, true);
                    scopeEndIndex = charIndex + identifier.Length;
                }
                return;
            }
            if (SimpleLoopHelpers.EndsWith(sourceCode.Substring(scopeEndIndex), ".TrimStart("))
            {
                argument3BeginIndex = SimpleLoopHelpers.IndexOf(sourceCode, '(', scopeEndIndex);
                argument3EndIndex = Find.MatchingParenthesisIndex(sourceCode, argument3BeginIndex, BracketType.Round);
                argument3 = Find.BracketContents(sourceCode, argument3BeginIndex, argument3EndIndex).Trim();
                if (argument3.Length == 0)
                {
                    Conversion.SmartStringReplace(ref sourceCode, charIndex, 1 + argument3EndIndex - charIndex, "boost::trim_left_copy(" + identifier + ")");
                    EndOfVariableRangeChanged(ref sourceCode, "System.String", charIndex);
                    charIndex = Conversion.NextIdentifierIndex(sourceCode, identifier, charIndex, false, true);
                    scopeEndIndex = charIndex + identifier.Length;
                }
                return;
            }
            if (SimpleLoopHelpers.EndsWith(sourceCode.Substring(scopeEndIndex), ".TrimEnd("))
            {
                argument4BeginIndex = SimpleLoopHelpers.IndexOf(sourceCode, '(', scopeEndIndex);
                argument4EndIndex = Find.MatchingParenthesisIndex(sourceCode, argument4BeginIndex, BracketType.Round);
                argument4 = Find.BracketContents(sourceCode, argument4BeginIndex, argument4EndIndex).Trim();
                if (argument4.Length == 0)
                {
                    Conversion.SmartStringReplace(ref sourceCode, charIndex, 1 + argument4EndIndex - charIndex, "boost::trim_right_copy(" + identifier + ")");
                    EndOfVariableRangeChanged(ref sourceCode, "System.String", charIndex);
                    charIndex = Conversion.NextIdentifierIndex(sourceCode, identifier, charIndex, false, true);
                    scopeEndIndex = charIndex + identifier.Length;
                }
                return;
            }
            // StartsWith and EndsWith need exactly one non-empty argument. These two branches do
            // not call EndOfVariableRangeChanged; only the branches that produce a string copy
            // make that call.
            if (SimpleLoopHelpers.EndsWith(sourceCode.Substring(scopeEndIndex), ".StartsWith("))
            {
                argument5BeginIndex = SimpleLoopHelpers.IndexOf(sourceCode, '(', scopeEndIndex);
                argument5EndIndex = Find.MatchingParenthesisIndex(sourceCode, argument5BeginIndex, BracketType.Round);
                argument5 = Find.BracketContents(sourceCode, argument5BeginIndex, argument5EndIndex).Trim();
                if (argument5.Length > 0 && Conversion.SplitStringExceptInQuotations(argument5, ',').Length == 1)
                {
                    Conversion.SmartStringReplace(ref sourceCode, charIndex, 1 + argument5EndIndex - charIndex, "boost::starts_with(" + identifier + ", " + argument5 + ")");
                    charIndex = Conversion.NextIdentifierIndex(sourceCode, identifier, charIndex, false, true);
                    scopeEndIndex = charIndex + identifier.Length;
                }
                return;
            }
            if (SimpleLoopHelpers.EndsWith(sourceCode.Substring(scopeEndIndex), ".EndsWith("))
            {
                argument6BeginIndex = SimpleLoopHelpers.IndexOf(sourceCode, '(', scopeEndIndex);
                argument6EndIndex = Find.MatchingParenthesisIndex(sourceCode, argument6BeginIndex, BracketType.Round);
                argument6 = Find.BracketContents(sourceCode, argument6BeginIndex, argument6EndIndex).Trim();
                if (argument6.Length > 0 && Conversion.SplitStringExceptInQuotations(argument6, ',').Length == 1)
                {
                    Conversion.SmartStringReplace(ref sourceCode, charIndex, 1 + argument6EndIndex - charIndex, "boost::ends_with(" + identifier + ", " + argument6 + ")");
                    charIndex = Conversion.NextIdentifierIndex(sourceCode, identifier, charIndex, false, true);
                    scopeEndIndex = charIndex + identifier.Length;
                }
                return;
            }
            // With no arguments, ToUpper becomes to_upper_copy(s). With a single argument, it is
            // converted only if that argument is CultureInfo.InvariantCulture, short or fully
            // qualified, which adds std::locale(""). Any other argument leaves the call unchanged.
            if (SimpleLoopHelpers.EndsWith(sourceCode.Substring(scopeEndIndex), ".ToUpper("))
            {
                argument7BeginIndex = SimpleLoopHelpers.IndexOf(sourceCode, '(', scopeEndIndex);
                argument7EndIndex = Find.MatchingParenthesisIndex(sourceCode, argument7BeginIndex, BracketType.Round);
                argument7 = Find.BracketContents(sourceCode, argument7BeginIndex, argument7EndIndex).Trim();
                if (argument7.Length == 0)
                {
                    Conversion.SmartStringReplace(ref sourceCode, charIndex, 1 + argument7EndIndex - charIndex, "boost::to_upper_copy(" + identifier + ")");
                    EndOfVariableRangeChanged(ref sourceCode, "System.String", charIndex);
                    charIndex = Conversion.NextIdentifierIndex(sourceCode, identifier, charIndex, false, true);
                    scopeEndIndex = charIndex + identifier.Length;
                    return;
                }
                else if (Conversion.SplitStringExceptInQuotations(argument7, ',').Length == 1)
                {
                    if (argument7 == "CultureInfo.InvariantCulture" || argument7 == "System.Globalization.CultureInfo.InvariantCulture")
                    {
                        Conversion.SmartStringReplace(ref sourceCode, charIndex, 1 + argument7EndIndex - charIndex, "boost::to_upper_copy(" + identifier + ", std::locale(\"\"))");
                        EndOfVariableRangeChanged(ref sourceCode, "System.String", charIndex);
                        charIndex = Conversion.NextIdentifierIndex(sourceCode, identifier, charIndex, false, true);
                        scopeEndIndex = charIndex + identifier.Length;
                    }
                }
                return;
            }
            // ToUpperInvariant() gives the same output as ToUpper(CultureInfo.InvariantCulture)
            // above.
            if (SimpleLoopHelpers.EndsWith(sourceCode.Substring(scopeEndIndex), ".ToUpperInvariant("))
            {
                argument8BeginIndex = SimpleLoopHelpers.IndexOf(sourceCode, '(', scopeEndIndex);
                argument8EndIndex = Find.MatchingParenthesisIndex(sourceCode, argument8BeginIndex, BracketType.Round);
                argument8 = Find.BracketContents(sourceCode, argument8BeginIndex, argument8EndIndex).Trim();
                if (argument8.Length == 0)
                {
                    Conversion.SmartStringReplace(ref sourceCode, charIndex, 1 + argument8EndIndex - charIndex, "boost::to_upper_copy(" + identifier + ", std::locale(\"\"))");
                    EndOfVariableRangeChanged(ref sourceCode, "System.String", charIndex);
                    charIndex = Conversion.NextIdentifierIndex(sourceCode, identifier, charIndex, false, true);
                    scopeEndIndex = charIndex + identifier.Length;
                }
                return;
            }
            // Mirrors the ToUpper branch for lower case, including the InvariantCulture case that
            // adds std::locale("").
            if (SimpleLoopHelpers.EndsWith(sourceCode.Substring(scopeEndIndex), ".ToLower("))
            {
                argument9BeginIndex = SimpleLoopHelpers.IndexOf(sourceCode, '(', scopeEndIndex);
                argument9EndIndex = Find.MatchingParenthesisIndex(sourceCode, argument9BeginIndex, BracketType.Round);
                argument9 = Find.BracketContents(sourceCode, argument9BeginIndex, argument9EndIndex).Trim();
                if (argument9.Length == 0)
                {
                    Conversion.SmartStringReplace(ref sourceCode, charIndex, 1 + argument9EndIndex - charIndex, "boost::to_lower_copy(" + identifier + ")");
                    EndOfVariableRangeChanged(ref sourceCode, "System.String", charIndex);
                    charIndex = Conversion.NextIdentifierIndex(sourceCode, identifier, charIndex, false, true);
                    scopeEndIndex = charIndex + identifier.Length;
                    return;
                }
                else if (Conversion.SplitStringExceptInQuotations(argument9, ',').Length == 1)
                {
                    if (argument9 == "CultureInfo.InvariantCulture" || argument9 == "System.Globalization.CultureInfo.InvariantCulture")
                    {
                        Conversion.SmartStringReplace(ref sourceCode, charIndex, 1 + argument9EndIndex - charIndex, "boost::to_lower_copy(" + identifier + ", std::locale(\"\"))");
                        EndOfVariableRangeChanged(ref sourceCode, "System.String", charIndex);
                        charIndex = Conversion.NextIdentifierIndex(sourceCode, identifier, charIndex, false, true);
                        scopeEndIndex = charIndex + identifier.Length;
                    }
                }
                return;
            }
            // ToLowerInvariant() gives the same output as ToLower(CultureInfo.InvariantCulture).
            if (SimpleLoopHelpers.EndsWith(sourceCode.Substring(scopeEndIndex), ".ToLowerInvariant("))
            {
                argument10BeginIndex = SimpleLoopHelpers.IndexOf(sourceCode, '(', scopeEndIndex);
                argument10EndIndex = Find.MatchingParenthesisIndex(sourceCode, argument10BeginIndex, BracketType.Round);
                argument10 = Find.BracketContents(sourceCode, argument10BeginIndex, argument10EndIndex).Trim();
                if (argument10.Length == 0)
                {
                    Conversion.SmartStringReplace(ref sourceCode, charIndex, 1 + argument10EndIndex - charIndex, "boost::to_lower_copy(" + identifier + ", std::locale(\"\"))");
                    EndOfVariableRangeChanged(ref sourceCode, "System.String", charIndex);
                    charIndex = Conversion.NextIdentifierIndex(sourceCode, identifier, charIndex, false, true);
                    scopeEndIndex = charIndex + identifier.Length;
                }
                return;
            }
        }
        // Split is handled whenever MFC CString is off, whether or not Boost is on. It returns
        // after the check even when nothing is rewritten.
        if (!ConversionOptions.UseMfcCString && SimpleLoopHelpers.EndsWith(sourceCode.Substring(scopeEndIndex), ".Split("))
        {
            argument11BeginIndex = SimpleLoopHelpers.IndexOf(sourceCode, '(', scopeEndIndex);
            argument11EndIndex = Find.MatchingParenthesisIndex(sourceCode, argument11BeginIndex, BracketType.Round);
            // MatchingParenthesisIndex gives -1 here when no closing parenthesis is found, and the
            // rewrite is then skipped.
            if (argument11EndIndex > -1)
            {
                argument11 = Find.BracketContents(sourceCode, argument11BeginIndex, argument11EndIndex).Trim();
                arguments = Conversion.SplitStringExceptInQuotations(argument11, ',');
                // Only a single char-literal separator is converted, for example s.Split(',')
                // becomes the string helper's split(s, ','). Any other argument list stays as
                // written.
                if (arguments.Length == 1 && Literals.IsCharLiteral(argument11))
                {
                    Conversion.SmartStringReplace(ref sourceCode, charIndex, 1 + argument11EndIndex - charIndex, CPlusTargetHelperClasses.StringHelperClassName + "::split(" + identifier + ", " + argument11 + ")");
                    // Records that the string helper class is now referenced by the converted
                    // code.
                    HelperClassUsage.Add(TargetHelperClasses.StringHelper);
                }
            }
            return;
        }
        // Equals with exactly one argument becomes an operator comparison. The replacement starts
        // at scopeEndIndex, the '.', and runs through the closing parenthesis.
        if (SimpleLoopHelpers.EndsWith(sourceCode.Substring(scopeEndIndex), ".Equals("))
        {
            argument12BeginIndex = SimpleLoopHelpers.IndexOf(sourceCode, '(', scopeEndIndex);
            argument12EndIndex = Find.MatchingParenthesisIndex(sourceCode, argument12BeginIndex, BracketType.Round);
            argument12 = Find.BracketContents(sourceCode, argument12BeginIndex, argument12EndIndex).Trim();
            if (argument12.Length > 0 && Conversion.SplitStringExceptInQuotations(argument12, ',').Length == 1)
            {
                // Negated form: for "!s.Equals(t)", charIndex is 1, scopeEndIndex is 2 and the
                // parenthesis closes at 11. The length 1 + 11 - 2 = 10 covers ".Equals(t)", giving
                // "!s != t", and removing the '!' then leaves "s != t".
                if (Conversion.PreviousCharIgnoringSpaces(sourceCode, charIndex - 1) == '!')
                {
                    // The replacement is made before the '!' is removed. The '!' lies before
                    // charIndex, so it keeps its position, while removing it first would shift
                    // scopeEndIndex and argument12EndIndex by one.
                    Conversion.SmartStringReplace(ref sourceCode, scopeEndIndex, 1 + argument12EndIndex - scopeEndIndex, " != " + argument12);
                    signIndex = SimpleLoopHelpers.LastIndexOf(sourceCode, '!', charIndex - 1);
                    sourceCode = sourceCode.Remove(signIndex, 1);
                    // The search restarts at the removed '!' position, where the identifier now
                    // begins.
                    charIndex = Conversion.NextIdentifierIndex(sourceCode, identifier, signIndex, false, true);
                    scopeEndIndex = charIndex + identifier.Length;
                    return;
                }
                else
                {
                    // Plain form: "s.Equals(t)" becomes "s == t", and the identifier stays at
                    // charIndex.
                    Conversion.SmartStringReplace(ref sourceCode, scopeEndIndex, 1 + argument12EndIndex - scopeEndIndex, " == " + argument12);
                }
            }
            return;
        }
        // Handles an assignment or comparison against Placeholders.EmptyStringLiteral, written
        // with or without a space after == or !=. The marker is replaced with a C++ empty string
        // literal "".
        remainder = sourceCode.Substring(scopeEndIndex).TrimStart();
        if (SimpleLoopHelpers.EndsWith(remainder, "= " + Placeholders.EmptyStringLiteral) || SimpleLoopHelpers.EndsWith(remainder, "== " + Placeholders.EmptyStringLiteral) || SimpleLoopHelpers.EndsWith(remainder, "==" + Placeholders.EmptyStringLiteral) || SimpleLoopHelpers.EndsWith(remainder, "!= " + Placeholders.EmptyStringLiteral) || SimpleLoopHelpers.EndsWith(remainder, "!=" + Placeholders.EmptyStringLiteral))
        {
            // The search starts at scopeEndIndex, so the first occurrence of the marker after the
            // identifier is the one replaced.
            emptyStringIndex = SimpleLoopHelpers.IndexOf(sourceCode, Placeholders.EmptyStringLiteral, scopeEndIndex);
            Conversion.SmartStringReplace(ref sourceCode, emptyStringIndex, Placeholders.EmptyStringLiteral.Length, "\"\"");
            return;
        }
        if (ConversionOptions.UseMfcCString)
        {
            // For MFC CString, CompareTo becomes Compare.
            if (StringHelpers.SubstringReplace(ref sourceCode, scopeEndIndex, "CompareTo", "Compare"))
            {
                return;
            }
            // A self-assignment such as "s = s.Trim();" is recognised only when the trimmed text
            // before the identifier is exactly the identifier followed by " =".
            if (charIndex > 0 && sourceCode.Substring(0, charIndex).Trim() == identifier + " =")
            {
                replaceMethod = "";
                if (SimpleLoopHelpers.EndsWith(sourceCode.Substring(scopeEndIndex), ".Replace("))
                {
                    replaceMethod = "Replace";
                }
                else if (SimpleLoopHelpers.EndsWith(sourceCode.Substring(scopeEndIndex), ".TrimEnd("))
                {
                    replaceMethod = "TrimEnd";
                }
                else if (SimpleLoopHelpers.EndsWith(sourceCode.Substring(scopeEndIndex), ".TrimStart("))
                {
                    replaceMethod = "TrimStart";
                }
                else if (SimpleLoopHelpers.EndsWith(sourceCode.Substring(scopeEndIndex), ".Trim("))
                {
                    replaceMethod = "Trim";
                }
                // When several patterns could match, the first in the order Replace, TrimEnd,
                // TrimStart, Trim is chosen.
                if (replaceMethod.Length > 0)
                {
                    parenthesisIndex = SimpleLoopHelpers.IndexOf(sourceCode, '(', scopeEndIndex);
                    parenthesisEndIndex = Find.MatchingParenthesisIndex(sourceCode, parenthesisIndex, BracketType.Round);
                    if (parenthesisEndIndex > -1)
                    {
                        // The statement must end at the closing parenthesis, allowing only spaces
                        // and semicolons after it. "s = s.Trim(); x++;" is therefore not
                        // converted.
                        if (parenthesisEndIndex == sourceCode.Length - 1 || sourceCode.Substring(parenthesisEndIndex + 1).Trim(' ', ';').Length == 0)
                        {
                            // The statement is rebuilt as remainderStart followed by an in-place
                            // call. No assignment text is written after remainderStart.
                            remainderStart = Conversion.AddHardCodedCastToEveryStringItIsNecessaryToConvertStatement(sourceCode);
                            functionArguments = Find.BracketContents(sourceCode, parenthesisIndex, BracketType.Round).Trim();
                            if (replaceMethod == "Replace")
                            {
                                // Replace keeps the original call text from the identifier
                                // onwards, so "s = s.Replace(a, b);" is rebuilt as remainderStart
                                // + "s.Replace(a, b);".
                                sourceCode = remainderStart + sourceCode.Substring(charIndex);
                            }
                            else if (replaceMethod == "TrimEnd")
                            {
                                sourceCode = remainderStart + identifier + ".TrimRight(" + functionArguments + ");";
                            }
                            else if (replaceMethod == "TrimStart")
                            {
                                sourceCode = remainderStart + identifier + ".TrimLeft(" + functionArguments + ");";
                            }
                            else if (replaceMethod == "Trim")
                            {
                                // Trim becomes two calls with the same arguments. For "s =
                                // s.Trim();" the new tail is "s.TrimLeft(); s.TrimRight();".
                                sourceCode = remainderStart + identifier + ".TrimLeft(" + functionArguments + "); " + identifier + ".TrimRight(" + functionArguments + ");";
                            }
                            else
                            {
                                return;
                            }
                            // The whole statement was replaced, so the identifier is searched for
                            // again from index 0.
                            charIndex = Conversion.NextIdentifierIndex(sourceCode, identifier, 0, false, true);
                            scopeEndIndex = charIndex + identifier.Length;
                            return;
                        }
                    }
                }
            }
        }
        if (!ConversionOptions.UseMfcCString)
        {
            // For std::wstring, CompareTo becomes compare.
            if (StringHelpers.SubstringReplace(ref sourceCode, scopeEndIndex, "CompareTo", "compare"))
            {
                return;
            }
            else if (StringHelpers.SubstringReplace(ref sourceCode, scopeEndIndex, "IndexOf", "find") || StringHelpers.SubstringReplace(ref sourceCode, scopeEndIndex, "LastIndexOf", "rfind") || StringHelpers.SubstringReplace(ref sourceCode, scopeEndIndex, "IndexOfAny", "find_first_of") || StringHelpers.SubstringReplace(ref sourceCode, scopeEndIndex, "LastIndexOfAny", "find_last_of"))
            {
                // The four renames are joined with ||, so at most one is applied: the first that
                // succeeds. ConvertInstrFunction then receives the renamed call, and charIndex and
                // scopeEndIndex by reference.
                ExpressionConversion.ConvertInstrFunction(ref sourceCode, ref charIndex, ref scopeEndIndex);
                return;
            }
        }
        // With StringChar handling, the indexer is rewritten through ReplaceIndexer with "Chars".
        // There is no return here, so the later checks still run on the changed text.
        if (StringSettings.StringHandling == StringHandlingOptions.StringChar)
        {
            StringHelpers.ReplaceIndexer(ref sourceCode, identifier, charIndex, "Chars");
        }
        if (ConversionOptions.UseMfcCString)
        {
            // For MFC CString, Remove becomes Delete.
            if (StringHelpers.SubstringReplace(ref sourceCode, scopeEndIndex, "Remove", "Delete"))
            {
                return;
            }
        }
        else if (SimpleLoopHelpers.EndsWith(sourceCode.Substring(scopeEndIndex), ".Remove("))
        {
            // For std::wstring, Remove is converted only when the identifier starts the statement
            // or the statement assigns back to the same identifier. Otherwise a conversion note is
            // recorded and the call is left as written.
            if (charIndex == 0 || sourceCode.Substring(0, charIndex).Trim().Length == 0 || sourceCode.Substring(0, charIndex).Trim() == identifier + " =")
            {
                removeParenthesisIndex = SimpleLoopHelpers.IndexOf(sourceCode, '(', scopeEndIndex);
                removeEndIndex = Find.MatchingParenthesisIndex(sourceCode, removeParenthesisIndex, BracketType.Round);
                // The call must also be followed by a semicolon or the end of the line, as judged
                // by SemicolonOrEndOfLine. If it is not, a note is added instead.
                if (CPlusConstants.SemicolonOrEndOfLine(sourceCode, removeEndIndex + 1))
                {
                    if (sourceCode.Substring(0, charIndex).Trim() == identifier + " =")
                    {
                        // Self-assignment: "s = s.Remove(2, 3);" is rebuilt from the cast-adding
                        // helper's result, then "s.erase", then the original text from '('
                        // onwards.
                        sourceCode = Conversion.AddHardCodedCastToEveryStringItIsNecessaryToConvertStatement(sourceCode) + identifier + ".erase" + sourceCode.Substring(removeParenthesisIndex);
                        // The identifier is found again from the start of the text, so its first
                        // occurrence is taken.
                        charIndex = SimpleLoopHelpers.IndexOf(sourceCode, identifier);
                        scopeEndIndex = charIndex + identifier.Length;
                    }
                    else
                    {
                        // A bare statement "s.Remove(2, 3);" is renamed in place to "s.erase(2,
                        // 3);", and charIndex does not move.
                        Conversion.SmartStringReplace(ref sourceCode, scopeEndIndex, ".Remove".Length, ".erase");
                    }
                    EndOfVariableRangeChanged(ref sourceCode, "System.String", ref charIndex, scopeEndIndex);
                }
                else
                {
                    ConversionNotes.Add(SourceMessages.NoNativeEquivalentForStringRemoveUnlessAssigningToString);
                }
            }
            else
            {
                ConversionNotes.Add(SourceMessages.NoNativeEquivalentForStringRemoveUnlessAssigningToString);
            }
        }
        // Insert follows the same rules as Remove: statement start or self-assignment, then a
        // semicolon or end of line, producing insert. Otherwise a conversion note is recorded.
        if (!ConversionOptions.UseMfcCString && SimpleLoopHelpers.EndsWith(sourceCode.Substring(scopeEndIndex), ".Insert("))
        {
            if (charIndex == 0 || sourceCode.Substring(0, charIndex).Trim().Length == 0 || sourceCode.Substring(0, charIndex).Trim() == identifier + " =")
            {
                insertParenthesisIndex = SimpleLoopHelpers.IndexOf(sourceCode, '(', scopeEndIndex);
                insertEndIndex = Find.MatchingParenthesisIndex(sourceCode, insertParenthesisIndex, BracketType.Round);
                if (CPlusConstants.SemicolonOrEndOfLine(sourceCode, insertEndIndex + 1))
                {
                    if (sourceCode.Substring(0, charIndex).Trim() == identifier + " =")
                    {
                        sourceCode = Conversion.AddHardCodedCastToEveryStringItIsNecessaryToConvertStatement(sourceCode) + identifier + ".insert" + sourceCode.Substring(insertParenthesisIndex);
                        charIndex = SimpleLoopHelpers.IndexOf(sourceCode, identifier);
                        scopeEndIndex = charIndex + identifier.Length;
                    }
                    else
                    {
                        Conversion.SmartStringReplace(ref sourceCode, scopeEndIndex, ".Insert".Length, ".insert");
                    }
                    EndOfVariableRangeChanged(ref sourceCode, "System.String", ref charIndex, scopeEndIndex);
                }
                else
                {
                    ConversionNotes.Add(SourceMessages.NoNativeEquivalentForStringInsertUnlessAssigningToString);
                }
            }
            else
            {
                ConversionNotes.Add(SourceMessages.NoNativeEquivalentForStringInsertUnlessAssigningToString);
            }
        }
        // The "Length()" form, under StringChar handling, is tried before the bare "Length" form.
        // For MFC both map to GetLength(), and for std::wstring both map to length().
        if (ConversionOptions.UseMfcCString)
        {
            if (StringSettings.StringHandling == StringHandlingOptions.StringChar && StringHelpers.SubstringReplace(ref sourceCode, scopeEndIndex, "Length()", "GetLength()"))
            {
                return;
            }
            else if (StringHelpers.SubstringReplace(ref sourceCode, scopeEndIndex, "Length", "GetLength()"))
            {
                return;
            }
        }
        else if (StringSettings.StringHandling == StringHandlingOptions.StringChar && StringHelpers.SubstringReplace(ref sourceCode, scopeEndIndex, "Length()", "length()"))
        {
            return;
        }
        else if (StringHelpers.SubstringReplace(ref sourceCode, scopeEndIndex, "Length", "length()"))
        {
            return;
        }
        // For std::wstring only, GetEnumerator() becomes begin().
        if (!ConversionOptions.UseMfcCString && StringHelpers.SubstringReplace(ref sourceCode, scopeEndIndex, "GetEnumerator()", "begin()"))
        {
            return;
        }
        // Contains is rewritten into a find call compared against a not-found value. The
        // replacement covers charIndex through the closing parenthesis.
        if (scopeEndIndex < sourceCode.Length && SimpleLoopHelpers.EndsWith(sourceCode.Substring(scopeEndIndex), ".Contains("))
        {
            containsParenthesisIndex = SimpleLoopHelpers.IndexOf(sourceCode, '(', scopeEndIndex);
            containsEndIndex = Find.MatchingParenthesisIndex(sourceCode, containsParenthesisIndex, BracketType.Round);
            if (containsEndIndex > -1)
            {
                containsArgument = Find.BracketContents(sourceCode, containsParenthesisIndex, BracketType.Round).Trim();
                if (ConversionOptions.UseMfcCString)
                {
                    findMethod = "Find";
                }
                else
                {
                    findMethod = "find";
                }
                if (ConversionOptions.UseMfcCString)
                {
                    // For MFC, "s.Contains(t)" at charIndex 0 becomes "(int)(s.Find(t)) > -1". The
                    // identifier now sits 6 characters later, so charIndex moves from 0 to 6 and
                    // scopeEndIndex from 1 to 7.
                    Conversion.SmartStringReplace(ref sourceCode, charIndex, 1 + containsEndIndex - charIndex, "(int)(" + identifier + "." + findMethod + "(" + containsArgument + ")) > -1");
                    offset = "(int)(".Length;
                    charIndex += offset;
                    scopeEndIndex += offset;
                    return;
                }
                else
                {
                    // For std::wstring, "s.Contains(t)" becomes "s.find(t) != std::wstring::npos".
                    // The identifier keeps its position, so no index adjustment is needed.
                    Conversion.SmartStringReplace(ref sourceCode, charIndex, 1 + containsEndIndex - charIndex, identifier + "." + findMethod + "(" + containsArgument + ") != std::wstring::npos");
                }
            }
        }
    }
}
