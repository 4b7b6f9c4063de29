using System.Collections.Generic;

/// <summary>
/// The table of types from user assemblies, asked before the library tables of _g129. This
/// version reads no user assemblies, so the table stays empty: it knows no type and no indexer,
/// and the lookups fall through to the library tables.
/// </summary>
internal static class _g841
{
    private static readonly Dictionary<string, List<_g759>> indexersByType = new Dictionary<string, List<_g759>>();

    /// <summary>
    /// Forgets every type of the table.
    /// </summary>
    internal static void _g427()
    {
        indexersByType.Clear();
    }

    /// <summary>
    /// True when the type (by full or short name) is in the table.
    /// </summary>
    internal static bool _g66(string typeName, string shortName)
    {
        return (typeName != null && indexersByType.ContainsKey(typeName)) || (shortName != null && indexersByType.ContainsKey(shortName));
    }

    /// <summary>
    /// The indexers of the type, or null when the table does not hold it.
    /// </summary>
    internal static List<_g759> _g67(string typeName, string shortName)
    {
        List<_g759> indexers;
        if (typeName != null && indexersByType.TryGetValue(typeName, out indexers))
        {
            return indexers;
        }
        if (shortName != null && indexersByType.TryGetValue(shortName, out indexers))
        {
            return indexers;
        }
        return null;
    }
}
