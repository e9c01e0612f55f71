/*
 * Wraps Direct2D object classes in proxy subclasses that hold an IObjectRef and pass it to
 * ComObjectRefProxyHelper.OnDispose when the proxy is disposed or finalized. All proxies here
 * share one shape. The sealed Dispose(bool) override routes to OnDestroy or OnFinalize, and both
 * funnel into OnDispose with the matching flag. The base Dispose runs afterward inside a finally
 * block. OnDispose reads the inner reference once, hands it to the helper with the proxy options
 * and the flag, then clears the field, so a later call finds null and skips the helper; InnerRef
 * returns null from then on.
 */
using System.Runtime.InteropServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel {
    /// <summary>
    /// Adds proxy bookkeeping to an image brush: the two private fields hold what
    /// ComObjectRefProxyHelper needs at teardown, and IObjectRefProxy lets callers reach the
    /// wrapped reference through InnerRef.
    /// </summary>
    internal sealed class ImageBrushProxy : Direct2D1.D2DImageBrush, IObjectRefProxy {
        /// <summary>
        /// Wrapped reference. Non-null means the helper has not yet been given it; null means
        /// teardown already reached the helper or nothing was attached.
        /// </summary>
        private IObjectRef m_innerRef;
        /// <summary>
        /// Passed unchanged to the helper at teardown; nothing in this class reads or alters it
        /// otherwise.
        /// </summary>
        private ObjectRefProxyOptions m_proxyOptions;
        /// <summary>
        /// Explicit-dispose path, reached only from Dispose(true), so the helper receives disposing
        /// = true.
        /// </summary>
        private void OnDestroy() { OnDispose(true); }
        /// <summary>
        /// Finalizer path, reached only from Dispose(false), so the helper receives disposing =
        /// false.
        /// </summary>
        private void OnFinalize() { OnDispose(false); }
        /// <summary>
        /// Returns the live field, so the value turns null once OnDispose has handed the reference
        /// over.
        /// </summary>
        public IObjectRef InnerRef { get { return m_innerRef; } }
        /// <summary>
        /// U1 marshals the flag as a single byte. This is the one place where the inner reference
        /// is given up.
        /// </summary>
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            // Copied to a local so the helper gets exactly the value that passed the null test.
            IObjectRef innerRef = m_innerRef;
            if (innerRef != null) {
                ComObjectRefProxyHelper.OnDispose(
                    this,
                    innerRef,
                    m_proxyOptions,
                    disposing);
                // Cleared only after the helper returns, so a second Dispose skips the helper. If
                // the helper throws, this line is not reached and the field keeps its value.
                m_innerRef = null;
            }
        }
        /// <summary>
        /// Trace for Dispose(true): OnDestroy, then OnDispose(true), the helper, and the field set
        /// to null, then base.Dispose(true) in the finally. The finally lets the base class run its
        /// own teardown even when the helper throws.
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) { if (disposing) { try { OnDestroy(); } finally { base.Dispose(true); } } else { try { OnFinalize(); } finally { base.Dispose(false); } } }
    }
    /// <summary>
    /// Same teardown shape as ImageBrushProxy, over an image source; the helper sees the inner
    /// reference at most once per completed disposal.
    /// </summary>
    internal sealed class ImageSourceProxy : Direct2D1.D2DImageSource, IObjectRefProxy {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestroy() { OnDispose(true); }
        private void OnFinalize() { OnDispose(false); }
        public IObjectRef InnerRef { get { return m_innerRef; } }
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            IObjectRef innerRef = m_innerRef;
            if (innerRef != null) {
                ComObjectRefProxyHelper.OnDispose(
                    this,
                    innerRef,
                    m_proxyOptions,
                    disposing);
                // Nulling here makes InnerRef report null and stops a repeated OnDispose from
                // reaching the helper again.
                m_innerRef = null;
            }
        }
        /// <summary>
        /// Dispose(false) from the finalizer runs OnFinalize, then OnDispose(false), so the helper
        /// receives false; base.Dispose(false) follows in the finally even if that call throws.
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) { if (disposing) { try { OnDestroy(); } finally { base.Dispose(true); } } else { try { OnFinalize(); } finally { base.Dispose(false); } } }
    }
    /// <summary>
    /// Proxy for an image source built from a bitmap source. Teardown passes this instance, the
    /// inner reference, the options and the disposing flag to the shared helper.
    /// </summary>
    internal sealed class ImageSourceFromBitmapSourceProxy : Direct2D1.D2DImageSourceFromBitmapSource, IObjectRefProxy {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestroy() { OnDispose(true); }
        private void OnFinalize() { OnDispose(false); }
        public IObjectRef InnerRef { get { return m_innerRef; } }
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            IObjectRef innerRef = m_innerRef;
            // Null means nothing to hand over: either disposal already ran or no reference was
            // attached, and only the base Dispose then does work.
            if (innerRef != null) {
                ComObjectRefProxyHelper.OnDispose(
                    this,
                    innerRef,
                    m_proxyOptions,
                    disposing);
                m_innerRef = null;
            }
        }
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) { if (disposing) { try { OnDestroy(); } finally { base.Dispose(true); } } else { try { OnFinalize(); } finally { base.Dispose(false); } } }
    }
    /// <summary>
    /// Proxy over a layer object; its lifetime ends through the same Dispose, OnDispose and helper
    /// sequence as the other proxies here.
    /// </summary>
    internal sealed class LayerProxy : Direct2D1.D2DLayer, IObjectRefProxy {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestroy() { OnDispose(true); }
        private void OnFinalize() { OnDispose(false); }
        public IObjectRef InnerRef { get { return m_innerRef; } }
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            IObjectRef innerRef = m_innerRef;
            if (innerRef != null) {
                ComObjectRefProxyHelper.OnDispose(
                    this,
                    innerRef,
                    m_proxyOptions,
                    disposing);
                m_innerRef = null;
            }
        }
        /// <summary>
        /// Both branches have the same form and differ only in which private path runs and which
        /// flag reaches base.Dispose. The flag given to the base always matches the one given to
        /// the helper.
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) { if (disposing) { try { OnDestroy(); } finally { base.Dispose(true); } } else { try { OnFinalize(); } finally { base.Dispose(false); } } }
    }
    /// <summary>
    /// Proxy over a linear gradient brush, holding the inner reference until disposal clears it.
    /// </summary>
    internal sealed class LinearGradientBrushProxy : Direct2D1.D2DLinearGradientBrush, IObjectRefProxy {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestroy() { OnDispose(true); }
        private void OnFinalize() { OnDispose(false); }
        /// <summary>
        /// Callers holding this proxy can read the wrapped reference here while it is live; after
        /// disposal they get null.
        /// </summary>
        public IObjectRef InnerRef { get { return m_innerRef; } }
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            IObjectRef innerRef = m_innerRef;
            if (innerRef != null) {
                ComObjectRefProxyHelper.OnDispose(
                    this,
                    innerRef,
                    m_proxyOptions,
                    disposing);
                m_innerRef = null;
            }
        }
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) { if (disposing) { try { OnDestroy(); } finally { base.Dispose(true); } } else { try { OnFinalize(); } finally { base.Dispose(false); } } }
    }
    /// <summary>
    /// Proxy over a mesh; disposal hands the reference and options to ComObjectRefProxyHelper once
    /// and then forgets the reference.
    /// </summary>
    internal sealed class MeshProxy : Direct2D1.D2DMesh, IObjectRefProxy {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestroy() { OnDispose(true); }
        private void OnFinalize() { OnDispose(false); }
        public IObjectRef InnerRef { get { return m_innerRef; } }
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            IObjectRef innerRef = m_innerRef;
            if (innerRef != null) {
                ComObjectRefProxyHelper.OnDispose(
                    this,
                    innerRef,
                    m_proxyOptions,
                    disposing);
                // Example: Dispose(true) called twice runs the helper on the first call; the
                // second call finds null here and goes straight to base.Dispose(true).
                m_innerRef = null;
            }
        }
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) { if (disposing) { try { OnDestroy(); } finally { base.Dispose(true); } } else { try { OnFinalize(); } finally { base.Dispose(false); } } }
    }
    /// <summary>
    /// Proxy over a multithread object; its inner reference is released through the same helper
    /// path.
    /// </summary>
    internal sealed class MultithreadProxy : Direct2D1.D2DMultithread, IObjectRefProxy {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestroy() { OnDispose(true); }
        private void OnFinalize() { OnDispose(false); }
        public IObjectRef InnerRef { get { return m_innerRef; } }
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            IObjectRef innerRef = m_innerRef;
            if (innerRef != null) {
                ComObjectRefProxyHelper.OnDispose(
                    this,
                    innerRef,
                    m_proxyOptions,
                    disposing);
                m_innerRef = null;
            }
        }
        /// <summary>
        /// The try/finally pairing means base.Dispose runs exactly once per Dispose call, whatever
        /// OnDestroy or OnFinalize does.
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) { if (disposing) { try { OnDestroy(); } finally { base.Dispose(true); } } else { try { OnFinalize(); } finally { base.Dispose(false); } } }
    }
    /// <summary>
    /// Proxy over an offset transform; teardown follows the shared sequence of helper first, then
    /// base class.
    /// </summary>
    internal sealed class OffsetTransformProxy : Direct2D1.D2DOffsetTransform, IObjectRefProxy {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestroy() { OnDispose(true); }
        private void OnFinalize() { OnDispose(false); }
        public IObjectRef InnerRef { get { return m_innerRef; } }
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            IObjectRef innerRef = m_innerRef;
            if (innerRef != null) {
                ComObjectRefProxyHelper.OnDispose(
                    this,
                    innerRef,
                    m_proxyOptions,
                    disposing);
                // After this, InnerRef on the transform proxy reports null.
                m_innerRef = null;
            }
        }
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) { if (disposing) { try { OnDestroy(); } finally { base.Dispose(true); } } else { try { OnFinalize(); } finally { base.Dispose(false); } } }
    }
    /// <summary>
    /// Proxy over a path geometry. The inner reference is kept alongside the geometry until Dispose
    /// runs.
    /// </summary>
    internal sealed class PathGeometryProxy : Direct2D1.D2DPathGeometry, IObjectRefProxy {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestroy() { OnDispose(true); }
        private void OnFinalize() { OnDispose(false); }
        public IObjectRef InnerRef { get { return m_innerRef; } }
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            IObjectRef innerRef = m_innerRef;
            // The helper is skipped when the field is already null, so disposing an
            // already-disposed path geometry proxy adds only the base call.
            if (innerRef != null) {
                ComObjectRefProxyHelper.OnDispose(
                    this,
                    innerRef,
                    m_proxyOptions,
                    disposing);
                m_innerRef = null;
            }
        }
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) { if (disposing) { try { OnDestroy(); } finally { base.Dispose(true); } } else { try { OnFinalize(); } finally { base.Dispose(false); } } }
    }
    /// <summary>
    /// Proxy over the PathGeometry1 class, a separate type from PathGeometryProxy with identical
    /// teardown code.
    /// </summary>
    internal sealed class PathGeometry1Proxy : Direct2D1.D2DPathGeometry1, IObjectRefProxy {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestroy() { OnDispose(true); }
        private void OnFinalize() { OnDispose(false); }
        public IObjectRef InnerRef { get { return m_innerRef; } }
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            IObjectRef innerRef = m_innerRef;
            if (innerRef != null) {
                ComObjectRefProxyHelper.OnDispose(
                    this,
                    innerRef,
                    m_proxyOptions,
                    disposing);
                m_innerRef = null;
            }
        }
        /// <summary>
        /// When the finalizer calls Dispose(false), OnFinalize tells the helper it is on the
        /// finalizer path, then the base class finishes with false as well.
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) { if (disposing) { try { OnDestroy(); } finally { base.Dispose(true); } } else { try { OnFinalize(); } finally { base.Dispose(false); } } }
    }
    /// <summary>
    /// Proxy over a properties object; InnerRef and the teardown path behave as in the other
    /// proxies.
    /// </summary>
    internal sealed class PropertiesProxy : Direct2D1.D2DProperties, IObjectRefProxy {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestroy() { OnDispose(true); }
        private void OnFinalize() { OnDispose(false); }
        public IObjectRef InnerRef { get { return m_innerRef; } }
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            IObjectRef innerRef = m_innerRef;
            if (innerRef != null) {
                // This instance is passed as the first argument, so the helper receives both the
                // proxy and its inner reference.
                ComObjectRefProxyHelper.OnDispose(
                    this,
                    innerRef,
                    m_proxyOptions,
                    disposing);
                m_innerRef = null;
            }
        }
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) { if (disposing) { try { OnDestroy(); } finally { base.Dispose(true); } } else { try { OnFinalize(); } finally { base.Dispose(false); } } }
    }
    /// <summary>
    /// Proxy over a radial gradient brush.
    /// </summary>
    internal sealed class RadialGradientBrushProxy : Direct2D1.D2DRadialGradientBrush, IObjectRefProxy {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestroy() { OnDispose(true); }
        private void OnFinalize() { OnDispose(false); }
        public IObjectRef InnerRef { get { return m_innerRef; } }
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            IObjectRef innerRef = m_innerRef;
            if (innerRef != null) {
                ComObjectRefProxyHelper.OnDispose(
                    this,
                    innerRef,
                    m_proxyOptions,
                    disposing);
                // Leaves the brush proxy with no inner reference; the options field is left
                // unchanged.
                m_innerRef = null;
            }
        }
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) { if (disposing) { try { OnDestroy(); } finally { base.Dispose(true); } } else { try { OnFinalize(); } finally { base.Dispose(false); } } }
    }
    /// <summary>
    /// Proxy over a rectangle geometry, disposed through the shared helper path.
    /// </summary>
    internal sealed class RectangleGeometryProxy : Direct2D1.D2DRectangleGeometry, IObjectRefProxy {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestroy() { OnDispose(true); }
        private void OnFinalize() { OnDispose(false); }
        public IObjectRef InnerRef { get { return m_innerRef; } }
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            IObjectRef innerRef = m_innerRef;
            if (innerRef != null) {
                ComObjectRefProxyHelper.OnDispose(
                    this,
                    innerRef,
                    m_proxyOptions,
                    disposing);
                m_innerRef = null;
            }
        }
        /// <summary>
        /// Helper teardown comes before the base class teardown in both branches; swapping them
        /// would run the base Dispose before the inner reference is handed over.
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) { if (disposing) { try { OnDestroy(); } finally { base.Dispose(true); } } else { try { OnFinalize(); } finally { base.Dispose(false); } } }
    }
    /// <summary>
    /// Proxy over a render info object.
    /// </summary>
    internal sealed class RenderInfoProxy : Direct2D1.D2DRenderInfo, IObjectRefProxy {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestroy() { OnDispose(true); }
        private void OnFinalize() { OnDispose(false); }
        public IObjectRef InnerRef { get { return m_innerRef; } }
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            // Taking one read of the field keeps the null test and the helper argument consistent
            // with each other.
            IObjectRef innerRef = m_innerRef;
            if (innerRef != null) {
                ComObjectRefProxyHelper.OnDispose(
                    this,
                    innerRef,
                    m_proxyOptions,
                    disposing);
                m_innerRef = null;
            }
        }
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) { if (disposing) { try { OnDestroy(); } finally { base.Dispose(true); } } else { try { OnFinalize(); } finally { base.Dispose(false); } } }
    }
    /// <summary>
    /// Proxy over a render target; its inner reference goes to the helper on the first completed
    /// disposal and is then dropped.
    /// </summary>
    internal sealed class RenderTargetProxy : Direct2D1.D2DRenderTarget, IObjectRefProxy {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestroy() { OnDispose(true); }
        private void OnFinalize() { OnDispose(false); }
        public IObjectRef InnerRef { get { return m_innerRef; } }
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            IObjectRef innerRef = m_innerRef;
            if (innerRef != null) {
                ComObjectRefProxyHelper.OnDispose(
                    this,
                    innerRef,
                    m_proxyOptions,
                    disposing);
                // Once cleared, further Dispose calls on the render target proxy reach only the
                // base class.
                m_innerRef = null;
            }
        }
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) { if (disposing) { try { OnDestroy(); } finally { base.Dispose(true); } } else { try { OnFinalize(); } finally { base.Dispose(false); } } }
    }
    /// <summary>
    /// Proxy over the resource base class, using the same proxy fields and teardown as the more
    /// specific proxies.
    /// </summary>
    internal sealed class ResourceProxy : Direct2D1.D2DResource, IObjectRefProxy {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestroy() { OnDispose(true); }
        private void OnFinalize() { OnDispose(false); }
        public IObjectRef InnerRef { get { return m_innerRef; } }
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            IObjectRef innerRef = m_innerRef;
            if (innerRef != null) {
                ComObjectRefProxyHelper.OnDispose(
                    this,
                    innerRef,
                    m_proxyOptions,
                    disposing);
                m_innerRef = null;
            }
        }
        /// <summary>
        /// Sealed override of the base Dispose(bool); both the explicit and finalizer routes pass
        /// through it.
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) { if (disposing) { try { OnDestroy(); } finally { base.Dispose(true); } } else { try { OnFinalize(); } finally { base.Dispose(false); } } }
    }
    /// <summary>
    /// Proxy over a rounded rectangle geometry.
    /// </summary>
    internal sealed class RoundedRectangleGeometryProxy : Direct2D1.D2DRoundedRectangleGeometry, IObjectRefProxy {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestroy() { OnDispose(true); }
        private void OnFinalize() { OnDispose(false); }
        public IObjectRef InnerRef { get { return m_innerRef; } }
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            IObjectRef innerRef = m_innerRef;
            if (innerRef != null) {
                ComObjectRefProxyHelper.OnDispose(
                    this,
                    innerRef,
                    m_proxyOptions,
                    disposing);
                // After the helper returns, the geometry proxy no longer refers to the wrapped
                // object.
                m_innerRef = null;
            }
        }
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) { if (disposing) { try { OnDestroy(); } finally { base.Dispose(true); } } else { try { OnFinalize(); } finally { base.Dispose(false); } } }
    }
    /// <summary>
    /// Proxy over a simplified geometry sink; disposal goes through the shared helper like the
    /// geometry proxies.
    /// </summary>
    internal sealed class SimplifiedGeometrySinkProxy : Direct2D1.D2DSimplifiedGeometrySink, IObjectRefProxy {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestroy() { OnDispose(true); }
        private void OnFinalize() { OnDispose(false); }
        public IObjectRef InnerRef { get { return m_innerRef; } }
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            IObjectRef innerRef = m_innerRef;
            if (innerRef != null) {
                ComObjectRefProxyHelper.OnDispose(
                    this,
                    innerRef,
                    m_proxyOptions,
                    disposing);
                m_innerRef = null;
            }
        }
        /// <summary>
        /// Dispose(true) sends true to both the helper and the base; Dispose(false) sends false to
        /// both.
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) { if (disposing) { try { OnDestroy(); } finally { base.Dispose(true); } } else { try { OnFinalize(); } finally { base.Dispose(false); } } }
    }
    /// <summary>
    /// Proxy over a solid color brush.
    /// </summary>
    internal sealed class SolidColorBrushProxy : Direct2D1.D2DSolidColorBrush, IObjectRefProxy {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestroy() { OnDispose(true); }
        private void OnFinalize() { OnDispose(false); }
        public IObjectRef InnerRef { get { return m_innerRef; } }
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            IObjectRef innerRef = m_innerRef;
            if (innerRef != null) {
                ComObjectRefProxyHelper.OnDispose(
                    this,
                    innerRef,
                    m_proxyOptions,
                    disposing);
                // Clearing happens on both the disposing and finalizing paths, since both reach
                // OnDispose.
                m_innerRef = null;
            }
        }
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) { if (disposing) { try { OnDestroy(); } finally { base.Dispose(true); } } else { try { OnFinalize(); } finally { base.Dispose(false); } } }
    }
    /// <summary>
    /// Proxy over a stroke style.
    /// </summary>
    internal sealed class StrokeStyleProxy : Direct2D1.D2DStrokeStyle, IObjectRefProxy {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestroy() { OnDispose(true); }
        private void OnFinalize() { OnDispose(false); }
        public IObjectRef InnerRef { get { return m_innerRef; } }
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            IObjectRef innerRef = m_innerRef;
            if (innerRef != null) {
                ComObjectRefProxyHelper.OnDispose(
                    this,
                    innerRef,
                    m_proxyOptions,
                    disposing);
                m_innerRef = null;
            }
        }
        /// <summary>
        /// If OnDestroy throws, the exception still propagates after the finally has run
        /// base.Dispose(true).
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) { if (disposing) { try { OnDestroy(); } finally { base.Dispose(true); } } else { try { OnFinalize(); } finally { base.Dispose(false); } } }
    }
    /// <summary>
    /// Proxy over the StrokeStyle1 class, kept apart from StrokeStyleProxy because it derives from
    /// a different base.
    /// </summary>
    internal sealed class StrokeStyle1Proxy : Direct2D1.D2DStrokeStyle1, IObjectRefProxy {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestroy() { OnDispose(true); }
        private void OnFinalize() { OnDispose(false); }
        public IObjectRef InnerRef { get { return m_innerRef; } }
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            IObjectRef innerRef = m_innerRef;
            if (innerRef != null) {
                ComObjectRefProxyHelper.OnDispose(
                    this,
                    innerRef,
                    m_proxyOptions,
                    disposing);
                // Marks this stroke style proxy as having given up its inner reference.
                m_innerRef = null;
            }
        }
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) { if (disposing) { try { OnDestroy(); } finally { base.Dispose(true); } } else { try { OnFinalize(); } finally { base.Dispose(false); } } }
    }
    /// <summary>
    /// Proxy over an SVG document, with teardown handled by ComObjectRefProxyHelper.
    /// </summary>
    internal sealed class SvgDocumentProxy : Direct2D1.D2DSvgDocument, IObjectRefProxy {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestroy() { OnDispose(true); }
        private void OnFinalize() { OnDispose(false); }
        /// <summary>
        /// Returns the SVG document's wrapped reference until disposal, then null.
        /// </summary>
        public IObjectRef InnerRef { get { return m_innerRef; } }
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            IObjectRef innerRef = m_innerRef;
            if (innerRef != null) {
                ComObjectRefProxyHelper.OnDispose(
                    this,
                    innerRef,
                    m_proxyOptions,
                    disposing);
                m_innerRef = null;
            }
        }
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) { if (disposing) { try { OnDestroy(); } finally { base.Dispose(true); } } else { try { OnFinalize(); } finally { base.Dispose(false); } } }
    }
    /// <summary>
    /// Proxy over an SVG element, the last of the same-shaped proxies here.
    /// </summary>
    internal sealed class SvgElementProxy : Direct2D1.D2DSvgElement, IObjectRefProxy {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestroy() { OnDispose(true); }
        private void OnFinalize() { OnDispose(false); }
        public IObjectRef InnerRef { get { return m_innerRef; } }
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            IObjectRef innerRef = m_innerRef;
            if (innerRef != null) {
                ComObjectRefProxyHelper.OnDispose(
                    this,
                    innerRef,
                    m_proxyOptions,
                    disposing);
                m_innerRef = null;
            }
        }
        /// <summary>
        /// Trace for Dispose(false): OnFinalize, then OnDispose(false), the helper with false, and
        /// the field cleared, then base.Dispose(false).
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) { if (disposing) { try { OnDestroy(); } finally { base.Dispose(true); } } else { try { OnFinalize(); } finally { base.Dispose(false); } } }
    }
}
