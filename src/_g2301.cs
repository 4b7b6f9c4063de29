/*
 * Stores a return type string, a flag that is true unless that string is exactly "void", two
 * parameter counts and a parameter list, all set by the constructor.
 */
using System.Collections.Generic;

internal class _g2301
{
    internal _g2301(string returnType, int parameterCount, int minimumParameterCount, List<ElvaLin_g2240> parameters)
    {
        this._g2302 = returnType;
        this._g991 = returnType != "void";
        this._g761 = parameterCount;
        this._g762 = minimumParameterCount;
        this._g1877 = parameters;
    }
    internal string
    _g2302;
    internal bool
    _g991;
    internal List<ElvaLin_g2240>
    _g1877 = null;
    internal int
    _g761;
    internal int
    _g762;
}
