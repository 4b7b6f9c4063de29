/*
 * Read-only contract giving an integer TypeParams value and a fully qualified name string.
 */
namespace CSharpToVBConverter.Entity
{
    internal interface ITypeReference
    {
        int TypeParams { get; }

        string FullyQualifiedName { get; }
    }
}
