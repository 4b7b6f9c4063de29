/// <summary>
/// Keys the delegate types declared in the source by name and type-parameter count, so that
/// Handler and Handler&lt;T&gt; are kept apart.
/// </summary>
internal struct DelegateTypeKey
{
    internal DelegateTypeKey(string name, int typeParameterCount)
    {
        this.Name = name;
        this.TypeParameterCount = typeParameterCount;
    }

    internal readonly string Name;
    internal readonly int TypeParameterCount;

    public override bool Equals(object obj)
    {
        if (!(obj is DelegateTypeKey))
        {
            return false;
        }
        DelegateTypeKey other = (DelegateTypeKey)obj;
        return other.Name == this.Name && other.TypeParameterCount == this.TypeParameterCount;
    }

    public override int GetHashCode()
    {
        return (Name == null ? 0 : Name.GetHashCode()) ^ TypeParameterCount;
    }
}
