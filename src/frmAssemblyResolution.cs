/*
 * Shows a modal dialog that lets the user locate DLLs for referenced assemblies that could not be
 * resolved, and reports through a ref flag whether the conversion should go on. The constructor
 * fills the list, leaving out names held in a colon-delimited ignore list stored under TorbeLio
 * options, then shows the dialog itself and copies the outcome back once it closes. Browsing loads
 * the chosen file through AssemblyTypeHelper and records the path in both the given settings file
 * and the last-used settings. Other listed names with a same-named DLL in that folder are loaded
 * and removed as well. The two ignore buttons only remove entries; one of them also adds the name
 * to the stored ignore list. Every close path runs the Closing handler, which sets the flag the
 * constructor hands back.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using TorbeLio = DorbevoSettings;

class frmAssemblyResolution : Form
{
    private ListView lsvUnresolved;
    private TextBox txtAssemblyPath;
    private Button cmdAssemblyPath;
    private Button cmdClose;
    private Label lblIntro;
    private Label lblAssemblyPath;
    private ColumnHeader colAssemblyName;
    private Button cmdIgnoreThisConversion;
    private Button cmdIgnoreForAllConversions;
    private LinkLabel linkHelp;
    private System.ComponentModel.Container components = null;

    private const string _strIgnoredAssemblies = "Ignored assemblies";

    private string _strSettingsFile;
    /// <summary>
    /// Result handed back to the caller; the Closing handler overwrites it on every close, so the
    /// initial true only shapes the path where the dialog is never shown.
    /// </summary>
    private bool _blnResolved = true;

    /// <summary>
    /// Builds, fills and shows the dialog modally in one step, so callers create it only for its
    /// effect on blnResolved. If every entry is on the ignore list, the dialog is never shown and
    /// blnResolved keeps the caller's value.
    /// </summary>
    internal frmAssemblyResolution(Form frmParent, string strSettingsFile, string strAssemblyPath, List<clsUnresolvedAssembly> colUnresolvedAssemblies, ref bool blnResolved)
    {
        //
        // Required for Windows Form Designer support
        //
        InitializeComponent();
        AppUI.SetupHelpLink(linkHelp, this);

        // An empty path leaves the title unchanged; otherwise it becomes, for example, "Resolution
        // of Referenced Assemblies in C:\proj".
        if (strAssemblyPath.Length > 0)
            Text += " in " + strAssemblyPath;

        // Doubling '&' stops the label treating an ampersand in the product name as a mnemonic
        // marker.
        lblIntro.Text = "Some referenced assemblies could not be resolved by name or bin path alone. For the best possible conversion, specify the path where " + App.ProductName.Replace("&", "&&") + " can find the following assemblies referenced by the original project.";

        _strSettingsFile = strSettingsFile;

        // Stored as names wrapped in colons, for example ":A:B:", as built by
        // cmdIgnoreForAllConversions_Click.
        string strIgnoredAssemblies = TorbeLio.GetOptionValue(_strIgnoredAssemblies, "");

        ListViewItem lsvItem;

        foreach (clsUnresolvedAssembly clsAssembly in colUnresolvedAssemblies)
        {
            // Searching for the name wrapped in colons matches whole entries only: ":Foo:" is not
            // found in ":FooBar:", so FooBar's entry does not hide Foo.
            if (OrdinalStringExtensions.IndexOfOrdinal(strIgnoredAssemblies, ":" + clsAssembly.strAssemblyName + ":") <= -1)
            {
                lsvItem = new ListViewItem();

                // When neither name is set, the item is added with empty text.
                if (clsAssembly.strAssemblyName.Length > 0)
                    lsvItem.Text = clsAssembly.strAssemblyName;
                else if (clsAssembly.strPackageName.Length > 0)
                    lsvItem.Text = clsAssembly.strPackageName;

                // The reference flag rides along in Tag and is cast back to bool whenever the
                // item's DLL is loaded.
                lsvItem.Tag = clsAssembly.blnReference;

                lsvUnresolved.Items.Add(lsvItem);
            }
        }

        // Preselecting a lone item lets Browse and the ignore buttons act at once, since each
        // needs exactly one selected item.
        if (lsvUnresolved.Items.Count == 1)
            lsvUnresolved.Items[0].Selected = true;
        else if (lsvUnresolved.Items.Count == 0)
            return;

        ShowDialog(frmParent);

        // Runs only after ShowDialog returns, by which time the Closing handler has set
        // _blnResolved.
        blnResolved = _blnResolved;
    }

    #region " Windows Form Designer generated code "

    protected override void Dispose(bool blnIsDisposing)
    {
        if (blnIsDisposing)
        {
            if (components != null)
            {
                components.Dispose();
            }
        }
        base.Dispose(blnIsDisposing);
    }

    //NOTE: The following procedure is required by the Windows Form Designer
    //It can be modified using the Windows Form Designer.  
    //Do not modify it using the code editor.
    [System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAssemblyResolution));
        this.lsvUnresolved = new System.Windows.Forms.ListView();
        this.colAssemblyName = new System.Windows.Forms.ColumnHeader();
        this.txtAssemblyPath = new System.Windows.Forms.TextBox();
        this.lblAssemblyPath = new System.Windows.Forms.Label();
        this.cmdAssemblyPath = new System.Windows.Forms.Button();
        this.cmdClose = new System.Windows.Forms.Button();
        this.lblIntro = new System.Windows.Forms.Label();
        this.cmdIgnoreThisConversion = new System.Windows.Forms.Button();
        this.cmdIgnoreForAllConversions = new System.Windows.Forms.Button();
        this.linkHelp = new System.Windows.Forms.LinkLabel();
        this.SuspendLayout();
        // 
        // lsvUnresolved
        // 
        this.lsvUnresolved.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                    | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right));
        this.lsvUnresolved.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
        this.colAssemblyName});
        this.lsvUnresolved.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
        this.lsvUnresolved.HideSelection = false;
        this.lsvUnresolved.Location = new System.Drawing.Point(12, 77);
        this.lsvUnresolved.MultiSelect = false;
        this.lsvUnresolved.Name = "lsvUnresolved";
        this.lsvUnresolved.Size = new System.Drawing.Size(549, 126);
        this.lsvUnresolved.TabIndex = 2;
        this.lsvUnresolved.UseCompatibleStateImageBehavior = false;
        this.lsvUnresolved.View = System.Windows.Forms.View.Details;
        this.lsvUnresolved.DoubleClick += new System.EventHandler(this.lsvUnresolved_DoubleClick);
        // 
        // colAssemblyName
        // 
        this.colAssemblyName.Text = "Unresolved Assembly References";
        this.colAssemblyName.Width = 545;
        // 
        // txtAssemblyPath
        // 
        this.txtAssemblyPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.txtAssemblyPath.Location = new System.Drawing.Point(12, 227);
        this.txtAssemblyPath.Name = "txtAssemblyPath";
        this.txtAssemblyPath.ReadOnly = true;
        this.txtAssemblyPath.Size = new System.Drawing.Size(468, 22);
        this.txtAssemblyPath.TabIndex = 4;
        // 
        // lblAssemblyPath
        // 
        this.lblAssemblyPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.lblAssemblyPath.Location = new System.Drawing.Point(12, 208);
        this.lblAssemblyPath.Name = "lblAssemblyPath";
        this.lblAssemblyPath.Size = new System.Drawing.Size(160, 17);
        this.lblAssemblyPath.TabIndex = 3;
        this.lblAssemblyPath.Text = "Assembly path:";
        // 
        // cmdAssemblyPath
        // 
        this.cmdAssemblyPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.cmdAssemblyPath.Location = new System.Drawing.Point(486, 226);
        this.cmdAssemblyPath.Name = "cmdAssemblyPath";
        this.cmdAssemblyPath.Size = new System.Drawing.Size(75, 23);
        this.cmdAssemblyPath.TabIndex = 5;
        this.cmdAssemblyPath.Text = "&Browse...";
        this.cmdAssemblyPath.UseVisualStyleBackColor = true;
        this.cmdAssemblyPath.Click += new System.EventHandler(this.cmdAssemblyPath_Click);
        // 
        // cmdClose
        // 
        this.cmdClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.cmdClose.Location = new System.Drawing.Point(486, 287);
        this.cmdClose.Name = "cmdClose";
        this.cmdClose.Size = new System.Drawing.Size(75, 23);
        this.cmdClose.TabIndex = 8;
        this.cmdClose.Text = "Close";
        this.cmdClose.UseVisualStyleBackColor = true;
        this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
        // 
        // lblIntro
        // 
        this.lblIntro.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.lblIntro.Location = new System.Drawing.Point(12, 12);
        this.lblIntro.Name = "lblIntro";
        this.lblIntro.Size = new System.Drawing.Size(546, 62);
        this.lblIntro.TabIndex = 1;
        this.lblIntro.Text = resources.GetString("lblIntro.Text");
        // 
        // cmdIgnoreThisConversion
        // 
        this.cmdIgnoreThisConversion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.cmdIgnoreThisConversion.Location = new System.Drawing.Point(12, 264);
        this.cmdIgnoreThisConversion.Name = "cmdIgnoreThisConversion";
        this.cmdIgnoreThisConversion.Size = new System.Drawing.Size(200, 23);
        this.cmdIgnoreThisConversion.TabIndex = 6;
        this.cmdIgnoreThisConversion.Text = "Ignore - &This Conversion";
        this.cmdIgnoreThisConversion.UseVisualStyleBackColor = true;
        this.cmdIgnoreThisConversion.Click += new System.EventHandler(this.cmdIgnoreThisConversion_Click);
        // 
        // cmdIgnoreForAllConversions
        // 
        this.cmdIgnoreForAllConversions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.cmdIgnoreForAllConversions.Location = new System.Drawing.Point(219, 264);
        this.cmdIgnoreForAllConversions.Name = "cmdIgnoreForAllConversions";
        this.cmdIgnoreForAllConversions.Size = new System.Drawing.Size(200, 23);
        this.cmdIgnoreForAllConversions.TabIndex = 7;
        this.cmdIgnoreForAllConversions.Text = "Ignore - &All Conversions";
        this.cmdIgnoreForAllConversions.UseVisualStyleBackColor = true;
        this.cmdIgnoreForAllConversions.Click += new System.EventHandler(this.cmdIgnoreForAllConversions_Click);
        // 
        // linkHelp
        // 
        this.linkHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.linkHelp.Image = ((System.Drawing.Image)(resources.GetObject("linkHelp.Image")));
        this.linkHelp.Location = new System.Drawing.Point(548, 12);
        this.linkHelp.Name = "linkHelp";
        this.linkHelp.Size = new System.Drawing.Size(16, 16);
        this.linkHelp.TabIndex = 0;
        this.linkHelp.Click += new System.EventHandler(this.linkHelp_Click);
        // 
        // frmAssemblyResolution
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        this.BackColor = System.Drawing.SystemColors.Control;
        this.CancelButton = this.cmdClose;
        this.ClientSize = new System.Drawing.Size(570, 319);
        this.Controls.Add(this.linkHelp);
        this.Controls.Add(this.cmdIgnoreForAllConversions);
        this.Controls.Add(this.cmdIgnoreThisConversion);
        this.Controls.Add(this.lblIntro);
        this.Controls.Add(this.cmdClose);
        this.Controls.Add(this.cmdAssemblyPath);
        this.Controls.Add(this.lblAssemblyPath);
        this.Controls.Add(this.txtAssemblyPath);
        this.Controls.Add(this.lsvUnresolved);
        this.HelpButton = true;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.MinimumSize = new System.Drawing.Size(500, 300);
        this.Name = "frmAssemblyResolution";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "Resolution of Referenced Assemblies";
        this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmAssemblyResolution_HelpButtonClicked);
        this.Closing += new System.ComponentModel.CancelEventHandler(this.frmAssemblyResolution_Closing);
        this.ResumeLayout(false);
        this.PerformLayout();

    }
    #endregion

    private void cmdClose_Click(object eventSender, System.EventArgs eventArgs)
    {
        this.Close();
    }

    private void cmdAssemblyPath_Click(object eventSender, System.EventArgs eventArgs)
    {
        BrowseForAssembly();
    }

    /// <summary>
    /// Runs for every close, including the Close calls after the last item goes. It never cancels
    /// the close; the user's answer only decides the flag returned to the caller.
    /// </summary>
    private void frmAssemblyResolution_Closing(object eventSender, System.ComponentModel.CancelEventArgs eventArgs)
    {
        if (this.lsvUnresolved.Items.Count > 0)
        {
            if (AppUI.DisplayContinueOrCancel(this, "Some assemblies have not been resolved. Continue with the conversion anyway?", true))
                _blnResolved = true;
            else
                _blnResolved = false;
        }
        else
            _blnResolved = true;
    }

    private void lsvUnresolved_DoubleClick(object eventSender, System.EventArgs eventArgs)
    {
        BrowseForAssembly();
    }

    /// <summary>
    /// Shared by the Browse button and a double-click on the list, and needs exactly one selected
    /// item.
    /// </summary>
    private void BrowseForAssembly()
    {
        if (this.lsvUnresolved.SelectedItems.Count == 1)
        {
            string strFilePath = AppUI.OpenFileSelected("Select the dll for the assembly: " + this.lsvUnresolved.SelectedItems[0].Text, "Assemblies (*.dll)|*.dll", ".dll", "", "", this);

            // A path of length zero is treated as no choice, and nothing happens.
            if (strFilePath.Length > 0)
            {
                try
                {
                    // Paired with WaitCursor.Remove in the finally block, so the cursor is
                    // restored even when loading throws.
                    WaitCursor.Add();

                    ListViewItem lsvItem = this.lsvUnresolved.SelectedItems[0];

                    if (AssemblyTypeHelper.LoadReferencedAssembly(strFilePath, (bool)lsvItem.Tag))
                    {
                        this.txtAssemblyPath.Text = strFilePath;
                        this.lsvUnresolved.Items.Remove(lsvItem);
                        // Saved both to this project's settings file and to the last-used
                        // settings.
                        TorbeLio.AddResolvedAssembly(_strSettingsFile, lsvItem.Text, txtAssemblyPath.Text);
                        TorbeLio.AddResolvedAssembly(TorbeLio.g_cLastUsed, lsvItem.Text, txtAssemblyPath.Text);

                        AssemblyTypeHelper.LastAssemblyResolutionFolder = System.IO.Path.GetDirectoryName(strFilePath);

                        string strDirPath = System.IO.Path.GetDirectoryName(strFilePath);

                        // Checks each remaining name for a DLL beside the chosen one. For example,
                        // choosing C:\libs\A.dll tries C:\libs\B.dll for item "B". The i-- after
                        // RemoveAt keeps the item that shifts into slot i from being skipped.
                        for (int i = 0; i < lsvUnresolved.Items.Count; i++)
                        {
                            string strFilePathWithoutExe = strDirPath + System.IO.Path.DirectorySeparatorChar + lsvUnresolved.Items[i].Text + ".dll";

                            if (System.IO.File.Exists(strFilePathWithoutExe) && AssemblyTypeHelper.LoadReferencedAssembly(strFilePathWithoutExe, (bool)lsvUnresolved.Items[i].Tag))
                            {
                                lsvItem = lsvUnresolved.Items[i];

                                this.lsvUnresolved.Items.RemoveAt(i);
                                i--;
                            }
                        }

                        if (lsvUnresolved.Items.Count == 0)
                        {
                            AppUI.DisplayMessageBox(this, "All assemblies have been resolved or ignored.");
                            this.Close();
                        }
                    }
                    else
                    {
                        AppUI.DisplayMessageBox(this, "The file selected could not be loaded as an assembly.");
                    }
                }
                catch
                {
                    AppUI.DisplayMessageBox(this, "The file selected could not be loaded as an assembly.");
                }
                finally
                {
                    WaitCursor.Remove();
                }
            }
        }
        else
        {
            AppUI.DisplayMessageBox(this, "Select an assembly.");
            this.lsvUnresolved.Focus();
            return;
        }
    }

    private void frmAssemblyResolution_HelpButtonClicked(object eventSender, System.ComponentModel.CancelEventArgs eventArgs)
    {
        AppUI.ShowHelp(@"html\hs100.htm");
        // Setting Cancel keeps the default context-help handling from running after the help page
        // opens.
        eventArgs.Cancel = true;
    }

    private void linkHelp_Click(object eventSender, System.EventArgs eventArgs)
    {
        AppUI.ShowHelp(@"html\hs100.htm");
    }

    /// <summary>
    /// Removes the selected entry for this session only; nothing is stored, so the name can appear
    /// again in a later conversion.
    /// </summary>
    private void cmdIgnoreThisConversion_Click(object eventSender, System.EventArgs eventArgs)
    {
        if (lsvUnresolved.SelectedItems.Count != 1)
        {
            AppUI.DisplayMessageBox(this, "Select an assembly.");
            lsvUnresolved.Focus();
            return;
        }

        ListViewItem lsvItem = lsvUnresolved.SelectedItems[0];
        lsvUnresolved.Items.RemoveAt(lsvItem.Index);

        if (lsvUnresolved.Items.Count == 0)
        {
            AppUI.DisplayMessageBox(this, "All assemblies have been resolved or ignored.");
            this.Close();
        }
    }

    private void cmdIgnoreForAllConversions_Click(object eventSender, System.EventArgs eventArgs)
    {
        if (lsvUnresolved.SelectedItems.Count != 1)
        {
            AppUI.DisplayMessageBox(this, "Select an assembly.");
            lsvUnresolved.Focus();
            return;
        }

        ListViewItem lsvItem = lsvUnresolved.SelectedItems[0];

        string strIgnoredAssemblies = TorbeLio.GetOptionValue(_strIgnoredAssemblies, "");

        // Seeds the leading colon, so the first entry stored is ":A:" and the next append gives
        // ":A:B:".
        if (strIgnoredAssemblies.Length == 0)
            strIgnoredAssemblies = ":";

        // Adding a name already on the list appends it again.
        strIgnoredAssemblies = strIgnoredAssemblies + lsvItem.Text + ":";
        TorbeLio.SetOptionValue(_strIgnoredAssemblies, strIgnoredAssemblies);

        lsvUnresolved.Items.RemoveAt(lsvItem.Index);

        if (lsvUnresolved.Items.Count == 0)
        {
            AppUI.DisplayMessageBox(this, "All assemblies have been resolved or ignored.");
            this.Close();
        }
    }
}
