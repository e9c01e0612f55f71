using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Threading
{
    internal static partial class ThreadApcQueue
    {
        /// <summary>
        /// Queues the action to run on the thread of the handle the next time that thread waits
        /// alertably (a message pump does). The action travels as a pooled GCHandle, which
        /// InvokeQueuedAction takes back to the pool before running it.
        /// </summary>
        public static unsafe void QueueUserApc(SafeThreadHandle hThread, Action callback)
        {
            ArgumentNullException.ThrowIfNull(hThread);
            ArgumentNullException.ThrowIfNull(callback);

            GCHandleT<Action> callbackHandle = GCHandlePool.Shared.Rent(callback, GCHandleType.Normal);
            nuint dwData = Unsafe.BitCast<IntPtr, nuint>(GCHandle.ToIntPtr((GCHandle)callbackHandle));

            if (QueueUserAPC(&InvokeQueuedAction, hThread.DangerousGetHandle(), dwData) == 0)
            {
                int lastError = Marshal.GetLastSystemError();
                GCHandlePool.Shared.Return(ref callbackHandle, GCHandleType.Normal);
                WindowsUtil.ThrowWin32Error("QueueUserAPC returned 0", lastError);
            }
        }

        [DllImport("kernel32.dll", ExactSpelling = true, SetLastError = true)]
        private static extern unsafe uint QueueUserAPC(delegate* unmanaged<nuint, void> pfnAPC, nint hThread, nuint dwData);
    }
}
