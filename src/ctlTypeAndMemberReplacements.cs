/*
 * Edits replacement rules for types, and for the members of each type, in two list views. SetGrid
 * takes the stored dictionaries into the two fields and lists the types. Each handler passes those
 * fields and the list views to TypeReplacementsHelper, and OptimizeGrid writes both fields back to
 * storage. SetGrid must run before any add or edit, since it supplies the owner of their dialogs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LorriVik;

/// <summary>
/// Options page for type and member replacements, the same lists as frmTypeAndMemberReplacements
/// shows. SetGrid loads copies of the stored replacements; nothing is stored until OptimizeGrid.
/// </summary>
internal class ctlTypeAndMemberReplacements : UserControl
{
	/// <summary>
	/// SetGrid replaces these empty dictionaries; until it runs, the helpers and OptimizeGrid work
	/// on these.
	/// </summary>
	private Dictionary<string, List<MemberReplacement>> memberReplacements = new Dictionary<string, List<MemberReplacement>>();
	private Dictionary<string, string> typeReplacements = new Dictionary<string, string>();
	/// <summary>
	/// The form that owns the add and edit dialogs.
	/// </summary>
	private Form owner;

	private Label lblClasses;
	private ListView lsvClasses;
	private ColumnHeader colOriginalType;
	private ColumnHeader colReplacementType;
	private Button cmdAddClassName;
	private Button cmdEditClassName;
	private Button cmdDeleteClassName;
	private Label lblMembers;
	private ListView lsvMembers;
	private ColumnHeader colMemberName;
	private ColumnHeader colMemberType;
	private ColumnHeader colArguments;
	private Button cmdAddMember;
	private Button cmdEditMember;
	private Button cmdDeleteMember;
	private System.ComponentModel.IContainer components = null;

	public ctlTypeAndMemberReplacements()
	{
		InitializeComponent();
		// Nothing is selected at first, so only Add type is offered;
		// lsvClasses_SelectedIndexChanged turns the other type commands and Add member on.
		cmdEditClassName.Enabled = false;
		cmdDeleteClassName.Enabled = false;
		cmdAddMember.Enabled = false;
		cmdEditMember.Enabled = false;
		cmdDeleteMember.Enabled = false;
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
		this.lblClasses = new System.Windows.Forms.Label();
		this.lsvClasses = new System.Windows.Forms.ListView();
		this.colOriginalType = new System.Windows.Forms.ColumnHeader();
		this.colReplacementType = new System.Windows.Forms.ColumnHeader();
		this.cmdAddClassName = new System.Windows.Forms.Button();
		this.cmdEditClassName = new System.Windows.Forms.Button();
		this.cmdDeleteClassName = new System.Windows.Forms.Button();
		this.lblMembers = new System.Windows.Forms.Label();
		this.lsvMembers = new System.Windows.Forms.ListView();
		this.colMemberName = new System.Windows.Forms.ColumnHeader();
		this.colMemberType = new System.Windows.Forms.ColumnHeader();
		this.colArguments = new System.Windows.Forms.ColumnHeader();
		this.cmdAddMember = new System.Windows.Forms.Button();
		this.cmdEditMember = new System.Windows.Forms.Button();
		this.cmdDeleteMember = new System.Windows.Forms.Button();
		this.SuspendLayout();
		// 
		// lblClasses
		// 
		this.lblClasses.Location = new System.Drawing.Point(8, 8);
		this.lblClasses.Name = "lblClasses";
		this.lblClasses.Size = new System.Drawing.Size(370, 17);
		this.lblClasses.TabIndex = 0;
		this.lblClasses.Text = "Full name of type to be replaced:";
		// 
		// lsvClasses
		// 
		this.lsvClasses.Activation = System.Windows.Forms.ItemActivation.OneClick;
		this.lsvClasses.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		this.lsvClasses.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.colOriginalType, this.colReplacementType });
		this.lsvClasses.FullRowSelect = true;
		this.lsvClasses.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
		this.lsvClasses.HideSelection = false;
		this.lsvClasses.Location = new System.Drawing.Point(8, 27);
		this.lsvClasses.MultiSelect = false;
		this.lsvClasses.Name = "lsvClasses";
		this.lsvClasses.ShowItemToolTips = true;
		this.lsvClasses.Size = new System.Drawing.Size(370, 330);
		this.lsvClasses.Sorting = System.Windows.Forms.SortOrder.Ascending;
		this.lsvClasses.TabIndex = 1;
		this.lsvClasses.UseCompatibleStateImageBehavior = false;
		this.lsvClasses.View = System.Windows.Forms.View.Details;
		this.lsvClasses.SelectedIndexChanged += new System.EventHandler(this.lsvClasses_SelectedIndexChanged);
		this.lsvClasses.DoubleClick += new System.EventHandler(this.cmdEditClassName_Click);
		// 
		// colOriginalType
		// 
		this.colOriginalType.Text = "Original External Type";
		this.colOriginalType.Width = 190;
		// 
		// colReplacementType
		// 
		this.colReplacementType.Text = "Replacement Type";
		this.colReplacementType.Width = 170;
		// 
		// cmdAddClassName
		// 
		this.cmdAddClassName.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		this.cmdAddClassName.Location = new System.Drawing.Point(8, 364);
		this.cmdAddClassName.Name = "cmdAddClassName";
		this.cmdAddClassName.Size = new System.Drawing.Size(75, 23);
		this.cmdAddClassName.TabIndex = 2;
		this.cmdAddClassName.Text = "Add...";
		this.cmdAddClassName.UseVisualStyleBackColor = true;
		this.cmdAddClassName.Click += new System.EventHandler(this.cmdAddClassName_Click);
		// 
		// cmdEditClassName
		// 
		this.cmdEditClassName.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		this.cmdEditClassName.Location = new System.Drawing.Point(84, 364);
		this.cmdEditClassName.Name = "cmdEditClassName";
		this.cmdEditClassName.Size = new System.Drawing.Size(75, 23);
		this.cmdEditClassName.TabIndex = 3;
		this.cmdEditClassName.Text = "Edit...";
		this.cmdEditClassName.UseVisualStyleBackColor = true;
		this.cmdEditClassName.Click += new System.EventHandler(this.cmdEditClassName_Click);
		// 
		// cmdDeleteClassName
		// 
		this.cmdDeleteClassName.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		this.cmdDeleteClassName.Location = new System.Drawing.Point(160, 364);
		this.cmdDeleteClassName.Name = "cmdDeleteClassName";
		this.cmdDeleteClassName.Size = new System.Drawing.Size(75, 23);
		this.cmdDeleteClassName.TabIndex = 4;
		this.cmdDeleteClassName.Text = "Delete";
		this.cmdDeleteClassName.UseVisualStyleBackColor = true;
		this.cmdDeleteClassName.Click += new System.EventHandler(this.cmdDeleteClassName_Click);
		// 
		// lblMembers
		// 
		this.lblMembers.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.lblMembers.Location = new System.Drawing.Point(388, 8);
		this.lblMembers.Name = "lblMembers";
		this.lblMembers.Size = new System.Drawing.Size(366, 17);
		this.lblMembers.TabIndex = 5;
		this.lblMembers.Text = "Type member references to replace:";
		// 
		// lsvMembers
		// 
		this.lsvMembers.Activation = System.Windows.Forms.ItemActivation.OneClick;
		this.lsvMembers.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.lsvMembers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.colMemberName, this.colMemberType, this.colArguments });
		this.lsvMembers.FullRowSelect = true;
		this.lsvMembers.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
		this.lsvMembers.HideSelection = false;
		this.lsvMembers.Location = new System.Drawing.Point(388, 27);
		this.lsvMembers.MultiSelect = false;
		this.lsvMembers.Name = "lsvMembers";
		this.lsvMembers.ShowItemToolTips = true;
		this.lsvMembers.Size = new System.Drawing.Size(366, 330);
		this.lsvMembers.Sorting = System.Windows.Forms.SortOrder.Ascending;
		this.lsvMembers.TabIndex = 6;
		this.lsvMembers.UseCompatibleStateImageBehavior = false;
		this.lsvMembers.View = System.Windows.Forms.View.Details;
		this.lsvMembers.SelectedIndexChanged += new System.EventHandler(this.lsvMembers_SelectedIndexChanged);
		this.lsvMembers.DoubleClick += new System.EventHandler(this.cmdEditMember_Click);
		// 
		// colMemberName
		// 
		this.colMemberName.Text = "Member Name";
		this.colMemberName.Width = 140;
		// 
		// colMemberType
		// 
		this.colMemberType.Text = "Member Type";
		this.colMemberType.Width = 120;
		// 
		// colArguments
		// 
		this.colArguments.Text = "Arguments";
		this.colArguments.Width = 90;
		// 
		// cmdAddMember
		// 
		this.cmdAddMember.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		this.cmdAddMember.Location = new System.Drawing.Point(388, 364);
		this.cmdAddMember.Name = "cmdAddMember";
		this.cmdAddMember.Size = new System.Drawing.Size(75, 23);
		this.cmdAddMember.TabIndex = 7;
		this.cmdAddMember.Text = "Add...";
		this.cmdAddMember.UseVisualStyleBackColor = true;
		this.cmdAddMember.Click += new System.EventHandler(this.cmdAddMember_Click);
		// 
		// cmdEditMember
		// 
		this.cmdEditMember.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		this.cmdEditMember.Location = new System.Drawing.Point(464, 364);
		this.cmdEditMember.Name = "cmdEditMember";
		this.cmdEditMember.Size = new System.Drawing.Size(75, 23);
		this.cmdEditMember.TabIndex = 8;
		this.cmdEditMember.Text = "Edit...";
		this.cmdEditMember.UseVisualStyleBackColor = true;
		this.cmdEditMember.Click += new System.EventHandler(this.cmdEditMember_Click);
		// 
		// cmdDeleteMember
		// 
		this.cmdDeleteMember.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		this.cmdDeleteMember.Location = new System.Drawing.Point(540, 364);
		this.cmdDeleteMember.Name = "cmdDeleteMember";
		this.cmdDeleteMember.Size = new System.Drawing.Size(75, 23);
		this.cmdDeleteMember.TabIndex = 9;
		this.cmdDeleteMember.Text = "Delete";
		this.cmdDeleteMember.UseVisualStyleBackColor = true;
		this.cmdDeleteMember.Click += new System.EventHandler(this.cmdDeleteMember_Click);
		// 
		// ctlTypeAndMemberReplacements
		// 
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
		this.Controls.Add(this.lblClasses);
		this.Controls.Add(this.lsvClasses);
		this.Controls.Add(this.cmdAddClassName);
		this.Controls.Add(this.cmdEditClassName);
		this.Controls.Add(this.cmdDeleteClassName);
		this.Controls.Add(this.lblMembers);
		this.Controls.Add(this.lsvMembers);
		this.Controls.Add(this.cmdAddMember);
		this.Controls.Add(this.cmdEditMember);
		this.Controls.Add(this.cmdDeleteMember);
		this.Name = "ctlTypeAndMemberReplacements";
		this.Size = new System.Drawing.Size(760, 394);
		this.ResumeLayout(false);
	}

	/// <summary>
	/// Loads copies of the stored type and member replacements and lists the types; owner becomes
	/// the owner of the add and edit dialogs.
	/// </summary>
	public void SetGrid(Form owner)
	{
		this.owner = owner;
		typeReplacements = TypeReplacementDictionary.dictionary;
		memberReplacements = MemberReplacements.Replacements;
		TypeReplacementsHelper.FillClassList(lsvClasses);
	}

	/// <summary>
	/// Stores both lists, replacing the stored replacements.
	/// </summary>
	public void OptimizeGrid()
	{
		TypeReplacementDictionary.SetDictionary(typeReplacements);
		MemberReplacements.SaveToSettings(memberReplacements);
	}

	/// <summary>
	/// Edit and Delete member go off here because no member is selected once the list is emptied;
	/// lsvMembers_SelectedIndexChanged turns them on again.
	/// </summary>
	private void ClearMembers()
	{
		lsvMembers.Items.Clear();
		cmdEditMember.Enabled = false;
		cmdDeleteMember.Enabled = false;
	}

	private void cmdAddClassName_Click(object sender, EventArgs e)
	{
		TypeReplacementsHelper.AddClass(owner, lsvClasses, memberReplacements, typeReplacements);
	}

	private void cmdEditClassName_Click(object sender, EventArgs e)
	{
		// Only a change reported by the helper reloads the members of the selected type; the list
		// is emptied first so no stale rows remain.
		if (TypeReplacementsHelper.EditClass(owner, lsvClasses, memberReplacements, typeReplacements))
		{
			ClearMembers();
			TypeReplacementsHelper.ShowReplacements(lsvClasses, lsvMembers, memberReplacements);
		}
	}

	private void cmdDeleteClassName_Click(object sender, EventArgs e)
	{
		// The type's members leave the view with it; ShowReplacements is not called because the
		// helper reported the type gone.
		if (TypeReplacementsHelper.DeleteClass(owner, lsvClasses, memberReplacements, typeReplacements))
			ClearMembers();
	}

	private void lsvClasses_SelectedIndexChanged(object sender, EventArgs e)
	{
		cmdAddMember.Enabled = true;
		cmdEditClassName.Enabled = true;
		cmdDeleteClassName.Enabled = true;
		ClearMembers();
		// Lists the members stored for the selected type from memberReplacements.
		TypeReplacementsHelper.ShowReplacements(lsvClasses, lsvMembers, memberReplacements);
	}

	private void cmdAddMember_Click(object sender, EventArgs e)
	{
		TypeReplacementsHelper.AddReplacement(owner, lsvClasses, lsvMembers, memberReplacements);
	}

	private void cmdEditMember_Click(object sender, EventArgs e)
	{
		// Double-clicking the list also lands here, so the selection is checked before the helper
		// opens its dialog.
		if (lsvMembers.SelectedItems.Count > 0 && TypeReplacementsHelper.EditReplacement(owner, lsvClasses, lsvMembers, memberReplacements))
		{
			ClearMembers();
			TypeReplacementsHelper.ShowReplacements(lsvClasses, lsvMembers, memberReplacements);
		}
	}

	private void cmdDeleteMember_Click(object sender, EventArgs e)
	{
		if (TypeReplacementsHelper.DeleteReplacement(lsvClasses, lsvMembers, memberReplacements))
		{
			ClearMembers();
			TypeReplacementsHelper.ShowReplacements(lsvClasses, lsvMembers, memberReplacements);
		}
	}

	private void lsvMembers_SelectedIndexChanged(object sender, EventArgs e)
	{
		cmdEditMember.Enabled = true;
		cmdDeleteMember.Enabled = true;
	}
}
