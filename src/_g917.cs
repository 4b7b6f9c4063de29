using System;
using System.Windows.Forms;

/// <summary>
/// Tells the user that a conversion was refused because it is over a Free Edition limit. The
/// notice is shown when the object is created: on the console in command-line mode, otherwise in
/// a message box owned by the main window.
/// </summary>
internal class _g917
{
	internal _g917(string message)
	{
		if (_g20._g26)
			Console.WriteLine(message);
		else
			MessageBox.Show(_g20._g36, message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
	}
}
