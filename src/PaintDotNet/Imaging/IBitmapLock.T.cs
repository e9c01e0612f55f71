
namespace PaintDotNet.Imaging;

// Members as forwarded by IBitmapLockProxy.cs.
public interface IBitmapLock<TPixel>
    : IBitmapLock
    where TPixel : unmanaged, INaturalPixelInfo
{
    unsafe TPixel* Buffer { get; }
}
