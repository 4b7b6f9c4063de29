/// <summary>
/// The key of a type-mapping table as PlatformTypeMappings.AddMappings receives it: the type that a
/// TypeMapping applies to. No code reads a member of it; it carries no data of its own.
/// </summary>
internal class MappedType
{
}
