namespace PaintDotNet.Imaging;

internal static partial class PixelFormatExtensions
{
    /// <summary>
    /// The RGBA layout (Bgra, Pbgra, Rgba, Prgba) of a format whose pixel type is one of the
    /// four-channel RGBA types; false for any other format.
    /// </summary>
    internal static bool TryGetRgbaFormat(this in PixelFormat format, out RgbaFormat rgbaFormat)
    {
        if (PixelFormats.TryInvoke(GetRgbaFormatFunc.Instance, in format, default(object?), out RgbaFormat? result) &&
            result is RgbaFormat value)
        {
            rgbaFormat = value;
            return true;
        }

        rgbaFormat = default;
        return false;
    }

    /// <summary>
    /// Whether the format has a pixel type of its own (one the typed code paths can dispatch to).
    /// </summary>
    internal static bool IsSupported(this in PixelFormat format)
    {
        return PixelFormats.TryInvoke(GetRgbaFormatFunc.Instance, in format, default(object?), out RgbaFormat? _);
    }

    private sealed class GetRgbaFormatFunc
        : IPixelFormatFunc<object?, RgbaFormat?>
    {
        public static GetRgbaFormatFunc Instance { get; } = new();

        public RgbaFormat? Invoke<TPixel>(in object? context)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return default(TPixel) is IRgbaPixelInfo rgbaPixelInfo ? rgbaPixelInfo.RgbaFormat : null;
        }
    }
}
