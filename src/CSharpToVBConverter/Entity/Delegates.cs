/*
 * Declares two delegate shapes: a transform returning the same type it takes, and a message
 * callback with two flags.
 */
namespace CSharpToVBConverter.Entity
{
    internal delegate T ValueTransform<T>(T value);

    internal delegate void StatusMessageHandler(string message, bool firstOption, bool secondOption);
}
