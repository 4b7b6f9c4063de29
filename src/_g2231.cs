using System;

/// <summary>
/// Holds a name, text and count, and is used as a parameter entry in _g2234.
/// </summary>
internal class _g2231
{
    internal String _g2232;
    internal String _g2233;
    internal int _g1496;

    internal _g2231(String name, String text, int count)
    {
        _g2232 = name;
        _g2233 = text;
        _g1496 = count;
    }
}
