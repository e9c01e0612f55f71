/*
 * Minimal pixel description: bit depth and format identity.
 */
namespace PaintDotNet.Imaging;

public interface IPixelInfo
{
    int BitsPerPixel { get; }
    PixelFormat PixelFormat { get; }
}
