/*
 * Widens four 8-bit channels to 32-bit floats with the None policy. Instances come only from
 * Create, which hides the base Create, and the swap factory recognises this type and merges it
 * with a following swap.
 */
using System.Numerics;

namespace PaintDotNet.Imaging
{
    internal sealed class Xyzw32ToXyzw128FloatPrecisionConverter<TPixelXyzw32, TPixelXyzw128F>
        : Pixel4x8ToPixel4x32FloatPrecisionConverter<TPixelXyzw32, TPixelXyzw128F, SwizzlePremultiplyPolicy.None>
          where TPixelXyzw32 : unmanaged, INaturalPixelInfo
          where TPixelXyzw128F : unmanaged, INaturalPixelInfo
    {
        private Xyzw32ToXyzw128FloatPrecisionConverter(IBitmapSource<TPixelXyzw32> source)
           : base(source)
        {
        }

        public static new IBitmapSource<TPixelXyzw128F> Create(IBitmapSource<TPixelXyzw32> source) => new Xyzw32ToXyzw128FloatPrecisionConverter<TPixelXyzw32, TPixelXyzw128F>(source);
    }
}
