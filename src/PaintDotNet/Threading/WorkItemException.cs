using System;

namespace PaintDotNet.Threading
{
    /// <summary>
    /// A work item's failure, rethrown to whoever waited for the queue: the work item's exception
    /// is the inner one, and <see cref="Info"/> tells which queue it came from.
    /// </summary>
    internal sealed class WorkItemException
        : Exception
    {
        public WorkItemExceptionInfo Info { get; }

        public WorkItemException(WorkItemExceptionInfo info)
            : base("A work item of " + info.WorkItemQueue.GetType().Name + " failed: " + info.Exception.Message, info.Exception)
        {
            this.Info = info;
        }
    }
}
