/*
 * Maps each BufferPrecision value to the byte size of one component and to whether that component
 * is stored as an unsigned integer or a float. Any value outside the five listed throws an
 * invalid-enum exception.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Direct2D1;

public static class BufferPrecisionExtensions
{
    /// <summary>
    /// For example, Float16 falls in the second arm and yields 2, while both 8-bit variants yield 1
    /// and Float32 yields 4.
    /// </summary>
    public static int GetComponentSize(this BufferPrecision precision)
        => precision switch
        {
            BufferPrecision.UInt8Normalized
            or BufferPrecision.UInt8NormalizedSrgb
                => 1,

            BufferPrecision.UInt16Normalized
            or BufferPrecision.Float16
                => 2,

            BufferPrecision.Float32
                => 4,

            _ => throw ExceptionUtil.InvalidEnumArgumentException(precision),
        };

    /// <summary>
    /// The sRGB 8-bit variant is still reported as an unsigned integer, just like the plain 8-bit
    /// one.
    /// </summary>
    internal static PixelFormatNumericRepresentation GetNumericRepresentation(this BufferPrecision precision)
        => precision switch
        {
            BufferPrecision.UInt8Normalized 
                => PixelFormatNumericRepresentation.UnsignedInteger,

            BufferPrecision.UInt8NormalizedSrgb 
                => PixelFormatNumericRepresentation.UnsignedInteger,

            BufferPrecision.UInt16Normalized 
                => PixelFormatNumericRepresentation.UnsignedInteger,

            BufferPrecision.Float16
                => PixelFormatNumericRepresentation.Float,

            BufferPrecision.Float32
                => PixelFormatNumericRepresentation.Float,

            _ => throw ExceptionUtil.InvalidEnumArgumentException(precision),
        };
}
