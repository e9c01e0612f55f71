/*
 * Binds Pixel4x8SrgbToPixel4x32FloatScRgbFormatConverter to the Swizzled policy and leaves the
 * pixel work to that base. Create wraps the given source in a new instance every time, with no
 * check of the source's own type.
 */
using System.Numerics;
using PaintDotNet;
using PaintDotNet.Imaging;

namespace PaintDotNet.Imaging;

internal sealed class Xyza32SrgbToZyxa128FloatScRgbFormatConverter<TPixelXyza32, TPixelZyxa128F>
    : Pixel4x8SrgbToPixel4x32FloatScRgbFormatConverter<TPixelXyza32, TPixelZyxa128F, SwizzlePremultiplyPolicy.Swizzled>
    where TPixelXyza32 : unmanaged, INaturalPixelInfo
    where TPixelZyxa128F : unmanaged, INaturalPixelInfo
{
    public static new IBitmapSource<TPixelZyxa128F> Create(IBitmapSource<TPixelXyza32> source)
    {
        return new Xyza32SrgbToZyxa128FloatScRgbFormatConverter<TPixelXyza32, TPixelZyxa128F>(source);
    }

    private Xyza32SrgbToZyxa128FloatScRgbFormatConverter(IBitmapSource<TPixelXyza32> source)
        : base(source)
    {
    }
}
