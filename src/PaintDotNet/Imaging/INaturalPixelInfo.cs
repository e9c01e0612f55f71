/*
 * Extends the pixel description with the whole number of bytes each pixel occupies.
 */
namespace PaintDotNet.Imaging;

public interface INaturalPixelInfo : IPixelInfo
{
    public int BytesPerPixel { get; }
}
