/*
 * Defines thirteen sealed proxy classes: eleven over typed WIC bitmap sources, one per pixel type,
 * and two over WIC color contexts, all with the same disposal shape. Each keeps an IObjectRef
 * inner reference and proxy options and exposes the reference through InnerRef. On disposal it
 * passes the reference through ComObjectRefProxyHelper.OnDispose before the base class cleans up.
 * Dispose calls the private OnDispose first and the base Dispose in a finally block, so base
 * cleanup still runs if the helper throws. OnDispose clears the reference after the helper
 * returns, so later dispose calls skip the helper.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.InteropServices;

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    /// <summary>
    /// Proxy over a ColorBgr48 bitmap source: Dispose hands the inner reference to the shared
    /// helper, then runs the WICBitmapSourceT cleanup.
    /// </summary>
    internal sealed class ColorBgr48BitmapSourceProxy : PaintDotNet.SystemLayer.Native.x86.Imaging.WICBitmapSourceT<PaintDotNet.Imaging.ColorBgr48>, IObjectRefProxy
    {
        /// <summary>
        /// Inner reference passed to the helper on disposal; it is null once OnDispose has handled
        /// it, and that is what makes repeated disposal skip the helper.
        /// </summary>
        private IObjectRef m_innerRef;
        /// <summary>
        /// Forwarded unchanged to ComObjectRefProxyHelper.OnDispose; nothing else in this class
        /// reads it.
        /// </summary>
        private ObjectRefProxyOptions m_proxyOptions;

        /// <summary>
        /// Both branches do the same thing with a constant flag: Dispose(true) calls
        /// OnDispose(true) and then base.Dispose(true), so the inner reference is handled before
        /// the base class runs its own cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose(true);
                }
                finally
                {
                    // In finally so base cleanup still happens when the helper throws.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    // Under the usual dispose pattern, false means the call comes from
                    // finalization, and the flag passes that on to the helper.
                    OnDispose(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        /// <summary>
        /// Returns the current inner reference, or null once disposal has reached OnDispose.
        /// </summary>
        public IObjectRef InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Copied to a local so the null test and the helper call use the same reference.
            var innerRef = m_innerRef;
            if (innerRef is object)
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                // Cleared only after the helper returns, so a second Dispose finds null and goes
                // straight to base cleanup.
                m_innerRef = null;
            }
        }
    }

    /// <summary>
    /// Proxy over ColorBgra32 pixels, with the same disposal order as the other proxies.
    /// </summary>
    internal sealed class ColorBgra32BitmapSourceProxy : PaintDotNet.SystemLayer.Native.x86.Imaging.WICBitmapSourceT<PaintDotNet.Imaging.ColorBgra32>, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        /// <summary>
        /// Trace: a first Dispose(true) with the reference set calls the helper with
        /// disposing=true, nulls the field, then runs base.Dispose(true).
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose(true);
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
                    OnDispose(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        public IObjectRef InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            var innerRef = m_innerRef;
            if (innerRef is object)
            {
                // The helper receives this proxy as well as the reference, the options and the
                // flag.
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }
    }

    /// <summary>
    /// Proxy over ColorBgra64 pixels.
    /// </summary>
    internal sealed class ColorBgra64BitmapSourceProxy : PaintDotNet.SystemLayer.Native.x86.Imaging.WICBitmapSourceT<PaintDotNet.Imaging.ColorBgra64>, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        /// <summary>
        /// Trace of a second Dispose(true): OnDispose sees a null field and returns at once, so
        /// only base.Dispose(true) does any work.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose(true);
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
                    OnDispose(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        public IObjectRef InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            var innerRef = m_innerRef;
            // The null test keeps the helper from being called with no reference, as happens after
            // an earlier disposal.
            if (innerRef is object)
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }
    }

    /// <summary>
    /// Proxy over ColorPbgra32 pixels.
    /// </summary>
    internal sealed class ColorPbgra32BitmapSourceProxy : PaintDotNet.SystemLayer.Native.x86.Imaging.WICBitmapSourceT<PaintDotNet.Imaging.ColorPbgra32>, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose(true);
                }
                finally
                {
                    // Runs even if OnDispose throws, so a failing helper does not skip the base
                    // class cleanup.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    OnDispose(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        /// <summary>
        /// In this class the only write to the backing field is the null assignment in OnDispose.
        /// </summary>
        public IObjectRef InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            var innerRef = m_innerRef;
            if (innerRef is object)
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }
    }

    /// <summary>
    /// Proxy over ColorPbgra64 pixels.
    /// </summary>
    internal sealed class ColorPbgra64BitmapSourceProxy : PaintDotNet.SystemLayer.Native.x86.Imaging.WICBitmapSourceT<PaintDotNet.Imaging.ColorPbgra64>, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose(true);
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
                    // Passes false to the helper and then to the base class, matching the flag
                    // this Dispose received.
                    OnDispose(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        public IObjectRef InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            var innerRef = m_innerRef;
            if (innerRef is object)
            {
                // If this call throws, the field stays set; the exception propagates after base
                // cleanup has run in Dispose's finally block.
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }
    }

    /// <summary>
    /// Proxy over ColorPrgba32 pixels.
    /// </summary>
    internal sealed class ColorPrgba32BitmapSourceProxy : PaintDotNet.SystemLayer.Native.x86.Imaging.WICBitmapSourceT<PaintDotNet.Imaging.ColorPrgba32>, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        /// <summary>
        /// The disposing flag picks the branch, and each branch hands that same value to OnDispose
        /// and to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose(true);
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
                    OnDispose(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        public IObjectRef InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Reading the field once keeps the check and the call consistent within this method.
            var innerRef = m_innerRef;
            if (innerRef is object)
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }
    }

    /// <summary>
    /// Proxy over ColorPrgba64 pixels.
    /// </summary>
    internal sealed class ColorPrgba64BitmapSourceProxy : PaintDotNet.SystemLayer.Native.x86.Imaging.WICBitmapSourceT<PaintDotNet.Imaging.ColorPrgba64>, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose(true);
                }
                finally
                {
                    // Base cleanup sits in finally, so it is reached whether or not the helper
                    // succeeds.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    OnDispose(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        public IObjectRef InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            var innerRef = m_innerRef;
            if (innerRef is object)
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                // Setting null marks the reference as handled; InnerRef reports null from here on.
                m_innerRef = null;
            }
        }
    }

    /// <summary>
    /// Proxy over ColorPrgba128Float pixels.
    /// </summary>
    internal sealed class ColorPrgba128FloatBitmapSourceProxy : PaintDotNet.SystemLayer.Native.x86.Imaging.WICBitmapSourceT<PaintDotNet.Imaging.ColorPrgba128Float>, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        /// <summary>
        /// Order is fixed: the proxy's own reference handling first, then the WICBitmapSourceT
        /// cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose(true);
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
                    OnDispose(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        public IObjectRef InnerRef
        {
            get
            {
                // Callers can tell whether disposal has already handled the reference by checking
                // for null here.
                return m_innerRef;
            }
        }

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            var innerRef = m_innerRef;
            if (innerRef is object)
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }
    }

    /// <summary>
    /// Proxy over ColorRgba32 pixels.
    /// </summary>
    internal sealed class ColorRgba32BitmapSourceProxy : PaintDotNet.SystemLayer.Native.x86.Imaging.WICBitmapSourceT<PaintDotNet.Imaging.ColorRgba32>, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose(true);
                }
                finally
                {
                    // The base call runs after OnDispose(true) whether it returned or threw.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    OnDispose(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        public IObjectRef InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            var innerRef = m_innerRef;
            if (innerRef is object)
            {
                // Disposal of the inner reference is delegated entirely to the helper; this class
                // adds only the null check and the clearing.
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }
    }

    /// <summary>
    /// Proxy over ColorRgba64 pixels.
    /// </summary>
    internal sealed class ColorRgba64BitmapSourceProxy : PaintDotNet.SystemLayer.Native.x86.Imaging.WICBitmapSourceT<PaintDotNet.Imaging.ColorRgba64>, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose(true);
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
                    // False path: the helper is told the call did not come from explicit disposal
                    // before the base class runs Dispose(false).
                    OnDispose(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        public IObjectRef InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            var innerRef = m_innerRef;
            if (innerRef is object)
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                // Clearing here makes OnDispose idempotent across later Dispose calls.
                m_innerRef = null;
            }
        }
    }

    /// <summary>
    /// Proxy over ColorRgba128Float pixels.
    /// </summary>
    internal sealed class ColorRgba128FloatBitmapSourceProxy : PaintDotNet.SystemLayer.Native.x86.Imaging.WICBitmapSourceT<PaintDotNet.Imaging.ColorRgba128Float>, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        /// <summary>
        /// Same two-step disposal: helper first through OnDispose, then the base class in finally.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose(true);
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
                    OnDispose(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        public IObjectRef InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // A null field, whether never set or already cleared, makes this method do nothing.
            var innerRef = m_innerRef;
            if (innerRef is object)
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }
    }

    /// <summary>
    /// Proxy over a WICExifColorSpaceColorContext, disposing the same way as the bitmap source
    /// proxies.
    /// </summary>
    internal sealed class ExifColorSpaceColorContextProxy : PaintDotNet.SystemLayer.Native.x86.Imaging.WICExifColorSpaceColorContext, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        /// <summary>
        /// Trace: Dispose(false) with the reference set calls the helper with disposing=false,
        /// clears the field, then runs base.Dispose(false).
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose(true);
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
                    OnDispose(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        public IObjectRef InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            var innerRef = m_innerRef;
            if (innerRef is object)
            {
                // Options are passed along as stored; this class does not interpret them.
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }
    }

    /// <summary>
    /// Proxy over a WICProfileColorContext, the second color-context proxy.
    /// </summary>
    internal sealed class ProfileColorContextProxy : PaintDotNet.SystemLayer.Native.x86.Imaging.WICProfileColorContext, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose(true);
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
                    OnDispose(false);
                }
                finally
                {
                    // Finalization-path base cleanup, reached even if the helper threw.
                    base.Dispose(false);
                }
            }
        }

        public IObjectRef InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }

        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            var innerRef = m_innerRef;
            if (innerRef is object)
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                // After this, InnerRef returns null, and any further Dispose runs only the base
                // class cleanup.
                m_innerRef = null;
            }
        }
    }
}
