/*
 * Classifies single lines of C# source text by string matching and pulls names, type parameters,
 * base lists and parameter counts out of declaration lines. IsStatementCode walks a block line by
 * line and leans on HasAccessModifier, IsControlStatement and GetLineType; GetLineType runs a
 * fixed sequence of header predicates in which the first match wins. SplitTypeHeader feeds
 * ParseBaseList, and TryFindMember and TryFindName use FindFile and BuildMemberKey over a
 * dictionary of per-file type records, falling back to each record's base-type entries. Several
 * Report and Convert methods pass an enum value naming the construct to one shared static call
 * rather than returning it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Holds no fields of its own, but a few methods read static settings on other classes (a language
/// mode, a lambda flag), so the same line can give different results when those settings change.
/// </summary>
static class DeclarationParser
{
	/// <summary>
	/// IsEventSubscription and IsEventUnsubscription compare the text after the += or -= operator
	/// against this marker and treat a match as an anonymous delegate, so that text must already
	/// carry the marker in place of the delegate body.
	/// </summary>
	internal const string AnonymousMethodMarker = "AnonymousMethod";
	/// <summary>
	/// Returns false as soon as any line looks like a declaration (an attribute, an access
	/// modifier, a type or member header, or a matching directive) and true otherwise. Lines of one
	/// character or less, comment lines and '#' lines that do not begin with directivePrefix are
	/// skipped.
	/// </summary>
	internal static bool IsStatementCode(string code, string directivePrefix)
	{
		List<string> lines = new List<string>();
		// The lines go into a list so that the index i can be passed along with the whole list
		// when deciding the nesting level for GetLineType.
		lines.AddRange(_g1318._g1327(code));

		for (int i = 0;i < lines.Count;i++)
		{
			string line = lines[i].TrimEnd('\r').Trim();

			if (line.Length > 1)
			{
				if (line[0] == '#')
				{
					if (_g1308._g1312(line, directivePrefix))
					{
						return false;
					}
				}
				else
				{
					if (line[0] == '[')
					{
						return false;
					}
					else
					{
						if (!_g1308._g1312(line, "//"))
						{
							// This test runs before the control-statement test, so a line such as
							// "public void F() { if (x) }" returns false even though it also
							// contains a control keyword.
							if (HasAccessModifier(line))
							{
								return false;
							}

							// A control statement ends the scan with true at once, so any lines
							// after it are never examined.
							if (IsControlStatement(line))
							{
								return true;
							}

							string rightOfComment;
							_g1512._g1534(ref line, out rightOfComment);

							// The class name is empty, so IsMethodHeader falls back to its rules
							// for lines that have no class context.
							Copyright_LorriVik_g415 lineType = GetLineType(line, _g508._g516(line, lines, i), "");

							// A file-level declaration still counts as statement code unless it
							// contains one of three modifier words: two taken from keyword
							// constants and the literal "volatile". Any of the three marks the
							// line as a field.
							if (lineType == Copyright_LorriVik_g415.FileLevelDeclaration)
							{
								//file level fields
								if (_g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975._g2036, 0) > -1)
								{
									return false;
								}
								if (_g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975.Copyright_LorriVik_g2030) > -1)
								{
									return false;
								}
								if (_g1318.Copyright_LorriVik_g1355(line, "volatile") > -1)
								{
									return false;
								}
							}
							else if (lineType != Copyright_LorriVik_g415.Other)
							{
								return false;
							}
						}
					}
				}
			}
		}

		// Reached only when no line triggered an early return.
		return true;
	}

	/// <summary>
	/// The order of the checks matters because the first match wins. At declaration level, for
	/// example, a line that satisfies both the event test and IsMethodHeader is returned as an
	/// explicit event header. isDeclarationLevel selects one of two separate sequences of checks,
	/// and className is used only by IsMethodHeader.
	/// </summary>
	internal static Copyright_LorriVik_g415 GetLineType(string line, bool isDeclarationLevel, string className)
	{
		// The ref rewrite changes only this method's copy of the parameter, so the caller's string
		// stays as it was.
		_g843.Copyright_LorriVik_g855(ref line);

		if (isDeclarationLevel)
		{
			if (IsClassHeader(line))
			{
				return Copyright_LorriVik_g415.ClassHeader;
			}
			if (IsStructHeader(line))
			{
				return Copyright_LorriVik_g415.StructureHeader;
			}
			if (IsInterfaceHeader(line))
			{
				return Copyright_LorriVik_g415.InterfaceHeader;
			}
			if (IsEventDeclaration(line))
			{
				return Copyright_LorriVik_g415.ExplicitEventHeader;
			}
			if (IsEnumHeader(line))
			{
				return Copyright_LorriVik_g415.EnumHeader;
			}
			if (_g1308._g1312(line.TrimStart(), Copyright_LorriVik_g1975._g2016 + " "))
			{
				return Copyright_LorriVik_g415.NamespaceStatement;
			}
			// This runs after every type and namespace test because IsMethodHeader returns true
			// for most lines that contain a space.
			if (IsMethodHeader(line, className))
			{
				return Copyright_LorriVik_g415.MethodHeader;
			}
			// When no header test matched, a line that passes this check is treated as a member
			// declaration instead of falling through to Other.
			if (_g1308._g1313(line, "=>")) //expression bodied member
			{
				return Copyright_LorriVik_g415.FileLevelDeclaration;
			}
		}
		else
		{
			if (IsEventDeclaration(line))
			{
				return Copyright_LorriVik_g415.EventDeclaration;
			}
			if (IsAbstractMethodHeader(line))
			{
				return Copyright_LorriVik_g415.AbstractMethodHeader;
			}
			if (IsPartialMethodDefinition(line))
			{
				return Copyright_LorriVik_g415.PartialMethodDefinition;
			}
			if (IsAutoProperty(line))
			{
				return Copyright_LorriVik_g415.ShortHandProperty;
			}
			if (IsApiDeclaration(line))
			{
				return Copyright_LorriVik_g415.APIDeclaration;
			}
			if (IsDelegateDeclaration(line))
			{
				return Copyright_LorriVik_g415.DelegateDeclaration;
			}
			if (_g1308._g1312(line.TrimStart(), "using "))
			{
				return Copyright_LorriVik_g415.UsingStatement;
			}
			// When the helper's result for the trimmed text left of the first '=' equals that
			// whole text, the line is read as an assignment statement and classified Other.
			int assignmentOpPos = _g1318._g1354(line, '=', 0);
			if (assignmentOpPos > -1 && Copyright_LorriVik_g885._g891(line.Substring(0, assignmentOpPos).Trim()) == line.Substring(0, assignmentOpPos).Trim())
			{
				return Copyright_LorriVik_g415.Other;
			}
			int argsOpPos = _g1318._g1354(line, '(', 0);
			// With no '(' on the line, the same comparison runs on the whole line minus trailing
			// ';' and spaces. A match gives Other, and anything else is taken as a declaration.
			if (argsOpPos == -1)
			{
				string previousWord = Copyright_LorriVik_g885._g891(line.TrimEnd(';', ' '));
				if (previousWord == line.Trim().TrimEnd(';', ' '))
				{
					return Copyright_LorriVik_g415.Other;
				}
				else
				{
					return Copyright_LorriVik_g415.FileLevelDeclaration;
				}
			}
			else if (assignmentOpPos > -1 && assignmentOpPos < argsOpPos)
			{
				return Copyright_LorriVik_g415.FileLevelDeclaration;
			}
		}

		return Copyright_LorriVik_g415.Other;
	}

	/// <summary>
	/// Only these four header kinds count. Explicit event headers, namespace statements and method
	/// headers all return false.
	/// </summary>
	internal static bool IsTypeHeader(Copyright_LorriVik_g415 lineType)
	{
		switch (lineType)
		{
			case Copyright_LorriVik_g415.ClassHeader:
			case Copyright_LorriVik_g415.StructureHeader:
			case Copyright_LorriVik_g415.InterfaceHeader:
			case Copyright_LorriVik_g415.EnumHeader:
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// A match is rejected when the character the helper reports just before it is ':', which stops
	/// a keyword used after a colon from counting as a header. The pos == 0 test short-circuits, so
	/// the helper is never asked for index -1.
	/// </summary>
	internal static bool IsClassHeader(string line)
	{
		int pos = _g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975._g1984);
		if (pos > -1)
		{
			if (pos == 0 || _g1318.Copyright_LorriVik_g1370(line, pos - 1) != ':')
				return true;
		}
		return false;
	}

	internal static bool IsStructHeader(string line)
	{
		int pos = _g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975._g2037);
		if (pos > -1)
		{
			if (pos == 0 || _g1318.Copyright_LorriVik_g1370(line, pos - 1) != ':')
				return true;
		}
		return false;
	}

	internal static bool IsInterfaceHeader(string line)
	{
		if (_g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975._g2011) > -1)
			return true;
		return false;
	}

	internal static bool IsEnumHeader(string line)
	{
		if (_g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975._g1994) > -1)
			return true;
		return false;
	}

	/// <summary>
	/// Any position the search reports counts; where the keyword sits on the line is not checked.
	/// </summary>
	internal static bool IsEventDeclaration(string line)
	{
		if (_g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975.Copyright_LorriVik_g1995) > -1)
			return true;
		return false;
	}

	internal static bool IsDelegateDeclaration(string line)
	{
		if (_g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975._g1989) > -1)
			return true;
		return false;
	}

	/// <summary>
	/// Requires the first keyword constant. The line then qualifies only if IsClassHeader's keyword
	/// is absent or preceded by ':', so a line that would be a class header is not taken as an
	/// abstract member. When that keyword is absent the || short-circuits before the character
	/// helper is called.
	/// </summary>
	private static bool IsAbstractMethodHeader(string line)
	{
		if (_g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975._g1976) > -1)
		{
			int openParenPos = _g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975._g1984);
			if (openParenPos == -1 || _g1318.Copyright_LorriVik_g1370(line, openParenPos - 1) == ':')
				return true;
		}
		return false;
	}

	/// <summary>
	/// True when the keyword is present and the keyword IsClassHeader looks for is absent.
	/// </summary>
	private static bool IsPartialMethodDefinition(string line)
	{
		if (_g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975.Copyright_LorriVik_g2025) > -1)
		{
			if (_g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975._g1984) == -1)
				return true;
		}
		return false;
	}

	/// <summary>
	/// True when a '(' appears strictly after the position of the keyword constant, so the keyword
	/// alone without an argument list does not qualify.
	/// </summary>
	private static bool IsApiDeclaration(string line)
	{
		int operatorPos = _g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975._g1997);
		if (operatorPos > -1)
		{
			int operandOpenParenPos = _g1318._g1354(line, '(', operatorPos);
			if (operandOpenParenPos > operatorPos)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Classifies by the text before the first '('. A line with no '(' returns true unless the
	/// trimmed line is a single word, so "int count;" returns true and callers must rule out other
	/// kinds first, as GetLineType does through its ordering. Unbalanced parentheses return false.
	/// </summary>
	internal static bool IsMethodHeader(string line, string className)
	{
		int openParenPos = _g1318._g1354(line, '(');

		if (openParenPos > -1)
		{
			int closeParenPos = _g102._g107(line, openParenPos, _g101.Round);
			if (closeParenPos == -1)
				return false;

			string methodName = line.Substring(0, openParenPos).Trim();

			// With no space before '(' the prefix is a single word: a constructor, a destructor or
			// a bare call. Without a class name, a leading '~' returns true and a control keyword
			// such as "if" in "if (x)" returns false.
			if (_g1308._g1316(methodName, ' ') == -1)
			{
				if (className.Length > 0)
				{
					if (methodName == className)
						return true;

					if (methodName == "~" + className || methodName == "~ " + className)
						return true;
				}
				else
				{
					if (_g1308.Copyright_LorriVik_g1310(methodName, '~'))
						return true;
					if (IsControlStatement(line))
						return false;
				}
				return true;
			}
			else
			{
				if (methodName == Copyright_LorriVik_g1975._g1993)
					return false;

				// A '=' before the parenthesis marks an assignment or lambda unless the prefix
				// also holds the keyword IsOperator looks for, so an operator declaration that
				// contains '=' still returns true.
				if (_g1308._g1316(methodName, '=') > -1 && _g1308._g1314(methodName, Copyright_LorriVik_g1975._g2021) == -1) //lambda expression
					return false;

				return true;
			}
		}
		else if (_g1308._g1316(line.Trim(), ' ') == -1)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// True when a '{' follows the matching ')' with no constraint keyword before that brace. For
	/// "void F() { }" the ')' is at 7 and the '{' at 9, so the result is true. A ':' right after
	/// ')' marks a chained constructor and returns false.
	/// </summary>
	internal static bool IsMethodWithInlineBody(string line)
	{
		int parenPos = _g1308._g1316(line, '(');

		if (parenPos > -1)
		{
			int closeParenPos = _g102._g107(line, parenPos, _g101.Round);

			// The bound check guarantees there is text after ')' before the character helper reads
			// position closeParenPos + 1.
			if (closeParenPos > -1 && closeParenPos + 1 < line.Length)
			{
				if (_g1318._g1368(line, closeParenPos + 1) == ':') // constructor declaration (chained constructor)
				{
					return false;
				}

				int openBracePos = _g1308._g1316(line, '{', closeParenPos + 1);
				if (openBracePos > -1)
				{
					int declEndPos = _g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975.Copyright_LorriVik_g2050, closeParenPos + 1);

					// A where clause that starts after the next '{' does not stop the line
					// counting as having an inline body.
					if (declEndPos == -1 || declEndPos > openBracePos)
						return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// The keyword is looked for only in the text before the first '(', so the same keyword inside
	/// the parameter list does not make the method ref-returning.
	/// </summary>
	internal static bool IsRefReturnMethod(string line)
	{
		int openParenPos = _g1308._g1316(line, '(');
		if (openParenPos > -1)
		{
			string modifiers = line.Substring(0, openParenPos);

			if (_g1318.Copyright_LorriVik_g1355(modifiers, Copyright_LorriVik_g1975._g2031) > -1)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Handles two forms, each of which is reported. A line that begins with the keyword and a
	/// space has both removed, and the rest is appended to the helper's result for the line.
	/// Otherwise the first "= keyword " is replaced by "= ", so "x = kw y" becomes "x = y" when kw
	/// stands for the keyword.
	/// </summary>
	internal static void ConvertRefReturn(ref string line)
	{
		if (_g1308._g1312(line.TrimStart(), Copyright_LorriVik_g1975._g2031 + " ")) //ref return statement
		{
			line = _g1318.Copyright_LorriVik_g1325(line) + line.TrimStart().Substring((Copyright_LorriVik_g1975._g2031 + " ").Length);
			_g998._g1019(_g997.RefReturnLocalOrMethodCall);
		}
		else
		{
			int refAssignmentOperatorPos = _g1318._g1354(line, "= " + Copyright_LorriVik_g1975._g2031 + " ");

			if (refAssignmentOperatorPos > -1)
			{
				_g1318._g1346(ref line, refAssignmentOperatorPos, ("= " + Copyright_LorriVik_g1975._g2031 + " ").Length, "= ");
				_g998._g1019(_g997.RefReturnLocalOrMethodCall);
			}
		}
	}

	/// <summary>
	/// Reports only when non-blank text comes before the keyword, so a statement that starts with
	/// it is not reported but the same keyword used inside an expression is.
	/// </summary>
	internal static void ReportThrowExpression(string line)
	{
		int throwKeywordPos = _g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975.Copyright_LorriVik_g2040);
		if (throwKeywordPos > -1 && line.Substring(0, throwKeywordPos).Trim().Length > 0)
		{
			_g998._g1019(_g997.ThrowExpression);
		}
	}

	/// <summary>
	/// The keyword must be followed directly by '[', so a space between them does not match.
	/// </summary>
	internal static bool IsIndexer(string line)
	{
		bool result = _g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975._g2039 + "[") > -1;

		return result;
	}

	/// <summary>
	/// True when the keyword constant appears nowhere the search covers, including the parameter
	/// list.
	/// </summary>
	internal static bool IsNotVoid(string line)
	{
		bool result = _g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975._g2049) == -1;

		return result;
	}

	/// <summary>
	/// Lines that contain IsAbstractMethodHeader's keyword never count, and a ';' is required. The
	/// helper's compacted form of the line must then end with an accessor keyword followed by ";}",
	/// or contain that pattern followed by '=' when the property has an initializer.
	/// </summary>
	private static bool IsAutoProperty(string line)
	{
		if (_g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975._g1976) == -1)
		{
			if (_g1308._g1316(line, ';') > -1)
			{
				string trimmed = _g1308._g1309(line);

				if (_g1308._g1313(trimmed, Copyright_LorriVik_g1975.Copyright_LorriVik_g2005 + ";}")
						|| _g1308._g1313(trimmed, Copyright_LorriVik_g1975.Copyright_LorriVik_g2035 + ";}"))
				{
					return true;
				}
				else if (_g1308._g1314(trimmed, Copyright_LorriVik_g1975.Copyright_LorriVik_g2005 + ";}=") > -1
								|| _g1308._g1314(trimmed, Copyright_LorriVik_g1975.Copyright_LorriVik_g2035 + ";}=") > -1)
				{
					return true;
				}
			}
		}

		return false;
	}

	internal static bool IsOperator(string line)
	{
		bool result = _g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975._g2021) > -1;

		return result;
	}

	/// <summary>
	/// The two-word combination is tested before either of its words alone, so a line containing
	/// both returns the combination rather than the first single word. A line with none of the
	/// constants returns "".
	/// </summary>
	internal static string GetAccessModifier(string line)
	{
		if (_g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975._g2029) > -1)
			return Copyright_LorriVik_g1975._g2029;
		if (_g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975._g2028 + " " + Copyright_LorriVik_g1975._g2012) > -1)
			return Copyright_LorriVik_g1975._g2028 + " " + Copyright_LorriVik_g1975._g2012;
		if (_g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975._g2028) > -1)
			return Copyright_LorriVik_g1975._g2028;
		if (_g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975._g2012) > -1)
			return Copyright_LorriVik_g1975._g2012;
		if (_g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975._g2026) > -1)
			return Copyright_LorriVik_g1975._g2026;
		return "";
	}

	/// <summary>
	/// An empty result and the last single constant in GetAccessModifier's order are treated alike.
	/// Every other modifier gives false.
	/// </summary>
	internal static bool IsPrivateOrUnspecified(string line)
	{
		string member = GetAccessModifier(line);
		if (member.Length == 0)
			return true;
		if (member == Copyright_LorriVik_g1975._g2026)
			return true;
		return false;
	}

	/// <summary>
	/// Scans the ':' characters from left to right and stops at the first one whose preceding word
	/// has no '.' and whose word before that is not the constraint keyword. This skips colons
	/// inside constraint clauses such as "kw T : new()". When no colon qualifies, the search ends
	/// at -1 and -1 is returned.
	/// </summary>
	internal static int FindBaseListColon(string line)
	{
		int pos = -1;

		while ((pos = _g1318._g1354(line, ':', pos + 1)) > -1)
		{
			string preceding = Copyright_LorriVik_g885._g891(line.Substring(0, pos));

			if (_g1308._g1316(preceding, '.') == -1)
			{
				if (Copyright_LorriVik_g885.Copyright_LorriVik_g890(line.Substring(0, pos - preceding.Length - 1)) != Copyright_LorriVik_g1975.Copyright_LorriVik_g2050)
					break;
			}
		}

		return pos;
	}

	internal static string GetVariableName(string line) //gets variable name in variable declaration
	{
		// Only the first '=' counts, so an initializer that contains more '=' characters does not
		// change the name.
		int pos = _g1318._g1354(line, '=', 0);
		if (pos > -1)
		{
			return Copyright_LorriVik_g885.Copyright_LorriVik_g890(line.Substring(0, pos)); //int v = 5;
		}
		line = line.TrimEnd(new char[] {';'});
		return Copyright_LorriVik_g885.Copyright_LorriVik_g890(line); //int v;
	}

	/// <summary>
	/// With the keyword found at index p and k characters long, the name starts at p + k + 1, just
	/// past the keyword and its single space. The helper then takes the name from the rest of the
	/// line.
	/// </summary>
	internal static string GetClassName(string line) //gets class name from class declaration
	{
		if (_g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975._g1984 + " ") > -1) //class MyClass
		{
			int pos = _g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975._g1984 + " ") + Copyright_LorriVik_g1975._g1984.Length + 1;
			return Copyright_LorriVik_g885._g893(line.Substring(pos));
		}
		return "";
	}
	internal static string GetStructName(string line) //gets struct name from struct declaration
	{
		if (_g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975._g2037 + " ") > -1) //struct MyStruct
		{
			int pos = _g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975._g2037 + " ") + Copyright_LorriVik_g1975._g2037.Length + 1;
			return Copyright_LorriVik_g885._g893(line.Substring(pos));
		}
		return "";
	}
	internal static string GetInterfaceName(string line) //gets interface name from interface declaration
	{
		if (_g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975._g2011 + " ") > -1) //interface IMyInterface
		{
			int pos = _g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975._g2011 + " ") + Copyright_LorriVik_g1975._g2011.Length + 1;
			return Copyright_LorriVik_g885._g893(line.Substring(pos));
		}
		return "";
	}

	/// <summary>
	/// typeParamListClosed is set true exactly when the character helper reports '&lt;' directly
	/// after the name.
	/// </summary>
	internal static string GetInterfaceName(string line, out bool typeParamListClosed) //gets interface name from interface declaration
	{
		if (_g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975._g2011 + " ") > -1) //interface IMyInterface
		{
			int pos = _g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975._g2011 + " ") + Copyright_LorriVik_g1975._g2011.Length + 1;

			string name = Copyright_LorriVik_g885._g893(line.Substring(pos));

			if (_g1318._g1368(line, pos + name.Length) == '<') //interface IMyInterface<T>
			{
				typeParamListClosed = true;
			}
			else
			{
				typeParamListClosed = false;
			}

			return name;
		}

		typeParamListClosed = false;
		return "";
	}
	/// <summary>
	/// Also appends each trimmed type parameter found between the angle brackets to typeParamNames.
	/// The caller must pass a non-null list, and the list is added to, never cleared.
	/// </summary>
	internal static string GetInterfaceName(string line, out bool typeParamListClosed, List<string> typeParamNames) //gets interface name from interface declaration
	{
		if (_g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975._g2011 + " ") > -1) //interface IMyInterface
		{
			int pos = _g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975._g2011 + " ") + Copyright_LorriVik_g1975._g2011.Length + 1;

			string name = Copyright_LorriVik_g885._g893(line.Substring(pos));

			if (_g1318._g1368(line, pos + name.Length) == '<') //interface IMyInterface<T>
			{
				typeParamListClosed = true;

				int openAngle = _g1308._g1316(line, '<', pos + name.Length);
				string tParams = _g102._g103(line, openAngle, _g101.Angle).Trim();
				if (tParams.Length > 0)
				{
					string[] names = _g1318._g1352(tParams, ',');
					for (int i = 0;i < names.Length;i++)
					{
						typeParamNames.Add(names[i].Trim());
					}
				}
			}
			else
			{
				typeParamListClosed = false;
			}

			return name;
		}

		typeParamListClosed = false;
		return "";
	}

	internal static string GetDeclaredName(string line)
	{
		// Only the text before the first ':' is used, so a base list never affects the name.
		int pos = _g1318._g1354(line, ':');

		if (pos > -1)
		{
			//interface IMyInterface : IMyOtherInterface
			return Copyright_LorriVik_g885.Copyright_LorriVik_g890(line.Substring(0, pos));
		}

		return Copyright_LorriVik_g885.Copyright_LorriVik_g890(line);
	}

	/// <summary>
	/// Starts from the last ')' on the line and finds its matching '(' by searching backwards. When
	/// a '&gt;' sits just before that '(', the method's own "&lt;...&gt;" is skipped as well, so in
	/// "List&lt;int&gt; Get&lt;T&gt;(T x)" the helper sees "List&lt;int&gt; Get".
	/// </summary>
	internal static string GetReturnType(string line) //gets return type from method declaration
	{
		int closeParenPos = _g1308._g1317(line, ')');

		if (closeParenPos == -1)
			return "";

		int openParenPos = _g102._g108(line, closeParenPos, _g101.Round);

		if (_g1318.Copyright_LorriVik_g1370(line, openParenPos - 1) == '>') //generic type parameters
		{
			int closeAngle = _g1308._g1317(line, '>', openParenPos - 1);

			int openAngle = _g102._g108(line, closeAngle, _g101.Angle);

			return Copyright_LorriVik_g885._g891(line.Substring(0, openAngle));
		}
		else
		{
			return Copyright_LorriVik_g885._g891(line.Substring(0, openParenPos));
		}
	}

	/// <summary>
	/// Returns the method's type parameter list including its brackets, such as "&lt;T&gt;", or ""
	/// when there is no ')' or no '&gt;' right before the matching '('.
	/// </summary>
	internal static string GetTypeParameters(string line) //gets type parameters from method declaration
	{
		int closeParenPos = _g1308._g1317(line, ')');

		if (closeParenPos == -1)
			return "";

		int openParenPos = _g102._g108(line, closeParenPos, _g101.Round);

		if (_g1318.Copyright_LorriVik_g1370(line, openParenPos - 1) == '>') //generic type parameters
		{
			int closeAngle = _g1308._g1317(line, '>', openParenPos - 1);

			int openAngle = _g102._g108(line, closeAngle, _g101.Angle);

			string tParams = line.Substring(openAngle, 1 + closeAngle - openAngle);
			return tParams;
		}

		return "";
	}

	/// <summary>
	/// Tests the same four constants as GetAccessModifier but returns only whether any of them is
	/// present.
	/// </summary>
	internal static bool HasAccessModifier(string line)
	{
		return _g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975._g2029) > -1 || _g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975._g2028) > -1
		  || _g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975._g2012) > -1 || _g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975._g2026) > -1;
	}

	/// <summary>
	/// Text before the first '(' that equals one of the listed keywords gives true, so both "else
	/// if (x)" and "if(x)" match. After that, an accessor keyword counts only when it is not
	/// followed directly by ';', and checked, unchecked and unsafe count only as the whole trimmed
	/// line.
	/// </summary>
	internal static bool IsControlStatement(string line)
	{
		int argsPos = _g1308._g1316(line, '(');
		if (argsPos > -1)
		{
			string preceding = line.Substring(0, argsPos).Trim();
			switch (preceding)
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

		// A trimmed line shorter than two characters can match none of the keyword tests that
		// follow.
		if (trimmed.Length < 2)
			return false;

		if (_g1318.Copyright_LorriVik_g1330(trimmed, Copyright_LorriVik_g1975.Copyright_LorriVik_g2005, false))
		{
			return !_g1318.Copyright_LorriVik_g1330(trimmed, Copyright_LorriVik_g1975.Copyright_LorriVik_g2005 + ";", false);
		}
		if (_g1318.Copyright_LorriVik_g1330(trimmed, Copyright_LorriVik_g1975.Copyright_LorriVik_g2035, false))
		{
			return !_g1318.Copyright_LorriVik_g1330(trimmed, Copyright_LorriVik_g1975.Copyright_LorriVik_g2035 + ";", false);
		}

		if (_g1318.Copyright_LorriVik_g1330(trimmed, Copyright_LorriVik_g1975.Copyright_LorriVik_g1990, false) || _g1318.Copyright_LorriVik_g1330(trimmed, Copyright_LorriVik_g1975._g1992, false) || _g1318.Copyright_LorriVik_g1330(trimmed, Copyright_LorriVik_g1975._g2042, false) || _g1318.Copyright_LorriVik_g1330(trimmed, Copyright_LorriVik_g1975._g1983, false) || _g1318.Copyright_LorriVik_g1330(trimmed, Copyright_LorriVik_g1975._g1999, false) || trimmed == "checked" || trimmed == "unchecked" || trimmed == "unsafe" || _g1318.Copyright_LorriVik_g1330(trimmed, Copyright_LorriVik_g1975._g1977, false) || _g1318.Copyright_LorriVik_g1330(trimmed, Copyright_LorriVik_g1975._g2032, false))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Tries four spacing variants of the operator followed by a keyword constant. If one is found,
	/// an unbalanced argument list gives true. Otherwise the arguments decide: a single argument on
	/// the source side, an identifier or argument list accepted by the helpers, or arguments that
	/// pass the check against the last word of the event expression.
	/// </summary>
	internal static bool IsEventSubscription(string line, bool isSourceSide)
	{
		if (_g1318._g1354(line, "+=") == -1)
			return false;

		//full qualification
		int pos = _g1318._g1354(line, "+= " + Copyright_LorriVik_g1975.Copyright_LorriVik_g2055);
		if (pos == -1)
			pos = _g1318._g1354(line, "+=" + Copyright_LorriVik_g1975.Copyright_LorriVik_g2055);
		if (pos == -1)
			pos = _g1318._g1354(line, "+= (" + Copyright_LorriVik_g1975.Copyright_LorriVik_g2055);
		if (pos == -1)
			pos = _g1318._g1354(line, "+=(" + Copyright_LorriVik_g1975.Copyright_LorriVik_g2055);
		if (pos > -1)
		{
			int delegatePos = _g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975.Copyright_LorriVik_g2055, pos);

			int argsPos = _g1308._g1316(line, '(', delegatePos);
			if (argsPos > -1)
			{
				int closeParenPos = _g102._g107(line, argsPos, _g101.Round);
				if (closeParenPos == -1)
					return true;

				string args = _g102._g103(line, argsPos, closeParenPos).Trim();
				if (args.Length > 0)
				{
					// On the source side, exactly one comma-separated argument is enough, and the
					// remaining tests are skipped.
					if (isSourceSide && _g1318._g1352(args, ',').Length == 1)
						return true;

					int identifierPos = delegatePos + Copyright_LorriVik_g1975._g2017.Length;
					string identifier = Copyright_LorriVik_g885._g894(line.Substring(identifierPos));
					string typeParams = "";
					int identifierStartPos = _g1308._g1314(line, identifier, identifierPos);
					int pos2 = identifierStartPos + identifier.Length;
					if (_g1318._g1368(line, pos2) == '<') //generic method
					{
						int openAngle = _g1308._g1316(line, '<', pos2);
						int closeAngle = _g102._g119(line, openAngle);
						if (closeAngle > -1)
							typeParams = line.Substring(openAngle, 1 + closeAngle - openAngle);
					}

					// typeParams stays "" unless a balanced "<...>" follows the identifier, so the
					// lookup helper receives the generic form only when it is complete.
					if (_g1824._g68(identifier, _g843._g853(typeParams)) || _g1308._g1313(identifier, "EventHandler"))
						return true;
					if (_g2157._g1498(args))
						return true;

					string eventName = line.Substring(0, pos).Trim();
					string expectedDelegateName = Copyright_LorriVik_g885.Copyright_LorriVik_g890(eventName);

					if (_g1308._g1313(args, expectedDelegateName))
						return true;
				}
			}
		}
		else
		{
			pos = _g1318._g1354(line, "+=");
			if (pos > -1 && pos + 2 < line.Length)
			{
				// the first '=' on the line must belong to the '+=' operator
				if (_g1308._g1316(line, '=') < pos + 1)
				{
					return false;
				}

				// Everything after "+=" is trimmed and tested. On the source side a helper check
				// alone can accept it, and text that begins with AnonymousMethodMarker is accepted
				// on either side.
				string possibleIdentifier = line.Substring(pos + 2).Trim();
				if (isSourceSide && Copyright_LorriVik_g885._g889(possibleIdentifier))
					return true;
				if (_g1308._g1312(possibleIdentifier, AnonymousMethodMarker)) //anonymous delegate
					return true;

				string id = Copyright_LorriVik_g885._g894(possibleIdentifier);
				if (id.Length > 0)
				{
					// The first identifier must make up the whole right-hand side once trailing
					// ';', spaces and ')' are removed, and it must pass one helper and fail the
					// other.
					if (id == possibleIdentifier.TrimEnd(';', ' ',')') && _g2157._g1498(id) && !_g2157._g1499(id))
					{
						return true;
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Works like IsEventSubscription for "-=", without the source-side shortcuts and without the
	/// early true for an unbalanced argument list.
	/// </summary>
	internal static bool IsEventUnsubscription(string line)
	{
		if (_g1318._g1354(line, "-=") == -1)
			return false;

		//full qualification
		int pos = _g1318._g1354(line, "-= " + Copyright_LorriVik_g1975.Copyright_LorriVik_g2055);
		if (pos == -1)
			pos = _g1318._g1354(line, "-=" + Copyright_LorriVik_g1975.Copyright_LorriVik_g2055);
		if (pos == -1)
			pos = _g1318._g1354(line, "-= (" + Copyright_LorriVik_g1975.Copyright_LorriVik_g2055);
		if (pos == -1)
			pos = _g1318._g1354(line, "-=(" + Copyright_LorriVik_g1975.Copyright_LorriVik_g2055);
		if (pos > -1)
		{
			int delegatePos = _g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975.Copyright_LorriVik_g2055, pos);

			int argsPos = _g1308._g1316(line, '(', delegatePos);
			if (argsPos > -1)
			{
				string args = _g102._g103(line, argsPos, _g101.Round).Trim();
				if (args.Length > 0)
				{
					int identifierPos = delegatePos + Copyright_LorriVik_g1975._g2017.Length;
					string identifier = Copyright_LorriVik_g885._g894(line.Substring(identifierPos));
					string typeParams = "";
					int identifierStartPos = _g1308._g1314(line, identifier, identifierPos);
					int pos2 = identifierStartPos + identifier.Length;
					if (_g1318._g1368(line, pos2) == '<') //generic method
					{
						int openAngle = _g1308._g1316(line, '<', pos2);
						int closeAngle = _g102._g119(line, openAngle);
						if (closeAngle > -1)
							typeParams = line.Substring(openAngle, 1 + closeAngle - openAngle);
					}

					if (_g1824._g68(identifier, _g843._g853(typeParams)) || _g1308._g1313(identifier, "EventHandler"))
						return true;
					if (_g2157._g1498(args))
						return true;

					string eventName = line.Substring(0, pos).Trim();
					string expectedDelegateName = Copyright_LorriVik_g885.Copyright_LorriVik_g890(eventName);

					if (_g1308._g1313(args, expectedDelegateName))
						return true;
				}
			}
		}
		else
		{
			pos = _g1318._g1354(line, "-=");
			if (pos > -1 && pos + 2 < line.Length)
			{
				// the first '=' on the line must belong to the '-=' operator
				if (_g1308._g1316(line, '=') < pos + 1)
				{
					return false;
				}

				string possibleIdentifier = line.Substring(pos + 2).Trim();
				if (_g1308._g1312(possibleIdentifier, AnonymousMethodMarker)) //anonymous delegate
					return true;

				string id = Copyright_LorriVik_g885._g894(possibleIdentifier);
				if (id.Length > 0)
				{
					if (id == possibleIdentifier.TrimEnd(';', ' ',')') && _g2157._g1498(id) && !_g2157._g1499(id))
					{
						return true;
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Returns the first open paren that is not inside braces, skipping "(Of " type parameter lists.
	/// -1 is returned when there is no open paren on the line.
	/// </summary>
	internal static int FindArgumentsOpenParen(string line)
	{
		// For an auto property, the line is cut at its first '=' so that parentheses in the
		// initializer are never returned. When the global language setting selects the alternate
		// mode, a "(Of " list is jumped to its closing parenthesis, and an unclosed list ends the
		// loop with -1.
		if (IsAutoProperty(line))
		{
			int equalsPos = _g1308._g1316(line, '=');
			if (equalsPos > -1)
			{
				line = line.Substring(0, equalsPos).TrimEnd(new char[0]);
			}
		}
		int openParenPos = -1;
		while ((openParenPos = _g1318._g1354(line, '(', openParenPos + 1)) > -1)
		{
			if (_g1824._g1828 == _g1823.Copyright_LorriVik_g1845 && _g1318._g1354(line, "(Of ", openParenPos) == openParenPos) //type parameter list
			{
				int pos = _g102._g107(line, openParenPos, _g101.Round);
				openParenPos = pos;
				if (pos == -1)
					break;
			}
			else if (!_g102.Copyright_LorriVik_g110(line, openParenPos, _g101.Curly))
			{
				break;
			}
		}

		return openParenPos;
	}

	/// <summary>
	/// Returns the trimmed text between the argument parentheses, or "" when there is no such '('
	/// or it has no matching ')'.
	/// </summary>
	internal static string GetArgumentList(string line)
	{
		int openParenPos = FindArgumentsOpenParen(line);

		if (openParenPos > -1)
		{
			int closeParenPos = _g102._g107(line, openParenPos, _g101.Round);

			if (closeParenPos > -1)
			{
				return _g102._g103(line, openParenPos, closeParenPos).Trim();
			}
		}

		return "";
	}

	/// <summary>
	/// Both counts start at 0. An indexer reads the text inside the square brackets after "this",
	/// and anything else reads the first round parentheses. "__arglist" counts as one required
	/// parameter.
	/// </summary>
	internal static void CountParameters(string line, bool isThisAccessor, out int numParams, out int numRequiredParams)
	{
		numParams = 0;
		numRequiredParams = 0;

		string args = "";

		if (isThisAccessor)
		{
			int thisPos = _g1308._g1314(line, "this[");
			if (thisPos > -1)
			{
				int openBracketPos = thisPos + "this".Length;

				if (openBracketPos > -1)
				{
					args = _g102._g103(line, openBracketPos, _g101.Square).Trim();
				}
			}
		}
		else
		{
			int openParenPos = _g1308._g1316(line, '(');

			if (openParenPos > -1)
			{
				args = _g102._g103(line, openParenPos, _g101.Round).Trim();
			}
		}

		if (args.Length > 0)
		{
			if (args == "__arglist")
			{
				numParams = 1;
				numRequiredParams = 1;
				return;
			}

			if (_g1318.Copyright_LorriVik_g1340(args, ","))
			{
				string[] _params = _g1318._g1352(args, ',');
				numParams = _params.Length;
				for (int i = 0;i < _params.Length;i++)
				{
					// A parameter that begins with an attribute is passed to the helper first, so
					// an '=' inside the attribute is not taken as a default value. For "int a, int
					// b = 2" this gives numParams 2 and numRequiredParams 1.
					if (_g1308.Copyright_LorriVik_g1310(_params[i].TrimStart(), '['))
					{
						_g508._g514(ref _params[i]);
					}

					if (_g1308._g1316(_params[i], '=') == -1)
					{
						numRequiredParams++;
					}
				}
			}
		}
	}

	/// <summary>
	/// Each flag mirrors the result of the helper's search for one accessor keyword constant,
	/// starting on the line after lineNum. The matching line number comes back through the helper's
	/// out argument.
	/// </summary>
	internal static void FindAccessorLines(List<string> lines, int lineNum, out bool boundInAfterLine, out bool boundInBeforeLine, out int beforeBindingLineNum, out int afterBindingLineNum)
	{
		if (_g508._g521(lines, Copyright_LorriVik_g1975.Copyright_LorriVik_g2005, lineNum + 1, false, false, out beforeBindingLineNum))
		{
			boundInAfterLine = true;
		}
		else
		{
			boundInAfterLine = false;
		}

		if (_g508._g521(lines, Copyright_LorriVik_g1975.Copyright_LorriVik_g2035, lineNum + 1, false, false, out afterBindingLineNum))
		{
			boundInBeforeLine = true;
		}
		else
		{
			boundInBeforeLine = false;
		}
	}

	/// <summary>
	/// Any "=&gt;" on the line reports one of two notices, chosen by a static flag, and returns
	/// true. Lines without it report nothing.
	/// </summary>
	internal static bool ReportLambda(string line)
	{
		if (_g1318._g1354(line, "=>", 0) > -1)
		{
			if (_g313._g322)
			{
				_g998._g1019(_g997.LambdaExpressionsNotConvertedIfLocalsReferenced);
			}
			else
			{
				_g998._g1019(_g997.LambdaExpressionsCouldNotBeConverted);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns "" when the keyword IsNotVoid looks for is present, for a destructor, or when the
	/// name is directly followed by '('. Otherwise it returns the name with its generic or indexer
	/// brackets included, for example "Item&lt;T&gt;" or "this[int i]".
	/// </summary>
	internal static string GetPropertyName(string line)
	{
		if (_g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975._g2049) > -1)
		{
			return "";
		}

		bool noAccessModifier = true;
		string accessorCloseParen = Copyright_LorriVik_g1975._g2017;
		string[] possibleModifiers = new string[] {Copyright_LorriVik_g1975._g2029, Copyright_LorriVik_g1975._g2026, Copyright_LorriVik_g1975._g2012, 
		  Copyright_LorriVik_g1975._g2028, Copyright_LorriVik_g1975._g2036, Copyright_LorriVik_g1975._g2048,
Copyright_LorriVik_g1975._g2023, Copyright_LorriVik_g1975._g1976, Copyright_LorriVik_g1975._g2034, accessorCloseParen};

		int pos = _g1318.Copyright_LorriVik_g1325(line).Length;

		// Each pass tries every modifier at the current position, and each match of length n moves
		// pos forward by n + 1, which assumes exactly one space after it. The loop ends after a
		// pass that matches nothing.
		while (noAccessModifier)
		{
			bool wasModifier = false;
			for (int i = 0;i < possibleModifiers.Length;i++)
			{
				if (_g1308._g1312(line.Substring(pos), possibleModifiers[i]))
				{
					pos += possibleModifiers[i].Length + 1;
					wasModifier = true;
				}
			}

			if (!wasModifier)
			{
				noAccessModifier = false;
			}
		}

		if (_g1318._g1368(line, pos) == '~')
		{
			return "";
		}

		string identifier = Copyright_LorriVik_g885._g894(line.Substring(pos));
		int posStart = _g1308._g1314(line, identifier, pos);
		pos = posStart + identifier.Length;

		if (_g1318._g1368(line, pos) == '<') //generic method or property
		{
			int openAngle = _g1308._g1316(line, '<', posStart);
			int closeAngle = _g102._g119(line, openAngle);
			if (closeAngle > -1)
			{
				pos = closeAngle + 1;
			}
			else
			{
				// An unclosed '<' returns just the identifier.
				return line.Substring(posStart, pos - posStart).Trim();
			}
		}
		if (_g1824._g1828 == _g1823.Copyright_LorriVik_g1845 && _g1308._g1312(line.Substring(pos).TrimStart(new char[0]), "(Of ")) //type parameter list
		{
			int openParenPos = _g1308._g1314(line, "(Of ", pos);
			int closeParenPos = _g102._g107(line, openParenPos, _g101.Round);
			if (closeParenPos > -1)
			{
				pos = closeParenPos + 1;
			}
			else
			{
				return line.Substring(posStart, pos - posStart).Trim();
			}
		}
		else if (_g1318._g1368(line, pos) == '(') //method
		{
			return "";
		}

		if (_g1308.Copyright_LorriVik_g1310(line.Substring(pos).TrimStart(new char[0]), '[')) //indexer
		{
			int openBracketPos = _g1308._g1316(line, '[', pos);
			int closeBracketPos = _g102._g118(line, openBracketPos, _g101.Square);
			if (closeBracketPos > -1)
			{
				pos = closeBracketPos + 1;
			}
			else
			{
				return line.Substring(posStart, pos - posStart).Trim();
			}
		}

		string result = line.Substring(posStart, pos - posStart).Trim();
		return result;
	}

	/// <summary>
	/// When the compacted line lacks the first accessor keyword followed by ';', only
	/// hasAutoProperty is set. Otherwise hasGetAccessor is set when the second accessor keyword
	/// followed by ';' is missing.
	/// </summary>
	internal static void GetAccessorInfo(string line, out bool hasGetAccessor, out bool hasAutoProperty)
	{
		hasGetAccessor = false;
		hasAutoProperty = false;

		string simplified = _g1308._g1309(line);
		if (!simplified.Contains(Copyright_LorriVik_g1975.Copyright_LorriVik_g2005 + ";"))
		{
			hasAutoProperty = true;
			return;
		}

		if (!simplified.Contains(Copyright_LorriVik_g1975.Copyright_LorriVik_g2035 + ";"))
		{
			hasGetAccessor = true;
		}
	}

	/// <summary>
	/// The trimmed line must begin with the keyword. A trimmed line shorter than the keyword makes
	/// Substring throw ArgumentOutOfRangeException.
	/// </summary>
	internal static string GetNamespaceName(string line)
	{
		return line.Trim().Substring(Copyright_LorriVik_g1975._g2016.Length).Trim();
	}

	internal static string GetMemberName(string line, bool isThisAccessor)
	{
		bool hasGenericIndexer;
		// Same result as the three-argument overload, with the generic flag discarded.
		return GetMemberName(line, out hasGenericIndexer, isThisAccessor);
	}
	/// <summary>
	/// A '(' that comes before any '{' marks a method, and the name comes from the text before it.
	/// A line that ends in '}' has a body: ']' before the body gives the indexer keyword, and
	/// anything else gives the word before the body. Auto properties and lines that end in ']' are
	/// handled next.
	/// </summary>
	internal static string GetMemberName(string line, out bool hasGenericIndexer, bool isThisAccessor)
	{
		_g843.Copyright_LorriVik_g855(ref line);

		int openParen = _g1308._g1316(line, '(');
		int openCurly = _g1308._g1316(line, '{');

		if (openParen > -1)
		{
			if (openCurly == -1 || openParen < openCurly)
			{
				string methodName = Copyright_LorriVik_g885.Copyright_LorriVik_g890(line.Substring(0, openParen));
				string fullName = Copyright_LorriVik_g885._g891(line.Substring(0, openParen));
				// The flag is true whenever the two helpers give different results for the same
				// prefix.
				hasGenericIndexer = methodName != fullName;
				return methodName;
			}
		}

		if (_g1308._g1311(line, '}'))
		{
			// The backward match starts at the final '}', so the body's opening brace is found
			// even when the body contains nested braces.
			int openBrace = _g102._g108(line, line.Length - 1, _g101.Curly);

			hasGenericIndexer = false;
			if (_g1308._g1311(line.Substring(0, openBrace).TrimEnd(), ']')) //indexer with body: MyType this[int i] {get{}}
			{
				return Copyright_LorriVik_g1975._g2039;
			}

			return Copyright_LorriVik_g885.Copyright_LorriVik_g890(line.Substring(0, openBrace));
		}
		else if (IsAutoProperty(line))
		{
			hasGenericIndexer = false;
			int openCurlyPos = _g1308._g1316(line, '{');
			int closePos = _g102._g107(line, openCurlyPos, _g101.Curly);
			if (closePos > -1)
			{
				line = line.Substring(0, openCurlyPos).TrimEnd(' ');
			}
			return Copyright_LorriVik_g885.Copyright_LorriVik_g890(line);
		}

		if (_g1308._g1311(line, ']')) //indexer
		{
			// The flag is set only when the indexer is written with a qualifier before ".this[".
			hasGenericIndexer = _g1318._g1354(line, ".this[", 0, true) > -1;
			return Copyright_LorriVik_g1975._g2039;
		}

		string methName = Copyright_LorriVik_g885.Copyright_LorriVik_g890(line);
		string _fullName = Copyright_LorriVik_g885._g891(line);

		hasGenericIndexer = methName != _fullName;
		return methName;
	}

	/// <summary>
	/// Stack.ToArray lists the items in pop order, top first, so the innermost enclosing loop is
	/// returned. A null or empty stack, or one with no loop block, gives null.
	/// </summary>
	internal static _g1864 FindEnclosingLoop(Stack<_g1864> blocks)
	{
		if (blocks != null && blocks.Count > 0)
		{
			_g1864[] stack = blocks.ToArray();

			for (int i = 0;i < stack.Length;i++)
			{
				switch (stack[i].Copyright_LorriVik_g1865)
				{
					case _g1848.WhileBlock:
					case _g1848.DoWhileBlock:
					case _g1848.ForBlock:
					case _g1848.ForEachBlock:
						return stack[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Like FindEnclosingLoop, but a switch block also qualifies, because break can leave either
	/// kind.
	/// </summary>
	internal static _g1864 FindEnclosingBreakableBlock(Stack<_g1864> blocks)
	{
		if (blocks != null && blocks.Count > 0)
		{
			_g1864[] stack = blocks.ToArray();

			for (int i = 0;i < stack.Length;i++)
			{
				switch (stack[i].Copyright_LorriVik_g1865)
				{
					case _g1848.WhileBlock:
					case _g1848.DoWhileBlock:
					case _g1848.ForBlock:
					case _g1848.ForEachBlock:
					case _g1848.SwitchBlock:
						return stack[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Splits a type header into its name, type parameter list, base list (returned in
	/// typeParamsUsage) and constraint clause. For "Foo&lt;T&gt;: Bar, IBaz" the colon follows
	/// '&gt;', so typeParams becomes "&lt;T&gt;", name "Foo" and typeParamsUsage "Bar, IBaz". When
	/// a part is absent, name keeps the whole header and the other outputs stay "".
	/// </summary>
	internal static void SplitTypeHeader(string header, out string name, out string typeParams, out string typeParamsUsage, out string genericConstraints)
	{
		name = header;
		typeParams = "";
		typeParamsUsage = "";
		genericConstraints = "";

		int pos = FindBaseListColon(header);
		if (pos > -1)
		{
			// The constraint keyword is searched for only after the colon, so the base list ends
			// where the constraints begin.
			int where = _g1318.Copyright_LorriVik_g1355(header, Copyright_LorriVik_g1975.Copyright_LorriVik_g2050, pos);
			if (where > -1)
			{
				typeParamsUsage = header.Substring(pos + 1, (where - pos) - 1).Trim();
				genericConstraints = header.Substring(where).Trim();
			}
			else
			{
				typeParamsUsage = header.Substring(pos + 1).Trim();
			}

			if (_g1318.Copyright_LorriVik_g1370(header, pos - 1) == '>') //generic type parameters
			{
				int closeAngle = _g1308._g1317(header, '>', pos);

				int openAngle = _g102._g108(header, closeAngle, _g101.Angle);

				if (openAngle > -1)
				{
					typeParams = header.Substring(openAngle, 1 + closeAngle - openAngle);
					name = header.Substring(0, openAngle).TrimEnd(new char[0]);
				}
			}
			else
			{
				name = header.Substring(0, pos).TrimEnd(new char[0]);
			}
		}
		else
		{
			// Without a base colon, any text after the closing '>' is taken as the constraint
			// clause.
			int openAngle = _g1308._g1316(header, '<');
			if (openAngle > -1)
			{
				int closeAngle = _g102._g119(header, openAngle);

				if (closeAngle > -1)
				{
					typeParams = header.Substring(openAngle, 1 + closeAngle - openAngle);
					if (closeAngle < header.Length - 1) // text follows the type parameter list
					{
						name = header.Substring(0, openAngle).TrimEnd(new char[0]);
						genericConstraints = header.Substring(closeAngle + 1).Trim();
					}
					else
					{
						name = header.Substring(0, openAngle);
					}
				}
			}
		}
	}

	/// <summary>
	/// All outputs stay "" or null when the header has no base list. Only for the default kind, and
	/// only until the first entry accepted as an interface, an entry that fails IsInterfaceType
	/// becomes the base class; a later one overwrites an earlier one. Every other entry is added to
	/// both interface lists.
	/// </summary>
	internal static void ParseBaseList(string header, _g1442 kind, out string baseClassName, out List<_g1688> interfaces, out string baseClassTypeArgs, out List<string> typeParamNames, out List<string> interfaceNames)
	{
		baseClassName = "";
		interfaces = null;
		baseClassTypeArgs = "";
		typeParamNames = null;
		interfaceNames = null;

		string name, typeParamList, baseList, genericConstraintList;
		SplitTypeHeader(header, out name, out typeParamList, out baseList, out genericConstraintList);

		if (baseList.Length > 0)
		{
			interfaces = new List<_g1688>();
			interfaceNames = new List<string>();
			string[] _params = _g1318._g1352(baseList, ',');
			//only base types listed before the first interface can be the base class
			bool interfaceFound = false;
			foreach (string _param in _params)
			{
				string _full = _param.Trim();
				if (kind == default(_g1442) && !interfaceFound)
				{
					string clss = "";
					string _copy = _full;
					// A trailing "<...>" is split off so that IsInterfaceType sees the bare name,
					// and the split-off part becomes baseClassTypeArgs.
					if (_g1308._g1311(_copy, '>'))
					{
						int locateOpenAngle = _g102._g108(_copy, _copy.Length - 1, _g101.Angle);
						if (locateOpenAngle > -1)
						{
							clss = _copy.Substring(locateOpenAngle);
							_copy = _copy.Substring(0, locateOpenAngle);
						}
					}
					if (!IsInterfaceType(_copy))
					{
						string firstTypeParam = _full;
						baseClassTypeArgs = clss;
						int openAngle = _g1308._g1316(firstTypeParam, '<');
						if (openAngle > -1)
						{
							typeParamNames = _g843._g864(firstTypeParam);
							baseClassName = firstTypeParam.Substring(0, openAngle).TrimEnd();
						}
						else
						{
							baseClassName = firstTypeParam;
						}
						continue;
					}
					interfaceFound = true;
				}
				string con;
				string typeArgs;
				_g843._g857(_full, out con, out typeArgs);

				string identifier = _g1512._g1531(con);
				string fullTypeName = _g1573.Copyright_LorriVik_g1620(con, _g843._g853(typeArgs));

				_g1688 arg = new _g1688(identifier, con, fullTypeName, typeArgs);
				interfaces.Add(arg);
				interfaceNames.Add(_full);
			}
		}
	}

	/// <summary>
	/// An '=' outside parentheses starts the initializer, which keeps a leading space: "int x = 5"
	/// gives " = 5" and leaves "int x" to parse. A trailing '*' is removed before parsing and added
	/// back to typeName at the end. A "&lt;...&gt;" list is moved into templateArgs, and text from
	/// the first '[' becomes arraySuffix.
	/// </summary>
	internal static void ParseVariableDeclaration(string declarationText, out string name, out string templateArgs, out string typeName, out string arraySuffix, out string modifiers, out bool isVoidPointer, out string initializer, out bool isArgList)
	{
		int equalsPos = _g1308._g1316(declarationText, '=');
		if (equalsPos > -1 && !_g102.Copyright_LorriVik_g110(declarationText, equalsPos, _g101.Round))
		{
			initializer = " " + declarationText.Substring(equalsPos).Trim();
			declarationText = declarationText.Substring(0, equalsPos).TrimEnd(new char[0]);
		}
		else
		{
			initializer = "";
		}

		name = Copyright_LorriVik_g885._g891(declarationText);
		if (name == "__arglist")
		{
			isArgList = true;
			typeName = "__arglist";
			templateArgs = "";
			arraySuffix = "";
			modifiers = "";
			isVoidPointer = false;
			return;
		}

		isArgList = false;
		// The declaration part is everything before the name characters returned by the helper.
		string declaration = declarationText.Substring(0, declarationText.Length - name.Length).Trim();

		bool pointerDecl;
		if (_g1308._g1311(declaration, '*')) //case: std::FILE *input;
		{
			declaration = declaration.TrimEnd(new char[] {'*', ' '});
			pointerDecl = true;
		}
		else
		{
			pointerDecl = false;
		}

		int template = _g1318._g1354(declaration, '<');
		if (template > -1)
		{
			int closeTemplate = _g102._g119(declaration, template);
			templateArgs = declaration.Substring(template, 1 + closeTemplate - template);
			if (closeTemplate != declaration.Length - 1) //text follows the template argument list
			{
				declaration = declaration.Substring(0, template) + declaration.Substring(closeTemplate + 1);
			}
			else
			{
				declaration = declaration.Substring(0, template);
			}
		}
		else
		{
			templateArgs = "";
		}

		// A pointer to the type IsNotVoid tests for is replaced by a fixed type name. pointerDecl
		// is cleared, so no '*' is added back at the end.
		if (pointerDecl && declaration == Copyright_LorriVik_g1975._g2049) //void* used as variable type
		{
			pointerDecl = false;
			typeName = _g1318._g1337(Copyright_LorriVik_g1975.Copyright_LorriVik_g2020);
			arraySuffix = "";
			declaration = Copyright_LorriVik_g1975.Copyright_LorriVik_g2020;
			isVoidPointer = true;
			modifiers = "";
		}
		else
		{
			string strippedDeclaration = _g508._g539(declaration);
			int bracket = _g1308._g1316(strippedDeclaration, '[');
			if (bracket > -1)
			{
				arraySuffix = strippedDeclaration.Substring(bracket);
				typeName = strippedDeclaration.Substring(0, bracket).Trim();
			}
			else
			{
				arraySuffix = "";
				typeName = strippedDeclaration;
			}
			isVoidPointer = false;
			// modifiers is the prefix that the helper removed when it produced
			// strippedDeclaration.
			modifiers = declaration.Substring(0, declaration.Length - strippedDeclaration.Length).Trim();
		}

		if (pointerDecl)
		{
			typeName = typeName + "*";
		}
	}

	/// <summary>
	/// For headers, a bare type parameter at index 2 with suffix "[]" gives "T2[]", and "List" with
	/// header parameter index 0 gives "List&lt;T0&gt;". In every other case the helper's form of
	/// the type name is followed by a backtick when typeParams is non-empty, then by the suffix.
	/// </summary>
	internal static string GetTypeKey(string typeName, string typeParams, string suffix, bool forHeader, int typeParamIndex, int headerTypeParamIndex)
	{
		if (forHeader)
		{
			if (typeParamIndex > -1 && typeParams.Length == 0)
			{
				return "T" + typeParamIndex.ToString() + suffix;
			}
			else if (headerTypeParamIndex > -1 && typeParams.Length > 0)
			{
				return typeName + "<T" + headerTypeParamIndex.ToString() + ">" + suffix;
			}
		}

		string result = _g1573.Copyright_LorriVik_g1610(typeName);
		if (typeParams.Length > 0)
		{
			result += "`";
		}
		result += suffix;
		return result;
	}

	/// <summary>
	/// Records are grouped under a key the helper derives from the type name. Only a record whose
	/// name and arity both match exactly is returned, and null otherwise.
	/// </summary>
	internal static _g2127 FindFileExact(string typeName, int arity, Dictionary<string, List<_g2127>> files)
	{
		string filename = _g1512._g1531(typeName);
		if (files.ContainsKey(filename))
		{
			foreach (_g2127 bu in files[filename])
			{
				if (bu._g1404 == arity && bu._g1403 == typeName)
					return bu;
			}
		}
		return null;
	}
	/// <summary>
	/// Unlike FindFileExact, the choice within the group is left to the helper, which is given the
	/// name and arity.
	/// </summary>
	internal static _g2127 FindFile(string typeName, int arity, Dictionary<string, List<_g2127>> files)
	{
		string filename = _g1512._g1531(typeName);
		if (files.ContainsKey(filename))
		{
			return _g1573._g1621<_g2127>(typeName, arity, files[filename]);
		}
		return null;
	}

	internal static bool ContainsMatchingType(string typeName, Dictionary<string, List<_g2127>> files)
	{
		string filename = _g1512._g1531(typeName);
		if (files.ContainsKey(filename))
		{
			foreach (_g2127 bu in files[filename])
			{
				if (bu._g1403 == typeName || _g1573._g1623(typeName, bu._g1403))
					return true;
			}
		}
		return false;
	}

	internal static bool ContainsType(string typeName, Dictionary<string, List<_g2127>> files)
	{
		string filename = _g1512._g1531(typeName);
		if (files.ContainsKey(filename))
		{
			foreach (_g2127 bu in files[filename])
			{
				if (bu._g1403 == typeName)
					return true;
			}
		}
		return false;
	}


	/// <summary>
	/// Joins the parts with dots. "Add", 2, ["int", "string"], "" gives "Add.2.int.string.", and a
	/// null type list gives "Add.2." followed by the suffix.
	/// </summary>
	internal static string BuildMemberKey(string memberName, int paramCount, List<string> paramTypes, string suffix)
	{
		string key = memberName + "." + paramCount.ToString();

		if (paramTypes != null)
		{
			for (int i = 0;i < paramTypes.Count;i++)
			{
				key += "." + paramTypes[i];
			}
		}
		key += "." + suffix;
		return key;
	}

	/// <summary>
	/// Tries the exact key first. Next it tries a generic key whose placeholders T0, T1 and so on
	/// become the caller's type arguments. Last it walks the base-type records, trying the source
	/// finder (when searchSource is set) and then the two other finders. A false result leaves both
	/// outs as "".
	/// </summary>
	internal static bool TryFindMember(bool searchSource, string typeName, string typeArgs, int arity, string memberName, int paramCount, List<string> paramTypes, string suffix, out string foundTypeName, out string baseTypeArgs, bool skipSelf, Dictionary<string, List<_g2127>> files)
	{
		_g2127 file = FindFile(typeName, arity, files);
		if (file == null)
		{
			foundTypeName = "";
			baseTypeArgs = "";
			return false;
		}

		List<string> names = null;
		if (typeArgs.Trim().Length > 0)
		{
			names = new List<string>();

			string[] _params = _g1318._g1352(typeArgs, ',');

			foreach (string _param in _params)
			{
				string p = _param.Trim();

				string identifier, constraint, specialization;
				_g1512._g1519(p, out identifier, out constraint, out specialization);

				// Each name gets a trailing backtick when the helper reports a constraint,
				// matching the form GetTypeKey produces for generic types.
				names.Add(_g1573.Copyright_LorriVik_g1610(identifier) + (constraint.Length > 0 ? "`" : ""));
			}
		}

		string full = BuildMemberKey(memberName, paramCount, paramTypes, suffix);

		Dictionary<string, _g2121> workTable = file.Copyright_LorriVik_g2130;
		string key = "";
		if (workTable.ContainsKey(full))
			key = full;
		else if (names != null && names.Count > 0)
		{
			//matching generic
			foreach (string mem in workTable.Keys)
			{
				if (workTable[mem]._g614 == paramCount && workTable[mem]._g2122 == memberName)
				{
					string processedMem = mem;
					for (int i = 0;i < names.Count;i++)
					{
						// Placeholder Ti is replaced by the i-th name unless that name is exactly
						// "T".
						if (names[i] != "T")
							_g1318._g1347(ref processedMem, "T" + i.ToString(), names[i], true, false, true);
					}
					if (full == processedMem)
					{
						key = mem;
						break;
					}
				}
			}
		}
		if (key.Length > 0 && workTable.ContainsKey(key))
		{
			foundTypeName = file._g1403;
			baseTypeArgs = "";
			return true;
		}

		//check base types
		foreach (_g2124 info in file._g2128)
		{
			// With skipSelf set, a base entry that has the same name and arity as the type being
			// searched is skipped.
			if (!skipSelf || !(typeName == info.Copyright_LorriVik_g2125 && arity == info._g1404))
			{
				string _p;
				if (info._g2126.Length > 0)
				{
					_p = info._g2126;
					if (typeArgs.Length > 0)
					{
						int pos = _g1308._g1316(_p, '<');
						if (pos > -1)
						{
							int close = _g102._g119(_p, pos);
							if (close > -1)
							{
								// The whole text between the angle brackets is replaced by the
								// caller's typeArgs, so a base entry "Base<T0>" with typeArgs
								// "int" becomes "Base<int>".
								_g1318._g1346(ref _p, pos + 1, close - pos - 1, typeArgs);
							}
						}
						else if (_g1308.Copyright_LorriVik_g1310(_p, 'T'))
						{
							_p = typeArgs;
						}
					}
				}
				else
				{
					_p = typeArgs;
				}
				if (searchSource && _g2157.Copyright_LorriVik_g75(info.Copyright_LorriVik_g2125, _p, info._g1404, memberName, paramCount, paramTypes, suffix, out foundTypeName, out baseTypeArgs, true))
				{
					// The finder's own baseTypeArgs out value is replaced by this base entry's
					// text, substituted in the same way.
					baseTypeArgs = info._g2126;

					if (typeArgs.Length > 0 && baseTypeArgs.Length > 0)
					{
						int pos = _g1308._g1316(baseTypeArgs, '<');
						if (pos > -1)
						{
							int close = _g102._g119(baseTypeArgs, pos);
							if (close > -1)
							{
								_g1318._g1346(ref baseTypeArgs, pos + 1, close - pos - 1, typeArgs);
							}
						}
						else if (_g1308.Copyright_LorriVik_g1310(baseTypeArgs, 'T'))
						{
							baseTypeArgs = typeArgs;
						}
					}

					return true;
				}
				if (_g638._g641.Copyright_LorriVik_g75(info.Copyright_LorriVik_g2125, _p, info._g1404, memberName, paramCount, paramTypes, suffix, out foundTypeName, out baseTypeArgs, true) || _g638.Copyright_LorriVik_g640.Copyright_LorriVik_g75(info.Copyright_LorriVik_g2125, _p, info._g1404, memberName, paramCount, paramTypes, suffix, out foundTypeName, out baseTypeArgs, true))
				{
					baseTypeArgs = info._g2126;

					if (typeArgs.Length > 0 && baseTypeArgs.Length > 0)
					{
						int pos = _g1308._g1316(baseTypeArgs, '<');
						if (pos > -1)
						{
							int close = _g102._g119(baseTypeArgs, pos);
							if (close > -1)
							{
								_g1318._g1346(ref baseTypeArgs, pos + 1, close - pos - 1, typeArgs);
							}
						}
						else if (_g1308.Copyright_LorriVik_g1310(baseTypeArgs, 'T'))
						{
							baseTypeArgs = typeArgs;
						}
					}

					return true;
				}
			}
		}

		foundTypeName = "";
		baseTypeArgs = "";
		return false;
	}

	/// <summary>
	/// Same search shape as TryFindMember, but checks the record's name collection instead of
	/// member keys and passes no type arguments to the base-type finders.
	/// </summary>
	internal static bool TryFindName(bool searchSource, string typeName, string name, int arity, out string foundTypeName, bool skipSelf, Dictionary<string, List<_g2127>> files)
	{
		_g2127 file = FindFile(typeName, arity, files);
		if (file == null)
		{
			foundTypeName = "";
			return false;
		}

		if (file._g2129.Contains(name))
		{
			foundTypeName = file._g1403;
			return true;
		}

		//check base types
		foreach (_g2124 info in file._g2128)
		{
			if (!skipSelf || !(typeName == info.Copyright_LorriVik_g2125 && arity == info._g1404))
			{
				if (searchSource && _g2157._g76(info.Copyright_LorriVik_g2125, name, arity, out foundTypeName, true))
				{
					return true;
				}
				if (_g638._g641._g76(info.Copyright_LorriVik_g2125, name, arity, out foundTypeName, true) || _g638.Copyright_LorriVik_g640._g76(info.Copyright_LorriVik_g2125, name, arity, out foundTypeName, true))
				{
					return true;
				}
			}
		}

		foundTypeName = "";
		return false;
	}

	/// <summary>
	/// awaitPos must point at the start of "await". With awaitPos 4 the character checked is at 9,
	/// and it must be either '(' followed by "new " or a character the helper accepts.
	/// </summary>
	internal static bool IsAwaitExpression(string line, int awaitPos)
	{
		int afterPos = awaitPos + "await".Length;
		if (afterPos < line.Length)
		{
			char ch = _g1318._g1368(line, afterPos);

			if (ch == '(')
			{
				int openParenPos = _g1308._g1316(line, '(', afterPos);
				if (openParenPos + 1 < line.Length && _g1308._g1312(line.Substring(openParenPos + 1).TrimStart(new char[0]), "new "))
					return true;
			}
			else if (Copyright_LorriVik_g885._g886(ch))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Returns the trimmed text from one character past keywordPos up to endPos. The closing
	/// keyword must be found, because -1 gives Substring a negative length and it throws.
	/// </summary>
	internal static string GetBlockExpression(string line, int keywordPos, out int endPos)
	{
		_g1318._g1354(line, Copyright_LorriVik_g1975._g2001 + Copyright_LorriVik_g1975._g1991);

		endPos = _g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975.Copyright_LorriVik_g2010, keywordPos);

		int start = keywordPos + 1;

		return line.Substring(start, endPos - start).Trim();
	}

	/// <summary>
	/// The literal "unsafe" is searched for anywhere on the line. A match is reported once and
	/// returns true.
	/// </summary>
	internal static bool ReportUnsafeCode(string line)
	{
		if (_g1318.Copyright_LorriVik_g1355(line, "unsafe") > -1)
		{
			_g998._g1019(_g997.CSharpUnsafeCode);
			return true;
		}
		return false;
	}

	/// <summary>
	/// The name comes from GetVariableName. The type is the trimmed text between the end of the
	/// event keyword and the position where the helper finds the name, and it stays "" when either
	/// search fails.
	/// </summary>
	internal static void ParseEventDeclaration(string line, out string name, out string typeName)
	{
		name = GetVariableName(line);
		typeName = "";

		if (name.Length > 0)
		{
			int pos = _g1318.Copyright_LorriVik_g1355(line, Copyright_LorriVik_g1975.Copyright_LorriVik_g1995);
			if (pos > -1)
			{
				int pos2 = _g1308.Copyright_LorriVik_g1315(line, name);
				int pos3 = pos + Copyright_LorriVik_g1975.Copyright_LorriVik_g1995.Length;
				typeName = line.Substring(pos3, pos2 - pos3).Trim();
			}
		}
	}
	/// <summary>
	/// The lookups run in order and the first decisive one wins, so an earlier helper can return
	/// false before the later lookups run. The final naming test needs more than two characters, a
	/// leading 'I', an upper-case second letter and a non-upper third: "IList" passes, "IO" is too
	/// short and "IOStream" fails.
	/// </summary>
	internal static bool IsInterfaceType(string typeName)
	{
		if (_g2157._g72(typeName))
		{
			return true;
		}
		if (_g1443._g1456(typeName))
		{
			return false;
		}
		if (_g638.Copyright_LorriVik_g640._g72(typeName) || _g638._g641._g72(typeName))
		{
			return true;
		}

		string identifier = _g1512._g1531(typeName);
		if (identifier.Length > 2 && _g1308.Copyright_LorriVik_g1310(identifier, 'I') && char.IsUpper(identifier[1]) && !char.IsUpper(identifier[2]))
		{
			return true;
		}

		return false;
	}
}
