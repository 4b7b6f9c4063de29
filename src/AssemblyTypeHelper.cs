/*
 * Loads and caches assemblies for a project conversion, resolves names the runtime cannot bind,
 * turns reflection types and parameter defaults into source-text names, writes one output file per
 * recorded type, and rewrites constructs such as nameof, interpolated strings and Marshal.SizeOf.
 * The static constructor seeds _loadedAssemblies and hooks OnAssemblyResolve. LoadAssembly,
 * LoadFromGac and that handler all add to the same dictionary, so a repeated request under a
 * stored key needs no new load. GetTypeNames builds names through ParseGenericTypeName and
 * StripGenericArity and memoizes each Type in _typeNameCache.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;
using Language;

/// <summary>
/// Provides assembly information for the project conversion.
/// </summary>
internal static class AssemblyTypeHelper
{
    #region Fields

    /// <summary>
    /// Maps an assembly name string to its loaded Assembly, but the keys are not all of one form.
    /// The static constructor and LoadFromGac store full names. LoadAssembly stores the text it was
    /// asked for, which may be a simple name or a file path. OnAssemblyResolve stores the requested
    /// name even when a different version was loaded. Lookups such as GetLoadedAssembly are exact
    /// key matches.
    /// </summary>
    private static Dictionary<string, Assembly> _loadedAssemblies = new Dictionary<string, Assembly>();
    
    /// <summary>
    /// Types from the project's referenced assembly files, filled through LoadReferencedAssembly
    /// and LoadReferencedAssemblyFile and consulted by IsKnownType; ResetReferencedAssemblyTypes
    /// swaps in an empty table.
    /// </summary>
    internal static AssemblyTypeTable ReferencedAssemblyTypes = new AssemblyTypeTable();
    /// <summary>
    /// Types of the core framework assemblies, also consulted by IsKnownType; nothing in this class
    /// replaces it.
    /// </summary>
    internal static CoreAssemblyTypeTable CoreAssemblyTypes = new CoreAssemblyTypeTable();

    /// <summary>
    /// Runs once, before the first use of the class. The resolve handler is attached before the
    /// assemblies already in the app domain are recorded. Anything loaded later through this class
    /// is added to _loadedAssemblies by whichever loader found it.
    /// </summary>
    static AssemblyTypeHelper()
    {
        // Handle assemblies that the default resolution process can't find.
        AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);

        // Record all the assemblies currently loaded in this app domain.
        foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            _loadedAssemblies.Add(a.FullName, a);
    }

    #endregion

    #region Methods

    internal static void ResetReferencedAssemblyTypes()
    {
        // Only the referenced-types table is renewed. CoreAssemblyTypes and the _loadedAssemblies
        // cache keep their contents, so assemblies already loaded stay resolvable.
        ReferencedAssemblyTypes = new AssemblyTypeTable();
    }

    #region Events

    // When an assembly can't be resolved by the default assembly resolution process, this custom process is used.
    private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs e)
    {
        string assemblyName;
        int index;

        // The requested display name is looked up exactly as given. A name that differs from a
        // stored key only in version or spacing falls through to the hint-path and redirect steps.
        if (_loadedAssemblies.ContainsKey(e.Name))
            return _loadedAssemblies[e.Name];

        // The custom assembly resolution will first try the recorded path of the assembly.

        if (ProjectFileReferences.HintPaths.Count > 0)
        {
            index = e.Name.IndexOf(',');

            if (index > -1)
                assemblyName = e.Name.Substring(0, index).TrimEnd();
            else
                assemblyName = e.Name;

            // The recorded path must exist on disk and must differ from the path currently being
            // loaded. Otherwise the handler moves on to the binding-redirect step rather than
            // failing here.
            if (ProjectFileReferences.HintPaths.TryGetValue(assemblyName, out string assemblyPath) && assemblyPath != _lastLoadFromPath && File.Exists(assemblyPath))
            {
                // _lastLoadFromPath is set before LoadFrom. If LoadFrom raises AssemblyResolve
                // again for a name recorded with the same path, the check above skips this branch,
                // so the handler does not recurse forever.
                _lastLoadFromPath = assemblyPath;

                // Nest this try-finally inside so that the _lastLoadFromPath setting is reset (if an exception occurs in the LoadFrom).
                try
                {
                    Assembly a = Assembly.LoadFrom(assemblyPath);

                    if (a != null)
                    {
                        // The assembly is cached under the requested name, not its own full name,
                        // so the same request is answered from the cache next time.
                        if (!_loadedAssemblies.ContainsKey(e.Name))
                            _loadedAssemblies.Add(e.Name, a);

                        return a;
                    }
                }
                finally { _lastLoadFromPath = ""; }
            }
        }

        // Then try loading the assembly with the version recorded for it.

        if (e.Name != _lastLoadName && ProjectFileReferences.BindingRedirectVersions.Count > 0 && IsFullyQualifiedAssemblyName(e.Name))
        {
            // The redirect step needs a fully qualified name. It is skipped when e.Name is the
            // rewritten name this handler is already loading, which stops Assembly.Load from
            // re-entering it without end.
            index = e.Name.IndexOf(',');

            if (index > -1)
            {
                assemblyName = e.Name.Substring(0, index).TrimEnd();

                if (ProjectFileReferences.BindingRedirectVersions.ContainsKey(assemblyName))
                {
                    int versionStart = OrdinalStringExtensions.IndexOfOrdinal(e.Name, "Version=");

                    if (versionStart > -1)
                    {
                        // If no comma follows the version, Version is the last component and no
                        // rewritten name is built.
                        int versionEnd = e.Name.IndexOf(',', versionStart);

                        if (versionEnd > -1)
                        {
                            string version = ProjectFileReferences.BindingRedirectVersions[assemblyName];
                            string assemblyFullName = e.Name.Substring(0, versionStart) + "Version=" + version + e.Name.Substring(versionEnd);

                            // Set before the load, so a nested AssemblyResolve for the same
                            // rewritten name fails the e.Name check above. The finally clears it
                            // whether or not Assembly.Load throws, and an exception still
                            // propagates out of the handler.
                            _lastLoadName = assemblyFullName;

                            // Nest this try-finally inside so that the _lastLoadName setting is reset (if an exception occurs in the Load).
                            try
                            {
                                Assembly a = Assembly.Load(assemblyFullName);

                                if (a != null)
                                {
                                    if (!_loadedAssemblies.ContainsKey(e.Name))
                                        _loadedAssemblies.Add(e.Name, a);

                                    return a;
                                }
                            }
                            finally { _lastLoadName = ""; }
                        }
                    }
                }
            }
        }

        // Returning null tells the runtime this handler could not supply the assembly, so the
        // original load fails.
        return null;
    }

    #endregion

    internal static string LastAssemblyResolutionFolder
    {
        // Stored as a per-user setting under LastAssemblyFolderKey; an empty string comes back
        // when nothing has been saved.
        get { return DorbevoSettings.GetUserValue(LastAssemblyFolderKey, ""); }
        set { DorbevoSettings.SetUserValue(LastAssemblyFolderKey, value); }
    }
    private const string LastAssemblyFolderKey = "Last Assembly Resolution Folder";
    /// <summary>
    /// Path passed to the in-progress Assembly.LoadFrom in OnAssemblyResolve, or empty when no such
    /// load is running.
    /// </summary>
    private static string _lastLoadFromPath = "";

    /// <summary>
    /// Rewritten full name passed to the in-progress Assembly.Load in OnAssemblyResolve, or empty
    /// when no such load is running.
    /// </summary>
    private static string _lastLoadName = "";
    /// <summary>
    /// LoadFromGac searches these in this order, so an MSIL build of an assembly is found before a
    /// bit-specific one.
    /// </summary>
    private static string[] _gacFolders = new string[] { "GAC_MSIL", "GAC_64", "GAC_32" };
    /// <summary>
    /// Names of the members every type inherits from System.Object, exposed through
    /// ObjectMemberNames.
    /// </summary>
    private static readonly HashSet<string> _objectMemberNames = new HashSet<string> { "GetType", "GetHashCode", "ToString", "ReferenceEquals", "Equals", "MemberwiseClone" };
    /// <summary>
    /// Memo for GetTypeNames: each Type is parsed once, and later calls copy the stored parts.
    /// Entries are never removed.
    /// </summary>
    private static Dictionary<Type, TypeNameParts> _typeNameCache = new Dictionary<Type, TypeNameParts>();

    /// <summary>
    /// Records always-used collection types from the .NET Framework.
    /// </summary>
    private static readonly HashSet<string> _frameworkCollectionTypes = new HashSet<string> { "System.Xml.XmlAttributeCollection", "System.Xml.XmlNodeList", "System.Security.Cryptography.Xml.ReferenceList", "System.Security.Cryptography.Xml.EncryptionPropertyCollection" };

    /// <summary>
    /// Determines whether or not the project is using the .NET Framework assumed environment.
    /// </summary>
    internal static bool UsesAssumedFrameworkEnvironment(string projectText)
    {
        // The assumed environment is used when the project text isn't a VisualStudioProject file.
        if (StringFunctions.IndexOfOutsideLiterals(projectText, @"<VisualStudioProject", 0, true, false, false) == -1)
            return true;

        return false;
    }

    internal static bool IsExcludedAssembly(string assemblyName)
    {
        // These are ordinal prefix tests, so case matters: "Microsoft.Build.Tasks" is excluded but
        // "microsoft.build" is not. The application's own product name is excluded as a prefix.
        // Any name containing "CSharp" anywhere, such as "Microsoft.CSharp", is excluded too.
        return OrdinalStringExtensions.StartsWithOrdinal(assemblyName, "Microsoft.VisualStudio") ||
            OrdinalStringExtensions.StartsWithOrdinal(assemblyName, "vshost") ||
            OrdinalStringExtensions.StartsWithOrdinal(assemblyName, "Microsoft.Build") ||
            OrdinalStringExtensions.StartsWithOrdinal(assemblyName, App.ProductName) ||
            assemblyName.Contains("CSharp");
    }

    internal static Assembly GetLoadedAssembly(string assemblyName)
    {
        // This is an exact-key lookup only. Unlike LoadFromGac, it does not match a simple name
        // against stored full names, so "System.Xml" finds nothing when only the full name was
        // stored.
        if (_loadedAssemblies.ContainsKey(assemblyName))
            return _loadedAssemblies[assemblyName];

        return null;
    }

    internal static Assembly LoadFromGac(string assemblyName, string gacRoot, string version, bool is32Bit)
    {
        // An empty or excluded name yields null without touching the file system.
        if (assemblyName.Length == 0)
            return null;

        if (IsExcludedAssembly(assemblyName))
            return null;

        foreach (string loadedName in _loadedAssemblies.Keys)
        {
            if (loadedName == assemblyName || OrdinalStringExtensions.StartsWithOrdinal(loadedName, assemblyName + ","))
                return _loadedAssemblies[loadedName];
        }

        Assembly assembly = null;

        try
        {
            for (int i = 0; i < _gacFolders.Length; i++)
            {
                // A 32-bit request never looks in GAC_64, and a 64-bit request never looks in
                // GAC_32.
                if (is32Bit && _gacFolders[i] == "GAC_64")
                    continue;

                if (!is32Bit && _gacFolders[i] == "GAC_32")
                    continue;

                // Builds gacRoot\GAC_MSIL\assemblyName (or the bit-specific folder); each version
                // of the assembly sits in its own subfolder below it.
                string assemblyFolder = gacRoot + "\\" + _gacFolders[i] + "\\" + assemblyName;

                if (!Directory.Exists(assemblyFolder))
                    continue;

                string[] versionFolders = Directory.GetDirectories(assemblyFolder);

                if (versionFolders == null || versionFolders.Length < 1)
                    continue;

                string versionFolder = "";

                if (versionFolders.Length > 1 && version.Length > 0)
                {
                    foreach (string candidate in versionFolders)
                    {
                        if (assemblyName == "Microsoft.VisualBasic.Compatibility")
                        {
                            if (version == "4.0.0.0" && candidate.Contains("10.0.0.0"))
                            {
                                versionFolder = candidate;
                                break;
                            }
                        }
                        else if (candidate.Contains(version))
                        {
                            versionFolder = candidate;
                            break;
                        }
                    }
                }

                // With no match, or only one folder, the first folder Directory.GetDirectories
                // returned is used.
                if (versionFolder.Length == 0)
                    versionFolder = versionFolders[0];

                // The file must be named after the assembly with a .dll extension. If it is
                // missing, the next GAC folder is tried.
                string assemblyPath = versionFolder + "\\" + assemblyName + ".dll";

                if (File.Exists(assemblyPath))
                {
                    assembly = Assembly.LoadFrom(assemblyPath);
                    break;
                }
            }
        }
        catch (Exception) { }

        // Any I/O or load exception above is swallowed and leaves assembly null. A loaded assembly
        // is cached under its own full name, so the simple-name scan at the top finds it next
        // time.
        if (assembly != null && !_loadedAssemblies.ContainsKey(assembly.FullName))
            _loadedAssemblies.Add(assembly.FullName, assembly);

        return assembly;
    }

    internal static Assembly LoadAssembly(string assemblyName)
    {
        // Empty or excluded names return null. The cache check uses the exact requested text,
        // which is also the key the result is stored under at the end.
        if (assemblyName.Length == 0)
            return null;

        if (IsExcludedAssembly(assemblyName))
            return null;

        if (_loadedAssemblies.ContainsKey(assemblyName))
            return _loadedAssemblies[assemblyName];

        Assembly assembly = null;

        try
        {
            // Three forms are handled: a fully qualified display name; a file path, meaning any
            // name containing a slash or backslash; and otherwise a simple name.
            if (IsFullyQualifiedAssemblyName(assemblyName))
            {
                try
                {
                    // A failure of the strict load is ignored here so the partial-name load below
                    // gets a chance.
                    assembly = Assembly.Load(assemblyName);
                }
                catch { }

                if (assembly == null)
                {
                    string simpleName = GetSimpleAssemblyName(assemblyName);

                    assembly = Assembly.LoadWithPartialName(simpleName);
                }
            }
            else if (assemblyName.Contains("\\") || assemblyName.Contains("/"))
            {
                // A missing file leaves the result null, with no error or message.
                if (File.Exists(assemblyName))
                    assembly = Assembly.LoadFrom(assemblyName);
            }
            else
                assembly = Assembly.LoadWithPartialName(assemblyName);
        }
        catch (Exception ex)
        {
            // Any exception from the loads that was not caught above ends here. The message goes
            // to a message box or the console unless the user chose to bypass resolution dialogs,
            // and null is returned.
            if (!BypassAssemblyResolutionDialogs)
                AppUI.DisplayToMessageBoxOrConsole("Assembly loading failed for " + assemblyName + " with exception: " + ex.Message);
        }

        // Cached under the requested text, which may be a path or simple name rather than the
        // assembly's full name.
        if (assembly != null && !_loadedAssemblies.ContainsKey(assemblyName))
            _loadedAssemblies.Add(assemblyName, assembly);

        return assembly;
    }

    internal static bool LoadReferencedAssembly(string assemblyPath, bool option)
    {
        // Returns exactly what the referenced-types table reports for loading the file.
        if (ReferencedAssemblyTypes.LoadAssemblyFile(assemblyPath, option))
            return true;

        return false;
    }

    internal static void LoadReferencedAssemblyFile(string assemblyPath, string assemblyName, List<UnresolvedAssemblyReference> unresolved, out bool fileExists, bool option)
    {
        // A missing file only sets fileExists to false. No unresolved entry is added in that case,
        // so the caller decides what to do.
        if (File.Exists(assemblyPath))
        {
            fileExists = true;

            if (!ReferencedAssemblyTypes.LoadAssemblyFile(assemblyPath, option))
            {
                // A file that exists but fails to load is recorded with only its assembly name
                // set.
                UnresolvedAssemblyReference failure = new UnresolvedAssemblyReference();
                failure.AssemblyName = assemblyName;
                unresolved.Add(failure);
            }
        }
        else
            fileExists = false;
    }

    internal static bool IsFullyQualifiedAssemblyName(string assemblyName)
    {
        // A plain substring test for the three component keys. Their values and order are not
        // checked, so any name containing all three words counts.
        return assemblyName.Contains("Version") && assemblyName.Contains("Culture") && assemblyName.Contains("PublicKeyToken");
    }

    internal static string GetSimpleAssemblyName(string assemblyName)
    {
        int index = assemblyName.IndexOf(',');

        if (index > -1)
            return assemblyName.Substring(0, index).TrimEnd();

        return assemblyName;
    }

    internal static string StripGenericArity(string typeName)
    {
        try
        {
            // Null gives an empty string rather than an exception.
            if (typeName == null)
                return "";

            // "System.Collections.Generic.List`1" and "List`1[System.Int32]" both lose everything
            // from the backtick on, giving "System.Collections.Generic.List" and "List". "A+B" has
            // no backtick and becomes "A.B".
            int tickIndex = typeName.IndexOf('`');

            if (tickIndex > -1)
            {
                int bracketIndex = typeName.IndexOf('[', tickIndex);

                // When an argument list follows, only the text between the backtick and '[' is
                // checked. A '+' or '.' there means a nested type name follows the arity, as in
                // "Outer`1+Inner[[...]]", and the result is an empty string.
                if (bracketIndex > -1)
                {
                    string arity = typeName.Substring(tickIndex + 1, bracketIndex - tickIndex - 1);

                    if (arity.IndexOf('+') > -1 || arity.IndexOf('.') > -1)
                        return "";
                }
                else if (typeName.Substring(tickIndex).IndexOf('+') > -1 || typeName.Substring(tickIndex).IndexOf('.') > -1)
                    return "";

                // Nested-type '+' separators before the backtick become dots.
                return typeName.Substring(0, tickIndex).TrimEnd().Replace('+', '.');
            }

            return typeName.Replace('+', '.');
        } catch (Exception ex) { throw ex; }
    }

    /// <summary>
    /// Splits a reflection-style generic name into a dotted display name, a C#-style angle-bracket
    /// argument list and the arity of its last segment, recursing into each type argument. For
    /// "System.Collections.Generic.Dictionary`2[System.String,System.Int32]" the results are
    /// "System.Collections.Generic.Dictionary", "&lt;System.String, System.Int32&gt;" and 2. A name
    /// lacking either a '[' or a backtick only has '+' turned into dots.
    /// </summary>
    private static void ParseGenericTypeName(string typeName, out string resultName, out string resultGenericParams, out int resultGenericCount)
    {
        // Outputs start empty, so every early return (an unmatched bracket or an argument count
        // mismatch) leaves no name and no parameters.
        resultName = "";
        resultGenericParams = "";
        resultGenericCount = 0;

        try
        {
            int startSquareBracket = typeName.IndexOf('[');

            if (startSquareBracket > -1 && typeName.IndexOf('`') > -1)
            {
                int endSquareBracket = StringFunctions.FindClosingBracket(typeName, startSquareBracket, BracketType.Square);

                if (endSquareBracket == -1)
                    return;

                // genericArgumentsSection includes both brackets, generalTypeName is the text
                // before them, such as "Dictionary`2", and genericArguments is what lies between
                // them.
                string genericArgumentsSection = typeName.Substring(startSquareBracket, 1 + endSquareBracket - startSquareBracket);
                string generalTypeName = typeName.Substring(0, startSquareBracket).TrimEnd();
                string genericArguments = StringFunctions.GetBracketContents(genericArgumentsSection, 0, genericArgumentsSection.Length - 1).Trim();

                // Commas and '+' are split only at the top level, so the arguments of a nested
                // generic argument stay together in one piece.
                var types = StringFunctions.SplitOutsideNesting(genericArguments, ',');

                // Each '+' marks a nested type, and arguments are taken from the flat types list
                // across all segments in order. For "Outer`1+Inner`1[A,B]" the first segment takes
                // A and the second takes B, giving the name "Outer<A>.Inner" and the parameters
                // "<B>".
                var typePieces = StringFunctions.SplitOutsideNesting(generalTypeName, '+');

                // Counts the arguments consumed so far across segments; it also serves as the
                // 1-based index into types.
                var overallName = 0;

                string displayName = "";
                string genericParamData = "";

                for (int i = 0; i < typePieces.Length; i++)
                {
                    string typePiece = typePieces[i].Trim();

                    if (displayName.Length > 0)
                        displayName += ".";

                    int idx = typePiece.IndexOf('`');

                    if (idx > -1)
                    {
                        // The arity is the text after the backtick in this segment, e.g. 2 for
                        // "Dictionary`2".
                        var numberOfGenerics = Convert.ToInt32(typePiece.Substring(idx + 1));

                        var actualGenericParamData = "<";

                        for (int n = 1; n <= numberOfGenerics; n++)
                        {
                            overallName++;

                            if (n > 1)
                                actualGenericParamData += ", ";

                            var argType = types[overallName - 1].Trim();

                            if (OrdinalStringExtensions.StartsWithChar(argType, '['))
                            {
                                // An assembly qualified argument such as
                                // "[System.String, mscorlib, Version=..., Culture=neutral, PublicKeyToken=b77a5c561934e089]"
                                // is reduced to its type name, e.g. "System.String".

                                // Strip off the square brackets.
                                argType = argType.Substring(1, argType.Length - 2);

                                // When a '[' comes before the first comma, the argument is itself
                                // generic. It is left whole, and the recursive call picks out its
                                // own bracketed section.
                                int index = argType.IndexOf(',');
                                int index2 = argType.IndexOf('[');

                                if (index > -1 && (index2 == -1 || index < index2))
                                    argType = argType.Substring(0, index).TrimEnd();
                            }

                            // Each argument is named by the same routine, so nested generics
                            // render as, for example,
                            // "<System.Collections.Generic.List<System.Int32>>".
                            ParseGenericTypeName(argType, out string displayName2, out string genericParamData2, out int tmpInt);

                            actualGenericParamData += displayName2 + genericParamData2;
                        }

                        actualGenericParamData += ">";

                        displayName += typePiece.Substring(0, idx).TrimEnd();

                        // Only the last segment's arguments are returned separately; the arguments
                        // of enclosing segments stay inside the display name.
                        if (i == typePieces.Length - 1)
                        {
                            genericParamData = actualGenericParamData;
                            resultGenericCount = numberOfGenerics;
                        }
                        else
                            displayName += actualGenericParamData;
                    }
                    else
                        displayName += typePiece;
                }

                // If the segments' arities do not add up to the number of arguments, nothing is
                // returned.
                if (overallName != types.Length)
                    return;

                resultName = displayName;
                resultGenericParams = genericParamData;
            }
            else // May be non-generic.
                resultName = typeName.Replace('+', '.');
        } catch (Exception ex) { throw ex; }
    }

    internal static bool IsDelegateType(Type type, string typeName)
    {
        if (type.IsClass)
        {
            // Only the direct base type is checked, so a class deriving straight from
            // MulticastDelegate qualifies. A typeName argument equal to "Delegate" also qualifies.
            // Value types and interfaces return false.
            GetBaseTypeNames(type, out string baseName, out string baseFullName);

            // An anonymous method can be either a Delegate or MulticastDelegate.

            return baseName == "MulticastDelegate" || typeName == "Delegate";
        }

        return false;
    }

    internal static bool IsUnderscorePrefixedInterface(Type type, string typeName, string qualifiedName, out string strippedName, out string strippedQualifiedName)
    {
        // For an interface named "_Foo" with qualified name "Ns._Foo" this gives "Foo" and
        // "Ns.Foo". A qualified name without a dot gives an empty stripped qualified name, though
        // the method still returns true.
        if (type.IsInterface && OrdinalStringExtensions.StartsWithChar(typeName, '_'))
        {
            strippedName = typeName.Substring(1);

            int periodIndex = qualifiedName.LastIndexOf('.');

            if (periodIndex > -1)
                strippedQualifiedName = qualifiedName.Substring(0, periodIndex) + "." + strippedName;
            else
                strippedQualifiedName = "";

            return true;
        }

        strippedName = "";
        strippedQualifiedName = "";
        return false;
    }

    /// <summary>
    /// Determines the type name (in both display and qualified forms) of a .NET Type.
    /// </summary>
    internal static void GetTypeNames(Type type, out string displayName, out string genericParameters, out string arraySuffix)
    {
        // A cache hit returns the stored parts without reparsing.
        if (_typeNameCache.TryGetValue(type, out TypeNameParts typeInfo))
        {
            displayName = typeInfo.DisplayName;
            genericParameters = typeInfo.GenericParameters;
            arraySuffix = typeInfo.ArraySuffix;
            return;
        }

        genericParameters = "";
        arraySuffix = "";

        string qualifiedName;

        // Constructed generics are parsed from FullName, whose arguments are assembly-qualified.
        // FullName is null for some generic types, such as those with open type parameters, so
        // ToString is the fallback. Open definitions like "System.Collections.Generic.List`1" have
        // no '[' and reach StripGenericArity unchanged, which drops the arity.
        if (type.IsGenericType)
        {
            int tmpInt;

            if (type.FullName != null)
                ParseGenericTypeName(type.FullName, out qualifiedName, out genericParameters, out tmpInt);
            else
                ParseGenericTypeName(type.ToString(), out qualifiedName, out genericParameters, out tmpInt);

            // A trailing '&' marks a by-ref type and is dropped from the display name.
            displayName = StripGenericArity(qualifiedName).TrimEnd('&');

            _typeNameCache.Add(type, new TypeNameParts(displayName, genericParameters, arraySuffix));
        }
        else
        {
            // Array and by-ref types are not generic types themselves even when their element type
            // is. A name like "System.Collections.Generic.List`1[System.Int32][]" therefore
            // arrives in this branch.
            qualifiedName = type.ToString().Replace('+', '.');

            qualifiedName = qualifiedName.TrimEnd('&');

            if (qualifiedName[qualifiedName.Length - 1] == ']')
            {
                // This could be a generic type if the 'end square bracket' corresponds to an 'open square bracket' 
                // somewhere in the middle of the entire type. The type would have to go all the way to the end ending with ']'.
                // So multiple bracket pairs would look this: "Dictionary[Char, Int32[]][]".
                // This could also be a multidimensional array of type (non-generic): "String[,][]".

                int index = StringFunctions.FindStartOfBracketChain(qualifiedName, qualifiedName.Length - 1, BracketType.Square);

                // FindStartOfBracketChain gives the '[' where the scan below starts, the beginning
                // of the bracket pairs that end the name.
                if (index > -1)
                {
                    bool isGeneric = true;
                    int idx = index;

                    // A letter right after '[' means a generic argument list rather than an array
                    // rank. The loop walks from that list to the bracket pair after it, so for
                    // "System.Collections.Generic.List`1[System.Int32][]" idx moves to the final
                    // "[]". For a plain array such as "System.String[]" the loop never runs.
                    while (IdentifierHelper.IsLetter(qualifiedName[idx + 1]))
                    {
                        int bracketIndex = StringFunctions.FindClosingBracket(qualifiedName, idx, BracketType.Square);

                        if (bracketIndex > -1)
                        {
                            // If another '[' follows, the scan continues from it. If the argument
                            // list ends the name, there is no array part, and the whole name is
                            // parsed as one generic name.
                            if (bracketIndex + 1 < qualifiedName.Length && StringFunctions.NextNonWhitespaceChar(qualifiedName, bracketIndex + 1) == '[')
                                idx = qualifiedName.IndexOf('[', bracketIndex + 1);
                            else
                            {
                                isGeneric = false;
                                break;
                            }
                        }
                    }

                    // Everything from idx on is the array suffix. The example above yields the
                    // suffix "[]", the display name "System.Collections.Generic.List" and the
                    // parameters "<System.Int32>". "System.String[]" yields "System.String" with
                    // the suffix "[]" and no parameters.
                    if (isGeneric)
                    {
                        int generalTypeEndIndex = idx;

                        arraySuffix = qualifiedName.Substring(generalTypeEndIndex);

                        string generalTypeName = qualifiedName.Substring(0, generalTypeEndIndex).TrimEnd();

                        ParseGenericTypeName(generalTypeName, out string qualifiedName2, out string genericParameters2, out int tmpInt);

                        displayName = StripGenericArity(qualifiedName2);

                        genericParameters = genericParameters2;
                    }
                    else
                    {
                        // Here the name ends with its argument list, as for a by-ref
                        // "System.Collections.Generic.List`1[System.Int32]&" after its '&' was
                        // trimmed. The whole name is parsed, and the array suffix stays empty.
                        ParseGenericTypeName(qualifiedName, out string qualifiedName2, out string genericParameters2, out int tmpInt);

                        displayName = StripGenericArity(qualifiedName2);

                        genericParameters = genericParameters2;
                    }
                }
                else
                    displayName = qualifiedName;
            }
            else
                displayName = qualifiedName;

            // Every non-generic path is cached as well, including names without brackets.
            _typeNameCache.Add(type, new TypeNameParts(displayName, genericParameters, arraySuffix));
        }
    }

    /// <summary>
    /// Determines whether the name starts with a character beyond 'z'.
    /// </summary>
    internal static bool HasSpecialFirstChar(string name)
    {
        // Code 122 is 'z', so any first character above it, such as '{' or an accented letter,
        // counts. An empty name returns false.
        if (name.Length > 0 && Convert.ToInt32(name[0]) > 122)
            return true;

        return false;
    }

    /// <summary>
    /// Removes the "partial " modifier from the code.
    /// </summary>
    internal static void RemovePartialModifier(ref string code, string context)
    {
        // Each occurrence of "partial " that ReplaceUnqualified finds is removed together with its
        // trailing space.
        StringFunctions.ReplaceUnqualified(ref code, "partial ", "", false, false, CSharpSource.SourceCodeType != CodeLanguage.VBCode);
    }
    #region WriteTypeFiles

    /// <summary>
    /// Writes one file per entry in types, keyed by the type name that also forms the file name.
    /// Each file is built in order: using directives, opening namespaces, outer type lines, the
    /// declaration with its interfaces or Inherits/Implements lines, the members, and then the
    /// closers in reverse nesting. Every written path goes into writtenPaths, which keeps names
    /// unique across entries.
    /// </summary>
    internal static void WriteTypeFiles(Dictionary<string, TypeFileEntry> types, List<string> writtenPaths)
    {
        foreach (string typeName in types.Keys)
        {
            // Counted before the loop below, because popping empties the entry's Namespaces stack.
            // The count is still needed to close each namespace, and the entry has no namespaces
            // left afterwards.
            int numberOfNamespaces = types[typeName].Namespaces.Count;

            StringBuilder stringBuilder = new StringBuilder();

            foreach (string usingDirective in types[typeName].UsingDirectives)
                stringBuilder.Append(StringFunctions.NewLine + usingDirective);

            int i = 0;

            while (types[typeName].Namespaces.Count > 0)
            {
                string namespaceName = types[typeName].Namespaces.Pop();

                i++;

                string spaceIndent;

                // The first namespace popped is not indented, and each further one goes one level
                // deeper. With "A" then "B" popped, B is written one level inside A.
                if (i == 1)
                    spaceIndent = "";
                else
                    spaceIndent = StringFunctions.GetIndent(i - 1);

                // VB gets a capitalized keyword and no brace. The C# form adds an opening brace on
                // its own line at the same indent.
                if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
                    stringBuilder.Append(StringFunctions.NewLine + spaceIndent + StringFunctions.CapitalizeFirst(CSharpKeywords.Namespace) + " " + namespaceName);
                else
                {
                    stringBuilder.Append(StringFunctions.NewLine + spaceIndent + CSharpKeywords.Namespace + " " + namespaceName);
                    stringBuilder.Append(StringFunctions.NewLine + spaceIndent + "{");
                }
            }

            if (types[typeName].OuterTypes.Count > 0)
            {
                foreach (string outerType in types[typeName].OuterTypes)
                    stringBuilder.Append(StringFunctions.NewLine + outerType);
            }

            stringBuilder.Append(StringFunctions.NewLine + types[typeName].DeclarationLine);
            stringBuilder.Append(types[typeName].DeclarationSuffix);

            // The declaration line's indentation is reused for the braces and the VB clauses so
            // that they line up with the declaration.
            string typeIndent = StringFunctions.GetLeadingWhitespace(types[typeName].DeclarationLine);

            if (CSharpSource.SourceCodeType == CodeLanguage.CSharpCode)
            {
                // Interfaces are appended right after the declaration suffix as ": I1, I2".
                // BaseType is only written for VB.
                if (types[typeName].Interfaces.Count > 0)
                {
                    stringBuilder.Append(": ");

                    for (i = 0; i < types[typeName].Interfaces.Count; i++)
                    {
                        if (i > 0)
                            stringBuilder.Append(", ");

                        stringBuilder.Append(types[typeName].Interfaces[i]);
                    }
                }

                stringBuilder.Append(types[typeName].InterfacesSuffix);
                stringBuilder.Append(StringFunctions.NewLine + typeIndent + "{");
            }
            else if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
            {
                if (types[typeName].BaseType.Length > 0)
                    stringBuilder.Append(StringFunctions.NewLine + typeIndent + CommonUtilities.Indentation + "Inherits " + types[typeName].BaseType);

                if (types[typeName].Interfaces.Count > 0)
                {
                    stringBuilder.Append(StringFunctions.NewLine + typeIndent + CommonUtilities.Indentation + "Implements ");

                    for (i = 0; i < types[typeName].Interfaces.Count; i++)
                    {
                        if (i > 0)
                            stringBuilder.Append(", ");

                        stringBuilder.Append(types[typeName].Interfaces[i]);
                    }
                }
            }

            foreach (string member in types[typeName].Members)
                stringBuilder.Append(StringFunctions.NewLine + member);

            if (CSharpSource.SourceCodeType == CodeLanguage.CSharpCode)
                stringBuilder.Append(StringFunctions.NewLine + typeIndent + "}");
            else if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
            {
                string type;

                // Kinds other than class and struct close as an Interface in VB.
                switch (types[typeName].Kind)
                {
                    case TypeKind.ClassType:
                        type = "Class";
                        break;

                    case TypeKind.StructType:
                        type = "Structure";
                        break;

                    default:
                        type = "Interface";
                        break;
                }

                stringBuilder.Append(StringFunctions.NewLine + typeIndent + "End " + type);
            }

            // Closes namespaces innermost first. With two namespaces, t = 1 writes the inner
            // closer at one indent level and t = 2 writes the outer closer at none, mirroring the
            // opening indents.
            for (int t = 1; t <= numberOfNamespaces; t++)
            {
                string spaceIndent;

                if (t == numberOfNamespaces)
                    spaceIndent = "";
                else
                    spaceIndent = StringFunctions.GetIndent(numberOfNamespaces - t);

                if (CSharpSource.SourceCodeType == CodeLanguage.CSharpCode)
                    stringBuilder.Append(StringFunctions.NewLine + spaceIndent + "}");
                else if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
                    stringBuilder.Append(StringFunctions.NewLine + spaceIndent + "End Namespace");
            }

            string extension;

            // Only Java and C++ targets get an extension. Any other target leaves it empty, giving
            // a path that ends in a bare dot, such as "Foo.".
            if (CSharpSource.TargetCodeType == CodeLanguage.JavaCode)
                extension = "java";
            else if (CSharpSource.TargetCodeType == CodeLanguage.CPlusCode)
                extension = "h";
            else
                extension = "";

            string newPath = types[typeName].OutputFolder + Path.DirectorySeparatorChar + typeName + "." + extension;

            // A clash with an already written path adds a counter: "Foo.java" is followed by "Foo
            // - 2.java", then "Foo - 3.java", and so on.
            int tmpInt = 1;

            while (writtenPaths.Contains(newPath))
            {
                tmpInt++;

                newPath = types[typeName].OutputFolder + Path.DirectorySeparatorChar + typeName + " - " + tmpInt.ToString() + "." + extension;
            }

            writtenPaths.Add(newPath);

            // The written text starts with a line break, because every piece above is appended
            // with a leading newline.
            FileHelper.WriteFile(newPath, stringBuilder.ToString(), types[typeName].FileEncoding);
        }
    }

    #endregion

    internal static string GetDefaultValueText(ParameterInfo parameter)
    {
        try
        {
            // Any exception raised below is caught at the end and also yields the null literal.
            if (parameter.DefaultValue == null)
                return CSharpKeywords.NullLiteral;

            string typeName;

            // The type name is normalized like the other name helpers: nested '+' become dots, a
            // trailing by-ref '&' is dropped and a generic arity is stripped. As a result
            // "System.String&" compares equal to "System.String".
            if (parameter.ParameterType.IsGenericType)
                typeName = StripGenericArity(parameter.ParameterType.ToString().Replace('+', '.')).TrimEnd('&');
            else
                typeName = parameter.ParameterType.ToString().Replace('+', '.').TrimEnd('&');

            // Strings get double quotes and chars single quotes, with backslashes and the quote escaped.
            if (typeName == "System.String")
                return "\"" + parameter.DefaultValue.ToString().Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
            // A string default of a"b is written as "a\"b", with the inner quote escaped.
            if (typeName == "System.Char")
                return "'" + parameter.DefaultValue.ToString().Replace("\\", "\\\\").Replace("'", "\\'") + "'";

            // Missing defaults are detected by their ToString text. C++ and C# targets get the
            // Missing.Value expression in their own member-access syntax, and other targets get
            // null.
            if (parameter.DefaultValue.ToString() == "System.Reflection.Missing")
            {
                if (CSharpSource.TargetCodeType == CodeLanguage.CPlusCode)
                    return "System::Reflection::Missing.Value";
                else if (CSharpSource.TargetCodeType == CodeLanguage.CSharpCode)
                    return "System.Reflection.Missing.Value";
                else
                    return CSharpKeywords.NullLiteral;
            }

            // All enum names need to be prefixed with their type.
            // And true and false are written in lower case.

            if (CSharpSource.TargetCodeType != CodeLanguage.JavaCode && typeName == "System.DateTime")
            {
                // Outside Java, a DateTime default becomes a Parse call on its ToString text,
                // which follows the current culture's format. Other non-Java targets get just the
                // quoted text. Java DateTime defaults fall to the else branch below and are
                // written unquoted.
                if (CSharpSource.TargetCodeType == CodeLanguage.CPlusCode)
                    return "System::DateTime::Parse(\"" + parameter.DefaultValue.ToString() + "\")";
                else if (CSharpSource.TargetCodeType == CodeLanguage.CSharpCode)
                    return "System.DateTime.Parse(\"" + parameter.DefaultValue.ToString() + "\")";
                else
                    return "\"" + parameter.DefaultValue.ToString() + "\"";
            }
            else
            {
                // Booleans become lower-case keywords. An enum value is prefixed with its type's
                // full name, so FileMode.Open becomes "System.IO.FileMode.Open", or
                // "System.IO.FileMode::Open" for C++. Numbers and other values keep their ToString
                // text.
                string rtnStr = parameter.DefaultValue.ToString();

                if (rtnStr == "True")
                    rtnStr = "true";
                else if (rtnStr == "False")
                    rtnStr = "false";
                else if (parameter.ParameterType.BaseType != null && parameter.ParameterType.BaseType.FullName == "System.Enum")
                {
                    if (CSharpSource.TargetCodeType == CodeLanguage.CPlusCode)
                        rtnStr = parameter.ParameterType.FullName.Replace('+', '.') + "::" + rtnStr;
                    else
                        rtnStr = parameter.ParameterType.FullName.Replace('+', '.') + "." + rtnStr;
                }

                return rtnStr;
            }
        } catch { return CSharpKeywords.NullLiteral; }

    }

    /// <summary>
    /// Determines whether or not to bypass the assembly resolution problem messages.
    /// </summary>
    internal static bool BypassAssemblyResolutionDialogs
    {
        // The option is stored as lower-case text and defaults to "false"; Convert.ToBoolean reads
        // it without regard to case.
        get { return Convert.ToBoolean(DorbevoSettings.GetOptionValue(BypassResolutionDialogsKey, "false")); }
        set { DorbevoSettings.SetOptionValue(BypassResolutionDialogsKey, value.ToString().ToLower()); }
    }
    private const string BypassResolutionDialogsKey = "Bypass assembly resolution dialogs";

    /// <summary>
    /// Outputs a message to the console for each unresolved assembly.
    /// </summary>
    internal static void WriteUnresolvedAssemblies(List<UnresolvedAssemblyReference> unresolved)
    {
        // Messages are written only in console mode; otherwise nothing is shown.
        if (AppUI.IsConsoleMode)
        {
            try
            {
                foreach (var item in unresolved)
                {
                    // An entry is named by its assembly name if it has one, else by its project
                    // name. An entry with both empty prints nothing. Any exception, such as one
                    // from a null name, stops the loop and prints a single error line instead.
                    if (item.AssemblyName.Length > 0)
                        Console.WriteLine("The " + item.AssemblyName + " assembly could not be resolved.");
                    else if (item.ProjectName.Length > 0)
                        Console.WriteLine("The " + item.ProjectName + " project assembly could not be resolved.");
                }
            }
            catch { Console.WriteLine("Error displaying assembly resolution failure messages to console."); }
        }
    }

    /// <summary>
    /// Returns the shared set itself rather than a copy.
    /// </summary>
    internal static HashSet<string> ObjectMemberNames { get { return _objectMemberNames; } }

    internal static bool IsDictionaryTypeName(string typeName)
    {
        // Names are compared exactly and without type arguments, so "Dictionary" matches but
        // "Dictionary<string, int>" and "Dictionary`2" do not.
        switch (typeName)
        {
            case "Dictionary":
            case "System.Collections.Generic.Dictionary":
            case "IDictionary":
            case "System.Collections.Generic.IDictionary":
            case "SortedDictionary":
            case "System.Collections.Generic.SortedDictionary":
                return true;

            default:
                return false;
        }
    }

    /// <summary>
    /// Returns the getter (or, for a write-only property, the setter) of a property, or null if that accessor is private or internal.
    /// </summary>
    internal static MethodInfo GetAccessorMethod(PropertyInfo property)
    {
        // A readable property is judged only by its getter: if the getter is private or internal,
        // the result is null even when the setter is public. The setter is only considered for a
        // write-only property. A protected getter counts as accessible here.
        if (property.CanRead)
        {
            MethodInfo getter = property.GetGetMethod(true);

            if (getter == null || IsNonPublicMethod(getter))
                return null;

            return getter;
        }
        else if (property.CanWrite)
        {
            MethodInfo setter = property.GetSetMethod(true);

            if (setter == null || IsNonPublicMethod(setter))
                return null;

            return setter;
        }

        return null;
    }

    internal static BindingFlags AllMembersFlags
    {
        // Covers instance and static members of every accessibility. FlattenHierarchy adds the
        // public and protected static members of base types.
        get { return BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy; }
    }
    internal static BindingFlags InstanceMembersFlags
    {
        // The same as AllMembersFlags without Static.
        get { return BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy; }
    }
    internal static BindingFlags AccessFlags
    {
        get { return BindingFlags.Public | BindingFlags.NonPublic; }
    }

    /// <summary>
    /// Only checking if the nested type is private or internal/Friend.
    /// </summary>
    internal static bool IsNestedNonPublic(Type type)
    {
        // IsNestedAssembly is the internal (Friend) case. Protected and protected internal nested
        // types are not matched.
        return type.IsNestedPrivate || type.IsNestedAssembly;
    }

    /// <summary>
    /// Only checking if the method is private or internal/Friend.
    /// </summary>
    internal static bool IsNonPublicMethod(MethodInfo method)
    {
        // IsAssembly is the internal (Friend) case. Protected internal methods report
        // IsFamilyOrAssembly instead and are not matched.
        return method.IsPrivate || method.IsAssembly;
    }

    /// <summary>
    /// Only checking if the field is private or internal/Friend.
    /// </summary>
    internal static bool IsNonPublicField(FieldInfo field)
    {
        // As with methods, protected internal fields report IsFamilyOrAssembly and are not
        // matched.
        return field.IsPrivate || field.IsAssembly;
    }

    internal static void ParseFirstInitializerType(string code, int startIndex, out string typeName, out string qualifiedTypeName, out string typeArguments)
    {
        typeName = "";
        qualifiedTypeName = "";
        typeArguments = "";

        // Takes the text inside the curly braces that start at startIndex, so "{ 1, 2 }" gives "1,
        // 2". Empty braces leave all three outputs empty.
        string commaSeparatedStrings = StringFunctions.GetBracketContents(code, startIndex, BracketType.Curly).Trim();

        if (commaSeparatedStrings.Length > 0)
        {
            string[] pieces = StringFunctions.SplitOutsideNesting(commaSeparatedStrings, ',');

            // Only the first top-level element is typed, so "{ new List<int> { 1, 2 }, null }" is
            // judged by "new List<int> { 1, 2 }".
            SyntaxIdentification.TryGetExpressionType(pieces[0].Trim(), true, out typeName, out qualifiedTypeName, out typeArguments, false);
        }
    }

    internal static void GetTypeNameForms(Type type, out string name, out string fullName)
    {
        // For List<int>, the Name "List`1" gives "List", and the FullName
        // "System.Collections.Generic.List`1[[System.Int32, ...]]" gives
        // "System.Collections.Generic.List". When FullName is null, the short name is used for
        // both.
        if (type.IsGenericType)
            name = StripGenericArity(type.Name);
        else
            name = type.Name;

        if (type.FullName == null)
            fullName = name;
        else if (type.IsGenericType)
            fullName = StripGenericArity(type.FullName.Replace('+', '.'));
        else
            fullName = type.FullName.Replace('+', '.');
    }

    internal static void GetBaseTypeNames(Type type, out string baseName, out string baseFullName)
    {
        // A type without a base, such as System.Object or an interface, yields two empty names.
        if (type.BaseType != null)
            GetTypeNameForms(type.BaseType, out baseName, out baseFullName);
        else
        {
            baseName = "";
            baseFullName = "";
        }
    }

    internal static bool IsFrameworkCollectionType(string typeName)
    {
        // An exact, case-sensitive match against the four full names in the set.
        return _frameworkCollectionTypes.Contains(typeName);
    }

    internal static bool IsWinFormsBaseType(string baseTypeName)
    {
        // Only the full names of these two base types match; a short "Form" does not.
        return baseTypeName == "System.Windows.Forms.Form" ||
            baseTypeName == "System.Windows.Forms.Control";
    }

    internal static bool ImplementsGenericEnumerable(Type type)
    {
        // GetInterfaces includes interfaces inherited from base types and other interfaces. The
        // test uses the short name only, so any generic interface named IEnumerable`1 matches,
        // whatever its namespace.
        foreach (Type iface in type.GetInterfaces())
        {
            if (iface.IsGenericType && iface.Name == "IEnumerable`1")
                return true;
        }

        return false;
    }

    internal static bool ImplementsGenericCollection(Type type)
    {
        foreach (Type iface in type.GetInterfaces())
        {
            // As in ImplementsGenericEnumerable, only the short generic name ICollection`1 is
            // compared.
            if (iface.IsGenericType && iface.Name == "ICollection`1")
                return true;
        }

        return false;
    }

    internal static bool ImplementsCollection(Type type)
    {
        foreach (Type iface in type.GetInterfaces())
        {
            // The non-generic System.Collections.ICollection is matched by its full name.
            if (iface.FullName != null && iface.FullName == "System.Collections.ICollection")
                return true;
        }

        return false;
    }

    internal static bool IsKnownType(string typeName)
    {
        // C++ scope separators are normalized first, so "System::String" is looked up as
        // "System.String". The class table is checked before the core and referenced assembly
        // tables.
        typeName = typeName.Replace("::", ".");

        if (cs2cpp_ClassesStructsInterfaces.ClassEntryExists(typeName))
            return true;

        if (CoreAssemblyTypes.ContainsType(typeName))
            return true;

        if (ReferencedAssemblyTypes.ContainsType(typeName))
            return true;

        return false;
    }

    internal static void RegisterMemberVariables(string memberKey, string argumentList)
    {
        // When there is no member list for the key, nothing is recorded.
        List<IndexerInfo> member = CSharpSource.GetClassMembers(memberKey);

        if (member != null)
        {
            foreach (IndexerInfo info in member)
            {
                string varName = info.TypeName;

                // A member whose type comes from a type argument takes that argument from
                // argumentList by position. If GetTypeArgumentsFromAngle splits the list into
                // "string" and "int", position 1 records "int". When the list is empty or too
                // short, the declared TypeName is kept.
                if (info.TypeArgumentPosition > -1 && argumentList.Length > 0)
                {
                    List<string> pieces = GenericsHelper.GetTypeArgumentsFromAngle(argumentList);

                    if (pieces.Count > info.TypeArgumentPosition)
                        varName = pieces[info.TypeArgumentPosition];
                }

                // Each member is recorded with its argument-count range, its name, the resolved
                // type and whether it takes a params array.
                IndexerRecorder.RecordIndexer(info.MinArgumentCount, info.MaxArgumentCount, info.Name, varName, info.HasParamArray);
            }
        }
    }

    internal static void GetParameterDirection(ParameterInfo parameter, out bool isByRef, out bool isOut)
    {
        // Out parameters always have isByRef set.

        if (parameter.IsOut && !parameter.IsIn)
        {
            // Only a pure out parameter sets isOut. A parameter marked both In and Out is treated
            // as ref through its by-ref type.
            isOut = true;
            isByRef = false;
        }
        else
        {
            isOut = false;
            isByRef = parameter.ParameterType.IsByRef;
        }
    }

    /// <summary>
    /// Rewrites references to the members listed in membersByName, editing code in place. Leading
    /// arguments are inserted into each call, and the text before the member name is replaced.
    /// </summary>
    internal static void InsertExtraArguments(ref string code, string context, bool option, Dictionary<string, List<MethodDeclarationRecord>> membersByName)
    {
        if (membersByName.Count == 0)
            return;

        // When the code has no double quote, the literal check is switched off for the dot search.
        bool dontCheckStringOrCharLiterals = code.IndexOf('"') == -1;
        int start = -1;

        // Visits every '.' outside literals and reads the identifier right after it. A dot at the
        // very end of the code stops the scan.
        while ((start = StringFunctions.IndexOfOutsideLiterals(code, '.', start + 1, dontCheckStringOrCharLiterals)) > -1)
        {
            if (start == code.Length - 1)
                return;

            int idx = start + 1;
            string qualifiedMemberName = IdentifierHelper.GetLeadingIdentifier(code.Substring(idx));

            if (qualifiedMemberName.Length == 0)
                continue;

            // Only names present in membersByName are considered. Their records are tried in order
            // until one finds a reference.
            if (membersByName.TryGetValue(qualifiedMemberName, out List<MethodDeclarationRecord> memInfos))
            {
                bool done = false;

                foreach (var member in memInfos)
                {
                    done = false;

                    int pIdx = idx - 1;

                    // The search starts just before the dot. IndexOfReference reports the text to
                    // insert (paramsList) and the position insStart where the text to be replaced
                    // begins.
                    while ((pIdx = ConvSymbols.IndexOfReference(code, member.name, VariableScope.Global, pIdx, false, member.containingTypeName, member.IsDeclaringTypeGeneric, member.inheritedFrom, member.isProperty, out string paramsList, out string valuesList, context, out int insStart, out int endIdx, member.CallShape, false, option, CodeOrigin.UserCode)) > -1)
                    {
                        done = true;

                        // The inserted text goes first in the argument list. If paramsList is "x"
                        // and insStart points at the leading x of "x.Foo(a)", the call becomes
                        // "x.Foo(x, a)" and then "E.Foo(x, a)" for ExtensionClassName E. The
                        // insert happens first because it lies after insStart and does not shift
                        // that position.
                        int parenIdx = code.IndexOf('(', pIdx);

                        if (parenIdx > -1)
                        {
                            string argsStr = StringFunctions.GetBracketContents(code, parenIdx, BracketType.Round).Trim();

                            // An empty argument list gets no comma, so "x.Foo()" becomes
                            // "x.Foo(x)" before the replacement.
                            if (argsStr.Length > 0)
                            {
                                code = code.Insert(parenIdx + 1, paramsList + ", ");
                            }
                            else
                            {
                                code = code.Insert(parenIdx + 1, paramsList);
                            }

                            StringFunctions.ReplaceRange(ref code, insStart, paramsList.Length, member.ExtensionClassName);
                        }

                        // Only the first reference found for a record is rewritten. The done flag
                        // then stops further records from being tried for this dot.
                        break;
                    }

                    if (done)
                        break;
                }
            }

            // Moves start so that the next search begins at the identifier's last character
            // instead of rescanning from the same dot.
            start += qualifiedMemberName.Length - 1;
        }
    }

    /// <summary>
    /// Rewrites Marshal.SizeOf calls on primitive types into sizeof expressions, editing code in
    /// place.
    /// </summary>
    internal static void ConvertMarshalSizeOf(ref string code)
    {
        // Skipped entirely when ConversionController.IsCLI is set. Code with no '.' or '(' cannot
        // contain a call to rewrite.
        if (ConversionController.IsCLI)
            return;

        if (code.IndexOf('.') == -1 || code.IndexOf('(') == -1)
            return;

        // When the short name Marshal refers to the InteropServices type, short calls are expanded
        // first, so the one search below finds both forms.
        if (SyntaxIdentification.TypeNamesMatch("Marshal", "System.Runtime.InteropServices.Marshal"))
            StringFunctions.ReplaceUnqualified(ref code, "Marshal.SizeOf", "System.Runtime.InteropServices.Marshal.SizeOf", true, false, true);

        int start = -1;

        // For each call, the argument is typed either directly, as a primitive type name, or
        // through the type of its expression. "System.Runtime.InteropServices.Marshal.SizeOf(x)"
        // with x an int becomes "sizeof(x)"; the replaced range runs from the call's start to its
        // closing parenthesis.
        while ((start = StringFunctions.IndexOfUnqualified(code, "System.Runtime.InteropServices.Marshal.SizeOf(", start + 1, false, true, false)) > -1)
        {
            int idx = code.IndexOf('(', start);
            int end = StringFunctions.FindClosingBracket(code, idx, BracketType.Round);

            // A call without a closing parenthesis is left as it is.
            if (end > -1)
            {
                string typeOrVarStr = StringFunctions.GetBracketContents(code, idx, end).Trim();

                // Stays None when neither the argument nor its expression type maps to a
                // primitive, and such calls are left unchanged. Because && binds tighter than ||,
                // char qualifies on its own, while any other type must be numeric and not decimal.
                PrimitiveTypeCode type = PrimitiveTypeCode.None;

                PrimitiveTypeCode tmpType = SyntaxIdentification.GetPrimitiveTypeCode(typeOrVarStr);

                if (tmpType != PrimitiveTypeCode.None)
                    type = tmpType;
                else
                {
                    string varType = SyntaxIdentification.GetExpressionType(typeOrVarStr, true);

                    if (varType.Length > 0)
                    {
                        PrimitiveTypeCode tmpType2 = SyntaxIdentification.GetPrimitiveTypeCode(varType);

                        if (tmpType2 != PrimitiveTypeCode.None)
                            type = tmpType2;
                    }
                }

                // Only unmanaged types can be used with sizeof (see
                // https://msdn.microsoft.com/en-us/library/eahchzkf.aspx); decimal is left as a Marshal.SizeOf call.

                if (type != PrimitiveTypeCode.None && SyntaxIdentification.IsNumericType(type) && type != PrimitiveTypeCode.Decimal || type == PrimitiveTypeCode.Char)
                    StringFunctions.ReplaceRange(ref code, start, 1 + end - start, "sizeof(" + typeOrVarStr + ")");
            }
        }
    }

    /// <summary>
    /// Rewrites each nameof(...) call into a string literal, editing code in place.
    /// </summary>
    internal static void ConvertNameOf(ref string code)
    {
        // Text without '(' cannot contain a nameof call.
        if (code.IndexOf('(') == -1)
            return;

        int start = -1;

        while ((start = StringFunctions.IndexOfUnqualified(code, "nameof(", start + 1, false, true, false)) > -1)
        {
            int idx = code.IndexOf('(', start);
            int end = StringFunctions.FindClosingBracket(code, idx, BracketType.Round);

            if (end > -1)
            {
                string objExpression = StringFunctions.GetBracketContents(code, idx, end).Trim();

                // Only a single, non-empty argument is rewritten, and nothing is rewritten when
                // the source declares its own method named nameof. The whole call, from "nameof"
                // to the closing parenthesis, becomes a string literal holding the name
                // GetUnqualifiedName returns.
                if (objExpression.Length > 0 && StringFunctions.SplitOutsideNesting(objExpression, ',').Length == 1 && !SourceDeclarationRegistry.IsMethod("nameof"))
                {
                    string propertyOrVar = CodeLineHelper.GetUnqualifiedName(objExpression);

                    if (propertyOrVar.Length > 0)
                        StringFunctions.ReplaceRange(ref code, start, 1 + end - start, "\"" + propertyOrVar + "\"");
                }
            }
        }
    }

    internal static void ConvertInterpolatedStrings(ref string code) // String.Format(
    {
        // Replace each braced expression of an interpolated string with its placeholder index, append the
        // expressions after the closing double quote, and wrap the string in a String.Format call.

        int start = -1;

        // For $"Hi {name}, {x:N2}" the braces become {0} and {1:N2}, and the result is
        // string.Format("Hi {0}, {1:N2}", name, x). A literal with no closing quote stops all
        // further processing.
        while ((start = StringFunctions.IndexOfOutsideLiterals(code, "$\"", start + 1, false, true, false)) > -1)
        {
            int idx = start + 1;
            // idx is the opening double quote, one past the '$'.
            int quoteEnd = StringFunctions.FindStringLiteralEnd(code, idx);

            if (quoteEnd == -1)
                return;

            // Placeholder counter: the first expression gets 0.
            int icIdx = -1;

            List<string> usedExprs = new List<string>();

            int bracketIdx = start;

            // The brace search stops at quoteEnd, so a '{' later in the code is left alone.
            while ((bracketIdx = code.IndexOf('{', bracketIdx + 1)) > -1 && bracketIdx < quoteEnd)
            {
                // A doubled brace "{{" is an escaped literal brace and is stepped over.
                if (code[bracketIdx + 1] == '{')
                {
                    bracketIdx++;
                    continue;
                }

                int endIdx = code.IndexOf('}', bracketIdx + 1);

                if (endIdx == -1)
                    return;

                icIdx++;

                // Alignment and format are split off at the top level, with the comma split tried
                // before the colon split. For placeholder 1, "x,5" keeps "x" as the expression and
                // writes "1,5" into the braces, and "x:N2" keeps "x" and writes "1:N2".
                string expressionStr = StringFunctions.GetBracketContents(code, bracketIdx, endIdx).Trim();

                var pieces = StringFunctions.SplitOutsideNesting(expressionStr, ',');

                string exprInQuotes;
                string varExpr;

                if (pieces.Length == 1)
                {
                    var pieces2 = StringFunctions.SplitOutsideNesting(expressionStr, ':');

                    if (pieces2.Length == 1)
                    {
                        exprInQuotes = expressionStr;
                        varExpr = icIdx.ToString();
                    }
                    else
                    {
                        exprInQuotes = pieces2[0].Trim();
                        varExpr = icIdx.ToString() + expressionStr.Substring(exprInQuotes.Length).TrimStart();
                    }
                }
                else
                {
                    exprInQuotes = pieces[0].Trim();

                    varExpr = icIdx.ToString() + expressionStr.Substring(exprInQuotes.Length).TrimStart();
                }

                // Replacing the braces' contents changes the string's length, so the closing brace
                // and the literal's end are found again before the next brace is searched.
                StringFunctions.ReplaceRange(ref code, bracketIdx + 1, endIdx - bracketIdx - 1, varExpr);

                endIdx = code.IndexOf('}', bracketIdx + 1);

                bracketIdx = endIdx;
                quoteEnd = StringFunctions.FindStringLiteralEnd(code, idx);

                usedExprs.Add(exprInQuotes);
            }

            string commaList = "";

            foreach (string item in usedExprs)
                commaList += ", " + item;

            quoteEnd = StringFunctions.FindStringLiteralEnd(code, idx);

            // The expressions are appended after the closing quote, and then the Format call is
            // opened at the quote. Both inserts lie after start, so removing the character at
            // start afterwards deletes the '$'.
            code = code.Insert(quoteEnd + 1, commaList + ")");

            // C# source gets the lower-case string keyword; other sources get String.
            if (CSharpSource.SourceCodeType == CodeLanguage.CSharpCode)
                code = code.Insert(idx, "string.Format(");
            else
                code = code.Insert(idx, "String.Format(");

            code = code.Remove(start, 1);
        }
    }

    internal static bool IsWpfProject
    {
        get
        {
            // When DeclarationScope._g1267 is set, the result of the last DetectWpfMarkup scan
            // decides; otherwise the project file references do.
            if (DeclarationScope._g1267)
                return MarkupUsesWpf;

            return ProjectFileReferences.UsesWpf;
        }
    }
    internal static bool IsWpfBaseType(string baseTypeName)
    {
        // Both the short and the full names of Window, Control and ContentControl match; matching
        // is exact and case-sensitive.
        return baseTypeName.Length > 0 &&
            (baseTypeName == "Window" ||
            baseTypeName == "System.Windows.Window" ||
            baseTypeName == "Control" ||
            baseTypeName == "System.Windows.Controls.Control" ||
            baseTypeName == "ContentControl" ||
            baseTypeName == "System.Windows.Controls.ContentControl");
    }

    /// <summary>
    /// Set by DetectWpfMarkup and read by IsWpfProject; it stays false until a markup scan finds
    /// WPF.
    /// </summary>
    internal static bool MarkupUsesWpf;

    internal static void DetectWpfMarkup(string markup)
    {
        // Markup with no "System." at all cannot mention a WPF namespace, so the scan is skipped.
        bool importsSystem = markup.Contains("System.");

        MarkupUsesWpf = ReferencesWpf(markup, importsSystem);
    }

    /// <summary>
    /// Determine whether the markup uses WinForms or WPF.
    /// <br />
    /// WPF: System.Windows
    /// <br />
    /// WinForms: System.Windows.Forms
    /// </summary>
    internal static bool ReferencesWpf(string markup, bool importsSystem)
    {
        if (importsSystem)
        {
            int start = -1;

            // Any unqualified "System.Windows" that does not begin "System.Windows.Forms" means
            // WPF. "System.Windows.Controls" returns true, while markup mentioning only
            // "System.Windows.Forms" returns false.
            while ((start = StringFunctions.IndexOfUnqualified(markup, "System.Windows", start + 1, false, true, false)) > -1)
            {
                if (!OrdinalStringExtensions.StartsWithOrdinal(markup.Substring(start), "System.Windows.Forms"))
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// A set of exact method names; MemberwiseClone also appears in ObjectMemberNames.
    /// </summary>
    internal static readonly HashSet<string> SpecialMethodNames = new HashSet<string> { "Clone", "GetObject", "MemberwiseClone" };

    /// <summary>
    /// Fixed user-facing texts about extracting framework type information.
    /// </summary>
    internal const string ExtractionStatusText = "Extracting .NET Framework Type Information...";
    internal const string ExtractionWaitText = "Please wait for the extraction of .NET Framework type information";

    #endregion
}
