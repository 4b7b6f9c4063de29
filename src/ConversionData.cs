/*
 * Holds state gathered in one conversion pass for a later pass; the Clone property copies it and
 * reassigns Items through _g147._g149.
 */
using System.Collections.Generic;

/// <summary>
///  Stores data generated during conversion that will be useful during a later
///  phase of conversion.
/// </summary>
internal class ConversionData
{
	internal string Name;
	internal bool IsStatic, IsConst, IsInline, IsProcessed;

	internal string Text = "", TypeName = "", Scope = "";
	internal List<string> Items = new List<string>();
	internal string Suffix = "";

	internal List<_g1039> Elements = new List<_g1039>();

	internal ConversionData(string text, string name, string typeName, string scope, bool isStatic, bool isConst, List<string> items, bool isInline, string suffix)
	{
		Text = text;
		Name = name;
		TypeName = typeName;
		Scope = scope;
		IsStatic = isStatic;
		IsConst = isConst;
		Items = items;
		IsInline = isInline;
		IsProcessed = false;
		Suffix = suffix;
	}

	internal ConversionData Clone // clone
	{
		get
		{
			// MemberwiseClone makes a shallow copy, so the clone shares the original's Elements
			// list.
			ConversionData c = (ConversionData) this.MemberwiseClone();
			// Only Items is reassigned on the copy.
			c.Items = _g147._g149<string>(Items, null);
			return c;
		}
	}
}
