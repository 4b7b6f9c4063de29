/// <summary>
/// What DeclarationConverter.ConvertMethodHeader found out about a property, indexer or method
/// header. The main pass keeps the last one and reads it again when the get and set accessors of
/// the same property are written.
/// </summary>
internal class MemberHeader
{
    internal string TypeName = "";
    internal string PointerSymbol = "";
    internal string ExplicitInterface = "";
    internal bool IsOverride = false;
    internal bool IsSealed = false;
    internal bool IsNew = false;
    internal bool IsVirtual = false;
    internal string IndexerParameters = "";
    /// <summary>
    /// Set once an accessor of the property gave its own access modifier; a later accessor with
    /// none then takes the current access.
    /// </summary>
    internal bool AccessorHasAccess = false;
    internal string Name = "";

    /// <summary>
    /// Returns a field-by-field copy; all fields are strings or bools.
    /// </summary>
    internal MemberHeader Copy
    {
        get
        {
            return (MemberHeader)MemberwiseClone();
        }
    }
}
