/*
 * Wraps WIC bitmaps of twelve pixel types as object-ref proxies. There is one sealed class per
 * pixel type, each deriving from WICBitmapT of that type and implementing IObjectRefProxy, and all
 * twelve have identical bodies. Each class holds an inner object reference and its proxy options,
 * and exposes the reference through InnerRef. Disposal runs in a fixed order: Dispose hands off to
 * OnDispose, which releases the inner reference through ComObjectRefProxyHelper, and then disposes
 * the base bitmap in a finally block, so the bitmap is torn down even when releasing the inner
 * reference throws.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.SystemLayer.Native.arm64.Imaging;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    /// <summary>
    /// Proxy for ColorAlpha8 bitmaps. The eleven classes below repeat this body and differ only in
    /// the pixel type argument, so a change here has to be copied to every one of them.
    /// </summary>
    internal sealed class WicAlpha8BitmapProxy : WICBitmapT<ColorAlpha8>, IObjectRefProxy
    {
        /// <summary>
        /// The reference this proxy stands in for; OnDispose sets it to null once it has been
        /// released.
        /// </summary>
        private IObjectRef m_innerRef;
        /// <summary>
        /// Options handed to ComObjectRefProxyHelper together with the inner reference when it is
        /// released.
        /// </summary>
        private ObjectRefProxyOptions m_proxyOptions;

        /// <summary>
        /// Returns null after disposal, because OnDispose clears the field.
        /// </summary>
        public IObjectRef InnerRef => m_innerRef;

        private void OnDispose(bool disposing)
        {
            // Reads the field into a local once, so the helper receives exactly the reference the
            // null check tested.
            IObjectRef innerRef = m_innerRef;

            if (innerRef is not null)
            {
                // The field is cleared only after the helper returns. If the helper throws, the
                // field keeps its value, and a later Dispose call attempts the release again.
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                // Clearing the field makes a repeated Dispose skip the helper, so this path
                // releases the inner reference at most once.
                m_innerRef = null;
            }
        }

        /// <summary>
        /// Releases the inner reference first and the base bitmap second. The finally block runs
        /// the base cleanup even if OnDispose throws, and that exception still propagates to the
        /// caller.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                OnDispose(disposing);
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    }

    /// <summary>
    /// Same proxy pattern as WicAlpha8BitmapProxy, for ColorIndexed8 pixels.
    /// </summary>
    internal sealed class WicIndexed8BitmapProxy : WICBitmapT<ColorIndexed8>, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        public IObjectRef InnerRef => m_innerRef;

        private void OnDispose(bool disposing)
        {
            IObjectRef innerRef = m_innerRef;

            if (innerRef is not null)
            {
                // The disposing flag is forwarded unchanged to both the helper and the base class,
                // so both see the same disposing mode.
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                OnDispose(disposing);
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    }

    /// <summary>
    /// Same proxy pattern, for ColorBgr24 pixels.
    /// </summary>
    internal sealed class WicBgr24BitmapProxy : WICBitmapT<ColorBgr24>, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        public IObjectRef InnerRef => m_innerRef;

        private void OnDispose(bool disposing)
        {
            IObjectRef innerRef = m_innerRef;

            if (innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                OnDispose(disposing);
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    }

    /// <summary>
    /// Same proxy pattern, for ColorBgr32 pixels.
    /// </summary>
    internal sealed class WicBgr32BitmapProxy : WICBitmapT<ColorBgr32>, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        public IObjectRef InnerRef => m_innerRef;

        private void OnDispose(bool disposing)
        {
            IObjectRef innerRef = m_innerRef;

            if (innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                OnDispose(disposing);
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    }

    /// <summary>
    /// Same proxy pattern, for ColorBgr48 pixels.
    /// </summary>
    internal sealed class WicBgr48BitmapProxy : WICBitmapT<ColorBgr48>, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        public IObjectRef InnerRef => m_innerRef;

        private void OnDispose(bool disposing)
        {
            IObjectRef innerRef = m_innerRef;

            if (innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                OnDispose(disposing);
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    }

    /// <summary>
    /// Same proxy pattern, for ColorBgra32 pixels.
    /// </summary>
    internal sealed class WicBgra32BitmapProxy : WICBitmapT<ColorBgra32>, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        public IObjectRef InnerRef => m_innerRef;

        private void OnDispose(bool disposing)
        {
            IObjectRef innerRef = m_innerRef;

            if (innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                OnDispose(disposing);
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    }

    /// <summary>
    /// Same proxy pattern, for ColorBgra64 pixels.
    /// </summary>
    internal sealed class WicBgra64BitmapProxy : WICBitmapT<ColorBgra64>, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        public IObjectRef InnerRef => m_innerRef;

        private void OnDispose(bool disposing)
        {
            IObjectRef innerRef = m_innerRef;

            if (innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                OnDispose(disposing);
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    }

    /// <summary>
    /// Same proxy pattern, for ColorPbgra32 pixels.
    /// </summary>
    internal sealed class WicPbgra32BitmapProxy : WICBitmapT<ColorPbgra32>, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        public IObjectRef InnerRef => m_innerRef;

        private void OnDispose(bool disposing)
        {
            IObjectRef innerRef = m_innerRef;

            if (innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                OnDispose(disposing);
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    }

    /// <summary>
    /// Same proxy pattern, for ColorPbgra64 pixels.
    /// </summary>
    internal sealed class WicPbgra64BitmapProxy : WICBitmapT<ColorPbgra64>, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        public IObjectRef InnerRef => m_innerRef;

        private void OnDispose(bool disposing)
        {
            IObjectRef innerRef = m_innerRef;

            if (innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                OnDispose(disposing);
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    }

    /// <summary>
    /// Same proxy pattern, for ColorPrgba32 pixels.
    /// </summary>
    internal sealed class WicPrgba32BitmapProxy : WICBitmapT<ColorPrgba32>, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        public IObjectRef InnerRef => m_innerRef;

        private void OnDispose(bool disposing)
        {
            IObjectRef innerRef = m_innerRef;

            if (innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                OnDispose(disposing);
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    }

    /// <summary>
    /// Same proxy pattern, for ColorPrgba64 pixels.
    /// </summary>
    internal sealed class WicPrgba64BitmapProxy : WICBitmapT<ColorPrgba64>, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        public IObjectRef InnerRef => m_innerRef;

        private void OnDispose(bool disposing)
        {
            IObjectRef innerRef = m_innerRef;

            if (innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                OnDispose(disposing);
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    }

    /// <summary>
    /// Same proxy pattern, for ColorPrgba128Float pixels, the last of the twelve.
    /// </summary>
    internal sealed class WicPrgba128FloatBitmapProxy : WICBitmapT<ColorPrgba128Float>, IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        public IObjectRef InnerRef => m_innerRef;

        private void OnDispose(bool disposing)
        {
            IObjectRef innerRef = m_innerRef;

            if (innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        /// <summary>
        /// As in every class above, the base Dispose runs in finally after this class's own release
        /// step.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                OnDispose(disposing);
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    }
}
