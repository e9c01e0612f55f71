/*
 * Holds the process-wide WIC imaging factory and a generic bitmap wrapper that adds pixel-typed
 * locking. WICBitmapT wraps a native IWICBitmap pointer. Its Lock calls the untyped base Lock and
 * then converts the result with CastOrTransferRef into an IBitmapLock of TPixel.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.ComponentModel.Native;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.ComTypes;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Imaging
{
    public static unsafe class WIC
    {
        private static IImagingFactory s_imagingFactory;
        public static IImagingFactory ImagingFactory => s_imagingFactory;
    }

    internal class WICBitmapT<TPixel>
    : WICBitmap
    , IBitmap<TPixel>
    where TPixel : struct, INaturalPixelInfo
    {
        /// <summary>
        /// The native pointer is passed straight to the WICBitmap base constructor.
        /// </summary>
        internal unsafe WICBitmapT(IWICBitmap* pBitmap)
            :
            base(pBitmap)
        {
        }

        public IBitmapLock<TPixel> Lock(RectInt32 rect, BitmapLockOptions lockOptions)
        {
            IBitmapLock<TPixel> bitmapLock = base.Lock(rect, lockOptions).CastOrTransferRef<IBitmapLock<TPixel>>();

            GC.KeepAlive(this);
            return bitmapLock;
        }
    }
}
