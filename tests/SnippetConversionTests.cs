using System;
using System.Collections.Generic;
using System.IO;
using Language;
using Xunit;

/// <summary>
/// Snippet conversion as the main window's Convert button runs it: the C# in the input box goes
/// through Language.ConversionController.ConvertCode to the output box (frmMain.ResultText), with
/// the default options (native C++, separate .h and .cpp parts, properties as get/set methods).
/// </summary>
public class SnippetConversionTests : IDisposable
{
	private const string InventorySource =
		"using System;\n" +
		"using System.Collections.Generic;\n" +
		"\n" +
		"public class Inventory\n" +
		"{\n" +
		"    private List<int> counts = new List<int>();\n" +
		"    private string name;\n" +
		"\n" +
		"    public Inventory(string name)\n" +
		"    {\n" +
		"        this.name = name;\n" +
		"    }\n" +
		"\n" +
		"    public string Name\n" +
		"    {\n" +
		"        get { return name; }\n" +
		"        set { name = value; }\n" +
		"    }\n" +
		"\n" +
		"    public int CountMatching(string other)\n" +
		"    {\n" +
		"        int total = 0;\n" +
		"        foreach (int count in counts)\n" +
		"        {\n" +
		"            if (name == other)\n" +
		"                total += count;\n" +
		"        }\n" +
		"        return total;\n" +
		"    }\n" +
		"}\n";

	private readonly string folder = Path.Combine(Path.GetTempPath(), "cs2cpp-snippet-" + Guid.NewGuid().ToString("N"));
	private readonly bool consoleModeBefore;
	private readonly bool appConsoleModeBefore;
	private readonly TextWriter consoleBefore;
	private readonly StringWriter console = new StringWriter();
	private readonly cs2cpp.frmMain window;

	public SnippetConversionTests()
	{
		DorbevoSettings.SettingsFolder = folder;
		consoleModeBefore = _g20._g26;
		appConsoleModeBefore = AppUI.IsConsoleMode;
		consoleBefore = Console.Out;
		Console.SetOut(console);
		// The window as the program creates it at start-up; it initializes ConversionController.
		window = new cs2cpp.frmMain();
		// The edition messages (_g917) then go to the console instead of a message box.
		_g20._g26 = true;
		AppUI.IsConsoleMode = true;
	}

	public void Dispose()
	{
		Console.SetOut(consoleBefore);
		_g20._g26 = consoleModeBefore;
		AppUI.IsConsoleMode = appConsoleModeBefore;
		window.Dispose();
		if (Directory.Exists(folder))
			Directory.Delete(folder, true);
	}

	/// <summary>
	/// What pressing Convert does with the given C# in the input box.
	/// </summary>
	private string Convert(string source)
	{
		window.InputCode = source;
		ConversionController.ConvertCode(false);
		return window.ResultText.Replace("\r\n", "\n");
	}

	private static string Lines(params string[] lines)
	{
		return string.Join("\n", lines) + "\n";
	}

	[Fact]
	public void APastedClassBecomesAHeaderAndASourcePart()
	{
		string cpp = Convert(InventorySource);

		string header = Lines(
			"//.h file code:",
			"",
			"#include <string>",
			"#include <vector>",
			"",
			"",
			"class Inventory",
			"{",
			"private:",
			"\tstd::vector<int> counts;",
			"\tstd::wstring name;",
			"",
			"public:",
			"\tInventory(const std::wstring & name);",
			"",
			"\tconst std::wstring & getName() const;",
			"\tvoid setName(const std::wstring & value);",
			"",
			"\tint CountMatching(const std::wstring & other);",
			"};");
		string source = Lines(
			"//.cpp file code:",
			"",
			"Inventory::Inventory(const std::wstring & name)",
			"{",
			"\tthis->name = name;",
			"}",
			"",
			"const std::wstring & Inventory::getName() const",
			"{",
			"\treturn name;",
			"}",
			"",
			"void Inventory::setName(const std::wstring & value)",
			"{",
			"\tname = value;",
			"}",
			"",
			"int Inventory::CountMatching(const std::wstring & other)",
			"{",
			"\tint total = 0;",
			"\tfor (auto count : counts)",
			"\t{",
			"\t\tif (name == other)",
			"\t\t{",
			"\t\t\ttotal += count;",
			"\t\t}",
			"\t}",
			"\treturn total;",
			"}");
		Assert.StartsWith(header, cpp);
		Assert.Contains(source, cpp + "\n");
		Assert.True(cpp.IndexOf("//.h file code:") < cpp.IndexOf("//.cpp file code:"));
	}

	[Fact]
	public void DeclarationsMapToNativeTypesAndIncludes()
	{
		string cpp = Convert(
			"using System.Collections.Generic;\n" +
			"public enum Color\n{\n    Red,\n    Green = 5,\n    Blue\n}\n" +
			"public interface IShape\n{\n    double Area();\n}\n" +
			"public enum Size : long\n{\n    Small\n}\n" +
			"public interface IStore<T>\n{\n    void Put(T item);\n}\n" +
			"public abstract class Shape : IShape\n{\n" +
			"    protected Dictionary<string, int> tags = new Dictionary<string, int>();\n" +
			"    protected int[] sizes = new int[4];\n" +
			"    protected int[,] grid;\n" +
			"    public abstract double Area();\n}\n" +
			"public class Circle : Shape\n{\n" +
			"    public const int Sides = 6;\n" +
			"    private static int made;\n" +
			"    private double radius;\n" +
			"    private byte level;\n" +
			"    private int low, high;\n" +
			"    public Circle(double r)\n    {\n        radius = r;\n    }\n" +
			"    public override double Area()\n    {\n        return 3.14 * radius * radius;\n    }\n" +
			"    public void Paint(Color tint)\n    {\n    }\n" +
			"    public static Circle operator +(Circle a, Circle b)\n    {\n        return a;\n    }\n}\n" +
			"public class Box<T>\n{\n    private T item;\n    public T Get()\n    {\n        return item;\n    }\n}\n");

		// Includes: one per standard type in use, the vector one also for an array.
		Assert.Contains("#include <string>\n", cpp);
		Assert.Contains("#include <unordered_map>\n", cpp);
		Assert.Contains("#include <vector>\n", cpp);
		// Enum, interface, abstract base and derived class.
		Assert.Contains(Lines("enum class Color", "{", "\tRed,", "\tGreen = 5,", "\tBlue", "};"), cpp);
		Assert.Contains(Lines("class IShape", "{", "public:", "\tvirtual double Area() = 0;", "};"), cpp);
		// A long base type stays 64-bit, and a byte field defaults to 0: the converter's own
		// one-word names for long long and unsigned char are known types.
		Assert.Contains("enum class Size : long long\n", cpp);
		Assert.Contains("\tunsigned char level = 0;\n", cpp);
		// Names declared together keep one statement: the semicolon comes after the last default.
		Assert.Contains("\tint low = 0, high = 0;\n", cpp);
		// A generic interface's type parameter is no class: no pointer.
		Assert.Contains("\tvirtual void Put(T item) = 0;\n", cpp);
		Assert.Contains("class Shape : public IShape\n", cpp);
		Assert.Contains("\tstd::unordered_map<std::wstring, int> tags;\n", cpp);
		Assert.Contains("\tstd::vector<int> sizes", cpp);
		// A two-dimensional array becomes nested vectors; its rank is no type to take a pointer.
		Assert.Contains("\tstd::vector<std::vector<int>> grid;\n", cpp);
		Assert.Contains("class Circle : public Shape\n", cpp);
		Assert.Contains("\tvirtual double Area() override;\n", cpp);
		// A const field is a static constant (no C++/CLI literal); a static field is defined out
		// of the class, where its default goes.
		Assert.Contains("\tstatic const int Sides = 6;\n", cpp);
		Assert.Contains("\tstatic int made;\n", cpp);
		Assert.Contains("int Circle::made = 0;", cpp);
		Assert.DoesNotContain("literal", cpp);
		Assert.Contains(Lines("Circle::Circle(double r)", "{", "\tradius = r;", "}"), cpp);
		// An enum declared in the snippet is a value type: no pointer.
		Assert.Contains("\tvoid Paint(Color tint);\n", cpp);
		// A binary operator is a member whose left operand is this.
		Assert.Contains("\tCircle * operator + (Circle * b);\n", cpp);
		// A generic class is a template in native C++.
		Assert.Contains("template<typename T>\nclass Box\n", cpp);
		Assert.DoesNotContain("generic<", cpp);
		Assert.DoesNotContain("array<", cpp);
		// The next snippet's Color is a class again: the types of the last one are forgotten.
		Assert.Contains("\tColor * ink;\n", Convert("public class Color\n{\n}\npublic class Pen\n{\n    private Color ink;\n}\n"));
		// A string only in an interface method still includes <string>.
		Assert.Contains("#include <string>\n", Convert("public interface IGreeter\n{\n    void Greet(string name);\n}\n"));
		// A nested class declared before its use in a namespace gets no forward declaration at
		// namespace scope (where it would declare another class).
		Assert.DoesNotContain("class Node;", Convert("namespace Outer\n{\n    public class Config\n    {\n        public class Node\n        {\n        }\n        private Node root;\n    }\n}\n"));
		// The string helper header emitted for a ToString call includes the headers its methods use.
		Assert.Contains("#include <vector>\n#include <algorithm>\n", Convert("public class Label\n{\n    public string Text(int i)\n    {\n        return i.ToString();\n    }\n}\n"));
	}

	[Fact]
	public void NumericLimitsBecomeNumericLimitsCalls()
	{
		string cpp = Convert("public class Range\n{\n    public int Max = int.MaxValue;\n    public double Low = System.Double.MinValue;\n}\n");

		Assert.Contains(Lines("#include <limits>", "", "class Range", "{", "public:", "\tint Max = std::numeric_limits<int>::max();", "\tdouble Low = std::numeric_limits<double>::lowest();"), cpp);
	}

	[Fact]
	public void StatementsKeepTheirMeaning()
	{
		string cpp = Convert(
			"using System;\nusing System.Collections.Generic;\n" +
			"public class Report\n{\n" +
			"    private List<string> lines = new List<string>();\n" +
			"    private Dictionary<string, int> counts = new Dictionary<string, int>();\n" +
			"    private Dictionary<int, int> codes = new Dictionary<int, int>();\n" +
			"    private List<List<int>> rows = new List<List<int>>();\n" +
			"    public void Keep(string[] names)\n    {\n    }\n" +
			"    public int Pairs(DateTime when)\n    {\n        int? extra = 0;\n        int sum = when.Year;\n        foreach (KeyValuePair<string, int> kv in counts)\n            sum += kv.Value;\n        return sum;\n    }\n" +
			"    public int Skip(int n)\n    {\n        if (n > 0)\n            goto done;\n        n++;\n    done:\n        return n;\n    }\n" +
			"    public int Summarize(string text, int code)\n    {\n" +
			"        int total = text.Length;\n" +
			"        if (text.IndexOf(\"x\") > -1)\n            total++;\n" +
			"        int[] slots = new int[4];\n" +
			"        if (!counts.ContainsKey(text))\n            lines.Add(text);\n" +
			"        foreach (string line in lines)\n            total++;\n" +
			"        codes.Add(code, total);\n" +
			"        rows[code].Add(code);\n        rows[code].Clear();\n" +
			"        Dictionary<string, int>.Enumerator e = counts.GetEnumerator();\n" +
			"        while (e.MoveNext())\n            Console.WriteLine(e.Current.Key);\n" +
			"        switch (code)\n        {\n            case 1:\n                return total;\n            default:\n                break;\n        }\n" +
			"        try\n        {\n            total++;\n        }\n        finally\n        {\n            total--;\n        }\n" +
			"        System.Diagnostics.Debug.Assert(total > 0);\n" +
			"        int delete = total;\n" +
			"        return total;\n    }\n" +
			"    public int Cell(Cells row)\n    {\n        return row[0].Length;\n    }\n}\n" +
			"public struct Cells\n{\n    public string this[int i]\n    {\n        get { return \"\"; }\n    }\n}\n");

		Assert.Contains("#include <iostream>\n", cpp);
		// Members of strings and collections, which live on the stack, are reached with '.'.
		Assert.Contains("\tint total = text.length();\n", cpp);
		// The element a source type's indexer gives has the indexer's type: a string, reached with '.'.
		Assert.Contains("\treturn row[0].length();\n", cpp);
		// An IndexOf test against -1 becomes a test against npos (find gives an unsigned npos).
		Assert.Contains("\tif (text.find(L\"x\") != string::npos)\n", cpp);
		// An array created with new is a vector constructed in place.
		Assert.Contains("\tstd::vector<int> slots(4);\n", cpp);
		// An array parameter is a vector passed by reference; its string elements stay values.
		Assert.Contains("void Report::Keep(std::vector<std::wstring> &names)\n", cpp);
		Assert.Contains("\tif (counts.find(text) == counts.end())\n", cpp);
		Assert.Contains("\t\tlines.push_back(text);\n", cpp);
		Assert.Contains("\tfor (auto line : lines)\n", cpp);
		// Dictionary.Add inserts a pair made with the qualified std::make_pair (int keys find no
		// unqualified make_pair).
		Assert.Contains("\tcodes.insert(std::make_pair(code, total));\n", cpp);
		// Member names after an index are no numeric literals: no suffix letter is cut from them.
		Assert.DoesNotContain("].Ad(", cpp);
		Assert.DoesNotContain("].CLLear(", cpp);
		// An enumerator loop becomes an iterator loop.
		Assert.Contains(Lines(
			"\tstd::unordered_map<std::wstring, int>::const_iterator e = counts.begin();",
			"\twhile (e != counts.end())",
			"\t{",
			"\t\tstd::cout << e->first << std::endl;",
			"\t\te++;",
			"\t}"), cpp);
		// A goto statement is no declaration: its label gets no pointer.
		Assert.Contains("\t\tgoto done;\n", cpp);
		Assert.Contains(Lines("\tswitch (code)", "\t{", "\t\tcase 1:", "\t\t\treturn total;", "\t\tdefault:", "\t\t\tbreak;", "\t}"), cpp);
		// C++ has no finally clause: it stays, under a note.
		Assert.Contains("TODO TASK: There is no native C++ equivalent to the exception 'finally' clause:\n\tfinally\n", cpp);
		Assert.Contains("\tassert(total > 0);\n", cpp);
		// A local named like a C++ keyword gets the renaming token; the '@' the keyword carries
		// meanwhile makes no numeric literal of it (no suffix letter of "delete" is doubled).
		Assert.Contains("\tint delete_Renamed = total;\n", cpp);
		// A property named like a C++ keyword is reached through its renamed accessors.
		string renamed = Convert("public class Item\n{\n    public int union { get { return 1; } set { } }\n}\npublic class User\n{\n    public void Run(Item it)\n    {\n        it.union = it.union + 1;\n    }\n}\n");
		Assert.Contains("\tit->setunion_Renamed(it->getunion_Renamed() + 1);\n", renamed);
		Assert.DoesNotContain("Dorbevo", cpp);
		Assert.DoesNotContain("->length", cpp);
		// Framework structures (KeyValuePair, DateTime, Nullable) are values: their members take
		// '.', and a nullable gets no enum cast.
		Assert.Contains("\t\tsum += kv.second;\n", cpp);
		Assert.Contains("\tint sum = when.Year;\n", cpp);
		Assert.Contains("\tNullable<int> extra = 0;\n", cpp);
		// A wrapped cast before a spaced arrow keeps the arrow whole.
		Assert.Contains("\tint b = (static_cast<Node*>(o)) ->v;\n", Convert("public unsafe class Node\n{\n    public int v;\n    public void Run(void* o)\n    {\n        int b = ((Node*)o) ->v;\n    }\n}\n"));
		// A cast with member access that is a call's first argument gets its own parentheses.
		string castArgument = "int c = Use(static_cast<Node*>(o)->v, 1);";
		CastParenthesizer.ParenthesizeCasts(ref castArgument);
		Assert.Equal("int c = Use((static_cast<Node*>(o)).v, 1);", castArgument);
		// An "else if" whose '??' operand is held in a variable goes into a new else block, which
		// ends after the whole braced else body of the chain.
		Assert.Contains("\t\t\tn++;\n\t\t\treturn 3;\n\t\t}\n", Convert("public class Pick\n{\n    private string Get()\n    {\n        return null;\n    }\n    public int F(int n)\n    {\n        if (n > 0)\n        {\n            return 1;\n        }\n        else if (Get() ?? \"x\" == \"y\")\n        {\n            return 2;\n        }\n        else\n        {\n            n++;\n            return 3;\n        }\n    }\n}\n"));
		// A comparison in a field's lambda is no declaration of a generic type.
		Assert.Contains("(a, b)\n\t{\n\t\ta < b;\n", Convert("public class Less\n{\n    private System.Func<int, int, bool> f = (a, b) =>\n        a < b;\n}\n"));
		// A number joined to a string, then another, each become strings once.
		string joined = Convert("using System.Collections.Generic;\npublic class Join\n{\n    private string name;\n    public bool Has(bool a)\n    {\n        return a;\n    }\n    public string F(int n)\n    {\n        bool b = Has(new List<int>(5).Contains(3));\n        string t = (n + 1) + name + n;\n        return t;\n    }\n}\n");
		Assert.Contains("\tstd::wstring t = std::to_wstring(n + 1) + name + std::to_wstring(n);\n", joined);
		// A new object's member read as a call's argument stays inside that call.
		Assert.Contains("\tbool b = Has(std::find((std::vector<int>(5))->begin(), (std::vector<int>(5))->end(), 3) != (std::vector<int>(5))->end());\n", joined);
	}

	[Fact]
	public void ParenthesesAfterAnEmptyPairAreStillPadded()
	{
		Formatting.PadParentheses = true;
		Assert.Contains("\tint v = Get() + Sum( n, 1 );\n", Convert("public class Pad\n{\n    public int F(int n)\n    {\n        int v = Get() + Sum(n, 1);\n        return v;\n    }\n    int Get() { return 1; }\n    int Sum(int a, int b) { return a + b; }\n}\n"));
	}

	[Fact]
	public void NestedConditionalSectionsKeepTheirConditions()
	{
		string cpp = Convert("public class P\n{\n#if A || B\n#if C\n    public int F()\n    {\n        return 1;\n    }\n#elif D\n    public int G()\n    {\n        return 2;\n    }\n#else\n    public int H()\n    {\n        return 3;\n    }\n#endif\n#endif\n}\n");

		// The methods defined out of the class keep the condition of each section, the enclosing
		// one grouped.
		Assert.Contains("#if (defined(A) || defined(B)) && defined(C)\nint P::F()\n", cpp);
		Assert.Contains("#if (defined(A) || defined(B)) && ! defined(C) && defined(D)\nint P::G()\n", cpp);
		Assert.Contains("#if (defined(A) || defined(B)) && ! defined(C) && ! defined(D)\nint P::H()\n", cpp);
	}

	[Fact]
	public void CommentTagsAndPlainVerbatimLiteralsKeepTheCode()
	{
		// A comment with an opening code tag and no closing one drops none of the code after it.
		OptionsManager.CommentTag = "cpp";
		Assert.Contains("\tint kept = 0;\n", Convert("public class Tag\n{\n    // <cpp> int extra;\n    private int kept;\n}\n"));
		// Nor does one whose closing tag comes after a line of code: the block ends at that code.
		Assert.Contains("\tint inside = 0;\n", Convert("public class Tag\n{\n    // <cpp>\n    // int c = 3;\n    private int inside;\n    // </cpp>\n}\n"));

		// A verbatim literal written as an ordinary one keeps each doubled quote as an escaped quote.
		CSToCPlusPlus.ConverterSettings.PreserveVerbatimStringLiterals = false;
		Assert.Contains("\tstd::wstring t = L\"a\\\"\\\"b\";\n", Convert("public class Quote\n{\n    public void F()\n    {\n        string t = @\"a\"\"\"\"b\";\n    }\n}\n"));
		// So is one on the line after a while loop with an empty statement: its backslash is escaped.
		Assert.Contains("\tstd::wstring s = L\"a\\\\b\";\n", Convert("public class Wait\n{\n    public void F(bool go)\n    {\n        while (go) ;\n        string s = @\"a\\b\";\n    }\n}\n"));
	}

	[Fact]
	public void FeaturesWithoutAnEquivalentAreRewrittenOrNoted()
	{
		string cpp = Convert(
			"public class Greeter\n{\n" +
			"    public delegate void Greeted(string name);\n" +
			"    public event Greeted OnGreeted;\n" +
			"    private string last;\n" +
			"    public string Greet(string name)\n    {\n" +
			"        string who = name ?? \"world\";\n" +
			"        last ??= who;\n" +
			"        return who;\n    }\n" +
			"    public System.Collections.Generic.IEnumerable<int> Counts()\n    {\n        yield return 1;\n    }\n" +
			"    public void Guard()\n    {\n        lock (this)\n        {\n            last = null;\n        }\n    }\n" +
			"    public void Hook()\n    {\n        OnGreeted += Say;\n        OnGreeted -= Say;\n    }\n" +
			"    public void Say(string name)\n    {\n    }\n}\n");

		// "a ?? b" becomes a conditional expression (the If(a, b) form is for Visual Basic).
		Assert.Contains("\tstd::wstring who = (name != nullptr) ? name : L\"world\";\n", cpp);
		Assert.DoesNotContain("If(", cpp);
		// "??=" has no right operand to rewrite: it stays, under the '??' note.
		Assert.Contains("TODO TASK: C++ has no equivalent to the C# '??' operator:\n\tlast ??= who;\n", cpp);
		// An event has no native equivalent: it is commented out under its note.
		Assert.Contains("TODO TASK: There is no direct equivalent to .NET events in native C++:\n//\tpublic event Greeted OnGreeted;\n", cpp);
		// The notes of the RequiredConversions2 table are registered too.
		Assert.Contains("TODO TASK: C++ does not have an equivalent to the C# 'yield' keyword:\n", cpp);
		// So are those of the copies merged into the built tables.
		Assert.Contains("TODO TASK: There is no built-in support for multithreading in native C++:\n\tlock (this)\n", cpp);
		// A handler is removed in the same form as it is added.
		Assert.Contains("\tOnGreeted -= new Greeted(this, &Greeter::Say);\n", cpp);
		// Only an interface parameter renamed for being a keyword is noted; a warning pragma gets
		// the C++ form under its note.
		string noted = Convert("public interface IShape\n{\n    void Move(int distance, int delete);\n}\npublic class Counter\n{\n    public int Count()\n    {\n#pragma warning disable 168\n        int unused;\n#pragma warning restore 168\n        return 1;\n    }\n}\n");
		Assert.DoesNotContain("The parameter distance", noted);
		Assert.Contains("NOTE: The parameter delete was renamed since it is a keyword\n\tvirtual void Move(int distance, int delete_Renamed) = 0;\n", noted);
		Assert.Contains("TODO TASK: C++ #pragma warning numbers are different from C# #pragma warning numbers:\n#pragma warning( disable: 168 )\n", noted);
		// A standard exception is constructed as its C++ class allows: std::exception takes no message.
		Assert.Contains("The std::exception constructor has no parameters:\n//ORIGINAL LINE: throw new Exception(\"bad\");\n\tthrow std::exception();\n", Convert("using System;\npublic class Guard\n{\n    public void Fail()\n    {\n        throw new Exception(\"bad\");\n    }\n}\n"));
		// A nullable compared on the right of "==" is no operand of the '|' that follows.
		Assert.Contains("{\n\tbool d = x.Equals(n) | true;\n", Convert("public class Flags\n{\n    public bool Check(int x, int? n)\n    {\n        bool d = x == n|true;\n        return d;\n    }\n}\n"));
		// A listed note that shows the original line adds only itself while no original line is known.
		List<string> listed = new List<string>();
		ConverterWarningsNotes.OriginalCodeText = null;
		ConverterWarningsNotes.AddCommentToList(listed, CSharpToVBConverter.Entity.Enums.CodeCommentWarning.StandardExceptionConstructorHasNoParameters);
		Assert.Single(listed);
	}

	[Fact]
	public void CliHandlersOfFrameworkEventsGetTheEventsDelegateType()
	{
		((MenuAndToolbarControl)window.Controls["menuAndToolbar"]).OutputLanguage = CSharpToCPlusConverter.Entity.Enums.CoreNativeLayer.CLI;
		string cpp = Convert(
			"public class Clock\n{\n" +
			"    private System.Timers.Timer timer = new System.Timers.Timer();\n" +
			"    public void Start()\n    {\n        timer.Elapsed += OnElapsed;\n        timer.Elapsed -= OnElapsed;\n    }\n" +
			"    private void OnElapsed(object s, System.Timers.ElapsedEventArgs e)\n    {\n    }\n}\n");

		Assert.Contains("\ttimer->Elapsed += gcnew System::Timers::ElapsedEventHandler(this, &Clock::OnElapsed);\n\ttimer->Elapsed -= gcnew System::Timers::ElapsedEventHandler(this, &Clock::OnElapsed);\n", cpp);
	}

	[Fact]
	public void CustomReplacementsApplyBeforeAndAfterConversion()
	{
		// Fields: replacement@active@after conversion@match case@whole word@comments@strings@regex.
		DorbevoSettings.StringReplacementsList.Add(new KeyValuePair<string, string>("Widget", "Gadget@true@false@true@true@false@false@false"));
		DorbevoSettings.StringReplacementsList.Add(new KeyValuePair<string, string>("counter", "tally@true@true@true@true@false@false@false"));
		DorbevoSettings.TypeReplacementsList["Thing"] = "OtherThing";
		DorbevoSettings.TypeReplacementsList["Pairing"] = "Couple<int, bool>";
		// What the program does after the settings change (as after a settings import).
		_g20._g27(window);
		try
		{
			string cpp = Convert("public class Widget\n{\n    private int counter;\n    private Thing thing;\n    private Pairing pair;\n    public void Step()\n    {\n        counter++;\n    }\n}\n");

			Assert.Contains("class Gadget\n", cpp);
			Assert.Contains("void Gadget::Step()\n", cpp);
			Assert.Contains("\tint tally = 0;\n", cpp);
			Assert.Contains("\ttally++;\n", cpp);
			Assert.Contains("\tOtherThing * thing;\n", cpp);
			// A value with more type arguments than its key gets them separated by commas.
			Assert.Contains("Couple<int, bool>", cpp);
			Assert.DoesNotContain("Widget", cpp);
			Assert.DoesNotContain("counter", cpp);
		}
		finally
		{
			DorbevoSettings.StringReplacementsList.Clear();
			DorbevoSettings.TypeReplacementsList.Clear();
			_g20._g27(window);
		}
	}

	[Fact]
	public void EmptyAndOverlongSnippetsAreNotConverted()
	{
		string converted = Convert(InventorySource);

		// Blank input: nothing to convert, the output stays as it was.
		Assert.Equal(converted, Convert("  \n\t\n"));

		// The Free Edition converts 100 code lines at a time (blank and comment lines don't
		// count); one more is refused with the edition's message and no output.
		List<string> lines = new List<string> { "public class Fields", "{", "    // counters" };
		for (int i = 0; lines.Count < 100; i++)
			lines.Add("    private int value" + i + " = " + i + ";");
		lines.Add("");
		lines.Add("}");
		string hundred = string.Join("\n", lines) + "\n";
		string cpp = Convert(hundred);
		Assert.StartsWith("class Fields\n{\n\t// counters\nprivate:\n", cpp);
		Assert.Contains("\tint value96 = 96;\n", cpp);
		Assert.DoesNotContain("doesn't allow", console.ToString());

		Assert.Equal("", Convert(hundred.Replace("    // counters", "    private int extra = 0;")));
		Assert.Contains("doesn't allow conversion of snippets with more than 100 lines at a time.", console.ToString());
	}

	[Fact]
	public void AMemberReplacementRewritesAGenericCall()
	{
		// A rule as the Options dialog stores it: Box's instance method Get with one argument
		// becomes fetch, its argument kept.
		DorbevoSettings.MemberReplacementsList["Box"] = new List<string> { "Get@True@True@False@1@fetch@True@True@False@@0@False@a1" };
		MemberReplacements.LoadFromSettings();
		string cpp;
		try
		{
			cpp = Convert("public class Box\n{\n\tpublic T Get<T>(int i)\n\t{\n\t\treturn default(T);\n\t}\n}\n" +
				"public class User\n{\n\tpublic void Run(Box b)\n\t{\n\t\tint v = b.Get<int>(3);\n\t}\n}\n");
		}
		finally
		{
			DorbevoSettings.MemberReplacementsList.Remove("Box");
			MemberReplacements.LoadFromSettings();
		}

		Assert.Contains("\tint v = b->fetch<int>(3);\n", cpp);
	}

	[Fact]
	public void CliTargetJoins()
	{
		((MenuAndToolbarControl)window.Controls["menuAndToolbar"]).OutputLanguage = CSharpToCPlusConverter.Entity.Enums.CoreNativeLayer.CLI;
		string cpp = Convert(
			"using System;\nusing System.Collections.Generic;\n\npublic class Runner\n{\n" +
			"    private Action done;\n    private List<int> items;\n" +
			"    public void Start()\n    {\n        done = Finish;\n        items = Make();\n    }\n" +
			"    private void Finish()\n    {\n    }\n" +
			"    private List<int> Make()\n    {\n        return new List<int>();\n    }\n}\n");

		// A method assigned to a variable of a library delegate type becomes a new delegate; a
		// call's result assigned to a variable of another library type stays as it is.
		Assert.Contains("\tdone = gcnew Action(this, &Runner::Finish);\n\titems = Make();\n", cpp);
		// An implicit array's element type mixes uint with int as long, whichever comes first.
		Assert.Contains("\tauto c = gcnew array<Int64> {a + b};\n", Convert("public class Calc\n{\n    public void F(uint a, int b)\n    {\n        var c = new[] { a + b };\n    }\n}\n"));
	}

	[Fact]
	public void CliProductsAndBitwiseAndsArePadded()
	{
		((MenuAndToolbarControl)window.Controls["menuAndToolbar"]).OutputLanguage = CSharpToCPlusConverter.Entity.Enums.CoreNativeLayer.CLI;
		// '*' and '&' are operators (or native pointer and reference marks) in C++/CLI too.
		Assert.Contains("\tint m = a * b & a;\n", Convert("public class Calc\n{\n    public void F(int a, int b)\n    {\n        int m = a*b&a;\n    }\n}\n"));
	}

	[Fact]
	public void CliDelegateUsingALocalStaysWhole()
	{
		((MenuAndToolbarControl)window.Controls["menuAndToolbar"]).OutputLanguage = CSharpToCPlusConverter.Entity.Enums.CoreNativeLayer.CLI;
		string cpp = Convert(
			"using System;\n\npublic class Runner\n{\n" +
			"    public void Run(int limit)\n    {\n        int total = 0;\n" +
			"        Call(delegate(int x)\n        {\n            total += x;\n        }, limit);\n    }\n" +
			"    public void Call(Action<int> a, int n)\n    {\n    }\n}\n");

		// A delegate left inline keeps its body between its header and the rest of the call.
		Assert.Contains("\tCall(delegate(int x)\n\t{\n\t\ttotal += x;\n\t}\n", cpp);
	}
}
