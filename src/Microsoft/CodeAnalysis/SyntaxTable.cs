namespace Microsoft.CodeAnalysis
{
	/// <summary>
	/// The syntax a SymbolEntry's text came from. No code reads a member of it; it carries no data
	/// of its own.
	/// </summary>
	internal class SyntaxTable
	{
	}
}
