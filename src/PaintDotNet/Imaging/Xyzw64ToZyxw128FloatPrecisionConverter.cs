/*
 * Widens four 16-bit channels to 32-bit floats with the Swizzled policy. The private constructor
 * makes Create, which hides the base Create, the only way to obtain an instance.
 */
using System.Numerics;

namespace PaintDotNet.Imaging
{
    internal sealed class Xyzw64ToZyxw128FloatPrecisionConverter<TPixelXyzw64, TPixelZyxw128F>
        : Pixel4x16ToPixel4x32FloatPrecisionConverter<TPixelXyzw64, TPixelZyxw128F, SwizzlePremultiplyPolicy.Swizzled>
          where TPixelXyzw64 : unmanaged, INaturalPixelInfo
          where TPixelZyxw128F : unmanaged, INaturalPixelInfo
    {
        private Xyzw64ToZyxw128FloatPrecisionConverter(IBitmapSource<TPixelXyzw64> source)
            : base(source)
        {
        }

        public static new IBitmapSource<TPixelZyxw128F> Create(IBitmapSource<TPixelXyzw64> source) => new Xyzw64ToZyxw128FloatPrecisionConverter<TPixelXyzw64, TPixelZyxw128F>(source);
    }
}
