/// <summary>
/// Holds one mutable int in an object so it can be shared by reference.
/// </summary>
internal class IntegerHolder
{
    internal int Value;

    public IntegerHolder() { }
}
