/*
 * Specialises Pixel4x8SrgbToPixel4x32FloatScRgbFormatConverter with the Premultiplied policy and
 * inherits all per-pixel work. Create always builds a new instance without inspecting the source,
 * and the private constructor makes it the only way in.
 */
using System.Numerics;
using PaintDotNet;
using PaintDotNet.Imaging;

namespace PaintDotNet.Imaging;

internal sealed class Xyza32SrgbToPxyza128FloatScRgbFormatConverter<TPixelXyza32, TPixelPxyza128F>
    : Pixel4x8SrgbToPixel4x32FloatScRgbFormatConverter<TPixelXyza32, TPixelPxyza128F, SwizzlePremultiplyPolicy.Premultiplied>
    where TPixelXyza32 : unmanaged, INaturalPixelInfo
    where TPixelPxyza128F : unmanaged, INaturalPixelInfo
{
    public static new IBitmapSource<TPixelPxyza128F> Create(IBitmapSource<TPixelXyza32> source)
    {
        return new Xyza32SrgbToPxyza128FloatScRgbFormatConverter<TPixelXyza32, TPixelPxyza128F>(source);
    }

    private Xyza32SrgbToPxyza128FloatScRgbFormatConverter(IBitmapSource<TPixelXyza32> source)
        : base(source)
    {
    }
}
