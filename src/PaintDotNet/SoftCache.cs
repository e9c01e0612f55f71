/*
 * Gives SoftCache callers a helper that passes a cache reference and its factory to
 * LooseCache.EnsureEmpty, with the cache type fixed to SoftCache.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.Collections;

namespace PaintDotNet;

internal static class SoftCache
{
    public static void EnsureEmpty<TKey, TValue>([NotNull] ref SoftCache<TKey, TValue>? cache, Func<SoftCache<TKey, TValue>> cacheFactory)
        where TValue : class
    {
        // The third type argument supplies the concrete cache type, so callers only name the key
        // and value types.
        LooseCache.EnsureEmpty<TKey, TValue, SoftCache<TKey, TValue>>(ref cache, cacheFactory);
    }
}
