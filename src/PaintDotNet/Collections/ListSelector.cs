/*
 * Projects a source list through a selector on each read, exposing it as a read-only IList and
 * IReadOnlyList. The indexer is the single path to the selector: IndexOf, CopyTo and the
 * enumerator all read through it. Every mutating member throws NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PaintDotNet.Functional;

namespace PaintDotNet.Collections
{
    /// <summary>
    /// A read-only list that shows each item of the source list through the selector. Nothing is
    /// copied or cached: every read calls the selector on the current source item, so the view
    /// follows changes to the source.
    /// </summary>
    internal sealed class ListSelector<T, TResult, TSelector>
        : IList<TResult>,
          IReadOnlyList<TResult>
        where TSelector : IFunc<T, TResult>
    {
        private readonly IList<T> source;
        /// <summary>
        /// Not readonly, so Invoke on a struct selector runs on this stored value rather than on a
        /// defensive copy.
        /// </summary>
        private TSelector selector;

        public ListSelector(IList<T> source, TSelector selector)
        {
            ArgumentNullException.ThrowIfNull(source);
            this.source = source;
            this.selector = selector;
        }

        public int Count => this.source.Count;

        public bool IsReadOnly => true;

        public TResult this[int index]
        {
            get => this.selector.Invoke(this.source[index]);
            set => throw new NotSupportedException();
        }

        /// <summary>
        /// A linear scan that calls the selector on each item until one matches, using TResult's
        /// default equality. It returns -1 when nothing matches or the source is empty.
        /// </summary>
        public int IndexOf(TResult item)
        {
            EqualityComparer<TResult> comparer = EqualityComparer<TResult>.Default;

            for (int i = 0; i < this.source.Count; ++i)
            {
                if (comparer.Equals(this[i], item))
                {
                    return i;
                }
            }

            return -1;
        }

        public bool Contains(TResult item) => IndexOf(item) >= 0;

        public void CopyTo(TResult[] array, int arrayIndex)
        {
            ArgumentNullException.ThrowIfNull(array);

            // There is no range check beyond the array's own. A destination that is too short
            // throws when a write passes its end, after the earlier items were already written.
            for (int i = 0; i < this.source.Count; ++i)
            {
                array[arrayIndex + i] = this[i];
            }
        }

        public IEnumerator<TResult> GetEnumerator()
        {
            // Count is read on each step and there is no version check, so items added to or
            // removed from the source during enumeration are seen or skipped.
            for (int i = 0; i < this.source.Count; ++i)
            {
                yield return this[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Add(TResult item) => throw new NotSupportedException();

        public void Clear() => throw new NotSupportedException();

        public void Insert(int index, TResult item) => throw new NotSupportedException();

        public bool Remove(TResult item) => throw new NotSupportedException();

        public void RemoveAt(int index) => throw new NotSupportedException();
    }
}
