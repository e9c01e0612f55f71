/*
 * Pairs a pixel-typed GDI+ bitmap adapter with an extension method that wraps a System.Drawing
 * Bitmap as an IBitmap. The typed Lock calls the untyped base Lock and casts its result to the
 * typed lock interface.
 */
using System.Drawing;
using System.Drawing.Imaging;
using Bitmap = System.Drawing.Bitmap;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Drawing
{
    internal sealed partial class GdipBitmapAdapter<TPixel>
        : GdipBitmapAdapter,
          IBitmap<TPixel>
        where TPixel: unmanaged, INaturalPixelInfo
    {
        public new IBitmapLock<TPixel> Lock(RectInt32 rect, BitmapLockOptions lockOptions)
        {
            // The cast throws InvalidCastException if the base returns a lock that does not
            // implement IBitmapLock<TPixel>.
            return (IBitmapLock<TPixel>)base.Lock(rect, lockOptions);
        }
    }

    internal static class GdipBitmapExtensions
    {
        /// <summary>
        /// Gets an IBitmap that wraps this GDI+ bitmap.
        /// </summary>
        public static IBitmap CreateAliasedImagingBitmap(this Bitmap gdipBitmap) => new GdipBitmapAdapter(gdipBitmap);
    }
}
