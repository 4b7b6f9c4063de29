/*
 * Holds a single member, None, with value 0.
 */
namespace CSharpToCPlusConverter.Entity.Enums
{
    internal enum StringBuilderBaseOption
    {
        None = 0
    }
}
