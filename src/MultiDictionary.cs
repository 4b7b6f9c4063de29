using System.Collections.Generic;

// One-to-many dictionary of strings with a one-to-one reverse lookup from value to key.
internal class MultiDictionary
{
    public MultiDictionary()
    {
    }
    /// <summary>
    /// Only the forward dictionary is emptied; the reverse lookup keeps its entries, so
    /// ContainsValue can still report values added before the clear.
    /// </summary>
    internal void Clear()
    {
        dictionaryVariableToValueToJavaVariable.Clear();
    }

    internal int Count
    {
        get
        {
            return dictionaryVariableToValueToJavaVariable.Count;
        }

    }

    internal bool ContainsKey(string javaVariable)
    {
        return dictionaryVariableToValueToJavaVariable.ContainsKey(javaVariable);
    }

    internal bool ContainsValue(string value)
    {
        return dictionaryValueToJavaVariable.ContainsKey(value);
    }

    /// <summary>
    /// Adding an existing pair is a no-op, and only the first variable that adds a given value is
    /// kept in the reverse lookup, so a value shared by two variables always resolves to the
    /// earlier one.
    /// </summary>
    internal void Add(string javaVariable, string value)
    {
        if (!dictionaryVariableToValueToJavaVariable.ContainsKey(javaVariable))
            dictionaryVariableToValueToJavaVariable.Add(javaVariable, new Dictionary<string, string>());
        if (!dictionaryVariableToValueToJavaVariable[javaVariable].ContainsKey(value))
            dictionaryVariableToValueToJavaVariable[javaVariable].Add(value, null);

        // The one-to-one value-to-variable dictionary is being populated at the same time as the 
        // one-to-many variable-to-value dictionary.
        if (!dictionaryValueToJavaVariable.ContainsKey(value))
            dictionaryValueToJavaVariable.Add(value, javaVariable);
    }

    /// <summary>
    /// Returns the live inner dictionary, not a copy, and null for an unknown variable; its keys
    /// are the values and its entries are always null.
    /// </summary>
    internal Dictionary<string, string> GetValues(string javaVariable)
    {
        if (dictionaryVariableToValueToJavaVariable.ContainsKey(javaVariable))
            return dictionaryVariableToValueToJavaVariable[javaVariable];
        else
            return null;
    }

    // The key is the variable, the value can be many sub-values.
    private Dictionary<string, Dictionary<string, string>> dictionaryVariableToValueToJavaVariable = new Dictionary<string, Dictionary<string, string>>();

    // one-to-one lookup
    private Dictionary<string, string> dictionaryValueToJavaVariable = new Dictionary<string, string>();
}


// Lightweight version of MultiDictionary that inserts into the dictionary on retrieval if missing.
internal class MultiDictionary<T>
{
    public MultiDictionary()
    {
    }
    /// <summary>
    /// Unlike the non-generic version, the reverse lookup is emptied together with the forward one.
    /// </summary>
    internal void Clear()
    {
        dictionaryVariableToValueToElement.Clear();
        dictionaryValueToVariable.Clear();
    }

    internal int Count
    {
        get
        {
            return dictionaryVariableToValueToElement.Count;
        }

    }

    internal bool ContainsKey(string variableName)
    {
        return dictionaryVariableToValueToElement.ContainsKey(variableName);
    }

    internal bool ContainsValue(string memberString)
    {
        return dictionaryValueToVariable.ContainsKey(memberString);
    }

    /// <summary>
    /// When the pair already exists the stored element is returned and the passed element is
    /// discarded, so callers must use the returned instance.
    /// </summary>
    internal T GetOrAdd(T element, string variableName, string memberString)
    {
        string variableKey = variableName;

        if (!dictionaryVariableToValueToElement.ContainsKey(variableKey))
            dictionaryVariableToValueToElement.Add(variableKey, new Dictionary<string, T>());
        if (!dictionaryVariableToValueToElement[variableKey].ContainsKey(memberString))
            dictionaryVariableToValueToElement[variableKey].Add(memberString, element);

        // The one-to-one value-to-variable dictionary is being populated at the same time as the 
        // one-to-many variable-to-value dictionary.
        if (!dictionaryValueToVariable.ContainsKey(memberString))
            dictionaryValueToVariable.Add(memberString, variableKey);

        return dictionaryVariableToValueToElement[variableKey][memberString];
    }

    internal Dictionary<string, T> GetValues(string variableName)
    {
        if (dictionaryVariableToValueToElement.ContainsKey(variableName))
            return dictionaryVariableToValueToElement[variableName];
        else
            return null;
    }

    /// <summary>
    /// The reverse lookup remembers only the first variable that added this member string, so an
    /// equal string under another variable is reached only through GetValues.
    /// </summary>
    internal T GetByValue(string memberString)
    {
        // use one-to-one lookup
        if (dictionaryValueToVariable.ContainsKey(memberString))
        {
            string key = dictionaryValueToVariable[memberString];
            return dictionaryVariableToValueToElement[key][memberString];
        }
        else
            return default(T);
    }

    // The key is the variable name or namespace name, the value can be many sub-values.
    private Dictionary<string, Dictionary<string, T>> dictionaryVariableToValueToElement = new Dictionary<string, Dictionary<string, T>>();

    // one-to-one lookup from a member string to its variable name
    private Dictionary<string, string> dictionaryValueToVariable = new Dictionary<string, string>();
}

// One-to-many dictionary whose values are kept in lists in the order they were added.
internal class MultiListDictionary<T>
{
    public MultiListDictionary()
    {
    }
    internal void Clear()
    {
        dictionaryVariableToValueToElement.Clear();
    }

    internal int Count
    {
        get
        {
            return dictionaryVariableToValueToElement.Count;
        }

    }

    internal Dictionary<string, List<T>> Items
    {
        get
        {
            return dictionaryVariableToValueToElement;
        }

    }

    /// <summary>
    /// Duplicates are allowed and order of insertion is kept.
    /// </summary>
    internal void Add(T element, string variableName)
    {
        string variableKey = variableName;

        if (!dictionaryVariableToValueToElement.ContainsKey(variableKey))
            dictionaryVariableToValueToElement.Add(variableKey, new List<T>());
        dictionaryVariableToValueToElement[variableKey].Add(element);
    }

    /// <summary>
    /// Returns the live list, or null when nothing was added for the variable.
    /// </summary>
    internal List<T> GetList(string variableName)
    {
        if (dictionaryVariableToValueToElement.ContainsKey(variableName))
            return dictionaryVariableToValueToElement[variableName];
        else
            return null;
    }

    // The key is the variable name or namespace name, the value can be many sub-values.
    private Dictionary<string, List<T>> dictionaryVariableToValueToElement = new Dictionary<string, List<T>>();
}
