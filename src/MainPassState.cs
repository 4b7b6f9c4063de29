/*
 * Holds the changing state of a conversion pass as it moves through source lines. It keeps a stack
 * of members being converted, a stack of conversion contexts, the output buffer, and flags and
 * names that record where the pass is: method, property, enum, interface, operator, explicit event
 * or namespace. The Current* properties read the top of MemberStack and fall back to an empty
 * string, false or a new empty list when the stack is empty, so they can be called before any
 * member is pushed. Copy gives a snapshot whose stacks hold each entry's Copy in the same order,
 * while the output buffer and the enum name list stay shared with the original.
 */
using System.Collections.Generic;
using System.Text;

internal class MainPassState
{
    /// <summary>
    /// The innermost member is on top, and every Current* property and MarkCurrentMemberProcessed
    /// act on Peek() alone.
    /// </summary>
    internal Stack<ConvertedMember> MemberStack = new Stack<ConvertedMember>();
    internal Stack<ConversionContext> ContextStack = new Stack<ConversionContext>();
    /// <summary>
    /// Null until a caller sets it. Copy passes this same builder on, so text written through a
    /// snapshot lands in the same buffer.
    /// </summary>
    internal StringBuilder CurrentOutput = null;
    internal bool CloseBlocksAfterDirective = false;
    internal bool InBody = false;
    internal string CurrentMethodName = "";
    internal bool MethodIsStatic = false;
    internal bool MethodReturnsString = false;
    internal bool InInitializeComponent = false;
    internal bool InConstructor = false;
    internal bool InEnum = false;
    internal string EnumName = "";
    /// <summary>
    /// Copy hands this same list to the clone, so names added through either object are seen by
    /// both.
    /// </summary>
    internal List<string> EnumMemberNames = new List<string>();
    internal bool InInterface = false;
    internal bool InProperty = false;
    internal bool InGetter = false;
    internal bool InOperator = false;
    internal string ImplicitOperandName = "";
    internal bool InExplicitEvent = false;
    internal string EventConvertedType = "";
    internal string EventCppType = "";
    internal string EventTypeName = "";
    internal string EventTypeArguments = "";
    internal string EventArraySuffix = "";
    internal string EventName = "";
    internal string EventExplicitInterface = "";
    internal bool EventImplementsBaseMember = false;
    /// <summary>
    /// Copy carries both counters into snapshots, and nothing in this class resets them.
    /// </summary>
    internal int CatchVariableCount = 0;
    internal int CaseLabelCount = 0;
    internal string CurrentNamespace = "";
    internal int ExtraNamespaceDepth = 0;
    internal MemberHeader CurrentHeader = new MemberHeader();
    internal bool InFieldLambda = false;

    /// <summary>
    /// Builds a new state that starts with the same values, so a caller can keep it and return to
    /// it later.
    /// </summary>
    internal MainPassState Copy
    {
        get
        {
            MainPassState loClone = new MainPassState();
            if (this.MemberStack.Count > 0)
            {
                // Stack.ToArray lists items from top to bottom, so pushing from the last index
                // back to 0 rebuilds the same order. Example: pushing A and then B gives the array
                // [B, A], which is pushed as A then B, leaving B on top as before.
                ConvertedMember[] loArray1 = this.MemberStack.ToArray();
                for (int liIndex = loArray1.Length - 1;liIndex >= 0;liIndex--)
                {
                    loClone.MemberStack.Push(loArray1[liIndex].Copy);
                }
            }
            if (this.ContextStack.Count > 0)
            {
                ConversionContext[] loArray2 = this.ContextStack.ToArray();
                for (int liIndex = loArray2.Length - 1;liIndex >= 0;liIndex--)
                {
                    loClone.ContextStack.Push(loArray2[liIndex].Copy);
                }
            }
            // CurrentHeader goes through its own Copy, unlike CurrentOutput and EnumMemberNames,
            // which are assigned by reference below.
            loClone.CurrentHeader = this.CurrentHeader.Copy;
            loClone.CurrentOutput = this.CurrentOutput;
            loClone.CloseBlocksAfterDirective = this.CloseBlocksAfterDirective;
            loClone.InBody = this.InBody;
            loClone.CurrentMethodName = this.CurrentMethodName;
            loClone.MethodIsStatic = this.MethodIsStatic;
            loClone.MethodReturnsString = this.MethodReturnsString;
            loClone.InInitializeComponent = this.InInitializeComponent;
            loClone.InConstructor = this.InConstructor;
            loClone.InEnum = this.InEnum;
            loClone.EnumName = this.EnumName;
            loClone.EnumMemberNames = this.EnumMemberNames;
            loClone.InInterface = this.InInterface;
            loClone.InProperty = this.InProperty;
            loClone.InGetter = this.InGetter;
            loClone.InOperator = this.InOperator;
            loClone.ImplicitOperandName = this.ImplicitOperandName;
            loClone.InExplicitEvent = this.InExplicitEvent;
            loClone.EventConvertedType = this.EventConvertedType;
            loClone.EventCppType = this.EventCppType;
            loClone.EventTypeName = this.EventTypeName;
            loClone.EventTypeArguments = this.EventTypeArguments;
            loClone.EventArraySuffix = this.EventArraySuffix;
            loClone.EventName = this.EventName;
            loClone.EventExplicitInterface = this.EventExplicitInterface;
            loClone.EventImplementsBaseMember = this.EventImplementsBaseMember;
            loClone.CatchVariableCount = this.CatchVariableCount;
            loClone.CaseLabelCount = this.CaseLabelCount;
            loClone.CurrentNamespace = this.CurrentNamespace;
            loClone.ExtraNamespaceDepth = this.ExtraNamespaceDepth;
            loClone.InFieldLambda = this.InFieldLambda;
            return loClone;
        }
    }

    /// <summary>
    /// Clears only the fields from InExplicitEvent to EventImplementsBaseMember; the stacks, the list and the other flags stay
    /// as they are.
    /// </summary>
    internal void ClearExplicitEventState()
    {
        this.InExplicitEvent = false;
        this.EventConvertedType = "";
        this.EventCppType = "";
        this.EventTypeName = "";
        this.EventTypeArguments = "";
        this.EventArraySuffix = "";
        this.EventName = "";
        this.EventExplicitInterface = "";
        this.EventImplementsBaseMember = false;
    }

    /// <summary>
    /// Name of the member on top of MemberStack, or an empty string when no member is open.
    /// </summary>
    internal string CurrentMemberSourceName
    {
        get
        {
            if (this.MemberStack.Count > 0)
            {
                return this.MemberStack.Peek().SourceName;
            }
            else
            {
                return "";
            }
        }
    }

    internal bool CurrentMemberIsProperty
    {
        get
        {
            return this.MemberStack.Count > 0 && this.MemberStack.Peek().IsProperty;
        }
    }

    internal bool CurrentMemberIsStatic
    {
        get
        {
            return this.MemberStack.Count > 0 && this.MemberStack.Peek().IsStatic;
        }
    }

    internal bool CurrentMemberIsIndexer
    {
        get
        {
            return this.MemberStack.Count > 0 && this.MemberStack.Peek().IsIndexer;
        }
    }

    internal string CurrentMemberTargetName
    {
        get
        {
            if (this.MemberStack.Count > 0)
            {
                return this.MemberStack.Peek().TargetName;
            }
            else
            {
                return "";
            }
        }
    }

    /// <summary>
    /// Returns the top member's own list, so changes made to it reach that member. With an empty
    /// stack a fresh empty list is returned on each read, and anything added to it is lost.
    /// </summary>
    internal List<string> CurrentMemberParameters
    {
        get
        {
            if (this.MemberStack.Count > 0)
            {
                return this.MemberStack.Peek().Parameters;
            }
            else
            {
                return new List<string>();
            }
        }
    }

    internal bool CurrentMemberIsProcessed
    {
        get
        {
            return this.MemberStack.Count > 0 && this.MemberStack.Peek().IsProcessed;
        }
    }

    /// <summary>
    /// Sets the flag on the top member only. With an empty stack it does nothing, and
    /// CurrentMemberIsProcessed keeps returning false.
    /// </summary>
    internal void MarkCurrentMemberProcessed()
    {
        if (this.MemberStack.Count > 0)
        {
            this.MemberStack.Peek().IsProcessed = true;
        }
    }


}
