/*
 * Wraps two Desktop Window Manager calls: a composition-enabled query and DwmFlush. The query
 * reports false instead of throwing when the call fails with a non-critical exception. Flushes go
 * through a lock-protected counter. While any suspension is open, Flush only records that a flush
 * is owed, and the ResumeFlush that brings the count back to zero issues at most one DwmFlush for
 * all of them. SuspendFlushScope pairs SuspendFlush and ResumeFlush for use in a using block.
 */
using PaintDotNet.Interop;
using System;
using System.Threading;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Composition
{
    using Windows = TerraFX.Interop.Windows.Windows;
    internal static class DesktopWindowManager
    {
        public static unsafe bool
        IsCompositionEnabled
        {
            get
            {
                try
                {
                    BOOL isEnabled = false;
                    // ThrowOnError turns a failing HRESULT into an exception, which the filter
                    // below turns into false unless it is critical.
                    Windows.DwmIsCompositionEnabled(&isEnabled).ThrowOnError("DwmIsCompositionEnabled");
                    return isEnabled;
                }
                catch (Exception ex) when (!ex.IsCriticalException())
                {
                    return false;
                }
            }
        }


        // This is used so that it's possible to batch together multiple DWM changes so that
        // they will be applied at the same time (during the same frame etc.). Otherwise
        // DWM can be seen performing animated effects, particularly when turning off mirroring.
        private static readonly Lock sync = new();
        /// <summary>
        /// Number of SuspendFlush calls not yet matched by ResumeFlush; read and written only while
        /// holding sync.
        /// </summary>
        private static int suspendFlushCount = 0;

        public static void
        SuspendFlush()
        {
            using var scope = sync.EnterScope();
            ++suspendFlushCount;
        }

        /// <summary>
        /// Flushes pending DWM changes; only applied after ResumeFlush() has been called the appropriate # of times.
        /// </summary>
        public static void
        Flush()
        {
            bool doFlush;

            using (sync.EnterScope())
            {
                doFlush = suspendFlushCount == 0;

                if (!doFlush)
                {
                    haveDeferredFlush = true;
                }
            }

            // DwmFlush runs after the lock is released, so a thread blocked in the flush does not
            // hold up other threads calling Suspend, Resume or Flush.
            if (doFlush)
            {
                FlushImpl();
            }
        }

        /// <summary>
        /// Set by Flush while suspended and cleared by the ResumeFlush that reaches zero, so any
        /// number of deferred Flush calls collapse into one.
        /// </summary>
        private static bool haveDeferredFlush = false;

        private static void
        FlushImpl()
        {
            Windows.DwmFlush();
        }

        public static void
        ResumeFlush()
        {
            bool doFlush;

            using (var scope = sync.EnterScope())
            {
                // Example: two SuspendFlush calls, then Flush, then ResumeFlush leaves the count
                // at 1 and does not flush; a second ResumeFlush reaches 0, sees the deferred flag
                // and flushes once.
                --suspendFlushCount;

                if (suspendFlushCount < 0)
                {
                    throw new InvalidOperationException("Mismatched SuspendFlush/ResumeFlush calls");
                }
                else if (suspendFlushCount == 0)
                {
                    doFlush = haveDeferredFlush;
                    haveDeferredFlush = false;
                }
                else
                {   
                    doFlush = false;
                }
            }

            if (doFlush)
            {
                FlushImpl();
            }
        }

        public struct
        SuspendFlushScope
        : IDisposable
        {
            /// <summary>
            /// False in a default-constructed value, so disposing one that was never started does
            /// not call ResumeFlush.
            /// </summary>
            private bool suspended;

            public SuspendFlushScope()
            {
                SuspendFlush();
                suspended = true;
            }

            public void Dispose()
            {
                if (suspended)
                {
                    // Cleared before ResumeFlush, so a second Dispose on the same value does
                    // nothing.
                    suspended = false;
                    ResumeFlush();
                }
            }
        }

        public static SuspendFlushScope
        UseSuspendFlushScope() => new SuspendFlushScope();
    }
}
