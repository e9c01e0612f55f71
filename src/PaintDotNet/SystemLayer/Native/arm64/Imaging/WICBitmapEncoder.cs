/*
 * Wraps a native WIC bitmap encoder as IBitmapEncoder and caches its encoder-info and
 * metadata-writer wrappers. Explicit disposal frees both caches and then lets WICObject release
 * the native encoder, while the finalizer path goes straight to the base.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Imaging;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Imaging
{
    internal unsafe class WICBitmapEncoder
        : WICObject
        , IBitmapEncoder
    {
        private IBitmapEncoderInfo? m_encoderInfo;
        private IMetadataQueryWriter? m_metadata;

        private IWICBitmapEncoder* m_pBitmapEncoder
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IWICBitmapEncoder*)GetNativeObjectNoAddRef();
        }

        internal WICBitmapEncoder(
            IWICBitmapEncoder* pBitmapEncoder)
            : base(
                (IUnknown*)pBitmapEncoder)
        {
        }

        private void DisposeNoCheck()
        {
            DisposableUtil.Free(ref m_encoderInfo);
            DisposableUtil.Free(ref m_metadata);

            // Keeps this object alive until both caches are released.
            GC.KeepAlive(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    DisposeNoCheck();
                }
                finally
                {
                    // This is in finally so the native encoder is released even if freeing a cache
                    // throws.
                    base.Dispose(disposing: true);
                }
            }
            else
            {
                base.Dispose(disposing: false);
            }
        }
    }
}
