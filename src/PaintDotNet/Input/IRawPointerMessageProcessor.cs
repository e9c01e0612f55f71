/*
 * Window message processor for raw pointer input that can be checked, enabled and disabled.
 * ProcessMessage reports whether a message was left unprocessed, processed but not handled, or
 * processed and handled.
 */
using PaintDotNet.Interop;

namespace PaintDotNet.Input
{
    internal interface IRawPointerMessageProcessor
    {
        bool CanEnable { get; }
        bool IsEnabled { get; }
        bool TryEnable();
        void Disable();
        ProcessMessageResult ProcessMessage(ref Win32Message m);
    }
}
