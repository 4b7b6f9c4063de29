/*
 * Control-block kinds with NoBlock at 0, the default, and OtherBlock last at 7.
 */
namespace CSharpToVBConverter.Entity.Enums
{
    internal enum ControlBlockType
    {
        NoBlock,
        IfBlock,
        ElseIfBlock,
        ForBlock,
        WhileBlock,
        DoWhileBlock,
        SwitchBlock,
        OtherBlock
    }
}
