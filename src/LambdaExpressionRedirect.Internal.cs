/// <summary>
/// Holds one mutable integer counter, which starts at the default zero, as instance state.
/// </summary>
internal class LambdaRedirectState
{
	internal int Counter;
}
