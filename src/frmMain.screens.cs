using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CodeDisplayMode = CSharpToVBConverter.Entity.Enums.CodeDisplayMode;

namespace cs2cpp
{
	/// <summary>
	/// The main window's other screens: Find and Find Again in the code boxes, the project groups
	/// and their Convert Group menu, help, and the samples of the free edition.
	/// </summary>
	internal partial class frmMain
	{
		/// <summary>
		/// Topics of the help file (AppUI.ShowHelp): the page of each main-window tab and of the
		/// project groups dialog. "" opens the help file at its first page.
		/// </summary>
		private const string HelpContentsTopic = "";
		private const string SnippetHelpTopic = @"html\snippets.htm";
		private const string ProjectFolderHelpTopic = @"html\projects_and_folders.htm";
		private const string ProjectGroupsHelpTopic = @"html\project_groups.htm";

		/// <summary>
		/// Called once by the constructor: subscribes the menu and toolbar events of these screens
		/// and fills the Convert Group and Samples menus.
		/// </summary>
		private void InitializeScreens()
		{
			// A search keeps its match visible while the Find dialog has the focus.
			txtInput.HideSelection = false;
			txtOutput.HideSelection = false;

			menuAndToolbar.FindClicked += FindInCode;
			menuAndToolbar.FindAgainClicked += FindAgainInCode;
			menuAndToolbar.FindMenuEnabled = true;
			menuAndToolbar.FindButtonEnabled = true;
			menuAndToolbar.FindAgainMenuEnabled = false;

			menuAndToolbar.ConversionGroupsClicked += ShowProjectGroups;
			menuAndToolbar.ConversionGroupsEnabled = true;
			menuAndToolbar.LoadConversionGroups(ConvertGroupMenuItem_Click);

			menuAndToolbar.HelpContentsClicked += delegate { AppUI.ShowHelp(HelpContentsTopic); };
			menuAndToolbar.HelpForCurrentTabClicked += ShowHelpForCurrentTab;

			// The samples are offered by the free edition only; LoadSample ignores them otherwise.
			if (!App.Licensed)
				SampleLoader.AddSampleMenuItems();
		}

		#region Find

		/// <summary>
		/// Find: searches the code box used last (the C# input or the C++ output) with frmFind.
		/// </summary>
		private void FindInCode()
		{
			tabMain.SelectedTab = tabSnippet;
			CodeDisplayMode codeKind = lastCodeBox == txtInput ? CodeDisplayMode.OriginalCode : CodeDisplayMode.ConvertedCode;
			CodeSearch.ShowFindDialog(lastCodeBox, codeKind, this);
			menuAndToolbar.FindAgainMenuEnabled = CodeSearch.SearchTerm.Length > 0;
		}

		/// <summary>
		/// Find Again: repeats the last search in the code box used last; with no search yet, it
		/// opens the Find dialog.
		/// </summary>
		private void FindAgainInCode()
		{
			if (CodeSearch.SearchTerm.Length == 0)
			{
				FindInCode();
				return;
			}
			tabMain.SelectedTab = tabSnippet;
			CodeSearch.SetTarget(lastCodeBox, this);
			CodeSearch.FindNext();
		}

		#endregion

		#region Project groups

		/// <summary>
		/// Conversion Groups...: the groups dialog, then the Convert Group menu is filled again
		/// from the groups saved there.
		/// </summary>
		private void ShowProjectGroups()
		{
			using (frmProjectGroups groups = new frmProjectGroups(this, ProjectGroupsHelpTopic))
			{
			}
			menuAndToolbar.LoadConversionGroups(ConvertGroupMenuItem_Click);
		}

		/// <summary>
		/// A group of the Convert Group menu; the item's text is the group name.
		/// </summary>
		private void ConvertGroupMenuItem_Click(object sender, EventArgs e)
		{
			ConvertProjectGroup(((ToolStripItem)sender).Text);
		}

		/// <summary>
		/// Converts each project of a saved group into its converted folder, showing each project
		/// in the project fields while it runs, then the converted files (as ConvertFile does for
		/// one project). Also the command line's group name (ConversionController's _g2382).
		/// </summary>
		internal void ConvertProjectGroup(string group)
		{
			if (!DorbevoSettings.ProjectGroupExists(group))
			{
				AppUI.DisplayToMessageBoxOrConsole("The project group specified does not exist.");
				return;
			}
			List<string> targetFolders = new List<string>();
			foreach (KeyValuePair<string, string> project in DorbevoSettings.GroupProjects(group))
				targetFolders.Add(project.Value);
			List<string> sourceFiles = new List<string>();
			List<string> convertedFiles = new List<string>();
			string lastTargetFolder = "";
			RunConversion(string.Join(", ", targetFolders.ToArray()), delegate { Conversions.ConvertProjectGroup(group, sourceFiles, convertedFiles, ref lastTargetFolder); });
			ShowConvertedFiles(sourceFiles, convertedFiles);
		}

		#endregion

		#region Help and samples

		private void ShowHelpForCurrentTab()
		{
			AppUI.ShowHelp(tabMain.SelectedTab == tabSnippet ? SnippetHelpTopic : ProjectFolderHelpTopic);
		}

		/// <summary>
		/// Adds a sample to the Samples menu (SampleLoader.AddSampleMenuItems); choosing it loads
		/// the sample into the input box and shows its conversion.
		/// </summary>
		internal void AddSampleMenuItem(string text, Sample sample)
		{
			menuAndToolbar.AddSampleMenuItem(text, delegate
			{
				SampleLoader.LoadSample(true, sample);
				FocusInputCode();
			});
		}

		#endregion
	}
}
