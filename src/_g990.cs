/// <summary>
/// The call shape of a method, as its calls are matched: whether it returns a value, overrides or
/// is const, whether it has parameters, how many, and where the parameters with default values
/// start (-1 when none has one). _g997 is the extended type of an extension method.
/// </summary>
internal class _g990
{
    internal bool _g991;
    internal bool _g992;
    internal bool _g993;
    internal bool _g994;
    internal int _g995;
    internal int _g996;
    internal string _g997 = "";

    internal _g990(bool returnsValue, bool isOverride, bool isConstMethod, bool hasParameters, int parameterCount, int defaultParameterStart)
    {
        this._g991 = returnsValue;
        this._g992 = isOverride;
        this._g993 = isConstMethod;
        this._g994 = hasParameters;
        this._g995 = parameterCount;
        this._g996 = defaultParameterStart;
    }

    // The names under which ConvSymbols (the reference search of SourceDeclarationRegistry) reads this call shape.
    // SourceDeclarationRegistry builds it from the member's flags (method or value-returning, constructor, property)
    // and its parameter counts.

    /// <summary>
    /// A call whose result may be used further ("f().x"): the member returns a value.
    /// </summary>
    internal bool Evs_AllowChained
    {
        get { return this._g991; }
    }

    /// <summary>
    /// Constructor calls: only unqualified uses, after "new" or as "this(...)"/"base(...)", count.
    /// </summary>
    internal bool Evs_ForceGlobal
    {
        get { return this._g992; }
    }

    /// <summary>
    /// Properties: a use needs no argument list.
    /// </summary>
    internal bool Evs_Strict
    {
        get { return this._g993; }
    }

    /// <summary>
    /// The member takes parameters, so a use with arguments is checked against the counts.
    /// </summary>
    internal bool Evs_UpdateComputation
    {
        get { return this._g994; }
    }

    internal int Evs_MaxParams
    {
        get { return this._g995; }
    }

    internal int Evs_MinParams
    {
        get { return this._g996; }
    }

    /// <summary>
    /// For an extension method, the type it extends; "" otherwise.
    /// </summary>
    internal string Evs_ForceGlobalClass
    {
        get { return this._g997; }
    }
}
