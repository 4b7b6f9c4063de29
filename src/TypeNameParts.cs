/// <summary>
/// The name parts of a reflected type, as AssemblyTypeHelper.GetTypeNames caches them per Type: the
/// display name, the generic parameters in angle brackets and the array suffix.
/// </summary>
internal class TypeNameParts
{
    internal string DisplayName;
    internal string GenericParameters;
    internal string ArraySuffix;

    internal TypeNameParts(string displayName, string genericParameters, string arraySuffix)
    {
        DisplayName = displayName;
        GenericParameters = genericParameters;
        ArraySuffix = arraySuffix;
    }
}
