using System;

/// <summary>
/// Records the indexers ("this[...]" members) of the types declared in the source: CodeDetails
/// records each public or protected indexer a type declares, and AssemblyTypeHelper the indexers
/// a type takes over from its base class. Each is filed in the user type table (UserTypeIndexers) under the
/// type being read, so a variable of that type knows its element type.
/// </summary>
internal static class IndexerRecorder
{
    /// <summary>
    /// Files an indexer of the current type (DeclarationScope.QualifiedTypeName, also under its short name): its
    /// parameter counts (either order), name, type text and whether it ends in a params array.
    /// </summary>
    internal static void RecordIndexer(int parameterCount, int requiredParameterCount, string name, string typeText, bool flag)
    {
        if (typeText == null || typeText.Length == 0)
        {
            return;
        }
        IndexerInfo indexer = new IndexerInfo(name, Math.Min(parameterCount, requiredParameterCount), Math.Max(parameterCount, requiredParameterCount), typeText, -1, flag);
        UserTypeIndexers.AddIndexer(DeclarationScope.QualifiedTypeName, DeclarationScope.GetInnermostTypeName(), indexer);
    }
}
