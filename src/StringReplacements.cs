/*
 * Keeps a static list of user find-and-replace rules that are applied to each line of code before
 * or after conversion, and edits that list through a grid. The static constructor loads the rules
 * from saved settings; SetUpGrid must run before FillGrid, because the row cells are addressed by
 * the column order SetUpGrid creates. SaveGrid writes the edited rows back into both the in-memory
 * list and the saved settings. Each rule is stored with its find term as the key and its other
 * fields packed into one '@'-separated value, which Load unpacks.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DpiSetting = CSharpToVBConverter.Entity.Enums.DpiSetting;

internal static class StringReplacements
{
	// Post-conversion string replacement types.

	private const string PostConversion = "Post-conversion";
	private const string PreConversion = "Pre-conversion";
	private const string SettingsPrefix = "String Replacements";
	/// <summary>
	/// Any '@' inside a replacement term is swapped for this text when saving and swapped back when
	/// loading. Without it, the '@' in the term would split into extra fields and break the field
	/// count that Load checks.
	/// </summary>
	private const string AtPlaceholder = "DorbevoTempAmpersand";

	/// <summary>
	/// Shared by both Apply methods and by the grid methods, so a SaveGrid takes effect on the next
	/// line that is converted.
	/// </summary>
	internal static List<SingleStringReplacement> Replacements = new List<SingleStringReplacement>();

	static StringReplacements()
	{
		// Runs once, the first time any member of the class is used, so the rules are in place
		// before the first Apply call.
		Load();
	}

	// Get a list of the user saved string replacements.

	internal static void Load()
	{
		// Cleared first so that calling Load again reloads the list instead of appending
		// duplicates.
		Replacements.Clear();

		foreach (KeyValuePair<string, string> entry in DorbevoSettings.StringReplacementsList) {
			string findTerm = entry.Key;
			string[] values = entry.Value.Split('@');

			// Example: a rule whose term is "a@b", saved as post-conversion, has a stored value of
			// "a", the placeholder, "b", then "@true@true@false@false@false@false@false".
			// Splitting it on '@' gives 8 values, and index 0 turns back into "a@b".
			if (values.Length >= 6) {
				string replacementTerm = values[0].Replace(AtPlaceholder, "@");

				// The 8-value order is: replacement, active, post-conversion, match case, whole
				// word, comments, string literals, regex. This matches the field order SaveGrid
				// writes.
				if (values.Length == 8) {
                    // Current format with the timing value.

                    Add(new SingleStringReplacement(findTerm, replacementTerm, Convert.ToBoolean(values[1]), Convert.ToBoolean(values[2]), Convert.ToBoolean(values[3]), Convert.ToBoolean(values[4]), Convert.ToBoolean(values[5]), Convert.ToBoolean(values[6]), Convert.ToBoolean(values[7])));
				} else if (values.Length == 7) {
                    // Older format without the timing value.

                    Add(new SingleStringReplacement(findTerm, replacementTerm, Convert.ToBoolean(values[1]), true, Convert.ToBoolean(values[2]), Convert.ToBoolean(values[3]), Convert.ToBoolean(values[4]), Convert.ToBoolean(values[5]), Convert.ToBoolean(values[6])));
				}
			}
		}
	}

	// Add a list string replacement to the collection.

	internal static void Add(SingleStringReplacement replacement)
	{
		Replacements.Add(replacement);
	}

	// Apply the pre-conversion string replacements.

	internal static bool ApplyPreConversion(ref string code)
	{
		// Set to true whenever a rule is applied, even if its text does not match. For a regex
		// rule it is set only if Regex.Replace does not throw, so the result does not show that
		// the code changed.
		bool replaced = false;

		for (int index = 0;index < Replacements.Count;index++) {
			if (!Replacements[index].AfterConversion) {
				// Only pre-conversion replacements are run here.

				SingleStringReplacement replacement = Replacements[index];

				if (replacement.FindThis.Length > 0 && replacement.ActiveItem) {
					// A line whose trimmed text starts with the comment prefix is skipped, unless
					// the rule asks to include comments.
					if (!code.TrimStart().StartsWithOrdinal(CSharpSource.CommentPrefix) || replacement.MatchWithinComments) {
						if (replacement.IsRegex) {
							// "Regex" only.

							try {
								// Without the match case flag the pattern runs with IgnoreCase.
								// The replacement text may use regex substitutions such as $1.
								code = Regex.Replace(code, replacement.FindThis, replacement.ReplaceWith, replacement.MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase);

								replaced = true;
							} catch {
								// The error is shown, and the loop moves on to the next rule; the
								// code keeps the edits of the rules applied before it.
								MessageBox.Show(_g20._g36, "The regex expression " + replacement.FindThis + " caused an exception.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
							}
						} else {
							if (replacement.MatchWithinStringLiterals) {
								// With string literals included, ReplaceWord covers the whole
								// line; otherwise ReplaceOutsideLiterals is used. Both get the
								// whole-word flag inverted and the match case flag as it is.
								StringFunctions.ReplaceWord(ref code, replacement.FindThis, replacement.ReplaceWith, true, !replacement.MatchWholeWord, replacement.MatchCase);
							} else {
								StringFunctions.ReplaceOutsideLiterals(ref code, replacement.FindThis, replacement.ReplaceWith, true, !replacement.MatchWholeWord, replacement.MatchCase);
							}

							replaced = true;
						}
					}
				}
			}
		}

		return replaced;
	}

	// Apply the post-conversion string replacements.

	internal static void ApplyPostConversion(ref string code, ref string trailingComment)
	{
		// Same filtering and matching as ApplyPreConversion, but only for post-conversion rules,
		// and no result is reported.
		for (int index = 0;index < Replacements.Count;index++) {
			if (Replacements[index].AfterConversion) {
				// Post-conversion only

				SingleStringReplacement replacement = Replacements[index];

				if (replacement.FindThis.Length > 0 && replacement.ActiveItem) {
					if (!code.TrimStart().StartsWithOrdinal(CSharpSource.CommentPrefix) || replacement.MatchWithinComments) {
						if (replacement.IsRegex) {
							// "Regex" only.

							try {
								code = Regex.Replace(code, replacement.FindThis, replacement.ReplaceWith, replacement.MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
							} catch {
								MessageBox.Show(_g20._g36, "The regex expression " + replacement.FindThis + " caused an exception.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
							}
						} else if (replacement.MatchWithinStringLiterals) {
							StringFunctions.ReplaceWord(ref code, replacement.FindThis, replacement.ReplaceWith, true, !replacement.MatchWholeWord, replacement.MatchCase);
						} else {
							StringFunctions.ReplaceOutsideLiterals(ref code, replacement.FindThis, replacement.ReplaceWith, true, !replacement.MatchWholeWord, replacement.MatchCase);
						}

						// A trailing comment kept apart from the code is edited only by rules that
						// include comments, and only if that comment is not empty.
						if (replacement.MatchWithinComments && trailingComment.Length > 0) {
							if (replacement.IsRegex) {
								// "Regex" only.

								try {
									trailingComment = Regex.Replace(trailingComment, replacement.FindThis, replacement.ReplaceWith, replacement.MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
								} catch {
									MessageBox.Show(_g20._g36, "The regex expression " + replacement.FindThis + " caused an exception.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
								}
							} else {
								StringFunctions.ReplaceOutsideLiterals(ref trailingComment, replacement.FindThis, replacement.ReplaceWith, true, !replacement.MatchWholeWord, replacement.MatchCase);
							}
						}
					}
				}
			}
		}
	}

	// Set up the grid view control columns and sizes.

	internal static void SetUpGrid(DataGridView grid)
	{
		grid.AllowUserToAddRows = false;
		grid.AllowUserToDeleteRows = false;
		grid.SelectionMode = DataGridViewSelectionMode.CellSelect;
		grid.MultiSelect = false;
		grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
		grid.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
		grid.RowHeadersVisible = false;
		grid.EditMode = DataGridViewEditMode.EditOnKeystroke;

		// The check box columns get wider fixed widths at any scale other than DPIRegular.
		DpiSetting scale = _g20._g24;

		if (scale == DpiSetting.DPIRegular) {
			CommonUtilities.AddCheckBoxColumn(grid, "Active", 40);
			CommonUtilities.AddCheckBoxColumn(grid, "Regex", 40);
		} else {
			CommonUtilities.AddCheckBoxColumn(grid, "Active", 60);
			CommonUtilities.AddCheckBoxColumn(grid, "Regex", 60);
		}

		CommonUtilities.AddTextBoxColumn(grid, "Find Term", 150, 200, true);
		CommonUtilities.AddTextBoxColumn(grid, "Replacement Term", 150, 200, true);
		// The Timing combo box shows the same two strings that FillGrid writes and SaveGrid
		// compares with PostConversion.
		CommonUtilities.AddComboBoxColumn(grid, "Timing", 110, new string[]{PostConversion, PreConversion});

		if (scale == DpiSetting.DPIRegular) {
			CommonUtilities.AddCheckBoxColumn(grid, "Match Case", 70);
			CommonUtilities.AddCheckBoxColumn(grid, "Match Whole Word", 106);
			CommonUtilities.AddCheckBoxColumn(grid, "Include Comments", 105);
			CommonUtilities.AddCheckBoxColumn(grid, "Include String Literals", 115);
		} else {
			CommonUtilities.AddCheckBoxColumn(grid, "Match Case", 90);
			CommonUtilities.AddCheckBoxColumn(grid, "Match Whole Word", 130);
			CommonUtilities.AddCheckBoxColumn(grid, "Include Comments", 130);
			CommonUtilities.AddCheckBoxColumn(grid, "Include String Literals", 140);
		}

		// Restore the saved column widths.

		for (int index = 0;index < grid.Columns.Count;index++) {
			// Each width is saved under the settings prefix plus the header text, for example
			// "String ReplacementsMatch Case". A missing value reads as "0", so the default width
			// set above is kept.
			int width = Dorbevo.NumericConverter.ParseInt(DorbevoSettings.GetUserValue(SettingsPrefix + grid.Columns[index].HeaderText, "0"));

			if (width > 0) {
				grid.Columns[index].Width = width;
			}
		}
	}

	internal static void FillGrid(DataGridView grid)
	{
        // Add a row for each replacement.

        List<SingleStringReplacement> replacements = Replacements;

		for (int index = 0;index < replacements.Count;index++) {
			// Cell indexes follow the order columns are added in SetUpGrid: 0 Active, 1 Regex, 2
			// Find Term, 3 Replacement Term, 4 Timing, then 5 to 8 for the four match options.
			grid.Rows.Add();

			grid[2, index].Value = replacements[index].FindThis;
			grid[3, index].Value = replacements[index].ReplaceWith;
			grid[4, index].Value = (replacements[index].AfterConversion ? PostConversion : PreConversion);
			grid[0, index].Value = replacements[index].ActiveItem;
			grid[1, index].Value = replacements[index].IsRegex;
			grid[5, index].Value = replacements[index].MatchCase;
			grid[6, index].Value = replacements[index].MatchWholeWord;
			grid[7, index].Value = replacements[index].MatchWithinComments;
			grid[8, index].Value = replacements[index].MatchWithinStringLiterals;
		}

		// An empty list still gets one row with default values, so the user has a row to type
		// into, because AllowUserToAddRows is false.
		if (grid.Rows.Count == 0) {
			grid.Rows.Add();

			SetNewRowDefaults(grid, 0);
		}
	}

	// Set a new user string replacement row.

	internal static void SetNewRowDefaults(DataGridView grid, int rowIndex)
	{
		grid[0, rowIndex].Value = true;
		grid[1, rowIndex].Value = false;
		grid[4, rowIndex].Value = PostConversion;
		grid[5, rowIndex].Value = false;
		grid[6, rowIndex].Value = false;
		grid[7, rowIndex].Value = false;
		grid[8, rowIndex].Value = false;
	}

	internal static void SaveColumnWidths(DataGridView grid)
	{
		// Save the column widths before the table is destroyed.

		for (int index = 0;index < grid.Columns.Count;index++) {
			int width = grid.Columns[index].Width;

			// Widths of 20 or less are not saved, so the saved value for that column is left as it
			// was.
			if (width > 20) {
				DorbevoSettings.SetUserValue(SettingsPrefix + grid.Columns[index].HeaderText, width.ToString());
			}
		}
	}

	// Test any "Regex" expressions first, since they may cause problems in the conversion.
	// Then if the regex expressions work, save the changes to the replacements table.

	internal static bool SaveGrid(DataGridView grid)
	{
		int rowIndex;

		// The first pass only validates. Returning false here leaves both the in-memory list and
		// the saved settings as they were, so a bad pattern never reaches the Apply methods.
		for (rowIndex = 0;rowIndex < grid.Rows.Count;rowIndex++) {
			object findTerm = grid[2, rowIndex].Value;

			if (findTerm != null && findTerm.ToString().Length > 0) {
				bool isRegex = ((bool) (grid[1, rowIndex].Value));

				if (isRegex) {
					// Test a string replacement if the "Regex" checkbox is marked.

					object replacementTerm = grid[3, rowIndex].Value;

					if (replacementTerm == null) {
						replacementTerm = "";
					}

					bool caseSensitive = ((bool) (grid[5, rowIndex].Value));

					try {
						string sample = "abc";

						// Running the pattern on a short sample makes Regex.Replace parse it, and
						// an invalid pattern throws here instead of during conversion.
						sample = Regex.Replace(sample, findTerm.ToString(), replacementTerm.ToString(), caseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase);
					} catch {
						MessageBox.Show("The regex expression " + findTerm.ToString() + " caused an exception when tested.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						return false;
					}
				}
			}
		}

		// Set up to save all ok changes.

		Replacements.Clear();

		for (rowIndex = 0;rowIndex < grid.Rows.Count;rowIndex++) {
			object findTerm = grid[2, rowIndex].Value;

			// Rows with an empty find term are dropped, so clearing the Find Term cell deletes
			// that rule when the grid is saved.
			if (findTerm != null && findTerm.ToString().Length > 0) {
				object replacementTerm = grid[3, rowIndex].Value;

				if (replacementTerm == null) {
					replacementTerm = "";
				}

				bool isActive = ((bool) (grid[0, rowIndex].Value));
				// Any Timing text other than the post-conversion label counts as pre-conversion.
				bool isPostConversion = grid[4, rowIndex].Value.ToString() == PostConversion;
				bool caseSensitive = ((bool) (grid[5, rowIndex].Value));
				bool isRegex = ((bool) (grid[1, rowIndex].Value));
				bool matchWholeWord = ((bool) (grid[6, rowIndex].Value));
				bool includeComments = ((bool) (grid[7, rowIndex].Value));
				bool includeStrings = ((bool) (grid[8, rowIndex].Value));

                Add(new SingleStringReplacement(findTerm.ToString(), replacementTerm.ToString(), isActive, isPostConversion, caseSensitive, matchWholeWord, includeComments, includeStrings, isRegex));
			}
		}

		// Save the filled table as a collection list.

		DorbevoSettings.StringReplacementsList.Clear();
		int index;
		string storedValue;

		for (index = 0;index < Replacements.Count;index++) {
			// Booleans are written in lower case and joined with '@' in the 8-field order that
			// Load reads. The '@' signs in the replacement term are swapped for the placeholder
			// first, so the split still gives exactly 8 values.
			storedValue = Replacements[index].ReplaceWith.Replace("@", AtPlaceholder) + "@" + Replacements[index].ActiveItem.ToString().ToLower() + "@" + Replacements[index].AfterConversion.ToString().ToLower() + "@" + Replacements[index].MatchCase.ToString().ToLower() + "@" + Replacements[index].MatchWholeWord.ToString().ToLower() + "@" + Replacements[index].MatchWithinComments.ToString().ToLower() + "@" + Replacements[index].MatchWithinStringLiterals.ToString().ToLower() + "@" + Replacements[index].IsRegex.ToString().ToLower();

			DorbevoSettings.StringReplacementsList.Add(new KeyValuePair<string, string>(Replacements[index].FindThis, storedValue));
		}

		return true;
	}

}
