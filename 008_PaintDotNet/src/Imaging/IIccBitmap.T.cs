using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

/// <summary>
/// This is the typed ICC bitmap wrapper. It exposes both the typed and the untyped Lock, and both
/// check disposal before forwarding.
/// </summary>
internal interface IIccBitmap<TPixel>
    : IIccBitmapSource, IBitmap<TPixel>, IBitmap, IBitmapSource
    where TPixel : unmanaged, INaturalPixelInfo
{
}
