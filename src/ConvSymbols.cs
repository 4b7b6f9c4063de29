/*
 * Finds where a member name occurs in one line of source text and decides whether each occurrence
 * is a real reference to the member being converted. IndexOfReference and IndexOfReferenceNL scan
 * for the name outside literals and hand each hit to IsDotted. IsDotted returns true to reject a
 * hit and applies a series of tests driven by the MethodCallShape flags and by the static source
 * and target language settings in CSharpSource. Hits that pass and are qualified are then checked
 * against their qualifier by IfMethod or ConvGetRef.TypesMatched. ParseExpression splits an
 * expression into qualifier and member, and NgRuleAllowsMemberCheck tests a member text against a
 * rule's category and parameter bounds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ScopeType = VariableScope;
using ReferencesMode = MethodCallShape;
using RuleTarget = MemberCategory;
using ConvStrings = StringFunctions;

internal static class ConvSymbols
{
    /// <summary>
    /// Returns the index of the first accepted match after pos, or -1. selstr gets the qualifier
    /// text and refends the index where the reference starts: the qualifier for a qualified hit, or
    /// the name itself otherwise. resends is just past the name when checkToken is set; otherwise
    /// it is just past the closing round bracket of the argument list, and resstr receives what
    /// GetArgumentListIndex reports for that list.
    /// </summary>
    internal static int IndexOfReference(string text, string refstr, ScopeType sctype, int pos, bool stopIfParam, string convtype, bool isMethod, string inclass, bool checkToken, out string selstr, out string resstr, string paramlist, out int refends, out int resends, ReferencesMode refmode, bool natgen, bool searchdecls, CodeOrigin ddata)
    {
        // C# requires every out value to be assigned before any return, including the early -1
        // returns inside the loop.
        selstr = "";
        resstr = "";
        refends = -1;
        resends = -1;
        bool incstrings = true;

        // Each search starts one character after the previous position, so a match exactly at pos
        // is never returned and a pos of -1 searches from the start. For example, with pos -1,
        // text "a.Foo()" and refstr "Foo", the first hit is at 2.
        int i = pos;
        while ((i = StringFunctions.IndexOfOutsideLiterals(text, refstr, i + 1, false, incstrings)) > -1)
        {
            // Reset for each candidate so values from a rejected hit do not leak into the result
            // of a later one.
            selstr = "";
            refends = -1;
            resends = -1;
            // In this call, stopIfParam is always false, natgen fills IsDotted's isMethod and
            // searchdecls fills its checkClosingParen.
            if (!IsDotted(text, i, refstr, false, natgen, searchdecls, paramlist, ddata, sctype, refmode))
            {
                if (checkToken)
                    resends = i + refstr.Length;
                else
                {
                    // In non-token mode the name must be followed by an argument list. If there is
                    // none, the whole search ends with -1 and later occurrences are not tried.
                    int rb = CodeLineHelper.GetArgumentListIndex(text, i, refstr, out resstr);
                    if (rb > -1)
                        resends = 1 + StringFunctions.FindClosingBracket(text, rb, BracketType.Round);
                    else
                        return -1;
                }
                // A qualified hit, preceded by a member operator.
                if (StringFunctions.IsPrecededByMemberOperator(text, i))
                {
                    // With ForceGlobal set, the qualifier tests are skipped and selstr stays
                    // empty.
                    if (refmode == null || !refmode.Evs_ForceGlobal)
                    {
                        // Only class-level and global scopes test the qualifier here; a qualified
                        // hit in local scope is accepted without a qualifier test.
                        if (sctype == ScopeType.ClassLevel || sctype == ScopeType.Global)
                        {
                            selstr = CodeHelper.GetQualifierBefore(text, i);
                            // A qualifier that cannot be read cannot be matched against the
                            // declaring type, so the hit is skipped.
                            if (selstr.Length == 0)
                                continue;
                            // Without a declaring type, IfMethod decides. Otherwise TypesMatched
                            // decides and receives ForceGlobalClass as the extended type, or an
                            // empty string when there is no refmode.
                            if (convtype.Length == 0)
                            {
                                if (IfMethod(text, selstr, refstr, i))
                                    continue;
                            }
                            else if (ConvGetRef.TypesMatched(sctype, convtype, isMethod, inclass, stopIfParam, selstr, paramlist, ddata, (refmode == null ? "" : refmode.Evs_ForceGlobalClass)))
                                continue;
                        }
                    }
                    // Moves refends back to the qualifier so the span covers "qualifier.Name". For
                    // example, in "x = obj.Foo()" with i = 8 and selstr "obj", refends becomes 4.
                    refends = OrdinalStringExtensions.LastIndexOfOrdinal(text, selstr, i);
                }
                else
                {
                    // An unqualified hit is never accepted in global scope.
                    if (sctype == ScopeType.Global)
                        continue;
                    refends = i;
                }
                return i;
            }
        }
        return -1;
    }

    //retrieves first reference after a position
    internal static int IndexOfReferenceNL(string text, string refstr, ScopeType sctype, int pos, bool stopIfParam, string convtype, bool isMethod, string inclass, out string selstr, string paramlist, out int refends, out int resends, bool natgen, bool searchdecls, CodeOrigin ddata)
    {
        // Works like IndexOfReference but has no MethodCallShape and does not parse an argument
        // list, so resends is always just past the name. Qualified hits in local scope are
        // rejected.
        selstr = "";
        refends = -1;
        resends = -1;
        bool incstrings = true;

        int i = pos;
        while ((i = StringFunctions.IndexOfOutsideLiterals(text, refstr, i + 1, false, incstrings)) > -1)
        {
            selstr = "";
            refends = -1;
            resends = -1;
            // With stopIfParam true, IsDotted runs its strict tests. With refmode null, every
            // MethodCallShape-based test there is skipped.
            if (!IsDotted(text, i, refstr, true, natgen, searchdecls, paramlist, ddata, sctype, null))
            {
                if (StringFunctions.IsPrecededByMemberOperator(text, i))
                {
                    // A qualified hit cannot be a local variable, so it is skipped.
                    if (sctype == ScopeType.Local)
                        continue;
                    else if (sctype == ScopeType.ClassLevel || sctype == ScopeType.Global)
                    {
                        selstr = CodeHelper.GetQualifierBefore(text, i);
                        if (selstr.Length == 0)
                            continue;
                        if (convtype.Length == 0)
                        {
                            if (IfMethod(text, selstr, refstr, i))
                                continue;
                        }
                        else
                        {
                            // An empty extended type makes TypesMatched compare the qualifier with
                            // convtype itself.
                            if (ConvGetRef.TypesMatched(sctype, convtype, isMethod, inclass, stopIfParam, selstr, paramlist, ddata, ""))
                                continue;
                        }
                    }
                    refends = OrdinalStringExtensions.LastIndexOfOrdinal(text, selstr, i);
                }
                else
                {
                    if (sctype == ScopeType.Global)
                        continue;
                    refends = i;
                }
                // Set only on the accepting path, so a -1 result leaves resends at -1.
                resends = i + refstr.Length;
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Returns true when the occurrence of refstr at pos must be rejected and false when it can be
    /// a reference. It first works out the next character after the name (after) and the qualifier
    /// before it (beginstr, ns, beg_strnodot, scopepos). Tests that always run come next, then
    /// tests for stopIfParam or strict mode, and finally tests that use refmode. The first test
    /// that fails returns at once.
    /// </summary>
    internal static bool IsDotted(string text, int pos, string refstr, bool stopIfParam, bool isMethod, bool checkClosingParen, string paramlist, CodeOrigin ddata, ScopeType sctype, ReferencesMode refmode)
    {
        int eqpos, ws_pos;
        char after;

        // When checkClosingParen is set without stopIfParam, the hit must lie after the first '='
        // outside literals. For example, "int a = Foo;" passes with pos 8 > 6, and a line without
        // '=' rejects every hit.
        if (checkClosingParen && !stopIfParam)
        {
            eqpos = StringFunctions.IndexOfOutsideLiterals(text, '=', 0);
            if (eqpos == -1 || pos < eqpos)
                return true;
        }

        if (pos + refstr.Length < text.Length)
        {
            // after is the next non-whitespace character following the name. When the name ends
            // the text, it is '\0', which matches none of the character tests below.
            after = StringFunctions.NextNonWhitespaceChar(text, pos + refstr.Length);
            // Outside strict mode, a generic argument list right after the name is cut out of this
            // local copy of text, so "Foo<int>(x)" is then seen as "Foo(x)" and after becomes '('.
            // Indices up to pos are unchanged because the removal lies after the name.
            if (after == '<' && refmode != null && !refmode.Evs_Strict)
            {
                ws_pos = OrdinalStringExtensions.IndexOfChar(text, '<', pos + refstr.Length);
                int angleclose = StringFunctions.FindClosingAngle(text, ws_pos);
                if (angleclose > -1)
                {
                    text = text.Remove(ws_pos, 1 + angleclose - ws_pos);
                    after = StringFunctions.NextNonWhitespaceChar(text, pos + refstr.Length);
                }
            }
            // A '^' after the name is also removed, so after is the character that follows it.
            if (after == '^')
            {
                ws_pos = OrdinalStringExtensions.IndexOfChar(text, '^', pos + refstr.Length);
                text = text.Remove(ws_pos, 1);
                after = StringFunctions.NextNonWhitespaceChar(text, pos + refstr.Length);
            }
        }
        else
            after = '\0';

        string beginstr;
        bool dotted_ns;
        string ns;
        string beg_strnodot;
        string strnodot;
        int scopepos;
        int ns_pos;
        int ns_beg;
        int ns_end;
        int scopepos1, scopepos2, scopepos3;

        // Requires pos > 1 so that Substring(pos - 2, 2) is in range. The member operator before
        // the name is '.', "::" or "->".
        if (pos > 1)
        {
            if (text[pos - 1] == '.')
                ns_pos = pos - 1;
            else if (text.Substring(pos - 2, 2) == "::" || text.Substring(pos - 2, 2) == "->")
                ns_pos = pos - 2;
            else
                ns_pos = -1;
            if (ns_pos > -1)
            {
                // beginstr is the operand to the left of the member operator, that is, the
                // qualifier.
                beginstr = CodeLineHelper.GetLeftOperand(text, ns_pos, false).TrimEnd();
                if (beginstr.Length > 0)
                {
                    dotted_ns = true;
                    // scopepos is where the qualifier starts, and beg_strnodot is the word before
                    // it, such as "new" in "new A.B".
                    scopepos = OrdinalStringExtensions.LastIndexOfOrdinal(text, beginstr, pos - 1);
                    beg_strnodot = ConvStrings.LastWord(text.Substring(0, scopepos));
                    // In user and custom-assembly code, a qualifier of System, System.* or
                    // System::* rejects the hit. The 'S' test only skips the string comparisons
                    // for other qualifiers.
                    if (ddata == CodeOrigin.UserCode || ddata == CodeOrigin.CustomAssemblyCode)
                    {
                        if (beginstr[0] == 'S')
                        {
                            if (beginstr == "System")
                                return true;
                            else if (OrdinalStringExtensions.IndexOfChar(beginstr, '.') > -1 && OrdinalStringExtensions.StartsWithOrdinal(beginstr, "System."))
                                return true;
                            else if (OrdinalStringExtensions.StartsWithOrdinal(beginstr, "System::"))
                                return true;
                        }
                    }
                    // Keeps only the last whitespace-separated part of the qualifier.
                    beginstr = ConvFunctions.SelectionEnd(beginstr);
                    // The rightmost of "::", "->" and '.' splits the qualifier, and ns becomes the
                    // qualifier in dotted form. For example, with "a::b->c" the "->" at 4 is
                    // rightmost, so ns_end is 5 and scopepos1 is 4. ns is then "a::b" + "." + "c",
                    // which becomes "a.b.c".
                    ns_beg = StringFunctions.LastIndexOfOutsideLiterals(beginstr, "::", beginstr.Length - 1, false, true);
                    scopepos2 = StringFunctions.LastIndexOfOutsideLiterals(beginstr, "->", beginstr.Length - 1, false, true);
                    scopepos3 = StringFunctions.LastIndexOfOutsideLiterals(beginstr, '.', beginstr.Length - 1);
                    if (scopepos3 > ns_beg && scopepos3 > scopepos2)
                    {
                        ns_end = scopepos3;
                        scopepos1 = ns_end;
                    }
                    else if (scopepos2 > ns_beg && scopepos2 > scopepos3)
                    {
                        ns_end = scopepos2 + 1;
                        scopepos1 = ns_end - 1;
                    }
                    else if (ns_beg > scopepos2 && ns_beg > scopepos3)
                    {
                        // For "::" and "->", ns_end points at the second character of the
                        // operator, so the identifier is read from ns_end + 1 and the prefix is
                        // cut at ns_end - 1.
                        ns_end = ns_beg + 1;
                        scopepos1 = ns_end - 1;
                    }
                    else
                    {
                        ns_end = -1;
                        scopepos1 = -1;
                    }
                    if (ns_end > -1)
                    {
                        strnodot = StringFunctions.LastIdentifier(beginstr.Substring(ns_end + 1));
                        ns = beginstr.Substring(0, scopepos1) + "." + strnodot;
                        ns = ns.Replace("::", ".").Replace("->", ".");
                    }
                    else
                    {
                        // A qualifier without any separator gives ns equal to its last identifier.
                        strnodot = StringFunctions.LastIdentifier(beginstr);
                        ns = strnodot;
                    }
                }
                else
                {
                    // A member operator with nothing to its left leaves no qualifier data.
                    dotted_ns = false;
                    ns = "";
                    strnodot = "";
                    beg_strnodot = "";
                    scopepos = pos;
                }
            }
            else
            {
                // Unqualified hit: beg_strnodot is the last word of the left operand before the
                // name, for example a preceding keyword.
                beginstr = CodeLineHelper.GetLeftOperand(text, pos, false).TrimEnd();
                beginstr = ConvFunctions.SelectionEnd(beginstr);
                dotted_ns = false;
                ns = "";
                strnodot = "";
                beg_strnodot = ConvStrings.LastWord(beginstr);
                scopepos = pos;
            }
        }
        else
        {
            // At pos 0 or 1 there is no room for a qualifier or a preceding word.
            beginstr = "";
            dotted_ns = false;
            ns = "";
            strnodot = "";
            beg_strnodot = "";
            scopepos = pos;
        }

        string prevtext;
        string check_prepart, check_part;
        string chkText;
        int cpa2_pos;
        string levelstr;
        int parenpos, parenclose;
        string arglist;
        int argcount;

        // The "new" rule is inverted by ForceGlobal. With ForceGlobal, a hit passes only when the
        // preceding word is "new", or when this, super or base starts the trimmed line with
        // nothing before it. Without ForceGlobal, a hit preceded by "new" is rejected.
        if (refmode != null && refmode.Evs_ForceGlobal)
        {
            if (beg_strnodot.Length == 0)
            {
                if (refstr == "this" || refstr == "super" || refstr == "base")
                {
                    if (!OrdinalStringExtensions.StartsWithOrdinal(text.TrimStart(), refstr))
                        return true;
                }
                else
                    return true;
            }
            else if (beg_strnodot != CSharpKeywords.New)
                return true;
        }
        else if (beg_strnodot.Length > 0 && beg_strnodot == CSharpKeywords.New)
            return true;

        // Only runs for a refmode that is not strict, chained or global, and never with
        // stopIfParam. The reference must then start the line: any text before the qualifier
        // rejects the hit, unless that text without spaces is exactly "for(".
        if (scopepos > 0 && !stopIfParam && refmode != null && !refmode.Evs_Strict && !refmode.Evs_AllowChained && !refmode.Evs_ForceGlobal)
        {
            prevtext = text.Substring(0, scopepos).Trim();
            if (prevtext.Length > 0)
            {
                if (OrdinalStringExtensions.IndexOfChar(prevtext, '(') == -1 || prevtext.Replace(" ", "") != "for(")
                    return true;
            }
        }

        // A hit preceded by one of these modifier words is part of a declaration, not a use.
        if (beg_strnodot.Length > 0 && CppReservedWords.IsReserved(beg_strnodot))
        {
            switch (beg_strnodot)
            {
                case "private":
                case "public":
                case "protected":
                case "static":
                case "const":
                case "abstract":
                    return true;
                default:
                    break;
            }
            switch (beg_strnodot)
            {
                case "internal":
                case "initonly":
                case "literal":
                    return true;
                default:
                    break;
            }
        }

        //strict
        if (stopIfParam || (refmode != null && refmode.Evs_Strict))
        {
            // A hit that IsCastOperand reports as the operand of a cast is rejected.
            if (pos > 1 && BlockLineHelper.IsCastOperand(text, refstr, pos) == true)
                return true;
            if (pos + refstr.Length < text.Length)
            {
                // A name between '<' or ',' and '>', ',' or '<' inside angle brackets is a type
                // argument, as in "List<Foo>", and is rejected.
                if (after == '>' || after == ',' || after == '<')
                {
                    if (OrdinalStringExtensions.IndexOfChar(text, '<') > -1)
                    {
                        if (StringFunctions.IsInsideBrackets(text, pos, BracketType.Angle))
                        {
                            char befchr = StringFunctions.PreviousNonWhitespaceChar(text, pos - 1);
                            if (befchr == '<' || befchr == ',')
                                return true;
                        }
                    }
                }
                // A name followed by a space and a known variable name, as in "Foo x", is a
                // declaration type and is rejected. The '.' branch does the same for a dotted type
                // such as "Foo.Bar x".
                if (checkClosingParen)
                {
                    if (text[pos + refstr.Length] == ' ')
                    {
                        check_prepart = CodeLineHelper.GetRightOperand(text, pos + refstr.Length - 1).Trim();
                        if (check_prepart.Length > 0 && !CodeLineHelper.ContainsOperator(check_prepart) && SourceDeclarationRegistry.IsVariable(check_prepart))
                            return true;
                    }
                    else if (text[pos + refstr.Length] == '.')
                    {
                        check_part = CodeLineHelper.GetRightOperand(text, pos - 1).Trim();
                        if (check_part.Length > 0 && pos + check_part.Length < text.Length && text[pos + check_part.Length] == ' ')
                        {
                            check_prepart = CodeLineHelper.GetRightOperand(text, pos + check_part.Length - 1).Trim();
                            if (check_prepart.Length > 0 && !CodeLineHelper.ContainsOperator(check_prepart) && SourceDeclarationRegistry.IsVariable(check_prepart))
                                return true;
                        }
                    }
                }
            }
            // For an unqualified hit, type-of forms are rejected for each language that is the
            // source or target: typeof(Foo), GetType(Foo), Foo::typeid and Foo.class. A member
            // call such as ".typeof(" does not count.
            if (!dotted_ns && pos > 1)
            {
                if (CSharpSource.SourceCodeType == CodeLanguage.CSharpCode || CSharpSource.TargetCodeType == CodeLanguage.CSharpCode)
                {
                    if (StringFunctions.PreviousNonWhitespaceChar(text, pos - 1) == '(' && OrdinalStringExtensions.EndsWithOrdinal(text.Substring(0, pos).TrimEnd(), "typeof(") && !OrdinalStringExtensions.EndsWithOrdinal(text.Substring(0, pos).TrimEnd(), ".typeof("))
                        return true;
                }
                if (CSharpSource.SourceCodeType == CodeLanguage.VBCode || CSharpSource.TargetCodeType == CodeLanguage.VBCode)
                {
                    if (StringFunctions.PreviousNonWhitespaceChar(text, pos - 1) == '(' && OrdinalStringExtensions.EndsWithOrdinal(text.Substring(0, pos).TrimEnd(), "GetType(") && !OrdinalStringExtensions.EndsWithOrdinal(text.Substring(0, pos).TrimEnd(), ".GetType("))
                        return true;
                }
                if (CSharpSource.SourceCodeType == CodeLanguage.CPlusCode || CSharpSource.TargetCodeType == CodeLanguage.CPlusCode)
                {
                    if (pos + refstr.Length < text.Length && text[pos + refstr.Length] == ':' && OrdinalStringExtensions.StartsWithOrdinal(text.Substring(pos + refstr.Length), "::typeid"))
                        return true;
                }
                if (CSharpSource.SourceCodeType == CodeLanguage.JavaCode || CSharpSource.TargetCodeType == CodeLanguage.JavaCode)
                {
                    if (pos + refstr.Length < text.Length && text[pos + refstr.Length] == '.' && OrdinalStringExtensions.StartsWithOrdinal(text.Substring(pos + refstr.Length), ".class"))
                        return true;
                }
                // An unqualified name followed by a word, as in "Foo bar", is rejected unless that
                // word is an operator keyword allowed for the target language, or Is or IsNot when
                // the source is VB. For example, "Foo is Bar" passes with a C# target, and an
                // unreadable word rejects the hit.
                if (beg_strnodot.Length == 0 && StringFunctions.IsIdentifierChar(after))
                {
                    chkText = ConvStrings.FirstWord(text.Substring(pos + refstr.Length));
                    if (chkText.Length == 0)
                        return true;
                    else
                    {
                        bool allowedtokenset;
                        allowedtokenset = false;
                        if (CSharpSource.TargetCodeType == CodeLanguage.CSharpCode)
                        {
                            switch (chkText)
                            {
                                case "is":
                                    allowedtokenset = true;
                                    break;
                                case "as":
                                    allowedtokenset = true;
                                    break;
                                case "in":
                                    allowedtokenset = true;
                                    break;
                                default:
                                    break;
                            }
                        }
                        else if (CSharpSource.TargetCodeType == CodeLanguage.VBCode)
                        {
                            switch (chkText)
                            {
                                case "Is":
                                    allowedtokenset = true;
                                    break;
                                case "IsNot":
                                    allowedtokenset = true;
                                    break;
                                case "Or":
                                    allowedtokenset = true;
                                    break;
                                case "OrElse":
                                    allowedtokenset = true;
                                    break;
                                case "And":
                                    allowedtokenset = true;
                                    break;
                                case "AndAlso":
                                    allowedtokenset = true;
                                    break;
                                case "Then":
                                    allowedtokenset = true;
                                    break;
                                case "In":
                                    allowedtokenset = true;
                                    break;
                                case "As":
                                    allowedtokenset = true;
                                    break;
                                default:
                                    break;
                            }
                        }
                        else if (CSharpSource.TargetCodeType == CodeLanguage.JavaCode)
                        {
                            if (chkText == "instanceof" || chkText == "is")
                                allowedtokenset = true;
                        }
                        else if (CSharpSource.TargetCodeType == CodeLanguage.CPlusCode)
                        {
                            if (chkText == "in")
                                allowedtokenset = true;
                        }
                        if (!allowedtokenset)
                        {
                            if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
                            {
                                if (chkText == "Is" || chkText == "IsNot")
                                    allowedtokenset = true;
                            }
                        }
                        if (!allowedtokenset)
                            return true;
                    }
                }
            }
        }

        if (stopIfParam)
        {
            // With stopIfParam, a name followed by '(' is rejected unless isMethod is set. A name
            // followed by '<' must lie after the first '=' when checkClosingParen is set.
            if (after == '(')
            {
                if (!isMethod)
                    return true;
            }
            else if (after == '<')
            {
                if (checkClosingParen)
                {
                    eqpos = StringFunctions.IndexOfOutsideLiterals(text, '=', 0);
                    if (eqpos == -1 || pos < eqpos)
                        return true;
                }
            }
            // An unqualified class-level name that is a known C# or VB library type is rejected.
            if (!dotted_ns && sctype == ScopeType.ClassLevel && (LibraryTypeTables.CSharpTypes.ContainsType(refstr, "") || LibraryTypeTables.VisualBasicTypes.ContainsType(refstr, "")))
                return true;
        }

        if (refmode != null)
        {
            // When UpdateComputation is off, a call-like use of a non-method is rejected in strict
            // mode. Outside strict mode it is rejected only when the parentheses hold something,
            // so "Foo(1)" is rejected and "Foo()" is not.
            if (!refmode.Evs_UpdateComputation)
            {
                if (after == '(' && !isMethod)
                {
                    if (refmode.Evs_Strict)
                        return true;
                    cpa2_pos = OrdinalStringExtensions.IndexOfChar(text, '(', pos);
                    if (StringFunctions.GetBracketContents(text, cpa2_pos, BracketType.Round).Trim().Length > 0)
                        return true;
                }
                else
                {
                    // Every other hit, whether not call-like or with isMethod set, is rejected
                    // outside strict mode. In strict mode it is rejected when the dotted name is a
                    // registered variable, or when the bare name is a library type or a VB
                    // delegate type.
                    if (!refmode.Evs_Strict)
                        return true;
                    if (dotted_ns)
                    {
                        if (SourceDeclarationRegistry.IsVariable(ns + "." + refstr) == true)
                            return true;
                    }
                    else
                    {
                        if ((LibraryTypeTables.CSharpTypes.ContainsType(refstr, "") || LibraryTypeTables.VisualBasicTypes.ContainsType(refstr, "")))
                            return true;
                        if (LibraryTypeTables.VisualBasicTypes.IsDelegateType(refstr))
                            return true;
                    }
                }
            }
            // Outside strict mode the name must be followed by an argument list; a missing list,
            // or the name at the end of the text, rejects the hit.
            if (!refmode.Evs_Strict)
            {
                if (text.Length > pos + refstr.Length)
                {
                    parenpos = CodeLineHelper.GetArgumentListIndex(text, pos, refstr, out levelstr);
                    if (parenpos > -1)
                    {
                        // Argument bounds apply only when MaxParams > 0. Empty parentheses count
                        // as 0 arguments, and the split ignores commas inside nested brackets. For
                        // example, "Foo(a, g(b, c))" gives 2 arguments, which is rejected when
                        // MaxParams is 1.
                        if (refmode.Evs_MaxParams > 0)
                        {
                            parenclose = StringFunctions.FindClosingBracket(text, parenpos, BracketType.Round);
                            arglist = StringFunctions.GetBracketContents(text, parenpos, parenclose).Trim();
                            if (arglist.Length == 0)
                                argcount = 0;
                            else
                                argcount = StringFunctions.SplitOutsideNesting(arglist, ',').Length;
                            if (argcount > refmode.Evs_MaxParams || argcount < refmode.Evs_MinParams)
                                return true;
                        }
                        // Without AllowChained, a call followed by '.', "->" or "::", as in
                        // "Foo().Bar", is rejected.
                        if (!refmode.Evs_AllowChained)
                        {
                            parenclose = StringFunctions.FindClosingBracket(text, parenpos, BracketType.Round);
                            if (parenclose > -1 && parenclose + 1 < text.Length && (text[parenclose + 1] == '.' || OrdinalStringExtensions.StartsWithOrdinal(text.Substring(parenclose + 1), "->") || OrdinalStringExtensions.StartsWithOrdinal(text.Substring(parenclose + 1), "::")))
                                return true;
                        }
                    }
                    else
                        return true;
                }
                else
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Trims origExpr in place and splits it into member, its last identifier, and prefix, the
    /// qualifier before the last dot. noVarSuffix is set only when a qualifier is found. Any
    /// unsupported shape leaves member empty.
    /// </summary>
    internal static void ParseExpression(ref string origExpr, out string member, out string prefix, out bool noVarSuffix, out bool isMethod)
    {
        prefix = "";
        member = "";
        noVarSuffix = false;
        isMethod = false;

        origExpr = origExpr.Trim();
        if (origExpr.Length == 0)
            return;

        isMethod = false;
        char next = origExpr[0];
        // The expression must start with an identifier or '('.
        if (!StringFunctions.IsIdentifierStartChar(next) && next != '(')
            return;
        int openparen;
        char after;
        // A leading parenthesized part followed by an identifier is a cast such as "(Foo)bar", so
        // the expression is not split. Despite its name, openparen holds the index of the closing
        // bracket.
        if (next == '(')
        {
            openparen = StringFunctions.FindClosingBracket(origExpr, 0, BracketType.Round);
            if (openparen > -1 && openparen < origExpr.Length - 1)
            {
                after = StringFunctions.NextNonWhitespaceChar(origExpr, openparen + 1);
                if (StringFunctions.IsIdentifierStartChar(after))
                    return;
            }
        }

        string expr = origExpr;
        // "::" and "->" become '.', so one dot search covers all three operators.
        expr = expr.Replace("::", ".").Replace("->", ".");
        int arrayBr;
        // Trailing index brackets are dropped, so "a.b[1][2]" becomes "a.b". A chain that starts
        // the text gives up.
        if (expr[expr.Length - 1] == ']')
        {
            arrayBr = StringFunctions.FindStartOfBracketChain(expr, expr.Length - 1, BracketType.Square);
            if (arrayBr > 0)
                expr = expr.Substring(0, arrayBr).TrimEnd();
            else
                return;
        }

        int roundBr;
        // Trailing call arguments are dropped, then generic arguments. For example,
        // "obj.Get<T>(x)" becomes "obj.Get<T>" and then "obj.Get".
        if (expr[expr.Length - 1] == ')')
        {
            roundBr = StringFunctions.FindOpeningBracket(expr, expr.Length - 1, BracketType.Round);
            if (roundBr > 0)
                expr = expr.Substring(0, roundBr).TrimEnd();
            else
                return;
        }

        int angleBr;
        if (expr.Length > 0 && expr[expr.Length - 1] == '>')
        {
            angleBr = StringFunctions.FindOpeningBracket(expr, expr.Length - 1, BracketType.Angle);
            if (angleBr > -1)
                expr = expr.Substring(0, angleBr).TrimEnd();
        }
        int dotPos = StringFunctions.LastIndexOfOutsideLiterals(expr, '.', expr.Length - 1);
        if (dotPos > -1)
        {
            // The text after the last dot must be exactly one right operand, or nothing is split.
            if (CodeLineHelper.GetRightOperand(expr, dotPos) == expr.Substring(dotPos + 1))
            {
                member = StringFunctions.LastIdentifier(expr.Substring(dotPos + 1));
                prefix = CodeLineHelper.GetLeftOperand(expr, dotPos, false);
                if (prefix.Length > 0)
                {
                    // When the left operand is shorter than the text before the dot, other text
                    // precedes the chain. For example, in "x + a.b" the left operand is "a", so
                    // member is cleared.
                    if (prefix.Length < expr.Substring(0, dotPos).Length)
                    {
                        member = "";
                        return;
                    }
                    noVarSuffix = true;
                    // A prefix that starts with a single parenthesized part followed by more text
                    // loses that part. For example, "(Foo)obj" becomes "obj", while "((Foo)obj)"
                    // is kept.
                    if (prefix[0] == '(' && StringFunctions.NextNonWhitespaceChar(prefix, 1) != '(')
                    {
                        int cp = StringFunctions.FindClosingBracket(prefix, 0, BracketType.Round);
                        if (cp > -1 && cp != prefix.Length - 1 && cp + 1 < prefix.Length)
                            prefix = prefix.Substring(cp + 1).Trim();
                    }
                }
            }
        }
        else if (CodeLineHelper.GetRightOperand(expr, -1) == expr)
            member = StringFunctions.LastIdentifier(expr);
    }

    /// <summary>
    /// Tests whether a member text fits a rule's category and parameter bounds. Fields reject call
    /// form. Properties accept call form only when isprop is set or memberopt starts with "get".
    /// Methods require call form. An empty argument list fails only when min_expr_params &gt; 0. A
    /// non-empty list fails when max_expr_params is 0, unless it is an indexed property, and
    /// otherwise must have a count within the bounds.
    /// </summary>
    internal static bool NgRuleAllowsMemberCheck(string member, RuleTarget rule_type, string memberopt, int max_expr_params, int min_expr_params, bool isprop, out bool arrayInstruction)
    {
        arrayInstruction = false;
        if (member.Length == 0)
            return false;
        int arrayBr;
        // A trailing index chain marks an array access and is stripped before the call-form test.
        // For example, "Item(1, 2)[0]" is tested as "Item(1, 2)", which has 2 parameters.
        if (member[member.Length - 1] == ']')
        {
            arrayBr = StringFunctions.FindStartOfBracketChain(member, member.Length - 1, BracketType.Square);
            if (arrayBr > 0)
                member = member.Substring(0, arrayBr).TrimEnd();
            arrayInstruction = true;
        }
        bool methodbr;
        int roundBr;
        string pli;
        string[] parlist;
        int memberparams;
        methodbr = member[member.Length - 1] == ')';
        if (methodbr)
        {
            if (rule_type == RuleTarget.Fields)
                return false;
            if (rule_type == RuleTarget.Properties)
                if (!isprop && !OrdinalStringExtensions.StartsWithOrdinal(memberopt, "get"))
                    return false;
        }
        else if (rule_type == RuleTarget.Methods)
            return false;
        if (rule_type == RuleTarget.Methods || rule_type == RuleTarget.Properties)
        {
            if (methodbr)
            {
                roundBr = StringFunctions.FindOpeningBracket(member, member.Length - 1, BracketType.Round);
                if (roundBr == -1)
                    return false;
                pli = StringFunctions.GetBracketContents(member, roundBr, BracketType.Round).Trim();
                if (pli.Length == 0)
                {
                    if (min_expr_params > 0)
                        return false;
                }
                else
                {
                    // With max 0, only an indexed Properties access may carry arguments.
                    if (max_expr_params == 0)
                    {
                        if (!arrayInstruction || rule_type != RuleTarget.Properties)
                            return false;
                    }
                    else
                    {
                        parlist = StringFunctions.SplitOutsideNesting(pli, ',');
                        memberparams = parlist.Length;
                        if (memberparams < min_expr_params || memberparams > max_expr_params)
                            return false;
                    }
                }
            }
            else if (rule_type == RuleTarget.Methods)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Returns true to reject a qualified hit when the qualifier is a known type and the name is
    /// used neither as a call nor before '='. There are three exceptions: the character before the
    /// member operator is ')', as in "(x).Foo", or the name is ToString or GetEnumerator. The i
    /// &gt; 1 guard keeps text[i - 2] in range.
    /// </summary>
    private static bool IfMethod(string text, string selstr, string refstr, int i)
    {
        char nextChar;
        if (i + refstr.Length < text.Length)
            nextChar = StringFunctions.NextNonWhitespaceChar(text, i + refstr.Length);
        else
            nextChar = '\0';
        switch (nextChar)
        {
            case '(':
                break;
            case '=':
                break;
            default:
                if (i > 1 && text[i - 2] != ')' && refstr != "ToString" && refstr != "GetEnumerator" && DataTypeExtension.IsKnownType(selstr))
                    return true;
                break;
        }
        return false;
    }

    /// <summary>
    /// The qualifier test of a class-level or global reference.
    /// </summary>
    private static class ConvGetRef
    {
        /// <summary>
        /// True when the qualifier (selstr) cannot stand for the declaring type (convtype) or an
        /// instance of it, so the match is not a reference. A static member (stopIfParam) must be
        /// qualified by its type, an instance member by this/base or a variable of a related type.
        /// isMethod tells that the declaring type is generic, inclass holds ';'-separated other
        /// names of the type, paramlist is the class being converted, and extendedType is the type
        /// an extension method extends (it then stands for the declaring type of instance uses).
        /// </summary>
        internal static bool TypesMatched(ScopeType sctype, string convtype, bool isMethod, string inclass, bool stopIfParam, string selstr, string paramlist, CodeOrigin ddata, string extendedType)
        {
            // With no qualifier there is nothing to compare, so the hit is rejected.
            if (selstr.Length == 0)
                return true;
            // A static member qualified by a call result, ending in ')', cannot be qualified by
            // its type name.
            if (stopIfParam && OrdinalStringExtensions.EndsWithChar(selstr, ')'))
                return true;
            string vartype, typeargs, varsuffix;
            if (sctype == ScopeType.ClassLevel)
            {
                // A class-level static member must be qualified by convtype or by one of the names
                // in inclass. For example, ";A;B;" is trimmed to "A;B" and split into A and B.
                if (stopIfParam)
                {
                    if (NameMatching.CompareNames(selstr, convtype))
                        return false;
                    if (inclass.Length > 0)
                    {
                        foreach (string othername in StringFunctions.SplitOutsideNesting(inclass.Trim(';'), ';'))
                        {
                            if (NameMatching.CompareNames(selstr, othername))
                                return false;
                        }
                    }
                    return true;
                }
                if (selstr == CSharpKeywords.This || selstr == CSharpKeywords.Base)
                    return false;
                // A variable qualifier must have the class being converted (paramlist) as its type
                // or as one of its recorded base types. An object-typed variable is always
                // accepted, and an unknown qualifier is rejected.
                if (SourceDeclarationRegistry.GetVariableType(selstr, out vartype, out typeargs, out varsuffix))
                {
                    // A variable typed as object may hold any class.
                    if (NameMatching.CompareNames(vartype, CSharpKeywords.Object) || NameMatching.CompareNames(vartype, "System.Object"))
                        return false;
                    return !IsRelatedType(vartype, paramlist);
                }
                return true;
            }
            // A global static member accepts a qualifier that is convtype itself or a type whose
            // recorded base types include convtype.
            if (stopIfParam)
            {
                if (NameMatching.CompareNames(selstr, convtype))
                    return false;
                return !IsRelatedType(selstr, convtype);
            }
            // An extension method is used on an instance of the type it extends.
            string decltype = convtype;
            // An array extended type such as "int[]" is split into decltype "int" and declsuffix
            // "[]".
            string declsuffix = "";
            if (extendedType.Length > 0)
            {
                decltype = extendedType;
                if (OrdinalStringExtensions.EndsWithChar(decltype, ']'))
                {
                    int arraystart = StringFunctions.FindStartOfBracketChain(decltype, decltype.Length - 1, BracketType.Square);
                    if (arraystart > 0)
                    {
                        declsuffix = decltype.Substring(arraystart);
                        decltype = decltype.Substring(0, arraystart).TrimEnd();
                    }
                }
            }
            // The return value is not used; only the length of vartype decides whether the
            // qualifier is a known variable.
            SourceDeclarationRegistry.GetVariableType(selstr, out vartype, out typeargs, out varsuffix);
            if (vartype.Length > 0)
            {
                // An array qualifier matches only members of System.Array, unless the member is
                // declared for an array type.
                if (varsuffix.Length > 0 && declsuffix.Length == 0)
                    return decltype != "System.Array";
                // A non-array variable cannot use a member declared for an array type.
                if (varsuffix.Length == 0 && declsuffix.Length > 0)
                    return true;
                // Except for extension methods, the genericity of the qualifier's type must match
                // isMethod. For example, a List<int> variable does not match a non-generic
                // declaring type.
                if (extendedType.Length == 0 && isMethod != typeargs.Length > 0)
                    return true;
                if (NameMatching.CompareNames(vartype, decltype))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// True when typeName is relatedName or one of the base types recorded for typeName.
        /// </summary>
        private static bool IsRelatedType(string typeName, string relatedName)
        {
            // Empty names are never related.
            if (typeName.Length == 0 || relatedName.Length == 0)
                return false;
            if (NameMatching.CompareNames(typeName, relatedName))
                return true;
            // Only the names in the list that GetExtendedTypes returns are compared; nothing
            // further is looked up for them.
            List<string> basetypes = CodeDetails.GetExtendedTypes(typeName);
            if (basetypes != null)
            {
                foreach (string basetype in basetypes)
                {
                    if (NameMatching.CompareNames(basetype, relatedName))
                        return true;
                }
            }
            return false;
        }
    }

    private static class ConvFunctions
    {
        /// <summary>
        /// The last part of an expression that is separated by whitespace outside brackets and
        /// literals, e.g. "a.b" from "return a.b"; the whole text when there is none.
        /// </summary>
        internal static string SelectionEnd(string expr)
        {
            expr = expr.TrimEnd();
            // Scans right to left, counting closing brackets in depth, so whitespace inside
            // brackets is not a split point. A "->" is skipped whole so its '>' is not counted.
            // For example, "return f(a, b)" has its space inside the parentheses ignored, and
            // "f(a, b)" is returned.
            int depth = 0;
            for (int index = expr.Length - 1; index > -1; index--)
            {
                char c = expr[index];
                if (c == '>' && index > 0 && expr[index - 1] == '-')
                    index--;
                else if (c == ')' || c == ']' || c == '>')
                    depth++;
                else if ((c == '(' || c == '[' || c == '<') && depth > 0)
                    depth--;
                else if (depth == 0 && char.IsWhiteSpace(c) && !StringFunctions.IsInsideLiteral(expr, index))
                    return expr.Substring(index + 1);
            }
            return expr;
        }
    }
}
