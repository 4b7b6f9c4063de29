/// <summary>
/// The context in which NamespaceIdentifierWithMultipleMatchingNamespaces recorded an identifier
/// that matches more than one namespace. No code reads a member of it; it carries no data of its
/// own.
/// </summary>
internal class ElvaLin_g2145
{
}
