using System;

namespace PaintDotNet.Interop;

internal static class ExceptionTunnelExtensions
{
    /// <summary>
    /// The form the callable wrappers use in their catch blocks: records the exception for the
    /// managed caller on this thread before its HResult is returned to native code.
    /// </summary>
    public static void SetException(this Exception exception)
    {
        ExceptionTunnel.SetException(exception);
    }
}
