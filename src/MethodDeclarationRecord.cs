using System.Collections.Generic;

internal class MethodDeclarationRecord
{
    private MethodDeclarationRecord() {}

    internal MethodDeclarationRecord(string name, string ownerName, bool isPrivate, bool isProtected, string dataType, string genericArgs, string arraySuffix, bool returnsValue, bool isProperty, bool hasSetter, bool isStatic, bool isExplicitImplementation, bool isConstructor, int parameterCount, int requiredParameterCount, List<MethodParameter> parameters, bool isDotNetType, string originalDataType, int scopeIndex)
    {
        this.name = name;
        this.simpleClassName = ownerName;
        // The two context values from DeclarationScope are recorded only when there is an owner name.
        if (this.simpleClassName.Length > 0)
        {
            this.namespaceName = DeclarationScope.NamespaceName;
            this.containingTypeName = DeclarationScope.QualifiedTypeName;
        }
        else
        {
            this.namespaceName = "";
            this.containingTypeName = "";
        }
        this.IsDeclaringTypeGeneric = DeclarationScope.HasTypeParameters;
        this.isPrivate = isPrivate;
        this.isProtected = isProtected;
        this.isStatic = isStatic;
        this.ReturnsValue = returnsValue;
        this.isConstructor = isConstructor;
        this.isProperty = isProperty;
        this.HasSetter = hasSetter;
        this.IsExplicitImplementation = isExplicitImplementation;
        this.parameterCount = parameterCount;
        this.requiredParameterCount = requiredParameterCount;
        this.Parameters = parameters;
        // An empty dataType leaves returnType null, so callers must check it before use.
        if (dataType.Length > 0)
        {
            this.returnType = new VariableTypeInfo(dataType, genericArgs, arraySuffix, false, originalDataType, false, false, false, DeclarationScope.GetTypeParameterIndex(dataType), scopeIndex, isDotNetType);
        }
        else
        {
            this.returnType = null;
        }
        // The fourth argument is true whenever there is at least one parameter.
        this.CallShape = new MethodCallShape(this.ReturnsValue, this.isConstructor, this.isProperty, (this.parameterCount > 0), this.parameterCount, this.requiredParameterCount);
    }

    internal string name;
    internal string simpleClassName;
    internal string namespaceName;
    internal string containingTypeName;
    internal bool IsDeclaringTypeGeneric;
    internal bool isPrivate;
    internal bool isProtected;
    internal string inheritedFrom = "";
    internal string ExtensionClassName = "";
    internal bool isStatic;
    internal bool ReturnsValue;
    internal bool isConstructor;
    internal bool isProperty;
    internal bool HasSetter = false;
    internal bool IsExplicitImplementation = false;
    internal int parameterCount = 0;
    internal int requiredParameterCount = -1;
    internal List<MethodParameter> Parameters = null;
    internal MethodCallShape CallShape = null;
    internal VariableTypeInfo returnType = null;

    /// <summary>
    /// Shallow copy: the parameter list, CallShape and returnType are shared with the original.
    /// </summary>
    internal MethodDeclarationRecord ShallowCopy
    {
        get
        {
            MethodDeclarationRecord loClone = new MethodDeclarationRecord();
            loClone.name = this.name;
            loClone.simpleClassName = this.simpleClassName;
            loClone.namespaceName = this.namespaceName;
            loClone.containingTypeName = this.containingTypeName;
            loClone.IsDeclaringTypeGeneric = this.IsDeclaringTypeGeneric;
            loClone.isPrivate = this.isPrivate;
            loClone.isProtected = this.isProtected;
            loClone.inheritedFrom = this.inheritedFrom;
            loClone.ExtensionClassName = this.ExtensionClassName;
            loClone.isStatic = this.isStatic;
            loClone.ReturnsValue = this.ReturnsValue;
            loClone.isConstructor = this.isConstructor;
            loClone.isProperty = this.isProperty;
            loClone.HasSetter = this.HasSetter;
            loClone.IsExplicitImplementation = this.IsExplicitImplementation;
            loClone.parameterCount = this.parameterCount;
            loClone.requiredParameterCount = this.requiredParameterCount;
            loClone.Parameters = this.Parameters;
            loClone.CallShape = this.CallShape;
            loClone.returnType = this.returnType;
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

    internal bool IsPrivate
    {
        get { return this.isPrivate; }
    }

    internal bool IsProtected
    {
        get { return this.isProtected; }
    }

    internal bool IsConstructor
    {
        get { return this.isConstructor; }
    }

    internal bool IsProperty
    {
        get { return this.isProperty; }
    }

    /// <summary>
    /// A property without a setter.
    /// </summary>
    internal bool IsReadOnly
    {
        get { return this.isProperty && !this.HasSetter; }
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
        get { return this.parameterCount; }
    }

    /// <summary>
    /// The number of parameters without a default value.
    /// </summary>
    internal int RequiredParameterCount
    {
        get { return this.requiredParameterCount; }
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
        get { return ref this.returnType; }
    }

    /// <summary>
    /// Set on inherited copies: whether the class that inherits the member is a struct.
    /// </summary>
    internal bool InStruct = false;

    internal MethodDeclarationRecord Copy
    {
        get { return this.ShallowCopy; }
    }
}
