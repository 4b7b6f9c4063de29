using System;
using System.Collections.Generic;
using _g1679 = PrimitiveTypeCode;
using _g912 = GenericConstraintsVerifier;

/// <summary>
/// One parameter of a method or delegate. The resolved ArgumentTypeConverter is cached and rebuilt by _m1 whenever
/// the name, arguments or base type change.
/// </summary>
internal class ElvaLin_g2240
{
    internal String _g2166;
    internal String _g2241;
    internal bool _g1817;
    internal bool ElvaLin_g2170;
    internal bool _g2243;
    private ArgumentTypeConverter ElvaLin_m0;

    internal _g912 _g1893;

    internal String ElvaLin_g2165
    {
        get
        {
            return CSharpSource.GetFrameworkTypeName(_g2166);
        }
    }

    internal String _g669 = "";
    internal String ElvaLin_g1500 = "";
    internal String _g1798 = "";
    internal HashSet<_g1679> _g2242 = new HashSet<_g1679>();

    internal ElvaLin_g2240(String suffix, String originalName, String baseTypeName, String typeArguments, _g912 typeInfo, String nonPointerName, bool flag)
    {
        _g669 = suffix;
        _g2166 = originalName;
        _g1798 = baseTypeName;
        ElvaLin_g1500 = typeArguments;
        _g2241 = nonPointerName;
        _g1817 = typeArguments.Length > 0;
        ElvaLin_g2170 = baseTypeName.Length > 0;
        _g2243 = flag;
        _g1893 = typeInfo;
        _m1();
    }

    /// <summary>
    /// A parameter read from a method or delegate header by the declarations registry (SourceDeclarationRegistry):
    /// its type, array suffix and type arguments, and where the type is a type parameter, its
    /// position among the class's type parameters (typeIndex) and among the method's
    /// (typeParameterIndex), -1 for neither. The parameter name is not kept.
    /// </summary>
    internal ElvaLin_g2240(String typeName, String arraySuffix, String typeArguments, int typeIndex, int typeParameterIndex)
        : this("", typeName, arraySuffix, typeArguments, new _g912(typeIndex, -1, typeParameterIndex, -1), "", false)
    {
    }

    private void _m1()
    {
        // When either _g912 flag is set, nothing is resolved and _g2244 returns null.
        if (_g1893.UsesTypeGenerics || _g1893.UsesMethodGenerics)
        {
            ElvaLin_m0 = null;
        }
        else
        {
            ElvaLin_m0 = new ArgumentTypeConverter(_g2166, ElvaLin_g1500, _g1798);
        }
    }

    internal ArgumentTypeConverter _g2244()
    {
        return ElvaLin_m0;
    }

    /// <summary>
    /// Resolves again in the given context and scope. When _g918._g922 reports no change, the
    /// cached instance is returned instead of a new one.
    /// </summary>
    internal ArgumentTypeConverter ElvaLin_g2245(String context, String scope)
    {
        String name = _g2166;
        String arguments = ElvaLin_g1500;
        String baseName = _g1798;
        if (GenericsHelper.ApplyGenericArguments(false, scope, _g1893, context, ref name, ref arguments, ref baseName))
        {
            return new ArgumentTypeConverter(name, arguments, baseName);
        }
        else
        {
            return ElvaLin_m0;
        }
    }

    internal void _g2246(String name, String typeArguments, String baseTypeName)
    {
        // Sets ElvaLin_g675 to -1 before the new names are stored and resolution runs again.
        _g1893.TypeParameterIndex = -1;

        _g2166 = name;
        ElvaLin_g1500 = typeArguments;
        _g1798 = baseTypeName;
        _m1();
    }

    /// <summary>
    /// True for either _g912 flag, or when the cached resolution found a definition, took the first
    /// mode or is a plain string.
    /// </summary>
    internal bool _g2247
    {
        get
        {
            if (_g1893.UsesMethodGenerics || _g1893.UsesTypeGenerics)
            {
                return true;
            }

            if (ElvaLin_m0 != null)
            {
                if (ElvaLin_m0.IsKnownType)
                {
                    return true;
                }
                if (ElvaLin_m0.IsIntegral || ElvaLin_m0.IsPlainString)
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// _g1893 is copied through its own _g149, and the other references stay shared.
    /// </summary>
    internal ElvaLin_g2240 _g149
    {
        get
        {
            ElvaLin_g2240 copy = (ElvaLin_g2240)MemberwiseClone();
            if (_g1893 != null)
            {
                copy._g1893 = new _g912(_g1893.TypeParameterIndex, _g1893.TypeArgumentIndex, _g1893.MethodTypeParameterIndex, _g1893.MethodTypeArgumentIndex);
            }
            return copy;
        }
    }

    /// <summary>
    /// True when the parameter's type is a string (a plain string, no array suffix or type
    /// arguments).
    /// </summary>
    internal bool IsStringType
    {
        get
        {
            return ElvaLin_m0 != null && ElvaLin_m0.IsPlainString;
        }
    }

    /// <summary>
    /// True when the parameter's type is a delegate declared in the source or found in a
    /// referenced assembly; DelegateTypeName is then its full name.
    /// </summary>
    internal bool IsDelegateType
    {
        get
        {
            return ElvaLin_m0 != null && ElvaLin_m0.IsKnownType;
        }
    }

    internal String DelegateTypeName
    {
        get
        {
            if (ElvaLin_m0 != null)
            {
                return ElvaLin_m0.FullName;
            }
            return _g2166;
        }
    }
}
