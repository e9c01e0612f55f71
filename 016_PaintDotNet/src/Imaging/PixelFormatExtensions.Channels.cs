using System.Collections.Generic;

namespace PaintDotNet.Imaging;

internal static partial class PixelFormatExtensions
{
    // The alpha-only format of the same component type (8-bit, 16-bit, half or float) for each
    // format with an alpha channel.
    private static readonly Dictionary<PixelFormat, PixelFormat> alphaChannelFormats = new()
    {
        [PixelFormats.Alpha8] = PixelFormats.Alpha8,
        [PixelFormats.Bgra32] = PixelFormats.Alpha8,
        [PixelFormats.Pbgra32] = PixelFormats.Alpha8,
        [PixelFormats.Rgba32] = PixelFormats.Alpha8,
        [PixelFormats.Prgba32] = PixelFormats.Alpha8,
        [PixelFormats.Alpha16] = PixelFormats.Alpha16,
        [PixelFormats.Bgra64] = PixelFormats.Alpha16,
        [PixelFormats.Pbgra64] = PixelFormats.Alpha16,
        [PixelFormats.Rgba64] = PixelFormats.Alpha16,
        [PixelFormats.Prgba64] = PixelFormats.Alpha16,
        [PixelFormats.Alpha16Half] = PixelFormats.Alpha16Half,
        [PixelFormats.Rgba64Half] = PixelFormats.Alpha16Half,
        [PixelFormats.Prgba64Half] = PixelFormats.Alpha16Half,
        [PixelFormats.Alpha32Float] = PixelFormats.Alpha32Float,
        [PixelFormats.Rgba128Float] = PixelFormats.Alpha32Float,
        [PixelFormats.Prgba128Float] = PixelFormats.Alpha32Float,
    };

    // The gray format of the same component type for each format with color (or gray) channels.
    private static readonly Dictionary<PixelFormat, PixelFormat> colorChannelGrayFormats = new()
    {
        [PixelFormats.Gray8] = PixelFormats.Gray8,
        [PixelFormats.Bgr24] = PixelFormats.Gray8,
        [PixelFormats.Rgb24] = PixelFormats.Gray8,
        [PixelFormats.Bgr32] = PixelFormats.Gray8,
        [PixelFormats.Rgb32] = PixelFormats.Gray8,
        [PixelFormats.Bgra32] = PixelFormats.Gray8,
        [PixelFormats.Pbgra32] = PixelFormats.Gray8,
        [PixelFormats.Rgba32] = PixelFormats.Gray8,
        [PixelFormats.Prgba32] = PixelFormats.Gray8,
        [PixelFormats.Gray16] = PixelFormats.Gray16,
        [PixelFormats.Bgr48] = PixelFormats.Gray16,
        [PixelFormats.Rgb48] = PixelFormats.Gray16,
        [PixelFormats.Rgb64] = PixelFormats.Gray16,
        [PixelFormats.Bgra64] = PixelFormats.Gray16,
        [PixelFormats.Pbgra64] = PixelFormats.Gray16,
        [PixelFormats.Rgba64] = PixelFormats.Gray16,
        [PixelFormats.Prgba64] = PixelFormats.Gray16,
        [PixelFormats.Gray16Half] = PixelFormats.Gray16Half,
        [PixelFormats.Rgb48Half] = PixelFormats.Gray16Half,
        [PixelFormats.Rgb64Half] = PixelFormats.Gray16Half,
        [PixelFormats.Rgba64Half] = PixelFormats.Gray16Half,
        [PixelFormats.Prgba64Half] = PixelFormats.Gray16Half,
        [PixelFormats.Gray32Float] = PixelFormats.Gray32Float,
        [PixelFormats.Rgb96Float] = PixelFormats.Gray32Float,
        [PixelFormats.Rgb128Float] = PixelFormats.Gray32Float,
        [PixelFormats.Rgba128Float] = PixelFormats.Gray32Float,
        [PixelFormats.Prgba128Float] = PixelFormats.Gray32Float,
    };

    internal static bool TryGetAlphaChannelFormat(this in PixelFormat format, out PixelFormat alphaChannelFormat)
    {
        return alphaChannelFormats.TryGetValue(format, out alphaChannelFormat);
    }

    internal static bool TryGetColorChannelGrayFormat(this in PixelFormat format, out PixelFormat grayFormat)
    {
        return colorChannelGrayFormats.TryGetValue(format, out grayFormat);
    }
}
