/*
 * Represents one active LockBits region of a GDI+ bitmap as an IBitmapLock, exposing its scan
 * pointer, stride, size and pixel format. The constructor takes a reference on the owning adapter,
 * rejects formats that are not a whole number of bytes per pixel, and precomputes the buffer size.
 * Disposing unlocks the bits and releases the owner reference.
 */
using System;
using System.Drawing;
using Bitmap = System.Drawing.Bitmap;
using System.Drawing.Imaging;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PixelFormat = PaintDotNet.Imaging.PixelFormat;

namespace PaintDotNet.Drawing
{
    internal partial class GdipBitmapLockAdapter
        : RefTrackedObject,
          IBitmapLock
    {
        private IObjectRef? ownerRef;
        private Bitmap? gdipBitmap;
        private BitmapData? gdipBitmapData;

        public GdipBitmapLockAdapter(GdipBitmapAdapter owner, Bitmap gdipBitmap, BitmapData gdipBitmapData)
        {
            Validate.Begin()
                .IsNotNull(owner, nameof(owner))
                .IsNotNull(gdipBitmap, nameof(gdipBitmap))
                .Check();

            // Holding a reference keeps the owning adapter alive while the lock exists; it is
            // freed in Dispose.
            this.ownerRef = owner.CreateRef();

            this.gdipBitmap = gdipBitmap;
            this.gdipBitmapData = gdipBitmapData;
            // The format comes from the locked data, which may differ from the bitmap's own
            // format.
            this.pixelFormat = gdipBitmapData.PixelFormat.GetImagingPixelFormat();

            if (!this.pixelFormat.TryGetBitsPerPixel(out int bitsPerPixel))
            {
                throw new UnsupportedPixelFormatException();
            }

            // Rounding up to whole bytes and back detects sub-byte formats: 24 bpp gives 3 bytes
            // and 24 again, while 1 bpp gives 8 and is rejected.
            int bitsPerPixelRounded = bitsPerPixel.BitsToBytesCeiling() * 8;

            if (bitsPerPixelRounded != bitsPerPixel)
            {
                throw new UnsupportedPixelFormatException();
            }

            // The size uses the locked width, height and stride, and the checked helper guards the
            // computation.
            this.bufferSize = BitmapUtil.GetBufferSizeChecked(gdipBitmapData.Width, gdipBitmapData.Height, gdipBitmapData.Stride, bitsPerPixel);
        }

        protected override void Dispose(bool disposing)
        {
            // Unlocking happens only on explicit disposal, and clearing gdipBitmap makes a second
            // Dispose skip UnlockBits.
            if (disposing && this.gdipBitmap is not null)
            {
                this.gdipBitmap.UnlockBits(this.gdipBitmapData!);
                this.gdipBitmapData = new BitmapData(); // to avoid null-pointer potential warning, and because freed things should not be used anyway
                this.gdipBitmap = null;
            }

            // The owner reference is released on both disposal paths.
            DisposableUtil.Free(ref this.ownerRef);

            base.Dispose(disposing);
        }

        private readonly uint bufferSize;
        public uint BufferSize => this.bufferSize;

        /// <summary>
        /// The pointer is valid only until Dispose unlocks the bits.
        /// </summary>
        public unsafe void* Buffer => this.gdipBitmapData!.Scan0.ToPointer();

        private readonly PixelFormat pixelFormat;
        public PixelFormat PixelFormat => this.pixelFormat;

        public SizeInt32 Size => new SizeInt32(this.gdipBitmapData!.Width, this.gdipBitmapData.Height);

        public int BufferStride => this.gdipBitmapData!.Stride;
    }
}
