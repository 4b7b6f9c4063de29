/*
 * Reads .NET project files and the files around them to find the source files to convert, the
 * other files to copy and the assemblies a project references, and builds output paths and copies
 * files. Project-level state lives in static fields. DetectTargetFramework sets the language flags
 * and framework that ResolveReferences reads when deciding whether to add System.Core.
 * ReadHintPaths and ReadBindingRedirects fill their dictionaries, and the two reference resolvers
 * fill the lower-case set of framework assembly names. Include-attribute projects are read by
 * CollectIncludedFiles and ResolveReferences, RelPath-style projects by CollectRelPathFiles and
 * ResolveOldProjectReferences, and SDK-style projects by CollectSdkProjectFiles. All parsing is
 * plain text search on the project text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StringUtility = OrdinalStringExtensions;
using FileUtility = FileHelper;
using TorbeLio = DorbevoSettings;
using AssemblyReference = UnresolvedAssemblyReference;

internal static class ProjectFileReferences
{
    /// <summary>
    /// Lower-cased names of the framework assemblies a project references. Every writer in this
    /// class lower-cases before adding, so lookups must lower-case too, as IsReferencedAssembly
    /// does. ResetReferences empties it, and both resolvers call that first, so the set reflects
    /// only the last project resolved.
    /// </summary>
    private static HashSet<string> referencedAssemblies = new HashSet<string>();

    /// <summary>
    /// Set by ResolveReferences when WindowsBase, PresentationCore or PresentationFramework appears
    /// anywhere in the project text; cleared by ResetReferences, not by ResetProjectSettings.
    /// </summary>
    internal static bool UsesWpf = false;
    /// <summary>
    /// Set by DetectTargetFramework, and None for VB projects. ResolveReferences reads it together
    /// with IsCSharpProject, so DetectTargetFramework has to run before it for the same project.
    /// </summary>
    internal static FrameworkVersion TargetFramework = FrameworkVersion.None;
    internal static bool IsCSharpProject = false;
    internal static bool IsVBProject = false;
    /// <summary>
    /// Assembly name to the newVersion of its binding redirect, read from config files. The first
    /// redirect found for a name is kept and later ones are ignored; keys compare by exact case.
    /// </summary>
    internal static Dictionary<string, string> BindingRedirectVersions = new Dictionary<string, string>();
    /// <summary>
    /// Assembly name (the Include text before its first comma) to a hint path whose file exists;
    /// the first hint per name wins.
    /// </summary>
    internal static Dictionary<string, string> HintPaths = new Dictionary<string, string>();

    /// <summary>
    /// Clears the framework, the language flags and both dictionaries; the referenced-assembly set
    /// and UsesWpf are left to ResetReferences.
    /// </summary>
    internal static void ResetProjectSettings()
    {
        TargetFramework = FrameworkVersion.None;
        IsCSharpProject = false;
        IsVBProject = false;
        BindingRedirectVersions.Clear();
        HintPaths.Clear();
    }

    /// <summary>
    /// Clears the framework assembly set and UsesWpf; ResolveReferences and
    /// ResolveOldProjectReferences both call it before reading references.
    /// </summary>
    internal static void ResetReferences()
    {
        referencedAssemblies.Clear();
        UsesWpf = false;
    }

    /// <summary>
    /// Lower-cases the name with the current culture, the same way names are stored, so
    /// "System.Xml" and "system.xml" give the same answer.
    /// </summary>
    internal static bool IsReferencedAssembly(string assemblyName)
    {
        return referencedAssemblies.Contains(assemblyName.ToLower());
    }

    /// <summary>
    /// Stores the lower-cased name; adding a name already present changes nothing.
    /// </summary>
    internal static void AddReferencedAssembly(string assemblyName)
    {
        if (!referencedAssemblies.Contains(assemblyName.ToLower()))
        {
            referencedAssemblies.Add(assemblyName.ToLower());
        }
    }

    /// <summary>
    /// Scans every *.config file directly in folder, not its sub folders, for dependentAssembly
    /// blocks, and records the newVersion of each assemblyIdentity name. The search expects the
    /// attribute to be written exactly as name=" right after assemblyIdentity.
    /// </summary>
    internal static void ReadBindingRedirects(string folder)
    {
        string[] configFiles = System.IO.Directory.GetFiles(folder, "*.config");
        if (configFiles != null)
        {
            for (int fileIndex = 0; fileIndex < configFiles.Length; fileIndex++)
            {
                // Read the file as one string.
                string text;
                // The whole file is read into one string before searching.
                FileHelper.ReadFile(configFiles[fileIndex], out text);

                // Each search starts one past the end of the previous dependentAssembly block, so
                // a second assemblyIdentity inside the same block is never visited.
                int position = -1;
                int nameStart; string assemblyName; int elementEnd;
                for (; (position = StringFunctions.IndexOfWord(text, "assemblyIdentity name=\"", position + 1, false, false)) > -1; position = elementEnd)
                {
                    // The offset stops on the opening quote, which GetQuotedString needs as the
                    // first character: name="Lib" gives "\"Lib\"", and stripping the quotes leaves
                    // Lib. An unquoted or unclosed value becomes "".
                    nameStart = position + "assemblyIdentity name=".Length;
                    assemblyName = GetQuotedString(text.Substring(nameStart));
                    assemblyName = assemblyName.Substring(1, assemblyName.Length - 2);
                    // An identity with no closing dependentAssembly after it ends the scan of the
                    // whole file, not just this entry.
                    elementEnd = OrdinalStringExtensions.IndexOfOrdinal(text, "/dependentAssembly", position);
                    if (elementEnd <= -1)
                    {
                        break;
                    }
                    // A newVersion after this block's end belongs to a later block, so it is only
                    // taken when it lies before elementEnd.
                    int versionPosition = OrdinalStringExtensions.IndexOfOrdinal(text, "newVersion=\"", position);
                    if (versionPosition > -1 && versionPosition < elementEnd) // end of the dependentAssembly element
                    {
                        int versionStart = versionPosition + "newVersion=".Length;
                        string version = GetQuotedString(text.Substring(versionStart));
                        version = version.Substring(1, version.Length - 2);
                        if (!BindingRedirectVersions.ContainsKey(assemblyName))
                        {
                            BindingRedirectVersions.Add(assemblyName, version);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets the language flags and picks the framework from the first matching marker in a C#
    /// project's text; the checks run from the most specific marker to the least.
    /// </summary>
    internal static void DetectTargetFramework(string projectText, bool isCSharp) // isCSharp = true when C# and false when VB.Net
    {
        IsCSharpProject = isCSharp;
        IsVBProject = !isCSharp;
        if (isCSharp) // C#
        {
            if (projectText.Contains("TargetFrameworkVersion>v2.0")) // v2.0
            {
                TargetFramework = FrameworkVersion.Version2;
                return;
            }
            if (projectText.Contains("TargetFrameworkVersion>v3.0")) // v3.0
            {
                TargetFramework = FrameworkVersion.Version3;
                return;
            }
            if (projectText.Contains("TargetFrameworkVersion>v3.5")) // v3.5
            {
                TargetFramework = FrameworkVersion.Version3p5;
                return;
            }
            if (projectText.Contains("TargetFrameworkVersion>v4.0")) // v4.0
            {
                TargetFramework = FrameworkVersion.Version4;
                return;
            }
            // Checked after the exact 2.0, 3.0, 3.5 and 4.0 markers, so v4.0 maps to Version4
            // while any other v4. value, such as v4.7.2, maps to Version4p5.
            if (projectText.Contains("TargetFrameworkVersion>v4.")) // v4.5
            {
                TargetFramework = FrameworkVersion.Version4p5;
                return;
            }
            // Without a TargetFrameworkVersion element the ToolsVersion attribute decides: a value
            // starting with 4 gives Version4, one starting with 3 gives Version3p5, and anything
            // else falls through to Version2.
            if (projectText.Contains("ToolsVersion=\"4")) // v4.0
            {
                TargetFramework = FrameworkVersion.Version4;
                return;
            }
            if (projectText.Contains("ToolsVersion=\"3")) // v3.5
            {
                TargetFramework = FrameworkVersion.Version3p5;
                return;
            }
            TargetFramework = FrameworkVersion.Version2;
        }
        else // VB.Net
        {
            // VB projects never get a framework here, so ResolveReferences never adds System.Core
            // for them.
            TargetFramework = FrameworkVersion.None;
        }
    }

    /// <summary>
    /// Decodes the escapes one kind at a time. "%25" is replaced last so an escaped percent sign is
    /// not decoded twice: "%2528" becomes "%28", not "(".
    /// </summary>
    internal static string UnescapeDeploymentPath(string path)
    {
        // Replace a few more VB auto-update (ClickOnce deployment) escaped characters.
        return path.Replace("%27", "'").Replace("%28", "(").Replace("%29", ")").Replace("%3b", ";").Replace("%40", "@").Replace("%24", "$").Replace("%25", "%");
    }


    /// <summary>
    /// Deletes the converted output file of each source file when it exists. subFolders must run
    /// parallel to sourceFiles, one entry per index. GetOutputFilePath is called with createFolder
    /// false, so no folder is created while deleting.
    /// </summary>
    internal static void DeleteOutputFiles(List<string> sourceFiles, string outputFolder, List<string> subFolders)
    {
        for (int index = 0; index < sourceFiles.Count; index++)
        {
            string outputFile = GetOutputFilePath(System.IO.Path.GetFileName(sourceFiles[index]), outputFolder, subFolders[index], false);
            if (System.IO.File.Exists(outputFile))
            {
                System.IO.File.Delete(outputFile);
            }
        }
    }

    /// <summary>
    /// Looks for fileName in the project's obj, obj\Debug, obj\Release, bin, bin\Debug and
    /// bin\Release folders, keeps the copy with the latest write time, and loads only that one. If
    /// that load does not report a match, false is returned without trying older copies. An empty
    /// projectFolder gives false at once.
    /// </summary>
    private static bool FindInProjectOutput(string projectFolder, string assemblyName, string fileName, List<AssemblyReference> references)
    {
        // Search the assembly in the project's output folders:
        if (projectFolder.Length > 0)
        {
            // Stays empty until a candidate exists; IsNewerFile accepts the first existing file
            // against an empty current path.
            string newestPath = "";
            string objFolder = projectFolder + System.IO.Path.DirectorySeparatorChar + "obj";
            bool objExists = System.IO.Directory.Exists(objFolder);
            if (objExists)
            {
                string candidate = objFolder + System.IO.Path.DirectorySeparatorChar + fileName;
                if (IsNewerFile(candidate, newestPath))
                {
                    newestPath = candidate;
                }
                // Debug and Release sub folders are only checked when their parent obj or bin
                // folder exists.
                string objDebug = projectFolder + System.IO.Path.DirectorySeparatorChar + "obj" + System.IO.Path.DirectorySeparatorChar + "Debug";
                bool objDebugExists = System.IO.Directory.Exists(objDebug);
                if (objDebugExists)
                {
                    candidate = objDebug + System.IO.Path.DirectorySeparatorChar + fileName;
                    if (IsNewerFile(candidate, newestPath))
                    {
                        newestPath = candidate;
                    }
                }
                string objRelease = projectFolder + System.IO.Path.DirectorySeparatorChar + "obj" + System.IO.Path.DirectorySeparatorChar + "Release";
                bool objReleaseExists = System.IO.Directory.Exists(objRelease);
                if (objReleaseExists)
                {
                    candidate = objRelease + System.IO.Path.DirectorySeparatorChar + fileName;
                    if (IsNewerFile(candidate, newestPath))
                    {
                        newestPath = candidate;
                    }
                }
            }
            string binFolder = projectFolder + System.IO.Path.DirectorySeparatorChar + "bin";
            bool binExists = System.IO.Directory.Exists(binFolder);
            if (binExists)
            {
                string binCandidate = binFolder + System.IO.Path.DirectorySeparatorChar + fileName;
                if (IsNewerFile(binCandidate, newestPath))
                {
                    newestPath = binCandidate;
                }
                string binDebug = projectFolder + System.IO.Path.DirectorySeparatorChar + "bin" + System.IO.Path.DirectorySeparatorChar + "Debug";
                bool binDebugExists = System.IO.Directory.Exists(binDebug);
                if (binDebugExists)
                {
                    binCandidate = binDebug + System.IO.Path.DirectorySeparatorChar + fileName;
                    if (IsNewerFile(binCandidate, newestPath))
                    {
                        newestPath = binCandidate;
                    }
                }
                string binRelease = projectFolder + System.IO.Path.DirectorySeparatorChar + "bin" + System.IO.Path.DirectorySeparatorChar + "Release";
                bool binReleaseExists = System.IO.Directory.Exists(binRelease);
                if (binReleaseExists)
                {
                    binCandidate = binRelease + System.IO.Path.DirectorySeparatorChar + fileName;
                    if (IsNewerFile(binCandidate, newestPath))
                    {
                        newestPath = binCandidate;
                    }
                }
            }
            // Add the file to the references if found:
            if (newestPath.Length > 0)
            {
                bool found = false;
                // Only a successful load, reported through found, counts; a file that exists but
                // does not load gives false.
                AssemblyTypeHelper.LoadReferencedAssemblyFile(newestPath, assemblyName, references, out found, false);
                if (found)
                {
                    return true;
                }
            }
        }
        return false;
    }

    // Return true if the found path is newer.
    private static bool IsNewerFile(string path, string currentPath)
    {
        // A missing path never wins, and the first existing one always does while no candidate is
        // held.
        if (System.IO.File.Exists(path))
        {
            if (currentPath.Length == 0)
            {
                return true;
            }
            System.DateTime pathTime = System.IO.File.GetLastWriteTimeUtc(path);
            System.DateTime currentTime = System.IO.File.GetLastWriteTimeUtc(currentPath);
            // Times are compared in UTC and strictly, so with equal times the earlier candidate
            // stays: obj beats bin when both were written at the same instant.
            if (pathTime > currentTime)
            {
                return true;
            }
            return false;
        }
        return false;
    }

    // Look in all Reference Include element for the HintPath sub element.
    internal static void ReadHintPaths(string projectText, string projectFolder)
    {
        // Any exception stops the scan silently and keeps the hint paths collected so far.
        try
        {
            int position = -1; // init each time
            // Each pass starts one past the previous "<Reference Include", so every Reference
            // element is visited once.
            while ((position = OrdinalStringExtensions.IndexOfOrdinal(projectText, "<Reference Include", position + 1)) > -1)
            {
                int selfClosingEnd = OrdinalStringExtensions.IndexOfOrdinal(projectText, "/>", position); // self closed tag?
                // </Reference>
                int referenceEnd = OrdinalStringExtensions.IndexOfOrdinal(projectText, "</Reference>", position);
                if (referenceEnd > -1)
                {
                    // An element whose first "/>" comes before the next closing tag is
                    // self-closing and has no HintPath. For <Reference Include="A" /> followed by
                    // <Reference Include="B"><HintPath>, A sees "/>" first and is skipped, while B
                    // sees its own closing tag first.
                    if (selfClosingEnd == -1 || referenceEnd < selfClosingEnd) // if the <Reference is not in a self closed element
                    {
                        int hintStart = OrdinalStringExtensions.IndexOfOrdinal(projectText, "<HintPath>", position);
                        // The HintPath must begin before this element's closing tag, or it belongs
                        // to a later element.
                        if (hintStart > -1 && hintStart < referenceEnd)
                        {
                            int pathStart = hintStart + "<HintPath>".Length;
                            int pathEnd = OrdinalStringExtensions.IndexOfOrdinal(projectText, "</HintPath>", hintStart);
                            if (pathEnd > pathStart)
                            {
                                string hintPath = projectText.Substring(pathStart, pathEnd - pathStart).Trim();
                                if (hintPath.Length > 0)
                                {
                                    // Only hints starting with ".." are resolved against
                                    // projectFolder; other values go to File.Exists as written.
                                    if (StringUtility.StartsWithText(hintPath, ".."))
                                    {
                                        hintPath = FileHelper.ResolveRelativePath(projectFolder, hintPath);
                                    }
                                    // Hints pointing at missing files are not recorded.
                                    if (System.IO.File.Exists(hintPath))
                                    {
                                        string include = GetAttributeValue(projectText, "<Reference Include", position);
                                        if (include.Length > 0)
                                        {
                                            string assemblyName;
                                            int commaPosition = StringUtility.IndexOfChar(include, ',');
                                            if (commaPosition > -1)
                                            {
                                                // get rid of a possibly final space character
                                                assemblyName = include.Substring(0, commaPosition).TrimEnd();
                                            }
                                            else
                                            {
                                                assemblyName = include;
                                            }
                                            if (!HintPaths.ContainsKey(assemblyName))
                                            {
                                                HintPaths.Add(assemblyName, hintPath);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Reads the ReferencePath element of a project user file and appends each existing folder it
    /// lists to referencePaths, without repeats. Any exception is swallowed, leaving what was added
    /// before it.
    /// </summary>
    internal static void ReadReferencePaths(string userFilePath, List<string> referencePaths)
    {
        try
        {
            // Read the file as one string.
            string text;
            FileHelper.ReadFile(userFilePath, out text);
            // Only the first ReferencePath element is used.
            int start = OrdinalStringExtensions.IndexOfOrdinal(text, "<ReferencePath>");
            if (start > -1)
            {
                int pathStart = start + "<ReferencePath>".Length;
                int end = OrdinalStringExtensions.IndexOfOrdinal(text, "</ReferencePath>", start);
                if (end > pathStart)
                {
                    string paths = text.Substring(pathStart, end - pathStart).Trim();
                    if (paths.Length > 0)
                    {
                        // "C:\Libs\; D:\Bin/" gives C:\Libs and D:\Bin after trimming spaces, then
                        // backslashes, then slashes. An empty piece after a final semicolon trims
                        // to "" and fails Directory.Exists. Repeats are checked by exact case.
                        var subPaths = StringFunctions.SplitOutsideNesting(paths, ';');
                        string subPath;
                        string folder;
                        foreach (string item in subPaths)
                        {
                            subPath = item.Trim().TrimEnd('\\'); // in case an empty last sub path
                            // remove the final slash if one still exists:
                            folder = subPath.TrimEnd('/');
                            if (System.IO.Directory.Exists(folder) && !referencePaths.Contains(folder))
                            {
                                referencePaths.Add(folder);
                            }
                        }
                    }
                }
            }
        }
        catch
        {
        }
    }

    // Checks that the target path is deep enough for the relative paths of the files.
    internal static bool ValidateTargetPathDepth(string targetPath, List<string> sourceFiles, List<string> subFolders)
    {
        // Count the number of sub folders in the output folder.
        int folderDepth;
        // Depth is the number of separators in targetPath: "C:\Out\Proj" splits into three parts,
        // giving 2. A path holding any '/' is split on '/' only.
        if (StringUtility.IndexOfChar(targetPath, '/') > -1) // unix path
        {
            folderDepth = targetPath.Split('/').Length - 1;
        }
        else // windows path
        {
            folderDepth = targetPath.Split('\\').Length - 1;
        }
        // A file whose sub folder climbs with as many ".." as the depth, such as "..\..\Shared"
        // against depth 2, would reach the root of the target path or beyond. The first such file
        // is reported and false is returned; an empty list gives true.
        for (int index = 0; index < sourceFiles.Count; index++)
        {
            int parentCount = StringFunctions.CountOccurrences(subFolders[index], "..", false);
            if (parentCount >= folderDepth)
            {
                AppUI.DisplayToMessageBoxOrConsole("The target path must be long enough to contain the relative paths of the converted files (original file: " + sourceFiles[index] + ").");
                return false;
            }
        }
        return true;
    }

    internal static void CollectIncludedFiles(ref string projectText, string projectFolder, List<string> sourceFiles, List<string> subFolders)
    {
        // With no other lists, files that are not source files are dropped.
        CollectIncludedFiles(ref projectText, projectFolder, sourceFiles, subFolders, (List<string>)null, null, null, null);
    }

    internal static void CollectIncludedFiles(ref string projectText, string projectFolder, List<string> sourceFiles, List<string> subFolders, List<string> otherFiles, List<string> otherSubFolders)
    {
        // Files that are not source files go to otherFiles and otherSubFolders; the extra lists
        // are passed as null.
        CollectIncludedFiles(ref projectText, projectFolder, sourceFiles, subFolders, (List<string>)null, null, otherFiles, otherSubFolders);
    }

    /// <summary>
    /// Walks every Include= attribute in the project text, skipping reference-like elements, and
    /// expands each ';'-separated entry into paths: a recursive "**" folder, a wildcard, or one
    /// file. Each existing file goes to sourceFiles when its name ends with the source extension,
    /// otherwise to otherFiles. The sub folder stored beside each file is its folder relative to
    /// projectFolder, with My Project and Properties swapped when converting between VB and C#.
    /// </summary>
    internal static void CollectIncludedFiles(ref string projectText, string projectFolder, List<string> sourceFiles, List<string> subFolders, List<string> extraFiles, List<string> extraSubFolders, List<string> otherFiles, List<string> otherSubFolders)
    {
        // projectText is passed by ref because this step rewrites it, and the search below looks
        // for Include= with no spaces around the equals sign.
        ProjectTextNormalizer.NormalizeAttributeAssignment(ref projectText, "Include");
        int position = -1;
        while ((position = StringFunctions.IndexOfWord(projectText, "Include=", position + 1, false, false)) > -1)
        {
            // The element name is the last identifier before the attribute, e.g. Compile in
            // <Compile Include=. The listed kinds name assemblies, packages, imports or other
            // projects, not files to convert or copy, and are skipped.
            string elementName = StringFunctions.LastIdentifier(projectText.Substring(0, position));
            // exclude Reference elements, etc.
            if (!(elementName == "Reference" || elementName == "WebReferenceUrl" || elementName == "Import" || elementName == "AppDesigner" || elementName == "BinFile" || elementName == "ProjectReference" || elementName == "BootstrapperPackage")) // ProjectReference can exist inside item groups for project to project references.
            {
                // valueStart skips the opening quote, and the check below makes sure the character
                // right after Include= is a quote, so unquoted values are ignored.
                int valueStart = position + "Include=".Length + 1;
                if (valueStart - 1 == OrdinalStringExtensions.IndexOfOrdinal(projectText, "\"", valueStart - 1))
                {
                    int valueEnd = OrdinalStringExtensions.IndexOfOrdinal(projectText, "\"", valueStart);
                    int valueLength = valueEnd - valueStart;
                    string value = projectText.Substring(valueStart, valueLength);
                    // Only &amp; is decoded; a value such as "A.cs;B.cs" yields two entries.
                    value = value.Replace("&amp;", "&");
                    foreach (var item in value.Split(';'))
                    {
                        string includePath = item.Trim(); // in case another space before/after the separator
                        string folder = "";
                        // Remove folder in name.
                        int slashPosition = StringUtility.LastIndexOfChar(includePath, '\\');
                        if (slashPosition == -1)
                        {
                            slashPosition = StringUtility.LastIndexOfChar(includePath, '/');
                        }
                        string fileName;
                        string subFolder;
                        if (slashPosition > -1)
                        {
                            subFolder = includePath.Substring(0, slashPosition);
                            fileName = includePath.Substring(slashPosition + 1); // get right proportion of full path
                            folder = projectFolder + System.IO.Path.DirectorySeparatorChar + subFolder;
                        }
                        else
                        {
                            fileName = includePath;
                            folder = projectFolder;
                        }
                        // A bare "*" is widened to "*.*" for the file search.
                        if (fileName == "*") // Note: can have a star for the name
                        {
                            fileName = "*.*"; // Same as *
                        }
                        // Relative to the project folder, look for the files.
                        List<string> files = new List<string>();
                        // A "\**" folder suffix means a recursive search from the folder before
                        // it: the backslash form, or the separator that joined the project folder
                        // to a "**" at its top (a "/" under Mono).
                        if (StringUtility.EndsWithText(folder, "\\" + "**") || StringUtility.EndsWithText(folder, System.IO.Path.DirectorySeparatorChar + "**"))
                        {
                            // Both suffix forms are one separator plus "**", so removing three
                            // characters works for either: "C:\P\Src\**" with "*.cs" searches
                            // C:\P\Src and everything below it.
                            string baseFolder = folder.Substring(0, folder.Length - ("\\" + "**").Length);
                            FileUtility.FindFiles(baseFolder, fileName, files); // includes sub folders
                        }
                        else if (StringUtility.IndexOfChar(fileName, '*') > -1)
                        {
                            // Other wildcards match only inside that folder, not below it.
                            string[] matches = System.IO.Directory.GetFiles(folder, fileName);
                            files.AddRange(matches);
                        }
                        else
                        {
                            // A plain name becomes one path even when the file is missing;
                            // existence is checked later.
                            string filePath = "";
                            if (StringUtility.EndsWithChar(folder, System.IO.Path.DirectorySeparatorChar))
                            {
                                filePath = folder + fileName;
                            }
                            else
                            {
                                filePath = folder + System.IO.Path.DirectorySeparatorChar + fileName;
                            }
                            files.Add(filePath);
                        }
                        for (int fileIndex = 0; fileIndex < files.Count; fileIndex++)
                        {
                            // Errors for one file are swallowed so the remaining files are still
                            // collected.
                            try
                            {
                                string fullPath = files[fileIndex];
                                // GetFullPath folds ".." parts, so the relative folder is worked
                                // out from the real directory, which may lie outside projectFolder
                                // and then starts with "..".
                                fullPath = System.IO.Path.GetFullPath(fullPath);
                                string directory = System.IO.Path.GetDirectoryName(fullPath); // in case the file changes folders
                                string name = System.IO.Path.GetFileName(fullPath);
                                int separatorPosition = StringUtility.LastIndexOfChar(fullPath, System.IO.Path.DirectorySeparatorChar);
                                string relativeFolder;
                                if (separatorPosition > -1)
                                {
                                    // Get rid of the end slash
                                    relativeFolder = GetRelativeFolder(projectFolder, directory).TrimEnd(System.IO.Path.DirectorySeparatorChar);
                                }
                                else
                                {
                                    relativeFolder = "";
                                }
                                // when the file doesn't exist yet and deployment is clickOnce, maybe the path is uses VB auto deploy escaped characters
                                if (!System.IO.File.Exists(fullPath))
                                {
                                    fullPath = UnescapeDeploymentPath(fullPath);
                                    relativeFolder = UnescapeDeploymentPath(relativeFolder);
                                }
                                string outputSubFolder = relativeFolder;
                                // The VB folder "My Project" and the C# folder "Properties" are
                                // swapped, including for folders below them: "My
                                // Project\Resources" becomes "Properties\Resources". Other folders
                                // and same-language runs keep their names.
                                if (CSharpSource.SourceCodeType == CodeLanguage.VBCode && CSharpSource.TargetCodeType == CodeLanguage.CSharpCode)
                                {
                                    if (outputSubFolder == "My Project")
                                    {
                                        outputSubFolder = "Properties";
                                    }
                                    else if (StringUtility.StartsWithText(outputSubFolder, "My Project" + System.IO.Path.DirectorySeparatorChar))
                                    {
                                        outputSubFolder = outputSubFolder.Replace("My Project" + System.IO.Path.DirectorySeparatorChar, "Properties" + System.IO.Path.DirectorySeparatorChar);
                                    }
                                }
                                else if (CSharpSource.SourceCodeType == CodeLanguage.CSharpCode && CSharpSource.TargetCodeType == CodeLanguage.VBCode)
                                {
                                    if (outputSubFolder == "Properties")
                                    {
                                        outputSubFolder = "My Project";
                                    }
                                    else if (StringUtility.StartsWithText(outputSubFolder, "Properties" + System.IO.Path.DirectorySeparatorChar))
                                    {
                                        outputSubFolder = outputSubFolder.Replace("Properties" + System.IO.Path.DirectorySeparatorChar, "My Project" + System.IO.Path.DirectorySeparatorChar);
                                    }
                                }
                                if (System.IO.File.Exists(fullPath))
                                {
                                    // A name ending with the source extension counts as source;
                                    // anything else, such as .resx or .config, goes to otherFiles
                                    // when that list is given. otherFiles skips paths it already
                                    // holds, and otherSubFolders stays parallel to it by index.
                                    if (StringFunctions.EndsWithText(name, CSharpSource.SourceFileExtension, true, false) == true)
                                    {
                                        sourceFiles.Add(fullPath);
                                        subFolders.Add(outputSubFolder); // sub folders in output folder
                                    }
                                    else if (otherFiles != null && !otherFiles.Contains(fullPath))
                                    {
                                        otherFiles.Add(fullPath);
                                        otherSubFolders.Add(outputSubFolder);
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
        }
    }

    // Looks for the referenced assemblies' paths.
    internal static void ResolveReferences(string projectFolder, string projectText, List<AssemblyReference> references, List<string> referencePaths)
    {
        // Resets the variables.
        ResetReferences();
        // The finally block reloads the VB source imports whether the scan ends normally or by an
        // exception; exceptions are not caught here and reach the caller.
        try
        {
            // C# projects targeting 3.5 or later (Version3p5, Version4, Version4p5) get
            // system.core in the set even when the project does not list it. This reads
            // IsCSharpProject and TargetFramework, so DetectTargetFramework must already have run
            // for this project.
            if (IsCSharpProject && TargetFramework != FrameworkVersion.None && TargetFramework != FrameworkVersion.Version2 && TargetFramework != FrameworkVersion.Version3 && !referencedAssemblies.Contains("System.Core".ToLower())) // System.Core.dll is required for Linq. Add System.Core if missing.
            {
                referencedAssemblies.Add("System.Core".ToLower());
            }
            // Any occurrence of these names counts, not only one inside a Reference element.
            UsesWpf = OrdinalStringExtensions.IndexOfOrdinal(projectText, "WindowsBase") > -1 || OrdinalStringExtensions.IndexOfOrdinal(projectText, "PresentationCore") > -1 || OrdinalStringExtensions.IndexOfOrdinal(projectText, "PresentationFramework") > -1;
            // locate all dependency assemblies by Reference Include elements
            int position = -1;
            // Each pass restarts one past the last match; ResolveReference reads the Include value
            // itself from that position.
            while ((position = StringFunctions.IndexOfWord(projectText, "<Reference Include", position + 1, false, false)) > -1)
            {
                ResolveReference(projectText, position, false, projectFolder, referencePaths, references);
            }
            // locate COM references
            int comPosition = -1;
            while ((comPosition = StringFunctions.IndexOfWord(projectText, "<COMReference Include", comPosition + 1, false, false)) > -1)
            {
                ResolveReference(projectText, comPosition, true, projectFolder, referencePaths, references);
            }
            // locate ProjectReference elements
            position = -1;
            while ((position = StringFunctions.IndexOfWord(projectText, "<ProjectReference Include", position + 1, false, false)) > -1)
            {
                // Only ProjectReference elements with a separate closing tag are handled; the
                // element text stops at that tag.
                int elementEnd = StringFunctions.IndexOfWord(projectText, "</ProjectReference>", position, false, false);
                if (elementEnd != -1)
                {
                    string element = projectText.Substring(position, elementEnd - position); // string of current ProjectReference element
                    int nameStart = StringFunctions.IndexOfWord(element, "<Name>", 0, false, false);
                    if (nameStart != -1)
                    {
                        int nameEnd = StringFunctions.IndexOfWord(element, "</Name>", nameStart, false, false);
                        if (nameEnd != -1)
                        {
                            // name of referenced project and output dll for ProjectReference Include
                            int valueStart = nameStart + "<Name>".Length;
                            string projectName = element.Substring(valueStart, nameEnd - valueStart);
                            // <Name>Core</Name> gives Core.dll as the file name until the
                            // referenced project's own AssemblyName replaces it.
                            if (projectName.Length != 0)
                            {
                                // this isn't always the referenced project assembly name, we have to search for it
                                string assemblyFile = projectName + ".dll";
                                // The first quote in the element opens the Include value, which
                                // holds the referenced project's file path.
                                int quoteStart = OrdinalStringExtensions.IndexOfOrdinal(element, "\"");
                                if (quoteStart > -1)
                                {
                                    int quoteEnd = OrdinalStringExtensions.IndexOfOrdinal(element, "\"", quoteStart + 1);
                                    if (quoteEnd > -1)
                                    {
                                        int pathLength = quoteEnd - quoteStart - 1;
                                        string projectPath = element.Substring(quoteStart + 1, pathLength);
                                        // Only paths containing ".." are resolved: the folder part
                                        // is resolved against projectFolder and the file name
                                        // re-appended. Other paths are tested with File.Exists as
                                        // written.
                                        if (projectPath.Contains(".."))
                                        {
                                            int slashPosition = StringUtility.LastIndexOfChar(projectPath, '\\');
                                            if (slashPosition == -1)
                                            {
                                                slashPosition = StringUtility.LastIndexOfChar(projectPath, '/');
                                            }
                                            if (slashPosition > -1)
                                            {
                                                string relativeFolder = projectPath.Substring(0, slashPosition);
                                                string projectFile = projectPath.Substring(slashPosition + 1);
                                                string absoluteFolder = FileHelper.ResolveRelativePath(projectFolder, relativeFolder);
                                                projectPath = absoluteFolder + System.IO.Path.DirectorySeparatorChar + projectFile;
                                            }
                                        }
                                        if (System.IO.File.Exists(projectPath))
                                        {
                                            string referencedProjectText;
                                            FileHelper.ReadFile(projectPath, out referencedProjectText);
                                            // <AssemblyName>Core.Lib</AssemblyName> turns
                                            // assemblyFile into Core.Lib.dll. The end search omits
                                            // the '>' but still stops at the closing tag.
                                            int assemblyNameStart = OrdinalStringExtensions.IndexOfOrdinal(referencedProjectText, "<AssemblyName>");
                                            if (assemblyNameStart > -1)
                                            {
                                                int assemblyNameEnd = OrdinalStringExtensions.IndexOfOrdinal(referencedProjectText, "</AssemblyName", assemblyNameStart);
                                                if (assemblyNameEnd > -1)
                                                {
                                                    int assemblyValueStart = assemblyNameStart + "<AssemblyName>".Length;
                                                    assemblyFile = referencedProjectText.Substring(assemblyValueStart, assemblyNameEnd - assemblyValueStart).Trim() + ".dll";
                                                }
                                            }
                                        }
                                    }
                                }
                                // Falls back in turn to this project's output folders, the last
                                // assembly resolution folder and the path
                                // TorbeLio.LastResolvedAssemblyPath gives; continue moves to the
                                // next ProjectReference as soon as a load succeeds. Every load is
                                // asked with the project name, even when the file name came from
                                // AssemblyName.
                                if (!FindInProjectOutput(projectFolder, projectName, assemblyFile, references))
                                {
                                    if (AssemblyTypeHelper.LastAssemblyResolutionFolder.Length > 0 && System.IO.Directory.Exists(AssemblyTypeHelper.LastAssemblyResolutionFolder))
                                    {
                                        string defaultPath = AssemblyTypeHelper.LastAssemblyResolutionFolder + System.IO.Path.DirectorySeparatorChar + assemblyFile;
                                        bool found = false;
                                        AssemblyTypeHelper.LoadReferencedAssemblyFile(defaultPath, projectName, references, out found, false);
                                        if (found)
                                        {
                                            continue;
                                        }
                                    }
                                    string lastPath = TorbeLio.LastResolvedAssemblyPath(projectFolder, projectName);
                                    if (lastPath.Length > 0)
                                    {
                                        bool lastFound = false;
                                        AssemblyTypeHelper.LoadReferencedAssemblyFile(lastPath, projectName, references, out lastFound, false);
                                        if (lastFound)
                                        {
                                            continue;
                                        }
                                    }
                                    // Nothing loaded, so an entry carrying only the project name
                                    // is added to references.
                                    AssemblyReference reference = new AssemblyReference();
                                    reference.ProjectName = projectName;
                                    references.Add(reference);
                                }
                            }
                        }
                    }
                }
            }
        }
        finally
        {
            LibraryTypeTables.VisualBasicTypes.ReadSourceImports(false, "", false);
        }
    }

    /// <summary>
    /// Resolves one Reference or COMReference element at position. Framework assemblies only go
    /// into the lower-case set, excluded ones are dropped, and known libraries may be settled by
    /// AddConvertedLibrary. All others are searched for on disk in a fixed order; when nothing
    /// loads, an entry with AssemblyName and IsInterop is added to references.
    /// </summary>
    private static void ResolveReference(string projectText, int position, bool isInterop, string projectFolder, List<string> referencePaths, List<AssemblyReference> references)
    {
        string include;
        if (isInterop) // PIA
        {
            include = GetAttributeValue(projectText, "<COMReference Include", position);
        }
        else
        {
            include = GetAttributeValue(projectText, "<Reference Include", position);
        }
        string assemblyName;
        // remove version, culture, public key token if any:
        int commaPosition = StringUtility.IndexOfChar(include, ',');
        if (commaPosition > -1)
        {
            // get rid of a possibly final space character
            assemblyName = include.Substring(0, commaPosition).TrimEnd();
        }
        else
        {
            assemblyName = include;
        }
        // Framework assemblies are never searched for on disk.
        if (AssemblyLocator.IsFrameworkAssembly(include))
        {
            if (!referencedAssemblies.Contains(assemblyName.ToLower()))
            {
                referencedAssemblies.Add(assemblyName.ToLower());
            }
        }
        else
        {
            if (AssemblyTypeHelper.IsExcludedAssembly(include))
            {
                return;
            }
            if (AssemblyLocator.IsKnownLibrary(include))
            {
                // A known library counts as handled only when AddConvertedLibrary returns true;
                // otherwise it is searched for like any other.
                if (AssemblyLocator.AddConvertedLibrary(include, isInterop))
                {
                    return;
                }
            }
            string fileName;
            if (isInterop) // PIA
            {
                // A COM reference Shell is looked up as Interop.Shell.dll, while the name passed
                // with it stays Shell.
                fileName = "Interop." + assemblyName + ".dll";
            }
            else
            {
                fileName = assemblyName + ".dll";
            }
            bool found = false;
            string candidate;
            bool candidateFound;
            // Reference paths are tried in list order, and the first folder whose file loads wins.
            foreach (string folder in referencePaths)
            {
                candidate = folder + System.IO.Path.DirectorySeparatorChar + fileName;
                AssemblyTypeHelper.LoadReferencedAssemblyFile(candidate, assemblyName, references, out candidateFound, isInterop);
                if (candidateFound)
                {
                    found = true;
                    break;
                }
            }
            if (found)
            {
                return;
            }
            // Look for the output path of the referenced project.
            if (FindInProjectOutput(projectFolder, assemblyName, fileName, references))
            {
                return;
            }
            // Look in the default assembly folder.
            if (AssemblyTypeHelper.LastAssemblyResolutionFolder.Length > 0 && System.IO.Directory.Exists(AssemblyTypeHelper.LastAssemblyResolutionFolder))
            {
                string defaultPath = AssemblyTypeHelper.LastAssemblyResolutionFolder + System.IO.Path.DirectorySeparatorChar + fileName;
                bool defaultFound = false;
                AssemblyTypeHelper.LoadReferencedAssemblyFile(defaultPath, assemblyName, references, out defaultFound, isInterop);
                if (defaultFound)
                {
                    return;
                }
            }
            // Look in the path where the assembly was last resolved.
            string lastPath = TorbeLio.LastResolvedAssemblyPath(projectFolder, assemblyName);
            if (lastPath.Length > 0)
            {
                bool lastFound = false;
                AssemblyTypeHelper.LoadReferencedAssemblyFile(lastPath, assemblyName, references, out lastFound, isInterop);
                if (lastFound)
                {
                    return;
                }
            }
            // Last step before giving up: AddConvertedLibrary is asked again, this time with the
            // short name rather than the whole Include text.
            if (AssemblyLocator.AddConvertedLibrary(assemblyName, isInterop))
            {
                return; // a default converted file was found
            }
            AssemblyReference reference = new AssemblyReference();
            reference.AssemblyName = assemblyName;
            reference.IsInterop = isInterop;
            references.Add(reference);
        }
    }

    internal static void CollectRelPathFiles(ref string projectText, string projectFolder, List<string> sourceFiles, List<string> subFolders)
    {
        // With no other lists, files that are not source files are dropped.
        CollectRelPathFiles(ref projectText, projectFolder, sourceFiles, subFolders, (List<string>)null, null, null, null);
    }

    internal static void CollectRelPathFiles(ref string projectText, string projectFolder, List<string> sourceFiles, List<string> subFolders, List<string> otherFiles, List<string> otherSubFolders)
    {
        // Files that are not source files go to otherFiles and otherSubFolders; the extra lists
        // are passed as null.
        CollectRelPathFiles(ref projectText, projectFolder, sourceFiles, subFolders, (List<string>)null, null, otherFiles, otherSubFolders);
    }

    /// <summary>
    /// Reads RelPath-style project text. Each RELPATH value names a file relative to projectFolder
    /// or, when it is a bare file name followed by a LINK before the next RELPATH, a file in the
    /// link's folder. Existing files go to sourceFiles or otherFiles with their sub folder.
    /// projectText is changed in place: both attributes are normalized and each link used gets a
    /// marker inserted after LINK.
    /// </summary>
    internal static void CollectRelPathFiles(ref string projectText, string projectFolder, List<string> sourceFiles, List<string> subFolders, List<string> extraFiles, List<string> extraSubFolders, List<string> otherFiles, List<string> otherSubFolders)
    {
        ProjectTextNormalizer.NormalizeAttribute(ref projectText, "RelPath");
        ProjectTextNormalizer.NormalizeAttribute(ref projectText, "Link"); // Shared Project dependency
        int position = -1;
        // The search expects the spelling "RELPATH = " that the normalization above writes;
        // valueStart skips the opening quote.
        while ((position = StringFunctions.IndexOfWord(projectText, "RELPATH = ", position + 1, false, false)) > -1)
        {
            int valueStart = position + "RELPATH = ".Length + 1;
            int valueEnd = OrdinalStringExtensions.IndexOfOrdinal(projectText, "\"", valueStart);
            int valueLength = valueEnd - valueStart;
            string fileName = projectText.Substring(valueStart, valueLength);
            string folder = "";
            string subFolder = "";
            // Remove folder in name.
            int slashPosition = StringUtility.LastIndexOfChar(fileName, '\\');
            if (slashPosition == -1)
            {
                slashPosition = StringUtility.LastIndexOfChar(fileName, '/');
            }
            // "Forms\Main.vb" gives sub folder Forms and file Main.vb under projectFolder\Forms.
            if (slashPosition > -1)
            {
                subFolder = fileName.Substring(0, slashPosition);
                fileName = fileName.Substring(slashPosition + 1);
                folder = projectFolder + System.IO.Path.DirectorySeparatorChar + subFolder;
            }
            else // RelPath includes the file name only
            {
                // check for a shared project link
                int nextRelPath = StringFunctions.IndexOfWord(projectText, "RELPATH = ", position + 1, false, false);
                // A LINK counts only when it comes before the next RELPATH, or it belongs to a
                // later file; with no later RELPATH, any following LINK is taken.
                int linkPosition = StringFunctions.IndexOfWord(projectText, "LINK = ", position, false, false);
                bool isLink = false;
                if (linkPosition > -1)
                {
                    if (nextRelPath == -1)
                    {
                        isLink = true;
                    }
                    else if (linkPosition < nextRelPath)
                    {
                        isLink = true;
                    }
                    if (isLink)
                    {
                        int linkStart = linkPosition + "LINK = ".Length + 1;
                        int linkEnd = OrdinalStringExtensions.IndexOfOrdinal(projectText, "\"", linkStart);
                        int linkLength = linkEnd - linkStart;
                        string link = projectText.Substring(linkStart, linkLength);
                        int linkSlash = StringUtility.LastIndexOfChar(link, '\\');
                        if (linkSlash == -1)
                        {
                            linkSlash = StringUtility.LastIndexOfChar(link, '/');
                        }
                        // The link's folder part is resolved against projectFolder, and the file
                        // is looked up there by its RelPath name. subFolder stays "", so a linked
                        // file lands in the output root.
                        string linkFolder = link.Substring(0, linkSlash);
                        folder = FileHelper.ResolveRelativePath(projectFolder, linkFolder);
                        // The inserted text turns the attribute into LINK FROM OLD ... PROJECT =
                        // ..., so later searches for "LINK = " no longer find this link. The
                        // insertion lies after position, so the next RELPATH search from position
                        // + 1 is not thrown off.
                        if (CSharpSource.SourceCodeType == CodeLanguage.VBCode)
                        {
                            projectText = projectText.Insert(linkPosition + "LINK".Length, " FROM OLD VB PROJECT");
                        }
                        else if (CSharpSource.SourceCodeType == CodeLanguage.CSharpCode)
                        {
                            projectText = projectText.Insert(linkPosition + "LINK".Length, " FROM OLD C# PROJECT");
                        }
                    }
                }
                if (!isLink)
                {
                    folder = projectFolder;
                }
            }
            string filePath = "";
            if (StringUtility.EndsWithChar(folder, System.IO.Path.DirectorySeparatorChar))
            {
                filePath = folder + fileName;
            }
            else
            {
                filePath = folder + System.IO.Path.DirectorySeparatorChar + fileName;
            }
            // Missing files are skipped; source files are told apart by the source extension as in
            // CollectIncludedFiles.
            if (System.IO.File.Exists(filePath))
            {
                if (StringFunctions.EndsWithText(fileName, CSharpSource.SourceFileExtension, true, false) == true)
                {
                    sourceFiles.Add(filePath);
                    subFolders.Add(subFolder);
                }
                else if (otherFiles != null)
                {
                    otherFiles.Add(filePath);
                    otherSubFolders.Add(subFolder);
                }
            }
        }
    }

    /// <summary>
    /// Resolves references of older projects whose References element holds self-closing Reference
    /// entries. An element with AssemblyName is an assembly; one with Project but no Guid is a
    /// project reference; one with Guid but no Project is a COM reference looked up as
    /// Interop.&lt;Name&gt;.dll. Other elements are skipped, and references that load from nowhere
    /// become entries in references.
    /// </summary>
    internal static void ResolveOldProjectReferences(string projectFolder, string projectText, List<AssemblyReference> references)
    {
        ResetReferences();
        try
        {
            // find the References element, look only in it for all given AssemblyName references
            int start = StringFunctions.IndexOfWord(projectText, "<References>", 0, false, false);
            // With no References element, or no end tag, the method returns at once; the finally
            // block still reloads the VB imports.
            if (start == -1)
            {
                return;
            }
            int end = StringFunctions.IndexOfWord(projectText, "</References>", start, false, false);
            if (end == -1)
            {
                return;
            }
            // Folder checks are done once for all elements, and bin\Debug is only looked at when
            // bin exists. Unlike FindInProjectOutput, the first of obj, bin and bin\Debug whose
            // file loads wins, not the newest, and obj\Debug and the Release folders are not
            // tried.
            string binFolder = projectFolder + System.IO.Path.DirectorySeparatorChar + "bin";
            bool binExists = System.IO.Directory.Exists(binFolder);
            string binDebug = projectFolder + System.IO.Path.DirectorySeparatorChar + "bin" + System.IO.Path.DirectorySeparatorChar + "Debug";
            bool binDebugExists = binExists && System.IO.Directory.Exists(binDebug);
            string objFolder = projectFolder + System.IO.Path.DirectorySeparatorChar + "obj";
            bool objExists = System.IO.Directory.Exists(objFolder);
            // The normalization works on this copy, so projectText itself is left unchanged.
            string referencesText = projectText.Substring(start, end - start);
            ProjectTextNormalizer.NormalizeAttribute(ref referencesText, "AssemblyName");
            ProjectTextNormalizer.NormalizeAttribute(ref referencesText, "Name");
            int position = -1;
            while ((position = StringFunctions.IndexOfWord(referencesText, "<Reference", position + 1, false, false)) > -1)
            {
                // Each element's text runs to the next "/>", which for the self-closing form read
                // here is its own end.
                int elementEnd = StringFunctions.IndexOfWord(referencesText, "/>", position, false, false);
                if (elementEnd != -1)
                {
                    string element = referencesText.Substring(position, elementEnd - position); // string of Reference element
                    if (StringFunctions.IndexOfWord(element, "AssemblyName", 0, false, false) > -1)
                    {
                        string attribute = "AssemblyName = \"";
                        int attributePosition = StringFunctions.IndexOfWord(element, attribute, 0, false, false);
                        if (attributePosition > -1)
                        {
                            // valueStart lands on the opening quote of the normalized AssemblyName
                            // = "..." form, so AssemblyName = "Lib" gives Lib.
                            int valueStart = attributePosition + attribute.Length - 1;
                            int valueEnd = OrdinalStringExtensions.IndexOfOrdinal(element, "\"", valueStart + 1);
                            string assemblyName = element.Substring(valueStart + 1, valueEnd - valueStart - 1);
                            if (AssemblyLocator.IsFrameworkAssembly(assemblyName))
                            {
                                if (!referencedAssemblies.Contains(assemblyName.ToLower()))
                                {
                                    referencedAssemblies.Add(assemblyName.ToLower());
                                }
                            }
                            else if (!AssemblyLocator.IsKnownLibrary(assemblyName) || !AssemblyLocator.AddConvertedLibrary(assemblyName, false))
                            {
                                int commaPosition = StringUtility.IndexOfChar(assemblyName, ',');
                                if (commaPosition > -1)
                                {
                                    // Get rid of the version, public key token, etc.:
                                    assemblyName = assemblyName.Substring(0, commaPosition).Trim();
                                }
                                string fileName = assemblyName + ".dll";
                                if (objExists)
                                {
                                    string objPath = objFolder + System.IO.Path.DirectorySeparatorChar + fileName;
                                    bool objFound = false;
                                    AssemblyTypeHelper.LoadReferencedAssemblyFile(objPath, assemblyName, references, out objFound, false);
                                    if (objFound)
                                    {
                                        // continue moves to the next Reference element as soon as
                                        // a load succeeds.
                                        continue;
                                    }
                                }
                                if (binExists)
                                {
                                    string binPath = binFolder + System.IO.Path.DirectorySeparatorChar + fileName;
                                    bool binFound = false;
                                    AssemblyTypeHelper.LoadReferencedAssemblyFile(binPath, assemblyName, references, out binFound, false);
                                    if (binFound)
                                    {
                                        continue;
                                    }
                                    if (binDebugExists)
                                    {
                                        binPath = binDebug + System.IO.Path.DirectorySeparatorChar + fileName;
                                        AssemblyTypeHelper.LoadReferencedAssemblyFile(binPath, assemblyName, references, out binFound, false);
                                        if (binFound)
                                        {
                                            continue;
                                        }
                                    }
                                }
                                if (AssemblyTypeHelper.LastAssemblyResolutionFolder.Length > 0 && System.IO.Directory.Exists(AssemblyTypeHelper.LastAssemblyResolutionFolder))
                                {
                                    string defaultPath = AssemblyTypeHelper.LastAssemblyResolutionFolder + System.IO.Path.DirectorySeparatorChar + fileName;
                                    bool defaultFound = false;
                                    AssemblyTypeHelper.LoadReferencedAssemblyFile(defaultPath, assemblyName, references, out defaultFound, false);
                                    if (defaultFound)
                                    {
                                        continue;
                                    }
                                }
                                // Look in the path where the assembly was last resolved.
                                string lastPath = TorbeLio.LastResolvedAssemblyPath(projectFolder, assemblyName);
                                if (lastPath.Length > 0)
                                {
                                    bool lastFound = false;
                                    AssemblyTypeHelper.LoadReferencedAssemblyFile(lastPath, assemblyName, references, out lastFound, false);
                                    if (lastFound)
                                    {
                                        continue;
                                    }
                                }
                                // Before an entry is added for a missing assembly,
                                // AddConvertedLibrary is tried once more with the short name.
                                if (!AssemblyLocator.AddConvertedLibrary(assemblyName, false))
                                {
                                    AssemblyReference reference = new AssemblyReference();
                                    reference.AssemblyName = assemblyName;
                                    reference.IsInterop = false;
                                    references.Add(reference);
                                }
                            }
                        }
                    }
                    else if (StringFunctions.IndexOfWord(element, "Project", 0, false, false) > -1 && StringFunctions.IndexOfWord(element, "Guid", 0, false, false) == -1)
                    {
                        // Locate the name:
                        string attribute = "Name = \"";
                        // A project reference: its Name gives the file Name.dll, searched in the
                        // same folder order as assemblies, and an entry with ProjectName is added
                        // when nothing loads.
                        int attributePosition = StringFunctions.IndexOfWord(element, attribute, 0, false, false);
                        if (attributePosition > -1)
                        {
                            int valueStart = attributePosition + attribute.Length - 1;
                            int valueEnd = OrdinalStringExtensions.IndexOfOrdinal(element, "\"", valueStart + 1);
                            string projectName = element.Substring(valueStart + 1, valueEnd - valueStart - 1);
                            string fileName = projectName + ".dll";
                            if (objExists)
                            {
                                string objPath = objFolder + System.IO.Path.DirectorySeparatorChar + fileName;
                                bool objFound = false;
                                AssemblyTypeHelper.LoadReferencedAssemblyFile(objPath, projectName, references, out objFound, false);
                                if (objFound)
                                {
                                    continue;
                                }
                            }
                            if (binExists)
                            {
                                string binPath = binFolder + System.IO.Path.DirectorySeparatorChar + fileName;
                                bool binFound = false;
                                AssemblyTypeHelper.LoadReferencedAssemblyFile(binPath, projectName, references, out binFound, false);
                                if (binFound)
                                {
                                    continue;
                                }
                                if (binDebugExists)
                                {
                                    binPath = binDebug + System.IO.Path.DirectorySeparatorChar + fileName;
                                    AssemblyTypeHelper.LoadReferencedAssemblyFile(binPath, projectName, references, out binFound, false);
                                    if (binFound)
                                    {
                                        continue;
                                    }
                                }
                            }
                            if (AssemblyTypeHelper.LastAssemblyResolutionFolder.Length > 0 && System.IO.Directory.Exists(AssemblyTypeHelper.LastAssemblyResolutionFolder))
                            {
                                string defaultPath = AssemblyTypeHelper.LastAssemblyResolutionFolder + System.IO.Path.DirectorySeparatorChar + fileName;
                                bool defaultFound = false;
                                AssemblyTypeHelper.LoadReferencedAssemblyFile(defaultPath, projectName, references, out defaultFound, false);
                                if (defaultFound)
                                {
                                    continue;
                                }
                            }
                            // Look in the path where the assembly was last resolved.
                            string lastPath = TorbeLio.LastResolvedAssemblyPath(projectFolder, projectName);
                            if (lastPath.Length > 0)
                            {
                                bool lastFound = false;
                                AssemblyTypeHelper.LoadReferencedAssemblyFile(lastPath, projectName, references, out lastFound, false);
                                if (lastFound)
                                {
                                    continue;
                                }
                            }
                            AssemblyReference reference = new AssemblyReference();
                            reference.ProjectName = projectName;
                            reference.IsInterop = false;
                            references.Add(reference);
                        }
                    }
                    else if (StringFunctions.IndexOfWord(element, "Project", 0, false, false) == -1 && StringFunctions.IndexOfWord(element, "Guid", 0, false, false) > -1)
                    {
                        // Locate the name:
                        string attribute = "Name = \"";
                        // A COM reference: the Name gains an "Interop." prefix, so Name = "Shell"
                        // is searched as Interop.Shell.dll, and every load here passes true where
                        // the other branches pass false.
                        int attributePosition = StringFunctions.IndexOfWord(element, attribute, 0, false, false);
                        if (attributePosition > -1)
                        {
                            int valueStart = attributePosition + attribute.Length - 1;
                            int valueEnd = OrdinalStringExtensions.IndexOfOrdinal(element, "\"", valueStart + 1);
                            string interopName = "Interop." + element.Substring(valueStart + 1, valueEnd - valueStart - 1);
                            string fileName = interopName + ".dll";
                            if (objExists)
                            {
                                string objPath = objFolder + System.IO.Path.DirectorySeparatorChar + fileName;
                                bool objFound = false;
                                AssemblyTypeHelper.LoadReferencedAssemblyFile(objPath, interopName, references, out objFound, true);
                                if (objFound)
                                {
                                    continue;
                                }
                            }
                            if (binExists)
                            {
                                string binPath = binFolder + System.IO.Path.DirectorySeparatorChar + fileName;
                                bool binFound = false;
                                AssemblyTypeHelper.LoadReferencedAssemblyFile(binPath, interopName, references, out binFound, true);
                                if (binFound)
                                {
                                    continue;
                                }
                                if (binDebugExists)
                                {
                                    binPath = binDebug + System.IO.Path.DirectorySeparatorChar + fileName;
                                    AssemblyTypeHelper.LoadReferencedAssemblyFile(binPath, interopName, references, out binFound, true);
                                    if (binFound)
                                    {
                                        continue;
                                    }
                                }
                            }
                            if (AssemblyTypeHelper.LastAssemblyResolutionFolder.Length > 0 && System.IO.Directory.Exists(AssemblyTypeHelper.LastAssemblyResolutionFolder))
                            {
                                string defaultPath = AssemblyTypeHelper.LastAssemblyResolutionFolder + System.IO.Path.DirectorySeparatorChar + fileName;
                                bool defaultFound = false;
                                AssemblyTypeHelper.LoadReferencedAssemblyFile(defaultPath, interopName, references, out defaultFound, true);
                                if (defaultFound)
                                {
                                    continue;
                                }
                            }
                            // Look in the path where the assembly was last resolved.
                            string lastPath = TorbeLio.LastResolvedAssemblyPath(projectFolder, interopName);
                            if (lastPath.Length > 0)
                            {
                                bool lastFound = false;
                                AssemblyTypeHelper.LoadReferencedAssemblyFile(lastPath, interopName, references, out lastFound, true);
                                if (lastFound)
                                {
                                    continue;
                                }
                            }
                            AssemblyReference reference = new AssemblyReference();
                            reference.AssemblyName = interopName;
                            reference.IsInterop = true;
                            references.Add(reference);
                        }
                    }
                }
            }
        }
        finally
        {
            LibraryTypeTables.VisualBasicTypes.ReadSourceImports(false, "", false);
        }
    }

    internal static string GetOutputFilePath(string fileName, string outputFolder, string subFolder, bool createFolder)
    {
        // The source extension in fileName is swapped for CSharpSource.HeaderFileExtension. A null
        // or empty subFolder puts the file in the output root; otherwise the sub folder is created
        // only when createFolder is true and it is missing.
        string outputName = StringFunctions.GetReplaced(fileName, CSharpSource.SourceFileExtension, CSharpSource.HeaderFileExtension, true, false, false);
        if (subFolder == null || subFolder.Length == 0)
        {
            return outputFolder + System.IO.Path.DirectorySeparatorChar + outputName;
        }
        string folder = outputFolder + System.IO.Path.DirectorySeparatorChar + subFolder;
        if (createFolder && !System.IO.Directory.Exists(folder))
        {
            System.IO.Directory.CreateDirectory(folder);
        }
        return folder + System.IO.Path.DirectorySeparatorChar + outputName;
    }

    // in case spaces around the =
    internal static string GetAttributeValue(string text, string elementStart, int position)
    {
        // The '=' is looked for after elementStart, the opening quote after the '=', and the value
        // runs to the next quote, trimmed. For <Reference Include="System.Xml" /> at position this
        // returns System.Xml; any missing piece gives "".
        int equalsPosition = StringUtility.IndexOfChar(text, '=', position + elementStart.Length, 2);
        if (equalsPosition > -1)
        {
            int quoteStart = OrdinalStringExtensions.IndexOfOrdinal(text, "\"", equalsPosition + 1, 2);
            if (quoteStart > -1)
            {
                int quoteEnd = OrdinalStringExtensions.IndexOfOrdinal(text, "\"", quoteStart + 1);
                if (quoteEnd > -1)
                {
                    return text.Substring(quoteStart + 1, quoteEnd - quoteStart - 1).Trim(); // also trim return carriage chars
                }
            }
        }
        return "";
    }

    /// <summary>
    /// Copies each file to outputFolder, or outputFolder\subFolder, under its own name, creating
    /// sub folders as needed and showing progress on the main form. subFolders must run parallel to
    /// files. copiedFiles, when given, receives each source path in upper case, added before the
    /// copy is tried.
    /// </summary>
    internal static void CopyFiles(List<string> files, string outputFolder, List<string> subFolders, List<string> copiedFiles)
    {
        // An empty list shows no progress at all.
        if (files.Count > 0)
        {
            try
            {
                AppUI.MainForm.StartProgress(files.Count);
                AppUI.MainForm.SetProgressCaption("Copying:");
                for (int index = 0; index < files.Count; index++)
                {
                    string file = files[index];
                    AppUI.MainForm.ShowProgress(file, index + 1);
                    System.IO.FileInfo info = new System.IO.FileInfo(file);
                    string target = "";
                    string subFolder = subFolders[index];
                    string targetFolder;
                    if (subFolder == null || subFolder.Length == 0)
                    {
                        target = outputFolder + System.IO.Path.DirectorySeparatorChar + info.Name;
                        targetFolder = outputFolder;
                    }
                    else
                    {
                        targetFolder = outputFolder + System.IO.Path.DirectorySeparatorChar + subFolder;
                        target = targetFolder + System.IO.Path.DirectorySeparatorChar + info.Name;
                        if (!System.IO.Directory.Exists(targetFolder))
                        {
                            System.IO.Directory.CreateDirectory(targetFolder);
                        }
                    }
                    if (copiedFiles != null)
                    {
                        copiedFiles.Add(file.ToUpper());
                    }
                    // Compared ignoring case, so a .RESX file is treated the same; its target may
                    // be renamed to sit beside its converted header.
                    if (string.Equals(info.Extension, ".resx", System.StringComparison.OrdinalIgnoreCase))
                    {
                        FindResourceFile(targetFolder, file, ref target);
                    }
                    FileUtility.CopyFile(file, target);
                }
            }
            finally
            {
                // EndProgress runs even when a copy throws; the exception still reaches the
                // caller.
                AppUI.MainForm.EndProgress();
            }
        }
    }

    /// <summary>
    /// Replaces targetFolder\bin with a copy of sourceFolder\bin. The old target bin is deleted
    /// first, even when the source has no bin folder. Any exception is swallowed and the method
    /// returns normally.
    /// </summary>
    internal static void CopyBinFolder(string sourceFolder, string targetFolder)
    {
        // copy the bin directory also
        try
        {
            if (System.IO.Directory.Exists(targetFolder + System.IO.Path.DirectorySeparatorChar + "bin"))
            {
                System.IO.Directory.Delete(targetFolder + System.IO.Path.DirectorySeparatorChar + "bin", true);
            }
            if (System.IO.Directory.Exists(sourceFolder + System.IO.Path.DirectorySeparatorChar + "bin"))
            {
                FileUtility.CopyDirectory(sourceFolder + System.IO.Path.DirectorySeparatorChar + "bin", targetFolder + System.IO.Path.DirectorySeparatorChar + "bin");
            }
        }
        catch (System.Exception)
        {
        }
    }

    /// <summary>
    /// The source files of an SDK-style project (&lt;Project Sdk="..."&gt;), which compiles every
    /// source file below its folder except those under its bin and obj folders, unless
    /// EnableDefaultCompileItems is false, and those a &lt;Compile Remove="..."&gt; names (file paths,
    /// without wildcards). Each file's folder relative to the project goes to subFolders, "" for
    /// the project folder itself; files already in sourceFiles are not added again. Other project
    /// files add nothing.
    /// </summary>
    internal static void CollectSdkProjectFiles(string projectText, string projectFolder, List<string> sourceFiles, List<string> subFolders)
    {
        // Only a root of the form <Project Sdk=...> qualifies, in any letter case and with any
        // spacing before the equals sign.
        if (!System.Text.RegularExpressions.Regex.IsMatch(projectText, @"<Project\s+Sdk\s*=", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
        {
            return;
        }
        if (System.Text.RegularExpressions.Regex.IsMatch(projectText, @"<EnableDefaultCompileItems>\s*false\s*</EnableDefaultCompileItems>", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
        {
            return;
        }
        List<string> removedFiles = new List<string>();
        // Each Remove value is split on ';', and entries with wildcards are skipped. The rest
        // become full paths under projectFolder with backslashes turned into the platform
        // separator: Remove="Old\A.cs" under C:\P gives C:\P\Old\A.cs.
        foreach (System.Text.RegularExpressions.Match remove in System.Text.RegularExpressions.Regex.Matches(projectText, @"<Compile\s+Remove\s*=\s*""([^""]*)""", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
        {
            foreach (string item in remove.Groups[1].Value.Split(';'))
            {
                if (item.IndexOf('*') == -1)
                {
                    removedFiles.Add(System.IO.Path.GetFullPath(System.IO.Path.Combine(projectFolder, item.Trim().Replace('\\', System.IO.Path.DirectorySeparatorChar))));
                }
            }
        }
        List<string> files = new List<string>();
        // The search covers sub folders and is sorted ignoring case, so files come out in the same
        // order whatever order the file system returns.
        FileHelper.FindFiles(projectFolder, "*" + CSharpSource.SourceFileExtension, files);
        files.Sort(StringComparer.OrdinalIgnoreCase);
        foreach (string file in files)
        {
            string relativeFolder = GetRelativeFolder(projectFolder, System.IO.Path.GetDirectoryName(file)).TrimEnd(System.IO.Path.DirectorySeparatorChar);
            // Only the first folder level is tested: Src\bin\X.cs is kept, bin\Debug\X.cs is
            // skipped. Already listed and removed files are compared by full path with exact case.
            string firstFolder = relativeFolder.Split(System.IO.Path.DirectorySeparatorChar)[0];
            if (string.Equals(firstFolder, "bin", StringComparison.OrdinalIgnoreCase) || string.Equals(firstFolder, "obj", StringComparison.OrdinalIgnoreCase) || sourceFiles.Contains(System.IO.Path.GetFullPath(file)) || removedFiles.Contains(System.IO.Path.GetFullPath(file)))
            {
                continue;
            }
            // The full path is added, the same form the Contains checks above use.
            sourceFiles.Add(System.IO.Path.GetFullPath(file));
            subFolders.Add(relativeFolder);
        }
    }

    /// <summary>
    /// The quoted text at the start of text, quotes included: "\"Foo\" x=1" gives "\"Foo\"". Text that
    /// does not start with a quote, or whose quote is not closed, gives "\"\"".
    /// </summary>
    private static string GetQuotedString(string text)
    {
        // The closing quote is searched from index 1, so an empty value comes back as two quotes,
        // which callers strip to "".
        if (text.Length > 0 && text[0] == '"')
        {
            int end = text.IndexOf('"', 1);
            if (end > 0)
            {
                return text.Substring(0, end + 1);
            }
        }
        return "\"\"";
    }

    /// <summary>
    /// The path of folder relative to baseFolder, with ".." for each level above it, ending with a
    /// separator: "C:\P\Sub" from "C:\P" gives "Sub\", "C:\Shared" gives "..\Shared\", the
    /// folder itself gives "". Folders on different roots give folder itself.
    /// </summary>
    private static string GetRelativeFolder(string baseFolder, string folder)
    {
        char separator = System.IO.Path.DirectorySeparatorChar;
        // Both paths are made full and split on either separator, and parts compare ignoring case,
        // so "C:\p\sub" relative to "C:\P" gives "sub\".
        string[] baseParts = System.IO.Path.GetFullPath(baseFolder).TrimEnd('\\', '/').Split('\\', '/');
        string[] parts = System.IO.Path.GetFullPath(folder).TrimEnd('\\', '/').Split('\\', '/');
        int common = 0;
        while (common < baseParts.Length && common < parts.Length && string.Equals(baseParts[common], parts[common], StringComparison.OrdinalIgnoreCase))
        {
            common++;
        }
        // With no common first part, such as different drives, folder is returned as given, not
        // made full.
        if (common == 0)
        {
            return folder;
        }
        System.Text.StringBuilder relative = new System.Text.StringBuilder();
        // One ".." is added for each base part past the common prefix, then each remaining part of
        // folder, each followed by the separator.
        for (int index = common; index < baseParts.Length; index++)
        {
            relative.Append(".." + separator);
        }
        for (int index = common; index < parts.Length; index++)
        {
            relative.Append(parts[index] + separator);
        }
        return relative.ToString();
    }

    /// <summary>
    /// A .resx file goes beside the one header converted from its form: when folderPath holds
    /// exactly one "*.&lt;name&gt;.h" for the resource "&lt;name&gt;.resx", resXFilePath becomes that
    /// header's path with ".resx"; with none or several, resXFilePath is left as it is.
    /// </summary>
    internal static void FindResourceFile(string folderPath, string resourceFile, ref string resXFilePath)
    {
        if (!System.IO.Directory.Exists(folderPath))
        {
            return;
        }
        // Only headers directly in folderPath are looked at. The name must follow a dot: for
        // Main.resx, Form1.Main.h matches but XMain.h does not.
        string[] files = System.IO.Directory.GetFiles(folderPath, "*.h");
        string candidate = "";
        string name = System.IO.Path.GetFileNameWithoutExtension(resourceFile);
        for (int index = 0; index < files.Length; index++)
        {
            if (StringFunctions.EndsWithText(files[index], "." + name + ".h", true, false))
            {
                // A second match clears the candidate and stops the loop, so an ambiguous name
                // leaves resXFilePath unchanged.
                if (candidate.Length > 0)
                {
                    candidate = "";
                    break;
                }
                // C:\Out\Form1.Main.h becomes C:\Out\Form1.Main.resx.
                candidate = files[index].Substring(0, files[index].Length - ".h".Length) + ".resx";
            }
        }
        if (candidate.Length > 0)
        {
            resXFilePath = candidate;
        }
    }
}
