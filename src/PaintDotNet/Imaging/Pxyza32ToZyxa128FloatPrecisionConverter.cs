/*
 * Wraps a source in a converter that widens TPixelXyza32 pixels to four floats, reverses their
 * channel order and un-premultiplies them. The base class does all of this work.
 */
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed class Pxyza32ToZyxa128FloatPrecisionConverter<TPixelXyza32, TPixelZyxa128F>
    : Pixel4x8ToPixel4x32FloatPrecisionConverter<TPixelXyza32, TPixelZyxa128F, SwizzlePremultiplyPolicy.SwizzledAndUnPremultiplied>
    where TPixelXyza32 : unmanaged, INaturalPixelInfo
    where TPixelZyxa128F : unmanaged, INaturalPixelInfo
{
    /// <summary>
    /// No unwrapping is tried; every call returns a new converter around the given source.
    /// </summary>
    public static IBitmapSource<TPixelZyxa128F> Create(IBitmapSource<TPixelXyza32> source)
    {
        return new Pxyza32ToZyxa128FloatPrecisionConverter<TPixelXyza32, TPixelZyxa128F>(source);
    }

    private Pxyza32ToZyxa128FloatPrecisionConverter(IBitmapSource<TPixelXyza32> source)
        : base(source)
    {
    }
}
