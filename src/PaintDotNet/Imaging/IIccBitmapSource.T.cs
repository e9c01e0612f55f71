
namespace PaintDotNet.Imaging;

// Members as forwarded by IIccBitmapSourceProxy.2.cs.
internal interface IIccBitmapSource<TPixel>
    : IIccBitmapSource, IBitmapSource<TPixel>, IBitmapSource
    where TPixel : unmanaged, INaturalPixelInfo
{
}
