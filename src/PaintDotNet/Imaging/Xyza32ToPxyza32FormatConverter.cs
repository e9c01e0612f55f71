using System.Numerics;
using PaintDotNet;
using PaintDotNet.Imaging;

namespace PaintDotNet.Imaging;

// Represents an IBitmapSource<TPixelXyza32> and converts into the
// IBitmapSource<TPixelPxyza32>'s format, which is a PXYZA_32
// premultiplied BGRA.
// This is the same precision as the source, both of which have 8
// bits-per-channel. This requires premultiplying the RGB values.
internal sealed class Xyza32ToPxyza32FormatConverter<TPixelXyza32, TPixelPxyza32>
    : Pixel4x8ToPixel4x8FormatConverter<TPixelXyza32, TPixelPxyza32, SwizzlePremultiplyPolicy.Premultiplied>
    where TPixelXyza32 : unmanaged, INaturalPixelInfo
    where TPixelPxyza32 : unmanaged, INaturalPixelInfo
{
    /// <summary>
    /// Both sides use 8 bits. Premultiplied values get rounded back to whole bytes, so dividing
    /// later cannot fully restore colour at low alpha.
    /// </summary>
    public static new IBitmapSource<TPixelPxyza32> Create(IBitmapSource<TPixelXyza32> source)
    {
        return new Xyza32ToPxyza32FormatConverter<TPixelXyza32, TPixelPxyza32>(source);
    }

    private Xyza32ToPxyza32FormatConverter(IBitmapSource<TPixelXyza32> source)
        : base(source)
    {
    }
}
