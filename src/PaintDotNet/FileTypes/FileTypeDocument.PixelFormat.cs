using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

partial class FileTypeDocument<TPixel>
{
    /// <summary>
    /// Every layer of the document has the pixel type TPixel, so this is its format.
    /// </summary>
    public PixelFormat PixelFormat => default(TPixel).PixelFormat;
}
