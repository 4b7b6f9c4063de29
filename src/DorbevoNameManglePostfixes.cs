/*
 * Holds the rules that rewrite references to chosen class members in converted code text, and
 * applies them. Each DorbevoTempAmpersand is one rule for a field or method of a class.
 * DorbevoNameManglePostfixes keeps all rules in RepList, keyed by class name. Its static
 * constructor loads RepList from DorbevoSettings, and SetReplacementsAsListTTAMP writes it back.
 * ApplyChangesToWholeCode applies static rules over a whole text, rewriting each match in place.
 * Instance rules are tried on one member access at a time through applyToListOfPatterns. Every new
 * name gets DorbevoNameManglePostfix appended, and RemoveTNMP later strips that marker from the
 * text.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Text;

/// <summary>
/// One member rewrite rule. Name is the member matched, and IsInstance and method select which of
/// the four kinds it handles. paramCount is the argument count a method call must have, and newName
/// is the name written out.
/// </summary>
internal class DorbevoTempAmpersand
{
	internal string Name;
	internal bool IsInstance;
	internal bool method;
	internal int paramCount;
	/// <summary>
	/// Search settings used only when matching method calls; the constructor leaves this null for
	/// fields.
	/// </summary>
	internal MemberSearchSettings genOutsidetbi_org;
	internal string newName;
	/// <summary>
	/// When true, an instance-style result is written. For a static method match, one argument
	/// becomes the receiver, as in target-&gt;newName; for an instance access, only the member name
	/// is replaced.
	/// </summary>
	internal bool bGentbiWhensomethingChanged;
	/// <summary>
	/// When true, methods get their argument list rebuilt from the template in
	/// tbiWhensomethingChangedClassName, and fields get the template added as a bracketed argument.
	/// </summary>
	internal bool bMethodtbiWhensomethingChanged;
	/// <summary>
	/// Qualifier written before :: in the static-style results; its length also places iEnd after
	/// an instance rewrite.
	/// </summary>
	internal string FieldtbiWhensomethingChanged;
	/// <summary>
	/// 1-based index of the call argument used as the receiver in the target-&gt;newName form;
	/// values below 1 make that rewrite do nothing.
	/// </summary>
	internal int methodtbiParamCount;
	internal bool bUseLibraryList;
	/// <summary>
	/// Comma-separated argument template: An takes the nth original argument, instance takes the
	/// variable name, and anything else is copied as it stands (see getNewParamString).
	/// </summary>
	internal string tbiWhensomethingChangedClassName;

	internal DorbevoTempAmpersand(string Name, bool IsInstance, bool method, int paramCount, string newName, bool bGentbiWhensomethingChanged, bool bMethodtbiWhensomethingChanged, string FieldtbiWhensomethingChanged, int methodtbiParamCount, bool bUseLibraryList, string tbiWhensomethingChangedClassName)
	{
		this.Name = Name;
		this.IsInstance = IsInstance;
		this.method = method;
		this.paramCount = paramCount;
		this.newName = newName;
		this.bGentbiWhensomethingChanged = bGentbiWhensomethingChanged;
		this.bMethodtbiWhensomethingChanged = bMethodtbiWhensomethingChanged;
		this.FieldtbiWhensomethingChanged = FieldtbiWhensomethingChanged;
		this.methodtbiParamCount = methodtbiParamCount;
		this.bUseLibraryList = bUseLibraryList;
		this.tbiWhensomethingChangedClassName = tbiWhensomethingChangedClassName;
		if (method)
		{
			// Method calls are searched with paramCount as both the lower and upper argument
			// bound, and the fourth flag is set only when arguments are expected.
			genOutsidetbi_org = new MemberSearchSettings(true, false, false, (paramCount > 0), paramCount, paramCount);
		}
		else
		{
			genOutsidetbi_org = null;
		}
	}

	/// <summary>
	/// Builds a separate rule from the same values; the constructor creates a new search settings
	/// object rather than sharing this one.
	/// </summary>
	internal DorbevoTempAmpersand Clone
	{
		get
		{
			return new DorbevoTempAmpersand(Name, IsInstance, method, paramCount, newName, bGentbiWhensomethingChanged, bMethodtbiWhensomethingChanged, FieldtbiWhensomethingChanged, methodtbiParamCount, bUseLibraryList, tbiWhensomethingChangedClassName);
		}
	}

	/// <summary>
	/// Rewrites every match of a static rule in str, restarting the search from posOffset after
	/// each match. mainVarName is the class key the rule is listed under.
	/// </summary>
	internal void ApplyTNMP(ref string str, string mainVarName)
	{
		int posOffset = -1;
		int iStart, iEnd;
		string text, strAfterApply;

		if (method)
		{
			// The loop ends once the finder returns -1; each returned offset becomes the start of
			// the next search.
			while ((posOffset = CodeFinder.FindTextInCode(str, Name, SearchScope.Global, posOffset, true, mainVarName, false, "", false, out text, out strAfterApply, ConverterOptions.InputLanguage, out iStart, out iEnd, genOutsidetbi_org, false, false, CodeOrigin.SystemAssemblyCode)) > -1)
			{
				// Captured before the rewrite, because ApplyTNMPexecute changes str and needs the
				// original matched text.
				string oldText = str.Substring(iStart, iEnd - iStart);
				int oldLine = iStart;
				ApplyTNMPexecute(ref str, oldText, ref iStart, ref iEnd);
				// Moves the next search start by any shift of the match start during the rewrite.
				posOffset += iStart - oldLine;
			}
			return;
		}

		while ((posOffset = CodeFinder.FindTextInACodeFieldPre(str, Name, SearchScope.Global, posOffset, true, mainVarName, false, "", out text, ConverterOptions.InputLanguage, out iStart, out iEnd, false, false, CodeOrigin.SystemAssemblyCode)) > -1)
		{
			string oldText = str.Substring(iStart, iEnd - iStart);
			int oldLine = iStart;
			ApplyTNMPexecute(ref str, oldText, ref iStart, ref iEnd);
			posOffset += iStart - oldLine;
		}
	}

	/// <summary>
	/// Replaces one static match between iStart and iEnd with the rule's output and updates iEnd.
	/// Instance rules, and method matches that do not end in a closing bracket, leave str
	/// unchanged.
	/// </summary>
	internal void ApplyTNMPexecute(ref string str, string oldText, ref int iStart, ref int iEnd)
	{
		if (IsInstance)
		{
			return;
		}

		// A method match without its argument list is skipped, since the bracket search below
		// starts from the match's last character.
		if (method && !TextSearch.stringEndsWith(oldText, ')'))
		{
			return;
		}

		if (bUseLibraryList)
		{
			LibraryList.MarkUsed();
		}

		string strLook = "->";
		string strLook2 = "::";
		string strLook3 = SpecialNames.DorbevoSpecialNames_CsThisMemberBindingFlags;
		string strLook4 = SpecialNames.DorbevoSpecialNames_EndPrefix;

		// Static-to-instance form: the chosen argument becomes the receiver. Example:
		// methodtbiParamCount 2 and a match Foo(a, b) give b->newName plus the postfix, followed
		// by the rebuilt argument list when bMethodtbiWhensomethingChanged is set. Field matches
		// produce no change in this branch.
		if (bGentbiWhensomethingChanged)
		{
			if (method)
			{
				if (methodtbiParamCount < 1)
				{
					return;
				}
				int bracketStart = CodeText.FindOpeningBracket(str, iEnd - 1, BracketKind.Round);
				if (bracketStart == -1)
				{
					return;
				}
				string paramText = CodeText.textAfterPosNoCommentTrimmed(str, bracketStart, BracketKind.Round).Trim();
				if (paramText.Length > 0)
				{
					string[] paramsSplitted = CodeText.SplitParamsString(paramText, ',');
					// With fewer arguments than the configured index, the match is left as it is.
					if (paramsSplitted.Length < methodtbiParamCount)
					{
						return;
					}
					string target = paramsSplitted[methodtbiParamCount - 1].Trim();
					string replacement;
					if (bMethodtbiWhensomethingChanged)
					{
						string strParams = getNewParamString(str, bracketStart, "");
						replacement = target + strLook + newName + DorbevoNameManglePostfixes.DorbevoNameManglePostfix + strParams;
					}
					else
					{
						replacement = target + strLook + newName + DorbevoNameManglePostfixes.DorbevoNameManglePostfix;
					}
					CodeText.InsertString(ref str, iStart, iEnd - iStart, replacement);
					iEnd = iStart + oldText.Length;
				}
			}
			return;
		}

		// Static form: the member is written as FieldtbiWhensomethingChanged::newName plus the
		// postfix. For fields with bMethodtbiWhensomethingChanged set, an extra prefix and the
		// template argument are added.
		string strNewName;
		if (method)
		{
			if (bMethodtbiWhensomethingChanged)
			{
				int bracketStart = CodeText.FindOpeningBracket(str, iEnd - 1, BracketKind.Round);
				if (bracketStart == -1)
				{
					return;
				}
				string strParams = getNewParamString(str, bracketStart, "");
				strNewName = FieldtbiWhensomethingChanged + strLook2 + newName + DorbevoNameManglePostfixes.DorbevoNameManglePostfix + strParams;
			}
			else
			{
				strNewName = FieldtbiWhensomethingChanged + strLook2 + newName + DorbevoNameManglePostfixes.DorbevoNameManglePostfix;
			}
		}
		else if (bMethodtbiWhensomethingChanged)
		{
			string classNameParam = "(" + tbiWhensomethingChangedClassName + ")";
			string strbefore, strafter;
			// When FieldBraces can rewrite the field's form, that rewrite is used instead, and the
			// template text plus a comma is placed first inside the last round bracket pair of the
			// text.
			if (FieldBraces.ApplyChangeFieldBracesInstance(str, oldText, iStart, out strbefore, out strafter))
			{
				FieldBraces.ApplyBracesField(ref str, oldText, iStart, strafter, strbefore, FieldtbiWhensomethingChanged + strLook2 + strLook4 + newName + DorbevoNameManglePostfixes.DorbevoNameManglePostfix);
				if (tbiWhensomethingChangedClassName.Length > 0)
				{
					int bracket = TextSearch.FindLastTextOutsideQuote(str, ')');
					if (bracket > -1)
					{
						int startTBI = CodeText.FindOpeningBracket(str, bracket, BracketKind.Round);
						if (startTBI > -1)
						{
							str = str.Insert(startTBI + 1, tbiWhensomethingChangedClassName + ", ");
						}
					}
				}
				return;
			}
			// Otherwise the template is appended in round brackets. Example: template X and
			// newName N give the qualifier, ::, the special prefix, N, the postfix and (X).
			strNewName = FieldtbiWhensomethingChanged + strLook2 + strLook3 + newName + DorbevoNameManglePostfixes.DorbevoNameManglePostfix + classNameParam;
		}
		else
		{
			strNewName = FieldtbiWhensomethingChanged + strLook2 + newName + DorbevoNameManglePostfixes.DorbevoNameManglePostfix;
		}
		CodeText.InsertString(ref str, iStart, iEnd - iStart, strNewName);
		// iEnd now points past the new text, so the caller's next search starts after it.
		iEnd = iStart + strNewName.Length;
	}

	/// <summary>
	/// Tries this instance rule on a member access whose dot is at iEnd, with the expression
	/// starting at pos. Returns false without changes when the rule does not fit, and true after
	/// rewriting str. readingMemberNames and sbOutputClassHeader are used only in the
	/// field-with-template case.
	/// </summary>
	internal bool ApplyTNMPacMethodHeader(ref string str, string mainVarName, ref int pos, ref int iEnd, List<string> readingMemberNames, ref int readingMemberNamesPos, StringBuilder sbOutputClassHeader)
	{
		if (!IsInstance)
		{
			return false;
		}

		// Nothing can follow the variable, so no member access can match.
		if (iEnd >= str.Length)
		{
			return false;
		}

		string strLook = "->";
		string strLook2 = "::";
		string strLook3 = SpecialNames.DorbevoSpecialNames_CsThisMemberBindingFlags;
		string strLook4 = SpecialNames.DorbevoSpecialNames_EndPrefix;

		int iBracketStart = -1;
		if (method)
		{
			int iArrayStart;
			int iArrayEnd;
			string strArrayAndNext;
			// Generic call Name<...>(...): the angle brackets must close and be followed directly
			// by the opening round bracket.
			if (TextSearch.TextAfterPosMatchesSentence(str.Substring(iEnd), "." + Name + "<"))
			{
				iArrayStart = TextSearch.FindTextOutsideQuote(str, '<', iEnd);
				if ((iArrayEnd = CodeText.FindWhichClosingCrossingCharacterMatches(str, iArrayStart)) == -1)
				{
					return false;
				}
				if ((iArrayEnd + 1 >= str.Length) || (CodeText.getCharAt(str, iArrayEnd + 1) != '('))
				{
					return false;
				}
				iBracketStart = iArrayEnd + 1;
			}
			else if (!TextSearch.TextAfterPosMatchesSentence(str.Substring(iEnd), "." + Name + "("))
			{
				return false;
			}

			// Points just past ".Name", at the opening round bracket. For a generic call it was
			// already set to the bracket after the closing angle bracket.
			if (iBracketStart == -1)
			{
				iBracketStart = iEnd + 1 + Name.Length;
			}
			// Arguments are counted by splitting the bracket text on commas, and the count must
			// equal paramCount; empty brackets fit only paramCount 0. Example: .Foo(a, b) matches
			// only a rule with paramCount 2.
			strArrayAndNext = CodeText.textAfterPosNoCommentTrimmed(str, iBracketStart, BracketKind.Round).Trim();
			if (strArrayAndNext.Length == 0)
			{
				if (paramCount > 0)
				{
					return false;
				}
			}
			else
			{
				string[] paramList = CodeText.SplitParamsString(strArrayAndNext, ',');
				if (paramList.Length != paramCount)
				{
					return false;
				}
			}
		}
		else if ((!CodeText.TextAfterPosMatchesSentence(str.Substring(iEnd), "." + Name, false, true)) || TextSearch.TextAfterPosMatchesSentence(str.Substring(iEnd), "." + Name + "(") || TextSearch.TextAfterPosMatchesSentence(str.Substring(iEnd), "." + Name + "<"))
		{
			// A field rule needs .Name not followed by a round or angle bracket, so that method
			// calls of the same name are not taken as fields.
			return false;
		}

		if (bUseLibraryList)
		{
			LibraryList.MarkUsed();
		}

		int posOffset;
		string strNewName;
		// Instance form: only the member name is replaced. The bracket and suffix edits lie after
		// the name and are done first, so iEnd + 1 still marks the name when InsertString runs at
		// the end.
		if (bGentbiWhensomethingChanged)
		{
			bool bThisStepOverFull = false;
			if (method)
			{
				// The argument list is either rebuilt from the template or dropped together with
				// its brackets.
				if (bMethodtbiWhensomethingChanged)
				{
					tbiApplyBraces(ref str, iBracketStart, mainVarName);
				}
				else
				{
					remTBIbraces(ref str, iBracketStart);
				}
			}
			else if (bMethodtbiWhensomethingChanged)
			{
				// Position just past .Name, where the bracketed template argument is inserted.
				posOffset = iEnd + ".".Length + Name.Length;
				if (readingMemberNames != null && sbOutputClassHeader != null)
				{
					int indexOfVar = TextSearch.FindTextInCodeOptimal(str, Name, iEnd);
					MemberNameReader.insertReadingMemberNames(ref str, Name, ref indexOfVar, ref pos, mainVarName, readingMemberNames, ref readingMemberNamesPos, sbOutputClassHeader, ClassScope.isInsideClass(str));
				}
				string oldLine = mainVarName + "." + Name;
				string strbefore, strafter;
				// The FieldBraces form replaces the whole access and returns at once, with the
				// template placed first in the last bracket pair.
				if (FieldBraces.ApplyChangeFieldBracesInstance(str, oldLine, pos, out strbefore, out strafter))
				{
					FieldBraces.ApplyBracesField(ref str, oldLine, pos, strafter, strbefore, mainVarName + strLook + strLook4 + newName + DorbevoNameManglePostfixes.DorbevoNameManglePostfix);

					if (tbiWhensomethingChangedClassName.Length > 0)
					{
						int bracket = TextSearch.FindLastTextOutsideQuote(str, ')');
						if (bracket > -1)
						{
							int startTBI = CodeText.FindOpeningBracket(str, bracket, BracketKind.Round);
							if (startTBI > -1)
							{
								str = str.Insert(startTBI + 1, tbiWhensomethingChangedClassName + ", ");
							}
						}
					}
					return true;
				}
				// Otherwise (template) is added after the name, and the name gets the extra prefix
				// below. Example: obj.Count with template X becomes obj.Count(X) before Count
				// itself is replaced.
				bThisStepOverFull = true;
				if (posOffset == str.Length)
				{
					str = str + "(" + tbiWhensomethingChangedClassName + ")";
				}
				else
				{
					str = str.Insert(posOffset, "(" + tbiWhensomethingChangedClassName + ")");
				}
			}

			string varNamesForAdd;
			if (bThisStepOverFull)
			{
				varNamesForAdd = strLook3 + newName + DorbevoNameManglePostfixes.DorbevoNameManglePostfix;
			}
			else
			{
				varNamesForAdd = newName + DorbevoNameManglePostfixes.DorbevoNameManglePostfix;
			}

			// Replaces exactly Name.Length characters after the dot, keeping the variable and the
			// dot.
			CodeText.InsertString(ref str, iEnd + 1, Name.Length, varNamesForAdd);
		}
		else
		{
			// Static form: the variable, dot and name from pos onward are replaced by
			// FieldtbiWhensomethingChanged::newName plus the postfix, after the brackets have been
			// rewritten.
			if (method)
			{
				if (bMethodtbiWhensomethingChanged)
				{
					tbiApplyBraces(ref str, iBracketStart, mainVarName);
				}
				else
				{
					remTBIbraces(ref str, iBracketStart);
				}
				string strforadd = FieldtbiWhensomethingChanged + strLook2 + newName + DorbevoNameManglePostfixes.DorbevoNameManglePostfix;
				// Length spans from the expression start to the end of the name. Example: pos 0,
				// iEnd 3 and Name Foo replace the 7 characters of obj.Foo.
				CodeText.InsertString(ref str, pos, iEnd + 1 + Name.Length - pos, strforadd);
			}
			else
			{
				if (bMethodtbiWhensomethingChanged)
				{
					strNewName = FieldtbiWhensomethingChanged + strLook2 + strLook3 + newName + DorbevoNameManglePostfixes.DorbevoNameManglePostfix;
				}
				else
				{
					strNewName = FieldtbiWhensomethingChanged + strLook2 + newName + DorbevoNameManglePostfixes.DorbevoNameManglePostfix;
				}
				posOffset = iEnd + ".".Length + Name.Length;
				if (bMethodtbiWhensomethingChanged)
				{
					string oldLine = mainVarName + "." + Name;
					string strbefore, strafter;
					if (FieldBraces.ApplyChangeFieldBracesInstance(str, oldLine, pos, out strbefore, out strafter))
					{
						FieldBraces.ApplyBracesField(ref str, oldLine, pos, strafter, strbefore, FieldtbiWhensomethingChanged + strLook2 + strLook4 + newName + DorbevoNameManglePostfixes.DorbevoNameManglePostfix);

						if (tbiWhensomethingChangedClassName.Length > 0)
						{
							int bracket = TextSearch.FindLastTextOutsideQuote(str, ')');
							if (bracket > -1)
							{
								int startTBI = CodeText.FindOpeningBracket(str, bracket, BracketKind.Round);
								if (startTBI > -1)
								{
									str = str.Insert(startTBI + 1, tbiWhensomethingChangedClassName + ", ");
								}
							}
						}
						return true;
					}
					// (template) is inserted after the name before the text up to posOffset is
					// replaced, so posOffset still points just past the name.
					if (posOffset == str.Length)
					{
						str = str + "(" + tbiWhensomethingChangedClassName + ")";
					}
					else
					{
						str = str.Insert(posOffset, "(" + tbiWhensomethingChangedClassName + ")");
					}
				}
				// Replaces from pos to just past the name with the static name, leaving any
				// inserted template after it.
				CodeText.InsertString(ref str, pos, posOffset - pos, strNewName);
			}
			// iEnd is set relative to the new qualifier text for the caller.
			iEnd = pos + FieldtbiWhensomethingChanged.Length;
		}
		return true;
	}

	/// <summary>
	/// Deletes the bracket pair starting at posStart and everything between the brackets; nothing
	/// changes if no closing bracket is found.
	/// </summary>
	private void remTBIbraces(ref string str, int posStart) {
		int posEnd = CodeText.FindClosingBracket(str, posStart, BracketKind.Round);
		if (posEnd > -1) {
			str = str.Remove(posStart, ((posEnd + 1) - posStart));
		}
	}

	/// <summary>
	/// Replaces the bracket pair at posStart with the list built from the template, using
	/// mainVarName for instance entries.
	/// </summary>
	private void tbiApplyBraces(ref string str, int posStart, string mainVarName) {
		int posEnd = CodeText.FindClosingBracket(str, posStart, BracketKind.Round);
		if (posEnd > -1) {
			string strParams = getNewParamString(str, posStart, mainVarName);
			CodeText.InsertString(ref str, posStart, ((posEnd + 1) - posStart), strParams);
		}
	}

/// <summary>
/// Builds a new bracketed argument list from the template and the original arguments in the
/// brackets at posStart. Example: template A2, instance, 0 with original (x, y) and mainVarName obj
/// gives (y, obj, 0). An empty template gives (), and posStart -1 returns the template unbracketed.
/// </summary>
private string getNewParamString(string str, int posStart, string mainVarName)
{
    if (posStart == -1)
    {
        return tbiWhensomethingChangedClassName;
    }

    string strParams = "(";

    if (tbiWhensomethingChangedClassName.Length > 0)
    {
        string[] paramsSplitted;
        string text = CodeText.textAfterPosNoCommentTrimmed(str, posStart, BracketKind.Round).Trim();
        if (text.Length > 0)
        {
            paramsSplitted = CodeText.SplitParamsString(text, ',');
        }
        else
        {
            paramsSplitted = null;
        }
        string[] newParamSplitted = CodeText.SplitParamsString(tbiWhensomethingChangedClassName, ',');

        for (int j = 0; j < newParamSplitted.Length; j++)
        {
            if (j > 0)
            {
                strParams = strParams + ", ";
            }
            newParamSplitted[j] = newParamSplitted[j].Trim();

            // An entry of A in either case followed by digits is a 1-based argument reference; an
            // index outside the original arguments adds nothing.
            if (TextSearch.stringStartsWith(newParamSplitted[j].ToUpper(), 'A') && NumberText.stringIsDigits(newParamSplitted[j].Substring(1)))
            {
                int var = NumberText.StringToInt(newParamSplitted[j].Substring(1)) - 1;
                if (paramsSplitted != null && var >= 0 && var < paramsSplitted.Length)
                {
                    strParams = strParams + paramsSplitted[var].Trim();
                }
            }
            else if (newParamSplitted[j] == "instance")
            {
                strParams = strParams + mainVarName;
            }
            else
            {
                strParams = strParams + newParamSplitted[j];
            }
        }
    }
    return strParams += ")";
}
}

/// <summary>
/// Registry of all rules, keyed by the class name they apply to.
/// </summary>
internal static class DorbevoNameManglePostfixes
{
    /// <summary>
    /// Token that stands for @ inside stored text fields, because @ separates the fields of a
    /// stored rule.
    /// </summary>
    private const string prefix = "DorbevoTempAmpersand";
    /// <summary>
	/// For FIELD/METHOD name replacements to identify it is for current class instance
	/// </summary>
	internal const string InstanceDynNames = "instance";
	/// <summary>
	/// Marker appended to every new name so that RemoveTNMP can strip it from the finished text;
	/// every occurrence of this text is removed.
	/// </summary>
	internal const string DorbevoNameManglePostfix = "DorbevoNameManglePostfix";
	internal const bool DorbevoNameModsOutOnlyWithParam = true;

	/// <summary>
	/// Maps each class key to its rules; LoadMTSL clears and refills it, and
	/// SetReplacementsAsListTTAMP replaces it as a whole.
	/// </summary>
	private static Dictionary<string, List<DorbevoTempAmpersand>> RepList;

	static DorbevoNameManglePostfixes()
	{
		RepList = new Dictionary<string, List<DorbevoTempAmpersand>>();
		LoadMTSL();
	}

	internal static void RemoveTNMP(ref string originalCode)
	{
		originalCode = originalCode.Replace(DorbevoNameManglePostfix, "");
	}

	/// <summary>
	/// Class keys only, in dictionary order, returned as a new list.
	/// </summary>
	internal static List<string> GetReplacementsAsAny {get {
			List<string> replacements = new List<string>();
			foreach (string key in RepList.Keys) {
				replacements.Add(key);
			}
			return replacements;
	}}

	/// <summary>
	/// Rebuilds RepList from the stored settings. Each stored string must have exactly 11
	/// @-separated fields in constructor order, or it is skipped. A class with no valid entries
	/// still gets an empty list, and non-boolean or non-numeric text in a flag or count field makes
	/// Convert throw.
	/// </summary>
	internal static void LoadMTSL()
	{
		RepList.Clear();

	//FIELD/METHOD names
		var source = DorbevoSettings.MemberReplacementsList;
		foreach (var replacement in source.Keys)
		{
			if (!RepList.ContainsKey(replacement))
			{
				RepList.Add(replacement, new List<DorbevoTempAmpersand>());
			}
			foreach (var ttamp in source[replacement])
			{
				string[] strs = ttamp.Split('@');
				if (strs.Length == 11)
				{
					AddMachedMemberName(replacement, new DorbevoTempAmpersand(replacingInvalid(strs[0]), Convert.ToBoolean(strs[1]), Convert.ToBoolean(strs[2]), Convert.ToInt32(strs[3]), replacingInvalid(strs[4]), Convert.ToBoolean(strs[5]), Convert.ToBoolean(strs[6]), replacingInvalid(strs[7]), Convert.ToInt32(strs[8]), Convert.ToBoolean(strs[9]), replacingInvalid(strs[10])));
				}
			}
		}

	}

	/// <summary>
	/// Turns the escape token back into @ in text fields.
	/// </summary>
	private static string replacingInvalid(string st1)
	{
		return st1.Replace(prefix, "@");
	}
	/// <summary>
	/// Appends without checking for an equal rule, so duplicates are kept.
	/// </summary>
	internal static void AddMachedMemberName(string dependantClassName, DorbevoTempAmpersand ttamp)
	{
		if (!RepList.ContainsKey(dependantClassName))
		{
			RepList.Add(dependantClassName, new List<DorbevoTempAmpersand>());
		}

		RepList[dependantClassName].Add(ttamp);
	}

	/// <summary>
	/// returns a dictionary with a deep-copy of RepList
	/// </summary>
	internal static Dictionary<string, List<DorbevoTempAmpersand>> GetReplacementsAsListTTAMP
	{
		get
		{
			Dictionary<string, List<DorbevoTempAmpersand>> replacements = new Dictionary<string, List<DorbevoTempAmpersand>>();
			foreach (string key in RepList.Keys)
			{
				replacements.Add(key, new List<DorbevoTempAmpersand>());
                // Each rule is cloned, so edits to the copy do not reach RepList until the copy is
                // passed to SetReplacementsAsListTTAMP.
                replacements[key].AddRange(from ttamp in RepList[key]
                                           select ttamp.Clone);
			}
			return replacements;
		}
	}

	/// <summary>
	/// returns true if the member with the given name and flags exists, otherwise returns false
	/// </summary>
	internal static bool containsClassName(string replacee, string newName, bool isInstance, bool method, int paramCount)
	{
		// Compares the rule's Name with newName, plus the kind flags and paramCount; the
		// replacement texts and template are not compared.
		if (RepList.ContainsKey(replacee))
		{
			foreach (DorbevoTempAmpersand ttamp in RepList[replacee])
			{
				if (ttamp.Name == newName && ttamp.IsInstance == isInstance && ttamp.method == method && ttamp.paramCount == paramCount)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// loads all MemberReplacements as ListTTAMP
	/// </summary>
	/// <param name="newMemberReplacementsList"></param>
	internal static void SetReplacementsAsListTTAMP(Dictionary<string, List<DorbevoTempAmpersand>> newMemberReplacementsList)
	{

	//FIELD/METHOD names
		RepList = newMemberReplacementsList;
		// RepList takes the passed dictionary itself, and the stored settings list is rebuilt from
		// it. @ in text fields is escaped with the prefix token. The two tbi flags are written in
		// lower case and the other flags as ToString gives them; Convert.ToBoolean reads either
		// form.
		var replacements = DorbevoSettings.MemberReplacementsList;
		replacements.Clear();
		string param;
		foreach (string key in RepList.Keys)
		{

			replacements.Add(key, new List<string>());
			foreach (DorbevoTempAmpersand ttamp in RepList[key])
			{
				param = ttamp.Name.Replace("@", prefix) + "@" + ttamp.IsInstance.ToString() + "@" + ttamp.method.ToString() + "@" + ttamp.paramCount.ToString() + "@" + ttamp.newName.Replace("@", prefix) + "@" + ttamp.bGentbiWhensomethingChanged.ToString().ToLower() + "@" + ttamp.bMethodtbiWhensomethingChanged.ToString().ToLower() + "@" + ttamp.FieldtbiWhensomethingChanged.Replace("@", prefix) + "@" + ttamp.methodtbiParamCount.ToString() + "@" + ttamp.bUseLibraryList.ToString() + "@" + ttamp.tbiWhensomethingChangedClassName.Replace("@", prefix);
				replacements[key].Add(param);
			}
		}

	}

	/// <summary>
	/// Finds the rules for a type: the exact key first, then the key with a generic placeholder
	/// when accountGeneric is set, then a TypeMatcher scan of all keys, and last a TypeAliasTable
	/// scan. Returns the first list found, shared with RepList, or null.
	/// </summary>
	internal static List<DorbevoTempAmpersand> GetAllMemberNameLines(string typeDeclaration, bool accountGeneric) 
    {

		if (RepList.ContainsKey(typeDeclaration))
		{
			return RepList[typeDeclaration];
		}
		string generic;
		if (accountGeneric)
		{
			if (ConversionContext.SourceLanguage == CodeLanguage.VisualBasic)
			{
				generic = typeDeclaration + "(Of ?)";
			}
			else
			{
				generic = typeDeclaration + "<?>";
			}
			if (RepList.ContainsKey(generic))
			{
				return RepList[generic];
			}
		}
		bool generic_containsQM;
		int genericStart;
		string typedCleared;

    foreach (string beforeClass in RepList.Keys) {
        generic_containsQM = false;
        if (ConversionContext.SourceLanguage == CodeLanguage.VisualBasic) {
            genericStart = TextSearch.FindTextInCodeOptimal(beforeClass, "(Of ?)");
            // generic_containsQM is true when text follows the placeholder; such a key is then
            // compared whole rather than by the part before the placeholder.
            if ((genericStart + "(Of ?)".Length) < beforeClass.Length) {
                generic_containsQM = true;
            }
        } else {
            genericStart = TextSearch.FindTextInCodeOptimal(beforeClass, "<?>");
            if ((genericStart + "<?>".Length) < beforeClass.Length) {
                generic_containsQM = true;
            }
        }

        // With accountGeneric, a key holding a placeholder is compared only in its generic form
        // and never falls through to the plain comparison.
        if (genericStart > -1) {
		        if (accountGeneric) {
                    if (generic_containsQM) {
                        if (TypeMatcher.ClassMemberTypeToMemberClassType(typeDeclaration, beforeClass)) {
                            return RepList[beforeClass];
                        }
                    } else {
                        // Example: the key List<?> is compared as List.
                        typedCleared = beforeClass.Substring(0, genericStart);
                        if (TypeMatcher.ClassMemberTypeToMemberClassType(typeDeclaration, typedCleared)) {
                            return RepList[beforeClass];
                        }
                    }
                    continue;
                }
            }

            if (TypeMatcher.ClassMemberTypeToMemberClassType(typeDeclaration, beforeClass)) {
                return RepList[beforeClass];
            }
        }
		// Second pass, only for types with an alias code: the same scan compares through
		// TypeAliasTable instead, except for keys with text after the placeholder.
		if (TypeAliasTable.TypeCodeString(typeDeclaration).Length > 0)
		{
        foreach(string beforeClass in RepList.Keys) {
            generic_containsQM = false;
            if (ConversionContext.SourceLanguage == CodeLanguage.VisualBasic) {
                genericStart = TextSearch.FindTextInCodeOptimal(beforeClass, "(Of ?)");
                if ((genericStart + "(Of ?)".Length) < beforeClass.Length) {
                    generic_containsQM = true;
                }
            } else {
                genericStart = TextSearch.FindTextInCodeOptimal(beforeClass, "<?>");
                if ((genericStart + "<?>".Length) < beforeClass.Length) {
                    generic_containsQM = true;
                }
            }
            if (genericStart > -1) {
		            if (accountGeneric) {
                        if (generic_containsQM) {
                            if (TypeMatcher.ClassMemberTypeToMemberClassType(typeDeclaration, beforeClass)) {
                                return RepList[beforeClass];
                            }
                        } else {
                            typedCleared = beforeClass.Substring(0, genericStart);
                            if (TypeAliasTable.TypeCodeMatches(typeDeclaration, typedCleared)) {
                                return RepList[beforeClass];
                            }
                        }
                        continue;
                    }
                }
                if (TypeAliasTable.TypeCodeMatches(typeDeclaration, beforeClass)) {
                    return RepList[beforeClass];
                }
            }
		}
		return null;
	}

	/// <summary>
	/// Runs every static rule over the whole text, passing the class key as the variable name;
	/// later rules see the output of earlier ones.
	/// </summary>
	internal static void ApplyChangesToWholeCode(ref string targeted)
	{
        foreach (string beforeComma in RepList.Keys) 
        {
			foreach (DorbevoTempAmpersand ttamp in RepList[beforeComma]) 
            {
				if (! ttamp.IsInstance) 
                {
					ttamp.ApplyTNMP(ref targeted, beforeComma);
				}
			}
        }
	}

	/// <summary>
	/// returns true when something changed
	/// </summary>
	internal static bool applyToListOfPatterns(ref string str, List<DorbevoTempAmpersand> cTTAMPs, string mainVarName, ref int posStart, ref int posEnd, List<string> readingMemberNames, ref int readingMemberNamesPos, StringBuilder sbOutputClassHeader)
	{
	// The first instance rule that applies wins, and later rules in the list are not tried on that
	// access.
	foreach (var ttamp in cTTAMPs) {
			if (ttamp.IsInstance && ttamp.ApplyTNMPacMethodHeader(ref str, mainVarName, ref posStart, ref posEnd, readingMemberNames, ref readingMemberNamesPos, sbOutputClassHeader)) {
				return true;
			}
		}
		return false;
	}
}
