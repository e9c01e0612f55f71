/*
 * Extension helpers for dictionaries: small conveniences over IDictionary<TKey, TValue> (add a
 * pair, bulk set, bulk remove, remove-and-return), ref-returning lookups on Dictionary<TKey,
 * TValue> that forward to CollectionsMarshal, and a read-only generic view over a non-generic
 * IDictionary. The ref helpers hand back a reference into the dictionary's own storage, so a
 * caller can read or write a value in place without a second hash lookup. The generic wrapper
 * keeps no copy; every read goes to the wrapped dictionary and casts on the way out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;

namespace PaintDotNet.Collections
{
    internal static class DictionaryExtensions
    {
        internal static void Add<TKey, TValue>(
            this IDictionary<TKey, TValue> dictionary,
            KeyValuePair<TKey, TValue> item)
        {
            dictionary.Add(
                item.Key,
                item.Value);
        }

        /// <summary>
        /// No entries are copied or converted here; the casts happen on each later access, so an
        /// entry of the wrong type surfaces as an InvalidCastException at read time, not when Cast
        /// is called.
        /// </summary>
        internal static IReadOnlyDictionary<TKey, TValue> Cast<TKey, TValue>(
            this IDictionary dictionary)
        {
            return new NonGenericDictionaryWrapper<TKey, TValue>(dictionary);
        }

        /// <summary>
        /// When the key is absent this returns a null reference rather than throwing, so callers
        /// must test it (for example with Unsafe.IsNullRef) before reading or writing through it.
        /// </summary>
        internal static ref TValue? GetValueRefOrNullRef<TKey, TValue>(
            this Dictionary<TKey, TValue> dictionary,
            TKey key)
            where TKey : notnull
        {
            return ref CollectionsMarshal.GetValueRefOrNullRef(dictionary, key);
        }

        /// <summary>
        /// If the key is missing an entry holding default(TValue) is inserted first, so the
        /// returned reference always points at a live slot; the dictionary must not be changed
        /// while that reference is in use.
        /// </summary>
        internal static ref TValue GetValueRefOrAddDefault<TKey, TValue>(
            this Dictionary<TKey, TValue> dictionary,
            TKey key)
            where TKey : notnull
        {
            return ref CollectionsMarshal.GetValueRefOrAddDefault(dictionary, key, out _);
        }

        /// <summary>
        /// Same as the overload above, but exists reports whether the key was already present
        /// (true) or was just added with a default value (false).
        /// </summary>
        internal static ref TValue GetValueRefOrAddDefault<TKey, TValue>(
            this Dictionary<TKey, TValue> dictionary,
            TKey key, out bool exists)
            where TKey : notnull
        {
            return ref CollectionsMarshal.GetValueRefOrAddDefault(dictionary, key, out exists);
        }

        /// <summary>
        /// Uses the indexer, so existing keys are overwritten instead of throwing as Add would;
        /// with a repeated key in items, the last pair wins.
        /// </summary>
        internal static void SetItems<TKey, TValue>(
            this IDictionary<TKey, TValue> dictionary,
            IEnumerable<KeyValuePair<TKey, TValue>> items)
        {
            foreach (var item in items)
            {
                dictionary[item.Key] = item.Value;
            }
        }

        internal static void RemoveRange<TKey, TValue>(
            this IDictionary<TKey, TValue> dictionary,
            IEnumerable<TKey> keys)
        {
            foreach (var key in keys)
            {
                // Stops early once the dictionary is empty, skipping the remaining keys. Keys that
                // are not present are ignored.
                if (!dictionary.Any())
                {
                    return;
                }

                dictionary.Remove(key);
            }
        }

        internal static bool TryRemove<TKey, TValue>(
            this IDictionary<TKey, TValue> dictionary,
            TKey key,
            [MaybeNullWhen(false)] out TValue value)
        {
            if (dictionary.TryGetValue(key, out value))
            {
                // TryGetValue just found the key, so Remove returning false means the dictionary
                // did not behave consistently; that is reported as an exception rather than
                // returning a value that was not removed.
                if (!dictionary.Remove(key))
                {
                    throw new KeyNotFoundException();
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Marked obsolete with error set to true, so any call site fails to compile. A dictionary
        /// that is already read-only is returned as the same instance.
        /// </summary>
        [Obsolete("This is replaced by .NET's AsReadOnly() extension method", true)]
        public static IDictionary<TKey, TValue> AsReadOnly<TKey, TValue>(IDictionary<TKey, TValue> dictionary)
            where TKey : notnull
        {
            if (dictionary.IsReadOnly)
            {
                return dictionary;
            }
            else
            {
                return new ReadOnlyDictionary<TKey, TValue>(dictionary);
            }
        }

        public static IDictionaryView<TKey, TValue> ToDictionaryView<TKey, TValue>(
            this Dictionary<TKey, TValue> dictionary)
            where TKey : notnull
        {
            // Passes the dictionary's own Comparer to the overload that takes a comparer.
            return dictionary.ToDictionaryView(dictionary.Comparer);
        }

        public static ISetView<TKey> KeysView<TKey, TValue>(
            this Dictionary<TKey, TValue> dictionary)
            where TKey : notnull
        {
            return dictionary.KeysView(dictionary.Comparer);
        }

        /// <summary>
        /// Adapts a non-generic IDictionary to IReadOnlyDictionary&lt;TKey, TValue&gt; by casting
        /// keys and values as they are read.
        /// </summary>
        private sealed class NonGenericDictionaryWrapper<TKey, TValue>
            : IReadOnlyDictionary<TKey, TValue>
        {
            private readonly IDictionary dictionary;

            public NonGenericDictionaryWrapper(IDictionary dictionary)
            {
                this.dictionary = dictionary;
            }

            public TValue this[TKey key] => (TValue)this.dictionary[key!]!;

            public IEnumerable<TKey> Keys => this.dictionary.Keys.Cast<TKey>();

            public IEnumerable<TValue> Values => this.dictionary.Values.Cast<TValue>();

            public int Count => this.dictionary.Count;

            public bool ContainsKey(TKey key)
            {
                return this.dictionary.Contains(key!);
            }

            public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
            {
                foreach (DictionaryEntry item in this.dictionary)
                {
                    // Each DictionaryEntry is unboxed or cast to the generic types as it is
                    // yielded.
                    yield return new KeyValuePair<TKey, TValue>((TKey)item.Key, (TValue)item.Value!);
                }
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }

            public bool TryGetValue(TKey key, [MaybeNullWhen(false)] out TValue value)
            {
                // Checks with Contains before indexing, so an absent key yields false and default
                // instead of depending on what the non-generic indexer returns for a missing key;
                // this costs two lookups when the key exists.
                if (this.dictionary.Contains(key!))
                {
                    value = (TValue)this.dictionary[key!]!;
                    return true;
                }
                else
                {
                    value = default;
                    return false;
                }
            }
        }
    }
}
