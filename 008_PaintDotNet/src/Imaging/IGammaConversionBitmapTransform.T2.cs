
namespace PaintDotNet.Imaging;

/// <summary>
/// Wraps a gamma-conversion transform so that every member first checks that this wrapper has not
/// been disposed, then forwards to the wrapped object. A disposed wrapper therefore never reaches
/// the inner transform.
/// </summary>
internal interface IGammaConversionBitmapTransform<TPixelSource, TPixelDst>
    : IGammaConversionBitmapTransform, IBitmapSourceTransform<TPixelSource>, IBitmapSourceTransform, IIccBitmapSource, IBitmapSource
    where TPixelSource : unmanaged, INaturalPixelInfo
    where TPixelDst : unmanaged, INaturalPixelInfo
{
}
