/*
 * Loads the brace-placement settings from Formatting into the radio buttons and checkboxes, and
 * keeps a read-only sample box up to date as the user changes them. Nothing is written back until
 * the host calls SetValues, which copies every control's state into Formatting. The preview
 * depends on the same-line choice, indenting, else/catch placement and single-statement braces.
 * The 'while' checkbox is loaded and saved but never affects the sample.
 */
using System;
using System.Windows.Forms;

internal partial class ctlBraces : UserControl
{
	/// <summary>
	/// Stays true while the constructor seeds the controls, because each seeded checkbox raises
	/// CheckedChanged. Without it, previews would be built from a half-loaded state. It is cleared
	/// once, after seeding.
	/// </summary>
	bool disableShowBracesPreview = true;
	public ctlBraces()
	{
		InitializeComponent();
		this.optOpeningBracesOnSameLine.Checked = Formatting.OpeningBraceOnStatementLine;
		this.optOpeningBracesOnSeparateLine.Checked = !Formatting.OpeningBraceOnStatementLine;
		this.chkIndentBraces.Checked = Formatting.IndentBraces;
		this.chkPlaceElseAndCatchOnSameLineAsClosingBrace.Checked = Formatting.ElseCatchOnClosingBraceLine;
		this.chkPlaceWhileOnSameLineAsClosingBrace.Checked = Formatting.WhileOnClosingBraceLine;
		this.chkIncludeBracesForSingleStatementBlocks.Checked = Formatting.IncludeBracesOnSingleStatementBlocks;
		this.disableShowBracesPreview = false;
		this.ShowBracesPreview();
	}

	public void FrameText(string text)
	{
		this.grpTitle.Text = text;
	}

	public void SetValues()
	{
		// Only the same-line radio button is read, since the two radio buttons in the group box
		// are mutually exclusive.
		Formatting.OpeningBraceOnStatementLine = this.optOpeningBracesOnSameLine.Checked;
		Formatting.IndentBraces = this.chkIndentBraces.Checked;
		Formatting.ElseCatchOnClosingBraceLine = this.chkPlaceElseAndCatchOnSameLineAsClosingBrace.Checked;
		Formatting.WhileOnClosingBraceLine = this.chkPlaceWhileOnSameLineAsClosingBrace.Checked;
		Formatting.IncludeBracesOnSingleStatementBlocks = this.chkIncludeBracesForSingleStatementBlocks.Checked;
	}

	/// <summary>
	/// Switching radio buttons raises CheckedChanged on both of them, so the Checked test renders
	/// the preview once per switch.
	/// </summary>
	void optOpeningBracesOnSeparateLine_CheckedChanged(object sender, EventArgs e)
	{
		if (this.optOpeningBracesOnSeparateLine.Checked)
		{
			this.ShowBracesPreview();
		}
	}

	void optOpeningBracesOnSameLine_CheckedChanged(object sender, EventArgs e)
	{
		if (this.optOpeningBracesOnSameLine.Checked)
		{
			this.ShowBracesPreview();
		}
	}

	void ShowBracesPreview(object sender, EventArgs e)
	{
		ShowBracesPreview();
	}

	void ShowIncludeBracesForSingleStatementBlocksPreview(object sender, EventArgs e)
	{
		ShowBracesPreview();
	}

	void ShowPlaceElseAndCatchPreview(object sender, EventArgs e)
	{
		ShowBracesPreview();
	}

	void ShowBracesPreview()
	{
		if (!this.disableShowBracesPreview)
		{
			// With single-statement braces off, a fixed brace-free sample is shown whatever the
			// other options are.
			if (this.chkIncludeBracesForSingleStatementBlocks.Checked)
			{
				this.txtBracesScheme.Text = Formatting.GetBraceSample(this.chkIndentBraces.Checked, this.optOpeningBracesOnSameLine.Checked, this.chkPlaceElseAndCatchOnSameLineAsClosingBrace.Checked);
			}
			else
			{
				this.txtBracesScheme.Text = "if (Test)" + Environment.NewLine + "    ...";
			}
		}
	}
}
