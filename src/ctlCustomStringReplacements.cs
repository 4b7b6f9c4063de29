/*
 * Edits an ordered list of custom string replacements in a grid, with buttons to add, delete and
 * move rows. Loading, new-row defaults, saving and column-width storage all go through
 * StringReplacements, so this control keeps no state apart from the grid. The host calls Init to
 * load the rows, then ValidateAllRows and SaveRows. After each change to the rows or the
 * selection, ShowReplacementsList and UpdateUpDownButtons recompute which buttons are enabled.
 */
using System;
using Microsoft.Win32;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

internal class ctlCustomStringReplacements : UserControl
{
    private Button cmdAddCustomReplacment;
    private Button cmdDeleteCustomReplacement;
    private DataGridView grdReplacements;
    private Button cmdUp;
    private Button cmdDown;
    private CheckBox chkExpandRows;
    private System.ComponentModel.IContainer components = null;
    public ctlCustomStringReplacements()
    {
        InitializeComponent();
    }

    internal void Init()
    {
        // The grid is set up before it is filled, and button states are computed only once the
        // rows exist; Up and Down start disabled because no cell has been chosen yet.
        StringReplacements.SetUpGrid(grdReplacements);
        StringReplacements.FillGrid(grdReplacements);
        ShowReplacementsList();
        cmdUp.Enabled = false;
        cmdDown.Enabled = false;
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
        this.cmdAddCustomReplacment = new System.Windows.Forms.Button();
        this.cmdDeleteCustomReplacement = new System.Windows.Forms.Button();
        this.grdReplacements = new System.Windows.Forms.DataGridView();
        this.cmdUp = new System.Windows.Forms.Button();
        this.cmdDown = new System.Windows.Forms.Button();
        this.chkExpandRows = new CheckBox();

        ((System.ComponentModel.ISupportInitialize)(this.grdReplacements)).BeginInit();
        this.SuspendLayout();

        //
        //cmdDeleteCustomReplacement
        //
        this.cmdDeleteCustomReplacement.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
        this.cmdDeleteCustomReplacement.Location = new System.Drawing.Point(85, 240);
        this.cmdDeleteCustomReplacement.Name = "cmdDeleteCustomReplacement";
        this.cmdDeleteCustomReplacement.Size = new System.Drawing.Size(75, 23);
        this.cmdDeleteCustomReplacement.TabIndex = 2;
        this.cmdDeleteCustomReplacement.Tag = "3";
        this.cmdDeleteCustomReplacement.Text = "&Delete";
        this.cmdDeleteCustomReplacement.Click += new System.EventHandler(this.cmdDeleteCustomReplacement_Click);
        //
        //cmdAddCustomReplacment
        //
        this.cmdAddCustomReplacment.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
        this.cmdAddCustomReplacment.Location = new System.Drawing.Point(4, 240);
        this.cmdAddCustomReplacment.Name = "cmdAddCustomReplacment";
        this.cmdAddCustomReplacment.Size = new System.Drawing.Size(75, 23);
        this.cmdAddCustomReplacment.TabIndex = 1;
        this.cmdAddCustomReplacment.Tag = "";
        this.cmdAddCustomReplacment.Text = "&Add";
        this.cmdAddCustomReplacment.Click += new System.EventHandler(this.cmdAddCustomReplacment_Click);
        //
        //grdReplacements
        //
        this.grdReplacements.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
        this.grdReplacements.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.grdReplacements.Location = new System.Drawing.Point(3, 3);
        this.grdReplacements.MultiSelect = false;
        this.grdReplacements.Name = "grdReplacements";
        this.grdReplacements.RowHeadersVisible = false;
        this.grdReplacements.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
        this.grdReplacements.Size = new System.Drawing.Size(597, 231);
        this.grdReplacements.TabIndex = 0;
        this.grdReplacements.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.grdReplacements_RowEnter);
        //
        //cmdUp
        //
        this.cmdUp.Anchor = ((System.Windows.Forms.AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
        this.cmdUp.Location = new System.Drawing.Point(487, 240);
        this.cmdUp.Name = "cmdUp";
        this.cmdUp.Size = new System.Drawing.Size(55, 23);
        this.cmdUp.TabIndex = 4;
        this.cmdUp.Tag = "";
        this.cmdUp.Text = "&Up";
        this.cmdUp.Click += new System.EventHandler(this.cmdUp_Click);
        //
        //cmdDown
        //
        this.cmdDown.Anchor = ((System.Windows.Forms.AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
        this.cmdDown.Location = new System.Drawing.Point(545, 240);
        this.cmdDown.Name = "cmdDown";
        this.cmdDown.Size = new System.Drawing.Size(55, 23);
        this.cmdDown.TabIndex = 5;
        this.cmdDown.Tag = "";
        this.cmdDown.Text = "Do&wn";
        this.cmdDown.Click += new System.EventHandler(this.cmdDown_Click);
        //
        //chkExpandRows
        //
        this.chkExpandRows.Anchor = ((System.Windows.Forms.AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left));
        this.chkExpandRows.Location = new System.Drawing.Point(204, 242);
        this.chkExpandRows.Name = "chkExpandRows";
        this.chkExpandRows.Size = new System.Drawing.Size(277, 24);
        this.chkExpandRows.TabIndex = 3;
        this.chkExpandRows.Text = "Expand rows to show contents";
        this.chkExpandRows.UseVisualStyleBackColor = true;
        this.chkExpandRows.Visible = false;
        this.chkExpandRows.CheckedChanged += new EventHandler(this.chkExpandRows_CheckedChanged);
        //
        //ctlCustomStringReplacements
        //
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        this.Controls.Add(this.chkExpandRows);
        this.Controls.Add(this.cmdDown);
        this.Controls.Add(this.cmdUp);
        this.Controls.Add(this.cmdDeleteCustomReplacement);
        this.Controls.Add(this.cmdAddCustomReplacment);
        this.Controls.Add(this.grdReplacements);
        this.Name = "ctlCustomStringReplacements";
        this.Size = new System.Drawing.Size(605, 267);
        ((System.ComponentModel.ISupportInitialize)(this.grdReplacements)).EndInit();
        this.ResumeLayout(false);
    }

    #endregion
    public bool ValidateAllRows()
    {
        // Returns the bool from StringReplacements.SaveGrid for this grid.
        return StringReplacements.SaveGrid(grdReplacements);
    }
    public void SaveRows()
    {
        // Stores only the column widths; the row contents go through ValidateAllRows.
        StringReplacements.SaveColumnWidths(grdReplacements);
    }
    private void ShowReplacementsList()
    {
        // Delete is enabled only while the grid has at least one row.
        if (grdReplacements.Rows.Count > 0)
        {
            cmdDeleteCustomReplacement.Enabled = true;
            return;
        }
        cmdDeleteCustomReplacement.Enabled = false;
    }
    private void cmdAddCustomReplacment_Click(object sender, EventArgs e)
    {
        // With no current row, the new row is appended and its defaults are applied at index 0,
        // which is its index when the grid was empty.
        if (grdReplacements.CurrentRow == null)
        {
            grdReplacements.Rows.Add();
            StringReplacements.SetNewRowDefaults(grdReplacements, 0);
        }
        else
        {
            int currentRowNum = grdReplacements.CurrentRow.Index;
            // The new row goes in at the current index, so it appears above the selected row: with
            // row 3 current, the new row becomes 3, the old row moves to 4, and defaults are
            // applied at 3.
            grdReplacements.Rows.Insert(currentRowNum, 1);
            StringReplacements.SetNewRowDefaults(grdReplacements, currentRowNum);
        }
        ShowReplacementsList();
        UpdateUpDownButtons();
    }

    private void cmdDeleteCustomReplacement_Click(object sender, EventArgs e)
    {
        if (grdReplacements.CurrentRow != null)
        {
            grdReplacements.Rows.RemoveAt(grdReplacements.CurrentRow.Index);
            ShowReplacementsList();
            UpdateUpDownButtons();
        }
    }

    private void cmdUp_Click(object sender, EventArgs e)
    {
        try
        {
            if (grdReplacements.SelectedCells.Count > 0)
            {
                // The first selected cell's row and column are kept so that the same column can be
                // reselected after the move.
                int rowNum = grdReplacements.SelectedCells[0].OwningRow.Index;
                if (rowNum == 0)
                    return;
                int colNum = grdReplacements.SelectedCells[0].OwningColumn.Index;
                DataGridViewRow dr = grdReplacements.Rows[rowNum];
                grdReplacements.Enabled = false;
                // The same DataGridViewRow object is removed and reinserted one place higher, so
                // its cell values move with it; with rowNum 2 and colNum 1, the row lands at index
                // 1 and cell (1,1) becomes the selection.
                grdReplacements.Rows.RemoveAt(rowNum);
                grdReplacements.Rows.Insert(rowNum - 1, dr);
                grdReplacements.Enabled = true;
                grdReplacements.ClearSelection();
                grdReplacements.Rows[rowNum - 1].Cells[colNum].Selected = true;
                UpdateUpDownButtons();
            }
        }
        catch (Exception)
        {
            //just swallow the error
        }
    }

    private void cmdDown_Click(object sender, EventArgs e)
    {
        try
        {
            if (grdReplacements.SelectedCells.Count > 0)
            {
                int rowNum = grdReplacements.SelectedCells[0].OwningRow.Index;
                // The last row cannot move down; other rows move as in cmdUp_Click, but are
                // reinserted at rowNum + 1.
                if (rowNum == grdReplacements.Rows.Count - 1)
                    return;
                int colNum = grdReplacements.SelectedCells[0].OwningColumn.Index;
                DataGridViewRow dr = grdReplacements.Rows[rowNum];
                grdReplacements.Enabled = false;
                grdReplacements.Rows.RemoveAt(rowNum);
                grdReplacements.Rows.Insert(rowNum + 1, dr);
                grdReplacements.Enabled = true;
                grdReplacements.ClearSelection();
                grdReplacements.Rows[rowNum + 1].Cells[colNum].Selected = true;
                UpdateUpDownButtons();
            }
        }
        catch (Exception)
        {
            //just swallow the error
        }
    }

    private void grdReplacements_RowEnter(object sender, DataGridViewCellEventArgs e)
    {
        UpdateUpDownButtons();
    }

    private void UpdateUpDownButtons()
    {
        // Both buttons stay off when there are fewer than two rows or no selected cell; otherwise,
        // with three rows, row 0 enables only Down, row 2 only Up, and row 1 both.
        int rowCount = grdReplacements.Rows.Count;
        if (rowCount <= 1)
        {
            cmdUp.Enabled = false;
            cmdDown.Enabled = false;
            return;
        }
        if (grdReplacements.SelectedCells.Count == 0)
        {
            cmdUp.Enabled = false;
            cmdDown.Enabled = false;
            return;
        }
        int rowNum = grdReplacements.SelectedCells[0].OwningRow.Index;
        if (rowNum == rowCount - 1)
            cmdDown.Enabled = false;
        else
            cmdDown.Enabled = true;

        if (rowNum == 0)
            cmdUp.Enabled = false;
        else
            cmdUp.Enabled = true;
    }

    private void chkExpandRows_CheckedChanged(object sender, System.EventArgs e)
    {
        // AllCells makes each row grow to show its full contents, and None returns the rows to a
        // fixed height.
        if (chkExpandRows.Checked)
        {
            grdReplacements.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
        }
        else
        {
            grdReplacements.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
        }
    }
}
