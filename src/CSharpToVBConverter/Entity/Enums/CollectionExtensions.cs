/*
 * Five collection categories, GenericList at 0 up to OtherType at 4.
 */
namespace CSharpToVBConverter.Entity.Enums
{
    internal enum CollectionExtensions
    {
        GenericList,
        DictionaryType,
        DictionaryKeyCollectionType,
        DictionaryValueCollectionType,
        OtherType
    }
}
