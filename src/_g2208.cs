using System;
using CSToCPlusPlus;
using CS_ToCPPConverter;
using Language;
using _g1679 = PrimitiveTypeCode;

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
    internal _g2261 ElvaLin_g2175;

    internal _g2208(String typeName, String typeArguments, String baseTypeName)
    {
        _g2209 = SyntaxIdentification.GetPrimitiveTypeCode(typeName);
        ElvaLin_g1500 = typeArguments;
        _g692 = baseTypeName;

        // Each type name ends up in at most one of three modes: the first branch, a plain string
        // with no base type or type arguments, or an optional-like generic checked below.
        if (_g2209 != PrimitiveTypeCode.None && SyntaxIdentification.IsIntegralType(_g2209))
        {
            _g2212 = true;
        }
        else if (_g2209 == _g1679.String && _g692.Length == 0 && ElvaLin_g1500.Length == 0)
        {
            _g384 = true;
        }

        // Only possible when the type has type arguments, no base type and is not the plain-string
        // case; this selects the optional rewrites in _g2214.
        _g2211 = !_g384 && _g692.Length == 0 && ElvaLin_g1500.Length > 0 && SyntaxIdentification.IsNullableTypeName(typeName);
        // Lookup order matters: _g2213 is tried first, then ElvaLin_g695._g696, then
        // ElvaLin_g695._g697, and the first match wins. The same order appears in _g2216 and
        // _g2264.
        if (!_g384 && !_g2211 && _g2209 == PrimitiveTypeCode.None)
        {
            int argumentCount = GenericsHelper.CountTypeArguments(ElvaLin_g1500);
            _g2213 = CodeDetails.GetDelegate(typeName, argumentCount);

            _g2173 = _g2213 != null;
            if (!_g2173)
            {
                ElvaLin_g2175 = AssemblyTypeHelper.ReferencedAssemblyTypes._g71(typeName, argumentCount);
                _g2173 = ElvaLin_g2175 != null;
                if (!_g2173)
                {
                    ElvaLin_g2175 = AssemblyTypeHelper.CoreAssemblyTypes._g71(typeName, argumentCount);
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
            ElvaLin_g2210 = SyntaxIdentification.GetQualifiedTypeName(typeName, GenericsHelper.CountTypeArguments(ElvaLin_g1500));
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
        if (SegmentConversion.ConvertSegments(this, ref code))
        {
            return true;
        }

        if (_g2211)
        {
            if (!skipOptional && ConversionController.IsNative && (ConverterSettings.UseBoostOptional || ConverterSettings.UseStdOptional))
            {
                // A null-like literal becomes the empty optional and any other accepted expression
                // is wrapped. Code that matches neither is left unchanged and false is returned.
                if (code == CSharpKeywords.Nullptr)
                {
                    if (ConverterSettings.UseBoostOptional)
                        code = "boost::none";
                    else if (ConverterSettings.UseStdOptional)
                        code = "std::nullopt";
                    return true;
                }
                else if (SyntaxIdentification.IsNonNullableExpression(code))
                {
                    if (ConverterSettings.UseBoostOptional)
                        code = "boost::make_optional(" + code + ")";
                    else if (ConverterSettings.UseStdOptional)
                        code = "std::make_optional(" + code + ")";
                    return true;
                }
            }
        }
        else if (_g384)
        {
            if (ConversionController.IsNative && code == CSharpKeywords.Nullptr)
            {
                // The null literal is replaced by the value _g221 produces for the String kind.
                code = TargetDefaultValue(_g1679.String);
                return true;
            }
        }
        else if (_g2173)
        {
            String converted;
            if (_g2213 != null)
            {
                converted = _g178._g238(
                    code,
                    ElvaLin_g2210,
                    ElvaLin_g1500
                    );
            }
            else if (ElvaLin_g2175 != null)
            {
                converted = _g178._g238(
                    code,
                    ElvaLin_g2210,
                    ElvaLin_g1500);
            }
            else
            {
                // With no definition found the delegate is converted the same way: the
                // conversion (_g178._g238) needs only the delegate type and its type arguments.
                converted = _g178._g238(
                    code,
                    ElvaLin_g2210,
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

    /// <summary>
    /// The target text that stands for the empty value of a primitive kind, used where a null
    /// literal meets a native string.
    /// </summary>
    private static String TargetDefaultValue(_g1679 kind)
    {
        switch (kind)
        {
            case _g1679.String:
                return ConverterSettings.UseStdStringForNative || ConverterSettings.UseCStringForNative ? "\"\"" : "L\"\"";
            case _g1679.Char:
                return ConverterSettings.UseStdStringForNative ? "'\\0'" : "L'\\0'";
            case _g1679.Boolean:
                return "false";
            case _g1679.Object:
            case _g1679.None:
                return CSharpKeywords.Nullptr;
            default:
                return "0";
        }
    }
}
