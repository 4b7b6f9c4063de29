/// <summary>
/// Bundles an identifier, its qualified name and original text with two lists of namespace strings
/// and a context object. The constructor sets every field, and all of them stay writable as
/// internal fields.
/// </summary>
internal class NamespaceIdentifierWithMultipleMatchingNamespaces
{
	internal ElvaLin_g2145 Context;
	internal string Identifier;
	internal string QualifiedName;
	internal string OriginalText;
	internal System.Collections.Generic.List<string> MatchingNamespaces;
	internal System.Collections.Generic.List<string> UsingNamespaces;
	/// <summary>
	/// Both lists are stored as references, not copied, so later changes the caller makes to them
	/// show up here.
	/// </summary>
	internal NamespaceIdentifierWithMultipleMatchingNamespaces(ElvaLin_g2145 context, string identifier, string qualifiedName, string originalText, System.Collections.Generic.List<string> matchingNamespaces, System.Collections.Generic.List<string> usingNamespaces)
	{
		Context = context;
		Identifier = identifier;
		QualifiedName = qualifiedName;
		OriginalText = originalText;
		MatchingNamespaces = matchingNamespaces;
		UsingNamespaces = usingNamespaces;
	}
}
