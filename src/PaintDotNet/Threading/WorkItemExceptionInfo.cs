/*
 * Records an exception thrown by a work item, along with the queue it came from; the generic
 * subclass also keeps the failing item. ParallelForEach1 collects these and wraps each one in a
 * WorkItemException.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Threading
{
    internal class WorkItemExceptionInfo
    {
        public WorkItemQueue WorkItemQueue { get; private set; }

        public Exception Exception { get; private set; }

        internal WorkItemExceptionInfo(WorkItemQueue workItemQueue, Exception exception)
        {
            this.WorkItemQueue = workItemQueue;
            this.Exception = exception;
        }
    }

    /// <summary>
    /// Both properties are set only in the constructor, so the item stays paired with its
    /// exception.
    /// </summary>
    internal sealed class WorkItemExceptionInfo<TWorkItem>
        : WorkItemExceptionInfo
    {
        public TWorkItem WorkItem { get; private set; }

        public WorkItemExceptionInfo(WorkItemQueue workItemQueue, Exception exception, TWorkItem workItem)
            : base(workItemQueue, exception)
        {
            this.WorkItem = workItem;
        }
    }
}
