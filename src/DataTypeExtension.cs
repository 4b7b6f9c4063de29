/*
 * Infers the type of expressions and type names written in C#, VB, Java or C++, and spells types
 * for the destination language set in LanguageSettings. GetNameAndArrayPart is the hub: it unwraps
 * the text, splits arithmetic on operators and recurses on the operands, then tries text
 * heuristics, casts, "new" expressions and finally the declaration registry. Name tables filled by
 * the static constructor drive the member-name heuristics, and three dictionaries memoise
 * per-expression results, misses included. GetVarType reads a name in any supported spelling into
 * a VarType and GetTypeName writes it back, so results follow the current destination language.
 */
using System;
using System.Collections.Generic;
using VarType = BasicType;
using ParenType = BracketType;
using StringExtension = OrdinalStringExtensions;
using NumberTools = Dorbevo.NumericConverter;
using ParseTools = StringFunctions;
using TypeInfo = ExpressionTypeParts;
using LanguageSettings = ConversionLanguages;
using Keywords = CSharpKeywords;

/// <summary>
/// Holds no state apart from the static name tables and the three caches. Nothing in this class
/// clears the caches, so a result computed for an expression text is reused by every later call
/// with the same text.
/// </summary>
internal static class DataTypeExtension
{

    #region Declarations

    /// <summary>
    /// Property names that IsIntMethod treats as int-valued when an expression ends with a dot and
    /// one of them, such as "list.Count" or "form.Height". The match is by name only, whatever the
    /// owning object is.
    /// </summary>
    internal static readonly List<string> IntPropNames;
    /// <summary>
    /// Method names paired with the integer VarType their call yields; IsIntMethod hands back the
    /// paired type on a match, so "Convert.ToUInt64(x)" gives UnsignedLong. "Count" is in both this
    /// list and IntPropNames, so "q.Count()" and "q.Count" are both covered.
    /// </summary>
    internal static readonly List<MethodTypeInfo> IntMethNames;

    /// <summary>
    /// Property names that IsStringExpr reads as string-valued, for example "label.Text" or
    /// "item.Name".
    /// </summary>
    internal static readonly List<string> StringPropNames;
    /// <summary>
    /// Methods that IsStringExpr accepts only when they are called with empty parentheses, as in
    /// "s.ToUpper()". A call with arguments is judged against StringTrimMethNames instead.
    /// </summary>
    internal static readonly List<string> StringMethNames;
    /// <summary>
    /// Methods accepted as string-valued only when called with at least one argument, e.g.
    /// "s.Substring(2)" or "s.Trim(' ')". Substring appears only here, so "s.Substring()" is not
    /// matched. ToUpper and ToLower appear only in StringMethNames, so "s.ToLower(c)" is not
    /// matched either.
    /// </summary>
    internal static readonly List<string> StringTrimMethNames;

    /// <summary>
    /// Property names that IsBooleanMethod reads as bool, for example "panel.Visible".
    /// </summary>
    internal static readonly List<string> BooleanPropNames;
    /// <summary>
    /// Method names that IsBooleanMethod reads as bool, but only when the call has a non-empty
    /// argument list. So "a.Equals(b)" matches and "x.Contains()" does not.
    /// </summary>
    internal static readonly List<string> BooleanMethNames;

    /// <summary>
    /// Binary operators that GetNameAndArrayPart splits on, tried in this order. The first one that
    /// splits the expression into several parts decides the result, so reordering them changes
    /// which operator is taken as the top-level one.
    /// </summary>
    private static readonly char[] OperChars;

    /// <summary>
    /// Memo of GetContainedType results, keyed by the trimmed expression text. A null value records
    /// that the stage already failed, so GetNameAndArrayPart skips it on later calls with the same
    /// text.
    /// </summary>
    private static Dictionary<string, string> SavedContainedTypes;
    /// <summary>
    /// Memo of IsCastType results, keyed the same way and storing the name, template and array
    /// parts. A null value again marks a known miss.
    /// </summary>
    private static Dictionary<string, TypeInfo> SavedType;
    /// <summary>
    /// Memo for the "new" expression and functional-cast stage, for inputs such as "new
    /// List&lt;int&gt;()" or "int(x)". A null value marks a miss.
    /// </summary>
    private static Dictionary<string, TypeInfo> SavedNewOrCastType;

    #endregion

    #region Static Constructor

    /// <summary>
    /// Runs once before the class is first used. It builds the operator set and every member-name
    /// table, which nothing in this class modifies afterwards, and it starts the three caches
    /// empty.
    /// </summary>
    static DataTypeExtension()
    {
        SavedContainedTypes = new Dictionary<string, string>();
        SavedType = new Dictionary<string, TypeInfo>();
        SavedNewOrCastType = new Dictionary<string, TypeInfo>();

        OperChars = new char[7] { '-', '+', '/', '*', '&', '|', '^' };

        IntPropNames = new List<string>();
        IntPropNames.Add("Capacity"); IntPropNames.Add("Count"); IntPropNames.Add("Length"); IntPropNames.Add("Index");
        IntPropNames.Add("Width"); IntPropNames.Add("Height");

        IntMethNames = new List<MethodTypeInfo>();
        IntMethNames.Add(new MethodTypeInfo("Count", VarType.Int));
        IntMethNames.Add(new MethodTypeInfo("ToInt16", VarType.Short));
        IntMethNames.Add(new MethodTypeInfo("ToInt32", VarType.Int));
        IntMethNames.Add(new MethodTypeInfo("ToInt64", VarType.Long));
        IntMethNames.Add(new MethodTypeInfo("ToUInt16", VarType.UnsignedShort));
        IntMethNames.Add(new MethodTypeInfo("ToUInt32", VarType.UnsignedInt));
        IntMethNames.Add(new MethodTypeInfo("ToUInt64", VarType.UnsignedLong));
        IntMethNames.Add(new MethodTypeInfo("IndexOf", VarType.Int));
        IntMethNames.Add(new MethodTypeInfo("IndexOfAny", VarType.Int));
        IntMethNames.Add(new MethodTypeInfo("LastIndexOf", VarType.Int));
        IntMethNames.Add(new MethodTypeInfo("LastIndexOfAny", VarType.Int));

        StringPropNames = new List<string>();
        StringPropNames.Add("Name"); StringPropNames.Add("Text");

        StringMethNames = new List<string>();
        StringMethNames.Add("Trim"); StringMethNames.Add("TrimEnd"); StringMethNames.Add("TrimStart");
        StringMethNames.Add("ToUpper"); StringMethNames.Add("ToLower"); StringMethNames.Add("ToString");

        StringTrimMethNames = new List<string>();
        StringTrimMethNames.Add("Substring"); StringTrimMethNames.Add("Trim"); StringTrimMethNames.Add("TrimEnd");
        StringTrimMethNames.Add("TrimStart"); StringTrimMethNames.Add("ToString");

        BooleanPropNames = new List<string>();
        BooleanPropNames.Add("Enabled"); BooleanPropNames.Add("Visible");

        BooleanMethNames = new List<string>();
        BooleanMethNames.Add("Contains"); BooleanMethNames.Add("Equals"); BooleanMethNames.Add("Exists");
        BooleanMethNames.Add("StartsWith"); BooleanMethNames.Add("EndsWith");
    }

    #endregion

    #region IsCharVar

    /// <summary>
    /// Uses full inference through GetNameAndArrayPart, including variable lookups. Only a plain
    /// char counts, so a result with an array or template part, such as "char[]" or
    /// "Nullable&lt;char&gt;", gives false.
    /// </summary>
    internal static bool IsCharVar(string expr)
    {
        string typeName; string templatePart; string arrayPart;
        if (GetNameAndArrayPart(expr, true, out typeName, out templatePart, out arrayPart) == true && GetVarType(typeName) == VarType.Char && templatePart.Length == 0 && arrayPart.Length == 0)
        {
            return true;
        }
        return false;
    }

    #endregion

    /// <summary>
    /// Recognises char-valued text without any declaration lookup. It accepts char literals, Java
    /// charAt or VB Chars indexing calls when either the source or the destination language is that
    /// language, and Char/char/Character ToUpper or ToLower calls. Example: "Char.ToUpper(c)" is
    /// true, but "Char.ToUpper(c).ToString()" is false, because the parenthesis opened after
    /// ToUpper closes before the last character.
    /// </summary>
    private static bool IsCharValue(string expr)
    {
        if (ParseTools.IsCharLiteral(expr) == true)
        {
            return true;
        }

        // Everything after the literal test needs a member access that ends in a call. So "c", or
        // "s.Chars" without parentheses, falls straight through to false.
        if (StringExtension.IndexOfChar(expr, '.') > -1 && expr[expr.Length - 1] == ')')
        {
            // parStart is the parenthesis that matches the final ')'. For "s.charAt(i)", the text
            // before it is "s.charAt".
            int parStart = ParseTools.FindOpeningBracket(expr, expr.Length - 1, ParenType.Round);

            if (parStart > -1)
            {
                if (LanguageSettings.SrcLang == CodeLanguage.JavaCode || LanguageSettings.DestLang == CodeLanguage.JavaCode)
                {
                    if (StringExtension.EndsWithText(expr.Substring(0, parStart), ".charAt") == true)
                    {
                        return true;
                    }
                }

                if (LanguageSettings.SrcLang == CodeLanguage.VBCode || LanguageSettings.DestLang == CodeLanguage.VBCode) { if (StringExtension.EndsWithText(expr.Substring(0, parStart), ".Chars") == true) return true; }

            }

            // A leading "System." is removed, so "System.Char.ToUpper(c)" matches the same
            // prefixes as "Char.ToUpper(c)". The first-letter tests only gate the string work.
            if (expr[0] == 'S') { ParseTools.ReplaceOutsideLiterals(ref expr, "System.", "", true, true, true); }

            if (expr[0] == 'C' || expr[0] == 'c')
            {
                if (StringExtension.StartsWithText(expr, "Char.ToUpper(") == true || StringExtension.StartsWithText(expr, "Char.ToLower(") == true || StringExtension.StartsWithText(expr, "char.ToUpper(") == true || StringExtension.StartsWithText(expr, "char.ToLower(") == true || StringExtension.StartsWithText(expr, "Character.ToUpper(") == true || StringExtension.StartsWithText(expr, "Character.ToLower(") == true)
                {
                    int pos; int parEnd;
                    pos = StringExtension.IndexOfChar(expr, '(');
                    parEnd = ParseTools.FindClosingBracket(expr, pos, ParenType.Round);
                    if (parEnd > -1 && parEnd == expr.Length - 1)
                    {
                        return true;
                    }
                }
            }
        }


        return false;

    }

    /// <summary>
    /// Removes one outer pair of parentheses, and only when the '(' at index 0 is matched by the
    /// last character. So "(a + b)" becomes "a + b", "(a) + (b)" is left alone, and "((a))" loses
    /// just one layer. A '*' left at the front after unwrapping is stripped too, turning "(*p)"
    /// into "p". The string must be non-empty, because expr[0] is read first.
    /// </summary>
    private static void RemoveBeginningAndEndingPars(ref string expr)
    {
        if (expr[0] == '(' && expr[expr.Length - 1] == ')')
        {
            int parEnd = ParseTools.FindClosingBracket(expr, 0, ParenType.Round);

            if (parEnd == expr.Length - 1)
            {
                expr = expr.Substring(1, expr.Length - 2).Trim();

                if (StringExtension.StartsWithChar(expr, '*') == true)
                {
                    expr = expr.TrimStart(new char[] { '*', ' ' });
                }
            }
        }
    }

    /// <summary>
    /// Boolean tests that never consult declarations: a leading '!', whatever
    /// ParseTools.IsReservedLiteral accepts, or a member access ending in one of the boolean method
    /// or property names.
    /// </summary>
    private static bool IsBooleanType(string expr)
    {
        if (expr[0] == '!')
        {
            return true;
        }

        if (ParseTools.IsReservedLiteral(expr) == true)
        {
            return true;
        }

        if (IsBooleanMethod(expr) == true)
        {
            return true;
        }

        return false;

    }

    /// <summary>
    /// Matches by the last member name only. A call qualifies when its method is in
    /// BooleanMethNames and its arguments are non-empty; parenthesis-free text qualifies when its
    /// final property is in BooleanPropNames. "-&gt;" is rewritten to "." first, so "p-&gt;Enabled"
    /// behaves like "p.Enabled". Text without any dot is rejected at once.
    /// </summary>
    private static bool IsBooleanMethod(string expr)
    {
        if (expr.Length == 0)
        {
            return false;
        }

        expr = expr.Replace("->", ".");

        if (StringExtension.IndexOfChar(expr, '.') == -1)
        {
            return false;
        }

        int parStart;
        string arguments; string methodPart;
        if (expr[expr.Length - 1] == ')')
        {
            parStart = ParseTools.FindOpeningBracket(expr, expr.Length - 1, ParenType.Round);

            if (parStart > -1)
            {
                // Only the argument list of the last call is examined. In "a.Contains(x).Foo(y)"
                // the method that gets checked is Foo.
                arguments = ParseTools.GetBracketContents(expr, parStart, ParenType.Round).Trim();

                if (arguments.Length > 0)
                {
                    methodPart = expr.Substring(0, parStart).TrimEnd();

                    foreach (var methodName in BooleanMethNames)
                    {
                        if (StringExtension.EndsWithText(methodPart, "." + methodName) == true)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        else
        {
            foreach (var propName in BooleanPropNames)
            {
                if (StringExtension.EndsWithText(expr, "." + propName) == true)
                {
                    return true;
                }
            }
        }

        return false;

    }

    #region IsStringVar

    /// <summary>
    /// Same shape as IsCharVar: true only when full inference gives a plain string type with no
    /// template or array part, so "string[]" gives false.
    /// </summary>
    internal static bool IsStringVar(string expr)
    {
        string typeName; string templatePart; string arrayPart;
        if (GetNameAndArrayPart(expr, true, out typeName, out templatePart, out arrayPart) == true && GetVarType(typeName) == VarType.String && templatePart.Length == 0 && arrayPart.Length == 0)
        {
            return true;
        }
        return false;
    }

    #endregion

    /// <summary>
    /// Accepts string literals, or the member-name and Environment.NewLine rules of IsStringExpr;
    /// declarations are not looked up.
    /// </summary>
    private static bool IsStringType(string expr)
    {
        if (ParseTools.IsStringLiteral(expr) == true)
        {
            return true;
        }

        if (IsStringExpr(expr) == true)
        {
            return true;
        }

        return false;

    }

    /// <summary>
    /// Decides from the trailing member name alone whether an expression is a string. Parameterless
    /// calls match StringMethNames ("x.ToString()"), and calls with arguments match
    /// StringTrimMethNames ("s.Substring(1, 2)"). Parenthesis-free text matches StringPropNames or
    /// Environment.NewLine. Text without a dot is rejected, so a bare variable is never judged
    /// here.
    /// </summary>
    internal static bool IsStringExpr(string expr)
    {
        if (expr.Length == 0)
        {
            return false;
        }

        expr = expr.Replace("->", ".");

        if (StringExtension.IndexOfChar(expr, '.') == -1)
        {
            return false;
        }

        if (StringExtension.StartsWithText(expr, "System"))
        {
            // These two namespace names end in ".Text" and would otherwise match the "Text"
            // property rule further down.
            if (expr == "System.Text" || expr == "System.Drawing.Text")
            {
                return false;
            }
        }

        int parStart;
        string arguments; string methodPart;
        if (expr[expr.Length - 1] == ')')
        {
            // A parameterless call whose name is not in StringMethNames still goes on to the next
            // test. Its empty argument list then fails the length check, so "s.Substring()" ends
            // as false.
            if (StringExtension.EndsWithText(expr, "()"))
            {
                foreach (var methodName in StringMethNames)
                {
                    if (StringExtension.EndsWithText(expr, "." + methodName + "()"))
                    {
                        return true;
                    }
                }
            }

            parStart = ParseTools.FindOpeningBracket(expr, expr.Length - 1, ParenType.Round);

            if (parStart > -1)
            {
                arguments = ParseTools.GetBracketContents(expr, parStart, ParenType.Round).Trim();

                if (arguments.Length > 0)
                {
                    methodPart = expr.Substring(0, parStart).TrimEnd();

                    foreach (var trimMethodName in StringTrimMethNames)
                    {
                        if (StringExtension.EndsWithText(methodPart, "." + trimMethodName) == true)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        else
        {
            foreach (var propName in StringPropNames)
            {
                if (StringExtension.EndsWithText(expr, "." + propName) == true)
                {
                    return true;
                }
            }

            if (expr == "Environment.NewLine" || expr == "System.Environment.NewLine")
            {
                return true;
            }
        }

        return false;

    }

    #region IsNumberType

    /// <summary>
    /// True only for a non-generic, non-array expression whose inferred type is one of the eight
    /// integer kinds. Floating types, char, and any array result give false.
    /// </summary>
    internal static bool IsNumberType(string expr)
    {
        VarType intType;
        string typeName; string templatePart; string arrayPart;
        if (GetNameAndArrayPart(expr, true, out typeName, out templatePart, out arrayPart) && IsIntTypeFromStrType(typeName, templatePart, out intType) && templatePart.Length == 0 && arrayPart.Length == 0)
        {
            return true;
        }
        return false;
    }

    #endregion


    /// <summary>
    /// Tries a top-level shift, then an int literal, then a long literal, then an integer-valued
    /// member, and stops at the first hit. intType receives that hit's type. combinedType is filled
    /// only while it is still None, so a value the caller already set is kept. Example: "x &gt;&gt;
    /// 2" gives Int through the shift rule, whatever x is.
    /// </summary>
    private static bool IsIntType(string expr, ref VarType combinedType, out VarType intType)
    {
        intType = VarType.None;

        if (expr.Length == 0)
        {
            return false;
        }

        int operPos;

        if (StringExtension.IndexOfChar(expr, '>') > -1)
        {
            operPos = ParseTools.IndexOfOutsideLiterals(expr, ">>", 0, false, true);

            // The shift counts only outside string literals, outside round and square brackets,
            // and when FindGenericOpen returns -1 for its position. So a ">>" nested in an
            // argument list, as in "f(a >> 1)", is not taken as the operator of the whole
            // expression.
            if (operPos > -1 && ParseTools.IsInsideBrackets(expr, operPos, ParenType.Round) == false && ParseTools.IsInsideBrackets(expr, operPos, ParenType.Square) == false && ParseTools.FindGenericOpen(expr, operPos) == -1)
            {
                intType = VarType.Int;
                if (combinedType == VarType.None)
                {
                    combinedType = intType;
                }
                return true;
            }
        }

        if (StringExtension.IndexOfChar(expr, '<') > -1)
        {
            operPos = ParseTools.IndexOfOutsideLiterals(expr, "<<", 0, false, true);

            if (operPos > -1 && ParseTools.IsInsideBrackets(expr, operPos, ParenType.Round) == false && ParseTools.IsInsideBrackets(expr, operPos, ParenType.Square) == false && ParseTools.FindGenericClose(expr, operPos) == -1)
            {
                intType = VarType.Int;
                if (combinedType == VarType.None)
                {
                    combinedType = intType;
                }
                return true;
            }
        }

        // IsIntNumber is tried before IsLongNumber, so a literal that both accept is reported as
        // Int.
        if (NumberTools.IsIntNumber(expr) == true)
        {
            intType = VarType.Int;
            if (combinedType == VarType.None)
            {
                combinedType = intType;
            }
            return true;
        }

        if (NumberTools.IsLongNumber(expr) == true)
        {
            intType = VarType.Long;
            if (combinedType == VarType.None)
            {
                combinedType = intType;
            }
            return true;
        }

        if (IsIntMethod(expr, out intType) == true)
        {
            if (combinedType == VarType.None)
            {
                combinedType = intType;
            }
            return true;
        }

        return false;

    }


    /// <summary>
    /// Folds one operand's integer type into the running type of an arithmetic expression. The
    /// ranking is UnsignedLong over Long over UnsignedInt, and anything else settles on Int; mixing
    /// UnsignedInt with SByte, Short or Int gives Long in either order. Traces: None then Short
    /// gives Int; None then UnsignedInt gives UnsignedInt; Int then UnsignedInt gives Long;
    /// UnsignedInt then Byte stays UnsignedInt; Long then UnsignedLong gives UnsignedLong.
    /// </summary>
    private static void DetermineUnsigned(VarType partType, ref VarType combinedType)
    {
        if (combinedType != VarType.UnsignedLong)
        {
            if (partType == VarType.UnsignedLong)
            {
                combinedType = VarType.UnsignedLong;
            }
            else
            {
                if (combinedType != VarType.Long)
                {
                    if (partType == VarType.Long)
                    {
                        combinedType = VarType.Long;
                    }
                    else
                    {
                        if (combinedType != VarType.UnsignedInt)
                        {
                            if (partType == VarType.UnsignedInt)
                            {
                                if (combinedType == VarType.SByte || combinedType == VarType.Short || combinedType == VarType.Int)
                                {
                                    combinedType = VarType.Long;
                                }
                                else
                                {
                                    combinedType = VarType.UnsignedInt;
                                }
                            }
                            else
                            {
                                // Any other part type, including narrow ones such as Byte or
                                // UnsignedShort, sets the running type to Int.
                                combinedType = VarType.Int;
                            }
                        }
                        else if (partType == VarType.SByte || partType == VarType.Short || partType == VarType.Int)
                        {
                            combinedType = VarType.Long;
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Picks the wider of two types by a fixed ranking: UnsignedLong, Long, UnsignedInt, Int,
    /// UnsignedShort, Short, Byte, SByte. Unlike DetermineUnsigned it does not promote mixed signed
    /// and unsigned pairs, so (Int, UnsignedInt) gives UnsignedInt. Types outside the ranking are
    /// ignored. When neither argument is in it, as with (Double, None), the result is Short.
    /// </summary>
    internal static VarType GetCombinedType(VarType type1, VarType type2)
    {
        if (type1 == VarType.UnsignedLong || type2 == VarType.UnsignedLong)
        {
            return VarType.UnsignedLong;
        }

        if (type1 == VarType.Long || type2 == VarType.Long)
        {
            return VarType.Long;
        }

        if (type1 == VarType.UnsignedInt || type2 == VarType.UnsignedInt)
        {
            return VarType.UnsignedInt;
        }

        if (type1 == VarType.Int || type2 == VarType.Int)
        {
            return VarType.Int;
        }

        if (type1 == VarType.UnsignedShort || type2 == VarType.UnsignedShort)
        {
            return VarType.UnsignedShort;
        }

        if (type1 == VarType.Short || type2 == VarType.Short)
        {
            return VarType.Short;
        }

        if (type1 == VarType.Byte || type2 == VarType.Byte)
        {
            return VarType.Byte;
        }

        if (type1 == VarType.SByte || type2 == VarType.SByte)
        {
            return VarType.SByte;
        }
        return VarType.Short;

    }

    /// <summary>
    /// Classifies member-access text by its last member name. A call ending in one of IntMethNames
    /// yields that entry's type, and parenthesis-free text ending in one of IntPropNames yields
    /// Int. Text containing '&lt;', '&gt;' or '=' is rejected; for calls only the part before the
    /// last call's parenthesis is checked. So comparisons such as "x &gt; y.Count()" or "n ==
    /// a.Length" are not mistaken for integers. Example: "Convert.ToInt16(s)" gives Short.
    /// </summary>
    private static bool IsIntMethod(string expr, out VarType intType)
    {
        intType = VarType.None;

        if (expr.Length == 0)
        {
            return false;
        }

        expr = expr.Replace("->", ".");

        if (StringExtension.IndexOfChar(expr, '.') == -1)
        {
            return false;
        }

        int parStart;
        string methodPart;
        if (expr[expr.Length - 1] == ')')
        {
            parStart = ParseTools.FindOpeningBracket(expr, expr.Length - 1, ParenType.Round);

            // A final ')' with no matching opener means the text cannot be split into a method
            // part, so the result is false.
            if (parStart == -1)
            {
                return false;
            }

            methodPart = expr.Substring(0, parStart);

            if (StringExtension.IndexOfChar(methodPart, '<') == -1 && StringExtension.IndexOfChar(methodPart, '>') == -1 && StringExtension.IndexOfChar(methodPart, '=') == -1)
            {
                foreach (var method in IntMethNames)
                {
                    if (StringExtension.EndsWithText(methodPart, "." + method.Name) == true)
                    {
                        intType = method.Type;
                        return true;
                    }
                    else if (StringExtension.IndexOfChar(method.Name, '.') > -1 && StringExtension.EndsWithText(methodPart, method.Name) == true)
                    {
                        intType = method.Type;
                        return true;
                    }
                }
            }
        }
        else
        {
            if (StringExtension.IndexOfChar(expr, '<') == -1 && StringExtension.IndexOfChar(expr, '>') == -1 && StringExtension.IndexOfChar(expr, '=') == -1)
            {
                foreach (var propName in IntPropNames)
                {
                    if (StringExtension.EndsWithText(expr, "." + propName) == true)
                    {
                        intType = VarType.Int;
                        return true;
                    }
                }
            }
        }

        return false;

    }

    #region IsIntProp

    /// <summary>
    /// Broader than IsIntMethod: any expression ending in ".Value" or "-&gt;Value" also counts,
    /// whatever its owner is. The "-&gt;" form needs its own test because IsIntMethod rewrites
    /// arrows only in its local copy of the string.
    /// </summary>
    internal static bool IsIntProp(string expr)
    {
        VarType intType = VarType.None;
        if (IsIntMethod(expr, out intType) == true)
        {
            return true;
        }

        if (StringExtension.EndsWithText(expr, ".Value") == true)
        {
            return true;
        }
        if (StringExtension.EndsWithText(expr, "->Value") == true)
        {
            return true;
        }

        return false;

    }

    #endregion


    #region IsDLInteger

    /// <summary>
    /// Name-based overload. The name is resolved with GetVarType, so spellings from any supported
    /// language ("Integer", "Int32", "ulong") count, and unknown names give false.
    /// </summary>
    internal static bool IsDLInteger(string typeName)
    {
        //' DL value types.

        return IsDLInteger(GetVarType(typeName));
    }

    /// <summary>
    /// Same test, but it also returns the resolved integer kind, or None when the name is not an
    /// integer type.
    /// </summary>
    private static bool IsDLInteger(string typeName, out VarType intType)
    {
        //' DL value types.

        VarType varType = GetVarType(typeName);

        if (IsDLInteger(varType) == true)
        {
            intType = varType;
            return true;
        }

        intType = VarType.None;
        return false;
    }

    #endregion

    /// <summary>
    /// Accepts the eight integer kinds, signed and unsigned, from 8 to 64 bits. Char, IntPtr,
    /// UIntPtr and the floating types are excluded.
    /// </summary>
    internal static bool IsDLInteger(VarType varType)
    {
        //' DL value types.

        switch (varType)
        {
            case VarType.Int:
            case VarType.Long:
            case VarType.Short:
            case VarType.Byte:
            case VarType.SByte:
            case VarType.UnsignedInt:
            case VarType.UnsignedLong:
            case VarType.UnsignedShort:
                return true;
        }
        return false;
    }

    #region IsShortInt

    /// <summary>
    /// True for the integer kinds narrower than Int: Short, Byte, SByte and UnsignedShort.
    /// </summary>
    internal static bool IsShortInt(VarType varType)
    {
        switch (varType)
        {
            case VarType.Short:
            case VarType.Byte:
            case VarType.SByte:
            case VarType.UnsignedShort:
                return true;
        }
        return false;
    }

    /// <summary>
    /// String overload. The name is resolved through GetVarType, so for the C++ multi-word tokens
    /// the result depends on the destination language.
    /// </summary>
    internal static bool IsShortInt(string typeName)
    {
        VarType varType = GetVarType(typeName);

        switch (varType)
        {
            case VarType.Short:
            case VarType.Byte:
            case VarType.SByte:
            case VarType.UnsignedShort:
                return true;
        }
        return false;
    }

    #endregion


    #region IsNullableNotation

    /// <summary>
    /// Only the generic name itself is compared. Callers pass the type argument list separately, as
    /// IsIntTypeFromStrType does with templatePart.
    /// </summary>
    internal static bool IsNullableNotation(string typeName)
    {
        return typeName.Length > 0 && (typeName == "Nullable" || typeName == "System.Nullable");
    }

    #endregion


    #region Type checks from type name

    /// <summary>
    /// Discards the resolved integer kind; the private overload does the work.
    /// </summary>
    internal static bool IsIntTypeFromStrType(string typeName, string templatePart)
    {
        VarType intType;
        return IsIntTypeFromStrType(typeName, templatePart, out intType);
    }

    /// <summary>
    /// Takes a name already split from its generic part. With no template, the name is checked
    /// directly. With a template, the type counts only when the name is Nullable or
    /// System.Nullable, and then its first type argument is checked. Example: ("Nullable",
    /// "&lt;long&gt;") gives true with intType Long, while ("List", "&lt;int&gt;") gives false with
    /// None.
    /// </summary>
    private static bool IsIntTypeFromStrType(string typeName, string templatePart, out VarType intType)
    {
        string type;
        if (templatePart.Length > 0)
        {
            if (IsNullableNotation(typeName))
            {
                type = CodeLineHelper.GetFirstTypeParameter(templatePart);
            }
            else
            {
                intType = VarType.None;
                return false;
            }
        }
        else
        {
            type = typeName;
        }
        return IsDLInteger(type, out intType);
    }

    /// <summary>
    /// Same Nullable unwrapping as IsIntTypeFromStrType, testing for Float, the single-precision
    /// type ("float" or "Single"). Double is not accepted here.
    /// </summary>
    internal static bool IsFloatTypeFromStrType(string typeName, string templatePart)
    {
        string type;
        if (templatePart.Length > 0)
        {
            if (IsNullableNotation(typeName))
            {
                type = CodeLineHelper.GetFirstTypeParameter(templatePart);
            }
            else
            {
                return false;
            }
        }
        else
        {
            type = typeName;
        }
        return GetVarType(type) == VarType.Float;
    }

    /// <summary>
    /// Same unwrapping. True for a bool name in any supported spelling, including Java "boolean".
    /// </summary>
    internal static bool IsBoolTypeFromStrType(string typeName, string templatePart)
    {
        string type;
        if (templatePart.Length > 0)
        {
            if (IsNullableNotation(typeName))
            {
                type = CodeLineHelper.GetFirstTypeParameter(templatePart);
            }
            else
            {
                return false;
            }
        }
        else
        {
            type = typeName;
        }
        return GetVarType(type) == VarType.Boolean;

    }

    /// <summary>
    /// Same unwrapping. True for any name GetVarType maps to Char, including "wchar_t".
    /// </summary>
    internal static bool IsCharTypeFromStrType(string typeName, string templatePart)
    {
        string type;
        if (templatePart.Length > 0)
        {
            if (IsNullableNotation(typeName))
            {
                type = CodeLineHelper.GetFirstTypeParameter(templatePart);
            }
            else
            {
                return false;
            }
        }
        else
        {
            type = typeName;
        }
        return GetVarType(type) == VarType.Char;

    }

    #endregion

    /// <summary>
    /// Compared as exact text, unlike GetVarType, so "::" forms such as "System::IntPtr" are not
    /// converted here.
    /// </summary>
    private static bool IsIntPtr(string typeName)
    {
        return typeName == "IntPtr" || typeName == "System.IntPtr";
    }

    private static bool IsUIntPtr(string typeName)
    {
        return typeName == "UIntPtr" || typeName == "System.UIntPtr";
    }

    /// <summary>
    /// Nullable-aware like the other FromStrType checks. True for a plain IntPtr name, or for a
    /// Nullable whose first type argument is one.
    /// </summary>
    internal static bool IsIntPtrTypeFromStrType(string typeName, string templatePart)
    {
        string type;
        if (templatePart.Length > 0)
        {
            if (IsNullableNotation(typeName))
            {
                type = CodeLineHelper.GetFirstTypeParameter(templatePart);
            }
            else
            {
                return false;
            }
        }
        else
        {
            type = typeName;
        }
        return IsIntPtr(type);
    }

    internal static bool IsUIntPtrTypeFromStrType(string typeName, string templatePart)
    {
        string type;
        if (templatePart.Length > 0)
        {
            if (IsNullableNotation(typeName))
            {
                type = CodeLineHelper.GetFirstTypeParameter(templatePart);
            }
            else
            {
                return false;
            }
        }
        else
        {
            type = typeName;
        }
        return IsUIntPtr(type);

    }


    #region IsArithmeticType

    /// <summary>
    /// Char, Boolean and Date fall outside this set, although IsNumericType includes them.
    /// </summary>
    internal static bool IsArithmeticType(VarType varType)
    {
        //' Built in types where operations may be possible without custom operators, even if explicit casts are required.

        switch (varType)
        {
            case VarType.Int:
            case VarType.Long:
            case VarType.Short:
            case VarType.Byte:
            case VarType.SByte:
            case VarType.Double:
            case VarType.Float:
            case VarType.Decimal:
            case VarType.UnsignedInt:
            case VarType.UnsignedLong:
            case VarType.UnsignedShort:
                return true;
        }
        return false;
    }

    internal static bool IsArithmeticType(string typeName)
    {
        return IsArithmeticType(GetVarType(typeName));
    }

    /// <summary>
    /// Byte counts as unsigned and SByte does not. Names are resolved through GetVarType, so
    /// "UInteger" and "System.UInt32" both give true.
    /// </summary>
    internal static bool IsUnsignedType(string typeName)
    {
        VarType varType = GetVarType(typeName);
        switch (varType)
        {
            case VarType.Byte:
            case VarType.UnsignedInt:
            case VarType.UnsignedLong:
            case VarType.UnsignedShort:
                return true;
        }
        return false;
    }

    /// <summary>
    /// A name is known when GetVarType recognises it. Under a C++ destination, the std string names
    /// and multi-word tokens also count; otherwise they do not.
    /// </summary>
    internal static bool IsKnownType(string typeName)
    {
        return !(GetVarType(typeName) == VarType.None);
    }

    #endregion


    #region IsNumericType

    /// <summary>
    /// Resolves any supported spelling first. IsNumType below accepts only System-qualified names.
    /// </summary>
    internal static bool IsNumericType(string typeName)
    {
        return IsNumericType(GetVarType(typeName));
    }

    /// <summary>
    /// Example: "System.Int32" gives true while "int" gives false, because GetVarTypeFromSystemName
    /// knows only fully qualified names.
    /// </summary>
    internal static bool IsNumType(string systemTypeName)
    {
        return IsNumericType(GetVarTypeFromSystemName(systemTypeName));
    }


    /// <summary>
    /// Wider than IsArithmeticType: besides the integer and floating kinds, it also accepts Char,
    /// Boolean, Date, IntPtr and UIntPtr. GetNameAndArrayPart uses the string overload to accept
    /// functional-cast text such as "char(x)" or "bool(y)".
    /// </summary>
    private static bool IsNumericType(VarType varType)
    {
        if (IsDLInteger(varType) == true)
        {
            return true;
        }

        switch (varType)
        {
            case VarType.Double:
            case VarType.Float:
            case VarType.Decimal:
            case VarType.Char:
            case VarType.Boolean:
            case VarType.Date:
            case VarType.IntPtr:
            case VarType.UIntPtr:
                return true;
        }
        return false;

    }

    #endregion


    #region GetSystemTypeName

    /// <summary>
    /// Returns the System-qualified .NET name for a type given in any supported spelling, or ""
    /// when GetVarType does not know it. "::" is converted first. So "System::String" comes back as
    /// "System.String" through the early exit, and any other "System."-prefixed text is returned as
    /// is. With a C++ destination, "std::wstring" maps through VarType.String to "System.String".
    /// </summary>
    internal static string GetSystemTypeName(string typeName)
    {
        if (typeName.Length == 0)
        {
            return "";
        }

        typeName = typeName.Replace("::", ".");

        if (StringExtension.StartsWithText(typeName, "System."))
        {
            return typeName;
        }

        switch (GetVarType(typeName))
        {
            case VarType.String:
                return "System.String";
            case VarType.Boolean:
                return "System.Boolean";
            case VarType.Byte:
                return "System.Byte";
            case VarType.Char:
                return "System.Char";
            case VarType.Date:
                return "System.DateTime";
            case VarType.Decimal:
                return "System.Decimal";
            case VarType.Double:
                return "System.Double";
            case VarType.Float:
                return "System.Single";
            case VarType.Int:
                return "System.Int32";
            case VarType.Long:
                return "System.Int64";
            case VarType.Object:
                return "System.Object";
            case VarType.SByte:
                return "System.SByte";
            case VarType.Short:
                return "System.Int16";
            case VarType.UnsignedInt:
                return "System.UInt32";
            case VarType.UnsignedLong:
                return "System.UInt64";
            case VarType.UnsignedShort:
                return "System.UInt16";
            case VarType.IntPtr:
                return "System.IntPtr";
            case VarType.UIntPtr:
                return "System.UIntPtr";
        }
        return "";

    }

    #endregion


    #region GetDotNetTypeName

    /// <summary>
    /// Maps only the lowercase C# keyword spellings to their short .NET names, so "int" becomes
    /// "Int32". Anything else, including "Integer", is returned unchanged apart from "::" having
    /// become ".".
    /// </summary>
    internal static string GetDotNetTypeName(string typeName)
    {
        typeName = typeName.Replace("::", ".");

        switch (typeName)
        {
            case "void":
                return "Void";
            case "string":
                return "String";
            case "float":
                return "Single";
            case "bool":
                return "Boolean";
            case "double":
                return "Double";
            case "byte":
                return "Byte";
            case "sbyte":
                return "SByte";
            case "char":
                return "Char";
            case "decimal":
                return "Decimal";
            case "object":
                return "Object";
            case "short":
                return "Int16";
            case "int":
                return "Int32";
            case "long":
                return "Int64";
            case "ushort":
                return "UInt16";
            case "uint":
                return "UInt32";
            case "ulong":
                return "UInt64";
            default:
                return typeName;
        }

    }

    #endregion

    /// <summary>
    /// The central name-to-VarType table. It accepts C#, VB, Java, C++ and System-qualified
    /// spellings, and gives None for unknown or empty names. Matching is exact and case-sensitive,
    /// so "INT" or "integer" give None.
    /// </summary>
    internal static VarType GetVarType(string typeName)
    {
        if (typeName.Length == 0)
        {
            return VarType.None;
        }

        // Normalises C++ scope separators, so "System::Int32" matches the "System.Int32" case.
        typeName = typeName.Replace("::", ".");

        // The names starting with "DorbevoTemp" are C++ multi-word types written as one token;
        // the type mapping writes them for C++ output, so they are recognised then. A plain "char"
        // there maps to SByte and "unsigned char" to Byte.
        if (LanguageSettings.DestLang == CodeLanguage.CPlusCode)
        {
            if (typeName == "std.wstring" || typeName == "std.string" || typeName == "CString")
            {
                return VarType.String;
            }

            if (StringExtension.StartsWithText(typeName, "DorbevoTemp"))
            {
                if (typeName == "DorbevoTemplonglong")
                {
                    return VarType.Long;
                }
                if (typeName == "DorbevoTempunsignedint")
                {
                    return VarType.UnsignedInt;
                }
                if (typeName == "DorbevoTempunsignedshort")
                {
                    return VarType.UnsignedShort;
                }
                if (typeName == "DorbevoTempunsignedlonglong")
                {
                    return VarType.UnsignedLong;
                }
                if (typeName == "DorbevoTempchar")
                {
                    return VarType.SByte;
                }
                if (typeName == "DorbevoTempunsignedchar")
                {
                    return VarType.Byte;
                }
            }
        }

        // Some spellings are shared across languages. "Long" (VB) and "long" both give Long,
        // "Date" (VB) and "java.util.Date" both give Date, and "BigDecimal" gives Decimal.
        switch (typeName)
        {
            case "Integer":
            case "int":
            case "Int32":
            case "System.Int32":
                return VarType.Int;
            case "Long":
            case "long":
            case "Int64":
            case "System.Int64":
                return VarType.Long;
            case "Short":
            case "short":
            case "Int16":
            case "System.Int16":
                return VarType.Short;
            case "Byte":
            case "byte":
            case "System.Byte":
                return VarType.Byte;
            case "SByte":
            case "sbyte":
            case "System.SByte":
                return VarType.SByte;
            case "Double":
            case "double":
            case "System.Double":
                return VarType.Double;
            case "Single":
            case "float":
            case "System.Single":
                return VarType.Float;
            case "Decimal":
            case "decimal":
            case "System.Decimal":
            case "BigDecimal":
            case "java.math.BigDecimal":
                return VarType.Decimal;
            case "Char":
            case "char":
            case "wchar_t":
            case "System.Char":
                return VarType.Char;
            case "String":
            case "string":
            case "System.String":
                return VarType.String;
            case "Boolean":
            case "boolean":
            case "bool":
            case "System.Boolean":
                return VarType.Boolean;
            case "Date":
            case "java.util.Date":
            case "DateTime":
            case "System.DateTime":
                return VarType.Date;
            case "object":
            case "Object":
            case "System.Object":
                return VarType.Object;
            case "UInteger":
            case "UInt32":
            case "uint":
            case "System.UInt32":
                return VarType.UnsignedInt;
            case "ULong":
            case "UInt64":
            case "ulong":
            case "System.UInt64":
                return VarType.UnsignedLong;
            case "UShort":
            case "UInt16":
            case "ushort":
            case "System.UInt16":
                return VarType.UnsignedShort;
            case "IntPtr":
            case "System.IntPtr":
                return VarType.IntPtr;
            case "UIntPtr":
            case "System.UIntPtr":
                return VarType.UIntPtr;
        }
        return VarType.None;
    }

    /// <summary>
    /// Accepts only fully qualified System names, after "::" becomes ".". So "System::Double" gives
    /// Double, but "double" gives None.
    /// </summary>
    internal static VarType GetVarTypeFromSystemName(string systemTypeName)
    {
        if (systemTypeName.Length == 0)
        {
            return VarType.None;
        }

        systemTypeName = systemTypeName.Replace("::", ".");

        switch (systemTypeName)
        {
            case "System.Int32":
                return VarType.Int;
            case "System.Int64":
                return VarType.Long;
            case "System.Int16":
                return VarType.Short;
            case "System.Byte":
                return VarType.Byte;
            case "System.SByte":
                return VarType.SByte;
            case "System.Double":
                return VarType.Double;
            case "System.Single":
                return VarType.Float;
            case "System.Decimal":
                return VarType.Decimal;
            case "System.Char":
                return VarType.Char;
            case "System.String":
                return VarType.String;
            case "System.Boolean":
                return VarType.Boolean;
            case "System.DateTime":
                return VarType.Date;
            case "System.Object":
                return VarType.Object;
            case "System.UInt32":
                return VarType.UnsignedInt;
            case "System.UInt64":
                return VarType.UnsignedLong;
            case "System.UInt16":
                return VarType.UnsignedShort;
            case "System.IntPtr":
                return VarType.IntPtr;
            case "System.UIntPtr":
                return VarType.UIntPtr;
        }
        return VarType.None;
    }

    /// <summary>
    /// Lists the C# keyword, short .NET and System-qualified names of the integer, floating, char
    /// and bool types, plus "wchar_t". Decimal, string, object, date and VB-only spellings such as
    /// "Integer" or "UShort" are not included.
    /// </summary>
    internal static bool IsPrimitiveTypeName(string typeName)
    {
        switch (typeName)
        {
            case "int":
            case "Int32":
            case "System.Int32":
                return true;
            case "long":
            case "Int64":
            case "System.Int64":
                return true;
            case "short":
            case "Int16":
            case "System.Int16":
                return true;
            case "byte":
            case "Byte":
            case "System.Byte":
                return true;
            case "sbyte":
            case "SByte":
            case "System.SByte":
                return true;
            case "double":
            case "Double":
            case "System.Double":
                return true;
            case "float":
            case "Single":
            case "System.Single":
                return true;
            case "char":
            case "Char":
            case "wchar_t":
            case "System.Char":
                return true;
            case "bool":
            case "Boolean":
            case "System.Boolean":
                return true;
            case "uint":
            case "UInt32":
            case "System.UInt32":
                return true;
            case "ulong":
            case "UInt64":
            case "System.UInt64":
                return true;
            case "ushort":
            case "UInt16":
            case "System.UInt16":
                return true;
        }
        return false;

    }
    /// <summary>
    /// Spells a VarType for the current destination language. VB gets its keywords ("Integer",
    /// "UInteger", "Date"). Java gets "boolean", "java.util.Date" and "java.math.BigDecimal". C++
    /// gets the .NET short names for Byte, SByte, Char, Decimal and the unsigned kinds (e.g.
    /// "UInt32"). C# keeps its keywords. String and Object are lowercase only for C#, and None,
    /// IntPtr and UIntPtr give "".
    /// </summary>
    internal static string GetTypeName(VarType varType)
    {
        switch (varType)
        {
            case VarType.Int:
                if (LanguageSettings.DestLang == CodeLanguage.VBCode)
                {
                    return "Integer";
                }

                return "int";
            case VarType.Long:
                if (LanguageSettings.DestLang == CodeLanguage.VBCode)
                {
                    return "Long";
                }

                return "long";
            case VarType.Short:
                if (LanguageSettings.DestLang == CodeLanguage.VBCode)
                {
                    return "Short";
                }

                return "short";
            case VarType.Byte:
                if (LanguageSettings.DestLang == CodeLanguage.VBCode || LanguageSettings.DestLang == CodeLanguage.CPlusCode)
                {
                    return "Byte";
                }

                if (LanguageSettings.DestLang == CodeLanguage.JavaCode)
                {
                    return "byte";
                }

                return "byte";
            case VarType.SByte:
                if (LanguageSettings.DestLang == CodeLanguage.VBCode || LanguageSettings.DestLang == CodeLanguage.CPlusCode)
                {
                    return "SByte";
                }

                if (LanguageSettings.DestLang == CodeLanguage.JavaCode)
                {
                    return "sbyte";
                }

                return "sbyte";
            case VarType.Double:
                if (LanguageSettings.DestLang == CodeLanguage.VBCode)
                {
                    return "Double";
                }

                return "double";
            case VarType.Float:
                if (LanguageSettings.DestLang == CodeLanguage.VBCode)
                {
                    return "Single";
                }

                return "float";
            case VarType.Decimal:
                if (LanguageSettings.DestLang == CodeLanguage.VBCode || LanguageSettings.DestLang == CodeLanguage.CPlusCode)
                {
                    return "Decimal";
                }
                if (LanguageSettings.DestLang == CodeLanguage.JavaCode)
                {
                    return "java.math.BigDecimal";
                }

                return "decimal";
            case VarType.Char:
                if (LanguageSettings.DestLang == CodeLanguage.VBCode || LanguageSettings.DestLang == CodeLanguage.CPlusCode)
                {
                    return "Char";
                }

                return "char";

            case VarType.String:
                if (LanguageSettings.DestLang == CodeLanguage.CSharpCode)
                {
                    return "string";
                }

                return "String";
            case VarType.Boolean:
                if (LanguageSettings.DestLang == CodeLanguage.VBCode)
                {
                    return "Boolean";
                }
                if (LanguageSettings.DestLang == CodeLanguage.JavaCode)
                {
                    return "boolean";
                }

                return "bool";
            case VarType.Date:
                if (LanguageSettings.DestLang == CodeLanguage.VBCode)
                {
                    return "Date";
                }
                if (LanguageSettings.DestLang == CodeLanguage.JavaCode)
                {
                    return "java.util.Date";
                }

                return "DateTime";
            case VarType.Object:
                if (LanguageSettings.DestLang == CodeLanguage.CSharpCode)
                {
                    return "object";
                }

                return "Object";
            case VarType.UnsignedInt:
                if (LanguageSettings.DestLang == CodeLanguage.VBCode)
                {
                    return "UInteger";
                }

                if (LanguageSettings.DestLang == CodeLanguage.JavaCode)
                {
                    return "uint";
                }

                if (LanguageSettings.DestLang == CodeLanguage.CPlusCode)
                {
                    return "UInt32";
                }

                return "uint";
            case VarType.UnsignedLong:
                if (LanguageSettings.DestLang == CodeLanguage.VBCode)
                {
                    return "ULong";
                }

                if (LanguageSettings.DestLang == CodeLanguage.JavaCode)
                {
                    return "ulong";
                }

                if (LanguageSettings.DestLang == CodeLanguage.CPlusCode)
                {
                    return "UInt64";
                }

                return "ulong";
            case VarType.UnsignedShort:
                if (LanguageSettings.DestLang == CodeLanguage.VBCode)
                {
                    return "UShort";
                }

                if (LanguageSettings.DestLang == CodeLanguage.JavaCode)
                {
                    return "ushort";
                }

                if (LanguageSettings.DestLang == CodeLanguage.CPlusCode)
                {
                    return "UInt16";
                }

                return "ushort";
        }
        return "";

    }

    /// <summary>
    /// Converts a System-qualified .NET name to the destination spelling through GetTypeName. For
    /// example, "System.Int64" becomes "Long" for VB and "long" for C#. Names outside the list,
    /// including "System.DateTime" and "System.IntPtr", come back unchanged.
    /// </summary>
    internal static string ConvertTypeName(string systemTypeName)
    {
        switch (systemTypeName)
        {
            case "System.String":
                return GetTypeName(VarType.String);
            case "System.Boolean":
                return GetTypeName(VarType.Boolean);
            case "System.Int32":
                return GetTypeName(VarType.Int);
            case "System.Int16":
                return GetTypeName(VarType.Short);
            case "System.Int64":
                return GetTypeName(VarType.Long);
            case "System.UInt32":
                return GetTypeName(VarType.UnsignedInt);
            case "System.UInt16":
                return GetTypeName(VarType.UnsignedShort);
            case "System.UInt64":
                return GetTypeName(VarType.UnsignedLong);
            case "System.Double":
                return GetTypeName(VarType.Double);
            case "System.Single":
                return GetTypeName(VarType.Float);
            case "System.Object":
                return GetTypeName(VarType.Object);
            case "System.Byte":
                return GetTypeName(VarType.Byte);
            case "System.SByte":
                return GetTypeName(VarType.SByte);
            case "System.Char":
                return GetTypeName(VarType.Char);
            case "System.Decimal":
                return GetTypeName(VarType.Decimal);
        }
        return systemTypeName;

    }

    #region GetLiteralTypeName

    /// <summary>
    /// Picks a type for a numeric literal by reading the same text at different widths through
    /// NumberTools. Float-form or dotted text is double. A value whose double reading exceeds its
    /// ulong reading is double. A non-zero ulong reading with a zero long reading is ulong. A long
    /// reading larger than the int reading is long, and anything else is int. Names come from
    /// GetTypeName, so they follow the destination language.
    /// </summary>
    internal static string GetLiteralTypeName(string literal)
    {
        if (NumberTools.IsFloatNumber(literal))
        {
            return GetTypeName(VarType.Double);
        }

        if (StringExtension.IndexOfChar(literal, '.') > -1)
        {
            return GetTypeName(VarType.Double);
        }

        if (NumberTools.GetDoubleFromNumber(literal) > NumberTools.ParseULong(literal))
        {
            return GetTypeName(VarType.Double);
        }

        if (NumberTools.ParseULong(literal) > 0UL && NumberTools.ParseLong(literal) == 0L)
        {
            return GetTypeName(VarType.UnsignedLong);
        }

        if (NumberTools.ParseLong(literal) > NumberTools.ParseInt(literal))
        {
            return GetTypeName(VarType.Long);
        }

        return GetTypeName(VarType.Int);

    }

    #endregion


    #region GetExprTypeName

    /// <summary>
    /// Returns only the bare type name, dropping the template and array parts, so "new int[5]"
    /// yields "int". It returns "" when inference fails. checkVariables is passed through to allow
    /// or skip the variable lookup.
    /// </summary>
    internal static string GetExprTypeName(string expr, bool checkVariables)
    {
        string typeName; string templatePart; string arrayPart;

        if (GetNameAndArrayPart(expr, checkVariables, out typeName, out templatePart, out arrayPart) == false)
        {
            return "";
        }

        return typeName;

    }

    #endregion

    /// <summary>
    /// Like GetExprVarType but rejects arrays, so "new int[5]" gives None here. A generic result
    /// also gives None whenever GetVarType does not know its bare name, such as "List".
    /// </summary>
    internal static VarType GetScalarVarType(string expr)
    {
        if (expr.Length == 0)
        {
            return VarType.None;
        }

        string typeName; string templatePart; string arrayPart;
        if (GetNameAndArrayPart(expr, true, out typeName, out templatePart, out arrayPart) && arrayPart.Length == 0)
        {
            return GetVarType(typeName);
        }
        return VarType.None;
    }

    /// <summary>
    /// Keeps the element type of arrays, so "new int[5]" gives Int.
    /// </summary>
    internal static VarType GetExprVarType(string expr)
    {
        return GetVarType(GetExprTypeName(expr, true));
    }

    /// <summary>
    /// Guesses a type from the expression's own text, without declaration lookups. It tries
    /// boolean, string, char, integer, numeric literal, IntPtr.Zero/UIntPtr.Zero and object-member
    /// calls in that order, and the first hit wins, so "a.Equals(b)" is bool before any other rule
    /// sees it. Results use the destination spelling, except the pointer constants, which return
    /// "System.IntPtr" or "System.UIntPtr". It returns "" when nothing matches.
    /// </summary>
    private static string GetContainedType(string expr)
    {
        if (IsBooleanType(expr))
        {
            return GetTypeName(VarType.Boolean);
        }

        if (IsStringType(expr))
        {
            return GetTypeName(VarType.String);
        }

        if (IsCharValue(expr))
        {
            return GetTypeName(VarType.Char);
        }

        VarType intType;
        VarType combinedType = VarType.None;
        // combinedType starts at None, so it takes the type of whichever integer rule matches
        // first. For example, "arr.Length" gives Int through IsIntMethod.
        if (IsIntType(expr, ref combinedType, out intType))
        {
            return GetTypeName(combinedType);
        }

        VarType literalType;
        // When IsNumeric reports a specific type, that type is used directly. When it reports
        // None, GetLiteralTypeName sizes the value instead.
        if (NumberTools.IsNumeric(expr, out literalType))
        {
            if (literalType != VarType.None)
            {
                return GetTypeName(literalType);
            }
            return GetLiteralTypeName(expr);
        }

        if (StringExtension.IndexOfChar(expr, '.') > 0 && StringExtension.EndsWithText(expr, ".Zero"))
        {
            if (expr == "IntPtr.Zero" || expr == "System.IntPtr.Zero")
            {
                return "System.IntPtr";
            }
            if (expr == "UIntPtr.Zero" || expr == "System.UIntPtr.Zero")
            {
                return "System.UIntPtr";
            }
        }

        // A parameterless call ending in one of AssemblyTypeHelper.ObjectMemberNames is typed as
        // Object.
        if (StringExtension.IndexOfChar(expr, '(') > -1 && StringExtension.EndsWithText(expr, "()"))
        {
            foreach (string methodName in AssemblyTypeHelper.ObjectMemberNames)
            {
                if (StringExtension.EndsWithText(expr, methodName + "()"))
                {
                    return GetTypeName(VarType.Object);
                }
            }
        }

        return "";
    }


    #region GetNameAndArrayPart

    /// <summary>
    /// Infers the type of an expression and returns it split into name, generic part and array
    /// part, or false when no rule applies. The stages run in order: the three caches; unwrapping
    /// and sign or increment stripping; a top-level &amp;&amp; or ||, which means bool; arithmetic
    /// and bitwise operators, recursing on each operand; text heuristics; casts; "new" and
    /// functional casts; method return types; and, when checkVariables is true, variable
    /// declarations.
    /// </summary>
    internal static bool GetNameAndArrayPart(string expr, bool checkVariables, out string typeName, out string templatePart, out string arrayPart)
    {
        typeName = "";
        templatePart = "";
        arrayPart = "";

        expr = expr.Trim();

        if (expr.Length == 0)
        {
            return false;
        }

        // The cache key is the trimmed text before any unwrapping, so "(x)" and "x" are cached
        // separately.
        string key = expr;

        bool containedTypeSaved;
        string savedContainedType;
        // A stored null means this stage failed for the same text before. The flag then stops the
        // stage from running again and from adding a duplicate key, which Dictionary.Add would
        // reject with an exception. A cached contained type returns only a name, with the template
        // and array parts left empty.
        if (SavedContainedTypes.TryGetValue(key, out savedContainedType) == true)
        {
            containedTypeSaved = true;
            if (savedContainedType != null)
            {
                typeName = savedContainedType;
                return true;
            }
        }
        else { containedTypeSaved = false; }

        bool castTypeSaved;
        TypeInfo savedCastType;
        if (SavedType.TryGetValue(key, out savedCastType) == true)
        {
            castTypeSaved = true;
            if (savedCastType != null)
            {
                typeName = savedCastType.TypeName;
                templatePart = savedCastType.TemplatePart;
                arrayPart = savedCastType.ArrayPart;
                return true;
            }
        }
        else { castTypeSaved = false; }

        bool newOrCastTypeSaved;
        TypeInfo savedNewOrCastType;
        if (SavedNewOrCastType.TryGetValue(key, out savedNewOrCastType) == true)
        {
            newOrCastTypeSaved = true;
            if (savedNewOrCastType != null)
            {
                typeName = savedNewOrCastType.TypeName;
                templatePart = savedNewOrCastType.TemplatePart;
                arrayPart = savedNewOrCastType.ArrayPart;
                return true;
            }
        }
        else { newOrCastTypeSaved = false; }

        RemoveBeginningAndEndingPars(ref expr);


        // The null literal gives false straight away, and nothing is cached for it.
        if (expr == Keywords.NullLiteral)
        {
            return false;
        }

        expr = expr.Replace("::", ".").Replace("->", ".");

        // When the text starts with the sizeof keyword and a space, the whole operator stage below
        // is skipped, so a '*' inside it is never taken as multiplication.
        bool isSizeOf = StringExtension.StartsWithText(expr, Keywords.SizeOf + " ");


        bool signRemoved = false; // when there's a - or + instead of a variable
        bool incrementRemoved = false;

        // One leading unary '+', '-' or '~' is dropped, so "-x" is typed as x. signRemoved later
        // lets an otherwise untyped operand default to int. "~~x" loses only the first '~'.
        if (expr[0] == '-' || expr[0] == '+')
        {
            expr = expr.Substring(1).TrimStart();
            signRemoved = true;
        }
        else if (expr[0] == '~')
        {
            expr = expr.Substring(1).TrimStart();
            signRemoved = true;
        }

        // A postfix "++" or "--" is removed together with every trailing '+' or '-' character, so
        // "i++" becomes "i".
        if (StringExtension.EndsWithText(expr, "++") == true)
        {
            expr = expr.TrimEnd(new char[] { '+' });
            incrementRemoved = true;
        }
        else if (StringExtension.EndsWithText(expr, "--") == true)
        {
            expr = expr.TrimEnd(new char[] { '-' });
            incrementRemoved = true;
        }


        bool isNumeric;

        // Any '=' outside literals, whether an assignment or a comparison such as "==" or "<=",
        // clears isNumeric. Such text therefore cannot get the int default at the end.
        if (ParseTools.IndexOfOutsideLiterals(expr, '=', 0) > -1)
        {
            isNumeric = false;
        }
        else
        {
            isNumeric = true;
        }

        if (isSizeOf == false)
        {
            // Removes a unary sign that directly follows another operator, so "a*-b" becomes "a*b"
            // and "a+-b" becomes "a+b". A space in between stops the match, so "a - -1" is kept.
            // The search starts past index 0, and after a removal it resumes one past the removed
            // position.
            foreach (var sign in new char[2] { '+', '-' })
            {
                int signPos = -1;
                while ((signPos = StringExtension.IndexOfChar(expr, sign, signPos + 1)) > 0)
                {
                    char previousChar = ParseTools.CharAt(expr, signPos - 1);
                    if (previousChar == '*' || previousChar == '+' || previousChar == '-' || previousChar == '/')
                    {
                        expr = expr.Remove(signPos, 1);
                    }
                }
            }

            // A top-level && or || makes the whole expression bool. This is checked before the
            // operator split, so "a + 1 > b && c" never reaches the '+' handling.
            if (ParseTools.IndexOfOutsideLiterals(expr, "&&", 0, false, true) > -1 || ParseTools.IndexOfOutsideLiterals(expr, "||", 0, false, true) > -1)
            {
                typeName = GetTypeName(VarType.Boolean);
                return true;
            }

            // Operators are tried in OperChars order, and only occurrences after index 0 count.
            // The first operator that SplitOutsideNesting breaks into more than one part settles
            // the matter: the loop either returns, or, on failure for an arithmetic operator,
            // breaks and leaves the remaining operators untried. Each part is typed by a recursive
            // call, so parts also pass through, and fill, the caches.
            foreach (var oper in OperChars)
            {
                if (StringExtension.IndexOfChar(expr, oper) > 0)
                {
                    var parts = ParseTools.SplitOutsideNesting(expr, oper);
                    if (parts.Length > 1)
                    {
                        isNumeric = false;

                        bool isBitOper;

                        if (oper == '&' || oper == '^' || oper == '|')
                        {
                            isBitOper = true;
                        }
                        else
                        {
                            isBitOper = false;
                        }

                        bool failed = false;
                        bool hasDouble = false;
                        bool hasFloat = false;
                        int charCount = 0;

                        VarType intType = VarType.None;
                        for (int partIndex = 0; partIndex < parts.Length; partIndex++)
                        {
                            // For '^', empty parts are skipped instead of failing the split.
                            if (oper != '^' || parts[partIndex].Trim().Length != 0)
                            {
                                if (GetNameAndArrayPart(parts[partIndex].Trim(), checkVariables, out typeName, out templatePart, out arrayPart))
                                {
                                    if (templatePart.Length == 0 && arrayPart.Length == 0)
                                    {
                                        VarType partType = GetVarType(typeName);
                                        // A string operand makes the whole expression a string, as
                                        // in concatenation. The outputs already hold that
                                        // operand's string type from the recursive call.
                                        if (partType == VarType.String)
                                        {
                                            return true;
                                        }

                                        if (partType == VarType.Double)
                                        {
                                            hasDouble = true;
                                        }
                                        else if (partType == VarType.Float)
                                        {
                                            hasFloat = true;
                                        }
                                        else if (IsDLInteger(partType))
                                        {
                                            // Integer parts seen before any floating part are
                                            // folded with DetermineUnsigned. Once a double or
                                            // float appears, the floating type decides the result,
                                            // and later integer parts are not folded.
                                            if (hasDouble == false && hasFloat == false)
                                            {
                                                DetermineUnsigned(partType, ref intType);
                                            }
                                        }
                                        else if (partType == VarType.Char)
                                        {
                                            charCount++;
                                        }
                                        else
                                        {
                                            // Any other type, such as Decimal or a user type, is
                                            // returned for the whole expression when it is the
                                            // first typed part. So "d * 2" with d declared decimal
                                            // gives decimal. "2 * d" instead fails here, because
                                            // an integer was already seen, and the expression
                                            // falls through to the later stages.
                                            if (charCount == 0 && hasDouble == false && hasFloat == false && intType == VarType.None)
                                            {
                                                return true;
                                            }

                                            failed = true;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        failed = true;
                                        break;
                                    }
                                }
                                else
                                {
                                    failed = true;
                                    break;
                                }

                            }
                        }

                        // A failed bitwise split still yields int, as in "flags & Mask" with Mask
                        // unknown. A failed arithmetic split leaves the operator loop with
                        // isNumeric already false and continues with the later stages.
                        if (failed)
                        {
                            if (!isBitOper) { break; }

                            typeName = GetTypeName(VarType.Int);
                            return true;
                        }


                        // Result precedence is double, then float, then the folded integer type;
                        // parts that are all chars give int. Example with i declared int and u
                        // declared uint: "i + u" folds Int then UnsignedInt into Long, so the
                        // result is "long" for a C# destination. "c + 1" with c a char gives int
                        // through the folded type.
                        if (hasDouble)
                        {
                            typeName = GetTypeName(VarType.Double);
                        }
                        else if (hasFloat)
                        {
                            typeName = GetTypeName(VarType.Float);
                        }
                        else if (intType != VarType.None)
                        {
                            typeName = GetTypeName(intType);
                        }
                        else if (charCount == parts.Length)
                        {
                            // an expression that has two chars will not be evaluated as a string, so it had better be an int
                            typeName = GetTypeName(VarType.Int);
                        }

                        return true;

                    }
                }
            }

        }


        // The heuristic stages below run only on a cache miss. Each stores its result, or null for
        // a miss, so the next call with the same key goes straight past it.
        if (!containedTypeSaved)
        {
            string containedType;
            containedType = GetContainedType(expr);
            if (containedType.Length > 0)
            {
                typeName = containedType;
                SavedContainedTypes.Add(key, typeName);
                return true;
            }
            SavedContainedTypes.Add(key, null);
        }

        if (!castTypeSaved)
        {
            if (IsCastType(expr, out typeName, out templatePart, out arrayPart))
            {
                SavedType.Add(key, new TypeInfo(typeName, templatePart, arrayPart));
                return true;
            }

            SavedType.Add(key, null);
        }

        if (!newOrCastTypeSaved)
        {
            // A "new" expression always succeeds here, even if GetNewType finds no name, and its
            // parts are cached.
            if (StringExtension.StartsWithText(expr, "new "))
            {
                GetNewType(expr, out typeName, out templatePart, out arrayPart);
                SavedNewOrCastType.Add(key, new TypeInfo(typeName, templatePart, arrayPart));
                return true;
            }

            string type;
            type = ParseTools.FirstQualifiedIdentifier(expr);

            // Functional-cast form: a qualified name followed immediately by one call that spans
            // the rest of the text, such as "double(x)". It counts when the name passes
            // IsNumericType, which also admits char, bool and date names.
            if (type.Length > 0)
            {
                if (expr.Length > type.Length && ParseTools.CharAt(expr, type.Length) == '(')
                {
                    int parStart;
                    parStart = StringExtension.IndexOfChar(expr, '(', type.Length);

                    if (ParseTools.FindClosingBracket(expr, parStart, ParenType.Round) == expr.Length - 1 && IsNumericType(type))
                    {
                        typeName = type;
                        SavedNewOrCastType.Add(key, new TypeInfo(typeName, templatePart, arrayPart));
                        return true;
                    }
                }
            }

            SavedNewOrCastType.Add(key, null);
        }

        // Method return types and variable types come from SourceDeclarationRegistry and are not
        // cached here, so each call reflects the registry's current contents.
        if (SourceDeclarationRegistry.GetMethodReturnType(expr, out typeName, out templatePart, out arrayPart) == true)
        {
            return true;
        }

        if (checkVariables && SourceDeclarationRegistry.GetVariableType(expr, out typeName, out templatePart, out arrayPart) == true)
        {
            return true;
        }

        // Last resort: text with no '=', and with a sign or increment removed, is assumed to be
        // int, as in "-foo" or "count++" when foo and count are not found. A failed operator split
        // has already cleared isNumeric, so it never reaches this default.
        if (isNumeric == true)
        {
            if (signRemoved || incrementRemoved)
            {
                typeName = GetTypeName(VarType.Int);
                return true;
            }
        }

        return false;
    }

    #endregion

    /// <summary>
    /// Reads the type after "new ". A generic argument list directly after the name goes to
    /// templatePart. A chain of square brackets becomes arrayPart, keeping only the brackets and
    /// commas. Examples: "new List&lt;int&gt;()" gives "List" and "&lt;int&gt;"; "new int[3, 4]"
    /// gives "int" and "[,]"; "new int[2][5]" gives "int" and "[][]".
    /// </summary>
    private static void GetNewType(string expr, out string typeName, out string templatePart, out string arrayPart)
    {
        templatePart = "";
        arrayPart = "";

        int spacePos = StringExtension.IndexOfChar(expr, ' ');
        string afterNew = expr.Substring(spacePos + 1);
        typeName = ParseTools.FirstQualifiedIdentifier(afterNew);

        // The name is searched from the first space, which comes right after "new" when the text
        // starts with "new ".
        int namePos = StringExtension.IndexOfText(expr, typeName, spacePos);

        int afterNamePos = namePos + typeName.Length;
        if (afterNamePos < expr.Length)
        {
            char nextChar = ParseTools.CharAt(expr, afterNamePos);
            if (nextChar == '<')
            {
                int angleStart = StringExtension.IndexOfChar(expr, '<', afterNamePos);
                int angleEnd = ParseTools.FindClosingAngle(expr, angleStart);
                if (angleEnd > -1)
                {
                    templatePart = expr.Substring(angleStart, 1 + angleEnd - angleStart);
                }
            }
            else if (nextChar == '[')
            {
                int bracketStart = StringExtension.IndexOfChar(expr, '[', afterNamePos);
                int bracketEnd = ParseTools.FindEndOfBracketChain(expr, bracketStart, ParenType.Square);

                if (bracketEnd > -1)
                {
                    string brackets = expr.Substring(bracketStart, 1 + bracketEnd - bracketStart);
                    arrayPart = ParseTools.KeepOnlyChars(brackets, "[],");
                }
            }
        }

    }
    /// <summary>
    /// Recognises four conversion forms that must cover the whole expression: Convert.ToX(...)
    /// calls, X.Parse(...) calls, C-style casts "(T)operand", and C++ safe_cast, static_cast or
    /// dynamic_cast. A leading "System." is stripped first, so "System.Convert.ToInt32(s)" matches.
    /// The first two forms give the destination spelling of the type; the cast forms return it as
    /// written in the source.
    /// </summary>
    private static bool IsCastType(string expr, out string typeName, out string templatePart, out string arrayPart)
    {
        typeName = "";
        templatePart = "";
        arrayPart = "";

        if (StringExtension.IndexOfChar(expr, '(') == -1)
        {
            return false;
        }

        if (StringExtension.IndexOfChar(expr, '.') > -1 && StringExtension.StartsWithText(expr, "System."))
        {
            expr = expr.Substring("System.".Length);
        }


        int dotPos;
        string castName;
        int parStart; int parEnd;

        if (StringExtension.IndexOfChar(expr, '.') > -1 && StringExtension.StartsWithText(expr, "Convert.To"))
        {
            dotPos = StringExtension.IndexOfChar(expr, '.');
            castName = ParseTools.FirstIdentifier(expr.Substring(dotPos + 1));

            // Convert methods that are not listed, such as ToBase64String, leave typeName empty,
            // and the code moves on to the later forms.
            switch (castName)
            {
                case "ToString":
                    typeName = GetTypeName(VarType.String);
                    break;
                case "ToBoolean":
                    typeName = GetTypeName(VarType.Boolean);
                    break;
                case "ToDouble":
                    typeName = GetTypeName(VarType.Double);
                    break;
                case "ToSingle":
                    typeName = GetTypeName(VarType.Float);
                    break;
                case "ToChar":
                    typeName = GetTypeName(VarType.Char);
                    break;
                case "ToDateTime":
                    typeName = GetTypeName(VarType.Date);
                    break;
                case "ToDecimal":
                    typeName = GetTypeName(VarType.Decimal);
                    break;
                case "ToInt32":
                    typeName = GetTypeName(VarType.Int);
                    break;
                case "ToInt16":
                    typeName = GetTypeName(VarType.Short);
                    break;
                case "ToInt64":
                    typeName = GetTypeName(VarType.Long);
                    break;
                case "ToByte":
                    typeName = GetTypeName(VarType.Byte);
                    break;
                case "ToSByte":
                    typeName = GetTypeName(VarType.SByte);
                    break;
                case "ToUInt32":
                    typeName = GetTypeName(VarType.UnsignedInt);
                    break;
                case "ToUInt16":
                    typeName = GetTypeName(VarType.UnsignedShort);
                    break;
                case "ToUInt64":
                    typeName = GetTypeName(VarType.UnsignedLong);
                    break;
            }
            if (typeName.Length > 0)
            {
                parStart = StringExtension.IndexOfChar(expr, '(');
                if (parStart == -1)
                {
                    return false;
                }

                parEnd = ParseTools.FindClosingBracket(expr, parStart, ParenType.Round);
                // The call must end the expression. "Convert.ToInt32(s).ToString()" is rejected
                // because its matching parenthesis is not the last character.
                if (parEnd != expr.Length - 1)
                {
                    return false;
                }


                return true;
            }
        }

        // Parse calls are matched by prefix, covering the C# keyword, VB and .NET type spellings.
        // An unlisted prefix leaves typeName empty, so the code moves on to the cast forms.
        if (StringExtension.IndexOfChar(expr, '.') > -1 && StringExtension.IndexOfText(expr, ".Parse") > -1)
        {
            if (StringExtension.StartsWithText(expr, "bool.Parse(") || StringExtension.StartsWithText(expr, "Boolean.Parse("))
            {
                typeName = GetTypeName(VarType.Boolean);
            }
            else if (StringExtension.StartsWithText(expr, "double.Parse(") || StringExtension.StartsWithText(expr, "Double.Parse("))
            {
                typeName = GetTypeName(VarType.Double);
            }
            else if (StringExtension.StartsWithText(expr, "float.Parse(") || StringExtension.StartsWithText(expr, "Single.Parse("))
            {
                typeName = GetTypeName(VarType.Float);
            }
            else if (StringExtension.StartsWithText(expr, "char.Parse(") || StringExtension.StartsWithText(expr, "Char.Parse("))
            {
                typeName = GetTypeName(VarType.Char);
            }
            else if (StringExtension.StartsWithText(expr, "Date.Parse(") || StringExtension.StartsWithText(expr, "DateTime.Parse("))
            {
                typeName = GetTypeName(VarType.Date);
            }
            else if (StringExtension.StartsWithText(expr, "decimal.Parse(") || StringExtension.StartsWithText(expr, "Decimal.Parse("))
            {
                typeName = GetTypeName(VarType.Decimal);
            }
            else if (StringExtension.StartsWithText(expr, "int.Parse(") || StringExtension.StartsWithText(expr, "Integer.Parse(") || StringExtension.StartsWithText(expr, "Int32.Parse("))
            {
                typeName = GetTypeName(VarType.Int);
            }
            else if (StringExtension.StartsWithText(expr, "short.Parse(") || StringExtension.StartsWithText(expr, "Short.Parse(") || StringExtension.StartsWithText(expr, "Int16.Parse("))
            {
                typeName = GetTypeName(VarType.Short);
            }
            else if (StringExtension.StartsWithText(expr, "long.Parse(") || StringExtension.StartsWithText(expr, "Long.Parse(") || StringExtension.StartsWithText(expr, "Int64.Parse("))
            {
                typeName = GetTypeName(VarType.Long);
            }
            else if (StringExtension.StartsWithText(expr, "byte.Parse(") || StringExtension.StartsWithText(expr, "Byte.Parse("))
            {
                typeName = GetTypeName(VarType.Byte);
            }
            else if (StringExtension.StartsWithText(expr, "sbyte.Parse(") || StringExtension.StartsWithText(expr, "SByte.Parse("))
            {
                typeName = GetTypeName(VarType.SByte);
            }
            else if (StringExtension.StartsWithText(expr, "uint.Parse(") || StringExtension.StartsWithText(expr, "UInteger.Parse(") || StringExtension.StartsWithText(expr, "UInt32.Parse("))
            {
                typeName = GetTypeName(VarType.UnsignedInt);
            }
            else if (StringExtension.StartsWithText(expr, "ushort.Parse(") || StringExtension.StartsWithText(expr, "UShort.Parse(") || StringExtension.StartsWithText(expr, "UInt16.Parse("))
            {
                typeName = GetTypeName(VarType.UnsignedShort);
            }
            else if (StringExtension.StartsWithText(expr, "ulong.Parse(") || StringExtension.StartsWithText(expr, "ULong.Parse(") || StringExtension.StartsWithText(expr, "UInt64.Parse("))
            {
                typeName = GetTypeName(VarType.UnsignedLong);
            }

            if (typeName.Length > 0)
            {
                parStart = StringExtension.IndexOfChar(expr, '(');
                if (parStart == -1)
                {
                    return false;
                }

                parEnd = ParseTools.FindClosingBracket(expr, parStart, ParenType.Round);
                if (parEnd != expr.Length - 1)
                {
                    return false;
                }


                return true;

            }
        }

        // C-style cast: the first parenthesised group must close before the end, so a fully
        // wrapped "(x)" is rejected. Its contents lose any trailing '*', '^', '&' and '%' markers.
        // Then any array suffix and generic argument list are set aside, to test that the
        // remaining base name is an identifier.
        if (expr[0] == '(')
        {
            int castEnd = ParseTools.FindClosingBracket(expr, 0, ParenType.Round);

            if (castEnd == -1)
            {
                return false;
            }

            if (castEnd == expr.Length - 1)
            {
                return false;
            }

            string castType = ParseTools.GetBracketContents(expr, 0, castEnd).Trim();
            castType = castType.TrimEnd(new char[] { '*', '^', '&', '%' });
            if (castType.Length > 0)
            {
                int bracketStart;
                string withoutArray;
                if (castType[castType.Length - 1] == ']')
                {
                    bracketStart = ParseTools.FindOpeningBracket(castType, castType.Length - 1, ParenType.Square);
                    withoutArray = castType.Substring(0, bracketStart).TrimEnd();
                }
                else
                {
                    withoutArray = castType;
                }

                if (withoutArray.Length > 0)
                {
                    int angleStart;
                    string baseTypeName;
                    if (withoutArray[withoutArray.Length - 1] == '>')
                    {
                        angleStart = ParseTools.FindOpeningBracket(withoutArray, withoutArray.Length - 1, ParenType.Angle);
                        baseTypeName = withoutArray.Substring(0, angleStart).TrimEnd();
                    }
                    else
                    {
                        baseTypeName = withoutArray;
                    }

                    if (IdentifierHelper.IsIdentifier(baseTypeName))
                    {
                        string castOperand = expr.Substring(castEnd + 1).Trim();
                        // The text after the cast must be exactly one operand as
                        // CodeLineHelper.GetRightOperand reads it. A cast that covers only the
                        // first operand of a longer expression is rejected.
                        if (castOperand != CodeLineHelper.GetRightOperand(castOperand, -1).Trim())
                        {
                            return false;
                        }

                        // The split uses the marker-trimmed cast text, so pointer, handle and
                        // reference markers do not end up in the returned parts.
                        CodeLineHelper.SplitAngleTypeParameters(castType, out typeName, out templatePart, out arrayPart);
                        return true;
                    }
                }
            }
        }

        // C++ named casts. The '<' and '_' test is a cheap filter before the prefix checks. The
        // angle list must be followed immediately by '(', and that call must end the text, as in
        // "static_cast<int>(x)". Trailing '^' and spaces are removed from the type, so "String^"
        // is passed on as "String".
        if (StringExtension.IndexOfChar(expr, '<') > -1 && StringExtension.IndexOfChar(expr, '_') > -1)
        {
            if (StringExtension.StartsWithText(expr, "safe_cast<") || StringExtension.StartsWithText(expr, "static_cast<") || StringExtension.StartsWithText(expr, "dynamic_cast<"))
            {
                int angleStart = StringExtension.IndexOfChar(expr, '<');
                int angleEnd = ParseTools.FindClosingAngle(expr, angleStart);
                if (angleEnd == expr.Length || ParseTools.CharAt(expr, angleEnd + 1) != '(')
                {
                    return false;
                }

                parStart = StringExtension.IndexOfChar(expr, '(', angleEnd + 1);
                if (parStart == -1)
                {
                    return false;
                }

                parEnd = ParseTools.FindClosingBracket(expr, parStart, ParenType.Round);
                if (parEnd != expr.Length - 1)
                {
                    return false;
                }


                string castType = ParseTools.GetBracketContents(expr, angleStart, angleEnd).Trim();
                castName = castType.TrimEnd(new char[] { '^', ' ' });

                CodeLineHelper.SplitAngleTypeParameters(castName, out typeName, out templatePart, out arrayPart);
                return true;
            }
        }

        return false;

    }
    #region GetFrameworkTypeName

    /// <summary>
    /// Maps a type name to its framework equivalent by trying, in order, the type replacement
    /// dictionary, the Visual Basic library table and the C# library table, and returning the first
    /// non-empty mapping. System-qualified names and names that none of the tables map are returned
    /// unchanged.
    /// </summary>
    internal static string GetFrameworkTypeName(string typeName, bool includeSystemTypes)
    {
        if (StringExtension.IndexOfChar(typeName, '.') > -1 && StringExtension.StartsWithText(typeName, "System."))
        {
            return typeName;
        }

        string mappedName;
        bool isMapped = (mappedName = LorriVik.TypeReplacementDictionary.GetType(typeName)).Length > 0;
        if (isMapped)
        {
            return mappedName;
        }

        LibraryTypeTables.VisualBasicTypes.IsLibraryType(typeName, out mappedName);
        if (mappedName.Length > 0)
        {
            return mappedName;
        }

        LibraryTypeTables.CSharpTypes.IsLibraryType(typeName, out mappedName);
        if (mappedName.Length > 0)
        {
            return mappedName;
        }
        return typeName;

    }

    #endregion

}
