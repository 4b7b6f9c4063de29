/*
 * Keeps the rule editor's list views and its working tables in step. The class list view shows
 * class keys with their class type, and the options list view shows the rules of the selected
 * class with each rule object in the item's Tag. LoadTBISET reads the keys of RepList; the other
 * methods edit the repTable and classTypeTable passed in.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

internal static class DorbevoNameManglePostfixesForm
{
	/// <summary>
	/// Adds one row per class key with the type text from ClassTypeNames; existing rows are not
	/// cleared first.
	/// </summary>
	internal static void LoadTBISET(ListView listview)
	{
        var stringTable = DorbevoNameManglePostfixes.GetReplacementsAsAny;
        foreach (string u in stringTable) {
            ListViewItem item = new ListViewItem();
            item.Text = u;

            item.SubItems.Add(ClassTypeNames.classTypeToString(u));

            listview.Items.Add(item);
        }
	}

	internal static void AddTBISET(Form f, ListView listview, Dictionary<string, List<DorbevoTempAmpersand>> repTable, Dictionary<string, string> classTypeTable)
	{
		bool cancel;
		string tempName, classType;
		// The dialog receives the current keys, and the class is added only when the dialog sets
		// its cancel flag to true.
		new AddTBIMemberToList(f, DorbevoNameManglePostfixes.GetReplacementsAsAny, out cancel, "", "", out tempName, out classType);
		if (cancel)
		{
			// Any earlier type stored for that name is replaced.
			if (classTypeTable.ContainsKey(tempName))
			{
				classTypeTable.Remove(tempName);
			}
			classTypeTable.Add(tempName, classType);
			ListViewItem item = new ListViewItem();
			item.Text = tempName;
			item.SubItems.Add(classType);
			listview.Items.Add(item);

			// An existing class keeps its rules, and a new one starts with an empty list.
			if (!repTable.ContainsKey(tempName))
			{
				repTable.Add(tempName, new List<DorbevoTempAmpersand>());
			}
		}
	}

	/// <summary>
	/// The class type entry is removed only after the confirmation prompt, so answering No keeps
	/// it in classTypeTable.
	/// </summary>
	internal static bool RemoveTBISET(Form f, ListView listview, Dictionary<string, List<DorbevoTempAmpersand>> repTable, Dictionary<string, string> classTypeTable)
	{
		// Returns true only when a class row was removed, and false when nothing is selected or
		// the prompt is declined.
		if (listview.SelectedItems.Count > 0)
		{
			string targetedClass = listview.SelectedItems[0].Text;
			if (repTable.ContainsKey(targetedClass))
			{
				List<DorbevoTempAmpersand> ttamps = repTable[targetedClass];
				if (ttamps.Count > 0)
				{
                    if (MessageBox.Show(f, "There are replacements specified for this class - are you sure you want to delete it?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
                                return false;
                    }
				}
				repTable.Remove(targetedClass);
			}
			if (classTypeTable.ContainsKey(targetedClass))
			{
				classTypeTable.Remove(targetedClass);
			}
			listview.Items.Remove(listview.SelectedItems[0]);
			return true;
		}
        return false;
    }

	/// <summary>
	/// Returns true only when the class was renamed; a change of type alone updates classTypeTable
	/// and the row but returns false.
	/// </summary>
	internal static bool EditTBISET(Form f, ListView listview, Dictionary<string, List<DorbevoTempAmpersand>> repTable, Dictionary<string, string> classTypeTable)
	{
		if (listview.SelectedItems.Count > 0)
		{
			string targetedClass = listview.SelectedItems[0].Text;
			string type;
			if (classTypeTable.ContainsKey(targetedClass))
			{
				type = classTypeTable[targetedClass];
			}
			else
			{
				type = "";
			}
			bool cancel;
			string tempName, classType;
			new AddTBIMemberToList(f, DorbevoNameManglePostfixes.GetReplacementsAsAny, out cancel, targetedClass, type, out tempName, out classType);
			if (cancel)
			{
				if (classTypeTable.ContainsKey(targetedClass))
				{
					classTypeTable.Remove(targetedClass);
				}
				if (classTypeTable.ContainsKey(tempName))
				{
					classTypeTable.Remove(tempName);
				}
				classTypeTable.Add(tempName, classType);
                listview.Items.Remove(listview.SelectedItems[0]);
                ListViewItem item = new ListViewItem();
                item.Text = tempName;
                item.SubItems.Add(classType);
                listview.Items.Add(item);
				// On rename, the rules move to the new key when that key is not yet used; if it
				// is, both keys stay as they are.
				if (targetedClass != tempName)
				{
					if (!repTable.ContainsKey(tempName))
					{
						if (repTable.ContainsKey(targetedClass))
						{
							List<DorbevoTempAmpersand> ttamps = repTable[targetedClass];
							repTable.Add(tempName, ttamps);
							repTable.Remove(targetedClass);
						}
						else
						{
							repTable.Add(tempName, new List<DorbevoTempAmpersand>());
						}
					}
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// The selected class must already be a key of repTable; the dialog's rule is added to its list
	/// and shown as a new row.
	/// </summary>
	internal static void AddTBISETAssign(Form f, ListView listview, ListView options, Dictionary<string, List<DorbevoTempAmpersand>> repTable)
	{
		if (listview.SelectedItems.Count > 0)
		{
			string targetedClass = listview.SelectedItems[0].Text;
			AddTBISEA addTBISEA = new AddTBISEA();
            DorbevoTempAmpersand newRep = addTBISEA.AddTBI_MemberName(f, repTable, targetedClass);
            if (newRep != null) {
                repTable[targetedClass].Add(newRep);
                addTBISEATableItem(newRep, options);
            }
		}
	}

	/// <summary>
	/// Removes the rule held in the selected option's Tag, by reference; the option row itself
	/// stays in the view.
	/// </summary>
	internal static bool RemoveTBISEA(ListView listview, ListView options, Dictionary<string, List<DorbevoTempAmpersand>> repTable)
	{
		if (listview.SelectedItems.Count > 0)
		{
			string targetedClass = listview.SelectedItems[0].Text;
			if (repTable.ContainsKey(targetedClass))
			{
                if (options.SelectedItems.Count > 0)
                {
                    DorbevoTempAmpersand newRep = (DorbevoTempAmpersand) options.SelectedItems[0].Tag;
                    if (newRep != null) {
				        repTable[targetedClass].Remove(newRep);
                        return true;
                    }
                }
			}
		}
        return false;
	}

    /// <summary>
    /// Appends a row for each rule of the selected class without clearing the options view first.
    /// </summary>
    internal static void LoadMTCSEA(ListView listview, ListView options, Dictionary<string, List<DorbevoTempAmpersand>> repTable)
    {
        if (listview.SelectedItems.Count > 0) {
            string targetedClass = listview.SelectedItems[0].Text;
            if (repTable.ContainsKey(targetedClass)) {
                foreach (DorbevoTempAmpersand newRep in repTable[targetedClass]) 
                {
                    addTBISEATableItem(newRep, options);
                }
            }
        }
    }

    /// <summary>
    /// Columns are name, kind (instance or static, method or field) and paramCount; the Tag keeps
    /// the rule object for later removal and editing.
    /// </summary>
    private static void addTBISEATableItem(DorbevoTempAmpersand newRep, ListView options)
    {
        ListViewItem item = new ListViewItem();
        item.Text = newRep.Name;
        string type;
        if (newRep.IsInstance) {
            if (newRep.method) {
                type = "Instance Method";
            } else {
                type = "Instance Field";
            }
        } else if (newRep.method) {
            type = "Static Method";
        } else {
            type = "Static Field";
        }
        item.SubItems.Add(type);
        item.SubItems.Add(newRep.paramCount.ToString());
        item.Tag = newRep;
        options.Items.Add(item);
    }

    internal static bool EditTBISEA(Form f, ListView listview, ListView options, Dictionary<string, List<DorbevoTempAmpersand>> repTable)
	{
		if (listview.SelectedItems.Count > 0 && options.SelectedItems.Count > 0)
		{
			string targetedClass = listview.SelectedItems[0].Text;
            DorbevoTempAmpersand newRep = (DorbevoTempAmpersand)options.SelectedItems[0].Tag;
            // The index is taken before the dialog runs, because the dialog may hand back a
            // different object through ref.
            int j = repTable[targetedClass].IndexOf(newRep);
            AddTBISEA addTBISEA = new AddTBISEA();
            if (addTBISEA.EditTBI_MemberName(f, ref newRep, repTable, targetedClass))
            {
                // The rule is put back at the same index to keep list order; if j equals Count
                // after the removal, the rule was last, so it is appended.
                repTable[targetedClass].RemoveAt(j);
			    if (j == repTable[targetedClass].Count)
			    {
                    repTable[targetedClass].Add(newRep);
			    }
			    else
			    {
                    repTable[targetedClass].Insert(j, newRep);
			    }
                // The new rule is written to the Tag of the selected option item.
                options.SelectedItems[0].Tag = newRep;
                return true;
            }
		}
        return false;
	}
}
