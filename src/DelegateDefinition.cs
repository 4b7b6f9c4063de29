using System;
using System.Collections.Generic;

/// <summary>
/// A named definition whose full name is prefixed with the scope active when it was constructed.
/// </summary>
internal class DelegateDefinition : IDeclaredType
{
    internal String Name;
    internal String FullName;
    internal int TypeParameterCount;
    internal String ReturnType;
    internal bool ReturnsValue;
    internal List<MethodParameter> Parameters;
    internal int ParameterCount;
    internal int RequiredParameterCount;
    internal String TypeParameters;

    internal DelegateDefinition(String name, int typeParameterCount, String returnType, int position, int line, List<MethodParameter> baseTypes, String typeArguments)
    {
        Name = name;
        // Read once at construction time, so later scope changes do not rename the definition.
        String scope = DeclarationScope.QualifiedTypeName;
        if (scope.Length > 0)
        {
            FullName = scope + "." + Name;
        }
        else
        {
            FullName = Name;
        }
        TypeParameterCount = typeParameterCount;
        ReturnType = returnType;
        // Only the exact string "void" clears this flag; a null return type sets it to true.
        ReturnsValue = returnType != "void";
        ParameterCount = position;
        RequiredParameterCount = line;
        Parameters = baseTypes;
        TypeParameters = typeArguments;
    }

    int IDeclaredType.TypeParams
    {
        get
        {
            return TypeParameterCount;
        }
    }

    String IDeclaredType.FullyQualifiedName
    {
        get
        {
            return FullName;
        }
    }
}
