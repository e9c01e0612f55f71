/*
 * Gives the byte size of one component of each EXIF value type and says whether a given count of
 * components fits in the 4-byte value field of an IFD entry. Types not matched size as 0 and never
 * fit.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Data;

internal static class ExifValueTypeUtil
{
    public static int GetSizeInBytes(this ExifValueType type)
    {
        return type switch
        {
            ExifValueType.Byte or ExifValueType.Ascii or ExifValueType.SByte or ExifValueType.Undefined => 1,
            ExifValueType.Short or ExifValueType.SShort => 2,
            ExifValueType.Long or ExifValueType.SLong or ExifValueType.Float or ExifValueType.Ifd => 4,
            ExifValueType.Rational or ExifValueType.SRational or ExifValueType.Double => 8,
            _ => 0,
        };
    }

    /// <summary>
    /// The limit is 4 bytes total: 3 Shorts take 6 bytes and return false, 2 take 4 and return
    /// true, while 8-byte types never fit.
    /// </summary>
    public static bool ValueFitsInOffsetField(this ExifValueType type, uint count)
    {
        return type switch
        {
            ExifValueType.Byte or ExifValueType.Ascii or ExifValueType.SByte or ExifValueType.Undefined => count <= 4,
            ExifValueType.Short or ExifValueType.SShort => count <= 2,
            ExifValueType.Long or ExifValueType.SLong or ExifValueType.Float or ExifValueType.Ifd => count <= 1,
            _ => false,
        };
    }
}
