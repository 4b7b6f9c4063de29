/// <summary>
/// One indexer of a known type: its name, the least and most index arguments it takes, the type
/// it returns, the position of a generic type argument that gives that type (-1 when none), and
/// whether its last parameter is a params array.
/// </summary>
internal class _g759
{
    internal string _g760 = "";
    internal int _g761 = 0;
    internal int _g762 = 0;
    internal bool _g763 = false;
    internal string _g765 = "";
    internal int _g766 = -1;

    internal _g759(string name, int minimumArguments, int maximumArguments, string typeName, int genericPosition, bool hasParamArray)
    {
        _g760 = name;
        _g761 = minimumArguments;
        _g762 = maximumArguments;
        _g765 = typeName;
        _g766 = genericPosition;
        _g763 = hasParamArray;
    }
}
