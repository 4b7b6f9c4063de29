/*
 * Rewrites source text that already uses :: and ^ notation into native C++ forms, editing strings
 * in place through ref parameters. Convert::To calls become casts, standard parsers or
 * string-helper calls, and ToString() calls become std::to_wstring, std::to_string or helper
 * calls. Action and Func delegates become std::function, and String member names are renamed.
 * Global converter flags (formatCodeUsingClangFormat, useStandardCPlusPlus, useWideStrings,
 * useNarrowStrings) choose among the outputs. Constructs with no mapping add ConversionMessages
 * entries, and emitted string-helper calls are recorded with HelperClassUsage.AddRequired.
 * convertGenerics also edits a line list, turning C# where clauses into commented static_assert
 * lines.
 */
using System;
using System.Collections.Generic;

/**
 * This class contains methods used for miscellaneous tasks.
 */
static partial class MiscUtilities
{
	/**
	 * This method converts the specified string into a C++ cast expression,
	 * assuming the string is in the proper form for conversion.
	 *
	 * @param output
	 */
	internal static void ConvertConvertToCasts(ref string output)
	{
		// Early exit when nothing needs rewriting. A fully qualified System::Convert::ToX call
		// also contains Convert::To, so it still gets through this check.
		if (!output.Contains("Convert::To"))
			return;

		// The System:: qualifier is stripped first, so the search below only has to match the
		// short form Convert::To.
		StringHelper.ReplaceWholeWordsInBlocks(ref output, "System::Convert", "Convert", true, false, true);
		int indexOfToken = -1;
		// Starting at -1 makes the first search begin at index 0, and each later search starts one
		// past the previous hit. An unmapped call keeps its text, so the search simply moves past
		// it.
		while ((indexOfToken = StringHelper.IndexOfWholeWord(output, "Convert::To", indexOfToken + 1, true, true)) > -1)
		{
			// Takes the identifier right after 'Convert::'. For example, Convert::ToInt32(x)
			// yields ToInt32.
			string methodName = CodeUtilities.GetFirstIdentifier(output.Substring(indexOfToken + "Convert::".Length));
			if (methodName.Length > 0)
			{
				string castType;
				// Maps each Convert method to its C++ target type. An unmapped name such as
				// ToDateTime gets an empty string.
				switch (methodName)
				{
					case "ToBoolean":
						castType = "bool";
						break;
					case "ToByte":
						castType = "DorbevoTempunsignedchar";
						break;
					case "ToChar":
						castType = "wchar_t";
						break;
					case "ToDecimal":
						castType = "long double";
						break;
					case "ToDouble":
						castType = "double";
						break;
					case "ToInt16":
						castType = "short";
						break;
					case "ToInt32":
						castType = "int";
						break;
					case "ToInt64":
						castType = "DorbevoTemplonglong";
						break;
					case "ToSByte":
						castType = "DorbevoTempchar";
						break;
					case "ToSingle":
						castType = "float";
						break;
					case "ToString":
						castType = "std::wstring";
						break;
					case "ToUInt16":
						castType = "DorbevoTempunsignedshort";
						break;
					case "ToUInt32":
						castType = "DorbevoTempunsignedint";
						break;
					case "ToUInt64":
						castType = "DorbevoTempunsignedlonglong";
						break;
					default:
						castType = "";
						break;
				}

				// An empty cast type means the Convert method has no mapping: the call is left in
				// the text and only a NoEquivalentToConvertClassMethod message is added.
				if (castType.Length > 0)
				{
					// The span replaced below runs from the token up to, but not including, this
					// paren, so the argument list stays as it is. For Convert::ToInt32(x) that
					// span is 'Convert::ToInt32', of length 16.
					int indexOfOpenParen = output.IndexOf('(', indexOfToken);
					if (indexOfOpenParen > -1)
					{
						// In clang-format mode every mapped call becomes a plain static_cast, and
						// the argument is never inspected.
						if (CSToCPlusPlusConverter.formatCodeUsingClangFormat)
							StringHelper.ReplaceBlockOfText(ref output, indexOfToken, indexOfOpenParen - indexOfToken, "static_cast<" + castType + ">");
						else
						{
							// The text between the parentheses is examined. A call with an empty
							// argument list is left unchanged.
							string expr = OperatorsUtilities.GetSubstringOfFromTo(output, indexOfOpenParen, ParenType.Round).Trim();
							if (expr.Length > 0)
							{
								string[] exprComponents = StringHelper.Split(expr, ',');
								// Only single-argument calls are rewritten. A call with two or
								// more arguments, such as one that also passes a base, keeps its
								// Convert::To form.
								if (exprComponents.Length == 1)
								{
									// The argument's kind picks the strategy: numbers use
									// to_wstring or to_string for ToString, and strings use a
									// parser for numeric targets.
									TypeKind kind = TypeUtilities.DetermineTypeKind(expr);
									bool alreadyReplaced = false;

									if (methodName == "ToString")
									{
										if (CSToCPlusPlusConverter.useStandardCPlusPlus && CSToCPlusPlusConverter.useWideStrings && TypeUtilities.isNumberType(kind))
										{
											StringHelper.ReplaceBlockOfText(ref output, indexOfToken, indexOfOpenParen - indexOfToken, "std::to_wstring");
											// continue skips the static_cast fallback at the
											// bottom. The replaced name no longer contains
											// Convert::To, so the next search does not find it
											// again.
											continue;
										}
										else if (CSToCPlusPlusConverter.useStandardCPlusPlus && CSToCPlusPlusConverter.useNarrowStrings && TypeUtilities.isNumberType(kind))
										{
											StringHelper.ReplaceBlockOfText(ref output, indexOfToken, indexOfOpenParen - indexOfToken, "std::to_string");
											continue;
										}
										else if (VariableUtilities.isPossibleStringValue(expr))
										{
											// Setting this flag keeps the static_cast fallback
											// from also rewriting the same text.
											alreadyReplaced = true;
											StringHelper.ReplaceBlockOfText(ref output, indexOfToken, indexOfOpenParen - indexOfToken, CPlusTargetHelperClasses.StringHelperClassName + "::toString");
											HelperClassUsage.AddRequired(HelperClassType.StringHelper);
										}
									}
									else if (kind == TypeKind.String)
									{
										// These standard parsers apply only to string arguments
										// when standard C++ is enabled. Other targets, such as
										// ToInt16 or ToBoolean, drop to the fromString branch.
										if (CSToCPlusPlusConverter.useStandardCPlusPlus && methodName == "ToInt32")
										{
											StringHelper.ReplaceBlockOfText(ref output, indexOfToken, indexOfOpenParen - indexOfToken, "std::stoi");
											continue;
										}
										else if (CSToCPlusPlusConverter.useStandardCPlusPlus && methodName == "ToUInt32")
										{
											StringHelper.ReplaceBlockOfText(ref output, indexOfToken, indexOfOpenParen - indexOfToken, "std::stoul");
											continue;
										}
										else if (CSToCPlusPlusConverter.useStandardCPlusPlus && methodName == "ToInt64")
										{
											StringHelper.ReplaceBlockOfText(ref output, indexOfToken, indexOfOpenParen - indexOfToken, "std::stoll");
											continue;
										}
										else if (CSToCPlusPlusConverter.useStandardCPlusPlus && methodName == "ToUInt64")
										{
											StringHelper.ReplaceBlockOfText(ref output, indexOfToken, indexOfOpenParen - indexOfToken, "std::stoull");
											continue;
										}
										else if (CSToCPlusPlusConverter.useStandardCPlusPlus && methodName == "ToSingle")
										{
											StringHelper.ReplaceBlockOfText(ref output, indexOfToken, indexOfOpenParen - indexOfToken, "std::stof");
											continue;
										}
										else if (CSToCPlusPlusConverter.useStandardCPlusPlus && methodName == "ToDouble")
										{
											StringHelper.ReplaceBlockOfText(ref output, indexOfToken, indexOfOpenParen - indexOfToken, "std::stod");
											continue;
										}
										else
										{
											// Any other conversion from a string, including every
											// one when standard C++ is off, goes through the
											// helper's fromString template with castType as its
											// argument. For example, ToBoolean becomes
											// fromString<bool>.
											alreadyReplaced = true;
											StringHelper.ReplaceBlockOfText(ref output, indexOfToken, indexOfOpenParen - indexOfToken, CPlusTargetHelperClasses.StringHelperClassName + "::fromString<" + castType + ">");
											HelperClassUsage.AddRequired(HelperClassType.StringHelper);
										}
									}

									if (!alreadyReplaced)
										StringHelper.ReplaceBlockOfText(ref output, indexOfToken, indexOfOpenParen - indexOfToken, "static_cast<" + castType + ">");
								}
							}
						}
					}
				}
				else
					ConversionMessages.Add(MessageType.NoEquivalentToConvertClassMethod);
			}
		}
	}

	/**
	 * This method converts 'ToString' methods into casts to std::wstring.
	 *
	 * @param output
	 */
	internal static void ConvertToStrings(ref string output)
	{
		int indexOfToken = -1;
		// Finds ToString() calls outside string literals. A rewritten call no longer contains
		// ToString(), so restarting one past each hit never revisits it.
		while ((indexOfToken = StringHelper.IndexOfOutsideOfStrings(output, "ToString()", indexOfToken + 1, false, true)) > -1)
		{
			int targetIdentifierStartIndex;
			// Finds where the target expression ends, at a '.' or at '->'. For 'x.ToString()' the
			// token is at 2 and the operator at 1. For 'p->ToString()' the token is at 3 and the
			// operator also starts at 1. A bare ToString() with neither operator is skipped.
			if (indexOfToken > 0 && output[indexOfToken - 1] == '.')
				targetIdentifierStartIndex = indexOfToken - 1;
			else if (output.Substring(0, indexOfToken).EndsWith("->", StringComparison.Ordinal))
				targetIdentifierStartIndex = indexOfToken - 2;
			else
				targetIdentifierStartIndex = -1;

			if (targetIdentifierStartIndex > -1)
			{
				// Reads the full identifier that ends at the member-access operator, such as x in
				// x.ToString().
				string target = ParsingUtilities.GetFullIdentifierLeftOfIndex(output, targetIdentifierStartIndex, Direction.None).Trim();
				if (target.Length > 0)
				{
					if (StringHelper.IsFullyParenthesized(target, Symbols.openParen, false, true))
						target = target.Substring(Symbols.openParen.Length).TrimStart();
					// The target's start is found by searching backward from the operator. The
					// first ')' after the operator closes ToString(). Everything from the target
					// through that paren is replaced, so n.ToString() becomes std::to_wstring(n).
					int targetStartIndex = output.LastIndexOf(target, targetIdentifierStartIndex, StringComparison.Ordinal);
					int indexOfClosingParen = output.IndexOf(')', targetIdentifierStartIndex);
					if (ParsingUtilities.hasOuterDoubleQuotes(target))
						target = target.Substring(1, target.Length - 2);
					TypeKind kind = TypeUtilities.DetermineTypeKind(target);
					// Numbers go to std::to_wstring or std::to_string according to the
					// string-width flag. Other targets go to the helper's toString only when they
					// may be string values; otherwise the call stays as it is.
					if (CSToCPlusPlusConverter.useStandardCPlusPlus && CSToCPlusPlusConverter.useWideStrings && TypeUtilities.isNumberType(kind))
						StringHelper.ReplaceBlockOfText(ref output, targetStartIndex, 1 + indexOfClosingParen - targetStartIndex, "std::to_wstring(" + target + ")");
					else if (CSToCPlusPlusConverter.useStandardCPlusPlus && CSToCPlusPlusConverter.useNarrowStrings && TypeUtilities.isNumberType(kind))
						StringHelper.ReplaceBlockOfText(ref output, targetStartIndex, 1 + indexOfClosingParen - targetStartIndex, "std::to_string(" + target + ")");
					else if (VariableUtilities.isPossibleStringValue(target))
					{
						StringHelper.ReplaceBlockOfText(ref output, targetStartIndex, 1 + indexOfClosingParen - targetStartIndex, CPlusTargetHelperClasses.StringHelperClassName + "::toString(" + target + ")");
						HelperClassUsage.AddRequired(HelperClassType.StringHelper);
					}
				}
			}
		}


		bool containsStringToString = false;
		// Any ToString call still present after the rewrite is reported once with
		// NoEquivalentToToString, including calls with arguments such as ToString("N2").
		if (StringHelper.IndexOfOutsideOfStrings(output, ".ToString(", 0, false, true) > -1 || StringHelper.IndexOfOutsideOfStrings(output, "->ToString(", 0, false, true) > -1)
			containsStringToString = true;
		else
		{
			int indexOfOpClass = -1;
			// Qualified ::ToString( calls are reported too, unless the code before them resolves
			// to the string helper class. The scan stops at the first call that is reported, since
			// one message is enough.
			while ((indexOfOpClass = StringHelper.IndexOfOutsideOfStrings(output, "::ToString(", indexOfOpClass + 1, false, true)) > -1)
			{
				if (CodeUtilities.GetFullContainingTypeOfMemberInCodeBlock(output.Substring(0, indexOfOpClass)) != CPlusTargetHelperClasses.StringHelperClassName)
				{
					containsStringToString = true;
					break;
				}
			}
		}

		if (containsStringToString)
			ConversionMessages.Add(MessageType.NoEquivalentToToString);
	}

	/**
	 * This method determines whether the specified line is a using directive
	 * for the System namespace.
	 *
	 * @param line
	 */
	internal static bool IsSystemUsingDirective(string line)
	{
		// Matches both the 'using namespace System' form and the 'using System' form after leading
		// whitespace. It is a prefix test, so System::Collections, System.Text and any name that
		// starts with System also match.
		return line.TrimStart().StartsWith("using namespace System", StringComparison.Ordinal) || line.TrimStart().StartsWith("using System", StringComparison.Ordinal);
	}

	/**
	 * This method converts .NET delegate types, String methods and some
	 * .NET constants into native C++ equivalents.
	 *
	 * @param output
	 */
	internal static void FixClasses(ref string output)
	{
		// Both the qualified and the short name of NewLine become the literal "\r\n".
		StringHelper.ReplaceWholeWordsInBlocks(ref output, "System::Environment::NewLine", "\"\\r\\n\"", true, false, true);
		StringHelper.ReplaceWholeWordsInBlocks(ref output, "Environment::NewLine", "\"\\r\\n\"", true, false, true);

		// convert Action delegates
		int indexOfToken = -1;
		// The next search starts one past each processed position, so an Action already rewritten
		// to std::function is not found again.
		while ((indexOfToken = StringHelper.IndexOfWholeWord(output, "System::Action", indexOfToken + 1, false, true)) > -1)
		{
			// A '<' after the name means a generic Action. Each type argument passes through
			// identifyTypeofArg, and everything through the closing '>' becomes
			// std::function<void(...)>. A bare Action becomes std::function<void()>.
			if (StringHelper.GetFirstCharIgnoreWhiteSpace(output, indexOfToken + "System::Action".Length) == '<')
			{
				int indexOfOpTag = output.IndexOf('<', indexOfToken + "System::Action".Length);
				int indexOfClTag = OperatorsUtilities.GetIndexOfClosingTag(output, indexOfOpTag);

				// With no matching closing tag, the generic Action is left unchanged and the loop
				// moves on.
				if (indexOfClTag > -1)
				{
					string typeNames = OperatorsUtilities.GetSubstringOfFromTo(output, indexOfOpTag, indexOfClTag).Trim();
					if (typeNames.Length > 0)
					{
						string[] typeNameArray = StringHelper.Split(typeNames, ',');
						string convertedTypeList = "";
						for (int i = 0; i < typeNameArray.Length; i++)
						{
							if (i > 0)
								convertedTypeList += ", ";

							convertedTypeList += VariableUtilities.identifyTypeofArg(typeNameArray[i].Trim());
						}
						StringHelper.ReplaceBlockOfText(ref output, indexOfToken, indexOfClTag + 1 - indexOfToken, "std::function<void(" + convertedTypeList + ")>");
					}
				}
			}
			else
				StringHelper.ReplaceBlockOfText(ref output, indexOfToken, "System::Action".Length, "std::function<void()>");
		}

		// convert Func generic delegates
		indexOfToken = -1;
		// Only the generic Func is matched. Its last type argument is the return type, and any
		// earlier ones are parameter types.
		while ((indexOfToken = StringHelper.IndexOfWholeWord(output, "System::Func<", indexOfToken + 1, false, true)) > -1)
		{
			int indexOfOpTag = output.IndexOf('<', indexOfToken + "System::Func".Length);
			int indexOfClTag = OperatorsUtilities.GetIndexOfClosingTag(output, indexOfOpTag);

			if (indexOfClTag > -1)
			{
				string typeNameList = OperatorsUtilities.GetSubstringOfFromTo(output, indexOfOpTag, indexOfClTag).Trim();
				if (typeNameList.Length > 0)
				{
					string[] typeNames = StringHelper.Split(typeNameList, ',');
					if (typeNames.Length == 1)
					{
						string returnType = typeNames[0].Trim();
						// A '^' handle in the return type becomes a '*' pointer, unless the return
						// type starts with System::Func or System::Action. Trailing '^' and spaces
						// are trimmed off. For example, Func<String^> becomes
						// std::function<String*()>.
						bool returnTypeIsReferenceType = returnType.Contains("^") && !returnType.StartsWith("System::Func") && !returnType.StartsWith("System::Action");
						returnType = returnType.TrimEnd(new char[] {'^', ' '});
						StringHelper.ReplaceBlockOfText(ref output, indexOfToken, indexOfClTag + 1 - indexOfToken, "std::function<" + returnType + (returnTypeIsReferenceType ? "*" : "") + "()>");
					}
					else
					{
						string parameterTypeList = "";
						// The loop stops one short of the end so that the last argument stays the
						// return type. Parameters go through identifyTypeofArg, but the return
						// type does not.
						for (int i = 0; i < typeNames.Length - 1; i++)
						{
							if (i > 0)
								parameterTypeList += ", ";

							parameterTypeList += VariableUtilities.identifyTypeofArg(typeNames[i].Trim());
						}
						string returnType = typeNames[typeNames.Length - 1].Trim();
						bool returnTypeIsReferenceType = returnType.Contains("^") && !returnType.StartsWith("System::Func") && !returnType.StartsWith("System::Action");
						returnType = returnType.TrimEnd(new char[] {'^', ' '});
						StringHelper.ReplaceBlockOfText(ref output, indexOfToken, indexOfClTag + 1 - indexOfToken, "std::function<" + returnType + (returnTypeIsReferenceType ? "*" : "") + "(" + parameterTypeList + ")>");
					}
				}
			}
		}

		// The two branches give different names for the same String members. Only the branch
		// without clang-format also maps LastIndexOfAny.
		if (CSToCPlusPlusConverter.formatCodeUsingClangFormat)
		{
			StringHelper.ReplaceMemberNamesInBlocks(ref output, ".Substring", ".Mid", true, false, true);
			StringHelper.ReplaceMemberNamesInBlocks(ref output, "->Substring", "->Mid", true, false, true);
			StringHelper.ReplaceMemberNamesInBlocks(ref output, ".IndexOf", ".Find", true, false, true);
			StringHelper.ReplaceMemberNamesInBlocks(ref output, "->IndexOf", "->Find", true, false, true);
			StringHelper.ReplaceMemberNamesInBlocks(ref output, ".LastIndexOf", ".ReverseFind", true, false, true);
			StringHelper.ReplaceMemberNamesInBlocks(ref output, "->LastIndexOf", "->ReverseFind", true, false, true);
			StringHelper.ReplaceMemberNamesInBlocks(ref output, ".IndexOfAny", ".FindOneOf", true, false, true);
			StringHelper.ReplaceMemberNamesInBlocks(ref output, "->IndexOfAny", "->FindOneOf", true, false, true);
		}
		else
		{
			StringHelper.ReplaceMemberNamesInBlocks(ref output, ".Substring", ".substr", true, false, true);
			StringHelper.ReplaceMemberNamesInBlocks(ref output, "->Substring", "->substr", true, false, true);
			StringHelper.ReplaceMemberNamesInBlocks(ref output, ".IndexOf", ".find", true, false, true);
			StringHelper.ReplaceMemberNamesInBlocks(ref output, "->IndexOf", "->find", true, false, true);
			StringHelper.ReplaceMemberNamesInBlocks(ref output, ".LastIndexOf", ".rfind", true, false, true);
			StringHelper.ReplaceMemberNamesInBlocks(ref output, "->LastIndexOf", "->rfind", true, false, true);
			StringHelper.ReplaceMemberNamesInBlocks(ref output, ".IndexOfAny", ".find_first_of", true, false, true);
			StringHelper.ReplaceMemberNamesInBlocks(ref output, "->IndexOfAny", "->find_first_of", true, false, true);
			StringHelper.ReplaceMemberNamesInBlocks(ref output, ".LastIndexOfAny", ".find_last_of", true, false, true);
			StringHelper.ReplaceMemberNamesInBlocks(ref output, "->LastIndexOfAny", "->find_last_of", true, false, true);
		}
		// Each remaining StartsWith, EndsWith, Split, Trim, TrimStart or TrimEnd call outside
		// literals adds a NoEquivalentToDotNetStringMethod message, at most one per method name.
		if (StringHelper.IndexOfOutsideOfStrings(output, ".StartsWith(", 0, false, true) > -1 || StringHelper.IndexOfOutsideOfStrings(output, "->StartsWith(", 0, false, true) > -1)
			ConversionMessages.Add(MessageType.NoEquivalentToDotNetStringMethod);

		if (StringHelper.IndexOfOutsideOfStrings(output, ".EndsWith(", 0, false, true) > -1 || StringHelper.IndexOfOutsideOfStrings(output, "->EndsWith(", 0, false, true) > -1)
			ConversionMessages.Add(MessageType.NoEquivalentToDotNetStringMethod);

		if (StringHelper.IndexOfOutsideOfStrings(output, ".Split(", 0, false, true) > -1 || StringHelper.IndexOfOutsideOfStrings(output, "->Split(", 0, false, true) > -1)
			ConversionMessages.Add(MessageType.NoEquivalentToDotNetStringMethod);

		if (StringHelper.IndexOfOutsideOfStrings(output, ".Trim(", 0, false, true) > -1 || StringHelper.IndexOfOutsideOfStrings(output, "->Trim(", 0, false, true) > -1)
			ConversionMessages.Add(MessageType.NoEquivalentToDotNetStringMethod);

		if (StringHelper.IndexOfOutsideOfStrings(output, ".TrimStart(", 0, false, true) > -1 || StringHelper.IndexOfOutsideOfStrings(output, "->TrimStart(", 0, false, true) > -1)
			ConversionMessages.Add(MessageType.NoEquivalentToDotNetStringMethod);

		if (StringHelper.IndexOfOutsideOfStrings(output, ".TrimEnd(", 0, false, true) > -1 || StringHelper.IndexOfOutsideOfStrings(output, "->TrimEnd(", 0, false, true) > -1)
			ConversionMessages.Add(MessageType.NoEquivalentToDotNetStringMethod);

		// Replace is reported only when clang-format mode is off.
		if ((StringHelper.IndexOfOutsideOfStrings(output, ".Replace(", 0, false, true) > -1 || StringHelper.IndexOfOutsideOfStrings(output, "->Replace(", 0, false, true) > -1))
			if (!CSToCPlusPlusConverter.formatCodeUsingClangFormat)
				ConversionMessages.Add(MessageType.NoEquivalentToDotNetStringMethod);

		// The bool string constants become their .NET text values "False" and "True", and
		// IntPtr::Zero becomes 0.
		StringHelper.ReplaceWholeWordsInBlocks(ref output, "bool::FalseString", "\"False\"", true, false, true);
		StringHelper.ReplaceWholeWordsInBlocks(ref output, "bool::TrueString", "\"True\"", true, false, true);
		StringHelper.ReplaceWholeWordsInBlocks(ref output, "System::IntPtr::Zero", "0", true, false, true);
		StringHelper.ReplaceWholeWordsInBlocks(ref output, "IntPtr::Zero", "0", true, false, true);
		// Only a GC::SuppressFinalize at the very start of the text, after whitespace, is handled.
		// The text is passed to DeleteToEndOfLine and a NoGarbageCollector warning is added.
		if (output.TrimStart().StartsWith("GC::SuppressFinalize", StringComparison.Ordinal))
		{
			output = ParsingUtilities.DeleteToEndOfLine(output);
			ConversionMessages.Add(MessageType.NoGarbageCollector);
		}
	}

	/// <summary>
	/// Finds the first parenthesized argument list after closeBracketIndex. When its closing paren
	/// exists, it builds a CPlusAttributeSection named by target and calls its generateCode on
	/// lines, with the position starting just past that paren. i is passed by ref, so the caller's
	/// index may change. If either paren is missing, nothing happens.
	/// </summary>
	private static void addAssert(ref string lines, string target, ref int i, int closeBracketIndex)
	{
        int indexOfOpenParen = lines.IndexOf('(', closeBracketIndex);
        if (indexOfOpenParen > -1)
        {
            int indexOfCloseParen = OperatorsUtilities.GetIndexOfClosingParen(lines, indexOfOpenParen, ParenType.Round);
            if (indexOfCloseParen > -1)
            {
                CPlusAttributeSection attr = new CPlusAttributeSection(CPlusTypes.NewType(target), "", "", false, target, false, false, false, new CPlusSwitchSection(), false);
                int dummy = -1;
                // For 'Attr(x)', with '(' at 4 and ')' at 6, ind starts at 7.
                int ind = indexOfCloseParen+1;
                attr.generateCode(ref lines, "", ref i, ref ind, "", null, -1, ref dummy, null, null);
            }
        }
	}

	/// <summary>
	/// Same steps as addAssert, except that closeBracketIndex itself is passed by ref as the
	/// position argument. Since it is a value parameter, any change to it stays inside this method.
	/// </summary>
	private static void addSizechecks(ref string lines, string target, int closeBracketIndex)
	{
        int indexOfOpenParen = lines.IndexOf('(', closeBracketIndex);
        if (indexOfOpenParen > -1)
        {
            int indexOfCloseParen = OperatorsUtilities.GetIndexOfClosingParen(lines, indexOfOpenParen, ParenType.Round);
            if (indexOfCloseParen > -1)
            {
                CPlusAttributeSection attr = new CPlusAttributeSection(CPlusTypes.NewType(target), "", "", false, target, false, false, false, new CPlusSwitchSection(), false);
                int dummy = -1;
                int ind = indexOfCloseParen+1;
                attr.generateCode(ref lines, "", ref closeBracketIndex, ref ind, "", null, -1, ref dummy, null, null);
            }
        }
	}

    /// <summary>
    /// Maps C++ standard container and type names back to .NET class names. Only names containing
    /// ':' are checked, and any other name, including unmapped std:: names such as std::array,
    /// comes back unchanged.
    /// </summary>
    internal static string convertType(string classname) {

        if (classname.IndexOf(':') > -1) {

            switch (classname) {

                case "std::vector":
                    return "List";

                case "std::map":
                case "std::unordered_map":
                    return "Dictionary";

                case "std::list":
                    return "LinkedList";

                case "std::deque":
                    return "Queue";

                case "std::stack":
                    return "Stack";

                case "std::unordered_set":
                    return "HashSet";

                case "std::set":
                    return "SortedSet";

                case "std::exception":
                    return "Exception";

                case "std::complex":
                    return "Complex";

                case "std::wstring":
                    return "String";
            }
        }

        return classname;
    }
    
	/// <summary>
	/// When a template&lt; line still carries C# where clauses, strips them from lines and inserts
	/// a commented static_assert line into original for each clause that has a checkable
	/// constraint. Lines go after the opening brace that checkForwardExisting finds from line i +
	/// 1. Failing that, they go after getCloseBracketIndex's result.
	/// </summary>
	internal static void convertGenerics(ref string lines, List<string> original, int i) {
	    if (lines.TrimStart().StartsWith("template<", StringComparison.Ordinal) && StringHelper.IndexOfWholeWord(lines, "where ", 0, false, true) > -1) {
	        int insertIndex;
	        int openBraceIndex;
	        if (ParsingUtilities.checkForwardExisting(original, "{", i + 1, 3, true, false, out openBraceIndex))
	            insertIndex = openBraceIndex;
	        else
	            insertIndex = ParsingUtilities.getCloseBracketIndex(original, i + 1);

	        if (insertIndex > -1) {
	            List<string> wheres = new List<string>();
	            int start = lines.Length;
	            // Scans backward, so the last where clause is cut off first. For 'template<T, U>
	            // where T : new() where U : class', wheres becomes ['where U : class', 'where T :
	            // new()'] and lines becomes 'template<T, U>'.
	            while ((start = StringHelper.LastIndexOfWholeWord(lines, "where ", start - 1, false, true)) > -1) {
	                wheres.Add(lines.Substring(start));
	                lines = lines.Substring(0, start).TrimEnd();
	            }

	            bool generatedWhereChecks = false;
	            foreach (string where in wheres) {

	                string w = where.Substring("where ".Length).TrimStart();
	                int indexColon = w.IndexOf(':');
	                if (indexColon > -1) {

	                    // Each assertion starts with GetRightTabString of the insert line. It adds
	                    // one extra tab level when openBraceIndex is not negative and is emitted
	                    // commented out.
	                    string braceRequirement = StringHelper.GetRightTabString(original[insertIndex]) + (openBraceIndex > -1 ? FormattingOptions.tabOverSpacingSpaces : "") + "//static_assert(";

	                    string name = w.Substring(0, indexColon).TrimEnd();
	                    string rest = w.Substring(indexColon + 1).TrimStart();
	                    // The trailing comment and all whitespace are removed before the
	                    // constraint list is split on commas.
	                    CommentUtilities.RemoveTrailingComment(ref rest);
	                    VariableUtilities.remove_whitespace(ref rest);
	                    string[] constraints = StringHelper.Split(rest, ',');

	                    string errorText = "";
	                    bool isNewConstraint = false;
	                    bool isClass = false;
	                    int baseTypeCount = 0;
	                    int constraintCount = 0;
	                    for (int q = 0; q < constraints.Length; q++) {

	                        string constraint = constraints[q].Trim();

	                        // struct gets no assertion here. It only adds a message and does not
	                        // count toward constraintCount.
	                        if (constraint == "struct")
	                            ConversionMessages.Add(MessageType.NoEquivalentToTheGenericStructConstraint);
	                        else {
	                            constraintCount++;
	                            // From the second counted constraint on, conditions are joined
	                            // with &&. The error text gets a comma when there are three or
	                            // more constraints, and ' and' before the last counted one. For
	                            // 'class, IFoo, new()' the result is 'T must be a class, must
	                            // inherit from IFoo, and requires default-constructible elements'.
	                            if (constraintCount > 1) {
	                                braceRequirement += " && ";

	                                if (constraints.Length > 2)
	                                    errorText += ",";

	                                if (q == constraints.Length - 1 || (q == constraints.Length - 2 && constraints[q + 1].Trim() == "struct"))
	                                    errorText += " and";
	                            }

	                            // On the Microsoft target compiler, a bare 'new' is also accepted
	                            // as the default-constructor constraint.
	                            if (constraint == "new()" || (CPlusTypes.targetCompiler == TargetCompiler.Microsoft && constraint == "new")) {
	                                isNewConstraint = true;
	                                braceRequirement += "std::is_default_constructible<" + name + ">::value";
	                                errorText += " requires default-constructible elements";
	                            }
	                            else if (constraint == "class") {
	                                isClass = true;
	                                braceRequirement += "std::is_class<" + name + ">::value";
	                                errorText += " must be a class";
	                            }
	                            else {
	                                baseTypeCount++;
	                                braceRequirement += "std::is_base_of<" + constraint + ", " + name + ">::value";
	                                errorText += " must inherit from " + constraint;
	                            }
	                        }
	                    }

	                    // A clause whose only constraint is struct produces no line.
	                    if (isNewConstraint || isClass || baseTypeCount > 0) {
	                        braceRequirement += ", \"" + name + errorText + "\");";
	                        // Each insert goes to insertIndex + 1, and wheres runs from last
	                        // clause to first. So the assertions end up in source order, with the
	                        // single blank line, added only when openBraceIndex is not negative,
	                        // beneath all of them.
	                        if (openBraceIndex > -1 && !generatedWhereChecks) {
	                            generatedWhereChecks = true;
	                            original.Insert(insertIndex + 1, "");
	                        }

	                        original.Insert(insertIndex + 1, braceRequirement);
	                    }
	                }
	            }
	        }
	    }
    }
}
