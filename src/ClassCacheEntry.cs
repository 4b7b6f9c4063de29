/*
 * Records a declared type's names, kind, type parameters and base types, and exposes them through
 * both IDeclaredType and read-only properties. The constructor derives HasTypeParameters and
 * TypeParamCount from the parameter list, so a null or empty list gives false and 0.
 * BaseInterfaces starts as an empty list for callers to fill, while BaseClassReference and
 * ExtendedTypes are not set here. The properties hand back the stored references, so changes made
 * through a returned list change the entry.
 */
using System;
using System.Collections.Generic;

internal class ClassCacheEntry : IDeclaredType
{
    internal String SimpleName;
    internal String FullName;
    internal List<BaseTypeEntry> BaseInterfaces = new List<BaseTypeEntry>();
    internal BaseTypeEntry BaseClassReference;
    internal TypeKind Kind;
    internal List<String> TypeParameters;
    internal bool HasTypeParameters;
    internal int TypeParamCount;
    internal List<String> ExtendedTypes;

    /// <summary>
    /// The container argument becomes SimpleName. The typeParameters list is kept by reference, but
    /// its count is read only here, so items added later are not reflected in TypeParamCount or
    /// HasTypeParameters.
    /// </summary>
    internal ClassCacheEntry(String container, String fullName, TypeKind node, List<String> typeParameters)
    {
        SimpleName = container;
        FullName = fullName;
        Kind = node;
        TypeParameters = typeParameters;
        HasTypeParameters = TypeParameters != null && TypeParameters.Count > 0;
        if (HasTypeParameters)
        {
            TypeParamCount = TypeParameters.Count;
        }
        else
        {
            TypeParamCount = 0;
        }
    }

    /// <summary>
    /// These explicit implementations are reachable only through an IDeclaredType reference and
    /// return the same values as TypeParameterCount and ClassNameFullyQualified.
    /// </summary>
    int IDeclaredType.TypeParams
    {
        get
        {
            return TypeParamCount;
        }
    }

    String IDeclaredType.FullyQualifiedName
    {
        get
        {
            return FullName;
        }
    }

    /// <summary>
    /// The entry as the type cache (cs2cpp_ClassesStructsInterfaces) reads it: the simple and the
    /// fully qualified name, the kind, the number and names of its type parameters, its base class
    /// (BaseClassReference) and its interfaces (BaseInterfaces).
    /// </summary>
    internal String SimpleClassName
    {
        get
        {
            return SimpleName;
        }
    }

    internal String ClassNameFullyQualified
    {
        get
        {
            return FullName;
        }
    }

    internal TypeKind ClassType
    {
        get
        {
            return Kind;
        }
    }

    internal bool IsStruct
    {
        get
        {
            // True only for TypeKind.StructType; every other kind reads as false.
            return Kind == TypeKind.StructType;
        }
    }

    internal int TypeParameterCount
    {
        get
        {
            return TypeParamCount;
        }
    }

    internal List<String> TypeParameterNames
    {
        get
        {
            return TypeParameters;
        }
    }

    internal BaseTypeEntry BaseClass
    {
        get
        {
            return BaseClassReference;
        }
    }

    internal List<BaseTypeEntry> Interfaces
    {
        get
        {
            // Returns the live list, not a copy.
            return BaseInterfaces;
        }
    }
}
