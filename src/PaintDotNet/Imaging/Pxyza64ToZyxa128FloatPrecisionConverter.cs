/*
 * Wraps a source in a converter that widens TPixelPxyza64 pixels to four floats, reverses their
 * channel order and un-premultiplies them. All of the work is in the base class.
 */
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed class Pxyza64ToZyxa128FloatPrecisionConverter<TPixelPxyza64, TPixelZyxa128F>
    : Pixel4x16ToPixel4x32FloatPrecisionConverter<TPixelPxyza64, TPixelZyxa128F, SwizzlePremultiplyPolicy.SwizzledAndUnPremultiplied>
    where TPixelPxyza64 : unmanaged, INaturalPixelInfo
    where TPixelZyxa128F : unmanaged, INaturalPixelInfo
{
    /// <summary>
    /// No unwrapping is tried; every call wraps the given source in a new converter.
    /// </summary>
    public static IBitmapSource<TPixelZyxa128F> Create(IBitmapSource<TPixelPxyza64> source)
    {
        return new Pxyza64ToZyxa128FloatPrecisionConverter<TPixelPxyza64, TPixelZyxa128F>(source);
    }

    private Pxyza64ToZyxa128FloatPrecisionConverter(IBitmapSource<TPixelPxyza64> source)
        : base(source)
    {
    }
}
