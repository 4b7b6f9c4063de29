/// <summary>
/// Stores one conversion rule's texts, description, enabled flag and case and whole-word options,
/// and can return an independent copy.
/// </summary>
internal class ConversionEntry
{
	internal string Name;
	internal string Description;
	internal bool IsEnabled;
	internal string SourceText;
	internal string TargetText;
	internal bool MatchCase;
	internal bool WholeWord;

	/// <summary>
	/// Private, so only DeepCopy builds a blank instance to fill.
	/// </summary>
	private ConversionEntry()
	{
	}

	internal ConversionEntry(string name, string description, bool isEnabled, string sourceText, string targetText, bool matchCase, bool wholeWord)
	{
		Name = name;
		Description = description;
		IsEnabled = isEnabled;
		SourceText = sourceText;
		TargetText = targetText;
		MatchCase = matchCase;
		WholeWord = wholeWord;
	}

	/// <summary>
	/// Strings are shared but immutable, so editing the copy never alters the original.
	/// </summary>
	internal ConversionEntry DeepCopy
	{
		get
		{
			ConversionEntry copy = new ConversionEntry();
			copy.Name = Name;
			copy.Description = Description;
			copy.IsEnabled = IsEnabled;
			copy.SourceText = SourceText;
			copy.TargetText = TargetText;
			copy.MatchCase = MatchCase;
			copy.WholeWord = WholeWord;
			return copy;
		}
	}
}
