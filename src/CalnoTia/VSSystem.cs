/*
 * Reads Visual Studio and older project files as plain text to collect the source files to convert
 * and the assemblies they reference, and maps and copies files into an output folder. ParseProject
 * handles the Include= item format and ParseProjectRefs the older RELPATH = format; both split
 * existing files into sources ending in Program.ExtensionToLookFor and, optionally, all other
 * files. CreateReferencesFromProject and CreateReferencesFromNonVSProject clear the shared static
 * state, record system assemblies in the lowercase _references set, and resolve every other
 * reference by probing build folders, AssemblyInfo.SupplementaryBinaryDir and
 * TorbeLio.LastResolvedAssemblyPath, adding a bare ProjectAssembly when nothing resolves.
 * FigureClrVersion should run before CreateReferencesFromProject, because ClrVersion decides
 * whether System.Core is added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;

namespace CalnoTia
{
  /// <summary>
  /// All members are static, so one project's reference state is shared by every caller until
  /// ClearReferences runs again.
  /// </summary>
  internal static class VSSystem
  {

    /// <summary>
    /// Used as a set: keys are always stored lowercased and values are always null, so lookups
    /// through SystemReferenceContains are case-insensitive.
    /// </summary>
    private static Dictionary<string, string> _references = new Dictionary<string, string>();

    /// <summary>
    /// Set only by CreateReferencesFromProject when the project text contains "WindowsXaml";
    /// _sawWPF is then forced to false, so at most one of the two flags is true.
    /// </summary>
    internal static bool _sawWindows;
    internal static bool _sawWPF;

    /// <summary>
    /// Stays None until FigureClrVersion runs; None is not excluded by the System.Core check in
    /// CreateReferencesFromProject, so System.Core is added in that case too.
    /// </summary>
    internal static ProjectSchema ClrVersion = ProjectSchema.None;

    /// <summary>
    /// Called at the start of both reference-building methods so that results from a previously
    /// scanned project do not carry over.
    /// </summary>
    internal static void ClearReferences()
    {
      _references.Clear();
      _sawWindows = false;
      _sawWPF = false;
    }

    internal static bool SystemReferenceContains(string s)
    {
      // The key is lowercased to match how every entry is stored.
      return _references.ContainsKey(s.ToLower());
    }

    internal static void AddToReferences(string s)
    {
      if (!_references.ContainsKey(s.ToLower()))
        _references.Add(s.ToLower(), null);
    }

    /// <summary>
    /// The tests run in order and the first match wins, so a file containing both ToolsVersion="4
    /// and TargetFrameworkVersion is classified Schema2010; with TargetFrameworkVersion alone it
    /// becomes Schema2008. The "&lt;ProductVersion&gt; 10" form also accepts one space after the
    /// tag. When clrVersionExists is false the content is ignored and Schema2003 is chosen.
    /// </summary>
    internal static void FigureClrVersion(string content, bool clrVersionExists)
    {
      if (clrVersionExists)
      {
        if (content.Contains("ToolsVersion=\"4") || content.Contains("<ProductVersion>10") || content.Contains("<ProductVersion> 10"))
          ClrVersion = ProjectSchema.Schema2010;
        else if (content.Contains("TargetFrameworkVersion") || content.Contains("ToolsVersion=\"3") || content.Contains("<ProductVersion>9") || content.Contains("<ProductVersion> 9"))
          ClrVersion = ProjectSchema.Schema2008;
        else
          ClrVersion = ProjectSchema.Schema2005;
      }
      else
        ClrVersion = ProjectSchema.Schema2003;
    }

    /// <summary>
    /// Decodes a fixed set of percent escapes as used in MSBuild item values. "%25" is decoded
    /// last, so "%2528" becomes "%28" and not "(": each escape is decoded only once. Only the
    /// lowercase "%3b" form is matched.
    /// </summary>
    internal static string ConvertEscapedChar(string s)
    {
      return s.Replace("%27", "'").Replace("%28", "(").Replace("%29", ")").Replace("%3b", ";").Replace("%40", "@").Replace("%24", "$").Replace("%25", "%");
    }

    /// <summary>
    /// input and relativePaths are parallel lists; only the file-name part of each input is kept
    /// and mapped to its output name with FixFilename. createDirectories is false, so no folder is
    /// created just to delete a file.
    /// </summary>
    internal static void DeleteFiles(List<string> input, string outputPath, List<string> relativePaths)
    {
      var count = input.Count;
      for (var i = 0; i < count; ++i)
      {
        var filename = VSSystem.FixFilename(System.IO.Path.GetFileName(input[i]), outputPath, relativePaths[i], false);
        if (System.IO.File.Exists(filename))
          System.IO.File.Delete(filename);
      }
    }

    /// <summary>
    /// Probes obj, obj\Debug, obj\Release, bin, bin\Debug and bin\Release for dllname and keeps the
    /// most recently written copy. The obj subfolders are checked only when obj exists, and
    /// likewise for bin. An empty projectPath returns false at once. Only the newest copy is passed
    /// to RetrieveAssemblyInfo; if that fails, older copies are not tried.
    /// </summary>
    private static bool AddReferenceInfo(string projectPath, string name, string dllname, List<ProjectAssembly> assemblies)
    {
      if (projectPath.Length > 0)
      {
        // An empty string means no candidate yet, which makes FileIsValid accept the first
        // existing file.
        var newest = "";

        var objFolder = projectPath + "\\obj";
        if (System.IO.Directory.Exists(objFolder))
        {
          var path = objFolder + "\\" + dllname;
          if (VSSystem.FileIsValid(path, newest))
            newest = path;

          var debugFolder = projectPath + "\\obj\\Debug";
          if (System.IO.Directory.Exists(debugFolder))
          {
            path = debugFolder + "\\" + dllname;
            if (VSSystem.FileIsValid(path, newest))
              newest = path;
          }
          var releaseFolder = projectPath + "\\obj\\Release";
          if (System.IO.Directory.Exists(releaseFolder))
          {
            path = releaseFolder + "\\" + dllname;
            if (VSSystem.FileIsValid(path, newest))
              newest = path;
          }
        }

        var binFolder = projectPath + "\\bin";
        if (System.IO.Directory.Exists(binFolder))
        {
          var path = binFolder + "\\" + dllname;
          if (VSSystem.FileIsValid(path, newest))
            newest = path;

          var debugFolder = projectPath + "\\bin\\Debug";
          if (System.IO.Directory.Exists(debugFolder))
          {
            path = debugFolder + "\\" + dllname;
            if (VSSystem.FileIsValid(path, newest))
              newest = path;
          }
          var releaseFolder = projectPath + "\\bin\\Release";
          if (System.IO.Directory.Exists(releaseFolder))
          {
            path = releaseFolder + "\\" + dllname;
            if (VSSystem.FileIsValid(path, newest))
              newest = path;
          }
        }

        if (newest.Length > 0)
        {
          bool success;
          AssemblyInfo.RetrieveAssemblyInfo(newest, name, assemblies, out success, false);
          if (success)
            return true;
        }
      }
      return false;
    }

    /// <summary>
    /// True when filename exists and is strictly newer than comparison, or when comparison is
    /// empty. Because ties keep the earlier candidate, equal timestamps favour obj over bin and the
    /// parent folder over Debug and Release.
    /// </summary>
    private static bool FileIsValid(string filename, string comparison)
    {
      if (File.Exists(filename))
      {
        if (comparison.Length == 0)
          return true;
        
        var nameDate = File.GetLastWriteTimeUtc(filename);
        var compareDate = File.GetLastWriteTimeUtc(comparison);
        if (nameDate > compareDate)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Only the first &lt;ReferencePath&gt; element is read. Its value is split on ';', and each
    /// entry is trimmed and stripped of trailing backslashes. For "X:\a\;X:\b" this adds "X:\a" and
    /// "X:\b" if those folders exist and are not already listed. Any exception is swallowed,
    /// leaving whatever was already added.
    /// </summary>
    internal static void GetReferencesFromReferencePath(string projectFile, List<string> results)
    {
      try
      {
        string content;
        FileHelper.GetContent(projectFile, out content);

        var startIndex = StringExtensionMethods.IndexOf(content, "<ReferencePath>"); // start tag
        if (startIndex > -1)
        {
          var valueStart = startIndex + "<ReferencePath>".Length;
          var endIndex = StringExtensionMethods.IndexOf(content, "</ReferencePath>", startIndex);
          if (endIndex > valueStart)
          {
            var pathWString = content.Substring(valueStart, endIndex - valueStart).Trim();
            if (pathWString.Length > 0)
            {
              foreach (var pathEntry in StringUtilities.Split(pathWString, ';'))
              {
                var dirString = pathEntry.Trim();
                dirString = dirString.TrimEnd('\\');
                if (Directory.Exists(dirString) && !results.Contains(dirString))
                  results.Add(dirString);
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
    /// slashCount is the number of backslashes in projPath; every relative path must climb fewer
    /// levels than that. For projPath "X:\out\proj" slashCount is 2, so "..\..\shared" (2
    /// occurrences) fails. The message is written for the first offender only, and false is
    /// returned.
    /// </summary>
    internal static bool CSharpPathsAreValid(string projPath, List<string> sourcePaths, List<string> relativePaths)
    {
      var slashCount = projPath.Split('\\').Length - 1;
      for (var i = 0; i < sourcePaths.Count; ++i)
      {
        var numDotDots = StringUtilities.CountOccurrences(relativePaths[i], "..", false);
        if (numDotDots >= slashCount)
        {
          ConsoleWriter.Write("The target path must be long enough to contain the relative paths of the converted files (original file: " + sourcePaths[i] + ").");
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// With totalSources null, files that do not end in the source extension are dropped.
    /// </summary>
    internal static void ParseProject(ref string fileContent, string projPath, List<string> sources, List<string> relativePaths)
    {
      ParseProject(ref fileContent, projPath, sources, relativePaths, null, null, null, null);
    }

    internal static void ParseProject(ref string fileContent, string projPath, List<string> sources, List<string> relativePaths, List<string> totalSources, List<string> totalRelPaths)
    {
      ParseProject(ref fileContent, projPath, sources, relativePaths, null, null, totalSources, totalRelPaths);
    }

    /// <summary>
    /// fileContent is passed by ref because KeywordCasing rewrites the attribute casing in place so
    /// that the "Include=" search can find it. Each remaining Include value may list several files;
    /// every file that exists goes into sources and relativePaths, or into totalSources and
    /// totalRelPaths, and those pairs always grow together.
    /// </summary>
    internal static void ParseProject(ref string fileContent, string projPath, List<string> sources, List<string> relativePaths, List<string> excludeValues, List<string> excludeFilenames, List<string> totalSources, List<string> totalRelPaths)
    {
      KeywordCasing.NormalizeAttribute(ref fileContent, "Include");
      var index = -1;
      while ((index = StringUtilities.IndexOf(fileContent, "Include=", index + 1, false, false)) > -1)
      {
        // Items whose preceding word is Reference, Import, AppDesigner, ProjectReference or
        // BootstrapperPackage name assemblies, imports or packages, not files to convert, so they
        // are skipped.
        var precString = StringUtilities.LastWord(fileContent.Substring(0, index));
        if (precString == "Reference" || precString == "Import" || precString == "AppDesigner" || precString == "ProjectReference" || precString == "BootstrapperPackage")
          continue;

        // i2 points just past the expected opening quote; the following check accepts the item
        // only when the character right after "Include=" is a double quote.
        var i2 = index + "Include=".Length + 1;
        if (i2 - 1 == StringExtensionMethods.IndexOf(fileContent, "\"", i2 - 1))
        {
          var i3 = StringExtensionMethods.IndexOf(fileContent, "\"", i2);
          var length = i3 - i2;

          var filenameString = fileContent.Substring(i2, length);
          // Project files encode & as &amp;, so it is decoded before the value is used as a path.
          filenameString = filenameString.Replace("&amp;", "&");

          var filenameArray = filenameString.Split(';');
          for (var l = 0; l < filenameArray.Length; ++l)
          {
            var output = filenameArray[l].Trim();

            var inPath = "";
            var pathString = "";
            // The text before the last backslash becomes the relative folder. For "Forms\Main.vb"
            // with projPath "X:\p", pathString is "Forms", output is "Main.vb" and inPath is
            // "X:\p\Forms".
            var lastSlash = StringExtensionMethods.LastIndexOf(output, "\\");
            if (lastSlash > -1)
            {
              pathString = output.Substring(0, lastSlash);
              output = output.Substring(lastSlash + 1);
              inPath = projPath + "\\" + pathString;
            }
            else
              inPath = projPath;

            var fullFilename = "";
            if (StringExtensionMethods.EndsWith(inPath, "\\"))
              fullFilename = inPath + output;
            else
              fullFilename = inPath + "\\" + output;

            // Percent escapes are decoded only when the literal path is missing, so a real file
            // name that contains "%28" still resolves unchanged.
            if (!File.Exists(fullFilename))
            {
              fullFilename = VSSystem.ConvertEscapedChar(fullFilename);
              pathString = VSSystem.ConvertEscapedChar(pathString);
            }

            // The relative folder recorded for converted sources is renamed between VB's "My
            // Project" and C#'s "Properties", both as the whole folder and as its leading segment,
            // so "My Project\Resources" becomes "Properties\Resources". Non-source files keep the
            // original pathString.
            string checkString = pathString;
            if (Program.KindOfProjectToConvertFrom == Language.VB && Program.KindOfProjectToConvertTo == Language.CSharpCode)
            {
              if (checkString == "My Project")
                checkString = "Properties";
              else if (StringExtensionMethods.StartsWith(checkString, "My Project\\"))
                checkString = checkString.Replace("My Project\\", "Properties\\");
            }
            else if (Program.KindOfProjectToConvertFrom == Language.CSharpCode && Program.KindOfProjectToConvertTo == Language.VB)
            {
              if (checkString == "Properties")
                checkString = "My Project";
              else if (StringExtensionMethods.StartsWith(checkString, "Properties\\"))
                checkString = checkString.Replace("Properties\\", "My Project\\");
            }

            // Files that do not exist are skipped without a message.
            if (File.Exists(fullFilename))
            {
              if (StringUtilities.EndsWith(output, Program.ExtensionToLookFor, true, false))
              {
                sources.Add(fullFilename);
                relativePaths.Add(checkString);
              }
              else if (totalSources != null)
              {
                totalSources.Add(fullFilename);
                totalRelPaths.Add(pathString);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// No catch is present, so exceptions reach the caller, but the finally block still resets the
    /// progress bar. Reference, COMReference and ProjectReference elements are processed in that
    /// order, each search restarting from the beginning of projFile.
    /// </summary>
    internal static void CreateReferencesFromProject(string projectPath, string projFile, List<ProjectAssembly> assemblies, List<string> referencePaths)
    {
      VSSystem.ClearReferences();
      try
      {
        if (ClrVersion != ProjectSchema.Schema2003 && ClrVersion != ProjectSchema.Schema2005 && !_references.ContainsKey("System.Core".ToLower()))
          _references.Add("System.Core".ToLower(), null);

        // Both flags are recalculated from the whole project text before any reference is
        // processed.
        _sawWindows = StringExtensionMethods.IndexOf(projFile, "WindowsXaml") > -1;
        _sawWPF = !_sawWindows && StringExtensionMethods.IndexOf(projFile, "PresentationFramework") > -1;


        var index = -1;
        while ((index = StringUtilities.IndexOf(projFile, "<Reference Include", index + 1, false, false)) > -1)
          AddReference(projFile, index, false, projectPath, referencePaths, assemblies);

        index = -1;
        while ((index = StringUtilities.IndexOf(projFile, "<COMReference Include", index + 1, false, false)) > -1)
          AddReference(projFile, index, true, projectPath, referencePaths, assemblies);

        // A ProjectReference is used only when it has a closing tag and a non-empty <Name>. The
        // dll name defaults to Name + ".dll" but is replaced by the referenced project's
        // <AssemblyName> when its file can be read.
        index = -1;
        while ((index = StringUtilities.IndexOf(projFile, "<ProjectReference Include", index + 1, false, false)) > -1)
        {
          var find = StringUtilities.IndexOf(projFile, "</ProjectReference>", index, false, false);
          if (find == -1)
            continue;

          var first = projFile.Substring(index, find - index);
          var index2 = StringUtilities.IndexOf(first, "<Name>", 0, false, false);
          if (index2 != -1)
          {
            var v3 = StringUtilities.IndexOf(first, "</Name>", index2, false, false);
            if (v3 != -1)
            {
              var i2 = index2 + "<Name>".Length;
              var name = first.Substring(i2, v3 - i2);
              if (name.Length == 0)
                continue;

              var dllName = name + ".dll";

              // first begins with "<ProjectReference Include", so its first quote opens the
              // Include value, which holds the path to the referenced project file.
              var i3 = StringExtensionMethods.IndexOf(first, "\"");
              if (i3 > -1)
              {
                var i4 = StringExtensionMethods.IndexOf(first, "\"", i3 + 1);
                if (i4 > -1)
                {
                  var length = i4 - i3 - 1;
                  var paths = first.Substring(i3 + 1, length);
                  // Only paths containing ".." are rebuilt against projectPath through
                  // FileHelper.FullPath on their folder part; any other value is passed to
                  // File.Exists as written, which resolves a relative path against the process's
                  // current directory.
                  if (paths.Contains(".."))
                  {
                    var index3 = StringExtensionMethods.LastIndexOf(paths, "\\");
                    if (index3 > -1)
                    {
                      var pathFirst = paths.Substring(0, index3);
                      var pathSecond = paths.Substring(index3 + 1);

                      var actualPath = FileHelper.FullPath(projectPath, pathFirst);
                      paths = actualPath + "\\" + pathSecond;
                    }
                  }

                  if (File.Exists(paths))
                  {
                    string getContent;
                    FileHelper.GetContent(paths, out getContent);
                    var v4 = StringExtensionMethods.IndexOf(getContent, "<AssemblyName>");
                    if (v4 > -1)
                    {
                      var v5 = StringExtensionMethods.IndexOf(getContent, "</AssemblyName", v4);
                      if (v5 > -1)
                      {
                        var i5 = v4 + "<AssemblyName>".Length;
                        // "X" inside <AssemblyName>X</AssemblyName> gives "X.dll"; surrounding
                        // whitespace is trimmed first.
                        dllName = getContent.Substring(i5, v5 - i5).Trim() + ".dll";
                      }
                    }
                  }
                }
              }
              // Lookup order: build folders under this project, then SupplementaryBinaryDir, then
              // the last resolved path from TorbeLio. The first success ends processing of this
              // reference.
              if (!AddReferenceInfo(projectPath, name, dllName, assemblies))
              {
                // A continue here moves on to the next ProjectReference, skipping the placeholder
                // below.
                if (AssemblyInfo.SupplementaryBinaryDir.Length > 0 && Directory.Exists(AssemblyInfo.SupplementaryBinaryDir))
                {
                  var tempFile = AssemblyInfo.SupplementaryBinaryDir + "\\" + dllName;
                  bool success;
                  AssemblyInfo.RetrieveAssemblyInfo(tempFile, name, assemblies, out success, false);
                  if (success)
                    continue;
                }
                var path = TorbeLio.LastResolvedAssemblyPath(projectPath, name);
                if (path.Length > 0)
                {
                  bool success;
                  AssemblyInfo.RetrieveAssemblyInfo(path, name, assemblies, out success, false);
                  if (success)
                    continue;
                }

                // An unresolved project reference is recorded with only ProjectName set, which
                // marks it as a project rather than an assembly entry.
                var list = new ProjectAssembly();
                list.ProjectName = name;

                assemblies.Add(list);
              }
            }
          }
        }
      }
      finally
      {
        Converter.Instance.UnsetProgressBar(false, "", false);
      }
    }

    /// <summary>
    /// System assemblies only go into _references. Any other reference is handled unless
    /// IsAssemblyUsedInWindowsForm is true and AddReferenceToSystemAssemblies succeeds;
    /// short-circuiting means the latter runs only for Windows Forms assemblies. The lookup order
    /// is the referencePaths folders, the project's build folders, SupplementaryBinaryDir,
    /// TorbeLio.LastResolvedAssemblyPath, and a second AddReferenceToSystemAssemblies call, and the
    /// first success returns.
    /// </summary>
    private static void AddReference(string content, int index, bool com, string projectPath, List<string> referencePaths, List<ProjectAssembly> assemblies)
    {
      string reference;
      if (com)
        reference = GetInformationFromReferencingTags(content, "<COMReference Include", index);
      else
        reference = GetInformationFromReferencingTags(content, "<Reference Include", index);

      if (AssemblyInfo.IsOneOfSystemAssemblies(reference))
      {
        if (!_references.ContainsKey(reference.ToLower()))
          _references.Add(reference.ToLower(), null);
      }
      else if (!AssemblyInfo.IsAssemblyUsedInWindowsForm(reference) || !AssemblyInfo.AddReferenceToSystemAssemblies(reference, com))
      {
        var commaIndex = StringExtensionMethods.IndexOf(reference, ','); // for some reason they have version #s sometimes...
        if (commaIndex > -1)
          reference = reference.Substring(0, commaIndex).Trim();

        var dllName = "";
        // COM references are looked up by their interop assembly name, so "Foo" becomes
        // "Interop.Foo.dll".
        if (com)
          dllName = "Interop." + reference + ".dll";
        else
          dllName = reference + ".dll";

        var foundIt = false;
        foreach (var tempPath in referencePaths)
        {
          var tempFile = tempPath + "\\" + dllName;
          bool success;
          AssemblyInfo.RetrieveAssemblyInfo(tempFile, reference, assemblies, out success, com);
          if (success)
          {
            foundIt = true;
            break;
          }
        }
        if (foundIt)
          return;

        if (AddReferenceInfo(projectPath, reference, dllName, assemblies))
          return;

        if (AssemblyInfo.SupplementaryBinaryDir.Length > 0 && Directory.Exists(AssemblyInfo.SupplementaryBinaryDir))
        {
          var tempFile = AssemblyInfo.SupplementaryBinaryDir + "\\" + dllName;
          bool success;
          AssemblyInfo.RetrieveAssemblyInfo(tempFile, reference, assemblies, out success, com);
          if (success)
            return;
        }
        var path = TorbeLio.LastResolvedAssemblyPath(projectPath, reference);
        if (path.Length > 0)
        {
          bool success;
          AssemblyInfo.RetrieveAssemblyInfo(path, reference, assemblies, out success, com);
          if (success)
            return;
        }
        if (AssemblyInfo.AddReferenceToSystemAssemblies(reference, com))
          return;

        // Unlike an unresolved project reference, this placeholder sets Name and records whether
        // the reference came from a COMReference tag.
        var list = new ProjectAssembly();
        list.Name = reference;
        list.ComReference = com;

        assemblies.Add(list);
      }
    }

    internal static void ParseProjectRefs(ref string proj, string projPath, List<string> sourcePaths, List<string> relativePaths)
    {
      ParseProjectRefs(ref proj, projPath, sourcePaths, relativePaths, null, null, null, null);
    }

    internal static void ParseProjectRefs(ref string proj, string projPath, List<string> sourcePaths, List<string> relativePaths, List<string> totalSources, List<string> totalRelPaths)
    {
      ParseProjectRefs(ref proj, projPath, sourcePaths, relativePaths, null, null, totalSources, totalRelPaths);
    }

    /// <summary>
    /// Handles the RELPATH = "..." attribute format. The searches use the exact upper-case text
    /// "RELPATH = " and "LINK = ", so the KeywordCasing calls must normalize to that form first.
    /// proj is passed by ref because it is both normalized and edited. Relative folders here are
    /// not renamed between My Project and Properties.
    /// </summary>
    internal static void ParseProjectRefs(ref string proj, string projPath, List<string> sourcePaths, List<string> relativePaths, List<string> excludeValues, List<string> excludeFilenames, List<string> totalSources, List<string> totalRelPaths)
    {
      KeywordCasing.Normalize(ref proj, "RelPath");
      KeywordCasing.Normalize(ref proj, "Link");
      var index = -1;
      while ((index = StringUtilities.IndexOf(proj, "RELPATH = ", index + 1, false, false)) > -1)
      {
        // v3 skips the opening quote after "RELPATH = ", and the value runs up to the next double
        // quote.
        var v3 = index + "RELPATH = ".Length + 1;
        var v4 = StringExtensionMethods.IndexOf(proj, "\"", v3);
        var length = v4 - v3;

        var original = proj.Substring(v3, length);

        var inPath = "";
        var pathString = "";
        var lastSlash = StringExtensionMethods.LastIndexOf(original, "\\");
        if (lastSlash > -1)
        {
          pathString = original.Substring(0, lastSlash);
          original = original.Substring(lastSlash + 1);
          inPath = projPath + "\\" + pathString;
        }
        else
        {
          // A file without a folder in RELPATH may be linked from elsewhere; the LINK attribute
          // belongs to this entry only if it occurs before the next RELPATH, or if no RELPATH
          // follows.
          var v5 = StringUtilities.IndexOf(proj, "RELPATH = ", index + 1, false, false);
          var v6 = StringUtilities.IndexOf(proj, "LINK = ", index, false, false);
          var getLink = false;
          if (v6 > -1)
          {
            if (v5 == -1)
              getLink = true;
            else if (v6 < v5)
              getLink = true;

            if (getLink)
            {
              var v7 = v6 + "LINK = ".Length + 1;
              var v8 = StringExtensionMethods.IndexOf(proj, "\"", v7);
              var length2 = v8 - v7;

              var link = proj.Substring(v7, length2);

              var index3 = StringExtensionMethods.LastIndexOf(link, "\\");
              var path = link.Substring(0, index3);

              // The folder of the link is resolved against projPath and replaces the project
              // folder as the file's location; pathString stays empty.
              inPath = FileHelper.FullPath(projPath, path);

              // Inserting text after "LINK" renames the attribute, so "LINK = " no longer matches
              // it and later entries cannot pick up this link. The insertion comes after index, so
              // the next RELPATH search is not thrown off.
              if (Program.KindOfProjectToConvertFrom == Language.VB)
                proj = proj.Insert(v6 + "LINK".Length, " FROM OLD VB PROJECT");
              else if (Program.KindOfProjectToConvertFrom == Language.CSharpCode)
                proj = proj.Insert(v6 + "LINK".Length, " FROM OLD C# PROJECT");
            }
          }
          if (!getLink)
            inPath = projPath;
        }

        var fullFilename = "";
        if (StringExtensionMethods.EndsWith(inPath, "\\"))
          fullFilename = inPath + original;
        else
          fullFilename = inPath + "\\" + original;

        if (File.Exists(fullFilename))
        {
          if (StringUtilities.EndsWith(original, Program.ExtensionToLookFor, true, false))
          {
            sourcePaths.Add(fullFilename);
            relativePaths.Add(pathString);
          }
          else if (totalSources != null)
          {
            totalSources.Add(fullFilename);
            totalRelPaths.Add(pathString);
          }
        }
      }
    }

    /// <summary>
    /// Reads the &lt;References&gt; block of an older project format. If the block or its closing
    /// tag is missing, the method returns early, with the references already cleared and the
    /// progress bar reset by finally. Each "&lt;Reference ... /&gt;" entry is an assembly reference
    /// when it has AssemblyName, a project reference when it has "Project" but no "Guid", and a COM
    /// reference when it has "Guid" but no "Project"; entries with both or neither are ignored.
    /// Unlike CreateReferencesFromProject, System.Core is never added and both window flags stay
    /// false.
    /// </summary>
    internal static void CreateReferencesFromNonVSProject(string projPath, string projFile, List<ProjectAssembly> assemblies)
    {
      VSSystem.ClearReferences();
      try
      {
        var v1 = StringUtilities.IndexOf(projFile, "<References>", 0, false, false);
        if (v1 == -1)
          return;

        var v2 = StringUtilities.IndexOf(projFile, "</References>", v1, false, false);
        if (v2 == -1)
          return;

        // flag marks bin, flag2 marks bin\Debug (checked only when bin exists) and flag3 marks
        // obj. Unlike AddReferenceInfo, the probe takes the first successful folder in the order
        // obj, bin, bin\Debug, with no Release folder and no timestamp comparison.
        var binPath = projPath + "\\bin";
        var flag = System.IO.Directory.Exists(binPath);

        var debugPath = projPath + "\\bin\\Debug";
        var flag2 = flag && System.IO.Directory.Exists(debugPath);

        var objPath = projPath + "\\obj";
        var flag3 = System.IO.Directory.Exists(objPath);

        string refSub = projFile.Substring(v1, v2 - v1);
        KeywordCasing.Normalize(ref refSub, "AssemblyName");
        KeywordCasing.Normalize(ref refSub, "Name");

        var index = -1;
        while ((index = StringUtilities.IndexOf(refSub, "<Reference", index + 1, false, false)) > -1)
        {
          // An entry ends at the first "/>" after it; an entry without one is skipped.
          var v3 = StringUtilities.IndexOf(refSub, "/>", index, false, false);
          if (v3 != -1)
          {
            var refFile = refSub.Substring(index, v3 - index);
            if (StringUtilities.IndexOf(refFile, "AssemblyName", 0, false, false) > -1)
            {
              var str3 = "AssemblyName = \"";
              var v4 = StringUtilities.IndexOf(refFile, str3, 0, false, false);
              if (v4 > -1)
              {
                // i5 is the position of the opening quote that ends str3. For refFile
                // `AssemblyName = "Foo" /` with v4 0, str3 has 16 characters, so i5 is 15, v5 is
                // 19 and the substring from 16 with length 3 is "Foo".
                var i5 = v4 + str3.Length - 1;
                var v5 = StringExtensionMethods.IndexOf(refFile, "\"", i5 + 1);
                var refString = refFile.Substring(i5 + 1, v5 - i5 - 1);
                if (AssemblyInfo.IsOneOfSystemAssemblies(refString))
                {
                  if (!_references.ContainsKey(refString.ToLower()))
                    _references.Add(refString.ToLower(), null);
                }
                else if (!AssemblyInfo.IsAssemblyUsedInWindowsForm(refString) || !AssemblyInfo.AddReferenceToSystemAssemblies(refString, false))
                {
                  var commaIndex = StringExtensionMethods.IndexOf(refString, ',');
                  if (commaIndex > -1)
                    refString = refString.Substring(0, commaIndex).Trim();

                  var dllName = refString + ".dll";
                  if (flag3)
                  {
                    var path = objPath + "\\" + dllName;
                    bool success;
                    AssemblyInfo.RetrieveAssemblyInfo(path, refString, assemblies, out success, false);
                    if (success)
                      continue;
                  }
                  if (flag)
                  {
                    var path = binPath + "\\" + dllName;
                    bool success;
                    AssemblyInfo.RetrieveAssemblyInfo(path, refString, assemblies, out success, false);
                    if (success)
                      continue;

                    if (flag2)
                    {
                      path = debugPath + "\\" + dllName;
                      AssemblyInfo.RetrieveAssemblyInfo(path, refString, assemblies, out success, false);
                      if (success)
                        continue;
                    }
                  }
                  if (AssemblyInfo.SupplementaryBinaryDir.Length > 0 && Directory.Exists(AssemblyInfo.SupplementaryBinaryDir))
                  {
                    var tempFile = AssemblyInfo.SupplementaryBinaryDir + "\\" + dllName;
                    bool success;
                    AssemblyInfo.RetrieveAssemblyInfo(tempFile, refString, assemblies, out success, false);
                    if (success)
                      continue;
                  }
                  var path2 = TorbeLio.LastResolvedAssemblyPath(projPath, refString);
                  if (path2.Length > 0)
                  {
                    bool success;
                    AssemblyInfo.RetrieveAssemblyInfo(path2, refString, assemblies, out success, false);
                    if (success)
                      continue;
                  }
                  // Only assembly references get this last chance at system-assembly handling;
                  // unresolved project and COM references go straight to a placeholder.
                  if (AssemblyInfo.AddReferenceToSystemAssemblies(refString, false))
                    continue;

                  var list = new ProjectAssembly();
                  list.Name = refString;
                  list.ComReference = false;
                  assemblies.Add(list);
                }
              }
            }
            else if (StringUtilities.IndexOf(refFile, "Project", 0, false, false) > -1 && StringUtilities.IndexOf(refFile, "Guid", 0, false, false) == -1)
            {
              var str4 = "Name = \"";
              var v6 = StringUtilities.IndexOf(refFile, str4, 0, false, false);
              if (v6 > -1)
              {
                var i7 = v6 + str4.Length - 1;
                var v7 = StringExtensionMethods.IndexOf(refFile, "\"", i7 + 1);
                var refName = refFile.Substring(i7 + 1, v7 - i7 - 1);
                var varbRef = refName + ".dll";
                if (flag3)
                {
                  var path = objPath + "\\" + varbRef;
                  bool success;
                  AssemblyInfo.RetrieveAssemblyInfo(path, refName, assemblies, out success, false);
                  if (success)
                    continue;
                }
                if (flag)
                {
                  var path = binPath + "\\" + varbRef;
                  bool success;
                  AssemblyInfo.RetrieveAssemblyInfo(path, refName, assemblies, out success, false);
                  if (success)
                    continue;

                  if (flag2)
                  {
                    path = debugPath + "\\" + varbRef;
                    AssemblyInfo.RetrieveAssemblyInfo(path, refName, assemblies, out success, false);
                    if (success)
                      continue;
                  }
                }
                if (AssemblyInfo.SupplementaryBinaryDir.Length > 0 && Directory.Exists(AssemblyInfo.SupplementaryBinaryDir))
                {
                  var tempFile = AssemblyInfo.SupplementaryBinaryDir + "\\" + varbRef;
                  bool success;
                  AssemblyInfo.RetrieveAssemblyInfo(tempFile, refName, assemblies, out success, false);
                  if (success)
                    continue;
                }
                var path2 = TorbeLio.LastResolvedAssemblyPath(projPath, refName);
                if (path2.Length > 0)
                {
                  bool success;
                  AssemblyInfo.RetrieveAssemblyInfo(path2, refName, assemblies, out success, false);
                  if (success)
                    continue;
                }
                // As in CreateReferencesFromProject, an unresolved project reference is recorded
                // by ProjectName.
                var list = new ProjectAssembly();
                list.ProjectName = refName;
                list.ComReference = false;
                assemblies.Add(list);
              }
            }
            else if (StringUtilities.IndexOf(refFile, "Project", 0, false, false) == -1 && StringUtilities.IndexOf(refFile, "Guid", 0, false, false) > -1)
            {
              var str5 = "Name = \"";
              var v8 = StringUtilities.IndexOf(refFile, str5, 0, false, false);
              if (v8 > -1)
              {
                var i9 = v8 + str5.Length - 1;
                var v9 = StringExtensionMethods.IndexOf(refFile, "\"", i9 + 1);
                // The "Interop." prefix is part of refName, so both the probed file name and the
                // placeholder's Name keep it, for example "Interop.Foo.dll" and "Interop.Foo".
                var refName = "Interop." + refFile.Substring(i9 + 1, v9 - i9 - 1);
                var varbRef = refName + ".dll";
                if (flag3)
                {
                  var path = objPath + "\\" + varbRef;
                  bool success;
                  AssemblyInfo.RetrieveAssemblyInfo(path, refName, assemblies, out success, true);
                  if (success)
                    continue;
                }
                if (flag)
                {
                  var path = binPath + "\\" + varbRef;
                  bool success;
                  AssemblyInfo.RetrieveAssemblyInfo(path, refName, assemblies, out success, true);
                  if (success)
                    continue;

                  if (flag2)
                  {
                    path = debugPath + "\\" + varbRef;
                    AssemblyInfo.RetrieveAssemblyInfo(path, refName, assemblies, out success, true);
                    if (success)
                      continue;
                  }
                }
                if (AssemblyInfo.SupplementaryBinaryDir.Length > 0 && Directory.Exists(AssemblyInfo.SupplementaryBinaryDir))
                {
                  var tempFile = AssemblyInfo.SupplementaryBinaryDir + "\\" + varbRef;
                  bool success;
                  AssemblyInfo.RetrieveAssemblyInfo(tempFile, refName, assemblies, out success, true);
                  if (success)
                    continue;
                }
                var path2 = TorbeLio.LastResolvedAssemblyPath(projPath, refName);
                if (path2.Length > 0)
                {
                  bool success;
                  AssemblyInfo.RetrieveAssemblyInfo(path2, refName, assemblies, out success, true);
                  if (success)
                    continue;
                }
                var list = new ProjectAssembly();
                list.Name = refName;
                list.ComReference = true;
                assemblies.Add(list);
              }
            }
          }
        }
      }
      finally
      {
        Converter.Instance.UnsetProgressBar(false, "", false);
      }
    }

    /// <summary>
    /// The trailing source extension is swapped for the target extension and the file is placed
    /// under path, or under path\relPath when relPath is non-empty. For example, if the extensions
    /// were ".vb" and ".cs", then "Main.vb" with path "X:\out" and relPath "Forms" would give
    /// "X:\out\Forms\Main.cs". The folder is created only when createDirectories is true.
    /// </summary>
    internal static string FixFilename(string filename, string path, string relPath, bool createDirectories)
    {
      var replaceEnd = StringUtilities.ReplaceEnd(filename, Program.ExtensionToLookFor, Program.ExtensionToReplaceWith, true, false, false);
      if (relPath == null || relPath.Length == 0)
        return path + "\\" + replaceEnd;

      var relDir = path + "\\" + relPath;
      if (createDirectories && !Directory.Exists(relDir))
        Directory.CreateDirectory(relDir);

      return relDir + "\\" + replaceEnd;
    }

    internal static string GetInformationFromReferencingTags(string content, string searchString, int v1)
    {
      // firstQuote actually holds the index of the '=' after the tag name; the value lies between
      // the next two double quotes, so `<Reference Include="System.Data" />` yields "System.Data".
      // Any missing piece returns "".
      var firstQuote = StringExtensionMethods.IndexOf(content, '=', v1 + searchString.Length, 2);
      if (firstQuote > -1)
      {
        var index2 = StringExtensionMethods.IndexOf(content, "\"", firstQuote + 1, 2);
        if (index2 > -1)
        {
          var secondQuote = StringExtensionMethods.IndexOf(content, "\"", index2 + 1);
          if (secondQuote > -1)
            return content.Substring(index2 + 1, secondQuote - index2 - 1).Trim();
        }
      }
      return "";
    }

    /// <summary>
    /// paths and relativePaths are parallel lists. Each file is copied to output, or to
    /// output\relPath with that folder created on demand. Application.DoEvents lets the progress
    /// bar and label repaint during the loop. When pFileNames is given, it receives each source
    /// path in upper case. The label is cleared even when there is nothing to copy.
    /// </summary>
    internal static void CopyFilesToClipboard(List<string> paths, string output, List<string> relativePaths, ProgressBar progressBar, Label progressLabel, List<string> pFileNames)
    {
      if (paths.Count > 0)
      {
        // The bar's Maximum equals the file count, so setting Value to index + 1 reaches Maximum
        // exactly on the last file.
        progressBar.Maximum = paths.Count;
        progressBar.Minimum = 0;
        progressBar.Value = 0;
        progressBar.Refresh();
        Application.DoEvents();

        for (var index = 0; index < paths.Count; ++index)
        {
          var newPath = paths[index];
          progressBar.Value = index + 1;
          progressBar.Refresh();
          progressLabel.Text = "Copying " + newPath;
          progressLabel.Refresh();
          Application.DoEvents();
          var fileInfo = new FileInfo(newPath);
          var destination = "";
          var fileRelPath = relativePaths[index];
          string path;
          if (fileRelPath == null || fileRelPath.Length == 0)
          {
            destination = output + "\\" + fileInfo.Name;
            path = output;
          }
          else
          {
            path = output + "\\" + fileRelPath;
            destination = path + "\\" + fileInfo.Name;
            if (!Directory.Exists(path))
              Directory.CreateDirectory(path);
          }

          if (pFileNames != null)
            pFileNames.Add(newPath.ToUpper());

          // A .resx file is renamed to match a single header already in the destination folder
          // that ends in "." + its base name + ".h". For Form1.resx and an existing "App.Form1.h",
          // the destination becomes "App.Form1.resx"; two or more matching headers keep the plain
          // name.
          if (string.Equals(fileInfo.Extension, ".resx", StringComparison.OrdinalIgnoreCase))
          {
            var hFiles = Directory.GetFiles(path, "*.h");
            if (hFiles != null)
            {
              var foundResX = "";
              var nameNoExt = FileHelper.GetFileNameWithoutExtension(newPath);
              for (var index2 = 0; index2 < hFiles.Length; ++index2)
              {
                if (StringExtensionMethods.EndsWith(hFiles[index2], "." + nameNoExt + ".h"))
                {
                  if (foundResX.Length > 0)
                  {
                    foundResX = ""; // if more than one, fail
                    break;
                  }
                  else
                    foundResX = hFiles[index2].Substring(0, hFiles[index2].Length - ".h".Length) + ".resx";
                }
              }
              if (foundResX.Length > 0)
                destination = foundResX;
            }
          }
          FileHelper.CopyFile(newPath, destination);
        }
      }
      progressLabel.Text = "";
      progressLabel.Refresh();
    }

    /// <summary>
    /// inPath\bin is deleted whenever it exists, even when outPath\bin is absent and nothing is
    /// copied back. Any exception is swallowed, so callers cannot tell whether the folder was
    /// replaced.
    /// </summary>
    internal static void CopyToClipboard(string outPath, string inPath)
    {
      try
      {
        if (Directory.Exists(inPath + "\\bin"))
          Directory.Delete(inPath + "\\bin", true);

        if (Directory.Exists(outPath + "\\bin"))
          FileHelper.CopyDirectory(outPath + "\\bin", inPath + "\\bin");
      }
      catch
      {
      }
    }

  }
}
