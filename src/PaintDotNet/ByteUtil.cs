using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet;

/// <summary>
/// Arithmetic on 8-bit channel values, where 255 stands for 1.0.
/// </summary>
public static unsafe class ByteUtil
{
    /// <summary>
    /// a * b / 255, rounded to nearest: the product of two fractions in 0..1 each stored as
    /// 0..255. FastScale(255, x) is x and FastScale(0, x) is 0.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static byte FastScale(byte a, byte b)
    {
        // For n = a * b + 128, (n + (n >> 8)) >> 8 equals round(a * b / 255) for every pair of
        // bytes, without a division.
        uint n = ((uint)a * b) + 128;
        return (byte)((n + (n >> 8)) >> 8);
    }

    /// <summary>Scales each of <paramref name="length"/> bytes of the target by the mask byte at the same index.</summary>
    public static void FastScale(byte* pTarget, byte* pMask, nint length)
    {
        for (nint i = 0; i < length; ++i)
        {
            pTarget[i] = FastScale(pTarget[i], pMask[i]);
        }
    }

    /// <summary>Scales each of <paramref name="length"/> bytes by the same <paramref name="scale"/>.</summary>
    public static void FastScaleByConst(byte* pTarget, nint length, byte scale)
    {
        for (nint i = 0; i < length; ++i)
        {
            pTarget[i] = FastScale(pTarget[i], scale);
        }
    }

    /// <summary>
    /// A 256x256 table indexed by [alpha * 256 + value]: value * 255 / alpha rounded to nearest and
    /// clamped to 255, undoing <see cref="FastScale(byte, byte)"/> for premultiplied colors. Row 0
    /// (alpha 0) is all zeros, since a fully transparent color keeps no color.
    /// </summary>
    public static ref byte UnscaleLookupRef
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => ref unscaleLookup[0];
    }

    /// <summary>The same table as <see cref="UnscaleLookupRef"/>.</summary>
    public static ref byte UnscaleLookupReference
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => ref unscaleLookup[0];
    }

    /// <summary>value * 255 / alpha, read from the table that <paramref name="lookup"/> refers to.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static byte FastUnscale(ref byte lookup, byte value, byte alpha) =>
        Unsafe.Add(ref lookup, ((nint)alpha << 8) + value);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static byte FastUnscale(byte value, byte alpha) => FastUnscale(ref UnscaleLookupRef, value, alpha);

    /// <summary>The byte as a fraction of 255.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static float ToScalingFloat(byte value) => value * (1.0f / 255.0f);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static float ConvertNormalizedToFloat(byte value) => value / 255.0f;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static double ConvertNormalizedToDouble(byte value) => value / 255.0;

    /// <summary>Converts each byte to its fraction of 255; the extents must have the same length.</summary>
    public static void ConvertNormalizedToFloats(ExtentPtr<float> dst, ExtentPtr<byte> src)
    {
        ExtentPtr.VerifyEqualLengths(dst, src);
        float* pDst = dst.Ptr;
        byte* pSrc = src.Ptr;
        for (int i = 0; i < src.Length; ++i)
        {
            pDst[i] = pSrc[i] / 255.0f;
        }
    }

    private static readonly byte[] unscaleLookup = CreateUnscaleLookup();

    private static byte[] CreateUnscaleLookup()
    {
        byte[] table = GC.AllocateArray<byte>(256 * 256, pinned: true);
        for (int alpha = 1; alpha < 256; ++alpha)
        {
            for (int value = 0; value < 256; ++value)
            {
                int unscaled = ((value * 255) + (alpha / 2)) / alpha;
                table[(alpha << 8) + value] = (byte)Math.Min(unscaled, 255);
            }
        }

        return table;
    }
}
