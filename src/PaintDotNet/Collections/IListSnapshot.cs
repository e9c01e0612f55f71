using System.Collections.Generic;

namespace PaintDotNet.Collections;

/// <summary>
/// An unchanging copy of a list as it was at one moment. Snapshots of one source can be compared:
/// <see cref="IsFromSameSource"/> tells whether two were taken from the same list.
/// </summary>
internal interface IListSnapshot<T>
    : IReadOnlyList<T>
{
    /// <summary>The source's edit count when the snapshot was taken; a later snapshot has a larger one.</summary>
    long Version { get; }

    bool IsFromSameSource(IListSnapshot<T> otherSnapshot);
}

/// <summary>A list that hands out snapshots of itself.</summary>
internal interface ISnapshottableList<T>
{
    IListSnapshot<T> GetSnapshot();
}

/// <summary>
/// A snapshot of a wet list: its first <see cref="WetStartIndex"/> items are dry (settled), the
/// rest wet (provisional, e.g. the predicted tail of a brush stroke).
/// </summary>
internal interface IWetListSnapshot<T>
    : IListSnapshot<T>
{
    int WetStartIndex { get; }
}

/// <summary>A list of dry items followed by wet ones, read through snapshots.</summary>
internal interface IReadOnlyWetList<T>
    : ISnapshottableList<T>
{
    new IWetListSnapshot<T> GetSnapshot();
}

/// <summary>
/// A list of dry (settled) items followed by wet (provisional) ones: wet items can be dropped or
/// made dry; dry items stay.
/// </summary>
internal interface IWetList<T>
    : IReadOnlyWetList<T>
{
    int Count { get; }

    T this[int index] { get; }

    int WetStartIndex { get; }

    IReadOnlyList<T> DryItems { get; }

    IReadOnlyList<T> WetItems { get; }

    void AddDryItem(T item);

    void AddDryItems(IEnumerable<T> items);

    void AddWetItem(T item);

    void AddWetItems(IEnumerable<T> items);

    void ClearWetItems();

    /// <summary>Makes every wet item dry.</summary>
    void DehydrateWetItems();

    void RemoveWetItemAt(int index);

    void RemoveWetItemsRange(int startIndex, int count);
}

/// <summary>
/// A snapshot of a multi-dictionary whose pairs are kept in the order they were added, dry pairs
/// first; pairs of one key are found by index, forward or backward, among the dry or the wet ones.
/// </summary>
internal interface IWetMultiDictionarySnapshot<TKey, TValue>
    : IReadOnlyList<KeyValuePair<TKey, TValue>>
{
    long Version { get; }

    int WetStartIndex { get; }

    bool IsFromSameSource(IWetMultiDictionarySnapshot<TKey, TValue> otherSnapshot);

    bool TryGetFirstIndexForKeyDry(TKey key, out int index);

    bool TryGetFirstIndexForKeyWet(TKey key, out int index);

    bool TryGetLastIndexForKeyDry(TKey key, out int index);

    bool TryGetLastIndexForKeyWet(TKey key, out int index);

    bool TryGetNextIndexForKeyDry(int index, out int nextIndex);

    bool TryGetNextIndexForKeyWet(int index, out int nextIndex);

    bool TryGetPreviousIndexForKeyDry(int index, out int previousIndex);

    bool TryGetPreviousIndexForKeyWet(int index, out int previousIndex);
}
