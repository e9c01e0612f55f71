/*
 * Keeps an ordered list of distinct items and mirrors it in a hash set for membership and a
 * dictionary from each item to its current position, so IndexOf avoids a linear scan. Every
 * mutator must keep all three stores holding the same items, with each dictionary entry equal to
 * that item's list index. Appends record the new index directly, while Insert and RemoveAt shift
 * later items and so re-index from the changed position onward. The set operations are built on
 * these mutators, and the subset and equality queries delegate to the hash set.
 */
using System.Collections;

namespace PaintDotNet.Collections;

/// <summary>
/// An IList implementation that only allows unique objects and
/// maintains an index for fast lookups.
/// </summary>
internal sealed class ListSet<T>
    : IList<T>
    , IReadOnlyList<T>
    , ISet<T>
    , IReadOnlySet<T>
    , ICollection
{
    /// <summary>
    /// One comparer is shared by the hash set and the dictionary, so membership and index lookup
    /// agree on which items are equal.
    /// </summary>
    private readonly IEqualityComparer<T> comparer;
    private readonly List<T> list;
    private readonly HashSet<T> items;
    private readonly Dictionary<T, int> itemToIndex;

    public ListSet()
        : this((IEqualityComparer<T>?)null)
    {
    }

    public ListSet(IEqualityComparer<T>? comparer)
    {
        this.comparer = comparer ?? EqualityComparer<T>.Default;
        this.list = [];
        this.items = new HashSet<T>(this.comparer);
        this.itemToIndex = new Dictionary<T, int>(this.comparer);
    }

    public ListSet(IEnumerable<T> items)
        : this(items, null)
    {
    }

    public ListSet(IEnumerable<T> items, IEqualityComparer<T>? comparer)
    {
        this.comparer = comparer ?? EqualityComparer<T>.Default;
        this.list = [];
        this.items = new HashSet<T>(this.comparer);
        this.itemToIndex = new Dictionary<T, int>(this.comparer);
        this.AddRange(items);
    }

    public ListSet(int capacity)
        : this(capacity, null)
    {
    }

    public ListSet(int capacity, IEqualityComparer<T>? comparer)
    {
        this.comparer = comparer ?? EqualityComparer<T>.Default;
        this.list = new(capacity);
        this.items = new(capacity, this.comparer);
        this.itemToIndex = new(capacity, this.comparer);
    }

    public int Count => this.list.Count;

    public bool IsReadOnly => false;

    public T this[int index]
    {
        get => this.list[index];

        set
        {
            T oldValue = this.list[index];

            // Writing an item back into its own slot is allowed, but writing one that sits at
            // another index is rejected; with [a, b], this[0] = a succeeds while this[0] = b
            // throws.
            if (this.Contains(value) && !this.comparer.Equals(oldValue, value))
            {
                throw new ArgumentException("The item is already in the list at a different index");
            }

            // The old entries are dropped before the new ones are added, so replacing an item with
            // an equal one does not hit a duplicate key in the dictionary.
            this.items.Remove(oldValue);
            this.itemToIndex.Remove(oldValue);
            this.list[index] = value;
            this.items.Add(value);
            this.itemToIndex.Add(value, index);
        }
    }

    public void Add(T item)
    {
        if (this.Contains(item))
        {
            throw new ArgumentException("The item is already in the list");
        }

        // The new item goes at the end, so its index is the count before adding and no other index
        // changes.
        int index = this.list.Count;
        this.list.Add(item);
        this.items.Add(item);
        this.itemToIndex.Add(item, index);
    }

    /// <summary>
    /// Unlike the public Add, the ISet form reports a duplicate by returning false instead of
    /// throwing.
    /// </summary>
    bool ISet<T>.Add(T item)
    {
        return this.TryAdd(item);
    }

    public bool TryAdd(T item)
    {
        if (this.Contains(item))
        {
            return false;
        }

        this.Add(item);
        return true;
    }

    public void Clear()
    {
        this.list.Clear();
        this.items.Clear();
        this.itemToIndex.Clear();
    }

    public bool Contains(T item) => this.items.Contains(item);

    public void CopyTo(T[] array, int arrayIndex)
    {
        this.list.CopyTo(array, arrayIndex);
    }

    public int IndexOf(T item)
    {
        if (!this.itemToIndex.TryGetValue(item, out int index))
        {
            index = -1;
        }

        return index;
    }

    public void Insert(int index, T item)
    {
        if (this.Contains(item))
        {
            throw new ArgumentException("The item is already in the list");
        }

        this.list.Insert(index, item);

        this.items.Add(item);

        // The dictionary entry for the inserted item is written here along with the shifted ones;
        // inserting x at 1 into [a, b, c] records x=1, b=2, c=3.
        this.RebuildIndices(index);
    }

    public bool Remove(T item)
    {
        int index = this.IndexOf(item);
        if (index < 0)
        {
            return false;
        }

        this.RemoveAt(index);
        return true;
    }

    public void RemoveAt(int index)
    {
        T item = this.list[index];
        this.list.RemoveAt(index);
        this.items.Remove(item);
        this.itemToIndex.Remove(item);
        // Items after the removed slot moved down by one; removing a from [a, b, c] leaves b=0,
        // c=1.
        this.RebuildIndices(index);
    }

    public void SwapAt(int indexA, int indexB)
    {
        if (indexA == indexB)
        {
            return;
        }

        // Only positions change, so the hash set is untouched and just the two dictionary entries
        // are exchanged.
        T itemA = this.list[indexA];
        T itemB = this.list[indexB];
        this.list[indexA] = itemB;
        this.list[indexB] = itemA;
        this.itemToIndex[itemA] = indexB;
        this.itemToIndex[itemB] = indexA;
    }

    public void ExceptWith(IEnumerable<T> other)
    {
        foreach (var item in other)
        {
            this.Remove(item);
        }
    }

    public void IntersectWith(IEnumerable<T> other)
    {
        // The other sequence is copied with this set's comparer, so both sides use the same
        // equality and it is enumerated only once.
        HashSet<T> copy = new(other, this.comparer);
        // The loop walks backward so that the shifting done by RemoveAt never moves an element
        // that has not been visited yet.
        for (int i = this.list.Count - 1; i >= 0; i--)
        {
            if (!copy.Contains(this.list[i]))
            {
                this.RemoveAt(i);
            }
        }
    }

    public void SymmetricExceptWith(IEnumerable<T> other)
    {
        HashSet<T> copy = new(this.comparer);
        using var toAdd = PooledList<T>.Get();

        // The copy drops repeats in the other sequence, and items missing here are collected
        // before anything is removed; with [a, b] and other {b, c}, b is removed and c appended,
        // giving [a, c].
        foreach (var item in other)
        {
            if (copy.Add(item))
            {
                if (!this.items.Contains(item))
                {
                    toAdd.Add(item);
                }
            }
        }

        for (int i = this.list.Count - 1; i >= 0; i--)
        {
            if (copy.Contains(this.list[i]))
            {
                this.RemoveAt(i);
            }
        }

        this.AddRange(toAdd);
    }

    public void UnionWith(IEnumerable<T> other)
    {
        foreach (var item in other)
        {
            this.TryAdd(item);
        }
    }

    public bool IsSubsetOf(IEnumerable<T> other) => this.items.IsSubsetOf(other);

    public bool IsProperSubsetOf(IEnumerable<T> other) => this.items.IsProperSubsetOf(other);

    public bool IsSupersetOf(IEnumerable<T> other) => this.items.IsSupersetOf(other);

    public bool IsProperSupersetOf(IEnumerable<T> other) => this.items.IsProperSupersetOf(other);

    public bool Overlaps(IEnumerable<T> other) => this.items.Overlaps(other);

    public bool SetEquals(IEnumerable<T> other) => this.items.SetEquals(other);

    /// <summary>
    /// Rewrites the entry of every item from startIndex to the end, so its cost grows with the
    /// number of items after that point.
    /// </summary>
    private void RebuildIndices(int startIndex)
    {
        for (int i = startIndex; i < this.list.Count; i++)
        {
            T item = this.list[i];
            this.itemToIndex[item] = i;
        }
    }

    /// <summary>
    /// Returns the list's struct enumerator, so a foreach over a ListSet does not box it; as with
    /// List, changing the set during enumeration makes the enumerator throw.
    /// </summary>
    public List<T>.Enumerator GetEnumerator() => this.list.GetEnumerator();

    IEnumerator<T> IEnumerable<T>.GetEnumerator() => this.list.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();

    void ICollection.CopyTo(Array array, int index)
    {
        ((System.Collections.ICollection)this.list).CopyTo(array, index);
    }

    bool ICollection.IsSynchronized => false;

    object ICollection.SyncRoot => this;
}
