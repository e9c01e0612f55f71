/*
 * Runs a set of data items, fixed at construction, through a per-item action on a
 * WorkItemDispatcher. The constructor copies the items into a concurrent queue, then calls
 * Initialize so the base countdown matches that count. OnTryExecuteNextWorkItem takes one item,
 * runs the action and then the optional finished callback, and returns false once the queue is
 * empty.
 */
using PaintDotNet.Diagnostics;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace PaintDotNet.Threading
{
    internal sealed class CountdownDataWorkItemQueue<T>
        : CountdownWorkItemQueue
    {
        private ConcurrentQueue<T>? queue;
        private Action<T>? workItemAction;
        private Action<T>? workItemFinishedCallback;

        public override int WorkItemCount => this.queue?.Count ?? 0;

        public CountdownDataWorkItemQueue(
            WorkItemDispatcher dispatcher,
            WorkItemQueuePriority priority,
            IEnumerable<T> workItems,
            Action<T> workItemAction,
            Action<T>? workItemFinishedCallback,
            EventHandler<WorkItemExceptionEventArgs>? unhandledExceptionHandler)
            : base(dispatcher, priority)
        {
            Validate.Begin()
                .IsNotNull(workItems, nameof(workItems))
                .IsNotNull(workItemAction, nameof(workItemAction))
                .Check();
            this.workItemAction = workItemAction;
            this.workItemFinishedCallback = workItemFinishedCallback;

            if (unhandledExceptionHandler is not null)
            {
#pragma warning disable CS0618 // Type or member is obsolete
                UnhandledException += unhandledExceptionHandler;
#pragma warning restore CS0618 // Type or member is obsolete
            }

            // The items must be copied before Initialize, which reads WorkItemCount to size the
            // countdown. Swapping these two lines would create a countdown of zero.
            this.queue = new ConcurrentQueue<T>(workItems);

            Initialize();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        protected override string GetDisplayNameForSystraceEvents()
        {
            return $"CountdownDataWorkItemQueue<{typeof(T).Name}>";
        }

        protected override bool OnTryExecuteNextWorkItem()
        {
            if (!this.queue!.TryDequeue(out T? workItem))
            {
                return false;
            }

            try
            {
                // The finished callback runs only if the action did not throw. An exception from
                // either goes to TryReportException.
                this.workItemAction!(workItem);

                if (this.workItemFinishedCallback is not null)
                {
                    this.workItemFinishedCallback(workItem);
                }
            }
            catch (Exception ex)
            {
                if (!TryReportException(new WorkItemExceptionInfo<T>(this, ex, workItem)))
                {
                    throw;
                }
            }

            // True is returned even after a reported exception, so a failed item still counts as
            // done, and the countdown still signals for it.
            return true;
        }
    }
}
