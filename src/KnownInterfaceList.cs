using System.Collections.Generic;

/// <summary>
/// The members of one interface declared in the source, as the declarations registry (SourceDeclarationRegistry)
/// records them: properties and fields by name, methods by a key made of the name, the parameter
/// count, the parameter signatures and the return signature joined with no separator (for
/// example "Add2Int32StringVoid"). CSharpConverter.InterfaceOrClassVariableIsListed and
/// TypeIsListed search these keys, then the listed base interfaces.
/// </summary>
internal class KnownInterfaceList
{
    internal KnownInterfaceList(string name, List<InheritedInterface> baseInterfaces)
    {
        this.Name = name;
        // The list is stored as given, not copied.
        this.BaseInterfaceList = baseInterfaces;
    }

    internal string Name;
    internal Dictionary<string, string> MemberName = new Dictionary<string, string>();
    internal Dictionary<string, string> MemberNameKeyed = new Dictionary<string, string>();
    internal List<InheritedInterface> BaseInterfaceList;

    /// <summary>
    /// Records a property, event or field of the interface; a name already recorded is kept once.
    /// </summary>
    internal void AddMember(string memberName)
    {
        if (!MemberName.ContainsKey(memberName))
        {
            MemberName.Add(memberName, null);
        }
    }

    /// <summary>
    /// Records a method of the interface under its name, parameter count, parameter signatures
    /// and return signature; an exact duplicate is kept once.
    /// </summary>
    internal void AddMethod(string methodName, int parameterCount, string signature, string returnSignature)
    {
        string key = methodName + parameterCount.ToString() + signature + returnSignature;
        if (!MemberNameKeyed.ContainsKey(key))
        {
            MemberNameKeyed.Add(key, null);
        }
    }
}

/// <summary>
/// A base interface named in an interface or class header. FullName is the key of the interface
/// in the known-interface lists (generic interfaces end with a backtick, as in "IList`");
/// GenericTypes holds the type argument list as written, or "".
/// </summary>
internal class InheritedInterface
{
    internal InheritedInterface(string fullName, string genericTypes)
    {
        this.FullName = fullName;
        this.TypeName = fullName;
        this.TypeKey = fullName;
        this.GenericTypes = genericTypes;
    }

    internal InheritedInterface(string fullName, string typeName, string typeKey, string genericTypes)
    {
        this.FullName = fullName;
        this.TypeName = typeName;
        this.TypeKey = typeKey;
        this.GenericTypes = genericTypes;
    }

    internal string FullName;
    internal string TypeName;
    internal string TypeKey;
    internal string GenericTypes;
}
