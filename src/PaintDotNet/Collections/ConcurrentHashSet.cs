using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace PaintDotNet.Collections
{
    /// <summary>
    /// A set that several threads may read and change at once.
    /// </summary>
    internal sealed class ConcurrentHashSet<T>
        : IEnumerable<T>
        where T : notnull
    {
        private readonly ConcurrentDictionary<T, byte> items = new();

        public int Count => this.items.Count;

        /// <summary>
        /// False when the item was already in the set.
        /// </summary>
        public bool Add(T item) => this.items.TryAdd(item, 0);

        public bool Contains(T item) => this.items.ContainsKey(item);

        /// <summary>
        /// False when the item was not in the set.
        /// </summary>
        public bool Remove(T item) => this.items.TryRemove(item, out _);

        public IEnumerator<T> GetEnumerator() => this.items.Keys.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
