
namespace PaintDotNet.Imaging;

// Members as forwarded by IBitmapSourceProxy.cs.
public partial interface IBitmapSource<TPixel>
    : IBitmapSource
    where TPixel : unmanaged, INaturalPixelInfo
{
}
