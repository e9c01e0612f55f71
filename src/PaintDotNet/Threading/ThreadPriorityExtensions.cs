using System.Threading;

namespace PaintDotNet.Threading
{
    internal static class ThreadPriorityExtensions
    {
        /// <summary>
        /// The priority one step above this one; Highest stays Highest.
        /// </summary>
        public static ThreadPriority NextHigher(this ThreadPriority priority)
        {
            return priority switch
            {
                ThreadPriority.Lowest => ThreadPriority.BelowNormal,
                ThreadPriority.BelowNormal => ThreadPriority.Normal,
                ThreadPriority.Normal => ThreadPriority.AboveNormal,
                _ => ThreadPriority.Highest,
            };
        }
    }
}
