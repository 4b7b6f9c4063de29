/*
 * Getter holds two lists of Wrapper objects. One is a base list of every assembly reference that
 * AddReference accepted. The other is an active list, and the lookup methods search only that one.
 * ExtractTypes rebuilds the active list by testing each base wrapper's short name against the text
 * passed as projectName. It queues every chosen wrapper that is not yet extracted, then runs
 * Collect and ExtractTypes for them on a background thread while the caller waits. Most queries
 * walk the active list in order and return the first wrapper's answer. Several queries memoize
 * their results per key, and a shared name-to-wrapper map records which wrapper answered a name,
 * so the active list must be built before queries and the caches cleared when it changes.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

using CSharpToCPlusPlusConverter.Extractor;

namespace CSharpToCPlusPlusConverter
{
    /// <summary>
    /// All state belongs to the instance. Only ThreadWorker runs off the caller's thread, and it
    /// reads just _expulsionList and sets _hasFinished. ExtractTypes polls that flag in console
    /// mode and hands it to the wait dialog otherwise.
    /// </summary>
    internal class Getter
    {
        /// <summary>
        /// Only the keys are used; every value is null and lookups go through ContainsKey. When
        /// isSub is true, these short names are selected by ExtractTypes whether or not parse is
        /// set, and on the parse path they match even when projectName has no dot.
        /// </summary>
        private static readonly Dictionary<string, string> _includesOnDemand = new Dictionary<string, string>() { { "System.Web", null }, { "System.Configuration", null }, { "System.Data", null }, 
                                                                                                                  { "System.Drawing", null }, { "System.Web.Services", null }, { "System.Xml", null }, { "System.EnterpriseServices", null }, 
                                                                                                                  { "System.Web.Mobile", null } };
        /// <summary>
        /// Set once in the constructor. When it is false, ExtractTypes returns before touching the
        /// active list, so the previous selection stays in place.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// Holds the wrappers queued by the latest ExtractTypes call, for ThreadWorker to process.
        /// It is assigned before the thread starts and set to null when nothing was queued.
        /// </summary>
        private List<Wrapper> _expulsionList;
        /// <summary>
        /// Set to false before the worker starts and to true in the worker's finally block.
        /// ScopeHasFinished reports it to whoever waits.
        /// </summary>
        private bool _hasFinished;

        /// <summary>
        /// Every wrapper accepted by AddReference, in the order it was added. ExtractTypes only
        /// reads this list when it filters it into _frameworkActual.
        /// </summary>
        private List<Wrapper> _frameworkBase = new List<Wrapper>();
        /// <summary>
        /// The subset that every lookup searches. Because lookups return the first wrapper that
        /// answers, order matters. ExtractTypes refills the list in base-list order, and
        /// AddReference appends to the end.
        /// </summary>
        private List<Wrapper> _frameworkActual = new List<Wrapper>();
        /// <summary>
        /// Answers from both VerifyDatatype overloads, keyed by the type name or by its resolved
        /// alias. Both outcomes are stored, so a miss is also remembered until ClearCache.
        /// </summary>
        private Dictionary<string, bool> _containNamespace = new Dictionary<string, bool>();
        /// <summary>
        /// Answers from ContainsConsoleApplication, keyed by class name.
        /// </summary>
        private Dictionary<string, bool> _containConsole = new Dictionary<string, bool>();
        /// <summary>
        /// Answers from ContainsClass, keyed by the search string.
        /// </summary>
        private Dictionary<string, bool> _containClass = new Dictionary<string, bool>();
        /// <summary>
        /// Answers from ContainsWPFApplication, keyed by class name.
        /// </summary>
        private Dictionary<string, bool> _containWPFApplication = new Dictionary<string, bool>();
        /// <summary>
        /// Answers from VerifyWinformsDesignerClass, keyed by class name, with misses stored as
        /// false.
        /// </summary>
        private Dictionary<string, bool> _containWinForm = new Dictionary<string, bool>();
        /// <summary>
        /// Results from VerifyMemberPropertyExistance(className, get), keyed only by className,
        /// with "" for a miss. Because get is not part of the key, the first answer stored for a
        /// class is returned for either value of get.
        /// </summary>
        private Dictionary<string, string> _containDesigner = new Dictionary<string, string>();
        /// <summary>
        /// Answers from VerifyAssemblyWinform, keyed by class name, with misses stored as false.
        /// </summary>
        private Dictionary<string, bool> _containNamespaceImports = new Dictionary<string, bool>();
        /// <summary>
        /// Maps a name to the wrapper that first answered for it. ObtainNamespace,
        /// ContainsConsoleApplication and VerifyWinformsDesignerClass all share this map, so an
        /// entry made by one of them narrows the search of the others to that wrapper. ClearCache
        /// leaves the map intact.
        /// </summary>
        private Dictionary<string, Wrapper> _containNamespaceMap = new Dictionary<string, Wrapper>();

        internal Getter(bool initialized)
        {
            // Only the flag is stored. Both wrapper lists and all caches start empty, so nothing
            // can be found until AddReference has run.
            _initialized = initialized;
        }

        internal void RefreshActual()
        {
            // Passes both lists to ExtractorUtils.RefreshActual. That method decides what the
            // active list holds afterwards.
            ExtractorUtils.RefreshActual(_frameworkBase, _frameworkActual);
        }

        internal void ResetForRead()
        {
            // Passes only the active list to ExtractorUtils.ResetForRead.
            ExtractorUtils.ResetForRead(_frameworkActual);
        }

        private Wrapper CachedGetter(string key)
        {
            // Returns null for a name that has no entry. A null key makes Dictionary.ContainsKey
            // throw ArgumentNullException.
            if (_containNamespaceMap.ContainsKey(key))
            {
                return _containNamespaceMap[key];
            }
            return null;
        }

        private void CacheSetter(string key, Wrapper wrapper)
        {
            // Keeps the first wrapper stored for a key and silently ignores later ones, so
            // repeated calls never throw on a duplicate key.
            if (!_containNamespaceMap.ContainsKey(key))
            {
                _containNamespaceMap.Add(key, wrapper);
            }
        }

        /// <summary>
        /// Rebuilds the active list from the base list. mscorlib and System are always taken. With
        /// parse set, a wrapper is taken when its short name matches one of the rules below against
        /// projectName. Without parse, a wrapper is taken when it is on the on-demand list under
        /// isSub or when GlobalsBase reports it as auto-extracted. Chosen wrappers that are not yet
        /// extracted are queued, and the method blocks until the worker finishes them.
        /// </summary>
        internal void ExtractTypes(bool parse, string projectName, bool isSub)
        {
            // Returning before Clear means an uninitialized Getter keeps whatever active list it
            // had.
            if (!_initialized)
            {
                return;
            }

            // The list is cleared before the loop so it is rebuilt entirely from the base list.
            // Entries added earlier by AddReference survive only if they are also in the base list
            // and pass the filter.
            _frameworkActual.Clear();
            List<Wrapper> queued = new List<Wrapper>();
            foreach (Wrapper wrapper in _frameworkBase)
            {
                // These two are added before any other test and skip the queueing code below, so
                // they are never handed to the worker from here, even when not yet extracted.
                if (wrapper.ShortName == "mscorlib" || wrapper.ShortName == "System")
                {
                    _frameworkActual.Add(wrapper);
                    continue;
                }

                // Exactly one of the rules below sets matches. They are tried in this order: the
                // toolset flags for System.Core, then the on-demand list under isSub, then the
                // per-assembly switch, which applies only when projectName contains a dot.
                if (parse)
                {
                    bool matches = false;

                    // Either toolset stage flag selects System.Core on its own, whatever
                    // projectName holds.
                    if ((GlobalsCoreAPI.StageExtensionToolset || GlobalsCoreAPI.StageExtensionToolsetAdvanced) && wrapper.ShortName == "System.Core")
                    {
                        matches = true;
                    }
                    else if (isSub && _includesOnDemand.ContainsKey(wrapper.ShortName))
                    {
                        // This branch comes before the dot test, so with isSub set an on-demand
                        // assembly such as System.Xml is chosen even for text with no dot at all.
                        matches = true;
                    }
                    else if (StringHelper.IndexOf(projectName, '.') > -1)
                    {
                        // Reached only when projectName has a dot. Each case uses string.Contains,
                        // which is ordinal and case-sensitive and matches anywhere in the text.
                        // For example, with the text "using System.Xml.Linq;", the System.Xml,
                        // System.Xml.Linq, System.Data and System.Runtime.Serialization cases all
                        // match, because each tests for "System.Xml" or "System.Xml.Linq".
                        switch (wrapper.ShortName)
                        {
                            // Besides System.IO.Packaging, this case matches through
                            // ClosedWPFCheck. That check is true for "System.Windows.Media" but
                            // false when every System.Windows occurrence is followed by ".Forms".
                            case "PresentationCore":
                                if (projectName.Contains("System.IO.Packaging"))
                                {
                                    matches = true;
                                }
                                else if (ClosedWPFCheck(projectName))
                                {
                                    matches = true;
                                }
                                break;
                            // The break inside the if leaves the switch at once and skips
                            // ClosedWPFCheck. The result is the same as an else-if chain.
                            case "PresentationFramework":
                                if (projectName.Contains("Microsoft.Win32") || projectName.Contains("System.ComponentModel"))
                                {
                                    matches = true;
                                    break;
                                }
                                if (ClosedWPFCheck(projectName))
                                {
                                    matches = true;
                                }
                                break;
                            // Because Contains matches prefixes, text naming System.AddIn.Contract
                            // or System.AddIn.Pipeline also selects System.AddIn.
                            case "System.AddIn":
                                if (projectName.Contains("System.AddIn"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Activities":
                                if (projectName.Contains("System.Activities"))
                                {
                                    matches = true;
                                }
                                break;
                            // Three presentation namespaces select this assembly, and text with
                            // System.Activities.Presentation also satisfies the System.Activities
                            // and System.Activities.Presentation cases.
                            case "System.Activities.Core.Presentation":
                                if (projectName.Contains("System.Activities.Core.Presentation") || projectName.Contains("System.Activities.Presentation") || projectName.Contains("System.ServiceModel.Activities.Presentation"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Activities.DurableInstancing":
                                if (projectName.Contains("System.Activities.DurableInstancing"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Activities.Presentation":
                                if (projectName.Contains("System.Activities.Presentation"))
                                {
                                    matches = true;
                                }
                                break;
                            // The pipeline namespace selects both this assembly and, through the
                            // System.Windows.Presentation case, a second one.
                            case "System.AddIn.Contract":
                                if (projectName.Contains("System.AddIn.Contract") || projectName.Contains("System.AddIn.Pipeline"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.ComponentModel.Composition":
                                if (projectName.Contains("System.ComponentModel.Composition"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.ComponentModel.DataAnnotations":
                                if (projectName.Contains("System.ComponentModel.DataAnnotations"))
                                {
                                    matches = true;
                                }
                                break;
                            // This name is also on the on-demand list. With isSub set it has
                            // already matched at the on-demand test, so this case only decides
                            // when isSub is false.
                            case "System.Configuration":
                                if (projectName.Contains("System.Configuration"))
                                {
                                    matches = true;
                                }
                                break;
                            // System.Diagnostics text also satisfies the WindowsBase case, so that
                            // single namespace can select two assemblies.
                            case "System.Configuration.Install":
                                if (projectName.Contains("System.Configuration.Install") || projectName.Contains("System.Diagnostics"))
                                {
                                    matches = true;
                                }
                                break;
                            // Text containing System.Xml selects System.Data as well as
                            // System.Xml.
                            case "System.Data":
                                if (projectName.Contains("Microsoft.SqlServer.Server") || projectName.Contains("System.Data") || projectName.Contains("System.Xml"))
                                {
                                    matches = true;
                                }
                                break;
                            // This case and System.Data.Entity share the same "System.Data" test.
                            // Any text selecting either selects both, including text that names
                            // only System.Data.Linq or System.Data.Services.
                            case "System.Data.DataSetExtensions":
                                if (projectName.Contains("System.Data"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Data.Entity":
                                if (projectName.Contains("System.Data"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Data.Entity.Design":
                                if (projectName.Contains("System.Data.Entity.Design"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Data.Linq":
                                if (projectName.Contains("System.Data.Linq"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Data.Services":
                                if (projectName.Contains("System.Data.Services"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Data.Services.Client":
                                if (projectName.Contains("System.Data.Services.Client") || projectName.Contains("System.Data.Services.Common"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Data.Services.Design":
                                if (projectName.Contains("System.Data.Services.Design") || projectName.Contains("System.Data.Services.BuildProvider"))
                                {
                                    matches = true;
                                }
                                break;
                            // Only the Xsl runtime namespace selects this assembly. Plain
                            // System.Xml text does not.
                            case "System.Data.SqlXml":
                                if (projectName.Contains("System.Xml.Xsl.Runtime"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Deployment":
                                if (projectName.Contains("System.Deployment.Application"))
                                {
                                    matches = true;
                                }
                                break;
                            // Eight design-time namespaces map to this assembly. Some of them,
                            // such as System.Web.UI.Design, also satisfy the Web.Extensions cases
                            // below.
                            case "System.Design":
                                if (projectName.Contains("System.ComponentModel.Design") || projectName.Contains("System.Data.Design") || projectName.Contains("System.Diagnostics.Design")
                                    || projectName.Contains("System.Messaging.Design") || projectName.Contains("System.Resources.Tools") || projectName.Contains("System.ServiceProcess.Design")
                                    || projectName.Contains("System.Web.UI.Design") || projectName.Contains("System.Windows.Forms.Design"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Device":
                                if (projectName.Contains("System.Device.Location"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.DirectoryServices":
                                if (projectName.Contains("System.DirectoryServices"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.DirectoryServices.Protocols":
                                if (projectName.Contains("System.DirectoryServices.Protocols"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.DirectoryServices.AccountManagement":
                                if (projectName.Contains("System.DirectoryServices.AccountManagement"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Drawing":
                                if (projectName.Contains("System.Drawing"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Drawing.Design":
                                if (projectName.Contains("System.Drawing.Design"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.EnterpriseServices":
                                if (projectName.Contains("System.EnterpriseServices"))
                                {
                                    matches = true;
                                }
                                break;
                            // Only the Policy namespace is tested, so text naming just
                            // System.IdentityModel does not select this assembly.
                            case "System.IdentityModel":
                                if (projectName.Contains("System.IdentityModel.Policy"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.IdentityModel.Selectors":
                                if (projectName.Contains("System.IdentityModel.Selectors"))
                                {
                                    matches = true;
                                }
                                break;
                            // This case and the FileSystem case use the identical test, so the two
                            // assemblies are always selected together.
                            case "System.IO.Compression":
                                if (projectName.Contains("System.IO.Compression"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.IO.Compression.FileSystem":
                                if (projectName.Contains("System.IO.Compression"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.IO.Log":
                                if (projectName.Contains("System.IO.Log"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Management":
                                if (projectName.Contains("System.Management"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Management.Instrumentation":
                                if (projectName.Contains("System.Management.Instrumentation"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Messaging":
                                if (projectName.Contains("System.Messaging"))
                                {
                                    matches = true;
                                }
                                break;
                            // Because Contains matches a prefix, "System.Net.Http" text also
                            // selects System.Net, and the two Http assemblies share one test.
                            case "System.Net":
                                if (projectName.Contains("System.Net"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Net.Http":
                                if (projectName.Contains("System.Net.Http"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Net.Http.WebRequest":
                                if (projectName.Contains("System.Net.Http"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Numerics":
                                if (projectName.Contains("System.Numerics"))
                                {
                                    matches = true;
                                }
                                break;
                            // The Xps namespace is a second way to select the printing assembly.
                            case "System.Printing":
                                if (projectName.Contains("System.Printing") || projectName.Contains("System.Windows.Xps"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Reflection.Context":
                                if (projectName.Contains("System.Reflection.Context"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Runtime.Caching":
                                if (projectName.Contains("System.Runtime.Caching"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Runtime.DurableInstancing":
                                if (projectName.Contains("System.Runtime.DurableInstancing"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Runtime.Remoting":
                                if (projectName.Contains("System.Runtime.Remoting"))
                                {
                                    matches = true;
                                }
                                break;
                            // Like System.Data, this assembly is also selected by any text
                            // containing System.Xml.
                            case "System.Runtime.Serialization":
                                if (projectName.Contains("System.Runtime.Serialization") || projectName.Contains("System.Xml"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Runtime.Serialization.Formatters.Soap":
                                if (projectName.Contains("System.Runtime.Serialization.Formatters.Soap"))
                                {
                                    matches = true;
                                }
                                break;
                            // Only the Cryptography and Permissions namespaces are tested.
                            // System.Security.Permissions text also selects WindowsBase.
                            case "System.Security":
                                if (projectName.Contains("System.Security.Cryptography") || projectName.Contains("System.Security.Permissions"))
                                {
                                    matches = true;
                                }
                                break;
                            // Matches on System.Collections.Generic or System.IO as well as
                            // System.ServiceModel. Because "System.IO" is a prefix of names such
                            // as System.IO.Compression, any such text selects this assembly.
                            case "System.ServiceModel":
                                if (projectName.Contains("System.Collections.Generic") || projectName.Contains("System.IO") || projectName.Contains("System.ServiceModel"))
                                {
                                    matches = true;
                                }
                                break;
                            // This case and the next two share the "System.ServiceModel" test, so
                            // all three are selected together with each other.
                            case "System.ServiceModel.Activation":
                                if (projectName.Contains("System.ServiceModel"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.ServiceModel.Activities":
                                if (projectName.Contains("System.ServiceModel"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.ServiceModel.Channels":
                                if (projectName.Contains("System.ServiceModel"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.ServiceModel.Discovery":
                                if (projectName.Contains("System.ServiceModel.Discovery"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.ServiceModel.Routing":
                                if (projectName.Contains("System.ServiceModel.Routing") || projectName.Contains("System.ServiceModel.Dispatcher"))
                                {
                                    matches = true;
                                }
                                break;
                            // The Json serialization namespace or any System.ServiceModel text
                            // selects the Web variant.
                            case "System.ServiceModel.Web":
                                if (projectName.Contains("System.Runtime.Serialization.Json") || projectName.Contains("System.ServiceModel"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.ServiceProcess":
                                if (projectName.Contains("System.ServiceProcess"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Speech":
                                if (projectName.Contains("System.Speech"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Transactions":
                                if (projectName.Contains("System.Transactions"))
                                {
                                    matches = true;
                                }
                                break;
                            // This case and System.Web.Abstractions share the same test, so both
                            // are selected by any System.Web text.
                            case "System.Web":
                                if (projectName.Contains("System.Web"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Web.Abstractions":
                                if (projectName.Contains("System.Web"))
                                {
                                    matches = true;
                                }
                                break;
                            // Selected by the Configuration or Security namespaces.
                            // System.Web.Configuration also selects System.Web.Extensions.
                            case "System.Web.ApplicationServices":
                                if (projectName.Contains("System.Web.Configuration") || projectName.Contains("System.Web.Security"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Web.DataVisualization":
                                if (projectName.Contains("System.Web.UI.DataVisualization.Charting"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Web.Entity":
                                if (projectName.Contains("System.Web.UI.WebControls"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Web.Entity.Design":
                                if (projectName.Contains("System.Web.UI.Design.WebControls"))
                                {
                                    matches = true;
                                }
                                break;
                            // Ten System.Web prefixes are tested. "System.Web.UI" alone covers
                            // every System.Web.UI.* namespace, including the design and mobile
                            // ones.
                            case "System.Web.Extensions":
                                if (projectName.Contains("System.Web.ApplicationServices") || projectName.Contains("System.Web.ClientServices") || projectName.Contains("System.Web.Compilation") || projectName.Contains("System.Web.Configuration")
                                    || projectName.Contains("System.Web.DynamicData") || projectName.Contains("System.Web.Handlers") || projectName.Contains("System.Web.Management") || projectName.Contains("System.Web.Query.Dynamic")
                                    || projectName.Contains("System.Web.Script") || projectName.Contains("System.Web.UI"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Web.Extensions.Design":
                                if (projectName.Contains("System.Web.UI.Design"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Web.Mobile":
                                if (projectName.Contains("System.Web.Mobile") || projectName.Contains("System.Web.UI.Design.MobileControls") || projectName.Contains("System.Web.UI.MobileControls"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Web.RegularExpressions":
                                if (projectName.Contains("System.Web.RegularExpressions"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Web.Routing":
                                if (projectName.Contains("System.Web.Routing"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Web.Services":
                                if (projectName.Contains("System.Web.Services"))
                                {
                                    matches = true;
                                }
                                break;
                            // System.Resources text selects the Windows Forms assembly as well as
                            // its own namespace.
                            case "System.Windows.Forms":
                                if (projectName.Contains("System.Resources") || projectName.Contains("System.Windows.Forms"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Windows.Forms.DataVisualization":
                                if (projectName.Contains("System.Windows.Forms.DataVisualization.Charting"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Windows.Input.Manipulations":
                                if (projectName.Contains("System.Windows.Input.Manipulations"))
                                {
                                    matches = true;
                                }
                                break;
                            // Selected by the AddIn pipeline or by System.Windows.Threading, never
                            // by its own name.
                            case "System.Windows.Presentation":
                                if (projectName.Contains("System.AddIn.Pipeline") || projectName.Contains("System.Windows.Threading"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Workflow.Activities":
                                if (projectName.Contains("System.Workflow.Activities"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Workflow.ComponentModel":
                                if (projectName.Contains("System.Workflow.ComponentModel"))
                                {
                                    matches = true;
                                }
                                break;
                            // Any System.Activities text also selects this runtime assembly.
                            case "System.Workflow.Runtime":
                                if (projectName.Contains("System.Activities") || projectName.Contains("System.Workflow.Runtime"))
                                {
                                    matches = true;
                                }
                                break;
                            // Any System.ServiceModel text selects this assembly too, along with
                            // the five ServiceModel cases above.
                            case "System.WorkflowServices":
                                if (projectName.Contains("System.ServiceModel") || projectName.Contains("System.Workflow.Activities") || projectName.Contains("System.Workflow.Runtime.Hosting"))
                                {
                                    matches = true;
                                }
                                break;
                            // System.Windows.Markup text is the other route into System.Xaml.
                            case "System.Xaml":
                                if (projectName.Contains("System.Windows.Markup") || projectName.Contains("System.Xaml"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Xml":
                                if (projectName.Contains("System.Xml"))
                                {
                                    matches = true;
                                }
                                break;
                            case "System.Xml.Linq":
                                if (projectName.Contains("System.Xml.Linq") || projectName.Contains("System.Xml.Schema") || projectName.Contains("System.Xml.XPath"))
                                {
                                    matches = true;
                                }
                                break;
                            // Seven namespace prefixes select this assembly, and ClosedWPFCheck
                            // covers the rest. Because "System.IO" and "System.ComponentModel" are
                            // short prefixes, much ordinary text matches here.
                            case "WindowsBase":
                                if (projectName.Contains("System.Collections.ObjectModel") || projectName.Contains("System.Collections.Specialized") || projectName.Contains("System.ComponentModel") || projectName.Contains("System.Diagnostics")
                                        || projectName.Contains("System.IO") || projectName.Contains("System.Security.Permissions") || projectName.Contains("System.Security.RightsManagement"))
                                {
                                    matches = true;
                                }
                                else if (ClosedWPFCheck(projectName))
                                {
                                    matches = true;
                                }
                                break;
                            // Short names with no case stay unmatched on this path, unless the
                            // toolset or on-demand tests above already set matches.
                            default:
                                break;
                        }
                    }

                    if (matches)
                    {
                        // A matched wrapper is kept in the active list even when it is already
                        // extracted. Only unextracted ones are queued, and they are tagged through
                        // ExtractorUtils.GetNewTag keyed by FullName.
                        _frameworkActual.Add(wrapper);

                        if (!wrapper.IsExtracted)
                        {
                            queued.Add(wrapper);
                            wrapper.MarkQueued(ExtractorUtils.GetNewTag(wrapper.FullName));
                        }
                    }
                    else
                    {
                        // An unmatched wrapper is simply left out of the active list.
                        continue;
                    }
                }
                else if (isSub && _includesOnDemand.ContainsKey(wrapper.ShortName))
                {
                    // Without parse, the on-demand list applies only under isSub and the switch is
                    // not used. Selection and queueing follow the same steps as the parse branch.
                    _frameworkActual.Add(wrapper);
                    if (!wrapper.IsExtracted)
                    {
                        queued.Add(wrapper);
                        wrapper.MarkQueued(ExtractorUtils.GetNewTag(wrapper.FullName));
                    }
                }
                else if (GlobalsBase.IsAutoExtracted(wrapper.ShortName))
                {
                    // Any remaining wrapper is taken only when GlobalsBase reports its short name
                    // as auto-extracted.
                    _frameworkActual.Add(wrapper);
                    if (!wrapper.IsExtracted)
                    {
                        queued.Add(wrapper);
                        wrapper.MarkQueued(ExtractorUtils.GetNewTag(wrapper.FullName));
                    }
                }
            }

            // Worker setup happens only when at least one wrapper was queued. Otherwise the method
            // returns without waiting.
            if (queued != null && queued.Count > 0)
            {
                // Resetting the flag before Start keeps a true value left over from the previous
                // run from ending the wait at once.
                _hasFinished = false;
                // The worker reads this field rather than taking a parameter, so it must be
                // assigned before the thread starts.
                _expulsionList = queued;
                // A new thread is created on every call and is never joined. Completion is known
                // only through _hasFinished.
                Thread thread = new Thread(ThreadWorker);
                thread.Start();
                // Both waiting paths use this delegate, which simply returns _hasFinished.
                WaitCompletedDelegate scopeCallback = new WaitCompletedDelegate(ScopeHasFinished);
                // In console mode the caller's thread sleeps in 200 ms steps until the flag turns
                // true. A run that takes one second therefore returns after about five checks.
                if (GlobalsCoreAPI.IsConsoleMode)
                {
                    while (!scopeCallback())
                    {
                        Thread.Sleep(200);
                    }
                }
                else
                {
                    // Otherwise a modal WaitForm owned by GlobalsCoreAPI.Window is shown.
                    // ShowDialog blocks this method until the form closes, and the form is handed
                    // the same completion delegate.
                    WaitForm wait = new WaitForm("Extracting .NET Framework Type Information...", "Please wait for the extraction of .NET framework type information", scopeCallback);
                    wait.ShowDialog(GlobalsCoreAPI.Window);
                }
            }
            else
            {
                // Clearing the field keeps a later worker from seeing a list from an earlier call.
                _expulsionList = null;
            }
        }

        /// <summary>
        /// Returns true when some "System.Windows" occurrence in the text does not begin
        /// "System.Windows.Forms". Only the start of the rest of the string from that occurrence
        /// is compared. Each search starts one character
        /// past the previous hit, so every occurrence is checked. Text with no occurrence returns
        /// false.
        /// </summary>
        private static bool ClosedWPFCheck(string projectName)
        {
            // The search starts at -1 so that the first search begins at index 0.
            int index = -1;
            while ((index = StringUtility.Find(projectName, "System.Windows", index + 1, false, true)) > -1)
            {
                // For example, with "System.Windows.Forms; System.Windows.Controls" the first hit
                // at 0 is followed by ".Forms" and is skipped. The search resumes at 1, and the
                // next hit is followed by ".Controls", so the method returns true.
                if (!projectName.Substring(index).StartsWith("System.Windows.Forms", StringComparison.Ordinal))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs in two passes over the queued wrappers: Collect on all of them first, then
        /// ExtractTypes on all of them. This way every collection finishes before any extraction
        /// starts.
        /// </summary>
        private void ThreadWorker()
        {
            try
            {
                // A null or empty list returns at once, and the finally block still sets the flag
                // so the waiter is released.
                if (_expulsionList == null || _expulsionList.Count == 0)
                {
                    return;
                }

                foreach (Wrapper item in _expulsionList)
                {
                    item.Collect();
                }
                foreach (Wrapper item in _expulsionList)
                {
                    item.ExtractTypes();
                }
            }
            finally
            {
                // The flag is set even when Collect or ExtractTypes throws, so neither waiting
                // loop waits for a flag that is never set.
                _hasFinished = true;
            }
        }

        internal bool ScopeHasFinished()
        {
            // Read by the console polling loop and by the WaitForm through the delegate built in
            // ExtractTypes.
            return _hasFinished;
        }

        //Assemblies
        internal void ClearCache()
        {
            // Empties the seven answer caches but leaves _containNamespaceMap and both wrapper
            // lists alone. The cached answers were computed against the active list as it was, so
            // clear them after that list changes.
            _containNamespace.Clear();
            _containConsole.Clear();
            _containClass.Clear();
            _containWPFApplication.Clear();
            _containWinForm.Clear();
            _containDesigner.Clear();
            _containNamespaceImports.Clear();
        }

        internal bool AddReference(string assemblyName, bool user)
        {
            bool wasExtracted;
            // The Wrapper constructor reports through wasExtracted whether the assembly was read.
            // Only then is the wrapper kept. Otherwise it is dropped and the method returns false.
            Wrapper wrapper = new Wrapper(assemblyName, user, out wasExtracted);
            if (wasExtracted && wrapper != null)
            {
                // Each list is checked on its own with List.Contains. A wrapper that is already in
                // the base list but missing from the active list is still added to the active
                // list.
                if (!_frameworkBase.Contains(wrapper))
                {
                    _frameworkBase.Add(wrapper);
                }
                if (!_frameworkActual.Contains(wrapper))
                {
                    _frameworkActual.Add(wrapper);
                }
                return true;
            }
            return false;
        }

        internal void StageCollectNamespaces()
        {
            // Calls Collect on each active wrapper. It is meant to be paired with
            // StageExtractTypes in the same collect-then-extract order that ThreadWorker uses.
            foreach (Wrapper wrapper in _frameworkActual)
            {
                wrapper.Collect();
            }
        }

        internal void StageExtractTypes()
        {
            // Calls ExtractTypes on each active wrapper, in active-list order.
            foreach (Wrapper wrapper in _frameworkActual)
            {
                wrapper.ExtractTypes();
            }
        }

        //NamespaceUsage
        internal bool ContainsNamespace(string search, string container)
        {
            // Nothing is cached. The first wrapper that reports the namespace ends the search, and
            // an empty active list gives false.
            foreach (Wrapper wrapper in _frameworkActual)
            {
                if (wrapper.ContainsNamespace(search, container))
                {
                    return true;
                }
            }
            return false;
        }

        internal List<ClassPatch> ObtainClasses(string search, string container)
        {
            // Only null counts as not found, so an empty list returned by an earlier wrapper stops
            // the search.
            foreach (Wrapper wrapper in _frameworkActual)
            {
                List<ClassPatch> classes = wrapper.ObtainClasses(search, container);
                if (classes != null)
                {
                    return classes;
                }
            }
            return null;
        }

        internal List<ClassPatch> ObtainNamespace(string name)
        {
            // When the name map already points to a wrapper, only that wrapper is asked. A null
            // from it returns null without trying the others.
            Wrapper wrapper = CachedGetter(name);
            if (wrapper != null)
            {
                List<ClassPatch> classes = wrapper.ObtainNamespace(name);
                if (classes != null)
                {
                    return classes;
                }
            }
            else
            {
                foreach (Wrapper namespaceChild in _frameworkActual)
                {
                    List<ClassPatch> classes = namespaceChild.ObtainNamespace(name);
                    if (classes != null)
                    {
                        // The map is written only when a wrapper succeeds, so names that are never
                        // found are searched again on each call.
                        CacheSetter(name, namespaceChild);
                        return classes;
                    }
                }
            }
            return null;
        }

        internal void HandleUsingNamespaceInjection(ref string projectName, bool preprocess, List<string> injectedImports, int subCounter, string keyWord)
        {
            // Each dot marks a candidate. The trimmed text after it is offered to the wrappers,
            // together with its start index, until one of them handles it. For "a.b.c" the
            // candidates are "b.c" at 2, then "c" at 4. projectName is passed by reference, so
            // later dots are found in the possibly rewritten text.
            int nameIndex = -1;
            while ((nameIndex = StringUtility.Find(projectName, '.', nameIndex + 1)) > -1)
            {
                // A dot at the very end leaves nothing to offer, so scanning stops.
                if (nameIndex == projectName.Length - 1)
                {
                    break;
                }

                string shortName = StringUtility.Trim(projectName.Substring(nameIndex + 1));
                // A dot followed only by whitespace trims to an empty string and is skipped.
                if (shortName.Length == 0)
                {
                    continue;
                }
                foreach (Wrapper namespaceChild in _frameworkActual)
                {
                    if (namespaceChild.HandleUsingNamespaceInjection(ref projectName, preprocess, injectedImports, subCounter, keyWord, shortName, nameIndex + 1))
                    {
                        break;
                    }
                }
            }
        }

        //ClassPatterns
        internal bool ContainsClass(string search)
        {
            // The answer is cached under the raw search text in both cases. The container passed
            // to the wrappers comes from UtilityExtToolset.ObtainTypeNamespace. A null search
            // makes ContainsKey throw.
            if (_containClass.ContainsKey(search))
            {
                return _containClass[search];
            }

            string container = UtilityExtToolset.ObtainTypeNamespace(search);
            foreach (Wrapper wrapper in _frameworkActual)
            {
                if (wrapper.ContainsClass(search, container))
                {
                    _containClass.Add(search, true);
                    return true;
                }
            }

            _containClass.Add(search, false);
            return false;
        }

        internal bool ContainsConsoleApplication(string className)
        {
            // Checks in three steps: the memoized answer, then the wrapper remembered for this
            // name, then a full scan.
            if (_containConsole.ContainsKey(className))
            {
                return _containConsole[className];
            }

            Wrapper cachedWrapper = CachedGetter(className);
            // When a wrapper is already mapped to this name, its no is final: false is cached
            // without asking the other wrappers.
            if (cachedWrapper != null)
            {
                if (cachedWrapper.ContainsConsoleApplication(className))
                {
                    _containConsole.Add(className, true);
                    return true;
                }
            }
            else
            {
                foreach (Wrapper wrapper in _frameworkActual)
                {
                    if (wrapper.ContainsConsoleApplication(className))
                    {
                        // Success records both the answer and the wrapper. Later
                        // VerifyWinformsDesignerClass and ObtainNamespace calls with the same key
                        // then go only to this wrapper.
                        _containConsole.Add(className, true);
                        CacheSetter(className, wrapper);
                        return true;
                    }
                }
            }

            // Both failure paths end here, so the negative answer is cached whether or not a
            // wrapper was mapped.
            _containConsole.Add(className, false);
            return false;
        }

        internal bool ContainsWPFApplication(string className)
        {
            // Works like ContainsClass: it caches under the class name, derives the container with
            // ObtainTypeNamespace, and stores both outcomes.
            if (_containWPFApplication.ContainsKey(className))
            {
                return _containWPFApplication[className];
            }

            string container = UtilityExtToolset.ObtainTypeNamespace(className);
            foreach (Wrapper wrapper in _frameworkActual)
            {
                if (wrapper.ContainsWPFApplication(className, container))
                {
                    _containWPFApplication.Add(className, true);
                    return true;
                }
            }

            _containWPFApplication.Add(className, false);
            return false;
        }

        /// <summary>
        /// Reads and writes _containWinForm. The wrapper map is consulted
        /// as in ContainsConsoleApplication.
        /// </summary>
        internal bool VerifyWinformsDesignerClass(string className)
        {
            if (_containWinForm.ContainsKey(className))
            {
                return _containWinForm[className];
            }

            // A class name already mapped by ContainsConsoleApplication or ObtainNamespace is
            // checked only against that wrapper here.
            Wrapper cachedWrapper = CachedGetter(className);
            if (cachedWrapper != null)
            {
                if (cachedWrapper.VerifyWinformsDesignerClass(className))
                {
                    _containWinForm.Add(className, true);
                    return true;
                }
            }
            else
            {
                foreach (Wrapper wrapper in _frameworkActual)
                {
                    if (wrapper.VerifyWinformsDesignerClass(className))
                    {
                        _containWinForm.Add(className, true);
                        CacheSetter(className, wrapper);
                        return true;
                    }
                }
            }

            _containWinForm.Add(className, false);
            return false;
        }

        internal bool ContainsFormClass(string className)
        {
            // Nothing is cached. The first wrapper that reports the class wins.
            foreach (Wrapper wrapper in _frameworkActual)
            {
                if (wrapper.ContainsFormClass(className))
                {
                    return true;
                }
            }
            return false;
        }

        internal bool ContainsFormClass(string className, out string acutalClassName)
        {
            // The out value is set before the loop, but each wrapper call assigns it again. After
            // a miss it holds whatever the last wrapper wrote, and it stays "" only when the
            // active list is empty.
            acutalClassName = "";
            foreach (Wrapper wrapper in _frameworkActual)
            {
                if (wrapper.ContainsFormClass(className, out acutalClassName))
                {
                    return true;
                }
            }
            return false;
        }

        internal bool VerifyAssemblyWinform(string className)
        {
            // Results are cached in _containNamespaceImports under the class name, with misses
            // stored as false.
            if (_containNamespaceImports.ContainsKey(className))
            {
                return _containNamespaceImports[className];
            }

            foreach (Wrapper wrapper in _frameworkActual)
            {
                if (wrapper.VerifyAssemblyWinform(className))
                {
                    _containNamespaceImports.Add(className, true);
                    return true;
                }
            }

            _containNamespaceImports.Add(className, false);
            return false;
        }

        //TypeNameManager
        internal bool VerifyDatatype(string key)
        {
            // The raw key is checked first. When TypeAliasUtility resolves it to a non-empty name,
            // that name is used for the cache check, the search and the stored answer. Such a raw
            // key is therefore never cached itself and is resolved again on every call before the
            // hit.
            if (_containNamespace.ContainsKey(key))
            {
                return _containNamespace[key];
            }
            string resolved = TypeAliasUtility.ResolveTypeName(key);
            // ResolveTypeName must return a string and not null, since Length is read at once. An
            // empty result keeps the original key.
            if (resolved.Length > 0)
            {
                if (_containNamespace.ContainsKey(resolved))
                {
                    return _containNamespace[resolved];
                }
                key = resolved;
            }

            bool result;
            string container = UtilityExtToolset.ObtainTypeNamespace(key);
            foreach (Wrapper wrapper in _frameworkActual)
            {
                result = wrapper.VerifyDatatype(key, container);
                if (result)
                {
                    _containNamespace.Add(key, true);
                    return true;
                }
            }
            _containNamespace.Add(key, false);
            return false;
        }

        internal bool VerifyDatatype(string key, out string actual)
        {
            // Shares _containNamespace with the other overload. On a cache hit, actual is set to
            // the key or the resolved name even when the cached answer is false, while a fresh
            // miss sets actual to "".
            if (_containNamespace.ContainsKey(key))
            {
                actual = key;
                return _containNamespace[key];
            }

            string resolved = TypeAliasUtility.ResolveTypeName(key);
            if (resolved.Length > 0)
            {
                if (_containNamespace.ContainsKey(resolved))
                {
                    actual = resolved;
                    return _containNamespace[resolved];
                }
                key = resolved;
            }

            bool result;
            string container = UtilityExtToolset.ObtainTypeNamespace(key);
            foreach (Wrapper wrapper in _frameworkActual)
            {
                // actual comes from the wrapper that answered. Each call overwrites it, and a miss
                // resets it to "" after the loop.
                result = wrapper.VerifyDatatype(key, container, out actual);
                if (result)
                {
                    _containNamespace.Add(key, true);
                    return true;
                }
            }
            
            _containNamespace.Add(key, false);
            actual = "";
            return false;
        }

        internal bool VerifyStructure(string name)
        {
            // The name is replaced by its alias from TypeAliasUtility before the search. Nothing
            // is cached.
            name = TypeAliasUtility.ObtainTypeAlias(name);
            foreach (Wrapper wrapper in _frameworkActual)
            {
                if (wrapper.VerifyStructure(name))
                {
                    return true;
                }
            }
            return false;
        }

        //MethodVerification
        internal bool VerifyMethodsContents(string projectName, string subName, string rest, int args, List<string> extends, string append, out string argsString, out string typeString, bool userCreated)
        {
            // The out strings come from the first wrapper that succeeds. Each failing call may
            // overwrite them, so after a miss they are reset to "".
            foreach (Wrapper wrapper in _frameworkActual)
            {
                if (wrapper.VerifyMethodsContents(projectName, subName, rest, args, extends, append, out argsString, out typeString, userCreated))
                {
                    return true;
                }
            }

            argsString = "";
            typeString = "";
            return false;
        }

        internal bool VerifyMemberMethods(string projectName, string subName, out string typeString, bool userCreated)
        {
            // The first wrapper that succeeds supplies typeString, and a miss resets it to "".
            foreach (Wrapper wrapper in _frameworkActual)
            {
                if (wrapper.VerifyMemberMethods(projectName, subName, out typeString, userCreated))
                {
                    return true;
                }
            }

            typeString = "";
            return false;
        }

        //ClassTimeComplexity
        internal bool ObtainClassesWithMembers(string projectName)
        {
            // Every wrapper is asked; there is no early exit. The with-members and without-members
            // totals are compared. For example, totals of 3 against 2 give true and 2 against 2
            // give false, so on a tie both this method and ObtainClassesWithoutMembers return
            // false.
            int findCount = 0;
            int notFindCount = 0;
            foreach (Wrapper wrapper in _frameworkActual)
            {
                findCount += wrapper.ObtainClassesWithMembers(projectName);
                notFindCount += wrapper.ObtainClassesWithoutMembers(projectName);
            }
            return findCount > notFindCount;
        }

        internal bool ObtainClassesWithoutMembers(string projectName)
        {
            // Sums the same two counts as ObtainClassesWithMembers and returns true only when the
            // without-members total is strictly larger.
            int findCount = 0;
            int notFindCount = 0;
            foreach (Wrapper wrapper in _frameworkActual)
            {
                findCount += wrapper.ObtainClassesWithMembers(projectName);
                notFindCount += wrapper.ObtainClassesWithoutMembers(projectName);
            }
            return notFindCount > findCount;
        }

        internal bool ObtainMembersWithClass(string projectName)
        {
            // findCount sums ObtainClassesWithoutClass and notFindCount sums
            // ObtainClassesWithClass. The result is true when the first total is strictly larger,
            // and a tie gives false.
            int findCount = 0;
            int notFindCount = 0;
            foreach (Wrapper wrapper in _frameworkActual)
            {
                findCount += wrapper.ObtainClassesWithoutClass(projectName);
                notFindCount += wrapper.ObtainClassesWithClass(projectName);
            }
            return findCount > notFindCount;
        }
 
        internal bool ObtainMembersWithoutClass(string projectName)
        {
            // Sums the same two totals as ObtainMembersWithClass and returns true only when the
            // ObtainClassesWithClass total is strictly larger.
            int findCount = 0;
            int notFindCount = 0;
            foreach (Wrapper wrapper in _frameworkActual)
            {
                findCount += wrapper.ObtainClassesWithoutClass(projectName);
                notFindCount += wrapper.ObtainClassesWithClass(projectName);
            }
            return notFindCount > findCount;
        }

        internal bool VerifyMemberProperties(string memberName, out bool isStatic)
        {
            // isStatic starts false, and the early returns leave it that way. MemberGroup.Obtain
            // may rewrite memberName through ref and supplies the container, short name and two
            // flags.
            isStatic = false;
            string container;
            bool isValid;
            string shortName;
            bool successValue;
            MemberGroup.Obtain(ref memberName, out container, out shortName, out isValid, out successValue);
            if (!isValid || container.Length == 0)
            {
                return false;
            }

            // When Obtain sets successValue, the method returns false without asking any wrapper.
            if (successValue)
            {
                return false;
            }

            // additionValue is passed by reference from wrapper to wrapper, so a value stored by
            // one call is visible to the next. Each call also assigns isStatic, which keeps the
            // last wrapper's value after a miss.
            string additionValue = null;
            foreach (Wrapper wrapper in _frameworkActual)
            {
                if (wrapper.VerifyMemberProperties(memberName, shortName, ref additionValue, container, out isStatic))
                {
                    return true;
                }
            }
            return false;
        }

        internal string VerifyMemberPropertyExistance(string className, bool get)
        {
            // Returns the cached string, which may be "" for a remembered miss. get is ignored on
            // a cache hit.
            if (_containDesigner.ContainsKey(className))
            {
                return _containDesigner[className];
            }

            string container = UtilityExtToolset.ObtainTypeNamespace(className);
            string result = null;
            foreach (Wrapper wrapper in _frameworkActual)
            {
                // Each wrapper must return a string and not null, since Length is read at once.
                // The first non-empty result is cached and returned.
                result = wrapper.VerifyMemberPropertyExistance(className, container, get);
                if (result.Length > 0)
                {
                    _containDesigner.Add(className, result);
                    return result;
                }
            }
            _containDesigner.Add(className, "");
            return "";
        }

        internal void HandleMemberInjection(ref string projectName, bool preprocess, string keyWord, List<string> injectedImports, ref int offset, StringBuilder builder)
        {
            // For text longer than 400 characters, a per-call set records qualifier-plus-name
            // pairs that no wrapper handled, so repeats skip the wrapper scan. Text of 400
            // characters or fewer gets no set. The set lives only for this call.
            bool useCache = projectName.Length > 400;
            Dictionary<string, string> missed;
            if (useCache)
            {
                missed = new Dictionary<string, string>();
            }
            else
            {
                missed = null;
            }

            int nameIndex = -1;
            while ((nameIndex = StringUtility.Find(projectName, '.', nameIndex + 1)) > -1)
            {
                // A trailing dot ends the method. Nothing follows the loop, so this works the same
                // as leaving it.
                if (nameIndex == projectName.Length - 1)
                {
                    return;
                }

                string shortName = StringUtility.Trim(projectName.Substring(nameIndex + 1));
                if (shortName.Length == 0)
                {
                    continue;
                }

                string cacheKey = null;
                if (useCache)
                {
                    // The cache key joins the qualifier that UtilityExtToolset finds before this
                    // dot with the trimmed short name. The same name after a different qualifier
                    // is therefore still tried.
                    string qualifier = UtilityExtToolset.ObtainQualifier(projectName, nameIndex, false);
                    cacheKey = qualifier + shortName;
                    if (missed.ContainsKey(cacheKey))
                    {
                        continue;
                    }
                }

                bool handled = false;
                foreach (Wrapper wrapper in _frameworkActual)
                {
                    // projectName, offset and builder are passed by reference and may be changed
                    // by the wrapper that handles the name. The first wrapper returning true ends
                    // the scan for this dot.
                    if (wrapper.HandleMemberInjection(ref projectName, preprocess, keyWord, shortName, nameIndex + 1, injectedImports, ref offset, builder))
                    {
                        handled = true;
                        break;
                    }
                }

                if (useCache && !handled)
                {
                    // This is safe from a duplicate-key exception, because a key already in the
                    // set was skipped by the ContainsKey test above.
                    missed.Add(cacheKey, null);
                }
            }
        }

        internal void HandleMemberMapping(string source, string target, string container)
        {
            // Stops at the first wrapper that accepts the mapping. The caller is not told whether
            // any wrapper did.
            foreach (Wrapper wrapper in _frameworkActual)
            {
                if (wrapper.HandleMemberMapping(source, target, container))
                {
                    return;
                }
            }
        }

        internal string ObtainMemberPropertyType(string memberName)
        {
            string container;
            bool isValid;
            string shortName;
            bool successValue;
            // Unlike VerifyMemberProperties, a set successValue does not end the search; it is
            // passed on to each wrapper.
            MemberGroup.Obtain(ref memberName, out container, out shortName, out isValid, out successValue);
            if (!isValid || container.Length == 0)
            {
                return "";
            }

            string additionValue = null;
            foreach (Wrapper wrapper in _frameworkActual)
            {
                // additionValue is shared by reference across the wrappers. The first non-empty
                // type string is returned, and "" means no wrapper knew the member.
                string result = wrapper.ObtainMemberPropertyType(memberName, shortName, ref additionValue, container, successValue);
                if (result.Length > 0)
                {
                    return result;
                }
            }
            return "";
        }

        internal bool VerifyMemberPropertyExistance(string className, out string methodName, out string typeName, out string append)
        {
            // The outs start as "", and the early return leaves them that way. Each wrapper call
            // assigns them again, so after a full miss they hold the last wrapper's values, and
            // they stay "" only when the active list is empty.
            methodName = "";
            typeName = "";
            append = "";
            string container;
            bool isValid;
            string shortName;
            bool successValue;
            // Obtain may rewrite className through ref before the wrappers see it. An invalid
            // result or an empty container ends the search with false.
            MemberGroup.Obtain(ref className, out container, out shortName, out isValid, out successValue);
            if (!isValid || container.Length == 0)
            {
                return false;
            }

            string additionValue = null;
            foreach (Wrapper wrapper in _frameworkActual)
            {
                // The first wrapper that confirms the member supplies methodName, typeName and
                // append. successValue is forwarded to the wrappers rather than ending the search.
                if (wrapper.VerifyMemberPropertyExistance(className, shortName, ref additionValue, container, out methodName, out typeName, out append, successValue))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
