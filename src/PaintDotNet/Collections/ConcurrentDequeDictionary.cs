using System;
using System.Collections.Generic;
using System.Threading;

namespace PaintDotNet.Collections
{
    /// <summary>
    /// A thread-safe dictionary whose keys also wait in a first-in first-out queue, so the oldest
    /// entries can be dropped to bound its size. Every member takes one lock.
    /// </summary>
    internal sealed class ConcurrentDequeDictionary<TKey, TValue>
        where TKey : notnull
    {
        private readonly Lock sync = new();
        private readonly DequeSet<TKey> keys;
        private readonly Dictionary<TKey, TValue> values;

        public ConcurrentDequeDictionary()
            : this(null)
        {
        }

        public ConcurrentDequeDictionary(IEqualityComparer<TKey>? comparer)
        {
            this.keys = new DequeSet<TKey>(comparer);
            this.values = new Dictionary<TKey, TValue>(comparer);
        }

        public int Count
        {
            get
            {
                using (this.sync.EnterScope())
                {
                    return this.values.Count;
                }
            }
        }

        /// <summary>
        /// Returns the value held for the key; otherwise makes one with the factory and queues the
        /// key at the back. The factory runs outside the lock, so two threads may both make a value
        /// for a new key; the first one stored is kept and returned to both.
        /// </summary>
        public TValue GetOrEnqueue(TKey key, Func<TKey, TValue> valueFactory)
        {
            using (this.sync.EnterScope())
            {
                if (this.values.TryGetValue(key, out TValue? existing))
                {
                    return existing;
                }
            }

            TValue created = valueFactory(key);

            using (this.sync.EnterScope())
            {
                if (this.values.TryGetValue(key, out TValue? existing))
                {
                    return existing;
                }

                this.values.Add(key, created);
                this.keys.Enqueue(key);
                return created;
            }
        }

        /// <summary>Removes the oldest entry, if there is one.</summary>
        public bool TryDequeue()
        {
            using (this.sync.EnterScope())
            {
                if (this.keys.Count == 0)
                {
                    return false;
                }

                TKey key = this.keys.Dequeue();
                this.values.Remove(key);
                return true;
            }
        }
    }
}
