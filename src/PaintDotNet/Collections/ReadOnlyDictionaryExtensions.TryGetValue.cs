using System.Collections.Generic;

namespace PaintDotNet.Collections;

internal static partial class ReadOnlyDictionaryExtensions
{
    /// <summary>
    /// The value stored under <paramref name="key"/>, or null when the key is absent.
    /// </summary>
    public static TValue? TryGetValue<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary, TKey key)
        where TValue : class
    {
        return dictionary.TryGetValue(key, out TValue? value) ? value : null;
    }
}
