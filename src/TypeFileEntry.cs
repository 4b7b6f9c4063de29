using System.Collections.Generic;
using System.Text;

/// <summary>
/// One type to be written to its own file by AssemblyTypeHelper.WriteTypeFiles: its using
/// directives, enclosing namespaces and outer types, the declaration line with its indentation,
/// its base type, interfaces and members, and where and how the file is written.
/// </summary>
internal class TypeFileEntry
{
    /// <summary>
    /// The declaration line, with the indentation the type's body takes from it.
    /// </summary>
    internal string DeclarationLine = "";
    /// <summary>
    /// Text written right after the declaration line.
    /// </summary>
    internal string DeclarationSuffix = "";
    /// <summary>
    /// Text written after the interfaces of a C# type.
    /// </summary>
    internal string InterfacesSuffix = "";
    internal List<string> UsingDirectives = new List<string>();
    internal List<string> OuterTypes = new List<string>();
    /// <summary>
    /// The base type, or "" when there is none.
    /// </summary>
    internal string BaseType = "";
    internal List<string> Interfaces = new List<string>();
    internal List<string> Members = new List<string>();
    /// <summary>
    /// The enclosing namespaces, innermost on top; writing the file empties it.
    /// </summary>
    internal Stack<string> Namespaces = new Stack<string>();
    internal TypeKind Kind = TypeKind.ClassType;
    /// <summary>
    /// The folder the file is written to.
    /// </summary>
    internal string OutputFolder = "";
    internal Encoding FileEncoding = Encoding.UTF8;
}
