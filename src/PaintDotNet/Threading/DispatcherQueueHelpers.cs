/*
 * Gives each thread a WinRT DispatcherQueue by creating a DispatcherQueueController bound to the
 * calling thread and caching it in a per-thread slot. GetOrCreateControllerForCurrentThread
 * creates the controller on first use and stores it, so later calls on the same thread reuse it
 * without locking. GetOrCreateForCurrentThread first asks the system for the thread's queue and
 * creates a controller only when none exists.
 */
using CommunityToolkit.Diagnostics;
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using System;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;
using TerraFX.Interop.WinRT;
using Windows.System;

namespace PaintDotNet.Threading
{
    internal static class DispatcherQueueHelpers
    {
        public static DispatcherQueueController? TryGetControllerForCurrentThread()
        {
            return perThreadController.Value;
        }

        public static DispatcherQueueController GetOrCreateControllerForCurrentThread()
        {
            DispatcherQueueController? controller = perThreadController.Value;

            // Only the first call on a thread reaches creation. The slot is per thread, so no
            // other thread can race this check.
            if (controller is null)
            {
                controller = CreateControllerForCurrentThread();
                perThreadController.Value = controller;
            }

            return controller;
        }

        public static void EnsureCreatedForCurrentThread()
        {
            _ = GetOrCreateControllerForCurrentThread();
        }

        /// <summary>
        /// Non-critical failures become null. Critical exceptions are rethrown unchanged.
        /// </summary>
        public static DispatcherQueue? TryGetForCurrentThread()
        {
            try
            {
                return DispatcherQueue.GetForCurrentThread();
            }
            catch (Exception ex)
            {
                if (ex.IsCriticalException())
                {
                    throw;
                }

                return null;
            }
        }

        public static DispatcherQueue GetOrCreateForCurrentThread()
        {
            // A queue may already exist for this thread even when the cache is empty, so the
            // system is asked first. After creation the second lookup must succeed, or NotNull
            // throws.
            DispatcherQueue? queue = DispatcherQueue.GetForCurrentThread();

            if (queue is null)
            {
                EnsureCreatedForCurrentThread();
                queue = DispatcherQueue.GetForCurrentThread().NotNull();
            }

            return queue;
        }

        private static unsafe DispatcherQueueController CreateControllerForCurrentThread()
        {
            using var trace = Systrace.BeginEvent("DispatcherQueueHelpers::CreateControllerForCurrentThread");

            using ComPtr<IDispatcherQueueController> dispatchQueueControllerPtr = default;
            // dwSize carries the struct size as the API expects. DQTYPE_THREAD_CURRENT binds the
            // queue to this thread instead of spawning a new one, in a single-threaded COM
            // apartment.
            DispatcherQueueOptions options = new DispatcherQueueOptions
            {
                dwSize = (uint)sizeof(DispatcherQueueOptions),
                threadType = DISPATCHERQUEUE_THREAD_TYPE.DQTYPE_THREAD_CURRENT,
                apartmentType = DISPATCHERQUEUE_THREAD_APARTMENTTYPE.DQTAT_COM_STA,
            };

            // A failing HRESULT throws here, so nothing is stored in the per-thread slot on
            // failure.
            TerraFX.Interop.Windows.Windows.CreateDispatcherQueueController(options, dispatchQueueControllerPtr.GetAddressOf()).ThrowOnError();

            // Wraps the raw COM pointer in the projected controller type before the ComPtr's using
            // scope ends.
            DispatcherQueueController controller = DispatcherQueueController.FromAbi((nint)dispatchQueueControllerPtr.Get());

            return controller;
        }

        /// <summary>
        /// Holds at most one controller per thread. It is null until
        /// GetOrCreateControllerForCurrentThread runs on that thread.
        /// </summary>
        private static readonly PdnThreadLocal<DispatcherQueueController?> perThreadController = new(nameof(DispatcherQueueHelpers) + "." + nameof(perThreadController));
    }
}
