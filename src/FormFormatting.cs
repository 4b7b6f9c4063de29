/*
 * Saves and restores window geometry through per-user settings. RestoreForm and SaveForm keep the
 * main window's maximized state and its full bounds under fixed keys. RestoreFormSize and
 * SaveFormSize keep only width and height, under keys built from each form's Name. Bounds are
 * written only while a window is in the Normal state.
 */
using System.Drawing;
using System.Windows.Forms;

internal static class FormFormatting
{
	#region Save/Restore location
	private const string c_FormStateName = "Main Window State";
	private const string c_MainLeft = "Main Window Left";
	private const string c_MainTop = "Main Window Top";
	private const string c_MainWidth = "Main Window Width";
	private const string c_MainHeight = "Main Window Height";

	internal static void RestoreForm(Form frm)
	{
		// Any stored state other than "Maximized" restores explicit bounds. This includes
		// "Minimized", which SaveForm can store from WindowState.ToString().
		string WindowsState = DorbevoSettings.GetUserValue(c_FormStateName, "Normal");
		if (WindowsState == "Maximized")
		{
			frm.WindowState = FormWindowState.Maximized;
		}
		else
		{
			// When nothing is stored, the size falls back to the form's minimum size. int.Parse
			// throws if a stored value is not an integer.
			frm.Width = int.Parse(DorbevoSettings.GetUserValue(c_MainWidth, frm.MinimumSize.Width.ToString()));
			frm.Height = int.Parse(DorbevoSettings.GetUserValue(c_MainHeight, frm.MinimumSize.Height.ToString()));

			Rectangle workingArea = Screen.PrimaryScreen.WorkingArea;

			// The saved Left is applied only if the whole form fits inside the primary screen's
			// working area. This uses the width restored just above, so size must be set before
			// position. With an area of 0..1920 and a width of 800, Left 1100 fits (1900) but 1200
			// does not (2000), and the form keeps its current Left.
			int tryLeft = int.Parse(DorbevoSettings.GetUserValue(c_MainLeft, frm.Left.ToString()));
			if (tryLeft >= workingArea.Left && tryLeft + frm.Width <= workingArea.Left + workingArea.Width)
			{
				frm.Left = tryLeft;
			}
			int tryTop = int.Parse(DorbevoSettings.GetUserValue(c_MainTop, frm.Top.ToString()));
			if (tryTop >= workingArea.Top && tryTop + frm.Height <= workingArea.Top + workingArea.Height)
			{
				frm.Top = tryTop;
			}
		}
	}

	internal static void SaveForm(Form frm)
	{
		DorbevoSettings.SetUserValue(c_FormStateName, frm.WindowState.ToString());
		// The state is always saved, but bounds are saved only in Normal. This way a maximized or
		// minimized size never replaces the remembered normal bounds.
		if (frm.WindowState == FormWindowState.Normal)
		{
			DorbevoSettings.SetUserValue(c_MainLeft, frm.Left.ToString());
			DorbevoSettings.SetUserValue(c_MainTop, frm.Top.ToString());
			DorbevoSettings.SetUserValue(c_MainWidth, frm.Width.ToString());
			DorbevoSettings.SetUserValue(c_MainHeight, frm.Height.ToString());
		}
	}

	/// <summary>
	/// Forms that share a Name share one stored size.
	/// </summary>
	private static string c_FormName(Form frm)
	{
		return frm.Name + ".width";
	}

	private static string c_FormName2(Form frm)
	{
		return frm.Name + ".height";
	}

	internal static void RestoreFormSize(Form Frm)
	{
		// The default "0" and the "larger than current" test mean a stored size can only grow a
		// form, never shrink it below its designed size.
		int w = int.Parse(DorbevoSettings.GetUserValue(c_FormName(Frm), "0"));
		if (w > Frm.Width)
		{
			Frm.Width = w;
		}
		int h = int.Parse(DorbevoSettings.GetUserValue(c_FormName2(Frm), "0"));
		if (h > Frm.Height)
		{
			Frm.Height = h;
		}
	}

	internal static void SaveFormSize(Form Frm)
	{
		// Fixed-border forms never record a size.
		if (Frm.FormBorderStyle != FormBorderStyle.Sizable)
		{
			return;
		}
		if (Frm.WindowState == FormWindowState.Normal)
		{
			DorbevoSettings.SetUserValue(c_FormName(Frm), Frm.Width.ToString());
			DorbevoSettings.SetUserValue(c_FormName2(Frm), Frm.Height.ToString());
		}
	}
	#endregion
}
