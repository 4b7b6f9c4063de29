/*
 * Holds a text string together with a SyntaxTable, both assigned by the constructor.
 */
using Microsoft.CodeAnalysis;

namespace Microsoft.CodeAnalysis
{
	internal class SymbolEntry
	{
		internal string @Text;
		internal SyntaxTable @OriginalSyntax;

		/// <summary>
		/// Arguments are stored as given without null checks, so either field may be null.
		/// </summary>
		internal SymbolEntry(string text, SyntaxTable originalSyntax)
		{
			@Text = text;
			@OriginalSyntax = originalSyntax;
		}
	}
}
