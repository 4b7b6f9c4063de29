using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

/// <summary>
/// The two tables of .NET library types the converter knows (the C# table CSharpTypes and the Visual
/// Basic table VisualBasicTypes). Both read every kind of type (classes, interfaces, delegates, structures
/// and enums) of the framework assemblies the program itself runs on, so they give the same
/// answers; the callers ask either or both. A short name is resolved through the namespaces that
/// the converted source imports.
/// </summary>
internal static class LibraryTypeTables
{
    internal static readonly LibraryTypeTable CSharpTypes = new LibraryTypeTable();
    internal static readonly LibraryTypeTable VisualBasicTypes = new LibraryTypeTable();

    /// <summary>
    /// Forgets every type name looked up so far, in both tables; the imported namespaces stay.
    /// </summary>
    internal static void ClearLookups()
    {
        CSharpTypes.ClearLookups();
        VisualBasicTypes.ClearLookups();
    }

    internal class LibraryTypeTable
    {
        private static readonly Assembly[] libraryAssemblies = new Assembly[]
        {
            typeof(object).Assembly,
            typeof(Uri).Assembly,
            typeof(System.Linq.Enumerable).Assembly,
            typeof(System.Drawing.Point).Assembly,
            typeof(System.Windows.Forms.Form).Assembly
        };

        private static readonly string[] defaultNamespaces = new string[] { "System", "System.Collections.Generic" };

        /// <summary>
        /// Shared by both tables: the namespaces imported by the source being converted.
        /// </summary>
        private static readonly List<string> importedNamespaces = new List<string>();
        /// <summary>
        /// Shared by both tables: the aliases of the source's using directives ("using A = B;"),
        /// alias to target.
        /// </summary>
        private static readonly Dictionary<string, string> importedAliases = new Dictionary<string, string>();
        private readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();
        private readonly Dictionary<Type, List<IndexerInfo>> indexersByType = new Dictionary<Type, List<IndexerInfo>>();

        internal LibraryTypeTable()
        {
        }

        /// <summary>
        /// Prepares both tables for a new source: when reset is true the namespaces of the previous
        /// source are dropped, then the namespaces of the source's using directives are added.
        /// </summary>
        internal void ReadSourceImports(bool reset, string source, bool unused)
        {
            if (reset)
            {
                importedNamespaces.Clear();
                importedAliases.Clear();
            }
            // Names looked up before may resolve differently with the new namespaces.
            LibraryTypeTables.ClearLookups();
            if (source == null)
            {
                return;
            }
            foreach (string sourceLine in source.Split('\n'))
            {
                string trimmed = sourceLine.Trim();
                if (trimmed.StartsWith("using ", StringComparison.Ordinal) && trimmed.EndsWith(";", StringComparison.Ordinal) && trimmed.IndexOf('=') > -1 && trimmed.IndexOf('(') == -1)
                {
                    // "using Alias = Target;" names an alias, not an imported namespace.
                    int equalsIndex = trimmed.IndexOf('=');
                    string alias = trimmed.Substring(6, equalsIndex - 6).Trim();
                    string target = trimmed.Substring(equalsIndex + 1, trimmed.Length - equalsIndex - 2).Trim();
                    if (alias.Length > 0 && target.Length > 0)
                    {
                        importedAliases[alias] = target;
                    }
                    continue;
                }
                if (!trimmed.StartsWith("using ", StringComparison.Ordinal) || !trimmed.EndsWith(";", StringComparison.Ordinal) || trimmed.IndexOf('=') > -1 || trimmed.IndexOf('(') > -1)
                {
                    continue;
                }
                string namespaceName = trimmed.Substring(6, trimmed.Length - 7).Trim();
                if (namespaceName.StartsWith("static ", StringComparison.Ordinal))
                {
                    continue;
                }
                if (namespaceName.Length > 0 && !importedNamespaces.Contains(namespaceName))
                {
                    importedNamespaces.Add(namespaceName);
                }
            }
        }

        /// <summary>
        /// The namespaces named by the using directives of the source being converted.
        /// </summary>
        internal static List<string> ImportedNamespaces
        {
            get
            {
                return importedNamespaces;
            }
        }

        /// <summary>
        /// The aliases of the source's using directives, alias to target.
        /// </summary>
        internal static Dictionary<string, string> ImportedAliases
        {
            get
            {
                return importedAliases;
            }
        }

        /// <summary>
        /// Forgets every type looked up so far; the imported namespaces stay until the next source.
        /// </summary>
        internal void _g56()
        {
            ClearLookups();
        }

        internal void ClearLookups()
        {
            typesByName.Clear();
            indexersByType.Clear();
        }

        /// <summary>
        /// True when the type (by full or short name) is in this table.
        /// </summary>
        internal bool ContainsType(string typeName, string shortName)
        {
            return FindType(typeName) != null || (shortName != null && shortName.Length > 0 && FindType(shortName) != null);
        }

        /// <summary>
        /// The indexers of the type, or null when the type is unknown or has none.
        /// </summary>
        internal List<IndexerInfo> FindIndexers(string typeName, string shortName)
        {
            List<IndexerInfo> indexers = GetIndexers(typeName);
            if (indexers == null && shortName != null && shortName.Length > 0)
            {
                indexers = GetIndexers(shortName);
            }
            return indexers;
        }

        /// <summary>
        /// The indexers of the type, or null when the type is unknown or has none.
        /// </summary>
        internal List<IndexerInfo> GetIndexers(string typeName)
        {
            Type type = FindType(typeName);
            if (type == null)
            {
                return null;
            }
            List<IndexerInfo> indexers;
            if (!indexersByType.TryGetValue(type, out indexers))
            {
                indexers = new List<IndexerInfo>();
                foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    ParameterInfo[] indexParameters = property.GetIndexParameters();
                    if (indexParameters.Length == 0)
                    {
                        continue;
                    }
                    bool hasParamArray = indexParameters[indexParameters.Length - 1].IsDefined(typeof(ParamArrayAttribute), false);
                    int genericPosition = property.PropertyType.IsGenericParameter ? property.PropertyType.GenericParameterPosition : -1;
                    indexers.Add(new IndexerInfo(property.Name, indexParameters.Length, indexParameters.Length, GetTypeName(property.PropertyType), genericPosition, hasParamArray));
                }
                indexersByType.Add(type, indexers);
            }
            return indexers.Count > 0 ? indexers : null;
        }

        /// <summary>
        /// Rewrites the handlers attached to or removed from events of library types
        /// ("timer.Elapsed += OnElapsed;") through the catalogues of the framework and referenced
        /// types (AssemblyTypeTable.ConvertEventHandlerAssignment). Native C++ has no .NET events, so there the line is left as it is.
        /// </summary>
        internal void ConvertEventHandlerAssignments(ref string line, bool isDeclaration, List<string> lines, int lineIndex, string className)
        {
            if (Language.ConversionController.IsNative)
            {
                return;
            }
            int dotIndex = -1;
            while ((dotIndex = StringFunctions.IndexOfOutsideLiterals(line, '.', dotIndex + 1)) > -1)
            {
                string eventName = StringFunctions.FirstIdentifier(line.Substring(dotIndex + 1));
                if (eventName.Length > 0 && !AssemblyTypeHelper.CoreAssemblyTypes.ConvertEventHandlerAssignment(ref line, isDeclaration, lines, lineIndex, className, eventName, dotIndex))
                {
                    AssemblyTypeHelper.ReferencedAssemblyTypes.ConvertEventHandlerAssignment(ref line, isDeclaration, lines, lineIndex, className, eventName, dotIndex);
                }
            }
        }

        /// <summary>
        /// True for a value type (structure or enum) of this table.
        /// </summary>
        internal bool IsValueType(string typeName)
        {
            Type type = FindType(typeName, true);
            return type != null && type.IsValueType;
        }

        /// <summary>
        /// True for an enum of this table.
        /// </summary>
        internal bool IsEnum(string typeName)
        {
            Type type = FindType(typeName);
            return type != null && type.IsEnum;
        }

        /// <summary>
        /// True for a structure (a value type that is no enum) of this table: with IsValueType it tells
        /// the library types that live on the stack (CSharpSource.IsFrameworkType).
        /// </summary>
        internal bool _g80(string typeName)
        {
            Type type = FindType(typeName, true);
            return type != null && type.IsValueType && !type.IsEnum;
        }

        /// <summary>
        /// True for a structure (a value type that is no enum) of this table.
        /// </summary>
        internal bool IsStructure(string typeName)
        {
            Type type = FindType(typeName, true);
            return type != null && type.IsValueType && !type.IsEnum;
        }

        internal bool IsDelegateType(string typeName)
        {
            string fullName;
            return IsDelegateType(typeName, out fullName);
        }

        /// <summary>
        /// True for a delegate type of this table (as IsDelegate), the library half of
        /// CSharpSource.IsDelegateType after the source's own delegates; fullName is its
        /// namespace-qualified name without type arguments.
        /// </summary>
        internal bool IsDelegateType(string typeName, out string fullName)
        {
            fullName = "";
            Type type = FindType(typeName);
            if (type == null || !IsDelegate(typeName))
            {
                return false;
            }
            fullName = GetTypeName(type);
            return true;
        }

        internal bool IsInterface(string typeName)
        {
            Type type = FindType(typeName);
            return type != null && type.IsInterface;
        }

        internal bool IsAbstractClass(string typeName)
        {
            Type type = FindType(typeName);
            return type != null && type.IsClass && type.IsAbstract && !type.IsSealed;
        }

        internal bool IsSealedClass(string typeName)
        {
            Type type = FindType(typeName);
            return type != null && type.IsClass && type.IsSealed && !type.IsAbstract && !typeof(Delegate).IsAssignableFrom(type);
        }

        internal bool _g97(string typeName)
        {
            return IsStructure(typeName);
        }

        internal bool IsDelegate(string typeName)
        {
            Type type = FindType(typeName);
            return type != null && typeof(Delegate).IsAssignableFrom(type) && type != typeof(Delegate) && type != typeof(MulticastDelegate);
        }

        /// <summary>
        /// True when the type is in this table; qualifiedName is its namespace-qualified name.
        /// </summary>
        internal bool IsLibraryType(string typeName, out string qualifiedName)
        {
            qualifiedName = "";
            Type type = FindType(typeName);
            if (type == null)
            {
                return false;
            }
            qualifiedName = GetTypeName(type);
            return true;
        }

        /// <summary>
        /// True when the type is in this table; isQualified tells whether the name was given
        /// namespace-qualified (as its full name).
        /// </summary>
        internal bool IsLibraryType(string typeName, out bool isQualified)
        {
            string qualifiedName;
            bool found = IsLibraryType(typeName, out qualifiedName);
            string name = found ? typeName.Trim().Replace("::", ".") : "";
            int angleIndex = name.IndexOf('<');
            if (angleIndex > -1)
            {
                name = name.Substring(0, angleIndex).Trim();
            }
            if (name.StartsWith("global.", StringComparison.Ordinal))
            {
                name = name.Substring(7);
            }
            isQualified = found && name.IndexOf('.') > -1 && name.TrimEnd('`') == qualifiedName;
            return found;
        }

        /// <summary>
        /// True when the library type or one of its bases (base classes and interfaces) has a
        /// method of this name with parameterCount parameters whose parameter and return
        /// signatures fit. The signatures are written as the declarations registry writes them:
        /// the .NET type name without namespace, a backtick for a generic type and the array
        /// brackets ("Int32", "List`", "String[]", "Void"); a library parameter of a generic
        /// parameter type fits any signature. foundType is the qualified name of the type that
        /// declares the method, foundTypeArgs the type arguments of a constructed base that
        /// declares it (else ""). Library types never list themselves as a base, so
        /// ignoreCurrentTypeName has nothing to skip here.
        /// </summary>
        internal bool HasMethod(string typeName, string typeArguments, string memberName, int parameterCount, List<string> parameterSignatures, string returnSignature, out string foundType, out string foundTypeArguments, bool ignoreCurrentTypeName)
        {
            foundType = "";
            foundTypeArguments = "";
            Type type = FindType(typeName);
            if (type == null || memberName == null)
            {
                return false;
            }
            foreach (Type candidate in TypeAndBases(type))
            {
                foreach (MethodInfo method in candidate.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly))
                {
                    if (method.Name != memberName)
                    {
                        continue;
                    }
                    ParameterInfo[] parameters = method.GetParameters();
                    if (parameters.Length != parameterCount)
                    {
                        continue;
                    }
                    bool fits = SignatureFits(returnSignature, method.ReturnType);
                    if (fits && parameterSignatures != null && parameterSignatures.Count == parameters.Length)
                    {
                        for (int i = 0; i < parameters.Length; i++)
                        {
                            if (!SignatureFits(parameterSignatures[i], parameters[i].ParameterType))
                            {
                                fits = false;
                                break;
                            }
                        }
                    }
                    if (fits)
                    {
                        foundType = GetTypeName(candidate);
                        foundTypeArguments = candidate == type ? "" : GetTypeArgumentNames(candidate);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// True when the library type or one of its bases (base classes and interfaces) has a
        /// property, field or event of this name; foundType is the qualified name of the type
        /// that declares it.
        /// </summary>
        internal bool HasPropertyFieldOrEvent(string typeName, string memberName, out string foundType, bool ignoreCurrentTypeName)
        {
            foundType = "";
            Type type = FindType(typeName);
            if (type == null || memberName == null)
            {
                return false;
            }
            foreach (Type candidate in TypeAndBases(type))
            {
                if (candidate.GetMember(memberName, MemberTypes.Property | MemberTypes.Field | MemberTypes.Event, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly).Length > 0)
                {
                    foundType = GetTypeName(candidate);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The type, its base classes, then every interface it implements or inherits.
        /// </summary>
        private static List<Type> TypeAndBases(Type type)
        {
            List<Type> types = new List<Type>();
            for (Type current = type; current != null; current = current.BaseType)
            {
                types.Add(current);
            }
            foreach (Type implemented in type.GetInterfaces())
            {
                if (!types.Contains(implemented))
                {
                    types.Add(implemented);
                }
            }
            return types;
        }

        /// <summary>
        /// The type arguments of a constructed generic type, qualified and comma-separated, or "".
        /// </summary>
        private static string GetTypeArgumentNames(Type type)
        {
            if (!type.IsGenericType || type.IsGenericTypeDefinition)
            {
                return "";
            }
            List<string> names = new List<string>();
            foreach (Type argument in type.GetGenericArguments())
            {
                names.Add(GetTypeName(argument));
            }
            return string.Join(", ", names.ToArray());
        }

        /// <summary>
        /// True when a registry signature ("Int32", "List`", "T[]") fits the library type. An
        /// empty signature, or a library type built on a generic parameter, fits anything.
        /// </summary>
        private static bool SignatureFits(string signature, Type type)
        {
            if (signature == null || signature.Trim().Length == 0 || type.ContainsGenericParameters)
            {
                return true;
            }
            if (type.IsByRef)
            {
                type = type.GetElementType();
            }
            string arraySuffix = "";
            while (type.IsArray)
            {
                arraySuffix = "[" + new string(',', type.GetArrayRank() - 1) + "]" + arraySuffix;
                type = type.GetElementType();
            }
            string name = type.Name;
            int arityIndex = name.IndexOf('`');
            if (arityIndex > -1)
            {
                name = name.Substring(0, arityIndex + 1);
            }
            string written = signature.Trim().Replace("::", ".");
            int bracketIndex = written.IndexOf('[');
            string writtenSuffix = bracketIndex > -1 ? written.Substring(bracketIndex).Replace(" ", "") : "";
            string writtenName = bracketIndex > -1 ? written.Substring(0, bracketIndex) : written;
            int dotIndex = writtenName.LastIndexOf('.');
            if (dotIndex > -1)
            {
                writtenName = writtenName.Substring(dotIndex + 1);
            }
            return writtenName == name && writtenSuffix == arraySuffix;
        }

        /// <summary>
        /// Rewrites the uses of public instance properties of library types on variables
        /// ("sb.Capacity"; a type of the source of the same name is no library type) as the user
        /// properties are rewritten (SourceDeclarationRegistry): a read becomes the getter call, an assignment the
        /// setter call when the property has a public setter (an assignment to a read-only
        /// property is left as it is), and ++/-- on a property is expanded first.
        /// </summary>
        internal void ConvertPropertyAccesses(ref string line, bool isDeclaration, string className, List<string> lines, ref int insertIndex, StringBuilder output)
        {
            int dotIndex = -1;
            while ((dotIndex = StringFunctions.IndexOfOutsideLiterals(line, '.', dotIndex + 1)) > -1)
            {
                if (dotIndex == 0 || dotIndex == line.Length - 1)
                {
                    continue;
                }
                int position = dotIndex + 1;
                string propertyName = StringFunctions.FirstIdentifier(line.Substring(position));
                if (propertyName.Length == 0)
                {
                    continue;
                }
                string qualifier = CodeHelper.GetQualifierBefore(line, position);
                string typeName, typeArguments, arraySuffix;
                if (qualifier.Length == 0 || !SourceDeclarationRegistry.GetVariableType(qualifier, out typeName, out typeArguments, out arraySuffix) || arraySuffix.Length > 0)
                {
                    continue;
                }
                // A type of the source itself hides a library type of the same name.
                if (cs2cpp_ClassesStructsInterfaces.ClassEntryExists(typeName))
                {
                    continue;
                }
                PropertyInfo property = FindInstanceProperty(FindType(typeName, true), propertyName);
                if (property == null)
                {
                    continue;
                }
                int start = OrdinalStringExtensions.LastIndexOfOrdinal(line, qualifier, dotIndex);
                StatementConversion.ConvertPropertyIncrement(ref line, propertyName, ref position, ref start, qualifier, lines, ref insertIndex, output, ConvertCSharpToCPlusPlus.CSharpConverter.IsControlStatement(line));
                int end = position + propertyName.Length;
                Functions.ReplacePropertyAtPosition(ref line, propertyName, position, true, property.GetSetMethod() != null, ref end);
                dotIndex = position;
            }
        }

        /// <summary>
        /// The public instance property (not an indexer) of the type or its bases with this name,
        /// or null.
        /// </summary>
        private static PropertyInfo FindInstanceProperty(Type type, string propertyName)
        {
            if (type == null)
            {
                return null;
            }
            foreach (Type candidate in TypeAndBases(type))
            {
                foreach (PropertyInfo property in candidate.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    if (property.Name == propertyName && property.GetIndexParameters().Length == 0)
                    {
                        return property;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// True for a static class of this table.
        /// </summary>
        internal bool IsStaticClass(string typeName)
        {
            Type type = FindType(typeName);
            return type != null && type.IsClass && type.IsAbstract && type.IsSealed;
        }

        private static string GetTypeName(Type type)
        {
            string name = type.IsGenericParameter ? type.Name : (type.FullName ?? type.Name);
            int arityIndex = name.IndexOf('`');
            if (arityIndex > -1)
            {
                name = name.Substring(0, arityIndex);
            }
            return name.Replace('+', '.');
        }

        private Type FindType(string typeName)
        {
            return FindType(typeName, false);
        }

        /// <summary>
        /// Finds a public library type by its qualified or short name (type arguments, array
        /// brackets and a trailing '^' or '*' are ignored). With ofValue the name is the type of a
        /// variable or value, which a static class never is: a name without type arguments then
        /// passes a static class by ("KeyValuePair" and "Nullable" name static classes too) and
        /// finds the generic type of that name.
        /// </summary>
        private Type FindType(string typeName, bool ofValue)
        {
            if (typeName == null)
            {
                return null;
            }
            string name = typeName.Trim().Replace("::", ".").TrimEnd('^', '*', '&', ' ');
            int angleIndex = name.IndexOf('<');
            int arityCount = 0;
            if (angleIndex > -1)
            {
                arityCount = 1;
                int depth = 0;
                for (int i = angleIndex; i < name.Length; i++)
                {
                    if (name[i] == '<')
                        depth++;
                    else if (name[i] == '>')
                        depth--;
                    else if (name[i] == ',' && depth == 1)
                        arityCount++;
                }
                name = name.Substring(0, angleIndex).Trim();
            }
            int bracketIndex = name.IndexOf('[');
            if (bracketIndex > -1)
            {
                name = name.Substring(0, bracketIndex).Trim();
            }
            if (name.StartsWith("global.", StringComparison.Ordinal))
            {
                name = name.Substring(7);
            }
            // The registry marks a generic type without its arguments by a trailing backtick
            // ("IList`"); the generic arities are then tried as for any name without arguments.
            name = name.TrimEnd('`');
            if (name.Length == 0)
            {
                return null;
            }
            string key = name + "`" + arityCount + (ofValue ? " value" : "");
            Type type;
            if (!typesByName.TryGetValue(key, out type))
            {
                type = ResolveType(name, arityCount, ofValue);
                typesByName.Add(key, type);
            }
            return type;
        }

        private Type ResolveType(string name, int arityCount, bool ofValue)
        {
            List<string> candidates = new List<string>();
            candidates.Add(name);
            foreach (string namespaceName in importedNamespaces)
            {
                candidates.Add(namespaceName + "." + name);
            }
            foreach (string namespaceName in defaultNamespaces)
            {
                candidates.Add(namespaceName + "." + name);
            }
            foreach (string candidate in candidates)
            {
                Type type = FindLibraryType(candidate, arityCount, ofValue);
                if (type != null)
                {
                    return type;
                }
            }
            return null;
        }

        private static Type FindLibraryType(string qualifiedName, int arityCount, bool ofValue)
        {
            // A name without type arguments may still name a generic type ("List" in
            // "List.Enumerator" style references), so the non-generic name is tried first and
            // then the generic names up to four type parameters.
            List<string> clrNames = new List<string>();
            if (arityCount > 0)
            {
                clrNames.Add(qualifiedName + "`" + arityCount);
            }
            else
            {
                clrNames.Add(qualifiedName);
                for (int arity = 1; arity <= 4; arity++)
                {
                    clrNames.Add(qualifiedName + "`" + arity);
                }
            }
            foreach (string clrName in clrNames)
            {
                foreach (Assembly assembly in libraryAssemblies)
                {
                    Type type = assembly.GetType(clrName, false);
                    if (type == null)
                    {
                        // A nested type is reached through '+' in its CLR name.
                        int dotIndex = clrName.LastIndexOf('.');
                        if (dotIndex > 0)
                        {
                            type = assembly.GetType(clrName.Substring(0, dotIndex) + "+" + clrName.Substring(dotIndex + 1), false);
                        }
                    }
                    if (type != null && (type.IsPublic || type.IsNestedPublic) && !(ofValue && type.IsAbstract && type.IsSealed))
                    {
                        return type;
                    }
                }
            }
            return null;
        }
    }
}
