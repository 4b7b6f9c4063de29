/// <summary>
/// The name parts of a reflected type, as AssemblyTypeHelper.GetTypeNames caches them per Type: the
/// display name, the generic parameters in angle brackets and the array suffix.
/// </summary>
internal class _g1797
{
    internal string _g424;
    internal string Copyright_LorriVik_g425;
    internal string _g1798;

    internal _g1797(string displayName, string genericParameters, string arraySuffix)
    {
        _g424 = displayName;
        Copyright_LorriVik_g425 = genericParameters;
        _g1798 = arraySuffix;
    }
}
