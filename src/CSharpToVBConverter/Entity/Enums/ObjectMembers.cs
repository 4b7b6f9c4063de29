/*
 * Member categories with None at 0, then Fields, Methods and Properties.
 */
namespace CSharpToVBConverter.Entity.Enums
{
    internal enum ObjectMembers
    {
        None,
        Fields,
        Methods, 
        Properties
    }
}
