/// <summary>
/// Holds one boolean and two strings, both strings starting empty.
/// </summary>
internal class _g1313
{
    internal bool _g1316;

    internal string _g1314 = "", _g1315 = "";
}
