using System.Numerics;
using PaintDotNet;
using PaintDotNet.Imaging;

namespace PaintDotNet.Imaging;

// Represents an IBitmapSource<TPixelXyza32> and converts into the
// IBitmapSource<TPixelPzyxa32>'s format, which is a PZYXA_32
// premultiplied ARGB.
// This is the same precision as the source, both of which have 8
// bits-per-channel. This requires swizzling the RGB color values and
// also premultiplying the color by alpha.
internal sealed class Xyza32ToPzyxa32FormatConverter<TPixelXyza32, TPixelPzyxa32>
    : Pixel4x8ToPixel4x8FormatConverter<TPixelXyza32, TPixelPzyxa32, SwizzlePremultiplyPolicy.SwizzledAndPremultiplied>
    where TPixelXyza32 : unmanaged, INaturalPixelInfo
    where TPixelPzyxa32 : unmanaged, INaturalPixelInfo
{
    /// <summary>
    /// The reorder and the premultiply happen together, with the result rounded to 8 bits.
    /// </summary>
    public static new IBitmapSource<TPixelPzyxa32> Create(IBitmapSource<TPixelXyza32> source)
    {
        return new Xyza32ToPzyxa32FormatConverter<TPixelXyza32, TPixelPzyxa32>(source);
    }

    private Xyza32ToPzyxa32FormatConverter(IBitmapSource<TPixelXyza32> source)
        : base(source)
    {
    }
}
