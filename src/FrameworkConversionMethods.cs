/*
 * Rewrites single lines of converted managed C++ text into native C++ text. Each method works on
 * one string, most through a ref parameter. The rewrites cover handle and tracking-reference
 * symbols, string and char literal prefixes, managed arrays, keywords, modifiers, enum member
 * names, delegates and container initializers. Nearly every step reads global ConverterSettings
 * flags or CSharpSource.SourceCodeType, so the same input gives different output under different
 * settings. Methods that take index ref parameters shift those indices by the length of text they
 * insert, so the caller keeps pointing at the same characters. ModifyArrayDeclaration and
 * ModifyTypeCast fix the order in which their helper passes run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CSToCPlusPlus;
using CS_ToCPPConverter;
using StringHelper = StringFunctions;
using ParenthesesHelper = StringFunctions;
using StringMethods = OrdinalStringExtensions;
using Keywords = CSharpKeywords;
using ParenthesesType = BracketType;
using BuiltInType = BasicType;
using AccessorNaming = PropertyAccessorNaming;
using StringLiteralType = StringLiteralMacro;
using SmartPointerLibrary = SmartPointerOption;
using ConversionReportItemId = CSharpToVBConverter.Entity.Enums.CodeCommentWarning;

internal static class FrameworkConversionMethods
{
	#region Constants

	/// <summary>
	/// Any type name that begins with this prefix counts as already converted in
	/// IsConvertedToCPlusPlusType; each longer constant below starts with it and so matches too.
	/// </summary>
	internal const string DORBEVO_TEMP = "DorbevoTemp";
	/// <summary>
	/// ReplaceTypesContainingAndBeginningWithUnderscore maps each of these one-word tokens to its
	/// spaced C++ type, such as unsigned char or unsigned long long.
	/// </summary>
	internal const string DORBEVO_TEMP_CHAR = "DorbevoTempchar";
	internal const string DORBEVO_TEMP_UNSIGNED_CHAR = "DorbevoTempunsignedchar";
	internal const string DORBEVO_TEMP_LONG_LONG = "DorbevoTemplonglong";
	internal const string DORBEVO_TEMP_UNSIGNED_INT = "DorbevoTempunsignedint";
	internal const string DORBEVO_TEMP_UNSIGNED_LONG_LONG = "DorbevoTempunsignedlonglong";
	internal const string DORBEVO_TEMP_UNSIGNED_SHORT = "DorbevoTempunsignedshort";
	/// <summary>
	/// When native smart pointers are enabled, ModifyKeywords turns "-&gt;" followed by this token
	/// into ".reset", so the call acts on the smart pointer object itself.
	/// </summary>
	internal const string SMART_POINTER_RESET = "smartpointerreset";
	/// <summary>
	/// ModifyKeywords deletes the list-item token outright and rewrites the key and value tokens to
	/// "-&gt;first" and "-&gt;second".
	/// </summary>
	internal const string DORBEVO_ENUMERATOR_LIST_ITEM = "DorbevoEnumeratorListItem";
	internal const string DORBEVO_ENUMERATOR_KEY = "DorbevoEnumeratorKey";
	internal const string DORBEVO_ENUMERATOR_VALUE = "DorbevoEnumeratorValue";

	#endregion

	#region Properties

	/// <summary>
	/// The name of the nested class that AddStaticConstructorClass generates.
	/// IsConvertedToCPlusPlusType also accepts it, either bare or as the last dotted segment of a
	/// qualified name.
	/// </summary>
	internal static string STATIC_CONSTRUCTOR_CLASS_NAME
	{
		get
		{
			return "StaticConstructor";
		}
	}

	#endregion

	/// <summary>
	/// Collects the inner block lines at index into a separate list and wraps them in the
	/// constructor of a private nested class. Right after the line at index it inserts that class
	/// and then a private static field of the class's type. The output uses VB syntax for VB source
	/// and brace syntax otherwise.
	/// </summary>
	internal static void AddStaticConstructorClass(string line, List<string> staticConstructors, int index, string projectName)
	{
		List<string> clonedStaticConstructors = new List<string>();
		BlockLineHelper.MoveInnerBlockLines(staticConstructors, index, clonedStaticConstructors);
		List<string> newCode = new List<string>();

		// The class header sits at the indentation of line and the constructor one level deeper.
		// Each moved line keeps its own leading whitespace and gains one extra level.
		string indent = StringHelper.GetLeadingWhitespace(line);
		string indentPlusOneLevel = indent + CommonUtilities.Indentation;

		if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
		{
			newCode.Add(indent + "Private Class " + STATIC_CONSTRUCTOR_CLASS_NAME);
			newCode.Add(indentPlusOneLevel + "Public Sub New()");
		}
		else
		{
			newCode.Add(indent + "private class " + STATIC_CONSTRUCTOR_CLASS_NAME);
			newCode.Add(indent + "{");
			newCode.Add(indentPlusOneLevel + "public " + STATIC_CONSTRUCTOR_CLASS_NAME + "()");
			newCode.Add(indentPlusOneLevel + "{");
		}

		for (int i = 0; i < clonedStaticConstructors.Count; i++)
			newCode.Add(CommonUtilities.Indentation + clonedStaticConstructors[i]);

		if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
		{
			newCode.Add(indentPlusOneLevel + "End Sub");
			newCode.Add(indent + "End Class");
			newCode.Add("");
			// Example: projectName "App" gives "Private Shared staticConstructor As
			// App.StaticConstructor". An empty projectName leaves the type unqualified.
			if (projectName.Length > 0)
				newCode.Add(indent + "Private Shared staticConstructor As " + projectName + "." + STATIC_CONSTRUCTOR_CLASS_NAME);
			else
				newCode.Add(indent + "Private Shared staticConstructor As " + STATIC_CONSTRUCTOR_CLASS_NAME);
		}
		else
		{
			newCode.Add(indentPlusOneLevel + "}");
			newCode.Add(indent + "}");
			newCode.Add("");
			if (projectName.Length > 0)
				newCode.Add(indent + "private static " + projectName + "." + STATIC_CONSTRUCTOR_CLASS_NAME + " staticConstructor;");
			else
				newCode.Add(indent + "private static " + STATIC_CONSTRUCTOR_CLASS_NAME + " staticConstructor;");
		}

		newCode.Add("");

		// Inserting at index + 1 puts the generated code directly after the line at index. Every
		// later entry in the list shifts down by newCode.Count.
		staticConstructors.InsertRange(index + 1, newCode);
	}

	/// <summary>
	/// True for type names already in C++ form. These are anything starting with the DORBEVO_TEMP
	/// prefix or "std::", exactly boost::optional, boost::filesystem::path or wchar_t, and the
	/// static constructor class name. Example: "std::map&lt;int, int&gt;" is true, while
	/// "boost::shared_ptr" is false.
	/// </summary>
	internal static bool IsConvertedToCPlusPlusType(string type)
	{
		if (StringMethods.StartsWithOrdinal(type, DORBEVO_TEMP))
			return true;
		if (StringMethods.StartsWithOrdinal(type, "std::"))
			return true;
		if (type == "boost::optional" || type == "boost::filesystem::path")
			return true;
		if (type == "wchar_t")
			return true;
		if (type == STATIC_CONSTRUCTOR_CLASS_NAME || StringMethods.EndsWithOrdinal(type, "." + STATIC_CONSTRUCTOR_CLASS_NAME))
			return true;

		return false;
	}

	/// <summary>
	/// True for names DataTypeExtension treats as arithmetic, for bool and wchar_t, and for names
	/// CppReservedWords reports as reserved. Every other string returns false.
	/// </summary>
	internal static bool IsKeywordToConvertByCaseSense(string s)
	{
		if (DataTypeExtension.IsArithmeticType(s))
			return true;
		if (s == "bool" || s == "wchar_t")
			return true;
		if (CppReservedWords.IsReserved(s))
			return true;

		return false;
	}

	/// <summary>
	/// Turns each one-word type token back into its spaced C++ form. Example:
	/// "DorbevoTempunsignedint x;" becomes "unsigned int x;".
	/// </summary>
	internal static void ReplaceTypesContainingAndBeginningWithUnderscore(ref string line)
	{
		StringHelper.ReplaceUnqualified(ref line, DORBEVO_TEMP_CHAR, "char", true, false, true);
		StringHelper.ReplaceUnqualified(ref line, DORBEVO_TEMP_UNSIGNED_CHAR, "unsigned char", true, false, true);
		StringHelper.ReplaceUnqualified(ref line, DORBEVO_TEMP_LONG_LONG, "long long", true, false, true);
		StringHelper.ReplaceUnqualified(ref line, DORBEVO_TEMP_UNSIGNED_INT, "unsigned int", true, false, true);
		StringHelper.ReplaceUnqualified(ref line, DORBEVO_TEMP_UNSIGNED_LONG_LONG, "unsigned long long", true, false, true);
		StringHelper.ReplaceUnqualified(ref line, DORBEVO_TEMP_UNSIGNED_SHORT, "unsigned short", true, false, true);
	}

	internal static void ReplacePointerOperatorsAndStaticCasts(ref string line)
	{
		// The doubled operators are swapped to temporary words first. Without this, the
		// single-character passes below would turn "^^" into "**" and "%%" into "&&". They are
		// restored after the smart pointer pass.
		StringHelper.ReplaceOutsideLiterals(ref line, "^^", "dorbevotempxor", true, true, true);
		StringHelper.ReplaceOutsideLiterals(ref line, "%%", "dorbevotempmod", true, true, true);
		StringHelper.ReplaceOutsideLiterals(ref line, "^%", "*&", true, true, true);
		StringHelper.ReplaceOutsideLiterals(ref line, "^", "*", true, false, true);
		StringHelper.ReplaceOutsideLiterals(ref line, "%", "&", true, false, true);

		if (ConverterSettings.UseNativeSmartPtr)
		{
			// Visits each '*' outside literals and stops at one in the last position. A '*'
			// followed by '>' ends a template argument such as static_cast<Foo*>. A '*' followed
			// by ',' with a later '>' sits inside a multi-argument list such as Map<Foo*, Bar>.
			int index = -1;
			while ((index = StringHelper.IndexOfOutsideLiterals(line, '*', index + 1)) > -1 && index != line.Length - 1)
			{
				char c = StringHelper.NextNonWhitespaceChar(line, index + 1);
				int openAngleBracketIndex;
				if (c == '>') // found either a static cast or dynamic cast
				{
					// This '>' is the first one after the '*'. FindGenericOpen walks back from it
					// to the matching '<'.
					int closeAngleBracketIndex = StringMethods.IndexOfChar(line, '>', index + 1);
					openAngleBracketIndex = ParenthesesHelper.FindGenericOpen(line, closeAngleBracketIndex);
				}
				else if (c == ',' && StringMethods.IndexOfChar(line, '>', index + 1) > index)
				{
					openAngleBracketIndex = ParenthesesHelper.FindOpeningBracketSimple(line, index, ParenthesesType.Angle);
				}
				else
					openAngleBracketIndex = -1;

				// With an enclosing '<' found, the '*' is always removed, so "Map<Foo*, Bar>"
				// becomes "Map<Foo, Bar>". If the text before '<' ends in static_cast or
				// dynamic_cast, that keyword is also swapped. Example: "static_cast<Foo*>(p)"
				// becomes "std::static_pointer_cast<Foo>(p)".
				if (openAngleBracketIndex > -1)
				{
					line = line.Remove(index, 1);
					if (StringMethods.EndsWithOrdinal(line.Substring(0, openAngleBracketIndex).TrimEnd(), "static_cast"))
					{
						// Searching backwards from the '<' finds the same keyword occurrence that
						// the EndsWith test just matched, so the right text is replaced.
						int pos = StringMethods.LastIndexOfOrdinal(line, "static_cast", openAngleBracketIndex);
						StringHelper.ReplaceRange(ref line, pos, "static_cast".Length, "std::static_pointer_cast");
					}
					else if (StringMethods.EndsWithOrdinal(line.Substring(0, openAngleBracketIndex).TrimEnd(), "dynamic_cast"))
					{
						int pos = StringMethods.LastIndexOfOrdinal(line, "dynamic_cast", openAngleBracketIndex);
						StringHelper.ReplaceRange(ref line, pos, "dynamic_cast".Length, "std::dynamic_pointer_cast");
					}
				}
			}
		}

		StringHelper.ReplaceOutsideLiterals(ref line, "dorbevotempxor", "^^", true, true, true);
		StringHelper.ReplaceOutsideLiterals(ref line, "dorbevotempmod", "%%", true, true, true);
		// Both spacings are listed because the '*' may or may not be separated from Object.
		StringHelper.ReplaceUnqualified(ref line, "Object *", "void *", true, false, true);
		StringHelper.ReplaceUnqualified(ref line, "Object*", "void*", true, false, true);
		StringHelper.ReplaceUnqualified(ref line, "std::shared_ptr<Object>", "std::shared_ptr<void>", true, false, true);
	}

	/// <summary>
	/// Acts only for native conversion with smart pointers. Each unqualified this that is not
	/// followed by '.' or '-' (so not member access) becomes shared_from_this(). Example:
	/// "Register(this);" becomes "Register(shared_from_this());". If isConstructor is set and the
	/// result calls shared_from_this(), a warning is recorded, because that call does not work
	/// inside a constructor.
	/// </summary>
	internal static void ReplaceThisWithSharedThisPointer(ref string line, bool isConstructor)
	{
		if (!Language.ConversionController.IsNative)
			return;

		if (ConverterSettings.UseNativeSmartPtr)
		{
			int pos = -1;
			while ((pos = StringHelper.IndexOfUnqualified(line, Keywords.This, pos + 1, false, true)) > -1)
			{
				// A this at the very end of the line has no following character to test, so it is
				// always replaced.
				if (pos + Keywords.This.Length == line.Length)
					StringHelper.ReplaceRange(ref line, pos, Keywords.This.Length, "shared_from_this()");
				else
				{
					char nextChar = StringHelper.NextNonWhitespaceChar(line, pos + Keywords.This.Length);
					if (nextChar != '.' && nextChar != '-')
						StringHelper.ReplaceRange(ref line, pos, Keywords.This.Length, "shared_from_this()");
				}
			}

			if (isConstructor && StringMethods.IndexOfOrdinal(line, "shared_from_this()") > -1)
				ConverterWarningsNotes.AddComment(ConversionReportItemId.CantUseSharedThisPointerInConstructor);
		}
	}

	/// <summary>
	/// With native smart pointers and a non-empty base class name, appends a protected
	/// shared_from_this() to source. It calls the base class version and casts the result to the
	/// derived class's shared_ptr, using std or boost according to NativeSmartPointerFlavor.
	/// Example: class Dog with base Animal gets "return
	/// std::static_pointer_cast&lt;Dog&gt;(Animal::shared_from_this());". A class with no base gets
	/// nothing.
	/// </summary>
	internal static void AddProtectedSharedFromThisMethod(string indent, StringBuilder source, string cppClassName, string cppBaseClassName)
	{
		if (ConverterSettings.UseNativeSmartPtr)
		{
			if (cppBaseClassName.Length == 0)
				return;

			string libraryPrefix;
			if (ConverterSettings.NativeSmartPointerFlavor == SmartPointerLibrary.StdSmartPtr)
				libraryPrefix = "std";
			else
				libraryPrefix = "boost";

			source.Append(StringHelper.NewLine + StringHelper.NewLine + "protected:");
			source.Append(StringHelper.NewLine + indent + CommonUtilities.Indentation + libraryPrefix + "::shared_ptr<" + cppClassName + "> shared_from_this()");
			source.Append(StringHelper.NewLine + indent + CommonUtilities.Indentation + "{");
			source.Append(StringHelper.NewLine + indent + CommonUtilities.Indentation + CommonUtilities.Indentation + "return " + libraryPrefix + "::static_pointer_cast<" + cppClassName + ">(" + cppBaseClassName + "::shared_from_this());");
			source.Append(StringHelper.NewLine + indent + CommonUtilities.Indentation + "}");
		}
	}

	/// <summary>
	/// True when the text calls std::reverse, sort, find, for_each, find_if or count_if, each
	/// matched by its name followed by '('. The outer "std::" test skips lines that have no std
	/// qualifier at all.
	/// </summary>
	internal static bool IsBeginEndAlgorithm(string s)
	{
		if (StringMethods.IndexOfOrdinal(s, "std::") > -1)
		{
			if (StringMethods.IndexOfOrdinal(s, "std::reverse(") > -1 || StringMethods.IndexOfOrdinal(s, "std::sort(") > -1 || StringMethods.IndexOfOrdinal(s, "std::find(") > -1
				|| StringMethods.IndexOfOrdinal(s, "std::for_each(") > -1 || StringMethods.IndexOfOrdinal(s, "std::find_if(") > -1 || StringMethods.IndexOfOrdinal(s, "std::count_if(") > -1)
				return true;
		}

		return false;
	}

	/// <summary>
	/// Searches anywhere in the text for the four std exception names. IsStdException, by contrast,
	/// needs the whole string to match exactly.
	/// </summary>
	internal static bool ContainsStdException(string s)
	{
		if (StringMethods.IndexOfOrdinal(s, "std::") > -1)
		{
			if (StringMethods.IndexOfOrdinal(s, "std::exception") > -1 || StringMethods.IndexOfOrdinal(s, "std::invalid_argument") > -1 || StringMethods.IndexOfOrdinal(s, "std::overflow_error") > -1
				|| StringMethods.IndexOfOrdinal(s, "std::out_of_range") > -1)
				return true;
		}

		return false;
	}

	/// <summary>
	/// Maps access modifiers that C++ lacks to a nearby specifier: internal to public, public
	/// protected to protected and private protected to private. Anything else, such as "protected",
	/// is returned unchanged.
	/// </summary>
	internal static string GetNonConflictingAccessSpecifier(string accessModifier)
	{
		if (accessModifier == "internal")
			return "public";
		if (accessModifier == "public protected")
			return "protected";
		if (accessModifier == "private protected")
			return "private";
		return accessModifier;
	}

	/// <summary>
	/// Unless std::string is the target string type, puts L before each char literal, so 'a'
	/// becomes L'a'. An unterminated literal ends the scan. The insert shifts the closing quote
	/// right by one, so end + 1 lands on that quote and the next search starts just past it.
	/// </summary>
	private static void PrependCharLiteralPrefix(ref string line)
	{
		if (!ConverterSettings.UseStdStringForNative)
		{
			int charLiteralPos = -1;
			while (charLiteralPos < line.Length - 1 && (charLiteralPos = StringHelper.IndexOfOutsideLiterals(line, "'", charLiteralPos + 1, false, true)) > -1)
			{
				int charLiteralEndPos = StringHelper.FindCharLiteralEnd(line, charLiteralPos);
				if (charLiteralEndPos == -1)
					return;
				line = line.Insert(charLiteralPos, "L");
				charLiteralPos = charLiteralEndPos + 1;
			}
		}
	}

	/// <summary>
	/// Handles non-string operands joined by '+' to the string literal that spans literalStartIndex
	/// to literalEndIndex. With native conversion procs, arithmetic operands are wrapped in
	/// std::to_wstring or std::to_string according to the string setting. Otherwise, types that
	/// NeedsToStringCall accepts get .ToString() appended. A literal followed by '.' is left alone
	/// because it is the target of a member call.
	/// </summary>
	internal static void ConvertStringConcatenationOperands(ref string line, ref int literalStartIndex, ref int literalEndIndex)
	{
		string toStringCall = ".ToString()";
		char nextChar;
		if (literalEndIndex < line.Length)
		{
			nextChar = StringHelper.NextNonWhitespaceChar(line, literalEndIndex);
			if (nextChar == '.')
				return;
		}
		else
			nextChar = '\0';

		// The left operand is handled first. It qualifies only when '+' is the previous non-space
		// character before the literal. The literal indices are shifted so that they still mark
		// the literal for the right-side pass.
		if (literalStartIndex > 0 && StringHelper.PreviousNonWhitespaceChar(line, literalStartIndex - 1) == '+')
		{
			int plusIndex = StringMethods.LastIndexOfChar(line, '+', literalStartIndex - 1);
			if (plusIndex > 0)
			{
				string operand = CodeLineHelper.GetLeftOperand(line, plusIndex, false).Trim();
				if (operand.Length > 0)
				{
					int operandIndex = StringMethods.LastIndexOfOrdinal(line, operand, plusIndex);
					BuiltInType operandType = DataTypeExtension.GetExprVarType(operand);
					if (ConverterSettings.UseNativeStringConversionProcs && ConverterSettings.UseWStringForNative && DataTypeExtension.IsArithmeticType(operandType))
					{
						int operandLength = operand.Length;
						// A fully parenthesized operand loses its outer parentheses because the
						// function call already brackets it. operandLength keeps the original
						// length so that the whole original text is replaced.
						if (StringFunctions.IsFullyParenthesized(operand))
							operand = operand.Substring(1, operand.Length - 2);
						StringHelper.ReplaceRange(ref line, operandIndex, operandLength, "std::to_wstring(" + operand + ")");
						// The shift equals the growth of the line. Example: operand "(n)" (3
						// chars) becomes "std::to_wstring(n)" (18 chars). Here 17 + 1 - 3 = 15,
						// which is the same as 18 - 3.
						literalStartIndex += "std::to_wstring()".Length + operand.Length - operandLength;
						literalEndIndex += "std::to_wstring()".Length + operand.Length - operandLength;
					}
					else if (ConverterSettings.UseNativeStringConversionProcs && ConverterSettings.UseStdStringForNative && DataTypeExtension.IsArithmeticType(operandType))
					{
						int operandLength = operand.Length;
						if (StringFunctions.IsFullyParenthesized(operand))
							operand = operand.Substring(1, operand.Length - 2);
						StringHelper.ReplaceRange(ref line, operandIndex, operandLength, "std::to_string(" + operand + ")");
						literalStartIndex += "std::to_string()".Length + operand.Length - operandLength;
						literalEndIndex += "std::to_string()".Length + operand.Length - operandLength;
					}
					else if (NeedsToStringCall(operandType))
					{
						if (CodeLineHelper.ContainsOperator(operand))
						{
							StringHelper.ReplaceRange(ref line, operandIndex, operand.Length, "(" + operand + ")" + toStringCall);
							// An operand containing an operator is parenthesized before the call.
							// Example: "a+b" becomes "(a+b).ToString()", 13 characters longer (11
							// + 2), so both literal indices move by 13.
							literalStartIndex += toStringCall.Length + 2;
							literalEndIndex += toStringCall.Length + 2;
						}
						else
						{
							line = line.Insert(operandIndex + operand.Length, toStringCall);
							literalStartIndex += toStringCall.Length;
							literalEndIndex += toStringCall.Length;
						}
					}
				}
			}
		}

		// Right operand: this needs '+' right after the literal, but not "+=", which is an
		// assignment and not a concatenation. Text after the literal does not move the literal, so
		// no index updates are needed here.
		if (literalEndIndex < line.Length && nextChar == '+' && !StringMethods.StartsWithOrdinal(line.Substring(literalEndIndex).TrimStart(), "+="))
		{
			int plusIndex = StringMethods.IndexOfChar(line, '+', literalEndIndex);
			if (plusIndex < line.Length - 1)
			{
				string operand = CodeLineHelper.GetRightOperand(line, plusIndex).Trim();
				if (operand.Length > 0)
				{
					// The search starts at literalEndIndex, so identical operand text earlier in
					// the line is not chosen.
					int operandIndex = StringMethods.IndexOfOrdinal(line, operand, literalEndIndex);
					BuiltInType operandType = DataTypeExtension.GetExprVarType(operand);
					if (ConverterSettings.UseNativeStringConversionProcs && ConverterSettings.UseWStringForNative && DataTypeExtension.IsArithmeticType(operandType))
					{
						int operandLength = operand.Length;
						if (StringFunctions.IsFullyParenthesized(operand))
							operand = operand.Substring(1, operand.Length - 2);
						StringHelper.ReplaceRange(ref line, operandIndex, operandLength, "std::to_wstring(" + operand + ")");
						return;
					}
					if (ConverterSettings.UseNativeStringConversionProcs && ConverterSettings.UseStdStringForNative && DataTypeExtension.IsArithmeticType(operandType))
					{
						int operandLength = operand.Length;
						if (StringFunctions.IsFullyParenthesized(operand))
							operand = operand.Substring(1, operand.Length - 2);
						StringHelper.ReplaceRange(ref line, operandIndex, operandLength, "std::to_string(" + operand + ")");
						return;
					}
					if (NeedsToStringCall(operandType))
					{
						if (CodeLineHelper.ContainsOperator(operand))
						{
							StringHelper.ReplaceRange(ref line, operandIndex, operand.Length, "(" + operand + ")" + toStringCall);
							return;
						}
						line = line.Insert(operandIndex + operand.Length, toStringCall);
					}
				}
			}
		}
	}

	/// <summary>
	/// For native conversion, fixes constructions of the four std exception types. std::exception
	/// loses all its arguments. The other three keep only their first argument, and a warning is
	/// recorded for each change or for a missing required argument. Returns true whenever
	/// constructor is one of the four, even if nothing changed. methodArrowIndex is used as the
	/// argument list's '('. Example: "std::out_of_range(msg, 5)" becomes "std::out_of_range(msg)".
	/// </summary>
	internal static bool ModifyStandardExceptionConstruction(ref string line, string constructor, int searchStartIndex, int methodArrowIndex)
	{
		if (!Language.ConversionController.IsNative)
			return false;

		if (constructor == "std::exception" || constructor == "std::invalid_argument" || constructor == "std::overflow_error" || constructor == "std::out_of_range")
		{
			int exceptionTypePos = StringMethods.IndexOfOrdinal(line, constructor, searchStartIndex);
			int constructorArgumentsStartingParenthesesIndex = exceptionTypePos + constructor.Length;
			// Only a call, with '(' after the type name, is changed. A bare type name still
			// returns true.
			if (StringHelper.NextNonWhitespaceChar(line, constructorArgumentsStartingParenthesesIndex) == '(')
			{
				int constructorClosingParenthesisIndex = ParenthesesHelper.FindClosingBracket(line, methodArrowIndex, ParenthesesType.Round);
				string constructorArguments = ParenthesesHelper.GetBracketContents(line, methodArrowIndex, constructorClosingParenthesisIndex).Trim();
				if (constructorArguments.Length > 0)
				{
					string[] arguments = StringHelper.SplitOutsideNesting(constructorArguments, ',');
					if (constructor == "std::exception")
					{
						ConverterWarningsNotes.AddComment(ConversionReportItemId.StandardExceptionConstructorHasNoParameters);
						line = line.Remove(methodArrowIndex + 1, constructorClosingParenthesisIndex - methodArrowIndex - 1);
					}
					else if ((constructor == "std::invalid_argument" || constructor == "std::overflow_error" || constructor == "std::out_of_range") && arguments.Length > 1)
					{
						ConverterWarningsNotes.AddComment(ConversionReportItemId.StandardExceptionConstructorRequiresOnlyOneArgument);
						StringHelper.ReplaceRange(ref line, methodArrowIndex + 1, constructorClosingParenthesisIndex - methodArrowIndex - 1, arguments[0].Trim());
					}
				}
				else if (constructor == "std::invalid_argument" || constructor == "std::overflow_error" || constructor == "std::out_of_range")
				{
					ConverterWarningsNotes.AddComment(ConversionReportItemId.StandardExceptionConstructorRequiresAnArgument);
				}
			}
			return true;
		}

		return false;
	}

	/// <summary>
	/// Marks each string literal according to StringLiteralMacro. It wraps the literal as
	/// _T("..."), _TEXT("...") or TEXT("..."), or, with no macro and a wide or CString target, puts
	/// an L in front of it. With no macro and a std::string target the line is left untouched. An
	/// unterminated literal ends the scan.
	/// </summary>
	private static void PrependStringPrefix(ref string line)
	{
		StringLiteralType staticLiteralType = ConverterSettings.StringLiteralMacro;

		if (staticLiteralType == StringLiteralType.None && ConverterSettings.UseStdStringForNative)
			return;

		int stringTypePos = -1;
		while (stringTypePos < line.Length - 1 && (stringTypePos = StringHelper.IndexOfOutsideLiterals(line, "\"", stringTypePos + 1, false, true)) > -1)
		{
			int stringTypeEndPos = StringHelper.FindStringLiteralEnd(line, stringTypePos);
			if (stringTypeEndPos == -1)
				return;
			if (staticLiteralType == StringLiteralType.UnderscoreTMacro)
			{
				line = line.Insert(stringTypeEndPos + 1, ")");
				line = line.Insert(stringTypePos, "_T(");
				// The ')' is inserted after the end first, so the end index is still valid when
				// the prefix goes in. Example: for s = "ab"; the start is 4 and the end 7, the
				// result is s = _T("ab"); and the scan resumes at 11, the added ')'.
				stringTypePos = stringTypeEndPos + "_T(".Length + 1;
			}
			else if (staticLiteralType == StringLiteralType.UnderscoreTEXTMacro)
			{
				line = line.Insert(stringTypeEndPos + 1, ")");
				line = line.Insert(stringTypePos, "_TEXT(");
				stringTypePos = stringTypeEndPos + "_TEXT(".Length + 1;
			}
			else if (staticLiteralType == StringLiteralType.TEXTMacro)
			{
				line = line.Insert(stringTypeEndPos + 1, ")");
				line = line.Insert(stringTypePos, "TEXT(");
				stringTypePos = stringTypeEndPos + "TEXT(".Length + 1;
			}
			else if (ConverterSettings.UseWStringForNative || ConverterSettings.UseCStringForNative)
			{
				// A literal passed straight after '(' to one of the four std exception types gets
				// no L, as those constructors take narrow strings. The qualified identifier before
				// that '(' is checked, and so is the one ending just before it.
				if (stringTypePos > 0 && StringHelper.PreviousNonWhitespaceChar(line, stringTypePos - 1) == '(')
				{
					int exceptionConstructorParenthesesIndex = StringMethods.LastIndexOfChar(line, '(', stringTypePos - 1);
					if (exceptionConstructorParenthesesIndex > 0)
					{
						string conditionalFaultyExceptionString = IdentifierHelper.GetTrailingQualifiedIdentifier(line.Substring(0, exceptionConstructorParenthesesIndex));
						if (conditionalFaultyExceptionString.Length > 0)
						{
							if (IsStdException(conditionalFaultyExceptionString))
								continue;
							int previousMemberAccessChainIndex = StringMethods.LastIndexOfOrdinal(line, conditionalFaultyExceptionString, exceptionConstructorParenthesesIndex);
							if (previousMemberAccessChainIndex > 0)
							{
								string previousMemberAccessChainString = IdentifierHelper.GetTrailingQualifiedIdentifier(line.Substring(0, previousMemberAccessChainIndex));
								if (previousMemberAccessChainString.Length > 0 && (IsStdException(previousMemberAccessChainString)))
									continue;
							}
						}
					}
				}

				// After the one-character shift, end + 1 is the closing quote, and the next search
				// starts past it.
				line = line.Insert(stringTypePos, "L");
				stringTypePos = stringTypeEndPos + 1;
			}
		}
	}

	/// <summary>
	/// Exact match only. Example: "std::exception" is true, but "exception" is false.
	/// </summary>
	internal static bool IsStdException(string s)
	{
		switch (s)
		{
			case "std::exception":
			case "std::invalid_argument":
			case "std::overflow_error":
			case "std::out_of_range":
				return true;
			default:
				break;
		}

		return false;
	}

	/// <summary>
	/// Adds the literal prefixes, strings first and then chars, and then retargets wide string
	/// names. A CString target renames std::wstring to CString and stops. A std::string target also
	/// narrows wchar_t and npos. A std::wstring target keeps the names.
	/// </summary>
	internal static void ModifyTypeCast(ref string line)
	{
		PrependStringPrefix(ref line);
		PrependCharLiteralPrefix(ref line);
		if (ConverterSettings.UseCStringForNative)
		{
			StringHelper.ReplaceUnqualified(ref line, "std::wstring", "CString", true, false, true);
			return;
		}
		if (ConverterSettings.UseStdStringForNative)
		{
			StringHelper.ReplaceUnqualified(ref line, "std::wstring", "std::string", true, false, true);
			StringHelper.ReplaceUnqualified(ref line, "wchar_t", "char", true, false, true);
			StringHelper.ReplaceUnqualified(ref line, "std::wstring::npos", "std::string::npos", true, false, true);
		}
	}

	/// <summary>
	/// Rewrites managed C++ keywords on one line into native C++. generic&lt;&gt; becomes
	/// template&lt;&gt;, with constraints converted from the original lines at indexC. initonly
	/// becomes const, literal becomes static const, safe_cast becomes static_cast, Debug::Assert
	/// becomes assert and Environment::Exit becomes exit. gcnew becomes new, and without
	/// UseNullPtr, nullptr becomes 0.
	/// </summary>
	internal static void ModifyKeywords(ref string line, List<string> originalsC, int indexC)
	{
		// Placeholders left by enumerator conversion become plain text or pair member access.
		// Example: "itDorbevoEnumeratorKey" becomes "it->first".
		line = line.Replace(DORBEVO_ENUMERATOR_LIST_ITEM, "");
		line = line.Replace(DORBEVO_ENUMERATOR_KEY, "->first");
		line = line.Replace(DORBEVO_ENUMERATOR_VALUE, "->second");

		// The throw forms run before the general gcnew pass, so "throw gcnew X()" becomes "throw
		// X()" and the exception is thrown by value instead of through new.
		StringHelper.ReplaceUnqualified(ref line, "throw gcnew ", "throw ", true, false, true);
		StringHelper.ReplaceUnqualified(ref line, "throw new ", "throw ", true, false, true);
		if (ConverterSettings.UseNativeSmartPtr)
			line = line.Replace("->" + SMART_POINTER_RESET, ".reset");

		if (StringMethods.StartsWithOrdinal(line.TrimStart(), "generic<"))
		{
			StringHelper.ReplaceUnqualified(ref line, "generic<", "template<", true, false, true);
			GenericConstraints.ConvertConstraints(ref line, originalsC, indexC);
		}

		// Native C++ has no finally clause, so a warning is recorded. The line itself is kept.
		if (line.Trim() == Keywords.Finally)
			ConverterWarningsNotes.AddComment(ConversionReportItemId.NoEquivalentToFinallyClause);

		StringHelper.ReplaceUnqualified(ref line, Keywords.Gcnew, Keywords.New, true, false, true);
		if (!ConverterSettings.UseNullPtr)
			StringHelper.ReplaceUnqualified(ref line, Keywords.Nullptr, "0", true, false, true);

		// For initonly, const goes right after the first handle '^' that is outside template
		// arguments, which makes the handle itself constant, and initonly is removed. If no such
		// '^' exists, initonly simply becomes const.
		if (StringHelper.IndexOfUnqualified(line, Keywords.Initonly, 0, false, true) > -1)
		{
			int handleSymbolIndex = StringHelper.IndexOfOutsideLiterals(line, '^', 0);
			// If the first '^' is inside angle brackets, as in List<Foo^>^, the search resumes
			// after the first '<...>' group. If no '<' comes before the '^', or the next '^' is
			// still inside brackets, there is no usable handle.
			if (ParenthesesHelper.IsInsideBrackets(line, handleSymbolIndex, ParenthesesType.Angle))
			{
				int openAngleBracketPos = StringMethods.IndexOfChar(line, '<');

				if (openAngleBracketPos > -1 && openAngleBracketPos < handleSymbolIndex)
				{
					int closeAngleBracketPos = ParenthesesHelper.FindGenericClose(line, openAngleBracketPos);

					if (closeAngleBracketPos > -1 && closeAngleBracketPos + 1 < line.Length)
					{
						handleSymbolIndex = StringHelper.IndexOfOutsideLiterals(line, '^', closeAngleBracketPos + 1);

						if (ParenthesesHelper.IsInsideBrackets(line, handleSymbolIndex, ParenthesesType.Angle))
							handleSymbolIndex = -1;
					}
					else
						handleSymbolIndex = -1;
				}
				else
					handleSymbolIndex = -1;
			}

			if (handleSymbolIndex > -1)
			{
				if (ConverterSettings.PointerCharAfterType)
					line = line.Insert(handleSymbolIndex + 1, " " + Keywords.Const + " ");
				else
					line = line.Insert(handleSymbolIndex + 1, Keywords.Const + " ");
				StringHelper.ReplaceUnqualified(ref line, Keywords.Initonly + " ", "", true, false, true);
			}
			else
				StringHelper.ReplaceUnqualified(ref line, Keywords.Initonly, Keywords.Const, true, false, true);
		}

		// A literal field (a C# const) is a static constant of the class, the form that the
		// out-of-class definition (CppConversionHelper.QualifyMemberDefinition, literal to const) pairs with.
		StringHelper.ReplaceUnqualified(ref line, Keywords.Literal, Keywords.Static + " " + Keywords.Const, true, false, true);

		StringHelper.ReplaceUnqualified(ref line, "safe_cast<", "static_cast<", true, false, true);
		// The fully qualified forms run first, so the shorter passes only see the names that were
		// not qualified.
		StringHelper.ReplaceUnqualified(ref line, "System::Diagnostics::Debug::Assert(", "assert(", true, false, true);
		StringHelper.ReplaceUnqualified(ref line, "Debug::Assert(", "assert(", true, false, true);

		Functions.ReplaceFunctionName(ref line, "System::Environment::Exit", "exit", 1);
		Functions.ReplaceFunctionName(ref line, "Environment::Exit", "exit", 1);
	}

	/// <summary>
	/// For class lines that are neither templates nor enum class lines, rewrites the base list
	/// after ':' so every base is public. It then strips ref, value (except for Java source),
	/// interface and, without strong enums, the class in enum class, plus any access modifier
	/// before class. Example: "ref class A : B, C" becomes "class A : public B, public C". Access
	/// modifiers before enum are removed from any line.
	/// </summary>
	internal static void ModifyInterfaceKeyword(ref string line)
	{
		if (StringHelper.IndexOfUnqualified(line, Keywords.Class, 0, false, true) > -1)
		{
			if (!StringMethods.StartsWithOrdinal(line.TrimStart(), "template<") && StringMethods.IndexOfOrdinal(line, "enum class") == -1)
			{
				int lastCharIndex = StringMethods.IndexOfChar(line, ':');
				if (lastCharIndex > -1)
				{
					// A "::" is a scope operator and not the base-list colon, so the search
					// continues past it. Example: in "ref class N::A : B", the ':' before B is the
					// one found.
					if (lastCharIndex + 1 < line.Length && line[lastCharIndex + 1] == ':')
						lastCharIndex = StringMethods.IndexOfChar(line, ':', lastCharIndex + 2);
					if (lastCharIndex > -1)
					{
						string interfaceNames = line.Substring(lastCharIndex + 1).Trim();
						string[] individualInterfaceNames = StringHelper.SplitOutsideNesting(interfaceNames, ',');
						string classInheritList = "";
						for (int i = 0; i < individualInterfaceNames.Length; i++)
						{
							if (i > 0)
								classInheritList += ", ";
							classInheritList += "public " + individualInterfaceNames[i].Trim();
						}
						line = line.Substring(0, lastCharIndex).TrimEnd() + " : " + classInheritList;
					}
				}
			}

			StringHelper.ReplaceUnqualified(ref line, Keywords.Ref + " " + Keywords.Class, Keywords.Class, false, false, true);

			if (CSharpSource.SourceCodeType != CodeLanguage.JavaCode)
				StringHelper.ReplaceUnqualified(ref line, "value " + Keywords.Class, Keywords.Class, false, false, true);

			bool includesInterface = StringHelper.IndexOfUnqualified(line, Keywords.Interface + " " + Keywords.Class, 0, false, true) > -1;

			if (includesInterface)
				StringHelper.ReplaceUnqualified(ref line, Keywords.Interface + " " + Keywords.Class, Keywords.Class, false, false, true);

			if (!ConverterSettings.UseStrongEnums)
				StringHelper.ReplaceUnqualified(ref line, Keywords.Enum + " " + Keywords.Class, Keywords.Enum, false, false, true);

			StringHelper.ReplaceUnqualified(ref line, "public protected class ", "class ", false, false, true);
			StringHelper.ReplaceUnqualified(ref line, "protected class ", "class ", false, false, true);
			StringHelper.ReplaceUnqualified(ref line, "public class ", "class ", false, false, true);
			StringHelper.ReplaceUnqualified(ref line, "private class ", "class ", false, false, true);
		}

		StringHelper.ReplaceUnqualified(ref line, "public protected enum ", "enum ", false, false, true);
		StringHelper.ReplaceUnqualified(ref line, "protected enum ", "enum ", false, false, true);
		StringHelper.ReplaceUnqualified(ref line, "public enum ", "enum ", false, false, true);
		StringHelper.ReplaceUnqualified(ref line, "private enum ", "enum ", false, false, true);
	}

	/// <summary>
	/// Unless UseOverrideAndFinal is set, removes override and sealed, and also virtual on sealed
	/// lines. abstract is dropped from class lines. On a declaration that does not end in '}',
	/// abstract turns into a pure specifier. Example: "virtual void F() abstract;" becomes "virtual
	/// void F() = 0;".
	/// </summary>
	internal static void ModifyModifiers(ref string line)
	{
		if (!ConverterSettings.UseOverrideAndFinal)
			StringHelper.ReplaceUnqualified(ref line, " " + Keywords.Override, "", false, false, true);

		if (StringHelper.IndexOfUnqualified(line, Keywords.Abstract, 0, false, true) > -1)
		{
			if (StringHelper.IndexOfUnqualified(line, Keywords.Class, 0, false, true) > -1)
				StringHelper.ReplaceUnqualified(ref line, " " + Keywords.Abstract, "", false, false, true);
			else if (!StringMethods.EndsWithChar(line, '}'))
				StringHelper.ReplaceUnqualified(ref line, " " + Keywords.Abstract, " = 0", false, false, true);
		}

		if (!ConverterSettings.UseOverrideAndFinal && StringHelper.IndexOfUnqualified(line, Keywords.Sealed, 0, false, true) > -1)
		{
			StringHelper.ReplaceUnqualified(ref line, " " + Keywords.Sealed, "", false, false, true);
			StringHelper.ReplaceUnqualified(ref line, Keywords.Virtual + " ", "", false, false, true);
		}

		// With UseOverrideAndFinal off, sealed has normally been removed above, so this rename
		// mainly affects lines where that setting is on.
		StringHelper.ReplaceUnqualified(ref line, "sealed", "final", true, false, true);
	}

	/// <summary>
	/// The usual C element-count expression. Example: "a" gives "(sizeof(a) / sizeof(a[0]))". It
	/// counts elements only when the name denotes a real array.
	/// </summary>
	internal static string GetExpressionEquivalentToSizeOf(string arrayName)
	{
		return "(sizeof(" + arrayName + ") / sizeof(" + arrayName + "[0]))";
	}

	/// <summary>
	/// Drops a container initializer that repeats the declared type. Example:
	/// "std::vector&lt;int&gt; v = std::vector&lt;int&gt;();" becomes "std::vector&lt;int&gt; v;".
	/// The assignment form applies when the line ends in "};" without ending in ");", or when the
	/// trimmed line ends in '&gt;'.
	/// </summary>
	internal static void ModifyEqualsNullKeywords(ref string line)
	{
		bool isVariableDeclaration = StringMethods.EndsWithOrdinal(line, ");");
		bool isAssignmentToNew = !isVariableDeclaration && StringMethods.EndsWithOrdinal(line, "};") || StringMethods.EndsWithChar(line.TrimEnd(), '>');

		if (isVariableDeclaration || isAssignmentToNew)
		{
			foreach (string s in ContainerTypes)
			{
				// The match needs "= Container<" on the right and the same container on the left
				// (optionally after static). The variable between them must be a single
				// identifier, and both sides must have identical template arguments.
				int equalsSignPos = StringHelper.IndexOfUnqualified(line, "= " + s + "<", 0, false, true);
				if (equalsSignPos > -1)
				{
					string typeWithoutInitialization = line.Substring(0, equalsSignPos).Trim();

					if (StringMethods.StartsWithOrdinal(typeWithoutInitialization, s + "<") || StringMethods.StartsWithOrdinal(typeWithoutInitialization, Keywords.Static + " " + s + "<"))
					{
						int openAngleBracketPos = StringMethods.IndexOfChar(typeWithoutInitialization, '<', 0);
						int closeAngleBracketPos = ParenthesesHelper.FindGenericClose(typeWithoutInitialization, openAngleBracketPos);

						if (closeAngleBracketPos > -1)
						{
							string variableName = typeWithoutInitialization.Substring(closeAngleBracketPos + 1).Trim();
							if (IdentifierHelper.IsIdentifier(variableName))
							{
								int initializerOpenPos = StringMethods.IndexOfChar(line, '<', equalsSignPos);
								int initializerClosePos = ParenthesesHelper.FindGenericClose(line, initializerOpenPos);

								if (initializerClosePos > -1 && ParenthesesHelper.GetBracketContents(typeWithoutInitialization, openAngleBracketPos, closeAngleBracketPos).Trim() == ParenthesesHelper.GetBracketContents(line, initializerOpenPos, initializerClosePos).Trim())
								{
									if (isVariableDeclaration)
									{
										// An empty call "();" removes everything from '=' to the
										// last ')'. Otherwise the removal stops at the
										// initializer's '>' and the space before '=' goes too.
										// Example: "std::vector<int> v = std::vector<int>(n);"
										// becomes "std::vector<int> v(n);".
										if (StringMethods.EndsWithOrdinal(StringMethods.RemoveWhitespace(line), "();"))
										{
											int closeParenthesisIndex = StringMethods.LastIndexOfChar(line, ')');
											line = line.Remove(equalsSignPos, 1 + closeParenthesisIndex - equalsSignPos);
										}
										else
											line = line.Remove(equalsSignPos, 1 + initializerClosePos - equalsSignPos);

										if (line[equalsSignPos - 1] == ' ')
											line = line.Remove(equalsSignPos - 1, 1);
									}
									else if (isAssignmentToNew)
									{
										int containerTypePos = StringMethods.IndexOfOrdinal(line, s, equalsSignPos);
										// Example: "std::vector<int> v = std::vector<int>{1, 2};"
										// becomes "std::vector<int> v = {1, 2};".
										line = line.Remove(containerTypePos, 1 + initializerClosePos - containerTypePos);
										StringHelper.CollapseSpaces(ref line);
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// New-array expressions are rewritten first, so their array&lt;&gt; text is already converted
	/// when ConvertArrayTypes looks for the remaining array&lt;&gt; types. Comma index lists are
	/// split last.
	/// </summary>
	internal static void ModifyArrayDeclaration(ref string line, List<string> originalsC, int indexC)
	{
		ConvertNewArrays(ref line, originalsC, indexC);
		ConvertArrayTypes(ref line);
		ConvertMultidimensionalArrays(ref line);
	}

	/// <summary>
	/// Rewrites each array&lt;T&gt; or array&lt;T, rank&gt; type. With ConvertArraysToVectors and
	/// at most two type arguments, it becomes std::vector, and handles are adjusted. Otherwise it
	/// becomes a C-style array: the element type, with pointers and [] placed around the variable
	/// name, or a pointer return type for methods and properties. A nested array&lt;&gt; element
	/// type is converted recursively first.
	/// </summary>
	internal static void ConvertArrayTypes(ref string line)
	{
		int index = -1;
		while ((index = StringHelper.IndexOfUnqualified(line, "array<", index + 1, false, true)) > -1)
		{
			// index points at "array", so adding its length lands on the '<'.
			int openAngleBracketIndex = index + "array".Length;
			string elementTypeAndDimensions = ParenthesesHelper.GetBracketContents(line, openAngleBracketIndex, ParenthesesType.Angle).Trim();
			string[] individualSizesAndElementType = StringHelper.SplitOutsideNesting(elementTypeAndDimensions, ',');

			if (ConverterSettings.ConvertArraysToVectors && individualSizesAndElementType.Length <= 2)
			{
				int closeAngleBracketIndex = ParenthesesHelper.FindGenericClose(line, openAngleBracketIndex);
				if (closeAngleBracketIndex == -1)
					return; //something is wrong - probably a syntax error

				if (closeAngleBracketIndex + 1 < line.Length)
				{
					char pointerChar = StringHelper.NextNonWhitespaceChar(line, closeAngleBracketIndex + 1);
					if (pointerChar == '*' || pointerChar == '^')
					{
						int pointerIndex = StringMethods.IndexOfChar(line, pointerChar, closeAngleBracketIndex + 1);
						if (ParenthesesHelper.IsInsideBrackets(line, index, ParenthesesType.Round) && !ParenthesesHelper.IsInsideBrackets(line, index, ParenthesesType.Angle))
						{
							// parameters: pass the vector by reference
							StringHelper.ReplaceRange(ref line, pointerIndex, 1, "&");
							// A const that followed the handle would now come after '&', where it
							// cannot qualify a reference, so it is removed.
							if (StringHelper.StartsWithText(line.Substring(pointerIndex + 1).TrimStart(), Keywords.Const + " ", false, true))
							{
								int constIndex = StringMethods.IndexOfOrdinal(line, Keywords.Const, pointerIndex + 1);
								line = line.Remove(constIndex, Keywords.Const.Length + 1);
							}
						}
						else if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
						{
							line = line.Remove(pointerIndex, 1);
						}
						else
						{
							// Outside parameters, a handle not followed by an identifier is just
							// removed. When declarators follow, each one in the comma list loses
							// its leading '*' or '^'. Example: "array<int>^ a, b;" becomes
							// "array<int> a, b;" before the rename below.
							char charAfterPointer = StringHelper.NextNonWhitespaceChar(line, pointerIndex + 1);
							if (!IdentifierHelper.IsIdentifierChar(charAfterPointer))
								line = line.Remove(pointerIndex, 1);
							else
							{
								string declarators = line.Substring(closeAngleBracketIndex + 1).Trim();
								string[] declaratorList = StringHelper.SplitOutsideNesting(declarators, ',');
								string newDeclarators = "";
								for (int i = 0; i < declaratorList.Length; i++)
								{
									string declarator = declaratorList[i].Trim();
									if (i > 0)
										newDeclarators += ", ";
									newDeclarators += declarator.TrimStart('*', '^', ' ');
								}
								if (newDeclarators != declarators)
									line = line.Substring(0, closeAngleBracketIndex + 1) + " " + newDeclarators;
							}
						}
					}
				}

				// A single type argument only needs a rename: "array<int>" becomes
				// "std::vector<int>".
				if (individualSizesAndElementType.Length == 1)
				{
					StringHelper.ReplaceRange(ref line, index, "array".Length, "std::vector");
				}
				else
				{
					int col;
					// A numeric rank nests vectors that many times, so "array<int, 2>" becomes
					// "std::vector<std::vector<int>>". A rank that is not numeric falls back to
					// the rename and leaves the rank argument in place.
					if (int.TryParse(individualSizesAndElementType[1].Trim(), out col))
					{
						string declaration = StringHelper.Repeat(col, "std::vector<") + individualSizesAndElementType[0].Trim() + StringHelper.Repeat(col, ">");
						StringHelper.ReplaceRange(ref line, index, 1 + closeAngleBracketIndex - index, declaration);
					}
					else //rank is undefined or variable
					{
						StringHelper.ReplaceRange(ref line, index, "array".Length, "std::vector");
					}
				}
			}
			else
			{
				// isHandle decides whether elements are themselves pointers, which adds one '*'. A
				// '<' in the element type that is not preceded by "array" marks a generic element.
				// For an array-of-array element, a '^' not right after '>' counts. For other
				// element types, a trailing '^' counts.
				bool isHandle = false;
				int innerOpenAngleBracketPos = -1;
				while ((innerOpenAngleBracketPos = StringMethods.IndexOfChar(individualSizesAndElementType[0], '<', innerOpenAngleBracketPos + 1)) > -1)
				{
					if (!StringMethods.EndsWithOrdinal(individualSizesAndElementType[0].Substring(0, innerOpenAngleBracketPos).TrimEnd(), Keywords.Array))
					{
						isHandle = true;
						break;
					}
				}

				if (!isHandle && StringMethods.StartsWithOrdinal(individualSizesAndElementType[0], Keywords.Array))
				{
					int handleSymbolPos = -1;
					while ((handleSymbolPos = StringMethods.IndexOfChar(individualSizesAndElementType[0], '^', handleSymbolPos + 1)) > -1)
					{
						if (StringHelper.PreviousNonWhitespaceChar(individualSizesAndElementType[0], handleSymbolPos - 1) != '>')
						{
							isHandle = true;
							break;
						}
					}
				}
				else
					isHandle = StringMethods.EndsWithChar(individualSizesAndElementType[0], '^');

				string elementType = individualSizesAndElementType[0].Trim().TrimEnd('^', ' ');

				// For an element type such as array<array<int>^>, the inner type is converted
				// first. If it comes out ending in [], that part is cut off and counted as one
				// extra rank.
				int nestedArrayRank = 0;
				if (elementType.Contains("array<"))
				{
					ConvertArrayTypes(ref elementType);
					if (StringMethods.EndsWithChar(elementType, ']'))
					{
						int openSquareBracketIndex = ParenthesesHelper.FindStartOfBracketChain(elementType, elementType.Length - 1, ParenthesesType.Square);
						if (openSquareBracketIndex > -1)
						{
							nestedArrayRank = 1;
							elementType = elementType.Substring(0, openSquareBracketIndex).TrimEnd('*', ' '); //remove array brackets from the element type
						}
					}
				}

				// Rank is the nested level plus the declared rank, or plus 1 when no rank is
				// given. The pointer count is rank - 1, or the full rank for handle elements.
				// Example: "array<int, 2> x" gives "int *x[]", and "array<Foo^> x" gives "Foo
				// *x[]".
				int totalArrayRank = nestedArrayRank;
				if (individualSizesAndElementType.Length == 2)
					totalArrayRank += Dorbevo.NumericConverter.ParseInt(individualSizesAndElementType[1].Trim());
				else
					totalArrayRank++;

				bool isTrackingReference = false;
				int closeAngleBracketIndex = ParenthesesHelper.FindGenericClose(line, openAngleBracketIndex);
				string textAfterType = line.Substring(closeAngleBracketIndex + 1).TrimStart('^', ' ');
				// Handles after the type are dropped. A following "::" or '>' stays tight against
				// the type. A leading '%' is remembered and placed before the name later. Any
				// other text is separated by one space.
				if (textAfterType.Trim().Length > 0)
				{
					if (StringMethods.StartsWithOrdinal(textAfterType.TrimStart(), "::") || StringMethods.StartsWithChar(textAfterType.TrimStart(), '>'))
						line = line.Substring(0, closeAngleBracketIndex + 1) + textAfterType;
					else
					{
						if (StringMethods.StartsWithChar(textAfterType.TrimStart(), '%'))
						{
							textAfterType = textAfterType.TrimStart('%', ' ');
							isTrackingReference = true;
						}
						if (StringMethods.StartsWithChar(textAfterType, ')'))
							line = line.Substring(0, closeAngleBracketIndex + 1) + textAfterType;
						else
							line = line.Substring(0, closeAngleBracketIndex + 1) + " " + textAfterType;
					}
				}

				string arrayBrackets = "[]";
				int pointerCount;
				if (isHandle)
					pointerCount = totalArrayRank;
				else
					pointerCount = totalArrayRank - 1;

				string pointers = StringHelper.Repeat(pointerCount, "*");
				string variableName = IdentifierHelper.GetLeadingIdentifier(line.Substring(closeAngleBracketIndex + 1).TrimStart('^', ' '));
				// A name qualified with CppConversionHelper.MissingClassName, as in an
				// out-of-class member, is used whole as the variable name.
				if (variableName.Length == 0 && StringMethods.StartsWithOrdinal(line.Substring(closeAngleBracketIndex + 1).TrimStart(), CppConversionHelper.MissingClassName + "::"))
				{
					int qualifiedNameIndex = StringMethods.IndexOfOrdinal(line, CppConversionHelper.MissingClassName) + CppConversionHelper.MissingClassName.Length + "::".Length;
					string unqualifiedName = IdentifierHelper.GetLeadingIdentifier(line.Substring(qualifiedNameIndex).TrimStart('^', ' '));
					variableName = CppConversionHelper.MissingClassName + "::" + unqualifiedName;
				}

				// With no name after the type, as in a cast or template argument, the result is a
				// bare type. Example: "array<int, 2>" gives "int*[]".
				if (variableName.Length == 0)
				{
					StringHelper.ReplaceRange(ref line, index, 1 + closeAngleBracketIndex - index, elementType + pointers + arrayBrackets);
				}
				else
				{
					int variableNameIndex = StringMethods.IndexOfOrdinal(line, variableName, closeAngleBracketIndex + 1);
					int afterVariableNameIndex = variableNameIndex + variableName.Length;
					// A name followed by '(', '[' or '{', or a name that ends a property line,
					// marks a method, indexer or property. The array is then written as one extra
					// pointer level instead of brackets. Example: "array<int>^ F()" gives int with
					// one pointer.
					char charAfterVariableName = StringHelper.NextNonWhitespaceChar(line, afterVariableNameIndex);
					if (charAfterVariableName == '(' || charAfterVariableName == '[' || charAfterVariableName == '{'
						|| (charAfterVariableName == '\0' && StringHelper.IndexOfUnqualified(line, Keywords.Property, 0, false, true) > -1))
					{
						// methods and properties return the array as a pointer
						string pointerType = CppConversionHelper.AttachPointerSymbol(StringHelper.Repeat(pointerCount + 1, "*"));
						StringHelper.ReplaceRange(ref line, index, 1 + closeAngleBracketIndex - index, elementType + pointerType);
						StringHelper.ReplaceOutsideLiterals(ref line, elementType + pointerType + " ", elementType + pointerType, true, false, true);
					}
					else
					{
						// The brackets are inserted after the name first, so the name's index is
						// still valid for inserting the pointers in front of it, and then a '%' in
						// front of those.
						line = line.Insert(afterVariableNameIndex, arrayBrackets);
						line = line.Insert(variableNameIndex, pointers);
						if (isTrackingReference)
							line = line.Insert(variableNameIndex, "%");
						StringHelper.ReplaceRange(ref line, index, 1 + closeAngleBracketIndex - index, elementType);
					}
				}
			}
		}
	}

	/// <summary>
	/// Splits each comma index list outside literals into separate brackets. Example: "m[i, j + 1]"
	/// becomes "m[i][j + 1]". index then moves to the last ']' written, so the next search starts
	/// after the rewritten brackets.
	/// </summary>
	internal static void ConvertMultidimensionalArrays(ref string line)
	{
		int index = -1;
		while ((index = StringHelper.IndexOfOutsideLiterals(line, "[", index + 1, false, true)) > -1)
		{
			string index1 = ParenthesesHelper.GetBracketContents(line, index, ParenthesesType.Square);

			if (index1.Contains(","))
			{
				string newIndexString = "";
				string[] indexes = StringHelper.SplitOutsideNesting(index1, ',');

				for (int j = 0; j < indexes.Length; j++)
					newIndexString += "[" + indexes[j].Trim() + "]";

				int closeIndex = ParenthesesHelper.FindClosingBracket(line, index, ParenthesesType.Square);
				StringHelper.ReplaceRange(ref line, index, 1 + closeIndex - index, newIndexString);
				index += newIndexString.Length - 1;
			}
		}
	}

	/// <summary>
	/// Rewrites "new array&lt;T, rank&gt;(...)" expressions. With vectors enabled, it removes empty
	/// or multi-line initializer noise and then renames to std::vector, as ConvertArrayTypes does.
	/// Otherwise it produces "new T[...]", with one bracket per size, or empty brackets per rank
	/// when no sizes are given.
	/// </summary>
	private static void ConvertNewArrays(ref string line, List<string> originalsC, int indexC)
	{
		// Handles on the std string types are removed first, so element types built below carry no
		// '^' for them.
		StringHelper.ReplaceUnqualified(ref line, "std::string^", "std::string", true, false, true);
		StringHelper.ReplaceUnqualified(ref line, "std::wstring^", "std::wstring", true, false, true);

		int index = -1;
		int searchStart = 0;
		// Each pass searches from searchStart, and relies on the match being rewritten or removed
		// during that pass; a match not followed by '<' is stepped over.
		while ((index = StringHelper.IndexOfUnqualified(line, Keywords.New + " array", searchStart, false, true)) > -1)
		{
			int newArrayLength = Keywords.New.Length + " array".Length;
			int forwardIndex = index + newArrayLength;
			if (forwardIndex != line.Length && StringHelper.NextNonWhitespaceChar(line, forwardIndex) == '<')
			{
				int openAngleBracketIndex = StringMethods.IndexOfChar(line, '<', index);
				int closeAngleBracketIndex = ParenthesesHelper.FindGenericClose(line, openAngleBracketIndex);
				if (closeAngleBracketIndex == -1)
					return;
				string elementTypeAndDimensions = ParenthesesHelper.GetBracketContents(line, openAngleBracketIndex, ParenthesesType.Angle).Trim();
				if (elementTypeAndDimensions.Length == 0)
					return;
				string[] individualSizesAndElementType = StringHelper.SplitOutsideNesting(elementTypeAndDimensions, ',');

				if (ConverterSettings.ConvertArraysToVectors && individualSizesAndElementType.Length <= 2)
				{
					if (closeAngleBracketIndex + 1 < line.Length)
					{
						char charDirectlyAfterTypeParams = StringHelper.NextNonWhitespaceChar(line, closeAngleBracketIndex + 1);
						// A brace list made only of braces and commas, such as "{}" or "{ , }",
						// carries no data, so it becomes "()".
						if (charDirectlyAfterTypeParams == '{')
						{
							int redundantDataOpenIndex = StringMethods.IndexOfChar(line, '{', closeAngleBracketIndex + 1);
							int redundantDataCloseIndex = ParenthesesHelper.FindClosingBracket(line, redundantDataOpenIndex, ParenthesesType.Curly);
							if (redundantDataCloseIndex > -1)
							{
								string redundantDataText = ParenthesesHelper.GetBracketContents(line, redundantDataOpenIndex, redundantDataCloseIndex).Trim();
								if (!StringHelper.ContainsCharNotIn(redundantDataText, "{},"))
								{
									StringHelper.ReplaceRange(ref line, redundantDataOpenIndex, 1 + redundantDataCloseIndex - redundantDataOpenIndex, "()");
								}
							}
						}
						else if (charDirectlyAfterTypeParams == '(')
						{
							int redundantDataOpenIndex = StringMethods.IndexOfChar(line, '(', closeAngleBracketIndex + 1);
							int redundantDataCloseIndex = ParenthesesHelper.FindClosingBracket(line, redundantDataOpenIndex, ParenthesesType.Round);
							// If the size call ends the line and the next original line starts
							// with '{', the data follows on later lines. For auto declarations and
							// returns, only the size call is removed, and the next pass over the
							// same text renames it. For other lines, everything from new onward is
							// cut.
							if (redundantDataCloseIndex + 1 == line.Length)
							{
								if (indexC + 1 < originalsC.Count && StringMethods.StartsWithChar(originalsC[indexC + 1].TrimStart(), '{'))
								{
									if (StringMethods.StartsWithOrdinal(line.TrimStart(), "auto ") || line.Substring(0, index).Trim() == Keywords.Return)
										line = line.Remove(redundantDataOpenIndex, 1 + redundantDataCloseIndex - redundantDataOpenIndex);
									else
										line = line.Remove(index);

									continue;
								}
							}
							else if (redundantDataCloseIndex > -1 && StringHelper.NextNonWhitespaceChar(line, redundantDataCloseIndex + 1) == '{')
							{
								int redundantDataOpenIndex2 = StringMethods.IndexOfChar(line, '{', redundantDataCloseIndex + 1);
								int redundantDataCloseIndex2 = ParenthesesHelper.FindClosingBracket(line, redundantDataOpenIndex2, ParenthesesType.Curly);

								if (redundantDataCloseIndex2 > -1)
								{
									// An empty inline initializer is removed along with the space
									// before it. A non-empty one replaces the whole new
									// expression. Example: "x = new array<int>(2) {1, 2};" becomes
									// "x = {1, 2};".
									if (ParenthesesHelper.GetBracketContents(line, redundantDataOpenIndex2, redundantDataCloseIndex2).Trim().Length == 0)
									{
										line = line.Remove(redundantDataOpenIndex2, 1 + redundantDataCloseIndex2 - redundantDataOpenIndex2); // remove empty initializer
										if (redundantDataOpenIndex2 > 0 && line[redundantDataOpenIndex2 - 1] == ' ')
											line = line.Remove(redundantDataOpenIndex2 - 1, 1);
									}
									else
									{
										line = line.Remove(index, redundantDataOpenIndex2 - index); // keep only the initializer list
									}
									continue; // go to next iteration
								}
							}
						}
					}

					if (individualSizesAndElementType.Length == 1)
					{
						StringHelper.ReplaceRange(ref line, index, newArrayLength, "std::vector");
					}
					else
					{
						int col;
						if (int.TryParse(individualSizesAndElementType[1].Trim(), out col))
						{
							string declaration = StringHelper.Repeat(col, "std::vector<") + individualSizesAndElementType[0].Trim() + StringHelper.Repeat(col, ">");
							StringHelper.ReplaceRange(ref line, index, 1 + closeAngleBracketIndex - index, declaration);
						}
						else //rank is undefined or variable
						{
							StringHelper.ReplaceRange(ref line, index, newArrayLength, "std::vector");
						}
					}
				}
				else
				{
					// Each trailing '^' on the element type moves into rank as one '*'. Example:
					// "Foo^" gives the element Foo and a rank of "*".
					string elementType = individualSizesAndElementType[0].Trim();
					string rank = "";
					while (StringMethods.EndsWithChar(elementType, '^'))
					{
						elementType = elementType.Substring(0, elementType.Length - 1).TrimEnd();
						rank += "*";
					}

					string arraySizeString;

					int arrayDeclarationOffset;
					// Sizes in parentheses become one bracket each. Example: "new array<int, 2>(3,
					// 4)" gives "new int[3][4]". Without sizes, the rank argument sets the number
					// of empty [] pairs, with one pair when it is absent or not positive.
					if (closeAngleBracketIndex + 1 < line.Length && StringHelper.NextNonWhitespaceChar(line, closeAngleBracketIndex + 1) == '(')
					{
						int arraySizeParenthesesIndex = StringHelper.IndexOfOutsideLiterals(line, '(', closeAngleBracketIndex);
						string arraySizeString2 = ParenthesesHelper.GetBracketContents(line, arraySizeParenthesesIndex, ParenthesesType.Round);
						string[] countArray = StringHelper.SplitOutsideNesting(arraySizeString2, ',');
						arraySizeString = "[";
						for (int i = 0; i < countArray.Length; i++)
						{
							if (i > 0)
								arraySizeString += "][";
							arraySizeString += countArray[i].Trim();
						}
						arraySizeString += "]";
						arrayDeclarationOffset = ParenthesesHelper.FindClosingBracket(line, arraySizeParenthesesIndex, ParenthesesType.Round);
					}
					else
					{
						// there are no size initializers
						string[] countArray = StringHelper.SplitOutsideNesting(elementTypeAndDimensions, ',');
						if (countArray.Length == 1)
						{
							arraySizeString = "[]";
						}
						else
						{
							string rankText = countArray[1].Trim();
							int arrayRank = Dorbevo.NumericConverter.ParseInt(rankText);
							if (arrayRank > 0)
							{
								arraySizeString = StringHelper.Repeat(arrayRank, "[]");
							}
							else
							{
								arraySizeString = "[]";
							}
						}
						arrayDeclarationOffset = closeAngleBracketIndex;
					}

					// When square brackets already follow, the computed sizes are inserted after
					// the end of that chain, and the expression itself becomes just "new T".
					if (StringHelper.NextNonWhitespaceChar(line, arrayDeclarationOffset + 1) == '[')
					{
						int openSquareBracketIndex = StringMethods.IndexOfChar(line, '[', arrayDeclarationOffset + 1);
						int lastIndex = ParenthesesHelper.FindEndOfBracketChain(line, openSquareBracketIndex, ParenthesesType.Square);
						line = line.Insert(lastIndex + 1, arraySizeString);
						StringHelper.ReplaceRange(ref line, index, 1 + arrayDeclarationOffset - index, Keywords.New + " " + elementType);
					}
					else
					{
						StringHelper.ReplaceRange(ref line, index, 1 + arrayDeclarationOffset - index, Keywords.New + " " + elementType + rank + arraySizeString);
					}
				}
			}
			else
			{
				searchStart = index + 1;
			}
		}
	}

	/// <summary>
	/// The getter name prefix selected by LowerCaseGetSet. Unchanged gives an empty prefix, and any
	/// unlisted value falls back to "get".
	/// </summary>
	internal static string GetterPrefix
	{
		get
		{
			switch (ConverterSettings.LowerCaseGetSet)
			{
				case AccessorNaming.LowerCaseGetSet:
					return "get";
				case AccessorNaming.UnderscoreLowerCaseGetSet:
					return "get_";
				case AccessorNaming.UpperCaseGetSet:
					return "Get";
				case AccessorNaming.Unchanged:
					return "";
				default:
					return "get";
			}
		}
	}

	/// <summary>
	/// Mirrors GetterPrefix for setters. Example: UnderscoreLowerCaseGetSet gives "set_".
	/// </summary>
	internal static string SetterPrefix
	{
		get
		{
			switch (ConverterSettings.LowerCaseGetSet)
			{
				case AccessorNaming.LowerCaseGetSet:
					return "set";
				case AccessorNaming.UnderscoreLowerCaseGetSet:
					return "set_";
				case AccessorNaming.UpperCaseGetSet:
					return "Set";
				case AccessorNaming.Unchanged:
					return "";
				default:
					return "set";
			}
		}
	}

	/// <summary>
	/// Looks at the call whose '(' is the first one at or after searchIndex. If the call is
	/// followed by a found test (&gt; -1, &gt;= 0, != -1), that test becomes "!=
	/// std::wstring::npos". A not-found test (== -1, &lt; 0) becomes "== std::wstring::npos".
	/// Otherwise "(int)" is inserted at insertionCodeIndex, and both ref indices advance by its 5
	/// characters.
	/// </summary>
	internal static void ConvertIndexOfComparison(ref string line, ref int insertionCodeIndex, ref int searchIndex)
	{
		int openParenthesisIndex = StringMethods.IndexOfChar(line, '(', searchIndex);
		int closeParenthesisIndex = ParenthesesHelper.FindClosingBracket(line, openParenthesisIndex, ParenthesesType.Round);
		if (closeParenthesisIndex > -1 && closeParenthesisIndex < line.Length - 1)
		{
			string textAfterCall = line.Substring(closeParenthesisIndex + 1).TrimStart();
			// Each spacing variant is its own entry because the match is an exact prefix of the
			// text after the call.
			foreach (string comparison in FoundComparisons)
			{
				if (StringMethods.StartsWithOrdinal(textAfterCall, comparison))
				{
					int comparisonIndex = StringMethods.IndexOfOrdinal(line, comparison, searchIndex);
					StringHelper.ReplaceRange(ref line, comparisonIndex, comparison.Length, "!= std::wstring::npos");
					return;
				}
			}
			foreach (string comparison in NotFoundComparisons)
			{
				if (StringMethods.StartsWithOrdinal(textAfterCall, comparison))
				{
					int comparisonIndex = StringMethods.IndexOfOrdinal(line, comparison, searchIndex);
					StringHelper.ReplaceRange(ref line, comparisonIndex, comparison.Length, "== std::wstring::npos");
					return;
				}
			}
		}
		line = line.Insert(insertionCodeIndex, "(int)");
		insertionCodeIndex += "(int)".Length;
		searchIndex += "(int)".Length;
	}

	/// <summary>
	/// For a loop header ending in ".MoveNext())", or ".hasNext())" for Java source, takes the text
	/// between the first '(' and that call as the iterator. If it is a plain identifier,
	/// appendBeforeLine becomes "name++;": bare for VB source, otherwise on a new line one level
	/// deeper. Example: "while (it.MoveNext())" gives "it++;".
	/// </summary>
	internal static void AddIteratorIncrement(string line, ref string appendBeforeLine)
	{
		string hasNextMethod;
		if (CSharpSource.SourceCodeType == CodeLanguage.JavaCode)
		{
			hasNextMethod = "hasNext";
		}
		else
		{
			hasNextMethod = "MoveNext";
		}
		if (StringMethods.EndsWithOrdinal(line, "." + hasNextMethod + "())"))
		{
			int lastPeriodPos = StringMethods.LastIndexOfOrdinal(line, "." + hasNextMethod);
			int openParenthesisIndex = StringMethods.IndexOfChar(line, '(');
			string iteratorName = line.Substring(openParenthesisIndex + 1, lastPeriodPos - openParenthesisIndex - 1).Trim();
			if (IdentifierHelper.IsIdentifier(iteratorName))
			{
				if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
				{
					appendBeforeLine = iteratorName + "++;";
					return;
				}
				appendBeforeLine = StringHelper.NewLine + StringHelper.GetLeadingWhitespace(line) + CommonUtilities.Indentation + iteratorName + "++;";
			}
		}
	}

	/// <summary>
	/// Applies only to plain enums. Each type name is reduced to its unqualified form before its
	/// member references are rewritten. The HashSet overload below does the same.
	/// </summary>
	internal static void ConvertEnumMemberReferences(ref string line, List<string> enumTypeNames)
	{
		if (ConverterSettings.UseStrongEnums)
			return;

		for (int i = 0; i < enumTypeNames.Count; i++)
			ConvertEnumMemberReferencesOfType(ref line, CodeLineHelper.GetUnqualifiedName(enumTypeNames[i]));
	}

	internal static void ConvertEnumMemberReferences(ref string line, HashSet<string> enumTypeNames)
	{
		if (ConverterSettings.UseStrongEnums)
			return;

		foreach (string enumTypeName in enumTypeNames)
			ConvertEnumMemberReferencesOfType(ref line, CodeLineHelper.GetUnqualifiedName(enumTypeName));
	}

	/// <summary>
	/// Finds each "Type." outside literals. If the member's name changes under the naming settings,
	/// "Type.Member" is replaced as a whole. Otherwise only "Type." is removed, since plain enum
	/// values are unscoped. Example with all capitals: "Color.DarkRed" becomes "DARKRED".
	/// </summary>
	private static void ConvertEnumMemberReferencesOfType(ref string line, string enumTypeName)
	{
		if (ConverterSettings.UseStrongEnums)
			return;

		int pos = -1;
		while ((pos = StringHelper.IndexOfOutsideLiterals(line, enumTypeName + ".", pos + 1, false, true)) > -1)
		{
			int memberNamePos = pos + enumTypeName.Length + 1;
			string memberName = IdentifierHelper.GetLeadingIdentifier(line.Substring(memberNamePos));
			if (StringMethods.IndexOfChar(memberName, '.') <= -1)
			{
				string convertedMemberName = GetConvertedEnumMemberName(memberName, enumTypeName);
				if (convertedMemberName != memberName)
					StringHelper.ReplaceRange(ref line, pos, enumTypeName.Length + 1 + memberName.Length, convertedMemberName);
				else
					line = line.Remove(pos, enumTypeName.Length + 1);
			}
		}
	}

	/// <summary>
	/// Applies up to three settings in this order: an underscore at each lower-to-upper case
	/// change, upper-casing, then a type-name prefix. Example with all three and type Color:
	/// "DarkRed" becomes "Dark_Red", then "DARK_RED", then "Color_DARK_RED".
	/// </summary>
	private static string GetConvertedEnumMemberName(string memberName, string enumTypeName)
	{
		string convertedName = memberName;
		if (ConverterSettings.NativeEnumValueUnderscroresKey)
		{
			string separatedName = "";
			for (int i = 0; i < convertedName.Length; i++)
			{
				// A run of capitals stays together. Example: "HTTPCode" gets no underscore before
				// C because the P before it is not lower case.
				if (i > 0 && char.IsUpper(convertedName[i]) && char.IsLower(convertedName[i - 1]))
					separatedName += "_";
				separatedName += convertedName[i];
			}
			convertedName = separatedName;
		}
		if (ConverterSettings.NativeEnumValuesAllCapitals)
			convertedName = convertedName.ToUpper();
		if (ConverterSettings.NativeEnumValuesPrefixWithTypeName)
			convertedName = enumTypeName + "_" + convertedName;
		return convertedName;
	}

	/// <summary>
	/// For a member line of a plain enum, each listed member name in the line is first qualified as
	/// "Type.Name". The shared reference pass then renames those names consistently, and finally
	/// the declared memberName is renamed. Nothing happens for an empty type name or with strong
	/// enums.
	/// </summary>
	internal static void ConvertEnumMemberDeclaration(string memberName, ref string line, string enumTypeName, List<string> memberNames)
	{
		if (enumTypeName.Length == 0)
			return;
		if (ConverterSettings.UseStrongEnums)
			return;

		foreach (string name in memberNames)
			StringHelper.ReplaceUnqualified(ref line, name, enumTypeName + "." + name, true, false, true);

		ConvertEnumMemberReferencesOfType(ref line, enumTypeName);

		string convertedMemberName = GetConvertedEnumMemberName(memberName, enumTypeName);
		if (convertedMemberName != memberName)
			StringHelper.ReplaceUnqualified(ref line, memberName, convertedMemberName, false, false, true);
	}

	/// <summary>
	/// Classifies the expression with DataTypeExtension.GetExprVarType and passes the result to the
	/// type overload.
	/// </summary>
	internal static bool NeedsToStringCall(string expression)
	{
		BuiltInType type = DataTypeExtension.GetExprVarType(expression);
		return NeedsToStringCall(type);
	}

	/// <summary>
	/// True for char, bool and every arithmetic type except decimal. These are the operands that
	/// ConvertStringConcatenationOperands gives a .ToString() call.
	/// </summary>
	internal static bool NeedsToStringCall(BuiltInType type)
	{
		switch (type)
		{
			case BuiltInType.Char:
			case BuiltInType.Boolean:
				return true;
		}
		return DataTypeExtension.IsArithmeticType(type) && type != BuiltInType.Decimal;
	}

	/// <summary>
	/// index is just past a container expression, and a nullptr comparison after it becomes a
	/// container call. "== nullptr" becomes ".empty()", and "!= nullptr" (spaced or not) becomes
	/// ".size() &gt; 0". "= nullptr" is removed when array&lt; (for arrays) or std:: appears before
	/// the '=', and otherwise becomes ".clear()". Returns whether the line changed.
	/// </summary>
	internal static bool ConvertNullComparison(ref string line, int index, bool isArray)
	{
		if (index < line.Length)
		{
			char nextChar = StringHelper.NextNonWhitespaceChar(line, index);
			if (nextChar == '=')
			{
				if (StringMethods.StartsWithOrdinal(line.Substring(index).TrimStart(), "== nullptr"))
				{
					// Example: in "if (v == nullptr)" with index after v, the text " == nullptr"
					// is replaced, giving "if (v.empty())".
					int endIndex = StringMethods.IndexOfOrdinal(line, "nullptr", index) + Keywords.Nullptr.Length;
					StringHelper.ReplaceRange(ref line, index, endIndex - index, ".empty()");
					return true;
				}
				if (StringMethods.StartsWithOrdinal(line.Substring(index).TrimStart(), "= nullptr"))
				{
					int equalsIndex = StringMethods.IndexOfChar(line, '=', index);
					int endIndex = StringMethods.IndexOfOrdinal(line, "nullptr", index) + "nullptr".Length;
					// Example: "std::vector<int> v = nullptr;" with index after v loses " =
					// nullptr" and keeps no initializer.
					if (isArray && StringMethods.LastIndexOfOrdinal(line, "array<", equalsIndex) > -1)
						line = line.Remove(index, endIndex - index);
					else if (StringMethods.LastIndexOfOrdinal(line, "std::", equalsIndex) > -1)
						line = line.Remove(index, endIndex - index);
					else
						StringHelper.ReplaceRange(ref line, index, endIndex - index, ".clear()");
					return true;
				}
			}
			else if (nextChar == '!')
			{
				if (StringMethods.StartsWithOrdinal(line.Substring(index).TrimStart(), "!= " + Keywords.Nullptr) || StringMethods.StartsWithOrdinal(line.Substring(index).TrimStart(), "!=" + Keywords.Nullptr))
				{
					int endIndex = StringMethods.IndexOfOrdinal(line, Keywords.Nullptr, index) + Keywords.Nullptr.Length;
					StringHelper.ReplaceRange(ref line, index, endIndex - index, ".size() > 0");
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Builds a parameter type. A trailing handle is noted and removed, then CheckTypeUsage decides
	/// const and reference. A reference takes precedence over the handle's '*'. Example: "Foo^"
	/// that CheckTypeUsage leaves plain gives "Foo*".
	/// </summary>
	internal static string GetParameterType(string type)
	{
		bool isHandle = StringMethods.EndsWithChar(type, '^');
		type = type.TrimEnd('^', ' ');
		bool isConst, isReference;
		bool isWideString = type == "std::wstring";
		bool isStdType = !isWideString && StringMethods.StartsWithOrdinal(type, "std::");
		CppConversionHelper.CheckTypeUsage(type, isWideString, isStdType, false, true, out isConst, out isReference);
		return (isConst ? "const " : "") + type + (isReference ? "&" : isHandle ? "*" : "");
	}

	/// <summary>
	/// Turns a delegate declaration into a std::function alias. The name before '(' is removed, so
	/// the return type and parameter list form the signature. Example: "delegate int Op(int a, int
	/// b);" gives "using Op = std::function&lt;int (int a, int b)&gt;;" with ConvertToTypeAliases,
	/// and "typedef std::function&lt;int (int a, int b)&gt; Op;" otherwise.
	/// </summary>
	internal static void ConvertDelegateDeclaration(ref string line, string delegateName)
	{
		int openParenthesisIndex = StringMethods.IndexOfChar(line, '(');
		if (openParenthesisIndex > -1)
		{
			// The last occurrence before '(' is the name that directly precedes the parameter
			// list.
			int delegateNameIndex = StringMethods.LastIndexOfOrdinal(line, delegateName, openParenthesisIndex);
			line = line.Remove(delegateNameIndex, delegateName.Length);
		}
		if (ConverterSettings.ConvertToTypeAliases)
		{
			StringHelper.ReplaceUnqualified(ref line, Keywords.Delegate + " ", "using " + delegateName + " = std::function<", false, false, true);
			line = line.TrimEnd().TrimEnd(';') + ">;";
			return;
		}
		StringHelper.ReplaceUnqualified(ref line, Keywords.Delegate + " ", "typedef std::function<", false, false, true);
		line = line.TrimEnd().TrimEnd(';') + "> " + delegateName + ";";
	}

	/// <summary>
	/// The containers that ModifyEqualsNullKeywords tries. Its pattern "= Name&lt;" keeps
	/// "std::map" from matching "std::unordered_map".
	/// </summary>
	private static readonly List<string> ContainerTypes = new List<string>() { "std::vector", "std::unordered_map", "std::map", "std::stack", "std::deque", "std::queue", "std::list", "std::set", "std::unordered_set" };
	/// <summary>
	/// Found and not-found index test texts read by ConvertIndexOfComparison. "&gt; -1" and "&gt;=
	/// 0" count as found, while "== -1" and "&lt; 0" count as not found.
	/// </summary>
	private static readonly List<string> FoundComparisons = new List<string>() { "> -1", ">-1", ">= 0", ">=0", "!= -1", "!=-1" };
	private static readonly List<string> NotFoundComparisons = new List<string>() { "== -1", "==-1", "< 0", "<0" };
}
