using System;
using System.Collections.Generic;

/// <summary>
/// One entry of a type's base list: the name without its qualifier, the name as written, the name
/// qualified with its number of type arguments, and the type argument text.
/// </summary>
internal class BaseTypeEntry
{
    internal String UnqualifiedName;
    internal String WrittenName;
    internal String QualifiedName;
    internal String TypeArguments;
    internal int TypeArgumentCount;

    internal BaseTypeEntry(String name, String fullName, String qualifiedName, String typeArguments)
    {
        UnqualifiedName = name;
        WrittenName = fullName;
        QualifiedName = qualifiedName;
        TypeArguments = typeArguments;
        // No type argument text means no type parameters.
        if (TypeArguments.Length > 0)
        {
            TypeArgumentCount = GenericsHelper.CountTypeArguments(TypeArguments);
        }
        else
        {
            TypeArgumentCount = 0;
        }
    }

    /// <summary>
    /// The base type as the type cache (cs2cpp_ClassesStructsInterfaces) reads it: the name without
    /// its qualifier, as written, and qualified, with its number of type arguments.
    /// </summary>
    internal String SimpleName
    {
        get
        {
            return UnqualifiedName;
        }
    }

    internal String PossiblyQualifiedName
    {
        get
        {
            return WrittenName;
        }
    }

    internal String FullyQualifiedName
    {
        get
        {
            return QualifiedName;
        }
    }

    internal int TypeParameterCount
    {
        get
        {
            return TypeArgumentCount;
        }
    }

    /// <summary>
    /// True when the type cache holds the base type as a struct.
    /// </summary>
    internal bool IsStruct
    {
        get
        {
            ClassCacheEntry entry = cs2cpp_ClassesStructsInterfaces.CachedClassEntry(WrittenName, TypeArgumentCount);
            return entry != null && entry.IsStruct;
        }
    }

    /// <summary>
    /// Where the base was named: the class key, the using directives and the base types in force at
    /// that point, so the base can later be resolved as it was written.
    /// </summary>
    internal String ActiveQualificationAtDeclaration = DeclarationScope.QualifiedTypeName;

    internal List<String> ImportsList = new List<String>(LibraryTypeTables.LibraryTypeTable.ImportedNamespaces);

    internal List<String> BaseClasses = DeclarationScope.EnclosingBaseTypes;
}
