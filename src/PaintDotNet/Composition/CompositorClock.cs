/*
 * Blocks the calling thread until the compositor clock ticks, one of the given handles is
 * signaled, or the timeout passes, and throws on systems older than Windows 11.
 */
using PaintDotNet.Runtime;
using System;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Composition
{
    internal static partial class CompositorClock
    {
        public static bool IsAvailable => OSInfo.IsWin11OrLater;

        public static unsafe int
        WaitForCompositorClock(ReadOnlySpan<HANDLE> handles, int millisecondsTimeout)
        {
            if (!IsAvailable)
            {
                throw new PlatformNotSupportedException();
            }

            // Pins the span so the native call gets a stable pointer; an empty span passes a count
            // of zero.
            fixed (HANDLE* pHandles = handles)
            {
                // A timeout of -1 becomes 0xFFFFFFFF when cast to uint, which Win32 treats as an
                // infinite wait.
                return (int)DirectX.DCompositionWaitForCompositorClock((uint)handles.Length, pHandles, (uint)millisecondsTimeout);
            }
        }
    }
}
