/*
 * Keeps a list of main-block variable records for each source file path, plus a set of bare file
 * names used as a quick pre-check. AddVariable files each record under FileStack's current path.
 * Lookups first reject unknown file names, then match the path exactly or through PathUtility.
 * Clear resets both collections together.
 */
using System;
using System.Collections.Generic;

static class VariablesCS
{
    static Dictionary<string, List<VariableInfo>> mainBlockVariables = new Dictionary<string, List<VariableInfo>>();
    static HashSet<string> mainBlockVariablesFilepathOnly = new HashSet<string>();

    internal static void Clear()
    {
        mainBlockVariables.Clear();
        mainBlockVariablesFilepathOnly.Clear();
    }

    internal static void AddVariable(int start, int length, string dataType, string variableName, bool isInit)
    {
        string key = FileStack.FilePath;
        if (!mainBlockVariables.ContainsKey(key))
        {
            mainBlockVariables.Add(key, new List<VariableInfo>());

            // The file name is recorded only when a path is first seen, so the name set grows in
            // step with the dictionary keys.
            string fileName = FileStack.FileName();
            if (!mainBlockVariablesFilepathOnly.Contains(fileName))
            {
                mainBlockVariablesFilepathOnly.Add(fileName);
            }
        }

        int replace_StartIndex, replace_EndIndex;
        // Only the start index from FileStack goes into the stored record.
        FileStack.VariableNameFormRelativeInfoForAccessOperator(variableName, "", out replace_StartIndex, out replace_EndIndex);

        mainBlockVariables[key].Add(new VariableInfo(dataType, start, length, variableName, replace_StartIndex, isInit, false));
    }

    internal static bool ContainsVariable(string fullName, string fileName)
    {
        if (!mainBlockVariablesFilepathOnly.Contains(fileName))
        {
            return false;
        }
        if (mainBlockVariables.ContainsKey(fullName))
        {
            return true;
        }

        // This fallback scan finds a key that PathUtility treats as the same file but that is
        // spelled differently.
        foreach (string key in mainBlockVariables.Keys)
        {
            if (PathUtility.IsSameFile(fullName, key))
            {
                return true;
            }
        }
        return false;
    }

    internal static List<VariableInfo> GetVariables(string fullName, string fileName)
    {
        if (!mainBlockVariablesFilepathOnly.Contains(fileName))
        {
            return null;
        }

        return PathUtility.GetItem<List<VariableInfo>>(fullName, mainBlockVariables);
    }

    /// <summary>
    /// Unlike the overload above, this one needs an exact key match and skips the file-name
    /// pre-check.
    /// </summary>
    internal static List<VariableInfo> GetVariables(string fullName)
    {
        if (mainBlockVariables.ContainsKey(fullName))
        {
            return mainBlockVariables[fullName];
        }

        return null;
    }
}
