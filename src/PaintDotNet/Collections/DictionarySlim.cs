using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Collections;

/// <summary>
/// A small, fast dictionary whose values are reached by reference: <see cref="GetOrAddValueRef"/>
/// gives the slot of a key (adding it with a default value when missing), so that a value can be
/// read and updated in one lookup. Keys compare by their own <see cref="IEquatable{T}"/>.
/// Entries live in one array chained from a power-of-two bucket table; removed entries go to a free
/// list and are reused before the array grows. Not thread-safe.
/// </summary>
internal sealed class DictionarySlim<TKey, TValue>
    : IReadOnlyCollection<KeyValuePair<TKey, TValue>>
    where TKey : IEquatable<TKey>
{
    private const int StartOfFreeList = -3;

    private int[] buckets; // 1-based index into entries; 0 is an empty bucket
    private Entry[] entries;
    private int count;     // entries used so far, free ones included
    private int freeList = -1;
    private int freeCount;

    private struct Entry
    {
        public TKey key;
        public TValue value;

        // The 0-based index of the next entry of the chain, -1 at its end; for a free entry,
        // StartOfFreeList - (index of the next free entry).
        public int next;
    }

    public DictionarySlim()
        : this(0)
    {
    }

    public DictionarySlim(int capacity)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(capacity);
        int size = capacity < 2 ? 2 : (int)BitOperations.RoundUpToPowerOf2((uint)capacity);
        this.buckets = new int[size];
        this.entries = new Entry[size];
    }

    public int Count => this.count - this.freeCount;

    public void Clear()
    {
        Array.Clear(this.buckets);
        Array.Clear(this.entries, 0, this.count);
        this.count = 0;
        this.freeList = -1;
        this.freeCount = 0;
    }

    public bool ContainsKey(TKey key) => FindEntry(key) >= 0;

    public bool TryGetValue(TKey key, [MaybeNullWhen(false)] out TValue value)
    {
        int i = FindEntry(key);
        if (i >= 0)
        {
            value = this.entries[i].value;
            return true;
        }

        value = default;
        return false;
    }

    public bool Remove(TKey key)
    {
        ArgumentNullException.ThrowIfNull(key);
        ref int bucket = ref this.buckets[GetBucketIndex(key)];
        int previous = -1;
        int i = bucket - 1;
        while (i >= 0)
        {
            ref Entry entry = ref this.entries[i];
            if (entry.key.Equals(key))
            {
                if (previous < 0)
                {
                    bucket = entry.next + 1;
                }
                else
                {
                    this.entries[previous].next = entry.next;
                }

                entry.key = default!;
                entry.value = default!;
                entry.next = StartOfFreeList - this.freeList;
                this.freeList = i;
                ++this.freeCount;
                return true;
            }

            previous = i;
            i = entry.next;
        }

        return false;
    }

    /// <summary>
    /// The slot of <paramref name="key"/>'s value, added with <paramref name="valueIfAdded"/>
    /// when the key is missing. The reference is valid until the next addition.
    /// </summary>
    public ref TValue GetOrAddValueRef(TKey key, TValue valueIfAdded)
    {
        bool exists = ContainsKey(key);
        ref TValue value = ref GetOrAddValueRef(key);
        if (!exists)
        {
            value = valueIfAdded;
        }

        return ref value;
    }

    /// <summary>
    /// The slot of <paramref name="key"/>'s value, added with a default value when the key is
    /// missing. The reference is valid until the next addition, which may move the entries.
    /// </summary>
    public ref TValue GetOrAddValueRef(TKey key)
    {
        ArgumentNullException.ThrowIfNull(key);
        int bucketIndex = GetBucketIndex(key);
        for (int i = this.buckets[bucketIndex] - 1; i >= 0; i = this.entries[i].next)
        {
            if (this.entries[i].key.Equals(key))
            {
                return ref this.entries[i].value;
            }
        }

        int index;
        if (this.freeCount > 0)
        {
            index = this.freeList;
            this.freeList = StartOfFreeList - this.entries[index].next;
            --this.freeCount;
        }
        else
        {
            if (this.count == this.entries.Length)
            {
                Resize();
                bucketIndex = GetBucketIndex(key);
            }

            index = this.count;
            ++this.count;
        }

        ref Entry newEntry = ref this.entries[index];
        newEntry.key = key;
        newEntry.value = default!;
        newEntry.next = this.buckets[bucketIndex] - 1;
        this.buckets[bucketIndex] = index + 1;
        return ref newEntry.value;
    }

    /// <summary>The values, in no particular order; the dictionary must not change meanwhile.</summary>
    public IEnumerable<TValue> Values
    {
        get
        {
            foreach (KeyValuePair<TKey, TValue> pair in this)
            {
                yield return pair.Value;
            }
        }
    }

    public Enumerator GetEnumerator() => new(this);

    IEnumerator<KeyValuePair<TKey, TValue>> IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator() => GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private int GetBucketIndex(TKey key) => key.GetHashCode() & (this.buckets.Length - 1);

    private int FindEntry(TKey key)
    {
        ArgumentNullException.ThrowIfNull(key);
        for (int i = this.buckets[GetBucketIndex(key)] - 1; i >= 0; i = this.entries[i].next)
        {
            if (this.entries[i].key.Equals(key))
            {
                return i;
            }
        }

        return -1;
    }

    private void Resize()
    {
        // Only called when every entry is in use (no free ones), so the entries are re-chained in
        // place into a table twice as large.
        int newSize = checked(this.entries.Length * 2);
        Entry[] newEntries = new Entry[newSize];
        Array.Copy(this.entries, newEntries, this.count);
        int[] newBuckets = new int[newSize];
        for (int i = 0; i < this.count; ++i)
        {
            int bucketIndex = newEntries[i].key.GetHashCode() & (newSize - 1);
            newEntries[i].next = newBuckets[bucketIndex] - 1;
            newBuckets[bucketIndex] = i + 1;
        }

        this.buckets = newBuckets;
        this.entries = newEntries;
    }

    /// <summary>Enumerates the pairs in no particular order; the dictionary must not change meanwhile.</summary>
    public struct Enumerator
        : IEnumerator<KeyValuePair<TKey, TValue>>
    {
        private readonly DictionarySlim<TKey, TValue> dictionary;
        private int index;
        private KeyValuePair<TKey, TValue> current;

        internal Enumerator(DictionarySlim<TKey, TValue> dictionary)
        {
            this.dictionary = dictionary;
            this.index = 0;
            this.current = default;
        }

        public readonly KeyValuePair<TKey, TValue> Current => this.current;

        readonly object IEnumerator.Current => this.current;

        public bool MoveNext()
        {
            while (this.index < this.dictionary.count)
            {
                ref Entry entry = ref this.dictionary.entries[this.index++];
                if (entry.next >= -1)
                {
                    this.current = new KeyValuePair<TKey, TValue>(entry.key, entry.value);
                    return true;
                }
            }

            this.current = default;
            return false;
        }

        public void Reset()
        {
            this.index = 0;
            this.current = default;
        }

        public readonly void Dispose()
        {
        }
    }
}
