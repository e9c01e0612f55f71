/*
 * Turns ColorRgba32 pixels into float vectors through VectorUtil.ConvertNormalizedByteToFloat,
 * which is why IsIdentity is false.
 */
using PaintDotNet.Numerics;
using System.Runtime.Intrinsics;
namespace PaintDotNet.Imaging;
using VectorUtil = PaintDotNet.Numerics.VectorUtil;

internal readonly struct Rgba32ToRgba128FloatLoader
{
    public static bool IsIdentity => false;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<float> ConvertToVector128(ColorRgba32 value)
    {
        return VectorUtil.ConvertNormalizedByteToFloat(Unsafe.BitCast<ColorRgba32, uint>(value));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe Vector128<float> LoadVector128(ColorRgba32* p)
    {
        // Reads exactly one 4-byte pixel as a uint.
        return VectorUtil.ConvertNormalizedByteToFloat(*(uint*)p);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe Vector256<float> LoadVector256(ColorRgba32* p)
    {
        // Reads two pixels as one 8-byte value, giving eight floats.
        return VectorUtil.ConvertNormalizedByteToFloat(*(ulong*)p);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe Vector512<float> LoadVector512(ColorRgba32* p)
    {
        // Reads sixteen bytes, which is four pixels, so p must point at four readable pixels.
        return VectorUtil.ConvertNormalizedByteToFloat(Vector128.Load((byte*)p));
    }
}
