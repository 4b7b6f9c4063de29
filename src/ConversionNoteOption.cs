internal class ConversionNoteOption
{
    internal string Name;
    internal NoteCategory Category;
    internal bool Enabled;
    internal bool ShowInOutput;

    internal ConversionNoteOption(string name, NoteCategory category, bool enabled, bool showInOutput)
    {
        Name = name;
        Category = category;
        Enabled = enabled;
        ShowInOutput = showInOutput;
    }

    /// <summary>
    /// Example: a kind named "X" gives the key "X-display message".
    /// </summary>
    internal static string GetDisplayMessageKey(NoteKind kind)
    {
        return kind.ToString() + "-display message";
    }
}
