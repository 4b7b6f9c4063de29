/*
 * Holds the mutable state of one conversion run: stacks of scopes and blocks, the output builder,
 * flags for the current class, member and statement kind, and the parts of a declaration still
 * being collected. The scope properties read only the top of ScopeStack and fall back to an empty
 * string, false or a new empty list when the stack is empty. Clone makes a copy whose Context,
 * IncludeFiles and both stacks are separate from the original, while Output and Types stay shared
 * with it.
 */
using System.Collections.Generic;
using System.Windows.Forms;

class PiLanguageState
{
	#region Language Instance Data

	// basic members											
	internal System.Collections.Generic.Stack<Scope> ScopeStack = new System.Collections.Generic.Stack<Scope>();
	internal System.Collections.Generic.Stack<Block> BlockStack = new System.Collections.Generic.Stack<Block>();
	internal System.Text.StringBuilder Output;
	internal TypeTable Types = new TypeTable();
	internal ConversionContext Context = new ConversionContext();
	internal bool IsInClass;
	internal System.Collections.Generic.List<string> IncludeFiles = new System.Collections.Generic.List<string>();
	internal string CurrentClassName = "";
	internal string BaseClassName = "";
	internal bool IsInMethod;
	internal MemberKind CurrentMemberKind;
	internal bool IsInProperty;
	internal bool IsInGetter;
	internal bool IsInSetter;
	internal string PropertyName = "";
	internal bool IsInEvent;
	internal bool IsInLambda;
	internal bool IsInSwitch;
	internal bool IsInTry;
	internal string CurrentNamespace = "";
	/// <summary>
	/// HasPendingDeclaration and the Pending fields below it together hold the parts of one
	/// declaration being collected.
	/// </summary>
	internal bool HasPendingDeclaration;
	internal string PendingModifiers = "";
	internal string PendingType = "";
	internal string PendingName = "";
	internal string PendingParameters = "";
	internal string PendingInitializer = "";
	internal string PendingAttributes = "";
	internal string PendingComment = "";
	internal bool PendingIsStatic;
	internal int IndentLevel;
	internal int BraceDepth;
	internal string CurrentMethodName = "";
	internal int TempCounter;
	// calculated members

	internal void ResetPendingDeclaration()
	{
		// Puts every Pending field back to an empty string or false, so the next declaration
		// starts with no leftover modifiers, type or name.
		HasPendingDeclaration = false;
		PendingModifiers = "";
		PendingType = "";
		PendingName = "";
		PendingParameters = "";
		PendingInitializer = "";
		PendingAttributes = "";
		PendingComment = "";
		PendingIsStatic = false;
	}


	internal string CurrentScopeName
	{
		get
		{
			if (ScopeStack.Count > 0)
				return ScopeStack.Peek().Name;
			return "";
		}
	}
	internal bool CurrentScopeIsStatic
	{
		get { return ( ScopeStack.Count > 0 && ScopeStack.Peek().IsStatic ); }
	}
	internal bool CurrentScopeIsInterface
	{
		get { return ( ScopeStack.Count > 0 && ScopeStack.Peek().IsInterface ); }
	}
	internal bool CurrentScopeIsGeneric
	{
		get { return ( ScopeStack.Count > 0 && ScopeStack.Peek().IsGeneric ); }
	}
	internal string CurrentScopeBaseName
	{
		get
		{
			if (ScopeStack.Count > 0)
				return ScopeStack.Peek().BaseName;
			return "";
		}
	}
	internal System.Collections.Generic.List<string> CurrentScopeMembers
	{
		get
		{
			if (ScopeStack.Count > 0)
				return ScopeStack.Peek().Members;
			// With no scope on the stack, a new empty list is returned on each call, so anything
			// added to it is kept nowhere.
			return new System.Collections.Generic.List<string>();
		}
	}
	internal bool CurrentScopeIsReferenced
	{
		get { return ( ScopeStack.Count > 0 && ScopeStack.Peek().IsReferenced ); }
	}
	internal void MarkCurrentScopeReferenced()
	{
		// Does nothing when no scope is on the stack.
		if (ScopeStack.Count > 0)
			ScopeStack.Peek().IsReferenced = true;
	}
	#endregion

	#region Cloning Code

	internal PiLanguageState Clone
	{
		get
		{
			// MemberwiseClone copies each field shallowly, so flags, counters and strings carry
			// over, while Output and Types still point to the same objects as in the original.
			PiLanguageState clone = (PiLanguageState)MemberwiseClone();

			// A null Context stays null in the clone.
			if (Context != null)
				clone.Context = Context.Clone;

			// Replacing the list and both stacks keeps pushes and pops on the clone from reaching
			// the original, and scopes and blocks are copied one by one through their own Clone.
			clone.IncludeFiles = CloneUtility.Clone<string>(IncludeFiles, null);

			clone.ScopeStack = CloneUtility.Clone<Scope>(ScopeStack, (c => c.Clone));
			clone.BlockStack = CloneUtility.Clone<Block>(BlockStack, (c => c.Clone));

			return clone;
		}
	}

	#endregion
}
