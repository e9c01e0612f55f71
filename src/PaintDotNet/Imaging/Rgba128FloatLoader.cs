/*
 * Loads ColorRgba128Float pixels as float vectors with no conversion, which is why IsIdentity is
 * true. One pixel is reinterpreted as a Vector128, and the wider loads read two or four
 * consecutive pixels straight from memory, so p must point at that many readable pixels.
 */
using PaintDotNet.Numerics;
using System.Runtime.Intrinsics;
namespace PaintDotNet.Imaging;

internal readonly struct Rgba128FloatLoader
    : IVector4FloatLoader<ColorRgba128Float>
{
    public static bool IsIdentity => true;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<float> ConvertToVector128(ColorRgba128Float value)
    {
        return Unsafe.BitCast<ColorRgba128Float, Vector128<float>>(value);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe Vector128<float> LoadVector128(ColorRgba128Float* p)
    {
        return Vector128.Load((float*)p);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe Vector256<float> LoadVector256(ColorRgba128Float* p)
    {
        return Vector256.Load((float*)p);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe Vector512<float> LoadVector512(ColorRgba128Float* p)
    {
        return Vector512.Load((float*)p);
    }
}
