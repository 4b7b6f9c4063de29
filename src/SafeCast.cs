/*
 * Rewrites C++ cast expressions inside a string of converted code in two passes. The first pass
 * finds static_cast, safe_cast or dynamic_cast calls whose result is immediately followed by '.'
 * or '->' and wraps each in an extra pair of parentheses. The second pass finds each parenthesized
 * cast, turns a following '->' into '.', extracts the bare target type, and hands the match to
 * Identifier.MatchSafeCast, which edits the text and positions through its ref parameters.
 */
using System;

internal static class SafeCast
{
    internal static void Update(ref string text)
    {
        // Every cast pattern contains both '(' and '<', so text lacking either is returned
        // unchanged without searching.
        if (Str.IndexOf(text, '(') == -1)
            return;

        if (Str.IndexOf(text, '<') == -1)
            return;

        int safeCastIndex = -1, castIndex = -1, safeCastMatch = -1, dynamicCastIndex = -1;
        // Each search starts one past the last match, so a match is never revisited. All three
        // searches run on every pass, and the if/else chain takes the earliest match found.
        while ((castIndex = Lang.IndexOf(text, "static_cast<", safeCastIndex + 1, false, true)) > -1 |
            (safeCastMatch = Lang.IndexOf(text, "safe_cast<", safeCastIndex + 1, false, true)) > -1 |
            (dynamicCastIndex = Lang.IndexOf(text, "dynamic_cast<", safeCastIndex + 1, false, true)) > -1)
        {
            if (castIndex > -1 && (safeCastMatch == -1 || castIndex < safeCastMatch) && (dynamicCastIndex == -1 || castIndex < dynamicCastIndex))
                safeCastIndex = castIndex;
            else if (safeCastMatch > -1 && (dynamicCastIndex == -1 || safeCastMatch < dynamicCastIndex))
                safeCastIndex = safeCastMatch;
            else if (dynamicCastIndex > -1)
                safeCastIndex = dynamicCastIndex;
            else
                break;

            // Casts already preceded by '(' are left for the second pass.
            if (safeCastIndex == 0 || Lang.SafeCharAt(text, safeCastIndex - 1) != '(')
            {
                int endTypeBracket = Str.IndexOf(text, '<', safeCastIndex);
                int safeCastCloseParen = Parse.ClosingEnclosureIndex(text, endTypeBracket);
                // Continues only when the cast's angle-bracket enclosure is followed directly by
                // '(', so the cast is applied as a call.
                if (safeCastCloseParen > -1 && Lang.CharAt(text, safeCastCloseParen + 1) == '(')
                {
                    int openParen = Str.IndexOf(text, '(', safeCastCloseParen + 1);
                    int bracketInsert = Parse.ClosingEnclosureIndex(text, openParen, Enclose.Round);
                    if (bracketInsert > -1)
                    {
                        int insertPos = bracketInsert + 1;
                        if (insertPos < text.Length)
                        {
                            // For example, "static_cast<Foo*>(p)->Bar()" becomes
                            // "(static_cast<Foo*>(p))->Bar()".
                            if (Lang.CharAt(text, insertPos) == '.' || Str.StartsWith(text.Substring(insertPos), "->"))
                            {
                                // The closing parenthesis is inserted first because it lies later
                                // in the string, so safeCastIndex is still valid for the second
                                // insert. The increment then accounts for the added '(', so the
                                // next search starts past this cast.
                                text = text.Insert(insertPos, ")");
                                text = text.Insert(safeCastIndex, "(");
                                ++safeCastIndex;
                            }
                        }
                    }
                }
            }
        }

        safeCastIndex = -1;
        while ((castIndex = Lang.IndexOf(text, "(static_cast<", safeCastIndex + 1, false, true)) > -1 |
            (safeCastMatch = Lang.IndexOf(text, "(safe_cast<", safeCastIndex + 1, false, true)) > -1 |
            (dynamicCastIndex = Lang.IndexOf(text, "(dynamic_cast<", safeCastIndex + 1, false, true)) > -1)
        {
            if (castIndex > -1 && (safeCastMatch == -1 || castIndex < safeCastMatch) && (dynamicCastIndex == -1 || castIndex < dynamicCastIndex))
                safeCastIndex = castIndex;
            else if (safeCastMatch > -1 && (dynamicCastIndex == -1 || safeCastMatch < dynamicCastIndex))
                safeCastIndex = safeCastMatch;
            else if (dynamicCastIndex > -1)
                safeCastIndex = dynamicCastIndex;
            else
                break;

            int safecastParen = Parse.ClosingEnclosureIndex(text, safeCastIndex, Enclose.Round);
            // An unmatched parenthesis ends the whole method and leaves any later casts untouched;
            // the empty-type check below does the same.
            if (safecastParen == -1)
                return;
            int remainderIndex = safecastParen + 1;
            bool arrayOrElement = Lang.CharAt(text, remainderIndex) == '.';
            if (!arrayOrElement && Str.StartsWith(text.Substring(remainderIndex), "->"))
            {
                Lang.Replace(ref text, remainderIndex, "->".Length, ".");
                arrayOrElement = true;
            }

            int endTypeBracket = Str.IndexOf(text, '<', safeCastIndex);
            string safeCastTypeString = Parse.NextEnclosure(text, endTypeBracket, Enclose.Angle).Trim();
            Str.RemoveColonPrefix(safeCastTypeString, '*');
            Str.RemoveColonPrefix(safeCastTypeString, '^');
            Str.RemoveColonPrefix(safeCastTypeString, '&');
            // A type such as "Foo ^ " is trimmed to "Foo ^" and then to "Foo".
            safeCastTypeString = safeCastTypeString.TrimEnd('^', '*', '&', ' ');
            if (safeCastTypeString.Length == 0)
                return;

            string baseSafeCastTypeString, argList, knownNameSpace;
            // The trimmed type is split into a base name, an argument list and a namespace. The
            // base name is then mapped to its C++ spelling before the Identifier is built.
            NameMapping.RemoveSafeCast(safeCastTypeString, out baseSafeCastTypeString, out argList, out knownNameSpace);
            string baseTypeName = CSharp.CppTypeName(baseSafeCastTypeString);
            Identifier safeCastIdentifier = new Identifier(baseTypeName, argList, knownNameSpace, false, baseSafeCastTypeString, false, false, false, new ParseContext(), false);

            int parenIndex = -1;
            safeCastIdentifier.MatchSafeCast(ref text, "", ref safeCastIndex, ref remainderIndex, "", null, -1, ref parenIndex, null, null);
        }
    }
}
