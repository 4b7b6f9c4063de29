using System;
using CSharpToVBConverter.Entity.Enums;

/// <summary>
/// One entry of the notes table that ConverterWarningsNotes fills: the message text, its kind
/// (note, warning or to-do), whether it is shown when no option says otherwise, and whether the
/// original line is added after it.
/// </summary>
internal class CommentDefinition
{
	private readonly string text;
	private readonly CommentKind type;
	private readonly bool defaultValue;
	private readonly bool addOriginalLine;

	/// <summary>
	/// The flag is the placement flag: true adds the original line after the message. The entry
	/// is shown by default.
	/// </summary>
	internal CommentDefinition(string text, CommentKind type, bool addOriginalLine) : this(text, type, true, addOriginalLine)
	{
	}

	internal CommentDefinition(string text, CommentKind type, bool defaultValue, bool addOriginalLine)
	{
		this.text = text;
		this.type = type;
		this.defaultValue = defaultValue;
		this.addOriginalLine = addOriginalLine;
	}

	internal string Text
	{
		get
		{
			return text;
		}
	}

	internal CommentKind Type
	{
		get
		{
			return type;
		}
	}

	internal bool DefaultValue
	{
		get
		{
			return defaultValue;
		}
	}

	internal bool AddOriginalLine
	{
		get
		{
			return addOriginalLine;
		}
	}

	/// <summary>
	/// The option name under which the setting store keeps whether this message is shown.
	/// </summary>
	internal static string GetRuleNameFromEnum(CodeCommentWarning value)
	{
		return value.ToString();
	}
}
