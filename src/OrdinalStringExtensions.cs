using System;

/// <summary>
/// Extensions on strings to perform case sensitive prefix, suffix and index matching.
/// </summary>
internal static class OrdinalStringExtensions
{
	internal static bool StartsWithChar(this string text, char value)
	{
		return text.Length > 0 && text[0] == value;
	}

	internal static bool EndsWithChar(this string text, char value)
	{
		return text.Length > 0 && text[text.Length - 1] == value;
	}

	internal static bool StartsWithOrdinal(this string text, string value)
	{
		// The length check returns false early, before the ordinal comparison runs.
		return text.Length >= value.Length && text.StartsWith(value, StringComparison.Ordinal);
	}

	internal static bool EndsWithOrdinal(this string text, string value)
	{
		return text.Length >= value.Length && text.EndsWith(value, StringComparison.Ordinal);
	}

	// Ordinal searches that return -1 early when the text is too short.

	internal static int IndexOfOrdinal(this string text, string value)
	{
		if (text.Length < value.Length) {
			return -1;
		}

		return text.IndexOf(value, StringComparison.Ordinal);
	}

	internal static int IndexOfOrdinal(this string text, string value, int startIndex)
	{
		// Too short a text returns -1 instead of throwing when startIndex + value length goes past
		// the end.
		if (text.Length < startIndex + value.Length) {
			return -1;
		}

		return text.IndexOf(value, startIndex, StringComparison.Ordinal);
	}

	internal static int IndexOfOrdinal(this string text, string value, int startIndex, int count)
	{
		if (text.Length < startIndex + value.Length) {
			return -1;
		}

		return text.IndexOf(value, startIndex, count, StringComparison.Ordinal);
	}

	internal static int LastIndexOfOrdinal(this string text, string value)
	{
		if (text.Length == 0) {
			return -1;
		}

		return text.LastIndexOf(value, StringComparison.Ordinal);
	}

	internal static int LastIndexOfOrdinal(this string text, string value, int startIndex)
	{
		// A match of value ending at startIndex needs startIndex to be at least value length - 1.
		if (startIndex < value.Length - 1) {
			return -1;
		}

		if (text.Length < startIndex) {
			return -1;
		}

		return text.LastIndexOf(value, startIndex, StringComparison.Ordinal);
	}

	internal static int IndexOfChar(this string text, char value)
	{
		if (text.Length == 0) {
			return -1;
		}

		return text.IndexOf(value);
	}

	internal static int IndexOfChar(this string text, char value, int startIndex)
	{
		// A startIndex at or past the end returns -1 instead of throwing.
		if (text.Length < startIndex + 1) {
			return -1;
		}

		return text.IndexOf(value, startIndex);
	}

	internal static int IndexOfChar(this string text, char value, int startIndex, int count)
	{
		if (text.Length < startIndex + 1) {
			return -1;
		}

		return text.IndexOf(value, startIndex, count);
	}

	internal static int LastIndexOfChar(this string text, char value)
	{
		if (text.Length == 0) {
			return -1;
		}

		return text.LastIndexOf(value);
	}

	internal static int LastIndexOfChar(this string text, char value, int startIndex)
	{
		if (text.Length < startIndex) {
			return -1;
		}

		return text.LastIndexOf(value, startIndex);
	}
}
