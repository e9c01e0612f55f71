using PaintDotNet.Numerics;

namespace PaintDotNet.Imaging
{
    // The fields of the converters whose constructors, Dispose and OnCopyPixels stand in their own
    // files: the buffering source they read through (or the source reference they hold) and the
    // values their constructors keep.

    internal sealed partial class Alpha8ToWhiteBgra32FormatConverter
    {
        private CopyPixelsBufferingSource<ColorAlpha8> source;
    }

    internal sealed partial class Alpha32FloatToWhiteRgba128FloatFormatConverter
    {
        private CopyPixelsBufferingSource<ColorAlpha32Float> source;
    }

    internal sealed partial class AlphaThresholdBitmapSourceBgra32
    {
        private IBitmapSource<ColorBgra32> source;
        private readonly byte alphaThreshold;
    }

    internal sealed partial class SetChannelToConstBitmapSource<TPixelXyzw128FIn, TPixelXyzw128FOut>
    {
        private CopyPixelsBufferingSource<TPixelXyzw128FIn> source;
        private readonly ChannelIndex channelIndex;
        private readonly float channelValue;
    }

    internal sealed partial class HalfToFloatBitmapConverter<TPixelHalf, TPixelFloat>
    {
        private CopyPixelsBufferingSource<TPixelHalf> source;
    }

    internal sealed partial class GrayToOpaqueRgbaFormatConverter<TPixelGray, TPixelRgba, TChannel>
    {
        private CopyPixelsBufferingSource<TPixelGray> source;
        private readonly TChannel opaqueAlpha;
    }

    internal sealed partial class RemoveLastChannelFormatConverter<TPixelIn, TPixelOut, TChannel>
    {
        private CopyPixelsBufferingSource<TPixelIn> source;
    }

    internal sealed partial class Rgba128FloatToGray32FloatLuminanceConverter
    {
        private CopyPixelsBufferingSource<ColorRgba128Float> source;

        // Set once by the static constructor: the weight of each channel in the luminance.
        private static readonly System.Numerics.Vector4 LuminanceWeights;
    }
}
