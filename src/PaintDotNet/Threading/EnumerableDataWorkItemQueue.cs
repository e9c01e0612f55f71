using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using PaintDotNet.Diagnostics;
using PaintDotNet.SystemLayer.Threading;

namespace PaintDotNet.Threading
{
    /// <summary>
    /// Pulls items lazily from a sequence, keeping about one to two items per processor buffered.
    /// Join waits until every item has run.
    /// </summary>
    internal sealed class EnumerableDataWorkItemQueue<T>
        : WorkItemQueue
    {
        /// <summary>
        /// The lock is dropped after every fourth item pulled, so a slow sequence does not hold it
        /// for the whole refill.
        /// </summary>
        private const int enqueueBatchSize = 4; 
        private CriticalSection sync = new Win32CriticalSection(0);

        private ManualResetEvent finishedEvent = new ManualResetEvent(false);
        private ConcurrentQueue<T> queue = new ConcurrentQueue<T>();
        private IEnumerable<T> workItems;
        private Action<T> workItemAction;
        private Action<T> workItemFinishedCallback;
        private readonly ProtectedRegion joinBlockingRegion = new ProtectedRegion(
            nameof(EnumerableDataWorkItemQueue<T>) + "::JoinBlocking",
            ProtectedRegionOptions.FlowToWorkItem);
        private int workItemsCompleted;
        private IEnumerator<T> workItemsEnum;

        private int queueCountLowerThreshold;
        private int queueCountUpperThreshold;
        // This field is only maintained during dequeue/enqueue operations,
        // because there can be an inconsistency between the sum of the
        // queue + workItemsEnum states when these are atomically accessible.
        // They are NOT atomically accessible because WorkItemsEnum
        // can be waiting on IO or whatever, and we don't want to require a
        // lock on `this` to access that state via. WorkItemCount.
        private int queueCount;

        public override int WorkItemCount
        {
            get
            {
                // consecutive dequeues do not touch workItemsEnum (therefore no lock)
                int qc = queue.Count;
                // A non-empty buffer is enough for the dispatcher, so this path skips the lock.
                if (qc > 0)
                {
                    return qc;
                }

                using (sync.UseLock())
                {
                    if (workItemsEnum == null)
                    {
                        // very rare case that workItemCount is > 0 but the queue count is zero
                        return Volatile.Read(in queueCount);
                    }

                    // Can't get accurate count:
                    // it could be any number in the queue, plus 0 or 1 from workItemsEnum
                    return 1;
                }
            }
        }

        public EnumerableDataWorkItemQueue(
            WorkItemDispatcher dispatcher,
            WorkItemQueuePriority priority,
            IEnumerable<T> workItems,
            Action<T> workItemAction,
            Action<T> workItemFinishedCallback,
            EventHandler<WorkItemExceptionEventArgs> unhandledExceptionHandler)
            : base(dispatcher, priority)
        {
            Validate.Begin()
                .IsNotNull(workItems, nameof(workItems))
                .IsNotNull(workItemAction, nameof(workItemAction))
                .Check();

            this.workItems = workItems;
            this.workItemAction = workItemAction;
            this.workItemFinishedCallback = workItemFinishedCallback;

            if (unhandledExceptionHandler is not null)
            {
                this.UnhandledException += unhandledExceptionHandler;
            }

            // On 8 processors the buffer is topped up once it falls below 8 and filled until it
            // holds 16.
            this.queueCountLowerThreshold = Environment.ProcessorCount;
            this.queueCountUpperThreshold = 2 * this.queueCountLowerThreshold;

            // Invariant: workItemEnum is always allocated unless it has been enumerated
            // To maintain this invariant, we move it to a class field and immediately
            // call GetEnumerator().
            this.workItemsEnum = this.workItems.GetEnumerator();

            // Signal that something is available to dispatch,
            // so just 1 instead of the full number of worker threads
            // since we're going to immediately pump out a bunch of work
            NotifyWorkItemsQueued(1);
        }

        /// <summary>
        /// Waits until all enqueued items to be processed.
        /// </summary>
        public void Join()
        {
            Join(WaitType.Default);
        }

        public void Join(WaitType waitType)
        {
            switch (waitType)
            {
                case WaitType.Default:
                case WaitType.Blocking:
                    JoinBlocking();
                    break;

                case WaitType.Pumping:
                    JoinPumping();
                    break;

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(waitType, nameof(waitType));
            }
        }

        private void JoinBlocking()
        {
            using (ProtectedRegion.EnterScope region = this.joinBlockingRegion.UseEnterScope())
            {
                JoinWhileExecutingWorkItems();
            }
        }

        private void JoinPumping()
        {
            JoinWhileExecutingWorkItems();
        }

        /// <summary>
        /// The joining thread runs items itself rather than only waiting. It blocks on the event
        /// only once nothing is left to dequeue or pull.
        /// </summary>
        private void JoinWhileExecutingWorkItems()
        {
            while (true)
            {
                if (!finishedEvent.WaitOne(0))
                {
                    if (TryExecuteOrEnqueueNextWorkItem())
                    {
                        continue;
                    }
                    else
                    {
                        finishedEvent.WaitOne();
                    }
                }

                break;
            }
        }

        /// <summary>
        /// The result is dropped: a worker woken with nothing to do simply returns.
        /// </summary>
        protected override void OnExecuteNextWorkItem()
        {
            _ = TryExecuteOrEnqueueNextWorkItem();
        }

        private bool TryExecuteOrEnqueueNextWorkItem()
        {
            bool saturated = false;
            bool setFinished = false;

            try
            {
                if (this.queue.TryDequeue(out T workItem))
                {
                    saturated = true;
                    try
                    {
                        this.workItemAction(workItem);
                        if (this.workItemFinishedCallback != null)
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
                    finally
                    {
                        Interlocked.Increment(ref this.workItemsCompleted);

                        // The item that brings the count to zero sets finished, but only once the
                        // sequence is used up; otherwise more items may still come.
                        if (Interlocked.Decrement(ref this.queueCount) == 0)
                        {
                            using (sync.UseLock())
                            {
                                // if enumerator is empty, then this work item queue forever more will be empty
                                // and we can signal completion.
                                if (this.workItemsEnum is null)
                                {
                                    setFinished = true;
                                }
                            }
                        }
                    }
                }

                // Enqueue more work items if the dispatcher is running out
                bool csEntered = false;
                try
                {
                    sync.Enter(ref csEntered);

                    if ((this.workItemsEnum is not null) &&
                         this.queue.Count < this.queueCountLowerThreshold)
                    {
                        int i = 0;

                        // Between batches the lock may be released, so the loop re-enters it and
                        // checks again whether another thread already used up the sequence.
                        while (this.queue.Count < this.queueCountUpperThreshold)
                        {
                            sync.EnsureEntered(ref csEntered);

                            if (this.workItemsEnum is null)
                            {
                                // quit now
                                break;
                            }

                            bool result = this.workItemsEnum.MoveNext();

                            if (result)
                            {
                                T item = this.workItemsEnum.Current;

                                // The count is raised before the item is enqueued, so a worker
                                // finishing it cannot see zero and finish too early.
                                Interlocked.Increment(ref this.queueCount);
                                this.queue.Enqueue(item);
                                ++i;

                                if (i % enqueueBatchSize == 0)
                                {
                                    sync.Exit(ref csEntered);
                                }

                                saturated = true;
                                NotifyWorkItemsQueued(1);
                            }
                            else
                            {
                                DisposableUtil.Free(ref this.workItemsEnum);
                                // Items still running will set finished when the last one is done;
                                // only a zero count lets this thread set it.
                                if (Volatile.Read(in queueCount) != 0)
                                {
                                    break;
                                }
                                else
                                {
                                    setFinished = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                finally
                {
                    sync.EnsureExited(ref csEntered);
                }
            }
            finally
            {
                // Setting the event in finally means Join is released even when the action threw
                // and the exception was rethrown.
                if (setFinished)
                {
                    this.finishedEvent.Set();
                }
            }

            return saturated;
        }
    }
}
