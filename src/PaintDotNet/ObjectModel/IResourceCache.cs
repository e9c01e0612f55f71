using PaintDotNet.ComponentModel;
using System;

namespace PaintDotNet.ObjectModel
{
    /// <summary>
    /// Implemented by an ObjectModel class that can create referenced objects
    /// that need to be cached and/or versioned.
    /// </summary>
    internal interface IResourceCache
    {
        /// <summary>
        /// Creates a resource. If caching is supported, the resource will be cached.
        /// </summary>
        /// <param name="resourceProvider">The provider that can create a resource.</param>
        IObjectRef CreateResource(IResourceProvider resourceProvider);

        /// <summary>
        /// Either retrieves a previously cached resource, or creates a new one.
        /// </summary>
        /// <param name="resourceProvider">The provide that can create a resource.</param>
        /// <param name="interfaceType">The type of the resource to retrieve or create.</param>
        /// <returns>The version of the resource in the cache, or the new resource, but not both.</returns>
        IObjectRef GetCachedOrCreateResource(IResourceProvider resourceProvider, Type interfaceType);

        /// <summary>
        /// Attempts to retrieve a resource in the cache for the given provider.
        /// </summary>
        /// <param name="resourceProvider">The provider that can create a resource.</param>
        /// <param name="interfaceType">The type of the resource to retrieve.</param>
        /// <returns>The resource in the cache; or null.</returns>
        IObjectRef? TryGetCachedResource(IResourceProvider resourceProvider, Type interfaceType);
    }

    internal interface IResourceCacheController 
        : IObjectRef 
        , IResourceCache
    {
        /// <summary>
        /// Drops the oldest cached resources.
        /// </summary>
        void TrimOldestResources();
    }
}
