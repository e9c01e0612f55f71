/*
 * Presents a list of LazyResult entries as a read-only list of their values, mapping each position
 * one to one onto the source. Reads go through the source list on every call, so Count and the
 * items follow later changes to it. Every mutating member throws NotSupportedException. Searches
 * skip entries whose IsValue is false, but the indexer, CopyTo and the enumerator read Value on
 * every entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Functional;

namespace PaintDotNet.Collections
{
    internal sealed class LazyResultList<T>
        : IList<T>,
          IReadOnlyList<T>
    {
        private IList<LazyResult<T>> source;
        /// <summary>
        /// ReadOnlyCollection wraps the same list rather than copying it, so Source shows the
        /// current contents of the source.
        /// </summary>
        private ReadOnlyCollection<LazyResult<T>> sourceRO;

        public ReadOnlyCollection<LazyResult<T>> Source
        {
            get
            {
                return this.sourceRO;
            }
        }

        public LazyResultList(IList<LazyResult<T>> source)
        {
            Validate.IsNotNull(source, nameof(source));

            this.source = source;
            this.sourceRO = new ReadOnlyCollection<LazyResult<T>>(this.source);
        }

        #region IList<T>
        int IList<T>.IndexOf(T item)
        {
            // This is a linear scan that returns the first matching position, so with duplicate
            // values the lowest index wins. Equality uses the stored value's Equals, called with
            // item as its argument.
            for (int i = 0; i < this.source.Count; ++i)
            {
                // Entries without a value are never compared, so they can't match and never turn
                // up as a result.
                if (this.source[i].IsValue)
                {
                    if (this.source[i].Value!.Equals(item))
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

        void IList<T>.Insert(
            int index,
            T item)
        {
            throw new NotSupportedException();
        }

        void IList<T>.RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        public T this[int index]
        {
            // Unlike IndexOf and Contains, this getter doesn't check IsValue, so whatever Value
            // does for an entry without one happens here.
            get => this.source[index].Value!;
            set => throw new NotSupportedException();
        }
        #endregion

        #region ICollection<T>
        void ICollection<T>.Add(T item)
        {
            throw new NotSupportedException();
        }

        void ICollection<T>.Clear()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Contains uses the same scan and value-only rule as IndexOf, returning true exactly where
        /// IndexOf would return an index of zero or more.
        /// </summary>
        bool ICollection<T>.Contains(T item)
        {
            for (int i = 0; i < this.source.Count; ++i)
            {
                if (this.source[i].IsValue)
                {
                    if (this.source[i].Value!.Equals(item))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        void ICollection<T>.CopyTo(
            T[] array,
            int arrayIndex)
        {
            // The array must have room for Count elements starting at arrayIndex, because source
            // element i goes to array[i + arrayIndex].
            for (int i = 0; i < this.source.Count; ++i)
            {
                array[i + arrayIndex] = this.source[i].Value!;
            }
        }

        public int Count => this.source.Count;

        public bool IsReadOnly => true;

        bool ICollection<T>.Remove(T item)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region IEnumerable<T>
        public IEnumerator<T> GetEnumerator()
        {
            // The projection runs as the enumerator advances, so each Value is read when it is
            // reached, not up front.
            return this.source.Select(lr => lr.Value!).GetEnumerator();
        }
        #endregion

        #region IEnumerable
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        #endregion
    }
}
