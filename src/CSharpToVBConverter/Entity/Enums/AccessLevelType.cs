/*
 * Three access scopes, Local at 0 up to Global at 2.
 */
namespace CSharpToVBConverter.Entity.Enums
{
    internal enum AccessLevelType
    {
        Local, 
        ClassLevel,
        Global
    }
}
