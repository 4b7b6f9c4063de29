using System.Collections.Generic;

/// <summary>
/// Methods whose declarations carry square brackets after the parameter list, recorded with their
/// parameter counts, name and type text. Stand-in for the missing original: CodeDetails and
/// AssemblyTypeHelper record into it, and nothing in the built program reads the records back.
/// </summary>
internal static class _g757
{
    internal class Entry
    {
        internal int ParameterCount;
        internal int RequiredParameterCount;
        internal string Name;
        internal string TypeText;
        internal bool Flag;
    }

    private static List<Entry> entries = new List<Entry>();

    internal static void _g758(int parameterCount, int requiredParameterCount, string name, string typeText, bool flag)
    {
        Entry entry = new Entry();
        entry.ParameterCount = parameterCount;
        entry.RequiredParameterCount = requiredParameterCount;
        entry.Name = name;
        entry.TypeText = typeText;
        entry.Flag = flag;
        entries.Add(entry);
    }
}
