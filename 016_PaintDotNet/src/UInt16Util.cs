using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet;

/// <summary>
/// Helpers for 16-bit unsigned integers: the divisions that blend formulas make of products of two
/// bytes, and normalized 16-bit channel values.
/// </summary>
public static class UInt16Util
{
    /// <summary>
    /// The floor of <paramref name="value"/> / 255, without a division.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ushort FastDivideBy255(ushort value)
    {
        // ((v + 1) + ((v + 1) >> 8)) >> 8 equals floor(v / 255) for every 16-bit v.
        uint n = (uint)value + 1;
        return (ushort)((n + (n >> 8)) >> 8);
    }

    /// <summary>
    /// The floor of <paramref name="value"/> / <paramref name="divisor"/>; the divisor must not be 0.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int FastDivideByByte(ushort value, byte divisor)
    {
        if (divisor == 0)
        {
            throw new DivideByZeroException();
        }

        FastDivisionHelpers.GetMasValues(divisor, out uint mul, out uint shift, out int shiftIsNegative);
        return (int)FastDivisionHelpers.ApplyMasValues(value, mul, shift, shiftIsNegative);
    }

    /// <summary>
    /// A normalized channel value as a float: 0 is 0.0, 65535 is 1.0.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static float ConvertNormalizedToFloat(ushort value) => value * (1f / 65535f);
}
