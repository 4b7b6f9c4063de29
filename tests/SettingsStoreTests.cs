/*
 * Checks the settings store against a new temporary folder for each test instance. The checks
 * cover values saved and then reloaded by setting SettingsFolder again, the state when no settings
 * file exists, and backup imports that are refused without changing the current options. Assigning
 * SettingsFolder is what loads the store here, so each test starts from an empty folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

/// <summary>
/// The settings store against a temporary folder: a round trip through a new load, the defaults
/// of a missing file, and the refusal of a damaged backup file.
/// </summary>
public class SettingsStoreTests : IDisposable
{
	private readonly string folder = Path.Combine(Path.GetTempPath(), "cs2cpp-settings-" + Guid.NewGuid().ToString("N"));
	// An imported backup sets the indentation the converter uses; the next test class gets it back.
	private readonly string indentationBefore = CommonUtilities.Indentation;

	public SettingsStoreTests()
	{
		// The folder does not exist yet, which gives the defaults checked in
		// AMissingFileGivesTheDefaults.
		DorbevoSettings.SettingsFolder = folder;
	}

	public void Dispose()
	{
		// Put back, because a successful import in ADamagedBackupFileIsRefused changes it.
		CommonUtilities.Indentation = indentationBefore;
		if (Directory.Exists(folder))
			Directory.Delete(folder, true);
	}

	[Fact]
	public void ValuesAndListsSurviveANewLoad()
	{
		// Holds "=", a backslash, square brackets and a line break, and is used as both key and
		// value to show each comes back whole.
		string awkward = "a=b\\c\r\nd[e]";
		DorbevoSettings.SetOptionValue("Tab Size", "2");
		DorbevoSettings.SetUserValue(awkward, awkward);
		DorbevoSettings.TypeReplacementsList["System.String"] = "std::wstring";
		DorbevoSettings.MemberReplacementsList["List.Add"] = new List<string> { "push_back", "x@y" };
		DorbevoSettings.StringReplacementsList.Add(new KeyValuePair<string, string>("find", awkward));
		// Kept as one "@"-separated string and read back unchanged.
		DorbevoSettings.CPlusTargetTypeOverridesList.Add("Foo.Bar@true@false@false");
		DorbevoSettings.SaveHistoryItem("C:\\src\\a.csproj", "C:\\out", 1, 2, 3);
		DorbevoSettings.AddProjectToGroup("group", "C:\\src\\a.csproj", "C:\\out");
		DorbevoSettings.AddProjectGroup("empty group");
		// Stored under g_cLastUsed, and found later when looked up for a different folder.
		DorbevoSettings.AddResolvedAssembly(DorbevoSettings.g_cLastUsed, "Lib", "C:\\lib\\Lib.dll");
		DorbevoSettings.Save();

		// Assigning the same folder again reloads from the file just saved.
		DorbevoSettings.SettingsFolder = folder;

		Assert.True(DorbevoSettings.SettingsFileFoundOnStartup);
		Assert.Equal("2", DorbevoSettings.GetOptionValue("Tab Size", "4"));
		Assert.Equal(awkward, DorbevoSettings.GetUserValue(awkward, ""));
		Assert.Equal("std::wstring", DorbevoSettings.TypeReplacementsList["System.String"]);
		Assert.Equal(new List<string> { "push_back", "x@y" }, DorbevoSettings.MemberReplacementsList["List.Add"]);
		Assert.Equal(awkward, DorbevoSettings.StringReplacementsList[0].Value);
		Assert.Equal("Foo.Bar@true@false@false", DorbevoSettings.CPlusTargetTypeOverridesList[0]);
		// A history value starts with the three counts joined by "@".
		Assert.StartsWith("1@2@3@", DorbevoSettings.DorbevoStorageHistoryItems["C:\\src\\a.csproj"][0].Value);
		Assert.True(DorbevoSettings.ProjectGroupContainsProjectFile("group", "C:\\src\\a.csproj"));
		Assert.True(DorbevoSettings.ProjectGroupExists("empty group"));
		Assert.Equal("C:\\lib\\Lib.dll", DorbevoSettings.LastResolvedAssemblyPath("C:\\other", "Lib"));
	}

	[Fact]
	public void AMissingFileGivesTheDefaults()
	{
		Assert.False(DorbevoSettings.SettingsFileFoundOnStartup);
		Assert.True(CSToCPlusPlus.ConverterSettings.ConvertToRangeForLoops);
		Assert.True(CSToCPlusPlus.ConverterSettings.RemoveUsingSystemStatements);
		Assert.Empty(DorbevoSettings.TypeReplacementsList);
		Assert.Empty(DorbevoSettings.SavedProjectGroups);
		// Reading the defaults writes no settings file.
		Assert.False(File.Exists(Path.Combine(DorbevoSettings.SettingsFolder, "settings.txt")));
	}

	[Fact]
	public void ADamagedBackupFileIsRefused()
	{
		DorbevoSettings.SetOptionValue("Tab Size", "2");
		string backup = Path.Combine(folder, "backup.dat");
		DorbevoSettings.ExportToBackupFile(backup);
		// Changed after the export, so a successful import shows as 8 going back to 2.
		DorbevoSettings.SetOptionValue("Tab Size", "8");

		string damaged = Path.Combine(folder, "damaged.dat");
		File.WriteAllText(damaged, "not a settings file\r\n[Options]\r\nTab Size=3\r\n");
		Assert.False(DorbevoSettings.CommandLineImportFromBackupFile(damaged));
		// Keeps the first line of a real backup but adds a line with two "=" signs; this file is
		// refused as well.
		File.WriteAllLines(damaged, new[] { File.ReadAllLines(backup)[0], "[Options]", "Tab Size=3=4" });
		Assert.False(DorbevoSettings.CommandLineImportFromBackupFile(damaged));
		// Neither refused import changed the current value, 8.
		Assert.Equal("8", DorbevoSettings.GetOptionValue("Tab Size", "4"));

		Assert.True(DorbevoSettings.CommandLineImportFromBackupFile(backup));
		Assert.Equal("2", DorbevoSettings.GetOptionValue("Tab Size", "4"));
	}
}
