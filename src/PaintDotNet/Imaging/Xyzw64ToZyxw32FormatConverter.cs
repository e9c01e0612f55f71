/*
 * Narrows four 16-bit channels to 8-bit channels with the Swizzled policy. The private constructor
 * makes Create, which hides the base Create, the only entry point.
 */
namespace PaintDotNet.Imaging
{
    internal sealed class Xyzw64ToZyxw32FormatConverter<TPixelXyzw64, TPixelZyxw32>
        : Pixel4x16ToPixel4x8FormatConverter<TPixelXyzw64, TPixelZyxw32, SwizzlePremultiplyPolicy.Swizzled>
          where TPixelXyzw64 : unmanaged, INaturalPixelInfo
          where TPixelZyxw32 : unmanaged, INaturalPixelInfo
    {
        private Xyzw64ToZyxw32FormatConverter(IBitmapSource<TPixelXyzw64> source)
           : base(source)
        {
        }

        public static new IBitmapSource<TPixelZyxw32> Create(IBitmapSource<TPixelXyzw64> source) => 
            new Xyzw64ToZyxw32FormatConverter<TPixelXyzw64, TPixelZyxw32>(source);
    }
}
