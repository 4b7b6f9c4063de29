/*
 * Shows a dialog of native C++ output options: checkboxes and four three-way radio groups that
 * mirror static ConverterSettings values. The constructor builds the controls and copies each
 * setting into its control. cmdOK_Click copies every control back into the settings and closes
 * with DialogResult.OK. Cancel closes without writing anything. The only link between controls is
 * that the destructor-delete checkbox is enabled only while the "None" smart pointer option is
 * checked.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CSToCPlusPlus;
using WindowsFormsSettings = CSToCPlusPlus.ConverterSettings;
using EventConversionSettings = CSToCPlusPlus.ConverterSettings;
using SmartPointer = SmartPointerOption;
using FileSystemLibrary = FileSystemOption;
using TaskLibrary = LockOption;

internal class frmNativeOutputOptions : System.Windows.Forms.Form
{
    private System.Windows.Forms.Button cmdCancel;
    private System.Windows.Forms.Button cmdOK;
    /// <summary>
    /// Enabled only while optSharedPtrNone is checked; its Checked value is still loaded and saved
    /// while disabled.
    /// </summary>
    private System.Windows.Forms.CheckBox chkDestructorDeleteForClassMembers;
    private System.Windows.Forms.Label lblLockBlocks;
    private System.Windows.Forms.CheckBox chkRemoveUsingSystemStatements;
    private System.Windows.Forms.CheckBox chkUseSpacesInNestedGenericLists;
    private System.Windows.Forms.CheckBox chkConvertArraysToVectors;
    private System.Windows.Forms.CheckBox chkAddHelperClassesForExceptions;
    private System.Windows.Forms.CheckBox chkConvertEvents;
    private System.Windows.Forms.Label label2;
    /// <summary>
    /// Each of the four panels holds one radio group, so checking a button clears only the other
    /// buttons in the same panel.
    /// </summary>
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.RadioButton optUnchangedFileSystem;
    private System.Windows.Forms.RadioButton optBoostFilesystem;
    private System.Windows.Forms.RadioButton optStdFilesystem;
    private System.Windows.Forms.Panel panel3;
    private System.Windows.Forms.RadioButton optUnchangedLockBlocks;
    private System.Windows.Forms.RadioButton optBoostScopedLock;
    private System.Windows.Forms.RadioButton optStdLockGuard;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.RadioButton optSharedPtrNone;
    private System.Windows.Forms.RadioButton optBoostSharedPtr;
    private System.Windows.Forms.RadioButton optStdSharedPtr;
    private System.Windows.Forms.Panel panel4;
    private System.Windows.Forms.RadioButton optNullableUnchanged;
    private System.Windows.Forms.RadioButton optBoostOptional;
    private System.Windows.Forms.RadioButton optStdOptional;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.CheckBox chkAddUsingNamespaceStd;
    private System.Windows.Forms.CheckBox chkConvertObjectToStdAny;
    /// <summary>
    /// Dispose disposes this only when it is non-null.
    /// </summary>
    private System.ComponentModel.IContainer components;

    public frmNativeOutputOptions()
    {
        // Must run first: it creates the controls and wires optSharedPtrNone_CheckedChanged, which
        // can fire while the settings below are being loaded.
        InitializeComponent();

        if (WindowsFormsSettings.UseNativeSmartPtr)
        {
            // If the stored flavor is neither value, no smart pointer button is checked; pressing
            // OK then takes the else branch and saves UseNativeSmartPtr as false.
            this.optStdSharedPtr.Checked = WindowsFormsSettings.NativeSmartPointerFlavor == SmartPointer.StdSmartPtr;
            this.optBoostSharedPtr.Checked = WindowsFormsSettings.NativeSmartPointerFlavor == SmartPointer.BoostSmartPtr;
        }
        else
            this.optSharedPtrNone.Checked = true;

        // Needed because checking optStdSharedPtr or optBoostSharedPtr when no button was checked
        // raises no CheckedChanged on optSharedPtrNone, so the checkbox would stay enabled.
        UpdateDestructorDeleteEnabled();
        this.chkDestructorDeleteForClassMembers.Checked = WindowsFormsSettings.AddDestructorDeleteForClassMembers;
        this.chkConvertArraysToVectors.Checked = WindowsFormsSettings.ConvertArraysToVectors;
        this.chkUseSpacesInNestedGenericLists.Checked = WindowsFormsSettings.UseSpacesInNestedGenericLists;
        this.chkRemoveUsingSystemStatements.Checked = WindowsFormsSettings.RemoveUsingSystemStatements;
        this.chkAddHelperClassesForExceptions.Checked = WindowsFormsSettings.AddExceptionHelperClasses;
        this.chkAddUsingNamespaceStd.Checked = WindowsFormsSettings.AddUsingNamespaceStd;
        this.chkConvertObjectToStdAny.Checked = WindowsFormsSettings.ConvertObjectToStdAny;
        this.chkConvertEvents.Checked = EventConversionSettings.ConvertEvents;

        // Any value other than the two libraries shows as Unchanged, and OK then saves it as
        // FileSystemLibrary.None.
        if (WindowsFormsSettings.FileSystemLibrary == FileSystemLibrary.BoostFileSystem)
            this.optBoostFilesystem.Checked = true;
        else if (WindowsFormsSettings.FileSystemLibrary == FileSystemLibrary.StdFileSystem)
            this.optStdFilesystem.Checked = true;
        else
            this.optUnchangedFileSystem.Checked = true;

        if (WindowsFormsSettings.LockingConversion == TaskLibrary.BoostScopedLock)
            this.optBoostScopedLock.Checked = true;
        else if (WindowsFormsSettings.LockingConversion == TaskLibrary.StdLockGuard)
            this.optStdLockGuard.Checked = true;
        else
            this.optUnchangedLockBlocks.Checked = true;

        // If both flags are stored true, Boost wins here, and OK then saves UseStdOptional as
        // false, since the two buttons are exclusive.
        if (WindowsFormsSettings.UseBoostOptional)
            this.optBoostOptional.Checked = true;
        else if (WindowsFormsSettings.UseStdOptional)
            this.optStdOptional.Checked = true;
        else
            this.optNullableUnchanged.Checked = true;
    }

    /// <summary>
    /// Disposes the designer container when disposing is true, then lets the base form release the
    /// controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates and positions every control inside SuspendLayout/ResumeLayout, wires the OK, Cancel,
    /// smart pointer and help handlers, and sets AcceptButton and CancelButton so Enter and Escape
    /// map to OK and Cancel.
    /// </summary>
    private void InitializeComponent()
    {
            cmdCancel = new System.Windows.Forms.Button();
            cmdOK = new System.Windows.Forms.Button();
            chkDestructorDeleteForClassMembers = new System.Windows.Forms.CheckBox();
            lblLockBlocks = new System.Windows.Forms.Label();
            chkRemoveUsingSystemStatements = new System.Windows.Forms.CheckBox();
            chkUseSpacesInNestedGenericLists = new System.Windows.Forms.CheckBox();
            chkConvertArraysToVectors = new System.Windows.Forms.CheckBox();
            chkAddHelperClassesForExceptions = new System.Windows.Forms.CheckBox();
            chkConvertEvents = new System.Windows.Forms.CheckBox();
            label2 = new System.Windows.Forms.Label();
            panel2 = new System.Windows.Forms.Panel();
            optUnchangedFileSystem = new System.Windows.Forms.RadioButton();
            optBoostFilesystem = new System.Windows.Forms.RadioButton();
            optStdFilesystem = new System.Windows.Forms.RadioButton();
            panel3 = new System.Windows.Forms.Panel();
            optUnchangedLockBlocks = new System.Windows.Forms.RadioButton();
            optBoostScopedLock = new System.Windows.Forms.RadioButton();
            optStdLockGuard = new System.Windows.Forms.RadioButton();
            label3 = new System.Windows.Forms.Label();
            panel1 = new System.Windows.Forms.Panel();
            optSharedPtrNone = new System.Windows.Forms.RadioButton();
            optBoostSharedPtr = new System.Windows.Forms.RadioButton();
            optStdSharedPtr = new System.Windows.Forms.RadioButton();
            panel4 = new System.Windows.Forms.Panel();
            optNullableUnchanged = new System.Windows.Forms.RadioButton();
            optBoostOptional = new System.Windows.Forms.RadioButton();
            optStdOptional = new System.Windows.Forms.RadioButton();
            label1 = new System.Windows.Forms.Label();
            chkAddUsingNamespaceStd = new System.Windows.Forms.CheckBox();
            chkConvertObjectToStdAny = new System.Windows.Forms.CheckBox();
            panel2.SuspendLayout();
            panel3.SuspendLayout();
            panel1.SuspendLayout();
            panel4.SuspendLayout();
            SuspendLayout();
            // 
            // cmdCancel
            // 
            cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cmdCancel.Location = new Point(598, 426);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.Size = new Size(75, 23);
            cmdCancel.TabIndex = 18;
            cmdCancel.Text = "Cancel";
            cmdCancel.UseVisualStyleBackColor = true;
            cmdCancel.Click += new System.EventHandler(cmdCancel_Click);
            // 
            // cmdOK
            // 
            cmdOK.Location = new Point(518, 426);
            cmdOK.Name = "cmdOK";
            cmdOK.Size = new Size(75, 23);
            cmdOK.TabIndex = 17;
            cmdOK.Text = "OK";
            cmdOK.UseVisualStyleBackColor = true;
            cmdOK.Click += new System.EventHandler(cmdOK_Click);
            // 
            // chkDestructorDeleteForClassMembers
            // 
            chkDestructorDeleteForClassMembers.Location = new Point(12, 256);
            chkDestructorDeleteForClassMembers.Name = "chkDestructorDeleteForClassMembers";
            chkDestructorDeleteForClassMembers.Size = new Size(478, 21);
            chkDestructorDeleteForClassMembers.TabIndex = 9;
            chkDestructorDeleteForClassMembers.Text = "Add destructor 'delete' statements for class instance members";
            chkDestructorDeleteForClassMembers.UseVisualStyleBackColor = true;
            // 
            // lblLockBlocks
            // 
            lblLockBlocks.Location = new Point(12, 130);
            lblLockBlocks.Name = "lblLockBlocks";
            lblLockBlocks.Size = new Size(327, 17);
            lblLockBlocks.TabIndex = 5;
            lblLockBlocks.Text = "Conversion of 'lock' blocks:";
            // 
            // chkRemoveUsingSystemStatements
            // 
            chkRemoveUsingSystemStatements.Location = new Point(12, 322);
            chkRemoveUsingSystemStatements.Name = "chkRemoveUsingSystemStatements";
            chkRemoveUsingSystemStatements.Size = new Size(478, 21);
            chkRemoveUsingSystemStatements.TabIndex = 12;
            chkRemoveUsingSystemStatements.Text = "Remove 'using' statements for the System namespace";
            chkRemoveUsingSystemStatements.UseVisualStyleBackColor = true;
            // 
            // chkUseSpacesInNestedGenericLists
            // 
            chkUseSpacesInNestedGenericLists.Location = new Point(12, 300);
            chkUseSpacesInNestedGenericLists.Name = "chkUseSpacesInNestedGenericLists";
            chkUseSpacesInNestedGenericLists.Size = new Size(477, 21);
            chkUseSpacesInNestedGenericLists.TabIndex = 11;
            chkUseSpacesInNestedGenericLists.Text = "Use spaces in nested template closing angle brackets";
            chkUseSpacesInNestedGenericLists.UseVisualStyleBackColor = true;
            // 
            // chkConvertArraysToVectors
            // 
            chkConvertArraysToVectors.Location = new Point(12, 278);
            chkConvertArraysToVectors.Name = "chkConvertArraysToVectors";
            chkConvertArraysToVectors.Size = new Size(353, 21);
            chkConvertArraysToVectors.TabIndex = 10;
            chkConvertArraysToVectors.Text = "Convert arrays to std::vector";
            chkConvertArraysToVectors.UseVisualStyleBackColor = true;
            // 
            // chkAddHelperClassesForExceptions
            // 
            chkAddHelperClassesForExceptions.Location = new Point(12, 344);
            chkAddHelperClassesForExceptions.Name = "chkAddHelperClassesForExceptions";
            chkAddHelperClassesForExceptions.Size = new Size(427, 21);
            chkAddHelperClassesForExceptions.TabIndex = 13;
            chkAddHelperClassesForExceptions.Text = "Add helper classes for unconverted exceptions";
            chkAddHelperClassesForExceptions.UseVisualStyleBackColor = true;
            // 
            // chkConvertEvents
            // 
            chkConvertEvents.Location = new Point(12, 410);
            chkConvertEvents.Name = "chkConvertEvents";
            chkConvertEvents.Size = new Size(299, 21);
            chkConvertEvents.TabIndex = 16;
            chkConvertEvents.Text = "Convert events to native C++";
            chkConvertEvents.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            label2.Location = new Point(345, 12);
            label2.Name = "label2";
            label2.Size = new Size(328, 17);
            label2.TabIndex = 3;
            label2.Text = "Conversion of static file && folder methods:";
            // 
            // panel2
            // 
            panel2.Controls.Add(optUnchangedFileSystem);
            panel2.Controls.Add(optBoostFilesystem);
            panel2.Controls.Add(optStdFilesystem);
            panel2.Location = new Point(381, 32);
            panel2.Name = "panel2";
            panel2.Size = new Size(292, 77);
            panel2.TabIndex = 4;
            // 
            // optUnchangedFileSystem
            // 
            optUnchangedFileSystem.Location = new Point(12, 49);
            optUnchangedFileSystem.Name = "optUnchangedFileSystem";
            optUnchangedFileSystem.Size = new Size(166, 21);
            optUnchangedFileSystem.TabIndex = 2;
            optUnchangedFileSystem.Text = "Unchanged";
            optUnchangedFileSystem.UseVisualStyleBackColor = true;
            // 
            // optBoostFilesystem
            // 
            optBoostFilesystem.Location = new Point(12, 5);
            optBoostFilesystem.Name = "optBoostFilesystem";
            optBoostFilesystem.Size = new Size(227, 21);
            optBoostFilesystem.TabIndex = 0;
            optBoostFilesystem.Text = "boost::filesystem";
            optBoostFilesystem.UseVisualStyleBackColor = true;
            // 
            // optStdFilesystem
            // 
            optStdFilesystem.Location = new Point(12, 27);
            optStdFilesystem.Name = "optStdFilesystem";
            optStdFilesystem.Size = new Size(245, 21);
            optStdFilesystem.TabIndex = 1;
            optStdFilesystem.Text = "std::filesystem (C++17)";
            optStdFilesystem.UseVisualStyleBackColor = true;
            // 
            // panel3
            // 
            panel3.Controls.Add(optUnchangedLockBlocks);
            panel3.Controls.Add(optBoostScopedLock);
            panel3.Controls.Add(optStdLockGuard);
            panel3.Location = new Point(44, 150);
            panel3.Name = "panel3";
            panel3.Size = new Size(292, 77);
            panel3.TabIndex = 6;
            // 
            // optUnchangedLockBlocks
            // 
            optUnchangedLockBlocks.Location = new Point(12, 49);
            optUnchangedLockBlocks.Name = "optUnchangedLockBlocks";
            optUnchangedLockBlocks.Size = new Size(166, 21);
            optUnchangedLockBlocks.TabIndex = 2;
            optUnchangedLockBlocks.Text = "Unchanged";
            optUnchangedLockBlocks.UseVisualStyleBackColor = true;
            // 
            // optBoostScopedLock
            // 
            optBoostScopedLock.Location = new Point(12, 5);
            optBoostScopedLock.Name = "optBoostScopedLock";
            optBoostScopedLock.Size = new Size(267, 21);
            optBoostScopedLock.TabIndex = 0;
            optBoostScopedLock.Text = "boost::mutex::scoped_lock";
            optBoostScopedLock.UseVisualStyleBackColor = true;
            // 
            // optStdLockGuard
            // 
            optStdLockGuard.Location = new Point(12, 27);
            optStdLockGuard.Name = "optStdLockGuard";
            optStdLockGuard.Size = new Size(267, 21);
            optStdLockGuard.TabIndex = 1;
            optStdLockGuard.Text = "std::lock_guard (C++17)";
            optStdLockGuard.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            label3.Location = new Point(12, 12);
            label3.Name = "label3";
            label3.Size = new Size(162, 17);
            label3.TabIndex = 1;
            label3.Text = "Smart pointers:";
            // 
            // panel1
            // 
            panel1.Controls.Add(optSharedPtrNone);
            panel1.Controls.Add(optBoostSharedPtr);
            panel1.Controls.Add(optStdSharedPtr);
            panel1.Location = new Point(44, 32);
            panel1.Name = "panel1";
            panel1.Size = new Size(239, 77);
            panel1.TabIndex = 2;
            // 
            // optSharedPtrNone
            // 
            optSharedPtrNone.Location = new Point(12, 5);
            optSharedPtrNone.Name = "optSharedPtrNone";
            optSharedPtrNone.Size = new Size(135, 21);
            optSharedPtrNone.TabIndex = 0;
            optSharedPtrNone.Text = "None";
            optSharedPtrNone.UseVisualStyleBackColor = true;
            optSharedPtrNone.CheckedChanged += new System.EventHandler(optSharedPtrNone_CheckedChanged);
            // 
            // optBoostSharedPtr
            // 
            optBoostSharedPtr.Location = new Point(12, 49);
            optBoostSharedPtr.Name = "optBoostSharedPtr";
            optBoostSharedPtr.Size = new Size(207, 21);
            optBoostSharedPtr.TabIndex = 2;
            optBoostSharedPtr.Text = "boost::shared_ptr";
            optBoostSharedPtr.UseVisualStyleBackColor = true;
            // 
            // optStdSharedPtr
            // 
            optStdSharedPtr.Location = new Point(12, 27);
            optStdSharedPtr.Name = "optStdSharedPtr";
            optStdSharedPtr.Size = new Size(187, 21);
            optStdSharedPtr.TabIndex = 1;
            optStdSharedPtr.Text = "std::shared_ptr";
            optStdSharedPtr.UseVisualStyleBackColor = true;
            // 
            // panel4
            // 
            panel4.Controls.Add(optNullableUnchanged);
            panel4.Controls.Add(optBoostOptional);
            panel4.Controls.Add(optStdOptional);
            panel4.Location = new Point(381, 150);
            panel4.Name = "panel4";
            panel4.Size = new Size(292, 77);
            panel4.TabIndex = 8;
            // 
            // optNullableUnchanged
            // 
            optNullableUnchanged.Location = new Point(12, 49);
            optNullableUnchanged.Name = "optNullableUnchanged";
            optNullableUnchanged.Size = new Size(166, 21);
            optNullableUnchanged.TabIndex = 2;
            optNullableUnchanged.Text = "Unchanged";
            optNullableUnchanged.UseVisualStyleBackColor = true;
            // 
            // optBoostOptional
            // 
            optBoostOptional.Location = new Point(12, 5);
            optBoostOptional.Name = "optBoostOptional";
            optBoostOptional.Size = new Size(267, 21);
            optBoostOptional.TabIndex = 0;
            optBoostOptional.Text = "boost::optional";
            optBoostOptional.UseVisualStyleBackColor = true;
            // 
            // optStdOptional
            // 
            optStdOptional.Location = new Point(12, 27);
            optStdOptional.Name = "optStdOptional";
            optStdOptional.Size = new Size(267, 21);
            optStdOptional.TabIndex = 1;
            optStdOptional.Text = "std::optional (C++17)";
            optStdOptional.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            label1.Location = new Point(345, 130);
            label1.Name = "label1";
            label1.Size = new Size(328, 17);
            label1.TabIndex = 7;
            label1.Text = "Conversion of System.Nullable:";
            // 
            // chkAddUsingNamespaceStd
            // 
            chkAddUsingNamespaceStd.Location = new Point(12, 366);
            chkAddUsingNamespaceStd.Name = "chkAddUsingNamespaceStd";
            chkAddUsingNamespaceStd.Size = new Size(427, 21);
            chkAddUsingNamespaceStd.TabIndex = 14;
            chkAddUsingNamespaceStd.Text = "Add 'using namespace std' to .cpp files";
            chkAddUsingNamespaceStd.UseVisualStyleBackColor = true;
            // 
            // chkConvertObjectToStdAny
            // 
            chkConvertObjectToStdAny.Location = new Point(12, 388);
            chkConvertObjectToStdAny.Name = "chkConvertObjectToStdAny";
            chkConvertObjectToStdAny.Size = new Size(427, 21);
            chkConvertObjectToStdAny.TabIndex = 15;
            chkConvertObjectToStdAny.Text = "Convert System.Object to std::any (C++17)";
            chkConvertObjectToStdAny.UseVisualStyleBackColor = true;
            // 
            // frmNativeOutputOptions
            // 
            AcceptButton = this.cmdOK;
            AutoScaleDimensions = new SizeF(120F, 120F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            BackColor = System.Drawing.SystemColors.Control;
            CancelButton = this.cmdCancel;
            ClientSize = new Size(688, 461);
            Controls.Add(chkConvertObjectToStdAny);
            Controls.Add(chkAddUsingNamespaceStd);
            Controls.Add(panel4);
            Controls.Add(label1);
            Controls.Add(label3);
            Controls.Add(panel1);
            Controls.Add(panel3);
            Controls.Add(panel2);
            Controls.Add(label2);
            Controls.Add(chkConvertEvents);
            Controls.Add(chkAddHelperClassesForExceptions);
            Controls.Add(chkDestructorDeleteForClassMembers);
            Controls.Add(lblLockBlocks);
            Controls.Add(chkRemoveUsingSystemStatements);
            Controls.Add(chkUseSpacesInNestedGenericLists);
            Controls.Add(chkConvertArraysToVectors);
            Controls.Add(cmdCancel);
            Controls.Add(cmdOK);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            HelpButton = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmNativeOutputOptions";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Misc. Options for Native C++ Output";
            HelpButtonClicked += new System.ComponentModel.CancelEventHandler(frmNativeOutputOptions_HelpButtonClicked);
            panel2.ResumeLayout(false);
            panel3.ResumeLayout(false);
            panel1.ResumeLayout(false);
            panel4.ResumeLayout(false);
            ResumeLayout(false);
    }

    /// <summary>
    /// Writes every control back, even unchanged ones, so OK always overwrites all listed settings.
    /// </summary>
    private void cmdOK_Click(System.Object sender, System.EventArgs e)
    {
        if (this.optStdSharedPtr.Checked)
        {
            WindowsFormsSettings.NativeSmartPointerFlavor = SmartPointer.StdSmartPtr;
            WindowsFormsSettings.UseNativeSmartPtr = true;
        }
        else if (this.optBoostSharedPtr.Checked)
        {
            WindowsFormsSettings.NativeSmartPointerFlavor = SmartPointer.BoostSmartPtr;
            WindowsFormsSettings.UseNativeSmartPtr = true;
        }
        else
        {
            // The stored flavor is left as it was, so choosing std or Boost again later shows the
            // old flavor only if the user re-selects it.
            WindowsFormsSettings.UseNativeSmartPtr = false;
        }

        WindowsFormsSettings.AddDestructorDeleteForClassMembers = this.chkDestructorDeleteForClassMembers.Checked;
        WindowsFormsSettings.ConvertArraysToVectors = this.chkConvertArraysToVectors.Checked;
        WindowsFormsSettings.UseSpacesInNestedGenericLists = this.chkUseSpacesInNestedGenericLists.Checked;
        WindowsFormsSettings.RemoveUsingSystemStatements = this.chkRemoveUsingSystemStatements.Checked;
        WindowsFormsSettings.AddExceptionHelperClasses = this.chkAddHelperClassesForExceptions.Checked;
        WindowsFormsSettings.AddUsingNamespaceStd = this.chkAddUsingNamespaceStd.Checked;
        WindowsFormsSettings.ConvertObjectToStdAny = this.chkConvertObjectToStdAny.Checked;
        EventConversionSettings.ConvertEvents = this.chkConvertEvents.Checked;

        if (this.optBoostFilesystem.Checked)
            WindowsFormsSettings.FileSystemLibrary = FileSystemLibrary.BoostFileSystem;
        else if (this.optStdFilesystem.Checked)
            WindowsFormsSettings.FileSystemLibrary = FileSystemLibrary.StdFileSystem;
        else
            WindowsFormsSettings.FileSystemLibrary = FileSystemLibrary.None;

        if (this.optBoostScopedLock.Checked)
            WindowsFormsSettings.LockingConversion = TaskLibrary.BoostScopedLock;
        else if (this.optStdLockGuard.Checked)
            WindowsFormsSettings.LockingConversion = TaskLibrary.StdLockGuard;
        else
            WindowsFormsSettings.LockingConversion = TaskLibrary.None;

        // The Unchanged button leaves both flags false; the exclusive buttons prevent both from
        // being true.
        WindowsFormsSettings.UseBoostOptional = this.optBoostOptional.Checked;
        WindowsFormsSettings.UseStdOptional = this.optStdOptional.Checked;

        // Setting DialogResult lets a caller using ShowDialog tell OK apart from Cancel.
        this.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.Close();
    }

    /// <summary>
    /// The button's DialogResult is already Cancel, so no settings are touched.
    /// </summary>
    private void cmdCancel_Click(System.Object sender, System.EventArgs e)
    {
        this.Close();
    }

    private void optSharedPtrNone_CheckedChanged(System.Object sender, System.EventArgs e)
    {
        UpdateDestructorDeleteEnabled();
    }

    private void UpdateDestructorDeleteEnabled()
    {
        // Class member deletes are offered only when no smart pointer type is chosen.
        this.chkDestructorDeleteForClassMembers.Enabled = this.optSharedPtrNone.Checked;
    }

    private void frmNativeOutputOptions_HelpButtonClicked(System.Object sender, System.ComponentModel.CancelEventArgs e)
    {
        AppUI.ShowHelp(@"html\hs75.htm");
        // Cancelling the event suppresses the default context-help cursor mode after the help page
        // is shown.
        e.Cancel = true;
    }
}
