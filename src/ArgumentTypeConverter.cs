/*
 * Classifies an argument's declared type once, at construction, and then rewrites argument
 * expression text to match that class. The constructor resolves the primitive code and sets at
 * most one of the integral and plain-string flags. It derives the nullable flag, and for
 * non-primitive, non-nullable types it searches three delegate sources in turn to fill
 * DelegateDefinition or AssemblyType and FullName. ConvertArgument takes the code string by
 * reference and tries SegmentConversion first. Failing that, it applies one branch: optional
 * wrappers for nullable types, an empty literal for a plain string, or a delegate-creation
 * conversion for known types. It returns true only when it replaced the text.
 */
using System;
using CSToCPlusPlus;
using CS_ToCPPConverter;
using Language;

internal class ArgumentTypeConverter
{
    internal PrimitiveTypeCode PrimitiveType;
    internal String FullName;
    internal String TypeArguments;
    internal String BaseTypeName;
    internal bool IsPlainString;
    internal bool IsNullable;
    internal bool IsIntegral;
    /// <summary>
    /// IsKnownType is true exactly when DelegateDefinition or AssemblyType ends up non-null, since
    /// all three are set only inside the lookup block of the constructor.
    /// </summary>
    internal bool IsKnownType;
    internal DelegateDefinition DelegateDefinition;
    internal DelegateDefinition AssemblyType;

    /// <summary>
    /// Both typeArguments and baseTypeName are read through Length on every path, so neither may be
    /// null; an empty string means "none".
    /// </summary>
    internal ArgumentTypeConverter(String typeName, String typeArguments, String baseTypeName)
    {
        // PrimitiveTypeCode.None marks a non-primitive name, and every later branch is keyed off
        // this code.
        PrimitiveType = SyntaxIdentification.GetPrimitiveTypeCode(typeName);
        TypeArguments = typeArguments;
        BaseTypeName = baseTypeName;

        // Integral and plain string exclude each other. A string counts as plain only with no base
        // type and no type arguments, so a string type carrying type arguments gets neither flag.
        if (PrimitiveType != PrimitiveTypeCode.None && SyntaxIdentification.IsIntegralType(PrimitiveType))
        {
            IsIntegral = true;
        }
        else if (PrimitiveType == PrimitiveTypeCode.String && BaseTypeName.Length == 0 && TypeArguments.Length == 0)
        {
            IsPlainString = true;
        }

        // Only possible when the type has type arguments, no base type and is not the plain-string
        // case; this selects the optional rewrites in ConvertArgument.
        IsNullable = !IsPlainString && BaseTypeName.Length == 0 && TypeArguments.Length > 0 && SyntaxIdentification.IsNullableTypeName(typeName);
        // Lookup order matters: DelegateDefinition is tried first, then ElvaLin_g695._g696, then
        // ElvaLin_g695._g697, and the first match wins. The same order appears in _g2216 and
        // _g2264.
        if (!IsPlainString && !IsNullable && PrimitiveType == PrimitiveTypeCode.None)
        {
            // The type-argument count is passed with the name to each of the three lookups below.
            int argumentCount = GenericsHelper.CountTypeArguments(TypeArguments);
            // The CodeDetails result goes to DelegateDefinition. Only when it is null are the
            // referenced and then the core assembly types searched, both into AssemblyType, so at
            // most one of the two fields is set.
            DelegateDefinition = CodeDetails.GetDelegate(typeName, argumentCount);

            IsKnownType = DelegateDefinition != null;
            if (!IsKnownType)
            {
                AssemblyType = AssemblyTypeHelper.ReferencedAssemblyTypes.GetDelegate(typeName, argumentCount);
                IsKnownType = AssemblyType != null;
                if (!IsKnownType)
                {
                    AssemblyType = AssemblyTypeHelper.CoreAssemblyTypes.GetDelegate(typeName, argumentCount);
                    IsKnownType = AssemblyType != null;
                }
            }
        }

        // A resolved definition supplies FullName. Primitives, plain strings and nullables never
        // run the lookups, so they always take the qualified-name fallback.
        if (DelegateDefinition != null)
        {
            FullName = DelegateDefinition.FullName;
        }
        else if (AssemblyType != null)
        {
            FullName = AssemblyType.FullName;
        }
        else
        {
            FullName = SyntaxIdentification.GetQualifiedTypeName(typeName, GenericsHelper.CountTypeArguments(TypeArguments));
        }
    }

    /// <summary>
    /// On true, code holds the rewritten text. skipOptional only suppresses the optional wrapping
    /// of nullable types, and a SegmentConversion match wins before any branch below.
    /// </summary>
    internal bool ConvertArgument(ref String code, bool skipOptional)
    {
        if (SegmentConversion.ConvertSegments(this, ref code))
        {
            return true;
        }

        if (IsNullable)
        {
            // Boost is tested before std, so with both settings on Boost wins. For example, with
            // only UseStdOptional an expression x that passes IsNonNullableExpression becomes
            // std::make_optional(x). Text matching neither case falls through unchanged.
            if (!skipOptional && ConversionController.IsNative && (ConverterSettings.UseBoostOptional || ConverterSettings.UseStdOptional))
            {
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
        else if (IsPlainString)
        {
            // Outside native output a null literal passed to a plain string is left as it is.
            if (ConversionController.IsNative && code == CSharpKeywords.Nullptr)
            {
                // The null literal is replaced by the value GetAccessSpecifier produces for the String kind.
                code = TargetDefaultValue(PrimitiveTypeCode.String);
                return true;
            }
        }
        else if (IsKnownType)
        {
            String converted;
            if (DelegateDefinition != null)
            {
                converted = CppConversionHelper.ConvertDelegateCreation(
                    code,
                    FullName,
                    TypeArguments
                    );
            }
            else if (AssemblyType != null)
            {
                converted = CppConversionHelper.ConvertDelegateCreation(
                    code,
                    FullName,
                    TypeArguments);
            }
            else
            {
                // With no definition found the delegate is converted the same way: the
                // conversion (CppConversionHelper.ConvertDelegateCreation) needs only the delegate type and its type arguments.
                converted = CppConversionHelper.ConvertDelegateCreation(
                    code,
                    FullName,
                    TypeArguments);
            }

            // An empty result, or one equal to the input, counts as no conversion, and code is
            // left as it was.
            if (converted.Length > 0 && converted != code)
            {
                code = converted;
                return true;
            }
        }

        // Reached when no branch rewrote the text.
        return false;
    }

    /// <summary>
    /// The target text that stands for the empty value of a primitive kind, used where a null
    /// literal meets a native string.
    /// </summary>
    private static String TargetDefaultValue(PrimitiveTypeCode kind)
    {
        switch (kind)
        {
            case PrimitiveTypeCode.String:
                // Narrow "" when either the std string or the C string setting is on, otherwise
                // the wide L"".
                return ConverterSettings.UseStdStringForNative || ConverterSettings.UseCStringForNative ? "\"\"" : "L\"\"";
            case PrimitiveTypeCode.Char:
                // Only the std string setting gives a narrow char; the C string setting alone
                // still yields L'\0'.
                return ConverterSettings.UseStdStringForNative ? "'\\0'" : "L'\\0'";
            case PrimitiveTypeCode.Boolean:
                return "false";
            case PrimitiveTypeCode.Object:
            case PrimitiveTypeCode.None:
                return CSharpKeywords.Nullptr;
            default:
                // Every other code, such as the integral kinds, maps to 0.
                return "0";
        }
    }
}
