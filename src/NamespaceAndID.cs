/// <summary>
/// Holds a name's identifier, type, type path and pure-C++ flag. It derives two dotted paths once
/// in the constructor, and every member is read-only afterwards. Namespace joins the target
/// namespace and the given namespace, and NamepaceAndID appends the identifier, with a dot added
/// only between non-empty parts.
/// </summary>
internal class NamespaceAndID {
    string myID;

    string myType;

    string myTypePath;
    string myTargetNamespace;
    string myNamespace;
    string myNamespaceAndID;
    bool myPureCpp;

    internal NamespaceAndID(string id, string type, string typePath, string fullTargetNamespace, string fullNamespace, bool pureCpp)
    {
        myID = id;
        myType = type;
        myTypePath = typePath;
        myTargetNamespace = fullTargetNamespace;
        myPureCpp = pureCpp;

        // Example: target 'A', namespace 'B.C' and id 'D' give 'A.B.C' and 'A.B.C.D'. An empty
        // target and namespace give just 'D'.
        myNamespace = myTargetNamespace + (myTargetNamespace.Length > 0 && fullNamespace.Length > 0 ? "." : "") + fullNamespace;

        myNamespaceAndID = (myNamespace.Length > 0 ? myNamespace + "." : "") + myID;
    }

    internal string Namespace
    {
        get
        {
            return myNamespace;
        }
    }

    internal string ID
    {
        get
        {
            return myID;
        }
    }

    internal string NamepaceAndID
    {
        get
        {
            return myNamespaceAndID;
        }
    }

    internal string TargetNamespace
    {
        get
        {
            return myTargetNamespace;
        }
    }
    internal string TypePath
    {
        get
        {
            return myTypePath;
        }
    }

    internal string Type
    {
        get
        {
            return myType;
        }
    }

    internal bool PureCpp
    {
        get
        {
            return myPureCpp;
        }
    }
}
