using System.Collections.Generic;
using System.Collections.Immutable;

namespace PaintDotNet.Collections;

/// <summary>Creates dictionary views; <see cref="DictionaryView{TKey, TValue}"/> holds the empty one.</summary>
internal static class DictionaryView
{
    /// <summary>An empty view whose keys compare by <paramref name="keyComparer"/>.</summary>
    public static IDictionaryView<TKey, TValue> Create<TKey, TValue>(IEqualityComparer<TKey> keyComparer)
        where TKey : notnull
        => ImmutableDictionary.Create<TKey, TValue>(keyComparer).ToDictionaryView(keyComparer);
}
