/*
 * Fixes the storage of the general multi-value dictionary to a Dictionary from keys to value
 * collections, built with the given key comparer or the default one when it is null. It also gives
 * the base that dictionary's own struct enumerator.
 */
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Collections;

internal abstract class MultiValueDictionary<TKey, TValue, TIReadOnlyValueCollection, TValueCollection>
    : MultiValueDictionary<TKey, TValue, Dictionary<TKey, TValueCollection>, Dictionary<TKey, TValueCollection>.Enumerator, TIReadOnlyValueCollection, TValueCollection>
    where TIReadOnlyValueCollection : IReadOnlyCollection<TValue>
    where TValueCollection : TIReadOnlyValueCollection, ICollection<TValue>
{
    public MultiValueDictionary()
        : this(null)
    {
    }

    public MultiValueDictionary(IEqualityComparer<TKey>? keyComparer)
        : base(new(keyComparer), keyComparer)
    {
    }

    protected sealed override Dictionary<TKey, TValueCollection>.Enumerator GetDictionaryEnumerator(
        in Dictionary<TKey, TValueCollection> dictionary)
    {
        return dictionary.GetEnumerator();
    }
}
