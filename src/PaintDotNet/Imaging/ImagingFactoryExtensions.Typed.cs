/*
 * Every typed overload takes its pixel format from default(TPixel).PixelFormat, so the pixel
 * struct alone picks the format. The untyped factory call does the work, and the caller ends up
 * holding only the returned typed reference. The Try forms wrap the colour-transform overloads and
 * turn non-critical exceptions into false with a null result.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

// The typed forms that the other overloads of this class and the bitmap source extensions forward to:
// each calls the factory's untyped method with the pixel format of its pixel type and hands the result
// on as the typed interface (the reference is moved into the result).
public static partial class ImagingFactoryExtensions
{
    /// <summary>
    /// Treat the argument as consumed: the only reference to keep and dispose is the returned one.
    /// The conversion requires the untyped source to actually be an IBitmapSource&lt;TPixel&gt;.
    /// </summary>
    private static IBitmapSource<TPixel> ToTypedSource<TPixel>(IBitmapSource source)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return source.CastOrTransferRef<IBitmapSource<TPixel>>();
    }

    /// <summary>
    /// Same as ToTypedSource, for bitmaps.
    /// </summary>
    private static IBitmap<TPixel> ToTypedBitmap<TPixel>(IBitmap bitmap)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return bitmap.CastOrTransferRef<IBitmap<TPixel>>();
    }

    public static IBitmap<TPixel> CreateBitmap<TPixel>(
        this IImagingFactory factory,
        int width,
        int height)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return factory.CreateBitmap<TPixel>(width, height, BitmapAllocationOptions.None);
    }

    public static IBitmap<TPixel> CreateBitmap<TPixel>(
        this IImagingFactory factory,
        int width,
        int height,
        BitmapAllocationOptions options)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        Validate.IsNotNull(factory);
        // default(TPixel) is a zeroed pixel that is used only to read the format its type
        // implements; its channel values do not matter.
        return ToTypedBitmap<TPixel>(factory.CreateBitmap(width, height, default(TPixel).PixelFormat, options));
    }

    /// <summary>
    /// A new bitmap holding a copy of the pixels in the caller's buffer.
    /// </summary>
    public static unsafe IBitmap<TPixel> CreateBitmap<TPixel>(
        this IImagingFactory factory,
        int width,
        int height,
        TPixel* pBuffer,
        int bufferStride,
        nuint bufferSize,
        BitmapAllocationOptions options)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        Validate.IsNotNull(factory);
        // The pointer is passed on unchanged together with TPixel's format, so the caller's buffer
        // must already be laid out in that format.
        return ToTypedBitmap<TPixel>(factory.CreateBitmap(width, height, default(TPixel).PixelFormat, pBuffer, bufferStride, bufferSize, options));
    }

    public static unsafe IBitmap<TPixel> CreateBitmap<TPixel>(
        this IImagingFactory factory,
        SizeInt32 size,
        TPixel* pBuffer,
        int bufferStride,
        nuint bufferSize,
        BitmapAllocationOptions options)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // Splits the size into width and height and defers to the overload above, which does the
        // null check.
        return factory.CreateBitmap<TPixel>(size.Width, size.Height, pBuffer, bufferStride, bufferSize, options);
    }

    public static IBitmapSource<TPixelDst> CreateFormatConvertedBitmap<TPixelDst>(
        this IImagingFactory factory,
        IBitmapSource source,
        BitmapDitherType dither,
        IPalette? palette,
        double alphaThresholdPercent,
        BitmapPaletteType paletteTranslate)
        where TPixelDst : unmanaged, INaturalPixelInfo
    {
        Validate.IsNotNull(factory);
        // palette! only silences the nullable warning; a null palette still reaches the factory as
        // null.
        return ToTypedSource<TPixelDst>(factory.CreateFormatConvertedBitmap(source, default(TPixelDst).PixelFormat, dither, palette!, alphaThresholdPercent, paletteTranslate));
    }

    /// <summary>
    /// The format converter with a dither level (0 to 8, as the file types' settings give it): a
    /// level of 0 turns dithering off, any other level dithers with the given type (the converter
    /// itself has no strength setting).
    /// </summary>
    public static IBitmapSource CreateFormatConvertedBitmap(
        this IImagingFactory factory,
        IBitmapSource source,
        in PixelFormat dstFormat,
        BitmapDitherType dither,
        int ditherLevel,
        IPalette? palette,
        double alphaThresholdPercent,
        BitmapPaletteType paletteTranslate)
    {
        Validate.IsNotNull(factory);
        // Only a negative level throws. Any positive level, including values above 8, behaves the
        // same because the level itself is never passed on. For example, level 0 turns any dither
        // type into None, while level 1 and level 8 both pass the dither type unchanged.
        ArgumentOutOfRangeException.ThrowIfNegative(ditherLevel);
        return factory.CreateFormatConvertedBitmap(
            source,
            in dstFormat,
            ditherLevel == 0 ? BitmapDitherType.None : dither,
            palette!,
            alphaThresholdPercent,
            paletteTranslate);
    }

    public static IBitmapSource<TPixelDst> CreateFormatConvertedBitmap<TPixelDst>(
        this IImagingFactory factory,
        IBitmapSource source,
        BitmapDitherType dither,
        int ditherLevel,
        IPalette? palette,
        double alphaThresholdPercent,
        BitmapPaletteType paletteTranslate)
        where TPixelDst : unmanaged, INaturalPixelInfo
    {
        // This overload has no null check of its own; the untyped overload it calls checks factory
        // and ditherLevel.
        return ToTypedSource<TPixelDst>(factory.CreateFormatConvertedBitmap(source, default(TPixelDst).PixelFormat, dither, ditherLevel, palette, alphaThresholdPercent, paletteTranslate));
    }

    public static IBitmapSource<TPixel> CreateBitmapScaler<TPixel>(
        this IImagingFactory factory,
        IBitmapSource<TPixel> source,
        int dstWidth,
        int dstHeight,
        BitmapInterpolationMode mode)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        Validate.IsNotNull(factory);
        // The result is cast back to the source's own pixel type, so the untyped scaler has to
        // return that same format.
        return ToTypedSource<TPixel>(factory.CreateBitmapScaler(source, dstWidth, dstHeight, mode));
    }

    /// <summary>
    /// A missing source context means the source's pixel format's default context; a missing
    /// destination context, the default context of the destination pixel type.
    /// </summary>
    public static IBitmapSource<TPixelDst> CreateColorTransformedBitmap<TPixelDst>(
        this IImagingFactory factory,
        IBitmapSource source,
        IColorContext? sourceContext,
        IColorContext? dstContext)
        where TPixelDst : unmanaged, INaturalPixelInfo
    {
        Validate.IsNotNull(factory);
        // Computed once because it is used twice: as the source of the default destination context
        // and as the output format.
        PixelFormat dstFormat = default(TPixelDst).PixelFormat;
        return ToTypedSource<TPixelDst>(factory.CreateColorTransformedBitmap(
            source,
            sourceContext ?? source.PixelFormat.GetDefaultColorContextNoAddRef(),
            dstContext ?? dstFormat.GetDefaultColorContextNoAddRef(),
            in dstFormat));
    }

    internal static IBitmapSource<TPixelDst> CreateColorTransformedBitmap<TPixelDst>(
        this IImagingFactory factory,
        IBitmapSource source,
        IColorProfile? sourceProfile,
        IColorProfile? dstProfile)
        where TPixelDst : unmanaged, INaturalPixelInfo
    {
        // A null profile becomes a null context, which the overload above then replaces with the
        // format's default context.
        return factory.CreateColorTransformedBitmap<TPixelDst>(
            source,
            sourceProfile?.GetColorContextNoAddRef(),
            dstProfile?.GetColorContextNoAddRef());
    }

    internal static bool TryCreateColorTransformedBitmap<TPixelDst>(
        this IImagingFactory factory,
        IBitmapSource source,
        IColorContext? sourceContext,
        IColorContext? dstContext,
        [NotNullWhen(true)] out IBitmapSource<TPixelDst>? colorTransformedBitmapSource)
        where TPixelDst : unmanaged, INaturalPixelInfo
    {
        // Any exception from the factory or from the cast becomes false with a null out value,
        // unless ExceptionUtil classes it as critical, in which case it still propagates.
        try
        {
            colorTransformedBitmapSource = factory.CreateColorTransformedBitmap<TPixelDst>(source, sourceContext, dstContext);
            return true;
        }
        catch (Exception ex) when (!ExceptionUtil.IsCriticalException(ex))
        {
            colorTransformedBitmapSource = null;
            return false;
        }
    }

    internal static bool TryCreateColorTransformedBitmap<TPixelDst>(
        this IImagingFactory factory,
        IBitmapSource source,
        IColorProfile? sourceProfile,
        IColorProfile? dstProfile,
        [NotNullWhen(true)] out IBitmapSource<TPixelDst>? colorTransformedBitmapSource)
        where TPixelDst : unmanaged, INaturalPixelInfo
    {
        // Maps profiles to contexts the same way the non-Try profile overload does, so null
        // profiles again mean default contexts.
        return factory.TryCreateColorTransformedBitmap<TPixelDst>(
            source,
            sourceProfile?.GetColorContextNoAddRef(),
            dstProfile?.GetColorContextNoAddRef(),
            out colorTransformedBitmapSource);
    }

    internal static IBitmapSource<TPixelDst> CreateColorTransformedBitmap<TPixelDst>(
        this IImagingFactory factory,
        IBitmapSource source,
        CicpColorSpace sourceCicpColorSpace,
        IColorContext dstColorContext)
        where TPixelDst : unmanaged, INaturalPixelInfo
    {
        Validate.IsNotNull(factory);
        // CicpHelpers handles the CICP source space and is given TPixelDst's format as the output;
        // the result is then retyped in the same way as the others.
        return ToTypedSource<TPixelDst>(CicpHelpers.CreateColorTransformedBitmap(
            factory,
            source,
            sourceCicpColorSpace,
            dstColorContext,
            default(TPixelDst).PixelFormat));
    }

    internal static bool TryCreateColorTransformedBitmap<TPixelDst>(
        this IImagingFactory factory,
        IBitmapSource source,
        CicpColorSpace sourceCicpColorSpace,
        IColorContext dstColorContext,
        [NotNullWhen(true)] out IBitmapSource<TPixelDst>? colorTransformedBitmapSource)
        where TPixelDst : unmanaged, INaturalPixelInfo
    {
        // Same failure handling as the context-based Try above.
        try
        {
            colorTransformedBitmapSource = factory.CreateColorTransformedBitmap<TPixelDst>(source, sourceCicpColorSpace, dstColorContext);
            return true;
        }
        catch (Exception ex) when (!ExceptionUtil.IsCriticalException(ex))
        {
            colorTransformedBitmapSource = null;
            return false;
        }
    }

    internal static IBitmapSource<TPixel> CreateColorTransformedBitmap<TPixel>(
        this IImagingFactory factory,
        IBitmapSource<TPixel> source,
        CicpColorSpace sourceCicpColorSpace,
        IColorContext dstColorContext)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // The cast to IBitmapSource selects the untyped overload. Without it, the more specific
        // IBitmapSource<TPixel> overload would be chosen, this method would call itself, and the
        // recursion would never end.
        return factory.CreateColorTransformedBitmap<TPixel>((IBitmapSource)source, sourceCicpColorSpace, dstColorContext);
    }

    internal static bool TryCreateColorTransformedBitmap<TPixel>(
        this IImagingFactory factory,
        IBitmapSource<TPixel> source,
        CicpColorSpace sourceCicpColorSpace,
        IColorContext dstColorContext,
        [NotNullWhen(true)] out IBitmapSource<TPixel>? colorTransformedBitmapSource)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // The cast exists for the same reason as above: it stops the call from resolving back to
        // this Try overload.
        return factory.TryCreateColorTransformedBitmap<TPixel>((IBitmapSource)source, sourceCicpColorSpace, dstColorContext, out colorTransformedBitmapSource);
    }

    internal static IBitmapSource<TPixelOutput> CreateChannelExtractedBitmap<TPixelOutput>(
        this IImagingFactory factory,
        IBitmapSource source,
        int channelIndex)
        where TPixelOutput : unmanaged, INaturalPixelInfo
    {
        // The extracted channel is produced in TPixelOutput's format and retyped to it.
        return ToTypedSource<TPixelOutput>(factory.CreateChannelExtractedBitmap(source, channelIndex, default(TPixelOutput).PixelFormat));
    }

    /// <summary>
    /// The ICC source transformed to the destination context in the pixel type
    /// <typeparamref name="TPixel"/>, as a typed ICC source.
    /// </summary>
    internal static IIccBitmapSource<TPixel> CreateColorTransformedBitmap<TPixel>(
        this IImagingFactory factory,
        IIccBitmapSource source,
        IColorContext dstContext)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // Unlike the IBitmapSource overloads, this one keeps the ICC-aware interface: the result
        // is converted to IIccBitmapSource<TPixel>, not IBitmapSource<TPixel>.
        return factory.CreateColorTransformedBitmap(source, dstContext, default(TPixel).PixelFormat)
            .CastOrTransferRef<IIccBitmapSource<TPixel>>();
    }

    internal static IIccBitmapSource<TPixel> CreateColorTransformedBitmap<TPixel>(
        this IImagingFactory factory,
        IIccBitmapSource source,
        IColorProfile dstProfile)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // dstProfile must not be null: its context is read directly, with no fallback to a
        // default.
        return factory.CreateColorTransformedBitmap<TPixel>(source, dstProfile.GetColorContextNoAddRef());
    }
}
