/*
 * Answers type and member questions during a code conversion by asking each ClassScope in _scopes
 * in turn and returning the first positive answer. Many lookups are memoized in per-name
 * dictionaries. Several also remember in _preferredScopes which scope first answered for a type
 * name, so later lookups of that name go straight to that scope. The text-rewriting methods walk
 * each dot in a line and let the first scope that handles the identifier after it rewrite the text
 * in place. ClassScopeLookup fills _scopes from files and pushes the collected using directives
 * back into the scopes.
 */
using System;
using System.Collections.Generic;

class ScopeLookup
{
    // clear file-specific cached info
    internal void ClearFileCache()
    {
        // Only the static member access results are dropped here; the other memo tables are
        // emptied by ClearCaches.
        _staticMemberAccessCache.Clear();
    }


    // Called at the end of each file conversion to clear caches (to save memory).
    internal void ClearCaches()
    {
        // Neither this method nor ClearFileCache resets _preferredScopes, so once a scope is
        // recorded for a type name it stays fixed for the life of this object.
        _userNestedTypeCache.Clear();
        _userClassCache.Clear();
        _innerClassCache.Clear();
        _nestedTypeCache.Clear();
        _structTypeCache.Clear();
        _itemTypeCache.Clear();
        _constantCache.Clear();
    }


    /// <summary>
    /// Search order matters: every lookup walks this list from the start and the first scope that
    /// answers wins, so scopes added earlier by AddClassScope take precedence.
    /// </summary>
    protected List<ClassScope> _scopes = new List<ClassScope>();
    // namespace names paired with their using directives, collected from all scopes
    internal Dictionary<string, List<UsingDirective>> UsingDirectivesByNamespace
    {
        get
        {
            // A fresh dictionary is built on every access, so callers that read this property
            // repeatedly pay for the merge each time.
            Dictionary<string, List<UsingDirective>> directives = new Dictionary<string, List<UsingDirective>>();
            foreach (ClassScope scope in _scopes)
            {
                foreach (string key in scope.UsingDirectivesByNamespace.Keys)
                {
                    // When two scopes declare the same namespace, the first scope's list is kept
                    // and the later lists are ignored, not merged; for example, if scopes A and B
                    // both list System, only A's directives for System are returned.
                    if (!directives.ContainsKey(key))
                        directives.Add(key, scope.UsingDirectivesByNamespace[key]);
                }
            }
            return directives;
        }
    }


    /// <summary>
    /// Memo tables keyed by the exact text passed in. A false or empty result is stored too, so a
    /// miss is computed only once per key until the table is cleared.
    /// </summary>
    private Dictionary<string, bool> _userNestedTypeCache = new Dictionary<string, bool>();
    private Dictionary<string, bool> _userClassCache = new Dictionary<string, bool>();
    private Dictionary<string, bool> _nestedTypeCache = new Dictionary<string, bool>();
    private Dictionary<string, bool> _innerClassCache = new Dictionary<string, bool>();
    private Dictionary<string, bool> _structTypeCache = new Dictionary<string, bool>();
    private Dictionary<string, string> _itemTypeCache = new Dictionary<string, string>(); // for property resolution
    private Dictionary<string, bool> _constantCache = new Dictionary<string, bool>(); // for usage in switch statements - constant enums
    /// <summary>
    /// A null value here records a lookup that parsed but matched no scope, which is distinct from
    /// a key that is absent.
    /// </summary>
    private Dictionary<string, StaticMemberAccess> _staticMemberAccessCache = new Dictionary<string, StaticMemberAccess>(); // static member access results per file
    // scope in which a type name was found
    private Dictionary<string, ClassScope> _preferredScopes = new Dictionary<string, ClassScope>();
    /// <summary>
    /// Returns null when no scope has yet answered for the type name, and callers treat null as a
    /// signal to search all scopes.
    /// </summary>
    private ClassScope GetPreferredScope(string typeName)
    {
        ClassScope ret;
        if (_preferredScopes.TryGetValue(typeName, out ret))
            return ret;
        return null;
    }
    /// <summary>
    /// First writer wins: once a type name is mapped, later calls leave the mapping unchanged. The
    /// map is shared by GetUsingDirectives, IsUserClassType, IsNestedType and both TryGetGeneric
    /// methods, so a scope recorded by any of them steers all the others.
    /// </summary>
    private void SetPreferredScope(string typeName, ClassScope scope)
    {
        if (!_preferredScopes.ContainsKey(typeName))
            _preferredScopes.Add(typeName, scope);
    }


    /// <summary>
    /// Unlike the preferred-scope lookups, this method scans every scope on each call and caches
    /// nothing.
    /// </summary>
    internal bool IsNestedUserClass(string name, string typeName)
    {
        foreach (ClassScope scope in _scopes)
        {
            if (scope.IsNestedUserClass(name, typeName))
                return true;
        }
        return false;
    }


    internal List<UsingDirective> GetNestedUserClassInfo(string name, string typeName)
    {
        List<UsingDirective> info;
        foreach (ClassScope scope in _scopes)
        {
            info = scope.GetNestedUserClassInfo(name, typeName);
            if (info != null)
                return info;
        }
        return null;
    }


    internal List<UsingDirective> GetUsingDirectives(string typeName)
    {
        // When a preferred scope exists it is the only one asked: if it returns null for this
        // name, the method returns null without trying the other scopes.
        ClassScope preferred_scope = GetPreferredScope(typeName);
        if (preferred_scope != null)
        {
            List<UsingDirective> result = preferred_scope.GetUsingDirectives(typeName);
            if (result != null)
                return result;
        }
        else
        {
            foreach (ClassScope scope in _scopes)
            {
                List<UsingDirective> result = scope.GetUsingDirectives(typeName);
                if (result != null)
                {
                    // Recording the scope here means IsUserClassType, IsNestedType and the
                    // generic-parameter lookups for the same name will also consult only this
                    // scope.
                    SetPreferredScope(typeName, scope);
                    return result;
                }
            }
        }
        return null;
    }


    internal void QualifyNestedTypes(ref string text, bool isStatement, List<string> lines, int lineIndex, string className)
    {
        // The flag is true only when text contains no double-quote character, and it is passed to
        // TextHelpers.IndexOf on each dot search.
        bool isQuoted = text.IndexOf('"') == -1;
        int index = -1;
        while ((index = TextHelpers.IndexOf(text, '.', index + 1, isQuoted)) > -1)
        {
            // A trailing dot has no identifier after it, so scanning stops.
            if (index == text.Length - 1)
                return;
            string match = Modifiers.GetLeadingIdentifier(text.Substring(index + 1));
            // When no identifier follows the dot, move on to the next dot.
            if (match.Length == 0)
                continue;
            // A scope may rewrite text through ref, and the first scope that reports a rewrite
            // stops the inner loop. Unlike the other dot-walking methods, index is not advanced
            // past the match here, so the next search starts just after the same dot in the
            // possibly rewritten text.
            foreach (ClassScope scope in _scopes)
            {
                if (scope.QualifyNestedTypes(ref text, isStatement, lines, lineIndex, className, match, index + 1))
                    break;
            }
        }
    }


    internal bool IsEnumMemberExpression(string text)
    {
        if (text.IndexOf('.') == -1)
            return false;

        // Example: for "Flags.A | Flags.B", if the leading expression is "Flags.A", the next
        // non-space character is '|' and the candidate becomes "Flags". The result then depends on
        // what IsEnumType says for Flags.
        string typeName = TypeNameHelper.GetLeadingExpression(text, -1, ExpressionOptions.None).Trim();
        if (typeName.Length == 0)
            return false;


        // Text after the leading expression is accepted only when it continues with a bitwise
        // operator; anything else, such as '+' or '(', makes the whole text fail the test.
        if (typeName.Length < text.Length)
        {
            int __index = typeName.Length;
            char op = TextHelpers.NextNonSpaceChar(text, __index);
            if (op != '|' && op != '&' && op != '^') // leave as is
                return false;
        }

        int index = typeName.LastIndexOf('.');
        if (index == -1)
            return false;

        // Everything before the last dot is the owning type, and its generic arguments are
        // stripped before the enum lookup.
        string candidate = TypeNameHelper.StripGenericArguments(typeName.Substring(0, index));
        if (candidate.Length == 0)
            return false;

        if (IsEnumType(candidate))
            return true;
        return false;
    }


    internal bool IsEnumType(string text)
    {
        foreach (ClassScope scope in _scopes)
        {
            if (scope.IsEnumType(text))
                return true;
        }
        return false;
    }


    /// <summary>
    /// Uses its own cache, separate from the one used by IsUserClassType, so the two methods do
    /// not see each other's cached answers.
    /// </summary>
    internal bool IsInnerClass(string text)
    {
        // The cache key is the original text with generic arguments included, while the scopes
        // receive both the raw and the stripped form.
        bool cached; // avoid duplicate IsInnerClass calls
        if (_innerClassCache.TryGetValue(text, out cached))
            return cached;

        string stripped = TypeNameHelper.StripGenericArguments(text);

        foreach (ClassScope scope in _scopes)
        {
            if (scope.IsInnerClass(text, stripped))
            {
                _innerClassCache.Add(text, true);
                return true;
            }
        }

        _innerClassCache.Add(text, false);
        return false;
    }


    internal bool IsUserClassType(string typeName)
    {
        bool value; // avoid duplicate isUserClassType calls
        if (_userClassCache.TryGetValue(typeName, out value))
            return value;

        // If a preferred scope exists and answers no, false is cached without asking any other
        // scope, so the answer depends on which lookup first recorded a scope for this name.
        ClassScope preferred_scope = GetPreferredScope(typeName);
        if (preferred_scope != null)
        {
            if (preferred_scope.IsUserClassType(typeName))
            {
                _userClassCache.Add(typeName, true);
                return true;
            }
        }
        else
        {
            foreach (ClassScope scope in _scopes)
            {
                if (scope.IsUserClassType(typeName))
                {
                    _userClassCache.Add(typeName, true);
                    SetPreferredScope(typeName, scope);
                    return true;
                }
            }
        }

        _userClassCache.Add(typeName, false);
        return false;
    }


    /// <summary>
    /// Uses its own cache, separate from the one used by IsNestedType, so the two methods do not
    /// see each other's cached answers.
    /// </summary>
    internal bool IsStructType(string text)
    {
        bool cached; // avoid duplicate IsStructNested calls
        if (_structTypeCache.TryGetValue(text, out cached))
            return cached;

        string stripped = TypeNameHelper.StripGenericArguments(text);

        foreach (ClassScope scope in _scopes)
        {
            // A true answer from any scope is cached under the raw text, not the stripped name.
            if (scope.IsStructType(text, stripped))
            {
                _structTypeCache.Add(text, true);
                return true;
            }
        }

        _structTypeCache.Add(text, false);
        return false;
    }


    internal bool IsNestedType(string typeName)
    {
        bool value; // avoid duplicate isNestedType calls
        if (_nestedTypeCache.TryGetValue(typeName, out value))
            return value;

        // This follows the same preferred-scope rule as IsUserClassType, including caching false
        // when the preferred scope declines, but keeps its own cache.
        ClassScope preferred_scope = GetPreferredScope(typeName);
        if (preferred_scope != null)
        {
            if (preferred_scope.IsNestedType(typeName))
            {
                _nestedTypeCache.Add(typeName, true);
                return true;
            }
        }
        else
        {
            foreach (ClassScope scope in _scopes)
            {
                if (scope.IsNestedType(typeName))
                {
                    _nestedTypeCache.Add(typeName, true);
                    SetPreferredScope(typeName, scope);
                    return true;
                }
            }
        }

        _nestedTypeCache.Add(typeName, false);
        return false;
    }


    /// <summary>
    /// The first scope that returns a non-null set wins; sets from later scopes are not merged in.
    /// </summary>
    internal HashSet<MethodSignature> GetMethodOverloads(string name, int lineIndex)
    {
        HashSet<MethodSignature> overloads;
        foreach (ClassScope scope in _scopes)
        {
            overloads = scope.GetMethodOverloads(name, lineIndex);
            if (overloads != null)
                return overloads;
        }
        return null;
    }


    internal MethodDeclaration GetMethod(string name, int lineIndex)
    {
        MethodDeclaration method;
        foreach (ClassScope scope in _scopes)
        {
            method = scope.GetMethod(name, lineIndex);
            if (method != null)
                return method;
        }
        return null;
    }


    internal bool IsMethod(string name, int lineIndex)
    {
        foreach (ClassScope scope in _scopes)
        {
            if (scope.IsMethod(name, lineIndex))
                return true;
        }
        return false;
    }


    // overload - for finding type of parameter
    internal bool IsMethod(string name, int lineIndex, out string parameterType)
    {
        // parameterType is overwritten by each scope tried, so on a false result it holds what the
        // last scope wrote, or an empty string when _scopes is empty.
        parameterType = "";
        foreach (ClassScope scope in _scopes)
        {
            if (scope.IsMethod(name, lineIndex, out parameterType))
                return true;
        }
        return false;
    }


    internal bool IsConstant(string name)
    {
        if (_constantCache.ContainsKey(name))
            return _constantCache[name];

        foreach (ClassScope scope in _scopes)
        {
            if (scope.IsConstant(name))
            {
                _constantCache.Add(name, true);
                return true;
            }
        }
        _constantCache.Add(name, false);
        return false;
    }


    internal bool TryResolveMember(string text, string memberName, int lineIndex, string className, int position, List<string> lines, string fileName, out string resolvedType, out string replacement, bool isStatic)
    {
        foreach (ClassScope scope in _scopes)
        {
            if (scope.TryResolveMember(text, memberName, lineIndex, className, position, lines, fileName, out resolvedType, out replacement, isStatic))
                return true;
        }
        // The out values are reset only after every scope has declined; on success they hold the
        // winning scope's values.
        resolvedType = "";
        replacement = "";
        return false;
    }


    internal bool TryGetPropertyType(string text, string className, int lineIndex, out string propertyType, bool isStatic)
    {
        foreach (ClassScope scope in _scopes)
        {
            if (scope.TryGetPropertyType(text, className, lineIndex, out propertyType, isStatic))
                return true;
        }
        propertyType = "";
        return false;
    }


    internal bool IsReferenceType(string name)
    {
        // The answer is a majority vote across all scopes, weighing usages counted as reference
        // against usages counted as not. A tie makes this method and IsNotReferenceType both
        // false, including the case of zero usages; for example, 2 against 2 gives false for both.
        int trueCount = 0;
        int falseCount = 0;
        foreach (ClassScope scope in _scopes)
        {
            trueCount += scope.CountReferenceUsages(name);
            falseCount += scope.CountNonReferenceUsages(name);
        }
        return trueCount > falseCount;
    }


    internal bool IsNotReferenceType(string name)
    {
        int trueCount = 0;
        int falseCount = 0;
        foreach (ClassScope scope in _scopes)
        {
            trueCount += scope.CountReferenceUsages(name);
            falseCount += scope.CountNonReferenceUsages(name);
        }
        return falseCount > trueCount;
    }


    /// <summary>
    /// This uses the same majority vote with the value-type counts: 3 value usages against 1
    /// non-value usage make IsValueType true and IsNotValueType false.
    /// </summary>
    internal bool IsValueType(string name)
    {
        int trueCount = 0;
        int falseCount = 0;
        foreach (ClassScope scope in _scopes)
        {
            trueCount += scope.CountValueUsages(name);
            falseCount += scope.CountNonValueUsages(name);
        }
        return trueCount > falseCount;
    }


    internal bool IsNotValueType(string name)
    {
        int trueCount = 0;
        int falseCount = 0;
        foreach (ClassScope scope in _scopes)
        {
            trueCount += scope.CountValueUsages(name);
            falseCount += scope.CountNonValueUsages(name);
        }
        return falseCount > trueCount;
    }


    internal bool IsPostfixExpression(string text, out bool isVoid)
    {
        isVoid = false;

        string part_Modifier;
        bool found;
        string expression;
        bool hasCall;
        // SplitModifier may change text through ref, and the rewritten text, not the original, is
        // what each scope receives.
        ExpressionParser.SplitModifier(ref text, out part_Modifier, out expression, out found, out hasCall);
        if (!found || part_Modifier.Length == 0)
            return false;

        // Expressions that contain a call are rejected before any scope is asked.
        if (hasCall)
            return false;

        // search of local scope for identifier's type
        string candidate = null;
        // candidate is shared by ref across the scopes, so a value set by one scope is visible to
        // the next scope tried.
        foreach (ClassScope scope in _scopes)
        {
            if (scope.IsPostfixExpression(text, expression, ref candidate, part_Modifier, out isVoid))
                return true;
        }

        return false;
    }


    internal string GetTypeOfItem(string text, int lineIndex)
    {
        string cached; // avoid duplicate typeOfItemAtIndex calls
        // The key is the text only, and lineIndex is ignored on a hit, so the first resolved type
        // for a text is reused at every later line until ClearCaches runs.
        if (_itemTypeCache.TryGetValue(text, out cached))
            return cached;

        string typeName;
        foreach (ClassScope scope in _scopes)
        {
            typeName = scope.GetTypeOfItem(text, lineIndex);
            if (typeName.Length > 0)
            {
                _itemTypeCache.Add(text, typeName);
                return typeName;
            }
        }
        // An empty string is cached for a miss and returned to the caller, so callers should test
        // Length rather than null.
        _itemTypeCache.Add(text, "");
        return "";
    }


    internal bool TryGetGenericParameterNames(string typeName, int lineIndex, out List<string> parameterNames)
    {
        // This follows the same preferred-scope rule as GetUsingDirectives, and when the preferred
        // scope fails, parameterNames is set to null.
        ClassScope preferred_scope = GetPreferredScope(typeName);
        if (preferred_scope != null)
        {
            if (preferred_scope.TryGetGenericParameterNames(typeName, lineIndex, out parameterNames))
                return true;
        }
        else
        {
            foreach (ClassScope scope in _scopes)
            {
                if (scope.TryGetGenericParameterNames(typeName, lineIndex, out parameterNames))
                {
                    SetPreferredScope(typeName, scope);
                    return true;
                }
            }
        }
        parameterNames = null;
        return false;
    }


    internal bool TryGetGenericParameters(string typeName, int lineIndex, out List<GenericParameter> parameters)
    {
        ClassScope preferred_scope = GetPreferredScope(typeName);
        if (preferred_scope != null)
        {
            if (preferred_scope.TryGetGenericParameters(typeName, lineIndex, out parameters))
                return true;
        }
        else
        {
            foreach (ClassScope scope in _scopes)
            {
                if (scope.TryGetGenericParameters(typeName, lineIndex, out parameters))
                {
                    SetPreferredScope(typeName, scope);
                    return true;
                }
            }
        }
        parameters = null;
        return false;
    }


    // for LHS resolution
    internal void ResolveLeftHandSide(ref string text, bool isStatement, string className, ConversionContext context, System.Text.StringBuilder output, List<string> lines, int lineIndex)
    {
        // Only text that contains an opening parenthesis is processed; any other text is left
        // untouched.
        if (text.IndexOf('(') == -1)
            return;

        bool isQuoted = text.IndexOf('"') == -1;
        int index = -1;
        while ((index = TextHelpers.IndexOf(text, '.', index + 1, isQuoted)) > -1)
        {
            if (index == text.Length - 1)
                return;
            string match = Modifiers.GetLeadingIdentifier(text.Substring(index + 1));
            if (match.Length == 0)
                continue;

            foreach (ClassScope scope in _scopes)
            {
                if (scope.ResolveLeftHandSide(ref text, isStatement, className, match, index + 1, context, output, lines, lineIndex))
                    break;
            }
            // Skips past the identifier, measured on the text as it stands after any rewrite. For
            // example, with a dot at index 4 and a match of "Items", index becomes 8 and the next
            // search starts at 9, the identifier's last character.
            index += (match.Length - 1);
        }
    }
    // for returned lists
    internal void ResolveReturnedLists(ref string text, bool isStatement, string className, List<string> lines, int lineIndex, ref int position, System.Text.StringBuilder output)
    {
        bool isQuoted = text.IndexOf('"') == -1;
        int index = -1;
        while ((index = TextHelpers.IndexOf(text, '.', index + 1, isQuoted)) > -1)
        {
            if (index == text.Length - 1)
                return;
            string match = Modifiers.GetLeadingIdentifier(text.Substring(index + 1));
            if (match.Length == 0)
                continue;
            foreach (ClassScope scope in _scopes)
            {
                // position and output are passed to every scope call across all dots, so a change
                // one call makes to position carries over to the next.
                if (scope.ResolveReturnedLists(ref text, isStatement, className, output, lines, lineIndex, ref position, match, index + 1))
                    break;
            }
            index += (match.Length - 1);
        }
    }
    // for find var usage
    internal void FindVariableUsage(ref string text, bool isStatement, string className, List<string> lines, int lineIndex, ref int position, System.Text.StringBuilder output)
    {
        bool isQuoted = text.IndexOf('"') == -1;
        int index = -1;
        while ((index = TextHelpers.IndexOf(text, '.', index + 1, isQuoted)) > -1)
        {
            if (index == text.Length - 1)
                return;
            string match = Modifiers.GetLeadingIdentifier(text.Substring(index + 1));
            if (match.Length == 0)
                continue;
            foreach (ClassScope scope in _scopes)
            {
                // This uses the same dot walk as ResolveReturnedLists, with position shared across
                // calls and the first scope that reports a match ending the inner loop.
                if (scope.FindVariableUsage(ref text, isStatement, className, output, lines, lineIndex, ref position, match, index + 1))
                    break;
            }
            index += (match.Length - 1);
        }
    }
    // for statement existence
    internal void ResolveStatement(ref string text, bool isStatement, string className, List<string> lines, int lineIndex, ref int position, ConversionContext context)
    {
        bool isQuoted = text.IndexOf('"') == -1;
        int index = -1;
        while ((index = TextHelpers.IndexOf(text, '.', index + 1, isQuoted)) > -1)
        {
            if (index == text.Length - 1)
                return;
            string match = Modifiers.GetLeadingIdentifier(text.Substring(index + 1));
            if (match.Length == 0)
                continue;
            foreach (ClassScope scope in _scopes)
            {
                // This uses the same dot walk, but passes the conversion context instead of an
                // output builder.
                if (scope.ResolveStatement(ref text, isStatement, className, match, index + 1, lines, lineIndex, ref position, context))
                    break;
            }
            index += (match.Length - 1);
        }
    }


    /// <summary>
    /// The member is recorded by the first scope that accepts it, and the later scopes are not told
    /// about it.
    /// </summary>
    internal void RegisterMember(string name, string typeName, string className, int lineIndex)
    {
        foreach (ClassScope scope in _scopes)
        {
            if (scope.RegisterMember(name, typeName, className, lineIndex))
                break;
        }
    }


    internal bool TryGetStaticMemberAccess(string text, out string typeName, out string memberName, out string replacement)
    {
        typeName = ""; // initialize all out parameters
        memberName = "";
        replacement = "";

        // The original text is kept as the cache key, because SplitModifier below may rewrite
        // text.
        string s = text;

        StaticMemberAccess result;
        if (_staticMemberAccessCache.TryGetValue(s, out result))
        {
            // A cached null means an earlier call parsed the text but no scope matched, so false
            // is returned without searching again.
            if (result == null)
            {
                typeName = "";
                memberName = "";
                replacement = "";
                return false;
            }
            else
            {
                typeName = result.TypeName;
                memberName = result.MemberName;
                replacement = result.Replacement;
                return true;
            }
        }

        string part_Modifier;
        bool found;
        string expression;
        bool hasCall;
        ExpressionParser.SplitModifier(ref text, out part_Modifier, out expression, out found, out hasCall);
        // This early exit caches nothing, so text without a modifier is parsed again on every
        // call.
        if (!found || part_Modifier.Length == 0)
            return false;

        string candidate = null;
        foreach (ClassScope scope in _scopes)
        {
            if (scope.TryGetStaticMemberAccess(text, expression, ref candidate, part_Modifier, out typeName, out memberName, out replacement, hasCall))
            {
                // Results are cached per file, and ClearFileCache empties this table.
                _staticMemberAccessCache.Add(s, new StaticMemberAccess(typeName, memberName, replacement));
                return true;
            }
        }

        _staticMemberAccessCache.Add(s, null);
        return false;
    }


    // two overloads
    internal bool IsUserNestedType(string name, int lineIndex)
    {
        bool value; // avoid duplicate isUserNestedType calls
        if (_userNestedTypeCache.TryGetValue(name, out value))
            return value;
        // When alias resolution gives a non-empty name, it replaces name and the cache is checked
        // again under it. Results are stored under the resolved name, so an alias and its target
        // share one cache entry.
        string stripped = TypeAliases.ResolveAlias(name);
        if (stripped.Length > 0)
        {
            if (_userNestedTypeCache.TryGetValue(stripped, out value))
                return value;
            name = stripped;
        }
        stripped = TypeNameHelper.StripGenericArguments(name);
        foreach (ClassScope scope in _scopes)
        {
            if (scope.IsUserNestedType(name, lineIndex))
            {
                _userNestedTypeCache.Add(name, true);
                return true;
            }
        }
        _userNestedTypeCache.Add(name, false);
        return false;
    }


    // two overloads
    internal bool IsUserNestedType(string name, int lineIndex, out string resolvedName)
    {
        bool value; // avoid duplicate isUserNestedType calls
        // On a cache hit, resolvedName is the key that was looked up, not a name a scope produced.
        // Both overloads share _userNestedTypeCache, so a result stored by one overload answers
        // the other.
        if (_userNestedTypeCache.TryGetValue(name, out value))
        {
            resolvedName = name;
            return value;
        }
        string stripped = TypeAliases.ResolveAlias(name);
        if (stripped.Length > 0)
        {
            if (_userNestedTypeCache.TryGetValue(stripped, out value))
            {
                resolvedName = stripped;
                return value;
            }
            name = stripped;
        }
        foreach (ClassScope scope in _scopes)
        {
            if (scope.IsUserNestedType(name, lineIndex, out resolvedName))
            {
                _userNestedTypeCache.Add(name, true);
                return true;
            }
        }
        _userNestedTypeCache.Add(name, false);
        // On failure, resolvedName is cleared even if a scope wrote to it.
        resolvedName = "";
        return false;
    }


    internal PropertyDetails GetPropertyInfo(string name, int lineIndex)
    {
        PropertyDetails propInfo;
        foreach (ClassScope scope in _scopes)
        {
            // The first non-null result wins, and later scopes are not consulted.
            propInfo = scope.GetPropertyInfo(name, lineIndex);
            if (propInfo != null)
                return propInfo;
        }
        return null;
    }
}
/// <summary>
/// Builds and maintains the scope list that the inherited lookups query.
/// </summary>
internal class ClassScopeLookup : ScopeLookup
{
    // add a class scope to identify types
    internal bool AddClassScope(string fileName, bool isExternal)
    {
        bool success;
        // The scope reports through success whether it could be created from fileName, and a
        // failed scope is not added.
        ClassScope classScope = new ClassScope(fileName, isExternal, out success);
        if (success && classScope != null)
        {
            // Duplicate detection relies on ClassScope's equality; a scope that is already present
            // still makes the method return true.
            if (!_scopes.Contains(classScope))
                _scopes.Add(classScope);
            return true;
        }
        return false;
    }


    // clear out tracking of class info
    internal void ResetClassInfo()
    {
        // Each scope resets its own class tracking, and the lookup caches in this object are left
        // untouched.
        foreach (ClassScope scope in _scopes)
            scope.ResetClassInfo();
    }


    // add all classes to user namespaces
    internal void AddClassesToUserNamespaces()
    {
        // The session-wide directives and the merged per-namespace view are fetched once and
        // handed to every scope. The merged view comes from the UsingDirectivesByNamespace getter,
        // where the first scope wins for each namespace.
        Dictionary<string, List<UsingDirective>> sessionDirectives = ConversionSession.Current.UsingDirectivesByNamespace;
        Dictionary<string, List<UsingDirective>> scopeDirectives = this.UsingDirectivesByNamespace;
        foreach (ClassScope scope in _scopes)
            scope.AddClassesToNamespaces(sessionDirectives, scopeDirectives);
    }
}
