using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace PaintDotNet.Collections;

/// <summary>
/// A read-only view of a dictionary: its keys as a set view, lookups by <see cref="KeyComparer"/>,
/// and enumeration of the pairs. Views are composed (except, intersect, override) without copying;
/// <see cref="DictionaryViewExtensions"/> holds the operators.
/// </summary>
internal interface IDictionaryView<TKey, TValue>
    : IEnumerable<KeyValuePair<TKey, TValue>>,
      IKeysView<TKey>
{
    IEqualityComparer<TKey> KeyComparer { get; }

    bool ContainsKey(TKey key);

    bool TryGetValue(TKey key, [MaybeNullWhen(false)] out TValue value);
}

/// <summary>A collection whose keys can be seen as a set view.</summary>
internal interface IKeysView<TKey>
{
    ISetView<TKey> Keys { get; }
}

/// <summary>A dictionary view that records edits on top of a base view until <see cref="ToDictionaryView"/> freezes them.</summary>
internal interface IDictionaryViewBuilder<TKey, TValue>
    : IDictionaryView<TKey, TValue>
{
    /// <summary>True once any edit has been made since the builder was created.</summary>
    bool IsModified { get; }

    void Clear();

    bool Remove(TKey key);

    void RemoveRange(IEnumerable<TKey> keys);

    void SetItem(TKey key, TValue value);

    void SetItems(IEnumerable<KeyValuePair<TKey, TValue>> items);

    IDictionaryView<TKey, TValue> ToDictionaryView();
}

/// <summary>A dictionary view that can be changed in place; readers take snapshots.</summary>
internal interface IMutableDictionaryView<TKey, TValue>
    : IEnumerable<KeyValuePair<TKey, TValue>>
{
    IEqualityComparer<TKey> KeyComparer { get; }

    bool ContainsKey(TKey key);

    bool TryGetValue(TKey key, [MaybeNullWhen(false)] out TValue value);

    void Clear();

    TValue GetOrAdd(TKey key, TValue value);

    TValue GetOrAdd(TKey key, Func<TValue> valueGenerator);

    TValue GetOrAdd(TKey key, Func<TKey, TValue> valueGenerator);

    bool Remove(TKey key);

    bool Remove(TKey key, [MaybeNullWhen(false)] out TValue removedValue);

    void SetItem(TKey key, TValue value);

    /// <summary>The contents as they are now, unaffected by later edits.</summary>
    IDictionaryView<TKey, TValue> GetSnapshot();

    /// <summary>Replaces the contents with the view that <paramref name="newViewGenerator"/> makes from the current one.</summary>
    void Transform(Func<IDictionaryView<TKey, TValue>, IDictionaryView<TKey, TValue>> newViewGenerator);
}

/// <summary>A dictionary that makes its own view (instead of being wrapped).</summary>
internal interface IToDictionaryView<TKey, TValue>
{
    IDictionaryView<TKey, TValue> ToDictionaryView();
}

/// <summary>A dictionary view that makes its own builder (instead of the generic layered one).</summary>
internal interface IToDictionaryViewBuilder<TKey, TValue>
{
    IDictionaryViewBuilder<TKey, TValue> ToDictionaryViewBuilder();
}

/// <summary>A dictionary view that knows how to collapse its chain of composed views into one dictionary.</summary>
internal interface IDictionaryViewToFlattened<TKey, TValue>
{
    IDictionaryView<TKey, TValue> ToFlattened();
}

/// <summary>As <see cref="IDictionaryViewToFlattened{TKey, TValue}"/>, off the calling thread.</summary>
internal interface IDictionaryViewToFlattenedAsync<TKey, TValue>
{
    Task<IDictionaryView<TKey, TValue>> ToFlattenedAsync();
}

/// <summary>A collection that makes an immutable dictionary of its pairs more cheaply than by enumeration.</summary>
internal interface IToImmutableDictionary<TKey, TValue>
    where TKey : notnull
{
    System.Collections.Immutable.ImmutableDictionary<TKey, TValue> ToImmutableDictionary();
}

/// <summary>A collection that makes an immutable hash set of its items more cheaply than by enumeration.</summary>
internal interface IToImmutableHashSet<T>
{
    System.Collections.Immutable.ImmutableHashSet<T> ToImmutableHashSet();
}
