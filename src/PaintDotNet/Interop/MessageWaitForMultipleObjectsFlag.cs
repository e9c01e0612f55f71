using System;

namespace PaintDotNet.Interop
{
    /// <summary>
    /// The flags of MsgWaitForMultipleObjectsEx (the system's MWMO_* values): wait for all handles
    /// and the input at once, let queued APCs run, and return when input is already waiting.
    /// </summary>
    [Flags]
    internal enum MessageWaitForMultipleObjectsFlag : uint
    {
        None = 0x0,
        WaitAll = 0x1,
        Alertable = 0x2,
        InputAvailable = 0x4
    }
}
