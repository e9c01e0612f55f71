/*
 * Widens four 16-bit channels to 32-bit floats with the None policy. The private constructor makes
 * Create, which hides the base Create, the only way to obtain an instance.
 */
namespace PaintDotNet.Imaging
{
    internal sealed class Xyzw64ToXyzw128FloatPrecisionConverter<TPixelXyzw64, TPixelXyzw128F>
        : Pixel4x16ToPixel4x32FloatPrecisionConverter<TPixelXyzw64, TPixelXyzw128F, SwizzlePremultiplyPolicy.None>
          where TPixelXyzw64 : unmanaged, INaturalPixelInfo
          where TPixelXyzw128F : unmanaged, INaturalPixelInfo
    {
        private Xyzw64ToXyzw128FloatPrecisionConverter(IBitmapSource<TPixelXyzw64> source)
           : base(source)
        {
        }

        public static new IBitmapSource<TPixelXyzw128F> Create(IBitmapSource<TPixelXyzw64> source) =>
            new Xyzw64ToXyzw128FloatPrecisionConverter<TPixelXyzw64, TPixelXyzw128F>(source);
    }
}
