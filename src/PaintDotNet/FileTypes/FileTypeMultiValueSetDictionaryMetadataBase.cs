/*
 * Base for metadata sections that map each key to a set of values, stored in a snapshottable
 * multi-value set dictionary. Subclasses use the protected members. Each mutating member forwards
 * to the inner dictionary and then raises Changed, which a containing FileTypeMetadata can forward
 * to its own event. Snapshots are immutable dictionaries of immutable hash sets, so subclasses can
 * take the whole state as a snapshot and later restore it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

internal abstract class FileTypeMultiValueSetDictionaryMetadataBase<TKey, TValue>
    : RefTrackedObject
    where TKey : notnull, IEquatable<TKey>
{
    private readonly Collections.SnapshottableMultiValueSetDictionary<TKey, TValue> items;

    protected FileTypeMultiValueSetDictionaryMetadataBase()
    {
        this.items = new();
    }

    protected FileTypeMultiValueSetDictionaryMetadataBase(
        IEnumerable<KeyValuePair<TKey, TValue>> items)
    {
        this.items = new(items);
    }

    protected FileTypeMultiValueSetDictionaryMetadataBase(
        IEnumerable<KeyValuePair<TKey, IEnumerable<TValue>>> items)
    {
        this.items = new(items);
    }

    protected FileTypeMultiValueSetDictionaryMetadataBase(
        ImmutableDictionary<TKey, ImmutableHashSet<TValue>> snapshot)
    {
        this.items = new();
        // Raises Changed during construction, before any subscriber can have been added.
        this.SetSnapshot(snapshot);
    }

    public event EventHandler? Changed;
    protected virtual void OnChanged() => this.Changed.Raise(this);

    protected ImmutableDictionary<TKey, ImmutableHashSet<TValue>> GetSnapshot() => this.items.GetSnapshot();

    protected void SetSnapshot(ImmutableDictionary<TKey, ImmutableHashSet<TValue>> snapshot)
    {
        this.items.SetSnapshot(snapshot);
        this.OnChanged();
    }

    /// <summary>
    /// Counts keys, not the values stored under them.
    /// </summary>
    protected int Count => this.items.KeyCount;

    protected void Add(TKey key, TValue value)
    {
        this.items.Add(key, value);
        this.OnChanged();
    }

    protected void AddRange(IEnumerable<KeyValuePair<TKey, TValue>> items)
    {
        this.items.AddRange(items);
        this.OnChanged();
    }

    protected void Clear()
    {
        this.items.Clear();
        this.OnChanged();
    }

    protected bool ContainsKey(TKey propertyPath) => this.items.ContainsKey(propertyPath);

    protected ICollection<TKey> GetKeys() => this.items.Keys;

    /// <summary>
    /// A missing key yields an empty sequence, and the method returns whether any values came back,
    /// so false covers both a missing key and a key with no values.
    /// </summary>
    protected bool TryGetValues(TKey key, out IEnumerable<TValue> values)
    {
        values = this.items.TryGetValue(key, out var value)
            ? value
            : [];

        return values.Any();
    }

    protected IEnumerable<TValue> GetValues() => this.items.Values;

    /// <summary>
    /// A missing key gives an empty sequence rather than throwing.
    /// </summary>
    protected IEnumerable<TValue> GetValues(TKey key) => this.items.TryGetValue(key, out var value)
        ? value
        : [];

    protected IEnumerable<KeyValuePair<TKey, TValue>> GetEntries() => this.items.Entries;

    /// <summary>
    /// Changed fires only when a key was actually removed.
    /// </summary>
    protected bool Remove(TKey path)
    {
        if (this.items.Remove(path))
        {
            this.OnChanged();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Unlike Remove, this raises Changed even when none of the keys were present.
    /// </summary>
    protected void RemoveRange(IEnumerable<TKey> keys)
    {
        this.items.RemoveRange(keys);
        this.OnChanged();
    }

    protected void SetItem(TKey key, TValue value)
    {
        this.items.SetItem(key, value);
        this.OnChanged();
    }

    protected void SetItem(TKey key, IEnumerable<TValue> values)
    {
        this.items.SetItem(key, values);
        this.OnChanged();
    }

    protected void SetItems(IEnumerable<KeyValuePair<TKey, TValue>> items)
    {
        this.items.SetItems(items);
        this.OnChanged();
    }

    protected void SetItems(IEnumerable<KeyValuePair<TKey, IEnumerable<TValue>>> items)
    {
        this.items.SetItems(items);
        this.OnChanged();
    }

    /// <summary>
    /// Rebuilds each pair so that callers see a key's value set as IEnumerable&lt;TValue&gt;.
    /// </summary>
    protected IEnumerator<KeyValuePair<TKey, IEnumerable<TValue>>> GetEnumerator()
    {
        foreach (var item in this.items)
        {
            yield return new(item.Key, item.Value);
        }
    }
}
