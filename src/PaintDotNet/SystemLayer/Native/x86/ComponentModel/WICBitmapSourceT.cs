/*
 * Four sealed proxies close WICBitmapSourceT<TPixel> over one pixel type each and implement
 * IObjectRefProxy. Like the lock proxies, they add only disposal logic. Dispose(bool) passes the
 * inner reference and options to ComObjectRefProxyHelper.OnDispose, nulls the field so a repeated
 * dispose skips the helper, and then runs the base dispose in a finally block.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.SystemLayer.Native.x86.Imaging;

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    /// <summary>
    /// Source proxy for ColorAlpha8 pixels; it inherits all of its bitmap source behavior from
    /// WICBitmapSourceT.
    /// </summary>
    internal sealed class
        WicBitmapSourceAlpha8Proxy
               :
               WICBitmapSourceT<ColorAlpha8>,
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
                // Cleared after the helper call, so InnerRef reads null from then on.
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
                // Runs even if the helper throws, so the base source is still disposed.
                base.Dispose(disposing);
            }
        }
    }

    /// <summary>
    /// Source proxy for ColorIndexed8 pixels.
    /// </summary>
    internal sealed class
        WicBitmapSourceIndexed8Proxy
               :
               WICBitmapSourceT<ColorIndexed8>,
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
    /// Source proxy for ColorBgr24 pixels.
    /// </summary>
    internal sealed class
        WicBitmapSourceBgr24Proxy
               :
               WICBitmapSourceT<ColorBgr24>,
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
    /// Source proxy for ColorBgr32 pixels, disposed in the same order: the helper first, then the
    /// base.
    /// </summary>
    internal sealed class
        WicBitmapSourceBgr32Proxy
               :
               WICBitmapSourceT<ColorBgr32>,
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
