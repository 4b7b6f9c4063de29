/*
 * A dialog for managing named project groups and the source-project and converted-folder pairs
 * stored in each group. The constructor relabels the two list columns for the current source and
 * target languages, fills the group combo and then shows itself modally. Picking a group refills
 * the list from DorbevoSettings. Each button reads SelectedGroup and asks the user to pick a group
 * when it is empty, except Add Group. Each change is written to DorbevoSettings first, and then
 * the combo or the list is rebuilt from it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using frmAddProject = AddProjectToGroupForm;
using frmGroupName = frmProjectGroup;

internal class frmProjectGroups : Form
{
	private string helpTopic;
	private Label label2;
	private Button cmdClose;
	private ColumnHeader colSourceProject;
	private ColumnHeader colConvertedFolder;
	private ComboBox cboGroups;
	private Label label1;
	private Button cmdAddProject;
	private ListView lsvProjects;
	private Button cmdDeleteProject;
	private Button cmdDeleteGroup;
	private Button cmdRenameGroup;
	private Button cmdAddGroup;
	private LinkLabel linkHelp;
	private IContainer components;

	/// <summary>
	/// Once construction finishes, the dialog has already been shown and closed. Languages not
	/// matched by the switches keep the designer's column captions.
	/// </summary>
	internal frmProjectGroups(Form owner, string helpTopic)
	{
		InitializeComponent();
		this.helpTopic = helpTopic;

		CodeLanguage sourceLanguage = CSharpSource.SourceCodeType;
		switch (sourceLanguage)
		{
			case CodeLanguage.VBCode:
				colSourceProject.Text = "VB Project";
				break;
			case CodeLanguage.CSharpCode:
				colSourceProject.Text = "C# Project";
				break;
		}

		switch (CSharpSource.TargetCodeType)
		{
			case CodeLanguage.VBCode:
				colConvertedFolder.Text = "Converted VB Project Folder";
				break;
			case CodeLanguage.CSharpCode:
				colConvertedFolder.Text = "Converted C# Project Folder";
				break;
			case CodeLanguage.CPlusCode:
				colConvertedFolder.Text = "Converted C++ File Folder";
				break;
			case CodeLanguage.JavaCode:
				colConvertedFolder.Text = "Converted Java File Folder";
				break;
		}

		LoadGroups();
		// Blocks until the user closes the dialog.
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
		ComponentResourceManager resources = new ComponentResourceManager(typeof(frmProjectGroups));
		label2 = new Label();
		lsvProjects = new ListView();
		colSourceProject = new ColumnHeader();
		colConvertedFolder = new ColumnHeader();
		cmdClose = new Button();
		cmdAddProject = new Button();
		cmdDeleteProject = new Button();
		cboGroups = new ComboBox();
		label1 = new Label();
		cmdDeleteGroup = new Button();
		cmdRenameGroup = new Button();
		cmdAddGroup = new Button();
		linkHelp = new LinkLabel();
		this.SuspendLayout();
		// label2
		label2.Location = new Point(8, 84);
		label2.Name = "label2";
		label2.Size = new Size(196, 16);
		label2.TabIndex = 5;
		label2.Text = "Projects in &group:";
		// lsvProjects
		lsvProjects.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		lsvProjects.Columns.AddRange(new ColumnHeader[] { colSourceProject, colConvertedFolder });
		lsvProjects.FullRowSelect = true;
		lsvProjects.HeaderStyle = ColumnHeaderStyle.Nonclickable;
		lsvProjects.Location = new Point(8, 100);
		lsvProjects.MultiSelect = false;
		lsvProjects.Name = "lsvProjects";
		lsvProjects.Size = new Size(489, 160);
		lsvProjects.Sorting = SortOrder.Ascending;
		lsvProjects.TabIndex = 6;
		lsvProjects.UseCompatibleStateImageBehavior = false;
		lsvProjects.View = View.Details;
		// colSourceProject
		colSourceProject.Text = "Source Project";
		colSourceProject.Width = 242;
		// colConvertedFolder
		colConvertedFolder.Text = "Converted Project Folder";
		colConvertedFolder.Width = 246;
		// cmdClose
		cmdClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		cmdClose.DialogResult = DialogResult.OK;
		cmdClose.Location = new Point(503, 236);
		cmdClose.Name = "cmdClose";
		cmdClose.Size = new Size(98, 23);
		cmdClose.TabIndex = 9;
		cmdClose.Text = "Close";
		cmdClose.Click += new EventHandler(cmdClose_Click);
		// cmdAddProject
		cmdAddProject.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		cmdAddProject.Location = new Point(503, 100);
		cmdAddProject.Name = "cmdAddProject";
		cmdAddProject.Size = new Size(98, 23);
		cmdAddProject.TabIndex = 7;
		cmdAddProject.Text = "&Add Project";
		cmdAddProject.Click += new EventHandler(cmdAddProject_Click);
		// cmdDeleteProject
		cmdDeleteProject.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		cmdDeleteProject.Location = new Point(503, 129);
		cmdDeleteProject.Name = "cmdDeleteProject";
		cmdDeleteProject.Size = new Size(98, 23);
		cmdDeleteProject.TabIndex = 8;
		cmdDeleteProject.Text = "&Delete Project";
		cmdDeleteProject.Click += new EventHandler(cmdDeleteProject_Click);
		// cboGroups
		cboGroups.DropDownStyle = ComboBoxStyle.DropDownList;
		cboGroups.Location = new Point(8, 24);
		cboGroups.Name = "cboGroups";
		cboGroups.Size = new Size(309, 21);
		cboGroups.Sorted = true;
		cboGroups.TabIndex = 1;
		cboGroups.SelectedIndexChanged += new EventHandler(cboGroups_SelectedIndexChanged);
		// label1
		label1.Location = new Point(8, 8);
		label1.Name = "label1";
		label1.Size = new Size(196, 16);
		label1.TabIndex = 0;
		label1.Text = "&Project groups:";
		// cmdDeleteGroup
		cmdDeleteGroup.Location = new Point(104, 52);
		cmdDeleteGroup.Name = "cmdDeleteGroup";
		cmdDeleteGroup.Size = new Size(100, 23);
		cmdDeleteGroup.TabIndex = 3;
		cmdDeleteGroup.Text = "Delete Group";
		cmdDeleteGroup.Click += new EventHandler(cmdDeleteGroup_Click);
		// cmdRenameGroup
		cmdRenameGroup.Location = new Point(210, 52);
		cmdRenameGroup.Name = "cmdRenameGroup";
		cmdRenameGroup.Size = new Size(107, 23);
		cmdRenameGroup.TabIndex = 4;
		cmdRenameGroup.Text = "Rename Group";
		cmdRenameGroup.Click += new EventHandler(cmdRenameGroup_Click);
		// cmdAddGroup
		cmdAddGroup.Location = new Point(8, 52);
		cmdAddGroup.Name = "cmdAddGroup";
		cmdAddGroup.Size = new Size(90, 23);
		cmdAddGroup.TabIndex = 2;
		cmdAddGroup.Text = "Add Group";
		cmdAddGroup.Click += new EventHandler(cmdAddGroup_Click);
		// linkHelp
		linkHelp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		linkHelp.Image = (Image)resources.GetObject("linkHelp.Image");
		linkHelp.Location = new Point(583, 8);
		linkHelp.Name = "linkHelp";
		linkHelp.Size = new Size(16, 16);
		linkHelp.TabIndex = 27;
		linkHelp.Click += new EventHandler(linkHelp_Click);
		// frmProjectGroups
		this.AutoScaleMode = AutoScaleMode.None;
		CancelButton = cmdClose;
		ClientSize = new Size(605, 268);
		this.Controls.Add(linkHelp);
		this.Controls.Add(cmdAddGroup);
		this.Controls.Add(cmdRenameGroup);
		this.Controls.Add(cmdDeleteGroup);
		this.Controls.Add(label1);
		this.Controls.Add(cboGroups);
		this.Controls.Add(cmdDeleteProject);
		this.Controls.Add(cmdAddProject);
		this.Controls.Add(cmdClose);
		this.Controls.Add(label2);
		this.Controls.Add(lsvProjects);
		MinimizeBox = false;
		this.MinimumSize = new Size(400, 250);
		this.Name = "frmProjectGroups";
		ShowIcon = false;
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterScreen;
		this.Text = "Project Conversion Groups";
		this.ResumeLayout(false);
	}

	private void cmdClose_Click(object sender, EventArgs e)
	{
		Close();
	}

	private void cmdAddProject_Click(object sender, EventArgs e)
	{
		string group = SelectedGroup;
		if (group.Length == 0)
		{
			PromptForGroup();
			return;
		}

		bool ok;
		string sourceProject, convertedFolder;
		// Results come back through out parameters, which the constructor must assign before it
		// returns, so the form can be disposed straight away.
		new frmAddProject(this, group, out ok, out sourceProject, out convertedFolder).Dispose();
		if (ok)
		{
			DorbevoSettings.AddProjectToGroup(group, sourceProject, convertedFolder);
			// Reloading from settings, instead of adding a row here, keeps the list identical to
			// what was stored.
			LoadProjects();
		}
	}

	private void LoadGroups()
	{
		// Clearing the combo leaves no group selected, so callers that change groups also clear
		// lsvProjects themselves.
		cboGroups.Items.Clear();
		foreach (string group in DorbevoSettings.SavedProjectGroups)
		{
			cboGroups.Items.Add(group);
		}
	}

	private string SelectedGroup
	{
		get
		{
			if (cboGroups.SelectedIndex > -1)
			{
				// Trimmed, so group names are passed to DorbevoSettings without surrounding
				// spaces.
				return cboGroups.SelectedItem.ToString().Trim();
			}
			// An empty string stands for "no group selected", and every button handler tests for
			// it.
			return "";
		}
	}

	private void cboGroups_SelectedIndexChanged(object sender, EventArgs e)
	{
		LoadProjects();
	}

	/// <summary>
	/// Each pair becomes one row. Key goes in the first column, which becomes the item's Text, and
	/// Value goes in the second.
	/// </summary>
	private void LoadProjects()
	{
		lsvProjects.Items.Clear();
		string group = SelectedGroup;
		List<KeyValuePair<string, string>> projects = DorbevoSettings.GroupProjects(group);
		for (int i = 0; i < projects.Count; i++)
		{
			string[] columns = new string[] { projects[i].Key, projects[i].Value };
			ListViewItem item = new ListViewItem(columns);
			lsvProjects.Items.Add(item);
		}
	}

	private void PromptForGroup()
	{
		MessageBox.Show(this, "Select a group.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		cboGroups.Focus();
	}

	private void cmdDeleteGroup_Click(object sender, EventArgs e)
	{
		string group = SelectedGroup;
		if (group.Length == 0)
		{
			PromptForGroup();
			return;
		}

		// The count comes from the rows on screen, which reflect the last LoadProjects for this
		// group.
		int projectCount = lsvProjects.Items.Count;
		if (projectCount > 0)
		{
			if (MessageBox.Show(this, "There are projects in the " + group + " group. Are you sure you want to delete this group?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
			{
				DorbevoSettings.DeleteProjectGroup(group);
				lsvProjects.Items.Clear();
			}
			else
			{
				// If the user answers No, nothing is deleted and the combo is not reloaded.
				return;
			}
		}
		else
		{
			// An empty group is deleted without asking. The list is already empty, so there is
			// nothing to clear.
			DorbevoSettings.DeleteProjectGroup(group);
		}
		LoadGroups();
	}

	private void cmdDeleteProject_Click(object sender, EventArgs e)
	{
		string group = SelectedGroup;
		if (group.Length == 0)
		{
			PromptForGroup();
			return;
		}

		if (lsvProjects.Items.Count == 0)
		{
			MessageBox.Show(this, "There are no projects to delete.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			lsvProjects.Focus();
			return;
		}

		if (lsvProjects.SelectedItems.Count == 0)
		{
			MessageBox.Show(this, "Select a project to delete.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			lsvProjects.Focus();
			return;
		}

		// MultiSelect is false, so after the check above exactly one row is selected.
		if (lsvProjects.SelectedItems.Count == 1)
		{
			// The first column's text, the source project, identifies the entry to delete within
			// the group.
			string project = lsvProjects.SelectedItems[0].Text;
			DorbevoSettings.DeleteProjectFromProjectGroup(group, project);
			// Only the removed row is taken out; the list is not reloaded from settings.
			lsvProjects.Items.RemoveAt(lsvProjects.SelectedIndices[0]);
		}
	}

	private void cmdRenameGroup_Click(object sender, EventArgs e)
	{
		string group = SelectedGroup;
		if (group.Length == 0)
		{
			PromptForGroup();
			return;
		}

		bool ok;
		string newName;
		new frmGroupName(this, out ok, group, out newName).Dispose();
		// If the name is unchanged, the settings write and the reload are both skipped.
		if (ok && newName != group)
		{
			DorbevoSettings.RenameProjectGroup(group, newName);
			lsvProjects.Items.Clear();
			LoadGroups();
		}
	}

	private void cmdAddGroup_Click(object sender, EventArgs e)
	{
		bool ok;
		string newName;
		// Passing an empty initial name opens the same name dialog in add mode instead of rename
		// mode.
		new frmGroupName(this, out ok, "", out newName).Dispose();
		if (ok)
		{
			DorbevoSettings.AddProjectGroup(newName);
			lsvProjects.Items.Clear();
			LoadGroups();
		}
	}

	private void linkHelp_Click(object sender, EventArgs e)
	{
		AppUI.ShowHelp(helpTopic);
	}
}
