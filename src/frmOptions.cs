/*
 * Provides the modal options dialog for the converter, with one tab per group of settings. The
 * constructor builds the controls, copies the current values from the static holders
 * ConverterSettings, OptionsManager and AssemblyTypeHelper into the checkboxes and text boxes, and
 * prepares the grid controls. It then blocks in ShowDialog until the form closes. cmdOK_Click
 * validates, has each embedded user control store its own part, writes the simple values back, and
 * only then sets m_blnOk. The constructor returns m_blnOk to the caller through its out parameter.
 */
using System;
using System.Windows.Forms;
using CSToCPlusPlus;
using ctlRenamingToken = CSToCPlusPlusConverter.GUIEngine.ctlRenamingToken;
using ctlHeaderFileGuards = CSToCPlusPlusConverter.GUIEngine.ctlHeaderFileGuards;
using ctlNativeEnumValueRenaming = CSToCPlusPlusConverter.GUIEngine.ctlNativeEnumValueRenaming;
using ctlNativePropertyOptions = CSToCPlusPlusConverter.GUIEngine.ctlNativePropertyOptions;
using ctlNativeStringConversion = CSToCPlusPlusConverter.GUIEngine.ctlNativeStringConversion;
using ctlNativeStringLiterals = CSToCPlusPlusConverter.GUIEngine.ctlNativeStringLiterals;

/// <summary>
/// Each checkbox loaded in the constructor is written back in cmdOK_Click from the same setting, so
/// adding an option means adding a line in both places.
/// </summary>
internal class frmOptions : Form
{
	/// <summary>
	/// Set to true only as the last step of a fully successful cmdOK_Click. Closing through Cancel,
	/// the title bar, or an early return leaves it false.
	/// </summary>
	private bool m_blnOk = false;

	private System.Windows.Forms.Button cmdOK;
	private System.Windows.Forms.Button cmdCancel;
	private System.Windows.Forms.TabControl tabControl1;
	private System.Windows.Forms.TabPage tabFormatting;
	private System.Windows.Forms.LinkLabel linkCodeFormattingOptionsHelp;
	private System.Windows.Forms.TabPage tabCustomReplacements;
	private System.Windows.Forms.LinkLabel linkCustomReplacements;
	private System.Windows.Forms.TabPage tabMisc;
	private System.Windows.Forms.LinkLabel linkMiscHelp;
	private System.Windows.Forms.TextBox txtCodeInCommentsTag;
	private System.Windows.Forms.Label label5;
	/// <summary>
	/// Dispose releases this container only when it is not null.
	/// </summary>
	private System.ComponentModel.IContainer components = null;
	private ctlBraces ctlBraces1;
	private ctlIndentation ctlIndentation1;
	private ctlCustomStringReplacements ctlCustomStringReplacements1;
	private System.Windows.Forms.TabPage tabCPlus11Features;
	private System.Windows.Forms.LinkLabel linkCPlus11FeaturesHelp;
	private System.Windows.Forms.CheckBox chkConvertToConstexpr;
	private System.Windows.Forms.CheckBox chkConvertToRangeFor;
	private System.Windows.Forms.CheckBox chkUseNullptrForNativeOutput;
	private System.Windows.Forms.CheckBox chkConvertToCPlus11InferredTyping;
	private System.Windows.Forms.CheckBox chkConvertToCPlus11Lambdas;
	private System.Windows.Forms.CheckBox chkStrongEnums;
	private System.Windows.Forms.CheckBox chkPreserveSameClassConstructorChaining;
	private System.Windows.Forms.CheckBox chkPreserveVerbatimStringLiterals;
	private System.Windows.Forms.CheckBox chkAllowInClassMemberInitialization;
	private System.Windows.Forms.CheckBox chkUseOverrideAndFinalSpecifiers;
	private System.Windows.Forms.CheckBox chkBypassAssemblyResolutionDialogs;
	private System.Windows.Forms.TextBox txtFileSuffix;
	private System.Windows.Forms.Label label4;
	private System.Windows.Forms.TabPage tabOverrideTypeHandling;
	private ctlCPlusTargetTypeOverrides ctlCPlusTargetTypeOverrides1;
	private System.Windows.Forms.LinkLabel linkOverrideTypeHandling;
	private System.Windows.Forms.CheckBox chkOmitNamespaces;
	private System.Windows.Forms.CheckBox chkUseBraceInitializersForCollections;
	private System.Windows.Forms.CheckBox chkConvertDictionaryToUnorderedMap;
	private System.Windows.Forms.TextBox txtOmitFromConversionTokens;
	private System.Windows.Forms.Label label6;
	private System.Windows.Forms.TextBox txtCopyUnconvertedTokens;
	private System.Windows.Forms.Label label7;
	private System.Windows.Forms.CheckBox chkUseForwardClassDeclarations;
	private ctlHeaderFileGuards ctlHeaderFileGuards1;
	private ctlConversionOfRegionToCPlus ctlConversionOfRegionToCPlus1;
	private System.Windows.Forms.CheckBox chkAddIncludeStatementsForMissingTypes;
	private System.Windows.Forms.TabPage tabCustomTypeAndMemberReplacements;
	private ctlTypeAndMemberReplacements ctlTypeAndMemberReplacements1;
	private System.Windows.Forms.LinkLabel linkCustomMemberReplacements;
	private System.Windows.Forms.CheckBox chkMoveNestedTypesToBeginningOfClass;
	private ctlRenamingToken ctlRenamingToken1;
	private System.Windows.Forms.CheckBox chkKeepTemplateClassImplementationsWithinHeaderFiles;
	private ctlSpacingOptions ctlSpacingOptions1;
	private System.Windows.Forms.TabPage tabNativeOptions;
	private ctlNativeEnumValueRenaming ctlNativeEnumValueRenaming1;
	private ctlNativeStringLiterals ctlNativeStringLiterals1;
	private ctlCPlusTargetSmartPointers ctlCPlusTargetSmartPointers1;
	private ctlNativePropertyOptions ctlNativePropertyOptions1;
	private ctlNativeStringConversion ctlNativeStringConversion1;
	private System.Windows.Forms.LinkLabel linkNativeOptions;
	private System.Windows.Forms.CheckBox chkBoostForEach;
	private System.Windows.Forms.CheckBox chkConvertArraysToVectors;
	private System.Windows.Forms.CheckBox chkIncludeStdafx;
	private System.Windows.Forms.CheckBox chkKeepNamesForPureVirtualParameters;
	private System.Windows.Forms.CheckBox chkUseSpacesInNestedGenericLists;
	private System.Windows.Forms.TabPage tabMessages;
	private System.Windows.Forms.LinkLabel linkMessages;
	private ctlMessageActivation ctlMessageActivation1;
	private System.Windows.Forms.CheckBox chkRemoveUsingSystemStatements;
	private ctlOutputEncoding ctlOutputEncoding1;
	private ctlPlacementOfPointers ctlPlacementOfPointers1;

	/// <summary>
	/// Local constructor
	/// </summary>
	/// <param name="blnOk">true when the dialog was closed with OK</param>
	internal frmOptions(out bool blnOk)
	{
		// Must come first: it creates every control field, and all the calls below would hit null
		// references without it.
		InitializeComponent();

		// Runs after InitializeComponent so that whatever size it restores is not overwritten by
		// the designer's ClientSize of 788x498.
		FormFormatting.RestoreFormSize(this);

		// The title is set here because InitializeComponent never assigns the form's Text.
		Text = "C# to C++ Converter Options";

		// The grid controls are filled before the dialog is shown; only the type and member
		// replacements grid is handed this form.
		this.ctlTypeAndMemberReplacements1.SetGrid(this);
		this.ctlCustomStringReplacements1.Init();
		this.ctlMessageActivation1.SetGrid();
		this.ctlOutputEncoding1.SetGrid();

		//C++11 Features tab
		this.chkConvertToCPlus11Lambdas.Checked = ConverterSettings.ConvertToLambdas;
		// Each checkbox simply mirrors one static setting; nothing is validated while loading.
		this.chkConvertToCPlus11InferredTyping.Checked = ConverterSettings.ConvertToCPlusInferredTyping;
		this.chkUseNullptrForNativeOutput.Checked = ConverterSettings.UseNullPtr;
		this.chkConvertToRangeFor.Checked = ConverterSettings.ConvertToRangeForLoops;
		this.chkConvertToConstexpr.Checked = ConverterSettings.UseConstexpr;
		this.chkStrongEnums.Checked = ConverterSettings.UseStrongEnums;
		this.chkPreserveSameClassConstructorChaining.Checked = ConverterSettings.PreserveChainedConstructors;
		this.chkPreserveVerbatimStringLiterals.Checked = ConverterSettings.PreserveVerbatimStringLiterals;
		this.chkAllowInClassMemberInitialization.Checked = ConverterSettings.AllowInClassInitialization;
		this.chkUseOverrideAndFinalSpecifiers.Checked = ConverterSettings.UseOverrideAndFinal;
		this.chkUseBraceInitializersForCollections.Checked = ConverterSettings.UseBraceInitializersForCollections;
		this.chkConvertDictionaryToUnorderedMap.Checked = ConverterSettings.UseUnorderedMapForDictionary;

		//Native Output tab
		this.chkBoostForEach.Checked = ConverterSettings.UseBoostForeach;
		this.chkConvertArraysToVectors.Checked = ConverterSettings.ConvertArraysToVectors;
		this.chkUseSpacesInNestedGenericLists.Checked = ConverterSettings.UseSpacesInNestedGenericLists;
		this.chkRemoveUsingSystemStatements.Checked = ConverterSettings.RemoveUsingSystemStatements;

		// Misc Tab
		this.chkKeepTemplateClassImplementationsWithinHeaderFiles.Checked = ConverterSettings.KeepTemplateClassImplementationWithinHeaderFile;
		this.chkUseForwardClassDeclarations.Checked = ConverterSettings.UseForwardClassDeclarations;
		this.chkAddIncludeStatementsForMissingTypes.Checked = ConverterSettings.AddIncludesForAddedTypes;
		this.chkIncludeStdafx.Checked = ConverterSettings.AddIncludeStdAfx;
		// This value lives on AssemblyTypeHelper rather than ConverterSettings, and cmdOK_Click
		// writes it back to the same place.
		this.chkBypassAssemblyResolutionDialogs.Checked = AssemblyTypeHelper.BypassAssemblyResolutionDialogs;
		this.chkOmitNamespaces.Checked = ConverterSettings.OmitNamespaces;
		this.chkMoveNestedTypesToBeginningOfClass.Checked = ConverterSettings.MoveNestedTypesToBeginningOfClass;
		this.chkKeepNamesForPureVirtualParameters.Checked = ConverterSettings.KeepPureVirtualParameterNames;
		this.txtFileSuffix.Text = ConverterSettings.FileSuffix;
		// The text values are shown untrimmed; trimming happens only when OK saves them.
		this.txtOmitFromConversionTokens.Text = OptionsManager.OmitFromUpgradeString;
		this.txtCopyUnconvertedTokens.Text = OptionsManager.CopyUnconvertedPathsString;
		this.txtCodeInCommentsTag.Text = OptionsManager.CommentTag;

		//Display modal form
		this.ShowDialog(AppUI.MainForm);
		// ShowDialog blocks until the form closes, so m_blnOk is read only after the OK or Cancel
		// handler has finished.
		blnOk = this.m_blnOk;

	}//Load

	/// <summary>
	/// Dispose removes memory allocations for all
	/// controls placed on the form
	/// </summary>
	/// <param name="disposing"></param>
	protected override void Dispose(bool disposing)
	{
		// Standard disposal pattern: managed components are released only on an explicit Dispose,
		// then the base form cleans up its controls.
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);

	}//Dispose

	/// <summary>
	/// Builds the whole layout between SuspendLayout and ResumeLayout. The order of Controls.Add on
	/// tabControl1 sets the tab order, from Code Formatting first to Misc last. Each tab has a
	/// 16x16 help LinkLabel at (739, 401), anchored bottom-right, wired to one of the link handlers
	/// below. cmdCancel carries DialogResult.Cancel, while cmdOK has none, so OK closes only when
	/// its handler reaches Close. The "&amp;&amp;" in a tab caption displays as a single ampersand,
	/// because a lone one marks a mnemonic.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmOptions));
		this.cmdOK = new System.Windows.Forms.Button();
		this.cmdCancel = new System.Windows.Forms.Button();
		this.tabControl1 = new System.Windows.Forms.TabControl();
		this.tabFormatting = new System.Windows.Forms.TabPage();
		this.ctlSpacingOptions1 = new ctlSpacingOptions();
		this.ctlRenamingToken1 = new ctlRenamingToken();
		this.ctlConversionOfRegionToCPlus1 = new ctlConversionOfRegionToCPlus();
		this.ctlPlacementOfPointers1 = new ctlPlacementOfPointers();
		this.ctlIndentation1 = new ctlIndentation();
		this.ctlBraces1 = new ctlBraces();
		this.linkCodeFormattingOptionsHelp = new System.Windows.Forms.LinkLabel();
		this.tabCustomTypeAndMemberReplacements = new System.Windows.Forms.TabPage();
		this.ctlTypeAndMemberReplacements1 = new ctlTypeAndMemberReplacements();
		this.linkCustomMemberReplacements = new System.Windows.Forms.LinkLabel();
		this.tabCustomReplacements = new System.Windows.Forms.TabPage();
		this.ctlCustomStringReplacements1 = new ctlCustomStringReplacements();
		this.linkCustomReplacements = new System.Windows.Forms.LinkLabel();
		this.tabCPlus11Features = new System.Windows.Forms.TabPage();
		this.chkConvertDictionaryToUnorderedMap = new System.Windows.Forms.CheckBox();
		this.chkUseBraceInitializersForCollections = new System.Windows.Forms.CheckBox();
		this.chkUseOverrideAndFinalSpecifiers = new System.Windows.Forms.CheckBox();
		this.chkAllowInClassMemberInitialization = new System.Windows.Forms.CheckBox();
		this.chkPreserveVerbatimStringLiterals = new System.Windows.Forms.CheckBox();
		this.chkPreserveSameClassConstructorChaining = new System.Windows.Forms.CheckBox();
		this.chkStrongEnums = new System.Windows.Forms.CheckBox();
		this.chkConvertToConstexpr = new System.Windows.Forms.CheckBox();
		this.chkConvertToRangeFor = new System.Windows.Forms.CheckBox();
		this.chkUseNullptrForNativeOutput = new System.Windows.Forms.CheckBox();
		this.chkConvertToCPlus11InferredTyping = new System.Windows.Forms.CheckBox();
		this.chkConvertToCPlus11Lambdas = new System.Windows.Forms.CheckBox();
		this.linkCPlus11FeaturesHelp = new System.Windows.Forms.LinkLabel();
		this.tabOverrideTypeHandling = new System.Windows.Forms.TabPage();
		this.linkOverrideTypeHandling = new System.Windows.Forms.LinkLabel();
		this.ctlCPlusTargetTypeOverrides1 = new ctlCPlusTargetTypeOverrides();
		this.tabNativeOptions = new System.Windows.Forms.TabPage();
		this.chkRemoveUsingSystemStatements = new System.Windows.Forms.CheckBox();
		this.chkUseSpacesInNestedGenericLists = new System.Windows.Forms.CheckBox();
		this.chkBoostForEach = new System.Windows.Forms.CheckBox();
		this.chkConvertArraysToVectors = new System.Windows.Forms.CheckBox();
		this.linkNativeOptions = new System.Windows.Forms.LinkLabel();
		this.ctlNativeEnumValueRenaming1 = new ctlNativeEnumValueRenaming();
		this.ctlNativeStringLiterals1 = new ctlNativeStringLiterals();
		this.ctlCPlusTargetSmartPointers1 = new ctlCPlusTargetSmartPointers();
		this.ctlNativePropertyOptions1 = new ctlNativePropertyOptions();
		this.ctlNativeStringConversion1 = new ctlNativeStringConversion();
		this.tabMessages = new System.Windows.Forms.TabPage();
		this.linkMessages = new System.Windows.Forms.LinkLabel();
		this.ctlMessageActivation1 = new ctlMessageActivation();
		this.tabMisc = new System.Windows.Forms.TabPage();
		this.chkKeepNamesForPureVirtualParameters = new System.Windows.Forms.CheckBox();
		this.chkIncludeStdafx = new System.Windows.Forms.CheckBox();
		this.chkKeepTemplateClassImplementationsWithinHeaderFiles = new System.Windows.Forms.CheckBox();
		this.chkMoveNestedTypesToBeginningOfClass = new System.Windows.Forms.CheckBox();
		this.chkAddIncludeStatementsForMissingTypes = new System.Windows.Forms.CheckBox();
		this.chkUseForwardClassDeclarations = new System.Windows.Forms.CheckBox();
		this.txtCopyUnconvertedTokens = new System.Windows.Forms.TextBox();
		this.label7 = new System.Windows.Forms.Label();
		this.txtOmitFromConversionTokens = new System.Windows.Forms.TextBox();
		this.label6 = new System.Windows.Forms.Label();
		this.chkOmitNamespaces = new System.Windows.Forms.CheckBox();
		this.txtFileSuffix = new System.Windows.Forms.TextBox();
		this.label4 = new System.Windows.Forms.Label();
		this.chkBypassAssemblyResolutionDialogs = new System.Windows.Forms.CheckBox();
		this.linkMiscHelp = new System.Windows.Forms.LinkLabel();
		this.txtCodeInCommentsTag = new System.Windows.Forms.TextBox();
		this.label5 = new System.Windows.Forms.Label();
		this.ctlHeaderFileGuards1 = new ctlHeaderFileGuards();
		this.ctlOutputEncoding1 = new ctlOutputEncoding();
		this.tabControl1.SuspendLayout();
		this.tabFormatting.SuspendLayout();
		this.tabCustomTypeAndMemberReplacements.SuspendLayout();
		this.tabCustomReplacements.SuspendLayout();
		this.tabCPlus11Features.SuspendLayout();
		this.tabOverrideTypeHandling.SuspendLayout();
		this.tabNativeOptions.SuspendLayout();
		this.tabMessages.SuspendLayout();
		this.tabMisc.SuspendLayout();
		this.SuspendLayout();
		// 
		// cmdOK
		// 
		this.cmdOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		this.cmdOK.Location = new System.Drawing.Point(626, 466);
		this.cmdOK.Name = "cmdOK";
		this.cmdOK.Size = new System.Drawing.Size(75, 23);
		this.cmdOK.TabIndex = 20;
		this.cmdOK.Text = "OK";
		this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
		// 
		// cmdCancel
		// 
		this.cmdCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.cmdCancel.Location = new System.Drawing.Point(706, 466);
		this.cmdCancel.Name = "cmdCancel";
		this.cmdCancel.Size = new System.Drawing.Size(75, 23);
		this.cmdCancel.TabIndex = 21;
		this.cmdCancel.Text = "Cancel";
		this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
		// 
		// tabControl1
		// 
		this.tabControl1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.tabControl1.Controls.Add(this.tabFormatting);
		this.tabControl1.Controls.Add(this.tabCustomTypeAndMemberReplacements);
		this.tabControl1.Controls.Add(this.tabCustomReplacements);
		this.tabControl1.Controls.Add(this.tabCPlus11Features);
		this.tabControl1.Controls.Add(this.tabOverrideTypeHandling);
		this.tabControl1.Controls.Add(this.tabNativeOptions);
		this.tabControl1.Controls.Add(this.tabMessages);
		this.tabControl1.Controls.Add(this.tabMisc);
		this.tabControl1.Location = new System.Drawing.Point(8, 8);
		this.tabControl1.Name = "tabControl1";
		this.tabControl1.SelectedIndex = 0;
		this.tabControl1.Size = new System.Drawing.Size(773, 452);
		this.tabControl1.TabIndex = 25;
		// 
		// tabFormatting
		// 
		this.tabFormatting.Controls.Add(this.ctlSpacingOptions1);
		this.tabFormatting.Controls.Add(this.ctlRenamingToken1);
		this.tabFormatting.Controls.Add(this.ctlConversionOfRegionToCPlus1);
		this.tabFormatting.Controls.Add(this.ctlPlacementOfPointers1);
		this.tabFormatting.Controls.Add(this.ctlIndentation1);
		this.tabFormatting.Controls.Add(this.ctlBraces1);
		this.tabFormatting.Controls.Add(this.linkCodeFormattingOptionsHelp);
		this.tabFormatting.Location = new System.Drawing.Point(4, 22);
		this.tabFormatting.Name = "tabFormatting";
		this.tabFormatting.Size = new System.Drawing.Size(765, 426);
		this.tabFormatting.TabIndex = 2;
		this.tabFormatting.Text = "Code Formatting";
		this.tabFormatting.UseVisualStyleBackColor = true;
		// 
		// ctlSpacingOptions1
		// 
		this.ctlSpacingOptions1.Location = new System.Drawing.Point(379, 121);
		this.ctlSpacingOptions1.Name = "ctlSpacingOptions1";
		this.ctlSpacingOptions1.Size = new System.Drawing.Size(359, 276);
		this.ctlSpacingOptions1.TabIndex = 5;
		// 
		// ctlRenamingToken1
		// 
		this.ctlRenamingToken1.Location = new System.Drawing.Point(22, 273);
		this.ctlRenamingToken1.Name = "ctlRenamingToken1";
		this.ctlRenamingToken1.Size = new System.Drawing.Size(331, 60);
		this.ctlRenamingToken1.TabIndex = 2;
		// 
		// ctlConversionOfRegionToCPlus1
		// 
		this.ctlConversionOfRegionToCPlus1.Location = new System.Drawing.Point(379, 10);
		this.ctlConversionOfRegionToCPlus1.Name = "ctlConversionOfRegionToCPlus1";
		this.ctlConversionOfRegionToCPlus1.Size = new System.Drawing.Size(359, 105);
		this.ctlConversionOfRegionToCPlus1.TabIndex = 4;
		// 
		// ctlPlacementOfPointers1
		// 
		this.ctlPlacementOfPointers1.Location = new System.Drawing.Point(22, 337);
		this.ctlPlacementOfPointers1.Name = "ctlPlacementOfPointers1";
		this.ctlPlacementOfPointers1.Size = new System.Drawing.Size(331, 79);
		this.ctlPlacementOfPointers1.TabIndex = 3;
		// 
		// ctlIndentation1
		// 
		this.ctlIndentation1.Location = new System.Drawing.Point(22, 185);
		this.ctlIndentation1.Name = "ctlIndentation1";
		this.ctlIndentation1.Size = new System.Drawing.Size(331, 84);
		this.ctlIndentation1.TabIndex = 1;
		// 
		// ctlBraces1
		// 
		this.ctlBraces1.Location = new System.Drawing.Point(22, 10);
		this.ctlBraces1.Name = "ctlBraces1";
		this.ctlBraces1.Size = new System.Drawing.Size(331, 172);
		this.ctlBraces1.TabIndex = 0;
		// 
		// linkCodeFormattingOptionsHelp
		// 
		this.linkCodeFormattingOptionsHelp.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		this.linkCodeFormattingOptionsHelp.Image = (System.Drawing.Image)resources.GetObject("linkCodeFormattingOptionsHelp.Image");
		this.linkCodeFormattingOptionsHelp.Location = new System.Drawing.Point(739, 401);
		this.linkCodeFormattingOptionsHelp.Name = "linkCodeFormattingOptionsHelp";
		this.linkCodeFormattingOptionsHelp.Size = new System.Drawing.Size(16, 16);
		this.linkCodeFormattingOptionsHelp.TabIndex = 6;
		this.linkCodeFormattingOptionsHelp.Click += new System.EventHandler(this.linkCodeFormattingOptionsHelp_Click);
		// 
		// tabCustomTypeAndMemberReplacements
		// 
		this.tabCustomTypeAndMemberReplacements.Controls.Add(this.ctlTypeAndMemberReplacements1);
		this.tabCustomTypeAndMemberReplacements.Controls.Add(this.linkCustomMemberReplacements);
		this.tabCustomTypeAndMemberReplacements.Location = new System.Drawing.Point(4, 22);
		this.tabCustomTypeAndMemberReplacements.Name = "tabCustomTypeAndMemberReplacements";
		this.tabCustomTypeAndMemberReplacements.Size = new System.Drawing.Size(765, 426);
		this.tabCustomTypeAndMemberReplacements.TabIndex = 8;
		this.tabCustomTypeAndMemberReplacements.Text = "Type && Member Replacements";
		this.tabCustomTypeAndMemberReplacements.UseVisualStyleBackColor = true;
		// 
		// ctlTypeAndMemberReplacements1
		// 
		this.ctlTypeAndMemberReplacements1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.ctlTypeAndMemberReplacements1.Location = new System.Drawing.Point(4, 4);
		this.ctlTypeAndMemberReplacements1.Name = "ctlTypeAndMemberReplacements1";
		this.ctlTypeAndMemberReplacements1.Size = new System.Drawing.Size(760, 394);
		this.ctlTypeAndMemberReplacements1.TabIndex = 0;
		// 
		// linkCustomMemberReplacements
		// 
		this.linkCustomMemberReplacements.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		this.linkCustomMemberReplacements.Image = (System.Drawing.Image)resources.GetObject("linkCustomMemberReplacements.Image");
		this.linkCustomMemberReplacements.Location = new System.Drawing.Point(739, 401);
		this.linkCustomMemberReplacements.Name = "linkCustomMemberReplacements";
		this.linkCustomMemberReplacements.Size = new System.Drawing.Size(16, 16);
		this.linkCustomMemberReplacements.TabIndex = 1;
		this.linkCustomMemberReplacements.Click += new System.EventHandler(this.linkCustomMemberReplacements_Click);
		// 
		// tabCustomReplacements
		// 
		this.tabCustomReplacements.Controls.Add(this.ctlCustomStringReplacements1);
		this.tabCustomReplacements.Controls.Add(this.linkCustomReplacements);
		this.tabCustomReplacements.Location = new System.Drawing.Point(4, 22);
		this.tabCustomReplacements.Name = "tabCustomReplacements";
		this.tabCustomReplacements.Size = new System.Drawing.Size(765, 426);
		this.tabCustomReplacements.TabIndex = 4;
		this.tabCustomReplacements.Text = "String Replacements";
		this.tabCustomReplacements.UseVisualStyleBackColor = true;
		// 
		// ctlCustomStringReplacements1
		// 
		this.ctlCustomStringReplacements1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.ctlCustomStringReplacements1.Location = new System.Drawing.Point(4, 4);
		this.ctlCustomStringReplacements1.Name = "ctlCustomStringReplacements1";
		this.ctlCustomStringReplacements1.Size = new System.Drawing.Size(760, 394);
		this.ctlCustomStringReplacements1.TabIndex = 0;
		// 
		// linkCustomReplacements
		// 
		this.linkCustomReplacements.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		this.linkCustomReplacements.Image = (System.Drawing.Image)resources.GetObject("linkCustomReplacements.Image");
		this.linkCustomReplacements.Location = new System.Drawing.Point(739, 401);
		this.linkCustomReplacements.Name = "linkCustomReplacements";
		this.linkCustomReplacements.Size = new System.Drawing.Size(16, 16);
		this.linkCustomReplacements.TabIndex = 1;
		this.linkCustomReplacements.Click += new System.EventHandler(this.linkCustomReplacements_Click);
		// 
		// tabCPlus11Features
		// 
		this.tabCPlus11Features.Controls.Add(this.chkConvertDictionaryToUnorderedMap);
		this.tabCPlus11Features.Controls.Add(this.chkUseBraceInitializersForCollections);
		this.tabCPlus11Features.Controls.Add(this.chkUseOverrideAndFinalSpecifiers);
		this.tabCPlus11Features.Controls.Add(this.chkAllowInClassMemberInitialization);
		this.tabCPlus11Features.Controls.Add(this.chkPreserveVerbatimStringLiterals);
		this.tabCPlus11Features.Controls.Add(this.chkPreserveSameClassConstructorChaining);
		this.tabCPlus11Features.Controls.Add(this.chkStrongEnums);
		this.tabCPlus11Features.Controls.Add(this.chkConvertToConstexpr);
		this.tabCPlus11Features.Controls.Add(this.chkConvertToRangeFor);
		this.tabCPlus11Features.Controls.Add(this.chkUseNullptrForNativeOutput);
		this.tabCPlus11Features.Controls.Add(this.chkConvertToCPlus11InferredTyping);
		this.tabCPlus11Features.Controls.Add(this.chkConvertToCPlus11Lambdas);
		this.tabCPlus11Features.Controls.Add(this.linkCPlus11FeaturesHelp);
		this.tabCPlus11Features.Location = new System.Drawing.Point(4, 22);
		this.tabCPlus11Features.Name = "tabCPlus11Features";
		this.tabCPlus11Features.Size = new System.Drawing.Size(765, 426);
		this.tabCPlus11Features.TabIndex = 6;
		this.tabCPlus11Features.Text = "C++11 Features";
		this.tabCPlus11Features.UseVisualStyleBackColor = true;
		// 
		// chkConvertDictionaryToUnorderedMap
		// 
		this.chkConvertDictionaryToUnorderedMap.Location = new System.Drawing.Point(21, 242);
		this.chkConvertDictionaryToUnorderedMap.Name = "chkConvertDictionaryToUnorderedMap";
		this.chkConvertDictionaryToUnorderedMap.Size = new System.Drawing.Size(703, 20);
		this.chkConvertDictionaryToUnorderedMap.TabIndex = 11;
		this.chkConvertDictionaryToUnorderedMap.Text = "Convert .NET Dictionary to std::unordered_map - not applicable for C++/CLI or C++/CX output";
		// 
		// chkUseBraceInitializersForCollections
		// 
		this.chkUseBraceInitializersForCollections.Location = new System.Drawing.Point(21, 222);
		this.chkUseBraceInitializersForCollections.Name = "chkUseBraceInitializersForCollections";
		this.chkUseBraceInitializersForCollections.Size = new System.Drawing.Size(509, 20);
		this.chkUseBraceInitializersForCollections.TabIndex = 10;
		this.chkUseBraceInitializersForCollections.Text = "Use brace initializers for collections - not applicable for C++/CLI output";
		// 
		// chkUseOverrideAndFinalSpecifiers
		// 
		this.chkUseOverrideAndFinalSpecifiers.Location = new System.Drawing.Point(21, 102);
		this.chkUseOverrideAndFinalSpecifiers.Name = "chkUseOverrideAndFinalSpecifiers";
		this.chkUseOverrideAndFinalSpecifiers.Size = new System.Drawing.Size(651, 20);
		this.chkUseOverrideAndFinalSpecifiers.TabIndex = 4;
		this.chkUseOverrideAndFinalSpecifiers.Text = "Use the C++11 'override' and 'final' specifiers - not applicable for C++/CLI or C++/CX output";
		// 
		// chkAllowInClassMemberInitialization
		// 
		this.chkAllowInClassMemberInitialization.Location = new System.Drawing.Point(21, 202);
		this.chkAllowInClassMemberInitialization.Name = "chkAllowInClassMemberInitialization";
		this.chkAllowInClassMemberInitialization.Size = new System.Drawing.Size(464, 20);
		this.chkAllowInClassMemberInitialization.TabIndex = 9;
		this.chkAllowInClassMemberInitialization.Text = "Allow in-class initialization of non static/const/integral members";
		// 
		// chkPreserveVerbatimStringLiterals
		// 
		this.chkPreserveVerbatimStringLiterals.Location = new System.Drawing.Point(21, 182);
		this.chkPreserveVerbatimStringLiterals.Name = "chkPreserveVerbatimStringLiterals";
		this.chkPreserveVerbatimStringLiterals.Size = new System.Drawing.Size(492, 20);
		this.chkPreserveVerbatimStringLiterals.TabIndex = 8;
		this.chkPreserveVerbatimStringLiterals.Text = "Preserve verbatim string literals (convert to C++11 raw string literals)";
		// 
		// chkPreserveSameClassConstructorChaining
		// 
		this.chkPreserveSameClassConstructorChaining.Location = new System.Drawing.Point(21, 162);
		this.chkPreserveSameClassConstructorChaining.Name = "chkPreserveSameClassConstructorChaining";
		this.chkPreserveSameClassConstructorChaining.Size = new System.Drawing.Size(337, 20);
		this.chkPreserveSameClassConstructorChaining.TabIndex = 7;
		this.chkPreserveSameClassConstructorChaining.Text = "Preserve same-class constructor chaining";
		// 
		// chkStrongEnums
		// 
		this.chkStrongEnums.Location = new System.Drawing.Point(21, 122);
		this.chkStrongEnums.Name = "chkStrongEnums";
		this.chkStrongEnums.Size = new System.Drawing.Size(622, 20);
		this.chkStrongEnums.TabIndex = 5;
		this.chkStrongEnums.Text = "Convert to 'strong' enums (enum class) - always used for C++/CLI and C++/CX output";
		// 
		// chkConvertToConstexpr
		// 
		this.chkConvertToConstexpr.Location = new System.Drawing.Point(21, 142);
		this.chkConvertToConstexpr.Name = "chkConvertToConstexpr";
		this.chkConvertToConstexpr.Size = new System.Drawing.Size(298, 20);
		this.chkConvertToConstexpr.TabIndex = 6;
		this.chkConvertToConstexpr.Text = "Convert constants to 'constexpr'";
		// 
		// chkConvertToRangeFor
		// 
		this.chkConvertToRangeFor.Location = new System.Drawing.Point(21, 82);
		this.chkConvertToRangeFor.Name = "chkConvertToRangeFor";
		this.chkConvertToRangeFor.Size = new System.Drawing.Size(561, 20);
		this.chkConvertToRangeFor.TabIndex = 3;
		this.chkConvertToRangeFor.Text = "Convert to 'range for' loops (e.g., for (x y : z)) - not applicable for C++/CLI output";
		// 
		// chkUseNullptrForNativeOutput
		// 
		this.chkUseNullptrForNativeOutput.Location = new System.Drawing.Point(21, 62);
		this.chkUseNullptrForNativeOutput.Name = "chkUseNullptrForNativeOutput";
		this.chkUseNullptrForNativeOutput.Size = new System.Drawing.Size(638, 20);
		this.chkUseNullptrForNativeOutput.TabIndex = 2;
		this.chkUseNullptrForNativeOutput.Text = "Use C++11 'nullptr' for native C++ output - always used for C++/CLI and C++/CX output";
		// 
		// chkConvertToCPlus11InferredTyping
		// 
		this.chkConvertToCPlus11InferredTyping.Location = new System.Drawing.Point(21, 42);
		this.chkConvertToCPlus11InferredTyping.Name = "chkConvertToCPlus11InferredTyping";
		this.chkConvertToCPlus11InferredTyping.Size = new System.Drawing.Size(380, 20);
		this.chkConvertToCPlus11InferredTyping.TabIndex = 1;
		this.chkConvertToCPlus11InferredTyping.Text = "Convert inferred typing to C++11 inferred typing";
		// 
		// chkConvertToCPlus11Lambdas
		// 
		this.chkConvertToCPlus11Lambdas.Location = new System.Drawing.Point(21, 22);
		this.chkConvertToCPlus11Lambdas.Name = "chkConvertToCPlus11Lambdas";
		this.chkConvertToCPlus11Lambdas.Size = new System.Drawing.Size(413, 20);
		this.chkConvertToCPlus11Lambdas.TabIndex = 0;
		this.chkConvertToCPlus11Lambdas.Text = "Convert lambdas - not applicable for C++/CLI output";
		// 
		// linkCPlus11FeaturesHelp
		// 
		this.linkCPlus11FeaturesHelp.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		this.linkCPlus11FeaturesHelp.Image = (System.Drawing.Image)resources.GetObject("linkCPlus11FeaturesHelp.Image");
		this.linkCPlus11FeaturesHelp.Location = new System.Drawing.Point(739, 401);
		this.linkCPlus11FeaturesHelp.Name = "linkCPlus11FeaturesHelp";
		this.linkCPlus11FeaturesHelp.Size = new System.Drawing.Size(16, 16);
		this.linkCPlus11FeaturesHelp.TabIndex = 12;
		this.linkCPlus11FeaturesHelp.Click += new System.EventHandler(this.linkCPlus11FeaturesHelp_Click);
		// 
		// tabOverrideTypeHandling
		// 
		this.tabOverrideTypeHandling.Controls.Add(this.linkOverrideTypeHandling);
		this.tabOverrideTypeHandling.Controls.Add(this.ctlCPlusTargetTypeOverrides1);
		this.tabOverrideTypeHandling.Location = new System.Drawing.Point(4, 22);
		this.tabOverrideTypeHandling.Name = "tabOverrideTypeHandling";
		this.tabOverrideTypeHandling.Size = new System.Drawing.Size(765, 426);
		this.tabOverrideTypeHandling.TabIndex = 7;
		this.tabOverrideTypeHandling.Text = "Override Type Handling";
		this.tabOverrideTypeHandling.UseVisualStyleBackColor = true;
		// 
		// linkOverrideTypeHandling
		// 
		this.linkOverrideTypeHandling.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		this.linkOverrideTypeHandling.Image = (System.Drawing.Image)resources.GetObject("linkOverrideTypeHandling.Image");
		this.linkOverrideTypeHandling.Location = new System.Drawing.Point(739, 401);
		this.linkOverrideTypeHandling.Name = "linkOverrideTypeHandling";
		this.linkOverrideTypeHandling.Size = new System.Drawing.Size(16, 16);
		this.linkOverrideTypeHandling.TabIndex = 1;
		this.linkOverrideTypeHandling.Click += new System.EventHandler(this.linkOverrideTypeHandling_Click);
		// 
		// ctlCPlusTargetTypeOverrides1
		// 
		this.ctlCPlusTargetTypeOverrides1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.ctlCPlusTargetTypeOverrides1.Location = new System.Drawing.Point(4, 4);
		this.ctlCPlusTargetTypeOverrides1.Name = "ctlCPlusTargetTypeOverrides1";
		this.ctlCPlusTargetTypeOverrides1.Size = new System.Drawing.Size(760, 394);
		this.ctlCPlusTargetTypeOverrides1.TabIndex = 0;
		// 
		// tabNativeOptions
		// 
		this.tabNativeOptions.Controls.Add(this.chkRemoveUsingSystemStatements);
		this.tabNativeOptions.Controls.Add(this.chkUseSpacesInNestedGenericLists);
		this.tabNativeOptions.Controls.Add(this.chkBoostForEach);
		this.tabNativeOptions.Controls.Add(this.chkConvertArraysToVectors);
		this.tabNativeOptions.Controls.Add(this.linkNativeOptions);
		this.tabNativeOptions.Controls.Add(this.ctlNativeEnumValueRenaming1);
		this.tabNativeOptions.Controls.Add(this.ctlNativeStringLiterals1);
		this.tabNativeOptions.Controls.Add(this.ctlCPlusTargetSmartPointers1);
		this.tabNativeOptions.Controls.Add(this.ctlNativePropertyOptions1);
		this.tabNativeOptions.Controls.Add(this.ctlNativeStringConversion1);
		this.tabNativeOptions.Location = new System.Drawing.Point(4, 22);
		this.tabNativeOptions.Name = "tabNativeOptions";
		this.tabNativeOptions.Size = new System.Drawing.Size(765, 426);
		this.tabNativeOptions.TabIndex = 9;
		this.tabNativeOptions.Text = "Native Output";
		this.tabNativeOptions.UseVisualStyleBackColor = true;
		// 
		// chkRemoveUsingSystemStatements
		// 
		this.chkRemoveUsingSystemStatements.Location = new System.Drawing.Point(21, 375);
		this.chkRemoveUsingSystemStatements.Name = "chkRemoveUsingSystemStatements";
		this.chkRemoveUsingSystemStatements.Size = new System.Drawing.Size(415, 20);
		this.chkRemoveUsingSystemStatements.TabIndex = 8;
		this.chkRemoveUsingSystemStatements.Text = "Remove 'using' statements for the System namespace";
		// 
		// chkUseSpacesInNestedGenericLists
		// 
		this.chkUseSpacesInNestedGenericLists.Location = new System.Drawing.Point(21, 355);
		this.chkUseSpacesInNestedGenericLists.Name = "chkUseSpacesInNestedGenericLists";
		this.chkUseSpacesInNestedGenericLists.Size = new System.Drawing.Size(415, 20);
		this.chkUseSpacesInNestedGenericLists.TabIndex = 7;
		this.chkUseSpacesInNestedGenericLists.Text = "Use spaces in nested template closing angle brackets";
		// 
		// chkBoostForEach
		// 
		this.chkBoostForEach.Location = new System.Drawing.Point(21, 315);
		this.chkBoostForEach.Name = "chkBoostForEach";
		this.chkBoostForEach.Size = new System.Drawing.Size(393, 20);
		this.chkBoostForEach.TabIndex = 5;
		this.chkBoostForEach.Text = "Convert 'foreach' loops using BOOST_FOREACH";
		// 
		// chkConvertArraysToVectors
		// 
		this.chkConvertArraysToVectors.Location = new System.Drawing.Point(21, 335);
		this.chkConvertArraysToVectors.Name = "chkConvertArraysToVectors";
		this.chkConvertArraysToVectors.Size = new System.Drawing.Size(353, 20);
		this.chkConvertArraysToVectors.TabIndex = 6;
		this.chkConvertArraysToVectors.Text = "Convert arrays to std::vector";
		// 
		// linkNativeOptions
		// 
		this.linkNativeOptions.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		this.linkNativeOptions.Image = (System.Drawing.Image)resources.GetObject("linkNativeOptions.Image");
		this.linkNativeOptions.Location = new System.Drawing.Point(739, 401);
		this.linkNativeOptions.Name = "linkNativeOptions";
		this.linkNativeOptions.Size = new System.Drawing.Size(16, 16);
		this.linkNativeOptions.TabIndex = 9;
		this.linkNativeOptions.Click += new System.EventHandler(this.linkNativeOptions_Click);
		// 
		// ctlNativeEnumValueRenaming1
		// 
		this.ctlNativeEnumValueRenaming1.Location = new System.Drawing.Point(21, 191);
		this.ctlNativeEnumValueRenaming1.Name = "ctlNativeEnumValueRenaming1";
		this.ctlNativeEnumValueRenaming1.Size = new System.Drawing.Size(358, 108);
		this.ctlNativeEnumValueRenaming1.TabIndex = 2;
		// 
		// ctlNativeStringLiterals1
		// 
		this.ctlNativeStringLiterals1.Location = new System.Drawing.Point(395, 25);
		this.ctlNativeStringLiterals1.Name = "ctlNativeStringLiterals1";
		this.ctlNativeStringLiterals1.Size = new System.Drawing.Size(360, 77);
		this.ctlNativeStringLiterals1.TabIndex = 3;
		// 
		// ctlCPlusTargetSmartPointers1
		// 
		this.ctlCPlusTargetSmartPointers1.Location = new System.Drawing.Point(21, 128);
		this.ctlCPlusTargetSmartPointers1.Name = "ctlCPlusTargetSmartPointers1";
		this.ctlCPlusTargetSmartPointers1.Size = new System.Drawing.Size(358, 60);
		this.ctlCPlusTargetSmartPointers1.TabIndex = 1;
		// 
		// ctlNativePropertyOptions1
		// 
		this.ctlNativePropertyOptions1.Location = new System.Drawing.Point(395, 115);
		this.ctlNativePropertyOptions1.Name = "ctlNativePropertyOptions1";
		this.ctlNativePropertyOptions1.Size = new System.Drawing.Size(360, 124);
		this.ctlNativePropertyOptions1.TabIndex = 4;
		// 
		// ctlNativeStringConversion1
		// 
		this.ctlNativeStringConversion1.Location = new System.Drawing.Point(21, 25);
		this.ctlNativeStringConversion1.Name = "ctlNativeStringConversion1";
		this.ctlNativeStringConversion1.Size = new System.Drawing.Size(358, 100);
		this.ctlNativeStringConversion1.TabIndex = 0;
		// 
		// tabMessages
		// 
		this.tabMessages.Controls.Add(this.linkMessages);
		this.tabMessages.Controls.Add(this.ctlMessageActivation1);
		this.tabMessages.Location = new System.Drawing.Point(4, 22);
		this.tabMessages.Name = "tabMessages";
		this.tabMessages.Size = new System.Drawing.Size(765, 426);
		this.tabMessages.TabIndex = 10;
		this.tabMessages.Text = "Messages";
		this.tabMessages.UseVisualStyleBackColor = true;
		// 
		// linkMessages
		// 
		this.linkMessages.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		this.linkMessages.Image = (System.Drawing.Image)resources.GetObject("linkMessages.Image");
		this.linkMessages.Location = new System.Drawing.Point(739, 401);
		this.linkMessages.Name = "linkMessages";
		this.linkMessages.Size = new System.Drawing.Size(16, 16);
		this.linkMessages.TabIndex = 1;
		this.linkMessages.Click += new System.EventHandler(this.linkMessages_Click);
		// 
		// ctlMessageActivation1
		// 
		this.ctlMessageActivation1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.ctlMessageActivation1.Location = new System.Drawing.Point(4, 4);
		this.ctlMessageActivation1.Name = "ctlMessageActivation1";
		this.ctlMessageActivation1.Size = new System.Drawing.Size(760, 394);
		this.ctlMessageActivation1.TabIndex = 0;
		// 
		// tabMisc
		// 
		this.tabMisc.Controls.Add(this.ctlOutputEncoding1);
		this.tabMisc.Controls.Add(this.chkKeepNamesForPureVirtualParameters);
		this.tabMisc.Controls.Add(this.chkIncludeStdafx);
		this.tabMisc.Controls.Add(this.chkKeepTemplateClassImplementationsWithinHeaderFiles);
		this.tabMisc.Controls.Add(this.chkMoveNestedTypesToBeginningOfClass);
		this.tabMisc.Controls.Add(this.chkAddIncludeStatementsForMissingTypes);
		this.tabMisc.Controls.Add(this.chkUseForwardClassDeclarations);
		this.tabMisc.Controls.Add(this.txtCopyUnconvertedTokens);
		this.tabMisc.Controls.Add(this.label7);
		this.tabMisc.Controls.Add(this.txtOmitFromConversionTokens);
		this.tabMisc.Controls.Add(this.label6);
		this.tabMisc.Controls.Add(this.chkOmitNamespaces);
		this.tabMisc.Controls.Add(this.txtFileSuffix);
		this.tabMisc.Controls.Add(this.label4);
		this.tabMisc.Controls.Add(this.chkBypassAssemblyResolutionDialogs);
		this.tabMisc.Controls.Add(this.linkMiscHelp);
		this.tabMisc.Controls.Add(this.txtCodeInCommentsTag);
		this.tabMisc.Controls.Add(this.label5);
		this.tabMisc.Controls.Add(this.ctlHeaderFileGuards1);
		this.tabMisc.Location = new System.Drawing.Point(4, 22);
		this.tabMisc.Name = "tabMisc";
		this.tabMisc.Size = new System.Drawing.Size(765, 426);
		this.tabMisc.TabIndex = 5;
		this.tabMisc.Text = "Misc";
		this.tabMisc.UseVisualStyleBackColor = true;
		// 
		// chkKeepNamesForPureVirtualParameters
		// 
		this.chkKeepNamesForPureVirtualParameters.Location = new System.Drawing.Point(382, 162);
		this.chkKeepNamesForPureVirtualParameters.Name = "chkKeepNamesForPureVirtualParameters";
		this.chkKeepNamesForPureVirtualParameters.Size = new System.Drawing.Size(350, 22);
		this.chkKeepNamesForPureVirtualParameters.TabIndex = 8;
		this.chkKeepNamesForPureVirtualParameters.Text = "Keep names for pure virtual parameters";
		// 
		// chkIncludeStdafx
		// 
		this.chkIncludeStdafx.Location = new System.Drawing.Point(382, 82);
		this.chkIncludeStdafx.Name = "chkIncludeStdafx";
		this.chkIncludeStdafx.Size = new System.Drawing.Size(333, 20);
		this.chkIncludeStdafx.TabIndex = 4;
		this.chkIncludeStdafx.Text = "Add #include \"stdafx.h\" (Microsoft-specific)";
		// 
		// chkKeepTemplateClassImplementationsWithinHeaderFiles
		// 
		this.chkKeepTemplateClassImplementationsWithinHeaderFiles.Location = new System.Drawing.Point(382, 22);
		this.chkKeepTemplateClassImplementationsWithinHeaderFiles.Name = "chkKeepTemplateClassImplementationsWithinHeaderFiles";
		this.chkKeepTemplateClassImplementationsWithinHeaderFiles.Size = new System.Drawing.Size(361, 20);
		this.chkKeepTemplateClassImplementationsWithinHeaderFiles.TabIndex = 1;
		this.chkKeepTemplateClassImplementationsWithinHeaderFiles.Text = "Keep template type implementations within header files";
		// 
		// chkMoveNestedTypesToBeginningOfClass
		// 
		this.chkMoveNestedTypesToBeginningOfClass.Location = new System.Drawing.Point(382, 142);
		this.chkMoveNestedTypesToBeginningOfClass.Name = "chkMoveNestedTypesToBeginningOfClass";
		this.chkMoveNestedTypesToBeginningOfClass.Size = new System.Drawing.Size(350, 20);
		this.chkMoveNestedTypesToBeginningOfClass.TabIndex = 7;
		this.chkMoveNestedTypesToBeginningOfClass.Text = "Move nested types to beginning of outer class";
		// 
		// chkAddIncludeStatementsForMissingTypes
		// 
		this.chkAddIncludeStatementsForMissingTypes.Location = new System.Drawing.Point(382, 62);
		this.chkAddIncludeStatementsForMissingTypes.Name = "chkAddIncludeStatementsForMissingTypes";
		this.chkAddIncludeStatementsForMissingTypes.Size = new System.Drawing.Size(333, 20);
		this.chkAddIncludeStatementsForMissingTypes.TabIndex = 3;
		this.chkAddIncludeStatementsForMissingTypes.Text = "Add #include statements for missing types";
		// 
		// chkUseForwardClassDeclarations
		// 
		this.chkUseForwardClassDeclarations.Location = new System.Drawing.Point(382, 42);
		this.chkUseForwardClassDeclarations.Name = "chkUseForwardClassDeclarations";
		this.chkUseForwardClassDeclarations.Size = new System.Drawing.Size(361, 20);
		this.chkUseForwardClassDeclarations.TabIndex = 2;
		this.chkUseForwardClassDeclarations.Text = "Use forward class declarations where possible";
		// 
		// txtCopyUnconvertedTokens
		// 
		this.txtCopyUnconvertedTokens.AcceptsReturn = true;
		this.txtCopyUnconvertedTokens.Location = new System.Drawing.Point(483, 320);
		this.txtCopyUnconvertedTokens.Name = "txtCopyUnconvertedTokens";
		this.txtCopyUnconvertedTokens.Size = new System.Drawing.Size(195, 20);
		this.txtCopyUnconvertedTokens.TabIndex = 15;
		// 
		// label7
		// 
		this.label7.Location = new System.Drawing.Point(11, 323);
		this.label7.Name = "label7";
		this.label7.Size = new System.Drawing.Size(466, 20);
		this.label7.TabIndex = 14;
		this.label7.Text = "Copy code unconverted for these preprocessor tokens (semi-colon delimited):";
		// 
		// txtOmitFromConversionTokens
		// 
		this.txtOmitFromConversionTokens.Location = new System.Drawing.Point(483, 294);
		this.txtOmitFromConversionTokens.Name = "txtOmitFromConversionTokens";
		this.txtOmitFromConversionTokens.Size = new System.Drawing.Size(195, 20);
		this.txtOmitFromConversionTokens.TabIndex = 13;
		// 
		// label6
		// 
		this.label6.Location = new System.Drawing.Point(11, 297);
		this.label6.Name = "label6";
		this.label6.Size = new System.Drawing.Size(466, 20);
		this.label6.TabIndex = 12;
		this.label6.Text = "Omit code regions for these preprocessor tokens (semi-colon delimited):";
		// 
		// chkOmitNamespaces
		// 
		this.chkOmitNamespaces.Location = new System.Drawing.Point(382, 122);
		this.chkOmitNamespaces.Name = "chkOmitNamespaces";
		this.chkOmitNamespaces.Size = new System.Drawing.Size(274, 20);
		this.chkOmitNamespaces.TabIndex = 6;
		this.chkOmitNamespaces.Text = "Omit namespaces";
		// 
		// txtFileSuffix
		// 
		this.txtFileSuffix.Location = new System.Drawing.Point(483, 268);
		this.txtFileSuffix.Name = "txtFileSuffix";
		this.txtFileSuffix.Size = new System.Drawing.Size(195, 20);
		this.txtFileSuffix.TabIndex = 11;
		// 
		// label4
		// 
		this.label4.Location = new System.Drawing.Point(11, 271);
		this.label4.Name = "label4";
		this.label4.Size = new System.Drawing.Size(252, 20);
		this.label4.TabIndex = 10;
		this.label4.Text = "Optional file primary name suffix:";
		// 
		// chkBypassAssemblyResolutionDialogs
		// 
		this.chkBypassAssemblyResolutionDialogs.Location = new System.Drawing.Point(382, 102);
		this.chkBypassAssemblyResolutionDialogs.Name = "chkBypassAssemblyResolutionDialogs";
		this.chkBypassAssemblyResolutionDialogs.Size = new System.Drawing.Size(380, 20);
		this.chkBypassAssemblyResolutionDialogs.TabIndex = 5;
		this.chkBypassAssemblyResolutionDialogs.Text = "Bypass assembly resolution dialogs";
		// 
		// linkMiscHelp
		// 
		this.linkMiscHelp.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		this.linkMiscHelp.Image = (System.Drawing.Image)resources.GetObject("linkMiscHelp.Image");
		this.linkMiscHelp.Location = new System.Drawing.Point(739, 401);
		this.linkMiscHelp.Name = "linkMiscHelp";
		this.linkMiscHelp.Size = new System.Drawing.Size(16, 16);
		this.linkMiscHelp.TabIndex = 18;
		this.linkMiscHelp.Click += new System.EventHandler(this.linkMiscHelp_Click);
		// 
		// txtCodeInCommentsTag
		// 
		this.txtCodeInCommentsTag.Location = new System.Drawing.Point(483, 346);
		this.txtCodeInCommentsTag.Name = "txtCodeInCommentsTag";
		this.txtCodeInCommentsTag.Size = new System.Drawing.Size(195, 20);
		this.txtCodeInCommentsTag.TabIndex = 17;
		// 
		// label5
		// 
		this.label5.Location = new System.Drawing.Point(11, 349);
		this.label5.Name = "label5";
		this.label5.Size = new System.Drawing.Size(418, 20);
		this.label5.TabIndex = 16;
		this.label5.Text = "Convert code in comments wrapped in the following xml tag:";
		// 
		// ctlHeaderFileGuards1
		// 
		this.ctlHeaderFileGuards1.Location = new System.Drawing.Point(14, 14);
		this.ctlHeaderFileGuards1.Name = "ctlHeaderFileGuards1";
		this.ctlHeaderFileGuards1.Size = new System.Drawing.Size(334, 106);
		this.ctlHeaderFileGuards1.TabIndex = 0;
		// 
		// ctlOutputEncoding1
		// 
		this.ctlOutputEncoding1.Location = new System.Drawing.Point(14, 142);
		this.ctlOutputEncoding1.Name = "ctlOutputEncoding1";
		this.ctlOutputEncoding1.Size = new System.Drawing.Size(334, 84);
		this.ctlOutputEncoding1.TabIndex = 9;
		// 
		// frmOptions
		// 
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
		this.ClientSize = new System.Drawing.Size(788, 498);
		this.Controls.Add(this.tabControl1);
		this.Controls.Add(this.cmdCancel);
		this.Controls.Add(this.cmdOK);
		this.MinimizeBox = false;
		this.Name = "frmOptions";
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.tabControl1.ResumeLayout(false);
		this.tabFormatting.ResumeLayout(false);
		this.tabCustomTypeAndMemberReplacements.ResumeLayout(false);
		this.tabCustomReplacements.ResumeLayout(false);
		this.tabCPlus11Features.ResumeLayout(false);
		this.tabOverrideTypeHandling.ResumeLayout(false);
		this.tabNativeOptions.ResumeLayout(false);
		this.tabMessages.ResumeLayout(false);
		this.tabMisc.ResumeLayout(false);
		this.tabMisc.PerformLayout();
		this.ResumeLayout(false);

	}//InitializeComponent

	/// <summary>
	/// Cancels dialog
	/// </summary>
	private void cmdCancel_Click(object sender, System.EventArgs e)
	{
		// The window size is stored even when the dialog is cancelled.
		FormFormatting.SaveFormSize(this);

		//keeps the string replacements grid's column widths; the rows themselves are saved only on OK
		this.ctlCustomStringReplacements1.SaveRows();

		// m_blnOk is left false, so the caller's blnOk reports that the dialog was not accepted.
		Close();

	}//cmdCancel_Click

	/// <summary>
	/// Closes dialog and saves options selected after validation
	/// </summary>
	private void cmdOK_Click(object sender, System.EventArgs e)
	{
		// Saved before any validation, so the size is kept even if a check below fails and the
		// dialog stays open.
		FormFormatting.SaveFormSize(this);

		// The string replacements grid is checked first and saved only when it passes. If it fails,
		// the handler returns before anything is written and the dialog stays open for correction.
		if (! this.ctlCustomStringReplacements1.ValidateAllRows())
		{
			return;
		}
		//Saves the grid's column widths
		this.ctlCustomStringReplacements1.SaveRows();

		// By this point the string grid's SaveRows has already run. A token failure here returns
		// with that step done but with nothing below it written, and the dialog stays open.
		if (! this.ctlRenamingToken1.ValidateToken())
		{
			return;
		}
		this.ctlRenamingToken1.SaveSettings();

		//saves options for code formatting options
		this.ctlIndentation1.SaveSettings();
		// Each formatting control writes its own settings; the method names differ from control to
		// control, but each is called once per OK.
		this.ctlPlacementOfPointers1.OptimizeData();
		this.ctlBraces1.SetValues();
		this.ctlConversionOfRegionToCPlus1.SetValues();
		this.ctlSpacingOptions1.OptimizeData();

		//C++11 Features tab
		ConverterSettings.ConvertToLambdas = this.chkConvertToCPlus11Lambdas.Checked;
		// These writes are the exact reverse of the constructor's loads, one checkbox to one
		// setting.
		ConverterSettings.ConvertToCPlusInferredTyping = this.chkConvertToCPlus11InferredTyping.Checked;
		ConverterSettings.UseNullPtr = this.chkUseNullptrForNativeOutput.Checked;
		// Convert to range for
		ConverterSettings.ConvertToRangeForLoops = this.chkConvertToRangeFor.Checked;
		ConverterSettings.UseConstexpr = this.chkConvertToConstexpr.Checked;
		ConverterSettings.UseStrongEnums = this.chkStrongEnums.Checked;
		ConverterSettings.PreserveChainedConstructors = this.chkPreserveSameClassConstructorChaining.Checked;
		ConverterSettings.PreserveVerbatimStringLiterals = this.chkPreserveVerbatimStringLiterals.Checked;
		ConverterSettings.AllowInClassInitialization = this.chkAllowInClassMemberInitialization.Checked;
		ConverterSettings.UseOverrideAndFinal = this.chkUseOverrideAndFinalSpecifiers.Checked;
		ConverterSettings.UseBraceInitializersForCollections = this.chkUseBraceInitializersForCollections.Checked;
		ConverterSettings.UseUnorderedMapForDictionary = this.chkConvertDictionaryToUnorderedMap.Checked;

		//Native Output tab
		this.ctlNativeStringConversion1.SaveSettings();
		this.ctlNativeStringLiterals1.SaveSettings();
		// Like the other grid controls, this one stores its values through its own OptimizeGrid
		// call rather than through fields read here.
		this.ctlCPlusTargetSmartPointers1.OptimizeGrid();
		this.ctlNativePropertyOptions1.SaveSettings();
		this.ctlNativeEnumValueRenaming1.SaveSettings();

		ConverterSettings.UseBoostForeach = this.chkBoostForEach.Checked;
		ConverterSettings.ConvertArraysToVectors = this.chkConvertArraysToVectors.Checked;
		ConverterSettings.UseSpacesInNestedGenericLists = this.chkUseSpacesInNestedGenericLists.Checked;
		ConverterSettings.RemoveUsingSystemStatements = this.chkRemoveUsingSystemStatements.Checked;

		//Messages tab
		//store values in shared global -- UI is in user control
		this.ctlMessageActivation1.OptimizeGrid();

		// Misc Tab
		this.ctlHeaderFileGuards1.SaveSettings();
		// The Misc tab checkboxes are written back to the same holders they were loaded from,
		// including AssemblyTypeHelper.
		ConverterSettings.KeepTemplateClassImplementationWithinHeaderFile = this.chkKeepTemplateClassImplementationsWithinHeaderFiles.Checked;
		ConverterSettings.UseForwardClassDeclarations = this.chkUseForwardClassDeclarations.Checked;
		ConverterSettings.AddIncludesForAddedTypes = this.chkAddIncludeStatementsForMissingTypes.Checked;
		ConverterSettings.AddIncludeStdAfx = this.chkIncludeStdafx.Checked;
		AssemblyTypeHelper.BypassAssemblyResolutionDialogs = this.chkBypassAssemblyResolutionDialogs.Checked;
		ConverterSettings.OmitNamespaces = this.chkOmitNamespaces.Checked;
		ConverterSettings.MoveNestedTypesToBeginningOfClass = this.chkMoveNestedTypesToBeginningOfClass.Checked;
		ConverterSettings.KeepPureVirtualParameterNames = this.chkKeepNamesForPureVirtualParameters.Checked;

		// Leading and trailing spaces are dropped before checking. An empty suffix skips the
		// character test and is stored as an empty string. For example, " _v2 " becomes "_v2" and
		// passes, while "x/y" fails because '/' is among Path.GetInvalidFileNameChars().
		string strTemp = this.txtFileSuffix.Text.Trim();
		if (strTemp.Length > 0 && strTemp.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) > -1)
		{
			MessageBox.Show(this, "The file suffix entered has one or more invalid characters.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			// The dialog stays open with m_blnOk still false. Every setting written above this
			// point stays written, but the suffix and everything below it are not saved until OK
			// succeeds.
			return;
		}
		ConverterSettings.FileSuffix = strTemp;
		// Each token list is stored as one trimmed string; splitting on the semicolons the labels
		// mention is not done here.
		OptionsManager.OmitFromUpgradeString = this.txtOmitFromConversionTokens.Text.Trim();
		OptionsManager.CopyUnconvertedPathsString = this.txtCopyUnconvertedTokens.Text.Trim();
		OptionsManager.CommentTag = this.txtCodeInCommentsTag.Text.Trim();

		//these features wait until end to save all changes in one routine
		this.ctlTypeAndMemberReplacements1.OptimizeGrid();
		// Called after the simple settings, as the existing comment notes, so these grids are
		// stored just before the dialog reports success.
		this.ctlCPlusTargetTypeOverrides1.SetValues();

		// Misc Tab
		this.ctlOutputEncoding1.OptimizeData();

		// Set only after every validation and save above has completed, then Close ends the
		// ShowDialog call in the constructor.
		this.m_blnOk = true;
		Close();

	}//cmdOK_Click

	/// <summary>
	/// Each help icon opens the help page for its own tab through AppUI.ShowHelp, passing a
	/// relative page path.
	/// </summary>
	private void linkCodeFormattingOptionsHelp_Click(object sender, EventArgs e)
	{
		AppUI.ShowHelp("html\\hs50.htm");
	}

	/// <summary>
	/// Opens the help page for the String Replacements tab.
	/// </summary>
	private void linkCustomReplacements_Click(object sender, EventArgs e)
	{
		AppUI.ShowHelp("html\\hs60.htm");
	}

	/// <summary>
	/// Opens the help page for the Misc tab.
	/// </summary>
	private void linkMiscHelp_Click(object sender, EventArgs e)
	{
		AppUI.ShowHelp("html\\hs70.htm");
	}

	/// <summary>
	/// Opens the help page for the C++11 Features tab.
	/// </summary>
	private void linkCPlus11FeaturesHelp_Click(object sender, EventArgs e)
	{
		AppUI.ShowHelp("html\\hs20.htm");
	}

	/// <summary>
	/// Opens the help page for the Override Type Handling tab.
	/// </summary>
	private void linkOverrideTypeHandling_Click(object sender, EventArgs e)
	{
		AppUI.ShowHelp("html\\hs90.htm");
	}

	/// <summary>
	/// Opens the help page for the Type &amp; Member Replacements tab.
	/// </summary>
	private void linkCustomMemberReplacements_Click(object sender, EventArgs e)
	{
		AppUI.ShowHelp("html\\hs30.htm");
	}

	/// <summary>
	/// Opens the help page for the Native Output tab.
	/// </summary>
	private void linkNativeOptions_Click(object sender, EventArgs e)
	{
		AppUI.ShowHelp("html\\hs75.htm");
	}

	/// <summary>
	/// Opens the help page for the Messages tab.
	/// </summary>
	private void linkMessages_Click(object sender, EventArgs e)
	{
		AppUI.ShowHelp("html\\hs65.htm");
	}
}//frmOptions
