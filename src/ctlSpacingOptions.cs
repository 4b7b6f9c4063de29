/*
 * Mirrors six Formatting spacing flags in check boxes and redraws a read-only sample whenever any
 * box changes, so the preview reflects choices not yet saved. The stored flags change only when
 * OptimizeData runs, and a flag field suppresses redraws while the constructor loads the boxes.
 */
using System;
using System.Windows.Forms;

/// <summary>
/// Options panel for the spacing of the converted code, with a preview of the chosen spacing; the
/// constructor shows the stored settings and OptimizeData writes them back.
/// </summary>
internal class ctlSpacingOptions : UserControl
{
	private GroupBox grpSpacing;
	private CheckBox chkPadParentheses;
	private CheckBox chkPadBraceInitializers;
	private CheckBox chkPadBrackets;
	private CheckBox chkUnaryOperatorSpaces;
	private CheckBox chkBinaryOperatorSpaces;
	private CheckBox chkControlFlowKeywordSpaces;
	private TextBox txtSpacingPreview;
	private System.ComponentModel.IContainer components = null;

	/// <summary>
	/// Starts true so the CheckedChanged events raised while the constructor loads the settings do
	/// not redraw the preview once per check box.
	/// </summary>
	private bool disableSpacingPreview = true;

	public ctlSpacingOptions()
	{
		InitializeComponent();
		chkPadParentheses.Checked = Formatting.PadParentheses;
		chkPadBraceInitializers.Checked = Formatting.PadBraceInitializers;
		chkPadBrackets.Checked = Formatting.PadBrackets;
		chkUnaryOperatorSpaces.Checked = Formatting.UnaryOperatorSpaces;
		chkBinaryOperatorSpaces.Checked = Formatting.BinaryOperatorSpaces;
		chkControlFlowKeywordSpaces.Checked = Formatting.ControlFlowKeywordSpaces;
		// Cleared only after all six boxes are loaded. The explicit redraw that follows then shows
		// the sample for the complete state, even when every stored value was false and no
		// CheckedChanged event fired.
		disableSpacingPreview = false;
		ShowSpacingPreview();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		this.grpSpacing = new System.Windows.Forms.GroupBox();
		this.chkPadParentheses = new System.Windows.Forms.CheckBox();
		this.chkPadBraceInitializers = new System.Windows.Forms.CheckBox();
		this.chkPadBrackets = new System.Windows.Forms.CheckBox();
		this.chkUnaryOperatorSpaces = new System.Windows.Forms.CheckBox();
		this.chkBinaryOperatorSpaces = new System.Windows.Forms.CheckBox();
		this.chkControlFlowKeywordSpaces = new System.Windows.Forms.CheckBox();
		this.txtSpacingPreview = new System.Windows.Forms.TextBox();
		this.grpSpacing.SuspendLayout();
		this.SuspendLayout();
		// 
		// grpSpacing
		// 
		this.grpSpacing.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.grpSpacing.Controls.Add(this.chkPadParentheses);
		this.grpSpacing.Controls.Add(this.chkPadBraceInitializers);
		this.grpSpacing.Controls.Add(this.chkPadBrackets);
		this.grpSpacing.Controls.Add(this.chkUnaryOperatorSpaces);
		this.grpSpacing.Controls.Add(this.chkBinaryOperatorSpaces);
		this.grpSpacing.Controls.Add(this.chkControlFlowKeywordSpaces);
		this.grpSpacing.Controls.Add(this.txtSpacingPreview);
		this.grpSpacing.Location = new System.Drawing.Point(3, 3);
		this.grpSpacing.Name = "grpSpacing";
		this.grpSpacing.Size = new System.Drawing.Size(353, 270);
		this.grpSpacing.TabIndex = 0;
		this.grpSpacing.TabStop = false;
		this.grpSpacing.Text = "Spacing";
		// 
		// chkPadParentheses
		// 
		this.chkPadParentheses.Location = new System.Drawing.Point(12, 20);
		this.chkPadParentheses.Name = "chkPadParentheses";
		this.chkPadParentheses.Size = new System.Drawing.Size(330, 20);
		this.chkPadParentheses.TabIndex = 0;
		this.chkPadParentheses.Text = "Pad parenthesis contents";
		this.chkPadParentheses.CheckedChanged += new System.EventHandler(this.ShowSpacingPreview);
		// 
		// chkPadBraceInitializers
		// 
		this.chkPadBraceInitializers.Location = new System.Drawing.Point(12, 40);
		this.chkPadBraceInitializers.Name = "chkPadBraceInitializers";
		this.chkPadBraceInitializers.Size = new System.Drawing.Size(330, 20);
		this.chkPadBraceInitializers.TabIndex = 1;
		this.chkPadBraceInitializers.Text = "Pad brace initializers";
		this.chkPadBraceInitializers.CheckedChanged += new System.EventHandler(this.ShowSpacingPreview);
		// 
		// chkPadBrackets
		// 
		this.chkPadBrackets.Location = new System.Drawing.Point(12, 60);
		this.chkPadBrackets.Name = "chkPadBrackets";
		this.chkPadBrackets.Size = new System.Drawing.Size(330, 20);
		this.chkPadBrackets.TabIndex = 2;
		this.chkPadBrackets.Text = "Pad bracket contents";
		this.chkPadBrackets.CheckedChanged += new System.EventHandler(this.ShowSpacingPreview);
		// 
		// chkUnaryOperatorSpaces
		// 
		this.chkUnaryOperatorSpaces.Location = new System.Drawing.Point(12, 80);
		this.chkUnaryOperatorSpaces.Name = "chkUnaryOperatorSpaces";
		this.chkUnaryOperatorSpaces.Size = new System.Drawing.Size(330, 20);
		this.chkUnaryOperatorSpaces.TabIndex = 3;
		this.chkUnaryOperatorSpaces.Text = "Use spaces around unary operators";
		this.chkUnaryOperatorSpaces.CheckedChanged += new System.EventHandler(this.ShowSpacingPreview);
		// 
		// chkBinaryOperatorSpaces
		// 
		this.chkBinaryOperatorSpaces.Location = new System.Drawing.Point(12, 100);
		this.chkBinaryOperatorSpaces.Name = "chkBinaryOperatorSpaces";
		this.chkBinaryOperatorSpaces.Size = new System.Drawing.Size(330, 20);
		this.chkBinaryOperatorSpaces.TabIndex = 4;
		this.chkBinaryOperatorSpaces.Text = "Use spaces around binary operators";
		this.chkBinaryOperatorSpaces.CheckedChanged += new System.EventHandler(this.ShowSpacingPreview);
		// 
		// chkControlFlowKeywordSpaces
		// 
		this.chkControlFlowKeywordSpaces.Location = new System.Drawing.Point(12, 120);
		this.chkControlFlowKeywordSpaces.Name = "chkControlFlowKeywordSpaces";
		this.chkControlFlowKeywordSpaces.Size = new System.Drawing.Size(330, 20);
		this.chkControlFlowKeywordSpaces.TabIndex = 5;
		this.chkControlFlowKeywordSpaces.Text = "Use spaces after control flow keywords";
		this.chkControlFlowKeywordSpaces.CheckedChanged += new System.EventHandler(this.ShowSpacingPreview);
		// 
		// txtSpacingPreview
		// 
		this.txtSpacingPreview.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.txtSpacingPreview.BackColor = System.Drawing.SystemColors.Window;
		this.txtSpacingPreview.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
		this.txtSpacingPreview.Location = new System.Drawing.Point(12, 148);
		this.txtSpacingPreview.Multiline = true;
		this.txtSpacingPreview.Name = "txtSpacingPreview";
		this.txtSpacingPreview.ReadOnly = true;
		this.txtSpacingPreview.Size = new System.Drawing.Size(329, 110);
		this.txtSpacingPreview.TabIndex = 6;
		// 
		// ctlSpacingOptions
		// 
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
		this.Controls.Add(this.grpSpacing);
		this.Name = "ctlSpacingOptions";
		this.Size = new System.Drawing.Size(359, 276);
		this.grpSpacing.ResumeLayout(false);
		this.grpSpacing.PerformLayout();
		this.ResumeLayout(false);
	}

	/// <summary>
	/// Adapts the parameterless redraw to the EventHandler signature so all six check boxes'
	/// CheckedChanged events can share it.
	/// </summary>
	private void ShowSpacingPreview(object sender, EventArgs e)
	{
		ShowSpacingPreview();
	}

	private void ShowSpacingPreview()
	{
		if (!disableSpacingPreview)
		{
			// Reads the check boxes rather than Formatting, so the sample shows unsaved choices;
			// the arguments follow the boxes from top to bottom.
			txtSpacingPreview.Text = Formatting.GetSpacingSample(chkPadParentheses.Checked, chkPadBraceInitializers.Checked, chkPadBrackets.Checked, chkUnaryOperatorSpaces.Checked, chkBinaryOperatorSpaces.Checked, chkControlFlowKeywordSpaces.Checked);
		}
	}

	public void OptimizeData()
	{
		Formatting.PadParentheses = chkPadParentheses.Checked;
		Formatting.PadBraceInitializers = chkPadBraceInitializers.Checked;
		Formatting.PadBrackets = chkPadBrackets.Checked;
		Formatting.UnaryOperatorSpaces = chkUnaryOperatorSpaces.Checked;
		Formatting.BinaryOperatorSpaces = chkBinaryOperatorSpaces.Checked;
		Formatting.ControlFlowKeywordSpaces = chkControlFlowKeywordSpaces.Checked;
	}
}
