/*
 * Ensures that a cache reference points to an empty cache, creating one through the factory when
 * the reference is null and otherwise clearing the existing instance in place.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Collections;

internal static class LooseCache
{
    public static void EnsureEmpty<TKey, TValue, TLooseCache>(
        [NotNull] ref TLooseCache? cache,
        Func<TLooseCache> cacheFactory)
        where TValue : class
        where TLooseCache : ILooseCache<TKey, TValue>
    {
        if (cache is null)
        {
            cache = cacheFactory();
        }
        else
        {
            cache.Clear();
        }
    }
}
