using System.Numerics;
using PaintDotNet;
using PaintDotNet.Imaging;

namespace PaintDotNet.Imaging;

// Represents an IBitmapSource<TPixelXyzw128F> and converts into the
// IBitmapSource<TPixelZyxw32>'s format, which is a ZYXW_32
// straight-alpha ARGB.
// This is lower precision from its source with 8 bits per channel.
internal sealed class Xyzw128FloatToZyxw32PrecisionConverter<TPixelXyzw128F, TPixelZyxw32>
    : Pixel4x32FloatToPixel4x8PrecisionConverter<TPixelXyzw128F, TPixelZyxw32, SwizzlePremultiplyPolicy.Swizzled>
    where TPixelXyzw128F : unmanaged, INaturalPixelInfo
    where TPixelZyxw32 : unmanaged, INaturalPixelInfo
{
    public static new IBitmapSource<TPixelZyxw32> Create(IBitmapSource<TPixelXyzw128F> source)
    {
        // An inner swap cancels this one. Narrowing without a swap over the swap's source gives
        // the same pixels.
        if (source.GetInnermostRef() is Xyzw128ToZyxw128FormatConverter<TPixelXyzw128F, TPixelXyzw128F> xzyzwFormatConverter)
        {
            return Xyzw128FloatToXyzw32PrecisionConverter<TPixelXyzw128F, TPixelZyxw32>.Create(xzyzwFormatConverter.Source);
        }
        else
        {
            // This reverses the colour channels and narrows to 8 bits, with alpha left straight.
            return new Xyzw128FloatToZyxw32PrecisionConverter<TPixelXyzw128F, TPixelZyxw32>(source);
        }
    }

    private Xyzw128FloatToZyxw32PrecisionConverter(IBitmapSource<TPixelXyzw128F> source)
        : base(source)
    {
    }
}
