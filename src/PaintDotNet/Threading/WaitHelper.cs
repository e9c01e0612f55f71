/*
 * Thin wrappers over the Win32 alertable wait and sleep calls. They convert .NET ints and bools to
 * Win32 types and return the raw result codes unchanged.
 */
using TerraFX.Interop.Windows;

namespace PaintDotNet.Threading
{
    using Windows = TerraFX.Interop.Windows.Windows;
    internal static class WaitHelper
    {
        public static unsafe int WaitForMultipleObjectsEx(
            nint[] waitHandles,
            bool waitAll,
            int millisecondsTimeout,
            bool alertable)
        {
            // Pinning keeps the array from moving while the native call reads it.
            fixed (void* waitHandlesPtr = waitHandles)
            {
                return (int)Windows.WaitForMultipleObjectsEx(
                    (uint)waitHandles.Length,
                    (HANDLE*)waitHandlesPtr,
                    (BOOL)waitAll,
                    (uint)millisecondsTimeout,
                    (BOOL)alertable);
            }
        }

        public static int SleepEx(int millisecondsTimeout, bool alertable)
        {
            // Returns 0 when the interval elapses, or WAIT_IO_COMPLETION if an APC ended an
            // alertable sleep early.
            uint result = Windows.SleepEx((uint)millisecondsTimeout, alertable);
            return (int)result;
        }
    }
}
