using System.Diagnostics.CodeAnalysis;
using PaintDotNet.Runtime;

namespace PaintDotNet.ComponentModel;

/// <summary>
/// A cache of shared values keyed by TKey. Each entry holds a strong reference until a trim demotes
/// it to a loose reference, and it is dropped once the loose target has gone.
/// </summary>
internal abstract class LooseObjectRefCache<TKeyProvider, TKey, TValue>
    : RefTrackedObject
    , ITrimmable
    where TValue : class, IObjectRef
{
    protected const ObjectRefProxyOptions DefaultWrapperOptions = ObjectRefProxyOptions.CloneWithOptionalValidation;

    private readonly AsyncMutableDictionaryView<TKey, Entry> entries;
    /// <summary>
    /// The factory is cached so that GetOrAdd does not allocate a new delegate on every lookup.
    /// </summary>
    private readonly Func<TKey, Entry> entryFactory;
    private readonly ObjectRefProxyOptions? wrapperOptions;

    protected LooseObjectRefCache(string name, ILooseReferenceAllocator looseValueRefAllocator, ObjectRefProxyOptions? wrapperOptions = DefaultWrapperOptions)
        : this(name, null, looseValueRefAllocator, wrapperOptions)
    {
    }

    protected LooseObjectRefCache(string name, IEqualityComparer<TKey>? keyComparer, ILooseReferenceAllocator looseValueRefAllocator, ObjectRefProxyOptions? wrapperOptions = DefaultWrapperOptions)
    {
        Name = name;
        this.LooseValueRefAllocator = looseValueRefAllocator;
        this.wrapperOptions = wrapperOptions;
        this.entries = new(keyComparer);
        this.entryFactory = key => new Entry(key);

        // Registering here lets the cleanup manager call Trim, so an instance begins taking part
        // in trimming as soon as it is constructed.
        CleanupManager.RegisterTrimmableObject(this);
    }

    public string Name { get; }
    protected ILooseReferenceAllocator LooseValueRefAllocator { get; }

    protected abstract TKey CreateKey(TKeyProvider keyProvider);

    // Always returns a new (i.e. never reused) object containing the requested data.
    protected abstract TValue CreateValue(TKeyProvider keyProvider, TKey key);

    /// <summary>
    /// Gets or creates the cached value associated with the given key. It will always attempt a get first.
    /// </summary>
    public TValue Get(TKeyProvider keyProvider)
    {
        TKey key = GetKey(keyProvider);
        Entry? entry;
        do
        {
            // The entry returned here may be one that a concurrent Trim has just invalidated. Its
            // TryGetOrCreate then returns null, and the loop fetches a fresh entry.
            entry = this.entries.GetOrAdd(key, this.entryFactory);

            TValue value = entry.TryGetOrCreate(this, keyProvider, key);
            if (value is not null)
            {
                return value;
            }

        // If we failed to TryGetOrCreate above, then that means we're trying to read an entry that's concurrently being removed.
        // We can simply retry in this case.
        } while (!entry.IsValid);

        // Reaching this point means a still-valid entry produced no value. TryGetOrCreate either
        // returns a value or throws, so this is not expected.
        throw new InternalErrorException();
    }

    public bool TryGet(
        TKeyProvider keyProvider,
        [NotNullWhen(true)] out TValue? value)
    {
        TKey key = GetKey(keyProvider);
        if (!this.entries.TryGetValue(key, out Entry? entry))
        {
            value = default;
            return false;
        }

        // This never creates a value. An entry whose loose target has been collected reports false
        // even though the entry is still in the dictionary.
        value = entry.TryGet(this);
        return value is not null;
    }

    public bool Remove(TKeyProvider keyProvider)
    {
        TKey key = GetKey(keyProvider);
        // Removing the entry only drops it from the dictionary. Callers that already hold the
        // value keep it.
        return this.entries.Remove(key);
    }

    private TKey GetKey(TKeyProvider keyProvider)
    {
        // The key is checked both before and after coercion, so CoerceKey can neither accept an
        // invalid key nor produce one.
        TKey key = CreateKey(keyProvider);
        VerifyKey(key);
        key = CoerceKey(key);
        VerifyKey(key);
        return key;
    }

    private void VerifyKey(TKey key)
    {
        if (!CheckKey(key))
        {
            throw new ArgumentException();
        }
    }

    /// <summary>
    /// Allows the cache to reject invalid keys.
    /// The result of this should not change.
    /// </summary>
    protected virtual bool CheckKey(TKey key) => true;

    /// <summary>
    /// Allows the cache to coerce keys into an equivalent form for reduced memory usage.
    /// The result of this should not change.
    /// </summary>
    protected virtual TKey CoerceKey(TKey key) => key;

    #region Counters
    private void IncrementCacheHitCounter()
    {
    }

    private int GetAndResetCacheHitCounter()
    {
        return 0;
    }

    private void IncrementCacheRevivedHitCounter()
    {
    }

    private int GetAndResetCacheRevivedHitCounter()
    {
        return 0;
    }

    private void IncrementCacheMissCounter()
    {
    }

    private int GetAndResetCacheMissCounter()
    {
        return 0;
    }
    #endregion

    public void Trim()
    {
        // Trim is skipped when no reference to this cache can be taken, so a cache being torn down
        // is left alone.
        using (var unsafeRef = this.TryCreateUnsafeRef())
        {
            if (unsafeRef.HasRef)
            {
                // Each pass demotes strong values one level. A value therefore survives at least
                // one trim as a loose reference, and it is removed only on a later trim after its
                // target is gone.
                this.entries.Transform(view => view.Where((key, entry) => !entry.DemoteAndInvalidateIfRemovable()));
                // This blocks until the filtered view is flattened, so the dictionary is in its
                // trimmed state when Trim returns.
                this.entries.FlattenAsync().Wait();
            }
        }
    }

    private sealed class Entry
    {
        // Reads/writes are not synchronized.
        private volatile TValue? strongValue;

        private volatile ILooseReference<TValue>? looseValue;
        private volatile bool isValid;

        public Entry(TKey key)
        {
            this.Key = key;
            this.isValid = true;
        }

        /// <summary>
        /// Read-only, immutable.
        /// </summary>
        public TKey Key { get; }

        /// <summary>
        /// Indicates if the entry is alive. This prevents the Entry from being inserted into the dictionary if it has
        /// already been removed by a trim, which could cause us to lose our object.
        /// </summary>
        public bool IsValid => this.isValid;

        /// <summary>
        /// Indicates if the entry can be immediately removed due to it not having any clients.
        /// </summary>
        public bool CanRemove
        {
            get
            {
                // An invalidated entry has already been removed from the dictionary, or is about
                // to be, and must never be revived.
                if (!isValid)
                {
                    // Already removed, so infinitely removable.
                    return true;
                }

                if (this.strongValue is not null)
                {
                    return false;
                }

                var nonNullLooseValue = this.looseValue;
                // An entry that has never been filled has a null loose value and is not removable.
                // This keeps an entry that is mid-creation from being dropped.
                return nonNullLooseValue is not null && nonNullLooseValue.Target is null;
            }
        }

        /// <summary>
        /// Moves the strong reference to the weak reference, flushing the local reference if set.
        /// Invalidates the entry if it could be removed afterwards.
        /// </summary>
        /// <returns>True if the entry is demoted and can be removed, otherwise false.</returns>
        public bool DemoteAndInvalidateIfRemovable()
        {
            // Just need to demote one level since there's nothing below loose

            if (!this.isValid)
            {
                // This check runs without the lock. It is still correct, because isValid only ever
                // goes from true to false.
                return true;
            }

            lock (this)
            {
                // Only the strong reference is cleared on this pass. The loose reference keeps the
                // value reachable while clients still hold it.
                if (this.strongValue is not null)
                {
                    this.strongValue = null;
                    return false;
                }

                if (!this.CanRemove)
                {
                    return false;
                }

                // Invalidate
                this.isValid = false;
                // Once this is false, TryGet returns null for this entry and Get retries with a
                // new entry.
                return true;
            }
        }

        public TValue? TryGet(LooseObjectRefCache<TKeyProvider, TKey, TValue> owner)
        {
            if (!this.isValid)
            {
                return default;
            }

            TValue? value = this.strongValue;
            if (value is not null)
            {
                owner.IncrementCacheHitCounter();
                return value;
            }

            value = this.looseValue?.Target;
            if (value is not null)
            {
                // A revived value is promoted back to strong, so it survives the next trim.
                this.strongValue = value;
                owner.IncrementCacheRevivedHitCounter();
                return value;
            }

            return null;
        }

        public TValue TryGetOrCreate(LooseObjectRefCache<TKeyProvider, TKey, TValue> owner, TKeyProvider keyProvider, TKey key)
        {
            TValue? value = TryGet(owner);
            if (value is not null)
            {
                return value;
            }

            lock (this)
            {
                // Another thread may have created the value while we were waiting for the lock, so check again.

                value = TryGet(owner);
                if (value is not null)
                {
                    return value;
                }

                owner.IncrementCacheMissCounter();
                value = owner.CreateValue(keyProvider, key);
                if (value is null)
                {
                    throw new InternalErrorException("CreateValue returned null");
                }

                // With no wrapper options, the created value is cached and handed out unwrapped.
                var baseRef = owner.wrapperOptions.HasValue
                    ? ObjectRefProxy.CreateProxy(value, owner.wrapperOptions.GetValueOrDefault())
                    : value;

                // The strong reference is assigned before the loose reference. A concurrent
                // CanRemove check then never sees a filled loose reference without the strong one.
                this.strongValue = baseRef;
                this.looseValue = owner.LooseValueRefAllocator.Allocate(baseRef);
                return baseRef;
            }
        }
    }
}
