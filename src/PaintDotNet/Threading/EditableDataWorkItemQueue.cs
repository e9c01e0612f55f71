/*
 * Runs one Action<T> on each queued item, keeping pending items in a Deque guarded by locking on
 * that deque, so callers can reorder or edit them before they run. Producers add items
 * (EnqueueRange can target either end) and then notify the WorkItemQueue base.
 * OnExecuteNextWorkItem takes one item under the lock and runs the action outside it. Edit runs
 * caller code under the same lock, and Sort reorders pending items in place through a list view of
 * the deque.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.Collections;

namespace PaintDotNet.Threading
{
    internal sealed class EditableDataWorkItemQueue<T>
        : WorkItemQueue
    {
        private Collections.Deque<T> queue;
        private Action<T> workItemAction;

        public override int WorkItemCount
        {
            get
            {
                // The null check comes before the lock because locking on a null reference throws.
                if (queue == null)
                {
                    return 0;
                }

                lock (queue)
                {
                    return queue.Count;
                }
            }
        }

        public EditableDataWorkItemQueue(
            Action<T> workItemAction)
            : this(WorkItemDispatcher.Default, WorkItemQueuePriority.Normal, workItemAction)
        {
        }

        public EditableDataWorkItemQueue(
            WorkItemQueuePriority priority,
            Action<T> workItemAction)
            : this(WorkItemDispatcher.Default, priority, workItemAction)
        {
        }

        public EditableDataWorkItemQueue(
            WorkItemDispatcher dispatcher,
            Action<T> workItemAction)
            : this(dispatcher, WorkItemQueuePriority.Normal, workItemAction)
        {
        }

        public EditableDataWorkItemQueue(
            WorkItemDispatcher dispatcher,
            WorkItemQueuePriority priority,
            Action<T> workItemAction)
            : base(dispatcher, priority)
        {
            Diagnostics.Validate.IsNotNull(workItemAction, "workItemAction");

            this.workItemAction = workItemAction;
            this.queue = new Collections.Deque<T>();
        }

        public void Enqueue(T workItem)
        {
            lock (this.queue)
            {
                this.queue.Enqueue(workItem);
            }

            // Notification happens after the lock is released, so whatever the base does in
            // response does not run while the deque is held.
            NotifyWorkItemsQueued(1);
        }

        public int EnqueueRange<TEnumerable>(TEnumerable workItems)
            where TEnumerable : IEnumerable<T>
        {
            return EnqueueRange(workItems, Collections.QueueSide.Back);
        }

        /// <summary>
        /// queueSide picks which end of the deque receives the items. The number actually added is
        /// both notified and returned.
        /// </summary>
        public int EnqueueRange<TEnumerable>(TEnumerable workItems, Collections.QueueSide queueSide)
            where TEnumerable : IEnumerable<T>
        {
            int count;

            lock (this.queue)
            {
                count = this.queue.EnqueueRange(workItems, queueSide);
            }

            NotifyWorkItemsQueued(count);
            return count;
        }

        protected override void OnExecuteNextWorkItem()
        {
            T workItem;

            lock (this.queue)
            {
                // An empty deque here means a call arrived with no announced item waiting, which
                // is raised as an internal error.
                if (!queue.Any())
                {
                    throw new InternalErrorException();
                }

                workItem = queue.Dequeue();
            }

            // The action runs after the lock is released, so a slow action does not hold up
            // Enqueue, Edit, Sort or WorkItemCount on other threads.
            try
            {
                this.workItemAction(workItem);
            }
            catch (Exception ex)
            {
                if (!TryReportException(new WorkItemExceptionInfo<T>(this, ex, workItem)))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// The callback receives no arguments. Holding the lock only keeps this queue's enqueues,
        /// dequeues, counts and sorts on other threads waiting until it returns.
        /// </summary>
        public void Edit(Action editCallback)
        {
            lock (this.queue)
            {
                editCallback();
            }
        }

        public void Sort<TComparer>(TComparer comparer)
            where TComparer : IComparer<T>
        {
            lock (this.queue)
            {
                // The wrapper lets the list sort reach elements by index through GetElement and
                // SetElement, while the lock keeps items from being added or removed as elements
                // move.
                Collections.ListAlgorithms.SortParallel<T, DequeAsListWrapper, TComparer>(new DequeAsListWrapper(this.queue), comparer);
            }
        }

        /// <summary>
        /// Presents the deque as a fixed-length IList&lt;T&gt;. Indexing, searching, copying and
        /// enumerating go straight to the deque, while Add, Insert, Remove, RemoveAt and Clear
        /// throw NotSupportedException. As a struct holding only the deque reference, every copy
        /// works on the same deque.
        /// </summary>
        private struct DequeAsListWrapper
            : IList<T>
        {
            private Collections.Deque<T> deque;

            public DequeAsListWrapper(Collections.Deque<T> deque)
            {
                this.deque = deque;
            }

            /// <summary>
            /// A static field in a generic struct exists once per T, so each element type gets its
            /// own default equality comparer.
            /// </summary>
            private static readonly EqualityComparer<T> comparer = EqualityComparer<T>.Default;

            /// <summary>
            /// Scans linearly from index 0 and returns the first match, or -1 if there is none;
            /// Contains relies on that -1.
            /// </summary>
            public int IndexOf(T item)
            {
                for (int i = 0; i < this.deque.Count; ++i)
                {
                    if (comparer.Equals(item, this[i]))
                    {
                        return i;
                    }
                }

                return -1;
            }

            public void Insert(int index, T item)
            {
                throw new NotSupportedException();
            }

            public void RemoveAt(int index)
            {
                throw new NotSupportedException();
            }

            public T this[int index]
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => this.deque.GetElement(index);

                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                set => this.deque.SetElement(index, value);
            }

            public void Add(T item)
            {
                throw new NotSupportedException();
            }

            public void Clear()
            {
                throw new NotSupportedException();
            }

            public bool Contains(T item)
            {
                return IndexOf(item) != -1;
            }

            public void CopyTo(T[] array, int arrayIndex)
            {
                deque.CopyTo(array, arrayIndex);
            }

            public int Count
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => deque.Count;
            }

            public bool IsReadOnly
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => false;
            }

            public bool Remove(T item)
            {
                throw new NotSupportedException();
            }

            public IEnumerator<T> GetEnumerator()
            {
                return this.deque.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}
