using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The main window and the message, question, file and font dialogs that the conversion code and
/// the option forms show.
/// </summary>
internal static partial class AppUI
{
	/// <summary>
	/// The main window; frmMain sets it when it is created. The owner of the program's dialogs.
	/// </summary>
	internal static cs2cpp.frmMain MainForm { get; set; }

	internal static void DisplayMessageBox(string message)
	{
		DisplayMessageBox(MainForm, message);
	}

	internal static void DisplayMessageBox(IWin32Window owner, string message)
	{
		MessageBox.Show(owner, message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
	}

	/// <summary>
	/// Asks a yes/no question; true when the user answers Yes. With defaultToNo the No button has
	/// the focus, so Enter declines.
	/// </summary>
	internal static bool DisplayContinueOrCancel(IWin32Window owner, string message, bool defaultToNo)
	{
		MessageBoxDefaultButton defaultButton = defaultToNo ? MessageBoxDefaultButton.Button2 : MessageBoxDefaultButton.Button1;
		return MessageBox.Show(owner, message, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, defaultButton) == DialogResult.Yes;
	}

	/// <summary>
	/// Shows an open-file dialog; the chosen path, or "" when cancelled. initialFolder is used
	/// only when it exists.
	/// </summary>
	internal static string OpenFileSelected(string title, string filter, string defaultExtension, string initialFolder, string fileName, IWin32Window owner)
	{
		using (OpenFileDialog dialog = new OpenFileDialog())
		{
			dialog.CheckFileExists = true;
			return ShowFileDialog(dialog, title, filter, defaultExtension, initialFolder, fileName, owner);
		}
	}

	private static string ShowFileDialog(FileDialog dialog, string title, string filter, string defaultExtension, string initialFolder, string fileName, IWin32Window owner)
	{
		dialog.Title = title;
		dialog.Filter = filter;
		dialog.DefaultExt = defaultExtension;
		dialog.AddExtension = true;
		dialog.RestoreDirectory = true;
		dialog.FileName = fileName;
		if (initialFolder.Length > 0 && System.IO.Directory.Exists(initialFolder))
			dialog.InitialDirectory = initialFolder;
		if (dialog.ShowDialog(owner) == DialogResult.OK)
			return dialog.FileName;
		return "";
	}

	/// <summary>
	/// Lets the user pick a font, starting from current; null when cancelled.
	/// </summary>
	internal static Font GetFont(Font current, IWin32Window owner)
	{
		using (FontDialog dialog = new FontDialog())
		{
			dialog.Font = current;
			dialog.ShowEffects = false;
			if (dialog.ShowDialog(owner) == DialogResult.OK)
				return dialog.Font;
			return null;
		}
	}

	/// <summary>
	/// The font stored under the three option keys (family name, FontStyle text, size), or null
	/// when none is stored or the stored values do not make a font.
	/// </summary>
	internal static Font GetFontFromSettings(string familyKey, string styleKey, string sizeKey)
	{
		string family = DorbevoSettings.GetOptionValue(familyKey, "");
		if (family.Length == 0)
			return null;
		try
		{
			FontStyle style = (FontStyle)Enum.Parse(typeof(FontStyle), DorbevoSettings.GetOptionValue(styleKey, "Regular"));
			float size = float.Parse(DorbevoSettings.GetOptionValue(sizeKey, "9"));
			return new Font(family, size, style);
		}
		catch (Exception)
		{
			return null;
		}
	}

	/// <summary>
	/// Makes the process end with exit code 1, for a command-line run that had failures.
	/// </summary>
	internal static void SetErrorExitCode()
	{
		Environment.ExitCode = 1;
	}

	/// <summary>
	/// The one help routine: shows a topic of the local help file, the .chm beside the program
	/// (e.g. "html\hs20.htm"). Nothing is fetched from the internet; without the help file a
	/// message tells where it was looked for.
	/// </summary>
	internal static void ShowHelp(string topic)
	{
		string helpFile = System.IO.Path.ChangeExtension(Application.ExecutablePath, ".chm");
		if (!System.IO.File.Exists(helpFile))
		{
			DisplayMessageBox("The help file " + helpFile + " was not found.");
			return;
		}
		Help.ShowHelp(MainForm, helpFile, HelpNavigator.Topic, topic);
	}

	/// <summary>
	/// Prepares the help link of an options form: a hand cursor and a tool tip naming the form.
	/// The link's click handler calls ShowHelp.
	/// </summary>
	internal static void SetupHelpLink(LinkLabel link, Form owner)
	{
		link.Cursor = Cursors.Hand;
		new ToolTip().SetToolTip(link, "Help on " + owner.Text);
	}

	/// <summary>
	/// True when the program runs from the command line: messages then go to the console and no
	/// dialog is shown.
	/// </summary>
	internal static bool IsConsoleMode;

	/// <summary>
	/// Shows the message in a message box, or writes it to the console in console mode.
	/// </summary>
	internal static void DisplayToMessageBoxOrConsole(string message)
	{
		if (IsConsoleMode)
		{
			Console.WriteLine(message);
		}
		else
		{
			DisplayMessageBox(message);
		}
	}
}
