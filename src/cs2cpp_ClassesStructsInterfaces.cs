/*
 * Answers questions about declared names: which cached class is current, what a class inherits or
 * implements, whether an expression names a local, field, method, property or event, and what type
 * it yields. Class entries sit in a static cache keyed by the string Class.GetSimpleClassName
 * returns, with one list per key. Member lookups split an expression into qualifier and member
 * name, search locals, the current and containing class tables or the by-name tables, and memoize
 * results keyed by raw expression text. The Clear methods must therefore run when globals such as
 * gCurrentClassName change. Inheritance helpers walk GetClassHierarchy and copy base members into
 * the current class tables.
 */
using System;
using System.Collections.Generic;
using ClassEntry = ClassCacheEntry;
using BaseTypeReference = BaseTypeEntry;
using MemberVariableEntry = VariableDeclarationRecord;
using MemberMethodEntry = MethodDeclarationRecord;
using NestedTypeEntry = DeclaredEvent;
using TypeInfo = VariableTypeInfo;
using StringHelper = OrdinalStringExtensions;
using MemberKind = MemberCategory;
using KnownType = PrimitiveTypeCode;
using ClassType = TypeKind;
using NameConversionKind = RenameReason;

internal static partial class cs2cpp_ClassesStructsInterfaces
{
	/// <summary>
	/// Empties the class cache. Until StoreCachedClassEntry refills it, CurrentClassType and every
	/// CachedClassEntry lookup return null.
	/// </summary>
	internal static void ClearClassEntryCache()
	{
		mClassEntryCache.Clear();
	}

	/// <summary>
	/// Forgets memoized FindClassVariable and FindClassMethod results, including recorded misses.
	/// The key is only the name text while the search depends on gCurrentClassName, so these caches
	/// must be cleared when the current class changes.
	/// </summary>
	internal static void ClearMemberEntryCaches()
	{
		mMemberVariableEntryCache.Clear();
		mMemberMethodEntryCache.Clear();
	}

	/// <summary>
	/// Forgets FindVariable and GetMemberTypeInfo results; like the member caches they are keyed by
	/// expression text alone, so an entry left over from another class or scope would answer for
	/// the wrong one.
	/// </summary>
	internal static void ClearMemberSearchCaches()
	{
		mVariableSearchCache.Clear();
		mMemberTypeInfoCache.Clear();
	}

	/// <summary>
	/// Returns true as soon as any of the five VB block keywords is found in the statement; the
	/// callers treat true as the signal to leave the statement untouched.
	/// </summary>
	private static bool StatementIsNotSpecialCaseForNamespaceOrClassOrEnum(string sStatement)
	{
		int iNamespace, iClass, iStructure, iEnum, iInterface;
		// The token flag follows App.SourceLanguage for every caller, whichever language the
		// caller itself tested.
		bool bVBToken = (App.SourceLanguage == Language.VBCode);

		iNamespace = StringHelperFunctions_NamespaceVersion.IndexOfCaseSensitive(sStatement, "Namespace", 0, false, bVBToken, false);
		if (iNamespace > -1)
			return true;

		iClass = StringHelperFunctions_NamespaceVersion.IndexOfCaseSensitive(sStatement, "Class", 0, false, bVBToken, false);
		if (iClass > -1)
			return true;

		iStructure = StringHelperFunctions_NamespaceVersion.IndexOfCaseSensitive(sStatement, "Structure", 0, false, bVBToken, false);
		if (iStructure > -1)
			return true;

		iEnum = StringHelperFunctions_NamespaceVersion.IndexOfCaseSensitive(sStatement, "Enum", 0, false, bVBToken, false);
		if (iEnum > -1)
			return true;

		iInterface = StringHelperFunctions_NamespaceVersion.IndexOfCaseSensitive(sStatement, "Interface", 0, false, bVBToken, false);
		if (iInterface > -1)
			return true;

		return false;
	}

	/// <summary>
	/// Rewrites namespace references with oNamespaceNames, whose keys are namespace names and whose
	/// values are their replacements. An empty map leaves the statement unchanged.
	/// </summary>
	internal static void QualifyWithQualfierOfNamespaceWherePartialClassIsDefined(ref string sStatement, Dictionary<string, string> oNamespaceNames)
	{
		if (oNamespaceNames.Count == 0)
			return;

		// For a VB target, a statement containing a namespace, class, structure, enum or interface
		// keyword is left alone; any other VB statement falls through to the whole-statement
		// rewrite at the end.
		if (App.TargetLanguage == Language.VBCode)
		{
			if (StatementIsNotSpecialCaseForNamespaceOrClassOrEnum(sStatement) == true)
				return;
		}
		else
		{
			// Namespace statements (checked only for a C# target) and enum statements are returned
			// without any rewrite.
			if ((App.TargetLanguage == Language.CSharpCode) && (StringHelperFunctions_NamespaceVersion.IndexOfCaseSensitive(sStatement, "namespace", 0, false, true, false) > -1))
				return;

			if (StringHelperFunctions_NamespaceVersion.IndexOfCaseSensitive(sStatement, "enum", 0, false, true, false) > -1)
				return;

			string sClassKeyword = "";
			// The declaring keyword is searched as class, then interface, then struct (struct only
			// for a C# target); the first hit decides which keyword length is used below.
			int iClassKeyword = StringHelperFunctions_NamespaceVersion.IndexOfCaseSensitive(sStatement, "class", 0, false, true, false);
			if (iClassKeyword > -1)
				sClassKeyword = "class";
			else
			{
				iClassKeyword = StringHelperFunctions_NamespaceVersion.IndexOfCaseSensitive(sStatement, "interface", 0, false, true, false);
				if (iClassKeyword > -1)
					sClassKeyword = "interface";
				else if (App.TargetLanguage == Language.CSharpCode)
				{
					iClassKeyword = StringHelperFunctions_NamespaceVersion.IndexOfCaseSensitive(sStatement, "struct", 0, false, true, false);
					if (iClassKeyword > -1)
						sClassKeyword = "struct";
				}
			}

			if (iClassKeyword > -1)
			{
				// The type name is taken as the first token after the keyword, and only the text
				// after that name is rewritten, so the declared name itself is never replaced.
				int iAfterKeyword = iClassKeyword + sClassKeyword.Length;
				if (iAfterKeyword < sStatement.Length)
				{
					string sTypeName = TokenHelper.GetFirstToken(sStatement.Substring(iAfterKeyword));

					if (sTypeName.Length > 0)
					{
						// Searching from the keyword's end keeps an earlier occurrence of the same
						// text, such as inside a modifier, from being picked.
						int iPosOfClassName = StringHelper.IndexOfOrdinal(sStatement, sTypeName, iAfterKeyword);
						int iPosAfterClassName = iPosOfClassName + sTypeName.Length;
						// When the name ends the statement there is no tail to rewrite, and the
						// method still returns below with the statement unchanged.
						if (iPosAfterClassName < sStatement.Length)
						{
							string sTempStr1 = sStatement.Substring(0, iPosAfterClassName);
							string sTempStr2 = sStatement.Substring(iPosAfterClassName);

							// For each key, the first call passes key:: to become key. and the
							// second passes the bare key to become the mapped value. With Lib
							// mapped to App.Lib, a tail of : Lib::Base goes to : Lib.Base and then
							// : App.Lib.Base.
							foreach (string sNameSpaceName in oNamespaceNames.Keys)
							{
								StringHelperFunctions_NamespaceVersion.ReplaceWholeWordsOnlyCaseSensitive(ref sTempStr2, sNameSpaceName + "::", sNameSpaceName + ".", true, false, true);
								StringHelperFunctions_NamespaceVersion.ReplaceWholeWordsOnlyCaseSensitive(ref sTempStr2, sNameSpaceName, oNamespaceNames[sNameSpaceName], true, false, true);
							}

							sStatement = sTempStr1 + sTempStr2;
						}
					}
				}

				// A type declaration returns here whether or not its tail changed, so it never
				// reaches the whole-statement loop.
				return;
			}
		}

		// Any other statement gets the same two replacements per key, applied across the whole
		// text.
		foreach (string sNameSpaceName in oNamespaceNames.Keys)
		{
			StringHelperFunctions_NamespaceVersion.ReplaceWholeWordsOnlyCaseSensitive(ref sStatement, sNameSpaceName + "::", sNameSpaceName + ".", true, false, true);
			StringHelperFunctions_NamespaceVersion.ReplaceWholeWordsOnlyCaseSensitive(ref sStatement, sNameSpaceName, oNamespaceNames[sNameSpaceName], true, false, true);
		}
	}

	/// <summary>
	/// Performs the reverse mapping of QualifyWithQualfierOfNamespaceWherePartialClassIsDefined:
	/// each mapped value, in dotted form and with dots turned into ::, is replaced by its key.
	/// Language checks here use App.SourceLanguage rather than the target.
	/// </summary>
	internal static void QualifyWithNamespaceNameReplacement(ref string sStatement, Dictionary<string, string> oNamespaceNames)
	{
		if (oNamespaceNames.Count == 0)
			return;

		// For VB source, statements with any namespace, class, structure, enum or interface
		// keyword are left unchanged.
		if (App.SourceLanguage == Language.VBCode)
		{
			if (StatementIsNotSpecialCaseForNamespaceOrClassOrEnum(sStatement) == true)
				return;
		}
		else
		{
			if ((App.SourceLanguage == Language.CSharpCode) && (StringHelperFunctions_NamespaceVersion.IndexOfCaseSensitive(sStatement, "namespace", 0, false, true, false) > -1))
				return;

			if (StringHelperFunctions_NamespaceVersion.IndexOfCaseSensitive(sStatement, "enum", 0, false, true, false) > -1)
				return;

			string sClassKeyword = "";
			int iClassKeyword = StringHelperFunctions_NamespaceVersion.IndexOfCaseSensitive(sStatement, "class", 0, false, true, false);
			if (iClassKeyword > -1)
				sClassKeyword = "class";
			else
			{
				iClassKeyword = StringHelperFunctions_NamespaceVersion.IndexOfCaseSensitive(sStatement, "interface", 0, false, true, false);
				if (iClassKeyword > -1)
					sClassKeyword = "interface";
				else if (App.SourceLanguage == Language.CSharpCode)
				{
					iClassKeyword = StringHelperFunctions_NamespaceVersion.IndexOfCaseSensitive(sStatement, "struct", 0, false, true, false);
					if (iClassKeyword > -1)
						sClassKeyword = "struct";
				}
			}

			// As in the forward mapping, a class, interface or struct declaration is rewritten
			// only after its declared name and then returns.
			if (iClassKeyword > -1)
			{
				int iAfterKeyword = iClassKeyword + sClassKeyword.Length;
				if (iAfterKeyword < sStatement.Length)
				{
					string sTypeName = TokenHelper.GetFirstToken(sStatement.Substring(iAfterKeyword));

					if (sTypeName.Length > 0)
					{
						int iPosOfClassName = StringHelper.IndexOfOrdinal(sStatement, sTypeName, iAfterKeyword);
						int iPosAfterClassName = iPosOfClassName + sTypeName.Length;
						if (iPosAfterClassName < sStatement.Length)
						{
							string sTempStr1 = sStatement.Substring(0, iPosAfterClassName);
							string sTempStr2 = sStatement.Substring(iPosAfterClassName);

							foreach (string sNameSpaceName in oNamespaceNames.Keys)
							{
								// With Lib mapped to App.Lib, both App.Lib and App::Lib in the
								// tail are passed to be replaced by Lib.
								StringHelperFunctions_NamespaceVersion.ReplaceWholeWordsOnlyCaseSensitive(ref sTempStr2, oNamespaceNames[sNameSpaceName], sNameSpaceName, true, false, true);
								StringHelperFunctions_NamespaceVersion.ReplaceWholeWordsOnlyCaseSensitive(ref sTempStr2, oNamespaceNames[sNameSpaceName].Replace(".", "::"), sNameSpaceName, true, false, true);
							}

							sStatement = sTempStr1 + sTempStr2;
						}
					}
				}

				return;
			}
		}

		// Statements that are not type declarations are reverse-mapped across their whole text.
		foreach (string sNameSpaceName in oNamespaceNames.Keys)
		{
			StringHelperFunctions_NamespaceVersion.ReplaceWholeWordsOnlyCaseSensitive(ref sStatement, oNamespaceNames[sNameSpaceName], sNameSpaceName, true, false, true);
			StringHelperFunctions_NamespaceVersion.ReplaceWholeWordsOnlyCaseSensitive(ref sStatement, oNamespaceNames[sNameSpaceName].Replace(".", "::"), sNameSpaceName, true, false, true);
		}
	}

	/// <summary>
	/// Finds the cache entry for the class being processed. An entry matches only when its fully
	/// qualified name equals gCurrentClassName and its type parameter count equals
	/// gDeclaredTypeParameterCount; the first such entry wins. Null on an empty cache, an empty
	/// current name or no match.
	/// </summary>
	internal static ClassEntry CurrentClassType
	{
		get
		{
			if (mClassEntryCache.Count == 0)
				return null;

			string sCurrentClassType = cs2cpp_expression_globals.gCurrentClassName;
			if (sCurrentClassType.Length == 0)
				return null;

			List<ClassEntry> matchingTypes;
			int declaredTypeParamCount;
			ClassEntry foundType = null;

			// The cache is keyed by simple name, so the list holds every cached type that shares
			// it; the loop then demands an exact full name.
			if (mClassEntryCache.TryGetValue(Class.GetSimpleClassName(sCurrentClassType), out matchingTypes))
			{
				declaredTypeParamCount = cs2cpp_expression_globals.gDeclaredTypeParameterCount;
				foreach (ClassEntry entry in matchingTypes)
				{
					if ((entry.TypeParameterCount == declaredTypeParamCount) && (entry.ClassNameFullyQualified == sCurrentClassType))
					{
						foundType = entry;
						break;
					}
				}
			}

			return foundType;
		}
	}

	/// <summary>
	/// Appends to the list under sStoredKey or starts a new one. Lookups derive their key with
	/// Class.GetSimpleClassName, so an entry stored under any other form is never found. No
	/// duplicate check is made, so storing the same entry twice lists it twice.
	/// </summary>
	internal static void StoreCachedClassEntry(string sStoredKey, ClassEntry OurEntry)
	{
		List<ClassEntry> oTypeList;
		if (mClassEntryCache.TryGetValue(sStoredKey, out oTypeList))
		{
			oTypeList.Add(OurEntry);
		}
		else
		{
			mClassEntryCache.Add(sStoredKey, new List<ClassEntry> { OurEntry });
		}
	}

	/// <summary>
	/// Overload for callers that do not need the resolved name.
	/// </summary>
	internal static ClassEntry CachedClassEntry(string FullyQualifiedClassName, int iTypeParams)
	{
		string sNotUsed;

		return CachedClassEntry(FullyQualifiedClassName, iTypeParams, out sNotUsed);
	}

	/// <summary>
	/// Finds the candidate list by simple name, then lets
	/// StructureDeclarationSearcher.NarrowBasedOnTypeParams choose among its entries using the
	/// given name and type parameter count. The out value is the chosen entry's
	/// ClassNameFullyQualified, or empty when nothing is chosen.
	/// </summary>
	internal static ClassEntry CachedClassEntry(string FullyQualifiedClassName, int iTypeParams, out string sSimpleTypeName)
	{
		if (mClassEntryCache.Count == 0)
		{
			sSimpleTypeName = "";
			return null;
		}

		string sSimpleClassName = Class.GetSimpleClassName(FullyQualifiedClassName);

		List<ClassEntry> oTypes;

		if (mClassEntryCache.TryGetValue(sSimpleClassName, out oTypes))
		{
			ClassEntry oClassFound = StructureDeclarationSearcher.NarrowBasedOnTypeParams<ClassEntry>(FullyQualifiedClassName, iTypeParams, oTypes);
			if (oClassFound != null)
			{
				sSimpleTypeName = oClassFound.ClassNameFullyQualified;
				return oClassFound;
			}
		}

		sSimpleTypeName = "";
		return null;
	}

	/// <summary>
	/// Passes -1 so any type parameter count is accepted.
	/// </summary>
	internal static ClassEntry CachedClassEntryExactMatch(string sClassName)
	{
		return CachedClassEntryExactMatch(sClassName, -1);
	}

	/// <summary>
	/// Unlike CachedClassEntry, requires ClassNameFullyQualified to equal sClassName exactly. An
	/// iTypeParams of -1 skips the count test, and the first entry in list order that passes is
	/// returned.
	/// </summary>
	internal static ClassEntry CachedClassEntryExactMatch(string sClassName, int iTypeParams)
	{
		if (mClassEntryCache.Count == 0)
			return null;

		string sSimpleClassName = Class.GetSimpleClassName(sClassName);

		List<ClassEntry> oTypes;

		if (mClassEntryCache.TryGetValue(sSimpleClassName, out oTypes))
		{
			foreach (ClassEntry entry in oTypes)
			{
				if ((iTypeParams == -1) || (entry.TypeParameterCount == iTypeParams))
				{
					if (entry.ClassNameFullyQualified == sClassName)
						return entry;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Each ClassEntryExists overload is a null test on CachedClassEntry; the overloads without
	/// iTypeParams pass -1.
	/// </summary>
	internal static bool ClassEntryExists(string sClassName)
	{
		ClassEntry oEntry = CachedClassEntry(sClassName, -1);
		return oEntry != null;
	}

	internal static bool ClassEntryExists(string sClassName, out ClassEntry oEntry)
	{
		oEntry = CachedClassEntry(sClassName, -1);
		return oEntry != null;
	}

	internal static bool ClassEntryExists(string sClassName, int iTypeParams)
	{
		ClassEntry oEntry = CachedClassEntry(sClassName, iTypeParams);
		return oEntry != null;
	}

	internal static bool ClassEntryExists(string sClassName, int iTypeParams, out ClassEntry oEntry)
	{
		oEntry = CachedClassEntry(sClassName, iTypeParams);
		return oEntry != null;
	}

	/// <summary>
	/// Returns the cached entry's Interfaces value, or null when no entry is found; the value
	/// itself can also be null.
	/// </summary>
	internal static List<BaseTypeReference> GetInterfaces(string sClassName, int iTypeParams)
	{
		ClassEntry oEntry = CachedClassEntry(sClassName, iTypeParams);
		if (oEntry != null)
			return oEntry.Interfaces;

		return null;
	}

	/// <summary>
	/// Searches the interface lists of the class and its bases recursively. Equal class and
	/// interface names return false up front, so a type is not reported as implementing itself.
	/// Each listed interface is first tested with IsSameOrDerivedType against sInterfaceName, then
	/// searched for its own interfaces and base.
	/// </summary>
	internal static bool ImplementsInterface(string sClassName, int iTypeParams, string sInterfaceName)
	{
		if (sClassName == sInterfaceName)
			return false;

		ClassEntry oEntry = CachedClassEntry(sClassName, iTypeParams);
		if (oEntry != null)
		{
			if (oEntry.Interfaces != null)
			{
				foreach (BaseTypeReference oInterface in oEntry.Interfaces)
				{
					if (StructureDeclarationSearcher.IsSameOrDerivedType(sInterfaceName, oInterface.FullyQualifiedName))
						return true;

					// Recursion is skipped for an interface that carries the class's own name,
					// which would restart the same search.
					if ((oInterface.PossiblyQualifiedName != sClassName) && ImplementsInterface(oInterface.PossiblyQualifiedName, oInterface.TypeParameterCount, sInterfaceName))
						return true;
				}
			}

			// The base class is searched after the interface list, so interfaces reached only
			// through a base are found too.
			if ((oEntry.BaseClass != null) && ImplementsInterface(oEntry.BaseClass.PossiblyQualifiedName, oEntry.BaseClass.TypeParameterCount, sInterfaceName))
				return true;
		}

		return false;
	}

	/// <summary>
	/// Adds each listed interface to the caller's set before recursing into it, then recurses into
	/// the base class. A class missing from the cache ends that branch of the walk.
	/// </summary>
	internal static void CollectInterfaces(string sClassName, int iTypeParams, HashSet<BaseTypeReference> oInterfacesFound)
	{
		ClassEntry oEntry = CachedClassEntry(sClassName, iTypeParams);
		if (oEntry == null)
			return;

		if (oEntry.Interfaces != null)
		{
			foreach (BaseTypeReference oInterface in oEntry.Interfaces)
			{
				oInterfacesFound.Add(oInterface);
				if (oInterface.PossiblyQualifiedName != sClassName)
					CollectInterfaces(oInterface.PossiblyQualifiedName, oInterface.TypeParameterCount, oInterfacesFound);
			}
		}

		if (oEntry.BaseClass != null)
			CollectInterfaces(oEntry.BaseClass.PossiblyQualifiedName, oEntry.BaseClass.TypeParameterCount, oInterfacesFound);
	}

	/// <summary>
	/// True when some class up the chain has a base that IsSameOrDerivedType relates to
	/// sBaseClassName in either argument order. Struct flags must match at each level: the entry's
	/// IsStruct must equal bIsStruct and its base's IsStruct must equal bBaseIsStruct, or the
	/// search ends with false.
	/// </summary>
	internal static bool InheritsFromClass(string sClassName, int iTypeParams, bool bIsStruct, string sBaseClassName, bool bBaseIsStruct)
	{
		if (sClassName == sBaseClassName)
			return false;

		ClassEntry oEntry = CachedClassEntry(sClassName, iTypeParams);
		if ((oEntry != null) && (oEntry.BaseClass != null) && (oEntry.IsStruct == bIsStruct) && (oEntry.BaseClass.IsStruct == bBaseIsStruct))
		{
			if (StructureDeclarationSearcher.IsSameOrDerivedType(sBaseClassName, oEntry.BaseClass.FullyQualifiedName) || StructureDeclarationSearcher.IsSameOrDerivedType(oEntry.BaseClass.FullyQualifiedName, sBaseClassName))
				return true;

			// Recurses with the base's own struct flag as the new bIsStruct, so the next level
			// compares the base entry with how it was referenced.
			if (oEntry.BaseClass.PossiblyQualifiedName != sClassName)
				return InheritsFromClass(oEntry.BaseClass.PossiblyQualifiedName, oEntry.BaseClass.TypeParameterCount, oEntry.BaseClass.IsStruct, sBaseClassName, bBaseIsStruct);
		}

		return false;
	}

	/// <summary>
	/// Null both when the class is not cached and when its entry has no base.
	/// </summary>
	internal static BaseTypeReference GetBaseClass(string sClassName, int iTypeParams)
	{
		ClassEntry oEntry = CachedClassEntry(sClassName, iTypeParams);
		if (oEntry != null)
			return oEntry.BaseClass;

		return null;
	}

	/// <summary>
	/// System names give an empty result at once. Expressions ending in ')' are calls, so the
	/// variable lookup is skipped and only the method return type is tried; empty means neither
	/// lookup found a type.
	/// </summary>
	internal static string GetMemberTypeName(string sExpression)
	{
		if (IsSystemQualifiedName(sExpression))
			return "";

		if (EndsWithClosingParenthesis(sExpression) == false)
		{
			string sVariableType = CurrentMemberLookup.GetVariableTypeName(sExpression);
			if (sVariableType.Length > 0)
				return sVariableType;
		}

		string sReturnType = CurrentMemberLookup.GetMethodReturnTypeName(sExpression);
		if (sReturnType.Length > 0)
			return sReturnType;

		return "";
	}

	/// <summary>
	/// True for a name that contains a dot and starts with System. followed by more text, such as
	/// System.IO; System alone and SystemX.Y are false. Positive answers are remembered in
	/// mSystemQualifiedNames; negative ones are recomputed on each call.
	/// </summary>
	private static bool IsSystemQualifiedName(string sName)
	{
		if (mSystemQualifiedNames.Contains(sName))
			return true;

		if ((sName.IndexOf('.') > -1) && (sName.Length > "System.".Length) && StringHelper.StartsWithOrdinal(sName, "System."))
		{
			mSystemQualifiedNames.Add(sName);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Memoized form of the variable-then-method type lookup. A cached null marks a System name;
	/// found types are cached with all three parts, while a lookup that finds nothing is not
	/// recorded and is retried next time.
	/// </summary>
	internal static bool GetMemberTypeInfo(string sExpression, out string sTypeName, out string sTypeArguments, out string sArraySuffix)
	{
		MemberTypeInfo oCached;
		if (mMemberTypeInfoCache.TryGetValue(sExpression, out oCached))
		{
			if (oCached == null)
			{
				sTypeName = "";
				sTypeArguments = "";
				sArraySuffix = "";
				return false;
			}

			sTypeName = oCached.TypeName;
			sTypeArguments = oCached.TypeArguments;
			sArraySuffix = oCached.ArraySuffix;
			return true;
		}

		if (IsSystemQualifiedName(sExpression))
		{
			sTypeName = "";
			sTypeArguments = "";
			sArraySuffix = "";
			mMemberTypeInfoCache.Add(sExpression, null);
			return false;
		}

		// Call expressions skip the variable lookup, as in GetMemberTypeName, so f() is typed by a
		// method named f and never by a variable.
		if ((EndsWithClosingParenthesis(sExpression) == false) && CurrentMemberLookup.GetVariableType(sExpression, out sTypeName, out sTypeArguments, out sArraySuffix))
		{
			mMemberTypeInfoCache.Add(sExpression, new MemberTypeInfo(sTypeName, sTypeArguments, sArraySuffix));
			return true;
		}

		if (CurrentMemberLookup.GetMethodReturnType(sExpression, out sTypeName, out sTypeArguments, out sArraySuffix))
		{
			mMemberTypeInfoCache.Add(sExpression, new MemberTypeInfo(sTypeName, sTypeArguments, sArraySuffix));
			return true;
		}

		sTypeName = "";
		sTypeArguments = "";
		sArraySuffix = "";
		return false;
	}

	/// <summary>
	/// Same search order as GetMemberTypeInfo but asks for converted type names and caches nothing.
	/// </summary>
	internal static bool GetConvertedMemberTypeInfo(string sExpression, out string sTypeName, out string sTypeArguments, out string sArraySuffix)
	{
		if (IsSystemQualifiedName(sExpression))
		{
			sTypeName = "";
			sTypeArguments = "";
			sArraySuffix = "";
			return false;
		}

		if ((EndsWithClosingParenthesis(sExpression) == false) && CurrentMemberLookup.GetConvertedVariableType(sExpression, out sTypeName, out sTypeArguments, out sArraySuffix))
			return true;

		if (CurrentMemberLookup.GetConvertedMethodReturnType(sExpression, out sTypeName, out sTypeArguments, out sArraySuffix))
			return true;

		sTypeName = "";
		sTypeArguments = "";
		sArraySuffix = "";
		return false;
	}

	/// <summary>
	/// An empty expression gives false.
	/// </summary>
	private static bool EndsWithClosingParenthesis(string sExpression)
	{
		if ((sExpression.Length > 0) && (sExpression[sExpression.Length - 1] == ')'))
			return true;

		return false;
	}

	/// <summary>
	/// Linear search by exact name where the first match wins; names that fail IsIdentifierChain,
	/// and any search in an empty list, give null.
	/// </summary>
	private static MemberVariableEntry FindLocalVariable(string sName, List<MemberVariableEntry> oLocalVariables)
	{
		if ((oLocalVariables.Count > 0) && TokenHelper.IsIdentifierChain(sName))
		{
			for (int i = 0; i < oLocalVariables.Count; i++)
			{
				if (oLocalVariables[i].Name == sName)
					return oLocalVariables[i];
			}
		}

		return null;
	}

	internal static bool IsLocalVariable(string sName, List<MemberVariableEntry> oLocalVariables)
	{
		MemberVariableEntry oVariable = FindLocalVariable(sName, oLocalVariables);
		if (oVariable != null)
			return true;

		return false;
	}

	/// <summary>
	/// Strips one leading this. or base., using the keyword text from Keywords, so a member
	/// reference can be compared with declared names; anything else comes back unchanged.
	/// </summary>
	private static string RemoveThisOrBaseQualifier(string sName)
	{
		if (StringHelper.StartsWithOrdinal(sName, Keywords.ThisKeyword + "."))
			return sName.Substring(Keywords.ThisKeyword.Length + 1);
		if (StringHelper.StartsWithOrdinal(sName, Keywords.BaseKeyword + "."))
			return sName.Substring(Keywords.BaseKeyword.Length + 1);

		return sName;
	}

	/// <summary>
	/// Searches only the current class's list in oVariablesByClass. The cache key is the name as
	/// given, prefix included, while the comparison uses the stripped name. Hits and misses are
	/// both cached unless gbCachingDisabled is set; with it set the cache is neither read nor
	/// written.
	/// </summary>
	internal static MemberVariableEntry FindClassVariable(string sName, Dictionary<string, List<MemberVariableEntry>> oVariablesByClass)
	{
		MemberVariableEntry oCached;
		if ((cs2cpp_expression_globals.gbCachingDisabled == false) && mMemberVariableEntryCache.TryGetValue(sName, out oCached))
			return oCached;

		if ((oVariablesByClass.Count > 0) && TokenHelper.IsIdentifierChain(sName))
		{
			string sCurrentClassName = cs2cpp_expression_globals.gCurrentClassName;
			List<MemberVariableEntry> oVariables;
			if (oVariablesByClass.TryGetValue(sCurrentClassName, out oVariables))
			{
				string sMemberName = RemoveThisOrBaseQualifier(sName);
				for (int i = 0; i < oVariables.Count; i++)
				{
					if (oVariables[i].Name == sMemberName)
					{
						if (cs2cpp_expression_globals.gbCachingDisabled == false)
							mMemberVariableEntryCache.Add(sName, oVariables[i]);

						return oVariables[i];
					}
				}
			}
		}

		// A miss is stored as null, so a later lookup of the same text returns null without
		// searching.
		if (cs2cpp_expression_globals.gbCachingDisabled == false)
			mMemberVariableEntryCache.Add(sName, null);

		return null;
	}

	/// <summary>
	/// bIsStatic is false whenever the variable is not found.
	/// </summary>
	internal static bool IsClassVariable(string sName, out bool bIsStatic, Dictionary<string, List<MemberVariableEntry>> oVariablesByClass)
	{
		MemberVariableEntry oVariable = FindClassVariable(sName, oVariablesByClass);
		if (oVariable != null)
		{
			bIsStatic = oVariable.IsStatic;
			return true;
		}

		bIsStatic = false;
		return false;
	}

	internal static bool IsClassVariable(string sName, Dictionary<string, List<MemberVariableEntry>> oVariablesByClass)
	{
		MemberVariableEntry oVariable = FindClassVariable(sName, oVariablesByClass);
		if (oVariable != null)
			return true;

		return false;
	}

	internal static bool IsClassVariable(string sName, Dictionary<string, List<MemberVariableEntry>> oVariablesByClass, out MemberVariableEntry oVariable)
	{
		oVariable = FindClassVariable(sName, oVariablesByClass);
		if (oVariable != null)
			return true;

		return false;
	}

	/// <summary>
	/// Same search as FindClassVariable over methods, with its own cache. Constructors are skipped,
	/// so a name equal to the class name does not resolve to its constructor.
	/// </summary>
	private static MemberMethodEntry FindClassMethod(string sName, Dictionary<string, List<MemberMethodEntry>> oMethodsByClass)
	{
		MemberMethodEntry oCached;
		if ((cs2cpp_expression_globals.gbCachingDisabled == false) && mMemberMethodEntryCache.TryGetValue(sName, out oCached))
			return oCached;

		if ((oMethodsByClass.Count > 0) && TokenHelper.IsIdentifierChain(sName))
		{
			string sCurrentClassName = cs2cpp_expression_globals.gCurrentClassName;
			List<MemberMethodEntry> oMethods;
			if (oMethodsByClass.TryGetValue(sCurrentClassName, out oMethods))
			{
				string sMemberName = RemoveThisOrBaseQualifier(sName);
				for (int i = 0; i < oMethods.Count; i++)
				{
					if ((oMethods[i].IsConstructor == false) && (oMethods[i].Name == sMemberName))
					{
						if (cs2cpp_expression_globals.gbCachingDisabled == false)
							mMemberMethodEntryCache.Add(sName, oMethods[i]);

						return oMethods[i];
					}
				}
			}
		}

		if (cs2cpp_expression_globals.gbCachingDisabled == false)
			mMemberMethodEntryCache.Add(sName, null);

		return null;
	}

	internal static bool IsClassMethod(string sName, Dictionary<string, List<MemberMethodEntry>> oMethodsByClass)
	{
		MemberMethodEntry oMethod = FindClassMethod(sName, oMethodsByClass);
		if (oMethod != null)
			return true;

		return false;
	}

	/// <summary>
	/// A found method with no ReturnType counts as a subroutine; an unknown name gives false.
	/// </summary>
	internal static bool IsClassSubroutine(string sName, Dictionary<string, List<MemberMethodEntry>> oMethodsByClass)
	{
		MemberMethodEntry oMethod = FindClassMethod(sName, oMethodsByClass);
		return (oMethod != null) && (oMethod.ReturnType == null);
	}

	/// <summary>
	/// Returns the entry's HasConvertedName and passes out its NameConversion; an unknown name
	/// gives false with NotApplicable.
	/// </summary>
	internal static bool GetClassMethodNameConversion(string sName, Dictionary<string, List<MemberMethodEntry>> oMethodsByClass, out NameConversionKind eConversion)
	{
		MemberMethodEntry oMethod = FindClassMethod(sName, oMethodsByClass);
		if (oMethod != null)
		{
			eConversion = oMethod.NameConversion;
			return oMethod.HasConvertedName;
		}

		eConversion = NameConversionKind.NotApplicable;
		return false;
	}

	internal static bool GetClassVariableNameConversion(string sName, Dictionary<string, List<MemberVariableEntry>> oVariablesByClass, out NameConversionKind eConversion)
	{
		MemberVariableEntry oVariable = FindClassVariable(sName, oVariablesByClass);
		if (oVariable != null)
		{
			eConversion = oVariable.NameConversion;
			return oVariable.HasConvertedName;
		}

		eConversion = NameConversionKind.NotApplicable;
		return false;
	}

	/// <summary>
	/// Only a found entry flagged IsProperty counts.
	/// </summary>
	internal static bool IsClassProperty(string sName, Dictionary<string, List<MemberMethodEntry>> oMethodsByClass)
	{
		MemberMethodEntry oMethod = FindClassMethod(sName, oMethodsByClass);
		return (oMethod != null) && oMethod.IsProperty;
	}

	/// <summary>
	/// An expression that carries arguments or an index is not a plain variable reference, so this
	/// returns false even when FindVariable found the variable behind it, as with an indexed array
	/// element.
	/// </summary>
	internal static bool IsVariable(string sExpression, List<MemberVariableEntry> oLocalVariables, Dictionary<string, List<MemberVariableEntry>> oVariablesByClass, Dictionary<string, List<MemberVariableEntry>> oVariablesByName)
	{
		bool bWithArguments, bWithIndex;
		MemberVariableEntry oVariable = FindVariable(sExpression, oLocalVariables, oVariablesByClass, oVariablesByName, out bWithArguments, out bWithIndex);
		if (bWithArguments || bWithIndex)
			return false;

		if (oVariable != null)
			return true;

		return false;
	}

	/// <summary>
	/// All out values start empty or false and are filled only when a plain variable is found;
	/// bIsStaticOrConstant is true when either flag is set.
	/// </summary>
	internal static bool IsVariable(string sExpression, List<MemberVariableEntry> oLocalVariables, Dictionary<string, List<MemberVariableEntry>> oVariablesByClass, Dictionary<string, List<MemberVariableEntry>> oVariablesByName, out string sContainingTypeName, out bool bIsNullable, out bool bIsStaticOrConstant, out string sTypeName, out bool bIsArray)
	{
		sContainingTypeName = "";
		bIsNullable = false;
		bIsStaticOrConstant = false;
		sTypeName = "";
		bIsArray = false;

		bool bWithArguments, bWithIndex;
		MemberVariableEntry oVariable = FindVariable(sExpression, oLocalVariables, oVariablesByClass, oVariablesByName, out bWithArguments, out bWithIndex);
		if (bWithArguments || bWithIndex)
			return false;

		if (oVariable != null)
		{
			sContainingTypeName = oVariable.ContainingTypeName;
			bIsNullable = oVariable.VariableType.IsNullable;
			bIsStaticOrConstant = oVariable.IsStatic || oVariable.IsConstant;
			sTypeName = oVariable.VariableType.TypeName;
			bIsArray = oVariable.VariableType.IsArray;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Indexing does not make this return false. With arguments, the element type is tested when
	/// the variable has one, so an element access on a collection of strings counts as a string;
	/// otherwise the variable's own type is tested.
	/// </summary>
	internal static bool VariableTypeIsString(string sExpression, List<MemberVariableEntry> oLocalVariables, Dictionary<string, List<MemberVariableEntry>> oVariablesByClass, Dictionary<string, List<MemberVariableEntry>> oVariablesByName)
	{
		bool bWithArguments, bWithIndex;
		MemberVariableEntry oVariable = FindVariable(sExpression, oLocalVariables, oVariablesByClass, oVariablesByName, out bWithArguments, out bWithIndex);
		if (oVariable != null)
		{
			if (bWithArguments && (oVariable.VariableType.ElementType != null))
				return oVariable.VariableType.ElementType.IsString;

			return oVariable.VariableType.IsString;
		}

		return false;
	}

	/// <summary>
	/// Matches arguments against parameter counts, then returns false for any call or index form,
	/// so it answers only for bare member names. For a method without ReturnType the nullable flag
	/// and return name stay empty.
	/// </summary>
	internal static bool GetMethodInfo(string sExpression, Dictionary<string, List<MemberMethodEntry>> oMethodsByClass, Dictionary<string, List<MemberMethodEntry>> oMethodsByName, out string sContainingTypeName, out bool bIsNullable, out bool bIsStatic, out string sReturnTypeName)
	{
		sContainingTypeName = "";
		bIsNullable = false;
		bIsStatic = false;
		sReturnTypeName = "";

		bool bWithArguments, bWithIndex;
		MemberMethodEntry oMethod = FindMethod(sExpression, oMethodsByClass, oMethodsByName, true, out bWithArguments, out bWithIndex);
		if (bWithArguments || bWithIndex)
			return false;

		if (oMethod != null)
		{
			sContainingTypeName = oMethod.ContainingTypeName;
			bIsStatic = oMethod.IsStatic;
			if (oMethod.ReturnType != null)
			{
				bIsNullable = oMethod.ReturnType.IsNullable;
				sReturnTypeName = oMethod.ReturnType.TypeName;
			}
			return true;
		}

		return false;
	}

	/// <summary>
	/// Succeeds only for a bare reference whose entry is a property.
	/// </summary>
	internal static bool IsPropertyWithMatchingArguments(string sExpression, Dictionary<string, List<MemberMethodEntry>> oMethodsByClass, Dictionary<string, List<MemberMethodEntry>> oMethodsByName)
	{
		bool bWithArguments, bWithIndex;
		MemberMethodEntry oMethod = FindMethod(sExpression, oMethodsByClass, oMethodsByName, true, out bWithArguments, out bWithIndex);
		if (bWithArguments || bWithIndex)
			return false;

		if ((oMethod != null) && oMethod.IsProperty)
			return true;

		return false;
	}

	/// <summary>
	/// bIsReadOnly stays false unless a bare property reference is found.
	/// </summary>
	internal static bool IsPropertyWithMatchingArguments(string sExpression, Dictionary<string, List<MemberMethodEntry>> oMethodsByClass, Dictionary<string, List<MemberMethodEntry>> oMethodsByName, out bool bIsReadOnly)
	{
		bIsReadOnly = false;

		bool bWithArguments, bWithIndex;
		MemberMethodEntry oMethod = FindMethod(sExpression, oMethodsByClass, oMethodsByName, true, out bWithArguments, out bWithIndex);
		if (bWithArguments || bWithIndex)
			return false;

		if ((oMethod != null) && oMethod.IsProperty)
		{
			bIsReadOnly = oMethod.IsReadOnly;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Succeeds only for a bare reference whose entry is an event.
	/// </summary>
	internal static bool IsEventMember(string sExpression, Dictionary<string, List<MemberMethodEntry>> oMethodsByClass, Dictionary<string, List<MemberMethodEntry>> oMethodsByName)
	{
		bool bWithArguments, bWithIndex;
		MemberMethodEntry oMethod = FindMethod(sExpression, oMethodsByClass, oMethodsByName, true, out bWithArguments, out bWithIndex);
		if (bWithArguments || bWithIndex)
			return false;

		if ((oMethod != null) && oMethod.IsEvent)
			return true;

		return false;
	}

	/// <summary>
	/// Joins name, type arguments and array suffix in that order with no separator; empty when no
	/// method with a return type is found.
	/// </summary>
	internal static string GetFullMethodReturnType(string sExpression, Dictionary<string, List<MemberMethodEntry>> oMethodsByClass, Dictionary<string, List<MemberMethodEntry>> oMethodsByName)
	{
		string sTypeName, sTypeArguments, sArraySuffix;
		if (GetMethodReturnType(sExpression, out sTypeName, out sTypeArguments, out sArraySuffix, oMethodsByClass, oMethodsByName))
			return sTypeName + sTypeArguments + sArraySuffix;

		return "";
	}

	/// <summary>
	/// Tries the variable lookup first and falls back to the method lookup, so a variable shadows a
	/// method of the same name. The type arguments of whichever lookup succeeded feed
	/// GetTypeArgumentAt.
	/// </summary>
	internal static string GetMemberTypeArgument(string sExpression, List<MemberVariableEntry> oLocalVariables, Dictionary<string, List<MemberVariableEntry>> oVariablesByClass, Dictionary<string, List<MemberVariableEntry>> oVariablesByName, Dictionary<string, List<MemberMethodEntry>> oMethodsByClass, Dictionary<string, List<MemberMethodEntry>> oMethodsByName, int iArgumentIndex)
	{
		if (sExpression.Length == 0)
			return "";

		string sTypeName, sTypeArguments, sArraySuffix;
		if (GetVariableType(sExpression, out sTypeName, out sTypeArguments, out sArraySuffix, oLocalVariables, oVariablesByClass, oVariablesByName) || GetMethodReturnType(sExpression, out sTypeName, out sTypeArguments, out sArraySuffix, oMethodsByClass, oMethodsByName))
			return TypeParameterHelper.GetTypeArgumentAt(sTypeArguments, iArgumentIndex);

		return "";
	}

	/// <summary>
	/// Converted-name form of GetMemberTypeArgument; System names give an empty result before any
	/// lookup.
	/// </summary>
	internal static string GetConvertedMemberTypeArgument(string sExpression, List<MemberVariableEntry> oLocalVariables, Dictionary<string, List<MemberVariableEntry>> oVariablesByClass, Dictionary<string, List<MemberVariableEntry>> oVariablesByName, Dictionary<string, List<MemberMethodEntry>> oMethodsByClass, Dictionary<string, List<MemberMethodEntry>> oMethodsByName, int iArgumentIndex)
	{
		if (sExpression.Length == 0)
			return "";

		if (IsSystemQualifiedName(sExpression))
			return "";

		string sTypeName, sTypeArguments, sArraySuffix;
		if (GetConvertedVariableType(sExpression, out sTypeName, out sTypeArguments, out sArraySuffix, oLocalVariables, oVariablesByClass, oVariablesByName) || GetConvertedMethodReturnType(sExpression, out sTypeName, out sTypeArguments, out sArraySuffix, oMethodsByClass, oMethodsByName))
			return TypeParameterHelper.GetTypeArgumentAt(sTypeArguments, iArgumentIndex);

		return "";
	}

	/// <summary>
	/// Returns the whole type-argument text from the variable or, failing that, the method lookup.
	/// </summary>
	internal static string GetMemberTypeArguments(string sExpression, List<MemberVariableEntry> oLocalVariables, Dictionary<string, List<MemberVariableEntry>> oVariablesByClass, Dictionary<string, List<MemberVariableEntry>> oVariablesByName, Dictionary<string, List<MemberMethodEntry>> oMethodsByClass, Dictionary<string, List<MemberMethodEntry>> oMethodsByName)
	{
		if (sExpression.Length == 0)
			return "";

		string sTypeName, sTypeArguments, sArraySuffix;
		if (GetVariableType(sExpression, out sTypeName, out sTypeArguments, out sArraySuffix, oLocalVariables, oVariablesByClass, oVariablesByName) || GetMethodReturnType(sExpression, out sTypeName, out sTypeArguments, out sArraySuffix, oMethodsByClass, oMethodsByName))
			return sTypeArguments;

		return "";
	}

	/// <summary>
	/// Only methods with a ReturnType count; ResolveReturnType then narrows to an element type for
	/// call or index forms, or substitutes generic arguments.
	/// </summary>
	internal static bool GetMethodReturnType(string sExpression, out string sTypeName, out string sTypeArguments, out string sArraySuffix, Dictionary<string, List<MemberMethodEntry>> oMethodsByClass, Dictionary<string, List<MemberMethodEntry>> oMethodsByName)
	{
		sTypeName = "";
		sTypeArguments = "";
		sArraySuffix = "";

		bool bWithArguments, bWithIndex;
		MemberMethodEntry oMethod = FindMethod(sExpression, oMethodsByClass, oMethodsByName, true, out bWithArguments, out bWithIndex);
		if ((oMethod != null) && (oMethod.ReturnType != null))
		{
			ResolveReturnType(oMethod.ReturnType, sExpression, bWithArguments, bWithIndex, false, out sTypeName, out sTypeArguments, out sArraySuffix);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Besides a ReturnType, this also requires the return type's TypeName to be nonempty.
	/// </summary>
	internal static bool GetConvertedMethodReturnType(string sExpression, out string sTypeName, out string sTypeArguments, out string sArraySuffix, Dictionary<string, List<MemberMethodEntry>> oMethodsByClass, Dictionary<string, List<MemberMethodEntry>> oMethodsByName)
	{
		sTypeName = "";
		sTypeArguments = "";
		sArraySuffix = "";

		bool bWithArguments, bWithIndex;
		MemberMethodEntry oMethod = FindMethod(sExpression, oMethodsByClass, oMethodsByName, true, out bWithArguments, out bWithIndex);
		if ((oMethod != null) && (oMethod.ReturnType != null) && (oMethod.ReturnType.TypeName.Length > 0))
		{
			ResolveReturnType(oMethod.ReturnType, sExpression, bWithArguments, bWithIndex, true, out sTypeName, out sTypeArguments, out sArraySuffix);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Starts from the declared return type, using converted names when bConverted is set (the
	/// array suffix has a single form). All three parts are replaced together, and only when a
	/// helper reports success, so a failing helper leaves the declared type.
	/// </summary>
	private static void ResolveReturnType(TypeInfo oReturnType, string sExpression, bool bWithArguments, bool bWithIndex, bool bConverted, out string sTypeName, out string sTypeArguments, out string sArraySuffix)
	{
		sTypeName = bConverted ? oReturnType.ConvertedTypeName : oReturnType.TypeName;
		sTypeArguments = bConverted ? oReturnType.ConvertedTypeArguments : oReturnType.TypeArguments;
		sArraySuffix = oReturnType.ArraySuffix;

		// A call or index on the result asks Class.GetElementTypeInfo for the element type;
		// generic substitution is not tried in that case.
		if (bWithArguments || bWithIndex)
		{
			string sElementTypeName, sElementTypeArguments, sElementArraySuffix;
			if (Class.GetElementTypeInfo(oReturnType, sExpression, bWithIndex, out sElementTypeName, out sElementTypeArguments, out sElementArraySuffix, bConverted))
			{
				sTypeName = sElementTypeName;
				sTypeArguments = sElementTypeArguments;
				sArraySuffix = sElementArraySuffix;
			}
		}
		else if (oReturnType.GenericFlags.UsesMethodGenerics || oReturnType.GenericFlags.UsesTypeGenerics)
		{
			string sMethodTypeArguments = "";
			string sQualifier = "";
			// When the type uses class type parameters and the expression has a dot, the qualifier
			// supplies the type arguments; otherwise method generics take the explicit method type
			// arguments. As an else-if, a return type using both kinds on a dotted expression gets
			// only the qualifier.
			if (oReturnType.GenericFlags.UsesTypeGenerics && (sExpression.IndexOf('.') > -1))
				sQualifier = Class.GetQualifier(sExpression);
			else if (oReturnType.GenericFlags.UsesMethodGenerics)
				sMethodTypeArguments = TypeParameterHelper.GetMethodTypeArguments(sExpression);

			string sResolvedTypeName = bConverted ? oReturnType.ConvertedTypeName : oReturnType.TypeName;
			string sResolvedTypeArguments = bConverted ? oReturnType.ConvertedTypeArguments : oReturnType.TypeArguments;
			string sResolvedArraySuffix = oReturnType.ArraySuffix;
			if (TypeParameterHelper.SubstituteTypeArguments(false, sMethodTypeArguments, oReturnType.GenericFlags, sQualifier, ref sResolvedTypeName, ref sResolvedTypeArguments, ref sResolvedArraySuffix))
			{
				sTypeName = sResolvedTypeName;
				sTypeArguments = sResolvedTypeArguments;
				sArraySuffix = sResolvedArraySuffix;
			}
		}
	}

	/// <summary>
	/// Unconverted form of the shared variable lookup.
	/// </summary>
	internal static bool GetVariableType(string sExpression, out string sTypeName, out string sTypeArguments, out string sArraySuffix, List<MemberVariableEntry> oLocalVariables, Dictionary<string, List<MemberVariableEntry>> oVariablesByClass, Dictionary<string, List<MemberVariableEntry>> oVariablesByName)
	{
		return GetVariableType(sExpression, false, out sTypeName, out sTypeArguments, out sArraySuffix, oLocalVariables, oVariablesByClass, oVariablesByName);
	}

	/// <summary>
	/// Converted form of the shared variable lookup.
	/// </summary>
	internal static bool GetConvertedVariableType(string sExpression, out string sTypeName, out string sTypeArguments, out string sArraySuffix, List<MemberVariableEntry> oLocalVariables, Dictionary<string, List<MemberVariableEntry>> oVariablesByClass, Dictionary<string, List<MemberVariableEntry>> oVariablesByName)
	{
		return GetVariableType(sExpression, true, out sTypeName, out sTypeArguments, out sArraySuffix, oLocalVariables, oVariablesByClass, oVariablesByName);
	}

	/// <summary>
	/// Finds the variable and takes its declared type parts, then narrows to the element type for
	/// call or index forms or substitutes class type arguments taken from the qualifier. Only class
	/// generics are handled, since a variable reference has no method type arguments.
	/// </summary>
	private static bool GetVariableType(string sExpression, bool bConverted, out string sTypeName, out string sTypeArguments, out string sArraySuffix, List<MemberVariableEntry> oLocalVariables, Dictionary<string, List<MemberVariableEntry>> oVariablesByClass, Dictionary<string, List<MemberVariableEntry>> oVariablesByName)
	{
		sTypeName = "";
		sTypeArguments = "";
		sArraySuffix = "";

		bool bWithArguments, bWithIndex;
		MemberVariableEntry oVariable = FindVariable(sExpression, oLocalVariables, oVariablesByClass, oVariablesByName, out bWithArguments, out bWithIndex);
		if (oVariable == null)
			return false;

		TypeInfo oType = oVariable.VariableType;
		sTypeName = bConverted ? oType.ConvertedTypeName : oType.TypeName;
		sTypeArguments = bConverted ? oType.ConvertedTypeArguments : oType.TypeArguments;
		sArraySuffix = oType.ArraySuffix;

		if (bWithArguments || bWithIndex)
		{
			string sElementTypeName, sElementTypeArguments, sElementArraySuffix;
			if (Class.GetElementTypeInfo(oType, sExpression, bWithIndex, out sElementTypeName, out sElementTypeArguments, out sElementArraySuffix, bConverted))
			{
				sTypeName = sElementTypeName;
				sTypeArguments = sElementTypeArguments;
				sArraySuffix = sElementArraySuffix;
				// The index has been absorbed into the element type, so clearing the flag stops
				// AdjustForStringIndexing from turning an element that is itself a string into a
				// character.
				bWithIndex = false;
			}
		}
		else if (oType.GenericFlags.UsesTypeGenerics)
		{
			string sQualifier;
			if (sExpression.IndexOf('.') > -1)
				sQualifier = Class.GetQualifier(sExpression);
			else
				sQualifier = "";

			string sResolvedTypeName = bConverted ? oType.ConvertedTypeName : oType.TypeName;
			string sResolvedTypeArguments = bConverted ? oType.ConvertedTypeArguments : oType.TypeArguments;
			string sResolvedArraySuffix = oType.ArraySuffix;
			if (TypeParameterHelper.SubstituteTypeArguments(false, "", oType.GenericFlags, sQualifier, ref sResolvedTypeName, ref sResolvedTypeArguments, ref sResolvedArraySuffix))
			{
				sTypeName = sResolvedTypeName;
				sTypeArguments = sResolvedTypeArguments;
				sArraySuffix = sResolvedArraySuffix;
			}
		}

		// Runs last so it sees the final name and suffix after any narrowing or substitution.
		AdjustForStringIndexing(ref sTypeName, sArraySuffix, bWithIndex, bConverted);
		return true;
	}

	/// <summary>
	/// Indexing a plain string with no array suffix yields a character. Converted names become Char
	/// for a VB target, wchar_t for C++ and char otherwise; unconverted names use the known Char
	/// type name. An array of strings keeps its type because its suffix is nonempty.
	/// </summary>
	private static void AdjustForStringIndexing(ref string sTypeName, string sArraySuffix, bool bWithIndex, bool bConverted = false)
	{
		if (bWithIndex && (sArraySuffix.Length == 0) && (StructureDeclarationSearcher.GetKnownType(sTypeName) == KnownType.String))
		{
			if (bConverted)
			{
				if (App.TargetLanguage == Language.VBCode)
					sTypeName = "Char";
				else if (App.TargetLanguage == Language.CPlusCode)
					sTypeName = "wchar_t";
				else
					sTypeName = "char";
			}
			else
				sTypeName = StructureDeclarationSearcher.GetKnownTypeName(KnownType.Char);
		}
	}

	/// <summary>
	/// Arguments are not matched and call or index forms are not rejected, so a call such as f(1)
	/// can still count as an instance method.
	/// </summary>
	internal static bool IsInstanceMethod(string sExpression, Dictionary<string, List<MemberMethodEntry>> oMethodsByClass, Dictionary<string, List<MemberMethodEntry>> oMethodsByName)
	{
		bool bWithArguments, bWithIndex;
		MemberMethodEntry oMethod = FindMethod(sExpression, oMethodsByClass, oMethodsByName, false, out bWithArguments, out bWithIndex);
		return (oMethod != null) && (oMethod.IsStatic == false);
	}

	/// <summary>
	/// Highest type parameter count among cached entries whose full name equals sClassName; entries
	/// with counts 0 and 2 give 2. Returns -1 when the simple name is absent or no entry matches
	/// the full name.
	/// </summary>
	internal static int GetHighestTypeParameterCount(string sClassName)
	{
		List<ClassEntry> oTypes;
		if (mClassEntryCache.TryGetValue(Class.GetSimpleClassName(sClassName), out oTypes))
		{
			int iHighest = -1;
			foreach (ClassEntry entry in oTypes)
			{
				// Starting from -1 lets a count of 0 register as found.
				if ((entry.ClassNameFullyQualified == sClassName) && (entry.TypeParameterCount > iHighest))
					iHighest = entry.TypeParameterCount;
			}
			return iHighest;
		}

		return -1;
	}

	internal static string GetMethodReturnTypeName(string sExpression, Dictionary<string, List<MemberMethodEntry>> oMethodsByClass, Dictionary<string, List<MemberMethodEntry>> oMethodsByName)
	{
		string sTypeName, sTypeArguments, sArraySuffix;
		if (GetMethodReturnType(sExpression, out sTypeName, out sTypeArguments, out sArraySuffix, oMethodsByClass, oMethodsByName))
			return sTypeName;

		return "";
	}

	internal static string GetVariableTypeName(string sExpression, List<MemberVariableEntry> oLocalVariables, Dictionary<string, List<MemberVariableEntry>> oVariablesByClass, Dictionary<string, List<MemberVariableEntry>> oVariablesByName)
	{
		string sTypeName, sTypeArguments, sArraySuffix;
		if (GetVariableType(sExpression, out sTypeName, out sTypeArguments, out sArraySuffix, oLocalVariables, oVariablesByClass, oVariablesByName))
			return sTypeName;

		return "";
	}

	/// <summary>
	/// Arguments are not matched, so bWithIndex stays false and only the arguments flag from
	/// SplitMemberAccess can reject a call form.
	/// </summary>
	internal static bool IsMethod(string sExpression, Dictionary<string, List<MemberMethodEntry>> oMethodsByClass, Dictionary<string, List<MemberMethodEntry>> oMethodsByName)
	{
		bool bWithArguments, bWithIndex;
		MemberMethodEntry oMethod = FindMethod(sExpression, oMethodsByClass, oMethodsByName, false, out bWithArguments, out bWithIndex);
		if (bWithArguments || bWithIndex)
			return false;

		if (oMethod != null)
			return true;

		return false;
	}

	/// <summary>
	/// Same test as the overload above, also passing out whatever entry was found, even when the
	/// result is false because of arguments.
	/// </summary>
	internal static bool IsMethod(string sExpression, Dictionary<string, List<MemberMethodEntry>> oMethodsByClass, Dictionary<string, List<MemberMethodEntry>> oMethodsByName, out MemberMethodEntry oMethod)
	{
		bool bWithArguments, bWithIndex;
		oMethod = FindMethod(sExpression, oMethodsByClass, oMethodsByName, false, out bWithArguments, out bWithIndex);
		if (bWithArguments || bWithIndex)
			return false;

		if (oMethod != null)
			return true;

		return false;
	}

	/// <summary>
	/// Without argument matching, a bare name resolves to a property entry by name alone.
	/// </summary>
	internal static bool IsPropertyByName(string sExpression, Dictionary<string, List<MemberMethodEntry>> oMethodsByClass, Dictionary<string, List<MemberMethodEntry>> oMethodsByName)
	{
		bool bWithArguments, bWithIndex;
		MemberMethodEntry oMethod = FindMethod(sExpression, oMethodsByClass, oMethodsByName, false, out bWithArguments, out bWithIndex);
		if (bWithArguments || bWithIndex)
			return false;

		return (oMethod != null) && oMethod.IsProperty;
	}

	/// <summary>
	/// True only for a bare reference to a static entry.
	/// </summary>
	internal static bool IsStaticMethod(string sExpression, Dictionary<string, List<MemberMethodEntry>> oMethodsByClass, Dictionary<string, List<MemberMethodEntry>> oMethodsByName)
	{
		bool bWithArguments, bWithIndex;
		MemberMethodEntry oMethod = FindMethod(sExpression, oMethodsByClass, oMethodsByName, false, out bWithArguments, out bWithIndex);
		if (bWithArguments || bWithIndex)
			return false;

		return (oMethod != null) && oMethod.IsStatic;
	}

	/// <summary>
	/// A constant reached through a call or index form gives false.
	/// </summary>
	internal static bool IsConstantVariable(string sExpression, List<MemberVariableEntry> oLocalVariables, Dictionary<string, List<MemberVariableEntry>> oVariablesByClass, Dictionary<string, List<MemberVariableEntry>> oVariablesByName, Dictionary<string, List<string>> oBaseClassLike, HashSet<string> oNamesSeen)
	{
		bool bWithArguments, bWithIndex;
		MemberVariableEntry oVariable = FindVariable(sExpression, oLocalVariables, oVariablesByClass, oVariablesByName, out bWithArguments, out bWithIndex);
		if (bWithArguments || bWithIndex)
			return false;

		return (oVariable != null) && oVariable.IsConstant;
	}

	/// <summary>
	/// Decides whether a lookup searches the current class tables. Without class members nothing is
	/// searched. An unqualified name, this, base, or a qualifier naming the current or original
	/// class search here; a qualifier containing ). belongs to a call result and never does.
	/// Otherwise the qualifier's type is computed, returned through sQualifierType for reuse, and
	/// accepted when it equals the current class, is an enclosing prefix of it, or is related by
	/// IsSameOrDerivedType.
	/// </summary>
	private static bool CanSearchCurrentClass(bool bQualified, string sQualifier, bool bHaveClassMembers, ref string sQualifierType)
	{
		if (bHaveClassMembers)
		{
			if (bQualified == false)
				return true;
			if (sQualifier == Keywords.ThisKeyword)
				return true;
			if (sQualifier == Keywords.BaseKeyword)
				return true;
			if (StringHelper.IndexOfOrdinal(sQualifier, ").") > -1)
				return false;
			if (IsCurrentClassName(sQualifier))
				return true;
			if (IsOriginalClassName(sQualifier))
				return true;

			sQualifierType = StructureDeclarationSearcher.GetTypeOfExpression(sQualifier, false);
			if (sQualifierType.Length == 0)
				return false;

			string sCurrentClassName = cs2cpp_expression_globals.gCurrentClassName;
			if (sQualifierType == sCurrentClassName)
				return true;
			// A qualifier type N.Outer passes this prefix test against current class
			// N.Outer.Inner.
			if ((sCurrentClassName.IndexOf('.') > -1) && StringHelper.StartsWithOrdinal(sCurrentClassName, sQualifierType + "."))
				return true;
			if (StructureDeclarationSearcher.IsSameOrDerivedType(sQualifierType, sCurrentClassName))
				return true;
		}

		return false;
	}

	/// <summary>
	/// True for the exact current name or any dotted tail of it: with gCurrentClassName A.B.C the
	/// names C, B.C and A.B.C match, but B does not.
	/// </summary>
	private static bool IsCurrentClassName(string sName)
	{
		string sCurrentClassName = cs2cpp_expression_globals.gCurrentClassName;
		return (sName == sCurrentClassName) || ((sCurrentClassName.IndexOf('.') > -1) && StringHelper.EndsWithOrdinal(sCurrentClassName, "." + sName));
	}

	/// <summary>
	/// Same test against gOriginalClassName.
	/// </summary>
	private static bool IsOriginalClassName(string sName)
	{
		string sOriginalClassName = cs2cpp_expression_globals.gOriginalClassName;
		return (sName == sOriginalClassName) || ((sOriginalClassName.IndexOf('.') > -1) && StringHelper.EndsWithOrdinal(sOriginalClassName, "." + sName));
	}

	/// <summary>
	/// An indexed access needs a return type that can be indexed: collection, array or string. A
	/// method with no return type also passes.
	/// </summary>
	private static bool MethodCanBeIndexed(MemberMethodEntry oMethod, bool bWithIndex)
	{
		return (bWithIndex == false) || (oMethod.ReturnType == null) || oMethod.ReturnType.IsCollection || oMethod.ReturnType.IsArray || oMethod.ReturnType.IsString;
	}

	/// <summary>
	/// A method matches by declared name, or by its NameConverter form when its name was converted.
	/// A property, when accessor names are allowed, also matches the getter prefix from Keywords or
	/// AccessorNames plus its name, and the indexer named this matches getItem.
	/// </summary>
	private static bool MethodNameMatches(MemberMethodEntry oMethod, string sMemberName, bool bMatchAccessorNames)
	{
		bool bMatches = oMethod.Name == sMemberName;
		if (bMatches == false)
			bMatches = oMethod.HasConvertedName && (NameConverter.ConvertName(oMethod.Name) == sMemberName);
		if ((bMatches == false) && bMatchAccessorNames && oMethod.IsProperty)
		{
			bMatches = (Keywords.GetterPrefix + oMethod.Name) == sMemberName;
			if (bMatches == false)
				bMatches = (AccessorNames.GetPrefix + oMethod.Name) == sMemberName;
			if (bMatches == false)
				bMatches = (sMemberName == "getItem") && (oMethod.Name == "this");
		}

		return bMatches;
	}

	/// <summary>
	/// A variable always has a type, so the type alone decides whether an index is allowed.
	/// </summary>
	private static bool VariableCanBeIndexed(MemberVariableEntry oVariable, bool bWithIndex)
	{
		return (bWithIndex == false) || oVariable.VariableType.IsCollection || oVariable.VariableType.IsArray || oVariable.VariableType.IsString;
	}

	private static bool VariableNameMatches(MemberVariableEntry oVariable, string sMemberName)
	{
		if (oVariable.Name == sMemberName)
			return true;

		return oVariable.HasConvertedName && (NameConverter.ConvertName(oVariable.Name) == sMemberName);
	}

	/// <summary>
	/// Builds candidates from the current class's list, then the containing class's list. The
	/// containing key is the bare name at namespace depth 0, else the full namespace plus a dot
	/// plus the name, for example N.Sub.Outer. Returns null when neither key exists.
	/// </summary>
	private static List<T> GetCurrentClassCandidates<T>(Dictionary<string, List<T>> oMembersByClass, bool bPreferStaticInContainingClass, out bool bOnlyStaticFromContainingClass)
	{
		List<T> oCandidates = null;
		bOnlyStaticFromContainingClass = false;

		string sClassKey = cs2cpp_expression_globals.gCurrentClassName;
		// Current-class members come first, so they are tested before containing-class members of
		// the same name.
		if (oMembersByClass.ContainsKey(sClassKey))
		{
			if (oCandidates == null)
				oCandidates = new List<T>();
			oCandidates.AddRange(oMembersByClass[sClassKey]);
		}

		string sContainingClassName = cs2cpp_expression_globals.gContainingClassName;
		if (sContainingClassName.Length > 0)
		{
			if (cs2cpp_expression_globals.gNamespaceDepth == 0)
				sClassKey = sContainingClassName;
			else
				sClassKey = cs2cpp_expression_globals.gFullNamespaceName + "." + sContainingClassName;

			if (oMembersByClass.ContainsKey(sClassKey))
			{
				if (oCandidates == null)
					oCandidates = new List<T>();
				// When the current class contributed nothing, every candidate belongs to the
				// containing class, so callers accept only its static members.
				if ((bPreferStaticInContainingClass == false) && (oCandidates.Count == 0))
					bOnlyStaticFromContainingClass = true;
				oCandidates.AddRange(oMembersByClass[sClassKey]);
			}
		}

		return oCandidates;
	}

	/// <summary>
	/// Public form that discards the argument and index flags.
	/// </summary>
	internal static MemberMethodEntry FindMethod(string sExpression, Dictionary<string, List<MemberMethodEntry>> oMethodsByClass, Dictionary<string, List<MemberMethodEntry>> oMethodsByName, bool bMatchArguments)
	{
		bool bWithArguments, bWithIndex;
		return FindMethod(sExpression, oMethodsByClass, oMethodsByName, bMatchArguments, out bWithArguments, out bWithIndex);
	}

	/// <summary>
	/// Resolves an expression to a method or property entry. SplitMemberAccess can rewrite
	/// sExpression and yields member name, qualifier and whether arguments follow. Names visible
	/// from the current class are searched in its tables; otherwise, for qualified names only,
	/// candidates come from the by-name table and are checked against the qualifier. An unqualified
	/// name missing from the current and containing classes gives null.
	/// </summary>
	private static MemberMethodEntry FindMethod(string sExpression, Dictionary<string, List<MemberMethodEntry>> oMethodsByClass, Dictionary<string, List<MemberMethodEntry>> oMethodsByName, bool bMatchArguments, out bool bWithArguments, out bool bWithIndex)
	{
		bWithArguments = false;
		bWithIndex = false;

		if (sExpression.Length == 0)
			return null;
		if (IsSystemQualifiedName(sExpression))
			return null;

		string sMemberName, sQualifier;
		bool bQualified;
		ExpressionParser.SplitMemberAccess(ref sExpression, out sMemberName, out sQualifier, out bQualified, out bWithArguments);
		if (sMemberName.Length == 0)
			return null;

		bool bAllowStaticMatchViaQualifierType = false;
		bool bPreferStaticInContainingClass = false;
		bool bMatchAccessorNames = true;
		// Null means the qualifier type has not been computed yet; an empty string means it was
		// computed and could not be determined.
		string sQualifierType = null;

		if (CanSearchCurrentClass(bQualified, sQualifier, (oMethodsByClass != null) && (oMethodsByClass.Count > 0), ref sQualifierType))
		{
			bool bOnlyStaticFromContainingClass;
			List<MemberMethodEntry> oCandidates = GetCurrentClassCandidates(oMethodsByClass, bPreferStaticInContainingClass, out bOnlyStaticFromContainingClass);
			if (oCandidates != null)
			{
				for (int i = 0; i < oCandidates.Count; i++)
				{
					MemberMethodEntry oMethod = oCandidates[i];
					// A candidate whose parameter and required-parameter counts do not fit the
					// call is skipped, and bWithIndex ends up holding the value from the last
					// candidate tested.
					if (bMatchArguments)
					{
						if (ExpressionParser.MatchesArguments(sExpression, oMethod.IsProperty ? MemberKind.Properties : MemberKind.Methods, sMemberName, oMethod.ParameterCount, oMethod.RequiredParameterCount, false, out bWithIndex) == false)
							continue;
					}

					if (MethodCanBeIndexed(oMethod, bWithIndex) && MethodNameMatches(oMethod, sMemberName, bMatchAccessorNames))
					{
						if ((bOnlyStaticFromContainingClass == false) || oMethod.IsStatic)
						{
							// A static member found here is returned only for an unqualified name
							// or a qualifier naming the current or original class; an instance
							// member is returned for any qualifier that reached this path, such as
							// this.
							if ((oMethod.IsStatic == false) || (sQualifier.Length == 0) || IsCurrentClassName(sQualifier) || IsOriginalClassName(sQualifier))
								return oMethod;
						}
					}
				}
			}
		}
		else if (bQualified && (oMethodsByName != null) && (oMethodsByName.Count > 0))
		{
			List<MemberMethodEntry> oCandidates = null;
			List<MemberMethodEntry> oNamedMethods;
			if (oMethodsByName.TryGetValue(sMemberName, out oNamedMethods))
			{
				if (oCandidates == null)
					oCandidates = new List<MemberMethodEntry>();
				oCandidates.AddRange(oNamedMethods);
			}

			// A name with the getter prefix also pulls in candidates under the unprefixed name,
			// and an unprefixed name of Item also pulls in entries under
			// Keywords.DefaultIndexerName.
			if (bMatchAccessorNames && StringHelper.StartsWithOrdinal(sMemberName, AccessorNames.GetPrefix))
			{
				string sUnprefixedName = sMemberName.Substring(AccessorNames.GetPrefix.Length);
				if (oMethodsByName.TryGetValue(sUnprefixedName, out oNamedMethods))
				{
					if (oCandidates == null)
						oCandidates = new List<MemberMethodEntry>();
					oCandidates.AddRange(oNamedMethods);
				}

				if ((sUnprefixedName == "Item") && oMethodsByName.TryGetValue(Keywords.DefaultIndexerName, out oNamedMethods))
				{
					if (oCandidates == null)
						oCandidates = new List<MemberMethodEntry>();
					oCandidates.AddRange(oNamedMethods);
				}
			}

			if (oCandidates != null)
			{
				foreach (MemberMethodEntry oMethod in oCandidates)
				{
					if (bMatchArguments)
					{
						if (ExpressionParser.MatchesArguments(sExpression, oMethod.IsProperty ? MemberKind.Properties : MemberKind.Methods, sMemberName, oMethod.ParameterCount, oMethod.RequiredParameterCount, false, out bWithIndex) == false)
							continue;
					}

					if (MethodCanBeIndexed(oMethod, bWithIndex) && MethodNameMatches(oMethod, sMemberName, bMatchAccessorNames))
					{
						// A static method matches when IsSameOrDerivedType accepts the qualifier
						// text itself against the method's containing type, as when the qualifier
						// names that type.
						if (oMethod.IsStatic && StructureDeclarationSearcher.IsSameOrDerivedType(sQualifier, oMethod.ContainingTypeName))
							return oMethod;

						if ((oMethod.IsStatic == false) || bAllowStaticMatchViaQualifierType)
						{
							// The qualifier's type is computed at most once per call and reused
							// for later candidates; an empty type rejects every candidate that
							// needs it.
							if (sQualifierType == null)
								sQualifierType = StructureDeclarationSearcher.GetTypeOfExpression(sQualifier, false);

							if ((sQualifierType.Length > 0) && StructureDeclarationSearcher.IsSameOrDerivedType(sQualifierType, oMethod.ContainingTypeName))
								return oMethod;
						}
					}
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Public form: a reference with arguments or an index gives null even when the variable
	/// exists.
	/// </summary>
	internal static MemberVariableEntry FindVariable(string sExpression, List<MemberVariableEntry> oLocalVariables, Dictionary<string, List<MemberVariableEntry>> oVariablesByClass, Dictionary<string, List<MemberVariableEntry>> oVariablesByName)
	{
		bool bWithArguments, bWithIndex;
		MemberVariableEntry oVariable = FindVariable(sExpression, oLocalVariables, oVariablesByClass, oVariablesByName, out bWithArguments, out bWithIndex);
		if (bWithArguments || bWithIndex)
			return null;

		return oVariable;
	}

	/// <summary>
	/// Searches locals, then the current and containing class tables, then the by-name table for
	/// qualified names. Results go into mVariableSearchCache with both flags so a cache hit
	/// restores them. A failed argument match is cached as null; a name still unfound after all
	/// searches is not cached and is searched again next time.
	/// </summary>
	private static MemberVariableEntry FindVariable(string sExpression, List<MemberVariableEntry> oLocalVariables, Dictionary<string, List<MemberVariableEntry>> oVariablesByClass, Dictionary<string, List<MemberVariableEntry>> oVariablesByName, out bool bWithArguments, out bool bWithIndex)
	{
		bWithArguments = false;
		bWithIndex = false;

		if (sExpression.Length == 0)
			return null;
		if (IsSystemQualifiedName(sExpression))
			return null;

		string sCacheKey = sExpression;
		CachedVariableSearch oCachedSearch;
		if (mVariableSearchCache.TryGetValue(sCacheKey, out oCachedSearch))
		{
			// A cached null returns with both flags false.
			if (oCachedSearch != null)
			{
				bWithArguments = oCachedSearch.WithArguments;
				bWithIndex = oCachedSearch.WithIndex;
				return oCachedSearch.Entry;
			}

			return null;
		}

		string sMemberName, sQualifier;
		bool bQualified;
		ExpressionParser.SplitMemberAccess(ref sExpression, out sMemberName, out sQualifier, out bQualified, out bWithArguments);
		if (sMemberName.Length == 0)
			return null;

		// Fields are tested with -1 parameter counts and a final true flag; a failure here ends
		// the search before any table is read.
		if (ExpressionParser.MatchesArguments(sExpression, MemberKind.Fields, sMemberName, -1, -1, true, out bWithIndex) == false)
		{
			mVariableSearchCache.Add(sCacheKey, null);
			return null;
		}

		bool bAllowStaticMatchViaQualifierType = false;
		bool bPreferStaticInContainingClass = false;

		// Locals are searched only for unqualified names and shadow class members with the same
		// name.
		if ((bQualified == false) && (oLocalVariables != null))
		{
			for (int i = 0; i < oLocalVariables.Count; i++)
			{
				MemberVariableEntry oLocal = oLocalVariables[i];
				if (VariableCanBeIndexed(oLocal, bWithIndex) && VariableNameMatches(oLocal, sMemberName))
				{
					mVariableSearchCache.Add(sCacheKey, new CachedVariableSearch(oLocal, bWithArguments, bWithIndex));
					return oLocal;
				}
			}
		}

		string sQualifierType = null;

		if (CanSearchCurrentClass(bQualified, sQualifier, (oVariablesByClass != null) && (oVariablesByClass.Count > 0), ref sQualifierType))
		{
			bool bOnlyStaticFromContainingClass;
			List<MemberVariableEntry> oCandidates = GetCurrentClassCandidates(oVariablesByClass, bPreferStaticInContainingClass, out bOnlyStaticFromContainingClass);
			if (oCandidates != null)
			{
				for (int i = 0; i < oCandidates.Count; i++)
				{
					MemberVariableEntry oVariable = oCandidates[i];
					if (VariableCanBeIndexed(oVariable, bWithIndex) && VariableNameMatches(oVariable, sMemberName))
					{
						if ((bOnlyStaticFromContainingClass == false) || oVariable.IsStatic)
						{
							bool bStaticOrConstant = oVariable.IsStatic || oVariable.IsConstant;
							// Static and constant fields get the same qualifier rule as static
							// methods in FindMethod.
							if ((bStaticOrConstant == false) || (sQualifier.Length == 0) || IsCurrentClassName(sQualifier) || IsOriginalClassName(sQualifier))
							{
								mVariableSearchCache.Add(sCacheKey, new CachedVariableSearch(oVariable, bWithArguments, bWithIndex));
								return oVariable;
							}
						}
					}
				}
			}
		}
		else if (bQualified && (oVariablesByName != null) && (oVariablesByName.Count > 0))
		{
			List<MemberVariableEntry> oCandidates = null;
			List<MemberVariableEntry> oNamedVariables;
			if (oVariablesByName.TryGetValue(sMemberName, out oNamedVariables))
			{
				if (oCandidates == null)
					oCandidates = new List<MemberVariableEntry>();
				oCandidates.AddRange(oNamedVariables);
			}

			if (oCandidates != null)
			{
				foreach (MemberVariableEntry oVariable in oCandidates)
				{
					if (VariableCanBeIndexed(oVariable, bWithIndex) && VariableNameMatches(oVariable, sMemberName))
					{
						bool bStaticOrConstant = oVariable.IsStatic || oVariable.IsConstant;
						// A static or constant field qualified by its type name matches through
						// the qualifier text; an instance field needs the qualifier's computed
						// type.
						if (bStaticOrConstant && StructureDeclarationSearcher.IsSameOrDerivedType(sQualifier, oVariable.ContainingTypeName))
						{
							mVariableSearchCache.Add(sCacheKey, new CachedVariableSearch(oVariable, bWithArguments, bWithIndex));
							return oVariable;
						}

						if ((bStaticOrConstant == false) || bAllowStaticMatchViaQualifierType)
						{
							if (sQualifierType == null)
								sQualifierType = StructureDeclarationSearcher.GetTypeOfExpression(sQualifier, false);

							if ((sQualifierType.Length > 0) && StructureDeclarationSearcher.IsSameOrDerivedType(sQualifierType, oVariable.ContainingTypeName))
							{
								mVariableSearchCache.Add(sCacheKey, new CachedVariableSearch(oVariable, bWithArguments, bWithIndex));
								return oVariable;
							}
						}
					}
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Lists the class and each cached base up its chain, each followed by its interfaces as
	/// AddInterfaceNames expands them, then continues into the known-type tables from the last
	/// cached entry's base. If the class itself is not cached, the known-type walk starts from
	/// sClassName.
	/// </summary>
	internal static List<string> GetBaseTypeNames(string sClassName, int iTypeParams)
	{
		ClassEntry oLastEntry = null;
		List<string> oNames = new List<string>();

		foreach (ClassHierarchyItem oItem in GetClassHierarchy(sClassName, iTypeParams))
		{
			oNames.Add(oItem.Entry.ClassNameFullyQualified);
			oLastEntry = oItem.Entry;
			AddInterfaceNames(oItem.Entry.Interfaces, oNames);
		}

		if (oLastEntry == null)
			AddKnownBaseTypeNames(sClassName, iTypeParams, oNames);
		else if (oLastEntry.BaseClass != null)
			AddKnownBaseTypeNames(oLastEntry.BaseClass.FullyQualifiedName, oLastEntry.BaseClass.TypeParameterCount, oNames);

		return oNames;
	}

	/// <summary>
	/// Follows KnownTypes.Classes base links and stops before System.Object, which is never added.
	/// A name found only among KnownTypes.Interfaces is added without recursing, and an unknown
	/// name is added as given.
	/// </summary>
	private static void AddKnownBaseTypeNames(string sClassName, int iTypeParams, List<string> oNames)
	{
		if (sClassName == "System.Object")
			return;

		KnownTypeEntry oKnownType = KnownTypes.Classes.Find(sClassName, iTypeParams);
		if (oKnownType != null)
		{
			oNames.Add(oKnownType.ClassNameFullyQualified);
			if (oKnownType.BaseType != null)
				AddKnownBaseTypeNames(oKnownType.BaseType.ClassNameFullyQualified, oKnownType.BaseType.TypeParameterCount, oNames);
		}
		else
		{
			oKnownType = KnownTypes.Interfaces.Find(sClassName, iTypeParams);
			if (oKnownType != null)
				oNames.Add(oKnownType.ClassNameFullyQualified);
			else
				oNames.Add(sClassName);
		}
	}

	/// <summary>
	/// Expands interfaces depth first. A cached interface is added by full name and recursed into
	/// only when not yet present, which also ends cycles among cached interfaces; an uncached one
	/// is added by its possibly qualified name with no duplicate check.
	/// </summary>
	internal static void AddInterfaceNames(List<BaseTypeReference> oInterfaces, List<string> oNames)
	{
		if (oInterfaces == null)
			return;

		foreach (BaseTypeReference oInterface in oInterfaces)
		{
			string sFullName;
			ClassEntry oEntry = CachedClassEntry(oInterface.PossiblyQualifiedName, oInterface.TypeParameterCount, out sFullName);
			if (oEntry != null)
			{
				if (oNames.Contains(sFullName) == false)
				{
					oNames.Add(sFullName);
					AddInterfaceNames(oEntry.Interfaces, oNames);
				}
			}
			else
				oNames.Add(oInterface.PossiblyQualifiedName);
		}
	}

	/// <summary>
	/// Lazily yields the class, then each cached base in turn. Each step is resolved by
	/// NarrowBasedOnContext with the qualification, imports and base class list recorded on the
	/// base reference, so a base name is read in the context where it was written rather than the
	/// caller's.
	/// </summary>
	internal static IEnumerable<ClassHierarchyItem> GetClassHierarchy(string sClassName, int iTypeParams)
	{
		// Runs when enumeration starts, since this is an iterator; mVisitedClasses is static, so
		// starting a second enumeration clears the visited keys of one still in progress.
		mVisitedClasses.Clear();

		string sNextSimpleClassName = Class.GetSimpleClassName(sClassName);
		string sNextPossiblyQualifiedClassName = sClassName;
		int iNextTypeParams = iTypeParams;
		// The first step uses the caller's current context globals.
		string sNextActiveQualificationAtDeclaration = cs2cpp_expression_globals.gCurrentClassName;
		List<string> oNextImportsList = ImportsProcessor.gImportsList;
		List<string> oNextBaseClasses = cs2cpp_expression_globals.gBaseClasses;
		bool bNextClassExists = true;

		// The walk ends when a name is not cached, narrowing finds no entry, or an entry has no
		// base.
		while (bNextClassExists)
		{
			bNextClassExists = false;

			List<ClassEntry> oListOfTypes;
			if (mClassEntryCache.TryGetValue(sNextSimpleClassName, out oListOfTypes))
			{
				ClassEntry oFoundType = StructureDeclarationSearcher.NarrowBasedOnContext<ClassEntry>(sNextPossiblyQualifiedClassName, iNextTypeParams, oListOfTypes, sNextActiveQualificationAtDeclaration, oNextImportsList, oNextBaseClasses);
				if (oFoundType != null)
				{
					yield return new ClassHierarchyItem(oFoundType, sNextPossiblyQualifiedClassName, sNextSimpleClassName, sNextActiveQualificationAtDeclaration, oNextImportsList, oNextBaseClasses);

					// Visited keys join simple name and type parameter count, for example Node-1.
					mVisitedClasses.Add(sNextSimpleClassName + "-" + iNextTypeParams.ToString());

					if (oFoundType.BaseClass != null)
					{
						sNextSimpleClassName = oFoundType.BaseClass.SimpleName;
						iNextTypeParams = oFoundType.BaseClass.TypeParameterCount;
						// A base already visited means a cycle: with A : B and B : A the walk
						// yields A and B and then stops instead of returning to A.
						if (mVisitedClasses.Contains(sNextSimpleClassName + "-" + iNextTypeParams.ToString()))
							break;

						bNextClassExists = true;
						sNextPossiblyQualifiedClassName = oFoundType.BaseClass.PossiblyQualifiedName;
						sNextActiveQualificationAtDeclaration = oFoundType.BaseClass.ActiveQualificationAtDeclaration;
						oNextImportsList = oFoundType.BaseClass.ImportsList;
						oNextBaseClasses = oFoundType.BaseClass.BaseClasses;
					}
				}
			}
		}
	}

	/// <summary>
	/// Copies members of sBaseClassName and its cached bases into the current class's tables.
	/// Skipped when there is no current class entry, when it is an interface, or when its simple
	/// name equals sExcludedClassName.
	/// </summary>
	internal static void InheritMembersFromBaseClasses(string sBaseClassName, string sExcludedClassName, string sBaseTypeDeclaration, Dictionary<string, List<MemberVariableEntry>> oVariablesByClass, Dictionary<string, List<MemberVariableEntry>> oVariablesByName, Dictionary<string, List<MemberMethodEntry>> oMethodsByClass, Dictionary<string, List<MemberMethodEntry>> oMethodsByName, Dictionary<string, List<NestedTypeEntry>> oNestedTypesByClass, List<NestedTypeEntry> oNestedTypes)
	{
		ClassEntry oCurrentClass = CurrentClassType;
		if ((oCurrentClass == null) || (oCurrentClass.ClassType == ClassType.InterfaceType))
			return;

		if (oCurrentClass.SimpleClassName == sExcludedClassName)
			return;

		string sNamespaceName = cs2cpp_expression_globals.gFullNamespaceName;
		string sContainingClassName = cs2cpp_expression_globals.gContainingClassName;

		int iTypeParams;
		List<string> oTypeArguments;
		// The base declaration supplies the type parameter count for the hierarchy lookup and the
		// actual type arguments; an empty declaration means a non-generic base.
		if (sBaseTypeDeclaration.Length > 0)
		{
			iTypeParams = TypeParameterHelper.GetTypeParameterCount(sBaseTypeDeclaration);
			oTypeArguments = TypeParameterHelper.GetTypeArguments(sBaseTypeDeclaration);
		}
		else
		{
			iTypeParams = 0;
			oTypeArguments = null;
		}

		bool bFirst = true;
		List<string> oTypeParameterNames;
		// Only the first item, the direct base, gets parameter names and arguments, so its members
		// typed by a parameter are rewritten to the supplied argument. Deeper bases are copied
		// without substitution, and CopyInheritedMembers then checks their existence with zero
		// type parameters.
		foreach (ClassHierarchyItem oItem in GetClassHierarchy(sBaseClassName, iTypeParams))
		{
			if (bFirst)
			{
				oTypeParameterNames = oItem.Entry.TypeParameterNames;
				bFirst = false;
			}
			else
			{
				oTypeParameterNames = null;
				oTypeArguments = null;
			}

			CopyInheritedMembers(oItem.Entry.ClassNameFullyQualified, oTypeParameterNames, oTypeArguments, oCurrentClass.SimpleClassName, oCurrentClass.IsStruct, sContainingClassName, sNamespaceName, oVariablesByClass, oVariablesByName, oMethodsByClass, oMethodsByName, oNestedTypesByClass, oNestedTypes);
		}
	}

	/// <summary>
	/// Only a current interface inherits here, and only from the one named base interface, not from
	/// that interface's own bases. No type substitution is applied.
	/// </summary>
	internal static void InheritMembersFromBaseInterface(string sBaseInterfaceName, string sExcludedClassName, string sBaseTypeDeclaration, Dictionary<string, List<MemberVariableEntry>> oVariablesByClass, Dictionary<string, List<MemberVariableEntry>> oVariablesByName, Dictionary<string, List<MemberMethodEntry>> oMethodsByClass, Dictionary<string, List<MemberMethodEntry>> oMethodsByName, Dictionary<string, List<NestedTypeEntry>> oNestedTypesByClass, List<NestedTypeEntry> oNestedTypes)
	{
		ClassEntry oCurrentClass = CurrentClassType;
		if ((oCurrentClass == null) || (oCurrentClass.ClassType != ClassType.InterfaceType))
			return;

		if (oCurrentClass.SimpleClassName == sExcludedClassName)
			return;

		int iTypeParams = TypeParameterHelper.GetTypeParameterCount(sBaseTypeDeclaration);
		ClassEntry oBaseInterface = CachedClassEntry(sBaseInterfaceName, iTypeParams);
		if (oBaseInterface == null)
			return;

		string sNamespaceName = cs2cpp_expression_globals.gFullNamespaceName;
		string sContainingClassName = cs2cpp_expression_globals.gContainingClassName;

		if (sBaseTypeDeclaration.Length > 0)
			TypeParameterHelper.GetTypeArguments(sBaseTypeDeclaration);

		CopyInheritedMembers(oBaseInterface.ClassNameFullyQualified, null, null, oCurrentClass.SimpleClassName, oCurrentClass.IsStruct, sContainingClassName, sNamespaceName, oVariablesByClass, oVariablesByName, oMethodsByClass, oMethodsByName, oNestedTypesByClass, oNestedTypes);
	}

	/// <summary>
	/// Replaces oType when its TypeName equals one of the parameter names; the matching argument is
	/// split, its name translated by TypeNameTranslator, and wrapped in a new TypeInfo. Nothing
	/// changes when either list is null or the counts differ. With parameters K, V and arguments X,
	/// Y, a type named V is rebuilt from Y.
	/// </summary>
	private static void SubstituteTypeParameter(ref TypeInfo oType, List<string> oTypeParameterNames, List<string> oTypeArguments)
	{
		if ((oTypeParameterNames != null) && (oTypeArguments != null) && (oTypeParameterNames.Count == oTypeArguments.Count))
		{
			for (int i = 0; i < oTypeParameterNames.Count; i++)
			{
				if (oType.TypeName == oTypeParameterNames[i])
				{
					string sTypeName, sTypeArguments, sArraySuffix;
					Class.SplitTypeName(oTypeArguments[i], out sTypeName, out sTypeArguments, out sArraySuffix);
					string sTranslatedTypeName = TypeNameTranslator.Translate(sTypeName);
					oType = new TypeInfo(sTranslatedTypeName, sTypeArguments, sArraySuffix, false, sTypeName, false, false, false, -1, -1, false);
					return;
				}
			}
		}
	}

	/// <summary>
	/// Copies the non-private members of one base into the current class, giving each copy the
	/// current class's names and containing type name. Protected copies go only into the per-class
	/// tables; other non-private copies also go into the by-name tables or nested-type list. The
	/// method ends at once when the base is not cached.
	/// </summary>
	private static void CopyInheritedMembers(string sBaseClassFullName, List<string> oTypeParameterNames, List<string> oTypeArguments, string sSimpleClassName, bool bIsStruct, string sContainingClassName, string sNamespaceName, Dictionary<string, List<MemberVariableEntry>> oVariablesByClass, Dictionary<string, List<MemberVariableEntry>> oVariablesByName, Dictionary<string, List<MemberMethodEntry>> oMethodsByClass, Dictionary<string, List<MemberMethodEntry>> oMethodsByName, Dictionary<string, List<NestedTypeEntry>> oNestedTypesByClass, List<NestedTypeEntry> oNestedTypes)
	{
		int iTypeParams = (oTypeParameterNames == null) ? 0 : oTypeParameterNames.Count;
		if (ClassEntryExists(sBaseClassFullName, iTypeParams) == false)
			return;

		string sCurrentClassName = cs2cpp_expression_globals.gCurrentClassName;
		// Joins namespace, containing class and simple name with dots, leaving out empty parts: N,
		// Outer and D give N.Outer.D, and an empty namespace gives Outer.D.
		string sContainingTypeName = (sNamespaceName.Length > 0 ? sNamespaceName + "." : "") + (sContainingClassName.Length > 0 ? sContainingClassName + "." : "") + sSimpleClassName;

		List<NestedTypeEntry> oOtherNestedTypes = null;
		List<NestedTypeEntry> oOverrideNestedTypes = null;
		List<NestedTypeEntry> oBaseNestedTypes;
		if (oNestedTypesByClass.TryGetValue(sBaseClassFullName, out oBaseNestedTypes))
		{
			foreach (NestedTypeEntry oNested in oBaseNestedTypes)
			{
				// Protected entries are copied into the class table only. Other private entries are
				// skipped.
				if (oNested.IsProtected)
				{
					if (oOverrideNestedTypes == null)
						oOverrideNestedTypes = new List<NestedTypeEntry>();
					oOverrideNestedTypes.Add(oNested);
				}
				else if (oNested.IsPrivate == false)
				{
					if (oOtherNestedTypes == null)
						oOtherNestedTypes = new List<NestedTypeEntry>();
					oOtherNestedTypes.Add(oNested);
				}
			}
		}

		// Protected copies go only into the per-class table. Other copies are also added to the
		// by-name table or list, so protected members are not found through qualified by-name lookup.
		if (oOverrideNestedTypes != null)
		{
			foreach (NestedTypeEntry oNested in oOverrideNestedTypes)
			{
				NestedTypeEntry oCopy = oNested.Copy;
				oCopy.ContainingTypeName = sContainingTypeName;
				// The per-class list for the current class is created on first use.
				if (oNestedTypesByClass.ContainsKey(sCurrentClassName) == false)
					oNestedTypesByClass.Add(sCurrentClassName, new List<NestedTypeEntry>());
				if (oNestedTypesByClass[sCurrentClassName].Contains(oCopy) == false)
					oNestedTypesByClass[sCurrentClassName].Add(oCopy);
			}
		}

		if (oOtherNestedTypes != null)
		{
			foreach (NestedTypeEntry oNested in oOtherNestedTypes)
			{
				NestedTypeEntry oCopy = oNested.Copy;
				oCopy.ContainingTypeName = sContainingTypeName;
				if (oNestedTypesByClass.ContainsKey(sCurrentClassName) == false)
					oNestedTypesByClass.Add(sCurrentClassName, new List<NestedTypeEntry>());
				if (oNestedTypesByClass[sCurrentClassName].Contains(oCopy) == false)
					oNestedTypesByClass[sCurrentClassName].Add(oCopy);
				oNestedTypes.Add(oCopy);
			}
		}

		List<MemberVariableEntry> oOtherVariables = null;
		List<MemberVariableEntry> oOverrideVariables = null;
		List<MemberVariableEntry> oBaseVariables;
		if (oVariablesByClass.TryGetValue(sBaseClassFullName, out oBaseVariables))
		{
			foreach (MemberVariableEntry oVariable in oBaseVariables)
			{
				// Variables are split the same way as nested types: protected ones into one list,
				// other non-private ones into another, private ones dropped.
				if (oVariable.IsProtected)
				{
					if (oOverrideVariables == null)
						oOverrideVariables = new List<MemberVariableEntry>();
					oOverrideVariables.Add(oVariable);
				}
				else if (oVariable.IsPrivate == false)
				{
					if (oOtherVariables == null)
						oOtherVariables = new List<MemberVariableEntry>();
					oOtherVariables.Add(oVariable);
				}
			}
		}

		if (oOverrideVariables != null)
		{
			foreach (MemberVariableEntry oVariable in oOverrideVariables)
			{
				MemberVariableEntry oCopy = oVariable.Copy;
				oCopy.SimpleClassName = sSimpleClassName;
				oCopy.NamespaceName = sNamespaceName;
				oCopy.ContainingTypeName = sContainingTypeName;
				oCopy.InStruct = bIsStruct;
				// A copy whose InheritedFrom was empty ends up as ;N.Base when copied from N.Base.
				oCopy.InheritedFrom = oCopy.InheritedFrom + ";" + sBaseClassFullName;
				// Passing the field by ref lets the helper replace the copy's type in place.
				SubstituteTypeParameter(ref oCopy.VariableType, oTypeParameterNames, oTypeArguments);
				if (oVariablesByClass.ContainsKey(sCurrentClassName) == false)
					oVariablesByClass.Add(sCurrentClassName, new List<MemberVariableEntry>());
				if (oVariablesByClass[sCurrentClassName].Contains(oCopy) == false)
					oVariablesByClass[sCurrentClassName].Add(oCopy);
			}
		}

		if (oOtherVariables != null)
		{
			foreach (MemberVariableEntry oVariable in oOtherVariables)
			{
				MemberVariableEntry oCopy = oVariable.Copy;
				oCopy.SimpleClassName = sSimpleClassName;
				oCopy.NamespaceName = sNamespaceName;
				oCopy.ContainingTypeName = sContainingTypeName;
				oCopy.InStruct = bIsStruct;
				oCopy.InheritedFrom = oCopy.InheritedFrom + ";" + sBaseClassFullName;
				SubstituteTypeParameter(ref oCopy.VariableType, oTypeParameterNames, oTypeArguments);
				if (oVariablesByClass.ContainsKey(sCurrentClassName) == false)
					oVariablesByClass.Add(sCurrentClassName, new List<MemberVariableEntry>());
				if (oVariablesByClass[sCurrentClassName].Contains(oCopy) == false)
					oVariablesByClass[sCurrentClassName].Add(oCopy);
				// Non-protected copies are also indexed by name, so qualified by-name lookups can
				// find them.
				DictionaryHelper.AddToList<MemberVariableEntry>(oVariablesByName, oCopy, oCopy.Name);
			}
		}

		List<MemberMethodEntry> oOtherMethods = null;
		List<MemberMethodEntry> oOverrideMethods = null;
		List<MemberMethodEntry> oBaseMethods;
		if (oMethodsByClass.TryGetValue(sBaseClassFullName, out oBaseMethods))
		{
			foreach (MemberMethodEntry oMethod in oBaseMethods)
			{
				// Constructors and private methods are never inherited.
				if (oMethod.IsConstructor || oMethod.IsPrivate)
					continue;

				// A base method is skipped when the current class already lists one with the same
				// name, parameter count and static flag. Copies from nearer bases are added before
				// deeper bases are processed, so the nearer declaration wins; a current Save(x)
				// blocks a base Save with one parameter but not one with two.
				List<MemberMethodEntry> oCurrentMethods;
				if (oMethodsByClass.TryGetValue(sCurrentClassName, out oCurrentMethods))
				{
					bool bAlreadyDeclared = false;
					foreach (MemberMethodEntry oCurrentMethod in oCurrentMethods)
					{
						if ((oCurrentMethod.ParameterCount == oMethod.ParameterCount) && (oCurrentMethod.IsStatic == oMethod.IsStatic) && (oCurrentMethod.Name == oMethod.Name))
						{
							bAlreadyDeclared = true;
							break;
						}
					}

					if (bAlreadyDeclared)
						continue;
				}

				if (oMethod.IsProtected)
				{
					if (oOverrideMethods == null)
						oOverrideMethods = new List<MemberMethodEntry>();
					oOverrideMethods.Add(oMethod);
				}
				else
				{
					if (oOtherMethods == null)
						oOtherMethods = new List<MemberMethodEntry>();
					oOtherMethods.Add(oMethod);
				}
			}
		}

		if (oOverrideMethods != null)
		{
			foreach (MemberMethodEntry oMethod in oOverrideMethods)
			{
				MemberMethodEntry oCopy = oMethod.Copy;
				oCopy.SimpleClassName = sSimpleClassName;
				oCopy.NamespaceName = sNamespaceName;
				oCopy.ContainingTypeName = sContainingTypeName;
				oCopy.InStruct = bIsStruct;
				oCopy.InheritedFrom = oCopy.InheritedFrom + ";" + sBaseClassFullName;
				// Only the return type is substituted; parameter types are copied as they are.
				if (oCopy.ReturnType != null)
					SubstituteTypeParameter(ref oCopy.ReturnType, oTypeParameterNames, oTypeArguments);
				if (oMethodsByClass.ContainsKey(sCurrentClassName) == false)
					oMethodsByClass.Add(sCurrentClassName, new List<MemberMethodEntry>());
				if (oMethodsByClass[sCurrentClassName].Contains(oCopy) == false)
					oMethodsByClass[sCurrentClassName].Add(oCopy);
			}
		}

		if (oOtherMethods != null)
		{
			foreach (MemberMethodEntry oMethod in oOtherMethods)
			{
				MemberMethodEntry oCopy = oMethod.Copy;
				oCopy.SimpleClassName = sSimpleClassName;
				oCopy.NamespaceName = sNamespaceName;
				oCopy.ContainingTypeName = sContainingTypeName;
				oCopy.InStruct = bIsStruct;
				oCopy.InheritedFrom = oCopy.InheritedFrom + ";" + sBaseClassFullName;
				if (oCopy.ReturnType != null)
					SubstituteTypeParameter(ref oCopy.ReturnType, oTypeParameterNames, oTypeArguments);
				if (oMethodsByClass.ContainsKey(sCurrentClassName) == false)
					oMethodsByClass.Add(sCurrentClassName, new List<MemberMethodEntry>());
				if (oMethodsByClass[sCurrentClassName].Contains(oCopy) == false)
					oMethodsByClass[sCurrentClassName].Add(oCopy);
				// Non-protected method copies are also indexed by name for qualified lookup.
				DictionaryHelper.AddToList<MemberMethodEntry>(oMethodsByName, oCopy, oCopy.Name);
			}
		}
	}

	/// <summary>
	/// Maps the simple-name key to every cached class entry that shares it.
	/// </summary>
	private static Dictionary<string, List<ClassEntry>> mClassEntryCache = new Dictionary<string, List<ClassEntry>>();
	/// <summary>
	/// Remembers names already found to be System-qualified; only positive answers are stored.
	/// </summary>
	private static HashSet<string> mSystemQualifiedNames = new HashSet<string>();
	/// <summary>
	/// FindClassVariable results keyed by the name as given; a null value records a miss.
	/// </summary>
	private static Dictionary<string, MemberVariableEntry> mMemberVariableEntryCache = new Dictionary<string, MemberVariableEntry>();
	/// <summary>
	/// FindClassMethod results keyed by the name as given; a null value records a miss.
	/// </summary>
	private static Dictionary<string, MemberMethodEntry> mMemberMethodEntryCache = new Dictionary<string, MemberMethodEntry>();
	/// <summary>
	/// FindVariable results keyed by expression text; a null value records a failed argument match.
	/// </summary>
	private static Dictionary<string, CachedVariableSearch> mVariableSearchCache = new Dictionary<string, CachedVariableSearch>();
	/// <summary>
	/// GetMemberTypeInfo results; a null value marks a System-qualified name.
	/// </summary>
	private static Dictionary<string, MemberTypeInfo> mMemberTypeInfoCache = new Dictionary<string, MemberTypeInfo>();
	/// <summary>
	/// Visited simple-name and type-count keys for the GetClassHierarchy walk in progress.
	/// </summary>
	private static HashSet<string> mVisitedClasses = new HashSet<string>();

	/// <summary>
	/// Holds the argument and index flags FindVariable computed for a hit, so a cached answer gives
	/// the same out values as a fresh search.
	/// </summary>
	private class CachedVariableSearch
	{
		public MemberVariableEntry Entry;
		public bool WithArguments;
		public bool WithIndex;

		public CachedVariableSearch(MemberVariableEntry oEntry, bool bWithArguments, bool bWithIndex)
		{
			Entry = oEntry;
			WithArguments = bWithArguments;
			WithIndex = bWithIndex;
		}
	}
}
