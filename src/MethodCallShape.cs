/// <summary>
/// The call shape of a method, as its calls are matched: whether it returns a value, overrides or
/// is const, whether it has parameters, how many, and where the parameters with default values
/// start (-1 when none has one). ExtendedType is the extended type of an extension method.
/// </summary>
internal class MethodCallShape
{
    internal bool ReturnsValue;
    internal bool IsOverride;
    internal bool IsConstMethod;
    internal bool HasParameters;
    internal int ParameterCount;
    internal int DefaultParameterStart;
    internal string ExtendedType = "";

    internal MethodCallShape(bool returnsValue, bool isOverride, bool isConstMethod, bool hasParameters, int parameterCount, int defaultParameterStart)
    {
        this.ReturnsValue = returnsValue;
        this.IsOverride = isOverride;
        this.IsConstMethod = isConstMethod;
        this.HasParameters = hasParameters;
        this.ParameterCount = parameterCount;
        this.DefaultParameterStart = defaultParameterStart;
    }

    // The names under which ConvSymbols (the reference search of SourceDeclarationRegistry) reads this call shape.
    // SourceDeclarationRegistry builds it from the member's flags (method or value-returning, constructor, property)
    // and its parameter counts.

    /// <summary>
    /// A call whose result may be used further ("f().x"): the member returns a value.
    /// </summary>
    internal bool Evs_AllowChained
    {
        get { return this.ReturnsValue; }
    }

    /// <summary>
    /// Constructor calls: only unqualified uses, after "new" or as "this(...)"/"base(...)", count.
    /// </summary>
    internal bool Evs_ForceGlobal
    {
        get { return this.IsOverride; }
    }

    /// <summary>
    /// Properties: a use needs no argument list.
    /// </summary>
    internal bool Evs_Strict
    {
        get { return this.IsConstMethod; }
    }

    /// <summary>
    /// The member takes parameters, so a use with arguments is checked against the counts.
    /// </summary>
    internal bool Evs_UpdateComputation
    {
        get { return this.HasParameters; }
    }

    internal int Evs_MaxParams
    {
        get { return this.ParameterCount; }
    }

    internal int Evs_MinParams
    {
        get { return this.DefaultParameterStart; }
    }

    /// <summary>
    /// For an extension method, the type it extends; "" otherwise.
    /// </summary>
    internal string Evs_ForceGlobalClass
    {
        get { return this.ExtendedType; }
    }
}
