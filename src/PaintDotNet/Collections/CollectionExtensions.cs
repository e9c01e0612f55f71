/*
 * Extends ICollection<T> with bulk add and remove, a Count-based emptiness check, read-only
 * adapters and trimming of spare capacity. The bulk and trim helpers test the collection's runtime
 * type and use the most specific path they recognize, falling back to a loop over Add or Remove,
 * or to a false result. The read-only adapters return the collection itself only when it already
 * reports being read-only; otherwise they wrap it, and the private set wrapper throws
 * NotSupportedException from every explicitly implemented ICollection or ISet member.
 */
using PaintDotNet.ObjectModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Collections
{
    internal static class CollectionExtensions
    {
        /// <summary>
        /// Uses Count instead of enumerating.
        /// </summary>
        public static bool Any<T>(this ICollection<T> collection) => collection.Count > 0;

        /// <summary>
        /// Restricted to reference types, so null can mean an absent item that is skipped.
        /// </summary>
        internal static void AddIfNotNull<T>(this ICollection<T> collection, T? item)
            where T : class
        {
            if (item is not null)
            {
                collection.Add(item);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            // The type tests live in AddRangeCore, so this inlined entry point stays small.
            collection.AddRangeCore(items);
        }

        private static void AddRangeCore<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            // A custom range-add interface is preferred over List<T>.AddRange, and both are
            // preferred over the element-by-element loop.
            if (collection is ICollectionAddRange<T> icollectionAddRange)
            {
                icollectionAddRange.AddRange(items);
            }
            else if (collection is List<T> list)
            {
                list.AddRange(items);
            }
            else
            {
                foreach (var item in items)
                {
                    collection.Add(item);
                }
            }
        }

        /// <summary>
        /// Adds list[startIndex] through list[startIndex + length - 1]; for example, startIndex 2
        /// and length 3 add items 2, 3 and 4. A length of zero or less adds nothing, and an
        /// out-of-range index fails at the list indexer after the earlier items have already been
        /// added.
        /// </summary>
        internal static void AddRange<T>(
            this ICollection<T> collection,
            IReadOnlyList<T> list,
            int startIndex,
            int length)
        {
            for (int i = startIndex; i < startIndex + length; i++)
            {
                T item = list[i];
                collection.Add(item);
            }
        }

        /// <summary>
        /// Priority 1 makes the compiler pick this span overload over the IEnumerable&lt;T&gt; one
        /// when both apply, such as for a list of params arguments.
        /// </summary>
        [OverloadResolutionPriority(1)]
        internal static void AddRange<T>(
            this ICollection<T> collection,
            params ReadOnlySpan<T> items)
        {
            if (collection is ICollectionAddRangeSpan<T> icollectionAddRangeSpan)
            {
                icollectionAddRangeSpan.AddRange(items);
            }
            else
            {
                foreach (var item in items)
                {
                    collection.Add(item);
                }
            }
        }

        internal static IReadOnlyCollection<T> AsReadOnlyCollection<T>(this ICollection<T> collection)
        {
            // Both tests are needed: a mutable collection that also implements
            // IReadOnlyCollection<T> is still wrapped, and the wrapper exposes no way to change
            // it.
            if (collection.IsReadOnly && collection is IReadOnlyCollection<T> readOnlyCollection)
            {
                return readOnlyCollection;
            }

            return new ReadOnlyCollectionWrapper<T>(collection);
        }

        internal static IReadOnlySet<T> AsReadOnlySet<T>(this ICollection<T> collection)
        {
            if (collection.IsReadOnly && collection is IReadOnlySet<T> readOnlySet)
            {
                return readOnlySet;
            }
            else if (collection is ISet<T> set)
            {
                return set.AsReadOnly();
            }
            else
            {
                return new CollectionAsReadOnlySetWrapper<T>(collection);
            }
        }

        /// <summary>
        /// Returns true only if every item was removed, and &amp;= keeps going after a miss so
        /// every item is still tried; removing {a, x} when x is absent removes a and returns false.
        /// Empty input returns true.
        /// </summary>
        internal static bool RemoveRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            bool allRemoved = true;

            foreach (var item in items)
            {
                allRemoved &= collection.Remove(item);
            }

            return allRemoved;
        }

        [OverloadResolutionPriority(1)]
        internal static bool RemoveRange<T>(
            this ICollection<T> collection,
            params ReadOnlySpan<T> items)
        {
            // Same result rules as the IEnumerable<T> overload.
            bool allRemoved = true;

            foreach (var item in items)
            {
                allRemoved &= collection.Remove(item);
            }

            return allRemoved;
        }

        /// <summary>
        /// Returns true only for the types it recognizes and trims; any other collection is left
        /// untouched and false is returned.
        /// </summary>
        internal static bool TryTrimExcess<T>(this ICollection<T> collection)
        {
            if (collection is ICollectionTrimExcess collectionTrimExcess)
            {
                collectionTrimExcess.TrimExcess();
                return true;
            }
            else if (collection is List<T> list)
            {
                list.TrimExcess();
                return true;
            }
            else if (collection is HashSet<T> hashSet)
            {
                hashSet.TrimExcess();
                return true;
            }
            else if (collection is Queue<T> queue)
            {
                queue.TrimExcess();
                return true;
            }
            else if (collection is Stack<T> stack)
            {
                stack.TrimExcess();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Dictionary-like types are tested first; any other collection of pairs falls through to
        /// the single-type overload, so a List of pairs is still trimmed.
        /// </summary>
        internal static bool TryTrimExcess<TKey, TValue>(this ICollection<KeyValuePair<TKey, TValue>> collection)
        {
            if (collection is Dictionary<TKey, TValue> dictionary)
            {
                dictionary.TrimExcess();
                return true;
            }
            else if (collection is SortedList<TKey, TValue> sortedList)
            {
                sortedList.TrimExcess();
                return true;
            }
            else if (collection is OrderedDictionary<TKey, TValue> orderedDictionary)
            {
                orderedDictionary.TrimExcess();
                return true;
            }
            else
            {
                return collection.TryTrimExcess<KeyValuePair<TKey, TValue>>();
            }
        }

        /// <summary>
        /// Exposes only Count and enumeration, so holders of the wrapper see changes made to the
        /// source but cannot make any themselves.
        /// </summary>
        private sealed class ReadOnlyCollectionWrapper<T>
            : IReadOnlyCollection<T>
        {
            private readonly ICollection<T> collection;

            public ReadOnlyCollectionWrapper(ICollection<T> collection)
            {
                this.collection = collection;
            }

            public int Count => this.collection.Count;

            public IEnumerator<T> GetEnumerator()
            {
                return this.collection.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return this.collection.GetEnumerator();
            }
        }

        /// <summary>
        /// Set view over any collection: Contains goes to the source directly, while subset and
        /// overlap queries go through SetWrapperHelpers with sourceAsHashSet passed by reference,
        /// so a HashSet of the source can be kept between calls.
        /// </summary>
        private sealed class CollectionAsReadOnlySetWrapper<T>
            : IReadOnlySet<T>
            , ISet<T>
        {
            private readonly ICollection<T> source;
            /// <summary>
            /// Starts null and is set only through the by-reference calls into SetWrapperHelpers.
            /// </summary>
            private HashSet<T>? sourceAsHashSet;

            public CollectionAsReadOnlySetWrapper(ICollection<T> source)
            {
                this.source = source;
            }

            public int Count => this.source.Count;

            /// <summary>
            /// Always reports read-only, matching the throwing members below.
            /// </summary>
            public bool IsReadOnly => true;

            /// <summary>
            /// Membership uses the source's own Contains and its equality rules.
            /// </summary>
            public bool Contains(T item)
            {
                return this.source.Contains(item);
            }

            public bool IsProperSubsetOf(IEnumerable<T> other)
            {
                return SetWrapperHelpers.IsProperSubsetOf(this.source, ref this.sourceAsHashSet, other);
            }

            public bool IsProperSupersetOf(IEnumerable<T> other)
            {
                return SetWrapperHelpers.IsProperSupersetOf(this.source, ref this.sourceAsHashSet, other);
            }

            public bool IsSubsetOf(IEnumerable<T> other)
            {
                return SetWrapperHelpers.IsSubsetOf(this.source, ref this.sourceAsHashSet, other);
            }

            public bool IsSupersetOf(IEnumerable<T> other)
            {
                return SetWrapperHelpers.IsSupersetOf(this.source, ref this.sourceAsHashSet, other);
            }

            public bool Overlaps(IEnumerable<T> other)
            {
                return SetWrapperHelpers.Overlaps(this.source, ref this.sourceAsHashSet, other);
            }

            public bool SetEquals(IEnumerable<T> other)
            {
                return SetWrapperHelpers.SetEquals(this.source, ref this.sourceAsHashSet, other);
            }

            public IEnumerator<T> GetEnumerator()
            {
                return this.source.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return ((System.Collections.IEnumerable)this.source).GetEnumerator();
            }

            /// <summary>
            /// Every explicitly implemented ISet&lt;T&gt; and ICollection&lt;T&gt; member, CopyTo
            /// included, throws NotSupportedException.
            /// </summary>
            bool ISet<T>.Add(T item)
            {
                throw new NotSupportedException();
            }

            void ISet<T>.ExceptWith(IEnumerable<T> other)
            {
                throw new NotSupportedException();
            }

            void ISet<T>.IntersectWith(IEnumerable<T> other)
            {
                throw new NotSupportedException();
            }

            void ISet<T>.SymmetricExceptWith(IEnumerable<T> other)
            {
                throw new NotSupportedException();
            }

            void ISet<T>.UnionWith(IEnumerable<T> other)
            {
                throw new NotSupportedException();
            }

            void ICollection<T>.Add(T item)
            {
                throw new NotSupportedException();
            }

            void ICollection<T>.Clear()
            {
                throw new NotSupportedException();
            }

            void ICollection<T>.CopyTo(T[] array, int arrayIndex)
            {
                throw new NotSupportedException();
            }

            bool ICollection<T>.Remove(T item)
            {
                throw new NotSupportedException();
            }
        }
    }
}
