using System.Collections.Generic;

/// <summary>
/// The table of the types declared in the source that have indexers, asked before the library
/// tables of LibraryTypeTables: RecordLine files each indexer under its type's qualified and short name while the
/// source is read. A type without indexers is not in the table, and its lookups fall through to
/// the library tables.
/// </summary>
internal static class UserTypeIndexers
{
    private static readonly Dictionary<string, List<IndexerInfo>> indexersByType = new Dictionary<string, List<IndexerInfo>>();

    /// <summary>
    /// Forgets every type of the table.
    /// </summary>
    internal static void Clear()
    {
        indexersByType.Clear();
    }

    /// <summary>
    /// Files an indexer under the type's qualified name and its short name.
    /// </summary>
    internal static void AddIndexer(string typeName, string shortName, IndexerInfo indexer)
    {
        foreach (string key in new string[] { typeName, shortName })
        {
            if (key == null || key.Length == 0)
            {
                continue;
            }
            List<IndexerInfo> indexers;
            if (!indexersByType.TryGetValue(key, out indexers))
            {
                indexers = new List<IndexerInfo>();
                indexersByType.Add(key, indexers);
            }
            if (!indexers.Contains(indexer))
            {
                indexers.Add(indexer);
            }
        }
    }

    /// <summary>
    /// True when the type (by full or short name) is in the table.
    /// </summary>
    internal static bool ContainsType(string typeName, string shortName)
    {
        return (typeName != null && indexersByType.ContainsKey(typeName)) || (shortName != null && indexersByType.ContainsKey(shortName));
    }

    /// <summary>
    /// The indexers of the type, or null when the table does not hold it.
    /// </summary>
    internal static List<IndexerInfo> GetIndexers(string typeName, string shortName)
    {
        List<IndexerInfo> indexers;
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
