/*
 * Asks for a project group name in a modal dialog and returns the answer through the constructor's
 * out parameters. The text box starts with the current name; OK accepts a trimmed, non-empty name
 * that no existing group uses, unless it equals the current name. Only OK sets the accepted flag,
 * so any other way of closing yields false and an empty name.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

/// <summary>
/// Lets the user select the name of a project group
/// </summary>
internal class frmProjectGroup : System.Windows.Forms.Form
{
	private bool accepted;
	private string originalName = "", groupName = "";
	private System.Windows.Forms.Button cmdCancel;
	private System.Windows.Forms.Button cmdOK;
	private System.Windows.Forms.TextBox txtGroup;
	private System.Windows.Forms.Label lblGroupName;
	private System.ComponentModel.Container components;

	/// <summary>
	/// The out values are set after the dialog closes: ok mirrors accepted, and newName is empty
	/// unless OK succeeded.
	/// </summary>
	internal frmProjectGroup(System.Windows.Forms.Form owner, out bool ok, string currentName, out string newName)
	{
		InitializeComponent();
		originalName = currentName;
		txtGroup.Text = currentName;
		txtGroup.Focus();
		ShowDialog(owner);
		ok = accepted;
		if (accepted)
		{
			newName = groupName;
		}
		else
		{
			newName = "";
		}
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
		cmdCancel = new System.Windows.Forms.Button();
		cmdOK = new System.Windows.Forms.Button();
		txtGroup = new System.Windows.Forms.TextBox();
		lblGroupName = new System.Windows.Forms.Label();

		SuspendLayout();
		//
		// cmdCancel
		//
		cmdCancel.DialogResult = System.Windows.Forms.DialogResult.OK;
		cmdCancel.Location = new System.Drawing.Point(312, 52);
		cmdCancel.Name = "cmdCancel";
		cmdCancel.Size = new System.Drawing.Size(75, 23);
		cmdCancel.TabIndex = 2;
		cmdCancel.Text = "Cancel";
		cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
		//
		// cmdOK
		//
		cmdOK.Location = new System.Drawing.Point(232, 52);
		cmdOK.Name = "cmdOK";
		cmdOK.Size = new System.Drawing.Size(75, 23);
		cmdOK.TabIndex = 1;
		cmdOK.Text = "OK";
		cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
		//
		// txtGroup
		//
		txtGroup.Location = new System.Drawing.Point(9, 24);
		txtGroup.Name = "txtGroup";
		txtGroup.Size = new System.Drawing.Size(379, 20);
		txtGroup.TabIndex = 1;
		txtGroup.Enter += new System.EventHandler(this.txtGroup_Enter);
		//
		// lblGroupName
		//
		lblGroupName.Location = new System.Drawing.Point(9, 8);
		lblGroupName.Name = "lblGroupName";
		lblGroupName.Size = new System.Drawing.Size(351, 16);
		lblGroupName.TabIndex = 0;
		lblGroupName.Text = "&Project group name:";
		//
		// frmProjectGroup
		//
		AcceptButton = cmdOK;
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
		CancelButton = cmdCancel;
		ClientSize = new System.Drawing.Size(394, 84);
		Controls.Add(txtGroup);
		Controls.Add(lblGroupName);
		Controls.Add(cmdOK);
		Controls.Add(cmdCancel);
		FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		MaximizeBox = false;
		MinimizeBox = false;
		Name = "frmProjectGroup";
		ShowInTaskbar = false;
		StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		Text = "Project Group";
		ResumeLayout(false);
		PerformLayout();

	}

	private void cmdCancel_Click(object sender, System.EventArgs e)
	{
		Close();
	}

	/// <summary>
	/// Example: "  Web " trims to "Web"; if a group "Web" exists and the current name was "Web",
	/// the name is still accepted as unchanged.
	/// </summary>
	private void cmdOK_Click(object sender, System.EventArgs e)
	{
		string name = txtGroup.Text.Trim();
		if (name.Length == 0)
		{
			MessageBox.Show(this, "Enter a name for this project group.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			txtGroup.Focus();
			return;
		}
		if (DorbevoSettings.ProjectGroupExists(name) && name != originalName)
		{
			MessageBox.Show(this, "There is already a group with this name.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			txtGroup.Focus();
			return;
		}
		accepted = true;
		groupName = name;
		Close();
	}

	/// <summary>
	/// Selects the whole name on entry, so typing replaces it.
	/// </summary>
	private void txtGroup_Enter(object sender, System.EventArgs e)
	{
		txtGroup.SelectAll();
	}
}
