/*
 * Fifteen sealed proxy classes each close WICBitmapLockT<TPixel> over one pixel type and implement
 * IObjectRefProxy, exposing an inner object reference through InnerRef. They add no locking
 * behavior of their own; all their logic is in disposal. Dispose(bool) first runs a private
 * OnDispose, which hands the inner reference, the stored proxy options and the disposing flag to
 * ComObjectRefProxyHelper.OnDispose and then clears the field. Only afterwards does the base lock
 * dispose, inside a finally so it still runs if the helper throws. A second dispose finds the
 * field null and skips the helper.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.SystemLayer.Native.x86.Imaging;

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    /// <summary>
    /// Lock proxy for ColorAlpha8 pixels; the other proxies in this file repeat its members exactly
    /// and differ only in the pixel type argument.
    /// </summary>
    internal sealed class 
        WicBitmapLockAlpha8Proxy
               :
               WICBitmapLockT<ColorAlpha8>,
               IObjectRefProxy
    {
        /// <summary>
        /// Inner object this proxy stands for; set to null once OnDispose has passed it to the
        /// helper, which makes a repeated dispose skip the helper.
        /// </summary>
        private IObjectRef m_innerRef;
        /// <summary>
        /// Passed unchanged to ComObjectRefProxyHelper.OnDispose; nothing else in this class reads
        /// it.
        /// </summary>
        private ObjectRefProxyOptions m_proxyOptions;

        /// <summary>
        /// Returns the field as it is, so after disposal callers get null rather than an exception.
        /// </summary>
        public IObjectRef InnerRef 
        { 
            get => m_innerRef; 
        }

        private void OnDispose(bool disposing)
        {
            // Reads the field once into a local so that the null check and the helper call use the
            // same reference.
            var innerRef = m_innerRef;
            if (!(innerRef is null))
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                // Cleared only after the helper returns; if the helper throws, the field keeps its
                // value and a later dispose would call the helper again.
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose(bool disposing)
        {
            // The try/finally makes base.Dispose run even when releasing the inner reference
            // throws; that exception still propagates once the base has finished.
            try
            {
                OnDispose(disposing);
            }
            finally
            {
                // Base disposal comes last, so a Dispose(true) call runs the helper, then clears
                // the field, then calls base.Dispose(true).
                base.Dispose(disposing);
            }
        }
    }

    /// <summary>
    /// Same disposal pattern closed over ColorIndexed8; the type argument fixes which
    /// IBitmapLock&lt;TPixel&gt; this lock satisfies.
    /// </summary>
    internal sealed class 
        WicBitmapLockIndexed8Proxy
               :
               WICBitmapLockT<ColorIndexed8>,
               IObjectRefProxy
    {
        /// <summary>
        /// Null here means either no inner reference was ever stored or disposal has already
        /// released it; OnDispose treats both cases alike.
        /// </summary>
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        public IObjectRef InnerRef 
        { 
            get => m_innerRef; 
        }

        private void OnDispose(bool disposing)
        {
            var innerRef = m_innerRef;
            if (!(innerRef is null))
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose(bool disposing)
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
    /// Lock proxy for ColorBgr24 pixels, disposed through the same helper-then-base order.
    /// </summary>
    internal sealed class 
        WicBitmapLockBgr24Proxy
               :
               WICBitmapLockT<ColorBgr24>,
               IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        public IObjectRef InnerRef 
        { 
            get => m_innerRef; 
        }

        /// <summary>
        /// When m_innerRef is null, for example on a second dispose, this returns without touching
        /// the helper or the options.
        /// </summary>
        private void OnDispose(bool disposing)
        {
            var innerRef = m_innerRef;
            if (!(innerRef is null))
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose(bool disposing)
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
    /// Lock proxy for ColorBgr32 pixels.
    /// </summary>
    internal sealed class 
        WicBitmapLockBgr32Proxy
               :
               WICBitmapLockT<ColorBgr32>,
               IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        public IObjectRef InnerRef 
        { 
            get => m_innerRef; 
        }

        private void OnDispose(bool disposing)
        {
            var innerRef = m_innerRef;
            if (!(innerRef is null))
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        /// <summary>
        /// The disposing flag is forwarded unchanged both to the helper and to the base, so both
        /// run in the same mode.
        /// </summary>
        protected sealed override void Dispose(bool disposing)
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
    /// Lock proxy for ColorBgr48 pixels.
    /// </summary>
    internal sealed class 
        WicBitmapLockBgr48Proxy
               :
               WICBitmapLockT<ColorBgr48>,
               IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        public IObjectRef InnerRef 
        { 
            get => m_innerRef; 
        }

        private void OnDispose(bool disposing)
        {
            var innerRef = m_innerRef;
            if (!(innerRef is null))
            {
                // The helper receives this proxy together with its inner reference, so it can act
                // on the pair instead of the reference alone.
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose(bool disposing)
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
    /// Lock proxy for ColorBgra32 pixels; Dispose is a sealed override, so its order cannot be
    /// changed from outside this class.
    /// </summary>
    internal sealed class 
        WicBitmapLockBgra32Proxy
               :
               WICBitmapLockT<ColorBgra32>,
               IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        public IObjectRef InnerRef 
        { 
            get => m_innerRef; 
        }

        private void OnDispose(bool disposing)
        {
            var innerRef = m_innerRef;
            if (!(innerRef is null))
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose(bool disposing)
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
    /// Lock proxy for ColorBgra64 pixels.
    /// </summary>
    internal sealed class 
        WicBitmapLockBgra64Proxy
               :
               WICBitmapLockT<ColorBgra64>,
               IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        public IObjectRef InnerRef 
        { 
            get => m_innerRef; 
        }

        private void OnDispose(bool disposing)
        {
            var innerRef = m_innerRef;
            if (!(innerRef is null))
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose(bool disposing)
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
    /// Lock proxy for ColorPbgra32 pixels.
    /// </summary>
    internal sealed class 
        WicBitmapLockPbgra32Proxy
               :
               WICBitmapLockT<ColorPbgra32>,
               IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        public IObjectRef InnerRef 
        { 
            get => m_innerRef; 
        }

        private void OnDispose(bool disposing)
        {
            var innerRef = m_innerRef;
            if (!(innerRef is null))
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose(bool disposing)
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
    /// Lock proxy for ColorPbgra64 pixels.
    /// </summary>
    internal sealed class 
        WicBitmapLockPbgra64Proxy
               :
               WICBitmapLockT<ColorPbgra64>,
               IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        public IObjectRef InnerRef 
        { 
            get => m_innerRef; 
        }

        private void OnDispose(bool disposing)
        {
            var innerRef = m_innerRef;
            if (!(innerRef is null))
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose(bool disposing)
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
    /// Lock proxy for ColorPrgba32 pixels.
    /// </summary>
    internal sealed class 
        WicBitmapLockPrgba32Proxy
               :
               WICBitmapLockT<ColorPrgba32>,
               IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        public IObjectRef InnerRef 
        { 
            get => m_innerRef; 
        }

        private void OnDispose(bool disposing)
        {
            var innerRef = m_innerRef;
            if (!(innerRef is null))
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose(bool disposing)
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
    /// Lock proxy for ColorPrgba64 pixels.
    /// </summary>
    internal sealed class 
        WicBitmapLockPrgba64Proxy
               :
               WICBitmapLockT<ColorPrgba64>,
               IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        public IObjectRef InnerRef 
        { 
            get => m_innerRef; 
        }

        private void OnDispose(bool disposing)
        {
            var innerRef = m_innerRef;
            if (!(innerRef is null))
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose(bool disposing)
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
    /// Lock proxy for ColorPrgba128Float pixels.
    /// </summary>
    internal sealed class 
        WicBitmapLockPrgba128FloatProxy
               :
               WICBitmapLockT<ColorPrgba128Float>,
               IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        public IObjectRef InnerRef 
        { 
            get => m_innerRef; 
        }

        private void OnDispose(bool disposing)
        {
            var innerRef = m_innerRef;
            if (!(innerRef is null))
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose(bool disposing)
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
    /// Lock proxy for ColorRgba32 pixels.
    /// </summary>
    internal sealed class 
        WicBitmapLockRgba32Proxy
               :
               WICBitmapLockT<ColorRgba32>,
               IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        public IObjectRef InnerRef 
        { 
            get => m_innerRef; 
        }

        private void OnDispose(bool disposing)
        {
            var innerRef = m_innerRef;
            if (!(innerRef is null))
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose(bool disposing)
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
    /// Lock proxy for ColorRgba64 pixels.
    /// </summary>
    internal sealed class 
        WicBitmapLockRgba64Proxy
               :
               WICBitmapLockT<ColorRgba64>,
               IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        public IObjectRef InnerRef 
        { 
            get => m_innerRef; 
        }

        private void OnDispose(bool disposing)
        {
            var innerRef = m_innerRef;
            if (!(innerRef is null))
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose(bool disposing)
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
    /// Lock proxy for ColorRgba128Float pixels, the last of the fifteen lock proxies in this file.
    /// </summary>
    internal sealed class 
        WicBitmapLockRgba128FloatProxy
               :
               WICBitmapLockT<ColorRgba128Float>,
               IObjectRefProxy
    {
        private IObjectRef m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        public IObjectRef InnerRef 
        { 
            get => m_innerRef; 
        }

        private void OnDispose(bool disposing)
        {
            var innerRef = m_innerRef;
            if (!(innerRef is null))
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        protected sealed override void Dispose(bool disposing)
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
