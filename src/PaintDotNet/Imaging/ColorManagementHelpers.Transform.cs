namespace PaintDotNet.Imaging;

internal static partial class ColorManagementHelpers
{
    /// <summary>
    /// The raw context is read as the document helpers read an embedded context: a missing or
    /// unsupported one gives the source format's default profile.
    /// </summary>
    private static IColorProfile GetColorProfileFromColorContextRaw(
        IColorContext sourceColorContextRaw,
        in PixelFormat sourceFormat)
    {
        return DocumentHelpers.GetColorProfileFromColorContextRaw(sourceColorContextRaw, sourceFormat);
    }

    /// <summary>
    /// An RGB source profile describes the target's RGB channels as well and is kept; a grayscale
    /// or CMYK profile cannot describe RGB pixels, so the target format's default profile is used.
    /// Either way the caller owns a new reference.
    /// </summary>
    public static IColorProfile GetTargetColorProfile(
        IColorProfile sourceColorProfile,
        in PixelFormat sourceFormat,
        in PixelFormat targetFormat)
    {
        if (sourceColorProfile.ColorModel == ColorProfileColorModel.Rgb)
        {
            return sourceColorProfile.CreateRef();
        }

        return targetFormat.CreateDefaultColorProfile();
    }

    /// <summary>
    /// Converts from the profile read from the raw source context into the given target profile.
    /// </summary>
    public static IBitmapSource CreateColorTransformer(
        this IBitmapSource source,
        IColorContext sourceColorContextRaw,
        IColorProfile targetColorProfile,
        in PixelFormat targetFormat)
    {
        using IColorProfile sourceColorProfile = GetColorProfileFromColorContextRaw(
            sourceColorContextRaw,
            source.PixelFormat);

        return source.CreateColorTransformer(
            sourceColorProfile,
            targetColorProfile,
            in targetFormat);
    }

    /// <summary>
    /// Typed counterpart of the three-argument overload: the target format is TPixelTarget's, and
    /// the result carries the derived target profile.
    /// </summary>
    public static IIccBitmapSource<TPixelTarget> CreateColorTransformer<TPixelTarget>(
        IBitmapSource source,
        IColorContext sourceColorContextRaw)
        where TPixelTarget : unmanaged, INaturalPixelInfo
    {
        PixelFormat targetFormat = default(TPixelTarget).PixelFormat;

        using IColorProfile sourceColorProfile = GetColorProfileFromColorContextRaw(
            sourceColorContextRaw,
            source.PixelFormat);

        using IColorProfile targetColorProfile = GetTargetColorProfile(
            sourceColorProfile,
            source.PixelFormat,
            in targetFormat);

        using IBitmapSource<TPixelTarget> convertedSource = source.CreateColorTransformer<TPixelTarget>(
            sourceColorProfile,
            targetColorProfile);

        return IccBitmapSource.Create(convertedSource, targetColorProfile);
    }
}
