using System.Collections.Generic;

/// <summary>
/// The type names declared in each namespace of the converted code; the global namespace is "".
/// Stand-in for the missing original: CodeDetails records into it, and nothing in the built
/// program reads the records back.
/// </summary>
internal static class _g613
{
    private static Dictionary<string, List<string>> typesByNamespace = new Dictionary<string, List<string>>();

    internal static void Clear()
    {
        typesByNamespace.Clear();
    }

    /// <summary>
    /// A type already recorded for the namespace is not added again.
    /// </summary>
    internal static void AddType(string namespaceName, string typeName, string fileName)
    {
        if (!typesByNamespace.ContainsKey(namespaceName))
        {
            typesByNamespace.Add(namespaceName, new List<string>());
        }
        if (!typesByNamespace[namespaceName].Contains(typeName))
        {
            typesByNamespace[namespaceName].Add(typeName);
        }
    }
}
