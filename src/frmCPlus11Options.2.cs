/*
 * Edits the C++11 conversion switches held in g_fCPlus11ConversionOptions through a dialog of
 * twelve check boxes. The constructor copies each switch into its check box, and OK copies every
 * box back before closing with DialogResult.OK. Cancel, Escape or the close box leave the switches
 * as they were. Five check boxes get their captions in the constructor, replacing the designer's
 * placeholder text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

class frmCPlus11Options : Form
{
	private LinkLabel linkCPlus11FeaturesHelp;
	private Button cmdCancel;
	private Button cmdOK;
	private CheckBox chkCPlus11TypeAliases;
	private CheckBox chkCPlus11StringConversions;
	private CheckBox chkConvertDictionaryToUnorderedMap;
	private CheckBox chkUseOverrideAndFinalSpecifiers;
	private CheckBox chkAllowInClassNonStaticMemberInitialization;
	private CheckBox chkPreserveVerbatimStringLiterals;
	private CheckBox chkPreserveSameClassConstructorChaining;
	private CheckBox chkStrongEnums;
	private CheckBox chkConvertToConstexpr;
	private CheckBox chkConvertToRangeFor;
	private CheckBox chkUseNullptrForNativeOutput;
	private CheckBox chkConvertToCPlus11InferredTyping;
	private IContainer components;

	public frmCPlus11Options()
	{
		InitializeComponent();
		AppUI.g_Help(linkCPlus11FeaturesHelp, this);
		// These captions replace the "set at runtime" placeholders assigned in
		// InitializeComponent, so they must come after that call.
		chkUseNullptrForNativeOutput.Text = "Use C++11 'nullptr' for native C++ output - always used for C++/CLI and C++/CX output";
		chkConvertToRangeFor.Text = "Convert to 'range for' loops (e.g., for (x y : z)) - not applicable for C++/CLI output";
		chkUseOverrideAndFinalSpecifiers.Text = "Use the C++11 'override' and 'final' specifiers - not applicable for C++/CLI or C++/CX output";
		chkStrongEnums.Text = "Convert to 'strong' enums (enum class) - always used for C++/CLI and C++/CX output";
		chkConvertDictionaryToUnorderedMap.Text = "Convert .NET Dictionary to std::unordered_map - not applicable for C++/CLI or C++/CX output";
		// The range-for box is bound to _m_bUseIteratorForRangeForLoops. Any new box needs a
		// matching line here and another in cmdOK_Click.
		chkConvertToRangeFor.Checked = g_fCPlus11ConversionOptions._m_bUseIteratorForRangeForLoops;
		chkCPlus11TypeAliases.Checked = g_fCPlus11ConversionOptions._m_bConvertToCPlus11TypeAliases;
		chkStrongEnums.Checked = g_fCPlus11ConversionOptions._m_bUseStrongEnums;
		chkAllowInClassNonStaticMemberInitialization.Checked = g_fCPlus11ConversionOptions._m_bAllowInClassNonStaticMemberInitialization;
		chkUseOverrideAndFinalSpecifiers.Checked = g_fCPlus11ConversionOptions._m_bUseCPlus11OverrideAndFinalSpecifiers;
		chkConvertDictionaryToUnorderedMap.Checked = g_fCPlus11ConversionOptions._m_bConvertDictionaryToUnorderedMap;
		chkCPlus11StringConversions.Checked = g_fCPlus11ConversionOptions._m_bConvertStringFunctionsToCPlus11StringConversions;
		chkUseNullptrForNativeOutput.Checked = g_fCPlus11ConversionOptions._m_bAllowCPlus11NullptrForNativeOutput;
		chkConvertToCPlus11InferredTyping.Checked = g_fCPlus11ConversionOptions._m_bConvertToCPlus11InferredTyping;
		chkConvertToConstexpr.Checked = g_fCPlus11ConversionOptions._m_bConvertToConstexpr;
		chkPreserveVerbatimStringLiterals.Checked = g_fCPlus11ConversionOptions._m_bPreserveVerbatimStringLiterals;
		chkPreserveSameClassConstructorChaining.Checked = g_fCPlus11ConversionOptions._m_bPreserveSameClassConstructorChaining;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
			components.Dispose();
		base.Dispose(disposing);
	}

	/// <summary>
	/// Boxes are stacked 20 pixels apart from y=19, with tab indexes 1 to 12 following that order.
	/// cmdOK is the AcceptButton, so Enter runs cmdOK_Click, and cmdCancel is the CancelButton, so
	/// Escape closes without writing.
	/// </summary>
	private void InitializeComponent()
	{
		ComponentResourceManager resources = new ComponentResourceManager(typeof(frmCPlus11Options));
		linkCPlus11FeaturesHelp = new LinkLabel();
		cmdCancel = new Button();
		cmdOK = new Button();
		chkCPlus11TypeAliases = new CheckBox();
		chkCPlus11StringConversions = new CheckBox();
		chkConvertDictionaryToUnorderedMap = new CheckBox();
		chkUseOverrideAndFinalSpecifiers = new CheckBox();
		chkAllowInClassNonStaticMemberInitialization = new CheckBox();
		chkPreserveVerbatimStringLiterals = new CheckBox();
		chkPreserveSameClassConstructorChaining = new CheckBox();
		chkStrongEnums = new CheckBox();
		chkConvertToConstexpr = new CheckBox();
		chkConvertToRangeFor = new CheckBox();
		chkUseNullptrForNativeOutput = new CheckBox();
		chkConvertToCPlus11InferredTyping = new CheckBox();
		this.SuspendLayout();
		//
		// linkCPlus11FeaturesHelp
		//
		linkCPlus11FeaturesHelp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		linkCPlus11FeaturesHelp.Image = (Image)resources.GetObject("linkCPlus11FeaturesHelp.Image");
		linkCPlus11FeaturesHelp.Location = new Point(696, 10);
		linkCPlus11FeaturesHelp.Name = "linkCPlus11FeaturesHelp";
		linkCPlus11FeaturesHelp.Size = new Size(16, 16);
		linkCPlus11FeaturesHelp.TabIndex = 0;
		linkCPlus11FeaturesHelp.Click += new EventHandler(linkCPlus11FeaturesHelp_Click);
		//
		// cmdCancel
		//
		cmdCancel.DialogResult = DialogResult.Cancel;
		cmdCancel.Location = new Point(640, 271);
		cmdCancel.Name = "cmdCancel";
		cmdCancel.Size = new Size(75, 23);
		cmdCancel.TabIndex = 14;
		cmdCancel.Text = "Cancel";
		cmdCancel.UseVisualStyleBackColor = true;
		cmdCancel.Click += new EventHandler(cmdCancel_Click);
		//
		// cmdOK
		//
		cmdOK.Location = new Point(560, 271);
		cmdOK.Name = "cmdOK";
		cmdOK.Size = new Size(75, 23);
		cmdOK.TabIndex = 13;
		cmdOK.Text = "OK";
		cmdOK.UseVisualStyleBackColor = true;
		cmdOK.Click += new EventHandler(cmdOK_Click);
		//
		// chkCPlus11TypeAliases
		//
		chkCPlus11TypeAliases.Location = new Point(15, 179);
		chkCPlus11TypeAliases.Name = "chkCPlus11TypeAliases";
		chkCPlus11TypeAliases.Size = new Size(380, 20);
		chkCPlus11TypeAliases.TabIndex = 9;
		chkCPlus11TypeAliases.Text = "Use C++11 'using' type aliases";
		chkCPlus11TypeAliases.UseVisualStyleBackColor = true;
		//
		// chkCPlus11StringConversions
		//
		chkCPlus11StringConversions.Location = new Point(15, 159);
		chkCPlus11StringConversions.Name = "chkCPlus11StringConversions";
		chkCPlus11StringConversions.Size = new Size(703, 20);
		chkCPlus11StringConversions.TabIndex = 8;
		chkCPlus11StringConversions.Text = "Use C++11 string conversion functions (e.g., std::to_string, std::to_wstring, std::stoi, std::stof, etc.)";
		chkCPlus11StringConversions.UseVisualStyleBackColor = true;
		//
		// chkConvertDictionaryToUnorderedMap
		//
		chkConvertDictionaryToUnorderedMap.Location = new Point(15, 139);
		chkConvertDictionaryToUnorderedMap.Name = "chkConvertDictionaryToUnorderedMap";
		chkConvertDictionaryToUnorderedMap.Size = new Size(703, 20);
		chkConvertDictionaryToUnorderedMap.TabIndex = 7;
		chkConvertDictionaryToUnorderedMap.Text = "<convert to std::unordered_map - set at runtime>";
		chkConvertDictionaryToUnorderedMap.UseVisualStyleBackColor = true;
		//
		// chkUseOverrideAndFinalSpecifiers
		//
		chkUseOverrideAndFinalSpecifiers.Location = new Point(15, 59);
		chkUseOverrideAndFinalSpecifiers.Name = "chkUseOverrideAndFinalSpecifiers";
		chkUseOverrideAndFinalSpecifiers.Size = new Size(651, 20);
		chkUseOverrideAndFinalSpecifiers.TabIndex = 3;
		chkUseOverrideAndFinalSpecifiers.Text = "<'override' and 'final' - set at runtime>";
		chkUseOverrideAndFinalSpecifiers.UseVisualStyleBackColor = true;
		//
		// chkAllowInClassNonStaticMemberInitialization
		//
		chkAllowInClassNonStaticMemberInitialization.Location = new Point(15, 119);
		chkAllowInClassNonStaticMemberInitialization.Name = "chkAllowInClassNonStaticMemberInitialization";
		chkAllowInClassNonStaticMemberInitialization.Size = new Size(464, 20);
		chkAllowInClassNonStaticMemberInitialization.TabIndex = 6;
		chkAllowInClassNonStaticMemberInitialization.Text = "Allow in-class initialization of non static data members";
		chkAllowInClassNonStaticMemberInitialization.UseVisualStyleBackColor = true;
		//
		// chkPreserveVerbatimStringLiterals
		//
		chkPreserveVerbatimStringLiterals.Location = new Point(15, 239);
		chkPreserveVerbatimStringLiterals.Name = "chkPreserveVerbatimStringLiterals";
		chkPreserveVerbatimStringLiterals.Size = new Size(492, 20);
		chkPreserveVerbatimStringLiterals.TabIndex = 12;
		chkPreserveVerbatimStringLiterals.Text = "Preserve verbatim string literals (convert to C++11 raw string literals)";
		chkPreserveVerbatimStringLiterals.UseVisualStyleBackColor = true;
		//
		// chkPreserveSameClassConstructorChaining
		//
		chkPreserveSameClassConstructorChaining.Location = new Point(15, 99);
		chkPreserveSameClassConstructorChaining.Name = "chkPreserveSameClassConstructorChaining";
		chkPreserveSameClassConstructorChaining.Size = new Size(337, 20);
		chkPreserveSameClassConstructorChaining.TabIndex = 5;
		chkPreserveSameClassConstructorChaining.Text = "Preserve same-class constructor chaining";
		chkPreserveSameClassConstructorChaining.UseVisualStyleBackColor = true;
		//
		// chkStrongEnums
		//
		chkStrongEnums.Location = new Point(15, 79);
		chkStrongEnums.Name = "chkStrongEnums";
		chkStrongEnums.Size = new Size(651, 20);
		chkStrongEnums.TabIndex = 4;
		chkStrongEnums.Text = "<'strong' enums - set at runtime>";
		chkStrongEnums.UseVisualStyleBackColor = true;
		//
		// chkConvertToConstexpr
		//
		chkConvertToConstexpr.Location = new Point(15, 199);
		chkConvertToConstexpr.Name = "chkConvertToConstexpr";
		chkConvertToConstexpr.Size = new Size(298, 20);
		chkConvertToConstexpr.TabIndex = 10;
		chkConvertToConstexpr.Text = "Convert constants to 'constexpr'";
		chkConvertToConstexpr.UseVisualStyleBackColor = true;
		//
		// chkConvertToRangeFor
		//
		chkConvertToRangeFor.Location = new Point(15, 39);
		chkConvertToRangeFor.Name = "chkConvertToRangeFor";
		chkConvertToRangeFor.Size = new Size(638, 20);
		chkConvertToRangeFor.TabIndex = 2;
		chkConvertToRangeFor.Text = "<range 'for' loops - set at runtime>";
		chkConvertToRangeFor.UseVisualStyleBackColor = true;
		//
		// chkUseNullptrForNativeOutput
		//
		chkUseNullptrForNativeOutput.Location = new Point(15, 19);
		chkUseNullptrForNativeOutput.Name = "chkUseNullptrForNativeOutput";
		chkUseNullptrForNativeOutput.Size = new Size(638, 20);
		chkUseNullptrForNativeOutput.TabIndex = 1;
		chkUseNullptrForNativeOutput.Text = "<use nullptr - set at runtime>";
		chkUseNullptrForNativeOutput.UseVisualStyleBackColor = true;
		//
		// chkConvertToCPlus11InferredTyping
		//
		chkConvertToCPlus11InferredTyping.Location = new Point(15, 219);
		chkConvertToCPlus11InferredTyping.Name = "chkConvertToCPlus11InferredTyping";
		chkConvertToCPlus11InferredTyping.Size = new Size(380, 20);
		chkConvertToCPlus11InferredTyping.TabIndex = 11;
		chkConvertToCPlus11InferredTyping.Text = "Convert inferred typing to C++11 inferred typing";
		chkConvertToCPlus11InferredTyping.UseVisualStyleBackColor = true;
		//
		// frmCPlus11Options
		//
		AcceptButton = cmdOK;
		this.AutoScaleMode = AutoScaleMode.None;
		this.BackColor = SystemColors.Control;
		CancelButton = cmdCancel;
		ClientSize = new Size(724, 304);
		this.Controls.Add(chkCPlus11TypeAliases);
		this.Controls.Add(chkCPlus11StringConversions);
		this.Controls.Add(chkConvertDictionaryToUnorderedMap);
		this.Controls.Add(chkUseOverrideAndFinalSpecifiers);
		this.Controls.Add(chkAllowInClassNonStaticMemberInitialization);
		this.Controls.Add(chkPreserveVerbatimStringLiterals);
		this.Controls.Add(chkPreserveSameClassConstructorChaining);
		this.Controls.Add(chkStrongEnums);
		this.Controls.Add(chkConvertToConstexpr);
		this.Controls.Add(chkConvertToRangeFor);
		this.Controls.Add(chkUseNullptrForNativeOutput);
		this.Controls.Add(chkConvertToCPlus11InferredTyping);
		this.Controls.Add(cmdCancel);
		this.Controls.Add(cmdOK);
		this.Controls.Add(linkCPlus11FeaturesHelp);
		FormBorderStyle = FormBorderStyle.FixedDialog;
		MaximizeBox = false;
		MinimizeBox = false;
		this.Name = "frmCPlus11Options";
		ShowIcon = false;
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterScreen;
		this.Text = "C++11 Options";
		this.ResumeLayout(false);
	}

	/// <summary>
	/// The switches are written only here, so they change only when OK is pressed. Setting
	/// DialogResult before Close lets the caller of ShowDialog see OK.
	/// </summary>
	private void cmdOK_Click(object sender, EventArgs e)
	{
		g_fCPlus11ConversionOptions._m_bUseIteratorForRangeForLoops = chkConvertToRangeFor.Checked;
		g_fCPlus11ConversionOptions._m_bUseStrongEnums = chkStrongEnums.Checked;
		g_fCPlus11ConversionOptions._m_bAllowInClassNonStaticMemberInitialization = chkAllowInClassNonStaticMemberInitialization.Checked;
		g_fCPlus11ConversionOptions._m_bUseCPlus11OverrideAndFinalSpecifiers = chkUseOverrideAndFinalSpecifiers.Checked;
		g_fCPlus11ConversionOptions._m_bConvertToCPlus11TypeAliases = chkCPlus11TypeAliases.Checked;
		g_fCPlus11ConversionOptions._m_bConvertDictionaryToUnorderedMap = chkConvertDictionaryToUnorderedMap.Checked;
		g_fCPlus11ConversionOptions._m_bConvertStringFunctionsToCPlus11StringConversions = chkCPlus11StringConversions.Checked;
		g_fCPlus11ConversionOptions._m_bAllowCPlus11NullptrForNativeOutput = chkUseNullptrForNativeOutput.Checked;
		g_fCPlus11ConversionOptions._m_bConvertToCPlus11InferredTyping = chkConvertToCPlus11InferredTyping.Checked;
		g_fCPlus11ConversionOptions._m_bConvertToConstexpr = chkConvertToConstexpr.Checked;
		g_fCPlus11ConversionOptions._m_bPreserveVerbatimStringLiterals = chkPreserveVerbatimStringLiterals.Checked;
		g_fCPlus11ConversionOptions._m_bPreserveSameClassConstructorChaining = chkPreserveSameClassConstructorChaining.Checked;
		DialogResult = DialogResult.OK;
		Close();
	}

	/// <summary>
	/// cmdCancel also carries DialogResult.Cancel, so the dialog reports Cancel and no switch is
	/// written.
	/// </summary>
	private void cmdCancel_Click(object sender, EventArgs e)
	{
		Close();
	}

	private void linkCPlus11FeaturesHelp_Click(object sender, EventArgs e)
	{
		// Opens the help page by its path relative to the help location.
		AppUI.g_ShowHelp(@"html\hs20.htm");
	}
}
