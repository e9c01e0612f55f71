using PaintDotNet.Interop;
using System;
using System.Threading;

namespace PaintDotNet.Threading
{
    /// <summary>
    /// Sets a new thread priority for the duration of a scope.
    /// </summary>
    internal ref struct ThreadPriorityScope
        : IDisposable
    {
        /// <summary>
        /// Captured on entry so Dispose can put the thread back at the priority it had before the
        /// scope.
        /// </summary>
        private ThreadPriority oldPriority;
        private ThreadEcoModeScope ecoModeScope;

        public ThreadPriorityScope(ThreadPriority priority)
            : this(priority, true)
        {
        }

        public ThreadPriorityScope(ThreadPriority priority, bool useEcoModeWhenLowest)
        {
            this.oldPriority = Thread.CurrentThread.Priority;
            Thread.CurrentThread.Priority = priority;
            // The eco mode scope is started only when the flag is set and the priority is the lowest;
            // otherwise the default value is kept so Dispose has something to dispose.
            this.ecoModeScope = (useEcoModeWhenLowest && priority == ThreadPriority.Lowest) ? new ThreadEcoModeScope(true) : default;
        }

        public void Dispose()
        {
            // Eco mode is ended before the old priority is restored, the reverse of the order used
            // when entering.
            this.ecoModeScope.Dispose();

            // Restores the priority that was saved on entry.
            Thread.CurrentThread.Priority = this.oldPriority;
            // Keeps the field in step with the thread, so a second Dispose sets the same priority
            // again.
            this.oldPriority = Thread.CurrentThread.Priority;
        }
    }
}
