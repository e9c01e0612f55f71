/*
 * Runs tile offsets (Point2Int32) as work items, handing each one to the callback supplied at
 * construction whenever the base WorkItemQueue's dispatcher asks for the next item. Pending
 * offsets sit in a deque guarded by @sync. Every enqueue or change of the prioritization origin
 * only sets isSortingNeeded. The next dequeue then sorts the whole deque once with
 * CompareTileOffsetsByDistance, built from the origin, and takes the front element. The base class
 * is notified of new items after the lock is released, and the callback also runs outside the
 * lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Runtime.CompilerServices;
using System.Threading;
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Memory;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;
using PaintDotNet.Windows;

namespace PaintDotNet.Canvas;

internal sealed class TileCacheWorkItemQueue
    : WorkItemQueue
{
    private readonly Deque<Point2Int32> queue;
    private readonly Action<Point2Int32> workItemAction;

    private readonly Lock @sync = new();

    private Point2Int32 prioritizationOrigin;
    private bool isSortingNeeded;

    public TileCacheWorkItemQueue(Action<Point2Int32> workItemAction)
        : this(WorkItemDispatcher.Default, WorkItemQueuePriority.Normal, workItemAction)
    {
    }

    public TileCacheWorkItemQueue(WorkItemQueuePriority priority, Action<Point2Int32> workItemAction)
        : this(WorkItemDispatcher.Default, priority, workItemAction)
    {
    }

    public TileCacheWorkItemQueue(WorkItemDispatcher dispatcher, Action<Point2Int32> workItemAction)
        : this(dispatcher, WorkItemQueuePriority.Normal, workItemAction)
    {
    }

    public TileCacheWorkItemQueue(WorkItemDispatcher dispatcher, WorkItemQueuePriority priority, Action<Point2Int32> workItemAction)
        : base(dispatcher, priority)
    {
        // The callback is stored for the queue's lifetime and invoked once per dequeued item, so
        // it must exist up front.
        Validate.IsNotNull(workItemAction);

        this.workItemAction = workItemAction;
        this.queue = [];
    }

    public override int WorkItemCount
    {
        get
        {
            if (queue is null)
            {
                return 0;
            }
            else
            {
                using (@sync.EnterScope())
                {
                    if (queue is null)
                    {
                        return 0;
                    }
                    else
                    {
                        return queue.Count;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The origin does not reorder items immediately; it takes effect when the next item is
    /// dequeued.
    /// </summary>
    public void SetPrioritizationOrigin(Point2Int32 value)
    {
        using (@sync.EnterScope())
        {
            this.prioritizationOrigin = value;
            this.isSortingNeeded = true;
        }
    }

    public void Enqueue(Point2Int32 workItem)
    {
        using (@sync.EnterScope())
        {
            queue.Enqueue(workItem);
            this.isSortingNeeded = true;
        }

        // Notification happens after leaving the lock, and a single Enqueue always reports exactly
        // one item.
        NotifyWorkItemsQueued(1);
    }

    public int EnqueueRange<TEnumerable>(TEnumerable workItems)
        where TEnumerable : IEnumerable<Point2Int32>
    {
        return EnqueueRange(workItems, QueueSide.Back);
    }

    public int EnqueueRange<TEnumerable>(TEnumerable workItems, QueueSide queueSide)
        where TEnumerable : IEnumerable<Point2Int32>
    {
        int itemsEnqueued;

        using (@sync.EnterScope())
        {
            // QueueSide only affects where items land before sorting; because the flag is set, the
            // next dequeue re-sorts the whole deque including these items.
            itemsEnqueued = queue.EnqueueRange(workItems, queueSide);
            isSortingNeeded = true;
        }

        // The base class is told how many items were actually added, which may be zero for an
        // empty sequence.
        NotifyWorkItemsQueued(itemsEnqueued);
        return itemsEnqueued;
    }

    protected override void OnExecuteNextWorkItem()
    {
        // A disposed queue does not dequeue, so remaining items stay in the deque.
        if (IsDisposed)
        {
            return;
        }

        Point2Int32 workItem;
        using (@sync.EnterScope())
        {
            // The dispatcher only calls this when the base class believes items are pending, so an
            // empty deque here means the counts have diverged.
            if (!queue.Any())
            {
                throw new InternalErrorException();
            }

            EnsureWorkItemsSortedWhileLocked();

            // After sorting, the front element is the one the comparer ranks first relative to the
            // origin.
            workItem = queue.Dequeue();
        }

        try
        {
            // The callback runs outside the lock, so other threads can enqueue or change the
            // origin while a tile is processed.
            workItemAction.Invoke(workItem);
        }
        catch (Exception ex)
        {
            // If no exception handler accepts the report, the original exception propagates from
            // the dispatcher's call with its stack intact.
            if (!TryReportException(new WorkItemExceptionInfo<Point2Int32>(this, ex, workItem)))
            {
                throw;
            }
        }
    }

    public void Edit(Action editCallback)
    {
        using (@sync.EnterScope())
        {
            editCallback.Invoke();
        }
    }

    private void EnsureWorkItemsSortedWhileLocked()
    {
        if (isSortingNeeded)
        {
            CompareTileOffsetsByDistance comparer = new(prioritizationOrigin);
            // The deque is sorted in place through the wrapper while the lock is held, so no
            // dequeue can observe a half-sorted order.
            ListAlgorithms.SortParallel<Point2Int32, DequeAsListWrapper, CompareTileOffsetsByDistance>(new DequeAsListWrapper(queue), comparer);

            isSortingNeeded = false;
        }
    }

    /// <summary>
    /// Presents the deque as an IList so the list sort can read and swap elements by index. Members
    /// that would change the element count throw NotSupportedException, keeping the deque's size
    /// fixed during the sort.
    /// </summary>
    private struct DequeAsListWrapper
        : IList<Point2Int32>
    {
        private static readonly EqualityComparer<Point2Int32> comparer = EqualityComparer<Point2Int32>.Default;
        private Deque<Point2Int32> deque;

        public DequeAsListWrapper(Deque<Point2Int32> deque)
        {
            this.deque = deque;
        }
        public int IndexOf(Point2Int32 item)
        {
            for (int i = 0, n = deque.Count; i < n; ++i)
            {
                if (comparer.Equals(item, this[i]))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <exception cref="NotSupportedException"></exception>
        public void Insert(int index, Point2Int32 item)
        {
            throw new NotSupportedException();
        }

        /// <exception cref="NotSupportedException"></exception>
        public void RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The sort writes reordered elements back into the deque through this setter.
        /// </summary>
        public Point2Int32 this[int index]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return deque.GetElement(index);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                deque.SetElement(index, value);
            }
        }

        /// <exception cref="NotSupportedException"></exception>
        public void Add(Point2Int32 item)
        {
            throw new NotSupportedException();
        }

        /// <exception cref="NotSupportedException"></exception>
        public void Clear()
        {
            throw new NotSupportedException();
        }

        public bool Contains(Point2Int32 item)
        {
            return IndexOf(item) != -1;
        }

        /// <summary>
        /// Copies go straight to the deque's own CopyTo, in the deque's current element order.
        /// </summary>
        public void CopyTo(Point2Int32[] array, int arrayIndex)
        {
            deque.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return deque.Count;
            }
        }

        public bool IsReadOnly
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return false;
            }
        }

        /// <exception cref="NotSupportedException"></exception>
        public bool Remove(Point2Int32 item)
        {
            throw new NotSupportedException();
        }

        public Deque<Point2Int32>.Enumerator GetEnumerator()
        {
            return deque.GetEnumerator();
        }

        IEnumerator<Point2Int32> IEnumerable<Point2Int32>.GetEnumerator()
        {
            return GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
