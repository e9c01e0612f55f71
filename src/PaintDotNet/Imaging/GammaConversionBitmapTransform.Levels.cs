using System;

namespace PaintDotNet.Imaging;

internal static partial class GammaConversionBitmapTransform
{
    /// <summary>
    /// The conversion from sourceProfile to dstProfile with its two parts named: the profile
    /// levels (primaries and white point) and the tone response curves. Both together are the full
    /// conversion; neither leaves the pixels as they are. (The flags are taken by reference only to
    /// tell these overloads from the ones with the two swizzle flags.)
    /// </summary>
    public static IBitmapSource<ColorRgba128Float> Create(
        IBitmapSource<ColorRgba128Float> source,
        IColorProfile sourceProfile,
        IColorProfile dstProfile,
        in bool transformProfileLevels,
        in bool transformProfileTrcs)
    {
        return transformProfileLevels && transformProfileTrcs
            ? Create(source, sourceProfile, dstProfile)
            : CreateWithoutBoth(source, transformProfileLevels, transformProfileTrcs);
    }

    /// <inheritdoc cref="Create(IBitmapSource{ColorRgba128Float}, IColorProfile, IColorProfile, in bool, in bool)"/>
    public static IBitmapSource<ColorPrgba128Float> Create(
        IBitmapSource<ColorPrgba128Float> source,
        IColorProfile sourceProfile,
        IColorProfile dstProfile,
        in bool transformProfileLevels,
        in bool transformProfileTrcs)
    {
        return transformProfileLevels && transformProfileTrcs
            ? Create(source, sourceProfile, dstProfile)
            : CreateWithoutBoth(source, transformProfileLevels, transformProfileTrcs);
    }

    private static IBitmapSource<TPixel> CreateWithoutBoth<TPixel>(
        IBitmapSource<TPixel> source,
        bool transformProfileLevels,
        bool transformProfileTrcs)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        if (!transformProfileLevels && !transformProfileTrcs)
        {
            return source.CreateRefT();
        }

        throw new ArgumentException("The profile levels and tone response curves are converted together or not at all");
    }
}
