/*
 * Keeps static tables of the variables, methods, properties, events, interfaces and delegates
 * declared in the C# being converted, and uses them to rewrite later uses of those names. The Add
 * methods file each declaration under the current class key from
 * DeclarationScope.QualifiedTypeName. A variable or method that is neither private nor protected
 * also goes into a lookup by name, and so does an event that is not private. The Convert methods
 * scan a piece of code for the registered names and hand each match to helpers that rewrite the
 * access, property use and arguments in place through ref strings. Most queries pass these tables
 * to cs2cpp_ClassesStructsInterfaces. Local variables are kept apart, and the caller trims or
 * clears them as scopes end, while Clear resets the other tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CS_ToCPPConverter;
using APIDeclarationType = CSharpToVBConverter.Entity.Enums.APIDeclarationType;
using TypeBraceInfo = CodeDetails.TypeBraceInfo;

/// <summary>
/// A static registry of the declarations found in the translated source, used to rewrite their
/// uses. Its state persists across calls until Clear or ClearLocalVariables clears it.
/// </summary>
internal static class SourceDeclarationRegistry
{
    /// <summary>
    /// The matching itself is done by cs2cpp_ClassesStructsInterfaces against localVariables only.
    /// Class-level fields and the public lookup are not consulted here.
    /// </summary>
    internal static bool IsLocalVariable(string name)
    {
        return cs2cpp_ClassesStructsInterfaces.IsLocalVariable(name, localVariables);
    }

    /// <summary>
    /// Resolves text against the locals, every class list and the public variable lookup. The out
    /// values report where the name was found and what its type is. The search order is set by
    /// cs2cpp_ClassesStructsInterfaces.IsVariable.
    /// </summary>
    internal static bool IsVariable(string text, out string containingTypeName, out bool isNullable, out bool isStaticOrConstant, out string typeName, out bool isArray)
    {
        return cs2cpp_ClassesStructsInterfaces.IsVariable(text, localVariables, classVariables, variableLookup.Items, out containingTypeName, out isNullable, out isStaticOrConstant, out typeName, out isArray);
    }

    /// <summary>
    /// The same kind of lookup for methods and properties. The per-class lists and the public
    /// method lookup are handed over, and the result comes back unchanged.
    /// </summary>
    internal static bool GetMethodInfo(string text, out string containingTypeName, out bool isNullable, out bool isStatic, out string returnTypeName)
    {
        return cs2cpp_ClassesStructsInterfaces.GetMethodInfo(text, classMethods, methodLookup.Items, out containingTypeName, out isNullable, out isStatic, out returnTypeName);
    }

    /// <summary>
    /// Builds one VariableDeclarationRecord and files it. A local goes into localVariables. A
    /// class-level one goes into the current class's list and, when public, into variableLookup.
    /// Returns the new record, or null when nothing was added. extraFlag is only passed on to the
    /// companion calls.
    /// </summary>
    internal static VariableDeclarationRecord AddVariable(string name, bool isClassLevel, bool isPrivate, string className, string returnType, bool extraFlag, int nestingLevel, bool isConstant, bool isStatic, bool isReadOnly, string genericPart, string typeSuffix, bool isEnumerator, bool isKeyCollection, bool isValueCollection, bool isArrayPointer, bool isProtected, bool keepOriginalType, string originalType)
    {
        // Duplicates are checked only for locals, where a second local with the same name returns
        // null and the first one stays. Class-level names are appended every time, so a class list
        // can hold repeats.
        if (!(isClassLevel) && IsLocalVariable(name))
        {
            return null;
        }

        // The empty-name test runs after the local check, so for a local IsLocalVariable is still
        // asked about the empty string first.
        if (name.Length == 0)
        {
            return null;
        }

        bool sameNameAsType = false;
        RenameReason nameConflict = RenameReason.NotApplicable;
        // A variable named like a known type gets SameNameAsUserType, so later code can tell its
        // uses apart from uses of the type.
        if (ClassEntryExists(name))
        {
            sameNameAsType = true;
            nameConflict = RenameReason.SameNameAsUserType;
        }

        VariableDeclarationRecord declaration = new VariableDeclarationRecord(name, className, returnType, sameNameAsType, nameConflict, nestingLevel, isConstant, isStatic, isReadOnly, genericPart, typeSuffix, isEnumerator, isKeyCollection, isValueCollection, isArrayPointer, isPrivate, isProtected, keepOriginalType, originalType);

        if (isClassLevel)
        {
            // The key comes from DeclarationScope rather than from the className argument, so the
            // caller must already have entered the class before adding its fields.
            string classKey = DeclarationScope.QualifiedTypeName;
            if (!(classVariables.ContainsKey(classKey)))
            {
                // The list for a class is created by its first field. Classes without fields never
                // get a key, which is why the Convert methods test ContainsKey first.
                classVariables.Add(classKey, new System.Collections.Generic.List<VariableDeclarationRecord>());
            }

            classVariables[classKey].Add(declaration);
            // Private and protected class-level declarations stay only in their class list. They
            // never reach the lookup by name, so ConvertGlobalFieldUsages cannot find them from another class.
            if (!(isPrivate || isProtected))
            {
                variableLookup.Add(declaration, name);
            }
        }
        else
        {
            // Locals keep the order they were added in. Only RemoveLocalVariablesOutOfScope and
            // ClearLocalVariables take them out again.
            localVariables.Add(declaration);
        }

        // With _g307._g317 on, an enumerator-typed generic part also registers companion
        // declarations named after this one, with the types taken from its type arguments. One
        // argument adds name + "DorbevoEnumeratorListItem". Two arguments add name +
        // "DorbevoEnumeratorKey" and name + "DorbevoEnumeratorValue". The companions are never
        // ref, out, params or optional, and their results are ignored.
        if (Language.ConversionController.IsNative && genericPart.Length > 0)
        {
            if (OrdinalStringExtensions.EndsWithOrdinal(genericPart, ".Enumerator"))
            {
                if (OrdinalStringExtensions.StartsWithChar(genericPart, '<'))
                {
                    // Example: genericPart "<string, int>.Enumerator" starts with '<' and ends
                    // with ".Enumerator". The angle contents "string, int" give two arguments, so
                    // a key companion of type string and a value companion of type int are added.
                    var typeArgumentsText = StringFunctions.GetBracketContents(genericPart, 0, BracketType.Angle).Trim();
                    // Splitting outside nesting keeps an argument such as "Dictionary<int,
                    // string>" whole instead of breaking it at its inner comma.
                    var typeArguments = StringFunctions.SplitOutsideNesting(typeArgumentsText, ',');
                    if (typeArguments.Length == 1)
                    {
                        // Each argument is split again into base type, type arguments and suffix,
                        // and those become the companion's type fields.
                        var itemType = typeArguments[0].Trim();
                        string itemBaseType, itemGenericPart, itemSuffix;
                        CodeLineHelper.SplitAngleTypeParameters(itemType, out itemBaseType, out itemGenericPart, out itemSuffix);

                        // The recursive call goes through the same checks, so a local companion
                        // whose name already exists is silently not added. Companions are flagged
                        // as not enumerators and not collections.
                        AddVariable(name + "DorbevoEnumeratorListItem", isClassLevel, isPrivate, className, itemBaseType, extraFlag, nestingLevel, isConstant, isStatic, isReadOnly, itemGenericPart, itemSuffix, false, false, false, false, isProtected, keepOriginalType, itemBaseType);
                    }
                    else
                        if (typeArguments.Length == 2)
                    {
                        string keyType = typeArguments[0].Trim();
                        string keyBaseType, keyGenericPart, keySuffix;
                        CodeLineHelper.SplitAngleTypeParameters(keyType, out keyBaseType, out keyGenericPart, out keySuffix);
                        // The key companion is added before the value companion, so within a class
                        // list the key record comes first.
                        AddVariable(name + "DorbevoEnumeratorKey", isClassLevel, isPrivate, className, keyBaseType, extraFlag, nestingLevel, isConstant, isStatic, isReadOnly, keyGenericPart, keySuffix, false, false, false, false, isProtected, keepOriginalType, keyBaseType);
                        string valueType = typeArguments[1].Trim();

                        string valueBaseType, valueGenericPart, valueSuffix;
                        CodeLineHelper.SplitAngleTypeParameters(valueType, out valueBaseType, out valueGenericPart, out valueSuffix);

                        AddVariable(name + "DorbevoEnumeratorValue", isClassLevel, isPrivate, className, valueBaseType, extraFlag, nestingLevel, isConstant, isStatic, isReadOnly, valueGenericPart, valueSuffix, false, false, false, false, isProtected, keepOriginalType, valueBaseType);
                    }
                }
            }
        }

        // When companions were added, the record returned is still the original declaration, not a
        // companion.
        return declaration;
    }

    /// <summary>
    /// Turns one member header into a MethodDeclarationRecord. It decides between constructor,
    /// method and property, reads accessors, return type, type parameters and parameters, and files
    /// the record in the class list, the public lookup or an extension lookup.
    /// </summary>
    private static void AddMethod(string name, bool isGenericMethod, string header, List<string> lines, int lineIndex, string namespaceName, string className, bool isStatic, bool isPrivate, bool isProtected, bool accessorsInHeader)
    {
        // A header ending in ']' is dropped before anything is parsed or filed.
        if (OrdinalStringExtensions.EndsWithChar(header, ']'))
        {
            return;
        }
        if (name.Length == 0)
        {
            return;
        }
        // A constructor is recognised only when its name equals className. For interface members,
        // className is the interface name.
        bool isConstructor = name == className;
        bool isMethod = false;
        bool isProperty = false;
        bool hasGetter = false;
        bool hasSetter = false;
        int parameterListIndex;
        // Constructors, and headers containing the _g2121._g2194 or _g2121.TypeName keyword, are
        // classified as neither method nor property. Their getter and setter flags stay false.
        if (!(isConstructor || (StringFunctions.IndexOfUnqualified(header, CSharpKeywords.Void, 0, false, true) != -1 || StringFunctions.IndexOfUnqualified(header, CSharpKeywords.Operator, 0, false, true) != -1)))
        {
            // The index of the '(' after the member name decides the kind. A header that has one
            // is a method, a header without one is a property, and only properties go on to read
            // accessors.
            parameterListIndex = ConvertCSharpToCPlusPlus.CSharpConverter.GetBaseMethodCallNameLParen(header);
            if (parameterListIndex > -1)
            {
                isMethod = true;
                isProperty = false;
            }
            else
            {
                isMethod = false;
                isProperty = true;
                if (accessorsInHeader)
                {
                    // With accessors in the header, the block starts at the '{' that matches the
                    // header's last character. For "int Count { get; }" that is "{ get; }", which
                    // gives a getter and no setter.
                    var blockStart = StringFunctions.FindOpeningBracket(header, header.Length - 1, BracketType.Curly);
                    if (blockStart > -1)
                    {
                        var accessorBlock = header.Substring(blockStart);
                        bool setterMissing, getterMissing;
                        ConvertCSharpToCPlusPlus.CSharpConverter.CheckAutoPropertyAccessors(accessorBlock, out setterMissing, out getterMissing);
                        hasGetter = !(getterMissing); //get
                        hasSetter = !(setterMissing); //set
                    }
                }
                else
                {
                    int accessorStart;
                    int accessorEnd;
                    // Otherwise the accessors are on later lines, so they are searched in lines
                    // from lineIndex on. The start and end positions found there are not used
                    // here.
                    ConvertCSharpToCPlusPlus.CSharpConverter.FindPropertyAccessorLines(lines, lineIndex, out hasGetter, out hasSetter, out accessorStart, out accessorEnd);
                }
            }
        }
        // The return type is read for every kind of member, constructors included. Only its base
        // part goes through GetFrameworkTypeName, and the type arguments and suffix are kept as
        // written.
        var returnTypeText = ConvertCSharpToCPlusPlus.CSharpConverter.GetDeclaredTypeName(header);

        string returnBaseType, returnGenericPart, returnSuffix;
        CodeLineHelper.SplitAngleTypeParameters(returnTypeText, out returnBaseType, out returnGenericPart, out returnSuffix);
        string convertedReturnType = CSharpSource.GetFrameworkTypeName(returnBaseType);

        string typeParameters = "";
        int returnTypeParameterIndex;
        if (!(isProperty))
        {
            int openParen = OrdinalStringExtensions.IndexOfChar(header, '(');
            // Only a '>' right before the first '(' marks method type parameters. For "T Find<T>(T
            // x)" typeParameters becomes "<T>", and the converted return type "T" is looked up in
            // it.
            if (openParen > -1 && StringFunctions.PreviousNonWhitespaceChar(header, openParen - 1) == '>')
            {
                var closeAngle = OrdinalStringExtensions.LastIndexOfChar(header, '>', openParen - 1);
                var openAngle = StringFunctions.FindGenericOpen(header, closeAngle);
                if (openAngle > -1)
                {
                    // The substring keeps both angle brackets, because closeAngle is counted
                    // inclusively in the length.
                    typeParameters = header.Substring(openAngle, 1 + closeAngle - openAngle);
                }
            }
            // For a non-generic method, typeParameters stays empty and is still passed to
            // IndexOfTypeParameter.
            returnTypeParameterIndex = CommonUtilities.IndexOfTypeParameter(typeParameters, convertedReturnType);
        }
        else
        {
            // Properties never record a return type parameter index.
            returnTypeParameterIndex = -1;
        }

        int parameterCount;
        int requiredCount;
        List<MethodParameter> parameters;
        // Properties and constructors also go through ParseParameters. When no list is found, both
        // counts stay zero and parameters stays null.
        ParseParameters(header, typeParameters, false, out parameterCount, out requiredCount, out parameters);

        MethodDeclarationRecord method = new MethodDeclarationRecord(name, className, isPrivate, isProtected, convertedReturnType, returnGenericPart, returnSuffix, isMethod, isProperty, hasSetter, isStatic, isGenericMethod, isConstructor, parameterCount, requiredCount, parameters, false, returnBaseType, returnTypeParameterIndex);
        // An extension method is detected as a static header that contains "(this " at an
        // unqualified position. Its first parameter names the type being extended.
        if (isStatic && StringFunctions.IndexOfUnqualified(header, "(" + CSharpKeywords.This + " ", 0, false, true) > -1)
        {
            var remainingParameters = new List<MethodParameter>();
            remainingParameters.AddRange(parameters);
            // Example: "static int Count(this string s, char c = 'a')" parses to 2 parameters with
            // 1 required. The extension record therefore gets 1 and 0, and its list holds only the
            // char parameter.
            remainingParameters.RemoveAt(0);
            // The extension record is built as neither static nor a constructor, so calls to it
            // are matched like instance calls on the extended type.
            var extensionMethod = new MethodDeclarationRecord(name, parameters[0].TypeName, isPrivate, isProtected, convertedReturnType, returnGenericPart, returnSuffix, isMethod, isProperty, hasSetter, false, isGenericMethod, false, parameterCount - 1, requiredCount - 1, remainingParameters, false, returnBaseType, returnTypeParameterIndex);
            // The declaring class name moves to ExtensionClassName before containingTypeName is overwritten with the
            // extended type. Swapping these two lines would lose the declaring class.
            extensionMethod.ExtensionClassName = extensionMethod.containingTypeName;
            // After this line the record is found under the extended type, while
            // ExtensionClassName still names the declaring class.
            extensionMethod.containingTypeName = parameters[0].TypeName;
            extensionMethod.CallShape.ExtendedType = parameters[0].ArraySuffix;
            extensionMethod.IsDeclaringTypeGeneric = parameters[0].TypeArguments.Length > 0;
            // Under IsCLI the extension record goes into methodLookup and the method returns, so
            // the plain record is filed nowhere. Otherwise the extension record goes into
            // extensionMethodLookup, and the plain record can still reach methodLookup below but
            // never a class list.
            if (Language.ConversionController.IsCLI)
            {
                methodLookup.Add(extensionMethod, name);
                return;
            }
            else
            {
                extensionMethodLookup.Add(extensionMethod, name);
            }
        }
        else
        {
            // Ordinary members are filed under the current class key, not under the className
            // argument. Every access level goes here, including private and protected members and
            // constructors.
            var classKey = DeclarationScope.QualifiedTypeName;
            if (!(classMethods.ContainsKey(classKey)))
            {
                classMethods.Add(classKey, new System.Collections.Generic.List<MethodDeclarationRecord>());
            }
            classMethods[classKey].Add(method);
        }
        // Every method goes into its class list, except on the extension paths above. Only members
        // that are neither private nor protected go into the name lookup. So lookups by name from
        // other classes (ConvertGlobalMethodCalls) never see private or protected members, constructors included.
        if (!(isPrivate || isProtected))
        {
            methodLookup.Add(method, name);
        }
    }

    /// <summary>
    /// Fills parameterCount, requiredCount and parameters from the bracketed list after the member
    /// name. A missing or empty list leaves both counts at zero and parameters null, so every
    /// reader of the result must handle null.
    /// </summary>
    private static void ParseParameters(string header, string typeParameters, bool isIndexer, out int parameterCount, out int requiredCount, out List<MethodParameter> parameters)
    {
        parameterCount = 0;
        requiredCount = 0;
        parameters = null;
        var parameterList = "";
        int openIndex;
        if (isIndexer)
        {
            // For an indexer the list is in square brackets after "this". In "int this[int i]"
            // thisIndex is 4, and openIndex 8 lands on the '['.
            var thisIndex = OrdinalStringExtensions.IndexOfOrdinal(header, "this[");
            if (thisIndex > -1)
            {
                openIndex = thisIndex + "this".Length;
                parameterList = StringFunctions.GetBracketContents(header, openIndex, BracketType.Square).Trim();
            }
            else
            {
                openIndex = -1;
            }
        }
        else
        {
            openIndex = ConvertCSharpToCPlusPlus.CSharpConverter.GetBaseMethodCallNameLParen(header);
            // The '(' is found by the same helper AddMethod uses to tell methods from properties,
            // so the two agree on where the list begins.
            parameterList = StringFunctions.GetBracketContents(header, openIndex, BracketType.Round).Trim();
        }
        // Without an opening bracket or with blank contents, the outputs keep the zero and null
        // values set above.
        if (openIndex > -1 && parameterList.Length > 0)
        {
            var parameterTexts = StringFunctions.SplitOutsideNesting(parameterList, ',');
            parameterCount = parameterTexts.Length;
            parameters = new System.Collections.Generic.List<MethodParameter>();
            // requiredCount starts at the full count and drops once, to the index of the first
            // parameter containing '='. "(int a, int b = 1, int c = 2)" gives 3 parameters and 1
            // required.
            requiredCount = parameterCount;
            var optionalFound = false;
            for (var k = 0;
            k < parameterTexts.Length;
            k++)
            {
                // After the first default value, later parameters count as optional even without
                // an '=' of their own, because the test runs only until optionalFound is set.
                if (!(optionalFound) && parameterTexts[k].Contains("="))
                { //find start of optional parameters
                    requiredCount = k;
                    optionalFound = true;
                }
                string parameterModifier, parameterGenericPart, parameterType, parameterSuffix, parameterName;
                bool isOptional;
                string defaultValue;
                bool isParamsArray;
                ConvertCSharpToCPlusPlus.CSharpConverter.DropParameterTypesHandleParameterModifiers(parameterTexts[k], out parameterModifier, out parameterGenericPart, out parameterType, out parameterSuffix, out parameterName, out isOptional, out defaultValue, out isParamsArray);

                // A type that matches a method type parameter gets its index in that list and
                // typeIndex -1. Any other type is passed to
                // DeclarationScope.GetTypeParameterIndex, which checks the enclosing type's
                // parameters.
                var typeParameterIndex = CommonUtilities.IndexOfTypeParameter(typeParameters, parameterType);
                int typeIndex;
                if (typeParameterIndex == -1)
                {
                    typeIndex = DeclarationScope.GetTypeParameterIndex(parameterType);
                }
                else
                {
                    typeIndex = -1;
                }
                // Parameters are stored in declaration order, and ReplaceMethodCalls relies on
                // that order by indexing them with the argument position.
                parameters.Add(new MethodParameter(parameterType, parameterSuffix, parameterGenericPart, typeIndex, typeParameterIndex));
            }
        }
    }

    /// <summary>
    /// Removes from localVariables, in place, whichever entries
    /// BlockLineHelper.RemoveVariablesFromLocation selects for this value.
    /// </summary>
    internal static void RemoveLocalVariablesOutOfScope(int value)
    {
        BlockLineHelper.RemoveVariablesFromLocation(value, localVariables);
    }

    internal static void ClearLocalVariables()
    {
        // Only the locals are dropped. The class tables, lookups and interfaces keep their
        // entries.
        localVariables.Clear();
    }

    /// <summary>
    /// Clears the whole-run registries. The local delegate list is not cleared here. ClearLocalVariables clears
    /// it separately.
    /// </summary>
    internal static void Clear()
    {
        // Interfaces, events, variables, methods, extension methods, constructor marks and
        // declared names are all reset, so nothing from an earlier pass can match code that is
        // processed later.
        globalMemberReplacements.Clear();
        classMemberReplacements.Clear();
        interfaces.Clear();
        variableLookup.Clear();
        classVariables.Clear();
        methodLookup.Clear();
        classMethods.Clear();
        extensionMethodLookup.Clear();
        classesWithInstanceConstructor.Clear();
        declaredNames.Clear();
    }

    /// <summary>
    /// Records an event in the current class's list and, unless it is private, in the global list.
    /// Protected events still reach the global list, unlike protected variables and methods.
    /// </summary>
    internal static void AddEvent(string name, string className, bool isStatic, string firstReplacement, string secondReplacement, bool isPrivate, bool isProtected)
    {
        var classKey = DeclarationScope.QualifiedTypeName;
        DeclaredEvent entry = new DeclaredEvent(name, className, isStatic, firstReplacement, secondReplacement, isPrivate, isProtected);
        if (!(classMemberReplacements.ContainsKey(classKey)))
        {
            classMemberReplacements.Add(classKey, new System.Collections.Generic.List<DeclaredEvent>());
        }
        classMemberReplacements[classKey].Add(entry);
        // Only the private flag is tested here. isProtected is stored on the entry but does not
        // keep it out of the global list.
        if (!(isPrivate))
        {
            globalMemberReplacements.Add(entry); //for on the fly
        }
    }

    internal static void ConvertEventUsages(ref string code, APIDeclarationType lineKind, List<string> lines, int lineIndex, string className)
    {
        // The current class's events are matched first with ClassLevel scope, then every global
        // event with Global scope. A public event of this class is therefore tried in both passes.
        var classKey = DeclarationScope.QualifiedTypeName;
        if (classMemberReplacements.ContainsKey(classKey))
        {
            for (var k = 0;
            k < classMemberReplacements[classKey].Count;
            k++)
            {
                ReplaceMemberEntry(ref code, lineKind, classMemberReplacements[classKey][k], VariableScope.ClassLevel, lines, lineIndex, className);
            }
        }
        for (var k = 0;
        k < globalMemberReplacements.Count;
        k++)
        {
            ReplaceMemberEntry(ref code, lineKind, globalMemberReplacements[k], VariableScope.Global, lines, lineIndex, className);
        }
    }

    private static void ReplaceMemberEntry(ref string code, APIDeclarationType lineKind, DeclaredEvent entry, VariableScope scope, List<string> lines, int lineIndex, string className)
    {
        string qualifier;
        int end;
        var position = -1;
        int start;
        // Each search resumes from the previous match. The loop ends when no reference is left or
        // at the first match that ConvertEventInvocation rewrites, so at most one invocation per
        // event is converted per call.
        while ((position = ConvSymbols.IndexOfReferenceNL(code, entry.Name, scope, position, entry.IsStatic, entry.containingTypeName, false, "", out qualifier, className, out start, out end, false, false, CodeOrigin.UserCode)) > -1)
        {
            if (CSharpToCPlusPlus.DeclarationConverter.ConvertEventInvocation(ref code, entry.Name, qualifier, lines, lineIndex, end, entry.DelegateTypeName, entry.DelegateTypeArguments))
            {
                return;
            }
        }
    }

    internal static bool IsInterface(string name)
    {
        // The exact key is tried first. Generic interfaces are stored with a trailing '`', so a
        // plain name reaches them only through the NameMatching.CompareNames scan below.
        if (interfaces.ContainsKey(name))
        {
            return true;
        }
        foreach (var interfaceKey in interfaces.Keys)
        {
            if (NameMatching.CompareNames(name, interfaceKey))
            {
                return true;
            }
        }
        return false;
    }

    internal static bool FindInterfaceMethod(string name, string memberName, string methodName, int position, List<string> lines, string className, out string interfaceName, out string signature, bool flag)
    {
        // GetMatchingInterfaceKeys is passed in as the way to turn a name into interface keys,
        // together with the interfaces table itself.
        return ConvertCSharpToCPlusPlus.CSharpConverter.InterfaceOrClassVariableIsListed(true, name, memberName, methodName, position, lines, className, out interfaceName, out signature, flag, GetMatchingInterfaceKeys, interfaces);
    }

    internal static bool FindInterfaceMember(string name, string memberName, out string interfaceName, bool flag)
    {
        // Uses the same key finder as FindInterfaceMethod, and reports only whether memberName is
        // listed, plus the interface that lists it.
        return ConvertCSharpToCPlusPlus.CSharpConverter.TypeIsListed(true, name, memberName, out interfaceName, flag, GetMatchingInterfaceKeys, interfaces);
    }

    /// <summary>
    /// Key finder for the interface searches. It returns an empty list, never null, when no key
    /// matches.
    /// </summary>
    private static List<string> GetMatchingInterfaceKeys(string name)
    {
        var matches = new System.Collections.Generic.List<string>();
        // An exact key short-circuits the scan and yields exactly one key. Otherwise every key
        // that passes the NameMatching.CompareNames test is returned.
        if (interfaces.ContainsKey(name))
        {
            matches.Add(name);
        }
        else
        {
            foreach (var interfaceKey in interfaces.Keys)
            {
                if (NameMatching.CompareNames(name, interfaceKey))
                {
                    matches.Add(interfaceKey);
                }
            }
        }
        return matches;
    }

    internal static bool IsMethod(string name)
    {
        // Checks the class lists and the public method lookup. Private and protected members can
        // therefore only be found through the class lists.
        return cs2cpp_ClassesStructsInterfaces.IsMethod(name, classMethods, methodLookup.Items);
    }

    internal static bool IsPropertyByName(string name)
    {
        // The same tables as IsMethod, asked whether the name is recorded as a property.
        return cs2cpp_ClassesStructsInterfaces.IsPropertyByName(name, classMethods, methodLookup.Items);
    }

    internal static bool IsStaticMethod(string name)
    {
        // The same tables, asked whether the name is recorded as static.
        return cs2cpp_ClassesStructsInterfaces.IsStaticMethod(name, classMethods, methodLookup.Items);
    }

    internal static bool IsClassMethod(string name)
    {
        // Only the per-class lists are passed, so entries that exist only in the public lookup,
        // such as CLI extension records, are not seen.
        return cs2cpp_ClassesStructsInterfaces.IsClassMethod(name, classMethods);
    }

    internal static bool IsPropertyWithMatchingArguments(string text)
    {
        // Passes the method tables for a check of the property against the arguments in text. The
        // overload below also returns a second flag.
        return cs2cpp_ClassesStructsInterfaces.IsPropertyWithMatchingArguments(text, classMethods, methodLookup.Items);
    }

    internal static bool IsPropertyWithMatchingArguments(string text, out bool result)
    {
        return cs2cpp_ClassesStructsInterfaces.IsPropertyWithMatchingArguments(text, classMethods, methodLookup.Items, out result);
    }

    internal static bool VariableTypeIsString(string text)
    {
        // Looks through the locals, the class lists and the public variable lookup in the order
        // cs2cpp_ClassesStructsInterfaces chooses.
        return cs2cpp_ClassesStructsInterfaces.VariableTypeIsString(text, localVariables, classVariables, variableLookup.Items);
    }

    internal static bool IsClassProperty(string name)
    {
        // Text that is not a plain variable name returns false without looking anything up.
        if (CodeLineHelper.IsVariableName(name))
        {
            var classKey = DeclarationScope.QualifiedTypeName;
            if (classMethods.ContainsKey(classKey))
            {
                var methods = classMethods[classKey];
                for (var k = 0;
                k < methods.Count;
                k++)
                {
                    // Only the current class's own list is searched, by exact, case-sensitive
                    // name.
                    if (methods[k].name == name && methods[k].isProperty)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    internal static bool HasNonExplicitMember(string methodName)
    {
        // True when the current class has a member with this exact name that is not marked
        // IsExplicitImplementation. A class with only explicit implementations gives false.
        var classKey = DeclarationScope.QualifiedTypeName;
        if (classMethods.ContainsKey(classKey))
        {
            var methods = classMethods[classKey];
            for (var k = 0;
            k < methods.Count;
            k++)
            {
                // The first non-explicit match is enough. Further members with the same name are
                // not checked.
                if (methods[k].name == methodName && !(methods[k].IsExplicitImplementation))
                {
                    return true;
                }
            }
        }
        return false;
    }

    internal static bool IsClassVariable(string name, out bool isStatic)
    {
        // Only the per-class variable lists are searched, so static class references added through
        // AddStaticClassReference are not found here.
        return cs2cpp_ClassesStructsInterfaces.IsClassVariable(name, out isStatic, classVariables);
    }

    internal static System.Collections.Generic.List<string> InitializableFieldNames
    {
        get
        {
            // Rebuilt from every class list on each read and not cached, so it reflects fields
            // added since the last read.
            return CppConversionHelper.GetInitializableFields(classVariables);
        }
    }

    internal static bool IsClassEvent(string name)
    {
        // Only the current class's events are checked, whatever their access.
        var classKey = DeclarationScope.QualifiedTypeName;
        if (classMemberReplacements.ContainsKey(classKey))
        {
            var entries = classMemberReplacements[classKey];
            for (var k = 0;
            k < entries.Count;
            k++)
            {
                if (entries[k].Name == name)
                {
                    return true;
                }
            }
        }
        return false;
    }

    internal static void InheritMembersFromBaseClass(string baseClassName, string excludedClassName, string baseTypeArguments)
    {
        // Hands every class and lookup table to the helper together with the base class name, so
        // inherited members are reachable through the same tables. The excluded class and the type
        // arguments are passed through unchanged.
        cs2cpp_ClassesStructsInterfaces.InheritMembersFromBaseClasses(baseClassName, excludedClassName, baseTypeArguments, classVariables, variableLookup.Items, classMethods, methodLookup.Items, classMemberReplacements, globalMemberReplacements);
    }

    /// <summary>
    /// Copies the members of a base interface into the tables of the interface being read, as
    /// InheritMembersFromBaseClass does for base classes.
    /// </summary>
    internal static void InheritMembersFromBaseInterface(string baseInterfaceName, string excludedClassName, string baseTypeArguments)
    {
        cs2cpp_ClassesStructsInterfaces.InheritMembersFromBaseInterface(baseInterfaceName, excludedClassName, baseTypeArguments, classVariables, variableLookup.Items, classMethods, methodLookup.Items, classMemberReplacements, globalMemberReplacements);
    }

    /// <summary>
    /// Entry point for member headers. It works out the name, the static flag and the visibility,
    /// files the member through AddMethod, marks instance constructors, and reports destructor and
    /// Dispose forms to CppConversionHelper.
    /// </summary>
    internal static void AddMethodDeclaration(string header, bool isInterfaceMember, string interfaceName, List<string> lines, int lineIndex, APIDeclarationType lineKind)
    {
        bool isGenericMethod;
        // Type arguments are removed from the name, and isGenericMethod reports whether the member
        // had any.
        var name = ConvertCSharpToCPlusPlus.CSharpConverter.GetAccessedMemberName(header, out isGenericMethod, CodeLineHelper.RemoveTypeArguments);
        // A header that yields no name is ignored completely, including the destructor and Dispose
        // checks.
        if (name.Length > 0)
        {
            // static is found anywhere in the header at an unqualified position, not only at the
            // start.
            var isStatic = StringFunctions.IndexOfUnqualified(header, CSharpKeywords.Static, 0, false, true) > -1;
            // Operator declarations are not filed, but they still fall through to the destructor
            // and Dispose checks below.
            if (!(ConvertCSharpToCPlusPlus.CSharpConverter.IsOperatorDeclaration(header)))
            {
                if (isInterfaceMember)
                {
                    // Interface members are filed as neither private nor protected, under the
                    // interface name, with accessors read from the header itself.
                    AddMethod(name, isGenericMethod, header, lines, lineIndex, DeclarationScope.GetInnermostNamespace(), interfaceName, isStatic, false, false, true);
                }
                else
                {
                    // The visibility comes from IsDefaultPrivateVisibility. isProtected can only
                    // be true when isPrivate is false.
                    var isPrivate = ConvertCSharpToCPlusPlus.CSharpConverter.IsDefaultPrivateVisibility(header);
                    // A header containing both the _g2121.IsKnownType and _g2121._g2157 keywords does
                    // not count as protected. It therefore stays public and reaches the lookup by
                    // name.
                    var isProtected = !(isPrivate) && StringFunctions.IndexOfUnqualified(header, CSharpKeywords.Protected, 0, false, true) > -1 && StringFunctions.IndexOfUnqualified(header, CSharpKeywords.Internal, 0, false, true) == -1;
                    var className = DeclarationScope.GetInnermostTypeName();
                    // Only abstract method headers read their accessors from the header line.
                    // Other property headers read them from the following lines.
                    AddMethod(name, isGenericMethod, header, lines, lineIndex, DeclarationScope.GetInnermostNamespace(), className, isStatic, isPrivate, isProtected, lineKind == APIDeclarationType.AbstractMethodHeader);
                    // Only non-static members named after the class mark it as having an instance
                    // constructor. HasInstanceConstructor reads this mark.
                    if (!(isStatic) && className.Length > 0 && name == className)
                    {
                        // The mark goes under the current class key and is added at most once,
                        // however many instance constructors follow.
                        var classKey = DeclarationScope.QualifiedTypeName;
                        if (!(classesWithInstanceConstructor.ContainsKey(classKey)))
                        {
                            classesWithInstanceConstructor.Add(classKey, null); //value not needed
                        }
                    }
                }
            }
            // The destructor and Dispose checks run only for headers classified as MethodHeader.
            if (lineKind == APIDeclarationType.MethodHeader)
            { //destructor\Dispose
                // A destructor needs a leading '~' after leading whitespace and a name equal to
                // the innermost type. Once it is recorded, nothing else runs.
                if (OrdinalStringExtensions.StartsWithChar(header.TrimStart(new char[] { }), '~') && name == DeclarationScope.GetInnermostTypeName())
                {
                    CppConversionHelper.RecordDestructor();
                    return;
                }
                if (name == "Dispose")
                {
                    // Spaces are removed so that "Dispose( bool disposing )" becomes
                    // "Dispose(booldisposing)" and still matches "Dispose(bool". Tabs and other
                    // whitespace stay in.
                    var compactHeader = header.Replace(" ", "");
                    // The three spellings of the boolean type are checked separately. Any of them
                    // records the dispose-with-flag form and ends the method.
                    if (OrdinalStringExtensions.IndexOfOrdinal(compactHeader, "Dispose(bool", 0) > -1 || OrdinalStringExtensions.IndexOfOrdinal(compactHeader, "Dispose(Boolean", 0) > -1 || OrdinalStringExtensions.IndexOfOrdinal(compactHeader, "Dispose(System.Boolean", 0) > -1)
                    {
                        CppConversionHelper.RecordDisposeBoolMethod();
                        return;
                    }
                    // A parameterless Dispose counts only when the compact header ends with
                    // "Dispose()". "public void Dispose()" matches, but a header with anything
                    // after the parentheses does not.
                    if (OrdinalStringExtensions.EndsWithOrdinal(compactHeader, "Dispose()"))
                    {
                        CppConversionHelper.RecordDisposeMethod();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Files a property whose accessors are on the header line. It uses the same visibility rules
    /// as AddMethodDeclaration but does no constructor marking and no destructor or Dispose
    /// handling.
    /// </summary>
    internal static void AddShortHandPropertyDeclaration(string header, List<string> lines, int lineIndex)
    {
        bool isGenericMethod;
        var name = ConvertCSharpToCPlusPlus.CSharpConverter.GetAccessedMemberName(header, out isGenericMethod, CodeLineHelper.RemoveTypeArguments);
        if (name.Length > 0)
        {
            var isPrivate = ConvertCSharpToCPlusPlus.CSharpConverter.IsDefaultPrivateVisibility(header);
            var isProtected = !(isPrivate) && StringFunctions.IndexOfUnqualified(header, CSharpKeywords.Protected, 0, false, true) > -1 && StringFunctions.IndexOfUnqualified(header, CSharpKeywords.Internal, 0, false, true) == -1;
            var isStatic = StringFunctions.IndexOfUnqualified(header, CSharpKeywords.Static, 0, false, true) > -1;
            // Interface membership is not considered here, so the member is always filed under the
            // innermost type name with its own visibility.
            AddMethod(name, isGenericMethod, header, lines, lineIndex, DeclarationScope.GetInnermostNamespace(), DeclarationScope.GetInnermostTypeName(), isStatic, isPrivate, isProtected, true);
        }
    }

    /// <summary>
    /// Records a delegate type in either the class-scoped or the global delegate table passed in,
    /// adds its name to delegateNames, and registers it as a user type and in the namespace map.
    /// </summary>
    internal static void AddDelegate(string header, string delegateName, Stack<TypeBraceInfo> scopeStack, string firstDetail, string secondDetail, Dictionary<string, string> delegateNames, Dictionary<string, Dictionary<DelegateTypeKey, DelegateDefinition>> classDelegateTypes, Dictionary<DelegateTypeKey, DelegateDefinition> globalDelegateTypes)
    {
        var keywordIndex = StringFunctions.IndexOfUnqualified(header, CSharpKeywords.Delegate, 0, false, true);
        // The return type is the first qualified identifier in the text after the delegate
        // keyword. Any type arguments it has are not part of this value.
        string returnType = StringFunctions.FirstQualifiedIdentifier(header.Substring(keywordIndex + CSharpKeywords.Delegate.Length));
        int parameterCount;
        int requiredCount;
        var parameters = new List<MethodParameter>();
        // ParseParameters overwrites the empty list set above. A delegate with no parameters
        // therefore ends with a null list and zero counts.
        ParseParameters(header, "", false, out parameterCount, out requiredCount, out parameters);
        var typeParameters = ConvertCSharpToCPlusPlus.CSharpConverter.GetMethodTypeParameters(header);
        int typeParameterCount;
        // The number of type parameters is part of the key, so two delegates sharing a name but
        // with one and two type parameters get separate entries.
        if (typeParameters.Length > 0)
        {
            typeParameterCount = CodeLineHelper.CountTypeParameters(typeParameters);
        }
        else
        {
            typeParameterCount = 0;
        }
        var delegateType = new DelegateDefinition(delegateName, typeParameterCount, returnType, parameterCount, requiredCount, parameters, typeParameters);
        // A delegate goes into the class table when it is private, or when it is nested inside a
        // type without an access modifier. Every other delegate goes into the global table.
        if (ConvertCSharpToCPlusPlus.CSharpConverter.GetVisibilityIfExists(header) == CSharpKeywords.Private || (scopeStack.Count > 0 && !(ConvertCSharpToCPlusPlus.CSharpConverter.HasAccessModifier(header))))
        {
            var classKey = DeclarationScope.QualifiedTypeName;
            if (!(classDelegateTypes.ContainsKey(classKey)))
            {
                classDelegateTypes.Add(classKey, new System.Collections.Generic.Dictionary<DelegateTypeKey, DelegateDefinition>());
            }
            // In the class table the key is the bare name, because the table is already split by
            // class key.
            var key = new DelegateTypeKey(delegateName, typeParameterCount);
            if (!(classDelegateTypes[classKey].ContainsKey(key))) //make sure exact duplicate declarations aren't added
            {
                classDelegateTypes[classKey].Add(key, delegateType);
            }
        }
        else
        {
            var classKey = DeclarationScope.QualifiedTypeName;
            DelegateTypeKey key;
            if (classKey.Length > 0)
            {
                // Example: a public "Handler" with no type parameters declared in class key
                // "Ns.Outer" gets the global key ("Ns.Outer.Handler", 0). At top level the key is
                // just ("Handler", 0).
                key = new DelegateTypeKey(classKey + "." + delegateName, typeParameterCount);
            }
            else
            {
                key = new DelegateTypeKey(delegateName, typeParameterCount);
            }
            if (!(globalDelegateTypes.ContainsKey(key))) //make sure exact duplicate declarations aren't added
            {
                globalDelegateTypes.Add(key, delegateType);
            }
        }
        // delegateNames gets each name once, whichever table the delegate went into.
        if (!(delegateNames.ContainsKey(delegateName)))
        {
            delegateNames.Add(delegateName, null); //value not needed
        }
        ListRemover.AddToNamespaceMap(DeclarationScope.NamespaceName, delegateName);
        // The user type is registered for every delegate, private or not.
        CppConversionHelper.AddUserType(DeclarationScope.NamespaceName, DeclarationScope.TypeName, delegateName, firstDetail, secondDetail, false);
    }

    /// <summary>
    /// Adds a method entry to an interface that AddInterface has already registered. The entry
    /// carries a compact signature string built from the parameter types and the return type.
    /// </summary>
    internal static void AddInterfaceMethod(ref string header, string interfaceKey, List<string> typeParameterNames)
    {
        // Members are only recorded for interfaces already registered by AddInterface. Others are
        // ignored.
        if (interfaces.ContainsKey(interfaceKey))
        {
            int parameterCount;
            string signature = "";
            // Without a '(' the member is recorded with zero parameters and an empty signature.
            var openParen = OrdinalStringExtensions.IndexOfChar(header, '(');
            if (openParen > -1)
            {
                var parameterList = StringFunctions.GetBracketContents(header, openParen, BracketType.Round).Trim();
                if (parameterList.Length > 0)
                {
                    // Parameters are split outside nesting, so generic parameter types containing
                    // commas count as one parameter.
                    var parameterTexts = StringFunctions.SplitOutsideNesting(parameterList, ',');
                    parameterCount = parameterTexts.Length;
                    for (var k = 0;
                    k < parameterCount;
                    k++)
                    {
                        string parameterModifier, parameterGenericPart, parameterType, parameterSuffix, parameterName;
                        bool isOptional;
                        string defaultValue;
                        bool isParamsArray;
                        ConvertCSharpToCPlusPlus.CSharpConverter.DropParameterTypesHandleParameterModifiers(parameterTexts[k], out parameterModifier, out parameterGenericPart, out parameterType, out parameterSuffix, out parameterName, out isOptional, out defaultValue, out isParamsArray);
                        if (typeParameterNames != null)
                        {
                            // A bare type parameter is written as "T", so any type parameter name
                            // gives the same signature. A type parameter with type arguments or a
                            // suffix keeps its own name.
                            if (typeParameterNames.Contains(parameterType) && parameterGenericPart.Length == 0 && parameterSuffix.Length == 0)
                            {
                                parameterType = "T";
                            }
                        }
                        // Each parameter contributes its .NET type name, a '`' when it has type
                        // arguments, and then its suffix. The pieces are joined with no separator,
                        // so "int a, List<string> b" gives two pieces, the second ending in '`'.
                        string parameterSignature = DataTypeExtension.GetDotNetTypeName(parameterType);
                        if (parameterGenericPart.Length > 0)
                        {
                            parameterSignature += "`";
                        }
                        // The argument list of a generic parameter is reduced to the single '`',
                        // so parameters that differ only in type arguments give the same
                        // signature.
                        parameterSignature += parameterSuffix;
                        signature += parameterSignature;
                    }
                }
                else
                {
                    parameterCount = 0;
                }
            }
            else
            {
                parameterCount = 0;
            }

            string methodName = ConvertCSharpToCPlusPlus.CSharpConverter.GetAccessedMemberName(header, CodeLineHelper.RemoveTypeArguments);
            var returnTypeText = ConvertCSharpToCPlusPlus.CSharpConverter.GetDeclaredTypeName(header);
            string returnSignature;
            if (returnTypeText.Length == 0)
            {
                // With no declared type, the return signature is the void keyword with its first
                // letter capitalised.
                returnSignature = StringFunctions.CapitalizeFirst(CSharpKeywords.Void);
            }
            else
            {
                string returnBaseType, returnGenericPart, returnSuffix;
                CodeLineHelper.SplitAngleTypeParameters(returnTypeText, out returnBaseType, out returnGenericPart, out returnSuffix);
                returnSignature = DataTypeExtension.GetDotNetTypeName(returnBaseType);
                if (returnGenericPart.Length > 0)
                {
                    returnSignature += "`";
                }
                else
                {
                    // The "T" replacement for the return type only applies when it has no type
                    // arguments. It is tested after GetDotNetTypeName has converted the name.
                    if (typeParameterNames != null && typeParameterNames.Contains(returnSignature))
                    {
                        returnSignature = "T";
                    }
                }
                returnSignature += returnSuffix;
            }
            // The method name, the parameter count and both signature strings are stored together
            // on the interface entry.
            interfaces[interfaceKey].AddMethod(methodName, parameterCount, signature, returnSignature);
        }
    }

    internal static void AddInterfaceMember(string header, string interfaceKey)
    {
        if (interfaces.ContainsKey(interfaceKey))
        {
            // Only the member's name is stored. Its type and accessors are not recorded.
            string memberName = ConvertCSharpToCPlusPlus.CSharpConverter.GetDefaultPropertyNewModifierName(header);
            interfaces[interfaceKey].AddMember(memberName);
        }
    }

    /// <summary>
    /// Registers an interface with its base list under a key, then records it as a user type, in
    /// the class cache and in the namespace map. Those last three steps run even when the interface
    /// itself is not registered.
    /// </summary>
    internal static void AddInterface(string header, string interfaceName, string qualifiedName, bool isGeneric, Stack<TypeBraceInfo> scopeStack, string firstDetail, string secondDetail, ref string interfaceKey)
    {
        // Private interfaces, and nested ones without an access modifier, are not put in
        // interfaces, and interfaceKey keeps whatever value the caller passed in.
        if (!(ConvertCSharpToCPlusPlus.CSharpConverter.GetVisibilityIfExists(header) == CSharpKeywords.Private))
        {
            if (scopeStack.Count <= 0 || ConvertCSharpToCPlusPlus.CSharpConverter.HasAccessModifier(header))
            {
                // Example: qualifiedName "Ns.IStore" for a generic interface gives the key
                // "Ns.IStore`". A non-generic one is keyed by its qualified name alone.
                interfaceKey = qualifiedName + (isGeneric ? "`" : "");
                // A second declaration under the same key keeps the first entry and its base list.
                // The key is still returned through interfaceKey.
                if (!(interfaces.ContainsKey(interfaceKey)))
                {
                    var baseTypes = new System.Collections.Generic.List<InheritedInterface>();
                    var baseListIndex = ConvertCSharpToCPlusPlus.CSharpConverter.IndexOfColonForInheritanceListInClassDeclaration(header);
                    if (baseListIndex > -1)
                    {
                        string ownTypeArguments;
                        if (isGeneric)
                        {
                            // The interface's own type parameters are read from the first '<' in
                            // the header, so a header whose first '<' belongs to something else
                            // would give other text here.
                            var angleIndex = OrdinalStringExtensions.IndexOfChar(header, '<');
                            ownTypeArguments = StringFunctions.GetBracketContents(header, angleIndex, BracketType.Angle).Trim();
                        }
                        else
                        {
                            ownTypeArguments = "";
                        }
                        // The base list is everything after the inheritance colon, with leading
                        // whitespace trimmed.
                        var baseList = header.Substring(baseListIndex + 1).TrimStart(new char[] { });
                        var baseTexts = StringFunctions.SplitOutsideNesting(baseList, ',');
                        for (var k = 0;
                        k < baseTexts.Length;
                        k++)
                        {
                            var baseText = baseTexts[k].Trim();
                            var baseTypeArguments = "";
                            var isGenericBase = false;
                            var baseName = baseText;
                            // Example: in "interface IRead<T> : IBase<T>, IOther<int>", IBase<T>
                            // is stored as "IBase`" with no arguments because they equal the
                            // interface's own "T", and IOther<int> becomes "IOther`" with "int".
                            if (OrdinalStringExtensions.EndsWithChar(baseText, '>'))
                            {
                                var openAngle = StringFunctions.FindOpeningBracket(baseText, baseText.Length - 1, BracketType.Angle);
                                if (openAngle > -1)
                                {
                                    baseName = baseText.Substring(0, openAngle).TrimEnd(new char[] { });
                                    isGenericBase = true;
                                    var typeArguments = StringFunctions.GetBracketContents(baseText, openAngle, BracketType.Angle).Trim();
                                    if (isGeneric)
                                    {
                                        if (typeArguments != ownTypeArguments)
                                        {
                                            baseTypeArguments = typeArguments;
                                        }
                                    }
                                    else
                                    {
                                        baseTypeArguments = typeArguments;
                                    }
                                }
                            }
                            // Every base entry gets '`' when it is generic, matching the form used
                            // for keys in interfaces.
                            baseTypes.Add(new InheritedInterface(baseName + (isGenericBase ? "`" : ""), baseTypeArguments));
                        }
                    }
                    var interfaceInfo = new KnownInterfaceList(interfaceName, baseTypes);
                    interfaces.Add(interfaceKey, interfaceInfo);
                }
            }
        }
        // The user type is registered under the current namespace and type, not under the computed
        // key.
        CppConversionHelper.AddUserType(DeclarationScope.NamespaceName, DeclarationScope.TypeName, interfaceName, firstDetail, secondDetail, false);
        // The first type registered under a qualified name wins. The type cache keeps it under
        // its short name.
        if (cs2cpp_ClassesStructsInterfaces.CachedClassEntryExactMatch(qualifiedName) == null)
        {
            // The first type stored under a qualified name is kept. Later interfaces with the same
            // qualified name are not cached again.
            cs2cpp_ClassesStructsInterfaces.StoreCachedClassEntry(interfaceName, new ClassCacheEntry(interfaceName, qualifiedName, TypeKind.InterfaceType, ConvertCSharpToCPlusPlus.CSharpConverter.GetGenericParameters(header)));
        }
        ListRemover.AddToNamespaceMap(DeclarationScope.NamespaceName, interfaceName);
    }

    /// <summary>
    /// Rewrites calls to the current class's own methods and properties, of any access, using
    /// ClassLevel scope.
    /// </summary>
    internal static void ConvertClassMethodCalls(ref string code, string className, bool strictMatch, string currentMethodName, bool inConstructor, List<string> lines, ref int lineIndex, System.Text.StringBuilder output)
    {
        // With no class lists at all, nothing can match and the code is left untouched.
        if (classMethods.Count == 0)
        {
            return;
        }
        var classKey = DeclarationScope.QualifiedTypeName;
        List<MethodDeclarationRecord> methods;
        if (classMethods.ContainsKey(classKey))
        {
            methods = classMethods[classKey];
        }
        else
        {
            return;
        }
        for (var k = 0;
        k < methods.Count;
        k++)
        {
            // A quick search outside string literals skips members whose name does not occur in
            // the code before the full reference search runs.
            if (StringFunctions.IndexOfOutsideLiterals(code, methods[k].name, 0, false, true) != -1)
            {
                ReplaceMethodCalls(ref code, methods[k], methods[k].name, VariableScope.ClassLevel, className, strictMatch, currentMethodName, inConstructor, lines, ref lineIndex, output);
            }
        }
    }

    internal static void ConvertOuterClassMethodCalls(ref string code, string className, bool strictMatch, string currentMethodName, bool inConstructor, List<string> lines, ref int lineIndex, System.Text.StringBuilder output)
    {
        if (classMethods.Count == 0)
        {
            return;
        }
        var classKey = DeclarationScope.QualifiedTypeName;
        // Example: QualifiedTypeName "Ns.Outer.Inner" with TypeName "Outer.Inner" gives the outer
        // key "Ns.Outer". A top-level type, whose TypeName has no dot, is skipped.
        if (classKey.Contains(".") && DeclarationScope.TypeName.Contains("."))
        {
            var lastDot = OrdinalStringExtensions.LastIndexOfChar(classKey, '.');
            classKey = classKey.Substring(0, lastDot);
            List<MethodDeclarationRecord> methods;
            if (classMethods.ContainsKey(classKey))
            {
                methods = classMethods[classKey];
            }
            else
            {
                return;
            }
            for (var k = 0;
            k < methods.Count;
            k++)
            {
                // This pass and ConvertOuterClassStaticMethodCalls split the enclosing class's members on IsStatic, and both
                // leave out IsOverride members. This one uses Global scope.
                if (methods[k].isPrivate || methods[k].isProtected)
                {
                    // Only private or protected instance members of the enclosing class are
                    // handled here, constructors excluded. Public members already sit in
                    // methodLookup.
                    if (!(methods[k].isStatic) && !(methods[k].isConstructor))
                    {
                        if (StringFunctions.IndexOfOutsideLiterals(code, methods[k].name, 0, false, true) != -1)
                        {
                            ReplaceMethodCalls(ref code, methods[k], methods[k].name, VariableScope.Global, className, strictMatch, currentMethodName, inConstructor, lines, ref lineIndex, output);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rewrites calls from a nested class to the static members of its directly enclosing class,
    /// using ClassLevel scope.
    /// </summary>
    internal static void ConvertOuterClassStaticMethodCalls(ref string code, string className, bool strictMatch, string currentMethodName, bool inConstructor, List<string> lines, ref int lineIndex, System.Text.StringBuilder output)
    {
        if (classMethods.Count == 0)
        {
            return;
        }
        // Only TypeName is tested for a dot here. The outer key is then cut from QualifiedTypeName
        // at its last dot.
        if (DeclarationScope.TypeName.Contains("."))
        {
            var classKey = DeclarationScope.QualifiedTypeName;
            var lastDot = OrdinalStringExtensions.LastIndexOfChar(classKey, '.');
            var outerClassKey = classKey.Substring(0, lastDot);
            if (classMethods.ContainsKey(outerClassKey))
            {
                List<MethodDeclarationRecord> outerMethods = classMethods[outerClassKey];
                for (var k = 0;
                k < outerMethods.Count;
                k++)
                {
                    // Static members of any access are included, constructors excluded. Instance
                    // members are left to ConvertOuterClassMethodCalls.
                    if (outerMethods[k].isStatic && !(outerMethods[k].isConstructor))
                    {
                        if (StringFunctions.IndexOfOutsideLiterals(code, outerMethods[k].name, 0, false, true) != -1)
                        {
                            ReplaceMethodCalls(ref code, outerMethods[k], outerMethods[k].name, VariableScope.ClassLevel, className, strictMatch, currentMethodName, inConstructor, lines, ref lineIndex, output);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs three passes over the code in order: constructor chaining through this( and base(,
    /// constructors after the new keyword, and finally the names that follow each dot. All of them
    /// use only the public methodLookup.
    /// </summary>
    internal static void ConvertGlobalMethodCalls(ref string code, string baseClassName, string className, bool strictMatch, string currentMethodName, bool inConstructor, List<string> lines, ref int lineIndex, System.Text.StringBuilder output)
    {
        // An empty lookup means no name can match, so the code is left untouched.
        if (methodLookup.Count == 0) //if there are no matches no need to go through code at all
        {
            return;
        }
        VariableScope scope = VariableScope.Global;
        // The constructor-chaining form (the _g2121._g2184 keyword followed by "(") is only
        // handled when the class name itself does not appear in the code. Candidates must be
        // registered under the class name and have DeclaringTypeName equal to it. Since only public members
        // reach the lookup, a chained call to a private or protected constructor is not rewritten
        // here.
        if (className.Length > 0 && StringFunctions.IndexOfUnqualified(code, CSharpKeywords.This + "(", 0, false, true) > -1 && StringFunctions.IndexOfOutsideLiterals(code, className, 0, false, true) == -1)
        {
            // Candidates under the class name can include any public members with that name.
            // simpleClassName keeps those of this class, and the call name passed on is the this
            // keyword itself.
            var candidates = methodLookup.GetList(className);
            if (candidates != null)
            {
                foreach (MethodDeclarationRecord candidate in candidates)
                {
                    if (candidate.simpleClassName == className)
                    {
                        ReplaceMethodCalls(ref code, candidate, CSharpKeywords.This, VariableScope.ClassLevel, className, strictMatch, currentMethodName, inConstructor, lines, ref lineIndex, output);
                    }
                }
            }
        }
        // The same step for base(...). Candidates are looked up under the base class name, matched
        // on simpleClassName, and rewritten with the base keyword as the call name.
        if (baseClassName.Length > 0 && StringFunctions.IndexOfUnqualified(code, CSharpKeywords.Base + "(", 0, false, true) > -1 && StringFunctions.IndexOfOutsideLiterals(code, baseClassName, 0, false, true) == -1)
        {
            var candidates = methodLookup.GetList(baseClassName);
            if (candidates != null)
            {
                foreach (MethodDeclarationRecord candidate in candidates)
                {
                    if (candidate.simpleClassName == baseClassName)
                    {
                        ReplaceMethodCalls(ref code, candidate, CSharpKeywords.Base, VariableScope.ClassLevel, className, strictMatch, currentMethodName, inConstructor, lines, ref lineIndex, output);
                    }
                }
            }
        }
        Dictionary<string, string> seenMemberNames = null;
        // The search restarts one character after the previous keyword, so continue in the loop
        // still moves forward.
        int memberAccessIndex = -1;
        // Each distinct name after _g2121._g2162 is processed once. ReplaceMethodCalls already
        // rewrites every occurrence, so later repeats are skipped. Only IsOverride candidates whose
        // containingTypeName matches the name are used.
        while ((memberAccessIndex = StringFunctions.IndexOfUnqualified(code, CSharpKeywords.New, memberAccessIndex + 1, false, true)) > -1)
        {
            var memberStart = memberAccessIndex + CSharpKeywords.New.Length;
            // The qualified name after the keyword is reduced with GetUnqualifiedName to form the
            // lookup key. Constructors are kept only when NameMatching.CompareNames accepts the
            // full name against their containing type.
            string memberName = StringFunctions.FirstQualifiedIdentifier(code.Substring(memberStart));
            if (memberName.Length > 0)
            {
                // The seen-set is created only once a first name is found, so code without the
                // keyword allocates nothing.
                if (seenMemberNames == null)
                {
                    seenMemberNames = new Dictionary<string, string>();
                    seenMemberNames.Add(memberName, null); //value not needed
                }
                else
                {
                    if (seenMemberNames.ContainsKey(memberName))
                    {
                        continue;
                    }
                    seenMemberNames.Add(memberName, null);
                }
                string lookupName = CodeLineHelper.GetUnqualifiedName(memberName);
                List<MethodDeclarationRecord> candidates = methodLookup.GetList(lookupName);
                if (candidates != null)
                {
                    foreach (MethodDeclarationRecord candidate in candidates)
                    {
                        if (candidate.isConstructor)
                        {
                            // Comparing the name as written with containingTypeName keeps a
                            // constructor of a different type with the same short name from being
                            // used.
                            if (NameMatching.CompareNames(memberName, candidate.containingTypeName))
                            {
                                ReplaceMethodCalls(ref code, candidate, candidate.name, VariableScope.ClassLevel, className, strictMatch, currentMethodName, inConstructor, lines, ref lineIndex, output);
                            }
                        }
                    }
                }
            }
        }
        Dictionary<string, string> seenIdentifiers = null;
        //static and instance for ids of form: ClassName1.ClassName2...Method
        var dotIndex = -1;
        // The code may be rewritten inside this loop, so dotIndex refers to the text as already
        // changed. Each distinct identifier after a dot is looked up once. Non-IsOverride candidates
        // are rewritten with Global scope.
        while ((dotIndex = StringFunctions.IndexOfOutsideLiterals(code, '.', dotIndex + 1)) > -1)
        {
            // A dot at the very end of the code ends the whole method, which is safe because this
            // is its last pass.
            if (dotIndex == code.Length - 1)
            { //don't read beyond end of file if it's the last char
                return;
            }
            var identifierStart = dotIndex + 1;
            // Only a plain identifier directly after the dot is read. A dot followed by anything
            // else is skipped.
            string identifier = StringFunctions.FirstIdentifier(code.Substring(identifierStart));
            if (identifier.Length == 0)
            {
                continue;
            }
            if (seenIdentifiers == null)
            {
                seenIdentifiers = new Dictionary<string, string>();
                seenIdentifiers.Add(identifier, null); //value not needed
            }
            else
            {
                if (seenIdentifiers.ContainsKey(identifier))
                {
                    continue;
                }
                seenIdentifiers.Add(identifier, null);
            }
            // Every public non-constructor member with this name is tried in turn, whatever class
            // it belongs to. The reference search decides which occurrences really belong to it.
            List<MethodDeclarationRecord> candidates = methodLookup.GetList(identifier);
            if (candidates != null)
            {
                foreach (MethodDeclarationRecord candidate in candidates)
                {
                    if (!(candidate.isConstructor))
                    {
                        ReplaceMethodCalls(ref code, candidate, candidate.name, scope, className, strictMatch, currentMethodName, inConstructor, lines, ref lineIndex, output);
                    }
                }
            }
            // Skips the identifier just read. For "a.Foo.Bar" the dot at 1 gives "Foo", dotIndex
            // becomes 3, and the next search from 4 finds the dot at 5.
            dotIndex += identifier.Length - 1;
        }
    }

    internal static void ConvertExtensionMethodCalls(ref string code, string className, bool isDeclaration)
    {
        // Only the extension records from extensionMethodLookup are passed. CLI extension records
        // live in methodLookup and go through ConvertGlobalMethodCalls instead.
        AssemblyTypeHelper.InsertExtraArguments(ref code, className, isDeclaration, extensionMethodLookup.Items);
    }

    /// <summary>
    /// Rewrites every match of callName in code for one method. The containingTypeName rewrite runs first, then
    /// constructor handling, then argument conversion for the same occurrence.
    /// </summary>
    private static void ReplaceMethodCalls(ref string code, MethodDeclarationRecord method, string callName, VariableScope scope, string className, bool strictMatch, string currentMethodName, bool inConstructor, List<string> lines, ref int lineIndex, System.Text.StringBuilder output)
    {
        // Finds each reference to callName for this method record in turn and converts it: the
        // access through the return type, property use, and then the arguments. Each search
        // resumes from the last position, so edits must keep position on the current match.
        var position = -1;
        string qualifier;
        int start;
        int end;
        string callContext;
        // The method's static flag, containing type, generic flag, inheritance and call shape all
        // go into the search, so references with the same name that belong to other types are not
        // matched.
        while ((position = ConvSymbols.IndexOfReference(code, callName, scope, position, method.isStatic, method.containingTypeName, method.IsDeclaringTypeGeneric, method.inheritedFrom, method.isProperty, out qualifier, out callContext, className, out start, out end, method.CallShape, false, strictMatch, CodeOrigin.UserCode)) > -1)
        {
            if (method.returnType != null)
            {
                var previousStart = start;
                method.returnType.ConvertAccess(ref code, qualifier, ref start, ref end, callContext, lines, ref lineIndex, output);
                // ConvertAccess may insert or remove text before the match, and adding the shift
                // in start keeps position on the same name. If it adds two characters in front,
                // position moves right by two.
                position += start - previousStart;
            }
            if (method.isProperty && Language.ConversionController.IsNative && !(CSToCPlusPlus.ConverterSettings.ConvertDeclspecProperties))
            {
                // Inside a constructor, an unqualified use of a property with the same name as the
                // current method is left as written.
                if (inConstructor && qualifier.Length == 0 && callName == currentMethodName)
                {
                    continue;
                }
                // Increment and decrement forms are converted before the plain property
                // replacement, and the replacement uses HasSetter to choose its form.
                StatementConversion.ConvertPropertyIncrement(ref code, callName, ref position, ref start, qualifier, lines, ref lineIndex, output, ConvertCSharpToCPlusPlus.CSharpConverter.IsControlStatement(code));
                Functions.ReplacePropertyAtPosition(ref code, callName, position, true, method.HasSetter, ref end);
            }
            if (method.Parameters != null)
            {
                // callContext is taken again here from the actual argument list, replacing the
                // value the reference search returned.
                var openParen = CodeLineHelper.GetArgumentListIndex(code, position, callName, out callContext);
                if (openParen == -1)
                { //invalid call
                    return; //no more calls possible, else infinite loop
                }
                // An empty argument list skips all argument work, even when the method has
                // required parameters.
                var argumentList = StringFunctions.GetBracketContents(code, openParen, BracketType.Round).Trim();
                if (argumentList.Length > 0)
                {
                    var arguments = StringFunctions.SplitOutsideNesting(argumentList, ',');
                    // Argument counts outside requiredParameterCount to parameterCount leave the
                    // call unchanged. With 2 parameters and 1 required, calls with 1 or 2
                    // arguments are examined, while calls with 3 are not.
                    if (arguments.Length >= method.requiredParameterCount && arguments.Length <= method.parameterCount)
                    {
                        var newArguments = "";
                        var argumentsChanged = false;
                        for (var k = 0;
                        k < arguments.Length;
                        k++)
                        {
                            if (k > 0)
                            {
                                newArguments += ", ";
                            }
                            // Arguments are trimmed and rejoined with ", ", so spacing inside the
                            // list changes only when the list is written back.
                            arguments[k] = arguments[k].Trim();
                            // Parameters are indexed by argument position. The count check above
                            // keeps k below parameterCount.
                            var parameterType = method.Parameters[k].TypeName;
                            var parameterSuffix = method.Parameters[k].TypeArguments;
                            var parameterGenericPart = method.Parameters[k].ArraySuffix;

                            // TryGetSignatureParts may replace the parameter's type parts with the
                            // concrete types for this call, using the qualifier and the method and
                            // class type parameter indexes.
                            CommonUtilities.TryGetSignatureParts(false, callContext, arguments[k], method.Parameters[k].GenericFlags.MethodTypeParameterIndex, qualifier, method.Parameters[k].GenericFlags.TypeParameterIndex, ref parameterType, ref parameterSuffix, ref parameterGenericPart);

                            // An argument for a string parameter is never copied into the new
                            // list. The only exception is that, with _g307._g317 on, an argument
                            // equal to _g2121._g2164 becomes an empty string literal.
                            if (method.Parameters[k].IsStringType)
                            {
                                if (Language.ConversionController.IsNative && arguments[k] == CSharpKeywords.Nullptr)
                                {
                                    newArguments += "\"\"";
                                    argumentsChanged = true;
                                }
                                continue;
                            }
                            // A delegate parameter's argument is passed through
                            // ConvertDelegateCreation, and the result is used only when it differs
                            // from the original text.
                            if (method.Parameters[k].IsDelegateType)
                            {
                                string replacement = CppConversionHelper.ConvertDelegateCreation(arguments[k], method.Parameters[k].DelegateTypeName, method.Parameters[k].TypeArguments);
                                if (replacement != arguments[k])
                                {
                                    argumentsChanged = true;
                                    newArguments += replacement; //may be empty
                                    continue;
                                }
                            }
                            newArguments += arguments[k];
                        }
                        // The text between the parentheses is replaced only when some argument
                        // changed. The closing parenthesis is found again from openParen so that
                        // inner brackets are skipped.
                        if (argumentsChanged)
                        {
                            var closeParen = StringFunctions.FindClosingBracket(code, openParen, BracketType.Round);
                            if (closeParen > -1)
                            {
                                StringFunctions.ReplaceRange(ref code, openParen + 1, closeParen - openParen - 1, newArguments);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rewrites uses of the current class's fields, of any access, with ClassLevel scope.
    /// </summary>
    internal static void ConvertClassFieldUsages(ref string code, string className, bool strictMatch, string currentMethodName, List<string> lines, ref int lineIndex, System.Text.StringBuilder output)
    {
        if (classVariables.Count == 0)
        {
            return;
        }
        var classKey = DeclarationScope.QualifiedTypeName;
        List<VariableDeclarationRecord> declarations;
        if (classVariables.ContainsKey(classKey))
        {
            declarations = classVariables[classKey];
        }
        else
        {
            return;
        }
        for (var k = 0;
        k < declarations.Count;
        k++)
        {
            // The same quick search outside literals as for methods keeps fields that do not occur
            // in the code from being searched in full.
            if (StringFunctions.IndexOfOutsideLiterals(code, declarations[k].name, 0, false, true) != -1)
            {
                ReplaceDelegateCalls(ref code, declarations[k], VariableScope.ClassLevel, className, strictMatch, currentMethodName, lines, ref lineIndex, output);
            }
        }
    }

    /// <summary>
    /// Rewrites uses from a nested class of the private or protected instance fields of its
    /// directly enclosing class, with Global scope.
    /// </summary>
    internal static void ConvertOuterClassFieldUsages(ref string code, string className, bool strictMatch, string currentMethodName, List<string> lines, ref int lineIndex, System.Text.StringBuilder output)
    {
        if (classVariables.Count == 0)
        {
            return;
        }
        var classKey = DeclarationScope.QualifiedTypeName;
        // Both dotted names are required. "Ns.Outer.Inner" then gives the outer key "Ns.Outer".
        if (classKey.Contains(".") && DeclarationScope.TypeName.Contains("."))
        {
            var lastDot = OrdinalStringExtensions.LastIndexOfChar(classKey, '.');
            classKey = classKey.Substring(0, lastDot);
            List<VariableDeclarationRecord> declarations;
            if (classVariables.ContainsKey(classKey))
            {
                declarations = classVariables[classKey];
            }
            else
            {
                return;
            }
            for (var k = 0;
            k < declarations.Count;
            k++)
            {
                // Same split as for methods: here the enclosing class's IsStatic-clear declarations
                // are rewritten with Global scope. ConvertOuterClassStaticFieldUsages handles the rest at class level.
                if (declarations[k].isPrivate || declarations[k].isProtected)
                {
                    // Static fields are left to ConvertOuterClassStaticFieldUsages, and public
                    // fields to variableLookup.
                    if (!(declarations[k].isStatic))
                    {
                        if (StringFunctions.IndexOfOutsideLiterals(code, declarations[k].name, 0, false, true) != -1)
                        {
                            ReplaceDelegateCalls(ref code, declarations[k], VariableScope.Global, className, strictMatch, currentMethodName, lines, ref lineIndex, output);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rewrites uses from a nested class of the enclosing class's static fields, of any access,
    /// with ClassLevel scope.
    /// </summary>
    internal static void ConvertOuterClassStaticFieldUsages(ref string code, string className, bool strictMatch, string currentMethodName, List<string> lines, ref int lineIndex, System.Text.StringBuilder output)
    {
        if (DeclarationScope.TypeName.Contains("."))
        {
            var classKey = DeclarationScope.QualifiedTypeName;
            var lastDot = OrdinalStringExtensions.LastIndexOfChar(classKey, '.');
            var outerClassKey = classKey.Substring(0, lastDot);
            // Unlike the other field passes, there is no early exit on an empty table. A missing
            // key simply does nothing.
            if (classVariables.ContainsKey(outerClassKey))
            {
                List<VariableDeclarationRecord> outerDeclarations = classVariables[outerClassKey];
                for (var k = 0;
                k < outerDeclarations.Count;
                k++)
                {
                    if (outerDeclarations[k].isStatic)
                    {
                        if (StringFunctions.IndexOfOutsideLiterals(code, outerDeclarations[k].name, 0, false, true) != -1)
                        {
                            ReplaceDelegateCalls(ref code, outerDeclarations[k], VariableScope.ClassLevel, className, strictMatch, currentMethodName, lines, ref lineIndex, output);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rewrites uses of the current locals with Local scope, limited to names that appear in
    /// localDeclarations.
    /// </summary>
    internal static void ConvertLocalVariableUsages(ref string code, string localDeclarations, string className, bool strictMatch, string currentMethodName, List<string> lines, ref int lineIndex, System.Text.StringBuilder output)
    {
        for (var k = 0;
        k < localVariables.Count;
        k++)
        {
            string name = localVariables[k].name;
            // Both tests must pass. The second is a plain substring search, so a local named "i"
            // passes whenever localDeclarations contains that letter anywhere.
            if (StringFunctions.IndexOfUnqualified(code, name, 0, false, true) != -1 && OrdinalStringExtensions.IndexOfOrdinal(localDeclarations, name) != -1)
            {
                ReplaceDelegateCalls(ref code, localVariables[k], VariableScope.Local, className, strictMatch, currentMethodName, lines, ref lineIndex, output);
            }
        }
    }

    /// <summary>
    /// Scans the names that follow each dot and rewrites every public class-level variable or
    /// static class reference registered under that name, with Global scope.
    /// </summary>
    internal static void ConvertGlobalFieldUsages(ref string code, string className, bool strictMatch, string currentMethodName, List<string> lines, ref int lineIndex, System.Text.StringBuilder output)
    {
        if (variableLookup.Count == 0) //if there are no matches no need to go through code at all
        {
            return;
        }
        //static and instance for ids of form: ClassName1.ClassName2...Method
        Dictionary<string, string> seenIdentifiers = null;
        // As in ConvertGlobalMethodCalls, the position moves past each identifier read, and the
        // code may already have been changed by the time the next dot is searched.
        var dotIndex = -1;
        // This works like the identifier scan in ConvertGlobalMethodCalls, but every candidate from the public
        // delegate lookup is rewritten with Global scope, without any IsOverride filter.
        while ((dotIndex = StringFunctions.IndexOfOutsideLiterals(code, '.', dotIndex + 1)) > -1)
        {
            // A dot as the last character ends the method, because no identifier can follow it.
            if (dotIndex == code.Length - 1)
            { //don't read beyond array end if it's the last char
                return;
            }
            var identifierStart = dotIndex + 1;
            string identifier = StringFunctions.FirstIdentifier(code.Substring(identifierStart));
            if (identifier.Length == 0)
            {
                continue;
            }
            if (seenIdentifiers == null)
            {
                seenIdentifiers = new Dictionary<string, string>();
                seenIdentifiers.Add(identifier, null); //value not needed
            }
            else
            {
                if (seenIdentifiers.ContainsKey(identifier))
                {
                    continue;
                }
                seenIdentifiers.Add(identifier, null);
            }
            // All records with this name are tried, from every class. The reference search with
            // their own containing type decides which occurrences match.
            List<VariableDeclarationRecord> candidates = variableLookup.GetList(identifier);
            if (candidates != null)
            {
                foreach (VariableDeclarationRecord declaration in candidates)
                {
                    ReplaceDelegateCalls(ref code, declaration, VariableScope.Global, className, strictMatch, currentMethodName, lines, ref lineIndex, output);
                }
            }
            // Moves past the identifier in the same way as in ConvertGlobalMethodCalls, so the
            // next search starts at its last character.
            dotIndex += identifier.Length - 1;
        }
    }

    /// <summary>
    /// Converts each reference to a variable through its type, renames it when it needs a converted
    /// name, and then rewrites calls through it when it carries a delegate signature.
    /// </summary>
    private static void ReplaceDelegateCalls(ref string code, VariableDeclarationRecord declaration, VariableScope scope, string className, bool strictMatch, string currentMethodName, List<string> lines, ref int lineIndex, System.Text.StringBuilder output)
    {
        var position = -1;
        string qualifier;
        int start;
        int end;
        // The record's static flag, containing type, generic flag and inheritance go into the
        // search, so other variables with the same name are not matched.
        while ((position = ConvSymbols.IndexOfReferenceNL(code, declaration.name, scope, position, declaration.isStatic, declaration.containingTypeName, declaration.IsDeclaringTypeGeneric, declaration.inheritedFrom, out qualifier, className, out start, out end, false, strictMatch, CodeOrigin.UserCode)) > -1)
        {
            var previousStart = start;
            // The access is converted with an empty call context. Variables never pass one.
            declaration.variableType.ConvertAccess(ref code, qualifier, ref start, ref end, "", lines, ref lineIndex, output);
            // The shift in start is added to position, so the search resumes after the same name
            // even when text was inserted before it.
            position += start - previousStart;
            // The rename runs after ConvertAccess and only when the text at the adjusted position
            // still starts with the name.
            if (declaration.hasConvertedName)
            {
                // For hasConvertedName declarations, the name at the match is swapped for the _g150._g157
                // form of itself. The length used is that of the name, so only the name is
                // replaced.
                if (OrdinalStringExtensions.StartsWithOrdinal(code.Substring(position), declaration.name))
                {
                    StringFunctions.ReplaceRange(ref code, position, declaration.name.Length, OptionsManager.RenameWithMyConvention(declaration.name));
                }
            }
        }
        if (declaration.DelegateSignature != null)
        {
            int invokeLineIndex = -1;
            // lines and output are null and invokeLineIndex is a throwaway local, so these
            // rewrites never touch the caller's lines, line index or output. Calls written as
            // name.Invoke(...) are handled before plain name(...) calls.
            ReplaceMethodCalls(ref code, declaration.DelegateSignature, declaration.name + ".Invoke", scope, className, strictMatch, currentMethodName, false, null, ref invokeLineIndex, null);
            ReplaceMethodCalls(ref code, declaration.DelegateSignature, declaration.name, scope, className, strictMatch, currentMethodName, false, null, ref invokeLineIndex, null);
        }
    }

    /// <summary>
    /// Forwards to cs2cpp_ClassesStructsInterfaces with the class method lists and the public
    /// method lookup. Locals are not involved.
    /// </summary>
    internal static string GetMethodReturnTypeName(string text)
    {
        return cs2cpp_ClassesStructsInterfaces.GetMethodReturnTypeName(text, classMethods, methodLookup.Items);
    }

    internal static string GetFullMethodReturnType(string text)
    {
        return cs2cpp_ClassesStructsInterfaces.GetFullMethodReturnType(text, classMethods, methodLookup.Items);
    }

    /// <summary>
    /// The type is returned in three parts: base name, type arguments and array suffix.
    /// </summary>
    internal static bool GetMethodReturnType(string text, out string typeName, out string typeArguments, out string arraySuffix)
    {
        return cs2cpp_ClassesStructsInterfaces.GetMethodReturnType(text, out typeName, out typeArguments, out arraySuffix, classMethods, methodLookup.Items);
    }

    /// <summary>
    /// Variable types are looked up in locals, class lists and the public lookup, and returned in
    /// the same three parts as method return types.
    /// </summary>
    internal static bool GetVariableType(string text, out string typeName, out string typeArguments, out string arraySuffix)
    {
        return cs2cpp_ClassesStructsInterfaces.GetVariableType(text, out typeName, out typeArguments, out arraySuffix, localVariables, classVariables, variableLookup.Items);
    }

    /// <summary>
    /// As GetVariableType and GetMethodReturnType, with the type in its converted (C++) form.
    /// </summary>
    internal static bool GetConvertedVariableType(string text, out string typeName, out string typeArguments, out string arraySuffix)
    {
        return cs2cpp_ClassesStructsInterfaces.GetConvertedVariableType(text, out typeName, out typeArguments, out arraySuffix, localVariables, classVariables, variableLookup.Items);
    }

    internal static bool GetConvertedMethodReturnType(string text, out string typeName, out string typeArguments, out string arraySuffix)
    {
        return cs2cpp_ClassesStructsInterfaces.GetConvertedMethodReturnType(text, out typeName, out typeArguments, out arraySuffix, classMethods, methodLookup.Items);
    }

    /// <summary>
    /// Returns the type argument at typeIndex for a variable or method named in text, searching
    /// every variable and method table.
    /// </summary>
    internal static string GetMemberTypeArgument(string text, int typeIndex)
    {
        return cs2cpp_ClassesStructsInterfaces.GetMemberTypeArgument(text, localVariables, classVariables, variableLookup.Items, classMethods, methodLookup.Items, typeIndex);
    }

    /// <summary>
    /// The same search as GetMemberTypeArgument, with the argument returned in converted form.
    /// </summary>
    internal static string GetConvertedMemberTypeArgument(string text, int typeIndex)
    {
        return cs2cpp_ClassesStructsInterfaces.GetConvertedMemberTypeArgument(text, localVariables, classVariables, variableLookup.Items, classMethods, methodLookup.Items, typeIndex);
    }

    internal static string GetVariableTypeName(string text)
    {
        return cs2cpp_ClassesStructsInterfaces.GetVariableTypeName(text, localVariables, classVariables, variableLookup.Items);
    }

    /// <summary>
    /// Only the per-class variable lists are searched.
    /// </summary>
    internal static VariableDeclarationRecord FindClassVariable(string name)
    {
        return cs2cpp_ClassesStructsInterfaces.FindClassVariable(name, classVariables);
    }

    /// <summary>
    /// The short form of IsVariable, returning only whether text names a known variable.
    /// </summary>
    internal static bool IsVariable(string text)
    {
        return cs2cpp_ClassesStructsInterfaces.IsVariable(text, localVariables, classVariables, variableLookup.Items);
    }

    /// <summary>
    /// Checks the code against the current locals only.
    /// </summary>
    internal static bool ContainsLocalVariable(string code)
    {
        return CodeDetails.ContainsAnyIdentifier(code, localVariables);
    }

    /// <summary>
    /// Appends to declarations the locals whose names CodeDetails finds in code. The list passed in
    /// is changed, not replaced.
    /// </summary>
    internal static void AddContainedLocalVariables(string code, List<VariableDeclarationRecord> declarations)
    {
        CodeDetails.AddContainedIdentifiers(code, localVariables, declarations);
    }

    /// <summary>
    /// Records a method of a library type under the current class key as if it were declared there,
    /// specialising a generic return type to the concrete base type argument when one is known.
    /// </summary>
    internal static void AddLibraryMethod(LibraryMemberEntry member, string className, bool keepOriginalType)
    {
        // An empty type name or System.Void means no return type, and then the base type, type
        // arguments and suffix are all empty.
        var hasReturnType = member.TypeName.Length > 0 && member.TypeName != "System.Void";
        string baseType, genericPart, typeSuffix;
        if (hasReturnType)
        {
            // A return type taken from a type argument of the base type uses the concrete type
            // from DeclarationScope. If none is known, it keeps the declared type name with no
            // arguments or suffix.
            if (member.TypeArgumentPosition > -1)
            {
                var specializedType = DeclarationScope.GetBaseTypeArgument(member.TypeArgumentPosition);
                if (specializedType.Length > 0)
                {
                    string typeText = specializedType;
                    CodeLineHelper.SplitAngleTypeParameters(typeText, out baseType, out genericPart, out typeSuffix);
                    // Once a concrete type has been substituted, keepOriginalType is turned off
                    // for this record only. The caller's variable is not changed.
                    keepOriginalType = false; //print the new specialized type
                }
                else
                {
                    baseType = member.TypeName;
                    genericPart = "";
                    typeSuffix = "";
                }
            }
            else
            {
                baseType = member.TypeName;
                genericPart = member.TypeArguments;
                typeSuffix = member.ArraySuffix;
            }
        }
        else
        {
            baseType = "";
            genericPart = "";
            typeSuffix = "";
        }

        // The one IsNonPublic flag supplies both the private and the protected argument.
        MethodDeclarationRecord method = new MethodDeclarationRecord(member.Name, className, member.IsNonPublic, member.IsNonPublic, baseType, genericPart, typeSuffix, hasReturnType, false, false, member.IsStatic, false, false, member.ParameterCount, member.ParameterCount, member.Parameters, keepOriginalType, baseType, -1);
        var classKey = DeclarationScope.QualifiedTypeName;
        if (!(classMethods.ContainsKey(classKey)))
        {
            classMethods.Add(classKey, new System.Collections.Generic.List<MethodDeclarationRecord>());
        }
        classMethods[classKey].Add(method);
        // Members with isProtected set, or whose DeclaringTypeName passes _g791._g833, stay out of the lookup by
        // name.
        if (!(method.isProtected || AssemblyTypeHelper.ImplementsGenericEnumerable(member.DeclaringType)))
        {
            // The record still goes into the current class's list above even when it is kept out
            // of this lookup.
            methodLookup.Add(method, member.Name);
        }
    }

    /// <summary>
    /// Records a library property the same way as AddLibraryMethod, with the same type argument
    /// substitution and the same lookup exclusions.
    /// </summary>
    internal static void AddLibraryProperty(LibraryMemberEntry member, string className, bool keepOriginalType)
    {
        string baseType, genericPart, typeSuffix;
        if (member.TypeArgumentPosition > -1)
        {
            // When the position is valid but no concrete type is known, the declared type name is
            // used on its own.
            var specializedType = DeclarationScope.GetBaseTypeArgument(member.TypeArgumentPosition);
            if (specializedType.Length > 0)
            {
                string typeText = specializedType;
                CodeLineHelper.SplitAngleTypeParameters(typeText, out baseType, out genericPart, out typeSuffix);
                keepOriginalType = false; //print the new specialized type
            }
            else
            {
                baseType = member.TypeName;
                genericPart = "";
                typeSuffix = "";
            }
        }
        else
        {
            baseType = member.TypeName;
            genericPart = member.TypeArguments;
            typeSuffix = member.ArraySuffix;
        }

        // Recorded as a property with no parameters and a null list, so ReplaceMethodCalls does no
        // argument work for it.
        MethodDeclarationRecord property = new MethodDeclarationRecord(member.Name, className, member.IsNonPublic, member.IsNonPublic, baseType, genericPart, typeSuffix, false, true, member.HasSetter, member.IsStatic, false, false, 0, 0, null, keepOriginalType, baseType, -1);
        var classKey = DeclarationScope.QualifiedTypeName;
        if (!(classMethods.ContainsKey(classKey)))
        {
            classMethods.Add(classKey, new System.Collections.Generic.List<MethodDeclarationRecord>());
        }
        classMethods[classKey].Add(property);
        // As for library methods, a protected entry or one whose declaring type passes
        // ImplementsGenericEnumerable stays in the class list only.
        if (!(property.isProtected || AssemblyTypeHelper.ImplementsGenericEnumerable(member.DeclaringType)))
        {
            methodLookup.Add(property, member.Name);
        }
    }

    /// <summary>
    /// Records a library field as a class-level variable of the current class, with the same type
    /// argument substitution as library methods.
    /// </summary>
    internal static void AddLibraryField(LibraryMemberEntry member, string className, bool keepOriginalType)
    {
        string baseType, genericPart, typeSuffix;
        if (member.TypeArgumentPosition > -1)
        {
            var specializedType = DeclarationScope.GetBaseTypeArgument(member.TypeArgumentPosition);
            if (specializedType.Length > 0)
            {
                string typeText = specializedType;
                CodeLineHelper.SplitAngleTypeParameters(typeText, out baseType, out genericPart, out typeSuffix);
                keepOriginalType = false; //print the new specialized type
            }
            else
            {
                baseType = member.TypeName;
                genericPart = "";
                typeSuffix = "";
            }
        }
        else
        {
            baseType = member.TypeName;
            genericPart = member.TypeArguments;
            typeSuffix = member.ArraySuffix;
        }
        // Only the base type is converted here. The field then goes through AddVariable, which can
        // also add enumerator companions when Language.ConversionController.IsNative is on and the
        // generic part ends in ".Enumerator".
        string convertedType = CSharpSource.GetFrameworkTypeName(baseType);
        // This is registered as a class-level delegate that is never private. IsNonPublic goes in as
        // the protected flag, which keeps the entry out of the public delegate lookup.
        AddVariable(member.Name, true, false, className, convertedType, false, 0, false, member.IsStatic, false, genericPart, typeSuffix, false, false, false, false, member.IsNonPublic, keepOriginalType, baseType);
    }

    /// <summary>
    /// Rewrites enum member references, first with the enums nested in the current class and then
    /// with the enum names known everywhere.
    /// </summary>
    internal static void ConvertEnumMemberReferences(ref string code)
    {
        string classKey = DeclarationScope.QualifiedTypeName;
        if (CodeDetails.NestedEnumNames.ContainsKey(classKey))
        {
            FrameworkConversionMethods.ConvertEnumMemberReferences(ref code, CodeDetails.NestedEnumNames[classKey]);
        }
        // The global enum names are always applied, even when the current class has no nested
        // enums.
        FrameworkConversionMethods.ConvertEnumMemberReferences(ref code, CodeDetails.EnumNames);
    }

    /// <summary>
    /// These type queries go straight to cs2cpp_ClassesStructsInterfaces and do not read any table
    /// in this class.
    /// </summary>
    internal static bool IsSameOrDerivedType(string name, string otherName)
    {
        return cs2cpp_ClassesStructsInterfaces.IsSameOrDerivedType(name, otherName);
    }

    internal static bool ClassEntryExists(string name)
    {
        return cs2cpp_ClassesStructsInterfaces.ClassEntryExists(name);
    }

    /// <summary>
    /// The overload also returns the qualified name and the kind of the type that was found.
    /// </summary>
    internal static bool ClassEntryExists(string name, out string qualifiedName, out TypeKind typeKind)
    {
        return cs2cpp_ClassesStructsInterfaces.ClassEntryExists(name, out qualifiedName, out typeKind);
    }

    internal static string GetBaseClassName(string name)
    {
        return cs2cpp_ClassesStructsInterfaces.GetBaseClassName(name);
    }

    /// <summary>
    /// True when the current class has been marked as having an instance constructor, either by
    /// AddMethodDeclaration or through the setter.
    /// </summary>
    internal static bool HasInstanceConstructor
    {
        get
        {
            if (classesWithInstanceConstructor.ContainsKey(DeclarationScope.QualifiedTypeName))
            {
                return true;
            }
            return false;
        }
        set
        {
            // A set adds the current class key if it is missing. The assigned value itself is not
            // read.
            var classKey = DeclarationScope.QualifiedTypeName;
            if (!(classesWithInstanceConstructor.ContainsKey(classKey)))
            {
                classesWithInstanceConstructor.Add(classKey, null);
            }
        }
    }

    /// <summary>
    /// Forwards the namespace and the groups of using directives to the type lookup in
    /// cs2cpp_ClassesStructsInterfaces.
    /// </summary>
    internal static ClassCacheEntry FindClassEntry(string name, out string qualifiedName, string namespaceName, System.Collections.Generic.List<System.Collections.Generic.List<string>> usingGroups)
    {
        return cs2cpp_ClassesStructsInterfaces.FindClassEntry(name, out qualifiedName, namespaceName, usingGroups);
    }

    /// <summary>
    /// Records a name used through its class, such as an enum member, as a static class-level
    /// variable whose type is the class. It is found by name from every class.
    /// </summary>
    internal static void AddStaticClassReference(string name, string className)
    {
        // Empty names are ignored. The record goes only into variableLookup, never into a class
        // list, so it is found by name but not by class.
        if (name.Length == 0)
        {
            return;
        }
        // The record is static, belongs to className and has className as both its type and its
        // original type.
        VariableDeclarationRecord declaration = new VariableDeclarationRecord(name, className, className, false, RenameReason.NotApplicable, 0, false, true, false, "", "", false, false, false, false, false, false, false, className);
        variableLookup.Add(declaration, name);
    }

    /// <summary>
    /// Records a name declared in the current class by a statement other than a declaration (the
    /// object of a lock statement).
    /// </summary>
    internal static void AddDeclaredName(string name)
    {
        // Names are appended without a duplicate check, so the same name can appear several times
        // for one class.
        var classKey = DeclarationScope.QualifiedTypeName;
        if (!(declaredNames.ContainsKey(classKey)))
        {
            declaredNames.Add(classKey, new System.Collections.Generic.List<string>());
        }
        declaredNames[classKey].Add(name);
    }

    /// <summary>
    /// Local variables of the method being processed. This list is cleared by ClearLocalVariables, not by
    /// Clear.
    /// </summary>
    private static System.Collections.Generic.List<VariableDeclarationRecord> localVariables = new System.Collections.Generic.List<VariableDeclarationRecord>();
    /// <summary>
    /// Per-class lists are keyed by the current class key DeclarationScope.QualifiedTypeName. Every declaration is kept
    /// here, whatever its access.
    /// </summary>
    private static System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<VariableDeclarationRecord>> classVariables = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<VariableDeclarationRecord>>();
    /// <summary>
    /// Public class-level variables and static class references, by name. ConvertGlobalFieldUsages
    /// and the type queries read it.
    /// </summary>
    private static MultiListDictionary<VariableDeclarationRecord> variableLookup = new MultiListDictionary<VariableDeclarationRecord>();
    /// <summary>
    /// Every method, property and constructor, of any access, listed per class key, including
    /// library members. Extension records are not kept here.
    /// </summary>
    private static System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<MethodDeclarationRecord>> classMethods = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<MethodDeclarationRecord>>();
    /// <summary>
    /// Public methods and properties by name, plus extension records under IsCLI.
    /// ConvertGlobalMethodCalls finds its candidates here.
    /// </summary>
    private static MultiListDictionary<MethodDeclarationRecord> methodLookup = new MultiListDictionary<MethodDeclarationRecord>();
    /// <summary>
    /// Extension records added when Language.ConversionController.IsCLI is off, by method name, and
    /// used by ConvertExtensionMethodCalls.
    /// </summary>
    private static MultiListDictionary<MethodDeclarationRecord> extensionMethodLookup = new MultiListDictionary<MethodDeclarationRecord>();
    /// <summary>
    /// Events of each class key, of any access, used by ConvertEventUsages and IsClassEvent.
    /// </summary>
    private static System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<DeclaredEvent>> classMemberReplacements = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<DeclaredEvent>>();
    /// <summary>
    /// Every event that is not private, whatever its class, in the order they were added.
    /// </summary>
    private static System.Collections.Generic.List<DeclaredEvent> globalMemberReplacements = new System.Collections.Generic.List<DeclaredEvent>();
    /// <summary>
    /// Registered interfaces keyed by qualified name, with a trailing '`' for generic ones. The
    /// value holds the base list and the recorded methods and members.
    /// </summary>
    private static System.Collections.Generic.Dictionary<string, KnownInterfaceList> interfaces = new System.Collections.Generic.Dictionary<string, KnownInterfaceList>();
    /// <summary>
    /// Used as a set of class keys. The values are always null.
    /// </summary>
    private static System.Collections.Generic.Dictionary<string, string> classesWithInstanceConstructor = new System.Collections.Generic.Dictionary<string, string>();
    /// <summary>
    /// Names recorded by AddDeclaredName, per class key.
    /// </summary>
    private static System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> declaredNames = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>();

}
