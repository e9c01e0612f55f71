/*
 * Narrows four 16-bit channels to 8-bit channels with the None policy. The private constructor
 * makes Create, which hides the base Create, the only entry point.
 */
namespace PaintDotNet.Imaging
{
    internal sealed class Xyzw64ToXyzw32FormatConverter<TPixel4x16, TPixel4x8>
        : Pixel4x16ToPixel4x8FormatConverter<TPixel4x16, TPixel4x8, SwizzlePremultiplyPolicy.None>
          where TPixel4x16 : unmanaged, INaturalPixelInfo
          where TPixel4x8 : unmanaged, INaturalPixelInfo
    {
        private Xyzw64ToXyzw32FormatConverter(IBitmapSource<TPixel4x16> source)
           : base(source)
        {
        }

        public static new IBitmapSource<TPixel4x8> Create(IBitmapSource<TPixel4x16> source) => new Xyzw64ToXyzw32FormatConverter<TPixel4x16, TPixel4x8>(source);
    }
}
