using System.Text.RegularExpressions;

/// <summary>
/// Gives the attributes of a project file one spelling, so that the plain text searches of
/// ProjectFileReferences find them however the file spaces them.
/// </summary>
internal static class ProjectTextNormalizer
{
	/// <summary>
	/// Writes every assignment of the attribute as name + "=" directly followed by its quoted
	/// value: 'Include = "a.cs"' becomes 'Include="a.cs"'. The name is matched in any case, as a
	/// whole word.
	/// </summary>
	internal static void NormalizeAttributeAssignment(ref string projectText, string name)
	{
		projectText = Regex.Replace(projectText, @"\b" + Regex.Escape(name) + @"\s*=\s*""", name + "=\"", RegexOptions.IgnoreCase);
	}

	/// <summary>
	/// Writes every assignment of the attribute as name + " = " followed by its quoted value, the
	/// form of the older project files: 'RelPath="a.cs"' becomes 'RelPath = "a.cs"'. The name is
	/// matched in any case, as a whole word.
	/// </summary>
	internal static void NormalizeAttribute(ref string projectText, string name)
	{
		projectText = Regex.Replace(projectText, @"\b" + Regex.Escape(name) + @"\s*=\s*""", name + " = \"", RegexOptions.IgnoreCase);
	}
}
