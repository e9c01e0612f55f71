/*
 * Provides key-scoped walks over a multi-dictionary snapshot whose entries sit at integer indices,
 * split at WetStartIndex into a lower "dry" part and a higher "wet" part. The four combined Try
 * methods join the two parts into one ordered sequence. A forward walk runs through the key's dry
 * entries and then jumps to its first wet entry. A reverse walk runs through the wet entries and
 * then jumps to the key's last dry entry. Twelve factory methods wrap the snapshot and key in a
 * readonly struct enumerable, which hands out a mutable struct enumerator that keeps only the
 * current index, starting at -1. Six enumerator kinds yield values read through the snapshot's
 * indexer and six yield the indices themselves, each going forward or in reverse over the dry
 * part, the wet part or both.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace PaintDotNet.Collections
{
    /// <summary>
    /// Every nested type is a struct. Enumerating with foreach binds to the public struct-returning
    /// GetEnumerator, so this code creates no heap object for the walk. Going through
    /// IEnumerable&lt;T&gt; or IEnumerable instead boxes the enumerator.
    /// </summary>
    internal static class WetMultiDictionarySnapshotExtensions
    {
        /// <summary>
        /// Combined forward walk: the key's dry indices in ascending order followed by its wet
        /// ones. The key is not checked here; if the first lookup in MoveNext finds nothing, the
        /// sequence is simply empty.
        /// </summary>
        public static ValueEnumerable<TKey, TValue> GetValuesForKey<TKey, TValue>(this IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key) => new ValueEnumerable<TKey, TValue>(snapshot, key);
        /// <summary>
        /// Dry part only. The enumerator chains TryGetFirstIndexForKeyDry and
        /// TryGetNextIndexForKeyDry directly, without the WetStartIndex test that the combined walk
        /// applies.
        /// </summary>
        public static DryValueEnumerable<TKey, TValue> GetValuesForKeyDry<TKey, TValue>(this IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key) => new DryValueEnumerable<TKey, TValue>(snapshot, key);
        /// <summary>
        /// Wet part only, through the wet First and Next lookups.
        /// </summary>
        public static WetValueEnumerable<TKey, TValue> GetValuesForKeyWet<TKey, TValue>(this IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key) => new WetValueEnumerable<TKey, TValue>(snapshot, key);
        /// <summary>
        /// Reverse of GetValuesForKey: the key's wet entries from the highest index down, then its
        /// dry entries from the highest down.
        /// </summary>
        public static ReverseValueEnumerable<TKey, TValue> GetValuesForKeyReverse<TKey, TValue>(this IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key) => new ReverseValueEnumerable<TKey, TValue>(snapshot, key);
        /// <summary>
        /// Dry part only, going down from TryGetLastIndexForKeyDry.
        /// </summary>
        public static ReverseDryValueEnumerable<TKey, TValue> GetValuesForKeyDryReverse<TKey, TValue>(this IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key) => new ReverseDryValueEnumerable<TKey, TValue>(snapshot, key);
        /// <summary>
        /// Wet part only, going down from TryGetLastIndexForKeyWet.
        /// </summary>
        public static ReverseWetValueEnumerable<TKey, TValue> GetValuesForKeyWetReverse<TKey, TValue>(this IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key) => new ReverseWetValueEnumerable<TKey, TValue>(snapshot, key);

        /// <summary>
        /// Same walks as the value methods above, but Current yields the snapshot index itself.
        /// Callers can then read both Key and Value through the indexer, or compare positions
        /// against WetStartIndex.
        /// </summary>
        public static IndexEnumerable<TKey, TValue> GetIndicesForKey<TKey, TValue>(this IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key) => new IndexEnumerable<TKey, TValue>(snapshot, key);
        /// <summary>
        /// Dry-only forward index walk, with no boundary test on the results.
        /// </summary>
        public static DryIndexEnumerable<TKey, TValue> GetIndicesForKeyDry<TKey, TValue>(this IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key) => new DryIndexEnumerable<TKey, TValue>(snapshot, key);
        /// <summary>
        /// Wet-only forward index walk.
        /// </summary>
        public static WetIndexEnumerable<TKey, TValue> GetIndicesForKeyWet<TKey, TValue>(this IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key) => new WetIndexEnumerable<TKey, TValue>(snapshot, key);
        /// <summary>
        /// Descending combined index walk, wet part first; TryGetPreviousIndexForKey handles the
        /// crossing into the dry part.
        /// </summary>
        public static ReverseIndexEnumerable<TKey, TValue> GetIndicesForKeyReverse<TKey, TValue>(this IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key) => new ReverseIndexEnumerable<TKey, TValue>(snapshot, key);
        /// <summary>
        /// Dry-only descending index walk.
        /// </summary>
        public static ReverseDryIndexEnumerable<TKey, TValue> GetIndicesForKeyDryReverse<TKey, TValue>(this IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key) => new ReverseDryIndexEnumerable<TKey, TValue>(snapshot, key);
        /// <summary>
        /// Wet-only descending index walk.
        /// </summary>
        public static ReverseWetIndexEnumerable<TKey, TValue> GetIndicesForKeyWetReverse<TKey, TValue>(this IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key) => new ReverseWetIndexEnumerable<TKey, TValue>(snapshot, key);

        /// <summary>
        /// The dry part is searched first because its indices lie below WetStartIndex, so a dry hit
        /// is the lowest position. With ||, the wet lookup runs only on a dry miss and then
        /// overwrites index. If both miss, the result is false and index holds whatever the wet
        /// lookup wrote.
        /// </summary>
        public static bool TryGetFirstIndexForKey<TKey, TValue>(this IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key, out int index) => snapshot.TryGetFirstIndexForKeyDry(key, out index) || snapshot.TryGetFirstIndexForKeyWet(key, out index);
        /// <summary>
        /// Mirror image of the method above: the wet part holds the higher indices, so it is tried
        /// first and the dry lookup is the fallback. Example with WetStartIndex 5 and the key at 1,
        /// 3, 6 and 8: the wet lookup gives 8. If the key had no wet entries, the result would be
        /// 3.
        /// </summary>
        public static bool TryGetLastIndexForKey<TKey, TValue>(this IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key, out int index) => snapshot.TryGetLastIndexForKeyWet(key, out index) || snapshot.TryGetLastIndexForKeyDry(key, out index);

        /// <summary>
        /// Returns the next index holding the same key as the entry at index, crossing from the dry
        /// part into the wet one when the dry entries run out. The key is not passed in; it is read
        /// from snapshot[index] when a crossing is needed, so index must be a valid position for
        /// that key. Trace with WetStartIndex 5 and the key at 1, 3, 6 and 8: 1 gives 3, 3 gives 6
        /// through the crossing, 6 gives 8, and 8 returns false.
        /// </summary>
        public static bool TryGetNextIndexForKey<TKey, TValue>(this IWetMultiDictionarySnapshot<TKey, TValue> snapshot, int index, out int nextIndex)
        {
            // Indices below WetStartIndex belong to the dry part.
            if (index < snapshot.WetStartIndex)
            {
                // A dry successor is accepted only while it is still below WetStartIndex. A result
                // at or past the boundary is handled like a miss, so wet entries are reached only
                // through the crossing below and come in the wet part's own order.
                if (snapshot.TryGetNextIndexForKeyDry(index, out nextIndex) && nextIndex < snapshot.WetStartIndex)
                {
                    return true;
                }
                else
                {
                    // Crossing: the dry part has no further entry for this key, so the wet part's
                    // first entry for the same key continues the walk. If the key has no wet
                    // entries, the walk ends with false.
                    var key = snapshot[index].Key;
                    return snapshot.TryGetFirstIndexForKeyWet(key, out nextIndex);
                }
            }
            else
            {
                // Once inside the wet part the walk never returns to dry indices, which are all
                // lower.
                return snapshot.TryGetNextIndexForKeyWet(index, out nextIndex);
            }
        }

        /// <summary>
        /// Reverse counterpart of TryGetNextIndexForKey. Inside the wet part it steps to the
        /// previous wet index. When none remains at or above WetStartIndex, it continues at the
        /// last dry index of the key read from snapshot[index]. With WetStartIndex 5 and the key at
        /// 1, 3, 6 and 8: 8 gives 6, 6 gives 3 by the crossing, 3 gives 1, and 1 returns false.
        /// </summary>
        public static bool TryGetPreviousIndexForKey<TKey, TValue>(this IWetMultiDictionarySnapshot<TKey, TValue> snapshot, int index, out int previousIndex)
        {
            if (index >= snapshot.WetStartIndex)
            {
                // A wet predecessor below WetStartIndex is treated like a miss, so dry entries are
                // reached only through the crossing below.
                if (snapshot.TryGetPreviousIndexForKeyWet(index, out previousIndex) && previousIndex >= snapshot.WetStartIndex)
                {
                    return true;
                }
                else
                {
                    // The key is read from the current entry because the method has no key
                    // parameter, which requires index to be a valid snapshot position.
                    var key = snapshot[index].Key;
                    return snapshot.TryGetLastIndexForKeyDry(key, out previousIndex);
                }
            }
            else
            {
                // Dry indices are the lowest, so there is no part left to cross into, and a miss
                // ends the reverse walk.
                return snapshot.TryGetPreviousIndexForKeyDry(index, out previousIndex);
            }
        }

        /// <summary>
        /// Holds only the snapshot reference and the key. Each GetEnumerator call starts a fresh
        /// walk from the beginning, so the same enumerable can be enumerated more than once.
        /// </summary>
        public readonly struct ValueEnumerable<TKey, TValue> : IEnumerable<TValue>
        {
            private readonly IWetMultiDictionarySnapshot<TKey, TValue> snapshot;
            private readonly TKey key;

            public ValueEnumerable(IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key)
            {
                this.snapshot = snapshot;
                this.key = key;
            }

            /// <summary>
            /// Public and struct-returning, so foreach binds to it without boxing; the two explicit
            /// interface versions below box the returned struct.
            /// </summary>
            public ValueEnumerator<TKey, TValue> GetEnumerator()
            {
                return new ValueEnumerator<TKey, TValue>(this.snapshot, this.key);
            }

            IEnumerator<TValue> IEnumerable<TValue>.GetEnumerator() => this.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
        }

        /// <summary>
        /// Walks the combined forward sequence. index is -1 before the first MoveNext and
        /// afterwards holds the last position produced. As a mutable struct, each copy carries its
        /// own position, so advancing a copy leaves the original where it was.
        /// </summary>
        public struct ValueEnumerator<TKey, TValue> : IEnumerator<TValue>
        {
            private readonly IWetMultiDictionarySnapshot<TKey, TValue> snapshot;
            private readonly TKey key;
            private int index;

            public ValueEnumerator(IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key)
            {
                this.snapshot = snapshot;
                this.key = key;
                // -1 marks the not-started state. MoveNext tests for it to choose a first-entry
                // lookup over a next-entry one.
                this.index = -1;
            }

            /// <summary>
            /// Nothing to release: the enumerator holds only a reference, a key and an int.
            /// </summary>
            public void Dispose()
            {
            }

            /// <summary>
            /// Reads through the snapshot on every access rather than caching the value. Before the
            /// first successful MoveNext it passes -1 to the indexer, so Current is meaningful only
            /// after MoveNext has returned true.
            /// </summary>
            public TValue Current => this.snapshot[this.index].Value;

            object IEnumerator.Current => this.Current;

            public bool MoveNext()
            {
                // First call: find the key's lowest index across both parts.
                if (this.index == -1)
                {
                    if (this.snapshot.TryGetFirstIndexForKey(this.key, out int firstIndex))
                    {
                        this.index = firstIndex;
                        return true;
                    }
                    else
                    {
                        // The key is in neither part, so the sequence is empty. index stays -1, so
                        // a later MoveNext repeats the same first lookup.
                        return false;
                    }
                }
                else
                {
                    // Later calls step from the current index. The key field is not used here,
                    // because TryGetNextIndexForKey reads the key back from the entry when it
                    // crosses parts.
                    if (this.snapshot.TryGetNextIndexForKey(this.index, out int nextIndex))
                    {
                        this.index = nextIndex;
                        return true;
                    }
                    else
                    {
                        // At the end, index keeps the last position produced, so Current still
                        // reads that entry's value.
                        return false;
                    }
                }
            }

            /// <summary>
            /// Reset is not supported; a new walk needs a new enumerator from GetEnumerator.
            /// </summary>
            void IEnumerator.Reset()
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Same shape as ValueEnumerable, but its enumerator uses only the dry lookups.
        /// </summary>
        public readonly struct DryValueEnumerable<TKey, TValue> : IEnumerable<TValue>
        {
            private readonly IWetMultiDictionarySnapshot<TKey, TValue> snapshot;
            private readonly TKey key;

            public DryValueEnumerable(IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key)
            {
                this.snapshot = snapshot;
                this.key = key;
            }

            public DryValueEnumerator<TKey, TValue> GetEnumerator()
            {
                return new DryValueEnumerator<TKey, TValue>(this.snapshot, this.key);
            }

            IEnumerator<TValue> IEnumerable<TValue>.GetEnumerator() => this.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
        }

        /// <summary>
        /// Uses only the dry First and Next lookups. Unlike ValueEnumerator it has no WetStartIndex
        /// test and no crossing, so the walk ends as soon as TryGetNextIndexForKeyDry reports a
        /// miss.
        /// </summary>
        public struct DryValueEnumerator<TKey, TValue> : IEnumerator<TValue>
        {
            private readonly IWetMultiDictionarySnapshot<TKey, TValue> snapshot;
            private readonly TKey key;
            private int index;

            public DryValueEnumerator(IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key)
            {
                this.snapshot = snapshot;
                this.key = key;
                this.index = -1;
            }

            public void Dispose()
            {
            }

            public TValue Current => this.snapshot[this.index].Value;

            object IEnumerator.Current => this.Current;

            public bool MoveNext()
            {
                if (this.index == -1)
                {
                    // Lowest dry index for the key. A miss here gives an empty walk even when the
                    // key has wet entries.
                    if (this.snapshot.TryGetFirstIndexForKeyDry(this.key, out int firstIndex))
                    {
                        this.index = firstIndex;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // The result is used as is, with no comparison against WetStartIndex.
                    if (this.snapshot.TryGetNextIndexForKeyDry(this.index, out int nextIndex))
                    {
                        this.index = nextIndex;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            void IEnumerator.Reset()
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Wet-only enumerable; its enumerator chains the wet First and Next lookups.
        /// </summary>
        public readonly struct WetValueEnumerable<TKey, TValue> : IEnumerable<TValue>
        {
            private readonly IWetMultiDictionarySnapshot<TKey, TValue> snapshot;
            private readonly TKey key;

            public WetValueEnumerable(IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key)
            {
                this.snapshot = snapshot;
                this.key = key;
            }

            public WetValueEnumerator<TKey, TValue> GetEnumerator()
            {
                return new WetValueEnumerator<TKey, TValue>(this.snapshot, this.key);
            }

            IEnumerator<TValue> IEnumerable<TValue>.GetEnumerator() => this.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
        }

        /// <summary>
        /// Wet-only walk: it starts at the key's first wet index and follows
        /// TryGetNextIndexForKeyWet until that reports a miss, never looking at dry entries.
        /// </summary>
        public struct WetValueEnumerator<TKey, TValue> : IEnumerator<TValue>
        {
            private readonly IWetMultiDictionarySnapshot<TKey, TValue> snapshot;
            private readonly TKey key;
            private int index;

            public WetValueEnumerator(IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key)
            {
                this.snapshot = snapshot;
                this.key = key;
                this.index = -1;
            }

            public void Dispose()
            {
            }

            public TValue Current => this.snapshot[this.index].Value;

            object IEnumerator.Current => this.Current;

            public bool MoveNext()
            {
                if (this.index == -1)
                {
                    // A miss ends the walk at once, even when the key has dry entries.
                    if (this.snapshot.TryGetFirstIndexForKeyWet(this.key, out int firstIndex))
                    {
                        this.index = firstIndex;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    if (this.snapshot.TryGetNextIndexForKeyWet(this.index, out int nextIndex))
                    {
                        this.index = nextIndex;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            void IEnumerator.Reset()
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Combined walk from the highest index down; its enumerator uses TryGetLastIndexForKey and
        /// TryGetPreviousIndexForKey.
        /// </summary>
        public readonly struct ReverseValueEnumerable<TKey, TValue> : IEnumerable<TValue>
        {
            private readonly IWetMultiDictionarySnapshot<TKey, TValue> snapshot;
            private readonly TKey key;

            public ReverseValueEnumerable(IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key)
            {
                this.snapshot = snapshot;
                this.key = key;
            }

            public ReverseValueEnumerator<TKey, TValue> GetEnumerator()
            {
                return new ReverseValueEnumerator<TKey, TValue>(this.snapshot, this.key);
            }

            IEnumerator<TValue> IEnumerable<TValue>.GetEnumerator() => this.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
        }

        /// <summary>
        /// Same -1 sentinel as the forward enumerators, but here it selects the last-entry lookup.
        /// With the key at 1, 3, 6 and 8 and WetStartIndex 5, it yields the values at 8, 6, 3 and
        /// 1.
        /// </summary>
        public struct ReverseValueEnumerator<TKey, TValue> : IEnumerator<TValue>
        {
            private readonly IWetMultiDictionarySnapshot<TKey, TValue> snapshot;
            private readonly TKey key;
            private int index;

            public ReverseValueEnumerator(IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key)
            {
                this.snapshot = snapshot;
                this.key = key;
                this.index = -1;
            }

            public void Dispose()
            {
            }

            public TValue Current => this.snapshot[this.index].Value;

            object IEnumerator.Current => this.Current;

            public bool MoveNext()
            {
                if (this.index == -1)
                {
                    // The wet part is tried first, since its indices are the highest.
                    if (this.snapshot.TryGetLastIndexForKey(this.key, out int lastIndex))
                    {
                        this.index = lastIndex;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // Steps down, crossing from wet to dry inside TryGetPreviousIndexForKey when
                    // the key's wet entries run out.
                    if (this.snapshot.TryGetPreviousIndexForKey(this.index, out int previousIndex))
                    {
                        this.index = previousIndex;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            void IEnumerator.Reset()
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Dry-only reverse enumerable.
        /// </summary>
        public readonly struct ReverseDryValueEnumerable<TKey, TValue> : IEnumerable<TValue>
        {
            private readonly IWetMultiDictionarySnapshot<TKey, TValue> snapshot;
            private readonly TKey key;

            public ReverseDryValueEnumerable(IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key)
            {
                this.snapshot = snapshot;
                this.key = key;
            }

            public ReverseDryValueEnumerator<TKey, TValue> GetEnumerator()
            {
                return new ReverseDryValueEnumerator<TKey, TValue>(this.snapshot, this.key);
            }

            IEnumerator<TValue> IEnumerable<TValue>.GetEnumerator() => this.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
        }

        /// <summary>
        /// Starts at the key's last dry index and follows TryGetPreviousIndexForKeyDry until that
        /// reports a miss; the combined crossing is never used.
        /// </summary>
        public struct ReverseDryValueEnumerator<TKey, TValue> : IEnumerator<TValue>
        {
            private readonly IWetMultiDictionarySnapshot<TKey, TValue> snapshot;
            private readonly TKey key;
            private int index;

            public ReverseDryValueEnumerator(IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key)
            {
                this.snapshot = snapshot;
                this.key = key;
                this.index = -1;
            }

            public void Dispose()
            {
            }

            public TValue Current => this.snapshot[this.index].Value;

            object IEnumerator.Current => this.Current;

            public bool MoveNext()
            {
                if (this.index == -1)
                {
                    // A miss means the key has no dry entries, and the walk is empty.
                    if (this.snapshot.TryGetLastIndexForKeyDry(this.key, out int lastIndex))
                    {
                        this.index = lastIndex;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    if (this.snapshot.TryGetPreviousIndexForKeyDry(this.index, out int previousIndex))
                    {
                        this.index = previousIndex;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            void IEnumerator.Reset()
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Wet-only reverse enumerable.
        /// </summary>
        public readonly struct ReverseWetValueEnumerable<TKey, TValue> : IEnumerable<TValue>
        {
            private readonly IWetMultiDictionarySnapshot<TKey, TValue> snapshot;
            private readonly TKey key;

            public ReverseWetValueEnumerable(IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key)
            {
                this.snapshot = snapshot;
                this.key = key;
            }

            public ReverseWetValueEnumerator<TKey, TValue> GetEnumerator()
            {
                return new ReverseWetValueEnumerator<TKey, TValue>(this.snapshot, this.key);
            }

            IEnumerator<TValue> IEnumerable<TValue>.GetEnumerator() => this.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
        }

        /// <summary>
        /// Descends from TryGetLastIndexForKeyWet through TryGetPreviousIndexForKeyWet. Unlike the
        /// combined reverse walk, there is no WetStartIndex test on the results and no crossing
        /// into the dry part.
        /// </summary>
        public struct ReverseWetValueEnumerator<TKey, TValue> : IEnumerator<TValue>
        {
            private readonly IWetMultiDictionarySnapshot<TKey, TValue> snapshot;
            private readonly TKey key;
            private int index;

            public ReverseWetValueEnumerator(IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key)
            {
                this.snapshot = snapshot;
                this.key = key;
                this.index = -1;
            }

            public void Dispose()
            {
            }

            public TValue Current => this.snapshot[this.index].Value;

            object IEnumerator.Current => this.Current;

            public bool MoveNext()
            {
                if (this.index == -1)
                {
                    // A miss here ends the walk even when the key has dry entries.
                    if (this.snapshot.TryGetLastIndexForKeyWet(this.key, out int lastIndex))
                    {
                        this.index = lastIndex;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    if (this.snapshot.TryGetPreviousIndexForKeyWet(this.index, out int previousIndex))
                    {
                        this.index = previousIndex;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            void IEnumerator.Reset()
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Index counterpart of ValueEnumerable: the same combined forward walk, yielding positions
        /// instead of values.
        /// </summary>
        public readonly struct IndexEnumerable<TKey, TValue> : IEnumerable<int>
        {
            private readonly IWetMultiDictionarySnapshot<TKey, TValue> snapshot;
            private readonly TKey key;

            public IndexEnumerable(IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key)
            {
                this.snapshot = snapshot;
                this.key = key;
            }

            public IndexEnumerator<TKey, TValue> GetEnumerator()
            {
                return new IndexEnumerator<TKey, TValue>(this.snapshot, this.key);
            }

            IEnumerator<int> IEnumerable<int>.GetEnumerator() => this.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
        }

        /// <summary>
        /// Same MoveNext logic as ValueEnumerator; only Current differs.
        /// </summary>
        public struct IndexEnumerator<TKey, TValue> : IEnumerator<int>
        {
            private readonly IWetMultiDictionarySnapshot<TKey, TValue> snapshot;
            private readonly TKey key;
            private int index;

            public IndexEnumerator(IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key)
            {
                this.snapshot = snapshot;
                this.key = key;
                this.index = -1;
            }

            public void Dispose()
            {
            }

            /// <summary>
            /// Returns the stored position without touching the snapshot. It is -1 before the first
            /// MoveNext and stays at the last position produced after the walk ends.
            /// </summary>
            public int Current => this.index;

            object IEnumerator.Current => this.Current;

            public bool MoveNext()
            {
                if (this.index == -1)
                {
                    // With the key at 1, 3, 6 and 8 and WetStartIndex 5, successive calls yield 1,
                    // 3, 6 and 8, then false.
                    if (this.snapshot.TryGetFirstIndexForKey(this.key, out int firstIndex))
                    {
                        this.index = firstIndex;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    if (this.snapshot.TryGetNextIndexForKey(this.index, out int nextIndex))
                    {
                        this.index = nextIndex;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            void IEnumerator.Reset()
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Dry-only index enumerable.
        /// </summary>
        public readonly struct DryIndexEnumerable<TKey, TValue> : IEnumerable<int>
        {
            private readonly IWetMultiDictionarySnapshot<TKey, TValue> snapshot;
            private readonly TKey key;

            public DryIndexEnumerable(IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key)
            {
                this.snapshot = snapshot;
                this.key = key;
            }

            public DryIndexEnumerator<TKey, TValue> GetEnumerator()
            {
                return new DryIndexEnumerator<TKey, TValue>(this.snapshot, this.key);
            }

            IEnumerator<int> IEnumerable<int>.GetEnumerator() => this.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
        }

        /// <summary>
        /// Yields the key's dry positions in the order the dry Next lookup gives them, with no
        /// WetStartIndex test.
        /// </summary>
        public struct DryIndexEnumerator<TKey, TValue> : IEnumerator<int>
        {
            private readonly IWetMultiDictionarySnapshot<TKey, TValue> snapshot;
            private readonly TKey key;
            private int index;

            public DryIndexEnumerator(IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key)
            {
                this.snapshot = snapshot;
                this.key = key;
                this.index = -1;
            }

            public void Dispose()
            {
            }

            public int Current => this.index;

            object IEnumerator.Current => this.Current;

            public bool MoveNext()
            {
                if (this.index == -1)
                {
                    if (this.snapshot.TryGetFirstIndexForKeyDry(this.key, out int firstIndex))
                    {
                        this.index = firstIndex;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    if (this.snapshot.TryGetNextIndexForKeyDry(this.index, out int nextIndex))
                    {
                        this.index = nextIndex;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            void IEnumerator.Reset()
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Wet-only index enumerable.
        /// </summary>
        public readonly struct WetIndexEnumerable<TKey, TValue> : IEnumerable<int>
        {
            private readonly IWetMultiDictionarySnapshot<TKey, TValue> snapshot;
            private readonly TKey key;

            public WetIndexEnumerable(IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key)
            {
                this.snapshot = snapshot;
                this.key = key;
            }

            public WetIndexEnumerator<TKey, TValue> GetEnumerator()
            {
                return new WetIndexEnumerator<TKey, TValue>(this.snapshot, this.key);
            }

            IEnumerator<int> IEnumerable<int>.GetEnumerator() => this.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
        }

        /// <summary>
        /// Yields positions from TryGetFirstIndexForKeyWet onward through TryGetNextIndexForKeyWet,
        /// with no fallback to the dry part.
        /// </summary>
        public struct WetIndexEnumerator<TKey, TValue> : IEnumerator<int>
        {
            private readonly IWetMultiDictionarySnapshot<TKey, TValue> snapshot;
            private readonly TKey key;
            private int index;

            public WetIndexEnumerator(IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key)
            {
                this.snapshot = snapshot;
                this.key = key;
                this.index = -1;
            }

            public void Dispose()
            {
            }

            public int Current => this.index;

            object IEnumerator.Current => this.Current;

            public bool MoveNext()
            {
                if (this.index == -1)
                {
                    if (this.snapshot.TryGetFirstIndexForKeyWet(this.key, out int firstIndex))
                    {
                        this.index = firstIndex;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    if (this.snapshot.TryGetNextIndexForKeyWet(this.index, out int nextIndex))
                    {
                        this.index = nextIndex;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            void IEnumerator.Reset()
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Combined reverse index enumerable.
        /// </summary>
        public readonly struct ReverseIndexEnumerable<TKey, TValue> : IEnumerable<int>
        {
            private readonly IWetMultiDictionarySnapshot<TKey, TValue> snapshot;
            private readonly TKey key;

            public ReverseIndexEnumerable(IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key)
            {
                this.snapshot = snapshot;
                this.key = key;
            }

            public ReverseIndexEnumerator<TKey, TValue> GetEnumerator()
            {
                return new ReverseIndexEnumerator<TKey, TValue>(this.snapshot, this.key);
            }

            IEnumerator<int> IEnumerable<int>.GetEnumerator() => this.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
        }

        /// <summary>
        /// Yields positions from highest to lowest across both parts. With the example layout it
        /// gives 8, 6, 3 and 1, with the step from 6 to 3 coming from the crossing in
        /// TryGetPreviousIndexForKey.
        /// </summary>
        public struct ReverseIndexEnumerator<TKey, TValue> : IEnumerator<int>
        {
            private readonly IWetMultiDictionarySnapshot<TKey, TValue> snapshot;
            private readonly TKey key;
            private int index;

            public ReverseIndexEnumerator(IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key)
            {
                this.snapshot = snapshot;
                this.key = key;
                this.index = -1;
            }

            public void Dispose()
            {
            }

            public int Current => this.index;

            object IEnumerator.Current => this.Current;

            public bool MoveNext()
            {
                if (this.index == -1)
                {
                    if (this.snapshot.TryGetLastIndexForKey(this.key, out int lastIndex))
                    {
                        this.index = lastIndex;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // The current index is the only state needed; the key for the crossing is read
                    // back from the entry at that index.
                    if (this.snapshot.TryGetPreviousIndexForKey(this.index, out int previousIndex))
                    {
                        this.index = previousIndex;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            void IEnumerator.Reset()
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Dry-only reverse index enumerable.
        /// </summary>
        public readonly struct ReverseDryIndexEnumerable<TKey, TValue> : IEnumerable<int>
        {
            private readonly IWetMultiDictionarySnapshot<TKey, TValue> snapshot;
            private readonly TKey key;

            public ReverseDryIndexEnumerable(IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key)
            {
                this.snapshot = snapshot;
                this.key = key;
            }

            public ReverseDryIndexEnumerator<TKey, TValue> GetEnumerator()
            {
                return new ReverseDryIndexEnumerator<TKey, TValue>(this.snapshot, this.key);
            }

            IEnumerator<int> IEnumerable<int>.GetEnumerator() => this.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
        }

        /// <summary>
        /// Yields the key's dry positions going down from TryGetLastIndexForKeyDry, using each
        /// previous-lookup result as is.
        /// </summary>
        public struct ReverseDryIndexEnumerator<TKey, TValue> : IEnumerator<int>
        {
            private readonly IWetMultiDictionarySnapshot<TKey, TValue> snapshot;
            private readonly TKey key;
            private int index;

            public ReverseDryIndexEnumerator(IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key)
            {
                this.snapshot = snapshot;
                this.key = key;
                this.index = -1;
            }

            public void Dispose()
            {
            }

            public int Current => this.index;

            object IEnumerator.Current => this.Current;

            public bool MoveNext()
            {
                if (this.index == -1)
                {
                    if (this.snapshot.TryGetLastIndexForKeyDry(this.key, out int lastIndex))
                    {
                        this.index = lastIndex;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    if (this.snapshot.TryGetPreviousIndexForKeyDry(this.index, out int previousIndex))
                    {
                        this.index = previousIndex;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            void IEnumerator.Reset()
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Wet-only reverse index enumerable.
        /// </summary>
        public readonly struct ReverseWetIndexEnumerable<TKey, TValue> : IEnumerable<int>
        {
            private readonly IWetMultiDictionarySnapshot<TKey, TValue> snapshot;
            private readonly TKey key;

            public ReverseWetIndexEnumerable(IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key)
            {
                this.snapshot = snapshot;
                this.key = key;
            }

            public ReverseWetIndexEnumerator<TKey, TValue> GetEnumerator()
            {
                return new ReverseWetIndexEnumerator<TKey, TValue>(this.snapshot, this.key);
            }

            IEnumerator<int> IEnumerable<int>.GetEnumerator() => this.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
        }

        /// <summary>
        /// Yields the key's wet positions going down from TryGetLastIndexForKeyWet. The walk ends
        /// as soon as TryGetPreviousIndexForKeyWet reports no more, without entering the dry part.
        /// </summary>
        public struct ReverseWetIndexEnumerator<TKey, TValue> : IEnumerator<int>
        {
            private readonly IWetMultiDictionarySnapshot<TKey, TValue> snapshot;
            private readonly TKey key;
            private int index;

            public ReverseWetIndexEnumerator(IWetMultiDictionarySnapshot<TKey, TValue> snapshot, TKey key)
            {
                this.snapshot = snapshot;
                this.key = key;
                this.index = -1;
            }

            public void Dispose()
            {
            }

            public int Current => this.index;

            object IEnumerator.Current => this.Current;

            public bool MoveNext()
            {
                if (this.index == -1)
                {
                    if (this.snapshot.TryGetLastIndexForKeyWet(this.key, out int lastIndex))
                    {
                        this.index = lastIndex;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    if (this.snapshot.TryGetPreviousIndexForKeyWet(this.index, out int previousIndex))
                    {
                        this.index = previousIndex;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            void IEnumerator.Reset()
            {
                // Like every enumerator here, Reset throws; call GetEnumerator again to restart.
                throw new NotSupportedException();
            }
        }
    }
}
