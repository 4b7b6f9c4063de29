/*
 * Names four bracket kinds, with Round fixed at 0 and the rest numbered on from it.
 */
namespace CSharpToCPlusConverter.Entity.Enums
{
    internal enum CPlusBracketType
    {
        Round = 0, 
        Square, 
        Curly,
        Angle
    }

}
