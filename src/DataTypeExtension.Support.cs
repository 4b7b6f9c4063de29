using System;

/// <summary>
/// A method name whose result type DataTypeExtension knows, such as "Count" giving int.
/// </summary>
internal class MethodTypeInfo
{
    internal string Name;
    internal BasicType Type;

    internal MethodTypeInfo(string name, BasicType type)
    {
        Name = name;
        Type = type;
    }
}

/// <summary>
/// The parts of a type found for an expression: the name, the angle-bracket part and the array
/// part. DataTypeExtension caches these per expression.
/// </summary>
internal class ExpressionTypeParts
{
    internal string TypeName;
    internal string TemplatePart;
    internal string ArrayPart;

    internal ExpressionTypeParts(string typeName, string templatePart, string arrayPart)
    {
        TypeName = typeName;
        TemplatePart = templatePart;
        ArrayPart = arrayPart;
    }
}

/// <summary>
/// The source and target languages of the conversion, as DataTypeExtension asks for them. This
/// program always converts C# to C++ (see CSharpSource).
/// </summary>
internal static class ConversionLanguages
{
    internal static CodeLanguage SrcLang
    {
        get
        {
            return CSharpSource.SourceCodeType;
        }
    }

    internal static CodeLanguage DestLang
    {
        get
        {
            return CSharpSource.TargetCodeType;
        }
    }
}
