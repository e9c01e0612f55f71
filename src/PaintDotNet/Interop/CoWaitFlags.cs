using System;

namespace PaintDotNet.Interop
{
    /// <summary>
    /// The flags of CoWaitForMultipleHandles (the system's COWAIT_FLAGS): wait for all handles
    /// instead of any, let queued APCs run, return when input is waiting, and dispatch calls or
    /// window messages while waiting in a single-threaded apartment.
    /// </summary>
    [Flags]
    internal enum CoWaitFlags : uint
    {
        Default = 0x0,
        WaitAll = 0x1,
        Alertable = 0x2,
        InputAvailable = 0x4,
        DispatchCalls = 0x8,
        DispatchWindowMessages = 0x10
    }
}
