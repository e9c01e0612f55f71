/*
 * Widens four 8-bit channels to 16-bit channels with the Swizzled policy. The private constructor
 * makes Create, which hides the base Create, the only entry point.
 */
namespace PaintDotNet.Imaging
{
    internal sealed class Xyzw32ToZyxw64FormatConverter<TPixelXyzw32, TPixelZyxw64>
        : Pixel4x8ToPixel4x16FormatConverter<TPixelXyzw32, TPixelZyxw64, SwizzlePremultiplyPolicy.Swizzled>
          where TPixelXyzw32 : unmanaged, INaturalPixelInfo
          where TPixelZyxw64 : unmanaged, INaturalPixelInfo
    {
        private Xyzw32ToZyxw64FormatConverter(IBitmapSource<TPixelXyzw32> source)
           : base(source)
        {
        }

        public static new IBitmapSource<TPixelZyxw64> Create(IBitmapSource<TPixelXyzw32> source) => 
            new Xyzw32ToZyxw64FormatConverter<TPixelXyzw32, TPixelZyxw64>(source);
    }
}
