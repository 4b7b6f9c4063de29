/*
 * Lets the user view, add, edit and delete per-type override rows in a list view, and saves them
 * only when OK is pressed. The constructor copies CPlusTypeOverrides.Items into rows that show
 * each flag as "Yes" or "No". The add, edit and delete handlers change only those rows, and
 * UpdateButtons keeps Edit and Delete usable only while exactly one row is selected. On OK the
 * rows are read back by column index into CPlusTypeOverrides.Items and written to
 * TorbeLio.CPlusTargetTypeOverridesList as '@'-joined strings. Column order is a shared contract
 * between the code that fills the rows, the code that edits them and the code that reads them
 * back.
 */
using System.Windows.Forms;
using System.Collections.Generic;

internal class frmCPlusTargetOverrideTypeHandling : System.Windows.Forms.Form
{

#region Fields

/// <summary>
/// Keeps the list view's column widths in step with the form size; it is created in the constructor
/// and used again by the Resize handler.
/// </summary>
private ListViewColumnSizer columnSizer;

/// <summary>
/// Stays false until the Shown event fires, so that Resize events raised during construction and
/// position restore do not resize the columns early.
/// </summary>
private bool formShown;
private Button cmdCancel;
private Button cmdOK;
private Button cmdDeleteTypeOverride;
private Button cmdAddTypeOverride;
private ListView lsvTypeOverrides;

private ColumnHeader clmFullyQualifiedType;
private ColumnHeader clmAllocateOnStack;
private ColumnHeader clmParametersAreConst;
private ColumnHeader clmParametersAreReference;

private Button cmdEditTypeOverride;

private ColumnHeader clmVariablesAreReferences;

private System.ComponentModel.IContainer components;
#endregion

#region Constructor

/// <summary>
/// InitializeComponent must run first because the column sizer needs the list view. The saved
/// position is restored before the columns are sized, so the widths match the restored size.
/// </summary>
public frmCPlusTargetOverrideTypeHandling()
{
    InitializeComponent();
    columnSizer = new ListViewColumnSizer(lsvTypeOverrides, this);
    FormPositions.Restore(this);
    columnSizer.ResizeColumns();

    // Replaces the designer's text for the fifth column (the const flag) with the header text
    // returned by CPlusTypeOverrides.
    lsvTypeOverrides.Columns[4].Text = CPlusTypeOverrides.GetConstColumnHeader(true);

    // Sub-items are added in column order (stack, variables, reference, const), which is the order
    // later read by SubItems[1..4].
    foreach (TypeOverride l_typeOverride in CPlusTypeOverrides.Items)
    {
        string l_typeName = l_typeOverride.FullyQualifiedType;
        System.Windows.Forms.ListViewItem l_lvwTypeOverridesItem = new System.Windows.Forms.ListViewItem(l_typeName);
        l_lvwTypeOverridesItem.SubItems.Add(l_typeOverride.AllocateOnStack ? "Yes" : "No");
        l_lvwTypeOverridesItem.SubItems.Add(l_typeOverride.VariablesAreReferences ? "Yes" : "No");
        l_lvwTypeOverridesItem.SubItems.Add(l_typeOverride.ParametersAreAlwaysReference ? "Yes" : "No");
        l_lvwTypeOverridesItem.SubItems.Add(l_typeOverride.ByValParametersAreConst ? "Yes" : "No");
        lsvTypeOverrides.Items.Add(l_lvwTypeOverridesItem);
    }

    // No row is selected yet, so Edit and Delete start disabled.
    this.UpdateButtons();
}
#endregion

#region Dispose

protected override void Dispose(bool p_disposing)
{
    if (p_disposing && (components != null))
    {
        components.Dispose();
    }
    base.Dispose(p_disposing);
}
#endregion

#region Windows Form Designer generated code
private void InitializeComponent()
{
    this.cmdCancel = new System.Windows.Forms.Button();
    this.cmdOK = new System.Windows.Forms.Button();
    this.cmdDeleteTypeOverride = new System.Windows.Forms.Button();
    this.cmdAddTypeOverride = new System.Windows.Forms.Button();
    this.lsvTypeOverrides = new System.Windows.Forms.ListView();
    this.clmFullyQualifiedType = new System.Windows.Forms.ColumnHeader();
    this.clmAllocateOnStack = new System.Windows.Forms.ColumnHeader();
    this.clmVariablesAreReferences = new System.Windows.Forms.ColumnHeader();
    this.clmParametersAreReference = new System.Windows.Forms.ColumnHeader();
    this.clmParametersAreConst = new System.Windows.Forms.ColumnHeader();
    this.cmdEditTypeOverride = new System.Windows.Forms.Button();
    this.SuspendLayout();
    // 
    // cmdCancel
    // 
    this.cmdCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
    this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    this.cmdCancel.Location = new System.Drawing.Point(722, 292);
    this.cmdCancel.Name = "cmdCancel";
    this.cmdCancel.Size = new System.Drawing.Size(75, 23);
    this.cmdCancel.TabIndex = 6;
    this.cmdCancel.Text = "Cancel";
    this.cmdCancel.UseVisualStyleBackColor = true;
    this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
    // 
    // cmdOK
    // 
    this.cmdOK.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
    this.cmdOK.Location = new System.Drawing.Point(642, 292);
    this.cmdOK.Name = "cmdOK";
    this.cmdOK.Size = new System.Drawing.Size(75, 23);
    this.cmdOK.TabIndex = 5;
    this.cmdOK.Text = "OK";
    this.cmdOK.UseVisualStyleBackColor = true;
    this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
    // 
    // cmdDeleteTypeOverride
    // 
    this.cmdDeleteTypeOverride.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
    this.cmdDeleteTypeOverride.Location = new System.Drawing.Point(174, 256);
    this.cmdDeleteTypeOverride.Name = "cmdDeleteTypeOverride";
    this.cmdDeleteTypeOverride.Size = new System.Drawing.Size(75, 23);
    this.cmdDeleteTypeOverride.TabIndex = 4;
    this.cmdDeleteTypeOverride.Tag = "";
    this.cmdDeleteTypeOverride.Text = "&Delete";
    this.cmdDeleteTypeOverride.UseVisualStyleBackColor = true;
    this.cmdDeleteTypeOverride.Click += new System.EventHandler(this.cmdDeleteTypeOverride_Click);
    // 
    // cmdAddTypeOverride
    // 
    this.cmdAddTypeOverride.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
    this.cmdAddTypeOverride.Location = new System.Drawing.Point(12, 256);
    this.cmdAddTypeOverride.Name = "cmdAddTypeOverride";
    this.cmdAddTypeOverride.Size = new System.Drawing.Size(75, 23);
    this.cmdAddTypeOverride.TabIndex = 2;
    this.cmdAddTypeOverride.Tag = "";
    this.cmdAddTypeOverride.Text = "&Add...";
    this.cmdAddTypeOverride.UseVisualStyleBackColor = true;
    this.cmdAddTypeOverride.Click += new System.EventHandler(this.cmdAddTypeOverride_Click);
    // 
    // lsvTypeOverrides
    // 
    this.lsvTypeOverrides.Activation = System.Windows.Forms.ItemActivation.OneClick;
    this.lsvTypeOverrides.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
    this.lsvTypeOverrides.Columns.AddRange(new System.Windows.Forms.ColumnHeader[]{this.clmFullyQualifiedType, this.clmAllocateOnStack, this.clmVariablesAreReferences, this.clmParametersAreReference, this.clmParametersAreConst});
    this.lsvTypeOverrides.FullRowSelect = true;
    this.lsvTypeOverrides.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
    this.lsvTypeOverrides.HideSelection = false;
    this.lsvTypeOverrides.Location = new System.Drawing.Point(12, 12);
    this.lsvTypeOverrides.MultiSelect = false;
    this.lsvTypeOverrides.Name = "lsvTypeOverrides";
    this.lsvTypeOverrides.ShowItemToolTips = true;
    this.lsvTypeOverrides.Size = new System.Drawing.Size(785, 238);
    this.lsvTypeOverrides.Sorting = System.Windows.Forms.SortOrder.Ascending;
    this.lsvTypeOverrides.TabIndex = 1;
    this.lsvTypeOverrides.UseCompatibleStateImageBehavior = false;
    this.lsvTypeOverrides.View = System.Windows.Forms.View.Details;
    this.lsvTypeOverrides.SelectedIndexChanged += new System.EventHandler(this.lsvTypeOverrides_SelectedIndexChanged);
    this.lsvTypeOverrides.DoubleClick += new System.EventHandler(this.lsvTypeOverrides_DoubleClick);
    // 
    // clmFullyQualifiedType
    // 
    this.clmFullyQualifiedType.Text = "Fully Qualified Type";
    this.clmFullyQualifiedType.Width = 135;
    // 
    // clmAllocateOnStack
    // 
    this.clmAllocateOnStack.Text = "Allocate on Stack";
    this.clmAllocateOnStack.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    this.clmAllocateOnStack.Width = 120;
    // 
    // clmVariablesAreReferences
    // 
    this.clmVariablesAreReferences.Text = "Variables are References, if Possible";
    this.clmVariablesAreReferences.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    this.clmVariablesAreReferences.Width = 240;
    // 
    // clmParametersAreReference
    // 
    this.clmParametersAreReference.Text = "Parameters are Reference Parameters";
    this.clmParametersAreReference.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    this.clmParametersAreReference.Width = 250;
    // 
    // clmParametersAreConst
    // 
    this.clmParametersAreConst.Text = "Parameters are \'const\'";
    this.clmParametersAreConst.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    this.clmParametersAreConst.Width = 210;
    // 
    // cmdEditTypeOverride
    // 
    this.cmdEditTypeOverride.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
    this.cmdEditTypeOverride.Location = new System.Drawing.Point(93, 256);
    this.cmdEditTypeOverride.Name = "cmdEditTypeOverride";
    this.cmdEditTypeOverride.Size = new System.Drawing.Size(75, 23);
    this.cmdEditTypeOverride.TabIndex = 3;
    this.cmdEditTypeOverride.Tag = "";
    this.cmdEditTypeOverride.Text = "&Edit...";
    this.cmdEditTypeOverride.UseVisualStyleBackColor = true;
    this.cmdEditTypeOverride.Click += new System.EventHandler(this.cmdEditTypeOverride_Click);
    // 
    // frmCPlusTargetOverrideTypeHandling
    // 
    this.AcceptButton = this.cmdOK;
    this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
    this.BackColor = System.Drawing.SystemColors.Control;
    this.CancelButton = this.cmdCancel;
    this.ClientSize = new System.Drawing.Size(809, 325);
    this.Controls.Add(this.cmdEditTypeOverride);
    this.Controls.Add(this.lsvTypeOverrides);
    this.Controls.Add(this.cmdDeleteTypeOverride);
    this.Controls.Add(this.cmdAddTypeOverride);
    this.Controls.Add(this.cmdCancel);
    this.Controls.Add(this.cmdOK);
    this.HelpButton = true;
    this.MaximizeBox = false;
    this.MinimizeBox = false;
    this.MinimumSize = new System.Drawing.Size(460, 262);
    this.Name = "frmCPlusTargetOverrideTypeHandling";
    this.ShowIcon = false;
    this.ShowInTaskbar = false;
    this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
    this.Text = "Override Type Handling";
    this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmCPlusTargetOverrideTypeHandling_HelpButtonClicked);
    this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmCPlusTargetOverrideTypeHandling_FormClosing);
    this.Shown += new System.EventHandler(this.frmCPlusTargetOverrideTypeHandling_Shown);
    this.Resize += new System.EventHandler(this.frmCPlusTargetOverrideTypeHandling_Resize);
    this.ResumeLayout(false);

}
#endregion

#region Events

/// <summary>
/// Rebuilds the stored overrides from the list view rows, then writes the string form to
/// TorbeLio.CPlusTargetTypeOverridesList. Cancel leaves both unchanged.
/// </summary>
private void cmdOK_Click(object p_sender, System.EventArgs e)
{
    // The stored list is cleared and rebuilt from every row. Rows deleted in the dialog drop out,
    // and rows are stored in the list view's ascending text order.
    CPlusTypeOverrides.Items.Clear();
    for (int l_lvwItemsCounter = 0; l_lvwItemsCounter <= (lsvTypeOverrides.Items.Count - 1); l_lvwItemsCounter++)
    {
        System.Windows.Forms.ListViewItem l_lvwItem = lsvTypeOverrides.Items[l_lvwItemsCounter];
        string l_typeName = l_lvwItem.Text;
        // A flag is true only when the cell text is exactly "Yes"; any other text reads as false.
        bool l_allocateOnStack = l_lvwItem.SubItems[1].Text == "Yes";
        bool l_variablesAreReferences = l_lvwItem.SubItems[2].Text == "Yes";
        bool l_parametersAreReference = l_lvwItem.SubItems[3].Text == "Yes";
        bool l_parametersAreConst = l_lvwItem.SubItems[4].Text == "Yes";
        // The TypeOverride constructor takes the const flag before the reference and variables
        // flags, which is a different order from the columns.
        CPlusTypeOverrides.Items.Add(new TypeOverride(l_typeName, l_allocateOnStack, l_parametersAreConst, l_parametersAreReference, l_variablesAreReferences));
    }
    TorbeLio.CPlusTargetTypeOverridesList.Clear();
    for (int l_lvwItemsCounter = 0; l_lvwItemsCounter <= (CPlusTypeOverrides.Items.Count - 1); l_lvwItemsCounter++)
    {
        string l_lvwItemsString;
        // Writes fields in the order type, stack, const, reference, variables, with booleans
        // lowercased. A row "Ns.Foo | Yes | No | No | Yes" becomes "Ns.Foo@true@yes-const…" only
        // by its flags: stack true, const true, reference false, variables false gives
        // "Ns.Foo@true@true@false@false".
        l_lvwItemsString = CPlusTypeOverrides.Items[l_lvwItemsCounter].FullyQualifiedType + "@" + CPlusTypeOverrides.Items[l_lvwItemsCounter].AllocateOnStack.ToString().ToLower() + "@" + CPlusTypeOverrides.Items[l_lvwItemsCounter].ByValParametersAreConst.ToString().ToLower() + "@" + CPlusTypeOverrides.Items[l_lvwItemsCounter].ParametersAreAlwaysReference.ToString().ToLower() + "@" + CPlusTypeOverrides.Items[l_lvwItemsCounter].VariablesAreReferences.ToString().ToLower();
        TorbeLio.CPlusTargetTypeOverridesList.Add(l_lvwItemsString);
    }
    this.DialogResult = System.Windows.Forms.DialogResult.OK;
    this.Close();
}
private void cmdCancel_Click(object p_sender, System.EventArgs e)
{
    // The button's DialogResult is Cancel, and neither CPlusTypeOverrides nor TorbeLio is touched,
    // so every row edit is discarded.
    this.Close();
}

private void UpdateButtons()
{
    // MultiSelect is off, so the selection count is only ever 0 or 1.
    this.cmdEditTypeOverride.Enabled = lsvTypeOverrides.SelectedItems.Count == 1;
    this.cmdDeleteTypeOverride.Enabled = lsvTypeOverrides.SelectedItems.Count == 1;
}
private void frmCPlusTargetOverrideTypeHandling_HelpButtonClicked(object p_sender, System.ComponentModel.CancelEventArgs e)
{
    AppHelp.ShowTopic(AppHelp.HelpPageUrl + "#override-type-handling");
    // Setting Cancel stops the form from entering its default context-help mode after the help
    // topic opens.
    e.Cancel = true;
}

private void cmdAddTypeOverride_Click(object p_sender, System.EventArgs e)
{
    // A new override starts with an empty type name and every flag false; the dialog hands its
    // values back through these ref arguments.
    string l_typeName = "";
    bool l_allocateOnStack = false;
    bool l_variablesAreReferences = false;
    bool l_parametersAreReference = false;
    bool l_parametersAreConst = false;
    frmCPlusTargetNewTypeOverride l_frmNewTypeOverride = new frmCPlusTargetNewTypeOverride(this, ref l_typeName, ref l_allocateOnStack, ref l_variablesAreReferences, ref l_parametersAreReference, ref l_parametersAreConst);
    // A row is added only when the dialog ended with OK; otherwise the locals are discarded.
    if (l_frmNewTypeOverride.DialogResult == System.Windows.Forms.DialogResult.OK)
    {
        System.Windows.Forms.ListViewItem l_lvwTypeOverridesItem = new System.Windows.Forms.ListViewItem(l_typeName);
        l_lvwTypeOverridesItem.SubItems.Add(l_allocateOnStack ? "Yes" : "No");
        l_lvwTypeOverridesItem.SubItems.Add(l_variablesAreReferences ? "Yes" : "No");
        l_lvwTypeOverridesItem.SubItems.Add(l_parametersAreReference ? "Yes" : "No");
        l_lvwTypeOverridesItem.SubItems.Add(l_parametersAreConst ? "Yes" : "No");
        lsvTypeOverrides.Items.Add(l_lvwTypeOverridesItem);
        this.UpdateButtons();
    }
}

private void EditSelectedTypeOverride()
{
    // Guards against a double-click that arrives with no selection.
    if (lsvTypeOverrides.SelectedItems.Count == 1)
    {
        System.Windows.Forms.ListViewItem l_lvwTypeOverridesItem = lsvTypeOverrides.SelectedItems[0];
        string l_typeName = l_lvwTypeOverridesItem.Text;
        // The current cell texts are turned back into booleans so the dialog opens with the row's
        // existing values.
        bool l_allocateOnStack = l_lvwTypeOverridesItem.SubItems[1].Text == "Yes";
        bool l_variablesAreReferences = l_lvwTypeOverridesItem.SubItems[2].Text == "Yes";
        bool l_parametersAreReference = l_lvwTypeOverridesItem.SubItems[3].Text == "Yes";
        bool l_parametersAreConst = l_lvwTypeOverridesItem.SubItems[4].Text == "Yes";
        frmCPlusTargetNewTypeOverride l_frmNewTypeOverride = new frmCPlusTargetNewTypeOverride(this, ref l_typeName, ref l_allocateOnStack, ref l_variablesAreReferences, ref l_parametersAreReference, ref l_parametersAreConst);
        if (l_frmNewTypeOverride.DialogResult == System.Windows.Forms.DialogResult.OK)
        {
            // The same ListViewItem is updated in place, so its position in the Items collection
            // and its selection are kept.
            l_lvwTypeOverridesItem.Text = l_typeName;
            l_lvwTypeOverridesItem.SubItems[1].Text = l_allocateOnStack ? "Yes" : "No";
            l_lvwTypeOverridesItem.SubItems[2].Text = l_variablesAreReferences ? "Yes" : "No";
            l_lvwTypeOverridesItem.SubItems[3].Text = l_parametersAreReference ? "Yes" : "No";
            l_lvwTypeOverridesItem.SubItems[4].Text = l_parametersAreConst ? "Yes" : "No";
        }
    }
}

private void lsvTypeOverrides_DoubleClick(object p_sender, System.EventArgs e)
{
    this.EditSelectedTypeOverride();
}

private void cmdEditTypeOverride_Click(object p_sender, System.EventArgs e)
{
    this.EditSelectedTypeOverride();
}
private void lsvTypeOverrides_SelectedIndexChanged(object p_sender, System.EventArgs e)
{
    this.UpdateButtons();
}
private void cmdDeleteTypeOverride_Click(object p_sender, System.EventArgs e)
{
    if (lsvTypeOverrides.SelectedItems.Count == 1)
    {
        // Only the list view row is removed; the stored overrides change when OK rebuilds them.
        lsvTypeOverrides.SelectedItems[0].Remove();
        this.UpdateButtons();
    }
}
private void frmCPlusTargetOverrideTypeHandling_FormClosing(object p_sender, System.Windows.Forms.FormClosingEventArgs e)
{
    // Runs on every close, Cancel included, so the window position is saved even when edits are
    // discarded.
    FormPositions.Save(this);
}
private void frmCPlusTargetOverrideTypeHandling_Shown(object p_sender, System.EventArgs e)
{
    formShown = true;
}
private void frmCPlusTargetOverrideTypeHandling_Resize(object p_sender, System.EventArgs e)
{
    // The null check covers Resize events raised inside InitializeComponent, before columnSizer
    // has been assigned.
    if (formShown && (columnSizer != null))
    {
        columnSizer.ResizeColumns();
    }
}
#endregion



#region Enums

/// <summary>
/// Member order matches the list view's column indices 0 through 4.
/// </summary>
private enum TypeOverrideColumn
{
    FullyQualifiedType,
    AllocateOnStack,
    VariablesAreReferences,
    ParametersAreAlwaysReference,
    ByValParametersAreConst
}
#endregion
}
