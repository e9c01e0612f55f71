/*
 * Each sealed class here puts an IObjectRef, held in m_innerRef and exposed through InnerRef, on
 * top of a Direct2D wrapper base type, and hooks that base type's Dispose(bool) so the reference
 * goes to ComObjectRefProxyHelper.OnDispose before the base tears itself down. Dispose(true) goes
 * through Destruct and Dispose(false) through FinalizeCore. Both reach OnDispose with the same
 * flag, so explicit disposal and finalization share one release path. OnDispose clears m_innerRef
 * after the helper returns, so later calls skip the helper while the base Dispose still runs on
 * each call. Every class repeats the same members and the same order of steps; only the base type
 * differs.
 */
#nullable enable
using System.Runtime.InteropServices;

namespace PaintDotNet.SystemLayer.Native.x64.ComponentModel
{
    /// <summary>
    /// Adds IObjectRefProxy on top of the D2DImageBrush wrapper. Apart from InnerRef, the only
    /// behaviour it adds is the release step that runs before the base's own Dispose(bool).
    /// </summary>
    internal sealed class D2DImageBrushProxy
        : PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DImageBrush,
        PaintDotNet.ComponentModel.IObjectRefProxy
    {
        /// <summary>
        /// The reference this proxy stands for. A non-null value means no release through
        /// ComObjectRefProxyHelper has completed yet. OnDispose sets it to null right after the
        /// helper returns.
        /// </summary>
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        /// <summary>
        /// Handed unchanged to ComObjectRefProxyHelper.OnDispose; nothing else in this class reads
        /// it.
        /// </summary>
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        /// <summary>
        /// Explicit-dispose path: reached from Dispose(true), and passes true on to OnDispose.
        /// </summary>
        private void Destruct()
        {
            OnDispose(true);
        }

        /// <summary>
        /// Finalization path: reached from Dispose(false), and passes false on. If an explicit
        /// dispose already completed, the field is null and the helper is not called at all.
        /// </summary>
        private void FinalizeCore()
        {
            OnDispose(false);
        }

        /// <summary>
        /// Exposes the field as it is; it reads null once OnDispose has handed the reference over.
        /// </summary>
        public PaintDotNet.ComponentModel.IObjectRef? InnerRef => m_innerRef;

        /// <summary>
        /// Shared by both paths. Trace: with m_innerRef = R, a first call invokes the helper with
        /// (this, R, options, disposing) and then stores null. A second call finds null and does
        /// nothing, so R reaches the helper once per completed release.
        /// </summary>
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Copied to a local so the null test and the helper call use one read of the field.
            PaintDotNet.ComponentModel.IObjectRef? innerRef = m_innerRef;

            if (innerRef is not null)
            {
                // The proxy itself is passed along with the inner reference. The field is cleared
                // only after this returns, so if the helper throws, m_innerRef stays set and a
                // later call reaches the helper again with the same reference.
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        /// <summary>
        /// Sealed override, so this release order cannot be replaced further down. The U1 attribute
        /// describes the bool as one byte for interop marshaling; it has no effect on ordinary
        /// managed calls.
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Destruct();
                }
                finally
                {
                    // In a finally block, so the D2DImageBrush base cleanup still runs when
                    // Destruct throws. The proxy's reference is released first and the base's
                    // state second.
                    base.Dispose(true);
                }
            }
            else
            {
                // disposing is false, which is the finalizer case. It is handled the same way,
                // with false passed through.
                try
                {
                    FinalizeCore();
                }
                finally
                {
                    // Runs even if FinalizeCore throws, mirroring the explicit-dispose branch.
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Same proxy pattern over D2DImageSource: InnerRef plus a release step wired into the sealed
    /// Dispose(bool).
    /// </summary>
    internal sealed class D2DImageSourceProxy
        : PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DImageSource,
        PaintDotNet.ComponentModel.IObjectRefProxy
    {
        /// <summary>
        /// Set to null by OnDispose only after ComObjectRefProxyHelper.OnDispose returns; until
        /// then, a repeated dispose still reaches the helper.
        /// </summary>
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        private void Destruct()
        {
            OnDispose(true);
        }

        private void FinalizeCore()
        {
            OnDispose(false);
        }

        public PaintDotNet.ComponentModel.IObjectRef? InnerRef => m_innerRef;

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            PaintDotNet.ComponentModel.IObjectRef? innerRef = m_innerRef;

            // A null value on entry means there is nothing to release, and the method returns
            // without calling the helper.
            if (innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Destruct();
                }
                finally
                {
                    // Example with Dispose(true) called twice. First call: the helper runs with
                    // the reference, the field becomes null, and base.Dispose(true) runs. Second
                    // call: OnDispose skips the helper, but base.Dispose(true) still runs, so the
                    // base sees both calls.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    FinalizeCore();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy over D2DImageSourceFromBitmapSource, with the same dispose routing as the other
    /// proxies here.
    /// </summary>
    internal sealed class D2DImageSourceFromBitmapSourceProxy
        : PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DImageSourceFromBitmapSource,
        PaintDotNet.ComponentModel.IObjectRefProxy
    {
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        /// <summary>
        /// Passed through to the helper on release. It has no bearing on whether the helper is
        /// called, which depends only on m_innerRef.
        /// </summary>
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        private void Destruct()
        {
            OnDispose(true);
        }

        private void FinalizeCore()
        {
            OnDispose(false);
        }

        public PaintDotNet.ComponentModel.IObjectRef? InnerRef => m_innerRef;

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            PaintDotNet.ComponentModel.IObjectRef? innerRef = m_innerRef;

            if (innerRef is not null)
            {
                // Receives disposing unchanged: true when reached through Destruct, false when
                // reached through FinalizeCore.
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Destruct();
                }
                finally
                {
                    // base.Dispose(true) is not skipped when m_innerRef is already null; only the
                    // helper call is.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    FinalizeCore();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy over D2DLayer; InnerRef reports the wrapped reference until disposal releases it.
    /// </summary>
    internal sealed class D2DLayerProxy
        : PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DLayer,
        PaintDotNet.ComponentModel.IObjectRefProxy
    {
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        private void Destruct()
        {
            OnDispose(true);
        }

        private void FinalizeCore()
        {
            OnDispose(false);
        }

        /// <summary>
        /// Reads null once a release has completed, which is how a holder of the proxy can see that
        /// it was disposed.
        /// </summary>
        public PaintDotNet.ComponentModel.IObjectRef? InnerRef => m_innerRef;

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            PaintDotNet.ComponentModel.IObjectRef? innerRef = m_innerRef;

            if (innerRef is not null)
            {
                // Runs before base.Dispose, so the D2DLayer base has not yet been disposed while
                // the helper works with the proxy.
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Destruct();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    // Finalizer route. OnDispose skips the helper if an earlier Dispose(true)
                    // already cleared the field.
                    FinalizeCore();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy over D2DLinearGradientBrush, identical in shape to the image-brush proxy above.
    /// </summary>
    internal sealed class D2DLinearGradientBrushProxy
        : PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DLinearGradientBrush,
        PaintDotNet.ComponentModel.IObjectRefProxy
    {
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        /// <summary>
        /// Never assigned within this class; whatever value it holds at disposal is what the helper
        /// receives.
        /// </summary>
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        private void Destruct()
        {
            OnDispose(true);
        }

        private void FinalizeCore()
        {
            OnDispose(false);
        }

        public PaintDotNet.ComponentModel.IObjectRef? InnerRef => m_innerRef;

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            PaintDotNet.ComponentModel.IObjectRef? innerRef = m_innerRef;

            // Once a call has completed the helper and cleared the field, every later call skips
            // the helper.
            if (innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Destruct();
                }
                finally
                {
                    // In a finally block, so an exception from the helper reaches the caller only
                    // after the base has disposed.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    FinalizeCore();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy over D2DMesh; it releases its IObjectRef through the shared helper and then lets the
    /// D2DMesh base dispose.
    /// </summary>
    internal sealed class D2DMeshProxy
        : PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DMesh,
        PaintDotNet.ComponentModel.IObjectRefProxy
    {
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        private void Destruct()
        {
            // Passes true, so the helper receives the explicit-dispose flag.
            OnDispose(true);
        }

        private void FinalizeCore()
        {
            OnDispose(false);
        }

        public PaintDotNet.ComponentModel.IObjectRef? InnerRef => m_innerRef;

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            PaintDotNet.ComponentModel.IObjectRef? innerRef = m_innerRef;

            if (innerRef is not null)
            {
                // If this throws, the assignment below is skipped and the reference stays for the
                // next dispose call.
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Destruct();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    // Same order as the explicit branch: release first, then base cleanup in the
                    // finally block.
                    FinalizeCore();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy over D2DMultithread, with the common release-then-base-dispose sequence.
    /// </summary>
    internal sealed class D2DMultithreadProxy
        : PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DMultithread,
        PaintDotNet.ComponentModel.IObjectRefProxy
    {
        /// <summary>
        /// Backs InnerRef. Whether it is null is the only state OnDispose checks.
        /// </summary>
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        private void Destruct()
        {
            OnDispose(true);
        }

        private void FinalizeCore()
        {
            OnDispose(false);
        }

        public PaintDotNet.ComponentModel.IObjectRef? InnerRef => m_innerRef;

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            PaintDotNet.ComponentModel.IObjectRef? innerRef = m_innerRef;

            // Trace: a field holding R leads to helper(this, R, m_proxyOptions, disposing) and
            // then null; a null field leads to no helper call.
            if (innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Destruct();
                }
                finally
                {
                    // Runs whether or not Destruct completed normally.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    FinalizeCore();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy over D2DOffsetTransform; Destruct and FinalizeCore both lead into OnDispose.
    /// </summary>
    internal sealed class D2DOffsetTransformProxy
        : PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DOffsetTransform,
        PaintDotNet.ComponentModel.IObjectRefProxy
    {
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        private void Destruct()
        {
            OnDispose(true);
        }

        private void FinalizeCore()
        {
            OnDispose(false);
        }

        public PaintDotNet.ComponentModel.IObjectRef? InnerRef => m_innerRef;

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The local copy ties the null test and the helper argument to a single read of the
            // field.
            PaintDotNet.ComponentModel.IObjectRef? innerRef = m_innerRef;

            if (innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        /// <summary>
        /// The explicit and finalizer branches differ only in the flag passed down.
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Destruct();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    FinalizeCore();
                }
                finally
                {
                    // Base cleanup at finalization time, guaranteed by the finally block after
                    // FinalizeCore.
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy over D2DPathGeometry, adding InnerRef and the helper-driven release.
    /// </summary>
    internal sealed class D2DPathGeometryProxy
        : PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DPathGeometry,
        PaintDotNet.ComponentModel.IObjectRefProxy
    {
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        /// <summary>
        /// Passed with each release call; not consulted when deciding whether to release.
        /// </summary>
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        private void Destruct()
        {
            OnDispose(true);
        }

        private void FinalizeCore()
        {
            OnDispose(false);
        }

        public PaintDotNet.ComponentModel.IObjectRef? InnerRef => m_innerRef;

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            PaintDotNet.ComponentModel.IObjectRef? innerRef = m_innerRef;

            if (innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                // Clearing the field here makes a second Dispose, or a later finalization, skip
                // the helper.
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Destruct();
                }
                finally
                {
                    // Reached after Destruct in every case, including when it throws.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    FinalizeCore();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy over D2DPathGeometry1, with the same members and order as the D2DPathGeometry proxy.
    /// </summary>
    internal sealed class D2DPathGeometry1Proxy
        : PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DPathGeometry1,
        PaintDotNet.ComponentModel.IObjectRefProxy
    {
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        private void Destruct()
        {
            OnDispose(true);
        }

        private void FinalizeCore()
        {
            OnDispose(false);
        }

        /// <summary>
        /// A direct read of m_innerRef, with no copy and no lock.
        /// </summary>
        public PaintDotNet.ComponentModel.IObjectRef? InnerRef => m_innerRef;

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            PaintDotNet.ComponentModel.IObjectRef? innerRef = m_innerRef;

            if (innerRef is not null)
            {
                // The helper receives the proxy and its reference, together with the stored
                // options and the incoming flag.
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Destruct();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    // disposing was false: release with false, then base.Dispose(false) in the
                    // finally block.
                    FinalizeCore();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy over D2DProperties, following the shared dispose routing.
    /// </summary>
    internal sealed class D2DPropertiesProxy
        : PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DProperties,
        PaintDotNet.ComponentModel.IObjectRefProxy
    {
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        private void Destruct()
        {
            OnDispose(true);
        }

        private void FinalizeCore()
        {
            OnDispose(false);
        }

        public PaintDotNet.ComponentModel.IObjectRef? InnerRef => m_innerRef;

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            PaintDotNet.ComponentModel.IObjectRef? innerRef = m_innerRef;

            // A proxy holding no reference does nothing here; base disposal still happens in
            // Dispose(bool).
            if (innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Destruct();
                }
                finally
                {
                    // Base cleanup comes second, so the proxy's reference is released before the
                    // base has been disposed.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    FinalizeCore();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy over D2DRadialGradientBrush, mirroring the linear-gradient proxy.
    /// </summary>
    internal sealed class D2DRadialGradientBrushProxy
        : PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DRadialGradientBrush,
        PaintDotNet.ComponentModel.IObjectRefProxy
    {
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        private void Destruct()
        {
            // Explicit dispose: true flows to the helper.
            OnDispose(true);
        }

        private void FinalizeCore()
        {
            // Finalization: false flows to the helper, but only if a reference is still held.
            OnDispose(false);
        }

        public PaintDotNet.ComponentModel.IObjectRef? InnerRef => m_innerRef;

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            PaintDotNet.ComponentModel.IObjectRef? innerRef = m_innerRef;

            if (innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Destruct();
                }
                finally
                {
                    // The finally block makes sure the base gets Dispose(true) even when the
                    // helper throws.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    FinalizeCore();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy over D2DRectangleGeometry, with InnerRef and the common release path.
    /// </summary>
    internal sealed class D2DRectangleGeometryProxy
        : PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DRectangleGeometry,
        PaintDotNet.ComponentModel.IObjectRefProxy
    {
        /// <summary>
        /// Non-null until a release completes.
        /// </summary>
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        private void Destruct()
        {
            OnDispose(true);
        }

        private void FinalizeCore()
        {
            OnDispose(false);
        }

        public PaintDotNet.ComponentModel.IObjectRef? InnerRef => m_innerRef;

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            PaintDotNet.ComponentModel.IObjectRef? innerRef = m_innerRef;

            if (innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                // Set after the helper call, not before it, so the field still holds the reference
                // while the helper runs.
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Destruct();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    FinalizeCore();
                }
                finally
                {
                    // Matches the explicit branch, with the flag false.
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy over D2DRenderInfo; disposal releases the inner reference before the D2DRenderInfo
    /// base runs its own Dispose(bool).
    /// </summary>
    internal sealed class D2DRenderInfoProxy
        : PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DRenderInfo,
        PaintDotNet.ComponentModel.IObjectRefProxy
    {
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        private void Destruct()
        {
            OnDispose(true);
        }

        private void FinalizeCore()
        {
            OnDispose(false);
        }

        public PaintDotNet.ComponentModel.IObjectRef? InnerRef => m_innerRef;

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            PaintDotNet.ComponentModel.IObjectRef? innerRef = m_innerRef;

            // Example: a finalizer run after an explicit Dispose(true) finds null here and does
            // not call the helper a second time.
            if (innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Destruct();
                }
                finally
                {
                    // Executes after Destruct, whatever its outcome.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    FinalizeCore();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy over D2DRenderTarget, using the same pattern.
    /// </summary>
    internal sealed class D2DRenderTargetProxy
        : PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DRenderTarget,
        PaintDotNet.ComponentModel.IObjectRefProxy
    {
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        /// <summary>
        /// Options stored for the helper; no code in this class changes them.
        /// </summary>
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        private void Destruct()
        {
            OnDispose(true);
        }

        private void FinalizeCore()
        {
            OnDispose(false);
        }

        public PaintDotNet.ComponentModel.IObjectRef? InnerRef => m_innerRef;

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            PaintDotNet.ComponentModel.IObjectRef? innerRef = m_innerRef;

            if (innerRef is not null)
            {
                // Called with the proxy, the captured reference, the stored options and the
                // incoming flag.
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Destruct();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    // Release on the finalizer side; base.Dispose(false) follows in the finally
                    // block.
                    FinalizeCore();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy over D2DResource, with the same release-then-dispose sequence as its siblings.
    /// </summary>
    internal sealed class D2DResourceProxy
        : PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DResource,
        PaintDotNet.ComponentModel.IObjectRefProxy
    {
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        private void Destruct()
        {
            OnDispose(true);
        }

        private void FinalizeCore()
        {
            OnDispose(false);
        }

        /// <summary>
        /// Null after a completed release.
        /// </summary>
        public PaintDotNet.ComponentModel.IObjectRef? InnerRef => m_innerRef;

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            PaintDotNet.ComponentModel.IObjectRef? innerRef = m_innerRef;

            // Only a held reference triggers the helper, so repeated disposal does not release
            // twice.
            if (innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Destruct();
                }
                finally
                {
                    // Sits outside the null check, so every Dispose(true) call reaches the base,
                    // repeated ones included.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    FinalizeCore();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy over D2DRoundedRectangleGeometry, with the common pattern.
    /// </summary>
    internal sealed class D2DRoundedRectangleGeometryProxy
        : PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DRoundedRectangleGeometry,
        PaintDotNet.ComponentModel.IObjectRefProxy
    {
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        private void Destruct()
        {
            // Forwards true for the explicit-dispose path.
            OnDispose(true);
        }

        private void FinalizeCore()
        {
            OnDispose(false);
        }

        public PaintDotNet.ComponentModel.IObjectRef? InnerRef => m_innerRef;

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            PaintDotNet.ComponentModel.IObjectRef? innerRef = m_innerRef;

            if (innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                // From here on, InnerRef reads null.
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Destruct();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    FinalizeCore();
                }
                finally
                {
                    // Still runs if FinalizeCore throws.
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy over D2DSimplifiedGeometrySink; it adds InnerRef and routes disposal through
    /// ComObjectRefProxyHelper.
    /// </summary>
    internal sealed class D2DSimplifiedGeometrySinkProxy
        : PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DSimplifiedGeometrySink,
        PaintDotNet.ComponentModel.IObjectRefProxy
    {
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        private void Destruct()
        {
            OnDispose(true);
        }

        private void FinalizeCore()
        {
            OnDispose(false);
        }

        public PaintDotNet.ComponentModel.IObjectRef? InnerRef => m_innerRef;

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // A single read of the field is used for both the check and the call.
            PaintDotNet.ComponentModel.IObjectRef? innerRef = m_innerRef;

            if (innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        /// <summary>
        /// Both branches use try/finally, so an exception in the proxy's release does not skip base
        /// cleanup.
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Destruct();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    FinalizeCore();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy over D2DSolidColorBrush, with the shared dispose routing.
    /// </summary>
    internal sealed class D2DSolidColorBrushProxy
        : PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DSolidColorBrush,
        PaintDotNet.ComponentModel.IObjectRefProxy
    {
        /// <summary>
        /// Held until released; OnDispose sets it to null after the helper call returns.
        /// </summary>
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        private void Destruct()
        {
            OnDispose(true);
        }

        private void FinalizeCore()
        {
            OnDispose(false);
        }

        public PaintDotNet.ComponentModel.IObjectRef? InnerRef => m_innerRef;

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            PaintDotNet.ComponentModel.IObjectRef? innerRef = m_innerRef;

            if (innerRef is not null)
            {
                // In both paths, this helper call comes before the base dispose.
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Destruct();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    FinalizeCore();
                }
                finally
                {
                    // Base cleanup for finalization, after FinalizeCore.
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy over D2DStrokeStyle, following the same structure.
    /// </summary>
    internal sealed class D2DStrokeStyleProxy
        : PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DStrokeStyle,
        PaintDotNet.ComponentModel.IObjectRefProxy
    {
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        private void Destruct()
        {
            OnDispose(true);
        }

        private void FinalizeCore()
        {
            OnDispose(false);
        }

        public PaintDotNet.ComponentModel.IObjectRef? InnerRef => m_innerRef;

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            PaintDotNet.ComponentModel.IObjectRef? innerRef = m_innerRef;

            // With no reference there is no helper call, and the method simply returns.
            if (innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Destruct();
                }
                finally
                {
                    // Release comes first and base cleanup second; the finally block keeps the
                    // second step even on failure.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    FinalizeCore();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy over D2DStrokeStyle1, with the same members as the D2DStrokeStyle proxy.
    /// </summary>
    internal sealed class D2DStrokeStyle1Proxy
        : PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DStrokeStyle1,
        PaintDotNet.ComponentModel.IObjectRefProxy
    {
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        /// <summary>
        /// Passed to the helper with each release.
        /// </summary>
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        private void Destruct()
        {
            OnDispose(true);
        }

        private void FinalizeCore()
        {
            OnDispose(false);
        }

        public PaintDotNet.ComponentModel.IObjectRef? InnerRef => m_innerRef;

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            PaintDotNet.ComponentModel.IObjectRef? innerRef = m_innerRef;

            if (innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                // Clears the reference, so InnerRef and later dispose calls see the proxy as
                // released.
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Destruct();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    // Finalizer path: false reaches the helper only if the field is still set.
                    FinalizeCore();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy over D2DSvgDocument, using the common release sequence.
    /// </summary>
    internal sealed class D2DSvgDocumentProxy
        : PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DSvgDocument,
        PaintDotNet.ComponentModel.IObjectRefProxy
    {
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        private void Destruct()
        {
            OnDispose(true);
        }

        private void FinalizeCore()
        {
            OnDispose(false);
        }

        /// <summary>
        /// Reports the wrapped reference, or null after release.
        /// </summary>
        public PaintDotNet.ComponentModel.IObjectRef? InnerRef => m_innerRef;

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            PaintDotNet.ComponentModel.IObjectRef? innerRef = m_innerRef;

            if (innerRef is not null)
            {
                // An exception here leaves m_innerRef set; base.Dispose still runs through the
                // finally block in Dispose(bool).
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Destruct();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    FinalizeCore();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    /// <summary>
    /// Proxy over D2DSvgElement, built the same way as the SvgDocument proxy but over the element
    /// wrapper.
    /// </summary>
    internal sealed class D2DSvgElementProxy
        : PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DSvgElement,
        PaintDotNet.ComponentModel.IObjectRefProxy
    {
        private PaintDotNet.ComponentModel.IObjectRef? m_innerRef;
        private PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

        private void Destruct()
        {
            OnDispose(true);
        }

        private void FinalizeCore()
        {
            OnDispose(false);
        }

        public PaintDotNet.ComponentModel.IObjectRef? InnerRef => m_innerRef;

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Captured once, so the check and the call agree.
            PaintDotNet.ComponentModel.IObjectRef? innerRef = m_innerRef;

            if (innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        /// <summary>
        /// Dispose(true) goes to Destruct and then OnDispose(true); Dispose(false) goes to
        /// FinalizeCore and then OnDispose(false). In each case base.Dispose follows.
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Destruct();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    FinalizeCore();
                }
                finally
                {
                    // Last step of finalization-time disposal, reached whether or not FinalizeCore
                    // threw.
                    base.Dispose(false);
                }
            }
        }
    }

}
