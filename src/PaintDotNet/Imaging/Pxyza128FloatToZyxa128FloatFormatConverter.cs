/*
 * Picks the cheapest way to un-premultiply four-float pixels and reverse their channel order.
 * Create looks at the innermost object behind the source and can cancel a matching
 * premultiply-and-swizzle step or absorb a preceding swizzle. Otherwise it builds this converter,
 * and the base class does the work.
 */
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;
using System.Diagnostics.CodeAnalysis;
using static PaintDotNet.ComponentModel.ObjectRefExtensions;

namespace PaintDotNet.Imaging;

internal sealed class Pxyza128FloatToZyxa128FloatFormatConverter<TPixelPxyza128F, TPixelZyxa128F>
    : Pixel4x32FloatToPixel4x32FloatFormatConverter<TPixelPxyza128F, TPixelZyxa128F, SwizzlePremultiplyPolicy.SwizzledAndUnPremultiplied>
    where TPixelPxyza128F : unmanaged, INaturalPixelInfo
    where TPixelZyxa128F : unmanaged, INaturalPixelInfo
{
    public static IBitmapSource<TPixelZyxa128F> Create(IBitmapSource<TPixelPxyza128F> source)
    {
        switch (source.GetInnermostRef())
        {
            case Xyza128FloatToPzyxa128FloatFormatConverter<TPixelZyxa128F, TPixelPxyza128F> xyzaToPzyxaConverter:
                // The source premultiplied and swizzled a Zyxa-typed source, which is exactly what
                // this step undoes, so that original is returned as a new reference.
                return xyzaToPzyxaConverter.Source.CreateRefT<TPixelZyxa128F>();

            case Xyzw128ToZyxw128FormatConverter<TPixelPxyza128F, TPixelPxyza128F> zyxwToPxyzaConverter:
                // Two channel reversals cancel, so the swizzle's input only needs
                // un-premultiplying, without a swizzle.
                return Pxyza128FloatToXyza128FloatFormatConverter<TPixelPxyza128F, TPixelZyxa128F>.Create(zyxwToPxyzaConverter.Source);

            default:
                return new Pxyza128FloatToZyxa128FloatFormatConverter<TPixelPxyza128F, TPixelZyxa128F>(source);
        }
    }

    private Pxyza128FloatToZyxa128FloatFormatConverter(IBitmapSource<TPixelPxyza128F> source)
        : base(source)
    {
    }
}
