/*
 * Wraps a source in a converter that widens TPixelPxyza64 pixels to four floats and
 * un-premultiplies them. The base class does all the per-pixel work.
 */
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed class Pxyza64ToXyza128FloatPrecisionConverter<TPixelPxyza64, TPixelXyza128F>
    : Pixel4x16ToPixel4x32FloatPrecisionConverter<TPixelPxyza64, TPixelXyza128F, SwizzlePremultiplyPolicy.UnPremultiplied>
    where TPixelPxyza64 : unmanaged, INaturalPixelInfo
    where TPixelXyza128F : unmanaged, INaturalPixelInfo
{
    /// <summary>
    /// No unwrapping is tried; every call wraps the given source in a new converter.
    /// </summary>
    public static IBitmapSource<TPixelXyza128F> Create(IBitmapSource<TPixelPxyza64> source)
    {
        return new Pxyza64ToXyza128FloatPrecisionConverter<TPixelPxyza64, TPixelXyza128F>(source);
    }

    private Pxyza64ToXyza128FloatPrecisionConverter(IBitmapSource<TPixelPxyza64> source)
        : base(source)
    {
    }
}
