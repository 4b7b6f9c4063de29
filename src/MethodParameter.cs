using System;
using System.Collections.Generic;

/// <summary>
/// One parameter of a method or delegate. The resolved ArgumentTypeConverter is cached and rebuilt by Resolve whenever
/// the name, arguments or base type change.
/// </summary>
internal class MethodParameter
{
    internal String TypeName;
    internal String DefaultValue;
    internal bool HasTypeArguments;
    internal bool HasArraySuffix;
    internal bool IsParamArray;
    private ArgumentTypeConverter resolvedType;

    internal GenericConstraintsVerifier GenericFlags;

    internal String FrameworkTypeName
    {
        get
        {
            return CSharpSource.GetFrameworkTypeName(TypeName);
        }
    }

    internal String Name = "";
    internal String TypeArguments = "";
    internal String ArraySuffix = "";
    internal HashSet<PrimitiveTypeCode> OverloadTypeCodes = new HashSet<PrimitiveTypeCode>();

    internal MethodParameter(String suffix, String originalName, String baseTypeName, String typeArguments, GenericConstraintsVerifier typeInfo, String nonPointerName, bool flag)
    {
        Name = suffix;
        TypeName = originalName;
        ArraySuffix = baseTypeName;
        TypeArguments = typeArguments;
        DefaultValue = nonPointerName;
        HasTypeArguments = typeArguments.Length > 0;
        HasArraySuffix = baseTypeName.Length > 0;
        IsParamArray = flag;
        GenericFlags = typeInfo;
        Resolve();
    }

    /// <summary>
    /// A parameter read from a method or delegate header by the declarations registry (SourceDeclarationRegistry):
    /// its type, array suffix and type arguments, and where the type is a type parameter, its
    /// position among the class's type parameters (typeIndex) and among the method's
    /// (typeParameterIndex), -1 for neither. The parameter name is not kept.
    /// </summary>
    internal MethodParameter(String typeName, String arraySuffix, String typeArguments, int typeIndex, int typeParameterIndex)
        : this("", typeName, arraySuffix, typeArguments, new GenericConstraintsVerifier(typeIndex, -1, typeParameterIndex, -1), "", false)
    {
    }

    private void Resolve()
    {
        // When either _g912 flag is set, nothing is resolved and GetResolvedType returns null.
        if (GenericFlags.UsesTypeGenerics || GenericFlags.UsesMethodGenerics)
        {
            resolvedType = null;
        }
        else
        {
            resolvedType = new ArgumentTypeConverter(TypeName, TypeArguments, ArraySuffix);
        }
    }

    internal ArgumentTypeConverter GetResolvedType()
    {
        return resolvedType;
    }

    /// <summary>
    /// Resolves again in the given context and scope. When _g918._g922 reports no change, the
    /// cached instance is returned instead of a new one.
    /// </summary>
    internal ArgumentTypeConverter ResolveInContext(String context, String scope)
    {
        String name = TypeName;
        String arguments = TypeArguments;
        String baseName = ArraySuffix;
        if (GenericsHelper.ApplyGenericArguments(false, scope, GenericFlags, context, ref name, ref arguments, ref baseName))
        {
            return new ArgumentTypeConverter(name, arguments, baseName);
        }
        else
        {
            return resolvedType;
        }
    }

    internal void SetType(String name, String typeArguments, String baseTypeName)
    {
        // Sets ElvaLin_g675 to -1 before the new names are stored and resolution runs again.
        GenericFlags.TypeParameterIndex = -1;

        TypeName = name;
        TypeArguments = typeArguments;
        ArraySuffix = baseTypeName;
        Resolve();
    }

    /// <summary>
    /// True for either _g912 flag, or when the cached resolution found a definition, took the first
    /// mode or is a plain string.
    /// </summary>
    internal bool IsConvertible
    {
        get
        {
            if (GenericFlags.UsesMethodGenerics || GenericFlags.UsesTypeGenerics)
            {
                return true;
            }

            if (resolvedType != null)
            {
                if (resolvedType.IsKnownType)
                {
                    return true;
                }
                if (resolvedType.IsIntegral || resolvedType.IsPlainString)
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// GenericFlags is copied through its own Copy, and the other references stay shared.
    /// </summary>
    internal MethodParameter Copy
    {
        get
        {
            MethodParameter copy = (MethodParameter)MemberwiseClone();
            if (GenericFlags != null)
            {
                copy.GenericFlags = new GenericConstraintsVerifier(GenericFlags.TypeParameterIndex, GenericFlags.TypeArgumentIndex, GenericFlags.MethodTypeParameterIndex, GenericFlags.MethodTypeArgumentIndex);
            }
            return copy;
        }
    }

    /// <summary>
    /// True when the parameter's type is a string (a plain string, no array suffix or type
    /// arguments).
    /// </summary>
    internal bool IsStringType
    {
        get
        {
            return resolvedType != null && resolvedType.IsPlainString;
        }
    }

    /// <summary>
    /// True when the parameter's type is a delegate declared in the source or found in a
    /// referenced assembly; DelegateTypeName is then its full name.
    /// </summary>
    internal bool IsDelegateType
    {
        get
        {
            return resolvedType != null && resolvedType.IsKnownType;
        }
    }

    internal String DelegateTypeName
    {
        get
        {
            if (resolvedType != null)
            {
                return resolvedType.FullName;
            }
            return TypeName;
        }
    }
}
