/// <summary>
/// An event declared in a class, kept by the declarations registry (SourceDeclarationRegistry._g2326) so that later
/// lines can rewrite its uses: _g760 is the event name, _g2058 the declaring class, _g1793 the
/// class key current at registration, _g1872 whether the event is static, and _g2312/_g2313 the
/// delegate type of the event and its type arguments, which a handler attached with "+=" or
/// removed with "-=" is wrapped in.
/// </summary>
internal class _g2308
{
    internal _g2308(string name, string ownerName, bool isStatic, string delegateType, string delegateTypeArguments, bool isPrivate, bool isProtected)
    {
        this._g760 = name;
        this._g2058 = ownerName;
        this._g1793 = DeclarationScope.QualifiedTypeName;
        this._g1872 = isStatic;
        this._g2312 = delegateType;
        this._g2313 = delegateTypeArguments;
        this.IsPrivate = isPrivate;
        this.IsProtected = isProtected;
    }

    internal string _g760;
    internal string _g2058;
    internal string _g1793;
    internal bool _g1872;
    internal string _g2312;
    internal string _g2313;
    internal bool IsPrivate;
    internal bool IsProtected;

    /// <summary>
    /// The class key current at registration, as the type cache (cs2cpp_ClassesStructsInterfaces)
    /// rewrites it on inherited copies.
    /// </summary>
    internal string ContainingTypeName
    {
        get { return this._g1793; }
        set { this._g1793 = value; }
    }

    /// <summary>
    /// Shallow copy, for an event inherited by a derived class.
    /// </summary>
    internal _g2308 Copy
    {
        get { return (_g2308)this.MemberwiseClone(); }
    }
}
