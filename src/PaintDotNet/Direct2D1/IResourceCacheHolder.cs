/*
 * Internal slot for a resource cache, fetched back by requested type and set with a success flag.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1;

internal interface IResourceCacheHolder : IObjectRef
{
    T? TryGetResourceCache<T>()
        where T : class, IObjectRef;

    bool TrySetResourceCache(IObjectRef resourceCache);
}
