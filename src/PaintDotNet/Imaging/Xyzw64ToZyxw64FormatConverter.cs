/*
 * Converts between two four-channel 16-bit pixel types with the Swizzled policy. The private
 * constructor makes Create, which hides the base Create, the only entry point.
 */
namespace PaintDotNet.Imaging
{
    internal sealed class Xyzw64ToZyxw64FormatConverter<TPixelXyzw64, TPixelZyxw64>
        : Pixel4x16ToPixel4x16FormatConverter<TPixelXyzw64, TPixelZyxw64, SwizzlePremultiplyPolicy.Swizzled>
          where TPixelXyzw64 : unmanaged, INaturalPixelInfo
          where TPixelZyxw64 : unmanaged, INaturalPixelInfo
    {
        private Xyzw64ToZyxw64FormatConverter(IBitmapSource<TPixelXyzw64> source)
           : base(source)
        {
        }

        public static new IBitmapSource<TPixelZyxw64> Create(IBitmapSource<TPixelXyzw64> source) => 
            new Xyzw64ToZyxw64FormatConverter<TPixelXyzw64, TPixelZyxw64>(source);
    }
}
