using System.Collections.Generic;

internal class MethodDeclarationRecord
{
    private MethodDeclarationRecord() {}

    internal MethodDeclarationRecord(string name, string ownerName, bool isStaticContext, bool isInstanceContext, string dataType, string genericArgs, string arraySuffix, bool returnsValue, bool isConstMethod, bool isVirtual, bool isConst, bool isAbstract, bool isOverride, int parameterCount, int defaultParameterStart, List<MethodParameter> parameters, bool isDotNetType, string originalDataType, int scopeIndex)
    {
        this._g760 = name;
        this._g2058 = ownerName;
        // The two context values from DeclarationScope are recorded only when there is an owner name.
        if (this._g2058.Length > 0)
        {
            this._g2245 = DeclarationScope.NamespaceName;
            this._g1793 = DeclarationScope.QualifiedTypeName;
        }
        else
        {
            this._g2245 = "";
            this._g1793 = "";
        }
        this._g1874 = DeclarationScope.HasTypeParameters;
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
            this._g2291 = new VariableTypeInfo(dataType, genericArgs, arraySuffix, false, originalDataType, false, false, false, DeclarationScope.GetTypeParameterIndex(dataType), scopeIndex, isDotNetType);
        }
        else
        {
            this._g2291 = null;
        }
        // The fourth argument is true whenever there is at least one parameter.
        this._g2290 = new MethodCallShape(this._g991, this._g992, this._g993, (this._g995 > 0), this._g995, this._g2288);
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
    internal List<MethodParameter> _g1877 = null;
    internal MethodCallShape _g2290 = null;
    internal VariableTypeInfo _g2291 = null;

    /// <summary>
    /// Shallow copy: the parameter list, _g2290 and _g2291 are shared with the original.
    /// </summary>
    internal MethodDeclarationRecord _g1034
    {
        get
        {
            MethodDeclarationRecord loClone = new MethodDeclarationRecord();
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

    /// <summary>
    /// The declaring class as the declarations registry and the type cache
    /// (cs2cpp_ClassesStructsInterfaces) read and rewrite it when members are inherited: the simple
    /// class name, its namespace and the current class key at registration.
    /// </summary>
    internal string SimpleClassName
    {
        get { return this._g2058; }
        set { this._g2058 = value; }
    }

    internal string NamespaceName
    {
        get { return this._g2245; }
        set { this._g2245 = value; }
    }

    internal string ContainingTypeName
    {
        get { return this._g1793; }
        set { this._g1793 = value; }
    }

    /// <summary>
    /// The base classes this entry was copied from, each preceded by ';'; empty for a member
    /// declared in its own class.
    /// </summary>
    internal string InheritedFrom
    {
        get { return this._g2256; }
        set { this._g2256 = value; }
    }

    internal string Name
    {
        get { return this._g760; }
    }

    internal bool IsStatic
    {
        get { return this._g1872; }
    }

    internal bool IsPrivate
    {
        get { return this._g2254; }
    }

    internal bool IsProtected
    {
        get { return this._g2255; }
    }

    internal bool IsConstructor
    {
        get { return this._g992; }
    }

    internal bool IsProperty
    {
        get { return this._g993; }
    }

    /// <summary>
    /// A property without a setter.
    /// </summary>
    internal bool IsReadOnly
    {
        get { return this._g993 && !this._g2285; }
    }

    /// <summary>
    /// Events are kept in the registry's event table (DeclaredEvent), never among the methods.
    /// </summary>
    internal bool IsEvent
    {
        get { return false; }
    }

    internal int ParameterCount
    {
        get { return this._g995; }
    }

    /// <summary>
    /// The number of parameters without a default value.
    /// </summary>
    internal int RequiredParameterCount
    {
        get { return this._g2288; }
    }

    /// <summary>
    /// Method names are never written in a converted form; only variables named like a user type
    /// are.
    /// </summary>
    internal bool HasConvertedName
    {
        get { return false; }
    }

    internal RenameReason NameConversion
    {
        get { return RenameReason.NotApplicable; }
    }

    /// <summary>
    /// The return type, null for a method without one; returned by reference so an inherited copy
    /// can have a type parameter replaced by its argument in place.
    /// </summary>
    internal ref VariableTypeInfo ReturnType
    {
        get { return ref this._g2291; }
    }

    /// <summary>
    /// Set on inherited copies: whether the class that inherits the member is a struct.
    /// </summary>
    internal bool InStruct = false;

    internal MethodDeclarationRecord Copy
    {
        get { return this._g1034; }
    }
}
