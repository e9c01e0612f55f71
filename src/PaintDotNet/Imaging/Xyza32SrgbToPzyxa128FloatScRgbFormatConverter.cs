/*
 * Specialises Pixel4x8SrgbToPixel4x32FloatScRgbFormatConverter with the SwizzledAndPremultiplied
 * policy, which is its only difference from the sibling sRGB converters here. Create constructs a
 * fresh instance unconditionally, since it does no unwrapping of known source layers.
 */
using System.Numerics;
using PaintDotNet;
using PaintDotNet.Imaging;

namespace PaintDotNet.Imaging;

internal sealed class Xyza32SrgbToPzyxa128FloatScRgbFormatConverter<TPixelXyza32, TPixelPzyxa128F>
    : Pixel4x8SrgbToPixel4x32FloatScRgbFormatConverter<TPixelXyza32, TPixelPzyxa128F, SwizzlePremultiplyPolicy.SwizzledAndPremultiplied>
    where TPixelXyza32 : unmanaged, INaturalPixelInfo
    where TPixelPzyxa128F : unmanaged, INaturalPixelInfo
{
    public static new IBitmapSource<TPixelPzyxa128F> Create(IBitmapSource<TPixelXyza32> source)
    {
        return new Xyza32SrgbToPzyxa128FloatScRgbFormatConverter<TPixelXyza32, TPixelPzyxa128F>(source);
    }

    private Xyza32SrgbToPzyxa128FloatScRgbFormatConverter(IBitmapSource<TPixelXyza32> source)
        : base(source)
    {
    }
}
