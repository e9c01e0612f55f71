using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Collections;

/// <summary>
/// A mutable, multi-value dictionary type built on top of <see cref="ImmutableDictionary{TKey,TValue}"/>
/// and <see cref="ImmutableHashSet{T}"/>.
/// </summary>
/// <typeparam name="TKey">The dictionary key type.</typeparam>
/// <typeparam name="TValue">The multi-value set value type.</typeparam>
[SuppressMessage("Naming", "CA1716")]
internal sealed class SnapshottableMultiValueSetDictionary<TKey, TValue>
    : IReadOnlyDictionary<TKey, IReadOnlySet<TValue>>,
    IToImmutableDictionary<TKey, ImmutableHashSet<TValue>>,
    ICloneable
    where TKey : notnull
    where TValue : notnull
{
    /// <summary>
    /// Every mutation replaces this reference with a new immutable dictionary, so a snapshot handed
    /// out earlier never changes and a clone can share it until either side writes.
    /// </summary>
    private ImmutableDictionary<TKey, ImmutableHashSet<TValue>> snapshot;
    private readonly IEqualityComparer<TKey> keyComparer;
    private readonly IEqualityComparer<TValue> valueComparer;

    /// <summary>
    /// Constructs a new instance of the <see cref="SnapshottableMultiValueSetDictionary{TKey,TValue}"/>
    /// class.
    /// </summary>
    public SnapshottableMultiValueSetDictionary()
        : this((IEqualityComparer<TKey>?)null)
    {
    }

    /// <summary>
    /// Constructs a new instance of the <see cref="SnapshottableMultiValueSetDictionary{TKey,TValue}"/>
    /// class.
    /// </summary>
    /// <param name="keyComparer">
    /// The equality comparer to use when comparing key values for equality.
    /// If this is <see langword="null"/>, then <see cref="EqualityComparer{T}.Default"/> is used.
    /// </param>
    public SnapshottableMultiValueSetDictionary(IEqualityComparer<TKey>? keyComparer)
        : this(keyComparer, null)
    {
    }

    /// <summary>
    /// Constructs a new instance of the <see cref="SnapshottableMultiValueSetDictionary{TKey,TValue}"/>
    /// class.
    /// </summary>
    /// <param name="keyComparer">
    /// The equality comparer to use when comparing key values for equality.
    /// If this is <see langword="null"/>, then <see cref="EqualityComparer{T}.Default"/> is used.
    /// </param>
    /// <param name="valueComparer">
    /// The equality comparer to use when comparing value values for equality.
    /// If this is <see langword="null"/>, then <see cref="EqualityComparer{T}.Default"/> is used.
    /// </param>
    public SnapshottableMultiValueSetDictionary(IEqualityComparer<TKey>? keyComparer, IEqualityComparer<TValue>? valueComparer)
    {
        this.keyComparer = keyComparer ?? EqualityComparer<TKey>.Default;
        this.valueComparer = valueComparer ?? EqualityComparer<TValue>.Default;

        snapshot = ImmutableDictionary.Create<TKey, ImmutableHashSet<TValue>>(this.keyComparer);
    }

    /// <summary>
    /// Constructs a new instance of the <see cref="SnapshottableMultiValueSetDictionary{TKey,TValue}"/>
    /// class.
    /// </summary>
    /// <param name="entries">
    /// The elements to initialize the dictionary with.
    /// </param>
    /// <exception cref="ArgumentNullException"><paramref name="entries"/> is <see langword="null"/>.</exception>
    public SnapshottableMultiValueSetDictionary(IEnumerable<KeyValuePair<TKey, TValue>> entries)
        : this(entries, null)
    {
    }

    /// <summary>
    /// Constructs a new instance of the <see cref="SnapshottableMultiValueSetDictionary{TKey,TValue}"/>
    /// class.
    /// </summary>
    /// <param name="entries">
    /// The elements to initialize the dictionary with.
    /// </param>
    /// <param name="keyComparer">
    /// The equality comparer to use when comparing key values for equality.
    /// If this is <see langword="null"/>, then <see cref="EqualityComparer{T}.Default"/> is used.
    /// </param>
    /// <exception cref="ArgumentNullException"><paramref name="entries"/> is <see langword="null"/>.</exception>
    public SnapshottableMultiValueSetDictionary(IEnumerable<KeyValuePair<TKey, TValue>> entries, IEqualityComparer<TKey>? keyComparer)
        : this(entries, keyComparer, null)
    {
    }

    /// <summary>
    /// Constructs a new instance of the <see cref="SnapshottableMultiValueSetDictionary{TKey,TValue}"/>
    /// class.
    /// </summary>
    /// <param name="entries">
    /// The elements to initialize the dictionary with.
    /// </param>
    /// <param name="keyComparer">
    /// The equality comparer to use when comparing key values for equality.
    /// If this is <see langword="null"/>, then <see cref="EqualityComparer{T}.Default"/> is used.
    /// </param>
    /// <param name="valueComparer">
    /// The equality comparer to use when comparing value values for equality.
    /// If this is <see langword="null"/>, then <see cref="EqualityComparer{T}.Default"/> is used.
    /// </param>
    /// <exception cref="ArgumentNullException"><paramref name="entries"/> is <see langword="null"/>.</exception>
    public SnapshottableMultiValueSetDictionary(
        IEnumerable<KeyValuePair<TKey, TValue>> entries,
        IEqualityComparer<TKey>? keyComparer,
        IEqualityComparer<TValue>? valueComparer)
        : this(keyComparer, valueComparer)
    {
        if (entries is null)
        {
            throw new ArgumentNullException(nameof(entries));
        }

        AddRange(entries);
    }

    /// <summary>
    /// Constructs a new instance of the <see cref="SnapshottableMultiValueSetDictionary{TKey,TValue}"/>
    /// class.
    /// </summary>
    /// <param name="entries">
    /// The elements to initialize the dictionary with.
    /// </param>
    /// <exception cref="ArgumentNullException"><paramref name="entries"/> is <see langword="null"/>.</exception>
    public SnapshottableMultiValueSetDictionary(IEnumerable<KeyValuePair<TKey, IEnumerable<TValue>>> entries)
        : this(entries, null)
    {
    }

    /// <summary>
    /// Constructs a new instance of the <see cref="SnapshottableMultiValueSetDictionary{TKey,TValue}"/>
    /// class.
    /// </summary>
    /// <param name="entries">
    /// The elements to initialize the dictionary with.
    /// </param>
    /// <param name="keyComparer">
    /// The equality comparer to use when comparing key values for equality.
    /// If this is <see langword="null"/>, then <see cref="EqualityComparer{T}.Default"/> is used.
    /// </param>
    /// <exception cref="ArgumentNullException"><paramref name="entries"/> is <see langword="null"/>.</exception>
    public SnapshottableMultiValueSetDictionary(IEnumerable<KeyValuePair<TKey, IEnumerable<TValue>>> entries, IEqualityComparer<TKey>? keyComparer)
        : this(entries, keyComparer, null)
    {
    }

    /// <summary>
    /// Constructs a new instance of the <see cref="SnapshottableMultiValueSetDictionary{TKey,TValue}"/>
    /// class.
    /// </summary>
    /// <param name="entries">
    /// The elements to initialize the dictionary with.
    /// </param>
    /// <param name="keyComparer">
    /// The equality comparer to use when comparing key values for equality.
    /// If this is <see langword="null"/>, then <see cref="EqualityComparer{T}.Default"/> is used.
    /// </param>
    /// <param name="valueComparer">
    /// The equality comparer to use when comparing value values for equality.
    /// If this is <see langword="null"/>, then <see cref="EqualityComparer{T}.Default"/> is used.
    /// </param>
    /// <exception cref="ArgumentNullException"><paramref name="entries"/> is <see langword="null"/>.</exception>
    public SnapshottableMultiValueSetDictionary(
        IEnumerable<KeyValuePair<TKey, IEnumerable<TValue>>> entries,
        IEqualityComparer<TKey>? keyComparer,
        IEqualityComparer<TValue>? valueComparer)
        : this(keyComparer, valueComparer)
    {
        if (entries is null)
        {
            throw new ArgumentNullException(nameof(entries));
        }

        // SetItems is used rather than AddRange so that duplicate keys in the input are merged;
        // the dictionary is empty here, so replacing loses nothing.
        SetItems(entries);
    }

    /// <summary>
    /// Constructs a new instance of the <see cref="SnapshottableMultiValueSetDictionary{TKey,TValue}"/>
    /// class.
    /// </summary>
    /// <param name="snapshot">The immutable dictionary to base the dictionary on; this is aliased.</param>
    public SnapshottableMultiValueSetDictionary(ImmutableDictionary<TKey, ImmutableHashSet<TValue>> snapshot)
        : this(snapshot, null)
    {
    }

    /// <summary>
    /// Constructs a new instance of the <see cref="SnapshottableMultiValueSetDictionary{TKey,TValue}"/>
    /// class.
    /// </summary>
    /// <param name="snapshot">The immutable dictionary to base the dictionary on; this is aliased.</param>
    /// <param name="valueComparer">The equality comparer to use for the values.</param>
    public SnapshottableMultiValueSetDictionary(ImmutableDictionary<TKey, ImmutableHashSet<TValue>> snapshot, IEqualityComparer<TValue>? valueComparer)
    {
        // The key comparer is taken from the aliased snapshot so that the field and the
        // dictionary's actual lookups agree.
        this.keyComparer = snapshot.KeyComparer;
        this.valueComparer = valueComparer ?? EqualityComparer<TValue>.Default;
        // Only the reference is stored, so this is constant time and the caller's immutable
        // dictionary is shared, not copied.
        this.snapshot = snapshot;
    }

    private SnapshottableMultiValueSetDictionary(SnapshottableMultiValueSetDictionary<TKey, TValue> cloneFrom)
    {
        // Sharing the immutable snapshot is what makes Clone O(1); later writes on either instance
        // produce a new dictionary and leave the other alone.
        this.snapshot = cloneFrom.snapshot;
        this.keyComparer = cloneFrom.keyComparer;
        this.valueComparer = cloneFrom.valueComparer;
    }

    /// <summary>
    /// Gets the current dictionary key comparer.
    /// </summary>
    public IEqualityComparer<TKey> KeyComparer => keyComparer;

    /// <summary>
    /// Gets the current dictionary value comparer.
    /// </summary>
    public IEqualityComparer<TValue> ValueComparer => valueComparer;

    /// <summary>
    /// Gets the count of key values in the dictionary.
    /// </summary>
    public int KeyCount => this.snapshot.Count;

    int IReadOnlyCollection<KeyValuePair<TKey, IReadOnlySet<TValue>>>.Count => snapshot.Count;

    /// <summary>
    /// Gets the set of values associated with the given key.
    /// </summary>
    /// <param name="key">The key to lookup with.</param>
    /// <exception cref="KeyNotFoundException"><paramref name="key"/> does not exist in the dictionary.</exception>
    public IReadOnlySet<TValue> this[TKey key]
    {
        get
        {
            ArgumentNullException.ThrowIfNull(key);

            if (this.snapshot.TryGetValue(key, out ImmutableHashSet<TValue>? values))
            {
                return values;
            }
            else
            {
                throw new KeyNotFoundException();
            }
        }
    }

    /// <summary>
    /// Gets a collection of all keys in the dictionary.
    /// </summary>
    public ICollection<TKey> Keys => ((IDictionary<TKey, ImmutableHashSet<TValue>>)snapshot).Keys;

    IEnumerable<TKey> IReadOnlyDictionary<TKey, IReadOnlySet<TValue>>.Keys => snapshot.Keys;

    /// <summary>
    /// Gets a collection of all value elements in the dictionary.
    /// This includes multi-value sets; they are flattened.
    /// </summary>
    public IEnumerable<TValue> Values
    {
        get
        {
            // Lazy iterator over the snapshot captured when enumeration begins; later writes do
            // not affect a running enumeration.
            foreach (KeyValuePair<TKey, ImmutableHashSet<TValue>> keyValues in snapshot)
            {
                foreach (TValue value in keyValues.Value)
                {
                    yield return value;
                }
            }
        }
    }

    /// <summary>
    /// Goes through the IDictionary view because the immutable dictionary's Values yields
    /// ImmutableHashSet, which must be surfaced as IReadOnlySet.
    /// </summary>
    IEnumerable<IReadOnlySet<TValue>> IReadOnlyDictionary<TKey, IReadOnlySet<TValue>>.Values => ((IDictionary<TKey, ImmutableHashSet<TValue>>)snapshot).Values.AsReadOnlyCollection();

    /// <summary>
    /// Gets the entries in the dictionary.
    /// This includes multi-value sets; they are flattened.
    /// </summary>
    public IEnumerable<KeyValuePair<TKey, TValue>> Entries
    {
        get
        {
            foreach (KeyValuePair<TKey, ImmutableHashSet<TValue>> keyValues in snapshot)
            {
                foreach (TValue value in keyValues.Value)
                {
                    yield return new KeyValuePair<TKey, TValue>(keyValues.Key, value);
                }
            }
        }
    }

    /// <summary>
    /// Adds one value element to a key's value set.
    /// </summary>
    /// <param name="key">The key's value set will receive a new element.</param>
    /// <param name="value">The new element to add.</param>
    /// <exception cref="ArgumentNullException"><paramref name="key"/> is <see langword="null"/>.</exception>
    public void Add(TKey key, TValue value)
    {
        ArgumentNullException.ThrowIfNull(key);

        if (snapshot.TryGetValue(key, out ImmutableHashSet<TValue>? values))
        {
            values = values.Add(value);
        }
        else
        {
            // A new key's set is created with this instance's value comparer so every set in the
            // dictionary compares values the same way.
            values = ImmutableHashSet.Create(this.valueComparer, value);
        }

        snapshot = snapshot.SetItem(key, values);
    }

    /// <summary>
    /// Adds several value elements to a key's value set.
    /// </summary>
    /// <param name="key">The key's value set will receive the new elements.</param>
    /// <param name="values">The new elements to add.</param>
    /// <exception cref="ArgumentNullException"><paramref name="key"/> is <see langword="null"/>.</exception>
    /// <exception cref="ArgumentNullException"><paramref name="values"/> is <see langword="null"/>.</exception>
    public void AddRange(TKey key, IEnumerable<TValue> values)
    {
        ArgumentNullException.ThrowIfNull(key);
        ArgumentNullException.ThrowIfNull(values);

        if (!snapshot.TryGetValue(key, out ImmutableHashSet<TValue>? valuesImmutableSet))
        {
            // An absent key starts from an empty set with the value comparer. If values is empty,
            // the key is still stored, mapped to an empty set.
            valuesImmutableSet = ImmutableHashSet.Create(this.valueComparer);
        }

        valuesImmutableSet = valuesImmutableSet.Union(values);
        snapshot = snapshot.SetItem(key, valuesImmutableSet);
    }

    /// <summary>
    /// Adds several key-value pairs to the dictionary.
    /// </summary>
    /// <param name="entries">
    /// The new elements to add.
    /// </param>
    public void AddRange(IEnumerable<KeyValuePair<TKey, TValue>> entries)
    {
        using IEnumerator<KeyValuePair<TKey, TValue>> enumerator = entries.GetEnumerator();

        if (!enumerator.MoveNext())
        {
            return;
        }

        // Runs of consecutive entries with an equal key are batched into a single Union and
        // SetItem, so three pairs ("a",1), ("a",2), ("b",3) cost two snapshot writes instead of
        // three. Keys that recur non-adjacently still merge, just in separate batches.
        TKey currentKey = enumerator.Current.Key;
        TValue firstValue = enumerator.Current.Value;
        // The pooled list starts holding the first value, which is why the loop below begins from
        // the second element.
        IPooledList<TValue> currentValues = PooledList<TValue>.Get(new ReadOnlySpan<TValue>(in firstValue));

        try
        {
            while (enumerator.MoveNext())
            {
                if (this.keyComparer.Equals(currentKey, enumerator.Current.Key))
                {
                    currentValues.Add(enumerator.Current.Value);
                }
                else
                {
                    AddCurrentValues();

                    currentKey = enumerator.Current.Key;
                    // AddCurrentValues has just cleared the list, so this value starts the new
                    // key's batch.
                    currentValues.Add(enumerator.Current.Value);
                }
            }

            // Flushes the final run, which the loop never reaches because it flushes only on a key
            // change.
            AddCurrentValues();
        }
        finally
        {
            // The list is rented from a pool, so it is disposed even if enumeration or a comparer
            // throws part way; values already flushed stay added.
            currentValues?.Dispose();
        }

        void AddCurrentValues()
        {
            // Guards against flushing an empty batch, which would create a key with an empty set.
            if (currentValues.Count > 0)
            {
                AddRange(currentKey, currentValues);
                currentValues.Clear();
            }
        }
    }

    /// <summary>
    /// Adds several key-value pairs to the dictionary.
    /// </summary>
    /// <param name="entries">
    /// The new elements to add.
    /// </param>
    public void AddRange(IEnumerable<KeyValuePair<TKey, IEnumerable<TValue>>> entries)
    {
        foreach (KeyValuePair<TKey, IEnumerable<TValue>> keyAndValues in entries)
        {
            AddRange(keyAndValues.Key, keyAndValues.Value);
        }
    }

    /// <summary>
    /// Clears the contents of this dictionary.
    /// </summary>
    public void Clear()
    {
        this.snapshot = snapshot.Clear();
    }

    /// <summary>
    /// Creates a new dictionary based on this one.
    /// </summary>
    /// <remarks>
    /// Cloning is <b>constant</b> time, i.e. <b>O(1)</b>
    /// </remarks>
    public SnapshottableMultiValueSetDictionary<TKey, TValue> Clone()
    {
        return new(this);
    }

    object ICloneable.Clone()
    {
        return Clone();
    }

    /// <summary>
    /// Determines if a given key-value pair exists in this dictionary.
    /// </summary>
    /// <param name="key">The key to lookup.</param>
    /// <param name="value">The value to lookup.</param>
    /// <exception cref="ArgumentNullException"><paramref name="key"/> is <see langword="null"/></exception>
    public bool Contains(TKey key, TValue value)
    {
        ArgumentNullException.ThrowIfNull(key);

        return this.snapshot.TryGetValue(key, out ImmutableHashSet<TValue>? values)
            && values.Contains(value);
    }

    /// <summary>
    /// Determines if a given key exists in this dictionary.
    /// </summary>
    /// <param name="key">The key to lookup.</param>
    /// <exception cref="ArgumentNullException"><paramref name="key"/> is <see langword="null"/></exception>
    public bool ContainsKey(TKey key)
    {
        ArgumentNullException.ThrowIfNull(key);

        return snapshot.ContainsKey(key);
    }

    /// <summary>
    /// Determines if a given value exists in this dictionary (for any key.)
    /// </summary>
    /// <param name="value">The value to lookup.</param>
    public bool ContainsValue(TValue value)
    {
        // Linear scan of every key's set, so the cost grows with the number of keys.
        foreach (ImmutableHashSet<TValue> values in this.snapshot.Values)
        {
            if (values.Contains(value))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Removes a key from the dictionary.
    /// </summary>
    /// <param name="key">The key to remove.</param>
    /// <returns><see langword="true"/> if any changes were made.</returns>
    public bool Remove(TKey key)
    {
        ArgumentNullException.ThrowIfNull(key);

        // Removing an absent key returns the same dictionary instance, which makes reference
        // comparison report whether anything changed.
        ImmutableDictionary<TKey, ImmutableHashSet<TValue>> newSnapshot = this.snapshot.Remove(key);
        bool changed = this.snapshot != newSnapshot;
        this.snapshot = newSnapshot;
        return changed;
    }

    /// <summary>
    /// Removes a specific key-value pair from the dictionary.
    /// </summary>
    /// <param name="key">The key to remove.</param>
    /// <param name="value">The value to remove.</param>
    /// <returns><see langword="true"/> if any changes were made.</returns>
    public bool Remove(TKey key, TValue value)
    {
        ArgumentNullException.ThrowIfNull(key);

        if (!this.snapshot.TryGetValue(key, out ImmutableHashSet<TValue>? values))
        {
            return false;
        }

        // ImmutableHashSet returns the same instance when the value is absent, so reference
        // inequality is how a real removal is detected.
        ImmutableHashSet<TValue> newValues = values.Remove(value);
        bool changed = values != newValues;
        // A key whose set becomes empty is removed entirely, so no key ever maps to an empty set
        // through this method.
        if (newValues.Count == 0)
        {
            this.snapshot = this.snapshot.Remove(key);
            return changed;
        }

        this.snapshot = this.snapshot.SetItem(key, newValues);
        return changed;
    }

    /// <summary>
    /// Removes a specific key-value pair from the dictionary.
    /// </summary>
    /// <param name="item">The key-value pair item to remove.</param>
    /// <returns><see langword="true"/> if any changes were made.</returns>
    public bool Remove(KeyValuePair<TKey, TValue> item)
    {
        return Remove(item.Key, item.Value);
    }

    /// <summary>
    /// Removes a set of keys from the dictionary.
    /// </summary>
    /// <param name="keys">The keys to remove.</param>
    public void RemoveRange(IEnumerable<TKey> keys)
    {
        snapshot = snapshot.RemoveRange(keys);
    }

    /// <summary>
    /// Sets a key-value pair in the dictionary.
    /// </summary>
    /// <remarks>
    /// Any existing value(s) for <paramref name="key"/> will be removed.
    /// </remarks>
    /// <param name="key">The key to set.</param>
    /// <param name="value">The value to set.</param>
    /// <exception cref="ArgumentNullException"><paramref name="key"/> is <see langword="null"/>.</exception>
    public void SetItem(TKey key, TValue value)
    {
        ArgumentNullException.ThrowIfNull(key);

        ImmutableHashSet<TValue> values = ImmutableHashSet.Create(this.valueComparer, value);
        snapshot = snapshot.SetItem(key, values);
    }

    /// <summary>
    /// Sets a key's values.
    /// </summary>
    /// <param name="key">The key to set.</param>
    /// <param name="values">The value(s) to set.</param>
    public void SetItem(TKey key, IEnumerable<TValue> values)
    {
        ArgumentNullException.ThrowIfNull(key);

        // Starts from an empty set carrying the value comparer rather than building from values
        // directly, so the stored set uses this instance's comparer. An empty values sequence
        // leaves the key mapped to an empty set.
        ImmutableHashSet<TValue> valuesImmutableHashSet = ImmutableHashSet.Create(this.valueComparer);
        valuesImmutableHashSet = valuesImmutableHashSet.Union(values);
        snapshot = snapshot.SetItem(key, valuesImmutableHashSet);
    }

    /// <summary>
    /// Sets a collection of key's values.
    /// </summary>
    /// <param name="items">The items to set.</param>
    public void SetItems(IEnumerable<KeyValuePair<TKey, IEnumerable<TValue>>> items)
    {
        // Tracks keys seen in this call: the first occurrence replaces whatever the key held
        // before, and later occurrences of the same key add to it, so duplicates in the input
        // merge instead of overwriting one another.
        HashSet<TKey> set = new(this.keyComparer);
        foreach (KeyValuePair<TKey, IEnumerable<TValue>> item in items)
        {
            if (set.Add(item.Key))
            {
                SetItem(item.Key, item.Value);
            }
            else
            {
                AddRange(item.Key, item.Value);
            }
        }
    }

    /// <summary>
    /// Sets a collection of key's values.
    /// </summary>
    /// <param name="items">The items to set.</param>
    public void SetItems(IEnumerable<KeyValuePair<TKey, TValue>> items)
    {
        // Same rule as the overload above: the first occurrence of a key replaces, later ones add.
        // For ("a",1), ("a",2) the key ends up with {1, 2}.
        HashSet<TKey> set = new(this.keyComparer);
        foreach (KeyValuePair<TKey, TValue> item in items)
        {
            if (set.Add(item.Key))
            {
                SetItem(item.Key, item.Value);
            }
            else
            {
                Add(item.Key, item.Value);
            }
        }
    }

    /// <summary>
    /// Tries to get the value associated with given key.
    /// </summary>
    /// <param name="key">The key to lookup.</param>
    /// <param name="values">Will be set to the value associated with the key.</param>
    /// <returns><see langword="true"/> if the key exists in the dictionary, otherwise <see langword="false"/>.</returns>
    public bool TryGetValue(TKey key, [NotNullWhen(true)] out IReadOnlySet<TValue>? values)
    {
        ArgumentNullException.ThrowIfNull(key);

        bool result = this.snapshot.TryGetValue(key, out ImmutableHashSet<TValue>? valuesSet);
        values = valuesSet;
        return result;
    }

    /// <summary>
    /// Gets the internal snapshot representation as an immutable dictionary.
    /// </summary>
    /// <remarks>
    /// The snapshot is a read-only snapshot of the dictionary's contents at the time of the call.
    /// Any future modification to the dictionary (or snapshot) will have no effect on the returned snapshot.
    /// </remarks>
    public ImmutableDictionary<TKey, ImmutableHashSet<TValue>> GetSnapshot() => this.snapshot;

    /// <summary>
    /// Sets the internal snapshot representation via an immutable dictionary.
    /// </summary>
    /// <remarks>
    /// The given snapshot is adapted to use this dictionary's current key and value comparers.
    /// </remarks>
    public void SetSnapshot(ImmutableDictionary<TKey, ImmutableHashSet<TValue>> snapshot)
    {
        // The incoming snapshot is re-wrapped with this instance's key comparer and its current
        // value comparer, which keeps lookups consistent with the comparer the other members use.
        this.snapshot = snapshot.WithComparers(this.snapshot.KeyComparer, this.snapshot.ValueComparer);
    }

    ImmutableDictionary<TKey, ImmutableHashSet<TValue>> IToImmutableDictionary<TKey, ImmutableHashSet<TValue>>.ToImmutableDictionary()
    {
        return this.snapshot;
    }

    /// <summary>
    /// Gets an enumerator for the dictionary entries.
    /// </summary>
    public IEnumerator<KeyValuePair<TKey, IReadOnlySet<TValue>>> GetEnumerator()
    {
        foreach (KeyValuePair<TKey, ImmutableHashSet<TValue>> entry in snapshot)
        {
            yield return new(entry.Key, entry.Value);
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
