using PaintDotNet.Imaging;
using System.Drawing;
using Bitmap = System.Drawing.Bitmap;

namespace PaintDotNet.Drawing
{
    internal static class BitmapLockGdipExtensions
    {
        /// <summary>
        /// A GDI+ bitmap over the locked pixels, with no copy: it reads and writes the lock's
        /// buffer, so it must be disposed before the lock is.
        /// </summary>
        public static unsafe Bitmap CreateAliasedGdipBitmap(this IBitmapLock<ColorBgra32> bitmapLock)
        {
            Validate.IsNotNull(bitmapLock, nameof(bitmapLock));
            return new Bitmap(
                bitmapLock.Size.Width,
                bitmapLock.Size.Height,
                bitmapLock.BufferStride,
                System.Drawing.Imaging.PixelFormat.Format32bppArgb,
                (nint)((IBitmapLock)bitmapLock).Buffer);
        }
    }
}
