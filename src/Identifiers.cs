using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// This class types identifier names.
/// </summary>
/// <remarks>
/// Identifier names are stored inside tables.  The first table stores a list of identifier names that are known to
/// be instances of types defined in the current document or in the "using/Imports" clauses of the file.  A second
/// list stores identifier names that are needed by the converter.
/// </remarks>
internal static class Identifiers
{
    /// <summary>
    /// An internal list of all identifiers known to be instances of types (class, interfaces, structures, etc.) of the
    /// current document and its "using" clauses. The key is the fully qualified type name.
    /// </summary>
    private static Dictionary<string, IdentifierMembers> internalIdentifiers = new Dictionary<string, IdentifierMembers>();

    /// <summary>
    /// An external list of all identifiers and their qualifying types for namespaces and types not defined in the
    /// current document or its "using" clauses.
    /// </summary>
    private static IdentifierMembers externalIdentifiers = new IdentifierMembers();

    /// <summary>
    /// The identifiers memory list.
    /// </summary>
    private static List<string> identifiersMemory = new List<string>();

    /// <summary>
    /// List of all variable identifiers.
    /// </summary>
    private static List<VariableIdentifier> variableIdentifiers = new List<VariableIdentifier>();

    /// <summary>
    /// Dereferences all internal tables.
    /// </summary>
    internal static void Destructor()
    {
        // Only the memory list and the variable identifiers are cleared here. The type tables are
        // left alone and are reset by Initialize.
        identifiersMemory.Clear();
        variableIdentifiers.Clear();
    }    

    /// <summary>
    /// Resets the external list and removes the identifier types that are not in the System or Microsoft namespaces.
    /// </summary>
    internal static void Initialize()
    {
        // The external list is rebuilt on every call, so members added with an empty type last
        // only until the next Initialize.
        externalIdentifiers = new IdentifierMembers();

        // Java and C++ sources keep no types between runs. Other sources keep only the framework
        // prefixes listed below.
        if (App.SourceLanguage == CodeLanguage.JavaCode || App.SourceLanguage == CodeLanguage.CPlusCode)
        {
            internalIdentifiers.Clear();
        }
        else
        {
            // only keep System and Microsoft namespaces
            var removals = new HashSet<string>();
            // Keys are gathered first and removed in a second pass, because removing from a
            // Dictionary while enumerating its keys throws InvalidOperationException.
            foreach (var key in internalIdentifiers.Keys)
                if (!StringFunctions.StartsWith(key, "System") && !StringFunctions.StartsWith(key, "Microsoft.Win32") && !StringFunctions.StartsWith(key, "Microsoft.VisualBasic") && !StringFunctions.StartsWith(key, "Microsoft.SqlServer"))
                    removals.Add(key);
            foreach (var key in removals)
                internalIdentifiers.Remove(key);
        }
    }

    /// <summary>
    /// If an "excluded" namespace or an externally referenced assembly has been loaded into the document then this
    /// overload of "ClassHasMember" returns whether a member of an identifier from the "excluded" namespace or
    /// external assembly matches the specified identifier name.
    /// </summary>
    /// <param name="name">Name of member to check if a member of identifiers.</param>
    internal static bool ClassHasMember(string name)
    {
        // C++ source names are stored with "." in place of "::" (see AddMember), so the name must
        // be converted the same way before lookup.
        if (App.SourceLanguage == CodeLanguage.CPlusCode)
            return internalIdentifiers.ContainsKey(name.Replace("::", "."));
        else if (App.TargetLanguage == CodeLanguage.CPlusCode)
            return internalIdentifiers.ContainsKey(name.Replace("::", ".")) || (App.SourceLanguage != CodeLanguage.JavaCode && internalIdentifiers.ContainsKey("System" + "." + name.Replace("::", ".")));
        else
            return internalIdentifiers.ContainsKey(name);
    }

    /// <summary>
    /// Adds a member to an identifier in the identifiers dictionary.
    /// </summary>
    /// <param name="qualifiedType">Type of identifier.</param>
    /// <param name="member">Member of identifier type.</param>
    /// <param name="returnType">Return type of the member.</param>
    internal static void AddMember(string qualifiedType, string member, string returnType)
    {
        // A null or empty type sends the member to the external list. The return type is dropped
        // on this path, so ExternalHasMember returns whatever IdentifierMembers gives for a member
        // stored without one.
        if (qualifiedType == null || qualifiedType.Length == 0)
        {
            externalIdentifiers.AddMember(member);
            return;
        }

        // This normalises "::" to "." so the keys match the lookups in ClassHasMember(string) and
        // LookupIdentifier.
        if (App.SourceLanguage == CodeLanguage.CPlusCode)
        {
            qualifiedType = qualifiedType.Replace("::", ".");
            member = member.Replace("::", ".");
        }

        if (!internalIdentifiers.ContainsKey(qualifiedType))
        {
            // A type gets its entry the first time one of its members is added.
            internalIdentifiers.Add(qualifiedType, new IdentifierMembers());
        }

        internalIdentifiers[qualifiedType].AddMember(member);
        // The member and its return type are added in two separate calls, so the pairing that
        // GetReturnType reads depends on these two calls staying together and in this order.
        internalIdentifiers[qualifiedType].AddReturnType(returnType);
    }

    /// <summary>
    /// Determines whether an identifier type has the specified member.
    /// </summary>
    /// <param name="name">Member name to check for in identifier type.</param>
    /// <param name="qualifiedType">Type of identifier</param>
    /// <param name="returnType">Identifier return type</param>
    internal static bool ClassHasMember(string name, string qualifiedType, out string returnType)
    {
        // qualifiedType must not be null, because Dictionary.ContainsKey throws
        // ArgumentNullException on a null key.
        if (internalIdentifiers.ContainsKey(qualifiedType) && internalIdentifiers[qualifiedType].HasMember(name))
        {
            returnType = internalIdentifiers[qualifiedType].GetReturnType(name);
            return true;
        }

        // On a miss the out value is an empty string, never null.
        returnType = "";
        return false;
    }

    /// <summary>
    /// Determines whether an external list has the specified member.
    /// </summary>
    /// <param name="name">Member name to check for in identifier type.</param>
    internal static bool ExternalHasMember(string name, out string returnType)
    {
        if (externalIdentifiers.HasMember(name))
        {
            returnType = externalIdentifiers.GetReturnType(name);
            return true;
        }

        returnType = "";
        return false;
    }

    /// <summary>
    /// Returns the types of identifiers with the specified member.
    /// </summary>
    /// <param name="name">Member name to check for an qualifying identifier type.</param>
    internal static List<string> GetTypesWithMember(string name)
    {
        var identifiers = new List<string>();

        // The result follows the dictionary's enumeration order. It is empty when no type has the
        // member.
        foreach (var kvp in internalIdentifiers)
        {
            if (kvp.Value.HasMember(name))
            {
                identifiers.Add(kvp.Key);
            }
        }
        return identifiers;
    }

    /// <summary>
    /// Returns a list of the members for the identifier type.
    /// </summary>
    /// <param name="qualifiedType">Qualifying identifier</param>
    internal static List<string> GetMembers(string qualifiedType)
    {
        if (internalIdentifiers.ContainsKey(qualifiedType))
            return internalIdentifiers[qualifiedType].Members;
        else
            return new List<string>();
    }

    /// <summary>
    /// Looks up identifier in table to determine if it exists and adds it to the table.
    /// </summary>
    /// <param name="variableDeclarationRequest">Identifier string that actually contains the declaration, type and identifier name.</param>
    /// <param name="qualifiedType">Type of identifier.</param>
    internal static bool LookupIdentifier(string variableDeclarationRequest, out string qualifiedType)
    {
        qualifiedType = "";

        // first break down variable request into type and name.
        string identifierName, declarationType;

        DeclarationRequest.Split(variableDeclarationRequest, out identifierName, out declarationType);

        // Check if identifier type exists
        bool found = false;

        // If the whole name is itself a known type, nothing is recorded and the method returns
        // false.
        if (!internalIdentifiers.ContainsKey(identifierName))
        {
            // The name is split at its last dot. For "A.B.Count" the type is "A.B" and the member
            // is "Count". A name with no dot skips straight to the extension-method check.
            var last = identifierName.LastIndexOf('.');
            if (last > -1)
            {
                var top = identifierName.Substring(0, last);
                if (internalIdentifiers.ContainsKey(top))
                {
                    // found is set as soon as the type is known, even if it lacks the member. In
                    // that case the extension-method check is skipped, the method returns false
                    // and qualifiedType stays set to the type.
                    found = true;
                    qualifiedType = top;
                    var member = identifierName.Substring(last + 1);
                    if (internalIdentifiers[top].HasMember(member))
                    {
                        var lineNumber = DeclarationRequest.GetLineNumber(declarationType);
                        var identifier = new VariableIdentifier(member, declarationType, AnonymousMethods.GetReturnType(top, DeclarationRequest.GetLineNumber(declarationType), member), GetTypeInferenceLines(top, lineNumber, member), top);
                        // A variable identifier is only recorded when it has member references.
                        // Even so, true is returned whenever the member matched.
                        if (identifier.MemberReferences != null)
                            variableIdentifiers.Add(identifier);
                        return true;
                    }
                }
            }

            if (!found)
            {
                var lineNumber = DeclarationRequest.GetLineNumber(declarationType);
                // Names starting with "System" are never tried as extension methods.
                if (!StringFunctions.StartsWith(identifierName, "System"))
                {
                    if (MethodCallReturnType.IsExtensionMethod(identifierName, lineNumber))
                    {
                        // For an extension method the type is empty, so the caller receives
                        // qualifiedType "".
                        var identifier = new VariableIdentifier(identifierName, declarationType, AnonymousMethods.GetReturnType("", lineNumber, identifierName), GetTypeInferenceLines("", lineNumber, identifierName), "");
                        if (identifier.MemberReferences != null)
                            variableIdentifiers.Add(identifier);
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Looks up identifier in table to determine if it exists and adds it to the table.
    /// </summary>
    /// <param name="variableDeclarationRequest">Variable declaration request with format:  declaration type:Identifier Name</param>
    /// <param name="inLambdaExpression">Whether the identifier is in a lambda expression to add to memory but not list.</param>
    /// <param name="exists">Whether the identifier already exists in the memory list.</param>
    /// <param name="toBeAdded">Whether the identifier was found as a type member.</param>
    /// <param name="qualifiedType">Type of identifier.</param>
    internal static void AddIdentifier(string variableDeclarationRequest, bool inLambdaExpression, out bool exists, out bool toBeAdded, out string qualifiedType)
    {
        exists = false;
        // The lookup runs, and may record a variable identifier, even inside a lambda. Inside a
        // lambda the memory list is untouched and exists stays false.
        toBeAdded = LookupIdentifier(variableDeclarationRequest, out qualifiedType);

        if (!inLambdaExpression)
        {
            // we're adding to list and memory list
            if (toBeAdded)
            {
                // qualified type already exists
                if (identifiersMemory.Contains(qualifiedType))
                {
                    // exists
                    exists = true;
                    return;
                }
                else
                {
                    // add qualifiedType as an identifier to memory list
                    if (qualifiedType.Length > 0)
                        identifiersMemory.Add(qualifiedType);
                }

                // check for identifier existence
                if (!identifiersMemory.Contains(variableDeclarationRequest))
                {
                    // identifier doesn't exist in lists, so add it
                    identifiersMemory.Add(variableDeclarationRequest);
                }

                return;
            }
            else
            {
                // For identifiers not found as a type member, exists reports whether this exact
                // request string was remembered earlier.
                if (identifiersMemory.Contains(variableDeclarationRequest))
                {
                    exists = true;
                    return;
                }
                else
                {
                    // identifiers doesn't exist in memory list
                    identifiersMemory.Add(variableDeclarationRequest);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Looks up identifier in table to determine if it exists and adds it to the table.
    /// </summary>
    /// <param name="variableDeclarationRequest">Variable declaration request to add.</param>
    internal static void AddIdentifier(string variableDeclarationRequest)
    {
        bool exists, toBeAdded;
        string qualifiedType;
        // The flags and the type are discarded; only the side effect on the memory list matters
        // here.
        Identifiers.AddIdentifier(variableDeclarationRequest, false, out exists, out toBeAdded, out qualifiedType);
    }

    /// <summary>
    /// Looks up variable declaration request in list to determine if variable exists and whether it needs to be added.
    /// </summary>
    /// <param name="variableDeclarationRequest">Variable declaration request to check.  Send in blank string ("") if the
    /// declaration to add shouldn't be added for any type.</param>
    internal static void AddIdentifier(string variableDeclarationRequest, out bool toBeAdded)
    {
        bool exists;
        string qualifiedType;
        Identifiers.AddIdentifier(variableDeclarationRequest, false, out exists, out toBeAdded, out qualifiedType);
    }

    /// <summary>
    /// Removes declaration type:identifier string
    /// </summary>
    /// <param name="declarationType">Declaration type to remove.</param>
    internal static void RemoveIdentifier(string declarationType)
    {
        var count = identifiersMemory.Count;
        // The scan runs backwards and stops after one match, so only the most recent duplicate is
        // removed.
        for (var index = count - 1; index >= 0; index--)
        {
            if (identifiersMemory[index] == declarationType)
            {
                identifiersMemory.RemoveAt(index);
                break;
            }
        }
    }

    /// <summary>
    /// Returns whether the specified declaration request exists in the memory list
    /// </summary>
    /// <param name="declarationRequest">Declaration request either containing only identifier name like variable (identifier name) or
    /// with both identifier name and type like declaration to add (declaration type:identifier name)</param>
    internal static bool MemoryContains(string declarationRequest)
    {
        return identifiersMemory.Contains(declarationRequest);
    }

    /// <summary>
    /// Determines whether identifiers memory list has identifiers to add to the output.
    /// </summary>
    internal static bool HasMemory
    {
        get
        {
            return identifiersMemory.Count > 0;
        }
    }

    /// <summary>
    /// Gets the identifiers memory list.
    /// </summary>
    internal static List<string> Memory
    {
        get
        {
            // This returns the live list, so changes made by callers alter the memory itself.
            return identifiersMemory;
        }
    }

    /// <summary>
    /// Returns a list of identifiers memory that isn't linked to the memory list internal to Identifiers class.
    /// </summary>
    internal static List<string> MemoryCopy
    {
        get
        {
            if (identifiersMemory == null)
                return null;
            else
                return new List<string>(identifiersMemory);
        }
    }

    /// <summary>
    /// Gets the type inference lines for the specified member.
    /// </summary>
    private static List<string> GetTypeInferenceLines(string qualifiedType, int lineNumber, string name)
    {
        return TypeInferenceLines.GetTypeInferenceLines(qualifiedType, lineNumber, name);
    }

    /// <summary>
    /// Qualifies references to identifier members with their types.
    /// </summary>
    /// <param name="data">String with data to look for identifier members in.</param>
    internal static void QualifyMemberReferences(ref string data, bool useCallProcedureMethodParameters)
    {
        for (var x = 0; x < variableIdentifiers.Count; x++)
        {
            var methodReferences = variableIdentifiers[x].MethodReferences;
            if (methodReferences != null)
            {
                var qualifiedType = variableIdentifiers[x].qualifiedType;
                var memberType = variableIdentifiers[x].memberType;
                var generics = variableIdentifiers[x].generics;

                for (var y = 0; y < methodReferences.Count; y++)
                {
                    var index = -1;
                    // Each search starts one past the previous hit, so a reference is found again
                    // only after the text inserted before it.
                    while ((index = StringSearch.IndexOf(data, methodReferences[y], index + 1, false, true, false)) > -1)
                    {
                        // Example: with type "A.B", member type "List", generics "<int>" and
                        // reference "Add", this gives "A.B.List<int>.Add".
                        var qualifiedMethodReference = (qualifiedType.Length > 0 ? qualifiedType + "." : "") + memberType + generics + "." + methodReferences[y];
                        bool replacementByRemoving;
                        if (MethodInConversion.FindForColonReplacement(data, index, methodReferences[y], qualifiedMethodReference, out replacementByRemoving))
                        {
                            // When the replacement is made by removal, a trailing '?' is trimmed
                            // from the qualified reference.
                            StringSearch.ReplaceAt(ref data, index, methodReferences[y].Length, replacementByRemoving ? qualifiedMethodReference.TrimEnd('?') : qualifiedMethodReference);
                        }
                        // This advance covers the qualified type and its dot, the member type, the
                        // generics and the dot, and it runs whether or not a replacement was made.
                        index += (qualifiedType.Length > 0 ? qualifiedType.Length + 1 : 0) + memberType.Length + generics.Length + 1;
                    }
                }
            }

            var memberReferences = variableIdentifiers[x].MemberReferences;
            if (memberReferences != null)
            {
                var memberType = variableIdentifiers[x].memberType;
                var generics = variableIdentifiers[x].generics;
                for (var y = 0; y < memberReferences.Count; y++)
                {
                    var memberReference = memberReferences[y];
                    var index = -1;
                    while ((index = StringSearch.IndexOf(data, memberReference.identifierName, index + 1, false, true, false)) > -1)
                    {
                        QualifyFieldIdentifier qualifyFieldIdentifier;
                        if (memberReference.isWriteWithNameAlready)
                            qualifyFieldIdentifier = null;
                        else
                            qualifyFieldIdentifier = new QualifyFieldIdentifier(memberReference.readCharacter, false, memberReference.pattern, memberReference.replacementPattern, memberReference.qualifierName, memberReference.whileConverting, false);
                        // Only occurrences that this check accepts as field references get
                        // qualified. Occurrences already written with a name pass no qualifier
                        // object.
                        if (!RearrangeStatements.IdentifierNotMethodOrField(data, index, memberReference.identifierName, "", memberReference.isWriteWithNameAlready, useCallProcedureMethodParameters, CodeOrigin.SystemAssemblyCode, IdentifierScope.Global, qualifyFieldIdentifier, true))
                        {
                            // If a local identifier shadows the member, scanning stops for the
                            // rest of the data, not just for this occurrence.
                            if (Variables.IsLocalIdentifier(memberReference.identifierName) || Variables.IsLocalIdentifierMatch(memberReference.identifierName))
                                break;

                            // Example: member type "Items", generics "<T>" and field "Count"
                            // become "Items<T>.Count".
                            StringSearch.ReplaceAt(ref data, index, memberReference.identifierName.Length, memberType + generics + "." + memberReference.identifierName);
                            // This skips the inserted prefix so the same field is not qualified
                            // twice.
                            index += memberType.Length + generics.Length + 1;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Removes the qualified types from the replaced method call.
    /// </summary>
    /// <param name="data">String with data to look for identifiers in.</param>
    internal static void RemoveQualifiedTypes(ref string data)
    {
        for (var methodsIndex = 0; methodsIndex < variableIdentifiers.Count; methodsIndex++)
        {
            var memberReferences = variableIdentifiers[methodsIndex].MemberReferences;
            if (memberReferences != null)
            {
                var memberType = variableIdentifiers[methodsIndex].memberType;
                var generics = variableIdentifiers[methodsIndex].generics;
                for (var references = 0; references < memberReferences.Count; references++)
                {
                    var memberReference = memberReferences[references];
                    var index = -1;
                    // This undoes the member qualification made in QualifyMemberReferences,
                    // turning "Items<T>.Count" back into "Count". Method references are not
                    // reverted here.
                    while ((index = StringSearch.IndexOf(data, memberType + generics + "." + memberReference.identifierName, index + 1, false, true, false)) > -1)
                    {
                        // The replacement is shorter than the match, so searching from index + 1
                        // cannot re-match text that was just restored.
                        StringSearch.ReplaceAt(ref data, index, memberType.Length + generics.Length + 1 + memberReference.identifierName.Length, memberReference.identifierName);
                    }
                }
            }
        }
    }
}//End of class Identifiers
