/*
 * Acts as the identity loader for Vector128<float> data: IsIdentity is true and ConvertToVector128
 * returns its input untouched. The Load methods cast the pointer to float* and read 4, 8 or 16
 * consecutive floats.
 */
using System.Runtime.CompilerServices;
using TSelf = PaintDotNet.Numerics.Vector4FloatLoader;
using TVector = System.Runtime.Intrinsics.Vector128<float>;

namespace PaintDotNet.Numerics;

internal readonly struct Vector4FloatLoader : IVector4FloatLoader<TVector>
{
    public static bool IsIdentity
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => true;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static TVector ConvertToVector128(TVector value)
    {
        return value;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe TVector LoadVector128(TVector* p)
    {
        return System.Runtime.Intrinsics.Vector128.Load((float*)p);
    }

    /// <summary>
    /// Reads two adjacent elements, p[0] and p[1], into one 256-bit vector, so both must be
    /// readable.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe System.Runtime.Intrinsics.Vector256<float> LoadVector256(TVector* p)
    {
        return System.Runtime.Intrinsics.Vector256.Load((float*)p);
    }

    /// <summary>
    /// Reads four adjacent elements, p[0] through p[3], so all four must be readable.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe System.Runtime.Intrinsics.Vector512<float> LoadVector512(TVector* p)
    {
        return System.Runtime.Intrinsics.Vector512.Load((float*)p);
    }
}
