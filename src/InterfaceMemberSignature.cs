using System;

/// <summary>
/// Holds a type name, text and a count, and is stored by InterfaceShape.AddMemberSignature under a composite key.
/// </summary>
internal class InterfaceMemberSignature
{
    internal String MemberName;
    internal String ReturnType;
    internal int ParameterCount;

    internal InterfaceMemberSignature(String typeName, String text, int count)
    {
        MemberName = typeName;
        ReturnType = text;
        ParameterCount = count;
    }
}
