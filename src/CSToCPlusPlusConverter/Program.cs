/*
 * Rewrites C# string, char, dictionary, list, set, queue and stack calls inside a code string into
 * C++ standard-library forms, editing the string in place through ref parameters.
 * ConvertStringFunctions scans the whole text for static string and char helpers. The per-name
 * converters start at endOfNameIndex, the position just after a variable's name, and try patterns
 * in a fixed order, returning at the first one that rewrites something. Most per-name converters
 * end by falling through to ConvertCollectionFunction for the members that every collection
 * shares. Several converters pass updated startIndex and endOfNameIndex back so the caller keeps
 * pointing at valid text after the string has grown or shrunk.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace CSToCPlusPlusConverter
{
    static partial class Program
    {
        /// <summary>
        /// Rewrites static string and char calls across the whole code. It may set
        /// requiredHeaders.Cctype, and it reads settings.UseCPP17Features to pick the target
        /// function names.
        /// </summary>
        internal static void ConvertStringFunctions(ref string code, RequiredHeaders requiredHeaders)
        {
            // Normalizes the type prefixes to lowercase first, so every later search only has to
            // look for "string." and "char.".
            ReplaceWholeWord(ref code, "String.", "string.", true, false, true);
            ReplaceWholeWord(ref code, "System.String.", "string.", true, false, true);
            ReplaceWholeWord(ref code, "Char.", "char.", true, false, true);
            ReplaceWholeWord(ref code, "System.Char.", "char.", true, false, true);

            if (settings.UseCPP17Features)
                ReplaceFunctionName(ref code, "string.IsNullOrEmpty", "IsEmpty", true);
            else
                ReplaceFunctionName(ref code, "string.IsNullOrEmpty", "empty", true);

            // string.Empty becomes an empty C++ string literal.
            Replace(ref code, "string.Empty", "\"\"", true, false, true);

            int index = -1;

            // Each match is rewritten in place, and the next search starts one character past the
            // match position. For example, string.Equals(a, b) becomes "a == b".
            while ((index = IndexOf(code, "string.Equals(", index + 1, false, true)) > 0)
            {
                int parenOpen = GetCharIndex(code, '(', index);
                int parenClose = GetCloseParenIndex(code, parenOpen, BracketType.Round);

                if (parenClose > -1)
                {
                    // An empty argument list ends the whole loop instead of skipping this match.
                    string text2 = GetText(code, parenOpen, BracketType.Round).Trim();

                    if (text2.Length == 0)
                        break;

                    string[] equalsOnes = GetElementsInParens(text2, ',');

                    // Only the two-argument form is converted. Other argument counts stay
                    // unchanged and the loop moves on.
                    if (equalsOnes.Length == 2)
                    {
                        // A negation written as !string.Equals(a, b) is absorbed into the
                        // replacement, which then starts at the '!' and produces "a != b".
                        if (GetChar(code, index - 1) == '!')
                        {
                            int i = GetPreviousCharIndex(code, '!', index - 1);

                            Replace(ref code, i, (1 + parenClose) - i, equalsOnes[0] + " != " + equalsOnes[1]);
                        }
                        else
                            Replace(ref code, index, (1 + parenClose) - index, equalsOnes[0] + " == " + equalsOnes[1]);
                    }
                }
            }

            // The header flag is set only when some "char." text is still present after the
            // earlier replacements.
            if (IndexOf(code, "char.", 0, false, true) > -1)
            {
                requiredHeaders.Cctype = true;

                // IsLetterOrDigit is handled before IsLetter because the shorter name is a prefix
                // of the longer one.
                ReplaceFunctionName(ref code, "char.IsLetterOrDigit", "std::isalnum", 1);
                ReplaceFunctionName(ref code, "char.IsLetter", "std::isalpha", 1);
                ReplaceFunctionName(ref code, "char.IsControl", "std::iscntrl", 1);
                ReplaceFunctionName(ref code, "char.IsDigit", "std::isdigit", 1);
                ReplaceFunctionName(ref code, "char.IsLower", "std::islower", 1);
                ReplaceFunctionName(ref code, "char.IsPunctuation", "std::ispunct", 1);
                ReplaceFunctionName(ref code, "char.IsWhiteSpace", "std::isspace", 1);
                ReplaceFunctionName(ref code, "char.IsUpper", "std::isupper", 1);
                ReplaceFunctionName(ref code, "char.ToLower", "std::tolower", 1);
                ReplaceFunctionName(ref code, "char.ToUpper", "std::toupper", 1);
            }

            index = -1;

            // string.Compare(a, b) becomes a.compare(b), or a.Compare(b) when C++17 features are
            // on. Other argument counts are handled below.
            while ((index = IndexOfWholeWord(code, "string.Compare(", index + 1, false, true)) > -1)
            {
                int i = GetCharIndex(code, '(', index);
                // get the contents of the parentheses:
                string text = GetText(code, i, BracketType.Round).Trim();

                if (text.Length > 0)
                {
                    // The span to replace runs from the start of "string.Compare(" through this
                    // closing parenthesis, inclusive.
                    int endIndex = GetCloseParenIndex(code, i, BracketType.Round);

                    string[] arguments = GetElementsInParens(text, ',');

                    string compareFunctionName = settings.UseCPP17Features ? "Compare" : "compare";

                    switch (arguments.Length)
                    {
                        case 2:
                            Replace(ref code, index, 1 + endIndex - index, arguments[0].Trim() + "." + compareFunctionName + "(" + arguments[1].Trim() + ")");
                            break;
                        case 5:
                            string str1 = arguments[0].Trim();
                            string str2 = arguments[1].Trim();
                            string numericArg = arguments[2].Trim();
                            string comparisonTypeArg = arguments[3].Trim();
                            string str5 = arguments[4].Trim();

                            // When the fourth argument is the literal 0, the shorter
                            // three-argument compare call is emitted.
                            if (comparisonTypeArg == "0")
                                Replace(ref code, index, 1 + endIndex - index, str1 + "." + compareFunctionName + "(" + str2 + ", " + str5 + ", " + numericArg + ")");
                            else
                                Replace(ref code, index, 1 + endIndex - index, str1 + "." + compareFunctionName + "(" + str2 + ", " + str5 + ", " + numericArg + ", " + comparisonTypeArg + ", " + str5 + ")");
                            break;
                        // Argument counts other than 2 and 5 leave the call as it was and only
                        // record a warning.
                        default:
                            AddWarning(WarningType.StringCompareNotConverted);

                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Turns tuple-style access such as p.Item2 into std::get&lt;1&gt;(p), because the C# item
        /// number is one-based and the std::get index is zero-based. On success, i and
        /// endOfNameIndex are moved to the variable name inside the new text so the caller can keep
        /// scanning from there.
        /// </summary>
        internal static void ReplaceKeyValuePairItem(ref string code, string localVarName, ref int i, ref int endOfNameIndex)
        {
            if (endOfNameIndex < code.Length && StartsWithText(code.Substring(endOfNameIndex), ".Item"))
            {
                string itemIndex = GetWord(code.Substring(endOfNameIndex + 1));

                // The word must be longer than "Item", and the part after "Item" must be numeric.
                // Otherwise nothing changes.
                if (itemIndex.Length > "Item".Length)
                {
                    string value = itemIndex.Substring("Item".Length);

                    if (IsNumeric(value))
                    {
                        int itemWriteIndex = GetIndex(code, itemIndex, endOfNameIndex + 1);
                        int itemEndIndex = itemWriteIndex + itemIndex.Length;

                        // Replaces everything from i through the end of the ItemN word.
                        Replace(ref code, i, (itemEndIndex - i), "std::get<" + (Convert.ToInt32(value) - 1).ToString() + ">(" + localVarName + ")");

                        i = GetIndex(code, localVarName, i + "std::get<".Length);
                        endOfNameIndex = i + localVarName.Length;
                    }
                }
            }
        }

        /// <summary>
        /// Converts one dictionary member access that starts at endOfNameIndex. The checks run in
        /// order: TryGetValue, Add, ContainsKey, Remove, Count == 0, Count, Clear() and
        /// GetEnumerator(). The first one that rewrites something returns.
        /// </summary>
        internal static void ConvertDictionaryOrStringFunction(ref string code, string dictionaryOrStringName, string typeName, List<string> typeNames, int statementIndex, StringBuilder sb, CodeInformation ci, ref int startIndex, ref int endOfNameIndex)
        {
            if (OppositeFunctionExistsAndWarningReturned(ref code, endOfNameIndex, false))
                return;

            // TryGetValue needs three edits. A find statement is inserted before the enclosing
            // statement, the call becomes an iterator comparison, and an assignment to the out
            // variable is added. For example, d.TryGetValue(k, out v) produces "d_iterator =
            // d.find(k);", "d_iterator != d.end()" and "v = d_iterator->second;".
            if (endOfNameIndex < code.Length && StartsWithText(code.Substring(endOfNameIndex), ".TryGetValue("))
            {
                string key = "";
                string outVariableName = "";

                int openParen = GetCharIndex(code, '(', endOfNameIndex);
                int closeParen = GetCloseParenIndex(code, openParen, BracketType.Round);

                if (closeParen > -1)
                {
                    string commaSeparated = GetText(code, openParen, closeParen).Trim();

                    string[] arguments = GetElementsInParens(commaSeparated, ',');

                    // Anything other than exactly two arguments, or a missing closing parenthesis,
                    // returns without changing the code.
                    if (arguments.Length == 2)
                    {
                        key = arguments[0].Trim();
                        outVariableName = arguments[1].Trim();

                        // Skips the constOut prefix plus one more character, leaving only the
                        // variable name.
                        if (StartsWithText(outVariableName, constOut))
                            outVariableName = outVariableName.Substring(constOut.Length + 1).Trim();
                    }
                    else
                        return;
                }
                else
                    return;

                string containerType = settings.UseUnorderedMap ? "unordered_map" : "map";
                string iteratorName = dictionaryOrStringName + "_iterator";
                // typeName is appended directly after the container name, so it has to carry its
                // own template argument text.
                string findStr = "std::" + containerType + typeName + "::const_iterator " + iteratorName + " = " + dictionaryOrStringName + ".find(" + key + ");";
                PreviousStatement prevStatement = GetPreviousStatementToInsertBefore(code, ci);

                // When only whitespace comes before the call, the whole code is replaced by the
                // indentation and the find statement, and no condition rewrite takes place.
                if (code.Substring(0, startIndex).Trim().Length == 0)
                    code = GetIndentation(code) + findStr;
                else
                {
                    bool addedCodeOnPreviousLine = false;
                    InsertCodeBeforePreviousStatement(ref code, prevStatement, sb, findStr, typeNames, statementIndex, ref addedCodeOnPreviousLine, "");

                    // A leading '!' (with one optional space after it) is removed first. Each
                    // removal shifts later text left by one, so all three indices are decremented
                    // to stay aligned. The negated form then becomes "d_iterator == d.end()".
                    if (GetChar(code, startIndex - 1) == '!') // if (!dictionaryName.TryGetValue(
                    {
                        int exIndex = GetPreviousCharIndex(code, '!', startIndex - 1);

                        code = code.Remove(exIndex, 1);
                        startIndex--;
                        endOfNameIndex--;
                        closeParen--;

                        if (code[exIndex] == ' ')
                        {
                            code = code.Remove(exIndex, 1);
                            startIndex--;
                            endOfNameIndex--;
                            closeParen--;
                        }

                        Replace(ref code, startIndex, (1 + closeParen) - startIndex, iteratorName + " == " + dictionaryOrStringName + ".end()");
                    }
                    else
                        Replace(ref code, startIndex, (1 + closeParen) - startIndex, iteratorName + " != " + dictionaryOrStringName + ".end()");
                }

                string insertBeforeVariableDeclarationStatement = outVariableName + " = " + iteratorName + "->second;";
                bool addedCodeOnPreviousLine2 = false;

                AddCodeToPreviousStatement(ref code, prevStatement, typeNames, statementIndex, insertBeforeVariableDeclarationStatement, "", ref addedCodeOnPreviousLine2);

                return; // don't want to change .TryGetValue to .count
            }

            // d.Add(k, v) becomes d.insert(std::make_pair(k, v)), with the original argument text
            // passed through unchanged.
            if (endOfNameIndex < code.Length && StartsWithText(code.Substring(endOfNameIndex), ".Add("))
            {
                int openParen = GetCharIndex(code, '(', endOfNameIndex);
                int closeParen = GetCloseParenIndex(code, openParen, BracketType.Round);

                if (closeParen > -1)
                {
                    string functionArgs = GetText(code, openParen, BracketType.Round).Trim();
                    Replace(ref code, endOfNameIndex, (1 + closeParen) - endOfNameIndex, ".insert(std::make_pair(" + functionArgs + "))");

                    return;
                }
            }

            // d.ContainsKey(k) becomes "d.find(k) != d.end()". The negated form !d.ContainsKey(k)
            // becomes "d.find(k) == d.end()".
            if (endOfNameIndex < code.Length && StartsWithText(code.Substring(endOfNameIndex), ".ContainsKey("))
            {
                int openParen = GetCharIndex(code, '(', endOfNameIndex);
                int closeParen = GetCloseParenIndex(code, openParen, BracketType.Round);

                if (closeParen > -1)
                {
                    string functionArgs = GetText(code, openParen, BracketType.Round).Trim();

                    // The startIndex - 1 > 0 guard keeps the look-behind from reading before the
                    // start of the code.
                    if (startIndex - 1 > 0 && GetChar(code, startIndex - 1) == '!') // if (!dict.ContainsKey(
                    {
                        int exIndex = GetPreviousCharIndex(code, '!', startIndex - 1);

                        Replace(ref code, exIndex, (1 + closeParen) - exIndex, dictionaryOrStringName + ".find(" + functionArgs + ") == " + dictionaryOrStringName + ".end()");

                        // The replacement now starts at the old '!' position, so the caller's
                        // indices are reset to the name at the front of the new text.
                        startIndex = exIndex;
                        endOfNameIndex = startIndex + dictionaryOrStringName.Length;

                        return;
                    }
                    else
                        Replace(ref code, endOfNameIndex, (1 + closeParen) - endOfNameIndex, ".find(" + functionArgs + ") != " + dictionaryOrStringName + ".end()");

                    return;
                }
            }

            if (ReplaceFunctionName(ref code, endOfNameIndex, "Remove", "erase"))
                return;

            // "Count == 0" is tried before "Count" so that an emptiness test becomes empty()
            // rather than size() == 0.
            if (ReplaceFunctionName(ref code, endOfNameIndex, "Count == 0", "empty()"))
                return;

            if (ReplaceFunctionName(ref code, endOfNameIndex, "Count", "size()"))
                return;

            if (ReplaceFunctionName(ref code, endOfNameIndex, "Clear()", "clear()"))
                return;

            ReplaceFunctionName(ref code, endOfNameIndex, "GetEnumerator()", "begin()");
        }

        /// <summary>
        /// Converts one access on a string variable: Length checks, GetEnumerator, and Array.Sort
        /// applied to the string. Unlike the collection converters it does not return updated
        /// indices.
        /// </summary>
        internal static void ConvertStringFunction(ref string code, string stringName, int startIndex, int endOfNameIndex)
        {
            if (OppositeFunctionExistsAndWarningReturned(ref code, endOfNameIndex, true))
                return;

            // Same ordering rule as for Count: the longer "Length == 0" pattern is tried first.
            if (ReplaceFunctionName(ref code, endOfNameIndex, "Length == 0", "empty()"))
                return;

            if (ReplaceFunctionName(ref code, endOfNameIndex, "Length", "size()"))
                return;

            if (ReplaceFunctionName(ref code, endOfNameIndex, "GetEnumerator()", "begin()"))
                return;

            // Detect Array.Sort(testStr.ToCharArray());
            if (startIndex > 0 && ContainsText(code.Substring(0, startIndex), "Array.Sort("))
            {
                int openParen = GetPreviousCharIndex(code, '(', startIndex);
                int closeParen = GetCloseParenIndex(code, openParen, BracketType.Round);

                if (closeParen > -1)
                {
                    string text = GetText(code, openParen, closeParen).Trim();

                    if (text == stringName)
                    {
                        int arrayStartIndex;

                        // When the call is written with the System qualifier, the replacement
                        // starts at "System" so the qualifier is removed as well.
                        if (ContainsText(code.Substring(0, startIndex), "System.Array.Sort("))
                            arrayStartIndex = GetPreviousIndex(code, "System", startIndex);
                        else
                            arrayStartIndex = GetPreviousIndex(code, "Array", startIndex);

                        Replace(ref code, arrayStartIndex, (1 + closeParen) - arrayStartIndex, "std::sort(" + stringName + ".begin(), " + stringName + ".end())");
                    }
                }
            }
        }

        /// <summary>
        /// Qualifies each bare Action and Func occurrence as System.Action and System.Func,
        /// wherever IsTypeNameToQualify accepts the position. The out values it produces are not
        /// used.
        /// </summary>
        internal static void GetLambdaOrDelegateTypeDeclaration(ref string code)
        {
            int index = -1;
            bool ignored;

            while ((index = IndexOf(code, "Action", index + 1, false, true)) > -1)
            {
                if (IsTypeNameToQualify(code, index, "Action", "System.Action", out ignored))
                    Replace(ref code, index, "Action".Length, "System.Action");
            }

            int funcIndex = -1;

            while ((funcIndex = IndexOf(code, "Func", funcIndex + 1, false, true)) > -1)
            {
                bool ignoredFunc;

                if (IsTypeNameToQualify(code, funcIndex, "Func", "System.Func", out ignoredFunc))
                    Replace(ref code, funcIndex, "Func".Length, "System.Func");
            }
        }

        /// <summary>
        /// True when the code contains System::Action or System::Func&lt;, meaning qualified
        /// delegate types written with C++ scope syntax.
        /// </summary>
        internal static bool FormatStringContainsDelegates(string code)
        {
            return IndexOf(code, "System::Action", 0, false, true) > -1 || IndexOf(code, "System::Func<", 0, false, true) > -1;
        }

        /// <summary>
        /// Sets rename Add to insert. Everything else goes to the shared collection conversions.
        /// </summary>
        internal static void ConvertSetFunction(ref string code, string setName, ref int startIndex, ref int endOfNameIndex)
        {
            if (ReplaceFunctionName(ref code, endOfNameIndex, "Add", "insert"))
                return;

            ConvertCollectionFunction(ref code, setName, ref startIndex, ref endOfNameIndex);
        }

        internal static void ConvertSortedSetFunction(ref string code, string setName, ref int startIndex, ref int endOfNameIndex)
        {
            if (ReplaceFunctionName(ref code, endOfNameIndex, "Add", "insert"))
                return;

            ConvertCollectionFunction(ref code, setName, ref startIndex, ref endOfNameIndex);
        }

        /// <summary>
        /// Handles the members shared by all collections. The return value is true when a pattern
        /// matched. After a rewrite that replaces the whole expression, both indices are moved to
        /// the end of the code, so every later endOfNameIndex &lt; code.Length test fails.
        /// </summary>
        private static bool ConvertCollectionFunction(ref string code, string collectionName, ref int startIndex, ref int endOfNameIndex)
        {
            if (ReplaceFunctionName(ref code, endOfNameIndex, "GetEnumerator()", "begin()"))
                return true;

            if (ReplaceFunctionName(ref code, endOfNameIndex, "Clear()", "clear()"))
                return true;

            // This rename does not return. It turns ToList().Count into Count so that the Count
            // checks below can then convert it.
            ReplaceFunctionName(ref code, endOfNameIndex, "ToList().Count", "Count");

            if (ReplaceFunctionName(ref code, endOfNameIndex, "Count == 0", "empty()"))
                return true;

            if (ReplaceFunctionName(ref code, endOfNameIndex, "Count", "size()"))
                return true;

            // c.Reverse() becomes std::reverse(c.begin(), c.end()). The replacement runs from the
            // start of the name through the first ')' after it.
            if (endOfNameIndex < code.Length && StartsWithText(code.Substring(endOfNameIndex), ".Reverse()"))
            {
                int closeParen = GetCharIndex(code, ')', endOfNameIndex);

                Replace(ref code, startIndex, 1 + closeParen - startIndex, "std::reverse(" + collectionName + ".begin(), " + collectionName + ".end())");

                startIndex = code.Length - 1;
                endOfNameIndex = code.Length;

                return true;
            }

            // c.Contains(x) becomes "std::find(c.begin(), c.end(), x) != c.end()", but only for a
            // single non-empty argument. Even when it does not rewrite, this branch returns true,
            // so no later pattern is tried.
            if (endOfNameIndex < code.Length && StartsWithText(code.Substring(endOfNameIndex), ".Contains("))
            {
                int openParen = GetCharIndex(code, '(', endOfNameIndex);
                int closeParen = GetCloseParenIndex(code, openParen, BracketType.Round);
                string argument = GetText(code, openParen, BracketType.Round).Trim();

                if (closeParen > -1 && argument.Length > 0 && GetElementsInParens(argument, ',').Length == 1)
                {
                    Replace(ref code, startIndex, 1 + closeParen - startIndex, "std::find(" + collectionName + ".begin(), " + collectionName + ".end(), " + argument + ") != " + collectionName + ".end()");

                    startIndex = code.Length - 1;
                    endOfNameIndex = code.Length;
                }

                return true;
            }

            if (endOfNameIndex < code.Length && StartsWithText(code.Substring(endOfNameIndex), ".Sort("))
            {
                int openParen = GetCharIndex(code, '(', endOfNameIndex);
                int closeParen = GetCloseParenIndex(code, openParen, BracketType.Round);

                if (closeParen > -1)
                {
                    string sortArguments = GetText(code, openParen, closeParen).Trim();

                    // A call with no arguments becomes a plain std::sort over begin() and end().
                    if (sortArguments.Length == 0)
                    {
                        Replace(ref code, startIndex, 1 + closeParen - startIndex, "std::sort(" + collectionName + ".begin(), " + collectionName + ".end())");

                        startIndex = code.Length - 1;
                        endOfNameIndex = code.Length;
                    }
                    else
                    {
                        string[] arguments = GetElementsInParens(sortArguments, ',');

                        // A single comparer argument is passed through as the third std::sort
                        // argument, and a warning is recorded. Two or more arguments leave the
                        // call unchanged, but the method still returns true.
                        if (arguments.Length == 1)
                        {
                            AddWarning(WarningType.NoEquivalentToCompareParameterOfSort);

                            string comparer = sortArguments;

                            Replace(ref code, startIndex, 1 + closeParen - startIndex, "std::sort(" + collectionName + ".begin(), " + collectionName + ".end(), " + comparer + ")");

                            startIndex = code.Length - 1;
                            endOfNameIndex = code.Length;
                        }
                    }

                    return true;
                }
            }

            // c.ForEach(f) becomes std::for_each(c.begin(), c.end(), f). As with Contains, it
            // returns true even when the argument check fails.
            if (endOfNameIndex < code.Length && StartsWithText(code.Substring(endOfNameIndex), ".ForEach("))
            {
                int openParen = GetCharIndex(code, '(', endOfNameIndex);
                int closeParen = GetCloseParenIndex(code, openParen, BracketType.Round);
                string action = GetText(code, openParen, BracketType.Round).Trim();

                if (closeParen > -1 && action.Length > 0 && GetElementsInParens(action, ',').Length == 1)
                {
                    Replace(ref code, startIndex, 1 + closeParen - startIndex, "std::for_each(" + collectionName + ".begin(), " + collectionName + ".end(), " + action + ")");

                    startIndex = code.Length - 1;
                    endOfNameIndex = code.Length;
                }

                return true;
            }

            // c.Exists(p) becomes "std::find_if(c.begin(), c.end(), p) != c.end()".
            if (endOfNameIndex < code.Length && StartsWithText(code.Substring(endOfNameIndex), ".Exists("))
            {
                int openParen = GetCharIndex(code, '(', endOfNameIndex);
                int closeParen = GetCloseParenIndex(code, openParen, BracketType.Round);
                string predicate = GetText(code, openParen, BracketType.Round).Trim();

                if (closeParen > -1 && predicate.Length > 0 && GetElementsInParens(predicate, ',').Length == 1)
                {
                    Replace(ref code, startIndex, 1 + closeParen - startIndex, "std::find_if(" + collectionName + ".begin(), " + collectionName + ".end(), " + predicate + ") != " + collectionName + ".end()");

                    startIndex = code.Length - 1;
                    endOfNameIndex = code.Length;
                }

                return true;
            }

            // c.TrueForAll(p) is expressed as a count: it compares the number of elements that
            // match p with c.size().
            if (endOfNameIndex < code.Length && StartsWithText(code.Substring(endOfNameIndex), ".TrueForAll("))
            {
                int openParen = GetCharIndex(code, '(', endOfNameIndex);
                int closeParen = GetCloseParenIndex(code, openParen, BracketType.Round);
                string predicate = GetText(code, openParen, BracketType.Round).Trim();

                if (closeParen > -1 && predicate.Length > 0 && GetElementsInParens(predicate, ',').Length == 1)
                {
                    Replace(ref code, startIndex, 1 + closeParen - startIndex, "std::count_if(" + collectionName + ".begin(), " + collectionName + ".end(), " + predicate + ") == " + collectionName + ".size()");

                    startIndex = code.Length - 1;
                    endOfNameIndex = code.Length;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Converts one access on a list variable. The order is Add, AddRange, RemoveAt, First,
        /// Last, bracket spacing, Capacity, and then the shared collection conversions.
        /// </summary>
        internal static void ConvertForEachListFunction(ref string code, string localVarName, ref int startIndex, ref int endOfNameIndex)
        {
            if (OppositeFunctionExistsAndWarningReturned(ref code, endOfNameIndex, false))
                return;

            if (ReplaceFunctionName(ref code, endOfNameIndex, "Add", "push_back"))
                return;

            // a.AddRange(b) becomes a.insert(a.end(), b.begin(), b.end()). A name or argument that
            // contains ')' is skipped entirely.
            if (endOfNameIndex < code.Length && StartsWithText(code.Substring(endOfNameIndex), ".AddRange("))
            {
                if (GetCharIndex(localVarName, ')') > -1)
                    return;

                int openParen = GetCharIndex(code, '(', endOfNameIndex);
                int closeParen = GetCloseParenIndex(code, openParen, BracketType.Round);

                if (closeParen > -1)
                {
                    string insertArg = GetText(code, openParen, closeParen).Trim();

                    string[] results = GetElementsInParens(insertArg, ',');

                    if (results.Length == 1 && GetCharIndex(insertArg, ')') == -1)
                    {
                        // Each side is wrapped in parentheses whenever CollectionTypeNeedsBrackets
                        // says it needs them.
                        bool z = CollectionTypeNeedsBrackets(localVarName);
                        bool x = CollectionTypeNeedsBrackets(insertArg);

                        Replace(ref code, endOfNameIndex, (1 + closeParen) - endOfNameIndex, ".insert(" + (z ? "(" : "") + localVarName + (z ? ")" : "") + ".end(), " + (x ? "(" : "") + insertArg + (x ? ")" : "") + ".begin(), " + (x ? "(" : "") + insertArg + (x ? ")" : "") + ".end())");
                    }
                }

                return;
            }

            if (endOfNameIndex < code.Length && StartsWithText(code.Substring(endOfNameIndex), ".RemoveAt("))
            {
                int openParen = GetCharIndex(code, '(', endOfNameIndex);
                int closeParen = GetCloseParenIndex(code, openParen, BracketType.Round);

                if (closeParen > -1)
                {
                    string insertArgument = GetText(code, openParen, closeParen).Trim();

                    if (insertArgument.Length > 0 && GetElementsInParens(insertArgument, ',').Length == 1)
                    {
                        // Removing the last element, as in list.RemoveAt(list.Count-1), becomes
                        // pop_back(). Index 0 becomes erase(list.begin()), and any other index n
                        // becomes erase(list.begin() + n).
                        if (GetIndexingExpression(insertArgument) == localVarName + ".Count-1")
                        {
                            Replace(ref code, endOfNameIndex, (1 + closeParen) - endOfNameIndex, ".pop_back()");

                            return;
                        }
                        else if (ConversionOptions.Mode == ConversionMode.Default && GetIndexingExpression(insertArgument) == localVarName.Replace('[', '(').Replace(']', ')') + ".Count-1")
                        {
                            Replace(ref code, endOfNameIndex, (1 + closeParen) - endOfNameIndex, ".pop_back()");

                            return;
                        }
                        else if (insertArgument == "0")
                        {
                            Replace(ref code, endOfNameIndex, (1 + closeParen) - endOfNameIndex, ".erase(" + localVarName + ".begin())");

                            return;
                        }

                        Replace(ref code, endOfNameIndex, (1 + closeParen) - endOfNameIndex, ".erase(" + localVarName + ".begin() + " + insertArgument + ")");
                    }
                }

                return;
            }

            // First and Last map to front and back.
            if (ReplaceFunctionName(ref code, endOfNameIndex, "First", "front", 0))
                return;

            if (ReplaceFunctionName(ref code, endOfNameIndex, "Last", "back", 0))
                return;

            // Removes the space in "name [" throughout the whole code, not only at this position.
            Replace(ref code, localVarName + " [", localVarName + "[", true, false, true);

            // Capacity is handled here and returns, so the shared collection conversions never see
            // it.
            if (endOfNameIndex < code.Length && StartsWithText(code.Substring(endOfNameIndex), ".Capacity"))
            {
                ReplaceFunctionName(ref code, "Capacity", "reserve", "capacity", endOfNameIndex + 1);

                return;
            }

            ConvertCollectionFunction(ref code, localVarName, ref startIndex, ref endOfNameIndex);
        }

        /// <summary>
        /// Converts linked-list style members: AddLast/AddFirst become push_back/push_front,
        /// RemoveLast()/RemoveFirst() become pop_back()/pop_front(), Last.Value/First.Value become
        /// back()/front(), and Remove becomes remove.
        /// </summary>
        internal static void ConvertListFunction(ref string code, string listName, ref int startIndex, ref int endOfNameIndex)
        {
            if (OppositeFunctionExistsAndWarningReturned(ref code, endOfNameIndex, false))
                return;

            if (ReplaceFunctionName(ref code, endOfNameIndex, "AddLast", "push_back"))
                return;

            if (ReplaceFunctionName(ref code, endOfNameIndex, "AddFirst", "push_front"))
                return;

            if (ReplaceFunctionName(ref code, endOfNameIndex, "RemoveLast()", "pop_back()"))
                return;

            if (ReplaceFunctionName(ref code, endOfNameIndex, "RemoveFirst()", "pop_front()"))
                return;

            if (ReplaceFunctionName(ref code, endOfNameIndex, "Last.Value", "back()"))
                return;

            if (ReplaceFunctionName(ref code, endOfNameIndex, "First.Value", "front()"))
                return;

            if (ReplaceFunctionName(ref code, endOfNameIndex, "Remove", "remove"))
                return;

            ConvertCollectionFunction(ref code, listName, ref startIndex, ref endOfNameIndex);
        }

        /// <summary>
        /// Queue operations map as follows: Enqueue to push_back, Dequeue() to pop_front(), and
        /// Peek() to front().
        /// </summary>
        internal static void ConvertQueueFunction(ref string code, string queueName, ref int startIndex, ref int endOfNameIndex)
        {
            if (OppositeFunctionExistsAndWarningReturned(ref code, endOfNameIndex, false))
                return;

            if (ReplaceFunctionName(ref code, endOfNameIndex, "Enqueue", "push_back"))
                return;

            if (ReplaceFunctionName(ref code, endOfNameIndex, "Dequeue()", "pop_front()"))
                return;

            if (ReplaceFunctionName(ref code, endOfNameIndex, "Peek()", "front()"))
                return;

            ConvertCollectionFunction(ref code, queueName, ref startIndex, ref endOfNameIndex);
        }

        /// <summary>
        /// Stack operations map as follows: Push to push, Pop() to pop(), and Peek() to top().
        /// Anything else falls through to the shared collection conversions.
        /// </summary>
        internal static void ConvertStackFunction(ref string code, string stackName, ref int startIndex, ref int endOfNameIndex)
        {
            if (OppositeFunctionExistsAndWarningReturned(ref code, endOfNameIndex, false))
                return;

            if (ReplaceFunctionName(ref code, endOfNameIndex, "Push", "push"))
                return;

            if (ReplaceFunctionName(ref code, endOfNameIndex, "Pop()", "pop()"))
                return;

            if (ReplaceFunctionName(ref code, endOfNameIndex, "Peek()", "top()"))
                return;

            ConvertCollectionFunction(ref code, stackName, ref startIndex, ref endOfNameIndex);
        }
    }
}
