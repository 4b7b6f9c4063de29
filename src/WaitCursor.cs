/*
 * Counts nested wait requests. The wait cursor shows while the count is above zero, Remove never
 * takes it below zero, and Reset clears it at once. For example, Add, Add, Remove still shows the
 * wait cursor.
 */
using System.Windows.Forms;
using System.Diagnostics;

internal static class WaitCursor {
 private static int waitCount;
 [DebuggerHidden]
 internal static void Add()
 {
  waitCount++;
  Cursor.Current = Cursors.WaitCursor;
 }
 [DebuggerHidden]
 internal static void Remove()
 {
  waitCount--;
  if (waitCount < 0)
   waitCount = 0;
  if (waitCount == 0)
   Cursor.Current = Cursors.Default;
 }
 [DebuggerHidden]
 internal static void Reset()
 {
  waitCount = 0;
  Cursor.Current = Cursors.Default;
 }
}
