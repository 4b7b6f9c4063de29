/*
 * Operator groupings numbered 0 to 8 by position, with UnaryOps first and None last at 8, so their
 * numeric order follows declaration order.
 */
namespace CSharpToVBConverter.Entity.Enums
{
    internal enum OperatorConcept
    {
        UnaryOps = 0,
        MultiplicativeOrHigher,
        AdditiveOrHigher,
        BitShiftsOrHigher,
        RelationalOrHigher,
        EqualityOrHigher,
        BitwiseOrHigher,
        LogicalOrHigher,
        None
    }

}
