/*
 * Multi-value dictionary that gives each new key an empty List, so a key keeps its values in
 * insertion order and can hold duplicates.
 */
#nullable enable
namespace PaintDotNet.Collections;

internal sealed class MultiValueListDictionary<TKey, TValue>
    : MultiValueDictionary<
        TKey,
        TValue,
        IReadOnlyList<TValue>,
        List<TValue>>
{
    public MultiValueListDictionary()
    {
    }

    public MultiValueListDictionary(IEqualityComparer<TKey> comparer)
        : base(comparer)
    {
    }

    protected override List<TValue> CreateValueCollection()
    {
        return new List<TValue>();
    }
}
