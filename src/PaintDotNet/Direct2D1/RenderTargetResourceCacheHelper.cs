/*
 * Attaches a resource cache to the innermost ref-tracked object behind a render target, keyed by
 * one private static object, so calls for the same target find the same attached controller. The
 * cache's host answers service requests by asking the render target first and its factory second,
 * and stops answering once disposed.
 */
using System;

using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Diagnostics;
using PaintDotNet.ObjectModel;

namespace PaintDotNet.Direct2D1;

internal static class RenderTargetResourceCacheHelper
{
    /// <summary>
    /// Only the identity of this object matters; it is the key under which the cache is stored on
    /// each target.
    /// </summary>
    private static readonly object resourceCacheKey = new object();
    public static IResourceCacheController GetResourceCache(IRenderTarget renderTarget)
    {
        // Drawing contexts are rejected outright; the cache must sit on a plain render target.
        if (renderTarget is IDrawingContext)
        {
            throw new ArgumentException("renderTarget may not implement IDrawingContext");
        }
        // Resolving the innermost object lets wrappers around the same target share one cache.
        IObjectRef rttRef = renderTarget.GetInnermostRef();
        if (!(rttRef is RefTrackedObject rtt))
        {
            throw new ArgumentException("renderTarget must derive from RefTrackedObject");
        }
        return rtt.GetOrAttachObjectRef<IResourceCacheController>(
            resourceCacheKey,
            () => new GenerationalResourceCache(new ResourceCacheHost((IRenderTarget)rtt)));
    }
    private sealed class ResourceCacheHost : Disposable, IResourceCacheHost
    {
        private IRenderTarget renderTarget;
        public ResourceCacheHost(IRenderTarget renderTarget)
        {
            if (!(renderTarget is RefTrackedObject))
            {
                throw new ArgumentException(nameof(renderTarget));
            }
            this.renderTarget = Validate.IsNotNull(renderTarget, nameof(renderTarget));
            // No finalizer work is wanted for the host, so finalization is suppressed at
            // construction.
            GC.SuppressFinalize(this);
        }
        protected override void Dispose(bool disposing)
        {
            // Clearing the field makes later TryCreateServiceRef calls throw
            // InvalidOperationException.
            renderTarget = null;
            base.Dispose(disposing);
        }
        public IObjectRef TryCreateServiceRef(Type interfaceType)
        {
            if (renderTarget is null || renderTarget.IsDisposed)
            {
                throw new InvalidOperationException();
            }
            // serviceRef starts as null, so the render-target lookup below always runs first.
            IObjectRef serviceRef = null;
            if (serviceRef is null)
            {
                ((RefTrackedObject)renderTarget).TryCreateRef(
                    interfaceType,
                    ObjectRefProxyOptions.ProxyExceptions,
                    out serviceRef);
            }
            // When the target cannot supply the interface, its factory is asked next; null comes
            // back if neither can.
            if (serviceRef is null)
            {
                ((IObjectRef)renderTarget.Factory).TryCreateRef(interfaceType, out serviceRef);
            }
            return serviceRef;
        }
    }
}
