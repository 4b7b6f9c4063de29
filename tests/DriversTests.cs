using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CS_ToCPPConverter;
using Language;
using Xunit;

/// <summary>
/// The conversions of the main window on files the tests write to a temporary folder, each
/// through the driver the window calls: a file converted in the snippet boxes and saved as a .h
/// and .cpp pair (CppConversionHelper.SaveResults), a folder with a subfolder (Conversions.ConvertSourceFolder), a
/// project with an extra file that is copied (Conversions.ConvertProject through ConvertHandler),
/// a project group of two projects (Conversions.ConvertProjectGroup), and the refusals: a missing
/// source folder and project, and a folder over the Free Edition's 1,000-line limit. The window is
/// created (run under xvfb-run) and the runs are in console mode, so messages go to the console
/// instead of message boxes. Paths with backslashes in the drivers need MONO_IOMAP=all under Mono.
/// </summary>
public class DriversTests : IDisposable
{
	private const string CounterSource = "public class Counter\n{\n\tprivate int count;\n\n\tpublic int Next()\n\t{\n\t\treturn ++count;\n\t}\n}\n";
	private const string ShapeSource = "namespace Shapes\n{\n\tpublic class Square\n\t{\n\t\tprivate double side;\n\n\t\tpublic double Area()\n\t\t{\n\t\t\treturn side * side;\n\t\t}\n\t}\n}\n";

	private readonly string folder = Path.Combine(Path.GetTempPath(), "cs2cpp-drivers-" + Guid.NewGuid().ToString("N"));
	private readonly bool consoleModeBefore;
	private readonly bool appConsoleModeBefore;
	private readonly TextWriter consoleBefore;
	private readonly StringWriter console = new StringWriter();
	private cs2cpp.frmMain window;

	public DriversTests()
	{
		Directory.CreateDirectory(folder);
		DorbevoSettings.SettingsFolder = Path.Combine(folder, "settings");
		consoleModeBefore = _g20._g26;
		appConsoleModeBefore = AppUI.IsConsoleMode;
		consoleBefore = Console.Out;
		Console.SetOut(console);
	}

	public void Dispose()
	{
		Console.SetOut(consoleBefore);
		_g20._g26 = consoleModeBefore;
		AppUI.IsConsoleMode = appConsoleModeBefore;
		// A console-mode run that fails sets the error exit code.
		Environment.ExitCode = 0;
		if (window != null)
			window.Dispose();
		if (Directory.Exists(folder))
			Directory.Delete(folder, true);
	}

	/// <summary>
	/// The main window, which Initializes ConversionController and is AppUI.MainForm; with
	/// consoleMode the runs write their messages to the console.
	/// </summary>
	private cs2cpp.frmMain CreateWindow(bool consoleMode)
	{
		window = new cs2cpp.frmMain();
		_g20._g26 = consoleMode;
		AppUI.IsConsoleMode = consoleMode;
		return window;
	}

	private string WriteFile(string relativePath, string text)
	{
		string path = Path.Combine(folder, relativePath);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, text);
		return path;
	}

	private string WriteProject(string name, string[] sources, string[] otherFiles)
	{
		StringBuilder project = new StringBuilder();
		project.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n");
		project.Append("<Project ToolsVersion=\"4.0\" DefaultTargets=\"Build\" xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\">\n");
		project.Append("  <PropertyGroup>\n    <OutputType>Library</OutputType>\n    <TargetFrameworkVersion>v4.8</TargetFrameworkVersion>\n  </PropertyGroup>\n");
		project.Append("  <ItemGroup>\n");
		foreach (string source in sources)
			project.Append("    <Compile Include=\"" + source + "\" />\n");
		project.Append("  </ItemGroup>\n  <ItemGroup>\n");
		foreach (string otherFile in otherFiles)
			project.Append("    <None Include=\"" + otherFile + "\" />\n");
		project.Append("  </ItemGroup>\n</Project>\n");
		return WriteFile(Path.Combine(name, name + ".csproj"), project.ToString());
	}

	private string Describe()
	{
		return "console output:" + Environment.NewLine + console.ToString();
	}

	[Fact]
	public void AFileIsConvertedAndSavedAsAHeaderAndSourcePair()
	{
		cs2cpp.frmMain main = CreateWindow(false);
		string source = WriteFile("Counter.cs", CounterSource);
		string header = Path.Combine(folder, "out", "Counter.h");
		Directory.CreateDirectory(Path.GetDirectoryName(header));

		// What Insert File does once the file is chosen: the file into the input box, converted.
		main.InputCode = File.ReadAllText(source);
		ConversionController.ConvertCode(false);
		Assert.Contains("Counter", main.ResultText);

		CppConversionHelper.SaveResults(header, main.InputCode, main.ResultText, main.SingleFileOutput);

		string implementation = Path.Combine(folder, "out", "Counter.cpp");
		Assert.True(File.Exists(header));
		Assert.True(File.Exists(implementation));
		Assert.Contains("Next", File.ReadAllText(header));
		// The .cpp part includes the header it was saved with.
		Assert.Contains("Counter.h\"", File.ReadAllText(implementation));
		Assert.Contains("Counter::Next", File.ReadAllText(implementation));

		// Saving again keeps the earlier files as .bak files.
		CppConversionHelper.SaveResults(header, main.InputCode, main.ResultText, main.SingleFileOutput);
		Assert.True(File.Exists(header + ".bak"));
		Assert.True(File.Exists(implementation + ".bak"));

		// With in-class initialization off, the saved pair defines the initializer method that its
		// constructor calls (the save's conversion starts from a reset state, as the snippet's does).
		CSToCPlusPlus.ConverterSettings.AllowInClassInitialization = false;
		main.InputCode = "public class Tally\n{\n\tprivate int start = 5;\n}\n";
		ConversionController.ConvertCode(false);
		CppConversionHelper.SaveResults(Path.Combine(folder, "out", "Tally.h"), main.InputCode, main.ResultText, main.SingleFileOutput);
		Assert.Contains("void Tally::InitializeInstanceFields()", File.ReadAllText(Path.Combine(folder, "out", "Tally.cpp")));
	}

	[Fact]
	public void AFolderIsConvertedWithItsLayout()
	{
		CreateWindow(true);
		WriteFile(Path.Combine("src", "Counter.cs"), CounterSource);
		WriteFile(Path.Combine("src", "Shapes", "Square.cs"), ShapeSource);
		WriteFile(Path.Combine("src", "Holder.cs"), "using Parts;\n\nnamespace Parts\n{\n\tpublic struct Corner\n\t{\n\t\tpublic int X;\n\t}\n}\n\nnamespace Shapes\n{\n\tpublic class Holder\n\t{\n\t\tprivate Square square;\n\n\t\tpublic int Left()\n\t\t{\n\t\t\tCorner corner = new Corner();\n\t\t\treturn corner.X;\n\t\t}\n\t}\n}\n");
		WriteFile(Path.Combine("src", "Program.cs"), "using Shapes;\n\nnamespace App\n{\n\tpublic class Program\n\t{\n\t\tprivate Square square;\n\t}\n}\n");
		string sourceFolder = Path.Combine(folder, "src");
		string targetFolder = Path.Combine(folder, "out");
		List<string> sourceFiles = new List<string>();
		List<string> convertedFiles = new List<string>();
		string lastTargetFolder = "";

		Conversions.ConvertSourceFolder(sourceFolder, targetFolder, sourceFiles, convertedFiles, ref lastTargetFolder);

		Assert.Equal(4, sourceFiles.Count);
		Assert.Equal(targetFolder, lastTargetFolder);
		Assert.True(File.Exists(Path.Combine(targetFolder, "Counter.h")), Describe());
		Assert.True(File.Exists(Path.Combine(targetFolder, "Counter.cpp")), Describe());
		Assert.True(File.Exists(Path.Combine(targetFolder, "Shapes", "Square.h")), Describe());
		Assert.Contains("Next", File.ReadAllText(Path.Combine(targetFolder, "Counter.h")));
		Assert.Contains("#include \"Square.h\"", File.ReadAllText(Path.Combine(targetFolder, "Shapes", "Square.cpp")));
		Assert.Contains("Square::Area", File.ReadAllText(Path.Combine(targetFolder, "Shapes", "Square.cpp")));
		Assert.Contains(Path.Combine(targetFolder, "Shapes", "Square.h"), convertedFiles);
		// A file includes the header of a type of a subfolder by its path below the target folder,
		// and the types of its using directives are known: a struct stays a value.
		string holder = File.ReadAllText(Path.Combine(targetFolder, "Holder.cpp"));
		Assert.Contains("#include \"Shapes/Square.h\"\n", holder.Replace("\r\n", "\n"));
		Assert.Contains("\t\tCorner corner = Corner();", holder);
		// A type of a using directive's namespace is included in an unrelated namespace too.
		Assert.Contains("#include \"Shapes/Square.h\"", File.ReadAllText(Path.Combine(targetFolder, "Program.cpp")));
	}

	[Fact]
	public void AFolderIncludesTheHelperAndLibraryHeadersWhereTheyAreUsed()
	{
		CreateWindow(true);
		// String literals in the _T macro (a Native Output option) need <tchar.h>.
		CSToCPlusPlus.ConverterSettings.StringLiteralMacro = StringLiteralMacro.UnderscoreTMacro;
		WriteFile(Path.Combine("src", "Tally.cs"), "public class Tally\n{\n\tprivate int count;\n\n\tpublic string Show()\n\t{\n\t\treturn count.ToString() + \"!\";\n\t}\n}\n");
		WriteFile(Path.Combine("src", "Shapes", "Square.cs"), ShapeSource);
		string targetFolder = Path.Combine(folder, "out");
		string lastTargetFolder = "";

		Conversions.ConvertSourceFolder(Path.Combine(folder, "src"), targetFolder, new List<string>(), new List<string>(), ref lastTargetFolder);

		string tally = File.ReadAllText(Path.Combine(targetFolder, "Tally.h"));
		Assert.Contains("#include \"stringhelper.h\"", tally);
		Assert.Contains("#include <tchar.h>", tally);
		Assert.True(File.Exists(Path.Combine(targetFolder, "stringhelper.h")), Describe());
		// A file converted after it that calls no helper does not include the helper's header.
		Assert.DoesNotContain("stringhelper.h", File.ReadAllText(Path.Combine(targetFolder, "Shapes", "Square.h")));
	}

	[Fact]
	public void AProjectIsConvertedAndItsOtherFilesAreCopied()
	{
		CreateWindow(true);
		string project = WriteProject("Geometry", new string[] { "Square.cs", "Counter.cs" }, new string[] { "readme.txt" });
		WriteFile(Path.Combine("Geometry", "Square.cs"), ShapeSource);
		WriteFile(Path.Combine("Geometry", "Counter.cs"), CounterSource);
		WriteFile(Path.Combine("Geometry", "readme.txt"), "Not converted, only copied.");
		// A file the project does not list is neither converted nor copied.
		WriteFile(Path.Combine("Geometry", "Unlisted.cs"), "public class Unlisted\n{\n}\n");
		string targetFolder = Path.Combine(folder, "Geometry - C++");
		List<string> sourceFiles = new List<string>();
		List<string> convertedFiles = new List<string>();
		string lastTargetFolder = "";

		Conversions.ConvertProject(project, targetFolder, false, sourceFiles, convertedFiles, ref lastTargetFolder);

		Assert.Equal(2, sourceFiles.Count);
		Assert.True(File.Exists(Path.Combine(targetFolder, "Square.h")), Describe());
		Assert.True(File.Exists(Path.Combine(targetFolder, "Square.cpp")), Describe());
		Assert.True(File.Exists(Path.Combine(targetFolder, "Counter.h")), Describe());
		Assert.Contains("Counter::Next", File.ReadAllText(Path.Combine(targetFolder, "Counter.cpp")));
		Assert.Equal("Not converted, only copied.", File.ReadAllText(Path.Combine(targetFolder, "readme.txt")));
		Assert.False(File.Exists(Path.Combine(targetFolder, "Unlisted.h")));

		// A "**" at the top of the project's folder takes the files of every subfolder.
		string everything = WriteProject("Everything", new string[] { "**\\*.cs" }, new string[0]);
		WriteFile(Path.Combine("Everything", "Shapes", "Square.cs"), ShapeSource);
		Conversions.ConvertProject(everything, Path.Combine(folder, "Everything - C++"), false, sourceFiles, convertedFiles, ref lastTargetFolder);
		Assert.True(File.Exists(Path.Combine(folder, "Everything - C++", "Shapes", "Square.h")), Describe());
	}

	[Fact]
	public void AnSdkStyleProjectConvertsTheFilesBelowItsFolder()
	{
		CreateWindow(true);
		string project = WriteFile(Path.Combine("Modern", "Modern.csproj"), "<Project Sdk=\"Microsoft.NET.Sdk\">\n  <PropertyGroup>\n    <TargetFramework>net8.0</TargetFramework>\n  </PropertyGroup>\n  <ItemGroup>\n    <Compile Remove=\"Shapes\\Old.cs\" />\n  </ItemGroup>\n</Project>\n");
		WriteFile(Path.Combine("Modern", "Counter.cs"), CounterSource);
		WriteFile(Path.Combine("Modern", "Shapes", "Square.cs"), ShapeSource);
		// Files under obj (generated by a build) are not part of the project's sources.
		WriteFile(Path.Combine("Modern", "obj", "Generated.cs"), "public class Generated\n{\n}\n");
		// Nor is a file the project removes from its compile items.
		WriteFile(Path.Combine("Modern", "Shapes", "Old.cs"), "public class Old\n{\n}\n");
		string targetFolder = Path.Combine(folder, "Modern - C++");
		List<string> sourceFiles = new List<string>();
		string lastTargetFolder = "";

		Conversions.ConvertProject(project, targetFolder, false, sourceFiles, new List<string>(), ref lastTargetFolder);

		Assert.Equal(2, sourceFiles.Count);
		Assert.True(File.Exists(Path.Combine(targetFolder, "Counter.h")), Describe());
		Assert.True(File.Exists(Path.Combine(targetFolder, "Shapes", "Square.h")), Describe());
		Assert.False(File.Exists(Path.Combine(targetFolder, "obj", "Generated.h")));
		Assert.False(File.Exists(Path.Combine(targetFolder, "Shapes", "Old.h")));

		// A file linked from outside the folder is converted besides the files below it.
		WriteFile(Path.Combine("Shared", "Square.cs"), ShapeSource);
		string linking = WriteFile(Path.Combine("Linking", "Linking.csproj"), "<Project Sdk=\"Microsoft.NET.Sdk\">\n  <ItemGroup>\n    <Compile Include=\"..\\Shared\\Square.cs\" Link=\"Square.cs\" />\n  </ItemGroup>\n</Project>\n");
		WriteFile(Path.Combine("Linking", "Counter.cs"), CounterSource);
		Conversions.ConvertProject(linking, Path.Combine(folder, "Linking - C++"), false, sourceFiles, new List<string>(), ref lastTargetFolder);
		Assert.True(File.Exists(Path.Combine(folder, "Linking - C++", "Counter.h")), Describe());
	}

	[Fact]
	public void AProjectGroupConvertsEachOfItsProjects()
	{
		CreateWindow(true);
		string first = WriteProject("First", new string[] { "Counter.cs" }, new string[0]);
		WriteFile(Path.Combine("First", "Counter.cs"), CounterSource);
		string second = WriteProject("Second", new string[] { "Square.cs" }, new string[0]);
		WriteFile(Path.Combine("Second", "Square.cs"), ShapeSource);
		string firstTarget = Path.Combine(folder, "First - C++");
		string secondTarget = Path.Combine(folder, "Second - C++");
		DorbevoSettings.AddProjectToGroup("Both", first, firstTarget);
		DorbevoSettings.AddProjectToGroup("Both", second, secondTarget);
		List<string> sourceFiles = new List<string>();
		List<string> convertedFiles = new List<string>();
		string lastTargetFolder = "";

		Conversions.ConvertProjectGroup("Both", sourceFiles, convertedFiles, ref lastTargetFolder);

		Assert.True(File.Exists(Path.Combine(firstTarget, "Counter.h")), Describe());
		Assert.True(File.Exists(Path.Combine(secondTarget, "Square.h")), Describe());
		Assert.Equal(secondTarget, lastTargetFolder);
		// The console-mode (command-line) run of a group that converted every project succeeds.
		Assert.Equal(0, Environment.ExitCode);
		// The lists the window shows in its viewer once the group is converted hold the files of
		// every project, not only the last one's.
		Assert.Equal(2, sourceFiles.Count);
		Assert.Contains(sourceFiles, file => file.EndsWith("Counter.cs"));
		Assert.Contains(sourceFiles, file => file.EndsWith("Square.cs"));
		Assert.Contains(convertedFiles, file => file.EndsWith("Counter.h"));
		Assert.Contains(convertedFiles, file => file.EndsWith("Square.h"));
	}

	[Fact]
	public void ACancelledProjectStopsItsGroup()
	{
		CreateWindow(true);
		string first = WriteProject("First", new string[] { "Counter.cs" }, new string[0]);
		WriteFile(Path.Combine("First", "Counter.cs"), CounterSource);
		string second = WriteProject("Second", new string[] { "Square.cs" }, new string[0]);
		WriteFile(Path.Combine("Second", "Square.cs"), ShapeSource);
		DorbevoSettings.AddProjectToGroup("Both", first, Path.Combine(folder, "First - C++"));
		DorbevoSettings.AddProjectToGroup("Both", second, Path.Combine(folder, "Second - C++"));
		string lastTargetFolder = "";

		// The Cancel button, clicked while the first project converts: the project and then the
		// group report the cancel in a message box.
		App.CancelRequested = true;
		using (ScreensDialogDriver driver = new ScreensDialogDriver())
		{
			driver.OnMessage("OK", null);
			driver.OnMessage("OK", null);
			Conversions.ConvertProjectGroup("Both", new List<string>(), new List<string>(), ref lastTargetFolder);
			driver.AssertDone();
		}

		Assert.False(File.Exists(Path.Combine(folder, "Second - C++", "Square.h")), Describe());
		Assert.False(App.CancelRequested);
	}

	[Fact]
	public void AMissingSourceFolderIsReported()
	{
		cs2cpp.frmMain main = CreateWindow(true);
		string sourceFolder = Path.Combine(folder, "no such folder");
		string targetFolder = Path.Combine(folder, "out");

		// The Convert button of the Project / Folder tab with a folder as the source.
		main.ConvertFolder(sourceFolder, targetFolder);

		Assert.Contains("source folder specified could not be found", console.ToString());
		Assert.False(Directory.Exists(targetFolder));
	}

	[Fact]
	public void AMissingProjectIsReported()
	{
		CreateWindow(true);
		string project = Path.Combine(folder, "Missing", "Missing.csproj");
		string targetFolder = Path.Combine(folder, "out");
		string lastTargetFolder = "";

		Conversions.ConvertProject(project, targetFolder, false, new List<string>(), new List<string>(), ref lastTargetFolder);

		Assert.Contains("project specified could not be found", console.ToString());
		Assert.False(Directory.Exists(targetFolder));
	}

	[Fact]
	public void AProjectWhoseTargetCannotBeWrittenFailsTheCommandLine()
	{
		cs2cpp.frmMain main = CreateWindow(true);
		string project = WriteProject("Geometry", new string[] { "Shapes\\Square.cs" }, new string[0]);
		WriteFile(Path.Combine("Geometry", "Shapes", "Square.cs"), ShapeSource);
		// A file where the converted files' subfolder is to be made.
		WriteFile(Path.Combine("out", "Shapes"), "");

		main.ConvertFile(project, Path.Combine(folder, "out"));

		Assert.Contains("could not be written", console.ToString());
		Assert.Equal(1, Environment.ExitCode);
	}

	[Fact]
	public void AFolderOverTheFreeEditionLimitIsRefused()
	{
		CreateWindow(true);
		StringBuilder source = new StringBuilder("public class Big\n{\n");
		for (int index = 0; index < 1100; index++)
			source.Append("\tprivate int field" + index.ToString() + ";\n");
		source.Append("}\n");
		WriteFile(Path.Combine("big", "Big.cs"), source.ToString());
		string targetFolder = Path.Combine(folder, "big out");
		List<string> convertedFiles = new List<string>();
		string lastTargetFolder = "";

		Conversions.ConvertSourceFolder(Path.Combine(folder, "big"), targetFolder, new List<string>(), convertedFiles, ref lastTargetFolder);

		Assert.Contains("Free Edition", console.ToString());
		Assert.Empty(convertedFiles);
		Assert.False(File.Exists(Path.Combine(targetFolder, "Big.h")));
	}

	[Fact]
	public void ATargetFolderInsideTheSourceFolderIsRefused()
	{
		CreateWindow(true);
		WriteFile(Path.Combine("src", "Counter.cs"), CounterSource);
		string sourceFolder = Path.Combine(folder, "src");
		string targetFolder = Path.Combine(sourceFolder, "out");
		List<string> convertedFiles = new List<string>();
		string lastTargetFolder = "";

		// The check takes the platform's path separator, so under Mono too a folder below the
		// source is refused before anything is copied into it.
		Conversions.ConvertSourceFolder(sourceFolder, targetFolder, new List<string>(), convertedFiles, ref lastTargetFolder);

		Assert.Contains("The target folder cannot be within the C# folder.", console.ToString());
		Assert.Empty(convertedFiles);
		Assert.False(Directory.Exists(targetFolder));
	}
}
