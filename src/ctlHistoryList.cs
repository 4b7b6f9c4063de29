/*
 * Shows the conversion history as a sortable list view, with a context menu to open a target
 * folder, view its notes, remove entries or clear the list. Every handler does nothing until Init
 * has stored the main form, the vendor-link object and a column sorter. Row contents come from
 * HistoryManager.RefreshListView. Removals and clears go to DorbevoSettings, and the list is then
 * rebuilt through ShowMyConversionHistory. Each row's first sub-item holds the source and its
 * second holds the converted target, and the handlers read those two cells.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Win32;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dorbevo.SharedProject;
using frmMain = cs2cpp.frmMain;

internal class ctlHistoryList : UserControl
{
    /// <summary>
    /// Set by Init and checked first by each handler and by ShowMyConversionHistory.
    /// </summary>
    private bool m_Initialized;
    private frmMain m_MainForm;

    private ListViewColumnSorter m_ColumnSorter;

    private clsGetVendorLink m_GetVendorLink;
    private Label lblOriginalMessages;
    private Label lblConversionHistory;
    private ListView lsvHistory;
    private ColumnHeader columnHeader1;
    private ColumnHeader columnHeader2;
    private ColumnHeader columnHeader3;
    private ColumnHeader columnHeader4;
    private ColumnHeader columnHeader5;
    private ColumnHeader columnHeader6;
    private ContextMenuStrip contextMenuStrip1;
    private ToolStripMenuItem mnuLaunchProject;
    private ToolStripMenuItem mnuViewDestinationFolder;
    private ToolStripMenuItem mnuNotesWarningsAndTasks;
    private ToolStripMenuItem mnuDeleteFromList;
    private ToolStripMenuItem mnuClearEntireList;
    private System.ComponentModel.IContainer components = null;
    public ctlHistoryList()
    {
        InitializeComponent();
    }
    public void Init(frmMain mainForm, clsGetVendorLink getLink)
    {
        // The flag must be set before ShowMyConversionHistory runs, which would otherwise return
        // without filling the list.
        m_Initialized = true;

        m_MainForm = mainForm;
        m_GetVendorLink = getLink;
        // The sorter is created before the first refresh because RefreshListView is passed it.
        m_ColumnSorter = new ListViewColumnSorter(lsvHistory);

        ShowMyConversionHistory();
        mnuLaunchProject.Visible = false;
        // The header texts set in InitializeComponent are replaced here with the source and target
        // language names.
        this.columnHeader1.Text = "Original " + CSharpSource.SourceLanguageName + " Source";
        this.columnHeader2.Text = "Converted " + CSharpSource.TargetLanguageName + " Results";
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.lblOriginalMessages = new System.Windows.Forms.Label();
        this.lblConversionHistory = new System.Windows.Forms.Label();
        this.lsvHistory = new System.Windows.Forms.ListView();
        this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
        this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
        this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
        this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
        this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
        this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
        this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.mnuLaunchProject = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuViewDestinationFolder = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuNotesWarningsAndTasks = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuDeleteFromList = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuClearEntireList = new System.Windows.Forms.ToolStripMenuItem();

        this.contextMenuStrip1.SuspendLayout();
        this.SuspendLayout();

        //lblOriginalMessages
        this.lblOriginalMessages.Anchor = ((System.Windows.Forms.AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right));
        this.lblOriginalMessages.ForeColor = System.Drawing.SystemColors.ControlText;
        this.lblOriginalMessages.Location = new System.Drawing.Point(484, 3);
        this.lblOriginalMessages.Name = "lblOriginalMessages";
        this.lblOriginalMessages.Size = new System.Drawing.Size(238, 16);
        this.lblOriginalMessages.TabIndex = 17;
        this.lblOriginalMessages.Text = "Original conversion messages:";
        this.lblOriginalMessages.TextAlign = System.Drawing.ContentAlignment.TopRight;
        //
        //lblConversionHistory
        //
        this.lblConversionHistory.ForeColor = System.Drawing.SystemColors.ControlText;
        this.lblConversionHistory.Location = new System.Drawing.Point(3, 3);
        this.lblConversionHistory.Name = "lblConversionHistory";
        this.lblConversionHistory.Size = new System.Drawing.Size(152, 16);
        this.lblConversionHistory.TabIndex = 16;
        this.lblConversionHistory.Text = "Conversion history:";
        //
        //lsvHistory
        //
        this.lsvHistory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
        this.lsvHistory.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader6});
        this.lsvHistory.FullRowSelect = true;
        this.lsvHistory.Location = new System.Drawing.Point(3, 19);
        this.lsvHistory.Name = "lsvHistory";
        this.lsvHistory.Size = new System.Drawing.Size(719, 198);
        this.lsvHistory.Sorting = System.Windows.Forms.SortOrder.Ascending;
        this.lsvHistory.TabIndex = 18;
        this.lsvHistory.UseCompatibleStateImageBehavior = false;
        this.lsvHistory.View = System.Windows.Forms.View.Details;
        this.lsvHistory.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lsvHistory_ColumnClick);
        this.lsvHistory.DoubleClick += new System.EventHandler(this.lsvHistory_DoubleClick);
        //
        //columnHeader1
        //
        this.columnHeader1.Text = "Source";
        this.columnHeader1.Width = 190;
        //
        //columnHeader2
        //
        this.columnHeader2.Text = "Destination";
        this.columnHeader2.Width = 190;
        //
        //columnHeader3
        //
        this.columnHeader3.Text = "Date Converted";
        this.columnHeader3.Width = 106;
        //
        //columnHeader4
        //
        this.columnHeader4.Text = "Notes";
        this.columnHeader4.Width = 61;
        //
        //columnHeader5
        //
        this.columnHeader5.Text = "Warnings";
        this.columnHeader5.Width = 70;
        //
        //columnHeader6
        //
        this.columnHeader6.Text = "To Do Tasks";
        this.columnHeader6.Width = 92;
        //
        //contextMenuStrip1
        //
        this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuLaunchProject,
            this.mnuViewDestinationFolder,
            this.mnuNotesWarningsAndTasks,
            this.mnuDeleteFromList,
            this.mnuClearEntireList});
        this.contextMenuStrip1.Name = "contextMenuStrip1";
        this.contextMenuStrip1.Size = new System.Drawing.Size(219, 136);
        this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
        //
        //mnuLaunchProject
        //
        this.mnuLaunchProject.Name = "mnuLaunchProject";
        this.mnuLaunchProject.Size = new System.Drawing.Size(218, 22);
        this.mnuLaunchProject.Text = "&Launch Project";
        this.mnuLaunchProject.Click += new System.EventHandler(this.mnuLaunchProject_Click);
        //
        //mnuViewDestinationFolder
        //
        this.mnuViewDestinationFolder.Name = "mnuViewDestinationFolder";
        this.mnuViewDestinationFolder.Size = new System.Drawing.Size(218, 22);
        this.mnuViewDestinationFolder.Text = "&View Target Folder...";
        this.mnuViewDestinationFolder.Click += new System.EventHandler(this.mnuViewDestinationFolder_Click);
        //
        //mnuNotesWarningsAndTasks
        //
        this.mnuNotesWarningsAndTasks.Name = "mnuNotesWarningsAndTasks";
        this.mnuNotesWarningsAndTasks.Size = new System.Drawing.Size(218, 22);
        this.mnuNotesWarningsAndTasks.Text = "&Notes, Warnings, && Tasks...";
        this.mnuNotesWarningsAndTasks.Click += new System.EventHandler(this.mnuNotesWarningsAndTasks_Click);
        //
        //mnuDeleteFromList
        //
        this.mnuDeleteFromList.Name = "mnuDeleteFromList";
        this.mnuDeleteFromList.Size = new System.Drawing.Size(218, 22);
        this.mnuDeleteFromList.Text = "&Remove from this List";
        this.mnuDeleteFromList.Click += new System.EventHandler(this.mnuDeleteFromList_Click);
        //
        //mnuClearEntireList
        //
        this.mnuClearEntireList.Name = "mnuClearEntireList";
        this.mnuClearEntireList.Size = new System.Drawing.Size(218, 22);
        this.mnuClearEntireList.Text = "&Clear Entire List";
        this.mnuClearEntireList.Click += new System.EventHandler(this.mnuClearEntireList_Click);
        //
        //ctlHistoryList
        //
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        this.ContextMenuStrip = this.contextMenuStrip1;
        this.Controls.Add(this.lblOriginalMessages);
        this.Controls.Add(this.lblConversionHistory);
        this.Controls.Add(this.lsvHistory);
        this.Name = "ctlHistoryList";
        this.Size = new System.Drawing.Size(725, 221);
        this.contextMenuStrip1.ResumeLayout(false);
        this.ResumeLayout(false);
    }

    #endregion

    #region Local Functions

    public void ShowMyConversionHistory()
    {
        if (!m_Initialized)
            return;
        HistoryManager.RefreshListView(lsvHistory, m_ColumnSorter);
    }

    private void mnuViewDestinationFolder_Click(object sender, EventArgs e)
    {
        if (!m_Initialized)
            return;
        if (lsvHistory.SelectedItems.Count == 1)
        {
            string strDestFolder = lsvHistory.SelectedItems[0].SubItems[1].Text;
            FileHelper.OpenFolder(strDestFolder);
        }
    }

    private void mnuNotesWarningsAndTasks_Click(object sender, EventArgs e)
    {
        if (!m_Initialized)
            return;
        if (lsvHistory.SelectedItems.Count == 1)
        {
            string strDestFolder = lsvHistory.SelectedItems[0].SubItems[1].Text;
            m_MainForm.ShowNotesWarningsAndTasksForFolder(strDestFolder);
        }
    }

    private void mnuDeleteFromList_Click(object sender, EventArgs e)
    {
        if (!m_Initialized)
            return;
        if (lsvHistory.SelectedItems.Count > 0)
        {
            foreach (ListViewItem dr in lsvHistory.SelectedItems)
            {
                // Entries are deleted by their source text, and the list is rebuilt once after all
                // selected items are handled.
                DorbevoSettings.DeleteHistoryItem(dr.SubItems[0].Text);
            }
            ShowMyConversionHistory();
        }
    }

    private void mnuClearEntireList_Click(object sender, EventArgs e)
    {
        if (!m_Initialized)
            return;
        DorbevoSettings.ClearAllHistoryItems();
        ShowMyConversionHistory();
    }

    private void lsvHistory_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
    {
        if (!m_Initialized)
            return;
        {
            // Perform the sort with these new sort options.
            m_ColumnSorter.SortList(e.Column, false, true);
            // The clicked column and whether the sorter ended up descending are stored on
            // HistoryManager and then written out at once through DorbevoSettings.Save.
            HistoryManager.LastHistorySort = e.Column;
            HistoryManager.LastHistorySortDescending = (m_ColumnSorter.Order == SortOrder.Descending);
            DorbevoSettings.Save();
        }
    }

    private void lsvHistory_DoubleClick(object sender, System.EventArgs e)
    {
        if (!m_Initialized)
            return;
        if (lsvHistory.SelectedItems.Count == 1)
        {
            // Double-clicking a single row copies its source and target cells into the vendor-link
            // object.
            m_GetVendorLink.SourceVendor = lsvHistory.SelectedItems[0].SubItems[0].Text;
            m_GetVendorLink.DestinationVendor = lsvHistory.SelectedItems[0].SubItems[1].Text;
        }
    }

    private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
    {
        if (!m_Initialized)
            return;
        // View Target Folder and Notes need exactly one selected row, Remove needs at least one,
        // and Clear needs the list to have any rows at all.
        bool enable = (lsvHistory.SelectedItems.Count == 1);
        mnuViewDestinationFolder.Enabled = enable;
        mnuNotesWarningsAndTasks.Enabled = enable;
        mnuClearEntireList.Enabled = (lsvHistory.Items.Count > 0);
        mnuDeleteFromList.Enabled = (lsvHistory.SelectedItems.Count > 0);
    }

    private void mnuLaunchProject_Click(object sender, EventArgs e)
    {
        if (!m_Initialized)
            return;
        if (lsvHistory.SelectedItems.Count == 1)
        {
            string strSubFolder = lsvHistory.SelectedItems[0].SubItems[1].Text;
            // File.Exists is false for a directory, so a target that is a folder shows the warning
            // instead of being opened. Process.Start opens an existing file with its associated
            // program.
            if (File.Exists(strSubFolder))
            {
                System.Diagnostics.Process.Start(strSubFolder);
            }
            else
            {
                MessageBox.Show(this, "The file " + strSubFolder + " could not be found.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }

    #endregion
}
