partial class frmTypeReplacement 
{
	private System.Windows.Forms.Button cmdCancel;
	private System.Windows.Forms.Button cmdOK;
	private System.Windows.Forms.TextBox txtOriginalType;
	private System.Windows.Forms.Label lblOriginalType;
	private System.Windows.Forms.CheckBox chkReplaceTypeName;
	private System.Windows.Forms.TextBox txtReplacementType;
	private System.Windows.Forms.Label lblReplacementType;
	private System.ComponentModel.Container components;

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
			components.Dispose();
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		this.cmdCancel = new System.Windows.Forms.Button();
		this.cmdOK = new System.Windows.Forms.Button();
		this.txtOriginalType = new System.Windows.Forms.TextBox();
		this.lblOriginalType = new System.Windows.Forms.Label();
		this.chkReplaceTypeName = new System.Windows.Forms.CheckBox();
		this.txtReplacementType = new System.Windows.Forms.TextBox();
		this.lblReplacementType = new System.Windows.Forms.Label();
		this.SuspendLayout();
		//
		// cmdCancel
		//
		this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.cmdCancel.Location = new System.Drawing.Point(316, 144);
		this.cmdCancel.Name = "cmdCancel";
		this.cmdCancel.Size = new System.Drawing.Size(75, 23);
		this.cmdCancel.TabIndex = 6;
		this.cmdCancel.Text = "Cancel";
		this.cmdCancel.UseVisualStyleBackColor = true;
		this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
		//
		// cmdOK
		//
		this.cmdOK.Location = new System.Drawing.Point(236, 144);
		this.cmdOK.Name = "cmdOK";
		this.cmdOK.Size = new System.Drawing.Size(75, 23);
		this.cmdOK.TabIndex = 5;
		this.cmdOK.Text = "OK";
		this.cmdOK.UseVisualStyleBackColor = true;
		this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
		//
		// txtOriginalType
		//
		this.txtOriginalType.Location = new System.Drawing.Point(12, 30);
		this.txtOriginalType.Name = "txtOriginalType";
		this.txtOriginalType.Size = new System.Drawing.Size(379, 22);
		this.txtOriginalType.TabIndex = 1;
		//
		// lblOriginalType
		//
		this.lblOriginalType.Location = new System.Drawing.Point(12, 12);
		this.lblOriginalType.Name = "lblOriginalType";
		this.lblOriginalType.Size = new System.Drawing.Size(351, 17);
		this.lblOriginalType.TabIndex = 0;
		this.lblOriginalType.Text = "Fully qualified original type:";
		//
		// chkReplaceTypeName
		//
		this.chkReplaceTypeName.Location = new System.Drawing.Point(12, 62);
		this.chkReplaceTypeName.Name = "chkReplaceTypeName";
		this.chkReplaceTypeName.Size = new System.Drawing.Size(299, 21);
		this.chkReplaceTypeName.TabIndex = 2;
		this.chkReplaceTypeName.Text = "Replace references to this type";
		this.chkReplaceTypeName.UseVisualStyleBackColor = true;
		this.chkReplaceTypeName.CheckedChanged += new System.EventHandler(this.chkReplaceTypeName_CheckedChanged);
		//
		// txtReplacementType
		//
		this.txtReplacementType.Location = new System.Drawing.Point(12, 104);
		this.txtReplacementType.Name = "txtReplacementType";
		this.txtReplacementType.Size = new System.Drawing.Size(379, 22);
		this.txtReplacementType.TabIndex = 4;
		//
		// lblReplacementType
		//
		this.lblReplacementType.Location = new System.Drawing.Point(12, 86);
		this.lblReplacementType.Name = "lblReplacementType";
		this.lblReplacementType.Size = new System.Drawing.Size(351, 17);
		this.lblReplacementType.TabIndex = 3;
		this.lblReplacementType.Text = "Replacement type:";
		//
		// frmTypeReplacement
		//
		this.AcceptButton = this.cmdOK;
		this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		this.BackColor = System.Drawing.SystemColors.Control;
		this.CancelButton = this.cmdCancel;
		this.ClientSize = new System.Drawing.Size(401, 178);
		this.Controls.Add(this.txtReplacementType);
		this.Controls.Add(this.lblReplacementType);
		this.Controls.Add(this.chkReplaceTypeName);
		this.Controls.Add(this.txtOriginalType);
		this.Controls.Add(this.lblOriginalType);
		this.Controls.Add(this.cmdOK);
		this.Controls.Add(this.cmdCancel);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "frmTypeReplacement";
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = "Type Replacement";
		this.ResumeLayout(false);
		this.PerformLayout();
	}
}
