using System;

/// <summary>
/// Holds a type name, text and a count, and is stored by _g2234._g2239 under a composite key.
/// </summary>
internal class _g2228
{
    internal String _g2229;
    internal String ElvaLin_g2230;
    internal int ElvaLin_g670;

    internal _g2228(String typeName, String text, int count)
    {
        _g2229 = typeName;
        ElvaLin_g2230 = text;
        ElvaLin_g670 = count;
    }
}
