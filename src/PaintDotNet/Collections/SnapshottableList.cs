/*
 * Wraps a pooled list and hands out read-only snapshots of its contents, caching the latest one so
 * repeated requests without changes return the same object. Each content-changing member drops the
 * cached snapshot before or after touching the inner list, and the next GetSnapshot builds a fresh
 * copy and bumps the version counter. Enumeration goes through a snapshot, so the list can be
 * changed while a caller is iterating.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Collections;

/// <summary>
/// A list that can create a cheap snapshot of its item collection.
/// </summary>
/// <typeparam name="T">The type of list item.</typeparam>
internal sealed class SnapshottableList<T>
    : ISnapshottableList<T>
    , IList<T>
    , IReadOnlyList<T>
    , IEnumerableToArray<T>
    , ICollectionAddRange<T>
    , ICollectionAddRangeSpan<T>
    , ICollectionTrimExcess
    , IListCapacity
    , IListEnsureCapacity
    , IListRemoveRange
    , IListSetCount
{
    /// <summary>
    /// Backing storage; every read and write of the items goes here, never to a snapshot's items.
    /// </summary>
    private readonly IPooledList<T> list;
    /// <summary>
    /// Counts snapshots built by this list. It rises by one per new snapshot, not per edit.
    /// </summary>
    private long version;
    /// <summary>
    /// Cached latest snapshot; null means the contents changed since it was built, or none was
    /// built yet.
    /// </summary>
    private Snapshot? snapshot;

    public static IListSnapshot<T> EmptySnapshot { get; } = CreateEmptySnapshot();

    /// <summary>
    /// A fresh empty list takes the Count == 0 branch in GetSnapshot, so the shared empty snapshot
    /// holds Array.Empty and has Version 1.
    /// </summary>
    private static IListSnapshot<T> CreateEmptySnapshot()
    {
        var i = new SnapshottableList<T>();
        return i.GetSnapshot();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SnapshottableList{T}"/> class.
    /// </summary>
    public SnapshottableList()
    {
        list = PooledList<T>.Get();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SnapshottableList{T}"/> class.
    /// </summary>
    public SnapshottableList(int capacity)
    {
        list = PooledList<T>.Get(capacity);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SnapshottableList{T}"/> class with elements copied from <paramref name="items"/>.
    /// </summary>
    public SnapshottableList(IEnumerable<T> items)
    {
        list = PooledList<T>.Get(items);
    }

    /// <inheritdoc/>
    public T this[int index]
    {
        get { return list[index]; }
        set
        {
            snapshot = null;
            list[index] = value;
        }
    }

    /// <inheritdoc/>
    public int Count
    {
        get { return list.Count; }
        set
        {
            // Setting the current count is a no-op that keeps the cached snapshot valid.
            if (value != list.Count)
            {
                snapshot = null;
                list.Count = value;
            }
        }
    }

    /// <inheritdoc/>
    public int Capacity => list.Capacity;

    /// <inheritdoc/>
    bool ICollection<T>.IsReadOnly => false;

    /// <inheritdoc/>
    public void Add(T item)
    {
        snapshot = null;
        list.Add(item);
    }

    /// <inheritdoc/>
    public void AddRange(IEnumerable<T> items)
    {
        snapshot = null;
        list.AddRange(items);
    }

    /// <inheritdoc/>
    public void AddRange(ReadOnlySpan<T> items)
    {
        snapshot = null;
        list.AddRange(items);
    }

    /// <inheritdoc/>
    public void Clear()
    {
        snapshot = null;
        list.Clear();
    }

    /// <inheritdoc/>
    public bool Contains(T item)
    {
        return list.Contains(item);
    }

    /// <inheritdoc/>
    public void CopyTo(T[] array, int arrayIndex)
    {
        list.CopyTo(array, arrayIndex);
    }

    /// <inheritdoc/>
    public void EnsureCapacity(int minCapacity)
    {
        list.EnsureCapacity(minCapacity);
    }

    /// <summary>
    /// Gets a read-only snapshot of the current state of this list.
    /// </summary>
    public IListSnapshot<T> GetSnapshot()
    {
        if (snapshot is null)
        {
            // Example: the first call yields Version 1; after an Add the next call yields Version
            // 2; a further call with no edits returns that same Version 2 object.
            ++version;
            // An empty list shares Array.Empty instead of renting a pooled list for the snapshot.
            IReadOnlyList<T> items = this.Count == 0
                ? Array.Empty<T>()
                : PooledList<T>.Get(list);

            this.snapshot = new Snapshot(this, version, items);
        }

        return snapshot;
    }

    /// <inheritdoc/>
    public int IndexOf(T item)
    {
        return list.IndexOf(item);
    }

    /// <inheritdoc/>
    public void Insert(int index, T item)
    {
        snapshot = null;
        list.Insert(index, item);
    }

    /// <inheritdoc/>
    public bool IsLatestSnapshot(IReadOnlyList<T> snapshot)
    {
        // Reference comparison, so any edit since the given snapshot was built, which nulls the
        // cache, makes this false.
        return Object.ReferenceEquals(snapshot, this.snapshot);
    }

    /// <inheritdoc/>
    public bool Remove(T item)
    {
        // Only a successful removal clears the cache; removing an absent item leaves the existing
        // snapshot current.
        if (list.Remove(item))
        {
            snapshot = null;
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <inheritdoc/>
    public void RemoveAt(int index)
    {
        snapshot = null;
        list.RemoveAt(index);
    }

    /// <inheritdoc/>
    public void RemoveRange(int startIndex, int count)
    {
        snapshot = null;
        list.RemoveRange(startIndex, count);
    }

    /// <inheritdoc/>
    public void TrimExcess()
    {
        // Capacity changes leave the contents alone, so this and EnsureCapacity keep the cached
        // snapshot.
        list.TrimExcess();
    }

    /// <inheritdoc/>
    public T[] ToArray()
    {
        return list.ToArray();
    }

    /// <inheritdoc/>
    public IEnumerator<T> GetEnumerator()
    {
        // Taking a snapshot here may build one and bump the version; the enumerator then reads the
        // snapshot's items, not the live list.
        return GetSnapshot().GetEnumerator();
    }

    /// <inheritdoc/>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// Immutable view holding the owning list, the version at creation and the items captured then.
    /// </summary>
    private sealed class Snapshot
        : IListSnapshot<T>
        , IReadOnlyList<T>
    {
        private readonly SnapshottableList<T> source;
        private readonly long version;
        private readonly IReadOnlyList<T> items;

        public Snapshot(
            SnapshottableList<T> source,
            long version,
            IReadOnlyList<T> items)
        {
            this.source = source;
            this.version = version;
            this.items = items;
        }

        public long Version => version;

        public T this[int index] => items[index];

        public int Count => items.Count;

        public bool IsFromSameSource(IListSnapshot<T> otherSnapshot)
        {
            // Snapshots of other IListSnapshot types are never treated as coming from the same
            // list.
            if (otherSnapshot is Snapshot otherSlot)
            {
                return this.source == otherSlot.source;
            }
            else
            {
                return false;
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
