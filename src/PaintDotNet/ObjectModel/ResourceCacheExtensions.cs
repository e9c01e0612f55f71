/*
 * Typed helpers over IResourceCache that forward the provider and cast the returned IObjectRef to
 * the provider's resource type. The cached variants also pass that type as the interface type.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.ObjectModel
{
    internal static class ResourceCacheExtensions
    {
        public static TResource CreateResource<TResource>(
            this IResourceCache resourceCache,
            IResourceProvider<TResource> resourceProvider)
            where TResource : class, IObjectRef
        {
            // This is a direct cast, so a resource of another type throws InvalidCastException
            // instead of returning null.
            return (TResource)resourceCache.CreateResource(resourceProvider);
        }

        public static TResource GetCachedOrCreateResource<TResource>(
            this IResourceCache resourceCache,
            IResourceProvider<TResource> resourceProvider)
            where TResource : class, IObjectRef
        {
            return (TResource)resourceCache.GetCachedOrCreateResource(resourceProvider, typeof(TResource));
        }

        /// <summary>
        /// Same as <see cref="GetCachedOrCreateResource{TResource}(IResourceCache, IResourceProvider{TResource})"/>
        /// except that if <paramref name="resourceProvider"/> is
        /// <see langword="null"/> then <see langword="null"/> is also returned.
        /// </summary>
        public static TResource? SafeGetCachedOrCreateResource<TResource>(
            this IResourceCache resourceCache,
            IResourceProvider<TResource>? resourceProvider)
            where TResource : class, IObjectRef
        {
            // A null provider returns null before the cache is touched. Any other provider takes
            // the same path as GetCachedOrCreateResource.
            return resourceProvider is null
                ? null
                : (TResource)resourceCache.GetCachedOrCreateResource(resourceProvider, typeof(TResource));
        }
    }
}
