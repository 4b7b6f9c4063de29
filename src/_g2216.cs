/*
 * The constructor copies its arguments into fields and takes a container-dependent pair of values
 * from _g1256. It builds a _g2164 from the base type name and type arguments. When that object's
 * _g2173 is set, the base type name is resolved with its type-argument count, through
 * ElvaLin_g530._g536 first, then ElvaLin_g695._g696._g71 and ElvaLin_g695._g697._g71. The first
 * match becomes a nested _g2248 in _g2226, carrying the match's _g1007, ElvaLin_g670, _g671 and
 * _g1491. _g149 returns a shallow copy.
 */
using System;

internal class _g2216
{
    internal String _g669;
    internal String _g1989;
    internal String ElvaLin_g760;
    internal String _g2217;
    internal bool _g1487;
    internal bool _g1488;
    internal bool _g2218;
    internal bool _g2219;
    internal bool ElvaLin_g2220;
    internal int _g2221;
    internal bool _g1377;
    internal bool _g2222;
    internal bool _g2223;
    internal ElvaLin_g2215 _g2224;

    internal String ElvaLin_g2225 = "";

    internal _g2248 _g2226;
    internal _g2164 _g2227;

    internal _g2216(
        String name, String container, String baseTypeName, int position,
        bool primaryFlag, bool registerFlag, bool secondaryFlag, String typeArguments, String baseSuffix, bool convertFlag,
        bool optionA, bool optionB, bool optionC, bool scopeFlag, bool memberFlag,
        bool pointerFlag, String sourceText, bool extraFlag, bool keepContainer, bool finalFlag, ElvaLin_g2215 kind)
    {
        _g669 = name;
        _g1989 = container;
        // The container must not be null. An empty container leaves both strings empty. Otherwise
        // ElvaLin_g760 comes from _g1256._g1304, and _g2217 is either the container itself when
        // keepContainer is set or _g1256._g1306.
        if (_g1989.Length > 0)
        {
            ElvaLin_g760 = _g1256._g1304;
            if (keepContainer)
                _g2217 = container;
            else
                _g2217 = _g1256._g1306;
        }
        else
        {
            ElvaLin_g760 = "";
            _g2217 = "";
        }
        _g1487 = _g1256._g1282;
        _g1488 = registerFlag;
        _g2218 = secondaryFlag;
        _g2219 = primaryFlag;
        ElvaLin_g2220 = extraFlag;
        _g2221 = position;
        _g1377 = scopeFlag;
        _g2222 = memberFlag;
        _g2223 = finalFlag;
        _g2224 = kind;
        // The call runs only when _g1256._g1288 is zero and the container was not kept, so a kept
        // container string is never passed to _g1379._g1381. _g2217 must already be assigned
        // above.
        if (_g1488 && _g1256._g1288 == 0 && !keepContainer)
        {
            _g1379._g1381(_g2217, true);
        }

        // typeInfo is built from the same base type name and type arguments passed to _g2164.
        _g912 typeInfo = new _g912(baseTypeName, typeArguments);
        _g2227 = new _g2164(baseTypeName, typeArguments, baseSuffix, optionC, sourceText, convertFlag, optionA, optionB, typeInfo, pointerFlag);

        if (_g2227._g2173)
        {
            int argumentCount = _g918._g928(typeArguments);
            _g2261 definition = ElvaLin_g530._g536(baseTypeName, argumentCount);
            if (definition != null)
            {
                // The nested entry reuses this object's name and container and gets false for all
                // six flags between _g1007 and ElvaLin_g670. Because its register flag is false,
                // its constructor never calls _g1379._g1381.
                _g2226 = new _g2248(
                    _g669,
                    _g1989,
                    scopeFlag,
                    memberFlag,
                    baseTypeName,
                    typeArguments,
                    baseSuffix,
                    definition._g1007,
                    false,
                    false,
                    false,
                    false,
                    false,
                    false,
                    definition.ElvaLin_g670,
                    definition._g671,
                    definition._g1491,
                    false,
                    pointerFlag,
                    sourceText,
                    new _g912(),
                    false,
                    ElvaLin_g2215.None
                    );
            }
            else
            {
                _g1883 knownType = ElvaLin_g695._g696._g71(baseTypeName, argumentCount);
                if (knownType == null)
                    knownType = ElvaLin_g695._g697._g71(baseTypeName, argumentCount);
                // If none of the three lookups finds a match, _g2226 stays null.
                if (knownType != null)
                {
                    _g2226 = new _g2248(
                        _g669,
                        _g1989,
                        scopeFlag,
                        memberFlag,
                        baseTypeName,
                        typeArguments,
                        baseSuffix,
                        knownType._g1007,
                        false,
                        false,
                        false,
                        false,
                        false,
                        false,
                        knownType.ElvaLin_g670,
                        knownType._g671,
                        knownType._g1491,
                        false,
                        pointerFlag,
                        sourceText,
                        new _g912(),
                        false,
                        ElvaLin_g2215.None
                        );
                }
            }
        }
    }

    internal _g2216 _g149
    {
        get
        {
            // MemberwiseClone is shallow, so the copy shares _g2226, _g2227 and _g2224 with the
            // original.
            _g2216 copy = (_g2216)MemberwiseClone();
            return copy;
        }
    }
}
