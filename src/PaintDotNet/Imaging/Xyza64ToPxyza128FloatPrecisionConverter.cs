using System.Numerics;
using PaintDotNet;
using PaintDotNet.Imaging;

namespace PaintDotNet.Imaging;

// Represents an IBitmapSource<TPixelXyza64> and converts into the
// IBitmapSource<TPixelPxyza128F>'s format, which is a PXYZA_128F
// premultiplied float BGRA.
// This is higher precision from its source with 32 bits per-channel.
internal sealed class Xyza64ToPxyza128FloatPrecisionConverter<TPixelXyza64, TPixelPxyza128F>
    : Pixel4x16ToPixel4x32FloatPrecisionConverter<TPixelXyza64, TPixelPxyza128F, SwizzlePremultiplyPolicy.Premultiplied>
    where TPixelXyza64 : unmanaged, INaturalPixelInfo
    where TPixelPxyza128F : unmanaged, INaturalPixelInfo
{
    /// <summary>
    /// Sixteen-bit channels fit into floats without loss. Premultiplying happens after widening.
    /// </summary>
    public static new IBitmapSource<TPixelPxyza128F> Create(IBitmapSource<TPixelXyza64> source)
    {
        return new Xyza64ToPxyza128FloatPrecisionConverter<TPixelXyza64, TPixelPxyza128F>(source);
    }

    private Xyza64ToPxyza128FloatPrecisionConverter(IBitmapSource<TPixelXyza64> source)
        : base(source)
    {
    }
}
