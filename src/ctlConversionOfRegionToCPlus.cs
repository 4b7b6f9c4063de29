using System.Windows.Forms;

internal partial class ctlConversionOfRegionToCPlus : System.Windows.Forms.UserControl
{
	public ctlConversionOfRegionToCPlus()
	{
		InitializeComponent();

		switch (ConversionSpecs.RegionConvertTo)
		{
			case Specifications.eRegionConvertTo.RemoveRegion:
				this.optRegionRemove.Checked = true;
				break;

			case Specifications.eRegionConvertTo.CommentRegion:
				this.optRegionComment.Checked = true;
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
			ConversionSpecs.RegionConvertTo = Specifications.eRegionConvertTo.RemoveRegion;
		}
		else if (this.optRegionComment.Checked)
		{
			ConversionSpecs.RegionConvertTo = Specifications.eRegionConvertTo.CommentRegion;
		}
		else
		{
			ConversionSpecs.RegionConvertTo = Specifications.eRegionConvertTo.ConvertToVisualCPlusFormat;
		}
	}
}
