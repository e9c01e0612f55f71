using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

partial class FileTypeDocument<TPixel>
{
    /// <summary>
    /// The layers are composited in linear float; the composite comes out in the document's
    /// profile, linearized when the requested format is linear by default, and is then converted
    /// to the requested format. Only the five RGBA target formats are produced; any other format
    /// throws UnsupportedPixelFormatException, so callers retry with its target RGBA format.
    /// </summary>
    public IFileTypeCompositeBitmap GetCompositeBitmap(in PixelFormat pixelFormat)
    {
        if (!ColorManagementHelpers.TryGetTargetRgbaFormat(in pixelFormat, out PixelFormat targetFormat)
            || targetFormat != pixelFormat)
        {
            throw new UnsupportedPixelFormatException(pixelFormat.GetName());
        }

        using ICompositeBitmapSource<ColorRgba128Float> composite = CreateCompositeBitmap(
            GammaMode.Linear,
            pixelFormat.GetDefaultGammaMode());

        if (pixelFormat == PixelFormats.Rgba128Float)
        {
            return FileTypeCompositeBitmap.Create(composite);
        }

        using IBitmapSource converted = composite.CreateColorTransformer(
            composite.ColorProfile,
            composite.ColorProfile,
            in pixelFormat);

        return FileTypeCompositeBitmap.Create(converted, composite.ColorProfile);
    }
}
