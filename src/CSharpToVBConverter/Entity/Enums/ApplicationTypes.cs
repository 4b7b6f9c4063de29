/*
 * Version values 0 to 4 with None last at 5, so a default-valued field reads as Version2, not
 * None.
 */
namespace CSharpToVBConverter.Entity.Enums
{
    internal enum ApplicationTypes
    {
        Version2,
        Version3,
        Version3p5,
        Version4,
        Version4p5,
        None
    }
}
