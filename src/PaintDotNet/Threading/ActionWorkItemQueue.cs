/*
 * Queues Action delegates to run through a WorkItemDispatcher at a chosen priority. Enqueue stores
 * an action and announces it to the base queue. OnExecuteNextWorkItem takes the oldest action,
 * runs it, and sends any exception to TryReportException.
 */
using PaintDotNet.Diagnostics;
using System;
using System.Collections.Concurrent;

namespace PaintDotNet.Threading
{
    internal sealed class ActionWorkItemQueue
        : WorkItemQueue
    {
        private ConcurrentQueue<Action>? queue;

        /// <summary>
        /// The queue is null only before the constructor assigns it, so this is the number of
        /// actions not yet taken.
        /// </summary>
        public override int WorkItemCount => this.queue?.Count ?? 0;

        public ActionWorkItemQueue()
            : this(WorkItemDispatcher.Default)
        {
        }

        public ActionWorkItemQueue(WorkItemQueuePriority priority)
            : this(WorkItemDispatcher.Default, priority)
        {
        }

        public ActionWorkItemQueue(WorkItemDispatcher dispatcher)
            : this(dispatcher, WorkItemQueuePriority.Normal)
        {
        }

        public ActionWorkItemQueue(WorkItemDispatcher dispatcher, WorkItemQueuePriority priority)
            : base(dispatcher, priority)
        {
            this.queue = new ConcurrentQueue<Action>();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        public void Enqueue(Action workItem)
        {
            Validate.IsNotNull(workItem, nameof(workItem));
            // The action is stored before NotifyWorkItemsQueued so that any execution the
            // notification triggers can dequeue it.
            this.queue!.Enqueue(workItem);
            NotifyWorkItemsQueued(1);
        }

        protected override void OnExecuteNextWorkItem()
        {
            // Each Enqueue announces exactly one action, so finding the queue empty here means the
            // counts disagree, and that is treated as an internal error.
            if (!this.queue!.TryDequeue(out Action? workItem))
            {
                throw new InternalErrorException();
            }

            try
            {
                workItem.Invoke();
            }
            catch (Exception ex)
            {
                // If TryReportException returns false, nothing has handled the exception, and
                // throw; rethrows it with its stack intact.
                if (!TryReportException(new WorkItemExceptionInfo<Action>(this, ex, workItem)))
                {
                    throw;
                }
            }
        }
    }
}
