/*
 * A form with no controls and no behaviour of its own.
 */
using System.Windows.Forms;

internal class frmEmpty : Form
{
	public frmEmpty()
	{
	}
}
