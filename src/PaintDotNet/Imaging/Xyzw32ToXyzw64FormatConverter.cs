/*
 * Widens four 8-bit channels to 16-bit channels with the None policy. The constructor is private,
 * so Create, which hides the base Create, is the only entry point.
 */
namespace PaintDotNet.Imaging
{
    internal sealed class Xyzw32ToXyzw64FormatConverter<TPixelXyzw32, TPixelXyzw64>
        : Pixel4x8ToPixel4x16FormatConverter<TPixelXyzw32, TPixelXyzw64, SwizzlePremultiplyPolicy.None>
          where TPixelXyzw32 : unmanaged, INaturalPixelInfo
          where TPixelXyzw64 : unmanaged, INaturalPixelInfo
    {
        private Xyzw32ToXyzw64FormatConverter(IBitmapSource<TPixelXyzw32> source)
           : base(source)
        {
        }

        public static new IBitmapSource<TPixelXyzw64> Create(IBitmapSource<TPixelXyzw32> source) => 
            new Xyzw32ToXyzw64FormatConverter<TPixelXyzw32, TPixelXyzw64>(source);
    }
}
