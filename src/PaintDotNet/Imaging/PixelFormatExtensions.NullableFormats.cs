/*
 * Wraps the out-parameter TryGet lookups so callers get the found format, or null when the lookup
 * fails.
 */
namespace PaintDotNet.Imaging;

internal static partial class PixelFormatExtensions
{
    internal static PixelFormat? TryGetAlphaChannelFormat(this in PixelFormat format)
    {
        return format.TryGetAlphaChannelFormat(out PixelFormat alphaChannelFormat) ? alphaChannelFormat : null;
    }

    internal static PixelFormat? TryGetColorChannelGrayFormat(this in PixelFormat format)
    {
        return format.TryGetColorChannelGrayFormat(out PixelFormat grayFormat) ? grayFormat : null;
    }
}
