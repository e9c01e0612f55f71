/*
 * Builds color-managed bitmap pipelines on top of IImagingFactory: color profiles and contexts
 * from CICP color spaces, color-transformed bitmaps, scalers, channel and solid-color bitmaps, and
 * gamma or matrix transforms. Overloads that take an IColorProfile pass the profile's context,
 * taken through GetColorContextNoAddRef, to the IColorContext overloads, and the Try variants turn
 * non-critical exceptions into a false or null result. Nearest-neighbor scaling runs on the source
 * directly. Every other interpolation mode converts the source to premultiplied RGBA 128-bit float
 * in a profile chosen by the gamma mode, scales there, and converts back to the source's own pixel
 * format with the same profile and gamma mode, so both ends of the round trip match.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

public static partial class ImagingFactoryExtensions
{
    internal static IColorProfile CreateColorProfile(
        this IImagingFactory factory,
        CicpColorSpace cicpColorSpace)
    {
        // The color profile is built from the CICP description alone; the factory only provides
        // the extension-method receiver.
        return CicpHelpers.CreateColorProfile(cicpColorSpace);
    }

    /// <summary>
    /// Returns false rather than throwing when the CICP values cannot be turned into a profile; the
    /// failure detail from CicpHelpers is discarded.
    /// </summary>
    internal static bool TryCreateColorProfile(
        this IImagingFactory factory,
        CicpColorSpace cicpColorSpace,
        [NotNullWhen(true)] out IColorProfile? colorProfile)
    {
        colorProfile = CicpHelpers.TryCreateColorProfile(cicpColorSpace, out _);
        return colorProfile is not null;
    }

    internal static bool TryCreateColorContext(
        this IImagingFactory factory,
        CicpColorSpace cicpColorSpace,
        [NotNullWhen(true)] out IColorContext? colorContext)
    {
        // The profile may be null here; the using declaration then does nothing and the method
        // reports false. The profile itself is disposed on return, and only the context obtained
        // from it is handed to the caller.
        using var tempColorProfile = CicpHelpers.TryCreateColorProfile(cicpColorSpace, out _);
        colorContext = tempColorProfile?.GetColorContext();
        return colorContext is not null;
    }

    /// <summary>
    /// Creates a new <see cref="IColorContext"/> using a known <see cref="CicpColorSpace"/>.
    /// </summary>
    /// <param name="factory">The <see cref="IImagingFactory"/> that will create the object.</param>
    /// <param name="cicpColorSpace">The color space definition.</param>
    /// <returns>The new <see cref="IColorContext"/>.</returns>
    /// <exception cref="UnsupportedColorSpaceException">
    /// <paramref name="cicpColorSpace"/> was out of a valid range, or referred to an unsupported color profile.
    /// </exception>
    public static IColorContext CreateColorContext(
        this IImagingFactory factory,
        CicpColorSpace cicpColorSpace)
    {
        // Throws UnsupportedColorSpaceException for out-of-range or unsupported CICP values; the
        // intermediate profile is disposed once its context has been obtained.
        using var temporaryColorProfile = CicpHelpers.CreateColorProfile(cicpColorSpace);
        return temporaryColorProfile.GetColorContext();
    }

    public static IBitmapSource CreateColorTransformedBitmap(
        this IImagingFactory factory,
        IBitmapSource source,
        CicpColorSpace sourceCicpColorSpace,
        IColorContext dstColorContext,
        in PixelFormat dstFormat)
    {
        return CicpHelpers.CreateColorTransformedBitmap(
            factory,
            source,
            sourceCicpColorSpace,
            dstColorContext,
            dstFormat);
    }

    /// <summary>
    /// Uses the profile's context without taking a new reference (per the NoAddRef call), so the
    /// caller keeps ownership of dstColorProfile and it must stay alive for the duration of the
    /// call.
    /// </summary>
    internal static IBitmapSource CreateColorTransformedBitmap(
        this IImagingFactory factory,
        IBitmapSource source,
        CicpColorSpace sourceCicpColorSpace,
        IColorProfile dstColorProfile,
        in PixelFormat dstFormat)
    {
        return factory.CreateColorTransformedBitmap(
            source,
            sourceCicpColorSpace,
            dstColorProfile.GetColorContextNoAddRef(),
            dstFormat);
    }

    /// <summary>
    /// Unlike the profile-based Try overloads further down, success or failure here is decided by
    /// CicpHelpers.
    /// </summary>
    internal static bool TryCreateColorTransformedBitmap(
        this IImagingFactory factory,
        IBitmapSource source,
        CicpColorSpace sourceCicpColorSpace,
        IColorContext dstColorContext,
        in PixelFormat dstFormat,
        [NotNullWhen(true)] out IBitmapSource? colorTransformedBitmapSource)
    {
        return CicpHelpers.TryCreateColorTransformedBitmap(
            factory,
            source,
            sourceCicpColorSpace,
            dstColorContext,
            dstFormat,
            out colorTransformedBitmapSource);
    }

    /// <summary>
    /// Same borrowing rule as above: the destination profile's context is used without a new
    /// reference, and the profile is not disposed here.
    /// </summary>
    internal static bool TryCreateColorTransformedBitmap(
        this IImagingFactory factory,
        IBitmapSource source,
        CicpColorSpace sourceCicpColorSpace,
        IColorProfile dstColorProfile,
        in PixelFormat dstFormat,
        [NotNullWhen(true)] out IBitmapSource? colorTransformedBitmapSource)
    {
        return factory.TryCreateColorTransformedBitmap(
            source,
            sourceCicpColorSpace,
            dstColorProfile.GetColorContextNoAddRef(),
            dstFormat,
            out colorTransformedBitmapSource);
    }

    /// <summary>
    /// The destination pixel format comes from TPixelDst, so no PixelFormat argument is needed; the
    /// source may have any format.
    /// </summary>
    internal static IBitmapSource<TPixelDst> CreateColorTransformedBitmap<TPixelDst>(
        this IImagingFactory factory,
        IBitmapSource source,
        CicpColorSpace sourceCicpColorSpace,
        IColorProfile dstColorProfile)
        where TPixelDst : unmanaged, INaturalPixelInfo
    {
        return CreateColorTransformedBitmap<TPixelDst>(
            factory,
            source,
            sourceCicpColorSpace,
            dstColorProfile.GetColorContextNoAddRef());
    }

    internal static bool TryCreateColorTransformedBitmap<TPixelDst>(
        this IImagingFactory factory,
        IBitmapSource source,
        CicpColorSpace sourceCicpColorSpace,
        IColorProfile dstColorProfile,
        [NotNullWhen(true)] out IBitmapSource<TPixelDst>? colorTransformedBitmapSource)
        where TPixelDst : unmanaged, INaturalPixelInfo
    {
        return TryCreateColorTransformedBitmap<TPixelDst>(
            factory,
            source,
            sourceCicpColorSpace,
            dstColorProfile.GetColorContextNoAddRef(),
            out colorTransformedBitmapSource);
    }

    /// <summary>
    /// Source and result share the pixel type TPixel, so the transform changes colors without
    /// changing the layout.
    /// </summary>
    internal static IBitmapSource<TPixel> CreateColorTransformedBitmap<TPixel>(
        this IImagingFactory factory,
        IBitmapSource<TPixel> source,
        CicpColorSpace sourceCicpColorSpace,
        IColorProfile dstColorProfile)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return CreateColorTransformedBitmap<TPixel>(
            factory,
            source,
            sourceCicpColorSpace,
            dstColorProfile.GetColorContextNoAddRef());
    }

    internal static bool TryCreateColorTransformedBitmap<TPixel>(
        this IImagingFactory factory,
        IBitmapSource<TPixel> source,
        CicpColorSpace sourceCicpColorSpace,
        IColorProfile dstColorProfile,
        [NotNullWhen(true)] out IBitmapSource<TPixel>? colorTransformedBitmapSource)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return TryCreateColorTransformedBitmap<TPixel>(
            factory,
            source,
            sourceCicpColorSpace,
            dstColorProfile.GetColorContextNoAddRef(),
            out colorTransformedBitmapSource);
    }

    /// <summary>
    /// Returns an IIccBitmapSource, so the result carries color information that later
    /// CreateColorTransformedBitmap overloads for IIccBitmapSource can read as their source
    /// context.
    /// </summary>
    internal static IIccBitmapSource CreateColorTransformableBitmap(
        this IImagingFactory factory,
        IBitmapSource source,
        CicpColorSpace sourceCicpColorSpace)
    {
        return CicpHelpers.CreateColorTransformableBitmap(factory, source, sourceCicpColorSpace);
    }

    /// <summary>
    /// Takes the basic BitmapInterpolationMode, which goes straight to the factory's own scaler
    /// with no gamma or profile handling.
    /// </summary>
    public static IBitmapSource CreateBitmapScaler(
        this IImagingFactory factory,
        IBitmapSource source,
        SizeInt32 dstSize,
        BitmapInterpolationMode mode)
    {
        Validate.IsNotNull(factory);
        return factory.CreateBitmapScaler(source, dstSize.Width, dstSize.Height, mode);
    }

    public static IBitmapSource<TPixel> CreateBitmapScaler<TPixel>(
        this IImagingFactory factory,
        IBitmapSource<TPixel> source,
        SizeInt32 dstSize,
        BitmapInterpolationMode mode)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // Splits the size into width and height for the int-based generic overload.
        return CreateBitmapScaler<TPixel>(factory, source, dstSize.Width, dstSize.Height, mode);
    }

    /// <summary>
    /// Passes a null color context, which becomes a null profile; the Prgba128Float conversion then
    /// falls back to the pixel format's default profile.
    /// </summary>
    public static IBitmapSource CreateBitmapScaler(
        this IImagingFactory factory,
        IBitmapSource source,
        SizeInt32 dstSize,
        BitmapInterpolationMode2 mode)
    {
        return factory.CreateBitmapScaler(source, dstSize, mode, (IColorContext?)null, null);
    }

    public static IBitmapSource CreateBitmapScaler(
        this IImagingFactory factory,
        IBitmapSource source,
        int dstWidth,
        int dstHeight,
        BitmapInterpolationMode2 mode)
    {
        return factory.CreateBitmapScaler(source, new SizeInt32(dstWidth, dstHeight), mode, (IColorContext?)null, null);
    }

    public static IBitmapSource<TPixel> CreateBitmapScaler<TPixel>(
        this IImagingFactory factory,
        IBitmapSource<TPixel> source,
        SizeInt32 dstSize,
        BitmapInterpolationMode2 mode)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // The untyped scaler is cast back to the typed interface; CastOrTransferRef hands over the
        // reference rather than leaving two owners.
        return factory.CreateBitmapScaler((IBitmapSource)source, dstSize, mode, (IColorContext?)null, null)
            .CastOrTransferRef<IBitmapSource<TPixel>>();
    }

    public static IBitmapSource<TPixel> CreateBitmapScaler<TPixel>(
        this IImagingFactory factory,
        IBitmapSource<TPixel> source,
        int dstWidth,
        int dstHeight,
        BitmapInterpolationMode2 mode)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return factory.CreateBitmapScaler((IBitmapSource)source, dstWidth, dstHeight, mode, (IColorContext?)null, null)
            .CastOrTransferRef<IBitmapSource<TPixel>>();
    }

    /// <summary>
    /// Central dispatch for BitmapInterpolationMode2. colorProfile selects the primaries and curve
    /// the resampling works in, and gammaMode selects whether that space is companded or
    /// linearized. A null gammaMode later reads as default(GammaMode).
    /// </summary>
    internal static IBitmapSource CreateBitmapScaler(
        this IImagingFactory factory,
        IBitmapSource source,
        SizeInt32 dstSize,
        BitmapInterpolationMode2 mode,
        IColorProfile? colorProfile,
        GammaMode? gammaMode = null)
    {
        switch (mode)
        {
            // Nearest neighbor only picks existing pixels, so the source is scaled in its own
            // format and colorProfile and gammaMode are ignored.
            case BitmapInterpolationMode2.NearestNeighbor:
                return source.CreateScaler(dstSize, BitmapInterpolationMode.NearestNeighbor);

            case BitmapInterpolationMode2.Linear:
                // The built-in filters run on a Prgba128Float copy, so interpolation happens in
                // premultiplied float in the space chosen by colorProfile and gammaMode.
                return TransformBitmapSource(
                    factory,
                    source,
                    sourcePrgba128F => sourcePrgba128F.CreateScaler(dstSize, BitmapInterpolationMode.Linear),
                    colorProfile,
                    gammaMode);

            case BitmapInterpolationMode2.Cubic:
                return TransformBitmapSource(
                    factory,
                    source,
                    sourcePrgba128F => sourcePrgba128F.CreateScaler(dstSize, BitmapInterpolationMode.Cubic),
                    colorProfile,
                    gammaMode);

            case BitmapInterpolationMode2.Fant:
                return TransformBitmapSource(
                    factory,
                    source,
                    sourcePrgba128F => sourcePrgba128F.CreateScaler(dstSize, BitmapInterpolationMode.Fant),
                    colorProfile,
                    gammaMode);

            case BitmapInterpolationMode2.HighQualityCubic:
                return TransformBitmapSource(
                    factory,
                    source,
                    sourcePrgba128F => sourcePrgba128F.CreateScaler(dstSize, BitmapInterpolationMode.HighQualityCubic),
                    colorProfile,
                    gammaMode);

            case BitmapInterpolationMode2.HighQualityLinear:
            {
                // The HighQuality and kernel-based modes go through the MagicScaler path instead,
                // which uses the same profile and gamma handling.
                return factory.CreateMagicScaler(
                    source,
                    dstSize,
                    PhotoSauce.MagicScaler.InterpolationSettings.Linear,
                    colorProfile,
                    gammaMode);
            }

            case BitmapInterpolationMode2.Lanczos3:
            {
                var settings = new PhotoSauce.MagicScaler.InterpolationSettings(MagicKernelInterpolators.Lanczos3);
                return factory.CreateMagicScaler(source, dstSize, settings, colorProfile, gammaMode);
            }

            case BitmapInterpolationMode2.CubicSmooth:
            {
                var settings = new PhotoSauce.MagicScaler.InterpolationSettings(MagicKernelInterpolators.CubicSmooth);
                return factory.CreateMagicScaler(source, dstSize, settings, colorProfile, gammaMode);
            }

            case BitmapInterpolationMode2.HighQualityAdaptiveSharp:
            {
                // Passes a default-valued settings struct rather than a named kernel.
                var settings = default(PhotoSauce.MagicScaler.InterpolationSettings);
                return factory.CreateMagicScaler(source, dstSize, settings, colorProfile, gammaMode);
            }

            default:
                // Any value not listed above, including undefined enum values, throws rather than
                // falling back to a mode.
                throw ExceptionUtil.InvalidEnumArgumentException(mode, nameof(mode));
        }
    }

    internal static IBitmapSource CreateBitmapScaler(
        this IImagingFactory factory,
        IBitmapSource source,
        int dstWidth,
        int dstHeight,
        BitmapInterpolationMode2 mode,
        IColorProfile? colorProfile,
        GammaMode? gammaMode = null)
    {
        // Convenience form; the width and height are packed into a SizeInt32 with no checks here.
        return factory.CreateBitmapScaler(source, new SizeInt32(dstWidth, dstHeight), mode, colorProfile, gammaMode);
    }

    internal static IBitmapSource CreateBitmapScaler<TPixel>(
        this IImagingFactory factory,
        IBitmapSource<TPixel> source,
        SizeInt32 dstSize,
        BitmapInterpolationMode2 mode,
        IColorProfile? colorProfile,
        GammaMode? gammaMode = null)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // Returns the untyped interface even though the reference is cast to
        // IBitmapSource<TPixel>.
        return factory.CreateBitmapScaler((IBitmapSource)source, dstSize, mode, colorProfile, gammaMode)
            .CastOrTransferRef<IBitmapSource<TPixel>>();
    }

    internal static IBitmapSource CreateBitmapScaler<TPixel>(
        this IImagingFactory factory,
        IBitmapSource<TPixel> source,
        int dstWidth,
        int dstHeight,
        BitmapInterpolationMode2 mode,
        IColorProfile? colorProfile,
        GammaMode? gammaMode = null)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return factory.CreateBitmapScaler((IBitmapSource)source, dstWidth, dstHeight, mode, colorProfile, gammaMode)
            .CastOrTransferRef<IBitmapSource<TPixel>>();
    }

    /// <summary>
    /// Extension block holding the IColorContext-based scaler overloads; they convert the context
    /// into a profile and reuse the profile-based switch above.
    /// </summary>
    extension(IImagingFactory factory)
    {
        internal IBitmapSource<TPixel> CreateBitmapScaler<TPixel>(
            IBitmapSource<TPixel> source,
            SizeInt32 dstSize,
            BitmapInterpolationMode2 mode,
            IColorContext? colorContext,
            GammaMode? gammaMode = null)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            // The typed source is widened so that the IColorContext overload below is the one
            // called, and the result is cast back to TPixel.
            var scaler = factory.CreateBitmapScaler((IBitmapSource)source, dstSize, mode, colorContext, gammaMode);
            return scaler.CastOrTransferRef<IBitmapSource<TPixel>>();
        }

        internal IBitmapSource<TPixel> CreateBitmapScaler<TPixel>(
            IBitmapSource<TPixel> source,
            int dstWidth,
            int dstHeight,
            BitmapInterpolationMode2 mode,
            IColorContext? colorContext,
            GammaMode? gammaMode = null)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return factory.CreateBitmapScaler(source, new SizeInt32(dstWidth, dstHeight), mode, colorContext, gammaMode);
        }

        internal IBitmapSource CreateBitmapScaler(
            IBitmapSource source,
            SizeInt32 dstSize,
            BitmapInterpolationMode2 mode,
            IColorContext? colorContext,
            GammaMode? gammaMode = null)
        {
            using IColorProfile? colorProfile = colorContext is null ? null : ColorProfile.Create(colorContext);
            // A null context gives a null profile. The temporary profile is disposed when this
            // method returns, once the scaler has been created.
            return factory.CreateBitmapScaler(source, dstSize, mode, colorProfile, gammaMode);
        }

        internal IBitmapSource CreateBitmapScaler(
            IBitmapSource source,
            int dstWidth,
            int dstHeight,
            BitmapInterpolationMode2 mode,
            IColorContext? colorContext,
            GammaMode? gammaMode = null)
        {
            return factory.CreateBitmapScaler(source, new SizeInt32(dstWidth, dstHeight), mode, colorContext, gammaMode);
        }
    }

    /// <summary>
    /// The final argument to CreateScaleTransform is fixed at true for every MagicScaler mode.
    /// </summary>
    internal static IBitmapSource CreateMagicScaler(
        this IImagingFactory factory,
        IBitmapSource source,
        SizeInt32 dstSize,
        PhotoSauce.MagicScaler.InterpolationSettings interpolationSettings,
        IColorProfile? colorProfile,
        GammaMode? gammaMode = null)
    {
        // The lambda receives a pixel source in Pbgra128Float, which differs in channel order from
        // the Prgba128Float used by TransformBitmapSource.
        return TransformPixelSource(
            factory,
            source,
            sourcePbgra128F => MagicScalerHelpers.CreateScaleTransform(
                sourcePbgra128F,
                dstSize.Width,
                dstSize.Height,
                interpolationSettings,
                true),
            colorProfile,
            gammaMode);
    }

    private static IBitmapSource TransformBitmapSource(
        IImagingFactory factory,
        IBitmapSource source,
        Func<IBitmapSource<ColorPrgba128Float>, IBitmapSource<ColorPrgba128Float>> createTransformFn,
        IColorProfile? colorProfile,
        GammaMode? gammaMode)
    {
        // The same colorProfile and gammaMode go into both conversions, so the output returns to
        // the source's space. For example, scaling a companded source in a linear gamma mode
        // linearizes, resamples, and then re-applies the curve.
        using var sourcePrgba128F = factory.ConvertBitmapToPrgba128Float(source, colorProfile, gammaMode);
        // The two intermediates are disposed when this method returns; the result of
        // ConvertBitmapFromPrgba128Float is the only object handed back.
        using var transformPrgba128F = createTransformFn(sourcePrgba128F);
        // The result has source.PixelFormat, so callers get the same pixel format they passed in.
        return factory.ConvertBitmapFromPrgba128Float(transformPrgba128F, source.PixelFormat, colorProfile, gammaMode);
    }

    private static IBitmapSource TransformPixelSource(
        IImagingFactory factory,
        IBitmapSource source,
        Func<PhotoSauce.MagicScaler.IPixelSource, PhotoSauce.MagicScaler.IPixelSource> createPbgra128FTransformFn,
        IColorProfile? colorProfile,
        GammaMode? gammaMode)
    {
        var sourcePbgra128F = ConvertBitmapToPixelSourcePbgra128Float(factory, source, colorProfile, gammaMode);
        // The MagicScaler output is viewed as ColorPrgba128Float even though it was built from a
        // Pbgra128Float source.
        using var transformPrgba128F = createPbgra128FTransformFn(sourcePbgra128F).AsBitmapSource<ColorPrgba128Float>();
        // The Xyzw-to-Zyxw converter swaps the first and third channels, putting the blue-first
        // order from the MagicScaler path back into the red-first order that
        // ConvertBitmapFromPrgba128Float reads.
        using var transformPrgba128FAdjusted = Xyzw128ToZyxw128FormatConverter<ColorPrgba128Float>.Create(transformPrgba128F);
        return factory.ConvertBitmapFromPrgba128Float(
            transformPrgba128FAdjusted,
            source.PixelFormat,
            colorProfile,
            gammaMode);
    }

    /// <summary>
    /// Channel extraction and replacement, delegating to the ChannelExtractedBitmap and
    /// ChannelReplacedBitmap factories.
    /// </summary>
    extension(IImagingFactory factory)
    {
        /// <inheritdoc cref="IImagingFactory.CreateChannelExtractedBitmap"/>
        public IBitmapSource CreateChannelExtractedBitmap(
            IBitmapSource source,
            int channelIndex,
            in PixelFormat outputPixelFormat)
        {
            // channelIndex and outputPixelFormat are checked, if at all, by
            // ChannelExtractedBitmap.Create and not here.
            return ChannelExtractedBitmap.Create(source, channelIndex, outputPixelFormat);
        }

        /// <inheritdoc cref="IImagingFactory.CreateChannelReplacedBitmap"/>
        public IBitmapSource CreateChannelReplacedBitmap(
            IBitmapSource source,
            int channelIndex,
            IBitmapSource channelSource)
        {
            return ChannelReplacedBitmap.Create(source, channelIndex, channelSource);
        }

        /// <inheritdoc cref="IImagingFactory.CreateChannelReplacedBitmap"/>
        public IBitmapSource<TPixel> CreateChannelReplacedBitmap<TPixel>(
            IBitmapSource<TPixel> source,
            int channelIndex,
            IBitmapSource channelSource)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            // The typed source is widened to call the untyped overload, and the result is cast
            // back to the source's pixel type.
            return factory.CreateChannelReplacedBitmap((IBitmapSource)source, channelIndex, channelSource)
                .CastOrTransferRef<IBitmapSource<TPixel>>();
        }
    }

    /// <inheritdoc cref="IImagingFactory.CreateBitmapFromChannels"/>
    public static IBitmapSource CreateBitmapFromChannels(
        this IImagingFactory factory,
        in PixelFormat pixelFormat,
        params ReadOnlySpan<IBitmapSource> channelSources) =>
        ChannelCombinedBitmap.Create(pixelFormat, channelSources);

    /// <inheritdoc cref="IImagingFactory.CreateSolidColorBitmap"/>
    public static IBitmapSource CreateSolidColorBitmap(
        this IImagingFactory factory,
        SizeInt32 size,
        in PixelFormat pixelFormat,
        ReadOnlySpan<byte> color) =>
        SolidColorBitmapSource.Create(size, pixelFormat, color);

    /// <inheritdoc cref="IImagingFactory.CreateSolidColorBitmap"/>
    public static IBitmapSource<TPixel> CreateSolidColorBitmap<TPixel>(
        this IImagingFactory factory,
        SizeInt32 size,
        TPixel color)
        where TPixel : unmanaged, INaturalPixelInfo =>
        SolidColorBitmapSource.Create(size, color);

    /// <summary>
    /// Creates a bitmap that converts the gamma of <paramref name="sourceRgba128F"/> from
    /// <paramref name="sourceProfile"/> to <paramref name="dstProfile"/>.
    /// </summary>
    internal static IBitmapSource<ColorRgba128Float> CreateGammaConvertedBitmap(
        this IImagingFactory factory,
        IBitmapSource<ColorRgba128Float> sourceRgba128F,
        IColorProfile sourceProfile,
        IColorProfile dstProfile)
    {
        // Both the levels and the tone curves (TRCs) of the two profiles are converted, not just
        // one of them.
        return GammaConversionBitmapTransform.Create(
            sourceRgba128F,
            sourceProfile,
            dstProfile,
            transformProfileLevels: true,
            transformProfileTrcs: true);
    }

    /// <summary>
    /// Creates a bitmap that converts the gamma of <paramref name="sourcePrgba128F"/> from
    /// <paramref name="sourceProfile"/> to <paramref name="dstProfile"/>.
    /// </summary>
    internal static IBitmapSource<ColorPrgba128Float> CreateGammaConvertedBitmap(
        this IImagingFactory factory,
        IBitmapSource<ColorPrgba128Float> sourcePrgba128F,
        IColorProfile sourceProfile,
        IColorProfile dstProfile)
    {
        // Premultiplied counterpart of the method above, with the same two flags set.
        return GammaConversionBitmapTransform.Create(
            sourcePrgba128F,
            sourceProfile,
            dstProfile,
            transformProfileLevels: true,
            transformProfileTrcs: true);
    }

    extension(IImagingFactory factory)
    {
        #region Impl

        internal IBitmapSource<ColorRgba128Float> CreateColorMatrixBitmapTransform(
            IBitmapSource<ColorRgba128Float> source,
            Matrix4x4Float matrix)
        {
            // The 4x4 matrix is applied by the source's own CreateColorMatrixTransform; the
            // factory is not used.
            return source.CreateColorMatrixTransform(matrix);
        }

        internal IBitmapSource<ColorPrgba128Float> CreateColorMatrixBitmapTransform(
            IBitmapSource<ColorPrgba128Float> source,
            Matrix4x4Float matrix)
        {
            return source.CreateColorMatrixTransform(matrix);
        }

        // Converts premultiplied float back to dstPixelFormat. The source side is read in
        // colorProfile, or the float format's default profile when null, as either companded or
        // linearized according to sourceGammaMode. The destination side uses the same fallback but
        // picks its variant from dstPixelFormat's default gamma mode.
        internal IBitmapSource ConvertBitmapFromPrgba128Float(
            IBitmapSource<ColorPrgba128Float> sourcePrgba128F,
            in PixelFormat dstPixelFormat,
            IColorProfile? colorProfile,
            GammaMode? sourceGammaMode = default(GammaMode))
        {
            // Both an omitted argument and an explicit null become default(GammaMode), so the two
            // behave the same.
            var srcGammaMode = sourceGammaMode.GetValueOrDefault();
            IColorProfile sourceProfileSrgbRef = colorProfile ?? sourcePrgba128F.PixelFormat.GetDefaultColorProfileNoAddRef();
            IColorProfile? sourceProfileLinearRef = colorProfile?.LinearizeNoAddRef();
            sourceProfileLinearRef ??= sourcePrgba128F.PixelFormat.GetDefaultColorProfileNoAddRef().LinearizeNoAddRef();
            // Select returns one of its two arguments, the companded profile (first) or its
            // linearized form (second), according to the gamma mode.
            IColorProfile sourceProfileRef = srcGammaMode.Select(ref sourceProfileSrgbRef, ref sourceProfileLinearRef);

            GammaMode dstGammaMode = dstPixelFormat.GetDefaultGammaMode();
            IColorProfile dstProfileSrgbRef = colorProfile ?? dstPixelFormat.GetDefaultColorProfileNoAddRef();
            IColorProfile? dstProfileLinearRef = colorProfile?.LinearizeNoAddRef();
            dstProfileLinearRef ??= dstPixelFormat.GetDefaultColorProfileNoAddRef().LinearizeNoAddRef();
            // For example, with sourceGammaMode linear and a destination format whose default
            // gamma mode picks the companded profile, the transform goes from the linearized
            // profile to the companded one and re-applies the curve.
            IColorProfile dstProfileRef = dstGammaMode.Select(ref dstProfileSrgbRef, ref dstProfileLinearRef);

            return factory.CreateColorTransformedBitmap(
                sourcePrgba128F,
                sourceProfileRef,
                dstProfileRef,
                dstPixelFormat);
        }

        // Inverse of the method above: the input is read in the variant that matches its own
        // format's default gamma mode, and the float output uses the variant picked by
        // dstGammaMode. The primaries never change, only the transfer curve.
        internal IBitmapSource<ColorPrgba128Float> ConvertBitmapToPrgba128Float(
            IBitmapSource source,
            IColorProfile? colorProfile = null,
            GammaMode? dstGammaMode = default(GammaMode))
        {
            // When colorProfile is null, the source format's default profile and its linearized
            // form are used.
            IColorProfile srcDefaultProfileSrgbRef = colorProfile ?? source.PixelFormat.GetDefaultColorProfileNoAddRef();
            IColorProfile srcDefaultProfileLinear = colorProfile?.LinearizeNoAddRef()
                ?? source.PixelFormat.GetDefaultColorProfileNoAddRef().LinearizeNoAddRef();

            IColorProfile srcRef = source.PixelFormat.GetDefaultGammaMode()
                .Select(ref srcDefaultProfileSrgbRef, ref srcDefaultProfileLinear);

            // These are copied into separate locals because Select takes its arguments by ref, so
            // the destination selection stays separate from the source selection.
            IColorProfile dstDefaultProfileSrgbRef = srcDefaultProfileSrgbRef;
            IColorProfile dstDefaultProfileLinearRef = srcDefaultProfileLinear;

            IColorProfile dstRef = dstGammaMode.GetValueOrDefault()
                .Select(ref dstDefaultProfileSrgbRef, ref dstDefaultProfileLinearRef);

            return factory.CreateColorTransformedBitmap<ColorPrgba128Float>(
                source,
                srcRef,
                dstRef);
        }

        #endregion
    }

    internal static IBitmapSource CreateColorTransformedBitmap(
        this IImagingFactory factory,
        IBitmapSource source,
        IColorProfile sourceProfile,
        IColorProfile destinationProfile,
        in PixelFormat dstPixelFormat)
    {
        // Both contexts are disposed when this method returns, after the factory has built the
        // transformed bitmap from them.
        using var sourceContext = sourceProfile.GetColorContext();
        using var destinationContext = destinationProfile.GetColorContext();
        return factory.CreateColorTransformedBitmap(source, sourceContext, destinationContext, dstPixelFormat);
    }

    internal static bool TryCreateColorTransformedBitmap(
        this IImagingFactory factory,
        IBitmapSource source,
        IColorProfile sourceProfile,
        IColorProfile destinationProfile,
        in PixelFormat dstPixelFormat,
        [NotNullWhen(true)] out IBitmapSource? colorTransformedBitmapSource)
    {
        // Any non-critical exception from profile or context creation or from the factory becomes
        // a false result; critical exceptions still propagate.
        try
        {
            colorTransformedBitmapSource = factory.CreateColorTransformedBitmap(
                source,
                sourceProfile,
                destinationProfile,
                dstPixelFormat);
            return true;
        }
        catch (Exception ex) when (!ExceptionUtil.IsCriticalException(ex))
        {
            colorTransformedBitmapSource = null;
            return false;
        }
    }

    /// <summary>
    /// Nullable-return wrapper over the bool Try overload; the out value is returned only on
    /// success.
    /// </summary>
    internal static IBitmapSource? TryCreateColorTransformedBitmap(
        this IImagingFactory factory,
        IBitmapSource source,
        IColorProfile sourceProfile,
        IColorProfile destinationProfile,
        in PixelFormat dstPixelFormat)
    {
        return factory.TryCreateColorTransformedBitmap(source, sourceProfile, destinationProfile, dstPixelFormat, out var colorTransformedBitmapSource)
            ? colorTransformedBitmapSource
            : null;
    }

    internal static IBitmapSource<TPixelDst>? TryCreateColorTransformedBitmap<TPixelDst>(
        this IImagingFactory factory,
        IBitmapSource source,
        IColorProfile sourceProfile,
        IColorProfile destinationProfile)
        where TPixelDst : unmanaged, INaturalPixelInfo
    {
        return TryCreateColorTransformedBitmap<TPixelDst>(factory, source, sourceProfile, destinationProfile, out var colorTransformedBitmapSource)
            ? colorTransformedBitmapSource
            : null;
    }

    /// <summary>
    /// Same exception filtering as the profile-based Try overload, applied directly to contexts.
    /// </summary>
    internal static bool TryCreateColorTransformedBitmap(
        this IImagingFactory factory,
        IBitmapSource source,
        IColorContext sourceContext,
        IColorContext destinationContext,
        in PixelFormat dstPixelFormat,
        [NotNullWhen(true)] out IBitmapSource? colorTransformedBitmapSource)
    {
        try
        {
            colorTransformedBitmapSource = factory.CreateColorTransformedBitmap(
                source,
                sourceContext,
                destinationContext,
                dstPixelFormat);
            return true;
        }
        catch (Exception ex) when (!ExceptionUtil.IsCriticalException(ex))
        {
            colorTransformedBitmapSource = null;
            return false;
        }
    }

    internal static IBitmapSource? TryCreateColorTransformedBitmap(
        this IImagingFactory factory,
        IBitmapSource source,
        IColorContext sourceContext,
        IColorContext destinationContext,
        in PixelFormat dstPixelFormat)
    {
        return factory.TryCreateColorTransformedBitmap(source, sourceContext, destinationContext, dstPixelFormat, out var colorTransformedBitmapSource)
            ? colorTransformedBitmapSource
            : null;
    }

    internal static IBitmapSource<TPixelDst>? TryCreateColorTransformedBitmap<TPixelDst>(
        this IImagingFactory factory,
        IBitmapSource source,
        IColorContext sourceContext,
        IColorContext destinationContext)
        where TPixelDst : unmanaged, INaturalPixelInfo
    {
        return TryCreateColorTransformedBitmap<TPixelDst>(factory, source, sourceContext, destinationContext, out var colorTransformedBitmapSource)
            ? colorTransformedBitmapSource
            : null;
    }

    internal static IIccBitmapSource CreateColorTransformedBitmap(
        this IImagingFactory factory,
        IIccBitmapSource iccSource,
        IColorContext dstContext,
        in PixelFormat dstPixelFormat)
    {
        // A source without its own color context is treated as having its pixel format's default
        // context.
        IColorContext sourceContext = iccSource.ColorContext ?? iccSource.PixelFormat.GetDefaultColorContextNoAddRef();
        var transformed = factory.CreateColorTransformedBitmap(iccSource, sourceContext, dstContext, dstPixelFormat);

        // If the factory result already implements IIccBitmapSource, the reference is taken over
        // and returned as is.
        var iccTransformed = transformed.TryCastOrTransferRef<IIccBitmapSource>();
        if (iccTransformed is not null)
        {
            return iccTransformed;
        }

        // Otherwise the result is wrapped with the destination context so it carries color
        // information, and this method releases its own reference to the unwrapped bitmap.
        var iccWrapped = IccBitmapSource.Create(transformed, dstContext);
        transformed.Dispose();
        return iccWrapped;
    }

    internal static IIccBitmapSource CreateColorTransformedBitmap(
        this IImagingFactory factory,
        IIccBitmapSource source,
        IColorProfile dstProfile,
        in PixelFormat dstPixelFormat)
    {
        // The profile-based counterpart: falls back to the pixel format's default profile, and
        // wraps with dstProfile when the result is not already an IIccBitmapSource.
        IColorProfile sourceProfile = source.ColorProfile ?? source.PixelFormat.GetDefaultColorProfileNoAddRef();
        var transformed = CreateColorTransformedBitmap(factory, source, sourceProfile, dstProfile, in dstPixelFormat);

        var iccTransformed = transformed.TryCastOrTransferRef<IIccBitmapSource>();
        if (iccTransformed is not null)
        {
            return iccTransformed;
        }

        var iccWrapped = IccBitmapSource.Create(transformed, dstProfile);
        transformed.Dispose();
        return iccWrapped;
    }
}
