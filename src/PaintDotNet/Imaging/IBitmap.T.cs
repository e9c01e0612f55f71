using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

/// <summary>
/// Represents an image as a rectangular grid of pixels.
/// </summary>
public interface IBitmap<TPixel>
    : IBitmap, IBitmapSource, IBitmapSource<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    IBitmapLock<TPixel> Lock(RectInt32 rect, BitmapLockOptions lockOptions);
}
