/*
 * Converts an IBitmapSource into a new GDI+ Bitmap of the same size and pixel format. It creates
 * the bitmap, locks all its pixels for read-write in their native format, and has the source write
 * straight into the locked buffer. It unlocks in a finally block before returning the bitmap.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using GdipPixelFormat = System.Drawing.Imaging.PixelFormat;
using WPixelFormat = PaintDotNet.Imaging.PixelFormat;
using Bitmap = System.Drawing.Bitmap;

namespace PaintDotNet.Drawing
{
    public static class BitmapSourceExtensions
    {
        public static unsafe Bitmap ToGdipBitmap(this IBitmapSource source)
        {
            // Create a GDI+ bitmap with exactly the same pixel format as the source
            SizeInt32 size = source.Size;
            WPixelFormat wPixelFormat = source.PixelFormat;
            // Bits per pixel come from the source format and are needed below to size the copy
            // buffer.
            int bitsPerPixel = wPixelFormat.GetBitsPerPixel();
            WPixelFormat sourcePixelFormat = source.PixelFormat;
            GdipPixelFormat gdipPixelFormat = sourcePixelFormat.GetGdipPixelFormat();
            Bitmap bitmap = new Bitmap(size.Width, size.Height, gdipPixelFormat);

            // Grab its pixels without any point of conversion
            BitmapData gdipLockData = bitmap.LockBits(
                new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                ImageLockMode.ReadWrite,
                bitmap.PixelFormat);

            // Use CopyPixels() to transfer the pixels into the GDI+ bitmap
            try
            {
                IBitmapSource source2 = source;
                IntPtr scan0 = gdipLockData.Scan0;
                int stride = gdipLockData.Stride;
                // The byte count is derived from the locked width, height, stride and bits per
                // pixel, so CopyPixels knows how much scan0 can receive.
                uint bufferSize = BitmapUtil.GetBufferSize32(gdipLockData.Width, gdipLockData.Height, gdipLockData.Stride, bitsPerPixel);
                // A null rectangle asks for the full source area.
                RectInt32? rect = null;

                source2.CopyPixels((void*)scan0, stride, bufferSize, ref rect);
            }
            finally
            {
                // Unlocking in finally releases the lock even if CopyPixels throws; the caller
                // owns the returned bitmap.
                bitmap.UnlockBits(gdipLockData);
            }

            return bitmap;
        }
    }
}
