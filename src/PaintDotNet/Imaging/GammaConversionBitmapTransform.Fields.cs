/*
 * Holds the per-type constants and per-instance state of two gamma-conversion implementations that
 * run a MagicScaler pixel processor over four-channel pixels. Each closed generic type works out
 * once, from its pixel type's format, whether alpha is premultiplied. It then picks the matching
 * scaler pixel-format GUIDs for the companded side and the linear side.
 */
using PhotoSauce.MagicScaler.Experimental;

namespace PaintDotNet.Imaging;

internal static partial class GammaConversionBitmapTransform
{
    /// <summary>
    /// Whether a pixel type's format has premultiplied alpha (formats without an RGBA layout
    /// count as straight).
    /// </summary>
    private static bool IsPremultiplied<TPixel>()
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // A default instance is used only to read the format, so the answer cannot depend on pixel
        // values. Formats with no RGBA layout return false.
        return default(TPixel).PixelFormat.TryGetRgbaFormat(out RgbaFormat rgbaFormat) && rgbaFormat.IsPremultiplied();
    }

    private sealed partial class Impl4x32FTo4x32F<TPixel>
    {
        /// <summary>
        /// Static initializers run in the order written, so this field must stay above the two
        /// GUIDs that read it. Placed below them, it would still read as false when they are
        /// chosen.
        /// </summary>
        private static readonly bool isPremultipliedPixelFormat = IsPremultiplied<TPixel>();

        // The scaler's four-float formats of the pixel type, with the profile's gamma or linear.
        private static readonly Guid compandedPixelFormat = isPremultipliedPixelFormat
            ? MagicScalerHelpers.PixelFormats.Pbgra128FloatCompanded
            : MagicScalerHelpers.PixelFormats.Bgrx128FloatCompanded;
        private static readonly Guid linearPixelFormat = isPremultipliedPixelFormat
            ? MagicScalerHelpers.PixelFormats.Pbgra128FloatLinear
            : MagicScalerHelpers.PixelFormats.Bgrx128FloatLinear;

        private CopyPixelsBufferingSource<TPixel> source;
        private IColorProfile sourceProfile;
        private IColorProfile dstProfile;
        private IColorContext? dstColorContext;
        private readonly bool swizzleInputRgbToBgr;
        private readonly bool swizzleOutputBgrToRgb;
        private readonly IPixelProcessor processor;
    }

    private sealed partial class Impl4x8To4x32F<TPixel4x8Source, TPixel4x32FDst>
    {
        /// <summary>
        /// Source and destination are checked separately, because the 8-bit input type and the
        /// float output type are independent type parameters.
        /// </summary>
        private static readonly bool sourceIsPremultiplied = IsPremultiplied<TPixel4x8Source>();
        private static readonly bool dstIsPremultiplied = IsPremultiplied<TPixel4x32FDst>();

        // The processor reads the 8-bit source in BGRA order (an RGBA source is swizzled first).
        private static readonly Guid sourceMagicPixelFormat = sourceIsPremultiplied
            ? PixelFormats.Pbgra32.Guid
            : PixelFormats.Bgra32.Guid;
        private static readonly Guid dstCompandedMagicPixelFormat = dstIsPremultiplied
            ? MagicScalerHelpers.PixelFormats.Pbgra128FloatCompanded
            : MagicScalerHelpers.PixelFormats.Bgrx128FloatCompanded;
        private static readonly Guid dstLinearMagicPixelFormat = dstIsPremultiplied
            ? MagicScalerHelpers.PixelFormats.Pbgra128FloatLinear
            : MagicScalerHelpers.PixelFormats.Bgrx128FloatLinear;

        /// <summary>
        /// The instance fields mirror those of Impl4x32FTo4x32F, with the source typed as the 8-bit
        /// pixel.
        /// </summary>
        private CopyPixelsBufferingSource<TPixel4x8Source> source;
        private IColorProfile sourceProfile;
        private IColorProfile dstProfile;
        private IColorContext? dstColorContext;
        private readonly bool swizzleInputRgbToBgr;
        private readonly bool swizzleOutputBgrToRgb;
        private readonly IPixelProcessor processor;
    }
}
