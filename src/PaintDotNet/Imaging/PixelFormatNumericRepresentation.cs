/*
 * Numeric encoding of pixel channels; FloatingPoint aliases Float.
 */
namespace PaintDotNet.Imaging;

public enum PixelFormatNumericRepresentation
{
    Unspecified,
    Indexed,
    UnsignedInteger,
    SignedInteger,
    Fixed,
    Float,
    FloatingPoint = Float
}
