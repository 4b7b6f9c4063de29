/*
 * Stores a name, container, two flags and a type name with its type arguments, and resolves the
 * type name at construction using the count from _g918._g928. Lookups go to ElvaLin_g530._g536
 * first, then ElvaLin_g695._g696._g71 and ElvaLin_g695._g697._g71, in the same order _g2216 uses.
 * When all three miss, both result fields stay null. _g149 returns a shallow copy that shares the
 * resolved objects.
 */
using System;

internal class _g2264
{
    internal String _g669;
    internal String _g2217;
    internal bool _g1488;
    internal _g2261 _g2213;
    internal _g1883 ElvaLin_g2175;
    internal String ElvaLin_g2265;
    internal String _g2266;
    internal bool _g1377;
    internal bool _g2222;

    internal _g2264(String name, String container, bool registerFlag, String typeName, String typeArguments, bool scopeFlag, bool memberFlag)
    {
        _g669 = name;
        // The container is stored as given, not mapped through _g1256 as in _g2216 and _g2248.
        _g2217 = container;
        _g1488 = registerFlag;
        ElvaLin_g2265 = typeName;
        _g2266 = typeArguments;
        _g1377 = scopeFlag;
        _g2222 = memberFlag;
        int argumentCount = _g918._g928(typeArguments);
        _g2213 = ElvaLin_g530._g536(typeName, argumentCount);
        // ElvaLin_g2175 is set only when _g2213 finds nothing, so at most one of the two is
        // non-null.
        if (_g2213 == null)
        {
            ElvaLin_g2175 = ElvaLin_g695._g696._g71(typeName, argumentCount);
            if (ElvaLin_g2175 == null)
            {
                ElvaLin_g2175 = ElvaLin_g695._g697._g71(typeName, argumentCount);
            }
        }
    }

    internal _g2264 _g149
    {
        get
        {
            // Shallow copy; _g2213 and ElvaLin_g2175 are shared with the original.
            _g2264 copy = (_g2264)MemberwiseClone();
            return copy;
        }
    }
}
