/*
 * Pixel info whose pixels occupy a whole number of bytes.
 */
namespace PaintDotNet.Imaging;

public interface INaturalPixelInfo
    : IPixelInfo
{
    int BytesPerPixel { get; }
}
