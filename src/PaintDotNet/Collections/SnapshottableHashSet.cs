/*
 * Keeps an ImmutableHashSet in a single field and exposes it as a mutable set. Each mutation
 * replaces the field, so a set returned by GetSnapshot never changes afterwards. The query and
 * set-comparison methods simply delegate to the current snapshot.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Collections
{
    internal sealed class SnapshottableHashSet<T>
        : ISet<T>, ISetView<T>, IToImmutableHashSet<T>
    {
        /// <summary>
        /// Replaced on every mutation. Instances that were handed out earlier are never altered.
        /// </summary>
        private ImmutableHashSet<T> snapshot;

        public SnapshottableHashSet()
        {
            snapshot = ImmutableHashSet<T>.Empty;
        }

        public SnapshottableHashSet(IEqualityComparer<T> comparer)
        {
            snapshot = ImmutableHashSet.Create(comparer);
        }

        /// <summary>
        /// Stores the given set as is, so this instance takes on its comparer.
        /// </summary>
        public SnapshottableHashSet(ImmutableHashSet<T> items)
        {
            snapshot = items;
        }

        public int Count => snapshot.Count;

        public bool IsEmpty => snapshot.IsEmpty;

        bool ICollection<T>.IsReadOnly => false;

        public IEqualityComparer<T> Comparer => snapshot.KeyComparer;

        /// <summary>
        /// ImmutableHashSet.Add returns a set rather than a flag, so whether the item was new is
        /// inferred from the count. For example, with {1}, Add(1) leaves the count at 1 and returns
        /// false.
        /// </summary>
        public bool Add(T item)
        {
            int oldCount = snapshot.Count;
            snapshot = snapshot.Add(item);
            return oldCount != snapshot.Count;
        }

        void ICollection<T>.Add(T item)
        {
            Add(item);
        }

        public bool Any()
        {
            return !IsEmpty;
        }

        public void Clear()
        {
            snapshot = snapshot.Clear();
        }

        public bool Contains(T item)
        {
            return snapshot.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            ((ISet<T>)snapshot).CopyTo(array, arrayIndex);
        }

        public void ExceptWith(IEnumerable<T> items)
        {
            // Except on an empty set always yields an empty set, so the items are not enumerated.
            if (!snapshot.IsEmpty)
            {
                snapshot = snapshot.Except(items);
            }
        }

        public ImmutableHashSet<T> GetSnapshot()
        {
            return snapshot;
        }

        ImmutableHashSet<T> IToImmutableHashSet<T>.ToImmutableHashSet()
        {
            return GetSnapshot();
        }

        public void IntersectWith(IEnumerable<T> items)
        {
            // The intersection with an empty set is empty, so the guard skips enumerating items.
            if (!snapshot.IsEmpty)
            {
                snapshot = snapshot.Intersect(items);
            }
        }

        public bool IsProperSubsetOf(IEnumerable<T> items)
        {
            return snapshot.IsProperSubsetOf(items);
        }

        public bool IsProperSupersetOf(IEnumerable<T> items)
        {
            return snapshot.IsProperSupersetOf(items);
        }

        public bool IsSubsetOf(IEnumerable<T> items)
        {
            return snapshot.IsSubsetOf(items);
        }

        public bool IsSupersetOf(IEnumerable<T> items)
        {
            return snapshot.IsSupersetOf(items);
        }

        public bool Overlaps(IEnumerable<T> items)
        {
            return snapshot.Overlaps(items);
        }

        public bool Remove(T item)
        {
            // Uses the same count comparison as Add: the result is false when the item was absent.
            int oldCount = snapshot.Count;
            snapshot = snapshot.Remove(item);
            return oldCount != snapshot.Count;
        }

        public bool SetEquals(IEnumerable<T> items)
        {
            return snapshot.SetEquals(items);
        }

        public void SymmetricExceptWith(IEnumerable<T> items)
        {
            // This call has no emptiness guard, because an empty set can still gain items from a
            // symmetric difference.
            snapshot = snapshot.SymmetricExcept(items);
        }

        public bool TryGetValue(T equalValue, [MaybeNullWhen(false)] out T actualValue)
        {
            // actualValue is the element as stored, which can differ from equalValue under a
            // non-default comparer.
            return snapshot.TryGetValue(equalValue, out actualValue);
        }

        public void UnionWith(IEnumerable<T> items)
        {
            // Adds every item not already present according to the set's comparer.
            snapshot = snapshot.Union(items);
        }

        public ImmutableHashSet<T>.Enumerator GetEnumerator()
        {
            return snapshot.GetEnumerator();
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
