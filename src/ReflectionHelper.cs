/*
 * Finds, loads and caches assemblies so their types can be read by reflection. It also turns
 * reflected type names and C# source fragments into text for other target languages. The static
 * constructor hooks AppDomain.AssemblyResolve and seeds a cache of loaded assemblies. The resolve
 * handler and the Load methods all read and fill that cache. AddFrameworkAssemblies builds the
 * framework reference list and records lower-case names for IsKnownAssembly. The type-name helpers
 * turn names such as List`1[System.Int32] into List<System.Int32> and memoize the result per Type,
 * and the string rewriters change source text in place through ref parameters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;


internal static class ReflectionHelper
{
	internal const string ExtractingTypeInfoCaption = "Extracting .NET Framework Type Information...";
	internal const string ExtractingTypeInfoMessage = "Please wait for the extraction of " + ".NET framework type information";
    /// <summary>
    /// Key under which LastAssemblyResolutionFolder is kept among the user values of
    /// DorbevoSettings.
    /// </summary>
    private const string LastExplicitlyLoadedAssemblyProjectFolderSettingName = "Last Assembly Resolution Folder";
    /// <summary>
    /// Option key used by BypassAssemblyResolutionDialogs; the setter stores the lower-cased bool
    /// text, "true" or "false".
    /// </summary>
    private const string BypassAssemblyResolutionDialogsSettingName = "Bypass assembly resolution dialogs";

    /// <summary>
    /// Set in the finally block of AddFrameworkAssemblies, so it becomes true even when building
    /// the list throws part way.
    /// </summary>
    internal static bool ExtractorAssembliesLoaded = false;

    /// <summary>
    /// Cache for types from user assemblies. ResetUserTypeCache swaps in a new instance instead of
    /// clearing this one, so a caller still holding the old reference keeps the old contents.
    /// </summary>
    internal static _g32 UserTypeCache = new _g32(false);
    /// <summary>
    /// Cache for framework types. LoadKnownAssemblyTypes hands its _g43 name-to-matches dictionary
    /// to every known assembly reference, and IsKnownTypeName queries it before the user cache.
    /// </summary>
    internal static _g32 FrameworkTypeCache = new _g32(true);
    internal static readonly HashSet<string> CloneMethodNames = new HashSet<string>() { "Clone", "GetObject", "MemberwiseClone" };


    /// <summary>
    /// Assembly cache keyed by the exact string each lookup used. The static constructor and
    /// LoadAssemblyByFullName use FullName, the resolve handler uses the requested name, and
    /// LoadAssembly uses its raw argument, which may be a path, a short name or a full name. One
    /// assembly can therefore sit under several keys.
    /// </summary>
    static Dictionary<string, Assembly> loadedAssemblies = new Dictionary<string, Assembly>();


    /// <summary>
    /// Lower-case names filled by AddFrameworkAssemblies and queried by IsKnownAssembly. Nothing
    /// here clears it, so names from repeated calls accumulate.
    /// </summary>
    static HashSet<string> knownAssemblyNames = new HashSet<string>();


    /// <summary>
    /// Memo of GetConvertedTypeName results. Each Type is computed on its first request and then
    /// served from here for the rest of the process.
    /// </summary>
    static Dictionary<Type, _g1686> convertedTypeNames = new Dictionary<Type, _g1686>();


    /// <summary>
    /// Path being loaded by the project-path branch of the resolve handler. While it is set, a
    /// nested resolve request that maps to the same path skips that branch, so LoadFrom cannot
    /// re-enter the handler for the same file.
    /// </summary>
    static string resolvingAssemblyPath = "";

    /// <summary>
    /// Full name being loaded by the version-substitution branch. A nested resolve request for
    /// exactly this name skips the branch, so Assembly.Load on the rewritten name cannot recurse
    /// into it.
    /// </summary>
    static string resolvingAssemblyFullName = "";

    /// <summary>
    /// Members inherited from System.Object, returned by ObjectMethodNames. The field is readonly
    /// but the set itself is mutable and shared with every caller.
    /// </summary>
    static readonly HashSet<string> objectMethodNames = new HashSet<string>() { "GetType", "GetHashCode", "ToString", "ReferenceEquals", "Equals", "MemberwiseClone" };

    /// <summary>
    /// Full type names matched by IsExcludedCollectionType; the default comparer makes the match
    /// exact and case-sensitive.
    /// </summary>
    static readonly HashSet<string> excludedCollectionTypeNames = new HashSet<string>() { "System.Xml.XmlAttributeCollection", "System.Xml.XmlNodeList", "System.Security.Cryptography.Xml.ReferenceList", "System.Security.Cryptography.Xml.EncryptionPropertyCollection" };

    /// <summary>
    /// Written by DetectWindowsNamespace and returned by UsesWindowsNamespace only while
    /// _g1176.ElvaLin_g1185 is true.
    /// </summary>
    internal static bool SourceUsesWindowsNamespace;

    /// <summary>
    /// Runs once, before the class is first used. The resolve handler is attached before the cache
    /// is seeded, so failed loads in the domain are routed through it from then on.
    /// </summary>
    static ReflectionHelper()
    {
        AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

        // Every assembly already in the domain is cached under its FullName. GetLoadedAssembly and
        // the handler's first check then find these without any load call.
        foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            loadedAssemblies.Add(assembly.FullName, assembly);
        }

    }

    /// <summary>
    /// Only user types are dropped; FrameworkTypeCache is left as it is.
    /// </summary>
    internal static void ResetUserTypeCache()
    {
        UserTypeCache = new _g32(false);
    }


    /// <summary>
    /// Called by the runtime when a load fails. The cache is tried under the requested name, then
    /// the _g1241 map from short name to file path, then a version rewrite from ElvaLin_g1240 for
    /// fully qualified names. Returning null lets the original load failure continue to its caller.
    /// </summary>
    static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
    {
        if (loadedAssemblies.ContainsKey(args.Name))
        {
            return loadedAssemblies[args.Name];
        }

        string resolutionName;
        if (ElvaLin_g1235._g1241.Count > 0)
        {
            int commaIndex = args.Name.IndexOf(',');
            if (commaIndex > -1)
            {
                resolutionName = args.Name.Substring(0, commaIndex).TrimEnd();
            }
            else
            {
                resolutionName = args.Name;
            }

            string resolutionPath;
            // The mapped path is skipped when it is already being loaded further up the call stack
            // or no longer exists on disk. Control then falls through to the version-substitution
            // branch.
            if (ElvaLin_g1235._g1241.TryGetValue(resolutionName, out resolutionPath) && resolutionPath != resolvingAssemblyPath && File.Exists(resolutionPath))
            {
                // The guard is set before LoadFrom and cleared in finally, so it holds only during
                // this load. An exception from LoadFrom is not caught here and leaves the handler.
                resolvingAssemblyPath = resolutionPath;
                try
                {
                    // LoadFrom takes whatever file the map points to, whatever version the request
                    // named.
                    Assembly ass = Assembly.LoadFrom(resolutionPath);

                    if (ass != null)
                    {
                        // The assembly is cached under the requested name rather than its
                        // FullName, so an identical request later returns from the first check.
                        if (!loadedAssemblies.ContainsKey(args.Name))
                            loadedAssemblies.Add(args.Name, ass);

                        return ass;
                    }
                }
                finally
                {
                    resolvingAssemblyPath = "";
                }
            }
        }


         // Second strategy, for names that contain Version, Culture and PublicKeyToken whose short
         // name has a version recorded in ElvaLin_g1240. The first comparison skips a nested
         // request raised by the Load call below.
         if (args.Name != resolvingAssemblyFullName && ElvaLin_g1235.ElvaLin_g1240.Count > 0 && AssemblyNameIsFullyQualified(args.Name))
         {
             //Microsoft.Build.Tasks.Git.GitRepository, SourceTree, Version=2.0.0.0, Culture=neutral, PublicKeyToken=null
             int commaIndex = args.Name.IndexOf(','); 
             if (commaIndex > -1)
             { 
                 string name = args.Name.Substring(0, commaIndex).TrimEnd(); 
                 if (ElvaLin_g1235.ElvaLin_g1240.ContainsKey(name))
                 {
                     int versionIndex = args.Name.IndexOf("Version=");
                     if (versionIndex > -1)
                     {
                         int commaIndex2 = args.Name.IndexOf(',', versionIndex);
                         // If "Version=" is the last part, with no comma after it, nothing is
                         // rewritten and the handler returns null.
                         if (commaIndex2 > -1)
                         {
                             //replacing whatever the version is in the name that failed resolution with the version found in the project
                             string version = ElvaLin_g1235.ElvaLin_g1240[name];
                             string formattedAssemblyFullName = args.Name.Substring(0, versionIndex) + "Version=" + version + args.Name.Substring(commaIndex2);
                             resolvingAssemblyFullName = formattedAssemblyFullName;
                             try
                             {
                                 // Assembly.Load on the rewritten name can raise AssemblyResolve
                                 // again; the guard set above makes that nested call skip this
                                 // branch.
                                 Assembly ass = Assembly.Load(formattedAssemblyFullName);
                                 if (ass != null)
                                 {
                                     // The assembly is cached under the original requested name,
                                     // so further requests for the old version resolve from the
                                     // cache.
                                     if (!loadedAssemblies.ContainsKey(args.Name))
                                         loadedAssemblies.Add(args.Name, ass);

                                     return ass;
                                 }
                             }
                             finally
                             {
                                 resolvingAssemblyFullName = "";
                             }
                         }
                     }
                 }
             }
         }


        // Neither strategy produced an assembly.
        return null;
    }

    /// <summary>
    /// Folder kept among the user values; an empty string when nothing has been stored.
    /// </summary>
    internal static string LastAssemblyResolutionFolder
    {
        get { return DorbevoSettings.GetUserValue(LastExplicitlyLoadedAssemblyProjectFolderSettingName, "");  }
        set { DorbevoSettings.SetUserValue(LastExplicitlyLoadedAssemblyProjectFolderSettingName, value); }
    }


    /// <summary>
    /// True when the _g1318._g1354 search for "&lt;VisualStudioProject" from index 0 gives -1, that
    /// is, finds no such text.
    /// </summary>
    internal static bool IsNotVisualStudioProjectFile(string fileText)
    {
        return _g1318._g1354(fileText, "<VisualStudioProject", 0, true, false) == -1;
    }


    /// <summary>
    /// Every reference gets _g1417 before any of them gets _g1419, and merging the two loops would
    /// change that order. A null or empty list does nothing.
    /// </summary>
    internal static void LoadKnownAssemblyTypes(List<_g1774> knownAssemblies)
    {
        if (knownAssemblies != null && knownAssemblies.Count > 0)
        {
            foreach (_g1774 assemblyRef in knownAssemblies)
            {
                assemblyRef._g1417();
            }

            // A single dictionary from FrameworkTypeCache goes, together with null, to each
            // reference's _g1419.
            Dictionary<string, List<_g612>> typeMatchesByName = FrameworkTypeCache._g43;


            foreach (_g1774 assemblyRef in knownAssemblies)
            {
                assemblyRef._g1419(typeMatchesByName, null);
            }
        }
    }


    /// <summary>
    /// Fills allAssemblies first with references to the loaded, non-excluded assemblies in the
    /// domain. These also go into currentAssemblies and receive their live Assembly. A fixed list
    /// of framework assemblies named by full name follows, and none of those is loaded here. Last,
    /// the lower-case _g1413 of every reference is recorded in knownAssemblyNames.
    /// </summary>
    internal static void AddFrameworkAssemblies(List<_g1774> allAssemblies, List<_g1774> currentAssemblies)
    {
        try
        {
            // These flags record which framework assemblies are already loaded, so the fixed list
            // below adds no second reference for them.
            bool systemCoreAdded = false;

            bool SystemDeploymentAdded = false;
            bool SystemConfigurationAdded = false;
            bool SystemXmlAdded = false;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!IsExcludedAssembly(assembly.FullName))
                {
                    // System.Core is matched with Contains. The others use StartsWith with the
                    // comma included, so "System.Xml.Linq, ..." does not count as System.Xml.
                    if (assembly.FullName.Contains("System.Core,"))
                    {
                        systemCoreAdded = true;
                    }

                    if (assembly.FullName.StartsWith("System.Deployment,"))
                    {
                        SystemDeploymentAdded = true;
                    }
                    else if (assembly.FullName.StartsWith("System.Configuration,"))
                    {
                        SystemConfigurationAdded = true;
                    }
                    else if (assembly.FullName.StartsWith("System.Xml,"))
                    {
                        SystemXmlAdded = true;
                    }

                    // A single reference object is shared by both lists and receives the loaded
                    // Assembly through ElvaLin_g1410.
                    _g1774 assemblyRef = new _g1774(assembly.GetName().Name, assembly.FullName);
                    allAssemblies.Add(assemblyRef);
                    currentAssemblies.Add(assemblyRef);
                    assemblyRef.ElvaLin_g1410(assembly);
                }
            }

            string versionString = "4.0.0.0";
            string systemCoreVersion = "4.0.0.0";
            string systemXmlVersion = "4.0.0.0";

            if (!App._g22)
            {
                versionString = "2.0.0.0";
                systemCoreVersion = "3.0.0.0";
                systemXmlVersion = "3.5.0.0";
            }
            
            // Only these three and System.Core depend on the flags. The remaining entries are
            // added unconditionally, so allAssemblies can hold two references with the same short
            // name if that assembly was loaded.
            if (!SystemDeploymentAdded)
            {
                allAssemblies.Add(new _g1774("System.Deployment", "System.Deployment, Version=" + versionString + ", Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"));
            }
            if (!SystemConfigurationAdded)
            {
                allAssemblies.Add(new _g1774("System.Configuration", "System.Configuration, Version=" + versionString + ", Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"));
            }
            if (!SystemXmlAdded)
            {
                allAssemblies.Add(new _g1774("System.Xml", "System.Xml, Version=" + versionString + ", Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            }
            
            allAssemblies.Add(new _g1774("System.Configuration.Install", "System.Configuration.Install, Version=" + versionString + ", Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"));
            allAssemblies.Add(new _g1774("System.Data", "System.Data, Version=" + versionString + ", Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            allAssemblies.Add(new _g1774("System.Data.SqlXml", "System.Data.SqlXml, Version=" + versionString + ", Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            allAssemblies.Add(new _g1774("System.Design", "System.Design, Version=" + versionString + ", Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"));
            allAssemblies.Add(new _g1774("System.DirectoryServices", "System.DirectoryServices, Version=" + versionString + ", Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"));
            allAssemblies.Add(new _g1774("System.DirectoryServices.Protocols", "System.DirectoryServices.Protocols, Version=" + versionString + ", Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"));
            allAssemblies.Add(new _g1774("System.Drawing.Design", "System.Drawing.Design, Version=" + versionString + ", Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"));
            allAssemblies.Add(new _g1774("System.EnterpriseServices", "System.EnterpriseServices, Version=" + versionString + ", Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"));
            allAssemblies.Add(new _g1774("System.Management", "System.Management, Version=" + versionString + ", Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"));
            allAssemblies.Add(new _g1774("System.Messaging", "System.Messaging, Version=" + versionString + ", Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"));
            allAssemblies.Add(new _g1774("System.Runtime.Remoting", "System.Runtime.Remoting, Version=" + versionString + ", Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            allAssemblies.Add(new _g1774("System.Runtime.Serialization.Formatters.Soap", "System.Runtime.Serialization.Formatters.Soap, Version=" + versionString + ", Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"));
            allAssemblies.Add(new _g1774("System.Security", "System.Security, Version=" + versionString + ", Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"));
            allAssemblies.Add(new _g1774("System.ServiceProcess", "System.ServiceProcess, Version=" + versionString + ", Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"));
            allAssemblies.Add(new _g1774("System.Transactions", "System.Transactions, Version=" + versionString + ", Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            allAssemblies.Add(new _g1774("System.Web", "System.Web, Version=" + versionString + ", Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"));
            allAssemblies.Add(new _g1774("System.Web.Mobile", "System.Web.Mobile, Version=" + versionString + ", Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"));
            allAssemblies.Add(new _g1774("System.Web.RegularExpressions", "System.Web.RegularExpressions, Version=" + versionString + ", Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"));
            allAssemblies.Add(new _g1774("System.Web.Services", "System.Web.Services, Version=" + versionString + ", Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"));
            allAssemblies.Add(new _g1774("System.AddIn", "System.AddIn, Version=" + systemXmlVersion + ", Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            allAssemblies.Add(new _g1774("System.AddIn.Contract", "System.AddIn.Contract, Version=" + versionString + ", Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"));
            allAssemblies.Add(new _g1774("System.ComponentModel.DataAnnotations", "System.ComponentModel.DataAnnotations, Version=" + systemXmlVersion + ", Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
            // System.Core is guarded by its flag, the same way as the first three.
            if (!systemCoreAdded)
            {
                allAssemblies.Add(new _g1774("System.Core", "System.Core, Version=" + systemXmlVersion + ", Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            }
            allAssemblies.Add(new _g1774("System.Data.DataSetExtensions", "System.Data.DataSetExtensions, Version=" + systemXmlVersion + ", Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            allAssemblies.Add(new _g1774("System.Data.Entity", "System.Data.Entity, Version=" + systemXmlVersion + ", Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            allAssemblies.Add(new _g1774("System.Data.Entity.Design", "System.Data.Entity.Design, Version=" + systemXmlVersion + ", Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            allAssemblies.Add(new _g1774("System.Data.Linq", "System.Data.Linq, Version=" + systemXmlVersion + ", Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            allAssemblies.Add(new _g1774("System.Data.OracleClient", "System.Data.OracleClient, Version=" + systemXmlVersion + ", Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            allAssemblies.Add(new _g1774("System.Data.Services", "System.Data.Services, Version=" + systemXmlVersion + ", Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            allAssemblies.Add(new _g1774("System.Data.Services.Client", "System.Data.Services.Client, Version=" + systemXmlVersion + ", Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            allAssemblies.Add(new _g1774("System.Data.Services.Design", "System.Data.Services.Design, Version=" + systemXmlVersion + ", Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            allAssemblies.Add(new _g1774("System.DirectoryServices.AccountManagement", "System.DirectoryServices.AccountManagement, Version=" + systemXmlVersion + ", Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            allAssemblies.Add(new _g1774("System.IdentityModel", "System.IdentityModel, Version=" + systemCoreVersion + ", Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            allAssemblies.Add(new _g1774("System.IdentityModel.Selectors", "System.IdentityModel.Selectors, Version=" + systemCoreVersion + ", Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            allAssemblies.Add(new _g1774("System.IO.Log", "System.IO.Log, Version=" + systemCoreVersion + ", Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"));
            allAssemblies.Add(new _g1774("System.Management.Instrumentation", "System.Management.Instrumentation, Version=" + systemXmlVersion + ", Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            allAssemblies.Add(new _g1774("System.Net", "System.Net, Version=" + systemXmlVersion + ", Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"));
            allAssemblies.Add(new _g1774("System.Runtime.Serialization", "System.Runtime.Serialization, Version=" + systemCoreVersion + ", Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            allAssemblies.Add(new _g1774("System.ServiceModel", "System.ServiceModel, Version=" + systemCoreVersion + ", Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            allAssemblies.Add(new _g1774("System.ServiceModel.Web", "System.ServiceModel.Web, Version=" + systemXmlVersion + ", Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
            allAssemblies.Add(new _g1774("System.Web.Abstractions", "System.Web.Abstractions, Version=" + systemXmlVersion + ", Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
            allAssemblies.Add(new _g1774("System.Web.Entity", "System.Web.Entity, Version=" + systemXmlVersion + ", Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            allAssemblies.Add(new _g1774("System.Web.Entity.Design", "System.Web.Entity.Design, Version=" + systemXmlVersion + ", Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            allAssemblies.Add(new _g1774("System.Web.Extensions", "System.Web.Extensions, Version=" + systemXmlVersion + ", Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
            allAssemblies.Add(new _g1774("System.Web.Extensions.Design", "System.Web.Extensions.Design, Version=" + systemXmlVersion + ", Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
            allAssemblies.Add(new _g1774("System.Web.Routing", "System.Web.Routing, Version=" + systemXmlVersion + ", Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
            allAssemblies.Add(new _g1774("System.Workflow.Activities", "System.Workflow.Activities, Version=" + systemCoreVersion + ", Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
            allAssemblies.Add(new _g1774("System.Workflow.ComponentModel", "System.Workflow.ComponentModel, Version=" + systemCoreVersion + ", Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
            allAssemblies.Add(new _g1774("System.Workflow.Runtime", "System.Workflow.Runtime, Version=" + systemCoreVersion + ", Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
            allAssemblies.Add(new _g1774("System.WorkflowServices", "System.WorkflowServices, Version=" + systemXmlVersion + ", Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
            allAssemblies.Add(new _g1774("System.Xml.Linq", "System.Xml.Linq, Version=" + systemXmlVersion + ", Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            allAssemblies.Add(new _g1774("WindowsBase", "WindowsBase, Version=" + systemCoreVersion + ", Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
            allAssemblies.Add(new _g1774("PresentationCore", "PresentationCore, Version=" + systemCoreVersion + ", Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
            allAssemblies.Add(new _g1774("PresentationFramework", "PresentationFramework, Version=" + systemCoreVersion + ", Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
            allAssemblies.Add(new _g1774("System.Printing", "System.Printing, Version=" + systemCoreVersion + ", Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
            allAssemblies.Add(new _g1774("System.Speech", "System.Speech, Version=" + systemCoreVersion + ", Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
            allAssemblies.Add(new _g1774("System.Windows.Presentation", "System.Windows.Presentation, Version=" + systemXmlVersion + ", Culture=neutral, PublicKeyToken=b77a5c561934e089"));

            // These entries are added only when App._g22 is true, and each has the fixed version
            // 4.0.0.0.
            if (App._g22)
            {
                allAssemblies.Add(new _g1774("System.Activities", "System.Activities, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
                allAssemblies.Add(new _g1774("System.Activities.Core.Presentation", "System.Activities.Core.Presentation, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
                allAssemblies.Add(new _g1774("System.Activities.DurableInstancing", "System.Activities.DurableInstancing, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
                allAssemblies.Add(new _g1774("System.Activities.Presentation", "System.Activities.Presentation, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
                allAssemblies.Add(new _g1774("System.ComponentModel.Composition", "System.ComponentModel.Composition, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));
                allAssemblies.Add(new _g1774("System.Device", "System.Device, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));
                allAssemblies.Add(new _g1774("System.IO.Compression", "System.IO.Compression, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));
                allAssemblies.Add(new _g1774("System.IO.Compression.FileSystem", "System.IO.Compression.FileSystem, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));
                allAssemblies.Add(new _g1774("System.Net.Http", "System.Net.Http, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"));
                allAssemblies.Add(new _g1774("System.Net.Http.WebRequest", "System.Net.Http.WebRequest, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"));
                allAssemblies.Add(new _g1774("System.Numerics", "System.Numerics, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));
                allAssemblies.Add(new _g1774("System.Reflection.Context", "System.Reflection.Context, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));
                allAssemblies.Add(new _g1774("System.Runtime.Caching", "System.Runtime.Caching, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"));
                allAssemblies.Add(new _g1774("System.Runtime.DurableInstancing", "System.Runtime.DurableInstancing, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
                allAssemblies.Add(new _g1774("System.ServiceModel.Activation", "System.ServiceModel.Activation, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
                allAssemblies.Add(new _g1774("System.ServiceModel.Activities", "System.ServiceModel.Activities, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
                allAssemblies.Add(new _g1774("System.ServiceModel.Channels", "System.ServiceModel.Channels, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
                allAssemblies.Add(new _g1774("System.ServiceModel.Discovery", "System.ServiceModel.Discovery, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
                allAssemblies.Add(new _g1774("System.ServiceModel.Routing", "System.ServiceModel.Routing, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
                allAssemblies.Add(new _g1774("System.Web.ApplicationServices", "System.Web.ApplicationServices, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
                allAssemblies.Add(new _g1774("System.Web.DataVisualization", "System.Web.DataVisualization, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
                allAssemblies.Add(new _g1774("System.Windows.Forms.DataVisualization", "System.Windows.Forms.DataVisualization, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
                allAssemblies.Add(new _g1774("System.Windows.Input.Manipulations", "System.Windows.Input.Manipulations, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));
                allAssemblies.Add(new _g1774("System.Xaml", "System.Xaml, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            }

            // Runs over the whole of allAssemblies, including any entries the caller put there
            // before this call.
            foreach (_g1774 r in allAssemblies)
            {
                if (!knownAssemblyNames.Contains(r._g1413.ToLower()))
                    knownAssemblyNames.Add(r._g1413.ToLower());
            }
        }
        finally
        {
            // Set even if enumerating the domain or building references throws.
            ExtractorAssembliesLoaded = true;
        }
    }


    /// <summary>
    /// A case-sensitive substring test on a display name or a path. Any name containing "CSharp",
    /// "Microsoft.Build", "vshost", "Microsoft.VisualStudio" or App.ProductName is excluded.
    /// </summary>
    internal static bool IsExcludedAssembly(string assemblyName)
    {
        return assemblyName.Contains("Microsoft.VisualStudio") 
			|| assemblyName.Contains("vshost") 
			|| assemblyName.Contains("Microsoft.Build") || assemblyName.Contains(App.ProductName) || assemblyName.Contains("CSharp");
    }


    /// <summary>
    /// Lookup only, never a load. The key must match exactly the string the assembly was cached
    /// under.
    /// </summary>
    internal static Assembly GetLoadedAssembly(string assemblyName)
    {
        if (loadedAssemblies.ContainsKey(assemblyName))
        {
            return loadedAssemblies[assemblyName];
        }

        return null;
    }


    /// <summary>
    /// Returns null for an empty or excluded name, and any load exception is swallowed into null. A
    /// success is cached under the actual FullName, which can differ from the requested text. A
    /// repeat request with that differing text then misses the cache and calls Assembly.Load again.
    /// </summary>
    internal static Assembly LoadAssemblyByFullName(string fullName)
    {
        if (fullName.Length == 0)
            return null;

        if (IsExcludedAssembly(fullName))
            return null;

        if (loadedAssemblies.ContainsKey(fullName))
            return loadedAssemblies[fullName];

        Assembly ass = null;

        // example fullName: System.Xml, Version=4.0.0.0, Culture=neutral, PublicKeyToken=B77A5C561934E089
        try
        {
            ass = Assembly.Load(fullName);
        }
        catch (Exception)
        {
        }

        if (ass != null)
        {
            if (!loadedAssemblies.ContainsKey(ass.FullName))
                loadedAssemblies.Add(ass.FullName, ass);
        }

        return ass;
    }


    /// <summary>
    /// Accepts three forms: a fully qualified display name, a path detected by a slash or
    /// backslash, or a bare name. Empty and excluded strings give null. Exceptions from LoadFrom or
    /// partial-name loading are shown in a message unless BypassAssemblyResolutionDialogs is set,
    /// and null is returned. A success is cached under the string exactly as given.
    /// </summary>
    internal static Assembly LoadAssembly(string assemblyStr)
    {
        if (assemblyStr.Length == 0)
            return null;

        if (IsExcludedAssembly(assemblyStr))
            return null;

        if (loadedAssemblies.ContainsKey(assemblyStr))
            return loadedAssemblies[assemblyStr];

        Assembly ass = null;

        try
        {
            if (AssemblyNameIsFullyQualified(assemblyStr))
            {
                try
                {
                    ass = Assembly.Load(assemblyStr);
                }
                catch { }

                // If the exact full name fails, the short name before the first comma is tried
                // with partial-name loading. "MyLib, Version=..." loads by "MyLib", which may
                // return another version.
                if (ass == null)
                {
                    // just get the first part
                    int commaIndex = assemblyStr.IndexOf(',');
                    if (commaIndex > -1)
                    {
                        string shortName = assemblyStr.Substring(0, commaIndex).Trim();
                        ass = Assembly.LoadWithPartialName(shortName);
                    }
                }
            }
            else if (assemblyStr.Contains("\\") || assemblyStr.Contains("/"))
            {
                if (File.Exists(assemblyStr))
                {
                    ass = Assembly.LoadFrom(assemblyStr);
                }
            }
            else
            {
                // Neither fully qualified nor containing a separator: a bare name, or a file name
                // without a directory, goes to partial-name loading.
                ass = Assembly.LoadWithPartialName(assemblyStr);
            }
        }
        catch (Exception e)
        {
            if (!BypassAssemblyResolutionDialogs)
            {
                AppUI.DisplayToMessageBoxOrConsole("Assembly loading failed for " + assemblyStr + " with exception: " + e.Message);
            }
        }

        if (ass != null && !loadedAssemblies.ContainsKey(assemblyStr))
            loadedAssemblies.Add(assemblyStr, ass);

        return ass;
    }


    internal static bool IsKnownAssembly(string assName)
    {
        string lower;

        int commaIndex = assName.IndexOf(',');
        if (commaIndex > -1)
            lower = assName.Substring(0, commaIndex).Trim().ToLower();
        else
            lower = assName.ToLower();

        return knownAssemblyNames.Contains(lower);

    }


    /// <summary>
    /// Returns the result of UserTypeCache.ElvaLin_g40 unchanged.
    /// </summary>
    internal static bool LoadUserAssembly(string assemblyPath, bool fromProject)
    {

        if (UserTypeCache.ElvaLin_g40(assemblyPath, fromProject))
            return true;



        return false;
    }

    /// <summary>
    /// fileExists reports File.Exists on assemblyFilePath. If the file exists but
    /// UserTypeCache.ElvaLin_g40 rejects it, a new _g1231 is recorded with assemblyPath, not the
    /// file path, in _g1232. A missing file adds nothing; the caller learns of it only through
    /// fileExists.
    /// </summary>
    internal static void CheckAssemblyFile(string assemblyFilePath, string assemblyPath, List<_g1231> failedAssemblyLocations, out bool fileExists, bool fromProject)
    {
        if (File.Exists(assemblyFilePath))
        {
            fileExists = true;
            if (!UserTypeCache.ElvaLin_g40(assemblyFilePath, fromProject))
            {
                _g1231 kvp = new _g1231();
                kvp._g1232 = assemblyPath;

                failedAssemblyLocations.Add(kvp);
            }
        }
        else
            fileExists = false;
    }



    /// <summary>
    /// True when all three words appear anywhere in the string, case-sensitively. They are not
    /// checked to be attribute keys, so a path containing all three also counts.
    /// </summary>
    internal static bool AssemblyNameIsFullyQualified(string str)
    {
        return str.Contains("Version") && str.Contains("Culture") && str.Contains("PublicKeyToken");
    }


    // System.Diagnostics.Process+Kernel32+TerminalServicesApi
    // System.Byte
    // System.Collections.Generic.List`1[System.Int32]
    // System.Collections.Generic.List`1[[System.Int32]]
    // System.Collections.Generic.List`1[System.Collections.Generic.List`1[System.Int32]]
    internal static string GetNonGenericTypeName(string generic)
    {
        // Strips the arity and the argument list and turns nesting '+' into '.'.
        // "System.Collections.Generic.List`1[System.Int32]" gives
        // "System.Collections.Generic.List", "System.Diagnostics.Process+Kernel32" gives
        // "System.Diagnostics.Process.Kernel32", and null gives an empty string.
        try
        {
            if (generic == null)
                return "";

            int backTickIndex = generic.IndexOf('`');
            int squareBracketIndex;

            if (backTickIndex > -1)
            {
                squareBracketIndex = generic.IndexOf('[', backTickIndex);

                string genNestedCountStr;

                if (squareBracketIndex > -1)
                {
                    // If the text between the backtick and '[' holds '+' or '.', a nested type
                    // follows the generic one. For "Outer`1+Inner[System.Int32]" the text is
                    // "1+Inner", so an empty string is returned.
                    genNestedCountStr = generic.Substring(backTickIndex + 1, squareBracketIndex - backTickIndex - 1);
                    if (genNestedCountStr.IndexOf('+') > -1 || genNestedCountStr.IndexOf('.') > -1)
                        return "";
                }
                else
                {
                    // With no '[' the whole tail after the backtick gets the same check.
                    // "Outer`1+Inner" also gives an empty string, while "List`1" gives "List".
                    if (generic.Substring(backTickIndex).IndexOf('+') > -1
                        || generic.Substring(backTickIndex).IndexOf('.') > -1)
                    {
                        return "";
                    }
                }
                return generic.Substring(0, backTickIndex).TrimEnd().Replace('+', '.');
            }
            else
                return generic.Replace('+', '.');
        }
        catch (Exception e)
        {
            throw e;
        }
    }


    /// <summary>
    /// Converts a reflection generic name into source form and recurses into the arguments. With
    /// bracket parts "System.String" and "System.Int32" and the name
    /// "System.Collections.Generic.Dictionary`2", it outputs
    /// "System.Collections.Generic.Dictionary", "&lt;System.String, System.Int32&gt;" and 2. A name
    /// lacking either '[' or '`' only has '+' turned into '.'. An unmatched bracket, or arities
    /// that do not use up every bracket part, leave all outputs empty or zero.
    /// </summary>
    static void ConvertGenericTypeName(string str, out string convertedNamespaceOrClassName, out string genericPartAfterBackQuoteBracket, out int genericArgCount)
    {
        convertedNamespaceOrClassName = "";
        genericPartAfterBackQuoteBracket = "";
        genericArgCount = 0;
        try
        {
            int squareBracketIndex = str.IndexOf('[');

            if (squareBracketIndex > -1 && str.IndexOf('`') > -1)
            {
                int brackIndex = _g102._g107(str, squareBracketIndex, _g101.Square);
                if (brackIndex == -1)
                {
                    return;
                }

                // answer runs from the '[' to the index _g102._g107 returns, both inclusive. The
                // text before the '[' is then split on '+' into nesting parts.
                string answer = str.Substring(squareBracketIndex, 1 + brackIndex - squareBracketIndex);
                string importingAssemblyTypeFullName = str.Substring(0, squareBracketIndex).TrimEnd();


                string bracketContent = _g102._g103(answer, 0, answer.Length - 1).Trim();
                string[] bracketParts = _g1318._g1352(bracketContent, ',');

                string[] namespaceParts = _g1318._g1352(importingAssemblyTypeFullName, '+');
                int bracketPartIndex = 0;

                string convertedClassPart = "";
                string genericPart = "";
                // Each nesting part is joined to the previous one with '.'. A part carrying a
                // backtick takes its arguments from bracketParts in order.
                for (int i = 0; i < namespaceParts.Length; i++)
                {
                    string namespaceB = namespaceParts[i].Trim();

                    if (convertedClassPart.Length > 0)
                        convertedClassPart += ".";

                    int backQuoteBracketIndex = namespaceB.IndexOf('`');
                    if (backQuoteBracketIndex > -1)
                    {
                        // The arity is the text after the backtick; Convert.ToInt32 throws on
                        // anything else, and the catch below rethrows it.
                        int genericCount = Convert.ToInt32(namespaceB.Substring(backQuoteBracketIndex + 1));
                        string genericArgs = "<";
                        for (int j = 1; j <= genericCount; j++)
                        {
                            // bracketPartIndex counts the arguments used up across all nesting
                            // parts, so an outer type takes its arguments before the next part
                            // does.
                            bracketPartIndex++;


                            if (j > 1)
                                genericArgs += ", ";

                            string f = bracketParts[bracketPartIndex - 1].Trim();

                            // When f passes the ElvaLin_g1310 test with '[', its first and last
                            // characters are cut off. If a comma then comes before any '[',
                            // everything from that comma on is dropped, so "[System.Int32,
                            // mscorlib]" would become "System.Int32".
                            if (_g1308.ElvaLin_g1310(f, '['))
                            {
                                f = f.Substring(1, f.Length - 2);

                                int commaIndex4 = _g1308._g1316(f, ',');
                                int sqBracketIndex = _g1308._g1316(f, '[');
                                if (commaIndex4 > -1)
                                {
                                    if (sqBracketIndex == -1 || commaIndex4 < sqBracketIndex)
                                        f = f.Substring(0, commaIndex4).TrimEnd();
                                }
                            }



                            string convertedFn;
                            string f2;
                            int genericArgCountFn2;
                            // Each argument is converted recursively, so generic arguments nested
                            // inside arguments are rewritten too. Its name and its own generic
                            // part are concatenated.
                            ConvertGenericTypeName(f, out convertedFn, out f2, out genericArgCountFn2);
                            genericArgs += convertedFn + f2;
                        }
                        genericArgs += ">";

                        convertedClassPart += namespaceB.Substring(0, backQuoteBracketIndex).TrimEnd();

                        // Only the last nesting part's arguments go to the generic output. Earlier
                        // parts keep theirs inline: parts "Outer`1" and "Inner" with one argument
                        // "System.Int32" give "Outer<System.Int32>.Inner", with an empty generic
                        // part and a count of 0.
                        if (i == namespaceParts.Length - 1)
                        {
                            genericPart = genericArgs;
                            genericArgCount = genericCount;
                        }
                        else
                            convertedClassPart += genericArgs;
                    }
                    else
                    {
                        convertedClassPart += namespaceB;
                    }
                }

                // Every bracket part must be used up by the arities. Otherwise the outputs stay
                // empty, and callers receive an empty name.
                if (bracketPartIndex != bracketParts.Length)
                {
                    return;
                }

                convertedNamespaceOrClassName = convertedClassPart;
                genericPartAfterBackQuoteBracket = genericPart;
            }
            else
            {
                // Covers non-generic names and bracketed names without a backtick, such as arrays:
                // "System.Byte[]" is unchanged apart from '+'.
                convertedNamespaceOrClassName = str.Replace('+', '.');
            }
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }


    /// <summary>
    /// Applies only to interfaces whose name passes the ElvaLin_g1310 test with '_'. The first
    /// character of typeName is dropped. The qualified name is the text before the _g1308._g1317
    /// index for '.' plus "." plus the shortened name, or empty when that index is -1. Otherwise
    /// the method returns false with both outputs empty.
    /// </summary>
    internal static bool TryGetConvertedInterfaceName(Type type, string typeName, string convertedNamespaceOrClassName, out string convertedInterfaceName, out string convertedQualifiedName)
    {
        if (type.IsInterface && _g1308.ElvaLin_g1310(typeName, '_'))
        {
            convertedInterfaceName = typeName.Substring(1);

            int periodIndex = _g1308._g1317(convertedNamespaceOrClassName, '.');
            if (periodIndex > -1)
                convertedQualifiedName = convertedNamespaceOrClassName.Substring(0, periodIndex) + "." + convertedInterfaceName;
            else
                convertedQualifiedName = "";

            return true;
        }

        convertedInterfaceName = "";
        convertedQualifiedName = "";
        return false;
    }

    /// <summary>
    /// Produces three strings for a Type: the converted base name, the converted generic arguments,
    /// and the raw bracket suffix. Results are memoized in convertedTypeNames. Generic types go
    /// through ConvertGenericTypeName on FullName, or on ToString when FullName is null, and leave
    /// genericPart empty. Other types, including arrays and by-ref types, start from ToString with
    /// '+' replaced and trailing '&amp;' trimmed.
    /// </summary>
    internal static void GetConvertedTypeName(Type type, out string convertedBaseTypeName, out string convertedGenericPart, out string genericPart)
    {
        _g1686 t;
        // A hit returns the stored strings without any recomputation.
        if (convertedTypeNames.TryGetValue(type, out t))
        {
            convertedBaseTypeName = t.ElvaLin_g370;
            convertedGenericPart = t._g371;
            genericPart = t._g1687;
            return;
        }
        convertedGenericPart = "";
        genericPart = "";

        string temp;
        if (type.IsGenericType)
        {
            // System.Diagnostics.Process+Kernel32+TerminalServicesApi

            int genericArgCount;
            if (type.FullName != null)
                ConvertGenericTypeName(type.FullName, out temp, out convertedGenericPart, out genericArgCount);
            else
                ConvertGenericTypeName(type.ToString(), out temp, out convertedGenericPart, out genericArgCount);

            // A trailing '&' is trimmed from the base name after conversion, and the result is
            // cached before returning.
            convertedBaseTypeName = GetNonGenericTypeName(temp).TrimEnd('&');
            convertedTypeNames.Add(type, new _g1686(convertedBaseTypeName, convertedGenericPart, genericPart));
            return;
        }

        temp = type.ToString().Replace('+', '.');

        // handle '&' for byref args 
        // System.Reflection.Missing& -> System.Reflection.Missing
        temp = temp.TrimEnd('&');

        // byte[][]
        if (temp[temp.Length - 1] == ']')
        {
            // The index from _g102._g109 for the final ']' is taken as where the last bracket
            // group opens. The loop below decides whether the brackets are array ranks or a
            // generic argument list.
            int beginBracIndex = _g102._g109(temp, temp.Length - 1, _g101.Square);
            if (beginBracIndex > -1)
            {
                bool markIt = true;
                int bgIndx = beginBracIndex;

                // markIt stays true only if the loop ends because the character after the current
                // '[' fails ElvaLin_g885._g888. A matched group followed by anything other than
                // '[' clears it.
                while (ElvaLin_g885._g888(temp[bgIndx + 1]))
                {
                    int backBracIndx = _g102._g107(temp, bgIndx, _g101.Square);
                    if (backBracIndx > -1)
                    {
                        if (backBracIndx + 1 < temp.Length && _g1318._g1368(temp, backBracIndx + 1) == '[')
                        {
                            bgIndx = _g1308._g1316(temp, '[', backBracIndx + 1);
                        }
                        else
                        {
                            markIt = false;
                            break;
                        }
                    }
                }

                if (markIt)
                {
                    int genericStartIndex = bgIndx;

                    // With markIt set, the text from bgIndx to the end is kept unconverted as
                    // genericPart. Only the text before it goes through the generic conversion.
                    genericPart = temp.Substring(genericStartIndex);
                    string temp2 = temp.Substring(0, genericStartIndex).TrimEnd();
                    string temp3;

                    int genericArgCount3;
					ConvertGenericTypeName(temp2, out temp2, out temp3, out genericArgCount3);

                    convertedBaseTypeName = GetNonGenericTypeName(temp2);
                    convertedGenericPart = temp3;
                }
                else
                {
                    string temp22;
                    string temp33;
                    int genericArgCount33;

                    ConvertGenericTypeName(temp, out temp22, out temp33, out genericArgCount33);

                    // Without markIt the whole string is converted, and genericPart stays empty.
                    convertedBaseTypeName = GetNonGenericTypeName(temp22);
                    convertedGenericPart = temp33;
                }
            }
            else
            {
                // No opening bracket was found, so the name is kept as ToString gave it, after the
                // '+' and '&' changes.
                convertedBaseTypeName = temp;
            }
        }
        else
        {
            convertedBaseTypeName = temp;
        }

        // Non-generic results are cached here, including those where genericPart holds a raw
        // suffix.
        convertedTypeNames.Add(type, new _g1686(convertedBaseTypeName, convertedGenericPart, genericPart));
    }

    /// <summary>
    /// Tests the first character only: true when its code is above 122, the code of 'z'. '{', '|',
    /// '}' and '~' (123 to 126) therefore count as well, and an empty string gives false.
    /// </summary>
    internal static bool StartsWithNonAsciiChar(string str)
    {
        if (str.Length > 0 && Convert.ToInt32(str[0]) > 122)
            return true;

        return false;
    }


    // needed to remove partial from type decl names for converting to field refs
    internal static void RemovePartialModifier(ref string str, string language)
    {
        // The last flag passed to _g1318._g1348 is false only when _g1824._g1829 is VBCode.
        _g1318._g1348(ref str, "partial ", "", false, false, !(_g1824._g1829 == _g1683.VBCode));
    }

    /// <summary>
    /// Writes one stub source file per entry. The file holds directives, namespace openings popped
    /// from the _g629 stack, the ElvaLin_g625 lines, a header built from _g621 and _g622, the base
    /// list, the _g628 members and the matching closers. Layout follows _g1824._g1829 (C# braces or
    /// VB End lines), while the extension follows _g1824._g1828. Every written name is added to
    /// outFileNames, which also keeps names unique within a run.
    /// </summary>
    internal static void WriteTypeStubFiles(Dictionary<string, ElvaLin_g620> nsOrTypequalNames, List<string> outFileNames)
    {
        foreach (string name in nsOrTypequalNames.Keys)
        {
            // The count is taken before the loop below pops the stack empty, and it drives the
            // closing loop. A second call with the same entries would therefore write no
            // namespaces.
            int namespaceCount = nsOrTypequalNames[name]._g629.Count;
            StringBuilder sb = new StringBuilder();

            foreach (string directive in nsOrTypequalNames[name]._g624)
            {
                // Lines are joined by prefixing _g1318._g1323, so the text has no separator after
                // its last line.
                sb.Append(_g1318._g1323 + directive);
            }

            int ord = 0;
            while (nsOrTypequalNames[name]._g629.Count > 0)
            {
                string nsName = nsOrTypequalNames[name]._g629.Pop();

                ord++;
                string spaceChars;
                // Depth indentation: the outermost namespace gets none and deeper ones get
                // _g1318._g1379(ord - 1).
                if (ord == 1)
                    spaceChars = "";
                else
                    spaceChars = _g1318._g1379(ord - 1);

                // VB namespace lines pass the keyword through _g1318._g1337 and open no brace; C#
                // adds a brace line under each.
                if (_g1824._g1829 == _g1683.VBCode)
                    sb.Append(_g1318._g1323 + spaceChars + _g1318._g1337(ElvaLin_g1975._g2016) + " " + nsName);
                else
                {
                    sb.Append(_g1318._g1323 + spaceChars + ElvaLin_g1975._g2016 + " " + nsName);
                    sb.Append(_g1318._g1323 + spaceChars + "{");
                }
            }

            if (nsOrTypequalNames[name].ElvaLin_g625.Count > 0)
            {
                foreach (string usingName in nsOrTypequalNames[name].ElvaLin_g625)
                {
                    sb.Append(_g1318._g1323 + usingName);
                }
            }

            // the interface, class or structure
            sb.Append(_g1318._g1323 + nsOrTypequalNames[name]._g621);
            sb.Append(nsOrTypequalNames[name]._g622);
            // baseTypeDecl is derived from the header by ElvaLin_g1325 and prefixed to the brace,
            // Inherits, Implements and closing lines.
            string baseTypeDecl = _g1318.ElvaLin_g1325(nsOrTypequalNames[name]._g621);

            // The C# base list is ": " followed by the _g627 names separated by commas, then
            // _g623, then the opening brace on its own line. _g626 is written only for VB.
            if (_g1824._g1829 == _g1683.CSharpCode)
            {
                if (nsOrTypequalNames[name]._g627.Count > 0)
                {
                    sb.Append(": ");
                    for (int interfaceNum = 0; interfaceNum < nsOrTypequalNames[name]._g627.Count; interfaceNum++)
                    {
                        if (interfaceNum > 0)
                            sb.Append(", ");

                        sb.Append(nsOrTypequalNames[name]._g627[interfaceNum]);
                    }
                }
                sb.Append(nsOrTypequalNames[name]._g623);

                sb.Append(_g1318._g1323 + baseTypeDecl + "{");
            }
            else if (_g1824._g1829 == _g1683.VBCode)
            {
                // base interface
                if (nsOrTypequalNames[name]._g626.Length > 0)
                {
                    sb.Append(_g1318._g1323 + baseTypeDecl + _g1697.ElvaLin_g1720 + "Inherits " + nsOrTypequalNames[name]._g626);
                }

                // base interfaces
                if (nsOrTypequalNames[name]._g627.Count > 0)
                {
                    sb.Append(_g1318._g1323 + baseTypeDecl + _g1697.ElvaLin_g1720 + "Implements ");
                    for (int interfaceNum = 0; interfaceNum < nsOrTypequalNames[name]._g627.Count; interfaceNum++)
                    {
                        if (interfaceNum > 0)
                            sb.Append(", ");

                        sb.Append(nsOrTypequalNames[name]._g627[interfaceNum]);
                    }
                }
            }


            // add members
            foreach (string functionText in nsOrTypequalNames[name]._g628)
            {
                sb.Append(_g1318._g1323 + functionText);
            }

            // end the interface, class or structure
            if (_g1824._g1829 == _g1683.CSharpCode)
            {
                sb.Append(_g1318._g1323 + baseTypeDecl + "}");
            }
            else if (_g1824._g1829 == _g1683.VBCode)
            {
                string baseTypeType; // "Class", "Interface" or "Structure"

                // Any kind other than ClassType or StructType closes as Interface.
                if (nsOrTypequalNames[name].ElvaLin_g630 == _g1442.ClassType)
                    baseTypeType = "Class";
                else if (nsOrTypequalNames[name].ElvaLin_g630 == _g1442.StructType)
                    baseTypeType = "Structure";
                else
                    baseTypeType = "Interface";

                sb.Append(_g1318._g1323 + baseTypeDecl + "End " + baseTypeType);
            }

            // Closers go innermost first, so indentation shrinks as i rises. With three namespaces
            // they get _g1379(2), then _g1379(1), then none, mirroring the openings.
            for (int i = 1; i <= namespaceCount; i++)
            {
                string spaceChars;
                if (i == namespaceCount)
                    spaceChars = "";
                else
                    spaceChars = _g1318._g1379(namespaceCount - i);

                if (_g1824._g1829 == _g1683.CSharpCode)
                {
                    sb.Append(_g1318._g1323 + spaceChars + "}");
                }
                else if (_g1824._g1829 == _g1683.VBCode)
                {
                    sb.Append(_g1318._g1323 + spaceChars + "End Namespace");
                }
            }

            string fileExt;
            // The extension follows the output language _g1828, not _g1829. For anything other
            // than Java or C++ it is empty, so the name ends in a bare '.'.
            if (_g1824._g1828 == _g1683.JavaCode)
                fileExt = "java";
            else if (_g1824._g1828 == _g1683.CPlusCode)
                fileExt = "h";
            else
                fileExt = "";

            // The path is the entry's _g631 folder joined with the entry key as the file name.
            string fileName = nsOrTypequalNames[name]._g631 + System.IO.Path.DirectorySeparatorChar + name + "." + fileExt;

            // Collisions are checked against outFileNames only, not the disk. If "Foo.java" is
            // taken the next name is "Foo - 2.java", then "Foo - 3.java".
            int count = 1;
            while (outFileNames.Contains(fileName))
            {
                count++;
                fileName = nsOrTypequalNames[name]._g631 + System.IO.Path.DirectorySeparatorChar + name + " - " + count.ToString() + "." + fileExt;
            }

            outFileNames.Add(fileName);
            ElvaLin_g740._g743(fileName, sb.ToString(), nsOrTypequalNames[name]._g632);

        }
    }

    /// <summary>
    /// Renders a parameter's default value as source text for the target language. A null default
    /// or any exception gives the language's keyword constant. String defaults get double quotes and
    /// char defaults single quotes, with backslashes and the quote escaped.
    /// </summary>
    internal static string GetDefaultValueText(ParameterInfo parameterInfo)
    {
        try
        {
            if (parameterInfo.DefaultValue == null)
                return ElvaLin_g1975._g2052;

            string typeName;
            // Generic parameter types are reduced to their base name before the comparisons. '&'
            // is trimmed so that by-ref parameters compare by their element type name.
            if (parameterInfo.ParameterType.IsGenericType)
                typeName = GetNonGenericTypeName(parameterInfo.ParameterType.ToString().Replace('+', '.')).TrimEnd('&');
            else
                typeName = parameterInfo.ParameterType.ToString().Replace('+', '.').TrimEnd('&');

            if (typeName == "System.String")
                return "\"" + parameterInfo.DefaultValue.ToString().Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
            if (typeName == "System.Char")
                return "'" + parameterInfo.DefaultValue.ToString().Replace("\\", "\\\\").Replace("'", "\\'") + "'";

            // When the default is Missing, C++ and C# get the Missing.Value expression and every
            // other language gets the keyword constant.
            if (parameterInfo.DefaultValue.ToString() == "System.Reflection.Missing")
            {
                if (_g1824._g1828 == _g1683.CPlusCode)
                    return "System::Reflection::Missing.Value";

                if (_g1824._g1828 == _g1683.CSharpCode)
                    return "System.Reflection.Missing.Value";

                return ElvaLin_g1975._g2052;
            }

            // DateTime defaults become a Parse call on their ToString text in C++ and C#, and a
            // quoted string in other non-Java languages. Java falls through to the plain text
            // below.
            if (_g1824._g1828 != _g1683.JavaCode && typeName == "System.DateTime")
            {
                if (_g1824._g1828 == _g1683.CPlusCode)
                    return "System::DateTime::Parse(\"" + parameterInfo.DefaultValue.ToString() + "\")";

                if (_g1824._g1828 == _g1683.CSharpCode)
                    return "System.DateTime.Parse(\"" + parameterInfo.DefaultValue.ToString() + "\")";

                return "\"" + parameterInfo.DefaultValue.ToString() + "\"";
            }

            string valueText = parameterInfo.DefaultValue.ToString();
            // Booleans become lower-case. Enum defaults are prefixed with the enum's full name
            // ('+' as '.'), joined by "::" for C++ and "." otherwise. Other values, numbers
            // included, are emitted through ToString, so the current culture sets number
            // formatting.
            if (valueText == "True")
                valueText = "true";
            else if (valueText == "False")
                valueText = "false";
            else if (parameterInfo.ParameterType.BaseType != null && parameterInfo.ParameterType.BaseType.FullName == "System.Enum")
            {
                if (_g1824._g1828 == _g1683.CPlusCode)
                    valueText = parameterInfo.ParameterType.FullName.Replace('+', '.') + "::" + valueText;
                else
                    valueText = parameterInfo.ParameterType.FullName.Replace('+', '.') + "." + valueText;
            }

            return valueText;
        }
        catch
        {
            return ElvaLin_g1975._g2052;
        }
    }

    internal static bool BypassAssemblyResolutionDialogs
    {
        // Parsed with Convert.ToBoolean, with "false" when unset. LoadAssembly reads it before
        // showing a load failure message.
        get { return Convert.ToBoolean(DorbevoSettings.GetOptionValue(BypassAssemblyResolutionDialogsSettingName, "false")); }
        set { DorbevoSettings.SetOptionValue(BypassAssemblyResolutionDialogsSettingName, value.ToString().ToLower()); }
    }

    /// <summary>
    /// Writes only when AppUI.ElvaLin_g1625 is set. Each entry prints _g1232 if it is non-empty,
    /// else _g1233 if that is non-empty, else nothing. Any exception while printing is replaced by
    /// one generic console line, and the remaining entries are skipped.
    /// </summary>
    internal static void ReportUnresolvedAssemblies(List<_g1231> failedAssemblyLocations)
    {
        if (AppUI.ElvaLin_g1625)
        {
            try
            {
                foreach (_g1231 location in failedAssemblyLocations)
                {
                    if (location._g1232.Length > 0)
                        Console.WriteLine("The " + location._g1232 + " assembly could not be resolved.");
                    else if (location._g1233.Length > 0)
                        Console.WriteLine("The " + location._g1233 + " project assembly could not be resolved.");
                }
            }
            catch
            {
                Console.WriteLine("Error displaying assembly resolution failure messages to console.");
            }
        }
    }

    internal static HashSet<string> ObjectMethodNames
    {
        get { return objectMethodNames; }
    }

    /// <summary>
    /// An exact, case-sensitive match on the bare or System.Collections.Generic-qualified name.
    /// Forms with a suffix, such as "Dictionary`2" or "Dictionary&lt;K, V&gt;", do not match.
    /// </summary>
    internal static bool IsDictionaryTypeName(string typeName)
    {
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
    /// The getter is preferred, and a readable property never falls back to its setter. A property
    /// with a private getter and a public setter therefore gives null. Private or internal
    /// accessors give null; protected ones are returned.
    /// </summary>
    internal static MethodInfo GetAccessorMethod(PropertyInfo property)
    {

        // get by preference or take getter or setter
        if (property.CanRead)
        {
            MethodInfo mi = property.GetGetMethod(true);
            if (mi == null || IsNonPublicMethod(mi))
                return null;
            else
                return mi;
        }
        else if (property.CanWrite)
        {
            MethodInfo mi = property.GetSetMethod(true);
            if (mi == null || IsNonPublicMethod(mi))
                return null;
            else
                return mi;
        }
        else
            return null;
    }


    /// <summary>
    /// FlattenHierarchy affects only static members, adding the public and protected static members
    /// of base types.
    /// </summary>
    internal static BindingFlags AllMembersBindingFlags
    {
        get
        {
            return BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
        }
    }


    /// <summary>
    /// Same as AllMembersBindingFlags without Static. FlattenHierarchy then changes nothing,
    /// because it applies only to static members.
    /// </summary>
    internal static System.Reflection.BindingFlags InstanceMembersBindingFlags
    {
        get
        {
            return BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
        }
    }


    /// <summary>
    /// Visibility flags alone. Reflection member lookups also need Instance or Static, so these
    /// flags by themselves match no members.
    /// </summary>
    internal static System.Reflection.BindingFlags PublicAndNonPublicBindingFlags
    {
        get
        {
            return BindingFlags.Public | BindingFlags.NonPublic;
        }
    }


    /// <summary>
    /// Nested protected or protected internal types are not counted as non-public here.
    /// </summary>
    internal static bool IsNestedNonPublic(System.Type type)
    {
        return type.IsNestedPrivate || type.IsNestedAssembly;
    }



    /// <summary>
    /// Only private and internal count. Protected, protected internal and private protected methods
    /// give false.
    /// </summary>
    internal static bool IsNonPublicMethod(System.Reflection.MethodInfo mi)
    {
        return mi.IsPrivate || mi.IsAssembly;
    }



    internal static bool IsNonPublicField(FieldInfo field)
    {
        return field.IsPrivate || field.IsAssembly;
    }


    /// <summary>
    /// Takes the content of the curly pair at openCurlyIndex through _g102._g103 and splits it on
    /// commas with _g1318._g1352. Only the first trimmed piece goes to _g1573._g97; empty content
    /// leaves all three outputs empty.
    /// </summary>
    internal static void SplitFirstMember(string str, int openCurlyIndex, out string left, out string middle, out string right)
    {

        left = "";
        middle = "";
        right = "";

        string trimmedMembers = _g102._g103(str, openCurlyIndex, _g101.Curly).Trim();
        if (trimmedMembers.Length > 0)
        {
            string[] comprisors = _g1318._g1352(trimmedMembers, ',');
            string temp = comprisors[0].Trim();

            _g1573._g97(temp, true, out left, out middle, out right);
        }
    }



    /// <summary>
    /// For generic types the arity is stripped, so List`1 gives List. When FullName is null the
    /// short name fills both outputs. For a type nested in a generic type, '+' becomes '.' before
    /// the arity check, so GetNonGenericTypeName returns an empty fullTypeName.
    /// </summary>
    internal static void GetTypeNames(Type type, out string typeName, out string fullTypeName)
    {
        if (type.IsGenericType)
            typeName = GetNonGenericTypeName(type.Name);
        else
            typeName = type.Name;

        if (type.FullName == null)
        {
            fullTypeName = typeName;
            return;
        }

        if (type.IsGenericType)
            fullTypeName = GetNonGenericTypeName(type.FullName.Replace('+', '.'));
        else
            fullTypeName = type.FullName.Replace('+', '.');
    }


    /// <summary>
    /// Works from BaseType. Interfaces and System.Object have none, so both outputs are empty for
    /// them.
    /// </summary>
    internal static void GetBaseTypeNames(Type type, out string convertedBaseInterfaceName, out string baseInterfaceName)
    {
        if (type.BaseType != null)
            GetTypeNames(type.BaseType, out convertedBaseInterfaceName, out baseInterfaceName);
        else
        {
            convertedBaseInterfaceName = "";
            baseInterfaceName = "";
        }
    }


    internal static bool IsExcludedCollectionType(string typeBaseName)
    {
        return excludedCollectionTypeNames.Contains(typeBaseName);
    }

    /// <summary>
    /// An exact match on the two full names only; a class derived from either one is not matched
    /// here.
    /// </summary>
    internal static bool IsFormOrControl(string typeName)
    {
        return typeName == "System.Windows.Forms.Form" || typeName == "System.Windows.Forms.Control";
    }


    /// <summary>
    /// Matches on the generic flag and the simple Name "IEnumerable`1", not the namespace.
    /// GetInterfaces includes inherited interfaces but not the type itself, so IEnumerable&lt;T&gt;
    /// alone gives false.
    /// </summary>
    internal static bool ImplementsGenericIEnumerable(Type type)
    {

        foreach (Type ifc in type.GetInterfaces())
        {
            if (ifc.IsGenericType && ifc.Name == "IEnumerable`1")
                return true;
        }

        return false;
    }


    /// <summary>
    /// The same check by simple Name "ICollection`1", so any generic interface with that name
    /// counts.
    /// </summary>
    internal static bool ImplementsGenericICollection(Type type)
    {

        foreach (Type ifc in type.GetInterfaces())
        {
            if (ifc.IsGenericType && ifc.Name == "ICollection`1")
                return true;
        }

        return false;
    }


    /// <summary>
    /// Non-generic ICollection, compared by full name; interfaces with a null FullName are skipped.
    /// </summary>
    internal static bool ImplementsICollection(Type type)
    {

        foreach (Type ifc in type.GetInterfaces())
        {
            if (ifc.FullName != null && ifc.FullName == "System.Collections.ICollection")
                return true;
        }

        return false;
    }


    internal static bool IsKnownTypeName(string s)
    {
        // '::' is turned into '.' first so C++-style names match. Lookup order is _g474, then the
        // framework cache, then the user cache, and the first hit wins.
        s = s.Replace("::", ".");


        if (_g474._g63(s))
            return true;
        else if (FrameworkTypeCache._g63(s))
            return true;
        else if (UserTypeCache._g63(s))
            return true;

        return false;
    }


    /// <summary>
    /// Reports each match from _g1824._g51. The reported text is _g618, unless _g619 is a valid
    /// line index into the split preprocessed source; that source line is then reported instead. A
    /// null match list does nothing.
    /// </summary>
    internal static void ReportMatches(string searchPart, string preProcessedSourceText)
    {
        List<_g612> matches = _g1824._g51(searchPart);
        if (matches != null)
        {
            foreach (_g612 mt in matches)
            {
                string nameType = mt._g618;

                if (mt._g619 > -1 && preProcessedSourceText.Length > 0)
                {
                    // The source text is split again for every match that carries a line index.
                    List<string> prepppedSrcLines = _g843._g863(preProcessedSourceText);
                    if (prepppedSrcLines.Count > mt._g619)
                        nameType = prepppedSrcLines[mt._g619];
                }

                ElvaLin_g695._g696(mt._g614, mt.ElvaLin_g615, mt._g613, nameType, mt._g616);
            }
        }
    }


    /// <summary>
    /// A parameter marked out but not in is reported as out with isByRef false. Anything else, [In,
    /// Out] included, is by-ref exactly when its type is a by-ref type.
    /// </summary>
    internal static void GetParameterDirection(ParameterInfo parameterInfo, out bool isByRef, out bool isOut)
    {
        if (parameterInfo.IsOut && parameterInfo.IsIn == false)
        {
            isOut = true;
            isByRef = false;
            return;
        }

        isOut = false;
        isByRef = parameterInfo.ParameterType.IsByRef;
    }

    /// <summary>
    /// Scans j_derivedClass at each '.' for the word after it and handles each distinct word once.
    /// Every _g933._g936 match for a word in typeInfoLookup gets fullWord inserted as the first
    /// argument of the call that follows it. ", " is added when arguments already exist, and the
    /// matched name span is then replaced by the entry's ElvaLin_g2140. An empty lookup returns at
    /// once.
    /// </summary>
    internal static void InsertQualifierArguments(ref string j_derivedClass, string currentTypeName, bool isStatic, ElvaLin_g1385<_g2139> typeInfoLookup)
    {
        if (typeInfoLookup._g1387 == 0)
            return;

        HashSet<string> foundNames = null;
        int searchStart = -1;

        while ((searchStart = _g1318._g1354(j_derivedClass, '.', searchStart + 1)) > -1)
        {
            // A '.' as the final character has no word after it, so the scan ends.
            if (searchStart == j_derivedClass.Length - 1)
                return;

            int startIndx = searchStart + 1;
            // typeName is the word ElvaLin_g885._g893 reads from just after the '.'; an empty word
            // skips this dot.
            string typeName = ElvaLin_g885._g893(j_derivedClass.Substring(startIndx));

            if (typeName.Length == 0)
                continue;

            // The set is created lazily on the first word. A repeated word is skipped, because the
            // inner loop already handled all its occurrences.
            if (foundNames == null)
            {
                foundNames = new HashSet<string>();
                foundNames.Add(typeName);
            }
            else
            {
                if (foundNames.Contains(typeName))
                    continue;
                else
                    foundNames.Add(typeName);
            }

            List<_g2139> typeInfos = typeInfoLookup._g1389(typeName);
            if (typeInfos != null)
            {
                foreach (_g2139 info in typeInfos)
                {
                    int indx = -1;

                    // Each search starts from the previous match index and repeats until _g936
                    // returns -1.
                    while ( (indx = _g933._g936(j_derivedClass, info._g613, ElvaLin_g1685.Global, indx, false, info.ElvaLin_g2110, info.ElvaLin_g1395, info._g2118, info._g928, out string fullWord, out string winningType, currentTypeName, out int nameStartIndex, out int nameEndIndex, info._g1401, isStatic, _g932.UserCode)) > -1)
                    {
                        int indx2 = _g1308._g1316(j_derivedClass, '(', indx);
                        if (indx2 > -1)
                        {
                            // The trimmed text between the parentheses decides whether a
                            // separating comma is needed after the inserted word.
                            string temp = _g102._g103(j_derivedClass, indx2, _g101.Round).Trim();
                            if (temp.Length > 0)
                                j_derivedClass = j_derivedClass.Insert(indx2 + 1, fullWord + ", ");
                            else
                                j_derivedClass = j_derivedClass.Insert(indx2 + 1, fullWord);

                            // The insertion goes after the '(', which lies past the name, so
                            // nameStartIndex is still correct when the name is replaced here.
                            _g1318._g1346(ref j_derivedClass, nameStartIndex, fullWord.Length, info.ElvaLin_g2140);
                        }
                    }
                }
            }

            // Moves the start on by the word length minus one; with the +1 of the next search,
            // scanning resumes at the word's last character.
            searchStart += typeName.Length - 1;
        }
    }


    /// <summary>
    /// Rewrites System.Runtime.InteropServices.Marshal.SizeOf(x) as sizeof(x) when x maps to a
    /// suitable _g1569 kind. Returns early when _g313._g322 is set, or when the text lacks a '.' or
    /// a '('.
    /// </summary>
    internal static void ConvertMarshalSizeOf(ref string j_derivedClass)
    {
        if (_g313._g322)
            return;

        if (j_derivedClass.IndexOf('.') == -1 || j_derivedClass.IndexOf('(') == -1)
            return;

        // A short Marshal.SizeOf is first expanded to the full name when _g1573._g1623 accepts the
        // pair. The loop below then needs to search for only one spelling.
        if (_g1573._g1623("Marshal", "System.Runtime.InteropServices.Marshal"))
            _g1318._g1348(ref j_derivedClass, "Marshal.SizeOf", "System.Runtime.InteropServices.Marshal.SizeOf", true, false, true);

        int searchStart = -1;
        while ((searchStart = _g1318.ElvaLin_g1355(j_derivedClass, "System.Runtime.InteropServices.Marshal.SizeOf(", searchStart + 1, false, true)) > -1)
        {
            int prenIndex = _g1308._g1316(j_derivedClass, '(', searchStart);
            int postenIndex = _g102._g107(j_derivedClass, prenIndex, _g101.Round);

            if (postenIndex > -1)
            {
                string intern = _g102._g103(j_derivedClass, prenIndex, postenIndex).Trim();

                _g1569 type = _g1569.None;
                _g1569 temp33 = _g1573._g1611(intern);
                if (temp33 != _g1569.None)
                {
                    type = temp33;
                }
                else
                {
                    // If the argument text itself maps to no kind, _g1573._g1462 is applied to it
                    // and that result is mapped instead.
                    string tempDec = _g1573._g1462(intern, true);
                    if (tempDec.Length > 0)
                    {
                        _g1569 temp22 = _g1573._g1611(tempDec);
                        if (temp22 != _g1569.None)
                        {
                            type = temp22;
                        }
                    }
                }

                if (type != _g1569.None)
                {
                    // By C# precedence this reads as (_g1602 and not Decimal) or Char. The whole
                    // call, from searchStart through the closing parenthesis, is replaced.
                    if (_g1573._g1602(type) && type != _g1569.Decimal || type == _g1569.Char)
                        _g1318._g1346(ref j_derivedClass, searchStart, 1 + postenIndex - searchStart, "sizeof(" + intern + ")");
                }
            }
        }
    }

    /// <summary>
    /// Handles each nameof( that has exactly one comma-separated argument while
    /// _g2157._g1466("nameof") is false. VB output respells the keyword as NameOf and C# keeps it.
    /// Other languages get the whole call replaced by a string literal of _g1512._g1531's result,
    /// skipped when that result is empty.
    /// </summary>
    internal static void ConvertNameOf(ref string str)
    {
        // nameof(Example);
        if (_g1308._g1316(str, '(') == -1)
            return;

        int searchStart = -1;
        while ((searchStart = _g1318.ElvaLin_g1355(str, "nameof(", searchStart + 1, false, true)) > -1)
        {
            int prenIndex = _g1308._g1316(str, '(', searchStart);
            int postenIndex = _g102._g107(str, prenIndex, _g101.Round);

            if (postenIndex > -1)
            {
                string intern = _g102._g103(str, prenIndex, postenIndex).Trim();


                if (intern.Length > 0 && _g1318._g1352(intern, ',').Length == 1)
                {
                    if (!_g2157._g1466("nameof"))
                    {
                        if (_g1824._g1828 == _g1683.VBCode)
                            _g1318._g1346(ref str, searchStart, "nameof".Length, "NameOf");
                        else if (_g1824._g1828 == _g1683.CSharpCode)
                            _g1318._g1346(ref str, searchStart, "nameof".Length, "nameof");
                        else
                        {
                            string lastMem = _g1512._g1531(intern);
                            if (lastMem.Length > 0)
                                _g1318._g1346(ref str, searchStart, 1 + postenIndex - searchStart, "\"" + lastMem + "\"");
                        }
                    }

                }

            }

        }

    }
    /// <summary>
    /// Rewrites each $"..." as a Format call. Every single-brace hole gets a running number, its
    /// expression is collected, and the expressions are appended after the closing quote. $"{a} and
    /// {b:N2}" becomes string.Format("{0} and {1:N2}", a, b) when _g1829 is C#, and uses
    /// String.Format otherwise.
    /// </summary>
    internal static void ConvertInterpolatedStrings(ref string str)
    {
        int searchStart = -1;
        while ((searchStart = _g1318._g1354(str, "$\"", searchStart + 1, false, true)) > -1)
        {

            int dollarSthIndex = searchStart + 1;

            // The index _g1318.ElvaLin_g1365 gives from the opening quote marks the string's end.
            // -1 stops all conversion, leaving this and any later $-strings unchanged.
            int dblQuoteIndx = _g1318.ElvaLin_g1365(str, dollarSthIndex);
            if (dblQuoteIndx == -1)
                return; // malformatted string

            int externalCounter = -1;
            List<string> externalParams = new List<string>();

            int curlyIndex = searchStart;
            // Holes are sought only before the closing quote. Its index is recomputed after each
            // rewrite because the text length changes. "{{" is skipped as an escaped brace.
            while ((curlyIndex = _g1308._g1316(str, '{', curlyIndex + 1)) > -1 && curlyIndex < dblQuoteIndx)
            {
                // The length test keeps a '{' as the very last character from being read past
                // the end.
                if (curlyIndex + 1 < str.Length && str[curlyIndex + 1] == '{')
                    curlyIndex++;
                else
                {
                    int closingCurlyIndex = _g1308._g1316(str, '}', curlyIndex + 1);
                    if (closingCurlyIndex == -1)
                        return; // malformatted string


                    externalCounter++;
                    // curlyContent is the trimmed text between the braces.
                    string curlyContent = _g102._g103(str, curlyIndex, closingCurlyIndex).Trim();

                    string[] curlyComprisors = _g1318._g1352(curlyContent, ',');
                    string externalParam;

                    // With no comma, a ':' separates a format specifier. With a single piece the
                    // whole content is the expression, and the hole becomes just its number.
                    if (curlyComprisors.Length == 1)
                    {
                        string[] comprisors = _g1318._g1352(curlyContent, ':');
                        if (comprisors.Length == 1)
                        {
                            externalParam = curlyContent;
                            // {name} as the first hole becomes {0}.
                            _g1318._g1346(ref str, curlyIndex + 1, closingCurlyIndex - curlyIndex - 1, "" + externalCounter);
                        }
                        else
                        {
                            externalParam = comprisors[0].Trim();
                            // The specifier is kept after the number: for the second hole "b:N2",
                            // externalParam is "b" and the hole becomes "1:N2".
                            string newReplacement = externalCounter + curlyContent.Substring(externalParam.Length).TrimStart();
                            _g1318._g1346(ref str, curlyIndex + 1, closingCurlyIndex - curlyIndex - 1, newReplacement);
                        }
                    }
                    else
                    {
                        // A comma means an alignment. The text before the first comma is the
                        // expression and the rest is kept, so {c,5} as the third hole becomes
                        // {2,5}.
                        externalParam = curlyComprisors[0].Trim();
                        string newReplacement = externalCounter + curlyContent.Substring(externalParam.Length).TrimStart();
                        _g1318._g1346(ref str, curlyIndex + 1, closingCurlyIndex - curlyIndex - 1, newReplacement);
                    }

                    // required as closingCurlIndex was just modified
                    closingCurlyIndex = _g1308._g1316(str, '}', curlyIndex + 1);
                    // Scanning resumes from the closing brace of the rewritten hole.
                    curlyIndex = closingCurlyIndex;
                    dblQuoteIndx = _g1318.ElvaLin_g1365(str, dollarSthIndex);

                    externalParams.Add(externalParam);
                }

            }


            // make String.Format call

            string externalParams2 = "";
            // Each expression is prefixed with ", " to follow the format string. With no holes
            // only ")" is added, giving a Format call on the string alone.
            foreach (string externalParam2 in externalParams)
            {
                externalParams2 += ", " + externalParam2;
            }


            dblQuoteIndx = _g1318.ElvaLin_g1365(str, dollarSthIndex);

            // The argument list and ")" go right after the closing quote.
            str = str.Insert(dblQuoteIndx + 1, externalParams2 + ")");

            if (_g1824._g1829 == _g1683.CSharpCode)
            {
                str = str.Insert(dollarSthIndex, "string.Format(");
            }
            else
            {
                str = str.Insert(dollarSthIndex, "String.Format(");
            }

            // Both inserts are at or after dollarSthIndex, so searchStart still points at the '$',
            // which is removed last.
            str = str.Remove(searchStart, 1);
        }
    }



    internal static bool UsesWindowsNamespace
    {
        // While _g1176.ElvaLin_g1185 is set, the answer comes from the last DetectWindowsNamespace
        // scan; otherwise it comes from ElvaLin_g1235._g1236.
        get
        {
            if (_g1176.ElvaLin_g1185)
                return SourceUsesWindowsNamespace;

            return ElvaLin_g1235._g1236;
        }
    }
    internal static void DetectWindowsNamespace(string sourceText)
    {

        // The ordinal "System." probe lets the scan be skipped when no System-qualified name can
        // be present.
        bool containsSystemNamespace = sourceText.IndexOf("System.", StringComparison.Ordinal) > -1;
        SourceUsesWindowsNamespace = ContainsNonFormsWindowsNamespace(sourceText, containsSystemNamespace);
    }

    /// <summary>
    /// True as soon as one "System.Windows" occurrence is found that _g1308._g1312 does not accept
    /// against "System.Windows.Forms". With containsSystemNamespace false, nothing is scanned and
    /// the result is false.
    /// </summary>
    internal static bool ContainsNonFormsWindowsNamespace(string sourceText, bool containsSystemNamespace)
    {
        bool result = false;

        if (containsSystemNamespace)
        {
            int sysWindowsInd = -1;
            // Occurrences are checked in order from the start of the text, and the first non-Forms
            // one ends the loop.
            while ((sysWindowsInd = _g1318.ElvaLin_g1355(sourceText, "System.Windows", sysWindowsInd + 1, false, true)) > -1)
            {
                if (!_g1308._g1312(sourceText.Substring(sysWindowsInd), "System.Windows.Forms"))
                {
                    result = true;
                    break;
                }
            }
        }

        return result;
    }
}
