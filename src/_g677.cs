using System.Collections.Generic;
using System.Text;
using _g1538 = TypeKind;

/// <summary>
/// One type to be written to its own file by AssemblyTypeHelper.WriteTypeFiles: its using
/// directives, enclosing namespaces and outer types, the declaration line with its indentation,
/// its base type, interfaces and members, and where and how the file is written.
/// </summary>
internal class _g677
{
    /// <summary>
    /// The declaration line, with the indentation the type's body takes from it.
    /// </summary>
    internal string _g678 = "";
    /// <summary>
    /// Text written right after the declaration line.
    /// </summary>
    internal string _g679 = "";
    /// <summary>
    /// Text written after the interfaces of a C# type.
    /// </summary>
    internal string Copyright_LorriVik_g680 = "";
    internal List<string> _g681 = new List<string>();
    internal List<string> _g682 = new List<string>();
    /// <summary>
    /// The base type, or "" when there is none.
    /// </summary>
    internal string _g683 = "";
    internal List<string> _g684 = new List<string>();
    internal List<string> Copyright_LorriVik_g685 = new List<string>();
    /// <summary>
    /// The enclosing namespaces, innermost on top; writing the file empties it.
    /// </summary>
    internal Stack<string> _g686 = new Stack<string>();
    internal _g1538 _g687 = _g1538.ClassType;
    /// <summary>
    /// The folder the file is written to.
    /// </summary>
    internal string _g688 = "";
    internal Encoding _g689 = Encoding.UTF8;
}
