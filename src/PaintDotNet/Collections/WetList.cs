namespace PaintDotNet.Collections;

/// <summary>
/// An implementation of <see cref="IWetList{T}"/> that uses a sequence
/// of items that have already taken effect (committed, dried, etc.) and
/// another list just for just newly added items.
/// </summary>
/// <typeparam name="T">The type of items held by the list.</typeparam>
/// <remarks>
/// This implementation doesn't flatten the "dry" and "wet" portions of
/// the list. This means <see cref="DryItems"/> will return the original:
/// object for as long as the user doesn't mutate/change the items. This
/// helps keep the steady-state memory usage of the list low.
/// </remarks>
internal sealed class WetList<T>
    : IWetList<T>
{
    /// <summary>
    /// Items are indexed dry first, then wet; every dry item precedes every wet one.
    /// </summary>
    private readonly List<T> dryList;
    private readonly SnapshottableList<T> wetList;
    private long version;
    private Snapshot? snapshot;

    public WetList()
    {
        this.dryList = [];
        this.wetList = [];
        this.version = 0L;
    }

    #region IWetList<T>

    /// <inheritdoc/>
    public int Count => this.dryList.Count + this.wetList.Count;

    /// <inheritdoc/>
    public int WetStartIndex => this.dryList.Count;

    /// <inheritdoc/>
    public T this[int index]
    {
        get
        {
            var dryCount = this.dryList.Count;
            if (index < dryCount)
            {
                return this.dryList[index];
            }
            else
            {
                var wetIndex = index - dryCount;
                return this.wetList[wetIndex];
            }
        }
    }


    /// <inheritdoc/>
    public IReadOnlyList<T> DryItems => this.dryList;

    /// <inheritdoc/>
    public IReadOnlyList<T> WetItems => this.wetList;

    /// <inheritdoc/>
    public void AddDryItem(T item)
    {
        // A dry item added while wet items exist would sit after them, breaking the dry-then-wet
        // order.
        if (this.wetList.Any())
        {
            throw new InvalidOperationException();
        }

        // Invalidate before mutating so a cached snapshot is never handed out after the change.
        this.InvalidateSnapshot();
        this.dryList.Add(item);
    }

    /// <inheritdoc/>
    public void AddDryItems(IEnumerable<T> items)
    {
        if (this.wetList.Any())
        {
            throw new InvalidOperationException();
        }

        this.InvalidateSnapshot();
        this.dryList.AddRange(items);
    }

    /// <inheritdoc/>
    public void AddWetItem(T item)
    {
        this.InvalidateSnapshot();
        this.wetList.Add(item);
    }

    /// <inheritdoc/>
    public void AddWetItems(IEnumerable<T> items)
    {
        this.InvalidateSnapshot();
        this.wetList.AddRange(items);
    }

    /// <inheritdoc/>
    public void ClearWetItems()
    {
        // With no wet items, the snapshot and version stay untouched.
        if (this.wetList.Any())
        {
            this.InvalidateSnapshot();
            this.wetList.Clear();
        }
    }

    /// <inheritdoc/>
    public void DehydrateWetItems()
    {
        // Wet items move to the end of the dry list: with 3 dry and 2 wet, this gives 5 dry and 0
        // wet, and Count stays 5.
        if (this.wetList.Any())
        {
            this.InvalidateSnapshot();
            this.dryList.AddRange(this.wetList);
            this.wetList.Clear();
        }
    }

    /// <inheritdoc/>
    public void RemoveWetItemAt(int index)
    {
        // The index is into the whole list: with 4 dry items, index 5 removes wet item 1.
        var wetIndex = index - this.dryList.Count;
        this.InvalidateSnapshot();
        this.wetList.RemoveAt(wetIndex);
    }

    /// <inheritdoc/>
    public void RemoveWetItemsRange(int startIndex, int count)
    {
        var wetStartIndex = startIndex - this.dryList.Count;
        this.InvalidateSnapshot();
        this.wetList.RemoveRange(wetStartIndex, count);
    }

    /// <inheritdoc/>
    public IWetListSnapshot<T> GetSnapshot()
    {
        // The same snapshot instance is returned until the next change.
        this.snapshot ??= this.CreateSnapshot();
        return this.snapshot;
    }

    private Snapshot CreateSnapshot()
    {
        // The dry list is only ever appended to, so a segment fixed at the current count keeps
        // showing the same items after later appends.
        var dryListSegment = new ReadOnlyListSegmentStruct<T>(this.dryList, start: 0, length: this.dryList.Count);
        var wetListSnapshot = this.wetList.GetSnapshot();
        return new Snapshot(this, this.version, dryListSegment, wetListSnapshot);
    }
    #endregion

    IListSnapshot<T> ISnapshottableList<T>.GetSnapshot()
    {
        return this.GetSnapshot();
    }

    #region Internals
    private void InvalidateSnapshot()
    {
        // The version only advances when a snapshot was handed out, so unobserved changes cost
        // nothing. Overflow throws rather than wrapping.
        if (this.snapshot is not null)
        {
            checked
            {
                ++this.version;
            }

            this.snapshot = null;
        }
    }
    #endregion

    private sealed class Snapshot
        : IWetListSnapshot<T>
    {
        private readonly WetList<T> source;
        private readonly long version;
        private readonly ReadOnlyListSegmentStruct<T> dryList;
        private readonly IListSnapshot<T> wetList;
        private readonly int dryCount;
        private readonly int wetCount;

        public Snapshot(WetList<T> source, long version, in ReadOnlyListSegmentStruct<T> dryList, IListSnapshot<T> wetList)
        {
            this.source = source;
            this.version = version;

            // It is critical that this=="copy" so that it is not impacted by
            // changes to our version.
            this.dryList = dryList;
            // Counts are fixed here, so the snapshot's size ignores later changes to the source.
            this.dryCount = this.dryList.Count;

            this.wetList = wetList;
            this.wetCount = this.wetList.Count;
        }

        /// <inheritdoc/>
        public long Version => this.version;

        /// <inheritdoc/>
        public int Count => this.dryCount + this.wetCount;

        /// <inheritdoc/>
        public int WetStartIndex => this.dryCount;

        /// <inheritdoc/>
        public T this[int index]
        {
            get
            {
                if (index < this.dryCount)
                {
                    return this.dryList[index];
                }

                var wetListIndex = index - this.dryCount;
                return this.wetList[wetListIndex];
            }
        }

        /// <inheritdoc/>
        public bool IsFromSameSource(IListSnapshot<T> otherSnapshot)
        {
            if (otherSnapshot is not Snapshot otherUpcasted)
            {
                return false;
            }
            else
            {
                // Reference equality on the owning list; snapshots of any other type are never
                // from the same source.
                return this.source == otherUpcasted.source;
            }
        }

        #region IEnumerable<T>
        /// <inheritdoc/>
        public IEnumerator<T> GetEnumerator()
        {
            // Yields dry items then wet items, the same order as the indexer.
            for (var i = 0; i < this.dryCount; ++i)
            {
                yield return this.dryList[i];
            }

            for (var i = 0; i < this.wetCount; ++i)
            {
                yield return this.wetList[i];
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        #endregion
    }
}
