using PaintDotNet.Diagnostics;
using PaintDotNet.Threading;
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace PaintDotNet.Effects
{
    /// <summary>
    /// Runs an effect renderer's tile work items on a dispatcher's threads, no more than
    /// maxThreadCount of them at once (1 makes the tiles render one after the other); Join waits
    /// until every item queued so far has run.
    /// </summary>
    internal sealed class EffectRendererWorkItemQueue
        : WorkItemQueue
    {
        private readonly ConcurrentQueue<Action> queue = new();
        private readonly SemaphoreSlim concurrencyLimiter;
        private readonly object countSync = new();
        private int outstandingCount;

        public EffectRendererWorkItemQueue(WorkItemDispatcher dispatcher, WorkItemQueuePriority priority, int maxThreadCount)
            : base(dispatcher, priority)
        {
            if (maxThreadCount < 1)
            {
                ExceptionUtil.ThrowArgumentOutOfRangeException(nameof(maxThreadCount));
            }

            this.concurrencyLimiter = new SemaphoreSlim(maxThreadCount, maxThreadCount);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.concurrencyLimiter.Dispose();
            }

            base.Dispose(disposing);
        }

        public override int WorkItemCount => this.queue.Count;

        public void Enqueue(Action workItem)
        {
            Validate.IsNotNull(workItem, nameof(workItem));

            lock (this.countSync)
            {
                ++this.outstandingCount;
            }

            this.queue.Enqueue(workItem);
            NotifyWorkItemsQueued(1);
        }

        /// <summary>
        /// Blocks until every queued item has finished running.
        /// </summary>
        public void Join()
        {
            lock (this.countSync)
            {
                while (this.outstandingCount > 0)
                {
                    Monitor.Wait(this.countSync);
                }
            }
        }

        protected override void OnExecuteNextWorkItem()
        {
            // The dispatcher calls this once for each notified item.
            if (!this.queue.TryDequeue(out Action? workItem))
            {
                throw new InternalErrorException();
            }

            this.concurrencyLimiter.Wait();
            try
            {
                workItem.Invoke();
            }
            catch (Exception ex)
            {
                if (!TryReportException(new WorkItemExceptionInfo<Action>(this, ex, workItem)))
                {
                    throw;
                }
            }
            finally
            {
                this.concurrencyLimiter.Release();

                lock (this.countSync)
                {
                    --this.outstandingCount;
                    if (this.outstandingCount == 0)
                    {
                        Monitor.PulseAll(this.countSync);
                    }
                }
            }
        }
    }
}
