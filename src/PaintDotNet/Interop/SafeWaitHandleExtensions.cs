/*
 * Waits on a SafeWaitHandle through the native WaitForSingleObjectEx and returns the raw result as
 * a NativeWaitResult.
 */
using Microsoft.Win32.SafeHandles;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Interop;

internal static class SafeWaitHandleExtensions
{
    public static NativeWaitResult WaitForSingleObjectEx(
        this SafeWaitHandle safeWaitHandle,
        int timeoutMs,
        bool alertable)
    {
        // The add-ref holds the handle open for the whole wait, and a timeout of -1 ms maps to
        // INFINITE.
        using var safeHandleValue = safeWaitHandle.UseHandle();
        var nativeWaitResult = (NativeWaitResult)(int)TerraFX.Interop.Windows.Windows.WaitForSingleObjectEx(
            (TerraFX.Interop.Windows.HANDLE)safeHandleValue.Value,
            unchecked((uint)timeoutMs),
            alertable);
        return nativeWaitResult;
    }
}
