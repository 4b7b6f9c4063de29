/*
 * Asks for a registration code modally. The constructor shows the dialog and returns through out
 * parameters whether OK was pressed and the trimmed text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

internal class frmRegCode : Form
{
	private bool ok;
	private TextBox txtRegCode;
	private Label lblRegCode;
	private Button cmdOK;
	private Button cmdCancel;
	private Container components;
	private string regCode = "";

	internal frmRegCode(bool newCode, out bool codeEntered, out string code)
	{
		InitializeComponent();
		this.Text = Application.ProductName + " Registration Code";
		if (newCode)
		{
			lblRegCode.Text = "&Enter your new registration code:";
		}
		else
		{
			lblRegCode.Text = "&Enter your registration code:";
		}
		txtRegCode.Focus();
		ShowDialog();
		// Only cmdOK_Click sets ok. Closing with Cancel, Escape or the title bar leaves it false
		// and leaves the code empty.
		codeEntered = ok;
		code = regCode;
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
		txtRegCode = new TextBox();
		lblRegCode = new Label();
		cmdOK = new Button();
		cmdCancel = new Button();
		this.SuspendLayout();
		// txtRegCode
		txtRegCode.Location = new Point(8, 28);
		txtRegCode.MaxLength = 21;
		txtRegCode.Name = "txtRegCode";
		txtRegCode.Size = new Size(315, 20);
		txtRegCode.TabIndex = 1;
		// lblRegCode
		lblRegCode.Location = new Point(8, 8);
		lblRegCode.Name = "lblRegCode";
		lblRegCode.Size = new Size(315, 16);
		lblRegCode.TabIndex = 0;
		lblRegCode.Text = "&Enter your ... registration code:";
		// cmdOK
		cmdOK.DialogResult = DialogResult.OK;
		cmdOK.Location = new Point(168, 57);
		cmdOK.Name = "cmdOK";
		cmdOK.Size = new Size(75, 23);
		cmdOK.TabIndex = 2;
		cmdOK.Text = "OK";
		cmdOK.Click += new EventHandler(cmdOK_Click);
		// cmdCancel
		cmdCancel.DialogResult = DialogResult.Cancel;
		cmdCancel.Location = new Point(248, 57);
		cmdCancel.Name = "cmdCancel";
		cmdCancel.Size = new Size(75, 23);
		cmdCancel.TabIndex = 3;
		cmdCancel.Text = "Cancel";
		cmdCancel.Click += new EventHandler(cmdCancel_Click);
		// frmRegCode
		AcceptButton = cmdOK;
		this.AutoScaleMode = AutoScaleMode.None;
		CancelButton = cmdCancel;
		ClientSize = new Size(328, 88);
		this.Controls.Add(cmdCancel);
		this.Controls.Add(cmdOK);
		this.Controls.Add(lblRegCode);
		this.Controls.Add(txtRegCode);
		FormBorderStyle = FormBorderStyle.FixedDialog;
		MaximizeBox = false;
		MinimizeBox = false;
		this.Name = "frmRegCode";
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterScreen;
		this.Text = "... Registration Code";
		TopMost = true;
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	private void cmdOK_Click(object sender, EventArgs e)
	{
		// Trimmed before it is returned. MaxLength 21 limits only the raw text typed.
		regCode = txtRegCode.Text.Trim();
		ok = true;
	}

	private void cmdCancel_Click(object sender, EventArgs e)
	{
		Close();
	}
}
