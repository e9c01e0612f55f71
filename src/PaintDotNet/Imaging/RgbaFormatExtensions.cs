/*
 * Maps each of the four RGBA pixel formats to its channel order, its premultiplied flag, and its
 * premultiplied or straight counterpart. Every method throws through ExceptionUtil for any value
 * outside those four formats.
 */
namespace PaintDotNet.Imaging;

internal static class RgbaFormatExtensions
{
    /// <summary>
    /// A premultiplied format keeps the channel order of its straight form, so Pbgra and Bgra both
    /// give Bgr.
    /// </summary>
    public static RgbComponentOrder GetComponentOrder(this RgbaFormat format) => format switch
    {
        RgbaFormat.Bgra => RgbComponentOrder.Bgr,
        RgbaFormat.Pbgra => RgbComponentOrder.Bgr,
        RgbaFormat.Rgba => RgbComponentOrder.Rgb,
        RgbaFormat.Prgba => RgbComponentOrder.Rgb,
        RgbaFormat _ => throw ExceptionUtil.InvalidEnumArgumentException(format),
    };

    public static bool IsPremultiplied(this RgbaFormat format) => format switch
    {
        RgbaFormat.Bgra => false,
        RgbaFormat.Pbgra => true,
        RgbaFormat.Rgba => false,
        RgbaFormat.Prgba => true,
        _ => throw ExceptionUtil.InvalidEnumArgumentException(format),
    };

    /// <summary>
    /// A format that is already premultiplied maps to itself: Bgra gives Pbgra, and Pbgra stays
    /// Pbgra.
    /// </summary>
    public static RgbaFormat AsPremultiplied(this RgbaFormat format) => format switch
    {
        RgbaFormat.Bgra => RgbaFormat.Pbgra,
        RgbaFormat.Pbgra => RgbaFormat.Pbgra,
        RgbaFormat.Rgba => RgbaFormat.Prgba,
        RgbaFormat.Prgba => RgbaFormat.Prgba,
        _ => throw ExceptionUtil.InvalidEnumArgumentException(format),
    };

    /// <summary>
    /// This is the inverse of AsPremultiplied, so AsStraight(AsPremultiplied(f)) gives the straight
    /// form of f.
    /// </summary>
    public static RgbaFormat AsStraight(this RgbaFormat format) => format switch
    {
        RgbaFormat.Bgra => RgbaFormat.Bgra,
        RgbaFormat.Pbgra => RgbaFormat.Bgra,
        RgbaFormat.Rgba => RgbaFormat.Rgba,
        RgbaFormat.Prgba => RgbaFormat.Rgba,
        _ => throw ExceptionUtil.InvalidEnumArgumentException(format),
    };
}
