using System;

/// <summary>
/// One user string replacement rule: the text to find, its replacement and the options that say
/// when and where it applies. Read by StringReplacements and built by the rule editor.
/// </summary>
internal class SingleStringReplacement
{
	private readonly string findThis;
	private readonly string replaceWith;
	private readonly bool activeItem;
	private readonly bool afterConversion;
	private readonly bool matchCase;
	private readonly bool matchWholeWord;
	private readonly bool matchWithinComments;
	private readonly bool matchWithinStringLiterals;
	private readonly bool isRegex;

	internal SingleStringReplacement(string findThis, string replaceWith, bool activeItem, bool afterConversion, bool matchCase, bool matchWholeWord, bool matchWithinComments, bool matchWithinStringLiterals, bool isRegex)
	{
		this.findThis = findThis;
		this.replaceWith = replaceWith;
		this.activeItem = activeItem;
		this.afterConversion = afterConversion;
		this.matchCase = matchCase;
		this.matchWholeWord = matchWholeWord;
		this.matchWithinComments = matchWithinComments;
		this.matchWithinStringLiterals = matchWithinStringLiterals;
		this.isRegex = isRegex;
	}

	internal string FindThis { get { return findThis; } }
	internal string ReplaceWith { get { return replaceWith; } }
	internal bool ActiveItem { get { return activeItem; } }
	/// <summary>
	/// True for a post-conversion rule, false for one applied before conversion.
	/// </summary>
	internal bool AfterConversion { get { return afterConversion; } }
	internal bool MatchCase { get { return matchCase; } }
	internal bool MatchWholeWord { get { return matchWholeWord; } }
	internal bool MatchWithinComments { get { return matchWithinComments; } }
	internal bool MatchWithinStringLiterals { get { return matchWithinStringLiterals; } }
	internal bool IsRegex { get { return isRegex; } }
}
