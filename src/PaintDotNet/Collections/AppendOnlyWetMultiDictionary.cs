/*
 * Holds key/value pairs in two append-only multimaps: dry items, which can only be added while no
 * wet items exist, and wet items, which can be cleared or moved into the dry map. Readers get a
 * Snapshot that keeps references to both maps plus their counts at capture time, and bounds every
 * lookup and enumeration by those counts, so items added after capture are excluded from its view.
 * The snapshot is cached until a change invalidates it, and the version counter tells successive
 * snapshots apart. Combined indices put all dry items first, then wet items offset by the dry
 * count.
 */
using System.Collections;

namespace PaintDotNet.Collections;

internal sealed class AppendOnlyWetMultiDictionary<TKey, TValue>
    where TKey : notnull
where TValue : notnull
{
    private readonly IEqualityComparer<TKey>? keyComparer;
    private readonly AppendOnlyMultiDictionary<TKey, TValue> dryMap;
    /// <summary>
    /// Not readonly because ClearWetItems swaps in a fresh map instead of emptying the old one, so
    /// a snapshot still holding the old map keeps seeing its wet items.
    /// </summary>
    private AppendOnlyMultiDictionary<TKey, TValue> wetMap;
    /// <summary>
    /// Cached snapshot shared by every GetSnapshot call until the next change; null means none has
    /// been handed out since the last change.
    /// </summary>
    private Snapshot? snapshot;
    /// <summary>
    /// Bumped only when a cached snapshot is discarded, so several changes with no snapshot between
    /// them raise it by one: at version 3, GetSnapshot then two AddWetItem calls give the next
    /// snapshot version 4.
    /// </summary>
    private long version;

    public AppendOnlyWetMultiDictionary()
        : this(null)
    {
    }

    public AppendOnlyWetMultiDictionary(IEqualityComparer<TKey>? keyComparer)
    {
        this.keyComparer = keyComparer;

        dryMap = new(keyComparer);
        wetMap = new(keyComparer);
    }

    public int Count => dryMap.Count + wetMap.Count;

    public void AddDryItem(TKey key, in TValue value)
    {
        // Dry items must all precede wet items in the combined index order used by Snapshot, where
        // WetStartIndex equals the dry count, so adding a dry item after wet ones is refused.
        if (wetMap.Count > 0)
        {
            throw new InvalidOperationException();
        }

        InvalidateSnapshot();
        dryMap.Add(key, value);
    }

    public void AddWetItem(TKey key, in TValue value)
    {
        InvalidateSnapshot();
        wetMap.Add(key, value);
    }

    public void ClearWetItems()
    {
        if (wetMap.Count > 0)
        {
            InvalidateSnapshot();
            wetMap = new(keyComparer);
        }
    }

    public void DehydrateWetItems()
    {
        if (wetMap.Count > 0)
        {
            // Copies in index order, so wet item i becomes dry item dryCount + i and each item
            // keeps its combined index. The adds go straight to dryMap; the snapshot is
            // invalidated through ClearWetItems, and an older snapshot's captured dry count keeps
            // the new dry entries out of its view.
            for (int i = 0, o = wetMap.Count; i < o; i++)
            {
                KeyValuePair<TKey, TValue> pair = wetMap[i];
                dryMap.Add(pair.Key, pair.Value);
            }

            ClearWetItems();
        }
    }

    private void InvalidateSnapshot()
    {
        if (snapshot is not null)
        {
            snapshot = null;
            ++version;
        }
    }

    public IWetMultiDictionarySnapshot<TKey, TValue> GetSnapshot()
    {
        snapshot ??= new(this);
        return snapshot;
    }

    private sealed class Snapshot
        : IWetMultiDictionarySnapshot<TKey, TValue>
    {
        private readonly AppendOnlyWetMultiDictionary<TKey, TValue> source;
        private readonly long version;
        private readonly AppendOnlyMultiDictionary<TKey, TValue> dryMap;
        private readonly AppendOnlyMultiDictionary<TKey, TValue> wetMap;
        /// <summary>
        /// The captured counts are the snapshot's bounds: the shared maps may grow after capture,
        /// and entries at or past these counts belong to later states.
        /// </summary>
        private readonly int dryCount;
        private readonly int wetCount;

        public Snapshot(AppendOnlyWetMultiDictionary<TKey, TValue> source)
        {
            this.source = source;
            this.version = source.version;
            this.dryMap = source.dryMap;
            this.dryCount = this.dryMap.Count;
            this.wetMap = source.wetMap;
            this.wetCount = this.wetMap.Count;
        }

        public long Version => this.version;

        public int Count => dryCount + wetCount;

        public int WetStartIndex => dryCount;

        public KeyValuePair<TKey, TValue> this[int index]
        {
            get
            {
                // Example: with 3 dry and 2 wet items, index 4 maps to wet index 1 and index 5
                // throws.
                if (index < dryCount)
                {
                    return this.dryMap[index];
                }

                int wetIndex = index - dryCount;
                if (wetIndex >= wetCount)
                {
                    ExceptionUtil.ThrowIndexOutOfRangeException();
                }

                return this.wetMap[wetIndex];
            }
        }

        public bool IsFromSameSource(IWetMultiDictionarySnapshot<TKey, TValue> otherSnapshot)
        {
            if (otherSnapshot is not Snapshot otherSnapshot2)
            {
                return false;
            }

            // Compares the owning dictionaries by reference, so two snapshots of different
            // versions from one dictionary still match.
            return this.source == otherSnapshot2.source;
        }

        public bool TryGetFirstIndexForKeyDry(TKey key, out int index)
        {
            if (dryMap.TryGetFirstIndexForKey(key, out int dryIndex))
            {
                if (dryIndex < this.dryCount)
                {
                    index = dryIndex;
                    return true;
                }
            }

            index = -1;
            return false;
        }

        public bool TryGetFirstIndexForKeyWet(TKey key, out int index)
        {
            if (wetMap.TryGetFirstIndexForKey(key, out int wetIndex))
            {
                if (wetIndex < this.wetCount)
                {
                    // Wet results are returned as combined indices by adding dryCount, matching
                    // the indexer.
                    index = wetIndex + dryCount;
                    return true;
                }
            }

            index = -1;
            return false;
        }

        public bool TryGetLastIndexForKeyDry(TKey key, out int index)
        {
            if (dryMap.TryGetLastIndexForKey(key, out int dryIndex))
            {
                // The live map's last match may have been added after capture, so walk backwards
                // through the key's entries until one falls below the captured count; with entries
                // at 1, 4 and 7 and dryCount 5, this yields 4.
                do
                {
                    if (dryIndex < this.dryCount)
                    {
                        index = dryIndex;
                        return true;
                    }
                }
                while (dryMap.TryGetPreviousIndexForKey(dryIndex, out dryIndex));
            }

            index = -1;
            return false;
        }

        public bool TryGetLastIndexForKeyWet(TKey key, out int index)
        {
            if (wetMap.TryGetLastIndexForKey(key, out int wetIndex))
            {
                do
                {
                    if (wetIndex < this.wetCount)
                    {
                        index = wetIndex + dryCount;
                        return true;
                    }
                }
                while (wetMap.TryGetPreviousIndexForKey(wetIndex, out wetIndex));
            }

            index = -1;
            return false;
        }

        public bool TryGetNextIndexForKeyDry(int index, out int nextIndex)
        {
            // Only indices inside the captured dry range are followed, and a next match past that
            // range is reported as none.
            if (index < this.dryCount &&
                dryMap.TryGetNextIndexForKey(index, out int dryIndex))
            {
                if (dryIndex < this.dryCount)
                {
                    nextIndex = dryIndex;
                    return true;
                }
            }

            nextIndex = -1;
            return false;
        }

        public bool TryGetNextIndexForKeyWet(int index, out int nextIndex)
        {
            // Converts the combined index back to a wet-map index before walking, then converts
            // the result forward again.
            int wetIndex = index - dryCount;

            if (wetIndex < this.wetCount &&
                wetMap.TryGetNextIndexForKey(wetIndex, out int nextWetIndex))
            {
                if (nextWetIndex < this.wetCount)
                {
                    nextIndex = nextWetIndex + dryCount;
                    return true;
                }
            }

            nextIndex = -1;
            return false;
        }

        public bool TryGetPreviousIndexForKeyDry(int index, out int previousIndex)
        {
            if (index < this.dryCount &&
                dryMap.TryGetPreviousIndexForKey(index, out int dryIndex))
            {
                if (dryIndex < this.dryCount)
                {
                    previousIndex = dryIndex;
                    return true;
                }
            }

            previousIndex = -1;
            return false;
        }

        public bool TryGetPreviousIndexForKeyWet(int index, out int previousIndex)
        {
            int wetIndex = index - dryCount;

            if (wetIndex < this.wetCount &&
                wetMap.TryGetPreviousIndexForKey(wetIndex, out int previousWetIndex))
            {
                if (previousWetIndex < this.wetCount)
                {
                    previousIndex = previousWetIndex + dryCount;
                    return true;
                }
            }

            previousIndex = -1;
            return false;
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            // Yields dry items and then wet items, each bounded by its captured count, giving the
            // same order as the indexer.
            for (int i = 0; i < dryCount; ++i)
            {
                yield return dryMap[i];
            }

            for (int i = 0; i < wetCount; ++i)
            {
                yield return wetMap[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
