/// <summary>
/// Text clean-up used by CodeHelper before it tests the shape of a statement or a type.
/// </summary>
internal static class CodeCleaner
{
	/// <summary>
	/// Empties every string and char literal, keeping its quotes, so that spaces, operators and
	/// '=' signs inside literals no longer count. For example, s = "a = b"; becomes s = "";. A
	/// literal that is never closed leaves the rest of the line as it is.
	/// </summary>
	internal static void StripLiterals(ref string line)
	{
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			if (c != '"' && c != '\'')
				continue;

			int end = c == '"' ? StringFunctions.FindStringLiteralEnd(line, i) : StringFunctions.FindCharLiteralEnd(line, i);
			if (end == -1)
				return;

			// After the removal, i + 1 is the closing quote, which the loop then steps over.
			line = line.Remove(i + 1, end - i - 1);
			i++;
		}
	}

	/// <summary>
	/// Returns the type text trimmed and without an enclosing type argument list, so that
	/// "&lt;int[]&gt;" gives "int[]" and "(Of Integer())" gives "Integer()". Other text is only
	/// trimmed.
	/// </summary>
	internal static string Normalize(string typeText)
	{
		string text = typeText.Trim();

		if (text.Length > 1 && text[0] == '<' && StringFunctions.FindClosingAngle(text, 0) == text.Length - 1)
			return text.Substring(1, text.Length - 2).Trim();

		if (text.StartsWith("(Of ", System.StringComparison.OrdinalIgnoreCase) && StringFunctions.FindClosingBracket(text, 0, BracketType.Round) == text.Length - 1)
			return text.Substring(4, text.Length - 5).Trim();

		return text;
	}
}
