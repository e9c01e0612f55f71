using System.Numerics;
using PaintDotNet;
using PaintDotNet.Imaging;

namespace PaintDotNet.Imaging;

// Represents an IBitmapSource<TPixelXyza128F> and converts into the
// IBitmapSource<TPixelPxyza32>'s format, which is a PXYZA_32
// premultiplied BGRA.
// This is lower precision from its source with 8 bits per channel.
internal sealed class Xyza128FloatToPxyza32PrecisionConverter<TPixelXyza128F, TPixelPxyza32>
    : Pixel4x32FloatToPixel4x8PrecisionConverter<TPixelXyza128F, TPixelPxyza32, SwizzlePremultiplyPolicy.Premultiplied>
    where TPixelXyza128F : unmanaged, INaturalPixelInfo
    where TPixelPxyza32 : unmanaged, INaturalPixelInfo
{
    public static new IBitmapSource<TPixelPxyza32> Create(IBitmapSource<TPixelXyza128F> source)
    {
        // An inner channel swap cancels the swap this converter would add. So the swap is skipped
        // and the swapped converter is built straight over the swap's own source. That turns two
        // passes over the pixels into one.
        if (source.GetInnermostRef() is Xyzw128ToZyxw128FormatConverter<TPixelXyza128F, TPixelXyza128F> zyxPxyzaConverter)
        {
            // The inner swap plus this premultiply equals swap-and-premultiply on the swap's
            // source, so the sibling converter takes over.
            return Xyza128FloatToPzyxa32PrecisionConverter<TPixelXyza128F, TPixelPxyza32>.Create(zyxPxyzaConverter.Source);
        }
        else
        {
            // There is nothing to unwrap, so this converts channel by channel with
            // premultiplication and no reordering.
            return new Xyza128FloatToPxyza32PrecisionConverter<TPixelXyza128F, TPixelPxyza32>(source);
        }
    }

    /// <summary>
    /// The constructor is private so that every instance goes through Create and its unwrapping.
    /// </summary>
    private Xyza128FloatToPxyza32PrecisionConverter(IBitmapSource<TPixelXyza128F> source)
        : base(source)
    {
    }
}
