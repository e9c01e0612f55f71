/*
 * Picks the cheapest way to un-premultiply a four-float pixel source. Create looks at the
 * innermost object behind the source and cancels or merges a neighbouring conversion where it can.
 * Otherwise it builds this converter, and the base class does the work.
 */
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;
using System.Diagnostics.CodeAnalysis;
using static PaintDotNet.ComponentModel.ObjectRefExtensions;

namespace PaintDotNet.Imaging;

internal sealed class Pxyza128FloatToXyza128FloatFormatConverter<TPixelPxyza128F, TPixelXyza128F>
    : Pixel4x32FloatToPixel4x32FloatFormatConverter<TPixelPxyza128F, TPixelXyza128F, SwizzlePremultiplyPolicy.UnPremultiplied>
    where TPixelPxyza128F : unmanaged, INaturalPixelInfo
    where TPixelXyza128F : unmanaged, INaturalPixelInfo
{
    public static IBitmapSource<TPixelXyza128F> Create(IBitmapSource<TPixelPxyza128F> source)
    {
        switch (source.GetInnermostRef())
        {
            case Xyza128FloatToPxyza128FloatFormatConverter<TPixelXyza128F, TPixelPxyza128F> xyzaToPxyzaConverter:
                // The source is itself a premultiply of an Xyza source, so a new reference to
                // those original pixels is returned instead of converting twice.
                return xyzaToPxyzaConverter.Source.CreateRefT<TPixelXyza128F>();

            case Xyzw128ToZyxw128FormatConverter<TPixelPxyza128F, TPixelPxyza128F> zyxwToPxyzaConverter:
                // A channel swizzle feeding this step is folded in: the swizzle's own input goes
                // to one converter that un-premultiplies and swizzles in a single pass.
                return Pxyza128FloatToZyxa128FloatFormatConverter<TPixelPxyza128F, TPixelXyza128F>.Create(zyxwToPxyzaConverter.Source);

            default:
                return new Pxyza128FloatToXyza128FloatFormatConverter<TPixelPxyza128F, TPixelXyza128F>(source);
        }
    }

    private Pxyza128FloatToXyza128FloatFormatConverter(IBitmapSource<TPixelPxyza128F> source)
        : base(source)
    {
    }
}
