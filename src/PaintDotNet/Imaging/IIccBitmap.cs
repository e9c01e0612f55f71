using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

// Members as forwarded by IIccBitmapProxy.cs.
internal interface IIccBitmap
    : IIccBitmapSource, IBitmap, IBitmapSource
{
}
