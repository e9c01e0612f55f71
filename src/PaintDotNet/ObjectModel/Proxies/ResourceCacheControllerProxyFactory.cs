/*
 * Wraps an object reference in a ResourceCacheControllerProxy; a reference that does not implement
 * IResourceCacheController throws InvalidCastException at the cast.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.ObjectModel.Proxies
{
    internal sealed class ResourceCacheControllerProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new ResourceCacheControllerProxy((IResourceCacheController)objectRef, proxyOptions);
        }
    }
}
