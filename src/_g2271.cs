using System.Collections.Generic;

internal class _g2271
{
    private _g2271() {}

    internal _g2271(string name, string ownerName, bool isStaticContext, bool isInstanceContext, string dataType, string genericArgs, string arraySuffix, bool returnsValue, bool isConstMethod, bool isVirtual, bool isConst, bool isAbstract, bool isOverride, int parameterCount, int defaultParameterStart, List<_g2261> parameters, bool isDotNetType, string originalDataType, int scopeIndex)
    {
        this._g760 = name;
        this._g2058 = ownerName;
        // The two context values from _g1259 are recorded only when there is an owner name.
        if (this._g2058.Length > 0)
        {
            this._g2245 = _g1259._g1296;
            this._g1793 = _g1259._g1298;
        }
        else
        {
            this._g2245 = "";
            this._g1793 = "";
        }
        this._g1874 = _g1259._g1275;
        this._g2254 = isStaticContext;
        this._g2255 = isInstanceContext;
        this._g1872 = isConst;
        this._g991 = returnsValue;
        this._g992 = isOverride;
        this._g993 = isConstMethod;
        this._g2285 = isVirtual;
        this._g2286 = isAbstract;
        this._g995 = parameterCount;
        this._g2288 = defaultParameterStart;
        this._g1877 = parameters;
        // An empty dataType leaves _g2291 null, so callers must check it before use.
        if (dataType.Length > 0)
        {
            this._g2291 = new _g2201(dataType, genericArgs, arraySuffix, false, originalDataType, false, false, false, _g1259._g1274(dataType), scopeIndex, isDotNetType);
        }
        else
        {
            this._g2291 = null;
        }
        // The fourth argument is true whenever there is at least one parameter.
        this._g2290 = new _g990(this._g991, this._g992, this._g993, (this._g995 > 0), this._g995, this._g2288);
    }

    internal string _g760;
    internal string _g2058;
    internal string _g2245;
    internal string _g1793;
    internal bool _g1874;
    internal bool _g2254;
    internal bool _g2255;
    internal string _g2256 = "";
    internal string _g2280 = "";
    internal bool _g1872;
    internal bool _g991;
    internal bool _g992;
    internal bool _g993;
    internal bool _g2285 = false;
    internal bool _g2286 = false;
    internal int _g995 = 0;
    internal int _g2288 = -1;
    internal List<_g2261> _g1877 = null;
    internal _g990 _g2290 = null;
    internal _g2201 _g2291 = null;

    /// <summary>
    /// Shallow copy: the parameter list, _g2290 and _g2291 are shared with the original.
    /// </summary>
    internal _g2271 _g1034
    {
        get
        {
            _g2271 loClone = new _g2271();
            loClone._g760 = this._g760;
            loClone._g2058 = this._g2058;
            loClone._g2245 = this._g2245;
            loClone._g1793 = this._g1793;
            loClone._g1874 = this._g1874;
            loClone._g2254 = this._g2254;
            loClone._g2255 = this._g2255;
            loClone._g2256 = this._g2256;
            loClone._g2280 = this._g2280;
            loClone._g1872 = this._g1872;
            loClone._g991 = this._g991;
            loClone._g992 = this._g992;
            loClone._g993 = this._g993;
            loClone._g2285 = this._g2285;
            loClone._g2286 = this._g2286;
            loClone._g995 = this._g995;
            loClone._g2288 = this._g2288;
            loClone._g1877 = this._g1877;
            loClone._g2290 = this._g2290;
            loClone._g2291 = this._g2291;
            return loClone;
        }
    }
}
