/*
 * Runs a modal dialog that collects one member-replacement rule (the original member's kind, name
 * and argument count, plus the replacement's kind, name, class, instance argument and argument
 * list) and returns it as a clsMemberReplacement. A caller uses NewMemberReplacement or
 * EditMemberReplacement: these store the language, preload the controls when editing, then block
 * in ShowDialog. While the dialog is open, the radio-button handlers call adjustForConstructor,
 * updateDataEntryEnabled, updateSettingsByArgBecomingInstance and updateFieldLabels, so that only
 * the inputs that fit the chosen pair of kinds stay enabled. cmdOK_Click validates the entries and
 * sets okClicked before closing. After the dialog closes, the caller reads okClicked and builds
 * the result from the control state through CurrentMemberReplacement.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

partial class frmMemberReplacement : Form
{

    internal frmMemberReplacement(bool @new) : base()
    {
        // This call is required by the Windows Form Designer.
        InitializeComponent();

        // Must be set before updateDataEntryEnabled runs, because that method reads it to decide
        // whether the original "Constructor" option can be enabled.
        isNewReplacement = @new;
        adjustForConstructor();

        updateDataEntryEnabled();

        updateFieldLabels();
        updateSettingsByArgBecomingInstance();

        optOriginalInstancePropertyOrField.Text = "Instance field/property";
        optOriginalStaticPropertyOrField.Text = "Static field/property";
        optReplacementInstancePropertyOrField.Text = "Instance field/property";
        optReplacementStaticPropertyOrField.Text = "Static field/property";
    }

    // The main form's list of member replacements
    private Dictionary<string, List<clsMemberReplacement>> mMemberReplacements = new Dictionary<string, List<clsMemberReplacement>>();

    // The original member value, before it was changed (used for verification)
    private string mOriginalOriginalMemberName = "";

    // Whether or not this is a New replacement
    private bool isNewReplacement = false;

    // The source language
    private string msLanguage = "";

    // Whether OK has been clicked
    private bool okClicked = false;

    private void cmdOK_Click(object sender, EventArgs e)
    {
        // The flags below follow the same radio-to-flag mapping as CurrentMemberReplacement. A
        // checked Constructor radio gives false for both the instance flag and the method flag.
        string sOriginalMemberName = txtOriginalMemberName.Text.Trim();
        bool bOriginalIsInstanceMember = optOriginalInstanceMethod.Checked || optOriginalInstancePropertyOrField.Checked;
        bool bOriginalIsMethod = optOriginalInstanceMethod.Checked || optOriginalStaticMethod.Checked;
        bool bOriginalIsConstructor = optOriginalConstructor.Checked;
        // The designer limits numNumberArgs to 0..20, so the conversion cannot overflow.
        int iNumberArgs = Convert.ToInt32(numNumberArgs.Value);

        string sReplacementMemberName = txtReplacementMemberName.Text.Trim();
        bool bReplacementIsInstanceMember = optReplacementInstanceMethod.Checked || optReplacementInstancePropertyOrField.Checked;
        bool bReplacementIsConstructor = optReplacementConstructor.Checked;

        // Validate the entries - enter a source name
        if (sOriginalMemberName.Length == 0 && !bOriginalIsConstructor)
        {
            AppUI.DisplayMessageBox(this, "Enter the name of the original member to replace.");
            txtOriginalMemberName.Focus();
            return;
        }

        // make sure it doesn't already exist
        if (isNewReplacement || sOriginalMemberName != mOriginalOriginalMemberName)
        {
            // The duplicate check runs for every new entry, but for an edit only when the name
            // changed. This keeps an unchanged entry from matching itself. The lookup is keyed by
            // msLanguage together with the kind flags and the argument count.
            if (DorbevoConvertersGlobal.memberReplacementExists(msLanguage, sOriginalMemberName, bOriginalIsInstanceMember, bOriginalIsMethod, bOriginalIsConstructor, iNumberArgs))
            {
                if (bOriginalIsConstructor)
                {
                    AppUI.DisplayMessageBox(this, "A replacement for this constructor already exists.");
                }
                else
                {
                    AppUI.DisplayMessageBox(this, "A replacement for " + sOriginalMemberName + " already exists.");
                }
                txtOriginalMemberName.Focus();
                return;
            }
        }

        // Validate the entries - destination name
        if (sReplacementMemberName.Length == 0 && !bReplacementIsConstructor)
        {
            AppUI.DisplayMessageBox(this, "Enter the name of the member replacing the original member.");
            txtReplacementMemberName.Focus();
            return;
        }

        // check the use of 'instance' in the new argument list
        bool bHasIsntance = StringFunctions.IndexOfWord(txtNewArgumentOrdering.Text, "instance", 0, false, true) > -1;
        if (bHasIsntance)
        {
            // 'instance' is meaningful only when there is an original object to pass, so a static
            // original is rejected.
            if (!bOriginalIsInstanceMember)
            {
                AppUI.DisplayMessageBox(this, "You've entered 'instance' in the new argument list, but the original member is static.");
                txtNewArgumentOrdering.Focus();
                return;
            }
            // If the replacement is an instance member, the original object becomes the qualifier
            // rather than an argument, so 'instance' in the list is refused.
            if (bReplacementIsInstanceMember)
            {
                AppUI.DisplayMessageBox(this, "You've entered 'instance' in the new argument list, but the replacement method is an instance method.");
                txtNewArgumentOrdering.Focus();
                return;
            }
        }
        else
        {
            // An instance original replaced by a static method or a constructor, without
            // 'instance', would drop the original object. The user must confirm this. A static
            // field/property replacement passes without a prompt.
            if (bOriginalIsInstanceMember && !bReplacementIsInstanceMember)
            {
                if (optReplacementStaticMethod.Checked)
                {
                    // A false result from the prompt returns early, which leaves the dialog open
                    // for editing.
                    if (!AppUI.DisplayContinueOrCancel(this, "You are converting an instance member reference to a static method reference, but not using the instance qualifier - are you sure?", true))
                    {
                        return;
                    }
                }
                else if (bReplacementIsConstructor)
                {
                    if (!AppUI.DisplayContinueOrCancel(this, "You are converting an instance member reference to a constructor reference, but not using the instance qualifier - are you sure?", true))
                    {
                        return;
                    }
                }
            }
        }

        // Validate the entries - instance variable
        if (bReplacementIsInstanceMember)
        {
            // Static method to instance member: one of the original arguments becomes the
            // qualifier. For example, with 2 expected arguments, position 3 is rejected, and 0
            // arguments are rejected outright. numArgBecomingInstance itself has a minimum of 1.
            if (optOriginalStaticMethod.Checked)
            {
                if (iNumberArgs == 0)
                {
                    AppUI.DisplayMessageBox(this, "The number of arguments must be greater than zero to convert from a static method to an instance member (one argument is used to qualify the member).");
                    numNumberArgs.Focus();
                    return;
                }
                else
                {
                    int iNewArgPosition = Convert.ToInt32(numArgBecomingInstance.Value);
                    if (iNewArgPosition > iNumberArgs)
                    {
                        AppUI.DisplayMessageBox(this, "The position of the argument becoming the instance variable must be less than or equal to the number of expected arguments.");
                        numArgBecomingInstance.Focus();
                        return;
                    }
                }
            }
            else
            {
                // This branch covers originals that are not static methods. With both flags false,
                // the original is a static field/property or a constructor, and neither has an
                // object or argument to become the instance.
                if (!bOriginalIsMethod && !bOriginalIsInstanceMember)
                {
                    // The wording depends on the global ConverterSettings.SourceLanguage, not on
                    // msLanguage. Unlike the other checks, no control is focused here.
                    if (ConverterSettings.SourceLanguage == Language.JavaCode)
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
        }
        else
        {
            // Validate the entries - static member class name
            if (txtNewStaticMemberClass.Text.Trim().Length == 0)
            {
                if (bReplacementIsConstructor)
                {
                    AppUI.DisplayMessageBox(this, "Enter the name of the class containing the constructor.");
                }
                else
                {
                    AppUI.DisplayMessageBox(this, "Enter the name of the class containing the static member " + sReplacementMemberName + ".");
                }
                txtNewStaticMemberClass.Focus();
                return;
            }
        }

        // Must be set before Close. ShowDialog returns once the form closes, and the calling
        // method only reads this flag to decide between returning a result and returning nothing.
        // Cancel, Escape and the window's close box all leave it false.
        okClicked = true;
        Close();
    }

    private void cmdCancel_Click(object sender, EventArgs e)
    {
        Close();
    }

    /// <summary>
    /// Returns null when the dialog is cancelled. The empty original name does not matter here,
    /// since isNewReplacement is expected to be true and the duplicate check then always runs.
    /// </summary>
    internal clsMemberReplacement NewMemberReplacement(Form currentForm, Dictionary<string, List<clsMemberReplacement>> _replacements, string _language)
    {
        mMemberReplacements = _replacements;
        msLanguage = _language;
        mOriginalOriginalMemberName = "";

        this.ShowDialog(currentForm);
        if (okClicked)
        {
            return CurrentMemberReplacement;
        }
        return null;
    }

    /// <summary>
    /// Builds a new object from the current control values on every read. The replacement class
    /// text and the instance-argument position are both passed whichever one is enabled. In edit
    /// mode, the one not loaded keeps its designer default of empty text or position 1.
    /// </summary>
    private clsMemberReplacement CurrentMemberReplacement
    {
        get
        {
            return new clsMemberReplacement(txtOriginalMemberName.Text.Trim(), optOriginalInstanceMethod.Checked || optOriginalInstancePropertyOrField.Checked, optOriginalInstanceMethod.Checked || optOriginalStaticMethod.Checked, optOriginalConstructor.Checked, Convert.ToInt32(numNumberArgs.Value), txtReplacementMemberName.Text.Trim(), optReplacementInstanceMethod.Checked || optReplacementInstancePropertyOrField.Checked, optReplacementInstanceMethod.Checked || optReplacementStaticMethod.Checked, optReplacementConstructor.Checked, txtNewStaticMemberClass.Text.Trim(), Convert.ToInt32(numArgBecomingInstance.Value), chkIncludeCommentedOutMemberCall.Checked, txtNewArgumentOrdering.Text.Trim());
        }
    }

    /// <summary>
    /// On OK, the ref argument is replaced by a newly built object and the method returns true. On
    /// cancel, the caller's object is left untouched and the method returns false.
    /// </summary>
    internal bool EditMemberReplacement(Form currentForm, ref clsMemberReplacement memberReplacement, Dictionary<string, List<clsMemberReplacement>> _replacements, string _language)
    {
        mMemberReplacements = _replacements;
        msLanguage = _language;
        // The original name recorded here lets cmdOK_Click skip the duplicate check when the name
        // is left unchanged.
        mOriginalOriginalMemberName = memberReplacement.OriginalMemberName;

        // Fill in the fields with the existing info
        txtOriginalMemberName.Enabled = false;
        txtOriginalMemberName.Text = memberReplacement.OriginalMemberName;
        // Each pair of flags is decoded into one radio button. Setting Checked fires the matching
        // CheckedChanged handler, so the enablement methods already run during loading.
        optOriginalInstanceMethod.Checked = memberReplacement.OriginalIsInstanceMember && memberReplacement.OriginalIsMethod;
        optOriginalInstancePropertyOrField.Checked = memberReplacement.OriginalIsInstanceMember && !memberReplacement.OriginalIsMethod;
        optOriginalStaticMethod.Checked = !memberReplacement.OriginalIsInstanceMember && memberReplacement.OriginalIsMethod;
        // The constructor flag is excluded because a constructor also has both the instance flag
        // and the method flag false, and would otherwise also select the static field/property
        // option.
        optOriginalStaticPropertyOrField.Checked = !memberReplacement.OriginalIsInstanceMember && !memberReplacement.OriginalIsMethod && !memberReplacement.OriginalIsConstructor;
        optOriginalConstructor.Checked = memberReplacement.OriginalIsConstructor;
        numNumberArgs.Value = memberReplacement.OriginalNumberArgs;
        chkIncludeCommentedOutMemberCall.Checked = memberReplacement.IncludeOriginalAsCommentedJavaStatement;
        txtReplacementMemberName.Text = memberReplacement.ReplacementMemberName;
        optReplacementInstanceMethod.Checked = memberReplacement.ReplacementIsInstanceMember && memberReplacement.ReplacementIsMethod;
        optReplacementInstancePropertyOrField.Checked = memberReplacement.ReplacementIsInstanceMember && !memberReplacement.ReplacementIsMethod;
        optReplacementStaticMethod.Checked = !memberReplacement.ReplacementIsInstanceMember && memberReplacement.ReplacementIsMethod;
        optReplacementStaticPropertyOrField.Checked = !memberReplacement.ReplacementIsInstanceMember && !memberReplacement.ReplacementIsMethod && !memberReplacement.ReplacementIsConstructor;
        optReplacementConstructor.Checked = memberReplacement.ReplacementIsConstructor;
        txtNewArgumentOrdering.Text = memberReplacement.ArgumentOrdering;
        // Only the field that fits the stored kind is loaded: the argument position for instance
        // replacements, the class name otherwise.
        if (memberReplacement.ReplacementIsInstanceMember)
        {
            numArgBecomingInstance.Value = memberReplacement.ArgBecomingInstance;
        }
        else
        {
            txtNewStaticMemberClass.Text = memberReplacement.NewStaticMemberClass;
        }

        adjustForConstructor();
        updateDataEntryEnabled();
        updateSettingsByArgBecomingInstance();

        // The kind group is locked for edits. A constructor rule keeps its constructor and
        // static-method shape, and a non-constructor rule cannot be turned into a constructor
        // rule.
        if (optOriginalConstructor.Checked)
        {
            optOriginalInstanceMethod.Enabled = false;
            optOriginalInstancePropertyOrField.Enabled = false;
            optOriginalStaticMethod.Enabled = false;
            optOriginalStaticPropertyOrField.Enabled = false;
            optReplacementConstructor.Enabled = false;
            optReplacementInstancePropertyOrField.Enabled = false;
            optReplacementInstanceMethod.Enabled = false;
            optReplacementStaticPropertyOrField.Enabled = false;
        }
        else
        {
            optOriginalConstructor.Enabled = false;
        }

        this.ShowDialog(currentForm);
        if (okClicked)
        {
            memberReplacement = CurrentMemberReplacement;
            return true;
        }
        return false;
    }

    /// <summary>
    /// For example, choosing original Constructor disables the name box and forces the replacement
    /// to a static method. It also disables every other replacement kind, including Constructor,
    /// which is enabled only for static-method originals.
    /// </summary>
    private void adjustForConstructor()
    {
        // A constructor counts as a method here, because only calls have an argument count.
        bool bOriginalIsMethod = optOriginalStaticMethod.Checked || optOriginalInstanceMethod.Checked || optOriginalConstructor.Checked;
        lblNumberArgs.Enabled = bOriginalIsMethod;
        numNumberArgs.Enabled = bOriginalIsMethod;

        txtOriginalMemberName.Enabled = !optOriginalConstructor.Checked;
        optReplacementConstructor.Enabled = optOriginalStaticMethod.Checked;
        optReplacementInstanceMethod.Enabled = !optOriginalConstructor.Checked;
        optReplacementInstancePropertyOrField.Enabled = !optOriginalConstructor.Checked;
        optReplacementStaticPropertyOrField.Enabled = !optOriginalConstructor.Checked;

        if (optOriginalConstructor.Checked)
        {
            optReplacementStaticMethod.Checked = true;
        }
    }

    /// <summary>
    /// Each handler acts only on the newly checked radio. Unchecking the previous radio also raises
    /// CheckedChanged, and ignoring that event avoids running the updates twice.
    /// </summary>
    private void optOriginalInstanceMethod_CheckedChanged(Object eventSender, EventArgs eventArgs)
    {
        if (optOriginalInstanceMethod.Checked)
        {
            adjustForConstructor();
            updateSettingsByArgBecomingInstance();
            updateFieldLabels();
        }
    }

    private void optOriginalInstancePropertyOrField_CheckedChanged(Object eventSender, EventArgs eventArgs)
    {
        if (optOriginalInstancePropertyOrField.Checked)
        {
            adjustForConstructor();
            updateSettingsByArgBecomingInstance();
            updateFieldLabels();
        }
    }

    private void optOriginalStaticMethod_CheckedChanged(Object eventSender, EventArgs eventArgs)
    {
        if (optOriginalStaticMethod.Checked)
        {
            adjustForConstructor();
            updateSettingsByArgBecomingInstance();
            updateFieldLabels();
        }
    }

    private void optOriginalStaticPropertyOrField_CheckedChanged(Object eventSender, EventArgs eventArgs)
    {
        if (optOriginalStaticPropertyOrField.Checked)
        {
            adjustForConstructor();
            updateSettingsByArgBecomingInstance();
            updateFieldLabels();
        }
    }

    private void optOriginalConstructor_CheckedChanged(Object eventSender, EventArgs eventArgs)
    {
        if (optOriginalConstructor.Checked)
        {
            adjustForConstructor();
            updateSettingsByArgBecomingInstance();
            updateFieldLabels();
        }
    }

    /// <summary>
    /// For field/property originals, the replacement method options are relabelled to show that
    /// access becomes get/set method calls.
    /// </summary>
    private void updateFieldLabels()
    {
        if (optOriginalInstancePropertyOrField.Checked || optOriginalStaticPropertyOrField.Checked)
        {
            optReplacementInstanceMethod.Text = "Instance get/set methods";
            optReplacementStaticMethod.Text = "Static get/set methods";
        }
        else
        {
            optReplacementInstanceMethod.Text = "Instance method";
            optReplacementStaticMethod.Text = "Static method";
        }
    }

    /// <summary>
    /// An instance replacement needs the position of the argument that becomes the instance, while
    /// a static replacement needs a class name. Exactly one of the two inputs is enabled.
    /// </summary>
    private void updateDataEntryEnabled()
    {
        bool bReplacementIsInstanceMember = optReplacementInstanceMethod.Checked || optReplacementInstancePropertyOrField.Checked;
        txtNewStaticMemberClass.Enabled = !bReplacementIsInstanceMember;
        lblNewStaticMemberClass.Enabled = !bReplacementIsInstanceMember;
        lblArgumentBecomingInstanceObject.Enabled = bReplacementIsInstanceMember;
        numArgBecomingInstance.Enabled = bReplacementIsInstanceMember;

        lblReplacementMember.Enabled = !optReplacementConstructor.Checked;
        txtReplacementMemberName.Enabled = !optReplacementConstructor.Checked;
        // For edits, the original Constructor option stays disabled whatever the replacement is.
        if (isNewReplacement)
        {
            optOriginalConstructor.Enabled = !optReplacementConstructor.Checked;
        }
        else
        {
            optOriginalConstructor.Enabled = false;
        }
        optOriginalInstanceMethod.Enabled = !optReplacementConstructor.Checked;
        optOriginalInstancePropertyOrField.Enabled = !optReplacementConstructor.Checked;
        optOriginalStaticPropertyOrField.Enabled = !optReplacementConstructor.Checked;

        if (optReplacementConstructor.Checked)
        {
            // A constructor replacement requires a static-method original. Checking it fires
            // optOriginalStaticMethod_CheckedChanged, whose call to adjustForConstructor keeps the
            // replacement Constructor option enabled.
            optOriginalStaticMethod.Checked = true;
        }

        // The argument list and its notes apply only when the replacement is called: an instance
        // method, a static method or a constructor. They are disabled for field/property
        // replacements.
        bool bConvertingToInstanceMember = optReplacementInstanceMethod.Checked || optReplacementStaticMethod.Checked || optReplacementConstructor.Checked;
        lblNewArgumentList.Enabled = bConvertingToInstanceMember;
        txtNewArgumentOrdering.Enabled = bConvertingToInstanceMember;
        lblArgOrderingNote1.Enabled = bConvertingToInstanceMember;
        lblArgOrderingNote2.Enabled = bConvertingToInstanceMember;
        lblArgOrderingNote3.Enabled = bConvertingToInstanceMember;
        lblArgOrderingNote4.Enabled = bConvertingToInstanceMember;
        lblArgOrderingNote5.Enabled = bConvertingToInstanceMember;
        lblArgOrderingNote6.Enabled = bConvertingToInstanceMember;
    }

    /// <summary>
    /// Runs updateSettingsByArgBecomingInstance after updateDataEntryEnabled so that its narrower
    /// rule for the instance-argument box decides the final state.
    /// </summary>
    private void optReplacementInstanceMethod_CheckedChanged(Object eventSender, EventArgs eventArgs)
    {
        if (optReplacementInstanceMethod.Checked)
        {
            updateDataEntryEnabled();
            updateSettingsByArgBecomingInstance();
        }
    }

    private void optReplacementInstancePropertyOrField_CheckedChanged(Object eventSender, EventArgs eventArgs)
    {
        if (optReplacementInstancePropertyOrField.Checked)
        {
            updateDataEntryEnabled();
            updateSettingsByArgBecomingInstance();
        }
    }

    private void optReplacementStaticMethod_CheckedChanged(Object eventSender, EventArgs eventArgs)
    {
        if (optReplacementStaticMethod.Checked)
        {
            updateDataEntryEnabled();
            updateSettingsByArgBecomingInstance();
        }
    }

    private void optReplacementStaticPropertyOrField_CheckedChanged(Object eventSender, EventArgs eventArgs)
    {
        if (optReplacementStaticPropertyOrField.Checked)
        {
            updateDataEntryEnabled();
            updateSettingsByArgBecomingInstance();
        }
    }

    private void optReplacementConstructor_CheckedChanged(Object eventSender, EventArgs eventArgs)
    {
        if (optReplacementConstructor.Checked)
        {
            updateDataEntryEnabled();
            updateSettingsByArgBecomingInstance();
        }
    }

    /// <summary>
    /// The instance-argument box is enabled only for the one case that needs it: a static-method
    /// original turned into an instance method or an instance field/property. It overrides the
    /// enablement set by updateDataEntryEnabled.
    /// </summary>
    private void updateSettingsByArgBecomingInstance()
    {
        bool bEnableInstanceVarFields = false;

        if (optOriginalStaticMethod.Checked)
        {
            if (optReplacementInstanceMethod.Checked || optReplacementInstancePropertyOrField.Checked)
            {
                bEnableInstanceVarFields = true;
            }
        }

        lblArgumentBecomingInstanceObject.Enabled = bEnableInstanceVarFields;
        numArgBecomingInstance.Enabled = bEnableInstanceVarFields;
    }
}
