/*
 * Registry that maps Guid keys to PersistedObject<T> instances held through SoftReference
 * wrappers. An entry whose Target reads null counts as dead. After each gen-2 collection, Trim
 * removes dead entries. TryAdd may replace a dead entry that occupies the requested key. TryGet
 * returns null for a missing key, a dead entry, or an entry of another T.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace PaintDotNet.Runtime;

internal static class PersistedObjectLocker
{
    private static readonly Lock trimSync = new();
    private static readonly ConcurrentDictionary<Guid, SoftReference> guidToPersistedObject = new();

#pragma warning disable CA1810 // Initialize reference type static fields inline
    static PersistedObjectLocker()
#pragma warning restore CA1810 // Initialize reference type static fields inline
    {
        Gen2GCCallback.Register(
            delegate
            {
                Trim();
                return true; // keep receiving callbacks
            });
    }

    private static void Trim()
    {
        // The lock serializes this sweep with TryAdd's dead-entry check, so they don't interleave
        // their removals.
        using var trimScope = trimSync.EnterScope();

        foreach (var kvp in guidToPersistedObject)
        {
            if (kvp.Value.Target is null)
            {
                guidToPersistedObject.TryRemove(kvp.Key, out _);
            }
        }
    }

    public static Guid CreateKey()
    {
        // A fresh random key, so in practice it never collides with an existing entry.
        Guid guid = Guid.NewGuid();
        return guid;
    }

    public static Guid Add<T>(PersistedObject<T> persistedObject)
        where T : class
    {
        Guid guid = CreateKey();
        Add(in guid, persistedObject);
        return guid;
    }

    public static void Add<T>(in Guid key, PersistedObject<T> persistedObject)
        where T : class
    {
        if (!TryAdd(in key, persistedObject))
        {
            // Thrown when the key still holds a live entry, or when another thread claims it
            // first.
            throw new InvalidOperationException("key already present");
        }
    }

    public static bool TryAdd<T>(in Guid key, PersistedObject<T> persistedObject)
        where T : class
    {
        SoftReference softRef = new SoftReference<PersistedObject<T>>(persistedObject);

        // Fast path: the key was free. Otherwise the existing entry is inspected below.
        if (!guidToPersistedObject.TryAdd(key, softRef))
        {
            using (var trimScope = trimSync.EnterScope())
            {
                if (guidToPersistedObject.TryGetValue(key, out SoftReference? existingSoftRef))
                {
                    // Only a dead entry is removed; a live one keeps the key and makes the retry
                    // fail.
                    if (existingSoftRef.Target is null)
                    {
                        guidToPersistedObject.TryRemove(key, out _);
                    }
                }
            }

            // Retried outside the lock, so a concurrent add can still win and make this return
            // false.
            if (!guidToPersistedObject.TryAdd(key, softRef))
            {
                return false;
            }
        }

        return true;
    }

    public static PersistedObject<T>? TryGet<T>(in Guid key)
        where T : class
    {
        if (!guidToPersistedObject.TryGetValue(key, out SoftReference? softRef))
        {
            return null;
        }

        // The "as" cast yields null when the stored object is a PersistedObject of a different T.
        return softRef.Target as PersistedObject<T>;
    }
}
