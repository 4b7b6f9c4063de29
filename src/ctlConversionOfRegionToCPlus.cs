/*
 * Shows the region-directive handling setting from ConverterSettings as one of four radio buttons,
 * and writes the chosen option back in SetValues.
 */
using System.Windows.Forms;
using CSToCPlusPlus;

internal partial class ctlConversionOfRegionToCPlus : System.Windows.Forms.UserControl
{
	public ctlConversionOfRegionToCPlus()
	{
		InitializeComponent();

		switch (ConverterSettings.CommentOrMacroRegionDirectives)
		{
			case RegionHandling.RemoveRegion:
				this.optRegionRemove.Checked = true;
				break;

			case RegionHandling.CommentRegion:
				this.optRegionComment.Checked = true;
				break;

			case RegionHandling.ConvertToIfNDefBlock:
				this.optRegionIfNDef.Checked = true;
				break;

			default:
				this.optRegionVisualCPlusFormat.Checked = true;
				break;
		}
	}

	public void SetValues()
	{
		if (this.optRegionRemove.Checked)
		{
			ConverterSettings.CommentOrMacroRegionDirectives = RegionHandling.RemoveRegion;
		}
		else if (this.optRegionComment.Checked)
		{
			ConverterSettings.CommentOrMacroRegionDirectives = RegionHandling.CommentRegion;
		}
		else if (this.optRegionIfNDef.Checked)
		{
			ConverterSettings.CommentOrMacroRegionDirectives = RegionHandling.ConvertToIfNDefBlock;
		}
		else
		{
			ConverterSettings.CommentOrMacroRegionDirectives = RegionHandling.ConvertToVisualCPlusFormat;
		}
	}
}
