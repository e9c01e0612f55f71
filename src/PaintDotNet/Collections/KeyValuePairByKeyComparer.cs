namespace PaintDotNet.Collections;

/// <summary>
/// Orders key/value pairs by their keys alone, with the key comparer as a type argument so a
/// struct comparer is not boxed.
/// </summary>
internal readonly struct KeyValuePairByKeyComparer<TKey, TValue, TKeyComparer>
    : IComparer<KeyValuePair<TKey, TValue>>
    where TKeyComparer : IComparer<TKey>
{
    private readonly TKeyComparer keyComparer;

    public KeyValuePairByKeyComparer(TKeyComparer keyComparer)
    {
        this.keyComparer = keyComparer;
    }

    public int Compare(KeyValuePair<TKey, TValue> x, KeyValuePair<TKey, TValue> y)
    {
        return this.keyComparer.Compare(x.Key, y.Key);
    }
}
