using System;
using System.ComponentModel;
using System.Drawing;

partial class frmMemberReplacement
{
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private System.ComponentModel.IContainer components;

    private void InitializeComponent()
    {
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.optOriginalConstructor = new System.Windows.Forms.RadioButton();
            this.txtOriginalMemberName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.numNumberArgs = new System.Windows.Forms.NumericUpDown();
            this.lblNumberArgs = new System.Windows.Forms.Label();
            this.optOriginalStaticPropertyOrField = new System.Windows.Forms.RadioButton();
            this.optOriginalInstancePropertyOrField = new System.Windows.Forms.RadioButton();
            this.optOriginalStaticMethod = new System.Windows.Forms.RadioButton();
            this.optOriginalInstanceMethod = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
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
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.numNumberArgs).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.numArgBecomingInstance).BeginInit();
            this.SuspendLayout();
            //
            //cmdOK
            //
            this.cmdOK.Location = new System.Drawing.Point(457, 467);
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
            this.cmdCancel.Location = new System.Drawing.Point(538, 467);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.cmdCancel.TabIndex = 3;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            //
            //groupBox1
            //
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Controls.Add(this.optOriginalConstructor);
            this.groupBox1.Controls.Add(this.txtOriginalMemberName);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.numNumberArgs);
            this.groupBox1.Controls.Add(this.lblNumberArgs);
            this.groupBox1.Controls.Add(this.optOriginalStaticPropertyOrField);
            this.groupBox1.Controls.Add(this.optOriginalInstancePropertyOrField);
            this.groupBox1.Controls.Add(this.optOriginalStaticMethod);
            this.groupBox1.Controls.Add(this.optOriginalInstanceMethod);
            this.groupBox1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(601, 111);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Original Member";
            //
            //optOriginalConstructor
            //
            this.optOriginalConstructor.Location = new System.Drawing.Point(335, 49);
            this.optOriginalConstructor.Name = "optOriginalConstructor";
            this.optOriginalConstructor.Size = new System.Drawing.Size(122, 24);
            this.optOriginalConstructor.TabIndex = 4;
            this.optOriginalConstructor.Text = "Constructor";
            this.optOriginalConstructor.UseVisualStyleBackColor = true;
            this.optOriginalConstructor.CheckedChanged += new System.EventHandler(this.optOriginalConstructor_CheckedChanged);
            //
            //txtOriginalMemberName
            //
            this.txtOriginalMemberName.Location = new System.Drawing.Point(167, 79);
            this.txtOriginalMemberName.Name = "txtOriginalMemberName";
            this.txtOriginalMemberName.Size = new System.Drawing.Size(165, 20);
            this.txtOriginalMemberName.TabIndex = 6;
            //
            //label1
            //
            this.label1.Location = new System.Drawing.Point(7, 82);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(158, 16);
            this.label1.TabIndex = 5;
            this.label1.Text = "Original member name:";
            //
            //numNumberArgs
            //
            this.numNumberArgs.Location = new System.Drawing.Point(532, 79);
            this.numNumberArgs.Maximum = new decimal(new int[] {20, 0, 0, 0});
            this.numNumberArgs.Name = "numNumberArgs";
            this.numNumberArgs.Size = new System.Drawing.Size(40, 20);
            this.numNumberArgs.TabIndex = 8;
            //
            //lblNumberArgs
            //
            this.lblNumberArgs.Location = new System.Drawing.Point(363, 82);
            this.lblNumberArgs.Name = "lblNumberArgs";
            this.lblNumberArgs.Size = new System.Drawing.Size(166, 16);
            this.lblNumberArgs.TabIndex = 7;
            this.lblNumberArgs.Text = "Expected # of arguments:";
            //
            //optOriginalStaticPropertyOrField
            //
            this.optOriginalStaticPropertyOrField.Location = new System.Drawing.Point(182, 49);
            this.optOriginalStaticPropertyOrField.Name = "optOriginalStaticPropertyOrField";
            this.optOriginalStaticPropertyOrField.Size = new System.Drawing.Size(150, 24);
            this.optOriginalStaticPropertyOrField.TabIndex = 3;
            this.optOriginalStaticPropertyOrField.Text = "Static field/property";
            this.optOriginalStaticPropertyOrField.UseVisualStyleBackColor = true;
            this.optOriginalStaticPropertyOrField.CheckedChanged += new System.EventHandler(this.optOriginalStaticPropertyOrField_CheckedChanged);
            //
            //optOriginalInstancePropertyOrField
            //
            this.optOriginalInstancePropertyOrField.Location = new System.Drawing.Point(17, 49);
            this.optOriginalInstancePropertyOrField.Name = "optOriginalInstancePropertyOrField";
            this.optOriginalInstancePropertyOrField.Size = new System.Drawing.Size(162, 24);
            this.optOriginalInstancePropertyOrField.TabIndex = 2;
            this.optOriginalInstancePropertyOrField.Text = "Instance field/property";
            this.optOriginalInstancePropertyOrField.UseVisualStyleBackColor = true;
            this.optOriginalInstancePropertyOrField.CheckedChanged += new System.EventHandler(this.optOriginalInstancePropertyOrField_CheckedChanged);
            //
            //optOriginalStaticMethod
            //
            this.optOriginalStaticMethod.Location = new System.Drawing.Point(182, 24);
            this.optOriginalStaticMethod.Name = "optOriginalStaticMethod";
            this.optOriginalStaticMethod.Size = new System.Drawing.Size(132, 24);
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
            this.optOriginalInstanceMethod.Size = new System.Drawing.Size(148, 24);
            this.optOriginalInstanceMethod.TabIndex = 0;
            this.optOriginalInstanceMethod.TabStop = true;
            this.optOriginalInstanceMethod.Text = "Instance method";
            this.optOriginalInstanceMethod.UseVisualStyleBackColor = true;
            this.optOriginalInstanceMethod.CheckedChanged += new System.EventHandler(this.optOriginalInstanceMethod_CheckedChanged);
            //
            //groupBox2
            //
            this.groupBox2.BackColor = System.Drawing.Color.Transparent;
            this.groupBox2.Controls.Add(this.optReplacementConstructor);
            this.groupBox2.Controls.Add(this.lblArgOrderingNote6);
            this.groupBox2.Controls.Add(this.lblArgOrderingNote4);
            this.groupBox2.Controls.Add(this.lblArgOrderingNote5);
            this.groupBox2.Controls.Add(this.lblArgOrderingNote3);
            this.groupBox2.Controls.Add(this.lblArgOrderingNote2);
            this.groupBox2.Controls.Add(this.lblArgOrderingNote1);
            this.groupBox2.Controls.Add(this.chkIncludeCommentedOutMemberCall);
            this.groupBox2.Controls.Add(this.txtNewArgumentOrdering);
            this.groupBox2.Controls.Add(this.lblNewArgumentList);
            this.groupBox2.Controls.Add(this.numArgBecomingInstance);
            this.groupBox2.Controls.Add(this.lblArgumentBecomingInstanceObject);
            this.groupBox2.Controls.Add(this.txtNewStaticMemberClass);
            this.groupBox2.Controls.Add(this.lblNewStaticMemberClass);
            this.groupBox2.Controls.Add(this.txtReplacementMemberName);
            this.groupBox2.Controls.Add(this.lblReplacementMember);
            this.groupBox2.Controls.Add(this.optReplacementStaticPropertyOrField);
            this.groupBox2.Controls.Add(this.optReplacementInstancePropertyOrField);
            this.groupBox2.Controls.Add(this.optReplacementStaticMethod);
            this.groupBox2.Controls.Add(this.optReplacementInstanceMethod);
            this.groupBox2.Location = new System.Drawing.Point(12, 135);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(601, 324);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Replacement Member";
            //
            //optReplacementConstructor
            //
            this.optReplacementConstructor.Location = new System.Drawing.Point(335, 49);
            this.optReplacementConstructor.Name = "optReplacementConstructor";
            this.optReplacementConstructor.Size = new System.Drawing.Size(122, 24);
            this.optReplacementConstructor.TabIndex = 4;
            this.optReplacementConstructor.Text = "Constructor";
            this.optReplacementConstructor.UseVisualStyleBackColor = true;
            this.optReplacementConstructor.CheckedChanged += new System.EventHandler(this.optReplacementConstructor_CheckedChanged);
            //
            //lblArgOrderingNote6
            //
            this.lblArgOrderingNote6.Location = new System.Drawing.Point(11, 296);
            this.lblArgOrderingNote6.Name = "lblArgOrderingNote6";
            this.lblArgOrderingNote6.Size = new System.Drawing.Size(305, 16);
            this.lblArgOrderingNote6.TabIndex = 19;
            this.lblArgOrderingNote6.Text = "Example: \"foo\", a2, a1, 4, instance";
            //
            //lblArgOrderingNote4
            //
            this.lblArgOrderingNote4.Location = new System.Drawing.Point(11, 253);
            this.lblArgOrderingNote4.Name = "lblArgOrderingNote4";
            this.lblArgOrderingNote4.Size = new System.Drawing.Size(305, 16);
            this.lblArgOrderingNote4.TabIndex = 17;
            this.lblArgOrderingNote4.Text = "- All other tokens are included as literals.";
            //
            //lblArgOrderingNote5
            //
            this.lblArgOrderingNote5.Location = new System.Drawing.Point(11, 278);
            this.lblArgOrderingNote5.Name = "lblArgOrderingNote5";
            this.lblArgOrderingNote5.Size = new System.Drawing.Size(305, 16);
            this.lblArgOrderingNote5.TabIndex = 18;
            this.lblArgOrderingNote5.Text = "Example: a1, a3, a2";
            //
            //lblArgOrderingNote3
            //
            this.lblArgOrderingNote3.Location = new System.Drawing.Point(11, 235);
            this.lblArgOrderingNote3.Name = "lblArgOrderingNote3";
            this.lblArgOrderingNote3.Size = new System.Drawing.Size(587, 16);
            this.lblArgOrderingNote3.TabIndex = 16;
            this.lblArgOrderingNote3.Text = "- Use \'instance\' for the original instance (applies to instance members replaced by static methods).";
            //
            //lblArgOrderingNote2
            //
            this.lblArgOrderingNote2.Location = new System.Drawing.Point(11, 217);
            this.lblArgOrderingNote2.Name = "lblArgOrderingNote2";
            this.lblArgOrderingNote2.Size = new System.Drawing.Size(504, 16);
            this.lblArgOrderingNote2.TabIndex = 15;
            this.lblArgOrderingNote2.Text = "- Use an \'a\' prefix for original arguments, followed by the original position (1-based).";
            //
            //lblArgOrderingNote1
            //
            this.lblArgOrderingNote1.Location = new System.Drawing.Point(11, 199);
            this.lblArgOrderingNote1.Name = "lblArgOrderingNote1";
            this.lblArgOrderingNote1.Size = new System.Drawing.Size(305, 16);
            this.lblArgOrderingNote1.TabIndex = 14;
            this.lblArgOrderingNote1.Text = "- Use a comma-delimited list.";
            //
            //chkIncludeCommentedOutMemberCall
            //
            this.chkIncludeCommentedOutMemberCall.Location = new System.Drawing.Point(308, 86);
            this.chkIncludeCommentedOutMemberCall.Name = "chkIncludeCommentedOutMemberCall";
            this.chkIncludeCommentedOutMemberCall.Size = new System.Drawing.Size(280, 20);
            this.chkIncludeCommentedOutMemberCall.TabIndex = 7;
            this.chkIncludeCommentedOutMemberCall.Text = "Include the commented original statement";
            this.chkIncludeCommentedOutMemberCall.UseVisualStyleBackColor = true;
            //
            //txtNewArgumentOrdering
            //
            this.txtNewArgumentOrdering.Location = new System.Drawing.Point(167, 169);
            this.txtNewArgumentOrdering.Name = "txtNewArgumentOrdering";
            this.txtNewArgumentOrdering.Size = new System.Drawing.Size(165, 20);
            this.txtNewArgumentOrdering.TabIndex = 13;
            //
            //lblNewArgumentList
            //
            this.lblNewArgumentList.Location = new System.Drawing.Point(7, 172);
            this.lblNewArgumentList.Name = "lblNewArgumentList";
            this.lblNewArgumentList.Size = new System.Drawing.Size(155, 16);
            this.lblNewArgumentList.TabIndex = 12;
            this.lblNewArgumentList.Text = "New argument list:";
            //
            //numArgBecomingInstance
            //
            this.numArgBecomingInstance.Location = new System.Drawing.Point(240, 85);
            this.numArgBecomingInstance.Maximum = new decimal(new int[] {20, 0, 0, 0});
            this.numArgBecomingInstance.Minimum = new decimal(new int[] {1, 0, 0, 0});
            this.numArgBecomingInstance.Name = "numArgBecomingInstance";
            this.numArgBecomingInstance.Size = new System.Drawing.Size(40, 20);
            this.numArgBecomingInstance.TabIndex = 6;
            this.numArgBecomingInstance.Value = new decimal(new int[] {1, 0, 0, 0});
            //
            //lblArgumentBecomingInstanceObject
            //
            this.lblArgumentBecomingInstanceObject.Location = new System.Drawing.Point(7, 89);
            this.lblArgumentBecomingInstanceObject.Name = "lblArgumentBecomingInstanceObject";
            this.lblArgumentBecomingInstanceObject.Size = new System.Drawing.Size(231, 16);
            this.lblArgumentBecomingInstanceObject.TabIndex = 5;
            this.lblArgumentBecomingInstanceObject.Text = "Argument becoming the instance:";
            //
            //txtNewStaticMemberClass
            //
            this.txtNewStaticMemberClass.Location = new System.Drawing.Point(167, 143);
            this.txtNewStaticMemberClass.Name = "txtNewStaticMemberClass";
            this.txtNewStaticMemberClass.Size = new System.Drawing.Size(165, 20);
            this.txtNewStaticMemberClass.TabIndex = 11;
            //
            //lblNewStaticMemberClass
            //
            this.lblNewStaticMemberClass.Location = new System.Drawing.Point(7, 146);
            this.lblNewStaticMemberClass.Name = "lblNewStaticMemberClass";
            this.lblNewStaticMemberClass.Size = new System.Drawing.Size(155, 16);
            this.lblNewStaticMemberClass.TabIndex = 10;
            this.lblNewStaticMemberClass.Text = "New class:";
            //
            //txtReplacementMemberName
            //
            this.txtReplacementMemberName.Location = new System.Drawing.Point(167, 117);
            this.txtReplacementMemberName.Name = "txtReplacementMemberName";
            this.txtReplacementMemberName.Size = new System.Drawing.Size(165, 20);
            this.txtReplacementMemberName.TabIndex = 9;
            //
            //lblReplacementMember
            //
            this.lblReplacementMember.Location = new System.Drawing.Point(7, 120);
            this.lblReplacementMember.Name = "lblReplacementMember";
            this.lblReplacementMember.Size = new System.Drawing.Size(155, 16);
            this.lblReplacementMember.TabIndex = 8;
            this.lblReplacementMember.Text = "New member name:";
            //
            //optReplacementStaticPropertyOrField
            //
            this.optReplacementStaticPropertyOrField.Location = new System.Drawing.Point(182, 49);
            this.optReplacementStaticPropertyOrField.Name = "optReplacementStaticPropertyOrField";
            this.optReplacementStaticPropertyOrField.Size = new System.Drawing.Size(150, 24);
            this.optReplacementStaticPropertyOrField.TabIndex = 3;
            this.optReplacementStaticPropertyOrField.Text = "Static field/property";
            this.optReplacementStaticPropertyOrField.UseVisualStyleBackColor = true;
            this.optReplacementStaticPropertyOrField.CheckedChanged += new System.EventHandler(this.optReplacementStaticPropertyOrField_CheckedChanged);
            //
            //optReplacementInstancePropertyOrField
            //
            this.optReplacementInstancePropertyOrField.Location = new System.Drawing.Point(17, 49);
            this.optReplacementInstancePropertyOrField.Name = "optReplacementInstancePropertyOrField";
            this.optReplacementInstancePropertyOrField.Size = new System.Drawing.Size(162, 24);
            this.optReplacementInstancePropertyOrField.TabIndex = 2;
            this.optReplacementInstancePropertyOrField.Text = "Instance field/property";
            this.optReplacementInstancePropertyOrField.UseVisualStyleBackColor = true;
            this.optReplacementInstancePropertyOrField.CheckedChanged += new System.EventHandler(this.optReplacementInstancePropertyOrField_CheckedChanged);
            //
            //optReplacementStaticMethod
            //
            this.optReplacementStaticMethod.Location = new System.Drawing.Point(182, 24);
            this.optReplacementStaticMethod.Name = "optReplacementStaticMethod";
            this.optReplacementStaticMethod.Size = new System.Drawing.Size(150, 24);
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
            this.optReplacementInstanceMethod.Size = new System.Drawing.Size(154, 24);
            this.optReplacementInstanceMethod.TabIndex = 0;
            this.optReplacementInstanceMethod.TabStop = true;
            this.optReplacementInstanceMethod.Text = "Instance method";
            this.optReplacementInstanceMethod.UseVisualStyleBackColor = true;
            this.optReplacementInstanceMethod.CheckedChanged += new System.EventHandler(this.optReplacementInstanceMethod_CheckedChanged);
            //
            //frmMemberReplacement
            //
            this.AcceptButton = this.cmdOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(624, 497);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMemberReplacement";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Member Replacement";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.numNumberArgs).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.numArgBecomingInstance).EndInit();
            this.ResumeLayout(false);
    }

    private System.Windows.Forms.Button cmdOK;
    private System.Windows.Forms.Button cmdCancel;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.NumericUpDown numNumberArgs;
    private System.Windows.Forms.RadioButton optOriginalStaticPropertyOrField;
    private System.Windows.Forms.RadioButton optOriginalInstancePropertyOrField;
    private System.Windows.Forms.RadioButton optOriginalStaticMethod;
    private System.Windows.Forms.RadioButton optOriginalInstanceMethod;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.TextBox txtNewStaticMemberClass;
    private System.Windows.Forms.Label lblNewStaticMemberClass;
    private System.Windows.Forms.TextBox txtReplacementMemberName;
    private System.Windows.Forms.Label lblReplacementMember;
    private System.Windows.Forms.RadioButton optReplacementStaticPropertyOrField;
    private System.Windows.Forms.RadioButton optReplacementInstancePropertyOrField;
    private System.Windows.Forms.RadioButton optReplacementStaticMethod;
    private System.Windows.Forms.RadioButton optReplacementInstanceMethod;
    private System.Windows.Forms.CheckBox chkIncludeCommentedOutMemberCall;
    private System.Windows.Forms.TextBox txtNewArgumentOrdering;
    private System.Windows.Forms.Label lblNewArgumentList;
    private System.Windows.Forms.NumericUpDown numArgBecomingInstance;
    private System.Windows.Forms.Label lblArgumentBecomingInstanceObject;
    private System.Windows.Forms.TextBox txtOriginalMemberName;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.RadioButton optOriginalConstructor;
    private System.Windows.Forms.RadioButton optReplacementConstructor;
    private System.Windows.Forms.Label lblNumberArgs;
    private System.Windows.Forms.Label lblArgOrderingNote3;
    private System.Windows.Forms.Label lblArgOrderingNote2;
    private System.Windows.Forms.Label lblArgOrderingNote1;
    private System.Windows.Forms.Label lblArgOrderingNote6;
    private System.Windows.Forms.Label lblArgOrderingNote4;
    private System.Windows.Forms.Label lblArgOrderingNote5;
}
