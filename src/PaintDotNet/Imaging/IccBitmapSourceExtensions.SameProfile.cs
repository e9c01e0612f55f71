namespace PaintDotNet.Imaging;

internal static partial class IccBitmapSourceExtensions
{
    /// <summary>
    /// Changes only the pixel format: the pixels stay in the source's colour space (its own
    /// profile, or the default profile of its pixel format when it has none), and the result is
    /// tagged with that profile.
    /// </summary>
    public static IIccBitmapSource<TPixel> CreateColorTransformer<TPixel>(this IIccBitmapSource source)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        using IColorProfile profile = source.ColorProfile?.CreateRef<IColorProfile>() ?? source.PixelFormat.CreateDefaultColorProfile();
        return source.CreateColorTransformer<TPixel>(profile);
    }
}
