/*
 * Modal dialog for the misc native C++ output settings. The constructor copies the current global
 * values from Program and NativeEvents into the controls. OK writes every control back and closes
 * with DialogResult.OK, while Cancel closes without writing anything. The smart-pointer checkbox
 * drives which other controls are enabled.
 */
namespace ConverterGUI
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	using CSToCPlusPlusConverter;

		internal class frmNativeOutputOptions : Form
		{
			private System.Windows.Forms.Button cmdCancel;
			private System.Windows.Forms.Button cmdOK;
			private System.Windows.Forms.LinkLabel linkHelp;
			private System.Windows.Forms.CheckBox chkDestructorDeleteForClassMembers;
			private System.Windows.Forms.CheckBox chkBoostFileSystem;
			private System.Windows.Forms.Label label1;
			private System.Windows.Forms.RadioButton optUnchangedLockBlocks;
			private System.Windows.Forms.RadioButton optBoostScopedLock;
			private System.Windows.Forms.RadioButton optStdLockGuard;
			private System.Windows.Forms.CheckBox chkUseBoostOptional;
			private System.Windows.Forms.CheckBox chkSmartPointers;
			private System.Windows.Forms.CheckBox chkRemoveUsingSystemStatements;
			private System.Windows.Forms.CheckBox chkUseSpacesInNestedGenericLists;
			private System.Windows.Forms.CheckBox chkConvertArraysToVectors;
			private System.Windows.Forms.CheckBox chkAddHelperClassesForExceptions;
			private System.Windows.Forms.Panel panel1;
			private System.Windows.Forms.RadioButton optBoostSharedPtr;
			private System.Windows.Forms.RadioButton optStdSharedPtr;
			private System.Windows.Forms.CheckBox chkConvertEvents;
			private System.ComponentModel.IContainer components;

			/// <summary>
			/// InitializeComponent must run first so the controls exist before they are filled from
			/// the current settings.
			/// </summary>
			public frmNativeOutputOptions()
			{
				InitializeComponent();
	
				AppUI.MakeLinkColorLighter(linkHelp, this);
	
				chkSmartPointers.Checked = Program.UseSmartPointers;
				// If the stored pointer kind matches neither enum value, both radios stay
				// unchecked.
				optStdSharedPtr.Checked = Program.UseSmartPointerType == SmartPointerType.StdSmartPtr;
				optBoostSharedPtr.Checked = Program.UseSmartPointerType == SmartPointerType.BoostSmartPtr;
				// Called directly because assigning Checked a value it already has raises no
				// CheckedChanged, so the enabled state would otherwise stay at designer defaults.
				chkSmartPointers_CheckedChanged(null, null);
	
				chkDestructorDeleteForClassMembers.Checked = Program.AddDestructorDeleteForClassMembers;
				chkConvertArraysToVectors.Checked = Program.ConvertArraysToVectors;
				chkUseSpacesInNestedGenericLists.Checked = Program.UseSpacesInNestedGenericLists;
				chkRemoveUsingSystemStatements.Checked = Program.RemoveUsingSystemStatements;
				chkUseBoostOptional.Checked = Program.UseBoostOptional;
				chkBoostFileSystem.Checked = Program.BoostFileSystem;
				chkAddHelperClassesForExceptions.Checked = Program.AddHelperClassesForExceptions;
				chkConvertEvents.Checked = NativeEvents.ConvertEventsToNativeCpp;
	
				// Any lock setting other than None or BoostScopedLock shows as std::lock_guard.
				if (Program.LockConversionType == LockConversionType.None)
					optUnchangedLockBlocks.Checked = true;
				else if (Program.LockConversionType == LockConversionType.BoostScopedLock)
					optBoostScopedLock.Checked = true;
				else
					optStdLockGuard.Checked = true;
			}

			protected override void Dispose(bool disposing)
			{
				if (disposing && (components != null))
				{
					components.Dispose();
				}
				base.Dispose(disposing);
			}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmNativeOutputOptions));
			this.cmdCancel = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.chkDestructorDeleteForClassMembers = new System.Windows.Forms.CheckBox();
			this.chkBoostFileSystem = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.optUnchangedLockBlocks = new System.Windows.Forms.RadioButton();
			this.optBoostScopedLock = new System.Windows.Forms.RadioButton();
			this.optStdLockGuard = new System.Windows.Forms.RadioButton();
			this.chkUseBoostOptional = new System.Windows.Forms.CheckBox();
			this.chkSmartPointers = new System.Windows.Forms.CheckBox();
			this.chkRemoveUsingSystemStatements = new System.Windows.Forms.CheckBox();
			this.chkUseSpacesInNestedGenericLists = new System.Windows.Forms.CheckBox();
			this.chkConvertArraysToVectors = new System.Windows.Forms.CheckBox();
			this.linkHelp = new System.Windows.Forms.LinkLabel();
			this.chkAddHelperClassesForExceptions = new System.Windows.Forms.CheckBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.optBoostSharedPtr = new System.Windows.Forms.RadioButton();
			this.optStdSharedPtr = new System.Windows.Forms.RadioButton();
			this.chkConvertEvents = new System.Windows.Forms.CheckBox();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(374, 326);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(75, 23);
			this.cmdCancel.TabIndex = 16;
			this.cmdCancel.Text = "Cancel";
			this.cmdCancel.UseVisualStyleBackColor = true;
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// cmdOK
			// 
			this.cmdOK.Location = new System.Drawing.Point(294, 326);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(75, 23);
			this.cmdOK.TabIndex = 15;
			this.cmdOK.Text = "OK";
			this.cmdOK.UseVisualStyleBackColor = true;
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// chkDestructorDeleteForClassMembers
			// 
			this.chkDestructorDeleteForClassMembers.Location = new System.Drawing.Point(12, 64);
			this.chkDestructorDeleteForClassMembers.Name = "chkDestructorDeleteForClassMembers";
			this.chkDestructorDeleteForClassMembers.Size = new System.Drawing.Size(445, 20);
			this.chkDestructorDeleteForClassMembers.TabIndex = 3;
			this.chkDestructorDeleteForClassMembers.Text = "Add destructor \'delete\' statements for class instance members";
			this.chkDestructorDeleteForClassMembers.UseVisualStyleBackColor = true;
			// 
			// chkBoostFileSystem
			// 
			this.chkBoostFileSystem.Location = new System.Drawing.Point(12, 164);
			this.chkBoostFileSystem.Name = "chkBoostFileSystem";
			this.chkBoostFileSystem.Size = new System.Drawing.Size(427, 20);
			this.chkBoostFileSystem.TabIndex = 8;
			this.chkBoostFileSystem.Text = "Convert static file && folder methods using boost::filesystem";
			this.chkBoostFileSystem.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(9, 239);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(215, 20);
			this.label1.TabIndex = 11;
			this.label1.Text = "Conversion of \'lock\' blocks:";
			// 
			// optUnchangedLockBlocks
			// 
			this.optUnchangedLockBlocks.Location = new System.Drawing.Point(230, 283);
			this.optUnchangedLockBlocks.Name = "optUnchangedLockBlocks";
			this.optUnchangedLockBlocks.Size = new System.Drawing.Size(135, 21);
			this.optUnchangedLockBlocks.TabIndex = 14;
			this.optUnchangedLockBlocks.Text = "Unchanged";
			this.optUnchangedLockBlocks.UseVisualStyleBackColor = true;
			// 
			// optBoostScopedLock
			// 
			this.optBoostScopedLock.Location = new System.Drawing.Point(230, 239);
			this.optBoostScopedLock.Name = "optBoostScopedLock";
			this.optBoostScopedLock.Size = new System.Drawing.Size(227, 21);
			this.optBoostScopedLock.TabIndex = 12;
			this.optBoostScopedLock.Text = "boost::mutex::scoped_lock";
			this.optBoostScopedLock.UseVisualStyleBackColor = true;
			// 
			// optStdLockGuard
			// 
			this.optStdLockGuard.Location = new System.Drawing.Point(230, 261);
			this.optStdLockGuard.Name = "optStdLockGuard";
			this.optStdLockGuard.Size = new System.Drawing.Size(227, 21);
			this.optStdLockGuard.TabIndex = 13;
			this.optStdLockGuard.Text = "std::lock_guard (C++17)";
			this.optStdLockGuard.UseVisualStyleBackColor = true;
			// 
			// chkUseBoostOptional
			// 
			this.chkUseBoostOptional.Location = new System.Drawing.Point(12, 144);
			this.chkUseBoostOptional.Name = "chkUseBoostOptional";
			this.chkUseBoostOptional.Size = new System.Drawing.Size(382, 20);
			this.chkUseBoostOptional.TabIndex = 7;
			this.chkUseBoostOptional.Text = "Convert System.Nullable to boost::optional";
			this.chkUseBoostOptional.UseVisualStyleBackColor = true;
			// 
			// chkSmartPointers
			// 
			this.chkSmartPointers.Location = new System.Drawing.Point(12, 12);
			this.chkSmartPointers.Name = "chkSmartPointers";
			this.chkSmartPointers.Size = new System.Drawing.Size(326, 20);
			this.chkSmartPointers.TabIndex = 1;
			this.chkSmartPointers.Text = "Use smart pointers";
			this.chkSmartPointers.UseVisualStyleBackColor = true;
			this.chkSmartPointers.CheckedChanged += new System.EventHandler(this.chkSmartPointers_CheckedChanged);
			// 
			// chkRemoveUsingSystemStatements
			// 
			this.chkRemoveUsingSystemStatements.Location = new System.Drawing.Point(12, 124);
			this.chkRemoveUsingSystemStatements.Name = "chkRemoveUsingSystemStatements";
			this.chkRemoveUsingSystemStatements.Size = new System.Drawing.Size(415, 20);
			this.chkRemoveUsingSystemStatements.TabIndex = 6;
			this.chkRemoveUsingSystemStatements.Text = "Remove \'using\' statements for the System namespace";
			this.chkRemoveUsingSystemStatements.UseVisualStyleBackColor = true;
			// 
			// chkUseSpacesInNestedGenericLists
			// 
			this.chkUseSpacesInNestedGenericLists.Location = new System.Drawing.Point(12, 104);
			this.chkUseSpacesInNestedGenericLists.Name = "chkUseSpacesInNestedGenericLists";
			this.chkUseSpacesInNestedGenericLists.Size = new System.Drawing.Size(415, 20);
			this.chkUseSpacesInNestedGenericLists.TabIndex = 5;
			this.chkUseSpacesInNestedGenericLists.Text = "Use spaces in nested template closing angle brackets";
			this.chkUseSpacesInNestedGenericLists.UseVisualStyleBackColor = true;
			// 
			// chkConvertArraysToVectors
			// 
			this.chkConvertArraysToVectors.Location = new System.Drawing.Point(12, 84);
			this.chkConvertArraysToVectors.Name = "chkConvertArraysToVectors";
			this.chkConvertArraysToVectors.Size = new System.Drawing.Size(353, 20);
			this.chkConvertArraysToVectors.TabIndex = 4;
			this.chkConvertArraysToVectors.Text = "Convert arrays to std::vector";
			this.chkConvertArraysToVectors.UseVisualStyleBackColor = true;
			// 
			// linkHelp
			// 
			this.linkHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.linkHelp.Image = ((System.Drawing.Image)(resources.GetObject("linkHelp.Image")));
			this.linkHelp.Location = new System.Drawing.Point(433, 10);
			this.linkHelp.Name = "linkHelp";
			this.linkHelp.Size = new System.Drawing.Size(16, 16);
			this.linkHelp.TabIndex = 0;
			this.linkHelp.Click += new System.EventHandler(this.linkHelp_Click);
			// 
			// chkAddHelperClassesForExceptions
			// 
			this.chkAddHelperClassesForExceptions.Location = new System.Drawing.Point(12, 184);
			this.chkAddHelperClassesForExceptions.Name = "chkAddHelperClassesForExceptions";
			this.chkAddHelperClassesForExceptions.Size = new System.Drawing.Size(427, 20);
			this.chkAddHelperClassesForExceptions.TabIndex = 9;
			this.chkAddHelperClassesForExceptions.Text = "Add helper classes for unconverted exceptions";
			this.chkAddHelperClassesForExceptions.UseVisualStyleBackColor = true;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.optBoostSharedPtr);
			this.panel1.Controls.Add(this.optStdSharedPtr);
			this.panel1.Location = new System.Drawing.Point(36, 30);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(375, 30);
			this.panel1.TabIndex = 2;
			// 
			// optBoostSharedPtr
			// 
			this.optBoostSharedPtr.Location = new System.Drawing.Point(176, 5);
			this.optBoostSharedPtr.Name = "optBoostSharedPtr";
			this.optBoostSharedPtr.Size = new System.Drawing.Size(177, 21);
			this.optBoostSharedPtr.TabIndex = 1;
			this.optBoostSharedPtr.Text = "boost::shared_ptr";
			this.optBoostSharedPtr.UseVisualStyleBackColor = true;
			// 
			// optStdSharedPtr
			// 
			this.optStdSharedPtr.Location = new System.Drawing.Point(15, 5);
			this.optStdSharedPtr.Name = "optStdSharedPtr";
			this.optStdSharedPtr.Size = new System.Drawing.Size(155, 21);
			this.optStdSharedPtr.TabIndex = 0;
			this.optStdSharedPtr.Text = "std::shared_ptr";
			this.optStdSharedPtr.UseVisualStyleBackColor = true;
			// 
			// chkConvertEvents
			// 
			this.chkConvertEvents.Location = new System.Drawing.Point(12, 204);
			this.chkConvertEvents.Name = "chkConvertEvents";
			this.chkConvertEvents.Size = new System.Drawing.Size(427, 20);
			this.chkConvertEvents.TabIndex = 10;
			this.chkConvertEvents.Text = "Convert events to native C++";
			this.chkConvertEvents.UseVisualStyleBackColor = true;
			// 
			// frmNativeOutputOptions
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(461, 358);
			this.Controls.Add(this.chkConvertEvents);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.chkAddHelperClassesForExceptions);
			this.Controls.Add(this.chkDestructorDeleteForClassMembers);
			this.Controls.Add(this.chkBoostFileSystem);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.optUnchangedLockBlocks);
			this.Controls.Add(this.optBoostScopedLock);
			this.Controls.Add(this.optStdLockGuard);
			this.Controls.Add(this.chkUseBoostOptional);
			this.Controls.Add(this.chkSmartPointers);
			this.Controls.Add(this.chkRemoveUsingSystemStatements);
			this.Controls.Add(this.chkUseSpacesInNestedGenericLists);
			this.Controls.Add(this.chkConvertArraysToVectors);
			this.Controls.Add(this.linkHelp);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmNativeOutputOptions";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Misc Options for Native C++ Output";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

			/// <summary>
			/// Commits every control to the global settings, then closes with OK.
			/// </summary>
			private void cmdOK_Click(object sender, System.EventArgs e)
			{
				Program.UseSmartPointers = chkSmartPointers.Checked;
				// When neither pointer radio is checked, UseSmartPointerType keeps its previous
				// value.
				if (optStdSharedPtr.Checked)
					Program.UseSmartPointerType = SmartPointerType.StdSmartPtr;
				else if (optBoostSharedPtr.Checked)
					Program.UseSmartPointerType = SmartPointerType.BoostSmartPtr;
				Program.AddDestructorDeleteForClassMembers = chkDestructorDeleteForClassMembers.Checked;
				Program.ConvertArraysToVectors = chkConvertArraysToVectors.Checked;
				Program.UseSpacesInNestedGenericLists = chkUseSpacesInNestedGenericLists.Checked;
				Program.RemoveUsingSystemStatements = chkRemoveUsingSystemStatements.Checked;
				Program.UseBoostOptional = chkUseBoostOptional.Checked;
				Program.BoostFileSystem = chkBoostFileSystem.Checked;
				Program.AddHelperClassesForExceptions = chkAddHelperClassesForExceptions.Checked;
				NativeEvents.ConvertEventsToNativeCpp = chkConvertEvents.Checked;
	
				// The lock radios fall through to StdLockGuard when neither of the first two is
				// checked.
				if (optUnchangedLockBlocks.Checked)
					Program.LockConversionType = LockConversionType.None;
				else if (optBoostScopedLock.Checked)
					Program.LockConversionType = LockConversionType.BoostScopedLock;
				else
					Program.LockConversionType = LockConversionType.StdLockGuard;
	
				// Set here because cmdOK, unlike cmdCancel, has no DialogResult assigned in the
				// designer.
				this.DialogResult = DialogResult.OK;
				this.Close ();
			}
			/// <summary>
			/// cmdCancel's designer DialogResult is Cancel, so closing here leaves every global
			/// setting unchanged.
			/// </summary>
			private void cmdCancel_Click(object sender, System.EventArgs e)
			{
				this.Close ();
			}
			private void linkHelp_Click(object sender, System.EventArgs e)
			{
				AppUI.ShowHelpTopic("html\\hs105.htm");
			}
			private void chkSmartPointers_CheckedChanged(object sender, System.EventArgs e)
			{
				EnableDisableUnsafeCodeOption(chkSmartPointers.Checked);
			}
			/// <summary>
			/// With smart pointers on, the shared_ptr kind radios are enabled and the
			/// destructor-delete checkbox is disabled. With them off, the reverse holds. The
			/// disabled checkbox keeps its value and is still written back on OK.
			/// </summary>
			private void EnableDisableUnsafeCodeOption(bool smartPointersChecked)
			{
				optStdSharedPtr.Enabled = optBoostSharedPtr.Enabled = smartPointersChecked;
				chkDestructorDeleteForClassMembers.Enabled = !smartPointersChecked;
			}
		}
}
