using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// A table of the public .NET types of a set of assemblies, read by reflection:
/// AssemblyTypeHelper.ReferencedAssemblyTypes holds the types of the assemblies a converted
/// project references (each added by LoadAssemblyFile); the core table (CoreAssemblyTypeTable) holds the framework types.
/// Types are found by qualified name, or by short name through the namespaces the converted
/// source imports. Interfaces also get a shape record (InterfaceShape: base interfaces, events and
/// method/property signatures) for the interface searches of DeclarationLineParser.
/// </summary>
internal class AssemblyTypeTable
{
    /// <summary>
    /// The types of the table, keyed by their short name without the generic arity.
    /// </summary>
    private Dictionary<string, List<Type>> typesByName = new Dictionary<string, List<Type>>();

    /// <summary>
    /// Interface shapes keyed by short name, built when a name is first asked for.
    /// </summary>
    private Dictionary<string, List<InterfaceShape>> interfaceShapes = new Dictionary<string, List<InterfaceShape>>();

    private HashSet<string> shapedNames = new HashSet<string>();

    private Dictionary<Type, DelegateDefinition> delegates = new Dictionary<Type, DelegateDefinition>();

    private Dictionary<string, List<DeclaredEvent>> eventMembers = new Dictionary<string, List<DeclaredEvent>>(); // events

    private bool loaded = false;

    /// <summary>
    /// Adds the types of the assembly file. False when the file could not be loaded. option is
    /// taken as the callers pass it; the table holds every public type either way.
    /// </summary>
    internal bool LoadAssemblyFile(string assemblyPath, bool option)
    {
        Assembly assembly = AssemblyTypeHelper.LoadAssembly(assemblyPath);

        if (assembly == null)
            return false;

        AddAssembly(assembly);
        return true;
    }

    /// <summary>
    /// True when the table holds the type (qualified, or short and imported).
    /// </summary>
    internal bool ContainsType(string typeName)
    {
        return FindType(typeName, -1) != null;
    }

    /// <summary>
    /// The delegate type of the table with the name and type-argument count, as the record of its
    /// Invoke signature; null when the table has no such delegate.
    /// </summary>
    internal DelegateDefinition GetDelegate(string typeName, int typeArgumentCount)
    {
        Type type = FindType(typeName, typeArgumentCount);

        if (type == null)
            return null;

        DelegateDefinition result;

        if (delegates.TryGetValue(type, out result))
            return result;

        string shortName, fullName;
        AssemblyTypeHelper.GetTypeNameForms(type, out shortName, out fullName);

        // Entered as "no delegate" until the signature is read: reading a parameter may look up a
        // delegate type again, and a signature that cannot be read leaves the type out.
        delegates.Add(type, null);

        MethodInfo invoke = AssemblyTypeHelper.IsDelegateType(type, shortName) ? type.GetMethod("Invoke") : null;

        if (invoke == null)
            return null;

        try
        {
            string returnType = "void";

            if (invoke.ReturnType != typeof(void))
            {
                string returnName, returnArguments, returnSuffix;
                AssemblyTypeHelper.GetTypeNames(invoke.ReturnType, out returnName, out returnArguments, out returnSuffix);
                returnType = returnName + returnArguments + returnSuffix;
            }

            // The type parameter names, e.g. "<T, TResult>" for Func<T, TResult>.
            string typeParameters = "";
            Type[] genericArguments = type.IsGenericTypeDefinition ? type.GetGenericArguments() : Type.EmptyTypes;

            if (genericArguments.Length > 0)
            {
                List<string> names = new List<string>();

                foreach (Type genericArgument in genericArguments)
                    names.Add(genericArgument.Name);

                typeParameters = "<" + string.Join(", ", names.ToArray()) + ">";
            }

            ParameterInfo[] parameters = invoke.GetParameters();
            List<MethodParameter> parameterList = new List<MethodParameter>();
            int requiredCount = 0;

            foreach (ParameterInfo parameter in parameters)
            {
                if (!parameter.IsOptional)
                    requiredCount++;

                string parameterType, parameterArguments, parameterSuffix;
                AssemblyTypeHelper.GetTypeNames(parameter.ParameterType, out parameterType, out parameterArguments, out parameterSuffix);
                parameterList.Add(new MethodParameter(parameter.Name, parameterType, parameterSuffix, parameterArguments, new GenericConstraintsVerifier(-1, -1, -1, -1), "", false));
            }

            result = new DelegateDefinition(fullName, genericArguments.Length, returnType, parameters.Length, requiredCount, parameterList, typeParameters);
            // A library type has no enclosing scope of the converted source.
            result.FullName = fullName;
            delegates[type] = result;
            return result;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// True for an interface of the table.
    /// </summary>
    internal bool IsInterface(string typeName)
    {
        return DeclarationLineParser.ContainsInterfaceShape(typeName, GetInterfaceShapes(typeName));
    }

    /// <summary>
    /// Which interface of the table (or of its base interfaces) declares the method; see
    /// DeclarationLineParser.FindMethodDeclaringType.
    /// </summary>
    internal bool FindMethodDeclaringType(string typeName, string typeArguments, int typeParameterCount, string methodName, int parameterCount, List<string> parameterTypes, string returnType, out string declaringType, out string resolvedBaseType, bool skipSelf)
    {
        return DeclarationLineParser.FindMethodDeclaringType(false, typeName, typeArguments, typeParameterCount, methodName, parameterCount, parameterTypes, returnType, out declaringType, out resolvedBaseType, skipSelf, GetInterfaceShapes(typeName));
    }

    /// <summary>
    /// Which interface of the table (or of its base interfaces) declares the event; see
    /// DeclarationLineParser.FindEventDeclaringType.
    /// </summary>
    internal bool FindEventDeclaringType(string typeName, string memberName, int typeParameterCount, out string declaringType, bool skipSelf)
    {
        return DeclarationLineParser.FindEventDeclaringType(false, typeName, memberName, typeParameterCount, out declaringType, skipSelf, GetInterfaceShapes(typeName));
    }

    /// <summary>
    /// Rewrites the handler attached to (+=) or removed from (-=) an event of a type of the table
    /// on a variable of that type, as the source's own events are rewritten (SourceDeclarationRegistry.ConvertEventUsages): a
    /// method name becomes a new delegate of the event's handler type.
    /// </summary>
    internal bool ConvertEventHandlerAssignment(ref string code, bool option, List<string> lines, int lineIndex, string context, string eventName, int position)
    {
        List<DeclaredEvent> candidates;
        if (this.eventMembers.TryGetValue(eventName, out candidates))
        {
            foreach (var func in candidates)
            {
                int start;
                int end;
                string matchedText;
                var matched = ConvSymbols.IndexOfReferenceNL(code, eventName, VariableScope.Global, position, false, func.DeclaringTypeName, false, "", out matchedText, context, out start, out end, false, option, (this is CoreAssemblyTypeTable ? CodeOrigin.SystemAssemblyCode : CodeOrigin.CustomAssemblyCode)) > -1;
                if (matched)
                {
                    CSharpToCPlusPlus.DeclarationConverter.ConvertEventInvocation(ref code, eventName, matchedText, lines, lineIndex, end, func.DelegateTypeName, func.DelegateTypeArguments);
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Takes the public and protected members of a base type of the table over into the class
    /// being read (className) through the declarations registry: methods, properties other than
    /// indexers (those come through AssemblyTypeHelper.RegisterMemberVariables) and fields. A
    /// member typed by a type parameter of the base gets the type argument of the derived class's
    /// base list (DeclarationScope.CurrentBaseTypeArguments). baseShortName, the base name without its qualifier, is not
    /// needed: the written name finds the type through the imported namespaces.
    /// </summary>
    internal void InheritBaseTypeMembers(string baseTypeName, string baseShortName, string className, int typeArgumentCount)
    {
        Type type = FindType(baseTypeName, typeArgumentCount);

        if (type == null || !(type.IsClass || type.IsInterface))
            return;

        string shortName, fullName;
        AssemblyTypeHelper.GetTypeNameForms(type, out shortName, out fullName);

        Type[] typeGenerics = type.IsGenericTypeDefinition ? type.GetGenericArguments() : Type.EmptyTypes;

        foreach (MethodInfo method in type.GetMethods(AssemblyTypeHelper.AllMembersFlags))
        {
            if (method.IsSpecialName || AssemblyTypeHelper.IsNonPublicMethod(method) || AssemblyTypeHelper.ObjectMemberNames.Contains(method.Name) || AssemblyTypeHelper.HasSpecialFirstChar(method.Name))
                continue;

            LibraryMemberEntry member = NewMember(MemberCategory.Methods, method.Name, !method.IsPublic, method.IsStatic, fullName, type, method.ReturnType == typeof(void) ? null : method.ReturnType);
            ParameterInfo[] parameters = method.GetParameters();
            member.ParameterCount = parameters.Length;
            member.Parameters = GetParameters(parameters, typeGenerics, method.GetGenericArguments());
            SourceDeclarationRegistry.AddLibraryMethod(member, className, true);
        }

        foreach (PropertyInfo property in type.GetProperties(AssemblyTypeHelper.AllMembersFlags))
        {
            MethodInfo accessor = AssemblyTypeHelper.GetAccessorMethod(property);

            if (accessor == null || property.GetIndexParameters().Length > 0 || AssemblyTypeHelper.HasSpecialFirstChar(property.Name))
                continue;

            LibraryMemberEntry member = NewMember(MemberCategory.Properties, property.Name, !accessor.IsPublic, accessor.IsStatic, fullName, type, property.PropertyType);
            member.HasSetter = property.CanWrite;
            SourceDeclarationRegistry.AddLibraryProperty(member, className, true);
        }

        foreach (FieldInfo field in type.GetFields(AssemblyTypeHelper.AllMembersFlags))
        {
            if (field.IsSpecialName || AssemblyTypeHelper.IsNonPublicField(field) || AssemblyTypeHelper.HasSpecialFirstChar(field.Name))
                continue;

            LibraryMemberEntry member = NewMember(MemberCategory.Fields, field.Name, !field.IsPublic, field.IsStatic, fullName, type, field.FieldType);
            SourceDeclarationRegistry.AddLibraryField(member, className, true);
        }
    }

    /// <summary>
    /// Reads the types of the table's own assemblies; the referenced-assembly table has none until
    /// LoadAssemblyFile adds them.
    /// </summary>
    protected virtual void LoadTypes()
    {
    }

    protected void AddAssembly(Assembly assembly)
    {
        Type[] types;

        try
        {
            types = assembly.GetExportedTypes();
        }
        catch (ReflectionTypeLoadException ex)
        {
            types = ex.Types;
        }
        catch
        {
            return;
        }

        foreach (Type type in types)
        {
            if (type == null)
                continue;

            string shortName, fullName;
            AssemblyTypeHelper.GetTypeNameForms(type, out shortName, out fullName);

            // A type nested in a generic type has no name of its own form ("" here).
            if (fullName.Length == 0)
                continue;

            List<Type> sameName;

            if (!typesByName.TryGetValue(shortName, out sameName))
            {
                sameName = new List<Type>();
                typesByName.Add(shortName, sameName);
            }

            if (!sameName.Contains(type))
            {
                sameName.Add(type);

                // An event whose handler type cannot be read is left out.
                try
                {
                    foreach (var eventInfo in type.GetEvents())
                    {
                        string handlerTypeName;
                        string handlerTypeArguments;
                        string handlerTypeSuffix;
                        AssemblyTypeHelper.GetTypeNames(eventInfo.EventHandlerType, out handlerTypeName, out handlerTypeArguments, out handlerTypeSuffix);
                        DeclaredEvent eventMember = new DeclaredEvent(eventInfo.Name, fullName, false, handlerTypeName, handlerTypeArguments, false, false);
                        List<DeclaredEvent> sameEvent;

                        if (!eventMembers.TryGetValue(eventInfo.Name, out sameEvent))
                        {
                            sameEvent = new List<DeclaredEvent>();
                            eventMembers.Add(eventInfo.Name, sameEvent);
                        }

                        sameEvent.Add(eventMember);
                    }
                }
                catch
                {
                }
            }
        }

        // Shapes built before may now have more candidates.
        shapedNames.Clear();
        interfaceShapes.Clear();
    }

    /// <summary>
    /// Finds a type by its qualified name, or by a short name that the namespaces of the source
    /// resolve to it. typeArgumentCount -1 takes any arity; type arguments written in the name
    /// ("List&lt;int&gt;") are ignored and give the arity when none is asked for.
    /// </summary>
    private Type FindType(string typeName, int typeArgumentCount)
    {
        if (!loaded)
        {
            loaded = true;
            LoadTypes();
        }

        if (typeName == null)
            return null;

        string name = typeName.Replace("::", ".").Trim();
        int angleIndex = name.IndexOf('<');

        if (angleIndex > -1)
        {
            if (typeArgumentCount < 0)
                typeArgumentCount = GenericsHelper.CountTypeArguments(name.Substring(angleIndex));

            name = name.Substring(0, angleIndex).TrimEnd();
        }

        if (OrdinalStringExtensions.StartsWithOrdinal(name, "global."))
            name = name.Substring("global.".Length);

        List<Type> candidates;

        if (name.Length == 0 || !typesByName.TryGetValue(CodeLineHelper.GetUnqualifiedName(name), out candidates))
            return null;

        foreach (Type candidate in candidates)
        {
            if (ArityMatches(candidate, typeArgumentCount) && GetFullName(candidate) == name)
                return candidate;
        }

        foreach (Type candidate in candidates)
        {
            if (ArityMatches(candidate, typeArgumentCount) && SyntaxIdentification.TypeNamesMatch(name, GetFullName(candidate)))
                return candidate;
        }

        return null;
    }

    private static bool ArityMatches(Type type, int typeArgumentCount)
    {
        return typeArgumentCount < 0 || (type.IsGenericTypeDefinition ? type.GetGenericArguments().Length : 0) == typeArgumentCount;
    }

    private static string GetFullName(Type type)
    {
        string shortName, fullName;
        AssemblyTypeHelper.GetTypeNameForms(type, out shortName, out fullName);
        return fullName;
    }

    /// <summary>
    /// The shape table with every interface of the table that has the short name of typeName.
    /// </summary>
    private Dictionary<string, List<InterfaceShape>> GetInterfaceShapes(string typeName)
    {
        if (!loaded)
        {
            loaded = true;
            LoadTypes();
        }

        string key = CodeLineHelper.GetUnqualifiedName(typeName);

        if (shapedNames.Contains(key))
            return interfaceShapes;

        shapedNames.Add(key);

        List<Type> candidates;

        if (typesByName.TryGetValue(key, out candidates))
        {
            foreach (Type candidate in candidates)
            {
                // An interface whose signatures cannot be read is left out of the shapes.
                try
                {
                    if (candidate.IsInterface)
                        AddInterfaceShape(key, candidate);
                }
                catch
                {
                }
            }
        }

        return interfaceShapes;
    }

    /// <summary>
    /// Records an interface: its base interfaces (name, type-argument text, count), its events by
    /// name, and its methods and properties by signature key (DeclarationLineParser.FindEndIf).
    /// </summary>
    private void AddInterfaceShape(string key, Type type)
    {
        string shortName, fullName;
        AssemblyTypeHelper.GetTypeNameForms(type, out shortName, out fullName);

        Type[] typeGenerics = type.IsGenericTypeDefinition ? type.GetGenericArguments() : Type.EmptyTypes;

        List<BaseInterfaceReference> baseInterfaces = new List<BaseInterfaceReference>();

        foreach (Type baseInterface in type.GetInterfaces())
        {
            string baseName, baseArguments, baseSuffix;
            AssemblyTypeHelper.GetTypeNames(baseInterface, out baseName, out baseArguments, out baseSuffix);
            baseInterfaces.Add(new BaseInterfaceReference(baseName, GenericsHelper.GetTypeArgumentsText(baseArguments), GenericsHelper.CountTypeArguments(baseArguments)));
        }

        InterfaceShape shape = new InterfaceShape(key, fullName, baseInterfaces, typeGenerics.Length);

        foreach (EventInfo eventInfo in type.GetEvents())
            shape.AddEvent(eventInfo.Name);

        foreach (MethodInfo method in type.GetMethods())
        {
            if (method.IsSpecialName)
                continue;

            ParameterInfo[] parameters = method.GetParameters();
            Type[] methodGenerics = method.GetGenericArguments();
            List<string> parameterTypes = null;

            foreach (ParameterInfo parameter in parameters)
            {
                string parameterType, parameterArguments, parameterSuffix;
                AssemblyTypeHelper.GetTypeNames(parameter.ParameterType, out parameterType, out parameterArguments, out parameterSuffix);

                int typeParameterIndex, typeArgumentIndex, methodTypeParameterIndex, methodTypeArgumentIndex;
                bool isGeneric = GenericsHelper.FindParameterGenerics(parameter, parameterType, parameterArguments, parameterSuffix, typeGenerics, methodGenerics, out typeParameterIndex, out typeArgumentIndex, out methodTypeParameterIndex, out methodTypeArgumentIndex);

                // The position of the type's (or else the method's) type parameter names the
                // parameter in the key, e.g. "T0".
                int parameterIndex = typeParameterIndex > -1 ? typeParameterIndex : methodTypeParameterIndex;
                int argumentIndex = typeArgumentIndex > -1 ? typeArgumentIndex : methodTypeArgumentIndex;

                if (parameterTypes == null)
                    parameterTypes = new List<string>();

                parameterTypes.Add(DeclarationLineParser.GetParameterTypeKey(parameterType, parameterArguments, parameterSuffix, isGeneric, parameterIndex, argumentIndex));
            }

            shape.AddMemberSignature(method.Name, parameters.Length, parameterTypes, GetShapeTypeName(method.ReturnType));
        }

        foreach (PropertyInfo property in type.GetProperties())
            shape.AddMemberSignature(property.Name, 0, null, GetShapeTypeName(property.PropertyType));

        List<InterfaceShape> shapes;

        if (!interfaceShapes.TryGetValue(key, out shapes))
        {
            shapes = new List<InterfaceShape>();
            interfaceShapes.Add(key, shapes);
        }

        shapes.Add(shape);
    }

    /// <summary>
    /// A type as written in a shape key: "T" plus the position of a type parameter, or the short
    /// name with any arity cut to a trailing '`' ("List`1" gives "List`").
    /// </summary>
    private static string GetShapeTypeName(Type type)
    {
        if (type.IsGenericParameter)
            return "T" + type.GenericParameterPosition.ToString();

        string name = type.Name;
        int tickIndex = name.IndexOf('`');

        if (tickIndex > -1 && tickIndex != name.Length - 1)
            name = name.Substring(0, tickIndex).Trim() + "`";

        return name;
    }

    private static LibraryMemberEntry NewMember(MemberCategory kind, string name, bool isNonPublic, bool isStatic, string declaringTypeName, Type declaringType, Type memberType)
    {
        LibraryMemberEntry member = new LibraryMemberEntry();
        member.Category = kind;
        member.Name = name;
        member.IsNonPublic = isNonPublic;
        member.IsStatic = isStatic;
        member.DeclaringTypeName = declaringTypeName;
        member.DeclaringType = declaringType;

        if (memberType != null)
        {
            AssemblyTypeHelper.GetTypeNames(memberType, out member.TypeName, out member.TypeArguments, out member.ArraySuffix);

            // Only a type parameter of the declaring type can take the derived class's type
            // argument.
            if (memberType.IsGenericParameter && memberType.DeclaringMethod == null)
                member.TypeArgumentPosition = memberType.GenericParameterPosition;
        }

        return member;
    }

    private static List<MethodParameter> GetParameters(ParameterInfo[] parameters, Type[] typeGenerics, Type[] methodGenerics)
    {
        List<MethodParameter> result = new List<MethodParameter>();

        foreach (ParameterInfo parameter in parameters)
        {
            string parameterType, parameterArguments, parameterSuffix;
            AssemblyTypeHelper.GetTypeNames(parameter.ParameterType, out parameterType, out parameterArguments, out parameterSuffix);

            int typeParameterIndex, typeArgumentIndex, methodTypeParameterIndex, methodTypeArgumentIndex;
            GenericsHelper.FindParameterGenerics(parameter, parameterType, parameterArguments, parameterSuffix, typeGenerics, methodGenerics, out typeParameterIndex, out typeArgumentIndex, out methodTypeParameterIndex, out methodTypeArgumentIndex);

            bool isParamArray = parameter.IsDefined(typeof(ParamArrayAttribute), false);
            string defaultValue = parameter.IsOptional ? AssemblyTypeHelper.GetDefaultValueText(parameter) : "";

            result.Add(new MethodParameter(parameter.Name, parameterType, parameterSuffix, parameterArguments, new GenericConstraintsVerifier(typeParameterIndex, typeArgumentIndex, methodTypeParameterIndex, methodTypeArgumentIndex), defaultValue, isParamArray));
        }

        return result;
    }
}
