/*
 * Wraps read-only dictionaries as read-only key-set views and dictionary views. The key comparer
 * comes from an ImmutableDictionary or Dictionary source, and other sources get the default
 * equality comparer. Each wrapper holds a reference to the source dictionary and forwards lookups
 * and enumeration to it. A source that already supplies a view is used through that view instead
 * of being wrapped again. A dictionary view's Keys is itself a key-set wrapper over the same
 * dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace PaintDotNet.Collections;

internal static partial class ReadOnlyDictionaryExtensions
{
    /// <summary>
    /// Membership goes through the dictionary's own key lookup. Comparer only reports the comparer
    /// it was given, or the default one.
    /// </summary>
    private sealed class DictionaryKeysSetViewWrapper<TKey, TValue>(
        IReadOnlyDictionary<TKey, TValue> dictionary,
        IEqualityComparer<TKey>? keyComparer)
        : ISetView<TKey>
    {
        private readonly IReadOnlyDictionary<TKey, TValue> dictionary = dictionary;

        public IEqualityComparer<TKey> Comparer { get; } = keyComparer ?? EqualityComparer<TKey>.Default;

        public bool Contains(TKey item) => this.dictionary.ContainsKey(item);

        public IEnumerator<TKey> GetEnumerator() => this.dictionary.Keys.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static ISetView<TKey> KeysView<TKey, TValue>(
        this IReadOnlyDictionary<TKey, TValue> dictionary)
    {
        // A source that already exposes a key view returns that view directly. For example, a view
        // made by ToDictionaryView yields its stored Keys here.
        return dictionary switch
        {
            IKeysView<TKey> v => v.Keys,
            ImmutableDictionary<TKey, TValue> immDict => dictionary.KeysView(immDict.KeyComparer),
            Dictionary <TKey, TValue> mutDict => dictionary.KeysView(mutDict.Comparer),
            _ => dictionary.KeysView(null),
        };
    }

    public static ISetView<TKey> KeysView<TKey, TValue>(
        this IReadOnlyDictionary<TKey, TValue> dictionary,
        IEqualityComparer<TKey>? keyComparer)
    {
        return new DictionaryKeysSetViewWrapper<TKey, TValue>(dictionary, keyComparer);
    }

    private sealed class ReadOnlyDictionaryWrapperView<TKey, TValue>(
        IReadOnlyDictionary<TKey, TValue> dictionary,
        IEqualityComparer<TKey>? keyComparer)
        : IDictionaryView<TKey, TValue>, IKeysView<TKey>
        where TKey : notnull
    {
        private readonly IReadOnlyDictionary<TKey, TValue> dictionary = dictionary;

        /// <summary>
        /// Built once at construction over the same dictionary, so calling KeysView on this wrapper
        /// returns this stored view rather than a new wrapper.
        /// </summary>
        public ISetView<TKey> Keys { get; } = dictionary.KeysView(keyComparer ?? EqualityComparer<TKey>.Default);

        public IEqualityComparer<TKey> KeyComparer { get; } = keyComparer ?? EqualityComparer<TKey>.Default;

        public bool ContainsKey(TKey key) => this.dictionary.ContainsKey(key);

        public bool TryGetValue(TKey key, [MaybeNullWhen(false)] out TValue value) => this.dictionary.TryGetValue(key, out value);

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => this.dictionary.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static IDictionaryView<TKey, TValue> ToDictionaryView<TKey, TValue>(
        this IReadOnlyDictionary<TKey, TValue> dictionary)
        where TKey : notnull
    {
        // Order matters: a source with its own conversion is asked first, an existing view is then
        // returned unchanged, and only after that is a new wrapper built.
        return dictionary switch
        {
            IToDictionaryView<TKey, TValue> v => v.ToDictionaryView(),
            IDictionaryView<TKey, TValue> v => v,
            ImmutableDictionary<TKey, TValue> immDict => dictionary.ToDictionaryView(immDict.KeyComparer),
            Dictionary<TKey, TValue> mutDict => dictionary.ToDictionaryView(mutDict.Comparer),
            _ => dictionary.ToDictionaryView(null),
        };
    }

    internal static IDictionaryView<TKey, TValue> ToDictionaryView<TKey, TValue>(
        this IReadOnlyDictionary<TKey, TValue> dictionary,
        IEqualityComparer<TKey>? keyComparer)
        where TKey : notnull
    {
        return new ReadOnlyDictionaryWrapperView<TKey, TValue>(dictionary, keyComparer);
    }
}
