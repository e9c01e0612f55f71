namespace PaintDotNet.Imaging;

/// <summary>
/// The field type of an EXIF (TIFF) directory entry, as stored in its 16-bit type field.
/// </summary>
public enum ExifValueType : ushort
{
    /// <summary>8-bit unsigned integer.</summary>
    Byte = 1,

    /// <summary>8-bit characters, terminated by a zero byte.</summary>
    Ascii = 2,

    /// <summary>16-bit unsigned integer.</summary>
    Short = 3,

    /// <summary>32-bit unsigned integer.</summary>
    Long = 4,

    /// <summary>Two Longs: numerator, then denominator.</summary>
    Rational = 5,

    /// <summary>8-bit signed integer.</summary>
    SByte = 6,

    /// <summary>8-bit bytes whose meaning the tag defines.</summary>
    Undefined = 7,

    /// <summary>16-bit signed integer.</summary>
    SShort = 8,

    /// <summary>32-bit signed integer.</summary>
    SLong = 9,

    /// <summary>Two SLongs: numerator, then denominator.</summary>
    SRational = 10,

    /// <summary>32-bit IEEE floating point.</summary>
    Float = 11,

    /// <summary>64-bit IEEE floating point.</summary>
    Double = 12,

    /// <summary>32-bit offset of a sub-directory.</summary>
    Ifd = 13
}
