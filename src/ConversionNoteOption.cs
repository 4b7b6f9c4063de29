using NoteCategory = CommentKind;
using NoteKind = CSharpToVBConverter.Entity.Enums.CodeCommentWarning;

/// <summary>
/// One entry of the notes table that ConverterWarningsNotes fills: the message text, its kind
/// (note, warning or to-do), whether it is shown when no option says otherwise, and whether the
/// original line is added after it.
/// </summary>
internal class ConversionNoteOption
{
    internal string Name;
    internal NoteCategory Category;
    internal bool Enabled;
    internal bool ShowInOutput;

    /// <summary>
    /// The flag is the placement flag: true adds the original line after the message. The entry
    /// is shown by default.
    /// </summary>
    internal ConversionNoteOption(string name, NoteCategory category, bool showInOutput) : this(name, category, true, showInOutput)
    {
    }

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
