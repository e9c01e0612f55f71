/*
 * Runs a native-style wait on a WaitHandle by forwarding to its SafeWaitHandle; the parameterless
 * overload waits forever (-1 ms) and is not alertable.
 */
using System.Runtime.CompilerServices;
using System.Threading;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Interop;

internal static class WaitHandleExtensions
{
    public static NativeWaitResult WaitForSingleObjectEx(this WaitHandle waitHandle)
    {
        return WaitForSingleObjectEx(waitHandle, -1, false);
    }

    public static NativeWaitResult WaitForSingleObjectEx(this WaitHandle waitHandle, int timeoutMs, bool alertable)
    {
        return waitHandle.SafeWaitHandle.WaitForSingleObjectEx(timeoutMs, alertable);
    }
}
