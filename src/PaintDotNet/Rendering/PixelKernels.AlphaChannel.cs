using PaintDotNet.Imaging;
using PaintDotNet.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Rendering;

public static partial class PixelKernels
{
    /// <summary>
    /// Copies the alpha byte of each BGRA pixel of one row into <paramref name="dst"/>; the two
    /// rows must be the same length.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ExtractAlphaChannelBgra32Extent(ExtentPtr<ColorAlpha8> dst, ExtentPtr<ColorBgra32> src)
    {
        // Alpha is the fourth byte (W) of each 32-bit pixel.
        ExtractChannelXyzw32(dst.Cast<byte>(), src.Cast<uint>(), 3);
    }

    /// <summary>
    /// Copies the alpha float of each RGBA float pixel of one row into <paramref name="dst"/> as a
    /// grey value; the two rows must be the same length.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ExtractAlphaChannelRgba128FloatExtent(ExtentPtr<ColorGray32Float> dst, ExtentPtr<ColorRgba128Float> src)
    {
        Operators.ExtractChannel.Invoke(dst.Cast<float>(), src.Cast<Vector128<float>>(), ChannelIndex.W);
    }

    /// <summary>
    /// Writes each alpha of <paramref name="alpha"/> into the alpha byte of the pixel at the same
    /// position of <paramref name="dst"/>, keeping its color; the two rows must be the same length.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ReplaceAlphaChannelExtent(ExtentPtr<ColorBgra32> dst, ExtentPtr<ColorAlpha8> alpha)
    {
        Operators.SetChannel.Invoke(dst.Cast<uint>(), dst.Cast<uint>(), ChannelIndex.W, alpha.Cast<byte>());
    }

    /// <summary>
    /// Writes the floats at <paramref name="pAlpha"/>, one per pixel, into the alpha of the
    /// <paramref name="length"/> pixels at <paramref name="pDst"/>, keeping their color.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe void ReplaceAlphaChannel(ColorRgba128Float* pDst, float* pAlpha, int length)
    {
        // The floats are moved as their bits, so every alpha arrives unchanged.
        var dst = new ExtentPtr<Vector128<uint>>((Vector128<uint>*)pDst, length);
        var alpha = new ExtentPtr<uint>((uint*)pAlpha, length);
        Operators.SetChannel.Invoke(dst, dst, ChannelIndex.W, alpha);
    }

    /// <summary>
    /// Sets the alpha of each of the <paramref name="length"/> pixels at <paramref name="pDst"/>
    /// to <paramref name="alpha"/>, keeping their color.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe void SetAlphaChannel(ColorRgba128Float* pDst, int length, float alpha)
    {
        var dst = new ExtentPtr<Vector128<float>>((Vector128<float>*)pDst, length);
        Operators.SetChannel.Invoke(dst, dst, ChannelIndex.W, alpha);
    }
}
