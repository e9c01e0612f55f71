using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

// Members as forwarded by IIccBitmapProxy.2.cs.
internal interface IIccBitmap<TPixel>
    : IIccBitmap, IIccBitmapSource<TPixel>, IIccBitmapSource, IBitmap<TPixel>, IBitmap, IBitmapSource
    where TPixel : unmanaged, INaturalPixelInfo
{
}
