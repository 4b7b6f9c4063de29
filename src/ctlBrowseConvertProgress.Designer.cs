partial class ctlBrowseConvertProgress
{
	private global::System.Windows.Forms.Button cmdConvert;
	private global::System.Windows.Forms.TextBox txtSource;
	private global::System.Windows.Forms.TextBox txtTarget;
	private global::System.Windows.Forms.Label lblStatus;
	private global::System.Windows.Forms.Label lblProgress;
	private global::System.Windows.Forms.Button cmdTargetBrowse;
	private global::System.Windows.Forms.Button cmdSourceBrowse;
	private global::System.Windows.Forms.ProgressBar prgProgress;
	private global::System.Windows.Forms.Label lblTarget;
	private global::System.Windows.Forms.Label lblSource;
	private global::System.Windows.Forms.ToolTip toolTip1;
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
		this.components = new global::System.ComponentModel.Container();
		this.cmdConvert = new System.Windows.Forms.Button();
		this.txtSource = new System.Windows.Forms.TextBox();
		this.txtTarget = new System.Windows.Forms.TextBox();
		this.lblStatus = new System.Windows.Forms.Label();
		this.lblProgress = new System.Windows.Forms.Label();
		this.cmdTargetBrowse = new System.Windows.Forms.Button();
		this.cmdSourceBrowse = new System.Windows.Forms.Button();
		this.prgProgress = new System.Windows.Forms.ProgressBar();
		this.lblTarget = new System.Windows.Forms.Label();
		this.lblSource = new System.Windows.Forms.Label();
		this.toolTip1 = new global::System.Windows.Forms.ToolTip(this.components);
		this.SuspendLayout();
		// 
		// cmdConvert
		// 
		this.cmdConvert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.cmdConvert.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.cmdConvert.Location = new System.Drawing.Point(658, 59);
		this.cmdConvert.Name = "cmdConvert";
		this.cmdConvert.Size = new System.Drawing.Size(64, 23);
		this.cmdConvert.TabIndex = 8;
		this.cmdConvert.Text = "Con&vert";
		this.cmdConvert.Click += new System.EventHandler(cmdConvert_Click);
		// 
		// txtSource
		// 
		this.txtSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
		this.txtSource.Location = new System.Drawing.Point(127, 3);
		this.txtSource.Name = "txtSource";
		this.txtSource.Size = new System.Drawing.Size(524, 20);
		this.txtSource.TabIndex = 1;
		this.txtSource.Enter += new global::System.EventHandler(txtSource_GotFocus);
		// 
		// txtTarget
		// 
		this.txtTarget.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
		this.txtTarget.Location = new System.Drawing.Point(127, 31);
		this.txtTarget.Name = "txtTarget";
		this.txtTarget.Size = new System.Drawing.Size(524, 20);
		this.txtTarget.TabIndex = 4;
		this.txtTarget.DoubleClick += new global::System.EventHandler(txtTarget_DoubleClick);
		this.txtTarget.Enter += new global::System.EventHandler(txtTarget_GotFocus);
		// 
		// lblStatus
		// 
		this.lblStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
		this.lblStatus.Location = new System.Drawing.Point(3, 87);
		this.lblStatus.Name = "lblStatus";
		this.lblStatus.Size = new System.Drawing.Size(720, 16);
		this.lblStatus.TabIndex = 11;
		// 
		// lblProgress
		// 
		this.lblProgress.Location = new System.Drawing.Point(3, 63);
		this.lblProgress.Name = "lblProgress";
		this.lblProgress.Size = new System.Drawing.Size(112, 18);
		this.lblProgress.TabIndex = 6;
		this.lblProgress.Text = "Progress:";
		// 
		// cmdTargetBrowse
		// 
		this.cmdTargetBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.cmdTargetBrowse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.cmdTargetBrowse.Location = new System.Drawing.Point(658, 31);
		this.cmdTargetBrowse.Name = "cmdTargetBrowse";
		this.cmdTargetBrowse.Size = new System.Drawing.Size(64, 23);
		this.cmdTargetBrowse.TabIndex = 5;
		this.cmdTargetBrowse.Text = "B&rowse...";
		this.cmdTargetBrowse.Click += new System.EventHandler(cmdTargetBrowse_Click);
		// 
		// cmdSourceBrowse
		// 
		this.cmdSourceBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.cmdSourceBrowse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.cmdSourceBrowse.Location = new System.Drawing.Point(658, 3);
		this.cmdSourceBrowse.Name = "cmdSourceBrowse";
		this.cmdSourceBrowse.Size = new System.Drawing.Size(64, 23);
		this.cmdSourceBrowse.TabIndex = 2;
		this.cmdSourceBrowse.Text = "&Browse...";
		this.cmdSourceBrowse.UseVisualStyleBackColor = false;
		this.cmdSourceBrowse.Click += new System.EventHandler(cmdSourceBrowse_Click);
		// 
		// prgProgress
		// 
		this.prgProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
		this.prgProgress.Location = new System.Drawing.Point(127, 59);
		this.prgProgress.Name = "prgProgress";
		this.prgProgress.Size = new System.Drawing.Size(524, 22);
		this.prgProgress.TabIndex = 7;
		// 
		// lblTarget
		// 
		this.lblTarget.Location = new System.Drawing.Point(3, 35);
		this.lblTarget.Name = "lblTarget";
		this.lblTarget.Size = new System.Drawing.Size(124, 18);
		this.lblTarget.TabIndex = 3;
		this.lblTarget.Text = "<target>";
		// 
		// lblSource
		// 
		this.lblSource.Location = new System.Drawing.Point(3, 7);
		this.lblSource.Name = "lblSource";
		this.lblSource.Size = new System.Drawing.Size(124, 18);
		this.lblSource.TabIndex = 0;
		this.lblSource.Text = "<source>";
		this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.None;
		this.Controls.Add(this.cmdConvert);
		this.Controls.Add(this.txtSource);
		this.Controls.Add(this.txtTarget);
		this.Controls.Add(this.lblStatus);
		this.Controls.Add(this.lblProgress);
		this.Controls.Add(this.cmdTargetBrowse);
		this.Controls.Add(this.cmdSourceBrowse);
		this.Controls.Add(this.prgProgress);
		this.Controls.Add(this.lblTarget);
		this.Controls.Add(this.lblSource);
		this.Name = "ctlBrowseConvertProgress";
		this.Size = new System.Drawing.Size(725, 107);
		this.ResumeLayout(false);
		this.PerformLayout();
	}
}
