/// <summary>
/// Counts the braces opened and not yet closed inside one namespace while _g353.ExtractPartialTypes reads a
/// file; the namespace ends when the count comes back to 0.
/// </summary>
internal class NamespaceBraceCounter
{
    internal int OpenBraces = 0;
}
