using System;
using System.Collections.Generic;
using ClassEntry = ClassCacheEntry;
using BaseTypeReference = BaseTypeEntry;
using ClassType = TypeKind;
using TypeInfo = VariableTypeInfo;

/// <summary>
/// What the type cache reads from the rest of the converter, under the names its code uses: the
/// scope of the current line (DeclarationScope), the type lookups of SyntaxIdentification, the string,
/// type-argument and expression helpers, the member tables of the declarations registry (SourceDeclarationRegistry),
/// and the framework types of the library tables (LibraryTypeTables).
/// </summary>
internal static partial class cs2cpp_ClassesStructsInterfaces
{
	/// <summary>
	/// The entry of a type declared in the source, with its fully qualified name and kind; "" and
	/// TypeKind.None when no cached type has the name.
	/// </summary>
	internal static bool ClassEntryExists(string sClassName, out string sFullName, out ClassType eClassType)
	{
		ClassEntry oEntry = CachedClassEntry(sClassName, -1, out sFullName);
		if (oEntry != null)
		{
			eClassType = oEntry.ClassType;
			return true;
		}

		eClassType = ClassType.None;
		return false;
	}

	/// <summary>
	/// Finds a declared type by a name written inside sNamespaceName (a namespace or class key),
	/// also trying the namespaces of the given using groups. sFullName is "" when none is found.
	/// </summary>
	internal static ClassEntry FindClassEntry(string sClassName, out string sFullName, string sNamespaceName, List<List<string>> oUsingGroups)
	{
		sFullName = "";
		List<ClassEntry> oTypes;
		if ((sClassName.Length > 0) && mClassEntryCache.TryGetValue(Class.GetSimpleClassName(sClassName), out oTypes))
		{
			List<string> oUsings = new List<string>();
			if (oUsingGroups != null)
			{
				foreach (List<string> oGroup in oUsingGroups)
				{
					if (oGroup != null)
						oUsings.AddRange(oGroup);
				}
			}

			ClassEntry oFound = SyntaxIdentification.FindTypeInContext<ClassEntry>(sClassName, -1, oTypes, sNamespaceName, new List<string>(), oUsings);
			if (oFound != null)
			{
				sFullName = oFound.ClassNameFullyQualified;
				return oFound;
			}
		}

		return null;
	}

	/// <summary>
	/// The base class a declared type names, as written in its declaration ("" when the type is
	/// not cached or names no base class).
	/// </summary>
	internal static string GetBaseClassName(string sClassName)
	{
		BaseTypeReference oBaseClass = GetBaseClass(sClassName, -1);
		if (oBaseClass != null)
			return oBaseClass.PossiblyQualifiedName;

		return "";
	}

	/// <summary>
	/// True when sTypeName names sBaseTypeName, or a cached type that derives from it or implements
	/// it.
	/// </summary>
	internal static bool IsSameOrDerivedType(string sTypeName, string sBaseTypeName)
	{
		if ((sTypeName.Length == 0) || (sBaseTypeName.Length == 0))
			return false;

		if (SyntaxIdentification.TypeNamesMatch(sTypeName, sBaseTypeName))
			return true;

		foreach (string sName in GetBaseTypeNames(sTypeName, -1))
		{
			if ((sName == sBaseTypeName) || SyntaxIdentification.TypeNamesMatch(sName, sBaseTypeName))
				return true;
		}

		return false;
	}

	/// <summary>
	/// The scope of the line being converted.
	/// </summary>
	private static class cs2cpp_expression_globals
	{
		/// <summary>
		/// The class key: the namespace and the enclosing types, as "N.Outer.Inner".
		/// </summary>
		internal static string gCurrentClassName
		{
			get
			{
				return DeclarationScope.QualifiedTypeName;
			}
		}

		/// <summary>
		/// The enclosing types without the namespace, as "Outer.Inner".
		/// </summary>
		internal static string gOriginalClassName
		{
			get
			{
				return DeclarationScope.TypeName;
			}
		}

		/// <summary>
		/// The type that contains the current type, without the namespace ("Outer"); "" for a
		/// top-level type.
		/// </summary>
		internal static string gContainingClassName
		{
			get
			{
				return DeclarationScope.ParentTypeName;
			}
		}

		internal static string gFullNamespaceName
		{
			get
			{
				return DeclarationScope.NamespaceName;
			}
		}

		internal static int gNamespaceDepth
		{
			get
			{
				return DeclarationScope.NamespaceDepth;
			}
		}

		/// <summary>
		/// The number of type parameters the current type declares.
		/// </summary>
		internal static int gDeclaredTypeParameterCount
		{
			get
			{
				return DeclarationScope.CurrentTypeParameters.Count;
			}
		}

		/// <summary>
		/// The base types of the open type scopes, innermost first; null when no type is open.
		/// </summary>
		internal static List<string> gBaseClasses
		{
			get
			{
				return DeclarationScope.EnclosingBaseTypes;
			}
		}

		/// <summary>
		/// The member entry caches are keyed by the member name alone and nothing clears them when
		/// the current class changes, so they are kept off: every lookup reads the member tables.
		/// </summary>
		internal static bool gbCachingDisabled
		{
			get
			{
				return true;
			}
		}
	}

	/// <summary>
	/// The languages the code is read in and written to.
	/// </summary>
	private static class App
	{
		internal static CodeLanguage SourceLanguage
		{
			get
			{
				return CSharpSource.SourceCodeType;
			}
		}

		internal static CodeLanguage TargetLanguage
		{
			get
			{
				return CSharpSource.TargetCodeType;
			}
		}
	}

	private static class Language
	{
		internal const CodeLanguage VBCode = CodeLanguage.VBCode;
		internal const CodeLanguage CSharpCode = CodeLanguage.CSharpCode;
		internal const CodeLanguage CPlusCode = CodeLanguage.CPlusCode;
	}

	private static class StringHelperFunctions_NamespaceVersion
	{
		/// <summary>
		/// The position of value as a whole word outside literals, matched case-sensitively; -1 when
		/// absent. The token-rules flag asks for VB tokens, which a C# source never needs.
		/// </summary>
		internal static int IndexOfCaseSensitive(string text, string value, int startIndex, bool allowPartial, bool vbTokenRules, bool dontCheckLiterals)
		{
			return StringFunctions.IndexOfUnqualified(text, value, startIndex, allowPartial, true, dontCheckLiterals);
		}

		internal static void ReplaceWholeWordsOnlyCaseSensitive(ref string text, string oldValue, string newValue, bool replaceAll, bool allowPartial, bool caseSensitive)
		{
			StringFunctions.ReplaceUnqualified(ref text, oldValue, newValue, replaceAll, allowPartial, caseSensitive);
		}
	}

	private static class TokenHelper
	{
		/// <summary>
		/// True for a name or a chain of names joined by '.', "::" or "-&gt;".
		/// </summary>
		internal static bool IsIdentifierChain(string text)
		{
			return CodeLineHelper.IsVariableName(text);
		}

		internal static string GetFirstToken(string text)
		{
			return StringFunctions.GetFirstToken(text);
		}
	}

	private static class Keywords
	{
		internal static string ThisKeyword
		{
			get
			{
				return CSharpKeywords.This;
			}
		}

		internal static string BaseKeyword
		{
			get
			{
				return CSharpKeywords.Base;
			}
		}

		/// <summary>
		/// The getter prefix the options give converted properties ("get", "get_" ...).
		/// </summary>
		internal static string GetterPrefix
		{
			get
			{
				return FrameworkConversionMethods.GetterPrefix;
			}
		}

		/// <summary>
		/// Indexers are recorded under the name "this".
		/// </summary>
		internal static string DefaultIndexerName
		{
			get
			{
				return CSharpKeywords.This;
			}
		}
	}

	private static class AccessorNames
	{
		/// <summary>
		/// "get", as in "getItem" for the indexer.
		/// </summary>
		internal static string GetPrefix
		{
			get
			{
				return CSharpKeywords.Get;
			}
		}
	}

	private static class NameConverter
	{
		/// <summary>
		/// The form a member named like a user type is written in.
		/// </summary>
		internal static string ConvertName(string name)
		{
			return OptionsManager.RenameWithMyConvention(name);
		}
	}

	private static class TypeNameTranslator
	{
		internal static string Translate(string typeName)
		{
			return CSharpSource.GetFrameworkTypeName(typeName);
		}
	}

	private static class ImportsProcessor
	{
		/// <summary>
		/// The namespaces named by the using directives of the source being converted.
		/// </summary>
		internal static List<string> gImportsList
		{
			get
			{
				return LibraryTypeTables.LibraryTypeTable.ImportedNamespaces;
			}
		}
	}

	private static class DictionaryHelper
	{
		/// <summary>
		/// Adds the item to the list kept under the key, creating the list for a new key.
		/// </summary>
		internal static void AddToList<T>(Dictionary<string, List<T>> items, T item, string key)
		{
			List<T> list;
			if (!items.TryGetValue(key, out list))
			{
				list = new List<T>();
				items.Add(key, list);
			}
			list.Add(item);
		}
	}

	private static class ExpressionParser
	{
		/// <summary>
		/// Splits a member expression into its last member and the qualifier before it.
		/// </summary>
		internal static void SplitMemberAccess(ref string expression, out string memberName, out string qualifier, out bool qualified, out bool withArguments)
		{
			ConvSymbols.ParseExpression(ref expression, out memberName, out qualifier, out qualified, out withArguments);
		}

		/// <summary>
		/// True when the expression fits a member of this kind that takes minParameters to
		/// maxParameters arguments; withIndex reports a trailing indexer.
		/// </summary>
		internal static bool MatchesArguments(string expression, MemberCategory kind, string memberName, int maxParameters, int minParameters, bool isProperty, out bool withIndex)
		{
			return ConvSymbols.NgRuleAllowsMemberCheck(expression, kind, memberName, maxParameters, minParameters, isProperty, out withIndex);
		}
	}

	private static class StructureDeclarationSearcher
	{
		internal static T NarrowBasedOnTypeParams<T>(string typeName, int typeParameterCount, List<T> types) where T : IDeclaredType
		{
			return SyntaxIdentification.FindType<T>(typeName, typeParameterCount, types);
		}

		/// <summary>
		/// Resolves the name as it was written where it was declared: relative to the class key
		/// then, its using directives, then the base types then in force.
		/// </summary>
		internal static T NarrowBasedOnContext<T>(string typeName, int typeParameterCount, List<T> types, string qualification, List<string> importsList, List<string> baseClasses) where T : IDeclaredType
		{
			return SyntaxIdentification.FindTypeInContext<T>(typeName, typeParameterCount, types, qualification, baseClasses ?? new List<string>(), importsList ?? new List<string>());
		}

		internal static bool IsSameOrDerivedType(string typeName, string baseTypeName)
		{
			return cs2cpp_ClassesStructsInterfaces.IsSameOrDerivedType(typeName, baseTypeName);
		}

		internal static string GetTypeOfExpression(string expression, bool allowMemberLookup)
		{
			return SyntaxIdentification.GetExpressionType(expression, allowMemberLookup);
		}

		internal static PrimitiveTypeCode GetKnownType(string typeName)
		{
			return SyntaxIdentification.GetPrimitiveTypeCode(typeName);
		}

		internal static string GetKnownTypeName(PrimitiveTypeCode typeCode)
		{
			return SyntaxIdentification.GetSourceTypeName(typeCode);
		}
	}

	private static class Class
	{
		internal static string GetSimpleClassName(string className)
		{
			return CodeLineHelper.GetUnqualifiedName(className);
		}

		internal static string GetQualifier(string expression)
		{
			return NameMatching.GetQualifier(expression);
		}

		internal static void SplitTypeName(string typeText, out string typeName, out string typeArguments, out string arraySuffix)
		{
			CodeLineHelper.SplitAngleTypeParameters(typeText, out typeName, out typeArguments, out arraySuffix);
		}

		/// <summary>
		/// The type of an element of the type: an indexed array loses its first rank ("int[][]"
		/// gives "int[]"), a dictionary-like container gives its value type and another collection
		/// with an indexer its element type. False when the type
		/// has no element type known here.
		/// </summary>
		internal static bool GetElementTypeInfo(TypeInfo type, string expression, bool withIndex, out string typeName, out string typeArguments, out string arraySuffix, bool converted)
		{
			typeName = "";
			typeArguments = "";
			arraySuffix = "";
			if (type.IsArray && withIndex)
			{
				int rankEnd = type.ArraySuffix.IndexOf(']');
				typeName = converted ? type.ConvertedTypeName : type.TypeName;
				typeArguments = converted ? type.ConvertedTypeArguments : type.TypeArguments;
				arraySuffix = rankEnd > -1 ? type.ArraySuffix.Substring(rankEnd + 1) : "";
				return true;
			}
			// As the member walk of the type record (VariableTypeInfo) steps in: a dictionary to its value type
			// (DictionaryValueType), another indexed collection to its element type (ElementType).
			TypeInfo element = type.DictionaryValueType ?? type.ElementType;
			if (element != null)
			{
				typeName = converted ? element.ConvertedTypeName : element.TypeName;
				typeArguments = converted ? element.ConvertedTypeArguments : element.TypeArguments;
				arraySuffix = element.ArraySuffix;
				return true;
			}
			return false;
		}
	}

	private static class TypeParameterHelper
	{
		internal static string GetTypeArgumentAt(string typeArguments, int index)
		{
			return GenericsHelper.GetTypeArgumentAt(typeArguments, index);
		}

		internal static string GetMethodTypeArguments(string expression)
		{
			return GenericsHelper.GetMethodTypeArguments(expression);
		}

		internal static int GetTypeParameterCount(string typeArguments)
		{
			return GenericsHelper.CountTypeArguments(typeArguments);
		}

		internal static List<string> GetTypeArguments(string typeArguments)
		{
			return ConvertCSharpToCPlusPlus.CSharpConverter.GetGenericParameters(typeArguments);
		}

		/// <summary>
		/// Replaces a type that is a type parameter by its argument: a method type parameter from
		/// the call's type arguments, a class type parameter from the qualifier's type. False when
		/// nothing was replaced.
		/// </summary>
		internal static bool SubstituteTypeArguments(bool qualified, string methodTypeArguments, GenericConstraintsVerifier genericFlags, string qualifier, ref string typeName, ref string typeArguments, ref string arraySuffix)
		{
			return CommonUtilities.TryGetSignatureParts(qualified, methodTypeArguments, "", genericFlags.MethodTypeParameterIndex, qualifier, genericFlags.TypeParameterIndex, ref typeName, ref typeArguments, ref arraySuffix);
		}
	}

	/// <summary>
	/// The member tables of the declarations registry for the current method and class.
	/// </summary>
	private static class CurrentMemberLookup
	{
		internal static string GetVariableTypeName(string expression)
		{
			return SourceDeclarationRegistry.GetVariableTypeName(expression);
		}

		internal static string GetMethodReturnTypeName(string expression)
		{
			return SourceDeclarationRegistry.GetMethodReturnTypeName(expression);
		}

		internal static bool GetVariableType(string expression, out string typeName, out string typeArguments, out string arraySuffix)
		{
			return SourceDeclarationRegistry.GetVariableType(expression, out typeName, out typeArguments, out arraySuffix);
		}

		internal static bool GetMethodReturnType(string expression, out string typeName, out string typeArguments, out string arraySuffix)
		{
			return SourceDeclarationRegistry.GetMethodReturnType(expression, out typeName, out typeArguments, out arraySuffix);
		}

		internal static bool GetConvertedVariableType(string expression, out string typeName, out string typeArguments, out string arraySuffix)
		{
			return SourceDeclarationRegistry.GetConvertedVariableType(expression, out typeName, out typeArguments, out arraySuffix);
		}

		internal static bool GetConvertedMethodReturnType(string expression, out string typeName, out string typeArguments, out string arraySuffix)
		{
			return SourceDeclarationRegistry.GetConvertedMethodReturnType(expression, out typeName, out typeArguments, out arraySuffix);
		}
	}

	/// <summary>
	/// The framework classes and interfaces of the library tables (LibraryTypeTables).
	/// </summary>
	private static class KnownTypes
	{
		internal static readonly KnownTypeTable Classes = new KnownTypeTable(false);
		internal static readonly KnownTypeTable Interfaces = new KnownTypeTable(true);
	}

	private class KnownTypeTable
	{
		private readonly bool mHoldsInterfaces;

		internal KnownTypeTable(bool holdsInterfaces)
		{
			mHoldsInterfaces = holdsInterfaces;
		}

		/// <summary>
		/// The library reference type of this table's kind with the name and type-parameter count,
		/// or null.
		/// </summary>
		internal KnownTypeEntry Find(string typeName, int typeParameterCount)
		{
			string qualifiedName;
			if (!LibraryTypeTables.VisualBasicTypes.IsLibraryType(typeName, out qualifiedName) || LibraryTypeTables.VisualBasicTypes.IsInterface(typeName) != mHoldsInterfaces)
			{
				return null;
			}
			Type type = KnownTypeEntry.FindLibraryType(qualifiedName, typeParameterCount);
			if (type == null)
			{
				return null;
			}
			return new KnownTypeEntry(type);
		}
	}

	private class KnownTypeEntry
	{
		internal string ClassNameFullyQualified;
		internal int TypeParameterCount;
		private Type mType;

		internal KnownTypeEntry(Type type)
		{
			mType = type;
			string name = type.FullName ?? type.Name;
			int arityIndex = name.IndexOf('`');
			if (arityIndex > -1)
			{
				name = name.Substring(0, arityIndex);
			}
			ClassNameFullyQualified = name.Replace('+', '.');
			TypeParameterCount = type.IsGenericType ? type.GetGenericArguments().Length : 0;
		}

		/// <summary>
		/// The base class, or null for a type without one.
		/// </summary>
		internal KnownTypeEntry BaseType
		{
			get
			{
				if (mType.BaseType == null)
				{
					return null;
				}
				Type baseType = mType.BaseType.IsGenericType ? mType.BaseType.GetGenericTypeDefinition() : mType.BaseType;
				return new KnownTypeEntry(baseType);
			}
		}

		/// <summary>
		/// Finds a loaded type by its qualified name ("System.Collections.Generic.List") and
		/// type-parameter count; -1 takes the non-generic type, else the one with the fewest type
		/// parameters (up to four).
		/// </summary>
		internal static Type FindLibraryType(string qualifiedName, int typeParameterCount)
		{
			if (typeParameterCount < 0)
			{
				for (int count = 0; count <= 4; count++)
				{
					Type found = FindLibraryType(qualifiedName, count);
					if (found != null)
					{
						return found;
					}
				}
				return null;
			}

			string reflectionName = typeParameterCount > 0 ? qualifiedName + "`" + typeParameterCount.ToString() : qualifiedName;
			foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type type = assembly.GetType(reflectionName, false);
				if (type != null)
				{
					return type;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// One class on the walk up a class hierarchy, with the names its base was written with and the
	/// context it was written in.
	/// </summary>
	internal class ClassHierarchyItem
	{
		internal ClassEntry Entry;
		internal string PossiblyQualifiedName;
		internal string SimpleName;
		internal string ActiveQualificationAtDeclaration;
		internal List<string> ImportsList;
		internal List<string> BaseClasses;

		internal ClassHierarchyItem(ClassEntry entry, string possiblyQualifiedName, string simpleName, string activeQualificationAtDeclaration, List<string> importsList, List<string> baseClasses)
		{
			Entry = entry;
			PossiblyQualifiedName = possiblyQualifiedName;
			SimpleName = simpleName;
			ActiveQualificationAtDeclaration = activeQualificationAtDeclaration;
			ImportsList = importsList;
			BaseClasses = baseClasses;
		}
	}

	/// <summary>
	/// A remembered member type: name, type arguments and array suffix.
	/// </summary>
	private class MemberTypeInfo
	{
		internal string TypeName;
		internal string TypeArguments;
		internal string ArraySuffix;

		internal MemberTypeInfo(string typeName, string typeArguments, string arraySuffix)
		{
			TypeName = typeName;
			TypeArguments = typeArguments;
			ArraySuffix = arraySuffix;
		}
	}
}
