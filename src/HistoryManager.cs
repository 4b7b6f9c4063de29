/*
 * Persists recent folder paths and the history list's sort preferences as named user settings, and
 * fills a ListView from the stored history. Each property reads and writes one DorbevoSettings
 * user value under a fixed key string, so changing a key string makes the property read a
 * different entry. RefreshListView rebuilds all rows in one update batch. It then reapplies the
 * saved sort column and direction through the supplied column sorter.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

static class HistoryManager {
    private const string LastSnippetDirKey = "Last Save Snippet Dir";
    private const string InsertFileKey = "Last Insert File Dir";
    private const string LastSourceDirKey = "Last Source Folder";
    private const string LastTargetDirKey = "Last Target Folder";
    private const string LastDorbevoProjectKey = "Last source project folder";
    private const string LastHistorySortKey = "Preferred history sort column";
    private const string LastHistorySortDescendingKey = "Prefer history sort descending";

    internal static string LastSnippetFolder
    {
        get
        {
            return DorbevoSettings.GetUserValue(LastSnippetDirKey, "");
        }
        set
        {
            DorbevoSettings.SetUserValue(LastSnippetDirKey, value);
        }
    }

    internal static string LastInsertFilePath
    {
        get
        {
            return DorbevoSettings.GetUserValue(InsertFileKey, "");
        }
        set
        {
            DorbevoSettings.SetUserValue(InsertFileKey, value);
        }
    }

    internal static string LastSourceFolder
    {
        get
        {
            return DorbevoSettings.GetUserValue(LastSourceDirKey, "");
        }
        set
        {
            DorbevoSettings.SetUserValue(LastSourceDirKey, value);
        }
    }

    internal static string LastTargetFolder
    {
        get
        {
            return DorbevoSettings.GetUserValue(LastTargetDirKey, "");
        }
        set
        {
            DorbevoSettings.SetUserValue(LastTargetDirKey, value);
        }
    }

    internal static string LastDorbevoProjectFolder
    {
        get
        {
            return DorbevoSettings.GetUserValue(LastDorbevoProjectKey, "");
        }
        set
        {
            DorbevoSettings.SetUserValue(LastDorbevoProjectKey, value);
        }
    }

    internal static int LastHistorySort
    {
        get
        {
            // The stored text must parse as an integer, or Convert.ToInt32 throws FormatException.
            // The default is 0.
            return Convert.ToInt32(DorbevoSettings.GetUserValue(LastHistorySortKey, "0"));
        }
        set
        {
            DorbevoSettings.SetUserValue(LastHistorySortKey, value.ToString());
        }
    }

    internal static bool LastHistorySortDescending
    {
        get
        {
            // The setter writes bool.ToString(), which gives 'True' or 'False'. Convert.ToBoolean
            // reads these back without regard to case.
            return Convert.ToBoolean(DorbevoSettings.GetUserValue(LastHistorySortDescendingKey, "false"));
        }
        set
        {
            DorbevoSettings.SetUserValue(LastHistorySortDescendingKey, value.ToString());
        }
    }

    internal static void RefreshListView(ListView lv, ListViewColumnSorter cs)
    {
        // WaitCursor.Add is paired with Remove in the finally block, so the cursor is restored
        // even if loading throws.
        WaitCursor.Add();
        try
        {
            lv.BeginUpdate();

            // The sorter is detached while rows are added, so the ListView does not re-sort on
            // every insert. It is reattached once the list is full.
            lv.ListViewItemSorter = null;

            lv.Items.Clear();

            // Maps each time string to its entries. Each entry pairs a repo name with an
            // '@'-separated list of assemblies.
            Dictionary<string, List<KeyValuePair<string, string>>> items = DorbevoSettings.DorbevoStorageHistoryItems;

            foreach (string time in items.Keys)
            {

                string repo = "";

                foreach (KeyValuePair<string, string> assemblyOrExtension in items[time])
                {

                    repo = assemblyOrExtension.Key;
                    string dlls = assemblyOrExtension.Value;

                    // Parts are read by position. Example: 'a@b@c' gives mscorlib a, system b,
                    // systemCore c and an empty systemData. A fourth part is used only when there
                    // are exactly four parts, and fewer than three parts blanks all four columns.
                    string[] assemblyAndVersions = dlls.Split('@');
                    string mscorlib, system, systemCore;
                    string systemData;
                    if (assemblyAndVersions.Length >= 3)
                    {
                        mscorlib = assemblyAndVersions[0];
                        system = assemblyAndVersions[1];
                        systemCore = assemblyAndVersions[2];
                        if (assemblyAndVersions.Length == 4)
                            systemData = assemblyAndVersions[3];
                        else
                            systemData = "";
                    }
                    else
                    {
                        mscorlib = "";
                        system = "";
                        systemCore = "";
                        systemData = "";
                    }

                    // Subitem order, and so column order, is time, repo, systemData, mscorlib,
                    // system, systemCore, which differs from the split order.
                    string[] s = { time, repo, systemData, mscorlib, system, systemCore };
                    ListViewItem lvi = new ListViewItem(s);
                    lv.Items.Add(lvi);
                }
            }

            lv.ListViewItemSorter = cs;
        }
        finally
        {
            lv.EndUpdate();
            WaitCursor.Remove();
        }


        // Sorting runs after EndUpdate and only when there are two or more rows. It uses the saved
        // column index and direction.
        if (lv.Items.Count > 1)
        {
            cs.SortList(LastHistorySort, LastHistorySortDescending, false);
            lv.Sort();
        }
    }
}
