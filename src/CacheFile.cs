/*
 * Collects names and entries for one cache file together with its list of references. AddName and
 * AddEntry both skip duplicates silently instead of throwing. Names maps each name to itself and
 * is used as a set.
 */
using System.Collections.Generic;

class CacheEntry
{
	public string EntryName;
	public string EntryValue;

	public CacheEntry(string entryName, string entryValue)
	{
		this.EntryName = entryName;
		this.EntryValue = entryValue;
	}
}

class CacheReference
{
	public string ReferenceName;
	public string ReferenceValue;

	public CacheReference(string referenceName, string referenceValue)
	{
		this.ReferenceName = referenceName;
		this.ReferenceValue = referenceValue;
	}
}

class CacheFile
{
	public string Name;
	public List<CacheReference> References;
	public Dictionary<string, string> Names = new Dictionary<string, string>();
	public Dictionary<string, CacheEntry> Entries = new Dictionary<string, CacheEntry>();

	public CacheFile(string name, List<CacheReference> references)
	{
		this.Name = name;
		this.References = references;
	}

	public void AddName(string name)
	{
		if (!Names.ContainsKey(name))
		{
			Names.Add(name, name);
		}
	}

	public void AddEntry(string entryName, int lineNumber, string kind, string entryValue)
	{
		// The line number and kind only form the key; the stored entry keeps just the name and
		// value. For example, ("Foo", 12, "M", "int") is keyed "Foo12Mint".
		string key = entryName + lineNumber.ToString() + kind + entryValue;
		if (!Entries.ContainsKey(key))
		{
			Entries.Add(key, new CacheEntry(entryName, entryValue));
		}
	}
}
