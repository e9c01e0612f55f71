using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

/// <summary>
/// Hands out new locked bitmaps in memory, of a pixel format known at run time or of a pixel type;
/// <c>BitmapAllocator</c> forwards its static calls to one of these.
/// </summary>
internal interface IBitmapAllocator
{
    /// <exception cref="UnsupportedPixelFormatException">
    /// The allocator has no pixel type for <paramref name="pixelFormat"/>.
    /// </exception>
    ILockedBitmap Allocate(SizeInt32 size, in PixelFormat pixelFormat, BitmapAllocationOptions options);

    ILockedBitmap<TPixel> Allocate<TPixel>(SizeInt32 size, BitmapAllocationOptions options = default)
        where TPixel : unmanaged, INaturalPixelInfo;
}
