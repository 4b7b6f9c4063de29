partial class ctlCPlusTargetTypeOverrides
{
	private global::System.Windows.Forms.Button cmdDeleteTypeOverride;
	private global::System.Windows.Forms.Button cmdAddTypeOverride;
	private global::System.Windows.Forms.DataGridView grdTypeOverrides;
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
		this.cmdDeleteTypeOverride = new System.Windows.Forms.Button();
		this.cmdAddTypeOverride = new System.Windows.Forms.Button();
		this.grdTypeOverrides = new System.Windows.Forms.DataGridView();
		((System.ComponentModel.ISupportInitialize)(this.grdTypeOverrides)).BeginInit();
		this.SuspendLayout();
		// 
		// cmdDeleteTypeOverride
		// 
		this.cmdDeleteTypeOverride.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		this.cmdDeleteTypeOverride.Location = new System.Drawing.Point(85, 240);
		this.cmdDeleteTypeOverride.Name = "cmdDeleteTypeOverride";
		this.cmdDeleteTypeOverride.Size = new System.Drawing.Size(75, 23);
		this.cmdDeleteTypeOverride.TabIndex = 2;
		this.cmdDeleteTypeOverride.Tag = "3";
		this.cmdDeleteTypeOverride.Text = "&Delete";
		this.cmdDeleteTypeOverride.Click += new System.EventHandler(cmdDeleteTypeOverride_Click);
		// 
		// cmdAddTypeOverride
		// 
		this.cmdAddTypeOverride.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		this.cmdAddTypeOverride.Location = new System.Drawing.Point(4, 240);
		this.cmdAddTypeOverride.Name = "cmdAddTypeOverride";
		this.cmdAddTypeOverride.Size = new System.Drawing.Size(75, 23);
		this.cmdAddTypeOverride.TabIndex = 1;
		this.cmdAddTypeOverride.Tag = "";
		this.cmdAddTypeOverride.Text = "&Add";
		this.cmdAddTypeOverride.Click += new System.EventHandler(cmdAddTypeOverride_Click);
		// 
		// grdTypeOverrides
		// 
		this.grdTypeOverrides.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
		this.grdTypeOverrides.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
		this.grdTypeOverrides.Location = new System.Drawing.Point(3, 3);
		this.grdTypeOverrides.MultiSelect = false;
		this.grdTypeOverrides.Name = "grdTypeOverrides";
		this.grdTypeOverrides.RowHeadersVisible = false;
		this.grdTypeOverrides.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
		this.grdTypeOverrides.Size = new System.Drawing.Size(597, 231);
		this.grdTypeOverrides.TabIndex = 0;
		this.grdTypeOverrides.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.grdTypeOverrides_CellMouseUp);
		this.grdTypeOverrides.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.grdTypeOverrides_CellValueChanged);
		this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.None;
		this.Controls.Add(this.cmdDeleteTypeOverride);
		this.Controls.Add(this.cmdAddTypeOverride);
		this.Controls.Add(this.grdTypeOverrides);
		this.Name = "ctlCPlusTargetTypeOverrides";
		this.Size = new System.Drawing.Size(605, 267);
		((System.ComponentModel.ISupportInitialize)(this.grdTypeOverrides)).EndInit();
		this.ResumeLayout(false);
	}
}
