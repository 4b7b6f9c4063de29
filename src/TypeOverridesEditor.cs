/*
 * Edits the list of per-type overrides used for C++ output, working on ListView rows so nothing in
 * ConfigSettings changes until OK. The constructor restores saved layout, then loads each
 * ConfigSettings.TypeOverrides entry as a row whose four flag columns hold "Yes" or "No". Add,
 * Edit and Delete change only rows; Add and Edit collect values from TypeOverridesEditorDialog
 * through ref parameters. OK rebuilds ConfigSettings.TypeOverrides from the rows, then rebuilds
 * TorbeLio.CPlusTargetTypeOverridesList as "@"-joined strings from that collection. Every close
 * saves the form layout.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

internal class TypeOverridesEditor : System.Windows.Forms.Form
	{

	/// <summary>
	/// Created in the constructor for the list view and this form. Its LoadPersistentLayout runs
	/// once at start and again on every resize.
	/// </summary>
	private PersistentControlLayout objPersistentLayout;
	private System.Windows.Forms.Button cmdCancel;
	private System.Windows.Forms.Button cmdOK;
	private System.Windows.Forms.LinkLabel linkOverrideTypeHandling;
	private System.Windows.Forms.Button cmdDeleteTypeOverride;
	private System.Windows.Forms.Button cmdAddTypeOverride;
	private System.Windows.Forms.ListView lsvTypeOverrides;
	private System.Windows.Forms.ColumnHeader columnHeader1;
	private System.Windows.Forms.ColumnHeader columnHeader2;
	private System.Windows.Forms.ColumnHeader columnHeader3;
	private System.Windows.Forms.ColumnHeader columnHeader4;
	private System.Windows.Forms.Button cmdEditTypeOverride;
	private System.Windows.Forms.ColumnHeader columnHeader5;
    /// <summary>
    /// InitializeComponents never assigns this, so it stays null and Dispose skips it.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
	public TypeOverridesEditor() : base()
	{

		//This call is required by the Windows Form Designer/Converter.
		InitializeComponents();

		//Add any initialization after the InitializeComponents() call
		objPersistentLayout = new PersistentControlLayout(lsvTypeOverrides, this);
		// Restores the layout that Form_Closing saves with SaveFormLayout; it runs after
		// InitializeComponents so the controls exist.
		MiscFunctions.RestoreFormLayout(this);
		AppUI.SetupHelpLink(linkOverrideTypeHandling, this);

		objPersistentLayout.LoadPersistentLayout();

		// The designer adds headers in the order 1, 2, 4, 5, 3, so index 4 is the "Parameters are
		// 'const'" column. Its designer text is replaced here by text from ConfigSettings.
		lsvTypeOverrides.Columns[4].Text = ConfigSettings.GetConstParametersColumnText(true);
        
        string strFullyQualifiedType;
        ListViewItem lviTypeOverride;

        // Subitems are added in ColumnIndex order 1 to 4, because the item text itself is subitem
        // 0; the reading code relies on this order. With Sorting set to Ascending, rows appear
        // ordered by type name, not in collection order.
        foreach (ConfigTypeOverride objTypeOverride in ConfigSettings.TypeOverrides)
		{
			strFullyQualifiedType = objTypeOverride.FullyQualifiedType;
			lviTypeOverride = new ListViewItem(strFullyQualifiedType);
			lviTypeOverride.SubItems.Add(objTypeOverride.AllocateOnStack ? "Yes": "No");
			lviTypeOverride.SubItems.Add(objTypeOverride.VariablesAreReferencesIfPossible ? "Yes": "No");
			lviTypeOverride.SubItems.Add(objTypeOverride.ParametersAreReferences ? "Yes": "No");
			lviTypeOverride.SubItems.Add(objTypeOverride.ParametersAreConst ? "Yes": "No");
			lsvTypeOverrides.Items.Add(lviTypeOverride);
		}

		// No row is selected yet, so this starts Edit and Delete disabled.
		UpdateIndividualControlStates();

	}

	//Form overrides dispose to clean up the component list.
	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (! (components == null))
			{
				components.Dispose();
			}
		}
		base.Dispose(disposing);
	}

	//NOTE: The following procedure is required by the Windows Form Designer
	//It can be modified using the Windows Form Designer.
	//Do not modify it using the code editor.
	private void InitializeComponents()
	{
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TypeOverridesEditor));
        this.cmdCancel = new System.Windows.Forms.Button();
        this.cmdOK = new System.Windows.Forms.Button();
        this.cmdDeleteTypeOverride = new System.Windows.Forms.Button();
        this.cmdAddTypeOverride = new System.Windows.Forms.Button();
        this.linkOverrideTypeHandling = new System.Windows.Forms.LinkLabel();
        this.lsvTypeOverrides = new System.Windows.Forms.ListView();
        this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
        this.columnHeader2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
        this.columnHeader4 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
        this.columnHeader5 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
        this.columnHeader3 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
        this.cmdEditTypeOverride = new System.Windows.Forms.Button();
        this.SuspendLayout();
        //
        //cmdCancel
        //
        this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
        this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.cmdCancel.Location = new System.Drawing.Point(722, 268);
        this.cmdCancel.Name = "cmdCancel";
        this.cmdCancel.Size = new System.Drawing.Size(75, 23);
        this.cmdCancel.TabIndex = 6;
        this.cmdCancel.Text = "Cancel";
        this.cmdCancel.UseVisualStyleBackColor = true;
        this.cmdCancel.Click += new System.EventHandler(this.CloseForm);
        //
        //cmdOK
        //
        this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
        this.cmdOK.Location = new System.Drawing.Point(642, 268);
        this.cmdOK.Name = "cmdOK";
        this.cmdOK.Size = new System.Drawing.Size(75, 23);
        this.cmdOK.TabIndex = 5;
        this.cmdOK.Text = "OK";
        this.cmdOK.UseVisualStyleBackColor = true;
        // OK has no DialogResult of its own; its handler sets OK after saving.
        this.cmdOK.Click += new System.EventHandler(this.UpdateTypeOverridesCollectionAndCloseForm);
        //
        //cmdDeleteTypeOverride
        //
        this.cmdDeleteTypeOverride.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
        this.cmdDeleteTypeOverride.Location = new System.Drawing.Point(175, 241);
        this.cmdDeleteTypeOverride.Name = "cmdDeleteTypeOverride";
        this.cmdDeleteTypeOverride.Size = new System.Drawing.Size(75, 23);
        this.cmdDeleteTypeOverride.TabIndex = 4;
        this.cmdDeleteTypeOverride.Tag = "";
        this.cmdDeleteTypeOverride.Text = "&Delete";
        this.cmdDeleteTypeOverride.UseVisualStyleBackColor = true;
        this.cmdDeleteTypeOverride.Click += new System.EventHandler(this.cmdDeleteTypeOverride_Click);
        //
        //cmdAddTypeOverride
        //
        this.cmdAddTypeOverride.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
        this.cmdAddTypeOverride.Location = new System.Drawing.Point(13, 241);
        this.cmdAddTypeOverride.Name = "cmdAddTypeOverride";
        this.cmdAddTypeOverride.Size = new System.Drawing.Size(75, 23);
        this.cmdAddTypeOverride.TabIndex = 2;
        this.cmdAddTypeOverride.Tag = "";
        this.cmdAddTypeOverride.Text = "&Add...";
        this.cmdAddTypeOverride.UseVisualStyleBackColor = true;
        this.cmdAddTypeOverride.Click += new System.EventHandler(this.cmdAddTypeOverride_Click);
        //
        //linkOverrideTypeHandling
        //
        this.linkOverrideTypeHandling.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
        this.linkOverrideTypeHandling.Image = (System.Drawing.Image)resources.GetObject("linkOverrideTypeHandling.Image");
        this.linkOverrideTypeHandling.Location = new System.Drawing.Point(781, 10);
        this.linkOverrideTypeHandling.Name = "linkOverrideTypeHandling";
        this.linkOverrideTypeHandling.Size = new System.Drawing.Size(16, 16);
        this.linkOverrideTypeHandling.TabIndex = 0;
        this.linkOverrideTypeHandling.Click += new System.EventHandler(this.linkOverrideTypeHandling_Click);
        //
        //lsvTypeOverrides
        //
        this.lsvTypeOverrides.Activation = System.Windows.Forms.ItemActivation.OneClick;
        this.lsvTypeOverrides.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
        this.lsvTypeOverrides.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {this.columnHeader1, this.columnHeader2, this.columnHeader4, this.columnHeader5, this.columnHeader3});
        this.lsvTypeOverrides.FullRowSelect = true;
        this.lsvTypeOverrides.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
        this.lsvTypeOverrides.HideSelection = false;
        this.lsvTypeOverrides.Location = new System.Drawing.Point(12, 32);
        this.lsvTypeOverrides.MultiSelect = false;
        this.lsvTypeOverrides.Name = "lsvTypeOverrides";
        this.lsvTypeOverrides.ShowItemToolTips = true;
        this.lsvTypeOverrides.Size = new System.Drawing.Size(785, 203);
        this.lsvTypeOverrides.Sorting = System.Windows.Forms.SortOrder.Ascending;
        this.lsvTypeOverrides.TabIndex = 1;
        this.lsvTypeOverrides.UseCompatibleStateImageBehavior = false;
        this.lsvTypeOverrides.View = System.Windows.Forms.View.Details;
        this.lsvTypeOverrides.SelectedIndexChanged += new System.EventHandler(this.lsvTypeOverrides_SelectedIndexChanged);
        this.lsvTypeOverrides.DoubleClick += new System.EventHandler(this.lsvTypeOverrides_DoubleClick);
        //
        //columnHeader1
        //
        this.columnHeader1.Text = "Fully Qualified Type";
        this.columnHeader1.Width = 120;
        //
        //columnHeader2
        //
        this.columnHeader2.Text = "Allocate on Stack";
        this.columnHeader2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        this.columnHeader2.Width = 100;
        //
        //columnHeader4
        //
        this.columnHeader4.Text = "Variables are References, if Possible";
        this.columnHeader4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        this.columnHeader4.Width = 200;
        //
        //columnHeader5
        //
        this.columnHeader5.Text = "Parameters are Reference Parameters";
        this.columnHeader5.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        this.columnHeader5.Width = 200;
        //
        //columnHeader3
        //
        this.columnHeader3.Text = "Parameters are \'const\'";
        this.columnHeader3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        this.columnHeader3.Width = 160;
        //
        //cmdEditTypeOverride
        //
        this.cmdEditTypeOverride.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
        this.cmdEditTypeOverride.Location = new System.Drawing.Point(94, 241);
        this.cmdEditTypeOverride.Name = "cmdEditTypeOverride";
        this.cmdEditTypeOverride.Size = new System.Drawing.Size(75, 23);
        this.cmdEditTypeOverride.TabIndex = 3;
        this.cmdEditTypeOverride.Tag = "";
        this.cmdEditTypeOverride.Text = "&Edit...";
        this.cmdEditTypeOverride.UseVisualStyleBackColor = true;
        this.cmdEditTypeOverride.Click += new System.EventHandler(this.cmdEditTypeOverride_Click);
        //
        //TypeOverridesEditor
        //
        this.AcceptButton = this.cmdOK;
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        this.BackColor = System.Drawing.SystemColors.Control;
        this.CancelButton = this.cmdCancel;
        this.ClientSize = new System.Drawing.Size(809, 301);
        this.Controls.Add(this.cmdEditTypeOverride);
        this.Controls.Add(this.lsvTypeOverrides);
        this.Controls.Add(this.cmdDeleteTypeOverride);
        this.Controls.Add(this.cmdAddTypeOverride);
        this.Controls.Add(this.linkOverrideTypeHandling);
        this.Controls.Add(this.cmdCancel);
        this.Controls.Add(this.cmdOK);
        this.MinimizeBox = false;
        this.MinimumSize = new System.Drawing.Size(460, 262);
        this.Name = "frmCPlusTargetOverrideTypeHandling";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "Override Type Handling";
        // FormClosing fires for OK, Cancel and the window's close box alike, so the layout is
        // saved on every path.
        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
        this.Resize += new System.EventHandler(this.TypeOverridesEditor_Resize);
        this.ResumeLayout(false);
	}
	/// <summary>
	/// Gives subitem positions within each row. TypeName is 0 because a ListViewItem's own text is
	/// its first subitem. The other values must stay in step with the header order and with the
	/// order in which subitems are added.
	/// </summary>
	private enum ColumnIndex:int
	{
		TypeName,
		AllocateOnStack,
		VariablesAreReferencesIfPossible,
		ParametersAreAlwaysReference,
		ByValParametersAreConst
	}
	/// <summary>
	/// The collection is cleared first and refilled from every row, so deleted rows vanish and
	/// edited rows replace their old entries. A flag is true only when its cell text is exactly
	/// "Yes". No duplicate check is made, so two rows with the same type both reach the collection.
	/// </summary>
	private void UpdateTypeOverridesCollectionAndCloseForm (object sender, System.EventArgs e)
	{
		ConfigSettings.TypeOverrides.Clear();
		//Create new collection from ListView items
		for (int itemIndex = 0; itemIndex <= (lsvTypeOverrides.Items.Count - 1); itemIndex++)
		{
			ListViewItem lviTypeOverride = lsvTypeOverrides.Items[itemIndex];
			string strFullyQualifiedType = lviTypeOverride.Text;
			bool blnAllocateOnStack = lviTypeOverride.SubItems[Convert.ToInt32(ColumnIndex.AllocateOnStack)].Text == "Yes";
			bool blnVariablesAreReferencesIfPossible = lviTypeOverride.SubItems[Convert.ToInt32(ColumnIndex.VariablesAreReferencesIfPossible)].Text == "Yes";
			bool blnParametersDefaultToReferences = lviTypeOverride.SubItems[Convert.ToInt32(ColumnIndex.ParametersAreAlwaysReference)].Text == "Yes";
			bool blnParametersAreConst = lviTypeOverride.SubItems[Convert.ToInt32(ColumnIndex.ByValParametersAreConst)].Text == "Yes";
			// Arguments go in the order type, stack, const, reference parameters, variable
			// references, which differs from the column order; keep this pairing when changing
			// either side.
			ConfigSettings.TypeOverrides.Add(new ConfigTypeOverride(strFullyQualifiedType, blnAllocateOnStack, blnParametersAreConst, blnParametersDefaultToReferences, blnVariablesAreReferencesIfPossible));
		}

        //update TypeOverridesList strings that the converter will read
        TorbeLio.CPlusTargetTypeOverridesList.Clear();
        // Each entry becomes type@stack@const@refParams@refVars with lower-case booleans, since
        // Convert.ToString(bool) yields "True" or "False". Example: type A.B with only
        // AllocateOnStack set gives "A.B@true@false@false@false". The list is cleared just before,
        // so it mirrors the collection exactly.
        for (int i = 0; i < ConfigSettings.TypeOverrides.Count; i++)
        {
            string configTypeOverrideString = ConfigSettings.TypeOverrides[i].FullyQualifiedType + "@" + Convert.ToString(ConfigSettings.TypeOverrides[i].AllocateOnStack).ToLower() + "@" + Convert.ToString(ConfigSettings.TypeOverrides[i].ParametersAreConst).ToLower() + "@" + Convert.ToString(ConfigSettings.TypeOverrides[i].ParametersAreReferences).ToLower() + "@" + Convert.ToString(ConfigSettings.TypeOverrides[i].VariablesAreReferencesIfPossible).ToLower();
            TorbeLio.CPlusTargetTypeOverridesList.Add(configTypeOverrideString);
        }

        // Set before Close so the caller sees OK; Cancel keeps DialogResult.Cancel from its
        // button.
        this.DialogResult = DialogResult.OK;
		this.Close();
	}
	private void CloseForm (object sender, System.EventArgs e)
	{
		this.Close();
	}
	/// <summary>
	/// Edit and Delete need exactly one selected row; with MultiSelect off, the count is only ever
	/// 0 or 1.
	/// </summary>
	private void UpdateIndividualControlStates ()
	{
		cmdEditTypeOverride.Enabled = lsvTypeOverrides.SelectedItems.Count == 1;
		cmdDeleteTypeOverride.Enabled = lsvTypeOverrides.SelectedItems.Count == 1;
	}

	private void linkOverrideTypeHandling_Click (object sender, System.EventArgs e)
	{
		// Opens this dialog's help topic by a path relative to the application's help files.
		AppUI.OpenHelpTopic("html\\hs90.htm");
	}

	/// <summary>
	/// The locals start as an empty name and false flags, the values for a new entry. The dialog
	/// returns edited values through the ref parameters, and a row is added only if its
	/// DialogResult is OK right after construction. The new row uses the same Yes/No order as the
	/// constructor.
	/// </summary>
	private void cmdAddTypeOverride_Click (object sender, System.EventArgs e)
	{
		string strFullyQualifiedTypeName = "";
		bool blnAllocateOnStack = false;
		bool blnVariablesAreReferencesIfPossible = false;
		bool blnParametersAreReferenceParameters = false;
		bool blnParametersAreConst = false;
		TypeOverridesEditorDialog frmTypeOverrideEditor = new TypeOverridesEditorDialog(this, ref strFullyQualifiedTypeName, ref blnAllocateOnStack, ref blnVariablesAreReferencesIfPossible, ref blnParametersAreReferenceParameters, ref blnParametersAreConst);
		if (frmTypeOverrideEditor.DialogResult == DialogResult.OK)
		{
			ListViewItem lviTypeOverride = new ListViewItem(strFullyQualifiedTypeName);
			lviTypeOverride.SubItems.Add(blnAllocateOnStack ? "Yes": "No");
			lviTypeOverride.SubItems.Add(blnVariablesAreReferencesIfPossible ? "Yes": "No");
			lviTypeOverride.SubItems.Add(blnParametersAreReferenceParameters ? "Yes": "No");
			lviTypeOverride.SubItems.Add(blnParametersAreConst ? "Yes": "No");
			lsvTypeOverrides.Items.Add(lviTypeOverride);
			UpdateIndividualControlStates();
		}
	}

	/// <summary>
	/// Does nothing unless exactly one row is selected. The row's current text and flags seed the
	/// dialog, and the row is updated in place only on OK, so cancelling leaves it as it was.
	/// </summary>
	private void EditTypeOverride ()
	{
		if (lsvTypeOverrides.SelectedItems.Count == 1)
		{
			ListViewItem lviTypeOverride = lsvTypeOverrides.SelectedItems[0];
			string strFullyQualifiedTypeName = lviTypeOverride.Text;
			bool blnAllocateOnStack = lviTypeOverride.SubItems[Convert.ToInt32(ColumnIndex.AllocateOnStack)].Text == "Yes";
			bool blnVariablesAreReferencesIfPossible = lviTypeOverride.SubItems[Convert.ToInt32(ColumnIndex.VariablesAreReferencesIfPossible)].Text == "Yes";
			bool blnParametersAreReferenceParameters = lviTypeOverride.SubItems[Convert.ToInt32(ColumnIndex.ParametersAreAlwaysReference)].Text == "Yes";
			bool blnParametersAreConst = lviTypeOverride.SubItems[Convert.ToInt32(ColumnIndex.ByValParametersAreConst)].Text == "Yes";
			TypeOverridesEditorDialog frmTypeOverrideEditor = new TypeOverridesEditorDialog(this, ref strFullyQualifiedTypeName, ref blnAllocateOnStack, ref blnVariablesAreReferencesIfPossible, ref blnParametersAreReferenceParameters, ref blnParametersAreConst);
			if (frmTypeOverrideEditor.DialogResult == DialogResult.OK)
			{
				lviTypeOverride.Text = strFullyQualifiedTypeName;
				lviTypeOverride.SubItems[Convert.ToInt32(ColumnIndex.AllocateOnStack)].Text = blnAllocateOnStack ? "Yes": "No";
				lviTypeOverride.SubItems[Convert.ToInt32(ColumnIndex.VariablesAreReferencesIfPossible)].Text = blnVariablesAreReferencesIfPossible ? "Yes": "No";
				lviTypeOverride.SubItems[Convert.ToInt32(ColumnIndex.ParametersAreAlwaysReference)].Text = blnParametersAreReferenceParameters ? "Yes": "No";
				lviTypeOverride.SubItems[Convert.ToInt32(ColumnIndex.ByValParametersAreConst)].Text = blnParametersAreConst ? "Yes": "No";
			}
		}
	}

	/// <summary>
	/// Double-click and the Edit button share EditTypeOverride, so both obey its single-selection
	/// guard.
	/// </summary>
	private void lsvTypeOverrides_DoubleClick (object sender, System.EventArgs e)
	{
		EditTypeOverride();
	}



	private void cmdEditTypeOverride_Click (object sender, System.EventArgs e)
	{
		EditTypeOverride();
	}

	private void lsvTypeOverrides_SelectedIndexChanged (object sender, System.EventArgs e)
	{
		UpdateIndividualControlStates();
	}
	/// <summary>
	/// Removes only the list row; ConfigSettings changes only when OK rebuilds the collection. The
	/// state update then disables Edit and Delete, since no row remains selected.
	/// </summary>
	private void cmdDeleteTypeOverride_Click (object sender, System.EventArgs e)
	{
		if (lsvTypeOverrides.SelectedItems.Count == 1)
		{
			lsvTypeOverrides.SelectedItems[0].Remove();
			UpdateIndividualControlStates();
		}
	}

	/// <summary>
	/// Runs on every close, including Cancel, so the layout is saved even when the overrides are
	/// not.
	/// </summary>
	private void Form_Closing (object sender, System.Windows.Forms.FormClosingEventArgs e)
	{
		MiscFunctions.SaveFormLayout(this);
	}

	/// <summary>
	/// Calls LoadPersistentLayout again after each size change, the same call the constructor makes
	/// once at start.
	/// </summary>
	private void TypeOverridesEditor_Resize (object sender, System.EventArgs e)
	{
		objPersistentLayout.LoadPersistentLayout();
	}
}
