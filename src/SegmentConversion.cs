/// <summary>
/// Passes each of the two parts that CodeHelper.GetTernaryParts finds in text through
/// converter.ConvertArgument, skipping any part that is an assignment, and writes each changed part
/// back into text at its offset; returns true if either part changed.
/// </summary>
internal static class SegmentConversion
{
	internal static bool ConvertSegments(ArgumentTypeConverter converter, ref string text)
	{
		int alignmentStart;
		string startRow;
		int indentLength;
		string @switch;
		// When text does not split into these parts, text stays as it is and the method returns
		// false.
		if (CodeHelper.GetTernaryParts(text, out alignmentStart, out startRow, out indentLength, out @switch))
		{
			bool alignStartChanged = false;
			int oldLength;
			if (!CodeHelper.IsAssignment(@switch))
			{
				oldLength = @switch.Length;
				if (converter.ConvertArgument(ref @switch, false))
				{
					alignStartChanged = true;
					StringFunctions.ReplaceRange(ref text, indentLength, oldLength, @switch);
				}
			}

			bool alignEndChanged = false;
			if (!CodeHelper.IsAssignment(startRow))
			{
				int oldEndLength = startRow.Length;
				if (converter.ConvertArgument(ref startRow, false))
				{
					alignEndChanged = true;
					StringFunctions.ReplaceRange(ref text, alignmentStart, oldEndLength, startRow);
				}
			}

			if (alignEndChanged || alignStartChanged)
			{
				return true;
			}
		}
		return false;
	}
}
