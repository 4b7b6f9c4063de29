/*
 * Keeps three kinds of lookup data: type names grouped by namespace, indexers found by reflection
 * on types, and library member entries that give replacement text for member expressions. Type and
 * name queries try an exact key first and then fall back to NameMatching.CompareNames. FindEntry
 * is the shared search behind IsPropertyEntry, GetReplacement and TryGetReplacement: it picks
 * candidates by member name, filters them through ConvSymbols, and matches static members by
 * qualifier text and instance members by qualifier type. The primary, secondary and tertiary type
 * entries are filled per namespace and handed to SourceDeclarationRegistry by ApplyToEntries, tier
 * by tier.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

// Registry of known types, indexers and member conversion entries.
internal class TypeRegistry
{
    public TypeRegistry()
    {
    }

    /// <summary>
    /// Entries are grouped by Name; several entries may share it and are later tried in the order
    /// added.
    /// </summary>
    internal void AddEntry(LibraryMemberEntry entry)
    {
        // Creating the list on first use lets later entries with the same Name append instead of
        // replacing. For example, two entries named Count end up in one list of length 2, and
        // FindEntry tries index 0 before index 1.
        if (!entriesByName.ContainsKey(entry.Name))
            entriesByName.Add(entry.Name, new List<LibraryMemberEntry>());
        entriesByName[entry.Name].Add(entry);
    }

    /// <summary>
    /// Primary tier. Unlike the secondary and tertiary adders it has no skip flag, so every call
    /// reaches AddToNamespace.
    /// </summary>
    internal void AddTypeEntry(string namespaceName, LibraryMemberEntry entry)
    {
        AddToNamespace(typeEntries, namespaceName, entry);
    }

    internal void AddSecondaryTypeEntry(string namespaceName, LibraryMemberEntry entry, bool skip)
    {
        // A true skip makes the call a no-op, so callers can pass their condition straight
        // through.
        if (!skip)
            AddToNamespace(secondaryTypeEntries, namespaceName, entry);
    }

    internal void AddTertiaryTypeEntry(string namespaceName, LibraryMemberEntry entry, bool skip)
    {
        if (!skip)
            AddToNamespace(tertiaryTypeEntries, namespaceName, entry);
    }

    /// <summary>
    /// The first entry for a given Name in a namespace wins; later ones are silently dropped.
    /// </summary>
    private static void AddToNamespace(Dictionary<string, Dictionary<string, LibraryMemberEntry>> entries, string namespaceName, LibraryMemberEntry entry)
    {
        if (!entries.ContainsKey(namespaceName))
            entries.Add(namespaceName, new Dictionary<string, LibraryMemberEntry>());
        // The key is entry.Name within one namespace. The same Name in a different namespace gets
        // its own slot.
        if (!entries[namespaceName].ContainsKey(entry.Name))
            entries[namespaceName].Add(entry.Name, entry);
    }

    internal bool IsPropertyEntry(string expression, string qualifier, ref string qualifierType, string memberName, out bool entryFlag)
    {
        entryFlag = false;
        bool isAlternate;
        // Only Properties-category candidates are searched, and preferAlternate is off.
        LibraryMemberEntry entry = FindEntry(expression, MemberCategory.Properties, qualifier, ref qualifierType, memberName, false, out isAlternate);
        // A property matched only in alternate form counts as no match. isAlternate is set only
        // when an entry is returned, so this test rejects found entries only.
        if (isAlternate)
            return false;
        if (entry != null)
        {
            // entryFlag carries the entry's HasSetter. It stays false whenever the method returns
            // false.
            entryFlag = entry.HasSetter;
            return true;
        }
        return false;
    }

    internal bool HasSecondaryTypeEntry(string entryName, string namespaceName)
    {
        // The outer ContainsKey must pass first, because indexing an unknown namespace would throw
        // KeyNotFoundException.
        return secondaryTypeEntries.ContainsKey(namespaceName) && secondaryTypeEntries[namespaceName].ContainsKey(entryName);
    }

    internal void AddType(string typeName, string namespaceName, bool secondary)
    {
        // The namespace is the outer key and typeName is the member string. A fresh RegisteredType
        // is stored only when the pair is new; otherwise GetOrAdd keeps the existing one and this
        // instance is discarded.
        if (secondary)
            secondaryTypesByNamespace.GetOrAdd(new RegisteredType(), namespaceName, typeName);
        else
            typesByNamespace.GetOrAdd(new RegisteredType(), namespaceName, typeName);
    }

    internal RegisteredType GetTypeInfo(string typeName, bool secondary)
    {
        // The lookup uses the reverse map by type name alone, so the namespace plays no part. That
        // map keeps only the first namespace a name was added under, and an unknown name yields
        // default(RegisteredType).
        if (secondary)
            return secondaryTypesByNamespace.GetByValue(typeName);
        return typesByNamespace.GetByValue(typeName);
    }

    /// <summary>
    /// An exact key match is tried before the looser CompareNames comparison; returns an empty string
    /// when nothing matches.
    /// </summary>
    internal string FindTypeName(string typeName, string namespaceName, bool secondary)
    {
        Dictionary<string, RegisteredType> types;
        if (secondary)
            types = secondaryTypesByNamespace.GetValues(namespaceName);
        else
            types = typesByNamespace.GetValues(namespaceName);

        if (types != null)
        {
            if (types.ContainsKey(typeName))
                return typeName;
            // The fallback walks the keys in dictionary enumeration order and returns the first
            // key that CompareNames accepts.
            foreach (string name in types.Keys)
            {
                if (NameMatching.CompareNames(typeName, name))
                    return name;
            }
        }
        // An empty string, not null, means no match, so callers test Length.
        return "";
    }

    internal bool ContainsNamespace(string namespaceName)
    {
        return typesByNamespace.ContainsKey(namespaceName) || secondaryTypesByNamespace.ContainsKey(namespaceName);
    }

    internal bool ContainsType(string typeName, string namespaceName)
    {
        string matchedName;
        return ContainsType(typeName, namespaceName, out matchedName);
    }

    internal bool ContainsType(string typeName, string namespaceName, out string matchedName)
    {
        matchedName = "";
        Dictionary<string, RegisteredType> types = typesByNamespace.GetValues(namespaceName);
        // The secondary set is searched only when the primary set has no bucket for the namespace.
        // If the primary bucket exists but lacks the type, the secondary set is not consulted. For
        // example, with primary System→{List} and secondary System→{Queue}, ContainsType("Queue",
        // "System") is false unless CompareNames pairs Queue with List.
        if (types == null)
            types = secondaryTypesByNamespace.GetValues(namespaceName);

        if (types != null)
        {
            if (types.ContainsKey(typeName))
            {
                matchedName = typeName;
                return true;
            }
            foreach (string name in types.Keys)
            {
                if (NameMatching.CompareNames(typeName, name))
                {
                    matchedName = name;
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Indexers of the type, and for interfaces those of all inherited interfaces, are filed under
    /// the single typeName and namespace. An interface's list therefore combines its own indexers
    /// with its bases' indexers.
    /// </summary>
    internal void AddIndexers(Type type, string namespaceName, string typeName, bool includeAll)
    {
        string adjustedNamespace;
        string adjustedTypeName;
        // The adjusted (underscore-stripped) names are used only when includeAll is set.
        if (includeAll && AssemblyTypeHelper.IsUnderscorePrefixedInterface(type, namespaceName, typeName, out adjustedNamespace, out adjustedTypeName))
        {
            namespaceName = adjustedNamespace;
            typeName = adjustedTypeName;
        }

        AddIndexersOfType(type, namespaceName, typeName, includeAll);
        if (type.IsInterface)
        {
            // GetProperties on an interface does not return inherited interface members, so base
            // interfaces are walked explicitly. GetInterfaces includes indirectly inherited
            // interfaces.
            foreach (Type baseInterface in type.GetInterfaces())
                AddIndexersOfType(baseInterface, namespaceName, typeName, includeAll);
        }
    }

    private void AddIndexersOfType(Type type, string namespaceName, string typeName, bool includeAll)
    {
        MemberInfo[] defaultMembers = type.GetDefaultMembers();
        // Indexers are marked through DefaultMemberAttribute, so a type with no default members is
        // skipped before its properties are enumerated.
        if (defaultMembers == null || defaultMembers.Length == 0)
            return;

        foreach (PropertyInfo property in type.GetProperties(AssemblyTypeHelper.InstanceMembersFlags))
        {
            MethodInfo accessor = AssemblyTypeHelper.GetAccessorMethod(property);
            if (accessor == null)
                continue;

            ParameterInfo[] indexParameters = property.GetIndexParameters();
            // Properties without index parameters are ordinary properties, not indexers.
            if (indexParameters == null || indexParameters.Length == 0)
                continue;

            string baseName;
            string genericPart;
            string arrayPart;
            AssemblyTypeHelper.GetTypeNames(property.PropertyType, out baseName, out genericPart, out arrayPart);

            string propertyTypeName;
            // VB output rewrites the brackets. For example, base Dictionary with generic part
            // <String, Int32> and array part [] becomes Dictionary(Of String, Int32)().
            if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
                propertyTypeName = baseName + genericPart.Replace("<", "(Of ").Replace('>', ')') + arrayPart.Replace('[', '(').Replace(']', ')');
            else
                propertyTypeName = baseName + genericPart + arrayPart;

            // Only the last index parameter can be a params array. indexParameters is known to be
            // non-empty here.
            bool hasParamArray = Attribute.IsDefined(indexParameters[indexParameters.Length - 1], typeof(ParamArrayAttribute));

            // Indexer lists are keyed by typeName alone. The namespace's name list records a type
            // only when its indexer list is first created, so a typeName already filed from
            // another namespace is not added to this namespace.
            if (!indexersByType.ContainsKey(typeName))
            {
                indexersByType.Add(typeName, new List<IndexerInfo>());
                if (!indexedTypesByNamespace.ContainsKey(namespaceName))
                    indexedTypesByNamespace.Add(namespaceName, new List<string>());
                indexedTypesByNamespace[namespaceName].Add(typeName);
            }

            // The value is -1 when the property type is not a generic parameter. Otherwise it is
            // that parameter's position, for example 1 for TValue in a type declared with <TKey,
            // TValue>.
            int genericPosition = property.PropertyType.IsGenericParameter ? property.PropertyType.GenericParameterPosition : -1;
            indexersByType[typeName].Add(new IndexerInfo(property.Name, indexParameters.Length, indexParameters.Length, propertyTypeName, genericPosition, hasParamArray));

            // Without includeAll, the loop stops when the count equals the number of default
            // members. For one default member and a new empty list, it breaks right after the
            // first indexer. The count covers the whole list for typeName, including entries filed
            // earlier, for example from another interface.
            if (indexersByType[typeName].Count == defaultMembers.Length && !includeAll)
                break;
        }
    }

    internal bool HasIndexer(string typeName, string namespaceName)
    {
        return GetIndexers(typeName, namespaceName) != null;
    }

    internal List<IndexerInfo> GetIndexers(string typeName, string namespaceName)
    {
        // The namespace only gates the search. An exact typeName hit is returned even if that type
        // was filed under another namespace, and only the CompareNames fallback is limited to this
        // namespace's names.
        if (indexedTypesByNamespace.ContainsKey(namespaceName))
        {
            if (indexersByType.ContainsKey(typeName))
                return indexersByType[typeName];
            foreach (string name in indexedTypesByNamespace[namespaceName])
            {
                if (NameMatching.CompareNames(typeName, name))
                    return indexersByType[name];
            }
        }
        return null;
    }

    internal List<IndexerInfo> GetIndexers(string typeName)
    {
        // This overload ignores namespaces and does no loose matching.
        if (indexersByType.ContainsKey(typeName))
            return indexersByType[typeName];
        return null;
    }

    internal string GetFirstIndexerText(string typeName)
    {
        // A list is created only together with its first entry, so [0] always exists here. It is
        // the first indexer stored for the type.
        if (indexersByType.ContainsKey(typeName))
            return indexersByType[typeName][0].TypeName;
        return "";
    }

    internal Dictionary<string, List<IndexerInfo>> Indexers
    {
        get
        {
            // This returns the live dictionary, so changes made through it affect every later
            // lookup.
            return indexersByType;
        }
    }

    internal void AddTypeName(string typeName, string namespaceName)
    {
        // MultiDictionary.Add uses the namespace as key and the type name as value. Repeated pairs
        // are ignored.
        typeNames.Add(namespaceName, typeName);
    }

    internal bool HasTypeNames(string namespaceName)
    {
        return typeNames.ContainsKey(namespaceName);
    }

    internal bool ContainsTypeName(string typeName, string namespaceName)
    {
        return ContainsName(typeNames, typeName, namespaceName);
    }

    internal bool IsTypeName(string typeName)
    {
        // This checks the reverse map, so a name registered under any namespace counts.
        return typeNames.ContainsValue(typeName);
    }

    internal void AddOtherTypeName(string typeName, string namespaceName)
    {
        // Same scheme as AddTypeName, kept in a separate store.
        otherTypeNames.Add(namespaceName, typeName);
    }

    internal bool HasOtherTypeNames(string namespaceName)
    {
        return otherTypeNames.ContainsKey(namespaceName);
    }

    internal bool ContainsOtherTypeName(string typeName, string namespaceName)
    {
        return ContainsName(otherTypeNames, typeName, namespaceName);
    }

    internal bool IsOtherTypeName(string typeName)
    {
        return otherTypeNames.ContainsValue(typeName);
    }

    private static bool ContainsName(MultiDictionary names, string typeName, string namespaceName)
    {
        if (names.ContainsKey(namespaceName))
        {
            // ContainsValue spans every namespace. Once this namespace has any names, a typeName
            // registered only under another namespace still returns true; only the CompareNames
            // loop is restricted to this namespace.
            if (names.ContainsValue(typeName))
                return true;
            foreach (string name in names.GetValues(namespaceName).Keys)
            {
                if (NameMatching.CompareNames(typeName, name))
                    return true;
            }
        }
        return false;
    }

    internal bool ApplyToEntries(string typeName, string namespaceName, string text, bool option)
    {
        string matchedTypeName = "";
        // The tiers run tertiary, secondary, then primary, each with its own
        // SourceDeclarationRegistry call. matchedTypeName carries over, so the declaring type
        // first accepted by CompareNames must then match exactly in later tiers. The result is
        // true if any tier matched.
        ApplyToMatchingEntries(tertiaryTypeEntries, typeName, namespaceName, ref matchedTypeName, entry => SourceDeclarationRegistry.AddLibraryMethod(entry, text, option));
        ApplyToMatchingEntries(secondaryTypeEntries, typeName, namespaceName, ref matchedTypeName, entry => SourceDeclarationRegistry.AddLibraryProperty(entry, text, option));
        ApplyToMatchingEntries(typeEntries, typeName, namespaceName, ref matchedTypeName, entry => SourceDeclarationRegistry.AddLibraryField(entry, text, option));
        return matchedTypeName.Length > 0;
    }

    private static void ApplyToMatchingEntries(Dictionary<string, Dictionary<string, LibraryMemberEntry>> entries, string typeName, string namespaceName, ref string matchedTypeName, Action<LibraryMemberEntry> apply)
    {
        if (!entries.ContainsKey(namespaceName))
            return;

        foreach (LibraryMemberEntry entry in entries[namespaceName].Values)
        {
            // Entries whose DeclaringTypeName does not contain typeName are skipped before any
            // name comparison. For example, typeName List passes for List or ArrayList but not for
            // Queue.
            if (OrdinalStringExtensions.IndexOfOrdinal(entry.DeclaringTypeName, typeName) <= -1)
                continue;

            bool matches;
            // Once a name is fixed, only exact equality counts. Only entries of that one declaring
            // type are applied, even where CompareNames would accept others.
            if (matchedTypeName.Length > 0)
                matches = entry.DeclaringTypeName == matchedTypeName;
            else if (NameMatching.CompareNames(typeName, entry.DeclaringTypeName))
            {
                matches = true;
                matchedTypeName = entry.DeclaringTypeName;
            }
            else
                matches = false;

            if (matches)
                apply(entry);
        }
    }

    /// <summary>
    /// Only the leading text of a replacement is returned: the alternate left part, the
    /// type-parameter left part when the entry has a type argument position and the qualifier type
    /// is known, or entry.TypeName. An empty string means nothing matched.
    /// </summary>
    internal string GetReplacement(string expression, string qualifier, ref string qualifierType, string memberName, bool preferAlternate)
    {
        if (expression.Length == 0)
            return "";

        bool isAlternate;
        LibraryMemberEntry entry = FindEntry(expression, MemberCategory.None, qualifier, ref qualifierType, memberName, preferAlternate, out isAlternate);
        if (entry != null)
        {
            string leftPart;
            string middlePart;
            string rightPart;
            // If the alternate parts cannot be built, control falls through to entry.TypeName
            // without trying the type-argument branch.
            if (preferAlternate || isAlternate)
            {
                if (TryGetAlternateParts(entry, out leftPart, out middlePart, out rightPart))
                    return leftPart;
            }
            else if (entry.TypeArgumentPosition > -1 && !string.IsNullOrEmpty(qualifierType) && CodeLineHelper.GetTypeParameterParts(qualifier, entry.TypeArgumentPosition, out leftPart, out middlePart, out rightPart))
            {
                return leftPart;
            }
            return entry.TypeName;
        }
        return "";
    }

    internal bool TryGetReplacement(string expression, string qualifier, ref string qualifierType, string memberName, out string leftPart, out string middlePart, out string rightPart, bool preferAlternate)
    {
        leftPart = "";
        middlePart = "";
        rightPart = "";
        // An empty expression returns false with all three parts empty.
        if (expression.Length == 0)
            return false;

        bool isAlternate;
        LibraryMemberEntry entry = FindEntry(expression, MemberCategory.None, qualifier, ref qualifierType, memberName, preferAlternate, out isAlternate);
        if (entry != null)
        {
            string left;
            string middle;
            string right;
            if (preferAlternate || isAlternate)
            {
                if (TryGetAlternateParts(entry, out left, out middle, out right))
                {
                    leftPart = left;
                    middlePart = middle;
                    rightPart = right;
                    return true;
                }
            }
            else if (entry.TypeArgumentPosition > -1 && !string.IsNullOrEmpty(qualifierType) && CodeLineHelper.GetTypeParameterParts(qualifier, entry.TypeArgumentPosition, out left, out middle, out right))
            {
                leftPart = left;
                middlePart = middle;
                rightPart = right;
                return true;
            }
            // The last fallback returns TypeName, TypeArguments and ArraySuffix as the three
            // parts. Any found entry therefore yields true.
            leftPart = entry.TypeName;
            middlePart = entry.TypeArguments;
            rightPart = entry.ArraySuffix;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Candidates come from the exact member name, or from the name with the getter prefix removed;
    /// the first candidate whose qualifier or qualifier type matches wins.
    /// </summary>
    private LibraryMemberEntry FindEntry(string expression, MemberCategory kind, string qualifier, ref string qualifierType, string memberName, bool preferAlternate, out bool isAlternate)
    {
        isAlternate = false;
        if (entriesByName == null || entriesByName.Count == 0)
            return null;
        if (expression.Length == 0)
            return null;

        List<LibraryMemberEntry> candidates;
        if (entriesByName.ContainsKey(memberName))
            candidates = entriesByName[memberName];
        else
        {
            string prefix = FrameworkConversionMethods.GetterPrefix;
            int prefixLength = prefix.Length;
            // For example, a memberName made of the prefix followed by Count falls back to entries
            // named Count when none carry the full name. The Length check keeps a name equal to
            // the prefix from producing an empty key.
            if (memberName.Length > prefixLength && OrdinalStringExtensions.StartsWithOrdinal(memberName, prefix) && entriesByName.ContainsKey(memberName.Substring(prefixLength)))
                candidates = entriesByName[memberName.Substring(prefixLength)];
            else
                return null;
        }

        for (int i = 0; i < candidates.Count; i++)
        {
            LibraryMemberEntry candidate = candidates[i];
            // MemberCategory.None accepts any category. IsPropertyEntry passes Properties to
            // narrow the search.
            if (kind != MemberCategory.None && kind != candidate.Category)
                continue;

            bool alternate;
            // Candidates rejected by ConvSymbols.NgRuleAllowsMemberCheck are skipped. Its out flag
            // becomes isAlternate if this candidate is returned.
            if (!ConvSymbols.NgRuleAllowsMemberCheck(expression, candidate.Category, memberName, candidate.ParameterCount, candidate.ParameterCount, true, out alternate))
                continue;
            // An alternate-form match is kept only if the candidate allows it or has AlternateText
            // to offer.
            if (alternate && !candidate.AllowsAlternateMatch && candidate.AlternateText.Length == 0)
                continue;

            // Static members are matched by the qualifier text against the declaring type;
            // instance members are matched by the qualifier's type.
            if (candidate.IsStatic)
            {
                if (NameMatching.CompareNames(qualifier, candidate.DeclaringTypeName))
                {
                    isAlternate = alternate;
                    return candidate;
                }
            }
            else
            {
                // qualifierType is computed once, when the first instance candidate is reached,
                // and written back through ref for later candidates and the caller. Null means not
                // yet computed; an empty result means no instance candidate can match.
                if (qualifierType == null)
                    qualifierType = DataTypeExtension.GetExprTypeName(qualifier, true);
                if (qualifierType.Length > 0 && NameMatching.CompareNames(qualifierType, candidate.DeclaringTypeName))
                {
                    isAlternate = alternate;
                    return candidate;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The order of preference is fixed. A non-empty ArraySuffix returns TypeName alone. Otherwise
    /// a non-empty TypeArguments is split around its last type parameter and fails if there is
    /// none. AlternateText is used only when TypeArguments is empty. In every other case the result
    /// is false with all parts empty.
    /// </summary>
    private bool TryGetAlternateParts(LibraryMemberEntry entry, out string leftPart, out string middlePart, out string rightPart)
    {
        leftPart = "";
        middlePart = "";
        rightPart = "";
        string replacement = entry.TypeName;
        string suffix = entry.ArraySuffix;
        string template = entry.TypeArguments;

        if (suffix.Length > 0)
        {
            leftPart = replacement;
            return true;
        }

        if (template.Length > 0)
        {
            string pattern = CodeLineHelper.GetLastTypeParameter(template);
            if (pattern.Length > 0)
            {
                CodeLineHelper.SplitAngleTypeParameters(pattern, out leftPart, out middlePart, out rightPart);
                return true;
            }
        }
        else if (entry.AlternateText.Length > 0)
        {
            leftPart = entry.AlternateText;
            return true;
        }
        return false;
    }

    /// <summary>
    /// These map namespace to type name to RegisteredType. The reverse map lets GetTypeInfo look up
    /// by name without a namespace.
    /// </summary>
    private MultiDictionary<RegisteredType> typesByNamespace = new MultiDictionary<RegisteredType>();
    private MultiDictionary<RegisteredType> secondaryTypesByNamespace = new MultiDictionary<RegisteredType>();
    /// <summary>
    /// These are plain name sets. The inner dictionary values are always null and only the keys
    /// matter.
    /// </summary>
    private MultiDictionary typeNames = new MultiDictionary();
    private MultiDictionary otherTypeNames = new MultiDictionary();
    /// <summary>
    /// Keyed by type name only, so same-named types from different namespaces share one indexer
    /// list.
    /// </summary>
    private Dictionary<string, List<IndexerInfo>> indexersByType = new Dictionary<string, List<IndexerInfo>>();
    private Dictionary<string, List<string>> indexedTypesByNamespace = new Dictionary<string, List<string>>();
    /// <summary>
    /// Candidates grouped by member name for FindEntry, kept in insertion order.
    /// </summary>
    private Dictionary<string, List<LibraryMemberEntry>> entriesByName = new Dictionary<string, List<LibraryMemberEntry>>();
    /// <summary>
    /// Namespace then entry Name for the three tiers, filled by the three AddTypeEntry variants and
    /// read by ApplyToEntries in reverse tier order.
    /// </summary>
    private Dictionary<string, Dictionary<string, LibraryMemberEntry>> typeEntries = new Dictionary<string, Dictionary<string, LibraryMemberEntry>>();
    private Dictionary<string, Dictionary<string, LibraryMemberEntry>> secondaryTypeEntries = new Dictionary<string, Dictionary<string, LibraryMemberEntry>>();
    private Dictionary<string, Dictionary<string, LibraryMemberEntry>> tertiaryTypeEntries = new Dictionary<string, Dictionary<string, LibraryMemberEntry>>();
}

/// <summary>
/// Holds one source element's kind, names, namespace, text and lines. The constructor only assigns
/// its arguments, so Lines refers to the caller's list.
/// </summary>
internal class SourceElement
{
    internal ClassCacheEntry Kind;
    internal string Name;
    internal string FullName;
    internal string NamespaceName;
    internal string Text;
    internal List<List<string>> Lines;

    internal SourceElement(ClassCacheEntry kind, string name, string fullName, string namespaceName, string text, List<List<string>> lines)
    {
        Kind = kind;
        Name = name;
        FullName = fullName;
        NamespaceName = namespaceName;
        Text = text;
        Lines = lines;
    }
}
