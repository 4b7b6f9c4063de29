/*
 * Counts nested busy periods. Add shows the wait cursor, and Remove restores the default cursor
 * only once the count drops back to zero; Reset forces it to zero.
 */
using System.Diagnostics;
using System.Windows.Forms;

internal static class WaitCursor
{
	private static int count;

	[DebuggerHidden]
	internal static void Add()
	{
		count++;
		Cursor.Current = Cursors.WaitCursor;
	}

	[DebuggerHidden]
	internal static void Remove()
	{
		count--;
		if (count < 0)
		{
			count = 0;
		}
		if (count == 0)
		{
			Cursor.Current = Cursors.Default;
		}
	}

	[DebuggerHidden]
	internal static void Reset()
	{
		count = 0;
		Cursor.Current = Cursors.Default;
	}
}
