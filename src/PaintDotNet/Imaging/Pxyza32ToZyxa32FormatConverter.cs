/*
 * Wraps a source in a converter that un-premultiplies TPixelPxyza32 pixels and reverses their
 * channel order at the same channel width. All per-pixel work lives in the base class.
 */
using PaintDotNet.Memory;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed class Pxyza32ToZyxa32FormatConverter<TPixelPxyza32, TPixelZyxa32>
    : Pixel4x8ToPixel4x8FormatConverter<TPixelPxyza32, TPixelZyxa32, SwizzlePremultiplyPolicy.SwizzledAndUnPremultiplied>
    where TPixelPxyza32 : unmanaged, INaturalPixelInfo
    where TPixelZyxa32 : unmanaged, INaturalPixelInfo
{
    /// <summary>
    /// Every call builds a new converter; the source is never inspected.
    /// </summary>
    public static IBitmapSource<TPixelZyxa32> Create(IBitmapSource<TPixelPxyza32> source)
    {
        return new Pxyza32ToZyxa32FormatConverter<TPixelPxyza32, TPixelZyxa32>(source);
    }

    private Pxyza32ToZyxa32FormatConverter(IBitmapSource<TPixelPxyza32> source)
        : base(source)
    {
    }
}
