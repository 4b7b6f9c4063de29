/*
 * Four accessor naming styles, and LowerCaseGetSet at 0 is the default.
 */
namespace CSharpToVBConverter.Entity.Enums
{
    internal enum CPlusPropertyAccessorNaming
    {
        LowerCaseGetSet,
        UnderscoreLowerCaseGetSet,
        UpperCaseGetSet,
        Unchanged
    }
}
