/*
 * A modal dialog that reports the latest and current build dates and offers a link. Depending on
 * the edition value and the upgrade flag, it shows one of three layouts. Only the upgrade layout
 * keeps the registration-code button, which opens frmRegCode and rejects a code equal to the
 * current one. An accepted code closes this dialog and is passed on. The close button saves the
 * bypass checkbox when that option is shown.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

internal class frmUpdateAndUpgrade : Form
{
	private string currentRegistrationCode;
	private Button cmdClose;
	private LinkLabel linkUpdateOrUpgrade;
	private Label lblCaption;
	private Button cmdRegCode;
	private Label lblRegCode;
	private Label lblBuildDateOfUserVersion;
	private Label lblLatestBuildDate;
	private Label lblDownloadInstructions;
	private CheckBox chkBypassUpgradeNotification;
	private Container components;

	internal frmUpdateAndUpgrade(Form owner, string productName, bool upgrade, string currentRegistrationCode, string updateUrl, string upgradeUrl, bool showBypassOption)
	{
		InitializeComponent();
		if (upgrade)
		{
			this.Text = productName + " Upgrades";
		}
		else
		{
			this.Text = productName + " Updates";
		}
		chkBypassUpgradeNotification.Visible = showBypassOption;
		this.currentRegistrationCode = currentRegistrationCode;
		lblLatestBuildDate.Text = "The latest available build date is " + _g20._g30 + ".";
		lblBuildDateOfUserVersion.Text = "The build date of the version you are using is " + _g20._g29 + ".";

		// When this matches REGULAR_VERSION, the vendor's demo page is offered and the
		// registration-code controls are hidden.
		if (_g20._g22 == _g2.REGULAR_VERSION)
		{
			// Doubling "&" makes any ampersand in the product name display as a literal character
			// instead of a mnemonic underline.
			lblCaption.Text = "Install the latest Free Edition of " + productName.Replace("&", "&&") + " at:";
			lblDownloadInstructions.Visible = false;
			linkUpdateOrUpgrade.Text = _g20.VendorSite + "/Demo.htm";
			lblRegCode.Visible = false;
			cmdRegCode.Visible = false;
		}
		else if (upgrade)
		{
			lblCaption.Text = "Your one year of updates and support has expired - order an upgrade at:";
			linkUpdateOrUpgrade.Text = upgradeUrl;
			lblDownloadInstructions.Text = "(After ordering enter your new registration code below)";
		}
		else
		{
			lblCaption.Text = "Install the latest build of " + productName.Replace("&", "&&") + " at:";
			lblDownloadInstructions.Visible = false;
			linkUpdateOrUpgrade.Text = updateUrl;
			lblRegCode.Visible = false;
			cmdRegCode.Visible = false;
		}
		ShowDialog(owner);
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
		cmdClose = new Button();
		linkUpdateOrUpgrade = new LinkLabel();
		lblCaption = new Label();
		cmdRegCode = new Button();
		lblRegCode = new Label();
		lblBuildDateOfUserVersion = new Label();
		lblLatestBuildDate = new Label();
		lblDownloadInstructions = new Label();
		chkBypassUpgradeNotification = new CheckBox();
		this.SuspendLayout();
		// cmdClose
		cmdClose.DialogResult = DialogResult.Cancel;
		cmdClose.Location = new Point(441, 135);
		cmdClose.Name = "cmdClose";
		cmdClose.Size = new Size(81, 23);
		cmdClose.TabIndex = 10;
		cmdClose.Text = "Close";
		cmdClose.Click += new EventHandler(cmdClose_Click);
		// linkUpdateOrUpgrade
		linkUpdateOrUpgrade.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
		linkUpdateOrUpgrade.Location = new Point(12, 74);
		linkUpdateOrUpgrade.Name = "linkUpdateOrUpgrade";
		linkUpdateOrUpgrade.Size = new Size(510, 17);
		linkUpdateOrUpgrade.TabIndex = 5;
		linkUpdateOrUpgrade.LinkClicked += new LinkLabelLinkClickedEventHandler(linkUpdateOrUpgrade_LinkClicked);
		// lblCaption
		lblCaption.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
		lblCaption.Location = new Point(12, 56);
		lblCaption.Name = "lblCaption";
		lblCaption.Size = new Size(510, 17);
		lblCaption.TabIndex = 4;
		// cmdRegCode
		cmdRegCode.Location = new Point(202, 114);
		cmdRegCode.Name = "cmdRegCode";
		cmdRegCode.Size = new Size(26, 23);
		cmdRegCode.TabIndex = 8;
		cmdRegCode.Text = "...";
		cmdRegCode.Click += new EventHandler(cmdRegCode_Click);
		// lblRegCode
		lblRegCode.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
		lblRegCode.Location = new Point(12, 118);
		lblRegCode.Name = "lblRegCode";
		lblRegCode.Size = new Size(189, 17);
		lblRegCode.TabIndex = 7;
		lblRegCode.Text = "Enter a new registration code:";
		// lblBuildDateOfUserVersion
		lblBuildDateOfUserVersion.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
		lblBuildDateOfUserVersion.Location = new Point(12, 33);
		lblBuildDateOfUserVersion.Name = "lblBuildDateOfUserVersion";
		lblBuildDateOfUserVersion.Size = new Size(510, 17);
		lblBuildDateOfUserVersion.TabIndex = 1;
		// lblLatestBuildDate
		lblLatestBuildDate.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
		lblLatestBuildDate.Location = new Point(12, 10);
		lblLatestBuildDate.Name = "lblLatestBuildDate";
		lblLatestBuildDate.Size = new Size(510, 17);
		lblLatestBuildDate.TabIndex = 0;
		// lblDownloadInstructions
		lblDownloadInstructions.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
		lblDownloadInstructions.Location = new Point(12, 92);
		lblDownloadInstructions.Name = "lblDownloadInstructions";
		lblDownloadInstructions.Size = new Size(510, 17);
		lblDownloadInstructions.TabIndex = 6;
		lblDownloadInstructions.Text = "(Download the new build, exit this application, and replace the .exe file)";
		// chkBypassUpgradeNotification
		chkBypassUpgradeNotification.AutoSize = true;
		chkBypassUpgradeNotification.Location = new Point(15, 143);
		chkBypassUpgradeNotification.Name = "chkBypassUpgradeNotification";
		chkBypassUpgradeNotification.Size = new Size(181, 17);
		chkBypassUpgradeNotification.TabIndex = 9;
		chkBypassUpgradeNotification.Text = "Don't show this notification again";
		chkBypassUpgradeNotification.UseVisualStyleBackColor = true;
		// frmUpdateAndUpgrade
		AcceptButton = linkUpdateOrUpgrade;
		this.AutoScaleMode = AutoScaleMode.None;
		CancelButton = cmdClose;
		ClientSize = new Size(530, 165);
		this.Controls.Add(chkBypassUpgradeNotification);
		this.Controls.Add(lblDownloadInstructions);
		this.Controls.Add(lblLatestBuildDate);
		this.Controls.Add(lblBuildDateOfUserVersion);
		this.Controls.Add(lblRegCode);
		this.Controls.Add(cmdRegCode);
		this.Controls.Add(lblCaption);
		this.Controls.Add(linkUpdateOrUpgrade);
		this.Controls.Add(cmdClose);
		FormBorderStyle = FormBorderStyle.FixedDialog;
		MaximizeBox = false;
		MinimizeBox = false;
		this.Name = "frmUpdateAndUpgrade";
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterScreen;
		this.Text = "Updates";
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	private void cmdClose_Click(object sender, EventArgs e)
	{
		// The setting is written only when the checkbox is shown. Escape also runs this handler
		// through CancelButton, but closing with the title bar does not.
		if (chkBypassUpgradeNotification.Visible)
		{
			OptionsManager.BypassNotification = chkBypassUpgradeNotification.Checked;
		}
		Close();
	}

	private void linkUpdateOrUpgrade_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		linkUpdateOrUpgrade.LinkVisited = true;
		// The link's own text is passed to the shell, so it must be a URL or path that
		// Process.Start can open.
		Process.Start(linkUpdateOrUpgrade.Text);
	}

	private void cmdRegCode_Click(object sender, EventArgs e)
	{
		bool codeEntered;
		string code;
		new frmRegCode(true, out codeEntered, out code).Dispose();
		if (!codeEntered)
		{
			return;
		}

		string registrationCode, registrationName;
		// Only the code part is compared with the current code; the name part is passed along with
		// it.
		CommonUtilities.SplitQualifiedName(code, out registrationCode, out registrationName);
		if (registrationCode == currentRegistrationCode)
		{
			MessageBox.Show(this, "Enter the new registration code you received after ordering the upgrade.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			return;
		}

		// The dialog closes before the new code and name are handed to _g20._g48.
		Close();
		_g20._g48(registrationCode, registrationName, true);
	}
}
