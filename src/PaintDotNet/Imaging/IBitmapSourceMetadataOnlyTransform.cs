using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

// A marker: the members that IBitmapSourceMetadataOnlyTransformProxy.cs forwards are those of
// IBitmapSourceTransform and IBitmapSource.
internal interface IBitmapSourceMetadataOnlyTransform
    : IBitmapSource, IBitmapSourceTransform
{
}
