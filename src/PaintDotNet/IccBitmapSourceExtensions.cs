/*
 * Extension methods that run an ICC-aware bitmap source through the imaging factory's colour
 * transform and wrap the result again with the destination context or profile, or turn a source
 * into a bitmap. ToScRgb reaches scRGB through a generic CreateColorTransformer overload.
 */
using PaintDotNet;
using PaintDotNet.Imaging;

namespace PaintDotNet
{
    internal static partial class IccBitmapSourceExtensions
    {
        public static IIccBitmapSource CreateColorTransformer(this IIccBitmapSource source, IColorContext sourceContext, IColorContext dstContext, in PixelFormat dstPixelFormat)
        {
            using var ctBitmap = ImagingFactory.Instance.CreateColorTransformedBitmap(source, sourceContext, dstContext, dstPixelFormat);
            // The result is tagged with the destination colour context.
            return IccBitmapSource.Create(ctBitmap, dstContext);
        }

        public static IIccBitmapSource CreateColorTransformer(this IIccBitmapSource source, IColorProfile sourceProfile, IColorProfile dstProfile, in PixelFormat dstPixelFormat)
        {
            using var ctBitmap = ImagingFactory.Instance.CreateColorTransformedBitmap(source, sourceProfile, dstProfile, dstPixelFormat);
            // The result is tagged with the destination colour profile.
            return IccBitmapSource.Create(ctBitmap, dstProfile);
        }

        public static IIccBitmap ToBitmap(this IIccBitmapSource iccSource)
        {
            return IccBitmap.Create(iccSource);
        }

        /// <summary>
        /// The typed overload keeps the pixel type, so it returns IIccBitmap&lt;TPixel&gt; instead
        /// of the untyped bitmap.
        /// </summary>
        public static IIccBitmap<TPixel> ToBitmap<TPixel>(this IIccBitmapSource<TPixel> iccSource)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return new IccBitmap<TPixel>(iccSource);
        }

        /// <summary>
        /// A source with no colour profile is treated as sRGB, so untagged images still convert.
        /// </summary>
        public static IBitmapSource<ColorPrgba64Half> ToScRgb(this IIccBitmapSource iccSource) =>
            iccSource.CreateColorTransformer<ColorPrgba64Half>(iccSource.ColorProfile ?? ColorProfiles.Srgb, ColorProfiles.ScRgb);
    }
}
