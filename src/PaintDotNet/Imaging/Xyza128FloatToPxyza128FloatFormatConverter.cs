/*
 * Builds a premultiplied-alpha view of a straight-alpha float source. Create first tries shortcuts
 * that reuse or rewrap an existing converter chain, or that handle a solid color. Only when none
 * apply does it build this type, whose pixel work lies entirely in the generic base with the
 * Premultiplied policy.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed unsafe class Xyza128FloatToPxyza128FloatFormatConverter<TPixelXyza128F, TPixelPxyza128F>
    : Pixel4x32FloatToPixel4x32FloatFormatConverter<TPixelXyza128F, TPixelPxyza128F, SwizzlePremultiplyPolicy.Premultiplied>
    where TPixelXyza128F : unmanaged, INaturalPixelInfo
    where TPixelPxyza128F : unmanaged, INaturalPixelInfo
{
    public static new IBitmapSource<TPixelPxyza128F> Create(IBitmapSource<TPixelXyza128F> source)
    {
        // The shortcuts below match on the innermost object behind source, not on source itself.
        IObjectRef innermostRef = source.GetInnermostRef();

        if (innermostRef is Pxyza128FloatToXyza128FloatFormatConverter<TPixelPxyza128F, TPixelXyza128F> reverseConverter)
        {
            // Skips the matched converter and returns a new reference to its input, retyped.
            return reverseConverter.Source.CreateRefT<TPixelPxyza128F>();
        }
        else if (innermostRef is Pxyza128FloatToZyxa128FloatFormatConverter<TPixelPxyza128F, TPixelXyza128F> reverseAndZapAlpha)
        {
            // Builds a single Xyzw128ToZyxw128FormatConverter over the matched converter's input
            // instead of wrapping the matched converter.
            return Xyzw128ToZyxw128FormatConverter<TPixelPxyza128F>.Create(reverseAndZapAlpha.Source);
        }
        else if (innermostRef is Xyzw128ToZyxw128FormatConverter<TPixelXyza128F, TPixelXyza128F> reverseAndAlphaToOne)
        {
            return Xyza128FloatToPzyxa128FloatFormatConverter<TPixelXyza128F, TPixelPxyza128F>.Create(reverseAndAlphaToOne.Source);
        }
        else if (source.IsSolidColorBitmapSource(out TPixelXyza128F solidColor))
        {
            ColorRgba128Float straight = Unsafe.BitCast<TPixelXyza128F, ColorRgba128Float>(solidColor);
            TPixelPxyza128F premultipled = Unsafe.BitCast<ColorPrgba128Float, TPixelPxyza128F>(straight.ToPremultiplied());
            // A solid color is premultiplied once and wrapped as a new solid source of the same
            // size, so no per-pixel work is needed.
            return SolidColorBitmapSource.Create(source.Size, premultipled, source, false);
        }
        else
        {
            IBitmapSource<TPixelPxyza128F> converter =
                new Xyza128FloatToPxyza128FloatFormatConverter<TPixelXyza128F, TPixelPxyza128F>(source);

            return converter;
        }
    }

    private Xyza128FloatToPxyza128FloatFormatConverter(IBitmapSource<TPixelXyza128F> source)
        : base(source)
    {
    }
}
