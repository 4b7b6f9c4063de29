/// <summary>
/// One type that TypeRegistry files under its namespace (AddType), primary or secondary. The
/// registry keys it by namespace and type name and hands it back through GetTypeInfo; it carries
/// no data of its own beyond being registered.
/// </summary>
internal class RegisteredType
{
    public RegisteredType()
    {
    }
}
