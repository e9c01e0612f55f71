using PaintDotNet.Threading.Tasks;

namespace PaintDotNet.Threading
{
    /// <summary>
    /// Indicates the priority in which <see cref="Reference{WorkItem}"/> instances should be processed.
    /// </summary>
    internal enum WorkItemQueuePriority
    {
        /// <summary>
        /// Specifies highest scheduling priority possible.
        /// </summary>
        Highest = 0,

        /// <summary>
        /// Priority is midway between <see cref="WorkItemQueuePriority.Highest" /> and <see cref="WorkItemQueuePriority.Normal"/>
        /// </summary>
        AboveNormal = 1, // a good decent midway point

        /// <summary>
        /// Specifies normal scheduling priority.
        /// </summary>
        Normal = 2, // the default for WorkItem

        /// <summary>
        /// Priority is midway between <see cref="WorkItemQueuePriority.Normal" /> and <see cref="WorkItemQueuePriority.Lowest"/>
        /// </summary>
        BelowNormal = 3, // a good decent midway point

        /// <summary>
        /// Specifies lowest scheduling priority possible.
        /// </summary>
        Lowest = 4
    }
}
