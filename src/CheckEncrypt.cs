using System;

/// <summary>
/// Stand-in for the reader of the scrambled message texts, which the program does not hold:
/// Decrypt decodes nothing and hands its text on unchanged.
/// </summary>
internal static class CheckEncrypt
{
	internal static string Decrypt(string text)
	{
		// No decoding is done here: the text is handed on unchanged.
		return text;
	}
}
