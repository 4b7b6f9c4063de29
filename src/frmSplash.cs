/*
 * Splash and About window. The constructor builds the designer layout, hands itself and the
 * details text to the ctlSplash control, then shows itself either as a modal About box or as a
 * topmost, non-modal loading screen.
 */
using System.Windows.Forms;

/// <summary>
/// Used when starting CS to C++ Converter.
/// </summary>
using System;
using System.Drawing;
using System.ComponentModel;


class frmSplash : System.Windows.Forms.Form
{
	private System.Windows.Forms.PictureBox pictureBox1;
	private ctlSplash ctlSplash1;


	/// <summary>
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.Container components = null;

	public frmSplash(Form owner, bool isAbout, string details)
	{
		// Required for Windows Form Designer support

		InitializeComponent();
		this.ctlSplash1.Init(this, isAbout, details);
		if (isAbout)
		{
			this.Text = "About C# to C++ Converter";
			TopMost = false;
			// ShowDialog blocks inside the constructor until the About box is closed.
			ShowDialog(owner);
		}
		else
		{
			this.Text = "Loading C# to C++ Converter...";
			TopMost = true;
			ControlBox = false;
			// In loading mode the form is shortened by the control's AboutPartHeight, which cuts
			// that part off. Refresh paints at once, since Show alone only queues painting.
			this.Height -= ctlSplash1.AboutPartHeight;
			this.Show();
			this.Refresh();
		}
	}

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		// Releases the designer's component container before the base form disposes itself.
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	#region Windows Form Designer generated code
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSplash));
		this.pictureBox1 = new System.Windows.Forms.PictureBox();
		this.ctlSplash1 = new ctlSplash();
			((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
		this.SuspendLayout();
		// 
		// pictureBox1
		// 
		pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		pictureBox1.Image = ((System.Drawing.Image)resources.GetObject("pictureBox1.Image"));
		pictureBox1.Location = new System.Drawing.Point(8, 8);
		pictureBox1.Name = "pictureBox1";
		pictureBox1.Size = new System.Drawing.Size(452, 65);
		pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
		pictureBox1.TabIndex = 3;
		pictureBox1.TabStop = false;
		// 
		// ctlSplash1
		// 
		ctlSplash1.Location = new System.Drawing.Point(8, 79);
		ctlSplash1.Name = "ctlSplash1";
		ctlSplash1.Size = new System.Drawing.Size(452, 200);
		ctlSplash1.TabIndex = 4;
		// 
		// frmSplash
		// 
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
		this.BackColor = System.Drawing.SystemColors.Control;
		this.ClientSize = new System.Drawing.Size(469, 281);
		this.Controls.Add(this.ctlSplash1);
		this.Controls.Add(this.pictureBox1);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "frmSplash";
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = "C# to C++ Converter";
			((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();

	}
	#endregion
}
