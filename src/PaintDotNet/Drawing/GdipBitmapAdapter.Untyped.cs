/*
 * Wraps a System.Drawing Bitmap behind the IBitmap interface, translating its GDI+ pixel format
 * into the imaging pixel format once at construction. Lock maps the lock option to a GDI+ lock
 * mode, calls LockBits in the bitmap's own pixel format, and hands the result to the overridable
 * CreateLockAdapter. CopyPixels reads through that same Lock path and copies the locked region row
 * by row into a caller-supplied buffer with its own stride. Resolution cannot be set, CopyPalette
 * yields null, and SetPalette throws.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using Bitmap = System.Drawing.Bitmap;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PixelFormat = PaintDotNet.Imaging.PixelFormat;

namespace PaintDotNet.Drawing
{
    internal partial class GdipBitmapAdapter
        : RefTrackedObject,
          IBitmap
    {
        private Bitmap? gdipBitmap;

        public GdipBitmapAdapter(Bitmap gdipBitmap)
        {
            Validate.IsNotNull(gdipBitmap, nameof(gdipBitmap));

            this.gdipBitmap = gdipBitmap;

            System.Drawing.Imaging.PixelFormat gdipPixelFormat = this.gdipBitmap.PixelFormat;
            // The translated format is stored in a readonly field, so the PixelFormat property
            // never queries the bitmap again.
            this.pixelFormat = gdipPixelFormat.GetImagingPixelFormat();
        }

        protected override void Dispose(bool disposing)
        {
            this.gdipBitmap = null;
            base.Dispose(disposing);
        }

        public Bitmap? GdipBitmap => this.gdipBitmap;

        public unsafe IBitmapLock Lock(RectInt32 rect, BitmapLockOptions lockOptions)
        {
            // Any value other than these three options throws before the bitmap is touched.
            ImageLockMode imageLockMode = lockOptions switch
            {
                BitmapLockOptions.Read => ImageLockMode.ReadOnly,
                BitmapLockOptions.Write => ImageLockMode.WriteOnly,
                BitmapLockOptions.ReadWrite => ImageLockMode.ReadWrite,
                _ => throw ExceptionUtil.InvalidEnumArgumentException(lockOptions, nameof(lockOptions)),
            };

            // Passing the bitmap's own format means GDI+ exposes the pixels as stored; the lock
            // stays held until the returned IBitmapLock is disposed.
            BitmapData gdipBitmapData = this.gdipBitmap!.LockBits((Rectangle)rect, imageLockMode, this.gdipBitmap!.PixelFormat);
            return this.CreateLockAdapter(this.gdipBitmap!, gdipBitmapData);
        }

        /// <summary>
        /// Subclasses can override this to return a derived lock adapter for the same locked data.
        /// </summary>
        protected virtual GdipBitmapLockAdapter CreateLockAdapter(Bitmap bitmap, BitmapData bitmapData)
        {
            return new GdipBitmapLockAdapter(this, bitmap, bitmapData);
        }

        public Vector2Double Resolution
        {
            get => new Vector2Double(this.gdipBitmap!.HorizontalResolution, this.gdipBitmap!.VerticalResolution);
            set => throw new NotSupportedException();
        }

        public IPalette? CopyPalette()
        {
            return null;
        }

        public void SetPalette(IPalette value)
        {
            throw new NotSupportedException();
        }

        public SizeInt32 Size => new SizeInt32(this.gdipBitmap!.Width, this.gdipBitmap!.Height);

        private readonly PixelFormat pixelFormat;
        public PixelFormat PixelFormat => this.pixelFormat;

        public unsafe void CopyPixels(
            void* pBuffer,
            int bufferStride,
            uint bufferSize,
            RectInt32? srcRect)
        {
            // A null rectangle means the whole bitmap.
            RectInt32 actualSrcRect = srcRect ?? new RectInt32(0, 0, this.gdipBitmap!.Width, this.gdipBitmap!.Height);

            if (!this.pixelFormat.TryGetBitsPerPixel( out int bitsPerPixel))
            {
                throw new UnsupportedPixelFormatException();
            }

            // Only formats that fill whole bytes are accepted, e.g. 32 bpp gives 4 == 4, while 4
            // bpp gives a ceiling of 1 but 4 / 8 == 0.
            if (bitsPerPixel.BitsToBytesCeiling() != bitsPerPixel / 8)
            {
                throw new UnsupportedPixelFormatException();
            }

            // The single-row size is the number of bytes copied per row, so padding between rows
            // in either buffer is never written.
            long rowByteCount = BitmapUtil.GetBufferSizeChecked(actualSrcRect.Width, 1, bufferStride, bitsPerPixel);
            long bufferByteCount = BitmapUtil.GetBufferSizeChecked(actualSrcRect.Width, actualSrcRect.Height, bufferStride, bitsPerPixel);

            // The size check happens before locking, so an undersized buffer throws without taking
            // a lock.
            if (bufferSize < (ulong)bufferByteCount)
            {
                throw new InsufficientBufferException();
            }

            // Locking only the requested rectangle makes the lock's buffer start at that
            // rectangle's first pixel; the using block releases the lock even if copying fails.
            using (IBitmapLock bitmapLock = this.Lock(actualSrcRect, BitmapLockOptions.Read))
            {
                int srcBufferStride = bitmapLock.BufferStride;

                byte* pSrcBuffer = (byte*)bitmapLock.Buffer;
                byte* pDstBuffer = (byte*)pBuffer;

                for (int y = 0; y < actualSrcRect.Height; ++y)
                {
                    // Widening to long keeps y times stride from overflowing int on tall or wide
                    // images.
                    byte* pSrcRow = pSrcBuffer + (y * (long)srcBufferStride);
                    byte* pDstRow = pDstBuffer + (y * (long)bufferStride);
                    BufferUtil.Copy(pDstRow, pSrcRow, rowByteCount);
                }
            }
        }
    }
}
