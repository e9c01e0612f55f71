/*
 * Lazy LINQ-style views over IReadOnlyWetList sources: a running aggregate, projection with or
 * without the index, filtering, null removal and pairing of two lists. Each view does its work
 * when its own GetSnapshot is called. It pulls a fresh snapshot from its source then and does
 * nothing more if the source's Version equals the one it saw last. Items before WetStartIndex are
 * treated as a dry prefix and the rest as a wet tail. The aggregating and filtering views keep
 * their dry results and extend them from the previous WetStartIndex, but rebuild the wet part on
 * every change. Select and Zip only wrap source snapshots and compute elements on each access.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Collections
{
    internal static class ReadOnlyWetListExtensions
    {
        /// <summary>
        /// Produces a running fold: result i is resultSelector applied to the seed after folding
        /// source items 0..i, and the initial seed itself is never emitted. With seed 0,
        /// accumulator (a, x) =&gt; a + x, an identity selector and source [1, 2, 3], the view
        /// reads [1, 3, 6].
        /// </summary>
        public static IReadOnlyWetList<TResult> AggregateSelect<TSource, TAccumulate, TResult>(this IReadOnlyWetList<TSource> wetList, TAccumulate initialSeed, Func<TAccumulate, TSource, TAccumulate> accumulator, Func<TAccumulate, TResult> resultSelector)
        {
            return new AggregateSelectReadOnlyWetList<TSource, TAccumulate, TResult>(wetList, initialSeed, accumulator, resultSelector);
        }

        /// <summary>
        /// Caches results in its own WetList so that dry results are computed once and only the wet
        /// tail is refolded after a source change.
        /// </summary>
        private sealed class AggregateSelectReadOnlyWetList<TSource, TAccumulate, TResult>
            : IReadOnlyWetList<TResult>
        {
            private readonly IReadOnlyWetList<TSource> source;
            private readonly Func<TAccumulate, TSource, TAccumulate> accumulator;
            private readonly Func<TAccumulate, TResult> resultSelector;
            /// <summary>
            /// Source snapshot consumed by the last completed update; while null, the dry loop
            /// starts at index 0.
            /// </summary>
            private IWetListSnapshot<TSource>? sourceSnapshot;
            private readonly WetList<TResult> resultList;
            /// <summary>
            /// Seed after folding the last dry item. It carries over between updates so that new
            /// dry items resume the fold here instead of starting again from the initial seed.
            /// </summary>
            private TAccumulate latestDrySeed;

            public AggregateSelectReadOnlyWetList(IReadOnlyWetList<TSource> source, TAccumulate initialSeed, Func<TAccumulate, TSource, TAccumulate> accumulator, Func<TAccumulate, TResult> resultSelector)
            {
                this.source = source;
                this.accumulator = accumulator;
                this.resultSelector = resultSelector;
                this.resultList = new WetList<TResult>();
                this.latestDrySeed = initialSeed;
            }

            /// <summary>
            /// Update must run first so the result list reflects the source's current snapshot
            /// before it is captured.
            /// </summary>
            public IWetListSnapshot<TResult> GetSnapshot()
            {
                this.Update();
                return this.resultList.GetSnapshot();
            }

            IListSnapshot<TResult> ISnapshottableList<TResult>.GetSnapshot()
            {
                return this.GetSnapshot();
            }

            private void Update()
            {
                IWetListSnapshot<TSource>? oldSourceSnapshot = this.sourceSnapshot;
                IWetListSnapshot<TSource> newSourceSnapshot = this.source.GetSnapshot();

                // An unchanged Version means the source holds the same items, so the cached
                // results stay as they are.
                if (oldSourceSnapshot is not null && oldSourceSnapshot.Version == newSourceSnapshot.Version)
                {
                    return;
                }

                // Wet source items may have changed since the last update, so their results are
                // dropped; dry results are kept and only appended to.
                resultList.ClearWetItems();

                // This exit leaves sourceSnapshot unchanged, so a later non-empty source is
                // measured against the snapshot recorded before this call.
                if (newSourceSnapshot.Count == 0)
                {
                    // nothing to do
                    return;
                }

                // (re)compute the series for the dry items using the latest successful seed
                int oldDryIndex = (oldSourceSnapshot is null) ? 0 : oldSourceSnapshot.WetStartIndex;
                // If the old WetStartIndex was 3 and the new one is 5, only items 3 and 4 are
                // folded into dry results, starting from latestDrySeed.
                int newDryIndex = newSourceSnapshot.WetStartIndex;

                for (int i = oldDryIndex; i < newDryIndex; ++i)
                {
                    TSource sourceItem = newSourceSnapshot[i];
                    TAccumulate nextSeed = accumulator(this.latestDrySeed, sourceItem);
                    TResult resultItem = resultSelector(nextSeed);
                    this.resultList.AddDryItem(resultItem);
                    this.latestDrySeed = nextSeed;
                }

                // The wet fold runs on a local copy of the seed, so latestDrySeed still marks the
                // end of the dry prefix and the next update can resume from it.
                TAccumulate latestWetSeed = this.latestDrySeed;
                for (int i = newSourceSnapshot.WetStartIndex, ii = newSourceSnapshot.Count; i < ii; ++i)
                {
                    TSource sourceItem = newSourceSnapshot[i];
                    TAccumulate nextSeed = accumulator(latestWetSeed, sourceItem);
                    TResult resultItem = resultSelector(nextSeed);
                    this.resultList.AddWetItem(resultItem);
                    latestWetSeed = nextSeed;
                }

                // The new snapshot is recorded only after both loops finish, so the next update
                // measures its dry range from this WetStartIndex.
                this.sourceSnapshot = newSourceSnapshot;
            }
        }

        /// <summary>
        /// Element-wise projection with no caching of results: the selector runs on every indexed
        /// read and during every enumeration.
        /// </summary>
        public static IReadOnlyWetList<TResult> Select<T, TResult>(this IReadOnlyWetList<T> wetList, Func<T, TResult> selector)
        {
            return new SelectReadOnlyWetList<T, TResult>(wetList, selector);
        }

        private sealed class SelectReadOnlyWetList<T, TResult>
            : IReadOnlyWetList<TResult>
        {
            private readonly Func<T, TResult> selector;
            private IWetListSnapshot<T>? sourceSnapshot;
            private readonly IReadOnlyWetList<T> source;

            /// <summary>
            /// Last snapshot handed out. While the source Version stays the same, callers receive
            /// this same object again.
            /// </summary>
            private Snapshot snapshot;

            public SelectReadOnlyWetList(IReadOnlyWetList<T> source, Func<T, TResult> selector)
            {
                this.source = source;
                this.selector = selector;
            }

            public IWetListSnapshot<TResult> GetSnapshot()
            {
                IWetListSnapshot<T>? oldSourceSnapshot = this.sourceSnapshot;
                IWetListSnapshot<T> newSourceSnapshot = this.source.GetSnapshot();

                if (oldSourceSnapshot is not null && oldSourceSnapshot.Version == newSourceSnapshot.Version)
                {
                    return this.snapshot;
                }

                this.sourceSnapshot = newSourceSnapshot;

                this.snapshot = new Snapshot(newSourceSnapshot, this.selector);
                return this.snapshot;
            }

            IListSnapshot<TResult> ISnapshottableList<TResult>.GetSnapshot()
            {
                return this.GetSnapshot();
            }

            /// <summary>
            /// Forwards Version, WetStartIndex and Count to the wrapped source snapshot, so the
            /// projection has the same length, dry/wet split and version as its source.
            /// </summary>
            private sealed class Snapshot
                : IWetListSnapshot<TResult>
            {
                private readonly Func<T, TResult> selector;
                private readonly IWetListSnapshot<T> snapshot;

                public Snapshot(IWetListSnapshot<T> snapshot, Func<T, TResult> selector)
                {
                    this.snapshot = snapshot;
                    this.selector = selector;
                }

                /// <summary>
                /// Results are not stored, so reading the same index twice calls the selector
                /// twice.
                /// </summary>
                public TResult this[int index] => this.selector(this.snapshot[index]);

                public long Version => this.snapshot.Version;

                public int WetStartIndex => this.snapshot.WetStartIndex;

                public int Count => this.snapshot.Count;

                /// <summary>
                /// Matches only another snapshot of this nested type, meaning the same T and
                /// TResult, whose wrapped source snapshots share a source.
                /// </summary>
                public bool IsFromSameSource(IListSnapshot<TResult> otherSnapshot)
                {
                    return otherSnapshot is Snapshot s
                        && this.snapshot.IsFromSameSource(s.snapshot);
                }

                public IEnumerator<TResult> GetEnumerator()
                {
                    foreach (T item in this.snapshot)
                    {
                        yield return this.selector(item);
                    }
                }

                IEnumerator IEnumerable.GetEnumerator()
                {
                    return this.GetEnumerator();
                }
            }
        }

        /// <summary>
        /// Same as Select, except the selector also receives each item's position in the source
        /// snapshot.
        /// </summary>
        public static IReadOnlyWetList<TResult> Select<T, TResult>(this IReadOnlyWetList<T> wetList, Func<T, int, TResult> selector)
        {
            return new SelectWithIndexReadOnlyWetList<T, TResult>(wetList, selector);
        }

        private sealed class SelectWithIndexReadOnlyWetList<T, TResult>
            : IReadOnlyWetList<TResult>
        {
            private readonly Func<T, int, TResult> selector;
            private IWetListSnapshot<T>? sourceSnapshot;
            private readonly IReadOnlyWetList<T> source;

            private Snapshot snapshot;

            public SelectWithIndexReadOnlyWetList(IReadOnlyWetList<T> source, Func<T, int, TResult> selector)
            {
                this.source = source;
                this.selector = selector;
            }

            public IWetListSnapshot<TResult> GetSnapshot()
            {
                IWetListSnapshot<T>? oldSourceSnapshot = this.sourceSnapshot;
                IWetListSnapshot<T> newSourceSnapshot = this.source.GetSnapshot();

                if (oldSourceSnapshot is not null && oldSourceSnapshot.Version == newSourceSnapshot.Version)
                {
                    return this.snapshot;
                }

                this.sourceSnapshot = newSourceSnapshot;

                this.snapshot = new Snapshot(newSourceSnapshot, this.selector);
                return this.snapshot;
            }

            IListSnapshot<TResult> ISnapshottableList<TResult>.GetSnapshot()
            {
                return this.GetSnapshot();
            }

            private sealed class Snapshot
                : IWetListSnapshot<TResult>
            {
                private readonly Func<T, int, TResult> selector;
                private readonly IWetListSnapshot<T> snapshot;

                public Snapshot(IWetListSnapshot<T> snapshot, Func<T, int, TResult> selector)
                {
                    this.snapshot = snapshot;
                    this.selector = selector;
                }

                /// <summary>
                /// The index given to the selector is the position, so equal items at different
                /// positions can project to different results.
                /// </summary>
                public TResult this[int index] => this.selector(this.snapshot[index], index);

                public long Version => this.snapshot.Version;

                public int WetStartIndex => this.snapshot.WetStartIndex;

                public int Count => this.snapshot.Count;

                public bool IsFromSameSource(IListSnapshot<TResult> otherSnapshot)
                {
                    return otherSnapshot is Snapshot s
                        && this.snapshot.IsFromSameSource(s.snapshot);
                }

                public IEnumerator<TResult> GetEnumerator()
                {
                    // Enumerates by position, not with foreach over the source, so that each
                    // item's index can be given to the selector.
                    int count = this.Count;
                    for (int i = 0; i < count; ++i)
                    {
                        yield return this.selector(this.snapshot[i], i);
                    }
                }

                IEnumerator IEnumerable.GetEnumerator()
                {
                    return this.GetEnumerator();
                }
            }
        }

        /// <summary>
        /// Filters by storing the source indexes of matching items. With source [5, 8, 3, 10] and
        /// an even-number predicate, the stored indexes are [1, 3], so filtered item 1 is source
        /// item 3, which is 10.
        /// </summary>
        public static IReadOnlyWetList<T> Where<T>(this IReadOnlyWetList<T> wetList, Predicate<T> predicate)
        {
            return new WhereReadOnlyWetList<T>(wetList, predicate);
        }

        private sealed class WhereReadOnlyWetList<T>
            : IReadOnlyWetList<T>
        {
            private readonly IReadOnlyWetList<T> source;
            private readonly Predicate<T> predicate;
            /// <summary>
            /// Source indexes of matching items. Dry indexes are only appended to, and wet indexes
            /// are rebuilt on every source change.
            /// </summary>
            private readonly WetList<int> indices;

            private IWetListSnapshot<T>? sourceSnapshot;
            /// <summary>
            /// The view keeps its own counter because its length and positions differ from the
            /// source's. It increases by one for each change Update reports, so the first snapshot
            /// has version 1.
            /// </summary>
            private long version;
            private Snapshot? snapshot;

            public WhereReadOnlyWetList(IReadOnlyWetList<T> source, Predicate<T> predicate)
            {
                this.source = source;
                this.predicate = predicate;
                this.indices = new WetList<int>();
            }

            public IWetListSnapshot<T> GetSnapshot()
            {
                if (this.Update())
                {
                    ++this.version;
                    this.snapshot = new Snapshot(this.version, this.sourceSnapshot!, this.indices.GetSnapshot());
                }

                // On the first call sourceSnapshot is null, so Update returns true and snapshot
                // has been set before it is read here.
                return this.snapshot!;
            }

            IListSnapshot<T> ISnapshottableList<T>.GetSnapshot()
            {
                return this.GetSnapshot();
            }

            private bool Update()
            {
                IWetListSnapshot<T>? oldSourceSnapshot = this.sourceSnapshot;
                IWetListSnapshot<T> newSourceSnapshot = this.source.GetSnapshot();

                if (oldSourceSnapshot is not null && oldSourceSnapshot.Version == newSourceSnapshot.Version)
                {
                    return false;
                }

                this.sourceSnapshot = newSourceSnapshot;
                this.indices.ClearWetItems();

                // Only items that became dry since the previous update are tested. Earlier dry
                // matches are already stored in indices.
                int oldDryStartIndex = oldSourceSnapshot is null ? 0 : oldSourceSnapshot.WetStartIndex;
                int newDryStartIndex = newSourceSnapshot.WetStartIndex;

                for (int i = oldDryStartIndex; i < newDryStartIndex; ++i)
                {
                    T item = newSourceSnapshot[i];
                    if (this.predicate(item))
                    {
                        this.indices.AddDryItem(i);
                    }
                }

                // Every wet item is tested again, because wet items may differ from those seen in
                // the previous update.
                for (int i = newSourceSnapshot.WetStartIndex, ii = newSourceSnapshot.Count; i < ii; ++i)
                {
                    T item = newSourceSnapshot[i];
                    if (this.predicate(item))
                    {
                        this.indices.AddWetItem(i);
                    }
                }

                return true;
            }

            private sealed class Snapshot
                : IWetListSnapshot<T>
            {
                private readonly long version;
                private readonly IWetListSnapshot<T> sourceSnapshot;
                private readonly IWetListSnapshot<int> indicesSnapshot;

                public Snapshot(
                    long version,
                    IWetListSnapshot<T> sourceSnapshot,
                    IWetListSnapshot<int> indicesSnapshot)
                {
                    this.version = version;
                    this.sourceSnapshot = sourceSnapshot;
                    this.indicesSnapshot = indicesSnapshot;
                }

                public long Version => this.version;

                public int Count => this.indicesSnapshot.Count;

                /// <summary>
                /// This is the number of matching dry items, so it is also the first filtered
                /// position that is wet. With dry index [1] and wet index [3], it is 1.
                /// </summary>
                public int WetStartIndex => this.indicesSnapshot.WetStartIndex;

                /// <summary>
                /// Two lookups: the filtered position gives a source index, and that index gives
                /// the item.
                /// </summary>
                public T this[int index] => this.sourceSnapshot[this.indicesSnapshot[index]];

                public bool IsFromSameSource(IListSnapshot<T> otherSnapshot)
                {
                    // Both the source and the index list must match, so a snapshot from another
                    // filter over the same source does not count as the same source.
                    return otherSnapshot is Snapshot s
                        && this.sourceSnapshot.IsFromSameSource(s.sourceSnapshot)
                        && this.indicesSnapshot.IsFromSameSource(s.indicesSnapshot);
                }

                public IEnumerator<T> GetEnumerator()
                {
                    int count = this.indicesSnapshot.Count;
                    for (int i = 0; i < count; ++i)
                    {
                        yield return this[i];
                    }
                }

                IEnumerator IEnumerable.GetEnumerator()
                {
                    return this.GetEnumerator();
                }
            }
        }

        /// <summary>
        /// For nullable structs, items without a value are filtered out and the rest are unwrapped,
        /// so positions follow the filtered list.
        /// </summary>
        public static IReadOnlyWetList<T> WhereNotNull<T>(this IReadOnlyWetList<T?> wetList) where T : struct
        {
            return wetList.Where(i => i.HasValue).Select(i => i!.Value);
        }

        /// <summary>
        /// A non-nullable struct list has nothing to remove, so the same instance is returned with
        /// no wrapper.
        /// </summary>
        public static IReadOnlyWetList<T> WhereNotNull<T>(this IReadOnlyWetList<T> wetList) where T : struct
        {
            return wetList;
        }

        /// <summary>
        /// For reference types, T? is only an annotation, so without the extra optional parameter
        /// this signature would clash with the struct overload above. The null-forgiving operator
        /// is backed by the filter, which keeps only non-null items.
        /// </summary>
        public static IReadOnlyWetList<T> WhereNotNull<T>(this IReadOnlyWetList<T?> wetList, object? unused = null) where T : class
        {
            return wetList.Where(i => i is not null)!;
        }

        /// <summary>
        /// Pairs items by position. If the lists hold 5 and 3 items with WetStartIndex 4 and 2, the
        /// result has 3 items and WetStartIndex 2.
        /// </summary>
        public static IReadOnlyWetList<(T1, T2)> Zip<T1, T2>(this IReadOnlyWetList<T1> wetList1, IReadOnlyWetList<T2> wetList2)
        {
            return new ZipReadOnlyWetList<T1, T2>(wetList1, wetList2);
        }

        private sealed class ZipReadOnlyWetList<T1, T2>
            : IReadOnlyWetList<(T1, T2)>
        {
            private readonly IReadOnlyWetList<T1> source1;
            private readonly IReadOnlyWetList<T2> source2;
            private IWetListSnapshot<T1>? source1Snapshot;
            private IWetListSnapshot<T2>? source2Snapshot;
            /// <summary>
            /// Current pair snapshot; it is replaced only when either source's Version changes.
            /// </summary>
            private IWetListSnapshot<(T1, T2)>? snapshot;
            /// <summary>
            /// The view's own version counter, raised once for each rebuilt snapshot.
            /// </summary>
            private long version;

            public ZipReadOnlyWetList(IReadOnlyWetList<T1> source1, IReadOnlyWetList<T2> source2)
            {
                this.source1 = source1;
                this.source2 = source2;
            }

            public IWetListSnapshot<(T1, T2)> GetSnapshot()
            {
                this.Update();
                return this.snapshot!;
            }

            IListSnapshot<(T1, T2)> ISnapshottableList<(T1, T2)>.GetSnapshot()
            {
                return this.GetSnapshot();
            }

            private sealed class Snapshot
                : IWetListSnapshot<(T1, T2)>
            {
                /// <summary>
                /// The owning view, kept only so IsFromSameSource can compare owners by reference.
                /// </summary>
                private readonly ZipReadOnlyWetList<T1, T2> source;
                private readonly long version;
                private readonly IWetListSnapshot<T1> snapshot1;
                private readonly IWetListSnapshot<T2> snapshot2;

                public Snapshot(
                    ZipReadOnlyWetList<T1, T2> source,
                    long version,
                    IWetListSnapshot<T1> snapshot1,
                    IWetListSnapshot<T2> snapshot2)
                {
                    this.source = source;
                    this.version = version;
                    this.snapshot1 = snapshot1;
                    this.snapshot2 = snapshot2;
                }

                public (T1, T2) this[int index] => (this.snapshot1[index], this.snapshot2[index]);

                public long Version => this.version;

                /// <summary>
                /// Positions beyond the shorter list have no partner, so they are cut off.
                /// </summary>
                public int Count => Math.Min(this.snapshot1.Count, this.snapshot2.Count);

                /// <summary>
                /// A pair becomes wet as soon as either of its items is wet.
                /// </summary>
                public int WetStartIndex => Math.Min(this.snapshot1.WetStartIndex, this.snapshot2.WetStartIndex);

                public bool IsFromSameSource(IListSnapshot<(T1, T2)> otherSnapshot)
                {
                    // Unlike the other wrappers, this check asks for the very same zip view, not
                    // for underlying snapshots that share a source.
                    return otherSnapshot is Snapshot s
                        && ReferenceEquals(this.source, s.source);
                }

                public IEnumerator<(T1, T2)> GetEnumerator()
                {
                    int count = this.Count;

                    for (int i = 0; i < count; ++i)
                    {
                        yield return this[i];
                    }
                }

                IEnumerator IEnumerable.GetEnumerator()
                {
                    return this.GetEnumerator();
                }
            }

            private void Update()
            {
                IWetListSnapshot<T1>? oldSource1Snapshot = this.source1Snapshot;
                IWetListSnapshot<T2>? oldSource2Snapshot = this.source2Snapshot;

                IWetListSnapshot<T1> newSource1Snapshot = this.source1.GetSnapshot();
                IWetListSnapshot<T2> newSource2Snapshot = this.source2.GetSnapshot();

                // The snapshot is rebuilt only if there was no earlier snapshot or either source
                // changed.
                if (oldSource1Snapshot is not null
                    && oldSource2Snapshot is not null
                    && oldSource1Snapshot.Version == newSource1Snapshot.Version
                    && oldSource2Snapshot.Version == newSource2Snapshot.Version)
                {
                    return;
                }

                // The version is increased before the snapshot is built, so each rebuilt snapshot
                // carries a new, higher version.
                ++this.version;
                this.snapshot = new Snapshot(this, this.version, newSource1Snapshot, newSource2Snapshot);
                this.source1Snapshot = newSource1Snapshot;
                this.source2Snapshot = newSource2Snapshot;
            }
        }
    }
}
