using System;
using System.Windows.Forms;

/// <summary>
/// The program's start: attaches the handler of exceptions on the UI thread, shows the splash
/// while the main window loads, then runs the main window. With arguments it runs them as a
/// command line instead (RunCommandLine).
/// </summary>
static class AppStart
{
	[STAThread]
	static void Main(string[] args)
	{
		Application.EnableVisualStyles();
		Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
		Application.ThreadException += new ThreadExceptionHandler().OnThreadException;

		if (args.Length > 0)
		{
			RunCommandLine(args);
			return;
		}

		Application.Run(CreateMainWindow());
	}

	/// <summary>
	/// Shows the splash while the main window is built, and returns the main window (not yet shown).
	/// </summary>
	internal static cs2cpp.frmMain CreateMainWindow()
	{
		frmSplash splash = new frmSplash(null, false, "");
		// Lets the splash paint before the main window is built.
		Application.DoEvents();
		try
		{
			return new cs2cpp.frmMain();
		}
		finally
		{
			splash.Close();
		}
	}

	/// <summary>
	/// A command-line run (see cs2cpp.frmMain.RunCommandLine): console mode is set first, so the
	/// messages go to the console (_g20._g26 attaches the parent console); the main window is
	/// created as at a normal start but not shown, unless the command line only loads a project
	/// into it. The process ends with exit code 0 on success and 1 on failure (Environment.ExitCode).
	/// </summary>
	private static void RunCommandLine(string[] args)
	{
		_g20._g26 = true;
		AppUI.IsConsoleMode = true;
		cs2cpp.frmMain mainForm = null;
		try
		{
			mainForm = new cs2cpp.frmMain();
			if (mainForm.RunCommandLine(args))
			{
				AppUI.IsConsoleMode = false;
				Application.Run(mainForm);
			}
		}
		catch (Exception ex)
		{
			Console.Error.WriteLine(ex.ToString());
			AppUI.SetErrorExitCode();
		}
		finally
		{
			if (mainForm != null)
				mainForm.Dispose();
		}
	}
}
