/*
 * Wraps each of a series of native-interop base types in a sealed proxy that holds a second
 * IObjectRef and exposes it through InnerRef. Every proxy keeps the same two fields: the inner
 * reference and its ObjectRefProxyOptions. Each proxy's teardown goes through its override of
 * Dispose(bool), which routes to OnDestruct or OnFinalize. Both of those lead into OnDispose,
 * which passes the proxy, the inner reference, the options and the disposing flag to
 * ComObjectRefProxyHelper.OnDispose and then drops the reference. The base class's own Dispose
 * runs afterwards in a finally block on both paths, so base cleanup still happens when the helper
 * throws.
 */
using System.Runtime.InteropServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.SystemLayer.Native.arm64.Animation;
using PaintDotNet.SystemLayer.Native.arm64.Direct2D1;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    /// <summary>
    /// Proxy over UIATransitionFactory. Apart from InnerRef, every member here is teardown plumbing
    /// around the inner reference; everything else comes from the base.
    /// </summary>
    internal sealed class UiaTransitionFactoryProxy : UIATransitionFactory, IObjectRefProxy
    {
        /// <summary>
        /// The wrapped reference handed to the helper on teardown. Null means it has already been
        /// released, so later teardown calls skip the helper.
        /// </summary>
        private IObjectRef m_innerRef;
        /// <summary>
        /// Passed unchanged to ComObjectRefProxyHelper.OnDispose, so the helper, not this class,
        /// decides what the options mean for the release.
        /// </summary>
        private ObjectRefProxyOptions m_proxyOptions;
        /// <summary>
        /// Explicit-dispose path: forwards true as the disposing flag into the shared release step.
        /// </summary>
        private void OnDestruct()
        {
            OnDispose(true);
        }
        /// <summary>
        /// Finalization path: the same release step, with disposing set to false.
        /// </summary>
        private void OnFinalize()
        {
            OnDispose(false);
        }
        /// <summary>
        /// Returns the inner reference as currently held, so callers see null once OnDispose has
        /// cleared it.
        /// </summary>
        public IObjectRef InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }
        /// <summary>
        /// Releases a non-null inner reference once. Trace: the first call with m_innerRef set
        /// passes it to the helper and clears the field; a second call reads null and returns
        /// without touching the helper.
        /// </summary>
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Copies the field into a local so the null test and the helper call both use the same
            // value.
            IObjectRef e = m_innerRef;
            if (e != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, e, m_proxyOptions, disposing);
                // Cleared only after the helper returns; if the helper throws, the field keeps its
                // value, InnerRef still returns it, and a later dispose retries the helper.
                m_innerRef = null;
            }
        }
        /// <summary>
        /// The flag picks OnDestruct (true) or OnFinalize (false). In each branch base.Dispose gets
        /// the same flag inside finally, so the proxy's release runs before base cleanup, base
        /// cleanup still runs if the release throws, and the exception then propagates.
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            try
            {
                OnDestruct();
            }
            finally
            {
                // Runs even when OnDestruct throws, so base cleanup always follows with the true
                // flag.
                base.Dispose(true);
            }
            else
            try
            {
                OnFinalize();
            }
            finally
            {
                // The same guarantee on the finalization path, with false passed to the base.
                base.Dispose(false);
            }
        }
    }
}
namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    /// <summary>
    /// Proxy over UIATransitionLibrary with the same release-once teardown as the other proxies.
    /// </summary>
    internal sealed class UiaTransitionLibraryProxy : UIATransitionLibrary, IObjectRefProxy
    {
        /// <summary>
        /// Inner reference; it becomes null after a successful release and stays set if the helper
        /// throws.
        /// </summary>
        private IObjectRef m_innerRef;
        /// <summary>
        /// Handed to the helper together with the inner reference on every release.
        /// </summary>
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestruct()
        {
            OnDispose(true);
        }
        private void OnFinalize()
        {
            OnDispose(false);
        }
        /// <summary>
        /// Null after teardown, so a non-null result means OnDispose has not yet completed for this
        /// reference.
        /// </summary>
        public IObjectRef InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }
        /// <summary>
        /// A guard on null makes repeated Dispose calls harmless here: only the first one with a
        /// live reference reaches the helper.
        /// </summary>
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            IObjectRef e = m_innerRef;
            if (e != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, e, m_proxyOptions, disposing);
                // The reference is dropped after the helper call, never before, so the helper
                // always receives a live value.
                m_innerRef = null;
            }
        }
        /// <summary>
        /// Proxy release comes first and base.Dispose second, with the flag passed straight through
        /// on both branches.
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            try
            {
                OnDestruct();
            }
            finally
            {
                // Inside finally, so a failed release still leaves the base disposed with true.
                base.Dispose(true);
            }
            else
            try
            {
                OnFinalize();
            }
            finally
            {
                // Finalization counterpart: base cleanup with false, even when OnFinalize throws.
                base.Dispose(false);
            }
        }
    }
}
namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    /// <summary>
    /// Proxy over UIAVariable. Its teardown sequence matches that of the other proxies.
    /// </summary>
    internal sealed class UiaVariableProxy : UIAVariable, IObjectRefProxy
    {
        /// <summary>
        /// Held until OnDispose succeeds; InnerRef reads this field directly.
        /// </summary>
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestruct()
        {
            OnDispose(true);
        }
        private void OnFinalize()
        {
            OnDispose(false);
        }
        /// <summary>
        /// Exposes the held reference with no copy or check, so the result can be null.
        /// </summary>
        public IObjectRef InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }
        /// <summary>
        /// Example: the object is disposed with disposing true, the helper receives (this, e,
        /// options, true), and the field becomes null. A finalization-path call afterwards then
        /// finds null and does nothing here.
        /// </summary>
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            IObjectRef e = m_innerRef;
            if (e != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, e, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }
        /// <summary>
        /// Each branch wraps its release in try/finally so the base class is disposed on every path
        /// through this method.
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            try
            {
                OnDestruct();
            }
            finally
            {
                base.Dispose(true);
            }
            else
            try
            {
                OnFinalize();
            }
            finally
            {
                // base.Dispose(false) here mirrors the false passed to OnDispose via OnFinalize.
                base.Dispose(false);
            }
        }
    }
}
namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    /// <summary>
    /// Proxy whose base is ComObjectRef itself, so it wraps one object reference inside another.
    /// </summary>
    internal sealed class ComObjectRefProxy : ComObjectRef, IObjectRefProxy
    {
        /// <summary>
        /// The inner reference. Teardown sends it to ComObjectRefProxyHelper and then nulls it.
        /// </summary>
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestruct()
        {
            OnDispose(true);
        }
        private void OnFinalize()
        {
            OnDispose(false);
        }
        public IObjectRef InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }
        /// <summary>
        /// A second pass finds the field null and skips the helper, so the helper sees each stored
        /// value at most once per successful release.
        /// </summary>
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            IObjectRef e = m_innerRef;
            if (e != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, e, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }
        /// <summary>
        /// Ordering: first the proxy's own inner reference, then base cleanup, with the same flag
        /// on both paths.
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            try
            {
                OnDestruct();
            }
            finally
            {
                // Guarantees base cleanup on the explicit path even if the helper throws.
                base.Dispose(true);
            }
            else
            try
            {
                OnFinalize();
            }
            finally
            {
                base.Dispose(false);
            }
        }
    }
}
namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    /// <summary>
    /// Proxy over ObjectRefEnumerable. Teardown releases the inner reference before base cleanup.
    /// </summary>
    internal sealed class ObjectRefEnumerableProxy : ObjectRefEnumerable, IObjectRefProxy
    {
        /// <summary>
        /// Inner reference; null after release, and InnerRef reports that.
        /// </summary>
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestruct()
        {
            OnDispose(true);
        }
        private void OnFinalize()
        {
            OnDispose(false);
        }
        public IObjectRef InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }
        /// <summary>
        /// Shared by both dispose paths; only the flag forwarded to the helper differs between
        /// them.
        /// </summary>
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            IObjectRef e = m_innerRef;
            if (e != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, e, m_proxyOptions, disposing);
                // Clearing the field makes any repeat dispose skip the helper.
                m_innerRef = null;
            }
        }
        /// <summary>
        /// Release runs in try and base cleanup in finally, so an exception from the helper still
        /// lets the base dispose before it propagates.
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            try
            {
                OnDestruct();
            }
            finally
            {
                base.Dispose(true);
            }
            else
            try
            {
                OnFinalize();
            }
            finally
            {
                base.Dispose(false);
            }
        }
    }
}
namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    /// <summary>
    /// Proxy over PropertyBag2 that follows the same inner-reference teardown.
    /// </summary>
    internal sealed class PropertyBag2Proxy : PropertyBag2, IObjectRefProxy
    {
        /// <summary>
        /// Inner reference released through the helper; set to null only after the helper returns.
        /// </summary>
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestruct()
        {
            OnDispose(true);
        }
        private void OnFinalize()
        {
            OnDispose(false);
        }
        public IObjectRef InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }
        /// <summary>
        /// Null check first: once the reference is gone, both dispose paths reduce to base cleanup
        /// alone.
        /// </summary>
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            IObjectRef e = m_innerRef;
            if (e != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, e, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }
        /// <summary>
        /// true goes to OnDestruct and base.Dispose(true); false goes to OnFinalize and
        /// base.Dispose(false).
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            try
            {
                OnDestruct();
            }
            finally
            {
                base.Dispose(true);
            }
            else
            try
            {
                OnFinalize();
            }
            finally
            {
                base.Dispose(false);
            }
        }
    }
}
namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    /// <summary>
    /// Proxy over StringEnumerable with the shared release-once pattern.
    /// </summary>
    internal sealed class StringEnumerableProxy : StringEnumerable, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestruct()
        {
            OnDispose(true);
        }
        private void OnFinalize()
        {
            OnDispose(false);
        }
        /// <summary>
        /// Reflects the current field, so its result changes from a reference to null across
        /// disposal.
        /// </summary>
        public IObjectRef InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }
        /// <summary>
        /// The helper gets the proxy itself as the first argument, along with the reference it
        /// wraps.
        /// </summary>
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            IObjectRef e = m_innerRef;
            if (e != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, e, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // A repeated call still reaches base.Dispose; only the helper call is skipped after
            // the first successful release.
            if (disposing)
            try
            {
                OnDestruct();
            }
            finally
            {
                base.Dispose(true);
            }
            else
            try
            {
                OnFinalize();
            }
            finally
            {
                base.Dispose(false);
            }
        }
    }
}
namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    /// <summary>
    /// Proxy over D2DBitmapBrush. Its dispose sequence is identical to that of the proxies above.
    /// </summary>
    internal sealed class D2DBitmapBrushProxy : D2DBitmapBrush, IObjectRefProxy
    {
        /// <summary>
        /// Cleared on a successful release; InnerRef returns it as is.
        /// </summary>
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestruct()
        {
            OnDispose(true);
        }
        private void OnFinalize()
        {
            OnDispose(false);
        }
        public IObjectRef InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }
        /// <summary>
        /// Uses a local snapshot, so the helper receives the value that passed the null test.
        /// </summary>
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            IObjectRef e = m_innerRef;
            if (e != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, e, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The flag decides which private path runs; both end in base.Dispose with the same
            // flag.
            if (disposing)
            try
            {
                OnDestruct();
            }
            finally
            {
                base.Dispose(true);
            }
            else
            try
            {
                OnFinalize();
            }
            finally
            {
                base.Dispose(false);
            }
        }
    }
}
namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    /// <summary>
    /// Proxy over D2DBitmapBrush1 with the same teardown as D2DBitmapBrushProxy.
    /// </summary>
    internal sealed class D2DBitmapBrush1Proxy : D2DBitmapBrush1, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestruct()
        {
            OnDispose(true);
        }
        private void OnFinalize()
        {
            OnDispose(false);
        }
        public IObjectRef InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }
        /// <summary>
        /// The helper call and then the null assignment; if the helper throws, the assignment is
        /// skipped.
        /// </summary>
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            IObjectRef e = m_innerRef;
            if (e != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, e, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // base.Dispose sits in finally on both branches, so it runs regardless of the release
            // outcome.
            if (disposing)
            try
            {
                OnDestruct();
            }
            finally
            {
                base.Dispose(true);
            }
            else
            try
            {
                OnFinalize();
            }
            finally
            {
                base.Dispose(false);
            }
        }
    }
}
namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    /// <summary>
    /// Proxy over D2DBitmapRenderTarget; dispose releases the inner reference before the base.
    /// </summary>
    internal sealed class D2DBitmapRenderTargetProxy : D2DBitmapRenderTarget, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestruct()
        {
            OnDispose(true);
        }
        private void OnFinalize()
        {
            OnDispose(false);
        }
        public IObjectRef InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }
        /// <summary>
        /// Once m_innerRef is null, this method is a no-op.
        /// </summary>
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            IObjectRef e = m_innerRef;
            if (e != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, e, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            try
            {
                OnDestruct();
            }
            finally
            {
                // Base cleanup with true, reached even when the release throws.
                base.Dispose(true);
            }
            else
            try
            {
                OnFinalize();
            }
            finally
            {
                base.Dispose(false);
            }
        }
    }
}
namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    /// <summary>
    /// Proxy over D2DBlendTransform with the shared teardown.
    /// </summary>
    internal sealed class D2DBlendTransformProxy : D2DBlendTransform, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestruct()
        {
            OnDispose(true);
        }
        private void OnFinalize()
        {
            OnDispose(false);
        }
        public IObjectRef InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }
        /// <summary>
        /// The disposing flag reaches the helper unchanged from Dispose, by way of OnDestruct or
        /// OnFinalize.
        /// </summary>
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            IObjectRef e = m_innerRef;
            if (e != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, e, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }
        /// <summary>
        /// The proxy releases first and then the base disposes, with the same flag and on every
        /// path.
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            try
            {
                OnDestruct();
            }
            finally
            {
                base.Dispose(true);
            }
            else
            try
            {
                OnFinalize();
            }
            finally
            {
                base.Dispose(false);
            }
        }
    }
}
namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    /// <summary>
    /// Proxy over D2DBorderTransform using the same release-once teardown.
    /// </summary>
    internal sealed class D2DBorderTransformProxy : D2DBorderTransform, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestruct()
        {
            OnDispose(true);
        }
        private void OnFinalize()
        {
            OnDispose(false);
        }
        public IObjectRef InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }
        /// <summary>
        /// Only a non-null reference reaches the helper, and it is cleared right after.
        /// </summary>
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            IObjectRef e = m_innerRef;
            if (e != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, e, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            try
            {
                OnDestruct();
            }
            finally
            {
                // In finally, so the explicit path disposes the base whether or not the helper
                // succeeds.
                base.Dispose(true);
            }
            else
            try
            {
                OnFinalize();
            }
            finally
            {
                base.Dispose(false);
            }
        }
    }
}
namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    /// <summary>
    /// Proxy over D2DBoundsAdjustmentTransform; its members match those of the other proxies.
    /// </summary>
    internal sealed class D2DBoundsAdjustmentTransformProxy : D2DBoundsAdjustmentTransform, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestruct()
        {
            OnDispose(true);
        }
        private void OnFinalize()
        {
            OnDispose(false);
        }
        public IObjectRef InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }
        /// <summary>
        /// A repeat call after a successful release finds null and leaves the helper untouched.
        /// </summary>
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            IObjectRef e = m_innerRef;
            if (e != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, e, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }
        /// <summary>
        /// Release comes before base cleanup; finally keeps base cleanup on both branches.
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            try
            {
                OnDestruct();
            }
            finally
            {
                base.Dispose(true);
            }
            else
            try
            {
                OnFinalize();
            }
            finally
            {
                base.Dispose(false);
            }
        }
    }
}
namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    /// <summary>
    /// Proxy over D2DBrush with the shared dispose sequence.
    /// </summary>
    internal sealed class D2DBrushProxy : D2DBrush, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestruct()
        {
            OnDispose(true);
        }
        private void OnFinalize()
        {
            OnDispose(false);
        }
        public IObjectRef InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }
        /// <summary>
        /// Each release passes this proxy, the reference, the options and the flag to the helper.
        /// </summary>
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            IObjectRef e = m_innerRef;
            if (e != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, e, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            try
            {
                OnDestruct();
            }
            finally
            {
                // Base cleanup with true, reached even if OnDestruct throws.
                base.Dispose(true);
            }
            else
            try
            {
                OnFinalize();
            }
            finally
            {
                base.Dispose(false);
            }
        }
    }
}
namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    /// <summary>
    /// Proxy over D2DColorContext that follows the same teardown.
    /// </summary>
    internal sealed class D2DColorContextProxy : D2DColorContext, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestruct()
        {
            OnDispose(true);
        }
        private void OnFinalize()
        {
            OnDispose(false);
        }
        public IObjectRef InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }
        /// <summary>
        /// Clears the field only after a helper call that returns normally.
        /// </summary>
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            IObjectRef e = m_innerRef;
            if (e != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, e, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches pair one private release path with base.Dispose in finally.
            if (disposing)
            try
            {
                OnDestruct();
            }
            finally
            {
                base.Dispose(true);
            }
            else
            try
            {
                OnFinalize();
            }
            finally
            {
                base.Dispose(false);
            }
        }
    }
}
namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    /// <summary>
    /// Proxy over D2DCommandList with the release-once teardown.
    /// </summary>
    internal sealed class D2DCommandListProxy : D2DCommandList, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestruct()
        {
            OnDispose(true);
        }
        private void OnFinalize()
        {
            OnDispose(false);
        }
        public IObjectRef InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }
        /// <summary>
        /// With a null field, this returns at once and both dispose paths go straight to base
        /// cleanup.
        /// </summary>
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            IObjectRef e = m_innerRef;
            if (e != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, e, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            try
            {
                OnDestruct();
            }
            finally
            {
                base.Dispose(true);
            }
            else
            try
            {
                OnFinalize();
            }
            finally
            {
                // Finalization-path base cleanup, run even when OnFinalize throws.
                base.Dispose(false);
            }
        }
    }
}
namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    /// <summary>
    /// Names its base by the full namespace, so it binds to that exact D2DConcreteTransform type
    /// whatever other types the using directives bring in.
    /// </summary>
    internal sealed class D2DConcreteTransformProxy : PaintDotNet.SystemLayer.Native.arm64.Direct2D1.D2DConcreteTransform, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestruct()
        {
            OnDispose(true);
        }
        private void OnFinalize()
        {
            OnDispose(false);
        }
        public IObjectRef InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }
        /// <summary>
        /// The same helper call and clear as in the other proxies; the base type does not change
        /// this step.
        /// </summary>
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            IObjectRef e = m_innerRef;
            if (e != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, e, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The flag is passed through to both the release and base.Dispose without change.
            if (disposing)
            try
            {
                OnDestruct();
            }
            finally
            {
                base.Dispose(true);
            }
            else
            try
            {
                OnFinalize();
            }
            finally
            {
                base.Dispose(false);
            }
        }
    }
}
namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    /// <summary>
    /// Proxy over D2DDCRenderTarget with the shared teardown.
    /// </summary>
    internal sealed class D2DDCRenderTargetProxy : D2DDCRenderTarget, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestruct()
        {
            OnDispose(true);
        }
        private void OnFinalize()
        {
            OnDispose(false);
        }
        public IObjectRef InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }
        /// <summary>
        /// Skips the helper once the reference has been cleared by an earlier successful call.
        /// </summary>
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            IObjectRef e = m_innerRef;
            if (e != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, e, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            try
            {
                OnDestruct();
            }
            finally
            {
                // Base cleanup in finally, so a failing release never skips it.
                base.Dispose(true);
            }
            else
            try
            {
                OnFinalize();
            }
            finally
            {
                base.Dispose(false);
            }
        }
    }
}
namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    /// <summary>
    /// Proxy over D2DDevice with the release-once teardown.
    /// </summary>
    internal sealed class D2DDeviceProxy : D2DDevice, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestruct()
        {
            OnDispose(true);
        }
        private void OnFinalize()
        {
            OnDispose(false);
        }
        public IObjectRef InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }
        /// <summary>
        /// Local snapshot, null test, helper call, then clear; the clear is what makes a second
        /// dispose a no-op here.
        /// </summary>
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            IObjectRef e = m_innerRef;
            if (e != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, e, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }
        /// <summary>
        /// OnDestruct or OnFinalize first, then base.Dispose with the matching flag, inside
        /// finally.
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            try
            {
                OnDestruct();
            }
            finally
            {
                base.Dispose(true);
            }
            else
            try
            {
                OnFinalize();
            }
            finally
            {
                base.Dispose(false);
            }
        }
    }
}
namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    /// <summary>
    /// Proxy over D2DDevice1, with members identical to D2DDeviceProxy's.
    /// </summary>
    internal sealed class D2DDevice1Proxy : D2DDevice1, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestruct()
        {
            OnDispose(true);
        }
        private void OnFinalize()
        {
            OnDispose(false);
        }
        public IObjectRef InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }
        /// <summary>
        /// The reference goes to the helper at most once per successful release and is then
        /// dropped.
        /// </summary>
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            IObjectRef e = m_innerRef;
            if (e != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, e, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            try
            {
                OnDestruct();
            }
            finally
            {
                // Reached whether OnDestruct returns or throws.
                base.Dispose(true);
            }
            else
            try
            {
                OnFinalize();
            }
            finally
            {
                base.Dispose(false);
            }
        }
    }
}
namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    /// <summary>
    /// Proxy over D2DDevice2 with the shared teardown.
    /// </summary>
    internal sealed class D2DDevice2Proxy : D2DDevice2, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestruct()
        {
            OnDispose(true);
        }
        private void OnFinalize()
        {
            OnDispose(false);
        }
        public IObjectRef InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }
        /// <summary>
        /// A null field means an earlier release finished, so nothing is sent to the helper.
        /// </summary>
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            IObjectRef e = m_innerRef;
            if (e != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, e, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            try
            {
                OnDestruct();
            }
            finally
            {
                base.Dispose(true);
            }
            else
            try
            {
                OnFinalize();
            }
            finally
            {
                // The base receives false on the finalization path, even after a failed release.
                base.Dispose(false);
            }
        }
    }
}
namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    /// <summary>
    /// Proxy over D2DDeviceBitmap, using the release-once teardown.
    /// </summary>
    internal sealed class D2DDeviceBitmapProxy : D2DDeviceBitmap, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestruct()
        {
            OnDispose(true);
        }
        private void OnFinalize()
        {
            OnDispose(false);
        }
        public IObjectRef InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }
        /// <summary>
        /// The field is nulled only after the helper returns, so a throwing helper leaves it set
        /// for a retry.
        /// </summary>
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            IObjectRef e = m_innerRef;
            if (e != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, e, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The two branches differ only in the flag and in which private method starts the
            // release.
            if (disposing)
            try
            {
                OnDestruct();
            }
            finally
            {
                base.Dispose(true);
            }
            else
            try
            {
                OnFinalize();
            }
            finally
            {
                base.Dispose(false);
            }
        }
    }
}
namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    /// <summary>
    /// Proxy over D2DDeviceBitmap1 with the same teardown as D2DDeviceBitmapProxy.
    /// </summary>
    internal sealed class D2DDeviceBitmap1Proxy : D2DDeviceBitmap1, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;
        private void OnDestruct()
        {
            OnDispose(true);
        }
        private void OnFinalize()
        {
            OnDispose(false);
        }
        public IObjectRef InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }
        /// <summary>
        /// The helper is called with the live reference, and then the field is cleared so repeat
        /// calls skip it.
        /// </summary>
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            IObjectRef e = m_innerRef;
            if (e != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, e, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The proxy releases first; base.Dispose then runs in finally with the same flag.
            if (disposing)
            try
            {
                OnDestruct();
            }
            finally
            {
                base.Dispose(true);
            }
            else
            try
            {
                OnFinalize();
            }
            finally
            {
                // The last step on the finalization path: base cleanup with false, whatever
                // OnFinalize did.
                base.Dispose(false);
            }
        }
    }
}
