/*
 * Exposes the converter's saved user options as typed static properties over a store of string
 * values. Booleans are written as lowercase "true" or "false" and parsed back with
 * Convert.ToBoolean, and integers go through Utilities.ConvertToInt. Each getter passes a default
 * to use when no value is stored. Some setters also normalize their input or push the new value
 * into other static state, such as the note texts in NoteMessageText and the tab spacing in
 * RemovedLeadingWhiteSpace; writing the store directly would leave that state unchanged.
 */
using System;
using System.Linq;
using System.Text;

/// <summary>
/// Each property reads or writes one named option through TorbeLio; the string constants are the
/// option keys, so renaming one makes previously saved values unreachable.
/// </summary>
static class UserSettings
{
    /// <summary>
    /// _renamingTokenDefault is not a key but the fallback value for RenamingToken, used both by
    /// its getter and when an empty token is set.
    /// </summary>
    const string _copy = "Copy non-code files in folder conversion", _lastMainTab = "Last main tab", _lastOptionTab = "Last option tab",
                 _note = "Note message", _warning = "Warning message", _toDo = "ToDo message", _omitFromConversion = "Omit from conversion tag", _copyUnconverted = "Copy unconverted", 
                 _tabSize = "Tab Size", _leadingWhiteSpaceTabs = "Leading White Space Tabs",
                 _codeInComments = "Code in Comments Tag", _renamingToken = "Renaming Token", _renamingTokenDefault = "_Renamed",
                 _renamingSuffix = "Renaming Suffix", _bypassUpgradeNotification = "Bypass upgrade notification", _defaultInputFileEncoding = "Input File Encoding Default",
                 _utf8BOM = "Include UTF8 BOM";

    static public bool CopyNonCodeFilesInFolderConversion
    {
        // Convert.ToBoolean throws FormatException when the stored text is neither "true" nor
        // "false", ignoring case.
        get { return Convert.ToBoolean(TorbeLio.GetOptionValue(_copy, "false")); }
        set { TorbeLio.SetOptionValue(_copy, value.ToString().ToLower()); }
    }

    static public int LastMainTab
    {
        get { return Utilities.ConvertToInt(TorbeLio.GetOptionValue(_lastMainTab, "0")); }
        set { TorbeLio.SetOptionValue(_lastMainTab, value.ToString()); }
    }

    static public int LastOptionTab
    {
        get { return Utilities.ConvertToInt(TorbeLio.GetOptionValue(_lastOptionTab, "0")); }
        set { TorbeLio.SetOptionValue(_lastOptionTab, value.ToString()); }
    }

    static public string NoteMessage
    {
        get { return TorbeLio.GetOptionValue(_note, NoteMessageText._defaultText); }
        // An empty value restores the default text. The chosen text is stored both in
        // NoteMessageText and in the option store, while the getter reads only the store.
        set
        {
            if (value.Length > 0)
                NoteMessageText._text = value;
            else
                NoteMessageText._text = NoteMessageText._defaultText;
            TorbeLio.SetOptionValue(_note, NoteMessageText._text);
        }
    }

    static public string WarningMessage
    {
        get { return TorbeLio.GetOptionValue(_warning, NoteMessageText._defaultWarningText); }
        set
        {
            if (value.Length > 0)
                NoteMessageText._warningText = value;
            else
                NoteMessageText._warningText = NoteMessageText._defaultWarningText;
            TorbeLio.SetOptionValue(_warning, NoteMessageText._warningText);
        }
    }

    static public string TODOMessage
    {
        get { return TorbeLio.GetOptionValue(_toDo, NoteMessageText._defaultTODOText); }
        set
        {
            if (value.Length > 0)
                NoteMessageText._toDoText = value;
            else
                NoteMessageText._toDoText = NoteMessageText._defaultTODOText;
            TorbeLio.SetOptionValue(_toDo, NoteMessageText._toDoText);
        }
    }

    static public string OmitFromConversionTag
    {
        get { return TorbeLio.GetOptionValue(_omitFromConversion, ""); }
        set
        {
            // Control characters are removed, then the list is split on ';', each entry is
            // trimmed, and blanks or "." are dropped, with ';' written only after kept entries.
            // For " a ; . ;b;" the kept entries are "a" and "b", which gives "a;b;", and the final
            // TrimEnd removes the separator left when trailing entries are dropped, giving "a;b".
            string val = value;
            val = Str.RemoveControlCharacters(val);
            if (val.Length > 0)
            {
                string[] ary = val.Split(';');
                val = "";
                for (int i = 0; i < ary.Length; i++)
                {
                    ary[i] = ary[i].Trim();
                    if (ary[i].Length == 0 || ary[i] == ".")
                        continue;
                    val += ary[i];
                    if (i < ary.Length - 1)
                        val += ";";
                }
                val = val.TrimEnd(';');
            }
            TorbeLio.SetOptionValue(_omitFromConversion, val);
        }
    }

    static public string CopyUnconverted
    {
        get { return TorbeLio.GetOptionValue(_copyUnconverted, ""); }
        set
        {
            // Normalized by the same rules as OmitFromConversionTag.
            string val = value;
            val = Str.RemoveControlCharacters(val);
            if (val.Length > 0)
            {
                string[] ary = val.Split(';');
                val = "";
                for (int i = 0; i < ary.Length; i++)
                {
                    ary[i] = ary[i].Trim();
                    if (ary[i].Length == 0 || ary[i] == ".")
                        continue;
                    val += ary[i];
                    if (i < ary.Length - 1)
                        val += ";";
                }
                val = val.TrimEnd(';');
            }
            TorbeLio.SetOptionValue(_copyUnconverted, val);
        }
    }

    static public int TabSize
    {
        get { return Utilities.ConvertToInt(TorbeLio.GetOptionValue(_tabSize, "4")); }
        set
        {
            // Also caches a string of value spaces for the leading white space handling. PadLeft
            // throws ArgumentOutOfRangeException for a negative value, after the option has
            // already been stored.
            TorbeLio.SetOptionValue(_tabSize, value.ToString());
            RemovedLeadingWhiteSpace.TabSizeString = "".PadLeft(value, ' ');
        }
    }


    static public bool LeadingWhiteSpaceTabs
    {
        get { return Convert.ToBoolean(TorbeLio.GetOptionValue(_leadingWhiteSpaceTabs, "true")); }
        set { TorbeLio.SetOptionValue(_leadingWhiteSpaceTabs, value.ToString().ToLower()); }
    }

    static public string CodeInCommentsTag
    {
        get { return TorbeLio.GetOptionValue(_codeInComments, ""); }
        set { TorbeLio.SetOptionValue(_codeInComments, value); }
    }

    static public string FullRenamingToken(string identifier)
    {
        if (AppendRenamingSuffix)
            return identifier + RenamingToken;
        if (Str.StartsWith(identifier, '@'))
            return RenamingToken + identifier.Substring(1);
        return RenamingToken + identifier;
    }
    static public string RenamingToken
    {
        get { return TorbeLio.GetOptionValue(_renamingToken, _renamingTokenDefault); }
        set
        {
            // An empty token is replaced by the default, so a token set through this property is
            // never stored empty.
            string s = value;
            if (s.Length == 0)
                s = _renamingTokenDefault;
            TorbeLio.SetOptionValue(_renamingToken, s);
        }
    }

    static public bool AppendRenamingSuffix
    {
        get { return Convert.ToBoolean(TorbeLio.GetOptionValue(_renamingSuffix, "true")); }
        set { TorbeLio.SetOptionValue(_renamingSuffix, value.ToString().ToLower()); }
    }

    static public bool BypassUpgradeNotification
    {
        get { return Convert.ToBoolean(TorbeLio.GetOptionValue(_bypassUpgradeNotification, "false")); }
        set { TorbeLio.SetOptionValue(_bypassUpgradeNotification, value.ToString().ToLower()); }
    }

    public const int defaultInputFileEncoding = 65001;
    public const int defaultOutputFileEncoding = 1252;

    static public int DefaultInputFileEncoding
    {
        // The default is the constant's decimal text, which is parsed back to the same integer
        // when no value is stored.
        get { return Utilities.ConvertToInt(TorbeLio.GetOptionValue(_defaultInputFileEncoding, defaultInputFileEncoding.ToString())); }
        set { TorbeLio.SetOptionValue(_defaultInputFileEncoding, value.ToString()); }
    }

    static public bool IncludeUTF8BOM
    {
        get { return Convert.ToBoolean(TorbeLio.GetOptionValue(_utf8BOM, "true")); }
        set { TorbeLio.SetOptionValue(_utf8BOM, value.ToString().ToLower()); }
    }

}
