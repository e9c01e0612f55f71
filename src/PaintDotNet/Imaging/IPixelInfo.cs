/*
 * Describes a pixel layout: bit size, channel count, format, numeric representation and whether it
 * supports transparency.
 */
namespace PaintDotNet.Imaging;

public interface IPixelInfo : IInternalImpl
{
    int BitsPerPixel { get; }
    int ChannelCount { get; }
    PixelFormat PixelFormat { get; }
    PixelFormatNumericRepresentation NumericRepresentation { get; }
    bool SupportsTransparency { get; }
}
