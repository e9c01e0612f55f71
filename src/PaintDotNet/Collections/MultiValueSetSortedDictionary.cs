/*
 * Multi-value dictionary stored in a SortedDictionary, so keys, FirstKey and enumeration follow
 * the order of the given IComparer, and each key's values sit in a hash set. The key equality
 * comparer goes to the base only so it can be reported; ordering and lookup both come from the
 * IComparer. The constructor turns a null value comparer into the default equality comparer, so
 * ValueComparer returns the field directly.
 */
#nullable enable
namespace PaintDotNet.Collections;

internal sealed partial class MultiValueSetSortedDictionary<TKey, TValue>
    : MultiValueDictionary<
        TKey,
        TValue,
        SortedDictionary<TKey, HashSet<TValue>>,
        SortedDictionary<TKey, HashSet<TValue>>.Enumerator,
        IReadOnlySet<TValue>,
        HashSet<TValue>>
{
    private readonly IComparer<TKey>? keyComparer;
    private readonly IEqualityComparer<TValue>? valueComparer;

    public IComparer<TKey> KeyComparer => this.keyComparer ?? Comparer<TKey>.Default;
    public IEqualityComparer<TKey> KeyEqualityComparer => base.KeyComparer;
    public IEqualityComparer<TValue> ValueComparer => this.valueComparer;

    public MultiValueSetSortedDictionary(
        IComparer<TKey> keyComparer,
        IEqualityComparer<TKey> keyEqualityComparer)
        : this(keyComparer, keyEqualityComparer, null)
    {
    }

    public MultiValueSetSortedDictionary(
        IComparer<TKey> keyComparer,
        IEqualityComparer<TKey> keyEqualityComparer,
        IEqualityComparer<TValue>? valueComparer)
        : base(new SortedDictionary<TKey, HashSet<TValue>>(keyComparer), keyEqualityComparer)
    {
        this.keyComparer = keyComparer;
        this.valueComparer = valueComparer ?? EqualityComparer<TValue>.Default;
    }

    protected override HashSet<TValue> CreateValueCollection()
    {
        return new HashSet<TValue>(this.ValueComparer);
    }

    /// <summary>
    /// Returns the SortedDictionary's struct enumerator, which walks keys in ascending comparer
    /// order.
    /// </summary>
    protected override SortedDictionary<TKey, HashSet<TValue>>.Enumerator
    GetDictionaryEnumerator(in SortedDictionary<TKey, HashSet<TValue>> dictionary) => dictionary.GetEnumerator();
}
