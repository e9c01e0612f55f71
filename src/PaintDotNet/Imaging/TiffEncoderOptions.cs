/*
 * Typed property-bag keys for TIFF encoder settings. The compression-method key stores its enum as
 * a byte through a converter.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging;

public static class TiffEncoderOptions
{
    public static PropertyBagKey<float> CompressionQuality { get; } = PropertyBagKey.Create<float>(nameof(CompressionQuality));

    public static PropertyBagKey<TiffCompressionOption> TiffCompressionMethod { get; } = PropertyBagKey.Create<TiffCompressionOption, byte, EnumToByteStructConverter<TiffCompressionOption>>(nameof(TiffCompressionMethod), default);
}
