/*
 * Builds a descriptor of one C# type as it is used in converted code: its C++ and C# names,
 * generic arguments, array shape, and flags that ConvertUsage reads to choose its rewrites. The
 * constructor resolves the name through type mappings or aliases, may turn arrays into vectors,
 * classifies the type, and registers it as used. It also links further descriptors for the array
 * element, the wrapped type of a wrapper, or the first base type, and ConvertUsage follows these
 * in its loop. DetectStandardType turns a standard-library name into one of the container or
 * exception flags.
 */
using System.Collections.Generic;

internal partial class ConvertToCSharpEqRef
{
	/// <summary>
	/// Text that ConvertUsage puts in place of the type name on each pass. It is built from the
	/// final C++ name, generic arguments and array suffix.
	/// </summary>
	private ConvertToCSharpNamespaceRef typeNameReplacement;
	/// <summary>
	/// Descriptor of the same type without the array suffix. It is only set when the array stays a
	/// native array and is not turned into a vector.
	/// </summary>
	internal ConvertToCSharpEqRef ElementTypeRef;
	internal List<MemberConversion> MemberConversions;
	internal bool IsArray;
	internal bool IsGenericType;
	/// <summary>
	/// The number of square-bracket groups in ArraySuffix. It is only set for types that stay
	/// native arrays.
	/// </summary>
	internal int ArrayRank;
	internal bool IsKnownType;
	internal CustomTypeMapping CustomMapping;
	internal KnownTypeInfo KnownType;
	internal bool IsReferenceType;
	internal bool IsNullable;
	internal bool IsEnum;
	internal bool IsComplex;
	internal bool IsString;
	internal bool IsStringBuilder;
	internal bool IsAny;
	internal bool IsTypeInfo;
	internal List<string> CustomMemberReplacements;
	internal bool IsWString;
	internal bool IsException;
	internal bool IsDictionary;
	internal bool IsList;
	internal bool IsArrayConvertedToVector;
	internal bool IsLinkedList;
	internal bool IsDeque;
	internal bool IsStack;
	internal bool IsSet;
	internal bool IsUnorderedSet;
	internal bool IsTuple;
	internal bool IsIterator;
	internal bool IsDeclaredAsIterator;
	/// <summary>
	/// Shared with the caller and with any element descriptor, so changes to its initializer
	/// indices are seen outside.
	/// </summary>
	internal DeclarationContext Declaration;
	internal bool HasRelatedTypes;
	/// <summary>
	/// The descriptor of the first entry in BaseTypes. It is only built for types without generic
	/// arguments.
	/// </summary>
	internal ConvertToCSharpEqRef BaseTypeRef;
	internal bool IsWrapper;
	internal ConvertToCSharpEqRef WrappedTypeRef;
	private bool isSimpleMacroConstant;
	/// <summary>
	/// Static guard against endless recursion. While it is set, a nested constructor does not build
	/// its own base descriptor.
	/// </summary>
	private static bool isResolvingBaseType;
	internal string CppTypeName = "";
	internal string CsTypeName = "";
	internal string CppGenericArguments = "";
	internal string CsGenericArguments = "";
	internal string ArraySuffix = "";
	internal string NullableDefaultValue = "";
	internal ConvertType myCsTypeKind = ConvertType.OtherType;
	internal string PartnerCppNameItCreatesInCs = "";
	internal List<BaseTypeInfo> BaseTypes = new List<BaseTypeInfo>();

	/// <summary>
	/// An empty typeName returns at once. Every field then keeps its initializer and
	/// typeNameReplacement stays unset.
	/// </summary>
	internal ConvertToCSharpEqRef(string typeName, string genericArguments, string arraySuffix, bool isGenericType, string csTypeName, bool isIteratorType, bool cppIsNameForDictionaryKeyCollectionClass, bool cppIsNameForDictionaryValueCollectionClass, DeclarationContext declaration, bool isSimpleMacroConstant)
	{
		if (typeName.Length == 0)
		{
			return;
		}

		bool wasFoundInTypeMappings = false;
		TypeMapping typeMapping = null;
		MemberMappingSet memberMappings = null;
		// The count is taken from the arguments as passed in. Alias resolution and the vector
		// rewrite below change the arguments but not this count.
		int genericArgumentCount = GenericTypeHelper.CountGenericArguments(genericArguments);

		if (isSimpleMacroConstant)
		{
			CppTypeName = typeName;
		}
		else
		{
			wasFoundInTypeMappings = TypeMappings.TryGetMapping(typeName, genericArgumentCount, out typeMapping);
			if (wasFoundInTypeMappings)
			{
				CppTypeName = typeMapping.CppName;
				if (ConvertMode.IsNativeCpp)
				{
					CustomMemberReplacements = CustomTypeMappings.GetMemberReplacements(typeMapping.CppName);
				}
				memberMappings = typeMapping.MemberMappings;
			}
			else
			{
				CppTypeName = typeName;
				// When no mapping matches, an alias for the name replaces both the name and its
				// generic arguments.
				string aliasedType = TypeScope.ResolveAlias(CppTypeName);
				if (aliasedType.Length > 0)
				{
					string aliasedName;
					string aliasedGenericArguments;
					string aliasedArraySuffix;
					TypeNameParser.SplitTypeName(aliasedType, out aliasedName, out aliasedGenericArguments, out aliasedArraySuffix);
					CppTypeName = SourceTypes.QualifyTypeName(aliasedName);
					typeName = CppTypeName;
					genericArguments = aliasedGenericArguments;
				}
			}
		}

		CsTypeName = csTypeName;
		if (genericArguments.Length > 0)
		{
			CsGenericArguments = genericArguments.Replace("::", ".");
			CppGenericArguments = genericArguments;
			TypeConverter.ConvertGenericArguments(ref CppGenericArguments);
		}
		this.isSimpleMacroConstant = isSimpleMacroConstant;
		MemberConversions = TypeUsageConverter.GetMemberConversions(CsTypeName, genericArguments, memberMappings);
		Declaration = declaration;

		// In native C++ mode with the vector option, arrays become nested std::vector. The pending
		// initializer indices move to their Saved fields, so later code does not treat this as a
		// raw array initializer. Otherwise the suffix is kept and the type stays an array.
		if (arraySuffix.Length > 0)
		{
			if (ConversionOptions.ConvertArraysToVectors && ConvertMode.IsNativeCpp)
			{
				if (Declaration.ArrayInitializerIndex > -1)
				{
					Declaration.SavedArrayInitializerIndex = Declaration.ArrayInitializerIndex;
					Declaration.ArrayInitializerIndex = -1;
				}
				else if (Declaration.CollectionInitializerIndex > -1)
				{
					Declaration.SavedCollectionInitializerIndex = Declaration.CollectionInitializerIndex;
					Declaration.CollectionInitializerIndex = -1;
				}

				// One vector level per '['. For int with "[][]", rank is 2, CppGenericArguments
				// becomes "<std::vector<int>>" and CsGenericArguments becomes "<List<int>>".
				int rank = StringUtility.CountChar(arraySuffix, '[', false);
				IsArrayConvertedToVector = true;
				if (rank == 1)
				{
					CppGenericArguments = "<" + CppTypeName + CppGenericArguments + ">";
					CsGenericArguments = "<" + CsTypeName + CsGenericArguments + ">";
				}
				else
				{
					CppGenericArguments = "<" + StringUtility.Repeat(rank - 1, "std::vector<") + CppTypeName + CppGenericArguments + StringUtility.Repeat(rank - 1, ">") + ">";
					CsGenericArguments = "<" + StringUtility.Repeat(rank - 1, "List<") + CsTypeName + CsGenericArguments + StringUtility.Repeat(rank - 1, ">") + ">";
				}
				CppTypeName = "std::vector";
				CsTypeName = "System.Collections.Generic.List";
				// After conversion ArraySuffix stays empty, so no element descriptor is built and
				// ConvertUsage does not treat this as an array.
				arraySuffix = "";
				genericArguments = CsGenericArguments;
			}
			else
			{
				IsArray = true;
				ArraySuffix = arraySuffix;
				ArrayRank = BracketHelper.CountBracketGroups(arraySuffix, BracketKind.Square);
			}
		}

		IsGenericType = isGenericType;

		// Try to figure out what type this is:
		bool isSystemType = false;
		string systemTypeName;
		// A name counts as a framework type only when no mapping matched and the C++ name starts
		// with "System.".
		if (wasFoundInTypeMappings)
		{
			systemTypeName = "";
		}
		else if (TextHelper.StartsWith(CppTypeName, "System."))
		{
			systemTypeName = CppTypeName;
			isSystemType = true;
		}
		else
		{
			systemTypeName = "";
		}

		if (isSystemType)
		{
			IsNullable = systemTypeName == "System.Nullable";
			IsEnum = TypeDatabase.Framework.IsEnum(systemTypeName);
			if (IsEnum)
			{
				IsReferenceType = false;
			}
			else
			{
				IsReferenceType = !BuiltInTypes.IsPrimitiveType(systemTypeName) && !TypeDatabase.Framework.IsValueType(systemTypeName);
				List<BaseTypeInfo> frameworkBaseTypes = TypeDatabase.Framework.GetBaseTypes(systemTypeName);
				if (frameworkBaseTypes != null && frameworkBaseTypes.Count > 0)
				{
					HasRelatedTypes = true;
					foreach (BaseTypeInfo info in frameworkBaseTypes)
					{
						BaseTypes.Add(new BaseTypeInfo(info.Kind, info.Name, info.Namespace, info.FullTypeName, info.Arity, info.DeclaringType, info.Assembly));
					}
				}
			}
		}
		else
		{
			if (wasFoundInTypeMappings)
			{
				IsEnum = typeMapping.Kind == MappedTypeKind.EnumType;
			}
			else
			{
				IsEnum = SourceTypes.IsEnum(CsTypeName);
			}

			// A source type is a reference type unless it is an enum, a mapping marks it as a
			// struct, or the source types list it as a value type.
			IsReferenceType = !IsEnum && (!wasFoundInTypeMappings || typeMapping.Kind != MappedTypeKind.StructType) && !SourceTypes.IsValueType(CppTypeName);

			IsNullable = BuiltInTypes.IsNullableType(CsTypeName);

			List<BaseTypeInfo> sourceBaseTypes = SourceTypes.GetBaseTypes(CsTypeName);
			if (sourceBaseTypes != null && sourceBaseTypes.Count > 0)
			{
				HasRelatedTypes = true;
				foreach (BaseTypeInfo info in sourceBaseTypes)
				{
					BaseTypes.Add(new BaseTypeInfo(info.Kind, info.Name, info.Namespace, info.FullTypeName, info.Arity, info.DeclaringType, info.Assembly));
				}
			}
		}

		// The known-type lookup is skipped for types with base types, enums and nullables. For
		// source names, the first match wins in this order: custom mappings, then the project
		// database, then the framework database.
		if (!HasRelatedTypes && !IsEnum && !IsNullable)
		{
			if (isSystemType)
			{
				KnownType = TypeDatabase.Framework.FindType(systemTypeName, genericArgumentCount);
				IsKnownType = KnownType != null;
			}
			else
			{
				CustomMapping = CustomTypeMappings.FindMapping(CsTypeName, genericArgumentCount);
				IsKnownType = CustomMapping != null;
				if (!IsKnownType)
				{
					KnownType = TypeDatabase.Project.FindType(CsTypeName, genericArgumentCount);
					IsKnownType = KnownType != null;
					if (!IsKnownType)
					{
						KnownType = TypeDatabase.Framework.FindType(CsTypeName, genericArgumentCount);
						IsKnownType = KnownType != null;
					}
				}
			}
		}

		if (IsNullable)
		{
			// A nullable without generic arguments has no underlying type to take a default from,
			// so it is not treated as nullable. For "<int>", the default comes from "int".
			if (CppGenericArguments.Length > 0)
			{
				string underlyingType = BracketHelper.GetBracketContents(CppGenericArguments, 0, BracketKind.Angle);
				NullableDefaultValue = ExpressionRewriter.GetDefaultValue(underlyingType, "");
			}
			else
			{
				IsNullable = false;
			}
		}

		// The used-type record is skipped for framework types, for array initializers still
		// pending, and for generic parameters of the current scope.
		if (!isSystemType && Declaration.ArrayInitializerIndex == -1 && !TypeScope.IsGenericTypeParameter(CppTypeName))
		{
			if (CppGenericArguments.Length > 0)
			{
				UsedTypes.Add(CppTypeName, genericArgumentCount);
			}
			else
			{
				UsedTypes.Add(CppTypeName, 0);
			}
		}

		IsDeclaredAsIterator = isIteratorType;
		// Further classification applies only to types that are not nullable, known or enums.
		if (!IsNullable && !IsKnownType && !IsEnum)
		{
			if (ConvertMode.ConvertStrings)
			{
				IsString = !IsArray && BuiltInTypes.GetBuiltInKind(CsTypeName) == BuiltInTypeKind.String;
			}
			if (ConvertMode.IsNativeCpp)
			{
				// A declared iterator is always an iterator here. Other types count as iterators
				// only by a const_iterator or Enumerator suffix on the name or its arguments.
				IsIterator = isIteratorType || TextHelper.EndsWith(CppTypeName, "::const_iterator") || TextHelper.EndsWith(genericArguments, "::const_iterator") || TextHelper.EndsWith(genericArguments, ".Enumerator");
				if (IsIterator)
				{
					if (CppTypeName == "std::vector")
					{
						myCsTypeKind = ConvertType.GenericList;
					}
					else if (cppIsNameForDictionaryKeyCollectionClass)
					{
						myCsTypeKind = ConvertType.DictionaryKeyCollectionType;
					}
					else if (cppIsNameForDictionaryValueCollectionClass)
					{
						myCsTypeKind = ConvertType.DictionaryValueCollectionType;
					}
					else
					{
						if (isIteratorType && (CppTypeName == "KeyValuePair" || CppTypeName == "System.Collections.Generic.KeyValuePair"))
						{
							myCsTypeKind = ConvertType.DictionaryType;
						}
						else if (TextHelper.StartsWith(CppTypeName, "std::map") || TextHelper.StartsWith(CppTypeName, "std::unordered_map"))
						{
							myCsTypeKind = ConvertType.DictionaryType;
						}
					}
				}
				else if (CsGenericArguments.Length > 0)
				{
					// A non-iterator KeyValuePair with generic arguments is treated as a
					// dictionary iterator.
					if (CppTypeName == "KeyValuePair" || CppTypeName == "System.Collections.Generic.KeyValuePair")
					{
						IsIterator = true;
						myCsTypeKind = ConvertType.DictionaryType;
					}
				}

				// Declared iterators still get the standard-type flags. Types seen as iterators
				// only by suffix do not.
				if (IsDeclaredAsIterator)
				{
					DetectStandardType(CppTypeName);
					if (!isSystemType && !TextHelper.StartsWith(CppTypeName, "std::"))
					{
						TypeUsageConverter.RegisterUsedType(memberMappings, CppTypeName, this, genericArgumentCount, wasFoundInTypeMappings);
					}
				}
				else if (!IsIterator)
				{
					if (CppTypeName.Replace(".", "::") == "std::wstring")
					{
						IsWString = true;
						IsString = true;
					}
					else if (CppTypeName == "StringBuilder")
					{
						IsStringBuilder = true;
					}
					else if (CppTypeName == "std::any")
					{
						IsAny = true;
					}
					else if (CppTypeName == "std::type_info")
					{
						IsTypeInfo = true;
					}
					else
					{
						DetectStandardType(CppTypeName);
						// Names that are neither framework nor std:: types are registered with
						// their member mappings.
						if (!isSystemType && !TextHelper.StartsWith(CppTypeName, "std::"))
						{
							TypeUsageConverter.RegisterUsedType(memberMappings, CppTypeName, this, genericArgumentCount, wasFoundInTypeMappings);
						}
					}
				}
			}
		}

		typeNameReplacement = new ConvertToCSharpNamespaceRef(CppTypeName, CppGenericArguments, ArraySuffix);
		if (ArraySuffix.Length > 0)
		{
			ElementTypeRef = new ConvertToCSharpEqRef(typeName, genericArguments, "", isGenericType, csTypeName, isIteratorType, cppIsNameForDictionaryKeyCollectionClass, cppIsNameForDictionaryValueCollectionClass, declaration, isSimpleMacroConstant);
		}

		// Only generic types can be wrappers. A wrapper returns before the base-type branch, so it
		// never gets a BaseTypeRef.
		if (CppGenericArguments.Length > 0)
		{
			IsWrapper = WrapperTypes.IsSingleValueWrapper(CsTypeName) || WrapperTypes.IsReadOnlyWrapper(CsTypeName);
			if (IsWrapper)
			{
				// A wrapper around an iterator type is not followed and stays an ordinary
				// descriptor.
				if (TextHelper.EndsWith(CppGenericArguments, "::iterator") || TextHelper.EndsWith(CppGenericArguments, "::const_iterator"))
				{
					IsWrapper = false;
					return;
				}
				string wrappedType = GenericTypeHelper.GetFirstGenericArgument(CsGenericArguments);
				if (wrappedType.Length == 0)
				{
					IsWrapper = false;
					return;
				}
				HasRelatedTypes = true;
				string wrappedName;
				string wrappedGenericArguments;
				string wrappedArraySuffix;
				TypeNameParser.SplitTypeName(wrappedType, out wrappedName, out wrappedGenericArguments, out wrappedArraySuffix);
				string wrappedQualifiedName = SourceTypes.QualifyTypeName(wrappedName);
				WrappedTypeRef = new ConvertToCSharpEqRef(wrappedQualifiedName, wrappedGenericArguments, wrappedArraySuffix, false, wrappedName, false, false, false, new DeclarationContext(), this.isSimpleMacroConstant);
				return;
			}
		}
		else if (HasRelatedTypes && !isResolvingBaseType)
		{
			string baseName;
			string baseGenericArguments;
			string baseArraySuffix;
			TypeNameParser.SplitTypeName(BaseTypes[0].FullTypeName, out baseName, out baseGenericArguments, out baseArraySuffix);
			string ownShortName = TypeNameParser.GetShortName(CppTypeName);
			string baseQualifiedName = SourceTypes.QualifyTypeName(baseName);
			// The guard is set when the base has the same short name as this type, so the base's
			// own constructor stops there. The finally block always clears it.
			isResolvingBaseType = baseQualifiedName == ownShortName || TextHelper.EndsWith(baseQualifiedName, "." + ownShortName);
			try
			{
				BaseTypeRef = new ConvertToCSharpEqRef(baseQualifiedName, baseGenericArguments, baseArraySuffix, false, baseName, false, false, false, new DeclarationContext(), this.isSimpleMacroConstant);
			}
			finally
			{
				isResolvingBaseType = false;
			}
		}
	}

	/// <summary>
	/// Dotted names are changed to "::" first, so "std.vector" matches as well. A name that is not
	/// listed leaves every flag unchanged. A listed name sets exactly one flag, and ConvertUsage
	/// reads that flag to pick its member converter.
	/// </summary>
	internal void DetectStandardType(string cppTypeName)
	{
		switch (cppTypeName.Replace(".", "::"))
		{
			default:
				return;
			case "std::exception":
			case "std::invalid_argument":
			case "std::overflow_error":
			case "std::out_of_range":
				IsException = true;
				return;
			case "std::map":
			case "std::unordered_map":
				IsDictionary = true;
				return;
			case "std::vector":
				IsList = true;
				return;
			case "std::list":
				IsLinkedList = true;
				return;
			case "std::deque":
				IsDeque = true;
				return;
			case "std::stack":
				IsStack = true;
				return;
			case "std::set":
				IsSet = true;
				return;
			case "std::unordered_set":
				IsUnorderedSet = true;
				return;
			case "std::complex":
				IsComplex = true;
				return;
			case "std::tuple":
				IsTuple = true;
				return;
		}
	}
}
