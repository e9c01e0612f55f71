using PaintDotNet;
using PaintDotNet.Imaging;

namespace PaintDotNet.Imaging;

// Represents an IBitmapSource<TPixelXyza64> and converts into the
// IBitmapSource<TPixelPzyxa128F>'s format, which is a PZYXA_128F
// premultiplied float ARGB.
// This is higher precision from its source with 32 bits per-channel.
internal sealed class Xyza64ToPzyxa128FloatPrecisionConverter<TPixelXyza64, TPixelPzyxa128F>
    : Pixel4x16ToPixel4x32FloatPrecisionConverter<TPixelXyza64, TPixelPzyxa128F, SwizzlePremultiplyPolicy.SwizzledAndPremultiplied>
    where TPixelXyza64 : unmanaged, INaturalPixelInfo
    where TPixelPzyxa128F : unmanaged, INaturalPixelInfo
{
    /// <summary>
    /// This widens to float, reverses the colour channels and premultiplies.
    /// </summary>
    public static new IBitmapSource<TPixelPzyxa128F> Create(IBitmapSource<TPixelXyza64> source)
    {
        return new Xyza64ToPzyxa128FloatPrecisionConverter<TPixelXyza64, TPixelPzyxa128F>(source);
    }

    private Xyza64ToPzyxa128FloatPrecisionConverter(IBitmapSource<TPixelXyza64> source)
        : base(source)
    {
    }
}
