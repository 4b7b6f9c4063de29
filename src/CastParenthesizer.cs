/*
 * Rewrites one line of converted C++ text in place around static_cast, safe_cast and dynamic_cast
 * expressions. A first pass wraps each cast that is not already parenthesized in its own
 * parentheses when its operand list is followed by '.' or '->'. A second pass walks every cast
 * that opens with '(', turns a following '->' into '.', strips pointer, handle and reference marks
 * from the target type, and hands the line to VariableTypeInfo.ConvertAccess with the cast's
 * bounds. The second pass relies on the first, since it only finds casts preceded by '('.
 * TypeDeclarationInfo holds a declared type's details, building its container, full name and
 * template or generic prefix once in its constructor.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

using System.Windows.Forms;
using Language;
using BracketHelper = StringFunctions;
using TextHelper = OrdinalStringExtensions;

internal static class CastParenthesizer
{
    /// <summary>
    /// Works on the caller's string through ref, so every insertion and replacement is seen by the
    /// caller. Each pass resumes its search one character past the index of the last cast it
    /// handled.
    /// </summary>
    internal static void ParenthesizeCasts(ref string line)
    {
        // Every cast handled here needs both a '(' and a '<', so a line lacking either is returned
        // unchanged.
        if (line.IndexOf('(') == -1)
            return;

        if (line.IndexOf('<') == -1)
            return;

        int index = -1,
            staticCastIndex = -1,
            safeCastIndex = -1,
            dynamicCastIndex = -1;

        // All three cast kinds are searched from the current position on every pass, and the
        // earliest one found is taken.
        while ((staticCastIndex = StringFunctions.IndexOfUnqualified(line, "static_cast<", index + 1, false, true, false)) > -1 | (safeCastIndex = StringFunctions.IndexOfUnqualified(line, "safe_cast<", index + 1, false, true, false)) > -1 | (dynamicCastIndex = StringFunctions.IndexOfUnqualified(line, "dynamic_cast<", index + 1, false, true, false)) > -1)
        {
            // The loop condition uses the non-short-circuit '|', so all three indices are
            // refreshed on every pass; with '||' a later index could keep a stale value. The
            // smallest non-negative index wins: static at 10, safe at -1 and dynamic at 4 gives 4.
            if (staticCastIndex > -1 && (safeCastIndex == -1 || staticCastIndex < safeCastIndex) && (dynamicCastIndex == -1 || staticCastIndex < dynamicCastIndex))
                index = staticCastIndex;
            else if (safeCastIndex > -1 && (dynamicCastIndex == -1 || safeCastIndex < dynamicCastIndex))
                index = safeCastIndex;
            else if (dynamicCastIndex > -1)
                index = dynamicCastIndex;
            else
                break;

            // A cast that already sits after a '(' that opens no call is taken as wrapped and
            // skipped, so running this again does not add another pair of parentheses.
            if (index == 0 || StringFunctions.PreviousNonWhitespaceChar(line, index - 1) != '(' || StringFunctions.IsIdentifierChar(StringFunctions.PreviousNonWhitespaceChar(line, line.LastIndexOf('(', index - 1) - 1)))
            {
                // If FindClosingAngle returns -1, the check below fails and the cast is left
                // untouched.
                int angleOpenIndex = line.IndexOf('<', index), angleCloseIndex = BracketHelper.FindClosingAngle(line, angleOpenIndex);

                // Only the function-style form, where '(' follows the closing '>', has an operand
                // list to wrap around.
                if (angleCloseIndex > -1 && StringFunctions.NextNonWhitespaceChar(line, angleCloseIndex + 1) == '(')
                {
                    int parenOpenIndex = line.IndexOf('(', angleCloseIndex + 1), parenCloseIndex = BracketHelper.FindClosingBracket(line, parenOpenIndex, BracketType.Round);

                    if (parenCloseIndex > -1)
                    {
                        int afterCastIndex = parenCloseIndex + 1;

                        if (afterCastIndex < line.Length)
                        {
                            // Wrapping happens only when the cast's result is used with '.' or
                            // '->'; a cast at the end of the line or followed by anything else is
                            // left as it is.
                            if (StringFunctions.NextNonWhitespaceChar(line, afterCastIndex) == '.' || TextHelper.StartsWithIgnoringSpaces(line.Substring(afterCastIndex), "->"))
                            {
                                // The ')' goes in first, at the later position, so that 'index' is
                                // still valid for the '('. For "x = static_cast<Foo*>(p)->Bar();"
                                // the cast starts at 4 and its operand closes at 23, giving "x =
                                // (static_cast<Foo*>(p))->Bar();".
                                line = line.Insert(afterCastIndex, ")");
                                line = line.Insert(index, "(");
                                // The inserted '(' shifts the cast keyword right by one. Moving
                                // index with it makes the next search start past this cast;
                                // without it, the search would begin at the keyword and find the
                                // same cast once more.
                                index++;
                            }
                        }
                    }
                }
            }
        }

        // The second pass starts again from the beginning of the line and looks for casts that
        // open with '(', including the ones wrapped above.
        index = -1;

        while ((staticCastIndex = StringFunctions.IndexOfUnqualified(line, "(static_cast<", index + 1, false, true, false)) > -1 | (safeCastIndex = StringFunctions.IndexOfUnqualified(line, "(safe_cast<", index + 1, false, true, false)) > -1 | (dynamicCastIndex = StringFunctions.IndexOfUnqualified(line, "(dynamic_cast<", index + 1, false, true, false)) > -1)
        {
            if (staticCastIndex > -1 && (safeCastIndex == -1 || staticCastIndex < safeCastIndex) && (dynamicCastIndex == -1 || staticCastIndex < dynamicCastIndex))
                index = staticCastIndex;
            else if (safeCastIndex > -1 && (dynamicCastIndex == -1 || safeCastIndex < dynamicCastIndex))
                index = safeCastIndex;
            else if (dynamicCastIndex > -1)
                index = dynamicCastIndex;
            else
                break;

            // Here index points at the wrapping '(', so this finds the ')' that closes the whole
            // parenthesized cast, not the operand list. An unmatched '(' ends the method and
            // leaves the rest of the line unprocessed.
            int closeIndex = BracketHelper.FindClosingBracket(line, index, BracketType.Round);

            if (closeIndex == -1)
                return;

            int afterIndex = closeIndex + 1;
            bool followedByDot = StringFunctions.NextNonWhitespaceChar(line, afterIndex) == '.';

            // A '->' after the wrapped cast becomes '.', so "(static_cast<Foo*>(p))->Bar()" turns
            // into "(static_cast<Foo*>(p)).Bar()". The '-' is searched from afterIndex, so an
            // earlier '-' in the line is not touched.
            if (!followedByDot && TextHelper.StartsWithIgnoringSpaces(line.Substring(afterIndex), "->"))
            {
                StringFunctions.ReplaceRange(ref line, line.IndexOf('-', afterIndex), "->".Length, ".");
                followedByDot = true;
            }

            // The '<' found from index is the one that ends the cast keyword, because the keyword
            // itself contains none.
            int angleIndex = line.IndexOf('<', index);
            string castType = BracketHelper.GetBracketContents(line, angleIndex, BracketType.Angle).Trim();
            TextHelper.ContainsChar(castType, '*');
            TextHelper.ContainsChar(castType, '^');
            TextHelper.ContainsChar(castType, '&');
            // Trailing '*', '^', '&' and spaces are stripped, so "Foo *" and "Foo^" both become
            // "Foo". A target made only of such marks leaves nothing and ends the method.
            castType = castType.TrimEnd(new char[] { '^', '*', '&', ' ' });

            if (castType.Length == 0)
                return;

            string typeName, genericArguments, typeSuffix;
            CodeHelper.SplitTypeName(castType, out typeName, out genericArguments, out typeSuffix);

            string simpleName = CodeLineHelper.GetUnqualifiedName(typeName);

            VariableTypeInfo converter = new VariableTypeInfo(simpleName, genericArguments, typeSuffix, false, typeName, false, false, false, -1, -1, false);
            int unusedIndex = -1;

            // index and afterIndex are passed by ref, so ConvertAccess may move them; the next
            // search begins one past whatever index it leaves.
            converter.ConvertAccess(ref line, "", ref index, ref afterIndex, "", null, ref unusedIndex, null);
        }
    }
}
    /// <summary>
    /// Holds one declared type's name, kind, modifiers, namespace and static flag, plus a container
    /// path, full dotted name and type parameter prefix that the constructor computes. All fields
    /// are private and exposed only through getters, so none of them change after construction.
    /// </summary>
    class TypeDeclarationInfo
    {
        private string name;
        private string kind;
        private string modifiers;
        private string namespaceName;
        private string containerName;
        private string fullName;
        private bool isStatic;
        /// <summary>
        /// Stays empty when the constructor receives no type parameter list.
        /// </summary>
        private string templatePrefix = "";

        /// <summary>
        /// namespaceName and enclosingTypes must not be null, because their Length is read. Native
        /// targets get "template&lt;" and others get "generic&lt;". Parameters T and U give
        /// "template&lt;typename T, typename U&gt;", and an empty but non-null list still gives
        /// "template&lt;&gt;".
        /// </summary>
        internal TypeDeclarationInfo(string name, string kind, string modifiers, string namespaceName, string enclosingTypes, bool isStatic, List<string> typeParameters)
        {
            this.name = name;
            this.kind = kind;
            this.modifiers = modifiers;
            this.namespaceName = namespaceName;
            this.isStatic = isStatic;
            if (typeParameters != null)
            {
                if (ConversionController.IsNative)
                    templatePrefix = "template<";
                else
                    templatePrefix = "generic<";

                for (int index = 0; index < typeParameters.Count; index++)
                    templatePrefix += (index > 0 ? ", " : "") + "typename " + typeParameters[index];

                templatePrefix += ">";
            }

            // The dot is added only when both parts are non-empty. Namespace "A.B" with enclosing
            // types "Outer" gives "A.B.Outer", and name "Inner" then gives "A.B.Outer.Inner"; with
            // both parts empty, the full name is just the name.
            containerName = this.namespaceName + (this.namespaceName.Length > 0 && enclosingTypes.Length > 0 ? "." : "") + enclosingTypes;
            fullName = (containerName.Length > 0 ? containerName + "." : "") + this.name;
        }
        internal string Name
        {
            get
            {
                return this.name;
            }
        }
        internal string Kind
        {
            get
            {
                return kind;
            }
        }
        internal string Modifiers
        {
            get
            {
                return modifiers;
            }
        }
        internal string Namespace
        {
            get
            {
                return namespaceName;
            }
        }
        internal string FullName
        {
            get
            {
                return fullName;
            }
        }
        internal string ContainerName
        {
            get
            {
                return containerName;
            }
        }
        internal bool IsStatic
        {
            get
            {
                return isStatic;
            }
        }
        internal string TemplatePrefix
        {
            get
            {
                return templatePrefix;
            }
        }
    }
