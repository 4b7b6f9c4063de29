using System.Collections.Generic;

/// <summary>
/// The type names met while lines are being checked (_g1259._g1267 on).
/// </summary>
internal static class _g1808
{
    private static HashSet<string> names = new HashSet<string>();

    internal static void _g1823(string name)
    {
        if (name.Length > 0)
        {
            names.Add(name);
        }
    }
}
