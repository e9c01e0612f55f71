/*
 * Scan outcome codes start at 1, so UserCancelled is 2 and DeviceBusy 3.
 */
namespace PaintDotNet.Native
{
    internal enum WiaScanResult
        : int
    {
        Success = 1,
        UserCancelled,
        DeviceBusy,
    };
}
