/*
 * Provides a modal dialog in which the user defines how references to one member (an instance or
 * static method, field/property, or constructor) are rewritten to another member, with an optional
 * argument list and class name. Callers use DisplayForm to add a rule or OpenForEdit to load an
 * existing MemberReplacement. Both store the context, show the form, and build a new
 * MemberReplacement from the controls only if cmdOK_Click passed validation and set mblnCancel.
 * The radio-button handlers call EnableOrDisableCheckboxes, SetUIEnabledStates, SetOptionText and
 * SetInstanceArgEnabledState, so only valid combinations of original and replacement member kinds
 * stay selectable. Some of these calls set Checked on other radios, which starts further handlers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Security;
using System.Windows.Forms;

internal class frmMemberReplacement : Form
{
	/// <summary>
	/// True in add mode. It decides whether the original Constructor option may be enabled, and it
	/// forces the duplicate check on OK.
	/// </summary>
	private bool mblnAddNew;
	/// <summary>
	/// Name loaded by OpenForEdit, or "" for an add. cmdOK_Click compares the edited name with it
	/// to decide whether a duplicate check is needed.
	/// </summary>
	private string mstrOriginalMemberName = "";

	/// <summary>
	/// Set to true only at the end of a successful cmdOK_Click. DisplayForm and OpenForEdit read it
	/// after ShowDialog to decide whether to return a result. Cancel or closing the window leaves
	/// it false.
	/// </summary>
	private bool mblnCancel;
	/// <summary>
	/// File name passed to MemberReplacements.Contains when checking for an existing rule.
	/// </summary>
	private string mstrJavaFileName = "";

	private Dictionary<string, List<MemberReplacement>> mdctMemberReplacements = new Dictionary<string, List<MemberReplacement>>();

	private Button cmdOK;
	private Button cmdCancel;

	private GroupBox grpOriginalMember;
	private NumericUpDown numNumberArgs;
	private RadioButton optOriginalInstancePropertyOrField;
	private RadioButton optOriginalStaticPropertyOrField;
	private RadioButton optOriginalStaticMethod;
	private RadioButton optOriginalInstanceMethod;

	private GroupBox grpReplacementMember;
	private TextBox txtNewStaticMemberClass;
	private Label lblNewStaticMemberClass;
	private TextBox txtReplacementMemberName;
	private Label lblReplacementMember;
	private RadioButton optReplacementStaticPropertyOrField;
	private RadioButton optReplacementInstancePropertyOrField;
	private RadioButton optReplacementStaticMethod;
	private RadioButton optReplacementInstanceMethod;
	private NumericUpDown numArgBecomingInstance;
	private Label lblArgumentBecomingInstanceObject;
	private TextBox txtNewArgumentOrdering;
	private Label lblNewArgumentList;
	private CheckBox chkIncludeCommentedOutMemberCall;
	private Label lblArgOrderingNote1;
	private Label lblArgOrderingNote2;
	private Label lblArgOrderingNote3;
	private Label lblArgOrderingNote4;
	private Label lblArgOrderingNote5;
	private Label lblArgOrderingNote6;
	private TextBox txtOriginalMemberName;
	private Label label1;
	private Label lblNumberArgs;
	private RadioButton optOriginalConstructor;
	private RadioButton optReplacementConstructor;
	private System.ComponentModel.IContainer components;

	/// <summary>
	/// mblnAddNew must be assigned before SetUIEnabledStates, which reads it to enable the original
	/// Constructor option. SetInstanceArgEnabledState runs last so it can override the
	/// instance-argument enabling set by SetUIEnabledStates.
	/// </summary>
	internal frmMemberReplacement(bool blnAddNew)
	{
		this.InitializeComponent();
		this.mblnAddNew = blnAddNew;
		this.EnableOrDisableCheckboxes();
		this.SetUIEnabledStates();
		this.SetOptionText();
		this.SetInstanceArgEnabledState();
		optOriginalInstancePropertyOrField.Text = "Instance field/property";
		optOriginalStaticPropertyOrField.Text = "Static field/property";
		optReplacementInstancePropertyOrField.Text = "Instance field/property";
		optReplacementStaticPropertyOrField.Text = "Static field/property";
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Both groups start with "Instance method" checked. The argument count accepts 0–20 and the
	/// instance-argument position 1–20 with a default of 1. OK is the AcceptButton, so Enter runs
	/// validation. Cancel is the CancelButton with DialogResult.Cancel, so Esc closes without
	/// setting mblnCancel.
	/// </summary>
	private void InitializeComponent()
	{
		this.cmdOK = new System.Windows.Forms.Button();
		this.cmdCancel = new System.Windows.Forms.Button();
		this.grpOriginalMember = new System.Windows.Forms.GroupBox();
		this.optOriginalConstructor = new System.Windows.Forms.RadioButton();
		this.txtOriginalMemberName = new System.Windows.Forms.TextBox();
		this.label1 = new System.Windows.Forms.Label();
		this.numNumberArgs = new System.Windows.Forms.NumericUpDown();
		this.lblNumberArgs = new System.Windows.Forms.Label();
		this.optOriginalStaticPropertyOrField = new System.Windows.Forms.RadioButton();
		this.optOriginalInstancePropertyOrField = new System.Windows.Forms.RadioButton();
		this.optOriginalStaticMethod = new System.Windows.Forms.RadioButton();
		this.optOriginalInstanceMethod = new System.Windows.Forms.RadioButton();
		this.grpReplacementMember = new System.Windows.Forms.GroupBox();
		this.optReplacementConstructor = new System.Windows.Forms.RadioButton();
		this.lblArgOrderingNote6 = new System.Windows.Forms.Label();
		this.lblArgOrderingNote4 = new System.Windows.Forms.Label();
		this.lblArgOrderingNote5 = new System.Windows.Forms.Label();
		this.lblArgOrderingNote3 = new System.Windows.Forms.Label();
		this.lblArgOrderingNote2 = new System.Windows.Forms.Label();
		this.lblArgOrderingNote1 = new System.Windows.Forms.Label();
		this.chkIncludeCommentedOutMemberCall = new System.Windows.Forms.CheckBox();
		this.txtNewArgumentOrdering = new System.Windows.Forms.TextBox();
		this.lblNewArgumentList = new System.Windows.Forms.Label();
		this.numArgBecomingInstance = new System.Windows.Forms.NumericUpDown();
		this.lblArgumentBecomingInstanceObject = new System.Windows.Forms.Label();
		this.txtNewStaticMemberClass = new System.Windows.Forms.TextBox();
		this.lblNewStaticMemberClass = new System.Windows.Forms.Label();
		this.txtReplacementMemberName = new System.Windows.Forms.TextBox();
		this.lblReplacementMember = new System.Windows.Forms.Label();
		this.optReplacementStaticPropertyOrField = new System.Windows.Forms.RadioButton();
		this.optReplacementInstancePropertyOrField = new System.Windows.Forms.RadioButton();
		this.optReplacementStaticMethod = new System.Windows.Forms.RadioButton();
		this.optReplacementInstanceMethod = new System.Windows.Forms.RadioButton();
		this.grpOriginalMember.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)this.numNumberArgs).BeginInit();
		this.grpReplacementMember.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)this.numArgBecomingInstance).BeginInit();
		this.SuspendLayout();
		//
		//cmdOK
		//
		this.cmdOK.Location = new System.Drawing.Point(509, 509);
		this.cmdOK.Name = "cmdOK";
		this.cmdOK.Size = new System.Drawing.Size(75, 23);
		this.cmdOK.TabIndex = 2;
		this.cmdOK.Text = "OK";
		this.cmdOK.UseVisualStyleBackColor = true;
		this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
		//
		//cmdCancel
		//
		this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.cmdCancel.Location = new System.Drawing.Point(590, 509);
		this.cmdCancel.Name = "cmdCancel";
		this.cmdCancel.Size = new System.Drawing.Size(75, 23);
		this.cmdCancel.TabIndex = 3;
		this.cmdCancel.Text = "Cancel";
		this.cmdCancel.UseVisualStyleBackColor = true;
		this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
		//
		//grpOriginalMember
		//
		this.grpOriginalMember.BackColor = System.Drawing.Color.Transparent;
		this.grpOriginalMember.Controls.Add(this.optOriginalConstructor);
		this.grpOriginalMember.Controls.Add(this.txtOriginalMemberName);
		this.grpOriginalMember.Controls.Add(this.label1);
		this.grpOriginalMember.Controls.Add(this.numNumberArgs);
		this.grpOriginalMember.Controls.Add(this.lblNumberArgs);
		this.grpOriginalMember.Controls.Add(this.optOriginalStaticPropertyOrField);
		this.grpOriginalMember.Controls.Add(this.optOriginalInstancePropertyOrField);
		this.grpOriginalMember.Controls.Add(this.optOriginalStaticMethod);
		this.grpOriginalMember.Controls.Add(this.optOriginalInstanceMethod);
		this.grpOriginalMember.ForeColor = System.Drawing.SystemColors.ControlText;
		this.grpOriginalMember.Location = new System.Drawing.Point(12, 12);
		this.grpOriginalMember.Name = "grpOriginalMember";
		this.grpOriginalMember.Size = new System.Drawing.Size(653, 111);
		this.grpOriginalMember.TabIndex = 0;
		this.grpOriginalMember.TabStop = false;
		this.grpOriginalMember.Text = "Original member";
		//
		//optOriginalConstructor
		//
		this.optOriginalConstructor.Location = new System.Drawing.Point(413, 46);
		this.optOriginalConstructor.Name = "optOriginalConstructor";
		this.optOriginalConstructor.Size = new System.Drawing.Size(152, 21);
		this.optOriginalConstructor.TabIndex = 4;
		this.optOriginalConstructor.Text = "Constructor";
		this.optOriginalConstructor.UseVisualStyleBackColor = true;
		this.optOriginalConstructor.CheckedChanged += new System.EventHandler(this.optOriginalConstructor_CheckedChanged);
		//
		//txtOriginalMemberName
		//
		this.txtOriginalMemberName.Location = new System.Drawing.Point(210, 79);
		this.txtOriginalMemberName.Name = "txtOriginalMemberName";
		this.txtOriginalMemberName.Size = new System.Drawing.Size(165, 22);
		this.txtOriginalMemberName.TabIndex = 6;
		//
		//label1
		//
		this.label1.Location = new System.Drawing.Point(7, 81);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(197, 17);
		this.label1.TabIndex = 5;
		this.label1.Text = "Original member name:";
		//
		//numNumberArgs
		//
		this.numNumberArgs.Location = new System.Drawing.Point(599, 79);
		this.numNumberArgs.Maximum = new decimal(new int[] {20, 0, 0, 0});
		this.numNumberArgs.Name = "numNumberArgs";
		this.numNumberArgs.Size = new System.Drawing.Size(40, 22);
		this.numNumberArgs.TabIndex = 8;
		//
		//lblNumberArgs
		//
		this.lblNumberArgs.Location = new System.Drawing.Point(395, 81);
		this.lblNumberArgs.Name = "lblNumberArgs";
		this.lblNumberArgs.Size = new System.Drawing.Size(198, 17);
		this.lblNumberArgs.TabIndex = 7;
		this.lblNumberArgs.Text = "Expected # of arguments:";
		//
		//optOriginalStaticPropertyOrField
		//
		this.optOriginalStaticPropertyOrField.Location = new System.Drawing.Point(230, 46);
		this.optOriginalStaticPropertyOrField.Name = "optOriginalStaticPropertyOrField";
		this.optOriginalStaticPropertyOrField.Size = new System.Drawing.Size(177, 21);
		this.optOriginalStaticPropertyOrField.TabIndex = 3;
		this.optOriginalStaticPropertyOrField.Text = "Static field/property";
		this.optOriginalStaticPropertyOrField.UseVisualStyleBackColor = true;
		this.optOriginalStaticPropertyOrField.CheckedChanged += new System.EventHandler(this.optOriginalStaticPropertyOrField_CheckedChanged);
		//
		//optOriginalInstancePropertyOrField
		//
		this.optOriginalInstancePropertyOrField.Location = new System.Drawing.Point(17, 46);
		this.optOriginalInstancePropertyOrField.Name = "optOriginalInstancePropertyOrField";
		this.optOriginalInstancePropertyOrField.Size = new System.Drawing.Size(207, 21);
		this.optOriginalInstancePropertyOrField.TabIndex = 2;
		this.optOriginalInstancePropertyOrField.Text = "Instance field/property";
		this.optOriginalInstancePropertyOrField.UseVisualStyleBackColor = true;
		this.optOriginalInstancePropertyOrField.CheckedChanged += new System.EventHandler(this.optOriginalInstancePropertyOrField_CheckedChanged);
		//
		//optOriginalStaticMethod
		//
		this.optOriginalStaticMethod.Location = new System.Drawing.Point(230, 24);
		this.optOriginalStaticMethod.Name = "optOriginalStaticMethod";
		this.optOriginalStaticMethod.Size = new System.Drawing.Size(158, 21);
		this.optOriginalStaticMethod.TabIndex = 1;
		this.optOriginalStaticMethod.Text = "Static method";
		this.optOriginalStaticMethod.UseVisualStyleBackColor = true;
		this.optOriginalStaticMethod.CheckedChanged += new System.EventHandler(this.optOriginalStaticMethod_CheckedChanged);
		//
		//optOriginalInstanceMethod
		//
		this.optOriginalInstanceMethod.Checked = true;
		this.optOriginalInstanceMethod.Location = new System.Drawing.Point(17, 24);
		this.optOriginalInstanceMethod.Name = "optOriginalInstanceMethod";
		this.optOriginalInstanceMethod.Size = new System.Drawing.Size(207, 21);
		this.optOriginalInstanceMethod.TabIndex = 0;
		this.optOriginalInstanceMethod.TabStop = true;
		this.optOriginalInstanceMethod.Text = "Instance method";
		this.optOriginalInstanceMethod.UseVisualStyleBackColor = true;
		this.optOriginalInstanceMethod.CheckedChanged += new System.EventHandler(this.optOriginalInstanceMethod_CheckedChanged);
		//
		//grpReplacementMember
		//
		this.grpReplacementMember.BackColor = System.Drawing.Color.Transparent;
		this.grpReplacementMember.Controls.Add(this.optReplacementConstructor);
		this.grpReplacementMember.Controls.Add(this.lblArgOrderingNote6);
		this.grpReplacementMember.Controls.Add(this.lblArgOrderingNote4);
		this.grpReplacementMember.Controls.Add(this.lblArgOrderingNote5);
		this.grpReplacementMember.Controls.Add(this.lblArgOrderingNote3);
		this.grpReplacementMember.Controls.Add(this.lblArgOrderingNote2);
		this.grpReplacementMember.Controls.Add(this.lblArgOrderingNote1);
		this.grpReplacementMember.Controls.Add(this.chkIncludeCommentedOutMemberCall);
		this.grpReplacementMember.Controls.Add(this.txtNewArgumentOrdering);
		this.grpReplacementMember.Controls.Add(this.lblNewArgumentList);
		this.grpReplacementMember.Controls.Add(this.numArgBecomingInstance);
		this.grpReplacementMember.Controls.Add(this.lblArgumentBecomingInstanceObject);
		this.grpReplacementMember.Controls.Add(this.txtNewStaticMemberClass);
		this.grpReplacementMember.Controls.Add(this.lblNewStaticMemberClass);
		this.grpReplacementMember.Controls.Add(this.txtReplacementMemberName);
		this.grpReplacementMember.Controls.Add(this.lblReplacementMember);
		this.grpReplacementMember.Controls.Add(this.optReplacementStaticPropertyOrField);
		this.grpReplacementMember.Controls.Add(this.optReplacementInstancePropertyOrField);
		this.grpReplacementMember.Controls.Add(this.optReplacementStaticMethod);
		this.grpReplacementMember.Controls.Add(this.optReplacementInstanceMethod);
		this.grpReplacementMember.Location = new System.Drawing.Point(12, 135);
		this.grpReplacementMember.Name = "grpReplacementMember";
		this.grpReplacementMember.Size = new System.Drawing.Size(653, 358);
		this.grpReplacementMember.TabIndex = 1;
		this.grpReplacementMember.TabStop = false;
		this.grpReplacementMember.Text = "Replacement member";
		//
		//optReplacementConstructor
		//
		this.optReplacementConstructor.Location = new System.Drawing.Point(413, 46);
		this.optReplacementConstructor.Name = "optReplacementConstructor";
		this.optReplacementConstructor.Size = new System.Drawing.Size(152, 21);
		this.optReplacementConstructor.TabIndex = 4;
		this.optReplacementConstructor.Text = "Constructor";
		this.optReplacementConstructor.UseVisualStyleBackColor = true;
		this.optReplacementConstructor.CheckedChanged += new System.EventHandler(this.optReplacementConstructor_CheckedChanged);
		//
		//lblArgOrderingNote6
		//
		this.lblArgOrderingNote6.Location = new System.Drawing.Point(11, 324);
		this.lblArgOrderingNote6.Name = "lblArgOrderingNote6";
		this.lblArgOrderingNote6.Size = new System.Drawing.Size(354, 17);
		this.lblArgOrderingNote6.TabIndex = 19;
		this.lblArgOrderingNote6.Text = "Example: \"foo\", a2, a1, 4, instance";
		//
		//lblArgOrderingNote4
		//
		this.lblArgOrderingNote4.Location = new System.Drawing.Point(11, 281);
		this.lblArgOrderingNote4.Name = "lblArgOrderingNote4";
		this.lblArgOrderingNote4.Size = new System.Drawing.Size(345, 17);
		this.lblArgOrderingNote4.TabIndex = 17;
		this.lblArgOrderingNote4.Text = "- All other tokens are included as literals.";
		//
		//lblArgOrderingNote5
		//
		this.lblArgOrderingNote5.Location = new System.Drawing.Point(11, 306);
		this.lblArgOrderingNote5.Name = "lblArgOrderingNote5";
		this.lblArgOrderingNote5.Size = new System.Drawing.Size(305, 17);
		this.lblArgOrderingNote5.TabIndex = 18;
		this.lblArgOrderingNote5.Text = "Example: a1, a3, a2";
		//
		//lblArgOrderingNote3
		//
		this.lblArgOrderingNote3.Location = new System.Drawing.Point(11, 263);
		this.lblArgOrderingNote3.Name = "lblArgOrderingNote3";
		this.lblArgOrderingNote3.Size = new System.Drawing.Size(632, 17);
		this.lblArgOrderingNote3.TabIndex = 16;
		this.lblArgOrderingNote3.Text = "- Use 'instance' for the original instance (applies to instance members replaced " + "by static methods).";
		//
		//lblArgOrderingNote2
		//
		this.lblArgOrderingNote2.Location = new System.Drawing.Point(11, 245);
		this.lblArgOrderingNote2.Name = "lblArgOrderingNote2";
		this.lblArgOrderingNote2.Size = new System.Drawing.Size(607, 17);
		this.lblArgOrderingNote2.TabIndex = 15;
		this.lblArgOrderingNote2.Text = "- Use an 'a' prefix for original arguments, followed by the original position (1" + "-based).";
		//
		//lblArgOrderingNote1
		//
		this.lblArgOrderingNote1.Location = new System.Drawing.Point(11, 227);
		this.lblArgOrderingNote1.Name = "lblArgOrderingNote1";
		this.lblArgOrderingNote1.Size = new System.Drawing.Size(305, 17);
		this.lblArgOrderingNote1.TabIndex = 14;
		this.lblArgOrderingNote1.Text = "- Use a comma-delimited list.";
		//
		//chkIncludeCommentedOutMemberCall
		//
		this.chkIncludeCommentedOutMemberCall.Location = new System.Drawing.Point(10, 116);
		this.chkIncludeCommentedOutMemberCall.Name = "chkIncludeCommentedOutMemberCall";
		this.chkIncludeCommentedOutMemberCall.Size = new System.Drawing.Size(365, 21);
		this.chkIncludeCommentedOutMemberCall.TabIndex = 7;
		this.chkIncludeCommentedOutMemberCall.Text = "Include the commented original statement";
		this.chkIncludeCommentedOutMemberCall.UseVisualStyleBackColor = true;
		//
		//txtNewArgumentOrdering
		//
		this.txtNewArgumentOrdering.Location = new System.Drawing.Point(210, 198);
		this.txtNewArgumentOrdering.Name = "txtNewArgumentOrdering";
		this.txtNewArgumentOrdering.Size = new System.Drawing.Size(165, 22);
		this.txtNewArgumentOrdering.TabIndex = 13;
		//
		//lblNewArgumentList
		//
		this.lblNewArgumentList.Location = new System.Drawing.Point(7, 200);
		this.lblNewArgumentList.Name = "lblNewArgumentList";
		this.lblNewArgumentList.Size = new System.Drawing.Size(197, 17);
		this.lblNewArgumentList.TabIndex = 12;
		this.lblNewArgumentList.Text = "New argument list:";
		//
		//numArgBecomingInstance
		//
		this.numArgBecomingInstance.Location = new System.Drawing.Point(285, 86);
		this.numArgBecomingInstance.Maximum = new decimal(new int[] {20, 0, 0, 0});
		this.numArgBecomingInstance.Minimum = new decimal(new int[] {1, 0, 0, 0});
		this.numArgBecomingInstance.Name = "numArgBecomingInstance";
		this.numArgBecomingInstance.Size = new System.Drawing.Size(40, 22);
		this.numArgBecomingInstance.TabIndex = 6;
		this.numArgBecomingInstance.Value = new decimal(new int[] {1, 0, 0, 0});
		//
		//lblArgumentBecomingInstanceObject
		//
		this.lblArgumentBecomingInstanceObject.Location = new System.Drawing.Point(7, 88);
		this.lblArgumentBecomingInstanceObject.Name = "lblArgumentBecomingInstanceObject";
		this.lblArgumentBecomingInstanceObject.Size = new System.Drawing.Size(272, 17);
		this.lblArgumentBecomingInstanceObject.TabIndex = 5;
		this.lblArgumentBecomingInstanceObject.Text = "Argument becoming the instance:";
		//
		//txtNewStaticMemberClass
		//
		this.txtNewStaticMemberClass.Location = new System.Drawing.Point(210, 172);
		this.txtNewStaticMemberClass.Name = "txtNewStaticMemberClass";
		this.txtNewStaticMemberClass.Size = new System.Drawing.Size(165, 22);
		this.txtNewStaticMemberClass.TabIndex = 11;
		//
		//lblNewStaticMemberClass
		//
		this.lblNewStaticMemberClass.Location = new System.Drawing.Point(7, 174);
		this.lblNewStaticMemberClass.Name = "lblNewStaticMemberClass";
		this.lblNewStaticMemberClass.Size = new System.Drawing.Size(155, 17);
		this.lblNewStaticMemberClass.TabIndex = 10;
		this.lblNewStaticMemberClass.Text = "New class:";
		//
		//txtReplacementMemberName
		//
		this.txtReplacementMemberName.Location = new System.Drawing.Point(210, 146);
		this.txtReplacementMemberName.Name = "txtReplacementMemberName";
		this.txtReplacementMemberName.Size = new System.Drawing.Size(165, 22);
		this.txtReplacementMemberName.TabIndex = 9;
		//
		//lblReplacementMember
		//
		this.lblReplacementMember.Location = new System.Drawing.Point(7, 148);
		this.lblReplacementMember.Name = "lblReplacementMember";
		this.lblReplacementMember.Size = new System.Drawing.Size(197, 17);
		this.lblReplacementMember.TabIndex = 8;
		this.lblReplacementMember.Text = "New member name:";
		//
		//optReplacementStaticPropertyOrField
		//
		this.optReplacementStaticPropertyOrField.Location = new System.Drawing.Point(230, 46);
		this.optReplacementStaticPropertyOrField.Name = "optReplacementStaticPropertyOrField";
		this.optReplacementStaticPropertyOrField.Size = new System.Drawing.Size(177, 21);
		this.optReplacementStaticPropertyOrField.TabIndex = 3;
		this.optReplacementStaticPropertyOrField.Text = "Static field/property";
		this.optReplacementStaticPropertyOrField.UseVisualStyleBackColor = true;
		this.optReplacementStaticPropertyOrField.CheckedChanged += new System.EventHandler(this.optReplacementStaticPropertyOrField_CheckedChanged);
		//
		//optReplacementInstancePropertyOrField
		//
		this.optReplacementInstancePropertyOrField.Location = new System.Drawing.Point(17, 46);
		this.optReplacementInstancePropertyOrField.Name = "optReplacementInstancePropertyOrField";
		this.optReplacementInstancePropertyOrField.Size = new System.Drawing.Size(207, 21);
		this.optReplacementInstancePropertyOrField.TabIndex = 2;
		this.optReplacementInstancePropertyOrField.Text = "Instance field/property";
		this.optReplacementInstancePropertyOrField.UseVisualStyleBackColor = true;
		this.optReplacementInstancePropertyOrField.CheckedChanged += new System.EventHandler(this.optReplacementInstancePropertyOrField_CheckedChanged);
		//
		//optReplacementStaticMethod
		//
		this.optReplacementStaticMethod.Location = new System.Drawing.Point(230, 24);
		this.optReplacementStaticMethod.Name = "optReplacementStaticMethod";
		this.optReplacementStaticMethod.Size = new System.Drawing.Size(158, 21);
		this.optReplacementStaticMethod.TabIndex = 1;
		this.optReplacementStaticMethod.Text = "Static method";
		this.optReplacementStaticMethod.UseVisualStyleBackColor = true;
		this.optReplacementStaticMethod.CheckedChanged += new System.EventHandler(this.optReplacementStaticMethod_CheckedChanged);
		//
		//optReplacementInstanceMethod
		//
		this.optReplacementInstanceMethod.Checked = true;
		this.optReplacementInstanceMethod.Location = new System.Drawing.Point(17, 24);
		this.optReplacementInstanceMethod.Name = "optReplacementInstanceMethod";
		this.optReplacementInstanceMethod.Size = new System.Drawing.Size(207, 21);
		this.optReplacementInstanceMethod.TabIndex = 0;
		this.optReplacementInstanceMethod.TabStop = true;
		this.optReplacementInstanceMethod.Text = "Instance method";
		this.optReplacementInstanceMethod.UseVisualStyleBackColor = true;
		this.optReplacementInstanceMethod.CheckedChanged += new System.EventHandler(this.optReplacementInstanceMethod_CheckedChanged);
		//
		//frmMemberReplacement
		//
		this.AcceptButton = this.cmdOK;
		this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		this.BackColor = System.Drawing.SystemColors.Control;
		this.CancelButton = this.cmdCancel;
		this.ClientSize = new System.Drawing.Size(678, 544);
		this.Controls.Add(this.grpReplacementMember);
		this.Controls.Add(this.grpOriginalMember);
		this.Controls.Add(this.cmdOK);
		this.Controls.Add(this.cmdCancel);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "frmMemberReplacement";
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = "Member Replacement";
		this.grpOriginalMember.ResumeLayout(false);
		this.grpOriginalMember.PerformLayout();
		((System.ComponentModel.ISupportInitialize)this.numNumberArgs).EndInit();
		this.grpReplacementMember.ResumeLayout(false);
		this.grpReplacementMember.PerformLayout();
		((System.ComponentModel.ISupportInitialize)this.numArgBecomingInstance).EndInit();
		this.ResumeLayout(false);
	}

	/// <summary>
	/// Validates the form in a fixed order and stops at the first failure, with a message and focus
	/// on the offending control. The order is: original name, duplicate rule, replacement name, use
	/// of the 'instance' token, instance/static compatibility, and the class for static or
	/// constructor replacements. Only when every check passes does it mark the result accepted and
	/// close.
	/// </summary>
	private void cmdOK_Click(object sender, EventArgs e)
	{
		string strOriginalMemberName = txtOriginalMemberName.Text.Trim();
		// A constructor original counts as neither a method nor an instance member in these flags.
		// It is identified only by blnOriginalMemberIsConstructor.
		bool blnOriginalMemberIsMethod = (optOriginalInstanceMethod.Checked || optOriginalStaticMethod.Checked);
		bool blnOriginalMemberIsInstance = (optOriginalInstanceMethod.Checked || optOriginalInstancePropertyOrField.Checked);
		bool blnOriginalMemberIsConstructor = optOriginalConstructor.Checked;

		int intArgCount = Convert.ToInt32(numNumberArgs.Value);
		string strReplacementMemberName = txtReplacementMemberName.Text.Trim();
		bool blnReplacementMemberIsInstance = (optReplacementInstanceMethod.Checked || optReplacementInstancePropertyOrField.Checked);
		bool blnReplacementMemberIsConstructor = optReplacementConstructor.Checked;

		// Constructors have no member name, so an empty name is accepted for them.
		if (strOriginalMemberName.Length == 0 && ! blnOriginalMemberIsConstructor)
		{
			AppUI.DisplayMessageBox(this, "Enter the name of the original member to replace.");
			txtOriginalMemberName.Focus();
			return;
		}

		// In add mode the check always runs. In edit mode it runs only if the trimmed name differs
		// from the loaded one, so an unchanged rule is not reported as a duplicate of itself.
		if (this.mblnAddNew || strOriginalMemberName != this.mstrOriginalMemberName)
		{
			if (MemberReplacements.Contains(this.mstrJavaFileName, strOriginalMemberName, blnOriginalMemberIsInstance, blnOriginalMemberIsMethod, blnOriginalMemberIsConstructor, intArgCount))
			{
				if (blnOriginalMemberIsConstructor)
				{
					AppUI.DisplayMessageBox(this, "A replacement for this constructor already exists.");
				}
				else
				{
					AppUI.DisplayMessageBox(this, "A replacement for " + strOriginalMemberName + " already exists.");
				}
				txtOriginalMemberName.Focus();
				return;
			}
		}

		if (strReplacementMemberName.Length == 0 && ! blnReplacementMemberIsConstructor)
		{
			AppUI.DisplayMessageBox(this, "Enter the name of the member replacing the original member.");
			txtReplacementMemberName.Focus();
			return;
		}

		// A result above -1 means the token 'instance' was found in the new argument list. The
		// check uses StringFunctions.IndexOfOutsideLiterals rather than a plain search.
		bool blnIncludesInstanceToken = (StringFunctions.IndexOfOutsideLiterals(this.txtNewArgumentOrdering.Text, "instance", 0, false, true, false) > -1);

		// 'instance' is accepted only when the original is an instance member and the replacement
		// is not. That means a static method, a static field/property or a constructor.
		if (blnIncludesInstanceToken)
		{
			if (! blnOriginalMemberIsInstance)
			{
				AppUI.DisplayMessageBox(this, "You've entered 'instance' in the new argument list, but the original member is static.");
				this.txtNewArgumentOrdering.Focus();
				return;
			}
			else if (blnReplacementMemberIsInstance)
			{
				AppUI.DisplayMessageBox(this, "You've entered 'instance' in the new argument list, but the replacement method is an instance method.");
				this.txtNewArgumentOrdering.Focus();
				return;
			}
		}
		else if (blnOriginalMemberIsInstance && ! blnReplacementMemberIsInstance)
		{
			if (this.optReplacementStaticMethod.Checked)
			{
				if (! AppUI.DisplayContinueOrCancel(this, "You are converting an instance member reference to a static method reference, but not using the instance qualifier - are you sure?", true))
				{
					return;
				}
			}
			else if (blnReplacementMemberIsConstructor)
			{
				if (! AppUI.DisplayContinueOrCancel(this, "You are converting an instance member reference to a constructor reference, but not using the instance qualifier - are you sure?", true))
				{
					return;
				}
			}
		}

		// An instance replacement needs an object to call it on. A static-method original supplies
		// one of its arguments: for example, with 2 expected arguments, a position of 3 is
		// rejected and 1 or 2 is accepted. A static field/property original has no arguments, so
		// it is always rejected.
		if (blnReplacementMemberIsInstance)
		{
			if (this.optOriginalStaticMethod.Checked)
			{
				if (intArgCount == 0)
				{
					AppUI.DisplayMessageBox(this, "The number of arguments must be greater than zero to convert from a static method to an instance member (one argument is used to qualify the member).");
					numNumberArgs.Focus();
					return;
				}

				int intArgPositionBecomingInstanceObject = Convert.ToInt32(numArgBecomingInstance.Value);
				if (intArgPositionBecomingInstanceObject > intArgCount)
				{
					AppUI.DisplayMessageBox(this, "The position of the argument becoming the instance variable must be less than or equal to the number of expected arguments.");
					numArgBecomingInstance.Focus();
					return;
				}
			}
			else if ((! blnOriginalMemberIsMethod) && ! blnOriginalMemberIsInstance)
			{
				// Only the wording differs for Java source; either way the form stays open.
				if (CSharpSource.SourceCodeType == CodeLanguage.JavaCode)
				{
					AppUI.DisplayMessageBox(this, "A static field cannot be converted to an instance member (there is nothing that can be used as the new instance object).");
				}
				else
				{
					AppUI.DisplayMessageBox(this, "A static field or property cannot be converted to an instance member (there is nothing that can be used as the new instance object).");
				}
				return;
			}
		}
		else if (this.txtNewStaticMemberClass.Text.Trim().Length == 0)
		{
			if (blnReplacementMemberIsConstructor)
			{
				AppUI.DisplayMessageBox(this, "Enter the name of the class containing the constructor.");
			}
			else
			{
				AppUI.DisplayMessageBox(this, "Enter the name of the class containing the static member " + strReplacementMemberName + ".");
			}
			this.txtNewStaticMemberClass.Focus();
			return;
		}

		// mblnCancel marks acceptance: DisplayForm and OpenForEdit build a result only when it is
		// true.
		this.mblnCancel = true;
		this.Close();
	}

	private void cmdCancel_Click(object sender, EventArgs e)
	{
		this.Close();
	}

	/// <summary>
	/// Opens the dialog modally for a new rule. It returns a MemberReplacement built from the
	/// controls if OK was accepted, otherwise null.
	/// </summary>
	internal MemberReplacement DisplayForm(Form owner, Dictionary<string, List<MemberReplacement>> dctMemberReplacements, string strJavaFileName)
	{
		this.mdctMemberReplacements = dctMemberReplacements;
		this.mstrJavaFileName = strJavaFileName;
		this.mstrOriginalMemberName = ""; // so we know it's an add
		this.ShowDialog(owner);

		if (this.mblnCancel)
		{
			return this.MemberReplacementClassInstance;
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Builds a new MemberReplacement from the current control values each time it is read,
	/// including values in disabled controls such as the argument count or class name.
	/// </summary>
	private MemberReplacement MemberReplacementClassInstance
	{
		get
		{
			// The replacement method flag is true only for the two method options; the Constructor
			// option is passed separately.
			return new MemberReplacement(this.txtOriginalMemberName.Text.Trim(), this.optOriginalInstanceMethod.Checked || this.optOriginalInstancePropertyOrField.Checked, this.optOriginalInstanceMethod.Checked || this.optOriginalStaticMethod.Checked, this.optOriginalConstructor.Checked, Convert.ToInt32(this.numNumberArgs.Value), this.txtReplacementMemberName.Text.Trim(), this.optReplacementInstancePropertyOrField.Checked || this.optReplacementInstanceMethod.Checked, this.optReplacementStaticMethod.Checked || this.optReplacementInstanceMethod.Checked, this.optReplacementConstructor.Checked, this.txtNewStaticMemberClass.Text.Trim(), Convert.ToInt32(this.numArgBecomingInstance.Value), this.chkIncludeCommentedOutMemberCall.Checked, this.txtNewArgumentOrdering.Text.Trim());
		}
	}

	/// <summary>
	/// Loads memberReplacement into the controls, shows the dialog, and on acceptance replaces the
	/// ref argument with a newly built instance and returns true. It returns false and leaves the
	/// argument unchanged otherwise.
	/// </summary>
	internal bool OpenForEdit(Form owner, ref MemberReplacement memberReplacement, Dictionary<string, List<MemberReplacement>> dctMemberReplacements, string strJavaFileName)
	{
		this.mdctMemberReplacements = dctMemberReplacements;
		this.mstrJavaFileName = strJavaFileName;

		this.mstrOriginalMemberName = memberReplacement.SourceMemberName;
		txtOriginalMemberName.Enabled = false;
		txtOriginalMemberName.Text = memberReplacement.SourceMemberName;
		// Each Checked assignment can fire its CheckedChanged handler, which refreshes enabled
		// states as the flags are loaded. The explicit refresh calls below set the final state.
		optOriginalInstanceMethod.Checked = (memberReplacement.IsMethod && memberReplacement.IsInstanceMember);
		optOriginalInstancePropertyOrField.Checked = (memberReplacement.IsInstanceMember && ! memberReplacement.IsMethod);
		optOriginalStaticMethod.Checked = (! memberReplacement.IsInstanceMember && memberReplacement.IsMethod);
		optOriginalStaticPropertyOrField.Checked = (! memberReplacement.IsMethod && ! memberReplacement.IsInstanceMember && ! memberReplacement.IsConstructor);
		optOriginalConstructor.Checked = memberReplacement.IsConstructor;
		// NumericUpDown throws if a value falls outside its range, which here is 0–20 for the
		// argument count and 1–20 for the instance position.
		numNumberArgs.Value = memberReplacement.ParameterCount;
		chkIncludeCommentedOutMemberCall.Checked = memberReplacement.FlagsUsage;
		txtReplacementMemberName.Text = memberReplacement.TargetMemberName;
		optReplacementInstanceMethod.Checked = (memberReplacement.HasArgumentPattern && memberReplacement.TargetIsInstanceMember);
		optReplacementInstancePropertyOrField.Checked = (memberReplacement.TargetIsInstanceMember && ! memberReplacement.HasArgumentPattern);
		optReplacementStaticMethod.Checked = (! memberReplacement.TargetIsInstanceMember && memberReplacement.HasArgumentPattern);
		optReplacementStaticPropertyOrField.Checked = (! memberReplacement.HasArgumentPattern && ! memberReplacement.TargetIsInstanceMember && ! memberReplacement.TargetIsConstructor);
		optReplacementConstructor.Checked = memberReplacement.TargetIsConstructor;
		this.txtNewArgumentOrdering.Text = memberReplacement.ArgumentPattern;
		// Only one of these is loaded: the instance-argument position for instance targets, or the
		// class name for static and constructor targets.
		if (memberReplacement.TargetIsInstanceMember)
		{
			this.numArgBecomingInstance.Value = memberReplacement.InstanceArgumentIndex;
		}
		else
		{
			this.txtNewStaticMemberClass.Text = memberReplacement.TargetTypeName;
		}

		this.EnableOrDisableCheckboxes();
		this.SetUIEnabledStates();
		this.SetInstanceArgEnabledState();
		// For an edited constructor rule, every member-kind option is locked except the
		// replacement static method. For other rules, the original cannot be changed into a
		// constructor.
		if (optOriginalConstructor.Checked)
		{
			optOriginalInstanceMethod.Enabled = false;
			optOriginalInstancePropertyOrField.Enabled = false;
			optOriginalStaticMethod.Enabled = false;
			optOriginalStaticPropertyOrField.Enabled = false;
			optReplacementConstructor.Enabled = false;
			optReplacementInstanceMethod.Enabled = false;
			optReplacementInstancePropertyOrField.Enabled = false;
			optReplacementStaticPropertyOrField.Enabled = false;
		}
		else
		{
			optOriginalConstructor.Enabled = false;
		}
		this.ShowDialog(owner);

		if (this.mblnCancel)
		{
			memberReplacement = this.MemberReplacementClassInstance;
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Applies the rules that follow from the original member kind. Argument count is enabled for
	/// methods and constructors. The replacement Constructor option is offered only for a
	/// static-method original. A constructor original leaves only the replacement static method,
	/// and checking it fires that handler's refresh.
	/// </summary>
	private void EnableOrDisableCheckboxes()
	{
		bool blnIsMethod = optOriginalStaticMethod.Checked || optOriginalInstanceMethod.Checked || optOriginalConstructor.Checked;
		this.lblNumberArgs.Enabled = blnIsMethod;
		this.numNumberArgs.Enabled = blnIsMethod;

		this.txtOriginalMemberName.Enabled = ! optOriginalConstructor.Checked;

		this.optReplacementConstructor.Enabled = optOriginalStaticMethod.Checked;

		this.optReplacementInstanceMethod.Enabled = ! optOriginalConstructor.Checked;
		this.optReplacementInstancePropertyOrField.Enabled = ! optOriginalConstructor.Checked;
		this.optReplacementStaticPropertyOrField.Enabled = ! optOriginalConstructor.Checked;
		if (optOriginalConstructor.Checked)
		{
			this.optReplacementStaticMethod.Checked = true;
		}
	}

	/// <summary>
	/// Unchecking the previous radio also raises CheckedChanged. The guard makes each switch
	/// refresh once, from the newly checked option. The other option handlers below use the same
	/// guard.
	/// </summary>
	private void optOriginalInstanceMethod_CheckedChanged(object sender, EventArgs e)
	{
		if (this.optOriginalInstanceMethod.Checked)
		{
			EnableOrDisableCheckboxes();
			SetInstanceArgEnabledState();
			SetOptionText();
		}
	}

	private void optOriginalInstancePropertyOrField_CheckedChanged(object sender, EventArgs e)
	{
		if (this.optOriginalInstancePropertyOrField.Checked)
		{
			EnableOrDisableCheckboxes();
			SetInstanceArgEnabledState();
			SetOptionText();
		}
	}

	private void optOriginalStaticMethod_CheckedChanged(object sender, EventArgs e)
	{
		if (this.optOriginalStaticMethod.Checked)
		{
			EnableOrDisableCheckboxes();
			SetInstanceArgEnabledState();
			SetOptionText();
		}
	}

	private void optOriginalStaticPropertyOrField_CheckedChanged(object sender, EventArgs e)
	{
		if (this.optOriginalStaticPropertyOrField.Checked)
		{
			EnableOrDisableCheckboxes();
			SetInstanceArgEnabledState();
			SetOptionText();
		}
	}

	private void optOriginalConstructor_CheckedChanged(object sender, EventArgs e)
	{
		if (this.optOriginalConstructor.Checked)
		{
			EnableOrDisableCheckboxes();
			SetInstanceArgEnabledState();
			SetOptionText();
		}
	}

	/// <summary>
	/// When the original is a field/property, the replacement method options are relabelled as
	/// get/set methods. Otherwise they revert to plain method labels.
	/// </summary>
	private void SetOptionText()
	{
		if (this.optOriginalInstancePropertyOrField.Checked || this.optOriginalStaticPropertyOrField.Checked)
		{
			this.optReplacementInstanceMethod.Text = "Instance get/set methods";
			this.optReplacementStaticMethod.Text = "Static get/set methods";
		}
		else
		{
			this.optReplacementInstanceMethod.Text = "Instance method";
			this.optReplacementStaticMethod.Text = "Static method";
		}
	}

	/// <summary>
	/// Applies the rules that follow from the replacement member kind. An instance replacement
	/// disables the class box. A constructor replacement disables the member name box and forces
	/// the original to a static method, which starts that option's handler. Field/property
	/// replacements disable the argument list and its notes.
	/// </summary>
	private void SetUIEnabledStates()
	{
		bool blnReplacingWithInstanceMethodOrField = this.optReplacementInstanceMethod.Checked || this.optReplacementInstancePropertyOrField.Checked;
		this.txtNewStaticMemberClass.Enabled = ! blnReplacingWithInstanceMethodOrField;
		this.lblNewStaticMemberClass.Enabled = ! blnReplacingWithInstanceMethodOrField;
		this.lblArgumentBecomingInstanceObject.Enabled = blnReplacingWithInstanceMethodOrField;
		// Every caller follows this method with SetInstanceArgEnabledState, which further limits
		// these two controls to the static-method-to-instance case.
		this.numArgBecomingInstance.Enabled = blnReplacingWithInstanceMethodOrField;
		this.lblReplacementMember.Enabled = ! this.optReplacementConstructor.Checked;
		this.txtReplacementMemberName.Enabled = ! this.optReplacementConstructor.Checked;

		// The original Constructor option is offered only in add mode and only when the
		// replacement is not a constructor.
		this.optOriginalConstructor.Enabled = this.mblnAddNew && ! this.optReplacementConstructor.Checked;
		this.optOriginalInstanceMethod.Enabled = ! this.optReplacementConstructor.Checked;
		this.optOriginalInstancePropertyOrField.Enabled = ! this.optReplacementConstructor.Checked;
		this.optOriginalStaticPropertyOrField.Enabled = ! this.optReplacementConstructor.Checked;
		if (this.optReplacementConstructor.Checked)
		{
			// constructors can only be replacement for static methods
			this.optOriginalStaticMethod.Checked = true;
		}

		bool blnReplacingWithMethodOrField = this.optReplacementInstanceMethod.Checked || this.optReplacementStaticMethod.Checked || this.optReplacementConstructor.Checked;
		this.lblNewArgumentList.Enabled = blnReplacingWithMethodOrField;
		this.txtNewArgumentOrdering.Enabled = blnReplacingWithMethodOrField;
		this.lblArgOrderingNote1.Enabled = blnReplacingWithMethodOrField;
		this.lblArgOrderingNote2.Enabled = blnReplacingWithMethodOrField;
		this.lblArgOrderingNote3.Enabled = blnReplacingWithMethodOrField;
		this.lblArgOrderingNote4.Enabled = blnReplacingWithMethodOrField;
		this.lblArgOrderingNote5.Enabled = blnReplacingWithMethodOrField;
		this.lblArgOrderingNote6.Enabled = blnReplacingWithMethodOrField;
	}

	private void optReplacementInstanceMethod_CheckedChanged(object sender, EventArgs e)
	{
		if (this.optReplacementInstanceMethod.Checked)
		{
			SetUIEnabledStates();
			SetInstanceArgEnabledState();
		}
	}

	private void optReplacementInstancePropertyOrField_CheckedChanged(object sender, EventArgs e)
	{
		if (this.optReplacementInstancePropertyOrField.Checked)
		{
			SetUIEnabledStates();
			SetInstanceArgEnabledState();
		}
	}

	private void optReplacementStaticMethod_CheckedChanged(object sender, EventArgs e)
	{
		if (this.optReplacementStaticMethod.Checked)
		{
			SetUIEnabledStates();
			SetInstanceArgEnabledState();
		}
	}

	private void optReplacementStaticPropertyOrField_CheckedChanged(object sender, EventArgs e)
	{
		if (this.optReplacementStaticPropertyOrField.Checked)
		{
			SetUIEnabledStates();
			SetInstanceArgEnabledState();
		}
	}

	private void optReplacementConstructor_CheckedChanged(object sender, EventArgs e)
	{
		if (this.optReplacementConstructor.Checked)
		{
			SetUIEnabledStates();
			SetInstanceArgEnabledState();
		}
	}

	/// <summary>
	/// The instance position control is enabled only when a static-method original is replaced by
	/// an instance method or an instance field/property. In every other combination its value is
	/// ignored by cmdOK_Click but still stored by MemberReplacementClassInstance.
	/// </summary>
	private void SetInstanceArgEnabledState()
	{
		// Can only set instance argument when the original static method is replaced with an instance member
		bool blnEnabled = false;
		if (this.optOriginalStaticMethod.Checked)
		{
			if (this.optReplacementInstanceMethod.Checked || this.optReplacementInstancePropertyOrField.Checked)
			{
				blnEnabled = true;
			}
		}
		this.lblArgumentBecomingInstanceObject.Enabled = blnEnabled;
		this.numArgBecomingInstance.Enabled = blnEnabled;
	}
}
