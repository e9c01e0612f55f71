/*
 * Keeps at most one spare GDI-compatible software Direct2D device context per thread for each
 * alpha mode, premultiplied and ignored. GetOrCreate takes the spare through TryGet when it
 * matches the requested mode and factory. Otherwise it creates a context, stores its starting
 * drawing state on the innermost object and returns a proxy. Return resets a context to that state
 * and puts it in the slot, disposing the previous spare only when this pool holds its last
 * reference.
 */
using PaintDotNet.Direct2D;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using PaintDotNet.Threading;

namespace PaintDotNet.Direct2D1
{
    internal static class DCDeviceContextPool
    {
        /// <summary>
        /// Stamped on every proxy this pool creates; Return compares them to recognize its own
        /// contexts before disposing one.
        /// </summary>
        private const ObjectRefProxyOptions proxyOptions =
            ObjectRefProxyOptions.TrackProxyRefOnly | ObjectRefProxyOptions.EqualsProxy;

        private static readonly PdnThreadLocal<IDCDeviceContext> dcDeviceContextPremultipliedPool =
            new("DCDeviceContextPool.dcDeviceContextPremultipliedPool");

        private static readonly PdnThreadLocal<IDCDeviceContext> dcDeviceContextIgnoredPool =
            new("DCDeviceContextPool.dcDeviceContextIgnoredPool");

        private static readonly object InitialDrawingStateKey = new();

        private static PdnThreadLocal<IDCDeviceContext> GetDCDeviceContextPool(bool supportAlpha)
        {
            return supportAlpha
                ? dcDeviceContextPremultipliedPool
                : dcDeviceContextIgnoredPool;
        }

        internal static IDCDeviceContext GetOrCreate(
            IDirect2DFactory factory,
            bool supportAlpha)
        {
            // Runs inside the non-alertable wait region of the current PdnSynchronizationContext,
            // if there is one.
            using var _ = PdnSynchronizationContext.Instance?.UseNonAlertableWaitRegion();

            var dcDeviceContext = TryGet(factory, supportAlpha);
            if (dcDeviceContext is not null)
            {
                return dcDeviceContext;
            }

            var properties = new DeviceContextProperties(
                DeviceContextType.Software,
                supportAlpha ? DevicePixelFormats.Pbgra32 : DevicePixelFormats.Bgr32,
                new Vector2Float(96f, 96f),
                DeviceContextUsage.GdiCompatible,
                DeviceFeatureLevel.Default);

            dcDeviceContext = factory.CreateDCDeviceContext(in properties);

            // The saved state is attached to the innermost object rather than the proxy, so it is
            // found again through any proxy over the same context.
            IDrawingStateBlock initialDrawingState = dcDeviceContext.SaveDrawingState();
            dcDeviceContext.GetInnermostRef().SetValue(InitialDrawingStateKey, initialDrawingState);

            return dcDeviceContext
                .CreateProxy<IDCDeviceContext>(proxyOptions);
        }

        internal static IDCDeviceContext? TryGet(
            IDirect2DFactory factory,
            bool supportAlpha)
        {
            using var _ = PdnSynchronizationContext.Instance?.UseNonAlertableWaitRegion();

            var pool = GetDCDeviceContextPool(supportAlpha);
            var dcDeviceContext = pool.Value;

            if (dcDeviceContext is null)
            {
                return null;
            }

            if (dcDeviceContext.IsDisposed)
            {
                return null;
            }

            // An object that is also held in the other alpha mode's slot is never handed out.
            if (dcDeviceContext.InnermostRefEquals(GetDCDeviceContextPool(!supportAlpha).Value))
            {
                return null;
            }

            var checkAlphaMode = supportAlpha
                ? AlphaMode.Premultiplied
                : AlphaMode.Ignore;

            if (dcDeviceContext.PixelFormat.AlphaMode != checkAlphaMode)
            {
                return null;
            }

            if (!dcDeviceContext.HasFactory(factory))
            {
                return null;
            }

            // Clearing the slot hands the context to the caller; another TryGet on this thread
            // returns null until a context is returned.
            pool.Value = null;
            return dcDeviceContext;
        }

        internal static void Return(IDCDeviceContext dcDeviceContext)
        {
            using var _ = PdnSynchronizationContext.Instance?.UseNonAlertableWaitRegion();

            dcDeviceContext.VerifyNotDisposed();

            bool supportAlpha = dcDeviceContext.PixelFormat.AlphaMode == AlphaMode.Premultiplied;
            var pool = GetDCDeviceContextPool(supportAlpha);
            var existing = pool.Value;

            // Make sure we didn't somehow reverse nest the item and we have an existing one
            // that holds a reference back to us.
            if (dcDeviceContext.InnermostRefEquals(GetDCDeviceContextPool(!supportAlpha).Value))
            {
                return;
            }

            if (dcDeviceContext.GetInnermostRef().TryGetValue(
                InitialDrawingStateKey,
                out IDrawingStateBlock? initialDrawingState) && initialDrawingState is not null)
            {
                // Restoring the saved state gives the next taker the same state a freshly created
                // context starts with.
                dcDeviceContext.RestoreDrawingState(initialDrawingState);
            }

            pool.Value = null;

            if (existing is not null)
            {
                // The old spare is released only when it is this pool's proxy and its innermost
                // RefCount is 1. Otherwise the method returns with the slot left empty and the
                // returned context not stored.
                if (existing is not IObjectRefProxy proxy || proxy.ProxyOptions != proxyOptions)
                {
                    return;
                }

                var refs = existing.GetInnermostRef();

                if (refs is not RefTrackedObject refTracked || refTracked.RefCount != 1)
                {
                    return;
                }

                if (refs.TryGetValue(InitialDrawingStateKey, out IDrawingStateBlock? initial))
                {
                    refs.RemoveValue(InitialDrawingStateKey);
                    initial?.Dispose();
                }

                refs.Dispose();
            }

            // Example: returning a Pbgra32 context on a thread whose premultiplied slot held an
            // older spare with RefCount 1 disposes that spare and stores the new one.
            pool.Value = dcDeviceContext;
        }
    }
}
