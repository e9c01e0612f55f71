using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace PaintDotNet.Collections
{
    /// <summary>
    /// A thread-safe <see cref="DequeSet{T}"/>: a first-in first-out queue that holds each item at
    /// most once. Every member takes one lock.
    /// </summary>
    internal sealed class ConcurrentDequeSet<T>
        where T : notnull
    {
        private readonly Lock sync = new();
        private readonly DequeSet<T> items;

        public ConcurrentDequeSet()
            : this(null)
        {
        }

        public ConcurrentDequeSet(IEqualityComparer<T>? comparer)
        {
            this.items = new DequeSet<T>(comparer);
        }

        public int Count
        {
            get
            {
                using (this.sync.EnterScope())
                {
                    return this.items.Count;
                }
            }
        }

        /// <summary>
        /// Queues the item at the back unless it is already waiting; returns whether it was added.
        /// </summary>
        public bool TryEnqueue(T item)
        {
            using (this.sync.EnterScope())
            {
                return this.items.Enqueue(item);
            }
        }

        /// <summary>Takes the front item, if there is one.</summary>
        public bool TryDequeue([MaybeNullWhen(false)] out T item)
        {
            using (this.sync.EnterScope())
            {
                if (this.items.Count == 0)
                {
                    item = default;
                    return false;
                }

                item = this.items.Dequeue();
                return true;
            }
        }
    }
}
