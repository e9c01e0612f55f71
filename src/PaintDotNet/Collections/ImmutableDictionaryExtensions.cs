/*
 * Extension methods for ImmutableDictionary. One removes a key and reports whether anything was
 * removed. The other exposes the keys as a set view that compares keys with the dictionary's own
 * comparer.
 */
using System.Collections.Generic;
using System.Collections.Immutable;

namespace PaintDotNet.Collections
{
    internal static class ImmutableDictionaryExtensions
    {
        public static
        ImmutableDictionary<TKey, TValue> Remove<TKey, TValue>(
            this ImmutableDictionary<TKey, TValue> dictionary,
            TKey key,
            out bool removed)
        {
            // Whether the key was present is read from the change in Count, not from a lookup. For
            // example, Count 3 before and 2 after gives true, while an absent key leaves both at 3
            // and gives false.
            int sizeBefore = dictionary.Count;
            ImmutableDictionary<TKey, TValue> dictionaryAfter = dictionary.Remove(key);
            int sizeAfter = dictionaryAfter.Count;

            removed = sizeBefore != sizeAfter;

            return dictionaryAfter;
        }

        public static
        ISetView<TKey> KeysView<TKey, TValue>(this ImmutableDictionary<TKey, TValue> dictionary)
        {
            // Passing KeyComparer makes key equality in the view match the dictionary's, so a
            // case-insensitive dictionary yields a case-insensitive key set.
            return dictionary.KeysView(dictionary.KeyComparer);
        }
    }
}
