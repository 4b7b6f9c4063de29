using System.Collections.Generic;

/// <summary>
/// C++ templates have no constraint clauses, so the "where T : ..." clauses of a generic header
/// are dropped when the header becomes a template.
/// </summary>
internal static class GenericConstraints
{
	/// <summary>
	/// Cuts a "where" clause off the end of the header line, and marks the following lines that
	/// hold only "where" clauses with the ignore marker, up to the first other line.
	/// </summary>
	internal static void ConvertConstraints(ref string line, List<string> lines, int lineIndex)
	{
		int whereIndex = StringFunctions.IndexOfOutsideLiterals(line, CSharpKeywords.Where + " ", 0, false, true);
		if (whereIndex > -1)
		{
			line = line.Substring(0, whereIndex).TrimEnd();
		}

		if (lines == null)
		{
			return;
		}

		for (int i = lineIndex + 1; i < lines.Count; i++)
		{
			string trimmed = lines[i].Trim();
			if (trimmed.Length == 0 || trimmed == CommonUtilities.IgnoreLineMarker)
			{
				continue;
			}
			if (!OrdinalStringExtensions.StartsWithOrdinal(trimmed, CSharpKeywords.Where + " "))
			{
				break;
			}
			lines[i] = CommonUtilities.IgnoreLineMarker;
		}
	}
}
