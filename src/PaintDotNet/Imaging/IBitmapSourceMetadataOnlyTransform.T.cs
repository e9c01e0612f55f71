/*
 * Narrows a transform's Source to IBitmapSource<TPixel>; the default IBitmapSourceTransform.Source
 * returns that same object, so both views always agree.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

// Members as forwarded by IBitmapSourceMetadataOnlyTransformProxyFactoryTPixel.cs.
internal interface IBitmapSourceMetadataOnlyTransform<TPixel>
    : IBitmapSourceTransform, IBitmapSource
    where TPixel : unmanaged, INaturalPixelInfo
{
    new IBitmapSource<TPixel> Source { get; }

    IBitmapSource IBitmapSourceTransform.Source => Source;
}
