/*
 * Hides a property bag behind a type that implements only the read-only interface. Every member
 * passes straight through to the wrapped bag. The bag is held by reference, not copied, so changes
 * made to it through other references show up here.
 */
using PaintDotNet.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.FileTypes
{
    internal sealed class ReadOnlyFileTypePropertyBagWrapper
        : IReadOnlyFileTypePropertyBag
    {
        /// <summary>
        /// This field is the only state, and nothing is cached, so each call reads the wrapped bag
        /// as it is now.
        /// </summary>
        private readonly IReadOnlyFileTypePropertyBag bag;

        public ReadOnlyFileTypePropertyBagWrapper(IReadOnlyFileTypePropertyBag bag)
        {
            this.bag = bag;
        }

        /// <summary>
        /// The indexer follows the wrapped bag's own rules for keys that are missing.
        /// </summary>
        public string this[string key] => this.bag[key];

        public IEnumerable<string> Keys => this.bag.Keys;

        public IEnumerable<string> Values => this.bag.Values;

        public int Count => this.bag.Count;

        public bool ContainsKey(string key)
        {
            return this.bag.ContainsKey(key);
        }

        public bool TryGetValue(
            string key,
            [MaybeNullWhen(false)]
            out string value)
        {
            return this.bag.TryGetValue(key, out value);
        }

        /// <summary>
        /// The wrapped bag makes the snapshot, so it is as immutable as that bag's snapshot.
        /// </summary>
        public ImmutableDictionary<string, string> GetSnapshot()
        {
            return this.bag.GetSnapshot();
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return this.bag.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // The cast selects the non-generic GetEnumerator of the wrapped bag.
            return ((IEnumerable)this.bag).GetEnumerator();
        }
    }
}
