/*
 * Builds a converter that un-premultiplies four-float pixels into the narrower TPixelXyza32
 * format, with the base class doing the conversion. The one shortcut merges a preceding channel
 * swizzle into a single converter.
 */
using PaintDotNet.Memory;
using PaintDotNet.Rendering;
using static PaintDotNet.ComponentModel.ObjectRefExtensions;

namespace PaintDotNet.Imaging;

internal sealed class Pxyza128FloatToXyza32PrecisionConverter<TPixelPxyza128F, TPixelXyza32>
    : Pixel4x32FloatToPixel4x8PrecisionConverter<TPixelPxyza128F, TPixelXyza32, SwizzlePremultiplyPolicy.UnPremultiplied>
    where TPixelPxyza128F : unmanaged, INaturalPixelInfo
    where TPixelXyza32 : unmanaged, INaturalPixelInfo
{
    public static IBitmapSource<TPixelXyza32> Create(IBitmapSource<TPixelPxyza128F> source)
    {
        // Only the innermost object is inspected, so a swizzle hidden deeper in the chain is not
        // found.
        switch (source.GetInnermostRef())
        {
            case Xyzw128ToZyxw128FormatConverter<TPixelPxyza128F, TPixelPxyza128F> zyxwToPxyzaConverter:
                // The swizzle's input goes to a converter that un-premultiplies, swizzles and
                // narrows in one pass.
                return Pxyza128FloatToZyxa32PrecisionConverter<TPixelPxyza128F, TPixelXyza32>.Create(zyxwToPxyzaConverter.Source);

            default:
                return new Pxyza128FloatToXyza32PrecisionConverter<TPixelPxyza128F, TPixelXyza32>(source);
        }
    }

    private Pxyza128FloatToXyza32PrecisionConverter(IBitmapSource<TPixelPxyza128F> source)
        : base(source)
    {
    }
}
