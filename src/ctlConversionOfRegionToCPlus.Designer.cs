partial class ctlConversionOfRegionToCPlus
{
	private global::System.Windows.Forms.GroupBox groupBox1;
	private global::System.Windows.Forms.Label label3;
	private global::System.Windows.Forms.RadioButton optRegionVisualCPlusFormat;
	private global::System.Windows.Forms.RadioButton optRegionRemove;
	private global::System.Windows.Forms.RadioButton optRegionComment;
	private global::System.Windows.Forms.RadioButton optRegionIfNDef;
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
		this.groupBox1 = new global::System.Windows.Forms.GroupBox();
		this.label3 = new global::System.Windows.Forms.Label();
		this.optRegionVisualCPlusFormat = new global::System.Windows.Forms.RadioButton();
		this.optRegionRemove = new global::System.Windows.Forms.RadioButton();
		this.optRegionComment = new global::System.Windows.Forms.RadioButton();
		this.optRegionIfNDef = new global::System.Windows.Forms.RadioButton();
		this.groupBox1.SuspendLayout();
		this.SuspendLayout();
		// 
		// groupBox1
		// 
		this.groupBox1.Anchor = ((global::System.Windows.Forms.AnchorStyles)(((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom) 
			| global::System.Windows.Forms.AnchorStyles.Left) 
			| global::System.Windows.Forms.AnchorStyles.Right));
		this.groupBox1.Controls.Add(this.label3);
		this.groupBox1.Controls.Add(this.optRegionVisualCPlusFormat);
		this.groupBox1.Controls.Add(this.optRegionRemove);
		this.groupBox1.Controls.Add(this.optRegionComment);
		this.groupBox1.Controls.Add(this.optRegionIfNDef);
		this.groupBox1.Location = new global::System.Drawing.Point(3, 3);
		this.groupBox1.Name = "groupBox2";
		this.groupBox1.Size = new global::System.Drawing.Size(355, 101);
		this.groupBox1.TabIndex = 2;
		this.groupBox1.TabStop = false;
		this.groupBox1.Text = "Handling of \'Region\' Preprocessing Directives";
		// 
		// label3
		// 
		this.label3.Location = new global::System.Drawing.Point(14, 85);
		this.label3.Name = "label3";
		this.label3.Size = new global::System.Drawing.Size(335, 14);
		this.label3.TabIndex = 3;
		this.label3.Text = "(#pragma region is always used for C++/CLI output)";
		// 
		// optRegionVisualCPlusFormat
		// 
		this.optRegionVisualCPlusFormat.Location = new global::System.Drawing.Point(29, 43);
		this.optRegionVisualCPlusFormat.Name = "optRegionVisualCPlusFormat";
		this.optRegionVisualCPlusFormat.Size = new global::System.Drawing.Size(305, 21);
		this.optRegionVisualCPlusFormat.TabIndex = 2;
		this.optRegionVisualCPlusFormat.Text = "Convert to Visual C++ #pragma region";
		// 
		// optRegionRemove
		// 
		this.optRegionRemove.Location = new global::System.Drawing.Point(29, 21);
		this.optRegionRemove.Name = "optRegionRemove";
		this.optRegionRemove.Size = new global::System.Drawing.Size(107, 21);
		this.optRegionRemove.TabIndex = 0;
		this.optRegionRemove.Text = "Remove";
		// 
		// optRegionComment
		// 
		this.optRegionComment.Location = new global::System.Drawing.Point(162, 21);
		this.optRegionComment.Name = "optRegionComment";
		this.optRegionComment.Size = new global::System.Drawing.Size(120, 21);
		this.optRegionComment.TabIndex = 1;
		this.optRegionComment.Text = "Comment";
		// 
		// optRegionIfNDef
		// 
		this.optRegionIfNDef.Location = new global::System.Drawing.Point(29, 64);
		this.optRegionIfNDef.Name = "optRegionIfNDef";
		this.optRegionIfNDef.Size = new global::System.Drawing.Size(305, 21);
		this.optRegionIfNDef.TabIndex = 3;
		this.optRegionIfNDef.Text = "Convert to #ifndef block";
		this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.None;
		this.Controls.Add(this.groupBox1);
		this.Name = "ctlConversionOfRegionToCPlus";
		this.Size = new global::System.Drawing.Size(361, 107);
		this.groupBox1.ResumeLayout(false);
		this.ResumeLayout(false);

	}
}
