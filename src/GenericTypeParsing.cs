/// <summary>
/// Checks on generic type names typed into the type replacement dialog.
/// </summary>
internal static class GenericTypeParsing
{
	/// <summary>
	/// True when the character at wildcardIndex lies between the first opening bracket of the given
	/// kind and its matching closing bracket, e.g. the '?' of "List&lt;?&gt;" with Angle or of
	/// "List(Of ?)" with Round.
	/// </summary>
	internal static bool IsWildcardInType(string typeName, int wildcardIndex, BracketType bracketType)
	{
		char opening = (bracketType == BracketType.Round) ? '(' : '<';
		int openIndex = typeName.IndexOf(opening);
		if (openIndex < 0 || openIndex > wildcardIndex)
			return false;
		int closeIndex = StringFunctions.FindClosingBracket(typeName, openIndex, bracketType);
		return closeIndex > wildcardIndex;
	}
}
