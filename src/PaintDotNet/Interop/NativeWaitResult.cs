/*
 * Result codes for a native wait; Success aliases Object0's zero.
 */
namespace PaintDotNet.Interop
{
    internal enum NativeWaitResult : int
    {
        Abandoned = 128,
        IOCompletion = 192,
        Object0 = 0,
        Success = Object0,
        Timeout = 258,
        Failed = -1,
    }
}
