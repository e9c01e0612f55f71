namespace PaintDotNet.Collections;

/// <summary>
/// A cache whose values are made on demand from their keys and held loosely (softly or weakly), so
/// the collector may take them back; a taken value is made again on the next request. A key can be
/// pinned, which holds its value strongly until it is unpinned, or always pinned.
/// </summary>
internal interface ILooseCache<TKey, TValue>
    where TValue : class
{
    /// <summary>
    /// The value of the key, made now if it is not held.
    /// </summary>
    TValue this[TKey key] { get; }

    TValue Get(TKey key);

    /// <summary>
    /// Whether the cache has an entry for the key (its value may have been taken back).
    /// </summary>
    bool ContainsKey(TKey key);

    void Clear();

    /// <summary>
    /// Drops the key's value but keeps its entry; false when there was no entry.
    /// </summary>
    bool ClearValue(TKey key);

    /// <summary>
    /// Holds the key's value strongly; false when there is no live value to pin.
    /// </summary>
    bool TryPin(TKey key);

    void Unpin(TKey key);

    void AddAlwaysPinnedKey(TKey key);

    void RemoveAlwaysPinnedKey(TKey key);
}
