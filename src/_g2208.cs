using System;

internal class _g2208
{
    internal _g1679 _g2209;
    internal String ElvaLin_g2210;
    internal String ElvaLin_g1500;
    internal String _g692;
    internal bool _g384;
    internal bool _g2211;
    internal bool _g2212;
    internal bool _g2173;
    internal _g2261 _g2213;
    internal _g1883 ElvaLin_g2175;

    internal _g2208(String typeName, String typeArguments, String baseTypeName)
    {
        _g2209 = _g1683._g1723(typeName);
        ElvaLin_g1500 = typeArguments;
        _g692 = baseTypeName;

        // Each type name ends up in at most one of three modes: the first branch, a plain string
        // with no base type or type arguments, or an optional-like generic checked below.
        if (_g2209 != _g1679.Other && _g1683._g1699(_g2209))
        {
            _g2212 = true;
        }
        else if (_g2209 == _g1679.String && _g692.Length == 0 && ElvaLin_g1500.Length == 0)
        {
            _g384 = true;
        }

        // Only possible when the type has type arguments, no base type and is not the plain-string
        // case; this selects the optional rewrites in _g2214.
        _g2211 = !_g384 && _g692.Length == 0 && ElvaLin_g1500.Length > 0 && _g1683._g1701(typeName);
        // Lookup order matters: _g2213 is tried first, then ElvaLin_g695._g696, then
        // ElvaLin_g695._g697, and the first match wins. The same order appears in _g2216 and
        // _g2264.
        if (!_g384 && !_g2211 && _g2209 == _g1679.Other)
        {
            int argumentCount = _g918._g928(ElvaLin_g1500);
            _g2213 = ElvaLin_g530._g536(typeName, argumentCount);

            _g2173 = _g2213 != null;
            if (!_g2173)
            {
                ElvaLin_g2175 = ElvaLin_g695._g696._g71(typeName, argumentCount);
                _g2173 = ElvaLin_g2175 != null;
                if (!_g2173)
                {
                    ElvaLin_g2175 = ElvaLin_g695._g697._g71(typeName, argumentCount);
                    _g2173 = ElvaLin_g2175 != null;
                }
            }
        }

        // The full name comes from whichever definition was found; with none, it is built from the
        // type name and its argument count.
        if (_g2213 != null)
        {
            ElvaLin_g2210 = _g2213.ElvaLin_g1495;
        }
        else if (ElvaLin_g2175 != null)
        {
            ElvaLin_g2210 = ElvaLin_g2175.ElvaLin_g1495;
        }
        else
        {
            ElvaLin_g2210 = _g1683._g1733(typeName, _g918._g928(ElvaLin_g1500));
        }
    }

    /// <summary>
    /// Returns true only when code was replaced. skipOptional only disables the optional rewrites;
    /// the other branches ignore it.
    /// </summary>
    internal bool _g2214(ref String code, bool skipOptional)
    {
        // This hook runs before every other rule; when it handles the code, nothing else is
        // applied.
        if (_g1611._g1612(this, ref code))
        {
            return true;
        }

        if (_g2211)
        {
            if (!skipOptional && ElvaLin_g370._g377 && (_g314._g331 || _g314._g332))
            {
                // A null-like literal becomes the empty optional and any other accepted expression
                // is wrapped. Code that matches neither is left unchanged and false is returned.
                if (code == _g2083._g2127)
                {
                    if (_g314._g331)
                        code = "boost::none";
                    else if (_g314._g332)
                        code = "std::nullopt";
                    return true;
                }
                else if (_g1683._g1704(code))
                {
                    if (_g314._g331)
                        code = "boost::make_optional(" + code + ")";
                    else if (_g314._g332)
                        code = "std::make_optional(" + code + ")";
                    return true;
                }
            }
        }
        else if (_g384)
        {
            if (ElvaLin_g370._g377 && code == _g2083._g2127)
            {
                // The null literal is replaced by the value _g221 produces for the String kind.
                code = _g221.ElvaLin_g305(_g1679.String);
                return true;
            }
        }
        else if (_g2173)
        {
            String converted;
            if (_g2213 != null)
            {
                converted = _g221.ElvaLin_g280(
                    code,
                    true,
                    ElvaLin_g2210,
                    _g2213.ElvaLin_g1500,
                    _g2213._g1007,
                    _g2213._g1491,
                    ElvaLin_g1500
                    );
            }
            else if (ElvaLin_g2175 != null)
            {
                converted = _g221.ElvaLin_g280(
                    code,
                    true,
                    ElvaLin_g2210,
                    ElvaLin_g2175._g1884,
                    ElvaLin_g2175._g1007,
                    ElvaLin_g2175._g1491,
                    ElvaLin_g1500);
            }
            else
            {
                // With no definition found, the converter gets false, an empty parameter string
                // and no base types.
                converted = _g221.ElvaLin_g280(
                    code,
                    false,
                    ElvaLin_g2210,
                    "",
                    false,
                    null,
                    ElvaLin_g1500);
            }

            // An empty result or one equal to the input counts as no change, so the code is kept
            // as it was.
            if (converted.Length > 0 && converted != code)
            {
                code = converted;
                return true;
            }
        }

        return false;
    }
}
