/*
 * Rewrites one line of source text held in a string, renaming types, members and functions and
 * turning properties, indexers and setter calls into calls or assignments that fit the target
 * language. Every method edits its string in place through a ref parameter and finds its targets
 * by text search, bracket matching and argument counts rather than by parsing. The source and
 * target languages are read from CSharpSource on each call, so the same request can give different
 * output depending on that setting. Several loops resume searching just past the last match in the
 * already edited string. ReplaceIndexer and the property helpers share ReplaceAssignmentWithSetter
 * and the two assignment detectors.
 */
using System;
using language_t = CodeLanguage;
using paragraph_t = BracketType;

/// <summary>
/// Stateless helpers; every method reads only its arguments and the language and converter
/// settings.
/// </summary>
internal static class Functions
{
	/// <summary>
	/// Class name meaning any receiver: the property and function rewrites then search for ".Name"
	/// rather than "Class.Name".
	/// </summary>
	internal const string ConvAny = "<any>";

	/// <summary>
	/// Tells whether the name at pos sits where VB expects a type, so ReplaceTypeName can rename it
	/// without its usual context checks.
	/// </summary>
	internal static bool IsProbablyNewExpression(string expression, int pos)
	{
		if (pos > 0)
		{
			string prev = expression.Substring(0, pos);
			if (StringFunctions.EndsWithText(prev, " As ", false, false) || StringFunctions.EndsWithText(prev, " New ", false, false) || StringFunctions.EndsWithText(prev, "(Of ", false, false) || StringFunctions.EndsWithText(prev, " Is ", false, false) || StringFunctions.EndsWithText(prev, "GetType(", false, false))
			{
				return true;
			}
		}
		// The second case covers the type argument of a VB cast, e.g. the Foo in "CType(x, Foo)":
		// the name follows a comma inside round brackets.
		if (pos > 0 && StringFunctions.PreviousNonWhitespaceChar(expression, pos - 1) == ',' && StringFunctions.IsInsideBrackets(expression, pos, paragraph_t.Round))
		{
			// The opening bracket is found so the text before it can be tested for a cast keyword;
			// on -1 the check is skipped and false is returned.
			int parenLeft = StringFunctions.FindOpeningBracketSimple(expression, pos, paragraph_t.Round);
			if (parenLeft > -1)
			{
				string prefix = expression.Substring(0, parenLeft);
				if (StringFunctions.EndsWithText(prefix, "CType", false, false) || StringFunctions.EndsWithText(prefix, "CTypeDynamic", false, false) || StringFunctions.EndsWithText(prefix, "TryCast", false, false) || StringFunctions.EndsWithText(prefix, "DirectCast", false, false))
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Replaces FromName at Position with ToName unless the surrounding text shows the name is a
	/// declaration, a call, an operand or a member rather than a type use. Each check that returns
	/// early leaves Method unchanged.
	/// </summary>
	internal static void ReplaceTypeName(ref string Method, int Position, string FromName, string ToName)
	{
		// With VB on either side, a name in a clear type position is replaced at once and skips
		// all the checks below.
		if (CSharpSource.SourceCodeType == language_t.VBCode || CSharpSource.TargetCodeType == language_t.VBCode)
		{
			if (IsProbablyNewExpression(Method, Position))
			{
				StringFunctions.ReplaceRange(ref Method, Position, FromName.Length, ToName);
				return;
			}
		}
		string before = Method.Substring(0, Position);
		// Index just past the name; the checks on the following character run only when some text
		// follows.
		int after = Position + FromName.Length;
		if (after < Method.Length)
		{
			char nextChar = StringFunctions.NextNonWhitespaceChar(Method, after);
			// A name followed by "(" may be a constructor call or a method of the same name.
			if (nextChar == '(')
			{
				if (CSharpSource.TargetCodeType == language_t.VBCode)
				{
					// In VB output, a member declared with the same name ("Function Foo(") must
					// keep its name.
					if (StringFunctions.EndsWithText(before, "Function ", false, true) || StringFunctions.EndsWithText(before, "Sub ", false, true) || StringFunctions.EndsWithText(before, "Property ", false, true))
					{
						return;
					}
				}
				else if (CSharpSource.SourceCodeType == language_t.CPlusCode || CSharpSource.TargetCodeType == language_t.CPlusCode)
				{
					// With C++ involved, a call-like use is renamed only after new, return, throw
					// or "="; everything else is taken for a plain call and left alone.
					if (!OrdinalStringExtensions.EndsWithOrdinal(before, "new ") && !OrdinalStringExtensions.EndsWithOrdinal(before, "return ") && !OrdinalStringExtensions.EndsWithOrdinal(before, "return (") && !OrdinalStringExtensions.EndsWithOrdinal(before, "return(") && !OrdinalStringExtensions.EndsWithOrdinal(before, "throw ") && !OrdinalStringExtensions.EndsWithOrdinal(before, "throw (") && !OrdinalStringExtensions.EndsWithOrdinal(before, "throw(") && (Position <= 0 || StringFunctions.PreviousNonWhitespaceChar(Method, Position - 1) != '='))
					{
						return;
					}
				}
				else if (!StringFunctions.EndsWithText(before, "new ", false, true))
				{
					return;
				}
			}
			else
			{
				if (nextChar == '.')
				{
					// Before a member access, a trailing "?" is dropped from the new name, e.g.
					// ToName "int?" becomes "int" in "int.MaxValue".
					if (CSharpSource.TargetCodeType == language_t.VBCode || CSharpSource.TargetCodeType == language_t.CSharpCode)
					{
						if (OrdinalStringExtensions.EndsWithChar(ToName, '?'))
						{
							StringFunctions.ReplaceRange(ref Method, Position, FromName.Length, ToName.TrimEnd('?'));
							return;
						}
					}
				}
				if (nextChar == '-')
				{
					// A name followed by "->" in C++ is an object used through a pointer, not a
					// type.
					if ((CSharpSource.TargetCodeType == language_t.CPlusCode || CSharpSource.SourceCodeType == language_t.CPlusCode) && OrdinalStringExtensions.StartsWithOrdinal(Method.Substring(after), "->"))
					{
						return;
					}
				}
				else if (nextChar == '=')
				{
					// Before "=" the name is assigned to; only a VB "As Name =" declaration, or a
					// name at the very start, is still treated as a type.
					if (CSharpSource.TargetCodeType != language_t.VBCode || (Position > 0 && !OrdinalStringExtensions.EndsWithOrdinal(before, " As ")))
					{
						return;
					}
				}
				else
				{
					if (nextChar == '!')
					{
						return;
					}
					// A "[" after a name that is not preceded by the New keyword is an indexing;
					// it is left alone when the character before the name is an operator or other
					// punctuation.
					if (nextChar == '[' && Position > 0 && !OrdinalStringExtensions.EndsWithOrdinal(Method.Substring(0, Position).TrimEnd(), CSharpKeywords.New))
					{
						char prevChar = StringFunctions.PreviousNonWhitespaceChar(Method, Position - 1);
						// Letters, digits, "_", "<", "(", "." and the start of text still allow a
						// type, e.g. "Foo[]" as an array type.
						if (prevChar != '\0' && prevChar != '<' && prevChar != '(' && prevChar != '.' && !StringFunctions.IsLetter(prevChar) && !char.IsDigit(prevChar) && prevChar != '_')
						{
							return;
						}
					}
				}
			}
			// In VB output, "Name As ..." declares a variable called Name.
			if (CSharpSource.TargetCodeType == language_t.VBCode && OrdinalStringExtensions.StartsWithOrdinal(Method.Substring(after), " As "))
			{
				return;
			}
		}
		if (Position > 0)
		{
			char prevChar = StringFunctions.PreviousNonWhitespaceChar(Method, Position - 1);
			// In C++ the characters ^, %, * and & before the name mark a pointer, handle or
			// reference expression, so no type is renamed there.
			if (prevChar == '^' || prevChar == '%' || prevChar == '*' || prevChar == '&')
			{
				if (CSharpSource.TargetCodeType == language_t.CPlusCode || CSharpSource.SourceCodeType == language_t.CPlusCode)
				{
					return;
				}
			}
			else if (prevChar == '>')
			{
				// After ">", the matching "<" is found; if the generic type before it is FromName
				// or ToName, the name is left unchanged.
				int angleRight = OrdinalStringExtensions.LastIndexOfChar(Method, '>', Position - 1);
				int angleLeft = StringFunctions.FindOpeningBracket(Method, angleRight, paragraph_t.Angle);
				if (angleLeft > -1)
				{
					string prefix = Method.Substring(0, angleLeft).TrimEnd();
					if (OrdinalStringExtensions.EndsWithOrdinal(prefix, FromName) || OrdinalStringExtensions.EndsWithOrdinal(prefix, ToName))
					{
						return;
					}
				}
			}
			else
			{
				// "Foo Foo" style text is a declaration of a member named after its type; the
				// second name stays.
				if (OrdinalStringExtensions.EndsWithOrdinal(before, FromName + " ") || OrdinalStringExtensions.EndsWithOrdinal(before, ToName + " "))
				{
					return;
				}
				// A name just after a type-declaration keyword is the name being declared; VB
				// keywords are tested for VB source and C-style ones otherwise.
				if (CSharpSource.SourceCodeType == language_t.VBCode)
				{
					if (StringFunctions.EndsWithText(before.TrimEnd(), "Class", false, false) || StringFunctions.EndsWithText(before.TrimEnd(), "Structure", false, false) || StringFunctions.EndsWithText(before.TrimEnd(), "Interface", false, false) || StringFunctions.EndsWithText(before.TrimEnd(), "Enum", false, false))
					{
						return;
					}
				}
				else if (StringFunctions.EndsWithText(before.TrimEnd(), "class", false, true) || StringFunctions.EndsWithText(before.TrimEnd(), "struct", false, true) || StringFunctions.EndsWithText(before.TrimEnd(), "interface", false, true) || StringFunctions.EndsWithText(before.TrimEnd(), "enum", false, true))
				{
					return;
				}
			}
		}
		StringFunctions.ReplaceRange(ref Method, Position, FromName.Length, ToName);
	}

	/// <summary>
	/// Renames a member only when Method at Position starts with "." followed by FromName; the dot
	/// itself is kept, so the edit starts at Position + 1.
	/// </summary>
	internal static bool ReplaceMemberName(ref string Method, int Position, string FromName, string ToName)
	{
		if (Position < Method.Length && StringFunctions.StartsWithText(Method.Substring(Position), "." + FromName, false, true))
		{
			StringFunctions.ReplaceRange(ref Method, Position + 1, FromName.Length, ToName);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Renames ".FromName(" at Position only when the call's argument count equals ParameterCount.
	/// Arguments are counted by splitting on commas outside nesting, so ".Add(a, f(b, c))" counts
	/// 2.
	/// </summary>
	internal static bool ReplaceMethodName(ref string Method, int Position, string FromName, string ToName, int ParameterCount)
	{
		// The "(" found below is the first one from Position, which belongs to this call because
		// the match ends with "(".
		if (OrdinalStringExtensions.IndexOfChar(Method, '(') > -1 && Position < Method.Length && StringFunctions.StartsWithText(Method.Substring(Position), "." + FromName + "(", false, true))
		{
			int parenLeft = OrdinalStringExtensions.IndexOfChar(Method, '(', Position);
			string content = StringFunctions.GetBracketContents(Method, parenLeft, paragraph_t.Round).Trim();
			// An empty list only matches a count of 0, and a non-empty list never matches 0.
			if (content.Length == 0 && ParameterCount > 0)
			{
				return false;
			}
			if (content.Length > 0 && ParameterCount == 0)
			{
				return false;
			}
			if ((content.Length == 0 && ParameterCount == 0) || StringFunctions.SplitOutsideNesting(content, ',').Length == ParameterCount)
			{
				StringFunctions.ReplaceRange(ref Method, Position + 1, FromName.Length, ToName);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Turns an indexer "a[i]" into a getter call "a.GetterName(i)", or into a setter call when the
	/// indexer is assigned. Nothing changes unless "[" follows Position and the bracket holds
	/// exactly ArgumentCount arguments.
	/// </summary>
	internal static void ReplaceIndexer(ref string Method, int Position, int ArgumentCount, string GetterName, string SetterName)
	{
		int bracketLeft;
		if (Position < Method.Length && OrdinalStringExtensions.StartsWithChar(Method.Substring(Position).TrimStart(), '['))
		{
			bracketLeft = OrdinalStringExtensions.IndexOfChar(Method, '[', Position);
			// One space between the object and "[" is removed so the method name can be inserted
			// right after the object, e.g. "a [i]" becomes "a[i]".
			if (bracketLeft != Position && Method[bracketLeft - 1] == ' ')
			{
				Method = Method.Remove(bracketLeft - 1, 1);
				bracketLeft--;
			}
		}
		else
		{
			return;
		}
		string content = StringFunctions.GetBracketContents(Method, bracketLeft, paragraph_t.Square);
		if (content.Trim().Length > 0 && ArgumentCount == StringFunctions.SplitOutsideNesting(content, ',').Length)
		{
			int bracketRight = StringFunctions.FindClosingBracket(Method, bracketLeft, paragraph_t.Square);
			if (bracketRight > -1)
			{
				string value, assignOperator;
				// The assignment is read before the brackets are replaced, because
				// GetIndexerAssignment looks for square brackets.
				bool isAssignment = GetIndexerAssignment(Method, bracketLeft, out value, out assignOperator);
				// Both brackets are swapped one for one, so bracketRight stays valid after the
				// first swap.
				StringFunctions.ReplaceRange(ref Method, bracketLeft, 1, "(");
				StringFunctions.ReplaceRange(ref Method, bracketRight, 1, ")");
				if (isAssignment)
				{
					// The setter name goes right after the object and is then treated like a
					// property name at bracketLeft + 1. E.g. "a[i] += 1" with setter setItem
					// becomes "a.setItem(i, a.getItem(i) + 1)", since a setter name beginning with
					// "set" is read back with a "g".
					Method = Method.Insert(bracketLeft, "." + SetterName);
					ReplaceAssignmentWithSetter(ref Method, SetterName, bracketLeft + 1, assignOperator, value, SetterName);
					return;
				}
				Method = Method.Insert(bracketLeft, "." + GetterName);
			}
		}
	}

	/// <summary>
	/// Replaces "Obj.Prop" that runs from Start to the property with FunctionName(ObjectName),
	/// unless the property is followed by "(". Start then moves to where ObjectName now begins:
	/// "s.Length", Start 0, FunctionName "len" gives "len(s)" and Start 4.
	/// </summary>
	internal static void ReplacePropertyAccessWithFunction(ref string Method, string ObjectName, string PropertyName, string FunctionName, ref int Start, ref int Position)
	{
		if (Position >= Method.Length)
		{
			return;
		}
		if (OrdinalStringExtensions.StartsWithOrdinal(Method.Substring(Position).TrimStart(), "." + PropertyName))
		{
			// The end index assumes the dot sits directly at Position, with no whitespace before
			// it.
			int end = Position + 1 + PropertyName.Length;
			if (end < Method.Length && StringFunctions.NextNonWhitespaceChar(Method, end) == '(')
			{
				return;
			}
			StringFunctions.ReplaceRange(ref Method, Start, end - Start, FunctionName + "(" + ObjectName + ")");
			Start = Start + (FunctionName.Length + 1);
		}
	}

	/// <summary>
	/// Rewrites every reading of a property as GetterName() and every assignment to it as a
	/// SetterName(...) call. An empty setter or getter name turns that kind of rewrite off.
	/// </summary>
	internal static void ReplacePropertyWithAccessors(ref string Method, string ClassName, string PropertyName, string SetterName, string GetterName, bool IsCaseSensitive)
	{
		string search;
		// The search text depends on ClassName: "<any>" looks for ".Prop" on any receiver, an
		// empty name looks for the bare property, and anything else looks for "Class.Prop".
		if (ClassName == ConvAny)
		{
			search = "." + PropertyName;
		}
		else if (ClassName.Length == 0)
		{
			search = PropertyName;
		}
		else
		{
			search = ClassName + "." + PropertyName;
		}
		int pos = -1;
		// Searching resumes one character past the last match, in the text as edited so far.
		while ((pos = StringFunctions.IndexOfOutsideLiterals(Method, search, pos + 1, false, IsCaseSensitive)) > -1)
		{
			int namePos;
			if (ClassName == ConvAny)
			{
				// For any-receiver matches, a space before the dot means it is not a plain member
				// access, so the match is skipped.
				if (pos > 0 && Method[pos - 1] == ' ')
				{
					continue;
				}
				namePos = pos + 1;
			}
			else if (ClassName.Length > 0)
			{
				namePos = pos + ClassName.Length + 1;
			}
			else
			{
				// A bare name preceded by a member operator belongs to some other object.
				if (StringFunctions.IsPrecededByMemberOperator(Method, pos))
				{
					continue;
				}
				namePos = pos;
			}
			string value, assignOperator;
			if (GetPropertyAssignment(Method, PropertyName, namePos, out value, out assignOperator))
			{
				if (SetterName.Length > 0)
				{
					// For C# or VB source, assignments inside curly braces, such as object
					// initializers, are not rewritten.
					if ((CSharpSource.SourceCodeType == language_t.CSharpCode || CSharpSource.SourceCodeType == language_t.VBCode) && StringFunctions.IsInsideBrackets(Method, namePos, paragraph_t.Curly))
					{
						continue;
					}
					bool hadSemicolon;
					// The trailing ";" is removed while the assignment is rewritten and added back
					// afterwards.
					if (OrdinalStringExtensions.EndsWithChar(Method, ';'))
					{
						Method = Method.TrimEnd(';');
						value = value.TrimEnd(';');
						hadSemicolon = true;
					}
					else
					{
						hadSemicolon = false;
					}
					ReplaceAssignmentWithSetter(ref Method, PropertyName, namePos, assignOperator, value, SetterName);
					if (hadSemicolon)
					{
						Method = Method + ";";
					}
				}
			}
			else if (GetterName.Length > 0)
			{
				int end = namePos + PropertyName.Length;
				// A property already followed by "(" is a call and keeps its form.
				if (end == Method.Length || StringFunctions.NextNonWhitespaceChar(Method, end) != '(')
				{
					StringFunctions.ReplaceRange(ref Method, namePos, PropertyName.Length, GetterName + "()");
				}
			}
		}
	}

	/// <summary>
	/// Works out the end of the property name from Position and passes the given accessor names; an
	/// empty name turns off that kind of rewrite.
	/// </summary>
	internal static void ReplacePropertyAtPosition(ref string Method, string PropertyName, string SetterName, string GetterName, int Position)
	{
		int end = Position + PropertyName.Length;
		ReplacePropertyAtPosition(ref Method, PropertyName, Position, GetterName.Length > 0, SetterName.Length > 0, GetterName, SetterName, false, ref end);
	}

	/// <summary>
	/// Builds the accessor names from the getter and setter prefixes followed by the property name.
	/// End is passed through so the caller can keep scanning after the edit.
	/// </summary>
	internal static void ReplacePropertyAtPosition(ref string Method, string PropertyName, int Position, bool ReplaceGet, bool ReplaceSet, ref int End)
	{
		string getterName, setterName;
		if (CSToCPlusPlus.ConverterSettings.LowerCaseGetSet != PropertyAccessorNaming.Unchanged)
		{
			getterName = FrameworkConversionMethods.GetterPrefix + PropertyName;
			setterName = FrameworkConversionMethods.SetterPrefix + PropertyName;
		}
		else
		{
			getterName = FrameworkConversionMethods.GetterPrefix + PropertyName;
			setterName = FrameworkConversionMethods.SetterPrefix + PropertyName;
		}
		ReplacePropertyAtPosition(ref Method, PropertyName, Position, ReplaceGet, ReplaceSet, getterName, setterName, false, ref End);
	}

	/// <summary>
	/// Rewrites the property at Position as a setter call when it is assigned and ReplaceSet is
	/// set, or otherwise as GetterName() when ReplaceGet is set. On a getter rewrite End moves by
	/// the change in length.
	/// </summary>
	private static void ReplacePropertyAtPosition(ref string Method, string PropertyName, int Position, bool ReplaceGet, bool ReplaceSet, string GetterName, string SetterName, bool Option, ref int End)
	{
		string value, assignOperator;
		if (GetPropertyAssignment(Method, PropertyName, Position, out value, out assignOperator))
		{
			if (ReplaceSet)
			{
				if (CSharpSource.SourceCodeType == language_t.CSharpCode || CSharpSource.SourceCodeType == language_t.VBCode)
				{
					// For C# or VB source, an assignment inside curly braces is left as written.
					if (StringFunctions.IsInsideBrackets(Method, Position, paragraph_t.Curly))
					{
						return;
					}
				}
				bool hadSemicolon;
				if (OrdinalStringExtensions.EndsWithChar(Method, ';'))
				{
					Method = Method.TrimEnd(';');
					value = value.TrimEnd(';');
					hadSemicolon = true;
				}
				else
				{
					hadSemicolon = false;
				}
				ReplaceAssignmentWithSetter(ref Method, PropertyName, Position, assignOperator, value, SetterName);
				if (hadSemicolon)
				{
					Method = Method + ";";
					return;
				}
			}
		}
		else if (ReplaceGet)
		{
			if (End == Method.Length || StringFunctions.NextNonWhitespaceChar(Method, End) != '(')
			{
				StringFunctions.ReplaceRange(ref Method, Position, PropertyName.Length, GetterName + "()");
				// End grows by the new name's extra length plus 2 for "()": a getter name 3
				// characters longer than the property moves End by 5.
				End = End + (GetterName.Length - PropertyName.Length + "()".Length);
			}
		}
	}

	/// <summary>
	/// Turns "Prop op Value" into a setter call that replaces the property name and everything from
	/// the operator on. E.g. "x.Count = 5;" becomes "x.setCount(5);", and "x.Count += 2;" becomes
	/// "x.setCount(x.Count + 2);". Operators other than "=" and the seven compound forms leave
	/// Method without its operator and value.
	/// </summary>
	internal static void ReplaceAssignmentWithSetter(ref string Method, string PropertyName, int Position, string AssignOperator, string Value, string SetterName)
	{
		bool hadSemicolon = false;
		if (OrdinalStringExtensions.EndsWithChar(Method, ';'))
		{
			Method = Method.TrimEnd(';');
			Value = Value.TrimEnd(';');
			hadSemicolon = true;
		}
		int afterName = Position + PropertyName.Length;
		int operatorPos;
		// For an indexed property such as "Item(i)", the operator is searched for after the
		// closing parenthesis so an "=" inside the arguments is not taken.
		if (StringFunctions.NextNonWhitespaceChar(Method, afterName) == '(')
		{
			int parenLeft = OrdinalStringExtensions.IndexOfChar(Method, '(', afterName);
			int parenRight = StringFunctions.FindClosingBracket(Method, parenLeft, paragraph_t.Round);
			if (parenRight > -1)
			{
				operatorPos = StringFunctions.IndexOfOutsideLiterals(Method, AssignOperator, parenRight, false, true);
			}
			else
			{
				operatorPos = StringFunctions.IndexOfOutsideLiterals(Method, AssignOperator, afterName, false, true);
			}
		}
		else
		{
			operatorPos = StringFunctions.IndexOfOutsideLiterals(Method, AssignOperator, afterName, false, true);
		}
		// Method now holds only the left side, e.g. "x.Count"; the right side is rebuilt inside
		// the setter call.
		Method = Method.Substring(0, operatorPos).TrimEnd();
		// The left side is kept as the current value used by compound operators.
		string currentValue = Method;
		// If the name at Position starts with "set", its first letter becomes "g", so the value is
		// read back through the matching get name.
		if (OrdinalStringExtensions.StartsWithOrdinal(currentValue.Substring(Position), "set"))
		{
			StringFunctions.ReplaceRange(ref currentValue, Position, 1, "g");
		}
		currentValue = currentValue.TrimStart();
		string arguments;
		// A left side ending in ")" carries index arguments; they go first in the setter call and
		// the parentheses are removed. "x.Item(i) = v" becomes "x.setItem(i, v)".
		if (Method[Method.Length - 1] == ')')
		{
			int parenRight = Method.Length - 1;
			int parenLeft = StringFunctions.FindOpeningBracket(Method, parenRight, paragraph_t.Round);
			string content = StringFunctions.GetBracketContents(Method, parenLeft, parenRight).Trim();
			if (content.Length > 0)
			{
				arguments = content + ", ";
			}
			else
			{
				arguments = "";
			}
			Method = Method.Remove(parenLeft, 1 + parenRight - parenLeft);
		}
		else
		{
			arguments = "";
		}
		string replacement;
		switch (AssignOperator)
		{
			case "=":
				replacement = SetterName + "(" + arguments + Value + ")";
				break;
			case "+=":
			case "-=":
			case "*=":
			case "/=":
			case "&=":
			case "|=":
			case "^=":
				// For a compound operator only its first character is kept as the binary operator,
				// e.g. "*=" gives "old * Value".
				replacement = SetterName + "(" + arguments + currentValue + " " + AssignOperator[0] + " " + Value + ")";
				break;
			default:
				return;
		}
		StringFunctions.ReplaceRange(ref Method, Position, PropertyName.Length, replacement);
		if (hadSemicolon)
		{
			Method = Method + ";";
		}
	}

	/// <summary>
	/// Detects an assignment to the property at Position and returns its operator and the trimmed
	/// text after it. "==" does not count, so a comparison returns false with both outputs empty.
	/// </summary>
	internal static bool GetPropertyAssignment(string Method, string PropertyName, int Position, out string Value, out string AssignOperator)
	{
		Value = "";
		AssignOperator = "";
		// In VB the same "=" assigns or compares; it counts as an assignment only when the left
		// operand ending after the property is the start of the statement.
		string expression = CodeLineHelper.GetLeftOperand(Method, Position + PropertyName.Length, false);
		// Position minus the part of the operand before the name is where the operand starts; any
		// non-blank text before it means a comparison.
		if (CSharpSource.SourceCodeType == language_t.VBCode && Method.Substring(0, Position - (expression.Length - PropertyName.Length)).Trim().Length != 0)
		{
			return false;
		}
		string rest = Method.Substring(Position + PropertyName.Length).TrimStart();
		if (OrdinalStringExtensions.StartsWithChar(rest, '=') && !OrdinalStringExtensions.StartsWithOrdinal(rest, "=="))
		{
			AssignOperator = "=";
		}
		else if (OrdinalStringExtensions.StartsWithOrdinal(rest, "+="))
		{
			AssignOperator = "+=";
		}
		else if (OrdinalStringExtensions.StartsWithOrdinal(rest, "-="))
		{
			AssignOperator = "-=";
		}
		else if (OrdinalStringExtensions.StartsWithOrdinal(rest, "*="))
		{
			AssignOperator = "*=";
		}
		else if (OrdinalStringExtensions.StartsWithOrdinal(rest, "/="))
		{
			AssignOperator = "/=";
		}
		else if (OrdinalStringExtensions.StartsWithOrdinal(rest, "&="))
		{
			AssignOperator = "&=";
		}
		else if (OrdinalStringExtensions.StartsWithOrdinal(rest, "|="))
		{
			AssignOperator = "|=";
		}
		else if (OrdinalStringExtensions.StartsWithOrdinal(rest, "^="))
		{
			AssignOperator = "^=";
		}
		if (AssignOperator.Length > 0)
		{
			// The first match of the operator after the property is taken as the assignment.
			int operatorPos = OrdinalStringExtensions.IndexOfOrdinal(Method, AssignOperator, Position + PropertyName.Length);
			if (CSharpSource.SourceCodeType == language_t.CSharpCode)
			{
				// For C# source, a plain "=" inside curly braces still returns true but with an
				// empty Value.
				if (AssignOperator == "=" && StringFunctions.IsInsideBrackets(Method, operatorPos, paragraph_t.Curly))
				{
					Value = "";
				}
				else
				{
					Value = Method.Substring(operatorPos + AssignOperator.Length).Trim();
				}
			}
			else
			{
				Value = Method.Substring(operatorPos + AssignOperator.Length).Trim();
			}
			return true;
		}
		return false;
	}

	internal static bool GetIndexerAssignment(string Method, int BracketLeft, out string Value, out string AssignOperator)
	{
		Value = "";
		AssignOperator = "";
		string expression = CodeLineHelper.GetLeftOperand(Method, BracketLeft, false);
		// For VB an indexed assignment is assumed only when the expression ending at the bracket
		// opens the statement. Any text before it means the "=" is a comparison.
		if (CSharpSource.SourceCodeType == language_t.VBCode && Method.Substring(0, BracketLeft).Trim() != expression)
		{
			return false;
		}
		// The operator must follow the matching "]"; an unmatched bracket returns false.
		int bracketRight = StringFunctions.FindClosingBracket(Method, BracketLeft, paragraph_t.Square);
		if (bracketRight > -1)
		{
			string rest = Method.Substring(bracketRight + 1).TrimStart();
			if (OrdinalStringExtensions.StartsWithChar(rest, '=') && !OrdinalStringExtensions.StartsWithOrdinal(rest, "=="))
			{
				AssignOperator = "=";
			}
			else if (OrdinalStringExtensions.StartsWithOrdinal(rest, "+="))
			{
				AssignOperator = "+=";
			}
			else if (OrdinalStringExtensions.StartsWithOrdinal(rest, "-="))
			{
				AssignOperator = "-=";
			}
			else if (OrdinalStringExtensions.StartsWithOrdinal(rest, "*="))
			{
				AssignOperator = "*=";
			}
			else if (OrdinalStringExtensions.StartsWithOrdinal(rest, "/="))
			{
				AssignOperator = "/=";
			}
			else if (OrdinalStringExtensions.StartsWithOrdinal(rest, "&="))
			{
				AssignOperator = "&=";
			}
			else if (OrdinalStringExtensions.StartsWithOrdinal(rest, "|="))
			{
				AssignOperator = "|=";
			}
			else if (OrdinalStringExtensions.StartsWithOrdinal(rest, "^="))
			{
				AssignOperator = "^=";
			}
			if (AssignOperator.Length > 0)
			{
				int operatorPos = OrdinalStringExtensions.IndexOfOrdinal(Method, AssignOperator, bracketRight + 1);
				Value = Method.Substring(operatorPos + AssignOperator.Length).Trim();
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Turns a one-argument function call into a member access on its argument. "Len(s)" becomes
	/// "s.Length", and a non-variable argument is wrapped in parentheses, as in "(a + b).Length".
	/// AddParentheses appends "()" to make it a method call.
	/// </summary>
	internal static void ReplaceFunctionWithMember(ref string Method, string FunctionName, string MemberName, bool AddParentheses)
	{
		int pos = -1;
		while ((pos = StringFunctions.IndexOfWord(Method, FunctionName, pos + 1, true, true)) > -1)
		{
			string afterToken;
			// Finds the "(" of the call's argument list; -1 means the word is not called here.
			int parenLeft = CodeLineHelper.GetArgumentListIndex(Method, pos, FunctionName, out afterToken);
			if (parenLeft > -1)
			{
				string content = StringFunctions.GetBracketContents(Method, parenLeft, paragraph_t.Round).Trim();
				if (content.Length > 0)
				{
					string[] args = StringFunctions.SplitOutsideNesting(content, ',');
					if (args.Length == 1)
					{
						int right = StringFunctions.FindClosingBracket(Method, parenLeft, paragraph_t.Round);
						if (CodeLineHelper.IsVariableName(content))
						{
							// The whole call, from the name to its ")", is replaced.
							StringFunctions.ReplaceRange(ref Method, pos, 1 + right - pos, content + "." + MemberName + (AddParentheses ? "()" : ""));
						}
						else
						{
							StringFunctions.ReplaceRange(ref Method, pos, 1 + right - pos, "(" + content + ")." + MemberName + (AddParentheses ? "()" : ""));
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Renames each call of from whose argument count equals ParameterCount, and returns true if
	/// any was renamed. Only the name changes; the arguments stay.
	/// </summary>
	internal static bool ReplaceFunctionName(ref string Method, string from, string to, int ParameterCount)
	{
		bool ret = false;
		int pos = -1;
		while ((pos = StringFunctions.IndexOfWord(Method, from, pos + 1, false, true)) > -1)
		{
			string NameValue;
			int paren = CodeLineHelper.GetArgumentListIndex(Method, pos, from, out NameValue);
			if (paren > -1)
			{
				string content = StringFunctions.GetBracketContents(Method, paren, paragraph_t.Round).Trim();
				if (((content.Length == 0) && (ParameterCount > 0)) || ((content.Length > 0) && (ParameterCount == 0)))
				{
					continue;
				}
				if (((content.Length == 0) && (ParameterCount == 0)) || (StringFunctions.SplitOutsideNesting(content, ',').Length == ParameterCount))
				{
					StringFunctions.ReplaceRange(ref Method, pos, from.Length, to);
					ret = true;
				}
			}
		}
		return ret;
	}

	/// <summary>
	/// Replaces "Receiver.Prop" with "ToFunctionName(Receiver)", e.g. "s.Length" becomes "Len(s)".
	/// An empty ClassName rewrites nothing.
	/// </summary>
	internal static void ReplacePropertyWithFunction(ref string Method, string ClassName, string PropertyName, string ToFunctionName, ReplaceType_t ReplaceType)
	{
		string FunctionFQ;
		if (ClassName == ConvAny)
		{
			FunctionFQ = "." + PropertyName;
		}
		else
		{
			if (ClassName.Length == 0)
			{
				return;
			}
			FunctionFQ = ClassName + "." + PropertyName;
		}
		int pos = -1;
		while ((pos = StringFunctions.IndexOfOutsideLiterals(Method, FunctionFQ, pos + 1, false, true)) > -1)
		{
			int dot = OrdinalStringExtensions.IndexOfChar(Method, '.', pos);
			// Outside VB source, a property followed by "(" is a method call and is skipped; VB
			// calls properties and methods alike.
			if (CSharpSource.SourceCodeType == language_t.VBCode || StringFunctions.NextNonWhitespaceChar(Method, dot + 1 + PropertyName.Length) != '(')
			{
				string SelectExpr = CodeLineHelper.GetLeftOperand(Method, dot, false).Trim();
				if (SelectExpr.Length > 0)
				{
					// For the VBFunction kind, a named class only matches when the receiver is
					// exactly that class name.
					if ((ReplaceType != ReplaceType_t.VBFunction) || (ClassName == ConvAny) || (SelectExpr == ClassName))
					{
						// The receiver's start is its last occurrence before the dot, and right is
						// the last character of the property name.
						int pbracket = OrdinalStringExtensions.LastIndexOfOrdinal(Method, SelectExpr, dot);
						int right = dot + PropertyName.Length;
						StringFunctions.ReplaceRange(ref Method, pbracket, 1 + right - pbracket, ToFunctionName + "(" + SelectExpr.Trim() + ")");
					}
				}
			}
		}
	}

	/// <summary>
	/// Replaces the property after "Class." with "GetterName()", keeping the class prefix; the same
	/// VBFunction and "(" rules apply as in ReplacePropertyWithFunction.
	/// </summary>
	internal static void ReplaceStaticPropertyWithGetter(ref string Method, string ClassName, string PropertyName, string GetterName, ReplaceType_t ReplaceType)
	{
		int pos = -1;
		while ((pos = StringFunctions.IndexOfOutsideLiterals(Method, ClassName + "." + PropertyName, pos + 1, false, true)) > -1)
		{
			int dot = OrdinalStringExtensions.IndexOfChar(Method, '.', pos);
			string SelectExpr = CodeLineHelper.GetLeftOperand(Method, dot, false).Trim();
			if ((ReplaceType != ReplaceType_t.VBFunction) || (SelectExpr == ClassName))
			{
				if (CSharpSource.SourceCodeType == language_t.VBCode || StringFunctions.NextNonWhitespaceChar(Method, dot + 1 + PropertyName.Length) != '(')
				{
					StringFunctions.ReplaceRange(ref Method, dot + 1, PropertyName.Length, GetterName + "()");
				}
			}
		}
	}

	/// <summary>
	/// Turns "obj.M()" into "F(obj)" and returns whether anything changed. For C++ output,
	/// "ptr-&gt;M()" is rewritten the same way.
	/// </summary>
	internal static bool ReplaceParameterlessMethodWithFunction(ref string Method, string MethodName, string FunctionName)
	{
		bool ret = false;
		int index = -1;
		while ((index = StringFunctions.IndexOfOutsideLiterals(Method, "." + MethodName + "()", index + 1, false, true)) > -1)
		{
			string SelectExpr = CodeLineHelper.GetLeftOperand(Method, index, false).Trim();
			if (SelectExpr.Length > 0)
			{
				int pbracket = OrdinalStringExtensions.LastIndexOfOrdinal(Method, SelectExpr, index);
				// Index of the ")" in "()", which is the last character replaced.
				int right = OrdinalStringExtensions.IndexOfOrdinal(Method, "()", index) + 1;
				StringFunctions.ReplaceRange(ref Method, pbracket, 1 + right - pbracket, FunctionName + "(" + SelectExpr.Trim() + ")");
				ret = true;
			}
		}
		if (CSharpSource.TargetCodeType == language_t.CPlusCode)
		{
			index = -1;
			while ((index = StringFunctions.IndexOfOutsideLiterals(Method, "->" + MethodName + "()", index + 1, false, true)) > -1)
			{
				string SelectExpr = CodeLineHelper.GetLeftOperand(Method, index, false).Trim();
				if (SelectExpr.Length > 0)
				{
					int pbracket = OrdinalStringExtensions.LastIndexOfOrdinal(Method, SelectExpr, index);
					int right = OrdinalStringExtensions.IndexOfOrdinal(Method, "()", index) + 1;
					StringFunctions.ReplaceRange(ref Method, pbracket, 1 + right - pbracket, FunctionName + "(" + SelectExpr.Trim() + ")");
					ret = true;
				}
			}
		}
		return ret;
	}

	/// <summary>
	/// Replaces each "Name()" called with no arguments by ReplaceValue, dropping the parentheses;
	/// returns whether any was replaced.
	/// </summary>
	internal static bool RemoveEmptyParentheses(ref string Method, string FunctionName, string ReplaceValue)
	{
		bool ret = false;
		int pos = -1;
		while ((pos = StringFunctions.IndexOfWord(Method, FunctionName, pos + 1, false, true)) > -1)
		{
			string NameValue;
			int paren = CodeLineHelper.GetArgumentListIndex(Method, pos, FunctionName, out NameValue);
			if (paren > -1)
			{
				string content = StringFunctions.GetBracketContents(Method, paren, paragraph_t.Round).Trim();
				if (content.Length == 0)
				{
					int p2 = StringFunctions.FindClosingBracket(Method, paren, paragraph_t.Round);
					if (p2 > -1)
					{
						// The ")" is removed before the "(" so the "(" index is still valid.
						Method = Method.Remove(p2, 1);
						Method = Method.Remove(paren, 1);
					}
					StringFunctions.ReplaceRange(ref Method, pos, FunctionName.Length, ReplaceValue);
					ret = true;
				}
			}
		}
		return ret;
	}

	/// <summary>
	/// When "Obj.Func(" starts at from, turns a one-argument call into an index: "obj.getItem(i)"
	/// becomes "obj[i]", or "obj(i)" for VB. It returns true whenever the prefix matches, even when
	/// the argument count is not one and nothing changes.
	/// </summary>
	internal static bool ReplaceGetItemWithIndexer(ref string Method, string ObjectName, int from, string FunctionName)
	{
		if (OrdinalStringExtensions.StartsWithOrdinal(Method.Substring(from), ObjectName + "." + FunctionName + "("))
		{
			int parenLeft = OrdinalStringExtensions.IndexOfChar(Method, '(', from + ObjectName.Length + 1 + FunctionName.Length);
			int parenRight = StringFunctions.FindClosingBracket(Method, parenLeft, paragraph_t.Round);
			if (parenRight > -1)
			{
				string content = StringFunctions.GetBracketContents(Method, parenLeft, parenRight).Trim();
				if (content.Length > 0)
				{
					string[] args = StringFunctions.SplitOutsideNesting(content, ',');
					if (args.Length == 1)
					{
						if (CSharpSource.TargetCodeType == language_t.VBCode)
						{
							StringFunctions.ReplaceRange(ref Method, from, 1 + parenRight - from, ObjectName + "(" + args[0].Trim() + ")");
						}
						else
						{
							StringFunctions.ReplaceRange(ref Method, from, 1 + parenRight - from, ObjectName + "[" + args[0].Trim() + "]");
						}
					}
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Turns a one-argument setter call that opens the statement into an assignment. E.g.
	/// "o.setName(x);" with FunctionName "setName" and ToFunctionText "Name" becomes "o.Name = x;".
	/// It returns true once the call is found, even when its form prevents the rewrite.
	/// </summary>
	internal static bool ReplaceSetterCallWithAssignment(ref string Method, string NameSpace, string FunctionName, string ToFunctionText)
	{
		int found = StringFunctions.IndexOfOutsideLiterals(Method, NameSpace + "." + FunctionName + "(", 0, false, true);
		bool hasObject;
		// With no namespace and no ".Func(" match, the statement must start with the bare call.
		if ((found == -1) && (NameSpace.Length == 0))
		{
			if (!OrdinalStringExtensions.StartsWithOrdinal(Method.TrimStart(), FunctionName + "("))
			{
				return false;
			}
			found = StringFunctions.IndexOfOutsideLiterals(Method, FunctionName + "(", 0, false, true);
			hasObject = false;
		}
		else
		{
			if (NameSpace.Length > 0)
			{
				if (!OrdinalStringExtensions.StartsWithOrdinal(Method.TrimStart(), NameSpace + "." + FunctionName + "("))
				{
					return false;
				}
			}
			else
			{
				// With an empty NameSpace the match starts at the dot, and the statement must
				// begin with the receiver before it; the receiver stays in place because the
				// replacement starts at the dot.
				string NameValue = CodeLineHelper.GetLeftOperand(Method, found, false);
				if (NameValue.Length > 0)
				{
					if (!OrdinalStringExtensions.StartsWithOrdinal(Method.TrimStart(), NameValue + "." + FunctionName + "("))
					{
						return false;
					}
				}
			}
			hasObject = true;
		}
		if (found > -1)
		{
			int paren1;
			if (hasObject)
			{
				paren1 = OrdinalStringExtensions.IndexOfChar(Method, '(', found + NameSpace.Length + 1 + FunctionName.Length);
			}
			else
			{
				paren1 = OrdinalStringExtensions.IndexOfChar(Method, '(', found + FunctionName.Length);
			}
			int paren2 = StringFunctions.FindClosingBracket(Method, paren1, paragraph_t.Round);
			if (paren2 > -1)
			{
				string content = StringFunctions.GetBracketContents(Method, paren1, paren2).Trim();
				if (content.Length > 0)
				{
					string[] args = StringFunctions.SplitOutsideNesting(content, ',');
					if (args.Length == 1)
					{
						bool isClosed;
						// The call must end the statement: for VB its ")" is the last character,
						// otherwise it may be followed by exactly one character, such as ";".
						if ((CSharpSource.TargetCodeType == language_t.VBCode) && (paren2 == (Method.Length - 1)))
						{
							isClosed = true;
						}
						else if (paren2 == (Method.Length - 2))
						{
							isClosed = true;
						}
						else
						{
							isClosed = false;
						}
						if (isClosed)
						{
							if (hasObject)
								StringFunctions.ReplaceRange(ref Method, found, 1 + paren2 - found, NameSpace + "." + ToFunctionText + " = " + content);
							else
								StringFunctions.ReplaceRange(ref Method, found, 1 + paren2 - found, ToFunctionText + " = " + content);
						}
					}
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Turns "obj.Func(i, v)" at the end of a statement into "obj[i] = v", or "obj(i) = v" for VB.
	/// It needs exactly two arguments and returns true whenever the call is found.
	/// </summary>
	internal static bool ReplaceSetItemWithIndexer(ref string Method, string ObjectName, string FunctionName)
	{
		int found = StringFunctions.IndexOfOutsideLiterals(Method, ObjectName + "." + FunctionName + "(", 0, false, true);
		if (found > -1)
		{
			int parenLeft = OrdinalStringExtensions.IndexOfChar(Method, '(', found + ObjectName.Length + 1 + FunctionName.Length);
			int parenRight = StringFunctions.FindClosingBracket(Method, parenLeft, paragraph_t.Round);
			if (parenRight > -1)
			{
				string content = StringFunctions.GetBracketContents(Method, parenLeft, parenRight).Trim();
				if (content.Length > 0)
				{
					string[] args = StringFunctions.SplitOutsideNesting(content, ',');
					if (args.Length == 2)
					{
						bool isClosed;
						// The same end-of-statement rule as ReplaceSetterCallWithAssignment.
						if ((CSharpSource.TargetCodeType == language_t.VBCode) && (parenRight == (Method.Length - 1)))
						{
							isClosed = true;
						}
						else if (parenRight == (Method.Length - 2))
						{
							isClosed = true;
						}
						else
						{
							isClosed = false;
						}
						if (isClosed)
						{
							if (CSharpSource.TargetCodeType == language_t.VBCode)
							{
								StringFunctions.ReplaceRange(ref Method, found, 1 + parenRight - found, ObjectName + "(" + args[0].Trim() + ") = " + args[1].Trim());
							}
							else
							{
								StringFunctions.ReplaceRange(ref Method, found, 1 + parenRight - found, ObjectName + "[" + args[0].Trim() + "] = " + args[1].Trim());
							}
						}
					}
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Replaces each call "Func(args)" with its bare argument text when the argument count matches,
	/// e.g. "Func(x)" becomes "x".
	/// </summary>
	internal static void RemoveFunctionCall(ref string Method, string FunctionName, int ParameterCount, bool IsCaseSensitive)
	{
		if (OrdinalStringExtensions.IndexOfChar(Method, '(') > -1)
		{
			int found = -1;
			while ((found = StringFunctions.IndexOfWord(Method, FunctionName + "(", found + 1, false, IsCaseSensitive)) > -1)
			{
				int parenLeft = OrdinalStringExtensions.IndexOfChar(Method, '(', found);
				int parenRight = StringFunctions.FindClosingBracket(Method, parenLeft, paragraph_t.Round);
				if (parenRight > -1)
				{
					string content = StringFunctions.GetBracketContents(Method, parenLeft, parenRight).Trim();
					if (((content.Length == 0) && (ParameterCount == 0)) || (StringFunctions.SplitOutsideNesting(content, ',').Length == ParameterCount))
					{
						StringFunctions.ReplaceRange(ref Method, found, 1 + parenRight - found, content);
					}
				}
			}
		}
	}

	/// <summary>
	/// Turns a cast function call such as "CInt(x)" into a cast: "(int)x" in general, or
	/// "safe_cast&lt;int&gt;(x)" for C++ output. Matches are taken from the end of the line
	/// backwards, so each edit only shifts text after the next match to handle.
	/// </summary>
	internal static void ReplaceCastFunction(ref string Method, string FunctionName, string TypeName)
	{
		if (OrdinalStringExtensions.IndexOfChar(Method, '(') > -1)
		{
			int found = Method.Length;
			while (found > 0 && (found = StringFunctions.LastIndexOfOutsideLiterals(Method, FunctionName + "(", found - 1, false, !(CSharpSource.SourceCodeType == language_t.VBCode))) > -1)
			{
				int parenLeft = OrdinalStringExtensions.IndexOfChar(Method, '(', found);
				int parenRight = StringFunctions.FindClosingBracket(Method, parenLeft, paragraph_t.Round);
				// A cast followed by "." is wrapped whole so the member binds to the result:
				// "CInt(x).ToString" becomes "(CInt(x)).ToString". found then moves to the
				// function name past the new "(".
				if (parenRight > -1 && Method.Length > parenRight + 1 && Method[parenRight + 1] == '.')
				{
					Method = Method.Insert(parenRight, ")");
					Method = Method.Insert(found, "(");
					found++;
				}
				else if (parenRight > -1 && CSharpSource.TargetCodeType != language_t.CPlusCode)
				{
					string content = StringFunctions.GetBracketContents(Method, parenLeft, parenRight).Trim();
					// Outside C++ the argument's parentheses are dropped only when it holds no
					// operator, so "CInt(a + b)" keeps them and becomes "(int)(a + b)".
					if (!CodeLineHelper.ContainsOperator(content))
					{
						Method = Method.Remove(parenRight, 1);
						Method = Method.Remove(parenLeft, 1);
					}
				}
				if (CSharpSource.TargetCodeType == language_t.CPlusCode)
				{
					StringFunctions.ReplaceRange(ref Method, found, FunctionName.Length, "safe_cast<" + TypeName + ">");
				}
				else
				{
					StringFunctions.ReplaceRange(ref Method, found, FunctionName.Length, "(" + TypeName + ")");
				}
			}
		}
	}

	/// <summary>
	/// Replaces "Func(args)" with "(New Class(args)).Member" built from CSharpKeywords.New, when
	/// the argument count matches ParameterCount.
	/// </summary>
	internal static void ReplaceFunctionWithNewInstanceMember(ref string Method, string FunctionName, string MemberName, string ClassName, int ParameterCount)
	{
		if (OrdinalStringExtensions.IndexOfChar(Method, '(') > -1)
		{
			int found = -1;
			while ((found = StringFunctions.IndexOfWord(Method, FunctionName + "(", found + 1, false, true)) > -1)
			{
				int parenLeft = OrdinalStringExtensions.IndexOfChar(Method, '(', found);
				int parenRight = StringFunctions.FindClosingBracket(Method, parenLeft, paragraph_t.Round);
				if (parenRight != -1)
				{
					string content = StringFunctions.GetBracketContents(Method, parenLeft, parenRight).Trim();
					if (content.Length == 0)
					{
						if (ParameterCount > 0)
						{
							continue;
						}
					}
					else if (StringFunctions.SplitOutsideNesting(content, ',').Length != ParameterCount)
					{
						continue;
					}
					StringFunctions.ReplaceRange(ref Method, found, 1 + parenRight - found, "(" + CSharpKeywords.New + " " + ClassName + "(" + content + "))." + MemberName);
				}
			}
		}
	}

	/// <summary>
	/// Reverses ReplaceFunctionWithNewInstanceMember: "New Class(args).Member", or the same wrapped
	/// in parentheses, becomes "Func(args)" when the argument count matches.
	/// </summary>
	internal static void ReplaceNewInstanceMemberWithFunction(ref string Method, string MemberName, string FunctionName, string ClassName, int ParameterCount)
	{
		if (OrdinalStringExtensions.IndexOfChar(Method, '(') > -1)
		{
			int found = -1;
			while ((found = StringFunctions.IndexOfWord(Method, CSharpKeywords.New + " " + ClassName + "(", found + 1, false, false)) > -1)
			{
				int parenLeft = OrdinalStringExtensions.IndexOfChar(Method, '(', found);
				int parenRight = StringFunctions.FindClosingBracket(Method, parenLeft, paragraph_t.Round);
				if (parenRight != -1 && parenRight + 1 < Method.Length)
				{
					int start;
					if (OrdinalStringExtensions.StartsWithOrdinal(Method.Substring(parenRight + 1), "." + MemberName))
					{
						start = found;
					}
					else
					{
						// The wrapped form needs ")." after the call and a "(" before the New
						// keyword; the replacement then starts at that "(".
						if (!OrdinalStringExtensions.StartsWithOrdinal(Method.Substring(parenRight + 1), ")." + MemberName) || StringFunctions.PreviousNonWhitespaceChar(Method, found - 1) != '(')
						{
							continue;
						}
						start = OrdinalStringExtensions.LastIndexOfChar(Method, '(', found);
					}
					// end is just past the first occurrence of the member name after the call.
					int end = OrdinalStringExtensions.IndexOfOrdinal(Method, MemberName, parenRight) + MemberName.Length;
					string content = StringFunctions.GetBracketContents(Method, parenLeft, paragraph_t.Round).Trim();
					if (content.Length == 0)
					{
						if (ParameterCount > 0)
						{
							continue;
						}
					}
					else if (StringFunctions.SplitOutsideNesting(content, ',').Length != ParameterCount)
					{
						continue;
					}
					StringFunctions.ReplaceRange(ref Method, start, end - start, FunctionName + "(" + content + ")");
				}
			}
		}
	}

	/// <summary>
	/// Renames both the class in "New Class(args)" and the member accessed on that new instance,
	/// when the argument count matches.
	/// </summary>
	internal static void ReplaceNewInstanceMember(ref string Method, string ClassName, string MemberName, string ToClassName, string ToMemberName, int ParameterCount)
	{
		if (OrdinalStringExtensions.IndexOfChar(Method, '(') > -1)
		{
			int found = -1;
			while ((found = StringFunctions.IndexOfWord(Method, CSharpKeywords.New + " " + ClassName + "(", found + 1, false, false)) > -1)
			{
				int parenLeft = OrdinalStringExtensions.IndexOfChar(Method, '(', found);
				int parenRight = StringFunctions.FindClosingBracket(Method, parenLeft, paragraph_t.Round);
				if (parenRight != -1 && parenRight + 1 < Method.Length)
				{
					string content = StringFunctions.GetBracketContents(Method, parenLeft, parenRight).Trim();
					if (content.Length == 0)
					{
						if (ParameterCount > 0)
						{
							continue;
						}
					}
					else if (StringFunctions.SplitOutsideNesting(content, ',').Length != ParameterCount)
					{
						continue;
					}
					int memberPos;
					if (OrdinalStringExtensions.StartsWithOrdinal(Method.Substring(parenRight + 1), "." + MemberName))
					{
						// The member starts 2 characters after the call's ")" for ".Member", and 3
						// for ").Member" in the wrapped form.
						memberPos = parenRight + 2;
					}
					else
					{
						if (!OrdinalStringExtensions.StartsWithOrdinal(Method.Substring(parenRight + 1), ")." + MemberName))
						{
							continue;
						}
						memberPos = parenRight + 3;
					}
					// The member comes after the class in the text, so it is renamed first and the
					// class indices stay valid.
					StringFunctions.ReplaceRange(ref Method, memberPos, MemberName.Length, ToMemberName);
					StringFunctions.ReplaceRange(ref Method, found, parenLeft - found, CSharpKeywords.New + " " + ToClassName);
				}
			}
		}
	}
}
