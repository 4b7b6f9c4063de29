using System;
using System.Collections.Generic;

/// <summary>
/// A named definition whose full name is prefixed with the scope active when it was constructed.
/// </summary>
internal class _g2261 : IDeclaredType
{
    internal String _g2262;
    internal String ElvaLin_g1495;
    internal int _g1496;
    internal String _g2263;
    internal bool _g1007;
    internal List<MethodParameter> _g1491;
    internal int ElvaLin_g670;
    internal int _g671;
    internal String ElvaLin_g1500;

    internal _g2261(String name, int typeParameterCount, String returnType, int position, int line, List<MethodParameter> baseTypes, String typeArguments)
    {
        _g2262 = name;
        // Read once at construction time, so later scope changes do not rename the definition.
        String scope = DeclarationScope.QualifiedTypeName;
        if (scope.Length > 0)
        {
            ElvaLin_g1495 = scope + "." + _g2262;
        }
        else
        {
            ElvaLin_g1495 = _g2262;
        }
        _g1496 = typeParameterCount;
        _g2263 = returnType;
        // Only the exact string "void" clears this flag; a null return type sets it to true.
        _g1007 = returnType != "void";
        ElvaLin_g670 = position;
        _g671 = line;
        _g1491 = baseTypes;
        ElvaLin_g1500 = typeArguments;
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
