/*
 * Builds the warning, note and to-do comment lines that the converter puts into its output, counts
 * each kind, and can add the original source line after a message. Shared static state holds a
 * buffer of pending lines (CurrentLines), the three counters, a suppression switch, the original
 * code text and a flag that limits the original line to one per buffer. The AddComment overloads
 * fill the buffer, the ConvertCurrentLinesToString and AddCurrentLines methods copy it out with
 * "//" in front of each line, and ResetState empties it. The other Add overloads write straight
 * into a caller's StringBuilder, list or string instead of the buffer. Messages keyed by the enum
 * come from a table that the static constructor fills, and each one can be turned off through a
 * setting.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using ConverterWarningsNotesEnum = CSharpToVBConverter.Entity.Enums.CodeCommentWarning;
using InformationRuleFoundCount = ConversionNoteOption;
using StringHelper = StringFunctions;

internal static class ConverterWarningsNotes
{
	internal const string OriginalLinePrefix = "ORIGINAL LINE: ";
	/// <summary>
	/// These three counters only rise through UpdateTextCounts. Only ResetCounts sets them back to
	/// zero, so they keep counting across calls to ResetState.
	/// </summary>
	private static int NoteCount = 0;
	private static int WarningCount = 0;
	private static int ToDoCount = 0;
	/// <summary>
	/// Set through the write-only SuppressWarningNoteTodoTasks property. The LogCurrentError
	/// methods clear it and leave it cleared.
	/// </summary>
	private static bool SuppressMessages = false;
	/// <summary>
	/// Set by AddOriginalLine() and cleared by ResetState, so the original line goes into the
	/// buffer at most once between resets.
	/// </summary>
	private static bool OriginalLineSpecified = false;
	/// <summary>
	/// HandleSettings rewrites this text in place, so OriginalCodeText returns the rewritten form
	/// once any original line has been emitted.
	/// </summary>
	private static string mOriginalCodeText;
	private static List<string> CurrentLines = new List<string>();
	private static Dictionary<ConverterWarningsNotesEnum, InformationRuleFoundCount> FoundMessages = new Dictionary<ConverterWarningsNotesEnum, InformationRuleFoundCount>();

	internal static readonly string WarningPrefix;
	internal static readonly string NotePrefix;
	internal static readonly string ToDoPrefix;

	internal static Dictionary<ConverterWarningsNotesEnum, InformationRuleFoundCount> Messages
	{
		get
		{
			return FoundMessages;
		}
	}

	static ConverterWarningsNotes()
	{
		// The prefixes use the upper-cased product name, so a product named "Abc" gives "ABC
		// WARNING: ".
		WarningPrefix = Application.ProductName.ToUpper() + " WARNING: ";
		NotePrefix = Application.ProductName.ToUpper() + " NOTE: ";
		ToDoPrefix = Application.ProductName.ToUpper() + " TODO TASK: ";

		// After this, FoundMessages holds every entry that the enum-keyed overloads can look up.
		// Those overloads return early for any key that is not in it.
		CppConversionComments.Fill(FoundMessages);
	}

	internal static int NotesCount
	{
		get
		{
			return NoteCount;
		}
	}
	internal static int WarningsCount
	{
		get
		{
			return WarningCount;
		}
	}
	internal static int ToDoTasksCount
	{
		get
		{
			return ToDoCount;
		}
	}

	internal static bool SuppressWarningNoteTodoTasks
	{
		set
		{
			SuppressMessages = value;
		}
	}

	internal static void ResetCounts()
	{
		NoteCount = 0;
		WarningCount = 0;
		ToDoCount = 0;
	}

	/// <summary>
	/// Clears only the buffer and the once-only flag. The counters and the original code text are
	/// kept.
	/// </summary>
	internal static void ResetState()
	{
		OriginalLineSpecified = false;
		CurrentLines.Clear();
	}

	/// <summary>
	/// Adds a newline only when stb already holds text. With an empty stb and buffered lines "A"
	/// and "B", the result is "//A", a newline, then "//B". The buffer is not cleared.
	/// </summary>
	internal static void ConvertCurrentLinesToString(StringBuilder stb)
	{
		for (int i = 0; i < CurrentLines.Count; i++)
		{
			if (stb.Length > 0)
			{
				stb.Append(StringHelper.NewLine);
			}
			stb.Append("//" + CurrentLines[i]);
		}
	}
	/// <summary>
	/// The prefix goes before the "//", for example indentation to match the surrounding code.
	/// </summary>
	internal static void ConvertCurrentLinesToString(StringBuilder stb, string prefix)
	{
		for (int i = 0; i < CurrentLines.Count; i++)
		{
			if (stb.Length > 0)
			{
				stb.Append(StringHelper.NewLine);
			}
			stb.Append(prefix + "//" + CurrentLines[i]);
		}
	}

	internal static void AddCurrentLinesToList(List<string> lines)
	{
		for (int i = 0; i < CurrentLines.Count; i++)
		{
			lines.Add("//" + CurrentLines[i]);
		}
	}
	internal static void AddCurrentLinesToExistingList(List<string> lines, int index, out int newIndex)
	{
		// newIndex starts at index and gains one per inserted line. With 3 current lines it ends
		// at index + 3.
		newIndex = index;
		for (int i = 0; i < CurrentLines.Count; i++)
		{
			++newIndex;
			// Each insert moves index forward, so the buffered lines keep their order at the
			// insertion point and do not come out reversed.
			lines.Insert(index, "//" + CurrentLines[i]);
			++index;
		}
	}
	internal static void AddCurrentLinesToExistingList(List<string> lines, int index)
	{
		for (int i = 0; i < CurrentLines.Count; i++)
		{
			lines.Insert(index, "//" + CurrentLines[i]);
			++index;
		}
	}

	internal static bool DoesWarningNoteTodoExist(ConverterWarningsNotesEnum val)
	{
		// A message counts only if its key is in the table and its setting is on. The setting is
		// read under the entry's display key, and the entry's own Enabled value is the default.
		// Convert.ToBoolean throws if the stored value is not a Boolean string.
		return (FoundMessages.ContainsKey(val) && Convert.ToBoolean(DorbevoSettings.GetOptionValue(InformationRuleFoundCount.GetDisplayMessageKey(val), FoundMessages[val].Enabled.ToString())));
	}

	internal static void AddComment(ConverterWarningsNotesEnum val)
	{
		AddComment(val, "");
	}
	/// <summary>
	/// Runs the enabled check, counts the message, formats it with its category prefix and adds it
	/// to the buffer. It may also add the original line.
	/// </summary>
	internal static void AddComment(ConverterWarningsNotesEnum val, string extraAssignment)
	{
		if (SuppressMessages)
		{
			return;
		}

		if (!DoesWarningNoteTodoExist(val))
		{
			return;
		}

		UpdateTextCounts(FoundMessages[val].Category);
		string output = ConvertTextToString(FoundMessages[val].Name, FoundMessages[val].Category);
		// A "..." placeholder and extraAssignment must go together. A message with "..." needs
		// text to fill it, and a message without one takes none. Any other pairing is dropped. For
		// example, "Type ... unknown" with "Foo" becomes "Type Foo unknown".
		if (extraAssignment.Length == 0 && output.Contains("..."))
		{
			return;
		}
		else if (extraAssignment.Length > 0 && !output.Contains("..."))
		{
			return;
		}
		else if (extraAssignment.Length > 0)
		{
			output = output.Replace("...", extraAssignment);
		}

		// Lines are compared as whole prefixed text, so the same message added twice to one buffer
		// appears once.
		if (!CurrentLines.Contains(output))
		{
			CurrentLines.Add(output);
		}
		// Uses the once-only AddOriginalLine(), so several messages in one buffer share a single
		// original line.
		if (FoundMessages[val].ShowInOutput)
		{
			AddOriginalLine();
		}
	}

	internal static void AddComment(CommentKind val, string message)
	{
		AddComment(val, message, "");
	}
	/// <summary>
	/// Works like the enum overload, but it skips the table and its enabled setting and never adds
	/// the original line.
	/// </summary>
	internal static void AddComment(CommentKind val, string message, string extraAssignment)
	{
		if (SuppressMessages)
		{
			return;
		}

		UpdateTextCounts(val);
		string output = ConvertTextToString(message, val);
		if (extraAssignment.Length == 0 && output.Contains("..."))
		{
			return;
		}
		else if (extraAssignment.Length > 0 && !output.Contains("..."))
		{
			return;
		}
		else if (extraAssignment.Length > 0)
		{
			output = output.Replace("...", extraAssignment);
		}

		if (!CurrentLines.Contains(output))
		{
			CurrentLines.Add(output);
		}
	}

	internal static void AddCommentToExisting(StringBuilder stb, ConverterWarningsNotesEnum val)
	{
		AddCommentToExisting(stb, val, "");
	}
	/// <summary>
	/// Writes into stb instead of the buffer, so no duplicate check applies. The original line
	/// follows on its own line through the StringBuilder overload of AddOriginalLine.
	/// </summary>
	internal static void AddCommentToExisting(StringBuilder stb, ConverterWarningsNotesEnum val, string extraAssignment)
	{
		if (SuppressMessages)
		{
			return;
		}

		if (!DoesWarningNoteTodoExist(val))
		{
			return;
		}

		UpdateTextCounts(FoundMessages[val].Category);
		if (stb.Length > 0)
		{
			stb.Append(StringHelper.NewLine);
		}
		string output = ConvertTextToString(FoundMessages[val].Name, FoundMessages[val].Category);
		if (extraAssignment.Length == 0 && output.Contains("..."))
		{
			return;
		}
		else if (extraAssignment.Length > 0 && !output.Contains("..."))
		{
			return;
		}
		else if (extraAssignment.Length > 0)
		{
			output = output.Replace("...", extraAssignment);
		}
		stb.Append("//" + output);
		if (FoundMessages[val].ShowInOutput)
		{
			AddOriginalLine(stb);
		}
	}

	/// <summary>
	/// Here extraAssignment is the whole message text. No "..." handling is done.
	/// </summary>
	internal static void AddCommentToExisting(StringBuilder stb, CommentKind val, string extraAssignment)
	{
		if (SuppressMessages)
		{
			return;
		}

		UpdateTextCounts(val);
		if (stb.Length > 0)
		{
			stb.Append(StringHelper.NewLine);
		}
		stb.Append("//" + ConvertTextToString(extraAssignment, val));
	}

	internal static void AddCommentToList(List<string> lines, ConverterWarningsNotesEnum val)
	{
		if (SuppressMessages)
		{
			return;
		}

		if (!DoesWarningNoteTodoExist(val))
		{
			return;
		}

		UpdateTextCounts(FoundMessages[val].Category);
		lines.Add("//" + ConvertTextToString(FoundMessages[val].Name, FoundMessages[val].Category));
		if (FoundMessages[val].ShowInOutput && mOriginalCodeText != null)
		{
			// HandleSettings rewrites mOriginalCodeText in place. Unlike AddOriginalLine, this
			// path has no once-only guard.
			HandleSettings();
			if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
			{
				// For VB source, trailing semicolons are trimmed after surrounding whitespace is
				// removed, so "x = 1; " becomes "x = 1".
				lines.Add("//" + OriginalLinePrefix + mOriginalCodeText.Trim().TrimEnd(';'));
			}
			else
			{
				lines.Add("//" + OriginalLinePrefix + mOriginalCodeText.Trim());
			}
		}
	}

	internal static void AddCommentToList(List<string> lines, CommentKind val, string extraAssignment)
	{
		if (SuppressMessages)
		{
			return;
		}

		UpdateTextCounts(val);
		lines.Add("//" + ConvertTextToString(extraAssignment, val));
	}

	/// <summary>
	/// Inserts at index and never adds the original line. A message containing "..." is inserted as
	/// it stands.
	/// </summary>
	internal static void AddCommentToList(List<string> lines, int index, ConverterWarningsNotesEnum val)
	{
		if (SuppressMessages)
		{
			return;
		}

		if (!DoesWarningNoteTodoExist(val))
		{
			return;
		}

		UpdateTextCounts(FoundMessages[val].Category);
		lines.Insert(index, "//" + ConvertTextToString(FoundMessages[val].Name, FoundMessages[val].Category));
	}
	internal static void AddCommentToList(List<string> lines, int index, CommentKind val, string extraAssignment)
	{
		if (SuppressMessages)
		{
			return;
		}

		UpdateTextCounts(val);
		lines.Insert(index, "//" + ConvertTextToString(extraAssignment, val));
	}

	internal static void AddCommentToStringForXml(ref string output, ConverterWarningsNotesEnum val)
	{
		if (SuppressMessages)
		{
			return;
		}

		if (!DoesWarningNoteTodoExist(val))
		{
			return;
		}

		UpdateTextCounts(FoundMessages[val].Category);
		// Appends with no newline in between, so any separator must already be at the end of
		// output.
		output += "//" + ConvertTextToString(FoundMessages[val].Name, FoundMessages[val].Category);
	}
	internal static void AddCommentToStringForXml(ref string output, CommentKind val, string extraAssignment)
	{
		if (SuppressMessages)
		{
			return;
		}

		UpdateTextCounts(val);
		output += "//" + ConvertTextToString(extraAssignment, val);
	}

	private static string ConvertTextToString(string message, CommentKind val)
	{
		switch (val)
		{
			case CommentKind.Note:
				return NotePrefix + message;
			case CommentKind.Warning:
				return WarningPrefix + message;
			case CommentKind.ToDo:
				return ToDoPrefix + message;
		}
		return "";
	}

	/// <summary>
	/// Kinds other than the three listed are not counted.
	/// </summary>
	private static void UpdateTextCounts(CommentKind val)
	{
		switch (val)
		{
			case CommentKind.Note:
				NoteCount++;
				break;
			case CommentKind.Warning:
				WarningCount++;
				break;
			case CommentKind.ToDo:
				ToDoCount++;
				break;
		}
	}

	internal static string OriginalCodeText
	{
		get
		{
			return mOriginalCodeText;
		}
		set
		{
			mOriginalCodeText = value;
		}
	}

	/// <summary>
	/// Nothing is added while the original code text is null. In that case the flag stays unset, so
	/// a later call can still add the line once text is present.
	/// </summary>
	internal static void AddOriginalLine()
	{
		if (SuppressMessages)
		{
			return;
		}

		//only want to add this once
		if (!OriginalLineSpecified && mOriginalCodeText != null)
		{
			OriginalLineSpecified = true;
			HandleSettings();
			if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
			{
				CurrentLines.Add(OriginalLinePrefix + mOriginalCodeText.Trim().TrimEnd(';'));
			}
			else
			{
				CurrentLines.Add(OriginalLinePrefix + mOriginalCodeText.Trim());
			}
		}
	}
	/// <summary>
	/// This overload has no once-only flag, and it adds nothing while mOriginalCodeText is not
	/// set.
	/// </summary>
	internal static void AddOriginalLine(StringBuilder stb)
	{
		if (SuppressMessages || mOriginalCodeText == null)
		{
			return;
		}

		if (stb.Length > 0)
		{
			stb.Append(StringHelper.NewLine);
		}
		HandleSettings();
		if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
		{
			stb.Append("//" + OriginalLinePrefix + mOriginalCodeText.Trim().TrimEnd(';'));
		}
		else
		{
			stb.Append("//" + OriginalLinePrefix + mOriginalCodeText.Trim());
		}
	}

	/// <summary>
	/// Rewrites mOriginalCodeText to suit the source and target languages. It first removes '@'
	/// from keywords written with an '@' in front, and then swaps a few keywords between their
	/// C-style and VB spellings.
	/// </summary>
	private static void HandleSettings()
	{
		if (OrdinalStringExtensions.IndexOfChar(mOriginalCodeText, '@') > -1)
		{
			//handle keywords that have an '@'
			if (CSharpSource.SourceCodeType != CodeLanguage.CSharpCode)
			{
				if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
				{
					foreach (string key in CSharpToCFinal.KeywordsVsSymbols.Keys)
					{
						int startIndex = -1;
						while ((startIndex = StringHelper.IndexOfOutsideLiterals(mOriginalCodeText, "@" + key, startIndex + 1, true, false)) > -1)
						{
							string stripOffAt = mOriginalCodeText.Substring(startIndex + 1, key.Length);
							StringHelper.ReplaceRange(ref mOriginalCodeText, startIndex, 1 + key.Length, stripOffAt);
						}
					}
				}
				else
				{
					foreach (string key in CSharpToCFinal.KeywordsVsSymbols.Keys)
					{
						StringHelper.ReplaceOutsideLiterals(ref mOriginalCodeText, "@" + key, key, true, true, true);
					}
				}
			}

			// This second pass covers the non-symbol keywords and runs for any source, C#
			// included, whenever an '@' is still present.
			if (OrdinalStringExtensions.IndexOfChar(mOriginalCodeText, '@') > -1)
			{
				if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
				{
					foreach (string val in CSharpToCFinal.KeywordsNonSymbols.Keys)
					{
						int startIndex = -1;
						while ((startIndex = StringHelper.IndexOfOutsideLiterals(mOriginalCodeText, "@" + val, startIndex + 1, true, false)) > -1)
						{
							string stripOffAt = mOriginalCodeText.Substring(startIndex + 1, val.Length);
							StringHelper.ReplaceRange(ref mOriginalCodeText, startIndex, 1 + val.Length, stripOffAt);
						}
					}
				}
				else
				{
					foreach (string val in CSharpToCFinal.KeywordsNonSymbols.Keys)
					{
						StringHelper.ReplaceOutsideLiterals(ref mOriginalCodeText, "@" + val, val, true, true, true);
					}
				}
				// For Java source, a doubled "@@" becomes a single "@" after the keyword passes.
				if (CSharpSource.SourceCodeType == CodeLanguage.JavaCode)
				{
					StringHelper.ReplaceOutsideLiterals(ref mOriginalCodeText, "@@", "@", true, true, true);
				}
			}
		}

		// With VB as the source, C-style words become their VB forms. With VB as the target and a
		// different source, the swap goes the other way. The base keyword becomes "super" when
		// Java is involved and "base" otherwise.
		if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
		{
			StringHelper.ReplaceUnqualified(ref mOriginalCodeText, "new", "New", true, false, true);
			StringHelper.ReplaceUnqualified(ref mOriginalCodeText, "this", "Me", true, false, true);
			StringHelper.ReplaceUnqualified(ref mOriginalCodeText, "null", "Nothing", true, false, true);
			if (CSharpSource.TargetCodeType == CodeLanguage.CPlusCode)
			{
				StringHelper.ReplaceUnqualified(ref mOriginalCodeText, "nullptr", "Nothing", true, false, true);
			}
			if (CSharpSource.TargetCodeType == CodeLanguage.JavaCode)
			{
				StringHelper.ReplaceUnqualified(ref mOriginalCodeText, "super", "MyBase", true, false, true);
			}
			else
			{
				StringHelper.ReplaceUnqualified(ref mOriginalCodeText, "base", "MyBase", true, false, true);
			}
		}
		else if (CSharpSource.TargetCodeType == CodeLanguage.VBCode)
		{
			StringHelper.ReplaceUnqualified(ref mOriginalCodeText, "New", "new", true, false, true);
			StringHelper.ReplaceUnqualified(ref mOriginalCodeText, "Me", "this", true, false, true);
			StringHelper.ReplaceUnqualified(ref mOriginalCodeText, "Nothing", "null", true, false, true);
			if (CSharpSource.SourceCodeType == CodeLanguage.JavaCode)
			{
				StringHelper.ReplaceUnqualified(ref mOriginalCodeText, "MyBase", "super", true, false, true);
			}
			else
			{
				StringHelper.ReplaceUnqualified(ref mOriginalCodeText, "MyBase", "base", true, false, true);
			}
		}
	}

	/// <summary>
	/// Removes only the first matching line. The break right after Remove is what keeps the foreach
	/// from going on over a changed list, which would throw.
	/// </summary>
	internal static void RemoveCurrentLineContaining(string substringtolookfor)
	{
		foreach (string line in CurrentLines)
		{
			if (line.Contains(substringtolookfor))
			{
				CurrentLines.Remove(line);
				break;
			}
		}

	}
	internal static string Done
	{
		get
		{
			return "Conversion completed.";
		}
	}
	/// <summary>
	/// DebuggerHidden keeps the debugger from stopping in or stepping into these members. Several
	/// of them return the result of CheckEncrypt.Decrypt on a fixed string.
	/// </summary>
	[DebuggerHidden]
	internal static string UnableToVerify
	{
		get
		{
			return CheckEncrypt.Decrypt("ibsesrearwotgfeobsa ostichpte leesauc nootp ndrepzcihraoahrteumac redniot Methrtl ktwoanp fsoio sdaenrcertbndeo nerdbosce rneomidtsacrottsdilgeepra uerhnTTsid");
		}
	}
	[DebuggerHidden]
	internal static string NoConnection
	{
		get
		{
			return CheckEncrypt.Decrypt("masdcemrtiopuxlep fsoio sdaenrcertbndeo nerdbosce rneomidtsacrottsdilgeepra uerhnTTsid");
		}
	}
	[DebuggerHidden]
	internal static string UnableToVerifyNoInternet
	{
		get
		{
			return "The registration code could not be verified - ensure that you have internet connection";
		}
	}
	[DebuggerHidden]
	internal static string NoDotNetConverter
	{
		get
		{
			return CheckEncrypt.Decrypt("Socnrw ogdn mgdnaiptsttuohhSehoP");
		}
	}
	[DebuggerHidden]
	internal static string RegistrationExpired
	{
		get
		{
			return CheckEncrypt.Decrypt("OCstwnoeampecerrTgsai yelsuntercvimlc aeahstP efton csdmbrmeits hethgtF jdneotopretcpcdac atloone Denvuathd ruiocYsneh");
		}
	}
	[DebuggerHidden]
	internal static string X86Only
	{
		get
		{
			return CheckEncrypt.Decrypt("pOrsunFojirtTuflDoiSo reWr2aowytufgo4Sa AenlbbFidgSnlaDTe UtycrartRnoopCgVon");
		}
	}
	[DebuggerHidden]
	internal static string RegistrationNotice
	{
		get
		{
			return CheckEncrypt.Decrypt("le#httrikws ddnevrmeoppmuait# wnbedembm dsnacha sowmheodr eseifhttn dfaos rtrirmfiklf deanoiile bm#udmoipxratmj kedhaTObst");
		}
	}
	/// <summary>
	/// Shows the message in a modal error box with an OK button, captioned with the product name.
	/// </summary>
	[DebuggerHidden]
	internal static void ShowErrorMessage(string message)
	{
		MessageBox.Show(_g20._g36, message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
	}
	/// <summary>
	/// The same "..." marker that the AddComment overloads look for and replace.
	/// </summary>
	[DebuggerHidden]
	internal static string EllipsisWillBeSeen
	{
		get
		{
			return "...";
		}
	}
	/// <summary>
	/// Suppression is cleared first so that the to-do is always recorded. When addComment is false,
	/// the to-do goes into stb and the raw OriginalCodeText follows on a new line without "//".
	/// Otherwise both go into the buffer, and the original line is still limited to once per
	/// buffer.
	/// </summary>
	internal static void LogCurrentErrorAndSetTag(StringBuilder stb, bool addComment, Exception e)
	{
		ConverterWarningsNotes.SuppressMessages = false;
		if (!addComment)
		{
			ConverterWarningsNotes.AddCommentToExisting(stb, CommentKind.ToDo, "The following line could not be converted:");
			stb.Append(StringHelper.NewLine + ConverterWarningsNotes.OriginalCodeText);
		}
		else
		{
			ConverterWarningsNotes.AddComment(CommentKind.ToDo, "The following line could not be converted:");
			ConverterWarningsNotes.AddOriginalLine();
		}
	}
	/// <summary>
	/// Takes the same steps as the addComment false branch above, always writing into stb.
	/// </summary>
	internal static void LogCurrentErrorAndAddToComment(StringBuilder stb)
	{
		ConverterWarningsNotes.SuppressMessages = false;
		ConverterWarningsNotes.AddCommentToExisting(stb, CommentKind.ToDo, "The following line could not be converted:");
		stb.Append(StringHelper.NewLine + ConverterWarningsNotes.OriginalCodeText);
	}
	/// <summary>
	/// Takes the same steps as LogCurrentErrorAndAddToComment.
	/// </summary>
	internal static void LogCurrentErrorToExisting(StringBuilder stb)
	{
		ConverterWarningsNotes.SuppressMessages = false;
		ConverterWarningsNotes.AddCommentToExisting(stb, CommentKind.ToDo, "The following line could not be converted:");
		stb.Append(StringHelper.NewLine + ConverterWarningsNotes.OriginalCodeText);
	}
}
