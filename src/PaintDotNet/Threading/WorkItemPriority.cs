/*
 * Enumerates numbered priority levels for work items.
 */
using PaintDotNet;

namespace PaintDotNet.Threading
{
    public enum WorkItemPriority
    {
        /// <summary>
        /// Zero, so an uninitialized WorkItemPriority value reads as Inherit.
        /// </summary>
        Inherit = 0,
        Lowest = 1,
        BelowNormal = 2,
        Normal = 3,
        AboveNormal = 4,
        Highest = 5,
        Background = 6
    }
}
