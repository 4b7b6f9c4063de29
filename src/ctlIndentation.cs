/*
 * Edits the indentation settings: the constructor loads TabSize and LeadingWhiteSpace from
 * OptionsManager into the controls, and SaveSettings writes them back, where Tabs checked means
 * LeadingWhiteSpace is true. The label under the radio buttons changes wording with the chosen
 * type.
 */
using System;
using Microsoft.Win32;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

internal class ctlIndentation : UserControl
{
    private GroupBox groupBox1;
    private Label lblIndentType;
    private RadioButton optSpaces;
    private RadioButton optTabs;
    private Label lblIndentLength;
    private NumericUpDown numTabSize;
    private System.ComponentModel.IContainer components = null;
    public ctlIndentation()
    {
        InitializeComponent();

        // numTabSize accepts only 2 to 8, so a stored TabSize outside that range makes this
        // assignment throw ArgumentOutOfRangeException.
        numTabSize.Value = OptionsManager.TabSize;
        if (OptionsManager.LeadingWhiteSpace)
        {
            optTabs.Checked = true;
        }
        else
        {
            optSpaces.Checked = true;
        }
        // Tabs is checked by default, so when LeadingWhiteSpace is true no CheckedChanged fires,
        // and the label has to be set here.
        UpdateLabel();
    }

    public void SaveSettings()
    {
        OptionsManager.TabSize = (int)numTabSize.Value;
        OptionsManager.LeadingWhiteSpace = optTabs.Checked;
    }
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.groupBox1 = new System.Windows.Forms.GroupBox();
        this.lblIndentType = new System.Windows.Forms.Label();
        this.optSpaces = new System.Windows.Forms.RadioButton();
        this.optTabs = new System.Windows.Forms.RadioButton();
        this.lblIndentLength = new System.Windows.Forms.Label();
        this.numTabSize = new System.Windows.Forms.NumericUpDown();
        this.groupBox1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this.numTabSize).BeginInit();
        this.SuspendLayout();
        //
        //groupBox1
        //
        this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
        this.groupBox1.Controls.Add(this.lblIndentType);
        this.groupBox1.Controls.Add(this.optSpaces);
        this.groupBox1.Controls.Add(this.optTabs);
        this.groupBox1.Controls.Add(this.lblIndentLength);
        this.groupBox1.Controls.Add(this.numTabSize);
        this.groupBox1.Location = new System.Drawing.Point(3, 3);
        this.groupBox1.Name = "groupBox1";
        this.groupBox1.Size = new System.Drawing.Size(289, 78);
        this.groupBox1.TabIndex = 1;
        this.groupBox1.TabStop = false;
        this.groupBox1.Text = "Indentation";
        //
        //lblIndentType
        //
        this.lblIndentType.Location = new System.Drawing.Point(8, 25);
        this.lblIndentType.Name = "lblIndentType";
        this.lblIndentType.Size = new System.Drawing.Size(122, 16);
        this.lblIndentType.TabIndex = 0;
        this.lblIndentType.Text = "Preferred type:";
        //
        //optSpaces
        //
        this.optSpaces.Location = new System.Drawing.Point(209, 21);
        this.optSpaces.Name = "optSpaces";
        this.optSpaces.Size = new System.Drawing.Size(78, 21);
        this.optSpaces.TabIndex = 2;
        this.optSpaces.Text = "Spaces";
        //
        //optTabs
        //
        this.optTabs.Checked = true;
        this.optTabs.Location = new System.Drawing.Point(137, 21);
        this.optTabs.Name = "optTabs";
        this.optTabs.Size = new System.Drawing.Size(69, 21);
        this.optTabs.TabIndex = 1;
        this.optTabs.TabStop = true;
        this.optTabs.Text = "Tabs";
        this.optTabs.CheckedChanged += new System.EventHandler(this.optTabs_CheckedChanged);
        //
        //lblIndentLength
        //
        this.lblIndentLength.Location = new System.Drawing.Point(8, 51);
        this.lblIndentLength.Name = "lblIndentLength";
        this.lblIndentLength.Size = new System.Drawing.Size(232, 16);
        this.lblIndentLength.TabIndex = 3;
        this.lblIndentLength.Text = "Indentation length in spaces:";
        //
        //numTabSize
        //
        this.numTabSize.Anchor = ((System.Windows.Forms.AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right));
        this.numTabSize.Location = new System.Drawing.Point(241, 48);
        this.numTabSize.Maximum = new decimal(new int[] {
            8,
            0,
            0,
            0});
        this.numTabSize.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
        this.numTabSize.Name = "numTabSize";
        this.numTabSize.Size = new System.Drawing.Size(36, 20);
        this.numTabSize.TabIndex = 4;
        this.numTabSize.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
        //
        //ctlIndentation
        //
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        this.Controls.Add(this.groupBox1);
        this.Name = "ctlIndentation";
        this.Size = new System.Drawing.Size(295, 84);
        this.groupBox1.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)this.numTabSize).EndInit();
        this.ResumeLayout(false);
    }

    #endregion
    private void optTabs_CheckedChanged(object sender, System.EventArgs e)
    {
        // Only optTabs is wired, which is enough because choosing Spaces unchecks Tabs and also
        // raises this event.
        UpdateLabel();
    }
    private void UpdateLabel()
    {
        if (optTabs.Checked)
        {
            lblIndentLength.Text = "Replace this many spaces with a tab:";
        }
        else
        {
            lblIndentLength.Text = "Replace a tab with this many spaces:";
        }
    }
}
