/*
 * Wraps a float pixel source in a converter that inherits its per-pixel work from the base class
 * with the SwizzledAndPremultiplied policy. Before building one, Create checks whether the source
 * is a known converter layer that can be unwrapped.
 */
using System.Numerics;
using PaintDotNet;
using PaintDotNet.Imaging;

namespace PaintDotNet.Imaging;

internal sealed class Xyza128FloatToPzyxa128FloatFormatConverter<TPixelXyza128F, TPixelPzyxa128F>
    : Pixel4x32FloatToPixel4x32FloatFormatConverter<TPixelXyza128F, TPixelPzyxa128F, SwizzlePremultiplyPolicy.SwizzledAndPremultiplied>
    where TPixelXyza128F : unmanaged, INaturalPixelInfo
    where TPixelPzyxa128F : unmanaged, INaturalPixelInfo
{
    public static new IBitmapSource<TPixelPzyxa128F> Create(IBitmapSource<TPixelXyza128F> source)
    {
        var sourceRef = source.GetInnermostRef();

        // If the source converts from the target pixel type into the source type, its own source
        // already has the target type, so that source is returned as a new reference and nothing
        // is converted.
        if (sourceRef is Pxyza128FloatToZyxa128FloatFormatConverter<TPixelPzyxa128F, TPixelXyza128F> zyxaPxyzaConverter)
        {
            return zyxaPxyzaConverter.Source.CreateRefT<TPixelPzyxa128F>();
        }
        else if (sourceRef is Xyzw128ToZyxw128FormatConverter<TPixelXyza128F, TPixelXyza128F> zyxPxyzaConverter)
        {
            // A same-type swizzle layer is skipped: its source goes straight to
            // Xyza128FloatToPxyza128FloatFormatConverter.Create.
            return Xyza128FloatToPxyza128FloatFormatConverter<TPixelXyza128F, TPixelPzyxa128F>.Create(zyxPxyzaConverter.Source);
        }

        return new Xyza128FloatToPzyxa128FloatFormatConverter<TPixelXyza128F, TPixelPzyxa128F>(source);
    }

    private Xyza128FloatToPzyxa128FloatFormatConverter(IBitmapSource<TPixelXyza128F> source)
        : base(source)
    {
    }
}
