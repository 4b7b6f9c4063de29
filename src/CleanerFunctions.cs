/*
 * Rewrites C++ cast calls in a text buffer in two passes. The first pass wraps a static_cast,
 * safe_cast or dynamic_cast call in parentheses when '.' or '->' follows its argument list. The
 * second pass finds each parenthesized cast and turns a following '->' into '.'. It then takes the
 * target type from the angle brackets and passes it to TargetMember.Decast, which edits the text
 * in place.
 */
using System;

static class CleanerFunctions {

    internal static void RemoveRedundantCastMethodParens(ref string cleanedContent)
    {
        // Without a '(' or a '<' there can be no cast call, so neither pass runs.
        if (Parser.IndexOfChar(cleanedContent, '(') == -1)
            return;

        if (Parser.IndexOfChar(cleanedContent, '<') == -1)
            return;

        int i = -1, j = -1, k = -1, m = -1;

        // Each pass searches past i for all three casts and takes the earliest one found.
        while ((j = cleanedContent.IndexOfText("static_cast<", i + 1, false, true)) > -1
        | (k = cleanedContent.IndexOfText("safe_cast<", i + 1, false, true)) > -1
        | (m = cleanedContent.IndexOfText("dynamic_cast<", i + 1, false, true)) > -1)
        {
            // The loop condition uses the non-short-circuit |, so all three searches run on every
            // pass and j, k and m are all current here. A value of -1 means that cast was not
            // found after i.
            if(j > -1 && (k == -1 || j < k) && (m == -1 || j < m))
            {
                i = j;
            }
            else if(k > -1 && (m == -1 || k < m))
            {
                i = k;
            }
            else
            {
                i = m;
            }

            // i == 0 is tested first so GetCharAt never reads before the start of the text. A cast
            // already preceded by '(' is left to the second pass.
            if (i == 0 || cleanedContent.GetCharAt(i - 1) != '(')
            {
                int j1 = Parser.IndexOfChar(cleanedContent, '<', i);
                int k1 = cleanedContent.CloseAngleIndex(j1);
                if (k1 > -1 && cleanedContent.CharAt(k1 + 1) == '(')
                {
                    int l1 = Parser.IndexOfChar(cleanedContent, '(', k1 + 1);
                    int m1 = cleanedContent.FindClosingCharinPair(l1, Scope.Round);
                    if (m1 > -1)
                    {
                        if (m1 + 1 < cleanedContent.Length
                        && (cleanedContent.CharAt(m1 + 1) == '.'
                            || Parser.CharMatch(cleanedContent.Substring(m1 + 1), "->")))
                        {
                            // The ')' is inserted before the '(' because inserting at i first
                            // would shift m1 by one. Example: static_cast<T*>(p)->f() becomes
                            // (static_cast<T*>(p))->f(). i++ then moves i from the new '(' back
                            // onto the cast keyword, so the next search starts past this cast.
                            cleanedContent = cleanedContent.Insert(m1 + 1, ")");

                            cleanedContent = cleanedContent.Insert(i, "(");
                            i++;
                        }
                    }
                }
            }
        }

        i = -1;

        while ((j = cleanedContent.IndexOfText("(static_cast<", i + 1, false, true)) > -1
        | (k = cleanedContent.IndexOfText("(safe_cast<", i + 1, false, true)) > -1
        | (m = cleanedContent.IndexOfText("(dynamic_cast<", i + 1, false, true)) > -1)
        {
            if(j > -1 && (k == -1 || j < k) && (m == -1 || j < m))
            {
                i = j;
            }
            else if(k > -1 && (m == -1 || k < m))
            {
                i = k;
            }
            else
            {
                i = m;
            }

            int j1 = cleanedContent.FindClosingCharinPair(i, Scope.Round);
            // An unbalanced parenthesis ends the whole method, so any later casts are left
            // unchanged.
            if (j1 == -1)
                return;

            int k1 = j1 + 1;
            bool achieved_match = cleanedContent.CharAt(k1) == '.';
            if (!achieved_match && Parser.CharMatch(cleanedContent.Substring(k1), "->"))
            {
                TextHelper.Replace(ref cleanedContent, k1, "->".Length, ".");
                achieved_match = true;
            }

            int j2 = Parser.IndexOfChar(cleanedContent, '<', i);
            string prod = cleanedContent.Extract(j2, Scope.Angle).Trim();

            prod.RemoveAll('*');
            prod.RemoveAll('^');
            prod.RemoveAll('&');

            // Trailing pointer, handle and reference marks are stripped, so 'Widget ^' becomes
            // 'Widget'. An empty result ends the method.
            prod = prod.TrimEnd('^', '*', '&', ' ');
            if (prod.Length == 0)
                return;

            string prod_namespace_and_id, prod_namespace, prod_id;
            NamespaceSplitter.Split(prod, out prod_namespace_and_id, out prod_namespace, out prod_id);

            string mapped_prod_ID = CodeStrings.TypeNameFromIDNamespace(prod_namespace_and_id);
            TargetMember targetedTypeMember = new TargetMember(mapped_prod_ID, prod_namespace, prod_id, false,
                prod_namespace_and_id, false, false, false, -1, -1, false);

            int decastIndex = -1;
            // i and k1 are passed by ref, so Decast can change the text and move the position that
            // the next search starts from.
            targetedTypeMember.Decast(ref cleanedContent, "", ref i, ref k1, "", null, ref decastIndex, null);
        }
    }

}
