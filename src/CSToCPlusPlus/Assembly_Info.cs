/*
 * Gathers reflection data about one .NET assembly's exported types and answers the translator's
 * lookups and rewrites from it. An instance either attaches an assembly through
 * CPlusPlusCodeProvider or records a name and path; in the second case attemptAttach can supply
 * the Assembly later. ExtractAssemblyDataAsRequired registers each exported type as a type, enum
 * or struct, along with its base types, events and type definitions.
 * ExtractMembersOfEachTypeWithCastToSmallestClass then walks methods, properties, fields and
 * interfaces into collAllMethods, the name-count dictionaries, the delegate sets and the interface
 * implementations. The query and conversion methods only read those structures, so they report
 * nothing until the extraction passes have filled them.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;

namespace CSToCPlusPlus
{
    class Assembly_Info
    {
        /// <summary>
        /// Set from isAssemblyBuiltIn in the first constructor and forced true in the second. It
        /// gates attemptAttach, silences warnings, relaxes the name-exclusion filters, and picks
        /// the type-definition registry and AssemblySource used when converting code.
        /// </summary>
        private bool builtIn = false;
        /// <summary>
        /// Becomes true only when attemptAttach runs on a built-in entry; it is the sole backing
        /// for Attached.
        /// </summary>
        private bool builtInSet = false;
        /// <summary>
        /// While this is null, both extraction passes return at once and every lookup below stays
        /// empty.
        /// </summary>
        private Assembly attachedAssembly = null;
        /// <summary>
        /// Holds the assembly's display name when the first constructor attaches, and the file path
        /// when the second constructor is used; warning messages and Path both read it.
        /// </summary>
        private string fullName = null;
        private string assemblyName;
        /// <summary>
        /// Stored only when the first constructor finds an assembly. When true, the member pass
        /// also registers each type under its cast class.
        /// </summary>
        private bool required = false;
        /// <summary>
        /// Central store of types, enums, structs, base types and members; most lookups below
        /// forward straight to it.
        /// </summary>
        private ReferencedTypeMembers collAllMethods = new ReferencedTypeMembers();
        /// <summary>
        /// Holds public properties keyed by their possibly '@'-escaped name. One key can hold
        /// entries from several types, and TryConvertPropertyAccess tries each of them in turn.
        /// </summary>
        private KeyedMemberList<ReferencedMember> propertiesByName = new KeyedMemberList<ReferencedMember>();
        /// <summary>
        /// Name-to-count tables for public members, split by whether the member's type is a value
        /// type. The property tables also count fields, including protected ones.
        /// </summary>
        private Dictionary<string, int> dictAllValueProperties = new Dictionary<string, int>();
        private Dictionary<string, int> dictAllNonValueProperties = new Dictionary<string, int>();
        private Dictionary<string, int> dictAllValueMethods = new Dictionary<string, int>();
        private Dictionary<string, int> dictAllNonValueMethods = new Dictionary<string, int>();
        /// <summary>
        /// Both delegate dictionaries are used as sets and every stored value is null. The first is
        /// keyed by prefaceNamespace, the second by the bare baseClassName.
        /// </summary>
        private Dictionary<string, string> dictAllDelegateFullTypeNames = new Dictionary<string, string>();
        private Dictionary<string, string> dictAllDelegateTypeNames = new Dictionary<string, string>();
        /// <summary>
        /// Keyed by event name; each entry keeps the declaring type's prefaceNamespace with the
        /// handler's type name and namespace.
        /// </summary>
        private KeyedMemberList<EventRedirect> eventRedirects = new KeyedMemberList<EventRedirect>();
        /// <summary>
        /// Keyed by prefaceNamespace, with a trailing "`" when the interface is generic, so lookups
        /// for generic interfaces must match that form or succeed through doTypesMatch.
        /// </summary>
        private Dictionary<string, InterfaceImplementation> dictAllInterfaceImplementations = new Dictionary<string, InterfaceImplementation>();
        /// <summary>
        /// Fixed parse options that TryConvertPropertyAccess passes to every
        /// CodeParser.FindMemberAccess call.
        /// </summary>
        private ParseOptions parseOptions = new ParseOptions(false, false, true, false, 0, 0);

        /// <summary>
        /// The out flag attached is true only when getBuiltInAssembly returns an assembly.
        /// Otherwise only builtIn is set, and Name, Path and required keep their defaults.
        /// </summary>
        internal Assembly_Info(string assemblyFileAndPath, bool required, out bool attached)
        {
            builtIn = CPlusPlusCodeProvider.isAssemblyBuiltIn(assemblyFileAndPath);
            attachedAssembly = CPlusPlusCodeProvider.getBuiltInAssembly(assemblyFileAndPath);
            if (attachedAssembly != null)
            {
                fullName = attachedAssembly.FullName;
                assemblyName = attachedAssembly.GetName().Name;
                this.required = required;
                attached = true;
                return;
            }
            attached = false;
        }

        /// <summary>
        /// Sets up a built-in entry known only by name and path; no assembly is attached until
        /// attemptAttach supplies one.
        /// </summary>
        internal Assembly_Info(string name, string path)
        {
            builtIn = true;
            fullName = path;
            assemblyName = name;
        }

        /// <summary>
        /// A call on a non-built-in instance does nothing, so its Attached stays false whatever
        /// assembly is passed.
        /// </summary>
        internal void attemptAttach(Assembly a)
        {
            if (builtIn == true)
            {
                attachedAssembly = a;
                builtInSet = true;
            }
        }

        /// <summary>
        /// Reports builtInSet rather than attachedAssembly != null, so an instance the first
        /// constructor attached still reads false here.
        /// </summary>
        internal bool Attached
        {
            get { return builtInSet; }
        }

        internal string Name
        {
            get { return assemblyName; }
        }

        internal string Path
        {
            get { return fullName; }
        }

        #region Public Interface

        /// <summary>
        /// Runs in two stages: the bare type name must first be in dictAllDelegateTypeNames, then
        /// the full name is checked exactly and finally against every stored full name with
        /// doTypesMatch. If the bare name is missing, no full-name scan takes place.
        /// </summary>
        internal bool ContainsGenericDelegate(string fullTypeNameWithGenerics)
        {
            string typeName = TypeNameUtil.getTypeNameFromTypeWithGenerics(fullTypeNameWithGenerics);
            if (dictAllDelegateTypeNames.ContainsKey(typeName))
            {
                if (dictAllDelegateFullTypeNames.ContainsKey(fullTypeNameWithGenerics))
                {
                    return true;
                }

                // The fallback is a linear scan that stops at the first key doTypesMatch accepts,
                // in dictionary enumeration order.
                foreach (string s in dictAllDelegateFullTypeNames.Keys)
                {
                    if (CSSUtil.doTypesMatch(fullTypeNameWithGenerics, s))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Same search as the overload above, but it also reports which stored key matched;
        /// foundFullName is "" whenever the result is false.
        /// </summary>
        internal bool ContainsGenericDelegate(string fullTypeNameWithGenerics, out string foundFullName)
        {
            foundFullName = "";
            string typeName = TypeNameUtil.getTypeNameFromTypeWithGenerics(fullTypeNameWithGenerics);
            if (dictAllDelegateTypeNames.ContainsKey(typeName))
            {
                if (dictAllDelegateFullTypeNames.ContainsKey(fullTypeNameWithGenerics))
                {
                    foundFullName = fullTypeNameWithGenerics;
                    return true;
                }

                foreach (string s in dictAllDelegateFullTypeNames.Keys)
                {
                    if (CSSUtil.doTypesMatch(fullTypeNameWithGenerics, s))
                    {
                        // Returns the stored key rather than the caller's spelling, so callers get
                        // the form that was registered.
                        foundFullName = s;
                        return true;
                    }
                }
            }
            return false;
        }

        internal bool ContainsStructMethod(string fullTypeNameWithGenerics, string methodName)
        {
            return collAllMethods.ContainsStructMethod(fullTypeNameWithGenerics, methodName);
        }

        internal bool ContainsStructMethodName(string methodName)
        {
            return collAllMethods.ContainsStructMethodName(methodName);
        }

        internal bool ContainsMethod(string fullTypeNameWithGenerics, string methodName)
        {
            return collAllMethods.ContainsMethod(fullTypeNameWithGenerics, methodName);
        }

        internal bool ContainsMethodName(string methodName)
        {
            return collAllMethods.ContainsMethodName(methodName);
        }

        /// <summary>
        /// All four count getters return 0 for an unknown name instead of throwing, so a member
        /// that was never seen reads the same as one with no public occurrences.
        /// </summary>
        internal int GetValuePropertyCount(string name)
        {
            if (dictAllValueProperties.ContainsKey(name))
            {
                return dictAllValueProperties[name];
            }
            return 0;
        }

        internal int GetNonValuePropertyCount(string name)
        {
            if (dictAllNonValueProperties.ContainsKey(name))
            {
                return dictAllNonValueProperties[name];
            }
            return 0;
        }

        internal int GetValueMethodCount(string name)
        {
            if (dictAllValueMethods.ContainsKey(name))
            {
                return dictAllValueMethods[name];
            }
            return 0;
        }

        internal int GetNonValueMethodCount(string name)
        {
            if (dictAllNonValueMethods.ContainsKey(name))
            {
                return dictAllNonValueMethods[name];
            }
            return 0;
        }

        internal bool ResolveMemberAccess(string typeName, string memberName, ref string code, string currentClassName, out bool isStatic)
        {
            return collAllMethods.ResolveMemberAccess(typeName, memberName, ref code, currentClassName, out isStatic);
        }

        /// <summary>
        /// Tries an exact key hit first, then a linear doTypesMatch scan over every registered
        /// interface key; the first match wins.
        /// </summary>
        internal bool ContainsInterface(string fullTypeNameWithGenerics)
        {
            if (dictAllInterfaceImplementations.ContainsKey(fullTypeNameWithGenerics))
            {
                return true;
            }

            foreach (string key in dictAllInterfaceImplementations.Keys)
            {
                if (CSSUtil.doTypesMatch(fullTypeNameWithGenerics, key))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Testing for Possible Events

        /// <summary>
        /// Forwards to CodeEventConverter with false as the first argument. It supplies this
        /// instance's interface table plus a callback that returns every matching interface key.
        /// </summary>
        internal bool TestForEvent(string fullTypeNameWithGenerics, string possibleEventName, string attachingClassType, int bkttickPos, List<string> usingNamespaces, string typeName, out string redirectedClassName, out string eventName, bool useDefaultParamInForMissingParamInNames)
        {
            return CodeEventConverter.TestForEvent(false, fullTypeNameWithGenerics, possibleEventName, attachingClassType, bkttickPos, usingNamespaces, typeName, out redirectedClassName, out eventName, useDefaultParamInForMissingParamInNames, new CodeEventConverter.InterfaceKeysForPossiblyUnqualifiedName(getPossibleInterfaceKeysForPossiblyUnqualifiedName), dictAllInterfaceImplementations);
        }

        /// <summary>
        /// Same delegation as TestForEvent, limited to one type and without the namespace and
        /// position arguments.
        /// </summary>
        internal bool TestForEventOnType(string fullTypeNameWithGenerics, string possibleEventName, out string redirectedClassName, bool useDefaultParamInForMissingParamInNames)
        {
            return CodeEventConverter.TestForEventOnType(false, fullTypeNameWithGenerics, possibleEventName, out redirectedClassName, useDefaultParamInForMissingParamInNames, new CodeEventConverter.InterfaceKeysForPossiblyUnqualifiedName(getPossibleInterfaceKeysForPossiblyUnqualifiedName), dictAllInterfaceImplementations);
        }

        /// <summary>
        /// Collects every interface key that doTypesMatch accepts, in enumeration order; the list
        /// is empty when none match.
        /// </summary>
        private List<string> getPossibleInterfaceKeysForPossiblyUnqualifiedName(string fullTypeNameWithGenerics)
        {
            List<string> ret = new List<string>();
            foreach (string key in dictAllInterfaceImplementations.Keys)
            {
                if (CSSUtil.doTypesMatch(fullTypeNameWithGenerics, key) == true)
                {
                    ret.Add(key);
                }
            }
            return ret;
        }
        #endregion

        #region Extract Other CS Assembly Data

        /// <summary>
        /// First extraction pass: registers each exported type's identity and kind, without
        /// members.
        /// </summary>
        internal void ExtractAssemblyDataAsRequired()
        {
            string errorMessage;
            try
            {
                // With no attached assembly there is nothing to reflect over, so the pass ends
                // silently.
                if (attachedAssembly == null)
                {
                    return;
                }

                // The outer catch covers GetExportedTypes itself failing, and the inner catch
                // keeps one bad type from stopping the rest.
                Type[] attachedTypes = attachedAssembly.GetExportedTypes();
                foreach (Type t in attachedTypes)
                {
                    // Checked before each type, so a stop request leaves the remaining types
                    // unregistered without reporting an error.
                    if (CodeToCPlusPlusTranslatorOutput.stopParsing == true) return;

                    try
                    {
                        ExtractTypeDataFromType(t);
                    }
                    catch (Exception e)
                    {
                        errorMessage = "Could not extract types for " + fullName + " / Type Failed: " + t.FullName + " / Exception: " + e.Message;
                        // Failures in built-in assemblies, or during a silent run, are dropped
                        // without any message.
                        if (builtIn == false && CPlusPlusCodeProvider.silentRun == false)
                        {
                            CodeToCPlusPlusTranslatorOutput.printWarningMessage(errorMessage);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                errorMessage = "Could not extract types for " + fullName + ".  Exception: " + e.Message;
                if (builtIn == false && CPlusPlusCodeProvider.silentRun == false)
                {
                    CodeToCPlusPlusTranslatorOutput.printWarningMessage(errorMessage);
                }
            }
        }

        /// <summary>
        /// Second extraction pass. For each type it applies the same two filters as
        /// ExtractTypeDataFromType, then records members under the cast class if there is one, then
        /// under the type's own name. For interfaces it also records the members of every inherited
        /// interface.
        /// </summary>
        internal void ExtractMembersOfEachTypeWithCastToSmallestClass()
        {
            string errorMessage;
            try
            {
                if (attachedAssembly == null)
                {
                    return;
                }

                Type[] attachedTypes = attachedAssembly.GetExportedTypes();
                foreach (Type t in attachedTypes)
                {
                    if (CodeToCPlusPlusTranslatorOutput.stopParsing == true) return;

                    try
                    {
                        // Name exclusion applies only to non-built-in assemblies; built-in types
                        // are never filtered by shouldTypeBeExcluded here.
                        if (builtIn == false && CPlusPlusCodeProvider.shouldTypeBeExcluded(t.Name) == true)
                        {
                            continue;
                        }

                        string baseClassName;
                        string prefaceNamespace;

                        CPlusPlusCodeProvider.getBaseClassFromType(t, out baseClassName, out prefaceNamespace);
                        // An empty prefaceNamespace means getBaseClassFromType gave no usable
                        // name, and the first pass skipped the type too.
                        if (prefaceNamespace.Length == 0)
                        {
                            continue;
                        }

                        string simpleReturnType;
                        string baseSimpleReturnType;
                        CPlusPlusCodeProvider.getSimpleClassTypeFromType(t, out simpleReturnType, out baseSimpleReturnType);

                        string simpleNamespaceType = t.Namespace;
                        string castClassName;
                        string castFullName;
                        // Only required assemblies get the cast-class registration. The first pass
                        // never adds the cast type, so it is added here. A type handled this way
                        // has its public members counted twice in the count dictionaries.
                        if (required == true && CPlusPlusCodeProvider.getSimpleClassTypeFromCastClass(t, baseClassName, prefaceNamespace, out castClassName, out castFullName) == true)
                        {
                            collAllMethods.AddType(castFullName, castClassName, t.IsGenericType);
                            ExtractMembersOfType(t,
                                castClassName,
                                castFullName,
                                simpleReturnType,
                                baseSimpleReturnType,
                                simpleNamespaceType,
                                false);
                        }

                        ExtractMembersOfType(t,
                            baseClassName,
                            prefaceNamespace,
                            simpleReturnType,
                            baseSimpleReturnType,
                            simpleNamespaceType,
                            false);

                        // Reflection's GetInterfaces returns every interface a type inherits,
                        // directly or indirectly. Their members are stored under this interface's
                        // own baseClassName and prefaceNamespace, so lookups on the derived
                        // interface find them.
                        if (t.IsInterface == true)
                        {
                            foreach (Type inheritedInterface in t.GetInterfaces())
                            {
                                ExtractMembersOfType(inheritedInterface,
                                    baseClassName,
                                    prefaceNamespace,
                                    simpleReturnType,
                                    baseSimpleReturnType,
                                    simpleNamespaceType,
                                    true);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // The per-type catch lets extraction continue with the next type after one
                        // fails.
                        errorMessage = "Could not extract members for " + fullName + " / Type Failed: " + t.FullName + " / Exception: " + e.Message;
                        if (builtIn == false && CPlusPlusCodeProvider.silentRun == false)
                        {
                            CodeToCPlusPlusTranslatorOutput.printWarningMessage(errorMessage);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                errorMessage = "Could not extract members for " + fullName + ".  Exception: " + e.Message;
                if (builtIn == false && CPlusPlusCodeProvider.silentRun == false)
                {
                    CodeToCPlusPlusTranslatorOutput.printWarningMessage(errorMessage);
                }
            }
        }

        /// <summary>
        /// Registers one type: its type entry, its kind (enum, struct, or class or interface), base
        /// types and events, then its name and namespace in ExistingTypes and TypeDefinitions.
        /// </summary>
        private void ExtractTypeDataFromType(Type t)
        {
            if (builtIn == false && CPlusPlusCodeProvider.shouldTypeBeExcluded(t.Name) == true)
            {
                return;
            }

            string baseClassName;
            string prefaceNamespace;
            CPlusPlusCodeProvider.getBaseClassFromType(t, out baseClassName, out prefaceNamespace);
            if (prefaceNamespace.Length == 0)
            {
                return;
            }

            // Every type that passes both filters is added here, including primitive value types,
            // which get no further kind-specific registration.
            collAllMethods.AddType(prefaceNamespace, baseClassName, t.IsGenericType);

            if (t.IsEnum)
            {
                collAllMethods.AddEnum(prefaceNamespace, baseClassName);
            }
            else if (t.IsValueType && !t.IsPrimitive)
            {
                collAllMethods.AddStruct(prefaceNamespace, baseClassName);
                collAllMethods.AddBaseTypes(t, baseClassName, prefaceNamespace, required);
            }
            else if (t.IsInterface || t.IsClass)
            {
                // String is treated as a class but gets no base types or event redirects.
                if (baseClassName != "String")
                {
                    collAllMethods.AddBaseTypes(t, baseClassName, prefaceNamespace, required);
                    EventInfo[] events = t.GetEvents();
                    if (events != null && events.Length > 0)
                    {
                        string handlerTypeName;
                        string handlerNamespace;
                        string handlerFullName;
                        // Each public event is recorded under its own name, with its handler type,
                        // for later use by TryConvertEventAttachment.
                        foreach (EventInfo e in events)
                        {
                            CPlusPlusCodeProvider.getTypeNameAndNamespace(e.EventHandlerType, out handlerTypeName, out handlerNamespace, out handlerFullName);
                            eventRedirects.Add(new EventRedirect(prefaceNamespace, handlerTypeName, handlerNamespace), e.Name);
                        }
                    }
                }
            }

            string simpleNameType;
            string simpleNamespaceType;
            // Takes the simple name by cutting the namespace and one separator off
            // prefaceNamespace: with namespace "System.IO" (9 characters) and prefaceNamespace
            // "System.IO.File", Substring(10) gives "File". If prefaceNamespace is shorter than
            // that, Substring throws and the caller's per-type catch reports it.
            if (t.Namespace != null && t.Namespace.Length > 0)
            {
                simpleNamespaceType = t.Namespace;
                simpleNameType = prefaceNamespace.Substring(simpleNamespaceType.Length + 1);
            }
            else
            {
                // Types in the global namespace use the whole prefaceNamespace as their simple
                // name.
                simpleNamespaceType = "";
                simpleNameType = prefaceNamespace;
            }

            ExistingTypes.AddNameAndNamespace(simpleNamespaceType, simpleNameType);

            // Built-in types go to the built-in registry; others go through addTypeDefinition with
            // the remaining text arguments left empty.
            if (builtIn == true)
            {
                TypeDefinitions.addBuiltInTypeDefinition(simpleNamespaceType, simpleNameType, t.IsEnum);
            }
            else
            {
                TypeDefinitions.addTypeDefinition(simpleNamespaceType, "", simpleNameType, "", "", t.IsEnum);
            }
        }

        /// <summary>
        /// Records one type's methods, properties and fields under baseClassName. For a delegate it
        /// adds the name to the delegate sets, and for an interface that is not inherited it builds
        /// an InterfaceImplementation of member signatures.
        /// </summary>
        private void ExtractMembersOfType(Type t,
                                          string baseClassName,
                                          string prefaceNamespace,
                                          string simpleReturnType,
                                          string baseSimpleReturnType,
                                          string simpleNamespaceType,
                                          bool isInheritedInterface)
        {
            foreach (MethodInfo m in t.GetMethods(CPlusPlusCodeProvider.memberBindingFlags))
            {
                if (CPlusPlusCodeProvider.shouldMethodBeSkipped(m) == true)
                {
                    continue;
                }

                // Excluded method names are dropped, with one exception that keeps
                // Convert.ToString available.
                if (CPlusPlusCodeProvider.excludedMethodNames.ContainsKey(m.Name) == true && !(m.Name == "ToString" && baseClassName == "Convert"))
                {
                    continue;
                }

                // Unlike properties and fields, method names go through shouldTypeBeExcluded even
                // for built-in assemblies. IsSpecialName drops accessors such as get_X, add_X and
                // remove_X, and operator methods.
                if (CPlusPlusCodeProvider.shouldTypeBeExcluded(m.Name) == true || m.IsSpecialName == true)
                {
                    continue;
                }

                string methodName;
                // Any name reported as a keyword of either language is stored with a leading '@',
                // so lookups must use that escaped form.
                if (KeywordUtil.isCSharpKeyword(m.Name) || KeywordUtil.isCPlusPlusKeyword(m.Name))
                {
                    methodName = "@" + m.Name;
                }
                else
                {
                    methodName = m.Name;
                }

                // Only family and family-or-assembly count as protected; any other method that the
                // binding flags return is treated as public.
                bool isProtected = m.IsFamily || m.IsFamilyOrAssembly;
                string returnTypeString = m.ReturnType.ToString();
                // Reflection prints void as "System.Void", which marks methods with no return
                // value.
                bool hasReturnValue = returnTypeString != "System.Void";

                string returnTypeName;
                string returnNamespace;
                string returnFullName;
                if (hasReturnValue)
                {
                    CPlusPlusCodeProvider.getTypeNameAndNamespace(m.ReturnType, out returnTypeName, out returnNamespace, out returnFullName);
                }
                else
                {
                    // For void methods the type name stays "System.Void" and the namespace and
                    // full name are empty.
                    returnTypeName = returnTypeString;
                    returnNamespace = "";
                    returnFullName = "";
                }

                ParameterInfo[] parameters = m.GetParameters();
                string cppReturnType = collAllMethods.getCPlusPlusType(returnTypeName);
                Type[] genericArguments = m.GetGenericArguments();
                // Finds the return type among the method's own generic arguments; void methods get
                // -1.
                int genericDeclarationPos = hasReturnValue ? GenericsUtil.getGenericArgumentPosition(genericArguments, returnTypeName) : -1;

                // GenericParameterPosition is valid only for generic parameters, so other return
                // types pass -1.
                ReferencedMember method = new ReferencedMember(MemberKind.Methods, methodName, returnTypeName, isProtected, m.IsStatic, prefaceNamespace, t.IsGenericType, false, returnNamespace, returnFullName, cppReturnType, createParameterList(parameters), m.ReturnType.IsGenericParameter ? m.ReturnType.GenericParameterPosition : -1, genericDeclarationPos);
                collAllMethods.AddMethod(baseClassName, method, m.IsAbstract);

                // Only public, non-void methods other than ToString are counted. For example, two
                // types that each have a public int Count() leave dictAllValueMethods["Count"] at
                // 2, while a protected method reaches AddMethod only.
                if (isProtected == false && hasReturnValue == true && methodName != "ToString")
                {
                    collAllMethods.AddPublicMember(method);
                    Dictionary<string, int> counts = m.ReturnType.IsValueType ? dictAllValueMethods : dictAllNonValueMethods;
                    if (counts.ContainsKey(methodName))
                    {
                        counts[methodName] = counts[methodName] + 1;
                    }
                    else
                    {
                        counts.Add(methodName, 1);
                    }
                }
            }

            // Indexers named "Item" are always skipped; "ItemOf" is skipped only when
            // hasItemOfIndexer reports one for this type.
            bool skipItemOf = CPlusPlusCodeProvider.hasItemOfIndexer(prefaceNamespace);
            foreach (PropertyInfo p in t.GetProperties(CPlusPlusCodeProvider.memberBindingFlags))
            {
                if (p.Name == "Item")
                {
                    continue;
                }

                if (skipItemOf && p.Name == "ItemOf")
                {
                    continue;
                }

                if (builtIn == false && CPlusPlusCodeProvider.shouldTypeBeExcluded(p.Name) == true)
                {
                    continue;
                }

                // Static, protected and abstract status come from the accessor that
                // getPropertyAccessor picks, and properties with no accessor are left out.
                MethodInfo accessor = CPlusPlusCodeProvider.getPropertyAccessor(p);
                if (accessor == null)
                {
                    continue;
                }

                string propertyName;
                if (KeywordUtil.isCSharpKeyword(p.Name) || KeywordUtil.isCPlusPlusKeyword(p.Name))
                {
                    propertyName = "@" + p.Name;
                }
                else
                {
                    propertyName = p.Name;
                }

                bool isStatic = accessor.IsStatic;
                bool isProtected = accessor.IsFamily || accessor.IsFamilyOrAssembly;
                string propertyTypeName;
                string propertyNamespace;
                string propertyFullName;
                CPlusPlusCodeProvider.getTypeNameAndNamespace(p.PropertyType, out propertyTypeName, out propertyNamespace, out propertyFullName);
                string cppPropertyType = collAllMethods.getCPlusPlusType(propertyTypeName);

                // Properties pass p.CanWrite and a null parameter list; the generic position is
                // set only when the property type is itself a generic parameter.
                ReferencedMember property = new ReferencedMember(MemberKind.Properties, propertyName, propertyTypeName, isProtected, isStatic, prefaceNamespace, t.IsGenericType, p.CanWrite, propertyNamespace, propertyFullName, cppPropertyType, null, p.PropertyType.IsGenericParameter ? p.PropertyType.GenericParameterPosition : -1, -1);
                collAllMethods.AddProperty(baseClassName, property, accessor.IsAbstract);

                // Public properties go into the public-member list, the name index used for
                // conversion and the count tables; protected ones are stored only through
                // AddProperty.
                if (isProtected == false)
                {
                    collAllMethods.AddPublicMember(property);
                    propertiesByName.Add(property, propertyName);
                    Dictionary<string, int> counts = p.PropertyType.IsValueType ? dictAllValueProperties : dictAllNonValueProperties;
                    if (counts.ContainsKey(propertyName))
                    {
                        counts[propertyName] = counts[propertyName] + 1;
                    }
                    else
                    {
                        counts.Add(propertyName, 1);
                    }
                }
            }

            // Fields and delegate detection apply only to non-interface types.
            if (t.IsInterface == false)
            {
                foreach (FieldInfo f in t.GetFields(CPlusPlusCodeProvider.memberBindingFlags))
                {
                    if (CPlusPlusCodeProvider.shouldFieldBeSkipped(f) == true)
                    {
                        continue;
                    }

                    if (builtIn == false && CPlusPlusCodeProvider.shouldTypeBeExcluded(f.Name) == true)
                    {
                        continue;
                    }

                    string fieldName;
                    if (KeywordUtil.isCSharpKeyword(f.Name) || KeywordUtil.isCPlusPlusKeyword(f.Name))
                    {
                        fieldName = "@" + f.Name;
                    }
                    else
                    {
                        fieldName = f.Name;
                    }

                    // Fields are counted in the property tables before their access level is
                    // checked, so protected fields raise the counts too, unlike protected methods
                    // and properties.
                    Dictionary<string, int> counts = f.FieldType.IsValueType ? dictAllValueProperties : dictAllNonValueProperties;
                    if (counts.ContainsKey(fieldName))
                    {
                        counts[fieldName] = counts[fieldName] + 1;
                    }
                    else
                    {
                        counts.Add(fieldName, 1);
                    }

                    string fieldTypeName;
                    string fieldNamespace;
                    string fieldFullName;
                    CPlusPlusCodeProvider.getTypeNameAndNamespace(f.FieldType, out fieldTypeName, out fieldNamespace, out fieldFullName);
                    bool isProtected = f.IsFamily || f.IsFamilyOrAssembly;
                    string cppFieldType = collAllMethods.getCPlusPlusType(fieldTypeName);

                    ReferencedMember field = new ReferencedMember(MemberKind.Fields, fieldName, fieldTypeName, isProtected, f.IsStatic, prefaceNamespace, t.IsGenericType, false, fieldNamespace, fieldFullName, cppFieldType, null, f.FieldType.IsGenericParameter ? f.FieldType.GenericParameterPosition : -1, -1);
                    // Every field that passes the filters is stored; only non-protected ones are
                    // also added as public members.
                    collAllMethods.AddField(baseClassName, field);
                    if (isProtected == false)
                    {
                        collAllMethods.AddPublicMember(field);
                    }
                }

                // A type counts as a delegate when its simple class type is MulticastDelegate or
                // its own base class name is Delegate. It is added to both sets once, and repeat
                // keys are ignored.
                if (simpleReturnType == "MulticastDelegate" || baseClassName == "Delegate")
                {
                    if (dictAllDelegateTypeNames.ContainsKey(baseClassName) == false)
                    {
                        dictAllDelegateTypeNames.Add(baseClassName, null);
                    }
                    if (dictAllDelegateFullTypeNames.ContainsKey(prefaceNamespace) == false)
                    {
                        dictAllDelegateFullTypeNames.Add(prefaceNamespace, null);
                    }
                }
            }

            // One record is built per interface key: inherited-interface calls and keys already
            // present are skipped, including the second registration of an interface that has a
            // cast class.
            if (t.IsInterface == true && isInheritedInterface == false)
            {
                // Generic interfaces get a trailing "`" on both the dictionary key and the
                // implementation name.
                string genericSuffix = t.IsGenericType ? "`" : "";
                if (dictAllInterfaceImplementations.ContainsKey(prefaceNamespace + genericSuffix) == false)
                {
                    Type[] interfaces = t.GetInterfaces();
                    List<InterfaceReference> baseInterfaces = new List<InterfaceReference>();
                    for (int i = 0; i < interfaces.Length; i++)
                    {
                        string interfaceName;
                        string interfaceNamespace;
                        // Reflection can return a null FullName for generic types that contain
                        // open type parameters, so the bare Name is used there with no namespace.
                        if (interfaces[i].FullName == null)
                        {
                            interfaceName = interfaces[i].Name;
                            interfaceNamespace = "";
                        }
                        else
                        {
                            string rawNamespace;
                            string interfaceFullName;
                            CPlusPlusCodeProvider.getTypeNameAndNamespace(interfaces[i], out interfaceName, out rawNamespace, out interfaceFullName);
                            if (rawNamespace.Length > 0)
                            {
                                interfaceNamespace = TypeNameUtil.toCPlusPlusNamespace(rawNamespace);
                            }
                            else
                            {
                                interfaceNamespace = "";
                            }
                        }

                        // The back-tick is re-added only when removeGenericBackTick changed the
                        // name. An interface whose name matches the one being built is left out of
                        // its own base list.
                        string simpleInterfaceName = interfaces[i].IsGenericType ? CPlusPlusCodeProvider.removeGenericBackTick(interfaceName) : interfaceName;
                        string backTick = simpleInterfaceName != interfaceName ? "`" : "";
                        if (simpleInterfaceName + backTick != baseClassName + genericSuffix)
                        {
                            baseInterfaces.Add(new InterfaceReference(simpleInterfaceName + backTick, interfaceNamespace));
                        }
                    }

                    InterfaceImplementation implementation = new InterfaceImplementation(baseClassName + genericSuffix, baseInterfaces);

                    // The record lists the interface's events, then its method signatures, then
                    // its properties.
                    EventInfo[] events = t.GetEvents(CPlusPlusCodeProvider.memberBindingFlags);
                    for (int i = 0; i < events.Length; i++)
                    {
                        implementation.AddEvent(events[i].Name);
                    }

                    MethodInfo[] methods = t.GetMethods(CPlusPlusCodeProvider.memberBindingFlags);
                    for (int i = 0; i < methods.Length; i++)
                    {
                        // Accessor and other special-name methods are skipped here, just as in the
                        // member loop above, so properties enter only through the property loop.
                        if (CPlusPlusCodeProvider.shouldMethodBeSkipped(methods[i]) == true || methods[i].IsSpecialName == true)
                        {
                            continue;
                        }

                        string interfaceMethodName;
                        if (KeywordUtil.isCSharpKeyword(methods[i].Name) || KeywordUtil.isCPlusPlusKeyword(methods[i].Name))
                        {
                            interfaceMethodName = "@" + methods[i].Name;
                        }
                        else
                        {
                            interfaceMethodName = methods[i].Name;
                        }

                        int parameterCount;
                        string parameterTypes = "";
                        ParameterInfo[] methodParameters = methods[i].GetParameters();
                        // A null parameter array is treated as zero parameters.
                        if (methodParameters == null)
                        {
                            parameterCount = 0;
                        }
                        else
                        {
                            parameterCount = methodParameters.Length;
                            for (int j = 0; j < methodParameters.Length; j++)
                            {
                                // Parameter types are joined with no separator; '&' from ref and
                                // out is stripped, generic arity collapses to "`", and generic
                                // parameters become "T". For example (ref int a, List<T> b) gives
                                // "Int32" plus "List`", that is "Int32List`".
                                string parameterTypeName = methodParameters[j].ParameterType.Name.TrimEnd('&');
                                int tickPos = StringUtil.safeIndexOf(parameterTypeName, "`");
                                // A back-tick in the last position is left as it is, so a name
                                // already in collapsed form is not cut again.
                                if (tickPos > -1 && tickPos != parameterTypeName.Length - 1)
                                {
                                    parameterTypeName = parameterTypeName.Substring(0, tickPos).Trim() + "`";
                                }

                                if (methodParameters[j].ParameterType.IsGenericParameter)
                                {
                                    parameterTypes += "T";
                                }
                                else
                                {
                                    parameterTypes += parameterTypeName;
                                }
                            }
                        }

                        string interfaceReturnType;
                        // Return types are shortened the same way, but a trailing '&' is not
                        // stripped from them.
                        if (methods[i].ReturnType.IsGenericParameter)
                        {
                            interfaceReturnType = "T";
                        }
                        else
                        {
                            interfaceReturnType = methods[i].ReturnType.Name;
                            int tickPos = StringUtil.safeIndexOf(interfaceReturnType, "`");
                            if (tickPos > -1 && tickPos != interfaceReturnType.Length - 1)
                            {
                                interfaceReturnType = interfaceReturnType.Substring(0, tickPos).Trim() + "`";
                            }
                        }

                        implementation.AddMember(interfaceMethodName, parameterCount, parameterTypes, interfaceReturnType);
                    }

                    // Properties are stored as zero-parameter members with empty parameter types
                    // and a collapsed type name. Unlike methods, their names are not '@'-escaped.
                    PropertyInfo[] properties = t.GetProperties(CPlusPlusCodeProvider.memberBindingFlags);
                    for (int i = 0; i < properties.Length; i++)
                    {
                        string propertyTypeName = properties[i].PropertyType.Name;
                        int tickPos = StringUtil.safeIndexOf(propertyTypeName, "`");
                        if (tickPos > -1 && tickPos != propertyTypeName.Length - 1)
                        {
                            propertyTypeName = propertyTypeName.Substring(0, tickPos).Trim() + "`";
                        }
                        implementation.AddMember(properties[i].Name, 0, "", propertyTypeName);
                    }

                    dictAllInterfaceImplementations.Add(prefaceNamespace + genericSuffix, implementation);
                }
            }
        }

        /// <summary>
        /// Returns null for a null array; otherwise gives one definition per parameter, with both
        /// position values set to -1.
        /// </summary>
        private List<ParameterDefinition> createParameterList(ParameterInfo[] parameters)
        {
            if (parameters == null)
            {
                return null;
            }

            List<ParameterDefinition> ret = new List<ParameterDefinition>();
            string parameterTypeName;
            string parameterNamespace;
            string parameterFullName;
            foreach (ParameterInfo p in parameters)
            {
                CPlusPlusCodeProvider.getTypeNameAndNamespace(p.ParameterType, out parameterTypeName, out parameterNamespace, out parameterFullName);
                ret.Add(new ParameterDefinition(parameterTypeName, parameterFullName, parameterNamespace, -1, -1));
            }
            return ret;
        }
        #endregion

        #region Code Conversion

        /// <summary>
        /// Tries each registered property with this name and accepts the first one whose
        /// FindMemberAccess result, searched from position - 1, lands exactly on position. Nothing
        /// is rewritten unless a match is found.
        /// </summary>
        internal bool TryConvertPropertyAccess(ref string code, bool isAssignment, string currentClassName, string propertyName, int position, List<string> usingNamespaces, ref int offset, StringBuilder output)
        {
            // When the settings turn property conversion off, the method returns false at once and
            // the code is left unchanged.
            if (ConversionSettings.skipPropertyConversion)
            {
                return false;
            }

            List<ReferencedMember> properties = propertiesByName.GetByKey(propertyName);
            if (properties != null)
            {
                foreach (ReferencedMember property in properties)
                {
                    string foundType;
                    string foundNamespace;
                    int endPos;
                    int genericPos;
                    // The search uses the property's own class, static flag and generic flag, so
                    // two same-named properties on different types are told apart by where the
                    // parser resolves them.
                    int foundPos = CodeParser.FindMemberAccess(code, property.Name, SearchScope.Global, position - 1, property.IsStatic, property.ClassName, property.TypeIsGeneric, "", true, out foundType, out foundNamespace, currentClassName, out endPos, out genericPos, parseOptions, false, isAssignment, builtIn ? AssemblySource.BuiltIn : AssemblySource.Referenced);
                    if (foundPos == position)
                    {
                        // The access is rewritten first; ConvertPropertyAccess updates foundPos by
                        // ref, and ReturnTypeConverter then uses that updated position.
                        PropertyConverter.ConvertPropertyAccess(ref code, property.Name, ref foundPos, ref endPos, foundType, usingNamespaces, ref offset, output, CodeEventConverter.isEventStatement(code));
                        ReturnTypeConverter.ConvertReturnType(ref code, property.Name, foundPos, true, property.ReturnType, ref genericPos);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Works like TryConvertPropertyAccess but for events. A redirect matches only when
        /// FindEventAccess returns exactly position, and its handler type and namespace drive the
        /// rewrite.
        /// </summary>
        internal bool TryConvertEventAttachment(ref string code, bool isAssignment, List<string> usingNamespaces, int lineNumber, string currentClassName, string eventName, int position)
        {
            List<EventRedirect> redirects = eventRedirects.GetByKey(eventName);
            if (redirects != null)
            {
                foreach (EventRedirect redirect in redirects)
                {
                    string foundType;
                    int foundPos;
                    int endPos;
                    if (CodeParser.FindEventAccess(code, eventName, SearchScope.Global, position - 1, false, redirect.ClassName, false, "", out foundType, currentClassName, out foundPos, out endPos, false, isAssignment, builtIn ? AssemblySource.BuiltIn : AssemblySource.Referenced) == position)
                    {
                        EventConverter.ConvertEventAttachment(ref code, eventName, foundType, usingNamespaces, lineNumber, endPos, redirect.HandlerType, redirect.HandlerNamespace);
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion

        #region Member Lookup

        /// <summary>
        /// The member lookups from here on pass straight through to collAllMethods, so they see
        /// only what the extraction passes stored.
        /// </summary>
        internal bool ContainsMember(string fullTypeNameWithGenerics, string memberName)
        {
            return collAllMethods.ContainsMember(fullTypeNameWithGenerics, memberName);
        }

        internal List<MemberDefinition> GetMembers(string fullTypeNameWithGenerics, string memberName)
        {
            return collAllMethods.GetMembers(fullTypeNameWithGenerics, memberName);
        }

        internal List<MemberDefinition> GetMembersByName(string memberName)
        {
            return collAllMethods.GetMembersByName(memberName);
        }

        internal bool ContainsType(string name)
        {
            return collAllMethods.ContainsType(name);
        }

        internal bool ContainsField(string fullTypeNameWithGenerics, string fieldName)
        {
            return collAllMethods.ContainsField(fullTypeNameWithGenerics, fieldName);
        }

        internal bool ContainsField(string fullTypeNameWithGenerics, string fieldName, out string foundFullType)
        {
            return collAllMethods.ContainsField(fullTypeNameWithGenerics, fieldName, out foundFullType);
        }

        internal string GetMemberType(string fullTypeNameWithGenerics, string memberName, bool isStatic)
        {
            return collAllMethods.GetMemberType(fullTypeNameWithGenerics, memberName, isStatic);
        }

        /// <summary>
        /// Passes this instance's builtIn flag along, so the derivation check can treat built-in
        /// and referenced assemblies differently.
        /// </summary>
        internal bool IsDerivedFrom(string typeName, string baseTypeName, string namespaceName)
        {
            return collAllMethods.IsTypeDerivedFrom(typeName, baseTypeName, namespaceName, builtIn);
        }

        internal string GetMemberReturnType(string typeName, string memberName, ref string code, string currentClassName, bool checkBaseTypes)
        {
            return collAllMethods.GetMemberReturnType(typeName, memberName, ref code, currentClassName, checkBaseTypes);
        }

        /// <summary>
        /// All three out values come from collAllMethods; the boolean result reports whether a
        /// return type was found.
        /// </summary>
        internal bool TryGetMemberReturnType(string typeName, string memberName, ref string code, string currentClassName, out string returnType, out string returnNamespace, out string returnFullName, bool checkBaseTypes)
        {
            return collAllMethods.TryGetMemberReturnType(typeName, memberName, ref code, currentClassName, out returnType, out returnNamespace, out returnFullName, checkBaseTypes);
        }
        #endregion
    }
}
