
namespace PaintDotNet.Imaging;

// Members as forwarded by IBitmapSourceProxy.cs.
public interface IBitmapSource<TPixel>
    : IBitmapSource
    where TPixel : unmanaged, INaturalPixelInfo
{
}
