/// <summary>
/// One indexer of a known type: its name, the least and most index arguments it takes, the type
/// it returns, the position of a generic type argument that gives that type (-1 when none), and
/// whether its last parameter is a params array.
/// </summary>
internal class IndexerInfo
{
    internal string Name = "";
    internal int MinArgumentCount = 0;
    internal int MaxArgumentCount = 0;
    internal bool HasParamArray = false;
    internal string TypeName = "";
    internal int TypeArgumentPosition = -1;

    internal IndexerInfo(string name, int minimumArguments, int maximumArguments, string typeName, int genericPosition, bool hasParamArray)
    {
        Name = name;
        MinArgumentCount = minimumArguments;
        MaxArgumentCount = maximumArguments;
        TypeName = typeName;
        TypeArgumentPosition = genericPosition;
        HasParamArray = hasParamArray;
    }
}
