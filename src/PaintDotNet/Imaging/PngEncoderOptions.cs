using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging;

/// <summary>
/// Provides PNG encode options.
/// </summary>
/// <seealso href="https://www.w3.org/TR/PNG-Encoders.html"/>
public static class PngEncoderOptions
{
    /// <summary>
    /// Whether or not Interlacing is enabled.
    /// </summary>
    /// <remarks>
    /// <see langword="true"/> for enabled, <see langword="false"/> for disabled.
    /// </remarks>
    public static PropertyBagKey<bool> InterlaceOption { get; } = PropertyBagKey.Create<bool>("InterlaceOption");

    /// <summary>
    /// The filter applied to each row of pixel data before compression.
    /// </summary>
    public static PropertyBagKey<PngFilterOption> FilterOption { get; }
        = PropertyBagKey.Create<PngFilterOption, byte, EnumToByteStructConverter<PngFilterOption>>("FilterOption", default);
}
