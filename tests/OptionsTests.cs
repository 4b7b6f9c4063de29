using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// The options dialog as a user drives it: the main window is created as the program starts it,
/// Tools > Options opens frmOptions, a page is changed on its real controls and OK saves it, and
/// the main window converts the snippet again (frmMain.ShowOptions). Each family checks the C++
/// that changes: the C++11 range-for option, a type and a member replacement, custom string
/// replacements, the #region handling and brace placement, the native string type, and the
/// activation of a conversion message; then a restart (the settings file read again, as at the
/// program's start) keeps the choice. The invalid entries a page checks show its message and
/// save nothing. Runs under xvfb-run, with a settings folder of its own per test.
/// </summary>
public class OptionsTests : IDisposable
{
	private const string LoopSource = "class Demo\n{\n#region Fields\nprivate int total;\n#endregion\nvoid Sum(int[] values)\n{\nforeach (int v in values)\n{\ntotal += v;\n}\nstring s = \"hello world\";\n}\n}\n";
	private const string BuilderSource = "using System.Text;\nclass Demo\n{\nprivate System.Text.StringBuilder sb = new System.Text.StringBuilder();\nvoid Build()\n{\nsb.Append(\"x\");\nSystem.Text.Encoding e = null;\n}\n}\n";
	private const string PointSource = "class Point\n{\npublic Point(int x, int y)\n{\n}\n}\nclass Demo\n{\nvoid Run()\n{\nPoint p = new Point(1, 2);\nPoint q = new Point(4);\n}\n}\n";
	private const string FinalizerSource = "class Demo\n{\n~Demo()\n{\n}\nvoid Run()\n{\nstring s = \"hi\";\nif (s == null)\n{\nreturn;\n}\n}\n}\n";

	private readonly string folder = Path.Combine(Path.GetTempPath(), "cs2cpp-options-" + Guid.NewGuid().ToString("N"));

	public OptionsTests()
	{
		DorbevoSettings.SettingsFolder = folder;
	}

	public void Dispose()
	{
		if (Directory.Exists(folder))
			Directory.Delete(folder, true);
	}

	[Fact]
	public void TheCPlus11RangeForOptionChangesTheLoopAndStaysSetAfterARestart()
	{
		string before = null;
		string after = null;
		WithMainWindow(delegate (cs2cpp.frmMain main)
		{
			before = Convert(main, LoopSource);
			Assert.Contains("for (auto v : values)", Lines(before));

			ChangeOptions(main, delegate (frmOptions options)
			{
				Assert.True(Find<CheckBox>(options, "chkConvertToRangeFor").Checked);
				Find<CheckBox>(options, "chkConvertToRangeFor").Checked = false;
				Find<Button>(options, "cmdOK").PerformClick();
			});
			after = main.ResultText;
		});

		// Only the loop changes: its header becomes an iterator loop, which the body dereferences.
		Assert.Equal(new[] { "for (auto v : values)", "total += v;" }, Removed(before, after));
		List<string> added = Removed(after, before);
		Assert.Contains("total += *v;", added);
		Assert.Contains(added, line => line.StartsWith("for (std::vector<int>::const_iterator v = values") && line.EndsWith("++v)"));
		Assert.All(added, line => Assert.True(line == "#include <vector>" || line == "total += *v;" || line.StartsWith("for (std::vector<int>::const_iterator v"), line));

		Restart();
		WithMainWindow(delegate (cs2cpp.frmMain main)
		{
			Assert.Equal(after, Convert(main, LoopSource));
			ChangeOptions(main, delegate (frmOptions options)
			{
				Assert.False(Find<CheckBox>(options, "chkConvertToRangeFor").Checked);
				Find<Button>(options, "cmdCancel").PerformClick();
			});
		});
	}

	/// <summary>
	/// The Type &amp; Member Replacements page: Add... opens the type replacement dialog, and Add...
	/// beside the members the member replacement dialog. The replaced type's namespace, used in a
	/// using directive and by another type, stays as it was.
	/// </summary>
	[Fact]
	public void ATypeAndAMemberReplacementRewriteTheTypeAndItsCalls()
	{
		string after = null;
		WithMainWindow(delegate (cs2cpp.frmMain main)
		{
			string before = Convert(main, BuilderSource);
			Assert.Contains("System::Text::StringBuilder * sb = new System::Text::StringBuilder();", Lines(before));
			Assert.Contains("sb->Append(L\"x\");", Lines(before));

			using (OptionsDialogDriver driver = new OptionsDialogDriver())
			{
				driver.On<frmOptions>(delegate (frmOptions options)
				{
					ShowPage(options, "tabCustomTypeAndMemberReplacements");
					Find<Button>(options, "cmdAddClassName").PerformClick();
					ListView types = Find<ListView>(options, "lsvClasses");
					Assert.Equal(1, types.Items.Count);
					types.Items[0].Selected = true;
					Find<Button>(options, "cmdAddMember").PerformClick();
					Assert.Equal(1, Find<ListView>(options, "lsvMembers").Items.Count);
					Find<Button>(options, "cmdOK").PerformClick();
				});
				driver.On<frmTypeReplacement>(delegate (frmTypeReplacement dialog)
				{
					Find<TextBox>(dialog, "txtOriginalType").Text = "System.Text.StringBuilder";
					Find<CheckBox>(dialog, "chkReplaceTypeName").Checked = true;
					Find<TextBox>(dialog, "txtReplacementType").Text = "MyStringBuilder";
					Find<Button>(dialog, "cmdOK").PerformClick();
				});
				driver.On<frmMemberReplacement>(delegate (frmMemberReplacement dialog)
				{
					Find<TextBox>(dialog, "txtOriginalMemberName").Text = "Append";
					Find<NumericUpDown>(dialog, "numNumberArgs").Value = 1;
					Find<TextBox>(dialog, "txtReplacementMemberName").Text = "append";
					Find<TextBox>(dialog, "txtNewArgumentOrdering").Text = "a1";
					Find<Button>(dialog, "cmdOK").PerformClick();
				});
				OpenOptions(main);
				driver.AssertDone();
			}
			after = main.ResultText;
			Assert.Equal(new[] { "System::Text::StringBuilder * sb = new System::Text::StringBuilder();", "sb->Append(L\"x\");" }, Removed(before, after));
			Assert.Equal(new[] { "MyStringBuilder * sb = new MyStringBuilder();", "sb->append(L\"x\");" }, Removed(after, before));
			Assert.Contains("System::Text::Encoding * e = nullptr;", Lines(after));
		});

		Restart();
		WithMainWindow(delegate (cs2cpp.frmMain main)
		{
			Assert.Equal(after, Convert(main, BuilderSource));
		});
	}

	/// <summary>
	/// A member replacement of kind constructor: the Point constructor with two arguments becomes a
	/// call of the static method the rule names, with the arguments in the rule's order; the call
	/// with one argument stays.
	/// </summary>
	[Fact]
	public void AConstructorReplacementRewritesTheConstructorCall()
	{
		WithMainWindow(delegate (cs2cpp.frmMain main)
		{
			string before = Convert(main, PointSource);
			Assert.Contains("Point * p = new Point(1, 2);", Lines(before));

			using (OptionsDialogDriver driver = new OptionsDialogDriver())
			{
				driver.On<frmOptions>(delegate (frmOptions options)
				{
					ShowPage(options, "tabCustomTypeAndMemberReplacements");
					Find<Button>(options, "cmdAddClassName").PerformClick();
					Find<ListView>(options, "lsvClasses").Items[0].Selected = true;
					Find<Button>(options, "cmdAddMember").PerformClick();
					Find<Button>(options, "cmdOK").PerformClick();
				});
				driver.On<frmTypeReplacement>(delegate (frmTypeReplacement dialog)
				{
					Find<TextBox>(dialog, "txtOriginalType").Text = "Point";
					Find<CheckBox>(dialog, "chkReplaceTypeName").Checked = false;
					Find<Button>(dialog, "cmdOK").PerformClick();
				});
				driver.On<frmMemberReplacement>(delegate (frmMemberReplacement dialog)
				{
					Find<RadioButton>(dialog, "optOriginalConstructor").Checked = true;
					Find<NumericUpDown>(dialog, "numNumberArgs").Value = 2;
					Find<TextBox>(dialog, "txtReplacementMemberName").Text = "Make";
					Find<TextBox>(dialog, "txtNewStaticMemberClass").Text = "Points";
					Find<TextBox>(dialog, "txtNewArgumentOrdering").Text = "a2, a1";
					Find<Button>(dialog, "cmdOK").PerformClick();
				});
				OpenOptions(main);
				driver.AssertDone();
			}
			string after = main.ResultText;
			Assert.Equal(new[] { "Point * p = new Point(1, 2);" }, Removed(before, after));
			Assert.Equal(new[] { "Point * p = Points::Make(2, 1);" }, Removed(after, before));
		});
	}

	/// <summary>
	/// A static property replaced by static accessors with an argument pattern: an assignment inside
	/// a loop condition becomes the setter call, with the pattern first among its own arguments.
	/// </summary>
	[Fact]
	public void APropertyReplacementPutsItsPatternIntoTheSetterCall()
	{
		WithMainWindow(delegate (cs2cpp.frmMain main)
		{
			using (OptionsDialogDriver driver = new OptionsDialogDriver())
			{
				driver.On<frmOptions>(delegate (frmOptions options)
				{
					ShowPage(options, "tabCustomTypeAndMemberReplacements");
					Find<Button>(options, "cmdAddClassName").PerformClick();
					Find<ListView>(options, "lsvClasses").Items[0].Selected = true;
					Find<Button>(options, "cmdAddMember").PerformClick();
					Find<Button>(options, "cmdOK").PerformClick();
				});
				driver.On<frmTypeReplacement>(delegate (frmTypeReplacement dialog)
				{
					Find<TextBox>(dialog, "txtOriginalType").Text = "Cfg";
					Find<Button>(dialog, "cmdOK").PerformClick();
				});
				driver.On<frmMemberReplacement>(delegate (frmMemberReplacement dialog)
				{
					Find<RadioButton>(dialog, "optOriginalStaticPropertyOrField").Checked = true;
					Find<TextBox>(dialog, "txtOriginalMemberName").Text = "Level";
					Find<RadioButton>(dialog, "optReplacementStaticMethod").Checked = true;
					Find<TextBox>(dialog, "txtReplacementMemberName").Text = "Level";
					Find<TextBox>(dialog, "txtNewStaticMemberClass").Text = "Store";
					Find<TextBox>(dialog, "txtNewArgumentOrdering").Text = "ctx";
					Find<Button>(dialog, "cmdOK").PerformClick();
				});
				OpenOptions(main);
				driver.AssertDone();
			}
			string source = "class Cfg\n{\npublic static int Level { get; set; }\n}\nclass Demo\n{\nint Read()\n{\nreturn 1;\n}\nvoid Run()\n{\nwhile ((Cfg.Level = Read()) > 0)\n{\n}\n}\n}\n";
			Assert.Contains("while ((Store::setLevel(ctx, Read()) > 0))", Convert(main, source));
		});
	}

	/// <summary>
	/// "Convert .NET Dictionary to std::unordered_map" takes effect at the next conversion, and so
	/// does a settings import that turns it back on: no restart is needed.
	/// </summary>
	[Fact]
	public void TheDictionaryOptionTakesEffectWithoutARestart()
	{
		const string source = "using System.Collections.Generic;\nclass Demo\n{\nprivate Dictionary<string, int> counts;\n}\n";
		WithMainWindow(delegate (cs2cpp.frmMain main)
		{
			string before = Convert(main, source);
			string backup = Path.Combine(folder, "backup.dat");
			DorbevoSettings.ExportToBackupFile(backup);
			ChangeOptions(main, delegate (frmOptions options)
			{
				Find<CheckBox>(options, "chkConvertDictionaryToUnorderedMap").Checked = false;
				Find<Button>(options, "cmdOK").PerformClick();
			});
			Assert.Equal(new[] { "#include <map>", "std::map<std::wstring, int> counts;" }, Removed(main.ResultText, before));
			Assert.True(DorbevoSettings.CommandLineImportFromBackupFile(backup));
			Assert.Equal(before, Convert(main, source));
		});
	}

	/// <summary>
	/// A header guard prefix kept while "#pragma once" is chosen is still there when the Misc page
	/// switches to #ifndef guards.
	/// </summary>
	[Fact]
	public void SwitchingToIfndefGuardsKeepsTheStoredPrefix()
	{
		CSToCPlusPlus.ConverterSettings.IncludeGuardPrefix = "MY_";
		WithMainWindow(delegate (cs2cpp.frmMain main)
		{
			ChangeOptions(main, delegate (frmOptions options)
			{
				Find<RadioButton>(options, "optUseIfNDef").Checked = true;
				Find<Button>(options, "cmdOK").PerformClick();
			});
		});
		Assert.False(CSToCPlusPlus.ConverterSettings.IncludeGuardUsePragmaOnce);
		Assert.Equal("MY_", CSToCPlusPlus.ConverterSettings.IncludeGuardPrefix);
	}

	/// <summary>
	/// An imported indentation (four spaces, over the two chosen since the backup was made) takes
	/// effect at the next conversion, as the command line's backup import needs.
	/// </summary>
	[Fact]
	public void AnImportedIndentationTakesEffectWithoutARestart()
	{
		const string source = "class Demo\n{\n    private int total;\n}\n";
		WithMainWindow(delegate (cs2cpp.frmMain main)
		{
			Convert(main, source);
			ChangeOptions(main, delegate (frmOptions options)
			{
				Find<RadioButton>(options, "optSpaces").Checked = true;
				Find<Button>(options, "cmdOK").PerformClick();
			});
			string fourSpaces = main.ResultText;
			string backup = Path.Combine(folder, "backup.dat");
			DorbevoSettings.ExportToBackupFile(backup);
			ChangeOptions(main, delegate (frmOptions options)
			{
				Find<NumericUpDown>(options, "numTabSize").Value = 2;
				Find<Button>(options, "cmdOK").PerformClick();
			});
			Assert.NotEqual(fourSpaces, main.ResultText);
			Assert.True(DorbevoSettings.CommandLineImportFromBackupFile(backup));
			Assert.Equal(fourSpaces, Convert(main, source));
		});
	}

	/// <summary>
	/// The Override Type Handling page: a type allocated on the stack is no longer a pointer.
	/// </summary>
	[Fact]
	public void ATypeAllocatedOnTheStackIsNoLongerAPointer()
	{
		const string source = "class Point\n{\npublic int X;\n}\nclass Demo\n{\nvoid M()\n{\nPoint p = new Point();\n}\n}\n";
		string after = null;
		WithMainWindow(delegate (cs2cpp.frmMain main)
		{
			string before = Convert(main, source);
			ChangeOptions(main, delegate (frmOptions options)
			{
				ShowPage(options, "tabOverrideTypeHandling");
				DataGridView grid = Find<DataGridView>(options, "grdTypeOverrides");
				grid[0, 0].Value = "Point";
				grid[1, 0].Value = true;
				Find<Button>(options, "cmdOK").PerformClick();
			});
			after = main.ResultText;
			Assert.Equal(new[] { "Point * p = new Point();" }, Removed(before, after));
			Assert.Equal(new[] { "Point p = Point();" }, Removed(after, before));
		});

		Restart();
		WithMainWindow(delegate (cs2cpp.frmMain main)
		{
			Assert.Equal(after, Convert(main, source));
		});
	}

	/// <summary>
	/// The String Replacements page: the first row and a row from Add, one outside string literals
	/// only (the default) and one that includes them.
	/// </summary>
	[Fact]
	public void CustomStringReplacementsRewriteTheConvertedCode()
	{
		string after = null;
		WithMainWindow(delegate (cs2cpp.frmMain main)
		{
			string before = Convert(main, LoopSource);
			ChangeOptions(main, delegate (frmOptions options)
			{
				ShowPage(options, "tabCustomReplacements");
				DataGridView grid = Find<DataGridView>(options, "grdReplacements");
				grid[2, 0].Value = "total";
				grid[3, 0].Value = "runningTotal";
				Find<Button>(options, "cmdAddCustomReplacment").PerformClick();
				// The new row goes above the current one.
				Assert.Equal(2, grid.Rows.Count);
				Assert.Equal("total", grid[2, 1].Value);
				grid[2, 0].Value = "hello";
				grid[3, 0].Value = "goodbye";
				grid[8, 0].Value = true;
				Find<Button>(options, "cmdOK").PerformClick();
			});
			after = main.ResultText;
			Assert.Equal(new[] { "int total = 0;", "total += v;", "std::wstring s = L\"hello world\";" }, Removed(before, after));
			Assert.Equal(new[] { "int runningTotal = 0;", "runningTotal += v;", "std::wstring s = L\"goodbye world\";" }, Removed(after, before));
		});

		Restart();
		WithMainWindow(delegate (cs2cpp.frmMain main)
		{
			Assert.Equal(after, Convert(main, LoopSource));
		});
	}

	/// <summary>
	/// The Code Formatting page: the four ways of handling #region (comment is the default), each
	/// kept after a restart.
	/// </summary>
	[Theory]
	[InlineData("optRegionComment", "//#region Fields", "//#endregion")]
	[InlineData("optRegionRemove", null, null)]
	[InlineData("optRegionVisualCPlusFormat", "#pragma region Fields", "#pragma endregion")]
	[InlineData("optRegionIfNDef", "#ifndef Fields", "#endif")]
	public void TheRegionHandlingDecidesWhatBecomesOfRegionLines(string option, string region, string endRegion)
	{
		string after = null;
		WithMainWindow(delegate (cs2cpp.frmMain main)
		{
			Convert(main, LoopSource);
			ChangeOptions(main, delegate (frmOptions options)
			{
				Find<RadioButton>(options, option).Checked = true;
				Find<Button>(options, "cmdOK").PerformClick();
			});
			after = main.ResultText;
			List<string> lines = Lines(after);
			int field = lines.IndexOf("int total = 0;");
			Assert.True(field > 0, after);
			if (region == null)
			{
				Assert.DoesNotContain(lines, line => line.Contains("region"));
				Assert.Equal("private:", lines[field - 1]);
			}
			else
			{
				Assert.Equal(region, lines[field - 2]);
				Assert.Equal(endRegion, lines[field + 1]);
			}
		});

		Restart();
		WithMainWindow(delegate (cs2cpp.frmMain main)
		{
			Assert.Equal(after, Convert(main, LoopSource));
		});
	}

	/// <summary>
	/// Brace placement (Code Formatting) and the native string type (Native Output).
	/// </summary>
	[Fact]
	public void BracePlacementAndTheNativeStringTypeChangeTheCode()
	{
		WithMainWindow(delegate (cs2cpp.frmMain main)
		{
			string before = Convert(main, FinalizerSource);
			Assert.Contains("std::wstring s = L\"hi\";", Lines(before));
			ChangeOptions(main, delegate (frmOptions options)
			{
				Find<RadioButton>(options, "optOpeningBracesOnSameLine").Checked = true;
				Find<RadioButton>(options, "optNarrowCharacters").Checked = true;
				Find<Button>(options, "cmdOK").PerformClick();
			});
			List<string> after = Lines(main.ResultText);
			Assert.Contains("class Demo {", after);
			Assert.Contains("void Demo::Run() {", after);
			Assert.Contains("if (s == \"\") {", after);
			Assert.Contains("std::string s = \"hi\";", after);
			Assert.DoesNotContain("{", after);
		});
	}

	/// <summary>
	/// The Messages page: a message turned off is left out of the next conversion.
	/// </summary>
	[Fact]
	public void AMessageTurnedOffIsLeftOut()
	{
		string after = null;
		WithMainWindow(delegate (cs2cpp.frmMain main)
		{
			string before = Convert(main, FinalizerSource);
			List<string> warnings = Lines(before).FindAll(line => line.Contains("there is no automatic call to this finalizer method"));
			Assert.Equal(2, warnings.Count);
			ChangeOptions(main, delegate (frmOptions options)
			{
				DataGridView grid = Find<DataGridView>(options, "grdMessages");
				DataGridViewRow row = null;
				foreach (DataGridViewRow candidate in grid.Rows)
				{
					if (candidate.Cells[2].Value.ToString().Contains("no automatic call to this finalizer"))
						row = candidate;
				}
				Assert.NotNull(row);
				Assert.Equal(true, row.Cells[0].Value);
				row.Cells[0].Value = false;
				Find<Button>(options, "cmdOK").PerformClick();
			});
			after = main.ResultText;
			Assert.Equal("false", DorbevoSettings.GetOptionValue("Finalizer-display message", null));
			Assert.Equal(warnings, Removed(before, after));
			Assert.Empty(Removed(after, before));
		});

		Restart();
		WithMainWindow(delegate (cs2cpp.frmMain main)
		{
			Assert.Equal(after, Convert(main, FinalizerSource));
		});
	}

	/// <summary>
	/// The property conversion options (PropertyConversionOptions): with "Make getter methods
	/// const" turned off, the getters lose their const: the pure virtual one, the declaration and
	/// the definition.
	/// </summary>
	[Fact]
	public void GettersAreConstOnlyWhileTheirOptionIsOn()
	{
		const string source = "interface IShape\n{\nint Sides { get; }\n}\nclass Square : IShape\n{\npublic int Sides\n{\nget { return 4; }\n}\n}\n";
		WithMainWindow(delegate (cs2cpp.frmMain main)
		{
			string before = Convert(main, source);
			using (OptionsDialogDriver driver = new OptionsDialogDriver())
			{
				driver.On<PropertyConversionOptions>(delegate (PropertyConversionOptions dialog)
				{
					Assert.True(Find<CheckBox>(dialog, "chkConstGetters").Checked);
					Find<CheckBox>(dialog, "chkConstGetters").Checked = false;
					Find<Button>(dialog, "cmdOK").PerformClick();
				});
				using (PropertyConversionOptions dialog = new PropertyConversionOptions())
				{
					dialog.ShowDialog(main);
				}
				driver.AssertDone();
			}
			string after = Convert(main, source);
			Assert.Equal(new[] { "virtual const int & getSides() const = 0;", "const int & getSides() const;", "const int & Square::getSides() const" }, Removed(before, after));
			Assert.Equal(new[] { "virtual const int & getSides() = 0;", "const int & getSides();", "const int & Square::getSides()" }, Removed(after, before));
		});
	}

	/// <summary>
	/// The property conversion page: with "Adjust syntax of referenced assembly property calls"
	/// turned on, the properties of a library type are used through their getters and setters as
	/// the source's own properties are; a read-only one that is assigned stays as it is.
	/// </summary>
	[Fact]
	public void LibraryPropertiesUseGettersAndSettersOnlyWhileTheirOptionIsOn()
	{
		const string source = "using System;\nusing System.Text;\nclass Demo\n{\nvoid Run(StringBuilder sb, Version v)\n{\nsb.Capacity = 5;\nint c = sb.Capacity + sb.Length;\nv.Major = 3;\n}\n}\n";
		WithMainWindow(delegate (cs2cpp.frmMain main)
		{
			string before = Convert(main, source);
			using (OptionsDialogDriver driver = new OptionsDialogDriver())
			{
				driver.On<PropertyConversionOptions>(delegate (PropertyConversionOptions dialog)
				{
					Assert.False(Find<CheckBox>(dialog, "chkAdjustSyntaxOfAssemblyPropertyReferences").Checked);
					Find<CheckBox>(dialog, "chkAdjustSyntaxOfAssemblyPropertyReferences").Checked = true;
					Find<Button>(dialog, "cmdOK").PerformClick();
				});
				using (PropertyConversionOptions dialog = new PropertyConversionOptions())
				{
					dialog.ShowDialog(main);
				}
				driver.AssertDone();
			}
			string after = Convert(main, source);
			Assert.Equal(new[] { "sb->Capacity = 5;", "int c = sb->Capacity + sb->Length;" }, Removed(before, after));
			Assert.Equal(new[] { "sb->setCapacity(5);", "int c = sb->getCapacity() + sb->getLength();" }, Removed(after, before));
			Assert.Contains("v->Major = 3;", Lines(after));
		});
	}

	/// <summary>
	/// What a page checks: an invalid renaming token, a type replacement without a name and a
	/// string replacement whose regular expression does not compile each show the page's message
	/// and keep the dialog open; cancelled, nothing of the dialog is saved, not even the C++11
	/// option changed beside them.
	/// </summary>
	[Fact]
	public void InvalidEntriesShowThePagesMessageAndSaveNothing()
	{
		List<string> messages = new List<string>();
		WithMainWindow(delegate (cs2cpp.frmMain main)
		{
			string before = Convert(main, LoopSource);
			using (OptionsDialogDriver driver = new OptionsDialogDriver())
			{
				driver.On<frmOptions>(delegate (frmOptions options)
				{
					Find<CheckBox>(options, "chkConvertToRangeFor").Checked = false;
					Find<TextBox>(options, "txtRenamingToken").Text = "1 bad";
					Find<Button>(options, "cmdOK").PerformClick();
					Assert.True(options.Visible);

					Find<TextBox>(options, "txtRenamingToken").Text = "_Renamed";
					ShowPage(options, "tabCustomReplacements");
					DataGridView grid = Find<DataGridView>(options, "grdReplacements");
					grid[1, 0].Value = true;
					grid[2, 0].Value = "(";
					Find<Button>(options, "cmdOK").PerformClick();
					Assert.True(options.Visible);

					ShowPage(options, "tabCustomTypeAndMemberReplacements");
					Find<Button>(options, "cmdAddClassName").PerformClick();
					Assert.Equal(0, Find<ListView>(options, "lsvClasses").Items.Count);
					Find<Button>(options, "cmdCancel").PerformClick();
				});
				driver.OnMessage(messages.Add);
				driver.OnMessage(messages.Add);
				driver.On<frmTypeReplacement>(delegate (frmTypeReplacement dialog)
				{
					Find<Button>(dialog, "cmdOK").PerformClick();
					Assert.True(dialog.Visible);
					Find<Button>(dialog, "cmdCancel").PerformClick();
				});
				driver.OnMessage(messages.Add);
				OpenOptions(main);
				driver.AssertDone();
			}
			Assert.Equal(new[] { "Enter a renaming token identifier", "The regex expression ( caused an exception when tested.", "Enter an original fully qualified type name." }, messages);
			Assert.Equal(before, main.ResultText);
			Assert.Equal(before, Convert(main, LoopSource));
		});

		Restart();
		Assert.Empty(DorbevoSettings.StringReplacementsList);
		Assert.Empty(DorbevoSettings.TypeReplacementsList);
		Assert.Equal("_Renamed", DorbevoSettings.GetOptionValue("Renaming Token", "_Renamed"));
		WithMainWindow(delegate (cs2cpp.frmMain main)
		{
			Assert.Contains("for (auto v : values)", Lines(Convert(main, LoopSource)));
		});
	}

	/// <summary>
	/// Converts the code as the Convert button does, and returns the output box.
	/// </summary>
	private static string Convert(cs2cpp.frmMain main, string code)
	{
		main.InputCode = code;
		Language.ConversionController.ConvertCode(false);
		return main.ResultText;
	}

	/// <summary>
	/// Tools > Options, with the action run on the options dialog once it shows.
	/// </summary>
	private static void ChangeOptions(cs2cpp.frmMain main, Action<frmOptions> action)
	{
		using (OptionsDialogDriver driver = new OptionsDialogDriver())
		{
			driver.On(action);
			OpenOptions(main);
			driver.AssertDone();
		}
	}

	/// <summary>
	/// Selects a tab of the options dialog, as a click on it does; a button acts only while its
	/// tab is shown.
	/// </summary>
	private static void ShowPage(frmOptions options, string tab)
	{
		Find<TabControl>(options, "tabControl1").SelectedTab = Find<TabPage>(options, tab);
		Application.DoEvents();
	}

	private static void OpenOptions(cs2cpp.frmMain main)
	{
		MenuAndToolbarControl menuAndToolbar = Find<MenuAndToolbarControl>(main, null);
		ToolStripMenuItem options = (ToolStripMenuItem)menuAndToolbar.GetType().GetField("mnuOptions", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(menuAndToolbar);
		options.PerformClick();
	}

	/// <summary>
	/// A new start of the program: the settings file is read again; the main window then reads
	/// the replacement lists and the type overrides from it (_g20._g27, in WithMainWindow).
	/// </summary>
	private void Restart()
	{
		DorbevoSettings.SettingsFolder = folder;
	}

	private static List<string> Lines(string text)
	{
		return new List<string>(text.Replace("\r", "").Split('\n'));
	}

	/// <summary>
	/// The lines of the first text that the second one lacks, in order.
	/// </summary>
	private static List<string> Removed(string first, string second)
	{
		List<string> remaining = Lines(second);
		List<string> removed = new List<string>();
		foreach (string line in Lines(first))
		{
			if (!remaining.Remove(line))
				removed.Add(line);
		}
		return removed;
	}

	/// <summary>
	/// Creates the main window through the program's start (on an STA thread of its own), reads
	/// the lists of the settings in use, shows it, runs the body and closes it.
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
					_g20._g27(main);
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
}

/// <summary>
/// Acts on the modal dialogs of a test from a timer on its UI thread, one step per dialog in the
/// order they open: a step waits until a form of its kind is the topmost visible one and runs
/// there; a dialog that the step opens runs its own message loop, in which the timer goes on with
/// the next step. A message box is answered OK after its text is passed on. After a minute every
/// modal form left is closed, so a test fails instead of hanging.
/// </summary>
internal sealed class OptionsDialogDriver : IDisposable
{
	private readonly Queue<KeyValuePair<Predicate<Form>, Action<Form>>> steps = new Queue<KeyValuePair<Predicate<Form>, Action<Form>>>();
	private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
	private readonly DateTime deadline = DateTime.Now.AddSeconds(60);
	private readonly List<string> failures = new List<string>();
	private Form current;

	internal OptionsDialogDriver()
	{
		timer.Interval = 50;
		timer.Tick += Tick;
		timer.Start();
	}

	internal void On<T>(Action<T> action) where T : Form
	{
		steps.Enqueue(new KeyValuePair<Predicate<Form>, Action<Form>>(form => form is T, form => action((T)form)));
	}

	internal void OnMessage(Action<string> seen)
	{
		steps.Enqueue(new KeyValuePair<Predicate<Form>, Action<Form>>(form => form.GetType().Name == "MessageBoxForm", delegate (Form form)
		{
			seen((string)form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form));
			form.DialogResult = DialogResult.OK;
		}));
	}

	internal void AssertDone()
	{
		if (steps.Count > 0)
			failures.Add(steps.Count.ToString() + " dialog steps were not reached.");
		Assert.True(failures.Count == 0, string.Join(Environment.NewLine, failures.ToArray()));
	}

	private static Form TopForm()
	{
		Form top = null;
		foreach (Form form in Application.OpenForms)
		{
			if (form.Visible)
				top = form;
		}
		return top;
	}

	private void Tick(object sender, EventArgs e)
	{
		Form top = TopForm();
		if (DateTime.Now > deadline)
		{
			timer.Stop();
			failures.Add("Timed out with " + steps.Count.ToString() + " dialog steps left; the top form was " + (top == null ? "none" : top.GetType().Name) + ".");
			List<Form> open = new List<Form>();
			foreach (Form form in Application.OpenForms)
				open.Add(form);
			foreach (Form form in open)
			{
				if (form.Modal)
					form.Close();
			}
			return;
		}
		// A form a step is still running on is not taken up again for the next step.
		if (steps.Count == 0 || top == null || top == current || !steps.Peek().Key(top))
			return;
		Action<Form> action = steps.Dequeue().Value;
		Form previous = current;
		current = top;
		top.BeginInvoke((MethodInvoker)delegate
		{
			try
			{
				action(top);
			}
			catch (Exception ex)
			{
				failures.Add(ex.ToString());
			}
			finally
			{
				current = previous;
			}
		});
	}

	public void Dispose()
	{
		timer.Stop();
		timer.Dispose();
	}
}
