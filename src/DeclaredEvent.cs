/// <summary>
/// An event declared in a class, kept by the declarations registry (SourceDeclarationRegistry.AddEvent) so that later
/// lines can rewrite its uses: Name is the event name, DeclaringTypeName the declaring class, containingTypeName the
/// class key current at registration, IsStatic whether the event is static, and DelegateTypeName/DelegateTypeArguments the
/// delegate type of the event and its type arguments, which a handler attached with "+=" or
/// removed with "-=" is wrapped in.
/// </summary>
internal class DeclaredEvent
{
    internal DeclaredEvent(string name, string ownerName, bool isStatic, string delegateType, string delegateTypeArguments, bool isPrivate, bool isProtected)
    {
        this.Name = name;
        this.DeclaringTypeName = ownerName;
        this.containingTypeName = DeclarationScope.QualifiedTypeName;
        this.IsStatic = isStatic;
        this.DelegateTypeName = delegateType;
        this.DelegateTypeArguments = delegateTypeArguments;
        this.IsPrivate = isPrivate;
        this.IsProtected = isProtected;
    }

    internal string Name;
    internal string DeclaringTypeName;
    internal string containingTypeName;
    internal bool IsStatic;
    internal string DelegateTypeName;
    internal string DelegateTypeArguments;
    internal bool IsPrivate;
    internal bool IsProtected;

    /// <summary>
    /// The class key current at registration, as the type cache (cs2cpp_ClassesStructsInterfaces)
    /// rewrites it on inherited copies.
    /// </summary>
    internal string ContainingTypeName
    {
        get { return this.containingTypeName; }
        set { this.containingTypeName = value; }
    }

    /// <summary>
    /// Shallow copy, for an event inherited by a derived class.
    /// </summary>
    internal DeclaredEvent Copy
    {
        get { return (DeclaredEvent)this.MemberwiseClone(); }
    }
}
