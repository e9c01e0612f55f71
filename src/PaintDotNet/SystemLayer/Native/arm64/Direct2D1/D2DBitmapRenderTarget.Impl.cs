/*
 * Wraps a bitmap render target and also holds a managed device bitmap wrapper. That wrapper is
 * freed only when the object is disposed explicitly, before base disposal.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D1;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DBitmapRenderTarget
        : D2DRenderTarget,
          IBitmapRenderTarget
    {
        private unsafe ID2D1BitmapRenderTarget* m_pBitmapRenderTarget => (ID2D1BitmapRenderTarget*)this.GetNativeObjectNoAddRef();

        /// <summary>
        /// Held bitmap wrapper, released in DisposeManaged.
        /// </summary>
        private IDeviceBitmap m_bitmap;

        internal unsafe D2DBitmapRenderTarget(ID2D1BitmapRenderTarget* pBitmapRenderTarget)
            : base((ID2D1RenderTarget*)pBitmapRenderTarget)
        {
        }

        private void DisposeManaged()
        {
            DisposableUtil.Free(ref m_bitmap);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// On the finalizer path the managed bitmap is left alone, since other managed objects may
        /// already have been finalized. Only the base class cleans up there.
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
                base.Dispose(false);
            }
        }

    }
}
