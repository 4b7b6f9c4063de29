using System;
using System.Windows.Forms;

internal partial class ctlBraces : UserControl
{
	/// <summary>
	/// Starts true so the CheckedChanged events raised while the constructor loads saved settings
	/// do not redraw the preview once per control.
	/// </summary>
	bool disableShowBracesPreview = true;
	public ctlBraces()
	{
		InitializeComponent();
		this.optOpeningBracesOnSameLine.Checked = ConversionSpecs.OpeningBracesOnSameLine;
		this.optOpeningBracesOnSeparateLine.Checked = !ConversionSpecs.OpeningBracesOnSameLine;
		this.chkIndentBraces.Checked = ConversionSpecs.IndentBraces;
		this.chkPlaceElseAndCatchOnSameLineAsClosingBrace.Checked = ConversionSpecs.PlaceElseAndCatchOnSameLineAsClosingBrace;
		this.chkPlaceWhileOnSameLineAsClosingBrace.Checked = ConversionSpecs.PlaceWhileOnClosingBraceLineOfDo;
		this.chkIncludeBracesForSingleStatementBlocks.Checked = ConversionSpecs.IncludeBracesForSingleStatementBlocks;
		// Only re-enabled after every control holds its saved value, so the single preview below
		// reflects the full set.
		this.disableShowBracesPreview = false;
		this.ShowBracesPreview();
	}

	public void FrameText(string text)
	{
		this.grpTitle.Text = text;
	}

	public void SetValues()
	{
		ConversionSpecs.OpeningBracesOnSameLine = this.optOpeningBracesOnSameLine.Checked;
		ConversionSpecs.IndentBraces = this.chkIndentBraces.Checked;
		ConversionSpecs.PlaceElseAndCatchOnSameLineAsClosingBrace = this.chkPlaceElseAndCatchOnSameLineAsClosingBrace.Checked;
		ConversionSpecs.PlaceWhileOnClosingBraceLineOfDo = this.chkPlaceWhileOnSameLineAsClosingBrace.Checked;
		ConversionSpecs.IncludeBracesForSingleStatementBlocks = this.chkIncludeBracesForSingleStatementBlocks.Checked;
	}

	/// <summary>
	/// Both radio buttons raise CheckedChanged on a switch; acting only on the one becoming checked
	/// redraws once instead of twice.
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

	/// <summary>
	/// With single-statement braces off, a fixed brace-free sample is shown and the other options
	/// are not reflected in the preview.
	/// </summary>
	void ShowBracesPreview()
	{
		if (!this.disableShowBracesPreview)
		{
			if (this.chkIncludeBracesForSingleStatementBlocks.Checked)
			{
				ConversionSpecs.FormatBracesScheme(this.chkIndentBraces.Checked, this.optOpeningBracesOnSameLine.Checked, this.chkPlaceElseAndCatchOnSameLineAsClosingBrace.Checked, this.txtBracesScheme);
			}
			else
			{
				this.txtBracesScheme.Text = "if (Test)" + Environment.NewLine + "    ...";
			}
		}
	}
}
