/*
 * A progress dialog for an operation that the caller polls. When the form is activated, it calls
 * the delegate on the UI thread, advances the bar every 200 ms until the delegate returns true,
 * and then closes itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

internal class frmWait : Form
{
	private WaitCompletedDelegate waitCompleted;
	private ProgressBar pgWait;
	private Label lblWait;
	private Container components;

	internal frmWait(string caption, string message, WaitCompletedDelegate waitCompleted)
	{
		InitializeComponent();
		this.waitCompleted = waitCompleted;
		pgWait.Maximum = 10;
		this.Text = caption;
		lblWait.Text = message;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		pgWait = new ProgressBar();
		lblWait = new Label();
		this.SuspendLayout();
		// pgWait
		pgWait.Location = new Point(8, 32);
		pgWait.Name = "pgWait";
		pgWait.Size = new Size(422, 20);
		pgWait.TabIndex = 0;
		// lblWait
		lblWait.Location = new Point(8, 8);
		lblWait.Name = "lblWait";
		lblWait.Size = new Size(430, 20);
		lblWait.TabIndex = 1;
		lblWait.Text = "<wait message>";
		// frmWait
		this.AutoScaleMode = AutoScaleMode.None;
		ClientSize = new Size(439, 60);
		ControlBox = false;
		this.Controls.Add(lblWait);
		this.Controls.Add(pgWait);
		FormBorderStyle = FormBorderStyle.FixedDialog;
		MaximizeBox = false;
		MinimizeBox = false;
		this.Name = "frmWait";
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterScreen;
		this.Text = "frmWait";
		Activated += new EventHandler(frmWait_Activated);
		this.ResumeLayout(false);
	}

	private void frmWait_Activated(object sender, EventArgs e)
	{
		// The loop holds the UI thread, so the form can receive no input until the delegate
		// returns true.
		while (!waitCompleted.Invoke())
		{
			// The bar cycles from 1 to 10. For example, a value of 9 gives 10 % 10 = 0, which is
			// shown as 10, and a value of 10 gives 11 % 10 = 1.
			int next = (pgWait.Value + 1) % pgWait.Maximum;
			pgWait.Value = next == 0 ? pgWait.Maximum : next;
			// Refresh forces an immediate repaint, because no messages are processed while the
			// loop runs.
			this.Refresh();
			Thread.Sleep(200);
		}
		Close();
	}
}

/// <summary>
/// Polled by frmWait until it returns true, which closes the dialog.
/// </summary>
internal delegate bool WaitCompletedDelegate();
