using System;
using System.Collections.Generic;

/// <summary>
/// Where a parameter or return type refers to a generic parameter: the position of the type's own
/// generic parameter it is (TypeParameterIndex) or whose last type argument it is
/// (TypeArgumentIndex), and the same two positions for the method's generic parameters. An index
/// of -1 means no match. GenericsHelper.CreateVerifier builds it and ApplyGenericArguments reads it.
/// </summary>
internal partial class GenericConstraintsVerifier
{
    internal int TypeParameterIndex = -1;
    internal int TypeArgumentIndex = -1;
    internal int MethodTypeParameterIndex = -1;
    internal int MethodTypeArgumentIndex = -1;

    internal GenericConstraintsVerifier(int typeParameterIndex, int typeArgumentIndex, int methodTypeParameterIndex, int methodTypeArgumentIndex)
    {
        TypeParameterIndex = typeParameterIndex;
        TypeArgumentIndex = typeArgumentIndex;
        MethodTypeParameterIndex = methodTypeParameterIndex;
        MethodTypeArgumentIndex = methodTypeArgumentIndex;
    }

    /// <summary>
    /// True when the type refers to one of the declaring type's generic parameters.
    /// </summary>
    internal bool UsesTypeGenerics
    {
        get
        {
            return TypeParameterIndex > -1 || TypeArgumentIndex > -1;
        }
    }

    /// <summary>
    /// True when the type refers to one of the method's own generic parameters.
    /// </summary>
    internal bool UsesMethodGenerics
    {
        get
        {
            return MethodTypeParameterIndex > -1 || MethodTypeArgumentIndex > -1;
        }
    }
}

/// <summary>
/// The explicit type arguments of a method call such as "Convert&lt;int, string&gt;(x)", taken by
/// position.
/// </summary>
internal static class MethodTypeArguments
{
    /// <summary>
    /// The type argument at index as it is written in the call, or "" when the call has none there.
    /// </summary>
    internal static String GetArgument(String methodCall, int index)
    {
        return GenericsHelper.GetTypeArgumentAt(GenericsHelper.GetMethodTypeArguments(methodCall), index);
    }

    /// <summary>
    /// Like GetArgument, with the argument's type name namespace-qualified where it is known, so
    /// "List&lt;int&gt;" gives "System.Collections.Generic.List&lt;int&gt;".
    /// </summary>
    internal static String GetQualifiedArgument(String methodCall, int index)
    {
        String argument = GetArgument(methodCall, index);
        if (argument.Length == 0)
        {
            return "";
        }

        String typeName;
        String genericPart;
        String suffix;
        CodeLineHelper.SplitAngleTypeParameters(argument, out typeName, out genericPart, out suffix);

        return SyntaxIdentification.GetQualifiedTypeName(typeName, GenericsHelper.CountTypeArguments(genericPart)) + genericPart + suffix;
    }
}
