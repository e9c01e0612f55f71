/*
 * Stores values under keys while also remembering the key instance that was first stored for each
 * entry. This matters when the comparer treats different instances as equal, such as a
 * case-insensitive string comparer. Two dictionaries built with the same comparer are kept in
 * step: one maps each key to its stored key instance and the other maps it to its value. Every
 * mutating member updates both, so their key sets stay identical. Lookups match any equivalent
 * key, while ExactKeys, TryGetExactKey and TryGetEntry report the stored instance.
 */
using PaintDotNet.Diagnostics;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Collections
{
    public sealed class KeyDictionary<TKey, TValue>
        : IDictionary<TKey, TValue>
    {
        IEqualityComparer<TKey> comparer;
        /// <summary>
        /// Maps each key to the instance passed to Add. Because the comparer matches equivalent
        /// keys, a lookup with "FOO" can return the stored "Foo".
        /// </summary>
        Dictionary<TKey, TKey> keys;
        /// <summary>
        /// Holds the values under the same comparer, so it always has the same key set as keys.
        /// </summary>
        Dictionary<TKey, TValue> keyValues;

        /// <summary>
        /// Uses default equality, not the dictionary comparer, so it can tell a stored key from an
        /// equivalent but different lookup key.
        /// </summary>
        static readonly EqualityComparer<TKey> exactKeyComparer = EqualityComparer<TKey>.Default;

        public KeyDictionary()
        {
            this.keys = new Dictionary<TKey, TKey>();
            this.keyValues = new Dictionary<TKey, TValue>();
        }

        public KeyDictionary(int capacity)
        {
            this.keys = new Dictionary<TKey, TKey>(capacity);
            this.keyValues = new Dictionary<TKey, TValue>(capacity);
        }

        public KeyDictionary(IEqualityComparer<TKey> comparer)
        {
            Validate.IsNotNull(comparer, nameof(comparer));
            this.keys = new Dictionary<TKey, TKey>(comparer);
            this.keyValues = new Dictionary<TKey, TValue>(comparer);
            this.comparer = comparer;
        }

        public KeyDictionary(int capacity, IEqualityComparer<TKey> comparer)
        {
            Validate.IsNotNull(comparer, nameof(comparer));
            this.keys = new Dictionary<TKey, TKey>(capacity, comparer);
            this.keyValues = new Dictionary<TKey, TValue>(capacity, comparer);
        }

        public void Add(TKey key, TValue value)
        {
            // Adding to keys first means a duplicate key throws before keyValues changes, leaving
            // both dictionaries unchanged.
            this.keys.Add(key, key);
            this.keyValues.Add(key, value);
        }

        public bool ContainsExactKey(TKey exactKey)
        {
            TKey existing;

            // The lookup finds the stored key through the comparer, then default equality checks
            // that it is the same key. With a case-insensitive comparer and "Foo" stored,
            // ContainsExactKey("FOO") returns false and ContainsExactKey("Foo") returns true.
            if (this.keys.TryGetValue(exactKey, out existing) &&
                exactKeyComparer.Equals(exactKey, existing))
            {
                return true;
            }

            return false;
        }

        public bool ContainsKey(TKey key)
        {
            return this.keyValues.ContainsKey(key);
        }

        public ICollection<TKey> ExactKeys
        {
            get
            {
                return this.keys.Values;
            }
        }

        public ICollection<TKey> Keys
        {
            get
            {
                return this.keyValues.Keys;
            }
        }

        public bool Remove(TKey key)
        {
            bool keyRemoved = this.keys.Remove(key);
            bool valueRemoved = this.keyValues.Remove(key);

            // A mismatch means the two dictionaries held different key sets, which breaks the
            // class invariant.
            if (keyRemoved != valueRemoved)
            {
                ExceptionUtil.ThrowInternalErrorException();
            }

            return keyRemoved;
        }

        public bool TryGetEntry(TKey key, out KeyValuePair<TKey, TValue> item)
        {
            TKey actualKey;
            bool gotKey = this.keys.TryGetValue(key, out actualKey);

            if (!gotKey)
            {
                item = new KeyValuePair<TKey, TValue>();
                return false;
            }

            TValue value;

            bool gotValue = this.keyValues.TryGetValue(key, out value);

            if (!gotValue)
            {
                item = new KeyValuePair<TKey, TValue>();
                return false;
            }

            // The pair carries the stored key, not the caller's lookup key, so TryGetEntry("FOO")
            // can return ("Foo", value).
            item = new KeyValuePair<TKey, TValue>(actualKey, value);
            return true;
        }

        public bool TryGetExactKey(TKey key, out TKey exactKey)
        {
            return this.keys.TryGetValue(key, out exactKey);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return this.keyValues.TryGetValue(key, out value);
        }

        public ICollection<TValue> Values
        {
            get
            {
                return this.keyValues.Values;
            }
        }

        public TValue this[TKey key]
        {
            get
            {
                return this.keyValues[key];
            }

            set
            {
                // Updating an existing entry changes only its value, so the stored key stays the
                // same. Setting this["FOO"] after Add("Foo", 1) still reports "Foo" as the exact
                // key.
                if (this.keyValues.ContainsKey(key))
                {
                    this.keyValues[key] = value;
                }
                else
                {
                    this.Add(key, value);
                }
            }
        }

        void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item)
        {
            Add(item.Key, item.Value);
        }

        public void Clear()
        {
            this.keys.Clear();
            this.keyValues.Clear();
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item)
        {
            return ((IDictionary<TKey, TValue>)this.keyValues).Contains(item);
        }

        void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            ((IDictionary<TKey, TValue>)this.keyValues).CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get
            {
                // Either dictionary gives the same count, because their key sets match.
                return this.keys.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item)
        {
            // The pair is removed only if the key is present and its value matches. The key is
            // then dropped from keys as well, so both dictionaries stay in step.
            bool changed = ((IDictionary<TKey, TValue>)this.keyValues).Remove(item);

            if (changed)
            {
                this.keys.Remove(item.Key);
                return true;
            }
            else
            {
                return false;
            }
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            // Enumeration yields keyValues' pairs, which keep the key from the original Add just
            // as keys does.
            return this.keyValues.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
