using System.Numerics;
using PaintDotNet;
using PaintDotNet.Imaging;

namespace PaintDotNet.Imaging;

// Represents an IBitmapSource<TPixelXyza128F> and converts into the
// IBitmapSource<TPixelPzyxa32>'s format, which is a PZYXA_32
// premultiplied ARGB.
// This is lower precision from its source with 8 bits per channel.
internal sealed class Xyza128FloatToPzyxa32PrecisionConverter<TPixelXyza128F, TPixelPzyxa32>
    : Pixel4x32FloatToPixel4x8PrecisionConverter<TPixelXyza128F, TPixelPzyxa32, SwizzlePremultiplyPolicy.SwizzledAndPremultiplied>
    where TPixelXyza128F : unmanaged, INaturalPixelInfo
    where TPixelPzyxa32 : unmanaged, INaturalPixelInfo
{
    public static new IBitmapSource<TPixelPzyxa32> Create(IBitmapSource<TPixelXyza128F> source)
    {
        // A swap under this swapping converter cancels out. Only premultiplication and the drop to
        // 8 bits remain, so the non-swapping sibling is used.
        if (source.GetInnermostRef() is Xyzw128ToZyxw128FormatConverter<TPixelXyza128F, TPixelXyza128F> zyxPxyzaConverter)
        {
            // The unwrapped sibling may unwrap again in turn, but each step strips one layer, so
            // the process ends.
            return Xyza128FloatToPxyza32PrecisionConverter<TPixelXyza128F, TPixelPzyxa32>.Create(zyxPxyzaConverter.Source);
        }
        else
        {
            // The swap, premultiply and narrowing to 8 bits are all done in one pass.
            return new Xyza128FloatToPzyxa32PrecisionConverter<TPixelXyza128F, TPixelPzyxa32>(source);
        }
    }

    private Xyza128FloatToPzyxa32PrecisionConverter(IBitmapSource<TPixelXyza128F> source)
        : base(source)
    {
    }
}
