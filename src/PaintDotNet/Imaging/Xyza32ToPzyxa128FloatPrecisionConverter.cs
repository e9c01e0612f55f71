using System.Numerics;
using PaintDotNet;
using PaintDotNet.Imaging;

namespace PaintDotNet.Imaging;

// Represents an IBitmapSource<TPixelXyza32> and converts into the
// IBitmapSource<TPixelPzyxa128F>'s format, which is a PZYXA_128F
// premultiplied float ARGB.
// This is higher precision from its source with 32 bits per-channel.
internal sealed class Xyza32ToPzyxa128FloatPrecisionConverter<TPixelXyza32, TPixelPzyxa128F>
    : Pixel4x8ToPixel4x32FloatPrecisionConverter<TPixelXyza32, TPixelPzyxa128F, SwizzlePremultiplyPolicy.SwizzledAndPremultiplied>
    where TPixelXyza32 : unmanaged, INaturalPixelInfo
    where TPixelPzyxa128F : unmanaged, INaturalPixelInfo
{
    /// <summary>
    /// This widens to float, then premultiplies and reverses the colour channels in a single pass.
    /// </summary>
    public static new IBitmapSource<TPixelPzyxa128F> Create(IBitmapSource<TPixelXyza32> source)
    {
        return new Xyza32ToPzyxa128FloatPrecisionConverter<TPixelXyza32, TPixelPzyxa128F>(source);
    }

    private Xyza32ToPzyxa128FloatPrecisionConverter(IBitmapSource<TPixelXyza32> source)
        : base(source)
    {
    }
}
