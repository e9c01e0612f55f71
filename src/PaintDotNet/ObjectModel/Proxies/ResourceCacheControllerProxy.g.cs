#pragma warning disable 1591
#pragma warning disable 1570
using System;
using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Data;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.ObjectModel.Proxies
{
    internal class ResourceCacheControllerProxy
        :
            ObjectRefProxy<IResourceCacheController>,
            IResourceCacheController
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ResourceCacheControllerProxy(IResourceCacheController objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void TrimOldestResources()
        {
            this.InnerRef.TrimOldestResources();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef CreateResource(IResourceProvider resourceProvider)
        {
            return (IObjectRef)this.InnerRef.CreateResource(resourceProvider);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef GetCachedOrCreateResource(IResourceProvider resourceProvider, Type interfaceType)
        {
            return (IObjectRef)this.InnerRef.GetCachedOrCreateResource(resourceProvider, interfaceType);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef TryGetCachedResource(IResourceProvider resourceProvider, Type interfaceType)
        {
            return (IObjectRef)this.InnerRef.TryGetCachedResource(resourceProvider, interfaceType);
        }
    }
}
#pragma warning restore 1591
