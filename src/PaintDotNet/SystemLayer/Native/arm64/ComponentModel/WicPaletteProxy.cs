/*
 * Presents an IObjectRef as a WICPalette; disposing hands the reference, its options and the
 * disposing flag to ComObjectRefProxyHelper.OnDispose and then drops it.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.SystemLayer.Native.arm64.Imaging;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    internal sealed class WicPaletteProxy : WICPalette, IObjectRefProxy
    {
        IObjectRef m_innerRef;
        /// <summary>
        /// Passed through unchanged to the helper when the inner reference is released.
        /// </summary>
        ObjectRefProxyOptions m_proxyOptions;
        
        public IObjectRef InnerRef =>
            m_innerRef;

        private void OnDispose(bool disposing)
        {
            if (m_innerRef is { } innerRef)
            {
                ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
                // Nulled after the helper returns, so a second dispose does nothing and InnerRef
                // reads null.
                m_innerRef = null;
            }
        }

        /// <summary>
        /// Both branches call base.Dispose from finally, even if the release throws; the return
        /// keeps the managed path out of the unmanaged branch.
        /// </summary>
        protected sealed override unsafe void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    DisposeManaged();
                    return;
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            try
            {
                DisposeUnmanaged();
            }
            finally
            {
                base.Dispose(false);
            }
        }

        private void DisposeManaged()
        {
            OnDispose(true);
        }

        private void DisposeUnmanaged()
        {
            OnDispose(false);
        }
    }
}
