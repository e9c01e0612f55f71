using PaintDotNet.Diagnostics;
using System;
using System.Collections.Generic;
using System.Threading;

namespace PaintDotNet.Threading
{
    /// <summary>
    /// Runs the items of work-item queues on a pool of background threads (at most
    /// <see cref="MaxThreadCount"/>, started as work arrives). Each notified item is one call of its
    /// queue's OnExecuteNextWorkItem; items of a higher-priority queue are taken first, and items
    /// of equal priority in the order they were notified.
    /// </summary>
    internal sealed class WorkItemDispatcher
    {
        private static readonly Lazy<WorkItemDispatcher> defaultInstance = new(
            () => new WorkItemDispatcher(nameof(WorkItemDispatcher) + "." + nameof(Default), Environment.ProcessorCount),
            LazyThreadSafetyMode.ExecutionAndPublication);

        /// <summary>
        /// The shared dispatcher, with one thread for each processor.
        /// </summary>
        public static WorkItemDispatcher Default => defaultInstance.Value;

        private readonly string name;
        private readonly int maxThreadCount;
        private readonly object sync = new();
        private readonly Queue<WorkItemQueue>[] pendingByPriority;
        private readonly ActionWorkItemQueue?[] actionQueues;
        private int pendingCount;
        private int threadCount;
        private int waitingThreadCount;

        public WorkItemDispatcher(string name, int maxThreadCount)
        {
            Validate.IsNotNull(name, nameof(name));

            if (maxThreadCount < 1)
            {
                ExceptionUtil.ThrowArgumentOutOfRangeException(nameof(maxThreadCount));
            }

            this.name = name;
            this.maxThreadCount = maxThreadCount;

            int priorityCount = (int)WorkItemQueuePriority.Lowest + 1;
            this.pendingByPriority = new Queue<WorkItemQueue>[priorityCount];
            for (int i = 0; i < priorityCount; ++i)
            {
                this.pendingByPriority[i] = new Queue<WorkItemQueue>();
            }

            this.actionQueues = new ActionWorkItemQueue?[priorityCount];
        }

        public int MaxThreadCount => this.maxThreadCount;

        /// <summary>
        /// Runs <paramref name="action"/> on a worker thread; actions queued at one priority start
        /// in the order they were queued.
        /// </summary>
        public void Enqueue(Action action, WorkItemQueuePriority priority)
        {
            ActionWorkItemQueue queue;

            lock (this.sync)
            {
                queue = this.actionQueues[(int)priority] ??= new ActionWorkItemQueue(this, priority);
            }

            queue.Enqueue(action);
        }

        /// <summary>
        /// Queues each item, in order, to be handed to <paramref name="workItemAction"/>.
        /// </summary>
        public void EnqueueStream<T>(IEnumerable<T> workItems, Action<T> workItemAction, WorkItemQueuePriority priority)
        {
            Validate.Begin()
                    .IsNotNull(workItems, nameof(workItems))
                    .IsNotNull(workItemAction, nameof(workItemAction))
                    .Check();

            var queue = new DataWorkItemQueue<T>(this, priority, workItemAction);
            queue.EnqueueRange(workItems);
        }

        /// <summary>
        /// Returns a function that queues its argument to be handed to
        /// <paramref name="workItemAction"/>, all through one queue.
        /// </summary>
        public Action<T> CreateStream<T>(Action<T> workItemAction, WorkItemQueuePriority priority)
        {
            var queue = new DataWorkItemQueue<T>(this, priority, workItemAction);
            return queue.Enqueue;
        }

        internal void NotifyWorkItemsQueued(WorkItemQueue queue, int count)
        {
            int threadsToStart;
            int firstNewThreadNumber;

            lock (this.sync)
            {
                Queue<WorkItemQueue> pending = this.pendingByPriority[(int)queue.Priority];
                for (int i = 0; i < count; ++i)
                {
                    pending.Enqueue(queue);
                }

                this.pendingCount += count;

                // Waiting threads take what they can; new threads are started for the rest, up to
                // the limit.
                for (int i = 0; i < Math.Min(count, this.waitingThreadCount); ++i)
                {
                    Monitor.Pulse(this.sync);
                }

                int uncovered = this.pendingCount - this.waitingThreadCount;
                threadsToStart = Math.Clamp(uncovered, 0, this.maxThreadCount - this.threadCount);
                firstNewThreadNumber = this.threadCount + 1;
                this.threadCount += threadsToStart;
            }

            for (int i = 0; i < threadsToStart; ++i)
            {
                var thread = new Thread(ThreadProc);
                thread.IsBackground = true;
                thread.Name = this.name + " #" + (firstNewThreadNumber + i).ToString();
                thread.Start();
            }
        }

        private WorkItemQueue TakeNext()
        {
            foreach (Queue<WorkItemQueue> pending in this.pendingByPriority)
            {
                if (pending.Count > 0)
                {
                    --this.pendingCount;
                    return pending.Dequeue();
                }
            }

            throw new InternalErrorException();
        }

        /// <summary>
        /// A work item's exception that its queue did not report and handle ends the worker, as
        /// it would any thread.
        /// </summary>
        private void ThreadProc()
        {
            while (true)
            {
                WorkItemQueue queue;

                lock (this.sync)
                {
                    while (this.pendingCount == 0)
                    {
                        ++this.waitingThreadCount;
                        try
                        {
                            Monitor.Wait(this.sync);
                        }
                        finally
                        {
                            --this.waitingThreadCount;
                        }
                    }

                    queue = TakeNext();
                }

                queue.ExecuteNextWorkItem();
            }
        }
    }
}
