using System;
using System.Linq;
using System.Windows.Forms;

// Executes searches in the original or converted code windows.

internal static class CodeSearch
{
	/// <summary>
	/// The search state is static, so the next search reuses the term and options from the last
	/// dialog.
	/// </summary>
	private static string searchTerm = "";
	private static bool matchCase;
	private static bool wholeWord;
	private static RichTextBox targetBox;
	private static Form ownerForm;

	internal static string SearchTerm {
		get { return searchTerm; }
	}

	internal static void SetSearchTarget(RichTextBox textBox, Form owner)
	{
		targetBox = textBox;
		ownerForm = owner;
	}

	internal static void ShowFindDialog(RichTextBox textBox, _g1351 codeKind, Form owner)
	{
		SetSearchTarget(textBox, owner);

		// Check to see if there is any selected code yet to search in before showing the dialog.

		if (targetBox.Text.Trim().Length == 0) {
			// Show an alert if not and then stop the search.

			if (codeKind == _g1351.Original) {
				MessageBox.Show(ownerForm, "There is no original code to search.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			} else {
				MessageBox.Show(ownerForm, "There is no converted code to search.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}

			targetBox.Focus();
			return;
		}

		string title;

		if (codeKind == _g1351.Original) {
			title = "Find in Original Code";
		} else {
			title = "Find in Converted Code";
		}

		// The dialog calls back into Search with each term it submits.
		_g922 findDialog = new _g922(title, searchTerm, matchCase, wholeWord, Search);

		findDialog.ShowDialog(ownerForm);
	}

	/// <summary>
	/// This repeats the last search with its saved term and options against the current target box.
	/// </summary>
	internal static void FindNext()
	{
		FindInTarget();
	}

	internal static void Search(string term, bool caseSensitive, bool matchWholeWord)
	{
		searchTerm = term;
		matchCase = caseSensitive;
		wholeWord = matchWholeWord;

		FindInTarget();
	}

	private static void FindInTarget()
	{
		RichTextBoxFinds options;

		if (matchCase && wholeWord) {
			options = RichTextBoxFinds.WholeWord | RichTextBoxFinds.MatchCase;
		} else if (matchCase) {
			options = RichTextBoxFinds.MatchCase;
		} else if (wholeWord) {
			options = RichTextBoxFinds.WholeWord;
		} else {
			options = RichTextBoxFinds.None;
		}

		int foundPosition = -1;

		// Start the search from the current position plus one to make sure the same point or term isn't located.

		if (targetBox.SelectionStart + 1 < targetBox.Text.Length) {
			foundPosition = targetBox.Find(searchTerm, targetBox.SelectionStart + 1, options);
		}

		if (foundPosition == -1) {
			// Search using the entire search document from the top if no match is found near the starting point.

			foundPosition = targetBox.Find(searchTerm, 0, options);

			if (foundPosition == -1) {
				MessageBox.Show(ownerForm, "The term \"" + searchTerm + "\" was not found.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}
	}
}
