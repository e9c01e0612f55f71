/*
 * Supplies one shared empty dictionary view per key/value type pair by wrapping the empty
 * immutable dictionary.
 */
using System.Collections.Immutable;

namespace PaintDotNet.Collections;

internal static class DictionaryView<TKey, TValue>
{
    public static IDictionaryView<TKey, TValue> Empty { get; } = ImmutableDictionary<TKey, TValue>.Empty.ToDictionaryView();
}
