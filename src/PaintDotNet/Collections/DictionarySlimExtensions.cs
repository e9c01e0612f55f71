/*
 * IDictionary-style conveniences for DictionarySlim, built on its GetOrAddValueRef, TryGetValue
 * and Remove calls. Every write goes through the reference that GetOrAddValueRef returns, so no
 * write path here checks whether a key already existed.
 */
using static PaintDotNet.ExceptionUtil;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Collections
{
    internal static class DictionarySlimExtensions
    {
        public static void Add<TKey, TValue>(
            this DictionarySlim<TKey, TValue> dictionary,
            TKey key,
            TValue value)
            where TKey : IEquatable<TKey>
        {
            // Unlike IDictionary.Add, no duplicate check is made here; the value is simply stored
            // through the reference for the key.
            dictionary.GetOrAddValueRef(key) = value;
        }

        public static void Add<TKey, TValue>(
            this DictionarySlim<TKey, TValue> dictionary,
            KeyValuePair<TKey, TValue> item)
            where TKey : IEquatable<TKey>
        {
            dictionary.GetOrAddValueRef(item.Key) = item.Value;
        }

        public static void AddRange<TKey, TValue>(
            this DictionarySlim<TKey, TValue> dictionary,
            IEnumerable<KeyValuePair<TKey, TValue>> items)
            where TKey : IEquatable<TKey>
        {
            foreach (var item in items)
            {
                // Each pair is written in order through the Add above, so repeated keys are not
                // rejected.
                dictionary.Add(item);
            }
        }

        public static TValue GetValue<TKey, TValue>(
            this DictionarySlim<TKey, TValue> dictionary,
            TKey key)
            where TKey : IEquatable<TKey>
        {
            // Turns a failed lookup into a KeyNotFoundException, matching the behavior of a
            // dictionary indexer.
            if (!dictionary.TryGetValue(key, out var value))
            {
                ThrowKeyNotFoundException();
            }

            return value;
        }

        public static void RemoveRange<TKey, TValue>(
            this DictionarySlim<TKey, TValue> dictionary,
            IEnumerable<TKey> keys)
            where TKey : IEquatable<TKey>
        {
            foreach (var key in keys)
            {
                // Stops once the dictionary is empty; keys that are not present are ignored by
                // Remove.
                if (!dictionary.Any())
                {
                    return;
                }

                dictionary.Remove(key);
            }
        }

        public static void SetItems<TKey, TValue>(
            this DictionarySlim<TKey, TValue> dictionary,
            IEnumerable<KeyValuePair<TKey, TValue>> items)
            where TKey : IEquatable<TKey>
        {
            // Each pair is stored in order through GetOrAddValueRef, the same write path that Add
            // uses.
            foreach (var item in items)
            {
                dictionary.GetOrAddValueRef(item.Key) = item.Value;
            }
        }
    }
}
