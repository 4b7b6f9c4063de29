using System;
using System.Collections.Generic;

/// <summary>
/// One entry of a type's base list: the name without its qualifier, the name as written, the name
/// qualified with its number of type arguments, and the type argument text.
/// </summary>
internal class _g1799
{
    internal String Copyright_LorriVik_g1800;
    internal String _g1801;
    internal String _g1802;
    internal String _g1803;
    internal int _g1496;

    internal _g1799(String name, String fullName, String qualifiedName, String typeArguments)
    {
        Copyright_LorriVik_g1800 = name;
        _g1801 = fullName;
        _g1802 = qualifiedName;
        _g1803 = typeArguments;
        // No type argument text means no type parameters.
        if (_g1803.Length > 0)
        {
            _g1496 = GenericsHelper.CountTypeArguments(_g1803);
        }
        else
        {
            _g1496 = 0;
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
            return Copyright_LorriVik_g1800;
        }
    }

    internal String PossiblyQualifiedName
    {
        get
        {
            return _g1801;
        }
    }

    internal String FullyQualifiedName
    {
        get
        {
            return _g1802;
        }
    }

    internal int TypeParameterCount
    {
        get
        {
            return _g1496;
        }
    }

    /// <summary>
    /// True when the type cache holds the base type as a struct.
    /// </summary>
    internal bool IsStruct
    {
        get
        {
            ElvaLin_g2255 entry = cs2cpp_ClassesStructsInterfaces.CachedClassEntry(_g1801, _g1496);
            return entry != null && entry.IsStruct;
        }
    }

    /// <summary>
    /// Where the base was named: the class key, the using directives and the base types in force at
    /// that point, so the base can later be resolved as it was written.
    /// </summary>
    internal String ActiveQualificationAtDeclaration = _g1259._g1298;

    internal List<String> ImportsList = new List<String>(LibraryTypeTables.LibraryTypeTable.ImportedNamespaces);

    internal List<String> BaseClasses = _g1259._g1285;
}
