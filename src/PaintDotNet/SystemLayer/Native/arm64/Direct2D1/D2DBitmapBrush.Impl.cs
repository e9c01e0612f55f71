/*
 * Wraps a native bitmap brush and exposes its interpolation mode. Both accessors check
 * m_pBitmapBrush1 first. When it is non-null they call the static helpers on D2DBitmapBrush1;
 * otherwise they call this class's helpers with the base brush pointer. Native resources are
 * released on both disposal paths before base disposal.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D1;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal partial class D2DBitmapBrush
        : D2DBrush,
          IBitmapBrush
    {
        private unsafe ID2D1BitmapBrush* m_pBitmapBrush => (ID2D1BitmapBrush*)this.GetNativeObjectNoAddRef();

        /// <summary>
        /// When non-null, this pointer takes priority over the base brush pointer in both property
        /// accessors.
        /// </summary>
        private unsafe ID2D1BitmapBrush1* m_pBitmapBrush1;

        private void DisposeManaged()
        {
            ReleaseNativeResources();
        }

        public unsafe InterpolationMode InterpolationMode
        {
            get
            {
                // Read once into a local so the null check and the call that follows use the same
                // pointer.
                var pBitmapBrush1 = m_pBitmapBrush1;
                InterpolationMode result;

                if (pBitmapBrush1 != null)
                {
                    result = D2DBitmapBrush1.GetInterpolationModeImpl1(pBitmapBrush1);
                }
                else
                {
                    result = GetInterpolationModeImpl(m_pBitmapBrush);
                }

                // Keeps this wrapper reachable until the native call returns, so it cannot be
                // collected while its raw pointer is still in use.
                GC.KeepAlive(this);
                return result;
            }

            set
            {
                var pBitmapBrush1 = m_pBitmapBrush1;

                if (pBitmapBrush1 != null)
                {
                    D2DBitmapBrush1.SetInterpolationModeImpl1(pBitmapBrush1, value);
                }
                else
                {
                    SetInterpolationModeImpl(m_pBitmapBrush, value);
                }

                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// The finally blocks make base disposal run even if releasing this class's resources
        /// throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    DisposeManaged();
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
                    ReleaseNativeResources();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
}
