using System.Collections.Generic;

/// <summary>
/// A type mapping as CodeHelper.GetMappedType reads it: either a pair (Key and Value, with the
/// forms used for delegates), a mapped type text in Value, or overloads chosen by the number of
/// arguments.
/// </summary>
internal class TypeMapping
{
	internal string Key = "";
	internal string Value = "";
	internal string DelegateKey = "";
	internal string DelegateValue = "";

	/// <summary>
	/// Set when Key and Value are returned as they are, without splitting Value.
	/// </summary>
	internal bool IsPair;

	/// <summary>
	/// The mapping used for any call with arguments, before Overloads are looked at.
	/// </summary>
	internal TypeMapping DefaultOverload;

	internal List<ArityMapping> Overloads = new List<ArityMapping>();

	internal bool HasOverloads
	{
		get
		{
			return DefaultOverload != null || Overloads.Count > 0;
		}
	}
}

/// <summary>
/// The name a mapping gives to a call with ArgumentCount arguments.
/// </summary>
internal class ArityMapping
{
	internal string Name;
	internal int ArgumentCount;
}
