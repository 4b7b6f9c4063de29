partial class frmTypeAndMemberReplacements {
	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.Button cmdCancel;
	private System.Windows.Forms.Button cmdOK;
	private System.Windows.Forms.Button cmdEditClassName;
	private System.Windows.Forms.Button cmdEditMember;
	private System.Windows.Forms.Button cmdDeleteMember;
	private System.Windows.Forms.Button cmdAddMember;
	private System.Windows.Forms.Label label3;
	private System.Windows.Forms.ListView lsvMembers;
	private System.Windows.Forms.ColumnHeader colMemberName;
	private System.Windows.Forms.ColumnHeader colMemberType;
	private System.Windows.Forms.ColumnHeader colArguments;
	private System.Windows.Forms.Button cmdDeleteClassName;
	private System.Windows.Forms.Button cmdAddClassName;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.ListView lsvClasses;
	private System.Windows.Forms.ColumnHeader colOriginalType;
	private System.Windows.Forms.ColumnHeader colReplacementType;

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
		this.cmdEditClassName = new System.Windows.Forms.Button();
		this.cmdEditMember = new System.Windows.Forms.Button();
		this.cmdDeleteMember = new System.Windows.Forms.Button();
		this.cmdAddMember = new System.Windows.Forms.Button();
		this.label3 = new System.Windows.Forms.Label();
		this.lsvMembers = new System.Windows.Forms.ListView();
		this.colMemberName = new System.Windows.Forms.ColumnHeader();
		this.colMemberType = new System.Windows.Forms.ColumnHeader();
		this.colArguments = new System.Windows.Forms.ColumnHeader();
		this.cmdDeleteClassName = new System.Windows.Forms.Button();
		this.cmdAddClassName = new System.Windows.Forms.Button();
		this.label1 = new System.Windows.Forms.Label();
		this.lsvClasses = new System.Windows.Forms.ListView();
		this.colOriginalType = new System.Windows.Forms.ColumnHeader();
		this.colReplacementType = new System.Windows.Forms.ColumnHeader();
		this.SuspendLayout();
		//
		// cmdCancel
		//
		this.cmdCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.cmdCancel.Location = new System.Drawing.Point(591, 284);
		this.cmdCancel.Name = "cmdCancel";
		this.cmdCancel.Size = new System.Drawing.Size(75, 23);
		this.cmdCancel.TabIndex = 11;
		this.cmdCancel.Text = "Cancel";
		this.cmdCancel.UseVisualStyleBackColor = true;
		this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
		//
		// cmdOK
		//
		this.cmdOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		this.cmdOK.Location = new System.Drawing.Point(511, 284);
		this.cmdOK.Name = "cmdOK";
		this.cmdOK.Size = new System.Drawing.Size(75, 23);
		this.cmdOK.TabIndex = 10;
		this.cmdOK.Text = "OK";
		this.cmdOK.UseVisualStyleBackColor = true;
		this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
		//
		// cmdEditClassName
		//
		this.cmdEditClassName.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		this.cmdEditClassName.Location = new System.Drawing.Point(88, 242);
		this.cmdEditClassName.Name = "cmdEditClassName";
		this.cmdEditClassName.Size = new System.Drawing.Size(75, 23);
		this.cmdEditClassName.TabIndex = 3;
		this.cmdEditClassName.Tag = "";
		this.cmdEditClassName.Text = "Edit...";
		this.cmdEditClassName.UseVisualStyleBackColor = true;
		this.cmdEditClassName.Click += new System.EventHandler(this.cmdEditClassName_Click);
		//
		// cmdEditMember
		//
		this.cmdEditMember.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		this.cmdEditMember.Location = new System.Drawing.Point(414, 242);
		this.cmdEditMember.Name = "cmdEditMember";
		this.cmdEditMember.Size = new System.Drawing.Size(75, 23);
		this.cmdEditMember.TabIndex = 8;
		this.cmdEditMember.Tag = "";
		this.cmdEditMember.Text = "Edit...";
		this.cmdEditMember.UseVisualStyleBackColor = true;
		this.cmdEditMember.Click += new System.EventHandler(this.cmdEditMember_Click);
		//
		// cmdDeleteMember
		//
		this.cmdDeleteMember.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		this.cmdDeleteMember.Location = new System.Drawing.Point(490, 242);
		this.cmdDeleteMember.Name = "cmdDeleteMember";
		this.cmdDeleteMember.Size = new System.Drawing.Size(75, 23);
		this.cmdDeleteMember.TabIndex = 9;
		this.cmdDeleteMember.Tag = "3";
		this.cmdDeleteMember.Text = "Delete";
		this.cmdDeleteMember.UseVisualStyleBackColor = true;
		this.cmdDeleteMember.Click += new System.EventHandler(this.cmdDeleteMember_Click);
		//
		// cmdAddMember
		//
		this.cmdAddMember.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		this.cmdAddMember.Location = new System.Drawing.Point(338, 242);
		this.cmdAddMember.Name = "cmdAddMember";
		this.cmdAddMember.Size = new System.Drawing.Size(75, 23);
		this.cmdAddMember.TabIndex = 7;
		this.cmdAddMember.Tag = "";
		this.cmdAddMember.Text = "Add...";
		this.cmdAddMember.UseVisualStyleBackColor = true;
		this.cmdAddMember.Click += new System.EventHandler(this.cmdAddMember_Click);
		//
		// label3
		//
		this.label3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.label3.Location = new System.Drawing.Point(338, 12);
		this.label3.Name = "label3";
		this.label3.Size = new System.Drawing.Size(326, 17);
		this.label3.TabIndex = 5;
		this.label3.Text = "Type member references to replace:";
		//
		// lsvMembers
		//
		this.lsvMembers.Activation = System.Windows.Forms.ItemActivation.OneClick;
		this.lsvMembers.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.lsvMembers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.colMemberName, this.colMemberType, this.colArguments });
		this.lsvMembers.FullRowSelect = true;
		this.lsvMembers.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
		this.lsvMembers.HideSelection = false;
		this.lsvMembers.Location = new System.Drawing.Point(338, 31);
		this.lsvMembers.MultiSelect = false;
		this.lsvMembers.Name = "lsvMembers";
		this.lsvMembers.ShowItemToolTips = true;
		this.lsvMembers.Size = new System.Drawing.Size(328, 205);
		this.lsvMembers.Sorting = System.Windows.Forms.SortOrder.Ascending;
		this.lsvMembers.TabIndex = 6;
		this.lsvMembers.UseCompatibleStateImageBehavior = false;
		this.lsvMembers.View = System.Windows.Forms.View.Details;
		this.lsvMembers.SelectedIndexChanged += new System.EventHandler(this.lsvMembers_SelectedIndexChanged);
		this.lsvMembers.DoubleClick += new System.EventHandler(this.lsvMembers_DoubleClick);
		//
		// colMemberName
		//
		this.colMemberName.Text = "Member Name";
		this.colMemberName.Width = 120;
		//
		// colMemberType
		//
		this.colMemberType.Text = "Member Type";
		this.colMemberType.Width = 110;
		//
		// colArguments
		//
		this.colArguments.Text = "Arguments";
		this.colArguments.Width = 90;
		//
		// cmdDeleteClassName
		//
		this.cmdDeleteClassName.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		this.cmdDeleteClassName.Location = new System.Drawing.Point(164, 242);
		this.cmdDeleteClassName.Name = "cmdDeleteClassName";
		this.cmdDeleteClassName.Size = new System.Drawing.Size(75, 23);
		this.cmdDeleteClassName.TabIndex = 4;
		this.cmdDeleteClassName.Tag = "3";
		this.cmdDeleteClassName.Text = "Delete";
		this.cmdDeleteClassName.UseVisualStyleBackColor = true;
		this.cmdDeleteClassName.Click += new System.EventHandler(this.cmdDeleteClassName_Click);
		//
		// cmdAddClassName
		//
		this.cmdAddClassName.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		this.cmdAddClassName.Location = new System.Drawing.Point(12, 242);
		this.cmdAddClassName.Name = "cmdAddClassName";
		this.cmdAddClassName.Size = new System.Drawing.Size(75, 23);
		this.cmdAddClassName.TabIndex = 2;
		this.cmdAddClassName.Tag = "";
		this.cmdAddClassName.Text = "Add...";
		this.cmdAddClassName.UseVisualStyleBackColor = true;
		this.cmdAddClassName.Click += new System.EventHandler(this.cmdAddClassName_Click);
		//
		// label1
		//
		this.label1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.label1.Location = new System.Drawing.Point(12, 12);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(326, 17);
		this.label1.TabIndex = 0;
		this.label1.Text = "Full name of type to be replaced:";
		//
		// lsvClasses
		//
		this.lsvClasses.Activation = System.Windows.Forms.ItemActivation.OneClick;
		this.lsvClasses.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		this.lsvClasses.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.colOriginalType, this.colReplacementType });
		this.lsvClasses.FullRowSelect = true;
		this.lsvClasses.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
		this.lsvClasses.HideSelection = false;
		this.lsvClasses.Location = new System.Drawing.Point(12, 31);
		this.lsvClasses.MultiSelect = false;
		this.lsvClasses.Name = "lsvClasses";
		this.lsvClasses.ShowItemToolTips = true;
		this.lsvClasses.Size = new System.Drawing.Size(316, 205);
		this.lsvClasses.Sorting = System.Windows.Forms.SortOrder.Ascending;
		this.lsvClasses.TabIndex = 1;
		this.lsvClasses.UseCompatibleStateImageBehavior = false;
		this.lsvClasses.View = System.Windows.Forms.View.Details;
		this.lsvClasses.SelectedIndexChanged += new System.EventHandler(this.lsvClasses_SelectedIndexChanged);
		this.lsvClasses.DoubleClick += new System.EventHandler(this.lsvClasses_DoubleClick);
		//
		// colOriginalType
		//
		this.colOriginalType.Text = "Original External Type";
		this.colOriginalType.Width = 160;
		//
		// colReplacementType
		//
		this.colReplacementType.Text = "Replacement Type";
		this.colReplacementType.Width = 150;
		//
		// frmTypeAndMemberReplacements
		//
		this.AcceptButton = this.cmdOK;
		this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		this.BackColor = System.Drawing.SystemColors.Control;
		this.CancelButton = this.cmdCancel;
		this.ClientSize = new System.Drawing.Size(678, 317);
		this.Controls.Add(this.cmdEditClassName);
		this.Controls.Add(this.cmdEditMember);
		this.Controls.Add(this.cmdDeleteMember);
		this.Controls.Add(this.cmdAddMember);
		this.Controls.Add(this.label3);
		this.Controls.Add(this.lsvMembers);
		this.Controls.Add(this.cmdDeleteClassName);
		this.Controls.Add(this.cmdAddClassName);
		this.Controls.Add(this.label1);
		this.Controls.Add(this.lsvClasses);
		this.Controls.Add(this.cmdCancel);
		this.Controls.Add(this.cmdOK);
		this.HelpButton = true;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.MinimumSize = new System.Drawing.Size(696, 267);
		this.Name = "frmTypeAndMemberReplacements";
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = "Type & Member Replacements";
		this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmTypeAndMemberReplacements_HelpButtonClicked);
		this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmTypeAndMemberReplacements_FormClosing);
		this.ResumeLayout(false);
	}
}
