/// <summary>
/// Holds one mutable integer counter, which starts at zero, as instance state.
/// </summary>
internal class AnonymousMethodRedirectState
{
	internal int Counter = 0;
}
