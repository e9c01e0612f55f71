/*
 * Maps Exif value types to their per-element byte size. It also tells whether a value of a given
 * type and element count fits in the offset field. Unknown types have size 0 and never fit.
 */
using System;
using System.Text;

namespace PaintDotNet.Imaging;

internal static class ExifValueTypeUtil
{
    public static int GetSizeInBytes(ExifValueType type)
    {
        return type switch
        {
            ExifValueType.Byte or
            ExifValueType.Ascii or
            ExifValueType.SByte or
            ExifValueType.Undefined => 1,

            ExifValueType.Short or
            ExifValueType.SShort => 2,

            ExifValueType.Long or
            ExifValueType.SLong or
            ExifValueType.Float or
            ExifValueType.Ifd => 4,

            ExifValueType.Rational or
            ExifValueType.SRational or
            ExifValueType.Double => 8,

            _ => 0
        };
    }

    /// <summary>
    /// Each listed case allows up to 4 bytes in total; for example, 2 Shorts (4 bytes) fit but 3 do
    /// not. Rational, SRational and Double fall to the default and never fit, even with a count of
    /// 1.
    /// </summary>
    public static bool ValueFitsInOffsetField(ExifValueType type, uint count)
    {
        // Check if the value fits in the offset field
        return type switch
        {
            ExifValueType.Byte or
            ExifValueType.Ascii or
            ExifValueType.SByte or
            ExifValueType.Undefined => count <= 4,

            ExifValueType.Short or
            ExifValueType.SShort => count <= 2,

            ExifValueType.Long or
            ExifValueType.SLong or
            ExifValueType.Float or
            ExifValueType.Ifd => count <= 1,

            _ => false
        };
    }
}
