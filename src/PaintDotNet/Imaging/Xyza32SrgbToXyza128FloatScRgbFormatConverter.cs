/*
 * Binds Pixel4x8SrgbToPixel4x32FloatScRgbFormatConverter to the None policy and inherits all
 * conversion logic. Create wraps any source in a new instance, and the private constructor keeps
 * construction inside Create.
 */
using System.Numerics;
using PaintDotNet;
using PaintDotNet.Imaging;

namespace PaintDotNet.Imaging;

internal sealed class Xyza32SrgbToXyza128FloatScRgbFormatConverter<TPixelXyza32, TPixelXyza128F>
    : Pixel4x8SrgbToPixel4x32FloatScRgbFormatConverter<TPixelXyza32, TPixelXyza128F, SwizzlePremultiplyPolicy.None>
    where TPixelXyza32 : unmanaged, INaturalPixelInfo
    where TPixelXyza128F : unmanaged, INaturalPixelInfo
{
    public static new IBitmapSource<TPixelXyza128F> Create(IBitmapSource<TPixelXyza32> source)
    {
        return new Xyza32SrgbToXyza128FloatScRgbFormatConverter<TPixelXyza32, TPixelXyza128F>(source);
    }

    private Xyza32SrgbToXyza128FloatScRgbFormatConverter(IBitmapSource<TPixelXyza32> source)
        : base(source)
    {
    }
}
