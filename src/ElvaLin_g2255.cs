using System;
using System.Collections.Generic;
using _g1538 = TypeKind;

/// <summary>
/// A container name and full name with an optional list of type parameters.
/// </summary>
internal class ElvaLin_g2255 : IDeclaredType
{
    internal String _g1989;
    internal String ElvaLin_g1495;
    internal List<BaseTypeEntry> _g2257 = new List<BaseTypeEntry>();
    internal BaseTypeEntry _g2256;
    internal _g1538 _g2258;
    internal List<String> _g2259;
    internal bool ElvaLin_g2260;
    internal int _g1496;
    internal List<String> ElvaLin_g2185;

    internal ElvaLin_g2255(String container, String fullName, _g1538 node, List<String> typeParameters)
    {
        _g1989 = container;
        ElvaLin_g1495 = fullName;
        _g2258 = node;
        _g2259 = typeParameters;
        // A null list and an empty list are treated the same, both giving a type parameter count
        // of 0.
        ElvaLin_g2260 = _g2259 != null && _g2259.Count > 0;
        if (ElvaLin_g2260)
        {
            _g1496 = _g2259.Count;
        }
        else
        {
            _g1496 = 0;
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

    /// <summary>
    /// The entry as the type cache (cs2cpp_ClassesStructsInterfaces) reads it: the simple and the
    /// fully qualified name, the kind, the number and names of its type parameters, its base class
    /// (_g2256) and its interfaces (_g2257).
    /// </summary>
    internal String SimpleClassName
    {
        get
        {
            return _g1989;
        }
    }

    internal String ClassNameFullyQualified
    {
        get
        {
            return ElvaLin_g1495;
        }
    }

    internal _g1538 ClassType
    {
        get
        {
            return _g2258;
        }
    }

    internal bool IsStruct
    {
        get
        {
            return _g2258 == _g1538.StructType;
        }
    }

    internal int TypeParameterCount
    {
        get
        {
            return _g1496;
        }
    }

    internal List<String> TypeParameterNames
    {
        get
        {
            return _g2259;
        }
    }

    internal BaseTypeEntry BaseClass
    {
        get
        {
            return _g2256;
        }
    }

    internal List<BaseTypeEntry> Interfaces
    {
        get
        {
            return _g2257;
        }
    }
}
