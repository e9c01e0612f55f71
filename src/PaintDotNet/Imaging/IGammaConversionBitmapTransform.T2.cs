
namespace PaintDotNet.Imaging;

// Members as forwarded by IGammaConversionBitmapTransformProxy.cs.
internal interface IGammaConversionBitmapTransform<TPixelSource, TPixelDst>
    : IGammaConversionBitmapTransform, IBitmapSourceTransform<TPixelSource>, IBitmapSourceTransform, IIccBitmapSource, IBitmapSource
    where TPixelSource : unmanaged, INaturalPixelInfo
    where TPixelDst : unmanaged, INaturalPixelInfo
{
}
