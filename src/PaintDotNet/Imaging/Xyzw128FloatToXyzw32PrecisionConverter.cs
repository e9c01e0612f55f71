/*
 * Converts float pixels to 8-bit pixels through the base class with the None policy. Create first
 * removes known converter layers from the source instead of stacking another converter on them.
 */
using System.Numerics;
using PaintDotNet;
using PaintDotNet.Imaging;

namespace PaintDotNet.Imaging;

// Represents an IBitmapSource<TPixelXyzw128F> and converts into the
// IBitmapSource<TPixelXyzw32>'s format, which is a XYZW_32
// straight-alpha BGRA.
// This is lower precision from its source with 8 bits per channel.
internal sealed class Xyzw128FloatToXyzw32PrecisionConverter<TPixelXyzw128F, TPixelXyzw32>
    : Pixel4x32FloatToPixel4x8PrecisionConverter<TPixelXyzw128F, TPixelXyzw32, SwizzlePremultiplyPolicy.None>
    where TPixelXyzw128F : unmanaged, INaturalPixelInfo
    where TPixelXyzw32 : unmanaged, INaturalPixelInfo
{
    public static new IBitmapSource<TPixelXyzw32> Create(IBitmapSource<TPixelXyzw128F> source)
    {
        var sourceRef = source.GetInnermostRef();

        // A same-type swizzle layer is folded into the output step by converting its source with
        // the swizzling 8-bit converter; each such hop passes a source one layer inside the one
        // tested.
        if (sourceRef is Xyzw128ToZyxw128FormatConverter<TPixelXyzw128F, TPixelXyzw128F> xzyzwFormatConverter)
        {
            return Xyzw128FloatToZyxw32PrecisionConverter<TPixelXyzw128F, TPixelXyzw32>.Create(xzyzwFormatConverter.Source);
        }
        else if (sourceRef is Xyzw32ToXyzw128FloatPrecisionConverter<TPixelXyzw32, TPixelXyzw128F> xyzw32Converter)
        {
            // If the source is a converter that widened 8-bit pixels to float, its original source
            // already has the target type and is returned as a new reference, skipping the round
            // trip.
            return xyzw32Converter.Source.CreateRefT<TPixelXyzw32>();
        }
        else
        {
            return new Xyzw128FloatToXyzw32PrecisionConverter<TPixelXyzw128F, TPixelXyzw32>(source);
        }
    }

    private Xyzw128FloatToXyzw32PrecisionConverter(IBitmapSource<TPixelXyzw128F> source)
        : base(source)
    {
    }
}
