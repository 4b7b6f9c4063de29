/*
 * Keeps a class list view, a replacements dictionary and a class details dictionary in step while
 * type replacements and their member replacements are edited. Both dictionaries are keyed by the
 * class name shown as each class row's text. Every class-level action works on the first selected
 * row of classList. Member rows carry their MemberReplacement in Tag, which is how delete and edit
 * find the object to change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LorriVik;

internal static class TypeReplacementsHelper {
 /// <summary>
 /// Appends one row per known type name, with its replacement type in the second column; rows
 /// already in the list are not cleared.
 /// </summary>
 internal static void FillClassList(ListView classList)
 {
  List<string> classNames = MemberReplacements.TypeNames;
  ListViewItem item;
  foreach (string className in classNames)
  {
   item = new ListViewItem();
   item.Text = className;
   item.SubItems.Add(TypeReplacementDictionary.GetType(className));
   classList.Items.Add(item);
  }
 }
 internal static void AddClass(Form owner, ListView classList, Dictionary<string, List<MemberReplacement>> replacements, Dictionary<string, string> classDetails)
 {
  bool accepted;
  string className;
  string detail;
  // The outcome comes back through the out parameters; the dialog object itself is not kept.
  new frmTypeReplacement(owner, MemberReplacements.TypeNames, out accepted, "", "", out className, out detail);
  if (accepted)
  {
   // Adding a name that already exists replaces its detail and keeps its member replacement list;
   // a new empty list is made only for a new name.
   if (classDetails.ContainsKey(className))
    classDetails.Remove(className);
   classDetails.Add(className, detail);
   ListViewItem item = new ListViewItem();
   item.Text = className;
   item.SubItems.Add(detail);
   classList.Items.Add(item);
   if (!replacements.ContainsKey(className))
    replacements.Add(className, new List<MemberReplacement>());
  }
 }
 internal static bool DeleteClass(Form owner, ListView classList, Dictionary<string, List<MemberReplacement>> replacements, Dictionary<string, string> classDetails)
 {
  if (classList.SelectedItems.Count > 0)
  {
   string className = classList.SelectedItems[0].Text;
   if (replacements.ContainsKey(className))
   {
                List<MemberReplacement> classReplacements = replacements[className];
    // Confirmation is asked only when the class has member replacements. Cancelling returns false
    // and leaves everything as it was.
    if (classReplacements.Count > 0 && !AppUI.DisplayContinueOrCancel(owner, "There are replacements specified for this class - are you sure you want to delete it?", true))
     return false;
    replacements.Remove(className);
   }
   if (classDetails.ContainsKey(className))
    classDetails.Remove(className);
   classList.Items.Remove(classList.SelectedItems[0]);
   return true;
  }
  return false;
 }
 internal static bool EditClass(Form owner, ListView classList, Dictionary<string, List<MemberReplacement>> replacements, Dictionary<string, string> classDetails)
 {
  if (classList.SelectedItems.Count > 0)
  {
   string oldClassName = classList.SelectedItems[0].Text;
   string oldDetail;
   if (classDetails.ContainsKey(oldClassName))
    oldDetail = classDetails[oldClassName];
   else
    oldDetail = "";
   bool accepted;
   string newClassName;
   string newDetail;
   new frmTypeReplacement(owner, MemberReplacements.TypeNames, out accepted, oldClassName, oldDetail, out newClassName, out newDetail);
   // The detail is stored under the new name, and the row is rebuilt at the end of the list.
   if (accepted)
   {
    if (classDetails.ContainsKey(oldClassName))
     classDetails.Remove(oldClassName);
    if (classDetails.ContainsKey(newClassName))
     classDetails.Remove(newClassName);
    classDetails.Add(newClassName, newDetail);
    classList.Items.Remove(classList.SelectedItems[0]);
    ListViewItem item = new ListViewItem();
    item.Text = newClassName;
    item.SubItems.Add(newDetail);
    classList.Items.Add(item);
    // Returns true only on a rename, which moves the old member list to the new name unless that
    // name already has one. An edit that keeps the name still updates the detail and the row but
    // returns false.
    if (oldClassName != newClassName)
    {
     if (!replacements.ContainsKey(newClassName))
     {
      if (replacements.ContainsKey(oldClassName))
      {
                            List<MemberReplacement> classReplacements = replacements[oldClassName];
       replacements.Add(newClassName, classReplacements);
       replacements.Remove(oldClassName);
      }
      else
       replacements.Add(newClassName, new List<MemberReplacement>());
     }
     return true;
    }
   }
  }
  return false;
 }
 internal static void AddReplacement(Form owner, ListView classList, ListView replacementList, Dictionary<string, List<MemberReplacement>> replacements)
 {
  if (classList.SelectedItems.Count > 0)
  {
   string className = classList.SelectedItems[0].Text;
   frmMemberReplacement dialog = new frmMemberReplacement(true);
   MemberReplacement replacement = dialog.DisplayForm(owner, replacements, className);
   if (replacement != null)
   {
    // The indexer expects the class to have a list already; AddClass and EditClass create one.
    replacements[className].Add(replacement);
    AddReplacementItem(replacement, replacementList);
   }
  }
 }
 internal static bool DeleteReplacement(ListView classList, ListView replacementList, Dictionary<string, List<MemberReplacement>> replacements)
 {
  if (classList.SelectedItems.Count > 0)
  {
   string className = classList.SelectedItems[0].Text;
   if (replacements.ContainsKey(className) && replacementList.SelectedItems.Count > 0)
   {
    MemberReplacement replacement = (MemberReplacement)replacementList.SelectedItems[0].Tag;
    if (replacement != null)
    {
     // Only the dictionary changes here; the row stays in replacementList.
     replacements[className].Remove(replacement);
     return true;
    }
   }
  }
  return false;
 }
 internal static void ShowReplacements(ListView classList, ListView replacementList, Dictionary<string, List<MemberReplacement>> replacements)
 {
  if (classList.SelectedItems.Count > 0)
  {
   string className = classList.SelectedItems[0].Text;
   if (replacements.ContainsKey(className))
   {
    // Rows are appended, and rows already in replacementList are left in place.
    foreach (MemberReplacement replacement in replacements[className])
                    AddReplacementItem(replacement, replacementList);
   }
  }
 }
 private static void AddReplacementItem(MemberReplacement replacement, ListView replacementList)
 {
  ListViewItem item = new ListViewItem();
  item.Text = replacement.SourceMemberName;
  string kind;
  // Instance is tested first, so the constructor flag only counts for non-instance members. For
  // example, instance plus method gives Instance Method, while non-instance, non-constructor and
  // non-method gives Static Field.
  if (replacement.IsInstanceMember)
  {
   if (replacement.IsMethod)
    kind = "Instance Method";
   else
    kind = "Instance Field";
  }
  else if (replacement.IsConstructor)
   kind = "Constructor";
  else if (replacement.IsMethod)
   kind = "Static Method";
  else
   kind = "Static Field";
  item.SubItems.Add(kind);
  item.SubItems.Add(replacement.ParameterCount.ToString());
  item.Tag = replacement;
  replacementList.Items.Add(item);
 }
 internal static bool EditReplacement(Form owner, ListView classList, ListView replacementList, Dictionary<string, List<MemberReplacement>> replacements)
 {
  if (classList.SelectedItems.Count > 0)
  {
   string className = classList.SelectedItems[0].Text;
   // A member row must be selected as well, since its Tag is read without a check.
   MemberReplacement replacement = (MemberReplacement)replacementList.SelectedItems[0].Tag;
   // The position is taken before the dialog because OpenForEdit may hand back a different object
   // through ref. The new object goes into the same slot to keep order. For example, when editing
   // the last of 3 items at index 2, the count is 2 after removal, so the object is appended.
   int index = replacements[className].IndexOf(replacement);

   frmMemberReplacement dialog = new frmMemberReplacement(false);
   if (dialog.OpenForEdit(owner, ref replacement, replacements, className))
   {
    replacements[className].RemoveAt(index);
    if (index == replacements[className].Count)
     replacements[className].Add(replacement);
    else
     replacements[className].Insert(index, replacement);
    // The row's Tag is pointed at the edited object so later edits and deletes find it; the row's
    // text is not refreshed here.
    replacementList.SelectedItems[0].Tag = replacement;
    return true;
   }
  }
  return false;
 }
}
