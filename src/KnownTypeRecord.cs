/// <summary>
/// A type that CppConversionHelper knows by name: a library type (no file) or a type declared in a converted
/// file, with what is needed to include or forward-declare it and to qualify its name.
/// </summary>
internal class KnownTypeRecord
{
    /// <summary>The type's own name, without qualifiers.</summary>
    internal string TypeName;
    /// <summary>The header file that declares the type ("" for a library type).</summary>
    internal string HeaderFileName;
    /// <summary>The path written before the header file name in an #include.</summary>
    internal string IncludePath;
    /// <summary>The dotted namespace the type is declared in.</summary>
    internal string NamespaceName;
    /// <summary>The qualified name as the converter records declared types: namespace, enclosing type, then the type name, joined by '.'.</summary>
    internal string QualifiedName;
    /// <summary>The dotted qualifier of the type: namespace, then enclosing type.</summary>
    internal string Qualifier;
    /// <summary>True for a value type, which is never forward-declared.</summary>
    internal bool IsValueType;

    internal KnownTypeRecord(string typeName, string fileName, string filePath, string namespaceName, string enclosingTypeName, bool isValueType)
    {
        TypeName = typeName;
        HeaderFileName = fileName;
        IncludePath = filePath;
        NamespaceName = namespaceName;
        QualifiedName = (namespaceName.Length > 0 ? namespaceName + "." : "") + (enclosingTypeName.Length > 0 ? enclosingTypeName + "." : "") + typeName;
        Qualifier = namespaceName + (namespaceName.Length > 0 && enclosingTypeName.Length > 0 ? "." : "") + enclosingTypeName;
        IsValueType = isValueType;
    }
}
