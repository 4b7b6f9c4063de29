using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

/// <summary>
/// The program run from the command line, as its own process (under Mono when the tests run
/// there), with its settings in a temporary folder: a source file is converted to its output files
/// with exit code 0, and an unknown project group ends with an error message and a non-zero exit
/// code.
/// </summary>
public class CommandLineTests : IDisposable
{
	private const int TimeoutMilliseconds = 120000;
	private const string CounterSource = "public class Counter\n{\n\tprivate int count;\n\n\tpublic int Next()\n\t{\n\t\treturn ++count;\n\t}\n}\n";
	private readonly string folder = Path.Combine(Path.GetTempPath(), "cs2cpp-commandline-" + Guid.NewGuid().ToString("N"));

	public CommandLineTests()
	{
		Directory.CreateDirectory(folder);
	}

	public void Dispose()
	{
		if (Directory.Exists(folder))
			Directory.Delete(folder, true);
	}

	[Fact]
	public void AFileIsConvertedToItsOutputFiles()
	{
		string source = Path.Combine(folder, "Counter.cs");
		File.WriteAllText(source, "public class Counter\n{\n\tprivate int count;\n\n\tpublic int Next()\n\t{\n\t\treturn ++count;\n\t}\n}\n");
		string header = Path.Combine(folder, "Counter.h");
		// Separate .h and .cpp files are the output structure of a fresh settings file.
		string implementation = Path.Combine(folder, "Counter.cpp");

		// The output is named relative to the working folder.
		ProgramRun run = RunProgram(source, "Counter.h", "native");

		Assert.True(run.ExitCode == 0, run.Describe());
		Assert.Contains("Conversion completed.", run.Output);
		Assert.True(File.Exists(header), run.Describe());
		Assert.True(File.Exists(implementation), run.Describe());
		string converted = File.ReadAllText(header) + File.ReadAllText(implementation);
		Assert.Contains("class Counter", converted);
		Assert.Contains("Next", converted);
	}

	[Fact]
	public void ACppCliForwardDeclarationMatchesItsType()
	{
		string source = Path.Combine(folder, "User.cs");
		File.WriteAllText(source, "namespace Demo\n{\n\tpublic delegate void Handler(int x);\n\tpublic class User\n\t{\n\t\tprivate IThing thing;\n\t\tprivate Handler handler;\n\t}\n\tpublic interface IThing { void Do(); }\n}\n");
		string header = Path.Combine(folder, "User.h");

		ProgramRun run = RunProgram(source, header, "cli");

		Assert.True(run.ExitCode == 0, run.Describe());
		string converted = File.ReadAllText(header);
		// An interface declared after its use is forward-declared as an interface class; a delegate
		// is not forward-declared.
		Assert.Contains("interface class IThing;", converted);
		Assert.DoesNotContain("ref class IThing;", converted);
		Assert.DoesNotContain("ref class Handler;", converted);
	}

	[Fact]
	public void ACreationOfAClassNamedArrayEnds()
	{
		string source = Path.Combine(folder, "Maker.cs");
		File.WriteAllText(source, "public class array\n{\n}\npublic class Maker\n{\n\tpublic void Make()\n\t{\n\t\tarray a = new array();\n\t}\n}\n");

		ProgramRun run = RunProgram(source, "Maker.h", "native");

		Assert.True(run.ExitCode == 0, run.Describe());
		Assert.Contains("new array();", File.ReadAllText(Path.Combine(folder, "Maker.cpp")));
	}

	[Fact]
	public void AnUnknownProjectGroupIsAnError()
	{
		ProgramRun run = RunProgram("No Such Project Group");

		Assert.True(run.ExitCode != 0, run.Describe());
		Assert.Contains("The project group specified does not exist.", run.Output);

		// A project file that does not exist is reported and fails as well.
		run = RunProgram(Path.Combine(folder, "Missing.csproj"), Path.Combine(folder, "out"));
		Assert.True(run.ExitCode != 0, run.Describe());
		Assert.Contains("project specified could not be found", run.Output);
	}

	[Fact]
	public void AFolderIsConvertedWithExitCodeZero()
	{
		string sourceFolder = Path.Combine(folder, "src");
		Directory.CreateDirectory(sourceFolder);
		File.WriteAllText(Path.Combine(sourceFolder, "Counter.cs"), CounterSource);
		string targetFolder = Path.Combine(folder, "out");

		// The files a folder conversion writes are its output, not problem files: exit code 0.
		ProgramRun run = RunProgram(sourceFolder, targetFolder);

		Assert.True(run.ExitCode == 0, run.Describe());
		Assert.True(File.Exists(Path.Combine(targetFolder, "Counter.h")), run.Describe());
		Assert.True(File.Exists(Path.Combine(targetFolder, "Counter.cpp")), run.Describe());
	}

	[Fact]
	public void AFolderOverTheFreeEditionLimitIsAnError()
	{
		string sourceFolder = Path.Combine(folder, "big");
		Directory.CreateDirectory(sourceFolder);
		File.WriteAllLines(Path.Combine(sourceFolder, "Big.cs"), new string[] { "public class Big", "{" }.Concat(Enumerable.Range(1, 1100).Select(index => "\tprivate int field" + index.ToString() + ";")).Concat(new string[] { "}" }));
		string targetFolder = Path.Combine(folder, "big out");

		ProgramRun run = RunProgram(sourceFolder, targetFolder);

		Assert.True(run.ExitCode != 0, run.Describe());
		Assert.Contains("doesn't allow conversion of projects or folders with more than 1000 lines.", run.Output);
		Assert.False(File.Exists(Path.Combine(targetFolder, "Big.h")), run.Describe());
		// A refused run converted nothing: it leaves no history item.
		Assert.DoesNotContain(sourceFolder + "=", File.ReadAllText(Path.Combine(folder, "settings", "settings.txt")));
	}

	[Fact]
	public void AProjectNamedRelativelyIsNotConvertedIntoItsOwnFolder()
	{
		Directory.CreateDirectory(Path.Combine(folder, "Geometry"));
		File.WriteAllText(Path.Combine(folder, "Geometry", "Counter.cs"), CounterSource);
		File.WriteAllText(Path.Combine(folder, "Geometry", "Geometry.csproj"), "<Project xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\">\n  <ItemGroup>\n    <Compile Include=\"Counter.cs\" />\n  </ItemGroup>\n</Project>\n");

		// Both named relative to the working folder: the project's path is compared with the full
		// path of the target.
		ProgramRun run = RunProgram(Path.Combine("Geometry", "Geometry.csproj"), Path.Combine("Geometry", "cpp"));

		Assert.Contains("The target folder cannot be within the C# folder.", run.Output);
	}

	[Fact]
	public void ATargetFolderThatCannotBeCreatedIsReportedOnTheConsole()
	{
		string sourceFolder = Path.Combine(folder, "src");
		Directory.CreateDirectory(sourceFolder);
		File.WriteAllText(Path.Combine(sourceFolder, "Counter.cs"), CounterSource);
		// A folder cannot be made below a file.
		string blocker = Path.Combine(folder, "blocker.txt");
		File.WriteAllText(blocker, "");

		// The refusal goes to the console; a message box would leave the run waiting for an answer.
		ProgramRun run = RunProgram(sourceFolder, Path.Combine(blocker, "out"));

		Assert.True(run.ExitCode != 0, run.Describe());
		Assert.Contains("The target folder specified could not be created.", run.Output);
	}

	[Fact]
	public void ASettingsBackupGivenLastIsImportedBeforeConverting()
	{
		string source = Path.Combine(folder, "Counter.cs");
		File.WriteAllText(source, CounterSource);
		string header = Path.Combine(folder, "Counter.h");
		// A backup made by File > Export Settings of a program set to C++/CLI.
		string backup = Path.Combine(folder, "Settings.DAT");
		string settingsFolderBefore = DorbevoSettings.SettingsFolder;
		try
		{
			DorbevoSettings.SettingsFolder = Path.Combine(folder, "exported");
			DorbevoSettings.SetOptionValue("Output Language", "CLI");
			DorbevoSettings.ExportToBackupFile(backup);
		}
		finally
		{
			DorbevoSettings.SettingsFolder = settingsFolderBefore;
		}

		// The imported output language (C++/CLI) replaces the one the window read at its start
		// (native).
		ProgramRun run = RunProgram(source, header, backup);

		Assert.True(run.ExitCode == 0, run.Describe());
		Assert.Contains("ref class Counter", File.ReadAllText(header));
	}

	private sealed class ProgramRun
	{
		internal int ExitCode;
		internal string Output;
		internal string Errors;

		internal string Describe()
		{
			return "exit code " + ExitCode.ToString() + Environment.NewLine + "output:" + Environment.NewLine + Output + Environment.NewLine + "errors:" + Environment.NewLine + Errors;
		}
	}

	/// <summary>
	/// Runs the program (the project the tests reference) with the arguments and waits for it to
	/// end; a run that does not end in time (a dialog waiting for an answer, say) fails the test.
	/// </summary>
	private ProgramRun RunProgram(params string[] args)
	{
		string program = typeof(_g20).Assembly.Location;
		string arguments = string.Join(" ", args.Select(Quote));
		ProcessStartInfo start = new ProcessStartInfo();
		if (Type.GetType("Mono.Runtime") != null)
		{
			start.FileName = MonoExecutable();
			start.Arguments = Quote(program) + " " + arguments;
		}
		else
		{
			start.FileName = program;
			start.Arguments = arguments;
		}
		start.UseShellExecute = false;
		start.CreateNoWindow = true;
		start.RedirectStandardOutput = true;
		start.RedirectStandardError = true;
		start.WorkingDirectory = folder;
		start.EnvironmentVariables["CS2CPP_SETTINGS_DIR"] = Path.Combine(folder, "settings");

		using (Process process = Process.Start(start))
		{
			Task<string> output = process.StandardOutput.ReadToEndAsync();
			Task<string> errors = process.StandardError.ReadToEndAsync();
			if (!process.WaitForExit(TimeoutMilliseconds))
			{
				process.Kill();
				process.WaitForExit();
				Assert.True(false, "The program did not end within " + (TimeoutMilliseconds / 1000).ToString() + " seconds (a dialog may be waiting for an answer)." + Environment.NewLine + output.Result + Environment.NewLine + errors.Result);
			}
			process.WaitForExit();
			ProgramRun run = new ProgramRun();
			run.ExitCode = process.ExitCode;
			run.Output = output.Result;
			run.Errors = errors.Result;
			return run;
		}
	}

	private static string MonoExecutable()
	{
		string current = Process.GetCurrentProcess().MainModule.FileName;
		if (Path.GetFileNameWithoutExtension(current).StartsWith("mono", StringComparison.OrdinalIgnoreCase))
			return current;
		return "mono";
	}

	private static string Quote(string argument)
	{
		return "\"" + argument + "\"";
	}
}
