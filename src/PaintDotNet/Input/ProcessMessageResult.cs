/*
 * Outcome of handling a window message: unprocessed, processed but not handled, or processed and
 * handled.
 */
namespace PaintDotNet.Input
{
    internal enum ProcessMessageResult
    {
        Unprocessed,
        ProcessedButUnhandled,
        ProcessedAndHandled,
    }
}
