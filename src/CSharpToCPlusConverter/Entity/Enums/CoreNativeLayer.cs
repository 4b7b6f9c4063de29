/*
 * Three layer values numbered by position, CX at 0 up to Native at 2.
 */
namespace CSharpToCPlusConverter.Entity.Enums
{
    internal enum CoreNativeLayer
    {
        CX,
        CLI,
        Native
    }
}
