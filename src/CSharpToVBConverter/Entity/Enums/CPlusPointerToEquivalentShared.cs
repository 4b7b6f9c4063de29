/*
 * Two smart-pointer choices, and StdSmartPtr at 0 is the default.
 */
namespace CSharpToVBConverter.Entity.Enums
{
    internal enum CPlusPointerToEquivalentShared
    {
        StdSmartPtr,
        BoostSmartPtr
    }
}
