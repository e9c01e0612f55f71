/*
 * Wraps a source in a converter that un-premultiplies TPixelPxyza32 pixels into TPixelXyza32
 * pixels at the same channel width. All per-pixel work is in the base class.
 */
using PaintDotNet.Memory;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed class Pxyza32ToXyza32FormatConverter<TPixelPxyza32, TPixelXyza32>
    : Pixel4x8ToPixel4x8FormatConverter<TPixelPxyza32, TPixelXyza32, SwizzlePremultiplyPolicy.UnPremultiplied>
    where TPixelPxyza32 : unmanaged, INaturalPixelInfo
    where TPixelXyza32 : unmanaged, INaturalPixelInfo
{
    /// <summary>
    /// Every call builds a new converter; the source is never inspected or unwrapped.
    /// </summary>
    public static IBitmapSource<TPixelXyza32> Create(IBitmapSource<TPixelPxyza32> source)
    {
        return new Pxyza32ToXyza32FormatConverter<TPixelPxyza32, TPixelXyza32>(source);
    }

    private Pxyza32ToXyza32FormatConverter(IBitmapSource<TPixelPxyza32> source)
        : base(source)
    {
    }
}
