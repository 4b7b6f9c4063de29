/*
 * Keeps one shared search state (target box, owner form, term, match-case and whole-word flags)
 * and runs find-next over a RichTextBox. ShowFindDialog points the search at a box and opens a
 * modal find dialog that calls back into Find. Find stores the term and flags and then searches.
 * FindNext repeats the last search with the stored settings. SetTarget or ShowFindDialog must run
 * before FindNext, because the search reads the stored box.
 */
using System;
using System.Windows.Forms;
using CodeDisplayMode = CSharpToVBConverter.Entity.Enums.CodeDisplayMode;

internal static class CodeSearch {
    internal static string SearchTerm { get { return searchTerm; } set { searchTerm = value; } }
 private static bool matchCase;
 private static bool wholeWord;
 private static RichTextBox textBox;
 private static Form ownerForm;
 private static string searchTerm = "";
 internal static void SetTarget(RichTextBox target, Form owner)
 {
  textBox = target;
  ownerForm = owner;
 }
 internal static void ShowFindDialog(RichTextBox target, CodeDisplayMode codeKind, Form owner)
 {
  SetTarget(target, owner);
  // Whitespace-only text counts as empty, so no dialog opens and focus goes back to the box.
  if (textBox.Text.Trim().Length == 0)
  {
   if (codeKind == CodeDisplayMode.OriginalCode)
    AppUI.DisplayMessageBox(owner, "There is no original code to search.");
   else
    AppUI.DisplayMessageBox(owner, "There is no converted code to search.");
   textBox.Focus();
   return;
  }
  string title;
  if (codeKind == CodeDisplayMode.OriginalCode)
   title = "Find in Original Code";
  else
   title = "Find in Converted Code";
  frmFind dialog = new frmFind(title, searchTerm, matchCase, wholeWord, new System.Action<string, bool, bool>(Find));
  dialog.ShowDialog(ownerForm);
  dialog.Dispose();
 }
 internal static void FindNext()
 {
  FindNextOccurrence();
 }
 internal static void Find(string term, bool caseSensitive, bool wholeWordOnly)
 {
  searchTerm = term;
  matchCase = caseSensitive;
  wholeWord = wholeWordOnly;
  FindNextOccurrence();
 }
 private static void FindNextOccurrence()
 {
  RichTextBoxFinds options;
  if (matchCase && wholeWord)
   options = RichTextBoxFinds.WholeWord | RichTextBoxFinds.MatchCase;
  else if (matchCase)
   options = RichTextBoxFinds.MatchCase;
  else if (wholeWord)
   options = RichTextBoxFinds.WholeWord;
  else
   options = RichTextBoxFinds.None;
  int position = -1;
  // The search starts one character past the selection start, so a match already selected there is
  // not found again. For example, with 10 characters and the caret at 9, the test 10 < 10 fails
  // and the search wraps to 0.
  if (textBox.SelectionStart + 1 < textBox.Text.Length)
   position = textBox.Find(searchTerm, textBox.SelectionStart + 1, options);
  if (position == -1)
  {
   position = textBox.Find(searchTerm, 0, options);
   if (position == -1)
    AppUI.DisplayMessageBox(ownerForm, "The term \"" + searchTerm + "\" was not found.");
  }
  // Mono's Find returns the match without selecting it; selecting it here also moves the caret
  // past it, so the next search goes on from there.
  if (position > -1)
   textBox.Select(position, searchTerm.Length);
 }
}
