/*
 * Repairs 32-bit BGRA pixels in place according to an already classified alpha mixture.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Numerics;
using static PaintDotNet.Numerics.Operators;
using PaintDotNet.Rendering;
using System.Linq;

namespace PaintDotNet.Drawing;

internal static class DishonestAlphaUtil
{
    public static void FixDishonestAlpha(RegionPtr<ColorBgra32> dst, Rgb32AlphaMixture alphaMixture)
    {
        // AllPremultiplied converts premultiplied pixels to straight alpha, Other sets every alpha
        // byte to 255, All255 leaves the pixels unchanged, and any other enum value throws.
        switch (alphaMixture)
        {
            case Rgb32AlphaMixture.AllPremultiplied:
                PixelKernels.ConvertPbgra32ToBgra32(dst);
                break;

            case Rgb32AlphaMixture.Other:
                SetChannel.Invoke(dst.Cast<uint>(), dst.Cast<uint>(), ChannelIndex.A, 255);
                break;

            default:
                throw ExceptionUtil.InvalidEnumArgumentException(alphaMixture, nameof(alphaMixture));

            case Rgb32AlphaMixture.All255:
                break;
        }
    }
}
