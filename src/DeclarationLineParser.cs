/*
 * Classifies single lines of C# source text and pulls pieces out of declaration lines for a C# to
 * C++ conversion. GetLineType sorts a line into a LineType using the Is... predicates, and
 * IsStatementBlock runs that classification over a split block to tell statement code from member
 * declarations. The Get..., Split... and Parse... helpers cut names, declared types, parameter
 * lists, base lists and type parameters out of header text by string searches. The Report... and
 * ref, event and deconstruction helpers record warnings through ConverterWarningsNotes.AddComment
 * or rewrite a line. The interface-shape lookups search a dictionary keyed by unqualified type
 * name, then program types and core and referenced assembly types through base interfaces.
 */
using System.Collections.Generic;
using CodeCommentWarning = CSharpToVBConverter.Entity.Enums.CodeCommentWarning;
using ConversionController = Language.ConversionController;
using CSharpConverter = ConvertCSharpToCPlusPlus.CSharpConverter;

/// <summary>
/// Static helpers only; each one works on the text it is given, and the ones that report problems
/// do so through ConverterWarningsNotes.AddComment as a side effect.
/// </summary>
internal static class DeclarationLineParser
{
	#region Fields

    /// <summary>
    /// IsEventSubscription and IsEventUnsubscription treat a right-hand side that begins with this
    /// text as a handler, with no further checks.
    /// </summary>
    internal const string AnonymousMethodMarker = "AnonymousMethod";

	#endregion

	#region Methods

    /// <summary>
    /// Returns false as soon as one line looks like part of a type body: a preprocessor line
    /// starting with directive, an attribute, an access modifier, a static, readonly or volatile
    /// field, or any recognized declaration kind. Returns true on the first control statement or
    /// multiline-string fragment. A block with no deciding line counts as statements. Lines of one
    /// character, such as a lone brace, are skipped.
    /// </summary>
    internal static bool IsStatementBlock(string block, string directive)
	{
        // The block is kept as a list so HasOpenCurlyBracket can look at the lines after the
        // current index.
        List<string> listLines = new List<string>();
        listLines.AddRange(StringFunctions.SplitLines(block));

        for (int i = 0; i < listLines.Count; i++)
        {
            string line = listLines[i].TrimEnd('\r').Trim();
            if (line.Length > 1)
            {
                // Preprocessor lines other than the given directive are passed over; only one
                // starting with directive decides the block.
                if (line[0] == '#')
                {
                    if (OrdinalStringExtensions.StartsWithOrdinal(line, directive))
                    {
                        return false;
                    }
                    continue;
                }

                // A line starting with '[' is read as an attribute and ends the scan with false.
                if (line[0] == '[')
                {
                    return false;
                }

                // Comment lines fall through to the next line without deciding anything.
                if (!OrdinalStringExtensions.StartsWithOrdinal(line, "//"))
                {
                    if (HasAccessModifier(line))
                    {
                        return false;
                    }

                    // A control statement settles the block before GetLineType runs, so a line
                    // such as 'if (x) y = 1;' never reaches the field checks.
                    if (IsControlStatement(line))
                    {
                        return true;
                    }

                    string access;
                    CodeLineHelper.SplitComment(ref line, out access);
                    // The block lines and current index decide whether this line opens a block; an
                    // empty class name turns off constructor matching in FindBlockEnd.
                    LineType symbol = GetLineType(line, BlockLineHelper.HasOpenCurlyBracket(line, listLines, i), "");
                    // A field-like line only decides when it carries static, readonly or volatile;
                    // a plain 'int x = 5;' reads the same as a local declaration, so the scan goes
                    // on to the next line.
                    if (symbol == LineType.FieldDeclaration)
                    {
                        if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Static, 0, false, true, false) > -1)
                        {
                            return false;
                        }

                        // readonly counts only when it is not part of 'ref readonly', which C#
                        // uses on ref locals and returns; 'ref readonly int r = ref a[0];'
                        // therefore does not end the scan.
                        if ((StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Readonly, 0, false, true, false) > -1) && (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Ref + " " + CSharpKeywords.Readonly, 0, false, true, false) == -1))
                        {
                            return false;
                        }

                        if (StringFunctions.IndexOfUnqualified(line, "volatile", 0, false, true, false) > -1)
                        {
                            return false;
                        }
                    }
                    else if (symbol == LineType.PreservedMultilineStringFieldInitializer)
                    {
                        return true;
                    }
                    else if (symbol != LineType.Other)
                    {
                        return false;
                    }
                }
            }
        }

        return true;
	}

    /// <summary>
    /// Checks run in a fixed order and the first match wins. With opensBlock, type and event
    /// keywords are tested before method headers. Without it, an event keyword is tested before
    /// abstract, partial, shorthand-property, extern, delegate and using forms, and only then are
    /// assignments and field declarations told apart by where '=' and '(' fall. Lines that match
    /// nothing are Other.
    /// </summary>
    internal static LineType GetLineType(string line, bool opensBlock, string className)
	{
        // line is a value parameter, so the type arguments are removed from this method's copy and
        // the caller's string is left as it was.
        CodeLineHelper.RemoveTypeArguments(ref line);

        if (opensBlock)
        {
            //Class, Struct, Interface, Namespace
            if (IsClassHeader(line))
            {
                return LineType.ClassHeader;
            }

            if (IsStructHeader(line))
            {
                return LineType.StructureHeader;
            }
            if (IsInterfaceHeader(line))
            {
                return LineType.InterfaceHeader;
            }
            // An event line that opens a block is the form with its own add and remove accessors,
            // classified apart from the bodiless EventDeclaration in the other branch.
            if ((IsEventDeclaration(line)))
            {
                return LineType.ExplicitEventHeader;
            }
            if (IsEnumHeader(line))
            {
                return LineType.EnumHeader;
            }
            // The keyword plus a trailing space must start the trimmed line, so an identifier such
            // as 'namespaces' does not count.
            if (OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(), CSharpKeywords.Namespace + " "))
            {
                return LineType.NamespaceStatement;
            }
            // Method headers are tested after every type keyword, because FindBlockEnd returns true for
            // most lines that hold a space.
            if (IsMethodHeader(line, className))
            {
                return LineType.MethodHeader;
            }
            // look for expression-bodied property
            if (OrdinalStringExtensions.EndsWithOrdinal(line, "=>"))
            {
                return LineType.FieldDeclaration;
            }
        }
        else
        {
            if ((IsEventDeclaration(line)))
            {
                return LineType.EventDeclaration;
            }
            else if (IsAbstractAccessor(line))
            {
                return LineType.AbstractMethodHeader;
            }
            else if (IsPartialMethodDefinition(line))
            {
                return LineType.PartialMethodDefinition;
            }
            else if (IsShortHandProperty(line))
            {
                return LineType.ShortHandProperty;
            }
            else if (IsApiDeclaration(line))
            {
                return LineType.APIDeclaration;
            }
            else if (IsDelegateDeclaration(line))
            {
                return LineType.DelegateDeclaration;
            }
            else if (OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(), "using "))
            {
                return LineType.UsingStatement;
            }
            else
            {
                // Worked case: for 'x.Count = 5;' the text before '=' is the single qualified name
                // 'x.Count', so the line is an assignment and returns Other; for 'int x = 5;' the
                // text 'int x' is not one name, so the checks below continue.
                int indexEquals = StringFunctions.IndexOfOutsideLiterals(line, '=', 0, false);
                if (indexEquals > -1)
                {
                    string beforeEquals = line.Substring(0, indexEquals).Trim();
                    if (IdentifierHelper.GetTrailingQualifiedIdentifier(beforeEquals) == beforeEquals)
                    {
                        return LineType.Other;
                    }
                }

                int indexLeftParen = StringFunctions.IndexOfOutsideLiterals(line, '(', 0, false);

                // With no '(' outside literals the line is a field, a piece of a multiline string,
                // or a bare statement.
                if (indexLeftParen < 0)
                {
                    // need to check for field initializer where curly is used - enum, array, structure, etc.

                    if (OrdinalStringExtensions.StartsWithChar(line.TrimStart(), '"'))
                    {
                        return LineType.PreservedMultilineStringFieldInitializer;
                    } //these quotes and plus signs come from within a multiline string
                    else if (OrdinalStringExtensions.StartsWithChar(line.TrimStart(), '+') && !OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(), "++"))
                    {
                        return LineType.PreservedMultilineStringFieldInitializer;
                    }
                    else if (OrdinalStringExtensions.EndsWithChar(line.TrimEnd(), '"') || OrdinalStringExtensions.EndsWithChar(line.TrimEnd(), '+'))
                    {
                        if (StringFunctions.IndexOfOutsideLiterals(line, '=', 0, false) == -1)
                        {
                            return LineType.PreservedMultilineStringFieldInitializer;
                        }
                        else
                        {
                            return LineType.FieldDeclaration;
                        }
                    }
                    // The last qualified name equals the whole line only for a bare word:
                    // 'return;' gives 'return' and is Other, while 'int count;' gives 'count' and
                    // is a field declaration.
                    string type = IdentifierHelper.GetTrailingQualifiedIdentifier(line.TrimEnd(';', ' '));
                    if (type == line.Trim().TrimEnd(';', ' '))
                    {
                        return LineType.Other;
                    }
                    return LineType.FieldDeclaration;
                }
                // With a '(' present, only an '=' before it makes a field, as in 'var list =
                // Create();'; in 'Call(x = 1);' the paren comes first and the line ends as Other.
                if ((indexEquals > -1) & (indexEquals < indexLeftParen))
                {
                    return LineType.FieldDeclaration;
                }
            }
        }

        return LineType.Other;
	}

    /// <summary>
    /// Only class, struct, interface and enum headers count; namespace and explicit event headers
    /// return false.
    /// </summary>
    internal static bool IsTypeHeader(LineType symbol)
    {
        switch (symbol)
        {
            case LineType.ClassHeader:
            case LineType.StructureHeader:
            case LineType.InterfaceHeader:
            case LineType.EnumHeader:
                return true;

            default:
                return false;
        }
    }

    /// <summary>
    /// A 'class' keyword right after ':' is the class constraint of a where clause: for 'struct
    /// S&lt;T&gt; where T : class' this returns false and IsStructHeader matches next. Position 0
    /// is accepted directly, so PreviousNonWhitespaceChar is never asked about index -1.
    /// </summary>
    internal static bool IsClassHeader(string line)
	{
        int indexEqualsClassKeyword = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Class, 0, false, true, false);
        if (indexEqualsClassKeyword > -1)
        {
            if (indexEqualsClassKeyword == 0 || StringFunctions.PreviousNonWhitespaceChar(line, indexEqualsClassKeyword - 1) != ':')
            {
                return true;
            }
        }
        return false;
	}

    /// <summary>
    /// Same rule as IsClassHeader, so a 'where T : struct' constraint alone does not make a struct
    /// header.
    /// </summary>
    internal static bool IsStructHeader(string line)
	{
        int indexEqualsStructKeyword = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Struct, 0, false, true, false);
        if (indexEqualsStructKeyword > -1)
        {
            if (indexEqualsStructKeyword == 0 || StringFunctions.PreviousNonWhitespaceChar(line, indexEqualsStructKeyword - 1) != ':')
            {
                return true;
            }
        }
        return false;
	}

    /// <summary>
    /// Any unqualified 'interface' keyword is enough; no position or constraint test is made.
    /// </summary>
    internal static bool IsInterfaceHeader(string line)
    {
        int indexEqualsInterfaceKeyword = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Interface, 0, false, true, false);
        if (indexEqualsInterfaceKeyword > -1)
        {
            return true;
        }
        return false;
    }

    internal static bool IsEnumHeader(string line)
	{
        int indexEqualsEnumKeyword = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Enum, 0, false, true, false);
        if (indexEqualsEnumKeyword > -1)
        {
            return true;
        }
        return false;
	}

    /// <summary>
    /// Used by GetLineType in both branches; whether the line opens a block then picks
    /// ExplicitEventHeader or EventDeclaration.
    /// </summary>
    internal static bool IsEventDeclaration(string line)
    {
        int indexEqualsEventKeyword = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Event, 0, false, true, false);
        if (indexEqualsEventKeyword > -1)
        {
            return true;
        }
        return false;
    }

    internal static bool IsDelegateDeclaration(string line)
	{
        int indexEqualsDelegateKeyword = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Delegate, 0, false, true, false);
        if (indexEqualsDelegateKeyword > -1)
        {
            return true;
        }
        return false;
	}

    private static bool IsAbstractAccessor(string line)
    {
        // need to look for parameterless abstract properties and indexers - only acceptable way abstract accessors would be one line w/no blocks
        int indexEqualsAbstractKeyword = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Abstract, 0, false, true, false);
        // The line counts unless it is an 'abstract class' header; a class keyword right after ':'
        // is a constraint and does not block the match.
        if (indexEqualsAbstractKeyword > -1)
        {
            int indexClassKeyword = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Class, 0, false, true, false);
            if ((indexClassKeyword == -1) || (StringFunctions.PreviousNonWhitespaceChar(line, indexClassKeyword - 1) == ':'))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Any line holding 'partial' with no 'class' keyword anywhere counts.
    /// </summary>
    private static bool IsPartialMethodDefinition(string line)
    {
        // need to look for partial method definition "partial void DoSomething();"
        if ((StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Partial, 0, false, true, false) > -1) & (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Class, 0, false, true, false) == -1))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Needs 'extern' followed later by '(', as in 'static extern int GetTickCount();'; 'extern
    /// alias Lib;' has no paren and is rejected.
    /// </summary>
    private static bool IsApiDeclaration(string line)
    {
        int indexExtern = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Extern, 0, false, true, false);
        if (indexExtern > -1)
        {
            int indexLeftParen = StringFunctions.IndexOfOutsideLiterals(line, '(', indexExtern, false);
            if (indexLeftParen > indexExtern)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Reads the text before the first '(' outside literals, and an unmatched paren rejects the
    /// line. A single token before the paren returns true unless className is empty and
    /// IsControlStatement recognizes the line; with a non-empty className every single token
    /// returns true. Longer text returns true except 'else if' and assignments. Without any paren,
    /// a line holding a space, such as 'public int Count', counts as a header.
    /// </summary>
    internal static bool IsMethodHeader(string line, string className)
	{
        int indexLeftParen = StringFunctions.IndexOfOutsideLiterals(line, '(', 0, false);

        if (indexLeftParen > -1)
        {
            int indexRightParen = StringFunctions.FindClosingBracket(line, indexLeftParen, BracketType.Round);
            if (indexRightParen == -1)
            {
                return false;
            }
            // For 'public Widget(int size)' this is 'public Widget', which holds a space and so
            // goes to the multi-token rules below.
            string beforeLeftParen = line.Substring(0, indexLeftParen).Trim();
            if (beforeLeftParen.IndexOf(' ') == -1)
            {
                // constructors and destructors
                if (className.Length > 0)
                {
                    if (beforeLeftParen == className)
                    {
                        return true;
                    }
                    else if (beforeLeftParen == "~" + className || beforeLeftParen == "~ " + className)
                    {
                        return true;
                    }
                }
                else
                {
                    if (OrdinalStringExtensions.StartsWithChar(beforeLeftParen, '~'))
                    {
                        return true;
                    }
                    else if (IsControlStatement(line))
                    {
                        return false;
                    }
                }
                return true;
            }
            else if (beforeLeftParen == CSharpKeywords.ElseIf)
            {
                return false;
            }
            else if (beforeLeftParen.IndexOf('=') > -1 && OrdinalStringExtensions.IndexOfOrdinal(beforeLeftParen, CSharpKeywords.Operator) == -1)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        else if (line.Trim().IndexOf(' ') == -1)
        {
            return false;
        }

        return true;
	}

    /// <summary>
    /// True when the first parenthesized group is followed by something other than ':' and a later
    /// '(' appears with no 'where' between the first ')' and that '('. 'Foo(int x) : base(x)' gives
    /// false through the ':', and 'M(T t) where T : new()' gives false because 'where' comes before
    /// 'new('. The first '(' comes from a plain IndexOf, so one inside a string literal also
    /// counts.
    /// </summary>
    internal static bool _g483(string line)
    {
        int indexLeftParen = line.IndexOf('(');
        if (indexLeftParen > -1)
        {
            // Normal method call
            int indexRightParen = StringFunctions.FindClosingBracket(line, indexLeftParen, BracketType.Round);
            // Requiring text after the ')' keeps NextNonWhitespaceChar inside the line.
            if ((indexRightParen > -1) && (indexRightParen + 1 < line.Length))
            {
                if (StringFunctions.NextNonWhitespaceChar(line, indexRightParen + 1) == ':')
                {
                    return false;
                }
                else
                {
                    int nextLeftParen = line.IndexOf('(', indexRightParen + 1);

                    if (nextLeftParen > -1)
                    {
                        int indexWhereInbetween = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Where, indexRightParen + 1, false, true, false);
                        if ((indexWhereInbetween == -1) | (indexWhereInbetween > nextLeftParen))
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Looks for an unqualified 'ref' only before the first '(' so ref parameters do not count:
    /// 'ref int Find(int[] a)' is true, 'void Swap(ref int a)' is false. Lines with no paren, such
    /// as a ref local, are searched whole.
    /// </summary>
    internal static bool IsRefReturnMember(string line)
    {
        int indexLeftParen = line.IndexOf('(');
        if (indexLeftParen > -1)
        {
            string beforeLeftParen = line.Substring(0, indexLeftParen);

            if (StringFunctions.IndexOfUnqualified(beforeLeftParen, CSharpKeywords.Ref, 0, false, true, false) > -1)
            {
                return true;
            }
        }
        else
        {
            if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Ref, 0, false, true, false) > -1)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Strips a leading 'ref readonly ' or 'ref ' from the trimmed line while keeping its
    /// indentation, drops 'ref' after an '=', and adds the RefReturnLocalOrMethodCall warning once
    /// when something is removed. Trace: '    ref readonly int x = ref a[0];' becomes '    int x =
    /// a[0];'. 'ref readonly' is tested first because the plain 'ref ' test would also match it and
    /// leave 'readonly' behind.
    /// </summary>
    internal static void RemoveRefKeywords(ref string line)
    {
        if (OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(), CSharpKeywords.Ref + " " + CSharpKeywords.Readonly))
        {
            line = StringFunctions.GetLeadingWhitespace(line) + line.TrimStart().Substring((CSharpKeywords.Ref + " " + CSharpKeywords.Readonly + " ").Length);
            StringFunctions.ReplaceOutsideLiterals(ref line, "= ref ", "= ", false, false, true);
            // Both spacings after '=' are handled when the line starts with ref; the last branch
            // below handles only '= ref '.
            StringFunctions.ReplaceOutsideLiterals(ref line, "=ref ", "= ", false, false, true);
            ConverterWarningsNotes.AddComment(CodeCommentWarning.RefReturnLocalOrMethodCall);
            return;
		}
        else if (OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(), CSharpKeywords.Ref + " "))
        {
            line = StringFunctions.GetLeadingWhitespace(line) + line.TrimStart().Substring((CSharpKeywords.Ref + " ").Length);
            StringFunctions.ReplaceOutsideLiterals(ref line, "= ref ", "= ", false, false, true);
            StringFunctions.ReplaceOutsideLiterals(ref line, "=ref ", "= ", false, false, true);
            ConverterWarningsNotes.AddComment(CodeCommentWarning.RefReturnLocalOrMethodCall);
            return;
        }
        else
        {
            // No leading ref: only the first '= ref ' outside literals is replaced, as in 'x = ref
            // y;' becoming 'x = y;', and a line with nothing to remove adds no warning.
            int indexofequalsrefreturnlocal = StringFunctions.IndexOfOutsideLiterals(line, "= " + CSharpKeywords.Ref + " ", 0, false, true, false);
            if (indexofequalsrefreturnlocal > -1)
            {
                // remove the ref keyword from the return
                StringFunctions.ReplaceRange(ref line, indexofequalsrefreturnlocal, ("= " + CSharpKeywords.Ref + " ").Length, "= ");
                ConverterWarningsNotes.AddComment(CodeCommentWarning.RefReturnLocalOrMethodCall);
			}
		}
	}

    /// <summary>
    /// A throw keyword with non-blank text before it sits inside an expression, as in 'return x ??
    /// throw new ArgumentNullException();', and gets the ThrowExpression warning; a statement
    /// starting with 'throw' gets none. Only the first unqualified 'throw' is examined.
    /// </summary>
    internal static void ReportThrowExpression(string line)
    {
        // Throw expression statement is not usable in C++
        int indexThrowExpression = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Throw, 0, false, true, false);
        if (indexThrowExpression > -1)
        {
            if (line.Substring(0, indexThrowExpression).Trim().Length > 0)
            {
                ConverterWarningsNotes.AddComment(CodeCommentWarning.ThrowExpression);
			}
		}
	}

    /// <summary>
    /// Looks for 'this[' as one piece, so 'this [' with a space is not matched.
    /// </summary>
    internal static bool IsIndexer(string line)
    {
        return (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.This + "[", 0, false, true, false) > -1);
    }

    /// <summary>
    /// True whenever no unqualified 'void' is present, so constructors, properties and fields also
    /// count as not void.
    /// </summary>
    internal static bool IsNotVoid(string line)
    {
        return StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Void, 0, false, true, false) == -1;
    }

    /// <summary>
    /// Whitespace is removed first, so 'public int Value { get; private set; }' ends with 'set;}'
    /// and matches. A trailing initializer is caught by 'get;}=' or 'set;}=', as in '{ get; set; }
    /// = 5;'. Abstract lines are left to IsAbstractAccessor, and a line without ';' is rejected at
    /// once.
    /// </summary>
    private static bool IsShortHandProperty(string line)
	{
        // need to look for an auto-implemented property such as "public int Value {get; set;}"
        if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Abstract, 0, false, true, false) == -1 && line.IndexOf(';') > -1)
        {
            string trimmed = OrdinalStringExtensions.RemoveWhitespace(line);
            if (OrdinalStringExtensions.EndsWithOrdinal(trimmed, CSharpKeywords.Get + ";}") || OrdinalStringExtensions.EndsWithOrdinal(trimmed, CSharpKeywords.Set + ";}"))
            {
                return true;
            }
            else if (OrdinalStringExtensions.IndexOfOrdinal(trimmed, CSharpKeywords.Get + ";}=") > -1 || OrdinalStringExtensions.IndexOfOrdinal(trimmed, CSharpKeywords.Set + ";}=") > -1)
            {
                return true;
            }
        }
        return false;
	}

    /// <summary>
    /// True for any unqualified 'operator' keyword, so operator and conversion operator headers
    /// match whatever their body form.
    /// </summary>
    internal static bool IsOperator(string line)
	{
        // look for an expression-bodied member
        return StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Operator, 0, false, true, false) > -1;
    }

    #region SubHelpers

    /// <summary>
    /// Returns the first match in a fixed order; 'protected internal' is tested before 'protected'
    /// so 'protected internal void M()' reports the combined modifier. A line with none of these
    /// keywords gives an empty string.
    /// </summary>
    internal static string GetAccessModifier(string line)
    {
        if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Public, 0, false, true, false) > -1)
        {
            return CSharpKeywords.Public;
        }
        if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Protected + " " + CSharpKeywords.Internal, 0, false, true, false) > -1)
        {
            return CSharpKeywords.Protected + " " + CSharpKeywords.Internal;
        }
        if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Protected, 0, false, true, false) > -1)
        {
            return CSharpKeywords.Protected;
        }
        if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Internal, 0, false, true, false) > -1)
        {
            return CSharpKeywords.Internal;
        }
        if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Private, 0, false, true, false) > -1)
        {
            return CSharpKeywords.Private;
        }
        if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Private + " " + CSharpKeywords.Protected, 0, false, true, false) > -1)
        {
            return CSharpKeywords.Private + " " + CSharpKeywords.Protected;
        }
        return "";
	}

    /// <summary>
    /// True when the line holds any of the four access modifier keywords; CombineLinesUntilClosingBrace rejects such lines.
    /// </summary>
    internal static bool HasAccessModifier(string line)
    {
        return StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Public, 0, false, true, false) > -1 || StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Protected, 0, false, true, false) > -1 || StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Internal, 0, false, true, false) > -1 || StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Private, 0, false, true, false) > -1;
    }

    /// <summary>
    /// A member with no modifier keyword is treated like a private one, so 'void Helper()' and
    /// 'private void Helper()' both return true.
    /// </summary>
    internal static bool IsPrivateOrUnspecified(string line)
    {
        string symbol = GetAccessModifier(line);
        if (symbol.Length == 0)
        {
            return true;
        }
        else if (symbol == CSharpKeywords.Private)
        {
            return true;
        }
        return false;

    }

    /// <summary>
    /// Steps through each ':' outside literals, starting from index 0, and stops at the first one
    /// whose preceding name has no '.' and is not itself preceded by 'where'. That skips the colons
    /// of where clauses, where the name before ':' is a type parameter that follows 'where'.
    /// Returns -1 when no colon qualifies.
    /// </summary>
    internal static int FindBaseListColon(string line)
    {
        int indexcolon = -1;
        while ((indexcolon = StringFunctions.IndexOfOutsideLiterals(line, ':', indexcolon + 1, false)) > -1)
        {
            string colonPrecedingIdentifier = IdentifierHelper.GetTrailingQualifiedIdentifier(line.Substring(0, indexcolon));
            if (colonPrecedingIdentifier.IndexOf('.') == -1 && IdentifierHelper.GetTrailingIdentifier(line.Substring(0, indexcolon - colonPrecedingIdentifier.Length - 1)) != CSharpKeywords.Where)
            {
                break;
            }
		}
        return indexcolon;
	}

    /// <summary>
    /// Takes the last identifier before the first '=' outside literals, or before a trailing ';'
    /// when there is none: 'public event EventHandler Changed;' gives 'Changed' and 'int count =
    /// 0;' gives 'count'.
    /// </summary>
    internal static string GetVariableName(string line)
    {
        int indexEqualAssignmentOperator = StringFunctions.IndexOfOutsideLiterals(line, '=', 0, false);
        if (indexEqualAssignmentOperator > -1)
        {
            return IdentifierHelper.GetTrailingIdentifier(line.Substring(0, indexEqualAssignmentOperator));
        }
        line = line.TrimEnd(';');
        return IdentifierHelper.GetTrailingIdentifier(line);
	}

    /// <summary>
    /// Reads the identifier right after the first unqualified 'class ', so 'public sealed class
    /// Widget&lt;T&gt; : Base' gives 'Widget'; without the keyword the result is empty.
    /// </summary>
    internal static string GetClassName(string line)
	{
        if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Class + " ", 0, false, true, false) > -1)
        {
            int i = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Class + " ", 0, false, true, false) + CSharpKeywords.Class.Length + 1;
            return IdentifierHelper.GetLeadingIdentifier(line.Substring(i));
		}
        return "";
	}

    /// <summary>
    /// Same as GetClassName for the 'struct ' keyword.
    /// </summary>
    internal static string GetStructName(string line)
	{
        if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Struct + " ", 0, false, true, false) > -1)
        {
            int i = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Struct + " ", 0, false, true, false) + CSharpKeywords.Struct.Length + 1;
            return IdentifierHelper.GetLeadingIdentifier(line.Substring(i));
		}
        return "";
	}

    internal static string GetInterfaceName(string line)
    {
        if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Interface + " ", 0, false, true, false) > -1)
        {
            int i = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Interface + " ", 0, false, true, false) + CSharpKeywords.Interface.Length + 1;
            return IdentifierHelper.GetLeadingIdentifier(line.Substring(i));
        }
        return "";
    }

    /// <summary>
    /// isGeneric is true when the first non-blank character after the name is '&lt;'; every path
    /// that finds no keyword sets it false and returns an empty name.
    /// </summary>
    internal static string GetInterfaceName(string line, out bool isGeneric)
    {
        if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Interface + " ", 0, false, true, false) > -1)
        {
            int i = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Interface + " ", 0, false, true, false) + CSharpKeywords.Interface.Length + 1;
            string sname = IdentifierHelper.GetLeadingIdentifier(line.Substring(i));
            if (StringFunctions.NextNonWhitespaceChar(line, i + sname.Length) == '<')
            {
                isGeneric = true;
            }
            else
            {
                isGeneric = false;
            }
            return sname;
		}
        isGeneric = false;
        return "";
	}

    /// <summary>
    /// Like the overload above, and also appends each type parameter of a generic interface to
    /// typeParameters without clearing it, so the caller must pass a list that is not null when the
    /// header may be generic. 'interface IMap&lt;TKey, TValue&gt;' adds 'TKey' and 'TValue'; empty
    /// angle brackets add nothing.
    /// </summary>
    internal static string GetInterfaceName(string line, out bool isGeneric, List<string> typeParameters)
    {
        if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Interface + " ", 0, false, true, false) > -1)
        {
            int i = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Interface + " ", 0, false, true, false) + CSharpKeywords.Interface.Length + 1;
            string sname = IdentifierHelper.GetLeadingIdentifier(line.Substring(i));
            if (StringFunctions.NextNonWhitespaceChar(line, i + sname.Length) == '<')
            {
                isGeneric = true;
                int leftAngleBracket = line.IndexOf('<', i + sname.Length);
                string typeParamList = StringFunctions.GetBracketContents(line, leftAngleBracket, BracketType.Angle).Trim();
                if (typeParamList.Length > 0)
                {
                    // Splitting outside nesting keeps commas inside nested brackets from starting
                    // a new entry.
                    string[] typeParams = StringFunctions.SplitOutsideNesting(typeParamList, ',');
                    for (int j = 0; j < typeParams.Length; j++)
                    {
                        typeParameters.Add(typeParams[j].Trim());
					}
                }
            }
            else
            {
                isGeneric = false;
            }
            return sname;
		}
        isGeneric = false;
        return "";
    }

    /// <summary>
    /// A header with an underlying type is cut at the first ':' so 'enum Color : byte' gives
    /// 'Color' rather than 'byte'; without a colon the last identifier on the line is used.
    /// </summary>
    internal static string GetEnumName(string line)
	{
        int indexColon = StringFunctions.IndexOfOutsideLiterals(line, ':', 0, false);
        if (indexColon > -1)
        {
            return IdentifierHelper.GetTrailingIdentifier(line.Substring(0, indexColon));
        }
        else
        {
            return IdentifierHelper.GetTrailingIdentifier(line);
        }
    }

    /// <summary>
    /// Anchors on the last ')' and its matching '(' so parens inside the parameter list do not move
    /// the anchor. When a '&gt;' sits right before that '(', lastLeftAngleBracket holds that '&gt;'
    /// and firstRightAngleBracket its matching '&lt;', and the name is read before the '&lt;':
    /// 'public T Get&lt;T&gt;(string key)' gives 'Get'. Dotted names stay qualified, and a line
    /// without ')' gives an empty string.
    /// </summary>
    internal static string GetMethodName(string line)
    {
        int indexOfLastRightParen = line.LastIndexOf(')');
        if (indexOfLastRightParen == -1)
        {
            return "";
        }
        int indexOfLastLeftParen = StringFunctions.FindOpeningBracket(line, indexOfLastRightParen, BracketType.Round);

        if (StringFunctions.PreviousNonWhitespaceChar(line, indexOfLastLeftParen - 1) == '>')
        {
            int lastLeftAngleBracket = line.LastIndexOf('>', indexOfLastLeftParen - 1);
            int firstRightAngleBracket = StringFunctions.FindOpeningBracket(line, lastLeftAngleBracket, BracketType.Angle);
            return IdentifierHelper.GetTrailingQualifiedIdentifier(line.Substring(0, firstRightAngleBracket));
        }
        else
        {
            return IdentifierHelper.GetTrailingQualifiedIdentifier(line.Substring(0, indexOfLastLeftParen));
        }

    }

    /// <summary>
    /// Locates the same '(' as GetMethodName and returns the text from '&lt;' to '&gt;' inclusive
    /// when a type-parameter list sits right before it: 'void Map&lt;TIn, TOut&gt;(TIn x)' gives
    /// '&lt;TIn, TOut&gt;'. Non-generic methods and lines without ')' give an empty string.
    /// </summary>
    internal static string GetMethodTypeParameters(string line)
	{
        //find final right paren then backtrack through to find final left paren
        int indexOfLastRightParen = line.LastIndexOf(')');
        if (indexOfLastRightParen == -1)
        {
            return "";
        }
        int indexOfLastLeftParen = StringFunctions.FindOpeningBracket(line, indexOfLastRightParen, BracketType.Round);

        //Template
        if (StringFunctions.PreviousNonWhitespaceChar(line, indexOfLastLeftParen - 1) == '>')
        {
            int lastLeftAngleBracket = line.LastIndexOf('>', indexOfLastLeftParen - 1);
            int firstRightAngleBracket = StringFunctions.FindOpeningBracket(line, lastLeftAngleBracket, BracketType.Angle);
            return line.Substring(firstRightAngleBracket, 1 + lastLeftAngleBracket - firstRightAngleBracket);
        }

        return "";
	}

    /// <summary>
    /// First compares the whole text before the first '(' with a fixed keyword set, so 'if (x)' and
    /// 'foreach (var i in l)' match but 'iffy(x)' does not, and 'else if' needs exactly one space.
    /// On the trimmed line, a get or set start then counts unless it is an auto accessor such as
    /// 'get;'; do, else, try, catch, finally, add and remove starts count; checked, unchecked and
    /// unsafe must be the whole line. Lines under two characters return false.
    /// </summary>
    internal static bool IsControlStatement(string line)
	{
        // need to test if potential method call is actually a control statement
        // example: if ( something )
        int indexLeftParen = line.IndexOf('(');
        if (indexLeftParen > -1)
        {
            string methodName = line.Substring(0, indexLeftParen).Trim();
            switch (methodName)
            {
                case "if":
                case "else if":
                case "for":
                case "foreach":
                case "while":
                case "switch":
                case "catch":
                case "using":
                case "lock":
                case "fixed":
                    return true;
            }
        }

        string trimmed = line.Trim();
        if (trimmed.Length < 2)
        {
            return false;
        }

        if (StringFunctions.StartsWithText(trimmed, CSharpKeywords.Get, false, true))
        {
            return !StringFunctions.StartsWithText(trimmed, CSharpKeywords.Get + ";", false, true);
        }
        else if (StringFunctions.StartsWithText(trimmed, CSharpKeywords.Set, false, true))
        {
            return !StringFunctions.StartsWithText(trimmed, CSharpKeywords.Set + ";", false, true);
        }
        else if (StringFunctions.StartsWithText(trimmed, CSharpKeywords.Do, false, true) || StringFunctions.StartsWithText(trimmed, CSharpKeywords.Else, false, true) || StringFunctions.StartsWithText(trimmed, CSharpKeywords.Try, false, true) || StringFunctions.StartsWithText(trimmed, CSharpKeywords.Catch, false, true) || StringFunctions.StartsWithText(trimmed, CSharpKeywords.Finally, false, true) || trimmed == "checked" || trimmed == "unchecked" || trimmed == "unsafe" || StringFunctions.StartsWithText(trimmed, CSharpKeywords.Add, false, true) || StringFunctions.StartsWithText(trimmed, CSharpKeywords.Remove, false, true))
        {
            return true;
        }

        return false;
	}

    /// <summary>
    /// Decides whether a '+=' line adds an event handler. With a 'new Type(...)' right side, the
    /// constructed type, its argument and the left-hand name are inspected; otherwise the right
    /// side must be a handler name or start with AnonymousMethodMarker. assumeHandler makes a
    /// single constructor argument, or a bare identifier right side, enough on its own. The four
    /// spacings of '+=' with new are tried in order and the first found is used.
    /// </summary>
    internal static bool IsEventSubscription(string line, bool assumeHandler)
	{
        if (StringFunctions.IndexOfOutsideLiterals(line, "+=", 0, false, true, false) == -1)
        {
            return false;
		}

        int indexPlusPure = StringFunctions.IndexOfOutsideLiterals(line, "+= " + CSharpKeywords.NewOperator, 0, false, true, false);
        if (indexPlusPure == -1)
        {
            indexPlusPure = StringFunctions.IndexOfOutsideLiterals(line, "+=" + CSharpKeywords.NewOperator, 0, false, true, false);
        }

        if (indexPlusPure == -1)
        {
            indexPlusPure = StringFunctions.IndexOfOutsideLiterals(line, "+= (" + CSharpKeywords.NewOperator, 0, false, true, false);
        }

        if (indexPlusPure == -1)
        {
            indexPlusPure = StringFunctions.IndexOfOutsideLiterals(line, "+=(" + CSharpKeywords.NewOperator, 0, false, true, false);
        }

        if (indexPlusPure > -1)
        {
            // The keyword search starts at the '+=' position, so a 'new' further left on the line
            // is never taken.
            int indexThis = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.NewOperator, indexPlusPure, false, true, false);
            int indexlparen = line.IndexOf('(', indexThis);
            if (indexlparen > -1)
            {
                int typeArgumentCount = 0;
                int indexrparen = StringFunctions.FindClosingBracket(line, indexlparen, BracketType.Round);
                // An argument list whose ')' is never found is still treated as a subscription.
                if (indexrparen == -1)
                {
                    return true;
                }

                string contains = StringFunctions.GetBracketContents(line, indexlparen, indexrparen).Trim();
                if (contains.Length > 0)
                {
                    string leftof = line.Substring(0, indexPlusPure).Trim();
                    string declaredType, declaredTypeArguments, meta;
                    // A left side whose resolved type is a delegate type returns false before any
                    // other test, so combining delegate variables is not reported as a
                    // subscription.
                    if (SyntaxIdentification.TryGetExpressionType(leftof, true, out declaredType, out declaredTypeArguments, out meta, false) && CSharpSource.IsDelegateType(declaredType, GenericsHelper.CountTypeArguments(declaredTypeArguments)))
                    {
                        return false;
                    }

                    if (assumeHandler && StringFunctions.SplitOutsideNesting(contains, ',').Length == 1)
                    {
                        return true;
					}

                    // Reads the type being constructed after new; for 'new
                    // EventHandler<MyArgs>(OnX)' that is 'EventHandler' with one type argument,
                    // and a '<' that never closes returns false.
                    int offsetevent = indexThis + CSharpKeywords.New.Length;
                    string accessedmember = IdentifierHelper.GetLeadingQualifiedIdentifier(line.Substring(offsetevent));
                    string localvartypeext = "";
                    int indexofaccessedmember = OrdinalStringExtensions.IndexOfOrdinal(line, accessedmember, offsetevent);
                    int indexofleftafteraccessedmember = indexofaccessedmember + accessedmember.Length;
                    int indexoflocaltypeleft, indexoflocaltyperight;
                    if (StringFunctions.NextNonWhitespaceChar(line, indexofleftafteraccessedmember) == '<')
                    {
                        indexoflocaltypeleft = line.IndexOf('<', indexofleftafteraccessedmember);
                        indexoflocaltyperight = StringFunctions.FindGenericClose(line, indexoflocaltypeleft);
                        if (indexoflocaltyperight > -1)
                        {
                            localvartypeext = line.Substring(indexoflocaltypeleft, 1 + indexoflocaltyperight - indexoflocaltypeleft);
                            typeArgumentCount = GenericsHelper.CountTypeArguments(localvartypeext);
                        }
                        else
                        {
                            return false;
                        }
                    }
                    // A delegate type known to CSharpSource with that argument count, or any type
                    // name ending in 'EventHandler', settles the line as a subscription.
                    if (CSharpSource.IsDelegateType(accessedmember, typeArgumentCount) || OrdinalStringExtensions.EndsWithOrdinal(accessedmember, "EventHandler"))
                    {
                        //this type of syntax should only be used with events
                        return true;
                    }
                    // Next the argument itself is tested: a name registered as a method in
                    // SourceDeclarationRegistry counts.
                    if (SourceDeclarationRegistry.IsMethod(contains))
                    {
                        return true;
                    }
                    // Last comes a naming match against the final name on the left: for a left
                    // side 'worker.Completed', an argument ending in 'Completed' counts, and since
                    // that name ends in 'ed', one ending in 'Complete' or 'Complet' counts too.
                    string anychancenoevent = IdentifierHelper.GetTrailingIdentifier(leftof);
                    if (OrdinalStringExtensions.EndsWithOrdinal(contains, anychancenoevent))
                    {
                        return true;
                    }
                    if (OrdinalStringExtensions.EndsWithOrdinal(anychancenoevent, "ed") && anychancenoevent.Length > 2 && (OrdinalStringExtensions.EndsWithOrdinal(contains, anychancenoevent.Substring(0, anychancenoevent.Length - 2)) || OrdinalStringExtensions.EndsWithOrdinal(contains, anychancenoevent.Substring(0, anychancenoevent.Length - 1))))
                    {
                        return true;
                    }
                }
            }
        }
        else
        {
            // Without a new form, the text after '+=' is the right side, and at least one
            // character must follow the operator.
            indexPlusPure = StringFunctions.IndexOfOutsideLiterals(line, "+=", 0, false, true, false);
            if ((indexPlusPure > -1) && ((indexPlusPure + 2) < line.Length))
            {
                // The '=' of '+=' sits at indexPlusPure + 1, so a plain IndexOf result below that
                // means an '=' appears earlier on the line, even inside a literal, and the line is
                // rejected.
                if (line.IndexOf('=') < (indexPlusPure + 1))
                {
                    return false;
                }
                string assigned = line.Substring(indexPlusPure + 2).Trim();
                if (assumeHandler && IdentifierHelper.IsIdentifier(assigned))
                {
                    return true;
                }
                if (OrdinalStringExtensions.StartsWithOrdinal(assigned, AnonymousMethodMarker))
                {
                    return true;
                }
                string localvartypeext = IdentifierHelper.GetLeadingQualifiedIdentifier(assigned);
                if (localvartypeext.Length > 0)
                {
                    // a name was detected at the front.
                    if (localvartypeext == assigned.TrimEnd(';', ' ', ')') && SourceDeclarationRegistry.IsMethod(localvartypeext) && !SourceDeclarationRegistry.IsPropertyByName(localvartypeext))
                    {
                        return true;
					}
				}
			}
		}
        return false;
	}

    /// <summary>
    /// Same as IsEventSubscription for "-=", with no assumeHandler option and no name pattern check.
    /// </summary>
    internal static bool IsEventUnsubscription(string line)
    {
        if (StringFunctions.IndexOfOutsideLiterals(line, "-=", 0, false, true, false) == -1)
        {
            return false;
		}

        int indexMinusPure = StringFunctions.IndexOfOutsideLiterals(line, "-= " + CSharpKeywords.NewOperator, 0, false, true, false);
        if (indexMinusPure == -1)
        {
            indexMinusPure = StringFunctions.IndexOfOutsideLiterals(line, "-=" + CSharpKeywords.NewOperator, 0, false, true, false);
        }

        if (indexMinusPure == -1)
        {
            indexMinusPure = StringFunctions.IndexOfOutsideLiterals(line, "-= (" + CSharpKeywords.NewOperator, 0, false, true, false);
        }

        if (indexMinusPure == -1)
        {
            indexMinusPure = StringFunctions.IndexOfOutsideLiterals(line, "-=(" + CSharpKeywords.NewOperator, 0, false, true, false);
        }

        if (indexMinusPure > -1)
        {
            int indexThis = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.NewOperator, indexMinusPure, false, true, false);
            int indexlparen = line.IndexOf('(', indexThis);
            if (indexlparen > -1)
            {
                // The contents come from the open parenthesis alone, not from a closing index as
                // in IsEventSubscription.
                string contains = StringFunctions.GetBracketContents(line, indexlparen, BracketType.Round).Trim();
                if (contains.Length > 0)
                {
                    string leftof = line.Substring(0, indexMinusPure).Trim();
                    string declaredType, declaredTypeArguments, meta;
                    if (SyntaxIdentification.TryGetExpressionType(leftof, true, out declaredType, out declaredTypeArguments, out meta, false) && CSharpSource.IsDelegateType(declaredType, GenericsHelper.CountTypeArguments(declaredTypeArguments)))
                    {
                        return false;
                    }

                    int offsetevent = indexThis + CSharpKeywords.New.Length;
                    string accessedmember = IdentifierHelper.GetLeadingQualifiedIdentifier(line.Substring(offsetevent));
                    string localvartypeext = "";
                    int indexofaccessedmember = OrdinalStringExtensions.IndexOfOrdinal(line, accessedmember, offsetevent);
                    int indexofleftafteraccessedmember = indexofaccessedmember + accessedmember.Length;
                    // A '<' that never closes leaves localvartypeext empty here, so the delegate
                    // test below runs with zero type arguments where IsEventSubscription returns
                    // false instead.
                    if (StringFunctions.NextNonWhitespaceChar(line, indexofleftafteraccessedmember) == '<')
                    {
                        int indexoflocaltypeleft = line.IndexOf('<', indexofleftafteraccessedmember);
                        int indexoflocaltyperight = StringFunctions.FindGenericClose(line, indexoflocaltypeleft);
                        if (indexoflocaltyperight > -1)
                        {
                            localvartypeext = line.Substring(indexoflocaltypeleft, 1 + indexoflocaltyperight - indexoflocaltypeleft);
                        }
                    }
                    if (CSharpSource.IsDelegateType(accessedmember, GenericsHelper.CountTypeArguments(localvartypeext)) || OrdinalStringExtensions.EndsWithOrdinal(accessedmember, "EventHandler"))
                    {
                        //this type of syntax should only be used with events
                        return true;
                    }

                    if (SourceDeclarationRegistry.IsMethod(contains))
                    {
                        return true;
                    }
                    // The argument must end with the last name on the left side, as in 'x.Closed
                    // -= new Handler(Closed)'; no 'ed' stem rule applies here.
                    string anychancenoevent = IdentifierHelper.GetTrailingIdentifier(leftof);
                    if (OrdinalStringExtensions.EndsWithOrdinal(contains, anychancenoevent))
                    {
                        return true;
					}
				}
			}
        }
        else
        {
            indexMinusPure = StringFunctions.IndexOfOutsideLiterals(line, "-=", 0, false, true, false);
            if ((indexMinusPure > -1) && ((indexMinusPure + 2) < line.Length))
            {
                // As in IsEventSubscription, an '=' found before the one inside '-=' rejects the
                // line.
                if (line.IndexOf('=') < (indexMinusPure + 1))
                {
                    return false;
                }
                string assigned = line.Substring(indexMinusPure + 2).Trim();
                if (OrdinalStringExtensions.StartsWithOrdinal(assigned, AnonymousMethodMarker))
                {
                    return true;
                }
                string localvartypeext = IdentifierHelper.GetLeadingQualifiedIdentifier(assigned);
                if (localvartypeext.Length > 0)
                {
                    // a name was detected at the front.
                    if (localvartypeext == assigned.TrimEnd(';', ' ', ')') && SourceDeclarationRegistry.IsMethod(localvartypeext) && !SourceDeclarationRegistry.IsPropertyByName(localvartypeext))
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the first '(' outside literals that is not inside curly braces, so a paren within a
    /// one-line accessor body is skipped. For a shorthand property, text from the first '=' is cut
    /// away first, so 'public Foo Bar { get; set; } = new Foo();' yields -1 rather than the paren
    /// of the initializer.
    /// </summary>
    internal static int FindParameterListOpenParen(string line)
    {
        if (IsShortHandProperty(line))
        {
            // strip the initializer of a shorthand property
            int indexAssignment = line.IndexOf('=');
            if (indexAssignment > -1)
            {
                line = line.Substring(0, indexAssignment).TrimEnd();
            }
        }
        int indexleftNameParen = -1;
        while ((indexleftNameParen = StringFunctions.IndexOfOutsideLiterals(line, '(', indexleftNameParen + 1, false)) > -1)
        {
            if (!StringFunctions.IsInsideBrackets(line, indexleftNameParen, BracketType.Curly))
            {
                break;
            }
		}
        return indexleftNameParen;
	}

    /// <summary>
    /// Returns the trimmed text between that '(' and its matching ')', or empty when either is
    /// missing: 'void M(int a, string b = "x")' gives 'int a, string b = "x"'.
    /// </summary>
    internal static string GetParameterList(string line)
    {
        int indexleftNameParen = FindParameterListOpenParen(line);
        if (indexleftNameParen > -1)
        {
            int indexrightNameParen = StringFunctions.FindClosingBracket(line, indexleftNameParen, BracketType.Round);
            if (indexrightNameParen > -1)
            {
                return StringFunctions.GetBracketContents(line, indexleftNameParen, indexrightNameParen).Trim();
            }
        }
        return "";
	}

    /// <summary>
    /// Counts the entries of the parameter list and how many have no default: 'int a, int b = 2,
    /// params int[] c' gives 3 and 2. Indexers read the square brackets after 'this', other members
    /// the parens after the first '('. An empty list leaves both counts at zero, and '__arglist'
    /// alone counts as one required parameter.
    /// </summary>
    internal static void CountParameters(string line, bool isIndexer, out int parameterCount, out int requiredParameterCount)
    {
        parameterCount = 0;
        requiredParameterCount = 0;

        string parameterList = "";
        if (isIndexer)
        {
            int indexindexerkeyword = OrdinalStringExtensions.IndexOfOrdinal(line, "this[");
            if (indexindexerkeyword > -1)
            {
                int losquarebracket = indexindexerkeyword + "this".Length;
                if (losquarebracket > -1)
                {
                    parameterList = StringFunctions.GetBracketContents(line, losquarebracket, BracketType.Square).Trim();
                }
            }
        }
        else
        {
            int indexlparen = line.IndexOf('(');
            if (indexlparen > -1)
            {
                parameterList = StringFunctions.GetBracketContents(line, indexlparen, BracketType.Round).Trim();
            }
        }

        if (parameterList.Length > 0)
        {
            if (parameterList == "__arglist")
            {
                parameterCount = 1;
                requiredParameterCount = 1;
                return;
            }
            else if (StringFunctions.ContainsCharNotIn(parameterList, ","))
            {
                string[] splitlist = StringFunctions.SplitOutsideNesting(parameterList, ',');
                parameterCount = splitlist.Length;
                for (int i = 0; i < splitlist.Length; i++)
                {
                    // A parameter starting with an attribute goes through ClearArrayBrackets
                    // before the '=' test, so that test sees the text the call leaves behind.
                    if (OrdinalStringExtensions.StartsWithChar(splitlist[i].TrimStart(), '['))
                    {
                        BlockLineHelper.ClearArrayBrackets(ref splitlist[i]);
                    }

                    // An entry holding '=' has a default value and is not counted as required.
                    if (splitlist[i].IndexOf('=') == -1)
                    {
                        requiredParameterCount = requiredParameterCount + 1;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Both searches start on the line after index; getterIndex and setterIndex are whatever
    /// FindLineInBlock sets, and hasGetter and hasSetter follow its return values.
    /// </summary>
    internal static void FindAccessorLines(List<string> lines, int index, out bool hasGetter, out bool hasSetter, out int getterIndex, out int setterIndex)
	{
        if (BlockLineHelper.FindLineInBlock(lines, CSharpKeywords.Get, index + 1, false, false, out getterIndex, "", false))
        {
            hasGetter = true;
        }
        else
        {
            hasGetter = false;
        }
        if (BlockLineHelper.FindLineInBlock(lines, CSharpKeywords.Set, index + 1, false, false, out setterIndex, "", false))
        {
            hasSetter = true;
        }
        else
        {
            hasSetter = false;
        }
	}
	#endregion

    /// <summary>
    /// Any '=&gt;' outside literals counts, so expression-bodied members are reported as well as
    /// lambdas. The warning chosen depends on ConversionController.IsCLI, and true tells the caller
    /// a warning was added.
    /// </summary>
    internal static bool ReportLambda(string line)
	{
        if (StringFunctions.IndexOfOutsideLiterals(line, "=>", 0, false, true, false) > -1)
        {
            if (ConversionController.IsCLI)
			{
                ConverterWarningsNotes.AddComment(CodeCommentWarning.LambdaExpressionsNotConvertedIfLocalsReferenced);
            }
            else
            {
                ConverterWarningsNotes.AddComment(CodeCommentWarning.LambdaExpressionsCouldNotBeConverted);
            }
            return true;
		}
        return false;
	}

    /// <summary>
    /// Returns the type at the front of a declaration after skipping modifiers, or empty for void,
    /// destructors and constructors. Trace for 'public static List&lt;int&gt;[] items': 'public'
    /// and 'static' move removeAmount to 14, the name 'List' ends at 18, the generic close moves it
    /// to 23, the '[' chain to 25, and the result is 'List&lt;int&gt;[]'. 'public Widget(int size)'
    /// gives empty because '(' follows the name.
    /// </summary>
    internal static string GetDeclaredType(string line)
    {
        if (StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Void, 0, false, true, false) > -1)
        {
            return "";
        }
        bool repeat = true;
        string virtIdentifier = CSharpKeywords.New;
        string[] Look_For = new string[] { CSharpKeywords.Public, CSharpKeywords.Private, CSharpKeywords.Internal, CSharpKeywords.Protected, CSharpKeywords.Static, CSharpKeywords.Virtual, CSharpKeywords.Override, CSharpKeywords.Abstract, CSharpKeywords.Sealed, virtIdentifier };
        int removeAmount = StringFunctions.GetLeadingWhitespace(line).Length;
        while (repeat)
        {
            bool removeIt = false;
            // Every modifier is tried on each pass and passes repeat until none matches, so any
            // order such as 'static public' is skipped. Each match is a plain prefix test and
            // assumes exactly one space follows the keyword.
            for (int iIndex = 0; iIndex <= Look_For.Length - 1; iIndex++)
            {
                if (OrdinalStringExtensions.StartsWithOrdinal(line.Substring(removeAmount), Look_For[iIndex]))
                {
                    removeAmount += Look_For[iIndex].Length + 1;
                    removeIt = true;
                }
            }
            if (!removeIt)
            {
                repeat = false;
            }
        }
        // A '~' after the modifiers marks a destructor, which has no declared type.
        if (StringFunctions.NextNonWhitespaceChar(line, removeAmount) == '~')
        {
            return "";
        }
        string name = IdentifierHelper.GetLeadingQualifiedIdentifier(line.Substring(removeAmount));
        int offset = OrdinalStringExtensions.IndexOfOrdinal(line, name, removeAmount);
        removeAmount = offset + name.Length;
        if (StringFunctions.NextNonWhitespaceChar(line, removeAmount) == '<')
        {
            int indexOfTypeExtLeft = line.IndexOf('<', offset);
            int indexOfTypeExtRight = StringFunctions.FindGenericClose(line, indexOfTypeExtLeft);
            // When the '<' never closes, the name read so far is returned alone.
            if (indexOfTypeExtRight > -1)
            {
                removeAmount = indexOfTypeExtRight + 1;
            }
            else
            {
                return line.Substring(offset, removeAmount - offset).Trim();
            }
        }
        // When SourceCodeType is 0, a '(Of ...)' list after the name is taken as part of the type;
        // otherwise a '(' right after the name means it was a constructor or method name, and no
        // type is returned.
        if (CSharpSource.SourceCodeType == 0 && OrdinalStringExtensions.StartsWithOrdinal(line.Substring(removeAmount).TrimStart(), "(Of "))
        {
            int indexOfTypeListLeft = OrdinalStringExtensions.IndexOfOrdinal(line, "(Of ", removeAmount);
            int indexOfTypeListRight = StringFunctions.FindClosingBracket(line, indexOfTypeListLeft, BracketType.Round);
            if (indexOfTypeListRight > -1)
            {
                removeAmount = indexOfTypeListRight + 1;
            }
            else
            {
                return line.Substring(offset, removeAmount - offset).Trim();
            }
        }
        else if (StringFunctions.NextNonWhitespaceChar(line, removeAmount) == '(')
        {
            return "";
        }
        // get whether there's an index after it
        if (OrdinalStringExtensions.StartsWithChar(line.Substring(removeAmount).TrimStart(), '['))
        {
            int indexOfArrayLeft = line.IndexOf('[', removeAmount);
            // The result reaches the end of the bracket chain found here; if that end is not
            // found, only the name and any generic part are returned.
            int indexOfArrayRight = StringFunctions.FindEndOfBracketChain(line, indexOfArrayLeft, BracketType.Square);
            if (indexOfArrayRight > -1)
            {
                removeAmount = indexOfArrayRight + 1;
            }
            else
            {
                return line.Substring(offset, removeAmount - offset).Trim();
            }
        }
        return line.Substring(offset, removeAmount - offset).Trim();
	}

    /// <summary>
    /// Reads accessor presence from the whitespace-free text: '{ get; }' sets isReadOnly, '{ set;
    /// }' sets hasNoGetter and leaves isReadOnly false, and '{ get; private set; }' still holds
    /// 'set;' and is not read-only.
    /// </summary>
    internal static void GetAutoPropertyAccessorInfo(string line, out bool isReadOnly, out bool hasNoGetter)
    {
        isReadOnly = false;
        hasNoGetter = false;
        string trimmed = OrdinalStringExtensions.RemoveWhitespace(line);
        if (!trimmed.Contains(CSharpKeywords.Get + ";"))
        {
            hasNoGetter = true;
            return;
        }
        if (!trimmed.Contains(CSharpKeywords.Set + ";"))
        {
            isReadOnly = true;
		}
	}

    /// <summary>
    /// Expects the trimmed line to start with the namespace keyword and returns the rest:
    /// 'namespace App.Core' gives 'App.Core'.
    /// </summary>
    internal static string GetNamespaceName(string line)
    {
        return line.Trim().Substring(CSharpKeywords.Namespace.Length).Trim();
    }

    /// <summary>
    /// Discards the qualification results of the full overload.
    /// </summary>
    internal static string GetMemberName(string line)
    {
        bool isQualified;
        string qualifier;
        return GetMemberName(line, out isQualified, out qualifier);
    }

    /// <summary>
    /// Discards only the qualifier of the full overload.
    /// </summary>
    internal static string GetMemberName(string line, out bool isQualified)
    {
        string qualifier;
        return GetMemberName(line, out isQualified, out qualifier);
	}

    /// <summary>
    /// Picks the member name by the header's shape after type arguments are removed: a '(' before
    /// any '{' means a method, a trailing '}' a property or indexer with braces on the line, then a
    /// shorthand property with an initializer, then an indexer header ending in ']', and otherwise
    /// a field. 'void IDisposable.Dispose()' returns 'Dispose' with isQualified true and qualifier
    /// 'IDisposable'.
    /// </summary>
    internal static string GetMemberName(string line, out bool isQualified, out string qualifier)
    {
        isQualified = false;
        qualifier = "";
        CodeLineHelper.RemoveTypeArguments(ref line);

        int leftparenindex = line.IndexOf('(');
        int leftbraceindex = line.IndexOf('{');

        if (leftparenindex > -1 && (leftbraceindex == -1 || leftparenindex < leftbraceindex))
        {
            string vbname = IdentifierHelper.GetTrailingIdentifier(line.Substring(0, leftparenindex));
            string typed = IdentifierHelper.GetTrailingQualifiedIdentifier(line.Substring(0, leftparenindex));
            isQualified = vbname != typed;
            if (isQualified)
            {
                qualifier = typed.Substring(0, typed.Length - vbname.Length).TrimEnd('.');
            }
            return vbname;
        }

        // A shorthand property without an initializer also ends in '}', so it is handled here and
        // not by the IsShortHandProperty branch below.
        if (OrdinalStringExtensions.EndsWithChar(line, '}'))
        {
            // backtrack to find the opening brace
            int indexleftbrace = StringFunctions.FindOpeningBracket(line, line.Length - 1, BracketType.Curly);

            isQualified = false;

            // check for indexer
            if (OrdinalStringExtensions.EndsWithChar(line.Substring(0, indexleftbrace).TrimEnd(), ']'))
            {
                return CSharpKeywords.This;
            }
            return IdentifierHelper.GetTrailingIdentifier(line.Substring(0, indexleftbrace));
        }

        // Only shorthand properties that end in something other than '}', such as '{ get; set; } =
        // 5;', reach this branch; the name is read from the text before '{'.
        if (IsShortHandProperty(line))
        {
            isQualified = false;

            int posleftbrace = line.IndexOf('{');
            int findendbrace = StringFunctions.FindClosingBracket(line, posleftbrace, BracketType.Curly);
            if (findendbrace > -1)
            {
                line = line.Substring(0, posleftbrace).TrimEnd(' ');
            }

            return IdentifierHelper.GetTrailingIdentifier(line);
		}
        else if (OrdinalStringExtensions.EndsWithChar(line, ']'))
        {
            int findindexthisbracket = StringFunctions.IndexOfOutsideLiterals(line, ".this[", 0, true, true, false);
            isQualified = findindexthisbracket > -1;
            if (isQualified)
            {
                qualifier = IdentifierHelper.GetTrailingQualifiedIdentifier(line.Substring(0, findindexthisbracket));
            }
            return CSharpKeywords.This; //index operator
		}
        // Field case: 'private int count' gives 'count'; a dotted name sets the qualifier from the
        // part before the last dot.
        string vbname2 = IdentifierHelper.GetTrailingIdentifier(line);
        string typed2 = IdentifierHelper.GetTrailingQualifiedIdentifier(line);
        isQualified = vbname2 != typed2;
        if (isQualified)
        {
            qualifier = typed2.Substring(0, typed2.Length - vbname2.Length).TrimEnd('.');
        }
        return vbname2;
	}

    /// <summary>
    /// Stack&lt;T&gt;.ToArray lists items from the top down, so the first loop found is the
    /// innermost enclosing one; switch blocks and other owners are passed over. A null or empty
    /// stack gives null.
    /// </summary>
    internal static ConversionContext FindEnclosingLoop(Stack<ConversionContext> blocks)
    {
        if ((blocks != null) && (blocks.Count > 0))
        {
            ConversionContext[] array = blocks.ToArray();
            for (int i = 0; i <= array.Length - 1; i++)
            {
                switch (array[i].Owner)
                {
                    case BlockType.DoWhileBlock:
                    case BlockType.WhileBlock:
                    case BlockType.ForBlock:
                    case BlockType.ForEachBlock:
                        return array[i];
				}
			}
		}
        return null;
	}

    /// <summary>
    /// Same as IsElseIfStatement but a switch also counts, since a break may belong to either.
    /// </summary>
    internal static ConversionContext FindEnclosingBreakableBlock(Stack<ConversionContext> blocks)
    {
        // Walks from the innermost block outward as FindEnclosingLoop does, stopping at the first
        // switch or loop.
        if ((blocks != null) && (blocks.Count > 0))
        {
            ConversionContext[] array = blocks.ToArray();
            for (int i = 0; i <= array.Length - 1; i++)
            {
                switch (array[i].Owner)
                {
                    case BlockType.SwitchBlock:
                    case BlockType.DoWhileBlock:
                    case BlockType.WhileBlock:
                    case BlockType.ForBlock:
                    case BlockType.ForEachBlock:
                        return array[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Splits a type header into the text before its type parameters, the '&lt;...&gt;' list, the
    /// base list and the where clause. Trace for 'class Box&lt;T&gt; : IComparable&lt;T&gt; where T
    /// : struct': baseList is 'IComparable&lt;T&gt;', constraints 'where T : struct',
    /// typeParameters '&lt;T&gt;' and name 'class Box', so name keeps any keyword and modifiers
    /// present in line. With no colon and no '&lt;', name stays the whole line.
    /// </summary>
    internal static void SplitTypeHeader(string line, out string name, out string typeParameters, out string baseList, out string constraints)
	{
        name = line;
        typeParameters = "";
        baseList = "";
        constraints = "";
        int indexcolon = FindBaseListColon(line);
        if (indexcolon > -1)
        {
            // The where keyword is searched only after the colon, so the base list ends where the
            // first constraint begins.
            int indexcolonbase = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Where, indexcolon, false, true, false);
            if (indexcolonbase > -1)
            {
                baseList = line.Substring(indexcolon + 1, indexcolonbase - indexcolon - 1).Trim();
                constraints = line.Substring(indexcolonbase).Trim();
			}
            else
            {
                baseList = line.Substring(indexcolon + 1).Trim();
			}
            if (StringFunctions.PreviousNonWhitespaceChar(line, indexcolon - 1) == '>')
			{
                int indexrightanglebracket = line.LastIndexOf('>', indexcolon);
                int indexleftanglebracket = StringFunctions.FindOpeningBracket(line, indexrightanglebracket, BracketType.Angle);
                if (indexleftanglebracket > -1)
                {
                    typeParameters = line.Substring(indexleftanglebracket, 1 + indexrightanglebracket - indexleftanglebracket);
                    name = line.Substring(0, indexleftanglebracket).TrimEnd();
				}
			}
            else
            {
                name = line.Substring(0, indexcolon).TrimEnd();
			}
		}
        else
        {
            // With no base-list colon, the first '<' and its generic close give the type
            // parameters, and any text after them becomes the constraints.
            int indexpotentialangle = line.IndexOf('<');
            if (indexpotentialangle > -1)
            {
                int indexrightanglebarcket = StringFunctions.FindGenericClose(line, indexpotentialangle);
                if (indexrightanglebarcket > -1)
                {
                    typeParameters = line.Substring(indexpotentialangle, 1 + indexrightanglebarcket - indexpotentialangle);
                    if (indexrightanglebarcket < line.Length - 1)
                    {
                        name = line.Substring(0, indexpotentialangle).TrimEnd();
                        constraints = line.Substring(indexrightanglebarcket + 1).Trim();
					}
                    else
                    {
                        name = line.Substring(0, indexpotentialangle);
					}
				}
			}
		}
	}

    /// <summary>
    /// Reads the base list of a header. For a class the first entry is the base class unless IsInterface
    /// says it is an interface; every other entry goes to the interface lists.
    /// </summary>
    internal static void ParseBaseList(string line, TypeKind context, out string baseClass, out List<BaseTypeEntry> interfaces, out string baseClassSuffix, out List<string> baseClassTypeArguments, out List<string> interfaceTexts)
	{
        baseClass = "";
        interfaces = null;
        baseClassSuffix = "";
        baseClassTypeArguments = null;
        interfaceTexts = null;
        string name, typeParameters, baseList, constraints;
        SplitTypeHeader(line, out name, out typeParameters, out baseList, out constraints);
        // With no base list every out list stays null, so callers must test before use.
        if (baseList.Length > 0)
        {
            interfaces = new List<BaseTypeEntry>();
            interfaceTexts = new List<string>();
            string[] splitforindex = StringFunctions.SplitOutsideNesting(baseList, ',');
            bool checkedFirstBase = false;
            foreach (string parameter in splitforindex)
            {
                string trimparameter = parameter.Trim();
                // the first entry of a class base list may be the base class
                if (context == TypeKind.ClassType && !checkedFirstBase)
                {
                    checkedFirstBase = true;
                    string aftersmallerannotations = "";
                    string parameterstrip = trimparameter;
                    // Type arguments are cut off before IsInterface is asked, so 'Base<int>' is
                    // tested as 'Base'.
                    if (OrdinalStringExtensions.EndsWithChar(parameterstrip, '>'))
                    {
                        int leftanglebr = StringFunctions.FindOpeningBracket(parameterstrip, parameterstrip.Length - 1, BracketType.Angle);
                        if (leftanglebr > -1)
                        {
                            aftersmallerannotations = parameterstrip.Substring(leftanglebr);
                            parameterstrip = parameterstrip.Substring(0, leftanglebr);
                        }
                    }

                    // For 'class Repo : Base<int>, IDisposable', if IsInterface rejects 'Base',
                    // baseClass is 'Base', baseClassSuffix '<int>' and baseClassTypeArguments come
                    // from GetGenericParameters, while IDisposable goes to both interface lists.
                    if (!IsInterface(parameterstrip))
                    {
                        string validSmaller = trimparameter;
                        baseClassSuffix = aftersmallerannotations;
                        int indexlangle = validSmaller.IndexOf('<');
                        if (indexlangle > -1)
                        {
                            baseClassTypeArguments = CSharpConverter.GetGenericParameters(validSmaller);
                            baseClass = validSmaller.Substring(0, indexlangle).TrimEnd();
						}
                        else
                        {
                            baseClass = validSmaller;
						}
                        // continue keeps the base class out of the interface lists.
                        continue;
					}
				}
                string right, left;
                // Every later entry, and every entry of a struct or interface header, becomes a
                // BaseTypeEntry built from the two parts SplitGenericType returns, the unqualified
                // name and the qualified name for that type-argument count; interfaceTexts keeps
                // the same entries as written.
                GenericsHelper.SplitGenericType(trimparameter, out right, out left);
                string varname = CodeLineHelper.GetUnqualifiedName(right);
                string typing = SyntaxIdentification.GetQualifiedTypeName(right, GenericsHelper.CountTypeArguments(left));

                var paramval = new BaseTypeEntry(varname, right, typing, left);
                interfaces.Add(paramval);
                interfaceTexts.Add(trimparameter);

            }
        }
    }

    /// <summary>
    /// Splits one parameter declaration. A default keeps its '=' with a leading space: 'int count =
    /// 10' gives defaultValue ' = 10' and name 'count', and an '=' inside parentheses is not a
    /// default. 'void* data' becomes typeName 'Object' with isVoidPointer true and no trailing '*'.
    /// The modifier is the leading text of the type beyond what SimplifyTypeName returns, and 'in'
    /// becomes 'ref' with an InParameter warning.
    /// </summary>
    internal static void ParseParameter(string parameter, out string name, out string typeArguments, out string typeName, out string arraySuffix, out string modifier, out bool isVoidPointer, out string defaultValue, out bool isArgList)
	{
        int indexequals = parameter.IndexOf('=');
        if (indexequals > -1 && !StringFunctions.IsInsideBrackets(parameter, indexequals, BracketType.Round))
        {
            // we still want the assignment - this is for default arguments
            defaultValue = " " + parameter.Substring(indexequals).Trim();
            parameter = parameter.Substring(0, indexequals).TrimEnd();
		}
        else
        {
            defaultValue = "";
		}

        string vbname = IdentifierHelper.GetTrailingQualifiedIdentifier(parameter);

        // '__arglist' fills every out value at once and skips the type parsing.
        if (vbname == "__arglist")
        {
            isArgList = true;
            name = vbname;
            typeName = "__arglist";
            typeArguments = "";
            arraySuffix = "";
            modifier = "";
            isVoidPointer = false;
            return;
        }
        else
        {
            isArgList = false;
        }

        string typed = parameter.Substring(0, parameter.Length - vbname.Length).Trim();
        name = vbname;
        bool indirection;
        if (OrdinalStringExtensions.EndsWithChar(typed, '*'))
        {
            typed = typed.TrimEnd('*', ' ');
            indirection = true;
        }
        else
        {
            indirection = false;
        }
        // Generic arguments are moved out of typed: 'List<string>' gives typeArguments '<string>'
        // and typed 'List', while 'Dictionary<K, V>[]' leaves 'Dictionary[]' so the array part
        // still follows the name.
        int indexleftname = StringFunctions.IndexOfOutsideLiterals(typed, '<', 0, false);
        if (indexleftname > -1)
        {
            int indexrightname = StringFunctions.FindGenericClose(typed, indexleftname);
            typeArguments = typed.Substring(indexleftname, 1 + indexrightname - indexleftname);
            if (indexrightname != typed.Length - 1)
            {
                typed = typed.Substring(0, indexleftname) + typed.Substring(indexrightname + 1);
            }
            else
            {
                typed = typed.Substring(0, indexleftname);
            }
        }
        else
        {
            typeArguments = "";
        }
        if (indirection && typed == CSharpKeywords.Void)
        {
            indirection = false;
            typeName = StringFunctions.CapitalizeFirst(CSharpKeywords.Object);
            arraySuffix = "";
            typed = CSharpKeywords.Object;
            isVoidPointer = true;
            modifier = "";
        }
        else
        {
            string holders = BlockLineHelper.SimplifyTypeName(typed);
            int indexofbracket = holders.IndexOf('[');
            if (indexofbracket > -1)
            {
                arraySuffix = holders.Substring(indexofbracket);
                typeName = holders.Substring(0, indexofbracket).Trim();
            }
            else
            {
                arraySuffix = "";
                typeName = holders;
            }
            isVoidPointer = false;
            modifier = typed.Substring(0, typed.Length - holders.Length).Trim();
            // The CurrentMemberParameters modifier is recorded as InParameter and then handled as _g2139.
            if (modifier == CSharpKeywords.In)
            {
                ConverterWarningsNotes.AddComment(CodeCommentWarning.InParameter);
                modifier = CSharpKeywords.Ref;
            }
        }
        // Pointer parameters other than void* get their '*' back on typeName after simplification.
        if (indirection)
        {
            typeName = typeName + "*";
		}
	}

    /// <summary>
    /// Builds a lookup key for one parameter type. A class type parameter without arguments becomes
    /// 'T' plus its index, so index 0 with suffix '[]' gives 'T0[]'; a generic typeName 'List' with
    /// method type parameter index 1 gives 'List&lt;T1&gt;' plus the suffix. Otherwise the
    /// GetClrTypeName result gets a '`' with no count when type arguments exist, then the suffix.
    /// </summary>
    internal static string GetParameterTypeKey(string typeName, string typeArguments, string suffix, bool isGenericParameter, int typeParameterIndex, int methodTypeParameterIndex)
	{
        if (isGenericParameter)
        {
            if (typeParameterIndex > -1 && typeArguments.Length == 0)
            {
                return "T" + typeParameterIndex.ToString() + suffix;
            }
            if (methodTypeParameterIndex > -1 && typeArguments.Length > 0)
            {
                return typeName + "<T" + methodTypeParameterIndex.ToString() + ">" + suffix;
            }
		}
        string case1 = SyntaxIdentification.GetClrTypeName(typeName);
        if (typeArguments.Length > 0)
        {
            case1 += "`";
		}
        case1 += suffix;
        return case1;
	}

    /// <summary>
    /// The dictionary is indexed by the GetUnqualifiedName result; inside that bucket an entry must
    /// match both the full name given and the type parameter count, or null is returned.
    /// </summary>
    internal static InterfaceShape FindInterfaceShapeExact(string typeName, int typeParameterCount, Dictionary<string, List<InterfaceShape>> types)
    {
        string typename = CodeLineHelper.GetUnqualifiedName(typeName);
        if (types.ContainsKey(typename))
        {
            foreach (InterfaceShape target in types[typename])
            {
                if (target.TypeParameterCount == typeParameterCount && target.FullName == typeName)
                {
                    return target;
                }
            }
        }
        return null;
	}

    /// <summary>
    /// Same bucket lookup, with the choice inside the bucket left to SyntaxIdentification.FindType.
    /// </summary>
    internal static InterfaceShape FindInterfaceShape(string typeName, int typeParameterCount, Dictionary<string, List<InterfaceShape>> types)
    {
        string typename = CodeLineHelper.GetUnqualifiedName(typeName);
        if (types.ContainsKey(typename))
        {
            return SyntaxIdentification.FindType<InterfaceShape>(typeName, typeParameterCount, types[typename]);
        }
        return null;
	}

    /// <summary>
    /// Matches by exact full name or by TypeNamesMatch, without comparing type parameter counts.
    /// </summary>
    internal static bool ContainsInterfaceShape(string typeName, Dictionary<string, List<InterfaceShape>> types)
    {
        string typename = CodeLineHelper.GetUnqualifiedName(typeName);
        if (types.ContainsKey(typename))
        {
            foreach (InterfaceShape target in types[typename])
            {
                if (target.FullName == typeName || SyntaxIdentification.TypeNamesMatch(typeName, target.FullName))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Exact full-name match only; type parameter count is not compared.
    /// </summary>
    internal static bool ContainsInterfaceShapeExact(string typeName, Dictionary<string, List<InterfaceShape>> types)
    {
        string typename = CodeLineHelper.GetUnqualifiedName(typeName);
        if (types.ContainsKey(typename))
        {
            foreach (InterfaceShape target in types[typename])
            {
                if (target.FullName == typeName)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Joins the parts with dots: 'Add', 2, ['Int32', 'String'], 'Void' gives
    /// 'Add.2.Int32.String.Void'. A null list leaves name, count and return type only, and the
    /// count is taken as given rather than from the list.
    /// </summary>
    internal static string BuildMemberKey(string methodName, int parameterCount, List<string> parameterTypes, string returnType)
    {
        string hash = methodName + "." + parameterCount.ToString();
        if (parameterTypes != null)
        {
            for (int i = 0; i < parameterTypes.Count; i++)
            {
                hash = hash + "." + parameterTypes[i];
            }
        }
        hash = hash + "." + returnType;
        return hash;
	}

	#region GoodAndBad
	/// <summary>
	/// Looks up a method key on the type's InterfaceShape, then on each base interface through
	/// program, core and referenced assembly types, and returns the first declaring type found. On
	/// a direct hit resolvedBaseType is empty; on a base hit it is that base's type argument text
	/// with the caller's typeArguments substituted. typeArguments also fills the T0, T1
	/// placeholders of stored keys when the exact key is missing.
	/// </summary>
	internal static bool FindMethodDeclaringType(bool searchProgramTypes, string typeName, string typeArguments, int typeParameterCount, string methodName, int parameterCount, List<string> parameterTypes, string returnType, out string declaringType, out string resolvedBaseType, bool skipSelf, Dictionary<string, List<InterfaceShape>> types)
    {
        InterfaceShape sequence = FindInterfaceShape(typeName, typeParameterCount, types);
        if (sequence == null)
        {
            declaringType = "";
            resolvedBaseType = "";
            return false;
        }
        List<string> rebuilt4renamer = null;
        // Each caller type argument is reduced to its GetClrTypeName form, with '`' added when it
        // has arguments of its own, the same form GetParameterTypeKey gives.
        if (typeArguments.Trim().Length > 0)
        {
            rebuilt4renamer = new List<string>();
            string[] splitter = StringFunctions.SplitOutsideNesting(typeArguments, ',');
            foreach (string param in splitter)
            {
                string trimmedArgument = param.Trim();
                string small, near, aft;
                CodeLineHelper.SplitAngleTypeParameters(trimmedArgument, out small, out near, out aft);
                rebuilt4renamer.Add(SyntaxIdentification.GetClrTypeName(small) + (((near.Length > 0) ? "`" : "")));
			}
		}
        string checktypename = BuildMemberKey(methodName, parameterCount, parameterTypes, returnType);
		Dictionary<string, InterfaceMemberSignature> methods = sequence.MemberSignatures;
		string properResidenceKey = "";
		if (methods.ContainsKey(checktypename))
		{
			properResidenceKey = checktypename;
        }
        else if (rebuilt4renamer != null && rebuilt4renamer.Count > 0)
        {
            // Fallback: for each member with the same name and parameter count, placeholders 'T0',
            // 'T1' and so on in its key are replaced by the matching caller arguments and the
            // result compared. If the stored key is 'Add.1.T0.Void' and the argument's form is
            // 'Int32', the candidate 'Add.1.Int32.Void' matches a lookup built from parameter type
            // 'Int32'. An argument whose form is exactly 'T' is not substituted.
            foreach (string key in methods.Keys)
            {
                if (methods[key].ParameterCount == parameterCount && methods[key].MemberName == methodName)
                {
                    string candidate = key;
                    for (int index = 0; index < rebuilt4renamer.Count; index++)
                    {
                        if (rebuilt4renamer[index] != "T")
                        {
                            // name mangling for generic names inside parentheses
                            StringFunctions.ReplaceOutsideLiterals(ref candidate, "T" + index.ToString(), rebuilt4renamer[index], true, false, true);
						}
					}
					if (checktypename == candidate)
					{
						properResidenceKey = key;
						break;
					}
				}
			}
		}

		if (properResidenceKey.Length > 0 && methods.ContainsKey(properResidenceKey))
		{
			declaringType = sequence.FullName;
			resolvedBaseType = "";
			return true;
		}

		// Base interfaces are tried in order and the first success ends the search; skipSelf
		// passes over a base with the same name and type argument count as the searched type.
		foreach (BaseInterfaceReference value in sequence.BaseInterfaces)
        {
            if (skipSelf && (typeName == value.Name && typeParameterCount == value.TypeArgumentCount))
            {
                continue;
            }

            // Type arguments handed to the base: its own '<...>' contents are replaced by the
            // caller's arguments, base text starting with 'T' is replaced whole, a base without
            // type arguments takes the caller's text, and with no caller arguments the base text
            // is used as it is.
            string guaranteed_metatypes;
            if (value.TypeArguments.Length > 0)
            {
                guaranteed_metatypes = value.TypeArguments;
				if (typeArguments.Length > 0)
                {
                    int indexofleftofangle = guaranteed_metatypes.IndexOf('<');
                    if (indexofleftofangle > -1)
                    {
                        int indexofrightofangle = StringFunctions.FindGenericClose(guaranteed_metatypes, indexofleftofangle);
                        if (indexofrightofangle > -1)
                        {
                            StringFunctions.ReplaceRange(ref guaranteed_metatypes, indexofleftofangle + 1, indexofrightofangle - indexofleftofangle - 1, typeArguments);
                        }
                    }
                    else if (OrdinalStringExtensions.StartsWithChar(guaranteed_metatypes, 'T'))
                    {
                        guaranteed_metatypes = typeArguments;
					}
				}
            }
            else
            {
                guaranteed_metatypes = typeArguments;
			}
            // Program types are searched only when searchProgramTypes is set, with '`' appended to
            // generic base names; the resolvedBaseType set by the callee is then overwritten with
            // the base's own argument text after the same substitution.
            if (searchProgramTypes && SourceDeclarationRegistry.FindInterfaceMethod(value.Name + (value.TypeArgumentCount > 0 ? "`" : ""), guaranteed_metatypes, methodName, parameterCount, parameterTypes, returnType, out declaringType, out resolvedBaseType, true))
            {
                resolvedBaseType = value.TypeArguments;
                if (typeArguments.Length > 0 && resolvedBaseType.Length > 0)
                {
                    int indexofleftofangle = resolvedBaseType.IndexOf('<');
                    if (indexofleftofangle > -1)
                    {
                        int indexofrightofangle = StringFunctions.FindGenericClose(resolvedBaseType, indexofleftofangle);
                        if (indexofrightofangle > -1)
                        {
                            StringFunctions.ReplaceRange(ref resolvedBaseType, indexofleftofangle + 1, indexofrightofangle - indexofleftofangle - 1, typeArguments);
                        }
                    }
                    else if (OrdinalStringExtensions.StartsWithChar(resolvedBaseType, 'T'))
                    {
                        resolvedBaseType = typeArguments;
					}
				}
                return true;
            }
            else if (AssemblyTypeHelper.CoreAssemblyTypes.FindMethodDeclaringType(value.Name, guaranteed_metatypes, value.TypeArgumentCount, methodName, parameterCount, parameterTypes, returnType, out declaringType, out resolvedBaseType, true) || AssemblyTypeHelper.ReferencedAssemblyTypes.FindMethodDeclaringType(value.Name, guaranteed_metatypes, value.TypeArgumentCount, methodName, parameterCount, parameterTypes, returnType, out declaringType, out resolvedBaseType, true))
            {
                resolvedBaseType = value.TypeArguments;
                if (typeArguments.Length > 0 && resolvedBaseType.Length > 0)
                {
                    int indexofleftofangle = resolvedBaseType.IndexOf('<');
                    if (indexofleftofangle > -1)
                    {
                        int indexofrightofangle = StringFunctions.FindGenericClose(resolvedBaseType, indexofleftofangle);
                        if (indexofrightofangle > -1)
                        {
                            StringFunctions.ReplaceRange(ref resolvedBaseType, indexofleftofangle + 1, indexofrightofangle - indexofleftofangle - 1, typeArguments);
                        }
                    }
                    else if (OrdinalStringExtensions.StartsWithChar(resolvedBaseType, 'T'))
                    {
                        resolvedBaseType = typeArguments;
					}
				}
                return true;
            }
        }
        declaringType = "";
        resolvedBaseType = "";
        return false;
    }


    /// <summary>
    /// Same search as FindMethodDeclaringType for a member by name only, looking in the type's member set and then in
    /// its base types.
    /// </summary>
    internal static bool FindEventDeclaringType(bool searchProgramTypes, string typeName, string memberName, int typeParameterCount, out string declaringType, bool skipSelf, Dictionary<string, List<InterfaceShape>> types)
    {
        InterfaceShape sequence = FindInterfaceShape(typeName, typeParameterCount, types);
        if (sequence == null)
        {
            declaringType = "";
            return false;
        }
        // An event name listed on the shape itself wins before any base is looked at.
        if (sequence.EventNames.Contains(memberName))
        {
            declaringType = sequence.FullName;
            return true;
        }
        foreach (BaseInterfaceReference value in sequence.BaseInterfaces)
        {
            if (skipSelf && (typeName == value.Name && typeParameterCount == value.TypeArgumentCount))
            {
                continue;
            }
            // For each base in order, program types come first when allowed, then core and
            // referenced assembly types.
            if (searchProgramTypes && SourceDeclarationRegistry.FindInterfaceMember(value.Name + (typeParameterCount > 0 ? "`" : ""), memberName, out declaringType, true))
            {
                return true;
            }
            if (AssemblyTypeHelper.CoreAssemblyTypes.FindEventDeclaringType(value.Name, memberName, typeParameterCount, out declaringType, true) || AssemblyTypeHelper.ReferencedAssemblyTypes.FindEventDeclaringType(value.Name, memberName, typeParameterCount, out declaringType, true))
            {
                return true;
            }
        }
        declaringType = "";
        return false;
    }
    #endregion

    /// <summary>
    /// indexAwait must point at the 'await' text. The word is an operator when an identifier start
    /// follows, as in 'await Task.Delay(10)', or a '(' whose contents start with 'new ', as in
    /// 'await (new Loader()).RunAsync()'; 'await (x)' and a line ending at 'await' return false.
    /// </summary>
    internal static bool IsAwaitExpression(string line, int indexAwait)
    {
        int afterAwait = indexAwait + "await".Length;
        if (afterAwait < line.Length)
        {
            char next = StringFunctions.NextNonWhitespaceChar(line, afterAwait);
            if (next == '(')
            {
                int indexLeftParen = line.IndexOf('(', afterAwait);
                if (indexLeftParen + 1 < line.Length && OrdinalStringExtensions.StartsWithOrdinal(line.Substring(indexLeftParen + 1).TrimStart(), "new "))
                {
                    return true;
                }
            }
            else if (IdentifierHelper.IsIdentifierStartChar(next))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Gives the trimmed text from after startIndex up to the CurrentMemberParameters keyword; when that keyword is
    /// missing, endIndex is -1 and Substring throws.
    /// </summary>
    internal static string GetTextUpToInKeyword(string line, int startIndex, out int endIndex)
    {
        // For 'foreach (var item in items)' with startIndex on '(', the result is 'var item' and
        // endIndex is the position of 'in'.
        endIndex = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.In, startIndex, false, true, false);
        int start = startIndex + 1;
        return line.Substring(start, endIndex - start).Trim();
    }

    /// <summary>
    /// Any unqualified 'unsafe' adds the CSharpUnsafeCode warning and returns true, whether it
    /// marks a block, a member or a type.
    /// </summary>
    internal static bool ReportUnsafeCode(string line)
    {
        if (StringFunctions.IndexOfUnqualified(line, "unsafe", 0, false, true, false) > -1)
        {
            ConverterWarningsNotes.AddComment(CodeCommentWarning.CSharpUnsafeCode);
            return true;
        }
        return false;
    }

    /// <summary>
    /// For 'public event EventHandler&lt;string&gt; Changed;' the name is 'Changed' and the type is
    /// the text between 'event' and the last occurrence of that name, 'EventHandler&lt;string&gt;'.
    /// An empty name or no event keyword leaves eventType empty.
    /// </summary>
    internal static void ParseEventDeclaration(string line, out string eventName, out string eventType)
    {
        eventName = GetVariableName(line);
        eventType = "";
        if (eventName.Length > 0)
        {
            int indexEventKeyword = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.Event, 0, false, true, false);
            if (indexEventKeyword > -1)
            {
                int indexName = OrdinalStringExtensions.LastIndexOfOrdinal(line, eventName);
                int afterEventKeyword = indexEventKeyword + CSharpKeywords.Event.Length;
                eventType = line.Substring(afterEventKeyword, indexName - afterEventKeyword).Trim();
            }
        }
    }

    /// <summary>
    /// Source declarations are asked first, then a name found by
    /// cs2cpp_ClassesStructsInterfaces.ClassEntryExists returns false, then referenced and core
    /// assembly types are asked. Last is the naming rule: 'IDisposable' passes, while 'IO' is too
    /// short and 'IPAddress' fails because its third letter is upper case.
    /// </summary>
    internal static bool IsInterface(string typeName)
    {
        if (SourceDeclarationRegistry.IsInterface(typeName))
        {
            return true;
        }
        if (cs2cpp_ClassesStructsInterfaces.ClassEntryExists(typeName))
        {
            return false;
        }
        if (AssemblyTypeHelper.ReferencedAssemblyTypes.IsInterface(typeName))
        {
            return true;
        }
        if (AssemblyTypeHelper.CoreAssemblyTypes.IsInterface(typeName))
        {
            return true;
        }
        // naming convention for interfaces: "I" followed by an upper case letter
        string simpleName = CodeLineHelper.GetUnqualifiedName(typeName);
        if (simpleName.Length > 2 && OrdinalStringExtensions.StartsWithChar(simpleName, 'I') && char.IsUpper(simpleName[1]) && !char.IsUpper(simpleName[2]))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Turns a deconstruction into a C++ structured binding where it can, keeping indentation:
    /// '(var a, var b) = GetPair();' becomes 'auto [a, b] = GetPair();' and 'var (a, b) = t;'
    /// becomes 'auto [a, b] = t;'. Mixed declarations such as '(int a, var b) = p;' and plain
    /// assignments such as '(a, b) = (b, a);' only add a warning and return true with converted
    /// empty. A '=&gt;' after the parens is a lambda and returns false.
    /// </summary>
    internal static bool ConvertDeconstruction(string line, out string converted)
    {
        converted = "";
        if (OrdinalStringExtensions.StartsWithChar(line.TrimStart(), '('))
        {
            int indexLeftParen = line.IndexOf('(');
            int indexRightParen = StringFunctions.FindClosingBracket(line, indexLeftParen, BracketType.Round);
            if (indexRightParen > -1 && indexRightParen + 1 < line.Length && StringFunctions.NextNonWhitespaceChar(line, indexRightParen + 1) == '=' && !OrdinalStringExtensions.StartsWithOrdinal(line.Substring(indexRightParen + 1).TrimStart(), "=>"))
            {
                string contents = StringFunctions.GetBracketContents(line, indexLeftParen, indexRightParen).Trim();
                if (contents.Length > 0)
                {
                    string[] elements = StringFunctions.SplitOutsideNesting(contents, ',');
                    // Only the first element decides between declaration and assignment: a space
                    // in it means a typed element such as 'var a'.
                    if (elements[0].Trim().Contains(" "))
                    {
                        string names = "";
                        bool allVar = true;
                        foreach (string element in elements)
                        {
                            if (OrdinalStringExtensions.StartsWithOrdinal(element.Trim(), "var "))
                            {
                                if (names.Length > 0)
                                {
                                    names += ", ";
                                }
                                names += IdentifierHelper.GetTrailingQualifiedIdentifier(element.Trim());
                            }
                            else
                            {
                                allVar = false;
                                break;
                            }
                        }
                        if (allVar)
                        {
                            int indexEquals = line.IndexOf('=', indexRightParen + 1);
                            string assignment = line.Substring(indexEquals);
                            converted = StringFunctions.GetLeadingWhitespace(line) + "auto [" + names + "] " + assignment;
                        }
                        else
                        {
                            ConverterWarningsNotes.AddComment(CodeCommentWarning.DeconstructionDeclarations);
                        }
                    }
                    else
                    {
                        ConverterWarningsNotes.AddComment(CodeCommentWarning.DeconstructionAssignments);
                    }
                    return true;
                }
            }
        }
        else if (OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(), "var") && StringFunctions.NextNonWhitespaceChar(line.TrimStart(), "var".Length) == '(')
        {
            // In the 'var (...)' form the paren contents go into the binding as written, with no
            // check of each element.
            int indexLeftParen = line.IndexOf('(');
            int indexRightParen = StringFunctions.FindClosingBracket(line, indexLeftParen, BracketType.Round);
            if (indexRightParen > -1 && indexRightParen + 1 < line.Length && StringFunctions.NextNonWhitespaceChar(line, indexRightParen + 1) == '=' && !OrdinalStringExtensions.StartsWithOrdinal(line.Substring(indexRightParen + 1).TrimStart(), "=>"))
            {
                int indexEquals = line.IndexOf('=', indexRightParen + 1);
                string assignment = line.Substring(indexEquals);
                converted = StringFunctions.GetLeadingWhitespace(line) + "auto [" + StringFunctions.GetBracketContents(line, indexLeftParen, indexRightParen).Trim() + "] " + assignment;
                return true;
            }
        }
        return false;
    }
    #endregion
}
