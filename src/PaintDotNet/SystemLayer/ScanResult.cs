/*
 * Scan outcomes, starting at 1 so zero matches no member.
 */
namespace PaintDotNet.SystemLayer
{
    internal enum ScanResult
        : int
    {
        Success = 1,
        UserCancelled = 2,
        DeviceBusy = 3,
    }
}
