/*
 * Works out the type of expressions held as plain source text by matching operators, literals,
 * known member names and casts, without a parser. It also maps type spellings from C#, VB, Java
 * and C++ to PrimitiveTypeCode and back. TryGetExpressionType is the hub: most Is...Expression
 * helpers call it, and it recurses into operands, branches and initializer elements before falling
 * back on syntax inference and declared members. Its results stay in static caches keyed by
 * expression text until the Clear methods run, and answers also depend on global language
 * settings. Other methods resolve type names against namespaces, rank integral overloads and add
 * notes for nullable operations.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using TypeDescriptor = IDeclaredType;
using StringHelper = OrdinalStringExtensions;
using CodeType = CodeLanguage;
using ParenthesesType = BracketType;
using NoteType = CSharpToVBConverter.Entity.Enums.CodeCommentWarning;
using StringParser = StringFunctions;
using NumericConverter = Dorbevo.NumericConverter;
using ConversionController = Language.ConversionController;
using ConverterSettings = CSToCPlusPlus.ConverterSettings;
using TypeEntry = ClassCacheEntry;
using ParameterDescriptor = MethodParameter;
using PrimitiveTypeInfo = ArgumentTypeConverter;

#endregion

internal static partial class SyntaxIdentification
{
	/// <summary>
	/// Member names typed as int when they end a dotted expression that is not a call and whose
	/// prefix is not a known class. So "items.Count" is int, but a member reached through a
	/// declared class name is not matched.
	/// </summary>
	internal static readonly List<string> PropertiesReturningPrimitiveTypes = new List<string> {"Capacity", "Count", "Length", "Index", "Width", "Height"};
	/// <summary>
	/// Method names paired with the code their call yields. IsIntegralMemberAccess compares each
	/// name against the end of the text before the final argument list, so "s.IndexOf(c)" gives Int
	/// and "x.ToUInt64()" gives UnsignedLong.
	/// </summary>
	internal static readonly List<PropertyData> MethodCallsReturningPrimitiveTypes = new List<PropertyData> {new PropertyData("Count", PrimitiveTypeCode.Int, true), new PropertyData("ToInt16", PrimitiveTypeCode.Short, true), new PropertyData("ToInt32", PrimitiveTypeCode.Int, true), new PropertyData("ToInt64", PrimitiveTypeCode.Long, true), new PropertyData("ToUInt16", PrimitiveTypeCode.UnsignedShort, true), new PropertyData("ToUInt32", PrimitiveTypeCode.UnsignedInt, true), new PropertyData("ToUInt64", PrimitiveTypeCode.UnsignedLong, true), new PropertyData("IndexOf", PrimitiveTypeCode.Int, true), new PropertyData("IndexOfAny", PrimitiveTypeCode.Int, true), new PropertyData("LastIndexOf", PrimitiveTypeCode.Int, true), new PropertyData("LastIndexOfAny", PrimitiveTypeCode.Int, true)};

	/// <summary>
	/// Property names that IsStringMemberAccess takes as string-valued, again only when the prefix
	/// before the last dot is not a known class.
	/// </summary>
	internal static readonly List<string> PropertiesReturningStrings = new List<string> {"Name", "Text"};

	/// <summary>
	/// Methods taken as returning a string only in their argument-less form, matched as a trailing
	/// ".Name()".
	/// </summary>
	internal static readonly List<string> MethodCallsReturningStrings = new List<string> {"Trim", "TrimEnd", "TrimStart", "ToUpper", "ToLower", "ToString"};

	/// <summary>
	/// Methods taken as returning a string when called with at least one argument, such as
	/// "s.Substring(2)". Trim and ToString are in both lists, so either form of those matches.
	/// </summary>
	internal static readonly List<string> StringMethodCallsReturningStrings = new List<string> {"Substring", "Trim", "TrimEnd", "TrimStart", "ToString"};

	/// <summary>
	/// Property names that IsBooleanMemberAccess treats as bool, with the same known-class
	/// exclusion as the string and integer property lists.
	/// </summary>
	internal static readonly List<string> BinaryMembersReturningBooleans = new List<string> {"Enabled", "Visible"};

	/// <summary>
	/// Method names that IsBooleanMemberAccess treats as bool, but only when the call passes
	/// arguments: "a.Equals(b)" matches and "a.Equals()" does not.
	/// </summary>
	internal static readonly List<string> BinaryMethodCallsReturningBooleans = new List<string> {"Contains", "Equals", "Exists", "StartsWith", "EndsWith"};

	/// <summary>
	/// Math methods whose result InferPrimitiveTypeCode takes from the type of the first argument,
	/// so "Math.Max(a, b)" with a long a gives Long.
	/// </summary>
	internal static readonly HashSet<string> MathMethodsReturningIntegralTypes = new HashSet<string> {"Abs", "Ceiling", "DivRem", "Floor", "Max", "Min", "Round", "Truncate"};

	internal static readonly HashSet<string> MathMethodsReturningMatchingType = new HashSet<string> {"abs", "max", "min", "round"};

	/// <summary>
	/// Binary operators tried in this order when TryGetExpressionType splits an expression into
	/// operands. The first operator whose operands settle a type decides, and an unresolved
	/// non-bitwise split ends the search.
	/// </summary>
	private static readonly char[] pointerMathOperators = {'-', '+', '/', '*', '&', '|', '^', '%'};
	/// <summary>
	/// Six caches keyed by trimmed expression text: cast, creation and whole-expression results,
	/// each in a target-language set and a source-language set chosen by useSourceLanguage. A null
	/// value records a known failure: in the expression cache it answers false at once, and in the
	/// cast and creation caches it only makes that step be skipped.
	/// </summary>
	private static Dictionary<string, ExpressionTypeInfo> castTypeCache = new Dictionary<string, ExpressionTypeInfo>();
	private static Dictionary<string, ExpressionTypeInfo> sourceCastTypeCache = new Dictionary<string, ExpressionTypeInfo>();
	private static Dictionary<string, ExpressionTypeInfo> creationTypeCache = new Dictionary<string, ExpressionTypeInfo>();
	private static Dictionary<string, ExpressionTypeInfo> sourceCreationTypeCache = new Dictionary<string, ExpressionTypeInfo>();
	private static Dictionary<string, ExpressionTypeInfo> expressionTypeCache = new Dictionary<string, ExpressionTypeInfo>();
	private static Dictionary<string, ExpressionTypeInfo> sourceExpressionTypeCache = new Dictionary<string, ExpressionTypeInfo>();

	/// <summary>
	/// True only for a resolved char with no type arguments and no array suffix, so
	/// Nullable&lt;char&gt; values and char arrays are excluded.
	/// </summary>
	internal static bool IsCharExpression(string expressionString)
	{
		string typeName, typeArguments, arraySuffix;
		if (TryGetExpressionType(expressionString, true, out typeName, out typeArguments, out arraySuffix, false) && GetPrimitiveTypeCode(typeName) == PrimitiveTypeCode.Char && typeArguments.Length == 0 && arraySuffix.Length == 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Syntax-only test for char, used by InferPrimitiveTypeCode: a char literal, an element taken
	/// from a string-valued expression, a Java charAt or VB Chars call, or a char case conversion.
	/// It expects non-empty text; InferPrimitiveTypeCode reaches it only after
	/// IsResultingInBooleanExpression has read the first character.
	/// </summary>
	private static bool IsCharacterExpression(string expressionString)
	{
		if (StringFunctions.IsCharLiteral(expressionString))
		{
			return true;
		}
		// Indexing a string yields a char. This covers "s[i]" in any language and "s(i)" when the
		// source is VB, where round brackets also index. The prefix before the bracket must pass
		// IsResultingInStringExpression.
		if (StringHelper.EndsWithChar(expressionString, ']') || (StringHelper.EndsWithChar(expressionString, ')') && CSharpSource.SourceCodeType == CodeType.VBCode))
		{
			int index;
			if (StringHelper.EndsWithChar(expressionString, ']'))
			{
				index = StringFunctions.FindOpeningBracket(expressionString, expressionString.Length - 1, ParenthesesType.Square);
			}
			else
			{
				index = StringFunctions.FindOpeningBracket(expressionString, expressionString.Length - 1, ParenthesesType.Round);
			}
			// index > 0 requires text before the bracket, because a bracket at position 0 has no
			// indexed expression.
			if (index > 0)
			{
				string indexedExpression = expressionString.Substring(0, index).TrimEnd();
				if (IsResultingInStringExpression(indexedExpression))
				{
					return true;
				}
			}
		}
		// Method calls on a member whose argument list closes the text. The charAt and Chars
		// checks apply when either the source or the target language is Java or VB respectively.
		if (expressionString.IndexOf('.') > -1 && expressionString[expressionString.Length - 1] == ')')
		{
			int index = StringFunctions.FindOpeningBracket(expressionString, expressionString.Length - 1, ParenthesesType.Round);
			if (index > -1)
			{
				if (CSharpSource.SourceCodeType == CodeType.JavaCode || CSharpSource.TargetCodeType == CodeType.JavaCode)
				{
					if (StringHelper.EndsWithOrdinal(expressionString.Substring(0, index).TrimEnd(), ".charAt"))
					{
						return true;
					}
				}
				if (CSharpSource.SourceCodeType == CodeType.VBCode || CSharpSource.TargetCodeType == CodeType.VBCode)
				{
					if (StringHelper.EndsWithOrdinal(expressionString.Substring(0, index).TrimEnd(), ".Chars"))
					{
						return true;
					}
				}
			}

			// A leading 'S' may start a "System." qualifier. Removing it lets the prefix tests
			// below also match "System.Char.ToUpper(c)".
			if (expressionString[0] == 'S')
			{
				StringFunctions.ReplaceOutsideLiterals(ref expressionString, "System.", "", true, true, true);
			}
			if (expressionString[0] == 'C' || expressionString[0] == 'c')
			{
				if (StringHelper.StartsWithOrdinal(expressionString, "Char.ToUpper(") || StringHelper.StartsWithOrdinal(expressionString, "Char.ToLower(") || StringHelper.StartsWithOrdinal(expressionString, "char.ToUpper(") || StringHelper.StartsWithOrdinal(expressionString, "char.ToLower(") || StringHelper.StartsWithOrdinal(expressionString, "Character.ToUpper(") || StringHelper.StartsWithOrdinal(expressionString, "Character.ToLower("))
				{
					// The call must reach the end of the text. In "char.ToUpper(c).ToString()" the
					// first call's closing bracket is not the last character, so the result is not
					// taken as char.
					int openParensIndex = expressionString.IndexOf('(');
					int closeParensIndex = StringFunctions.FindClosingBracket(expressionString, openParensIndex, ParenthesesType.Round);
					if (closeParensIndex > -1 && closeParensIndex == expressionString.Length - 1)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Strips one pair of enclosing brackets and then any leading '*' dereference, so "(*p)"
	/// becomes "p". Only one layer is removed, so "((x))" becomes "(x)".
	/// </summary>
	private static void RemoveOuterParentheses(ref string expressionString)
	{
		if (StringFunctions.IsFullyParenthesized(expressionString))
		{
			expressionString = expressionString.Substring(1, expressionString.Length - 2).Trim();
			if (StringHelper.StartsWithChar(expressionString, '*'))
			{
				expressionString = expressionString.TrimStart('*', ' ');
			}
		}
	}

	/// <summary>
	/// Syntax-only test for bool: a leading '!', a top-level comparison operator, a reserved
	/// literal per StringFunctions.IsReservedLiteral, or a bool-valued member. TryGetExpressionType
	/// sets skipOperatorChecks for text that starts with the From keyword, which skips the operator
	/// scans.
	/// </summary>
	private static bool IsResultingInBooleanExpression(string expressionString, bool skipOperatorChecks)
	{
		if (expressionString[0] == '!')
		{
			return true;
		}
		if (!skipOperatorChecks)
		{
			int equalityIndex = -1;
			// An operator counts only outside literals and outside round brackets, so "f(a == b)"
			// is not boolean by itself. Each loop stops when the search returns 0 or -1, so an
			// operator at the very start is never examined.
			while ((equalityIndex = StringFunctions.IndexOfOutsideLiterals(expressionString, "==", equalityIndex + 1, false, true, false)) > 0)
			{
				if (equalityIndex < expressionString.Length - 1 && !StringFunctions.IsInsideBrackets(expressionString, equalityIndex, ParenthesesType.Round))
				{
					return true;
				}
			}
			int inequalityIndex = -1;
			while ((inequalityIndex = StringFunctions.IndexOfOutsideLiterals(expressionString, "!=", inequalityIndex + 1, false, true, false)) > 0)
			{
				if (inequalityIndex < expressionString.Length - 1 && !StringFunctions.IsInsideBrackets(expressionString, inequalityIndex, ParenthesesType.Round))
				{
					return true;
				}
			}
			// A '<' counts as a comparison only when it is not the last character, not part of
			// "<<", not inside round brackets, and not a generic opener that FindGenericClose can
			// match. So "List<int>" is skipped, while "a < b" and "a <= b" are boolean.
			int lessThanIndex = -1;
			while ((lessThanIndex = StringFunctions.IndexOfOutsideLiterals(expressionString, '<', lessThanIndex + 1, false)) > 0)
			{
				if (lessThanIndex < expressionString.Length - 1)
				{
					if (expressionString[lessThanIndex + 1] == '<')
					{
						// Step past the second '<' of a shift so it is not examined as a
						// comparison on its own.
						lessThanIndex++;
					}
					else if (!StringFunctions.IsInsideBrackets(expressionString, lessThanIndex, ParenthesesType.Round) && StringFunctions.FindGenericClose(expressionString, lessThanIndex) == -1)
					{
						return true;
					}
				}
			}
			// The '>' scan mirrors the '<' scan. It also skips ">>", the arrows "=>" and "->", and
			// a generic close that FindGenericOpen can pair.
			int greaterThanIndex = -1;
			while ((greaterThanIndex = StringFunctions.IndexOfOutsideLiterals(expressionString, '>', greaterThanIndex + 1, false)) > 0)
			{
				if (greaterThanIndex < expressionString.Length - 1)
				{
					if (expressionString[greaterThanIndex + 1] == '>')
					{
						greaterThanIndex++;
					}
					else if (expressionString[greaterThanIndex - 1] != '=' && expressionString[greaterThanIndex - 1] != '-' && !StringFunctions.IsInsideBrackets(expressionString, greaterThanIndex, ParenthesesType.Round) && StringFunctions.FindGenericOpen(expressionString, greaterThanIndex) == -1)
					{
						return true;
					}
				}
			}
		}
		if (StringFunctions.IsReservedLiteral(expressionString))
		{
			return true;
		}
		if (IsBooleanMemberAccess(expressionString))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Decides from names alone. After "-&gt;" is read as ".", a call must pass arguments and end
	/// with a name from BinaryMethodCallsReturningBooleans, or a non-call must end with a name from
	/// BinaryMembersReturningBooleans on a prefix that is not a known class. Text without a dot
	/// never matches.
	/// </summary>
	private static bool IsBooleanMemberAccess(string expressionString)
	{
		if (expressionString.Length == 0)
		{
			return false;
		}
		expressionString = expressionString.Replace("->", ".");
		if (expressionString.IndexOf('.') == -1)
		{
			return false;
		}

		if (expressionString[expressionString.Length - 1] == ')')
		{
			int index = StringFunctions.FindOpeningBracket(expressionString, expressionString.Length - 1, ParenthesesType.Round);
			if (index > -1)
			{
				string argumentsString = StringFunctions.GetBracketContents(expressionString, index, ParenthesesType.Round).Trim();
				if (argumentsString.Length > 0)
				{
					string callerString = expressionString.Substring(0, index).TrimEnd();
					foreach (string methodReturningBoolean in BinaryMethodCallsReturningBooleans)
					{
						if (StringHelper.EndsWithOrdinal(callerString, "." + methodReturningBoolean))
						{
							return true;
						}
					}
				}
			}
		}
		else
		{
			foreach (string propertyReturningBoolean in BinaryMembersReturningBooleans)
			{
				if (StringHelper.EndsWithOrdinal(expressionString, "." + propertyReturningBoolean))
				{
					int index = expressionString.LastIndexOf('.');
					string callerString = expressionString.Substring(0, index);
					if (!cs2cpp_ClassesStructsInterfaces.ClassEntryExists(callerString))
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Resolves the full type, so unlike IsResultingInStringExpression it also sees declared
	/// variables and casts. Nullable and array results are rejected.
	/// </summary>
	internal static bool IsStringExpression(string expressionString)
	{
		string typeName, typeArguments, arraySuffix;
		if (TryGetExpressionType(expressionString, true, out typeName, out typeArguments, out arraySuffix, false) && GetPrimitiveTypeCode(typeName) == PrimitiveTypeCode.String && typeArguments.Length == 0 && arraySuffix.Length == 0)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Syntax-only test for string: a string literal, a string-valued member or call, or a
	/// std::string or std::wstring construction, with "::" compared as ".".
	/// </summary>
	private static bool IsResultingInStringExpression(string expressionString)
	{
		if (StringParser.IsStringLiteral(expressionString))
		{
			return true;
		}
		if (IsStringMemberAccess(expressionString))
		{
			return true;
		}
		if (StringHelper.EndsWithChar(expressionString, ')'))
		{
			if (StringHelper.StartsWithOrdinal(expressionString.Replace("::", "."), "std.string(") || StringHelper.StartsWithOrdinal(expressionString.Replace("::", "."), "std.wstring("))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Decides from member names alone. "-&gt;" becomes "." and a dot is required; the tests then
	/// cover argument-less calls, calls with arguments, name-like properties and
	/// Environment.NewLine.
	/// </summary>
	internal static bool IsStringMemberAccess(string expressionString)
	{
		if (expressionString.Length == 0)
		{
			return false;
		}
		expressionString = expressionString.Replace("->", ".");
		if (expressionString.IndexOf('.') == -1)
		{
			return false;
		}
		// The namespaces System.Text and System.Drawing.Text end in ".Text" and would otherwise
		// match the Text entry of PropertiesReturningStrings.
		if (StringHelper.StartsWithOrdinal(expressionString, "System"))
		{
			if (expressionString == "System.Text" || expressionString == "System.Drawing.Text")
			{
				return false;
			}
		}

		if (expressionString[expressionString.Length - 1] == ')')
		{
			// Argument-less calls are matched against MethodCallsReturningStrings, for example
			// "name.ToUpper()".
			if (StringHelper.EndsWithOrdinal(expressionString, "()"))
			{
				foreach (string methodReturningString in MethodCallsReturningStrings)
				{
					if (StringHelper.EndsWithOrdinal(expressionString, "." + methodReturningString + "()"))
					{
						return true;
					}
				}
			}
			// Calls with arguments use StringMethodCallsReturningStrings instead. An empty
			// argument list fails here, so "s.Substring()" is not matched.
			int index = StringFunctions.FindOpeningBracket(expressionString, expressionString.Length - 1, ParenthesesType.Round);
			if (index > -1)
			{
				string argumentsString = StringFunctions.GetBracketContents(expressionString, index, ParenthesesType.Round).Trim();
				if (argumentsString.Length > 0)
				{
					string callerString = expressionString.Substring(0, index).TrimEnd();
					foreach (string methodReturningString in StringMethodCallsReturningStrings)
					{
						if (StringHelper.EndsWithOrdinal(callerString, "." + methodReturningString))
						{
							return true;
						}
					}
				}
			}
		}
		else
		{
			// The prefix is the text before the last dot. In "Form1.Text", if Form1 is a known
			// class, the member is not assumed to be a string.
			foreach (string propertyReturningString in PropertiesReturningStrings)
			{
				if (StringHelper.EndsWithOrdinal(expressionString, "." + propertyReturningString))
				{
					int index = expressionString.LastIndexOf('.');
					string callerString = expressionString.Substring(0, index);
					if (!cs2cpp_ClassesStructsInterfaces.ClassEntryExists(callerString))
					{
						return true;
					}
				}
			}
			// Compared as exact text, so only these two spellings match.
			if (expressionString == "Environment.NewLine" || expressionString == "System.Environment.NewLine")
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Accepts integral types and Nullable forms of them, through IsIntegralOrNullableIntegralType,
	/// but not arrays.
	/// </summary>
	internal static bool IsIntegerExpression(string expressionString)
	{
		string typeName, typeArguments, arraySuffix;
		if (TryGetExpressionType(expressionString, true, out typeName, out typeArguments, out arraySuffix, false) && IsIntegralOrNullableIntegralType(typeName, typeArguments) && arraySuffix.Length == 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Syntax-only test for integers: a top-level shift, an integral literal or an integral member
	/// access. typeCode reports what this call found. resultTypeCode is written only while it is
	/// still None, so a code the caller set earlier is kept; InferPrimitiveTypeCode starts it at
	/// None, so both come back equal.
	/// </summary>
	private static bool IsResultingInIntegerExpression(string expressionString, bool skipOperatorChecks, ref PrimitiveTypeCode resultTypeCode, out PrimitiveTypeCode typeCode)
	{
		typeCode = PrimitiveTypeCode.None;
		if (expressionString.Length == 0)
		{
			return false;
		}
		if (!skipOperatorChecks)
		{
			// A ">>" outside round and square brackets that does not close a generic list counts
			// as a shift and types the expression as int. So "x >> 2" gives Int, while the ">>" in
			// "List<List<int>>" is skipped.
			if (expressionString.IndexOf('>') > -1)
			{
				int shiftIndex = -1;
				while ((shiftIndex = StringFunctions.IndexOfOutsideLiterals(expressionString, ">>", shiftIndex + 1, false, true, false)) > -1)
				{
					if (!StringFunctions.IsInsideBrackets(expressionString, shiftIndex, ParenthesesType.Round) && !StringFunctions.IsInsideBrackets(expressionString, shiftIndex, ParenthesesType.Square) && StringFunctions.FindGenericOpen(expressionString, shiftIndex) == -1)
					{
						typeCode = PrimitiveTypeCode.Int;
						if (resultTypeCode == PrimitiveTypeCode.None)
						{
							resultTypeCode = typeCode;
						}
						return true;
					}
				}
			}
			// The same test for "<<", using FindGenericClose to skip generic openers.
			if (expressionString.IndexOf('<') > -1)
			{
				int shiftIndex = -1;
				while ((shiftIndex = StringFunctions.IndexOfOutsideLiterals(expressionString, "<<", shiftIndex + 1, false, true, false)) > -1)
				{
					if (!StringFunctions.IsInsideBrackets(expressionString, shiftIndex, ParenthesesType.Round) && !StringFunctions.IsInsideBrackets(expressionString, shiftIndex, ParenthesesType.Square) && StringFunctions.FindGenericClose(expressionString, shiftIndex) == -1)
					{
						typeCode = PrimitiveTypeCode.Int;
						if (resultTypeCode == PrimitiveTypeCode.None)
						{
							resultTypeCode = typeCode;
						}
						return true;
					}
				}
			}
		}
		// The literal's own code comes from NumericLiterals.IsIntegralLiteral and passes straight
		// through as the result.
		if (NumericLiterals.IsIntegralLiteral(expressionString, out typeCode))
		{
			if (resultTypeCode == PrimitiveTypeCode.None)
			{
				resultTypeCode = typeCode;
			}
			return true;
		}
		if (IsIntegralMemberAccess(expressionString, out typeCode))
		{
			if (resultTypeCode == PrimitiveTypeCode.None)
			{
				resultTypeCode = typeCode;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Folds one more integral operand into a running result for TryGetExpressionType's operand
	/// loop. UnsignedLong beats everything, then Long. UnsignedInt joined with SByte, Short or Int
	/// gives Long, and with None, Byte or UnsignedShort gives UnsignedInt; every other pair ends as
	/// Int. Trace: None then Byte gives Int, and Int then UnsignedInt gives Long, but UnsignedInt
	/// then Int stays UnsignedInt.
	/// </summary>
	private static void WidenIntegralType(PrimitiveTypeCode typeCode, ref PrimitiveTypeCode currentTypeCode)
	{
		if (currentTypeCode != PrimitiveTypeCode.UnsignedLong)
		{
			if (typeCode == PrimitiveTypeCode.UnsignedLong)
			{
				currentTypeCode = PrimitiveTypeCode.UnsignedLong;
				return;
			}
			if (currentTypeCode != PrimitiveTypeCode.Long)
			{
				if (typeCode == PrimitiveTypeCode.Long)
				{
					currentTypeCode = PrimitiveTypeCode.Long;
					return;
				}
				if (currentTypeCode != PrimitiveTypeCode.UnsignedInt)
				{
					if (typeCode == PrimitiveTypeCode.UnsignedInt)
					{
						if (currentTypeCode == PrimitiveTypeCode.SByte || currentTypeCode == PrimitiveTypeCode.Short || currentTypeCode == PrimitiveTypeCode.Int)
						{
							currentTypeCode = PrimitiveTypeCode.Long;
							return;
						}
						currentTypeCode = PrimitiveTypeCode.UnsignedInt;
						return;
					}
					currentTypeCode = PrimitiveTypeCode.Int;
				}
			}
		}
	}

	/// <summary>
	/// Ranks two codes rather than promoting them. The first of UnsignedLong, Long, UnsignedInt,
	/// Int, UnsignedShort, Short, Byte and SByte present in either argument wins. So (Int,
	/// UnsignedInt) gives UnsignedInt and (Short, UnsignedShort) gives UnsignedShort.
	/// </summary>
	internal static PrimitiveTypeCode GetWiderIntegralType(PrimitiveTypeCode firstTypeCode, PrimitiveTypeCode secondTypeCode)
	{
		if (firstTypeCode == PrimitiveTypeCode.UnsignedLong || secondTypeCode == PrimitiveTypeCode.UnsignedLong)
		{
			return PrimitiveTypeCode.UnsignedLong;
		}
		if (firstTypeCode == PrimitiveTypeCode.Long || secondTypeCode == PrimitiveTypeCode.Long)
		{
			return PrimitiveTypeCode.Long;
		}
		if (firstTypeCode == PrimitiveTypeCode.UnsignedInt || secondTypeCode == PrimitiveTypeCode.UnsignedInt)
		{
			return PrimitiveTypeCode.UnsignedInt;
		}
		if (firstTypeCode == PrimitiveTypeCode.Int || secondTypeCode == PrimitiveTypeCode.Int)
		{
			return PrimitiveTypeCode.Int;
		}
		if (firstTypeCode == PrimitiveTypeCode.UnsignedShort || secondTypeCode == PrimitiveTypeCode.UnsignedShort)
		{
			return PrimitiveTypeCode.UnsignedShort;
		}
		if (firstTypeCode == PrimitiveTypeCode.Short || secondTypeCode == PrimitiveTypeCode.Short)
		{
			return PrimitiveTypeCode.Short;
		}
		if (firstTypeCode == PrimitiveTypeCode.Byte || secondTypeCode == PrimitiveTypeCode.Byte)
		{
			return PrimitiveTypeCode.Byte;
		}
		if (firstTypeCode == PrimitiveTypeCode.SByte || secondTypeCode == PrimitiveTypeCode.SByte)
		{
			return PrimitiveTypeCode.SByte;
		}
		// With no integral code on either side, for example two Nones, the answer is Short.
		return PrimitiveTypeCode.Short;
	}

	/// <summary>
	/// For a call, the text before its last argument list must hold no '&lt;', '&gt;' or '=' and no
	/// "&amp;&amp;" or "||" outside literals, so comparisons and generic calls are left alone. A
	/// non-call must end with a name in PropertiesReturningPrimitiveTypes on a prefix that is not a
	/// known class, and it then yields Int.
	/// </summary>
	private static bool IsIntegralMemberAccess(string expressionString, out PrimitiveTypeCode typeCode)
	{
		typeCode = PrimitiveTypeCode.None;
		if (expressionString.Length == 0)
		{
			return false;
		}
		expressionString = expressionString.Replace("->", ".");

		if (expressionString[expressionString.Length - 1] == ')')
		{
			int index = StringFunctions.FindOpeningBracket(expressionString, expressionString.Length - 1, ParenthesesType.Round);
			if (index == -1)
			{
				return false;
			}
			string callerString = expressionString.Substring(0, index);
			if (callerString.IndexOf('<') == -1 && callerString.IndexOf('>') == -1 && callerString.IndexOf('=') == -1 && StringFunctions.IndexOfOutsideLiterals(callerString, "&&", 0, false, true, false) == -1 && StringFunctions.IndexOfOutsideLiterals(callerString, "||", 0, false, true, false) == -1)
			{
				foreach (PropertyData methodCallData in MethodCallsReturningPrimitiveTypes)
				{
					// A name matches when it follows a dot. The second test also accepts it
					// without a dot when the entry's PropertyNameRequiresPeriod is false.
					if (callerString.IndexOf('.') > -1 && StringHelper.EndsWithOrdinal(callerString, "." + methodCallData.PropertyName))
					{
						typeCode = methodCallData.TypeCode;
						return true;
					}
					if (!methodCallData.PropertyNameRequiresPeriod && StringHelper.EndsWithOrdinal(callerString, methodCallData.PropertyName))
					{
						typeCode = methodCallData.TypeCode;
						return true;
					}
				}
			}
		}
		else if (expressionString.IndexOf('<') == -1 && expressionString.IndexOf('>') == -1 && expressionString.IndexOf('=') == -1 && StringFunctions.IndexOfOutsideLiterals(expressionString, "&&", 0, false, true, false) == -1 && StringFunctions.IndexOfOutsideLiterals(expressionString, "||", 0, false, true, false) == -1)
		{
			foreach (string propertyReturningInteger in PropertiesReturningPrimitiveTypes)
			{
				if (StringHelper.EndsWithOrdinal(expressionString, "." + propertyReturningInteger))
				{
					// The prefix is cut by the length of the matched suffix, so "a.b.Length" gives
					// the prefix "a.b".
					string callerString = expressionString.Substring(0, expressionString.Length - ("." + propertyReturningInteger).Length);
					if (!cs2cpp_ClassesStructsInterfaces.ClassEntryExists(callerString))
					{
						typeCode = PrimitiveTypeCode.Int;
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Looser than IsIntegralMemberAccess: anything ending in ".Value" or "-&gt;Value" is also
	/// accepted, without looking at its type.
	/// </summary>
	internal static bool IsIntegralMemberOrValue(string expressionString)
	{
		PrimitiveTypeCode typeCode;
		if (IsIntegralMemberAccess(expressionString, out typeCode))
		{
			return true;
		}
		if (StringHelper.EndsWithOrdinal(expressionString, ".Value"))
		{
			return true;
		}
		if (StringHelper.EndsWithOrdinal(expressionString, "->Value"))
		{
			return true;
		}
		return false;
	}

	internal static bool IsIntegralType(string typeName)
	{
		return IsIntegralType(GetPrimitiveTypeCode(typeName));
	}

	/// <summary>
	/// typeCode is None whenever the name does not map to an integral code.
	/// </summary>
	private static bool IsIntegralType(string typeName, out PrimitiveTypeCode typeCode)
	{
		PrimitiveTypeCode primitiveTypeCode = GetPrimitiveTypeCode(typeName);
		if (IsIntegralType(primitiveTypeCode))
		{
			typeCode = primitiveTypeCode;
			return true;
		}
		typeCode = PrimitiveTypeCode.None;
		return false;
	}

	internal static bool IsIntegralType(PrimitiveTypeCode typeCode)
	{
		switch (typeCode)
		{
			case PrimitiveTypeCode.Int:
			case PrimitiveTypeCode.Long:
			case PrimitiveTypeCode.Short:
			case PrimitiveTypeCode.Byte:
			case PrimitiveTypeCode.SByte:
			case PrimitiveTypeCode.UnsignedInt:
			case PrimitiveTypeCode.UnsignedLong:
			case PrimitiveTypeCode.UnsignedShort:
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// Types narrower than int. TryGetExpressionType uses this to type a unary '-', '+' or '~' on
	/// such a value as int.
	/// </summary>
	internal static bool IsSmallIntegralType(PrimitiveTypeCode typeCode)
	{
		switch (typeCode)
		{
			case PrimitiveTypeCode.Short:
			case PrimitiveTypeCode.Byte:
			case PrimitiveTypeCode.SByte:
			case PrimitiveTypeCode.UnsignedShort:
				return true;
			default:
				return false;
		}
	}

	internal static bool IsSmallIntegralType(string typeName)
	{
		PrimitiveTypeCode typeCode = GetPrimitiveTypeCode(typeName);
		return IsSmallIntegralType(typeCode);
	}

	/// <summary>
	/// Recognises only the bare generic name, with type arguments held separately. "::" is compared
	/// as ".", and boost::optional and std::optional count only in native conversion.
	/// </summary>
	internal static bool IsNullableTypeName(string typeName)
	{
		if (typeName.Length > 0)
		{
			typeName = typeName.Replace("::", ".");
			if (typeName == "Nullable" || typeName == "System.Nullable")
			{
				return true;
			}
			if (ConversionController.IsNative)
			{
				if (typeName == "boost.optional" || typeName == "std.optional")
				{
					return true;
				}
			}
		}
		return false;
	}

	internal static bool IsNullableExpression(string expressionString)
	{
		string typeName, typeArguments, arraySuffix;
		if (TryGetExpressionType(expressionString, true, out typeName, out typeArguments, out arraySuffix, false) && IsNullableTypeName(typeName))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Also false when the type cannot be resolved, so it is not simply the negation of
	/// IsNullableExpression.
	/// </summary>
	internal static bool IsNonNullableExpression(string expressionString)
	{
		string typeName, typeArguments, arraySuffix;
		return TryGetExpressionType(expressionString, true, out typeName, out typeArguments, out arraySuffix, false) && !IsNullableTypeName(typeName);
	}

	/// <summary>
	/// Reads the first type argument of a Nullable type, so Nullable&lt;double&gt; values are
	/// numeric and Nullable&lt;bool&gt; values are not.
	/// </summary>
	internal static bool IsNullableNumericExpression(string expressionString)
	{
		string typeName, typeArguments, arraySuffix;
		if (TryGetExpressionType(expressionString, true, out typeName, out typeArguments, out arraySuffix, false) && IsNullableTypeName(typeName))
		{
			string underlyingTypeName = CodeLineHelper.GetFirstTypeParameter(typeArguments);
			return IsNumericType(underlyingTypeName);
		}
		return false;
	}

	internal static bool IsIntegralOrNullableIntegralExpression(string expressionString)
	{
		string typeName, typeArguments, arraySuffix;
		return TryGetExpressionType(expressionString, true, out typeName, out typeArguments, out arraySuffix, false) && IsIntegralOrNullableIntegralType(typeName, typeArguments);
	}

	internal static bool IsIntegralOrNullableIntegralType(string typeName, string typeArguments)
	{
		PrimitiveTypeCode typeCode;
		return IsIntegralOrNullableIntegralType(typeName, typeArguments, out typeCode);
	}

	/// <summary>
	/// Any generic type other than Nullable is rejected, so ("List", "&lt;int&gt;") is false while
	/// ("Nullable", "&lt;long&gt;") gives Long. A non-generic name is tested directly.
	/// </summary>
	internal static bool IsIntegralOrNullableIntegralType(string typeName, string typeArguments, out PrimitiveTypeCode typeCode)
	{
		string underlyingTypeName;
		if (typeArguments.Length > 0)
		{
			if (IsNullableTypeName(typeName))
			{
				underlyingTypeName = CodeLineHelper.GetFirstTypeParameter(typeArguments);
			}
			else
			{
				typeCode = PrimitiveTypeCode.None;
				return false;
			}
		}
		else
		{
			underlyingTypeName = typeName;
		}
		return IsIntegralType(underlyingTypeName, out typeCode);
	}

	/// <summary>
	/// Same shape as IsIntegralOrNullableIntegralType but tests for bool. The Char, IntPtr and
	/// UIntPtr variants below follow the same pattern.
	/// </summary>
	internal static bool IsBooleanOrNullableBooleanType(string typeName, string typeArguments)
	{
		string underlyingTypeName;
		if (typeArguments.Length > 0)
		{
			if (IsNullableTypeName(typeName))
			{
				underlyingTypeName = CodeLineHelper.GetFirstTypeParameter(typeArguments);
			}
			else
			{
				return false;
			}
		}
		else
		{
			underlyingTypeName = typeName;
		}
		return GetPrimitiveTypeCode(underlyingTypeName) == PrimitiveTypeCode.Boolean;
	}

	internal static bool IsCharOrNullableCharType(string typeName, string typeArguments)
	{
		string underlyingTypeName;
		if (typeArguments.Length > 0)
		{
			if (IsNullableTypeName(typeName))
			{
				underlyingTypeName = CodeLineHelper.GetFirstTypeParameter(typeArguments);
			}
			else
			{
				return false;
			}
		}
		else
		{
			underlyingTypeName = typeName;
		}
		return GetPrimitiveTypeCode(underlyingTypeName) == PrimitiveTypeCode.Char;
	}

	/// <summary>
	/// Exact spellings only; unlike GetPrimitiveTypeCode, "::" is not normalised here.
	/// </summary>
	internal static bool IsIntPtrType(string typeName)
	{
		return typeName == "IntPtr" || typeName == "System.IntPtr";
	}

	internal static bool IsIntPtrType(PrimitiveTypeCode typeCode)
	{
		return typeCode == PrimitiveTypeCode.IntPtr;
	}

	internal static bool IsUIntPtrType(string typeName)
	{
		return typeName == "UIntPtr" || typeName == "System.UIntPtr";
	}

	internal static bool IsUIntPtrType(PrimitiveTypeCode typeCode)
	{
		return typeCode == PrimitiveTypeCode.UIntPtr;
	}

	internal static bool IsIntPtrOrNullableIntPtrType(string typeName, string typeArguments)
	{
		string underlyingTypeName;
		if (typeArguments.Length > 0)
		{
			if (IsNullableTypeName(typeName))
			{
				underlyingTypeName = CodeLineHelper.GetFirstTypeParameter(typeArguments);
			}
			else
			{
				return false;
			}
		}
		else
		{
			underlyingTypeName = typeName;
		}
		return IsIntPtrType(underlyingTypeName);
	}

	internal static bool IsUIntPtrOrNullableUIntPtrType(string typeName, string typeArguments)
	{
		string underlyingTypeName;
		if (typeArguments.Length > 0)
		{
			if (IsNullableTypeName(typeName))
			{
				underlyingTypeName = CodeLineHelper.GetFirstTypeParameter(typeArguments);
			}
			else
			{
				return false;
			}
		}
		else
		{
			underlyingTypeName = typeName;
		}
		return IsUIntPtrType(underlyingTypeName);
	}

	internal static bool IsNumericType(string typeName)
	{
		return IsNumericType(GetPrimitiveTypeCode(typeName));
	}

	/// <summary>
	/// Numeric means the integral codes plus Double, Float and Decimal. Char, IntPtr and UIntPtr
	/// are excluded.
	/// </summary>
	internal static bool IsNumericType(PrimitiveTypeCode typeCode)
	{
		switch (typeCode)
		{
			case PrimitiveTypeCode.Int:
			case PrimitiveTypeCode.Long:
			case PrimitiveTypeCode.Short:
			case PrimitiveTypeCode.Byte:
			case PrimitiveTypeCode.SByte:
			case PrimitiveTypeCode.Double:
			case PrimitiveTypeCode.Float:
			case PrimitiveTypeCode.Decimal:
			case PrimitiveTypeCode.UnsignedInt:
			case PrimitiveTypeCode.UnsignedLong:
			case PrimitiveTypeCode.UnsignedShort:
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// Byte counts as unsigned and SByte does not.
	/// </summary>
	internal static bool IsUnsignedType(string typeName)
	{
		switch (GetPrimitiveTypeCode(typeName))
		{
			case PrimitiveTypeCode.Byte:
			case PrimitiveTypeCode.UnsignedInt:
			case PrimitiveTypeCode.UnsignedLong:
			case PrimitiveTypeCode.UnsignedShort:
				return true;
			default:
				return false;
		}
	}

	internal static bool IsUnsignedType(PrimitiveTypeCode typeCode)
	{
		switch (typeCode)
		{
			case PrimitiveTypeCode.Byte:
			case PrimitiveTypeCode.UnsignedInt:
			case PrimitiveTypeCode.UnsignedLong:
			case PrimitiveTypeCode.UnsignedShort:
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// Signed integral codes. IsIntegralArgumentCompatible uses this with IsUnsignedType to refuse
	/// signed-to-unsigned arguments.
	/// </summary>
	internal static bool IsSignedIntegralType(PrimitiveTypeCode typeCode)
	{
		switch (typeCode)
		{
			case PrimitiveTypeCode.Int:
			case PrimitiveTypeCode.Long:
			case PrimitiveTypeCode.Short:
			case PrimitiveTypeCode.SByte:
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// Any recognised spelling counts, including String and Object.
	/// </summary>
	internal static bool IsPrimitiveTypeName(string typeName)
	{
		return GetPrimitiveTypeCode(typeName) != PrimitiveTypeCode.None;
	}

	internal static bool IsPrimitiveValueType(string typeName)
	{
		return IsPrimitiveValueType(GetPrimitiveTypeCode(typeName));
	}

	/// <summary>
	/// Accepts only "System."-qualified spellings, because GetSystemPrimitiveTypeCode gives None
	/// for short names.
	/// </summary>
	internal static bool IsSystemPrimitiveValueType(string typeName)
	{
		PrimitiveTypeCode typeCode = GetSystemPrimitiveTypeCode(typeName);
		return IsPrimitiveValueType(typeCode);
	}

	/// <summary>
	/// Value types among the codes: every integral code, plus Double, Float, Decimal, Char,
	/// Boolean, Date, IntPtr and UIntPtr. String, Object and None are excluded.
	/// </summary>
	private static bool IsPrimitiveValueType(PrimitiveTypeCode typeCode)
	{
		if (IsIntegralType(typeCode))
		{
			return true;
		}
		switch (typeCode)
		{
			case PrimitiveTypeCode.Double:
			case PrimitiveTypeCode.Float:
			case PrimitiveTypeCode.Decimal:
			case PrimitiveTypeCode.Char:
			case PrimitiveTypeCode.Boolean:
			case PrimitiveTypeCode.Date:
			case PrimitiveTypeCode.IntPtr:
			case PrimitiveTypeCode.UIntPtr:
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// Maps any recognised spelling to its System name, for example "ULong" to "System.UInt64" and
	/// "float" to "System.Single". Text that starts with "System." once "::" is read as "." is
	/// returned as it is, and unrecognised names give an empty string.
	/// </summary>
	internal static string GetSystemTypeName(string typeName)
	{
		if (typeName.Length == 0)
		{
			return "";
		}
		typeName = typeName.Replace("::", ".");
		if (StringHelper.StartsWithOrdinal(typeName, "System."))
		{
			return typeName;
		}
		switch (GetPrimitiveTypeCode(typeName))
		{
			case PrimitiveTypeCode.String:
				return "System.String";
			case PrimitiveTypeCode.Boolean:
				return "System.Boolean";
			case PrimitiveTypeCode.Byte:
				return "System.Byte";
			case PrimitiveTypeCode.Char:
				return "System.Char";
			case PrimitiveTypeCode.Date:
				return "System.DateTime";
			case PrimitiveTypeCode.Decimal:
				return "System.Decimal";
			case PrimitiveTypeCode.Double:
				return "System.Double";
			case PrimitiveTypeCode.Float:
				return "System.Single";
			case PrimitiveTypeCode.Int:
				return "System.Int32";
			case PrimitiveTypeCode.Long:
				return "System.Int64";
			case PrimitiveTypeCode.Object:
				return "System.Object";
			case PrimitiveTypeCode.SByte:
				return "System.SByte";
			case PrimitiveTypeCode.Short:
				return "System.Int16";
			case PrimitiveTypeCode.UnsignedInt:
				return "System.UInt32";
			case PrimitiveTypeCode.UnsignedLong:
				return "System.UInt64";
			case PrimitiveTypeCode.UnsignedShort:
				return "System.UInt16";
			case PrimitiveTypeCode.IntPtr:
				return "System.IntPtr";
			case PrimitiveTypeCode.UIntPtr:
				return "System.UIntPtr";
			default:
				return "";
		}
	}

	/// <summary>
	/// Maps only C# keyword spellings to CLR names, such as "ulong" to "UInt64". Every other name,
	/// including VB spellings like "Integer", goes to CodeLineHelper.GetUnqualifiedName.
	/// </summary>
	internal static string GetClrTypeName(string typeName)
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
				return CodeLineHelper.GetUnqualifiedName(typeName);
		}
	}

	/// <summary>
	/// Central mapping from a spelling in any supported language to its code. Names are compared
	/// case-sensitively after "::" becomes ".", and unknown names or empty text give None.
	/// </summary>
	internal static PrimitiveTypeCode GetPrimitiveTypeCode(string typeName)
	{
		if (typeName.Length == 0)
		{
			return PrimitiveTypeCode.None;
		}
		typeName = typeName.Replace("::", ".");
		// For native C++ sources, the std string types and CString count as String. The special
		// prefixed names that GetTypeName emits for native integer types are read back to their
		// codes here.
		if (CSharpSource.SourceCodeType == CodeType.CPlusCode && ConversionController.IsNative)
		{
			if (typeName == "std.wstring" || typeName == "std.string" || typeName == "CString")
			{
				return PrimitiveTypeCode.String;
			}
			if (StringHelper.StartsWithOrdinal(typeName, "DorbevoTemp"))
			{
				if (typeName == "DorbevoTemplonglong")
				{
					return PrimitiveTypeCode.Long;
				}
				if (typeName == "DorbevoTempunsignedint")
				{
					return PrimitiveTypeCode.UnsignedInt;
				}
				if (typeName == "DorbevoTempunsignedshort")
				{
					return PrimitiveTypeCode.UnsignedShort;
				}
				if (typeName == "DorbevoTempunsignedlonglong")
				{
					return PrimitiveTypeCode.UnsignedLong;
				}
				if (typeName == "DorbevoTempchar")
				{
					return PrimitiveTypeCode.SByte;
				}
				if (typeName == "DorbevoTempunsignedchar")
				{
					return PrimitiveTypeCode.Byte;
				}
			}
		}
		// Spellings from C#, VB, Java and C++ share one table, so "Integer", "int" and "Int32" all
		// give Int. Java's BigDecimal maps to Decimal, and its date types map to Date.
		switch (typeName)
		{
			case "Integer":
			case "int":
			case "Int32":
			case "System.Int32":
				return PrimitiveTypeCode.Int;
			case "Long":
			case "long":
			case "Int64":
			case "System.Int64":
				return PrimitiveTypeCode.Long;
			case "Short":
			case "short":
			case "Int16":
			case "System.Int16":
				return PrimitiveTypeCode.Short;
			case "Byte":
			case "byte":
			case "System.Byte":
				return PrimitiveTypeCode.Byte;
			case "SByte":
			case "sbyte":
			case "System.SByte":
				return PrimitiveTypeCode.SByte;
			case "Double":
			case "double":
			case "System.Double":
				return PrimitiveTypeCode.Double;
			case "Single":
			case "float":
			case "System.Single":
				return PrimitiveTypeCode.Float;
			case "Decimal":
			case "decimal":
			case "System.Decimal":
			case "BigDecimal":
			case "java.math.BigDecimal":
				return PrimitiveTypeCode.Decimal;
			case "Char":
			case "char":
			case "wchar_t":
			case "System.Char":
				return PrimitiveTypeCode.Char;
			case "String":
			case "string":
			case "System.String":
				return PrimitiveTypeCode.String;
			case "Boolean":
			case "boolean":
			case "bool":
			case "System.Boolean":
				return PrimitiveTypeCode.Boolean;
			case "Date":
			case "java.util.Date":
			case "java.time.LocalDateTime":
			case "DateTime":
			case "System.DateTime":
				return PrimitiveTypeCode.Date;
			case "object":
			case "Object":
			case "System.Object":
				return PrimitiveTypeCode.Object;
			case "UInteger":
			case "UInt32":
			case "uint":
			case "System.UInt32":
				return PrimitiveTypeCode.UnsignedInt;
			case "ULong":
			case "UInt64":
			case "ulong":
			case "System.UInt64":
				return PrimitiveTypeCode.UnsignedLong;
			case "UShort":
			case "UInt16":
			case "ushort":
			case "System.UInt16":
				return PrimitiveTypeCode.UnsignedShort;
			case "IntPtr":
			case "System.IntPtr":
				return PrimitiveTypeCode.IntPtr;
			case "UIntPtr":
			case "System.UIntPtr":
				return PrimitiveTypeCode.UIntPtr;
			default:
				return PrimitiveTypeCode.None;
		}
	}

	/// <summary>
	/// Like GetPrimitiveTypeCode, but accepts only fully qualified "System." names, so "int" gives
	/// None.
	/// </summary>
	internal static PrimitiveTypeCode GetSystemPrimitiveTypeCode(string typeName)
	{
		if (typeName.Length == 0)
		{
			return PrimitiveTypeCode.None;
		}
		typeName = typeName.Replace("::", ".");
		switch (typeName)
		{
			case "System.Int32":
				return PrimitiveTypeCode.Int;
			case "System.Int64":
				return PrimitiveTypeCode.Long;
			case "System.Int16":
				return PrimitiveTypeCode.Short;
			case "System.Byte":
				return PrimitiveTypeCode.Byte;
			case "System.SByte":
				return PrimitiveTypeCode.SByte;
			case "System.Double":
				return PrimitiveTypeCode.Double;
			case "System.Single":
				return PrimitiveTypeCode.Float;
			case "System.Decimal":
				return PrimitiveTypeCode.Decimal;
			case "System.Char":
				return PrimitiveTypeCode.Char;
			case "System.String":
				return PrimitiveTypeCode.String;
			case "System.Boolean":
				return PrimitiveTypeCode.Boolean;
			case "System.DateTime":
				return PrimitiveTypeCode.Date;
			case "System.Object":
				return PrimitiveTypeCode.Object;
			case "System.UInt32":
				return PrimitiveTypeCode.UnsignedInt;
			case "System.UInt64":
				return PrimitiveTypeCode.UnsignedLong;
			case "System.UInt16":
				return PrimitiveTypeCode.UnsignedShort;
			case "System.IntPtr":
				return PrimitiveTypeCode.IntPtr;
			case "System.UIntPtr":
				return PrimitiveTypeCode.UIntPtr;
			default:
				return PrimitiveTypeCode.None;
		}
	}

	/// <summary>
	/// Matches exact spellings without "::" normalisation. Decimal, string, object, DateTime, the
	/// pointer types and VB-only spellings such as "Integer" are not in the list.
	/// </summary>
	internal static bool IsBuiltInValueTypeName(string typeName)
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
			default:
				return false;
		}
	}

	/// <summary>
	/// Spells a code in the source language set in CSharpSource.
	/// </summary>
	internal static string GetSourceTypeName(PrimitiveTypeCode typeCode)
	{
		return GetTypeName(typeCode, CSharpSource.SourceCodeType);
	}

	/// <summary>
	/// Spells a code in the target language. TryGetQueryExpressionType and
	/// TryGetCastOrConversionType use this, while TryGetExpressionType passes its chosen language
	/// to GetTypeName directly.
	/// </summary>
	internal static string GetTargetTypeName(PrimitiveTypeCode typeCode)
	{
		return GetTypeName(typeCode, CSharpSource.TargetCodeType);
	}

	/// <summary>
	/// Spells a code for one language. In most branches the final return is the C#-style keyword,
	/// which languages not handled earlier share. None and unlisted codes give an empty string.
	/// </summary>
	private static string GetTypeName(PrimitiveTypeCode typeCode, CodeType codeType)
	{
		switch (typeCode)
		{
			case PrimitiveTypeCode.Int:
				if (codeType == CodeType.VBCode)
				{
					return "Integer";
				}
				return "int";
			// C++ has two spellings. Native conversion uses a special prefixed name, which
			// GetPrimitiveTypeCode maps back; otherwise the CLR name is used.
			case PrimitiveTypeCode.Long:
				if (codeType == CodeType.VBCode)
				{
					return "Long";
				}
				if (codeType == CodeType.CPlusCode)
				{
					if (ConversionController.IsNative)
					{
						return "DorbevoTemplonglong";
					}
					return "Int64";
				}
				return "long";
			case PrimitiveTypeCode.Short:
				if (codeType == CodeType.VBCode)
				{
					return "Short";
				}
				return "short";
			case PrimitiveTypeCode.Byte:
				if (codeType == CodeType.VBCode)
				{
					return "Byte";
				}
				if (codeType == CodeType.JavaCode)
				{
					return "byte";
				}
				if (codeType == CodeType.CPlusCode)
				{
					if (ConversionController.IsNative)
					{
						return "DorbevoTempunsignedchar";
					}
					return "Byte";
				}
				return "byte";
			case PrimitiveTypeCode.SByte:
				if (codeType == CodeType.VBCode)
				{
					return "SByte";
				}
				if (codeType == CodeType.JavaCode)
				{
					return "sbyte";
				}
				if (codeType == CodeType.CPlusCode)
				{
					if (ConversionController.IsNative)
					{
						return "DorbevoTempchar";
					}
					return "SByte";
				}
				return "sbyte";
			case PrimitiveTypeCode.Double:
				if (codeType == CodeType.VBCode)
				{
					return "Double";
				}
				return "double";
			case PrimitiveTypeCode.Float:
				if (codeType == CodeType.VBCode)
				{
					return "Single";
				}
				return "float";
			case PrimitiveTypeCode.Decimal:
				if (codeType == CodeType.VBCode || codeType == CodeType.CPlusCode)
				{
					return "Decimal";
				}
				if (codeType == CodeType.JavaCode)
				{
					return "java.math.BigDecimal";
				}
				return "decimal";
			case PrimitiveTypeCode.Char:
				if (codeType == CodeType.VBCode)
				{
					return "Char";
				}
				if (codeType == CodeType.CPlusCode)
				{
					if (ConversionController.IsNative)
					{
						return "wchar_t";
					}
					return "Char";
				}
				return "char";
			// Only C# uses the lower-case keyword; every other language gets "String".
			case PrimitiveTypeCode.String:
				if (codeType == CodeType.CSharpCode)
				{
					return "string";
				}
				return "String";
			case PrimitiveTypeCode.Boolean:
				if (codeType == CodeType.VBCode)
				{
					return "Boolean";
				}
				if (codeType == CodeType.JavaCode)
				{
					return "boolean";
				}
				return "bool";
			// Date is spelled per language: java.time.LocalDateTime for Java, the qualified
			// System.DateTime for C#, Date for VB and DateTime otherwise.
			case PrimitiveTypeCode.Date:
				if (codeType == CodeType.JavaCode)
				{
					return "java.time.LocalDateTime";
				}
				if (codeType == CodeType.CSharpCode)
				{
					return "System.DateTime";
				}
				if (codeType == CodeType.VBCode)
				{
					return "Date";
				}
				return "DateTime";
			case PrimitiveTypeCode.Object:
				if (codeType == CodeType.CSharpCode)
				{
					return "object";
				}
				return "Object";
			case PrimitiveTypeCode.UnsignedInt:
				if (codeType == CodeType.VBCode)
				{
					return "UInteger";
				}
				if (codeType == CodeType.JavaCode)
				{
					return "uint";
				}
				if (codeType == CodeType.CPlusCode)
				{
					if (ConversionController.IsNative)
					{
						return "DorbevoTempunsignedint";
					}
					return "UInt32";
				}
				return "uint";
			case PrimitiveTypeCode.UnsignedLong:
				if (codeType == CodeType.VBCode)
				{
					return "ULong";
				}
				if (codeType == CodeType.JavaCode)
				{
					return "ulong";
				}
				if (codeType == CodeType.CPlusCode)
				{
					if (ConversionController.IsNative)
					{
						return "DorbevoTempunsignedlonglong";
					}
					return "UInt64";
				}
				return "ulong";
			case PrimitiveTypeCode.UnsignedShort:
				if (codeType == CodeType.VBCode)
				{
					return "UShort";
				}
				if (codeType == CodeType.JavaCode)
				{
					return "ushort";
				}
				if (codeType == CodeType.CPlusCode)
				{
					if (ConversionController.IsNative)
					{
						return "DorbevoTempunsignedshort";
					}
					return "UInt16";
				}
				return "ushort";
			// Pointer-sized types use the qualified System name in every language.
			case PrimitiveTypeCode.IntPtr:
				return "System.IntPtr";
			case PrimitiveTypeCode.UIntPtr:
				return "System.UIntPtr";
			default:
				return "";
		}
	}

	/// <summary>
	/// Types an unsuffixed numeric literal by its value. An exponent, a '.' or a double reading
	/// larger than the ParseULong reading makes it Double. A value that ParseULong reads as
	/// positive while ParseLong gives 0 is UnsignedLong. A value larger as long than as int is
	/// Long, and anything else is Int.
	/// </summary>
	private static PrimitiveTypeCode GetNumericLiteralType(string literalString)
	{
		if (NumericConverter.IsFloatNumberWithExponent(literalString))
		{
			return PrimitiveTypeCode.Double;
		}
		if (literalString.IndexOf('.') > -1)
		{
			return PrimitiveTypeCode.Double;
		}
		if (NumericConverter.GetDoubleFromNumber(literalString) > NumericConverter.ParseULong(literalString))
		{
			return PrimitiveTypeCode.Double;
		}
		if (NumericConverter.ParseULong(literalString) > 0ul && NumericConverter.ParseLong(literalString) == 0L)
		{
			return PrimitiveTypeCode.UnsignedLong;
		}
		if (NumericConverter.ParseLong(literalString) > NumericConverter.ParseInt(literalString))
		{
			return PrimitiveTypeCode.Long;
		}
		return PrimitiveTypeCode.Int;
	}

	/// <summary>
	/// Returns only the bare type name, dropping type arguments and array suffix, or an empty
	/// string when the type is unknown.
	/// </summary>
	internal static string GetExpressionType(string expressionString, bool allowMemberLookup)
	{
		string typeName, typeArguments, arraySuffix;
		if (TryGetExpressionType(expressionString, allowMemberLookup, out typeName, out typeArguments, out arraySuffix, false))
		{
			return typeName;
		}
		return "";
	}

	/// <summary>
	/// Array-typed expressions give None here, unlike GetExpressionPrimitiveTypeCode, which reads
	/// the element name of an array type as if it were scalar.
	/// </summary>
	internal static PrimitiveTypeCode GetExpressionTypeCode(string expressionString)
	{
		if (expressionString.Length == 0)
		{
			return PrimitiveTypeCode.None;
		}
		string typeName, typeArguments, arraySuffix;
		if (TryGetExpressionType(expressionString, true, out typeName, out typeArguments, out arraySuffix, false) && arraySuffix.Length == 0)
		{
			return GetPrimitiveTypeCode(typeName);
		}
		return PrimitiveTypeCode.None;
	}

	internal static PrimitiveTypeCode GetExpressionPrimitiveTypeCode(string expressionString)
	{
		return GetPrimitiveTypeCode(GetExpressionType(expressionString, true));
	}

	/// <summary>
	/// Syntax-only inference, used by TryGetExpressionType after casts fail. The tests run in this
	/// order: boolean, string, char, integer, numeric literal, IntPtr.Zero, special argument-less
	/// methods and Math calls; the first match wins. The order matters: "s.Length &gt; 0" must be
	/// found boolean before the integer test sees its Length.
	/// </summary>
	private static PrimitiveTypeCode InferPrimitiveTypeCode(string expressionString, bool skipOperatorChecks)
	{
		if (IsResultingInBooleanExpression(expressionString, skipOperatorChecks))
		{
			return PrimitiveTypeCode.Boolean;
		}
		if (IsResultingInStringExpression(expressionString))
		{
			return PrimitiveTypeCode.String;
		}
		if (IsCharacterExpression(expressionString))
		{
			return PrimitiveTypeCode.Char;
		}
		PrimitiveTypeCode integralTypeCode;
		PrimitiveTypeCode resultTypeCode = PrimitiveTypeCode.None;
		// resultTypeCode starts at None, so it comes back equal to the detected integral code.
		if (IsResultingInIntegerExpression(expressionString, skipOperatorChecks, ref resultTypeCode, out integralTypeCode))
		{
			return resultTypeCode;
		}
		PrimitiveTypeCode literalTypeCode;
		// A code that NumericLiterals reports for the literal wins; otherwise
		// GetNumericLiteralType decides from the value.
		if (NumericLiterals.IsNumericLiteral(expressionString, out literalTypeCode))
		{
			if (literalTypeCode != PrimitiveTypeCode.None)
			{
				return literalTypeCode;
			}
			return GetNumericLiteralType(expressionString);
		}
		if (expressionString.IndexOf('.') > 0 && StringHelper.EndsWithOrdinal(expressionString, ".Zero"))
		{
			if (expressionString == "IntPtr.Zero" || expressionString == "System.IntPtr.Zero")
			{
				return PrimitiveTypeCode.IntPtr;
			}
			if (expressionString == "UIntPtr.Zero" || expressionString == "System.UIntPtr.Zero")
			{
				return PrimitiveTypeCode.UIntPtr;
			}
		}
		// Argument-less calls ending with one of AssemblyTypeHelper.SpecialMethodNames are typed
		// as Object.
		if (expressionString.IndexOf('(') > -1 && StringHelper.EndsWithOrdinal(expressionString, "()"))
		{
			foreach (string methodReturningObject in AssemblyTypeHelper.SpecialMethodNames)
			{
				if (StringHelper.EndsWithOrdinal(expressionString, methodReturningObject + "()"))
				{
					return PrimitiveTypeCode.Object;
				}
			}
		}
		// Math calls take the fully resolved type of their first argument, but only when the
		// call's closing bracket ends the text. So "Math.Abs(x) + 1" is not handled here.
		if (expressionString.IndexOf('(') > -1 && expressionString.IndexOf('.') > -1)
		{
			if (StringHelper.StartsWithOrdinal(expressionString, "Math.") || StringHelper.StartsWithOrdinal(expressionString, "System.Math."))
			{
				foreach (string mathMethod in MathMethodsReturningIntegralTypes)
				{
					if (StringHelper.StartsWithOrdinal(expressionString, "Math." + mathMethod + "(") || StringHelper.StartsWithOrdinal(expressionString, "System.Math." + mathMethod + "("))
					{
						int openParensIndex = expressionString.IndexOf('(');
						int closeParensIndex = StringFunctions.FindClosingBracket(expressionString, openParensIndex, ParenthesesType.Round);
						if (closeParensIndex > -1 && closeParensIndex == expressionString.Length - 1)
						{
							string argumentsString = StringFunctions.GetBracketContents(expressionString, openParensIndex, closeParensIndex).Trim();
							if (argumentsString.Length > 0)
							{
								// SplitOutsideNesting keeps commas inside nested brackets
								// together, so "Math.Max(f(a, b), c)" yields "f(a, b)" as the
								// first argument.
								string firstArgument = StringFunctions.SplitOutsideNesting(argumentsString, ',')[0];
								return GetExpressionPrimitiveTypeCode(firstArgument);
							}
						}
					}
				}
			}
		}
		return PrimitiveTypeCode.None;
	}

	/// <summary>
	/// Empties only the whole-expression caches; cast and creation results survive until
	/// ClearSubexpressionTypeCaches runs.
	/// </summary>
	internal static void ClearExpressionTypeCache()
	{
		expressionTypeCache.Clear();
		sourceExpressionTypeCache.Clear();
	}

	/// <summary>
	/// Empties the cast and creation caches for both languages; the whole-expression caches are
	/// left to ClearExpressionTypeCache.
	/// </summary>
	internal static void ClearSubexpressionTypeCaches()
	{
		castTypeCache.Clear();
		sourceCastTypeCache.Clear();
		creationTypeCache.Clear();
		sourceCreationTypeCache.Clear();
	}

	/// <summary>
	/// Resolves an expression's type as name, type arguments and array suffix. The steps run in
	/// this order: caches, null, logical operators, binary operators, '??' and ternaries, casts and
	/// conversions, syntax inference, object creation, array initializers, queries,
	/// ToDictionary/ToList/ToArray calls, declared method return types, declared variables, and
	/// finally an int guess for unary or increment forms. useSourceLanguage selects the
	/// source-language caches and spellings; recursive calls use the defaults.
	/// </summary>
	internal static bool TryGetExpressionType(string expressionString, bool allowMemberLookup, out string typeName, out string typeArguments, out string arraySuffix, bool useSourceLanguage = false)
	{
		typeName = "";
		typeArguments = "";
		arraySuffix = "";
		expressionString = expressionString.Trim();
		if (expressionString.Length == 0)
		{
			return false;
		}
		// The key is the trimmed text before any rewriting below, so "(x)" and "x" are cached
		// separately.
		string cacheKey = expressionString;
		CodeType codeType;
		if (useSourceLanguage)
		{
			codeType = CSharpSource.SourceCodeType;
		}
		else
		{
			codeType = CSharpSource.TargetCodeType;
		}

		Dictionary<string, ExpressionTypeInfo> expressionCache, castCache, creationCache;
		if (useSourceLanguage)
		{
			expressionCache = sourceExpressionTypeCache;
			castCache = sourceCastTypeCache;
			creationCache = sourceCreationTypeCache;
		}
		else
		{
			expressionCache = expressionTypeCache;
			castCache = castTypeCache;
			creationCache = creationTypeCache;
		}

		bool castCacheHit;
		ExpressionTypeInfo cacheEntry;
		// A cached cast or creation type answers at once. A cached null only marks that step as
		// already failed, so the expression cache is still consulted.
		if (castCache.TryGetValue(cacheKey, out cacheEntry))
		{
			castCacheHit = true;
			if (cacheEntry != null)
			{
				typeName = cacheEntry.TypeName;
				typeArguments = cacheEntry.TypeArguments;
				arraySuffix = cacheEntry.ArraySuffix;
				return true;
			}
		}
		else
		{
			castCacheHit = false;
		}
		bool creationCacheHit;
		if (creationCache.TryGetValue(cacheKey, out cacheEntry))
		{
			creationCacheHit = true;
			if (cacheEntry != null)
			{
				typeName = cacheEntry.TypeName;
				typeArguments = cacheEntry.TypeArguments;
				arraySuffix = cacheEntry.ArraySuffix;
				return true;
			}
		}
		else
		{
			creationCacheHit = false;
		}
		// A null entry, stored for the null keyword and for malformed array initializers, returns
		// false at once.
		if (expressionCache.TryGetValue(cacheKey, out cacheEntry))
		{
			if (cacheEntry == null)
			{
				return false;
			}
			typeName = cacheEntry.TypeName;
			typeArguments = cacheEntry.TypeArguments;
			arraySuffix = cacheEntry.ArraySuffix;
			return true;
		}

		RemoveOuterParentheses(ref expressionString);
		if (expressionString.Length == 0)
		{
			return false;
		}
		// The null keyword has no type of its own, and this miss is cached.
		if (expressionString == CSharpKeywords.Null)
		{
			expressionCache.Add(cacheKey, null);
			return false;
		}
		// C++ scope and member separators are read as '.' from here on.
		expressionString = expressionString.Replace("::", ".").Replace("->", ".");

		bool hasUnaryOperator = false;
		bool hasIncrementOperator = false;
		// A leading unary sign or '~' is removed and remembered, and later steps type a small
		// integral operand under it as int: "-b" with b a byte gives int. Postfix "++" and "--"
		// are stripped as well.
		if (expressionString[0] == '-' || expressionString[0] == '+')
		{
			expressionString = expressionString.Substring(1).TrimStart();
			hasUnaryOperator = true;
		}
		else if (expressionString[0] == '~')
		{
			expressionString = expressionString.Substring(1).TrimStart();
			hasUnaryOperator = true;
		}
		if (StringHelper.EndsWithOrdinal(expressionString, "++"))
		{
			expressionString = expressionString.TrimEnd('+');
			hasIncrementOperator = true;
		}
		else if (StringHelper.EndsWithOrdinal(expressionString, "--"))
		{
			expressionString = expressionString.TrimEnd('-');
			hasIncrementOperator = true;
		}

		// An '=' outside literals, from an assignment or a comparison, rules out the final
		// unary/increment int guess. A binary operator split below clears the flag too.
		bool isSimpleExpression = StringFunctions.IndexOfOutsideLiterals(expressionString, '=', 0, false) == -1;
		// Text starting with the From keyword skips operator splitting, and InferPrimitiveTypeCode
		// skips its operator checks for it.
		bool isQueryExpression = StringHelper.StartsWithOrdinal(expressionString, CSharpKeywords.From + " ");
		if (!isQueryExpression)
		{
			// A sign that follows another arithmetic operator is dropped so the split below does
			// not yield an empty operand. So "a * -b" becomes "a * b" and "a - -b" becomes "a -
			// b".
			foreach (char signCharacter in new[] {'+', '-'})
			{
				int signIndex = -1;
				while ((signIndex = expressionString.IndexOf(signCharacter, signIndex + 1)) > 0)
				{
					switch (StringFunctions.PreviousNonWhitespaceChar(expressionString, signIndex - 1))
					{
						case '*':
						case '+':
						case '-':
						case '/':
							expressionString = expressionString.Remove(signIndex, 1);
							break;
					}
				}
			}

			// A top-level "&&" or "||" outside round brackets makes the whole expression bool.
			int andIndex = StringFunctions.IndexOfOutsideLiterals(expressionString, "&&", 0, false, true, false);
			if (andIndex > -1 && !StringFunctions.IsInsideBrackets(expressionString, andIndex, ParenthesesType.Round))
			{
				typeName = GetTypeName(PrimitiveTypeCode.Boolean, codeType);
				expressionCache.Add(cacheKey, new ExpressionTypeInfo(typeName, "", ""));
				return true;
			}
			int orIndex = StringFunctions.IndexOfOutsideLiterals(expressionString, "||", 0, false, true, false);
			if (orIndex > -1 && !StringFunctions.IsInsideBrackets(expressionString, orIndex, ParenthesesType.Round))
			{
				typeName = GetTypeName(PrimitiveTypeCode.Boolean, codeType);
				expressionCache.Add(cacheKey, new ExpressionTypeInfo(typeName, "", ""));
				return true;
			}

			// An operator found only at index 0 is ignored, because leading signs were stripped
			// above. Each split's operands are typed recursively, and their combination decides
			// the type.
			foreach (char operatorCharacter in pointerMathOperators)
			{
				if (expressionString.IndexOf(operatorCharacter) > 0)
				{
					string[] operands = StringFunctions.SplitOutsideNesting(expressionString, operatorCharacter);
					if (operands.Length > 1)
					{
						// A '-' whose following piece starts with '>' belongs to an arrow, not a
						// subtraction, so this operator is skipped.
						if (operatorCharacter == '-')
						{
							bool isMemberArrow = false;
							for (int operandIndex = 1; operandIndex < operands.Length; operandIndex++)
							{
								if (StringHelper.StartsWithChar(operands[operandIndex].TrimStart(), '>'))
								{
									isMemberArrow = true;
									break;
								}
							}
							if (isMemberArrow)
							{
								continue;
							}
						}
						isSimpleExpression = false;

						bool isBitwiseOperation = false;
						// '&' and '|' count as bitwise here, which lets an unresolved operand
						// still give int. '^' counts as bitwise only when the split yields exactly
						// three pieces and the first or last one resolves as an integer.
						switch (operatorCharacter)
						{
							case '&':
							case '|':
								isBitwiseOperation = true;
								break;
							case '^':
								if (operands.Length == 3)
								{
									if (IsIntegerExpression(operands[0].Trim()) || IsIntegerExpression(operands[2].Trim()))
									{
										isBitwiseOperation = true;
									}
									else
									{
										isBitwiseOperation = false;
									}
								}
								else
								{
									isBitwiseOperation = false;
								}
								break;
						}

						bool hasUnresolvedOperand = false;
						bool hasDouble = false;
						bool hasFloat = false;
						bool hasDecimal = false;
						int characterCount = 0;
						PrimitiveTypeCode integralTypeCode = PrimitiveTypeCode.None;
						foreach (string operand in operands)
						{
							// Empty pieces from a '^' split are ignored.
							if (operatorCharacter == '^' && operand.Trim().Length == 0)
							{
								continue;
							}
							// An operand that is unresolved, generic or an array stops the scan
							// and marks the split as unresolved.
							if (!TryGetExpressionType(operand.Trim(), allowMemberLookup, out typeName, out typeArguments, out arraySuffix, false) || typeArguments.Length > 0 || arraySuffix.Length > 0)
							{
								hasUnresolvedOperand = true;
								break;
							}
							PrimitiveTypeCode operandTypeCode = GetPrimitiveTypeCode(typeName);
							// A string operand under '+' or '&' makes the whole expression that
							// string type, so concatenating a string with a number gives string.
							if (operandTypeCode == PrimitiveTypeCode.String)
							{
								if (operatorCharacter == '+' || operatorCharacter == '&')
								{
									expressionCache.Add(cacheKey, new ExpressionTypeInfo(typeName, "", ""));
									return true;
								}
							}
							// Floating and decimal operands are only flagged. Integral operands
							// after a double or float are not widened.
							if (operandTypeCode == PrimitiveTypeCode.Double)
							{
								hasDouble = true;
								continue;
							}
							if (operandTypeCode == PrimitiveTypeCode.Float)
							{
								hasFloat = true;
								continue;
							}
							if (operandTypeCode == PrimitiveTypeCode.Decimal)
							{
								hasDecimal = true;
								continue;
							}
							if (IsIntegralType(operandTypeCode))
							{
								if (hasDouble || hasFloat)
								{
									continue;
								}
								WidenIntegralType(operandTypeCode, ref integralTypeCode);
								continue;
							}
							// Char operands are only counted; they decide the type only when every
							// operand is a char.
							if (operandTypeCode == PrimitiveTypeCode.Char)
							{
								characterCount++;
								continue;
							}
							// A non-primitive operand seen before any numeric or char operand
							// decides the type at once, for example an operator applied to two
							// instances of a declared class. Seen after a numeric operand, it
							// makes the split unresolved.
							if (characterCount == 0 && !hasDouble && !hasFloat && !hasDecimal && integralTypeCode == PrimitiveTypeCode.None)
							{
								expressionCache.Add(cacheKey, new ExpressionTypeInfo(typeName, "", ""));
								return true;
							}
							hasUnresolvedOperand = true;
							break;
						}

						// For an unresolved split, a double seen earlier still gives double and a
						// bitwise split gives int. Any other split ends the operator search so
						// later steps can try the whole text.
						if (hasUnresolvedOperand)
						{
							if (hasDouble)
							{
								typeName = GetTypeName(PrimitiveTypeCode.Double, codeType);
								expressionCache.Add(cacheKey, new ExpressionTypeInfo(typeName, "", ""));
								return true;
							}
							if (!isBitwiseOperation)
							{
								break;
							}
							typeName = GetTypeName(PrimitiveTypeCode.Int, codeType);
							expressionCache.Add(cacheKey, new ExpressionTypeInfo(typeName, "", ""));
							return true;
						}
						// Resolved splits take the widest kind seen, in the order double, float,
						// decimal, integral. For example "i + 1.5" gives double, and "b1 + b2"
						// with two bytes gives int through WidenIntegralType.
						if (hasDouble)
						{
							typeName = GetTypeName(PrimitiveTypeCode.Double, codeType);
							expressionCache.Add(cacheKey, new ExpressionTypeInfo(typeName, "", ""));
							return true;
						}
						if (hasFloat)
						{
							typeName = GetTypeName(PrimitiveTypeCode.Float, codeType);
							expressionCache.Add(cacheKey, new ExpressionTypeInfo(typeName, "", ""));
							return true;
						}
						if (hasDecimal)
						{
							typeName = GetTypeName(PrimitiveTypeCode.Decimal, codeType);
							expressionCache.Add(cacheKey, new ExpressionTypeInfo(typeName, "", ""));
							return true;
						}
						if (integralTypeCode != PrimitiveTypeCode.None)
						{
							typeName = GetTypeName(integralTypeCode, codeType);
							expressionCache.Add(cacheKey, new ExpressionTypeInfo(typeName, "", ""));
							return true;
						}
						// A split of only chars, as in "c1 - c2", gives int. A split matching none
						// of these rules moves on to the next operator.
						if (characterCount == operands.Length)
						{
							typeName = GetTypeName(PrimitiveTypeCode.Int, codeType);
							expressionCache.Add(cacheKey, new ExpressionTypeInfo(typeName, "", ""));
							return true;
						}
					}
				}
			}
		}

		// With "??", the type is that of the right operand. Otherwise a '?' followed later by a
		// ':' makes the text after the last ':' the false branch, and its type is taken.
		int coalesceIndex = StringFunctions.IndexOfOutsideLiterals(expressionString, "??", 0, false, true, false);
		if (coalesceIndex > -1)
		{
			if (coalesceIndex + "??".Length < expressionString.Length)
			{
				string rightOperand = expressionString.Substring(coalesceIndex + "??".Length).Trim();
				if (TryGetExpressionType(rightOperand, true, out typeName, out typeArguments, out arraySuffix, false))
				{
					expressionCache.Add(cacheKey, new ExpressionTypeInfo(typeName, typeArguments, arraySuffix));
					return true;
				}
			}
		}
		else
		{
			int questionMarkIndex = StringFunctions.IndexOfOutsideLiterals(expressionString, '?', 0, false);
			if (questionMarkIndex > -1)
			{
				int colonIndex = StringFunctions.LastIndexOfOutsideLiterals(expressionString, ':', expressionString.Length - 1);
				if (colonIndex > -1 && colonIndex > questionMarkIndex && colonIndex + 1 < expressionString.Length)
				{
					string falseOperand = expressionString.Substring(colonIndex + 1).Trim();
					if (TryGetExpressionType(falseOperand, true, out typeName, out typeArguments, out arraySuffix, false))
					{
						expressionCache.Add(cacheKey, new ExpressionTypeInfo(typeName, typeArguments, arraySuffix));
						return true;
					}
				}
			}
		}

		// Skipped when the cast cache already holds a miss for this text. Otherwise the result,
		// hit or miss, is stored in the cast cache rather than the expression cache.
		if (!castCacheHit)
		{
			if (TryGetCastOrConversionType(expressionString, out typeName, out typeArguments, out arraySuffix))
			{
				if (typeArguments.Length == 0 && arraySuffix.Length == 0)
				{
					// A unary operator on a cast to a small type gives int, as in "-(short)x".
					if (hasUnaryOperator && IsSmallIntegralType(typeName))
					{
						typeName = GetTypeName(PrimitiveTypeCode.Int, codeType);
					}
				}
				castCache.Add(cacheKey, new ExpressionTypeInfo(typeName, typeArguments, arraySuffix));
				return true;
			}
			castCache.Add(cacheKey, null);
		}

		// The inferred primitive type is returned without caching, so it is recomputed on each
		// call.
		PrimitiveTypeCode primitiveTypeCode = InferPrimitiveTypeCode(expressionString, isQueryExpression);
		if (primitiveTypeCode != PrimitiveTypeCode.None)
		{
			if (hasUnaryOperator && IsSmallIntegralType(primitiveTypeCode))
			{
				typeName = GetTypeName(PrimitiveTypeCode.Int, codeType);
			}
			else
			{
				typeName = GetTypeName(primitiveTypeCode, codeType);
			}
			return true;
		}

		// Object creation covers "new T(...)", except the anonymous "new {", and a call-like
		// "T(...)" spanning the whole text where T spells a primitive value type, such as
		// "int(x)", kept as written. A miss is cached in the creation cache.
		if (!creationCacheHit)
		{
			if (StringHelper.StartsWithOrdinal(expressionString, "new ") && !StringHelper.StartsWithOrdinal(expressionString, "new {"))
			{
				ParseObjectCreationType(expressionString, out typeName, out typeArguments, out arraySuffix);
				creationCache.Add(cacheKey, new ExpressionTypeInfo(typeName, typeArguments, arraySuffix));
				return true;
			}
			string leadingName = IdentifierHelper.GetLeadingQualifiedIdentifier(expressionString);
			if (leadingName.Length > 0 && expressionString.Length > leadingName.Length && StringFunctions.NextNonWhitespaceChar(expressionString, leadingName.Length) == '(')
			{
				int openParensIndex = expressionString.IndexOf('(', leadingName.Length);
				if (StringFunctions.FindClosingBracket(expressionString, openParensIndex, ParenthesesType.Round) == expressionString.Length - 1 && IsPrimitiveValueType(leadingName))
				{
					typeName = leadingName;
					creationCache.Add(cacheKey, new ExpressionTypeInfo(typeName, typeArguments, arraySuffix));
					return true;
				}
			}
			creationCache.Add(cacheKey, null);
		}

		// Array initializers: text starting with '{', or for C# sources the implicitly typed
		// "new[]" form, is typed from its first element.
		if (expressionString[0] == '{' || (CSharpSource.SourceCodeType == CodeType.CSharpCode && expressionString.IndexOf('[') > -1 && StringHelper.StartsWithOrdinal(StringHelper.RemoveWhitespace(expressionString), CSharpKeywords.New + "[")))
		{
			bool isElementAccess = false;
			string initializerString;
			// For C#, the text after the bracket pair must start with '{'; a missing bracket or
			// brace is cached as a miss. A trailing ']' after the braces, as in "new[] {1, 2}[0]",
			// means element access, so no array suffix is added.
			if (CSharpSource.SourceCodeType == CodeType.CSharpCode)
			{
				int openBracketIndex = expressionString.IndexOf('[');
				int closeBracketIndex = StringFunctions.FindClosingBracket(expressionString, openBracketIndex, ParenthesesType.Square);
				if (closeBracketIndex == -1)
				{
					expressionCache.Add(cacheKey, null);
					return false;
				}
				initializerString = expressionString.Substring(closeBracketIndex + 1).TrimStart();
				if (!StringHelper.StartsWithChar(initializerString, '{'))
				{
					expressionCache.Add(cacheKey, null);
					return false;
				}
				isElementAccess = StringHelper.EndsWithChar(initializerString, ']');
			}
			else
			{
				initializerString = expressionString;
			}

			// The count of leading braces gives the rank. "{{1, 2}, {3, 4}}" has rank 2, and its
			// first element group starts at the inner brace.
			int firstElementStartIndex = 0;
			int rank = 1;
			for (int index = 1; index < initializerString.Length; index++)
			{
				if (!char.IsWhiteSpace(initializerString[index]))
				{
					if (initializerString[index] != '{')
					{
						break;
					}
					firstElementStartIndex = index;
					rank++;
				}
			}

			// Empty braces give no element to type, and the method goes on to the later steps.
			string firstElementsString = StringFunctions.GetBracketContents(initializerString, firstElementStartIndex, ParenthesesType.Curly).Trim();
			if (firstElementsString.Length > 0)
			{
				string[] elementExpressions = StringFunctions.SplitOutsideNesting(firstElementsString, ',');
				string firstElement = elementExpressions[0].Trim();
				// VB anonymous objects starting with "new With" are not typed from their first
				// element. If the first element cannot be resolved, the element type is object.
				if (CSharpSource.SourceCodeType != CodeType.VBCode || !StringHelper.StartsWithOrdinal(firstElement, "new With"))
				{
					string elementTypeName, elementTypeArguments, elementArraySuffix;
					if (TryGetExpressionType(firstElement, true, out elementTypeName, out elementTypeArguments, out elementArraySuffix, false))
					{
						typeName = elementTypeName;
						typeArguments = elementTypeArguments;
						if (!isElementAccess)
						{
							arraySuffix = elementArraySuffix;
						}
					}
					else
					{
						typeName = GetTypeName(PrimitiveTypeCode.Object, codeType);
					}
					// The suffix appends rank - 1 commas to the element's own suffix, in the
					// source language's bracket style. "{1, 2}" of ints gives "int" with "[]",
					// rank 2 gives "[,]", and a VB source gives "(,)".
					if (!isElementAccess)
					{
						if (CSharpSource.SourceCodeType == CodeType.VBCode)
						{
							arraySuffix = arraySuffix + "(" + StringParser.Repeat(rank - 1, ",") + ")";
						}
						else
						{
							arraySuffix = arraySuffix + "[" + StringParser.Repeat(rank - 1, ",") + "]";
						}
					}
					expressionCache.Add(cacheKey, new ExpressionTypeInfo(typeName, typeArguments, arraySuffix));
					return true;
				}
			}
		}

		// Query expressions are tried next; TryGetQueryExpressionType decides their type.
		if (TryGetQueryExpressionType(expressionString, out typeName, out typeArguments, out arraySuffix))
		{
			expressionCache.Add(cacheKey, new ExpressionTypeInfo(typeName, typeArguments, arraySuffix));
			return true;
		}

		// The caller is the text before the last argument list. It must be a single identifier or
		// a single operand, so "a + b.ToList()" is not typed as a list. ToDictionary, ToList and
		// ToArray then get object element types spelled for the target language.
		if (expressionString.IndexOf('.') > -1 && expressionString[expressionString.Length - 1] == ')')
		{
			int openParensIndex = StringFunctions.FindOpeningBracket(expressionString, expressionString.Length - 1, ParenthesesType.Round);
			if (openParensIndex > -1)
			{
				string callerString = expressionString.Substring(0, openParensIndex).Trim();
				if (IdentifierHelper.IsIdentifier(callerString) || CodeLineHelper.GetLeftOperand(expressionString, openParensIndex, false).Trim() == callerString)
				{
					if (StringHelper.EndsWithOrdinal(callerString, ".ToDictionary"))
					{
						typeName = "Dictionary";
						if (CSharpSource.TargetCodeType == CodeType.CSharpCode)
						{
							typeArguments = "<object, object>";
						}
						else if (CSharpSource.TargetCodeType == CodeType.VBCode)
						{
							typeArguments = "(Of Object, Object)";
						}
						else
						{
							typeArguments = "<Object, Object>";
						}
						expressionCache.Add(cacheKey, new ExpressionTypeInfo(typeName, typeArguments, ""));
						return true;
					}

					if (StringHelper.EndsWithOrdinal(callerString, ".ToList"))
					{
						typeName = "List";
						if (CSharpSource.TargetCodeType == CodeType.CSharpCode)
						{
							typeArguments = "<object>";
						}
						else if (CSharpSource.TargetCodeType == CodeType.VBCode)
						{
							typeArguments = "(Of Object)";
						}
						else
						{
							typeArguments = "<Object>";
						}
						expressionCache.Add(cacheKey, new ExpressionTypeInfo(typeName, typeArguments, ""));
						return true;
					}

					if (StringHelper.EndsWithOrdinal(callerString, ".ToArray"))
					{
						typeName = GetTypeName(PrimitiveTypeCode.Object, codeType);
						if (CSharpSource.TargetCodeType == CodeType.VBCode)
						{
							arraySuffix = "()";
						}
						else
						{
							arraySuffix = "[]";
						}
						expressionCache.Add(cacheKey, new ExpressionTypeInfo(typeName, "", arraySuffix));
						return true;
					}
				}
			}
		}

		// Declared method return types are tried next. Then, when member lookup is allowed and the
		// text is dotted, declared variables are tried. Both apply the small-integral-to-int rule
		// under a unary operator.
		if (SourceDeclarationRegistry.GetMethodReturnType(expressionString, out typeName, out typeArguments, out arraySuffix))
		{
			if (typeArguments.Length == 0 && arraySuffix.Length == 0)
			{
				if (hasUnaryOperator && IsSmallIntegralType(typeName))
				{
					typeName = GetTypeName(PrimitiveTypeCode.Int, codeType);
				}
			}
			expressionCache.Add(cacheKey, new ExpressionTypeInfo(typeName, typeArguments, arraySuffix));
			return true;
		}

		if (allowMemberLookup && expressionString.IndexOf('.') > -1)
		{
			if (SourceDeclarationRegistry.GetVariableType(expressionString, out typeName, out typeArguments, out arraySuffix))
			{
				if (typeArguments.Length == 0 && arraySuffix.Length == 0)
				{
					if (hasUnaryOperator && IsSmallIntegralType(typeName))
					{
						typeName = GetTypeName(PrimitiveTypeCode.Int, codeType);
					}
				}
				expressionCache.Add(cacheKey, new ExpressionTypeInfo(typeName, typeArguments, arraySuffix));
				return true;
			}
		}

		// Last resort: an unresolved unary or increment form on a simple expression is taken as
		// int, so "-x" and "i++" give int.
		if (isSimpleExpression)
		{
			if (hasUnaryOperator || hasIncrementOperator)
			{
				typeName = GetTypeName(PrimitiveTypeCode.Int, codeType);
				expressionCache.Add(cacheKey, new ExpressionTypeInfo(typeName, "", ""));
				return true;
			}
		}
		// Unresolved expressions are not cached and are worked out again on each call.
		return false;
	}

	/// <summary>
	/// Types LINQ query text. A "from ... in source" query, bare or in brackets followed by one
	/// LINQ method call, takes its element type from the source's type arguments or array element.
	/// Keywords are matched case-sensitively only for C# sources.
	/// </summary>
	private static bool TryGetQueryExpressionType(string expressionString, out string typeName, out string typeArguments, out string arraySuffix)
	{
		typeName = "";
		typeArguments = "";
		arraySuffix = "";
		bool isCaseSensitive = CSharpSource.SourceCodeType == CodeType.CSharpCode;
		// A query that ends in '}' or contains group gets IEnumerable of "unknown" for C# and VB
		// targets and fails for other targets, because its element type is not worked out here.
		if (StringHelper.EndsWithChar(expressionString, '}') || StringFunctions.IndexOfUnqualified(expressionString, "group", 0, false, isCaseSensitive, false) > -1)
		{
			if (CSharpSource.TargetCodeType == CodeType.CSharpCode || CSharpSource.TargetCodeType == CodeType.VBCode)
			{
				typeName = "System.Collections.Generic.IEnumerable";
				if (CSharpSource.TargetCodeType == CodeType.VBCode)
				{
					typeArguments = "(Of unknown)";
				}
				else
				{
					typeArguments = "<unknown>";
				}
				return true;
			}
			return false;
		}

		bool fromClauseFound = StringFunctions.StartsWithText(expressionString, "from", false, isCaseSensitive);
		// The bracketed form "(from ...).Method(...)" needs a ')' at the end. A bare "(from ...)"
		// has no method name, so it ends up not being treated as a query.
		bool parenthesizedFromClauseFound = !fromClauseFound && StringFunctions.StartsWithText(expressionString, "(from", false, isCaseSensitive) && StringHelper.EndsWithChar(expressionString, ')');

		bool isParallelLinqQuery = false;
		bool isQueryableLinqQuery = false;
		bool isAggregate = false;
		bool isToArray = false;
		bool isToList = false;

		if (parenthesizedFromClauseFound)
		{
			bool linqMethodFound = false;
			int openParensIndex = StringFunctions.FindOpeningBracket(expressionString, expressionString.Length - 1, ParenthesesType.Round);
			if (openParensIndex > -1)
			{
				string methodCallName = IdentifierHelper.GetTrailingIdentifier(expressionString.Substring(0, openParensIndex));
				if (methodCallName.Length > 0)
				{
					// Count, LongCount and the bool-returning methods fix the result at once. The
					// flags record how the element type is shaped, and a method not listed makes
					// the text unrecognised.
					switch (methodCallName)
					{
						case "Count":
							typeName = GetTargetTypeName(PrimitiveTypeCode.Int);
							return true;
						case "LongCount":
							typeName = GetTargetTypeName(PrimitiveTypeCode.Long);
							return true;
						case "All":
						case "Any":
						case "Contains":
						case "Equals":
						case "SequenceEqual":
							typeName = GetTargetTypeName(PrimitiveTypeCode.Boolean);
							return true;
						case "AsParallel":
							isParallelLinqQuery = true;
							break;
						case "AsQueryable":
							isQueryableLinqQuery = true;
							break;
						case "Aggregate":
						case "ElementAt":
						case "ElementAtOrDefault":
						case "FirstOrDefault":
						case "Last":
						case "LastOrDefault":
						case "Max":
						case "Min":
						case "Single":
						case "SingleOrDefault":
							isAggregate = true;
							break;
						case "ToArray":
							isToArray = true;
							break;
						case "ToList":
							isToList = true;
							break;
						case "AsEnumerable":
						case "Concat":
						case "DefaultIfEmpty":
						case "Distinct":
						case "Except":
						case "Intersect":
						case "Reverse":
						case "Skip":
						case "SkipWhile":
						case "Take":
						case "TakeWhile":
						case "Union":
						case "Where":
							break;
						default:
							return false;
					}

					// The query itself is the content of the first bracket pair, which replaces
					// the text for the range-variable parsing below.
					int closeParensIndex = StringFunctions.FindClosingBracket(expressionString, 0, ParenthesesType.Round);
					if (closeParensIndex > -1)
					{
						expressionString = StringFunctions.GetBracketContents(expressionString, 0, closeParensIndex).Trim();
						linqMethodFound = true;
					}
				}
			}

			if (!linqMethodFound)
			{
				parenthesizedFromClauseFound = false;
			}
		}

		if (fromClauseFound || parenthesizedFromClauseFound)
		{
			// The range variable follows the From keyword, and the source is the leading
			// identifier after the In keyword found past it. So "from c in customers where ..."
			// resolves "customers".
			int beginIndex = CSharpKeywords.From.Length;
			string rangeVariableString = IdentifierHelper.GetLeadingQualifiedIdentifier(expressionString.Substring(beginIndex));
			if (rangeVariableString.Length > 0)
			{
				int rangeVariableStartIndex = StringHelper.IndexOfOrdinal(expressionString, rangeVariableString, beginIndex);
				int rangeVariableEndIndex = rangeVariableStartIndex + rangeVariableString.Length;
				int inKeywordStartIndex = StringFunctions.IndexOfUnqualified(expressionString, CSharpKeywords.In, rangeVariableEndIndex, false, isCaseSensitive, false);
				if (inKeywordStartIndex > -1)
				{
					int inKeywordEndIndex = inKeywordStartIndex + CSharpKeywords.In.Length;
					string sourceString = IdentifierHelper.GetLeadingQualifiedIdentifier(expressionString.Substring(inKeywordEndIndex));
					string sourceTypeName, sourceTypeArguments, sourceArraySuffix;
					if (TryGetExpressionType(sourceString, true, out sourceTypeName, out sourceTypeArguments, out sourceArraySuffix, false))
					{
						// Array sources give IEnumerable of the element name whatever the method
						// flags say; an int[] source gives IEnumerable<int>.
						if (sourceArraySuffix.Length > 0)
						{
							typeName = "System.Collections.Generic.IEnumerable";
							if (CSharpSource.TargetCodeType == CodeType.VBCode)
							{
								typeArguments = "(Of " + sourceTypeName + ")";
							}
							else
							{
								typeArguments = "<" + sourceTypeName + ">";
							}
							return true;
						}
						// Generic sources reuse their type arguments. Aggregates give the first
						// type argument itself, and ToArray gives it with an array suffix. ToList,
						// AsParallel and AsQueryable select List, ParallelQuery and IQueryable,
						// and anything else gives IEnumerable.
						if (sourceTypeArguments.Length > 0)
						{
							if (isAggregate)
							{
								typeName = CodeLineHelper.GetFirstTypeParameter(sourceTypeArguments);
							}
							else if (isToArray)
							{
								typeName = CodeLineHelper.GetFirstTypeParameter(sourceTypeArguments);
								if (CSharpSource.TargetCodeType == CodeType.VBCode)
								{
									arraySuffix = "()";
								}
								else
								{
									arraySuffix = "[]";
								}
							}
							else if (isToList)
							{
								typeName = "System.Collections.Generic.List";
								typeArguments = sourceTypeArguments;
							}
							else if (isParallelLinqQuery)
							{
								typeName = "System.Linq.ParallelQuery";
								typeArguments = sourceTypeArguments;
							}
							else if (isQueryableLinqQuery)
							{
								typeName = "System.Linq.IQueryable";
								typeArguments = sourceTypeArguments;
							}
							else
							{
								typeName = "System.Collections.Generic.IEnumerable";
								typeArguments = sourceTypeArguments;
							}
							return true;
						}
					}
					else if (CSharpSource.TargetCodeType == CodeType.CSharpCode || CSharpSource.TargetCodeType == CodeType.VBCode)
					{
						// A source that cannot be resolved still gives IEnumerable of "unknown"
						// for C# and VB targets. A resolved source that is neither generic nor an
						// array gives no result.
						typeName = "System.Collections.Generic.IEnumerable";
						if (CSharpSource.TargetCodeType == CodeType.VBCode)
						{
							typeArguments = "(Of unknown)";
						}
						else
						{
							typeArguments = "<unknown>";
						}
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Decides by these tables whether an integral argument fits an integral parameter without
	/// narrowing. Signed to unsigned is refused, with Byte counting as unsigned, and each target
	/// lists the sources too wide for it; other pairs fall through to true. For example,
	/// UnsignedShort to Short and UnsignedInt to Int are refused, while Byte to Short and Int to
	/// Long pass.
	/// </summary>
	internal static bool IsIntegralArgumentCompatible(PrimitiveTypeCode sourceTypeCode, PrimitiveTypeCode targetTypeCode)
	{
		if (IsSignedIntegralType(sourceTypeCode) && IsUnsignedType(targetTypeCode))
		{
			return false;
		}
		if (targetTypeCode == PrimitiveTypeCode.SByte)
		{
			switch (sourceTypeCode)
			{
				case PrimitiveTypeCode.Int:
				case PrimitiveTypeCode.Long:
				case PrimitiveTypeCode.Short:
				case PrimitiveTypeCode.Byte:
				case PrimitiveTypeCode.UnsignedInt:
				case PrimitiveTypeCode.UnsignedLong:
				case PrimitiveTypeCode.UnsignedShort:
					return false;
			}
		}
		else if (targetTypeCode == PrimitiveTypeCode.Byte)
		{
			switch (sourceTypeCode)
			{
				case PrimitiveTypeCode.UnsignedInt:
				case PrimitiveTypeCode.UnsignedLong:
				case PrimitiveTypeCode.UnsignedShort:
					return false;
			}
		}
		else if (targetTypeCode == PrimitiveTypeCode.Short)
		{
			switch (sourceTypeCode)
			{
				case PrimitiveTypeCode.Int:
				case PrimitiveTypeCode.Long:
				case PrimitiveTypeCode.UnsignedInt:
				case PrimitiveTypeCode.UnsignedLong:
				case PrimitiveTypeCode.UnsignedShort:
					return false;
			}
		}
		else if (targetTypeCode == PrimitiveTypeCode.UnsignedShort)
		{
			switch (sourceTypeCode)
			{
				case PrimitiveTypeCode.UnsignedInt:
				case PrimitiveTypeCode.UnsignedLong:
					return false;
			}
		}
		else if (targetTypeCode == PrimitiveTypeCode.Int)
		{
			switch (sourceTypeCode)
			{
				case PrimitiveTypeCode.Long:
				case PrimitiveTypeCode.UnsignedInt:
				case PrimitiveTypeCode.UnsignedLong:
					return false;
			}
		}
		else if (targetTypeCode == PrimitiveTypeCode.UnsignedInt)
		{
			if (sourceTypeCode == PrimitiveTypeCode.UnsignedLong)
			{
				return false;
			}
		}
		else if (targetTypeCode == PrimitiveTypeCode.Long)
		{
			if (sourceTypeCode == PrimitiveTypeCode.UnsignedLong)
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Checks one argument text against one parameter. null matches any parameter. Array shape and
	/// genericity must agree, though a non-array argument may fill a params array. Then primitive
	/// codes are compared, or unqualified names for non-primitive types.
	/// </summary>
	internal static bool ArgumentMatchesParameter(string argumentString, ParameterDescriptor parameter)
	{
		string parameterTypeName = parameter.TypeName;
		if (argumentString.Length == 0 || parameterTypeName.Length == 0)
		{
			return false;
		}
		if (argumentString == CSharpKeywords.Null)
		{
			return true;
		}
		string typeName, typeArguments, arraySuffix;
		TryGetExpressionType(argumentString, true, out typeName, out typeArguments, out arraySuffix, false);
		// An empty resolved name leaves the argument unmatched.
		if (typeName.Length == 0)
		{
			return false;
		}
		if (arraySuffix.Length == 0 && parameter.HasArraySuffix && !parameter.IsParamArray)
		{
			return false;
		}
		if (arraySuffix.Length > 0 && !parameter.HasArraySuffix)
		{
			return false;
		}
		if (typeArguments.Length == 0 && parameter.HasTypeArguments)
		{
			return false;
		}
		if (typeArguments.Length > 0 && !parameter.HasTypeArguments)
		{
			return false;
		}
		PrimitiveTypeCode argumentTypeCode = GetPrimitiveTypeCode(typeName);
		PrimitiveTypeCode parameterTypeCode;
		bool allowsWidening;
		// GetResolvedType gives the parameter's primitive code, and its IsIntegral decides whether
		// integral widening is considered. A null result makes the parameter non-primitive.
		PrimitiveTypeInfo primitiveTypeInfo = parameter.GetResolvedType();
		if (primitiveTypeInfo == null)
		{
			parameterTypeCode = PrimitiveTypeCode.None;
			allowsWidening = false;
		}
		else
		{
			parameterTypeCode = primitiveTypeInfo.PrimitiveType;
			allowsWidening = primitiveTypeInfo.IsIntegral;
		}
		// Equal codes match. An integral argument for a parameter of another code matches only as
		// the best overload per IsBestIntegralMatch. A primitive on one side and a non-primitive
		// on the other never match.
		if (argumentTypeCode != PrimitiveTypeCode.None && parameterTypeCode != PrimitiveTypeCode.None)
		{
			if (argumentTypeCode == parameterTypeCode)
			{
				return true;
			}
			if (allowsWidening && IsIntegralType(argumentTypeCode))
			{
				return IsBestIntegralMatch(argumentTypeCode, parameterTypeCode, parameter.OverloadTypeCodes);
			}
		}
		else if (argumentTypeCode == PrimitiveTypeCode.None && parameterTypeCode == PrimitiveTypeCode.None && CodeLineHelper.GetUnqualifiedName(typeName) == CodeLineHelper.GetUnqualifiedName(parameterTypeName))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The parameter wins only if the argument converts to it and no overload code that ranks at or
	/// below it in GetWiderIntegralType also accepts the argument. Trace: with an Int argument, a
	/// Long parameter and overload codes {Int}, Int converts to Long; but GetWiderIntegralType(Int,
	/// Long) is Long and Int accepts Int, so the Long parameter loses.
	/// </summary>
	private static bool IsBestIntegralMatch(PrimitiveTypeCode argumentTypeCode, PrimitiveTypeCode parameterTypeCode, HashSet<PrimitiveTypeCode> overloadTypeCodes)
	{
		if (IsIntegralArgumentCompatible(argumentTypeCode, parameterTypeCode))
		{
			if (overloadTypeCodes != null)
			{
				foreach (PrimitiveTypeCode overloadTypeCode in overloadTypeCodes)
				{
					if (GetWiderIntegralType(overloadTypeCode, parameterTypeCode) == parameterTypeCode && IsIntegralArgumentCompatible(argumentTypeCode, overloadTypeCode))
					{
						return false;
					}
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Splits "new T&lt;...&gt;[...]" into name, type arguments and rank suffix. "new
	/// List&lt;int&gt;()" gives "List" and "&lt;int&gt;", and "new int[3, 4]" gives "int" with
	/// "[,]". An unbalanced generic list stops with the name only.
	/// </summary>
	private static void ParseObjectCreationType(string expressionString, out string typeName, out string typeArguments, out string arraySuffix)
	{
		typeArguments = "";
		arraySuffix = "";
		int spaceIndex = expressionString.IndexOf(' ');
		typeName = IdentifierHelper.GetLeadingQualifiedIdentifier(expressionString.Substring(spaceIndex + 1));
		int typeStartIndex = StringHelper.IndexOfOrdinal(expressionString, typeName, spaceIndex);
		int typeEndIndex = typeStartIndex + typeName.Length;
		int nextIndex = typeEndIndex;
		if (typeEndIndex < expressionString.Length)
		{
			char nextCharacter = StringFunctions.NextNonWhitespaceChar(expressionString, typeEndIndex);
			if (nextCharacter == '<')
			{
				int openAngleBracketIndex = expressionString.IndexOf('<', typeEndIndex);
				int closeAngleBracketIndex = StringFunctions.FindGenericClose(expressionString, openAngleBracketIndex);
				if (closeAngleBracketIndex == -1)
				{
					return;
				}
				typeArguments = expressionString.Substring(openAngleBracketIndex, 1 + closeAngleBracketIndex - openAngleBracketIndex);
				if (closeAngleBracketIndex + 1 == expressionString.Length)
				{
					return;
				}
				nextIndex = closeAngleBracketIndex + 1;
				nextCharacter = StringFunctions.NextNonWhitespaceChar(expressionString, nextIndex);
			}
			// FindEndOfBracketChain takes consecutive bracket groups, so "new int[2][]" keeps
			// "[][]". Only the brackets and commas are kept, not the sizes.
			if (nextCharacter == '[')
			{
				int openBracketIndex = expressionString.IndexOf('[', nextIndex);
				int closeBracketIndex = StringFunctions.FindEndOfBracketChain(expressionString, openBracketIndex, ParenthesesType.Square);
				if (closeBracketIndex > -1)
				{
					// An initializer followed by '[' is an element access such as "new int[] {1,
					// 2}[0]". The suffix stays empty, so the element type is returned.
					if (closeBracketIndex + 1 < expressionString.Length && StringFunctions.NextNonWhitespaceChar(expressionString, closeBracketIndex + 1) == '{')
					{
						int openCurlyIndex = expressionString.IndexOf('{', closeBracketIndex + 1);
						int closeCurlyIndex = StringFunctions.FindClosingBracket(expressionString, openCurlyIndex, ParenthesesType.Curly);
						if (closeCurlyIndex == -1)
						{
							return;
						}
						if (StringFunctions.NextNonWhitespaceChar(expressionString, closeCurlyIndex + 1) == '[')
						{
							return;
						}
					}
					string rankString = expressionString.Substring(openBracketIndex, 1 + closeBracketIndex - openBracketIndex);
					arraySuffix = StringFunctions.KeepOnlyChars(rankString, "[],");
				}
			}
		}
	}

	/// <summary>
	/// Recognises explicit type-producing forms: "x as T", Convert.ToXxx calls, Xxx.Parse calls,
	/// C-style casts and the C++/CLI safe_cast, static_cast and dynamic_cast. Except for "as", the
	/// call or cast must span the whole text.
	/// </summary>
	private static bool TryGetCastOrConversionType(string expressionString, out string typeName, out string typeArguments, out string arraySuffix)
	{
		typeName = "";
		typeArguments = "";
		arraySuffix = "";
		// An " as " outside round brackets makes the text after it the type, split by
		// SplitAngleTypeParameters; "o as List<int>" yields "List" and "<int>".
		int asIndex = StringFunctions.IndexOfUnqualified(expressionString, " as ", 0, false, true, false);
		if (asIndex > -1 && !StringFunctions.IsInsideBrackets(expressionString, asIndex, ParenthesesType.Round))
		{
			string asTypeString = expressionString.Substring(asIndex + " as ".Length).Trim();
			CodeLineHelper.SplitAngleTypeParameters(asTypeString, out typeName, out typeArguments, out arraySuffix);
			return true;
		}
		if (expressionString.IndexOf('(') == -1)
		{
			return false;
		}
		// A leading "System." is removed so "System.Convert.ToInt32(s)" and "Convert.ToInt32(s)"
		// take one path.
		if (expressionString.IndexOf('.') > -1 && StringHelper.StartsWithOrdinal(expressionString, "System."))
		{
			expressionString = expressionString.Substring("System.".Length);
		}

		// A Convert method not listed leaves the name empty, and the next form is tried. A listed
		// one must close its argument list at the end of the text, so
		// "Convert.ToInt32(s).ToString()" returns false.
		if (expressionString.IndexOf('.') > -1 && StringHelper.StartsWithOrdinal(expressionString, "Convert.To"))
		{
			int index = expressionString.IndexOf('.');
			string convertMethodName = IdentifierHelper.GetLeadingIdentifier(expressionString.Substring(index + 1));
			switch (convertMethodName)
			{
				case "ToString":
					typeName = GetTargetTypeName(PrimitiveTypeCode.String);
					break;
				case "ToBoolean":
					typeName = GetTargetTypeName(PrimitiveTypeCode.Boolean);
					break;
				case "ToDouble":
					typeName = GetTargetTypeName(PrimitiveTypeCode.Double);
					break;
				case "ToSingle":
					typeName = GetTargetTypeName(PrimitiveTypeCode.Float);
					break;
				case "ToChar":
					typeName = GetTargetTypeName(PrimitiveTypeCode.Char);
					break;
				case "ToDateTime":
					typeName = GetTargetTypeName(PrimitiveTypeCode.Date);
					break;
				case "ToDecimal":
					typeName = GetTargetTypeName(PrimitiveTypeCode.Decimal);
					break;
				case "ToInt32":
					typeName = GetTargetTypeName(PrimitiveTypeCode.Int);
					break;
				case "ToInt16":
					typeName = GetTargetTypeName(PrimitiveTypeCode.Short);
					break;
				case "ToInt64":
					typeName = GetTargetTypeName(PrimitiveTypeCode.Long);
					break;
				case "ToByte":
					typeName = GetTargetTypeName(PrimitiveTypeCode.Byte);
					break;
				case "ToSByte":
					typeName = GetTargetTypeName(PrimitiveTypeCode.SByte);
					break;
				case "ToUInt32":
					typeName = GetTargetTypeName(PrimitiveTypeCode.UnsignedInt);
					break;
				case "ToUInt16":
					typeName = GetTargetTypeName(PrimitiveTypeCode.UnsignedShort);
					break;
				case "ToUInt64":
					typeName = GetTargetTypeName(PrimitiveTypeCode.UnsignedLong);
					break;
			}
			if (typeName.Length > 0)
			{
				int openParensIndex = expressionString.IndexOf('(');
				if (openParensIndex == -1)
				{
					return false;
				}
				int closeParensIndex = StringFunctions.FindClosingBracket(expressionString, openParensIndex, ParenthesesType.Round);
				if (closeParensIndex != expressionString.Length - 1)
				{
					return false;
				}
				return true;
			}
		}

		// Parse calls on keyword or CLR type names, in C# and VB spellings, follow the same
		// whole-text rule. "int.TryParse(" matches none of the prefixes.
		if (expressionString.IndexOf('.') > -1 && StringHelper.IndexOfOrdinal(expressionString, ".Parse") > -1)
		{
			if (StringHelper.StartsWithOrdinal(expressionString, "bool.Parse(") || StringHelper.StartsWithOrdinal(expressionString, "Boolean.Parse("))
			{
				typeName = GetTargetTypeName(PrimitiveTypeCode.Boolean);
			}
			else if (StringHelper.StartsWithOrdinal(expressionString, "double.Parse(") || StringHelper.StartsWithOrdinal(expressionString, "Double.Parse("))
			{
				typeName = GetTargetTypeName(PrimitiveTypeCode.Double);
			}
			else if (StringHelper.StartsWithOrdinal(expressionString, "float.Parse(") || StringHelper.StartsWithOrdinal(expressionString, "Single.Parse("))
			{
				typeName = GetTargetTypeName(PrimitiveTypeCode.Float);
			}
			else if (StringHelper.StartsWithOrdinal(expressionString, "char.Parse(") || StringHelper.StartsWithOrdinal(expressionString, "Char.Parse("))
			{
				typeName = GetTargetTypeName(PrimitiveTypeCode.Char);
			}
			else if (StringHelper.StartsWithOrdinal(expressionString, "Date.Parse(") || StringHelper.StartsWithOrdinal(expressionString, "DateTime.Parse("))
			{
				typeName = GetTargetTypeName(PrimitiveTypeCode.Date);
			}
			else if (StringHelper.StartsWithOrdinal(expressionString, "decimal.Parse(") || StringHelper.StartsWithOrdinal(expressionString, "Decimal.Parse("))
			{
				typeName = GetTargetTypeName(PrimitiveTypeCode.Decimal);
			}
			else if (StringHelper.StartsWithOrdinal(expressionString, "int.Parse(") || StringHelper.StartsWithOrdinal(expressionString, "Integer.Parse(") || StringHelper.StartsWithOrdinal(expressionString, "Int32.Parse("))
			{
				typeName = GetTargetTypeName(PrimitiveTypeCode.Int);
			}
			else if (StringHelper.StartsWithOrdinal(expressionString, "short.Parse(") || StringHelper.StartsWithOrdinal(expressionString, "Short.Parse(") || StringHelper.StartsWithOrdinal(expressionString, "Int16.Parse("))
			{
				typeName = GetTargetTypeName(PrimitiveTypeCode.Short);
			}
			else if (StringHelper.StartsWithOrdinal(expressionString, "long.Parse(") || StringHelper.StartsWithOrdinal(expressionString, "Long.Parse(") || StringHelper.StartsWithOrdinal(expressionString, "Int64.Parse("))
			{
				typeName = GetTargetTypeName(PrimitiveTypeCode.Long);
			}
			else if (StringHelper.StartsWithOrdinal(expressionString, "byte.Parse(") || StringHelper.StartsWithOrdinal(expressionString, "Byte.Parse("))
			{
				typeName = GetTargetTypeName(PrimitiveTypeCode.Byte);
			}
			else if (StringHelper.StartsWithOrdinal(expressionString, "sbyte.Parse(") || StringHelper.StartsWithOrdinal(expressionString, "SByte.Parse("))
			{
				typeName = GetTargetTypeName(PrimitiveTypeCode.SByte);
			}
			else if (StringHelper.StartsWithOrdinal(expressionString, "uint.Parse(") || StringHelper.StartsWithOrdinal(expressionString, "UInteger.Parse(") || StringHelper.StartsWithOrdinal(expressionString, "UInt32.Parse("))
			{
				typeName = GetTargetTypeName(PrimitiveTypeCode.UnsignedInt);
			}
			else if (StringHelper.StartsWithOrdinal(expressionString, "ushort.Parse(") || StringHelper.StartsWithOrdinal(expressionString, "UShort.Parse(") || StringHelper.StartsWithOrdinal(expressionString, "UInt16.Parse("))
			{
				typeName = GetTargetTypeName(PrimitiveTypeCode.UnsignedShort);
			}
			else if (StringHelper.StartsWithOrdinal(expressionString, "ulong.Parse(") || StringHelper.StartsWithOrdinal(expressionString, "ULong.Parse(") || StringHelper.StartsWithOrdinal(expressionString, "UInt64.Parse("))
			{
				typeName = GetTargetTypeName(PrimitiveTypeCode.UnsignedLong);
			}
			if (typeName.Length > 0)
			{
				int openParensIndex = expressionString.IndexOf('(');
				if (openParensIndex == -1)
				{
					return false;
				}
				int closeParensIndex = StringFunctions.FindClosingBracket(expressionString, openParensIndex, ParenthesesType.Round);
				if (closeParensIndex != expressionString.Length - 1)
				{
					return false;
				}
				return true;
			}
		}

		// A C-style cast "(T)x": the bracket must close before the end of the text, or the text is
		// only parenthesised. Trailing '*', '^', '&' and '%' marks are cut from the type.
		if (expressionString[0] == '(')
		{
			int castCloseIndex = StringFunctions.FindClosingBracket(expressionString, 0, ParenthesesType.Round);
			if (castCloseIndex == -1)
			{
				return false;
			}
			if (castCloseIndex == expressionString.Length - 1)
			{
				return false;
			}

			string castString = StringFunctions.GetBracketContents(expressionString, 0, castCloseIndex).Trim();
			castString = castString.TrimEnd('*', '^', '&', '%');
			if (castString.Length > 0)
			{
				string castTypeString;
				// Array brackets and generic arguments are removed only to check that the core is
				// an identifier. The resulting type comes from the full cast text, with them
				// included.
				if (castString[castString.Length - 1] == ']')
				{
					int index = StringFunctions.FindOpeningBracket(castString, castString.Length - 1, ParenthesesType.Square);
					castTypeString = castString.Substring(0, index).TrimEnd();
				}
				else
				{
					castTypeString = castString;
				}
				if (castTypeString.Length > 0)
				{
					string typeNameString;
					if (castTypeString[castTypeString.Length - 1] == '>')
					{
						int openAngleBracketIndex = StringFunctions.FindOpeningBracket(castTypeString, castTypeString.Length - 1, ParenthesesType.Angle);
						typeNameString = castTypeString.Substring(0, openAngleBracketIndex).TrimEnd();
					}
					else
					{
						typeNameString = castTypeString;
					}

					if (IdentifierHelper.IsIdentifier(typeNameString))
					{
						string castOperandString = expressionString.Substring(castCloseIndex + 1).Trim();
						// The text after the cast must equal what CodeLineHelper.GetRightOperand
						// takes as one operand. This keeps a cast that covers only part of a
						// larger expression from typing the whole.
						if (castOperandString != CodeLineHelper.GetRightOperand(castOperandString, -1).Trim())
						{
							return false;
						}
						CodeLineHelper.SplitAngleTypeParameters(castString, out typeName, out typeArguments, out arraySuffix);
						return true;
					}
				}
			}
		}
		// C++/CLI casts need '(' right after the closing '>' and an argument list that ends the
		// text. A trailing '^' is removed from the type.
		if (expressionString.IndexOf('<') > -1 && expressionString.IndexOf('_') > -1)
		{
			if (StringHelper.StartsWithOrdinal(expressionString, "safe_cast<") || StringHelper.StartsWithOrdinal(expressionString, "static_cast<") || StringHelper.StartsWithOrdinal(expressionString, "dynamic_cast<"))
			{
				int openAngleBracketIndex = expressionString.IndexOf('<');
				int closeAngleBracketIndex = StringFunctions.FindGenericClose(expressionString, openAngleBracketIndex);
				if (closeAngleBracketIndex == expressionString.Length || StringFunctions.NextNonWhitespaceChar(expressionString, closeAngleBracketIndex + 1) != '(')
				{
					return false;
				}
				int openParensIndex = expressionString.IndexOf('(', closeAngleBracketIndex + 1);
				if (openParensIndex == -1)
				{
					return false;
				}
				int closeParensIndex = StringFunctions.FindClosingBracket(expressionString, openParensIndex, ParenthesesType.Round);
				if (closeParensIndex != expressionString.Length - 1)
				{
					return false;
				}
				string castTypeString = StringFunctions.GetBracketContents(expressionString, openAngleBracketIndex, closeAngleBracketIndex).Trim().TrimEnd('^', ' ');
				CodeLineHelper.SplitAngleTypeParameters(castTypeString, out typeName, out typeArguments, out arraySuffix);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Qualifies a type name. System names pass through; next, a known class with the given
	/// type-parameter count gives its full name; then the C# and VB library tables are tried.
	/// Otherwise the name comes back unchanged.
	/// </summary>
	internal static string GetQualifiedTypeName(string typeName, int typeParameterCount)
	{
		if (typeName.IndexOf('.') > -1 && StringHelper.StartsWithOrdinal(typeName, "System."))
		{
			return typeName;
		}
		TypeEntry typeEntry = null;
		bool found = cs2cpp_ClassesStructsInterfaces.ClassEntryExists(typeName, typeParameterCount, out typeEntry);
		if (found)
		{
			return typeEntry.FullName;
		}
		string qualifiedName = GetLibraryTypeName(LibraryTypeTables.CSharpTypes, typeName);
		if (qualifiedName.Length > 0)
		{
			return qualifiedName;
		}
		qualifiedName = GetLibraryTypeName(LibraryTypeTables.VisualBasicTypes, typeName);
		if (qualifiedName.Length > 0)
		{
			return qualifiedName;
		}
		return typeName;
	}

	/// <summary>
	/// Looks a name up in a dictionary keyed by qualified names. It tries an exact key after
	/// normalisation, then three full passes matching through the enclosing namespace, using
	/// directives and imported namespaces, in that order. So an enclosing-namespace match wins even
	/// over a key earlier in the dictionary, and default(T) comes back when nothing matches.
	/// </summary>
	internal static T FindType<T>(string typeName, Dictionary<string, T> types)
	{
		if (typeName.Length == 0)
		{
			return default(T);
		}
		NormalizeQualifiedName(ref typeName);
		T exactMatch;
		if (types.TryGetValue(typeName, out exactMatch))
		{
			return exactMatch;
		}
		foreach (string key in types.Keys)
		{
			string candidateName = key;
			NormalizeSeparators(ref candidateName);
			if (MatchesEnclosingNamespace(typeName, candidateName, Namespaces.CurrentNamespace))
			{
				return types[key];
			}
		}
		foreach (string key in types.Keys)
		{
			string candidateName = key;
			NormalizeSeparators(ref candidateName);
			if (MatchesUsingNamespace(typeName, candidateName, Namespaces.UsingNamespaces))
			{
				return types[key];
			}
		}
		foreach (string key in types.Keys)
		{
			string candidateName = key;
			NormalizeSeparators(ref candidateName);
			if (MatchesImportedNamespace(typeName, candidateName, NamespaceImports.ImportedNamespaces))
			{
				return types[key];
			}
		}
		return default(T);
	}

	/// <summary>
	/// List version with an arity filter: typeParameterCount -1 accepts any count, otherwise
	/// TypeParams must equal it. There is no exact-match pass, and the same three passes run over
	/// FullyQualifiedName.
	/// </summary>
	internal static T FindType<T>(string typeName, int typeParameterCount, List<T> types) where T : TypeDescriptor
	{
		if (typeName.Length == 0)
		{
			return default(T);
		}
		NormalizeQualifiedName(ref typeName);
		foreach (T type in types)
		{
			if (typeParameterCount == -1 || type.TypeParams == typeParameterCount)
			{
				string candidateName = type.FullyQualifiedName;
				NormalizeSeparators(ref candidateName);
				if (MatchesEnclosingNamespace(typeName, candidateName, Namespaces.CurrentNamespace))
				{
					return type;
				}
			}
		}
		foreach (T type in types)
		{
			if (typeParameterCount == -1 || type.TypeParams == typeParameterCount)
			{
				string candidateName = type.FullyQualifiedName;
				NormalizeSeparators(ref candidateName);
				if (MatchesUsingNamespace(typeName, candidateName, Namespaces.UsingNamespaces))
				{
					return type;
				}
			}
		}
		foreach (T type in types)
		{
			if (typeParameterCount == -1 || type.TypeParams == typeParameterCount)
			{
				string candidateName = type.FullyQualifiedName;
				NormalizeSeparators(ref candidateName);
				if (MatchesImportedNamespace(typeName, candidateName, NamespaceImports.ImportedNamespaces))
				{
					return type;
				}
			}
		}
		return default(T);
	}

	/// <summary>
	/// The same search, with the namespace context passed in rather than read from Namespaces and
	/// NamespaceImports.
	/// </summary>
	internal static T FindTypeInContext<T>(string typeName, int typeParameterCount, List<T> types, string currentNamespace, List<string> importedNamespaces, List<string> usingNamespaces) where T : TypeDescriptor
	{
		if (typeName.Length == 0)
		{
			return default(T);
		}
		NormalizeQualifiedName(ref typeName);
		foreach (T type in types)
		{
			if (typeParameterCount == -1 || type.TypeParams == typeParameterCount)
			{
				string candidateName = type.FullyQualifiedName;
				NormalizeSeparators(ref candidateName);
				if (MatchesEnclosingNamespace(typeName, candidateName, currentNamespace))
				{
					return type;
				}
			}
		}
		foreach (T type in types)
		{
			if (typeParameterCount == -1 || type.TypeParams == typeParameterCount)
			{
				string candidateName = type.FullyQualifiedName;
				NormalizeSeparators(ref candidateName);
				if (MatchesUsingNamespace(typeName, candidateName, usingNamespaces))
				{
					return type;
				}
			}
		}
		foreach (T type in types)
		{
			if (typeParameterCount == -1 || type.TypeParams == typeParameterCount)
			{
				string candidateName = type.FullyQualifiedName;
				NormalizeSeparators(ref candidateName);
				if (MatchesImportedNamespace(typeName, candidateName, importedNamespaces))
				{
					return type;
				}
			}
		}
		return default(T);
	}

	/// <summary>
	/// Normalises the searched name: scope and arrow separators become '.', and
	/// NamespaceImports.RemoveGlobalPrefix strips a global prefix. Candidates get only the
	/// separator normalisation.
	/// </summary>
	private static void NormalizeQualifiedName(ref string typeName)
	{
		typeName = typeName.Replace("::", ".").Replace("->", ".");
		NamespaceImports.RemoveGlobalPrefix(ref typeName, false);
	}

	private static void NormalizeSeparators(ref string typeName)
	{
		typeName = typeName.Replace("::", ".").Replace("->", ".");
	}

	/// <summary>
	/// True when typeName can refer to candidateName under any of the three rules. In native
	/// conversion, a "std." name is compared with the candidate mapped through
	/// UserTypes.ToStdTypeName.
	/// </summary>
	internal static bool TypeNamesMatch(string typeName, string candidateName)
	{
		NormalizeQualifiedName(ref typeName);
		NormalizeSeparators(ref candidateName);
		if (ConversionController.IsNative && StringHelper.StartsWithOrdinal(typeName, "std.") && !StringHelper.StartsWithOrdinal(candidateName, "std."))
		{
			candidateName = UserTypes.ToStdTypeName(candidateName);
			NormalizeSeparators(ref candidateName);
		}
		if (MatchesEnclosingNamespace(typeName, candidateName, Namespaces.CurrentNamespace))
		{
			return true;
		}
		if (MatchesUsingNamespace(typeName, candidateName, Namespaces.UsingNamespaces))
		{
			return true;
		}
		if (MatchesImportedNamespace(typeName, candidateName, NamespaceImports.ImportedNamespaces))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Different spellings of one primitive match, such as "int" and "System.Int32"; names without
	/// a primitive code never match here.
	/// </summary>
	private static bool PrimitiveTypeNamesMatch(string typeName, string candidateName)
	{
		PrimitiveTypeCode typeCode = GetPrimitiveTypeCode(typeName);
		if (typeCode != PrimitiveTypeCode.None && GetPrimitiveTypeCode(candidateName) == typeCode)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Checks whether typeName, written inside currentNamespace, can mean candidateName, by
	/// prefixing it with the namespace and its ancestors. These namespace tests apply only when the
	/// candidate is at least as long as the name. Primitive spellings and implicit project
	/// namespaces are checked afterwards.
	/// </summary>
	private static bool MatchesEnclosingNamespace(string typeName, string candidateName, string currentNamespace)
	{
		if (candidateName.Length >= typeName.Length)
		{
			// An empty name matches a candidate that is the current namespace or one of its
			// ancestors, such as "A" within "A.B".
			if (typeName.Length == 0)
			{
				if (currentNamespace == candidateName || StringHelper.StartsWithOrdinal(currentNamespace, candidateName + "."))
				{
					return true;
				}
			}
			else if (currentNamespace.Length == 0)
			{
				// At global level, the length rule above leaves only an exact match between name
				// and candidate.
				if (typeName == candidateName || StringHelper.EndsWithOrdinal(typeName, "." + candidateName))
				{
					return true;
				}
			}
			else if (currentNamespace.IndexOf('.') > -1)
			{
				// For a dotted namespace, the prefix grows one segment at a time and each prefixed
				// name is compared: in namespace "A.B", the name "T" tries "A.T" and then "A.B.T".
				// A name that starts with a segment is also tried with the prefix built so far, so
				// "A.B.T" written in full matches at the first step.
				string namespacePrefix = "";
				string[] namespaceParts = StringFunctions.SplitOutsideNesting(currentNamespace, '.');
				for (int index = 0; index < namespaceParts.Length; index++)
				{
					if (typeName == namespaceParts[index] || StringHelper.StartsWithOrdinal(typeName, namespaceParts[index] + "."))
					{
						string qualifiedName = namespacePrefix + typeName;
						if (qualifiedName == candidateName || StringHelper.EndsWithOrdinal(qualifiedName, "." + candidateName))
						{
							return true;
						}
						if (index < namespaceParts.Length - 1)
						{
							namespacePrefix = namespacePrefix + namespaceParts[index] + ".";
							qualifiedName = namespacePrefix + typeName;
							if (qualifiedName == candidateName || StringHelper.EndsWithOrdinal(qualifiedName, "." + candidateName))
							{
								return true;
							}
						}
					}
					else
					{
						namespacePrefix = namespacePrefix + namespaceParts[index] + ".";
						string qualifiedName = namespacePrefix + typeName;
						if (qualifiedName == candidateName || StringHelper.EndsWithOrdinal(qualifiedName, "." + candidateName))
						{
							return true;
						}
					}
				}
			}
			else if (currentNamespace == typeName || StringHelper.StartsWithOrdinal(typeName, currentNamespace + "."))
			{
				// In a single-segment namespace, a name that already starts with that namespace
				// must equal the candidate; otherwise the namespace is prefixed once.
				if (typeName == candidateName || StringHelper.EndsWithOrdinal(typeName, "." + candidateName))
				{
					return true;
				}
			}
			else
			{
				string qualifiedName = currentNamespace + "." + typeName;
				if (qualifiedName == candidateName || StringHelper.EndsWithOrdinal(qualifiedName, "." + candidateName))
				{
					return true;
				}
			}
		}
		if (typeName.Length > 0 && PrimitiveTypeNamesMatch(typeName, candidateName))
		{
			return true;
		}
		// With implicit namespaces enabled, a longer dotted candidate also matches when it is an
		// imported project default namespace plus the name (checked only for System candidates),
		// or an entry of the comma-separated AdditionalNamespaces plus the name.
		if (Namespaces.IncludeImplicitNamespaces && candidateName.IndexOf('.') > -1 && typeName.Length > 0 && candidateName.Length > typeName.Length)
		{
			if (StringHelper.StartsWithOrdinal(candidateName, "System."))
			{
				foreach (string defaultNamespace in ProjectSettings.DefaultNamespaces)
				{
					if (ProjectSettings.IsNamespaceImported(defaultNamespace) && candidateName == defaultNamespace + "." + typeName)
					{
						return true;
					}
				}
			}
			string additionalNamespaces = ProjectSettings.AdditionalNamespaces;
			if (additionalNamespaces.Length > 0)
			{
				string[] namespaceEntries = StringFunctions.SplitOutsideNesting(additionalNamespaces, ',');
				foreach (string namespaceEntry in namespaceEntries)
				{
					string namespaceName = namespaceEntry.Trim();
					if (namespaceName.Length > 0 && candidateName == namespaceName + "." + typeName)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Checks typeName against candidateName through each imported namespace. A null list gives
	/// false and empty entries are skipped. A candidate shorter than the name never matches.
	/// </summary>
	private static bool MatchesImportedNamespace(string typeName, string candidateName, List<string> importedNamespaces)
	{
		if (candidateName.Length < typeName.Length)
		{
			return false;
		}
		if (importedNamespaces == null)
		{
			return false;
		}
		foreach (string importedNamespace in importedNamespaces)
		{
			if (importedNamespace.Length == 0)
			{
				continue;
			}
			// An empty name asks whether the unqualified candidate is an imported namespace or the
			// first part of one.
			if (typeName.Length == 0)
			{
				string candidateQualifier = CodeHelper.GetQualifier(candidateName);
				if (candidateQualifier.Length == 0 && (importedNamespace == candidateName || StringHelper.StartsWithOrdinal(importedNamespace, candidateName + ".")))
				{
					return true;
				}
				continue;
			}
			// The candidate must end with "." plus typeName. Then the import must be the
			// candidate's qualifier or lie inside it, or the import and the name together must
			// cover the whole candidate. Import "A.B", name "C.T" and candidate "A.B.C.T" count 2
			// + 2 letters against 4, so they match.
			if (StringHelper.EndsWithOrdinal(candidateName, "." + typeName))
			{
				string candidateQualifier = CodeHelper.GetQualifier(candidateName);
				if (candidateQualifier.Length == 0)
				{
					if (importedNamespace == candidateName || StringHelper.StartsWithOrdinal(importedNamespace, candidateName + "."))
					{
						return true;
					}
				}
				else if (importedNamespace == candidateQualifier || StringHelper.StartsWithOrdinal(importedNamespace, candidateQualifier + "."))
				{
					return true;
				}
				if (StringHelper.StartsWithOrdinal(candidateName, importedNamespace + ".") && importedNamespace.Replace(".", "").Length + typeName.Replace(".", "").Length >= candidateName.Replace(".", "").Length)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Aliases are checked first. Then each using namespace is tried as exact text, usingNamespace
	/// + "." + typeName, so nested namespaces are not searched. An empty name matches any candidate
	/// inside a using namespace.
	/// </summary>
	private static bool MatchesUsingNamespace(string typeName, string candidateName, List<string> usingNamespaces)
	{
		if (candidateName.Length < typeName.Length)
		{
			return false;
		}
		if (Namespaces.IsAliasFor(typeName, candidateName))
		{
			return true;
		}
		if (usingNamespaces == null)
		{
			return false;
		}
		foreach (string usingNamespace in usingNamespaces)
		{
			if (typeName.Length == 0)
			{
				if (StringHelper.StartsWithOrdinal(candidateName, usingNamespace + "."))
				{
					return true;
				}
				continue;
			}
			if (usingNamespace + "." + typeName == candidateName)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Adds converter notes when a nullable operand, from startIndex to endIndex, takes part in a
	/// comparison, an arithmetic or a bitwise operation. This is judged from the operator just
	/// before the operand, and failing that the one just after it. Comparison notes are added
	/// whenever a comparison is found; arithmetic and bitwise notes depend on
	/// ConverterSettings.NoteNullableOperations.
	/// </summary>
	internal static void AddNullableOperationNotes(string expressionString, int startIndex, int endIndex)
	{
		char nextCharacter;
		if (endIndex == expressionString.Length)
		{
			nextCharacter = '\0';
		}
		else
		{
			nextCharacter = StringFunctions.NextNonWhitespaceChar(expressionString, endIndex);
		}
		// A following '.', '[' or '(' means the operand is itself accessed, indexed or called, so
		// no note is added.
		if (nextCharacter == '.' || nextCharacter == '[' || nextCharacter == '(')
		{
			return;
		}

		string precedingString = expressionString.Substring(0, startIndex).TrimEnd();
		bool isBitwiseOperation = false;
		bool isArithmeticOperation = false;
		bool isComparison = false;
		// Operator before the operand: a single '&' or '|', or '^', is bitwise; '+', '-', '/' and
		// '*' are arithmetic; "<=", ">=" and a lone '<' are comparisons. "&&", "||", "<<" and the
		// equality operators are not flagged.
		if (StringHelper.EndsWithChar(precedingString, '&') && !StringHelper.EndsWithOrdinal(precedingString, "&&"))
		{
			isBitwiseOperation = true;
		}
		else if (StringHelper.EndsWithChar(precedingString, '|') && !StringHelper.EndsWithOrdinal(precedingString, "||"))
		{
			isBitwiseOperation = true;
		}
		else if (StringHelper.EndsWithChar(precedingString, '^'))
		{
			isBitwiseOperation = true;
		}
		else if (StringHelper.EndsWithChar(precedingString, '+') || StringHelper.EndsWithChar(precedingString, '-') || StringHelper.EndsWithChar(precedingString, '/') || StringHelper.EndsWithChar(precedingString, '*'))
		{
			isArithmeticOperation = true;
		}
		else if (StringHelper.EndsWithOrdinal(precedingString, ">=") || StringHelper.EndsWithOrdinal(precedingString, "<=") || (StringHelper.EndsWithChar(precedingString, '<') && !StringHelper.EndsWithOrdinal(precedingString, "<<")))
		{
			isComparison = true;
		}
		else if (StringHelper.EndsWithChar(precedingString, '>'))
		{
			// A '>' before the operand is a comparison unless it closes a generic list whose name
			// ends in Nullable or optional, as in a Nullable<int> declaration.
			int greaterThanIndex = StringHelper.LastIndexOfOrdinal(expressionString, ">", startIndex);
			int lessThanIndex = StringFunctions.FindOpeningBracket(expressionString, greaterThanIndex, ParenthesesType.Angle);
			bool closesNullableType = false;
			if (lessThanIndex > -1)
			{
				string genericTypeName = expressionString.Substring(0, lessThanIndex).TrimEnd();
				if (StringHelper.EndsWithOrdinal(genericTypeName, "Nullable") || StringHelper.EndsWithOrdinal(genericTypeName, "optional"))
				{
					closesNullableType = true;
				}
			}
			if (!closesNullableType)
			{
				isComparison = true;
			}
		}

		// The operator after the operand is examined only when the one before decided nothing,
		// text remains after the operand, and the operand is not preceded by '.', ']' or ')'.
		if (endIndex < expressionString.Length && !isBitwiseOperation && !isComparison && !isArithmeticOperation)
		{
			char previousCharacter;
			if (startIndex == 0)
			{
				previousCharacter = '\0';
			}
			else
			{
				previousCharacter = StringFunctions.PreviousNonWhitespaceChar(expressionString, startIndex - 1);
			}
			if (previousCharacter != '.' && previousCharacter != ']' && previousCharacter != ')')
			{
				string followingString = expressionString.Substring(endIndex).TrimStart();
				if (StringHelper.StartsWithChar(followingString, '&') && !StringHelper.StartsWithOrdinal(followingString, "&&"))
				{
					isBitwiseOperation = true;
				}
				else if (StringHelper.StartsWithChar(followingString, '|') && !StringHelper.StartsWithOrdinal(followingString, "||"))
				{
					isBitwiseOperation = true;
				}
				else if (StringHelper.StartsWithChar(followingString, '^'))
				{
					isBitwiseOperation = true;
				}
				else if (StringHelper.StartsWithChar(followingString, '+') || StringHelper.StartsWithChar(followingString, '-') || StringHelper.StartsWithChar(followingString, '/') || StringHelper.StartsWithChar(followingString, '*'))
				{
					isArithmeticOperation = true;
				}
				else
				{
					string comparisonOperator;
					if (StringHelper.StartsWithOrdinal(followingString, ">="))
					{
						comparisonOperator = ">=";
					}
					else if (StringHelper.StartsWithChar(followingString, '>'))
					{
						comparisonOperator = ">";
					}
					else if (StringHelper.StartsWithOrdinal(followingString, "<="))
					{
						comparisonOperator = "<=";
					}
					else if (StringHelper.StartsWithChar(followingString, '<') && !StringHelper.StartsWithOrdinal(followingString, "<<"))
					{
						comparisonOperator = "<";
					}
					else
					{
						comparisonOperator = "";
					}
					// A comparison after the operand needs a non-empty right operand other than
					// the null keyword, so comparing against null adds no note.
					if (comparisonOperator.Length > 0)
					{
						int operatorIndex = StringHelper.IndexOfOrdinal(expressionString, comparisonOperator, endIndex);
						string otherOperand = CodeLineHelper.GetRightOperand(expressionString, operatorIndex + comparisonOperator.Length - 1).Trim();
						if (otherOperand.Length > 0 && otherOperand != CSharpKeywords.Null)
						{
							isComparison = true;
						}
					}
				}
			}
		}

		// Native and CLI targets each have their own comparison note.
		if (ConversionController.IsNative)
		{
			if (isComparison)
			{
				ConverterWarningsNotes.AddComment(NoteType.ComparisonInvolvingNullableTypeInstancesNativeTarget);
			}
		}
		else if (isComparison)
		{
			ConverterWarningsNotes.AddComment(NoteType.ComparisonInvolvingNullableTypeInstancesCLITarget);
		}
		// Arithmetic and bitwise notes appear only when the setting asks for them. At most one
		// kind applies, because the flags are set in a single else-if chain.
		if (ConverterSettings.NoteNullableOperations)
		{
			if (isArithmeticOperation)
			{
				ConverterWarningsNotes.AddComment(NoteType.ArithmeticOperationInvolvingNullableTypeInstances);
			}
			else if (isBitwiseOperation)
			{
				ConverterWarningsNotes.AddComment(NoteType.UsageOfBitwiseOperatorsOnNullableTypes);
			}
		}
	}
}
