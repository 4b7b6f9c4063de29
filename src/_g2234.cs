using System;
using System.Collections.Generic;

/// <summary>
/// A named entry with a parameter list. It also keeps a set of strings and a map of keyed ContainerKind
/// records, and a duplicate key keeps the first record.
/// </summary>
internal class _g2234 : IDeclaredType
{
    internal String _g669;
    internal String ElvaLin_g1495;
    internal int _g1496;
    internal List<BaseInterfaceReference> ElvaLin_g2235;

    internal HashSet<String> _g2236 = new HashSet<String>();
    internal Dictionary<String, InterfaceMemberSignature> _g2237 = new Dictionary<String, InterfaceMemberSignature>();

    internal _g2234(String name, String fullName, List<BaseInterfaceReference> parameters, int typeParameterCount)
    {
        _g669 = name;
        ElvaLin_g1495 = fullName;
        ElvaLin_g2235 = parameters;
        _g1496 = typeParameterCount;
    }

    internal void _g2238(String value)
    {
        // Duplicates are ignored, so each value is stored once.
        if (!_g2236.Contains(value))
        {
            _g2236.Add(value);
        }
    }

    internal void _g2239(String typeName, int count, List<String> arguments, String text)
    {
        // The key combines the name, count, arguments and text, so entries that differ only in
        // text are stored separately.
        String key = DeclarationLineParser._g523(typeName, count, arguments, text);
        if (!_g2237.ContainsKey(key))
        {
            _g2237.Add(key, new InterfaceMemberSignature(typeName, text, count));
        }
    }

    int IDeclaredType.TypeParams
    {
        get
        {
            return _g1496;
        }
    }

    String IDeclaredType.FullyQualifiedName
    {
        get
        {
            return ElvaLin_g1495;
        }
    }
}
