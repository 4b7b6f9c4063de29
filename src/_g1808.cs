using System.Collections.Generic;

/// <summary>
/// The type names met while lines are being checked (DeclarationScope._g1267 on). Stand-in for the missing
/// original: CodeDetails records into it, and nothing in the built program reads the names back.
/// </summary>
internal static class _g1808
{
    private static HashSet<string> names = new HashSet<string>();

    internal static void RecordTypeName(string name)
    {
        if (name.Length > 0)
        {
            names.Add(name);
        }
    }
}
