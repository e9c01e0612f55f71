/*
 * Runs a fixed set of Action delegates through the CountdownWorkItemQueue base. The actions are
 * copied once, at construction, into a concurrent queue. Each call to OnTryExecuteNextWorkItem
 * dequeues and runs at most one action. The three shorter constructors supply the default
 * dispatcher, Normal priority, or both.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace PaintDotNet.Threading
{
    internal sealed class CountdownActionWorkItemQueue
        : CountdownWorkItemQueue
    {
        private ConcurrentQueue<Action> queue = null;

        public override int WorkItemCount => queue?.Count ?? 0;

        public CountdownActionWorkItemQueue(IEnumerable<Action> workItems)
            : this(WorkItemDispatcher.Default, WorkItemQueuePriority.Normal, workItems)
        {
        }

        public CountdownActionWorkItemQueue(
            WorkItemQueuePriority priority,
            IEnumerable<Action> workItems)
            : this(WorkItemDispatcher.Default, priority, workItems)
        {
        }

        public CountdownActionWorkItemQueue(
            WorkItemDispatcher dispatcher,
            IEnumerable<Action> workItems)
            : this(dispatcher, WorkItemQueuePriority.Normal, workItems)
        {
        }

        public CountdownActionWorkItemQueue(
            WorkItemDispatcher dispatcher,
            WorkItemQueuePriority priority,
            IEnumerable<Action> workItems)
            : base(dispatcher, priority)
        {
            this.queue = new ConcurrentQueue<Action>(workItems);
            // The queue is filled before Initialize is called, so WorkItemCount (which returns 0
            // while the queue is null) already counts the captured actions at that point.
            Initialize();
        }

        protected override bool OnTryExecuteNextWorkItem()
        {
            bool result;

            if (this.queue.TryDequeue(out Action action))
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    // A failing action is offered to TryReportException together with the action
                    // itself. If the report is not accepted, the original exception is rethrown
                    // with its stack intact. If it is accepted, true is still returned because an
                    // item was consumed.
                    if (!TryReportException(new WorkItemExceptionInfo<Action>(this, ex, action)))
                    {
                        throw;
                    }
                }

                result = true;
            }
            else
            {
                // False tells the base that nothing was left to run, for example when another
                // thread has already taken the last action.
                result = false;
            }

            return result;
        }
    }
}
