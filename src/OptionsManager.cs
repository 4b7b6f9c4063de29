/*
 * Exposes conversion options as properties backed by DorbevoSettings option values. Each value is
 * stored as text under a fixed key, and a default is used when nothing is stored. The two list
 * setters normalize semicolon-separated input before saving it, and the TabSize setter also
 * refreshes CommonUtilities.Indentation. RenameWithMyConvention combines the renaming token and
 * suffix settings to build new names.
 */
using System;
using System.Linq;

static class OptionsManager {
    private const string CommentTagKey = "Code in Comments Tag";
    private const string OmitFromUpgradeKey = "Omit from conversion tag";
    private const string CopyUnconvertedKey = "Copy unconverted";

    internal static string OmitFromUpgradeString
    {
        get
        {
            return DorbevoSettings.GetOptionValue(OmitFromUpgradeKey, "");
        }
        set
        {
            string text = value;
            // Every space is removed before splitting, not only the outer ones. A null value
            // throws NullReferenceException at Trim.
            text = text.Trim().Replace(" ", "");
            if (text.Length > 0)
            {
                string[] namespacesOrClasses = text.Split(';');
                text = "";
                // Empty and '.' entries are dropped. A ';' follows each kept entry except at the
                // last index, so a skipped last entry leaves a trailing ';' that TrimEnd removes.
                // Example: ' A; ;B;.' becomes 'A;;B;.' after space removal, then 'A;B'.
                for(int i = 0; i < namespacesOrClasses.Length; ++i)
                {
                    namespacesOrClasses[i] = namespacesOrClasses[i].Trim();
                    if (namespacesOrClasses[i].Length == 0 || namespacesOrClasses[i] == ".")
                        continue;
                    text += namespacesOrClasses[i];
                    if(i < namespacesOrClasses.Length - 1)
                        text += ";";
                }

                text = text.TrimEnd(';');
            }

            DorbevoSettings.SetOptionValue(OmitFromUpgradeKey, text);
        }
    }


    internal static string CopyUnconvertedPathsString
    {
        get
        {
            return DorbevoSettings.GetOptionValue(CopyUnconvertedKey, "");
        }
        set
        {
            string text = value;
            // Uses the same normalization as OmitFromUpgradeString. Removing every space also
            // removes spaces inside paths.
            text = text.Trim().Replace(" ", "");
            if (text.Length > 0)
            {
                string[] dllNamesOrPaths = text.Split(';');
                text = "";

                for(int i = 0; i < dllNamesOrPaths.Length; ++i)
                {
                    dllNamesOrPaths[i] = dllNamesOrPaths[i].Trim();
                    if (dllNamesOrPaths[i].Length == 0 || dllNamesOrPaths[i] == ".")
                        continue;
                    text += dllNamesOrPaths[i];
                    if(i < dllNamesOrPaths.Length - 1)
                        text += ";";
                }

                text = text.TrimEnd(';');
            }

            DorbevoSettings.SetOptionValue(CopyUnconvertedKey, text);
        }
    }

    internal static int TabSize
    {
        get
        {
            // Int32.Parse throws if the stored text is not an integer. The default is 4.
            return Int32.Parse(DorbevoSettings.GetOptionValue(TabSizeKey, "4"));
        }
        set
        {
            DorbevoSettings.SetOptionValue(TabSizeKey, value.ToString());
            
            // Indentation is updated only in this setter, so reading TabSize leaves it unchanged.
            // For example, a value of 4 yields four spaces.
            CommonUtilities.Indentation = "".PadLeft(value, ' ');
        }
    }

    private const string TabSizeKey = "Tab Size";

    internal static bool LeadingWhiteSpace
    {
        get
        {
            return Convert.ToBoolean(DorbevoSettings.GetOptionValue(TabOptionKey, "true"));
        }
        set
        {
            // Booleans are stored in lower case, and Convert.ToBoolean reads either case.
            DorbevoSettings.SetOptionValue(TabOptionKey, value.ToString().ToLower());
        }
    }
    private const string TabOptionKey = "Leading White Space Tabs";

    internal static string CommentTag
    {
        get
        {
            return DorbevoSettings.GetOptionValue(CommentTagKey, "");
        }
        set
        {
            DorbevoSettings.SetOptionValue(CommentTagKey, value);
        }
    }

    private const string RenamingTokenKey = "Renaming Token";
    private const string RenamingSuffixKey = "Renaming Suffix";
    private const string DefaultRenamingToken = "_Renamed";

    internal static string RenameWithMyConvention(string text)
    {
        string renamed;

        // Example with the default token: 'Foo' becomes 'Foo_Renamed' when used as a suffix, or
        // '_RenamedFoo' when used as a prefix.
        if (RenameUsingSuffix)
            renamed = text + myRenamingToken;
        else
            renamed = myRenamingToken + text;

        return renamed;
    }
    
    internal static string myRenamingToken
    {
        get
        {
            return DorbevoSettings.GetOptionValue(RenamingTokenKey, DefaultRenamingToken);
        }
        set
        {
            string renamingToken = value;
            // An empty token is replaced by the default, so this setter never stores an empty
            // token. A null value throws at Length.
            if (renamingToken.Length == 0)
                renamingToken = DefaultRenamingToken;
            DorbevoSettings.SetOptionValue(RenamingTokenKey, renamingToken);
        }
    }

    internal static bool RenameUsingSuffix
    {
        get
        {
            return Convert.ToBoolean(DorbevoSettings.GetOptionValue(RenamingSuffixKey, "true"));
        }
        set
        {
            DorbevoSettings.SetOptionValue(RenamingSuffixKey, value.ToString().ToLower());
        }
    }

    private const string BypassNotificationKey = "Bypass upgrade notification";

    internal static bool BypassNotification
    {
        get
        {
            return Convert.ToBoolean(DorbevoSettings.GetOptionValue(BypassNotificationKey, "false"));
        }
        set
        {
            DorbevoSettings.SetOptionValue(BypassNotificationKey, value.ToString().ToLower());
        }
    }

    private const string UTF8BomTagKey = "Include UTF8 BOM";

    internal static bool IncludeUTF8BOM
    {
        get
        {
            return Convert.ToBoolean(DorbevoSettings.GetOptionValue(UTF8BomTagKey, "true"));
        }

        set
        {
            DorbevoSettings.SetOptionValue(UTF8BomTagKey, value.ToString().ToLower());
        }
    }
}
