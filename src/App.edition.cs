using System.Collections.Generic;

/// <summary>
/// The edition checks under the names the conversion drivers and screens call. Each one hands on
/// to _g20, which holds the edition and the Free Edition limits; none of them lets a conversion
/// pass that _g20 refuses.
/// </summary>
internal static partial class App
{
	/// <summary>
	/// True when the program runs as the Free Edition (_g20._g22 is REGULAR_VERSION, the only
	/// edition _g2 has).
	/// </summary>
	internal static bool IsFreeEdition
	{
		get
		{
			return _g20._g22 == _g2.REGULAR_VERSION;
		}
	}

	/// <summary>
	/// True when the program does not run as the Free Edition.
	/// </summary>
	internal static bool Licensed
	{
		get
		{
			return !IsFreeEdition;
		}
	}

	/// <summary>
	/// The 1,000-line limit of a folder or project conversion over the files' code lines
	/// (_g20._g42); false, after the limit message, when the files are over it.
	/// </summary>
	internal static bool WithinFreeEditionLimits(List<string> files, _g20._g41 kind)
	{
		return _g20._g42(files, kind);
	}
}
