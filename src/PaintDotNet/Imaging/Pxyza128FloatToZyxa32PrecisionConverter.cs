/*
 * Builds a converter that un-premultiplies four-float pixels, reverses their channel order and
 * narrows them to TPixelZyxa32, with the base class doing the conversion. A preceding swizzle is
 * absorbed where found.
 */
using PaintDotNet.Memory;
using PaintDotNet.Rendering;
using static PaintDotNet.ComponentModel.ObjectRefExtensions;

namespace PaintDotNet.Imaging;

internal sealed class Pxyza128FloatToZyxa32PrecisionConverter<TPixelPxyza128F, TPixelZyxa32>
    : Pixel4x32FloatToPixel4x8PrecisionConverter<TPixelPxyza128F, TPixelZyxa32, SwizzlePremultiplyPolicy.SwizzledAndUnPremultiplied>
    where TPixelPxyza128F : unmanaged, INaturalPixelInfo
    where TPixelZyxa32 : unmanaged, INaturalPixelInfo
{
    public static IBitmapSource<TPixelZyxa32> Create(IBitmapSource<TPixelPxyza128F> source)
    {
        switch (source.GetInnermostRef())
        {
            case Xyzw128ToZyxw128FormatConverter<TPixelPxyza128F, TPixelPxyza128F> zyxwToPxyzaConverter:
                // The preceding swizzle and this one cancel, so the swizzle's input only needs
                // un-premultiplying and narrowing.
                return Pxyza128FloatToXyza32PrecisionConverter<TPixelPxyza128F, TPixelZyxa32>.Create(zyxwToPxyzaConverter.Source);

            default:
                return new Pxyza128FloatToZyxa32PrecisionConverter<TPixelPxyza128F, TPixelZyxa32>(source);
        }
    }

    private Pxyza128FloatToZyxa32PrecisionConverter(IBitmapSource<TPixelPxyza128F> source)
        : base(source)
    {
    }
}
