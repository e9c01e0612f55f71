/*
 * Maps each work item queue priority to the thread priority of the same name, one to one across
 * all five levels; for example, BelowNormal becomes ThreadPriority.BelowNormal, which a caller can
 * then apply through something like ThreadPriorityScope.
 */
using PaintDotNet.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace PaintDotNet.Threading
{
    internal static class WorkItemQueuePriorityExtensions
    {
        public static ThreadPriority ToThreadPriority(this WorkItemQueuePriority priority)
        {
            switch (priority)
            {
                case WorkItemQueuePriority.Highest:
                    return ThreadPriority.Highest;

                case WorkItemQueuePriority.AboveNormal:
                    return ThreadPriority.AboveNormal;

                case WorkItemQueuePriority.Normal:
                    return ThreadPriority.Normal;

                case WorkItemQueuePriority.BelowNormal:
                    return ThreadPriority.BelowNormal;

                case WorkItemQueuePriority.Lowest:
                    return ThreadPriority.Lowest;

                // Any value outside the five named members, such as an integer cast to the enum,
                // throws an invalid enum argument exception instead of falling back to Normal.
                default:
                    throw ExceptionUtil.InvalidEnumArgumentException<WorkItemQueuePriority>(priority, nameof(priority));
            }
        }
    }
}
