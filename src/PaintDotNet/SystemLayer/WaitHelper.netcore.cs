/*
 * Thin wrappers over the Win32 WaitForMultipleObjectsEx and SleepEx. They take managed ints and
 * arrays and return the raw Win32 result as an int.
 */
using PaintDotNet.Diagnostics;
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer
{
    using Windows = TerraFX.Interop.Windows.Windows;
    internal static class WaitHelper
    {
        public static unsafe int WaitForMultipleObjectsEx(
            IntPtr[] waitHandles,
            bool waitAll,
            int millisecondsTimeout,
            bool alertable)
        {
            // Pinning the array keeps its address fixed during the native call. nint and HANDLE
            // are both pointer-sized, so the pinned pointer is passed as HANDLE* without copying.
            fixed (nint* pWaitHandles = waitHandles)
            {
                // A timeout of -1 becomes 0xFFFFFFFF after the uint cast, which is INFINITE.
                var result = Windows.WaitForMultipleObjectsEx(
                    (uint)waitHandles.Length,
                    (HANDLE*)pWaitHandles,
                    waitAll,
                    (uint)millisecondsTimeout,
                    alertable);

                return (int)result;
            }
        }

        public static int SleepEx(int millisecondsTimeout, bool alertable)
        {
            var result = Windows.SleepEx((uint)millisecondsTimeout, alertable);
            return (int)result;
        }
    }
}
