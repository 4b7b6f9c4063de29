namespace Dorbevo.SharedProject
{
	/// <summary>
	/// Takes the source and the target of the history row that the user double-clicks in
	/// ctlHistoryList and puts them into the project/folder fields of the main window, so the same
	/// conversion can be run again.
	/// </summary>
	internal class clsGetVendorLink
	{
		private readonly cs2cpp.frmMain mainForm;

		internal clsGetVendorLink(cs2cpp.frmMain mainForm)
		{
			this.mainForm = mainForm;
		}

		/// <summary>
		/// A project file is shown in project mode, anything else as a source folder.
		/// </summary>
		internal string SourceVendor
		{
			set
			{
				if (StringFunctions.EndsWithText(value, CSharpSource.ProjectFileExtension, true, false))
					mainForm.ProjectPath = value;
				else
					mainForm.InputFolderPath = value;
			}
		}

		internal string DestinationVendor
		{
			set
			{
				mainForm.TargetPath = value;
			}
		}
	}
}
