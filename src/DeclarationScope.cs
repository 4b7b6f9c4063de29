/*
 * Tracks, in static state, where a declaration walk currently stands, using a stack of enclosing
 * type scopes and a stack of namespaces. EnterType/ExitType and EnterNamespace/ExitNamespace push
 * and pop these stacks. After each change the cached type, parent, namespace and qualified names
 * are rebuilt, so the matching getters only return stored strings. The innermost type scope also
 * carries its type parameters, constraints, base types and base-type arguments, and the per-type
 * queries read these from the top of the stack. Method type parameters are kept in a separate list
 * by EnterMethod/ExitMethod.
 */
using System.Collections.Generic;
using CSharpConverter = ConvertCSharpToCPlusPlus.CSharpConverter;

internal static class DeclarationScope
{
    /// <summary>
    /// One entry per enclosing type; Name and TypeParameters are fixed when it is built, and the
    /// other fields are filled in later by EnterType, SetBaseTypes and the current-type setters.
    /// </summary>
    private class TypeScope
    {
        internal string Name;

        internal List<string> TypeParameters;

        /// <summary>
        /// Starts empty rather than null, so CurrentTypeBaseName returns "" for a type whose value
        /// was never set.
        /// </summary>
        internal string Note = "";

        /// <summary>
        /// Written only through CurrentBaseTypeArguments and read by position in
        /// GetBaseTypeArgument; stays null until set.
        /// </summary>
        internal List<string> Arguments;

        /// <summary>
        /// Maps a type parameter name to its constraint strings; HasConstraint treats a null map or
        /// a missing key as no constraints.
        /// </summary>
        internal Dictionary<string, List<string>> Constraints;

        /// <summary>
        /// Null until SetBaseTypes runs for this scope; EnclosingBaseTypes skips scopes where it is
        /// still null.
        /// </summary>
        internal List<string> BaseTypes;

        internal TypeScope(string name, List<string> typeParameters)
        {
            Name = name;
            TypeParameters = typeParameters;
        }
    }

    /// <summary>
    /// Backing field of IsAcquiringCodeDetails; Reset leaves it unchanged.
    /// </summary>
    private static bool _flagA;

    /// <summary>
    /// Backing field of _g1267; also left unchanged by Reset.
    /// </summary>
    private static bool _flagB;

    /// <summary>
    /// The top of the stack is the innermost type being declared, and every per-type query reads it
    /// with Peek.
    /// </summary>
    private static Stack<TypeScope> _typeScopes = new Stack<TypeScope>();

    private static Stack<string> _namespaces = new Stack<string>();

    /// <summary>
    /// These cached strings are rebuilt by UpdateTypeNames, UpdateNamespaceName and
    /// UpdateQualifiedNames, and are otherwise only cleared by Reset.
    /// </summary>
    private static string _qualifiedTypeName = "";

    private static string _qualifiedParentTypeName = "";

    private static string _namespaceName = "";

    private static string _typeName = "";

    private static string _parentTypeName = "";

    /// <summary>
    /// Type parameters of the scope directly below the top, meaning the immediately enclosing type,
    /// copied in by UpdateTypeNames.
    /// </summary>
    private static List<string> _parentTypeParameters = new List<string>();

    private static List<string> _methodTypeParameters = new List<string>();

    internal static bool _g1267
    {
        get
        {
            return _flagB;
        }
        set
        {
            _flagB = value;
        }
    }

    /// <summary>
    /// Reads or writes the Note of the innermost scope; with no type open, the getter returns ""
    /// and the setter drops the value.
    /// </summary>
    internal static string CurrentTypeBaseName
    {
        get
        {
            if (_typeScopes != null && _typeScopes.Count > 0)
            {
                return _typeScopes.Peek().Note;
            }
            return "";
        }
        set
        {
            if (_typeScopes != null && _typeScopes.Count > 0)
            {
                _typeScopes.Peek().Note = value;
            }
        }
    }

    /// <summary>
    /// Write-only; a value assigned while no type is open is discarded.
    /// </summary>
    internal static List<string> CurrentBaseTypeArguments
    {
        set
        {
            if (_typeScopes != null && _typeScopes.Count > 0)
            {
                _typeScopes.Peek().Arguments = value;
            }
        }
    }

    /// <summary>
    /// Returns "" both when no type is open and when the index is past the end, e.g. index 2 with
    /// two stored arguments.
    /// </summary>
    internal static string GetBaseTypeArgument(int index)
    {
        if (_typeScopes != null && _typeScopes.Count > 0)
        {
            List<string> arguments = _typeScopes.Peek().Arguments;
            if (arguments != null && arguments.Count > index)
            {
                return arguments[index];
            }
        }
        return "";
    }

    internal static bool IsAcquiringCodeDetails
    {
        get
        {
            return _flagA;
        }
        set
        {
            _flagA = value;
        }
    }

    /// <summary>
    /// Returns both stacks and every cached name to the top-level state; the two flags and the
    /// method type parameters are left as they are.
    /// </summary>
    internal static void Reset()
    {
        _typeName = "";
        _parentTypeName = "";
        _parentTypeParameters.Clear();
        _namespaceName = "";
        _qualifiedTypeName = "";
        _qualifiedParentTypeName = "";
        _namespaces.Clear();
        _typeScopes.Clear();
    }

    /// <summary>
    /// Looks only at the innermost type's parameters, not at those of outer types or of the current
    /// method.
    /// </summary>
    internal static bool IsTypeParameter(string name)
    {
        if (_typeScopes != null && _typeScopes.Count > 0 && _typeScopes.Peek().TypeParameters != null && _typeScopes.Peek().TypeParameters.Contains(name))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Gives the position in the innermost type's parameter list, e.g. 1 for "V" with &lt;K, V&gt;;
    /// returns -1 when the name is absent or no type is open.
    /// </summary>
    internal static int GetTypeParameterIndex(string name)
    {
        if (_typeScopes != null && _typeScopes.Count > 0 && _typeScopes.Peek().TypeParameters != null)
        {
            List<string> typeParameters = _typeScopes.Peek().TypeParameters;
            for (int i = 0; i < typeParameters.Count; i++)
            {
                if (name == typeParameters[i])
                {
                    return i;
                }
            }
        }
        return -1;
    }

    internal static bool HasTypeParameters
    {
        get
        {
            return _typeScopes != null && _typeScopes.Count > 0 && _typeScopes.Peek().TypeParameters != null && _typeScopes.Peek().TypeParameters.Count > 0;
        }

    }

    /// <summary>
    /// Returns the top scope's own list, so a caller that changes it changes the scope; with no
    /// type open, a fresh empty list is returned instead.
    /// </summary>
    internal static List<string> CurrentTypeParameters
    {
        get
        {
            if (_typeScopes != null && _typeScopes.Count > 0 && _typeScopes.Peek().TypeParameters != null)
            {
                return _typeScopes.Peek().TypeParameters;
            }
            return new List<string>();
        }
    }

    /// <summary>
    /// Joins ["K", "V"] into "&lt;K, V&gt;"; when there are no parameters the result is "" rather
    /// than "&lt;&gt;".
    /// </summary>
    internal static string TypeParameterList
    {
        get
        {
            string result = "";
            List<string> typeParameters = CurrentTypeParameters;
            if (typeParameters.Count > 0)
            {
                foreach (string typeParameter in typeParameters)
                {
                    if (result.Length > 0)
                    {
                        result += ", ";
                    }
                    result += typeParameter;
                }
            }
            if (result.Length > 0)
            {
                return "<" + result + ">";
            }
            return "";
        }
    }

    /// <summary>
    /// Same format as TypeParameterList, built from the enclosing type's parameters that
    /// UpdateTypeNames cached.
    /// </summary>
    internal static string ParentTypeParameterList
    {
        get
        {
            string result = "";
            if (_parentTypeParameters.Count > 0)
            {
                foreach (string typeParameter in _parentTypeParameters)
                {
                    if (result.Length > 0)
                    {
                        result += ", ";
                    }
                    result += typeParameter;
                }
            }
            if (result.Length > 0)
            {
                return "<" + result + ">";
            }
            return "";
        }
    }

    /// <summary>
    /// Same list written as "(Of K, V)", the Visual Basic generic form.
    /// </summary>
    internal static string ParentTypeParameterListOf
    {
        get
        {
            string result = "";
            if (_parentTypeParameters.Count > 0)
            {
                foreach (string typeParameter in _parentTypeParameters)
                {
                    if (result.Length > 0)
                    {
                        result += ", ";
                    }
                    result += typeParameter;
                }
            }
            if (result.Length > 0)
            {
                return "(Of " + result + ")";
            }
            return "";
        }
    }

    internal static int TypeScopeDepth
    {
        get
        {
            return _typeScopes.Count;
        }
    }

    internal static void EnterType(string name, List<string> typeParameters, Dictionary<string, List<string>> constraints)
    {
        // Entering a type with the same name as the current top does nothing, so a repeated call
        // for one declaration does not nest a second scope.
        if (_typeScopes.Count > 0 && _typeScopes.Peek().Name == name)
        {
            return;
        }
        TypeScope scopeTuple = new TypeScope(name, typeParameters);
        _typeScopes.Push(scopeTuple);
        // The constraints dictionary and the typeParameters list are stored by reference, not
        // copied.
        _typeScopes.Peek().Constraints = constraints;
        // Type names are rebuilt first because UpdateQualifiedNames reads TypeName and
        // ParentTypeName.
        UpdateTypeNames();
        UpdateQualifiedNames();

    }

    /// <summary>
    /// Fills the innermost scope's BaseTypes, first from the known bases of typeName and then by
    /// appending each entry of baseTypes. Nothing happens when no type is open.
    /// </summary>
    internal static void SetBaseTypes(string typeName, List<string> baseTypes)
    {
        if (_typeScopes.Count > 0)
        {
            if (typeName.Length > 0)
            {
                // Drops a generic suffix before the lookup: "List<int>" and "List(Of Integer)"
                // both become "List".
                if (OrdinalStringExtensions.EndsWithChar(typeName, '>'))
                {
                    int index = OrdinalStringExtensions.IndexOfChar(typeName, '<');
                    typeName = typeName.Substring(0, index).TrimEnd();
                }
                else if (OrdinalStringExtensions.EndsWithChar(typeName, ')'))
                {
                    int index = OrdinalStringExtensions.IndexOfChar(typeName, '(');
                    typeName = typeName.Substring(0, index).TrimEnd();
                }
                // Assigning here replaces any list this scope already had.
                _typeScopes.Peek().BaseTypes = cs2cpp_ClassesStructsInterfaces.GetBaseTypeNames(typeName, -1);
            }

            if (baseTypes != null && baseTypes.Count > 0)
            {
                // Creates the list only when typeName was empty and nothing has set it yet.
                if (_typeScopes.Peek().BaseTypes == null)
                {
                    _typeScopes.Peek().BaseTypes = new List<string>();
                }

                string baseName = "";
                foreach (string baseType in baseTypes)
                {
                    baseName = baseType;
                    if (OrdinalStringExtensions.EndsWithChar(baseName, '>'))
                    {
                        int index = OrdinalStringExtensions.IndexOfChar(baseName, '<');
                        baseName = baseName.Substring(0, index).TrimEnd();
                    }
                    else if (OrdinalStringExtensions.EndsWithChar(baseName, ')'))
                    {
                        int index = OrdinalStringExtensions.IndexOfChar(baseName, '(');
                        baseName = baseName.Substring(0, index).TrimEnd();
                    }

                    string qualifiedName;

                    // Resolves each base relative to QualifiedParentTypeName. A found entry adds
                    // its qualified name plus its base interfaces; an unknown one keeps the
                    // stripped name.
                    ClassCacheEntry typeInfo = SourceDeclarationRegistry.FindClassEntry(baseName, out qualifiedName, QualifiedParentTypeName, ListRemover.RemovableNames);
                    if (typeInfo != null)
                    {
                        _typeScopes.Peek().BaseTypes.Add(qualifiedName);
                        cs2cpp_ClassesStructsInterfaces.AddInterfaceNames(typeInfo.BaseInterfaces, _typeScopes.Peek().BaseTypes);
                    }
                    else
                    {
                        _typeScopes.Peek().BaseTypes.Add(baseName);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Concatenates the base types of every open scope, innermost first because Stack.ToArray
    /// yields from the top down; returns null, not an empty list, when no type is open.
    /// </summary>
    internal static List<string> EnclosingBaseTypes
    {
        get
        {
            if (_typeScopes.Count > 0)
            {
                List<string> result = new List<string>();
                TypeScope[] scopes = _typeScopes.ToArray();
                foreach (TypeScope scope in scopes)
                {
                    if (scope.BaseTypes != null)
                    {
                        result.AddRange(scope.BaseTypes);
                    }
                }
                return result;
            }
            return null;
        }
    }

    /// <summary>
    /// True on an exact match or when NameMatching.CompareNames accepts the pair; only the
    /// innermost type's constraints are consulted.
    /// </summary>
    internal static bool HasConstraint(string typeParameter, string constraint)
    {
        if (_typeScopes.Count > 0 && _typeScopes.Peek().Constraints != null && _typeScopes.Peek().Constraints.ContainsKey(typeParameter))
        {
            foreach (string existing in _typeScopes.Peek().Constraints[typeParameter])
            {
                if (existing == constraint)
                {
                    return true;
                }
                if (NameMatching.CompareNames(existing, constraint))
                {
                    return true;
                }
            }
        }
        return false;
    }

    internal static void ExitType()
    {
        if (_typeScopes.Count > 0)
        {
            _typeScopes.Pop();
        }
        // The caches are rebuilt even when nothing was popped, which leaves them empty at top
        // level.
        UpdateTypeNames();
        UpdateQualifiedNames();
    }

    internal static int NamespaceDepth
    {
        get
        {
            return _namespaces.Count;
        }
    }

    internal static void EnterNamespace(string namespaceName)
    {
        if (_namespaces.Count > 0)
        {
            string current = _namespaces.Peek();
            // Re-entering the current innermost namespace is ignored.
            if (current == namespaceName)
            {
                return;
            }
            // For Java source the stack holds one package at most: a new one replaces all others
            // instead of nesting inside them.
            if (CSharpSource.SourceCodeType == CodeLanguage.JavaCode)
            {
                _namespaces.Clear();
                _namespaces.Push(namespaceName);
            }
            else
            {
                _namespaces.Push(namespaceName);
            }
        }
        else
        {
            _namespaces.Push(namespaceName);
        }
        UpdateNamespaceName();
        UpdateQualifiedNames();
    }

    /// <summary>
    /// Returns the popped name, or "" when no namespace was open, in which case the caches are not
    /// touched.
    /// </summary>
    internal static string ExitNamespace()
    {
        if (_namespaces.Count > 0)
        {
            string popped = _namespaces.Pop();
            UpdateNamespaceName();
            UpdateQualifiedNames();
            return popped;
        }
        return "";
    }

    internal static string GetInnermostTypeName()
    {
        if (_typeScopes == null || _typeScopes.Count == 0)
        {
            return "";
        }
        TypeScope scope = _typeScopes.Peek();
        return scope.Name;
    }

    internal static string TypeName
    {
        get
        {
            return _typeName;
        }

    }

    internal static string ParentTypeName
    {
        get
        {
            return _parentTypeName;
        }

    }

    private static void UpdateTypeNames()
    {
        _typeName = "";
        _parentTypeName = "";
        _parentTypeParameters.Clear();
        if (_typeScopes != null && _typeScopes.Count > 0)
        {
            // Stack.CopyTo puts the top at index 0, so walking from the last index down builds the
            // dotted name outermost first, e.g. scopes Outer then Inner give "Outer.Inner".
            TypeScope[] scopes = new TypeScope[_typeScopes.Count];
            _typeScopes.CopyTo(scopes, 0);
            for (int i = scopes.Length - 1; i > -1; i--)
            {
                // A scope with an empty name adds nothing to the dotted name.
                if (scopes[i].Name.Length > 0)
                {
                    if (_typeName.Length == 0)
                    {
                        _typeName = scopes[i].Name;
                    }
                    else
                    {
                        _typeName = _typeName + "." + scopes[i].Name;
                    }
                }
                // At index 1 the name built so far covers every scope except the top one, so it
                // becomes the parent name; with only one open scope, the parent stays "".
                if (i == 1)
                {
                    _parentTypeName = _typeName;
                    if (scopes[i].TypeParameters != null)
                    {
                        foreach (string typeParameter in scopes[i].TypeParameters)
                        {
                            _parentTypeParameters.Add(typeParameter);
                        }
                    }
                }
            }
        }
    }

    internal static string GetInnermostNamespace()
    {
        if (_namespaces.Count > 0)
        {
            return _namespaces.Peek();
        }
        return "";
    }

    internal static string OutermostNamespace
    {
        get
        {
            if (_namespaces.Count > 0)
            {
                // ToArray puts the bottom of the stack last, so this is the first namespace
                // entered.
                return _namespaces.ToArray()[_namespaces.Count - 1];
            }
            return "";
        }

    }

    internal static string NamespaceName
    {
        get
        {
            return _namespaceName;
        }
    }

    private static void UpdateNamespaceName()
    {
        if (_namespaces == null || _namespaces.Count == 0)
        {
            _namespaceName = "";
            return;
        }
        _namespaceName = NameMatching.JoinStack(_namespaces);
    }

    /// <summary>
    /// Yields the qualified parent name and then each shorter prefix cut at the last dot, e.g.
    /// namespace N with parent A.B.C yields N.A.B.C, N.A.B and then N.A. It yields nothing when
    /// there is no parent type, and it never yields the bare namespace.
    /// </summary>
    internal static IEnumerable<string> GetParentTypeQualifiers()
    {
        if (ParentTypeName.Length > 0)
        {
            string parentName = ParentTypeName;
            if (NamespaceName.Length > 0)
            {
                yield return NamespaceName + "." + parentName;
            }
            else
            {
                yield return parentName;
            }
            int length = parentName.Length;
            while (true)
            {
                int dot;
                // Searching backward from length - 1 finds the next dot to the left of the
                // previous cut; the loop ends once no dot remains.
                length = (dot = OrdinalStringExtensions.LastIndexOfChar(parentName, '.', length - 1));
                if (dot <= -1)
                {
                    break;
                }
                if (NamespaceName.Length > 0)
                {
                    yield return NamespaceName + "." + parentName.Substring(0, length);
                }
                else
                {
                    yield return parentName.Substring(0, length);
                }
            }
        }
    }

    /// <summary>
    /// Keeps the type parameters of the method whose header is being recorded, as "T" and "U" for
    /// "void Foo&lt;T, U&gt;(T a)", until ExitMethod; a method without type parameters keeps an
    /// empty list.
    /// </summary>
    internal static void EnterMethod(string header)
    {
        // Cleared first, so parameters from the previous method are dropped even when ExitMethod
        // was not called.
        _methodTypeParameters.Clear();
        string typeParameters = CSharpConverter.GetMethodTypeParameters(header);
        if (typeParameters.Length > 0)
        {
            List<string> names = CSharpConverter.GetGenericParameters(typeParameters);
            // A null result leaves the list empty, as for a method without type parameters.
            if (names != null)
            {
                _methodTypeParameters.AddRange(names);
            }
        }
    }

    internal static void ExitMethod()
    {
        _methodTypeParameters.Clear();
    }

    internal static string QualifiedTypeName
    {
        get
        {
            return _qualifiedTypeName;
        }
    }

    internal static string QualifiedParentTypeName
    {
        get
        {
            return _qualifiedParentTypeName;
        }
    }

    /// <summary>
    /// Must run after UpdateTypeNames and UpdateNamespaceName because it reads their caches. For
    /// example, namespace N with types A then B gives "N.A.B" with parent "N.A". With no type or
    /// parent open, each name falls back to the namespace alone.
    /// </summary>
    private static void UpdateQualifiedNames()
    {
        string namespaceName = NamespaceName;
        string typeName = TypeName;
        if (typeName.Length > 0)
        {
            _qualifiedTypeName = (namespaceName.Length > 0 ? namespaceName + "." : "") + typeName;
        }
        else
        {
            _qualifiedTypeName = namespaceName;
        }
        string parentName = ParentTypeName;
        if (parentName.Length > 0)
        {
            _qualifiedParentTypeName = (namespaceName.Length > 0 ? namespaceName + "." : "") + parentName;
            return;
        }
        _qualifiedParentTypeName = namespaceName;
    }
}
