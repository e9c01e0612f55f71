/*
 * Provides a lazy Select projection over an ISnapshottableList. GetSnapshot fetches the source's
 * snapshot each time, but it reuses its cached projected snapshot while the Version numbers match.
 * The projected snapshot stores no results; it runs the selector on the source element each time
 * an index is read.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace PaintDotNet.Collections
{
    internal static class SnapshottableListExtensions
    {
        public static ISnapshottableList<TResult> Select<T, TResult>(
            this ISnapshottableList<T> source,
            Func<T, TResult> selector)
        {
            return new SelectSnapshottableList<T, TResult>(source, selector);
        }

        private sealed class SelectSnapshottableList<T, TResult> : ISnapshottableList<TResult>
        {
            private readonly ISnapshottableList<T> source;
            private readonly Func<T, TResult> selector;
            /// <summary>
            /// The cached projected snapshot, rebuilt whenever the source reports a different
            /// Version.
            /// </summary>
            private IListSnapshot<TResult>? snapshot;

            public SelectSnapshottableList(ISnapshottableList<T> source, Func<T, TResult> selector)
            {
                this.source = source;
                this.selector = selector;
            }

            public IListSnapshot<TResult> GetSnapshot()
            {
                var sourceSnapshot = source.GetSnapshot();

                // When the versions match, the same projected snapshot object is returned, so
                // callers can compare snapshots by reference.
                if (snapshot is null || snapshot.Version != sourceSnapshot.Version)
                {
                    snapshot = new Snapshot(this, sourceSnapshot, selector);
                }

                return snapshot;
            }

            private sealed class Snapshot : IListSnapshot<TResult>
            {
                private readonly SelectSnapshottableList<T, TResult> source;
                private readonly IListSnapshot<T> sourceSnapshot;
                private readonly Func<T, TResult> selector;

                public Snapshot(
                    SelectSnapshottableList<T, TResult> source,
                    IListSnapshot<T> sourceSnapshot,
                    Func<T, TResult> selector)
                {
                    this.source = source;
                    this.sourceSnapshot = sourceSnapshot;
                    this.selector = selector;
                }

                /// <summary>
                /// The selector runs on every access, so reading the same index twice calls it
                /// twice.
                /// </summary>
                public TResult this[int index] => selector(sourceSnapshot[index]);

                public long Version => sourceSnapshot.Version;

                public int Count => sourceSnapshot.Count;

                /// <summary>
                /// True only when both snapshots came from this same Select wrapper instance.
                /// Snapshots from another Select over the same source compare false.
                /// </summary>
                public bool IsFromSameSource(IListSnapshot<TResult> otherSnapshot) =>
                    otherSnapshot is Snapshot otherSelectSnapshot
                    && ReferenceEquals(this.source, otherSelectSnapshot.source);

                public IEnumerator<TResult> GetEnumerator()
                {
                    // Count is read once before the loop. The source snapshot's count does not
                    // change anyway, because the snapshot is fixed.
                    for (int i = 0, count = Count; i < count; ++i)
                    {
                        yield return this[i];
                    }
                }

                IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
            }
        }
    }
}
