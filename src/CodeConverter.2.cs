/*
 * Tracks blocks of the code being converted that are still waiting for a closing brace, held as
 * OpenBlock entries on a stack. When a closing brace is reached, ProcessClosingBrace pops the top
 * block and hands it to CloseBlock. CloseBlock decides from the block type whether a brace should
 * be written, whether the statement continues with an else, catch or finally, and which member or
 * type has ended. The outcome is queued as a PendingBlockEnd that carries the block's trailing
 * comment. DeclarationInfo holds the flags and text of one declaration.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal class DeclarationInfo
{
    internal bool IsStatic;
    internal bool IsConst;
    internal bool IsReadOnly;
    internal bool IsArray;
    internal bool IsProperty;
    internal string Name = "";
    internal string Type = "";
    internal string NetType = "";
    internal string Modifiers = "";
    internal string Initializer = "";
    internal string Comment = "";

    /// <summary>
    /// Shallow copy; every field is a bool or a string, so the copy can be changed without touching
    /// the original.
    /// </summary>
    internal DeclarationInfo Clone
    {
    	get
    	{
    		return (DeclarationInfo)MemberwiseClone();
    	}
    }
}

internal class PendingBlockEnd
{
    internal bool WriteClosingBrace;
    internal string Comment;
    internal BlockType Type;

    /// <summary>
    /// Comment is copied from OpenBlock.TrailingComment, which starts as an empty string, so
    /// nothing is appended for blocks without a comment.
    /// </summary>
    internal void AppendComment(StringBuilder output)
    {
    	if (Comment.Length > 0)
    	{
    		output.Append(Comment);
    	}
    }
}

internal class OpenBlock
{
    internal BlockType Type;
    internal BlockState State;
    internal string Line;
    internal bool IsSingleStatement;
    internal bool HasElse;
    internal string TrailingComment = "";
    internal string Name = "";

    /// <summary>
    /// Blocks made here start in HeaderState; the other constructor takes the state explicitly.
    /// </summary>
    internal OpenBlock(BlockType type, string line)
    {
    	Type = type;
    	State = BlockState.HeaderState;
    	Line = line;
    }

    internal OpenBlock(BlockType type, BlockState state, string line)
    {
    	Type = type;
    	State = state;
    	Line = line;
    }

    internal OpenBlock Clone
    {
    	get
    	{
    		return (OpenBlock)MemberwiseClone();
    	}
    }

    /// <summary>
    /// Clears pendingEnds and then pops at most one block, because isFirst is cleared after the
    /// first completed block and an incomplete block returns at once. The queue therefore ends with
    /// one entry, or none when the stack was empty, in which case every out flag is false. The
    /// block is popped even when an else, catch or finally follows it.
    /// </summary>
    internal static void ProcessClosingBrace(Stack<OpenBlock> blocks, List<string> lines, int lineIndex, bool onlyIfWaiting, Queue<PendingBlockEnd> pendingEnds, out bool endsClass, out bool endsStruct, out bool endsMember, out bool endsEnum, out bool endsInterface, out bool endsNamespace, out bool endsEvent, ref bool inEnum, ref bool inInterface, ref bool inProperty, out bool endsMethodBody)
    {
    	endsClass = false;
    	endsStruct = false;
    	endsMember = false;
    	endsEnum = false;
    	endsInterface = false;
    	endsNamespace = false;
    	endsEvent = false;
    	endsMethodBody = false;
    	bool isFirst = true;
    	pendingEnds.Clear();
    	while (blocks.Count > 0 && isFirst)
    	{
    		PendingBlockEnd pendingEnd = new PendingBlockEnd();
    		pendingEnds.Enqueue(pendingEnd);
    		OpenBlock block = blocks.Pop();
    		bool writeClosingBrace;
    		bool isBlockComplete;
    		// onlyIfWaiting affects only this first block; if it is set and the block is not
    		// WaitingForClosingBrace, CloseBlock leaves all flags at their defaults.
    		CloseBlock(block, lines, lineIndex, isFirst && onlyIfWaiting, out writeClosingBrace, out isBlockComplete, out endsClass, out endsStruct, out endsMember, out endsEnum, out endsInterface, out endsNamespace, out endsEvent, ref inEnum, ref inInterface, ref inProperty, out endsMethodBody);
    		pendingEnd.Type = block.Type;
    		pendingEnd.WriteClosingBrace = writeClosingBrace;
    		pendingEnd.Comment = block.TrailingComment;
    		if (!isBlockComplete)
    		{
    			return;
    		}
    		isFirst = false;
    	}
    }

    /// <summary>
    /// The first switch sets continuation, the end flags and the ref context flags for enum,
    /// interface and property blocks. The second switch marks bodies that hold statements,
    /// including get, set and event handler bodies.
    /// </summary>
    private static void CloseBlock(OpenBlock block, List<string> lines, int lineIndex, bool onlyIfWaiting, out bool writeClosingBrace, out bool isBlockComplete, out bool endsClass, out bool endsStruct, out bool endsMember, out bool endsEnum, out bool endsInterface, out bool endsNamespace, out bool endsEvent, ref bool inEnum, ref bool inInterface, ref bool inProperty, out bool endsMethodBody)
    {
    	endsClass = false;
    	endsStruct = false;
    	endsMember = false;
    	endsEnum = false;
    	endsInterface = false;
    	endsNamespace = false;
    	endsEvent = false;
    	endsMethodBody = false;
    	writeClosingBrace = true;
    	isBlockComplete = true;
    	// The early return keeps writeClosingBrace and isBlockComplete true and every end flag
    	// false.
    	if (onlyIfWaiting && block.State != BlockState.WaitingForClosingBrace)
    	{
    		return;
    	}
    	int nextLineIndex;
    	switch (block.Type)
    	{
    		case BlockType.IfBlock:
    		case BlockType.ElseIfBlock:
    			// If the next code line begins with else, the if chain goes on, so the block is
    			// reported incomplete.
    			nextLineIndex = LineMethods.FindNextCodeLine(lines, lineIndex + 1);
    			if (nextLineIndex > -1 && StringHelperMethods.StartsWithKeyword(lines[nextLineIndex].Trim(), Keywords.Else, false, true))
    			{
    				isBlockComplete = false;
    			}
    			break;
    		case BlockType.TryBlock:
    		case BlockType.CatchBlock:
    			nextLineIndex = LineMethods.FindNextCodeLine(lines, lineIndex + 1);
    			if (nextLineIndex > -1)
    			{
    				// A try or catch followed by catch or finally belongs to the same statement
    				// and is not complete yet.
    				if (StringHelperMethods.StartsWithKeyword(lines[nextLineIndex].Trim(), Keywords.Catch, false, true) || StringHelperMethods.StartsWithKeyword(lines[nextLineIndex].Trim(), Keywords.Finally, false, true))
    				{
    					isBlockComplete = false;
    				}
    			}
    			break;
    		case BlockType.CheckedBlock:
    			// checked, unchecked and fixed blocks get no brace of their own; each logs a loss
    			// and returns before the second switch, so endsMethodBody stays false.
    			ConversionLoss.WriteToErrorLog(LossType.EndOfCheckedBlock);
    			writeClosingBrace = false;
    			return;
    		case BlockType.UncheckedBlock:
    			ConversionLoss.WriteToErrorLog(LossType.EndOfUnCheckedBlock);
    			writeClosingBrace = false;
    			return;
    		case BlockType.FixedBlock:
    			ConversionLoss.WriteToErrorLog(LossType.EndOfFixedBlock);
    			writeClosingBrace = false;
    			return;
    		case BlockType.MethodBlock:
    		case BlockType.OperatorBlock:
    			endsMember = true;
    			break;
    		case BlockType.ExplicitEventBlock:
    			endsMember = true;
    			endsEvent = true;
    			break;
    		case BlockType.PropertyBlock:
    			endsMember = true;
    			inProperty = false;
    			break;
    		case BlockType.EnumBlock:
    			inEnum = false;
    			endsEnum = true;
    			break;
    		case BlockType.InterfaceBlock:
    			inInterface = false;
    			endsInterface = true;
    			break;
    		case BlockType.ClassBlock:
    			endsClass = true;
    			break;
    		case BlockType.StructBlock:
    			endsStruct = true;
    			break;
    		case BlockType.NamespaceBlock:
    			endsNamespace = true;
    			break;
    		case BlockType.UnknownBlock:
    			break;
    	}
    	switch (block.Type)
    	{
    		case BlockType.MethodBlock:
    		case BlockType.OperatorBlock:
    		case BlockType.EventAddHandlerBlock:
    		case BlockType.EventRemoveHandlerBlock:
    		case BlockType.GetBlock:
    		case BlockType.SetBlock:
    			endsMethodBody = true;
    			break;
    	}
    }
}
