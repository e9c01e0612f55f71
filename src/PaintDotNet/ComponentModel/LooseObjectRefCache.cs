/*
 * Caches one value per key. Each entry holds its value both strongly and through a loose reference
 * from the supplied allocator, so a trim can drop the strong hold and let the value be reclaimed
 * while a later lookup can still revive it. Get turns the key provider into a key through
 * CreateKey, CheckKey and CoerceKey, finds or adds the entry, and creates the value under the
 * entry's lock on a miss. Trim is reachable through ITrimmable once the constructor registers the
 * cache; it demotes strong values on one pass and drops entries whose loose target is gone on a
 * later pass.
 */
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Runtime;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace PaintDotNet.ComponentModel
{
    /// <summary>
    /// Uses the key as its own provider, so subclasses implement only CreateValue(TKey).
    /// </summary>
    internal abstract class LooseObjectRefCache<TKey, TValue>
        : LooseObjectRefCache<TKey, TKey, TValue>,
        ITrimmable
        where TValue : class, IObjectRef
    {
        protected LooseObjectRefCache(
            string name,
            ILooseReferenceAllocator looseValueRefAllocator,
            ObjectRefProxyOptions? wrapperOptions)
            : base(name, looseValueRefAllocator, wrapperOptions)
        {
        }

        protected LooseObjectRefCache(
            string name,
            IEqualityComparer<TKey> keyComparer,
            ILooseReferenceAllocator looseValueRefAllocator,
            ObjectRefProxyOptions? wrapperOptions)
            : base(name, keyComparer, looseValueRefAllocator, wrapperOptions)
        {
        }

        protected sealed override TKey CreateKey(TKey keyProvider) => keyProvider;

        protected abstract TValue CreateValue(TKey key);

        /// <summary>
        /// Sealed so every creation goes through the single-key CreateValue; keyProvider and key
        /// are the same value here.
        /// </summary>
        protected sealed override TValue CreateValue(TKey keyProvider, TKey key) => CreateValue(key);
    }

    internal abstract class LooseObjectRefCache<TKeyProvider, TKey, TValue>
        : RefTrackedObject,
        ITrimmable
        where TValue : class, IObjectRef
    {
        /// <summary>
        /// Offered to subclasses as a wrapperOptions value; when wrapperOptions is null no proxy is
        /// made and the created value is cached and returned as is.
        /// </summary>
        protected const ObjectRefProxyOptions DefaultWrapperOptions = ObjectRefProxyOptions.DoNotCreateRef | ObjectRefProxyOptions.DisposeInnerRef | ObjectRefProxyOptions.IgnoreDispose;

        private readonly AsyncMutableDictionaryView<TKey, Entry> entries;
        /// <summary>
        /// Built once in the constructor and passed to every GetOrAdd in Get.
        /// </summary>
        private readonly Func<TKey, Entry> entryFactory;

        private readonly ObjectRefProxyOptions? wrapperOptions;

        protected LooseObjectRefCache(
            string name,
            ILooseReferenceAllocator looseValueRefAllocator,
            ObjectRefProxyOptions? wrapperOptions)
            : this(name, null, looseValueRefAllocator, wrapperOptions)
        {
        }

        /// <summary>
        /// A null keyComparer is passed on to the dictionary view, which the shorter constructor
        /// relies on.
        /// </summary>
        protected LooseObjectRefCache(
            string name,
            IEqualityComparer<TKey>? keyComparer,
            ILooseReferenceAllocator looseValueRefAllocator,
            ObjectRefProxyOptions? wrapperOptions)
        {
            Name = name;
            LooseValueRefAllocator = looseValueRefAllocator;
            this.wrapperOptions = wrapperOptions;
            this.entries = new AsyncMutableDictionaryView<TKey, Entry>(keyComparer);
            this.entryFactory = key => new Entry(key);

            // Hands the cache to CleanupManager as an ITrimmable; Trim returns early once this
            // object has been disposed.
            CleanupManager.RegisterTrimmableObject(this);
        }

        public string Name { get; }

        protected abstract TKey CreateKey(TKeyProvider keyProvider);

        protected abstract TValue CreateValue(TKeyProvider keyProvider, TKey key);

        protected ILooseReferenceAllocator LooseValueRefAllocator { get; }

        /// <summary>
        /// Per-key slot. strongValue keeps the value alive between trims, looseValue lets it be
        /// found again after demotion until it is reclaimed, and isValid goes false only when a
        /// trim removes the entry, after which it is not reused.
        /// </summary>
        private sealed class Entry
        {
            /// <summary>
            /// Volatile because TryGet reads and writes these fields without taking the lock.
            /// </summary>
            private volatile TValue? strongValue;
            private volatile ILooseReference<TValue>? looseValue;
            private volatile bool isValid;

            public Entry(TKey key)
            {
                Key = key;
                isValid = true;
            }

            private object Sync => this;

            public TKey Key { get; }

            public bool IsValid => this.isValid;

            /// <summary>
            /// True once invalid, or when there is no strong value and the loose target has been
            /// reclaimed. An entry with no loose reference yet, such as one whose creation threw,
            /// reports false.
            /// </summary>
            public bool CanRemove
            {
                get
                {
                    if (!this.isValid)
                    {
                        return true;
                    }
                    else if (this.strongValue != null)
                    {
                        return false;
                    }
                    else
                    {
                        ILooseReference<TValue>? looseValue = this.looseValue;
                        return looseValue != null && looseValue.Target == null;
                    }
                }
            }

            /// <summary>
            /// Called by Trim for each entry. Across two trims: the first finds a strong value,
            /// clears it and keeps the entry. If no TryGet revives the value before the second trim
            /// and the loose target has been reclaimed, the second trim invalidates the entry and
            /// the filter drops it. If the target is still alive, the entry is kept.
            /// </summary>
            public bool DemoteAndInvalidateIfRemovable()
            {
                if (!IsValid)
                {
                    return true;
                }
                else
                {
                    lock (Sync)
                    {
                        if (this.strongValue != null)
                        {
                            this.strongValue = null; // force demotion
                            return false; // can't remove
                        }
                        else if (!CanRemove)
                        {
                            return false; // can't remove
                        }
                        else
                        {
                            this.isValid = false; // invalidate this entry
                            return true; // can remove
                        }
                    }
                }
            }

            /// <summary>
            /// Lock-free read. A strong value is a plain hit; a live loose target is a revived hit
            /// and is promoted back to strongValue, so the next trim demotes it again rather than
            /// removing it.
            /// </summary>
            public TValue? TryGet(LooseObjectRefCache<TKeyProvider, TKey, TValue> owner)
            {
                if (!IsValid)
                {
                    // we've already been removed from the dictionary
                    // tell the caller to start over
                    return null;
                }

                TValue? value = this.strongValue;
                if (value != null)
                {
                    owner.IncrementCacheHitCounter();
                    return value;
                }

                ILooseReference<TValue>? looseValueRef = this.looseValue;
                value = looseValueRef?.Target;
                if (value != null)
                {
                    this.strongValue = value;
                    owner.IncrementCacheRevivedHitCounter();
                    return value;
                }

                // no value exists in the cache
                return null;
            }

            /// <summary>
            /// Double-checked: the second TryGet under the lock keeps two threads that both missed
            /// from each creating a value for the same key.
            /// </summary>
            public TValue? TryGetOrCreate(LooseObjectRefCache<TKeyProvider, TKey, TValue> owner, TKeyProvider keyProvider, TKey key)
            {
                TValue? value = TryGet(owner);
                if (value != null)
                {
                    return value;
                }

                lock (Sync)
                {
                    value = TryGet(owner);
                    if (value != null)
                    {
                        return value;
                    }

                    owner.IncrementCacheMissCounter();

                    value = owner.CreateValue(keyProvider, key);

                    if (value == null)
                    {
                        throw new InternalErrorException("CreateValue returned null");
                    }

                    // With wrapperOptions set, the proxy is what gets cached and returned, and the
                    // loose reference points at the proxy, not at the created value.
                    TValue ourValue = owner.wrapperOptions.HasValue
                        ? ObjectRefProxy.CreateProxy(value, owner.wrapperOptions.GetValueOrDefault())
                        : value;

                    this.strongValue = ourValue;

                    this.looseValue = owner.LooseValueRefAllocator.Allocate(ourValue);
                    return ourValue;
                }
            }
        }

        /// <summary>
        /// A null result on an entry that is still valid throws; on an invalidated entry, it spins
        /// and repeats the lookup.
        /// </summary>
        public TValue Get(TKeyProvider keyProvider)
        {
            TKey key = GetKey(keyProvider);

            SpinWait sw = new();

            while (true)
            {
                Entry entry = entries.GetOrAdd(key, this.entryFactory);
                TValue? value = entry.TryGetOrCreate(this, keyProvider, key);

                if (value != null)
                {
                    return value;
                }

                if (entry.IsValid)
                {
                    throw new InternalErrorException();
                }

                // the entry was invalidated by a trim, try again
                sw.SpinOnce();
            }
        }

        /// <summary>
        /// Looks up without creating: false when no entry exists, or when the entry is invalid or
        /// its value has been reclaimed. A revived value is promoted as in Entry.TryGet.
        /// </summary>
        public bool TryGet(TKeyProvider keyProvider, [NotNullWhen(true)] out TValue? value)
        {
            TKey key = GetKey(keyProvider);

            if (!this.entries.TryGetValue(key, out var entry))
            {
                value = null;
                return false;
            }
            else
            {
                value = entry.TryGet(this);
                return value != null;
            }
        }

        /// <summary>
        /// Drops the entry from the dictionary without clearing or invalidating it.
        /// </summary>
        public bool Remove(TKeyProvider keyProvider)
        {
            TKey key = GetKey(keyProvider);
            return this.entries.Remove(key);
        }

        #region Keys
        /// <summary>
        /// Both the key from CreateKey and the coerced key must pass CheckKey, otherwise
        /// ArgumentException is thrown.
        /// </summary>
        private TKey GetKey(TKeyProvider keyProvider)
        {
            TKey key = CreateKey(keyProvider);
            VerifyKey(key);
            TKey coercedKey = CoerceKey(key);
            VerifyKey(coercedKey);
            return coercedKey;
        }

        private void VerifyKey(TKey key)
        {
            if (!CheckKey(key))
            {
                throw new ArgumentException("invalid key", "key");
            }
        }

        protected virtual bool CheckKey(TKey key) => true;

        protected virtual TKey CoerceKey(TKey key) => key;
        #endregion

        #region Diagnostics
        private void IncrementCacheHitCounter()
        {
            // nothing for now.
        }

        private int GetAndResetCacheHitCounter()
        {
            // nothing for now.
            return 0;
        }

        private void IncrementCacheRevivedHitCounter()
        {
            // nothing for now.
        }

        private int GetAndResetCacheRevivedHitCounter()
        {
            // nothing for now.
            return 0;
        }

        private void IncrementCacheMissCounter()
        {
            // nothing for now.
        }

        private int GetAndResetCacheMissCounter()
        {
            // nothing for now.
            return 0;
        }
        #endregion

        #region ITrimmable Implementation
        public void Trim(TrimMode trimMode)
        {
            // Takes a reference only to test whether the cache is still alive, and releases it at
            // once.
            UnsafeObjectRef unsafeRef = this.TryCreateUnsafeRef();
            try
            {
                if (!unsafeRef.HasRef)
                {
                    // do not trim an object that has been disposed
                    return;
                }
            }
            finally
            {
                unsafeRef.Dispose();
            }

            // Keeps each entry for which DemoteAndInvalidateIfRemovable returns false, so demotion
            // happens as a side effect of the filter.
            Func<IDictionaryView<TKey, Entry>, IDictionaryView<TKey, Entry>> transformer =
                view => view.Where((key, entry) => !entry.DemoteAndInvalidateIfRemovable());

            this.entries.Transform(transformer);
            // Blocks on FlattenAsync so the filtered view is in place before Trim returns.
            this.entries.FlattenAsync().Wait();
        }
        #endregion
    }
}
