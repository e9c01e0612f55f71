/*
 * Abstract base for float 4x32 converters that use the Swizzled policy. The factory in the derived
 * class recognises instances by this base type.
 */
namespace PaintDotNet.Imaging
{
    internal abstract class Xyzw128ToZyxw128FormatConverter<TPixelXyzw128F, TPixelZyxw128F>
        : Pixel4x32FloatToPixel4x32FloatFormatConverter<TPixelXyzw128F, TPixelZyxw128F, SwizzlePremultiplyPolicy.Swizzled>
          where TPixelXyzw128F : unmanaged, INaturalPixelInfo
          where TPixelZyxw128F : unmanaged, INaturalPixelInfo
    {
        protected Xyzw128ToZyxw128FormatConverter(IBitmapSource<TPixelXyzw128F> source)
           : base(source)
        {
        }
    }
}
