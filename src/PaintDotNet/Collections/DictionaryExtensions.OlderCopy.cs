/*
 * Extension helpers give IDictionary the IDictionary-style conveniences it lacks (pair-based Add,
 * bulk remove and set, TryAdd, TryRemove, read-only wrapping) and convert dictionaries into
 * IDictionaryView instances. ToDictionaryView for IReadOnlyDictionary picks the cheapest route:
 * the source's own conversion, the source itself, or a ReadOnlyDictionaryWrapperView carrying the
 * most specific key comparer available. The wrapper holds a reference to the source rather than a
 * copy, so later changes to the source show through the view.
 */
using PaintDotNet.Diagnostics;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;

namespace PaintDotNet.Collections
{
    public static class DictionaryExtensions
    {
        internal static void Add<TKey, TValue>(
            this IDictionary<TKey, TValue> dictionary,
            KeyValuePair<TKey, TValue> item) => dictionary.Add(item.Key, item.Value);

        /// <summary>
        /// Keys absent from the dictionary are skipped, since Remove just returns false for them.
        /// The loop stops as soon as the dictionary is empty, because no later key could match.
        /// </summary>
        internal static void RemoveRange<TKey, TValue>(
            this IDictionary<TKey, TValue> dictionary,
            IEnumerable<TKey> keys)
        {
            foreach (var key in keys)
            {
                if (!dictionary.Any())
                {
                    break;
                }

                dictionary.Remove(key);
            }
        }

        /// <summary>
        /// Each pair is assigned through the indexer, so existing keys are overwritten instead of
        /// throwing; if a key repeats in items, its last value wins.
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

        /// <summary>
        /// Unlike IDictionary.Add, this returns false instead of throwing when the key exists, and
        /// the existing value is left unchanged.
        /// </summary>
        internal static bool TryAdd<TKey, TValue>(
            this IDictionary<TKey, TValue> dictionary,
            TKey key,
            TValue value)
        {
            if (dictionary.ContainsKey(key))
            {
                return false;
            }

            dictionary.Add(key, value);
            return true;
        }

        internal static bool TryAdd<TKey, TValue>(
            this IDictionary<TKey, TValue> dictionary,
            KeyValuePair<TKey, TValue> item) => dictionary.TryAdd(item.Key, item.Value);

        internal static bool TryRemove<TKey, TValue>(
            this IDictionary<TKey, TValue> dictionary,
            TKey key,
            out TValue value)
        {
            // value is set by TryGetValue before removal, so the caller receives the value that
            // was removed.
            if (dictionary.TryGetValue(key, out value))
            {
                // Remove failing right after TryGetValue found the key means the dictionary
                // changed between the two calls; this is reported as KeyNotFoundException.
                if (!dictionary.Remove(key))
                {
                    throw new KeyNotFoundException();
                }

                return true;
            }

            return false;
        }

        internal static IDictionary<TKey, TValue> AsReadOnly<TKey, TValue>(this IDictionary<TKey, TValue> dictionary)
        {
            Validate.IsNotNull(dictionary);

            // An already read-only dictionary is returned as the same instance; otherwise the
            // ReadOnlyDictionary wrapper still reflects later changes made through the original
            // reference.
            return dictionary.IsReadOnly
                ? dictionary
                : new System.Collections.ObjectModel.ReadOnlyDictionary<TKey, TValue>(dictionary);
        }

        internal static ISetView<TKey> KeysView<TKey, TValue>(this Dictionary<TKey, TValue> dictionary) =>
            dictionary.KeysView(dictionary.Comparer);

        internal static IDictionaryView<TKey, TValue> ToDictionaryView<TKey, TValue>(
            this Dictionary<TKey, TValue> dictionary) => new ReadOnlyDictionaryWrapperView<TKey, TValue>(dictionary, dictionary.Comparer);

        /// <summary>
        /// Checks run in order, so a type that implements both IToDictionaryView and
        /// IDictionaryView uses its own conversion. Immutable and mutable dictionaries pass their
        /// own comparer. Any other type gets a null comparer, which the wrapper replaces with
        /// EqualityComparer.Default.
        /// </summary>
        internal static IDictionaryView<TKey, TValue> ToDictionaryView<TKey, TValue>(
            this IReadOnlyDictionary<TKey, TValue> dictionary)
        {
            if (dictionary is IToDictionaryView<TKey, TValue> convertible)
            {
                return convertible.ToDictionaryView();
            }

            if (dictionary is IDictionaryView<TKey, TValue> view)
            {
                return view;
            }

            if (dictionary is ImmutableDictionary<TKey, TValue> imdictionary)
            {
                return imdictionary.ToDictionaryView(imdictionary.KeyComparer);
            }

            if (dictionary is Dictionary<TKey, TValue> mdictionary)
            {
                return mdictionary.ToDictionaryView();
            }

            return dictionary.ToDictionaryView(null);
        }

        internal static IDictionaryView<TKey, TValue> ToDictionaryView<TKey, TValue>(
            this IReadOnlyDictionary<TKey, TValue> dictionary,
            IEqualityComparer<TKey>? keyComparer) =>
                new ReadOnlyDictionaryWrapperView<TKey, TValue>(dictionary, keyComparer);

        private sealed class ReadOnlyDictionaryWrapperView<TKey, TValue>
            : IDictionaryView<TKey, TValue>
        {
            /// <summary>
            /// Lookups and enumeration go straight to this source, so the source's own comparer,
            /// not KeyComparer, decides whether a key matches.
            /// </summary>
            private readonly IReadOnlyDictionary<TKey, TValue> dictionary;

            public ReadOnlyDictionaryWrapperView(
                IReadOnlyDictionary<TKey, TValue> dictionary,
                IEqualityComparer<TKey>? keyComparer)
            {
                this.dictionary = dictionary.IsNotNull();
                this.KeyComparer = keyComparer ?? EqualityComparer<TKey>.Default;
                // Keys is built once, here, from the same source and the resolved comparer.
                this.Keys = this.dictionary.KeysView(this.KeyComparer);
            }

            public ISetView<TKey> Keys { get; }

            public IEqualityComparer<TKey> KeyComparer { get; }

            public bool ContainsKey(TKey key) => this.dictionary.ContainsKey(key);

            public bool TryGetValue(TKey key, out TValue value) => this.dictionary.TryGetValue(key, out value);

            public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => this.dictionary.GetEnumerator();
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => this.GetEnumerator();
        }
    }
}
