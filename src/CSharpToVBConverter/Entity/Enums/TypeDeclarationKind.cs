/*
 * Four declaration kinds numbered 0 to 3, with None at 4 rather than 0, so a default-valued field
 * reads as ClassType.
 */
namespace CSharpToVBConverter.Entity.Enums
{
    internal enum TypeDeclarationKind
    {
        ClassType,
        StructType,
        InterfaceType,
        EnumType,
        None
    }
}
