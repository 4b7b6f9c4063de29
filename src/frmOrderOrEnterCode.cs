/// <summary>
/// Shows a modal prompt that offers either to open the ordering page in a browser or to open the
/// registration code dialog. The constructor shows it over the main form and blocks, then passes
/// the flag back through its out parameter. The flag becomes true only when the registration dialog
/// sets its out value, which also closes this form. Close, Escape and the order link leave the flag
/// false.
/// </summary>
internal class frmOrderOrEnterCode : System.Windows.Forms.Form
{
	private System.Windows.Forms.Button cmdClose;
	private System.Windows.Forms.LinkLabel lnkOrder;
	private System.Windows.Forms.Button cmdRegCode;
	private System.Windows.Forms.Label lblRegCode;
	private System.ComponentModel.Container components;
	private bool boolOrderOrEnter;
	internal frmOrderOrEnterCode(out bool OrderOrEnter)
	{
		this.InitializeComponent();
		this.lnkOrder.Text = "Order the Premium Edition of " + App.ProductName;
		this.ShowDialog(AppUI.MainForm);
		OrderOrEnter = this.boolOrderOrEnter;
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
		this.cmdClose = new System.Windows.Forms.Button();
		this.lnkOrder = new System.Windows.Forms.LinkLabel();
		this.cmdRegCode = new System.Windows.Forms.Button();
		this.lblRegCode = new System.Windows.Forms.Label();
		this.SuspendLayout();
		this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.cmdClose.Location = new System.Drawing.Point(429, 71);
		this.cmdClose.Name = "cmdClose";
		this.cmdClose.Size = new System.Drawing.Size(75, 23);
		this.cmdClose.TabIndex = 3;
		this.cmdClose.Text = "Close";
		this.cmdClose.UseVisualStyleBackColor = true;
		this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
		this.lnkOrder.Location = new System.Drawing.Point(12, 12);
		this.lnkOrder.Name = "linkOrder";
		this.lnkOrder.Size = new System.Drawing.Size(494, 17);
		this.lnkOrder.TabIndex = 0;
		this.lnkOrder.TabStop = true;
		this.lnkOrder.Text = "Order the Premium Edition of ...";
		this.lnkOrder.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkOrder_LinkClicked);
		this.cmdRegCode.Location = new System.Drawing.Point(475, 36);
		this.cmdRegCode.Name = "cmdRegCode";
		this.cmdRegCode.Size = new System.Drawing.Size(29, 23);
		this.cmdRegCode.TabIndex = 2;
		this.cmdRegCode.Text = "...";
		this.cmdRegCode.UseVisualStyleBackColor = true;
		this.cmdRegCode.Click += new System.EventHandler(this.cmdRegCode_Click);
		this.lblRegCode.Location = new System.Drawing.Point(12, 40);
		this.lblRegCode.Name = "lblRegCode";
		this.lblRegCode.Size = new System.Drawing.Size(457, 17);
		this.lblRegCode.TabIndex = 1;
		this.lblRegCode.Text = "Enter the registration code you received after ordering:";
		this.AcceptButton = this.lnkOrder;
		this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		this.BackColor = System.Drawing.SystemColors.Control;
		this.CancelButton = this.cmdClose;
		this.ClientSize = new System.Drawing.Size(517, 106);
		this.Controls.Add(this.lblRegCode);
		this.Controls.Add(this.cmdRegCode);
		this.Controls.Add(this.lnkOrder);
		this.Controls.Add(this.cmdClose);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "frmOrderOrEnterCode";
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = "Order Premium Edition or Enter Registration Code";
		this.ResumeLayout(false);
	}
	private void cmdClose_Click(object sender, System.EventArgs e)
	{
		this.Close();
	}
	private void lnkOrder_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
	{
		this.lnkOrder.LinkVisited = true;
		System.Diagnostics.Process.Start(_g20.VendorSite + "/Order/Order.htm");
	}
	[System.Diagnostics.DebuggerHidden]
	private void cmdRegCode_Click(object sender, System.EventArgs e)
	{
		bool boolShowLicenseWhereToEnterCode = _g20._g43.Length > 0 && _g20._g43 != "missing";
		bool booDummy;
		new frmRegistrationCode(AppUI.MainForm, boolShowLicenseWhereToEnterCode, out booDummy);
		if (booDummy)
		{
			this.boolOrderOrEnter = true;
			this.Close();
		}
	}
}
