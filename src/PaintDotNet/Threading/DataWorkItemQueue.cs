/*
 * Applies one shared Action<T> to each data item pushed into it, on the threads driven by a
 * WorkItemDispatcher for this WorkItemQueue. Enqueue and EnqueueRange add items to a
 * ConcurrentQueue and then tell the base how many arrived. The base later calls
 * OnExecuteNextWorkItem, which expects an announced item to be waiting and runs the action on it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace PaintDotNet.Threading
{
    internal sealed class DataWorkItemQueue<T>
        : WorkItemQueue
    {
        private System.Collections.Concurrent.ConcurrentQueue<T> queue;
        private Action<T> workItemAction;

        public override int WorkItemCount => queue?.Count ?? 0;

        public DataWorkItemQueue(
            Action<T> workItemAction)
            : this(WorkItemDispatcher.Default, WorkItemQueuePriority.Normal, workItemAction)
        {
        }

        public DataWorkItemQueue(
            WorkItemQueuePriority priority, 
            Action<T> workItemAction)
            : this(WorkItemDispatcher.Default, priority, workItemAction)
        {
        }

        public DataWorkItemQueue(
            WorkItemDispatcher dispatcher,
            Action<T> workItemAction)
            : this(dispatcher, WorkItemQueuePriority.Normal, workItemAction)
        {
        }

        public DataWorkItemQueue(
            WorkItemDispatcher dispatcher, 
            WorkItemQueuePriority priority,
            Action<T> workItemAction)
            : base(dispatcher, priority)
        {
            Diagnostics.Validate.IsNotNull(workItemAction, "workItemAction");

            this.workItemAction = workItemAction;
            this.queue = new System.Collections.Concurrent.ConcurrentQueue<T>();
        }

        public void Enqueue(T workItem)
        {
            this.queue.Enqueue(workItem);
            // The item is already in the queue by the time the base is notified of it.
            NotifyWorkItemsQueued(1);
        }

        public void EnqueueRange<TEnumerable>(TEnumerable workItems)
            where TEnumerable : IEnumerable<T>
        {
            // The count returned by the range helper is what gets notified, so an empty sequence
            // announces 0 items.
            int count = Collections.ConcurrentQueueExtensions.EnqueueRange(this.queue, workItems);
            NotifyWorkItemsQueued(count);
        }

        protected override void OnExecuteNextWorkItem()
        {
            // Every call is expected to find an item because each one was announced through
            // NotifyWorkItemsQueued. Finding none is raised as InternalErrorException.
            if (!this.queue.TryDequeue(out T workItem))
            {
                throw new InternalErrorException();
            }

            try
            {
                this.workItemAction(workItem);
            }
            catch (Exception ex)
            {
                // An exception from the action is reported with the item that caused it. It is
                // rethrown only when TryReportException does not accept it.
                if (!TryReportException(new WorkItemExceptionInfo<T>(this, ex, workItem)))
                {
                    throw;
                }
            }
        }
    }
}
