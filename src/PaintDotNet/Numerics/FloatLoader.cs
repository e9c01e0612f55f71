/*
 * Loads float data from raw pointers as a scalar or as 128-, 256- and 512-bit vectors, with no
 * conversion because the stored type and the result type are both float. No method checks bounds,
 * so the caller must make sure enough readable floats follow p.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.X86;
using PaintDotNet.Memory;

namespace PaintDotNet.Numerics;

#pragma warning disable CS0659
#pragma warning disable CS0661

internal readonly struct FloatLoader
    : IFloatLoader<float>
{
    /// <summary>
    /// True because the loaded values are already floats, so no transform is applied to them.
    /// </summary>
    public static bool IsIdentity
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get { return true; }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe float Load1(float* p)
    {
        return *p;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe Vector128<float> Load2Unsafe(float* p)
    {
        // Both paths read 8 bytes as one double, which puts the two floats in lanes 0 and 1. Only
        // the SSE2 load zeroes lanes 2 and 3, so callers may rely on the low two lanes only.
        if (!Sse2.IsSupported)
        {
            return Vector128.AsSingle(Vector128.CreateScalarUnsafe(((double*)p)[0]));
        }
        else
        {
            return Vector128.AsSingle(Sse2.LoadScalarVector128((double*)p));
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe Vector128<float> Load4(float* p)
    {
        return Vector128.Load(p);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe Vector256<float> Load8(float* p)
    {
        return Vector256.Load(p);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe Vector512<float> Load16(float* p)
    {
        return Vector512.Load(p);
    }
}
