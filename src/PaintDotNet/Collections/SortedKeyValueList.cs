using System;
using System.Collections;
using System.Collections.Generic;

namespace PaintDotNet.Collections
{
    /// <summary>
    /// Key/value pairs kept in key order in one list, reached by index as well as by key. A key may
    /// appear more than once; Add puts a pair after those with an equal key. QuantizeDitherEffect
    /// keeps its resumable quantizers in one, keyed by the next row each would produce.
    /// </summary>
    internal sealed class SortedKeyValueList<TKey, TValue>
        : IReadOnlyList<KeyValuePair<TKey, TValue>>
    {
        private readonly List<KeyValuePair<TKey, TValue>> items = new();
        private readonly IComparer<TKey> keyComparer = Comparer<TKey>.Default;

        public int Count => this.items.Count;

        public KeyValuePair<TKey, TValue> this[int index] => this.items[index];

        public void Add(TKey key, TValue value)
        {
            int index = BinarySearchByKey(key);

            if (index < 0)
            {
                index = ~index;
            }

            while (index < this.items.Count && this.keyComparer.Compare(this.items[index].Key, key) == 0)
            {
                ++index;
            }

            this.items.Insert(index, new KeyValuePair<TKey, TValue>(key, value));
        }

        /// <summary>
        /// The index of a pair with this key, or, where none has it, the bitwise complement of the
        /// index at which it would be inserted (as List.BinarySearch answers).
        /// </summary>
        public int BinarySearchByKey(TKey key)
        {
            int lo = 0;
            int hi = this.items.Count - 1;

            while (lo <= hi)
            {
                int mid = lo + ((hi - lo) >> 1);
                int order = this.keyComparer.Compare(this.items[mid].Key, key);

                if (order == 0)
                {
                    return mid;
                }
                else if (order < 0)
                {
                    lo = mid + 1;
                }
                else
                {
                    hi = mid - 1;
                }
            }

            return ~lo;
        }

        public void RemoveAt(int index)
        {
            this.items.RemoveAt(index);
        }

        public void Clear()
        {
            this.items.Clear();
        }

        public IEnumerable<TValue> Values()
        {
            foreach (KeyValuePair<TKey, TValue> item in this.items)
            {
                yield return item.Value;
            }
        }

        public List<KeyValuePair<TKey, TValue>>.Enumerator GetEnumerator()
        {
            return this.items.GetEnumerator();
        }

        IEnumerator<KeyValuePair<TKey, TValue>> IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator()
        {
            return GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
