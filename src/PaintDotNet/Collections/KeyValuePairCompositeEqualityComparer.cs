namespace PaintDotNet.Collections;

/// <summary>
/// Two key/value pairs are equal when their keys are equal by the key comparer and their values
/// by the value comparer.
/// </summary>
internal sealed class KeyValuePairCompositeEqualityComparer<TKey, TValue>
    : IEqualityComparer<KeyValuePair<TKey, TValue>>
{
    private readonly IEqualityComparer<TKey> keyComparer;
    private readonly IEqualityComparer<TValue> valueComparer;

    public KeyValuePairCompositeEqualityComparer(IEqualityComparer<TKey> keyComparer, IEqualityComparer<TValue> valueComparer)
    {
        this.keyComparer = keyComparer;
        this.valueComparer = valueComparer;
    }

    public bool Equals(KeyValuePair<TKey, TValue> x, KeyValuePair<TKey, TValue> y)
    {
        return this.keyComparer.Equals(x.Key, y.Key) && this.valueComparer.Equals(x.Value, y.Value);
    }

    public int GetHashCode(KeyValuePair<TKey, TValue> obj)
    {
        return HashCode.Combine(
            obj.Key is null ? 0 : this.keyComparer.GetHashCode(obj.Key),
            obj.Value is null ? 0 : this.valueComparer.GetHashCode(obj.Value));
    }
}
