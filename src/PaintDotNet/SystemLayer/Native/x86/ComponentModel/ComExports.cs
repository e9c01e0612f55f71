/*
 * Wraps a series of Dxgi and Imaging wrapper types in sealed proxy subclasses that also implement
 * IObjectRefProxy and hold an inner object reference plus proxy options. Every proxy disposes the
 * same way. Its sealed Dispose override routes the disposing flag through DisposeManaged or
 * DisposeUnmanaged into a private OnDispose. OnDispose passes the proxy, the inner reference, the
 * options and the flag to ComObjectRefProxyHelper.OnDispose, then clears the reference. The base
 * type's Dispose runs afterwards in a finally block, so the proxy releases its reference before
 * the base cleans up. Once the reference is cleared, a repeat disposal skips the helper but still
 * reaches the base.
 */
using System.Runtime.InteropServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    /// <summary>
    /// Proxy over the Dxgi.DxgiAdapter2 wrapper. Both the class and its Dispose override are
    /// sealed, so no subclass can change the disposal order below.
    /// </summary>
    internal sealed class DxgiAdapter2Proxy
        : PaintDotNet.SystemLayer.Native.x86.Dxgi.DxgiAdapter2
        , IObjectRefProxy
    {
        /// <summary>
        /// Reference the proxy stands in for. It stays set until OnDispose hands it to the helper,
        /// is null from then on, and InnerRef reports whichever state it is in.
        /// </summary>
        private IObjectRef m_innerRef;
        /// <summary>
        /// Passed unchanged to ComObjectRefProxyHelper.OnDispose. Nothing else in the class reads
        /// or writes it.
        /// </summary>
        private ObjectRefProxyOptions m_proxyOptions;

        /// <summary>
        /// The U1 attribute marks the flag as a one-byte boolean for interop marshaling. Managed
        /// callers see an ordinary bool.
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The try/finally releases the inner reference first and makes sure base.Dispose still
            // runs if that release throws.
            try
            {
                // Under the usual dispose pattern, true means an explicit Dispose call and false
                // means finalization. Both branches end in OnDispose with the same flag value.
                if (disposing)
                {
                    DisposeManaged();
                }
                else
                {
                    DisposeUnmanaged();
                }
            }
            finally
            {
                // Runs with the caller's flag after the inner reference has been handled, whether
                // or not the helper succeeded.
                base.Dispose(disposing);
            }
        }

        private void DisposeManaged()
        {
            this.OnDispose(true);
        }

        private void DisposeUnmanaged()
        {
            this.OnDispose(false);
        }

        /// <summary>
        /// Returns the live inner reference before disposal and null after a successful OnDispose.
        /// </summary>
        public IObjectRef InnerRef
        {
            get { return this.m_innerRef; }
        }

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Makes disposal idempotent for the helper: the first call passes the reference on,
            // and any later call finds null and does nothing here.
            if (this.m_innerRef != null)
            {
                // The helper receives the proxy itself, the reference it wraps, the stored options
                // and the flag that says how disposal was reached.
                ComObjectRefProxyHelper.OnDispose(this, this.m_innerRef, m_proxyOptions, disposing);
                // Cleared only after the helper returns. If the helper throws, the field keeps its
                // value and a later Dispose tries the helper again.
                this.m_innerRef = null;
            }
        }
    }
}

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    /// <summary>
    /// Same proxy shape over the Dxgi.DxgiAdapter3 wrapper: the base type plus an inner reference
    /// and proxy options.
    /// </summary>
    internal sealed class DxgiAdapter3Proxy
        : PaintDotNet.SystemLayer.Native.x86.Dxgi.DxgiAdapter3
        , IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        /// <summary>
        /// Trace for Dispose(true) called twice. The first call runs DisposeManaged and
        /// OnDispose(true), which releases and clears the reference, then base.Dispose(true). The
        /// second call skips the helper and only repeats base.Dispose(true).
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            try
            {
                if (disposing)
                {
                    DisposeManaged();
                }
                else
                {
                    DisposeUnmanaged();
                }
            }
            finally
            {
                // Always reached, including on the second pass where OnDispose found nothing to
                // release.
                base.Dispose(disposing);
            }
        }

        private void DisposeManaged()
        {
            this.OnDispose(true);
        }

        private void DisposeUnmanaged()
        {
            this.OnDispose(false);
        }

        public IObjectRef InnerRef
        {
            get { return this.m_innerRef; }
        }

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (this.m_innerRef != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, this.m_innerRef, m_proxyOptions, disposing);
                // Clearing the field here is what makes the second pass a no-op for the helper.
                this.m_innerRef = null;
            }
        }
    }
}

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    /// <summary>
    /// Proxy over Dxgi.DxgiAdapter4. It releases the inner reference first and disposes the base
    /// second, like the other proxies.
    /// </summary>
    internal sealed class DxgiAdapter4Proxy
        : PaintDotNet.SystemLayer.Native.x86.Dxgi.DxgiAdapter4
        , IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            try
            {
                if (disposing)
                {
                    DisposeManaged();
                }
                else
                {
                    DisposeUnmanaged();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Explicit-disposal branch. It only forwards true to OnDispose and adds no managed cleanup
        /// of its own.
        /// </summary>
        private void DisposeManaged()
        {
            this.OnDispose(true);
        }

        /// <summary>
        /// Non-explicit branch. It forwards false, so the helper can see which path was taken.
        /// </summary>
        private void DisposeUnmanaged()
        {
            this.OnDispose(false);
        }

        public IObjectRef InnerRef
        {
            get { return this.m_innerRef; }
        }

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Skips the helper when the reference is already null, for example after an earlier
            // Dispose.
            if (this.m_innerRef != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, this.m_innerRef, m_proxyOptions, disposing);
                this.m_innerRef = null;
            }
        }
    }
}

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    /// <summary>
    /// Proxy over the Dxgi.DxgiDevice wrapper that holds an inner object reference until disposal.
    /// </summary>
    internal sealed class DxgiDeviceProxy
        : PaintDotNet.SystemLayer.Native.x86.Dxgi.DxgiDevice
        , IObjectRefProxy
    {
        /// <summary>
        /// Becomes null once released. InnerRef exposes whatever this field currently holds.
        /// </summary>
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            try
            {
                if (disposing)
                {
                    DisposeManaged();
                }
                else
                {
                    // Reached with disposing false. The helper still runs, receiving false, as
                    // long as the reference is non-null.
                    DisposeUnmanaged();
                }
            }
            finally
            {
                // Sits in the finally block so a throwing helper cannot skip base cleanup. The
                // exception still propagates after base.Dispose returns.
                base.Dispose(disposing);
            }
        }

        private void DisposeManaged()
        {
            this.OnDispose(true);
        }

        private void DisposeUnmanaged()
        {
            this.OnDispose(false);
        }

        public IObjectRef InnerRef
        {
            get { return this.m_innerRef; }
        }

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (this.m_innerRef != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, this.m_innerRef, m_proxyOptions, disposing);
                this.m_innerRef = null;
            }
        }
    }
}

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    /// <summary>
    /// Proxy over Dxgi.DxgiDevice1. Apart from its base type, it behaves the same as the other
    /// proxies.
    /// </summary>
    internal sealed class DxgiDevice1Proxy
        : PaintDotNet.SystemLayer.Native.x86.Dxgi.DxgiDevice1
        , IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        /// <summary>
        /// The options travel with the reference into the helper call at disposal and are not
        /// consulted anywhere else in the class.
        /// </summary>
        private ObjectRefProxyOptions m_proxyOptions;

        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            try
            {
                if (disposing)
                {
                    DisposeManaged();
                }
                else
                {
                    DisposeUnmanaged();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private void DisposeManaged()
        {
            this.OnDispose(true);
        }

        private void DisposeUnmanaged()
        {
            this.OnDispose(false);
        }

        public IObjectRef InnerRef
        {
            get { return this.m_innerRef; }
        }

        /// <summary>
        /// The one place the reference is released, shared by the managed and unmanaged branches.
        /// </summary>
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (this.m_innerRef != null)
            {
                // The disposing flag arrives here unchanged from Dispose, through either
                // DisposeManaged or DisposeUnmanaged.
                ComObjectRefProxyHelper.OnDispose(this, this.m_innerRef, m_proxyOptions, disposing);
                this.m_innerRef = null;
            }
        }
    }
}

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    /// <summary>
    /// Proxy over the Dxgi.DxgiDeviceSubObject wrapper.
    /// </summary>
    internal sealed class DxgiDeviceSubObjectProxy
        : PaintDotNet.SystemLayer.Native.x86.Dxgi.DxgiDeviceSubObject
        , IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        /// <summary>
        /// Sealed override, so the helper-then-base order is fixed for this proxy.
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            try
            {
                if (disposing)
                {
                    DisposeManaged();
                }
                else
                {
                    DisposeUnmanaged();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private void DisposeManaged()
        {
            this.OnDispose(true);
        }

        private void DisposeUnmanaged()
        {
            this.OnDispose(false);
        }

        /// <summary>
        /// Read-only view of the inner reference. After disposal, callers see null rather than a
        /// released object.
        /// </summary>
        public IObjectRef InnerRef
        {
            get { return this.m_innerRef; }
        }

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (this.m_innerRef != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, this.m_innerRef, m_proxyOptions, disposing);
                // After this assignment, InnerRef returns null and further OnDispose calls return
                // at once.
                this.m_innerRef = null;
            }
        }
    }
}

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    /// <summary>
    /// Proxy over Dxgi.DxgiFactory, carrying an inner reference and proxy options.
    /// </summary>
    internal sealed class DxgiFactoryProxy
        : PaintDotNet.SystemLayer.Native.x86.Dxgi.DxgiFactory
        , IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // If ComObjectRefProxyHelper.OnDispose throws, m_innerRef stays set, the finally still
            // calls base.Dispose, and the exception then leaves this method.
            try
            {
                if (disposing)
                {
                    DisposeManaged();
                }
                else
                {
                    DisposeUnmanaged();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private void DisposeManaged()
        {
            this.OnDispose(true);
        }

        private void DisposeUnmanaged()
        {
            this.OnDispose(false);
        }

        public IObjectRef InnerRef
        {
            get { return this.m_innerRef; }
        }

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (this.m_innerRef != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, this.m_innerRef, m_proxyOptions, disposing);
                // Set after the call, so the reference is still held by the field while the helper
                // works with it.
                this.m_innerRef = null;
            }
        }
    }
}

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    /// <summary>
    /// Proxy over the Dxgi.DxgiFactory1 wrapper.
    /// </summary>
    internal sealed class DxgiFactory1Proxy
        : PaintDotNet.SystemLayer.Native.x86.Dxgi.DxgiFactory1
        , IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            try
            {
                // Example: a call with disposing false goes to DisposeUnmanaged, then
                // OnDispose(false), then the helper with false, then base.Dispose(false).
                if (disposing)
                {
                    DisposeManaged();
                }
                else
                {
                    DisposeUnmanaged();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private void DisposeManaged()
        {
            this.OnDispose(true);
        }

        private void DisposeUnmanaged()
        {
            this.OnDispose(false);
        }

        public IObjectRef InnerRef
        {
            get { return this.m_innerRef; }
        }

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // A null reference means either disposal already happened or the reference was never
            // set. Either way, no helper call is made.
            if (this.m_innerRef != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, this.m_innerRef, m_proxyOptions, disposing);
                this.m_innerRef = null;
            }
        }
    }
}

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    /// <summary>
    /// Proxy over Dxgi.DxgiFactory2, sharing the same disposal sequence.
    /// </summary>
    internal sealed class DxgiFactory2Proxy
        : PaintDotNet.SystemLayer.Native.x86.Dxgi.DxgiFactory2
        , IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        /// <summary>
        /// The flag given to base.Dispose is the caller's own value. The proxy never rewrites it on
        /// the way down.
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            try
            {
                if (disposing)
                {
                    DisposeManaged();
                }
                else
                {
                    DisposeUnmanaged();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private void DisposeManaged()
        {
            this.OnDispose(true);
        }

        private void DisposeUnmanaged()
        {
            this.OnDispose(false);
        }

        /// <summary>
        /// Non-null only while the proxy still owns its inner reference.
        /// </summary>
        public IObjectRef InnerRef
        {
            get { return this.m_innerRef; }
        }

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (this.m_innerRef != null)
            {
                // The helper is called at most once per stored reference, because the field is
                // cleared right after a successful return.
                ComObjectRefProxyHelper.OnDispose(this, this.m_innerRef, m_proxyOptions, disposing);
                this.m_innerRef = null;
            }
        }
    }
}

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    /// <summary>
    /// Proxy over the Dxgi.DxgiFactory3 wrapper.
    /// </summary>
    internal sealed class DxgiFactory3Proxy
        : PaintDotNet.SystemLayer.Native.x86.Dxgi.DxgiFactory3
        , IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        /// <summary>
        /// Dispatch plus a finally block: the proxy-level release comes first, and base-type
        /// disposal follows unconditionally.
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            try
            {
                if (disposing)
                {
                    DisposeManaged();
                }
                else
                {
                    DisposeUnmanaged();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private void DisposeManaged()
        {
            this.OnDispose(true);
        }

        private void DisposeUnmanaged()
        {
            this.OnDispose(false);
        }

        public IObjectRef InnerRef
        {
            get { return this.m_innerRef; }
        }

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The null test is the only guard. No separate disposed flag exists, so the field
            // itself records whether release has happened.
            if (this.m_innerRef != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, this.m_innerRef, m_proxyOptions, disposing);
                this.m_innerRef = null;
            }
        }
    }
}

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    /// <summary>
    /// Proxy over Dxgi.DxgiFactory4, holding the inner reference and options used at disposal.
    /// </summary>
    internal sealed class DxgiFactory4Proxy
        : PaintDotNet.SystemLayer.Native.x86.Dxgi.DxgiFactory4
        , IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            try
            {
                if (disposing)
                {
                    DisposeManaged();
                }
                else
                {
                    DisposeUnmanaged();
                }
            }
            finally
            {
                // Runs even when OnDispose returns early because the reference was already null.
                base.Dispose(disposing);
            }
        }

        private void DisposeManaged()
        {
            this.OnDispose(true);
        }

        private void DisposeUnmanaged()
        {
            this.OnDispose(false);
        }

        public IObjectRef InnerRef
        {
            get { return this.m_innerRef; }
        }

        /// <summary>
        /// Shared by both dispatch branches, so the helper logic lives in one place per proxy.
        /// </summary>
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (this.m_innerRef != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, this.m_innerRef, m_proxyOptions, disposing);
                this.m_innerRef = null;
            }
        }
    }
}

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    /// <summary>
    /// Proxy over the Dxgi.DxgiKeyedMutex wrapper.
    /// </summary>
    internal sealed class DxgiKeyedMutexProxy
        : PaintDotNet.SystemLayer.Native.x86.Dxgi.DxgiKeyedMutex
        , IObjectRefProxy
    {
        /// <summary>
        /// Owned by this proxy until OnDispose passes it to the helper and drops it.
        /// </summary>
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        /// <summary>
        /// Disposal of the inner reference is ordered before base.Dispose, so the base type still
        /// exists in its undisposed state while the helper runs.
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            try
            {
                if (disposing)
                {
                    DisposeManaged();
                }
                else
                {
                    DisposeUnmanaged();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private void DisposeManaged()
        {
            this.OnDispose(true);
        }

        private void DisposeUnmanaged()
        {
            this.OnDispose(false);
        }

        public IObjectRef InnerRef
        {
            get { return this.m_innerRef; }
        }

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (this.m_innerRef != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, this.m_innerRef, m_proxyOptions, disposing);
                // Cleared after a successful helper call. A throw leaves it set for a later
                // attempt.
                this.m_innerRef = null;
            }
        }
    }
}

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    /// <summary>
    /// Proxy over the Dxgi.DxgiObject wrapper.
    /// </summary>
    internal sealed class DxgiObjectProxy
        : PaintDotNet.SystemLayer.Native.x86.Dxgi.DxgiObject
        , IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            try
            {
                if (disposing)
                {
                    // With disposing true, DisposeManaged only forwards to OnDispose(true).
                    DisposeManaged();
                }
                else
                {
                    DisposeUnmanaged();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private void DisposeManaged()
        {
            this.OnDispose(true);
        }

        private void DisposeUnmanaged()
        {
            this.OnDispose(false);
        }

        public IObjectRef InnerRef
        {
            // Returns null once OnDispose has completed, so callers can test it to see whether the
            // inner reference has been released.
            get { return this.m_innerRef; }
        }

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (this.m_innerRef != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, this.m_innerRef, m_proxyOptions, disposing);
                this.m_innerRef = null;
            }
        }
    }
}

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    /// <summary>
    /// Proxy over the Dxgi.DxgiOutput wrapper.
    /// </summary>
    internal sealed class DxgiOutputProxy
        : PaintDotNet.SystemLayer.Native.x86.Dxgi.DxgiOutput
        , IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        /// <summary>
        /// A second Dispose call is harmless at this level: OnDispose finds null and skips the
        /// helper, and only base.Dispose repeats.
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            try
            {
                if (disposing)
                {
                    DisposeManaged();
                }
                else
                {
                    DisposeUnmanaged();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private void DisposeManaged()
        {
            this.OnDispose(true);
        }

        private void DisposeUnmanaged()
        {
            this.OnDispose(false);
        }

        public IObjectRef InnerRef
        {
            get { return this.m_innerRef; }
        }

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (this.m_innerRef != null)
            {
                // The options field goes to the helper as stored, along with this proxy and its
                // inner reference.
                ComObjectRefProxyHelper.OnDispose(this, this.m_innerRef, m_proxyOptions, disposing);
                this.m_innerRef = null;
            }
        }
    }
}

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    /// <summary>
    /// Proxy over the Dxgi.DxgiSurface wrapper.
    /// </summary>
    internal sealed class DxgiSurfaceProxy
        : PaintDotNet.SystemLayer.Native.x86.Dxgi.DxgiSurface
        , IObjectRefProxy
    {
        /// <summary>
        /// Non-null from whenever it is assigned until the first successful OnDispose.
        /// </summary>
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            try
            {
                if (disposing)
                {
                    DisposeManaged();
                }
                else
                {
                    DisposeUnmanaged();
                }
            }
            finally
            {
                // Guaranteed by the finally, so base cleanup is never skipped by a failure in the
                // proxy's own release.
                base.Dispose(disposing);
            }
        }

        private void DisposeManaged()
        {
            this.OnDispose(true);
        }

        private void DisposeUnmanaged()
        {
            this.OnDispose(false);
        }

        public IObjectRef InnerRef
        {
            get { return this.m_innerRef; }
        }

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Early exit on null keeps repeated or late disposal from calling the helper with a
            // released reference.
            if (this.m_innerRef != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, this.m_innerRef, m_proxyOptions, disposing);
                this.m_innerRef = null;
            }
        }
    }
}

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    /// <summary>
    /// Proxy over Dxgi.DxgiSwapChain, adding an inner reference and proxy options to the base
    /// wrapper.
    /// </summary>
    internal sealed class DxgiSwapChainProxy
        : PaintDotNet.SystemLayer.Native.x86.Dxgi.DxgiSwapChain
        , IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The order is helper first, base second, and base is reached even if the helper
            // throws.
            try
            {
                if (disposing)
                {
                    DisposeManaged();
                }
                else
                {
                    DisposeUnmanaged();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private void DisposeManaged()
        {
            this.OnDispose(true);
        }

        private void DisposeUnmanaged()
        {
            this.OnDispose(false);
        }

        /// <summary>
        /// Read-only. The only write in this class is the null assignment in OnDispose.
        /// </summary>
        public IObjectRef InnerRef
        {
            get { return this.m_innerRef; }
        }

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (this.m_innerRef != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, this.m_innerRef, m_proxyOptions, disposing);
                this.m_innerRef = null;
            }
        }
    }
}

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    /// <summary>
    /// Proxy over the Dxgi.DxgiSwapChain1 wrapper.
    /// </summary>
    internal sealed class DxgiSwapChain1Proxy
        : PaintDotNet.SystemLayer.Native.x86.Dxgi.DxgiSwapChain1
        , IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            try
            {
                if (disposing)
                {
                    DisposeManaged();
                }
                else
                {
                    // The non-explicit path still calls the helper, passing false, when a
                    // reference is present.
                    DisposeUnmanaged();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private void DisposeManaged()
        {
            this.OnDispose(true);
        }

        private void DisposeUnmanaged()
        {
            this.OnDispose(false);
        }

        public IObjectRef InnerRef
        {
            get { return this.m_innerRef; }
        }

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (this.m_innerRef != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, this.m_innerRef, m_proxyOptions, disposing);
                // Clearing the field after the helper succeeds lets InnerRef report null
                // afterwards.
                this.m_innerRef = null;
            }
        }
    }
}

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    /// <summary>
    /// Proxy over the Imaging.WICBitmap wrapper, following the same disposal pattern as the Dxgi
    /// proxies.
    /// </summary>
    internal sealed class WicBitmapProxy
        : PaintDotNet.SystemLayer.Native.x86.Imaging.WICBitmap
        , IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        /// <summary>
        /// Dispose(true) calls the helper with true, then base.Dispose(true). Dispose(false) does
        /// the same with false.
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            try
            {
                if (disposing)
                {
                    DisposeManaged();
                }
                else
                {
                    DisposeUnmanaged();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private void DisposeManaged()
        {
            this.OnDispose(true);
        }

        private void DisposeUnmanaged()
        {
            this.OnDispose(false);
        }

        public IObjectRef InnerRef
        {
            get { return this.m_innerRef; }
        }

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Nothing to release when null, so nothing is passed to the helper.
            if (this.m_innerRef != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, this.m_innerRef, m_proxyOptions, disposing);
                this.m_innerRef = null;
            }
        }
    }
}

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    /// <summary>
    /// Proxy over the Imaging.WICBitmapCodecInfo wrapper.
    /// </summary>
    internal sealed class WicBitmapCodecInfoProxy
        : PaintDotNet.SystemLayer.Native.x86.Imaging.WICBitmapCodecInfo
        , IObjectRefProxy
    {
        /// <summary>
        /// Released through ComObjectRefProxyHelper.OnDispose, not by the base type, before the
        /// base is disposed.
        /// </summary>
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            try
            {
                if (disposing)
                {
                    DisposeManaged();
                }
                else
                {
                    DisposeUnmanaged();
                }
            }
            finally
            {
                // In the finally block, so it runs after OnDispose returns or throws.
                base.Dispose(disposing);
            }
        }

        private void DisposeManaged()
        {
            this.OnDispose(true);
        }

        private void DisposeUnmanaged()
        {
            this.OnDispose(false);
        }

        public IObjectRef InnerRef
        {
            get { return this.m_innerRef; }
        }

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (this.m_innerRef != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, this.m_innerRef, m_proxyOptions, disposing);
                this.m_innerRef = null;
            }
        }
    }
}

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    /// <summary>
    /// Proxy over the Imaging.WICBitmapDecoder wrapper.
    /// </summary>
    internal sealed class WicBitmapDecoderProxy
        : PaintDotNet.SystemLayer.Native.x86.Imaging.WICBitmapDecoder
        , IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        /// <summary>
        /// Example: one Dispose(true) call makes exactly one helper call with true and one
        /// base.Dispose(true). A repeat call makes no helper call and one more base.Dispose(true).
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            try
            {
                if (disposing)
                {
                    DisposeManaged();
                }
                else
                {
                    DisposeUnmanaged();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private void DisposeManaged()
        {
            this.OnDispose(true);
        }

        private void DisposeUnmanaged()
        {
            this.OnDispose(false);
        }

        public IObjectRef InnerRef
        {
            get { return this.m_innerRef; }
        }

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (this.m_innerRef != null)
            {
                // The helper gets the same four inputs as in every other proxy: this, the
                // reference, the options and the flag.
                ComObjectRefProxyHelper.OnDispose(this, this.m_innerRef, m_proxyOptions, disposing);
                this.m_innerRef = null;
            }
        }
    }
}

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    /// <summary>
    /// Proxy over the Imaging.WICBitmapDecoderInfo wrapper.
    /// </summary>
    internal sealed class WicBitmapDecoderInfoProxy
        : PaintDotNet.SystemLayer.Native.x86.Imaging.WICBitmapDecoderInfo
        , IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            try
            {
                if (disposing)
                {
                    DisposeManaged();
                }
                else
                {
                    // Non-explicit branch. OnDispose still checks for a held reference before
                    // calling the helper.
                    DisposeUnmanaged();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private void DisposeManaged()
        {
            this.OnDispose(true);
        }

        private void DisposeUnmanaged()
        {
            this.OnDispose(false);
        }

        public IObjectRef InnerRef
        {
            // Null after disposal, so callers should check before using the returned reference.
            get { return this.m_innerRef; }
        }

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (this.m_innerRef != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, this.m_innerRef, m_proxyOptions, disposing);
                this.m_innerRef = null;
            }
        }
    }
}

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    /// <summary>
    /// Proxy over the Imaging.WICBitmapEncoder wrapper.
    /// </summary>
    internal sealed class WicBitmapEncoderProxy
        : PaintDotNet.SystemLayer.Native.x86.Imaging.WICBitmapEncoder
        , IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        /// <summary>
        /// Sealed override that releases the inner reference and then always defers to base.Dispose
        /// with the same flag.
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            try
            {
                if (disposing)
                {
                    DisposeManaged();
                }
                else
                {
                    DisposeUnmanaged();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private void DisposeManaged()
        {
            this.OnDispose(true);
        }

        private void DisposeUnmanaged()
        {
            this.OnDispose(false);
        }

        public IObjectRef InnerRef
        {
            get { return this.m_innerRef; }
        }

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (this.m_innerRef != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, this.m_innerRef, m_proxyOptions, disposing);
                // Cleared only once the helper has returned normally.
                this.m_innerRef = null;
            }
        }
    }
}

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    /// <summary>
    /// Proxy over the Imaging.WICBitmapEncoderInfo wrapper, the last in this set and identical in
    /// behavior to the rest.
    /// </summary>
    internal sealed class WicBitmapEncoderInfoProxy
        : PaintDotNet.SystemLayer.Native.x86.Imaging.WICBitmapEncoderInfo
        , IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            try
            {
                if (disposing)
                {
                    DisposeManaged();
                }
                else
                {
                    DisposeUnmanaged();
                }
            }
            finally
            {
                // Base disposal comes last and is unconditional, matching every other proxy here.
                base.Dispose(disposing);
            }
        }

        private void DisposeManaged()
        {
            this.OnDispose(true);
        }

        private void DisposeUnmanaged()
        {
            this.OnDispose(false);
        }

        public IObjectRef InnerRef
        {
            get { return this.m_innerRef; }
        }

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The first disposal hands the reference to the helper. Later ones see null and stop
            // here.
            if (this.m_innerRef != null)
            {
                ComObjectRefProxyHelper.OnDispose(this, this.m_innerRef, m_proxyOptions, disposing);
                // After this, InnerRef returns null and repeat disposal touches only the base
                // type.
                this.m_innerRef = null;
            }
        }
    }
}
