using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

/// <summary>
/// The settings store: conversion options, per-user values and the saved lists, kept in one plain
/// text file under the user's application-data folder. Each line is a section header "[Name]" or
/// fields separated by '=', with '\' escaping '\', '=', '[', line feeds and carriage returns.
/// A missing file gives the defaults. Lists handed out are changed in place by their callers;
/// the file is written on every Set call, on export and when the process exits.
/// </summary>
internal static partial class DorbevoSettings
{
	/// <summary>
	/// The folder key under which the last resolved path of an assembly is also recorded.
	/// </summary>
	internal const string g_cLastUsed = "<last used>";

	private const string FileHeader = "# Cs2Cpp settings 1";
	private const string SettingsFileName = "settings.txt";
	private const string BackupFileFilter = "Settings backup files (*.dat)|*.dat|All files (*.*)|*.*";

	private const string OptionsSection = "Options";
	private const string UserSection = "User";
	private const string TypeReplacementsSection = "TypeReplacements";
	private const string MemberReplacementsSection = "MemberReplacements";
	private const string StringReplacementsSection = "StringReplacements";
	private const string TypeOverridesSection = "TypeOverrides";
	private const string HistorySection = "History";
	private const string ProjectGroupsSection = "ProjectGroups";
	private const string ResolvedAssembliesSection = "ResolvedAssemblies";

	private static string settingsFolder = Environment.GetEnvironmentVariable("CS2CPP_SETTINGS_DIR");
	private static Store current;
	private static bool settingsFileFound;
	private static bool exitHandlerAdded;

	/// <summary>
	/// Everything the file holds; a backup is read into a new one and replaces the current one
	/// only when the whole file was read without fault.
	/// </summary>
	private sealed class Store
	{
		internal Dictionary<string, string> Options = new Dictionary<string, string>();
		internal Dictionary<string, string> User = new Dictionary<string, string>();
		internal Dictionary<string, string> TypeReplacements = new Dictionary<string, string>();
		internal Dictionary<string, List<string>> MemberReplacements = new Dictionary<string, List<string>>();
		internal List<KeyValuePair<string, string>> StringReplacements = new List<KeyValuePair<string, string>>();
		internal List<string> TypeOverrides = new List<string>();
		internal Dictionary<string, List<KeyValuePair<string, string>>> History = new Dictionary<string, List<KeyValuePair<string, string>>>();
		internal Dictionary<string, List<KeyValuePair<string, string>>> ProjectGroups = new Dictionary<string, List<KeyValuePair<string, string>>>();
		internal Dictionary<string, Dictionary<string, string>> ResolvedAssemblies = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
	}

	/// <summary>
	/// The folder of the settings file: the CS2CPP_SETTINGS_DIR environment variable when set,
	/// otherwise a program folder under the user's application-data folder. Setting it (tests do)
	/// drops the loaded settings, so the next access reads the file there.
	/// </summary>
	internal static string SettingsFolder
	{
		get
		{
			if (string.IsNullOrEmpty(settingsFolder))
				settingsFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Cs2Cpp");
			return settingsFolder;
		}
		set
		{
			settingsFolder = value;
			current = null;
		}
	}

	internal static string SettingsFilePath
	{
		get
		{
			return Path.Combine(SettingsFolder, SettingsFileName);
		}
	}

	/// <summary>
	/// True when the settings file existed when the settings were first read.
	/// </summary>
	internal static bool SettingsFileFoundOnStartup
	{
		get
		{
			return Current != null && settingsFileFound;
		}
	}

	private static Store Current
	{
		get
		{
			if (current == null)
			{
				Store store = null;
				settingsFileFound = File.Exists(SettingsFilePath);
				if (settingsFileFound)
				{
					try
					{
						store = ReadStore(File.ReadAllLines(SettingsFilePath, Encoding.UTF8));
					}
					catch (IOException)
					{
					}
					catch (UnauthorizedAccessException)
					{
					}
				}
				current = store ?? new Store();
				if (!exitHandlerAdded)
				{
					exitHandlerAdded = true;
					AppDomain.CurrentDomain.ProcessExit += (sender, e) => Save();
				}
			}
			return current;
		}
	}

	internal static string GetOptionValue(string key, string defaultValue)
	{
		string value;
		return Current.Options.TryGetValue(key, out value) ? value : defaultValue;
	}

	internal static void SetOptionValue(string key, string value)
	{
		Current.Options[key] = value ?? "";
		Save();
	}

	internal static string GetUserValue(string key, string defaultValue)
	{
		string value;
		return Current.User.TryGetValue(key, out value) ? value : defaultValue;
	}

	internal static void SetUserValue(string key, string value)
	{
		Current.User[key] = value ?? "";
		Save();
	}

	internal static string GetString(string key, string defaultValue)
	{
		return GetUserValue(key, defaultValue);
	}

	internal static void SetString(string key, string value)
	{
		SetUserValue(key, value);
	}

	/// <summary>
	/// A user value holding a number written with the invariant culture.
	/// </summary>
	internal static float GetFloat(string key, float defaultValue)
	{
		float value;
		if (float.TryParse(GetUserValue(key, ""), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value))
			return value;
		return defaultValue;
	}

	internal static void SetFloat(string key, float value)
	{
		SetUserValue(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// Type replacements: source type name to replacement.
	/// </summary>
	internal static Dictionary<string, string> TypeReplacementsList
	{
		get
		{
			return Current.TypeReplacements;
		}
	}

	/// <summary>
	/// Member replacements: member key to its stored strings.
	/// </summary>
	internal static Dictionary<string, List<string>> MemberReplacementsList
	{
		get
		{
			return Current.MemberReplacements;
		}
	}

	/// <summary>
	/// Custom string replacements in order: find text to its '@'-joined stored value.
	/// </summary>
	internal static List<KeyValuePair<string, string>> StringReplacementsList
	{
		get
		{
			return Current.StringReplacements;
		}
	}

	/// <summary>
	/// Type overrides, each as "type@flag@flag..." text.
	/// </summary>
	internal static List<string> CPlusTargetTypeOverridesList
	{
		get
		{
			return Current.TypeOverrides;
		}
	}

	/// <summary>
	/// Conversion history: source to (target, "notes@warnings@tasks@date") pairs.
	/// </summary>
	internal static Dictionary<string, List<KeyValuePair<string, string>>> DorbevoStorageHistoryItems
	{
		get
		{
			return Current.History;
		}
	}

	internal static void SaveHistoryItem(string source, string target, int notes, int warnings, int tasks)
	{
		List<KeyValuePair<string, string>> items;
		if (!Current.History.TryGetValue(source, out items))
		{
			items = new List<KeyValuePair<string, string>>();
			Current.History[source] = items;
		}
		items.RemoveAll(item => string.Equals(item.Key, target, StringComparison.OrdinalIgnoreCase));
		items.Add(new KeyValuePair<string, string>(target, notes + "@" + warnings + "@" + tasks + "@" + DateTime.Now.ToString("yyyy-MM-dd HH:mm")));
		Save();
	}

	internal static void DeleteHistoryItem(string source)
	{
		Current.History.Remove(source);
		Save();
	}

	internal static void ClearAllHistoryItems()
	{
		Current.History.Clear();
		Save();
	}

	internal static void AddResolvedAssembly(string folder, string assemblyName, string path)
	{
		Dictionary<string, string> assemblies;
		if (!Current.ResolvedAssemblies.TryGetValue(folder, out assemblies))
		{
			assemblies = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			Current.ResolvedAssemblies[folder] = assemblies;
		}
		assemblies[assemblyName] = path;
		Save();
	}

	/// <summary>
	/// The path last chosen for an assembly under this folder, else the last one chosen anywhere,
	/// else "".
	/// </summary>
	internal static string LastResolvedAssemblyPath(string folder, string assemblyName)
	{
		Dictionary<string, string> assemblies;
		string path;
		if (folder != null && Current.ResolvedAssemblies.TryGetValue(folder, out assemblies) && assemblies.TryGetValue(assemblyName, out path))
			return path;
		if (Current.ResolvedAssemblies.TryGetValue(g_cLastUsed, out assemblies) && assemblies.TryGetValue(assemblyName, out path))
			return path;
		return "";
	}

	internal static List<string> SavedProjectGroups
	{
		get
		{
			return new List<string>(Current.ProjectGroups.Keys);
		}
	}

	internal static List<string> SortedProjectGroups
	{
		get
		{
			List<string> groups = SavedProjectGroups;
			groups.Sort(StringComparer.OrdinalIgnoreCase);
			return groups;
		}
	}

	internal static bool ProjectGroupExists(string group)
	{
		return Current.ProjectGroups.ContainsKey(group);
	}

	/// <summary>
	/// The projects of a group as (source project, converted folder) pairs; empty for an unknown group.
	/// </summary>
	internal static List<KeyValuePair<string, string>> GroupProjects(string group)
	{
		List<KeyValuePair<string, string>> projects;
		if (Current.ProjectGroups.TryGetValue(group, out projects))
			return new List<KeyValuePair<string, string>>(projects);
		return new List<KeyValuePair<string, string>>();
	}

	internal static bool ProjectGroupContainsProjectFile(string group, string projectFile)
	{
		return GroupProjects(group).Exists(project => string.Equals(project.Key, projectFile, StringComparison.OrdinalIgnoreCase));
	}

	internal static void AddProjectGroup(string group)
	{
		if (!Current.ProjectGroups.ContainsKey(group))
			Current.ProjectGroups[group] = new List<KeyValuePair<string, string>>();
		Save();
	}

	internal static void AddProjectToGroup(string group, string projectFile, string convertedFolder)
	{
		AddProjectGroup(group);
		Current.ProjectGroups[group].Add(new KeyValuePair<string, string>(projectFile, convertedFolder));
		Save();
	}

	internal static void DeleteProjectFromProjectGroup(string group, string projectFile)
	{
		List<KeyValuePair<string, string>> projects;
		if (Current.ProjectGroups.TryGetValue(group, out projects))
			projects.RemoveAll(project => string.Equals(project.Key, projectFile, StringComparison.OrdinalIgnoreCase));
		Save();
	}

	internal static void DeleteProjectGroup(string group)
	{
		Current.ProjectGroups.Remove(group);
		Save();
	}

	internal static void RenameProjectGroup(string group, string newName)
	{
		List<KeyValuePair<string, string>> projects;
		if (Current.ProjectGroups.TryGetValue(group, out projects) && !Current.ProjectGroups.ContainsKey(newName))
		{
			Current.ProjectGroups.Remove(group);
			Current.ProjectGroups[newName] = projects;
		}
		Save();
	}

	/// <summary>
	/// Writes the settings file; a fault is ignored, since the settings still hold in memory.
	/// </summary>
	internal static void Save()
	{
		if (current == null)
			return;
		try
		{
			Directory.CreateDirectory(SettingsFolder);
			WriteFile(SettingsFilePath, current);
		}
		catch (IOException)
		{
		}
		catch (UnauthorizedAccessException)
		{
		}
	}

	/// <summary>
	/// Asks the user for a backup file and writes the current settings to it.
	/// </summary>
	internal static void ExportToBackupFile()
	{
		using (SaveFileDialog dialog = new SaveFileDialog())
		{
			dialog.Filter = BackupFileFilter;
			dialog.FileName = "Cs2CppSettings.dat";
			if (dialog.ShowDialog() != DialogResult.OK)
				return;
			try
			{
				ExportToBackupFile(dialog.FileName);
			}
			catch (Exception ex)
			{
				MessageBox.Show("The settings could not be written to " + dialog.FileName + ": " + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}
	}

	internal static void ExportToBackupFile(string fileName)
	{
		WriteFile(fileName, Current);
	}

	/// <summary>
	/// Asks the user for a backup file and imports it. True when the settings were replaced; the
	/// caller then reloads what it read from them (_g20._g27).
	/// </summary>
	internal static bool ImportFromBackupFile()
	{
		using (OpenFileDialog dialog = new OpenFileDialog())
		{
			dialog.Filter = BackupFileFilter;
			if (dialog.ShowDialog() != DialogResult.OK)
				return false;
			if (CommandLineImportFromBackupFile(dialog.FileName))
				return true;
			MessageBox.Show("The file " + dialog.FileName + " is no settings backup file; the settings are unchanged.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			return false;
		}
	}

	/// <summary>
	/// Replaces all settings with those of a backup file and saves them. A missing, unreadable or
	/// damaged file returns false and leaves the current settings as they are.
	/// </summary>
	internal static bool CommandLineImportFromBackupFile(string fileName)
	{
		Store store;
		try
		{
			if (!File.Exists(fileName))
				return false;
			store = ReadStore(File.ReadAllLines(fileName, Encoding.UTF8));
		}
		catch (IOException)
		{
			return false;
		}
		catch (UnauthorizedAccessException)
		{
			return false;
		}
		if (store == null)
			return false;
		if (Current != store)
			current = store;
		Save();
		// The imported options are not set through ConverterSettings and OptionsManager, so the
		// refreshes their setters run (the Dictionary entries, the indentation of a tab size) are
		// run here.
		CSToCPlusPlus.NativeHeaderSnippets.RefreshUnorderedMapHeader();
		CommonUtilities.Indentation = "".PadLeft(OptionsManager.TabSize, ' ');
		return true;
	}

	private static void WriteFile(string fileName, Store store)
	{
		StringBuilder text = new StringBuilder();
		text.Append(FileHeader).Append("\r\n");
		WriteSection(text, OptionsSection, store.Options);
		WriteSection(text, UserSection, store.User);
		WriteSection(text, TypeReplacementsSection, store.TypeReplacements);
		text.Append('[').Append(MemberReplacementsSection).Append("]\r\n");
		foreach (KeyValuePair<string, List<string>> entry in store.MemberReplacements)
		{
			if (entry.Value.Count == 0)
				WriteLine(text, entry.Key);
			foreach (string item in entry.Value)
				WriteLine(text, entry.Key, item);
		}
		text.Append('[').Append(StringReplacementsSection).Append("]\r\n");
		foreach (KeyValuePair<string, string> entry in store.StringReplacements)
			WriteLine(text, entry.Key, entry.Value);
		text.Append('[').Append(TypeOverridesSection).Append("]\r\n");
		foreach (string item in store.TypeOverrides)
			WriteLine(text, item);
		WriteSection(text, HistorySection, store.History);
		WriteSection(text, ProjectGroupsSection, store.ProjectGroups);
		text.Append('[').Append(ResolvedAssembliesSection).Append("]\r\n");
		foreach (KeyValuePair<string, Dictionary<string, string>> folder in store.ResolvedAssemblies)
		{
			foreach (KeyValuePair<string, string> entry in folder.Value)
				WriteLine(text, folder.Key, entry.Key, entry.Value);
		}
		string temporaryFile = fileName + ".tmp";
		File.WriteAllText(temporaryFile, text.ToString(), new UTF8Encoding(false));
		if (File.Exists(fileName))
			File.Delete(fileName);
		File.Move(temporaryFile, fileName);
	}

	private static void WriteSection(StringBuilder text, string section, Dictionary<string, string> values)
	{
		text.Append('[').Append(section).Append("]\r\n");
		foreach (KeyValuePair<string, string> entry in values)
			WriteLine(text, entry.Key, entry.Value);
	}

	private static void WriteSection(StringBuilder text, string section, Dictionary<string, List<KeyValuePair<string, string>>> values)
	{
		text.Append('[').Append(section).Append("]\r\n");
		foreach (KeyValuePair<string, List<KeyValuePair<string, string>>> entry in values)
		{
			if (entry.Value.Count == 0)
				WriteLine(text, entry.Key);
			foreach (KeyValuePair<string, string> item in entry.Value)
				WriteLine(text, entry.Key, item.Key, item.Value);
		}
	}

	private static void WriteLine(StringBuilder text, params string[] fields)
	{
		for (int i = 0; i < fields.Length; i++)
		{
			if (i > 0)
				text.Append('=');
			foreach (char c in fields[i] ?? "")
			{
				switch (c)
				{
					case '\\':
						text.Append("\\\\");
						break;
					case '=':
						text.Append("\\=");
						break;
					case '[':
						text.Append("\\[");
						break;
					case '\n':
						text.Append("\\n");
						break;
					case '\r':
						text.Append("\\r");
						break;
					default:
						text.Append(c);
						break;
				}
			}
		}
		text.Append("\r\n");
	}

	/// <summary>
	/// Splits a line into its unescaped fields; null when an escape is broken.
	/// </summary>
	private static List<string> ReadFields(string line)
	{
		List<string> fields = new List<string>();
		StringBuilder field = new StringBuilder();
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			if (c == '=')
			{
				fields.Add(field.ToString());
				field.Length = 0;
			}
			else if (c == '[')
				return null;
			else if (c != '\\')
				field.Append(c);
			else if (++i == line.Length)
				return null;
			else if (line[i] == 'n')
				field.Append('\n');
			else if (line[i] == 'r')
				field.Append('\r');
			else if (line[i] == '\\' || line[i] == '=' || line[i] == '[')
				field.Append(line[i]);
			else
				return null;
		}
		fields.Add(field.ToString());
		return fields;
	}

	/// <summary>
	/// Reads the lines of a settings file into a new store; null when the file is damaged (no
	/// header, an unknown section, a line outside a section, a broken escape or a wrong field count).
	/// </summary>
	private static Store ReadStore(string[] lines)
	{
		if (lines.Length == 0 || lines[0].Trim() != FileHeader)
			return null;
		Store store = new Store();
		string section = null;
		for (int index = 1; index < lines.Length; index++)
		{
			string line = lines[index];
			if (line.Length == 0)
				continue;
			if (line[0] == '[')
			{
				if (!line.EndsWith("]"))
					return null;
				section = line.Substring(1, line.Length - 2);
				continue;
			}
			List<string> fields = ReadFields(line);
			if (fields == null || section == null)
				return null;
			switch (section)
			{
				case OptionsSection:
				case UserSection:
				case TypeReplacementsSection:
					if (fields.Count != 2)
						return null;
					Dictionary<string, string> values = section == OptionsSection ? store.Options : section == UserSection ? store.User : store.TypeReplacements;
					values[fields[0]] = fields[1];
					break;
				case MemberReplacementsSection:
					if (fields.Count > 2)
						return null;
					if (!store.MemberReplacements.ContainsKey(fields[0]))
						store.MemberReplacements[fields[0]] = new List<string>();
					if (fields.Count == 2)
						store.MemberReplacements[fields[0]].Add(fields[1]);
					break;
				case StringReplacementsSection:
					if (fields.Count != 2)
						return null;
					store.StringReplacements.Add(new KeyValuePair<string, string>(fields[0], fields[1]));
					break;
				case TypeOverridesSection:
					if (fields.Count != 1)
						return null;
					store.TypeOverrides.Add(fields[0]);
					break;
				case HistorySection:
				case ProjectGroupsSection:
					if (fields.Count != 1 && fields.Count != 3)
						return null;
					Dictionary<string, List<KeyValuePair<string, string>>> groups = section == HistorySection ? store.History : store.ProjectGroups;
					if (!groups.ContainsKey(fields[0]))
						groups[fields[0]] = new List<KeyValuePair<string, string>>();
					if (fields.Count == 3)
						groups[fields[0]].Add(new KeyValuePair<string, string>(fields[1], fields[2]));
					break;
				case ResolvedAssembliesSection:
					if (fields.Count != 3)
						return null;
					if (!store.ResolvedAssemblies.ContainsKey(fields[0]))
						store.ResolvedAssemblies[fields[0]] = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
					store.ResolvedAssemblies[fields[0]][fields[1]] = fields[2];
					break;
				default:
					return null;
			}
		}
		return store;
	}
}
