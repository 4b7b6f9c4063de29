/*
 * Saves and restores the main window's state, position and size and the options dialog's size in
 * the user settings. When restoring the main window, a saved "Maximized" state takes priority.
 * Otherwise the width and height are applied first, so the later bounds checks on left and top use
 * the restored size. Saving records the window state every time, but records the bounds only while
 * the window is Normal. A maximized or minimized window therefore leaves the last normal bounds in
 * place.
 */
using System.Drawing;
using System.Windows.Forms;

internal static class _g15
{
	private const string WindowStateKey = "Main Window State";
	private const string WindowLeftKey = "Main Window Left";
	private const string WindowTopKey = "Main Window Top";
	private const string WindowWidthKey = "Main Window Width";
	private const string WindowHeightKey = "Main Window Height";

	private const string OptionsWidthKey = "Options width";
	private const string OptionsHeightKey = "Options height";
	internal static void _g16 (Form form)
	{
		string state = DorbevoSettings.GetUserValue (WindowStateKey, "Normal");
		// Maximizing skips restoring the bounds, because a maximized window ignores them.
		if (state == "Maximized")
		{
			form.WindowState = FormWindowState.Maximized;
			return;
		}
		form.Width = _g1213._g1229 (DorbevoSettings.GetUserValue (WindowWidthKey, form.Width.ToString ()));
		form.Height = _g1213._g1229 (DorbevoSettings.GetUserValue (WindowHeightKey, form.Height.ToString ()));

		Rectangle workingArea = Screen.PrimaryScreen.WorkingArea;
		int left = _g1213._g1229 (DorbevoSettings.GetUserValue (WindowLeftKey, form.Left.ToString ()));
		// The saved left is used only if the whole window fits across the primary screen's working
		// area. For example, with a working area at 0 and 1920 wide and a window 800 wide, a saved
		// left of 1200 ends at 2000 and is ignored.
		if (left >= workingArea.Left && left + form.Width <= workingArea.Left + workingArea.Width)
			form.Left = left;
		int top = _g1213._g1229 (DorbevoSettings.GetUserValue (WindowTopKey, form.Top.ToString ()));
		if (top >= workingArea.Top && top + form.Height <= workingArea.Top + workingArea.Height)
			form.Top = top;
	}

	internal static void _g17 (Form form)
	{
		DorbevoSettings.SetUserValue (WindowStateKey, form.WindowState.ToString ());
		if (form.WindowState == FormWindowState.Normal)
		{
			DorbevoSettings.SetUserValue (WindowLeftKey, form.Left.ToString ());
			DorbevoSettings.SetUserValue (WindowTopKey, form.Top.ToString ());
			DorbevoSettings.SetUserValue (WindowWidthKey, form.Width.ToString ());
			DorbevoSettings.SetUserValue (WindowHeightKey, form.Height.ToString ());
		}
	}

	internal static void _g18 (Form optionsForm)
	{
		// The default of "0" means a missing value never changes the dialog. A saved size only
		// enlarges the dialog and never shrinks it below its current size.
		int width = _g1213._g1229 (DorbevoSettings.GetUserValue (OptionsWidthKey, "0"));
		if (width > optionsForm.Width)
			optionsForm.Width = width;
		int height = _g1213._g1229 (DorbevoSettings.GetUserValue (OptionsHeightKey, "0"));
		if (height > optionsForm.Height)
			optionsForm.Height = height;
	}

	internal static void _g19 (Form optionsForm)
	{
		DorbevoSettings.SetUserValue (OptionsHeightKey, optionsForm.Height.ToString ());
		DorbevoSettings.SetUserValue (OptionsWidthKey, optionsForm.Width.ToString ());
	}
}
