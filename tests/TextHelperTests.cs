using System;
using Xunit;

/// <summary>
/// The text rules every conversion rests on: searches and replacements skip string and char
/// literals, names match only as whole words (and, where asked, only unqualified), brackets pair up
/// across nesting and literals, and top-level splitting leaves nested commas alone.
/// </summary>
public class TextHelperTests
{
	[Fact]
	public void SearchesSkipLiteralsAndMatchWholeWords()
	{
		string line = "Log(\"int x\", 'i'); int interval = x;";

		// The first "int" is inside a string literal, and "interval" is not the word "int".
		Assert.Equal(line.IndexOf(" int ") + 1, StringFunctions.IndexOfOutsideLiterals(line, "int"));
		Assert.Equal(line.IndexOf("interval"), StringFunctions.IndexOfOutsideLiterals(line, "int", line.IndexOf(" int ") + 2, true, true));
		Assert.Equal(-1, StringFunctions.IndexOfOutsideLiterals(line, "INT", 0, false, true));
		Assert.Equal(line.IndexOf(" int ") + 1, StringFunctions.IndexOfOutsideLiterals(line, "INT", 0, false, false));

		// A char search skips the string and the char literal.
		Assert.Equal(line.IndexOf(" int ") + 1, StringFunctions.IndexOfOutsideLiterals(line, 'i'));

		// The backward search also steps over literals.
		Assert.Equal(line.IndexOf(" int ") + 1, StringFunctions.LastIndexOfOutsideLiterals(line, "int", line.Length - 1, false, true));

		// An escaped quote does not end the literal.
		string escaped = "s = \"a \\\" b\"; b = 1;";
		Assert.Equal(escaped.IndexOf("b = 1"), StringFunctions.IndexOfOutsideLiterals(escaped, "b"));

		// Position tests: inside a string, inside a char literal, after a line comment.
		Assert.True(StringFunctions.IsInsideStringLiteral(line, line.IndexOf("x\"")));
		Assert.False(StringFunctions.IsInsideStringLiteral(line, line.IndexOf("x;")));
		Assert.True(StringFunctions.IsInsideLiteral(line, line.IndexOf("'i'") + 1));
		string commented = "a = b; // c = d";
		Assert.True(StringFunctions.IsInsideComment(commented, commented.IndexOf('c')));
		Assert.False(StringFunctions.IsInsideComment(commented, commented.IndexOf('b')));

		// A hex escape is a char literal: its 'x' follows the backslash.
		Assert.True(StringFunctions.IsCharLiteral("'\\x41'"));
	}

	[Fact]
	public void UnqualifiedSearchSkipsMemberAccess()
	{
		string line = "obj.Count + p->Count + Ns::Count + Count";

		Assert.Equal(line.LastIndexOf("Count"), StringFunctions.IndexOfUnqualified(line, "Count"));
		Assert.Equal(0, StringFunctions.IndexOfUnqualified("Count = obj.Count;", "Count"));
		Assert.Equal(-1, StringFunctions.IndexOfUnqualified("s = \"Count\" + a.Count;", "Count"));
		Assert.Equal(line.LastIndexOf("Count"), StringFunctions.LastIndexOfUnqualified(line, "Count", line.Length - 1, false, true));
	}

	[Fact]
	public void ReplacementsRespectLiteralsWordsAndQualification()
	{
		string text = "string s = \"string\"; mystring t = s;";
		StringFunctions.ReplaceOutsideLiterals(ref text, "string", "std::wstring", true, false, true);
		Assert.Equal("std::wstring s = \"string\"; mystring t = s;", text);

		// A replacement containing the searched word does not loop.
		string nested = "a + a";
		StringFunctions.ReplaceOutsideLiterals(ref nested, "a", "(a)", true, false, true);
		Assert.Equal("(a) + (a)", nested);

		// ReplaceWord also replaces inside literals.
		string plain = "x = \"x\";";
		StringFunctions.ReplaceWord(ref plain, "x", "y", true, false, true);
		Assert.Equal("y = \"y\";", plain);

		// Only the unqualified name is renamed.
		string member = "Dispose(); this->Dispose(); base.Dispose();";
		StringFunctions.ReplaceUnqualified(ref member, "Dispose", "Close", true, false, true);
		Assert.Equal("Close(); this->Dispose(); base.Dispose();", member);

		// Without replaceAll only the first match changes.
		string once = "a a";
		StringFunctions.ReplaceOutsideLiterals(ref once, "a", "b", false, false, true);
		Assert.Equal("b a", once);
	}

	[Fact]
	public void WholeWordPrefixAndSuffixTests()
	{
		Assert.True(StringFunctions.StartsWithText("int x", "int", false));
		Assert.False(StringFunctions.StartsWithText("interval", "int", false));
		Assert.True(StringFunctions.StartsWithText("interval", "int", true));
		Assert.False(StringFunctions.StartsWithText("Int x", "int", false));
		Assert.True(StringFunctions.StartsWithText("Int x", "int", false, false));
		Assert.True(StringFunctions.EndsWithText("x as", " as", false));
		Assert.False(StringFunctions.EndsWithText("x alias", "as", false));
		Assert.True(OrdinalStringExtensions.StartsWithOrdinal("#ifdef X", "#if"));
		// A declaration starting with "double" does not start with the keyword "do".
		Assert.False(ConvertCSharpToCPlusPlus.CSharpConverter.StartsWithControlKeyword("double d = 1;"));
	}

	[Fact]
	public void BracketsPairAcrossNestingAndLiterals()
	{
		string call = "f(a(b), \")\", ')', c[d[0]])";
		Assert.Equal(call.Length - 1, StringFunctions.FindClosingBracket(call, 1, BracketType.Round));
		Assert.Equal(1, StringFunctions.FindOpeningBracket(call, call.Length - 1, BracketType.Round));
		int square = call.IndexOf('[');
		Assert.Equal(call.LastIndexOf(']'), StringFunctions.FindClosingBracket(call, square, BracketType.Square));
		Assert.Equal(-1, StringFunctions.FindClosingBracket("f(a, \"b)", 1, BracketType.Round));
		Assert.Equal("a(b), \")\", ')', c[d[0]]", StringFunctions.GetBracketContents(call, 1, BracketType.Round));

		Assert.True(StringFunctions.IsInsideBrackets(call, call.IndexOf('c'), BracketType.Round));
		Assert.False(StringFunctions.IsInsideBrackets("x = (a) + b", 10, BracketType.Round));

		// Generic argument lists versus comparisons.
		string generic = "Dictionary<string, List<int>> d; if (a < b) {}";
		Assert.Equal(generic.IndexOf("> d"), StringFunctions.FindGenericClose(generic, generic.IndexOf('<')));
		Assert.Equal(-1, StringFunctions.FindGenericClose(generic, generic.IndexOf("< b")));
		Assert.Equal(generic.IndexOf('<'), StringFunctions.FindGenericOpen(generic, generic.IndexOf("> d")));

		// Chains of bracket groups such as "[2][3]".
		string chain = "int[2][3] x";
		Assert.Equal(chain.IndexOf("] x"), StringFunctions.FindEndOfBracketChain(chain, 3, BracketType.Square));
		Assert.Equal(3, StringFunctions.FindStartOfBracketChain(chain, chain.IndexOf("] x"), BracketType.Square));
		Assert.Equal(2, StringFunctions.CountBracketGroups("[2][3]", BracketType.Square));
	}

	[Fact]
	public void TopLevelSplitLeavesNestedAndQuotedSeparators()
	{
		string[] parts = StringFunctions.SplitOutsideNesting("a, f(b, c), \"d,e\", ',', Map<K, V> m, x[1, 2]", ',');
		Assert.Equal(new[] { "a", " f(b, c)", " \"d,e\"", " ','", " Map<K, V> m", " x[1, 2]" }, parts);
		Assert.Equal(new[] { "a <= b", " c" }, StringFunctions.SplitOutsideNesting("a <= b, c", ','));
		Assert.Single(StringFunctions.SplitOutsideNesting("no separators", ','));
	}
}
