/*
 * Edits one type override entry, which is a type name plus four flags, in a modal dialog that the
 * constructor itself shows. The constructor copies the ref arguments into the controls and calls
 * ShowDialog. Only when the dialog ends with OK does it copy the private fields back into the ref
 * arguments. The OK handler fills those fields from the controls after checking the name, so
 * Cancel or closing the window leaves the caller's variables as they were.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

	internal class frmCPlusTargetTypeOverrideItem : System.Windows.Forms.Form
	{
		string _strFullyQualifiedType;
		bool _bAllocateOnStack = false;
		bool _bVariablesAreReferences = false;
		bool _bParametersAreReferences = false;
		bool _bValueParametersAreConst = false;

		public frmCPlusTargetTypeOverrideItem(Form frmOwner, ref string strFullyQualifiedType, ref bool bAllocateOnStack, ref bool bVariablesAreReferences, ref bool bParametersAreReferences, ref bool bValueParametersAreConst)
		{
			InitializeComponent();

			// An empty incoming name means a new entry and anything else means an edit. A null
			// name would throw here, because Length is read directly.
			if (strFullyQualifiedType.Length > 0)
			{
				this.Text = "Edit Type Override Item";
			}
			else
			{
				this.Text = "Add Type Override Item";
			}

			// This check box's label comes from Settings at runtime and replaces the designer
			// placeholder text.
			_valueParametersAreConst.Text = Settings.ValueParameterConstString(false);

			_fullyQualifiedType.Text = strFullyQualifiedType;
			_allocateOnStack.Checked = bAllocateOnStack;
			_variablesAreReferences.Checked = bVariablesAreReferences;
			_parametersAreReferences.Checked = bParametersAreReferences;
			_valueParametersAreConst.Checked = bValueParametersAreConst;

			// ShowDialog blocks until the form closes, so the constructor returns only after the
			// user has finished.
			this.ShowDialog(frmOwner);
			if (this.DialogResult == DialogResult.OK)
			{
				strFullyQualifiedType = _strFullyQualifiedType;
				bAllocateOnStack = _bAllocateOnStack;
				bVariablesAreReferences = _bVariablesAreReferences;
				bParametersAreReferences = _bParametersAreReferences;
				bValueParametersAreConst = _bValueParametersAreConst;
			}
		}
		// Form overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		// NOTE: The following procedure is required by the Windows Form Designer
		// It can be modified using the Windows Form Designer. 
		// Do not modify it using the code editor.
		internal System.Windows.Forms.Button _cmdCancel;
		internal System.Windows.Forms.Button _cmdOK;
		internal System.Windows.Forms.TextBox _fullyQualifiedType;
		internal System.Windows.Forms.Label _lblFullyQualifiedType;
		internal System.Windows.Forms.CheckBox _allocateOnStack;
		private System.Windows.Forms.CheckBox _valueParametersAreConst;
		private System.Windows.Forms.CheckBox _parametersAreReferences;
		private System.Windows.Forms.CheckBox _variablesAreReferences;
		private System.ComponentModel.IContainer components;
		private void InitializeComponent()
		{
			this._cmdCancel = new System.Windows.Forms.Button();
			this._cmdOK = new System.Windows.Forms.Button();
			this._fullyQualifiedType = new System.Windows.Forms.TextBox();
			this._lblFullyQualifiedType = new System.Windows.Forms.Label();
			this._allocateOnStack = new System.Windows.Forms.CheckBox();
			this._valueParametersAreConst = new System.Windows.Forms.CheckBox();
			this._parametersAreReferences = new System.Windows.Forms.CheckBox();
			this._variablesAreReferences = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			//_cmdCancel
			this._cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cmdCancel.Location = new System.Drawing.Point(307, 165);
			this._cmdCancel.Name = "cmdCancel";
			this._cmdCancel.Size = new System.Drawing.Size(75, 23);
			this._cmdCancel.TabIndex = 7;
			this._cmdCancel.Text = "Cancel";
			this._cmdCancel.UseVisualStyleBackColor = true;
			this._cmdCancel.Click += new System.EventHandler(this.frmCPlusTargetTypeOverrideItem_Cancel);
			//_cmdOK
			this._cmdOK.Location = new System.Drawing.Point(227, 165);
			this._cmdOK.Name = "cmdOK";
			this._cmdOK.Size = new System.Drawing.Size(75, 23);
			this._cmdOK.TabIndex = 6;
			this._cmdOK.Text = "OK";
			this._cmdOK.UseVisualStyleBackColor = true;
			this._cmdOK.Click += new System.EventHandler(this.frmCPlusTargetTypeOverrideItem_OK);
			//_fullyQualifiedType
			this._fullyQualifiedType.Location = new System.Drawing.Point(12, 30);
			this._fullyQualifiedType.Name = "txtFullyQualifiedType";
			this._fullyQualifiedType.Size = new System.Drawing.Size(370, 22);
			this._fullyQualifiedType.TabIndex = 1;
			//_lblFullyQualifiedType
			this._lblFullyQualifiedType.Location = new System.Drawing.Point(12, 12);
			this._lblFullyQualifiedType.Name = "lblFullyQualifiedType";
			this._lblFullyQualifiedType.Size = new System.Drawing.Size(202, 17);
			this._lblFullyQualifiedType.TabIndex = 0;
			this._lblFullyQualifiedType.Text = "Fully qualified type:";
			//_allocateOnStack
			this._allocateOnStack.Location = new System.Drawing.Point(12, 61);
			this._allocateOnStack.Name = "chkAllocateOnStack";
			this._allocateOnStack.Size = new System.Drawing.Size(242, 21);
			this._allocateOnStack.TabIndex = 2;
			this._allocateOnStack.Text = "Allocate on stack";
			this._allocateOnStack.UseVisualStyleBackColor = true;
			//_valueParametersAreConst
			this._valueParametersAreConst.Location = new System.Drawing.Point(12, 127);
			this._valueParametersAreConst.Name = "chkValueParametersAreConst";
			this._valueParametersAreConst.Size = new System.Drawing.Size(370, 21);
			this._valueParametersAreConst.TabIndex = 5;
			this._valueParametersAreConst.Text = "<set at runtime>";
			this._valueParametersAreConst.UseVisualStyleBackColor = true;
			//_parametersAreReferences
			this._parametersAreReferences.Location = new System.Drawing.Point(12, 105);
			this._parametersAreReferences.Name = "chkParametersAreAlwaysReferenceParameters";
			this._parametersAreReferences.Size = new System.Drawing.Size(361, 21);
			this._parametersAreReferences.TabIndex = 4;
			this._parametersAreReferences.Text = "Parameters are reference parameters";
			this._parametersAreReferences.UseVisualStyleBackColor = true;
			//_variablesAreReferences
			this._variablesAreReferences.Location = new System.Drawing.Point(12, 83);
			this._variablesAreReferences.Name = "chkVariablesAreReferenceVariablesIfPossible";
			this._variablesAreReferences.Size = new System.Drawing.Size(370, 21);
			this._variablesAreReferences.TabIndex = 3;
			this._variablesAreReferences.Text = "Variables are reference variables, if possible";
			this._variablesAreReferences.UseVisualStyleBackColor = true;
			//frmCPlusTargetTypeOverrideItem
			this.AcceptButton = this._cmdOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(120.0F, 120.0F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this._cmdCancel;
			this.ClientSize = new System.Drawing.Size(394, 200);
			this.Controls.Add(this._variablesAreReferences);
			this.Controls.Add(this._parametersAreReferences);
			this.Controls.Add(this._valueParametersAreConst);
			this.Controls.Add(this._allocateOnStack);
			this.Controls.Add(this._fullyQualifiedType);
			this.Controls.Add(this._lblFullyQualifiedType);
			this.Controls.Add(this._cmdCancel);
			this.Controls.Add(this._cmdOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmCPlusTargetTypeOverrideItem";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "frmCPlusTargetTypeOverrideItem";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#region Event Handlers

		private void frmCPlusTargetTypeOverrideItem_OK(object sender, EventArgs e)
		{
			// A name made only of spaces is refused, and the dialog stays open with focus on the
			// text box so the user can correct it.
			if (_fullyQualifiedType.Text.Trim().Length == 0)
			{
				AppUI.DisplayMessageBox(this, "Enter a fully qualified type name.");
				_fullyQualifiedType.Focus();
				return;
			}

			// The stored name is trimmed, so " Foo.Bar " comes back to the caller as "Foo.Bar".
			_strFullyQualifiedType = _fullyQualifiedType.Text.Trim();
			_bAllocateOnStack = _allocateOnStack.Checked;
			_bVariablesAreReferences = _variablesAreReferences.Checked;
			_bParametersAreReferences = _parametersAreReferences.Checked;
			_bValueParametersAreConst = _valueParametersAreConst.Checked;

			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void frmCPlusTargetTypeOverrideItem_Cancel(object sender, EventArgs e)
		{
			this.Close();
		}

		#endregion

	}
