/// <summary>
/// Facts about the running product that the options pages read.
/// </summary>
internal static partial class ProductInfo
{
	/// <summary>
	/// True when the program runs as the Free Edition (see App.IsFreeEdition, which reads _g20).
	/// </summary>
	internal static bool isFreeEdition
	{
		get
		{
			return App.IsFreeEdition;
		}
	}
}
