/*
 * Keeps a static table that maps type names to replacement type names, loaded from
 * DorbevoSettings.TypeReplacementsList, and uses it to rewrite type names inside converted code
 * text. GetBaseTypeAndArgs splits a type such as "List<int>" or "List(Of Integer)" into a base
 * name and an argument list, and both the key lookup and the text rewrite build on that split.
 * AddConversionIfTypeIsUnknown finds each key's base name in the text, lets
 * GetIndexPositionsOfArgsToReplace check and rebuild the argument list, and then swaps the base
 * name. SetCharTypes and GetCharTypes keep the table and the settings list in step, while
 * AddToCharTypes changes only the table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

internal static class TypeConversions
{
	/// <summary>
	/// Shared by every caller for the life of the process; keys are the types to look for and
	/// values are what replaces them.
	/// </summary>
	private static Dictionary<string, string> mCharTypes;
	static TypeConversions()
	{
		mCharTypes = new Dictionary<string, string>();
		// Loads the table from settings on first use of the class, so lookups work without an
		// explicit load call.
		GetCharTypes();
	}

	internal static void GetCharTypes()
	{
		// Clearing first makes this a full reload, so entries removed from settings disappear from
		// the table.
		mCharTypes.Clear();

		Dictionary<string, string> dCharList = DorbevoSettings.TypeReplacementsList;

		foreach (string key in dCharList.Keys)
		{

			if (mCharTypes.ContainsKey(key))
			{
			return;
			}
			mCharTypes.Add(key, dCharList[key]);
		}
	}

	internal static string GetCharType(string strSearch)
	{
		if (mCharTypes.ContainsKey(strSearch))
		{
		return mCharTypes[strSearch];
		}
		return "";
	}

	/// <summary>
	/// Returns the keys whose replacement value has base type strSearch and compatible type
	/// arguments, or whose non-generic value equals strSearch exactly. For example, with strSearch
	/// "List" and args "&lt;int&gt;", a value "List&lt;?&gt;" splits to base "List" and args ["?"];
	/// "?" accepts anything, so its key is returned.
	/// </summary>
	internal static List<string> GetCharTypeKeys(string strSearch, string strSearchTypeArgsString)
	{
	List<string> matches = new List<string>();

	// Null when the argument string is empty or not in angle or "(Of " form; generic values are
	// then skipped entirely.
	string[] arrSearchTypeArgs = GetArgs(strSearchTypeArgsString);

	//iterate through and get the partial match strings
	foreach (string key in mCharTypes.Keys)
	{
		string testChar = mCharTypes[key];
		if (testChar.Length > 0)
		{
			// Whether a value counts as generic depends on the primary language: VB values need
			// "(Of ", others need '<'.
			if ((PublicClass.PrimaryLanguageType == TargetLanguage.VBCode && testChar.Contains("(Of ")) || (PublicClass.PrimaryLanguageType != TargetLanguage.VBCode && StringHelper.IndexOf(testChar, '<') > -1))
			{
			if (arrSearchTypeArgs != null)
			{
				string testCharType = "";
				string[] arrTestTypeArgs = null;

				GetBaseTypeAndArgs(testChar, out testCharType, out _, out arrTestTypeArgs);

				if (testCharType == strSearch)
				{
				// isMatched ends true when any argument pair fails or the counts differ, and the
				// key is added only while it stays false.
				bool isMatched = false;

				if (arrTestTypeArgs.Length == arrSearchTypeArgs.Length)
				{
					for (int n = 0; n < arrTestTypeArgs.Length; n++)
					{
					string testCharArg = arrTestTypeArgs[n].Trim();
					string searchTypeArg = arrSearchTypeArgs[n].Trim();
					// "?" in the stored value is a wildcard for any argument at that position.
					if (testCharArg == "?" || searchTypeArg == testCharArg)
					{
						continue;
					}

					Language checkSubType = GeneralUtilities.GetLanguageFromCharType(searchTypeArg);
					Language checkSubType2 = GeneralUtilities.GetLanguageFromCharType(testCharArg);
					// Differing arguments still pass when GetLanguageFromCharType puts both in the
					// same category other than None.
					if (checkSubType == Language.None || checkSubType != checkSubType2)
					{
						isMatched = true;
						break;
					}
					}
				}
				else
				{
					isMatched = true;
				}
					if (!isMatched)
					{
						matches.Add(key);
					}
				}
			}
			}
			else if (testChar == strSearch)
			{
			matches.Add(key);
			}
		}
	}

	return matches;
	}

	internal static string GetCSCharType(string strSearch)
	{
	// Gives the same result as GetCharType: the stored value, or "" when the key is absent.
	string charType = GeneralUtilities.DictionaryGetValueOrNull(strSearch, mCharTypes);
	if (charType == null)
	{
		return "";
	}
	return charType;
	}

	/// <summary>
	/// The first value stored for a key wins; the settings list is not changed here.
	/// </summary>
	internal static void AddToCharTypes(string strSearch, string strReplace)
	{
		if (!mCharTypes.ContainsKey(strSearch))
		{
		mCharTypes.Add(strSearch, strReplace);
		}
	}

	/// <summary>
	/// Returns a fresh copy, so callers can edit it without changing the table.
	/// </summary>
	internal static Dictionary<string, string> CharTypes
	{
		get
		{
		Dictionary<string, string> dictNew = new Dictionary<string, string>();
		foreach (string key in mCharTypes.Keys)
		{
			dictNew.Add(key, mCharTypes[key]);
		}

		return dictNew;
		}
	}

	/// <summary>
	/// The passed dictionary itself becomes the table, so later edits to it by the caller change
	/// the lookups too; the settings list gets a copy of its entries.
	/// </summary>
	internal static void SetCharTypes(Dictionary<string, string> dictNew)
	{
		mCharTypes = dictNew;
		Dictionary<string, string> typeReplacements = DorbevoSettings.TypeReplacementsList;
		typeReplacements.Clear();

		foreach (string key in mCharTypes.Keys)
		{
		typeReplacements.Add(key, mCharTypes[key]);
		}
	}

	/// <summary>
	/// Rewrites every occurrence of each key type in the text to its replacement type, adjusting
	/// generic arguments along the way; the string is changed in place through ref.
	/// </summary>
	internal static void AddConversionIfTypeIsUnknown(ref string strFinishedFile)
	{
	// Empty text and a line holding only a brace have no type names to rewrite.
	if (strFinishedFile.Length == 0 || strFinishedFile.Trim() == "{" || strFinishedFile.Trim() == "}")
	{
		return;
	}

	// Holds the replacement types already written in, so later keys that are dotted prefixes of
	// them are not searched for inside that inserted text.
	HashSet<string> uniqueMatchedTypes = new HashSet<string>();

	foreach (string key in mCharTypes.Keys)
	{
		if (mCharTypes[key].Length > 0)
		{
			string originalType;
			if (PublicClass.PrimaryLanguageType == TargetLanguage.CPlusCode)
			{
			// In C++ output the replacement uses "::" as separator instead of ".".
			originalType = mCharTypes[key].Replace(".", "::");
			}
			else
			{
			originalType = mCharTypes[key];
			}

		string testKey = key;
		string testKeyBaseType;
		string testKeyArgs = "";
		string[] arrTestKeyTypeArgs = null;
		string originalBaseType;
		string[] arrKeyTypeArgs = null;

		GetBaseTypeAndArgs(testKey, out testKeyBaseType, out testKeyArgs, out arrTestKeyTypeArgs);
		GetBaseTypeAndArgs(originalType, out originalBaseType, out _, out arrKeyTypeArgs);

		//if it's for a namespace, make sure it's not already in our uniqueMatchedTypes list
		bool containsNamespace = false;

		foreach (string item in uniqueMatchedTypes)
		{
			// A key like "Sys" is skipped once "Sys.Text" has been written in, since matching it
			// would rewrite part of the inserted name.
			if (StringHelper.StringStartsWith(item, testKeyBaseType + testKeyArgs + "."))
			{
			containsNamespace = true;
			break;
			}

			if (PublicClass.PrimaryLanguageType == TargetLanguage.CPlusCode || PublicClass.CheckLanguageRequirements == TargetLanguage.CPlusCode)
			{
			string testKeyEscaped = testKeyBaseType.Replace(".", "::") + testKeyArgs.Replace(".", "::");
			if (StringHelper.StringStartsWith(item, testKeyEscaped + "::"))
			{
				containsNamespace = true;
				break;
			}
			}
		}

		if (!containsNamespace)
		{


			int index = -1;
			// Each search starts one past the last hit, so a replacement that still contains the
			// key can be found again further right.
			while ((index = CodeStringHelper.IndexOfFromCodePart(strFinishedFile, testKeyBaseType, index + 1, false, true)) > -1)
			{
				bool isNullable;
				// The base name must stand as a whole type and its argument list must fit the key;
				// both checks run before any edit is made.
				if (TypeProcessing.IsStartOrEndOfType(strFinishedFile, index, testKeyBaseType, originalType, out isNullable) && GetIndexPositionsOfArgsToReplace(strFinishedFile, index + testKeyBaseType.Length, arrTestKeyTypeArgs, arrKeyTypeArgs, out int openIndex, out int closeIndex, out string replacedArgsWithNullableType))
				{
					// Arguments are edited before the base name, because they lie after index and
					// changing them leaves index valid for the base-name swap below.
					if (replacedArgsWithNullableType.Length > 0)
					{
						// Existing brackets are replaced as a whole, opening to closing bracket
						// inclusive; with no brackets in the text the new list is inserted right
						// after the base name.
						if (openIndex > -1 && closeIndex > -1)
						{
							if (PublicClass.CheckLanguageRequirements == TargetLanguage.VBCode)
							{
								// VB syntax takes "(Of ...)" brackets; other targets take angle
								// brackets.
								CodeStringHelper.ReplaceAtIndex(ref strFinishedFile, openIndex, 1 + closeIndex - openIndex, "(Of " + replacedArgsWithNullableType + ")");
							}
							else
							{
								CodeStringHelper.ReplaceAtIndex(ref strFinishedFile, openIndex, 1 + closeIndex - openIndex, "<" + replacedArgsWithNullableType + ">");
							}
						}
						else
						{
							if (PublicClass.CheckLanguageRequirements == TargetLanguage.VBCode)
							{
								strFinishedFile = strFinishedFile.Insert(index + testKeyBaseType.Length, "(Of " + replacedArgsWithNullableType + ")");
							}
							else
							{
								strFinishedFile = strFinishedFile.Insert(index + testKeyBaseType.Length, "<" + replacedArgsWithNullableType + ">");
							}
						}
					}
					else if (openIndex > -1 && closeIndex > -1)
					{
						// An empty rebuilt list with brackets present drops the brackets, e.g. key
						// "Foo<int>" and value "Bar" turn "Foo<int>" into "Bar".
						strFinishedFile = strFinishedFile.Remove(openIndex, 1 + closeIndex - openIndex);
					}

					// When the helper reports the occurrence as nullable, the replacement base
					// name loses any trailing '?'.
					CodeStringHelper.ReplaceAtIndex(ref strFinishedFile, index, testKeyBaseType.Length, isNullable ? originalBaseType.TrimEnd('?') : originalBaseType);

					if (!uniqueMatchedTypes.Contains(originalType))
					{
						uniqueMatchedTypes.Add(originalType);
					}
				}
			}

			// A second pass finds keys already written with "::" separators, as C++ text may hold
			// them.
			if (PublicClass.PrimaryLanguageType == TargetLanguage.CPlusCode || PublicClass.CheckLanguageRequirements == TargetLanguage.CPlusCode)
			{
				string keyReplacedEscaped = testKeyBaseType.Replace(".", "::");

				index = -1;
				while ((index = CodeStringHelper.IndexOfFromCodePart(strFinishedFile, keyReplacedEscaped, index + 1, false, true)) > -1)
				{
					bool isNullable;
					if (TypeProcessing.IsStartOrEndOfType(strFinishedFile, index, keyReplacedEscaped, originalType, out isNullable) && GetIndexPositionsOfArgsToReplace(strFinishedFile, index + keyReplacedEscaped.Length, arrTestKeyTypeArgs, arrKeyTypeArgs, out int openIndex, out int closeIndex, out string replacedArgsWithNullableType))
					{
						if (replacedArgsWithNullableType.Length > 0)
						{
							if (openIndex > -1 && closeIndex > -1)
							{
								if (PublicClass.CheckLanguageRequirements == TargetLanguage.VBCode)
								{
									CodeStringHelper.ReplaceAtIndex(ref strFinishedFile, openIndex, 1 + closeIndex - openIndex, "(Of " + replacedArgsWithNullableType + ")");
								}
								else
								{
									CodeStringHelper.ReplaceAtIndex(ref strFinishedFile, openIndex, 1 + closeIndex - openIndex, "<" + replacedArgsWithNullableType + ">");
								}
							}
							else
							{
								if (PublicClass.CheckLanguageRequirements == TargetLanguage.VBCode)
								{
									strFinishedFile = strFinishedFile.Insert(index + keyReplacedEscaped.Length, "(Of " + replacedArgsWithNullableType + ")");
								}
								else
								{
									strFinishedFile = strFinishedFile.Insert(index + keyReplacedEscaped.Length, "<" + replacedArgsWithNullableType + ">");
								}
							}
						}
						else if (openIndex > -1 && closeIndex > -1)
						{
							strFinishedFile = strFinishedFile.Remove(openIndex, 1 + closeIndex - openIndex);
						}

						CodeStringHelper.ReplaceAtIndex(ref strFinishedFile, index, keyReplacedEscaped.Length, isNullable ? originalBaseType.TrimEnd('?') : originalBaseType);

						if (!uniqueMatchedTypes.Contains(originalType))
						{
							uniqueMatchedTypes.Add(originalType);
						}
					}
				}
			}

			//if this is part of a namespace, then our type can exist after the last dot
			if (StringHelper.IndexOf(testKeyBaseType, '.') > -1 || (PublicClass.CheckLanguageRequirements == TargetLanguage.CPlusCode && testKeyBaseType.Contains("::")))
			{
				// A namespaced key may also appear in the text without its namespace, so the last
				// segment is searched for as well.
				string shorterKey = NamespaceHelper.RemoveDottedNamespaceFromType(testKeyBaseType);

				// The short form is only used when MethodAndVarDictionariesMatch approves it for
				// the full key.
				if (GeneralUtilities.MethodAndVarDictionariesMatch(shorterKey, testKeyBaseType))
				{
				int shorterIndex = -1;
				while ((shorterIndex = CodeStringHelper.IndexOfFromCodePart(strFinishedFile, shorterKey, shorterIndex + 1, false, true)) > -1)
				{
					// Here the whole-type check runs before the argument list is rewritten, as in
					// the loops above.
					if (TypeProcessing.IsStartOrEndOfType(strFinishedFile, shorterIndex, shorterKey, originalType, out bool replacedIsNullable) && GetIndexPositionsOfArgsToReplace(strFinishedFile, shorterIndex + shorterKey.Length, arrTestKeyTypeArgs, arrKeyTypeArgs, out int openIndex, out int closeIndex, out string replacedArgsWithNullableType))
					{
						if (replacedArgsWithNullableType.Length > 0)
						{
							if (openIndex > -1 && closeIndex > -1)
							{
								if (PublicClass.CheckLanguageRequirements == TargetLanguage.VBCode)
								{
									CodeStringHelper.ReplaceAtIndex(ref strFinishedFile, openIndex, 1 + closeIndex - openIndex, "(Of " + replacedArgsWithNullableType + ")");
								}
								else
								{
									CodeStringHelper.ReplaceAtIndex(ref strFinishedFile, openIndex, 1 + closeIndex - openIndex, "<" + replacedArgsWithNullableType + ">");
								}
							}
							else
							{
								if (PublicClass.CheckLanguageRequirements == TargetLanguage.VBCode)
								{
									strFinishedFile = strFinishedFile.Insert(shorterIndex + shorterKey.Length, "(Of " + replacedArgsWithNullableType + ")");
								}
								else
								{
									strFinishedFile = strFinishedFile.Insert(shorterIndex + shorterKey.Length, "<" + replacedArgsWithNullableType + ">");
								}
								}
						}
						else if (openIndex > -1 && closeIndex > -1)
						{
							strFinishedFile = strFinishedFile.Remove(openIndex, 1 + closeIndex - openIndex);
						}

						// Matches of the short form are not added to uniqueMatchedTypes, unlike
						// the full-name passes.
						CodeStringHelper.ReplaceAtIndex(ref strFinishedFile, shorterIndex, shorterKey.Length, replacedIsNullable ? originalBaseType.TrimEnd('?') : originalBaseType);
					}
				}
				}
			}
		}
		}
	}
	}

	/// <summary>
	/// Splits "&lt;a, b&gt;" or "(Of a, b)" into its top-level arguments; any other form, or "",
	/// gives null.
	/// </summary>
	internal static string[] GetArgs(string strArgs)
	{
	if (strArgs.Length == 0)
	{
		return null;
	}

	if (StringHelper.StartsWithChar(strArgs, '<') && StringHelper.EndsWithChar(strArgs, '>'))
	{
		string currentArgs = strArgs.Substring(1, strArgs.Length - 2).Trim();
		return CodeStringHelper.PartitionString(currentArgs, ',');
	}

	if (StringHelper.StringStartsWith(strArgs, "(Of ") && StringHelper.EndsWithChar(strArgs, ')'))
	{
		// Skips the four characters of "(Of " and the closing ')': for "(Of T)", length 6, this
		// takes Substring(4, 1), which is "T".
		string currentArgs = strArgs.Substring("(Of ".Length, strArgs.Length - (1 + "(Of ".Length)).Trim();
		return CodeStringHelper.PartitionString(currentArgs, ',');
	}

	return null;
	}

	/// <summary>
	/// Splits a type string into base name, the raw argument text from the first bracket on, and
	/// the trimmed argument array. For "Dictionary&lt;string, int&gt;" this gives "Dictionary",
	/// "&lt;string, int&gt;" and ["string", "int"]; a type with no arguments gives the whole string
	/// as base, "" and null.
	/// </summary>
	internal static void GetBaseTypeAndArgs(string strType_Args, out string strBaseType, out string strArgs, out string[] arrArgs)
	{
	strBaseType = "";
	strArgs = "";
	arrArgs = null;

	// Angle brackets are checked before "(Of ", so a string holding both is split at the '<'.
	int indexOfFirstOpenBracket = StringHelper.IndexOf(strType_Args, '<');
	if (indexOfFirstOpenBracket > -1)
	{
		strBaseType = strType_Args.Substring(0, indexOfFirstOpenBracket).TrimEnd();
		strArgs = strType_Args.Substring(indexOfFirstOpenBracket);
		string currentArgs = BracketHelper.GetBracketedArea(strType_Args, indexOfFirstOpenBracket, Bracket.Angle).Trim();
		if (currentArgs.Length > 0)
		{
		arrArgs = CodeStringHelper.PartitionString(currentArgs, ',');
		}
		else
		{
		// Empty brackets such as "Foo<>" leave the whole input as the base name with no arguments.
		strBaseType = strType_Args;
		strArgs = "";
		}
	}
	else
	{
		int indexOfOfKeyword = StringHelper.IndexOfString(strType_Args, "(Of ");
		if (indexOfOfKeyword > -1)
		{
			strBaseType = strType_Args.Substring(0, indexOfOfKeyword).TrimEnd();
			strArgs = strType_Args.Substring(indexOfOfKeyword);
			string currentArgs = BracketHelper.GetBracketedArea(strType_Args, indexOfOfKeyword, Bracket.Round).Trim();
			// The round-bracket content still starts with "Of ", which is stripped before
			// splitting.
			currentArgs = currentArgs.Substring("Of ".Length).Trim();
			if (currentArgs.Length > 0)
			{
				arrArgs = CodeStringHelper.PartitionString(currentArgs, ',');
			}
			else
			{
				strBaseType = strType_Args;
				strArgs = "";
			}
			}
		else
		{
			strBaseType = strType_Args;
			strArgs = "";
		}
	}

	if (arrArgs != null)
	{
		for (int n = 0; n < arrArgs.Length; n++)
		{
			arrArgs[n] = arrArgs[n].Trim();
		}
	}
	}

	/// <summary>
	/// Decides whether the argument list at startIndex in the text fits the key's arguments and
	/// builds the argument list to write. Returns false when one side has arguments and the other
	/// not, when counts differ, or when a pair does not match. The open and close positions stay -1
	/// when the text has no argument list there.
	/// </summary>
	private static bool GetIndexPositionsOfArgsToReplace(string strCheck, int startIndex, string[] arrTestKeyTypeArgs, string[] arrKeyTypeArgs, out int outerOpenLocation, out int outerCloseLocation, out string replacedArgsWithNullableType)
	{
	outerOpenLocation = -1;
	outerCloseLocation = -1;
	replacedArgsWithNullableType = "";

	string[] currentArgs = null;

	// A '<' directly at startIndex or "(Of " after optional whitespace starts an argument list;
	// anything else means the text has none.
	if (startIndex < strCheck.Length && CodeStringHelper.CharFromCodePartStringIndex(strCheck, startIndex) == '<')
	{
		outerOpenLocation = StringHelper.IndexOf(strCheck, '<', startIndex);
		// A '<' with no matching end is not treated as a type argument list.
		outerCloseLocation = BracketHelper.GetEndOfTypeArgs(strCheck, outerOpenLocation);
		if (outerCloseLocation > -1)
		{
			string currentArgsString = BracketHelper.GetBracketedArea(strCheck, outerOpenLocation, outerCloseLocation).Trim();
			currentArgs = CodeStringHelper.PartitionString(currentArgsString, ',');
		}
		else
		{
			return false;
		}
	}
	else if (startIndex < strCheck.Length && StringHelper.StringStartsWith(strCheck.Substring(startIndex).TrimStart(), "(Of "))
	{
		outerOpenLocation = StringHelper.IndexOf(strCheck, '(', startIndex);
		outerCloseLocation = BracketHelper.IndexOfMatchingBracket(strCheck, outerOpenLocation, Bracket.Round);
				if (outerCloseLocation > -1)
				{
			string currentArgsString = BracketHelper.GetBracketedArea(strCheck, outerOpenLocation, outerCloseLocation).Trim();
			currentArgsString = currentArgsString.Substring("Of ".Length).Trim();
			currentArgs = CodeStringHelper.PartitionString(currentArgsString, ',');
				}
				else
				{
			return false;
		}
	}

	if (arrTestKeyTypeArgs == null && currentArgs != null)
	{
		return false;
	}

	if (arrTestKeyTypeArgs != null && currentArgs == null)
	{
		return false;
	}

	if (arrTestKeyTypeArgs != null && currentArgs != null)
	{
		if (arrTestKeyTypeArgs.Length == currentArgs.Length)
		{
			for (int n = 0; n < arrTestKeyTypeArgs.Length; n++)
			{
				string testCharArg = arrTestKeyTypeArgs[n].Trim();
				string searchTypeArg = currentArgs[n].Trim();
				// For a "?" key argument the value's argument at that position is used, or the
				// text's own argument when the value also has "?" there; if the value has fewer
				// arguments this position adds nothing.
				if (testCharArg == "?")
				{
					if (arrKeyTypeArgs != null && n < arrKeyTypeArgs.Length)
					{
						if (n > 0 && replacedArgsWithNullableType.Length > 0)
						{
							replacedArgsWithNullableType += ", ";
						}
						if (arrKeyTypeArgs[n] == "?")
						{
							replacedArgsWithNullableType += searchTypeArg;
						}
						else
						{
							//append the key arg instead of the search type
							replacedArgsWithNullableType += arrKeyTypeArgs[n];
						}
					}
				}
				else if (searchTypeArg == testCharArg)
				{
					if (arrKeyTypeArgs != null)
					{
						if (n < arrKeyTypeArgs.Length)
						{
							// The separator goes in only after something has already been written,
							// so skipped positions leave no stray comma.
							if (n > 0 && replacedArgsWithNullableType.Length > 0)
							{
								replacedArgsWithNullableType += ", ";
							}
							replacedArgsWithNullableType += arrKeyTypeArgs[n];
						}
					}
				}
				else
				{
					Language checkSubType = GeneralUtilities.GetLanguageFromCharType(searchTypeArg);
					Language checkSubType2 = GeneralUtilities.GetLanguageFromCharType(testCharArg);
					if (checkSubType != Language.None && checkSubType == checkSubType2)
					{
						if (arrKeyTypeArgs != null)
						{
							if (n < arrKeyTypeArgs.Length)
							{
								if (n > 0 && replacedArgsWithNullableType.Length > 0)
								{
									replacedArgsWithNullableType += ", ";
								}
								replacedArgsWithNullableType += arrKeyTypeArgs[n];
							}
						}
					}
					else
					{
						//doesn't match
						return false;
					}
				}
			}
		}
		else
		{
			//not a match, since the type args of the type we're attempting to replace doesn't have equal type args on the index position
			return false;
		}
	}

	// Value arguments beyond the key's count are appended. Example: key "Foo<?>", value "Bar<?,
	// int>", text "Foo<string>" builds "string", then adds ", int", so the text becomes
	// "Bar<string, int>".
	if (arrKeyTypeArgs != null)
	{
		if (arrTestKeyTypeArgs == null || arrKeyTypeArgs.Length > arrTestKeyTypeArgs.Length)
		{
			if (replacedArgsWithNullableType.Length > 0)
			{
				replacedArgsWithNullableType += ", ";
			}

			// A key with no arguments takes all value arguments: key "Foo", value "Bar<int>" and
			// text "Foo x" yield "<int>" inserted after "Foo", then "Bar<int> x".
			if (arrTestKeyTypeArgs == null)
			{
				for (int n = 0; n < arrKeyTypeArgs.Length; n++)
				{
					if (n > 0)
					{
						replacedArgsWithNullableType += ", ";
					}
					replacedArgsWithNullableType += arrKeyTypeArgs[n];
				}
			}
			else
			{
				for (int n = arrTestKeyTypeArgs.Length; n < arrKeyTypeArgs.Length; n++)
				{
					if (n > arrTestKeyTypeArgs.Length)
					{
						replacedArgsWithNullableType += ", ";
					}
					replacedArgsWithNullableType += arrKeyTypeArgs[n];
				}
			}
		}
	}

	return true;
	}

	/// <summary>
	/// Returns the bracketed argument text that follows strCharName at startIndex, brackets
	/// included, or "" with closeIndex -1 when none follows.
	/// </summary>
	private static string GetExistingReplacementTypeArgs(string strCheck, string strCharName, int startIndex, string strNewReplace, out int closeIndex)
	{
	if (CodeStringHelper.CharFromCodePartStringIndex(strCheck, startIndex + strCharName.Length) == '<')
	{
		int openIndex;
		openIndex = StringHelper.IndexOf(strCheck, '<', startIndex + strCharName.Length);
		// When the bracket is not right after the name, the character just before it is removed
		// from the local copy and the bracket index moved back one; closeIndex is measured in that
		// adjusted copy.
		if (openIndex != startIndex + strCharName.Length)
		{
			strCheck = strCheck.Remove(openIndex - 1, 1);
			openIndex--;
		}
		closeIndex = BracketHelper.GetEndOfTypeArgs(strCheck, openIndex);
				return strCheck.Substring(openIndex, 1 + closeIndex - openIndex);
	}
	else if (StringHelper.StringStartsWith(strCheck.Substring(startIndex + strCharName.Length).TrimStart(), "(Of "))
	{
		int openBracketIndex = StringHelper.IndexOfString(strCheck, "(Of ", startIndex + strCharName.Length);
		if (openBracketIndex != startIndex + strCharName.Length)
		{
			strCheck = strCheck.Remove(openBracketIndex - 1, 1);
			openBracketIndex--;
		}
		closeIndex = BracketHelper.IndexOfMatchingBracket(strCheck, openBracketIndex, Bracket.Round);
		return strCheck.Substring(openBracketIndex, 1 + closeIndex - openBracketIndex);
	}
	else
	{
		closeIndex = -1;
		return "";
	}
	}

	/// <summary>
	/// Collects user type translations for every table key whose value matches inputFile with the
	/// given arguments; with no such key it asks for inputFile itself. Results are appended to
	/// userCharList, and null results are skipped.
	/// </summary>
	internal static void GetTranslationsForTypeOrChildType(string inputFile, string csCharFullName, List<UserType> userCharList)
	{
		List<string> toMatchList = TypeConversions.GetCharTypeKeys(inputFile, csCharFullName);
		List<UserType> currentUserCharList;
		if (toMatchList.Count > 0)
		{
			foreach (string toMatch in toMatchList)
			{
				currentUserCharList = UserTypeProcessing.GetUserTypeTranslationValues(toMatch, csCharFullName);
				if (currentUserCharList != null)
				{
					userCharList.AddRange(currentUserCharList);
				}
			}
		}
		else
		{
			currentUserCharList = UserTypeProcessing.GetUserTypeTranslationValues(inputFile, csCharFullName);
			if (currentUserCharList != null)
			{
				userCharList.AddRange(currentUserCharList);
			}
		}
	}

	/// <summary>
	/// Same collection as the overload above, run per location, with the full name and sub name
	/// taken from each location by SubCSProcessing.
	/// </summary>
	internal static void GetTranslationsForTypeOrChildType(List<string> fileLocationList, List<UserType> userCharList)
	{
		string csCharFullName;
		string subFullName;
		List<string> toMatchList;
		List<UserType> currentUserCharList;
		foreach (string fileLocation in fileLocationList)
		{
			SubCSProcessing.GetFullNameAndSubFullName(fileLocation, out csCharFullName, out subFullName);
			toMatchList = TypeConversions.GetCharTypeKeys(csCharFullName, subFullName);
			if (toMatchList.Count > 0)
			{
				foreach (string toMatch in toMatchList)
				{
					currentUserCharList = UserTypeProcessing.GetUserTypeTranslationValues(toMatch, subFullName);
					if (currentUserCharList != null)
					{
						userCharList.AddRange(currentUserCharList);
					}
				}
			}
			else
			{
				currentUserCharList = UserTypeProcessing.GetUserTypeTranslationValues(csCharFullName, subFullName);
				if (currentUserCharList != null)
				{
					userCharList.AddRange(currentUserCharList);
				}
			}
		}
	}

	/// <summary>
	/// Renames strCharName in strLine to the first translation that is neither ignored nor excluded
	/// and has the same original name and type parameter count. strCharName is updated too, so the
	/// caller sees the new name; with no match or a null list both stay unchanged.
	/// </summary>
	internal static void ReplaceWithUserTypeName(ref string strLine, ref string strCharName, int typeParameterCount, List<UserType> userCharList)
	{
		if (userCharList != null)
		{
			foreach (UserType userChar in userCharList)
			{
				if (!userChar.IsIgnored && !userChar.IsExcluded && userChar.OriginalName == strCharName && userChar.TypeParameterCount == typeParameterCount)
				{
					CodeStringHelper.ReplaceWholeWord(ref strLine, strCharName, userChar.NewName, false, false, true);
					strCharName = userChar.NewName;
					break;
				}
			}
		}
	}
}
