using System;
using System.Threading;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Composition
{
    internal static partial class CompositorClock
    {
        /// <summary>
        /// Waits for the next compositor frame or for one of <paramref name="waitHandles"/>; the
        /// result is the native wait result (the index of a signaled handle, or the handles' count
        /// for the clock). The handles are kept open until the wait ends.
        /// </summary>
        public static int WaitForCompositorClock(ReadOnlySpan<WaitHandle> waitHandles, int millisecondsTimeout)
        {
            HANDLE[] handles = new HANDLE[waitHandles.Length];
            bool[] referenced = new bool[waitHandles.Length];

            try
            {
                for (int i = 0; i < waitHandles.Length; ++i)
                {
                    waitHandles[i].SafeWaitHandle.DangerousAddRef(ref referenced[i]);
                    handles[i] = (HANDLE)waitHandles[i].SafeWaitHandle.DangerousGetHandle();
                }

                return WaitForCompositorClock(handles, millisecondsTimeout);
            }
            finally
            {
                for (int i = 0; i < waitHandles.Length; ++i)
                {
                    if (referenced[i])
                    {
                        waitHandles[i].SafeWaitHandle.DangerousRelease();
                    }
                }
            }
        }
    }
}
