
namespace PaintDotNet.Imaging;

/// <summary>
/// This is the typed variant of the ICC source wrapper. It forwards the same members after a
/// disposal check.
/// </summary>
internal interface IIccBitmapSource<TPixel>
    : IIccBitmapSource, IBitmapSource
    where TPixel : unmanaged, INaturalPixelInfo
{
}
