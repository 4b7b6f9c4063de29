/*
 * Four region-handling choices, and CommentRegion at 0 is the default value.
 */
namespace CSharpToVBConverter.Entity.Enums
{
    internal enum CPlusRegionPreference
    {
        CommentRegion, 
        RemoveRegion,
        ConvertToVisualCPlusFormat,
        ConvertToIfNDefBlock
    }
}
