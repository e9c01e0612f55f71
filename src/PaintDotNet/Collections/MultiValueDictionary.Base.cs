/*
 * Maps each key to a collection of values: the derived class supplies the inner dictionary and,
 * through CreateValueCollection, a fresh collection for each key on its first add. Reads return
 * the stored collections typed as the read-only collection interface, and the flattened views walk
 * every key's values in the order the dictionary enumerates them. Every Add, AddRange and Clear
 * bumps a version counter, and removals bump it only when something was removed. The struct
 * Enumerator records that counter when it is created and throws from MoveNext or Reset once it
 * differs. Methods that take a key throw ArgumentNullException for a null key.
 */
#nullable enable
using System.Collections;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Collections;

/// <summary>
/// TValueCollection must satisfy both the mutable collection interface and the read-only one, so a
/// stored collection can be returned as TIReadOnlyValueCollection directly.
/// </summary>
internal abstract class MultiValueDictionary<
    TKey,
    TValue,
    TDictionary,
    TDictionaryEnumerator,
    TIReadOnlyValueCollection,
    TValueCollection>
    :
    IReadOnlyDictionary<TKey, TIReadOnlyValueCollection>
    where TDictionary : IDictionary<TKey, TValueCollection>
    where TDictionaryEnumerator : IEnumerator<KeyValuePair<TKey, TValueCollection>>
    where TIReadOnlyValueCollection : IReadOnlyCollection<TValue>
    where TValueCollection : ICollection<TValue>, TIReadOnlyValueCollection
{
    /// <summary>
    /// Every key present maps to the collection that receives its values.
    /// </summary>
    private readonly TDictionary dictionary;
    /// <summary>
    /// Used only to report through KeyComparer; key lookups use whatever comparer the supplied
    /// dictionary was built with.
    /// </summary>
    private readonly IEqualityComparer<TKey>? keyComparer;
    /// <summary>
    /// Counts writes; Enumerator compares the copy it took on creation against this value to detect
    /// changes made during enumeration.
    /// </summary>
    private int version;

    protected MultiValueDictionary(TDictionary dictionary, IEqualityComparer<TKey>? keyComparer)
    {
        this.dictionary = dictionary;
        this.keyComparer = keyComparer;
    }

    protected TDictionary Dictionary => this.dictionary;

    /// <summary>
    /// A null field falls back to the default comparer, so this never returns null.
    /// </summary>
    public IEqualityComparer<TKey> KeyComparer => this.keyComparer ?? EqualityComparer<TKey>.Default;
    /// <summary>
    /// Counts keys, not values: a key holding three values adds one.
    /// </summary>
    public int Count => this.Dictionary.Count;

    /// <summary>
    /// Returns the stored collection itself as its read-only type; a missing key throws
    /// KeyNotFoundException rather than yielding an empty collection.
    /// </summary>
    public TIReadOnlyValueCollection this[TKey key]
    {
        get
        {
            if (key is null)
            {
                throw new ArgumentNullException(nameof(key));
            }

            if (this.Dictionary.TryGetValue(key, out TValueCollection? values))
            {
                return values;
            }
            else
            {
                throw new KeyNotFoundException();
            }
        }
    }

    /// <summary>
    /// Hands out the inner dictionary's key collection directly.
    /// </summary>
    public ICollection<TKey> Keys => this.Dictionary.Keys;

    IEnumerable<TKey> IReadOnlyDictionary<TKey, TIReadOnlyValueCollection>.Keys => this.Keys;

    #region Views

    /// <summary>
    /// Takes the first key in the order GetDictionaryEnumerator yields, for example the smallest
    /// key when the dictionary is sorted; the enumerator is disposed on both return and throw.
    /// </summary>
    public TKey FirstKey
    {
        get
        {
            using TDictionaryEnumerator enumerator = this.GetDictionaryEnumerator(in this.dictionary);

            if (!enumerator.MoveNext())
            {
                throw new InvalidOperationException("The collection is empty");
            }

            return enumerator.Current.Key;
        }
    }

    /// <summary>
    /// Flattens all values lazily, key by key; a value stored under two keys appears twice. Unlike
    /// Enumerator, this does not check version.
    /// </summary>
    public IEnumerable<TValue> Values
    {
        get
        {
            foreach (TValueCollection valueCollection in this.Dictionary.Values)
            {
                foreach (TValue value in valueCollection)
                {
                    yield return value;
                }
            }
        }
    }

    public IEnumerable<TIReadOnlyValueCollection> ValueSets
    {
        get
        {
            foreach (TValueCollection valueCollection in this.Dictionary.Values)
            {
                yield return valueCollection;
            }
        }
    }

    IEnumerable<TIReadOnlyValueCollection> IReadOnlyDictionary<TKey, TIReadOnlyValueCollection>.Values => this.ValueSets;

    /// <summary>
    /// Pairs every value with its key, so key k holding a and b yields (k, a) then (k, b).
    /// </summary>
    public IEnumerable<KeyValuePair<TKey, TValue>> Entries
    {
        get
        {
            foreach (KeyValuePair<TKey, TValueCollection> keyValues in this.Dictionary)
            {
                foreach (TValue value in keyValues.Value)
                {
                    yield return new KeyValuePair<TKey, TValue>(keyValues.Key, value);
                }
            }
        }
    }

    #endregion

    #region Write

    /// <summary>
    /// Looks up the key's collection and, when it is absent, creates and stores an empty one first,
    /// so the value always lands in the dictionary.
    /// </summary>
    public void Add(TKey key, TValue value)
    {
        if (key is null)
        {
            throw new ArgumentNullException(nameof(key));
        }

        if (!this.Dictionary.TryGetValue(key, out TValueCollection? values))
        {
            values = this.CreateValueCollection();
            this.dictionary.Add(key, values);
        }

        values.Add(value);
        // Incremented whether or not the collection grew, for example when a set already held
        // value.
        ++this.version;
    }

    /// <summary>
    /// Uses the same lookup-or-create step as Add, so an empty values sequence still creates the
    /// key, mapped to an empty collection.
    /// </summary>
    public void AddRange(TKey key, IEnumerable<TValue> values)
    {
        if (key is null)
        {
            throw new ArgumentNullException(nameof(key));
        }

        if (values is null)
        {
            throw new ArgumentNullException(nameof(values));
        }

        if (!this.Dictionary.TryGetValue(key, out TValueCollection? keyValues))
        {
            keyValues = this.CreateValueCollection();
            this.dictionary.Add(key, keyValues);
        }

        keyValues.AddRange(values);
        ++this.version;
    }

    /// <summary>
    /// Goes through Add one entry at a time and bumps version once per entry; a null key throws
    /// partway through and leaves the earlier entries added.
    /// </summary>
    public void AddRange(IEnumerable<KeyValuePair<TKey, TValue>> entries)
    {
        foreach (KeyValuePair<TKey, TValue> entry in entries)
        {
            this.Add(entry.Key, entry.Value);
        }
    }

    public void AddRange(IEnumerable<KeyValuePair<TKey, IEnumerable<TValue>>> entries)
    {
        foreach (KeyValuePair<TKey, IEnumerable<TValue>> entry in entries)
        {
            this.AddRange(entry.Key, entry.Value);
        }
    }

    public void Clear()
    {
        this.Dictionary.Clear();
        ++this.version;
    }

    /// <summary>
    /// Uses the key's own collection Contains, so a set's value comparer applies; an absent key
    /// gives false.
    /// </summary>
    public bool Contains(TKey key, TValue value)
    {
        if (key is null)
        {
            throw new ArgumentNullException(nameof(key));
        }

        return this.Dictionary.TryGetValue(key, out TValueCollection? values) && values.Contains(value);
    }

    public bool ContainsKey(TKey key)
    {
        if (key is null)
        {
            throw new ArgumentNullException(nameof(key));
        }

        return this.Dictionary.ContainsKey(key);
    }

    /// <summary>
    /// Scans each key's collection in turn and stops at the first match.
    /// </summary>
    public bool ContainsValue(TValue value)
    {
        foreach (TValueCollection valueCollection in this.Dictionary.Values)
        {
            if (valueCollection.Contains(value))
            {
                return true;
            }
        }

        return false;
    }

    public bool Remove(TKey key)
    {
        if (key is null)
        {
            throw new ArgumentNullException(nameof(key));
        }

        // The version changes only when a key was actually removed.
        if (this.Dictionary.TryGetValue(key, out _)
            && this.Dictionary.Remove(key))
        {
            ++this.version;
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// When removing the value empties the key's collection, the key itself is dropped, so this
    /// path leaves no key without values.
    /// </summary>
    public bool Remove(TKey key, TValue value)
    {
        if (key is null)
        {
            throw new ArgumentNullException(nameof(key));
        }

        if (this.Dictionary.TryGetValue(key, out TValueCollection? values)
            && values.Remove(value))
        {
            // The cast picks one Count, because both constraint interfaces declare one and member
            // access on the type parameter would be ambiguous.
            if (((TIReadOnlyValueCollection)values).Count == 0)
            {
                this.Dictionary.Remove(key);
            }

            ++this.version;
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool Remove(KeyValuePair<TKey, TValue> item) => this.Remove(item.Key, item.Value);

    #endregion

    #region Lookup

    /// <summary>
    /// When the key is absent, value is default despite its non-null type; NotNullWhen tells
    /// callers to rely on it only when the result is true.
    /// </summary>
    public bool TryGetValue(TKey key, [NotNullWhen(true)] out TIReadOnlyValueCollection value)
    {
        if (key is null)
        {
            throw new ArgumentNullException(nameof(key));
        }

        bool ret = this.Dictionary.TryGetValue(key, out TValueCollection? tempValue);
        value = tempValue!;
        return ret;
    }

    #endregion

    /// <summary>
    /// Passed by readonly reference; FirstKey and Enumerator call this and dispose what it returns.
    /// </summary>
    protected abstract TDictionaryEnumerator GetDictionaryEnumerator(in TDictionary dictionary);

    /// <summary>
    /// Called by Add and AddRange once for each key not yet present.
    /// </summary>
    protected abstract TValueCollection CreateValueCollection();

    /// <summary>
    /// Walks key and read-only collection pairs through the derived class's dictionary enumerator,
    /// and fails fast once the owner's version moves.
    /// </summary>
    public struct Enumerator
        : IEnumerator<KeyValuePair<TKey, TIReadOnlyValueCollection>>
    {
        private readonly MultiValueDictionary<
            TKey,
            TValue,
            TDictionary,
            TDictionaryEnumerator,
            TIReadOnlyValueCollection,
            TValueCollection> multiValueDictionary;

        private readonly int version;

        private TDictionaryEnumerator enumerator;

        /// <summary>
        /// Tracks position so that the non-generic Current can throw outside an element, while the
        /// generic Current returns default there.
        /// </summary>
        private enum EnumerationState
        {
            BeforeFirst = 0,
            During = 1,
            AfterLast = 2,
        }
        private EnumerationState state;

        internal Enumerator(
            MultiValueDictionary<
                TKey,
                TValue,
                TDictionary,
                TDictionaryEnumerator,
                TIReadOnlyValueCollection,
                TValueCollection> multiValueDictionary)
        {
            this.multiValueDictionary = multiValueDictionary;
            // Captured once; Reset does not refresh it, so a Reset after any write also throws.
            this.version = multiValueDictionary.version;
            this.enumerator = multiValueDictionary.GetDictionaryEnumerator(in this.multiValueDictionary.dictionary);
            this.state = EnumerationState.BeforeFirst;
            this.Current = default;
        }

        public void Dispose()
        {
            this.enumerator.Dispose();
        }

        public KeyValuePair<TKey, TIReadOnlyValueCollection> Current { get; private set; }

        object IEnumerator.Current
        {
            get
            {
                return this.state switch
                {
                    EnumerationState.BeforeFirst => throw new InvalidOperationException(),
                    EnumerationState.AfterLast => throw new InvalidOperationException(),
                    _ => this.Current,
                };
            }
        }

        public bool MoveNext()
        {
            // Checked on every step, so even the final call that would return false throws after a
            // write.
            if (this.version != this.multiValueDictionary.version)
            {
                throw new InvalidOperationException();
            }

            if (this.enumerator.MoveNext())
            {
                this.Current = new KeyValuePair<TKey, TIReadOnlyValueCollection>(this.enumerator.Current.Key, this.enumerator.Current.Value);
                this.state = EnumerationState.During;
                return true;
            }
            else
            {
                this.Current = default;
                this.state = EnumerationState.AfterLast;
                return false;
            }
        }

        public void Reset()
        {
            if (this.version != this.multiValueDictionary.version)
            {
                throw new InvalidOperationException();
            }

            // The old dictionary enumerator is disposed before a fresh one is taken, which
            // restarts from the first key.
            this.enumerator.Dispose();
            this.enumerator = this.multiValueDictionary.GetDictionaryEnumerator(in this.multiValueDictionary.dictionary);
            this.Current = default;
            this.state = EnumerationState.BeforeFirst;
        }
    }

    #region Enumeration

    /// <summary>
    /// Interface paths box the struct enumerator, while foreach on the class type binds to the
    /// public GetEnumerator.
    /// </summary>
    IEnumerator<KeyValuePair<TKey, TIReadOnlyValueCollection>> IEnumerable<KeyValuePair<TKey, TIReadOnlyValueCollection>>.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    public Enumerator GetEnumerator()
    {
        return new Enumerator(this);
    }

    #endregion

}
