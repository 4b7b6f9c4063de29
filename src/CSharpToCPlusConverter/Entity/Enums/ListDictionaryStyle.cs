/*
 * Three collection styles, ListType at 0 up to ArrayType at 2.
 */
namespace CSharpToCPlusConverter.Entity.Enums
{
    internal enum ListDictionaryStyle
    {
        ListType,
        DictionaryType,
        ArrayType
    }
}
