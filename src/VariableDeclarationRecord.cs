internal class VariableDeclarationRecord
{
    private VariableDeclarationRecord() {}

    internal VariableDeclarationRecord(string name, string ownerName, string dataType, bool hasConvertedName, RenameReason nameConversion, int nestingLevel, bool isConstant, bool isStatic, bool isReadOnly, string genericArgs, string arraySuffix, bool isEnumerator, bool isKeyCollection, bool isValueCollection, bool isArrayPointer, bool isPrivate, bool isProtected, bool isDotNetType, string originalDataType)
    {
        this.name = name;
        this.simpleClassName = ownerName;
        if (this.simpleClassName.Length > 0)
        {
            // The two context values from DeclarationScope are stored only for parameters that have an
            // owner; others get empty strings.
            this.namespaceName = DeclarationScope.NamespaceName;
            this.containingTypeName = DeclarationScope.QualifiedTypeName;
        }
        else
        {
            this.namespaceName = "";
            this.containingTypeName = "";
        }
        this.IsDeclaringTypeGeneric = DeclarationScope.HasTypeParameters;
        this.isStatic = isStatic;
        this.IsReadOnly = isReadOnly;
        this.isConstant = isConstant;
        this.hasConvertedName = hasConvertedName;
        this.nameConversion = nameConversion;
        this.NestingLevel = nestingLevel;
        this.isPrivate = isPrivate;
        this.isProtected = isProtected;
        this.variableType = new VariableTypeInfo(dataType, genericArgs, arraySuffix, isArrayPointer, originalDataType, isEnumerator, isKeyCollection, isValueCollection, DeclarationScope.GetTypeParameterIndex(dataType), -1, isDotNetType);
        // For a delegate type, a method record is built from the delegate that CodeDetails.GetDelegate
        // returns, but only when that lookup finds something.
        if (this.variableType.IsDelegate)
        {
            DelegateDefinition loMethodInfo = CodeDetails.GetDelegate(dataType, CodeLineHelper.CountTypeParameters(genericArgs));
            if (loMethodInfo != null)
            {
                this.DelegateSignature = new MethodDeclarationRecord(this.name, this.simpleClassName, isPrivate, isProtected, dataType, genericArgs, arraySuffix, loMethodInfo.ReturnsValue, false, false, false, false, false, loMethodInfo.ParameterCount, loMethodInfo.ParameterCount, loMethodInfo.Parameters, isDotNetType, originalDataType, -1);
            }
        }
    }

    internal string name;
    internal string simpleClassName;
    internal string namespaceName;
    internal string containingTypeName;
    internal bool IsDeclaringTypeGeneric;
    internal bool isStatic = false;
    internal bool IsReadOnly = false;
    internal bool isConstant = false;
    internal bool hasConvertedName = false;
    internal RenameReason nameConversion;
    internal int NestingLevel = 0;
    internal bool isPrivate = false;
    internal bool isProtected = false;
    internal string inheritedFrom = "";
    internal MethodDeclarationRecord DelegateSignature = null;
    internal VariableTypeInfo variableType = null;

    /// <summary>
    /// Shallow copy: the method record and the type object are shared with the original.
    /// </summary>
    internal VariableDeclarationRecord ShallowCopy
    {
        get
        {
            VariableDeclarationRecord loClone = new VariableDeclarationRecord();
            loClone.name = this.name;
            loClone.simpleClassName = this.simpleClassName;
            loClone.namespaceName = this.namespaceName;
            loClone.containingTypeName = this.containingTypeName;
            loClone.IsDeclaringTypeGeneric = this.IsDeclaringTypeGeneric;
            loClone.isStatic = this.isStatic;
            loClone.IsReadOnly = this.IsReadOnly;
            loClone.isConstant = this.isConstant;
            loClone.hasConvertedName = this.hasConvertedName;
            loClone.nameConversion = this.nameConversion;
            loClone.NestingLevel = this.NestingLevel;
            loClone.isPrivate = this.isPrivate;
            loClone.isProtected = this.isProtected;
            loClone.inheritedFrom = this.inheritedFrom;
            loClone.DelegateSignature = this.DelegateSignature;
            loClone.variableType = this.variableType;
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
        get { return this.simpleClassName; }
        set { this.simpleClassName = value; }
    }

    internal string NamespaceName
    {
        get { return this.namespaceName; }
        set { this.namespaceName = value; }
    }

    internal string ContainingTypeName
    {
        get { return this.containingTypeName; }
        set { this.containingTypeName = value; }
    }

    /// <summary>
    /// The base classes this entry was copied from, each preceded by ';'; empty for a member
    /// declared in its own class.
    /// </summary>
    internal string InheritedFrom
    {
        get { return this.inheritedFrom; }
        set { this.inheritedFrom = value; }
    }

    internal string Name
    {
        get { return this.name; }
    }

    internal bool IsStatic
    {
        get { return this.isStatic; }
    }

    internal bool IsConstant
    {
        get { return this.isConstant; }
    }

    internal bool IsPrivate
    {
        get { return this.isPrivate; }
    }

    internal bool IsProtected
    {
        get { return this.isProtected; }
    }

    /// <summary>
    /// True for a member named like a user type; such a member is written in its converted form
    /// (OptionsManager.RenameWithMyConvention).
    /// </summary>
    internal bool HasConvertedName
    {
        get { return this.hasConvertedName; }
    }

    internal RenameReason NameConversion
    {
        get { return this.nameConversion; }
    }

    /// <summary>
    /// The variable's type; returned by reference so an inherited copy can have a type parameter
    /// replaced by its argument in place.
    /// </summary>
    internal ref VariableTypeInfo VariableType
    {
        get { return ref this.variableType; }
    }

    /// <summary>
    /// Set on inherited copies: whether the class that inherits the member is a struct.
    /// </summary>
    internal bool InStruct = false;

    internal VariableDeclarationRecord Copy
    {
        get { return this.ShallowCopy; }
    }
}
