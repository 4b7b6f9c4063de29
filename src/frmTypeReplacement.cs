/*
 * Shows a modal dialog that collects one original type name and an optional replacement name, then
 * returns them to the caller through out parameters. The constructor itself calls ShowDialog, so
 * it blocks until the dialog closes. The caller then reads accepted and the two results.
 * cmdOK_Click trims and checks the input in order: a name is present; it is not a duplicate; a
 * replacement is given when requested; and the generic bracket style matches each language (round
 * "(Of" for VB, angle brackets otherwise). It then checks '?' wildcards. Only when every check
 * passes does it store the values and set okClicked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LorriVik;

partial class frmTypeReplacement : Form
{
	/// <summary>
	/// Set only at the end of cmdOK_Click, so Cancel or closing the window leaves it false.
	/// </summary>
	bool okClicked;
	
	/// <summary>
	/// replacementType is read through Length, so it must not be null. On rejection both results
	/// are empty strings.
	/// </summary>
	internal frmTypeReplacement(Form owner, List<string> existingTypeNames, out bool accepted, string originalType, string replacementType, out string resultOriginalType, out string resultReplacementType)
	{
		InitializeComponent();
		existingTypes = existingTypeNames;
		initialOriginalType = originalType;
		txtOriginalType.Text = originalType;
		// An empty replacement means no replacement is wanted, so the box starts unchecked and the
		// text box disabled.
		if (replacementType.Length > 0)
		{
			chkReplaceTypeName.Checked = true;
			txtReplacementType.Text = replacementType;
		}
		else
			chkReplaceTypeName.Checked = false;
		// Called directly because setting Checked to false when it is already false raises no
		// CheckedChanged event.
		UpdateReplacementControls();
		ShowDialog(owner);
		accepted = okClicked;
		if (okClicked)
		{
			resultOriginalType = newOriginalType;
			resultReplacementType = newReplacementType;
		}
		else
		{
			resultOriginalType = "";
			resultReplacementType = "";
		}
	}
	
	private void cmdCancel_Click(object sender, EventArgs e)
	{
		Close();
	}
	
	private void cmdOK_Click(object sender, EventArgs e)
	{
		string originalType = txtOriginalType.Text.Trim();
		string replacementType = txtReplacementType.Text.Trim();
		if (originalType.Length == 0)
		{
			AppUI.DisplayMessageBox(this, "Enter an original fully qualified type name.");
			txtOriginalType.Focus();
			return;
		}
		// When editing, the list holds the entry's own name, so keeping "A.B" unchanged passes,
		// but renaming it to another listed name is rejected.
		if (existingTypes.Contains(originalType) && originalType != initialOriginalType)
		{
			AppUI.DisplayMessageBox(this, "You have already entered a type with this name.");
			txtOriginalType.Focus();
			return;
		}
		// When the box is unchecked, UpdateReplacementControls has cleared the text, so
		// replacementType is "" here.
		if (chkReplaceTypeName.Checked && replacementType.Length == 0)
		{
			AppUI.DisplayMessageBox(this, "Enter a replacement type name.");
			txtReplacementType.Focus();
			return;
		}
		if (CSharpSource.SourceCodeType == CodeLanguage.VBCode && originalType.IndexOf('<') > -1)
		{
			AppUI.DisplayMessageBox(this, "Specify the original type with a VB-format generic.");
			txtOriginalType.Focus();
			return;
		}
		if (CSharpSource.SourceCodeType != CodeLanguage.VBCode && originalType.IndexOf('(') > -1)
		{
			AppUI.DisplayMessageBox(this, "Specify the original type with a " + CSharpSource.SourceLanguageName + "-format generic.");
			txtOriginalType.Focus();
			return;
		}
		if (CSharpSource.TargetCodeType == CodeLanguage.VBCode && replacementType.IndexOf('<') > -1)
		{
			AppUI.DisplayMessageBox(this, "Specify the replacement type with a VB-format generic.");
			txtReplacementType.Focus();
			return;
		}
		if (CSharpSource.TargetCodeType != CodeLanguage.VBCode && replacementType.IndexOf('(') > -1)
		{
			AppUI.DisplayMessageBox(this, "Specify the replacement type with a " + CSharpSource.TargetLanguageName + "-format generic.");
			txtReplacementType.Focus();
			return;
		}
		int originalWildcardPosition;
		// Wildcard checks apply only when the original contains '?'; otherwise a '?' in the
		// replacement is rejected further down.
		originalWildcardPosition = originalType.IndexOf('?');
		if (originalWildcardPosition > -1)
		{
			// Spaces next to '?' are collapsed to one canonical form. For example, C# "List< ? >"
			// becomes "List<? >", then "List<?>", and VB "List (Of ? )" becomes "List(Of ? )",
			// then "List(Of ?)". Each Replace removes a single space only.
			originalType = originalType.Replace("? ,", "?,");
			if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
			{
				originalType = originalType.Replace("(Of?", "(Of ?");
				originalType = originalType.Replace(" (Of ?", "(Of ?");
				originalType = originalType.Replace("? )", "?)");
				originalType = originalType.Replace("?) ", "?)");
			}
			else
			{
				originalType = originalType.Replace("< ?", "<?");
				originalType = originalType.Replace(" <?", "<?");
				originalType = originalType.Replace("? >", "?>");
				originalType = originalType.Replace("?> ", "?>");
			}
			// Removing spaces can shift the '?', so its index is found again. Only this first '?'
			// is passed to IsWildcardInType, and a true result lets validation continue.
			originalWildcardPosition = originalType.IndexOf('?');
			if ((CSharpSource.SourceCodeType == CodeLanguage.VBCode && GenericTypeParsing.IsWildcardInType(originalType, originalWildcardPosition, BracketType.Round)) || (CSharpSource.SourceCodeType != CodeLanguage.VBCode && GenericTypeParsing.IsWildcardInType(originalType, originalWildcardPosition, BracketType.Angle)))
			{
			}
			else
			{
				AppUI.DisplayMessageBox(this, "The wildcard character '?' can only be used to indicate a type in a generic type specifier.");
				txtOriginalType.Focus();
				return;
			}
			int replacementWildcardPosition;
			replacementWildcardPosition = replacementType.IndexOf('?');
			if (replacementWildcardPosition > -1)
			{
				replacementType = replacementType.Replace("? ,", "?,");
				if (CSharpSource.TargetCodeType == CodeLanguage.VBCode)
				{
					replacementType = replacementType.Replace("(Of?", "(Of ?");
					replacementType = replacementType.Replace(" (Of ?", "(Of ?");
					replacementType = replacementType.Replace("? )", "?)");
					replacementType = replacementType.Replace("?) ", "?)");
				}
				else
				{
					replacementType = replacementType.Replace("< ?", "<?");
					replacementType = replacementType.Replace(" <?", "<?");
					replacementType = replacementType.Replace("? >", "?>");
					replacementType = replacementType.Replace("?> ", "?>");
				}
				replacementWildcardPosition = replacementType.IndexOf('?');
				if ((CSharpSource.TargetCodeType == CodeLanguage.VBCode && GenericTypeParsing.IsWildcardInType(replacementType, replacementWildcardPosition, BracketType.Round)) || (CSharpSource.TargetCodeType != CodeLanguage.VBCode && GenericTypeParsing.IsWildcardInType(replacementType, replacementWildcardPosition, BracketType.Angle)))
				{
				}
				else
				{
					AppUI.DisplayMessageBox(this, "The wildcard character '?' can only be used to indicate a type in a generic type specifier.");
					txtReplacementType.Focus();
					return;
				}
				string originalBaseName;
				string originalGenericText;
				string [] originalTypeArguments;
				string replacementBaseName;
				string replacementGenericText;
				string [] replacementTypeArguments;
				string [] replacementArguments;
				// The per-index comparison below runs only when both argument arrays are non-null.
				// If the original arguments are ["?", "int"] and the replacement's are ["long",
				// "?"], index 1 fails because "int" is not "?".
				TypeReplacementDictionary.SplitNameAndGenerics(originalType, out originalBaseName, out originalGenericText, out originalTypeArguments);
				TypeReplacementDictionary.SplitNameAndGenerics(replacementType, out replacementBaseName, out replacementGenericText, out replacementTypeArguments);
				replacementArguments = replacementTypeArguments;
				if (replacementArguments != null && originalTypeArguments != null)
				{
					for (int index = 0; index < replacementArguments.Length; index++)
					{
						if (replacementArguments[index].Trim() == "?")
						{
							// A replacement with more arguments than the original is also rejected
							// when its extra position holds '?'.
							if (index >= originalTypeArguments.Length || originalTypeArguments[index].Trim() != "?")
							{
								AppUI.DisplayMessageBox(this, "The wildcard character '?' can only be used in the replacement generic type specifier in the same position as an original generic type specifier wildcard.");
								txtReplacementType.Focus();
								return;
							}
						}
					}
				}
			}
		}
		else if (replacementType.IndexOf('?') > -1)
		{
			// The replacement may use '?' only when the original has one to match.
			AppUI.DisplayMessageBox(this, "The wildcard character '?' can only be used in the replacement type if it is specified in the original type.");
			txtReplacementType.Focus();
			return;
		}
		// The values are stored only after every check, and the constructor reads them once
		// ShowDialog returns.
		okClicked = true;
		newOriginalType = originalType;
		newReplacementType = replacementType;
		Close();
	}
	
	private void chkReplaceTypeName_CheckedChanged(object sender, EventArgs e)
	{
		UpdateReplacementControls();
	}
	
	/// <summary>
	/// Unchecking clears any typed replacement, so the dialog then returns an empty replacement
	/// name.
	/// </summary>
	private void UpdateReplacementControls()
	{
		lblReplacementType.Enabled = chkReplaceTypeName.Checked;
		if (chkReplaceTypeName.Checked)
			txtReplacementType.Enabled = true;
		else
		{
			txtReplacementType.Enabled = false;
			txtReplacementType.Text = "";
		}
	}
	
	/// <summary>
	/// Set from the constructor's arguments and used only by the duplicate check in cmdOK_Click.
	/// </summary>
	private List<string> existingTypes = new List<string>();
	private string initialOriginalType = "";
	private string newOriginalType = "";
	private string newReplacementType = "";
}
