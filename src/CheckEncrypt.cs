using System;

/// <summary>
/// Holder of the scrambled message texts' reader.
/// </summary>
internal static class CheckEncrypt
{
	internal static string Decrypt(string text)
	{
		// No decoding is done here: the text is handed on unchanged.
		return text;
	}
}
