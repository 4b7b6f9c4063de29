using System;

namespace CSToCPlusPlus
{
	/// <summary>
	/// Static facade over the persisted option store: each property reads its string value under a
	/// fixed key and falls back to a default when the key is absent, so changing a key string
	/// orphans any value saved under the old one.
	/// </summary>
	internal static class ConverterSettings
	{

		private const string m_cLockingConversionKey = "Locking conversion";
		internal static NativeLockConversion LockingConversion
		{
			get
			{
				// Enum.Parse throws if the stored text no longer names a NativeLockConversion
				// member, so renaming an enum member breaks reading previously saved settings.
				return (NativeLockConversion)(Enum.Parse(typeof(NativeLockConversion), DorbevoSettings.GetOptionValue(m_cLockingConversionKey, NativeLockConversion.None.ToString())));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cLockingConversionKey, value.ToString());
			}
		}

		/// <summary>
		/// Used both as the fallback when nothing is stored and as the replacement when the setter
		/// is given an empty string, so the token can never be saved empty through this property.
		/// </summary>
		private const string m_cCustomPrivateFieldPrefixDefault = "private";
		private const string m_cCustomPrivateFieldTokenkey = "Private field token";
		internal static string CustomPrivateFieldPrefix
		{
			get
			{
				return DorbevoSettings.GetOptionValue(m_cCustomPrivateFieldTokenkey, m_cCustomPrivateFieldPrefixDefault);
			}
			set
			{
				string newValue = value;
				// A null value throws here on Length before anything is stored; only the empty
				// string is mapped to the default.
				if (newValue.Length == 0)
				{
					newValue = m_cCustomPrivateFieldPrefixDefault;
				}
				DorbevoSettings.SetOptionValue(m_cCustomPrivateFieldTokenkey, newValue);
			}
		}

		private const string m_cCustomPrivateFieldSuffixKey = "Private field suffix";
		/// <summary>
		/// When true, the token from CustomPrivateFieldPrefix is appended to the name instead of
		/// prepended, so one stored token serves both placements.
		/// </summary>
		internal static bool CustomPrivateFieldSuffix
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cCustomPrivateFieldSuffixKey, "false"));
			}
			set
			{
				// Booleans are stored lowercase ("true"/"false") to match the defaults passed to
				// GetOptionValue; Convert.ToBoolean accepts either case when reading.
				DorbevoSettings.SetOptionValue(m_cCustomPrivateFieldSuffixKey, value.ToString().ToLower());
			}
		}
		internal static string FormatPrivateFieldName(string original)
		{
			if (ConverterSettings.CustomPrivateFieldSuffix)
			{
				return original + ConverterSettings.CustomPrivateFieldPrefix;
			}
			else if (StringHelper.StringStartsWith(original, '@'))
			{
				return ConverterSettings.CustomPrivateFieldPrefix + original.Substring(1);
			}
			else
			{
				return ConverterSettings.CustomPrivateFieldPrefix + original;
			}
		}

		private const string m_cConvertStringParamsToConstReferencesKey = "Convert string params to const references";
		internal static bool ConvertStringParamsToConstReferences
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cConvertStringParamsToConstReferencesKey, "true"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cConvertStringParamsToConstReferencesKey, value.ToString().ToLower());
			}
		}

		private const string m_cAddExceptionHelperClassesKey = "Add exception helper classes";
		internal static bool AddExceptionHelperClasses
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cAddExceptionHelperClassesKey, "true"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cAddExceptionHelperClassesKey, value.ToString().ToLower());
			}
		}

		private const string m_cAddDestructorDeleteForClassMembersKey = "Add destructor delete for class members";
		internal static bool AddDestructorDeleteForClassMembers
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cAddDestructorDeleteForClassMembersKey, "true"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cAddDestructorDeleteForClassMembersKey, value.ToString().ToLower());
			}
		}

		private const string m_cConvertAutomaticPropertiesToFieldsKey = "Convert automatic properties to fields";
		internal static bool ConvertAutomaticPropertiesToFields
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cConvertAutomaticPropertiesToFieldsKey, "false"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cConvertAutomaticPropertiesToFieldsKey, value.ToString().ToLower());
			}
		}

		private const string m_cConvertToTypeAliasesKey = "Convert to type aliases via using";
		internal static bool ConvertToTypeAliases
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cConvertToTypeAliasesKey, "true"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cConvertToTypeAliasesKey, value.ToString().ToLower());
			}
		}

		private const string m_cRemoveUsingSystemStatementsKey = "Remove using system statements";
		internal static bool RemoveUsingSystemStatements
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cRemoveUsingSystemStatementsKey, "true"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cRemoveUsingSystemStatementsKey, value.ToString().ToLower());
			}
		}

		private const string m_cAdjustSyntaxOfAssemblyPropertyReferencesKey = "Adjust syntax of assembly property references";
		internal static bool AdjustSyntaxOfAssemblyPropertyReferences
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cAdjustSyntaxOfAssemblyPropertyReferencesKey, "false"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cAdjustSyntaxOfAssemblyPropertyReferencesKey, value.ToString().ToLower());
			}
		}

		private const string m_cUseForwardClassCompactFormatKey = "Use forward class compact format";
		internal static bool UseForwardClassCompactFormat
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cUseForwardClassCompactFormatKey, "true"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cUseForwardClassCompactFormatKey, value.ToString().ToLower());
			}
		}

		private const string m_cUseBoostForFileAndFoldersKey = "Use boost for file & folder methods";
		internal static bool UseBoostForFileAndFolders
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cUseBoostForFileAndFoldersKey, "true"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cUseBoostForFileAndFoldersKey, value.ToString().ToLower());
			}
		}

		private const string m_cUseBoostForStringKey = "Use boost for string methods";
		internal static bool UseBoostForString
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cUseBoostForStringKey, "true"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cUseBoostForStringKey, value.ToString().ToLower());
			}
		}

		private const string m_cUseBoostOptionalKey = "Use boost::optional";
		internal static bool UseBoostOptional
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cUseBoostOptionalKey, "true"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cUseBoostOptionalKey, value.ToString().ToLower());
				// Changing this option alters which optional header is emitted, so the cached
				// header snippet is rebuilt right after the new value is stored; a setter that
				// skipped this would leave the old header in use.
				NativeHeaderSnippets.RefreshOptionalHeader();
			}
		}

		private const string m_cUseSpacesInNestedGenericListsKey = "Use spaces in nested generic lists";
		internal static bool UseSpacesInNestedGenericLists
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cUseSpacesInNestedGenericListsKey, "false"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cUseSpacesInNestedGenericListsKey, value.ToString().ToLower());
			}
		}

		private const string m_cNativeEnumValuesPrefixWithTypeNameKey = "Prefix native enum values";
		internal static bool NativeEnumValuesPrefixWithTypeName
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cNativeEnumValuesPrefixWithTypeNameKey, "false"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cNativeEnumValuesPrefixWithTypeNameKey, value.ToString().ToLower());
			}
		}

		private const string m_cNativeEnumValueUnderscroresKey = "Native enum values - underscore";
		internal static bool NativeEnumValueUnderscroresKey
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cNativeEnumValueUnderscroresKey, "false"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cNativeEnumValueUnderscroresKey, value.ToString().ToLower());
			}
		}

		private const string m_cNativeEnumValuesAllCapitalsKey = "Native enum values - all caps";
		internal static bool NativeEnumValuesAllCapitals
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cNativeEnumValuesAllCapitalsKey, "false"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cNativeEnumValuesAllCapitalsKey, value.ToString().ToLower());
			}
		}

		private const string m_cStringLiteralMacroKey = "Native string literal macro";
		internal static NativeStringLiteralMacroChoices StringLiteralMacro
		{
			get
			{
				return (NativeStringLiteralMacroChoices)(Enum.Parse(typeof(NativeStringLiteralMacroChoices), DorbevoSettings.GetOptionValue(m_cStringLiteralMacroKey, NativeStringLiteralMacroChoices.None.ToString())));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cStringLiteralMacroKey, value.ToString());
			}
		}

		/// <summary>
		/// Derived, not stored: wide strings are the fallback whenever neither CString nor
		/// std::string is chosen. The two stored flags are independent, so both can be true at
		/// once; nothing here makes them exclusive.
		/// </summary>
		internal static bool UseWStringForNative
		{
			get
			{
				return !UseCStringForNative && !UseStdStringForNative;
			}
		}
		private const string m_cUseStdStringForNativeKey = "Strings to std::string";
		internal static bool UseStdStringForNative
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cUseStdStringForNativeKey, "false"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cUseStdStringForNativeKey, value.ToString().ToLower());
			}
		}
		private const string m_cUseCStringForNativeKey = "Strings to CString";
		internal static bool UseCStringForNative
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cUseCStringForNativeKey, "false"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cUseCStringForNativeKey, value.ToString().ToLower());
			}
		}

		private const string m_cConvertToCPlusInferredTypingKey = "Convert to cplus inferred typing";
		internal static bool ConvertToCPlusInferredTyping
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cConvertToCPlusInferredTypingKey, "true"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cConvertToCPlusInferredTypingKey, value.ToString().ToLower());
			}
		}

		private const string m_cConvertToRangeForLoopsKey = "Convert to range for";
		internal static bool ConvertToRangeForLoops
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cConvertToRangeForLoopsKey, "true"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cConvertToRangeForLoopsKey, value.ToString().ToLower());
			}
		}

		private const string m_cUseNullPtrKey = "Use nullptr for native output";
		internal static bool UseNullPtr
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cUseNullPtrKey, "true"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cUseNullPtrKey, value.ToString().ToLower());
			}
		}

		private const string m_cUseOverrideAndFinalKey = "Use override and final specifiers";
		internal static bool UseOverrideAndFinal
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cUseOverrideAndFinalKey, "true"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cUseOverrideAndFinalKey, value.ToString().ToLower());
			}
		}

		private const string m_cUseStrongEnumsKey = "Convert to strong enums";
		internal static bool UseStrongEnums
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cUseStrongEnumsKey, "true"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cUseStrongEnumsKey, value.ToString().ToLower());
			}
		}

		private const string m_cUseNativeStringConversionProcsKey = "Use C++11 string conversion functions";
		internal static bool UseNativeStringConversionProcs
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cUseNativeStringConversionProcsKey, "true"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cUseNativeStringConversionProcsKey, value.ToString().ToLower());
			}
		}

		private const string m_cUseUnorderedMapForDictionaryKey = "Dictionary to unordered_map";
		internal static bool UseUnorderedMapForDictionary
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cUseUnorderedMapForDictionaryKey, "true"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cUseUnorderedMapForDictionaryKey, value.ToString().ToLower());
				// Like UseBoostOptional, the header snippet depends on this option and is
				// refreshed immediately after the value is written.
				NativeHeaderSnippets.RefreshUnorderedMapHeader();
			}
		}

		private const string m_cUseConstexprKey = "Use constexpr";
		internal static bool UseConstexpr
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cUseConstexprKey, "true"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cUseConstexprKey, value.ToString().ToLower());
			}
		}

		private const string m_cPreserveChainedConstructorsKey = "Preserve same-class constructor chaining";
		internal static bool PreserveChainedConstructors
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cPreserveChainedConstructorsKey, "true"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cPreserveChainedConstructorsKey, value.ToString().ToLower());
			}
		}

		private const string m_cPreserveVerbatimStringLiteralsKey = "Preserve verbatim string literals";
		internal static bool PreserveVerbatimStringLiterals
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cPreserveVerbatimStringLiteralsKey, "true"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cPreserveVerbatimStringLiteralsKey, value.ToString().ToLower());
			}
		}

		private const string m_cAllowInClassInitializationKey = "Allow in-class initialization";
		internal static bool AllowInClassInitialization
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cAllowInClassInitializationKey, "true"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cAllowInClassInitializationKey, value.ToString().ToLower());
			}
		}

		private const string m_cConvertProperyToConstAndReferenceKey = "Use const and reference for properties";
		internal static bool ConvertProperyToConstAndReference
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cConvertProperyToConstAndReferenceKey, "true"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cConvertProperyToConstAndReferenceKey, value.ToString().ToLower());
			}
		}

		private const string m_cMakeGetterMethodsConstKey = "Make getter methods const";
		internal static bool MakeGetterMethodsConst
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cMakeGetterMethodsConstKey, "true"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cMakeGetterMethodsConstKey, value.ToString().ToLower());
			}
		}

		private const string m_cCommentOrMacroRegionDirectivesKey = "Region preprocessor directive";
		internal static NativeCommentOrMacroForRegionDirective CommentOrMacroRegionDirectives
		{
			get
			{
				return (NativeCommentOrMacroForRegionDirective)(Enum.Parse(typeof(NativeCommentOrMacroForRegionDirective), DorbevoSettings.GetOptionValue(m_cCommentOrMacroRegionDirectivesKey, NativeCommentOrMacroForRegionDirective.CommentRegion.ToString())));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cCommentOrMacroRegionDirectivesKey, value.ToString());
			}
		}

		private const string m_cFileSuffixKey = "File suffix";
		/// <summary>
		/// An empty default means no suffix is applied unless the user sets one; unlike the private
		/// field token, an empty value is stored as given.
		/// </summary>
		internal static string FileSuffix
		{
			get
			{
				return DorbevoSettings.GetOptionValue(m_cFileSuffixKey, "");
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cFileSuffixKey, value);
			}
		}

		private const string m_cAddIncludesForAddedTypesKey = "Add include statements for missing types";
		internal static bool AddIncludesForAddedTypes
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cAddIncludesForAddedTypesKey, "false"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cAddIncludesForAddedTypesKey, value.ToString().ToLower());
			}
		}

		private const string m_cAddIncludeStdAfxKey = "Add include stdafx";
		internal static bool AddIncludeStdAfx
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cAddIncludeStdAfxKey, "false"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cAddIncludeStdAfxKey, value.ToString().ToLower());
			}
		}

		private const string m_cIncludeGuardUsePragmaOnceKey = "Use pragma once";
		internal static bool IncludeGuardUsePragmaOnce
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cIncludeGuardUsePragmaOnceKey, "true"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cIncludeGuardUsePragmaOnceKey, value.ToString().ToLower());
			}
		}

		private const string m_cIncludeGuardPrefixKey = "Header guard prefix";
		internal static string IncludeGuardPrefix
		{
			get
			{
				return DorbevoSettings.GetOptionValue(m_cIncludeGuardPrefixKey, "");
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cIncludeGuardPrefixKey, value);
			}
		}

		private const string m_cIncludeGuardSuffixKey = "Header guard suffix";
		internal static string IncludeGuardSuffix
		{
			get
			{
				return DorbevoSettings.GetOptionValue(m_cIncludeGuardSuffixKey, "");
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cIncludeGuardSuffixKey, value);
			}
		}

		private const string m_cConvertArraysToVectorsKey = "Convert arrays to vectors";
		internal static bool ConvertArraysToVectors
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cConvertArraysToVectorsKey, "true"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cConvertArraysToVectorsKey, value.ToString().ToLower());
			}
		}

		private const string m_cPointerCharAfterTypeKey = "Pointer Chars after Type";
		internal static bool PointerCharAfterType
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cPointerCharAfterTypeKey, "false"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cPointerCharAfterTypeKey, value.ToString().ToLower());
			}
		}

		private const string m_cConvertDeclspecPropertiesKey = "__declspec Properties";
		internal static bool ConvertDeclspecProperties
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cConvertDeclspecPropertiesKey, "false"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cConvertDeclspecPropertiesKey, value.ToString().ToLower());
			}
		}

		private const string m_cLowerCaseGetSetKey = "Native property format";
		internal static NativePropertyGeneratedFormat LowerCaseGetSet
		{
			get
			{
				return (NativePropertyGeneratedFormat)(Enum.Parse(typeof(NativePropertyGeneratedFormat), DorbevoSettings.GetOptionValue(m_cLowerCaseGetSetKey, NativePropertyGeneratedFormat.LowerCaseGetSet.ToString())));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cLowerCaseGetSetKey, value.ToString());
			}
		}

		private const string m_cKeepTemplateClassImplementationWithinHeaderFileKey = "Keep template class within header file";
		internal static bool KeepTemplateClassImplementationWithinHeaderFile
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cKeepTemplateClassImplementationWithinHeaderFileKey, "true"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cKeepTemplateClassImplementationWithinHeaderFileKey, value.ToString().ToLower());
			}
		}

		private const string m_cKeepPureVirtualParameterNamesKey = "Keep names for pure virtual parameters";
		internal static bool KeepPureVirtualParameterNames
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cKeepPureVirtualParameterNamesKey, "true"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cKeepPureVirtualParameterNamesKey, value.ToString().ToLower());
			}
		}

		private const string m_cConvertDigitSeparatorsKey = "Convert digit separators";
		internal static bool ConvertDigitSeparators
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cConvertDigitSeparatorsKey, "true"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cConvertDigitSeparatorsKey, value.ToString().ToLower());
			}
		}

		private const string m_cUseNativeSmartPtrKey = "Use std smart pointers";
		internal static bool UseNativeSmartPtr
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cUseNativeSmartPtrKey, "false"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cUseNativeSmartPtrKey, value.ToString().ToLower());
			}
		}

		private const string m_cNativeSmartPointerFlavorKey = "Smart pointer flavor";
		internal static NativeSmartFlavors NativeSmartPointerFlavor
		{
			get
			{
				return (NativeSmartFlavors)(Enum.Parse(typeof(NativeSmartFlavors), DorbevoSettings.GetOptionValue(m_cNativeSmartPointerFlavorKey, NativeSmartFlavors.StdSmartPtr.ToString())));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cNativeSmartPointerFlavorKey, value.ToString());
			}
		}

		/// <summary>
		/// Single-token form: "^" or "*" counts as a smart pointer marker only when smart pointers
		/// are enabled and the current argument is flagged as a pointer candidate; otherwise always
		/// false.
		/// </summary>
		internal static bool IsNativeSmartPointerTypeOrDeclaration(string text)
		{
			if (UseNativeSmartPtr && Converter.AssemblyState.ArgumentCouldBePtrCandidate)
			{
				if (text == "^" || text == "*")
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Two-token form also accepts "^%", and accepts "%" only when the neighboring text is not
		/// all whitespace, so a lone "%" surrounded by spaces is left alone.
		/// </summary>
		internal static bool IsNativeSmartPointerTypeOrDeclaration(string text, string neighboringText)
		{
			if (UseNativeSmartPtr && Converter.AssemblyState.ArgumentCouldBePtrCandidate)
			{
				if (text == "^" || text == "^%")
				{
					return true;
				}
				if (text == "%" && !ConvertedStringHelper.IsAllWhiteSpace(neighboringText))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Empty string when smart pointers are off or the flavor is neither std nor boost; callers
		/// get "" rather than a null.
		/// </summary>
		internal static string NativeSmartPtrVariable
		{
			get
			{
				if (UseNativeSmartPtr)
				{
					if (NativeSmartPointerFlavor == NativeSmartFlavors.StdSmartPtr)
					{
						return "std::shared_ptr";
					}
					else if (NativeSmartPointerFlavor == NativeSmartFlavors.BoostSmartPtr)
					{
						return "boost::shared_ptr";
					}
					return "";
				}
				return "";
			}
		}
		/// <summary>
		/// Factory call matching NativeSmartPtrVariable's flavor, so the variable type and the
		/// construction call always come from the same library.
		/// </summary>
		internal static string NativeSmartPtrFunction
		{
			get
			{
				if (UseNativeSmartPtr)
				{
					if (NativeSmartPointerFlavor == NativeSmartFlavors.StdSmartPtr)
					{
						return "std::make_shared";
					}
					else if (NativeSmartPointerFlavor == NativeSmartFlavors.BoostSmartPtr)
					{
						return "boost::make_shared";
					}
					return "";
				}
				return "";
			}
		}
	}
}
