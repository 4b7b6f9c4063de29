using System;

/// <summary>
/// Extensions on strings to perform case sensitive prefix, suffix and index matching.
/// </summary>
internal static partial class OrdinalStringExtensions
{
	/// <summary>
	/// Removes every space, so "get; }" becomes "get;}". Tabs and line breaks are kept.
	/// </summary>
	internal static string RemoveWhitespace(this string text)
	{
		return text.Replace(" ", "");
	}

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
		if (text.Length <= startIndex) {
			return -1;
		}

		return text.LastIndexOf(value, startIndex);
	}

	// Two-argument forms under the names the type and generics helpers use: a plain ordinal
	// prefix, suffix or index test, with no word-boundary check (see StringFunctions.StartsWithText
	// for the four-argument, whole-word form).

	internal static bool StartsWithText(this string text, string value)
	{
		return StartsWithOrdinal(text, value);
	}

	internal static bool EndsWithText(this string text, string value)
	{
		return EndsWithOrdinal(text, value);
	}

	internal static int IndexOfText(this string text, string value)
	{
		return IndexOfOrdinal(text, value);
	}

	internal static int IndexOfText(this string text, string value, int startIndex)
	{
		return IndexOfOrdinal(text, value, startIndex);
	}

	internal static bool ContainsChar(this string text, char value)
	{
		return text.IndexOf(value) > -1;
	}

	/// <summary>
	/// An ordinal prefix test after leading whitespace is skipped, so "  -&gt;x" starts with "-&gt;".
	/// </summary>
	internal static bool StartsWithIgnoringSpaces(this string text, string value)
	{
		return StartsWithOrdinal(text.TrimStart(), value);
	}
}
