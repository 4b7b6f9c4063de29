using System;
using System.Collections.Generic;

/// <summary>
/// One base type reference. The resolved _g2208 is cached and rebuilt by _m1 whenever the name,
/// arguments or base type change.
/// </summary>
internal class ElvaLin_g2240
{
    internal String _g2166;
    internal String _g2241;
    internal bool _g1817;
    internal bool ElvaLin_g2170;
    internal bool _g2243;
    private _g2208 ElvaLin_m0;

    internal _g912 _g1893;

    internal String ElvaLin_g2165
    {
        get
        {
            return _g1944._g1953(_g2166);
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

    private void _m1()
    {
        // When either _g912 flag is set, nothing is resolved and _g2244 returns null.
        if (_g1893._g916 || _g1893._g917)
        {
            ElvaLin_m0 = null;
        }
        else
        {
            ElvaLin_m0 = new _g2208(_g2166, ElvaLin_g1500, _g1798);
        }
    }

    internal _g2208 _g2244()
    {
        return ElvaLin_m0;
    }

    /// <summary>
    /// Resolves again in the given context and scope. When _g918._g922 reports no change, the
    /// cached instance is returned instead of a new one.
    /// </summary>
    internal _g2208 ElvaLin_g2245(String context, String scope)
    {
        String name = _g2166;
        String arguments = ElvaLin_g1500;
        String baseName = _g1798;
        if (_g918._g922(false, scope, _g1893, context, ref name, ref arguments, ref baseName))
        {
            return new _g2208(name, arguments, baseName);
        }
        else
        {
            return ElvaLin_m0;
        }
    }

    internal void _g2246(String name, String typeArguments, String baseTypeName)
    {
        // Sets ElvaLin_g675 to -1 before the new names are stored and resolution runs again.
        _g1893.ElvaLin_g675 = -1;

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
            if (_g1893._g917 || _g1893._g916)
            {
                return true;
            }

            if (ElvaLin_m0 != null)
            {
                if (ElvaLin_m0._g2173)
                {
                    return true;
                }
                if (ElvaLin_m0._g2212 || ElvaLin_m0._g384)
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
                copy._g1893 = _g1893._g149;
            }
            return copy;
        }
    }
}
