using System.Collections.Generic;

/// <summary>
/// The classes of the converted code with their base classes and static methods, keyed by the
/// fully qualified class name. Stand-in for the missing original: CodeDetails records into it,
/// and nothing in the built program reads the records back.
/// </summary>
internal static class DeclaredClassRecords
{
    internal class StaticMethod
    {
        internal string Name;
        internal bool FirstFlag;
        internal bool SecondFlag;
        internal bool HasTypeText;
        internal int ParameterCount;
        internal int RequiredParameterCount;
        internal bool StartsWithModifier;
        internal bool EndsWithBracket;
    }

    private static Dictionary<string, bool> classes = new Dictionary<string, bool>();
    private static Dictionary<string, string> baseClasses = new Dictionary<string, string>();
    private static Dictionary<string, List<StaticMethod>> staticMethods = new Dictionary<string, List<StaticMethod>>();

    /// <summary>
    /// A class keeps its first recorded base class.
    /// </summary>
    internal static void RecordBaseClass(string className, string baseClass)
    {
        if (!baseClasses.ContainsKey(className))
        {
            baseClasses.Add(className, baseClass);
        }
    }

    /// <summary>
    /// A class keeps the flag it was first recorded with.
    /// </summary>
    internal static void RecordClass(string className, bool startsWithModifier)
    {
        if (!classes.ContainsKey(className))
        {
            classes.Add(className, startsWithModifier);
        }
    }

    internal static void RecordStaticMethod(string name, string className, bool firstFlag, bool secondFlag, bool hasTypeText, int parameterCount, int requiredParameterCount, bool startsWithModifier, bool endsWithBracket)
    {
        StaticMethod method = new StaticMethod();
        method.Name = name;
        method.FirstFlag = firstFlag;
        method.SecondFlag = secondFlag;
        method.HasTypeText = hasTypeText;
        method.ParameterCount = parameterCount;
        method.RequiredParameterCount = requiredParameterCount;
        method.StartsWithModifier = startsWithModifier;
        method.EndsWithBracket = endsWithBracket;
        if (!staticMethods.ContainsKey(className))
        {
            staticMethods.Add(className, new List<StaticMethod>());
        }
        staticMethods[className].Add(method);
    }
}
