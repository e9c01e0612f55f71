/*
 * Extension helpers for wet-list snapshots: index checks against WetStartIndex, and a Select that
 * wraps a snapshot in a lazy projection.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace PaintDotNet.Collections
{
    internal static partial class WetListSnapshotExtensions
    {
        public static bool IsDryItem<T>(this IWetListSnapshot<T> snapshot, int index)
        {
            // With WetStartIndex 5, index 4 is dry and index 5 is wet; the index is not
            // range-checked.
            return index < snapshot.WetStartIndex;
        }

        public static bool IsWetItem<T>(this IWetListSnapshot<T> snapshot, int index)
        {
            return index >= snapshot.WetStartIndex;
        }

        public static IWetListSnapshot<TResult> Select<T, TResult>(
            this IWetListSnapshot<T> source,
            Func<T, TResult> selector)
        {
            return new SelectWetListSnapshot<T, TResult>(source, selector);
        }

        /// <summary>
        /// Runs the selector on every indexer read, with no caching, while Version, Count and
        /// WetStartIndex pass straight through from the input.
        /// </summary>
        private sealed class SelectWetListSnapshot<T, TResult>
            : IWetListSnapshot<TResult>
        {
            private readonly IWetListSnapshot<T> input;
            private readonly Func<T, TResult> selector;

            public SelectWetListSnapshot(IWetListSnapshot<T> input, Func<T, TResult> selector)
            {
                this.input = input;
                this.selector = selector;
            }

            public long Version => input.Version;

            public int Count => input.Count;

            public int WetStartIndex => input.WetStartIndex;

            public TResult this[int index] => selector(input[index]);

            /// <summary>
            /// Counts as the same source only when the other is this exact projection type and its
            /// input shares a source; selectors are not compared.
            /// </summary>
            public bool IsFromSameSource(IListSnapshot<TResult> otherSnapshot)
            {
                if (otherSnapshot is not SelectWetListSnapshot<T, TResult> other)
                {
                    return false;
                }
                else
                {
                    return input.IsFromSameSource(other.input);
                }
            }

            public IEnumerator<TResult> GetEnumerator()
            {
                // Count is read again on each pass, and each item comes through the indexer and so
                // through the selector.
                for (int i = 0; i < Count; ++i)
                {
                    yield return this[i];
                }
            }

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }
}
