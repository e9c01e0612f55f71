/*
 * Lets callers pass a color profile instead of a color context: the profile is resolved through
 * the drawing context's resource cache, then the overload taking a context is called.
 */
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;

namespace PaintDotNet.Direct2D1
{
    internal static partial class DrawingContextExtensions
    {
        public static IBitmapImage CreateImageFromBitmap(
            this IDrawingContext dc,
            IBitmapSource bitmap,
            IColorProfile bitmapColorProfile,
            BufferPrecision precision,
            BitmapImageOptions options = BitmapImageOptions.Default)
        {
            // The null-forgiving operator only silences nullable analysis; no null check happens
            // here.
            var colorContext = dc.SafeGetCachedOrCreateResource(bitmapColorProfile)!;
            return dc.CreateImageFromBitmap(bitmap, colorContext, precision, options);
        }
    }
}
