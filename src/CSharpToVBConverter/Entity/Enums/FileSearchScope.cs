/*
 * Three search scopes, UserCode at 0 up to SystemAssemblyCode at 2.
 */
namespace CSharpToVBConverter.Entity.Enums
{
    internal enum FileSearchScope
    {
        UserCode,
        CustomAssemblyCode,
        SystemAssemblyCode
    }
}
