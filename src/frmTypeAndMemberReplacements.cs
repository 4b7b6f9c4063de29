using System;
using System.Collections.Generic;
using System.Windows.Forms;

partial class frmTypeAndMemberReplacements : Form
{	
	/// <summary>
	/// Keyed by the original type name as shown in lsvClasses; each entry lists that type's member
	/// replacements.
	/// </summary>
	private Dictionary<string, List<MemberReplacement>> memberReplacements = new Dictionary<string, List<MemberReplacement>>();
	private Dictionary<string, string> typeReplacements = new Dictionary<string, string>();
	
	public frmTypeAndMemberReplacements()
	{
		InitializeComponent();
		FormPositions.SetWindowProperties(this);
		// The settings dictionaries are assigned directly, so edits made here act on those same
		// instances even before OK; only cmdOK_Click calls the save methods.
		typeReplacements = TypeReplacementSettings.TypeReplacements;
		memberReplacements = MemberReplacementSettings.MemberReplacements;
		ReplacementsUI.SetColumnSorter(lsvClasses);
		cmdEditClassName.Enabled = false;
		cmdDeleteClassName.Enabled = false;
		cmdAddMember.Enabled = false;
		cmdEditMember.Enabled = false;
		cmdDeleteMember.Enabled = false;
	}
	
	private void frmTypeAndMemberReplacements_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
	{
		// Setting Cancel stops the default help cursor mode after the page opens.
		HelpPages.DisplayHelpPage(HelpPages.HelpUrl + "#type-and-member-replacements");
		e.Cancel = true;
	}
	
	private void cmdOK_Click(object sender, EventArgs e)
	{
		TypeReplacementSettings.SaveTypeReplacements(typeReplacements);
		MemberReplacementSettings.SaveMemberReplacements(memberReplacements);
		// Set explicitly because cmdOK, unlike cmdCancel, has no DialogResult in the designer.
		this.DialogResult = System.Windows.Forms.DialogResult.OK;
		Close();
	}
	
	private void cmdCancel_Click(object sender, EventArgs e)
	{
		Close();
	}
	
	/// <summary>
	/// Member edit and delete stay disabled until a member row is selected again.
	/// </summary>
	private void ClearMembers()
	{
		lsvMembers.Items.Clear();
		cmdEditMember.Enabled = false;
		cmdDeleteMember.Enabled = false;
	}
		
	private void cmdAddClassName_Click(object sender, EventArgs e)
	{
		ReplacementsUI.AddTypeReplacement(this, lsvClasses, memberReplacements, typeReplacements);
	}
	
	private void cmdEditClassName_Click(object sender, EventArgs e)
	{
		// A true result means the type entry changed, so the member list is rebuilt for the
		// current selection.
		if (ReplacementsUI.DisplayEditTypeForm(this, lsvClasses, memberReplacements, typeReplacements))
		{
			ClearMembers();
			ReplacementsUI.DisplayMemberReplacements(lsvClasses, lsvMembers, memberReplacements);
		}
	}
	
	private void cmdDeleteClassName_Click(object sender, EventArgs e)
	{
		if (ReplacementsUI.DeleteType(this, lsvClasses, memberReplacements, typeReplacements))
			ClearMembers();
	}
	
	private void lsvClasses_DoubleClick(object sender, EventArgs e)
	{
		if (ReplacementsUI.DisplayEditTypeForm(this, lsvClasses, memberReplacements, typeReplacements))
		{
			ClearMembers();
			ReplacementsUI.DisplayMemberReplacements(lsvClasses, lsvMembers, memberReplacements);
		}
	}
	
	/// <summary>
	/// Any change of the selected type empties and refills the member list, so member buttons never
	/// act on rows from another type.
	/// </summary>
	private void lsvClasses_SelectedIndexChanged(object sender, EventArgs e)
	{
		cmdAddMember.Enabled = true;
		cmdEditClassName.Enabled = true;
		cmdDeleteClassName.Enabled = true;
		ClearMembers();
		ReplacementsUI.DisplayMemberReplacements(lsvClasses, lsvMembers, memberReplacements);
	}
		
	private void cmdAddMember_Click(object sender, EventArgs e)
	{
		ReplacementsUI.AddMemberReplacement(this, lsvClasses, lsvMembers, memberReplacements);
	}
	
	private void cmdEditMember_Click(object sender, EventArgs e)
	{
		if (ReplacementsUI.DisplayEditMemberForm(this, lsvClasses, lsvMembers, memberReplacements))
		{
			ClearMembers();
			ReplacementsUI.DisplayMemberReplacements(lsvClasses, lsvMembers, memberReplacements);
		}
	}
	
	private void cmdDeleteMember_Click(object sender, EventArgs e)
	{
		if (ReplacementsUI.DeleteMemberReplacement(lsvClasses, lsvMembers, memberReplacements))
		{
			ClearMembers();
			ReplacementsUI.DisplayMemberReplacements(lsvClasses, lsvMembers, memberReplacements);
		}
	}
	
	private void lsvMembers_DoubleClick(object sender, EventArgs e)
	{
		if (ReplacementsUI.DisplayEditMemberForm(this, lsvClasses, lsvMembers, memberReplacements))
		{
			ClearMembers();
			ReplacementsUI.DisplayMemberReplacements(lsvClasses, lsvMembers, memberReplacements);
		}
	}
	
	private void lsvMembers_SelectedIndexChanged(object sender, EventArgs e)
	{
		cmdEditMember.Enabled = true;
		cmdDeleteMember.Enabled = true;
	}

	private void frmTypeAndMemberReplacements_FormClosing(object sender, FormClosingEventArgs e)
	{
		FormPositions.SaveWindowProperties(this);
	}
}
