using System;

/// <summary>
/// Holds a name, text and count, and is used as a parameter entry in InterfaceShape.
/// </summary>
internal class BaseInterfaceReference
{
    internal String Name;
    internal String TypeArguments;
    internal int TypeArgumentCount;

    internal BaseInterfaceReference(String name, String text, int count)
    {
        Name = name;
        TypeArguments = text;
        TypeArgumentCount = count;
    }
}
