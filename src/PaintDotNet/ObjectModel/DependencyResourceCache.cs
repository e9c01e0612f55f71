using PaintDotNet.Collections;
using PaintDotNet.Windows;
using System;
using System.Collections.Concurrent;

namespace PaintDotNet.ObjectModel
{
    /// <summary>
    /// Thread-safe cache of frozen resources, keyed by TKey and bounded to about maxCacheCount
    /// entries.
    /// </summary>
    internal abstract class DependencyResourceCache<TKey, TResource>
        where TKey : IEquatable<TKey>
        where TResource : DependencyResource
    {
        private const int maxCacheCount = 1024;

        private readonly ConcurrentDequeDictionary<TKey, TResource> cache = new();
        private readonly Func<TKey, TResource> valueFactory;

        protected abstract TResource OnCreate(TKey key);

        public DependencyResourceCache()
        {
            // The delegate is built once here so each Get call does not allocate a new one for a
            // method group.
            this.valueFactory = Create;
        }

        public TResource Get(TKey key)
        {
            // The entry is fetched or created before trimming, so the returned resource stays
            // valid even if it is later dequeued.
            TResource resource = cache.GetOrEnqueue(key, this.valueFactory);

            // If there are too many in the cache. dequeue a few so it doesn't keep growing indefinitely.
            // This occurs if more distinct keys than maxCacheCount are requested in a short period of time.
            while (cache.Count > maxCacheCount && cache.TryDequeue())
            {
            }

            return resource;
        }

        /// <summary>
        /// Resources are frozen before they are cached, so one instance can be shared across
        /// threads.
        /// </summary>
        protected TResource Create(TKey key)
        {
            return OnCreate(key).EnsureFrozen();
        }
    }
}
