/*
 * Four string-literal options with explicit values 0 to 3, and None is 0.
 */
namespace CSharpToCPlusConverter.Entity.Enums
{
    internal enum CPlusStringLiteralPreference
    {
        None = 0,
        UnderscoreTMacro = 1,
        UnderscoreTEXTMacro = 2,
        TEXTMacro = 3
    }
}
