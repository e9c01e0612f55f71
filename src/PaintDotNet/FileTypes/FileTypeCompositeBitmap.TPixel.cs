/*
 * A bitmap source whose profile is required: the constructor hands the profile's color context to
 * the base, and ColorProfile goes through NotNull when the base built none.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

internal sealed class FileTypeCompositeBitmap<TPixel>
    : FileTypeBitmapSource<TPixel>, IFileTypeCompositeBitmap<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    public FileTypeCompositeBitmap(
        IBitmapSource<TPixel> source,
        IColorProfile? colorProfile)
        : base(source, colorProfile.GetColorContextNoAddRef())
    {
    }

    public new IColorProfile ColorProfile => base.ColorProfile.NotNull();
}
