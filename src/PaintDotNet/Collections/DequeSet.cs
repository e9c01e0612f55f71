using System;
using System.Collections;
using System.Collections.Generic;

namespace PaintDotNet.Collections
{
    /// <summary>
    /// A deque that holds each item at most once: queuing an item that is already waiting leaves
    /// it where it is. Dequeue takes from the front. Not thread-safe.
    /// </summary>
    internal sealed partial class DequeSet<T>
        : IEnumerable<T>,
          IReadOnlyCollection<T>
        where T : notnull
    {
        private readonly LinkedList<T> order = new();
        private readonly Dictionary<T, LinkedListNode<T>> nodes;

        public DequeSet()
            : this(null)
        {
        }

        public DequeSet(IEqualityComparer<T>? comparer)
        {
            this.nodes = new Dictionary<T, LinkedListNode<T>>(comparer);
        }

        public int Count => this.nodes.Count;

        /// <summary>
        /// Adds the item at the back unless it is already queued; returns whether it was added.
        /// </summary>
        public bool Enqueue(T item) => EnqueueBack(item);

        /// <summary>Removes and returns the front item; throws when the set is empty.</summary>
        public T Dequeue()
        {
            LinkedListNode<T> first = this.order.First ?? throw new InvalidOperationException("The deque set is empty");
            this.order.RemoveFirst();
            this.nodes.Remove(first.Value);
            return first.Value;
        }

        public IEnumerator<T> GetEnumerator() => this.order.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private bool EnqueueBack(T item)
        {
            if (this.nodes.ContainsKey(item))
            {
                return false;
            }

            this.nodes.Add(item, this.order.AddLast(item));
            return true;
        }

        private bool EnqueueFront(T item)
        {
            if (this.nodes.ContainsKey(item))
            {
                return false;
            }

            this.nodes.Add(item, this.order.AddFirst(item));
            return true;
        }
    }
}
