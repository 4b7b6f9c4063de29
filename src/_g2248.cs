/*
 * Holds one _g2248 entry, filled from constructor arguments plus two values from _g1256 that
 * depend on whether the container is empty. The constructor may call _g1379._g1381, builds a
 * _g2164 in _g2254 only for a non-empty base type name, and always builds a _g1006 from flags,
 * position and line. _g149 copies deeper than _g2216 and _g2264 do: the _g1491 items and _g1493
 * are each copied through their own _g149.
 */
using System;
using System.Collections.Generic;

internal class _g2248
{
    internal String _g669;
    internal String _g1989;
    internal String ElvaLin_g760;
    internal String _g2217;
    internal bool _g1487;
    internal bool _g1377;
    internal bool _g2222;
    internal bool _g2223;
    internal ElvaLin_g2215 _g2224;
    internal bool _g1488;
    internal bool _g1007;
    internal bool _g1008;
    internal bool _g1009;
    internal bool ElvaLin_g2250;
    internal bool _g2251;
    internal bool _g2252;
    internal int _g1011;
    internal int _g2253;
    internal List<ElvaLin_g2240> _g1491;
    internal _g1006 _g1493;
    internal bool _g1492;

    internal string ElvaLin_g2225 = "";
    internal _g2164 _g2254;

    internal string _g2249 = "";

    internal _g2248(String name, String container, bool scopeFlag, bool memberFlag, String baseTypeName, String typeArguments, String baseSuffix,
                    bool hasValue, bool flagNew, bool flagC, bool flagD,
                    bool registerFlag, bool flagAbstract, bool flagInherit, int position, int line,
                    List<ElvaLin_g2240> baseTypes, bool extraFlag, bool pointerFlag, String sourceText,
                    _g912 typeInfo, bool finalFlag, ElvaLin_g2215 kind)
    {
        _g669 = name;
        _g1989 = container;
        // Unlike _g2216, there is no keepContainer choice here, so a non-empty container always
        // maps _g2217 to _g1256._g1306.
        if (_g1989.Length > 0)
        {
            ElvaLin_g760 = _g1256._g1304;
            _g2217 = _g1256._g1306;
        }
        else
        {
            ElvaLin_g760 = "";
            _g2217 = "";
        }
        _g1487 = _g1256._g1282;
        _g1377 = scopeFlag;
        _g2222 = memberFlag;
        _g1488 = registerFlag;
        _g1007 = hasValue;
        _g1008 = flagInherit;
        _g1009 = flagNew;
        ElvaLin_g2250 = flagC;
        _g2251 = flagD;
        _g2252 = flagAbstract;
        _g1011 = position;
        _g2253 = line;
        _g1491 = baseTypes;
        _g2223 = finalFlag;
        _g2224 = kind;

        if (_g1488 && _g1256._g1288 == 0)
        {
            _g1379._g1381(_g2217, true);
        }

        if (baseTypeName.Length > 0)
        {
            // Unlike _g2216, the three _g2164 options and the convert flag are fixed to false
            // here.
            _g2254 = new _g2164(baseTypeName, typeArguments, baseSuffix, false, sourceText, false, false, false, typeInfo, pointerFlag);
        }
        else
        {
            // Readers of _g2254 must allow for null when no base type name was given.
            _g2254 = null;
        }

        // The fourth argument tests the position, so position 0 gives false and position 3 gives
        // true, passed alongside the raw position and line.
        _g1493 = new _g1006(_g1007, _g1008, _g1009, _g1011 > 0, _g1011, _g2253, extraFlag);
    }

    internal _g2248 _g149
    {
        get
        {
            _g2248 copy = (_g2248)MemberwiseClone();
            // Only _g1491 and _g1493 are copied item by item; _g2254 and the strings stay shared
            // with the original.
            copy._g1491 = _g147._g149<ElvaLin_g2240>(_g1491, (baseType) =>
                    {
                        return baseType._g149;
                    });
            if (_g1493 != null)
            {
                copy._g1493 = _g1493._g149;
            }
            return copy;
        }
    }
}
