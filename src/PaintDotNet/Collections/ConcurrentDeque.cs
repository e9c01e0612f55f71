using System.Collections.Generic;
using System.Threading;

namespace PaintDotNet.Collections
{
    /// <summary>
    /// Implements a thread-safe double-ended queue.
    /// </summary>
    /// <typeparam name="T">The item type.</typeparam>
    public sealed class ConcurrentDeque<T>
        : ITrimExcess
    {
        /// <summary>
        /// Every read and write of deque and freeNodes happens while holding this object, so both
        /// collections change together as one unit.
        /// </summary>
        private object sync;
        private LinkedList<T> deque;
        /// <summary>
        /// Nodes removed by TryDequeue are kept here and reused by later enqueues, so steady
        /// traffic allocates no new nodes. A node here never belongs to deque at the same time.
        /// </summary>
        private SegmentedStack<LinkedListNode<T>> freeNodes;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConcurrentDeque{T}"/> class.
        /// </summary>
        public ConcurrentDeque()
        {
            this.sync = new object();
            this.deque = new LinkedList<T>();
            this.freeNodes = new SegmentedStack<LinkedListNode<T>>();
        }

        /// <summary>
        /// Gets the sync object used for thread safety within this instance.
        /// </summary>
        /// <remarks>
        /// Deadlock detection, if used, should also be performed on this object.
        /// </remarks>
        public object Sync
        {
            get
            {
                return this.sync;
            }
        }

        /// <summary>
        /// Determines whether this queue has any items in it.
        /// </summary>
        /// <returns>True if there are any items in the queue, otherwise false.</returns>
        public bool Any()
        {
            // Count takes the lock on its own, so the result may be out of date by the time the
            // caller acts on it. Use TryDequeue instead of checking Any first.
            return this.Count > 0;
        }

        /// <summary>
        /// Gets the number of items in the queue.
        /// </summary>
        public int Count
        {
            get
            {
                bool lockTaken = false;
                int count;

                try
                {
                    Monitor.Enter(this.sync, ref lockTaken);
                    count = this.deque.Count;
                }

                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(this.sync);
                    }
                }

                return count;
            }
        }

        /// <summary>
        /// Gets a value indicating if the specified item is already in the queue.
        /// </summary>
        /// <param name="item">The item to search for.</param>
        public bool Contains(T item)
        {
            bool lockTaken = false;
            bool contains;

            try
            {
                Monitor.Enter(this.sync, ref lockTaken);
                contains = this.deque.Contains(item);
            }

            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this.sync);
                }
            }

            return contains;
        }

        /// <summary>
        /// Discards any uneeded per-item resources.
        /// </summary>
        /// <remarks>
        /// Call this method after a call to Clear, or after a bunch of lightweight
        /// instantaneous concurrent users have completed. This method will discard
        /// resources that were allocated individually in the Enqueue methods,
        /// for performance reasons. But after all users are finished with the
        /// queue, calling this function will release these free'd resources.
        /// </remarks>
        public void TrimExcess()
        {
            bool lockTaken = false;

            try
            {
                Monitor.Enter(this.sync, ref lockTaken);
                // Only the spare nodes are dropped; items still in the queue are untouched. The
                // next enqueues will allocate new nodes again.
                this.freeNodes.Clear();
            }

            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this.sync);
                }
            }
        }

        /// <summary>
        /// Tries to dequeue an item from the front of the queue.
        /// Returns true if successful, false if the queue is empty.
        /// </summary>
        /// <param name="item">Receives the item that was popped off the queue.</param>
        public bool TryDequeue(out T item)
        {
            return this.TryDequeue(QueueSide.Front, out item);
        }

        /// <summary>
        /// Tries to dequeue an item from the specified side of the queue.
        /// Returns true if successful, false if the queue is empty.
        /// </summary>
        /// <param name="queueSide">The side of the queue to dequeue from.</param>
        /// <param name="item">Receives the item that was popped off the queue.</param>
        public bool TryDequeue(QueueSide queueSide, out T item)
        {
            bool lockTaken = false;
            LinkedListNode<T> itemNode;

            try
            {
                Monitor.Enter(this.sync, ref lockTaken);

                // On an empty queue First and Last are null, so this check must come before the
                // switch reads itemNode.Value.
                if (!this.deque.Any())
                {
                    item = default(T);
                    return false;
                }

                switch (queueSide)
                {
                    case QueueSide.Front:
                        itemNode = this.deque.First;
                        break;

                    case QueueSide.Back:
                        itemNode = this.deque.Last;
                        break;

                    // If the helper throws, these lines never run; they only give the compiler a
                    // definite assignment and return path.
                    default:
                        ExceptionUtil.ThrowInvalidEnumArgumentException(queueSide, "queueSide");
                        item = default(T);
                        return false;
                }

                item = itemNode.Value;
                // Remove must come before Push, since LinkedList refuses to add a node that still
                // belongs to a list, and a reused node must be detached.
                this.deque.Remove(itemNode);
                // Clearing the value before parking the node means the free list holds no
                // reference to a dequeued item, so that item can still be collected.
                itemNode.Value = default(T);
                this.freeNodes.Push(itemNode);
            }

            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this.sync);
                }
            }

            return true;
        }

        /// <summary>
        /// Enqueues the specified item on the back of the queue.
        /// </summary>
        /// <param name="item">Item to push on queue</param>
        /// <remarks>
        /// Note: This function will allocate some resources.
        /// </remarks>
        public void Enqueue(T item)
        {
            this.Enqueue(item, QueueSide.Back);
        }

        /// <summary>
        /// Enqueues the specified items on the specified side of the queue.
        /// </summary>
        /// <param name="item">Item to push on queue</param>
        /// <param name="queueSide">The side of the queue to enqueue on.</param>
        /// <remarks>
        /// Note: This function will allocate some resources.
        /// </remarks>
        public void Enqueue(T item, QueueSide queueSide)
        {
            bool lockTaken = false;

            try
            {
                Monitor.Enter(this.sync, ref lockTaken);
                this.EnqueueWhileLocked(item, queueSide);
            }

            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this.sync);
                }
            }
        }

        /// <summary>
        /// The caller must already hold sync. A node popped from freeNodes is detached and its
        /// value was cleared, so setting Value is enough to reuse it.
        /// </summary>
        private void EnqueueWhileLocked(T item, QueueSide queueSide)
        {
            LinkedListNode<T> itemNode;

            if (this.freeNodes.Any())
            {
                itemNode = this.freeNodes.Pop();
                itemNode.Value = item;
            }
            else
            {
                itemNode = new LinkedListNode<T>(item);
            }

            switch (queueSide)
            {
                case QueueSide.Back:
                    this.deque.AddLast(itemNode);
                    break;

                case QueueSide.Front:
                    this.deque.AddFirst(itemNode);
                    break;

                // Public callers pass through here without checking queueSide, so an undefined
                // enum value reaches this branch. The node has already been taken from freeNodes
                // or newly made, and is then not added to deque.
                default:
                    ExceptionUtil.ThrowInternalErrorException();
                    break;
            }
        }

        /// <summary>
        /// Enqueues the specified items on the back of the queue.
        /// </summary>
        /// <param name="items">Items to push on queue</param>
        /// <returns>The number of items enqueued count.</returns>
        public int EnqueueRange<TEnumerable>(TEnumerable items)
            where TEnumerable : IEnumerable<T>
        {
            return EnqueueRange(items, QueueSide.Back);
        }

        /// <summary>
        /// Enqueues the specified items on the specified side of the queue.
        /// </summary>
        /// <param name="items">Items to enqueue</param>
        /// <param name="queueSide"></param>
        /// <returns>The number of items enqueued</returns>
        /// <remarks>
        /// Items are enqueued in a slighlty mediocre way. Each item might have its own lock.
        /// This makes it so that other threads trying to get a lock in the middle of this call,
        /// will basically "jump the line" and get can get items already enqueued from here.
        /// </remarks>
        public int EnqueueRange<TEnumerable>(TEnumerable items, QueueSide queueSide)
            where TEnumerable : IEnumerable<T>
        {
            // Each item takes and releases the lock separately, so other threads can dequeue or
            // interleave items during the loop. If items throws partway, the earlier items stay
            // enqueued.
            int count = 0;

            foreach (T item in items)
            {
                Enqueue(item, queueSide);
                ++count;
            }

            return count;
        }

        /// <summary>
        /// Enqueues the specified items on the back of the queue. All items are enqueued
        /// atomically.
        /// </summary>
        /// <param name="items">Items to enqueue</param>
        /// <returns>The number of items enqueued</returns>
        public int EnqueueRangeAtomic<TEnumerable>(TEnumerable items)
            where TEnumerable : IEnumerable<T>
        {
            return EnqueueRangeAtomic(items, QueueSide.Back);
        }

        /// <summary>
        /// Enqueues the specified items on the specified side of the queue. All items are
        /// enqueued atomically.
        /// </summary>
        /// <param name="items">Items to enqueue</param>
        /// <param name="queueSide"></param>
        /// <returns>The number of items enqueued</returns>
        public int EnqueueRangeAtomic<TEnumerable>(TEnumerable items, QueueSide queueSide)
            where TEnumerable : IEnumerable<T>
        {
            bool lockTaken = false;
            int count;

            try
            {
                Monitor.Enter(this.sync, ref lockTaken);
                count = 0;

                // The items are enumerated while the lock is held, so a slow or blocking
                // enumerator stalls every other user of this queue. If it throws, the items
                // already added stay in the queue.
                foreach (T item in items)
                {
                    EnqueueWhileLocked(item, queueSide);
                    ++count;
                }
            }

            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this.sync);
                }
            }

            return count;
        }
    }
}
