/*
 * Holds an owner name, a TypeKind and a string list given at construction, plus a list and a
 * single _g1799 value, which start empty and null.
 */
using System.Collections.Generic;
using _g1572 = TypeKind;
using _g1790 = _g1799;

internal class _g2294
{
    internal _g2294(string ownerName, _g1572 objectKind, List<string> items)
    {
        this._g2058 = ownerName;
        this._g2298 = objectKind;
        this._g2299 = items;
    }

    internal string _g2058;
    internal List<_g1790> _g2297 = new List<_g1790>();
    internal _g1790 _g2296 = null;
    internal _g1572 _g2298 = _g1572.None;
    internal List<string> _g2299 = null;

}
