/*
 * Three display-scale steps numbered 0 to 2, and DPIRegular is the default.
 */
namespace CSharpToVBConverter.Entity.Enums
{
    internal enum DpiSetting
    {
        DPIRegular,
        DPILarge,
        DPIExtraLarge
    }
}
