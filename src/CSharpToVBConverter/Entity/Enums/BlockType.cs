/*
 * Kinds of code block, numbered from 0 by position; UnknownBlock, at 0, is what an unset field of
 * this type holds.
 */
namespace CSharpToVBConverter.Entity.Enums
{
    internal enum BlockType
    {
        UnknownBlock,
        CheckedBlock, 
        UncheckedBlock, 
        FixedBlock,
        LockBlock,
        UsingBlock,
        NamespaceBlock, 
        ClassBlock,
        StructBlock, 
        EnumBlock, 
        InterfaceBlock, 
        MethodBlock, 
        PropertyBlock,
        OperatorBlock,
        ExplicitEventBlock,
        EventAddHandlerBlock,
        EventRemoveHandlerBlock,
        /// <summary>
        /// IfBlock, ElseIfBlock and ElseBlock are 17, 18 and 19, and any insertion above shifts
        /// these and every value after them.
        /// </summary>
        IfBlock, 
        ElseIfBlock,
        ElseBlock, 
        SwitchBlock, 
        DoWhileBlock,
        WhileBlock,
        ForBlock,
        ForEachBlock,
        GetBlock, 
        SetBlock,
        TryBlock, 
        CatchBlock,
        FinallyBlock
    }
}
