/*
 * Drives the program's windows through their menu items, buttons and constructors, and checks what
 * they show and store. Each test hands a body to WithWindow, which builds a main window on a new
 * STA thread through ScreensDialogDriver.RunOnUiThread and rethrows any failure from that thread.
 * Inside the body, a ScreensDialogDriver is filled with steps in the order the dialogs will
 * appear, and then the command is triggered. On each tick, the driver's timer compares the topmost
 * visible form with the head step and posts that step's action. AssertDone then fails the test for
 * steps never reached and for actions that threw. The test class gives each instance its own
 * temporary folder for settings and written files.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// The screens beside the conversions, each through the code its menu item or caller runs: Find
/// and Find Again in the code boxes, the project groups dialog and its Convert Group menu, the
/// conversion history, the compare windows, the resolution of referenced assemblies, the samples,
/// About and Help. Each test runs its own main window on a UI thread of its own; a
/// ScreensDialogDriver answers the modal dialogs the commands open.
/// </summary>
public class ScreensTests : IDisposable
{
	/// <summary>
	/// Two lines in which alpha occurs twice, at index 4 and at index 26 (15 characters for the
	/// first line plus 11 for "int beta = "), and gamma not at all.
	/// </summary>
	private const string Code = "int alpha = 1;\nint beta = alpha;\n";

	/// <summary>
	/// A unique folder for each test instance, named with a GUID, for the settings and any files a
	/// test writes; Dispose deletes it.
	/// </summary>
	private readonly string folder = Path.Combine(Path.GetTempPath(), "cs2cpp-screens-" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// Values found at construction, put back by Dispose so later test classes see the flags
	/// unchanged.
	/// </summary>
	private readonly bool consoleModeBefore;
	private readonly bool appConsoleModeBefore;

	public ScreensTests()
	{
		Directory.CreateDirectory(folder);
		// Points the settings store at a subfolder of this test's folder before any window is
		// created.
		DorbevoSettings.SettingsFolder = Path.Combine(folder, "settings");
		consoleModeBefore = _g20._g26;
		appConsoleModeBefore = AppUI.IsConsoleMode;
		// Both flags are turned off because the steps below expect dialogs and message boxes to
		// appear for the driver to answer.
		_g20._g26 = false;
		AppUI.IsConsoleMode = false;
	}

	public void Dispose()
	{
		_g20._g26 = consoleModeBefore;
		AppUI.IsConsoleMode = appConsoleModeBefore;
		// Deletes recursively, so a test that failed midway leaves no files behind.
		if (Directory.Exists(folder))
			Directory.Delete(folder, true);
	}

	[Fact]
	public void FindLocatesAWordInTheCodeBoxesAndReportsItsAbsence()
	{
		WithWindow(delegate (cs2cpp.frmMain main)
		{
			main.InputCode = Code;
			RichTextBox input = Field<RichTextBox>(main, "txtInput");
			MenuAndToolbarControl menu = Field<MenuAndToolbarControl>(main, "menuAndToolbar");
			bool absenceReported = false;
			int first = -1;
			int second = -1;
			int length = -1;
			// Steps must be queued in the order the forms will appear, because only the head step
			// is ever compared with the topmost form.
			using (ScreensDialogDriver driver = new ScreensDialogDriver())
			{
				// Gamma does not occur in Code, so the next form expected is the message box over
				// the find dialog.
				driver.On<frmFind>(delegate (frmFind find)
				{
					ScreensDialogDriver.SetText(find, "txtFind", "gamma");
					ScreensDialogDriver.Click(find, "cmdFindNext");
				});
				driver.OnMessage("OK", delegate { absenceReported = true; });
				// Once OK closes the box, the find dialog is on top again and takes the next step,
				// the search for alpha.
				driver.On<frmFind>(delegate (frmFind find)
				{
					ScreensDialogDriver.SetText(find, "txtFind", "alpha");
					ScreensDialogDriver.Click(find, "cmdFindNext");
				});
				// Each Find Next click is posted, so the step returns and the dialog comes back to
				// the top; this step reads the selection the previous search left, 4 with length
				// 5.
				driver.On<frmFind>(delegate (frmFind find)
				{
					first = input.SelectionStart;
					length = input.SelectionLength;
					ScreensDialogDriver.Click(find, "cmdFindNext");
				});
				// This Find Next moved from the first match to the second, at 26.
				driver.On<frmFind>(delegate (frmFind find)
				{
					second = input.SelectionStart;
					ScreensDialogDriver.Click(find, "cmdClose");
				});
				// The find dialog runs modally, so PerformClick returns only after cmdClose ends
				// it, while the driver's timer keeps ticking inside the dialog's loop.
				MenuItem(menu, "mnuFind").PerformClick();
				driver.AssertDone();
			}
			Assert.True(absenceReported);
			Assert.Equal(Code.IndexOf("alpha"), first);
			Assert.Equal("alpha".Length, length);
			Assert.Equal(Code.LastIndexOf("alpha"), second);

			// Find Again goes on from the last match, round to the first one.
			MenuItem(menu, "mnuFindAgain").PerformClick();
			// Starting from the match at 26 there is no later alpha, so the selection lands back
			// at 4.
			Assert.Equal(Code.IndexOf("alpha"), input.SelectionStart);
		});
	}

	[Fact]
	public void AProjectGroupIsCreatedRenamedGivenAProjectAndDeletedThroughItsDialog()
	{
		// The project file exists with minimal content; the target is only a path string.
		string project = WriteFile(Path.Combine("Shapes", "Shapes.csproj"), "<Project />\n");
		string target = Path.Combine(folder, "ShapesCpp");
		WithWindow(delegate (cs2cpp.frmMain main)
		{
			MenuAndToolbarControl menu = Field<MenuAndToolbarControl>(main, "menuAndToolbar");
			bool alphaSaved = false;
			int projectsListed = -1;
			// The steps follow the dialogs as they stack: groups, the name dialog for Add, groups,
			// the name dialog for Rename, groups, the add-project form, then groups once more to
			// count the projects and close.
			using (ScreensDialogDriver driver = new ScreensDialogDriver())
			{
				driver.On<frmProjectGroups>(delegate (frmProjectGroups groups) { ScreensDialogDriver.Click(groups, "cmdAddGroup"); });
				driver.On<frmProjectGroup>(delegate (frmProjectGroup name)
				{
					ScreensDialogDriver.SetText(name, "txtGroup", "Alpha");
					ScreensDialogDriver.Click(name, "cmdOK");
				});
				// Read while the groups dialog is still open, so the assertion shows Alpha was
				// stored as soon as its name dialog was confirmed.
				driver.On<frmProjectGroups>(delegate (frmProjectGroups groups)
				{
					alphaSaved = DorbevoSettings.ProjectGroupExists("Alpha");
					SelectGroup(groups, "Alpha");
					ScreensDialogDriver.Click(groups, "cmdRenameGroup");
				});
				// Renaming replaces Alpha: after the dialog closes, Alpha no longer exists.
				driver.On<frmProjectGroup>(delegate (frmProjectGroup name)
				{
					ScreensDialogDriver.SetText(name, "txtGroup", "Beta");
					ScreensDialogDriver.Click(name, "cmdOK");
				});
				driver.On<frmProjectGroups>(delegate (frmProjectGroups groups)
				{
					SelectGroup(groups, "Beta");
					ScreensDialogDriver.Click(groups, "cmdAddProject");
				});
				driver.On<AddProjectToGroupForm>(delegate (AddProjectToGroupForm add)
				{
					ScreensDialogDriver.SetText(add, "txtSourceProjectFile", project);
					ScreensDialogDriver.SetText(add, "txtTargetProjectDirectory", target);
					ScreensDialogDriver.Click(add, "cmdOK");
				});
				driver.On<frmProjectGroups>(delegate (frmProjectGroups groups)
				{
					// Counts the rows for the selected group Beta after the add form has closed;
					// one is expected.
					projectsListed = ((ListView)ScreensDialogDriver.Find(groups, "lsvProjects")).Items.Count;
					ScreensDialogDriver.Click(groups, "cmdClose");
				});
				MenuItem(menu, "mnuConversionGroups").PerformClick();
				driver.AssertDone();
			}
			Assert.True(alphaSaved);
			Assert.False(DorbevoSettings.ProjectGroupExists("Alpha"));
			Assert.True(DorbevoSettings.ProjectGroupContainsProjectFile("Beta", project));
			// The stored pair's Value is the target directory given for the project.
			Assert.Equal(target, DorbevoSettings.GroupProjects("Beta")[0].Value);
			Assert.Equal(1, projectsListed);
			// The Convert Group submenu lists the saved groups by name; after the rename it holds
			// only Beta.
			Assert.Equal(new[] { "Beta" }, MenuTexts(MenuItem(menu, "mnuConvertGroup")));

			// Deleting a group that still holds a project asks first.
			bool asked = false;
			// A second run of the same dialog: deleting Beta, which holds one project, brings a
			// Yes/No box over the groups dialog before that dialog returns to the top.
			using (ScreensDialogDriver driver = new ScreensDialogDriver())
			{
				driver.On<frmProjectGroups>(delegate (frmProjectGroups groups)
				{
					SelectGroup(groups, "Beta");
					ScreensDialogDriver.Click(groups, "cmdDeleteGroup");
				});
				driver.OnMessage("Yes", delegate { asked = true; });
				driver.On<frmProjectGroups>(delegate (frmProjectGroups groups) { ScreensDialogDriver.Click(groups, "cmdClose"); });
				MenuItem(menu, "mnuConversionGroups").PerformClick();
				driver.AssertDone();
			}
			Assert.True(asked);
			Assert.False(DorbevoSettings.ProjectGroupExists("Beta"));
			// With no groups left, the submenu has no items.
			Assert.Empty(MenuTexts(MenuItem(menu, "mnuConvertGroup")));
		});
	}

	[Fact]
	public void TheHistoryListsTwoSavedConversionsReopensOneAndShowsItsNotes()
	{
		string project = WriteFile(Path.Combine("Shapes", "Shapes.csproj"), "<Project />\n");
		string target = Path.Combine(folder, "ShapesCpp");
		string note = "// " + Application.ProductName.ToUpper() + " NOTE: Check this conversion.";
		WriteFile(Path.Combine("ShapesCpp", "Square.h"), "class Square\n{\n" + note + "\n};\n");
		// A target folder that is never created, for the history entry whose destination cannot be
		// opened.
		string missingTarget = Path.Combine(folder, "Gone");
		// Both entries are saved before the window exists, and the list shows both; the three
		// counts come back in columns 3 to 5.
		DorbevoSettings.SaveHistoryItem(project, target, 1, 2, 3);
		DorbevoSettings.SaveHistoryItem(Path.Combine(folder, "Lib"), missingTarget, 0, 0, 0);
		WithWindow(delegate (cs2cpp.frmMain main)
		{
			// The history is on the Project / Folder tab.
			Field<TabControl>(main, "tabMain").SelectedTab = Field<TabPage>(main, "tabProjectFolder");
			// Lets the tab switch be processed before the list is read.
			Application.DoEvents();
			ctlHistoryList history = Field<ctlHistoryList>(main, "historyList");
			ListView list = Field<ListView>(history, "lsvHistory");
			Assert.Equal(2, list.Items.Count);
			// FindRow picks the row by its source path in column 0.
			ListViewItem row = FindRow(list, project);
			Assert.Equal(target, row.SubItems[1].Text);
			Assert.Equal("1", row.SubItems[3].Text);
			Assert.Equal("2", row.SubItems[4].Text);
			Assert.Equal("3", row.SubItems[5].Text);

			// A double-click puts the conversion back into the project fields.
			row.Selected = true;
			// The double-click handler is not public, so it is called by reflection while the row
			// is selected.
			Invoke(history, "lsvHistory_DoubleClick", null, EventArgs.Empty);
			ctlBrowseConvertProgress fields = Field<ctlBrowseConvertProgress>(main, "browseConvertProgress");
			Assert.Equal(project, fields.SourceFolder);
			Assert.Equal(target, fields.TargetFolder);

			string notes = null;
			bool missingReported = false;
			using (ScreensDialogDriver driver = new ScreensDialogDriver())
			{
				// The notes window is matched by its title, and its text is read from the first
				// TextBox found under it.
				driver.OnTitled("Notes, Warnings and Tasks", delegate (Form window)
				{
					notes = ScreensDialogDriver.Find<TextBox>(window).Text;
					window.Close();
				});
				// The notes command acts on the selected Shapes row; the selection then moves to
				// the Lib entry, whose target folder does not exist.
				MenuItem(history, "mnuNotesWarningsAndTasks").PerformClick();
				row.Selected = false;
				FindRow(list, Path.Combine(folder, "Lib")).Selected = true;
				// Queued after the notes step, so it matches the box that View Destination Folder
				// shows for the missing folder.
				driver.OnMessage("OK", delegate { missingReported = true; });
				MenuItem(history, "mnuViewDestinationFolder").PerformClick();
				driver.AssertDone();
			}
			Assert.Contains("Square.h (3): " + note.Trim(), notes);
			Assert.True(missingReported);
		});
	}

	[Fact]
	public void TheResultsViewerShowsAConvertedFileColouredAndFindsInIt()
	{
		// Has a keyword at the start of the text and a trailing comment, so the viewer's colouring
		// can be checked at both.
		string header = WriteFile(Path.Combine("out", "Square.h"), "class Square\n{\npublic:\n\tdouble side; // the side\n\tdouble Area();\n};\n");
		WithWindow(delegate (cs2cpp.frmMain main)
		{
			string shown = null;
			int keywordColour = 0;
			int commentColour = 0;
			int found = -1;
			using (ScreensDialogDriver driver = new ScreensDialogDriver())
			{
				driver.On<frmNonSyncCompare>(delegate (frmNonSyncCompare viewer)
				{
					((ComboBox)ScreensDialogDriver.Find(viewer, "cboConvertedFiles")).SelectedIndex = 0;
					// Selecting the first file in the combo box loads it into txtConverted;
					// colours are read by selecting "class" at 0 and then the comment text.
					RichTextBox converted = (RichTextBox)ScreensDialogDriver.Find(viewer, "txtConverted");
					shown = converted.Text;
					converted.Select(0, "class".Length);
					keywordColour = converted.SelectionColor.ToArgb();
					converted.Select(converted.Text.IndexOf("// the side"), "// the side".Length);
					commentColour = converted.SelectionColor.ToArgb();
					// Puts the caret at 0 before the search, so the expected position is the first
					// Area in the text.
					converted.Select(0, 0);
					// Posted rather than run inline, so this step returns first and the driver can
					// answer the find dialog the command opens.
					ScreensDialogDriver.Post(viewer, delegate { converted.ContextMenuStrip.Items["mnuTargetFind"].PerformClick(); });
				});
				driver.On<frmFind>(delegate (frmFind find)
				{
					ScreensDialogDriver.SetText(find, "txtFind", "Area");
					ScreensDialogDriver.Click(find, "cmdFindNext");
				});
				driver.On<frmFind>(delegate (frmFind find) { ScreensDialogDriver.Click(find, "cmdClose"); });
				// When the find dialog closes, the viewer is topmost again, and its selection
				// start is where Find Next stopped.
				driver.On<frmNonSyncCompare>(delegate (frmNonSyncCompare viewer)
				{
					found = ((RichTextBox)ScreensDialogDriver.Find(viewer, "txtConverted")).SelectionStart;
					viewer.Close();
				});
				// Constructing the viewer shows it; the call returns only once a step closes it,
				// and Dispose then releases the form.
				new frmNonSyncCompare(main, new List<string>(), new List<string> { header }, false, false).Dispose();
				driver.AssertDone();
			}
			Assert.Contains("class Square", shown);
			Assert.Equal(Color.Blue.ToArgb(), keywordColour);
			Assert.Equal(Color.Green.ToArgb(), commentColour);
			Assert.Equal(shown.IndexOf("Area"), found);
		});
	}

	[Fact]
	public void TheCompareWindowShowsAnOriginalAndAConvertedFileSideBySide()
	{
		// Only the header has "};", so the two boxes can be told apart.
		string source = WriteFile("Square.cs", "class Square\n{\n}\n");
		string header = WriteFile(Path.Combine("out", "Square.h"), "class Square\n{\n};\n");
		WithWindow(delegate (cs2cpp.frmMain main)
		{
			string original = null;
			string converted = null;
			using (ScreensDialogDriver driver = new ScreensDialogDriver())
			{
				driver.On<frmCompare>(delegate (frmCompare compare)
				{
					((ComboBox)ScreensDialogDriver.Find(compare, "cboOriginalFiles")).SelectedIndex = 0;
					((ComboBox)ScreensDialogDriver.Find(compare, "cboConvertedFiles")).SelectedIndex = 0;
					original = ScreensDialogDriver.Find(compare, "txtOriginal").Text;
					converted = ScreensDialogDriver.Find(compare, "txtConverted").Text;
					compare.Close();
				});
				// Constructed like the viewer above, with the C# keyword list, the C++ reserved
				// words and "//" as the comment marker for both sides.
				new frmCompare(main, new List<string> { source }, new List<string> { header }, CSharpToCFinal.KeywordsNonSymbols, CppReservedWords.Words, "//", "//", null, null, true, true).Dispose();
				driver.AssertDone();
			}
			Assert.StartsWith("class Square", original);
			Assert.DoesNotContain("};", original);
			Assert.StartsWith("class Square", converted);
			Assert.Contains("};", converted);
		});
	}

	[Fact]
	public void AnUnresolvedAssemblyIgnoredForAllConversionsIsNotAskedForAgain()
	{
		WithWindow(delegate (cs2cpp.frmMain main)
		{
			bool resolved = false;
			using (ScreensDialogDriver driver = new ScreensDialogDriver())
			{
				driver.On<frmAssemblyResolution>(delegate (frmAssemblyResolution dialog)
				{
					// Ignoring for all conversions stores the name and leaves Other.Library
					// listed, so the dialog takes a second step.
					SelectRow(dialog, "Missing.Library");
					ScreensDialogDriver.Click(dialog, "cmdIgnoreForAllConversions");
				});
				driver.On<frmAssemblyResolution>(delegate (frmAssemblyResolution dialog)
				{
					SelectRow(dialog, "Other.Library");
					ScreensDialogDriver.Click(dialog, "cmdIgnoreThisConversion");
				});
				// Once Other.Library is ignored for this conversion, nothing is left, and the
				// message box that follows is answered OK.
				driver.OnMessage("OK", null);
				// resolved goes in false, so the true afterwards comes from the dialog through the
				// ref parameter.
				new frmAssemblyResolution(main, Path.Combine(folder, "Shapes"), "", Unresolved("Missing.Library", "Other.Library"), ref resolved).Dispose();
				driver.AssertDone();
			}
			Assert.True(resolved);
			// An ignored name is stored between colons, ":Missing.Library:" for a single name.
			Assert.Equal(":Missing.Library:", DorbevoSettings.GetOptionValue("Ignored assemblies", ""));

			// Next time only the other assembly is listed; closing with it unresolved asks whether
			// to go on, and No stops the conversion.
			int listed = -1;
			using (ScreensDialogDriver driver = new ScreensDialogDriver())
			{
				driver.On<frmAssemblyResolution>(delegate (frmAssemblyResolution dialog)
				{
					listed = ((ListView)ScreensDialogDriver.Find(dialog, "lsvUnresolved")).Items.Count;
					ScreensDialogDriver.Click(dialog, "cmdClose");
				});
				driver.OnMessage("No", null);
				// Set to true so that the false after the No answer is shown to come from the
				// dialog.
				resolved = true;
				new frmAssemblyResolution(main, Path.Combine(folder, "Shapes"), "", Unresolved("Missing.Library", "Other.Library"), ref resolved).Dispose();
				driver.AssertDone();
			}
			Assert.Equal(1, listed);
			Assert.False(resolved);

			// With nothing left to ask about, no dialog opens.
			resolved = true;
			// No driver is set up here: the call returns without any form being answered, and
			// resolved keeps its true value.
			new frmAssemblyResolution(main, Path.Combine(folder, "Shapes"), "", Unresolved("Missing.Library"), ref resolved).Dispose();
			Assert.True(resolved);
		});
	}

	[Fact]
	public void TheFolderOfAChosenAssemblyIsTheNextDefault()
	{
		WithWindow(delegate (cs2cpp.frmMain main)
		{
			string library = Path.Combine(folder, "Libraries", "Other.Library.dll");
			Directory.CreateDirectory(Path.GetDirectoryName(library));
			// Any existing assembly can serve as the picked dll; an xunit assembly is copied under
			// Libraries so its folder is known.
			File.Copy(typeof(Xunit.Abstractions.ITestOutputHelper).Assembly.Location, library);
			bool resolved = false;
			// Mono's file dialog, given no folder, opens on the desktop folder, which may not exist.
			Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", folder);
			using (ScreensDialogDriver driver = new ScreensDialogDriver())
			{
				driver.On<frmAssemblyResolution>(delegate (frmAssemblyResolution dialog)
				{
					SelectRow(dialog, "Other.Library");
					ScreensDialogDriver.Click(dialog, "cmdAssemblyPath");
				});
				driver.OnTitled("Select the dll", delegate (Form open)
				{
					// Mono's file dialog: its file name box is the combo box that can be typed in.
					foreach (Control control in open.Controls)
					{
						// The editable combo box gets the full path, and Open is clicked through a
						// post, after this step has returned.
						if (control is ComboBox && ((ComboBox)control).DropDownStyle == ComboBoxStyle.DropDown)
							control.Text = library;
						if (control is Button && control.Text == "Open")
							ScreensDialogDriver.Post(open, ((Button)control).PerformClick);
					}
				});
				// "All assemblies have been resolved or ignored."
				driver.OnMessage("OK", null);
				new frmAssemblyResolution(main, Path.Combine(folder, "Shapes"), "", Unresolved("Other.Library"), ref resolved).Dispose();
				driver.AssertDone();
			}
			// Cleared so file dialogs in later tests do not pick up this folder.
			Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", null);
			// The folder of the picked dll becomes the stored default for the next search.
			Assert.Equal(Path.GetDirectoryName(library), AssemblyTypeHelper.LastAssemblyResolutionFolder);
		});
	}

	[Fact]
	public void TheFreeEditionsSamplesLoadIntoTheInputBox()
	{
		// Each Sample from Arrays up to, but not including, EOF is fetched with single-file output
		// off and must have more than five lines and pass _g20._g38.
		for (Sample sample = Sample.Arrays; sample < Sample.EOF; sample++)
		{
			string source;
			Samples.GetSource(sample, out source, false);
			// Split on LF only, so the count is the number of lines whether or not the text uses
			// CRLF.
			List<string> lines = new List<string>(source.Split('\n'));
			Assert.True(lines.Count > 5, sample.ToString());
			Assert.True(_g20._g38(lines), sample.ToString());
		}
		WithWindow(delegate (cs2cpp.frmMain main)
		{
			MenuAndToolbarControl menu = Field<MenuAndToolbarControl>(main, "menuAndToolbar");
			ToolStripMenuItem samples = MenuItem(menu, "mnuSamples");
			// The Samples submenu has one item per sample, a count equal to the numeric value of
			// EOF.
			Assert.Equal((int)Sample.EOF, samples.DropDownItems.Count);
			using (ScreensDialogDriver driver = new ScreensDialogDriver())
			{
				// With no steps queued, any modal form this click opened would stay unanswered
				// until the deadline, when the driver closes it and AssertDone fails.
				samples.DropDownItems[0].PerformClick();
				driver.AssertDone();
			}
			string arrays;
			// The expected text is fetched with the window's current SingleFileOutput, and both
			// sides have CRLF turned into LF before the comparison.
			Samples.GetSource(Sample.Arrays, out arrays, main.SingleFileOutput);
			Assert.Equal(arrays.Replace("\r\n", "\n"), main.InputCode.Replace("\r\n", "\n"));
			// The output box holds the converted sample, whose C++ contains int Sum().
			Assert.Contains("int Sum()", main.ResultText);
		});
	}

	[Fact]
	public void AboutShowsTheProductAndHelpSaysWhereTheHelpFileWasLookedFor()
	{
		WithWindow(delegate (cs2cpp.frmMain main)
		{
			MenuAndToolbarControl menu = Field<MenuAndToolbarControl>(main, "menuAndToolbar");
			string title = null;
			string details = null;
			bool helpReported = false;
			using (ScreensDialogDriver driver = new ScreensDialogDriver())
			{
				// About shows this splash form; its title and details text are read before OK
				// closes it.
				driver.On<frmSplash>(delegate (frmSplash about)
				{
					title = about.Text;
					details = ScreensDialogDriver.Find(about, "txtDetails").Text;
					ScreensDialogDriver.Click(about, "cmdOK");
				});
				// Help Contents is expected to report in an OK message box where it looked for the
				// help file.
				MenuItem(menu, "mnuAbout").PerformClick();
				driver.OnMessage("OK", delegate { helpReported = true; });
				MenuItem(menu, "mnuHelpContents").PerformClick();
				driver.AssertDone();
			}
			Assert.StartsWith("About", title);
			// The details text includes the settings file path, which here lies inside the test's
			// folder.
			Assert.Contains(DorbevoSettings.SettingsFilePath, details);
			Assert.True(helpReported);
		});
	}

	/// <summary>
	/// Runs a test on a main window of its own, shown as the program shows it (AppUI.MainForm,
	/// the owner of the dialogs), on a UI thread of its own; the window is disposed afterwards.
	/// </summary>
	private static void WithWindow(Action<cs2cpp.frmMain> body)
	{
		// Show followed by DoEvents lets the window finish loading before the body touches its
		// controls; the finally block disposes the window even when an assertion throws.
		ScreensDialogDriver.RunOnUiThread(delegate
		{
			cs2cpp.frmMain main = new cs2cpp.frmMain();
			try
			{
				main.Show();
				Application.DoEvents();
				body(main);
			}
			finally
			{
				main.Dispose();
			}
		});
	}

	/// <summary>
	/// Writes text under the test folder, creating any parent folders, and returns the full path.
	/// </summary>
	private string WriteFile(string relativePath, string text)
	{
		string path = Path.Combine(folder, relativePath);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, text);
		return path;
	}

	/// <summary>
	/// Builds the list the resolution dialog takes, with only strAssemblyName set on each entry.
	/// </summary>
	private static List<clsUnresolvedAssembly> Unresolved(params string[] names)
	{
		List<clsUnresolvedAssembly> assemblies = new List<clsUnresolvedAssembly>();
		foreach (string name in names)
		{
			clsUnresolvedAssembly assembly = new clsUnresolvedAssembly();
			assembly.strAssemblyName = name;
			assemblies.Add(assembly);
		}
		return assemblies;
	}

	/// <summary>
	/// Selects by text; a name not in the list gives IndexOf -1, which clears the selection.
	/// </summary>
	private static void SelectGroup(frmProjectGroups groups, string name)
	{
		ComboBox list = (ComboBox)ScreensDialogDriver.Find(groups, "cboGroups");
		list.SelectedIndex = list.Items.IndexOf(name);
	}

	/// <summary>
	/// Leaves selected exactly the rows whose first-column text equals text, and clears all others.
	/// </summary>
	private static void SelectRow(Form dialog, string text)
	{
		ListView list = (ListView)ScreensDialogDriver.Find(dialog, "lsvUnresolved");
		foreach (ListViewItem item in list.Items)
			item.Selected = item.Text == text;
	}

	/// <summary>
	/// Compares column 0 exactly and throws rather than returning null, so a missing row fails with
	/// its path in the message.
	/// </summary>
	private static ListViewItem FindRow(ListView list, string source)
	{
		foreach (ListViewItem item in list.Items)
		{
			if (item.SubItems[0].Text == source)
				return item;
		}
		throw new InvalidOperationException("No history row for " + source);
	}

	/// <summary>
	/// Collects the drop-down item texts in order, for comparison with an expected array.
	/// </summary>
	private static List<string> MenuTexts(ToolStripMenuItem menu)
	{
		List<string> texts = new List<string>();
		foreach (ToolStripItem item in menu.DropDownItems)
			texts.Add(item.Text);
		return texts;
	}

	/// <summary>
	/// Reads a field by name, public or not, from the owner's runtime type; Assert.NotNull makes a
	/// missing field fail plainly instead of causing a null reference later.
	/// </summary>
	private static T Field<T>(object owner, string name)
	{
		FieldInfo field = owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
		Assert.NotNull(field);
		return (T)field.GetValue(owner);
	}

	private static ToolStripMenuItem MenuItem(object owner, string name)
	{
		return Field<ToolStripMenuItem>(owner, name);
	}

	/// <summary>
	/// Calls an instance method by name, public or not; arguments are passed to it as given.
	/// </summary>
	private static void Invoke(object owner, string method, params object[] arguments)
	{
		MethodInfo info = owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
		Assert.NotNull(info);
		info.Invoke(owner, arguments);
	}
}

/// <summary>
/// Answers the modal dialogs of a test from a timer on the test's UI thread. Each step waits until
/// a form of its kind is the topmost one, then acts on it; the action is posted to the form, so a
/// dialog it opens runs its own message loop while the timer goes on. At the deadline every modal
/// form left is closed, so a test fails instead of hanging.
/// </summary>
internal sealed class ScreensDialogDriver : IDisposable
{
	/// <summary>
	/// Pairs of a form test and the action to take, consumed front to back; only the head pair is
	/// checked, on each tick.
	/// </summary>
	private readonly Queue<KeyValuePair<Predicate<Form>, Action<Form>>> steps = new Queue<KeyValuePair<Predicate<Form>, Action<Form>>>();
	/// <summary>
	/// A Windows Forms timer, so Tick runs on the thread that created the driver and keeps firing
	/// inside nested modal message loops.
	/// </summary>
	private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
	/// <summary>
	/// Fixed at construction, sixty seconds after the driver is created.
	/// </summary>
	private readonly DateTime deadline = DateTime.Now.AddSeconds(60);
	/// <summary>
	/// Messages from a timeout and from actions that threw; AssertDone reports them all at once.
	/// </summary>
	private readonly List<string> failures = new List<string>();

	internal ScreensDialogDriver()
	{
		// Every 50 ms the topmost form is compared with the head step.
		timer.Interval = 50;
		timer.Tick += Tick;
		timer.Start();
	}

	internal void On<T>(Action<T> action) where T : Form
	{
		// Matches a form of type T or a subclass, but never a message box; the cast in the action
		// relies on the predicate having matched.
		steps.Enqueue(new KeyValuePair<Predicate<Form>, Action<Form>>(form => form is T && form.GetType().Name != "MessageBoxForm", form => action((T)form)));
	}

	/// <summary>
	/// A window of the program's own (no message box) whose title starts with this text.
	/// </summary>
	internal void OnTitled(string title, Action<Form> action)
	{
		// The title is compared by prefix with StartsWith, which is case-sensitive.
		steps.Enqueue(new KeyValuePair<Predicate<Form>, Action<Form>>(form => form.Text.StartsWith(title) && form.GetType().Name != "MessageBoxForm", action));
	}

	/// <summary>
	/// A message box (Mono's MessageBoxForm), answered with the button of this text.
	/// </summary>
	internal void OnMessage(string button, Action seen)
	{
		steps.Enqueue(new KeyValuePair<Predicate<Form>, Action<Form>>(form => form.GetType().Name == "MessageBoxForm", delegate (Form form)
		{
			// seen runs while the box is still open, before the answer is clicked.
			if (seen != null)
				seen();
			Button answer = FindButton(form, button);
			if (answer == null)
				throw new InvalidOperationException("The message box has no " + button + " button.");
			// Posted, so this action returns before the box closes and its caller resumes.
			Post(form, delegate { answer.PerformClick(); });
		}));
	}

	internal void AssertDone()
	{
		// A queued step left over means a dialog never appeared or appeared out of order; it joins
		// the failures so one assertion reports everything.
		if (steps.Count > 0)
			failures.Add(steps.Count.ToString() + " dialog steps were not reached.");
		Assert.True(failures.Count == 0, string.Join(Environment.NewLine, failures.ToArray()));
	}

	internal static Control Find(Control parent, string name)
	{
		// Searches all descendants; when several controls match, the first one found is used.
		Control[] found = parent.Controls.Find(name, true);
		if (found.Length == 0)
			throw new InvalidOperationException(parent.Name + " has no control " + name + ".");
		return found[0];
	}

	internal static T Find<T>(Control parent) where T : Control
	{
		foreach (Control control in parent.Controls)
		{
			// Depth-first: a control's own descendants are searched before its later siblings;
			// null comes back when nothing matches.
			T found = control as T ?? Find<T>(control);
			if (found != null)
				return found;
		}
		return null;
	}

	internal static void SetText(Form form, string name, string text)
	{
		Find(form, name).Text = text;
	}

	/// <summary>
	/// Clicks a button of the form once the current step has returned.
	/// </summary>
	internal static void Click(Form form, string name)
	{
		// The cast throws if the named control is not a Button.
		Button button = (Button)Find(form, name);
		Post(form, delegate { button.PerformClick(); });
	}

	internal static void Post(Control control, MethodInvoker action)
	{
		// BeginInvoke queues the call on the control's thread and returns at once, so the current
		// step finishes before any modal dialog that the call opens starts its loop.
		control.BeginInvoke(action);
	}

	private static Button FindButton(Control parent, string text)
	{
		foreach (Control control in parent.Controls)
		{
			Button button = control as Button;
			// Texts are compared with "&" removed, so a button captioned "&Yes" matches "Yes".
			if (button != null && button.Text.Replace("&", "") == text)
				return button;
			Button inner = FindButton(control, text);
			if (inner != null)
				return inner;
		}
		return null;
	}

	private static Form TopForm()
	{
		Form top = null;
		// The last visible form in Application.OpenForms stands for the topmost form.
		foreach (Form form in Application.OpenForms)
		{
			if (form.Visible)
				top = form;
		}
		return top;
	}

	private void Tick(object sender, EventArgs e)
	{
		// Read before the deadline check so that a timeout message can name the form.
		Form top = TopForm();
		if (DateTime.Now > deadline)
		{
			timer.Stop();
			failures.Add("Timed out with " + steps.Count.ToString() + " dialog steps left; the top form was " + (top == null ? "none" : top.GetType().Name + " \"" + top.Text + "\"") + ".");
			// Copied first, because closing a form changes Application.OpenForms while it is being
			// walked.
			List<Form> open = new List<Form>();
			foreach (Form form in Application.OpenForms)
				open.Add(form);
			foreach (Form form in open)
			{
				// Only modal forms are closed, which ends each pending ShowDialog; the main window
				// stays open.
				if (form.Modal)
					form.Close();
			}
			return;
		}
		// No step left, no visible form, or a head step that does not match: wait for the next
		// tick.
		if (steps.Count == 0 || top == null || !steps.Peek().Key(top))
			return;
		// Dequeued before the action runs, so a tick that fires while the action's dialog is open
		// checks the next step.
		Action<Form> action = steps.Dequeue().Value;
		// The action runs after this Tick returns; an exception is recorded instead of escaping
		// into the message loop.
		Post(top, delegate
		{
			try
			{
				action(top);
			}
			catch (Exception ex)
			{
				failures.Add(ex.ToString());
			}
		});
	}

	public void Dispose()
	{
		timer.Stop();
		timer.Dispose();
	}

	/// <summary>
	/// Runs a test's windows on a thread of their own and passes on what fails there.
	/// </summary>
	internal static void RunOnUiThread(ThreadStart body)
	{
		// Set by the thread and read only after Join, when the thread has ended.
		Exception failure = null;
		Thread thread = new Thread(delegate ()
		{
			try
			{
				body();
			}
			catch (Exception ex)
			{
				failure = ex;
			}
		});
		// Windows Forms windows and dialogs need a single-threaded apartment.
		thread.SetApartmentState(ApartmentState.STA);
		thread.Start();
		thread.Join();
		// The inner exception keeps the UI thread's stack trace, and its message is copied for a
		// readable failure.
		if (failure != null)
			throw new Exception("The UI thread failed: " + failure.Message, failure);
	}
}
