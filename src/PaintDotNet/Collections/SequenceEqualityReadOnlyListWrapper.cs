/*
 * Wraps a read-only list so that equality and hashing compare element sequences rather than
 * references. Equals accepts only another wrapper, and both lists must have the same count and
 * equal items at each position. The hash combines the count with each item hashed by this
 * wrapper's comparer. Indexing, Count and enumeration pass straight through to the source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace PaintDotNet.Collections
{
    internal sealed class SequenceEqualityReadOnlyListWrapper<T>
        : IReadOnlyList<T>,
        IEquatable<IReadOnlyList<T>>
    {
        private readonly IReadOnlyList<T> source;
        private readonly IEqualityComparer<T> elementComparer;

        public SequenceEqualityReadOnlyListWrapper(IReadOnlyList<T> list)
            : this(list, EqualityComparer<T>.Default)
        {
        }

        public SequenceEqualityReadOnlyListWrapper(IReadOnlyList<T> list, IEqualityComparer<T> elementComparer)
        {
            this.source = list;
            this.elementComparer = elementComparer;
        }

        public override bool Equals(object? obj)
        {
            return this.Equals(obj as IReadOnlyList<T>);
        }

        public bool Equals(IReadOnlyList<T>? other)
        {
            // A plain list is never equal to the wrapper, even with the same items. This keeps the
            // result the same whichever side calls Equals.
            if (other is not SequenceEqualityReadOnlyListWrapper<T> comparer)
            {
                return false;
            }

            // When the comparers differ, each side's comparer must accept the pair, so a.Equals(b)
            // and b.Equals(a) give the same answer.
            bool sameComparer = ReferenceEquals(this.elementComparer, comparer.elementComparer);

            int count1 = this.source.Count;
            int count2 = comparer.source.Count;

            if (count1 != count2)
            {
                return false;
            }

            for (int i = 0; i < count1; ++i)
            {
                T item1 = this.source[i];
                T item2 = comparer.source[i];

                if (!this.elementComparer.Equals(item1, item2))
                {
                    return false;
                }

                if (!sameComparer && !comparer.elementComparer.Equals(item2, item1))
                {
                    return false;
                }
            }

            return true;
        }

        public override int GetHashCode()
        {
            int count = this.source.Count;
            HashCode hashCode = new HashCode();
            // The count is hashed first, then each item in order, so the same items in a different
            // order usually hash differently.
            hashCode.Add(this.source.Count);

            for (int i = 0; i < count; ++i)
            {
                hashCode.Add(this.source[i], this.elementComparer);
            }

            return hashCode.ToHashCode();
        }

        public IReadOnlyList<T> Source => this.source;

        public int Count => this.source.Count;

        public T this[int index] => this.source[index];

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append('[');

            for (int i = 0, count = this.Count; i < count; ++i)
            {
                if (i != 0)
                {
                    sb.Append(", ");
                }

                // Null items are written as «null», so a list holding 1 and null prints as [1,
                // «null»].
                sb.Append(this[i]?.ToString() ?? "«null»");
            }

            sb.Append(']');
            return sb.ToString();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return this.source.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.source.GetEnumerator();
        }
    }
}
