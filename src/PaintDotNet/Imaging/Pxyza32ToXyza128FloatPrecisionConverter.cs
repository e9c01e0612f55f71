/*
 * Wraps a source of TPixelXyza32 pixels in a converter that widens them to four floats and
 * un-premultiplies them. The base class does all the per-pixel work.
 */
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed class Pxyza32ToXyza128FloatPrecisionConverter<TPixelXyza32, TPixelXyza128F>
    : Pixel4x8ToPixel4x32FloatPrecisionConverter<TPixelXyza32, TPixelXyza128F, SwizzlePremultiplyPolicy.UnPremultiplied>
    where TPixelXyza32 : unmanaged, INaturalPixelInfo
    where TPixelXyza128F : unmanaged, INaturalPixelInfo
{
    /// <summary>
    /// No unwrapping is tried; every call wraps the given source in a new converter.
    /// </summary>
    public static IBitmapSource<TPixelXyza128F> Create(IBitmapSource<TPixelXyza32> source)
    {
        return new Pxyza32ToXyza128FloatPrecisionConverter<TPixelXyza32, TPixelXyza128F>(source);
    }

    private Pxyza32ToXyza128FloatPrecisionConverter(IBitmapSource<TPixelXyza32> source)
        : base(source)
    {
    }
}
