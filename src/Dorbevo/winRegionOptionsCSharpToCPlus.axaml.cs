/*
 * Lets the user pick one of four #region conversion modes, stored in the shared Options.Instance
 * setting. The constructor checks the radio button that matches the current setting. OK writes the
 * checked button's mode back, sets DialogResult to OK and closes; Cancel closes and leaves both
 * the setting and the Cancel result unchanged.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using CSharpToCPlusLogic;

namespace Dorbevo;

// Dialog for choosing how #region preprocessor directives are converted.
internal partial class winRegionOptions : Window, IDialogWindow
{
	/// <summary>
	/// Starts as Cancel, so closing through Cancel or the window frame reports Cancel; only
	/// cmdOK_Click sets OK.
	/// </summary>
	public DialogResultType DialogResult { get; private set; } = DialogResultType.Cancel;

	// initial constructor
	public winRegionOptions()
	{
		InitializeComponent();

		//some on-load parts of the designer do not seem to work in Avalonia.
		if (Avalonia.Controls.Design.IsDesignMode) {
			return;
		}

		this.Title = "Preprocessor #region Options";

		// A stored value outside these four cases leaves no button checked at first.
		switch (Options.Instance.CSharpPrepDirectiveRegion)
		{
			case RegionDirectiveOption.RemoveOrComment:
				 optRegionComment.IsChecked = true;
				 break;
			case RegionDirectiveOption.Remove:
				 optRegionRemove.IsChecked = true;
				 break;
			case RegionDirectiveOption.ConvertToIfNDef:
				 optRegionIfNDef.IsChecked = true;
				 break;
			case RegionDirectiveOption.VisualCPlus:
				 optRegionVisualCPlusFormat.IsChecked = true;
				 break;
		}
	}

	// the Cancel button
	private void cmdCancel_Click(object sender, RoutedEventArgs e)
	{
		this.Close();
	}

	// the Done button
	private void cmdOK_Click(object sender, RoutedEventArgs e)
	{
		// The buttons are tested in order and the first checked one wins; if none is checked, the
		// setting keeps its old value but the result is still OK.
		if (optRegionComment.IsChecked.Value)
		{
			 Options.Instance.CSharpPrepDirectiveRegion = RegionDirectiveOption.RemoveOrComment;
		}
		else if (optRegionRemove.IsChecked.Value)
		{
			 Options.Instance.CSharpPrepDirectiveRegion = RegionDirectiveOption.Remove;
		}
		else if (optRegionIfNDef.IsChecked.Value)
		{
			 Options.Instance.CSharpPrepDirectiveRegion = RegionDirectiveOption.ConvertToIfNDef;
		}
		else if (optRegionVisualCPlusFormat.IsChecked.Value)
		{
			 Options.Instance.CSharpPrepDirectiveRegion = RegionDirectiveOption.VisualCPlus;
		}
		DialogResult = DialogResultType.OK;

		this.Close();
	}


	public async void cmdHelp_Click(object sender, RoutedEventArgs e)
	{
		// Create the Help window with appropriate title and message
		var helpWindow = new winHelp(this.Title,
			@"C# #region and #endregion directives are commented by default, but you can choose to remove them, convert them to #ifndef blocks, or convert them to Visual C++ #pragma region directives.");
		// Shows help modally, owned by this dialog, without blocking the UI thread.
		await helpWindow.ShowDialog(this);
	}
}
