/*
 * Picks the RGBA pixel format that color-managed output should use for a given source pixel
 * format, and builds the matching target color profiles, color contexts and color-transforming
 * bitmap sources. Format lookups go through a frozen dictionary built once during static
 * initialization. GetTargetRgbaFormat wraps the Try form and throws when a format has no entry.
 * The IColorProfile overloads take a color context from the profile and forward to the
 * IColorContext overloads, and those end in GetColorProfileFromColorContextRaw followed by
 * GetTargetColorProfile. CreateColorTransformer derives the target profile, wraps the source in a
 * transformer and tags the result with that profile through IccBitmapSource.Create.
 */
using System.Collections.Frozen;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging;

internal static partial class ColorManagementHelpers
{
    /// <summary>
    /// Holds the five formats that appear as values in the source-to-target map below: Bgra32,
    /// Rgba32, Rgba64, Rgba64Half and Rgba128Float.
    /// </summary>
    private static readonly FrozenSet<PixelFormat> targetRgbaFormats =
        new HashSet<PixelFormat>
        {
            PixelFormats.Bgra32,
            PixelFormats.Rgba32,
            PixelFormats.Rgba64,
            PixelFormats.Rgba64Half,
            PixelFormats.Rgba128Float
        }.ToFrozenSet();

    /// <summary>
    /// Keyed by source format, with the RGBA target format as the value; it is built once and never
    /// changes, so lookups need no locking.
    /// </summary>
    private static readonly FrozenDictionary<PixelFormat, PixelFormat> sourceToTargetRgbaFormatMap =
        CreateSourceToTargetRgbaFormatMap();

    private static FrozenDictionary<PixelFormat, PixelFormat> CreateSourceToTargetRgbaFormatMap()
    {
        // Integer formats of 8 bits or less per channel go to Bgra32 and 16-bit integer ones go to
        // Rgba64. Premultiplied 8-bit formats such as Pbgra32 and Prgba32 go to Rgba64 rather than
        // Bgra32. Half formats go to Rgba64Half and float formats go to Rgba128Float. CMYK formats
        // go to Rgba64. Each of the five target formats maps to itself, so looking up a result a
        // second time returns the same format.
        return new Dictionary<PixelFormat, PixelFormat>()
        {
            // indexed
            { PixelFormats.Indexed1, PixelFormats.Bgra32 },
            { PixelFormats.Indexed2, PixelFormats.Bgra32 },
            { PixelFormats.Indexed4, PixelFormats.Bgra32 },
            { PixelFormats.Indexed8, PixelFormats.Bgra32 },

            // int grayscale
            { PixelFormats.BlackWhite, PixelFormats.Bgra32 },
            { PixelFormats.Gray2, PixelFormats.Bgra32 },
            { PixelFormats.Gray4, PixelFormats.Bgra32 },
            { PixelFormats.Gray8, PixelFormats.Bgra32 },
            { PixelFormats.Gray16, PixelFormats.Rgba64 },

            // float grayscale
            { PixelFormats.Gray16Half, PixelFormats.Rgba64Half },
            { PixelFormats.Gray32Float, PixelFormats.Rgba128Float },

            // int color
            { PixelFormats.Bgr16_555, PixelFormats.Bgra32 },
            { PixelFormats.Bgr16_565, PixelFormats.Bgra32 },
            { PixelFormats.Bgra16_5551, PixelFormats.Bgra32 },
            { PixelFormats.Bgr24, PixelFormats.Bgra32 },
            { PixelFormats.Bgr32, PixelFormats.Bgra32 },
            { PixelFormats.Bgr48, PixelFormats.Rgba64 },

            // int color, with alpha
            { PixelFormats.Bgra32, PixelFormats.Bgra32 },
            { PixelFormats.Bgra64, PixelFormats.Rgba64 },
            { PixelFormats.Pbgra32, PixelFormats.Rgba64 },
            { PixelFormats.Pbgra64, PixelFormats.Rgba64 },
            { PixelFormats.Prgba32, PixelFormats.Rgba64 },
            { PixelFormats.Prgba64, PixelFormats.Rgba64 },

            // float color, with alpha
            { PixelFormats.Prgba64Half, PixelFormats.Rgba64Half },
            { PixelFormats.Prgba128Float, PixelFormats.Rgba128Float },

            // auto-convert formats
            { PixelFormats.Rgb24, PixelFormats.Rgba32 },
            { PixelFormats.Rgb32, PixelFormats.Rgba32 },
            { PixelFormats.Rgb48, PixelFormats.Rgba64 },
            { PixelFormats.Rgb48Half, PixelFormats.Rgba64Half },
            { PixelFormats.Rgb64, PixelFormats.Rgba64 },
            { PixelFormats.Rgb64Half, PixelFormats.Rgba64Half },
            { PixelFormats.Rgb96Float, PixelFormats.Rgba128Float },
            { PixelFormats.Rgb128Float, PixelFormats.Rgba128Float },
            { PixelFormats.Rgba32, PixelFormats.Rgba32 },
            { PixelFormats.Rgba64, PixelFormats.Rgba64 },
            { PixelFormats.Rgba64Half, PixelFormats.Rgba64Half },
            { PixelFormats.Rgba128Float, PixelFormats.Rgba128Float },

            { PixelFormats.Cmyk32, PixelFormats.Rgba64 },
            { PixelFormats.Cmyk64, PixelFormats.Rgba64 },
            { PixelFormats.Cmyka40, PixelFormats.Rgba64 },
            { PixelFormats.Cmyka80, PixelFormats.Rgba64 },

            // Higher precision formats (http://www.scarse.org/docs/gj/HDR/jpeg_xr_hdr_spec.1.0.pdf, Section 7.3.2)
            { PixelFormats.Bgr32_101010, PixelFormats.Rgba64 },
            { PixelFormats.Rgba32_1010102, PixelFormats.Rgba64 },

            // FP16-substituting pixel formats
            { PixelFormats.Rgba32_1010102_XR, PixelFormats.Rgba64Half },
            { PixelFormats.Rgba32_1010102_Hdr10, PixelFormats.Rgba64Half },

            { PixelFormats._Rgbe32, PixelFormats.Rgba64Half },
            { PixelFormats._Gray16Fixed, PixelFormats.Rgba64Half },
            { PixelFormats._Gray32Fixed, PixelFormats.Rgba128Float },
            { PixelFormats._Bgr48Fixed, PixelFormats.Rgba64Half },
            { PixelFormats._Bgra64Fixed, PixelFormats.Rgba64Half },
            { PixelFormats._Rgb48Fixed, PixelFormats.Rgba64Half },
            { PixelFormats._Rgb64Fixed, PixelFormats.Rgba64Half },
            { PixelFormats._Rgb96Fixed, PixelFormats.Rgba128Float },
            { PixelFormats._Rgb128Fixed, PixelFormats.Rgba128Float },
            { PixelFormats._Rgba64Fixed, PixelFormats.Rgba64Half },
            { PixelFormats._Rgba128Fixed, PixelFormats.Rgba128Float }
        }.ToFrozenDictionary();
    }

    /// <summary>
    /// For a format with no entry, TryGetValue returns false and leaves targetFormat at its default
    /// value; for example, Gray16 yields Rgba64 and returns true.
    /// </summary>
    public static bool TryGetTargetRgbaFormat(in PixelFormat sourceFormat, out PixelFormat targetFormat)
    {
        return sourceToTargetRgbaFormatMap.TryGetValue(sourceFormat, out targetFormat);
    }

    /// <summary>
    /// Extension form for callers that require a mapping; Bgr24 gives Bgra32, and an unmapped
    /// format takes the throw path.
    /// </summary>
    public static PixelFormat GetTargetRgbaFormat(this in PixelFormat sourceFormat)
    {
        if (!TryGetTargetRgbaFormat(in sourceFormat, out PixelFormat rgbaFormat))
        {
            // The exception message names the format through GetName, not through its raw value.
            throw new UnsupportedPixelFormatException($"Could not find an appropriate target pixel format for {sourceFormat.GetName()}");
        }

        return rgbaFormat;
    }

    /// <summary>
    /// The raw context is first read as a profile in light of sourceFormat, and the target profile
    /// is then derived from that profile; the intermediate source profile is disposed when this
    /// method returns.
    /// </summary>
    public static IColorProfile GetColorProfileForTargetPixelFormat(
        this IColorContext sourceColorContextRaw,
        in PixelFormat sourceFormat,
        in PixelFormat targetFormat)
    {
        using IColorProfile sourceColorProfile = GetColorProfileFromColorContextRaw(
            sourceColorContextRaw,
            in sourceFormat);

        return GetTargetColorProfile(
            sourceColorProfile,
            in sourceFormat,
            in targetFormat);
    }

    /// <summary>
    /// The context taken from the profile is only used to reach the IColorContext overload and is
    /// disposed afterward; the caller's profile is left open.
    /// </summary>
    public static IColorProfile GetColorProfileForTargetPixelFormat(
        IColorProfile sourceColorProfile,
        in PixelFormat sourceFormat,
        in PixelFormat targetFormat)
    {
        using IColorContext sourceColorContext = sourceColorProfile.GetColorContext();
        return GetColorProfileForTargetPixelFormat(
            sourceColorContext,
            in sourceFormat,
            in targetFormat);
    }

    /// <summary>
    /// The context has to be taken from the profile before the using scope ends, because the
    /// profile is disposed when this method returns.
    /// </summary>
    public static IColorContext GetColorContextForTargetPixelFormat(
        this IColorContext sourceColorContextRaw,
        in PixelFormat sourceFormat,
        in PixelFormat targetFormat)
    {
        using IColorProfile colorProfile = GetColorProfileForTargetPixelFormat(
            sourceColorContextRaw,
            in sourceFormat,
            in targetFormat);

        return colorProfile.GetColorContext();
    }

    /// <summary>
    /// Same bridge as the profile overload above: the temporary context is disposed after the
    /// IColorContext overload has run.
    /// </summary>
    public static IColorContext GetColorContextForTargetPixelFormat(
        IColorProfile sourceColorProfile,
        in PixelFormat sourceFormat,
        in PixelFormat targetFormat)
    {
        using IColorContext sourceColorContext = sourceColorProfile.GetColorContext();
        return GetColorContextForTargetPixelFormat(
            sourceColorContext,
            in sourceFormat,
            in targetFormat);
    }

    /// <summary>
    /// Uses the source's own ColorContext as the source color context and takes the target format
    /// from the TPixelTarget type.
    /// </summary>
    public static IIccBitmapSource<TPixelTarget> CreateColorTransformer<TPixelTarget>(IIccBitmapSource iccSource)
        where TPixelTarget : unmanaged, INaturalPixelInfo =>
        CreateColorTransformer<TPixelTarget>(iccSource, iccSource.ColorContext);

    /// <summary>
    /// Derives the profile for source.PixelFormat and targetFormat, builds the transformer from the
    /// raw context and that profile, and pairs the converted pixels with the same profile. Both the
    /// profile and the converted source are disposed on return, after IccBitmapSource.Create has
    /// wrapped them.
    /// </summary>
    public static IIccBitmapSource CreateColorTransformer(
        IBitmapSource source,
        IColorContext sourceColorContextRaw,
        in PixelFormat targetFormat)
    {
        using IColorProfile sourceColorProfile = GetColorProfileForTargetPixelFormat(
            sourceColorContextRaw,
            source.PixelFormat,
            targetFormat);

        using IBitmapSource convertedSource = CreateColorTransformer(
            source,
            sourceColorContextRaw,
            sourceColorProfile,
            targetFormat);

        return IccBitmapSource.Create(
            convertedSource,
            sourceColorProfile);
    }

    /// <summary>
    /// The ICC source acts both as the pixel source and as the supplier of its own color context.
    /// </summary>
    public static IIccBitmapSource CreateColorTransformer(
        IIccBitmapSource iccSource,
        in PixelFormat targetFormat)
    {
        return CreateColorTransformer(
            iccSource,
            iccSource.ColorContext,
            in targetFormat);
    }
}
