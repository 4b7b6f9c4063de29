/*
 * Two parser states, and HeaderState at 0 is the default.
 */
namespace CSharpToVBConverter.Entity.Enums
{
    internal enum ParseState
    {
        HeaderState,
        WaitingForClosingBrace
    }
}
