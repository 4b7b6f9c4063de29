/*
 * Plain state holders for conversion. OutputLine is one line of generated text, ConversionContext
 * records the block being converted and how far its header has been parsed, and ConvertedMember
 * maps a source member to its target name with its parameters and return type. ConversionContext
 * and ConvertedMember expose Copy properties that build a new instance field by field on each
 * access.
 */
using System.Linq;
using System.Text;
using System;
using System.Collections.Generic;
using BCLTypeNameForFunctionPtr = LorriVik.BCLTypeNameForFunctionPtr;

class OutputLine
{
	public void AppendTo(StringBuilder builder)
	{
		// Only non-empty text is appended. Text is read without a null check, so it must be set
		// first.
		if (this.Text.Length > 0)
		{
			builder.Append(Text);
		}
	}

	public string Text;
	public bool IsBlank;

	public string Identifier;
	public bool IsHandled;
}

class ConversionContext
{
	internal BlockType Owner;
	internal HeaderParseState State;
	internal string Identifier;
	internal bool HasHeader;
	internal bool IsNested;
	internal bool IsHandled;

	/// <summary>
	/// This form always starts in HeaderState; use the three-argument constructor to start
	/// elsewhere.
	/// </summary>
	internal ConversionContext(BlockType owner, string identifier)
	{
		this.Owner = owner;
		this.State = HeaderParseState.HeaderState;
		this.Identifier = identifier;
	}

	private ConversionContext()
	{
	}

	internal ConversionContext(BlockType owner, HeaderParseState state, string identifier)
	{
		this.Owner = owner;
		this.State = state;
		this.Identifier = identifier;
	}

	/// <summary>
	/// Copies all eight fields. They are enums, strings and bools, so the copy shares nothing
	/// mutable with the original.
	/// </summary>
	internal ConversionContext Copy
	{
		get
		{
			ConversionContext copy = new ConversionContext();

			copy.Owner = this.Owner;
			copy.State = this.State;
			copy.Identifier = this.Identifier;
			copy.Prefix = this.Prefix;
			copy.HasHeader = this.HasHeader;
			copy.Suffix = this.Suffix;
			copy.IsNested = this.IsNested;
			copy.IsHandled = this.IsHandled;
			return copy;
		}
	}

	internal string Prefix = "";
	internal string Suffix = "";
}

class ConvertedMember
{
	internal string SourceName = "";
	internal string TargetName = "";
	internal bool IsProperty;
	internal bool IsStatic;
	internal bool IsIndexer;
	internal bool IsProcessed;

	internal List<string> Parameters = new List<string>();
	internal string ReturnType = "";

	internal ConvertedMember(string sourceName, string targetName, bool isProperty, bool isStatic, List<string> parameters, bool isIndexer, string returnType)
	{
		SourceName = sourceName;
		TargetName = targetName;
		IsProperty = isProperty;
		IsStatic = isStatic;
		// The caller's list is stored as given, not copied, so later changes to it show up here.
		Parameters = parameters;
		IsIndexer = isIndexer;
		IsProcessed = false;
		ReturnType = returnType;
	}

	private ConvertedMember()
	{
	}
	/// <summary>
	/// Parameters are copied into the copy's own list, and a null or empty list leaves the copy
	/// with an empty one. Items is assigned by reference, so the copy and the original share one
	/// Items list.
	/// </summary>
	internal ConvertedMember Copy
	{
		get
		{
			ConvertedMember copy = new ConvertedMember();

			if (this.Parameters != null && this.Parameters.Count > 0)
			{
				string[] parameters = new string[this.Parameters.Count];
				this.Parameters.CopyTo(parameters, 0);
				copy.Parameters.AddRange(parameters);
			}
			copy.IsProcessed = this.IsProcessed;
			copy.IsIndexer = this.IsIndexer;
			copy.IsProperty = this.IsProperty;
			copy.IsStatic = this.IsStatic;
			copy.SourceName = this.SourceName;
			copy.TargetName = this.TargetName;
			copy.ReturnType = this.ReturnType;
			copy.Items = this.Items;
			return copy;
		}
	}
	internal List<BCLTypeNameForFunctionPtr> Items = new List<BCLTypeNameForFunctionPtr>();
}
