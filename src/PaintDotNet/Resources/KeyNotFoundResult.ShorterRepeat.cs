/*
 * Choices for how a lookup answers when a requested key is absent.
 */
namespace PaintDotNet.Resources
{
    internal enum KeyNotFoundResult
    {
        ReturnNull,
        ThrowException,
        ReturnEmpty,
        ReturnStringName,
    }
}
