/*
 * Lazily attaches one resource cache to the innermost object behind a device context and hands it
 * back. GetResourceCache first asks the holder for an existing cache. If there is none, it builds
 * a GenerationalResourceCache around a ResourceCacheHost and tries to publish it. When publishing
 * fails it discards its copy and looks again. The host answers service requests from the device
 * context itself, falls back to the context's factory, and stops serving once disposed.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.ObjectModel;
using System;
using System.Threading;

namespace PaintDotNet.Direct2D1
{
    internal static class DeviceContextResourceCacheHelper
    {
        public static IResourceCacheController GetResourceCache(
            IDeviceContext deviceContext)
        {
            // Drawing contexts are refused outright, before any cache lookup.
            if (deviceContext is IDrawingContext)
            {
                throw new ArgumentException(
                    $"{nameof(deviceContext)} may not implement {nameof(IDrawingContext)}");
            }

            // The cache is stored on the innermost object rather than on the wrapper passed in, so
            // every wrapper sharing that object resolves to the same cache.
            IObjectRef innermostRef = deviceContext.GetInnermostRef();
            if (innermostRef is not IResourceCacheHolder resourceCacheHolder)
            {
                throw new ArgumentException(
                    $"{nameof(deviceContext)} must derive from {nameof(RefTrackedObject)}");
            }

            SpinWait spinWait = new();
            // Read, then create and try to publish. If another thread published first,
            // TrySetResourceCache fails, the spare cache is disposed, and the next pass reads the
            // winner's cache.
            while (true)
            {
                IResourceCacheController? resourceCache =
                    resourceCacheHolder.TryGetResourceCache<IResourceCacheController>();

                if (resourceCache is not null)
                {
                    return resourceCache;
                }

                // The host is given the innermost object, which must also be a device context for
                // this cast to succeed.
                resourceCache = new GenerationalResourceCache(
                    new ResourceCacheHost((IDeviceContext)innermostRef));

                if (resourceCacheHolder.TrySetResourceCache(resourceCache))
                {
                    return resourceCache;
                }

                resourceCache.Dispose();
                spinWait.SpinOnce();
            }
        }

        private sealed class ResourceCacheHost
            : Disposable, IResourceCacheHost
        {
            private IDeviceContext? deviceContext;

            public ResourceCacheHost(IDeviceContext deviceContext)
            {
                if (deviceContext is not RefTrackedObject)
                {
                    throw new ArgumentException(
                        $"must derive from {nameof(RefTrackedObject)}",
                        nameof(deviceContext));
                }

                this.deviceContext = deviceContext;
                GC.SuppressFinalize(this);
            }

            protected override void Dispose(bool disposing)
            {
                // Dropping the reference makes any later TryCreateServiceRef call throw.
                this.deviceContext = null;
                base.Dispose(disposing);
            }

            public IObjectRef? TryCreateServiceRef(Type interfaceType)
            {
                // A dead host throws rather than returning null, so callers can tell "no such
                // service" apart from "host gone".
                if (this.deviceContext is null || this.deviceContext.IsDisposed)
                {
                    throw new InvalidOperationException();
                }

                ((RefTrackedObject)this.deviceContext).TryCreateRef(
                    interfaceType,
                    ObjectRefProxyOptions.IncludeSelfRef,
                    out IObjectRef? serviceRef);

                // Services the context itself cannot provide are looked up on its factory; null is
                // returned if neither has one.
                if (serviceRef is null)
                {
                    this.deviceContext.Factory.TryCreateRef(
                        interfaceType,
                        out serviceRef);
                }

                return serviceRef;
            }
        }
    }
}
