/*
 * Wraps an ImmutableDictionary in an ordinary mutable dictionary. Every write replaces the single
 * snapshot field with a new immutable instance, so a dictionary already returned by GetSnapshot
 * never changes afterwards, and reads go straight to whichever instance is current. Keys and
 * Values are read-only views created on first use; they read the owner's current snapshot on every
 * call, so they follow later writes. The comparers live on the snapshot itself, and SetSnapshot
 * and SetItems re-apply them so that data brought in from outside still uses this instance's
 * comparers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace PaintDotNet.Collections
{
    /// <summary>
    /// Provides a dictionary type that allows a snapshot of its contents
    /// to be read back and inspected later without worrying about the
    /// backing data store being accidentally modified.
    /// </summary>
    internal sealed class SnapshottableDictionary<TKey, TValue>
        : IDictionary<TKey, TValue>, IReadOnlyDictionary<TKey, TValue>, IDictionaryView<TKey, TValue>,
          IEnumerableToArray<KeyValuePair<TKey, TValue>>, IToImmutableDictionary<TKey, TValue>
    {
        /// <summary>
        /// The only backing store. Mutations swap in a new instance and never alter the old one, so
        /// any reference handed out earlier keeps its contents.
        /// </summary>
        private ImmutableDictionary<TKey, TValue> snapshot;
        /// <summary>
        /// Created on first access and then reused. Reuse is fine because the view reads the
        /// owner's snapshot field rather than holding a copy.
        /// </summary>
        private KeysCollection? keysCollection;
        private ValuesCollection? valuesCollection;

        public SnapshottableDictionary()
            : this(ImmutableDictionary<TKey, TValue>.Empty)
        {
        }

        /// <summary>
        /// Passes a null value comparer, so ImmutableDictionary.Create falls back to its default
        /// value comparer.
        /// </summary>
        public SnapshottableDictionary(IEqualityComparer<TKey> keyComparer)
            : this(keyComparer, null)
        {
        }

        public SnapshottableDictionary(
            IEqualityComparer<TKey> keyComparer,
            IEqualityComparer<TValue>? valueComparer)
        {
            snapshot = ImmutableDictionary.Create<TKey, TValue>(
                keyComparer,
                valueComparer);
        }

        public SnapshottableDictionary(
            IEnumerable<KeyValuePair<TKey, TValue>> entries)
            : this(ImmutableDictionary.ToImmutableDictionary(entries))
        {
        }

        /// <summary>
        /// The entries are first gathered under the default comparers, and WithComparers then
        /// rebuilds the dictionary keyed by keyComparer.
        /// </summary>
        public SnapshottableDictionary(
            IEnumerable<KeyValuePair<TKey, TValue>> entries,
            IEqualityComparer<TKey> keyComparer)
            : this(ImmutableDictionary.ToImmutableDictionary(entries), keyComparer)
        {
        }

        public SnapshottableDictionary(
            IEnumerable<KeyValuePair<TKey, TValue>> entries,
            IEqualityComparer<TKey> keyComparer,
            IEqualityComparer<TValue> valueComparer)
            : this(ImmutableDictionary.ToImmutableDictionary(entries), keyComparer, valueComparer)
        {
        }

        /// <summary>
        /// Stores the given instance as is, so this dictionary adopts its comparers. Sharing it is
        /// fine because it cannot be changed.
        /// </summary>
        public SnapshottableDictionary(
            ImmutableDictionary<TKey, TValue> entries)
        {
            snapshot = entries;
        }

        public SnapshottableDictionary(
            ImmutableDictionary<TKey, TValue> entries,
            IEqualityComparer<TKey> keyComparer)
        {
            snapshot = entries.WithComparers(keyComparer);
        }

        public SnapshottableDictionary(
            ImmutableDictionary<TKey, TValue> entries,
            IEqualityComparer<TKey> keyComparer,
            IEqualityComparer<TValue> valueComparer)
        {
            snapshot = entries.WithComparers(keyComparer, valueComparer);
        }

        public TValue this[TKey key]
        {
            get
            {
                // Throws KeyNotFoundException when the key is absent, as the immutable indexer
                // does.
                return snapshot[key];
            }

            set
            {
                // SetItem adds the key or overwrites its value, so, unlike Add, it never throws
                // because a key is already present.
                snapshot = snapshot.SetItem(key, value);
            }
        }

        private KeysCollection GetKeysCollection()
        {
            // The same view object is returned on every call, including through each of the
            // explicit interface Keys properties below.
            return keysCollection ??= new KeysCollection(this);
        }

        public KeysCollection Keys => GetKeysCollection();

        ISetView<TKey> IKeysView<TKey>.Keys => Keys;

        ICollection<TKey> IDictionary<TKey, TValue>.Keys => Keys;

        IEnumerable<TKey> IReadOnlyDictionary<TKey, TValue>.Keys => Keys;

        private ValuesCollection GetValuesCollection()
        {
            return valuesCollection ??= new ValuesCollection(this);
        }

        public ValuesCollection Values => GetValuesCollection();

        ICollection<TValue> IDictionary<TKey, TValue>.Values => Values;

        IEnumerable<TValue> IReadOnlyDictionary<TKey, TValue>.Values => Values;

        public int Count => snapshot.Count;

        public bool IsEmpty => snapshot.IsEmpty;

        /// <summary>
        /// Reports false because writes are supported; they replace the snapshot instead of
        /// changing it.
        /// </summary>
        public bool IsReadOnly => false;

        public IEqualityComparer<TKey> KeyComparer => snapshot.KeyComparer;

        public IEqualityComparer<TValue> ValueComparer => snapshot.ValueComparer;

        public void Add(TKey key, TValue value)
        {
            // ImmutableDictionary.Add throws ArgumentException if the key is already present with
            // a different value. Re-adding a value that the value comparer calls equal leaves the
            // dictionary unchanged.
            snapshot = snapshot.Add(key, value);
        }

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            snapshot = snapshot.Add(item.Key, item.Value);
        }

        public void AddRange(IEnumerable<KeyValuePair<TKey, TValue>> items)
        {
            snapshot = snapshot.AddRange(items);
        }

        public bool Any()
        {
            return !snapshot.IsEmpty;
        }

        public void Clear()
        {
            snapshot = snapshot.Clear();
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            return snapshot.Contains(item);
        }

        public bool ContainsKey(TKey key)
        {
            return snapshot.ContainsKey(key);
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<TKey, TValue>>)snapshot).CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// The returned instance stays exactly as it is now, whatever later writes do to this
        /// dictionary.
        /// </summary>
        public ImmutableDictionary<TKey, TValue> GetSnapshot()
        {
            return snapshot;
        }

        public void SetSnapshot(ImmutableDictionary<TKey, TValue> snapshot)
        {
            // The incoming data is re-keyed with this instance's current comparers, so KeyComparer
            // and ValueComparer stay the same across the swap and lookups keep the same meaning.
            this.snapshot = snapshot.WithComparers(this.snapshot.KeyComparer, this.snapshot.ValueComparer);
        }

        public bool Remove(TKey key)
        {
            // The result is true only if the key was present and has been removed.
            snapshot = snapshot.Remove(key, out bool result);
            return result;
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            // Removes the entry only when both the key and the value match, with the value
            // compared by the value comparer. For example, with {a:1}, removing (a,2) returns
            // false and keeps the entry.
            if (snapshot.Contains(item))
            {
                snapshot = snapshot.Remove(item.Key);
                return true;
            }

            return false;
        }

        public void RemoveRange(IEnumerable<TKey> keys)
        {
            // An empty dictionary has nothing to remove, so the given keys are not enumerated at
            // all.
            if (!snapshot.IsEmpty)
            {
                if (ReferenceEquals(keys, this) || ReferenceEquals(keys, snapshot))
                {
                    snapshot = snapshot.Clear();
                }
                else
                {
                    // Keys that are not present are ignored.
                    snapshot = snapshot.RemoveRange(keys);
                }
            }
        }

        public void SetItem(TKey key, TValue value)
        {
            snapshot = snapshot.SetItem(key, value);
        }

        public void SetItems(IEnumerable<KeyValuePair<TKey, TValue>> items)
        {
            // When the dictionary is empty, it is built directly from items rather than by merging
            // into the existing one.
            if (snapshot.IsEmpty)
            {
                var newSnapshot = items.ToImmutableDictionaryEx();
                // Re-applies the current comparers so that the new dictionary keeps this
                // instance's key and value semantics.
                snapshot = newSnapshot.WithComparers(snapshot.KeyComparer, snapshot.ValueComparer);
            }
            else
            {
                // Existing keys are overwritten. When items repeats a key, the later value is the
                // one kept.
                snapshot = snapshot.SetItems(items);
            }
        }

        /// <summary>
        /// actualKey is the key as stored, which can differ from the one passed in. For example,
        /// with a case-insensitive comparer, looking up "a" can return a stored "A".
        /// </summary>
        public bool TryGetKey(TKey key, [NotNullWhen(true)] out TKey actualKey)
        {
            return snapshot.TryGetKey(key, out actualKey);
        }

        public bool TryGetValue(TKey key, [MaybeNullWhen(false)] out TValue value)
        {
            return snapshot.TryGetValue(key, out value);
        }

        public KeyValuePair<TKey, TValue>[] ToArray()
        {
            return snapshot.ToArray();
        }

        ImmutableDictionary<TKey, TValue> IToImmutableDictionary<TKey, TValue>.ToImmutableDictionary()
        {
            return GetSnapshot();
        }

        /// <summary>
        /// A struct enumerator over the snapshot current at the time of the call. Writes made
        /// during enumeration replace the field, so they neither affect this enumerator nor make it
        /// throw.
        /// </summary>
        public ImmutableDictionary<TKey, TValue>.Enumerator GetEnumerator()
        {
            return snapshot.GetEnumerator();
        }

        IEnumerator<KeyValuePair<TKey, TValue>> IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator()
        {
            return GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Shared base for the Keys and Values views. Each member reads the owner's snapshot at the
        /// time of the call, so Count and contents track the owner. Add, Clear and Remove always
        /// throw ReadOnlyException.
        /// </summary>
        public abstract class KeysOrValuesCollection<T> : ICollection<T>, IReadOnlyCollection<T>
        {
            protected readonly SnapshottableDictionary<TKey, TValue> owner;

            protected abstract T Extract(TKey key, TValue value);

            protected abstract bool Contains(ImmutableDictionary<TKey, TValue> snapshot, T item);

            protected KeysOrValuesCollection(SnapshottableDictionary<TKey, TValue> owner)
            {
                this.owner = owner;
            }

            public int Count => owner.snapshot.Count;

            public bool IsReadOnly => true;

            public void Add(T item)
            {
                throw new ReadOnlyException();
            }

            public void Clear()
            {
                throw new ReadOnlyException();
            }

            public bool Contains(T item)
            {
                return Contains(owner.snapshot, item);
            }

            /// <summary>
            /// Writes Count elements starting at arrayIndex, in the snapshot's enumeration order,
            /// with each element projected by Extract.
            /// </summary>
            public void CopyTo(T[] array, int arrayIndex)
            {
                foreach (var kvp in owner.snapshot)
                {
                    array[arrayIndex] = Extract(kvp.Key, kvp.Value);
                    ++arrayIndex;
                }
            }

            public bool Remove(T item)
            {
                throw new ReadOnlyException();
            }

            public IEnumerator<T> GetEnumerator()
            {
                // Captures the snapshot once and, before yielding each element, checks that the
                // owner still holds the same instance. For example, if the caller calls Add after
                // the first key has been yielded, the next MoveNext throws. A write made after the
                // last element has been yielded is not detected.
                var localSnapshot = owner.snapshot;

                foreach (var kvp in localSnapshot)
                {
                    if (!ReferenceEquals(localSnapshot, owner.snapshot))
                    {
                        throw new InvalidOperationException("collection changed during enumeration");
                    }

                    yield return Extract(kvp.Key, kvp.Value);
                }
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }

        public sealed class KeysCollection
            : KeysOrValuesCollection<TKey>, ISetView<TKey>
        {
            public KeysCollection(SnapshottableDictionary<TKey, TValue> owner)
                : base(owner)
            {
            }

            /// <summary>
            /// Always the owner's current key comparer, so it changes if SetSnapshot is given
            /// another comparer.
            /// </summary>
            public IEqualityComparer<TKey> Comparer => owner.KeyComparer;

            protected override TKey Extract(TKey key, TValue value)
            {
                return key;
            }

            protected override bool Contains(ImmutableDictionary<TKey, TValue> snapshot, TKey item)
            {
                return snapshot.ContainsKey(item);
            }
        }

        public sealed class ValuesCollection
            : KeysOrValuesCollection<TValue>
        {
            public ValuesCollection(SnapshottableDictionary<TKey, TValue> owner)
                : base(owner)
            {
            }

            protected override TValue Extract(TKey key, TValue value)
            {
                return value;
            }

            protected override bool Contains(ImmutableDictionary<TKey, TValue> snapshot, TValue item)
            {
                // ContainsValue scans the entries using the dictionary's value comparer, so unlike
                // the key lookup it is not a hash lookup.
                return snapshot.ContainsValue(item);
            }
        }
    }
}
