using System.Numerics;
using PaintDotNet;
using PaintDotNet.Imaging;

namespace PaintDotNet.Imaging;

// Represents an IBitmapSource<TPixelXyza32> and converts into the
// IBitmapSource<TPixelPxyza128F>'s format, which is a PXYZA_128F
// premultiplied float BGRA.
// This is higher precision from its source with 32 bits per-channel.
internal sealed class Xyza32ToPxyza128FloatPrecisionConverter<TPixelXyza32, TPixelPxyza128F>
    : Pixel4x8ToPixel4x32FloatPrecisionConverter<TPixelXyza32, TPixelPxyza128F, SwizzlePremultiplyPolicy.Premultiplied>
    where TPixelXyza32 : unmanaged, INaturalPixelInfo
    where TPixelPxyza128F : unmanaged, INaturalPixelInfo
{
    /// <summary>
    /// Widening from 8 bits to floats loses nothing. Premultiplying happens in float, so no
    /// rounding to 8 bits takes place.
    /// </summary>
    public static new IBitmapSource<TPixelPxyza128F> Create(IBitmapSource<TPixelXyza32> source)
    {
        return new Xyza32ToPxyza128FloatPrecisionConverter<TPixelXyza32, TPixelPxyza128F>(source);
    }

    private Xyza32ToPxyza128FloatPrecisionConverter(IBitmapSource<TPixelXyza32> source)
        : base(source)
    {
    }
}
