using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

public static partial class ReadOnlyFileTypeDocumentExtensions
{
    /// <summary>
    /// The composite in TPixel's pixel format; the composite bitmap made for a pixel format is typed
    /// with that format's pixel type.
    /// </summary>
    public static IFileTypeCompositeBitmap<TPixel> GetCompositeBitmap<TPixel>(this IReadOnlyFileTypeDocument document)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        Validate.IsNotNull(document);
        return (IFileTypeCompositeBitmap<TPixel>)document.GetCompositeBitmap(default(TPixel).PixelFormat);
    }
}
