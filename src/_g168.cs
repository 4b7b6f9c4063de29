/// <summary>
/// A type that _g178 knows by name: a library type (no file) or a type declared in a converted
/// file, with what is needed to include or forward-declare it and to qualify its name.
/// </summary>
internal class _g168
{
    /// <summary>The type's own name, without qualifiers.</summary>
    internal string _g170;
    /// <summary>The header file that declares the type ("" for a library type).</summary>
    internal string _g171;
    /// <summary>The path written before the header file name in an #include.</summary>
    internal string _g172;
    /// <summary>The dotted namespace the type is declared in.</summary>
    internal string _g173;
    /// <summary>The qualified name as the converter records declared types: namespace, enclosing type, then the type name, joined by '.'.</summary>
    internal string _g174;
    /// <summary>The dotted qualifier of the type: namespace, then enclosing type.</summary>
    internal string _g175;
    /// <summary>True for a value type, which is never forward-declared.</summary>
    internal bool _g176;

    internal _g168(string typeName, string fileName, string filePath, string namespaceName, string enclosingTypeName, bool isValueType)
    {
        _g170 = typeName;
        _g171 = fileName;
        _g172 = filePath;
        _g173 = namespaceName;
        _g174 = (namespaceName.Length > 0 ? namespaceName + "." : "") + (enclosingTypeName.Length > 0 ? enclosingTypeName + "." : "") + typeName;
        _g175 = namespaceName + (namespaceName.Length > 0 && enclosingTypeName.Length > 0 ? "." : "") + enclosingTypeName;
        _g176 = isValueType;
    }
}
