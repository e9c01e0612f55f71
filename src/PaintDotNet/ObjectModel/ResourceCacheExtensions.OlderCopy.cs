/*
 * Typed wrappers over the resource cache that pass TResource as the requested interface type and
 * cast the returned reference to TResource.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Data;
using PaintDotNet.Rendering;

namespace PaintDotNet.ObjectModel
{
    internal static class ResourceCacheExtensions
    {
        public static TResource CreateResource<TResource>(
            this IResourceCache resourceCache,
            IResourceProvider<TResource> resourceProvider)
            where TResource : class, IObjectRef
        {
            return (TResource)(resourceCache.CreateResource(resourceProvider));
        }

        public static TResource GetCachedOrCreateResource<TResource>(
            this IResourceCache resourceCache,
            IResourceProvider<TResource> resourceProvider)
            where TResource : class, IObjectRef
        {
            // typeof(TResource) tells the cache which interface the caller expects back from the
            // cached or new resource.
            return (TResource)resourceCache
                .GetCachedOrCreateResource(
                    resourceProvider,
                    typeof(TResource));
        }

        public static TResource? SafeGetCachedOrCreateResource<TResource>(
            this IResourceCache resourceCache,
            IResourceProvider<TResource>? resourceProvider)
            where TResource : class, IObjectRef
        {
            // A null provider yields null without touching the cache, unlike
            // GetCachedOrCreateResource, which passes the provider straight through.
            return resourceProvider is null
                ? null
                : (TResource)resourceCache
                  .GetCachedOrCreateResource(
                      resourceProvider,
                      typeof(TResource));
        }
    }
}
