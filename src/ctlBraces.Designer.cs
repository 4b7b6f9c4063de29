partial class ctlBraces
{
	private global::System.Windows.Forms.GroupBox grpTitle;
	private global::System.Windows.Forms.CheckBox chkPlaceElseAndCatchOnSameLineAsClosingBrace;
	private global::System.Windows.Forms.CheckBox chkIncludeBracesForSingleStatementBlocks;
	private global::System.Windows.Forms.TextBox txtBracesScheme;
	private global::System.Windows.Forms.CheckBox chkIndentBraces;
	private global::System.Windows.Forms.Label label7;
	private global::System.Windows.Forms.RadioButton optOpeningBracesOnSeparateLine;
	private global::System.Windows.Forms.RadioButton optOpeningBracesOnSameLine;
	private global::System.Windows.Forms.CheckBox chkPlaceWhileOnSameLineAsClosingBrace;
	private global::System.ComponentModel.IContainer components;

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
		this.grpTitle = new System.Windows.Forms.GroupBox();
		this.chkPlaceWhileOnSameLineAsClosingBrace = new System.Windows.Forms.CheckBox();
		this.chkPlaceElseAndCatchOnSameLineAsClosingBrace = new System.Windows.Forms.CheckBox();
		this.chkIncludeBracesForSingleStatementBlocks = new System.Windows.Forms.CheckBox();
		this.txtBracesScheme = new System.Windows.Forms.TextBox();
		this.chkIndentBraces = new System.Windows.Forms.CheckBox();
		this.label7 = new System.Windows.Forms.Label();
		this.optOpeningBracesOnSeparateLine = new System.Windows.Forms.RadioButton();
		this.optOpeningBracesOnSameLine = new System.Windows.Forms.RadioButton();
		this.grpTitle.SuspendLayout();
		this.SuspendLayout();
		this.grpTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
		this.grpTitle.Controls.Add(this.chkPlaceWhileOnSameLineAsClosingBrace);
		this.grpTitle.Controls.Add(this.chkPlaceElseAndCatchOnSameLineAsClosingBrace);
		this.grpTitle.Controls.Add(this.chkIncludeBracesForSingleStatementBlocks);
		this.grpTitle.Controls.Add(this.txtBracesScheme);
		this.grpTitle.Controls.Add(this.chkIndentBraces);
		this.grpTitle.Controls.Add(this.label7);
		this.grpTitle.Controls.Add(this.optOpeningBracesOnSeparateLine);
		this.grpTitle.Controls.Add(this.optOpeningBracesOnSameLine);
		this.grpTitle.Location = new System.Drawing.Point(3, 3);
		this.grpTitle.Name = "grpTitle";
		this.grpTitle.Size = new System.Drawing.Size(314, 164);
		this.grpTitle.TabIndex = 2;
		this.grpTitle.TabStop = false;
		this.grpTitle.Text = "Placement of Braces";
		// 
		// chkPlaceWhileOnSameLineAsClosingBrace
		// 
		this.chkPlaceWhileOnSameLineAsClosingBrace.Location = new System.Drawing.Point(12, 140);
		this.chkPlaceWhileOnSameLineAsClosingBrace.Name = "chkPlaceWhileOnSameLineAsClosingBrace";
		this.chkPlaceWhileOnSameLineAsClosingBrace.Size = new System.Drawing.Size(294, 20);
		this.chkPlaceWhileOnSameLineAsClosingBrace.TabIndex = 6;
		this.chkPlaceWhileOnSameLineAsClosingBrace.Text = "Place 'while' on closing brace line of do-while";
		// 
		// chkPlaceElseAndCatchOnSameLineAsClosingBrace
		// 
		this.chkPlaceElseAndCatchOnSameLineAsClosingBrace.Location = new System.Drawing.Point(12, 120);
		this.chkPlaceElseAndCatchOnSameLineAsClosingBrace.Name = "chkPlaceElseAndCatchOnSameLineAsClosingBrace";
		this.chkPlaceElseAndCatchOnSameLineAsClosingBrace.Size = new System.Drawing.Size(294, 20);
		this.chkPlaceElseAndCatchOnSameLineAsClosingBrace.TabIndex = 5;
		this.chkPlaceElseAndCatchOnSameLineAsClosingBrace.Text = "Place else/catch/finally on closing brace line";
		this.chkPlaceElseAndCatchOnSameLineAsClosingBrace.CheckedChanged += new global::System.EventHandler(ShowPlaceElseAndCatchPreview);
		// 
		// chkIncludeBracesForSingleStatementBlocks
		// 
		this.chkIncludeBracesForSingleStatementBlocks.Location = new System.Drawing.Point(12, 100);
		this.chkIncludeBracesForSingleStatementBlocks.Name = "chkIncludeBracesForSingleStatementBlocks";
		this.chkIncludeBracesForSingleStatementBlocks.Size = new System.Drawing.Size(294, 20);
		this.chkIncludeBracesForSingleStatementBlocks.TabIndex = 4;
		this.chkIncludeBracesForSingleStatementBlocks.Text = "Use for single statement loops and if/else";
		this.chkIncludeBracesForSingleStatementBlocks.CheckedChanged += new global::System.EventHandler(ShowIncludeBracesForSingleStatementBlocksPreview);
		// 
		// txtBracesScheme
		// 
		this.txtBracesScheme.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
		this.txtBracesScheme.BackColor = global::System.Drawing.SystemColors.Window;
		this.txtBracesScheme.Font = new global::System.Drawing.Font("Courier New", 8.25F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
		this.txtBracesScheme.Location = new global::System.Drawing.Point(204, 20);
		this.txtBracesScheme.Multiline = true;
		this.txtBracesScheme.Name = "txtBracesScheme";
		this.txtBracesScheme.ReadOnly = true;
		this.txtBracesScheme.Size = new global::System.Drawing.Size(102, 74);
		this.txtBracesScheme.TabIndex = 6;
		// 
		// chkIndentBraces
		// 
		this.chkIndentBraces.Location = new System.Drawing.Point(12, 80);
		this.chkIndentBraces.Name = "chkIndentBraces";
		this.chkIndentBraces.Size = new System.Drawing.Size(145, 20);
		this.chkIndentBraces.TabIndex = 3;
		this.chkIndentBraces.Text = "Indent braces";
		this.chkIndentBraces.CheckedChanged += new global::System.EventHandler(ShowBracesPreview);
		// 
		// label7
		// 
		this.label7.Location = new System.Drawing.Point(8, 20);
		this.label7.Name = "label7";
		this.label7.Size = new System.Drawing.Size(194, 16);
		this.label7.TabIndex = 0;
		this.label7.Text = "Opening brace position:";
		// 
		// optOpeningBracesOnSeparateLine
		// 
		this.optOpeningBracesOnSeparateLine.Location = new System.Drawing.Point(12, 39);
		this.optOpeningBracesOnSeparateLine.Name = "optOpeningBracesOnSeparateLine";
		this.optOpeningBracesOnSeparateLine.Size = new System.Drawing.Size(90, 21);
		this.optOpeningBracesOnSeparateLine.TabIndex = 1;
		this.optOpeningBracesOnSeparateLine.Text = "Next line";
		this.optOpeningBracesOnSeparateLine.CheckedChanged += new global::System.EventHandler(optOpeningBracesOnSeparateLine_CheckedChanged);
		// 
		// optOpeningBracesOnSameLine
		// 
		this.optOpeningBracesOnSameLine.Location = new System.Drawing.Point(108, 39);
		this.optOpeningBracesOnSameLine.Name = "optOpeningBracesOnSameLine";
		this.optOpeningBracesOnSameLine.Size = new System.Drawing.Size(94, 21);
		this.optOpeningBracesOnSameLine.TabIndex = 2;
		this.optOpeningBracesOnSameLine.Text = "Same line";
		this.optOpeningBracesOnSameLine.CheckedChanged += new global::System.EventHandler(optOpeningBracesOnSameLine_CheckedChanged);
		this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.None;
		this.Controls.Add(this.grpTitle);
		this.Name = "ctlBraces";
		this.Size = new global::System.Drawing.Size(320, 170);
		this.grpTitle.ResumeLayout(false);
		this.grpTitle.PerformLayout();
		this.ResumeLayout(false);

	}
}
