/*
 * Caches one value per key, created lazily by a factory and held through a soft reference whose
 * target can disappear, with an optional strong reference that pins it. The cache lock guards only
 * the key-to-entry dictionary and the pinned-key set. Each Entry has its own lock around creating,
 * reading and pinning its value, so a slow factory call blocks only its own key. Removed entries
 * whose value is still reachable are handed to the optional cleanup callback. The constructor
 * registers the instance for trimming, and trimming drops entries whose value is gone.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.ExtensionMethods;
using PaintDotNet.Functional;
using PaintDotNet.Runtime;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;

namespace PaintDotNet.Collections;

internal sealed class SoftCache<TKey, TValue>
    : IFunc<TKey, TValue>,
      ILooseCache<TKey, TValue>,
      ITrimmable
    where TValue : class
{
    /// <summary>
    /// Guards the dictionary and the pinned-key set; Get, Clear and ClearValue release it before
    /// calling the factory or the cleanup callback.
    /// </summary>
    private readonly Lock sync = new Lock();
    private readonly Dictionary<TKey, Entry> entries;
    private readonly HashSet<TKey> alwaysPinnedKeys;
    private readonly Func<TKey, TValue> valueFactory;
    /// <summary>
    /// When null, Clear skips taking a snapshot of the entries and removed values are simply
    /// dropped.
    /// </summary>
    private readonly Action<TKey, TValue>? cleanKeyValueCallback;

    public SoftCache(Func<TKey, TValue> valueFactory)
        : this(valueFactory, null)
    {
    }

    public SoftCache(Func<TKey, TValue> valueFactory, Action<TKey, TValue>? cleanKeyValueCallback)
    {
        Validate.IsNotNull(valueFactory, nameof(valueFactory));

        this.valueFactory = valueFactory;
        this.cleanKeyValueCallback = cleanKeyValueCallback;
        this.entries = new Dictionary<TKey, Entry>();
        this.alwaysPinnedKeys = new HashSet<TKey>();

        // Registering here lets the cleanup manager call Trim on this cache later.
        CleanupManager.RegisterTrimmableObject(this);
    }

    public TValue this[TKey key] => Get(key);

    public void AddAlwaysPinnedKey(TKey key)
    {
        using (sync.EnterScope())
        {
            alwaysPinnedKeys.Add(key);
        }

        // Pinning succeeds only when an entry already exists with a live value; the result is
        // ignored, so a key with no entry yet is only recorded in the set.
        _ = TryPin(key);
    }

    public void RemoveAlwaysPinnedKey(TKey key)
    {
        using (sync.EnterScope())
        {
            _ = alwaysPinnedKeys.Remove(key);
        }

        // Drops the strong reference so the value can be reclaimed again; this has no effect if
        // the key has no entry.
        Unpin(key);
    }

    public bool ContainsKey(TKey key)
    {
        using (sync.EnterScope())
        {
            return entries.ContainsKey(key);
        }
    }

    public TValue Get(TKey key)
    {
        Entry entry;

        using (sync.EnterScope())
        {
            // Only the Entry is created under the cache lock, so concurrent calls for the same key
            // share one Entry.
            if (!entries.TryGetValue(key, out entry))
            {
                entry = new Entry(key);
                entries.Add(key, entry);
            }
        }

        // The value is produced here under the entry's own lock, outside the cache lock, so other
        // keys stay usable while the factory runs.
        return entry.GetOrCreate(valueFactory);
    }

    public void Clear()
    {
        List<Entry>? entriesToClean = null;

        using (sync.EnterScope())
        {
            if (cleanKeyValueCallback is not null)
            {
                // The snapshot is taken under the lock so the callbacks can run after it is
                // released, unaffected by later additions.
                entriesToClean = entries.Values.ToList();
            }

            entries.Clear();
        }

        if (entriesToClean is not null)
        {
            foreach (Entry entry in entriesToClean)
            {
                CleanEntryAfterRemoval(entry);
            }
        }
    }

    public bool ClearValue(TKey key)
    {
        Entry entry;

        using (sync.EnterScope())
        {
            if (!entries.TryRemove(key, out entry))
            {
                return false;
            }
        }

        // Runs outside the cache lock, after the entry is already gone from the dictionary.
        CleanEntryAfterRemoval(entry);
        return true;
    }

    public bool TryPin(TKey key)
    {
        Entry entry;

        using (sync.EnterScope())
        {
            if (!entries.TryGetValue(key, out entry))
            {
                return false;
            }
        }

        return entry.TryPin();
    }

    public void Unpin(TKey key)
    {
        Entry entry;

        using (sync.EnterScope())
        {
            if (!entries.TryGetValue(key, out entry))
            {
                return;
            }
        }

        entry.Unpin();
    }

    private void CleanEntryAfterRemoval(Entry entry)
    {
        if (cleanKeyValueCallback is not null)
        {
            TKey key = entry.Key;

            // The callback only receives values still reachable through the pin or the soft
            // reference; an entry whose value was reclaimed is dropped without it.
            if (entry.TryGet(out TValue? value))
            {
                cleanKeyValueCallback(entry.Key, value);
            }
        }
    }

    /// <summary>
    /// Lets the cache be passed wherever an IFunc is expected; it behaves like the indexer,
    /// creating the value on a miss.
    /// </summary>
    TValue IFunc<TKey, TValue>.Invoke(TKey key) => this[key];

    /// <summary>
    /// Removes only entries whose value is gone, whatever trimMode is. Keys are gathered first
    /// because the dictionary cannot change while it is being enumerated.
    /// </summary>
    public void Trim(TrimMode trimMode)
    {
        using (sync.EnterScope())
        {
            List<TKey>? keysToRemove = null;

            foreach ((TKey key, Entry entry) in entries)
            {
                if (!entry.TryGet(out _))
                {
                    keysToRemove ??= [];
                    keysToRemove.Add(key);
                }
            }

            if (keysToRemove is not null)
            {
                foreach (TKey key in keysToRemove)
                {
                    // ClearValue re-enters sync on a thread that already holds it, which Lock
                    // allows.
                    _ = ClearValue(key);
                }
            }
        }
    }

    /// <summary>
    /// Holds one key's value. A non-null strongRef (the pin) keeps it reachable, while softRef
    /// alone may lose its target. Equality and hash come from the key only.
    /// </summary>
    private sealed class Entry : IEquatable<Entry>
    {
        private readonly TKey key;
        private SoftReference<TValue>? softRef;
        private TValue? strongRef;

        public TKey Key => key;

        public object Sync => this;

        public Entry(TKey key)
        {
            this.key = key;
        }

        public override int GetHashCode()
        {
            return key.GetHashCode();
        }

        public override bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

        public bool Equals(Entry? other)
        {
            if (other is not null)
            {
                return key.Equals(other.key);
            }
            else
            {
                return false;
            }
        }

        private TValue? GetSoftValue()
        {
            // Read volatilely because SetSoftValue replaces the field with Interlocked.Exchange.
            SoftReference<TValue>? sr = Volatile.Read(in softRef);

            return sr?.Target;
        }

        private void SetSoftValue(TValue? value)
        {
            SoftReference<TValue>? newSoftRef = value is not null
                ? new SoftReference<TValue>(value)
                : null;

            // The atomic swap hands back the previous reference exactly once, so each old
            // reference is passed to Free a single time.
            SoftReference<TValue>? oldSoftRef = Interlocked.Exchange(ref softRef, newSoftRef);

            oldSoftRef.Free();
        }

        public TValue GetOrCreate(Func<TKey, TValue> valueFactory)
        {
            lock (Sync)
            {
                // Checked under the entry lock, so among threads racing on an empty entry only the
                // first calls the factory and the rest find its stored value.
                if (TryGet(out TValue? value))
                {
                    return value;
                }
                else
                {
                    value = valueFactory(key);
                    // The new value is held softly only and is not pinned, even if its key is in
                    // alwaysPinnedKeys.
                    SetSoftValue(value);
                    return value;
                }
            }
        }

        public bool TryGet([NotNullWhen(true)] out TValue? value)
        {
            lock (Sync)
            {
                // A pinned value wins. The soft reference is consulted only when nothing is
                // pinned.
                value = this.strongRef;

                if (value is not null)
                {
                    return true;
                }
                else if (Volatile.Read(in softRef) is null)
                {
                    return false;
                }
                else
                {
                    value = GetSoftValue();

                    if (value is not null)
                    {
                        return true;
                    }
                    else
                    {
                        // The soft reference exists but its target has been reclaimed.
                        value = default(TValue);
                        return false;
                    }
                }
            }
        }

        public bool TryPin()
        {
            lock (Sync)
            {
                if (strongRef is not null)
                {
                    // Already pinned
                    return true;
                }
                else if (Volatile.Read(in softRef) is null)
                {
                    return false;
                }
                else
                {
                    TValue? value = GetSoftValue();

                    if (value is not null)
                    {
                        // Copying into strongRef keeps the value reachable until Unpin, whatever
                        // happens to the soft reference.
                        strongRef = value;
                        return true;
                    }
                    else
                    {
                        // Likely cleaned already
                        return false;
                    }
                }
            }
        }

        public void Unpin()
        {
            lock (Sync)
            {
                // Leaves the soft reference in place, so the value stays retrievable until it is
                // reclaimed.
                strongRef = null;
            }
        }
    }
}
