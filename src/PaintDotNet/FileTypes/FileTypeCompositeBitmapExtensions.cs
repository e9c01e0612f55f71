/*
 * Turns a composite bitmap back into an ICC bitmap source paired with the composite's profile, in
 * untyped and typed forms.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

internal static class FileTypeCompositeBitmapExtensions
{
    public static IIccBitmapSource AsIccBitmapSource(this IFileTypeCompositeBitmap source)
        => IccBitmapSource.Create(source, source.ColorProfile);
    public static IIccBitmapSource<TPixel> AsIccBitmapSource<TPixel>(this IFileTypeCompositeBitmap<TPixel> source)
        where TPixel : unmanaged, INaturalPixelInfo
        => IccBitmapSource.Create<TPixel>(source, source.ColorProfile);
}
