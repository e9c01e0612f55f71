/*
 * Extension helpers give DictionarySlim IDictionary-style members: Add, AddRange, GetValue,
 * RemoveRange and SetItems. Every write goes through GetOrAddValueRef, so Add, AddRange and
 * SetItems all insert missing keys and overwrite existing ones instead of throwing on duplicates.
 */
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
            // Writing through the returned reference stores the value, so Add on an existing key
            // replaces its value, unlike Dictionary.Add.
            dictionary.GetOrAddValueRef(key) = value;
        }

        public static void Add<TKey, TValue>(
            this DictionarySlim<TKey, TValue> dictionary,
            KeyValuePair<TKey, TValue> item)
            where TKey : IEquatable<TKey>
        {
            dictionary.GetOrAddValueRef(item.Key) = item.Value;
        }

        /// <summary>
        /// Because Add overwrites, a key that repeats in items ends with its last value; for
        /// example, (a,1) then (a,2) leaves a mapped to 2.
        /// </summary>
        public static void AddRange<TKey, TValue>(
            this DictionarySlim<TKey, TValue> dictionary,
            IEnumerable<KeyValuePair<TKey, TValue>> items)
            where TKey : IEquatable<TKey>
        {
            foreach (var item in items)
            {
                dictionary.Add(item);
            }
        }

        public static TValue GetValue<TKey, TValue>(
            this DictionarySlim<TKey, TValue> dictionary,
            TKey key)
            where TKey : IEquatable<TKey>
        {
            if (!dictionary.TryGetValue(key, out var value))
            {
                // A missing key throws instead of returning default(TValue), so callers that may
                // miss a key should use TryGetValue.
                ExceptionUtil.ThrowKeyNotFoundException();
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
                // Once the dictionary is empty, no remaining key can be removed, so the loop ends
                // early.
                if (!dictionary.Any())
                {
                    break;
                }

                dictionary.Remove(key);
            }
        }

        public static void SetItems<TKey, TValue>(
            this DictionarySlim<TKey, TValue> dictionary,
            IEnumerable<KeyValuePair<TKey, TValue>> items)
            where TKey : IEquatable<TKey>
        {
            foreach (var item in items)
            {
                dictionary.GetOrAddValueRef(item.Key) = item.Value;
            }
        }
    }
}
