using System.Collections.Generic;

/// <summary>
/// Family A's numbered name of NameMatching, kept only for the calls in _g2318.cs, _g1259.cs and
/// _g1340.cs that still use it: _g1342 is NameMatching.JoinStack and _g1345 is
/// NameMatching.CompareNames. Once those calls name NameMatching, this file goes.
/// </summary>
internal static class _g1341
{
    internal static string _g1342(Stack<string> namespaces)
    {
        return NameMatching.JoinStack(namespaces);
    }

    internal static bool _g1345(string name, string qualifiedName)
    {
        return NameMatching.CompareNames(name, qualifiedName);
    }
}
