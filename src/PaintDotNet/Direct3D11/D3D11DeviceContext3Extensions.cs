/*
 * Turns the event-based Flush1 into a blocking call by passing a pooled event to the flush and
 * waiting on it. The short overload uses -1 as the timeout.
 */
using PaintDotNet.Interop;
using PaintDotNet.Threading;
using System.Threading;

namespace PaintDotNet.Direct3D11;

internal static class D3D11DeviceContext3Extensions
{
    public static NativeWaitResult Flush1(
        this ID3D11DeviceContext3 deviceContext,
        D3D11ContextType contextType)
    {
        return deviceContext.Flush1(contextType, -1, alertable: false);
    }

    public static NativeWaitResult Flush1(
        this ID3D11DeviceContext3 deviceContext,
        D3D11ContextType contextType,
        int waitTimeoutMs,
        bool alertable)
    {
        ManualResetEvent flushEvent = ManualResetEventPool.Rent(false);
        deviceContext.Flush1(contextType, flushEvent.SafeWaitHandle);
        NativeWaitResult waitResult = flushEvent.WaitForSingleObjectEx(waitTimeoutMs, alertable);
        // Only a signaled event goes back to the pool. After a timeout or any other result, the
        // runtime may still signal the event later, so it is disposed instead of reused.
        if (waitResult == NativeWaitResult.Success)
        {
            ManualResetEventPool.Return(flushEvent);
        }
        else
        {
            flushEvent.Dispose();
        }

        return waitResult;
    }
}
