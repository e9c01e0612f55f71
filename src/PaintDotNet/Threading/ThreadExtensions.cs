using System;
using System.Threading;

namespace PaintDotNet.Threading
{
    internal static class ThreadExtensions
    {
        /// <summary>
        /// Runs the current thread at the given priority until the returned scope is disposed, which
        /// puts the old priority back. Eco mode is used only for the lowest priority.
        /// </summary>
        public static ThreadPriorityScope UsePriority(this Thread thread, ThreadPriority priority)
        {
            if (thread != Thread.CurrentThread)
            {
                throw new InvalidOperationException("Only the current thread's priority can be scoped");
            }

            return new ThreadPriorityScope(priority, priority == ThreadPriority.Lowest);
        }
    }
}
