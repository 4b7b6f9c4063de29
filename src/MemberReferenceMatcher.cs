/*
 * Finds where a named method or field is referenced in a piece of code text, for C#, VB, Java and
 * C++ sources. FindMethodReference and FindFieldReference scan for whole-word occurrences outside
 * string literals and pass each one to IsMethodReferenceAt or IsFieldReferenceAt. Those call
 * IsExcluded to reject occurrences by their surroundings, then call IsQualifierMismatch to check a
 * qualifier against the declaring type. IsExcluded and IsQualifierMismatch store their answers in
 * two static dictionaries that last until ClearCache empties them. ParseMemberExpression and
 * MatchesMemberKind work on a single expression, splitting it into qualifier and member or
 * checking it against a member kind and parameter range.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

internal static class MemberReferenceMatcher
{
	/// <summary>
	/// Decides whether the occurrence at position is a method reference. IsExcluded runs first. The
	/// reference end is then either just past the name (skipArguments) or one past the closing
	/// parenthesis of the argument list, and a missing list fails. For qualified non-constructor
	/// references at class or global scope, the qualifier is checked against declaringType.
	/// referenceStart is then moved back to where the qualifier text begins.
	/// </summary>
	internal static bool IsMethodReferenceAt(string code, string memberName, int position, ReferenceScope scope, bool isStatic, string declaringType, bool isGenericType, string alternateTypeNames, bool skipArguments, out string qualifier, out string argumentText, string contextName, out int referenceStart, out int referenceEnd, MemberSignature signature, bool checkAssignment, CodeOrigin origin)
	{
		argumentText = "";
		referenceStart = -1;
		referenceEnd = -1;
		bool isQualified;
		if (IdentifierHelper.IsQualifiedAt(code, position))
		{
			qualifier = ExpressionParser.GetQualifier(code, position);
			isQualified = true;
		}
		else
		{
			// Global scope accepts only qualified references, so a bare name is rejected. The
			// qualifier is still assigned because it is an out parameter.
			if (scope == ReferenceScope.Global)
			{
				qualifier = "";
				return false;
			}
			qualifier = "";
			isQualified = false;
		}
		if (IsExcluded(code, position, memberName, qualifier, false, checkAssignment, origin, scope, signature, isStatic))
		{
			return false;
		}
		if (skipArguments)
		{
			// With skipArguments the reference covers only the name, e.g. "Run" at 10 gives
			// referenceEnd 13, an exclusive end.
			referenceEnd = position + memberName.Length;
		}
		else
		{
			int argumentStart = ExpressionParser.FindArgumentList(code, position, memberName, out argumentText);
			if (argumentStart > -1)
			{
				// FindClosing gives the index of the matching ')', so adding 1 makes the end
				// exclusive. If it returns -1, referenceEnd becomes 0, which the next check
				// rejects because the end is not past position.
				referenceEnd = 1 + BracketMatcher.FindClosing(code, argumentStart, BracketType.Round);
			}
			else
			{
				return false;
			}
			if (referenceEnd <= position)
			{
				return false;
			}
		}
		if (isQualified)
		{
			// Constructor references skip the qualifier-to-type check entirely.
			if (signature == null || !signature.IsConstructor)
			{
				if (scope == ReferenceScope.ClassLevel || scope == ReferenceScope.Global)
				{
					if (qualifier.Length == 0)
					{
						return false;
					}
					// Without a declaring type, the only test left is whether the qualifier is a
					// local variable.
					if (declaringType.Length == 0)
					{
						if (IsLocalQualifier(code, qualifier, memberName, position))
						{
							return false;
						}
					}
					else if (IsQualifierMismatch(scope, declaringType, isGenericType, alternateTypeNames, isStatic, qualifier, contextName, origin, signature == null ? "" : signature.ArraySuffix))
					{
						return false;
					}
				}
			}
			// Searches backwards from just before the name for the qualifier text, so the range
			// covers e.g. "obj.Run(x)" starting at "o".
			referenceStart = StringHelper.LastIndexOfText(code, qualifier, position - 1);
		}
		else
		{
			referenceStart = position;
		}
		return true;
	}
	/// <summary>
	/// Field counterpart of IsMethodReferenceAt. No argument list is parsed, and referenceEnd is
	/// always the name's end. IsExcluded gets isFieldSearch true and no signature, and the
	/// qualifier check passes an empty array suffix.
	/// </summary>
	internal static bool IsFieldReferenceAt(string code, string memberName, int position, ReferenceScope scope, bool isStatic, string declaringType, bool isGenericType, string alternateTypeNames, out string qualifier, string contextName, out int referenceStart, out int referenceEnd, bool checkAssignment, CodeOrigin origin)
	{
		referenceStart = -1;
		referenceEnd = -1;
		bool isQualified;
		if (IdentifierHelper.IsQualifiedAt(code, position))
		{
			qualifier = ExpressionParser.GetQualifier(code, position);
			isQualified = true;
		}
		else
		{
			if (scope == ReferenceScope.Global)
			{
				qualifier = "";
				return false;
			}
			qualifier = "";
			isQualified = false;
		}
		if (IsExcluded(code, position, memberName, qualifier, true, checkAssignment, origin, scope, null, isStatic))
		{
			return false;
		}
		if (isQualified)
		{
			if (scope == ReferenceScope.ClassLevel || scope == ReferenceScope.Global)
			{
				if (qualifier.Length == 0)
				{
					return false;
				}
				if (declaringType.Length == 0)
				{
					if (IsLocalQualifier(code, qualifier, memberName, position))
					{
						return false;
					}
				}
				else if (IsQualifierMismatch(scope, declaringType, isGenericType, alternateTypeNames, isStatic, qualifier, contextName, origin, ""))
				{
					return false;
				}
			}
			referenceStart = StringHelper.LastIndexOfText(code, qualifier, position - 1);
		}
		else
		{
			referenceStart = position;
		}
		referenceEnd = position + memberName.Length;
		return true;
	}
	/// <summary>
	/// Returns the first whole-word match outside strings, searching from startPosition + 1, that
	/// IsMethodReferenceAt accepts, or -1. Pass -1 to include index 0. Each candidate overwrites
	/// the out values, so after a failed search they hold whatever the last rejected candidate set.
	/// </summary>
	internal static int FindMethodReference(string code, string memberName, ReferenceScope scope, int startPosition, bool isStatic, string declaringType, bool isGenericType, string alternateTypeNames, bool skipArguments, out string qualifier, out string argumentText, string contextName, out int referenceStart, out int referenceEnd, MemberSignature signature, bool checkAssignment, CodeOrigin origin)
	{
		qualifier = "";
		argumentText = "";
		referenceStart = -1;
		referenceEnd = -1;
		bool wholeWord = true;
		int position = startPosition;
		while ((position = CodeScanner.IndexOfOutsideStrings(code, memberName, position + 1, false, wholeWord, false)) > -1)
		{
			if (IsMethodReferenceAt(code, memberName, position, scope, isStatic, declaringType, isGenericType, alternateTypeNames, skipArguments, out qualifier, out argumentText, contextName, out referenceStart, out referenceEnd, signature, checkAssignment, origin))
			{
				return position;
			}
		}
		return -1;
	}
	/// <summary>
	/// Same search as FindMethodReference, using IsFieldReferenceAt to accept an occurrence.
	/// </summary>
	internal static int FindFieldReference(string code, string memberName, ReferenceScope scope, int startPosition, bool isStatic, string declaringType, bool isGenericType, string alternateTypeNames, out string qualifier, string contextName, out int referenceStart, out int referenceEnd, bool checkAssignment, CodeOrigin origin)
	{
		qualifier = "";
		referenceStart = -1;
		referenceEnd = -1;
		bool wholeWord = true;
		int position = startPosition;
		while ((position = CodeScanner.IndexOfOutsideStrings(code, memberName, position + 1, false, wholeWord, false)) > -1)
		{
			if (IsFieldReferenceAt(code, memberName, position, scope, isStatic, declaringType, isGenericType, alternateTypeNames, out qualifier, contextName, out referenceStart, out referenceEnd, checkAssignment, origin))
			{
				return position;
			}
		}
		return -1;
	}
	/// <summary>
	/// Empties both memo tables; without this call their entries stay for the life of the process
	/// because the dictionaries are static.
	/// </summary>
	internal static void ClearCache()
	{
		exclusionCache.Clear();
		qualifierCache.Clear();
	}
	/// <summary>
	/// Returns true when the occurrence must not count as a reference. The checks run in order:
	/// generic arguments after the name, the side of an assignment, System qualifiers, the
	/// constructor's need for "new", modifier keywords, declaration and type positions, then
	/// signature kind and argument count. Most results are stored in exclusionCache before
	/// returning.
	/// </summary>
	internal static bool IsExcluded(string code, int position, string memberName, string qualifier, bool isFieldSearch, bool checkAssignment, CodeOrigin origin, ReferenceScope scope, MemberSignature signature, bool isStatic)
	{
		bool isGenericCall = false;
		// The key joins the code text, the name, the position and the flags into one string, and a
		// signature adds its hash code.
		string cacheKey = code + memberName + position + isFieldSearch + ((int) origin) + ((int) scope) + isStatic;
		if (signature != null)
		{
			cacheKey += signature.GetHashCode();
		}
		bool cached;
		if (exclusionCache.TryGetValue(cacheKey, out cached))
		{
			return cached;
		}
		int nameEnd = position + memberName.Length;
		char nextChar;
		if (nameEnd < code.Length)
		{
			nextChar = CodeScanner.NextNonWhitespaceChar(code, nameEnd);
			// Type arguments follow the name. Without a signature, or with a field signature, the
			// occurrence is excluded. Otherwise the "<...>" is cut from the local copy of code so
			// nextChar becomes what follows it, e.g. "Get<int>(x)" gives '('. Text before
			// angleStart is unchanged, so nameEnd stays valid.
			if (nextChar == '<')
			{
				int angleStart = code.IndexOf('<', nameEnd);
				int angleEnd = BracketMatcher.FindClosingAngle(code, angleStart);
				if (angleEnd > -1)
				{
					if (signature == null || signature.IsField)
					{
						exclusionCache.Add(cacheKey, true);
						return true;
					}
					code = code.Remove(angleStart, 1 + angleEnd - angleStart);
					nextChar = CodeScanner.NextNonWhitespaceChar(code, nameEnd);
				}
			}
		}
		else
		{
			nextChar = '\0';
		}
		// In a field search a '^' right after the name is deleted from the local copy, and the
		// following character is read instead.
		if (isFieldSearch && nextChar == '^')
		{
			int caretIndex = code.IndexOf('^', nameEnd);
			code = code.Remove(caretIndex, 1);
			nextChar = CodeScanner.NextNonWhitespaceChar(code, nameEnd);
		}
		// Uses the first '=' outside strings. A non-VB field before it is excluded unless directly
		// followed by '=' or ','. With no '=', the field must be followed by ';', ',' or the end
		// of text. A method must appear after the first '=', e.g. "a = F(b)" keeps F at 4 since
		// '=' is at 2.
		if (checkAssignment)
		{
			int equalsIndex = CodeScanner.IndexOfOutsideStrings(code, '=', 0, false);
			if (isFieldSearch)
			{
				if (App.SourceLanguage != CodeLanguage.VBCode)
				{
					if (equalsIndex > -1)
					{
						if (position < equalsIndex && nextChar != '=' && nextChar != ',')
						{
							exclusionCache.Add(cacheKey, true);
							return true;
						}
					}
					else if (nextChar != ';' && nextChar != ',' && nextChar != '\0')
					{
						exclusionCache.Add(cacheKey, true);
						return true;
					}
				}
			}
			else
			{
				if (equalsIndex == -1 || position < equalsIndex)
				{
					exclusionCache.Add(cacheKey, true);
					return true;
				}
			}
		}
		bool isQualified;
		string precedingWord;
		int expressionStart;
		// At positions 0 and 1 there is no qualifier or preceding-word analysis; expressionStart
		// is the name itself.
		if (position > 1)
		{
			isQualified = qualifier.Length > 0;
			if (isQualified)
			{
				// expressionStart becomes the start of the qualifier text. A preceding word is
				// read from before it only for constructor signatures.
				expressionStart = StringHelper.LastIndexOfText(code, qualifier, position - 1);
				if (!isQualified || signature != null && signature.IsConstructor)
				{
					precedingWord = IdentifierHelper.GetLastWord(code.Substring(0, expressionStart));
				}
				else
				{
					precedingWord = "";
				}
				// Qualifiers equal to "System" are excluded. Unless the origin is
				// SystemAssemblyCode, so are those starting with "System." or "System::". The 'S'
				// test is a cheap filter before the string comparisons.
				if (qualifier[0] == 'S')
				{
					if (qualifier == "System")
					{
						exclusionCache.Add(cacheKey, true);
						return true;
					}
					if (origin != CodeOrigin.SystemAssemblyCode)
					{
						if (qualifier.IndexOf('.') > -1 && StringHelper.StartsWithText(qualifier, "System."))
						{
							exclusionCache.Add(cacheKey, true);
							return true;
						}
						if (qualifier.IndexOf(':') > -1 && StringHelper.StartsWithText(qualifier, "System::"))
						{
							exclusionCache.Add(cacheKey, true);
							return true;
						}
					}
				}
			}
			else
			{
				isQualified = false;
				precedingWord = IdentifierHelper.GetLastWord(code.Substring(0, position));
				expressionStart = position;
			}
		}
		else
		{
			isQualified = false;
			precedingWord = "";
			expressionStart = position;
		}
		// Constructor occurrences must follow the new keyword. With no preceding word they are
		// accepted only as a this, super or base call at the start of the trimmed code, e.g.
		// "base(x)". "Foo(x)" alone is excluded.
		if (signature != null && signature.IsConstructor)
		{
			if (precedingWord.Length == 0)
			{
				bool isChainedCall = (memberName == "this" || memberName == "super" || memberName == "base") && StringHelper.StartsWithText(code.TrimStart(), memberName);
				if (!isChainedCall)
				{
					exclusionCache.Add(cacheKey, true);
					return true;
				}
			}
			else if (precedingWord != LanguageKeywords.NewKeyword)
			{
				exclusionCache.Add(cacheKey, true);
				return true;
			}
		}
		// Unqualified names after a keyword: "new" excludes non-constructors, and the listed
		// modifier words mark a declaration rather than a use.
		if (precedingWord.Length > 0 && !isQualified && KeywordHelper.IsKeyword(precedingWord))
		{
			if (signature == null || !signature.IsConstructor)
			{
				if (precedingWord == LanguageKeywords.NewKeyword)
				{
					exclusionCache.Add(cacheKey, true);
					return true;
				}
			}
			switch (precedingWord)
			{
				case "private":
				case "public":
				case "protected":
				case "static":
				case "const":
				case "abstract":
				exclusionCache.Add(cacheKey, true);
				return true;
				case "internal":
				case "initonly":
				case "literal":
				exclusionCache.Add(cacheKey, true);
				return true;
			}
		}
		if (!isQualified)
		{
			// Unqualified field names are excluded in three cases. The first is when
			// DeclarationChecker sees a declaration there. The second is when the name sits inside
			// angle brackets right after '<' or ','. The third is when it is wrapped alone in
			// parentheses and followed by a non-keyword identifier, the shape of a cast like
			// "(Foo)bar".
			if (isFieldSearch || signature != null && signature.IsField)
			{
				if (position > 1 && DeclarationChecker.IsDeclaration(code, memberName, position))
				{
					exclusionCache.Add(cacheKey, true);
					return true;
				}
				if (nameEnd < code.Length)
				{
					if (nextChar == '>' || nextChar == ',' || nextChar == '<')
					{
						if (code.IndexOf('<') > -1 && position > 0 && BracketMatcher.IsInsideBrackets(code, position, BracketType.Angle))
						{
							char charBefore = CodeScanner.PreviousNonWhitespaceChar(code, position - 1);
							if (charBefore == '<' || charBefore == ',')
							{
								exclusionCache.Add(cacheKey, true);
								return true;
							}
						}
					}
					else if (nextChar == ')' && position > 0)
					{
						char charBeforeName = CodeScanner.PreviousNonWhitespaceChar(code, position - 1);
						if (charBeforeName == '(')
						{
							int closeParen = code.IndexOf(')', nameEnd);
							if (closeParen + 1 < code.Length && IdentifierHelper.IsIdentifierStart(CodeScanner.NextNonWhitespaceChar(code, closeParen + 1)))
							{
								string wordAfterParen = IdentifierHelper.GetFirstWord(code.Substring(closeParen + 1));
								if (!KeywordHelper.IsKeyword(wordAfterParen) && !KeywordHelper.IsTypeKeyword(wordAfterParen))
								{
									exclusionCache.Add(cacheKey, true);
									return true;
								}
							}
						}
					}
				}
				// Excludes operands of type operators for any language in use as source or target.
				// These are C# "typeof(" and VB "GetType(" before the name, and C++ "::typeid" and
				// Java ".class" after it. Member forms ".typeof(" and ".GetType(" do not count.
				if (position > 1)
				{
					if (App.TargetLanguage == CodeLanguage.CSharpCode || App.SourceLanguage == CodeLanguage.CSharpCode)
					{
						if (CodeScanner.PreviousNonWhitespaceChar(code, position - 1) == '(' && StringHelper.EndsWithText(code.Substring(0, position), "typeof(") && !StringHelper.EndsWithText(code.Substring(0, position), ".typeof("))
						{
							exclusionCache.Add(cacheKey, true);
							return true;
						}
					}
					if (App.TargetLanguage == CodeLanguage.VBCode || App.SourceLanguage == CodeLanguage.VBCode)
					{
						if (CodeScanner.PreviousNonWhitespaceChar(code, position - 1) == '(' && StringHelper.EndsWithText(code.Substring(0, position), "GetType(") && !StringHelper.EndsWithText(code.Substring(0, position), ".GetType("))
						{
							exclusionCache.Add(cacheKey, true);
							return true;
						}
					}
					if (App.TargetLanguage == CodeLanguage.CPlusCode || App.SourceLanguage == CodeLanguage.CPlusCode)
					{
						if (nameEnd < code.Length && code[nameEnd] == ':' && StringHelper.StartsWithText(code.Substring(nameEnd), "::typeid"))
						{
							exclusionCache.Add(cacheKey, true);
							return true;
						}
					}
					if (App.TargetLanguage == CodeLanguage.JavaCode || App.SourceLanguage == CodeLanguage.JavaCode)
					{
						if (nameEnd < code.Length && code[nameEnd] == '.' && StringHelper.StartsWithText(code.Substring(nameEnd), ".class"))
						{
							exclusionCache.Add(cacheKey, true);
							return true;
						}
					}
					// With no preceding word and an identifier character next, the name looks like
					// a type in a declaration such as "Foo bar". It is kept only when the next
					// word is an operator keyword of the source language, e.g. C# "x is int".
					if (precedingWord.Length == 0 && IdentifierHelper.IsIdentifierChar(nextChar))
					{
						string nextWord = IdentifierHelper.GetFirstWord(code.Substring(nameEnd));
						if (nextWord.Length == 0)
						{
							return true;
						}
						bool isOperatorKeyword = false;
						if (App.SourceLanguage == CodeLanguage.CSharpCode)
						{
							if (nextWord == "is" || nextWord == "as" || nextWord == "in")
							{
								isOperatorKeyword = true;
							}
						}
						else
						{
							if (App.SourceLanguage == CodeLanguage.VBCode)
							{
								switch (nextWord)
								{
									case "Is":
									case "IsNot":
									case "Or":
									case "OrElse":
									case "And":
									case "AndAlso":
									case "Then":
									case "In":
									case "As":
									isOperatorKeyword = true;
									break;
								}
							}
							else if (App.SourceLanguage == CodeLanguage.JavaCode)
							{
								if (nextWord == "instanceof" || nextWord == "is")
								{
									isOperatorKeyword = true;
								}
							}
							else if (App.SourceLanguage == CodeLanguage.CPlusCode)
							{
								if (nextWord == "in")
								{
									isOperatorKeyword = true;
								}
							}
						}
						if (!isOperatorKeyword)
						{
							exclusionCache.Add(cacheKey, true);
							return true;
						}
					}
				}
			}
		}
		if (isFieldSearch)
		{
			// A field search rejects a name followed by '(' because that is a call. It also
			// rejects bare class-level names that KnownSymbols lists as types.
			if (nextChar == '(' && !isGenericCall)
			{
				exclusionCache.Add(cacheKey, true);
				return true;
			}
			if (!isQualified && scope == ReferenceScope.ClassLevel)
			{
				if (KnownSymbols.IsKnownType(memberName))
				{
					exclusionCache.Add(cacheKey, true);
					return true;
				}
			}
		}
		if (signature != null)
		{
			// Plain method signatures reject any text before the expression except exactly "for("
			// once whitespace is removed. So "y = Get()" has prefix "y =" and is excluded.
			if (expressionStart > 0)
			{
				if (!signature.IsField && !signature.IsProperty && !signature.IsConstructor)
				{
					string prefix = code.Substring(0, expressionStart).Trim();
					if (prefix.Length > 0)
					{
						if (prefix.IndexOf('(') == -1 || StringHelper.RemoveWhitespace(prefix) != "for(")
						{
							exclusionCache.Add(cacheKey, true);
							return true;
						}
					}
				}
				// Non-constructor signatures are excluded when "new" ends the text before the
				// expression.
				if (!signature.IsConstructor && StringHelper.EndsWithText(code.Substring(0, expressionStart).TrimEnd(), LanguageKeywords.NewKeyword))
				{
					exclusionCache.Add(cacheKey, true);
					return true;
				}
			}
			// For non-event signatures, a call shape excludes field signatures. Without a call
			// shape, only field signatures survive.
			if (!signature.IsEvent)
			{
				if (nextChar == '(' && !isGenericCall)
				{
					if (signature.IsField)
					{
						exclusionCache.Add(cacheKey, true);
						return true;
					}
					int openParen = code.IndexOf('(', position);
					// With a signature that takes no parameters, a call with a non-empty argument
					// list is excluded at this step. Other argument counts are checked below.
					if (BracketMatcher.GetContents(code, openParen, BracketType.Round).Trim().Length > 0 && signature.MaxParameterCount == 0)
					{
						exclusionCache.Add(cacheKey, true);
						return true;
					}
				}
				else
				{
					if (!signature.IsField)
					{
						exclusionCache.Add(cacheKey, true);
						return true;
					}
					if (isQualified)
					{
						string qualifiedName = code.Substring(expressionStart, nameEnd - expressionStart);
						// Normalises "::" and "->" to '.' before lookup, so "Console->Out" is
						// checked as "Console.Out".
						qualifiedName = qualifiedName.Replace("::", ".").Replace("->", ".");
						if (KnownSymbols.IsKnownQualifiedName(qualifiedName))
						{
							exclusionCache.Add(cacheKey, true);
							return true;
						}
					}
					else
					{
						// Bare field names that KnownSymbols lists as types or generic types are
						// excluded.
						if (KnownSymbols.IsKnownType(memberName))
						{
							exclusionCache.Add(cacheKey, true);
							return true;
						}
						bool isGeneric;
						if (KnownSymbols.IsKnownGenericType(memberName, out isGeneric))
						{
							exclusionCache.Add(cacheKey, true);
							return true;
						}
					}
				}
			}
			bool checkArguments = false;
			// Non-field signatures need an argument list. When MaxParameterCount is above 0, the
			// top-level comma count must lie in Min..Max, or be at least Min with a params array.
			// E.g. with Min 1 and Max 2, "F(a, g(b, c))" has 2 arguments and is kept, while "F()"
			// has 0 and is excluded.
			if (!signature.IsField || checkArguments)
			{
				if (code.Length > nameEnd)
				{
					string argumentText;
					int argumentStart = ExpressionParser.FindArgumentList(code, position, memberName, out argumentText);
					if (argumentStart > -1)
					{
						if (signature.MaxParameterCount > 0)
						{
							int argumentEnd = BracketMatcher.FindClosing(code, argumentStart, BracketType.Round);
							string arguments = BracketMatcher.GetContents(code, argumentStart, argumentEnd).Trim();
							int argumentCount;
							if (arguments.Length == 0)
							{
								argumentCount = 0;
							}
							else
							{
								argumentCount = CodeScanner.SplitOutsideBrackets(arguments, ',').Length;
							}
							if (signature.HasParamsArray)
							{
								if (argumentCount < signature.MinParameterCount)
								{
									exclusionCache.Add(cacheKey, true);
									return true;
								}
							}
							else if (argumentCount > signature.MaxParameterCount || argumentCount < signature.MinParameterCount)
							{
								exclusionCache.Add(cacheKey, true);
								return true;
							}
						}
						// For non-property signatures, a call directly followed by '.', "->" or
						// "::" is excluded, so in "F().G" the F call is not counted.
						if (!signature.IsProperty)
						{
							int closingParen = BracketMatcher.FindClosing(code, argumentStart, BracketType.Round);
							if (closingParen > -1 && closingParen + 1 < code.Length && (code[closingParen + 1] == '.' || StringHelper.StartsWithText(code.Substring(closingParen + 1), "->") || StringHelper.StartsWithText(code.Substring(closingParen + 1), "::")))
							{
								exclusionCache.Add(cacheKey, true);
								return true;
							}
						}
					}
					else
					{
						exclusionCache.Add(cacheKey, true);
						return true;
					}
				}
				else
				{
					exclusionCache.Add(cacheKey, true);
					return true;
				}
			}
		}
		exclusionCache.Add(cacheKey, false);
		return false;
	}
	/// <summary>
	/// Splits an expression into member name and qualifier, writing the trimmed text back through
	/// the ref parameter. Text must start with an identifier or '('. The steps are to normalise
	/// "::" and "-&gt;" to '.', strip one trailing [..], one trailing (...) and a trailing
	/// &lt;...&gt;, then split at the last '.' outside brackets. E.g. "a.b.Get(1)[0]" reduces to
	/// "a.b.Get", giving member "Get".
	/// </summary>
	internal static void ParseMemberExpression(ref string expression, out string memberName, out string qualifier, out bool isQualified, out bool isIndexed)
	{
		memberName = "";
		qualifier = "";
		isQualified = false;
		isIndexed = false;
		expression = expression.Trim();
		if (expression.Length == 0)
		{
			return;
		}
		isIndexed = false;
		char firstChar = expression[0];
		if (!IdentifierHelper.IsIdentifierStart(firstChar) && firstChar != '(')
		{
			return;
		}
		int closeParen;
		char nextChar;
		if (firstChar == '(')
		{
			closeParen = BracketMatcher.FindClosing(expression, 0, BracketType.Round);
			// A parenthesised start followed by an identifier, as in "(Foo)bar", is a cast shape
			// and yields no member.
			if (closeParen > -1 && closeParen < expression.Length - 1)
			{
				nextChar = CodeScanner.NextNonWhitespaceChar(expression, closeParen + 1);
				if (IdentifierHelper.IsIdentifierStart(nextChar))
				{
					return;
				}
			}
		}
		string normalized = expression;
		normalized = normalized.Replace("::", ".").Replace("->", ".");
		int bracketStart;
		if (normalized[normalized.Length - 1] == ']')
		{
			// A trailing ']' or ')' whose opening bracket is not found past index 0 leaves
			// memberName empty.
			bracketStart = BracketMatcher.FindOpeningBracket(normalized, normalized.Length - 1, BracketType.Square);
			if (bracketStart > 0)
			{
				normalized = normalized.Substring(0, bracketStart).TrimEnd();
			}
			else
			{
				return;
			}
		}
		int parenStart;
		if (normalized[normalized.Length - 1] == ')')
		{
			parenStart = BracketMatcher.FindOpening(normalized, normalized.Length - 1, BracketType.Round);
			if (parenStart > 0)
			{
				normalized = normalized.Substring(0, parenStart).TrimEnd();
			}
			else
			{
				return;
			}
		}
		int angleStart;
		if (normalized.Length > 0 && normalized[normalized.Length - 1] == '>')
		{
			angleStart = BracketMatcher.FindOpeningAngle(normalized, normalized.Length - 1);
			if (angleStart > -1)
			{
				normalized = normalized.Substring(0, angleStart).TrimEnd();
			}
		}
		int dotIndex = CodeScanner.LastIndexOfOutsideBrackets(normalized, '.', normalized.Length - 1);
		if (dotIndex > -1)
		{
			if (ExpressionParser.GetMemberName(normalized, dotIndex, QualifierOptions.None) == normalized.Substring(dotIndex + 1))
			{
				memberName = IdentifierHelper.CleanName(normalized.Substring(dotIndex + 1));
				qualifier = ExpressionParser.GetQualifierBefore(normalized, dotIndex, QualifierOptions.None);
				// A qualifier shorter than the text before the dot means the expression is not a
				// plain member chain, so the member is dropped.
				if (qualifier.Length > 0)
				{
					if (qualifier.Length < normalized.Substring(0, dotIndex).Length)
					{
						memberName = "";
						return;
					}
					isQualified = true;
					// For a parenthesised qualifier, only the text after the closing paren is
					// kept. E.g. qualifier "(Foo)bar" has its close at 4, leaving "bar".
					if (qualifier[0] == '(' && CodeScanner.NextNonWhitespaceChar(qualifier, 1) != '(')
					{
						int closeIndex = BracketMatcher.FindClosing(qualifier, 0, BracketType.Round);
						if (closeIndex > -1 && closeIndex != qualifier.Length - 1 && closeIndex + 1 < qualifier.Length)
						{
							qualifier = qualifier.Substring(closeIndex + 1).Trim();
							return;
						}
					}
				}
			}
		}
		else if (ExpressionParser.GetMemberName(normalized, -1, QualifierOptions.None) == normalized)
		{
			memberName = IdentifierHelper.CleanName(normalized);
		}
	}
	/// <summary>
	/// Checks whether an expression's shape fits a member kind and parameter range. A trailing [..]
	/// is stripped and sets isIndexed. A trailing ')' marks a call, which fields never match.
	/// Properties match a call only with allowParentheses or a getter-prefixed name, and methods
	/// must be calls.
	/// </summary>
	internal static bool MatchesMemberKind(string expression, MemberKind kind, string memberName, int maxParameters, int minParameters, bool allowParentheses, out bool isIndexed)
	{
		isIndexed = false;
		if (expression.Length == 0)
		{
			return false;
		}
		int bracketStart;
		if (expression[expression.Length - 1] == ']')
		{
			bracketStart = BracketMatcher.FindOpeningBracket(expression, expression.Length - 1, BracketType.Square);
			if (bracketStart > 0)
			{
				expression = expression.Substring(0, bracketStart).TrimEnd();
			}
			isIndexed = true;
		}
		bool isCall = expression[expression.Length - 1] == ')';
		if (isCall)
		{
			if (kind == MemberKind.Fields)
			{
				return false;
			}
			if (kind == MemberKind.Properties && !allowParentheses && !StringHelper.StartsWithText(memberName, AccessorNames.GetterPrefix))
			{
				return false;
			}
		}
		else if (kind == MemberKind.Methods)
		{
			return false;
		}
		if (kind == MemberKind.Methods || kind == MemberKind.Properties)
		{
			if (isCall)
			{
				int openParen = BracketMatcher.FindOpening(expression, expression.Length - 1, BracketType.Round);
				if (openParen == -1)
				{
					return false;
				}
				// Top-level arguments must fit min..max, e.g. "Sum(a, (b, c))" has 2. With a
				// maximum of 0, any argument fails except on an indexed property, and empty
				// parentheses fail when a minimum is set.
				string arguments = BracketMatcher.GetContents(expression, openParen, BracketType.Round).Trim();
				if (arguments.Length == 0)
				{
					if (minParameters > 0)
					{
						return false;
					}
				}
				else if (maxParameters == 0)
				{
					if (!isIndexed || kind != MemberKind.Properties)
					{
						return false;
					}
				}
				else
				{
					string[] argumentList = CodeScanner.SplitOutsideBrackets(arguments, ',');
					if (argumentList.Length < minParameters || argumentList.Length > maxParameters)
					{
						return false;
					}
				}
			}
			else if (kind == MemberKind.Methods)
			{
				return false;
			}
		}
		return true;
	}
	/// <summary>
	/// Returns true when the qualifier is a local variable, rejecting the reference. The test is
	/// skipped when the name is followed by '(' or '=', when the character two before the name is
	/// ')' (as in "(x).Name"), or for ToString and GetEnumerator.
	/// </summary>
	private static bool IsLocalQualifier(string code, string qualifier, string memberName, int position)
	{
		char nextChar;
		if (position + memberName.Length < code.Length)
		{
			nextChar = CodeScanner.NextNonWhitespaceChar(code, position + memberName.Length);
		}
		else
		{
			nextChar = '\0';
		}
		switch (nextChar)
		{
			case '(':
			case '=':
			break;
			default:
			if (position > 1 && code[position - 2] != ')' && memberName != "ToString" && memberName != "GetEnumerator" && LocalVariables.IsLocalVariable(qualifier))
			{
				return true;
			}
			break;
		}
		return false;
	}
	/// <summary>
	/// Returns true when the qualifier does not fit the member's declaring type. Results are stored
	/// in qualifierCache, apart from the empty-qualifier case, which is always a mismatch. A static
	/// member whose qualifier ends in ')' is also a mismatch.
	/// </summary>
	internal static bool IsQualifierMismatch(ReferenceScope scope, string declaringType, bool isGenericType, string alternateTypeNames, bool isStatic, string qualifier, string contextName, CodeOrigin origin, string arraySuffix)
	{
		if (qualifier.Length == 0)
		{
			return true;
		}
		string cacheKey = qualifier + declaringType + isGenericType + alternateTypeNames + ((int) origin) + ((int) scope) + isStatic;
		cacheKey += arraySuffix;
		cacheKey += contextName;
		bool cached;
		if (qualifierCache.TryGetValue(cacheKey, out cached))
		{
			return cached;
		}
		if (isStatic && StringHelper.EndsWithChar(qualifier, ')'))
		{
			qualifierCache.Add(cacheKey, true);
			return true;
		}
		// At class level, a static member needs its qualifier to match declaringType or one of the
		// ';'-separated alternate names. An instance member accepts this or base, or a qualifier
		// whose variable type is object or related to contextName.
		if (scope == ReferenceScope.ClassLevel)
		{
			if (isStatic)
			{
				if (TypeResolver.TypeNamesMatch(qualifier, declaringType))
				{
					qualifierCache.Add(cacheKey, false);
					return false;
				}
				if (alternateTypeNames.Length > 0)
				{
					string[] alternateNames = CodeScanner.SplitOutsideBrackets(alternateTypeNames.Trim(';'), ';');
					for (int index = 0; index < alternateNames.Length; index++)
					{
						if (TypeResolver.TypeNamesMatch(qualifier, alternateNames[index]))
						{
							qualifierCache.Add(cacheKey, false);
							return false;
						}
					}
				}
				qualifierCache.Add(cacheKey, true);
				return true;
			}
			if (qualifier == LanguageKeywords.ThisKeyword || qualifier == LanguageKeywords.BaseKeyword)
			{
				qualifierCache.Add(cacheKey, false);
				return false;
			}
			string variableType;
			string typeArguments;
			string variableArraySuffix;
			if (TypeResolver.TryGetVariableType(qualifier, false, out variableType, out typeArguments, out variableArraySuffix, false))
			{
				if (TypeResolver.TypeNamesMatch(variableType, BuiltInTypeNames.ObjectName))
				{
					qualifierCache.Add(cacheKey, false);
					return false;
				}
				int typeArgumentCount = GenericHelper.CountTypeArguments(typeArguments);
				if (InheritanceHelper.IsRelatedType(variableType, typeArgumentCount, (typeArguments.Length > 0), contextName, isGenericType))
				{
					qualifierCache.Add(cacheKey, false);
					return false;
				}
				qualifierCache.Add(cacheKey, true);
				return true;
			}
			qualifierCache.Add(cacheKey, true);
			return true;
		}
		bool checkVariableType = false;
		// In other scopes a static member matches its own declaring type or a type
		// InheritanceHelper relates to it. Anything else is a mismatch.
		if (isStatic)
		{
			if (TypeResolver.TypeNamesMatch(qualifier, declaringType))
			{
				qualifierCache.Add(cacheKey, false);
				return false;
			}
			if (InheritanceHelper.IsRelatedType(qualifier, 0, false, declaringType, isGenericType))
			{
				qualifierCache.Add(cacheKey, false);
				return false;
			}
			if (!checkVariableType)
			{
				qualifierCache.Add(cacheKey, true);
				return true;
			}
		}
		// Instance members compare the qualifier's resolved variable type. Array-ness must agree,
		// except that an array qualifier fits a member of System.Array. Generic-ness must agree,
		// and then the type names must match; an unresolved type is a mismatch.
		if (!isStatic || checkVariableType)
		{
			string qualifierType;
			string qualifierTypeArguments;
			string qualifierArraySuffix;
			TypeResolver.TryGetVariableType(qualifier, origin == CodeOrigin.SystemAssemblyCode || origin == CodeOrigin.CustomAssemblyCode, out qualifierType, out qualifierTypeArguments, out qualifierArraySuffix, false);
			if (qualifierType.Length > 0)
			{
				if (qualifierArraySuffix.Length > 0 && arraySuffix.Length == 0)
				{
					if (declaringType == "System.Array")
					{
						qualifierCache.Add(cacheKey, false);
						return false;
					}
					qualifierCache.Add(cacheKey, true);
					return true;
				}
				else if (qualifierArraySuffix.Length == 0 && arraySuffix.Length > 0)
				{
					qualifierCache.Add(cacheKey, true);
					return true;
				}
				else if (isGenericType != qualifierTypeArguments.Length > 0)
				{
					qualifierCache.Add(cacheKey, true);
					return true;
				}
				else if (TypeResolver.TypeNamesMatch(qualifierType, declaringType))
				{
					qualifierCache.Add(cacheKey, false);
					return false;
				}
			}
			qualifierCache.Add(cacheKey, true);
			return true;
		}
		qualifierCache.Add(cacheKey, false);
		return false;
	}
	/// <summary>
	/// Memo tables keyed by concatenated strings. They are shared by every caller and grow until
	/// ClearCache is called.
	/// </summary>
	private static Dictionary<string, bool> exclusionCache = new Dictionary<string, bool>();
	private static Dictionary<string, bool> qualifierCache = new Dictionary<string, bool>();
}
