/*
 * Helper kinds, with None at 0, so an unset value means no helper.
 */
namespace CSharpToVBConverter.Entity.Enums
{
    internal enum Helpers
    {
        None,
        CSharpToCPlusEventSimulation,
        StringHelper,
        StringBuilderHelper,
        FileSystem,
        ExceptionHelper
    }
}
