internal class VariableDeclarationRecord
{
    private VariableDeclarationRecord() {}

    internal VariableDeclarationRecord(string name, string ownerName, string dataType, bool isReadOnly, RenameReason passingMode, int position, bool hasDefaultValue, bool isConst, bool isParamArray, string genericArgs, string arraySuffix, bool isEnumerator, bool isKeyCollection, bool isValueCollection, bool isArrayPointer, bool isStaticContext, bool isInstanceContext, bool isDotNetType, string originalDataType)
    {
        this._g760 = name;
        this._g2058 = ownerName;
        if (this._g2058.Length > 0)
        {
            // The two context values from DeclarationScope are stored only for parameters that have an
            // owner; others get empty strings.
            this._g2245 = DeclarationScope.NamespaceName;
            this._g1793 = DeclarationScope.QualifiedTypeName;
        }
        else
        {
            this._g2245 = "";
            this._g1793 = "";
        }
        this._g1874 = DeclarationScope.HasTypeParameters;
        this._g1872 = isConst;
        this._g2249 = isParamArray;
        this._g2250 = hasDefaultValue;
        this._g2251 = isReadOnly;
        this._g2252 = passingMode;
        this._g2253 = position;
        this._g2254 = isStaticContext;
        this._g2255 = isInstanceContext;
        this._g2258 = new VariableTypeInfo(dataType, genericArgs, arraySuffix, isArrayPointer, originalDataType, isEnumerator, isKeyCollection, isValueCollection, DeclarationScope.GetTypeParameterIndex(dataType), -1, isDotNetType);
        // For types with the IsNullable flag, a method record is built from what _g423._g431 returns,
        // but only when that lookup finds something.
        if (this._g2258.IsDelegate)
        {
            DelegateDefinition loMethodInfo = CodeDetails.GetDelegate(dataType, CodeLineHelper.CountTypeParameters(genericArgs));
            if (loMethodInfo != null)
            {
                this._g2257 = new MethodDeclarationRecord(this._g760, this._g2058, isStaticContext, isInstanceContext, dataType, genericArgs, arraySuffix, loMethodInfo.ReturnsValue, false, false, false, false, false, loMethodInfo.ParameterCount, loMethodInfo.ParameterCount, loMethodInfo.Parameters, isDotNetType, originalDataType, -1);
            }
        }
    }

    internal string _g760;
    internal string _g2058;
    internal string _g2245;
    internal string _g1793;
    internal bool _g1874;
    internal bool _g1872 = false;
    internal bool _g2249 = false;
    internal bool _g2250 = false;
    internal bool _g2251 = false;
    internal RenameReason _g2252;
    internal int _g2253 = 0;
    internal bool _g2254 = false;
    internal bool _g2255 = false;
    internal string _g2256 = "";
    internal MethodDeclarationRecord _g2257 = null;
    internal VariableTypeInfo _g2258 = null;

    /// <summary>
    /// Shallow copy: the method record and the type object are shared with the original.
    /// </summary>
    internal VariableDeclarationRecord _g1034
    {
        get
        {
            VariableDeclarationRecord loClone = new VariableDeclarationRecord();
            loClone._g760 = this._g760;
            loClone._g2058 = this._g2058;
            loClone._g2245 = this._g2245;
            loClone._g1793 = this._g1793;
            loClone._g1874 = this._g1874;
            loClone._g1872 = this._g1872;
            loClone._g2249 = this._g2249;
            loClone._g2250 = this._g2250;
            loClone._g2251 = this._g2251;
            loClone._g2252 = this._g2252;
            loClone._g2253 = this._g2253;
            loClone._g2254 = this._g2254;
            loClone._g2255 = this._g2255;
            loClone._g2256 = this._g2256;
            loClone._g2257 = this._g2257;
            loClone._g2258 = this._g2258;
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

    internal bool IsConstant
    {
        get { return this._g2250; }
    }

    internal bool IsPrivate
    {
        get { return this._g2254; }
    }

    internal bool IsProtected
    {
        get { return this._g2255; }
    }

    /// <summary>
    /// True for a member named like a user type; such a member is written in its converted form
    /// (OptionsManager.RenameWithMyConvention).
    /// </summary>
    internal bool HasConvertedName
    {
        get { return this._g2251; }
    }

    internal RenameReason NameConversion
    {
        get { return this._g2252; }
    }

    /// <summary>
    /// The variable's type; returned by reference so an inherited copy can have a type parameter
    /// replaced by its argument in place.
    /// </summary>
    internal ref VariableTypeInfo VariableType
    {
        get { return ref this._g2258; }
    }

    /// <summary>
    /// Set on inherited copies: whether the class that inherits the member is a struct.
    /// </summary>
    internal bool InStruct = false;

    internal VariableDeclarationRecord Copy
    {
        get { return this._g1034; }
    }
}
