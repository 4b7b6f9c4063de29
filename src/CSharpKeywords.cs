/*
 * Holds programming-language keyword text as named static read-only strings, so other code can
 * refer to a keyword by field name instead of repeating a literal. Near the end, four get-only
 * properties give role-based names (null literal, base access, this access, new operator) that
 * simply return fields declared above.
 */
using System;
using System.Linq;
using System.Windows.Forms;

internal static partial class CSharpKeywords
{
	/// <summary>
	/// Each entry is static readonly rather than const, so it is set once when the type initializes
	/// and cannot be reassigned; callers read the field at run time instead of having the text
	/// copied into them as with const.
	/// </summary>
	internal static readonly string Abstract = "abstract";
	/// <summary>
	/// Add, Get, Set, Remove, Value, Where and From are contextual keywords in C#, reserved only in
	/// certain positions such as accessors or query clauses, so the same text can also be an
	/// ordinary identifier elsewhere.
	/// </summary>
	internal static readonly string Add = "add";
	internal static readonly string Array = "array";
	internal static readonly string As = "as";
	internal static readonly string Base = "base";
	internal static readonly string Break = "break";
	internal static readonly string Case = "case";
	internal static readonly string Catch = "catch";
	internal static readonly string Class = "class";
	internal static readonly string Const = "const";
	/// <summary>
	/// Constexpr is not a C# keyword, and neither are Gcnew, Generic, Initonly, Literal, Nullptr,
	/// Property, Typeid, Typename or Each; these are spelled as in C++ or C++/CLI, so the list
	/// covers more than C#.
	/// </summary>
	internal static readonly string Constexpr = "constexpr";
	internal static readonly string Continue = "continue";
	internal static readonly string Default = "default";
	internal static readonly string Delegate = "delegate";
	internal static readonly string Do = "do";
	internal static readonly string Each = "each";
	internal static readonly string Else = "else";
	/// <summary>
	/// ElseIf holds two words separated by one space, so it matches the phrase "else if" and will
	/// not be found by code that compares single whitespace-separated tokens.
	/// </summary>
	internal static readonly string ElseIf = "else if";
	internal static readonly string Enum = "enum";
	internal static readonly string Event = "event";
	internal static readonly string Explicit = "explicit";
	internal static readonly string Extern = "extern";
	internal static readonly string False = "false";
	internal static readonly string Finally = "finally";
	internal static readonly string Fixed = "fixed";
	internal static readonly string For = "for";
	internal static readonly string From = "from";
	internal static readonly string Gcnew = "gcnew";
	internal static readonly string Generic = "generic";
	internal static readonly string Get = "get";
	internal static readonly string Goto = "goto";
	internal static readonly string If = "if";
	internal static readonly string Implicit = "implicit";
	internal static readonly string Initonly = "initonly";
	internal static readonly string In = "in";
	internal static readonly string Interface = "interface";
	internal static readonly string Internal = "internal";
	internal static readonly string Is = "is";
	internal static readonly string Literal = "literal";
	internal static readonly string Lock = "lock";
	internal static readonly string Namespace = "namespace";
	internal static readonly string New = "new";
	/// <summary>
	/// Null holds the C# null literal text "null"; the NullLiteral property below does not return
	/// this field.
	/// </summary>
	internal static readonly string Null = "null";
	internal static readonly string Nullptr = "nullptr";
	internal static readonly string Object = "object";
	internal static readonly string Operator = "operator";
	internal static readonly string Out = "out";
	internal static readonly string Override = "override";
	internal static readonly string Params = "params";
	internal static readonly string Partial = "partial";
	internal static readonly string Private = "private";
	internal static readonly string Property = "property";
	internal static readonly string Protected = "protected";
	internal static readonly string Public = "public";
	internal static readonly string Readonly = "readonly";
	internal static readonly string Ref = "ref";
	internal static readonly string Remove = "remove";
	internal static readonly string Return = "return";
	internal static readonly string Sealed = "sealed";
	internal static readonly string Set = "set";
	internal static readonly string Static = "static";
	internal static readonly string Struct = "struct";
	internal static readonly string Switch = "switch";
	internal static readonly string This = "this";
	internal static readonly string Throw = "throw";
	internal static readonly string True = "true";
	internal static readonly string Try = "try";
	internal static readonly string Typeid = "typeid";
	internal static readonly string Typename = "typename";
	internal static readonly string Typeof = "typeof";
	internal static readonly string Using = "using";
	internal static readonly string Value = "value";
	internal static readonly string Virtual = "virtual";
	internal static readonly string Void = "void";
	internal static readonly string Where = "where";
	internal static readonly string While = "while";

/// <summary>
/// NullLiteral returns the Nullptr field, so it yields "nullptr" rather than "null"; like the three
/// properties after it, it reads its field on every get and stores nothing of its own.
/// </summary>
internal static string NullLiteral { get { return CSharpKeywords.Nullptr; } }
/// <summary>
/// BaseAccess, ThisAccess and NewOperator return exactly the Base, This and New strings, naming
/// them by the expression role they play.
/// </summary>
internal static string BaseAccess { get { return CSharpKeywords.Base; } }
internal static string ThisAccess { get { return CSharpKeywords.This; } }
internal static string NewOperator { get { return CSharpKeywords.New; } }
/// <summary>
/// The LINQ query keyword that begins a select clause.
/// </summary>
internal static readonly string Select = "select";
/// <summary>
/// The sizeof operator keyword.
/// </summary>
internal static readonly string SizeOf = "sizeof";
/// <summary>
/// The implicitly typed local variable keyword.
/// </summary>
internal static readonly string Var = "var";
}
