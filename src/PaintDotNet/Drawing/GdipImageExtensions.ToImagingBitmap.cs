using System.Drawing;
using PaintDotNet.Imaging;

namespace PaintDotNet.Drawing;

internal static partial class GdipImageExtensions
{
    /// <summary>
    /// Converts this instance to a new <see cref="IBitmap{TPixel}"/> with the pixel format of
    /// <typeparamref name="TPixel"/>, which must be one GDI+ can convert to (24-bit RGB, 32-bit
    /// RGB, premultiplied or straight BGRA).
    /// </summary>
    /// <remarks>
    /// The returned <see cref="IBitmap{TPixel}"/> does not share any state with this instance.
    /// </remarks>
    public static unsafe IBitmap<TPixel> ToImagingBitmap<TPixel>(this Image gdipImage)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        using var source = new GdipImageBitmapSourceAdapter(gdipImage, default(TPixel).PixelFormat);
        ILockedBitmap<TPixel> bitmap = BitmapAllocator.Allocate<TPixel>(source.Size);
        try
        {
            IBitmapLock bitmapLock = bitmap;
            source.CopyPixels(bitmapLock.Buffer, bitmapLock.BufferStride, checked((uint)bitmapLock.BufferSize), null);
        }
        catch
        {
            bitmap.Dispose();
            throw;
        }

        return bitmap;
    }
}
