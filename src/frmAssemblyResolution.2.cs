/*
 * Shows a dialog listing referenced assemblies that could not be resolved, and lets the user point
 * each one at a dll or ignore it, either once or persistently. The constructor filters the list
 * against a colon-delimited ignore option. It shows the dialog modally only when something
 * remains, and after the dialog closes it copies g_bAllResolved back through the ref argument.
 * Browsing, double-clicking and both ignore buttons each remove rows, and whichever action empties
 * the list closes the form. The Closing handler then sets g_bAllResolved, asking the user first
 * whenever rows are still left.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

class frmAssemblyResolution : Form
{
	/// <summary>
	/// Settings key whose value holds names in the form ":A:B:", so a name matches only as a whole
	/// entry between colons.
	/// </summary>
	private const string g_cIgnore = "Ignored assemblies";
	private string g_cRootDirectory;
	private ListView lsvUnresolved;
	private TextBox txtAssemblyPath;
	private Button cmdAssemblyPath;
	private Button cmdClose;
	private Label lblIntro;
	private Label lblAssemblyPath;
	private ColumnHeader colAssembly;
	private LinkLabel linkHelp;
	private Button cmdIgnoreThisConversion;
	private Button cmdIgnoreForAllConversions;
	private Container components;

	internal frmAssemblyResolution(Form g_pOwner, string g_pRootDirectory, string g_pDestinationRootDirectory, List<UnresolvedAssembly> g_pUnresolved, ref bool g_pRetVal)
	{
		InitializeComponent();
		AppUI.g_Help(linkHelp, this);
		if (g_pDestinationRootDirectory.Length > 0)
			this.Text = this.Text + " in " + g_pDestinationRootDirectory;
		lblIntro.Text = "Some referenced assemblies could not be resolved by name or bin path alone. For the best possible conversion, specify the path where " + App.ProductName.Replace("&", "&&") + " can find the following assemblies referenced by the original project.";
		g_cRootDirectory = g_pRootDirectory;
		// Ignore certain files.
		string g_cIgnoreThese = DorbevoSettings.GetOptionValue(g_cIgnore, "");
		// Example: with the ignore value ":Foo:Bar:", assembly Bar searches for ":Bar:", finds it
		// at index 4 and is left out of the list.
		foreach (UnresolvedAssembly g_Missing in g_pUnresolved)
			if (g_cIgnoreThese.IndexOf(":" + g_Missing.g_cAssemblyName + ":") <= -1)
			{
				ListViewItem g_lviItem = new ListViewItem();
				if (g_Missing.g_cAssemblyName.Length > 0)
					g_lviItem.Text = g_Missing.g_cAssemblyName;
				else if (g_Missing.g_cAssemblyFileName.Length > 0)
					g_lviItem.Text = g_Missing.g_cAssemblyFileName;
				// The GAC flag rides in the item's Tag and is unboxed later, when the chosen file
				// is test-loaded.
				g_lviItem.Tag = g_Missing.g_bGAC;
				lsvUnresolved.Items.Add(g_lviItem);
			}
		// A single row is preselected so Browse works without a click; with no rows the
		// constructor returns before ShowDialog, leaving g_pRetVal at the caller's value.
		if (lsvUnresolved.Items.Count == 1)
			lsvUnresolved.Items[0].Selected = true;
		// If no assemblies remain to resolve, no dialog needed.
		else if (lsvUnresolved.Items.Count == 0)
			return;
		ShowDialog(g_pOwner);
		// Runs only after ShowDialog returns, by which time the Closing handler has set
		// g_bAllResolved.
		g_pRetVal = g_bAllResolved;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
			components.Dispose();
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		ComponentResourceManager resources = new ComponentResourceManager(typeof(frmAssemblyResolution));
		lsvUnresolved = new ListView();
		colAssembly = new ColumnHeader();
		txtAssemblyPath = new TextBox();
		lblAssemblyPath = new Label();
		cmdAssemblyPath = new Button();
		cmdClose = new Button();
		lblIntro = new Label();
		linkHelp = new LinkLabel();
		cmdIgnoreThisConversion = new Button();
		cmdIgnoreForAllConversions = new Button();
		this.SuspendLayout();
		//
		// lsvUnresolved
		//
		lsvUnresolved.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		lsvUnresolved.Columns.AddRange(new ColumnHeader[] { colAssembly });
		lsvUnresolved.HeaderStyle = ColumnHeaderStyle.Nonclickable;
		lsvUnresolved.HideSelection = false;
		lsvUnresolved.Location = new Point(8, 59);
		lsvUnresolved.MultiSelect = false;
		lsvUnresolved.Name = "lsvUnresolved";
		lsvUnresolved.Size = new Size(553, 120);
		lsvUnresolved.TabIndex = 2;
		lsvUnresolved.UseCompatibleStateImageBehavior = false;
		lsvUnresolved.View = View.Details;
		lsvUnresolved.DoubleClick += new EventHandler(lsvUnresolved_DoubleClick);
		//
		// colAssembly
		//
		colAssembly.Text = "Unresolved Assembly References";
		colAssembly.Width = 545;
		//
		// txtAssemblyPath
		//
		txtAssemblyPath.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		txtAssemblyPath.Location = new Point(8, 203);
		txtAssemblyPath.Name = "txtAssemblyPath";
		txtAssemblyPath.ReadOnly = true;
		txtAssemblyPath.Size = new Size(473, 20);
		txtAssemblyPath.TabIndex = 4;
		//
		// lblAssemblyPath
		//
		lblAssemblyPath.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
		lblAssemblyPath.Location = new Point(8, 184);
		lblAssemblyPath.Name = "lblAssemblyPath";
		lblAssemblyPath.Size = new Size(115, 16);
		lblAssemblyPath.TabIndex = 3;
		lblAssemblyPath.Text = "Assembly path:";
		//
		// cmdAssemblyPath
		//
		cmdAssemblyPath.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		cmdAssemblyPath.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
		cmdAssemblyPath.Location = new Point(486, 201);
		cmdAssemblyPath.Name = "cmdAssemblyPath";
		cmdAssemblyPath.Size = new Size(75, 23);
		cmdAssemblyPath.TabIndex = 5;
		cmdAssemblyPath.Text = "&Browse...";
		cmdAssemblyPath.UseVisualStyleBackColor = true;
		cmdAssemblyPath.Click += new EventHandler(cmdAssemblyPath_Click);
		//
		// cmdClose
		//
		cmdClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		cmdClose.DialogResult = DialogResult.Cancel;
		cmdClose.Location = new Point(486, 267);
		cmdClose.Name = "cmdClose";
		cmdClose.Size = new Size(75, 23);
		cmdClose.TabIndex = 8;
		cmdClose.Text = "Close";
		cmdClose.UseVisualStyleBackColor = true;
		cmdClose.Click += new EventHandler(cmdClose_Click);
		//
		// lblIntro
		//
		lblIntro.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		lblIntro.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
		lblIntro.Location = new Point(8, 8);
		lblIntro.Name = "lblIntro";
		lblIntro.Size = new Size(534, 48);
		lblIntro.TabIndex = 1;
		lblIntro.Text = resources.GetString("lblIntro.Text");
		//
		// linkHelp
		//
		linkHelp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		linkHelp.Image = (Image)resources.GetObject("linkHelp.Image");
		linkHelp.Location = new Point(548, 10);
		linkHelp.Name = "linkHelp";
		linkHelp.Size = new Size(16, 16);
		linkHelp.TabIndex = 0;
		linkHelp.Click += new EventHandler(linkHelp_Click);
		//
		// cmdIgnoreThisConversion
		//
		cmdIgnoreThisConversion.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
		cmdIgnoreThisConversion.Location = new Point(8, 240);
		cmdIgnoreThisConversion.Name = "cmdIgnoreThisConversion";
		cmdIgnoreThisConversion.Size = new Size(144, 23);
		cmdIgnoreThisConversion.TabIndex = 6;
		cmdIgnoreThisConversion.Text = "Ignore - &this conversion";
		cmdIgnoreThisConversion.UseVisualStyleBackColor = true;
		cmdIgnoreThisConversion.Click += new EventHandler(cmdIgnoreThisConversion_Click);
		//
		// cmdIgnoreForAllConversions
		//
		cmdIgnoreForAllConversions.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
		cmdIgnoreForAllConversions.Location = new Point(158, 240);
		cmdIgnoreForAllConversions.Name = "cmdIgnoreForAllConversions";
		cmdIgnoreForAllConversions.Size = new Size(144, 23);
		cmdIgnoreForAllConversions.TabIndex = 7;
		cmdIgnoreForAllConversions.Text = "Ignore - &all conversions";
		cmdIgnoreForAllConversions.UseVisualStyleBackColor = true;
		cmdIgnoreForAllConversions.Click += new EventHandler(cmdIgnoreForAllConversions_Click);
		//
		// frmAssemblyResolution
		//
		this.AutoScaleMode = AutoScaleMode.None;
		this.BackColor = SystemColors.Control;
		CancelButton = cmdClose;
		ClientSize = new Size(570, 299);
		this.Controls.Add(cmdIgnoreForAllConversions);
		this.Controls.Add(cmdIgnoreThisConversion);
		this.Controls.Add(linkHelp);
		this.Controls.Add(lblIntro);
		this.Controls.Add(cmdClose);
		this.Controls.Add(cmdAssemblyPath);
		this.Controls.Add(lblAssemblyPath);
		this.Controls.Add(txtAssemblyPath);
		this.Controls.Add(lsvUnresolved);
		MinimizeBox = false;
		this.MinimumSize = new Size(500, 300);
		this.Name = "frmAssemblyResolution";
		ShowIcon = false;
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterScreen;
		this.Text = "Resolution of Referenced Assemblies";
		Closing += new CancelEventHandler(frmAssemblyResolution_Closing);
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	private void cmdClose_Click(object sender, EventArgs e)
	{
		Close();
	}

	private void cmdAssemblyPath_Click(object sender, EventArgs e)
	{
		g_ResolveSelectedAssembly();
	}

	private void frmAssemblyResolution_Closing(object sender, CancelEventArgs e)
	{
		// The answer does not cancel the close; it only decides what the constructor hands back to
		// the caller.
		if (lsvUnresolved.Items.Count > 0)
			g_bAllResolved = AppUI.g_Confirm(this, "Some assemblies have not been resolved. Continue with the conversion anyway?", true);
		else
			g_bAllResolved = true;
	}

	private void lsvUnresolved_DoubleClick(object sender, EventArgs e)
	{
		g_ResolveSelectedAssembly();
	}

	/// <summary>
	/// Shared by the Browse button and a double-click on the list; exactly one row must be
	/// selected.
	/// </summary>
	private void g_ResolveSelectedAssembly()
	{
		if (lsvUnresolved.SelectedItems.Count != 1)
		{
			AppUI.DisplayMessageBox(this, "Select an assembly.");
			lsvUnresolved.Focus();
			return;
		}
		string g_cFile = AppUI.OpenFileSelected("Select the dll for the assembly: " + lsvUnresolved.SelectedItems[0].Text, "Assemblies (*.dll)|*.dll", ".dll", "", "", this);
		// An empty path means the file dialog was cancelled, so nothing changes.
		if (g_cFile.Length == 0)
			return;
		try
		{
			// Every path out of the try, including the early return, passes through finally, so
			// each Add is matched by one Remove.
			WaitCursor.Add();
			ListViewItem g_lviSelected = lsvUnresolved.SelectedItems[0];
			if (!AssemblyResolver.Loader.IsLoadableAssembly(g_cFile, (bool)g_lviSelected.Tag))
			{
				AppUI.DisplayMessageBox(this, "The file selected could not be loaded as an assembly.");
				return;
			}
			txtAssemblyPath.Text = g_cFile;
			lsvUnresolved.Items.Remove(g_lviSelected);
			// The mapping is stored twice: once under the project root directory and once under
			// the last-used key.
			DorbevoSettings.AddResolvedAssembly(g_cRootDirectory, g_lviSelected.Text, txtAssemblyPath.Text);
			DorbevoSettings.AddResolvedAssembly(DorbevoSettings.g_cLastUsed, g_lviSelected.Text, txtAssemblyPath.Text);
			AssemblyResolver.LastAssemblyDirectory = Path.GetDirectoryName(g_cFile);
			// Other unresolved assemblies found in the same folder are resolved as well.
			string g_cFolder = Path.GetDirectoryName(g_cFile);
			// Each remaining row is probed as <folder>\<name>.dll. After a removal the index steps
			// back so that the row shifting into the slot is still checked. With rows A and B,
			// removing A at 0 moves B to 0, and the decrement followed by the loop's increment
			// re-reads slot 0.
			for (int g_iIndex = 0; g_iIndex < lsvUnresolved.Items.Count; g_iIndex++)
			{
				ListViewItem g_lviOther = lsvUnresolved.Items[g_iIndex];
				string g_cCandidate = g_cFolder + Path.DirectorySeparatorChar + g_lviOther.Text + ".dll";
				if (File.Exists(g_cCandidate) && AssemblyResolver.Loader.IsLoadableAssembly(g_cCandidate, (bool)g_lviOther.Tag))
				{
					lsvUnresolved.Items.RemoveAt(g_iIndex);
					g_iIndex--;
				}
			}
			if (lsvUnresolved.Items.Count == 0)
			{
				AppUI.DisplayMessageBox(this, "All assemblies have been resolved or ignored.");
				Close();
			}
		}
		catch
		{
			// Any exception from loading or saving ends here, with the same message as for an
			// unloadable file.
			AppUI.DisplayMessageBox(this, "The file selected could not be loaded as an assembly.");
		}
		finally
		{
			WaitCursor.Remove();
		}
	}

	private void linkHelp_Click(object sender, EventArgs e)
	{
		AppUI.g_ShowHelp(@"html\hs100.htm");
	}

	private void cmdIgnoreThisConversion_Click(object sender, EventArgs e)
	{
		if (lsvUnresolved.SelectedItems.Count != 1)
		{
			AppUI.DisplayMessageBox(this, "Select an assembly.");
			lsvUnresolved.Focus();
			return;
		}
		ListViewItem g_lviItem = lsvUnresolved.SelectedItems[0];
		lsvUnresolved.Items.RemoveAt(g_lviItem.Index);
		if (lsvUnresolved.Items.Count == 0)
		{
			AppUI.DisplayMessageBox(this, "All assemblies have been resolved or ignored.");
			Close();
		}
	}

	private void cmdIgnoreForAllConversions_Click(object sender, EventArgs e)
	{
		if (lsvUnresolved.SelectedItems.Count != 1)
		{
			AppUI.DisplayMessageBox(this, "Select an assembly.");
			lsvUnresolved.Focus();
			return;
		}
		ListViewItem g_lviItem = lsvUnresolved.SelectedItems[0];
		string g_cIgnoreThese = DorbevoSettings.GetOptionValue(g_cIgnore, "");
		if (g_cIgnoreThese.Length == 0)
			g_cIgnoreThese = ":";
		// Example: an empty option becomes ":" and then ":Foo:"; adding Bar later yields
		// ":Foo:Bar:", the format the constructor's search expects.
		g_cIgnoreThese = g_cIgnoreThese + g_lviItem.Text + ":";
		DorbevoSettings.SetOptionValue(g_cIgnore, g_cIgnoreThese);
		lsvUnresolved.Items.RemoveAt(g_lviItem.Index);
		if (lsvUnresolved.Items.Count == 0)
		{
			AppUI.DisplayMessageBox(this, "All assemblies have been resolved or ignored.");
			Close();
		}
	}

    /// <summary>
    /// Starts true, and only the Closing handler changes it.
    /// </summary>
    private bool g_bAllResolved = true;
}
