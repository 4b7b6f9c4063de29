/*
 * Exposes each conversion option as a static property backed by DorbevoSettings. A getter reads
 * the option's text under a fixed key, passing a default, and converts it where needed with
 * Convert.ToBoolean or Enum.Parse; a setter writes the value back as text. Nothing is cached, so
 * every read reflects what was last stored. A few members store nothing and are computed from
 * other options: UseWStringForNative, the smart pointer names and flags, and FileSystemLibrary.
 * FormatPrivateFieldName combines two stored options into a field name. The setters for
 * UseBoostOptional and UseUnorderedMapForDictionary also call into NativeHeaderSnippets after
 * storing.
 */
using System;
using NativeLockConversion = LockOption;
using NativeStringLiteralMacroChoices = StringLiteralMacro;
using NativeCommentOrMacroForRegionDirective = RegionHandling;
using NativePropertyGeneratedFormat = PropertyAccessorNaming;
using NativeSmartFlavors = SmartPointerOption;

namespace CSToCPlusPlus
{
	internal static class ConverterSettings
	{

		/// <summary>
		/// Get and set both use this key, so an enum option round-trips through its member name:
		/// the setter stores value.ToString() and the getter parses that text back.
		/// </summary>
		private const string m_cLockingConversionKey = "Locking conversion";
		internal static NativeLockConversion LockingConversion
		{
			get
			{
				// Enum.Parse here is case-sensitive and throws ArgumentException when the stored
				// text names no member of LockOption. The default passed in is the text of None.
				return (NativeLockConversion)(Enum.Parse(typeof(NativeLockConversion), DorbevoSettings.GetOptionValue(m_cLockingConversionKey, NativeLockConversion.None.ToString())));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cLockingConversionKey, value.ToString());
			}
		}

		/// <summary>
		/// Fallback token text. The getter passes it as the default, and the setter puts it in
		/// place of an empty value.
		/// </summary>
		private const string m_cCustomPrivateFieldPrefixDefault = "private";
		private const string m_cCustomPrivateFieldTokenkey = "Private field token";
		/// <summary>
		/// Although the property is named as a prefix, FormatPrivateFieldName appends this token
		/// instead of prepending it while CustomPrivateFieldSuffix is true.
		/// </summary>
		internal static string CustomPrivateFieldPrefix
		{
			get
			{
				return DorbevoSettings.GetOptionValue(m_cCustomPrivateFieldTokenkey, m_cCustomPrivateFieldPrefixDefault);
			}
			set
			{
				string newValue = value;
				// An empty value is replaced, so this setter never stores an empty token. A null
				// value throws NullReferenceException at the Length check, before anything is
				// stored.
				if (newValue.Length == 0)
				{
					newValue = m_cCustomPrivateFieldPrefixDefault;
				}
				DorbevoSettings.SetOptionValue(m_cCustomPrivateFieldTokenkey, newValue);
			}
		}

		private const string m_cCustomPrivateFieldSuffixKey = "Private field suffix";
		internal static bool CustomPrivateFieldSuffix
		{
			get
			{
				// Bool options are stored as "true" or "false" text. Convert.ToBoolean accepts
				// those words in any case and with surrounding blanks, returns false for null, and
				// throws FormatException for any other text instead of falling back to the
				// default.
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cCustomPrivateFieldSuffixKey, "false"));
			}
			set
			{
				// ToLower turns the "True" or "False" that bool.ToString gives into the lowercase
				// form of the defaults passed to GetOptionValue. Every bool setter below does the
				// same.
				DorbevoSettings.SetOptionValue(m_cCustomPrivateFieldSuffixKey, value.ToString().ToLower());
			}
		}
		internal static string FormatPrivateFieldName(string original)
		{
			// In suffix mode the token is appended as it is and original is kept whole, so "count"
			// gives "countprivate" and "@class" gives "@classprivate".
			if (ConverterSettings.CustomPrivateFieldSuffix)
			{
				return original + ConverterSettings.CustomPrivateFieldPrefix;
			}
			else if (OrdinalStringExtensions.StartsWithChar(original, '@'))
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
				// RefreshOptionalHeader is called after the new value is stored, on every
				// assignment, including one that stores the value already held.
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
				// Same round trip as LockingConversion: the option is stored as the member name
				// and parsed back case-sensitively, with the text of None as the default.
				// BehaviorConfig compares this with UnderscoreTMacro before it flags a string
				// literal macro.
				return (NativeStringLiteralMacroChoices)(Enum.Parse(typeof(NativeStringLiteralMacroChoices), DorbevoSettings.GetOptionValue(m_cStringLiteralMacroKey, NativeStringLiteralMacroChoices.None.ToString())));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cStringLiteralMacroKey, value.ToString());
			}
		}

		/// <summary>
		/// Derived, not stored, and it has no setter. Wide strings are selected by turning off both
		/// UseCStringForNative and UseStdStringForNative.
		/// </summary>
		internal static bool UseWStringForNative
		{
			get
			{
				// True only when both stored flags are false. For example, std::string on with
				// CString off gives false, and both on also gives false.
				return !UseCStringForNative && !UseStdStringForNative;
			}
		}
		/// <summary>
		/// This option and the CString option are stored independently, so nothing here stops both
		/// from being true at once.
		/// </summary>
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
				// Like UseBoostOptional, this setter calls into NativeHeaderSnippets after
				// storing, here through RefreshUnorderedMapHeader, and it does so on every
				// assignment.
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
				// The default is the name of CommentRegion rather than a None member. Stored text
				// that is not a RegionHandling member name makes Enum.Parse throw.
				return (NativeCommentOrMacroForRegionDirective)(Enum.Parse(typeof(NativeCommentOrMacroForRegionDirective), DorbevoSettings.GetOptionValue(m_cCommentOrMacroRegionDirectivesKey, NativeCommentOrMacroForRegionDirective.CommentRegion.ToString())));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cCommentOrMacroRegionDirectivesKey, value.ToString());
			}
		}

		private const string m_cFileSuffixKey = "File suffix";
		internal static string FileSuffix
		{
			get
			{
				// String options are stored and returned as given, with no trimming or checks; the
				// default passed here is the empty string.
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
				// The header guard prefix and suffix are separate free-text options, read
				// independently of IncludeGuardUsePragmaOnce; nothing in this class links the
				// three.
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
				// BehaviorConfig reads this on each scan: while it is true, "array<" in converted
				// text marks ArrayUsed.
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
				// The default is the name of LowerCaseGetSet. The property is named after that
				// member but can hold any PropertyAccessorNaming value.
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
				// Master switch for the smart pointer members below. While it is false, both
				// IsNativeSmartPointerTypeOrDeclaration overloads return false,
				// NativeSmartPtrVariable and NativeSmartPtrFunction return "", and
				// UseStdSmartPointers and UseBoostSmartPointers are false, whatever the flavor.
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
				// The flavor is stored on its own and can be read and changed while
				// UseNativeSmartPtr is false. The default is the name of StdSmartPtr.
				return (NativeSmartFlavors)(Enum.Parse(typeof(NativeSmartFlavors), DorbevoSettings.GetOptionValue(m_cNativeSmartPointerFlavorKey, NativeSmartFlavors.StdSmartPtr.ToString())));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cNativeSmartPointerFlavorKey, value.ToString());
			}
		}

		/// <summary>
		/// Decides from a single token whether it marks a pointer to be treated as a smart pointer.
		/// UseNativeSmartPtr and Language.ConversionController.IsNative must both hold; otherwise
		/// every token gives false.
		/// </summary>
		internal static bool IsNativeSmartPointerTypeOrDeclaration(string text)
		{
			if (UseNativeSmartPtr && Language.ConversionController.IsNative)
			{
				// Exact comparison: "^" and "*" match, while "^%", "%" or a token with surrounding
				// spaces does not.
				if (text == "^" || text == "*")
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Overload for a token seen together with neighboring text. Unlike the one-argument form,
		/// it accepts "^%" but not "*".
		/// </summary>
		internal static bool IsNativeSmartPointerTypeOrDeclaration(string text, string neighboringText)
		{
			if (UseNativeSmartPtr && Language.ConversionController.IsNative)
			{
				if (text == "^" || text == "^%")
				{
					return true;
				}
				// A lone "%" counts only when neighboringText has a non-blank character: "%" with
				// "x" gives true, while with "", "  " or null it gives false.
				if (text == "%" && !string.IsNullOrWhiteSpace(neighboringText))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Type name to emit for smart pointers, read again from the two settings on each access.
		/// With the option on and the BoostSmartPtr flavor, it gives "boost::shared_ptr".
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
					// Reached when the option is on but the flavor is neither StdSmartPtr nor
					// BoostSmartPtr.
					return "";
				}
				return "";
			}
		}
		/// <summary>
		/// Mirrors NativeSmartPtrVariable branch for branch but gives the factory function name
		/// instead; adding a flavor means extending both properties the same way.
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

		private const string m_cUseStdOptionalKey = "Use std::optional";
		/// <summary>
		/// Nullable types become std::optional; UseBoostOptional chooses boost::optional instead.
		/// </summary>
		internal static bool UseStdOptional
		{
			get
			{
				// Default false. It is stored under its own key, apart from UseBoostOptional,
				// whose default is true, and nothing in this class decides between the two when
				// both are stored as true.
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cUseStdOptionalKey, "false"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cUseStdOptionalKey, value.ToString().ToLower());
			}
		}

		private const string m_cConvertObjectToStdAnyKey = "Convert object to std::any";
		/// <summary>
		/// 'object' becomes std::any in native output.
		/// </summary>
		internal static bool ConvertObjectToStdAny
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cConvertObjectToStdAnyKey, "false"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cConvertObjectToStdAnyKey, value.ToString().ToLower());
			}
		}

		private const string m_cConvertToLambdasKey = "Convert to C++11 lambdas";
		/// <summary>
		/// Anonymous methods and lambdas become C++11 lambdas.
		/// </summary>
		internal static bool ConvertToLambdas
		{
			get
			{
				// Default true. Like the other bool options, it is read from the store on every
				// access, so an assignment affects all later reads.
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cConvertToLambdasKey, "true"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cConvertToLambdasKey, value.ToString().ToLower());
			}
		}

		private const string m_cUseBraceInitializersForCollectionsKey = "Use brace initializers for collections";
		/// <summary>
		/// Array and collection initializers keep their braces as C++11 brace initializers.
		/// </summary>
		internal static bool UseBraceInitializersForCollections
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cUseBraceInitializersForCollectionsKey, "true"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cUseBraceInitializersForCollectionsKey, value.ToString().ToLower());
			}
		}

		private const string m_cUseForwardClassDeclarationsKey = "Use forward class declarations";
		/// <summary>
		/// Referenced types are forward-declared in headers instead of included.
		/// </summary>
		internal static bool UseForwardClassDeclarations
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cUseForwardClassDeclarationsKey, "true"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cUseForwardClassDeclarationsKey, value.ToString().ToLower());
			}
		}

		private const string m_cMoveNestedTypesToBeginningOfClassKey = "Move nested types to beginning of class";
		/// <summary>
		/// Nested types are moved ahead of the other members, so members can use them.
		/// </summary>
		internal static bool MoveNestedTypesToBeginningOfClass
		{
			get
			{
				// Default true, one of the few options from here on whose default is true rather
				// than false.
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cMoveNestedTypesToBeginningOfClassKey, "true"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cMoveNestedTypesToBeginningOfClassKey, value.ToString().ToLower());
			}
		}

		private const string m_cOmitNamespacesKey = "Omit namespaces";
		/// <summary>
		/// Namespace blocks are left out of the output.
		/// </summary>
		internal static bool OmitNamespaces
		{
			get
			{
				// Default false, so namespace blocks are kept unless this option is set.
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cOmitNamespacesKey, "false"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cOmitNamespacesKey, value.ToString().ToLower());
			}
		}

		private const string m_cUseBoostForeachKey = "Use BOOST_FOREACH";
		/// <summary>
		/// foreach loops become BOOST_FOREACH instead of range-based for loops.
		/// </summary>
		internal static bool UseBoostForeach
		{
			get
			{
				// Default false. It is stored apart from ConvertToRangeForLoops, whose default is
				// true, and nothing here ties the two together.
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cUseBoostForeachKey, "false"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cUseBoostForeachKey, value.ToString().ToLower());
			}
		}

		private const string m_cCopyNonCodeFilesInFolderConversionKey = "Copy non-code files in folder conversion";
		/// <summary>
		/// Folder and project conversions also copy the files that are not converted.
		/// </summary>
		internal static bool CopyNonCodeFilesInFolderConversion
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cCopyNonCodeFilesInFolderConversionKey, "false"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cCopyNonCodeFilesInFolderConversionKey, value.ToString().ToLower());
			}
		}

		private const string m_cUseMapEmplaceKey = "Use map emplace method";
		/// <summary>
		/// Dictionary.Add becomes emplace on the map.
		/// </summary>
		internal static bool UseMapEmplace
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cUseMapEmplaceKey, "true"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cUseMapEmplaceKey, value.ToString().ToLower());
			}
		}

		private const string m_cConvertNullableToPointerKey = "Convert nullable to pointer";
		/// <summary>
		/// Nullable types become pointers instead of optional types.
		/// </summary>
		internal static bool ConvertNullableToPointer
		{
			get
			{
				// Default false. It is stored apart from UseStdOptional and UseBoostOptional, and
				// this class enforces no precedence among the three.
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cConvertNullableToPointerKey, "false"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cConvertNullableToPointerKey, value.ToString().ToLower());
			}
		}

		private const string m_cAddUsingNamespaceStdKey = "Add using namespace std";
		/// <summary>
		/// Adds 'using namespace std;' to the .cpp files.
		/// </summary>
		internal static bool AddUsingNamespaceStd
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cAddUsingNamespaceStdKey, "false"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cAddUsingNamespaceStdKey, value.ToString().ToLower());
			}
		}

		private const string m_cUseStdFileSystemKey = "Use std::filesystem";
		/// <summary>
		/// File and folder methods use std::filesystem when boost is not chosen for them.
		/// </summary>
		internal static bool UseStdFileSystem
		{
			get
			{
				// Stored apart from UseBoostForFileAndFolders. FileSystemLibrary combines the two
				// and lets boost win.
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cUseStdFileSystemKey, "false"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cUseStdFileSystemKey, value.ToString().ToLower());
			}
		}

		private const string m_cPreserveCommentsKey = "Preserve comments";
		/// <summary>
		/// Comments inside otherwise empty blocks are kept.
		/// </summary>
		internal static bool PreserveComments
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cPreserveCommentsKey, "true"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cPreserveCommentsKey, value.ToString().ToLower());
			}
		}

		private const string m_cConvertQueriesKey = "Convert queries";
		/// <summary>
		/// Query expressions are left for the query conversion instead of the statement conversion.
		/// </summary>
		internal static bool ConvertQueries
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cConvertQueriesKey, "false"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cConvertQueriesKey, value.ToString().ToLower());
			}
		}

		private const string m_cKeepEnumBaseTypesKey = "Keep enum base types";
		/// <summary>
		/// The underlying type of an enum is kept in native output.
		/// </summary>
		internal static bool KeepEnumBaseTypes
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cKeepEnumBaseTypesKey, "true"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cKeepEnumBaseTypesKey, value.ToString().ToLower());
			}
		}

		private const string m_cLambdasImplementedWithLocalsPassedByReferenceKey = "Lambdas capture locals by reference";
		/// <summary>
		/// Lambdas capture the enclosing locals by reference ([&]).
		/// </summary>
		internal static bool LambdasImplementedWithLocalsPassedByReference
		{
			get
			{
				// Default true, so capture by reference applies unless this option is stored as
				// false.
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cLambdasImplementedWithLocalsPassedByReferenceKey, "true"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cLambdasImplementedWithLocalsPassedByReferenceKey, value.ToString().ToLower());
			}
		}

		private const string m_cNoteNullableOperationsKey = "Note nullable operations";
		/// <summary>
		/// Arithmetic and comparisons on nullable values get a conversion note.
		/// </summary>
		internal static bool NoteNullableOperations
		{
			get
			{
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cNoteNullableOperationsKey, "true"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cNoteNullableOperationsKey, value.ToString().ToLower());
			}
		}

		private const string m_cUseUnixLineEndingsKey = "Use Unix line endings";
		/// <summary>
		/// Written files use line feeds alone.
		/// </summary>
		internal static bool UseUnixLineEndings
		{
			get
			{
				// Default false. The setter stores lowercase text like every bool option, so the
				// getter's Convert.ToBoolean reads it back without error.
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cUseUnixLineEndingsKey, "false"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cUseUnixLineEndingsKey, value.ToString().ToLower());
			}
		}

		/// <summary>
		/// Derived, not stored: smart pointers are on with the std flavor.
		/// </summary>
		internal static bool UseStdSmartPointers
		{
			get
			{
				// Both derived flags read the two settings again on each access. Since the flavor
				// holds a single value, at most one of them is true, and both are false while
				// UseNativeSmartPtr is off.
				return UseNativeSmartPtr && NativeSmartPointerFlavor == NativeSmartFlavors.StdSmartPtr;
			}
		}

		/// <summary>
		/// Derived, not stored: smart pointers are on with the boost flavor.
		/// </summary>
		internal static bool UseBoostSmartPointers
		{
			get
			{
				return UseNativeSmartPtr && NativeSmartPointerFlavor == NativeSmartFlavors.BoostSmartPtr;
			}
		}

		/// <summary>
		/// The library for file and folder methods, kept in UseBoostForFileAndFolders and
		/// UseStdFileSystem; boost wins when both are stored as true.
		/// </summary>
		internal static FileSystemOption FileSystemLibrary
		{
			get
			{
				// Checked first, so stored boost true with std true reads as BoostFileSystem.
				// Boost false with std true reads as StdFileSystem, and both false reads as None.
				if (UseBoostForFileAndFolders)
				{
					return FileSystemOption.BoostFileSystem;
				}
				return UseStdFileSystem ? FileSystemOption.StdFileSystem : FileSystemOption.None;
			}
			set
			{
				// Both flags are written on every assignment, so at most one is stored as true
				// afterwards. Setting StdFileSystem stores boost false and std true, None clears
				// both, and any value other than the boost or std member reads back as None.
				UseBoostForFileAndFolders = value == FileSystemOption.BoostFileSystem;
				UseStdFileSystem = value == FileSystemOption.StdFileSystem;
			}
		}

		private const string m_cConvertEventsKey = "Convert events";
		/// <summary>
		/// Events and their uses are converted to native C++; when false they are left as written
		/// for a native target.
		/// </summary>
		internal static bool ConvertEvents
		{
			get
			{
				// Default true. Like every bool option here, the setter stores lowercase "true" or
				// "false", matching the form of this default.
				return Convert.ToBoolean(DorbevoSettings.GetOptionValue(m_cConvertEventsKey, "true"));
			}
			set
			{
				DorbevoSettings.SetOptionValue(m_cConvertEventsKey, value.ToString().ToLower());
			}
		}
	}
}
