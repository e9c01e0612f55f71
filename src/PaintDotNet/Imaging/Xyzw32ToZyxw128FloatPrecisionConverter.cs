/*
 * Widens four 8-bit channels to 32-bit floats with the Swizzled policy. The swap factory builds
 * this type when it folds a swap into an Xyzw32ToXyzw128 widening, and Create is the only entry
 * point.
 */
using System.Numerics;

namespace PaintDotNet.Imaging
{
    internal sealed class Xyzw32ToZyxw128FloatPrecisionConverter<TPixelXyzw32, TPixelZyxw128F>
        : Pixel4x8ToPixel4x32FloatPrecisionConverter<TPixelXyzw32, TPixelZyxw128F, SwizzlePremultiplyPolicy.Swizzled>
          where TPixelXyzw32 : unmanaged, INaturalPixelInfo
          where TPixelZyxw128F : unmanaged, INaturalPixelInfo
    {
        private Xyzw32ToZyxw128FloatPrecisionConverter(IBitmapSource<TPixelXyzw32> source)
            : base(source)
        {
        }

        public static new IBitmapSource<TPixelZyxw128F> Create(IBitmapSource<TPixelXyzw32> source) => new Xyzw32ToZyxw128FloatPrecisionConverter<TPixelXyzw32, TPixelZyxw128F>(source);
    }
}
