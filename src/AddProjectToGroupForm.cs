/// <summary>
/// Modal dialog that collects a source project file and a folder for its converted output, for
/// adding to a named project group. The constructor relabels both fields for the current source and
/// target languages, then blocks in ShowDialog. When the window closes, it reports through its out
/// parameters what cmdOK_Click stored. That handler runs its checks in a fixed order and sets
/// accepted only after all of them pass, so any other way of closing yields false and two empty
/// strings. The two browse buttons seed their pickers from the typed text or from HistoryManager
/// folders, and write the chosen folder back to history.
/// </summary>
internal class AddProjectToGroupForm : global::System.Windows.Forms.Form
{
	/// <summary>
	/// Set to true only in cmdOK_Click, once every check passes. The constructor reads this flag
	/// after ShowDialog returns, rather than the dialog result.
	/// </summary>
	private bool accepted = false;
	/// <summary>
	/// Group name that the OK handler checks for duplicates and shows in its message.
	/// </summary>
	private string projectGroup = "";
	private global::System.Windows.Forms.Button cmdCancel;
	private global::System.Windows.Forms.Button cmdOK;
	private global::System.Windows.Forms.Button cmdSourceProjectFile;
	private global::System.Windows.Forms.Button cmdTargetDirectory;
	private global::System.Windows.Forms.Label lblTargetProjects;
	private global::System.Windows.Forms.TextBox txtTargetProjectDirectory;
	private global::System.Windows.Forms.TextBox txtSourceProjectFile;
	private global::System.Windows.Forms.Label lblSourceProjects;
	/// <summary>
	/// Committed values, assigned together with accepted. They are copied to the out parameters
	/// only when accepted is true.
	/// </summary>
	private string sourceProjectFile = "";
	private string targetProjectDirectory = "";
	private global::System.ComponentModel.Container components = null;
	/// <summary>
	/// The out parameters are assigned only after the dialog closes. For example, pressing Escape
	/// closes through cmdCancel without touching accepted, so projectAdded is false and both
	/// strings are empty.
	/// </summary>
	internal AddProjectToGroupForm(global::System.Windows.Forms.Form owner, string projectGroupName, out bool projectAdded, out string selectedProjectFile, out string selectedTargetDirectory)
	{
		InitializeComponent();
		projectGroup = projectGroupName;
		// Languages with no case here keep the placeholder label text set in InitializeComponent.
		global::CodeLanguage sourceLanguage = global::CSharpSource.SourceCodeType;
		switch (sourceLanguage)
		{
		case global::CodeLanguage.VBCode:
			lblSourceProjects.Text = "&Original VB project file:";
			break;
		case global::CodeLanguage.CSharpCode:
			lblSourceProjects.Text = "&Original C# project file:";
			break;
		}
		// Same pattern for the output label: C++ and Java output is described as a file folder,
		// while VB and C# output is described as a project folder.
		switch (global::CSharpSource.TargetCodeType)
		{
		case global::CodeLanguage.VBCode:
			lblTargetProjects.Text = "&Converted VB project folder:";
			break;
		case global::CodeLanguage.CSharpCode:
			lblTargetProjects.Text = "&Converted C# project folder:";
			break;
		case global::CodeLanguage.CPlusCode:
			lblTargetProjects.Text = "&Converted C++ file folder:";
			break;
		case global::CodeLanguage.JavaCode:
			lblTargetProjects.Text = "&Converted Java file folder:";
			break;
		}
		txtSourceProjectFile.Focus();
		// Blocks until a button calls Close or the window is closed; nothing below runs while the
		// dialog is open.
		this.ShowDialog(owner);
		projectAdded = accepted;
		if (accepted)
		{
			selectedProjectFile = sourceProjectFile;
			selectedTargetDirectory = targetProjectDirectory;
		}
		else
		{
			selectedProjectFile = "";
			selectedTargetDirectory = "";
		}
	}
	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}
	/// <summary>
	/// Layout only. Enter triggers cmdOK through AcceptButton and Escape triggers cmdCancel through
	/// CancelButton. Tab order runs source label, source box, its browse button, target label,
	/// target box, its browse button, OK, then Cancel.
	/// </summary>
	private void InitializeComponent()
	{
		this.cmdCancel = new global::System.Windows.Forms.Button();
		this.cmdOK = new global::System.Windows.Forms.Button();
		this.cmdSourceProjectFile = new global::System.Windows.Forms.Button();
		this.cmdTargetDirectory = new global::System.Windows.Forms.Button();
		this.lblTargetProjects = new global::System.Windows.Forms.Label();
		this.txtTargetProjectDirectory = new global::System.Windows.Forms.TextBox();
		this.txtSourceProjectFile = new global::System.Windows.Forms.TextBox();
		this.lblSourceProjects = new global::System.Windows.Forms.Label();
		this.SuspendLayout();
		this.cmdCancel.DialogResult = global::System.Windows.Forms.DialogResult.OK;
		this.cmdCancel.Location = new global::System.Drawing.Point(422, 101);
		this.cmdCancel.Name = "cmdCancel";
		this.cmdCancel.Size = new global::System.Drawing.Size(75, 23);
		this.cmdCancel.TabIndex = 7;
		this.cmdCancel.Text = "Cancel";
		this.cmdCancel.Click += new global::System.EventHandler(cmdCancel_Click);
		this.cmdOK.Location = new global::System.Drawing.Point(342, 101);
		this.cmdOK.Name = "cmdOK";
		this.cmdOK.Size = new global::System.Drawing.Size(75, 23);
		this.cmdOK.TabIndex = 6;
		this.cmdOK.Text = "OK";
		this.cmdOK.Click += new global::System.EventHandler(cmdOK_Click);
		this.cmdSourceProjectFile.Anchor = global::System.Windows.Forms.AnchorStyles.None;
		this.cmdSourceProjectFile.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.25F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.cmdSourceProjectFile.Location = new global::System.Drawing.Point(473, 22);
		this.cmdSourceProjectFile.Name = "cmdSourceProjectFile";
		this.cmdSourceProjectFile.Size = new global::System.Drawing.Size(24, 22);
		this.cmdSourceProjectFile.TabIndex = 2;
		this.cmdSourceProjectFile.Text = "...";
		this.cmdSourceProjectFile.Click += new global::System.EventHandler(cmdSourceProjectFile_Click);
		this.cmdTargetDirectory.Anchor = global::System.Windows.Forms.AnchorStyles.None;
		this.cmdTargetDirectory.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.25F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.cmdTargetDirectory.Location = new global::System.Drawing.Point(473, 66);
		this.cmdTargetDirectory.Name = "cmdTargetDirectory";
		this.cmdTargetDirectory.Size = new global::System.Drawing.Size(24, 22);
		this.cmdTargetDirectory.TabIndex = 5;
		this.cmdTargetDirectory.Text = "...";
		this.cmdTargetDirectory.Click += new global::System.EventHandler(cmdTargetDirectory_Click);
		this.lblTargetProjects.Location = new global::System.Drawing.Point(9, 52);
		this.lblTargetProjects.Name = "lblTargetProjects";
		this.lblTargetProjects.Size = new global::System.Drawing.Size(432, 16);
		this.lblTargetProjects.TabIndex = 3;
		this.lblTargetProjects.Text = "&Converted project folder:";
		this.txtTargetProjectDirectory.Location = new global::System.Drawing.Point(9, 68);
		this.txtTargetProjectDirectory.Name = "txtTargetProjectDirectory";
		this.txtTargetProjectDirectory.Size = new global::System.Drawing.Size(458, 20);
		this.txtTargetProjectDirectory.TabIndex = 4;
		this.txtTargetProjectDirectory.Enter += new global::System.EventHandler(txtTargetProjectDirectory_Enter);
		this.txtSourceProjectFile.Location = new global::System.Drawing.Point(9, 24);
		this.txtSourceProjectFile.Name = "txtSourceProjectFile";
		this.txtSourceProjectFile.Size = new global::System.Drawing.Size(458, 20);
		this.txtSourceProjectFile.TabIndex = 1;
		this.txtSourceProjectFile.Enter += new global::System.EventHandler(txtSourceProjectFile_Enter);
		this.lblSourceProjects.Location = new global::System.Drawing.Point(9, 8);
		this.lblSourceProjects.Name = "lblSourceProjects";
		this.lblSourceProjects.Size = new global::System.Drawing.Size(432, 16);
		this.lblSourceProjects.TabIndex = 0;
		this.lblSourceProjects.Text = "&Original project file:";
		this.AcceptButton = this.cmdOK;
		this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.None;
		this.CancelButton = this.cmdCancel;
		this.ClientSize = new global::System.Drawing.Size(506, 132);
		this.Controls.Add(this.cmdSourceProjectFile);
		this.Controls.Add(this.cmdTargetDirectory);
		this.Controls.Add(this.lblTargetProjects);
		this.Controls.Add(this.txtTargetProjectDirectory);
		this.Controls.Add(this.txtSourceProjectFile);
		this.Controls.Add(this.lblSourceProjects);
		this.Controls.Add(this.cmdOK);
		this.Controls.Add(this.cmdCancel);
		this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "frmAddProjectToGroup";
		this.ShowInTaskbar = false;
		this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = "Add Project";
		this.ResumeLayout(false);
		this.PerformLayout();
	}
	/// <summary>
	/// Closes without setting accepted, so the constructor returns no selection.
	/// </summary>
	private void cmdCancel_Click(object sender, global::System.EventArgs e)
	{
		this.Close();
	}
	/// <summary>
	/// Checks run in order and stop at the first failure, leaving the dialog open with focus on the
	/// field to change: empty source path, project already in the group, file not on disk, then the
	/// target folder. Because the group check comes before the existence check, a path already in
	/// the group is reported as a duplicate even if the file has since been deleted.
	/// </summary>
	private void cmdOK_Click(object sender, global::System.EventArgs e)
	{
		string projectFile = txtSourceProjectFile.Text.Trim();
		if (projectFile.Length == 0)
		{
			global::System.Windows.Forms.MessageBox.Show(this, "Select a source project.", global::System.Windows.Forms.Application.ProductName, global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Asterisk);
			txtSourceProjectFile.Focus();
			return;
		}
		else if (global::DorbevoSettings.ProjectGroupContainsProjectFile(projectGroup, projectFile))
		{
			global::System.Windows.Forms.MessageBox.Show(this, "This source project is already in the project group " + projectGroup, global::System.Windows.Forms.Application.ProductName, global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Asterisk);
			txtSourceProjectFile.Focus();
			return;
		}
		else if (!global::System.IO.File.Exists(projectFile))
		{
			global::System.Windows.Forms.MessageBox.Show(this, "The source project specified does not exist.", global::System.Windows.Forms.Application.ProductName, global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Exclamation);
			txtSourceProjectFile.Focus();
			return;
		}
		// The project's own folder is passed so that ValidateTargetFolder can refuse a target
		// equal to or inside it. That method shows its own message, so this handler only moves
		// focus.
		string sourceDirectory = global::System.IO.Path.GetDirectoryName(projectFile);
		string targetDirectory = txtTargetProjectDirectory.Text.Trim();
		if (!global::FileHelper.ValidateTargetFolder(targetDirectory, sourceDirectory))
		{
			cmdTargetDirectory.Focus();
			return;
		}
		// The only place accepted becomes true; it is set together with the two values the
		// constructor hands back.
		accepted = true;
		sourceProjectFile = projectFile;
		targetProjectDirectory = targetDirectory;
		this.Close();
	}
	private void cmdSourceProjectFile_Click(object sender, global::System.EventArgs e)
	{
		global::System.Windows.Forms.OpenFileDialog openDialog = new global::System.Windows.Forms.OpenFileDialog();
		string currentPath = txtSourceProjectFile.Text.Trim();
		// Picker start, first match wins: the typed text if it is an existing file (preselected),
		// the typed text if it is an existing folder, the remembered project folder if it still
		// exists, else no start folder.
		if (currentPath.Length > 0 && global::System.IO.File.Exists(currentPath))
		{
			openDialog.FileName = currentPath;
		}
		else if (currentPath.Length > 0 && global::System.IO.Directory.Exists(currentPath))
		{
			openDialog.InitialDirectory = currentPath;
		}
		else if (global::HistoryManager.LastDorbevoProjectFolder.Length > 0 && global::System.IO.Directory.Exists(global::HistoryManager.LastDorbevoProjectFolder))
		{
			openDialog.InitialDirectory = global::HistoryManager.LastDorbevoProjectFolder;
		}
		else
		{
			openDialog.InitialDirectory = "";
		}
		// VB sources get the vbproj filter; every other source language falls through to the
		// csproj filter.
		if (global::CSharpSource.SourceCodeType == global::CodeLanguage.VBCode)
		{
			openDialog.DefaultExt = ".vbproj";
			openDialog.Filter = "Source Project Files (*.vbproj)|*.vb*proj";
			openDialog.Title = "Select the VB Project File";
		}
		else
		{
			openDialog.DefaultExt = ".csproj";
			openDialog.Filter = "C# Project Files (*.csproj)|*.cs*proj";
			openDialog.Title = "Select the C# Project File";
		}
		openDialog.RestoreDirectory = true;
		openDialog.CheckFileExists = true;
		openDialog.CheckPathExists = true;
		openDialog.AddExtension = true;
		// Only a confirmed pick changes the text box and remembers its folder for the next browse.
		if (openDialog.ShowDialog(this) == global::System.Windows.Forms.DialogResult.OK)
		{
			txtSourceProjectFile.Text = openDialog.FileName;
			global::HistoryManager.LastDorbevoProjectFolder = global::System.IO.Path.GetDirectoryName(openDialog.FileName);
		}
	}
	private void cmdTargetDirectory_Click(object sender, global::System.EventArgs e)
	{
		string selectedPath = "";
		// Start from the typed folder if it exists, else from the remembered target folder if it
		// still exists, else from an empty path.
		if (global::System.IO.Directory.Exists(txtTargetProjectDirectory.Text.Trim()))
		{
			selectedPath = txtTargetProjectDirectory.Text.Trim();
		}
		else if (global::HistoryManager.LastTargetFolder.Length > 0 && global::System.IO.Directory.Exists(global::HistoryManager.LastTargetFolder))
		{
			selectedPath = global::HistoryManager.LastTargetFolder;
		}
		global::System.Windows.Forms.FolderBrowserDialog folderDialog = new global::System.Windows.Forms.FolderBrowserDialog();
		folderDialog.ShowNewFolderButton = true;
		folderDialog.SelectedPath = selectedPath;
		folderDialog.Description = "Select the Location for the Converted Project";
		if (folderDialog.ShowDialog(this) == global::System.Windows.Forms.DialogResult.OK)
		{
			txtTargetProjectDirectory.Text = folderDialog.SelectedPath;
			global::HistoryManager.LastTargetFolder = folderDialog.SelectedPath;
		}
	}
	/// <summary>
	/// Selecting all on entry lets typing or pasting replace the whole path.
	/// </summary>
	private void txtSourceProjectFile_Enter(object sender, global::System.EventArgs e)
	{
		txtSourceProjectFile.SelectAll();
	}
	private void txtTargetProjectDirectory_Enter(object sender, global::System.EventArgs e)
	{
		txtTargetProjectDirectory.SelectAll();
	}
}
