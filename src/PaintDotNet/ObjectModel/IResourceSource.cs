using System;

namespace PaintDotNet.ObjectModel
{
    /// <summary>
    /// Provides a service for exposing a resource key and for modifying the refresh rate for resources.
    /// </summary>
    /// <remarks>
    /// <see cref="IResourceCache" />
    /// </remarks>
    public interface IResourceSource
    {
        /// <summary>
        /// Gets an indication which indicates whether a resource was found in the cache.
        /// </summary>
        bool IsResource { get; }

        /// <summary>
        /// Key that identifies the resource. Together with Version, it lets a cache tell whether a
        /// stored entry still matches.
        /// </summary>
        ResourceID ResourceID { get; }

        /// <summary>
        /// Exposes a version number to allow cache comparison for the resource.
        /// </summary>
        /// <remarks>
        /// <see cref="ResourceCacheMember{T}.Version" />
        /// </remarks>
        long Version { get; }

        /// <summary>
        /// Builds a new resource, using services for any dependencies it needs.
        /// </summary>
        PaintDotNet.ComponentModel.IObjectRef CreateResource(IServiceProvider services);
    }
}
