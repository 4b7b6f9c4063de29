/*
 * Lets the user edit two working collections: type replacements (original name to replacement
 * name) and, for each entry, a list of member replacements. Each button or list event hands both
 * collections and the list views to a TypeReplacementsHelper method that changes them and the
 * display. When an edit or delete returns true, the member list is emptied and refilled for the
 * selected class. Only cmdOK_Click writes the collections back; Cancel closes without saving. Form
 * size is restored on open and saved on every close.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LorriVik;

partial class frmTypeAndMemberReplacements : Form
{	
	/// <summary>
	/// Member replacement lists passed to every helper call; the constructor replaces this initial
	/// empty dictionary.
	/// </summary>
	private Dictionary<string, List<MemberReplacement>> memberReplacements = new Dictionary<string, List<MemberReplacement>>();
	private Dictionary<string, string> typeReplacements = new Dictionary<string, string>();
	
	public frmTypeAndMemberReplacements()
	{
		InitializeComponent();
		FormFormatting.RestoreFormSize(this);
		// Both properties hand out copies, so edits made here change no stored replacement until
		// cmdOK_Click calls the save methods.
		typeReplacements = TypeReplacementDictionary.dictionary;
		memberReplacements = MemberReplacements.Replacements;
		TypeReplacementsHelper.FillClassList(lsvClasses);
		// Nothing is selected when the form opens, so every button that acts on a selected class
		// or member starts disabled.
		cmdEditClassName.Enabled = false;
		cmdDeleteClassName.Enabled = false;
		cmdAddMember.Enabled = false;
		cmdEditMember.Enabled = false;
		cmdDeleteMember.Enabled = false;
	}
	
	private void frmTypeAndMemberReplacements_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
	{
		AppUI.ShowHelp(@"html\hs30.htm");
		// Cancelling stops the form from entering its built-in help mode after the help page has
		// been shown.
		e.Cancel = true;
	}
	
	private void cmdOK_Click(object sender, EventArgs e)
	{
		TypeReplacementDictionary.SetDictionary(typeReplacements);
		MemberReplacements.SaveToSettings(memberReplacements);
		// Setting OK before Close lets the caller's ShowDialog report that changes were saved.
		this.DialogResult = System.Windows.Forms.DialogResult.OK;
		Close();
	}
	
	private void cmdCancel_Click(object sender, EventArgs e)
	{
		Close();
	}
	
	/// <summary>
	/// Edit and Delete are disabled because no member row stays selected, while Add stays enabled
	/// because a class is still selected.
	/// </summary>
	private void ClearMembers()
	{
		lsvMembers.Items.Clear();
		cmdEditMember.Enabled = false;
		cmdDeleteMember.Enabled = false;
	}
		
	private void cmdAddClassName_Click(object sender, EventArgs e)
	{
		TypeReplacementsHelper.AddClass(this, lsvClasses, memberReplacements, typeReplacements);
	}
	
	private void cmdEditClassName_Click(object sender, EventArgs e)
	{
		if (TypeReplacementsHelper.EditClass(this, lsvClasses, memberReplacements, typeReplacements))
		{
			ClearMembers();
			TypeReplacementsHelper.ShowReplacements(lsvClasses, lsvMembers, memberReplacements);
		}
	}
	
	private void cmdDeleteClassName_Click(object sender, EventArgs e)
	{
		// The class is gone, so the member list is only emptied, not refilled.
		if (TypeReplacementsHelper.DeleteClass(this, lsvClasses, memberReplacements, typeReplacements))
			ClearMembers();
	}
	
	private void lsvClasses_DoubleClick(object sender, EventArgs e)
	{
		if (TypeReplacementsHelper.EditClass(this, lsvClasses, memberReplacements, typeReplacements))
		{
			ClearMembers();
			TypeReplacementsHelper.ShowReplacements(lsvClasses, lsvMembers, memberReplacements);
		}
	}
	
	/// <summary>
	/// Any selection change enables the class buttons and Add, then reloads the member list for the
	/// newly selected class.
	/// </summary>
	private void lsvClasses_SelectedIndexChanged(object sender, EventArgs e)
	{
		cmdAddMember.Enabled = true;
		cmdEditClassName.Enabled = true;
		cmdDeleteClassName.Enabled = true;
		ClearMembers();
		TypeReplacementsHelper.ShowReplacements(lsvClasses, lsvMembers, memberReplacements);
	}
		
	private void cmdAddMember_Click(object sender, EventArgs e)
	{
		TypeReplacementsHelper.AddReplacement(this, lsvClasses, lsvMembers, memberReplacements);
	}
	
	private void cmdEditMember_Click(object sender, EventArgs e)
	{
		if (TypeReplacementsHelper.EditReplacement(this, lsvClasses, lsvMembers, memberReplacements))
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
	
	private void lsvMembers_DoubleClick(object sender, EventArgs e)
	{
		if (TypeReplacementsHelper.EditReplacement(this, lsvClasses, lsvMembers, memberReplacements))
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

	/// <summary>
	/// Runs on every close, whether through OK, Cancel or the window frame.
	/// </summary>
	private void frmTypeAndMemberReplacements_FormClosing(object sender, FormClosingEventArgs e)
	{
		FormFormatting.SaveFormSize(this);
	}
}
