/*
 * Multi-value dictionary whose per-key collections are hash sets, so adding a value that a key
 * already holds changes nothing. Each new set uses the value comparer passed in, or the default
 * equality comparer for TValue when none was given.
 */
#nullable enable
namespace PaintDotNet.Collections;

internal sealed class MultiValueSetDictionary<TKey, TValue>
    : MultiValueDictionary<
        TKey,
        TValue,
        IReadOnlySet<TValue>,
        HashSet<TValue>>
{
    private readonly IEqualityComparer<TValue>? valueComparer;

    public IEqualityComparer<TValue> ValueComparer => this.valueComparer ?? EqualityComparer<TValue>.Default;

    public MultiValueSetDictionary()
    {
    }

    public MultiValueSetDictionary(IEqualityComparer<TKey> keyComparer)
        : this(keyComparer, null)
    {
    }

    public MultiValueSetDictionary(IEqualityComparer<TKey> keyComparer, IEqualityComparer<TValue>? valueComparer)
        : base(keyComparer)
    {
        this.valueComparer = valueComparer;
    }

    protected override HashSet<TValue> CreateValueCollection()
    {
        return new HashSet<TValue>(this.ValueComparer);
    }
}
