/*
 * Presents a Bgra32 bitmap and its lock as a premultiplied Pbgra32 locked bitmap. The Bgra32 lock
 * buffer is reinterpreted as Pbgra32 without converting. Source, size, resolution, palette and
 * pixel copies all forward to the wrapped bitmap. On Dispose, the region can optionally be
 * converted back to straight alpha before the lock and bitmap are released.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Imaging
{
    internal partial class PremultipliedBitmapAdapterBgra32
        : RefTrackedObject
        , ILockedBitmap<ColorPbgra32>
        , IBitmapSourceTransform<ColorBgra32>
    {
        private IBitmap<ColorBgra32>? bitmap;
        private IBitmapLock<ColorBgra32>? bitmapLock;
        private RegionPtr<ColorPbgra32> region;
        private readonly PremultipliedAdapterOptions options;

        public PremultipliedAdapterOptions Options => this.options;

        protected override void Dispose(bool disposing)
        {
            // Converting back happens only on an explicit dispose with UnPremultiplyOnDispose set.
            // It runs before the lock and bitmap are freed below.
            if (disposing && this.options.HasFlag(PremultipliedAdapterOptions.UnPremultiplyOnDispose))
            {
                PixelKernels.ConvertPbgra32ToBgra32(region.Cast<ColorBgra32>());
            }

            // Clears the region so that no pointer into the pixel data is kept after disposal.
            region = default;

            DisposableUtil.Free(ref this.bitmapLock, disposing);
            DisposableUtil.Free(ref this.bitmap, disposing);
            base.Dispose(disposing);
        }

        public IBitmapSource<ColorBgra32> Source => this.bitmap!;

        public PixelFormat PixelFormat => PixelFormats.Pbgra32;

        public SizeInt32 Size => this.bitmap!.Size;

        public Vector2Double Resolution
        {
            get => this.bitmap!.Resolution;
            set => this.bitmap!.Resolution = value;
        }

        Vector2Double IBitmapSource.Resolution => this.Resolution;

        /// <summary>
        /// Reinterprets the same bytes as Pbgra32. Both types share one four-byte layout, so no
        /// per-pixel work is done.
        /// </summary>
        public unsafe ColorPbgra32* Buffer => (ColorPbgra32*)this.bitmapLock!.Buffer;

        unsafe void* IBitmapLock.Buffer => this.Buffer;

        public int BufferStride => this.bitmapLock!.BufferStride;

        public nuint BufferSize => this.bitmapLock!.BufferSize;

        IBitmapLock IBitmap.Lock(RectInt32 rect, BitmapLockOptions lockOptions)
        {
            return this.Lock(rect, lockOptions);
        }

        /// <summary>
        /// Reads straight from the wrapped bitmap, so the copied pixels are in whatever form the
        /// bitmap holds at that moment.
        /// </summary>
        public unsafe void CopyPixels(
            void* pBuffer,
            int bufferStride,
            uint bufferSize,
            in RectInt32? srcRect)
        {
            this.bitmap!.CopyPixels(pBuffer, bufferStride, bufferSize, srcRect);
        }

        public IPalette GetPalette()
        {
            return this.bitmap!.GetPalette();
        }

        public void SetPalette(IPalette palette)
        {
            this.bitmap!.SetPalette(palette);
        }

        /// <summary>
        /// Explicit interface implementation that forwards to the public CopyPixels.
        /// </summary>
        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            this.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
    }
}
