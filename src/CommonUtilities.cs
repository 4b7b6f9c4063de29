/*
 * Shared static helpers for a source-code converter's Windows Forms screens and its conversion
 * passes. The screen helpers colour alternate list rows, add DataGridView columns, show help
 * topics and paint syntax colouring into a RichTextBox. They pause redraw with a Windows call that
 * is skipped on other platforms. The conversion helpers recognise casts and map parse and Convert
 * calls to target type names. They also rewrite object creations, convert tagged blocks inside
 * line comments through a caller-supplied converter, and hand out temporary variable names from a
 * counter shared by every caller. ShowHelpTopic needs InitializeHelp to have run first, and the
 * name counter keeps rising until ResetTempVarCounter is called.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using CS_ToCPPConverter;
using Language;

/// <summary>
/// Holds only static state, so the indentation, the help owner and the temporary-name counter are
/// shared by every caller in the process.
/// </summary>
internal static class CommonUtilities
{
	/// <summary>
	/// ConvertTaggedCommentBlocks drops any line equal to this text and overwrites the lines it has
	/// consumed with it, so a source line holding exactly this word is dropped as well.
	/// </summary>
	internal const string IgnoreLineMarker = "ignore";
	internal const string TempFlag = "XlateTempFlag_";
	internal const string BypassFurtherConversionFlag = "XlateBypassFurtherConversion";
	internal const string DocCommentStartFlag = "Xlate_doc_comment_start";
	internal const string DocCommentBodyFlag = "Xlate_doc_comment_body";
	internal const string DocCommentEndFlag = "Xlate_doc_comment_end";

	/// <summary>
	/// Passing -1 to AttachConsole asks Windows to attach to the console of the parent process.
	/// </summary>
	private const int ATTACH_PARENT_PROCESS = -1;

	/// <summary>
	/// Lets console output reach the terminal that launched the program; on other platforms nothing
	/// is called and the result is false.
	/// </summary>
	internal static void AttachParentConsole()
	{
		AttachConsole(ATTACH_PARENT_PROCESS);
	}

	internal static string Indentation
	{
		get
		{
			return indentation;
		}
		set
		{
			indentation = value;
		}
	}

	/// <summary>
	/// Built once, when the class is first used, as OptionsManager.TabSize spaces; a later change
	/// of the tab size is not picked up unless Indentation is set.
	/// </summary>
	private static string indentation = "".PadLeft(OptionsManager.TabSize, ' ');

	[DllImport("user32.dll", EntryPoint = "LockWindowUpdate")]
	private static extern int NativeLockWindowUpdate(int windowHandle);
	[DllImport("kernel32.dll", EntryPoint = "AttachConsole")]
	private static extern bool NativeAttachConsole(int processId);

	/// <summary>
	/// The two Windows calls exist only on Windows; elsewhere (Mono on Linux) redrawing is not
	/// locked and there is no parent console to attach to, since output already goes to the
	/// terminal that started the program.
	/// </summary>
	private static bool IsWindows
	{
		get
		{
			return Environment.OSVersion.Platform == PlatformID.Win32NT;
		}
	}

	/// <summary>
	/// Returns 0 without a native call off Windows; on Windows, passing 0 releases the current
	/// lock.
	/// </summary>
	private static int LockWindowUpdate(int windowHandle)
	{
		return IsWindows ? NativeLockWindowUpdate(windowHandle) : 0;
	}

	private static bool AttachConsole(int processId)
	{
		// The short-circuit keeps the native call from being made off Windows.
		return IsWindows && NativeAttachConsole(processId);
	}

	/// <summary>
	/// Conditionally sets indices of items in listview so that
	/// lines have different colours to make reading easy
	/// </summary>
	internal static void ColorListViewRows(ListView listView)
	{
		// Redraw of the list is paused while colours change, and the finally block releases it
		// even if setting a colour throws.
		LockWindowUpdate(listView.Handle.ToInt32());

		try
		{
			// Odd indices get light blue and even ones the default window colour, so with five
			// items rows 1 and 3 are blue and 0, 2 and 4 are plain; setting both groups also
			// clears colours left over from an earlier order of items.
			for (int index = 1; index < listView.Items.Count; index = index + 2)
			{
				listView.Items[index].BackColor = Color.LightBlue;
			}
			for (int index = 0; index < listView.Items.Count; index = index + 2)
			{
				listView.Items[index].BackColor = SystemColors.Window;
			}
		}
		finally
		{
			LockWindowUpdate(0);
		}
	}

	/// <summary>
	/// Set by InitializeHelp and read by ShowHelpTopic; calling ShowHelpTopic before InitializeHelp
	/// dereferences a null provider.
	/// </summary>
	private static HelpProvider helpProvider;
	private static Form helpOwner;
	internal static void InitializeHelp(HelpProvider provider, Form owner)
	{
		helpProvider = provider;
		helpOwner = owner;
	}

	internal static void ShowHelpTopic(string topic)
	{
		Help.ShowHelp(helpOwner, helpProvider.HelpNamespace, HelpNavigator.Topic, topic);
	}

	/// <summary>
	/// Returns the top without removing it, or an empty string for a null or empty stack, so
	/// callers need no separate checks.
	/// </summary>
	internal static string PeekOrEmpty(Stack<string> stack)
	{
		if (stack != null && stack.Count > 0)
		{
			return stack.Peek();
		}

		return "";
	}

	internal static List<string> GenericCollectionNames
	{
		get
		{
			return genericCollectionNames;
		}
	}

	/// <summary>
	/// Holds both the short and the System.Collections.Generic-qualified spelling of each type, so
	/// an exact match finds either form.
	/// </summary>
	private static readonly List<string> genericCollectionNames = new List<string>(new string[] { "List", "System.Collections.Generic.List", "IList", "System.Collections.Generic.IList", "Dictionary", "System.Collections.Generic.Dictionary", "IDictionary", "System.Collections.Generic.IDictionary", "SortedDictionary", "System.Collections.Generic.SortedDictionary" });

	internal static string InitializeInstanceFieldsMethodName
	{
		get
		{
			return "InitializeInstanceFields";
		}
	}

	/// <summary>
	/// Base for generated names; changing it affects every later read of NewTempVarName.
	/// </summary>
	internal static string TempVarName = "tempVar";
	/// <summary>
	/// Shared across calls; ResetTempVarCounter sets it back to 0 so that names restart at the bare
	/// base name.
	/// </summary>
	private static int tempVarCounter;

	/// <summary>
	/// Every read changes state: it advances the counter and returns the first name that
	/// SourceDeclarationRegistry does not report as a local variable.
	/// </summary>
	internal static string NewTempVarName
	{
		get
		{
			tempVarCounter++;

			string name;
			// The suffix is left off while the counter is 1, so after a reset successive reads
			// give tempVar, tempVar2, tempVar3; if tempVar2 is already a local, the second read
			// skips on to tempVar3.
			while (SourceDeclarationRegistry.IsLocalVariable(name = TempVarName + (tempVarCounter > 1 ? tempVarCounter.ToString() : "")))
			{
				tempVarCounter++;
			}

			return name;
		}
	}

	internal static void ResetTempVarCounter()
	{
		tempVarCounter = 0;
	}


	/// <summary>
	/// Only these three characters map to digits in EncodeDigits; every other character becomes 0.
	/// </summary>
	private const int SymbolOne = 'o';
	private const int SymbolFive = '.';
	private const int SymbolTwo = 'b';

	[DebuggerHidden]
	internal static string EncodeDigits(string text)
	{
		// Appends one digit per input character, so the output is as long as the input; for
		// example 'ob.x' gives 1250.
		string result = "";

		char[] characters = text.ToCharArray();

		for (int index = 0; index < characters.Length; index++)
		{
			if (characters[index] == SymbolOne)
			{
				result += "1";
			}
			else if (characters[index] == SymbolFive)
			{
				result += "5";
			}
			else if (characters[index] == SymbolTwo)
			{
				result += "2";
			}
			else
			{
				result += "0";
			}
		}

		return result;
	}

	[DebuggerHidden]
	private static string ReverseString(string text)
	{
		// Reverses the character array and then rebuilds the string by appending each character in
		// turn.
		char[] characters = text.ToCharArray();

		string result = "";

		Array.Reverse(characters);

		for (int index = 0; index < characters.Length; index++)
		{
			result += characters[index];
		}

		return result;
	}

	[DebuggerHidden]
	internal static string DecodeKey(string text)
	{
		// The wrapper length is the length of a warning-note string, and that many characters are
		// cut from each end before the rest is processed.
		int wrapperLength = ConverterWarningsNotes.EllipsisWillBeSeen.Length;

		// The middle part keeps every other character, starting with the first, and is then
		// reversed; input shorter than twice the wrapper length makes Substring throw.
		return ReverseString(TakeAlternateCharacters(text.Substring(wrapperLength, text.Length - (wrapperLength + wrapperLength))));
	}

	[DebuggerHidden]
	internal static string TakeAlternateCharacters(string text)
	{
		string result = "";

		bool take = false;

		for (int index = 0; index < text.Length; index++)
		{
			// take flips before each test, so indices 0, 2, 4 and so on are kept: 'abcde' gives
			// 'ace'.
			take = !take;

			if (take)
			{
				result += text[index];
			}
		}

		return result;
	}



	/// <summary>
	/// Splits at the first dot only: 'A.B.C' gives 'A' and 'B.C'; without a dot the whole name is
	/// the first part and the remainder is empty.
	/// </summary>
	internal static void SplitQualifiedName(string qualifiedName, out string firstPart, out string remainder)
	{
		if (qualifiedName.IndexOf('.') > -1)
		{
			int dotIndex = qualifiedName.IndexOf('.');

			firstPart = qualifiedName.Substring(0, dotIndex);
			remainder = qualifiedName.Substring(dotIndex + 1);
		}
		else
		{
			firstPart = qualifiedName;
			remainder = "";
		}
	}

	internal static void InitializeFlags(string name, string remainder, out bool firstFlag, out bool secondFlag)
	{
		firstFlag = false;
		secondFlag = false;
	}

	[DebuggerHidden]
	internal static bool IsValidRegistrationKey(string key)
	{
		if (key.Length == 15 && Dorbevo.NumericConverter.IsNumber(key.Substring(0, 3)))
		{
			if (Dorbevo.NumericConverter.ParseInt(key[0].ToString()) > Dorbevo.NumericConverter.ParseInt(key[1].ToString())
				&& Dorbevo.NumericConverter.ParseInt(key[1].ToString()) > Dorbevo.NumericConverter.ParseInt(key[2].ToString()))
			{
				string firstPair = key.Substring(3, 2);

				if (Dorbevo.NumericConverter.IsNumber(firstPair) && IsPrime(Dorbevo.NumericConverter.ParseInt(firstPair)) && StringFunctions.IsLetter(key[5]) && StringFunctions.IsLetter(key[6]))
				{
					string secondPair = key.Substring(7, 2);

					if (Dorbevo.NumericConverter.IsNumber(secondPair) && IsPrime(Dorbevo.NumericConverter.ParseInt(secondPair)))
					{
						if (Dorbevo.NumericConverter.ParseInt(key[9].ToString()) % 2 == 0 && StringFunctions.IsLetter(key[10]) && StringFunctions.IsLetter(key[11]) && StringFunctions.IsLetter(key[12]))
						{
							if (Dorbevo.NumericConverter.ParseInt(key[13].ToString()) < Dorbevo.NumericConverter.ParseInt(key[14].ToString()))
							{
								string outerPair = key[0].ToString() + key[14].ToString();

								if (IsPrime(Dorbevo.NumericConverter.ParseInt(outerPair)))
								{
									return true;
								}
							}
						}
					}
				}
			}
		}

		return false;
	}

	internal static void HighlightSyntax(RichTextBox textBox, string text, Dictionary<string, string> keywords, List<string> additionalKeywords, string lineCommentToken, bool isCStyle)
	{
		// Redraw is locked while the text is reset and repainted, and the finally block releases
		// the lock even if colouring throws.
		LockWindowUpdate(textBox.Handle.ToInt32());

		textBox.Clear();
		textBox.Text = text;
		// Reading Text back from the control keeps the offsets computed from text in line with the
		// control's selection positions.
		text = textBox.Text;

		try
		{
			// Mask escaped quotes so that they do not end string literals
			if (isCStyle)
			{
				int escapedQuoteIndex = -1;

				// Each backslash-quote pair that IsEscaped reports as an escape is overwritten
				// with two asterisks of the same length, so the quote scan below does not stop
				// there and all offsets stay unchanged.
				while ((escapedQuoteIndex = OrdinalStringExtensions.IndexOfOrdinal(text, "\\\"", escapedQuoteIndex + 1)) > -1)
				{
					if (StringFunctions.IsEscaped(text, escapedQuoteIndex + 1))
					{
						StringFunctions.ReplaceRange(ref text, escapedQuoteIndex, 2, "**");
					}
				}
			}

			bool isVB = CSharpSource.SourceCodeType == CodeLanguage.VBCode;
			bool inBlockComment = false;
			// Offset of the previous newline; it starts at -1 so that every line begins at
			// previousLineEnd + 1.
			int previousLineEnd = -1;

			do
			{
				// For a last line without a newline, lineEnd is -1, so the rest of the text is
				// taken and the loop ends after this pass.
				int lineEnd = OrdinalStringExtensions.IndexOfChar(text, '\n', previousLineEnd + 1);

				string line;
				if (lineEnd == -1)
				{
					line = text.Substring(previousLineEnd + 1);
				}
				else
				{
					line = text.Substring(previousLineEnd + 1, lineEnd - previousLineEnd - 1);
				}

				if (line.Length > 0)
				{
					int blockCommentStart = -1;
					bool lineStartsWithBlockComment = false;

					if (isCStyle && !inBlockComment && !isVB)
					{
						blockCommentStart = StringFunctions.IndexOfOutsideLiterals(line, "/*", 0, false, true);
						inBlockComment = blockCommentStart > -1 && (blockCommentStart - 1 <= -1 || line[blockCommentStart - 1] != '/');

						if (inBlockComment)
						{
							lineStartsWithBlockComment = OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(new char[0]), "/*");
						}
					}

					// A line counts as a line comment when, after leading whitespace, it starts
					// with the token and no block comment opens it.
					bool isLineComment = !lineStartsWithBlockComment && OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(new char[0]), lineCommentToken);

					if (inBlockComment || isLineComment)
					{
						int blockCommentEnd;

						if (inBlockComment)
						{
							blockCommentEnd = OrdinalStringExtensions.IndexOfOrdinal(line, "*/");

							if (blockCommentEnd > -1 && blockCommentEnd + 2 < line.Length && OrdinalStringExtensions.StartsWithOrdinal(line.Substring(blockCommentEnd + 2), "/*"))
							{
								blockCommentEnd = OrdinalStringExtensions.IndexOfOrdinal(line, "*/", blockCommentEnd + 2);
							}
						}
						else
						{
							blockCommentEnd = -1;
						}

						if (isLineComment || lineStartsWithBlockComment)
						{
							if (blockCommentEnd == -1)
							{
								textBox.Select(previousLineEnd + 1, line.Length);
							}
							else
							{
								textBox.Select(previousLineEnd + 1, blockCommentEnd + "*/".Length);
							}
						}
						else if (inBlockComment)
						{
							if (blockCommentEnd == -1)
							{
								textBox.Select(previousLineEnd + 1 + blockCommentStart, line.Length - blockCommentStart);
							}
							else
							{
								textBox.Select(previousLineEnd + 1 + blockCommentStart, blockCommentEnd + "*/".Length - blockCommentStart);
							}
						}

						textBox.SelectionColor = Color.Green;

						// A block that closes on this line resets the state; otherwise the
						// following lines are still treated as inside the comment.
						if (inBlockComment && blockCommentEnd > -1)
						{
							inBlockComment = false;
						}
					}
					else
					{
						// Only the keys of the keyword map are used, and every occurrence of each
						// key is coloured blue by HighlightWord.
						foreach (string keyword in keywords.Keys)
						{
							HighlightWord(textBox, line, keyword, lineCommentToken, isCStyle, previousLineEnd);
						}

						// The compound keywords are coloured only for non-native targets; ref new
						// and partial are added for the CX target, and partial only on lines that
						// also contain 'class '.
						if (!ConversionController.IsNative)
						{
							HighlightWord(textBox, line, "ref class", lineCommentToken, isCStyle, previousLineEnd);
							HighlightWord(textBox, line, "value class", lineCommentToken, isCStyle, previousLineEnd);

							if (ConversionController.IsCX)
							{
								HighlightWord(textBox, line, "ref new", lineCommentToken, isCStyle, previousLineEnd);

								if (line.Contains("partial ") && line.Contains("class "))
								{
									HighlightWord(textBox, line, "partial", lineCommentToken, isCStyle, previousLineEnd);
								}
							}
						}

						if (additionalKeywords != null)
						{
							foreach (string keyword in additionalKeywords)
							{
								HighlightWord(textBox, line, keyword, lineCommentToken, isCStyle, previousLineEnd);
							}
						}

						// String literals
						int quoteStart = -1;

						// Quotes are paired left to right within the line, and only a quote after
						// the first column starts a literal; in C-style text a quote with an
						// apostrophe on both sides is a char literal and is skipped.
						while (quoteStart < line.Length - 1 && (quoteStart = OrdinalStringExtensions.IndexOfOrdinal(line, "\"", quoteStart + 1)) > 0)
						{
							if (!isCStyle || quoteStart + 1 >= line.Length || line[quoteStart - 1] != '\'' || line[quoteStart + 1] != '\'')
							{
								int quoteEnd = OrdinalStringExtensions.IndexOfOrdinal(line, "\"", quoteStart + 1);

								if (quoteEnd > -1)
								{
									textBox.Select(quoteStart + previousLineEnd + 1, 1 + quoteEnd - quoteStart);
									textBox.SelectionColor = Color.DarkRed;

									quoteStart = quoteEnd;
								}
							}
						}

						// Trailing comment
						int commentStart = StringFunctions.IndexOfOutsideLiterals(line, lineCommentToken, 0, true, true);

						if (commentStart > -1)
						{
							textBox.Select(commentStart + previousLineEnd + 1, line.Length - commentStart);
							textBox.SelectionColor = Color.Green;
						}
					}
				}

				previousLineEnd = lineEnd;
			}
			while (previousLineEnd <= 100000 && previousLineEnd > -1);

			// Clears the selection so the caret sits at the start and no text stays highlighted.
			textBox.Select(0, 0);
		}
		finally
		{
			LockWindowUpdate(0);
		}
	}

	/// <summary>
	/// Colours, from left to right, each occurrence that IndexOfUnqualified finds, except one that
	/// follows :: or -&gt;; in text that is not C-style, a word directly after [ is also skipped.
	/// lineOffset is the previous newline offset, hence the +1 when selecting.
	/// </summary>
	private static void HighlightWord(RichTextBox textBox, string line, string word, string lineCommentToken, bool isCStyle, int lineOffset)
	{
		int wordIndex = -1;

		while ((wordIndex = StringFunctions.IndexOfUnqualified(line, word, wordIndex + 1, false, isCStyle)) > -1)
		{
			if (wordIndex - 2 < 0 || line.Substring(wordIndex - 2, 2) != "::" && line.Substring(wordIndex - 2, 2) != "->")
			{
				if (isCStyle || wordIndex <= 0 || line[wordIndex - 1] != '[')
				{
					textBox.Select(wordIndex + lineOffset + 1, word.Length);
					textBox.SelectionColor = Color.Blue;
				}
			}
		}
	}

	[DebuggerHidden]
	private static bool IsPrime(int number)
	{
		double root = Math.Sqrt(number);

		for (int divisor = 2; divisor <= root; divisor++)
		{
			double quotient = (double)number / divisor;

			if (Math.Floor(quotient) == quotient)
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Finds runs of // lines wrapped in the opening and closing tag, passes the text between the
	/// tags to convert, and writes the result back as // lines inside the same tags; all other
	/// lines are copied unchanged. An empty tag name returns the text as it is.
	/// </summary>
	internal static string ConvertTaggedCommentBlocks(string text, string tagName, SourceConverter convert)
	{
		if (tagName.Length == 0)
		{
			return text;
		}

		StringBuilder result = new StringBuilder();

		string openingTag = "<" + tagName + ">";
		string closingTag = "</" + tagName + ">";

		// The lines array is changed in place as blocks are consumed, and the outer loop relies on
		// those changes.
		string[] lines = StringFunctions.SplitLines(text);

		for (int lineCount = lines.Length, lineIndex = 0; lineIndex < lineCount; lineIndex++)
		{
			string line = lines[lineIndex].TrimEnd(new char[] { '\r' });

			// Lines consumed by an earlier block were overwritten with the marker and are skipped
			// here.
			if (line == IgnoreLineMarker)
			{
				continue;
			}

			// Handle tag in comment
			if (line.Trim().Length > 0 && OrdinalStringExtensions.StartsWithOrdinal(line.TrimStart(new char[0]), "//"))
			{
				int openingTagIndex = StringFunctions.IndexOfOutsideLiterals(line, openingTag, 0, false, true);

				// A block is taken only when HasClosingTag finds the closing tag on the opening
				// line or on comment lines directly after it.
				if (openingTagIndex > -1 && HasClosingTag(lines, lineIndex, lineCount, closingTag))
				{
					bool contentOnFirstLine = false;
					bool closingTagOnContentLine = false;

					string content = "";

					// Gathers comment lines from the opening tag up to and including the closing
					// tag, each on its own line; each consumed line is overwritten with the marker
					// so the outer loop skips it. HasClosingTag finds the closing tag only among
					// the comment lines right after the opening one, so no code line is consumed.
					for (int innerIndex = lineIndex; innerIndex < lineCount; innerIndex++)
					{
						if (innerIndex == lineIndex || (lines[innerIndex].Trim().Length > 0 && OrdinalStringExtensions.StartsWithOrdinal(lines[innerIndex].TrimStart(new char[0]), "//")))
						{
							int commentIndex = OrdinalStringExtensions.IndexOfOrdinal(lines[innerIndex], "//");
							int closingTagIndex = StringFunctions.IndexOfOutsideLiterals(lines[innerIndex], closingTag, 0, false, true);

							if (closingTagIndex > -1)
							{
								if (innerIndex == lineIndex)
								{
									closingTagOnContentLine = true;

									// For a block on one line, the text between the tags is taken:
									// '// <c>x = 1;</c>' gives 'x = 1;'.
									content = lines[innerIndex].Substring(0, closingTagIndex).Substring(openingTagIndex + openingTag.Length);
									if (content.Trim().Length > 0)
									{
										contentOnFirstLine = true;
									}
								}
								else
								{
									// On later lines, the text from after // up to the closing tag
									// is taken; if it is not blank, the closing tag is later
									// written on the same line rather than on a line of its own.
									string lastContent = lines[innerIndex].Substring(0, closingTagIndex).Substring(commentIndex + "//".Length);

									if (lastContent.Trim().Length > 0)
									{
										closingTagOnContentLine = true;

										content += "\n" + lastContent;
									}
									else
									{
										content += "\n" + lastContent;
									}
								}

								// Marked here because the break below skips the marking at the end
								// of the loop body.
								lines[innerIndex] = IgnoreLineMarker;

								break;
							}
							else
							{
								if (innerIndex == lineIndex)
								{
									content = lines[innerIndex].Substring(openingTagIndex + openingTag.Length);
									if (content.Trim().Length > 0)
									{
										contentOnFirstLine = true;
									}
								}
								else
								{
									content += "\n" + lines[innerIndex].Substring(commentIndex + "//".Length);
								}
							}
						}

						// Every visited line is marked, including blank lines inside the block, so
						// those blank lines are dropped from the output.
						lines[innerIndex] = IgnoreLineMarker;
					}

					// Shared conversion state is reset through ConversionSupport.ResetAll before
					// each block is converted, so each block starts from a fresh state.
					ConversionSupport.ResetAll();

					string converted = convert(content);

					// A block whose conversion is empty is dropped entirely, tags included.
					if (converted.Length == 0)
					{
						continue;
					}

					// Newlines are written before each piece rather than after it, so the output
					// has no trailing newline.
					if (result.Length != 0)
					{
						result.Append(StringFunctions.NewLine);
					}

					result.Append("//" + openingTag);

					string[] convertedLines = StringFunctions.SplitLines(converted);

					for (int convertedIndex = 0; convertedIndex < convertedLines.Length; convertedIndex++)
					{
						// The first converted line stays on the //<tag> line only when the
						// original content began there; otherwise every converted line gets its
						// own // line.
						if (convertedIndex > 0 || !contentOnFirstLine)
						{
							result.Append(StringFunctions.NewLine + "//");
						}

						result.Append(convertedLines[convertedIndex].TrimEnd(new char[] { '\r' }));
					}

					if (closingTagOnContentLine)
					{
						result.Append(closingTag);
					}
					else
					{
						result.Append(StringFunctions.NewLine + "//" + closingTag);
					}

					continue;
				}
			}

			if (lineIndex == 0)
			{
				result.Append(line);
			}
			else
			{
				result.Append(StringFunctions.NewLine + line);
			}
		}

		return result.ToString();
	}

	/// <summary>
	/// Searches the start line and the // lines after it for the closing tag; blank lines are
	/// passed over, and the first non-blank code line or the end of the array gives false.
	/// </summary>
	internal static bool HasClosingTag(string[] lines, int startIndex, int lineCount, string closingTag)
	{
		for (int index = startIndex; index < lineCount; index++)
		{
			if (index == startIndex || (lines[index].Trim().Length > 0 && OrdinalStringExtensions.StartsWithOrdinal(lines[index].TrimStart(new char[0]), "//")))
			{
				if (StringFunctions.IndexOfOutsideLiterals(lines[index], closingTag, 0, false, true) > -1)
				{
					return true;
				}
			}
			else if (lines[index].Trim().Length > 0)
			{
				return false;
			}
		}

		return false;
	}

	/// <summary>
	/// Returns whether a string is already defined as a constant or enumeration field,
	/// or whether it is a literal or a well-known value that needs no name within the target language.
	/// </summary>
	internal static bool IsDefinedOrNeedsNoName(string value, IsDefinedConstantOrEnumValue isDefinedConstantOrEnumValue)
	{
		// The literal tests run in order and the first match returns true; the callback is asked
		// only when none of them match, and a null callback counts as not defined.
		value = value.Trim();

		if (StringFunctions.IsReservedLiteral(value))
		{
			return true;
		}
		else if (value == CSharpKeywords.NullLiteral)
		{
			return true;
		}
		else if (!StringFunctions.ContainsCharNotIn(value, ".0123456789 +-*/()"))
		{
			return true;
		}
		else if (StringFunctions.IsStringLiteral(value))
		{
			return true;
		}
		else if (StringFunctions.IsCharLiteral(value))
		{
			return true;
		}
		else if (CSharpSource.TargetCodeType == CodeLanguage.CSharpCode ||
            CSharpSource.SourceCodeType == CodeLanguage.CSharpCode)
		{
			if (StringFunctions.IsQuotedCharLiteral(value))
			{
				return true;
			}
		}

		if (Dorbevo.NumericConverter.IsNumeric(value))
		{
			return true;
		}
		else if (Dorbevo.NumericConverter.IsHexLiteral(value))
		{
			return true;
		}
		else if (Dorbevo.NumericConverter.IsOctalLiteral(value))
		{
			return true;
		}
		else if (CSharpSource.SourceCodeType != CodeLanguage.JavaCode && value.IndexOf('.') > -1)
		{
			if (OrdinalStringExtensions.EndsWithOrdinal(value, "Missing.Value") ||
                OrdinalStringExtensions.EndsWithOrdinal(value, "Type.Missing") ||
                OrdinalStringExtensions.EndsWithOrdinal(value, "IntPtr.Zero"))
			{
				return true;
			}
		}

		if (isDefinedConstantOrEnumValue != null && isDefinedConstantOrEnumValue(value))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// A width of 0 hides the column instead of sizing it; programmatic sort mode means clicking
	/// the header does not sort the grid by itself.
	/// </summary>
	internal static void AddTextBoxColumn(DataGridView grid, string headerText, int width, int maxInputLength, bool wrap)
	{
		// Create text column

		DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
		column.HeaderText = headerText;


		// Set column width or hidden, when no width is specified

		if (width == 0)
		{
			column.Visible = false;
		}
		else
		{
			column.Width = width;
		}


		// Set maxcharacters and column sort mode

		column.MaxInputLength = maxInputLength;
		column.SortMode = DataGridViewColumnSortMode.Programmatic;


		// Set wrapmode

		if (wrap)
		{
			column.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
		}

		grid.Columns.Add(column);
	}

	// Used by conversion pages

	internal static void AddTextBoxColumn(DataGridView grid, string headerText, int width, int maxInputLength, bool wrap, bool readOnly)
	{
		// Create text column

		DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
		// Builds the column like the five-argument overload and also sets ReadOnly.
		column.HeaderText = headerText;


		// Set column width or hidden, when no width is specified

		if (width == 0)
		{
			column.Visible = false;
		}
		else
		{
			column.Width = width;
		}


		// Set maxcharacters and column sort mode

		column.MaxInputLength = maxInputLength;
		column.SortMode = DataGridViewColumnSortMode.Programmatic;


		// Set readonly

		column.ReadOnly = readOnly;


		// Set wrapmode

		if (wrap)
		{
			column.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
		}

		grid.Columns.Add(column);
	}

	// Used by form and conversion page

	internal static void AddLeftAlignedTextBoxColumn(DataGridView grid, string headerText, int width, int maxInputLength, bool wrap, bool readOnly)
	{
		// Takes the column just added as the grid's last column and left-aligns only its header
		// cell.
		AddTextBoxColumn(grid, headerText, width, maxInputLength, wrap, readOnly);

		System.Windows.Forms.DataGridViewTextBoxColumn column = (DataGridViewTextBoxColumn)grid.Columns[grid.Columns.Count - 1];
		column.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
	}

	/// <summary>
	/// Follows the same width rule as the text columns: 0 hides the column.
	/// </summary>
	internal static void AddCheckBoxColumn(DataGridView grid, string headerText, int width)
	{
		// Create column

		DataGridViewCheckBoxColumn column = new DataGridViewCheckBoxColumn();
		column.HeaderText = headerText;


		// Set column width or hidden when no width is specified

		if (width == 0)
		{
			column.Visible = false;
		}
		else
		{
			column.Width = width;
		}


		// Set column sort mode

		column.SortMode = DataGridViewColumnSortMode.Programmatic;


		grid.Columns.Add(column);
	}

	/// <summary>
	/// Adds the items in array order; a null array throws when its Length is read.
	/// </summary>
	internal static void AddComboBoxColumn(DataGridView grid, string headerText, int width, string[] items)
	{
		// Create column

		DataGridViewComboBoxColumn column = new DataGridViewComboBoxColumn();
		column.HeaderText = headerText;


		// Set column width or hidden when no width is specified

		if (width == 0)
		{
			column.Visible = false;
		}
		else
		{
			column.Width = width;
		}


		// Fill combobox items from string array

		for (int index = 0; index < items.Length; index++)
		{
			column.Items.Add(items[index]);
		}


		// Set column sort mode

		column.SortMode = DataGridViewColumnSortMode.Programmatic;


		grid.Columns.Add(column);
	}

	// Used on conversion page

	internal static void AddButtonColumn(DataGridView grid, string headerText, string buttonText, int width)
	{
		// Create button column

		DataGridViewButtonColumn column = new DataGridViewButtonColumn();

		column.HeaderText = headerText;
		column.Text = buttonText;

		// With this set, every cell shows buttonText instead of its own value.
		column.UseColumnTextForButtonValue = true;


		// Set width, hidden when no width is specified

		if (width == 0)
		{
			column.Visible = false;
		}
		else
		{
			column.Width = width;
		}


		grid.Columns.Add(column);
	}

	/// <summary>
	/// Both curly double quotes outside literals are first turned into a placeholder word, and
	/// every occurrence of that word in the text then becomes a straight quote.
	/// </summary>
	internal static void ReplaceCurlyQuotes(ref string text)
	{
		StringFunctions.ReplaceOutsideLiterals(ref text, "\u201D", "WeirdChar", true, true, true);
		StringFunctions.ReplaceOutsideLiterals(ref text, "\u201C", "WeirdChar", true, true, true);

		text = text.Replace("WeirdChar", "\"");
	}

	/// <summary>
	/// Returns true for a true flag with 1 or a false flag with 0; any other value, such as 2,
	/// never matches.
	/// </summary>
	internal static bool MatchesFlag(bool flag, int value)
	{
		if (flag)
		{
			if (value == 1)
			{
				return true;
			}
		}
		else
		{
			if (value == 0)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Covers 1 to 15; any other number gives an empty string.
	/// </summary>
	internal static string GetOrdinalWord(int i)
	{
		switch (i)
		{
			case 1:
				return "First";
			case 2:
				return "Second";
			case 3:
				return "Third";
			case 4:
				return "Fourth";
			case 5:
				return "Fifth";
			case 6:
				return "Sixth";
			case 7:
				return "Seventh";
			case 8:
				return "Eighth";
			case 9:
				return "Ninth";
			case 10:
				return "Tenth";
			case 11:
				return "Eleventh";
			case 12:
				return "Twelfth";
			case 13:
				return "Thirteenth";
			case 14:
				return "Fourteenth";
			case 15:
				return "Fifthteenth";
		}

		return "";
	}

	/// <summary>
	/// Decides whether the bracketed text at leftBracketIndex is a cast from its contents, the
	/// character before it and the operand after it; on success castEndIndex is the closing
	/// bracket. line can be changed (hex spacing, a leading 0) even when false is returned.
	/// </summary>
	internal static bool TryParseCast(ref string line, int leftBracketIndex, out int castEndIndex, out string castType, out string castedExpression)
	{
		// Initialization

		castEndIndex = -1;

		castType = "";
		castedExpression = "";


		// Without a left bracket there is no cast

		if (leftBracketIndex == -1)
		{
			return false;
		}


		// search the right bracket

		int rightBracketIndex = StringFunctions.FindClosingBracket(line, leftBracketIndex, BracketType.Round);

		if (rightBracketIndex == -1)
		{
			return false;
		}

		// A closing bracket that is the last character of the line leaves no operand to cast.
		if (rightBracketIndex + 2 > line.Length)
		{
			return false;
		}

		castType = StringFunctions.GetBracketContents(line, leftBracketIndex, rightBracketIndex).Trim();

		if (castType.Length == 0)
		{
			return false;
		}

		bool followsOperator = false;

		char previousChar = '\0';

		// Check character before left bracket. When at zero then no further checks are necessary here
		if (leftBracketIndex != 0)
		{
			previousChar = StringFunctions.PreviousNonWhitespaceChar(line, leftBracketIndex - 1);

			// After (, a comma, = or ? the bracket is a cast and the later checks on the operand
			// are skipped; after ] or a digit it never is; after a letter it is a cast only if
			// that word is a C++ reserved word.
			switch (previousChar)
			{
				case '(':
				case ',':
				case '=':
				case '?':
					followsOperator = true;
					break;

				case ']':
					return false;

				// A > that closes a generic argument list marks a generic call, not a cast.
				case '>':
					int angleBracketIndex = OrdinalStringExtensions.LastIndexOfChar(line, '>', leftBracketIndex - 1);

					if (StringFunctions.FindGenericOpen(line, angleBracketIndex) > -1)
					{
						return false;
					}

					break;

				// After ), only C# or Java source can give a cast, and only when the earlier
				// bracket pair follows Function or Sub.
				case ')':
					if (CSharpSource.SourceCodeType == CodeLanguage.CSharpCode || CSharpSource.SourceCodeType == CodeLanguage.JavaCode)
					{
						int previousRightBracketIndex = OrdinalStringExtensions.LastIndexOfChar(line, ')', leftBracketIndex);
						int previousLeftBracketIndex = StringFunctions.FindOpeningBracket(line, previousRightBracketIndex, BracketType.Round);

						if (previousLeftBracketIndex > -1)
						{
							string wordBeforeBrackets = StringFunctions.LastQualifiedIdentifier(line.Substring(0, previousLeftBracketIndex));

							if (!(wordBeforeBrackets == "Function" || wordBeforeBrackets == "Sub"))
							{
								return false;
							}
						}
						else
						{
							return false;
						}
					}
					else
					{
						return false;
					}

					break;

				default:

					if (StringFunctions.IsLetter(previousChar))
					{
						string previousWord = StringFunctions.LastQualifiedIdentifier(line.Substring(0, leftBracketIndex));

						if (!CppReservedWords.IsReserved(previousWord))
						{
							return false;
						}
					}
					else if (char.IsDigit(previousChar))
					{
						return false;
					}

					break;
			}
		}


		// CHECK BRACKET DATA PART<>

		// Remove trailing * and &
		string baseType = StringFunctions.FirstQualifiedIdentifier(castType);

		string compactType = castType.Replace(" ", "");


		// Normal replacement:

		bool isCast = false;

		// Accepted forms are a plain qualified name such as int; a name with trailing * or & (not
		// for Java), cut down to the name; an array whose brackets run to the end, such as int[];
		// or a generic name.
		if (castType == baseType)
		{
			isCast = true;
		}
		else if (CSharpSource.SourceCodeType != CodeLanguage.JavaCode && compactType.TrimEnd(new char[] { '*', '&', ' ' }) == baseType)
		{
			isCast = true;

			castType = baseType;
		}
		else if (OrdinalStringExtensions.StartsWithOrdinal(compactType, baseType + "["))
		{
			int squareLeftIndex = OrdinalStringExtensions.IndexOfChar(castType, '[');
			int squareRightIndex = StringFunctions.FindEndOfBracketChain(castType, squareLeftIndex, BracketType.Square);

			if (squareRightIndex > -1 && squareRightIndex == castType.Length - 1)
			{
				isCast = true;
			}
		}
		else if (OrdinalStringExtensions.StartsWithOrdinal(compactType, baseType + "<"))
		{
			isCast = true;
		}

		if (!isCast)
		{
			return false;
		}


		// Join a hex literal to the closing bracket
		StringFunctions.ReplaceOutsideLiterals(ref line, ") &H", ")&H", true, true, false);


		// Look after leading dot

		if (StringFunctions.NextNonWhitespaceChar(line, rightBracketIndex + 1) == '.')
		{
			// A number written with a leading dot, as in (float).5, becomes (float)0.5, so the
			// operand reads as a number.
			int dotIndex = OrdinalStringExtensions.IndexOfChar(line, '.', rightBracketIndex);

			if (char.IsDigit(line[dotIndex + 1]))
			{
				line = line.Insert(dotIndex, "0");
			}
		}

		castedExpression = CodeLineHelper.GetRightOperand(line, rightBracketIndex);

		// An empty operand, or one that starts with a space and a minus as in (a) - b, is read as
		// a subtraction rather than a cast.
		if (castedExpression.Length == 0 || OrdinalStringExtensions.StartsWithOrdinal(castedExpression, " -"))
		{
			return false;
		}


		// Look after high quality, otherwise return false

		if (!followsOperator)
		{
			string firstWord = StringFunctions.FirstQualifiedIdentifier(castedExpression);

			if (firstWord == "Where")
			{
				return false;
			}
			else if (CppReservedWords.IsReserved(firstWord) && firstWord != "new" && firstWord != "null" && firstWord != "base" && firstWord != "this")
			{
				return false;
			}
		}

		castEndIndex = rightBracketIndex;
		return true;
	}

	internal static string GetConversionReplacement(string methodName)
	{
		string replaceString;

		// Every System. is removed first, so System.Convert.ToInt32 and Convert.ToInt32 hit the
		// same case; unknown names return an empty string.
		methodName = methodName.Replace("System.", "");

		switch (methodName)
		{
			case "Convert.ToInt32":
			case "Int32.Parse":
			case "int.Parse":
				replaceString = DataTypeExtension.GetTypeName(BasicType.Int);

				break;
			case "Convert.ToUInt32":
			case "UInt32.Parse":
			case "uint.Parse":
				replaceString = DataTypeExtension.GetTypeName(BasicType.UnsignedInt);

				break;
			case "Convert.ToInt64":
			case "Int64.Parse":
			case "long.Parse":
				replaceString = DataTypeExtension.GetTypeName(BasicType.Long);

				break;
			case "Convert.ToUInt64":
			case "UInt64.Parse":
			case "ulong.Parse":
				replaceString = DataTypeExtension.GetTypeName(BasicType.UnsignedLong);

				break;
			case "Convert.ToInt16":
			case "Int16.Parse":
			case "short.Parse":
				replaceString = DataTypeExtension.GetTypeName(BasicType.Short);

				break;
			case "Convert.ToUInt16":
			case "UInt16.Parse":
			case "ushort.Parse":
				replaceString = DataTypeExtension.GetTypeName(BasicType.UnsignedShort);

				break;
			case "Convert.ToBoolean":
			case "Boolean.Parse":
			case "bool.Parse":
				replaceString = DataTypeExtension.GetTypeName(BasicType.Boolean);

				break;
			case "Convert.ToString":
				replaceString = DataTypeExtension.GetTypeName(BasicType.String);

				break;
			case "Convert.ToDouble":
			case "Double.Parse":
			case "double.Parse":
				replaceString = DataTypeExtension.GetTypeName(BasicType.Double);

				break;
			case "Convert.ToSingle":
			case "Single.Parse":
			case "float.Parse":
				replaceString = DataTypeExtension.GetTypeName(BasicType.Float);

				break;
			case "Convert.ToChar":
			case "Char.Parse":
			case "char.Parse":
				replaceString = DataTypeExtension.GetTypeName(BasicType.Char);

				break;
			case "Convert.ToDateTime":
			case "DateTime.Parse":
				replaceString = DataTypeExtension.GetTypeName(BasicType.Date);

				break;
			case "Convert.ToByte":
			case "Byte.Parse":
			case "byte.Parse":
				replaceString = DataTypeExtension.GetTypeName(BasicType.Byte);

				break;
			case "Convert.ToSByte":
			case "SByte.Parse":
			case "sbyte.Parse":
				replaceString = DataTypeExtension.GetTypeName(BasicType.SByte);

				break;
			case "Convert.ToDecimal":
			case "Decimal.Parse":
			case "decimal.Parse":
				replaceString = DataTypeExtension.GetTypeName(BasicType.Decimal);

				break;
			default:
				replaceString = "";

				break;
		}

		return replaceString;
	}


	/// <summary>
	/// For each unqualified occurrence of the CSharpKeywords.NewOperator keyword followed by a type
	/// name, optional generic arguments and a bracketed argument list,
	/// ParenthesizeBeforeMemberAccess runs; when it returns true, the creation is rewritten by
	/// VariableTypeInfo.ConvertAccess using the framework name of the type.
	/// </summary>
	internal static void ConvertInvokeCalls(ref string line)
	{
		int invokeIndex = -1;

		while ((invokeIndex = StringFunctions.IndexOfUnqualified(line, CSharpKeywords.NewOperator, invokeIndex + 1, false, true)) > -1)
		{
			int afterInvokeIndex = invokeIndex + CSharpKeywords.NewOperator.Length;

			// A keyword at the very end of the line has nothing after it to convert.
			if (afterInvokeIndex == line.Length)
			{
				continue;
			}

			char nextChar = StringFunctions.NextNonWhitespaceChar(line, afterInvokeIndex);

			switch (nextChar)
			{
				// A following ( or = is not a type name, so the occurrence is skipped.
				case '(':
				case '=':
					continue;
			}

			// The type name is read starting one character past the keyword.
			string typeName = StringFunctions.FirstQualifiedIdentifier(line.Substring(afterInvokeIndex + 1));

			if (typeName.Length == 0)
			{
				continue;
			}

			// The first ( after the keyword is used as the argument list only when no generic
			// arguments come in between.
			int firstLeftBracketIndex = OrdinalStringExtensions.IndexOfChar(line, '(', invokeIndex);

			if (firstLeftBracketIndex == -1)
			{
				continue;
			}

			int typeNameIndex = OrdinalStringExtensions.IndexOfOrdinal(line, typeName, afterInvokeIndex + 1);
			char afterTypeName = StringFunctions.NextNonWhitespaceChar(line, typeNameIndex + typeName.Length);
			string genericArguments;

			int argumentsLeftBracketIndex;

			// For new List<int>(), the generic text '<int>' is kept and the argument bracket is
			// searched for after its closing >.
			if (afterTypeName == '<')
			{
				int genericStartIndex = OrdinalStringExtensions.IndexOfChar(line, '<', typeNameIndex + typeName.Length);
				int genericEndIndex = StringFunctions.FindGenericClose(line, genericStartIndex);

				if (StringFunctions.NextNonWhitespaceChar(line, genericEndIndex + 1) != '(')
				{
					continue;
				}

				argumentsLeftBracketIndex = OrdinalStringExtensions.IndexOfChar(line, '(', genericEndIndex + 1);
				genericArguments = line.Substring(genericStartIndex, 1 + genericEndIndex - genericStartIndex);
			}
			else
			{
				if (afterTypeName != '(')
				{
					continue;
				}

				argumentsLeftBracketIndex = firstLeftBracketIndex;
				genericArguments = "";
			}

			int expressionStartIndex;

			int argumentsRightBracketIndex;

			// The helper can change line and the indices passed by reference; the later steps use
			// the values it returns.
			if (CodeLineHelper.ParenthesizeBeforeMemberAccess(ref line, ref invokeIndex, ref argumentsLeftBracketIndex, out expressionStartIndex, out argumentsRightBracketIndex))
			{
				string convertedTypeName = CSharpSource.GetFrameworkTypeName(typeName);

				VariableTypeInfo creation = new VariableTypeInfo(convertedTypeName, genericArguments, "", false, typeName, false, false, false, -1, -1, false);

				int afterArgumentsIndex = argumentsRightBracketIndex + 1;

				int unusedIndex = -1;

				creation.ConvertAccess(ref line, "", ref expressionStartIndex, ref afterArgumentsIndex, "", null, ref unusedIndex, null);
			}
		}
	}

	/// <summary>
	/// Calls to this method are dropped from builds that do not define DEBUG.
	/// </summary>
	[Conditional("DEBUG")]
	public static void DebugTrace()
	{
	}

	[Conditional("DEBUG")]
	public static void DebugDump(bool verbose)
	{
	}

	/// <summary>
	/// Takes a signature from one source: the declaration at declarationIndex; else the method
	/// name, split directly; else the registry entry at typeIndex. A non-empty signature is split
	/// into name, parameters and suffix; when no source gives one, false is returned and the ref
	/// values keep their values.
	/// </summary>
	internal static bool TryGetSignatureParts(bool useAlternateLookup, string declaration, string methodName, int declarationIndex, string typeDeclaration, int typeIndex, ref string namePart, ref string parametersPart, ref string suffixPart)
	{
		string signature;

		if (declarationIndex > -1)
		{
			if (declaration.Length > 0)
			{
				signature = CodeLineHelper.GetTypeParameterAt(declaration, declarationIndex);
			}
			else if (methodName.Length > 0)
			{
				string foundName, foundParameters, foundSuffix;

				if (DataTypeExtension.GetNameAndArrayPart(methodName, true, out foundName, out foundParameters, out foundSuffix))
				{
					namePart = foundName;
					parametersPart = foundParameters;
					suffixPart = foundSuffix;
					return true;
				}

				signature = "";
			}
			else
			{
				signature = "";
			}
		}
		else if (typeIndex > -1 && typeDeclaration.Length > 0)
		{
			if (useAlternateLookup)
			{
				signature = SourceDeclarationRegistry.GetConvertedMemberTypeArgument(typeDeclaration, typeIndex);
			}
			else
			{
				signature = SourceDeclarationRegistry.GetMemberTypeArgument(typeDeclaration, typeIndex);
			}
		}
		else
		{
			signature = "";
		}

		if (signature.Length > 0)
		{
			string signatureSuffix;

			// Signatures that contain ( are split by parentheses, others by angle brackets.
			if (signature.IndexOf('(') > -1)
			{
				CodeLineHelper.SplitOfTypeParameters(signature, out namePart, out parametersPart, out signatureSuffix);
			}
			else
			{
				CodeLineHelper.SplitAngleTypeParameters(signature, out namePart, out parametersPart, out signatureSuffix);
			}

			// When typeIndex is set, the new suffix goes in front of the existing one; otherwise
			// it replaces it.
			if (typeIndex > -1)
			{
				suffixPart = signatureSuffix + suffixPart;
			}
			else
			{
				suffixPart = signatureSuffix;
			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// Compares Type.Name exactly; returns -1 for a null or empty array or when nothing matches.
	/// </summary>
	internal static int IndexOfTypeParameter(Type[] types, string name)
	{
		if (types != null && types.Length > 0)
		{
			for (int index = 0; index < types.Length; index++)
			{
				if (types[index].Name == name)
				{
					return index;
				}
			}
		}

		return -1;
	}

	/// <summary>
	/// Accepts only text wrapped in angle brackets; each top-level part is compared after trimming
	/// trailing ^, * and spaces, so '&lt;K, V*&gt;' with V gives 1.
	/// </summary>
	internal static int IndexOfTypeParameter(string typeParameters, string name)
	{
		if (typeParameters.Length > 0)
		{
			string innerText;

			if (typeParameters[0] == '<' && typeParameters[typeParameters.Length - 1] == '>')
			{
				innerText = typeParameters.Substring(1, typeParameters.Length - 2).Trim();
			}
			else
			{
				return -1;
			}

			string[] parameters = StringFunctions.SplitOutsideNesting(innerText, ',');

			for (int index = 0; index < parameters.Length; index++)
			{
				if (name == parameters[index].Trim().TrimEnd(new char[] { '^', '*', ' ' }))
				{
					return index;
				}
			}
		}

		return -1;
	}

	/// <summary>
	/// Returns the index just past 'The latest build is ' found after the product's version line,
	/// or -1: if the phrase starts at 100, the result is 120.
	/// </summary>
	internal static int GetLatestBuildIndex(string page, string productName)
	{
		string versionMarker = "The current version of <b>" + productName + "</b>";
		int versionIndex = OrdinalStringExtensions.IndexOfOrdinal(page, versionMarker);
		int buildIndex = OrdinalStringExtensions.IndexOfOrdinal(page, "The latest build is ", versionIndex);

		if (buildIndex > -1)
		{
			return buildIndex + "The latest build is ".Length;
		}

		return -1;
	}
}
