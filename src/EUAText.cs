using System;

/// <summary>
/// Text placed in the copyright line of the helper classes written into converted output.
/// </summary>
internal static class EUAText
{
	/// <summary>
	/// A fixed range, so converted output does not change with the date it is produced.
	/// </summary>
	internal static string CopyrightYearRange
	{
		get
		{
			return "2004 - 2024";
		}
	}
}
