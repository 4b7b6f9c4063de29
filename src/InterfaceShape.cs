using System;
using System.Collections.Generic;

/// <summary>
/// A named entry with a parameter list. It also keeps a set of strings and a map of keyed ContainerKind
/// records, and a duplicate key keeps the first record.
/// </summary>
internal class InterfaceShape : IDeclaredType
{
    internal String Name;
    internal String FullName;
    internal int TypeParameterCount;
    internal List<BaseInterfaceReference> BaseInterfaces;

    internal HashSet<String> EventNames = new HashSet<String>();
    internal Dictionary<String, InterfaceMemberSignature> MemberSignatures = new Dictionary<String, InterfaceMemberSignature>();

    internal InterfaceShape(String name, String fullName, List<BaseInterfaceReference> parameters, int typeParameterCount)
    {
        Name = name;
        FullName = fullName;
        BaseInterfaces = parameters;
        TypeParameterCount = typeParameterCount;
    }

    internal void AddEvent(String value)
    {
        // Duplicates are ignored, so each value is stored once.
        if (!EventNames.Contains(value))
        {
            EventNames.Add(value);
        }
    }

    internal void AddMemberSignature(String typeName, int count, List<String> arguments, String text)
    {
        // The key combines the name, count, arguments and text, so entries that differ only in
        // text are stored separately.
        String key = DeclarationLineParser.BuildMemberKey(typeName, count, arguments, text);
        if (!MemberSignatures.ContainsKey(key))
        {
            MemberSignatures.Add(key, new InterfaceMemberSignature(typeName, text, count));
        }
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
