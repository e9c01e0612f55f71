/*
 * Wraps a native ID2D1TransformedImageSource and owns the managed IImageSource it reads from.
 * Dispose frees that source and then lets the device-image base release the native object. The
 * finalizer path calls only the base.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using PaintDotNet.Direct2D1;
using D2D1 = PaintDotNet.Direct2D1;
using D3D11 = PaintDotNet.Direct3D11;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DTransformedImageSource
        : D2DDeviceImage
        , ITransformedImageSource
    {
        internal unsafe D2DTransformedImageSource(ID2D1TransformedImageSource* pTransformedImageSource)
            : base((ID2D1Image*)pTransformedImageSource)
        {
        }

        private unsafe ID2D1TransformedImageSource* m_pTransformedImageSource
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1TransformedImageSource*)GetNativeObjectNoAddRef();
        }
        /// <summary>
        /// The image source this object depends on. It is null until set and freed when disposing.
        /// </summary>
        private IImageSource? m_source = null;
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // By-ref so the helper can reset the field after releasing it.
                    DisposableUtil.Free(ref this.m_source);

                    // Keeps this object reachable through the release step.
                    GC.KeepAlive(this);
                }
                finally
                {
                    // In finally so the native object is released even if freeing the source
                    // throws.
                    base.Dispose(disposing: true);
                }
            }
            else
            {
                // On the finalizer path, managed fields may already be finalized, so they are
                // skipped.
                base.Dispose(disposing: false);
            }
        }
    }
}
