using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// The main window as the program starts it (AppStart.CreateMainWindow, which Main runs): shown
/// with the Free Edition in its title, its menus and toolbar, the input and output code boxes and
/// the Project / Folder tab; the Edit menu's Copy, Clear all Text, Paste and Undo on the input box;
/// and File > Import Settings, after which the toolbar shows the imported output language and
/// structure. Runs under xvfb-run, with a settings folder of its own.
/// </summary>
public class MainWindowTests : IDisposable
{
	private readonly string folder = Path.Combine(Path.GetTempPath(), "cs2cpp-mainwindow-" + Guid.NewGuid().ToString("N"));

	public MainWindowTests()
	{
		DorbevoSettings.SettingsFolder = folder;
	}

	public void Dispose()
	{
		if (Directory.Exists(folder))
			Directory.Delete(folder, true);
	}

	[Fact]
	public void TheStartShowsTheMainWindowWithItsMenusToolbarAndBoxes()
	{
		WithMainWindow(delegate (cs2cpp.frmMain main)
		{
			Assert.True(main.Visible);
			Assert.Same(main, AppUI.MainForm);
			Assert.Equal(Application.ProductName + " (Free Edition)", main.Text);

			MenuAndToolbarControl menuAndToolbar = Find<MenuAndToolbarControl>(main, null);
			Assert.True(menuAndToolbar.Visible);
			Assert.Equal(new[] { "&File", "&Edit", "&Tools", "&Convert", "&Help" }, MenuTitles(Find<MenuStrip>(menuAndToolbar, null)));
			Assert.True(Find<ToolStrip>(menuAndToolbar, "toolStrip1").Items.Count > 0);
			Assert.True(Find<RichTextBox>(main, "txtInput").Visible);
			Assert.True(Find<RichTextBox>(main, "txtOutput").Visible);
			TabPage projectFolder = Find<TabPage>(main, "tabProjectFolder");
			Assert.Equal("Project / Folder", projectFolder.Text);
			Find<ctlBrowseConvertProgress>(projectFolder, null);
			Find<ctlHistoryList>(projectFolder, null);
		});
	}

	/// <summary>
	/// Paste puts back exactly the copied text, as plain text with no added line break, and Undo
	/// takes the paste back.
	/// </summary>
	[Fact]
	public void CopyClearPasteAndUndoActOnTheInputBox()
	{
		WithMainWindow(delegate (cs2cpp.frmMain main)
		{
			MenuAndToolbarControl menuAndToolbar = Find<MenuAndToolbarControl>(main, null);
			RichTextBox input = Find<RichTextBox>(main, "txtInput");
			const string code = "class Point\n{\n\tint x;\n}";
			input.Focus();
			input.Text = code;
			input.SelectAll();
			Click(menuAndToolbar, "mnuCopy");
			Click(menuAndToolbar, "mnuClear");
			Assert.Equal("", main.InputCode);
			Click(menuAndToolbar, "mnuPaste");
			Assert.Equal(code, main.InputCode);
			Click(menuAndToolbar, "mnuUndo");
			Assert.Equal("", main.InputCode);
			// Clearing a selected line wider than the box leaves the box shown (not a red cross).
			input.Text = "public class Point { public int X; public int Y; public int Z; }";
			input.SelectAll();
			Click(menuAndToolbar, "mnuClear");
			Assert.True(input.Visible);
		});
	}

	/// <summary>
	/// The output language and structure are settings; an import of a backup made before they
	/// were changed brings them back, in the toolbar and so in the next conversion.
	/// </summary>
	[Fact]
	public void ImportedSettingsShowInTheToolbar()
	{
		WithMainWindow(delegate (cs2cpp.frmMain main)
		{
			MenuAndToolbarControl menuAndToolbar = Find<MenuAndToolbarControl>(main, null);
			ToolStripComboBox language = (ToolStripComboBox)Find<ToolStrip>(menuAndToolbar, "toolStrip1").Items["cboOutputLanguage"];
			ToolStripComboBox structure = (ToolStripComboBox)Find<ToolStrip>(menuAndToolbar, "toolStrip1").Items["cboOutputStructure"];
			main.InputCode = "class Point { }";
			language.SelectedItem = "C++/CLI";
			// The snippet shown is converted again for the language chosen.
			Assert.Contains("ref class Point", main.ResultText);
			structure.SelectedItem = "Header files only";
			string backup = Path.Combine(folder, "backup.dat");
			DorbevoSettings.ExportToBackupFile(backup);
			language.SelectedItem = "Native C++";
			structure.SelectedItem = ".h and .cpp files";
			Assert.False(main.SingleFileOutput);

			Assert.True(DorbevoSettings.CommandLineImportFromBackupFile(backup));
			main.SettingsImported();
			Assert.Equal("C++/CLI", language.Text);
			Assert.Equal(CSharpToCPlusConverter.Entity.Enums.CoreNativeLayer.CLI, menuAndToolbar.OutputLanguage);
			Assert.True(main.SingleFileOutput);
		});
	}

	/// <summary>
	/// The main window comes back where it was when it was closed.
	/// </summary>
	[Fact]
	public void TheMainWindowReopensWhereItWasClosed()
	{
		WithMainWindow(delegate (cs2cpp.frmMain main)
		{
			main.Location = new System.Drawing.Point(50, 40);
			main.Close();
		});
		WithMainWindow(delegate (cs2cpp.frmMain main)
		{
			Assert.Equal(new System.Drawing.Point(50, 40), main.Location);
		});
	}

	/// <summary>
	/// Creates the main window through the program's start (on an STA thread of its own), shows
	/// it, runs the body and closes it.
	/// </summary>
	private static void WithMainWindow(Action<cs2cpp.frmMain> body)
	{
		Exception failure = null;
		Thread thread = new Thread(delegate ()
		{
			try
			{
				using (cs2cpp.frmMain main = AppStart.CreateMainWindow())
				{
					main.Show();
					Application.DoEvents();
					body(main);
				}
			}
			catch (Exception ex)
			{
				failure = ex;
			}
		});
		thread.SetApartmentState(ApartmentState.STA);
		thread.Start();
		thread.Join();
		if (failure != null)
			throw new Exception("The UI thread failed: " + failure.Message, failure);
	}

	private static T Find<T>(Control parent, string name) where T : Control
	{
		T found = FindOrNull<T>(parent, name);
		if (found == null)
			throw new Exception("No " + typeof(T).Name + " " + name + " in " + parent.Name + ".");
		return found;
	}

	private static T FindOrNull<T>(Control parent, string name) where T : Control
	{
		foreach (Control child in parent.Controls)
		{
			if (child is T && (name == null || child.Name == name))
				return (T)child;
			T found = FindOrNull<T>(child, name);
			if (found != null)
				return found;
		}
		return null;
	}

	private static List<string> MenuTitles(MenuStrip menu)
	{
		List<string> titles = new List<string>();
		foreach (ToolStripItem item in menu.Items)
		{
			if (item.Visible)
				titles.Add(item.Text);
		}
		return titles;
	}

	private static void Click(MenuAndToolbarControl menuAndToolbar, string menuItem)
	{
		ToolStripItem found = null;
		foreach (ToolStripMenuItem menu in Find<MenuStrip>(menuAndToolbar, null).Items)
		{
			if (menu.DropDownItems.ContainsKey(menuItem))
				found = menu.DropDownItems[menuItem];
		}
		Assert.NotNull(found);
		found.PerformClick();
		Application.DoEvents();
	}
}
