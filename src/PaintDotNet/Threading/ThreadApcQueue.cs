/*
 * Opens thread handles suitable for queuing APCs, caches one for each thread, and supplies the
 * unmanaged entry point that runs a queued Action. The entry point receives a GCHandle to the
 * Action as its pointer-sized data. It returns that handle to the shared pool before running the
 * action, and reports any exception through the Windows Forms thread-exception path.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PaintDotNet.Threading
{
    internal static partial class ThreadApcQueue
    {
        /// <summary>
        /// ThreadStatic, so each thread lazily opens and keeps its own handle on first access to
        /// CurrentThreadSafeHandle.
        /// </summary>
        [ThreadStatic]
        private static SafeThreadHandle? currentThreadSafeHandle;

        public static SafeThreadHandle CurrentThreadSafeHandle
        {
            get
            {
                currentThreadSafeHandle ??= CreateCurrentThreadSafeHandle();
                return currentThreadSafeHandle;
            }
        }

        private static SafeThreadHandle CreateCurrentThreadSafeHandle()
        {
            return CreateSafeThreadHandle(TerraFX.Interop.Windows.Windows.GetCurrentThreadId());
        }

        public static SafeThreadHandle CreateSafeThreadHandle(uint threadID)
        {
            // https://learn.microsoft.com/en-us/windows/win32/api/processthreadsapi/nf-processthreadsapi-queueuserapc
            // hThread must be created with the THREAD_SET_CONTEXT access right
            const uint THREAD_SET_CONTEXT =     0x0000_0010;

            TerraFX.Interop.Windows.HANDLE newHandle = TerraFX.Interop.Windows.Windows.OpenThread(THREAD_SET_CONTEXT, false, threadID);

            // The last error is read right after the failed call, before anything else can
            // overwrite it.
            if (newHandle == TerraFX.Interop.Windows.HANDLE.NULL)
            {
                int lastError = Marshal.GetLastSystemError();
                WindowsUtil.ThrowWin32Error("OpenThread returned NULL", lastError);
            }

            // ownsHandle makes the SafeThreadHandle close the OS handle when it is released.
            return new(newHandle, ownsHandle: true);
        }

        /// <summary>
        /// Called directly from native code, so no exception may escape. Every failure, including a
        /// null target, goes to Application.OnThreadException.
        /// </summary>
        [UnmanagedCallersOnly]
        internal static void InvokeQueuedAction(nuint dwData)
        {
            try
            {
                var callbackHandle = GCHandleT<Action>.FromIntPtr(Unsafe.BitCast<nuint, IntPtr>(dwData));
                Action callback;

                try
                {
                    callback = callbackHandle.Target.NotNull();
                }
                finally
                {
                    // The finally block returns the handle to the pool even when Target is null
                    // and NotNull throws.
                    GCHandlePool.Shared.Return(ref callbackHandle, GCHandleType.Normal);
                }

                // The action runs only after its handle has gone back to the pool, so the handle
                // is not held during the callback.
                callback();
            }
            catch (Exception ex)
            {
                Application.OnThreadException(ex);
            }
        }
    }
}
