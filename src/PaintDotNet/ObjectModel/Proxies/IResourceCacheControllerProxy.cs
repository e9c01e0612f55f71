/*
 * Wraps an IResourceCacheController in an ObjectRefProxy. The factory casts the incoming reference
 * and builds the proxy with the given options. Each interface member calls VerifyNotDisposed on
 * the proxy and then forwards to InnerRef with its arguments and result unchanged. The constructor
 * also runs VerifyNotDisposed on the wrapped controller before the proxy is used.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.ObjectModel.Proxies
{
    internal sealed class IResourceCacheControllerProxyFactory : ObjectRefProxyFactory
    {
        /// <summary>
        /// The cast throws InvalidCastException when objectRef is not an IResourceCacheController.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) =>
            new IResourceCacheControllerProxy((IResourceCacheController)objectRef, proxyOptions);
    }

    internal sealed class IResourceCacheControllerProxy
        : ObjectRefProxy<IResourceCacheController>,
        IResourceCacheController
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IResourceCacheControllerProxy(IResourceCacheController objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        #region IResourceCacheController

        /// <summary>
        /// The proxy's own disposed check runs before the inner controller is reached, whatever the
        /// state of the inner controller.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void TrimOldestResources()
        {
            VerifyNotDisposed();
            InnerRef.TrimOldestResources();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef CreateResource(IResourceProvider resourceProvider)
        {
            VerifyNotDisposed();
            return InnerRef.CreateResource(resourceProvider);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef GetCachedOrCreateResource(IResourceProvider resourceProvider, Type interfaceType)
        {
            VerifyNotDisposed();
            return InnerRef.GetCachedOrCreateResource(resourceProvider, interfaceType);
        }

        /// <summary>
        /// The result is whatever the inner controller returns, including null on a cache miss.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef TryGetCachedResource(IResourceProvider resourceProvider, Type interfaceType)
        {
            VerifyNotDisposed();
            return InnerRef.TryGetCachedResource(resourceProvider, interfaceType);
        }


        #endregion IResourceCacheController
    }
}
