/*
 * Typed property-bag keys name the JPEG encoder settings, each created once in a static
 * initializer. The enum settings are declared with a byte representation and an enum-to-byte
 * converter. Image quality is a float and the APP0 suppression flag is a bool.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging;

public static class JpegEncoderOptions
{
    public static PropertyBagKey<BitmapTransformOptions> BitmapTransform { get; } =
        PropertyBagKey.Create<BitmapTransformOptions, byte, EnumToByteStructConverter<BitmapTransformOptions>>(nameof(BitmapTransform));

    public static PropertyBagKey<float> ImageQuality { get; } =
        PropertyBagKey.Create<float>(nameof(ImageQuality));

    public static PropertyBagKey<JpegYCrCbSubsamplingOption> JpegYCrCbSubsampling { get; } =
        PropertyBagKey.Create<JpegYCrCbSubsamplingOption, byte, EnumToByteStructConverter<JpegYCrCbSubsamplingOption>>(nameof(JpegYCrCbSubsampling));

    public static PropertyBagKey<bool> SuppressApp0 { get; } =
        PropertyBagKey.Create<bool, bool>(nameof(SuppressApp0));
}
