using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The text part of frmSplash: product name and version, then either "Loading..." (start-up
/// splash) or the details text and an OK button (About box). The About part lies below
/// AboutPartHeight, so the start-up splash shortens its form by that height.
/// </summary>
internal class ctlSplash : UserControl
{
	private Label lblProduct;
	private Label lblVersion;
	private Label lblLoading;
	private TextBox txtDetails;
	private Button cmdOK;
	private Form ownerForm;

	public ctlSplash()
	{
		InitializeComponent();
	}

	/// <summary>
	/// The height of the About part (details and OK button) at the bottom of the control.
	/// </summary>
	internal int AboutPartHeight
	{
		get
		{
			return this.Height - txtDetails.Top;
		}
	}

	internal void Init(Form owner, bool isAbout, string details)
	{
		ownerForm = owner;
		lblProduct.Text = Application.ProductName;
		lblVersion.Text = "Version " + Application.ProductVersion;
		lblLoading.Visible = !isAbout;
		txtDetails.Visible = isAbout;
		cmdOK.Visible = isAbout;
		txtDetails.Text = details ?? "";
		if (isAbout)
		{
			owner.AcceptButton = cmdOK;
			owner.CancelButton = cmdOK;
		}
	}

	private void cmdOK_Click(object sender, EventArgs e)
	{
		ownerForm.Close();
	}

	private void InitializeComponent()
	{
		this.lblProduct = new Label();
		this.lblVersion = new Label();
		this.lblLoading = new Label();
		this.txtDetails = new TextBox();
		this.cmdOK = new Button();
		this.SuspendLayout();
		//
		// lblProduct
		//
		this.lblProduct.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
		this.lblProduct.Location = new Point(0, 4);
		this.lblProduct.Name = "lblProduct";
		this.lblProduct.Size = new Size(452, 24);
		this.lblProduct.TabIndex = 0;
		//
		// lblVersion
		//
		this.lblVersion.Location = new Point(0, 32);
		this.lblVersion.Name = "lblVersion";
		this.lblVersion.Size = new Size(452, 20);
		this.lblVersion.TabIndex = 1;
		//
		// lblLoading
		//
		this.lblLoading.Location = new Point(0, 56);
		this.lblLoading.Name = "lblLoading";
		this.lblLoading.Size = new Size(452, 20);
		this.lblLoading.TabIndex = 2;
		this.lblLoading.Text = "Loading...";
		//
		// txtDetails
		//
		this.txtDetails.Location = new Point(0, 84);
		this.txtDetails.Multiline = true;
		this.txtDetails.Name = "txtDetails";
		this.txtDetails.ReadOnly = true;
		this.txtDetails.ScrollBars = ScrollBars.Vertical;
		this.txtDetails.Size = new Size(452, 82);
		this.txtDetails.TabIndex = 3;
		this.txtDetails.TabStop = false;
		//
		// cmdOK
		//
		this.cmdOK.Location = new Point(377, 172);
		this.cmdOK.Name = "cmdOK";
		this.cmdOK.Size = new Size(75, 23);
		this.cmdOK.TabIndex = 4;
		this.cmdOK.Text = "OK";
		this.cmdOK.Click += new EventHandler(cmdOK_Click);
		//
		// ctlSplash
		//
		this.Controls.Add(this.lblProduct);
		this.Controls.Add(this.lblVersion);
		this.Controls.Add(this.lblLoading);
		this.Controls.Add(this.txtDetails);
		this.Controls.Add(this.cmdOK);
		this.Name = "ctlSplash";
		this.Size = new Size(452, 200);
		this.ResumeLayout(false);
		this.PerformLayout();
	}
}
