/*
 * Maps dotted namespace paths to target type names and method information. It asks two
 * ExternalsProcessor instances in turn and caches each successful answer in a dictionary keyed by
 * the input path. Before a type lookup, isExternal screens out paths that are known externals and
 * remembers some of them in _unknowns. ClearResolvedGenericTypes empties both result caches.
 * Shutdown only replaces the first processor, so cached results survive it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

static class GenericTypeLooker {

    private static Dictionary<string, string> _resolvedGenericTypes = new Dictionary<string, string>();
    /// <summary>
    /// Used as a set of paths, with null values. It holds paths that ExternalNamespaceProcessor
    /// reported in isExternal, and neither Shutdown nor ClearResolvedGenericTypes empties it.
    /// </summary>
    private static Dictionary<string, string> _unknowns = new Dictionary<string, string>();

    internal static void Shutdown()
    {
        externalsProcessor = null;
        externalsProcessor = new ExternalsProcessor(false);
    }

    internal static void ClearResolvedGenericTypes()
    {
        _resolvedGenericTypes.Clear();
        _ctorInfo.Clear();
    }

    private static bool isExternal(string genericType)
    {
        if (_unknowns.ContainsKey(genericType))
            return true;

        // A dotted path is external when it matches neither removable prefix and some mapping
        // source knows it. Only hits from the last source are cached in _unknowns. An undotted
        // name is external only when it is exactly System.
        if (Parser.IndexOfChar(genericType, '.') > -1)
        {
            if (!Parser.CharMatch(genericType, ConversionSettings.NamespaceToRemove + ".")
                && !Parser.CharMatch(genericType, ConversionSettings.IdentifierToRemove + "."))
            {

                if (CptReplacements.HaveATemplateFor(genericType))
                    return true;

                if (MappedNamespaceClassTemplateMapper.Contains(genericType))
                    return true;

                if (externalsProcessor.ContainsPath(genericType))
                    return true;

                if (ExternalNamespaceProcessor.ContainsPath(genericType))
                {
                    if (!_unknowns.ContainsKey(genericType))
                        _unknowns.Add(genericType, null);
                    return true;
                }
            }
        }
        else
        {
            if (genericType.Length > 0 && genericType == "System")
                return true;
        }

        return false;
    }

    internal static string GetMappedTypeFromNamespace(string namespacePath)
    {
        if (Parser.IndexOfChar(namespacePath, '.') == -1)
            return "";

        if (_resolvedGenericTypes.ContainsKey(namespacePath))
            return _resolvedGenericTypes[namespacePath];

        // A path ending in ')' skips the external check, so it is looked up in the processors even
        // if it would count as external.
        bool endsInParen = namespacePath[namespacePath.Length - 1] == ')';
        if (!endsInParen && isExternal(namespacePath))
            return "";

        string resolvedGenericType = GenericTypeLooker.externalsProcessor.GetMappedTypeFromNamespace(namespacePath);
        // Only non-empty results are cached, so a path that maps to nothing is looked up again on
        // every call.
        if (resolvedGenericType.Length > 0)
        {
            if (!_resolvedGenericTypes.ContainsKey(namespacePath))
                _resolvedGenericTypes.Add(namespacePath, resolvedGenericType);
            return resolvedGenericType;
        }

        resolvedGenericType = GenericTypeLooker.ExternalNamespaceProcessor.GetMappedTypeFromNamespace(namespacePath);
        if (resolvedGenericType.Length > 0)
        {
            if (!_resolvedGenericTypes.ContainsKey(namespacePath))
                _resolvedGenericTypes.Add(namespacePath, resolvedGenericType);
            return resolvedGenericType;
        }
        
        return "";
    }

    private static Dictionary<string, MethodInforInfo> _ctorInfo = new Dictionary<string, MethodInforInfo>();

    internal static bool GetMappedClassAndMethodFromNamespace(string namespaceAndMethod,
    out string mappedClass, out string methodNamespace, out string methodParams)
    {
        mappedClass = "";
        methodNamespace = "";
        methodParams = "";

        if (Parser.IndexOfChar(namespaceAndMethod, '.') == -1)
            return false;

        // A cached entry is returned without asking either processor. The Add calls below cannot
        // collide, because this check has just found the key absent.
        if (_ctorInfo.ContainsKey(namespaceAndMethod))
        {
            mappedClass = _ctorInfo[namespaceAndMethod].mappedClass;
            methodNamespace = _ctorInfo[namespaceAndMethod].methodNamespace;
            methodParams = _ctorInfo[namespaceAndMethod].methodParams;
            return true;
        }

        if (externalsProcessor.GetMappedClassAndMethodFromNamespace(namespaceAndMethod,
        out mappedClass, out methodNamespace, out methodParams))
        {
            _ctorInfo.Add(namespaceAndMethod, new MethodInforInfo(mappedClass, methodNamespace, methodParams));
            return true;
        }

        if (ExternalNamespaceProcessor.GetMappedClassAndMethodFromNamespace(namespaceAndMethod,
        out mappedClass, out methodNamespace, out methodParams))
        {
            _ctorInfo.Add(namespaceAndMethod, new MethodInforInfo(mappedClass, methodNamespace, methodParams));
            return true;
        }

        // On false, the out values hold whatever the second processor call assigned, not
        // necessarily empty strings.
        return false;
    }

    internal static ExternalsProcessor externalsProcessor = new ExternalsProcessor(false);
    /// <summary>
    /// Both processors are created when the class is first used. Shutdown rebuilds only
    /// externalsProcessor.
    /// </summary>
    internal static ExternalsProcessor ExternalNamespaceProcessor = new ExternalsProcessor(true);

}
