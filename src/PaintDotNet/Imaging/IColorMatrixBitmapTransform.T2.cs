
/*
 * Adds no members; it joins the untyped interfaces to a transform typed by its input pixel type.
 */
namespace PaintDotNet.Imaging;

internal interface IColorMatrixBitmapTransform<TPixelIn, TPixelOut>
    : IColorMatrixBitmapTransform, IBitmapSourceTransform<TPixelIn>, IBitmapSourceTransform, IBitmapSource
    where TPixelIn : unmanaged, INaturalPixelInfo
    where TPixelOut : unmanaged, INaturalPixelInfo
{
}
