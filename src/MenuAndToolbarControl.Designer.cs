using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CoreNativeLayer = CSharpToCPlusConverter.Entity.Enums.CoreNativeLayer;

internal class MenuAndToolbarControl : UserControl
{

	private const string OutputHeaderFilesOnlySetting = "Output Header Files Only";
	private const string HeaderFilesOnlyItem = "Header files only";
	private const string OutputLanguageSetting = "Output Language";
	private const string CppCliItem = "C++/CLI";
	private const string CppCxItem = "C++/CX";
	private const string NativeCppItem = "Native C++";

	private ToolStrip toolStrip1;
	private ToolStripButton tbConvert;
	private ToolStripButton tbClear;
	private ToolStripButton tbGroups;
	private ToolStripButton tbInsertFile;
	private ToolStripButton tbSelectAll;
	private ToolStripButton tbSave;
	private ToolStripButton tbFind;
	private ToolStripSeparator tbSeparator1;
	private ToolStripButton tbOptions;
	private ToolStripButton tbHelp;
	private ToolStripSeparator tbSeparator2;
	private ToolStripLabel tbOutputLabel;
	private ToolStripComboBox cboOutputStructure;
	private ToolStripComboBox cboOutputLanguage;
	private ToolStripSeparator tbConvertSeparator;
	private MenuStrip menuStrip1;
	private ToolStripMenuItem toolStripMenuItem1;
	private ToolStripMenuItem mnuSave;
	private ToolStripSeparator toolStripSeparator8;
	private ToolStripMenuItem mnuExportSettingsToBackupFile;
	private ToolStripMenuItem mnuImportSettingsFromBackupFile;
	private ToolStripSeparator toolStripSeparator15;
	private ToolStripMenuItem mnuExit;
	private ToolStripMenuItem toolStripMenuItem2;
	private ToolStripMenuItem mnuCut;
	private ToolStripMenuItem mnuCopy;
	private ToolStripMenuItem mnuPaste;
	private ToolStripMenuItem mnuUndo;
	private ToolStripSeparator toolStripSeparator9;
	private ToolStripMenuItem mnuClear;
	private ToolStripMenuItem mnuSelectConvertedCode;
	private ToolStripSeparator toolStripSeparator10;
	private ToolStripMenuItem mnuInsertFile;
	private ToolStripSeparator toolStripSeparator5;
	private ToolStripMenuItem mnuFind;
	private ToolStripMenuItem mnuFindAgain;
	private ToolStripMenuItem toolStripMenuItem3;
	private ToolStripMenuItem mnuOptions;
	private ToolStripMenuItem toolStripMenuItem4;
	private ToolStripMenuItem mnuConvertFolder;
	private ToolStripMenuItem mnuConvertSnippet;
	private ToolStripMenuItem mnuQuickFolderConvert;
	private ToolStripMenuItem helpToolStripMenuItem;
	private ToolStripMenuItem mnuHelpContents;
	private ToolStripSeparator mnuSeparatorAfterOrderItem;
	private ToolStripMenuItem mnuUpdates;
	private ToolStripSeparator toolStripSeparator11;
	private ToolStripMenuItem mnuAbout;
	private ToolStripMenuItem mnuConversionGroups;
	private ToolStripMenuItem mnuConvertGroup;
	private ToolStripMenuItem mnuTests;
	private ToolStripMenuItem mnuConvertProject;
	private ToolStripMenuItem mnuConvertASPSnippet;
	private ToolStripSeparator toolStripSeparator1;
	private ToolStripMenuItem mnuOrderStandardEdition;
	private ToolStripMenuItem mnuEnterRegistrationCode;
	private ToolStripSeparator toolStripSeparator2;
	private ToolStripMenuItem mnuVisitUsOnFacebook;
	private ToolStripMenuItem mnuWebSite;
	private ToolStripMenuItem mnuContactSupport;
	private ToolStripButton tbPurchaseStandard;

	private IContainer components = null;

	public MenuAndToolbarControl()
	{
		InitializeComponent();
	}

	private bool outputHeaderFilesOnly = true;
	private bool toolbarDoubleClicked;
	internal void InitializeMenusAndToolbar()
	{
		mnuConvertASPSnippet.Visible = false;

		if (!DesignMode && _g20._g22 != 0)
		{
			mnuOrderStandardEdition.Visible = false;
			mnuEnterRegistrationCode.Visible = false;
			mnuSeparatorAfterOrderItem.Visible = false;
			tbPurchaseStandard.Visible = false;
		}

		mnuSave.Text = "&Save " + CSharpSource.TargetLanguageName + " Snippet...";
		tbSave.ToolTipText = "Save " + CSharpSource.TargetLanguageName + " Snippet";

		tbConvert.ToolTipText = "Convert " + CSharpSource.SourceLanguageName + " Code";

		tbConvertSeparator.Visible = false;

		if (CSharpSource.SourceCodeType != CodeLanguage.CSharpCode && CSharpSource.SourceCodeType != CodeLanguage.Undefined)
		{
            mnuConvertProject.Visible = false;
            mnuTests.Visible = false;
		}
		else
		{
            mnuConvertProject.Visible = true;
            mnuTests.Visible = false;
		}

		mnuAbout.Text = "&About " + Application.ProductName.Replace("&", "&&") + "...";

		if(CSharpSource.SourceCodeType != CodeLanguage.CSharpCode && CSharpSource.SourceCodeType != CodeLanguage.Undefined || CSharpSource.TargetCodeType == CodeLanguage.JavaCode)
		{
            mnuConversionGroups.Visible = false;
            mnuConvertGroup.Visible = false;
            tbGroups.Visible = false;
		}

		cboOutputLanguage.Items.AddRange(new object[] {
			NativeCppItem,
			CppCliItem,
			CppCxItem});

		cboOutputStructure.Items.AddRange(new object[] {
			".h and .cpp files",
			HeaderFilesOnlyItem});

		outputLanguage = (CoreNativeLayer)Enum.Parse(typeof(CoreNativeLayer), DorbevoSettings.GetOptionValue(OutputLanguageSetting, CoreNativeLayer.Native.ToString()));
		SelectOutputLanguage();

		outputHeaderFilesOnly = Convert.ToBoolean(DorbevoSettings.GetUserValue(OutputHeaderFilesOnlySetting, "false"));
		SelectOutputStructure();

		mnuQuickFolderConvert.Visible = false;
	}

	/// <summary> 
	/// Clean up any resources being used.
	/// </summary>
	/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	#region Component Designer generated code

	/// <summary> 
	/// Required method for Designer support - do not modify 
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		ComponentResourceManager resources = new ComponentResourceManager(typeof(MenuAndToolbarControl));
		this.menuStrip1 = new MenuStrip();
		this.toolStripMenuItem1 = new ToolStripMenuItem();
		this.mnuSave = new ToolStripMenuItem();
		this.toolStripSeparator8 = new ToolStripSeparator();
		this.mnuExportSettingsToBackupFile = new ToolStripMenuItem();
		this.mnuImportSettingsFromBackupFile = new ToolStripMenuItem();
		this.toolStripSeparator15 = new ToolStripSeparator();
		this.mnuExit = new ToolStripMenuItem();
		this.toolStripMenuItem2 = new ToolStripMenuItem();
		this.mnuCut = new ToolStripMenuItem();
		this.mnuCopy = new ToolStripMenuItem();
		this.mnuPaste = new ToolStripMenuItem();
		this.mnuUndo = new ToolStripMenuItem();
		this.toolStripSeparator9 = new ToolStripSeparator();
		this.mnuClear = new ToolStripMenuItem();
		this.mnuSelectConvertedCode = new ToolStripMenuItem();
		this.toolStripSeparator10 = new ToolStripSeparator();
		this.mnuInsertFile = new ToolStripMenuItem();
		this.toolStripSeparator5 = new ToolStripSeparator();
		this.mnuFind = new ToolStripMenuItem();
		this.mnuFindAgain = new ToolStripMenuItem();
		this.toolStripMenuItem3 = new ToolStripMenuItem();
		this.mnuOptions = new ToolStripMenuItem();
		this.mnuConversionGroups = new ToolStripMenuItem();
		this.toolStripMenuItem4 = new ToolStripMenuItem();
		this.mnuConvertProject = new ToolStripMenuItem();
		this.mnuConvertSnippet = new ToolStripMenuItem();
		this.mnuConvertFolder = new ToolStripMenuItem();
		this.mnuConvertASPSnippet = new ToolStripMenuItem();
		this.mnuQuickFolderConvert = new ToolStripMenuItem();
		this.mnuConvertGroup = new ToolStripMenuItem();
		this.mnuTests = new ToolStripMenuItem();
		this.helpToolStripMenuItem = new ToolStripMenuItem();
		this.mnuHelpContents = new ToolStripMenuItem();
		this.toolStripSeparator1 = new ToolStripSeparator();
		this.mnuOrderStandardEdition = new ToolStripMenuItem();
		this.mnuEnterRegistrationCode = new ToolStripMenuItem();
		this.mnuSeparatorAfterOrderItem = new ToolStripSeparator();
		this.mnuUpdates = new ToolStripMenuItem();
		this.toolStripSeparator2 = new ToolStripSeparator();
		this.mnuWebSite = new ToolStripMenuItem();
		this.mnuVisitUsOnFacebook = new ToolStripMenuItem();
		this.mnuContactSupport = new ToolStripMenuItem();
		this.toolStripSeparator11 = new ToolStripSeparator();
		this.mnuAbout = new ToolStripMenuItem();
		this.toolStrip1 = new ToolStrip();
		this.tbConvert = new ToolStripButton();
		this.tbConvertSeparator = new ToolStripSeparator();
		this.tbClear = new ToolStripButton();
		this.tbGroups = new ToolStripButton();
		this.tbInsertFile = new ToolStripButton();
		this.tbSelectAll = new ToolStripButton();
		this.tbSave = new ToolStripButton();
		this.tbFind = new ToolStripButton();
		this.tbSeparator1 = new ToolStripSeparator();
		this.tbOptions = new ToolStripButton();
		this.tbHelp = new ToolStripButton();
		this.tbSeparator2 = new ToolStripSeparator();
		this.tbOutputLabel = new ToolStripLabel();
		this.cboOutputStructure = new ToolStripComboBox();
		this.cboOutputLanguage = new ToolStripComboBox();
		this.tbPurchaseStandard = new ToolStripButton();
		this.menuStrip1.SuspendLayout();
		this.toolStrip1.SuspendLayout();
		this.SuspendLayout();
		//
		// menuStrip1
		//
		this.menuStrip1.Items.AddRange(new ToolStripItem[] {
			this.toolStripMenuItem1,
			this.toolStripMenuItem2,
			this.toolStripMenuItem3,
			this.toolStripMenuItem4,
			this.helpToolStripMenuItem});
		this.menuStrip1.Location = new Point(0, 0);
		this.menuStrip1.Name = "menuStrip1";
		this.menuStrip1.Size = new Size(742, 24);
		this.menuStrip1.TabIndex = 43;
		this.menuStrip1.Text = "menuStrip1";
		//
		// toolStripMenuItem1
		//
		this.toolStripMenuItem1.DropDownItems.AddRange(new ToolStripItem[] {
			this.mnuSave,
			this.toolStripSeparator8,
			this.mnuExportSettingsToBackupFile,
			this.mnuImportSettingsFromBackupFile,
			this.toolStripSeparator15,
			this.mnuExit});
		this.toolStripMenuItem1.Name = "toolStripMenuItem1";
		this.toolStripMenuItem1.Size = new Size(37, 20);
		this.toolStripMenuItem1.Text = "&File";
		//
		// mnuSave
		//
		this.mnuSave.Image = (Image)resources.GetObject("mnuSave.Image");
		this.mnuSave.Name = "mnuSave";
		this.mnuSave.Size = new Size(256, 22);
		this.mnuSave.Text = "&Save Snippet...";
		this.mnuSave.Click += new EventHandler(mnuSave_Click);
		//
		// toolStripSeparator8
		//
		this.toolStripSeparator8.Name = "toolStripSeparator8";
		this.toolStripSeparator8.Size = new Size(253, 6);
		//
		// mnuExportSettingsToBackupFile
		//
		this.mnuExportSettingsToBackupFile.Name = "mnuExportSettingsToBackupFile";
		this.mnuExportSettingsToBackupFile.Size = new Size(256, 22);
		this.mnuExportSettingsToBackupFile.Text = "&Export Settings to Backup File...";
		this.mnuExportSettingsToBackupFile.Click += new EventHandler(mnuExportSettingsToBackupFile_Click);
		//
		// mnuImportSettingsFromBackupFile
		//
		this.mnuImportSettingsFromBackupFile.Name = "mnuImportSettingsFromBackupFile";
		this.mnuImportSettingsFromBackupFile.Size = new Size(256, 22);
		this.mnuImportSettingsFromBackupFile.Text = "&Import Settings from Backup File...";
		this.mnuImportSettingsFromBackupFile.Click += new EventHandler(mnuImportSettingsFromBackupFile_Click);
		//
		// toolStripSeparator15
		//
		this.toolStripSeparator15.Name = "toolStripSeparator15";
		this.toolStripSeparator15.Size = new Size(253, 6);
		//
		// mnuExit
		//
		this.mnuExit.Name = "mnuExit";
		this.mnuExit.Size = new Size(256, 22);
		this.mnuExit.Text = "E&xit";
		this.mnuExit.Click += new EventHandler(mnuExit_Click);
		//
		// toolStripMenuItem2
		//
		this.toolStripMenuItem2.DropDownItems.AddRange(new ToolStripItem[] {
			this.mnuCut,
			this.mnuCopy,
			this.mnuPaste,
			this.mnuUndo,
			this.toolStripSeparator9,
			this.mnuClear,
			this.mnuSelectConvertedCode,
			this.toolStripSeparator10,
			this.mnuInsertFile,
			this.toolStripSeparator5,
			this.mnuFind,
			this.mnuFindAgain});
		this.toolStripMenuItem2.Name = "toolStripMenuItem2";
		this.toolStripMenuItem2.Size = new Size(39, 20);
		this.toolStripMenuItem2.Text = "&Edit";
		//
		// mnuCut
		//
		this.mnuCut.Name = "mnuCut";
		this.mnuCut.ShortcutKeys = (Keys)(Keys.Control | Keys.X);
		this.mnuCut.Size = new Size(255, 22);
		this.mnuCut.Text = "Cu&t";
		this.mnuCut.Click += new EventHandler(mnuCut_Click);
		//
		// mnuCopy
		//
		this.mnuCopy.Name = "mnuCopy";
		this.mnuCopy.ShortcutKeys = (Keys)(Keys.Control | Keys.C);
		this.mnuCopy.Size = new Size(255, 22);
		this.mnuCopy.Text = "&Copy";
		this.mnuCopy.Click += new EventHandler(mnuCopy_Click);
		//
		// mnuPaste
		//
		this.mnuPaste.Name = "mnuPaste";
		this.mnuPaste.ShortcutKeys = (Keys)(Keys.Control | Keys.V);
		this.mnuPaste.Size = new Size(255, 22);
		this.mnuPaste.Text = "&Paste";
		this.mnuPaste.Click += new EventHandler(mnuPaste_Click);
		//
		// mnuUndo
		//
		this.mnuUndo.Name = "mnuUndo";
		this.mnuUndo.ShortcutKeys = (Keys)(Keys.Control | Keys.Z);
		this.mnuUndo.Size = new Size(255, 22);
		this.mnuUndo.Text = "&Undo";
		this.mnuUndo.Click += new EventHandler(mnuUndo_Click);
		//
		// toolStripSeparator9
		//
		this.toolStripSeparator9.Name = "toolStripSeparator9";
		this.toolStripSeparator9.Size = new Size(252, 6);
		//
		// mnuClear
		//
		this.mnuClear.Image = (Image)resources.GetObject("mnuClear.Image");
		this.mnuClear.Name = "mnuClear";
		this.mnuClear.Size = new Size(255, 22);
		this.mnuClear.Text = "C&lear all Text";
		this.mnuClear.Click += new EventHandler(mnuClear_Click);
		//
		// mnuSelectConvertedCode
		//
		this.mnuSelectConvertedCode.Image = (Image)resources.GetObject("mnuSelectConvertedCode.Image");
		this.mnuSelectConvertedCode.Name = "mnuSelectConvertedCode";
		this.mnuSelectConvertedCode.Size = new Size(255, 22);
		this.mnuSelectConvertedCode.Text = "Select && Copy &All Converted Code";
		this.mnuSelectConvertedCode.Click += new EventHandler(mnuSelectConvertedCode_Click);
		//
		// toolStripSeparator10
		//
		this.toolStripSeparator10.Name = "toolStripSeparator10";
		this.toolStripSeparator10.Size = new Size(252, 6);
		//
		// mnuInsertFile
		//
		this.mnuInsertFile.Image = (Image)resources.GetObject("mnuInsertFile.Image");
		this.mnuInsertFile.Name = "mnuInsertFile";
		this.mnuInsertFile.Size = new Size(255, 22);
		this.mnuInsertFile.Text = "&Insert File...";
		this.mnuInsertFile.Click += new EventHandler(mnuInsertFile_Click);
		//
		// toolStripSeparator5
		//
		this.toolStripSeparator5.Name = "toolStripSeparator5";
		this.toolStripSeparator5.Size = new Size(252, 6);
		//
		// mnuFind
		//
		this.mnuFind.Image = (Image)resources.GetObject("mnuFind.Image");
		this.mnuFind.Name = "mnuFind";
		this.mnuFind.ShortcutKeys = (Keys)(Keys.Control | Keys.F);
		this.mnuFind.Size = new Size(255, 22);
		this.mnuFind.Text = "&Find...";
		this.mnuFind.Click += new EventHandler(mnuFind_Click);
		//
		// mnuFindAgain
		//
		this.mnuFindAgain.Name = "mnuFindAgain";
		this.mnuFindAgain.ShortcutKeys = Keys.F3;
		this.mnuFindAgain.Size = new Size(255, 22);
		this.mnuFindAgain.Text = "Find Again";
		this.mnuFindAgain.Click += new EventHandler(mnuFindAgain_Click);
		//
		// toolStripMenuItem3
		//
		this.toolStripMenuItem3.DropDownItems.AddRange(new ToolStripItem[] {
			this.mnuOptions,
			this.mnuConversionGroups});
		this.toolStripMenuItem3.Name = "toolStripMenuItem3";
		this.toolStripMenuItem3.Size = new Size(48, 20);
		this.toolStripMenuItem3.Text = "&Tools";
		//
		// mnuOptions
		//
		this.mnuOptions.Image = (Image)resources.GetObject("mnuOptions.Image");
		this.mnuOptions.Name = "mnuOptions";
		this.mnuOptions.ShortcutKeys = (Keys)(Keys.Control | Keys.O);
		this.mnuOptions.Size = new Size(184, 22);
		this.mnuOptions.Text = "&Options...";
		this.mnuOptions.Click += new EventHandler(mnuOptions_Click);
		//
		// mnuConversionGroups
		//
		this.mnuConversionGroups.Image = (Image)resources.GetObject("mnuConversionGroups.Image");
		this.mnuConversionGroups.Name = "mnuConversionGroups";
		this.mnuConversionGroups.Size = new Size(184, 22);
		this.mnuConversionGroups.Text = "&Conversion Groups...";
		this.mnuConversionGroups.Click += new EventHandler(mnuConversionGroups_Click);
		//
		// toolStripMenuItem4
		//
		this.toolStripMenuItem4.DropDownItems.AddRange(new ToolStripItem[] {
			this.mnuConvertProject,
			this.mnuConvertSnippet,
			this.mnuConvertFolder,
			this.mnuConvertASPSnippet,
			this.mnuQuickFolderConvert,
			this.mnuConvertGroup,
			this.mnuTests});
		this.toolStripMenuItem4.Name = "toolStripMenuItem4";
		this.toolStripMenuItem4.Size = new Size(61, 20);
		this.toolStripMenuItem4.Text = "&Convert";
		//
		// mnuConvertProject
		//
		this.mnuConvertProject.Name = "mnuConvertProject";
		this.mnuConvertProject.ShortcutKeys = (Keys)(Keys.Control | Keys.P);
		this.mnuConvertProject.Size = new Size(225, 22);
		this.mnuConvertProject.Text = "Convert &Project";
		this.mnuConvertProject.Click += new EventHandler(mnuConvertProject_Click);
		//
		// mnuConvertSnippet
		//
		this.mnuConvertSnippet.Name = "mnuConvertSnippet";
		this.mnuConvertSnippet.ShortcutKeys = (Keys)(Keys.Control | Keys.S);
		this.mnuConvertSnippet.Size = new Size(225, 22);
		this.mnuConvertSnippet.Text = "Convert &Snippet";
		this.mnuConvertSnippet.Click += new EventHandler(mnuConvertSnippet_Click);
		//
		// mnuConvertFolder
		//
		this.mnuConvertFolder.Name = "mnuConvertFolder";
		this.mnuConvertFolder.ShortcutKeys = (Keys)(Keys.Control | Keys.F);
		this.mnuConvertFolder.Size = new Size(225, 22);
		this.mnuConvertFolder.Text = "Convert &Folder";
		this.mnuConvertFolder.Click += new EventHandler(mnuConvertFolder_Click);
		//
		// mnuConvertASPSnippet
		//
		this.mnuConvertASPSnippet.Name = "mnuConvertASPSnippet";
		this.mnuConvertASPSnippet.Size = new Size(225, 22);
		this.mnuConvertASPSnippet.Text = "Convert &ASP.NET Snippet";
		this.mnuConvertASPSnippet.Click += new EventHandler(mnuConvertASPSnippet_Click);
		//
		// mnuQuickFolderConvert
		//
		this.mnuQuickFolderConvert.Name = "mnuQuickFolderConvert";
		this.mnuQuickFolderConvert.ShortcutKeys = (Keys)(Keys.Alt | Keys.Q);
		this.mnuQuickFolderConvert.Size = new Size(225, 22);
		this.mnuQuickFolderConvert.Text = "Quick Folder Convert";
		this.mnuQuickFolderConvert.Visible = false;
		this.mnuQuickFolderConvert.Click += new EventHandler(mnuQuickFolderConvert_Click);
		//
		// mnuConvertGroup
		//
		this.mnuConvertGroup.Name = "mnuConvertGroup";
		this.mnuConvertGroup.Size = new Size(225, 22);
		this.mnuConvertGroup.Text = "Convert &Group";
		//
		// mnuTests
		//
		this.mnuTests.Name = "mnuTests";
		this.mnuTests.Size = new Size(225, 22);
		this.mnuTests.Text = "Tests";
		//
		// helpToolStripMenuItem
		//
		this.helpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
			this.mnuHelpContents,
			this.toolStripSeparator1,
			this.mnuOrderStandardEdition,
			this.mnuEnterRegistrationCode,
			this.mnuSeparatorAfterOrderItem,
			this.mnuUpdates,
			this.toolStripSeparator2,
			this.mnuWebSite,
			this.mnuVisitUsOnFacebook,
			this.mnuContactSupport,
			this.toolStripSeparator11,
			this.mnuAbout});
		this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
		this.helpToolStripMenuItem.Size = new Size(44, 20);
		this.helpToolStripMenuItem.Text = "&Help";
		//
		// mnuHelpContents
		//
		this.mnuHelpContents.Image = (Image)resources.GetObject("mnuHelpContents.Image");
		this.mnuHelpContents.Name = "mnuHelpContents";
		this.mnuHelpContents.ShortcutKeys = Keys.F1;
		this.mnuHelpContents.Size = new Size(223, 22);
		this.mnuHelpContents.Text = "&Help Contents...";
		this.mnuHelpContents.Click += new EventHandler(mnuHelpContents_Click);
		//
		// toolStripSeparator1
		//
		this.toolStripSeparator1.Name = "toolStripSeparator1";
		this.toolStripSeparator1.Size = new Size(220, 6);
		//
		// mnuOrderStandardEdition
		//
		this.mnuOrderStandardEdition.Image = (Image)resources.GetObject("mnuOrderStandardEdition.Image");
		this.mnuOrderStandardEdition.Name = "mnuOrderStandardEdition";
		this.mnuOrderStandardEdition.Size = new Size(223, 22);
		this.mnuOrderStandardEdition.Text = "&Order the Standard Edition...";
		this.mnuOrderStandardEdition.Click += new EventHandler(mnuOrderStandardEdition_Click);
		//
		// mnuEnterRegistrationCode
		//
		this.mnuEnterRegistrationCode.Name = "mnuEnterRegistrationCode";
		this.mnuEnterRegistrationCode.Size = new Size(223, 22);
		this.mnuEnterRegistrationCode.Text = "&Enter Registration Code...";
		this.mnuEnterRegistrationCode.Click += new EventHandler(mnuEnterRegistrationCode_Click);
		//
		// mnuSeparatorAfterOrderItem
		//
		this.mnuSeparatorAfterOrderItem.Name = "mnuSeparatorAfterOrderItem";
		this.mnuSeparatorAfterOrderItem.Size = new Size(220, 6);
		//
		// mnuUpdates
		//
		this.mnuUpdates.Name = "mnuUpdates";
		this.mnuUpdates.Size = new Size(223, 22);
		this.mnuUpdates.Text = "&Updates...";
		this.mnuUpdates.Click += new EventHandler(mnuUpdates_Click);
		//
		// toolStripSeparator2
		//
		this.toolStripSeparator2.Name = "toolStripSeparator2";
		this.toolStripSeparator2.Size = new Size(220, 6);
		//
		// mnuWebSite
		//
		this.mnuWebSite.Name = "mnuWebSite";
		this.mnuWebSite.Size = new Size(223, 22);
		this.mnuWebSite.Text = "Our &Web Site...";
		this.mnuWebSite.Click += new EventHandler(mnuWebSite_Click);
		//
		// mnuVisitUsOnFacebook
		//
		this.mnuVisitUsOnFacebook.Name = "mnuVisitUsOnFacebook";
		this.mnuVisitUsOnFacebook.Size = new Size(223, 22);
		this.mnuVisitUsOnFacebook.Text = "&Visit Us on Facebook...";
		this.mnuVisitUsOnFacebook.Click += new EventHandler(mnuVisitUsOnFacebook_Click);
		//
		// mnuContactSupport
		//
		this.mnuContactSupport.Name = "mnuContactSupport";
		this.mnuContactSupport.Size = new Size(223, 22);
		this.mnuContactSupport.Text = "&Contact Support...";
		this.mnuContactSupport.Click += new EventHandler(mnuContactSupport_Click);
		//
		// toolStripSeparator11
		//
		this.toolStripSeparator11.Name = "toolStripSeparator11";
		this.toolStripSeparator11.Size = new Size(220, 6);
		//
		// mnuAbout
		//
		this.mnuAbout.Name = "mnuAbout";
		this.mnuAbout.Size = new Size(223, 22);
		this.mnuAbout.Text = "&About...";
		this.mnuAbout.Click += new EventHandler(mnuAbout_Click);
		//
		// toolStrip1
		//
		this.toolStrip1.AllowMerge = false;
		this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
		this.toolStrip1.Items.AddRange(new ToolStripItem[] {
			this.tbConvert,
			this.tbConvertSeparator,
			this.tbClear,
			this.tbGroups,
			this.tbInsertFile,
			this.tbSelectAll,
			this.tbSave,
			this.tbFind,
			this.tbSeparator1,
			this.tbOptions,
			this.tbHelp,
			this.tbSeparator2,
			this.tbOutputLabel,
			this.cboOutputStructure,
			this.cboOutputLanguage,
			this.tbPurchaseStandard});
		this.toolStrip1.Location = new Point(0, 24);
		this.toolStrip1.Name = "toolStrip1";
		this.toolStrip1.Size = new Size(742, 25);
		this.toolStrip1.TabIndex = 44;
		this.toolStrip1.Text = "toolStrip1";
		this.toolStrip1.ItemClicked += new ToolStripItemClickedEventHandler(toolStrip1_ItemClicked);
		this.toolStrip1.DoubleClick += new EventHandler(toolStrip1_DoubleClick);
		//
		// tbConvert
		//
		this.tbConvert.DisplayStyle = ToolStripItemDisplayStyle.Image;
		this.tbConvert.Image = (Image)resources.GetObject("tbConvert.Image");
		this.tbConvert.ImageTransparentColor = Color.Magenta;
		this.tbConvert.Name = "tbConvert";
		this.tbConvert.Size = new Size(23, 22);
		this.tbConvert.ToolTipText = "Convert Code";
		//
		// tbConvertSeparator
		//
		this.tbConvertSeparator.Name = "tbConvertSeparator";
		this.tbConvertSeparator.Size = new Size(6, 25);
		//
		// tbClear
		//
		this.tbClear.DisplayStyle = ToolStripItemDisplayStyle.Image;
		this.tbClear.Image = (Image)resources.GetObject("tbClear.Image");
		this.tbClear.ImageTransparentColor = Color.Magenta;
		this.tbClear.Name = "tbClear";
		this.tbClear.Size = new Size(23, 22);
		this.tbClear.ToolTipText = "Clear all Text";
		//
		// tbGroups
		//
		this.tbGroups.DisplayStyle = ToolStripItemDisplayStyle.Image;
		this.tbGroups.Image = (Image)resources.GetObject("tbGroups.Image");
		this.tbGroups.ImageTransparentColor = Color.Magenta;
		this.tbGroups.Name = "tbGroups";
		this.tbGroups.Size = new Size(23, 22);
		this.tbGroups.ToolTipText = "Conversion Groups";
		//
		// tbInsertFile
		//
		this.tbInsertFile.DisplayStyle = ToolStripItemDisplayStyle.Image;
		this.tbInsertFile.Image = (Image)resources.GetObject("tbInsertFile.Image");
		this.tbInsertFile.ImageTransparentColor = Color.Magenta;
		this.tbInsertFile.Name = "tbInsertFile";
		this.tbInsertFile.Size = new Size(23, 22);
		this.tbInsertFile.ToolTipText = "Insert File";
		//
		// tbSelectAll
		//
		this.tbSelectAll.DisplayStyle = ToolStripItemDisplayStyle.Image;
		this.tbSelectAll.Image = (Image)resources.GetObject("tbSelectAll.Image");
		this.tbSelectAll.ImageTransparentColor = Color.Magenta;
		this.tbSelectAll.Name = "tbSelectAll";
		this.tbSelectAll.Size = new Size(23, 22);
		this.tbSelectAll.ToolTipText = "Select and Copy All Converted Code";
		//
		// tbSave
		//
		this.tbSave.DisplayStyle = ToolStripItemDisplayStyle.Image;
		this.tbSave.Image = (Image)resources.GetObject("tbSave.Image");
		this.tbSave.ImageTransparentColor = Color.Magenta;
		this.tbSave.Name = "tbSave";
		this.tbSave.Size = new Size(23, 22);
		this.tbSave.ToolTipText = "Save Converted Snippet";
		//
		// tbFind
		//
		this.tbFind.DisplayStyle = ToolStripItemDisplayStyle.Image;
		this.tbFind.Image = (Image)resources.GetObject("tbFind.Image");
		this.tbFind.ImageTransparentColor = Color.Magenta;
		this.tbFind.Name = "tbFind";
		this.tbFind.Size = new Size(23, 22);
		this.tbFind.ToolTipText = "Find";
		//
		// tbSeparator1
		//
		this.tbSeparator1.Name = "tbSeparator1";
		this.tbSeparator1.Size = new Size(6, 25);
		//
		// tbOptions
		//
		this.tbOptions.DisplayStyle = ToolStripItemDisplayStyle.Image;
		this.tbOptions.Image = (Image)resources.GetObject("tbOptions.Image");
		this.tbOptions.ImageTransparentColor = Color.Magenta;
		this.tbOptions.Name = "tbOptions";
		this.tbOptions.Size = new Size(23, 22);
		this.tbOptions.ToolTipText = "Conversion Options";
		//
		// tbHelp
		//
		this.tbHelp.DisplayStyle = ToolStripItemDisplayStyle.Image;
		this.tbHelp.Image = (Image)resources.GetObject("tbHelp.Image");
		this.tbHelp.ImageTransparentColor = Color.Magenta;
		this.tbHelp.Name = "tbHelp";
		this.tbHelp.Size = new Size(23, 22);
		this.tbHelp.ToolTipText = "Help for the Current Tab";
		//
		// tbSeparator2
		//
		this.tbSeparator2.Name = "tbSeparator2";
		this.tbSeparator2.Size = new Size(6, 25);
		//
		// tbOutputLabel
		//
		this.tbOutputLabel.Name = "tbOutputLabel";
		this.tbOutputLabel.Size = new Size(48, 22);
		this.tbOutputLabel.Text = "Output:";
		//
		// cboOutputStructure
		//
		this.cboOutputStructure.DropDownStyle = ComboBoxStyle.DropDownList;
		this.cboOutputStructure.FlatStyle = FlatStyle.System;
		this.cboOutputStructure.Name = "cboOutputStructure";
		this.cboOutputStructure.Size = new Size(133, 25);
		this.cboOutputStructure.SelectedIndexChanged += new EventHandler(cboOutputStructure_SelectedIndexChanged);
		//
		// cboOutputLanguage
		//
		this.cboOutputLanguage.DropDownStyle = ComboBoxStyle.DropDownList;
		this.cboOutputLanguage.FlatStyle = FlatStyle.System;
		this.cboOutputLanguage.Name = "cboOutputLanguage";
		this.cboOutputLanguage.Size = new Size(112, 25);
		this.cboOutputLanguage.SelectedIndexChanged += new EventHandler(cboOutputLanguage_SelectedIndexChanged);
		//
		// tbPurchaseStandard
		//
		this.tbPurchaseStandard.Alignment = ToolStripItemAlignment.Right;
		this.tbPurchaseStandard.Image = (Image)resources.GetObject("tbPurchaseStandard.Image");
		this.tbPurchaseStandard.ImageTransparentColor = Color.Magenta;
		this.tbPurchaseStandard.Name = "tbPurchaseStandard";
		this.tbPurchaseStandard.Size = new Size(167, 22);
		this.tbPurchaseStandard.Text = "Order the Standard Edition";
		this.tbPurchaseStandard.ToolTipText = "Order the Standard Edition";
		this.tbPurchaseStandard.Click += new EventHandler(tbPurchaseStandard_Click);
		//
		// ctlMenuAndToolbarControl
		//
		this.AutoScaleMode = AutoScaleMode.None;
		this.Controls.Add(this.toolStrip1);
		this.Controls.Add(this.menuStrip1);
		this.Name = "ctlMenuAndToolbarControl";
		this.Size = new Size(742, 54);
		this.menuStrip1.ResumeLayout(false);
		this.menuStrip1.PerformLayout();
		this.toolStrip1.ResumeLayout(false);
		this.toolStrip1.PerformLayout();
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	#endregion

	public bool ConvertProjectEnabled
	{
		set
		{
			if (DesignMode)
			{
				 return;
			}

			mnuConvertProject.Enabled = value;
		}
	}

	public bool ConvertSnippetEnabled
	{
		set
		{
			if (DesignMode)
			{
				 return;
			}

			mnuConvertSnippet.Enabled = value;
		}
	}

	public bool ConvertFolderEnabled
	{
		set
		{
			if (DesignMode)
			{
				 return;
			}

			mnuConvertFolder.Enabled = value;
		}
	}

	public bool ConvertASPSnippetEnabled
	{
		set
		{
			if (DesignMode)
			{
				 return;
			}

			mnuConvertASPSnippet.Enabled = value;
		}
	}

	public bool ConvertButtonEnabled
	{
		set
		{
			if (DesignMode)
			{
				 return;
			}

			tbConvert.Enabled = value;
		}
	}

	public string ConvertButtonToolTip
	{
		set
		{
			if (DesignMode)
			{
				 return;
			}

			tbConvert.ToolTipText = value;
		}
	}

	public bool InsertFileButtonVisible
	{
		set
		{
			if (DesignMode)
			{
				 return;
			}

			tbInsertFile.Visible = value;
		}
	}

	public bool InsertFileMenuEnabled
	{
		set
		{
			if (DesignMode)
			{
				 return;
			}

			mnuInsertFile.Enabled = value;
		}
	}

	public bool SelectAllButtonVisible
	{
		set
		{
			if (DesignMode)
			{
				 return;
			}

			tbSelectAll.Visible = value;
		}
	}

	public bool SelectAllButtonEnabled
	{
		set
		{
			if (DesignMode)
			{
				 return;
			}

			tbSelectAll.Enabled = value;
		}
	}

	public bool SelectConvertedCodeMenuEnabled
	{
		set
		{
			if (DesignMode)
			{
				 return;
			}

			mnuSelectConvertedCode.Enabled = value;
		}
	}

	public bool SaveButtonVisible
	{
		set
		{
			if (DesignMode)
			{
				 return;
			}

			tbSave.Visible = value;
		}
	}

	public bool SaveButtonEnabled
	{
		set
		{
			if (DesignMode)
			{
				 return;
			}

			tbSave.Enabled = value;
		}
	}

	public bool SaveMenuEnabled
	{
		set
		{
			if (DesignMode)
			{
				 return;
			}

			mnuSave.Enabled = value;
		}
	}

	public bool FindButtonVisible
	{
		set
		{
			if (DesignMode)
			{
				 return;
			}

			tbFind.Visible = value;
		}
	}

	public bool FindButtonEnabled
	{
		set
		{
			if (DesignMode)
			{
				 return;
			}

			tbFind.Enabled = value;
		}
	}

	public bool FindMenuEnabled
	{
		set
		{
			if (DesignMode)
			{
				 return;
			}

			mnuFind.Enabled = value;
		}
	}

	public bool FindAgainMenuEnabled
	{
		set
		{
			if (DesignMode)
			{
				 return;
			}

			mnuFindAgain.Enabled = value;
		}
	}

	public bool ConversionGroupsEnabled
	{
		set
		{
			if (DesignMode)
			{
				 return;
			}

			tbGroups.Visible = value;
			mnuConversionGroups.Enabled = value;
			if (value)
			{
				mnuConvertGroup.Enabled = mnuConvertGroup.DropDownItems.Count > 0;
			}
			else
			{
				mnuConvertGroup.Enabled = false;
			}
		}
	}

	public bool EditCommandsEnabled
	{
		set
		{
			if (DesignMode)
			{
				 return;
			}

			mnuCut.Enabled = value;
			mnuCopy.Enabled = value;
			mnuPaste.Enabled = value;
			mnuUndo.Enabled = value;
		}
	}

	public bool OutputHeaderFilesOnly
	{
		get
		{
			return outputHeaderFilesOnly;
		}
		set
		{
			outputHeaderFilesOnly = value;
		}
	}

	private CoreNativeLayer outputLanguage = CoreNativeLayer.CLI;
	public CoreNativeLayer OutputLanguage
	{
		get
		{
			return outputLanguage;
		}
		set
		{
			outputLanguage = value;
		}
	}

	public void SelectOutputLanguage()
	{
		for (int i = 0; i < cboOutputLanguage.Items.Count; i++)
		{
			bool flag;
			if (outputLanguage == CoreNativeLayer.CLI)
			{
				flag = cboOutputLanguage.Items[i].ToString() == CppCliItem;
			}
			else if (outputLanguage == CoreNativeLayer.CX)
			{
				flag = cboOutputLanguage.Items[i].ToString() == CppCxItem;
			}
			else
			{
				flag = cboOutputLanguage.Items[i].ToString() == NativeCppItem;
			}

			if (flag)
			{
				cboOutputLanguage.SelectedIndex = i;
				break;
			}
		}
	}

	private void SelectOutputStructure()
	{
		for (int i = 0; i < cboOutputStructure.Items.Count; i++)
		{
			bool flag;
			if (outputHeaderFilesOnly)
			{
				flag = cboOutputStructure.Items[i].ToString() == HeaderFilesOnlyItem;
			}
			else
			{
				flag = cboOutputStructure.Items[i].ToString() != HeaderFilesOnlyItem;
			}

			if (flag)
			{
				cboOutputStructure.SelectedIndex = i;
				break;
			}
		}
	}

	private void toolStrip1_DoubleClick(object sender, EventArgs e)
	{
		if (DesignMode)
		{
			return;
		}

		if (ConversionDiagnostics.Enabled)
		{
			if (MessageBox.Show(this, "Leave diagnostics mode?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				ConversionDiagnostics.Enabled = false;
			}
		}
		else if (toolbarDoubleClicked)
		{
			if (MessageBox.Show(this, "Enter diagnostics mode?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				ConversionDiagnostics.Enabled = true;
			}
		}
		else
		{
			toolbarDoubleClicked = true;
		}
	}

	private void mnuExportSettingsToBackupFile_Click(object sender, EventArgs e)
	{
		if (DesignMode)
		{
			return;
		}

		DorbevoSettings.ExportToBackupFile();
	}

	private void mnuImportSettingsFromBackupFile_Click(object sender, EventArgs e)
	{
		if (DesignMode)
		{
			return;
		}

		if (ImportSettingsClicked != null)
		{
			ImportSettingsClicked();
		}
	}

	private void mnuUpdates_Click(object sender, EventArgs e)
	{
		if (DesignMode)
		{
			 return;
		}

		_g20._g45(false);
	}

	public event MenuAndToolbarEvent SaveClicked;

	public event MenuAndToolbarEvent ConvertClicked;

	public event MenuAndToolbarEvent ConvertProjectClicked;

	public event MenuAndToolbarEvent ConvertSnippetClicked;

	public event MenuAndToolbarEvent ConvertFolderClicked;

	public event MenuAndToolbarEvent QuickFolderConvertClicked;

	public event MenuAndToolbarEvent SelectAllClicked;

	public event MenuAndToolbarEvent HelpForCurrentTabClicked;

	public event MenuAndToolbarEvent HelpContentsClicked;

	public event MenuAndToolbarEvent ConversionGroupsClicked;

	public event MenuAndToolbarEvent ClearClicked;

	public event MenuAndToolbarEvent InsertFileClicked;

	public event MenuAndToolbarEvent FindClicked;

	public event MenuAndToolbarEvent FindAgainClicked;

	public event MenuAndToolbarEvent OutputLanguageChanged;

	public event MenuAndToolbarEvent OutputStructureChanged;

	public event MenuAndToolbarEvent OptionsClicked;

	public event MenuAndToolbarEvent ExitClicked;

	public event MenuAndToolbarEvent CutClicked;

	public event MenuAndToolbarEvent CopyClicked;

	public event MenuAndToolbarEvent PasteClicked;

	public event MenuAndToolbarEvent UndoClicked;

	public event MenuAndToolbarEvent AboutClicked;

	public event MenuAndToolbarEvent ImportSettingsClicked;

	/// <summary>
	/// Help > Enter Registration Code...: the host shows the order or registration-code dialog.
	/// </summary>
	public event MenuAndToolbarEvent RegisterClicked;

	private void toolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
	{
		if (DesignMode)
		{
			 return;
		}

		if (e.ClickedItem == tbConvert && ConvertClicked != null)
		{
			 ConvertClicked();
		}
		else if (e.ClickedItem == tbSelectAll && SelectAllClicked != null)
		{
			 SelectAllClicked();
		}
		else if (e.ClickedItem == tbHelp && HelpForCurrentTabClicked != null)
		{
			 HelpForCurrentTabClicked();
		}
		else if (e.ClickedItem == tbGroups && ConversionGroupsClicked != null)
		{
			 ConversionGroupsClicked();
		}
		else if (e.ClickedItem == tbClear && ClearClicked != null)
		{
			 ClearClicked();
		}
		else if (e.ClickedItem == tbInsertFile && InsertFileClicked != null)
		{
			 InsertFileClicked();
		}
		else if (e.ClickedItem == tbSave && SaveClicked != null)
		{
			 SaveClicked();
		}
		else if (e.ClickedItem == tbFind && FindClicked != null)
		{
			 FindClicked();
		}
		else if (e.ClickedItem == tbOptions && OptionsClicked != null)
		{
			 OptionsClicked();
		}
	}

	private void mnuSave_Click(object sender, EventArgs e)
	{
		if (DesignMode)
		{
			 return;
		}

		if (SaveClicked != null)
		{
			 SaveClicked();
		}
	}

	private void mnuExit_Click(object sender, EventArgs e)
	{
		if (DesignMode)
		{
			 return;
		}

		if (ExitClicked != null)
		{
			 ExitClicked();
		}
	}

	private void mnuCut_Click(object sender, EventArgs e)
	{
		if (DesignMode)
		{
			 return;
		}

		if (CutClicked != null)
		{
			 CutClicked();
		}
	}

	private void mnuCopy_Click(object sender, EventArgs e)
	{
		if (DesignMode)
		{
			 return;
		}

		if (CopyClicked != null)
		{
			 CopyClicked();
		}
	}

	private void mnuPaste_Click(object sender, EventArgs e)
	{
		if (DesignMode)
		{
			 return;
		}

		if (PasteClicked != null)
		{
			 PasteClicked();
		}
	}

	private void mnuUndo_Click(object sender, EventArgs e)
	{
		if (DesignMode)
		{
			 return;
		}

		if (UndoClicked != null)
		{
			 UndoClicked();
		}
	}

	private void mnuClear_Click(object sender, EventArgs e)
	{
		if (DesignMode)
		{
			 return;
		}

		if (ClearClicked != null)
		{
			 ClearClicked();
		}
	}

	private void mnuSelectConvertedCode_Click(object sender, EventArgs e)
	{
		if (DesignMode)
		{
			 return;
		}

		if (SelectAllClicked != null)
		{
			 SelectAllClicked();
		}
	}

	private void mnuInsertFile_Click(object sender, EventArgs e)
	{
		if (DesignMode)
		{
			 return;
		}

		if (InsertFileClicked != null)
		{
			 InsertFileClicked();
		}
	}

	private void mnuFind_Click(object sender, EventArgs e)
	{
		if (DesignMode)
		{
			 return;
		}

		if (FindClicked != null)
		{
			 FindClicked();
		}
	}

	private void mnuFindAgain_Click(object sender, EventArgs e)
	{
		if (DesignMode)
		{
			 return;
		}

		if (FindAgainClicked != null)
		{
			 FindAgainClicked();
		}
	}

	private void mnuOptions_Click(object sender, EventArgs e)
	{
		if (DesignMode)
		{
			 return;
		}

		if (OptionsClicked != null)
		{
			 OptionsClicked();
		}
	}

	private void mnuConversionGroups_Click(object sender, EventArgs e)
	{
		if (DesignMode)
		{
			 return;
		}

		if (ConversionGroupsClicked != null)
		{
			 ConversionGroupsClicked();
		}
	}

	private void mnuConvertProject_Click(object sender, EventArgs e)
	{
		if (DesignMode)
		{
			 return;
		}

		if (ConvertProjectClicked != null)
		{
			 ConvertProjectClicked();
		}
	}

	private void mnuConvertSnippet_Click(object sender, EventArgs e)
	{
		if (DesignMode)
		{
			 return;
		}

		if (ConvertSnippetClicked != null)
		{
			 ConvertSnippetClicked();
		}
	}

	private void mnuConvertASPSnippet_Click(object sender, EventArgs e)
	{
		if (DesignMode)
		{
			 return;
		}

		if (ConvertSnippetClicked != null)
		{
			 ConvertSnippetClicked();
		}
	}

	private void mnuConvertFolder_Click(object sender, EventArgs e)
	{
		if (DesignMode)
		{
			 return;
		}

		if (ConvertFolderClicked != null)
		{
			 ConvertFolderClicked();
		}
	}

	private void mnuQuickFolderConvert_Click(object sender, EventArgs e)
	{
		if (DesignMode)
		{
			 return;
		}

		if (QuickFolderConvertClicked != null)
		{
			 QuickFolderConvertClicked();
		}
	}

	private void mnuHelpContents_Click(object sender, EventArgs e)
	{
		if (DesignMode)
		{
			 return;
		}

		if (HelpContentsClicked != null)
		{
			 HelpContentsClicked();
		}
	}

	private void mnuAbout_Click(object sender, EventArgs e)
	{
		if (DesignMode)
		{
			 return;
		}

		if (AboutClicked != null)
		{
			 AboutClicked();
		}
	}

	public void LoadConversionGroups(EventHandler groupClickHandler)
	{
		if (DesignMode)
		{
			 return;
		}

		bool flag = false;
		mnuConvertGroup.DropDownItems.Clear();
		List<string> list = DorbevoSettings.SortedProjectGroups;
		for (int i = 0; i < list.Count; i++)
		{
			mnuConvertGroup.DropDownItems.Add(list[i], (Image)null, groupClickHandler);
			flag = true;
		}
		mnuConvertGroup.Enabled = flag;
	}

	private void cboOutputStructure_SelectedIndexChanged(object sender, EventArgs e)
	{
		if (DesignMode)
		{
			 return;
		}

		if (cboOutputStructure.SelectedItem.ToString() == HeaderFilesOnlyItem)
		{
			outputHeaderFilesOnly = true;
		}
		else
		{
			outputHeaderFilesOnly = false;
		}
		DorbevoSettings.SetUserValue(OutputHeaderFilesOnlySetting, outputHeaderFilesOnly.ToString());

		if (OutputStructureChanged != null)
		{
			 OutputStructureChanged();
		}
	}

	private void cboOutputLanguage_SelectedIndexChanged(object sender, EventArgs e)
	{
		if (DesignMode)
		{
			 return;
		}

		if (cboOutputLanguage.SelectedItem.ToString() == CppCliItem)
		{
			outputLanguage = CoreNativeLayer.CLI;
		}
		else if (cboOutputLanguage.SelectedItem.ToString() == CppCxItem)
		{
			outputLanguage = CoreNativeLayer.CX;
		}
		else
		{
			outputLanguage = CoreNativeLayer.Native;
		}
		DorbevoSettings.SetOptionValue(OutputLanguageSetting, outputLanguage.ToString());

		if (OutputLanguageChanged != null)
		{
			 OutputLanguageChanged();
		}
	}

	private void mnuOrderStandardEdition_Click(object sender, EventArgs e)
	{
		if (DesignMode)
		{
			 return;
		}

		OpenOrderPage();
	}

	private void mnuEnterRegistrationCode_Click(object sender, EventArgs e)
	{
		if (DesignMode)
		{
			 return;
		}

		if (RegisterClicked != null)
		{
			RegisterClicked();
		}
	}

	private void mnuVisitUsOnFacebook_Click(object sender, EventArgs e)
	{
		if (DesignMode)
		{
			 return;
		}

		Process.Start(_g20.VendorSite);
	}

	private void mnuWebSite_Click(object sender, EventArgs e)
	{
		if (DesignMode)
		{
			 return;
		}

		Process.Start(_g20.VendorSite);
	}

	private void mnuContactSupport_Click(object sender, EventArgs e)
	{
		Process.Start(_g20.VendorSite + "/Support.html");
	}

	private void tbPurchaseStandard_Click(object sender, EventArgs e)
	{
		if (DesignMode)
		{
			return;
		}

		OpenOrderPage();
	}

	private ToolStripMenuItem mnuSamples;

	/// <summary>
	/// Adds a sample to the Samples submenu of the Convert menu, which is made on the first call
	/// (the free edition lists its samples there).
	/// </summary>
	internal void AddSampleMenuItem(string text, EventHandler click)
	{
		if (mnuSamples == null)
		{
			mnuSamples = new ToolStripMenuItem("Sa&mples");
			mnuSamples.Name = "mnuSamples";
			toolStripMenuItem4.DropDownItems.Add(mnuSamples);
		}
		mnuSamples.DropDownItems.Add(text, null, click);
	}

	private void OpenOrderPage()
	{
		Process.Start(_g20.VendorSite + "/Order/Order.htm");
	}

	/// <summary>
	/// Reads the output language and structure from the settings again and shows them, after the
	/// settings were replaced (File > Import Settings from Backup File).
	/// </summary>
	internal void ReloadOutputChoices()
	{
		outputLanguage = (CoreNativeLayer)Enum.Parse(typeof(CoreNativeLayer), DorbevoSettings.GetOptionValue(OutputLanguageSetting, CoreNativeLayer.Native.ToString()));
		SelectOutputLanguage();

		outputHeaderFilesOnly = Convert.ToBoolean(DorbevoSettings.GetUserValue(OutputHeaderFilesOnlySetting, "false"));
		SelectOutputStructure();
	}

}

/// <summary>
/// The handler of every menu and toolbar event of MenuAndToolbarControl; the host form subscribes
/// to the events it handles.
/// </summary>
internal delegate void MenuAndToolbarEvent();
