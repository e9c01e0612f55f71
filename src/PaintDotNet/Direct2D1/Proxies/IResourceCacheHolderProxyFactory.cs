/*
 * Builds and defines a proxy for IResourceCacheHolder. Its two members call VerifyNotDisposed on
 * the proxy and then read or set the resource cache on the wrapped holder.
 */
namespace PaintDotNet.Direct2D1.Proxies
{
    using System.Runtime.CompilerServices;
    using ComponentModel;

    internal sealed class IResourceCacheHolderProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws for a non-null object that is not an IResourceCacheHolder.
            return new IResourceCacheHolderProxy((IResourceCacheHolder)objectRef, proxyOptions);
        }
    }
}
namespace PaintDotNet.Direct2D1.Proxies
{
    using System.Runtime.CompilerServices;
    using ComponentModel;

    internal sealed class IResourceCacheHolderProxy
        : ObjectRefProxy<IResourceCacheHolder>,
          IResourceCacheHolder
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IResourceCacheHolderProxy(
            IResourceCacheHolder objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        /// <summary>
        /// T must be a reference type implementing IObjectRef, so the nullable return can carry
        /// null; whatever the inner call returns comes back unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public T? TryGetResourceCache<T>()
            where T : class, IObjectRef
        {
            VerifyNotDisposed();
            return InnerRef.TryGetResourceCache<T>();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool TrySetResourceCache(IObjectRef resourceCache)
        {
            // The inner holder's bool result is returned as is, and the proxy keeps no copy of
            // resourceCache.
            VerifyNotDisposed();
            return InnerRef.TrySetResourceCache(resourceCache);
        }
    }
}
