/*
 * Character and string tests for identifiers in text that may use ".", "::" or "->" as member
 * operators. IsLetter is the base test: besides char.IsLetter it accepts '$' and any character
 * above 127, and rejects '\0'. '@' counts only as a leading prefix, and in qualified names only
 * right after an operator. The leading and trailing extractors scan from one end until a character
 * fails these tests.
 */
using System;
using StringExtensions = OrdinalStringExtensions;

internal static partial class IdentifierHelper
{
	[System.Diagnostics.DebuggerStepThrough()]
	internal static bool IsIdentifierStartChar(char character)
	{
		if (IsLetter(character))
			return true;

		if (character == '_')
			return true;

		if (character == '@')
			return true;

		return false;
	}
	[System.Diagnostics.DebuggerStepThrough()]
	internal static bool IsIdentifierChar(char character)
	{
		return IsLetter(character) || char.IsDigit(character) || character == '_';
	}
	[System.Diagnostics.DebuggerStepThrough()]
	internal static bool IsLetter(char character)
	{
		if (character == '\0')
			return false;

		if (character == '$')
			return true;

		// Allow extended characters
		if (character > 127)
			return true;

		return char.IsLetter(character);
	}
	/// <summary>
	/// Example: "a.@b" passes, "a@b" fails because its '@' follows 'a' rather than '.'. After "::"
	/// and "-&gt;" become ".", "std::string" passes because '.' is not in NonIdentifierChars. Trim
	/// ignores surrounding spaces, but an inner space fails.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough()]
	internal static bool IsIdentifier(string text)
	{
		// returns true if the string is comprised only of identifier characters

		if (text.Length == 0)
			return false;

		int atPos = text.LastIndexOf('@');
		if (atPos > 0 && text[atPos - 1] != '.')
			return false;

		if (char.IsDigit(text[0]))
			return false;

	text = text.Replace("::", ".").Replace("->", ".");
	if (text.Trim().IndexOfAny(NonIdentifierChars) > -1)
			return false;

		return true;
	}
	[System.Diagnostics.DebuggerStepThrough()]
	internal static string GetTrailingIdentifier(string text)
	{
		text = text.TrimEnd();
		if (text.Length == 0)
			return "";

		// A dangling operator glued to the name is dropped: "a::" becomes "a". When a space
		// precedes it, as in "x -", nothing is trimmed and the loop returns "".
		if (StringExtensions.EndsWithChar(text, '-') || StringExtensions.EndsWithChar(text, ':'))
		{
			if (text.Length - 2 > 0 && text[text.Length - 2] != ' ')
				text = text.TrimEnd('-', ':');
		}

		// Scans backwards; "foo.bar" stops at '.' and returns "bar", while "x.@if" stops at '@'
		// and returns "@if" including the prefix.
		for (int i = text.Length - 1; i > -1; i--)
		{
			if (text[i] == '@')
				return text.Substring(i);
			else if (!IsLetter(text[i]) && !char.IsDigit(text, i) && text[i] != '_')
				return text.Substring(i + 1);
		}

		return text;
	}
	[System.Diagnostics.DebuggerStepThrough()]
	internal static string GetTrailingQualifiedIdentifier(string text)
	{
	text = text.TrimEnd();
	if (text.Length == 0)
			return "";

		if (StringExtensions.EndsWithChar(text, '-') || StringExtensions.EndsWithChar(text, ':'))
		{
			if (text.Length - 2 > 0 && text[text.Length - 2] != ' ')
				text = text.TrimEnd('-', ':');
		}

		// Operators are stepped over so the qualifier stays: "x = a.b" returns "a.b" and "a::b"
		// returns the whole string. An '@' ends the scan only when i > 1 and no operator precedes
		// it, so "x @y" gives "@y".
		for (int i = text.Length - 1; i > -1; i--)
		{
			if (!IsLetter(text[i]) && !char.IsDigit(text, i) && text[i] != '_')
			{
				if (i > 0 && text[i - 1] == ':' && text[i] == ':')
					i--;
				else if (i > 0 && text[i - 1] == '-' && text[i] == '>')
					i--;
				else if (text[i] == '@')
				{
					if (i > 1 && text[i - 1] != '.' && (text[i - 2] != ':' || text[i - 1] != ':') && (text[i - 2] != '-' || text[i - 1] != '>'))
						return text.Substring(i);
				}
				else if (i <= 0 || text[i] != '.')
					return text.Substring(i + 1);
			}
		}

		return text;
	}
	/// <summary>
	/// Checks the characters just before index i for ".", "::" or "-&gt;".
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough()]
	internal static bool IsPrecededByMemberOperator(string text, int i)
	{
		if (i > 0)
		{
			if (text[i - 1] == '.')
				return true;
			else if (i > 1)
			{
				if (text[i - 2] == ':' && text[i - 1] == ':')
					return true;
				else if (text[i - 2] == '-' && text[i - 1] == '>')
					return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Also reports where the operator starts, or -1: for "a-&gt;b" with i = 3 it gives 1.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough()]
	internal static bool IsPrecededByMemberOperator(string text, int i, out int operatorBeginIndex)
	{
		if (i > 0)
		{
			if (text[i - 1] == '.')
			{
				operatorBeginIndex = i - 1;
				return true;
			}
			else if (i > 1)
			{
				if (text[i - 2] == ':' && text[i - 1] == ':')
				{
					operatorBeginIndex = i - 2;
					return true;
				}
				else if (text[i - 2] == '-' && text[i - 1] == '>')
				{
					operatorBeginIndex = i - 2;
					return true;
				}
			}
		}

		operatorBeginIndex = -1;
		return false;
	}
	[System.Diagnostics.DebuggerStepThrough()]
	internal static string GetLeadingIdentifier(string text)
	{
	text = text.TrimStart();
	if (text.Length == 0)
			return "";

		if (!IsIdentifierStartChar(text[0]))
			return "";

		for (int i = 1; i < text.Length; i++)
		{
			if (!IsLetter(text[i]) && !char.IsDigit(text, i) && text[i] != '_')
				return text.Substring(0, i);
		}

		return text;
	}
	/// <summary>
	/// hasDot is true only right after an operator, which is the one place '@' is accepted: "a.@b
	/// c" gives "a.@b". A trailing "." is kept ("a." stays "a."), but a lone final ':' or '-' ends
	/// the name.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough()]
	internal static string GetLeadingQualifiedIdentifier(string text)
	{
	text = text.TrimStart();
	if (text.Length == 0)
			return "";

		if (!IsIdentifierStartChar(text[0]))
			return "";

		bool hasDot = false;
		for (int i = 1; i < text.Length; i++)
		{
			if (!IsLetter(text[i]) && !char.IsDigit(text, i) && text[i] != '_' && (!hasDot || text[i] != '@'))
			{
				if (text[i] == '.')
				{
					hasDot = true;
					continue;
				}
				else if (i < text.Length - 1)
				{
					if (text[i] == ':' && text[i + 1] == ':')
					{
						hasDot = true;
						i++;
						continue;
					}
					else if (text[i] == '-' && text[i + 1] == '>')
					{
						hasDot = true;
						i++;
						continue;
					}
					else
						return text.Substring(0, i);
				}
				else
					return text.Substring(0, i);
			}
			hasDot = false;
		}

		return text;
	}
	/// <summary>
	/// Keeps whatever IsLetter accepts plus digits and '_', so "a-b$c" becomes "ab$c"; '@' and '.'
	/// are dropped.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough()]
	internal static string RemoveNonIdentifierChars(string text)
	{
		string result = "";

		for (int i = 0; i < text.Length; i++)
		{
			if (IsLetter(text[i]) || char.IsDigit(text[i]) || text[i] == '_')
				result += text[i];
		}

		return result;
	}
	/// <summary>
	/// '.', '@' and '$' are absent, so IsIdentifier lets them through and leaves '@' to its own
	/// position check.
	/// </summary>
	private static readonly char[] NonIdentifierChars = {' ', '{', '}', '[', ']', '(', ')', '=', ',', '/', '<', '>', '+', '*', '-', ';', ':', '\"', '^', '~', '#', '%', '&', '|', '\'', '\\', '?'};
}
