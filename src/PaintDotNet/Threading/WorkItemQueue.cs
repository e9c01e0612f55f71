using PaintDotNet.Diagnostics;
using System;

namespace PaintDotNet.Threading
{
    /// <summary>
    /// A source of work items for a <see cref="WorkItemDispatcher"/>. A derived queue stores its own
    /// items, calls <see cref="NotifyWorkItemsQueued"/> once for each item it adds, and runs one
    /// item in each call of <see cref="OnExecuteNextWorkItem"/>, which the dispatcher makes once
    /// for each notified item, on one of its threads.
    /// </summary>
    internal abstract class WorkItemQueue
        : Disposable
    {
        private readonly WorkItemDispatcher dispatcher;
        private readonly WorkItemQueuePriority priority;

        protected WorkItemQueue(WorkItemDispatcher dispatcher, WorkItemQueuePriority priority)
        {
            Validate.IsNotNull(dispatcher, nameof(dispatcher));

            if (priority < WorkItemQueuePriority.Highest || priority > WorkItemQueuePriority.Lowest)
            {
                throw ExceptionUtil.InvalidEnumArgumentException(priority, nameof(priority));
            }

            this.dispatcher = dispatcher;
            this.priority = priority;
        }

        public WorkItemDispatcher Dispatcher => this.dispatcher;

        public WorkItemQueuePriority Priority => this.priority;

        /// <summary>
        /// The number of items waiting in the queue.
        /// </summary>
        public abstract int WorkItemCount { get; }

        /// <summary>
        /// Raised on the worker thread when a work item throws. A handler that sets Handled keeps
        /// the exception from being rethrown on the worker.
        /// </summary>
        public event EventHandler<WorkItemExceptionEventArgs>? UnhandledException;

        protected void NotifyWorkItemsQueued(int count)
        {
            if (count < 0)
            {
                ExceptionUtil.ThrowArgumentOutOfRangeException(nameof(count));
            }

            if (count > 0)
            {
                this.dispatcher.NotifyWorkItemsQueued(this, count);
            }
        }

        protected abstract void OnExecuteNextWorkItem();

        /// <summary>
        /// Called by the dispatcher; a queue disposed meanwhile runs nothing more.
        /// </summary>
        internal void ExecuteNextWorkItem()
        {
            if (!this.IsDisposed)
            {
                OnExecuteNextWorkItem();
            }
        }

        /// <summary>
        /// The queue's name in trace events and on its failures.
        /// </summary>
        protected virtual string GetDisplayNameForSystraceEvents()
        {
            return GetType().Name;
        }

        internal string DisplayName => GetDisplayNameForSystraceEvents();

        /// <summary>
        /// Hands the failure to the UnhandledException handlers; true when one of them handled it.
        /// </summary>
        protected bool TryReportException(WorkItemExceptionInfo exceptionInfo)
        {
            Validate.IsNotNull(exceptionInfo, nameof(exceptionInfo));

            EventHandler<WorkItemExceptionEventArgs>? handler = this.UnhandledException;
            if (handler is null)
            {
                return false;
            }

            using (WorkItemExceptionEventArgs e = WorkItemExceptionEventArgs.Get(exceptionInfo))
            {
                handler(this, e);
                return e.Handled;
            }
        }
    }
}
