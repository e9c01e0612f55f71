/*
 * Converts between two four-channel 8-bit pixel types with the Swizzled policy. The private
 * constructor makes Create, which hides the base Create, the only entry point.
 */
namespace PaintDotNet.Imaging
{
    internal sealed class Xyzw32ToZyxw32FormatConverter<TPixelXyzw32, TPixelZyxw32>
        : Pixel4x8ToPixel4x8FormatConverter<TPixelXyzw32, TPixelZyxw32, SwizzlePremultiplyPolicy.Swizzled>
          where TPixelXyzw32 : unmanaged, INaturalPixelInfo
          where TPixelZyxw32 : unmanaged, INaturalPixelInfo
    {
        private Xyzw32ToZyxw32FormatConverter(IBitmapSource<TPixelXyzw32> source)
           : base(source)
        {
        }

        public static new IBitmapSource<TPixelZyxw32> Create(IBitmapSource<TPixelXyzw32> source) => new Xyzw32ToZyxw32FormatConverter<TPixelXyzw32, TPixelZyxw32>(source);
    }
}
