/// <summary>
/// Holds one mutable int state value, which starts at zero.
/// </summary>
class ProcessingState
{
	internal int State;

	internal ProcessingState()
	{
		State = 0;
	}
}
