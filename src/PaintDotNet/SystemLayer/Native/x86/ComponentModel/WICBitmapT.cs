/*
 * Three sealed proxies close WICBitmapT<TPixel> over one pixel type each and implement
 * IObjectRefProxy. Disposal releases the inner reference through
 * ComObjectRefProxyHelper.OnDispose, clears it so that a second dispose does nothing extra, and
 * always lets the base dispose in a finally block.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.SystemLayer.Native.x86.Imaging;

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    /// <summary>
    /// Bitmap proxy for ColorRgba32 pixels.
    /// </summary>
    internal sealed class
        WicBitmapRgba32Proxy
               :
               WICBitmapT<ColorRgba32>,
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
                // Nulling the field keeps the helper from being called twice for one inner
                // reference.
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
    /// Bitmap proxy for ColorRgba64 pixels.
    /// </summary>
    internal sealed class
        WicBitmapRgba64Proxy
               :
               WICBitmapT<ColorRgba64>,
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
    /// Bitmap proxy for ColorRgba128Float pixels; like the others, its only overridden member is
    /// Dispose(bool).
    /// </summary>
    internal sealed class
        WicBitmapRgba128FloatProxy
               :
               WICBitmapT<ColorRgba128Float>,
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
