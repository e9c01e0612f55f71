using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel; // EditorBrowsable

namespace PaintDotNet
{
    /// <summary>
    /// The typed form of Set: a set of items with no duplicates, in no particular order. As in Set,
    /// adding an item that is already present throws ArgumentException.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Use System.Collections.Generic.HashSet<T> instead")]
    [Serializable]
    public class Set<T>
        : IEnumerable<T>,
          ICloneable
    {
        private HashSet<T> items;

        public Set()
        {
            this.items = new HashSet<T>();
        }

        public Set(IEnumerable<T> items)
            : this()
        {
            foreach (T item in items)
            {
                Add(item);
            }
        }

        public int Count => this.items.Count;

        public void Add(T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            if (!this.items.Add(item))
            {
                throw new ArgumentException("The item is already in the set", nameof(item));
            }
        }

        public bool Contains(T item) => this.items.Contains(item);

        public void Remove(T item) => this.items.Remove(item);

        public T[] ToArray()
        {
            T[] array = new T[this.items.Count];
            this.items.CopyTo(array);
            return array;
        }

        public object Clone()
        {
            // A shallow copy: the items themselves are shared with this set.
            return new Set<T>(this.items);
        }

        public IEnumerator<T> GetEnumerator() => this.items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
