/*
 * Handles a UI thread exception by resetting the wait cursor unless a shared flag is set, then
 * passing on a tab-indented message.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

internal class ThreadExceptionHandler {
 [DebuggerHidden]
 internal void OnThreadException(object sender, System.Threading.ThreadExceptionEventArgs args)
 {
  if (!_g20._g26)
   WaitCursor.Reset();
  Exception exception = args.Exception;
  string message = "Exception:" + '\n' + "\t" + exception.Message;
  _g20._g28(message);
 }
}
