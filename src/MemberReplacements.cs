/*
 * Keeps the process-wide registry of member replacement rules, keyed by type names that may carry
 * generic arguments, and fills it from the settings store when the class is first used. Each
 * stored entry is one string of '@'-separated fields, with any '@' inside a value written as a
 * placeholder. Find resolves a type, or its base type, to its rule list. ReplaceConstructorCalls,
 * ReplaceStaticUsages and ReplaceInstanceUsage run rules over code text, and
 * RemoveNameManglePostfix strips the marker the rewrites leave on new names. Replacements hands
 * out deep copies for editing, and SaveToSettings makes an edited dictionary current and writes it
 * back.
 */
using LorriVik;
internal static class MemberReplacements
{
    /// <summary>
    /// Stands in for '@' inside field values, since '@' separates the fields of a stored entry.
    /// </summary>
    private const string AtSignPlaceholder = "DorbevoTempAmpersand";
    /// <summary>
    /// Same text that BuildArgumentList treats as the receiver placeholder in an argument pattern.
    /// </summary>
    internal const string InstanceKeyword = "instance";
    internal const string NameManglePostfix = "DorbevoNameManglePostfix";
    internal const bool IsEnabled = true;
    /// <summary>
    /// Maps each type key, a plain name or a name with generic arguments, to its rules in the order
    /// they were added.
    /// </summary>
    private static System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<MemberReplacement>> replacementsByType;
    static MemberReplacements()
    {
        replacementsByType = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<MemberReplacement>>();
        LoadFromSettings();
    }
    /// <summary>
    /// Removes every occurrence of the marker appended to rewritten names.
    /// </summary>
    internal static void RemoveNameManglePostfix(ref string code)
    {
        code = code.Replace(NameManglePostfix, "");
    }
    /// <summary>
    /// Returns a new list of the current type keys; changing it does not affect the registry.
    /// </summary>
    internal static System.Collections.Generic.List<string> TypeNames
    {
        get
        {
            System.Collections.Generic.List<string> typeNames = new System.Collections.Generic.List<string>();
            foreach (string typeName in replacementsByType.Keys)
            {
                typeNames.Add(typeName);
            }
            return typeNames;
        }
    }
    /// <summary>
    /// Rebuilds the registry from the settings store. Entries with 11 fields lack the two
    /// constructor flags, which are set to false, and 13-field entries carry all values. Entries
    /// with any other field count are skipped, though their type key is still added.
    /// Convert.ToBoolean accepts True and true alike, so both spellings written by SaveToSettings
    /// read back; a non-numeric count field throws FormatException.
    /// </summary>
    internal static void LoadFromSettings()
    {
        replacementsByType.Clear();
        System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> settings = DorbevoSettings.MemberReplacementsList;
        foreach (string typeName in settings.Keys)
        {
            if (!replacementsByType.ContainsKey(typeName))
            {
                replacementsByType.Add(typeName, new System.Collections.Generic.List<MemberReplacement>());
            }
            foreach (string entry in settings[typeName])
            {
                string[] fields = entry.Split(new char[] {
                    '@'
                });
                if (fields.Length == 11)
                {
                    // The 11 fields are source name, instance flag, method flag, parameter count,
                    // target name, target instance flag, pattern flag, target type, instance
                    // argument index, usage flag and pattern.
                    Add(typeName, new MemberReplacement(RestoreAtSigns(fields[0]), System.Convert.ToBoolean(fields[1]), System.Convert.ToBoolean(fields[2]), false, System.Convert.ToInt32(fields[3]), RestoreAtSigns(fields[4]), System.Convert.ToBoolean(fields[5]), System.Convert.ToBoolean(fields[6]), false, RestoreAtSigns(fields[7]), System.Convert.ToInt32(fields[8]), System.Convert.ToBoolean(fields[9]), RestoreAtSigns(fields[10])));
                }
                else
                {
                    if (fields.Length == 13)
                    {
                        // Same order as the 11-field form, with the constructor flag after the
                        // method flag and the target constructor flag after the pattern flag.
                        Add(typeName, new MemberReplacement(RestoreAtSigns(fields[0]), System.Convert.ToBoolean(fields[1]), System.Convert.ToBoolean(fields[2]), System.Convert.ToBoolean(fields[3]), System.Convert.ToInt32(fields[4]), RestoreAtSigns(fields[5]), System.Convert.ToBoolean(fields[6]), System.Convert.ToBoolean(fields[7]), System.Convert.ToBoolean(fields[8]), RestoreAtSigns(fields[9]), System.Convert.ToInt32(fields[10]), System.Convert.ToBoolean(fields[11]), RestoreAtSigns(fields[12])));
                    }
                }
            }
        }
    }
    private static string RestoreAtSigns(string value)
    {
        return value.Replace(AtSignPlaceholder, "@");
    }
    /// <summary>
    /// Appends a rule under typeName, creating the list on first use; duplicates are not checked
    /// here.
    /// </summary>
    internal static void Add(string typeName, MemberReplacement replacement)
    {
        if (!replacementsByType.ContainsKey(typeName))
        {
            replacementsByType.Add(typeName, new System.Collections.Generic.List<MemberReplacement>());
        }
        replacementsByType[typeName].Add(replacement);
    }
    /// <summary>
    /// Returns a deep copy of new lists holding Copy of each rule, so an editor can change it
    /// freely before passing it to SaveToSettings.
    /// </summary>
    internal static System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<MemberReplacement>> Replacements
    {
        get
        {
            System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<MemberReplacement>> copy = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<MemberReplacement>>();
            foreach (string typeName in replacementsByType.Keys)
            {
                copy.Add(typeName, new System.Collections.Generic.List<MemberReplacement>());
                foreach (MemberReplacement replacement in replacementsByType[typeName])
                {
                    copy[typeName].Add(replacement.Copy);
                }
            }
            return copy;
        }
    }
    /// <summary>
    /// Reports whether typeName has a matching rule; an unknown type gives false. A constructor
    /// query matches any constructor rule with the same parameter count and ignores the name and
    /// the instance and method flags. Other queries need the same name, instance flag, method flag
    /// and parameter count.
    /// </summary>
    internal static bool Contains(string typeName, string memberName, bool isInstanceMember, bool isMethod, bool isConstructor, int parameterCount)
    {
        if (replacementsByType.ContainsKey(typeName))
        {
            foreach (MemberReplacement replacement in replacementsByType[typeName])
            {
                if (isConstructor)
                {
                    if (replacement.IsConstructor && replacement.ParameterCount == parameterCount)
                    {
                        return true;
                    }
                }
                else
                {
                    if (replacement.SourceMemberName == memberName && replacement.IsInstanceMember == isInstanceMember && replacement.IsMethod == isMethod && replacement.ParameterCount == parameterCount)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    internal static void SaveToSettings(System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<MemberReplacement>> replacements)
    {
        // The passed dictionary becomes the registry itself, so later changes the caller makes to
        // it show up in the rewrites.
        replacementsByType = replacements;
        System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> settings = DorbevoSettings.MemberReplacementsList;
        settings.Clear();
        foreach (string typeName in replacementsByType.Keys)
        {
            settings.Add(typeName, new System.Collections.Generic.List<string>());
            foreach (MemberReplacement replacement in replacementsByType[typeName])
            {
                // Fields are written in the 13-field order LoadFromSettings reads. The target
                // instance, pattern and target constructor flags are lowercased; the other flags
                // keep bool.ToString's True or False.
                string entry = replacement.SourceMemberName.Replace("@", AtSignPlaceholder) + "@" + replacement.IsInstanceMember.ToString() + "@" + replacement.IsMethod.ToString() + "@" + replacement.IsConstructor.ToString() + "@" + replacement.ParameterCount.ToString() + "@" + replacement.TargetMemberName.Replace("@", AtSignPlaceholder) + "@" + replacement.TargetIsInstanceMember.ToString().ToLower() + "@" + replacement.HasArgumentPattern.ToString().ToLower() + "@" + replacement.TargetIsConstructor.ToString().ToLower() + "@" + replacement.TargetTypeName.Replace("@", AtSignPlaceholder) + "@" + replacement.InstanceArgumentIndex.ToString() + "@" + replacement.FlagsUsage.ToString() + "@" + replacement.ArgumentPattern.Replace("@", AtSignPlaceholder);
                settings[typeName].Add(entry);
            }
        }
    }
    /// <summary>
    /// Same lookup with no base type to fall back on.
    /// </summary>
    internal static System.Collections.Generic.List<MemberReplacement> Find(string typeName, string typeArguments)
    {
        BaseTypeEntry baseType = null;
        return Find(typeName, typeArguments, baseType);
    }
    /// <summary>
    /// Returns the rule list of the first key, in dictionary order, whose type matches typeName or
    /// whose name equals baseType.QualifiedName, or null if none does. Generic arguments must agree
    /// in presence and count. Pairwise, each must be "?", identical text, or map to the same
    /// non-default PrimitiveTypeCode. For a key with arguments &lt;?, int&gt;, type arguments
    /// (string, int) match, while no arguments or three do not. The returned list is the stored
    /// one, not a copy.
    /// </summary>
    internal static System.Collections.Generic.List<MemberReplacement> Find(string typeName, string typeArguments, BaseTypeEntry baseType)
    {
        string[] typeArgumentItems = TypeReplacementDictionary.SplitAndClean(typeArguments);
        string[] baseTypeArgumentItems;
        if (baseType != null)
        {
            baseTypeArgumentItems = TypeReplacementDictionary.SplitAndClean(baseType.TypeArguments);
        }
        else
        {
            baseTypeArgumentItems = null;
        }
        foreach (string key in replacementsByType.Keys)
        {
            string keyTypeName;
            string keySuffix = "";
            string[] keyTypeArguments = null;
            TypeReplacementDictionary.SplitNameAndGenerics(key, out keyTypeName, out keySuffix, out keyTypeArguments);
            // The type itself is compared with TypeNamesMatch, while the base type below needs an
            // exactly equal name.
            if (SyntaxIdentification.TypeNamesMatch(typeName, keyTypeName))
            {
                bool mismatch = false;
                if (keyTypeArguments == null && typeArgumentItems != null)
                {
                    mismatch = true;
                }
                else
                {
                    if (keyTypeArguments != null && typeArgumentItems == null)
                    {
                        mismatch = true;
                    }
                    else
                    {
                        if (keyTypeArguments != null && typeArgumentItems != null)
                        {
                            if (keyTypeArguments.Length == typeArgumentItems.Length)
                            {
                                for (int index = 0; index < keyTypeArguments.Length; index++)
                                {
                                    string keyArgument = keyTypeArguments[index].Trim();
                                    string argument = typeArgumentItems[index].Trim();
                                    if (!(keyArgument == "?") && !(argument == keyArgument))
                                    {
                                        PrimitiveTypeCode argumentKind = SyntaxIdentification.GetPrimitiveTypeCode(argument);
                                        PrimitiveTypeCode keyArgumentKind = SyntaxIdentification.GetPrimitiveTypeCode(keyArgument);
                                        // Differing names whose argument code is the default never
                                        // match, whatever the key's code is.
                                        if (argumentKind == default(PrimitiveTypeCode) || argumentKind != keyArgumentKind)
                                        {
                                            mismatch = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                mismatch = true;
                            }
                        }
                    }
                }
                if (!mismatch)
                {
                    return replacementsByType[key];
                }
            }
            if (baseType != null && baseType.QualifiedName == keyTypeName)
            {
                bool baseMismatch = false;
                if (keyTypeArguments == null && baseTypeArgumentItems != null)
                {
                    baseMismatch = true;
                }
                else
                {
                    if (keyTypeArguments != null && baseTypeArgumentItems == null)
                    {
                        baseMismatch = true;
                    }
                    else
                    {
                        if (keyTypeArguments != null && baseTypeArgumentItems != null)
                        {
                            if (keyTypeArguments.Length == baseTypeArgumentItems.Length)
                            {
                                for (int index = 0; index < keyTypeArguments.Length; index++)
                                {
                                    string keyArgument = keyTypeArguments[index].Trim();
                                    string argument = baseTypeArgumentItems[index].Trim();
                                    if (!(keyArgument == "?") && !(argument == keyArgument))
                                    {
                                        PrimitiveTypeCode argumentKind = SyntaxIdentification.GetPrimitiveTypeCode(argument);
                                        PrimitiveTypeCode keyArgumentKind = SyntaxIdentification.GetPrimitiveTypeCode(keyArgument);
                                        if (argumentKind == default(PrimitiveTypeCode) || argumentKind != keyArgumentKind)
                                        {
                                            baseMismatch = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                baseMismatch = true;
                            }
                        }
                    }
                }
                if (!baseMismatch)
                {
                    return replacementsByType[key];
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Runs every constructor rule over code for its type key. For a dotted key such as A.B.C it
    /// also tries the text after the last dot, C, when TypeNamesMatch accepts it as the same type.
    /// </summary>
    internal static void ReplaceConstructorCalls(ref string code)
    {
        foreach (string typeName in replacementsByType.Keys)
        {
            foreach (MemberReplacement replacement in replacementsByType[typeName])
            {
                if (replacement.IsConstructor)
                {
                    replacement.ReplaceConstructorCalls(ref code, typeName);
                    int lastDot = typeName.LastIndexOf('.');
                    if (lastDot > -1)
                    {
                        string shortName = typeName.Substring(lastDot + 1);
                        if (SyntaxIdentification.TypeNamesMatch(shortName, typeName))
                        {
                            replacement.ReplaceConstructorCalls(ref code, shortName);
                        }
                    }
                }
            }
        }
    }
    internal static void ReplaceStaticUsages(ref string code, System.Collections.Generic.List<string> lines, int lineIndex)
    {
        // An empty or null registry returns at once with code untouched.
        if (replacementsByType == null || replacementsByType.Count == 0)
        {
            return;
        }
        CodeOrigin scope;
        foreach (string typeName in replacementsByType.Keys)
        {
            // Java sources are searched as user code; otherwise keys starting with "System." are
            // searched as system assembly code, and all others with the default origin.
            if (CSharpSource.SourceCodeType == CodeLanguage.JavaCode)
            {
                scope = CodeOrigin.UserCode;
            }
            else
            {
                scope = OrdinalStringExtensions.StartsWithOrdinal(typeName, "System.") ? CodeOrigin.SystemAssemblyCode : default(CodeOrigin);
            }
            foreach (MemberReplacement replacement in replacementsByType[typeName])
            {
                // Only static, non-constructor rules are applied here; the other rules have their
                // own passes.
                if (!replacement.IsInstanceMember && !replacement.IsConstructor)
                {
                    replacement.ReplaceStaticUsages(ref code, typeName, lines, lineIndex, scope);
                }
            }
        }
    }
    /// <summary>
    /// Tries the given rules in order and stops at the first instance rule that rewrites the access
    /// at position, returning whether any did. Rules for static members are skipped, and a null or
    /// empty list gives false.
    /// </summary>
    internal static bool ReplaceInstanceUsage(ref string code, System.Collections.Generic.List<MemberReplacement> replacements, string instanceExpression, ref int start, ref int position, System.Collections.Generic.List<string> lines, ref int lineIndex, System.Text.StringBuilder output)
    {
        if (replacements == null || replacements.Count == 0)
        {
            return false;
        }
        bool replaced = false;
        foreach (MemberReplacement replacement in replacements)
        {
            if (replacement.IsInstanceMember && replacement.ReplaceInstanceOccurrence(ref code, instanceExpression, ref start, ref position, lines, ref lineIndex, output))
            {
                replaced = true;
                break;
            }
        }
        return replaced;
    }
}
